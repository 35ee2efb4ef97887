using System.Windows;
using System.Windows.Media;

namespace GraphLibrary
{
    /// <summary>
    /// Converts real trace points to drawing points: X spans the trace from its first to its last
    /// point over the drawable width, Y runs from the maximum (top) to the minimum (bottom) over
    /// the drawable height, as GraphGrid does inline.
    /// </summary>
    public class GraphAdaptValueInputToDraw
    {
        private double m_dMaxPolyHorizontalDraw;
        private double m_dMaxPolyVerticalDraw;
        private double m_dMaxRealY;
        private double m_dMinRealY;
        private PointCollection m_Trace = new PointCollection();

        public GraphAdaptValueInputToDraw(double dMaxPolyHorizontalDraw, double dMaxPolyVerticalDraw, double dMaxRealY, double dMinRealY)
        {
            m_dMaxPolyHorizontalDraw = dMaxPolyHorizontalDraw;
            m_dMaxPolyVerticalDraw = dMaxPolyVerticalDraw;
            m_dMaxRealY = dMaxRealY;
            m_dMinRealY = dMinRealY;
        }

        public void AzzeraTrace()
        {
            m_Trace = new PointCollection();
        }

        /// <summary>
        /// Adds the converted points to a new collection, so the caller may clear its input.
        /// With equal Y bounds the trace is drawn on the mid line; with a zero X span at X = 0.
        /// </summary>
        public void ConvertAxis(PointCollection RealPoints)
        {
            if (RealPoints.Count == 0)
                return;
            double dSpanX = RealPoints[RealPoints.Count - 1].X - RealPoints[0].X;
            double dSpanY = m_dMaxRealY - m_dMinRealY;
            foreach (Point P in RealPoints)
            {
                double dX = dSpanX == 0 ? 0 : (P.X - RealPoints[0].X) * m_dMaxPolyHorizontalDraw / dSpanX;
                double dY = dSpanY == 0 ? m_dMaxPolyVerticalDraw / 2 : (m_dMaxRealY - P.Y) * m_dMaxPolyVerticalDraw / dSpanY;
                m_Trace.Add(new Point(dX, dY));
            }
        }

        public PointCollection GetTrace()
        {
            return m_Trace;
        }
    }
}
