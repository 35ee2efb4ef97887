/*
 * Wraps m_sliderDouble in a control that exposes Value, Interval and Range as dependency
 * properties binding two-way by default. A proper new Range enables the slider, copies the bounds
 * and clamps Value to them. Equal bounds pin Value to the point, and inverted bounds disable the
 * slider and show a warning box. A positive Interval is passed to the slider, and each slider
 * value change is reported through a plain CLR ValueChanged event rather than a routed one.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace zallaRen
{
    /// <summary>
    /// Логика взаимодействия для ucSliderDouble.xaml
    /// </summary>
    public partial class ucSliderDouble : UserControl
    {

        #region Событие ValueChanged        
        /// <summary>
        /// The delegate carries only the sender, with no old or new value.
        /// </summary>
        public delegate void ValueChangedEventHandler(object sender);
        public event ValueChangedEventHandler ValueChanged;
        #endregion

        #region Свойства зависимости

        #region Свойстов m_dpValueProperty - Value
        /// <summary>
        /// The default 0 equals the lower bound of the (0, 1) range the constructor assigns, so
        /// that first assignment leaves Value as it is.
        /// </summary>
        public static readonly DependencyProperty m_dpValueProperty = DependencyProperty.Register("Value",
                                                                                                   typeof(Double),
                                                                                                   typeof(ucSliderDouble),
                                                                                                    new FrameworkPropertyMetadata((Double)0,
                                                                                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                                                  new PropertyChangedCallback(cbValuePropertyChanged)
                                                                                                                                  )
                                                                                                  );

        public Double Value
        {
            get
            {
                return ((Double)GetValue(m_dpValueProperty));
            }
            set
            {
                SetValue(m_dpValueProperty, value);
            }
        }

        #endregion
        #region Свойстов m_dpIntervalProperty - Interval

        /// <summary>
        /// The default 0 is never passed to the slider, since only positive intervals are
        /// forwarded.
        /// </summary>
        public static readonly DependencyProperty m_dpIntervalProperty = DependencyProperty.Register("Interval",
                                                                                                     typeof(Double),
                                                                                                     typeof(ucSliderDouble),
                                                                                                    new FrameworkPropertyMetadata((Double)0,
                                                                                                                                  FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                                                  new PropertyChangedCallback(cbIntervalPropertyChanged)
                                                                                                                                  )
                                                                                                 );

        public Double Interval
        {
            get
            {
                return ((Double)GetValue(m_dpIntervalProperty));
            }
            set
            {
                SetValue(m_dpIntervalProperty, value);
            }
        }
        #endregion
        #region Свойство m_dpRangeProperty - Range

        /// <summary>
        /// Starts as null; assigning a new Range runs cbRangePropertyChanged, which returns at once
        /// for null.
        /// </summary>
        public static readonly DependencyProperty m_dpRangeProperty = DependencyProperty.Register("Range",
                                                                                                   typeof(clsRange),
                                                                                                   typeof(ucSliderDouble),
                                                                                                   new FrameworkPropertyMetadata(null,
                                                                                                                                 FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                                                                                                                                 new PropertyChangedCallback(cbRangePropertyChanged))
                                                                                                   );

        public clsRange Range
        {
            get
            {
                return ((clsRange)GetValue(m_dpRangeProperty));
            }
            set
            {
                SetValue(m_dpRangeProperty, value);

            }

        }
        #endregion

        #endregion


        #region Конструктор
        public ucSliderDouble()
        {
            // Must precede the Range assignment, whose callback uses m_sliderDouble.
            InitializeComponent();

            // The default range here is (0, 1), unlike the (-1, 1) used by ucParameter and
            // ucParameter2.
            Range = new clsRange(0, 1);
        }
        #endregion


        #region Обработчик события ValueChanged m_sliderDouble
        /// <summary>
        /// Forwards every slider value change to subscribers; when there are none, the null check
        /// skips the call.
        /// </summary>
        private void m_sliderDouble_ValueChanged(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this);
            }

        }
        #endregion

        #region Методы обратного вызова свойств зависимости

        #region Обработчик смены Value
        private static void cbValuePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
        }
        #endregion

        #region Обработчик смены Interval
        /// <summary>
        /// A zero or negative Interval is ignored, leaving the slider's previous interval in place.
        /// </summary>
        private static void cbIntervalPropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucSliderDouble)
            {
                ucSliderDouble usiThis = (doObject as ucSliderDouble);
                if (usiThis.Interval > 0)
                {
                    usiThis.m_sliderDouble.Interval = usiThis.Interval;

                }
            }
        }
        #endregion

        #region Обработчик смены Range
        /// <summary>
        /// Handles three cases by comparing the bounds; a null Range returns without changing
        /// anything.
        /// </summary>
        private static void cbRangePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucSliderDouble)
            {
                ucSliderDouble usiThis = (doObject as ucSliderDouble);
                if (usiThis.Range == null)
                {
                    return;
                }
                if (usiThis.Range.Minimum < usiThis.Range.Maximum)
                {

                    usiThis.m_sliderDouble.IsEnabled = true;

                    // The slider range is set before clamping, and at most one clamp runs. For
                    // example, Range (0, 1) with Value 1.5 gives Value 1.
                    usiThis.m_sliderDouble.Range = new NationalInstruments.Controls.Range<Double>(usiThis.Range.Minimum, usiThis.Range.Maximum);

                    if (usiThis.Value > usiThis.Range.Maximum)
                    {
                        usiThis.Value = usiThis.Range.Maximum;
                    }
                    if (usiThis.Value < usiThis.Range.Minimum)
                    {
                        usiThis.Value = usiThis.Range.Minimum;
                    }
                }
                else if (usiThis.Range.Minimum == usiThis.Range.Maximum)
                {

                    usiThis.m_sliderDouble.IsEnabled = false;

                    // Value is pinned to the point; for example, Range (4, 4) with Value 0 becomes
                    // 4.
                    if (usiThis.Value != usiThis.Range.Maximum)
                    {
                        usiThis.Value = usiThis.Range.Maximum;
                    }

                    // The slider gets one unit on each side, so Range (4, 4) shows as 3..5 while
                    // disabled; ucParameter2 widens by 0.0001 instead.
                    usiThis.m_sliderDouble.Range = new NationalInstruments.Controls.Range<Double>(usiThis.Range.Minimum - 1, usiThis.Range.Maximum + 1);
                    
                }
                else
                {
                    usiThis.m_sliderDouble.IsEnabled = false;
                    // Inverted bounds such as (3, 1) disable the slider and show a modal warning.
                    // Value and the slider's Range stay as they were, and the warning appears
                    // again on each such assignment.
                    MessageBox.Show("Range Error!", "", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
        #endregion

        #endregion
             
  
    }
}
