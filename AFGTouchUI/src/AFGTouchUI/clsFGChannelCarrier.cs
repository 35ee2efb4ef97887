/*
 * Holds the settings for one function-generator channel's carrier waveform: its shape, level,
 * timing, edge, marker, load, limit, noise, sweep-range and arbitrary-waveform values.
 * Construction runs Initialize, which loads a fixed set of defaults into every field except the
 * sample array. After that, each value is read and written through a property that stores or
 * returns its field with no checks. The class has no other behavior.
 */
using System;

namespace AFGTouchUI
{
    /// <summary>
    /// Serialization covers every private field, including the sample array and file name.
    /// Renaming, adding or removing a field therefore changes the serialized form that earlier
    /// saved objects were written with.
    /// </summary>
    [Serializable]
    class clsFGChannelCarrier
    {
        private MelleVex.WAVEFORM_SHAPE_E m_eShape;
        private double m_dFullScaleCorrection;
        private double m_dAmplitude;
        private double m_dFrequency;
        private double m_dOffset;
        private double m_dVocm;
        private double m_dPhase;
        private double m_dSymmetry;
        private double m_dInitialDelay;
        private double m_dMarkerLevel;
        private double m_dMarkerSkew;
        private bool m_bIsMarkerEnabled;
        private double m_dAttenuationLevel;
        private double m_dLeadingEdge;
        private double m_dTrailingEdge;
        private double m_dDutyCycle;
        private bool m_bIsHighImpedance;
        private double m_dLoadImpedance;
        private double m_dOutputHighLimit;
        private double m_dOutputLowLimit;
        private double m_dNoiseLevel;
        private double m_dPulseDelay;
        private bool m_bIsPolarityPositive;
        private double m_dStartSweepFrequency;
        private double m_dStopSweepFrequency;
        private double m_dNoiseLevelAsCarrier;
        /// <summary>
        /// Starts as an empty string rather than null after Initialize.
        /// </summary>
        private string m_sFileNameArbitrary;
        /// <summary>
        /// Initialize does not assign this field. It is null after construction, and a later
        /// Initialize call leaves in place whatever array was last set.
        /// </summary>
        private double[] m_dvectSampleArbitrary;

        /// <summary>
        /// Delegating to Initialize gives a new object the same defaults as an object that is reset
        /// later, apart from the sample array.
        /// </summary>
        public clsFGChannelCarrier()
        {
            Initialize();
        }

        /// <summary>
        /// Resets every scalar field, and the file name, to fixed defaults and can be called at any
        /// time. Nothing is validated or derived here, and no field depends on another, so the
        /// order of the assignments does not matter.
        /// </summary>
        public void Initialize()
        {
            m_eShape = MelleVex.WAVEFORM_SHAPE_E.WAVEFORM_SINE;
            m_dFullScaleCorrection = 1.0;
            m_dAmplitude = 0.5;
            m_dFrequency = 1000000.0;
            m_dOffset = 0.0;
            m_dVocm = 0.0;
            m_dPhase = 0.0;
            // Symmetry defaults to 0.5, while DutyCycle below defaults to 50.0, so the two are
            // held on different numeric scales.
            m_dSymmetry = 0.5;
            m_dInitialDelay = 0.0;
            m_dMarkerLevel = 2.0;
            m_dMarkerSkew = 0.0;
            // Goes through the property rather than the field. The setter only assigns, so the
            // effect is the same as writing m_bIsMarkerEnabled directly.
            IsMarkerEnabled = true;
            m_dAttenuationLevel = 0.0;
            // Both edge values default to 0.000000001.
            m_dLeadingEdge = 0.000000001;
            m_dTrailingEdge = 0.000000001;
            m_dDutyCycle = 50.0;
            m_bIsHighImpedance = false;
            m_dLoadImpedance = 50.0;
            // The default limits of 1.0 and -1.0 contain the default amplitude of 0.5 around the
            // default offset of 0.0.
            m_dOutputHighLimit = 1.0;
            m_dOutputLowLimit = -1.0;
            m_dNoiseLevel = 0.0;
            m_dPulseDelay = 0.0;
            m_bIsPolarityPositive = true;
            // The default sweep start of 100000.0 lies below the default stop of 1000000.0, and
            // the stop value equals the default Frequency.
            m_dStartSweepFrequency = 100000.0;
            m_dStopSweepFrequency = 1000000.0;
            m_dNoiseLevelAsCarrier = 1.0;
            m_sFileNameArbitrary = "";
        }

        /// <summary>
        /// This property and all the ones after it store exactly what they are given. Negative
        /// values, NaN, an output low limit above the high limit, or a sweep start above the stop
        /// are kept as they are.
        /// </summary>
        public MelleVex.WAVEFORM_SHAPE_E Shape
        {
            get
            {

                return m_eShape;
            }
            set
            {
                m_eShape = value;
            }
        }

