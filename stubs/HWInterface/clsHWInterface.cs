// Stand-in for the instrument's hardware API, MelleVex.clsHWInterface: the driver layer through
// which the program talks to the USB arbitrary function generator (not available here).
// It simulates one instrument model, with no device and no P/Invoke: it keeps each value set per
// channel and gives it back, answers every range from one table of the model's limits, refuses a
// value outside its range and records it as the last error, stores arbitrary samples and hands
// them back, and keeps a running state. Only the members the program calls.
#region References
using System;
using System.Collections.Generic;
using System.Text;
#endregion //References

namespace MelleVex
{
    /// <summary>
    /// Simulated instrument: every member returns RETURN_OK, or RETURN_NOT_OK with the reason
    /// left for GetLastAtError.
    /// </summary>
    public static class clsHWInterface
    {
        #region Simulated model
        private const FW_MODEL_E MODEL = FW_MODEL_E.AFG_MODEL;
        private const byte MODEL_CHANNELS = 2;
        private const SAMPLE_RATE_E MODEL_SAMPLE_RATE = SAMPLE_RATE_E.SR_2_5GS;
        private const VERTICAL_RESOLUTION_E MODEL_RESOLUTION = VERTICAL_RESOLUTION_E.RES_14BITS;
        private const string FIRMWARE_RELEASE = "SIM 1.0.0";
        private const string FIRMWARE_TIMESTAMP = "2024-01-01 00:00:00";
        /// <summary>
        /// Length of the waveform tables: at most this many arbitrary samples are accepted.
        /// </summary>
        private const uint TABLE_LENGTH = 16384;
        /// <summary>
        /// Channel index of the values that belong to the whole device.
        /// </summary>
        private const int DEVICE_WIDE = -1;

        /// <summary>
        /// The model's limits: parameter name -> { minimum, maximum, increment, power-on value }.
        /// Fractions are 0..1 (duty cycle, symmetry, AM depth, PWM deviation, output limits as
        /// -1..+1 V, noise level as 1 V full scale); times in s, frequencies in Hz, phases in
        /// degrees, the external clock in MHz.
        /// </summary>
        private static readonly Dictionary<string, double[]> m_dictLimits = new Dictionary<string, double[]>
        {
            { "CarrierAmplitude",            new double[] { 0.0, 2.0, 1e-4, 0.5 } },
            { "CarrierOffset",               new double[] { -1.0, 1.0, 1e-4, 0.0 } },
            { "CarrierFrequency",            new double[] { 1e-3, 250e6, 1e-3, 1e6 } },
            { "CarrierPhase",                new double[] { 0.0, 360.0, 0.01, 0.0 } },
            { "CarrierDutyCycle",            new double[] { 0.001, 0.999, 0.001, 0.5 } },
            { "CarrierSymmetry",             new double[] { 0.0, 1.0, 0.001, 0.5 } },
            { "CarrierLeadingEdge",          new double[] { 1e-9, 1e-3, 1e-12, 1e-9 } },
            { "CarrierTrailingEdge",         new double[] { 1e-9, 1e-3, 1e-12, 1e-9 } },
            { "CarrierLeadPulseDelay",       new double[] { 0.0, 1.0, 1e-12, 0.0 } },
            { "CarrierNoiseLevel",           new double[] { 0.0, 1.0, 1e-3, 0.0 } },
            { "CarrierVocm",                 new double[] { -1.0, 1.0, 1e-3, 0.0 } },
            { "CarrierLoadImpedance",        new double[] { 1.0, 1e6, 1.0, 50.0 } },
            { "CarrierInitialDelay",         new double[] { 0.0, 10.0, 1e-12, 0.0 } },
            { "CarrierOutputHighLimit",      new double[] { 0.0, 1.0, 1e-4, 1.0 } },
            { "CarrierOutputLowLimit",       new double[] { 0.0, 1.0, 1e-4, 0.0 } },
            { "FullScaleCorrectionGain",     new double[] { 0.9, 1.1, 1e-4, 1.0 } },
            { "ModulationFrequency",         new double[] { 1e-3, 50e6, 1e-3, 10e3 } },
            { "ModulationAMAmplitude",       new double[] { 0.0, 1.0, 0.001, 0.5 } },
            { "ModulationFMDeviation",       new double[] { 0.0, 100e6, 1e-3, 1e6 } },
            { "ModulationPMDeviation",       new double[] { 0.0, 360.0, 0.01, 90.0 } },
            { "ModulationPWMDeviation",      new double[] { 0.0, 0.5, 0.001, 0.2 } },
            { "ModulationFSKHopFrequency",   new double[] { 1e-3, 250e6, 1e-3, 1e6 } },
            { "ModulationPSKHopPhase",       new double[] { 0.0, 360.0, 0.01, 90.0 } },
            { "ModulationSweepRiseTime",     new double[] { 1e-3, 500.0, 1e-6, 0.5 } },
            { "ModulationSweepFallTime",     new double[] { 0.0, 500.0, 1e-6, 0.0 } },
            { "ModulationSweepStopFrequency", new double[] { 1e-3, 250e6, 1e-3, 1e6 } },
            { "ModulationSweepStepNumber",   new double[] { 2.0, 16384.0, 1.0, 2048.0 } },
            { "TriggerTimerInterval",        new double[] { 1e-6, 1000.0, 1e-9, 1e-3 } },
            { "TriggerInputThreshold",       new double[] { 0.0, 3.3, 0.01, 1.65 } },
            { "MarkerLevel",                 new double[] { 0.0, 3.3, 0.01, 2.0 } },
            { "MarkerSkew",                  new double[] { 0.0, 100e-9, 100e-12, 0.0 } },
            { "ExternalClockRate",           new double[] { 1.0, 100.0, 0.1, 10.0 } },
        };
        #endregion //Simulated model

