/*
 * GraphLabel is a WPF user control that frames a nested Zoom control (with its Griglia and Poly
 * children) with X-axis, Y-axis and title labels, and exposes designer properties that forward to
 * those labels or to Zoom, Griglia and Poly. Callers load a trace with InitializeTrace(list) and a
 * Y range with SetMaxMinValue; neither draws. Drawing runs through Draw when Controllo4_Loaded
 * fires, and again whenever Poly raises ChangeCustomEvent with a large enough plot area. Each draw
 * thins the stored trace to the plot's horizontal point count, converts it through
 * GraphAdaptValueInputToDraw, and hands both the converted and the real points to Zoom. The trace
 * and range should be set before loading or resizing, because every draw reads them from fields.
 */
namespace GraphLibrary {
    public partial class GraphLabel : System.Windows.Controls.UserControl {
        /// <summary>
        /// Readiness flag: 0 until Controllo4_Loaded sets it to 1. Info_SizeChangingCustom redraws
        /// only when it is 1, so size events that come earlier only record point counts.
        /// </summary>
        private int m_iDimensionChanged;
        /// <summary>
        /// Minimum horizontal point count a size event must report before it triggers a redraw. For
        /// example, a plot reporting 80 horizontal points is not redrawn.
        /// </summary>
        private double m_dMinResolutionX = 100;
        /// <summary>
        /// Minimum vertical point count for a redraw on a size event, checked together with the
        /// horizontal minimum.
        /// </summary>
        private double m_dMinResolutionY = 50;
        /// <summary>
        /// Y range passed to GraphAdaptValueInputToDraw and Zoom.UpdateActualTrace. Both ends stay
        /// 0 until SetMaxMinValue is called.
        /// </summary>
        private double m_dMinValueY;
        private double m_dMaxValueY;
        /// <summary>
        /// Plot point counts last reported by Poly's ChangeCustomEvent. The horizontal count caps
        /// how many samples SelectMaximumPoints keeps. Both are 0 until the first event, so a draw
        /// that runs before any event keeps only the first point of a non-empty trace.
        /// </summary>
        private double m_dMaxVerticalPointsPoly;
        private double m_dMaxHorizontalPointsPoly;

        /// <summary>
        /// Working collection for one draw: it first holds the thinned samples, then is replaced by
        /// the converted drawing coordinates.
        /// </summary>
        private System.Windows.Media.PointCollection m_TempPointCollection = new System.Windows.Media.PointCollection();
        /// <summary>
        /// Copy of the thinned samples taken before conversion, so Zoom receives the real values
        /// next to the drawing coordinates.
        /// </summary>
        private System.Windows.Media.PointCollection m_RealValueTrace = new System.Windows.Media.PointCollection();
        /// <summary>
        /// This control's own copy of the full input trace. Every draw thins it again from scratch.
        /// </summary>
        private System.Collections.Generic.List<System.Windows.Point> m_OriginalTraceValue = new System.Collections.Generic.List<System.Windows.Point>();

        // Font proprieties default
        private System.Windows.Media.Brush m_ColorAsseX = System.Windows.Media.Brushes.Blue;
        private System.Windows.Media.Brush m_ColorAsseY = System.Windows.Media.Brushes.Red;
        /// <summary>
        /// FontSizeConverter turns "10pt" into device-independent pixels at 96/72 per point, so
        /// each default size starts at about 13.33.
        /// </summary>
        private double m_SizeAsseX = (double)new System.Windows.FontSizeConverter().ConvertFrom("10pt");
        private double m_SizeAsseY = (double)new System.Windows.FontSizeConverter().ConvertFrom("10pt");
        private double m_SizeTitle = (double)new System.Windows.FontSizeConverter().ConvertFrom("10pt");
        /// <summary>
        /// Space subtracted from Zoom's margin before a label font size is clamped. With a bottom
        /// margin of 30, the X label may be at most 20.
        /// </summary>
        private double m_MaxSizeLabelXY = 10;

