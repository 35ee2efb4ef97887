// Stand-in for NationalInstruments.Controls.SliderDouble (National Instruments Measurement Studio
// WPF), written from what this program calls: a plain WPF Slider with Range, Interval and
// ValueChanged.
using System;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.Controls
{
    public class SliderDouble : UserControl
    {
        private readonly Slider m_slider = new Slider();
        private Range<double> m_range;

        public event EventHandler<ValueChangedEventArgs<double>> ValueChanged;

        public SliderDouble()
        {
            m_range = new Range<double>(m_slider.Minimum, m_slider.Maximum);
            m_slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(m_slider_ValueChanged);
            Content = m_slider;
        }

        public double Value
        {
            get { return m_slider.Value; }
            set { m_slider.Value = value; }
        }

        /// <summary>
        /// The step of one arrow key.
        /// </summary>
        public double Interval
        {
            get { return m_slider.SmallChange; }
            set { m_slider.SmallChange = value; }
        }

        /// <summary>
        /// The slider keeps its value inside the new range.
        /// </summary>
        public Range<double> Range
        {
            get { return m_range; }
            set
            {
                m_range = value;
                m_slider.Minimum = value.Minimum;
                m_slider.Maximum = value.Maximum;
            }
        }

        private void m_slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new ValueChangedEventArgs<double>(e.NewValue, PropertyChangeSource.Property));
            }
        }
    }
}