        #region State
        private static byte m_u8NumberOfChannels;
        private static bool m_bAttached;
        private static bool m_bRunning;
        private static Dictionary<string, double> m_dictDevice;
        private static Dictionary<string, double>[] m_adictChannel;
        private static Dictionary<string, double[]>[] m_adictSamples;
        private static ERROR_CODE_E m_eLastError;
        private static string m_strLastDescription;
        private static string m_strLastSubDescription;
        private static uint m_u32LastSubCode;

        static clsHWInterface()
        {
            Reset(MODEL_CHANNELS);
        }
        #endregion //State

        #region Init and attach
        public static RETURN_CODE_E FunctionGeneratorInit()
        {
            Reset(MODEL_CHANNELS);
            m_bAttached = true;
            return RETURN_CODE_E.RETURN_OK;
        }

        public static RETURN_CODE_E SetDemoMode(ushort u16NumChannels)
        {
            if (u16NumChannels == 0 || u16NumChannels > (ushort)CHANNEL_E.CHANNEL_NUM)
            {
                return SetError(ERROR_CODE_E.INITIALIZATION_ERROR, "Demo mode refused", u16NumChannels + " channels, 1 to " + (int)CHANNEL_E.CHANNEL_NUM + " accepted", DEVICE_WIDE);
            }
            Reset((byte)u16NumChannels);
            m_bAttached = true;
            return RETURN_CODE_E.RETURN_OK;
        }

        public static RETURN_CODE_E DeviceAttachEx()
        {
            m_bAttached = true;
            return RETURN_CODE_E.RETURN_OK;
        }

        /// <summary>
        /// Releases the device: generation stops and cannot start again until it is attached.
        /// </summary>
        public static RETURN_CODE_E DeviceDetachEx()
        {
            m_bRunning = false;
            m_bAttached = false;
            return RETURN_CODE_E.RETURN_OK;
        }
        #endregion //Init and attach

        #region Instrument type and firmware
        public static RETURN_CODE_E GetInstrumentType(out FW_MODEL_E eFirmwareModel, out byte u8NumberOfEffectiveChannels, out SAMPLE_RATE_E eSampleRate, out VERTICAL_RESOLUTION_E eResolution)
        {
            eFirmwareModel = MODEL;
            u8NumberOfEffectiveChannels = m_u8NumberOfChannels;
            eSampleRate = MODEL_SAMPLE_RATE;
            eResolution = MODEL_RESOLUTION;
            return RETURN_CODE_E.RETURN_OK;
        }

        public static RETURN_CODE_E GetFirmwareRelease(CHANNEL_E eChannel, StringBuilder strbRelease, uint u32Capacity)
        {
            return CopyText(eChannel, "Firmware release", FIRMWARE_RELEASE, strbRelease, u32Capacity);
        }

