// Stand-in for NationalInstruments.Controls.Graph and Plot (National Instruments Measurement
// Studio WPF), written from what this program calls: a graph drawing each waveform of its
// DataSource as one trace.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NationalInstruments.Controls
{
    public class Plot
    {
    }

    /// <summary>
    /// Draws each AnalogWaveform&lt;double&gt; of DataSource as a line across the full width, the
    /// samples of all traces scaled together to the full height.
    /// </summary>
    public class Graph : Control
    {
        private static readonly Brush[] m_abrushTrace = { Brushes.Blue, Brushes.Red, Brushes.Green, Brushes.DarkOrange };

        private object m_objDataSource;

        public Collection<Plot> Plots { get; } = new Collection<Plot>();

        public object DataSource
        {
            get { return m_objDataSource; }
            set
            {
                m_objDataSource = value;
                InvalidateVisual();
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            IEnumerable<AnalogWaveform<double>> waveforms = m_objDataSource as IEnumerable<AnalogWaveform<double>>;
            if (waveforms == null || waveforms.Any(w => w.Samples.Count > 0) == false)
            {
                return;
            }

            double dMin = waveforms.SelectMany(w => w.Samples).Min(s => s.Value);
            double dMax = waveforms.SelectMany(w => w.Samples).Max(s => s.Value);
            double dSpan = dMax > dMin ? dMax - dMin : 1;
            int iTrace = 0;
            foreach (AnalogWaveform<double> waveform in waveforms)
            {
                int iCount = waveform.Samples.Count;
                Point[] aptSamples = new Point[iCount];
                for (int i = 0; i < iCount; i++)
                {
                    aptSamples[i] = new Point(iCount > 1 ? i * ActualWidth / (iCount - 1) : 0,
                                              (dMax - waveform.Samples[i].Value) * ActualHeight / dSpan);
                }

                StreamGeometry geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    if (iCount > 0)
                    {
                        context.BeginFigure(aptSamples[0], false, false);
                        context.PolyLineTo(aptSamples.Skip(1).ToList(), true, false);
                    }
                }
                drawingContext.DrawGeometry(null, new Pen(m_abrushTrace[iTrace % m_abrushTrace.Length], 1), geometry);
                iTrace++;
            }
        }
    }
}
