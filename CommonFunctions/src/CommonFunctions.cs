/*
 * Declares the program's shared types: enums that name modes, states, event sources, parameters
 * and front-panel items, and structs that only group fields, with no methods anywhere in the
 * namespace. The types connect by composition. SEQUENCER_STRUCT and SUBSEQUENCE_STRUCT hold arrays
 * of SEQUENCE_INSTRUCTION_STRUCT, which uses EVENT_SOURCE and SequencerJumpType. EVENT_STRUCT
 * combines EV_SRC and EV_OPR, and FUNCTIONALITY_STRUCT pairs FUNCTIONALITY_CHANNEL with
 * DigitalSpeed. Where an enum gives explicit numbers, those numbers are fixed, and every enum's
 * default value is 0 whether or not a member carries it.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows;
using Microsoft.Win32;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Primitives;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Threading.Tasks;

namespace CommonFunctions
{
    public struct AMPLITUDE_PROFILE_STRUCT
    {
        public double frequencyInf;
        /// <summary>
        /// A byte holds only 0 to 255, so a wider integer must be cast to fit, and in an unchecked
        /// context it wraps modulo 256; for example, 300 becomes 44.
        /// </summary>
        public byte bandWidth;

        public double amplitudeInf;

        public double amplitudeSup;

        /// <summary>
        /// The struct records no length for the memory this IntPtr refers to, so the value count
        /// has to travel alongside it.
        /// </summary>
        public IntPtr samples;
    }

    public enum ATLABusDisplayMode_type
    {
        Normal,
        Data
    }

    public enum ATLABusType
    {
        Bus,
        Single
    }

    /// <summary>
    /// None is 0, so a zero-initialised field or array element of this type reads as None.
    /// </summary>
    public enum ATLAChannelType
    {
        None,

        Digital_NormalFreq,

        Analog,

        Digital_HighSpeed
    }

    public enum ATLARowState
    {
        Collapsed,
        Expandend
    }

    /// <summary>
    /// The int underlying type and explicit values 0 to 4 pin each member's number, so reordering
    /// the members does not change them.
    /// </summary>
    public enum ATXSSEvent : int
    {
        None = 0,
        Stop = 1,
        Start = 2,
        AWGMarker = 3,
        PatEvent = 4
    }

    public enum AWG_GS_MODEL_TYPE
    {
        AWGGS_MODEL_UNKNOWN = 0,
        AWGGS_2CH = 1,
        AWGGS_1CH = 2,
    }

    public struct AcqStructType
    {
        public int BeginSamples;
        public int EndSamples;
    }

    public enum AcquisitionState
    {
        WaitingForTriggerLevel,
        WaitingForSerialTrigger,
        WaitingForExtTrigger,
        FillingMemories,
        DataReady
    }

    /// <summary>
    /// Members are numbered implicitly: None is 0, Trigger is 1, JumpToLevel0 is 2 and
    /// JumpToLevel31 is 33, so the level number of a JumpToLevel member is its value minus 2, e.g.
    /// JumpToLevel5 is 7, and 7 minus 2 is 5.
    /// </summary>
    public enum ActionType
    {
        None,
        Trigger,
        JumpToLevel0,
        JumpToLevel1,
        JumpToLevel2,
        JumpToLevel3,
        JumpToLevel4,
        JumpToLevel5,
        JumpToLevel6,
        JumpToLevel7,
        JumpToLevel8,
        JumpToLevel9,
        JumpToLevel10,
        JumpToLevel11,
        JumpToLevel12,
        JumpToLevel13,
        JumpToLevel14,
        JumpToLevel15,
        JumpToLevel16,
        JumpToLevel17,
        JumpToLevel18,
        JumpToLevel19,
        JumpToLevel20,
        JumpToLevel21,
        JumpToLevel22,
        JumpToLevel23,
        JumpToLevel24,
        JumpToLevel25,
        JumpToLevel26,
        JumpToLevel27,
        JumpToLevel28,
        JumpToLevel29,
        JumpToLevel30,
        JumpToLevel31
    }

    public enum AnalogOutputType
    {
        DCDir,
        DCAmp,
        DCFilter,
        AC,
        TurnOff
    }

    public struct AnalogParamType
    {
        public float AnalogTriggerTime;
        public float AnalogSampleInterval;
        public int AnalogSamples;
    }

    public enum AnalogWaveformMeasureUnit
    {
        Frequency,
        Amplitude,
        Phase,
        Percent,
        Decibel
    }

    /// <summary>
    /// The sample pointer is paired with samplesCount, while digitalSample has no count field of
    /// its own in this struct.
    /// </summary>
    public struct CHANNEL_WAVEFORM_STRUCT
    {
        public IntPtr sample;
        public uint samplesCount;
        public IntPtr digitalSample;
    }

    /// <summary>
    /// The underlying type is ulong, so using a member as a number needs an explicit cast; for
    /// example, (ulong)CONSTANT_VALUE.WORD_DIMENSION gives 1000.
    /// </summary>
    public enum CONSTANT_VALUE : ulong
    {
        WORD_DIMENSION = 1000,
        BLOCK_LUT_SAMPLES_REAL = 100000,
        BLOCK_LUT_SAMPLES_DEC = 256
    }

    /// <summary>
    /// Initializing and Demo are negative, and the rest continue from 0, so the numeric order is
    /// Initializing (-2) &lt; Demo (-1) &lt; Stopped (0) &lt; Ready (1) &lt; Running (2), and the
    /// default value is Stopped.
    /// </summary>
    public enum ChannelStatus
    {
        Initializing = -2,
        Demo = -1,
        Stopped,
        Ready,
        Running
    }

    public enum ClockSource
    {
        Internal,
        External
    }

    /// <summary>
    /// Internal, so it is visible only inside this assembly; the explicit values 0 to 2 keep each
    /// member's number independent of declaration order.
    /// </summary>
    internal enum ClockSourceDAC
    {
        ClockExtBNC_RFIN = 0,
        ClockIntADF4350 = 1,
        ClockExtInfiniband = 2

    }

    public enum ClockStrobeOpType
    {
        NOP,
        OR,
        AND,
        XOR,
        FORCE_0,
        NOT,
        NOR,
        NAND,
        XNOR,
        FORCE_1
    }

    public enum Compare_type
    {
        Equal,
        NotEqual,
        Greater,
        Smaller,
        HiZ
    }

    [Serializable()]
    public enum CompatibilityProperty_type
    {
        AllHiZ,
        NoHiZ,
        Equivalent,
        NoEditable
    }

    public enum ComponentOperationType
    {
        OperationAdd,
        OperationSub,
        OperationMultiply,
        OperationDivide
    }

    /// <summary>
    /// A single pointer with its count; unlike DDS_CHANNEL_WAVEFORM_STRUCT, it has no separate
    /// amplitude, frequency or phase buffers.
    /// </summary>
    public struct DDS_CARRIER_WAVEFORM_STRUCT
    {
        public IntPtr sample;
        public uint samplesCount;
    }

    /// <summary>
    /// Three of the four pointers are paired with their own counts (amplitude, frequency, phase),
    /// while digitalSample has none in this struct.
    /// </summary>
    public struct DDS_CHANNEL_WAVEFORM_STRUCT
    {
        public IntPtr sampleAmplitude;
        public uint samplesAmplitudeCount;
        public IntPtr digitalSample;
        public IntPtr samplesFreq;
        public uint samplesFreqCount;
        public IntPtr samplesPhase;
        public uint samplesPhaseCount;
    }

    /// <summary>
    /// DISABLE is 0 here, as it is in DigitalSpeed, so a default value of either type reads as
    /// DISABLE.
    /// </summary>
    public enum DIGITAL_CHANNEL_SPEED
    {
        DISABLE,
        MAX,
        MIN
    }

    /// <summary>
    /// The address field is a byte (0 to 255), while mainSeqAddress is a ushort (0 to 65535), so
    /// the two hold different ranges.
    /// </summary>
    public struct DYNAMIC_JUMP_STRUCT
    {
        public byte address;

        public ushort mainSeqAddress;
    }

    /// <summary>
    /// Being [Serializable], its public fields are stored by name by the runtime serializers, so
    /// renaming or retyping one changes the stored form; PositionArray is null in a default
    /// instance.
    /// </summary>
    [Serializable()]
    public struct DataViewPropertySaveType
    {
        public bool Enable;
        public bool Representation;
        public int[] PositionArray;
        public int MasterIndex;
        public byte Method;
    }

    public enum DecimalSeparator
    {
        CommaSeparator,
        PeriodSeparator
    }

    public enum DigitalSpeed
    {
        DISABLE,
        MaxSpeed,
        HalfSpeed
    }

    public enum DigitalValue_type
    {
        Zero,
        One,
        HiZ,
        Rise,
        Fall,
        Change,
        Violations
    }

    public enum DigitalWaveformDefParamentersType
    {
        SignalValue,
        Period,
        Offset,
        DutyCycle,
        Radix,
        StartValue,
        EndValue,
        Increment,
        Trans_Time_Samples,
        TransValue
    }

    public enum DigitalWaveformDefType
    {
        LowLevel,
        HighLevel,
        HiZ,
        Value,
        Clock,
        Counter,
        Random,
        Custom
    }

    /// <summary>
    /// Each base member's value equals the base its name refers to: Decimal 10, Octal 8,
    /// Hexadecimal 16, Binary 2. None is 0 and is also the default.
    /// </summary>
    public enum DisplayFormat_type
    {
        None,
        Decimal = 10,
        Octal = 8,
        Hexadecimal = 16,
        Binary = 2
    }

    /// <summary>
    /// EVENT_1 through EVENT_7 take values 0 to 6, so event n has value n minus 1, and NONE_EVENT
    /// is 7; a zero-initialised field therefore reads as EVENT_1, not NONE_EVENT.
    /// </summary>
    public enum EVENT_SOURCE
    {
        EVENT_1,
        EVENT_2,
        EVENT_3,
        EVENT_4,
        EVENT_5,
        EVENT_6,
        EVENT_7,
        NONE_EVENT,
    }

    /// <summary>
    /// It has four sources numbered from 0 and three operators numbered from 1, one fewer operator
    /// than sources, all held as fixed fields rather than arrays.
    /// </summary>
    public struct EVENT_STRUCT
    {
        public EV_SRC SOURCE_0;
        public EV_SRC SOURCE_1;
        public EV_SRC SOURCE_2;
        public EV_SRC SOURCE_3;

        public EV_OPR OPERATOR_1;
        public EV_OPR OPERATOR_2;
        public EV_OPR OPERATOR_3;
    }

    /// <summary>
    /// Its members appear in the same order as EventOperators, so equal int values carry matching
    /// names, from AND at 0 to XNOR at 5.
    /// </summary>
    public enum EV_OPR
    {
        AND,
        OR,
        XOR,
        NAND,
        NOR,
        XNOR
    }

    /// <summary>
    /// The first eight members are plain sources (0 to 7). Each NOT_ member equals its plain
    /// counterpart plus 6: TRG_IN 2 gives NOT_TRG_IN 8, and MARKER_2 7 gives NOT_MARKER_2 13.
    /// FALSE_EV and TRUE_EV have no NOT_ form.
    /// </summary>
    public enum EV_SRC
    {
        FALSE_EV,
        TRUE_EV,
        TRG_IN,
        TIMER,
        FORCE_TRG,
        MARKER_0,
        MARKER_1,
        MARKER_2,
        NOT_TRG_IN,
        NOT_TIMER,
        NOT_FORCE_TRG,
        NOT_MARKER_0,
        NOT_MARKER_1,
        NOT_MARKER_2,
    };

    public enum EventOperators
    {
        AND,
        OR,
        XOR,
        NAND,
        NOR,
        XNOR
    }

    /// <summary>
    /// It keeps the same order and values as EV_SRC, name for name, so False is 0, TriggerIn is 2,
    /// and NOTTriggerIn is 8, again the plain value plus 6.
    /// </summary>
    public enum EventSource
    {
        False,
        True,
        TriggerIn,
        Timer,
        ForceTrigger,
        Marker0,
        Marker1,
        Marker2,
        NOTTriggerIn,
        NOTTimer,
        NOTForceTrigger,
        NOTMarker0,
        NOTMarker1,
        NOTMarker2
    }

    /// <summary>
    /// Unlike EVENT_STRUCT, it holds sources and operators in arrays whose lengths nothing in this
    /// type fixes, and both are null in a default instance.
    /// </summary>
    [Serializable()]
    public struct EventStruct
    {
        public EventSource[] EventSourcesArray;
        public EventOperators[] EventOperatorsArray;
    }

    public struct ExportDataArgumentsType
    {
        public int startRow;
        public int stopRow;
        public int startColumn;
        public int stopColumn;
        public string filePath;
        public bool HS;
    }

    public enum ExtDeviceType
    {
        None,
        Oscilloscope
    }

    /// <summary>
    /// The int values run implicitly from TKFP_LED_BASIC at 0 to TKFP_LED_TRIGGER_INPUT at 25, one
    /// per member across 26 members, so inserting a member shifts every value after it.
    /// </summary>
    public enum FRONT_PANEL_LEDS : int
    {
        TKFP_LED_BASIC = 0,
        TKFP_LED_ADVICE,
        TKFP_LED_CONTINOUS,
        TKFP_LED_MODULATION,
        TKFP_LED_SWEEP,
        TKFP_LED_BURST,
        TKFP_LED_CH1,
        TKFP_LED_CH1_ON,
        TKFP_LED_SINCE,
        TKFP_LED_SQUARE,
        TKFP_LED_RAMP,
        TKFP_LED_PULSE,
        TKFP_LED_ARB,
        TKFP_LED_MORE,
        TKFP_LED_RUN,
        TKFP_LED_CH2,
        TKFP_LED_CH2_ON,
        TKFP_LED_LED_TOUCH_OFF,
        TKFP_LED_LED_RED,
        TKFP_LED_CH1_DC_DIRECT,
        TKFP_LED_CH1_DC_AMP,
        TKFP_LED_CH2_AC,
        TKFP_LED_CH1_AC,
        TKFP_LED_CH2_DC_DIRECT,
        TKFP_LED_CH2_DC_AMP,
        TKFP_LED_TRIGGER_INPUT
    };

    public enum FUNCTIONALITY_CHANNEL
    {
        NONE,
        ARBITRARY,
        DDS
    }

    public struct FUNCTIONALITY_STRUCT
    {
        public FUNCTIONALITY_CHANNEL CH_Functionality;
        public DigitalSpeed CH_DigitalSpeed;
    }

    public enum FileMemoryOverflowCutoff
    {
        CutoffHead,
        CutoffTail
    }

    public enum FilterAndNoiseApplication
    {
        None,
        Filter,
        Noise,
        FilterAndNoise,
        NoiseAndFilter
    }

    public enum FilterMode
    {
        FIR,
        IIR
    }

    public enum FilterParameterType
    {
        FilterOrder,
        NumberOfCoefficients,
        LowerCutoffFrequency,
        UpperCutoffFrequency,
        CutoffFrequency,
        StopbandRipple,
        StopbandAttenuation,
        LowerPassbandFrequency,
        UpperPassbandFrequency,
        LowerStopbandFrequency,
        UpperStopbandFrequency,
        LowestPassbandFrequency,
        HighestStopbandFrequency,
        Beta,
        Delta,
        FilterType,
        WindowType,
        WindowParameter,
        LowestStopbandFrequency,
        HighestPassbandFrequency
    }

    public enum FilterTopology
    {
        Bessel,
        Butterworth,
        Chebyshev,
        Elliptic,
        InverseChebyshev,
        EquiRipple,
        Kaiser,
        Windowed
    }

    /// <summary>
    /// Values start at 1 (FilterLowpass) and end at 5 (FilterGeneral), so the default value 0
    /// matches no member.
    /// </summary>
    public enum FilterType
    {
        FilterLowpass = 1,
        FilterHighpass,
        FilterBandpass,
        FilterBandstop,
        FilterGeneral
    }

    public enum FormType
    {
        WaveformView = 0,
        DataView = 1
    }

    internal enum FreqSynthMode
    {
        HighResolution = 0,
        Integer = 1,
        LowSpurs = 2
    }

    /// <summary>
    /// Each value equals the multiplier in its name (1, 2 or 4), and the default 0 matches no
    /// member.
    /// </summary>
    public enum FrequencyInterpolation
    {
        Frequency1X = 1,
        Frequency2X = 2,
        Frequency4X = 4
    }

    public enum FuncType
    {
        Logic,
        Pattern_Editing,
        Pattern_Visualize
    }

    public enum Functionality
    {
        None,
        Arbitrary,
        DDS_Frequency,
        DDS_Phase,
        DDS_FP
    }

    public struct HiZIntervalStruct
    {
        public int signalIndex;
        public int samplesStart;
        public int samplesEnd;
    }

    /// <summary>
    /// TabSeparated is 1 and RfdBeltara is 8; Undefined is fixed at 11, so 9, 10 and the default 0
    /// have no name.
    /// </summary>
    public enum ImportFileType
    {
        TabSeparated = 1,
        CommaSeparated,
        PatternBeltara,
        ScopeBeltara,
        MatlabBeltara,
        TfWBeltara,
        IsfBeltara,
        RfdBeltara,
        Undefined = 11
    }

    public enum InterpolationMode
    {
        Linear,
        Coerce,
        Polinomial
    }

    public enum JUMP_MODE
    {
        ASYNC,
        SYNC
    }

    public enum MARKER_SOURCE
    {
        DO_0,
        DO_1,
        LOW,
        HIGH
    }

    public enum ModifyValue_type
    {
        To0,
        To1,
        ToHiZ,
        Clock,
        Counter,
        Invert,
        Random
    }

    public enum NoiseType
    {
        NoiseUniform,
        NosieGaussian,
        NoiseWhite
    }

    /// <summary>
    /// Copying this struct copies the reference to syncCursor, so the copies share one List; in a
    /// default instance both syncCursor and acq are null.
    /// </summary>
    [Serializable()]
    public struct OpenedFormStruct
    {
        public string acq;
        public FormType formType;
        public List<int> syncCursor;
    }

    public enum OutputImpedance
    {
        Ohm50,
        LowImpedance,
        HighImpedance
    }

    public enum ParameterType
    {
        Frequency,
        Amplitude,
        Phase,
        Offset,
        DutyCycle,
        Delay,
        Width,
        PeakPosition,
        LobeWidth,
        VO,
        VInf,
        TimeConstant,
        StartFrequency,
        StopFrequency,
        Formula,
        FileSource,
        FileDestination,
        FileHeadLines,
        Interpolation,
        FileCutOverflow,
        DecimalSeparator,
        Cycles,
        RiseTime,
        FallTime,
        PRBSOrder,
        PRBSInvert
    }

    public enum Pattern_ControlRegisterType
    {
        Latch,
        NoLatch,
        Clear,
        NoClear,
        AsyncReset,
        NoAsyncReset,
        ResetCount,
        NoResetCount
    }

    public enum Pattern_SelectionRegisterType
    {
        Strobe,
        HiZ,
        ClkGenOut,
        VectOut,
        InptBank0,
        InptBank1,
        SerBitMode8,
        SerBitMode16,
        SerBitMode32,
        Parallel,
        Serial,
        Cycle,
        OneShot,
        SDR,
        DDR_OUT,
        DDR_IN
    }

    public enum PodLevelCondition
    {
        Equal,
        NotEqual,
        Changed
    }

    public enum PodTriggerAction
    {
        None,
        Trigger,
        JumpToLevel
    }

    public enum PodTriggerCondition
    {
        EdgeORLevel,
        EdgeANDLevel,
        EdgeBEFORELevel,
        EdgeAFTERLevel,
        AlwaysTrigger,
        NeverTrigger
    }

    public enum PodType
    {
        DontCare,
        PodHigh,
        PodLow,
        RisingEdge,
        FallingEdge,
        BothEdges
    }

    public enum ProbeType
    {
        Passive,
        HiZ,
        LowC
    }

    public enum ProtocolAnalyze_Type
    {
        None,
        I2C,
        SPI,
        RS232
    }

    public enum ProtocolTransition_Type
    {
        Type0,
        Type1,
        Type2,
        Type3,
        Type4
    }

    public enum RunModeType
    {
        Sequencer,
        Continuos,
        Triggered,
        Gated
    }

    /// <summary>
    /// Values are 1 and 2, so the default 0 matches no member.
    /// </summary>
    public enum SEQUENCER_MODE
    {
        SEQUENCER_SINGLE = 1,
        SEQUENCER_MULTI = 2
    }

    /// <summary>
    /// sequencerCount is a separate field, and nothing in this type keeps it equal to
    /// sequencer.Length; sequencer is null in a default instance.
    /// </summary>
    public struct SEQUENCER_STRUCT
    {
        public CommonFunctions.SEQUENCE_INSTRUCTION_STRUCT[] sequencer;

        public uint sequencerCount;
    }

    public enum SEQUENCER_WAIT_STATE
    {
        SEQUENCER_WAIT_STATE_FIRST_NEW_WAVE,
        SEQUENCER_WAIT_STATE_LAST_PREV_WAVE,
    }

    /// <summary>
    /// In a zero-initialised instruction, WaitEvent and JumpIfEvent read as EVENT_1 (value 0)
    /// rather than NONE_EVENT, and JumpType reads as JumpAsync, the member with value 0.
    /// </summary>
    public struct SEQUENCE_INSTRUCTION_STRUCT
    {
        public EVENT_SOURCE WaitEvent;
        public EVENT_SOURCE JumpIfEvent;
        public SequencerJumpType JumpType;
        public ushort JumpAddress;
        public ushort GotoAddress;
        public uint Repeat;
        public int SubSequenceCall;
        public ushort SubSequenceIndex;
        /// <summary>
        /// WaveformIndex is pointer-sized (IntPtr), while SubSequenceIndex and the two addresses
        /// are ushort, limited to 0 to 65535.
        /// </summary>
        public IntPtr WaveformIndex;
        public int callReturn;
    }

    /// <summary>
    /// Both parts are ushort, so each holds 0 to 65535.
    /// </summary>
    public struct SKEW_STRUCT
    {
        public ushort fine;
        public ushort coarse;
    }

    /// <summary>
    /// Copying this struct shares the same sequencer array, since only the reference is copied.
    /// </summary>
    public struct SUBSEQUENCE_STRUCT
    {
        public CommonFunctions.SEQUENCE_INSTRUCTION_STRUCT[] sequencer;

        public string subSequenceName;
    }

    /// <summary>
    /// The int values are implicit after EVENT_NONE: EVENT_ERROR is 1 and
    /// EVENT_MAX_GET_STATUS_ATTEMPTS_HAPPENED is 23.
    /// </summary>
    public enum SYNC_IN_OUT_EVENT_E : int
    {
        EVENT_NONE = 0,

        EVENT_ERROR,                    //An error occurred
        EVENT_IDENTIFIED,               //A device on the cable was identified.
        EVENT_CAPTURED,                 //Devices were captured and forwarded devices were identified.
        EVENT_RELEASED,                 //The sync bank was released and the controller reset to its initialized state.
        EVENT_FORWARD_DEVICE_PRESENT,   //A forwarded device is recognized and is transmitting data.
        EVENT_FORWARD_DEVICE_ABSENT,    //No forward device was identified.
        EVENT_BACKWARD_DEVICE_ABSENT,   //No device was identified from which to receive data. Typically controller it is an error occurred, but in single instrument configurations, this is expected.
        EVENT_MAX_CAPTURE_ATTEMPTS_HAPPENED,        //Number of capture attempts exceeded max_capture_attempts.
        EVENT_MAX_RELEASE_ATTEMPTS_HAPPENED,        //Number of release attempts exceeded max_release_attempts.
        EVENT_CAPTURE_OPERATION_FINISHED,           //The capture command has finished.
        EVENT_RELEASE_OPERATION_FINISHED,           //The release command has finished.
        EVENT_STARTED_GENERATION,                   //Device direction has started to generate output data.
        EVENT_STOPPED_GENERATION,                   //Device direction has stopped generate output data.
        EVENT_START_OPERATION_FINISHED,             //The sync_start operation has finished.
        EVENT_STOP_OPERATION_FINISHED,              //The sync_stop operator has finished.
        EVENT_MAX_START_ATTEMPTS_HAPPENED,          //Number of start attempts exceeded max_start_attempts.
        EVENT_MAX_STOP_ATTEMPTS_HAPPENED,           //Number of stop attempts exceeded max_stop_attempts.
        EVENT_CONFIGURATION_LOADED,                 //Device finished operation sync_configure
        EVENT_LOAD_CONFIGURATION_FINISHED,          //Load configuration operation finished.
        EVENT_MAX_LOAD_CONFIGURATION_ATTEMPTS_HAPPENED, //Number of load configuration attempts exceeded max_load_configuration_attempts.
        EVENT_RETURN_STATUS,
        EVENT_GET_STATUS_FINISHED,
        EVENT_MAX_GET_STATUS_ATTEMPTS_HAPPENED,
    }

    public enum SamplingMethod
    {
        Normal,
        State,
    }

    /// <summary>
    /// JumpAsync is 0 even though it is declared second, so default(SequencerJumpType) is
    /// JumpAsync.
    /// </summary>
    [Serializable()]
    public enum SequencerJumpType
    {
        JumpSync = 1,
        JumpAsync = 0
    }

    public enum SequencerLoopType
    {
        NO_LOOP = 0,
        LOOP_END = 1,
        LOOP_BEGIN = 2,
    }

    /// <summary>
    /// The opcodes run from SEQ_NOP at 0 to SEQ_NOP_RESET at 8 by implicit numbering, so only
    /// appending keeps the existing values unchanged.
    /// </summary>
    public enum SequencerOpcodeType
    {
        SEQ_NOP = 0,
        SEQ_SYNC_REPEAT_VECTORS,
        SEQ_WAIT_EVENT,
        SEQ_JUMP_IF_EVENT,
        SEQ_JUMP_TO,
        SEQ_LOAD_MASK,
        SEQ_RETURN,
        SEQ_REPEAT_VECTORS,
        SEQ_NOP_RESET,
    }

    public enum Setup_LevelCondType
    {
        TriggerWhenEqual,
        TriggerWhenNotEqual,
        TriggerWhenChanged
    }

    public enum Setup_TriggerCondType
    {
        EdgeORLevel,
        EdgeANDLevel,
        EdgeBeforeLevel,
        EdgeAfterLevel,
        Always,
        Never
    }

    public enum SignalGroup_type
    {
        Normal,
        HiSpeed,
        Analog
    }

    public enum SignalType
    {
        DCLevel,
        Sine,
        Cosine,
        Triangle,
        Rectangle,
        Sawtooth,
        IncreaseRamp,
        DecreaseRamp,
        Pulse,
        Sinc,
        Exponential,
        Sweep,
        Formula,
        FromFile,
        Custom,
        Composite,
        PRBS,
        UserDefined,
        Nothing
    }

    public enum SolutionExplorerCommand
    {
        None,
        SettingsToCurrent,
        SignalDefToCurrent,
        RemoveAcquisition
    }

    public enum StateClockChannel
    {
        Bank0,
        Bank1,
        Bank2,
        Bank3
    }

    /// <summary>
    /// TEKFP_ON_SUCCESS is 0 and the error members follow as 1 to 6, so any nonzero value is one of
    /// the error members.
    /// </summary>
    internal enum TEKFP_RETURN_CODE_E : int
    {
        TEKFP_ON_SUCCESS = 0,
        TEKFP_ERR_VERTIFY_FAIL,
        TEKFP_ERR_NO_DEVICE,
        TEKFP_ERR_MUL_OPEN,
        TEKFP_ERR_DEV_CLOSE,
        TEKFP_ERR_WRITE_FAIL,
        TEKFP_ERR_INVALID_PARA,
    }

    public enum TransitionMode_type
    {
        Vertical,
        Oblique
    }

    public enum TriggerConditionType
    {
        DC,
        HighLevel,
        LowLevel,
        RisingEdge,
        FallingEdge,
        AllEdge
    }

    public enum TriggerMode
    {
        Single,
        Continuous,
        Stepped,
        Burst
    }

    /// <summary>
    /// The underlying type is ulong because TERA (10^12) exceeds the range of int; for example,
    /// (ulong)MEGA * 5 gives 5000000.
    /// </summary>
    public enum UNIT_MEASURE_THOUSAND : ulong
    {
        KILO = 1000,
        MEGA = 1000000,
        GIGA = 1000000000,
        TERA = 1000000000000
    }

    /// <summary>
    /// AcqList is null in a default instance, and a copied struct shares the same List object.
    /// </summary>
    public struct WaveformAcqStructType
    {
        public List<AcqStructType> AcqList;
    }

    public struct WaveformSequencerType
    {
        public int WaveformIndex;
        public int Repetitions;
    }

    /// <summary>
    /// WaveformNone is -1 and the rest run from 0, so default(WaveformTypeEnum) is WaveformAnalog,
    /// not WaveformNone.
    /// </summary>
    public enum WaveformTypeEnum
    {
        WaveformNone = -1,
        WaveformAnalog,
        WaveformDigital,
        WaveformMixed,
        WaveformAnalogPredefined,
        WaveformDigitalPredefined,
        WaveformMixedPredefined,
        SubSequence,
        WaveformDDS,
        WaveformCarrier,
        WaveformDDSPredefined
    }
}
