/*
 * Implements a labelled parameter editor that pairs a slider (m_sliderParameter) with a numeric
 * box (m_ntbParameter) and draws a tick scale with value labels on m_canvasArea. Value, Interval
 * and Range are dependency properties that bind two-way by default. Assigning a new Range clamps
 * Value into it, copies the bounds into the slider and the numeric box, enables or disables the
 * slider, and redraws the scale. A positive Interval is passed to the numeric box. RedrawSlider
 * rebuilds the scale from scratch when Range, the slider's width, its enabled state or its value
 * changes, and a slider value change also raises the bubbling ValueChanged routed event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;



namespace zallaRen
{
    /// <summary>
    /// Логика взаимодействия для ucParameter.xaml
    /// </summary>
    public partial class ucParameter : UserControl
    {

        #region Событие ValueChanged

        /// <summary>
        /// The Bubble strategy lets containers above this control handle ValueChanged. The field is
        /// private, so outside code subscribes through the CLR event below.
        /// </summary>
        private static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged",
                                                                                               RoutingStrategy.Bubble,
                                                                                               typeof(RoutedEventHandler),
                                                                                               typeof(ucParameter)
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


        #region Св-ва
        /// <summary>
        /// Reads and writes the content of m_lblParameterName directly, with no backing field; the
        /// getter returns that content's ToString() text.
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
        /// The default 0 sits inside the (-1, 1) range set in the constructor, so that first Range
        /// assignment leaves Value unchanged.
        /// </summary>
        private static readonly DependencyProperty m_dpValueProperty = DependencyProperty.Register("Value",
                                                                                                   typeof(Double),
                                                                                                   typeof(ucParameter),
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
        /// The default 0 is never pushed to the numeric box, because the change callback forwards
        /// only positive values.
        /// </summary>
        private static readonly DependencyProperty m_dpIntervalProperty = DependencyProperty.Register("Interval",
                                                                                                     typeof(Double),
                                                                                                     typeof(ucParameter),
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
        /// The default is null; the constructor replaces it, and each new Range value runs
        /// cbRangePropertyChanged.
        /// </summary>
        private static readonly DependencyProperty m_dpRangeProperty = DependencyProperty.Register("Range",
                                                                                                   typeof(clsRange),
                                                                                                   typeof(ucParameter),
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
        public ucParameter()
        {
            // InitializeComponent must run first. The Range assignment below fires
            // cbRangePropertyChanged, which uses m_sliderParameter, m_ntbParameter and
            // m_canvasArea, and InitializeComponent is what sets those fields.
            InitializeComponent();
            Range = new clsRange(-1, 1);

            // The numeric box uses the "S4" format string, while the scale labels drawn in
            // RedrawSlider use "S2".
            m_ntbParameter.ValueFormatter = new clsEngineeringValueFormatter("S4");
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
        /// Only positive intervals reach m_ntbParameter.Interval. Setting Interval to 0 or a
        /// negative number leaves the numeric box with whatever interval it had before.
        /// </summary>
        private static void cbIntervalPropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucParameter)
            {
                ucParameter usiThis = (doObject as ucParameter);
                if (usiThis.Interval > 0)
                {                    
                    usiThis.m_ntbParameter.Interval = usiThis.Interval;
                }

            }
        }
        #endregion

        #region Обработчик смены Range
        /// <summary>
        /// Picks one of three cases by comparing the bounds. A proper range (Minimum &lt; Maximum)
        /// enables the slider, clamps Value and copies the bounds. A single point (Minimum ==
        /// Maximum) disables the slider, pins Value to it and widens the child bounds. An inverted
        /// range only disables the slider, leaving Value and all child bounds as they were. A null
        /// Range does nothing, not even a redraw.
        /// </summary>
        private static void cbRangePropertyChanged(DependencyObject doObject, DependencyPropertyChangedEventArgs dpceArgs)
        {
            if (doObject is ucParameter && (doObject as ucParameter).Range != null)
            {
                ucParameter usiThis = (doObject as ucParameter);
                if (usiThis.Range.Minimum < usiThis.Range.Maximum)
                {
                    usiThis.m_sliderParameter.IsEnabled = true;

                    // At most one of the two clamps applies, since Minimum < Maximum here. For
                    // example, with Range (-1, 1), Value 3 becomes 1 and Value -5 becomes -1.
                    if (usiThis.Value > usiThis.Range.Maximum)
                    {
                        usiThis.Value = usiThis.Range.Maximum;
                    }
                    if (usiThis.Value < usiThis.Range.Minimum)
                    {
                        usiThis.Value = usiThis.Range.Minimum;
                    }

                    usiThis.m_sliderParameter.Minimum = usiThis.Range.Minimum;
                    usiThis.m_sliderParameter.Maximum = usiThis.Range.Maximum;

                    usiThis.m_ntbParameter.Range = new NationalInstruments.Controls.Range<double>(usiThis.Range.Minimum, usiThis.Range.Maximum);

                }
                else if (usiThis.Range.Minimum == usiThis.Range.Maximum)
                {
                    usiThis.m_sliderParameter.IsEnabled = false;
                    
                    // Value is forced onto the single allowed number; for example, Range (2, 2)
                    // with Value 0 sets Value to 2.
                    if (usiThis.Value != usiThis.Range.Maximum)
                    {
                        usiThis.Value = usiThis.Range.Maximum;
                    }

                    // The slider and numeric box get bounds widened by the slider's Interval on
                    // each side, so they receive a span of nonzero width around the point whenever
                    // that Interval is positive. With Interval 1 and Range (2, 2), the bounds
                    // become 1..3.
                    usiThis.m_sliderParameter.Minimum = usiThis.Range.Minimum - usiThis.m_sliderParameter.Interval;
                    usiThis.m_sliderParameter.Maximum = usiThis.Range.Maximum + usiThis.m_sliderParameter.Interval;

                    usiThis.m_ntbParameter.Range = new NationalInstruments.Controls.Range<double>(usiThis.Range.Minimum - usiThis.m_sliderParameter.Interval, usiThis.Range.Maximum + usiThis.m_sliderParameter.Interval);
                }
                else
                {
                    usiThis.m_sliderParameter.IsEnabled = false;
                }

                // Redraws with the slider's current width so the scale labels follow the new
                // bounds and the tick colour follows the new enabled state. Before the first
                // layout pass ActualWidth is 0, and RedrawSlider draws nothing.
                usiThis.RedrawSlider(usiThis.m_sliderParameter.ActualWidth);
            }
        }
        #endregion

        #endregion

        #region Методы отрисовки и переразметки слайдер контрола

        /// <summary>
        /// Rebuilds the scale from scratch. It clears the canvas, then draws five major ticks that
        /// split the width into four equal parts, four minor ticks inside each part, and value
        /// labels under the major ticks. Elements are black while the slider is enabled and gray
        /// when it is disabled. A width of 0 or less, or a null Range, leaves the canvas untouched.
        /// </summary>
        private void RedrawSlider(double dWidth)
        {
            if (dWidth> 0 && Range != null)
            {

                     m_canvasArea.Children.Clear();
                      
                     double dMarginL = 5;
                     double dMarginR = 5;
                     // A 5-unit margin is taken off each side, so the ticks span the width minus
                     // 10. For example, width 210 gives 200, so dStep5 = 50 and dStep20 = 10.
                     dWidth -= dMarginL;
                     dWidth -= dMarginR;

                     double dStep5 = dWidth / 4;
                     double dStep20 = dWidth / 20;                  

                     double dValueMinLogic = Range.Minimum;
                     double dValueMaxLogic = Range.Maximum;
                     // This is the value step between labels; for Range (-1, 1) it is 0.5, giving
                     // labels -1, -0.5, 0, 0.5 and 1.
                     double dValueDeltaLogic = (dValueMaxLogic - dValueMinLogic) / 4;

                     // Set to false when a drawn label is too wide to end before the next major
                     // tick, so the next label is skipped.
                     bool bDraw = true;

                     //Элементы контрола слайдера
                     for (int i = 0; i < 5; i++)
                     {
                         #region Линии на обрезах интевала дискретизации
                         Line liStep5 = new Line();

                         // With margin 5 and step 50 the major ticks sit at 5, 55, 105, 155 and
                         // 205, and each is a third of the canvas height tall.
                         liStep5.X1 = dMarginL + i * dStep5;
                         liStep5.Y1 = 0;

                         liStep5.X2 = dMarginL + i * dStep5;
                         liStep5.Y2 = m_canvasArea.RenderSize.Height / 3;

                         liStep5.Stroke = (m_sliderParameter.IsEnabled)? Brushes.Black : Brushes.Gray;
                         liStep5.StrokeThickness = 1.5;
                         m_canvasArea.Children.Add(liStep5);
                         #endregion                       

                         #region Подписи под обрезами интевала дискретизации
                         TextBlock txbText;

                         if (bDraw)
                         {
                             txbText = new TextBlock();
                             double dValue = dValueMinLogic + i * dValueDeltaLogic;
                             txbText.Text = String.Format(NationalInstruments.EngineeringFormatInfo.Default, "{0:S2}", dValue);
                             txbText.FontSize = 12;
                             txbText.Foreground = (m_sliderParameter.IsEnabled) ? Brushes.Black : Brushes.Gray;

                             Canvas.SetTop(txbText, m_canvasArea.RenderSize.Height / 2);
                             // The label is placed at the tick position without the left margin,
                             // halfway down the canvas.
                             Canvas.SetLeft(txbText, i * dStep5);
                             m_canvasArea.Children.Add(txbText);

                             // Measure and Arrange are called by hand so ActualWidth holds the
                             // text's real width now, before any layout pass, for the overlap test
                             // below.
                             txbText.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                             txbText.Arrange(new Rect(txbText.DesiredSize));

                             // A label fits if its left edge plus its width plus the margin ends
                             // before the next major tick. For example, with step 50 and width 48,
                             // 0 + 48 + 5 = 53 is not below 50, so the label at i = 1 is skipped
                             // and the one at i = 2 is drawn.
                             bDraw = (((i * dStep5) + txbText.ActualWidth + dMarginL) < ((i + 1) * dStep5));

                         }
                         else
                         {
                             // A skipped label suppresses drawing for one tick only; the label
                             // after it is always attempted.
                             bDraw = true;
                         }
                         #endregion

                         #region Промежуточные линии между обрезами

                         // The last major tick has no part to its right, so minor ticks follow
                         // only ticks 0 to 3, 16 in total. With step 10 the first part gets ticks
                         // at 15, 25, 35 and 45, each a fifth of the canvas height tall.
                         if (i < 4)
                         {
                             for (int j = 1; j < 5; j++)
                             {
                                 Line liStep20 = new Line();

                                 liStep20.X1 = dMarginL + (i * dStep5) + (j * dStep20);
                                 liStep20.Y1 = 0;

                                 liStep20.X2 = dMarginL + (i * dStep5) + (j * dStep20);
                                 liStep20.Y2 = (m_canvasArea.RenderSize.Height) / 5;

                                 liStep20.Stroke = (m_sliderParameter.IsEnabled) ? Brushes.Black : Brushes.Gray;
                                 liStep20.StrokeThickness = 1;

                                 m_canvasArea.Children.Add(liStep20);
                             }
                         }
                         #endregion
                        
                     }
               
                  
                  
            }

        }

        /// <summary>
        /// Redraws with the new width from the event args so the scale spans the resized slider.
        /// </summary>
        private void m_sliderParameter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
             RedrawSlider(e.NewSize.Width);
        }

        /// <summary>
        /// The redraw picks black or gray for ticks and labels from the slider's new enabled state.
        /// </summary>
        private void m_sliderParameter_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RedrawSlider(m_sliderParameter.ActualWidth);
        }
        #endregion

        #region Обработчик события ValueChanged m_sliderParametr
        /// <summary>
        /// Redraws the scale first, then raises ValueChanged from this control with plain
        /// RoutedEventArgs, so handlers get no old or new value in the args.
        /// </summary>
        private void m_sliderParametr_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            RedrawSlider(m_sliderParameter.ActualWidth);
            this.RaiseEvent(new RoutedEventArgs(ValueChangedEvent));
        }
        #endregion




    }
}