        public double FullScaleCorrection
        {
            get
            {
                return m_dFullScaleCorrection;
            }
            set
            {
                m_dFullScaleCorrection = value;
            }
        }

        public double Amplitude
        {
            get
            {
                return m_dAmplitude;
            }
            set
            {
                m_dAmplitude = value;
            }
        }

        public double Frequency
        {
            get
            {
                return m_dFrequency;
            }
            set
            {
                m_dFrequency = value;
            }
        }

        public double Offset
        {
            get
            {
                return m_dOffset;
            }
            set
            {
                m_dOffset = value;
            }
        }

        public double Vocm
        {
            get
            {
                return m_dVocm;
            }
            set
            {
                m_dVocm = value;
            }
        }

        public double Phase
        {
            get
            {
                return m_dPhase;
            }
            set
            {
                m_dPhase = value;
            }
        }

        public double Symmetry
        {
            get
            {
                return m_dSymmetry;
            }
            set
            {
                m_dSymmetry = value;
            }
        }

        public double InitialDelay
        {
            get
            {
                return m_dInitialDelay;
            }
            set
            {
                m_dInitialDelay = value;
            }
        }

        public double MarkerLevel
        {
            get
            {
                return m_dMarkerLevel;
            }
            set
            {
                m_dMarkerLevel = value;
            }
        }

        public double MarkerSkew
        {
            get
            {
                return m_dMarkerSkew;
            }
            set
            {
                m_dMarkerSkew = value;
            }
        }

        public double AttenuationLevel
        {
            get
            {
                return m_dAttenuationLevel;
            }
            set
            {
                m_dAttenuationLevel = value;
            }
        }

        public double LeadingEdge
        {
            get
            {
                return m_dLeadingEdge;
            }
            set
            {
                m_dLeadingEdge = value;
            }
        }

        public double TrailingEdge
        {
            get
            {
                return m_dTrailingEdge;
            }
            set
            {
                m_dTrailingEdge = value;
            }
        }

        public double DutyCycle
        {
            get
            {
                return m_dDutyCycle;
            }
            set
            {
                m_dDutyCycle = value;
            }
        }

        public bool IsHighImpedance
        {
            get
            {
                return m_bIsHighImpedance;
            }
            set
            {
                m_bIsHighImpedance = value;
            }
        }

        public double LoadImpedance
        {
            get
            {
                return m_dLoadImpedance;
            }
            set
            {
                m_dLoadImpedance = value;
            }
        }

        public double OutputHighLimit
        {
            get
            {
                return m_dOutputHighLimit;
            }
            set
            {
                m_dOutputHighLimit = value;
            }
        }

        public double OutputLowLimit
        {
            get
            {
                return m_dOutputLowLimit;
            }
            set
            {
                m_dOutputLowLimit = value;
            }
        }

        public double NoiseLevel
        {
            get
            {
                return m_dNoiseLevel;
            }
            set
            {
                m_dNoiseLevel = value;
            }
        }

        public double PulseDelay
        {
            get
            {
                return m_dPulseDelay;
            }
            set
            {
                m_dPulseDelay = value;
            }
        }

        public bool IsPolarityPositive
        {
            get
            {
                return m_bIsPolarityPositive;
            }
            set
            {
                m_bIsPolarityPositive = value;
            }
        }

        public double StartSweepFrequency
        {
            get
            {
                return m_dStartSweepFrequency;
            }
            set
            {
                m_dStartSweepFrequency = value;
            }
        }

        public double StopSweepFrequency
        {
            get
            {
                return m_dStopSweepFrequency;
            }
            set
            {
                m_dStopSweepFrequency = value;
            }
        }

        public double NoiseLevelAsCarrier
        {
            get
            {
                return m_dNoiseLevelAsCarrier;
            }
            set
            {
                m_dNoiseLevelAsCarrier = value;
            }
        }

        public bool IsMarkerEnabled
        {
            get
            {
                return m_bIsMarkerEnabled;
            }
            set
            {
                m_bIsMarkerEnabled = value;
            }
        }

        /// <summary>
        /// The setter accepts null, even though Initialize stores an empty string here.
        /// </summary>
        public string FileNameArbitrary
        {
            get
            {
                return m_sFileNameArbitrary;
            }
            set
            {
                m_sFileNameArbitrary = value;
            }
        }

        /// <summary>
        /// The getter returns the stored array itself, so a caller that writes to its elements
        /// changes this object's samples. The setter keeps the reference it is passed, and null is
        /// allowed.
        /// </summary>
        public double[] SamplesArbitrary
        {
            get
            {
                return m_dvectSampleArbitrary;
            }
            set
            {
                m_dvectSampleArbitrary = value;
            }
        }
    }
}
