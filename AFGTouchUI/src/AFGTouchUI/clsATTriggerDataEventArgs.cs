using System;
using MelleVex;

namespace AFGTouchUI
{
    /// <summary>
    /// Class for specifically event arguments when changing 
    /// trigger mode.
    /// Inherit from EventArgs
    /// </summary>
    public class clsATTriggerDataEventArgs : EventArgs
    {
        /// <summary>
        /// Trigger source carried to handlers when the trigger mode changes; the parameterless
        /// constructor leaves it at the enum's default until set.
        /// </summary>
        public TRIGGER_SOURCE_E m_eTriggerSource
        {
            get;
            set;
        }

        public TRIGGER_SLOPE_E m_eTriggerSlope 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Interval is a plain double with no unit or range enforced here; handlers must apply
        /// whatever limits the channel expects.
        /// </summary>
        public double m_dTriggerInterval 
        { 
            get; 
            set; 
        }

        public clsATTriggerDataEventArgs()
        {
        }
    }
}
