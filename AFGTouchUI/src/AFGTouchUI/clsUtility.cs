using System;
using System.Text;
using System.Windows;
using MelleVex;
using System.Threading;
using System.ServiceProcess;
using DraviVex;

namespace AFGTouchUI
{
    /// <summary>
    /// Helpers shared by the UI: error text, message boxes, level conversions and service
    /// hand-over.
    /// </summary>
    public static class clsUtility
    {
        /// <summary>
        /// Return last AT Error description
        /// </summary>
        /// <returns>Last AT Error description</returns>
        public static string GetErrorDescription()
        {
            //Get AT Error
            string strError = string.Empty;
            ERROR_CODE_E eErrorCode = ERROR_CODE_E.NO_AT_ERROR;

            // The buffer capacities are passed as the maximum lengths the hardware layer may
            // write.
            StringBuilder strbDescription = new StringBuilder(500);
            StringBuilder strbSubDescription = new StringBuilder(500);
            uint u32SubErrorCode = 0;
            
            // A nonzero return is treated as the buffers being too small, and the message below
            // says so.
            if ((int)clsHWInterface.GetLastAtError(out eErrorCode, strbDescription, (uint)strbDescription.Capacity, strbSubDescription, (uint)strbSubDescription.Capacity, out u32SubErrorCode) == 0)
            {
                strError = "\n\rAT ERROR CODE: " + (uint)eErrorCode;
                strError += "\n\rDESCRIPTION: " + strbDescription;
                if (strbSubDescription.Length > 0)
                {
                    strError += "\n\rSUB DESCRIPTION: " + strbSubDescription;
                }
                // A sub-code of zero means none was given, so it is left out.
                if (u32SubErrorCode > 0)
                {
                    strError += "\n\rSUB ERROR CODE: " + u32SubErrorCode;
                }
            }
            else
            {
                strError = "\n\rIt is impossible to get the error description: string buffer too short!";
            }
            
            return strError; 
        }

        /// <summary>
        /// Thread Safe Message Box
        /// </summary>
        /// <param name="windowOwner">Current Control</param>
        /// <param name="strMessage">Message</param>
        /// <param name="strCaption">Caption</param>
        /// <param name="eBoxButton">Button</param>
        /// <param name="eBoxImage">Image</param>
        /// <returns>User Selection</returns>
        public static MessageBoxResult ShowMessageBox(Window windowOwner, string strMessage, string strCaption, MessageBoxButton eBoxButton, MessageBoxImage eBoxImage)
        {

            MessageBoxResult result = MessageBoxResult.Cancel;
            // WPF windows may only be touched from their dispatcher thread. From any other thread,
            // the call is marshalled there and returns the user's choice synchronously.
            if (!windowOwner.Dispatcher.CheckAccess())
            {
                object[] args = { windowOwner, strMessage, strCaption, eBoxButton, eBoxImage };

                //if we are on a different thread than the control we
                //are about to update, we must invoke the thread marshaller
                Func<Window, string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult> d = ShowMessageBox;
                result = (MessageBoxResult)windowOwner.Dispatcher.Invoke(d, args);
            }
            else
            {
                result = MessageBox.Show(windowOwner, strMessage, strCaption, eBoxButton, eBoxImage);
            }

            return result;
        }


        /// <summary>
        /// Converts a voltage value in a percentage scale value
        /// </summary>
        /// <param name="dVoltage">Voltage value</param>
        /// <param name="dFScale">Full scale</param>
        /// <returns>Percentage scale value</returns>
        public static double VoltageToPercentageConversion(double dVoltage, double dFScale)
        {
            // Maps a voltage to a scale where mid-scale is 1.0. With a full scale of 10, 5 V gives
            // 1.0, 10 V gives 1.5 and 0 V gives 0.5. This is the inverse of
            // PercentageToVoltageConversion.
            return ((dVoltage - dFScale / 2.0) / dFScale) + 1.0;
        }

        /// <summary>
        /// Converts a percentage value in a voltage scale value
        /// </summary>
        /// <param name="dPercentage">Percentage value</param>
        /// <param name="dFScale">Full scale</param>
        /// <returns>Volatage scale value</returns>
        public static double PercentageToVoltageConversion(double dPercentage, double dFScale)
        {
            // Inverse of the mapping above: with a full scale of 10, 1.5 gives 10 V. A full scale
            // of zero makes the forward conversion divide by zero.
            return (dFScale * (dPercentage - 1.0)) + dFScale / 2.0;
        }

