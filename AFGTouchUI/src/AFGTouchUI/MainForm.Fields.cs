using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using CustomControlLibrary;
using CommonFunctions;
using MelleVex;

namespace AFGTouchUI
{
    /// <summary>
    /// The state of the window and what it needs before Loaded.
    /// </summary>
    public partial class MainForm : Window
    {
        #region Fields
        // Device model: built by InitializeAFG; ChannelSettings points at the current channel's
        // CHSettings panel.
        private clsFGDevice objFGDevice;
        private clsATTriggerDataEventArgs objTriggerDataEventArgs = new clsATTriggerDataEventArgs();
        private CHSettings ChannelSettings;

        private MessageBoxWnd msgBoxWPF;

        // Current selection
        private CHANNEL_E m_eChannel = CHANNEL_E.CHANNEL_A;
        private CHANNEL_E m_ePrevChannel = CHANNEL_E.CHANNEL_A;
        private WAVEFORM_SHAPE_E m_eShape;
        private WAVEFORM_SHAPE_E wfPrevious;
        private GENERATION_MODE_E m_eGenerationMode;
        private MODULATION_TYPE_E m_eModulationType;
        private MODULATION_WAVEFORM_SHAPE_E m_eModulationShape;
        private SWEEP_MODE_E m_eSweepMode;
        private BURST_TYPE_E m_eBurstType;
        private FILE_TYPE_E eArbFileType;

        // Instrument, as GetInstrumentType reports it
        private FW_MODEL_E m_eFirmwareModel;
        private SAMPLE_RATE_E m_eInstrumentSampleRate;
        private VERTICAL_RESOLUTION_E m_eInstrumentResolution;
        private byte m_u8NumberOfEffectiveChannels;
        private ushort m_ui16NumbChannels;
        private uint m_u32BurstNumber = 1;
        // Largest arbitrary file, in samples (one sample per line)
        private int m_iMaxSample = 16384;

        private bool m_fInitialized;
        private bool m_bIsLoading;
        private bool m_bIsRunning;
        private bool m_bDemoMode;
        private bool m_bFinishLoaded;
        private bool m_bLoadSettings;
        private bool m_bHideMessageResize;
        private bool m_bHourStarted;
        private bool m_bLabelAlreadyChanged;
        private bool m_bMinimize;
        private bool m_bSBElementSelected;
        private bool m_bTouchOn;
        private bool m_bWizardBegan;
        private bool m_bWizardStart;
        private bool m_bBeepOn;
        private bool m_flagIsPopupKeyboardON;
        private bool m_flagIsWindowsKeyboardON;
        private bool m_flagIsWindowsKeyboardVisible;
        private bool m_flagLabelChanging;
        private bool m_flagOpenFile;
        private bool m_flagTablet;

        // Sizes computed by ResizeObject
        private double m_dFontSizeLabelParameter;
        private double m_dFontSizeLabelCmdBar;
        private double m_dSetSizePoints;
        private double m_dTitleBar;

        private int m_iWizardActualState;
        private int m_iState1Step;
        private int m_iPulse;
        private int m_iStateMachineButtonUpFrontPanel;
        private int m_iStateMachineButtonDownFrontPanel;
        private int m_iWizard_SBRunMode_RowPreviousSelected;
        private int m_iWizard_SBRunMode_ColumnPreviousSelected;
        private int m_iWizard_SBStandardWaveform_RowPreviousSelected;
        private int m_iWizard_SBStandardWaveform_ColumnPreviousSelected;

        // Arbitrary files chosen for the carrier, the modulation and the sweep profile ("" = none)
        private string m_strFileArbitraryShape = "";
        private string m_strFileArbitraryModulation = "";
        private string m_strFileArbitrarySweepProfile = "";
        // Files of this program under UtilsShare.m_strPathData (set in InitializeMainForm)
        private string m_strInstrument = "\\AT-AFG-GS2500";
        private string m_strPathFiles;
        private string m_strFileCurrentySetup;

        private DispatcherTimer m_dispatcherTimerHour = new DispatcherTimer();
        private DispatcherTimer m_dispTimerCmdB = new DispatcherTimer();
        private DispatcherTimer dispTimerWizardSlider = new DispatcherTimer();

        private Storyboard m_Story;
        private Storyboard m_stryLittle;
        private Storyboard StoryMoveSliderMoveTouchHand;

        // Pages of SlideParameter ([0] carrier, [1] modulation) and of SlideGraph (one per channel)
        private object[] m_objectPanel = new object[2];
        private object[] m_graphics;

        private PanelStandardParameter Pstandard;
        private PanelStandardParameter Pmodulation;
        private ucHighlightTextBoxDoubleWPF m_ucTxtDouble;
        private SplitButton_Ver2 m_sbv2FingerSelected;
        private Window m_WndMin;
        private MouseKeyboardActivityMonitor.KeyboardHookListener m_objKeyboardHookManager;