        /// <summary>
        /// InitializeComponent must run first, because it creates Zoom, Griglia and Poly from the
        /// XAML before the handler is attached to Poly.
        /// </summary>
        public GraphLabel() {
            InitializeComponent();
            // Subscribes to Poly's size notification so that plot point counts reach this control
            // and can trigger redraws.
            Zoom.Griglia.Poly.AddHandler(GraphPolyline.ChangeCustomEvent, new GraphPolyline.UserControlCustomEventHandler(Info_SizeChangingCustom));
        }

        #region attribute color

        /// <summary>
        /// Properties in the Etichette category hold no state of their own: each one reads and
        /// writes the matching label control directly.
        /// </summary>
        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.Brush ForegroundAsseX {
            get { return Label_AsseX.Foreground; }
            set { Label_AsseX.Foreground = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.Brush ForegroundAsseY {
            get { return Label_AsseY.Foreground; }
            set { Label_AsseY.Foreground = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.Brush BackgRoundAsseX {
            get { return Label_AsseX.Background; }
            set { Label_AsseX.Background = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.Brush BackgRoundAsseY {
            get { return Label_AsseY.Background; }
            set { Label_AsseY.Background = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.Brush ForegroundTitolo {
            get { return Label_Title.Foreground; }
            set { Label_Title.Foreground = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.Brush BackgroundTitolo {
            get { return Label_Title.Background; }
            set { Label_Title.Background = value; }
        }

        #endregion

        #region attribute size

        /// <summary>
        /// Parses the text with FontSizeConverter, which accepts forms such as "12pt" or a bare
        /// number in pixels. The getter returns the bare number, which parses back as the same
        /// pixel value.
        /// </summary>
        [System.ComponentModel.Category("Etichette")]
        public string SizeAsseX {
            get { return m_SizeAsseX.ToString(); }
            set {
                m_SizeAsseX = (double)new System.Windows.FontSizeConverter().ConvertFrom(value);
                // Clamping is skipped while the label is Collapsed, and it only happens at set
                // time. A size set while collapsed is applied unchanged.
                if (Label_AsseX.Visibility != System.Windows.Visibility.Collapsed) {
                    // Lowers the size in steps of 1 while it exceeds the bottom margin minus the
                    // reserve. If that difference is 0 or less, no clamping happens. Because the
                    // steps are whole, 13.33 against a limit of 10 goes 12.33, 11.33, 10.33, then
                    // 9.33, ending below the limit.
                    while (m_SizeAsseX > Zoom.Margin.Bottom - m_MaxSizeLabelXY && Zoom.Margin.Bottom - m_MaxSizeLabelXY > 0) {
                        m_SizeAsseX--;
                    }
                }
                Label_AsseX.FontSize = m_SizeAsseX;
            }
        }

        /// <summary>
        /// Same parsing and clamping as SizeAsseX, but measured against Zoom's left margin.
        /// </summary>
        [System.ComponentModel.Category("Etichette")]
        public string SizeAsseY {
            get { return m_SizeAsseY.ToString(); }
            set {
                m_SizeAsseY = (double)new System.Windows.FontSizeConverter().ConvertFrom(value);
                if (Label_AsseY.Visibility != System.Windows.Visibility.Collapsed) {
                    // The positivity check is made once before the loop. With a left margin of 10
                    // or less, the requested size is kept as it is.
                    if (Zoom.Margin.Left - m_MaxSizeLabelXY > 0) {
                        while (m_SizeAsseY > Zoom.Margin.Left - m_MaxSizeLabelXY) {
                            m_SizeAsseY--;
                        }
                    }
                }
                Label_AsseY.FontSize = m_SizeAsseY;
            }
        }

        /// <summary>
        /// Same parsing and clamping as SizeAsseX, but measured against Zoom's top margin.
        /// </summary>
        [System.ComponentModel.Category("Etichette")]
        public string SizeTitle {
            get { return m_SizeTitle.ToString(); }
            set {
                m_SizeTitle = (double)new System.Windows.FontSizeConverter().ConvertFrom(value);
                if (Label_Title.Visibility != System.Windows.Visibility.Collapsed) {
                    if (Zoom.Margin.Top - m_MaxSizeLabelXY > 0) {
                        while (m_SizeTitle > Zoom.Margin.Top - m_MaxSizeLabelXY) {
                            m_SizeTitle--;
                        }
                    }
                }
                Label_Title.FontSize = m_SizeTitle;
            }
        }

        #endregion

        #region attribute visibility

        /// <summary>
        /// Set visibility before the size: the size setters clamp only when the label is not
        /// Collapsed.
        /// </summary>
        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Visibility TitleVisibility {
            get { return Label_Title.Visibility; }
            set { Label_Title.Visibility = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Visibility YLabelVisibility {
            get { return Label_AsseY.Visibility; }
            set { Label_AsseY.Visibility = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Visibility XLabelVisibility {
            get { return Label_AsseX.Visibility; }
            set { Label_AsseX.Visibility = value; }
        }
        #endregion

        #region attribute style
        [System.ComponentModel.Category("Etichette")]
        public System.Windows.FontStyle StyleAsseX {
            get { return Label_AsseX.FontStyle; }
            set { Label_AsseX.FontStyle = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.FontStyle StyleAsseY {
            get { return Label_AsseY.FontStyle; }
            set { Label_AsseY.FontStyle = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.FontStyle StyleTitle {
            get { return Label_Title.FontStyle; }
            set { Label_Title.FontStyle = value; }
        }
        #endregion

        #region attribute weight
        [System.ComponentModel.Category("Etichette")]
        public System.Windows.FontWeight WeightAsseX {
            get { return Label_AsseX.FontWeight; }
            set { Label_AsseX.FontWeight = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.FontWeight WeightAsseY {
            get { return Label_AsseY.FontWeight; }
            set { Label_AsseY.FontWeight = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.FontWeight WeightTitle {
            get { return Label_Title.FontWeight; }
            set { Label_Title.FontWeight = value; }
        }
        #endregion

        #region attribute Family
        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.FontFamily FamilyAsseX {
            get { return Label_AsseX.FontFamily; }
            set { Label_AsseX.FontFamily = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.FontFamily FamilyAsseY {
            get { return Label_AsseY.FontFamily; }
            set { Label_AsseY.FontFamily = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public System.Windows.Media.FontFamily FamilyTitle {
            get { return Label_Title.FontFamily; }
            set { Label_Title.FontFamily = value; }
        }
        #endregion

        #region attribute text
        /// <summary>
        /// The text getters call Content.ToString(), so they throw a NullReferenceException when
        /// the label's Content is null.
        /// </summary>
        [System.ComponentModel.Category("Etichette")]
        public string TextAsseX {
            get { return Label_AsseX.Content.ToString(); }
            set { Label_AsseX.Content = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public string TextAsseY {
            get { return Label_AsseY.Content.ToString(); }
            set { Label_AsseY.Content = value; }
        }

        [System.ComponentModel.Category("Etichette")]
        public string TextTitle {
            get { return Label_Title.Content.ToString(); }
            set { Label_Title.Content = value; }
        }
        #endregion

        [System.ComponentModel.Category("Etichette")]
        public double GetActualHeightAsseX
        {
            get { return Label_AsseX.ActualHeight; }
        }

        /// <summary>
        /// Label Value Range properties forward straight to Poly and keep no copy here.
        /// </summary>
        [System.ComponentModel.Category("Label Value Range")]
        public string LabelMaxValueContent {
            get { return Zoom.Griglia.Poly.LabelMaxValueContent; }
            set { Zoom.Griglia.Poly.LabelMaxValueContent = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public string LabelMidValueContent {
            get { return Zoom.Griglia.Poly.LabelMidValueContent; }
            set { Zoom.Griglia.Poly.LabelMidValueContent = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public string LabelMinValueContent {
            get { return Zoom.Griglia.Poly.LabelMinValueContent; }
            set { Zoom.Griglia.Poly.LabelMinValueContent = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public double LabelMaxValueSize {
            get { return Zoom.Griglia.Poly.LabelMaxValueSize; }
            set { Zoom.Griglia.Poly.LabelMaxValueSize = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public double LabelMidValueSize {
            get { return Zoom.Griglia.Poly.LabelMidValueSize; }
            set { Zoom.Griglia.Poly.LabelMidValueSize = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public double LabelMinValueSize {
            get { return Zoom.Griglia.Poly.LabelMinValueSize; }
            set { Zoom.Griglia.Poly.LabelMinValueSize = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.FontWeight LabelMaxValueFontWeight {
            get { return Zoom.Griglia.Poly.LabelMaxValueFontWeight; }
            set { Zoom.Griglia.Poly.LabelMaxValueFontWeight = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.FontWeight LabelMidValueFontWeight {
            get { return Zoom.Griglia.Poly.LabelMidValueFontWeight; }
            set { Zoom.Griglia.Poly.LabelMidValueFontWeight = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.FontWeight LabelMinValueFontWeight {
            get { return Zoom.Griglia.Poly.LabelMinValueFontWeight; }
            set { Zoom.Griglia.Poly.LabelMinValueFontWeight = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMaxValueForeground {
            get { return Zoom.Griglia.Poly.LabelMaxValueForeground; }
            set { Zoom.Griglia.Poly.LabelMaxValueForeground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMidValueForeground {
            get { return Zoom.Griglia.Poly.LabelMidValueForeground; }
            set { Zoom.Griglia.Poly.LabelMidValueForeground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMinValueForeground {
            get { return Zoom.Griglia.Poly.LabelMinValueForeground; }
            set { Zoom.Griglia.Poly.LabelMinValueForeground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMaxValueBackground {
            get { return Zoom.Griglia.Poly.LabelMaxValueBackground; }
            set { Zoom.Griglia.Poly.LabelMaxValueBackground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMidValueBackground {
            get { return Zoom.Griglia.Poly.LabelMidValueBackground; }
            set { Zoom.Griglia.Poly.LabelMidValueBackground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Media.Brush LabelMinValueBackground {
            get { return Zoom.Griglia.Poly.LabelMinValueBackground; }
            set { Zoom.Griglia.Poly.LabelMinValueBackground = value; }
        }

        [System.ComponentModel.Category("Label Value Range")]
        public System.Windows.Visibility LabelValueRangeVisibility {
            get { return Zoom.Griglia.Poly.LabelValueRangeVisibility; }
            set { Zoom.Griglia.Poly.LabelValueRangeVisibility = value; }
        }

        #region zoom

        /// <summary>
        /// The rest of this region forwards to Zoom, Griglia or Poly. Only the two stroke thickness
        /// setters change the value on the way.
        /// </summary>
        [System.ComponentModel.Category("Assi XY")]
        public System.Windows.Media.Brush ColorValuesX {
            get { return Zoom.ColorValuesX; }
            set { Zoom.ColorValuesX = value; }
        }

        [System.ComponentModel.Category("Assi XY")]
        public System.Windows.Media.Brush ColorValuesY {
            get { return Zoom.ColorValuesY; }
            set { Zoom.ColorValuesY = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public bool ViewMidLine {
            get { return Zoom.Griglia.ViewMidLine; }
            set { Zoom.Griglia.ViewMidLine = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public bool ViewGrid {
            get { return Zoom.Griglia.ViewGrid; }
            set { Zoom.Griglia.ViewGrid = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public double GridThickness {
            get { return Zoom.Griglia.SetGridThickness; }
            set { Zoom.Griglia.SetGridThickness = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public System.Windows.Media.Brush GridColor {
            get { return Zoom.Griglia.SetColorGrid; }
            set { Zoom.Griglia.SetColorGrid = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public System.Windows.Media.DoubleCollection GridHatch {
            get { return Zoom.Griglia.SetHatchGrid; }
            set { Zoom.Griglia.SetHatchGrid = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public System.Windows.Media.Brush MidLineColor {
            get { return Zoom.Griglia.SetColorMidLine; }
            set { Zoom.Griglia.SetColorMidLine = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public double MidLineThickness {
            get { return Zoom.Griglia.SetMidLineThickness; }
            set { Zoom.Griglia.SetMidLineThickness = value; }
        }

        [System.ComponentModel.Category("Grid Style")]
        public System.Windows.Media.DoubleCollection MidLineHatch {
            get { return Zoom.Griglia.SetHatchMidLine; }
            set { Zoom.Griglia.SetHatchMidLine = value; }
        }

        [System.ComponentModel.Category("Cursor")]
        public System.Windows.Media.Brush ColorCursor {
            get { return Zoom.Griglia.SetColorCursor; }
            set { Zoom.Griglia.SetColorCursor = value; }
        }

        [System.ComponentModel.Category("Cursor")]
        public bool ViewCursor {
            get { return Zoom.Griglia.ViewCursor; }
            set { Zoom.Griglia.ViewCursor = value; }
        }

        [System.ComponentModel.Category("Cursor")]
        public System.Windows.Media.Brush ColorSelectedSample {
            get { return Zoom.Griglia.SetColorSelectedSample; }
            set { Zoom.Griglia.SetColorSelectedSample = value; }
        }

        [System.ComponentModel.Category("Cursor")]
        public double SizeSelectedSample {
            get { return Zoom.Griglia.SetSizeSelectedSample; }
            set { Zoom.Griglia.SetSizeSelectedSample = value; }
        }

        /// <summary>
        /// Values above 2 are stored as 2, so 3.5 becomes 2. Values of 2 or less, negatives
        /// included, pass through unchanged.
        /// </summary>
        [System.ComponentModel.Category("Cursor")]
        public double StrokeThicknessLabel {
            get { return Zoom.Griglia.SetStrokeThicknessLabel; }
            set {
                if (value > 2) {
                    Zoom.Griglia.SetStrokeThicknessLabel = 2;
                }
                else {
                    Zoom.Griglia.SetStrokeThicknessLabel = value;
                }
            }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public bool ViewWaveform {
            get { return Zoom.Griglia.Poly.ViewWaveform; }
            set { Zoom.Griglia.Poly.ViewWaveform = value; }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public double ThicknessOfWaveform {
            get { return Zoom.Griglia.Poly.SetLineThicknessOfWaveform; }
            set { Zoom.Griglia.Poly.SetLineThicknessOfWaveform = value; }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public System.Windows.Media.Brush ColorOfWaveform {
            get { return Zoom.Griglia.Poly.SetLineColorOfWaveform; }
            set { Zoom.Griglia.Poly.SetLineColorOfWaveform = value; }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public System.Windows.Media.Brush FillColorOfWaveform {
            get { return Zoom.Griglia.Poly.SetFillColorOfWaveform; }
            set { Zoom.Griglia.Poly.SetFillColorOfWaveform = value; }
        }

        [System.ComponentModel.Category("Waveform Style")]
        public System.Windows.Media.Brush BackgroundOfPanel {
            get { return Zoom.Griglia.Poly.SetBackgroundOfPanel; }
            set { Zoom.Griglia.Poly.SetBackgroundOfPanel = value; }
        }

        [System.ComponentModel.Category("Samples Waveform Style")]
        public bool ViewSamples {
            get { return Zoom.Griglia.Poly.ViewSamples; }
            set { Zoom.Griglia.Poly.ViewSamples = value; }
        }

        [System.ComponentModel.Category("Samples Waveform Style")]
        public double SizeSamples {
            get { return Zoom.Griglia.Poly.SizeSamples; }
            set { Zoom.Griglia.Poly.SizeSamples = value; }
        }

        [System.ComponentModel.Category("Samples Waveform Style")]
        public System.Windows.Media.Brush ColorOfSamples {
            get { return Zoom.Griglia.Poly.SetStrokeColorOfSamples; }
            set { Zoom.Griglia.Poly.SetStrokeColorOfSamples = value; }
        }

        [System.ComponentModel.Category("Samples Waveform Style")]
        public System.Windows.Media.Brush FillColorOfSamples {
            get { return Zoom.Griglia.Poly.SetFillColorOfSamples; }
            set { Zoom.Griglia.Poly.SetFillColorOfSamples = value; }
        }

        /// <summary>
        /// Same cap as StrokeThicknessLabel: anything above 2 is stored as 2.
        /// </summary>
        [System.ComponentModel.Category("Samples Waveform Style")]
        public double ThicknessOfSamples {
            get { return Zoom.Griglia.Poly.SetStrokeThicknessOfSamples; }
            set {
                if (value > 2) {
                    Zoom.Griglia.Poly.SetStrokeThicknessOfSamples = 2;
                }
                else {
                    Zoom.Griglia.Poly.SetStrokeThicknessOfSamples = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the internal list itself. Changes a caller makes to it alter what the next draw
        /// thins and plots.
        /// </summary>
        public System.Collections.Generic.List<System.Windows.Point> GetTrace => m_OriginalTraceValue;

        /// <summary>
        /// Values come from the last SetMaxMinValue call. Both are 0 before that call.
        /// </summary>
        public double GetMaxValue => m_dMaxValueY;

        public double GetMinValue => m_dMinValueY;

        /// <summary>
        /// Size of the full stored trace, not the number of points actually drawn.
        /// </summary>
        public int GetNumPoints {
            get {
                return m_OriginalTraceValue.Count;
            }
        }

        #region self method

        /// <summary>
        /// Stores a fresh copy of the caller's points, but Zoom.OriginalTrace receives the caller's
        /// own list. Nothing is drawn here. Passing null clears the old list and then throws
        /// ArgumentNullException from the List constructor.
        /// </summary>
        public void InitializeTrace(System.Collections.Generic.List<System.Windows.Point> OriginalTrace) {
            // When the caller passes the list this control already holds (for example one obtained
            // from GetTrace), clearing it would empty the source before the copy is made.
            if (!ReferenceEquals(m_OriginalTraceValue, OriginalTrace)) {
                m_OriginalTraceValue.Clear();
            }
            m_OriginalTraceValue = new System.Collections.Generic.List<System.Windows.Point>(OriginalTrace);
            Zoom.OriginalTrace = OriginalTrace;
        }

        /// <summary>
        /// Stores the range without comparing the two ends and without redrawing. The next draw
        /// passes it to the converter and to Zoom.
        /// </summary>
        public void SetMaxMinValue(double dMax, double dMin) {
            m_dMaxValueY = dMax;
            m_dMinValueY = dMin;
        }

        /// <summary>
        /// Returns Zoom's current collection. Only Zoom decides when it is refreshed.
        /// </summary>
        public System.Windows.Media.PointCollection ActualDrawPoints() {
            return Zoom.ActualDrawPoints;
        }

        public System.Windows.Media.PointCollection ActualRealPoints() {
            return Zoom.ActualRealPoints;
        }

        /// <summary>
        /// Shared entry point for Controllo4_Loaded and Info_SizeChangingCustom.
        /// </summary>
        private void Draw() {
            InitializeTrace();
        }

        /// <summary>
        /// Runs one full draw: thin the stored trace, convert it, which also pushes an update to
        /// Zoom, then give Zoom the final drawing and real point collections. The order matters
        /// because RescaleOriginalTrace reads the samples that SelectMaximumPoints has just
        /// written.
        /// </summary>
        public void InitializeTrace() {
            m_TempPointCollection.Clear();
            // Each draw starts from a new collection, so samples from a previous pass cannot pile
            // up.
            m_TempPointCollection = new System.Windows.Media.PointCollection();

            SelectMaximumPoints();

            RescaleOriginalTrace();

            Zoom.UpdateGridAndPolyline(m_TempPointCollection, m_RealValueTrace);
        }

        /// <summary>
        /// Keeps every sample when the trace already fits the horizontal point count. Otherwise it
        /// keeps every iDiv-th sample, starting with the first one.
        /// </summary>
        private void SelectMaximumPoints() {
            if (m_OriginalTraceValue.Count <= m_dMaxHorizontalPointsPoly) {
                foreach (System.Windows.Point point in m_OriginalTraceValue) {
                    m_TempPointCollection.Add(point);
                }
            }
            else {
                // Search for the stride starts at 2, because a stride of 1 is the branch above.
                int iDiv = 2;
                int iExit = 0;
                while (iExit == 0) {
                    // Uses integer division and stops at the smallest stride for which Count/iDiv
                    // is within the limit. For 1000 points and a limit of 300: 1000/2=500 and
                    // 1000/3=333 are too many, 1000/4=250 fits, so iDiv is 4.
                    if (m_OriginalTraceValue.Count / iDiv > m_dMaxHorizontalPointsPoly) {
                        iDiv++;
                        iExit = 0;
                    }
                    else {
                        iExit = 1;
                    }
                }

                // With a stride of 4 over 1000 points, the indices 0, 4, … 996 give 250 samples.
                // The result can fall well below the limit, and the last sample is kept only when
                // the stride lands on it.
                int i = 0;
                while (i < m_OriginalTraceValue.Count) {
                    m_TempPointCollection.Add(m_OriginalTraceValue[i]);
                    i += iDiv;
                }
            }
        }

        /// <summary>
        /// Handles Poly's size notification. It copies Poly's offset margin to Griglia and records
        /// the new point counts even when it does not draw, so the next draw uses them.
        /// </summary>
        private void Info_SizeChangingCustom(object sender, UserControlCustomEventArgs e) {
            Zoom.Griglia.OffsetMargin = Zoom.Griglia.Poly.OffsetMargin;
            m_dMaxHorizontalPointsPoly = e.MaxHorizontalPoints;
            m_dMaxVerticalPointsPoly = e.MaxVerticalPoints;
            // Redraws only after Controllo4_Loaded has run and the plot offers at least 100 by 50
            // points. Smaller plots keep their previous drawing.
            if (m_iDimensionChanged == 1 && m_dMaxHorizontalPointsPoly >= m_dMinResolutionX &&
                m_dMaxVerticalPointsPoly >= m_dMinResolutionY) {
                Draw();
            }
        }

        /// <summary>
        /// Sets the readiness flag before drawing, so that later size events are also allowed to
        /// redraw.
        /// </summary>
        private void Controllo4_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            m_iDimensionChanged = 1;
            Draw();
        }

        /// <summary>
        /// Turns the thinned samples into drawing coordinates through a new
        /// GraphAdaptValueInputToDraw built from the plot point counts and the Y range, then gives
        /// Zoom both the converted and the real points.
        /// </summary>
        private void RescaleOriginalTrace() {
            m_RealValueTrace.Clear();
            // The real values are copied here, before the working collection is cleared and
            // replaced below, so they survive the conversion.
            m_RealValueTrace = new System.Windows.Media.PointCollection(m_TempPointCollection);
            GraphAdaptValueInputToDraw AdaptGraph = new GraphAdaptValueInputToDraw(m_dMaxHorizontalPointsPoly, m_dMaxVerticalPointsPoly, m_dMaxValueY, m_dMinValueY);
            // AzzeraTrace is called on the new converter before ConvertAxis receives the thinned
            // samples.
            AdaptGraph.AzzeraTrace();
            AdaptGraph.ConvertAxis(m_TempPointCollection);
            m_TempPointCollection.Clear();
            // The converter's result becomes the working collection that InitializeTrace later
            // passes to UpdateGridAndPolyline.
            m_TempPointCollection = AdaptGraph.GetTrace();
            // Zoom gets the plot point counts and Y range first, and only then the two new
            // collections.
            Zoom.UpdateActualTrace(m_dMaxHorizontalPointsPoly, m_dMaxVerticalPointsPoly, m_dMaxValueY, m_dMinValueY);
            Zoom.UpdateWhenResize(m_TempPointCollection, m_RealValueTrace);
        }
        #endregion
    }
}