        public static RETURN_CODE_E GetFirmwareTimeStamp(CHANNEL_E eChannel, StringBuilder strbTimeStamp, uint u32Capacity)
        {
            return CopyText(eChannel, "Firmware time stamp", FIRMWARE_TIMESTAMP, strbTimeStamp, u32Capacity);
        }
        #endregion //Instrument type and firmware

        #region Carrier
        public static RETURN_CODE_E SetCarrierShape(CHANNEL_E eChannel, WAVEFORM_SHAPE_E eShape)
        {
            return SetEnum(eChannel, "CarrierShape", eShape);
        }

        public static RETURN_CODE_E SetCarrierAmplitude(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierAmplitude", dValue);
        }

        public static RETURN_CODE_E SetCarrierOffset(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierOffset", dValue);
        }

        public static RETURN_CODE_E SetCarrierFrequency(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierFrequency", dValue);
        }

        public static RETURN_CODE_E SetCarrierPhase(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierPhase", dValue);
        }

        public static RETURN_CODE_E SetCarrierDutyCycle(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierDutyCycle", dValue);
        }

        public static RETURN_CODE_E SetCarrierSymmetry(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierSymmetry", dValue);
        }

        public static RETURN_CODE_E SetCarrierLeadingEdge(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierLeadingEdge", dValue);
        }

        public static RETURN_CODE_E SetCarrierTrailingEdge(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierTrailingEdge", dValue);
        }

        public static RETURN_CODE_E SetCarrierLeadPulseDelay(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierLeadPulseDelay", dValue);
        }

        public static RETURN_CODE_E SetCarrierNoiseLevel(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierNoiseLevel", dValue);
        }

        public static RETURN_CODE_E SetCarrierVocm(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierVocm", dValue);
        }

        public static RETURN_CODE_E SetCarrierLoadImpedance(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierLoadImpedance", dValue);
        }

        public static RETURN_CODE_E SetCarrierInitialDelay(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierInitialDelay", dValue);
        }

        public static RETURN_CODE_E SetCarrierOutputHighLimit(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierOutputHighLimit", dValue);
        }

        public static RETURN_CODE_E SetCarrierOutputLowLimit(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "CarrierOutputLowLimit", dValue);
        }