        // Selection keys ("row column" of the split buttons) to values, and values to legend texts
        private Dictionary<string, WAVEFORM_SHAPE_E> dictWaveformShape = new Dictionary<string, WAVEFORM_SHAPE_E>();
        private Dictionary<string, GENERATION_MODE_E> dictRunMode = new Dictionary<string, GENERATION_MODE_E>();
        private Dictionary<string, MODULATION_TYPE_E> dictModulationType = new Dictionary<string, MODULATION_TYPE_E>();
        private Dictionary<string, MODULATION_WAVEFORM_SHAPE_E> dictModulationWaveformShape = new Dictionary<string, MODULATION_WAVEFORM_SHAPE_E>();
        private Dictionary<string, SWEEP_MODE_E> dictSweepMode = new Dictionary<string, SWEEP_MODE_E>();
        private Dictionary<string, BURST_TYPE_E> dictBurstType = new Dictionary<string, BURST_TYPE_E>();
        private Dictionary<WAVEFORM_SHAPE_E, string> dictWaveformShapeLabels = new Dictionary<WAVEFORM_SHAPE_E, string>();
        private Dictionary<MODULATION_WAVEFORM_SHAPE_E, string> dictModulationWaveformShapeLabels = new Dictionary<MODULATION_WAVEFORM_SHAPE_E, string>();
        private Dictionary<MODULATION_TYPE_E, string> dictModulationTypeLabels = new Dictionary<MODULATION_TYPE_E, string>();
        private Dictionary<GENERATION_MODE_E, string> dictGenerationModeLabels = new Dictionary<GENERATION_MODE_E, string>();
        private Dictionary<BURST_TYPE_E, string> dictBurstModeLabels = new Dictionary<BURST_TYPE_E, string>();
        private Dictionary<SWEEP_MODE_E, string> dictSweepTypeLabels = new Dictionary<SWEEP_MODE_E, string>();
        #endregion

        /// <summary>
        /// Creates what the first resize and Window_Loaded use. Runs in the constructor, after
        /// InitializeComponent and before the handlers are connected.
        /// </summary>
        private void InitializeMainForm()
        {
            clsAtTrace.Init();

            // The SCPI service lets go of the instrument, so that this program can attach it.
            clsUtility.PauseSCPIService(true);

            InitializeAFG();
            SettingsPanel.Initialize(m_ui16NumbChannels);

            // The two pages of SlideParameter take their form type in the constructor, so they
            // are made here. A panel sizes its rows from Height when it loads.
            Pstandard = new PanelStandardParameter(FORM_TYPE_E.CARRIER);
            Pstandard.Height = SystemParameters.PrimaryScreenHeight / 5 * 2;
            Pmodulation = new PanelStandardParameter(FORM_TYPE_E.MODULATION);
            Pmodulation.Height = SystemParameters.PrimaryScreenHeight / 5 * 2;

            // The touch handlers measure against these until a text box or split button is used.
            m_ucTxtDouble = Pstandard.TBD_00;
            m_sbv2FingerSelected = Pstandard.SBStandardWaveform;
            // Made after this window, which therefore stays the application's main window.
            m_WndMin = new Window();

            StoryMoveSliderMoveTouchHand = (Storyboard)FindResource("StoryMoveSliderMoveTouchHand");

            m_dispatcherTimerHour.Interval = TimeSpan.FromSeconds(1);
            m_dispatcherTimerHour.Tick += new EventHandler(m_dispatcherTimerHour_Tick);
            m_dispTimerCmdB.Interval = TimeSpan.FromSeconds(1);
            m_dispTimerCmdB.Tick += new EventHandler(m_dispTimerCmdB_Tick);
            // The wizard sets its own interval for each step.
            dispTimerWizardSlider.Interval = TimeSpan.FromSeconds(4);
            dispTimerWizardSlider.Tick += new EventHandler(DispTimerWizardSlider_Tick);

            // The waveform folder, the setup saved at close and the two preferences ("True" or
            // "False", rewritten at run time only when they exist).
            m_strPathFiles = UtilsShare.m_strPathData + m_strInstrument + "\\Waveforms";
            m_strFileCurrentySetup = UtilsShare.m_strPathData + m_strInstrument + "\\CurrentSetup.set";
            Directory.CreateDirectory(m_strPathFiles);

            string strWizardFile = UtilsShare.m_strPathData + m_strInstrument + "\\WizardFile.txt";
            string strBeepFile = UtilsShare.m_strPathData + m_strInstrument + "\\BeepFile.txt";
            if (!File.Exists(strWizardFile))
                File.WriteAllText(strWizardFile, true.ToString());
            if (!File.Exists(strBeepFile))
                File.WriteAllText(strBeepFile, false.ToString());
            m_bWizardStart = bool.Parse(File.ReadAllText(strWizardFile));
            m_bBeepOn = bool.Parse(File.ReadAllText(strBeepFile));

            // A touch screen makes the window full screen and the file explorer use the Windows
            // touch keyboard. The keypad starts on, as the command bar's icon shows.
            m_flagTablet = Tablet.TabletDevices.Count > 0;
            m_flagIsWindowsKeyboardON = m_flagTablet;
            m_bTouchOn = true;
            m_flagIsPopupKeyboardON = true;

            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }
    }
}
