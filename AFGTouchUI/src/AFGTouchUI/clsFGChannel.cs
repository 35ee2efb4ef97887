/*
 * Holds the settings of one generator channel: an id, an enable flag, the generation mode, a burst
 * count and separate carrier, modulation and trigger objects.
 */
using System;
using MelleVex;

namespace AFGTouchUI
{
    /// <summary>
    /// Because the class is serializable, serializing a channel also serializes the carrier,
    /// modulation and trigger objects it references.
    /// </summary>
    [Serializable]
    class clsFGChannel
    {
        /// <summary>
        /// Set only by the constructor; no member reads it back.
        /// </summary>
        private int m_iIdChannel = 0;
        private bool m_bIsEnable = true;
        private clsFGChannelCarrier m_objFGChannelCarrier;
        private clsFGChannelModulation m_objFGChannelModulation;
        private clsFGChannelTrigger m_objFGChannelTrigger;
        private GENERATION_MODE_E m_eGenerationMode;
        private uint m_u32BurstNumber;

        /// <summary>
        /// Each channel gets its own new carrier, modulation and trigger objects and starts
        /// enabled, in continuous mode, with a burst count of zero.
        /// </summary>
        public clsFGChannel( int iIdChannel )
        {
            m_iIdChannel = iIdChannel;
            FGChannelCarrier = new clsFGChannelCarrier();
            FGChannelModulation = new clsFGChannelModulation();
            FGChannelTrigger = new clsFGChannelTrigger();
            GenerationMode = GENERATION_MODE_E.CONTINUOUS;
            BurstNumber = 0;
        }


        public bool IsEnable
        {
            get { return m_bIsEnable; }
            set { m_bIsEnable = value; }
        }

        /// <summary>
        /// These setters accept any object, null included, and replace the channel's reference
        /// outright.
        /// </summary>
        internal clsFGChannelCarrier FGChannelCarrier
        {
            get { return m_objFGChannelCarrier; }
            set { m_objFGChannelCarrier = value; }
        }

        internal clsFGChannelModulation FGChannelModulation
        {
            get { return m_objFGChannelModulation; }
            set { m_objFGChannelModulation = value; }
        }

        public GENERATION_MODE_E GenerationMode
        {
            get { return m_eGenerationMode; }
            set { m_eGenerationMode = value; }
        }

        public uint BurstNumber
        {
            get { return m_u32BurstNumber; }
            set { m_u32BurstNumber = value; }
        }

        internal clsFGChannelTrigger FGChannelTrigger
        {
            get { return m_objFGChannelTrigger; }
            set { m_objFGChannelTrigger = value; }
        }
    }
}
