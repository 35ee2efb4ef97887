using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using CommonFunctions;
using CustomControlLibrary;
using zallaRen;
using System.ComponentModel;

namespace AFGTouchUI
{
    public partial class PanelStandardParameter : UserControl
    {
        //GUI initial variables
        private MelleVex.FORM_TYPE_E m_eFormType = new MelleVex.FORM_TYPE_E();
        /// <summary>
        /// Holds the enum's zero value until the RunMode property is set. The Load methods compare
        /// it with CONTINUOUS and SWEEP to decide layout and enablement.
        /// </summary>
        private MelleVex.GENERATION_MODE_E m_eRunMode = new MelleVex.GENERATION_MODE_E();
        /// <summary>
        /// Starting burst type. LoadModulationControls maps it to a selector cell and makes the
        /// cycle-count field editable only for N_CYCLES.
        /// </summary>
        private MelleVex.BURST_TYPE_E m_eBurstType = MelleVex.BURST_TYPE_E.N_CYCLES;
        /// <summary>
        /// Starting sweep mode, which selects cell (0,1), Logarithm, when the selector is shown for
        /// sweep.
        /// </summary>
        private MelleVex.SWEEP_MODE_E m_eSweepMode = MelleVex.SWEEP_MODE_E.SWEEP_LOGARITHMIC;
        /// <summary>
        /// Read only by EnableDisableControls, to decide whether a running burst locks the numeric
        /// fields. LoadModulationControls takes its modulation type as a parameter instead.
        /// </summary>
        private MelleVex.MODULATION_TYPE_E m_eModulationType = new MelleVex.MODULATION_TYPE_E();
        /// <summary>
        /// Picks the highlighted cell of SBRunMode in modulation form. EXTERNAL has no cell; it
        /// switches TS_20 and locks TBD_00 and the type picker instead.
        /// </summary>
        private MelleVex.MODULATION_WAVEFORM_SHAPE_E m_eModulationShape = MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SINE;
        /// <summary>
        /// Read by UpdateGUI for row sizing and by the amplitude and duty-cycle caption taps.
        /// LoadCarrierControls uses its own shape parameter, so the two can differ if only one of
        /// them is updated.
        /// </summary>
        private MelleVex.WAVEFORM_SHAPE_E m_eCarrierShape = MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE;
        /// <summary>
        /// Set through EChannel or CoupleChannels. Any value other than CHANNEL_A, combined with
        /// coupling, locks the run-mode picker and the burst controls.
        /// </summary>
        private MelleVex.CHANNEL_E m_eChannel = new MelleVex.CHANNEL_E();
        private String m_str_LTypeParameter = "CARRIER";

        /// <summary>
        /// Coupling flag, read by CoupleChannels, IsEnabledEvent and the burst branch of
        /// LoadModulationControls.
        /// </summary>
        private Boolean m_bIsChannelCoupled = new Boolean();

        /// <summary>
        /// Base font size. ResizeFont derives every control's font from it, and also the
        /// split-button width, which it measures on a label drawn at this size.
        /// </summary>
        private double m_dFontSize = 20;

        //matrix of images for corresponding components GUI
        private System.Windows.Controls.Image[,] imageMatrixSweepType = new System.Windows.Controls.Image[1, 4];
        /// <summary>
        /// The sweep and burst matrices are fields because InitializeControlImages fills them once
        /// in modulation form. LoadModulationControls later swaps them into SBTypeSelector as the
        /// user moves between sweep and burst. Both are 1x4, matching the SweepType and BurstMode
        /// captions.
        /// </summary>
        private System.Windows.Controls.Image[,] imageMatrixBurstMode = new System.Windows.Controls.Image[1, 4];

        /// <summary>
        /// Captures TBD_11's value each time LoadCarrierControls lays out sweep mode, when that
        /// field holds the stop frequency.
        /// </summary>
        private double m_dSweepStopFreq = new double();
        /// <summary>
        /// These two flags record which matrix SBTypeSelector holds now. After any swap at most one
        /// is true, and both start false, so the first sweep or first burst load installs its
        /// matrix.
        /// </summary>
        private Boolean m_bSweepImageLoaded = new Boolean();
        private Boolean m_bBurstImageLoaded = new Boolean();
        /// <summary>
        /// Width that ResizeFont measures for the word Continuous at the current font;
        /// ResizeSplitButton hands it to all three pickers. It stays zero until the first resize.
        /// </summary>
        private double m_dWidthSPBtn = new double();


        /// <summary>
        /// is a touch device
        /// </summary>
        private bool m_bIsTouchDevice = new bool();

        /// <summary>
        /// label amplitude/off alread changed?
        /// </summary>
        private bool m_bLabelAmpOffAlreadyChanged = new bool();
        /// <summary>
        /// When true, tapping L_00 no longer toggles between amplitude/offset and high/low;
        /// ChangeLabelFormatAmplitude can still be called directly.
        /// </summary>
        public bool LabelAmpOffAlreadyChanged
        {
            get { return m_bLabelAmpOffAlreadyChanged; }
            set { m_bLabelAmpOffAlreadyChanged = value; }
        }


        /// <summary>
        /// label frequency already changed?
        /// </summary>
        private bool m_bLabelFreqAlreadyChanged = new bool();
        /// <summary>
        /// When true, tapping L_01 no longer toggles between frequency and period;
        /// ChangeLabelFormatFrequency can still be called directly.
        /// </summary>
        public bool LabelFreqAlreadyChanged
        {
            get { return m_bLabelFreqAlreadyChanged; }
            set { m_bLabelFreqAlreadyChanged = value; }
        }

        /// <summary>
        /// label duty cycle already changed?
        /// </summary>
        private bool m_bLabelDutyAlreadyChanged = new bool();
        /// <summary>
        /// When true, tapping L_20 no longer toggles between duty cycle and width;
        /// ChangeLabelFormatDutyCycle can still be called directly.
        /// </summary>
        public bool LabelDutyAlreadyChanged
        {
            get { return m_bLabelDutyAlreadyChanged; }
            set { m_bLabelDutyAlreadyChanged = value; }
        }

        //loaded this panel?
        private bool m_bLoadedThisPanel = new bool();

        //loaded application?
        private bool m_bLoadedApplication = new bool();
        /// <summary>
        /// UpdateGUI resizes only when this is true. Even then, sizing waits until this panel's own
        /// Loaded handler has run.
        /// </summary>
        public bool LoadedApplication { get { return m_bLoadedApplication; } set { m_bLoadedApplication = value; } }

        /// <summary>
        /// Setting the font reruns SetSizeForScreen, which has no effect before Loaded; after that
        /// ResizeFont applies the new size at once.
        /// </summary>
        [Category("SetStyle")]
        public double SetFontSize
        {
            get { return m_dFontSize; }
            set
            {
                m_dFontSize = value;
                SetSizeForScreen();
            }
        }

        public String SetStringTypeParameter
        {
            get { return m_str_LTypeParameter; }
            set { m_str_LTypeParameter = value; }
        }


        //if the pulse was loaded
        public bool m_bPulseLoaded = new bool();
        /// <summary>
        /// Callers set these flags before UpdateGUI to reserve row space for pulse or ramp
        /// parameters. UpdateGUI clears both after every call, so they must be set again before
        /// each update.
        /// </summary>
        public bool m_bRampLoaded = new bool();
        /// <summary>
        /// Row factor for SetSizeForScreen: the minimum control height is panel height / (m_dRow +
        /// 1.3). UpdateGUI sets it to 2, 2.2 or 3.
        /// </summary>
        private double m_dRow = 2.0;

