/*
 * Fills the graph with ten traces of 100 random samples each, every sample in [0, 1) from
 * Random.NextDouble, as soon as the control is built.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;


using NationalInstruments;
using NationalInstruments.Controls;


namespace zallaRen
{
    /// <summary>
    /// Interaction logic for ucGraph.xaml
    /// </summary>
    public partial class ucGraph : UserControl
    {
        public ucGraph()
        {
            InitializeComponent();

            // One generator serves all traces, and intSample sets both each waveform's length and
            // the bound of the fill loop.
            Random random = new Random();
            int intSample = 100;

            // Add trace waveforms to NationalInstruments.Controls.Graph-object
            AnalogWaveform<double>[] aaNATIWaveform = new AnalogWaveform<double>[10];
            for (int intTrace = 0; intTrace < aaNATIWaveform.Length; intTrace++)
            {
                aaNATIWaveform[intTrace] = new AnalogWaveform<double>(intSample);
                // Fill waveform with random values
                for (int intIndex = 0; intIndex < intSample; intIndex++)
                {
                    aaNATIWaveform[intTrace].Samples[intIndex].Value = random.NextDouble();
                }
            }
            // Assigned only after every sample is filled, so the graph is given complete data.
            m_graph.DataSource = aaNATIWaveform;

            if (m_graph.Plots.Count > 0)
            {
                int intPlot = m_graph.Plots.Count;
            }
        }
    }
}
