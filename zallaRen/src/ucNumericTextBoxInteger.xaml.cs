/*
 * Wraps a National Instruments numeric text box for integers behind the dependency properties
 * Value, Interval and Range, where Range is a clsRangeInt32, and keeps them in step with the inner
 * box. Outside changes arrive through the property-changed callbacks. Interval is applied only
 * when it is positive, and Value only when it lies inside Range. Range also switches the box on or
 * off and clamps Value. Edits in the inner box leave through its change handler, which copies the
 * number into Value and raises this control's ValueChanged event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments;
using NationalInstruments.Controls;


namespace zallaRen
{
    /// <summary>
    /// Interaction logic for ucNumericTextBoxInteger.xaml
    /// </summary>
    public partial class ucNumericTextBoxInteger : UserControl
    {
        // ucNumericTextBoxIntegerClass event
        public delegate void ValueChangedEventHandler(object sender);
        /// <summary>
        /// Raised only by m_numericTextBoxInteger_ValueChanged, once Value holds the inner box's
        /// number; handlers get just the sender and read Value from it.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;

        // ucNumericTextBoxIntegerClass attributes
        public static readonly DependencyProperty m_dpValueProperty;
        public int Value
        {
            get
            {
                return (int)GetValue(m_dpValueProperty);
            }
            set
            {
                SetValue(m_dpValueProperty, value);
            }
        }

        public static readonly DependencyProperty m_dpIntervalProperty;
        public int Interval
        {
            get
            {
                return (int)GetValue(m_dpIntervalProperty);
            }
            set
            {
                SetValue(m_dpIntervalProperty, value);
            }
        }

        public static readonly DependencyProperty m_dpRangeProperty;
        public clsRangeInt32 Range
        {
            get
            {
                return (clsRangeInt32)GetValue(m_dpRangeProperty);
            }
            set
            {
                SetValue(m_dpRangeProperty, value);
            }
        }

        /// <summary>
        /// Value, Interval and Range all bind two-way by default. Range starts as null, which
        /// cbRangePropertyChanged ignores, so the inner box has no range from here until the
        /// constructor sets one.
        /// </summary>
        static ucNumericTextBoxInteger()
        {
            FrameworkPropertyMetadata stuff = new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(cbValuePropertyChanged));
            m_dpValueProperty = DependencyProperty.Register("Value", typeof(int), typeof(ucNumericTextBoxInteger), stuff);
            FrameworkPropertyMetadata stuff2 = new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(cbIntervalPropertyChanged));
            m_dpIntervalProperty = DependencyProperty.Register("Interval", typeof(int), typeof(ucNumericTextBoxInteger), stuff2);
            FrameworkPropertyMetadata stuff3 = new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(cbRangePropertyChanged));
            m_dpRangeProperty = DependencyProperty.Register("Range", typeof(clsRangeInt32), typeof(ucNumericTextBoxInteger), stuff3);
        }



        public ucNumericTextBoxInteger()
        {
            // Has to run before Range is assigned, since cbRangePropertyChanged uses
            // m_numericTextBoxInteger, which InitializeComponent creates.
            this.InitializeComponent();

            // Runs cbRangePropertyChanged: because 0 < 1, the box is enabled with the range 0 to
            // 1, and the default Value 0 passes through unchanged.
            this.Range = new clsRangeInt32(0, 1);
            this.m_numericTextBoxInteger.ValueFormatter = new clsEngineeringValueFormatter("S0");
        }

        /// <summary>
        /// Assigning Value also runs cbValuePropertyChanged, which copies the same integer back
        /// into the inner box when it lies within Range.
        /// </summary>
        private void m_numericTextBoxInteger_ValueChanged(object sender, ValueChangedEventArgs<int> e)
        {
            this.Value = this.m_numericTextBoxInteger.Value;

            if (ValueChanged != null)
            {
                ValueChanged(this);
            }
        }

        private static void cbValuePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucNumericTextBoxInteger)
            {
                ucNumericTextBoxInteger numericTextBoxInteger = (ucNumericTextBoxInteger)doObject;

                // A Value outside Range stays on this control but is not forwarded: with Range 0
                // to 1, setting Value to 4 leaves the inner box showing its earlier number.
                if (numericTextBoxInteger.Range != null && numericTextBoxInteger.Value >= numericTextBoxInteger.Range.Minimum && numericTextBoxInteger.Value <= numericTextBoxInteger.Range.Maximum)
                {
                    numericTextBoxInteger.m_numericTextBoxInteger.Value = numericTextBoxInteger.Value;
                }
            }
        }

        private static void cbIntervalPropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucNumericTextBoxInteger)
            {
                ucNumericTextBoxInteger numericTextBoxInteger = (ucNumericTextBoxInteger)doObject;

                // An Interval of zero or below is ignored, and the inner box keeps its last step,
                // so the default 0 leaves it alone.
                if (numericTextBoxInteger.Interval > 0)
                {
                    numericTextBoxInteger.m_numericTextBoxInteger.Interval = numericTextBoxInteger.Interval;
                }
            }
        }

        /// <summary>
        /// Runs only when a different clsRangeInt32 instance is assigned; changing Minimum or
        /// Maximum on the current instance does not reach this method.
        /// </summary>
        private static void cbRangePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucNumericTextBoxInteger)
            {
                ucNumericTextBoxInteger numericTextBoxInteger = (ucNumericTextBoxInteger)doObject;

                if (numericTextBoxInteger.Range == null)
                {
                    return;
                }

                // Verify range has physical meaning
                if (numericTextBoxInteger.Range.Minimum < numericTextBoxInteger.Range.Maximum)
                {
                    numericTextBoxInteger.m_numericTextBoxInteger.IsEnabled = true;
                    numericTextBoxInteger.m_numericTextBoxInteger.Range = new Range<int>(numericTextBoxInteger.Range.Minimum, numericTextBoxInteger.Range.Maximum);

                    // Each clamp re-enters cbValuePropertyChanged, which then sees Value in range;
                    // with range 10 to 20 and Value 3, Value becomes 10.
                    if (numericTextBoxInteger.Value > numericTextBoxInteger.Range.Maximum)
                    {
                        numericTextBoxInteger.Value = numericTextBoxInteger.Range.Maximum;
                    }

                    if (numericTextBoxInteger.Value < numericTextBoxInteger.Range.Minimum)
                    {
                        numericTextBoxInteger.Value = numericTextBoxInteger.Range.Minimum;
                    }

                    // Needed when Value was already in range, because then no clamp ran and no
                    // callback updated the inner box.
                    numericTextBoxInteger.m_numericTextBoxInteger.Value = numericTextBoxInteger.Value;
                }
                else
                {
                    // A single-point range such as 7 to 7 disables the box and gives it the range
                    // 6 to 8. Value is set to 7 if it differs, and cbValuePropertyChanged then
                    // forwards 7 to the inner box.
                    if (numericTextBoxInteger.Range.Minimum == numericTextBoxInteger.Range.Maximum)
                    {
                        numericTextBoxInteger.m_numericTextBoxInteger.IsEnabled = false;
                        numericTextBoxInteger.m_numericTextBoxInteger.Range = new Range<int>(numericTextBoxInteger.Range.Minimum - 1, numericTextBoxInteger.Range.Maximum + 1);

                        if (numericTextBoxInteger.Value != numericTextBoxInteger.Range.Maximum)
                        {
                            numericTextBoxInteger.Value = numericTextBoxInteger.Range.Maximum;
                        }
                    }
                    else
                    {
                        // A Minimum greater than Maximum only disables the box; the inner range
                        // and value are left as they were.
                        numericTextBoxInteger.m_numericTextBoxInteger.IsEnabled = false;
                    }
                }
            }
        }
    }
}
