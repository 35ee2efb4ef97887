/*
 * Fixed starting values for carrier, modulation, sweep, burst, trigger and marker settings, all
 * double except the integer BURST_COUNT.
 */
namespace AFGTouchUI
{
    /// <summary>
    /// With no access modifier the class is internal, and as const the values are copied into each
    /// use at compile time.
    /// </summary>
    static class clsDefaultValues
    {
        public const double AMPLITUDE = 0.5;
        public const double AMPLITUDE_NOISE = 0;
        public const double FREQUENCY = 1.0E+06;
        public const double OFFSET = 0.0;
        public const double VOCM = 0.0;
        public const double PHASE = 0.0;
        public const double SYMMETRY = 0.5;
        public const double INITIAL_DELAY = 0.0;
        public const double MARKER_LEVEL = 2.0;
        public const double MARKER_SKEW = 0.0;
        public const double ATTENUATION_LEVEL = 0.0;
        public const double LOAD_IMPEDANCE = 50;
        public const double LEADING_EDGE = 1.5385E-08;
        public const double TRAILING_EDGE = 1.5385E-08;
        public const double DUTY_CYCLE = 50.0;
        public const double OUTPUT_HIGH_LIMIT = 1.0;
        public const double OUTPUT_LOW_LIMIT = -1.0;
        public const double NOISE_LEVEL = 0.0;
        public const double PULSE_DELAY = 0.0;
        /// <summary>
        /// The default sweep runs from one tenth of FREQUENCY, 100000, up to FREQUENCY itself.
        /// </summary>
        public const double START_SWEEP_FREQUENCY = 100000;
        public const double STOP_SWEEP_FREQUENCY = 1.0E+06;
        /// <summary>
        /// PERIOD is the reciprocal of FREQUENCY: 1 / 1.0E+06 = 1.0E-06, so changing one without
        /// the other makes the two defaults disagree.
        /// </summary>
        public const double PERIOD = 1.0E-06;
        public const double AM_AMPLITUDE = 50;
        public const double FSK_HOP_FREQUENCY = 1.0E+06;
        public const double SWEEP_RETURN_TIME = 0.0;
        public const double SWEEP_RISE_TIME = 0.5;
        public const double SWEEP_HOLD_TIME = 1.0;
        public const double FM_DEVIATION = 1.0E+06;
        public const double PWM_DEVIATION = 20.0;
        public const double PM_DEVIATION = 90.0;
        public const double PSK_HOP_PHASE = 90.0;
        public const int BURST_COUNT = 5;
        public const double MODULATION_FREQUENCY = 10000;
        public const double TRIGGER_THRESHOLD = 1.65;
        public const double TRIGGER_INTERVAL = 0.001;
        public const double EXT_CLOCK_FREQUENCY = 10;
    }
}