        /// <summary>
        /// Method that starting to a specific amplitude check if this
        /// is respecting the ac limit.
        /// If this is true you will have the new offset.
        /// The amplitude will be the same if change.
        /// </summary>
        /// <param name="dAmplitude">Current amplitude</param>
        /// <param name="dOffset">Current offset</param>
        /// <param name="dVocm">Current Vocm</param>
        /// <param name="dHighLimit">High Limit</param>
        /// <param name="dLowLimit">Low Limit</param>
        /// <param name="dAmplitudeCorrected">New amplitude</param>
        /// <param name="dOffsetCorrected">New offset</param>
        public static void CheckAmplitudeLimit(double dAmplitude,
                                               double dOffset,
                                               double dVocm,
                                               double dHighLimit,
                                               double dLowLimit,
                                               out double dAmplitudeCorrected,
                                               out double dOffsetCorrected)
        {
            dOffsetCorrected = dOffset;
            dAmplitudeCorrected = dAmplitude;

            double dAuxOffset = 0.0;
            double dAuxLOffset = 0.0;

            dAmplitudeCorrected = dAmplitude;
            dOffsetCorrected = dOffset;

            // These are the peak and trough of the signal: offset plus or minus the amplitude
            // magnitude.
            dAuxOffset = Math.Abs(dAmplitude) + dOffset;
            dAuxLOffset = -Math.Abs(dAmplitude) + dOffset;

            // 1st case: abs(Amplitude) more than interval between high/low limit    
            if (Math.Abs(dAmplitude) > Math.Abs((dHighLimit - dLowLimit) / 2.0))
            {
                dAmplitudeCorrected = (dHighLimit - dLowLimit) / 2.0;
                CheckAmplitudeLimit(dAmplitudeCorrected, dOffsetCorrected, dVocm, dHighLimit, dLowLimit, out dAmplitudeCorrected, out dOffsetCorrected);
                return;
            }

            // 2nd case: DAC_V > DAC_V_UP_LIMIT    
            if (dAuxOffset > dHighLimit)
            {
                dOffsetCorrected = dHighLimit - Math.Abs(dAmplitude);
                CheckAmplitudeLimit(dAmplitudeCorrected, dOffsetCorrected, dVocm, dHighLimit, dLowLimit, out dAmplitudeCorrected, out dOffsetCorrected);
                return;
            }

            // 3rd case: DAC_V < DAC_V_LO_LIMIT   
            if (dAuxLOffset < dLowLimit)
            {
                dOffsetCorrected = dLowLimit + Math.Abs(dAmplitude);
            }
        }

        /// <summary>
        /// Method that send suspension command to pause the service required
        /// </summary>
        /// <param name="fPause">PAUSE/CONTINUE service</param>
        public static void PauseSCPIService( bool fPause )
        {
            try
            {
                NamedPipeServiceCommands objServiceCommands = new NamedPipeServiceCommands();
                ServiceControllerStatus? eServiceStatus = objServiceCommands.Status;
                // Status stays null until the service answers, so this waits for a real state
                // before deciding anything.
                while ( !eServiceStatus.HasValue ) 
                {
                    eServiceStatus = objServiceCommands.Status;

                    Thread.Sleep( 100 );
                }

                if ( fPause )
                {
                    if ( eServiceStatus.Value == ServiceControllerStatus.Running )
                    {
                        objServiceCommands.Pause();

                        bool fLoop = false;
                        // Attachment happens only once the service reports Paused.
                        do
                        {
                            eServiceStatus = objServiceCommands.Status;
                            if ( eServiceStatus.HasValue &&
                                eServiceStatus.Value == ServiceControllerStatus.Paused )
                            {
                                fLoop = true;
                            }
                        }
                        while ( !fLoop );

                        clsHWInterface.DeviceAttachEx();
                    }
                    else if ( eServiceStatus.Value == ServiceControllerStatus.Paused )
                    {
                        // service already paused
                    }
                }
                else// continue case
                {

                    // Resume acts only when the service is Paused. A Running service is left as it
                    // is.
                    if ( eServiceStatus.Value == ServiceControllerStatus.Paused )
                    {
                        clsHWInterface.DeviceDetachEx();

                        objServiceCommands.Continue();

                        bool fLoop = false;
                        do
                        {
                            eServiceStatus = objServiceCommands.Status;
                            if ( eServiceStatus.HasValue &&
                                eServiceStatus.Value == ServiceControllerStatus.Running )
                            {
                                fLoop = true;
                            }
                        }
                        while ( !fLoop );
                    }
                }

                objServiceCommands.Dispose();
            }
            catch ( Exception ex )
            {
                clsAtTrace.Log( ex );
            }
        }

        /// <summary>
        /// Method that return frequency
        /// </summary>
        /// <param name="bAlternateFormat">Alternate format</param>
        /// <param name="dControlValue">Control value</param>
        /// <returns>Frequency value</returns>
        public static double GetFrequencyValue(bool bAlternateFormat, double dControlValue)
        {
            double dFreqCorrected = 0.0;

            //If period form is active the correct freq is calculated
            if (!bAlternateFormat)
            {
                dFreqCorrected = dControlValue;
            }
            else
            {
                dFreqCorrected = 1.0 / (dControlValue);
            }

            return dFreqCorrected;
        }

