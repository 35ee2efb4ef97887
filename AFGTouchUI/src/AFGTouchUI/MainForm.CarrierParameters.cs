/*
 * Keeps the main window's carrier, modulation, trigger, marker and clock fields in step with the
 * instrument driver. The range methods ask clsHWInterface for a minimum, maximum and step, either
 * for the current channel m_eChannel or for the whole device, and put them on a numeric field
 * together with a default value. The value-changed handlers share one pattern. They ignore changes
 * while the form is not initialised or is loading. They read the field, or the stored model value
 * while m_flagLabelChanging is set, and convert it for the display format. They send it to the
 * driver and, only on success, store it in the channel's carrier model in objFGDevice and refresh
 * the ranges of parameters that depend on it. m_eShape, m_eGenerationMode and m_eModulationType
 * decide what each shared field means.
 */
using System;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using CCLibrary;
using CustomControlLibrary;
using MelleVex;
using CommonFunctions;
using MouseKeyboardActivityMonitor;
using MouseKeyboardActivityMonitor.WinApi;

namespace AFGTouchUI
{
    public partial class MainForm : Window
    {
        /// <summary>
        /// Method triggered when changing some modulation parameter in the window. Is in charge of calling the method to update the range.
        /// </summary>
        /// <param name="sender"></param>
        void ModulationParameterChanged(object sender)
        {
            // The sender is not used. Any modulation edit re-queries every range that depends on
            // the current modulation type, because one limit can move when another parameter
            // changes.
            UpdateRangeModulation();
        }
        /// <summary>
        /// Get the range and interval of the channel's sweep rise time
        /// </summary>
        void GetModulationSweepRiseTimeRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // The driver fills the three out values for the current channel. They become the
            // limits, the step and the default of the rise-time field on the modulation panel.
            clsHWInterface.GetModulationSweepRiseTimeRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            Pmodulation.TBD_00.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            Pmodulation.TBD_00.Interval = dIterationInterval;
            Pmodulation.TBD_00.DefaultValue = 500e-3;
        }
        /// <summary>
        /// Get the range and interval of the channel's sweep stop frequency
        /// </summary>
        void GetModulationSweepStopFrequencyRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // This range goes on Pstandard.TBD_11, the same field that
            // Carrier_TBD_11_ValueChangedEventHandler treats as the stop frequency when the
            // generation mode is sweep.
            clsHWInterface.GetModulationSweepStopFrequencyRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            Pstandard.TBD_11.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            Pstandard.TBD_11.Interval = dIterationInterval;
            Pstandard.TBD_11.DefaultValue = 1000e3;
        }
        /// <summary>
        /// Get the range and interval of the channel's frequency deviation
        /// </summary>
        void GetModulationFMDeviationRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // Pmodulation.TBD_01 is shared by the frequency, phase, PSK-phase and PWM deviation
            // getters. Whichever ran last defines its limits, so UpdateRangeModulation picks the
            // getter that matches m_eModulationType.
            clsHWInterface.GetModulationFMDeviationRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            Pmodulation.TBD_01.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            Pmodulation.TBD_01.Interval = dIterationInterval;
            Pmodulation.TBD_01.DefaultValue = 1000e3;
        }
        /// <summary>
        /// Get the range and interval of the channel's PWM deviation
        /// </summary>
        void GetModulationPWMDeviationRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            clsHWInterface.GetModulationPWMDeviationRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            // The driver's limits and step are multiplied by 100 before they reach the field. For
            // example, a driver range of 0.01 to 0.99 with a step of 0.001 appears as 1 to 99 with
            // a step of 0.1.
            Pmodulation.TBD_01.Range = new NationalInstruments.Controls.Range<double>(100 * dMinimum, 100 * dMaximum);
            Pmodulation.TBD_01.Interval = 100 * dIterationInterval;
            Pmodulation.TBD_01.DefaultValue = 20;
        }
        /// <summary>
        /// Get the range and interval of the channel's phase deviation
        /// </summary>
        void GetModulationPMDeviationRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // Same shared field as the frequency deviation. Here the driver's limits are applied
            // unscaled, with their own default.
            clsHWInterface.GetModulationPMDeviationRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            Pmodulation.TBD_01.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            Pmodulation.TBD_01.Interval = dIterationInterval;
            Pmodulation.TBD_01.DefaultValue = 90;
        }
        /// <summary>
        /// Get the range and interval of the channel's Phase of PSK modulation
        /// </summary>
        void GetModulationPSKHopPhaseRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // PSK hop phase also lands on the shared Pmodulation.TBD_01, replacing whatever
            // deviation range was there before.
            clsHWInterface.GetModulationPSKHopPhaseRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            Pmodulation.TBD_01.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            Pmodulation.TBD_01.Interval = dIterationInterval;
            Pmodulation.TBD_01.DefaultValue = 90;
        }
        /// <summary>
        /// Get the range and interval of the channel's sweep steps number
        /// </summary>
        void GetModulationSweepStepNumberRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // Only the range and step are set here. Unlike the other getters, no default value is
            // assigned to the step-count field.
            clsHWInterface.GetModulationSweepStepNumberRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            Pmodulation.TBD_11.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            Pmodulation.TBD_11.Interval = dIterationInterval;
        }
        /// <summary>
        /// Updates the ranges of the modulation parameters according to the selected modulation type
        /// </summary>
        public void UpdateRangeModulation()
        {
            // The modulation frequency range is refreshed first for every type, including
            // MODULATION_NONE, before the type-specific ranges.
            GetModulationFrequencyRange();
            // Enum values not listed here leave the type-specific fields untouched, because the
            // switch has no default branch.
            switch (m_eModulationType)
            {
                case MODULATION_TYPE_E.MODULATION_AMPLITUDE:
                    GetModulationAMAmplitudeRange();
                    break;

                case MODULATION_TYPE_E.MODULATION_FREQUENCY:
                    GetModulationFMDeviationRange();
                    break;

                case MODULATION_TYPE_E.MODULATION_PHASE:
                    GetModulationPMDeviationRange();
                    break;

                case MODULATION_TYPE_E.MODULATION_FSK:
                    GetModulationFSKHopFrequencyRange();
                    break;

                case MODULATION_TYPE_E.MODULATION_PSK:
                    GetModulationPSKHopPhaseRange();
                    break;

                case MODULATION_TYPE_E.MODULATION_PWM:
                    GetModulationPWMDeviationRange();
                    break;

                case MODULATION_TYPE_E.MODULATION_SWEEP:
                    // Sweep touches fields on both panels: fall and rise time, stop frequency on
                    // Pstandard.TBD_11 and the step count, so all of them are refreshed together.
                    GetModulationFrequencyRange();
                    GetModulationSweepFallTimeRange();
                    GetModulationSweepRiseTimeRange();
                    GetModulationSweepStopFrequencyRange();
                    GetModulationSweepStepNumberRange();
                    break;

                case MODULATION_TYPE_E.MODULATION_NONE:
                    break;
            }
        }
        /// <summary>
        /// Get the range and interval of the trigger timer interval
        /// </summary>
        void GetTriggerTimerIntervalRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // Timer limits are per channel and go to the first field of the trigger pop-up.
            clsHWInterface.GetTriggerTimerIntervalRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            PopUpTrigger.TBD_00.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            PopUpTrigger.TBD_00.Interval = dIterationInterval;
            PopUpTrigger.TBD_00.DefaultValue = 1e-3;
        }
        /// <summary>
        /// Get the range and interval of the channel's input trigger threshold
        /// </summary>
        void GetInputTriggerThresholdRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // No channel is passed, so the threshold range is one device-wide setting, whichever
            // channel is selected.
            clsHWInterface.GetTriggerInputThresholdRange(out dMinimum, out dMaximum, out dIterationInterval);
            PopUpTrigger.TBD_01.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            PopUpTrigger.TBD_01.Interval = dIterationInterval;
            PopUpTrigger.TBD_01.DefaultValue = 1.65;
        }
        /// <summary>
        /// Get the marker level range
        /// </summary>
        void GetMarkerLevelRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // Like the trigger threshold, the marker level range is queried without a channel
            // argument.
            clsHWInterface.GetMarkerLevelRange(out dMinimum, out dMaximum, out dIterationInterval);
            PopUpMarker.TBD_00.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            PopUpMarker.TBD_00.Interval = dIterationInterval;
            PopUpMarker.TBD_00.DefaultValue = 2;
        }
        /// <summary>
        /// Get the skew range
        /// </summary>
        void GetMarkerSkewRange()
        {
            double dMinimum = 0.0, dMaximum = 0.0, dIterationInterval = 0.0;

            // Skew limits depend on the channel, and the field starts at zero.
            clsHWInterface.GetMarkerSkewRange(m_eChannel, out dMinimum, out dMaximum, out dIterationInterval);
            PopUpMarker.TBD_01.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            PopUpMarker.TBD_01.Interval = dIterationInterval;
            PopUpMarker.TBD_01.DefaultValue = 0;
        }
        /// <summary>
        /// Get the external clock rate range
        /// </summary>
        void GetExternalClockRateRange()
        {
            double dMaximum = 0, dMinimum = 0, dIterationInterval = 0;
            // Device-wide clock limits are applied to the device-settings field of the settings
            // panel rather than to a channel panel.
            clsHWInterface.GetExternalClockRateRange(out dMinimum, out dMaximum, out dIterationInterval);
            SettingsPanel.m_DvcSet.TBD_01.Range = new NationalInstruments.Controls.Range<double>(dMinimum, dMaximum);
            SettingsPanel.m_DvcSet.TBD_01.Interval = dIterationInterval;
            SettingsPanel.m_DvcSet.TBD_01.DefaultValue = 10;
        }

        /// <summary>
        /// Handles the first carrier field. For a noise waveform this field is the noise level;
        /// otherwise it is the amplitude, or the high level when L_00 is in its alternate format.
        /// The value is clamped together with the offset against the channel's output limits before
        /// it is sent.
        /// </summary>
        private void Carrier_TBD_00_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            // Changes raised while the form initialises or loads settings are ignored, so filling
            // the fields programmatically does not reach the instrument.
            if (m_fInitialized && m_bIsLoading == false)
            {
                double dValue, dOutAmplitudeValue = 0, dOutOffsetValue = 0, dOutHighLevel = 0, dOutLowLevel = 0;
                // A noise carrier has no amplitude. This branch handles the noise level and
                // returns before the amplitude and offset path.
                if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
                {
                    // Noise-level and offset ranges are refreshed before the value is read and
                    // sent, so the field works against the current limits.
                    ChannelSettings.GetCarrierNoiseLevelRange();
                    GetCarrierOffsetRange();
                    CarrierParameterChanged(this);
                    // The field shows a voltage, but the driver receives it converted to a
                    // percentage. The converted value is also what the model stores.
                    dValue = clsUtility.NoiseLevelVoltageToPercentage(Pstandard.TBD_00.Value);
                    if (clsHWInterface.SetCarrierNoiseLevel(m_eChannel, dValue) == RETURN_CODE_E.RETURN_OK)
                    {
                        // On success the offset range is queried again, because the allowed offset
                        // depends on the new noise level.
                        GetCarrierOffsetRange();
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.NoiseLevelAsCarrier = dValue;
                    }
                    else
                    {
                        msgBoxWPF = new MessageBoxWnd();
                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierNoiseLevel failed!" + clsUtility.GetErrorDescription(),
                                                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                        if ((bool)msgBoxWPF.ShowDialog()) { }
                    }
                    // Returning here keeps the amplitude and offset path below from running for
                    // noise carriers.
                    return;
                }
                double dAmplitudeValue = 0, dOffsetValue = 0;
                // L_00.AlternateFormat selects between amplitude/offset entry (false) and high/low
                // level entry (true). Both paths end with an amplitude and offset pair.
                if (Pstandard.L_00.AlternateFormat == false)
                {
                    if (m_flagLabelChanging)                                         // It is true if the user changed the "Label Format"
                    {
                        dAmplitudeValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Amplitude;       // Then use the last value
                        dOffsetValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Offset;
                    }
                    else
                    {
                        dAmplitudeValue = Pstandard.TBD_00.Value;
                        dOffsetValue = Pstandard.TBD_10.Value;
                    }
                }
                else
                {
                    if (m_flagLabelChanging)                                         // It is true if the user changed the "Label Format"
                    {
                        dAmplitudeValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Amplitude;       // Then use the last value
                        dOffsetValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Offset;
                    }
                    else
                    {
                        // In high/low format the two fields are turned into amplitude and offset
                        // using the waveform shape and the channel's Vocm. This is the inverse of
                        // AmplitudeToHighLowLevel used when writing back.
                        clsUtility.HighLowLevelToAmplitude(m_eShape, Pstandard.TBD_00.Value, Pstandard.TBD_10.Value,
                                                   objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Vocm,
                                                   out dAmplitudeValue, out dOffsetValue);
                    }
                }
                // The pair is limited against the channel's OutputHighLimit and OutputLowLimit.
                // The clamped results, not the entered ones, are sent, stored and displayed.
                clsUtility.CheckAmplitudeLimit(dAmplitudeValue, dOffsetValue, objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Vocm,
                                                  objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.OutputHighLimit,
                                                  objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.OutputLowLimit,
                                                  out dOutAmplitudeValue, out dOutOffsetValue);
                // The amplitude is sent here. In high/low format a level moves the offset too, so
                // the offset is sent with it; otherwise the clamped offset is recorded in the model
                // and written back to the control, whose handler sends it.
                if (clsHWInterface.SetCarrierAmplitude(m_eChannel, dOutAmplitudeValue) == RETURN_CODE_E.RETURN_OK &&
                    (!Pstandard.L_00.AlternateFormat || clsHWInterface.SetCarrierOffset(m_eChannel, dOutOffsetValue) == RETURN_CODE_E.RETURN_OK))
                {
                    // After the driver accepts the values, the noise-level range is refreshed
                    // first. The NoiseLevel stored just below is then read from
                    // ChannelSettings.TBD_40 under the new limits.
                    ChannelSettings.GetCarrierNoiseLevelRange();
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Amplitude = dOutAmplitudeValue;
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Offset = dOutOffsetValue;
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.NoiseLevel = ChannelSettings.TBD_40.Value;
                    GetCarrierOffsetRange();
                    // The clamped values are written back in the format the user is working in, so
                    // the fields show what the instrument actually received.
                    if (Pstandard.L_00.AlternateFormat == false)
                    {
                        Pstandard.TBD_00.Value = dOutAmplitudeValue;
                        Pstandard.TBD_10.Value = dOutOffsetValue;
                    }
                    else
                    {
                        clsUtility.AmplitudeToHighLowLevel(m_eShape, dOutAmplitudeValue, dOutOffsetValue, objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Vocm,
                                                           out dOutHighLevel, out dOutLowLevel);
                        Pstandard.TBD_00.Value = dOutHighLevel;
                        Pstandard.TBD_10.Value = dOutLowLevel;
                    }
                    if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_SINE)
                    {
                        GetCarrierFrequencyRange();         // The DAC's overload protection may limit the frequency when the amplitude increases
                    }
                    if (m_eGenerationMode != GENERATION_MODE_E.SWEEP)    // When we are in sweep mode, we don't need call CarrierParameterChanged
                    {
                        CarrierParameterChanged(this);
                    }
                }
                else
                {
                    // On failure the model keeps its previous amplitude and offset. A modal error
                    // box is shown, and the dialog's result is not used.
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierAmplitude failed!" + clsUtility.GetErrorDescription(),
                                                        MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if ((bool)msgBoxWPF.ShowDialog()) { }
                }
            }
        }

        /// <summary>
        /// Handles the carrier frequency field. In sweep mode the field holds the start frequency;
        /// otherwise it holds the frequency or the period, depending on L_01's format.
        /// </summary>
        private void Carrier_TBD_01_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && m_bIsLoading == false)
            {
                double dValue = 0;
                // In sweep mode the start and stop frequencies may not be equal. If they are, the
                // field is reverted to the stored start frequency and an advisory appears next to
                // it.
                if (m_eGenerationMode == GENERATION_MODE_E.SWEEP)
                {
                    if (e != null)
                    {
                        // The new start value is compared exactly with the stop field
                        // Pstandard.TBD_11, which mirrors the check in the stop-frequency handler.
                        if (e.NewValue == Pstandard.TBD_11.Value)       // Comparison of frequencies
                        {
                            Pstandard.TBD_01.Value = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.StartSweepFrequency;
                            dValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.StartSweepFrequency;
                            SetPositionAdviseMessage(Pstandard.TBD_01);         // Determines the position according to parameters to be considered
                            AdviseValueOver.SetTitle = "Out of Range";
                            AdviseValueOver.SetText = "\"Stop Frequency\" and \"Start Frequency\" must be different";
                            AdviseValueOver.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            dValue = Pstandard.TBD_01.Value;
                        }
                    }
                }
                else if (m_flagLabelChanging)                                         // It is true if the user changed the "Label Format"
                {
                    // While the label format is switching, the field's content is being
                    // reformatted, so the last stored frequency is resent instead.
                    dValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency;     // Then use the last value
                }
                else                                                                  // Frequency or Period
                {
                    // GetFrequencyValue turns the field into a frequency according to L_01's
                    // format, so the driver always receives a frequency.
                    dValue = clsUtility.GetFrequencyValue(Pstandard.L_01.AlternateFormat, Pstandard.TBD_01.Value);
                }
                if (clsHWInterface.SetCarrierFrequency(m_eChannel, dValue) == RETURN_CODE_E.RETURN_OK)
                {
                    // In sweep mode only StartSweepFrequency changes. The plain Frequency and its
                    // range stay as they were.
                    if (m_eGenerationMode == GENERATION_MODE_E.SWEEP)                      // In sweep mode, we only change the start frequency
                    {
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.StartSweepFrequency = dValue;
                    }
                    else
                    {
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency = dValue;
                        GetCarrierFrequencyRange();
                    }
                    // The channel's initial delay range is refreshed after every successful
                    // frequency change.
                    SettingsPanel.m_aCHSettings[(int)m_eChannel].GetCarrierInitialDelayRange();
                    if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                    {
                        // Edge ranges are recomputed first because they constrain, and are
                        // constrained by, the new period.
                        GetCarrierLeadingEdgeRange();                   // Due to the frequency range in pulse mode we should set range of Trailing Edge and Leading Edge, and update the limit of Duty Cycle
                        GetCarrierTrailingEdgeRange();
                        // The width range of the new period clamps the old width and raises the
                        // duty-cycle handler; with the flag set it keeps the stored duty cycle.
                        m_flagLabelChanging = true;
                        GetCarrierDutyCycleRange();
                        // In pulse-width format the width is rebuilt from the stored frequency and
                        // duty cycle. For example, at 1000 Hz the period is 0.001 s; a DutyCycle
                        // of 25 gives 0.25, so the width field becomes 0.00025.
                        if (Pstandard.L_20.AlternateFormat == true)     // Verifies if the user has selected the pulse width format
                        {
                            var dPeriod = (1 / (objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency));
                            Pstandard.TBD_20.Value = (dPeriod * Math.Round((objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.DutyCycle / 100), 3));
                        }
                        // The flag is cleared only after the width has been written, so the
                        // duty-cycle handler raised by that write still uses the stored duty
                        // cycle.
                        m_flagLabelChanging = false;
                    }
                    else if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_SINE)
                    {
                        // For sine, amplitude and frequency limit each other, which is the
                        // counterpart of the frequency-range refresh in the amplitude handler.
                        GetCarrierAmplitudeRange();
                    }
                    // Unlike the amplitude handler, this one calls CarrierParameterChanged after
                    // every successful set, including in sweep mode.
                    CarrierParameterChanged(this);
                }
                else
                {
                    // A rejected frequency leaves the model unchanged and reports the driver's
                    // error description in a modal box.
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierFrequency failed!" + clsUtility.GetErrorDescription(),
                                                        MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if ((bool)msgBoxWPF.ShowDialog()) { }
                }
            }
        }

        /// <summary>
        /// Handles the second carrier field: the offset, or the low level when L_00 is in its
        /// alternate format. It is clamped together with the amplitude, and DC-level and noise
        /// waveforms are treated specially.
        /// </summary>
        private void Carrier_TBD_10_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && m_bIsLoading == false)
            {
                var dAmplitudeValue = 0.0;
                var dOffsetValue = 0.0;
                var dOutHighLevel = 0.0;
                var dOutLowLevel = 0.0;
                // The gathering of amplitude and offset matches the amplitude handler, so editing
                // either field produces the same pair for the same field contents.
                if (Pstandard.L_00.AlternateFormat == false)
                {
                    if (m_flagLabelChanging)                                         // It is true if the user changed the "Label Format"
                    {
                        dAmplitudeValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Amplitude;       // Then use the last value
                        dOffsetValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Offset;
                    }
                    else
                    {
                        dAmplitudeValue = Pstandard.TBD_00.Value;
                        dOffsetValue = Pstandard.TBD_10.Value;
                    }
                }
                else
                {
                    if (m_flagLabelChanging)                                         // It is true if the user changed the "Label Format"
                    {
                        dAmplitudeValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Amplitude;       // Then use the last value
                        dOffsetValue = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Offset;
                    }
                    else
                    {
                        // Low level and high level are converted back to amplitude and offset with
                        // the shape and Vocm, as in the amplitude handler.
                        clsUtility.HighLowLevelToAmplitude(m_eShape, Pstandard.TBD_00.Value, Pstandard.TBD_10.Value,
                                                       objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Vocm,
                                                       out dAmplitudeValue, out dOffsetValue);
                    }
                }

                // A DC level has no amplitude: the level alone is limited, and the hidden
                // amplitude stays as it was.
                clsUtility.CheckAmplitudeLimit(m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL ? 0 : dAmplitudeValue, dOffsetValue, objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Vocm,
                                              objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.OutputHighLimit,
                                              objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.OutputLowLimit,
                                              out var dOutAmplitudeValue, out var dOutOffsetValue);
                if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_DC_LEVEL)
                    dOutAmplitudeValue = dAmplitudeValue;
                // Here the offset goes to the instrument, and the clamped amplitude is recorded
                // alongside it. In high/low format (never on a noise carrier) a level moves the
                // amplitude too, so it is sent as well.
                if (clsHWInterface.SetCarrierOffset(m_eChannel, dOutOffsetValue) == RETURN_CODE_E.RETURN_OK &&
                    (!Pstandard.L_00.AlternateFormat || clsHWInterface.SetCarrierAmplitude(m_eChannel, dOutAmplitudeValue) == RETURN_CODE_E.RETURN_OK))
                {
                    // A noise carrier's first field is its noise level, not the amplitude.
                    if (m_eShape != WAVEFORM_SHAPE_E.WAVEFORM_NOISE)
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Amplitude = dOutAmplitudeValue;
                    // The clamped offset is stored for every shape, including noise and DC level.
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Offset = dOutOffsetValue;
                    // Amplitude and noise-level limits depend on the offset, so both ranges are
                    // queried again after it changes.
                    GetCarrierAmplitudeRange();
                    SettingsPanel.m_aCHSettings[(int)m_eChannel].GetCarrierNoiseLevelRange();

                    // The clamped pair is written back in the active format. For example, if the
                    // limits reduced the offset, the offset field shows the reduced value.
                    if (Pstandard.L_00.AlternateFormat == false)
                    {
                        Pstandard.TBD_00.Value = dOutAmplitudeValue;
                        Pstandard.TBD_10.Value = dOutOffsetValue;
                    }
                    else
                    {
                        clsUtility.AmplitudeToHighLowLevel(m_eShape, dOutAmplitudeValue, dOutOffsetValue, objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Vocm,
                                                           out dOutHighLevel, out dOutLowLevel);
                        Pstandard.TBD_00.Value = dOutHighLevel;
                        Pstandard.TBD_10.Value = dOutLowLevel;
                    }
                }
                else
                {
                    // On failure the model keeps its previous values and the driver's error
                    // description is shown modally.
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierOffset failed!" + clsUtility.GetErrorDescription(),
                                                        MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if ((bool)msgBoxWPF.ShowDialog()) { }
                }
            }
        }

        /// <summary>
        /// Pstandard.TBD_11 has three meanings: the stop frequency in sweep mode, otherwise the
        /// lead pulse delay for a pulse waveform, and otherwise the carrier phase. Each is stored
        /// in the model only if the driver accepts it.
        /// </summary>
        private void Carrier_TBD_11_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && m_bIsLoading == false)
            {
                if (m_eGenerationMode == GENERATION_MODE_E.SWEEP)
                {
                    if (e != null)
                    {
                        // If the stop frequency equals the start field, the field is reverted to
                        // the stored StopSweepFrequency before sending. The driver then receives
                        // the previous stop value, and an advisory is shown.
                        if (e.NewValue == Pstandard.TBD_01.Value) // Comparison of frequencies
                        {
                            Pstandard.TBD_11.Value = objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.StopSweepFrequency;
                            SetPositionAdviseMessage(Pstandard.TBD_11);         // Determines the position according to parameters to be considered
                            AdviseValueOver.SetTitle = "Out of Range";
                            AdviseValueOver.SetText = "\"Stop Frequency\" and \"Start Frequency\" must be different";
                            AdviseValueOver.Visibility = Visibility.Visible;
                        }
                    }
                    // The stop frequency is sent from the field itself, which is the reverted
                    // value when the equality check fired.
                    if (clsHWInterface.SetModulationSweepStopFrequency(m_eChannel, Pstandard.TBD_11.Value) != RETURN_CODE_E.RETURN_OK)
                    {
                        msgBoxWPF = new MessageBoxWnd();
                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationSweepStopFrequency failed!" + clsUtility.GetErrorDescription(),
                                                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                        if ((bool)msgBoxWPF.ShowDialog()) { }
                    }
                    else
                    {
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.StopSweepFrequency = Pstandard.TBD_11.Value;
                    }
                }
                else if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                {
                    // For a pulse waveform this field sets the lead pulse delay. The error box
                    // here omits the driver's error description.
                    if (clsHWInterface.SetCarrierLeadPulseDelay(m_eChannel, Pstandard.TBD_11.Value) != RETURN_CODE_E.RETURN_OK)
                    {
                        msgBoxWPF = new MessageBoxWnd();
                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierLeadPulseDelay failed!",
                                                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                        if ((bool)msgBoxWPF.ShowDialog()) { }
                    }
                    else
                    {
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.PulseDelay = Pstandard.TBD_11.Value;
                    }
                }
                else
                {
                    // Every other shape and mode uses the field as the carrier phase, sent as it
                    // stands.
                    if (clsHWInterface.SetCarrierPhase(m_eChannel, Pstandard.TBD_11.Value) != RETURN_CODE_E.RETURN_OK)
                    {
                        msgBoxWPF = new MessageBoxWnd();
                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierPhase failed!" + clsUtility.GetErrorDescription(),
                                                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                        if ((bool)msgBoxWPF.ShowDialog()) { }
                    }
                    else
                    {
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Phase = Pstandard.TBD_11.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the third carrier field. For a pulse it is the duty cycle in percent, or the
        /// pulse width when L_20 is in its alternate format. For a ramp it is the symmetry. Other
        /// shapes do nothing.
        /// </summary>
        private void Carrier_TBD_20_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && m_bIsLoading == false)
            {
                if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
                {
                    var dValue = 0.0;
                    var dPeriod = 0.0;
                    if (Pstandard.L_20.AlternateFormat == false)
                    {
                        if (!m_flagLabelChanging)
                        {
                            // The percentage is turned into a fraction rounded to three decimals.
                            // For example, 33.3333 becomes 0.333.
                            dValue = Math.Round((Pstandard.TBD_20.Value / 100), 3);
                        }
                        else
                        {
                            // While the label format is switching, the stored DutyCycle, which is
                            // kept in percent, is reused instead of the field's content.
                            dValue = Math.Round((objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.DutyCycle / 100), 3);
                        }
                    }
                    else
                    {
                        if (!m_flagLabelChanging)
                        {
                            // Width is divided by the period from the stored frequency. For
                            // example, at 1000 Hz the period is 0.001 s, and a width of 0.00025
                            // gives 0.25.
                            dPeriod = (1 / (objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Frequency));
                            dValue = Math.Round((Pstandard.TBD_20.Value / (dPeriod)), 3);
                        }
                        else
                        {
                            dValue = Math.Round((objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.DutyCycle / 100), 3);
                        }
                    }
                    // The driver receives the fraction, while the model stores it multiplied back
                    // by 100. So 0.25 is stored as a DutyCycle of 25.
                    if (clsHWInterface.SetCarrierDutyCycle(m_eChannel, dValue) == RETURN_CODE_E.RETURN_OK)
                    {
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.DutyCycle = 100 * dValue;
                        // A new duty cycle changes which frequencies and edge times are reachable,
                        // so those three ranges are refreshed before listeners are notified.
                        GetCarrierFrequencyRange();
                        GetCarrierLeadingEdgeRange();                       // Means that the interval resolution has been changed, so should be updated the rangers of channel's leading and trailing edge
                        GetCarrierTrailingEdgeRange();
                        CarrierParameterChanged(this);
                    }
                    else
                    {
                        msgBoxWPF = new MessageBoxWnd();
                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierDutyCycle failed!" + clsUtility.GetErrorDescription(),
                                                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                        if ((bool)msgBoxWPF.ShowDialog()) { }
                    }
                }
                else if (m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_RAMP)
                {
                    // Ramp symmetry is entered in percent but sent and stored as a fraction. For
                    // example, 50 becomes 0.5, unlike DutyCycle, which the model keeps in percent.
                    if (clsHWInterface.SetCarrierSymmetry(m_eChannel, ((Pstandard.TBD_20.Value) / 100)) == RETURN_CODE_E.RETURN_OK)
                    {
                        objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Symmetry = ((Pstandard.TBD_20.Value) / 100);
                    }
                    else
                    {
                        msgBoxWPF = new MessageBoxWnd();
                        SetParameterMsgBox();
                        msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierSymmetry failed!" + clsUtility.GetErrorDescription(),
                                                            MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                        if ((bool)msgBoxWPF.ShowDialog()) { }
                    }
                }
            }
        }

        /// <summary>
        /// Leading edge applies to pulse waveforms only. Once it is accepted, the frequency,
        /// duty-cycle and trailing-edge ranges are refreshed, because all of them share the same
        /// period.
        /// </summary>
        private void Carrier_TBD_21_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && m_bIsLoading == false && m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
            {
                if (clsHWInterface.SetCarrierLeadingEdge(m_eChannel, Pstandard.TBD_21.Value) == RETURN_CODE_E.RETURN_OK)
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.LeadingEdge = Pstandard.TBD_21.Value;
                    GetCarrierFrequencyRange();
                    GetCarrierDutyCycleRange();
                    GetCarrierTrailingEdgeRange();
                    CarrierParameterChanged(this);
                }
                else
                {
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierLeadingEdge failed!" + clsUtility.GetErrorDescription(),
                                                        MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if ((bool)msgBoxWPF.ShowDialog()) { }
                }
            }
        }

        /// <summary>
        /// Trailing edge mirrors the leading-edge handler. On success it refreshes the frequency,
        /// duty-cycle and leading-edge ranges before notifying listeners.
        /// </summary>
        private void Carrier_TBD_22_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && m_bIsLoading == false && m_eShape == WAVEFORM_SHAPE_E.WAVEFORM_PULSE)
            {
                if (clsHWInterface.SetCarrierTrailingEdge(m_eChannel, Pstandard.TBD_22.Value) == RETURN_CODE_E.RETURN_OK)
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.TrailingEdge = Pstandard.TBD_22.Value;
                    GetCarrierFrequencyRange();
                    GetCarrierDutyCycleRange();
                    GetCarrierLeadingEdgeRange();
                    CarrierParameterChanged(this);
                }
                else
                {
                    msgBoxWPF = new MessageBoxWnd();
                    SetParameterMsgBox();
                    msgBoxWPF.SetLabel(MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierTrailingEdge failed!" + clsUtility.GetErrorDescription(),
                                                        MESSAGEBOX_BUTTON_TYPE_E.OK, MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if ((bool)msgBoxWPF.ShowDialog()) { }
                }
            }
        }
    }
}
