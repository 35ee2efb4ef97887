/*
 * Pushes values from the modulation panel's dials and toggles, and from the channel settings
 * panel, to the instrument through MelleVex.clsHWInterface. A value is copied into the per-channel
 * model in objFGDevice.ListFGChannel, indexed by m_eChannel, only after the hardware call returns
 * zero. Any nonzero return opens a modal error box prepared by SetParameterMsgBox and leaves that
 * model field alone. The meaning of each modulation dial depends on m_eModulationType, so those
 * handlers switch on it. After a successful write, handlers refresh dependent limits through the
 * Get...Range helpers and sometimes re-run sibling handlers with null arguments so that derived
 * values, such as the sweep period, follow. Every handler acts only once m_fInitialized is set,
 * and several also skip their work while m_bIsLoading is true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace AFGTouchUI
{
    public partial class MainForm : Window
    {
        #region modulation source events - 0401

        /// <summary>
        /// Handles the first modulation dial, whose role depends on the modulation type. For FM,
        /// AM, PM, PSK, FSK and PWM it is the modulation frequency, for sweep it is the rise time,
        /// and for burst it is the burst count. Only the burst case falls through to the
        /// channel-coupling step at the end; every other case returns before reaching it.
        /// </summary>
        private void Modulation_TBD_00_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            // Nothing is sent to the hardware before initialization completes or while
            // m_bIsLoading is set.
            if (m_fInitialized && !this.m_bIsLoading)
            {
                switch (m_eModulationType)
                {
                    // With no modulation selected the dial has no meaning, so the handler exits
                    // without touching hardware or model.
                    case MelleVex.MODULATION_TYPE_E.MODULATION_NONE:
                        return;
                    // These six modulation types share one meaning for this dial, so they share
                    // one hardware call.
                    case MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY:
                    case MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE:
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PHASE:
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PSK:
                    case MelleVex.MODULATION_TYPE_E.MODULATION_FSK:
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                        {
                            // The interface returns 0 on success; any other value is treated as
                            // failure and reported with clsUtility.GetErrorDescription appended to
                            // the message.
                            if (MelleVex.clsHWInterface.SetModulationFrequency(m_eChannel, Pmodulation.TBD_00.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationFrequency failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);

                                // ShowDialog blocks until the box closes, and its result is
                                // ignored. The return that follows skips the model update, so the
                                // model keeps the last value the hardware accepted.
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }

                            // The model is written only after the hardware has accepted the value,
                            // so model and instrument stay in step.
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.ModulationFrequency = Pmodulation.TBD_00.Value;
                            // Returning here rather than breaking means no coupling step runs for
                            // these modulation types.
                            return;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP:
                        {
                            // In sweep mode this dial is the rise time, which is sent on its own
                            // before the period is rebuilt from all three sweep times.
                            if (MelleVex.clsHWInterface.SetModulationSweepRiseTime(m_eChannel, Pmodulation.TBD_00.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationSweepRiseTime failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.SweepRiseTime = Pmodulation.TBD_00.Value;

                            // A new rise time changes the room left for the fall time and the
                            // allowed modulation frequency, so both ranges are refreshed before
                            // the period is recomputed.
                            GetModulationSweepFallTimeRange();
                            GetModulationFrequencyRange();
                            // The instrument takes the sweep period (rise + hold + return) only as
                            // the modulation frequency, which the hold handler sends and stores.
                            Modulation_TBD_01_ValueChangedEventHandler(null, null);
                            return;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_BURST:
                        {
                            uint u32Burst;

                            // A one-cycle burst always sends a count of 1 to the hardware,
                            // whatever the dial shows. Other burst types send the dial value.
                            if (m_eBurstType == MelleVex.BURST_TYPE_E.ONE_CYCLE)
                            {
                                u32Burst = 1;
                            }
                            else
                            {
                                // The cast to uint drops any fractional part of the dial value, so
                                // for example 3.7 becomes 3.
                                u32Burst = (uint)Pmodulation.TBD_00.Value;
                            }

                            // The burst count is not a separate setting. It travels with the
                            // current generation mode in a single SetRunMode call.
                            if (MelleVex.clsHWInterface.SetRunMode(m_eChannel, m_eGenerationMode, u32Burst) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "FunctionGeneratorRunMode failed!", CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                            }
                            else
                            {
                                // m_u32BurstNumber keeps the count actually sent, while the
                                // model's BurstCount keeps the dial value. For a one-cycle burst
                                // with the dial at 5, the hardware gets 1, m_u32BurstNumber is 1
                                // and BurstCount is 5.
                                m_u32BurstNumber = u32Burst;
                                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.BurstCount = (UInt32)Pmodulation.TBD_00.Value;
                                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.BurstType = m_eBurstType;
                            }

                            // Unlike the other cases, this break leads on to the coupling step,
                            // whether or not SetRunMode succeeded.
                            break;
                        }
                    default:
                        return;
                }

                // When AreChannelCoupled is true, CoupleChannels is called on the device object
                // after a burst change.
                if (objFGDevice.AreChannelCoupled)
                {
                    objFGDevice.CoupleChannels();
                }
            }
        }

        /// <summary>
        /// Handles the second modulation dial. It means AM depth for AM, deviation for FM, PM and
        /// PWM, hop frequency for FSK, hop phase for PSK, and hold time for sweep. For burst and no
        /// modulation it does nothing. The sweep case is also invoked directly, with null
        /// arguments, by the rise-time and return-time handlers to recompute the sweep period.
        /// </summary>
        private void Modulation_TBD_01_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            if (m_fInitialized && !this.m_bIsLoading)
            {
                switch (m_eModulationType)
                {
                    case MelleVex.MODULATION_TYPE_E.MODULATION_NONE:
                        break;
                    case MelleVex.MODULATION_TYPE_E.MODULATION_AMPLITUDE:
                        {
                            // The dial shows a percentage, but the hardware takes a fraction: a
                            // dial value of 50 is sent as 0.5, while the model below stores 50.
                            if (MelleVex.clsHWInterface.SetModulationAMAmplitude(m_eChannel, Pmodulation.TBD_01.Value / 100.0) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationAMAmplitude failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }

                            // The percentage form is stored, not the fraction that was sent to the
                            // hardware.
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.AMAmplitude = Pmodulation.TBD_01.Value;
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_FREQUENCY:
                        {
                            if (MelleVex.clsHWInterface.SetModulationFMDeviation(m_eChannel, Pmodulation.TBD_01.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationFMDeviation failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.FMDeviation = Pmodulation.TBD_01.Value;
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PHASE:
                        {
                            if (MelleVex.clsHWInterface.SetModulationPMDeviation(m_eChannel, Pmodulation.TBD_01.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationPMDeviation failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.PMDeviation = Pmodulation.TBD_01.Value;
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_FSK:
                        {
                            if (MelleVex.clsHWInterface.SetModulationFSKHopFrequency(m_eChannel, Pmodulation.TBD_01.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationFSKHopFrequency failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.FSKHopFrequency = Pmodulation.TBD_01.Value;
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PSK:
                        {
                            if (MelleVex.clsHWInterface.SetModulationPSKHopPhase(m_eChannel, Pmodulation.TBD_01.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationPSKHopPhase failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.PSKHopPhase = Pmodulation.TBD_01.Value;
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                        {
                            // Same percent-to-fraction scaling as for AM: a dial value of 25 is
                            // sent as 0.25, and the model keeps 25.
                            if (MelleVex.clsHWInterface.SetModulationPWMDeviation(m_eChannel, Pmodulation.TBD_01.Value / 100.0) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationPWMDeviation failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.PWMDeviation = Pmodulation.TBD_01.Value;
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP:
                        {
                            double dModulationFrequency;

                            // The sweep period is the sum of rise, hold and return times. For
                            // example, 0.2 + 0.1 + 0.2 gives 0.5, which is sent below as 1 / 0.5 =
                            // 2. If all three are zero, the double division yields positive
                            // infinity, and that is the value passed on.
                            dModulationFrequency = Pmodulation.TBD_00.Value + Pmodulation.TBD_01.Value + Pmodulation.TBD_10.Value;

                            // The hold time is never sent by itself; the hardware only receives
                            // the reciprocal of the whole period as the modulation frequency.
                            if (MelleVex.clsHWInterface.SetModulationFrequency(m_eChannel, 1 / dModulationFrequency) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationSweepRiseTime failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            // The modulation frequency range is refreshed once the new frequency
                            // has been accepted.
                            GetModulationFrequencyRange();

                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.SweepHoldTime = Pmodulation.TBD_01.Value;
                            // SweepPeriod stores the summed time itself, not the reciprocal that
                            // was sent, despite the variable's name.
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.SweepPeriod = dModulationFrequency;

                            // The rise and return ranges depend on the time the other parts of the
                            // period use, so both are refreshed after the hold time changes.
                            GetModulationSweepRiseTimeRange();
                            GetModulationSweepFallTimeRange();

                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_BURST:
                        {
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the third modulation dial. In sweep mode it is the return (fall) time. In PWM
        /// mode the dial value is not read at all: the carrier duty cycle stored in the model is
        /// re-sent instead. Other modulation types are ignored.
        /// </summary>
        private void Modulation_TBD_10_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            if (m_fInitialized && !this.m_bIsLoading)
            {
                switch (m_eModulationType)
                {
                    case MelleVex.MODULATION_TYPE_E.MODULATION_NONE:
                        break;
                    case MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP:
                        {
                            // The dial value is sent as the fall time and, on success, stored in
                            // the model as SweepReturnTime.
                            if (MelleVex.clsHWInterface.SetModulationSweepFallTime(m_eChannel, Pmodulation.TBD_10.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationSweepStopFrequency failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                                return;
                            }
                            objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.SweepReturnTime = Pmodulation.TBD_10.Value;

                            // The new return time changes the allowed modulation frequency and
                            // rise time, so those ranges are refreshed before the period is
                            // rebuilt.
                            GetModulationFrequencyRange();
                            GetModulationSweepRiseTimeRange();
                            // Re-running the hold-time handler recomputes rise + hold + return and
                            // sends the new period as the modulation frequency.
                            Modulation_TBD_01_ValueChangedEventHandler(null, null);
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                        {
                            // The model's duty cycle is a percentage. It is divided by 100 and
                            // rounded to three decimals, so 33.3333 is sent as 0.333.
                            if (MelleVex.clsHWInterface.SetCarrierDutyCycle(m_eChannel, Math.Round((objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.DutyCycle) / 100.0, 3)) == 0)
                            {
                                GetCarrierFrequencyRange();
                                GetCarrierLeadingEdgeRange();
                                GetCarrierTrailingEdgeRange();

                                // Only after the carrier frequency and edge ranges are refreshed
                                // is CarrierParameterChanged called, so it sees the updated
                                // ranges.
                                CarrierParameterChanged(this);
                            }
                            else
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierDutyCycle failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);

                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                            }
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_BURST:
                        {
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the fourth modulation dial, which is used only in sweep mode as the step count.
        /// No model field is written by this handler, whether the call succeeds or fails.
        /// </summary>
        private void Modulation_TBD_11_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            if (m_fInitialized && !this.m_bIsLoading)
            {
                switch (m_eModulationType)
                {
                    case MelleVex.MODULATION_TYPE_E.MODULATION_NONE:
                        break;
                    case MelleVex.MODULATION_TYPE_E.MODULATION_SWEEP:
                        {
                            if (MelleVex.clsHWInterface.SetModulationSweepStepNumber(m_eChannel, Pmodulation.TBD_11.Value) != 0)
                            {
                                msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                                SetParameterMsgBox();

                                msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetModulationSweepStepNumber failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                                if (msgBoxWPF.ShowDialog() == true)
                                {

                                }
                            }
                            break;
                        }
                    case MelleVex.MODULATION_TYPE_E.MODULATION_PWM:
                    case MelleVex.MODULATION_TYPE_E.MODULATION_BURST:
                        {
                            break;
                        }
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Responds to the modulation-source toggle. Button 0 selects the external source, and
        /// button 1 takes the waveform shape from the cell selected in the SBRunMode grid. Because
        /// b starts as true, any other SelectButton value behaves like button 0.
        /// </summary>
        private void ModulationSource_TS20_ValueChangedEventHandler(object sender, System.Windows.Input.MouseEventArgs e)
        {
            bool b = true;

            if (Pmodulation.TS_20.SelectButton == 0)
            {
                b = true;
            }
            else if (Pmodulation.TS_20.SelectButton == 1)
            {
                b = false;
            }

            if (m_fInitialized && !this.m_bIsLoading)
            {
                MelleVex.MODULATION_WAVEFORM_SHAPE_E sModulationShape;
                // The shape in effect before this change is kept so that ModulationShapeChanged
                // receives the previous value while m_eModulationShape already holds the new one.
                sModulationShape = m_eModulationShape;

                if (true == b)
                {
                    m_eModulationShape = MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_EXTERNAL;
                }
                else
                {
                    int iSelectedRow = Pmodulation.SBRunMode.GetRowCellSelected;
                    int iSelectedColumn = Pmodulation.SBRunMode.GetColumnCellSelected;
                    // The lookup key is the row number followed by the column number as text, so
                    // row 1, column 2 gives "12".
                    string sKey = iSelectedRow.ToString() + iSelectedColumn.ToString();

                    // The dictionary indexer throws KeyNotFoundException if no shape is registered
                    // for the selected cell.
                    m_eModulationShape = dictModulationWaveformShape[sKey];
                }
                ModulationShapeChanged(sModulationShape);
            }
        }

        /// <summary>
        /// Handles the noise level dial on the channel settings panel. The dial's voltage is
        /// converted to a percentage by clsUtility before sending, and it is the percentage, not
        /// the voltage, that is stored in the model. This handler is gated only by m_fInitialized,
        /// not by m_bIsLoading.
        /// </summary>
        private void NoiseLevel_TBD40_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            if (m_fInitialized)
            {
                double dOutput = clsUtility.NoiseLevelVoltageToPercentage(ChannelSettings.TBD_40.Value);

                if (MelleVex.clsHWInterface.SetCarrierNoiseLevel(m_eChannel, dOutput) == 0)
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.NoiseLevel = dOutput;

                    //58 offset range changes when changed the noise level*

                    GetCarrierAmplitudeRange();
                    GetCarrierOffsetRange();
                }
                else
                {
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();

                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierNoiseLevel failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if (msgBoxWPF.ShowDialog() == true)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Sends the Vocm dial value to the carrier and stores it unchanged in the model on
        /// success. It is gated only by m_fInitialized.
        /// </summary>
        private void Vocm_TBD30_ValueChangedEventHandler(object sender, NationalInstruments.Controls.ValueChangedEventArgs<Double> e)
        {
            if (m_fInitialized)
            {
                if (MelleVex.clsHWInterface.SetCarrierVocm(m_eChannel, ChannelSettings.TBD_30.Value) != 0)
                {
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();

                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierVocm failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if (msgBoxWPF.ShowDialog() == true)
                    {

                    }
                    return;
                }

                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.Vocm = ChannelSettings.TBD_30.Value;
            }
        }

        /// <summary>
        /// Sends the load impedance, gated only by m_fInitialized.
        /// </summary>
        private void LoadImpedance_TBD20_ValueChanged(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized)
            {
                if (MelleVex.clsHWInterface.SetCarrierLoadImpedance(m_eChannel, ChannelSettings.TBD_20.Value) == 0)
                {
                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.LoadImpedance = ChannelSettings.TBD_20.Value;

                    // The amplitude, offset and Vocm displays are refreshed only after the
                    // hardware accepts the new load; on failure they keep their previous state.
                    UpdateAmplitude();
                    UpdateOffset();

                    ChannelSettings.UpdateVocm();
                }
                else
                {
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();

                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierLoadImpedance failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if (msgBoxWPF.ShowDialog() == true)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Sends the carrier initial delay and mirrors it into the model only on success.
        /// </summary>
        private void InitialDelay_TBD11_ValueChanged(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized)
            {
                if (MelleVex.clsHWInterface.SetCarrierInitialDelay(m_eChannel, ChannelSettings.TBD_11.Value) != 0)
                {
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();

                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierInitialDelay failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if (msgBoxWPF.ShowDialog() == true)
                    {

                    }
                    return;
                }
                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.InitialDelay = ChannelSettings.TBD_11.Value;
            }
        }

        /// <summary>
        /// Handles the output high-limit dial and keeps the rule high &gt; low before sending. If
        /// high is below low, the two values are swapped. If they are equal, one of them is moved
        /// by its dial's Interval. For example, with both at 1.0 and an interval of 0.1, the low
        /// limit becomes 0.9. If both sit at the high dial's minimum, the high limit is raised
        /// instead.
        /// </summary>
        private void OutputHighLimit_TBD31_ValueChanged(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && !this.m_bIsLoading)
            {
                if (ChannelSettings.TBD_31.Value < ChannelSettings.TBD_41.Value)
                {
                    double value = ChannelSettings.TBD_31.Value;

                    // The swap goes through a temporary, because assigning TBD_31 first would
                    // overwrite the value TBD_41 needs.
                    ChannelSettings.TBD_31.Value = ChannelSettings.TBD_41.Value;
                    ChannelSettings.TBD_41.Value = value;

                    // The warning popup is anchored at the high-limit dial, which is the control
                    // the user just changed.
                    SetPositionAdviseMessage(ChannelSettings.TBD_31);
                    AdviseValueOver.SetTitle = "Out of Range";
                    AdviseValueOver.SetText = "\"Low Limit\" must be lower than \"High Limit\"";
                    AdviseValueOver.Visibility = Visibility.Visible;
                }
                else if (ChannelSettings.TBD_31.Value == ChannelSettings.TBD_41.Value)
                {
                    if (ChannelSettings.TBD_31.Value == ChannelSettings.TBD_31.Range.Minimum)
                    {
                        ChannelSettings.TBD_31.Value = ChannelSettings.TBD_31.Value + ChannelSettings.TBD_31.Interval;
                    }
                    else if (ChannelSettings.TBD_31.Value == ChannelSettings.TBD_31.Range.Maximum)
                    {
                        ChannelSettings.TBD_41.Value = ChannelSettings.TBD_41.Value - ChannelSettings.TBD_41.Interval;
                    }
                    else
                    {
                        ChannelSettings.TBD_41.Value = ChannelSettings.TBD_41.Value - ChannelSettings.TBD_41.Interval;
                    }

                    SetPositionAdviseMessage(ChannelSettings.TBD_31);
                    AdviseValueOver.SetTitle = "Out of Range";
                    AdviseValueOver.SetText = "\"Low Limit\" must be lower than \"High Limit\"";
                    AdviseValueOver.Visibility = Visibility.Visible;
                }

                double dOutput = 0;
                // The dial's volt value is converted by VoltageToPercentageConversion before being
                // sent, while the model stores the volt value.
                dOutput = clsUtility.VoltageToPercentageConversion(ChannelSettings.TBD_31.Value, 2.0);

                if (MelleVex.clsHWInterface.SetCarrierOutputHighLimit(m_eChannel, dOutput) == 0)
                {
                    // A new high limit changes what the low-limit dial may take, so its range is
                    // refreshed.
                    ChannelSettings.GetCarrierOutputLowLimitRange();

                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.OutputHighLimit =  ChannelSettings.TBD_31.Value;

                    // The Carrier_TBD_00 and Carrier_TBD_10 handlers are re-run with null
                    // arguments once the new limit has been accepted.
                    Carrier_TBD_00_ValueChangedEventHandler(null, null);
                    Carrier_TBD_10_ValueChangedEventHandler(null, null);
                }
                else
                {
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();

                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierOutputHighLimit failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if (msgBoxWPF.ShowDialog() == true)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Mirror of the high-limit handler for the low-limit dial. It applies the same
        /// swap-or-nudge rule, anchors the warning at TBD_41, sends the converted low limit, and
        /// refreshes the high-limit range on success.
        /// </summary>
        private void OutputLowLimit_TBD41_ValueChanged(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized && !this.m_bIsLoading)
            {
                if (ChannelSettings.TBD_31.Value < ChannelSettings.TBD_41.Value)
                {
                    double value = ChannelSettings.TBD_31.Value;

                    ChannelSettings.TBD_31.Value = ChannelSettings.TBD_41.Value;
                    ChannelSettings.TBD_41.Value = value;

                    SetPositionAdviseMessage(ChannelSettings.TBD_41);
                    AdviseValueOver.SetTitle = "Out of Range";
                    AdviseValueOver.SetText = "\"Low Limit\" must be lower than \"High Limit\"";
                    AdviseValueOver.Visibility = Visibility.Visible;
                }
                else if (ChannelSettings.TBD_31.Value == ChannelSettings.TBD_41.Value)
                {
                    // Even when the low dial was the one moved, the equal case still checks the
                    // high dial's range. It raises the high limit only when both are at that
                    // minimum, and otherwise lowers the low limit.
                    if (ChannelSettings.TBD_31.Value == ChannelSettings.TBD_31.Range.Minimum)
                    {
                        ChannelSettings.TBD_31.Value = ChannelSettings.TBD_31.Value + ChannelSettings.TBD_31.Interval;
                    }
                    else if (ChannelSettings.TBD_31.Value == ChannelSettings.TBD_31.Range.Maximum)
                    {
                        ChannelSettings.TBD_41.Value = ChannelSettings.TBD_41.Value - ChannelSettings.TBD_41.Interval;
                    }
                    else
                    {
                        ChannelSettings.TBD_41.Value = ChannelSettings.TBD_41.Value - ChannelSettings.TBD_41.Interval;
                    }

                    SetPositionAdviseMessage(ChannelSettings.TBD_41);
                    AdviseValueOver.SetTitle = "Out of Range";
                    AdviseValueOver.SetText = "\"Low Limit\" must be lower than \"High Limit\"";
                    AdviseValueOver.Visibility = Visibility.Visible;
                }

                double dOutput = 0;
                dOutput = clsUtility.VoltageToPercentageConversion(ChannelSettings.TBD_41.Value, 2.0);

                if (MelleVex.clsHWInterface.SetCarrierOutputLowLimit(m_eChannel, dOutput) == 0)
                {
                    // A new low limit changes what the high-limit dial may take, so its range is
                    // refreshed.
                    ChannelSettings.GetCarrierOutputHighLimitRange();

                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.OutputLowLimit = ChannelSettings.TBD_41.Value;

                    Carrier_TBD_00_ValueChangedEventHandler(null, null);
                    Carrier_TBD_10_ValueChangedEventHandler(null, null);
                }
                else
                {
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();

                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetCarrierOutputLowLimit failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if (msgBoxWPF.ShowDialog() == true)
                    {

                    }
                }
            }
        }
        /// <summary>
        /// Sends the full-scale correction gain unchanged and stores it in the model only on
        /// success.
        /// </summary>
        private void FullScaleCorrection_TBD21_ValueChanged(object sender, NationalInstruments.Controls.ValueChangedEventArgs<double> e)
        {
            if (m_fInitialized)
            {
                if (MelleVex.clsHWInterface.SetFullScaleCorrectionGain(m_eChannel, ChannelSettings.TBD_21.Value) != 0)
                {
                    msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                    SetParameterMsgBox();

                    msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "SetFullScaleCorrectionGain failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                    if (msgBoxWPF.ShowDialog() == true)
                    {

                    }
                    return;
                }
                objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelCarrier.FullScaleCorrection = ChannelSettings.TBD_21.Value;
            }
        }

        /// <summary>
        /// Handles the sweep trigger toggle on mouse-up. Button 0 disables the trigger and button 1
        /// enables it. Any other SelectButton value leaves bSetting at its initial true.
        /// </summary>
        private void PreviewToggleSwitchMouseUp_TS21(object sender, MouseEventArgs e)
        {
            if (m_fInitialized && !this.m_bIsLoading)
            {
                bool? bSetting = true;

                if (Pmodulation.TS_21.SelectButton == 0)
                {
                    bSetting = false;
                }
                else if (Pmodulation.TS_21.SelectButton == 1)
                {
                    bSetting = true;
                }

                if (bSetting != null)
                {
                    // The hardware is told first; the model's EnableSweepTrigger follows only if
                    // the call returns 0.
                    if (MelleVex.clsHWInterface.EnableModulationSweepTrigger(m_eChannel, (bool)bSetting) != 0)
                    {
                        msgBoxWPF = new CustomControlLibrary.MessageBoxWnd();
                        SetParameterMsgBox();

                        msgBoxWPF.SetLabel(CCLibrary.MESSAGEBOX_TYPE_E.SOFTWARE_ERROR, "EnableModulationSweepTrigger failed!" + clsUtility.GetErrorDescription(), CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.OK, CCLibrary.MESSAGEBOX_BUTTON_TYPE_E.EMPTY);
                        if (msgBoxWPF.ShowDialog() == true)
                        {

                        }

                        // On failure the routed mouse event is marked handled, so WPF does not
                        // invoke later handlers for it that were registered without
                        // handledEventsToo. On success the event continues to route.
                        e.Handled = true;
                        return;
                    }

                    objFGDevice.ListFGChannel[(int)m_eChannel].FGChannelModulation.EnableSweepTrigger = (bool)bSetting;
                }
            }
        }

        #endregion

    }
}
