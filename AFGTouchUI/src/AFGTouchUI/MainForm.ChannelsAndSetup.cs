using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CCLibrary;
using CommonFunctions;
using CustomControlLibrary;
using MelleVex;

namespace AFGTouchUI
{
    /// <summary>
    /// The methods the other parts of MainForm call and no file defined: setup file, channel
    /// loading and switching, panels, legend, summary, preview graphs, keyboards, wizard start and
    /// the mini-window.
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Pages of the all-channels view, one per channel: a Grid holding every channel's graph,
        /// layer i being channel i.
        /// </summary>
        private object[] m_aGridAllInOne;

        #region Message box
        /// <summary>
        /// Styles msgBoxWPF as ExplorerFile does its own: borderless, two thirds of the window wide
        /// and half of it high, centred on the screen.
        /// </summary>
        private void SetParameterMsgBox()
        {
            // Window_Loaded calls this before any box has been created.
            if (msgBoxWPF == null)
            {
                msgBoxWPF = new MessageBoxWnd();
            }
            msgBoxWPF.Background = Brushes.Transparent;
            msgBoxWPF.AllowsTransparency = true;
            msgBoxWPF.BorderBrush = Brushes.Transparent;
            msgBoxWPF.BorderThickness = new Thickness(0);
            msgBoxWPF.WindowState = WindowState.Normal;
            msgBoxWPF.WindowStyle = WindowStyle.None;
            msgBoxWPF.Width = (ActualWidth / 3) * 2;
            msgBoxWPF.Height = ActualHeight / 2;
            msgBoxWPF.ResizeMode = ResizeMode.NoResize;
            msgBoxWPF.SetFontSize = (m_dFontSizeLabelCmdBar * 1.3);
            msgBoxWPF.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        #endregion

        #region Setup file (.set)
        /// <summary>
        /// Loads a setup file into the channel model, then into the instrument and the panels. A
        /// file that cannot be read, or that was saved for another number of channels, leaves the
        /// model as it was.
        /// </summary>
        private void OpenSettings(string strFileName)
        {
            clsFGDevice objSetup = null;
            string strError = "";
            try
            {
                objSetup = clsFGDevice.ReadSetupFile(strFileName);
            }
            catch (Exception objException)
            {
                strError = objException.Message;
            }

            if (objSetup != null && objSetup.ListFGChannel.Count == m_ui16NumbChannels)
            {
                // The device identity (firmware, initialization) stays the one read from the
                // instrument; only the settings come from the file.
                objFGDevice.ListFGChannel = objSetup.ListFGChannel;
                objFGDevice.AreChannelCoupled = objSetup.AreChannelCoupled;
                objFGDevice.IsRefClockExternal = objSetup.IsRefClockExternal;
                objFGDevice.ExtRefClockFreq = objSetup.ExtRefClockFreq;
            }
            else
            {
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "The setup file\n" + strFileName + "\ncannot be loaded for this instrument.\n" + strError,
                                   MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                msgBoxWPF.ShowDialog();
            }

            LoadChannels(false);
            SetLegend();

            // During start-up Window_Loaded draws the graphs itself once the layout is known.
            if (m_bFinishLoaded)
            {
                LoadGraph(true);
                if (CBAllChannelGraph.IsChecked == true)
                {
                    AllInOneGraphs();
                }
            }
        }

        /// <summary>
        /// Writes the channel model to a setup file, creating its folder when missing.
        /// </summary>
        private void SaveSettings(string strFileName)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strFileName));
                clsFGDevice.WriteSetupFile(strFileName, objFGDevice);
            }
            catch (Exception objException)
            {
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "The setup file\n" + strFileName + "\ncannot be saved.\n" + objException.Message,
                                   MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                msgBoxWPF.ShowDialog();
            }
        }

        #endregion

        #region Channels
        /// <summary>
        /// Sends every channel of the model to the instrument and fills its settings panel, then
        /// loads the current channel into the carrier and modulation panels. With bDefault the model
        /// is first put back to its factory values.
        /// </summary>
        private void LoadChannels(bool bDefault)
        {
            if (bDefault)
            {
                for (int i = 0; i < m_ui16NumbChannels; i++)
                {
                    objFGDevice.ListFGChannel[i].FGChannelCarrier.Initialize();
                    objFGDevice.ListFGChannel[i].FGChannelModulation.Initialize();
                    objFGDevice.ListFGChannel[i].FGChannelTrigger.Initialize();
                    objFGDevice.ListFGChannel[i].GenerationMode = GENERATION_MODE_E.CONTINUOUS;
                    objFGDevice.ListFGChannel[i].IsEnable = true;
                }
                objFGDevice.AreChannelCoupled = false;
                objFGDevice.IsRefClockExternal = false;
                objFGDevice.ExtRefClockFreq = 10;
            }

            // The instrument refuses channel coupling while it generates, so the output stops.
            if (m_bIsRunning)
            {
                clsHWInterface.FunctionGeneratorStop();
                m_bIsRunning = false;
                SetButtonRun();
            }

            bool bWasLoading = m_bIsLoading;
            m_bIsLoading = true;

            // Device-wide settings
            RETURN_CODE_E eRes = clsHWInterface.SetReferenceClock(objFGDevice.IsRefClockExternal, objFGDevice.ExtRefClockFreq);
            eRes |= clsHWInterface.SetChannelsCoupled(objFGDevice.AreChannelCoupled);
            if (eRes != RETURN_CODE_E.RETURN_OK)
            {
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.DRIVER_ERROR, "Loading the device settings failed!" + clsUtility.GetErrorDescription(),
                                   MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                msgBoxWPF.ShowDialog();
            }

            SettingsPanel.m_DvcSet.TS_00.SelectButton = objFGDevice.IsRefClockExternal ? 0 : 1;
            SettingsPanel.m_DvcSet.TS_10.SelectButton = objFGDevice.AreChannelCoupled ? 0 : 1;
            SettingsPanel.m_DvcSet.TBD_01.Value = objFGDevice.ExtRefClockFreq;

            // The settings handlers act on m_eChannel and ChannelSettings, so both point at the
            // channel being filled while its values are set.
            CHANNEL_E eCurrentChannel = m_eChannel;
            for (int i = 0; i < m_ui16NumbChannels; i++)
            {
                m_eChannel = (CHANNEL_E)i;
                ChannelSettings = SettingsPanel.m_aCHSettings[i];
                SendChannelToInstrument(i);

                clsFGChannelCarrier objCarrier = objFGDevice.ListFGChannel[i].FGChannelCarrier;
                // A range that moves a field's value raises the field's handler, which stores the
                // moved value in the model (the fields start at 0, below the load and gain ranges),
                // so the model's values are read before the ranges are set.
                double[] adValue = { objCarrier.InitialDelay, objCarrier.LoadImpedance, objCarrier.FullScaleCorrection, objCarrier.Vocm,
                                     objCarrier.OutputHighLimit, clsUtility.NoiseLevelPercentageToVoltage(objCarrier.NoiseLevel), objCarrier.OutputLowLimit };
                ChannelSettings.GetCarrierZeroRange();
                ChannelSettings.GetCarrierVocmRange();
                ChannelSettings.GetCarrierInitialDelayRange();
                ChannelSettings.GetCarrierLoadImpedanceRange();
                ChannelSettings.GetCarrierOutputHighLimitRange();
                ChannelSettings.GetCarrierOutputLowLimitRange();
                ChannelSettings.GetCarrierNoiseLevelRange();

                ChannelSettings.TBD_11.Value = adValue[0];
                ChannelSettings.TBD_20.Value = adValue[1];
                ChannelSettings.TBD_21.Value = adValue[2];
                ChannelSettings.TBD_30.Value = adValue[3];
                ChannelSettings.TBD_31.Value = adValue[4];
                ChannelSettings.TBD_40.Value = adValue[5];
                ChannelSettings.TBD_41.Value = adValue[6];
                ChannelSettings.DisableControls(m_bIsRunning);
            }
            m_eChannel = eCurrentChannel;

            for (int i = 0; i < m_ui16NumbChannels; i++)
            {
                SetStyleChannelButton(i);
            }

            m_bIsLoading = bWasLoading;

            SwitchChannels((int)m_eChannel, false, false);
        }

        /// <summary>
        /// Sends one channel of the model to the instrument, with the unit conversions the value
        /// handlers use (percent to fraction, volts to percent of the 2 V scale). A refusal is
        /// reported once for the channel.
        /// </summary>
        private void SendChannelToInstrument(int iCh)
        {
            CHANNEL_E eCh = (CHANNEL_E)iCh;
            clsFGChannel objChannel = objFGDevice.ListFGChannel[iCh];
            clsFGChannelCarrier objCarrier = objChannel.FGChannelCarrier;
            clsFGChannelModulation objModulation = objChannel.FGChannelModulation;
            clsFGChannelTrigger objTrigger = objChannel.FGChannelTrigger;

            // Modulation and sweep run as continuous generation, burst as no modulation: the same
            // mapping as RunMode_SelectionChanged and ModulationType_SelectionChanged.
            GENERATION_MODE_E eRunMode = objChannel.GenerationMode;
            if (eRunMode == GENERATION_MODE_E.MODULATION || eRunMode == GENERATION_MODE_E.SWEEP)
            {
                eRunMode = GENERATION_MODE_E.CONTINUOUS;
            }
            MODULATION_TYPE_E eModulationType = objModulation.ModulationType;
            if (eModulationType == MODULATION_TYPE_E.MODULATION_BURST)
            {
                eModulationType = MODULATION_TYPE_E.MODULATION_NONE;
            }
            // Noise is made as a DC level plus the noise level, as in m_cbShape_SelectionChanged.
            WAVEFORM_SHAPE_E eShape = objCarrier.Shape;
            double dNoiseLevel = objCarrier.NoiseLevel;
            if (eShape == WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
            {
                eShape = WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL;
                dNoiseLevel = objCarrier.NoiseLevelAsCarrier;
            }
            // A one-cycle burst sends a count of 1, as Modulation_TBD_00_ValueChangedEventHandler.
            uint u32Burst = objModulation.BurstCount;
            if (objModulation.BurstType == BURST_TYPE_E.ONE_CYCLE)
            {
                u32Burst = 1;
            }

            RETURN_CODE_E eRes = clsHWInterface.SetRunMode(eCh, eRunMode, u32Burst);
            eRes |= clsHWInterface.SetCarrierShape(eCh, eShape);
            eRes |= clsHWInterface.SetCarrierOutputHighLimit(eCh, clsUtility.VoltageToPercentageConversion(objCarrier.OutputHighLimit, 2.0));
            eRes |= clsHWInterface.SetCarrierOutputLowLimit(eCh, clsUtility.VoltageToPercentageConversion(objCarrier.OutputLowLimit, 2.0));
            eRes |= clsHWInterface.SetCarrierLoadImpedance(eCh, objCarrier.LoadImpedance);
            eRes |= clsHWInterface.SetCarrierVocm(eCh, objCarrier.Vocm);
            eRes |= clsHWInterface.SetCarrierAmplitude(eCh, objCarrier.Amplitude);
            eRes |= clsHWInterface.SetCarrierOffset(eCh, objCarrier.Offset);
            // In sweep the carrier frequency is the sweep start frequency.
            if (objChannel.GenerationMode == GENERATION_MODE_E.SWEEP)
            {
                eRes |= clsHWInterface.SetCarrierFrequency(eCh, objCarrier.StartSweepFrequency);
            }
            else
            {
                eRes |= clsHWInterface.SetCarrierFrequency(eCh, objCarrier.Frequency);
            }
            eRes |= clsHWInterface.SetCarrierPhase(eCh, objCarrier.Phase);
            eRes |= clsHWInterface.SetCarrierDutyCycle(eCh, Math.Round(objCarrier.DutyCycle / 100, 3));
            eRes |= clsHWInterface.SetCarrierSymmetry(eCh, objCarrier.Symmetry);
            eRes |= clsHWInterface.SetCarrierLeadingEdge(eCh, objCarrier.LeadingEdge);
            eRes |= clsHWInterface.SetCarrierTrailingEdge(eCh, objCarrier.TrailingEdge);
            eRes |= clsHWInterface.SetCarrierLeadPulseDelay(eCh, objCarrier.PulseDelay);
            eRes |= clsHWInterface.SetCarrierNoiseLevel(eCh, dNoiseLevel);
            eRes |= clsHWInterface.SetCarrierInitialDelay(eCh, objCarrier.InitialDelay);
            eRes |= clsHWInterface.SetFullScaleCorrectionGain(eCh, objCarrier.FullScaleCorrection);
            if (objCarrier.Shape == WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY && objCarrier.SamplesArbitrary != null)
            {
                eRes |= clsHWInterface.SetCarrierWaveformArbitrary(eCh, objCarrier.SamplesArbitrary, (uint)objCarrier.SamplesArbitrary.Length);
            }

            eRes |= clsHWInterface.SetModulationType(eCh, eModulationType);
            if (objModulation.ModulationShape == MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_ARBITRARY)
            {
                if (objModulation.SamplesModulArbitrary != null)
                {
                    eRes |= clsHWInterface.SetModulationWaveformArbitrary(eCh, objModulation.SamplesModulArbitrary, (uint)objModulation.SamplesModulArbitrary.Length);
                }
            }
            else
            {
                eRes |= clsHWInterface.SetModulationShape(eCh, objModulation.ModulationShape);
            }
            // In sweep the modulation frequency is the inverse of the sweep period, as in
            // Modulation_TBD_01_ValueChangedEventHandler.
            if (objModulation.ModulationType == MODULATION_TYPE_E.MODULATION_SWEEP)
            {
                eRes |= clsHWInterface.SetModulationFrequency(eCh, 1 / objModulation.SweepPeriod);
            }
            else
            {
                eRes |= clsHWInterface.SetModulationFrequency(eCh, objModulation.ModulationFrequency);
            }
            eRes |= clsHWInterface.SetModulationAMAmplitude(eCh, objModulation.AMAmplitude / 100.0);
            eRes |= clsHWInterface.SetModulationFMDeviation(eCh, objModulation.FMDeviation);
            eRes |= clsHWInterface.SetModulationPMDeviation(eCh, objModulation.PMDeviation);
            eRes |= clsHWInterface.SetModulationPWMDeviation(eCh, objModulation.PWMDeviation / 100.0);
            eRes |= clsHWInterface.SetModulationFSKHopFrequency(eCh, objModulation.FSKHopFrequency);
            eRes |= clsHWInterface.SetModulationPSKHopPhase(eCh, objModulation.PSKHopPhase);
            eRes |= clsHWInterface.SetModulationSweepMode(eCh, objModulation.SweepMode);
            eRes |= clsHWInterface.SetModulationSweepRiseTime(eCh, objModulation.SweepRiseTime);
            eRes |= clsHWInterface.SetModulationSweepFallTime(eCh, objModulation.SweepReturnTime);
            eRes |= clsHWInterface.SetModulationSweepStopFrequency(eCh, objCarrier.StopSweepFrequency);
            eRes |= clsHWInterface.SetModulationSweepStepNumber(eCh, objModulation.SweepStepNumber);
            eRes |= clsHWInterface.EnableModulationSweepTrigger(eCh, objModulation.EnableSweepTrigger);
            if (objModulation.SweepMode == SWEEP_MODE_E.SWEEP_USER_DEFINED && objModulation.SamplesSweepArbitrary != null)
            {
                eRes |= clsHWInterface.SetModulationSweepUserDefinedProfile(eCh, objModulation.SamplesSweepArbitrary, (uint)objModulation.SamplesSweepArbitrary.Length);
            }

            eRes |= clsHWInterface.SetTriggerSource(eCh, objTrigger.TriggerSource);
            eRes |= clsHWInterface.SetTriggerSlope(eCh, objTrigger.TriggerSlope);
            eRes |= clsHWInterface.SetTriggerTimerInterval(eCh, objTrigger.TriggerInterval);
            eRes |= clsHWInterface.SetTriggerInputThreshold(objTrigger.TriggerThreshold);
            eRes |= clsHWInterface.SetMarkerLevel(objCarrier.MarkerLevel);
            eRes |= clsHWInterface.SetMarkerSkew(eCh, objCarrier.MarkerSkew);
            eRes |= clsHWInterface.EnableMarker(eCh, objCarrier.IsMarkerEnabled);
            eRes |= clsHWInterface.SetChannelDisabled(eCh, !objChannel.IsEnable);

            if (eRes != RETURN_CODE_E.RETURN_OK)
            {
                msgBoxWPF = new MessageBoxWnd();
                SetParameterMsgBox();
                msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.DRIVER_ERROR, "Loading the settings of CH" + (iCh + 1).ToString() + " failed!" + clsUtility.GetErrorDescription(),
                                   MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                msgBoxWPF.ShowDialog();
            }
        }

        /// <summary>
        /// Makes iChannel the one the panels show: the selections are read back from its model, the
        /// carrier and modulation selectors, the panels and the trigger and marker popups follow.
        /// The two flags go to SetControlPanels.
        /// </summary>
        private void SwitchChannels(int iChannel, bool bLoadGraph, bool bAllGraphs)
        {
            clsFGChannel objChannel = objFGDevice.ListFGChannel[iChannel];

            ChannelSettings = SettingsPanel.m_aCHSettings[iChannel];

            m_eShape = objChannel.FGChannelCarrier.Shape;
            m_eGenerationMode = objChannel.GenerationMode;
            m_eModulationType = objChannel.FGChannelModulation.ModulationType;
            m_eModulationShape = objChannel.FGChannelModulation.ModulationShape;
            m_eSweepMode = objChannel.FGChannelModulation.SweepMode;
            m_eBurstType = objChannel.FGChannelModulation.BurstType;
            m_u32BurstNumber = objChannel.FGChannelModulation.BurstCount;
            if (m_eBurstType == BURST_TYPE_E.ONE_CYCLE)
            {
                m_u32BurstNumber = 1;
            }
            m_strFileArbitraryShape = objChannel.FGChannelCarrier.FileNameArbitrary;
            m_strFileArbitraryModulation = objChannel.FGChannelModulation.ArbitraryModulFileName;
            m_strFileArbitrarySweepProfile = objChannel.FGChannelModulation.ArbitrarySweepFileName;

            bool bWasLoading = m_bIsLoading;
            m_bIsLoading = true;

            SelectSplitButton(Pstandard.SBStandardWaveform, dictWaveformShape.First(kv => kv.Value == m_eShape).Key);
            // The run-mode selector has one burst cell ("03"); the burst type picks the variant.
            if (m_eModulationType == MODULATION_TYPE_E.MODULATION_BURST)
            {
                SelectSplitButton(Pstandard.SBRunMode, "03");
                Pmodulation.SBTypeSelector.Name = "BurstModeType";
            }
            else
            {
                SelectSplitButton(Pstandard.SBRunMode, dictRunMode.First(kv => kv.Value == m_eGenerationMode).Key);
                Pmodulation.SBTypeSelector.Name = "SweepModeType";
            }
            // The wizard's last step puts the two selectors back to these cells. btnWizard keeps
            // them itself; the wizard started at load finds them here.
            m_iWizard_SBRunMode_RowPreviousSelected = Pstandard.SBRunMode.GetRowCellSelected;
            m_iWizard_SBRunMode_ColumnPreviousSelected = Pstandard.SBRunMode.GetColumnCellSelected;
            m_iWizard_SBStandardWaveform_RowPreviousSelected = Pstandard.SBStandardWaveform.GetRowCellSelected;
            m_iWizard_SBStandardWaveform_ColumnPreviousSelected = Pstandard.SBStandardWaveform.GetColumnCellSelected;
            // The tab knows the burst by the mode of its selector cell; the other burst modes
            // would leave the previous channel's tab text.
            UpdateLabelTab((m_eModulationType == MODULATION_TYPE_E.MODULATION_BURST) ? GENERATION_MODE_E.BURST_TRIGGERED : m_eGenerationMode);
            SetLabelCyclesBurst();

            CHANNEL_E eChannel = (CHANNEL_E)iChannel;
            clsFGChannelTrigger objTrigger = objChannel.FGChannelTrigger;
            PopUpTrigger.LoadControls(eChannel, objFGDevice.AreChannelCoupled);
            PopUpTrigger.SetSelectedTriggerItem(objTrigger.TriggerSource);
            PopUpTrigger.TBD_00.Value = objTrigger.TriggerInterval;
            PopUpTrigger.TBD_01.Value = objTrigger.TriggerThreshold;
            PopUpTrigger.TS_00.SelectButton = (objTrigger.TriggerSlope == TRIGGER_SLOPE_E.TRIGGER_SLOPE_POSITIVE) ? 0 : 1;

            PopUpMarker.LoadControls(eChannel, objFGDevice.AreChannelCoupled);
            PopUpMarker.TBD_00.Value = objChannel.FGChannelCarrier.MarkerLevel;
            PopUpMarker.TBD_01.Value = objChannel.FGChannelCarrier.MarkerSkew;
            PopUpMarker.TS_00.SelectButton = objChannel.FGChannelCarrier.IsMarkerEnabled ? 0 : 1;

            m_bIsLoading = bWasLoading;

            SetControlPanels(bLoadGraph, bAllGraphs);
        }

        private void SelectSplitButton(SplitButton_Ver2 sbSplitButton, string strKey)
        {
            // The dictionary keys are the row and column digits of the selector cell.
            sbSplitButton.SetPrimaryImageByCode(int.Parse(strKey.Substring(0, 1)), int.Parse(strKey.Substring(1, 1)));
        }

        /// <summary>
        /// Hands the selected carrier shape, run mode and modulation to the instrument (only what
        /// differs from the model, through the selection handlers), then to the two panels, their
        /// ranges and their values. bLoadGraph also redraws the preview, every channel's when
        /// bAllGraphs is set.
        /// </summary>
        private void SetControlPanels(bool bLoadGraph, bool bAllGraphs)
        {
            clsFGChannel objChannel = objFGDevice.ListFGChannel[(int)m_eChannel];
            clsFGChannelCarrier objCarrier = objChannel.FGChannelCarrier;
            clsFGChannelModulation objModulation = objChannel.FGChannelModulation;

            // A burst runs in the generation mode its burst type asks for.
            if (m_eModulationType == MODULATION_TYPE_E.MODULATION_BURST)
            {
                SetGenerationModeFromBurstType();
            }
            // The handlers store in the model what the instrument accepted.
            if (m_eShape != objCarrier.Shape)
            {
                m_cbShape_SelectionChanged(null, null);
                // The panel writes its values below without the handlers, so the level the noise
                // field shows is sent here (noise is a DC level plus this level).
                if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
                {
                    clsHWInterface.SetCarrierNoiseLevel(m_eChannel, objCarrier.NoiseLevelAsCarrier);
                }
            }
            uint u32Burst = (m_eBurstType == BURST_TYPE_E.ONE_CYCLE) ? 1 : objModulation.BurstCount;
            if (m_eGenerationMode != objChannel.GenerationMode || u32Burst != m_u32BurstNumber)
            {
                m_u32BurstNumber = u32Burst;
                RunMode_SelectionChanged(null, null);
                // In sweep the carrier frequency is the start frequency and the modulation
                // frequency the inverse of the sweep period, so the new mode's values are sent,
                // as SendChannelToInstrument sends them.
                clsHWInterface.SetCarrierFrequency(m_eChannel, (m_eGenerationMode == GENERATION_MODE_E.SWEEP) ? objCarrier.StartSweepFrequency : objCarrier.Frequency);
                clsHWInterface.SetModulationFrequency(m_eChannel, (m_eGenerationMode == GENERATION_MODE_E.SWEEP) ? 1 / objModulation.SweepPeriod : objModulation.ModulationFrequency);
            }
            if (m_eModulationType != objModulation.ModulationType)
            {
                ModulationType_SelectionChanged(null, null);
            }
            if (m_eModulationShape != objModulation.ModulationShape)
            {
                ModulationShapeChanged(objModulation.ModulationShape);
            }
            if (m_eSweepMode != objModulation.SweepMode)
            {
                SweepMode_SelectionChanged(null, null);
            }
            if (objFGDevice.AreChannelCoupled)
            {
                objFGDevice.CoupleChannels();
            }

            bool bWasLoading = m_bIsLoading;
            m_bIsLoading = true;

            foreach (PanelStandardParameter objPanel in new PanelStandardParameter[] { Pstandard, Pmodulation })
            {
                objPanel.CarrierShape = m_eShape;
                objPanel.RunMode = m_eGenerationMode;
                objPanel.ModulationType = m_eModulationType;
                objPanel.ModulationShape = m_eModulationShape;
                objPanel.SweepMode = m_eSweepMode;
                objPanel.BurstType = m_eBurstType;
                objPanel.CoupleChannels(m_eChannel, objFGDevice.AreChannelCoupled);
                // A pulse or ramp on any channel keeps the extra parameter rows.
                objPanel.m_bPulseLoaded = objFGDevice.ListFGChannel.Any(ch => ch.FGChannelCarrier.Shape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE);
                objPanel.m_bRampLoaded = objFGDevice.ListFGChannel.Any(ch => ch.FGChannelCarrier.Shape == WAVEFORM_SHAPE_E.WAVEFORM_RAMP);
                objPanel.UpdateGUI();
            }
            Pstandard.LoadCarrierControls(m_eShape, m_eModulationType);
            Pmodulation.LoadModulationControls(m_eModulationType, m_eShape);

            GetCarrierRanges();
            ModulationParameterChanged(this);

            // Carrier values, in the format each label shows
            if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
            {
                Pstandard.TBD_00.Value = clsUtility.NoiseLevelPercentageToVoltage(objCarrier.NoiseLevelAsCarrier);
                Pstandard.TBD_10.Value = objCarrier.Offset;
            }
            else if (Pstandard.L_00.AlternateFormat)
            {
                double dHighLevel = 0, dLowLevel = 0;
                clsUtility.AmplitudeToHighLowLevel(m_eShape, objCarrier.Amplitude, objCarrier.Offset, objCarrier.Vocm, out dHighLevel, out dLowLevel);
                Pstandard.TBD_00.Value = dHighLevel;
                Pstandard.TBD_10.Value = dLowLevel;
            }
            else
            {
                Pstandard.TBD_00.Value = objCarrier.Amplitude;
                Pstandard.TBD_10.Value = objCarrier.Offset;
            }

            if (m_eGenerationMode == GENERATION_MODE_E.SWEEP)
            {
                Pstandard.TBD_01.Value = objCarrier.StartSweepFrequency;
                Pstandard.TBD_11.Value = objCarrier.StopSweepFrequency;
            }
            else
            {
                Pstandard.TBD_01.Value = Pstandard.L_01.AlternateFormat ? 1 / objCarrier.Frequency : objCarrier.Frequency;
                Pstandard.TBD_11.Value = (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE) ? objCarrier.PulseDelay : objCarrier.Phase;
            }

            if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
            {
                // Width is the duty cycle's share of the period.
                Pstandard.TBD_20.Value = Pstandard.L_20.AlternateFormat ? objCarrier.DutyCycle / 100 / objCarrier.Frequency : objCarrier.DutyCycle;
            }
            else if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_RAMP)
            {
                Pstandard.TBD_20.Value = objCarrier.Symmetry * 100;
            }
            Pstandard.TBD_21.Value = objCarrier.LeadingEdge;
            Pstandard.TBD_22.Value = objCarrier.TrailingEdge;

            // Modulation values: the fields change meaning with the modulation type.
            switch (m_eModulationType)
            {
                case MODULATION_TYPE_E.MODULATION_AMPLITUDE:
                    Pmodulation.TBD_00.Value = objModulation.ModulationFrequency;
                    Pmodulation.TBD_01.Value = objModulation.AMAmplitude;
                    break;
                case MODULATION_TYPE_E.MODULATION_FREQUENCY:
                    Pmodulation.TBD_00.Value = objModulation.ModulationFrequency;
                    Pmodulation.TBD_01.Value = objModulation.FMDeviation;
                    break;
                case MODULATION_TYPE_E.MODULATION_PHASE:
                    Pmodulation.TBD_00.Value = objModulation.ModulationFrequency;
                    Pmodulation.TBD_01.Value = objModulation.PMDeviation;
                    break;
                case MODULATION_TYPE_E.MODULATION_FSK:
                    Pmodulation.TBD_00.Value = objModulation.ModulationFrequency;
                    Pmodulation.TBD_01.Value = objModulation.FSKHopFrequency;
                    break;
                case MODULATION_TYPE_E.MODULATION_PSK:
                    Pmodulation.TBD_00.Value = objModulation.ModulationFrequency;
                    Pmodulation.TBD_01.Value = objModulation.PSKHopPhase;
                    break;
                case MODULATION_TYPE_E.MODULATION_PWM:
                    Pmodulation.TBD_00.Value = objModulation.ModulationFrequency;
                    Pmodulation.TBD_01.Value = objModulation.PWMDeviation;
                    break;
                case MODULATION_TYPE_E.MODULATION_SWEEP:
                    Pmodulation.TBD_00.Value = objModulation.SweepRiseTime;
                    Pmodulation.TBD_01.Value = objModulation.SweepHoldTime;
                    Pmodulation.TBD_10.Value = objModulation.SweepReturnTime;
                    Pmodulation.TBD_11.Value = objModulation.SweepStepNumber;
                    Pmodulation.TS_21.SelectButton = objModulation.EnableSweepTrigger ? 1 : 0;
                    break;
                case MODULATION_TYPE_E.MODULATION_BURST:
                    Pmodulation.TBD_00.Value = objModulation.BurstCount;
                    break;
            }
            Pstandard.EnableDisableControls(m_bIsRunning);

            m_bIsLoading = bWasLoading;

            if (bLoadGraph)
            {
                LoadGraph(bAllGraphs);
                if (bAllGraphs && CBAllChannelGraph.IsChecked == true)
                {
                    AllInOneGraphs();
                }
            }
        }

        /// <summary>
        /// Puts back the selector whose arbitrary choice opened the file explorer, when the explorer
        /// closes without a file: the selection returns to what the model holds.
        /// </summary>
        private void ResetParameterSplitButton()
        {
            if (m_flagOpenFile)
            {
                m_flagOpenFile = false;
                clsFGChannel objChannel = objFGDevice.ListFGChannel[(int)m_eChannel];

                if (eArbFileType == FILE_TYPE_E.ARB_CARRIER)
                {
                    // SetPanelSelectionButtons has already put a PWM modulated channel to continuous
                    // and no modulation, which the next SetControlPanels would send.
                    m_eGenerationMode = objChannel.GenerationMode;
                    m_eModulationType = objChannel.FGChannelModulation.ModulationType;
                    m_eShape = objChannel.FGChannelCarrier.Shape;
                    SelectSplitButton(Pstandard.SBStandardWaveform, dictWaveformShape.First(kv => kv.Value == m_eShape).Key);
                }
                else if (eArbFileType == FILE_TYPE_E.ARB_MODULATION)
                {
                    m_eModulationShape = objChannel.FGChannelModulation.ModulationShape;
                    Pmodulation.ModulationShape = m_eModulationShape;
                    SelectSplitButton(Pmodulation.SBRunMode, dictModulationWaveformShape.First(kv => kv.Value == m_eModulationShape).Key);
                }
                else if (eArbFileType == FILE_TYPE_E.ARB_SWEEP)
                {
                    m_eSweepMode = objChannel.FGChannelModulation.SweepMode;
                    Pmodulation.SweepMode = m_eSweepMode;
                    SelectSplitButton(Pmodulation.SBTypeSelector, dictSweepMode.First(kv => kv.Value == m_eSweepMode).Key);
                }
            }
        }

        /// <summary>
        /// Puts every channel back to its factory settings, in the instrument and on screen.
        /// </summary>
        private void DefaultSettings()
        {
            LoadChannels(true);

            LoadGraph(true);
            if (CBAllChannelGraph.IsChecked == true)
            {
                AllInOneGraphs();
            }
            SetLegend();
        }
        #endregion

        #region Channel buttons
        /// <summary>
        /// Restyles the buttons of the newly and the previously selected channels. bMoveSliders also
        /// brings the graph and settings sliders to the new channel, which a channel button does not
        /// do by itself.
        /// </summary>
        private void ChButtonSwap(int iNewChannel, int iPrevChannel, bool bMoveSliders)
        {
            SetStyleChannelButton(iPrevChannel);
            SetStyleChannelButton(iNewChannel);

            if (bMoveSliders)
            {
                SettingsPanel.SlideSettings.ObjectIndex = iNewChannel;
                SlideGraph.ObjectIndex = iNewChannel;
                ScrollLegend.ScrollToHorizontalOffset(SlideGraph.GetOffsetScroll);
            }
        }

        /// <summary>
        /// A channel button pressed again on the selected channel switches that channel's output on
        /// or off; on another channel it moves the selection there.
        /// </summary>
        private void CHButtonSwapEnableDisable(bool bMoveSliders)
        {
            if (m_eChannel == m_ePrevChannel)
            {
                clsFGChannel objChannel = objFGDevice.ListFGChannel[(int)m_eChannel];
                if (clsHWInterface.SetChannelDisabled(m_eChannel, objChannel.IsEnable) == RETURN_CODE_E.RETURN_OK)
                {
                    objChannel.IsEnable = !objChannel.IsEnable;
                }
                else
                {
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.DRIVER_ERROR, "SetChannelDisabled failed!" + clsUtility.GetErrorDescription(),
                                       MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    msgBoxWPF.ShowDialog();
                }
                SetStyleChannelButton((int)m_eChannel);
            }
            else
            {
                ChButtonSwap((int)m_eChannel, (int)m_ePrevChannel, bMoveSliders);
            }
        }

        /// <summary>
        /// The selected channel's button has a red border and red text, the others none and white
        /// text; the icon and the text show whether the output is on.
        /// </summary>
        private void SetStyleChannelButton(int iCh)
        {
            bool bEnable = objFGDevice.ListFGChannel[iCh].IsEnable;
            string strImage = "ImagesChannels\\IconChannelsCH" + (iCh + 1).ToString() + (bEnable ? "_" + (iCh + 1).ToString() : "_Disabled") + ".png";
            string strLabel = bEnable ? "ON" : "OFF";

            if (iCh == (int)m_eChannel)
            {
                ChangeStyleChannel(iCh, Brushes.Red, 3, strImage, Brushes.Red, strLabel);
            }
            else
            {
                ChangeStyleChannel(iCh, Brushes.Transparent, 0, strImage, Brushes.White, strLabel);
            }
        }

        private void ChangeStyleChannel(int iCh, Brush brushBorder, double dBorderThickness, string strImage, Brush brushLabel, string strLabel)
        {
            IconButton ibChannel = CmdB.ibCh1;
            switch (iCh)
            {
                case 1: ibChannel = CmdB.ibCh2; break;
                case 2: ibChannel = CmdB.ibCh3; break;
                case 3: ibChannel = CmdB.ibCh4; break;
            }

            ibChannel.SetBorderBtnColor = brushBorder;
            ibChannel.SetBorderBtnThickness = dBorderThickness;
            ibChannel.LoadImageButton = strImage;
            ibChannel.SetForegroundLabel = brushLabel;
            ibChannel.SetLabel = strLabel;
        }

        /// <summary>
        /// The run button shows Stop on red while the output runs, Play on green otherwise; the
        /// channels' delay fields are locked while it runs.
        /// </summary>
        private void SetButtonRun()
        {
            for (int i = 0; i < m_ui16NumbChannels; i++)
            {
                SettingsPanel.m_aCHSettings[i].DisableControls(m_bIsRunning);
            }
            if (m_bIsRunning)
            {
                CmdB.btnRun.LoadImageButton = "GrayIcons\\Stop_100.png";
                CmdB.btnRun.SetBackgroundButton = Brushes.Red;
            }
            else
            {
                CmdB.btnRun.LoadImageButton = "GrayIcons\\Play_100.png";
                CmdB.btnRun.SetBackgroundButton = Brushes.Green;
            }
        }
        #endregion

        #region Legend, summary, tools
        /// <summary>
        /// Writes the current channel's state into the legend under the graph, with the label
        /// dictionaries built by CreateDictionary.
        /// </summary>
        private void SetLegend()
        {
            clsFGChannel objChannel = objFGDevice.ListFGChannel[(int)m_eChannel];
            clsFGChannelModulation objModulation = objChannel.FGChannelModulation;

            LCurrentCh.Content = "CH" + ((int)m_eChannel + 1).ToString();
            LCurrentCh.Style = (Style)FindResource("Channel_" + ((int)m_eChannel + 1).ToString() + "_Label");
            LCoupled.Content = objFGDevice.AreChannelCoupled ? "COUPLED" : "";

            LWaveform.Content = dictWaveformShapeLabels[objChannel.FGChannelCarrier.Shape];

            // The AM, FM and PM labels end in "by " and take the modulating shape.
            string strModulation = dictModulationTypeLabels[objModulation.ModulationType];
            if (strModulation.EndsWith("by "))
            {
                strModulation += dictModulationWaveformShapeLabels[objModulation.ModulationShape];
            }
            LModType.Content = strModulation;

            string strGenerationMode = dictGenerationModeLabels[objChannel.GenerationMode];
            if (objModulation.ModulationType == MODULATION_TYPE_E.MODULATION_BURST)
            {
                strGenerationMode += " " + dictBurstModeLabels[objModulation.BurstType];
            }
            else if (objModulation.ModulationType == MODULATION_TYPE_E.MODULATION_SWEEP)
            {
                strGenerationMode += " " + dictSweepTypeLabels[objModulation.SweepMode];
            }
            LGenMode.Content = strGenerationMode;

            LOut.Content = objChannel.IsEnable ? "ON" : "OFF";
        }

        /// <summary>
        /// Fills the summary panel with the carrier, modulation and settings of every channel.
        /// </summary>
        private void CreateSummary()
        {
            string[] astrHeaderCarrier = { "Waveform", "Amplitude", "Offset", "Frequency", "Phase", "Duty Cycle", "Symmetry" };
            string[] astrHeaderModulation = { "Run Mode", "Type", "Shape", "Frequency" };
            string[] astrHeaderOther = { "Output", "Load", "Noise Level", "High Limit", "Low Limit", "Trigger" };
            // Column 0 holds the section names.
            int iColumn = astrHeaderCarrier.Length + 1;

            SumLegend.ClearGrid(iColumn);

            for (int i = 0; i < m_ui16NumbChannels; i++)
            {
                clsFGChannel objChannel = objFGDevice.ListFGChannel[i];
                clsFGChannelCarrier objCarrier = objChannel.FGChannelCarrier;
                clsFGChannelModulation objModulation = objChannel.FGChannelModulation;

                string[] astrValueCarrier =
                {
                    dictWaveformShapeLabels[objCarrier.Shape],
                    // A noise carrier's amplitude is its noise level; in sweep the carrier runs
                    // from the start frequency and the modulation frequency is 1 / sweep period,
                    // as SendChannelToInstrument sends them.
                    FormatValue((objCarrier.Shape == WAVEFORM_SHAPE_E.WAVEFORM_NOISE) ? clsUtility.NoiseLevelPercentageToVoltage(objCarrier.NoiseLevelAsCarrier) : objCarrier.Amplitude, "V"),
                    FormatValue(objCarrier.Offset, "V"),
                    FormatValue((objChannel.GenerationMode == GENERATION_MODE_E.SWEEP) ? objCarrier.StartSweepFrequency : objCarrier.Frequency, "Hz"),
                    FormatValue(objCarrier.Phase, "deg"),
                    FormatValue(objCarrier.DutyCycle, "%"),
                    FormatValue(objCarrier.Symmetry * 100, "%")
                };
                string[] astrValueModulation =
                {
                    dictGenerationModeLabels[objChannel.GenerationMode],
                    dictModulationTypeLabels[objModulation.ModulationType].Replace(" by ", ""),
                    dictModulationWaveformShapeLabels[objModulation.ModulationShape],
                    FormatValue((objModulation.ModulationType == MODULATION_TYPE_E.MODULATION_SWEEP) ? 1 / objModulation.SweepPeriod : objModulation.ModulationFrequency, "Hz")
                };
                string[] astrValueOther =
                {
                    objChannel.IsEnable ? "ON" : "OFF",
                    FormatValue(objCarrier.LoadImpedance, "Ω"),
                    FormatValue(clsUtility.NoiseLevelPercentageToVoltage(objCarrier.NoiseLevel), "V"),
                    FormatValue(objCarrier.OutputHighLimit, "V"),
                    FormatValue(objCarrier.OutputLowLimit, "V"),
                    objChannel.FGChannelTrigger.TriggerSource.ToString().Replace("TRIGGER_SOURCE_", "")
                };

                SumLegend.LoadInformation(astrHeaderCarrier, astrValueCarrier, astrHeaderCarrier.Length,
                                          astrHeaderModulation, astrValueModulation, astrHeaderModulation.Length,
                                          astrHeaderOther, astrValueOther, astrHeaderOther.Length, iColumn, i);
            }
        }

        private static string FormatValue(double dValue, string strUnit)
        {
            return String.Format(NationalInstruments.EngineeringFormatInfo.Default, "{0:S3}", dValue) + strUnit;
        }

        /// <summary>
        /// The "more tools" list: save and load a setup file, and the key beep on or off.
        /// </summary>
        private void LoadToolsScroll()
        {
            string[] astrNames = { "Save Setup", "Load Setup", "Beep" };
            string[] astrImages = { "Save_100.png", "OpenFolder_100.png", "Beep_100.png" };
            System.Windows.Controls.Image[] aImages = new System.Windows.Controls.Image[astrNames.Length];

            for (int i = 0; i < astrNames.Length; i++)
            {
                aImages[i] = new System.Windows.Controls.Image();
                aImages[i].Source = new BitmapImage(new Uri("ImagesIconButton\\GrayIcons\\" + astrImages[i], UriKind.Relative));
            }

            // The names are read while the elements are built, so they go first.
            ToolsMore.NameOfImageList = astrNames;
            ToolsMore.ImageList = aImages;
        }

        private void Info_VerticalScrollElements(object sender, RoutedEventArgs e)
        {
            if (IsStylusOver && !m_bTouchOn)
            {
                e.Handled = true;
                return;
            }

            if (e is CommonFunctions.UserControlCustomEventArgs)
            {
                CommonFunctions.UserControlCustomEventArgs eventApp = e as CommonFunctions.UserControlCustomEventArgs;

                switch (eventApp.NameControl)
                {
                    case "Save Setup":
                    case "Load Setup":
                        // The explorer lists only setup files; in save mode it also shows the file
                        // name row. StoryCloseExplorerF_Completed puts both back.
                        ExplorerF.PanelSaveVisibility = (eventApp.NameControl == "Save Setup");
                        ExplorerF.SelectFormat("*.set");
                        ExplorerF.ExtensionEnabled = false;
                        if (ExplorerF.Visibility != Visibility.Visible)
                        {
                            ExplorerF.Visibility = Visibility.Visible;
                            m_Story = (Storyboard)TryFindResource("StoryVisibleExplorerF");
                            m_Story.RepeatBehavior = new RepeatBehavior(1);
                            m_Story.Begin(this, true);
                        }
                        break;

                    case "Beep":
                        m_bBeepOn = !m_bBeepOn;
                        break;
                }

                m_Story = (Storyboard)TryFindResource("StoryHiddenToolsMore");
                m_Story.RepeatBehavior = new RepeatBehavior(1);
                m_Story.Begin(this, true);
            }
        }
        #endregion

        #region Preview graphs
        /// <summary>
        /// The preview graph of one channel. iRunMode (0 sweep, 1 gated burst, 2 PWM on a pulse, 3
        /// any other) and the flag restate what InitPointOfGraph reads from the channel itself.
        /// </summary>
        private object RunModeSelected(int iRunMode, int iCh, bool bNewGraph)
        {
            return InitPointOfGraph(objFGDevice.ListFGChannel[iCh], iCh);
        }

        /// <summary>
        /// Fills listdValueModulation with the modulating wave of the channel's modulation shape,
        /// like CalculateCarrier does for the carrier; an external source draws nothing.
        /// </summary>
        private void CalculateModulation(
             clsFGChannel fgChannel,
             IList<double> listdValueModulation,
             double dModulationAmplitude,
             double dModulationFrequency,
             uint uiCycles,
             double dOffset,
             double dPhase,
             uint uiSamples,
             double dDutyCycles,
             double dLeadingEdge,
             double dTrailingEdge,
             double dSymmetry,
             uint uiDelay,
             double dPulseDelay,
             double dNoiseAmplitude)
        {
            switch (fgChannel.FGChannelModulation.ModulationShape)
            {
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SINE:
                    WaveformGenerator.CreateSineCosine(SignalType.Sine, uiSamples, listdValueModulation, dModulationAmplitude,
                                                       dModulationFrequency, uiCycles, dOffset, dPhase);
                    break;
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SQUARE:
                    WaveformGenerator.CreateWaveformSamples(SignalType.Rectangle, uiSamples, listdValueModulation, dModulationAmplitude, 1.0,
                                                            uiCycles, dOffset, dPhase, 50.0, dLeadingEdge, dTrailingEdge, dSymmetry,
                                                            uiDelay, dPulseDelay, 1.0);
                    break;
                // A ramp rises over half the cycle; the up and down ramps over the whole of it.
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_RAMP:
                    WaveformGenerator.CreateWaveformSamples(SignalType.IncreaseRamp, uiSamples, listdValueModulation, dModulationAmplitude, 1.0,
                                                            uiCycles, dOffset, dPhase, dDutyCycles, dLeadingEdge, dTrailingEdge, 0.5,
                                                            uiDelay, dPulseDelay, 1.0);
                    break;
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_UP_RAMP:
                    WaveformGenerator.CreateWaveformSamples(SignalType.IncreaseRamp, uiSamples, listdValueModulation, dModulationAmplitude, 1.0,
                                                            uiCycles, dOffset, dPhase, dDutyCycles, dLeadingEdge, dTrailingEdge, 1.0,
                                                            uiDelay, dPulseDelay, 1.0);
                    break;
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DOWN_RAMP:
                    WaveformGenerator.CreateWaveformSamples(SignalType.DecreaseRamp, uiSamples, listdValueModulation, dModulationAmplitude, 1.0,
                                                            uiCycles, dOffset, dPhase, dDutyCycles, dLeadingEdge, dTrailingEdge, 0.0,
                                                            uiDelay, dPulseDelay, 1.0);
                    break;
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_NOISE:
                    WaveformGenerator.GenerateGaussianNoise(listdValueModulation, uiSamples, dModulationAmplitude, dOffset);
                    break;
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DC_LEVEL:
                    WaveformGenerator.GenerateDcLevel(listdValueModulation, uiSamples, dModulationAmplitude, dOffset);
                    break;
                case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_ARBITRARY:
                    if (fgChannel.FGChannelModulation.SamplesModulArbitrary != null)
                    {
                        WaveformGenerator.ReadFromFile(listdValueModulation, fgChannel.FGChannelModulation.SamplesModulArbitrary,
                                                       uiSamples, dModulationAmplitude, dOffset, uiCycles, dPhase);
                    }
                    break;
                default:
                    for (int i = 0; i < uiSamples; i++)
                    {
                        listdValueModulation[i] = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills listdFrequencySweep with the sweep profile (rise, hold and return, shaped by the
        /// sweep mode) and listdCarrierSweep with the carrier the sweep runs over.
        /// </summary>
        private void CalculateSweep(
             clsFGChannel fgChannel,
             IList<double> listdFrequencySweep,
             IList<double> listdCarrierSweep,
             double dCarrierAmplitude,
             double dModulationFrequency,
             uint uiCycles,
             double dOffset,
             double dPhase,
             uint uiSamples,
             double dDutyCycles,
             double dLeadingEdge,
             double dTrailingEdge,
             double dSymmetry,
             uint uiDelay,
             double dPulseDelay,
             double dStartFrequency,
             double dStopFrequency)
        {
            clsFGChannelModulation objModulation = fgChannel.FGChannelModulation;
            string strProfile = "Linear";
            switch (objModulation.SweepMode)
            {
                case SWEEP_MODE_E.SWEEP_LOGARITHMIC: strProfile = "Logarithm"; break;
                case SWEEP_MODE_E.SWEEP_STAIRCASE: strProfile = "UpStairs"; break;
                case SWEEP_MODE_E.SWEEP_USER_DEFINED: strProfile = "UserDefined"; break;
            }

            // A user-defined profile without samples draws no profile.
            if (objModulation.SweepMode != SWEEP_MODE_E.SWEEP_USER_DEFINED || objModulation.SamplesSweepArbitrary != null)
            {
                WaveformGenerator.GenerateProfileSweep(strProfile, listdFrequencySweep, uiSamples, dCarrierAmplitude,
                                                       objModulation.SweepRiseTime, objModulation.SweepHoldTime, objModulation.SweepReturnTime,
                                                       objModulation.SweepRiseTime + objModulation.SweepHoldTime + objModulation.SweepReturnTime,
                                                       objModulation.SamplesSweepArbitrary, dStartFrequency, dStopFrequency);
            }

            CalculateCarrier(fgChannel, listdCarrierSweep, dCarrierAmplitude, fgChannel.FGChannelCarrier.Frequency, uiCycles, dOffset, dPhase, uiSamples,
                             dDutyCycles, dLeadingEdge, dTrailingEdge, dSymmetry, uiDelay, dPulseDelay, fgChannel.FGChannelCarrier.NoiseLevelAsCarrier);
        }

        /// <summary>
        /// Loads the graph slider with one page per channel, each showing every channel's wave on a
        /// common scale, the page's own channel on top with its range labels.
        /// </summary>
        private void AllInOneGraphs()
        {
            m_aGridAllInOne = new object[m_ui16NumbChannels];

            for (int iPage = 0; iPage < m_ui16NumbChannels; iPage++)
            {
                m_aGridAllInOne[iPage] = new Grid();
            }
            AllInOneGraphsSingleWaveLoad();

            SlideGraph.LoadElement = m_aGridAllInOne;
        }

        /// <summary>
        /// The current channel changed: every layer of every page is drawn again, since
        /// SetAllInOneRange gave the other layers the old common range in place of their own.
        /// </summary>
        private void AllInOneGraphsSingleWaveLoad()
        {
            for (int iPage = 0; iPage < m_ui16NumbChannels; iPage++)
            {
                Grid gridPage = (Grid)m_aGridAllInOne[iPage];
                gridPage.Children.Clear();
                for (int iCh = 0; iCh < m_ui16NumbChannels; iCh++)
                {
                    gridPage.Children.Add(InitPointOfGraph(objFGDevice.ListFGChannel[iCh], iCh));
                }
                SetAllInOneRange(gridPage, iPage);
            }
        }

        /// <summary>
        /// The burst cycles label shows the current channel's count while that channel runs an
        /// N-cycle or infinite burst, and is hidden otherwise.
        /// </summary>
        private void SetLabelCyclesBurst()
        {
            Visibility cyclesForBurstVisibility = Visibility.Hidden;
            if (objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.ModulationType == MODULATION_TYPE_E.MODULATION_BURST)
            {
                switch (objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.BurstType)
                {
                    case BURST_TYPE_E.N_CYCLES:
                        LCyclesBurst.Content = (objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.BurstCount + " - Cycles").ToUpper();
                        cyclesForBurstVisibility = Visibility.Visible;
                        break;
                    case BURST_TYPE_E.INF_CYCLES:
                        LCyclesBurst.Content = ("∞ - Cycles").ToUpper();
                        cyclesForBurstVisibility = Visibility.Visible;
                        break;
                }
            }
            LCyclesBurst.Visibility = cyclesForBurstVisibility;
        }

        private void SetAllInOneRange(Grid gridPage, int iPage)
        {
            double dMax = Double.MinValue;
            double dMin = Double.MaxValue;
            foreach (GraphLibrary.GraphLabel objGraph in gridPage.Children)
            {
                dMax = Math.Max(dMax, objGraph.GetMaxValue);
                dMin = Math.Min(dMin, objGraph.GetMinValue);
            }

            for (int iCh = 0; iCh < gridPage.Children.Count; iCh++)
            {
                GraphLibrary.GraphLabel objGraph = (GraphLibrary.GraphLabel)gridPage.Children[iCh];
                objGraph.SetMaxMinValue(dMax, dMin);
                // SetMaxMinValue does not redraw: a layer already on screen is drawn again with the
                // common range, one not yet loaded draws itself when it loads.
                if (objGraph.IsLoaded)
                {
                    objGraph.InitializeTrace();
                }
                objGraph.LabelMaxValueContent = Math.Round(dMax, 4).ToString();
                objGraph.LabelMidValueContent = Math.Round((dMax + dMin) / 2, 4).ToString();
                objGraph.LabelMinValueContent = Math.Round(dMin, 4).ToString();
                // Every layer keeps its range labels (the same text on each): a layer without them
                // has a wider plot column, so its wave would not lie on the others' time scale.
                Panel.SetZIndex(objGraph, (iCh == iPage) ? 1 : 0);
            }
        }

        private void CBAllChannelGraph_Checked(object sender, RoutedEventArgs e)
        {
            if (objFGDevice != null)
            {
                AllInOneGraphs();
            }
        }

        private void CBAllChannelGraph_Unchecked(object sender, RoutedEventArgs e)
        {
            if (objFGDevice != null)
            {
                LoadGraph(true);
            }
        }

        private void CBAllChannelGraph_StylusUp(object sender, StylusEventArgs e)
        {
            if (m_bTouchOn)
            {
                CBAllChannelGraph.IsChecked = !(CBAllChannelGraph.IsChecked == true);
            }
            // Handled, so the tap is not promoted to a mouse click that toggles it back.
            e.Handled = true;
        }
        #endregion

        #region Keyboards
        /// <summary>
        /// Places the out-of-range notice under the given field, kept inside the window.
        /// </summary>
        private void SetPositionAdviseMessage(ucHighlightTextBoxDoubleWPF ucTextBox)
        {
            Point ptTextBox = ucTextBox.TranslatePoint(new Point(0, 0), GridPrimary);
            double dLeft = Math.Min(ptTextBox.X, GridPrimary.ActualWidth - AdviseValueOver.Width);
            double dTop = ptTextBox.Y + ucTextBox.ActualHeight;
            if (dTop + AdviseValueOver.Height > GridPrimary.ActualHeight)
            {
                dTop = ptTextBox.Y - AdviseValueOver.Height;
            }

            AdviseValueOver.HorizontalAlignment = HorizontalAlignment.Left;
            AdviseValueOver.VerticalAlignment = VerticalAlignment.Top;
            AdviseValueOver.Margin = new Thickness(Math.Max(dLeft, 0), Math.Max(dTop, 0), 0, 0);
        }

        /// <summary>
        /// With bPopupKeyboard every numeric field opens the on-screen keypad; without it the fields
        /// are edited in place.
        /// </summary>
        private void SetStateOnScreenKeyboardTextBoxDouble(bool bPopupKeyboard)
        {
            List<ucHighlightTextBoxDoubleWPF> listTextBox = new List<ucHighlightTextBoxDoubleWPF>
            {
                Pstandard.TBD_00, Pstandard.TBD_01, Pstandard.TBD_10, Pstandard.TBD_11, Pstandard.TBD_20, Pstandard.TBD_21, Pstandard.TBD_22,
                Pmodulation.TBD_00, Pmodulation.TBD_01, Pmodulation.TBD_10, Pmodulation.TBD_11, Pmodulation.TBD_20, Pmodulation.TBD_21, Pmodulation.TBD_22,
                PopUpTrigger.TBD_00, PopUpTrigger.TBD_01, PopUpMarker.TBD_00, PopUpMarker.TBD_01,
                SettingsPanel.m_DvcSet.TBD_01, SettingsPanel.m_DvcSet.TBD_11, SettingsPanel.m_DvcSet.TBD_20, SettingsPanel.m_DvcSet.TBD_21
            };
            foreach (CHSettings objSettings in SettingsPanel.m_aCHSettings)
            {
                listTextBox.AddRange(new ucHighlightTextBoxDoubleWPF[] { objSettings.TBD_10, objSettings.TBD_11, objSettings.TBD_20, objSettings.TBD_21,
                                                                          objSettings.TBD_30, objSettings.TBD_31, objSettings.TBD_40, objSettings.TBD_41 });
            }

            foreach (ucHighlightTextBoxDoubleWPF ucTextBox in listTextBox)
            {
                ucTextBox.StateOnScreenKeyboard = bPopupKeyboard;
            }
        }

        /// <summary>
        /// The on-screen keypad reports its value: "Open" while the knob turns, "AssignValue" from
        /// the unit and preset keys, "Close" from OK, Enter and Exit (which closes the keypad), and
        /// "BeepButton" from the other keys.
        /// </summary>
        private void Info_EnterButtonKeyboard(object sender, RoutedEventArgs e)
        {
            if (e is CommonFunctions.UserControlCustomEventArgs)
            {
                CommonFunctions.UserControlCustomEventArgs eventApp = e as CommonFunctions.UserControlCustomEventArgs;

                if (eventApp.Mode == "BeepButton")
                {
                    if (m_bBeepOn)
                    {
                        System.Media.SystemSounds.Beep.Play();
                    }
                    return;
                }

                m_ucTxtDouble.Value = eventApp.Value;

                if (eventApp.Mode == "Close")
                {
                    PanelHidden(false, false, false, true);
                }

                // A value written through the keypad raises no "UpdateGraph_" notice of its own.
                if (m_bHourStarted)
                {
                    LoadGraph(false);
                }
            }
        }

        /// <summary>
        /// Starts the Windows touch keyboard, when the system has one.
        /// </summary>
        private void ShowWindowsKeyboard()
        {
            string strTabTip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "microsoft shared", "ink", "TabTip.exe");
            if (File.Exists(strTabTip))
            {
                Process.Start(new ProcessStartInfo(strTabTip) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// Closes the Windows touch keyboard by sending its window the system close command.
        /// </summary>
        private void CloseWindowsKeyboard()
        {
            IntPtr ptrKeyboard = clsSystemInterface.FindWindow("IPTip_Main_Window", null);
            if (ptrKeyboard != IntPtr.Zero)
            {
                clsSystemInterface.PostMessage(ptrKeyboard, clsSystemInterface.WM_SYSCOMMAND, clsSystemInterface.SC_CLOSE, 0);
            }
        }
        #endregion

        #region Selectors and popups
        /// <summary>
        /// A split button's own face opens its matrix; a cell chosen in the matrix goes to
        /// SetPanelSelectionButtons and on to the instrument, unless it first needs a file from
        /// the explorer (Info_ExplorerFile finishes it then).
        /// </summary>
        private void Info_SplitButton_Ver2Pressed(object sender, RoutedEventArgs e)
        {
            if (IsStylusOver && !m_bTouchOn)
            {
                e.Handled = true;
                return;
            }

            if (e is CommonFunctions.UserControlCustomEventArgs)
            {
                CommonFunctions.UserControlCustomEventArgs eventApp = e as CommonFunctions.UserControlCustomEventArgs;
                SplitButton_Ver2 sbSplitButton = eventApp.UCObject as SplitButton_Ver2;

                if (eventApp.NameControl == "MouseClick" || eventApp.NameControl == "StylusUp")
                {
                    // The press on the selector must not also count as a slide of the panel below.
                    m_bSBElementSelected = true;
                    m_sbv2FingerSelected = sbSplitButton;
                    sbSplitButton.OpenPopUpSplitButton();
                }
                else if (eventApp.NameControl == "")
                {
                    string strKey = sbSplitButton.GetRowCellSelected.ToString() + sbSplitButton.GetColumnCellSelected.ToString();
                    SetPanelSelectionButtons(((FrameworkElement)eventApp.UCParent).Name, sbSplitButton.Name, strKey);

                    if (!m_flagOpenFile)
                    {
                        SetControlPanels(true, false);
                        SetLegend();
                    }
                }
            }
        }

        /// <summary>
        /// The trigger source picker: its buttons are in the order of TRIGGER_SOURCE_E.
        /// </summary>
        private void Info_ThreeStateButton(object sender, RoutedEventArgs e)
        {
            if (e is CommonFunctions.UserControlCustomEventArgs)
            {
                CommonFunctions.UserControlCustomEventArgs eventApp = e as CommonFunctions.UserControlCustomEventArgs;
                if (eventApp.UCObject is ThreeStateButton)
                {
                    PopUpTrigger_TriggerType_ValueChangedEventHandler((eventApp.UCObject as ThreeStateButton).SelectButton);
                }
            }
        }

        private void SetTrueSlideGraph_SlideParameter()
        {
            SlideGraph.IsEnabled = true;
            SlideParameter.IsEnabled = true;
        }

        private void SetFalseSlideGraph_SlideParameter()
        {
            SlideGraph.IsEnabled = false;
            SlideParameter.IsEnabled = false;
        }
        #endregion

        #region Wizard
        /// <summary>
        /// Step 1 of the guided tour: the hand slides over the parameter panel; the timer flips to
        /// the modulation page half way and StorySliderMove_Completed brings the carrier back and
        /// moves on.
        /// </summary>
        private void StartWizard()
        {
            bool bHideImportPanel = false, bHideSettingsPanel = false, bHideSummary = false, bHideKeyboard = false;
            VisibilityPanel(ref bHideImportPanel, ref bHideSettingsPanel, ref bHideSummary, ref bHideKeyboard);
            ChangeLabelParameter(0);

            m_bWizardBegan = true;
            m_iWizardActualState = 1;
            m_iState1Step = 0;

            Grid_Wizard_Primary.Visibility = Visibility.Visible;
            DisableInteractive.Visibility = Visibility.Visible;
            Grid_Wizard_SliderTouchHand.Visibility = Visibility.Visible;
            Grid_Wizard_ChangeParameterTouchHand.Visibility = Visibility.Hidden;
            CBNote.Visibility = Visibility.Hidden;

            BtnWizard.Content = "Next";
            TxtNote.Text = "You can slide the parameter panel to change from carrier to modulation.";
            Grid_Wizard_Note.HorizontalAlignment = HorizontalAlignment.Center;
            Grid_Wizard_Note.VerticalAlignment = VerticalAlignment.Center;
            Grid_Wizard_Note.Margin = new Thickness(0);
            Grid_Wizard_Note.Opacity = 1.0;
            Grid_Wizard_Note.Visibility = Visibility.Visible;

            dispTimerWizardSlider.Interval = new TimeSpan(0, 0, 0, 2, 0);
            dispTimerWizardSlider.Start();
            StoryMoveSliderMoveTouchHand.Begin(this, true);
        }

        /// <summary>
        /// The tour's selectors show its own choice while the instrument keeps running what the
        /// model holds: the panels follow the selection, the state goes back to the model.
        /// </summary>
        private void SetTemporaryVisualForWizard(GENERATION_MODE_E eGenerationMode)
        {
            foreach (PanelStandardParameter objPanel in new PanelStandardParameter[] { Pstandard, Pmodulation })
            {
                objPanel.CarrierShape = m_eShape;
                objPanel.RunMode = m_eGenerationMode;
                objPanel.ModulationType = m_eModulationType;
            }
            Pstandard.LoadCarrierControls(m_eShape, m_eModulationType);
            Pmodulation.LoadModulationControls(m_eModulationType, m_eShape);

            clsFGChannel objChannel = objFGDevice.ListFGChannel[(int)m_eChannel];
            // The callers pass the first channel's mode; the state is the current channel's.
            m_eGenerationMode = objChannel.GenerationMode;
            m_eShape = objChannel.FGChannelCarrier.Shape;
            m_eModulationType = objChannel.FGChannelModulation.ModulationType;
        }
        #endregion

        #region Timers and mini-window
        /// <summary>
        /// The clock in the corner; its first tick also lets numeric edits redraw the graph.
        /// </summary>
        private void m_dispatcherTimerHour_Tick(object sender, EventArgs e)
        {
            TxtHour.Text = DateTime.Now.ToString("HH:mm");
            m_bHourStarted = true;
        }

        /// <summary>
        /// SetPanelSelectionButtons greys the command bar and starts this timer; it is enabled
        /// again here, unless the file explorer now holds it.
        /// </summary>
        private void m_dispTimerCmdB_Tick(object sender, EventArgs e)
        {
            m_dispTimerCmdB.Stop();
            if (ExplorerF.Visibility != Visibility.Visible)
            {
                if (CommonFunctions.UtilsVisualTree.SetValueByNameControl(this, typeof(CommandBar), "IsEnabled", "Name", true, CmdB.Name))
                    CmdB.Opacity = 1;
            }
        }

        /// <summary>
        /// While the main window is minimised, a small topmost window in the screen corner brings it
        /// back when touched. A closed window cannot be shown again, so each time a new one is made.
        /// </summary>
        private void MinimizeInterface()
        {
            m_WndMin = new Window();
            m_WndMin.Title = Title;
            m_WndMin.WindowStyle = WindowStyle.None;
            m_WndMin.ResizeMode = ResizeMode.NoResize;
            m_WndMin.Topmost = true;
            m_WndMin.ShowInTaskbar = false;
            m_WndMin.Width = m_dFontSizeLabelCmdBar * 8;
            m_WndMin.Height = m_dFontSizeLabelCmdBar * 3;
            m_WndMin.Left = SystemParameters.WorkArea.Right - m_WndMin.Width;
            m_WndMin.Top = SystemParameters.WorkArea.Top;
            m_WndMin.Content = new Label
            {
                Content = Title,
                FontSize = m_dFontSizeLabelCmdBar,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                VerticalContentAlignment = VerticalAlignment.Center
            };

            m_WndMin.PreviewMouseLeftButtonUp += Wnd_PreviewMouseLeftButtonUp;
            m_WndMin.StylusUp += Wnd_Min_StylusUp;

            m_bMinimize = true;
            m_WndMin.Show();
        }

        private void Wnd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // OnStateChanged closes the mini-window once the main one is back.
            WindowState = m_flagTablet ? WindowState.Maximized : WindowState.Normal;
            Activate();
        }

        private void Wnd_Min_StylusUp(object sender, StylusEventArgs e)
        {
            WindowState = m_flagTablet ? WindowState.Maximized : WindowState.Normal;
            Activate();
            e.Handled = true;
        }
        #endregion
    }
}
