/*
 * Declares the shared enumerations for the MelleVex generator: waveform and modulation shapes,
 * generation and sweep modes, trigger options, sample rates, resolutions, return codes, sync
 * events, and LED and beep command values. There are no methods or state here, only named integer
 * codes, so the stated numbers matter wherever these values are cast to or from integers.
 */
namespace MelleVex
{
    public enum WAVEFORM_SHAPE_E
    {
        WAVEFORM_DC_LEVEL = 0,
        WAVEFORM_EXP_DECAY = 1,
        WAVEFORM_EXP_RISE = 2,
        WAVEFORM_GAUSSIAN = 3,
        WAVEFORM_HAVERSINE = 4,
        WAVEFORM_LORENTZ = 5,
        WAVEFORM_PULSE = 6,
        WAVEFORM_RAMP = 7,
        WAVEFORM_SINE = 8,
        WAVEFORM_SQUARE = 9,
        WAVEFORM_SINC = 10,
        WAVEFORM_ARBITRARY = 11,
        WAVEFORM_NOISE = 12,
    }

    public enum GENERATION_MODE_E
    {
        CONTINUOUS = 0,
        BURST_TRIGGERED = 1,
        BURST_GATED = 2,
        BURST_TRIGGERED_INFINITE = 3,
        MODULATION = 4,
        SWEEP = 5
    }

    public enum FW_MODEL_E
    {
        UNDEFINED_MODEL = 0,
        AFG_MODEL = 1,
        ARB_MODEL = 2,
        SYNC_MODEL = 3
    }

    /// <summary>
    /// Each ON member is a single bit (1, 2, 4, 16), so ON values can be ORed together; BEEP_ON (8)
    /// and BEEP_FORCE (32) take the remaining low bits.
    /// </summary>
    public enum LED_SET_ENUM
    {
        LED_TRIGGER_BLUE_ON = 1,
        LED_RUN_GREEN_ON = 2,
        LED_RUN_RED_ON = 4,
        LED_TOUCH_GREEN_ON = 16,   // (0x00000010)

        /// <summary>
        /// Each OFF value is 223 (0xDF) minus its ON bit, for example 223 - 1 = 222 for the trigger
        /// LED, so it reads as a mask with that bit and the 0x20 bit cleared.
        /// </summary>
        LED_TRIGGER_BLUE_OFF = 222,
        LED_RUN_GREEN_OFF = 221,
        LED_RUN_RED_OFF = 219,
        LED_TOUCH_GREEN_OFF = 207,

        /// <summary>
        /// LEDS_ON is the four LED bits combined, 1 + 2 + 4 + 16 = 23, and LEDS_OFF is 223 - 23 =
        /// 200; neither includes the beep bit 8.
        /// </summary>
        LEDS_ON = 23,
        LEDS_OFF = 200,

        BEEP_ON = 8,
        /// <summary>
        /// BEEP_OFF follows the same rule, 223 - 8 = 215.
        /// </summary>
        BEEP_OFF = 215,
        BEEP_FORCE = 32    // (0x00000020)
    }

    public enum MARKER_SELECTION_E
    {
        MARKER = 0,
        LOW = 1,
        HIGH = 2,
    }

    public enum MODULATION_TYPE_E
    {
        MODULATION_NONE = 0,
        MODULATION_FREQUENCY = 1,
        MODULATION_AMPLITUDE = 2,
        MODULATION_PHASE = 3,
        MODULATION_PSK = 4,
        MODULATION_FSK = 5,
        MODULATION_PWM = 6,
        MODULATION_SWEEP = 7,
        MODULATION_BURST = 8
    }

    public enum MODULATION_WAVEFORM_SHAPE_E
    {
        MODULATION_WAVEFORM_DC_LEVEL = 0,
        MODULATION_WAVEFORM_SINE = 1,
        MODULATION_WAVEFORM_SQUARE = 2,
        MODULATION_WAVEFORM_RAMP = 3,
        MODULATION_WAVEFORM_UP_RAMP = 4,
        MODULATION_WAVEFORM_DOWN_RAMP = 5,
        MODULATION_WAVEFORM_NOISE = 6,
        MODULATION_WAVEFORM_ARBITRARY = 7,
        MODULATION_WAVEFORM_EXTERNAL = 8
    }

    public enum OUTPUT_TYPE_E
    {
        DC_DIRECT = 0,
        DC_AMPLIFIED = 1,
        AC = 2
    }

    public enum PHASE_JUMP_TYPE_E
    {
        RELATIVE_JUMP = 0,
        ABSOLUTE_JUMP = 1,
    }

    public enum REFERENCE_CLOCK_SOURCE_E
    {
        // 0 - Internal Clock, 1 - SMA In, 
        REFERENCE_CLOCK_SOURCE_INTERNAL = 0,
        REFERENCE_CLOCK_SOURCE_SMA = 1,
    }

    /// <summary>
    /// Failure is -1 and success is 0, so a sign check alone separates the two.
    /// </summary>
    public enum RETURN_CODE_E
    {
        RETURN_NOT_OK = -1,
        RETURN_OK = 0,
    }

    /// <summary>
    /// Members are ordinal indices 0 to 4, not rates; only the name carries the rate.
    /// </summary>
    public enum SAMPLE_RATE_E
    {
        SR_2_5GS = 0,
        SR_8GS = 1,
        SR_10GS = 2,
        SR_12GS = 3,
        SR_16GS = 4,
    }

    public enum SWEEP_MODE_E
    {
        SWEEP_LINEAR = 0,
        SWEEP_LOGARITHMIC = 1,
        SWEEP_STAIRCASE = 2,
        SWEEP_USER_DEFINED = 3
    }

    public enum SYNC_IN_OUT_EVENT_E
    {
        EVENT_NONE = 0,
        EVENT_ERROR = 1,
        EVENT_IDENTIFIED = 2,
        EVENT_CAPTURED = 3,
        EVENT_RELEASED = 4,
        EVENT_FORWARD_DEVICE_PRESENT = 5,
        EVENT_FORWARD_DEVICE_ABSENT = 6,
        EVENT_BACKWARD_DEVICE_ABSENT = 7,
        EVENT_MAX_CAPTURE_ATTEMPTS_HAPPENED = 8,
        EVENT_MAX_RELEASE_ATTEMPTS_HAPPENED = 9,
        EVENT_CAPTURE_OPERATION_FINISHED = 10,
        EVENT_RELEASE_OPERATION_FINISHED = 11,
        EVENT_STARTED_GENERATION = 12,
        EVENT_STOPPED_GENERATION = 13,
        EVENT_START_OPERATION_FINISHED = 14,
        EVENT_STOP_OPERATION_FINISHED = 15,
        EVENT_MAX_START_ATTEMPTS_HAPPENED = 16,
        EVENT_MAX_STOP_ATTEMPTS_HAPPENED = 17
    }

    public enum TRIGGER_SLOPE_E
    {
        TRIGGER_SLOPE_POSITIVE = 0,
        TRIGGER_SLOPE_NEGATIVE = 1
    }

    public enum TRIGGER_SOURCE_E
    {
        TRIGGER_SOURCE_BUTTON = 0,
        TRIGGER_SOURCE_TIMER = 1,
        TRIGGER_SOURCE_EXTERNAL = 2
    }

    /// <summary>
    /// Each member's value equals its bit width, so casting to int yields the number of bits
    /// directly.
    /// </summary>
    public enum VERTICAL_RESOLUTION_E
    {
        RES_8BITS = 8,
        RES_12BITS = 12,
        RES_14BITS = 14,
        RES_16BITS = 16,
    }
}
