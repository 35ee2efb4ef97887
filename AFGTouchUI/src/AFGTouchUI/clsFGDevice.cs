#region References
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
#endregion //References

namespace AFGTouchUI
{
    /// <summary>
    /// Represents a physical Function Generator device
    /// </summary>
    [System.Serializable]
    class clsFGDevice
    {
        private List<clsFGChannel> m_ListFGChannel;
        private bool m_bAreChannelCoupled;
        private bool m_bIsInitalized;
        private string m_strSerialNumber;
        private string m_strFirmwareRelease;
        private string m_strFirmwareTimeStamp;
        private bool m_bIsRefClockExternal;
        private double m_dExtRefClockFreq;

        /// <summary>
        /// Constructor, defines initialization of all data members
        /// </summary>
        /// <param name="u16NumChannels">Number of channels of the device</param>
        public clsFGDevice(ushort u16NumChannels)
        {
            // The list holds exactly u16NumChannels entries, and each channel is built with its
            // own 0-based index. A count of 0 leaves it empty, so any later CopyChannel call then
            // throws ArgumentOutOfRangeException.
            m_ListFGChannel = new List<clsFGChannel>();
            for (int i = 0; i < u16NumChannels; i++)
            {
                clsFGChannel tmpChannel = new clsFGChannel(i);
                m_ListFGChannel.Add(tmpChannel);
            }
            m_bAreChannelCoupled = false;
            m_bIsInitalized = false;
            m_strSerialNumber = "";
            m_strFirmwareRelease = "";
            m_strFirmwareTimeStamp = "";
            // This goes through the property setters rather than the fields; both setters only
            // store the value, so the result is the same.
            IsRefClockExternal = false;
            // The default is 10, read in MHz as the ExtRefClockFreq summary states. It is kept
            // even while IsRefClockExternal is false.
            ExtRefClockFreq = 10;
        }
        /// <summary>
        /// Describes whether all channels  are coupled or not, meaning that all data should be identical
        /// <para>Default value : false</para>
        /// </summary>
        public bool AreChannelCoupled
        {
            get { return m_bAreChannelCoupled; }
            set { m_bAreChannelCoupled = value; }
        }
        /// <summary>
        /// Indicates whether the device has been detected and initialized
        /// <para>Default value : false</para>
        /// </summary>
        public bool IsInitalized
        {
            get { return m_bIsInitalized; }
            set { m_bIsInitalized = value; }
        }
        /// <summary>
        /// List of the function generator channels of the device
        /// </summary>
        internal List<clsFGChannel> ListFGChannel
        {
            // The setter swaps in the whole list, so the channel count can then differ from the
            // number passed to the constructor. CoupleChannels follows the new Count.
            get { return m_ListFGChannel;}
            set { m_ListFGChannel = value;}
        }
        /// <summary>
        /// Hardware serial number of the device.
        /// </summary>
        public string SerialNumber
        {
            get { return m_strSerialNumber; }
            set { m_strSerialNumber = value; }
        }
        /// <summary>
        /// Firmware number release of the device
        /// </summary>
        public string FirmwareRelease
        {
            get { return m_strFirmwareRelease; }
            set { m_strFirmwareRelease = value; }
        }
        /// <summary>
        /// Firmware release date of the device
        /// </summary>
        public string FirmwareTimeStamp
        {
            get { return m_strFirmwareTimeStamp; }
            set { m_strFirmwareTimeStamp = value; }
        }
        /// <summary>
        /// Indicates whenever the device uses an external reference clock source
        /// </summary>
        public bool IsRefClockExternal
        {
            get { return m_bIsRefClockExternal; }
            set { m_bIsRefClockExternal = value; }
        }
        /// <summary>
        /// Frequency of the reference clock in MHz
        /// </summary>
        public double ExtRefClockFreq
        {
            get { return m_dExtRefClockFreq; }
            set { m_dExtRefClockFreq = value;}
        }
        /// <summary>
        /// Copies data from a source channel to a destination channel, coupled data are applied regardless of the coupled option setting
        /// </summary>
        /// <param name="sourceCh">0-based index, identifies the channel to be copied</param>
        /// <param name="destCh">0-based index, identifies the channel the copied values are applied to</param>
        public void CopyChannel(int sourceCh, int destCh)
        {
            // The order matters only if both helpers wrote the same member; they do not overlap,
            // so each field is assigned exactly once. Both indexes must be valid list positions or
            // the first assignment throws. Passing the same index for source and destination
            // leaves the channel unchanged.
            CopyGenericData(sourceCh, destCh);
            CopyDataCoupled(sourceCh, destCh);
        }
        /// <summary>
        /// Copies generic data (all except data which are coupled regardless of the coupled option setting) from a source channel to a target channel
        /// </summary>
        /// <param name="sourceCh">0-based index, identifies the channel to be copied</param>
        /// <param name="destCh">0-based index, identifies the channel the copied values are applied to</param>
        private void CopyGenericData(int sourceCh, int destCh) 
        {
            //Channel Carrier Values
            m_ListFGChannel[destCh].FGChannelCarrier.Amplitude = m_ListFGChannel[sourceCh].FGChannelCarrier.Amplitude;
            // Assignments are member by member onto the existing destination objects, so the
            // destination keeps its own channel index. Any carrier member not listed here is not
            // copied.
            m_ListFGChannel[destCh].FGChannelCarrier.AttenuationLevel = m_ListFGChannel[sourceCh].FGChannelCarrier.AttenuationLevel;
            m_ListFGChannel[destCh].FGChannelCarrier.DutyCycle = m_ListFGChannel[sourceCh].FGChannelCarrier.DutyCycle;
            m_ListFGChannel[destCh].FGChannelCarrier.Frequency = m_ListFGChannel[sourceCh].FGChannelCarrier.Frequency;
            m_ListFGChannel[destCh].FGChannelCarrier.FullScaleCorrection = m_ListFGChannel[sourceCh].FGChannelCarrier.FullScaleCorrection;
            m_ListFGChannel[destCh].FGChannelCarrier.InitialDelay = m_ListFGChannel[sourceCh].FGChannelCarrier.InitialDelay;
            m_ListFGChannel[destCh].FGChannelCarrier.IsHighImpedance = m_ListFGChannel[sourceCh].FGChannelCarrier.IsHighImpedance;
            m_ListFGChannel[destCh].FGChannelCarrier.IsMarkerEnabled = m_ListFGChannel[sourceCh].FGChannelCarrier.IsMarkerEnabled;
            m_ListFGChannel[destCh].FGChannelCarrier.IsPolarityPositive = m_ListFGChannel[sourceCh].FGChannelCarrier.IsPolarityPositive;
            m_ListFGChannel[destCh].FGChannelCarrier.LeadingEdge = m_ListFGChannel[sourceCh].FGChannelCarrier.LeadingEdge;
            m_ListFGChannel[destCh].FGChannelCarrier.TrailingEdge = m_ListFGChannel[sourceCh].FGChannelCarrier.TrailingEdge;
            m_ListFGChannel[destCh].FGChannelCarrier.LoadImpedance = m_ListFGChannel[sourceCh].FGChannelCarrier.LoadImpedance;
            m_ListFGChannel[destCh].FGChannelCarrier.MarkerLevel = m_ListFGChannel[sourceCh].FGChannelCarrier.MarkerLevel;
            m_ListFGChannel[destCh].FGChannelCarrier.MarkerSkew = m_ListFGChannel[sourceCh].FGChannelCarrier.MarkerSkew;
            m_ListFGChannel[destCh].FGChannelCarrier.NoiseLevel = m_ListFGChannel[sourceCh].FGChannelCarrier.NoiseLevel;
            m_ListFGChannel[destCh].FGChannelCarrier.NoiseLevelAsCarrier = m_ListFGChannel[sourceCh].FGChannelCarrier.NoiseLevelAsCarrier;
            m_ListFGChannel[destCh].FGChannelCarrier.Offset = m_ListFGChannel[sourceCh].FGChannelCarrier.Offset;
            m_ListFGChannel[destCh].FGChannelCarrier.OutputHighLimit = m_ListFGChannel[sourceCh].FGChannelCarrier.OutputHighLimit;
            m_ListFGChannel[destCh].FGChannelCarrier.OutputLowLimit = m_ListFGChannel[sourceCh].FGChannelCarrier.OutputLowLimit;
            m_ListFGChannel[destCh].FGChannelCarrier.Phase = m_ListFGChannel[sourceCh].FGChannelCarrier.Phase;
            m_ListFGChannel[destCh].FGChannelCarrier.PulseDelay = m_ListFGChannel[sourceCh].FGChannelCarrier.PulseDelay;
            m_ListFGChannel[destCh].FGChannelCarrier.Shape = m_ListFGChannel[sourceCh].FGChannelCarrier.Shape;
            m_ListFGChannel[destCh].FGChannelCarrier.StartSweepFrequency = m_ListFGChannel[sourceCh].FGChannelCarrier.StartSweepFrequency;
            m_ListFGChannel[destCh].FGChannelCarrier.StopSweepFrequency = m_ListFGChannel[sourceCh].FGChannelCarrier.StopSweepFrequency;
            m_ListFGChannel[destCh].FGChannelCarrier.Symmetry = m_ListFGChannel[sourceCh].FGChannelCarrier.Symmetry;
            m_ListFGChannel[destCh].FGChannelCarrier.Vocm = m_ListFGChannel[sourceCh].FGChannelCarrier.Vocm;
            m_ListFGChannel[destCh].FGChannelCarrier.FileNameArbitrary = m_ListFGChannel[sourceCh].FGChannelCarrier.FileNameArbitrary;
            m_ListFGChannel[destCh].FGChannelCarrier.SamplesArbitrary = m_ListFGChannel[sourceCh].FGChannelCarrier.SamplesArbitrary;

            // Channel Modulation Values
            m_ListFGChannel[destCh].FGChannelModulation.BurstCount = m_ListFGChannel[sourceCh].FGChannelModulation.BurstCount;
            // BurstType and ModulationType are deliberately left out here and set in
            // CopyDataCoupled, so CoupleChannels can spread them without the rest of the
            // modulation data.
            m_ListFGChannel[destCh].FGChannelModulation.AMAmplitude = m_ListFGChannel[sourceCh].FGChannelModulation.AMAmplitude;
            m_ListFGChannel[destCh].FGChannelModulation.FMDeviation = m_ListFGChannel[sourceCh].FGChannelModulation.FMDeviation;
            m_ListFGChannel[destCh].FGChannelModulation.FSKHopFrequency = m_ListFGChannel[sourceCh].FGChannelModulation.FSKHopFrequency;
            m_ListFGChannel[destCh].FGChannelModulation.ModulationFrequency = m_ListFGChannel[sourceCh].FGChannelModulation.ModulationFrequency;
            m_ListFGChannel[destCh].FGChannelModulation.ModulationShape = m_ListFGChannel[sourceCh].FGChannelModulation.ModulationShape;
            m_ListFGChannel[destCh].FGChannelModulation.PMDeviation = m_ListFGChannel[sourceCh].FGChannelModulation.PMDeviation;
            m_ListFGChannel[destCh].FGChannelModulation.PSKHopPhase = m_ListFGChannel[sourceCh].FGChannelModulation.PSKHopPhase;
            m_ListFGChannel[destCh].FGChannelModulation.PWMDeviation = m_ListFGChannel[sourceCh].FGChannelModulation.PWMDeviation;
            m_ListFGChannel[destCh].FGChannelModulation.SweepHoldTime = m_ListFGChannel[sourceCh].FGChannelModulation.SweepHoldTime;
            m_ListFGChannel[destCh].FGChannelModulation.SweepMode = m_ListFGChannel[sourceCh].FGChannelModulation.SweepMode;
            m_ListFGChannel[destCh].FGChannelModulation.SweepReturnTime = m_ListFGChannel[sourceCh].FGChannelModulation.SweepReturnTime;
            m_ListFGChannel[destCh].FGChannelModulation.SweepRiseTime = m_ListFGChannel[sourceCh].FGChannelModulation.SweepRiseTime;
            m_ListFGChannel[destCh].FGChannelModulation.SweepStepNumber = m_ListFGChannel[sourceCh].FGChannelModulation.SweepStepNumber;
            m_ListFGChannel[destCh].FGChannelModulation.SweepPeriod = m_ListFGChannel[sourceCh].FGChannelModulation.SweepPeriod;
            m_ListFGChannel[destCh].FGChannelModulation.EnableSweepTrigger = m_ListFGChannel[sourceCh].FGChannelModulation.EnableSweepTrigger;
            // For reference-type sample buffers, this assignment makes both channels point to the
            // same object unless the property setter makes a copy.
            m_ListFGChannel[destCh].FGChannelModulation.SamplesModulArbitrary = m_ListFGChannel[sourceCh].FGChannelModulation.SamplesModulArbitrary;
            m_ListFGChannel[destCh].FGChannelModulation.SamplesSweepArbitrary = m_ListFGChannel[sourceCh].FGChannelModulation.SamplesSweepArbitrary;
            m_ListFGChannel[destCh].FGChannelModulation.ArbitraryModulFileName = m_ListFGChannel[sourceCh].FGChannelModulation.ArbitraryModulFileName;
            m_ListFGChannel[destCh].FGChannelModulation.ArbitrarySweepFileName = m_ListFGChannel[sourceCh].FGChannelModulation.ArbitrarySweepFileName;

            // Channel trigger
            m_ListFGChannel[destCh].FGChannelTrigger.TriggerStatus = m_ListFGChannel[sourceCh].FGChannelTrigger.TriggerStatus;
        }
        /// <summary>
        /// Copies coupled data from a source channel to a target channel, coupled data are applied regardless of the coupled option setting
        /// </summary>
        /// <param name="sourceCh">0-based index, identifies the channel to be copied</param>
        /// <param name="destCh">0-based index, identifies the channel the copied values are applied to</param>
        private void CopyDataCoupled(int sourceCh, int destCh)
        {
            // These members are the ones kept identical across coupled channels: burst number,
            // generation mode, burst and modulation type, and trigger interval, slope, source and
            // threshold. Adding a member here makes CoupleChannels spread it as well.
            m_ListFGChannel[destCh].BurstNumber = m_ListFGChannel[sourceCh].BurstNumber;
            m_ListFGChannel[destCh].GenerationMode = m_ListFGChannel[sourceCh].GenerationMode;
            m_ListFGChannel[destCh].FGChannelModulation.BurstType = m_ListFGChannel[sourceCh].FGChannelModulation.BurstType;
            m_ListFGChannel[destCh].FGChannelModulation.ModulationType = m_ListFGChannel[sourceCh].FGChannelModulation.ModulationType;
            m_ListFGChannel[destCh].FGChannelTrigger.TriggerInterval = m_ListFGChannel[sourceCh].FGChannelTrigger.TriggerInterval;
            m_ListFGChannel[destCh].FGChannelTrigger.TriggerSlope = m_ListFGChannel[sourceCh].FGChannelTrigger.TriggerSlope;
            m_ListFGChannel[destCh].FGChannelTrigger.TriggerSource = m_ListFGChannel[sourceCh].FGChannelTrigger.TriggerSource;
            m_ListFGChannel[destCh].FGChannelTrigger.TriggerThreshold = m_ListFGChannel[sourceCh].FGChannelTrigger.TriggerThreshold;
        }
        /// <summary>
        /// Copies all coupled data from the first channel (channel #0) to next channels, starting from 2nd channel (channel #1) to the highest channel number.
        /// Only effective if "Coupled" flaf is true
        /// </summary>
        public void CoupleChannels()
        {
            // When AreChannelCoupled is false the call does nothing; it does not undo any coupling
            // done before. Channel 0 is always the master.
            if (AreChannelCoupled)
            {
                // Set coupled data from channel #0 to all other Function Generator channels (#1 to #n)
                for (int i = 1; i < m_ListFGChannel.Count; i++)
                {
                    // The loop starts at 1, so with one channel or none it runs zero times and
                    // never touches index 0. With 4 channels it copies 0→1, 0→2 and 0→3.
                    CopyDataCoupled(0, i);
                }
            }
        }
        /// <summary>
        /// Writes a setup file (.set). The model is [Serializable]; the data contract serializer
        /// writes such a type field by field, private fields included, as XML.
        /// </summary>
        public static void WriteSetupFile(string strFileName, clsFGDevice objDevice)
        {
            using (FileStream objStream = File.Create(strFileName))
            {
                new DataContractSerializer(typeof(clsFGDevice)).WriteObject(objStream, objDevice);
            }
        }

        public static clsFGDevice ReadSetupFile(string strFileName)
        {
            using (FileStream objStream = File.OpenRead(strFileName))
            {
                return (clsFGDevice)new DataContractSerializer(typeof(clsFGDevice)).ReadObject(objStream);
            }
        }
    }
}
