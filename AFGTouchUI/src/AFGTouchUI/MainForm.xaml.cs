/*
 * Handles value changes from the trigger, marker, device settings, carrier, modulation and sweep
 * controls of the main window. Each new value goes to the hardware through clsHWInterface and is
 * copied into the per-channel models in objFGDevice.ListFGChannel, or into objFGDevice for
 * device-wide settings, only when the call returns RETURN_OK. Most handlers act on the channel in
 * m_eChannel and do nothing until m_fInitialized is true or while m_bIsLoading is true, so filling
 * controls from code does not write to the instrument. A rejected call shows a modal
 * MessageBoxWnd, and some handlers then put the control back. A timer-driven wizard state machine
 * steps through demo actions, using m_iState1Step to spread one state over several ticks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using System.Net.NetworkInformation;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using NationalInstruments.Controls;

using CustomControlLibrary;
using CCLibrary;
using MelleVex;


namespace AFGTouchUI
{
    /// <summary>
    /// Interaction logic for MainForm.xaml
    /// </summary>
    public partial class MainForm : Window
    {
        /// <summary>
        /// Trigger PopUp Panel
        /// </summary>
        private void PopUpTrigger_TriggerType_ValueChangedEventHandler(int iSelectedTriggerItem)
        {
            // Both flags guard each trigger handler: before initialization or during a load, the
            // control's new value is ignored and neither the hardware nor the model changes.
            if (m_fInitialized && !m_bIsLoading)
            {
                // The selected index is cast straight to TRIGGER_SOURCE_E, so the popup's item
                // order must match the enum's order; index 0 becomes the enum member whose value
                // is 0.
                TRIGGER_SOURCE_E eNewTriggerSource = (TRIGGER_SOURCE_E)iSelectedTriggerItem;
                RETURN_CODE_E eRes = clsHWInterface.SetTriggerSource(m_eChannel, eNewTriggerSource);
                // The model is written only after the hardware accepts the source, which keeps
                // ListFGChannel in step with the instrument; on failure the model keeps its
                // previous source.
                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    // ListFGChannel is indexed by the CHANNEL_E value cast to int, so channel enum
                    // values double as list positions; the coupling handler relies on the reverse
                    // cast from index to CHANNEL_E.
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelTrigger.TriggerSource = eNewTriggerSource;
                    // Only channel A's trigger settings are mirrored into objTriggerDataEventArgs;
                    // changes on other channels reach only their own channel model.
                    if (m_eChannel == CHANNEL_E.CHANNEL_A)
                    {
                        objTriggerDataEventArgs.m_eTriggerSource = eNewTriggerSource;
                    }
                }
                else
                {
                    #region msg error
                    // Failure path used throughout: a new MessageBoxWnd is built and
                    // SetParameterMsgBox runs before SetLabel fills in the type, text and a single
                    // OK button. ShowDialog then shows it modally, so the handler waits until the
                    // user closes it.
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetTriggerSource failed!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }
                    #endregion
                }
            }
        }

        private void PopUpTrigger_TriggerInterval_ValueChangedEventHandler(Object sender, ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized&& !m_bIsLoading)
            {
                // The interval is read from PopUpTrigger.TBD_00 rather than from e. The same
                // control value is sent to the hardware, stored in the model and, for channel A,
                // copied into objTriggerDataEventArgs.
                RETURN_CODE_E eRes = (RETURN_CODE_E)clsHWInterface.SetTriggerTimerInterval(m_eChannel, PopUpTrigger.TBD_00.Value);
                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelTrigger.TriggerInterval = PopUpTrigger.TBD_00.Value;
                    if (m_eChannel == CHANNEL_E.CHANNEL_A)
                    {
                        objTriggerDataEventArgs.m_dTriggerInterval = PopUpTrigger.TBD_00.Value;
                    }
                }
                else
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetTriggerTimerInterval failed!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }
                    #endregion
                }
            }
        }

        private void PopUpTrigger_TriggerThreshold_ValueChangedEventHandler(Object sender, ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && !m_bIsLoading)
            {
                // The threshold call takes no channel argument, so the value is stored on every
                // channel's trigger model below, as the marker level is.
                RETURN_CODE_E rce = clsHWInterface.SetTriggerInputThreshold(PopUpTrigger.TBD_01.Value);
                // Only RETURN_NOT_OK leads to the message and the early return that leaves every
                // channel model unchanged.
                if (rce == RETURN_CODE_E.RETURN_NOT_OK)
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetTriggerInputThreshold fail!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }
                    return;
                    #endregion
                }

                // Every channel index from 0 up to m_ui16NumbChannels - 1 receives the same
                // threshold, for example indexes 0 and 1 on a two-channel device.
                for (int CHIndex = 0; CHIndex < m_ui16NumbChannels; CHIndex++)
                {
                    objFGDevice.ListFGChannel[CHIndex].FGChannelTrigger.TriggerThreshold = PopUpTrigger.TBD_01.Value;
                }
            }
        }

        private void PopUpTrigger_TriggerSlope_ValueChangedEventHandler(Object sender, MouseEventArgs e)
        {
            bool bValue = true;
            // SelectButton 0 means positive slope and 1 means negative; any other value keeps the
            // default of true and so also gives a positive slope.
            if (PopUpTrigger.TS_00.SelectButton == 0) bValue = true;
            else if (PopUpTrigger.TS_00.SelectButton == 1) bValue = false;

            if (m_fInitialized && !m_bIsLoading)
            {
                TRIGGER_SLOPE_E eNewValue = TRIGGER_SLOPE_E.TRIGGER_SLOPE_POSITIVE;
                if (bValue)
                {
                    eNewValue = TRIGGER_SLOPE_E.TRIGGER_SLOPE_POSITIVE;
                }
                else
                {
                    eNewValue = TRIGGER_SLOPE_E.TRIGGER_SLOPE_NEGATIVE;
                }

                // The slope applies to m_eChannel alone, unlike the threshold, so only that
                // channel's model and, for channel A, the event args change.
                RETURN_CODE_E eRes = clsHWInterface.SetTriggerSlope(m_eChannel, eNewValue);
                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelTrigger.TriggerSlope = eNewValue;
                    if (m_eChannel == CHANNEL_E.CHANNEL_A)
                    {
                        objTriggerDataEventArgs.m_eTriggerSlope = eNewValue;
                    }
                }
                else
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetTriggerSlope failed!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }
                    #endregion
                }
            }
        }


        #region Marker Panel

        private void PopUpMarker_MarkerLevel_ValueChangedEventHandler(Object sender, ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && !m_bIsLoading)
            {
                // Marker level is a device-wide call with no channel argument, so on success it is
                // copied to every channel's carrier model.
                RETURN_CODE_E cRes = clsHWInterface.SetMarkerLevel(PopUpMarker.TBD_00.Value);
                if (cRes != RETURN_CODE_E.RETURN_OK)
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetMarkerLevel failed!" + clsUtility.GetErrorDescription(),
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }

                    #endregion
                    // Returning here skips GetMarkerSkewRange and the model loop, so a rejected
                    // level changes neither.
                    return;
                }

                // GetMarkerSkewRange runs only after the hardware has accepted the new level, and
                // before the channel models are updated.
                GetMarkerSkewRange();
                for (int CHIndex = 0; CHIndex < m_ui16NumbChannels; CHIndex++)
                {
                    objFGDevice.ListFGChannel[CHIndex].FGChannelCarrier.MarkerLevel = PopUpMarker.TBD_00.Value;
                }
            }
        }

        private void PopUpMarker_MarkerSkew_ValueChangedEventHandler(Object sender, ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && !m_bIsLoading)
            {
                // Skew, unlike level, is set per channel; on success only m_eChannel's carrier
                // model is updated.
                RETURN_CODE_E eRes = clsHWInterface.SetMarkerSkew(m_eChannel, PopUpMarker.TBD_01.Value);
                if (eRes != RETURN_CODE_E.RETURN_OK)
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetMarkerSkew failed!" + clsUtility.GetErrorDescription(),
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }

                    #endregion
                    return;
                }
                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.MarkerSkew = PopUpMarker.TBD_01.Value;
            }
        }

        private void PopUpMarker_MarkerEnable_ValueChangedEventHandler(Object sender, MouseEventArgs e)
        {
            bool bValue = true;
            // Button 0 enables the marker output and button 1 disables it; any other value leaves
            // bValue true, which enables it.
            if (PopUpMarker.TS_00.SelectButton == 0) bValue = true;
            else if (PopUpMarker.TS_00.SelectButton == 1) bValue = false;

            if (m_fInitialized && !m_bIsLoading)
            {
                // The enable state goes to the hardware first; IsMarkerEnabled is written only
                // after RETURN_OK, because the early return skips it.
                RETURN_CODE_E eRes = clsHWInterface.EnableMarker(m_eChannel, bValue);
                if (eRes != RETURN_CODE_E.RETURN_OK)
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "Enable/Disable Marker output failed!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }
                    #endregion
                    return;
                }
                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.IsMarkerEnabled = bValue;
            }
        }
        #endregion

        #region Device Setting Panel
        private void DeviceSettings_RefClock_ValueChangedEventHandler(Object sender, RoutedEventArgs e)
        {
            bool bValue = true;
            // Button 0 selects the external reference clock and button 1 the internal one,
            // matching the revert to button 1 on failure below.
            if (SettingsPanel.m_DvcSet.TS_00.SelectButton == 0) bValue = true;
            else if (SettingsPanel.m_DvcSet.TS_00.SelectButton == 1) bValue = false;

            // Acts only when the switch differs from the model's IsRefClockExternal, so selecting
            // the current source again sends nothing. This handler checks m_fInitialized but not
            // m_bIsLoading.
            if (bValue != objFGDevice.IsRefClockExternal && m_fInitialized)
            {
                // The choice of clock and the external frequency from TBD_01 go in one call, so
                // the frequency is sent even when switching to internal.
                RETURN_CODE_E eRes = clsHWInterface.SetReferenceClock(bValue, SettingsPanel.m_DvcSet.TBD_01.Value);
                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    objFGDevice.IsRefClockExternal = bValue;
                    // SetControlPanels(false, false) runs only after a successful switch, once the
                    // model reflects the new clock source.
                    SetControlPanels(false, false);
                }
                else
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetReferenceClock fail!" + clsUtility.GetErrorDescription() + "\nThe instrument will be reinitialized with the internal reference clock.",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    // The switch is moved back only when ShowDialog returns true; a false or null
                    // dialog result leaves it where the user set it.
                    if (result == Y)
                    {
                        SettingsPanel.m_DvcSet.TS_00.SelectButton = 1;  //switch back to internal clock
                    }

                    #endregion
                }
            }
        }

        private void DeviceSettings_ExtRefClockFreq_ValueChangedEventHandler(Object sender, ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized)
            {
                // The frequency is resent together with the model's current clock source, so
                // changing it while the internal clock is selected still calls SetReferenceClock.
                RETURN_CODE_E eRes = clsHWInterface.SetReferenceClock(objFGDevice.IsRefClockExternal, SettingsPanel.m_DvcSet.TBD_01.Value);
                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    // ExtRefClockFreq is stored only after success; on failure the model keeps the
                    // last accepted frequency.
                    objFGDevice.ExtRefClockFreq = SettingsPanel.m_DvcSet.TBD_01.Value;
                }
                else
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetExtRefereceClockFrequency fail!" + clsUtility.GetErrorDescription() + "\nThe instrument will be reinitialized with the internal reference clock.",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                        SettingsPanel.m_DvcSet.TS_00.SelectButton = 1;  //switch back to internal clock
                    }

                    #endregion
                }
            }
        }

        private void DeviceSettings_ChCoupling_ValueChangedEventHandler(Object sender, RoutedEventArgs e)
        {
            bool? bValue = true;
            // SelectButton 0 asks to couple the channels and 1 to uncouple them; any other value
            // keeps the default of coupling.
            if (SettingsPanel.m_DvcSet.TS_10.SelectButton == 0) bValue = true;
            else if (SettingsPanel.m_DvcSet.TS_10.SelectButton == 1) bValue = false;

            if (m_fInitialized && bValue != null)
            {
                // A running generator is stopped, and the run-dependent controls in Pstandard
                // refreshed, before the coupling call is made.
                if (m_bIsRunning)
                {
                    clsHWInterface.FunctionGeneratorStop();
                    m_bIsRunning = false;
                    Pstandard.EnableDisableControls(m_bIsRunning);
                }                

                RETURN_CODE_E eRes = clsHWInterface.SetChannelsCoupled((bool)bValue);
                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    if ((bool)bValue)
                    {
                        objFGDevice.AreChannelCoupled = true;
                        objFGDevice.CoupleChannels();
                        // Reloading channels and graphs happens only for a real UI event. A call
                        // with a null sender or null args, as from code, couples the model without
                        // reloading the view.
                        if (sender != null && e != null)
                        {
                            LoadChannels(false);
                            if (objFGDevice != null)
                            {
                                LoadGraph(true);
                                // IsChecked is a nullable bool, so only an explicit true redraws
                                // all channels in one graph.
                                if (CBAllChannelGraph.IsChecked == true)
                                {
                                    AllInOneGraphs();
                                }
                            }
                        }
                    }
                    else
                    {
                        objFGDevice.AreChannelCoupled = false;
                        // Uncoupling walks every channel index and casts it to CHANNEL_E. For each
                        // channel it uncouples Pstandard and reloads both popups with the coupling
                        // flag, which is now false.
                        for (int CHIndex = 0; CHIndex < m_ui16NumbChannels; CHIndex++)
                        {
                            Pstandard.CoupleChannels((CHANNEL_E)CHIndex, false);

                            PopUpTrigger.LoadControls((CHANNEL_E)CHIndex, objFGDevice.AreChannelCoupled);
                            PopUpMarker.LoadControls((CHANNEL_E)CHIndex, objFGDevice.AreChannelCoupled);
                        }
                    }
                    if (m_bIsRunning)
                    {
                        m_bttnStart_Click(null, null);
                    }
                }
                else
                {
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetChannelsCoupled failed!" + clsUtility.GetErrorDescription(),
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }
                    e.Handled = true;//previne the chNumber combo update in LoadChannels
                }
                // SetButtonRun runs after both success and failure, once m_bIsRunning reflects any
                // stop made above.
                SetButtonRun();
            }
        }
        #endregion

        #region Carrier Settings Panel
        private void m_cbShape_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (m_fInitialized && !m_bIsLoading)
            {
                RETURN_CODE_E eRet = RETURN_CODE_E.RETURN_NOT_OK;
                // The shape comes from m_eShape, not from the combo box arguments. That lets
                // ModulationType_SelectionChanged call this handler with null arguments.
                if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
                {
                    // For noise, the hardware is given the DC-level shape and no noise-level call
                    // is made. Any other shape is set first, and the noise level from
                    // ChannelSettings.TBD_40 is sent only if that succeeded.
                    eRet = clsHWInterface.SetCarrierShape(m_eChannel, WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL);
                }
                else
                {
                    eRet = clsHWInterface.SetCarrierShape(m_eChannel, m_eShape);
                    if (eRet == RETURN_CODE_E.RETURN_OK)
                    {
                        eRet = clsHWInterface.SetCarrierNoiseLevel(m_eChannel, ChannelSettings.TBD_40.Value);
                    }
                }

                if (eRet == RETURN_CODE_E.RETURN_OK)
                {
                    // A successful shape change stops the generator and clears m_bIsRunning, so
                    // output must be started again afterwards.
                    clsHWInterface.FunctionGeneratorStop();
                    m_bIsRunning = false;
                    Pstandard.EnableDisableControls(m_bIsRunning);
                }
                else
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierShape failed!" + clsUtility.GetErrorDescription() + clsUtility.GetErrorDescription(),
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }
                    // When called from the combo box with a previous item, the selection is set
                    // back to that item; assigning SelectedItem raises SelectionChanged again.
                    // With null arguments this step is skipped.
                    if (e != null && e.RemovedItems.Count > 0 && sender != null)
                    {
                        (sender as System.Windows.Controls.ComboBox).SelectedItem = e.RemovedItems[0];
                    }

                    #endregion
                }

                SetButtonRun();
            }
        }
        #endregion
        
        #region Modulation Settings Panel
        private void RunMode_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (m_fInitialized && !m_bIsLoading)
            {
                GENERATION_MODE_E eRunMode;
                // Modulation and sweep are both sent to the hardware as CONTINUOUS, while the
                // model stores the UI mode. For example, SWEEP becomes CONTINUOUS on the
                // instrument but stays SWEEP in the channel model.
                if (m_eGenerationMode == GENERATION_MODE_E.MODULATION || m_eGenerationMode == GENERATION_MODE_E.SWEEP)
                {
                    eRunMode = GENERATION_MODE_E.CONTINUOUS;
                }
                else
                {
                    eRunMode = m_eGenerationMode;
                }

                // m_u32BurstNumber is passed on each call, whatever the run mode.
                RETURN_CODE_E eRes = clsHWInterface.SetRunMode(m_eChannel, eRunMode, m_u32BurstNumber);
                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].GenerationMode = m_eGenerationMode;
                }
                else
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "FunctionGeneratorRunMode failed!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }

                    #endregion
                }
            }
        }

        private void ModulationType_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (m_fInitialized && !m_bIsLoading)
            {
                MODULATION_TYPE_E eModType;
                // Burst is sent to the hardware as MODULATION_NONE, while the model records
                // MODULATION_BURST.
                if (m_eModulationType == MODULATION_TYPE_E.MODULATION_BURST)
                {
                    eModType = MODULATION_TYPE_E.MODULATION_NONE;
                }
                else
                {
                    eModType = m_eModulationType;
                }

                if (m_eModulationType == MODULATION_TYPE_E.MODULATION_SWEEP)
                {
                    // For sweep, the carrier shape is reapplied with null arguments, so a failure
                    // there cannot revert a combo box. Modulation is then cleared to NONE before
                    // the sweep type itself is sent.
                    m_cbShape_SelectionChanged(null, null);
                    clsHWInterface.SetModulationType(m_eChannel, MODULATION_TYPE_E.MODULATION_NONE);
                }

                RETURN_CODE_E eRes = clsHWInterface.SetModulationType(m_eChannel, eModType);

                if (eRes == RETURN_CODE_E.RETURN_OK)
                {
                    // On success the generator is stopped before the model is updated, as in the
                    // carrier shape handler.
                    clsHWInterface.FunctionGeneratorStop();
                    m_bIsRunning = false;
                    Pstandard.EnableDisableControls(m_bIsRunning);
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.ModulationType = m_eModulationType;
                }
                else
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationType failed!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }

                    #endregion
                }

                SetButtonRun();
            }
        }

        /// <summary>
        /// prevModWaveShape is the shape restored into m_eModulationShape when the new one is
        /// rejected and the dialog returns true.
        /// </summary>
        private void ModulationShapeChanged(MODULATION_WAVEFORM_SHAPE_E prevModWaveShape)
        {
            if (m_fInitialized && !m_bIsLoading)
            {
                // The result starts as not OK, so an arbitrary shape with no file name takes the
                // error path below.
                RETURN_CODE_E eRes = RETURN_CODE_E.RETURN_NOT_OK;

                switch (m_eModulationShape)
                {
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DC_LEVEL:
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SINE:
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SQUARE:
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_RAMP:
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_UP_RAMP:
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_DOWN_RAMP:
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_NOISE:
                        // Standard shapes and external modulation go straight to
                        // SetModulationShape; only the arbitrary shape loads data through
                        // ArbitraryFileParse from m_strFileArbitraryModulation.
                        eRes = clsHWInterface.SetModulationShape(m_eChannel, m_eModulationShape);
                        break;
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_ARBITRARY:
                        if (m_strFileArbitraryModulation.Length > 0)
                        {
                            eRes = ArbitraryFileParse(m_strFileArbitraryModulation, FILE_TYPE_E.ARB_MODULATION);
                        }
                        break;
                    case MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_EXTERNAL:
                        {
                            eRes = clsHWInterface.SetModulationShape(m_eChannel, m_eModulationShape);
                            break;
                        }
                }

                if (eRes != RETURN_CODE_E.RETURN_OK)
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationShape failed!\nThe Modulation Source will be set to Internal",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                        // The field and TS_20 are restored only when the dialog returns true;
                        // TS_20 moves to button 1, the internal source the message names.
                        m_eModulationShape = prevModWaveShape;
                        Pmodulation.TS_20.SelectButton = 1;
                    }

                    #endregion
                }
                else
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.ModulationShape = m_eModulationShape;

                    // Selecting external modulation disables TBD_00 and SBStandardWaveform on
                    // Pmodulation after the model has stored the shape.
                    if (m_eModulationShape == MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_EXTERNAL)
                    {
                        Pmodulation.TBD_00.IsEnabled = false;
                        Pmodulation.SBStandardWaveform.IsEnabled = false;
                    }
                }
            }
        }

        private void SweepMode_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (m_fInitialized && !m_bIsLoading) 
            {
                // The sweep mode is read once, so the parse, the hardware call and the model
                // update all use the same value.
                SWEEP_MODE_E eSweepMode = m_eSweepMode;

                // A user-defined profile is parsed from m_strFileArbitrarySweepProfile first when
                // a file name is set; with an empty name the mode is sent without loading a
                // profile. Only SetModulationSweepMode's result decides the error path.
                if (eSweepMode == SWEEP_MODE_E.SWEEP_USER_DEFINED && m_strFileArbitrarySweepProfile.Length > 0)
                {
                    ArbitraryFileParse(m_strFileArbitrarySweepProfile, FILE_TYPE_E.ARB_SWEEP);
                }
                RETURN_CODE_E eRes = clsHWInterface.SetModulationSweepMode(m_eChannel, eSweepMode);
                if (eRes != RETURN_CODE_E.RETURN_OK)
                {
                    #region msg error
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationSweepMode failed!",
                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    var result = msgBoxWPF.ShowDialog();
                    bool Y = true;
                    if (result == Y)
                    {
                    }

                    #endregion
                    // Returning skips the model update, so the channel keeps its previous sweep
                    // mode.
                    return;
                }
                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.SweepMode = eSweepMode;
            }
        }
        #endregion

        #region Graph Setting
        // Prevents zooming out legend when pinching.
        private void ScrollLegend_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF's default boundary feedback, which moves the
            // window when a pinch or pan reaches the scroll limit.
            e.Handled = true;
        }
        #endregion

        #region Wizard Functions
        /// <summary>
        /// Wizard state machine driven by dispTimerWizardSlider: m_iWizardActualState picks the
        /// action and m_iState1Step counts ticks within it. States 1 and 6 finish on their first
        /// tick, and states 2 to 5 stop on their second. Every branch resets m_iState1Step to 0
        /// before stopping the timer, so the next state starts at step 0.
        /// </summary>
        private void DispTimerWizardSlider_Tick(object sender, EventArgs e)
        {
           switch (m_iWizardActualState)
            {
                case 1:
                    SlideParameter.FakeSelectPoint(1);
                    ChangeLabelParameterSelected(1);
                    m_iState1Step = 0;
                    dispTimerWizardSlider.Stop();
                    break;

                // States 2 and 3 run their action on both ticks, so the format is changed and the
                // label tapped twice. Tick 1 raises m_iState1Step to 1; tick 2 repeats the action,
                // resets the step to 0 and stops the timer.
                case 2: //Change Amplitude Format
                    Pstandard.ChangeLabelFormatAmplitude();
                    // LabelMouseButtonUp is called with a null event to act as a tap on L_00.
                    LabelMouseButtonUp(Pstandard.L_00, null);
                    if (m_iState1Step == 0)
                    { m_iState1Step++; }
                    else if (m_iState1Step == 1)
                    {
                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                    }
                    break;

                case 3: //Change Frequency Format
                    Pstandard.ChangeLabelFormatFrequency();
                    LabelMouseButtonUp(Pstandard.L_01, null);
                    if (m_iState1Step == 0)
                    { m_iState1Step++; }
                    else if (m_iState1Step == 1)
                    {
                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                    }
                    break;

                case 4: // Open upload panel
                    // States 4 and 5 act only at step 0; at step 1 they just reset the step and
                    // stop the timer.
                    if (m_iState1Step == 0)
                    {
                        if (this.ImportPanel.Visibility != Visibility.Visible)
                        {
                            bool bPopUp1Visible = false, bPopUp2Visible = false, bPopUp3Visible = false, bRunMode = false;
                            // VisibilityPanel fills the four flags by reference; the import panel
                            // opens only if it is still hidden and bRunMode is false.
                            VisibilityPanel(ref bRunMode, ref bPopUp1Visible, ref bPopUp2Visible, ref bPopUp3Visible);

                            if (ImportPanel.Visibility == Visibility.Hidden &&
                               bRunMode == false)
                            {
                                ImportPanel.Visibility = Visibility.Visible;
                                m_stryLittle = new Storyboard();
                                m_stryLittle = (Storyboard)this.TryFindResource("StoryVisibleImport");
                                // RepeatBehavior(1.0) plays the storyboard once; passing true to
                                // Begin makes it controllable from this window.
                                m_stryLittle.RepeatBehavior = new RepeatBehavior(1.0);
                                m_stryLittle.Name = "StoryPanelVisible";
                                m_stryLittle.Completed += new EventHandler(M_stryLittle_Completed);
                                m_stryLittle.Begin(this, true);
                            }
                        }
                        m_iState1Step++;
                    }
                    else if (m_iState1Step == 1)
                    {
                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                    }
                    break;

                case 5: // Select the second element 
                    if (m_iState1Step == 0)
                    {
                        int iElementSelected = ImportPanel.GetIndexFakeSelected();
                        // An index of -1 skips the simulated click, but the step still advances.
                        if (iElementSelected != -1)
                        {
                            var element = ImportPanel.GetListElement(iElementSelected, 0);
                            if (element != null)
                            { ImportPanel.SimulateClickElementList(element); }
                        }
                        m_iState1Step++;
                    }
                    else if (m_iState1Step == 1)
                    {
                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                    }
                    break;

                case 6: // Close upload panel
                    // The window resource MarginBottomNeg receives the panel's current height
                    // negated before StoryHiddenImport starts; for example, a panel 300 units tall
                    // gives -300.
                    Resources["MarginBottomNeg"] = -ImportPanel.ActualHeight;
                    m_stryLittle = new Storyboard();
                    m_stryLittle = (Storyboard)this.TryFindResource("StoryHiddenImport");
                    m_stryLittle.RepeatBehavior = new RepeatBehavior(1.0);
                    m_stryLittle.Name = "StoryPanelHidden";
                    m_stryLittle.Completed += new EventHandler(M_stryLittle_Completed);
                    m_stryLittle.Begin(this, true);
                    // StoryChangeParameter_Completed is invoked directly with null arguments right
                    // after the hide storyboard starts, not when the storyboard finishes.
                    StoryChangeParameter_Completed(null, null);
                    m_iState1Step = 0;
                    dispTimerWizardSlider.Stop();
                    break;

                // Any other state, including 0, stops the timer at once.
                default:
                    {
                        m_iState1Step = 0;
                        dispTimerWizardSlider.Stop();
                    }
                    break;
            }
        }
        #endregion

        private void BtnWizard_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Mouse and stylus releases both go to PressButtonWizard, each passing its own event
            // args.
            PressButtonWizard(e);
        }

        private void BtnWizard_StylusUp(object sender, StylusEventArgs e)
        {
            PressButtonWizard(e);
            // The stylus event is marked handled after PressButtonWizard, so handlers further
            // along the route that skip handled events do not run.
            e.Handled = true;
        }

    }
}
