/*
 * Holds one channel's modulation settings: the modulation type and shape, the AM, FM, PM, PWM, FSK
 * and PSK parameters, sweep timing and mode, burst settings, and arbitrary modulation and sweep
 * waveforms. The constructor calls Initialize, which sets the defaults and derives SweepPeriod
 * once from the rise, return and hold times. Every property is a plain get/set over its field. No
 * setter recomputes SweepPeriod, so it keeps the last value that Initialize or a caller assigned.
 */
using System;

namespace AFGTouchUI
{
    /// <summary>
    /// Every private field is serialized, including both sample arrays and the stored SweepPeriod,
    /// so a field change alters the saved form.
    /// </summary>
    [Serializable]
    class clsFGChannelModulation
    {
        private MelleVex.MODULATION_TYPE_E m_eModulationType;            // Modulation Type
        private MelleVex.MODULATION_WAVEFORM_SHAPE_E m_eModulationShape; // Modulation waveform Shape
        private double m_dModulationFrequency;										// Modulation Frequency
        private double m_dAMAmplitude;												// AM Amplitude
        private double m_dFSKHopFrequency;											// FSK Hop Frequency
        private double m_dSweepReturnTime;                                          // Sweep return time
        private double m_dSweepRiseTime;                                            // Sweep rise time
        private double m_dSweepHoldTime;                                            // Sweep hold time   
        /// <summary>
        /// Held as a double even though it counts steps. The default is 2048.0.
        /// </summary>
        private double m_dSweepStepNumber;                                          // Sweep step number
        /// <summary>
        /// Not kept in step with the three times above except inside Initialize or by an explicit
        /// SweepPeriod assignment.
        /// </summary>
        private double m_dSweepPeriod;                                              // Sweep period time sum of sweep times
        private bool m_bEnableSweepTrigger;											// Trig Enable
        private string m_strArbitrarySweepFileName;                                    // Arbitrary Sweep file name
        private MelleVex.SWEEP_MODE_E m_eSweepMode;

        private double m_dFMDeviation;												// FM Amplitude Deviation
        private double m_dPWMDeviation;												// PWM Amplitude Deviation
        private double m_dPMDeviation;												// PM Amplitude Deviation
        private double m_dPSKHopPhase;												// PSK Hop Phase
        /// <summary>
        /// Being unsigned, the count cannot be negative, but 0 can be stored.
        /// </summary>
        private UInt32 m_u32BurstCount;                                             // Burst count
        private MelleVex.BURST_TYPE_E m_eBurstType;
        private string m_strArbitraryModulFileName;                                 // Arbitrary Modul file name
        /// <summary>
        /// Initialize assigns neither sample array. Both are null after construction and keep their
        /// last value across later Initialize calls.
        /// </summary>
        private double[] m_dvectModulSampleArbitrary;                               // Double samples contains arbitrary modul waveform values
        private double[] m_dvectSweepSampleArbitrary;                               // Double samples contains arbitrary sweep waveform values

        public clsFGChannelModulation()
        {
            Initialize();
        }

        /// <summary>
        /// Restores the defaults, with the modulation type set to none. The SweepPeriod step must
        /// stay after the rise, return and hold assignments, because it reads those fields.
        /// </summary>
        public void Initialize()
        {
            m_eModulationType = MelleVex.MODULATION_TYPE_E.MODULATION_NONE;
            m_eModulationShape = MelleVex.MODULATION_WAVEFORM_SHAPE_E.MODULATION_WAVEFORM_SINE;
            m_dModulationFrequency = 10000.0;
            m_dAMAmplitude = 50.0;
            m_dFSKHopFrequency = 1000000.0;
            m_dSweepReturnTime = 0.0;
            m_dSweepRiseTime = 0.5;
            m_dSweepStepNumber = 2048.0;
            m_dSweepHoldTime = 1.0;
            m_bEnableSweepTrigger = false;
            m_dFMDeviation = 1000000.0;
            m_dPWMDeviation = 20.0;
            m_dPMDeviation = 90.0;
            m_dPSKHopPhase = 90.0;
            m_u32BurstCount = 5;
            m_eBurstType = MelleVex.BURST_TYPE_E.N_CYCLES;
            m_eSweepMode = MelleVex.SWEEP_MODE_E.SWEEP_LOGARITHMIC;
            // With the defaults this gives 0.5 + 0.0 + 1.0 = 1.5. Placed above the three
            // assignments, it would add the previous values instead, which are all zero on first
            // construction, giving 0.0.
            SweepPeriod = m_dSweepRiseTime + m_dSweepReturnTime + m_dSweepHoldTime;
            // Both file names start as empty strings, not null.
            m_strArbitraryModulFileName = "";
            m_strArbitrarySweepFileName = "";
        }

