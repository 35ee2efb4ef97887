namespace MelleVex
{
    /// <summary>
    /// This enum defines the devices supported by the SW
    /// </summary>
    public enum DEVICE
    {
        ONE = 0,
        TWO,
    }

    /// <summary>
    /// This enum defines the channels supported by the SW
    /// </summary>
    public enum CHANNEL_E
    {
        /// <summary>
        /// ViewPopUp treats channel A as the only editable channel when channels are coupled.
        /// </summary>
        CHANNEL_A = 0,
        CHANNEL_B,
        CHANNEL_C,
        CHANNEL_D,
        /// <summary>
        /// Kept last so its value equals the channel count, 4.
        /// </summary>
        CHANNEL_NUM,   //This element shall always be the last element of the enum
    }

    /// <summary>
    /// This enumerator defines the error codes
    /// It's used in almost all functions to return the status of the 
    /// function ran
    /// </summary>
    public enum ERROR_CODE_E
    {
        /// <summary>
        /// Zero means success, and every other code is a failure.
        /// </summary>
        NO_AT_ERROR = 0,
        NO_CODE_DEFINED,
        CHECK_ERROR,
        WAVEFORM_CARRIER_CREATION_ERROR,
        WAVEFORM_MODULATION_CREATION_ERROR,
        CHANNEL_START_ERROR,
        CHANNEL_STOP_ERROR,
        DO_COMMAND_ERROR,
        READ_REGISTER_ERROR,
        SIZE_ERROR,
        SYNCHRONIZATION_ERROR,
        SYNCHRONISM_CIRCUIT_CALIBRATION_ERROR,
        MATH_ERROR,
        INITIALIZATION_ERROR,
        /// <summary>
        /// Kept last so its value equals the number of codes, 14.
        /// </summary>
        AT_ERROR_NUM //This element shall always be the last element of the enum
    }

    /// <summary>
    /// This enum defines the type of points that we have in the arb table
    /// </summary>
    public enum FILE_TYPE_E
    {
        ARB_CARRIER = 0,
        ARB_MODULATION,
        ARB_SWEEP
    }

    public enum FUNCTIONALITY_E
    {
        ARBITRARY = 0,
        DDS,
        FUNCTION_GENERATOR
    }
    public enum BURST_TYPE_E
    {
        ONE_CYCLE = 0,
        N_CYCLES,
        INF_CYCLES,
        GATED
    }
    /// <summary>
    /// ViewPopUp only lays out TRIGGER_IN and MARKER_OUT. CARRIER or MODULATION leaves its rows
    /// hidden.
    /// </summary>
    public enum FORM_TYPE_E
    {
        CARRIER = 0,
        MODULATION,
        TRIGGER_IN,
        MARKER_OUT
    }
}
