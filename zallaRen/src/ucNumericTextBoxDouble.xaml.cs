/*
 * Wraps a National Instruments numeric text box for doubles behind three dependency properties,
 * Value, Interval and Range, and keeps them in step with the inner box. Outside changes flow in
 * through the property-changed callbacks. Interval is applied only when it is positive, and Value
 * only when it is inside Range. Range also enables or disables the box and clamps Value. Edits in
 * the inner box flow out through its change handler, which writes Value back and raises this
 * control's own ValueChanged event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments;
using NationalInstruments.Controls;



namespace zallaRen
{
    /// <summary>
    /// Interaction logic for ucNumericTextBoxDouble.xaml
    /// </summary>
    public partial class ucNumericTextBoxDouble : UserControl
    {
        // ucNumericTextBoxDoubleClass event
        public delegate void ValueChangedEventHandler(object sender);
        /// <summary>
        /// Raised only by m_numericTextBoxDouble_ValueChanged, after Value has been copied from the
        /// inner box; it carries just the sender, so handlers read Value from it.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        // ucNumericTextBoxDoubleClass attributes
        public static readonly DependencyProperty m_dpValueProperty;
        public double Value
        {
            get
            {
                return (double)GetValue(m_dpValueProperty);
            }
            set
            {
                SetValue(m_dpValueProperty, value);
            }
        }

        public static readonly DependencyProperty m_dpIntervalProperty;
        public double Interval
        {
            get
            {
                return (double)GetValue(m_dpIntervalProperty);
            }
            set
            {
                SetValue(m_dpIntervalProperty, value);
            }
        }

        public static readonly DependencyProperty m_dpRangeProperty;
        public clsRange Range
        {
            get
            {
                return (clsRange)GetValue(m_dpRangeProperty);
            }
            set
            {
                SetValue(m_dpRangeProperty, value);
            }
        }

        /// <summary>
        /// All three properties bind two-way by default. Range starts as null, which
        /// cbRangePropertyChanged skips, so no range reaches the inner box until the constructor
        /// assigns one.
        /// </summary>
        static ucNumericTextBoxDouble()
        {
            FrameworkPropertyMetadata stuff = new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(cbValuePropertyChanged));
            m_dpValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(ucNumericTextBoxDouble), stuff);
            FrameworkPropertyMetadata stuff2 = new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(cbIntervalPropertyChanged));
            m_dpIntervalProperty = DependencyProperty.Register("Interval", typeof(double), typeof(ucNumericTextBoxDouble), stuff2);
            FrameworkPropertyMetadata stuff3 = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(cbRangePropertyChanged));
            m_dpRangeProperty = DependencyProperty.Register("Range", typeof(clsRange), typeof(ucNumericTextBoxDouble), stuff3);
        }



        public ucNumericTextBoxDouble()
        {
            // Must come before the Range assignment, because cbRangePropertyChanged uses
            // m_numericTextBoxDouble, which InitializeComponent creates.
            this.InitializeComponent();

            // This runs cbRangePropertyChanged: because 0 < 1, the box is enabled and given the
            // range 0 to 1, and the default Value 0.0 is passed in unchanged.
            this.Range = new clsRange(0.0, 1.0);
            this.m_numericTextBoxDouble.ValueFormatter = new clsEngineeringValueFormatter("S2");
        }

        /// <summary>
        /// Setting Value also runs cbValuePropertyChanged, which writes the same number back into
        /// the inner box when it lies within Range.
        /// </summary>
        private void m_numericTextBoxDouble_ValueChanged(object sender, ValueChangedEventArgs<double> e)
        {
            this.Value = this.m_numericTextBoxDouble.Value;

            if (ValueChanged != null)
            {
                ValueChanged(this);
            }
        }

        private static void cbValuePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucNumericTextBoxDouble)
            {
                ucNumericTextBoxDouble numericTextBoxDouble = (ucNumericTextBoxDouble)doObject;

                // An out-of-range Value is kept on this control but not passed on: with Range 0 to
                // 1, setting Value to 2.5 leaves the inner box at its previous number.
                if (numericTextBoxDouble.Range != null && numericTextBoxDouble.Value >= numericTextBoxDouble.Range.Minimum && numericTextBoxDouble.Value <= numericTextBoxDouble.Range.Maximum)
                {
                    numericTextBoxDouble.m_numericTextBoxDouble.Value = numericTextBoxDouble.Value;
                }
            }
        }

        private static void cbIntervalPropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucNumericTextBoxDouble)
            {
                ucNumericTextBoxDouble numericTextBoxDouble = (ucNumericTextBoxDouble)doObject;

                // Zero or negative intervals are ignored, and the inner box keeps its last
                // interval, so the default 0.0 changes nothing.
                if (numericTextBoxDouble.Interval > 0.0)
                {
                    numericTextBoxDouble.m_numericTextBoxDouble.Interval = numericTextBoxDouble.Interval;
                }
            }
        }

        /// <summary>
        /// Runs only when a different clsRange instance is assigned; changing Minimum or Maximum on
        /// the current instance does not reach this method.
        /// </summary>
        private static void cbRangePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucNumericTextBoxDouble)
            {
                ucNumericTextBoxDouble numericTextBoxDouble = (ucNumericTextBoxDouble)doObject;

                if (numericTextBoxDouble.Range == null)
                {
                    return;
                }

                // Verify range has physical meaning
                if (numericTextBoxDouble.Range.Minimum < numericTextBoxDouble.Range.Maximum)
                {
                    numericTextBoxDouble.m_numericTextBoxDouble.IsEnabled = true;
                    numericTextBoxDouble.m_numericTextBoxDouble.Range = new Range<double>(numericTextBoxDouble.Range.Minimum, numericTextBoxDouble.Range.Maximum);

                    // Each clamping assignment re-enters cbValuePropertyChanged, which then finds
                    // Value in range; with range 2 to 5 and Value 7, Value becomes 5.
                    if (numericTextBoxDouble.Value > numericTextBoxDouble.Range.Maximum)
                    {
                        numericTextBoxDouble.Value = numericTextBoxDouble.Range.Maximum;
                    }

                    if (numericTextBoxDouble.Value < numericTextBoxDouble.Range.Minimum)
                    {
                        numericTextBoxDouble.Value = numericTextBoxDouble.Range.Minimum;
                    }

                    // Needed when Value was already in range, because then no clamp ran and no
                    // callback updated the inner box.
                    numericTextBoxDouble.m_numericTextBoxDouble.Value = numericTextBoxDouble.Value;
                }
                else
                {
                    // A single-point range such as 3 to 3 disables the box and gives it the range
                    // 2 to 4. Value is set to 3 if it differs, and cbValuePropertyChanged then
                    // passes 3 to the inner box.
                    if (numericTextBoxDouble.Range.Minimum == numericTextBoxDouble.Range.Maximum)
                    {
                        numericTextBoxDouble.m_numericTextBoxDouble.IsEnabled = false;
                        numericTextBoxDouble.m_numericTextBoxDouble.Range = new Range<double>(numericTextBoxDouble.Range.Minimum - 1.0, numericTextBoxDouble.Range.Maximum + 1.0);

                        if (numericTextBoxDouble.Value != numericTextBoxDouble.Range.Maximum)
                        {
                            numericTextBoxDouble.Value = numericTextBoxDouble.Range.Maximum;
                        }
                    }
                    else
                    {
                        // A Minimum above Maximum only disables the box; its range and value stay
                        // as they were.
                        numericTextBoxDouble.m_numericTextBoxDouble.IsEnabled = false;
                    }
                }
            }
        }
    }
}
