/*
 * Builds the main window's start-up and its bridge to the function generator. Window_Loaded shows
 * a splash screen and wires the event handlers of the channel settings, device settings, trigger
 * and marker popups, and the carrier and modulation panels. It then restores saved settings or
 * loads defaults, sets up the import, explorer, graph and keyboard-hook pieces, and starts a timer
 * and a short worker thread. InitializeAFG opens the instrument, reads its type and firmware
 * strings into a new clsFGDevice, and falls back to a two-channel demo device if any step fails.
 * The remaining methods read carrier values and ranges for the channel in m_eChannel from
 * clsHWInterface and push them into the panel controls' Range, Interval, DefaultValue and Value.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using Microsoft.Win32;
using MouseKeyboardActivityMonitor;
using NationalInstruments.Controls;
using NationalInstruments;
using CommonFunctions;
using System.Security.Cryptography;
using System.Windows.Media.Animation;
using MelleVex;

namespace AFGTouchUI
{
    /// <summary>
    /// Interaction logic for MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Window load procedure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Show(false, true) keeps the splash on top and open until it is closed explicitly
            // near the end of this method, so it covers all the loading below.
            SplashScreen objSplashScreen = new SplashScreen("Resources/Splash.jpg");
            objSplashScreen.Show(false, true);

            // Turns off the WPF press-and-hold gesture on the main grid, so a held touch does not
            // turn into a right-click.
            Stylus.SetIsPressAndHoldEnabled(GridPrimary, false);

            SetParameterMsgBox();
            ExplorerF.PanelSaveVisibility = false;
            PopUpTrigger.FormType = MelleVex.FORM_TYPE_E.TRIGGER_IN;
            PopUpMarker.FormType = MelleVex.FORM_TYPE_E.MARKER_OUT;

            // The counter starts at zero and is incremented before use, so the first channel gets
            // the style name Channel_1_Label, the second Channel_2_Label, and so on.
            int i = 0;
            foreach (CHSettings local_obj in SettingsPanel.m_aCHSettings)
            {
                ++i;
                // For on screen digital keyboard we need identify label channel for fonts
                local_obj.strStyleChannel = "Channel_" + i.ToString() + "_Label";

                // Parameter Channel Settings
                local_obj.B_00.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ViewButtonPopUpMouse);
                // One handler is bound to both the mouse and stylus delegate types, so its
                // event-args parameter must be a common base type of both argument types.
                local_obj.B_00.StylusUp += new StylusEventHandler(ViewButtonPopUpMouse);

                local_obj.B_01.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ViewButtonPopUpMouse);
                local_obj.B_01.StylusUp += new StylusEventHandler(ViewButtonPopUpMouse);

                // The same handler methods serve the matching control on every channel's settings
                // object.
                local_obj.TBD_40.ValueChanged += NoiseLevel_TBD40_ValueChangedEventHandler;
                local_obj.TBD_30.ValueChanged += Vocm_TBD30_ValueChangedEventHandler;
                local_obj.TBD_20.ValueChanged += LoadImpedance_TBD20_ValueChanged;
                local_obj.TBD_11.ValueChanged += InitialDelay_TBD11_ValueChanged;
                local_obj.TBD_31.ValueChanged += OutputHighLimit_TBD31_ValueChanged;
                local_obj.TBD_41.ValueChanged += OutputLowLimit_TBD41_ValueChanged;
                local_obj.TBD_21.ValueChanged += FullScaleCorrection_TBD21_ValueChanged;
            }

            // Each toggle switch raises CheckLeft or CheckRight depending on the position chosen,
            // so the handler is subscribed to both to run on any change.
            SettingsPanel.m_DvcSet.TS_00.CheckLeft += DeviceSettings_RefClock_ValueChangedEventHandler;
            SettingsPanel.m_DvcSet.TS_00.CheckRight += DeviceSettings_RefClock_ValueChangedEventHandler;
            SettingsPanel.m_DvcSet.TS_10.CheckLeft += DeviceSettings_ChCoupling_ValueChangedEventHandler;
            SettingsPanel.m_DvcSet.TS_10.CheckRight += DeviceSettings_ChCoupling_ValueChangedEventHandler;
            SettingsPanel.m_DvcSet.TBD_01.ValueChanged += DeviceSettings_ExtRefClockFreq_ValueChangedEventHandler;

            // Popup
            PopUpTrigger.BtnOK.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(HiddenButtonPopUpMouse);
            // The trigger and marker OK buttons share the same two handlers, so the distinct Name
            // values set next are the only difference between them as senders.
            PopUpTrigger.BtnOK.StylusUp += new StylusEventHandler(HiddenButtonPopUpStylus);
            PopUpTrigger.BtnOK.Name = "BtnOKTrg";

            PopUpMarker.BtnOK.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(HiddenButtonPopUpMouse);
            PopUpMarker.BtnOK.StylusUp += new StylusEventHandler(HiddenButtonPopUpStylus);
            PopUpMarker.BtnOK.Name = "BtnOKMrk";

            // The control images are set up before any handler on these panels is attached.
            Pstandard.InitializeControlImages();
            Pmodulation.InitializeControlImages();

            // Parameter Carrier Settings
            Pmodulation.TS_21.CheckLeft += PreviewToggleSwitchMouseUp_TS21;
            Pmodulation.TS_21.CheckRight += PreviewToggleSwitchMouseUp_TS21;

            Pmodulation.TS_20.CheckLeft += ModulationSource_TS20_ValueChangedEventHandler;
            Pmodulation.TS_20.CheckRight += ModulationSource_TS20_ValueChangedEventHandler;

            // Each numeric control on the carrier panel gets its own handler, unlike the channel
            // settings, where controls of one kind share a handler.
            Pstandard.TBD_00.ValueChanged += Carrier_TBD_00_ValueChangedEventHandler;
            Pstandard.TBD_01.ValueChanged += Carrier_TBD_01_ValueChangedEventHandler;

            Pstandard.TBD_10.ValueChanged += Carrier_TBD_10_ValueChangedEventHandler;
            Pstandard.TBD_11.ValueChanged += Carrier_TBD_11_ValueChangedEventHandler;

            Pstandard.TBD_20.ValueChanged += Carrier_TBD_20_ValueChangedEventHandler;

            Pstandard.TBD_21.ValueChanged += Carrier_TBD_21_ValueChangedEventHandler;
            Pstandard.TBD_22.ValueChanged += Carrier_TBD_22_ValueChangedEventHandler;

            Pmodulation.TBD_00.ValueChanged += Modulation_TBD_00_ValueChangedEventHandler;
            Pmodulation.TBD_01.ValueChanged += Modulation_TBD_01_ValueChangedEventHandler;
            Pmodulation.TBD_10.ValueChanged += Modulation_TBD_10_ValueChangedEventHandler;
            Pmodulation.TBD_11.ValueChanged += Modulation_TBD_11_ValueChangedEventHandler;

            // Trigger
            PopUpTrigger.TBD_00.ValueChanged += PopUpTrigger_TriggerInterval_ValueChangedEventHandler;
            PopUpTrigger.TBD_01.ValueChanged += PopUpTrigger_TriggerThreshold_ValueChangedEventHandler;

            PopUpTrigger.TS_00.CheckLeft += PopUpTrigger_TriggerSlope_ValueChangedEventHandler;
            PopUpTrigger.TS_00.CheckRight += PopUpTrigger_TriggerSlope_ValueChangedEventHandler;

            // Marker
            PopUpMarker.TBD_00.ValueChanged += PopUpMarker_MarkerLevel_ValueChangedEventHandler;
            PopUpMarker.TBD_01.ValueChanged += PopUpMarker_MarkerSkew_ValueChangedEventHandler;

            PopUpMarker.TS_00.CheckLeft += PopUpMarker_MarkerEnable_ValueChangedEventHandler;
            PopUpMarker.TS_00.CheckRight += PopUpMarker_MarkerEnable_ValueChangedEventHandler;

            // Carrier
            Pstandard.L_00.NameContainer = "CarrierPanel";
            // All four carrier labels point back to the carrier panel by name; the same string is
            // assigned to the panel itself a few lines below.
            Pstandard.L_10.NameContainer = "CarrierPanel";
            Pstandard.L_01.NameContainer = "CarrierPanel";
            Pstandard.L_20.NameContainer = "CarrierPanel";

            // LabelMouseButtonUp is also called directly from UpdateOffset with a null event-args
            // value, so it must work without one.
            Pstandard.L_00.PreviewMouseLeftButtonUp += LabelMouseButtonUp;
            Pstandard.L_10.PreviewMouseLeftButtonUp += LabelMouseButtonUp;
            Pstandard.L_01.PreviewMouseLeftButtonUp += LabelMouseButtonUp;
            Pstandard.L_20.PreviewMouseLeftButtonUp += LabelMouseButtonUp;

            Pstandard.Name = "CarrierPanel";
            // The carrier and modulation panels reuse the same selector controls, so each instance
            // is renamed to show which setting it represents on that panel.
            Pstandard.SBRunMode.Name = "RunMode";
            Pstandard.SBStandardWaveform.Name = "CarrierWaveform";

            // The headers start on channel 1.
            LCarrierParameter.Content = "CARRIER - CH1";

            Pmodulation.Name = "ModulationPanel";
            Pmodulation.SBStandardWaveform.Name = "ModulationType";
            Pmodulation.SBRunMode.Name = "ModulationShape";
            Pmodulation.SBTypeSelector.Name = "BurstModeType";

            LModulationParameter.Content = "MODULATION - CH1";

            // The two panels go into m_objectPanel in this order, and the array is then handed to
            // SlideParameter after CreateDictionary has run.
            m_objectPanel[0] = Pstandard;
            m_objectPanel[1] = Pmodulation;

            CreateDictionary();
            SlideParameter.LoadElement = m_objectPanel;

            // Set before the saved settings are loaded, so the loading step already has a channel
            // settings object to work with.
            ChannelSettings = SettingsPanel.m_aCHSettings[(int)m_eChannel];

            if (m_bDemoMode)
            {
                // In demo mode a modal notice is shown before any settings are loaded, and
                // ShowDialog blocks here until it is closed. The dialog result does not change
                // what happens next.
                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();

                SetParameterMsgBox();
                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "DEMO MODE", CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);

                if ((bool)msgBoxWPF.ShowDialog() == true)
                {
                    // Ok Pressed
                }
            }
            // A saved current-setup file restores the previous state; without one, the channels
            // are loaded through LoadChannels(true).
            if (File.Exists(m_strFileCurrentySetup))
            {
                OpenSettings(m_strFileCurrentySetup);
            }
            else
            {
                LoadChannels(true);
            }

            // Picked again from m_eChannel after the settings have been loaded, so it matches
            // whatever channel is current at that point.
            ChannelSettings = SettingsPanel.m_aCHSettings[(int)m_eChannel];

            SetLegend();

            LoadToolsScroll();

            // objFGDevice is created on both the hardware and demo paths of InitializeAFG, so a
            // null value here means InitializeAFG has not run, and the import list and summary are
            // skipped.
            if (objFGDevice != null)
            {
                ImportPanel.SetChannel = (int)m_eChannel;
                ImportPanel.SetPath = m_strPathFiles;
                ImportPanel.LoadImportWaves(m_strPathFiles, m_iMaxSample);

                CreateSummary();
            }

            ExplorerF.ImportWavesPath = m_strPathFiles;
            // The file explorer starts with the all-files filter in the same folder that the
            // import panel uses.
            ExplorerF.SelectFormat("*.*");       // Select default format
            ExplorerF.DirectPath(m_strPathFiles);// Select Directory

            // The splash closes with a 1 ms fade, which is effectively immediate, once settings,
            // legend and tools are loaded.
            objSplashScreen.Close(TimeSpan.FromMilliseconds(1));

            // Set State OnScreen Keyboard
            SetStateOnScreenKeyboardTextBoxDouble(m_flagIsPopupKeyboardON);

            // Initialized Mouse-Keyboard Hook for OnScreen Keyboard
            if (m_objKeyboardHookManager == null)
            {
                // The hook is created only once, thanks to the null check. Its key events arrive
                // as Windows Forms KeyEventArgs and not as WPF events.
                m_objKeyboardHookManager = new KeyboardHookListener(new MouseKeyboardActivityMonitor.WinApi.AppHooker());
                m_objKeyboardHookManager.Enabled = true;

                m_objKeyboardHookManager.KeyDown += new System.Windows.Forms.KeyEventHandler(M_objKeyboardHookManager_KeyDown);
                m_objKeyboardHookManager.KeyUp += new System.Windows.Forms.KeyEventHandler(M_objKeyboardHookManager_KeyUp);
            }

            // Layout is resized before the graphs are loaded and before the all-in-one graph view
            // is applied.
            ResizeObject();

            if (objFGDevice != null)
            {
                LoadGraph(true);
            }

            if (CBAllChannelGraph.IsChecked == true)
            {
                AllInOneGraphs();
            }

            // The loaded flag is set only here, after every step above, and it is copied to both
            // panels.
            m_bFinishLoaded = true;
            Pstandard.LoadedApplication = m_bFinishLoaded;
            Pmodulation.LoadedApplication = m_bFinishLoaded;

            m_dispatcherTimerHour.Start();

            // The worker thread only marshals back to the UI thread through Dispatcher.Invoke.
            // That call waits until the UI thread is free, so StartWizard runs after Window_Loaded
            // has returned.
            Thread objWorkThread = new Thread(new ThreadStart(WorkThreadFunction));
            objWorkThread.Start();
        }

        /// <summary>
        /// Runs on the thread started at the end of Window_Loaded and ends as soon as the invoked
        /// action has finished.
        /// </summary>
        public void WorkThreadFunction()
        {
            try
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (m_bWizardStart == true)
                    {
                        StartWizard();
                    }
                }));
            }
            catch (Exception objException)
            {
                // Dispatcher.Invoke rethrows exceptions raised inside the action, including those
                // from StartWizard, so any failure is only written to the console and the thread
                // ends.
                Console.WriteLine(objException.Message);
            }
        }
        /// <summary>
        /// Function to initialize all channels and obtain Bit Depth and Sample Rate.
        /// Also initializes all the class with the Bit Depth, Sample Rate and number of channels.
        /// </summary>
        public MelleVex.RETURN_CODE_E InitializeAFG(Boolean fFast = false)
        {
            // Starts as failure and becomes RETURN_OK only when init, the instrument type query,
            // the firmware release read and the firmware timestamp read have all been done and
            // each checked call has succeeded.
            MelleVex.RETURN_CODE_E eRetCode = MelleVex.RETURN_CODE_E.RETURN_NOT_OK;

            if (clsHWInterface.FunctionGeneratorInit() == MelleVex.RETURN_CODE_E.RETURN_OK)
            {
                // Fills in the firmware model, the effective channel count, the sample rate and
                // the resolution in a single call.
                clsHWInterface.GetInstrumentType(out m_eFirmwareModel, out m_u8NumberOfEffectiveChannels, out m_eInstrumentSampleRate, out m_eInstrumentResolution);

                m_ui16NumbChannels = m_u8NumberOfEffectiveChannels;

                // The capacity of 100 is passed as the buffer size. The same builder is then
                // reused for the timestamp read.
                StringBuilder objStringBuilder = new StringBuilder(100);

                if (clsHWInterface.GetFirmwareRelease(m_eChannel, objStringBuilder, Convert.ToUInt32(objStringBuilder.Capacity)) == MelleVex.RETURN_CODE_E.RETURN_OK)
                {
                    // The device model is created only after the firmware release has been read,
                    // and it is sized to the reported channel count.
                    objFGDevice = new clsFGDevice(m_ui16NumbChannels);

                    objFGDevice.FirmwareRelease = objStringBuilder.ToString();
                    if (clsHWInterface.GetFirmwareTimeStamp(m_eChannel, objStringBuilder, Convert.ToUInt32(objStringBuilder.Capacity)) == MelleVex.RETURN_CODE_E.RETURN_OK)
                    {
                        objFGDevice.FirmwareTimeStamp = objStringBuilder.ToString();
                        eRetCode = MelleVex.RETURN_CODE_E.RETURN_OK;
                    }
                    else
                    {
                        eRetCode = MelleVex.RETURN_CODE_E.RETURN_NOT_OK;
                    }
                }
                else
                {
                    eRetCode = MelleVex.RETURN_CODE_E.RETURN_NOT_OK;
                }
            }
            else
            {
                eRetCode = MelleVex.RETURN_CODE_E.RETURN_NOT_OK;
            }

            // Any failure above, including a failed timestamp read after the device was built,
            // replaces objFGDevice with a new two-channel device. The firmware strings read
            // earlier are lost.
            if (eRetCode == MelleVex.RETURN_CODE_E.RETURN_NOT_OK)
            {
                m_ui16NumbChannels = 2;
                objFGDevice = new clsFGDevice(m_ui16NumbChannels);

                // m_bDemoMode and the Demo Mode release string are set only if the driver accepts
                // demo mode. Either way the method still returns RETURN_NOT_OK.
                if (clsHWInterface.SetDemoMode(m_ui16NumbChannels) == MelleVex.RETURN_CODE_E.RETURN_OK)
                {
                    objFGDevice.FirmwareRelease = "Demo Mode";

                    m_bDemoMode = true;
                }
            }

            // The device is marked initialized on every path, whether a real instrument was found,
            // demo mode was entered, or both failed.
            objFGDevice.IsInitalized = true;

            m_fInitialized = true;

            // These three ranges are read once here and kept for the later control updates.
            GetInputTriggerThresholdRange(); // Get trigger threshold range once and use control value update elsewhere
            GetTriggerTimerIntervalRange();  // Get trigger internal timer once and use control value update elsewhere
            GetExternalClockRateRange();     // Get external clock rate once and use control value update elsewhere

            return eRetCode;
        }


        #region Must be in CB

        /// <summary>
        /// Reads the carrier amplitude back from the instrument. It does nothing while settings are
        /// loading, before initialization, or when the shape is noise, because noise has its own
        /// level range.
        /// </summary>
        private void UpdateAmplitude()
        {
            double dAmplitude = 0;

            if (m_fInitialized == true && m_bIsLoading == false)
            {
                if (m_eShape != MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
                {
                    // The range is refreshed before the value is written, so the read-back value
                    // is compared against the current limits.
                    if (clsHWInterface.GetCarrierAmplitude(m_eChannel, out dAmplitude) == MelleVex.RETURN_CODE_E.RETURN_OK)
                    {
                        // If necessary, change the control limits and increment values
                        GetCarrierAmplitudeRange();

                        // In high/low format the fields hold levels: the amplitude goes to the
                        // model, and UpdateOffset, which runs next, refills both fields from it.
                        if (Pstandard.L_00.AlternateFormat)
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Amplitude = dAmplitude;
                        else
                            Pstandard.TBD_00.Value = dAmplitude;
                    }
                    else
                    {
                        // On a failed read the field is reset to 0 and a modal error box blocks
                        // until it is closed.
                        Pstandard.TBD_00.Value = 0;

                        msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();

                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "GetCarrierAmplitude failed!", CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);

                        if ((bool)msgBoxWPF.ShowDialog() == true)
                        {
                            // Ok Pressed
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of UpdateAmplitude for the offset, with the same initialized and not-loading
        /// guard but without a shape check.
        /// </summary>
        private void UpdateOffset()
        {
            double dOffset = 0;

            if (m_fInitialized == true && m_bIsLoading == false)
            {
                if (clsHWInterface.GetCarrierOffset(m_eChannel, out dOffset) == MelleVex.RETURN_CODE_E.RETURN_OK)
                {
                    // If necessary, change the control limits and increment values
                    GetCarrierOffsetRange();

                    if (Pstandard.L_00.AlternateFormat)
                    {
                        // The read-back pair is stored, and the label tap's refill shows it as
                        // levels (the handlers take the pair from the model meanwhile).
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Offset = dOffset;
                        // A direct call with a null event-args value, which reuses the label-tap
                        // path to refill the fields.
                        LabelMouseButtonUp(Pstandard.L_00, null);
                    }
                    else
                    {
                        Pstandard.TBD_10.Value = dOffset;
                    }
                }
                else
                {
                    // On a failed read the offset field is reset to 0 and a blocking error box is
                    // shown.
                    Pstandard.TBD_10.Value = 0;

                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();

                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "GetCarrierOffset failed!", CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);

                    if ((bool)msgBoxWPF.ShowDialog() == true)
                    {
                        // Ok Pressed
                    }
                }
            }
        }

        /// <summary>
        /// This function gets the possible ranges for the carrier parameters and updates values on the UI accordingly.
        /// </summary>
        private void GetCarrierAmplitudeRange()
        {
            // dMin and dMax hold the raw hardware limits. The dmVpp values are what actually reach
            // the control.
            double dMin = 0, dMax = 0, dInc = 0;
            double dmVppmax = 0, dmVppmin = 0, dmVppinc = 0, dmVppDefault = 0;

            // For noise, the hardware range is a percentage level that clsUtility converts to
            // voltage, and the default is 0. For other shapes the default is half the maximum; for
            // example, a maximum of 10 gives a default of 5.
            if (m_eShape == MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
            {
                clsHWInterface.GetCarrierNoiseLevelRange(m_eChannel, out dMin, out dMax, out dInc);
                dmVppmin = clsUtility.NoiseLevelPercentageToVoltage(dMin);
                dmVppmax = clsUtility.NoiseLevelPercentageToVoltage(dMax);
                dmVppinc = clsUtility.NoiseLevelPercentageToVoltage(dInc);

                dmVppDefault = 0;
            }
            else
            {
                clsHWInterface.GetCarrierAmplitudeRange(m_eChannel, out dMin, out dMax, out dInc);
                dmVppDefault = dMax / 2;
                dmVppmin = dMin;
                dmVppmax = dMax;
                dmVppinc = dInc;
            }

            // In the alternate format the default becomes half of the channel's TBD_31 value; for
            // example, a TBD_31 of 8 gives 4. The range and interval still come from the dmVpp
            // values.
            bool fHighZ = Pstandard.L_00.AlternateFormat;
            if (fHighZ)
            {
                dMin = SettingsPanel.m_aCHSettings[(int)m_eChannel].TBD_41.Value;       // Scaling High Impedance
                dMax = SettingsPanel.m_aCHSettings[(int)m_eChannel].TBD_31.Value;       // Scaling High Impedance

                dmVppDefault = dMax / 2;
            }

            Pstandard.TBD_00.Range = new Range<double>(dmVppmin, dmVppmax);
            Pstandard.TBD_00.Interval = dmVppinc;
            Pstandard.TBD_00.DefaultValue = dmVppDefault;
        }

        /// <summary>
        /// Sets the carrier offset control's range, step and default from the hardware.
        /// </summary>
        private void GetCarrierOffsetRange()
        {
            double dMinVolts = 0, dMaxVolts = 0, dIncVolts = 0;

            clsHWInterface.GetCarrierOffsetRange(m_eChannel, out dMinVolts, out dMaxVolts, out dIncVolts);

            bool fHighZ = Pstandard.L_10.AlternateFormat;
            // This checks the L_10 label, whereas the amplitude range checks L_00. In the
            // alternate format the limits become the channel's TBD_41 and TBD_31 values, and the
            // step stays as the hardware reports it. The default is half the maximum; for example,
            // limits of -5 and 5 give 2.5.
            if (fHighZ)
            {
                dMinVolts = SettingsPanel.m_aCHSettings[(int)m_eChannel].TBD_41.Value;      // Scaling High Impedance
                dMaxVolts = SettingsPanel.m_aCHSettings[(int)m_eChannel].TBD_31.Value;      // Scaling High Impedance
            }

            Pstandard.TBD_10.Range = new Range<double>(dMinVolts, dMaxVolts);
            Pstandard.TBD_10.Interval = dIncVolts;
            Pstandard.TBD_10.DefaultValue = (dMaxVolts / 2);
        }

        private void GetCarrierFrequencyRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            clsHWInterface.GetCarrierFrequencyRange(m_eChannel, out dMin, out dMax, out dInc);

            // In frequency format the control shows hertz with a fixed default of 1000000;
            // otherwise it shows period.
            bool fFrequency = Pstandard.L_01.AlternateFormat;
            if (fFrequency == false)
            {
                Pstandard.TBD_01.Range = new Range<double>(dMin, dMax);
                Pstandard.TBD_01.Interval = dInc;
                Pstandard.TBD_01.DefaultValue = 1000000;
                return;
            }

            // Period Range
            double dPeriodMin = 1 / dMax;
            // The period limits are the reciprocals of the frequency limits, swapped; for example,
            // a 20 MHz maximum frequency gives a 50 ns minimum period.
            double dPeriodMax = 1 / dMin;
            // The step is the current period divided by 16384, with a floor of 1 ps. For example,
            // 1 MHz gives 1 µs / 16384, or about 61 ps.
            double dPeriodInc = 1 / objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency / 16384;
            if (dPeriodInc < 1e-12) dPeriodInc = 1e-12;
            Pstandard.TBD_01.Range = new Range<double>(dPeriodMin, dPeriodMax);
            Pstandard.TBD_01.Interval = dPeriodInc;
            Pstandard.TBD_01.DefaultValue = 1 / objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency;
        }

        /// <summary>
        /// Sets the phase control's range and step in degrees, with a default of 0.
        /// </summary>
        private void GetCarrierPhaseRange()
        {
            double dMinDegrees = 0, dMaxDegrees = 0, dIncDegrees = 0;

            clsHWInterface.GetCarrierPhaseRange(m_eChannel, out dMinDegrees, out dMaxDegrees, out dIncDegrees);

            Pstandard.TBD_11.Range = new Range<double>(dMinDegrees, dMaxDegrees);
            Pstandard.TBD_11.Interval = dIncDegrees;
            Pstandard.TBD_11.DefaultValue = 0.0;
        }

        /// <summary>
        /// Sets the pulse leading-edge control from the hardware range, with a fixed default.
        /// </summary>
        private void GetCarrierLeadingEdgeRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            clsHWInterface.GetCarrierLeadingEdgeRange(m_eChannel, out dMin, out dMax, out dInc);
            Pstandard.TBD_21.Range = new Range<double>(dMin, dMax);
            Pstandard.TBD_21.Interval = dInc;
            Pstandard.TBD_21.DefaultValue = 15.385e-9;
        }

        /// <summary>
        /// Same as the leading edge, for the trailing-edge control.
        /// </summary>
        private void GetCarrierTrailingEdgeRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            clsHWInterface.GetCarrierTrailingEdgeRange(m_eChannel, out dMin, out dMax, out dInc);
            Pstandard.TBD_22.Range = new Range<double>(dMin, dMax);
            Pstandard.TBD_22.Interval = dInc;
            Pstandard.TBD_22.DefaultValue = 15.385e-9;
        }

        private void GetCarrierDutyCycleRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;
            double dPMin = 0, dPMax = 0, dPInc = 0;

            // The hardware gives duty cycle as a fraction, and the percent view scales it by 100;
            // for example, 0.01 to 0.99 becomes 1 to 99 with a default of 50.
            clsHWInterface.GetCarrierDutyCycleRange(m_eChannel, out dMin, out dMax, out dInc);

            bool fDutyCycle = Pstandard.L_20.AlternateFormat;
            if (fDutyCycle == false)
            {
                Pstandard.TBD_20.Range = new Range<double>(dMin * 100, dMax * 100);
                Pstandard.TBD_20.Interval = dInc * 100;
                Pstandard.TBD_20.DefaultValue = 50;
                return;
            }

            // Pulse Width Range
            dPMin = 1 / objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency * dMin;
            dPMax = 1 / objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency * dMax;
            dPInc = 1 / objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency / 65536; 

            Pstandard.TBD_20.Range = new Range<double>(dPMin, dPMax);
            Pstandard.TBD_20.Interval = dPInc;
            Pstandard.TBD_20.DefaultValue = 1 / objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency * 0.5;
        }

        /// <summary>
        /// Writes to the same TBD_20 control as the duty cycle, so the value held by the control
        /// depends on which of the two ran last.
        /// </summary>
        private void GetCarrierSymmetryRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            clsHWInterface.GetCarrierSymmetryRange(m_eChannel, out dMin, out dMax, out dInc);
            
            Pstandard.TBD_20.Range = new Range<double>(dMin * 100, dMax * 100);// Use Custom Range Percentage
            Pstandard.TBD_20.Interval = dInc * 100;
            Pstandard.TBD_20.DefaultValue = 50;
        }

        /// <summary>
        /// Writes to the same TBD_11 control as the phase range. For pulses, GetCarrierRanges calls
        /// this after the phase range, so the lead delay limits are the ones that stay.
        /// </summary>
        private void GetLeadPulseDelayRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            clsHWInterface.GetCarrierLeadPulseDelayRange(m_eChannel, out dMin, out dMax, out dInc);
            
            Pstandard.TBD_11.Range = new Range<double>(dMin, dMax);
            Pstandard.TBD_11.Interval = dInc;
            Pstandard.TBD_11.DefaultValue = 0;
        }

        /// <summary>
        /// For the four modulation types listed, the range that depends on the carrier is reloaded
        /// first. Then that control's value-changed handler runs directly with null sender and
        /// arguments. Any other modulation type leaves everything unchanged.
        /// </summary>
        public void UpdateRangeCarrier()
        {
            switch ((int)m_eModulationType)
            {
                case (int)MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY:
                    GetModulationFMDeviationRange();
                    Modulation_TBD_01_ValueChangedEventHandler(null, null);
                    break;
                case (int)MelleVex.MODULATION_TYPE_E.MODULATION_FSK:
                    GetModulationFSKHopFrequencyRange();
                    Modulation_TBD_01_ValueChangedEventHandler(null, null);
                    break;
                case (int)MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                    GetModulationPWMDeviationRange();
                    Modulation_TBD_01_ValueChangedEventHandler(null, null);
                    break;
                case (int)MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP:
                    GetModulationSweepStopFrequencyRange();
                    Modulation_TBD_10_ValueChangedEventHandler(null, null);
                break;
            }
        }

        /// <summary>
        /// The sender is ignored; every carrier change triggers the same refresh.
        /// </summary>
        private void CarrierParameterChanged(object sender)
        {
            UpdateRangeCarrier();
        }

        /// <summary>
        /// This function gets the possible ranges for all the Carrier Channel parameters.
        /// </summary>
        private MelleVex.RETURN_CODE_E GetCarrierRanges()
        {
            // Stays RETURN_OK unless the arbitrary-file parse below returns something else.
            MelleVex.RETURN_CODE_E eRetCode = MelleVex.RETURN_CODE_E.RETURN_OK;

            GetCarrierAmplitudeRange();
            GetCarrierOffsetRange();
            GetCarrierFrequencyRange();

            GetMarkerLevelRange();
            GetMarkerSkewRange();

            // In sweep mode the phase range is not read.
            if (m_eGenerationMode != MelleVex.GENERATION_MODE_E.SWEEP)
            {
                GetCarrierPhaseRange();
            }

            // Extra Range
            ChannelSettings.GetCarrierZeroRange();
            ChannelSettings.GetCarrierVocmRange();
            ChannelSettings.GetCarrierInitialDelayRange();
            ChannelSettings.GetCarrierLoadImpedanceRange();
            ChannelSettings.GetCarrierOutputHighLimitRange();
            ChannelSettings.GetCarrierOutputLowLimitRange();
            ChannelSettings.GetCarrierNoiseLevelRange();

            // The shape is copied into the channel model before the shape-specific ranges are
            // read.
            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Shape = m_eShape;

            switch (m_eShape)
            {
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_RAMP:
                    GetCarrierSymmetryRange();
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_PULSE:
                    GetCarrierLeadingEdgeRange();
                    GetCarrierTrailingEdgeRange();
                    GetCarrierDutyCycleRange();
                    GetLeadPulseDelayRange();
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY:
                    // The arbitrary file is parsed again only while output is not running and a
                    // file name is set.
                    if ((m_bIsRunning == false) && (m_strFileArbitraryShape.Length > 0)) // If RUN is INACTIVE
                        eRetCode = ArbitraryFileParse(m_strFileArbitraryShape, MelleVex.FILE_TYPE_E.ARB_CARRIER);
                    break;

                // These shapes add no range of their own beyond the common ones read above.
                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL:
                    // Same Offset Voltages
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY:
                    // Same Amplitude Voltages
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE:
                    // Same Amplitude Voltages
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN:
                    // Same Amplitude Voltages
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE:
                    // Same Amplitude Voltages
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ:
                    // Same Amplitude Voltages
                    break;

                case MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_NOISE:
                    // Same Amplitude Voltages
                    break;
            }

            return eRetCode;
        }

        /// <summary>
        /// This function gets the possible AM Modulation Amplitude for the Channel.
        /// </summary>
        private void GetModulationAMAmplitudeRange()
        {
            // The AM depth arrives as a fraction and is shown in percent; for example, 0 to 1
            // becomes 0 to 100 with a default of 50.
            double dMin = 0, dMax = 0, dInc = 0;

            clsHWInterface.GetModulationAMAmplitudeRange(m_eChannel, out dMin, out dMax, out dInc);
            
            Pmodulation.TBD_01.Range = new Range<double>(dMin * 100, dMax * 100);
            Pmodulation.TBD_01.Interval = dInc * 100;
            Pmodulation.TBD_01.DefaultValue = 50;
        }

        /// <summary>
        /// This function gets the possible (real) Frequency Modulation parameters for the Channel.
        /// </summary>
        private void GetModulationFrequencyRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            clsHWInterface.GetModulationFrequencyRange(m_eChannel, out dMin, out dMax, out dInc);

            // Sweep fills TBD_01 with a period range, burst fills TBD_00 with a cycle count, and
            // every other type fills TBD_00 with a frequency range and a default of 10000.
            if (m_eModulationType == MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP)
            {
                // Period Range and increment estimation
                double dPeriodMin = 1 / dMax;
                double dPeriodMax = 1 / dMin;
                // The span is split into 1 << 25 steps, which is 33554432. For example, 1 Hz to 1
                // MHz gives periods from 1 µs to 1 s with a step of about 29.8 ns, and the default
                // is the shortest period.
                double dPeriodInc = (dPeriodMax - dPeriodMin) / (1 << 25);
                Pmodulation.TBD_01.Range = new Range<double>(dPeriodMin, dPeriodMax);
                Pmodulation.TBD_01.Interval = dPeriodInc;
                Pmodulation.TBD_01.DefaultValue = dPeriodMin;
            }
            else if ( m_eModulationType == MelleVex.MODULATION_TYPE_E.MODULATION_BURST)
            {
                // specifics for burst mode 
                // Ncycles=N
                Pmodulation.TBD_00.Range = new Range<double>(1, (double)UInt32.MaxValue);
                Pmodulation.TBD_00.Interval = 1;
                Pmodulation.TBD_00.DefaultValue = 5;
            }

            else
            {
                Pmodulation.TBD_00.Range = new Range<double>(dMin, dMax);
                Pmodulation.TBD_00.Interval = dInc;
                Pmodulation.TBD_00.DefaultValue = 10000;
            }
        }
        
        /// <summary>
        /// This function gets the possible (real) Frequency Shift Keying (FSK) Hop Frequency parameters for the Channel.
        /// </summary>
        private void GetModulationFSKHopFrequencyRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            // Fills the FSK hop frequency control from the hardware range, with a default of
            // 1000000.
            clsHWInterface.GetModulationFSKHopFrequencyRange(m_eChannel, out dMin, out dMax, out dInc);

            Pmodulation.TBD_01.Range = new Range<double>(dMin, dMax);
            Pmodulation.TBD_01.Interval = dInc;
            Pmodulation.TBD_01.DefaultValue = 1000000;
        }

        /// <summary>
        /// This function gets the possible (real) Sweep Fall Time parameters for the Channel.
        /// </summary>
        private void GetModulationSweepFallTimeRange()
        {
            double dMin = 0, dMax = 0, dInc = 0;

            // Fills the sweep fall time control from the hardware range, with a default of 0.
            clsHWInterface.GetModulationSweepFallTimeRange(m_eChannel, out dMin, out dMax, out dInc);

            Pmodulation.TBD_10.Range = new Range<double>(dMin, dMax);
            Pmodulation.TBD_10.Interval = dInc;
            Pmodulation.TBD_10.DefaultValue = 0;
        }
        #endregion
    }
}
