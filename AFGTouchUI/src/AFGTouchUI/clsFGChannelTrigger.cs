/*
 * Holds one channel's trigger settings (source, slope, threshold, interval and an on/off status)
 * as a serializable object. The constructor fills in defaults through Initialize, and the
 * properties read and write the fields directly.
 */
using System;


namespace AFGTouchUI
{
    /// <summary>
    /// Runtime serialization of this type stores the private fields, not the properties.
    /// </summary>
    [Serializable]
    class clsFGChannelTrigger
    {
        private double m_dTriggerInterval;
        private MelleVex.TRIGGER_SOURCE_E m_eTriggerSource;
        private MelleVex.TRIGGER_SLOPE_E m_eTriggerSlope;
        private bool m_bTriggerStatus;
        private double m_dTriggerThreshold;

        public clsFGChannelTrigger()
        {
            Initialize();
        }
        
        /// <summary>
        /// Calling this again resets every field to its default, matching a newly constructed
        /// instance.
        /// </summary>
        public void Initialize()
        {
            m_dTriggerInterval = 1;
            m_eTriggerSource = MelleVex.TRIGGER_SOURCE_E.TRIGGER_SOURCE_BUTTON;
            m_eTriggerSlope = MelleVex.TRIGGER_SLOPE_E.TRIGGER_SLOPE_POSITIVE;
            m_bTriggerStatus = false;
            m_dTriggerThreshold = 1.65;
            // The interval is assigned a second time here, so its value after Initialize is 0.001,
            // not 1.
            m_dTriggerInterval = 0.001;

        }

        /// <summary>
        /// None of the setters check ranges, so any value, such as a negative interval or
        /// threshold, is stored unchanged.
        /// </summary>
        public double TriggerInterval
        {
            get
            {
                return m_dTriggerInterval;
            }

            set
            {
                m_dTriggerInterval = value;
            }
        }

        public MelleVex.TRIGGER_SOURCE_E TriggerSource
        {
            get
            {
                return m_eTriggerSource;
            }

            set
            {
                m_eTriggerSource = value;
            }
        }

        public MelleVex.TRIGGER_SLOPE_E TriggerSlope
        {
            get
            {
                return m_eTriggerSlope;
            }

            set
            {
                m_eTriggerSlope = value;
            }
        }

        public bool TriggerStatus
        {
            get
            {
                return m_bTriggerStatus;
            }

            set
            {
                m_bTriggerStatus = value;
            }
        }

        public double TriggerThreshold
        {
            get
            {
                return m_dTriggerThreshold;
            }

            set
            {
                m_dTriggerThreshold = value;
            }
        }
    }
}