        /// <summary>
        /// receive initial parameter to load predefined GUI
        /// </summary>
        /// <param name="FormType">type of form (standard or modulation)</param>
        public PanelStandardParameter(MelleVex.FORM_TYPE_E FormType)
        {
            // Required to initialize variables
            InitializeComponent();

            // Starts in the carrier-style arrangement: waveform picker and LSP_0 shown,
            // SBTypeSelector and LSP_1 hidden. No images load here; InitializeControlImages must
            // be called afterwards, and it reads the form type stored below.
            SBTypeSelector.Visibility = Visibility.Collapsed;
            SBStandardWaveform.Visibility = Visibility.Visible;
            LSP_0.Visibility = Visibility.Visible;
            LSP_1.Visibility = Visibility.Collapsed;
            m_eFormType = FormType;
        }
        /// <summary>
        /// Builds the image and caption matrices for the pickers, then runs one Load method to give
        /// the grid its first layout. For CARRIER, SBStandardWaveform holds waveforms and SBRunMode
        /// run modes; for MODULATION the same two pickers hold modulation types and shapes, and the
        /// sweep and burst matrices are prepared for SBTypeSelector.
        /// </summary>
        public void InitializeControlImages()
        {
            // Relative folder for the PNGs. Each URI is this root, then the resource key, then
            // .png; for example i=1, k=2 gives ImagesSplitButton\ImagesLoaded\Wave12.png.
            String strRoot = "ImagesSplitButton\\ImagesLoaded\\";
            // Only CARRIER and MODULATION get images. Any other form type still loads the
            // modulation controls.
            if (m_eFormType == MelleVex.FORM_TYPE_E.CARRIER)
            {
                // 4x4 grid of waveform cells. Only cells whose resource key exists get an image;
                // the rest stay null, matching cells that have no caption.
                System.Windows.Controls.Image[,] imageMatrixWaveform = new System.Windows.Controls.Image[4, 4];

                for (int i = 0; i < 4; i++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        String strImageName = "Wave" + i.ToString() + k.ToString();
                        // The project resources serve only as an existence check: the picture
                        // itself loads from the relative URI, not from the resource object.
                        if (AFGTouchUI.Properties.Resources.ResourceManager.GetObject(strImageName) != null)
                        {
                            System.Windows.Controls.Image imageWaveform = new System.Windows.Controls.Image();
                            imageWaveform.Source = new BitmapImage(new Uri(strRoot + strImageName + ".png", UriKind.Relative));
                            imageMatrixWaveform[i, k] = imageWaveform;
                        }
                        else
                            imageMatrixWaveform[i, k] = null;
                    }
                }
                // Captions have the same shape as the image matrix: 4x4 here, with 13 named cells.
                SBStandardWaveform.NameOfImageMatrix = InitializeControlNameImages(4, 4, "Wave");
                System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
                // Carrier pickers share one label brush; modulation form converts its own colour
                // string.
                System.Windows.Media.Brush brush = (System.Windows.Media.Brush)brushConverter.ConvertFromString("#1472FF");
                SBStandardWaveform.BackgroundLabelElement = brush;
                SBStandardWaveform.ImageMatrix = imageMatrixWaveform;
                LSP_0.Content = "Waveform";

                // One row of four run modes. The column order matches the RM captions CONTINUOUS,
                // MODULATION, SWEEP, BURST, and later code addresses them by cell, e.g. (0,2) for
                // SWEEP.
                System.Windows.Controls.Image[,] imageMatrixRunMode = new System.Windows.Controls.Image[1, 4];
                for (int j = 0; j < 1; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        String strImageName = "RM" + j.ToString() + k.ToString();
                        if (AFGTouchUI.Properties.Resources.ResourceManager.GetObject(strImageName) != null)
                        {
                            System.Windows.Controls.Image imageRM = new System.Windows.Controls.Image();
                            imageRM.Source = new BitmapImage(new Uri(strRoot + strImageName + ".png", UriKind.Relative));
                            imageMatrixRunMode[j, k] = imageRM;
                        }
                        else
                            imageMatrixRunMode[j, k] = null;
                    }
                }
                SBRunMode.NameOfImageMatrix = InitializeControlNameImages(1, 4, "RM");
                SBRunMode.BackgroundLabelElement = brush;
                SBRunMode.ImageMatrix = imageMatrixRunMode;
                LSP_2.Content = "Run Mode";
            }
            else
            {
                if (m_eFormType == MelleVex.FORM_TYPE_E.MODULATION)
                {
                    // Modulation form reuses the two pickers: SBStandardWaveform takes the 2x3
                    // modulation types and SBRunMode the 3x3 modulation shapes.
                    System.Windows.Controls.Image[,] imageMatrixModulationType = new System.Windows.Controls.Image[2, 3];
                    for (int i = 0; i < 2; i++)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            String strImageName = "Mod" + i.ToString() + k.ToString();
                            if (AFGTouchUI.Properties.Resources.ResourceManager.GetObject(strImageName) != null)
                            {
                                System.Windows.Controls.Image imageModulationType = new System.Windows.Controls.Image();
                                imageModulationType.Source = new BitmapImage(new Uri(strRoot + strImageName + ".png", UriKind.Relative));
                                imageMatrixModulationType[i, k] = imageModulationType;
                            }
                            else
                                imageMatrixModulationType[i, k] = null;
                        }
                    }
                    SBStandardWaveform.NameOfImageMatrix = InitializeControlNameImages(2, 3, "Mod");
                    System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
                    System.Windows.Media.Brush brush = (System.Windows.Media.Brush)brushConverter.ConvertFromString("#3F892D");
                    SBStandardWaveform.BackgroundLabelElement = brush;
                    SBStandardWaveform.ImageMatrix = imageMatrixModulationType;
                    LSP_0.Content = "Type";