        /// <summary>
        /// Method that get High/Low voltage from Amplitude
        /// </summary>
        /// <param name="dAmplitude">Amplitude</param>
        /// <param name="dOffset">Offset</param>
        /// <param name="dVocm">Vocm</param>
        /// <param name="dHighVoltage">Output High voltage</param>
        /// <param name="dLowVoltage">Output Low voltage</param>
        public static void AmplitudeToHighLowLevel(WAVEFORM_SHAPE_E eShape, double dAmplitude, double dOffset, double dVocm, out double dHighVoltage, out double dLowVoltage)
        {
            dHighVoltage = 0.0;
            dLowVoltage = 0.0;
            // Default for symmetric shapes. Amplitude 2 and offset 1 give high 3 and low -1.
            dHighVoltage = Math.Abs(dAmplitude) + dOffset;
            dLowVoltage = -Math.Abs(dAmplitude) + dOffset;

            // These one-sided shapes sit on the offset as their baseline, so low equals the
            // offset. Amplitude 2 and offset 1 give high 3 and low 1.
            if (eShape == WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE ||
                eShape == WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ ||
                eShape == WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN ||
                eShape == WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY ||
                eShape == WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE ||
                eShape == WAVEFORM_SHAPE_E.WAVEFORM_SINC)
            {
                dLowVoltage = dOffset;
            }
            else if (eShape == WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY)
            {
                dHighVoltage = dOffset + Math.Abs(dAmplitude) / 2.0;
                dLowVoltage = dOffset + -Math.Abs(dAmplitude) / 2.0;
            }
        }

        /// <summary>
        /// Method that get Amplitude and Offset from High/Low voltage
        /// </summary>
        /// <param name="dHighVoltage">High voltage</param>
        /// <param name="dLowVoltage">Low voltage</param>
        /// <param name="dVocm">Vocm</param>
        /// <param name="dAmplitude">Output Amplitude</param>
        /// <param name="dOffset">Output Offset</param>
        public static void HighLowLevelToAmplitude(WAVEFORM_SHAPE_E eShape, double dHighVoltage, double dLowVoltage, double dVocm, out double dAmplitude, out double dOffset)
        {
            dAmplitude = 0.0;
            dOffset = 0.0;

            // A low level above the high level is clamped to it before any result is computed.
            if (dLowVoltage > dHighVoltage)
            {
                dLowVoltage = dHighVoltage;
            }

            // Symmetric default, the inverse of AmplitudeToHighLowLevel: high 3 and low -1 give
            // amplitude 2 and offset 1.
            dAmplitude = (dHighVoltage - dLowVoltage) / 2.0;
            dOffset = dHighVoltage - Math.Abs(dAmplitude);

            if (eShape == WAVEFORM_SHAPE_E.WAVEFORM_HAVERSINE ||
                 eShape == WAVEFORM_SHAPE_E.WAVEFORM_LORENTZ ||
                 eShape == WAVEFORM_SHAPE_E.WAVEFORM_GAUSSIAN ||
                 eShape == WAVEFORM_SHAPE_E.WAVEFORM_EXP_DECAY ||
                 eShape == WAVEFORM_SHAPE_E.WAVEFORM_EXP_RISE ||
                 eShape == WAVEFORM_SHAPE_E.WAVEFORM_SINC)
            {
                // The baseline is the low level, and the amplitude is the full high-to-low
                // distance: high 3 and low 1 give amplitude 2 and offset 1.
                dAmplitude = dHighVoltage - dLowVoltage;
                dOffset = dLowVoltage;
            }
            else if (eShape == WAVEFORM_SHAPE_E.WAVEFORM_ARBITRARY)
            {
                // Peak-to-peak amplitude with a centred offset: high 2 and low 0 give amplitude 2
                // and offset 1.
                dAmplitude = dHighVoltage - dLowVoltage;
                dOffset = (dHighVoltage + dLowVoltage) / 2.0;
            }
        }

        /// <summary>
        /// Method that convert Noise Level from Voltage to Percentage
        /// </summary>
        /// <param name="dValueV">Noise level in Voltage</param>
        /// <returns>Noise level in Percentage</returns>
        public static double NoiseLevelVoltageToPercentage(double dValueV)
        {
            double dNoiseLevelP = 0.0;
            // With a full scale of 2 V, half scale is 1, so the percentage equals the voltage
            // numerically: 0.5 V gives 0.5.
            double dFullScaleVoltage = 2.0;

            dNoiseLevelP = dValueV / (dFullScaleVoltage / 2.0);
            return dNoiseLevelP;
        }

        /// <summary>
        /// Method that convert Noise Level from Percentage to Voltage
        /// </summary>
        /// <param name="dValueP">Noise level in Percentage</param>
        /// <returns>Noise level in Voltage</returns>
        public static double NoiseLevelPercentageToVoltage(double dValueP)
        {
            double dNoiseLevelV = 0.0;
            double dFullScaleVoltage = 2.0;

            dNoiseLevelV = dValueP * (dFullScaleVoltage / 2.0);
            return dNoiseLevelV;
        }
    }
}