        public MelleVex.MODULATION_TYPE_E ModulationType
        {
            get
            {
                return m_eModulationType;
            }
            set
            {
                m_eModulationType = value;
            }
        }

        public double AMAmplitude
        {
            get
            {
                return m_dAMAmplitude;
            }
            set
            {
                m_dAMAmplitude = value;
            }
        }

        public double FSKHopFrequency
        {
            get
            {
                return m_dFSKHopFrequency;
            }
            set
            {
                m_dFSKHopFrequency = value;
            }
        }

        /// <summary>
        /// Changing the rise time, like the hold or return time, leaves SweepPeriod at its earlier
        /// value.
        /// </summary>
        public double SweepRiseTime
        {
            get
            {
                return m_dSweepRiseTime;
            }
            set
            {
                m_dSweepRiseTime = value;
            }
        }

        public double SweepStepNumber
        {
            get
            {
                return m_dSweepStepNumber;
            }
            set
            {
                m_dSweepStepNumber = value;
            }
        }


        public double FMDeviation
        {
            get
            {
                return m_dFMDeviation;
            }
            set
            {
                m_dFMDeviation = value;
            }
        }

        public double PWMDeviation
        {
            get
            {
                return m_dPWMDeviation;
            }
            set
            {
                m_dPWMDeviation = value;
            }
        }

        public double PMDeviation
        {
            get
            {
                return m_dPMDeviation;
            }
            set
            {
                m_dPMDeviation = value;
            }
        }

        public double PSKHopPhase
        {
            get
            {
                return m_dPSKHopPhase;
            }
            set
            {
                m_dPSKHopPhase = value;
            }
        }

        public MelleVex.MODULATION_WAVEFORM_SHAPE_E ModulationShape
        {
            get
            {
                return m_eModulationShape;
            }
            set
            {
                m_eModulationShape = value;
            }
        }

        public double ModulationFrequency
        {
            get
            {
                return m_dModulationFrequency;
            }
            set
            {
                m_dModulationFrequency = value;
            }
        }

        public double SweepHoldTime
        {
            get
            {
                return m_dSweepHoldTime;
            }
            set
            {
                m_dSweepHoldTime = value;
            }
        }

        public double SweepReturnTime
        {
            get
            {
                return m_dSweepReturnTime;
            }
            set
            {
                m_dSweepReturnTime = value;
            }
        }

        /// <summary>
        /// Stored unchecked, so a count of 0 is kept as is.
        /// </summary>
        public UInt32 BurstCount
        {
            get
            {
                return m_u32BurstCount;
            }
            set
            {
                m_u32BurstCount = value;
            }
        }

        public MelleVex.SWEEP_MODE_E SweepMode
        {
            get
            {
                return m_eSweepMode;
            }
            set
            {
                m_eSweepMode = value;
            }
        }

        public MelleVex.BURST_TYPE_E BurstType
        {
            get
            {
                return m_eBurstType;
            }
            set
            {
                m_eBurstType = value;
            }
        }

        /// <summary>
        /// The setter accepts any value. Nothing checks it against the sum of the rise, return and
        /// hold times.
        /// </summary>
        public double SweepPeriod
        {
            get
            {
                return m_dSweepPeriod;
            }
            set
            {
                m_dSweepPeriod = value;
            }
        }

        public string ArbitraryModulFileName
        {
            get
            {
                return m_strArbitraryModulFileName;
            }
            set
            {
                m_strArbitraryModulFileName = value;
            }
        }

        public string ArbitrarySweepFileName
        {
            get
            {
                return m_strArbitrarySweepFileName;
            }
            set
            {
                m_strArbitrarySweepFileName = value;
            }
        }

        /// <summary>
        /// Returns and stores array references rather than copies, so element writes through either
        /// reference are visible in this object. Null is accepted.
        /// </summary>
        public double[] SamplesModulArbitrary
        {
            get
            {
                return m_dvectModulSampleArbitrary;
            }
            set
            {
                m_dvectModulSampleArbitrary = value;
            }
        }

        public double[] SamplesSweepArbitrary
        {
            get
            {
                return m_dvectSweepSampleArbitrary;
            }
            set
            {
                m_dvectSweepSampleArbitrary = value;
            }
        }

      
        /// <summary>
        /// Defaults to false in Initialize.
        /// </summary>
        public bool EnableSweepTrigger
        {
            get
            {
                return m_bEnableSweepTrigger;
            }
            set
            {
                m_bEnableSweepTrigger = value;
            }
        }
    }
}