                    // The 3x3 shape grid has seven captions, so cells (2,1) and (2,2) carry no
                    // name.
                    System.Windows.Controls.Image[,] imageMatrixModulationShape = new System.Windows.Controls.Image[3, 3];
                    for (int i = 0; i < 3; i++)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            String strImageName = "ModWave" + i.ToString() + k.ToString();
                            if (AFGTouchUI.Properties.Resources.ResourceManager.GetObject(strImageName) != null)
                            {
                                System.Windows.Controls.Image imageModulationShape = new System.Windows.Controls.Image();
                                imageModulationShape.Source = new BitmapImage(new Uri(strRoot + strImageName + ".png", UriKind.Relative));
                                imageMatrixModulationShape[i, k] = imageModulationShape;
                            }
                            else
                                imageMatrixModulationShape[i, k] = null;
                        }
                    }
                    SBRunMode.NameOfImageMatrix = InitializeControlNameImages(3, 3, "ModWave");
                    SBRunMode.BackgroundLabelElement = brush;
                    SBRunMode.ImageMatrix = imageMatrixModulationShape;
                    LSP_2.Content = "Shape";
                    // Fills the field matrices rather than locals, because LoadModulationControls
                    // swaps them into SBTypeSelector later.
                    for (int i = 0; i < 1; i++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            String strImageName = "SweepType" + i.ToString() + k.ToString();
                            if (AFGTouchUI.Properties.Resources.ResourceManager.GetObject(strImageName) != null)
                            {
                                System.Windows.Controls.Image imageSweep = new System.Windows.Controls.Image();
                                imageSweep.Source = new BitmapImage(new Uri(strRoot + strImageName + ".png", UriKind.Relative));
                                imageMatrixSweepType[i, k] = imageSweep;
                            }
                            else
                                imageMatrixSweepType[i, k] = null;
                        }
                    }

                    // The burst cells load now but reach SBTypeSelector only when
                    // LoadModulationControls first shows burst.
                    for (int i = 0; i < 1; i++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            String strImageName = "BurstMode" + i.ToString() + k.ToString();
                            if (AFGTouchUI.Properties.Resources.ResourceManager.GetObject(strImageName) != null)
                            {
                                System.Windows.Controls.Image imageSweep = new System.Windows.Controls.Image();
                                imageSweep.Source = new BitmapImage(new Uri(strRoot + strImageName + ".png", UriKind.Relative));
                                imageMatrixBurstMode[i, k] = imageSweep;
                            }
                            else
                                imageMatrixBurstMode[i, k] = null;
                        }
                    }
                    // SBTypeSelector starts with the sweep matrix. m_bSweepImageLoaded is not set
                    // here, so the first sweep load installs the matrix again.
                    SBTypeSelector.NameOfImageMatrix = InitializeControlNameImages(1, 4, "SweepType");
                    // The selector's label brush is converted from the same string as the carrier
                    // brush, not the modulation one; the burst path sets that same value again.
                    brush = (System.Windows.Media.Brush)brushConverter.ConvertFromString("#1472FF");
                    SBTypeSelector.BackgroundLabelElement = brush;
                    SBTypeSelector.ImageMatrix = imageMatrixSweepType;
                    LSP_1.Content = "Type";


                }
            }
            // The first layout starts from sine and amplitude modulation. Any form other than
            // CARRIER gets the modulation layout.
            if (m_eFormType == MelleVex.FORM_TYPE_E.CARRIER)
                LoadCarrierControls(MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE, MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE);
            else
                LoadModulationControls(MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE, MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE);
        }
        /// <summary>
        /// Returns an iRow x iColumn caption grid for the named picker. Each case writes fixed
        /// cells, so the dimensions must cover them (Wave 4x4, Mod 2x3, ModWave 3x3, the rest 1x4)
        /// or indexing throws; cells left unwritten stay null.
        /// </summary>
        private String[,] InitializeControlNameImages(int iRow, int iColumn, String strNameBtn)
        {
            String[,] strNameMatrix = new String[iRow, iColumn];
            switch (strNameBtn)
            {
                case "Wave":
                    {
                        strNameMatrix[0, 0] = "Sine";
                        strNameMatrix[0, 1] = "Square";
                        strNameMatrix[0, 2] = "Ramp";
                        strNameMatrix[0, 3] = "Pulse";
                        strNameMatrix[1, 0] = "Sinc";
                        strNameMatrix[1, 1] = "Noise";
                        strNameMatrix[1, 2] = "DC Level";
                        strNameMatrix[1, 3] = "Gaussian";
                        strNameMatrix[2, 0] = "Lorentz";
                        strNameMatrix[2, 1] = "Exp. Rise";
                        strNameMatrix[2, 2] = "Exp. Dec.";
                        strNameMatrix[2, 3] = "Haversine";
                        strNameMatrix[3, 0] = "Arbitrary";
                        break;
                    }
                case "RM":
                    {
                        strNameMatrix[0, 0] = "CONTINUOUS";
                        strNameMatrix[0, 1] = "MODULATION";
                        strNameMatrix[0, 2] = "SWEEP";
                        strNameMatrix[0, 3] = "BURST";
                        break;
                    }
                case "Mod":
                    {
                        strNameMatrix[0, 0] = "AM";
                        strNameMatrix[0, 1] = "FM";
                        strNameMatrix[0, 2] = "PM";
                        strNameMatrix[1, 0] = "FSK";
                        strNameMatrix[1, 1] = "PSK";
                        strNameMatrix[1, 2] = "PWM";
                        break;
                    }
                case "ModWave":
                    {
                        strNameMatrix[0, 0] = "Sine";
                        strNameMatrix[0, 1] = "Square";
                        strNameMatrix[0, 2] = "Triangle";
                        strNameMatrix[1, 0] = "Inc. Ramp";
                        strNameMatrix[1, 1] = "Dec. Ramp";
                        strNameMatrix[1, 2] = "Noise";
                        strNameMatrix[2, 0] = "Arbitrary";
                        break;
                    }
                case "SweepType":
                    {
                        strNameMatrix[0, 0] = "Linear";
                        strNameMatrix[0, 1] = "Logarithm";
                        strNameMatrix[0, 2] = "Upstair";
                        strNameMatrix[0, 3] = "User Def.";
                        break;
                    }
                case "BurstMode":
                    {
                        strNameMatrix[0, 0] = "1 CYCLES";
                        strNameMatrix[0, 1] = "N-CYCLES";
                        strNameMatrix[0, 2] = "INF-CYCLES";
                        strNameMatrix[0, 3] = "Gated";
                        break;
                    }
                // An unknown key fills every cell with the word Wave, so any size works.
                default:
                    {
                        for (int i = 0; i < iRow; i++)
                            for (int k = 0; k < iColumn; k++)
                                strNameMatrix[i, k] = "Wave";
                        break;
                    }
            }
            return strNameMatrix;
        }
        /// <summary>
        /// Lays out the grid for carrier form. It first resets the shared rows to visible with V/Hz
        /// units and reapplies the format choices kept in AlternateFormat. It then either ends
        /// early for sweep run mode or specialises the rows for pulse, for noise and DC level, or
        /// for any other shape. Call it again whenever the shape, the run mode or a format flag
        /// changes.
        /// </summary>
        public void LoadCarrierControls(MelleVex.WAVEFORM_SHAPE_E carrierShape, MelleVex.MODULATION_TYPE_E modulationType)
        {
            //Reset lines precedently set
            // Parameter: Amplitude
            L_00.Visibility = Visibility.Visible;
            L_10.Visibility = Visibility.Visible;

            // Parameter: Frequency
            L_01.Visibility = Visibility.Visible;
            L_11.Visibility = Visibility.Visible;

            // Parameter: Duty Cycle
            L_20.Visibility = Visibility.Visible;
            L_21.Visibility = Visibility.Visible;
            L_22.Visibility = Visibility.Visible;

            // Parameter: Amplitude
            TBD_00.Visibility = Visibility.Visible;
            TBD_10.Visibility = Visibility.Visible;

            // Parameter: Frequency
            TBD_01.Visibility = Visibility.Visible;
            TBD_11.Visibility = Visibility.Visible;

            // Parameter: Duty Cycle
            TBD_20.Visibility = Visibility.Visible;
            TBD_21.Visibility = Visibility.Visible;
            TBD_22.Visibility = Visibility.Visible;

            // Carrier layouts always collapse both TS_20 and TS_21.
            TS_20.Visibility = Visibility.Collapsed;
            TS_21.Visibility = Visibility.Collapsed;

            // Re-enables L_11/TBD_11 in case an earlier layout disabled them, and names L_11 as
            // TBD_11's associated label.
            L_11.IsEnabled = true;
            TBD_11.IsEnabled = true;
            TBD_11.NameLabelAssociated = "L_11";

            L_01.Content = "Frequency[Hz]";//frequency
            TBD_00.strActualUnitMeasure = "V";   //amplitude[v]
            TBD_01.strActualUnitMeasure = "Hz";  //frequency[hz]
            TBD_10.strActualUnitMeasure = "V";   //offset[v]

            this.SBTypeSelector.Visibility = Visibility.Collapsed;
            this.SBStandardWaveform.Visibility = Visibility.Visible;
            this.LSP_0.Visibility = Visibility.Visible;
            this.LSP_1.Visibility = Visibility.Collapsed;

            // Pulse disables SWEEP (cell 0,2) in the run-mode picker. Re-enabling it first means
            // moving from pulse to another shape makes sweep selectable again.
            SBRunMode.EnableItem(0, 2);
            // SP_22_Enable_Disable goes back to row 4, column 1 on every load; the pulse branch
            // then moves it to column 3.
            Grid.SetRow(SP_22_Enable_Disable, 4);
            Grid.SetColumn(SP_22_Enable_Disable, 1);
            // In continuous mode the picker is set to CONTINUOUS (0,0). Other run modes keep
            // whatever the picker shows.
            if (m_eRunMode == MelleVex.GENERATION_MODE_E.CONTINUOUS)
                SBRunMode.SetPrimaryImageByCode(0, 0);

            // The choice between amplitude/offset and high/low level survives reloads, so changing
            // waveform keeps the format the user chose. DC level and noise have no high/low
            // format, so they clear it: their fields are always a level and an offset.
            if (carrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL || carrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
            {
                L_00.AlternateFormat = false;
                L_10.AlternateFormat = false;
            }
            if (!L_00.AlternateFormat)
            {
                // The amplitude unit depends on the shape. Gaussian, Lorentz, haversine, both
                // exponentials and arbitrary read Vpp; every other shape reads Vp. For example,
                // square gives Amplitude[Vp] and Lorentz gives Amplitude[Vpp].
                switch (carrierShape)
                {
                    case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN:
                    case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ:
                    case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE:
                    case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY:
                    case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE:
                    case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY:
                        {
                            L_00.Content = "Amplitude[Vpp]";
                            break;
                        }
                    default:
                        {
                            L_00.Content = "Amplitude[Vp]";
                            break;
                        }
                }
                TBD_00.strActualUnitMeasure = "V";   //amplitude[v]
                TBD_00.NameLabelAssociated = "L_00";
                TBD_00.ContentLabelAssociated = "Amplitude";


                L_10.Content = "Offset[V]";
                TBD_10.strActualUnitMeasure = "V";   //offset[v]
                TBD_10.NameLabelAssociated = "L_10";
                TBD_10.ContentLabelAssociated = "Offset";
            }
            else
            {
                // In high/low format both L_00/TBD_00 and L_10/TBD_10 stay in volts, and their
                // captions and links name the two levels.
                L_00.Content = "High Level[V]";
                TBD_00.strActualUnitMeasure = "V";   //amplitude[v]
                TBD_00.NameLabelAssociated = "L_00";
                TBD_00.ContentLabelAssociated = "High Level";
                L_10.Content = "Low Level[V]";
                TBD_10.strActualUnitMeasure = "V";   //offset[v]
                TBD_10.NameLabelAssociated = "L_10";
                TBD_10.ContentLabelAssociated = "Low Level";

            }


            // Sweep reuses L_01/TBD_01 for the start frequency and L_11/TBD_11 for the stop
            // frequency. It hides the duty and edge rows, except that L_20/TBD_20 stays visible
            // for a ramp.
            if (m_eRunMode == MelleVex.GENERATION_MODE_E.SWEEP)
            {
                L_01.Content = "Start Freq.[Hz]";
                L_11.Content = "Stop Freq.[Hz]";
                // The start frequency is a frequency whatever format L_01 last had, for the range,
                // the value shown and the value sent.
                L_01.AlternateFormat = false;

                TBD_00.strActualUnitMeasure = "V";
                TBD_10.strActualUnitMeasure = "V";
                TBD_01.strActualUnitMeasure = "Hz";
                TBD_11.strActualUnitMeasure = "Hz";

                if (carrierShape != MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP)
                    L_20.Visibility = Visibility.Hidden;

                L_21.Visibility = Visibility.Hidden;
                // The 22 pair is collapsed, which gives up its layout space, while Hidden controls
                // keep theirs.
                L_22.Visibility = Visibility.Collapsed;

                if (carrierShape != MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP)
                    TBD_20.Visibility = Visibility.Hidden;

                TBD_21.Visibility = Visibility.Hidden;
                TBD_22.Visibility = Visibility.Collapsed;

                m_dSweepStopFreq = TBD_11.Value;	//save last frequency
                // Returning here skips the shape switch below. In sweep mode pulse does not
                // disable SWEEP, and L_11 keeps its Stop Freq. caption.
                return;
            }
            else
            {
                // Outside sweep, L_01 honours the frequency/period choice made by tapping it.
                // Sweep clears that flag above, so after a sweep it comes back as frequency.
                if (!L_01.AlternateFormat)
                {
                    L_01.Content = "Frequency[Hz]";
                    TBD_01.strActualUnitMeasure = "Hz";
                    TBD_01.NameLabelAssociated = "L_01";
                    TBD_01.ContentLabelAssociated = "Frequency";
                }
                else
                {
                    L_01.Content = "Period[s]";
                    TBD_01.strActualUnitMeasure = "s";

                    TBD_01.NameLabelAssociated = "L_01";
                    TBD_01.ContentLabelAssociated = "Period";
                }
            }


            //analyse the current carrier shape
            switch (carrierShape)
            {
                // Pulse removes SWEEP from the run modes. L_11 becomes delay, L_20 becomes duty
                // cycle or width according to its AlternateFormat, and the 21 and 22 pairs take
                // the leading and trailing edge times.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE:
                    SBRunMode.DisableItem(0, 2);
                    // With PWM or burst the run-mode picker is left as it is; any other modulation
                    // type resets it to CONTINUOUS (0,0).
                    switch (modulationType)
                    {
                        case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                        case MelleVex.MODULATION_TYPE_E.MODULATION_BURST:
                            {
                                break;
                            }
                        default:
                            {
                                SBRunMode.SetPrimaryImageByCode(0, 0);
                                break;
                            }
                    }

                    L_11.Content = "Delay[s]";
                    if (!L_20.AlternateFormat)
                    {
                        L_20.Content = "Duty Cycle[%]";
                        TBD_20.strActualUnitMeasure = "%";
                        TBD_20.NameLabelAssociated = "L_20";
                        TBD_20.ContentLabelAssociated = "Duty Cycle";
                    }
                    else
                    {
                        L_20.Content = "Width[s]";
                        TBD_20.strActualUnitMeasure = "s";
                        TBD_20.NameLabelAssociated = "L_20";
                        TBD_20.ContentLabelAssociated = "Width";
                    }

                    L_21.Content = "Leading[s]";// first parameter: Edge Time
                    L_22.Content = "Trailing[s]";// second parameter: Edge Time

                    TBD_11.strActualUnitMeasure = "s";

                    TBD_21.strActualUnitMeasure = "s";
                    TBD_22.strActualUnitMeasure = "s";

                    // Both edge fields get the same engineering formatter, and the format string
                    // is also set through SetFormat.
                    TBD_21.ValueFormatter = new clsEngineeringValueFormatter("S2");
                    TBD_22.ValueFormatter = new clsEngineeringValueFormatter("S2");
                    TBD_21.SetFormat = "S2";
                    TBD_22.SetFormat = "S2";
                    Grid.SetColumn(SP_22_Enable_Disable, 3);
                    break;
                // Noise and DC level keep only the level and offset rows: every frequency, phase,
                // duty and edge control is hidden. DC level also collapses the 00 pair, so only
                // the offset remains.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE:
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL:
                    if (carrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL)
                    {
                        L_00.Visibility = Visibility.Collapsed;
                        TBD_00.Visibility = Visibility.Collapsed;
                    }
                    L_01.Visibility = Visibility.Hidden;
                    L_11.Visibility = Visibility.Hidden;
                    L_20.Visibility = Visibility.Hidden;
                    L_21.Visibility = Visibility.Hidden;
                    L_22.Visibility = Visibility.Collapsed;

                    TBD_01.Visibility = Visibility.Hidden;
                    TBD_11.Visibility = Visibility.Hidden;
                    TBD_20.Visibility = Visibility.Hidden;
                    TBD_21.Visibility = Visibility.Hidden;
                    TBD_22.Visibility = Visibility.Collapsed;
                    break;
                // Every other shape shows phase on L_11 and symmetry on L_20. Only a ramp makes
                // the 20 pair visible; the edge rows stay hidden.
                default:
                    L_11.Content = "Phase[deg]";
                    L_20.Content = "Symmetry[%]";

                    TBD_11.strActualUnitMeasure = "deg";
                    TBD_20.strActualUnitMeasure = "%";
                    if (carrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP)
                    {
                        L_20.Visibility = Visibility.Visible;
                        TBD_20.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        L_20.Visibility = Visibility.Hidden;
                        TBD_20.Visibility = Visibility.Hidden;
                    }
                    L_21.Visibility = Visibility.Hidden;
                    L_22.Visibility = Visibility.Collapsed;

                    TBD_21.Visibility = Visibility.Hidden;
                    TBD_22.Visibility = Visibility.Collapsed;
                    break;
            }
        }


        /// <summary>
        /// Lays out the grid for modulation form. It resets rows and pickers, then decides
        /// enablement from the run mode, carrier shape and modulation type, and highlights the
        /// current type and shape. Last it sets captions, units and grid cells for each modulation
        /// type; sweep and burst replace the two pickers with SBTypeSelector.
        /// </summary>
        public void LoadModulationControls(MelleVex.MODULATION_TYPE_E modulationType, MelleVex.WAVEFORM_SHAPE_E carrierShape)
        {
            //Reset lines precedently set
            // Parameter: Amplitude
            L_00.Visibility = Visibility.Visible;
            L_01.Visibility = Visibility.Visible;

            // The 10 and 11 pairs start hidden; only the sweep branch brings the 10 pair back.
            L_10.Visibility = Visibility.Hidden;
            L_11.Visibility = Visibility.Hidden;

            L_21.Visibility = Visibility.Hidden;
            L_22.Visibility = Visibility.Collapsed;

            // Parameter: Amplitude
            TBD_00.Visibility = Visibility.Visible;
            TBD_01.Visibility = Visibility.Visible;

            TBD_10.Visibility = Visibility.Hidden;
            TBD_11.Visibility = Visibility.Hidden;

            TBD_21.Visibility = Visibility.Collapsed;
            TBD_22.Visibility = Visibility.Collapsed;

            L_20.Visibility = Visibility.Hidden;
            TS_20.Visibility = Visibility.Collapsed;
            TBD_20.Visibility = Visibility.Hidden;
            // TS_20 starts on button 1; only the EXTERNAL modulation shape below moves it to
            // button 0.
            TS_20.SelectButton = 1;
            SBStandardWaveform.Enable = true;

            TS_21.Visibility = Visibility.Collapsed;

            L_11.IsEnabled = true;
            TBD_11.IsEnabled = true;

            L_00.IsEnabled = true;
            TBD_00.IsEnabled = true;

            // SP_20 and SP_21 start in row 3, columns 1 and 3. Most types then move SP_20 to row 2
            // and PWM moves it to row 4, while sweep and burst move SP_21 to rows 2 and 1.
            Grid.SetRow(SP_20, 3);
            Grid.SetColumn(SP_20, 1);
            Grid.SetRow(SP_21, 3);
            Grid.SetColumn(SP_21, 3);

            // TBD_00 starts in Hz for the rate fields; sweep changes it to s and burst clears it.
            TBD_00.strActualUnitMeasure = "Hz";
            // The panel is enabled on every load and disabled again just below for continuous run
            // mode, so a change of run mode shows on the next load.
            this.IsEnabled = true;
            this.SBStandardWaveform.Visibility = Visibility.Visible;
            this.SBRunMode.Visibility = Visibility.Visible;
            this.SBTypeSelector.Visibility = Visibility.Collapsed;
            this.LSP_0.Visibility = Visibility.Visible;
            this.LSP_1.Visibility = Visibility.Collapsed;
            this.LSP_2.Visibility = Visibility.Visible;

            // In continuous run mode the whole panel is disabled, and none of the picker branches
            // below runs.
            if (m_eRunMode == MelleVex.GENERATION_MODE_E.CONTINUOUS)
                this.IsEnabled = false;
            else if ((carrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE) &&
                     (modulationType == MelleVex.MODULATION_TYPE_E.MODULATION_PWM))
            {
                // With a pulse carrier and PWM, PWM (cell 1,2) is the only selectable modulation
                // type, and it is selected.
                SBStandardWaveform.Enable = true;
                LSP_0.IsEnabled = true;
                SBRunMode.Enable = true;
                LSP_2.IsEnabled = true;
                SBStandardWaveform.DisableAllItem();
                SBStandardWaveform.EnableItem(1, 2);
                SBStandardWaveform.SetPrimaryImageByCode(1, 2);
            }
            else if ((modulationType == MelleVex.MODULATION_TYPE_E.MODULATION_FSK) || (modulationType == MelleVex.MODULATION_TYPE_E.MODULATION_PSK))
            {
                // FSK and PSK disable the modulation-shape picker and its caption; the other
                // branches turn them back on.
                SBStandardWaveform.Enable = true;
                LSP_0.IsEnabled = true;
                SBRunMode.Enable = false;
                LSP_2.IsEnabled = false;
            }
            else
            {
                // Any other case offers every modulation type except PWM (cell 1,2), which is
                // offered only with a pulse carrier.
                SBRunMode.Enable = true;
                LSP_2.IsEnabled = true;
                SBStandardWaveform.Enable = true;
                LSP_0.IsEnabled = true;
                SBStandardWaveform.EnableAllItem();
                SBStandardWaveform.DisableItem(1, 2);
            }
            // Highlights the cell of the current type. Sweep, burst and none have no cell in this
            // switch, so the picker is left as it is.
            switch (modulationType)
            {
                case MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE:
                    {
                        SBStandardWaveform.SetPrimaryImageByCode(0, 0);
                        break;
                    }
                case MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY:
                    {
                        SBStandardWaveform.SetPrimaryImageByCode(0, 1);
                        break;
                    }
                case MelleVex.MODULATION_TYPE_E.MODULATION_PHASE:
                    {
                        SBStandardWaveform.SetPrimaryImageByCode(0, 2);
                        break;
                    }
                case MelleVex.MODULATION_TYPE_E.MODULATION_FSK:
                    {
                        SBStandardWaveform.SetPrimaryImageByCode(1, 0);
                        break;
                    }
                case MelleVex.MODULATION_TYPE_E.MODULATION_PSK:
                    {
                        SBStandardWaveform.SetPrimaryImageByCode(1, 1);
                        break;
                    }
                case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                    {
                        SBStandardWaveform.SetPrimaryImageByCode(1, 2);
                        break;
                    }
            }

            // Cells follow the ModWave captions: ramp is Triangle (0,2), up ramp is Inc. Ramp
            // (1,0), down ramp is Dec. Ramp (1,1), and arbitrary is (2,0).
            switch (m_eModulationShape)
            {
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SINE:
                    {
                        SBRunMode.SetPrimaryImageByCode(0, 0);
                        break;
                    }
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SQUARE:
                    {
                        SBRunMode.SetPrimaryImageByCode(0, 1);
                        break;
                    }
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_RAMP:
                    {
                        SBRunMode.SetPrimaryImageByCode(0, 2);
                        break;
                    }
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_UP_RAMP:
                    {
                        SBRunMode.SetPrimaryImageByCode(1, 0);
                        break;
                    }
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DOWN_RAMP:
                    {
                        SBRunMode.SetPrimaryImageByCode(1, 1);
                        break;
                    }
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_NOISE:
                    {
                        SBRunMode.SetPrimaryImageByCode(1, 2);
                        break;
                    }
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_ARBITRARY:
                    {
                        SBRunMode.SetPrimaryImageByCode(2, 0);
                        break;
                    }
                // The external shape has no picker cell. Instead it moves TS_20 to button 0 and
                // disables both TBD_00 and the modulation-type picker.
                case MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_EXTERNAL:
                    {
                        TS_20.SelectButton = 0;
                        TBD_00.IsEnabled = false;
                        SBStandardWaveform.Enable = false;
                        break;
                    }
            }


            switch (modulationType) // change the Labels names
            {
                // For AM through PWM and for none, L_00 is the modulation rate and TBD_00 keeps Hz
                // from above. TBD_01's unit follows the type: % for AM and PWM, Hz for FM and FSK,
                // deg for PM and PSK.
                case MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE:
                    L_00.Content = "AM Freq.[Hz]";
                    L_01.Content = "Depth[%]";
                    TBD_01.strActualUnitMeasure = "%";

                    L_20.Content = "Source";
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";

                    Grid.SetRow(SP_20, 2);
                    Grid.SetColumn(SP_20, 1);
                    break;
                case MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY:
                    L_00.Content = "FM Freq.[Hz]";
                    L_01.Content = "Deviation[Hz]";
                    TBD_01.strActualUnitMeasure = "Hz";

                    L_20.Content = "Source";
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";

                    Grid.SetRow(SP_20, 2);
                    Grid.SetColumn(SP_20, 1);
                    break;
                case MelleVex.MODULATION_TYPE_E.MODULATION_PHASE:
                    L_00.Content = "PM Freq.[Hz]";
                    L_01.Content = "Deviation[deg]";
                    TBD_01.strActualUnitMeasure = "deg";

                    L_20.Content = "Source";
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";

                    Grid.SetRow(SP_20, 2);
                    Grid.SetColumn(SP_20, 1);
                    break;
                case MelleVex.MODULATION_TYPE_E.MODULATION_FSK:
                    L_00.Content = "FSK Rate[Hz]";
                    L_01.Content = "Hop Freq.[Hz]";
                    TBD_01.strActualUnitMeasure = "Hz";

                    L_20.Content = "Source";
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";

                    Grid.SetRow(SP_20, 2);
                    Grid.SetColumn(SP_20, 1);
                    break;
                case MelleVex.MODULATION_TYPE_E.MODULATION_PSK:
                    L_00.Content = "PSK Freq.[Hz]";
                    L_01.Content = "Hop Phase[deg]";
                    TBD_01.strActualUnitMeasure = "deg";

                    L_20.Content = "Source";
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";

                    Grid.SetRow(SP_20, 2);
                    Grid.SetColumn(SP_20, 1);
                    break;
                case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                    L_00.Content = "PWM Freq.[Hz]";
                    L_01.Content = "Deviation[%]";
                    TBD_01.strActualUnitMeasure = "%";

                    L_20.Content = "Source";
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";

                    // PWM puts SP_20 in row 4, where the other types use row 2.
                    Grid.SetRow(SP_20, 4);
                    Grid.SetColumn(SP_20, 1);
                    break;
                // Sweep replaces the type and shape pickers with SBTypeSelector, loading the sweep
                // matrix only if the selector does not already hold it. The 00, 01 and 10 pairs
                // become sweep, hold and return times, and TS_21 offers repeat or trigger.
                case MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP:
                    L_20.Visibility = Visibility.Hidden;
                    TS_20.Visibility = Visibility.Collapsed;
                    this.SBTypeSelector.Visibility = Visibility.Visible;
                    this.SBStandardWaveform.Visibility = Visibility.Collapsed;
                    this.SBRunMode.Visibility = Visibility.Collapsed;
                    this.LSP_0.Visibility = Visibility.Collapsed;
                    this.LSP_1.Visibility = Visibility.Visible;
                    this.LSP_2.Visibility = Visibility.Collapsed;
                    if (!m_bSweepImageLoaded)
                    {
                        SBTypeSelector.NameOfImageMatrix = InitializeControlNameImages(1, 4, "SweepType");
                        SBTypeSelector.ImageMatrix = imageMatrixSweepType;
                        m_bSweepImageLoaded = true;
                        m_bBurstImageLoaded = false;
                        LSP_1.Content = "Type";
                    }
                    // Cells follow the SweepType captions: linear (0,0), logarithmic (0,1),
                    // staircase as Upstair (0,2), user defined (0,3).
                    switch (m_eSweepMode)
                    {
                        case MelleVex.SWEEP_MODE_E.SWEEP_LINEAR:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 0);
                                break;
                            }
                        case MelleVex.SWEEP_MODE_E.SWEEP_LOGARITHMIC:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 1);
                                break;
                            }
                        case MelleVex.SWEEP_MODE_E.SWEEP_STAIRCASE:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 2);
                                break;
                            }
                        case MelleVex.SWEEP_MODE_E.SWEEP_USER_DEFINED:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 3);
                                break;
                            }
                    }

                    SP_00.IsEnabled = true;

                    L_00.Content = "Sweep Time[s]";
                    TBD_00.strActualUnitMeasure = "s";
                    L_01.Content = "Hold[s]";
                    TBD_01.strActualUnitMeasure = "s";

                    L_10.Content = "Return[s]";
                    TBD_10.strActualUnitMeasure = "s";

                    L_11.Visibility = Visibility.Visible;
                    L_11.Content = "Interval[s]";
                    TBD_11.strActualUnitMeasure = "s";
                    TBD_11.Visibility = Visibility.Hidden;

                    L_11.Visibility = Visibility.Hidden;

                    TBD_10.Visibility = Visibility.Visible;

                    Grid.SetRow(SP_21, 2);
                    Grid.SetColumn(SP_21, 3);

                    L_10.Visibility = Visibility.Visible;
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";
                    L_21.Content = "Trigger Mode";
                    L_21.Visibility = Visibility.Visible;
                    TS_21.Visibility = Visibility.Visible;
                    TS_21.ContentButtonLeft = "Repeat";
                    TS_21.ContentButtonRight = "Trigger";

                    break;
                // Burst swaps the burst matrix into SBTypeSelector when needed and highlights the
                // burst type. L_00/TBD_00 becomes a unitless cycle count; the trigger-mode row is
                // prepared but kept collapsed, with TS_21 on button 0.
                case MelleVex.MODULATION_TYPE_E.MODULATION_BURST:
                    TS_20.Visibility = Visibility.Collapsed;
                    TS_20.Visibility = Visibility.Hidden;
                    this.SBTypeSelector.Visibility = Visibility.Visible;
                    this.SBStandardWaveform.Visibility = Visibility.Collapsed;
                    this.SBRunMode.Visibility = Visibility.Collapsed;
                    this.LSP_0.Visibility = Visibility.Collapsed;
                    this.LSP_1.Visibility = Visibility.Visible;
                    this.LSP_2.Visibility = Visibility.Collapsed;

                    if (!m_bBurstImageLoaded)
                    {
                        SBTypeSelector.NameOfImageMatrix = InitializeControlNameImages(1, 4, "BurstMode");
                        System.Windows.Media.BrushConverter brushConverter = new System.Windows.Media.BrushConverter();
                        System.Windows.Media.Brush brush = (System.Windows.Media.Brush)brushConverter.ConvertFromString("#1472FF");
                        SBTypeSelector.BackgroundLabelElement = brush;
                        SBTypeSelector.ImageMatrix = imageMatrixBurstMode;
                        m_bSweepImageLoaded = false;
                        m_bBurstImageLoaded = true;
                        LSP_1.Content = "Mode";
                    }
                    // Cells follow the BurstMode captions: one cycle (0,0), N cycles (0,1),
                    // infinite (0,2), gated (0,3).
                    switch (m_eBurstType)
                    {
                        case MelleVex.BURST_TYPE_E.GATED:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 3);
                                break;
                            }
                        case MelleVex.BURST_TYPE_E.ONE_CYCLE:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 0);
                                break;
                            }
                        case MelleVex.BURST_TYPE_E.N_CYCLES:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 1);
                                break;
                            }
                        case MelleVex.BURST_TYPE_E.INF_CYCLES:
                            {
                                SBTypeSelector.SetPrimaryImageByCode(0, 2);
                                break;
                            }
                    }
                    // Only N_CYCLES uses a count, so TBD_00 is editable only for that type. For
                    // example, GATED on CHANNEL_A leaves TBD_00 disabled and the selector enabled.
                    if (m_eBurstType == MelleVex.BURST_TYPE_E.N_CYCLES)
                        TBD_00.IsEnabled = true;
                    else
                        TBD_00.IsEnabled = false;
                    // A coupled channel other than CHANNEL_A follows the first channel's burst
                    // settings, so both the count and the mode picker are locked. This is applied
                    // after the N-cycles rule, so it takes precedence.
                    if ((EChannel != MelleVex.CHANNEL_E.CHANNEL_A) && m_bIsChannelCoupled)
                    {
                        TBD_00.IsEnabled = false;
                        SBTypeSelector.Enable = false;
                    }
                    else
                        SBTypeSelector.Enable = true;
                    L_00.Content = "Num. of Cycles";
                    // Empty unit string, since the cycle count has no unit.
                    TBD_00.strActualUnitMeasure = "";
                    L_01.Visibility = Visibility.Hidden;
                    TBD_01.Visibility = Visibility.Hidden;
                    TS_20.Visibility = Visibility.Collapsed;
                    L_20.Visibility = Visibility.Hidden;
                    Grid.SetRow(SP_21, 1);
                    Grid.SetColumn(SP_21, 3);
                    L_21.Content = "Trigger Mode";
                    L_21.Visibility = Visibility.Collapsed;
                    TS_21.Visibility = Visibility.Collapsed;
                    TS_21.ContentButtonLeft = "Repeat";
                    TS_21.ContentButtonRight = "Trigger";
                    TS_21.SelectButton = 0;
                    break;
                // No modulation gets the same captions and SP_20 placement as AM.
                case MelleVex.MODULATION_TYPE_E.MODULATION_NONE:
                    L_00.Content = "AM Freq.[Hz]";
                    L_01.Content = "Depth[%]";
                    TBD_01.strActualUnitMeasure = "%";

                    L_20.Content = "Source";
                    TS_20.ContentButtonRight = "Internal";
                    TS_20.ContentButtonLeft = "External";

                    Grid.SetRow(SP_20, 2);
                    Grid.SetColumn(SP_20, 1);
                    break;
            }
        }

        /// <summary>
        /// verify the original size of the rows and check if pulse was loaded
        /// </summary>
        public void UpdateGUI()
        {
            /*********For Ramp and Pulse (reserved space in the main row)**********/
            if (m_eCarrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP)
            {
                // Row factor by case: a ramp carrier gets 3 if the pulse flag is set, otherwise
                // 2.2; a pulse carrier gets 3. For other shapes the pulse flag gives 3, the ramp
                // flag 2.2, and neither gives 2. With a panel height of 430, factor 3 gives
                // minimum heights of 430 / 4.3 = 100.
                if (m_bPulseLoaded)
                    m_dRow = 3;
                else
                    m_dRow = 2.2;
            }
            else if (m_eCarrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                m_dRow = 3;
            else if (m_bPulseLoaded)
                m_dRow = 3;
            else if (m_bRampLoaded)
                m_dRow = 2.2;
            else
                m_dRow = 2;

            // Resizes only once LoadedApplication is true; the new factor is kept either way and
            // used by the next resize.
            if (m_bLoadedApplication)
            {
                SetSizeForScreen();
            }
            // The pulse and ramp flags apply to one update only.
            m_bPulseLoaded = false;
            m_bRampLoaded = false;
        }
        /// <summary>
        /// Records the channel and the coupling, then sets the run-mode picker. It is locked for a
        /// coupled channel other than CHANNEL_A; otherwise it follows the panel's own IsEnabled.
        /// The layout is not reloaded, so the burst lock in LoadModulationControls takes effect on
        /// the next load.
        /// </summary>
        public void CoupleChannels(MelleVex.CHANNEL_E channel, Boolean isChannelCoupled)
        {
            EChannel = channel;
            m_bIsChannelCoupled = isChannelCoupled;
            // Only a channel other than CHANNEL_A, and only while coupled, loses its own run-mode
            // choice. CHANNEL_A always stays selectable.
            if ((channel != MelleVex.CHANNEL_E.CHANNEL_A) && m_bIsChannelCoupled)
            {
                SBRunMode.Enable = false;
                LSP_2.IsEnabled = false;
            }
            else
            {
                // When unlocked, a disabled panel still keeps the picker off, so a coupling change
                // cannot switch it on while the panel is disabled.
                if (this.IsEnabled)
                {
                    SBRunMode.Enable = true;
                    LSP_2.IsEnabled = true;
                }
                else
                {
                    SBRunMode.Enable = false;
                    LSP_2.IsEnabled = false;
                }
            }
        }
        //RUN MODE PROPERTIES
        public MelleVex.GENERATION_MODE_E RunMode { get { return m_eRunMode; } set { m_eRunMode = value; } }

        //Burst Type PROPERTIES
        public MelleVex.BURST_TYPE_E BurstType { get { return m_eBurstType; } set { m_eBurstType = value; } }

        //Sweep mode PROPERTIES
        public MelleVex.SWEEP_MODE_E SweepMode { get { return m_eSweepMode; } set { m_eSweepMode = value; } }

        /// <summary>
        /// Set the Coupling channel
        /// </summary>
        public Boolean IsChannelCoupled { get { return m_bIsChannelCoupled; } set { m_bIsChannelCoupled = value; } }

        //Channel Type PROPERTIES
        public MelleVex.CHANNEL_E EChannel
        {
            set { m_eChannel = value; }
            get { return m_eChannel; }
        }

        //Get the modulation shape PROPERTIES
        public MelleVex.MODULATION_WAVEFORM_SHAPE_E ModulationShape
        {
            get { return m_eModulationShape; }
            set { m_eModulationShape = value; }
        }

        //Get the carrier shape PROPERTIES
        public MelleVex.WAVEFORM_SHAPE_E CarrierShape
        {
            get { return m_eCarrierShape; }
            set { m_eCarrierShape = value; }
        }

        //MODULATION TYPE PROPERTIES
        public MelleVex.MODULATION_TYPE_E ModulationType
        {
            get { return m_eModulationType; }
            set { m_eModulationType = value; }
        }

        public bool IsTouchDevice { set { m_bIsTouchDevice = value; } }


        /// <summary>
        /// Marks the panel loaded, which opens the gate in SetSizeForScreen, and sizes once now
        /// that layout has given ColumnSize a width.
        /// </summary>
        private void UCPanelStandardParameter_Loaded(object sender, RoutedEventArgs e)
        {
            m_bLoadedThisPanel = true;
            SetSizeForScreen();
        }

        /// <summary>
        /// Derives every size from ColumnSize's actual width, this control's Height and the font
        /// size. Fields and toggles get width / 1.65, captions width / 2.55, and all of them a
        /// minimum height of height / (m_dRow + 1.3). Example: width 510, height 330, factor 2 and
        /// font 20 give fields 309.1, captions 200, minimum height 100 and padding 7.
        /// </summary>
        private void SetSizeForScreen()
        {
            double dMainColumn = ColumnSize.ActualWidth;
            double dMainHeight = UCPanelStandardParameter.Height;

            double dMinHeight = dMainHeight / (m_dRow + 1.3);
            double dFactor1 = 2.55;
            double dFactor2 = 1.65;
            // Integer steps: the font is truncated, divided by 4 with integer division, multiplied
            // by 1.5 and truncated again. For example, 22 gives 5, then 7.5, then 7.
            int iFactor = (int)(((int)m_dFontSize / 4) * 1.5);

            // Before Loaded, ActualWidth is still zero; the values above are computed but nothing
            // is applied.
            if (m_bLoadedThisPanel)
            {
                //************Set Width**************
                TBD_00.Width = dMainColumn / dFactor2;
                TBD_01.Width = dMainColumn / dFactor2;
                TBD_10.Width = dMainColumn / dFactor2;
                TBD_11.Width = dMainColumn / dFactor2;
                TBD_20.Width = dMainColumn / dFactor2;
                TBD_21.Width = dMainColumn / dFactor2;
                TBD_22.Width = dMainColumn / dFactor2;


                L_00.Width = dMainColumn / dFactor1;
                L_01.Width = dMainColumn / dFactor1;
                L_10.Width = dMainColumn / dFactor1;
                L_11.Width = dMainColumn / dFactor1;
                L_20.Width = dMainColumn / dFactor1;
                L_21.Width = dMainColumn / dFactor1;
                L_22.Width = dMainColumn / dFactor1;

                TS_20.Width = dMainColumn / dFactor2;
                TS_21.Width = dMainColumn / dFactor2;

                //**************Set Height************
                TBD_00.MinHeight = dMinHeight;
                TBD_01.MinHeight = dMinHeight;
                TBD_10.MinHeight = dMinHeight;
                TBD_11.MinHeight = dMinHeight;
                TBD_20.MinHeight = dMinHeight;
                TBD_21.MinHeight = dMinHeight;
                TBD_22.MinHeight = dMinHeight;

                // Field padding and the split buttons' top margin use the same iFactor.
                TBD_00.Padding = new Thickness(0, iFactor, 0, iFactor);
                TBD_01.Padding = new Thickness(0, iFactor, 0, iFactor);
                TBD_10.Padding = new Thickness(0, iFactor, 0, iFactor);
                TBD_11.Padding = new Thickness(0, iFactor, 0, iFactor);
                TBD_20.Padding = new Thickness(0, iFactor, 0, iFactor);
                TBD_21.Padding = new Thickness(0, iFactor, 0, iFactor);
                TBD_22.Padding = new Thickness(0, iFactor, 0, iFactor);

                TS_20.MinHeight = dMinHeight;
                TS_21.MinHeight = dMinHeight;

                L_00.MinHeight = dMinHeight;
                L_01.MinHeight = dMinHeight;
                L_10.MinHeight = dMinHeight;
                L_11.MinHeight = dMinHeight;
                L_20.MinHeight = dMinHeight;
                L_21.MinHeight = dMinHeight;
                L_22.MinHeight = dMinHeight;

                //**************SET Font****************
                ResizeFont();
                
                // Must follow ResizeFont, which measures the width passed on here as
                // m_dWidthSPBtn.
                ResizeSplitButton(iFactor);
            }
        }

        /// <summary>
        /// Gives all three pickers the same object size, the measured width of the word Continuous,
        /// and a top margin equal to the field padding.
        /// </summary>
        private void ResizeSplitButton(int iPadding)
        {
            SBStandardWaveform.SetObjectsDimension = m_dWidthSPBtn;
            SBRunMode.SetObjectsDimension = m_dWidthSPBtn;
            SBTypeSelector.SetObjectsDimension = m_dWidthSPBtn;

            SBStandardWaveform.Margin = new Thickness(0, iPadding, 0, 0);
            SBRunMode.Margin = new Thickness(0, iPadding, 0, 0);
            SBTypeSelector.Margin = new Thickness(0, iPadding, 0, 0);
        }

        private void ResizeFont()
        {
            // A throwaway label measured with unlimited space reports its natural size. The
            // split-button width therefore follows the font and stays fixed until the next resize.
            Label lblContinuous = new Label();
            lblContinuous.Content = "Continuous";
            lblContinuous.FontSize = m_dFontSize;
            lblContinuous.Measure(new System.Windows.Size(System.Double.PositiveInfinity, System.Double.PositiveInfinity));
            Size size = lblContinuous.DesiredSize;
            m_dWidthSPBtn = size.Width;
            

            int iTBDPercentage = 8;
            int iLPercentage = 8;

            // Fields and captions use seven eighths of the base size: font 20 gives 20 - 20/8 =
            // 17.5. The divisor is the int 8, but the division is in double because m_dFontSize is
            // a double.
            TBD_00.FontSize = m_dFontSize - (m_dFontSize / iTBDPercentage);
            TBD_01.FontSize = m_dFontSize - (m_dFontSize / iTBDPercentage);
            TBD_10.FontSize = m_dFontSize - (m_dFontSize / iTBDPercentage);
            TBD_11.FontSize = m_dFontSize - (m_dFontSize / iTBDPercentage);
            TBD_20.FontSize = m_dFontSize - (m_dFontSize / iTBDPercentage);
            TBD_21.FontSize = m_dFontSize - (m_dFontSize / iTBDPercentage);
            TBD_22.FontSize = m_dFontSize - (m_dFontSize / iTBDPercentage);

            L_00.FontSize = m_dFontSize - (m_dFontSize / iLPercentage);
            L_01.FontSize = m_dFontSize - (m_dFontSize / iLPercentage);
            L_10.FontSize = m_dFontSize - (m_dFontSize / iLPercentage);
            L_11.FontSize = m_dFontSize - (m_dFontSize / iLPercentage);
            L_20.FontSize = m_dFontSize - (m_dFontSize / iLPercentage);
            L_21.FontSize = m_dFontSize - (m_dFontSize / iLPercentage);
            L_22.FontSize = m_dFontSize - (m_dFontSize / iLPercentage);

            // Picker captions use two thirds of the base size: 20 gives 20 - 20/3 ≈ 13.33.
            LSP_0.FontSize = m_dFontSize - m_dFontSize / 3;
            LSP_1.FontSize = m_dFontSize - m_dFontSize / 3;
            LSP_2.FontSize = m_dFontSize - m_dFontSize / 3;

            // Toggles use two thirds of the field size: 17.5 / 3 * 2 ≈ 11.67 for a base of 20.
            TS_20.SetFontSize = ((m_dFontSize - (m_dFontSize / iTBDPercentage)) / 3) * 2;
            TS_21.SetFontSize = ((m_dFontSize - (m_dFontSize / iTBDPercentage)) / 3) * 2;
            // The split buttons keep the full base size.
            SBStandardWaveform.SetFontSize = m_dFontSize;
            SBRunMode.SetFontSize = m_dFontSize;
            SBTypeSelector.SetFontSize = m_dFontSize;
            
        }

        /// <summary>
        /// Resizes on every size change once the panel is loaded; before that, the Loaded handler
        /// does the first pass.
        /// </summary>
        private void UCPanelStandardParameter_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (m_bLoadedThisPanel)
            {
                SetSizeForScreen();
            }
        }
        /// <summary>
        /// GET THE NEW CONTENT TO ASSOCIATE IT TO A NAME CONTROL (INSIDE TBD CONTROL)
        /// </summary>
        private void Labels_ContentChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When a caption's content changes, this passes SetValueByNameControl the label's
            // parent, the field type ucHighlightTextBoxDoubleWPF, the two property names, the new
            // content and the label's name. The NameLabelAssociated values set throughout this
            // class carry those same label names, e.g. L_01 for TBD_01.
            if (sender is MyLabelChanging)
            {
                MyLabelChanging lbl = sender as MyLabelChanging;
                CommonFunctions.UtilsVisualTree.SetValueByNameControl(lbl.Parent, typeof(CustomControlLibrary.ucHighlightTextBoxDoubleWPF),
                                                 "ContentLabelAssociated", "NameLabelAssociated",
                                                 e.NewValue, lbl.Name);

            }
            
        }

        /// <summary>
        /// Mirrors the panel's enabled state onto the three pickers and their captions. On enable,
        /// the run-mode picker still obeys the coupling lock.
        /// </summary>
        private void IsEnabledEvent(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsEnabled)
            {
                // This is the same coupling rule as CoupleChannels. When the panel is enabled
                // again, a coupled channel other than CHANNEL_A keeps its run mode locked to the first
                // channel.
                if ((EChannel != MelleVex.CHANNEL_E.CHANNEL_A) && m_bIsChannelCoupled)
                {
                    SBRunMode.Enable = false;
                    LSP_2.IsEnabled = false;
                }
                else
                {
                    SBRunMode.Enable = true;
                    LSP_2.IsEnabled = true;
                }
                // SBStandardWaveform and SBTypeSelector are turned on without checking the
                // modulation type, the modulation shape or the channel; the next Load call sets
                // them again.
                SBStandardWaveform.Enable = true;
                LSP_0.IsEnabled = true;
                SBTypeSelector.Enable = true;
                LSP_1.IsEnabled = true;
            }
            else
            {
                SBRunMode.Enable = false;
                LSP_2.IsEnabled = false;
                SBStandardWaveform.Enable = false;
                LSP_0.IsEnabled = false;
                SBTypeSelector.Enable = false;
                LSP_1.IsEnabled = false;
            }
        }

        /// <summary>
        /// Toggles frequency/period only in carrier form and only while LabelFreqAlreadyChanged is
        /// false.
        /// </summary>
        private void L_01_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((m_eFormType == MelleVex.FORM_TYPE_E.CARRIER) &&
                (!m_bLabelFreqAlreadyChanged))
            {
                ChangeLabelFormatFrequency();
            }
        }
        /// <summary>
        /// Toggles L_01 between Frequency[Hz] and Period[s], updating unit, link and
        /// AlternateFormat together so that a later LoadCarrierControls reproduces the same
        /// caption. In sweep run mode it does nothing, since L_01 is the start frequency there.
        /// </summary>
        public void ChangeLabelFormatFrequency()
        {
            if (m_eRunMode != MelleVex.GENERATION_MODE_E.SWEEP)
            {
                if (L_01.AlternateFormat == false)
                {
                    L_01.Content = "Period[s]";
                    TBD_01.strActualUnitMeasure = "s";  //Period[s]
                    TBD_01.NameLabelAssociated = "L_01";
                    TBD_01.ContentLabelAssociated = "Period";
                    L_01.AlternateFormat = true;
                }
                else
                {
                    L_01.Content = "Frequency[Hz]";
                    TBD_01.strActualUnitMeasure = "Hz"; //Hz
                    TBD_01.NameLabelAssociated = "L_01";
                    TBD_01.ContentLabelAssociated = "Frequency";
                    L_01.AlternateFormat = false;
                }
            }
        }

        private void L_00_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((m_eFormType == MelleVex.FORM_TYPE_E.CARRIER) &&
                (!m_bLabelAmpOffAlreadyChanged))
            {
                ChangeLabelFormatAmplitude();
            }
        }
        /// <summary>
        /// Toggles the 00 and 10 pairs together between amplitude/offset and high/low level. Both
        /// AlternateFormat flags change at once, though LoadCarrierControls reads only L_00's.
        /// </summary>
        public void ChangeLabelFormatAmplitude()
        {
            // DC level shows only an offset, and noise a noise level, so the high/low format is
            // never offered for them.
            if (m_eCarrierShape != MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL &&
                m_eCarrierShape != MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
            {
                if (!L_00.AlternateFormat)
                {
                    L_00.Content = "High Level[V]";
                    TBD_00.strActualUnitMeasure = "V";   //amplitude[v]
                    TBD_00.NameLabelAssociated = "L_00";
                    TBD_00.ContentLabelAssociated = "High Level";
                    L_10.Content = "Low Level[V]";
                    TBD_10.strActualUnitMeasure = "V";   //offset[v]
                    TBD_10.NameLabelAssociated = "L_10";
                    TBD_10.ContentLabelAssociated = "Low Level";
                    L_00.AlternateFormat = true;
                    L_10.AlternateFormat = true;
                }
                else
                {
                    // Going back to amplitude recomputes Vpp or Vp from the CarrierShape property,
                    // using the same list as LoadCarrierControls; e.g. Gaussian gives
                    // Amplitude[Vpp] and sine gives Amplitude[Vp].
                    switch (m_eCarrierShape)
                    {
                        case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN:
                        case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ:
                        case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE:
                        case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY:
                        case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE:
                        case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY:
                            {
                                L_00.Content = "Amplitude[Vpp]";
                                break;
                            }
                        default:
                            {
                                L_00.Content = "Amplitude[Vp]";
                                break;
                            }
                    }
                    TBD_00.strActualUnitMeasure = "V";   //amplitude[v]
                    TBD_00.NameLabelAssociated = "L_00";
                    TBD_00.ContentLabelAssociated = "Amplitude";
                    L_10.Content = "Offset[V]";
                    TBD_10.strActualUnitMeasure = "V";   //offset[v]
                    TBD_10.NameLabelAssociated = "L_10";
                    TBD_10.ContentLabelAssociated = "Offset";
                    L_00.AlternateFormat = false;
                    L_10.AlternateFormat = false;
                }
            }
        }

        /// <summary>
        /// Toggles duty/width only in carrier form, while LabelDutyAlreadyChanged is false and
        /// CarrierShape is pulse.
        /// </summary>
        private void L_20_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((m_eFormType == MelleVex.FORM_TYPE_E.CARRIER) &&
                (!m_bLabelDutyAlreadyChanged) &&
                (m_eCarrierShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE))
            {
                ChangeLabelFormatDutyCycle();
            }
        }
        /// <summary>
        /// Toggles L_20 between Duty Cycle[%] and Width[s] and records the choice in
        /// L_20.AlternateFormat, which the pulse branch of LoadCarrierControls reads. It makes no
        /// shape check of its own; the tap handler supplies that.
        /// </summary>
        public void ChangeLabelFormatDutyCycle()
        {
            if (!L_20.AlternateFormat)
            {
                L_20.Content = "Width[s]";
                TBD_20.strActualUnitMeasure = "s";   //width[s]
                TBD_20.NameLabelAssociated = "L_20";
                TBD_20.ContentLabelAssociated = "Width";
                L_20.AlternateFormat = true;
            }
            else
            {
                L_20.Content = "Duty Cycle[%]";
                TBD_20.strActualUnitMeasure = "%";   //duty cycle[%]
                TBD_20.NameLabelAssociated = "L_20";
                TBD_20.ContentLabelAssociated = "Duty Cycle";
                L_20.AlternateFormat = false;
            }
        }

        /// <summary>
        /// Locks all seven numeric fields while a burst modulation is running and enables all seven
        /// in every other case. Enabling them also lifts the N-cycles and coupling locks that
        /// LoadModulationControls puts on TBD_00.
        /// </summary>
        public void EnableDisableControls(bool bIsRunning)
        {
            bool enableDisable = true;
            // Reads the ModulationType property, not the type last passed to
            // LoadModulationControls.
            if ((m_eModulationType == MelleVex.MODULATION_TYPE_E.MODULATION_BURST) && (bIsRunning))
                enableDisable = false;

            TBD_00.IsEnabled = enableDisable;
            TBD_01.IsEnabled = enableDisable;
            TBD_10.IsEnabled = enableDisable;
            TBD_11.IsEnabled = enableDisable;
            TBD_20.IsEnabled = enableDisable;
            TBD_21.IsEnabled = enableDisable;
            TBD_22.IsEnabled = enableDisable;
        }
    }
}
