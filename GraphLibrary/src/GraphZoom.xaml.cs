/*
 * Hosts a zoomable graph whose drawing is delegated to the child Griglia, and overlays numeric
 * axis labels on CanvasUpdateLabel. Callers set the vertical and horizontal point limits and the
 * real min/max via UpdateActualTrace, then pass screen points and matching real values to
 * UpdateGridAndPolyline. That method redraws the grid and polyline and seeds the cursor. When
 * OriginalTrace is non-empty, it also has the grid fill the scale lists, which DrawLabelScale
 * turns into positioned labels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace GraphLibrary
{
    /// <summary>
    /// Logica di interazione per GraphZoom.xaml
    /// </summary>
    public partial class GraphZoom : UserControl
    {
        /// <summary>
        /// Screen-space points and their real-value counterparts, as last stored by
        /// UpdateWhenResize.
        /// </summary>
        private PointCollection m_PointsDrawPoly = new PointCollection();
        private PointCollection m_RealValueTrace = new PointCollection();
        private PointCollection m_ReducedDrawPoints = new PointCollection();
        private PointCollection m_ReducedRealPoints = new PointCollection();
        private List<Point> m_OriginalTraceValue = new List<Point>();
        private double m_MaxHPointsPoly;
        private double m_MaxVPointsPoly;
        private double m_dMaxRealY;
        private double m_dMinRealY;
        private List<Point> m_DrawScalaX = new List<Point>();
        private List<Point> m_DrawScalaY = new List<Point>();
        public List<Point> DrawScalaX { get { return m_DrawScalaX; } }
        public List<Point> DrawScalaY { get { return m_DrawScalaY; } }
        private List<double> m_RealScalaX = new List<double>();
        private List<double> m_RealScalaY = new List<double>();
        public List<double> RealScalaX { get { return m_RealScalaX;}}
        public List<double> RealScalaY { get { return m_RealScalaY; } }
        private Brush m_ColorLabelAsseX = Brushes.Black;
        private Brush m_ColorLabelAsseY = Brushes.Black;
        [System.ComponentModel.Category("Valori assi XY")]
        public Brush ColorValuesX {
            get { return m_ColorLabelAsseX; }
            set { m_ColorLabelAsseX = value; }
        }
        [System.ComponentModel.Category("Valori assi XY")]
        public Brush ColorValuesY {
            get { return m_ColorLabelAsseY; }
            set { m_ColorLabelAsseY = value; }
        }

        System.Windows.Controls.Label LScaleX = new Label();
        System.Windows.Controls.Label LScaleY = new Label();

        public List<Point> OriginalTrace { 
            get { return m_OriginalTraceValue; }
            // The incoming list is copied, and the previous list is emptied before being replaced,
            // so a caller still holding the old reference sees it cleared.
            set { List<Point> copy = new List<Point>(value); m_OriginalTraceValue.Clear(); m_OriginalTraceValue = copy; } }
        public GraphZoom()
        {
            InitializeComponent();
        }

        public PointCollection ActualDrawPoints { get { return m_ReducedDrawPoints; } }
        public PointCollection ActualRealPoints { get { return m_ReducedRealPoints; } }

        private void Controllo3_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing the override lets each element show its own cursor again once the control
            // has loaded.
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public void UpdateWhenResize(PointCollection CollectionPointsDrawPoly,PointCollection RealValueTrace)
        {
            m_PointsDrawPoly.Clear();
            m_RealValueTrace.Clear();
            // The new collections are copies, so later changes to the caller's collections do not
            // affect the stored points.
            m_PointsDrawPoly = new PointCollection(CollectionPointsDrawPoly);
            m_RealValueTrace = new PointCollection(RealValueTrace);
        }

        /// <summary>
        /// Only stores the values; UpdateGridAndPolyline reads them later, so this should run first
        /// for the redraw to use current limits.
        /// </summary>
        public void UpdateActualTrace(double MaxHPointsPoly,double MaxVPointsPoly, double dMaxRealY, double dMinRealY)
        { 
            m_dMaxRealY=dMaxRealY;
            m_dMinRealY=dMinRealY;
            m_MaxHPointsPoly=MaxHPointsPoly;
            m_MaxVPointsPoly=MaxVPointsPoly;
        }

        public void UpdateGridAndPolyline(PointCollection CollectionPointsDrawPoly,PointCollection RealValueTrace)
        {
            if (CollectionPointsDrawPoly != null && RealValueTrace != null)
            {
                PointCollection drawCopy = new PointCollection(CollectionPointsDrawPoly);
                PointCollection realCopy = new PointCollection(RealValueTrace);
                // Clearing before reassignment also empties any collection previously handed out
                // by ActualDrawPoints or ActualRealPoints.
                m_ReducedDrawPoints.Clear();
                m_ReducedRealPoints.Clear();
                
                m_ReducedDrawPoints = drawCopy;
                m_ReducedRealPoints = realCopy;
               
                Griglia.AzzeraGrid();
                Griglia.UpdateDati(m_MaxHPointsPoly, m_MaxVPointsPoly);
                // The four scale lists are emptied here and handed to SetGrid below, and
                // DrawLabelScale then reads them. With an empty OriginalTrace they stay empty and
                // no labels are drawn.
                m_DrawScalaX.Clear(); m_RealScalaX.Clear();
                m_DrawScalaY.Clear(); m_RealScalaY.Clear();
                CanvasUpdateLabel.Children.Clear();
                Griglia.UpdatePolyline(m_ReducedDrawPoints);

                if (m_ReducedDrawPoints.Count > 0 && m_ReducedRealPoints.Count > 0)
                    Griglia.InitPointLine(m_ReducedRealPoints[m_ReducedRealPoints.Count / 2], m_ReducedDrawPoints[m_ReducedDrawPoints.Count / 2]);

                if (Griglia.ViewCursor)
                    Griglia.ViewLine(m_ReducedRealPoints,m_ReducedDrawPoints);

                Griglia.UpdateRealMaxMin(m_dMaxRealY, m_dMinRealY);

                if (m_OriginalTraceValue.Count > 0)
                    Griglia.SetGrid(m_OriginalTraceValue,m_DrawScalaX,m_RealScalaX,m_DrawScalaY,m_RealScalaY);

                DrawLabelScale();
            }
        }

        void DrawLabelScale()
        {
            // dShift is half the gap between the canvas height and the first X scale point. For a
            // height of 300 and Y = 280, it shifts every label down by 10.
            double dShift=0;
            if(m_DrawScalaX.Count>0)
                dShift=(Griglia.Poly.Canvas1.ActualHeight-m_DrawScalaX[0].Y)/2;

            // Each X position is paired by index with the real value at the same index in
            // m_RealScalaX.
            for (int i = 0; i < m_DrawScalaX.Count; ++i)
            {
                // A new Label is created on each pass because a WPF element can have only one
                // parent panel.
                LScaleX=new Label();
                LScaleX.Foreground=m_ColorLabelAsseX;
                // The label text has two decimals, so 3.14159 is shown as "3.14".
                LScaleX.Content = string.Format("{0:0.00}", m_RealScalaX[i]);

                // Measuring with unbounded space yields the label's natural size before layout,
                // which is needed to centre or offset it.
                LScaleX.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                Size size = LScaleX.DesiredSize;

                // The horizontal base is the width of G1 left after removing the graph and spacer
                // columns, plus OffsetMargin and the grid's left margin. Each X label is centred
                // on its point and placed 10 px below it.
                UpdatePositionObject(LScaleX, (Griglia.Poly.G1.ActualWidth-(Griglia.Poly.ColumnGraph.ActualWidth+ Griglia.Poly.ColumnSpace2.ActualWidth))
                    +Griglia.Poly.OffsetMargin+m_DrawScalaX[i].X+ Griglia.Margin.Left-size.Width/2, m_DrawScalaX[i].Y + Griglia.Margin.Top + 10+dShift);

                CanvasUpdateLabel.Children.Add(LScaleX);
            }

            for (int i = 0; i < m_DrawScalaY.Count; ++i)
            {
                LScaleY = new Label();
                LScaleY.Foreground=m_ColorLabelAsseY;
                LScaleY.Content = string.Format("{0:0.00}", m_RealScalaY[i]);

                LScaleY.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                Size size = LScaleY.DesiredSize;

                // Each Y label is right-aligned 10 px to the left of its point and vertically
                // centred on it.
                UpdatePositionObject(LScaleY, (Griglia.Poly.G1.ActualWidth-(Griglia.Poly.ColumnGraph.ActualWidth+ Griglia.Poly.ColumnSpace2.ActualWidth))
                    +Griglia.Poly.OffsetMargin +m_DrawScalaY[i].X+ Griglia.Margin.Left -size.Width-10, 
                    m_DrawScalaY[i].Y+ Griglia.Margin.Top - size.Height / 2 + dShift);

                CanvasUpdateLabel.Children.Add(LScaleY);
            }
        }

       void UpdatePositionObject(UIElement L, double X, double Y)
        {
            Canvas.SetLeft(L, X);
            Canvas.SetTop(L, Y);
        }
    }
}