        public static RETURN_CODE_E SetFullScaleCorrectionGain(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "FullScaleCorrectionGain", dValue);
        }

        public static RETURN_CODE_E GetCarrierAmplitude(CHANNEL_E eChannel, out double dValue)
        {
            return GetValue(eChannel, "CarrierAmplitude", out dValue);
        }

        public static RETURN_CODE_E GetCarrierOffset(CHANNEL_E eChannel, out double dValue)
        {
            return GetValue(eChannel, "CarrierOffset", out dValue);
        }

        public static RETURN_CODE_E GetCarrierVocm(CHANNEL_E eChannel, out double dValue)
        {
            return GetValue(eChannel, "CarrierVocm", out dValue);
        }

        public static RETURN_CODE_E GetCarrierAmplitudeRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierAmplitude", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierOffsetRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierOffset", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierFrequencyRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierFrequency", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierPhaseRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierPhase", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierDutyCycleRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierDutyCycle", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierSymmetryRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierSymmetry", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierLeadingEdgeRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierLeadingEdge", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierTrailingEdgeRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierTrailingEdge", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierLeadPulseDelayRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierLeadPulseDelay", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierNoiseLevelRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierNoiseLevel", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierVocmRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierVocm", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierLoadImpedanceRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierLoadImpedance", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierInitialDelayRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierInitialDelay", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierOutputHighLimitRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierOutputHighLimit", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetCarrierOutputLowLimitRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "CarrierOutputLowLimit", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetFullScaleCorrectionGainRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "FullScaleCorrectionGain", out dMin, out dMax, out dInc);
        }
        #endregion //Carrier

        #region Modulation
        public static RETURN_CODE_E SetModulationType(CHANNEL_E eChannel, MODULATION_TYPE_E eType)
        {
            return SetEnum(eChannel, "ModulationType", eType);
        }

        public static RETURN_CODE_E SetModulationShape(CHANNEL_E eChannel, MODULATION_WAVEFORM_SHAPE_E eShape)
        {
            return SetEnum(eChannel, "ModulationShape", eShape);
        }

        public static RETURN_CODE_E SetModulationFrequency(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationFrequency", dValue);
        }

        public static RETURN_CODE_E SetModulationAMAmplitude(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationAMAmplitude", dValue);
        }

        public static RETURN_CODE_E SetModulationFMDeviation(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationFMDeviation", dValue);
        }

        public static RETURN_CODE_E SetModulationPMDeviation(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationPMDeviation", dValue);
        }

        public static RETURN_CODE_E SetModulationPWMDeviation(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationPWMDeviation", dValue);
        }

        public static RETURN_CODE_E SetModulationFSKHopFrequency(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationFSKHopFrequency", dValue);
        }

        public static RETURN_CODE_E SetModulationPSKHopPhase(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationPSKHopPhase", dValue);
        }

        public static RETURN_CODE_E GetModulationFrequencyRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationFrequency", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationAMAmplitudeRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationAMAmplitude", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationFMDeviationRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationFMDeviation", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationPMDeviationRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationPMDeviation", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationPWMDeviationRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationPWMDeviation", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationFSKHopFrequencyRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationFSKHopFrequency", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationPSKHopPhaseRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationPSKHopPhase", out dMin, out dMax, out dInc);
        }
        #endregion //Modulation

        #region Sweep
        public static RETURN_CODE_E SetModulationSweepMode(CHANNEL_E eChannel, SWEEP_MODE_E eMode)
        {
            return SetEnum(eChannel, "ModulationSweepMode", eMode);
        }

        public static RETURN_CODE_E SetModulationSweepRiseTime(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationSweepRiseTime", dValue);
        }

        public static RETURN_CODE_E SetModulationSweepFallTime(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationSweepFallTime", dValue);
        }

        public static RETURN_CODE_E SetModulationSweepStopFrequency(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationSweepStopFrequency", dValue);
        }

        public static RETURN_CODE_E SetModulationSweepStepNumber(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "ModulationSweepStepNumber", dValue);
        }

        public static RETURN_CODE_E EnableModulationSweepTrigger(CHANNEL_E eChannel, bool bEnable)
        {
            return SetValue((int)eChannel, "ModulationSweepTrigger", bEnable ? 1 : 0);
        }

        public static RETURN_CODE_E GetModulationSweepRiseTimeRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationSweepRiseTime", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationSweepFallTimeRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationSweepFallTime", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationSweepStopFrequencyRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationSweepStopFrequency", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetModulationSweepStepNumberRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "ModulationSweepStepNumber", out dMin, out dMax, out dInc);
        }
        #endregion //Sweep

        #region Trigger
        public static RETURN_CODE_E SetTriggerSource(CHANNEL_E eChannel, TRIGGER_SOURCE_E eSource)
        {
            return SetEnum(eChannel, "TriggerSource", eSource);
        }

        public static RETURN_CODE_E SetTriggerSlope(CHANNEL_E eChannel, TRIGGER_SLOPE_E eSlope)
        {
            return SetEnum(eChannel, "TriggerSlope", eSlope);
        }

        public static RETURN_CODE_E SetTriggerTimerInterval(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "TriggerTimerInterval", dValue);
        }

        public static RETURN_CODE_E SetTriggerInputThreshold(double dValue)
        {
            return SetValue(DEVICE_WIDE, "TriggerInputThreshold", dValue);
        }

        /// <summary>
        /// Forced trigger: raised by SetTriggerEvent, lowered by ClearTriggerEvent.
        /// </summary>
        public static RETURN_CODE_E SetTriggerEvent(CHANNEL_E eChannel)
        {
            return SetValue((int)eChannel, "TriggerEvent", 1);
        }

        public static RETURN_CODE_E ClearTriggerEvent(CHANNEL_E eChannel)
        {
            return SetValue((int)eChannel, "TriggerEvent", 0);
        }

        public static RETURN_CODE_E GetTriggerTimerIntervalRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "TriggerTimerInterval", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetTriggerInputThresholdRange(out double dMin, out double dMax, out double dInc)
        {
            return GetRange("TriggerInputThreshold", out dMin, out dMax, out dInc);
        }
        #endregion //Trigger

        #region Marker
        public static RETURN_CODE_E SetMarkerLevel(double dValue)
        {
            return SetValue(DEVICE_WIDE, "MarkerLevel", dValue);
        }

        public static RETURN_CODE_E SetMarkerSkew(CHANNEL_E eChannel, double dValue)
        {
            return SetValue((int)eChannel, "MarkerSkew", dValue);
        }

        public static RETURN_CODE_E EnableMarker(CHANNEL_E eChannel, bool bEnable)
        {
            return SetValue((int)eChannel, "MarkerEnabled", bEnable ? 1 : 0);
        }

        public static RETURN_CODE_E GetMarkerLevelRange(out double dMin, out double dMax, out double dInc)
        {
            return GetRange("MarkerLevel", out dMin, out dMax, out dInc);
        }

        public static RETURN_CODE_E GetMarkerSkewRange(CHANNEL_E eChannel, out double dMin, out double dMax, out double dInc)
        {
            return GetRange(eChannel, "MarkerSkew", out dMin, out dMax, out dInc);
        }
        #endregion //Marker

        #region Clock
        /// <summary>
        /// The external frequency (MHz) is checked and kept whichever source is chosen.
        /// </summary>
        public static RETURN_CODE_E SetReferenceClock(bool bExternal, double dFrequency)
        {
            if (SetValue(DEVICE_WIDE, "ExternalClockRate", dFrequency) != RETURN_CODE_E.RETURN_OK)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            return SetValue(DEVICE_WIDE, "ReferenceClockExternal", bExternal ? 1 : 0);
        }

        public static RETURN_CODE_E GetExternalClockRateRange(out double dMin, out double dMax, out double dInc)
        {
            return GetRange("ExternalClockRate", out dMin, out dMax, out dInc);
        }
        #endregion //Clock

        #region Run/stop and channels
        public static RETURN_CODE_E FunctionGeneratorRun()
        {
            if (!m_bAttached)
            {
                return SetError(ERROR_CODE_E.CHANNEL_START_ERROR, "Generation not started", "The device is detached", DEVICE_WIDE);
            }
            m_bRunning = true;
            return RETURN_CODE_E.RETURN_OK;
        }

        public static RETURN_CODE_E FunctionGeneratorStop()
        {
            m_bRunning = false;
            return RETURN_CODE_E.RETURN_OK;
        }

        public static RETURN_CODE_E SetRunMode(CHANNEL_E eChannel, GENERATION_MODE_E eMode, uint u32BurstCount)
        {
            if (SetEnum(eChannel, "RunMode", eMode) != RETURN_CODE_E.RETURN_OK)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            return SetValue((int)eChannel, "BurstCount", u32BurstCount);
        }

        public static RETURN_CODE_E SetChannelDisabled(CHANNEL_E eChannel, bool bDisabled)
        {
            return SetValue((int)eChannel, "ChannelDisabled", bDisabled ? 1 : 0);
        }

        /// <summary>
        /// Coupling reconfigures every channel, so it is refused while generating.
        /// </summary>
        public static RETURN_CODE_E SetChannelsCoupled(bool bCoupled)
        {
            if (m_bRunning)
            {
                return SetError(ERROR_CODE_E.CHECK_ERROR, "Channels coupling refused", "Stop the generation first", DEVICE_WIDE);
            }
            return SetValue(DEVICE_WIDE, "ChannelsCoupled", bCoupled ? 1 : 0);
        }
        #endregion //Run/stop and channels

        #region Arbitrary samples
        public static RETURN_CODE_E SetCarrierWaveformArbitrary(CHANNEL_E eChannel, double[] adSamples, uint u32Count)
        {
            return SetSamples(eChannel, "Carrier", adSamples, u32Count);
        }

        public static RETURN_CODE_E SetModulationWaveformArbitrary(CHANNEL_E eChannel, double[] adSamples, uint u32Count)
        {
            return SetSamples(eChannel, "Modulation", adSamples, u32Count);
        }

        public static RETURN_CODE_E SetModulationSweepUserDefinedProfile(CHANNEL_E eChannel, double[] adSamples, uint u32Count)
        {
            return SetSamples(eChannel, "Sweep", adSamples, u32Count);
        }

        public static RETURN_CODE_E GetCarrierWaveformSamples(CHANNEL_E eChannel, double[] adSamples)
        {
            return GetSamples(eChannel, "Carrier", adSamples);
        }

        public static RETURN_CODE_E GetModulationWaveformSamples(CHANNEL_E eChannel, double[] adSamples)
        {
            return GetSamples(eChannel, "Modulation", adSamples);
        }

        public static RETURN_CODE_E GetSweepWaveformSamples(CHANNEL_E eChannel, double[] adSamples)
        {
            return GetSamples(eChannel, "Sweep", adSamples);
        }
        #endregion //Arbitrary samples

        #region Last error
        /// <summary>
        /// Copies the last error. As with the C buffers it stands for, each text needs room for
        /// its terminating zero; if one does not fit, nothing is copied and RETURN_NOT_OK returns.
        /// </summary>
        public static RETURN_CODE_E GetLastAtError(out ERROR_CODE_E eErrorCode, StringBuilder strbDescription, uint u32DescriptionLength, StringBuilder strbSubDescription, uint u32SubDescriptionLength, out uint u32SubErrorCode)
        {
            eErrorCode = m_eLastError;
            u32SubErrorCode = m_u32LastSubCode;
            if (m_strLastDescription.Length >= u32DescriptionLength || m_strLastSubDescription.Length >= u32SubDescriptionLength)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            strbDescription.Clear().Append(m_strLastDescription);
            strbSubDescription.Clear().Append(m_strLastSubDescription);
            return RETURN_CODE_E.RETURN_OK;
        }
        #endregion //Last error

        #region Simulation
        private static void Reset(byte u8NumberOfChannels)
        {
            m_u8NumberOfChannels = u8NumberOfChannels;
            m_bRunning = false;
            m_dictDevice = new Dictionary<string, double>();
            m_adictChannel = new Dictionary<string, double>[(int)CHANNEL_E.CHANNEL_NUM];
            m_adictSamples = new Dictionary<string, double[]>[(int)CHANNEL_E.CHANNEL_NUM];
            for (int i = 0; i < (int)CHANNEL_E.CHANNEL_NUM; i++)
            {
                m_adictChannel[i] = new Dictionary<string, double>();
                m_adictSamples[i] = new Dictionary<string, double[]>();
            }
            m_eLastError = ERROR_CODE_E.NO_AT_ERROR;
            m_strLastDescription = "";
            m_strLastSubDescription = "";
            m_u32LastSubCode = 0;
        }

        /// <summary>
        /// Records the last error and returns RETURN_NOT_OK. The sub-code is the 1-based channel,
        /// 0 for the device.
        /// </summary>
        private static RETURN_CODE_E SetError(ERROR_CODE_E eErrorCode, string strDescription, string strSubDescription, int iChannel)
        {
            m_eLastError = eErrorCode;
            m_strLastDescription = strDescription;
            m_strLastSubDescription = strSubDescription;
            m_u32LastSubCode = (uint)(iChannel + 1);
            return RETURN_CODE_E.RETURN_NOT_OK;
        }

        private static RETURN_CODE_E CheckChannel(int iChannel)
        {
            if (iChannel != DEVICE_WIDE && (iChannel < 0 || iChannel >= m_u8NumberOfChannels))
            {
                return SetError(ERROR_CODE_E.CHECK_ERROR, "Channel not available", "Channel " + (iChannel + 1) + " on a " + m_u8NumberOfChannels + "-channel instrument", DEVICE_WIDE);
            }
            return RETURN_CODE_E.RETURN_OK;
        }

        /// <summary>
        /// Stores a value of a channel (or of the device), refusing it outside the model's limits.
        /// </summary>
        private static RETURN_CODE_E SetValue(int iChannel, string strName, double dValue)
        {
            double[] adLimits;
            if (CheckChannel(iChannel) != RETURN_CODE_E.RETURN_OK)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            // Written so that NaN is refused too.
            if (m_dictLimits.TryGetValue(strName, out adLimits) && !(dValue >= adLimits[0] && dValue <= adLimits[1]))
            {
                return SetError(ERROR_CODE_E.CHECK_ERROR, strName + " out of range", dValue + " is outside [" + adLimits[0] + ", " + adLimits[1] + "]", iChannel);
            }
            (iChannel == DEVICE_WIDE ? m_dictDevice : m_adictChannel[iChannel])[strName] = dValue;
            return RETURN_CODE_E.RETURN_OK;
        }

        private static RETURN_CODE_E SetEnum(CHANNEL_E eChannel, string strName, Enum eValue)
        {
            if (!Enum.IsDefined(eValue.GetType(), eValue))
            {
                return SetError(ERROR_CODE_E.CHECK_ERROR, strName + " not supported", eValue + " is not a " + eValue.GetType().Name, (int)eChannel);
            }
            return SetValue((int)eChannel, strName, Convert.ToDouble(eValue));
        }

        /// <summary>
        /// Gives back the value last set, or the model's power-on value.
        /// </summary>
        private static RETURN_CODE_E GetValue(CHANNEL_E eChannel, string strName, out double dValue)
        {
            dValue = 0.0;
            if (CheckChannel((int)eChannel) != RETURN_CODE_E.RETURN_OK)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            if (!m_adictChannel[(int)eChannel].TryGetValue(strName, out dValue))
            {
                dValue = m_dictLimits[strName][3];
            }
            return RETURN_CODE_E.RETURN_OK;
        }

        private static RETURN_CODE_E GetRange(string strName, out double dMin, out double dMax, out double dInc)
        {
            double[] adLimits = m_dictLimits[strName];
            dMin = adLimits[0];
            dMax = adLimits[1];
            dInc = adLimits[2];
            return RETURN_CODE_E.RETURN_OK;
        }

        private static RETURN_CODE_E GetRange(CHANNEL_E eChannel, string strName, out double dMin, out double dMax, out double dInc)
        {
            GetRange(strName, out dMin, out dMax, out dInc);
            return CheckChannel((int)eChannel);
        }

        private static RETURN_CODE_E CopyText(CHANNEL_E eChannel, string strName, string strText, StringBuilder strbText, uint u32Capacity)
        {
            if (CheckChannel((int)eChannel) != RETURN_CODE_E.RETURN_OK)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            // Room is needed for the terminating zero as well.
            if (strText.Length >= u32Capacity)
            {
                return SetError(ERROR_CODE_E.SIZE_ERROR, strName + ": buffer too short", (strText.Length + 1) + " characters needed, " + u32Capacity + " given", (int)eChannel);
            }
            strbText.Clear().Append(strText);
            return RETURN_CODE_E.RETURN_OK;
        }

        private static RETURN_CODE_E SetSamples(CHANNEL_E eChannel, string strName, double[] adSamples, uint u32Count)
        {
            if (CheckChannel((int)eChannel) != RETURN_CODE_E.RETURN_OK)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            if (u32Count == 0 || u32Count > TABLE_LENGTH || u32Count > adSamples.Length)
            {
                return SetError(ERROR_CODE_E.SIZE_ERROR, strName + " samples refused", u32Count + " samples given, 1 to " + TABLE_LENGTH + " accepted", (int)eChannel);
            }
            double[] adStored = new double[u32Count];
            Array.Copy(adSamples, adStored, u32Count);
            m_adictSamples[(int)eChannel][strName] = adStored;
            return RETURN_CODE_E.RETURN_OK;
        }

        /// <summary>
        /// Fills the caller's table with the stored samples, each held over its share of the
        /// table, as the instrument plays a shorter waveform over its whole table.
        /// </summary>
        private static RETURN_CODE_E GetSamples(CHANNEL_E eChannel, string strName, double[] adSamples)
        {
            double[] adStored;
            if (CheckChannel((int)eChannel) != RETURN_CODE_E.RETURN_OK)
            {
                return RETURN_CODE_E.RETURN_NOT_OK;
            }
            if (!m_adictSamples[(int)eChannel].TryGetValue(strName, out adStored))
            {
                return SetError(ERROR_CODE_E.CHECK_ERROR, strName + " samples not loaded", "", (int)eChannel);
            }
            for (int i = 0; i < adSamples.Length; i++)
            {
                adSamples[i] = adStored[(long)i * adStored.Length / adSamples.Length];
            }
            return RETURN_CODE_E.RETURN_OK;
        }
        #endregion //Simulation
    }
}
