/*
 * Draws a waveform from caller-supplied points on a canvas, as a polyline, as a small round marker
 * at each point, or both, beside a column of max, mid and min labels that can be shown or hidden.
 * UpdateOffset works out how far the drawing is shifted right and down to clear the label column.
 * UpdateSize then uses that shift to work out the drawable width and height. Both run when the
 * control loads and on every resize, and the resize also raises a bubbling ChangeCustom event
 * carrying the new width and height. Callers scale their points to those sizes, call
 * AzzeraPolyline to clear the canvas, then DrawPointsPolyline to draw.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;

namespace GraphLibrary
{
    /// <summary>
    /// Logica di interazione per GraphPolyline.xaml
    /// </summary>
    public partial class GraphPolyline : UserControl
    {
        #region Fields & Constructor

        /// <summary>
        /// Drawable width and height in canvas units; 300 only until UpdateSize first runs, after
        /// which they follow the control's actual size.
        /// </summary>
        private double m_dMaxPointsHorizontal = 300;
        private double m_dMaxPointsVertical = 300;

        private bool m_ViewSamples = false;

        private bool m_ViewWaveform = true;

        private double m_dSizeSamples = 2;

        /// <summary>
        /// Left shift applied to every drawn shape; OffsetMargin can set it, but the next
        /// UpdateOffset overwrites it.
        /// </summary>
        private double m_dOffsetMargin;

        private bool m_bViewGrid;

        private double m_dThicknessSamples = 2;
        
        private double m_dOffsetTop;

        private System.Windows.Media.Brush m_SamplesStroke = System.Windows.Media.Brushes.Red;

        private System.Windows.Media.Brush m_SamplesFill = System.Windows.Media.Brushes.Red;

        /// <summary>
        /// Replaced by a new rectangle for each marker in DrawPointsPolyline, so afterwards it
        /// holds only the last marker drawn.
        /// </summary>
        private Rectangle sample = new Rectangle();

        /// <summary>
        /// Cached width of the label column; 0 means it has not been measured, so UpdateOffset
        /// measures it again.
        /// </summary>
        private double m_dWidthLeftColumn = 0;

        public GraphPolyline()
        {
            InitializeComponent();
        }
        #endregion

        #region Propiety

        #region Propiety Pubbliche    
        /// <summary>
        /// Read-only; set by UpdateSize and sent to ChangeCustom handlers, so points can be scaled
        /// to fit.
        /// </summary>
        public double MaxHorizontalPoints
        {
            get
            {
                return m_dMaxPointsHorizontal;
            }
            
        }

        public double MaxVerticalPoints
        {
            get
            {
                return m_dMaxPointsVertical;
            }
        }

        /// <summary>
        /// Read only by UpdateOffset, so a change takes effect at the next load or resize.
        /// </summary>
        public bool ViewGrid
        {
            get { return m_bViewGrid; }
            set { m_bViewGrid = value; }
        }
        #endregion

        #region Prority Selezionabili dalle Property Grid
        [System.ComponentModel.Category("Waveform Style")]
        public double OffsetMargin
        {
            get { return m_dOffsetMargin; }
            set { m_dOffsetMargin = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public string LabelMaxValueContent
        {
            get { return LMaxValue.Content.ToString(); }
            set { LMaxValue.Content = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public string LabelMidValueContent
        {
            get { return LMidValue.Content.ToString(); }
            set { LMidValue.Content = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public string LabelMinValueContent
        {
            get { return LMinValue.Content.ToString(); }
            set { LMinValue.Content = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public double LabelMaxValueSize
        {
            get { return LMaxValue.FontSize; }
            set { LMaxValue.FontSize = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public double LabelMidValueSize
        {
            get { return LMidValue.FontSize; }
            set { LMidValue.FontSize = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public double LabelMinValueSize
        {
            get { return LMinValue.FontSize; }
            set { LMinValue.FontSize = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.FontWeight LabelMaxValueFontWeight
        {
            get { return LMaxValue.FontWeight; }
            set { LMaxValue.FontWeight = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.FontWeight LabelMidValueFontWeight
        {
            get { return LMidValue.FontWeight; }
            set { LMidValue.FontWeight = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.FontWeight LabelMinValueFontWeight
        {
            get { return LMinValue.FontWeight; }
            set { LMinValue.FontWeight = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMaxValueForeground
        {
            get { return LMaxValue.Foreground; }
            set { LMaxValue.Foreground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMidValueForeground
        {
            get { return LMidValue.Foreground; }
            set { LMidValue.Foreground = value; }
        }
        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMinValueForeground
        {
            get { return LMinValue.Foreground; }
            set { LMinValue.Foreground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMaxValueBackground
        {
            get { return LMaxValue.Background; }
            set { LMaxValue.Background = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMidValueBackground
        {
            get { return LMidValue.Background; }
            set { LMidValue.Background = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMinValueBackground
        {
            get { return LMinValue.Background; }
            set { LMinValue.Background = value; }
        }

        /// <summary>
        /// Hidden and Collapsed are both stored as Hidden with zero width and an Auto column, so
        /// the column shrinks yet still reads back as Hidden; Visible restores automatic width
        /// through NaN.
        /// </summary>
        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Visibility LabelValueRangeVisibility
        {
            get { return GridValueRange.Visibility; }
            set 
            {
                if (value == System.Windows.Visibility.Hidden || value == System.Windows.Visibility.Collapsed)
                {
                    GridValueRange.Visibility = System.Windows.Visibility.Hidden;
                    GridValueRange.Width = 0;
                    ColumnLabelValueRange.Width = GridLength.Auto;
                }
                else
                {
                    GridValueRange.Visibility = System.Windows.Visibility.Visible;
                    GridValueRange.Width = double.NaN;
                }
            }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public bool ViewWaveform
        {
            get { return m_ViewWaveform; }
            set { m_ViewWaveform = value; }
        }
        

        [System.ComponentModel.Category("Waveform Style")]
        public double SetLineThicknessOfWaveform
        {
            get { return PolylineGraph.StrokeThickness; }
            set { PolylineGraph.StrokeThickness = value; }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public System.Windows.Media.Brush SetLineColorOfWaveform
        {
            get { return PolylineGraph.Stroke; }
            set { PolylineGraph.Stroke = value; }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public System.Windows.Media.Brush SetFillColorOfWaveform
        {
            get { return PolylineGraph.Fill; }
            set { PolylineGraph.Fill = value; }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public System.Windows.Media.Brush SetBackgroundOfPanel
        {
            get { return Controllo1.Background; }
            set { Controllo1.Background = value; }
        }
        

        [System.ComponentModel.Category("Samples Waveform Style")]
        public bool ViewSamples
        {
            get { return m_ViewSamples; }
            set { m_ViewSamples = value; }
        }

        [System.ComponentModel.Category("Samples Waveform Style")]
        public double SizeSamples
        {
            get { return m_dSizeSamples; }
            set { m_dSizeSamples = value; }
        }

        [System.ComponentModel.Category("Samples Waveform Style")]
        public System.Windows.Media.Brush SetStrokeColorOfSamples
        {
            get { return m_SamplesStroke; }
            set { m_SamplesStroke = value; }
        }

        [System.ComponentModel.Category("Samples Waveform Style")]
        public System.Windows.Media.Brush SetFillColorOfSamples
        {
            get { return m_SamplesFill; }
            set { m_SamplesFill = value; }
        }

        /// <summary>
        /// Values above 2 are clamped: setting 5 stores 2, while 1.5, 0 or a negative value are
        /// stored unchanged.
        /// </summary>
        [System.ComponentModel.Category("Samples Waveform Style")]
        public double SetStrokeThicknessOfSamples
        {
            get { return m_dThicknessSamples; }
            set
            {
                if (value > 2) m_dThicknessSamples = 2;
                else m_dThicknessSamples = value;
            }
        }
        #endregion

        #endregion

        #region Metodi

        /// <summary>
        /// Needs the label column laid out before it runs, since it reads the column's ActualWidth;
        /// if that is still 0, the next call measures again.
        /// </summary>
        public void UpdateOffset()
        {
            if (m_bViewGrid)
            {
                if(m_dWidthLeftColumn == 0)
                {
                    LMaxValue.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                    System.Windows.Size DesiredSize = LMaxValue.DesiredSize;
                    m_dWidthLeftColumn = GridValueRange.ActualWidth;

                    ColumnLabelValueRange.Width = GridLength.Auto;
                }

                // The left shift is three quarters of the label column width: a column 40 wide
                // gives a margin of 30.
                m_dOffsetMargin = ((m_dWidthLeftColumn / 4) * 3);
                // Centers the drawing vertically in the grid's area, which is the canvas height
                // less the margin: a margin of 30 gives 15.
                m_dOffsetTop = m_dOffsetMargin / 2;
            }
            else
            {
                // With the grid off the drawing starts at the canvas corner, and UpdateSize
                // subtracts nothing for the top.
                m_dOffsetMargin = 0;
                m_dOffsetTop = 0;
            }
        }

        /// <summary>
        /// The trace is copied into a new PointCollection, so later changes to the caller's
        /// collection do not move the drawn line. Shapes are added to Canvas1 and never removed
        /// here; AzzeraPolyline clears them before the next draw.
        /// </summary>
        public void DrawPointsPolyline(System.Windows.Media.PointCollection trace)
        {
            if (m_ViewWaveform == true)
            {                
                PolylineGraph.Points.Clear();
                PolylineGraph.Points = new System.Windows.Media.PointCollection(trace);

                // Trace coordinates are relative to the drawing area; the polyline is shifted as a
                // whole by the current offsets.
                Canvas.SetLeft(PolylineGraph, m_dOffsetMargin);
                Canvas.SetTop(PolylineGraph, m_dOffsetTop);
                Canvas1.Children.Add(PolylineGraph);
            }

            // Independent of ViewWaveform, so markers can be drawn without the line.
            if (m_ViewSamples == true)
            {
                for (int i = 0; i < trace.Count; i++)
                {
                    sample = new System.Windows.Shapes.Rectangle();

                    sample.Width = m_dSizeSamples;
                    sample.Height = m_dSizeSamples;
                    // Corner radii of half the side turn the square into a circle of diameter
                    // SizeSamples.
                    sample.RadiusX = m_dSizeSamples / 2;
                    sample.RadiusY = m_dSizeSamples / 2;

                    sample.Stroke = m_SamplesStroke;
                    sample.StrokeThickness = m_dThicknessSamples;
                    sample.Fill = m_SamplesFill;
                    // Centres each marker on its point: with point (10, 20), size 2, margin 30 and
                    // top offset 15, the marker's left is 10 - 1 + 30 = 39 and its top is 20 - 1 +
                    // 15 = 34.
                    Canvas.SetLeft(sample, trace[i].X - ((sample.Width / 2)) + m_dOffsetMargin);
                    Canvas.SetTop(sample, trace[i].Y - ((sample.Height / 2)) + m_dOffsetTop);
                    Canvas1.Children.Add(sample);
                }
            }
        }           
        
        /// <summary>
        /// Removes every child of Canvas1, including the polyline, which DrawPointsPolyline adds
        /// again.
        /// </summary>
        public void AzzeraPolyline()
        {
            PolylineGraph.Points.Clear();
            Canvas1.Children.Clear();
        }

        public void UpdateSize()
        {
            // Subtracts the cached label column width: a column 500 wide with a label width of 40
            // leaves 460. While that width is still unmeasured (0), the full width is used.
            m_dMaxPointsHorizontal = Controllo1.ColumnGraph.ActualWidth - m_dWidthLeftColumn;
            // Depends on m_dOffsetTop, so UpdateOffset must run first. A canvas 320 high with
            // offset 15 gives 290.
            m_dMaxPointsVertical = Controllo1.Canvas1.ActualHeight - (m_dOffsetTop * 2);
        }        
        #endregion

        #region Events

        #region Evento Custom

        /// <summary>
        /// Bubbles up from the control; handlers receive UserControlCustomEventArgs and read
        /// MaxHorizontalPoints and MaxVerticalPoints from it after a cast.
        /// </summary>
        public static readonly RoutedEvent ChangeCustomEvent = EventManager.RegisterRoutedEvent("ChangeCustom", RoutingStrategy.Bubble, typeof(UserControlCustomEventHandler), typeof(GraphPolyline));
        public delegate void UserControlCustomEventHandler(object sender, UserControlCustomEventArgs e);
        public event RoutedEventHandler ChangeCustom
        {
            add
            {
                AddHandler(ChangeCustomEvent, value);
            }

            remove
            {
                RemoveHandler(ChangeCustomEvent, value);
            }
        }
        #endregion

        #region Metodi Evento 

        /// <summary>
        /// Sends the sizes computed by the latest UpdateSize, so it must follow UpdateOffset and
        /// UpdateSize.
        /// </summary>
        private void RaiseNewInfoCustomEvent()
        {
            UserControlCustomEventArgs e = new UserControlCustomEventArgs(ChangeCustomEvent, m_dMaxPointsHorizontal, m_dMaxPointsVertical);
            RaiseEvent(e);
        }

        /// <summary>
        /// Computes the initial offsets and sizes but raises no event; the first notification comes
        /// from a size change.
        /// </summary>
        private void Controllo1_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateOffset();
            UpdateSize();           
        }

      #endregion

        #region Evento Generado
            /// <summary>
            /// Order matters: UpdateSize reads the top offset that UpdateOffset sets, and the event
            /// reports what UpdateSize computed.
            /// </summary>
            protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
            {
                UpdateOffset();
                UpdateSize();
                RaiseNewInfoCustomEvent();
            }
        #endregion

        #endregion
    }
}
