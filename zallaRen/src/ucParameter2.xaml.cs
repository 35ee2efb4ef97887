/*
 * Implements a labelled parameter editor built on m_sliderParameter and m_ntbParameter, without a
 * drawn scale. Value, Interval and Range are dependency properties that bind two-way by default. A
 * new Range sets the slider's Range to the bounds, clamps Value, and enables or disables the
 * slider, and a positive Interval is passed to the slider. Each slider value change raises the
 * bubbling ValueChanged routed event. Unlike ucParameter, its dependency property fields are
 * public.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace zallaRen
{
    /// <summary>
    /// Логика взаимодействия для ucParameter2.xaml
    /// </summary>
    public partial class ucParameter2 : UserControl
    {

        #region Событие ValueChanged

        /// <summary>
        /// A bubbling routed event; handlers are attached through the ValueChanged CLR event, which
        /// maps add and remove onto AddHandler and RemoveHandler.
        /// </summary>
        private static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
                                                                                               RoutingStrategy.Bubble,
                                                                                               typeof(RoutedEventHandler),
                                                                                               typeof(ucParameter2)
                                                                                               );

        public event RoutedEventHandler ValueChanged
        {
            add
            {
                this.AddHandler(ValueChangedEvent, value);
            }
            remove
            {
                this.RemoveHandler(ValueChangedEvent, value);
            }
        }

        #endregion


        #region Св-во M_strLabel

        /// <summary>
        /// Reads and writes m_lblParameterName.Content directly, with no backing field; the getter
        /// returns the content's ToString() text.
        /// </summary>
        public String m_strLabel
        {
            get
            {
                return m_lblParameterName.Content.ToString();
            }
            set
            {
                m_lblParameterName.Content = value;
            }
        } 
        #endregion

        #region Свойство m_dpValueProperty - Value
        /// <summary>
        /// The default 0 lies inside the constructor's (-1, 1) range, so the first Range assignment
        /// does not move it.
        /// </summary>
        public static readonly DependencyProperty m_dpValueProperty = DependencyProperty.Register("Value",
                                                                                                   typeof(Double),
                                                                                                   typeof(ucParameter2),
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
        #region Свойство m_dpIntervalProperty - Interval

        /// <summary>
        /// The default 0 is not forwarded, because cbIntervalPropertyChanged passes on only
        /// positive values.
        /// </summary>
        public static readonly DependencyProperty m_dpIntervalProperty = DependencyProperty.Register("Interval",
                                                                                                     typeof(Double),
                                                                                                     typeof(ucParameter2), 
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
        /// Starts as null; the constructor assigns (-1, 1), which runs cbRangePropertyChanged.
        /// </summary>
        public static readonly DependencyProperty m_dpRangeProperty = DependencyProperty.Register("Range",
                                                                                                   typeof(clsRange),
                                                                                                   typeof(ucParameter2),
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

        #region Конструктор
        public ucParameter2()
        {
            // InitializeComponent must come before the Range assignment, because the callback it
            // fires reads m_sliderParameter.
            InitializeComponent();
            Range = new clsRange(-1, 1);

            // Only the numeric box gets a formatter; the "S4" format string is handed to
            // clsEngineeringValueFormatter.
            m_ntbParameter.ValueFormatter = new clsEngineeringValueFormatter("S4");
        }
        #endregion

        #region Обработчик события ValueChanged m_sliderParametr
        /// <summary>
        /// Raised with plain RoutedEventArgs, so handlers get no old or new value from the args.
        /// </summary>
        private void m_sliderParametr_ValueChanged(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            this.RaiseEvent(new RoutedEventArgs(ValueChangedEvent));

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
        /// Here Interval goes to the slider, whereas ucParameter sends it to the numeric box. Zero
        /// or negative values are ignored, and the slider keeps its previous interval.
        /// </summary>
        private static void cbIntervalPropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucParameter2)
            {
                ucParameter2 usiThis = (doObject as ucParameter2);
                if (usiThis.Interval > 0)
                {
                    usiThis.m_sliderParameter.Interval = usiThis.Interval;
                    
                }
            }
        }
        #endregion

        #region Обработчик смены Range
        /// <summary>
        /// Chooses one of three cases from the bounds: proper (Minimum &lt; Maximum), single point
        /// (Minimum == Maximum) or inverted. A null Range returns before anything changes.
        /// </summary>
        private static void cbRangePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucParameter2)
            {
                ucParameter2 usiThis = (doObject as ucParameter2);
                if (usiThis.Range == null)
                {
                    return;
                }
                if (usiThis.Range.Minimum < usiThis.Range.Maximum)
                {
                    usiThis.m_sliderParameter.IsEnabled = true;
                    
                    // The slider range is set before Value is clamped, and at most one clamp
                    // applies. For example, Range (-1, 1) with Value 3 gives Value 1.
                    usiThis.m_sliderParameter.Range = new NationalInstruments.Controls.Range<Double>(usiThis.Range.Minimum, usiThis.Range.Maximum);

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
                    usiThis.m_sliderParameter.IsEnabled = false;                    

                    // Value is pinned to the single point; for example, Range (2, 2) with Value 0
                    // becomes 2.
                    if (usiThis.Value != usiThis.Range.Maximum)
                    {
                        usiThis.Value = usiThis.Range.Maximum;
                    }

                    // The slider gets 0.0001 on each side of the point, so Range (2, 2) becomes
                    // 1.9999..2.0001 while the slider stays disabled.
                    usiThis.m_sliderParameter.Range = new NationalInstruments.Controls.Range<Double>(usiThis.Range.Minimum - 0.0001, usiThis.Range.Maximum + 0.0001);

                }
                else
                {
                    // For an inverted range such as (3, 1), the slider is only disabled; its Range
                    // and Value keep their previous values.
                    usiThis.m_sliderParameter.IsEnabled = false;
                    
                }
            }
        }
        #endregion

        #endregion
    }
}
