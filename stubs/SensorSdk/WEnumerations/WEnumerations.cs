/*
 * Stands in for the enumerations of the sensor vendor's SDK; it is not the vendor's code. Written
 * from the program's callers: each enum holds every member spelling a caller uses. Where two
 * spellings name one thing they are aliases of one value (A = B), so a switch never lists one
 * value twice. Enums are kept together in this one file because each is only a list of names.
 */
namespace WEnumerations
{
    /// <summary>State of the link to the sensor, reported by Initialize and by CommunicationEvent.</summary>
    public enum ConnectionStatusEnum
    {
        Unknown = 0,
        UNKNOWN = Unknown,
        None = Unknown,
        INITIAL = Unknown,
        Connecting = 1,
        Reconnecting = Connecting,
        RECONNECTING = Connecting,
        ConnectionReestablishment = Connecting,
        Connected = 2,
        CONNECTED = Connected,
        HasConnectionToSensor = Connected,
        ConfigurationSuccessStatus = Connected,
        CONNECTED_SELECTED = 3,
        PreparingForMeasurement = CONNECTED_SELECTED,
        DATAOUTPUT_OVERLOAD_ON = 4,
        Disconnected = 5,
        Error = 6,
        ToolboxCommunicationErrorStatus = Error
    }

    /// <summary>Transport of one data channel of the link.</summary>
    public enum ChannelTypeEnum
    {
        Tcp = 0,
        TCP = Tcp,
        Ethernet = Tcp,
        Udp = 1,
        UDP = Udp
    }

    /// <summary>Whether measurement data flows on a channel.</summary>
    public enum DataAvailabilityEnum
    {
        NA = 0,
        Error = 1,
        DataAvailable = 2,
        ChannelUsable = DataAvailable,
        NoDataAvailable = 3
    }

    /// <summary>Level of a switching input or output.</summary>
    public enum ActiveLevelEnum
    {
        Low = 0,
        High = 1,
        HighActive = High
    }

    /// <summary>What drives a switching output of the anticollision sensor.</summary>
    public enum FunctionEnum
    {
        NotUsed = 0,
        FunctionNotUsed = NotUsed,
        Unknown = NotUsed,
        AllZonesOff = NotUsed,
        NearField = 1,
        ProtectionFieldNearViolation = NearField,
        MiddleField = 2,
        ProtectionFieldMiddleViolation = MiddleField,
        FarField = 3,
        ProtectionFieldFarViolation = FarField,
        Contamination = 4,
        WindowContamination = Contamination,
        WindowContaminationWarning = Contamination
    }

    /// <summary>Smallest object a zone detects.</summary>
    public enum ObjSizeEnum
    {
        Object20mm = 0,
        OBJ_20_MM = Object20mm,
        Os200 = Object20mm,
        Object30mm = 1,
        OBJ_30_MM = Object30mm,
        Os300 = Object30mm,
        Object40mm = 2,
        OBJ_40_MM = Object40mm,
        Os400 = Object40mm,
        Object50mm = 3,
        OBJ_50_MM = Object50mm,
        Os500 = Object50mm,
        Object60mm = 4,
        OBJ_60_MM = Object60mm,
        Os600 = Object60mm,
        Object70mm = 5,
        OBJ_70_MM = Object70mm,
        Os700 = Object70mm,
        dia70mm = Object70mm,
        Object150mm = 6,
        OBJ_150_MM = Object150mm,
        Os1500 = Object150mm,
        Object200mm = 7,
        OBJ_200_MM = Object200mm,
        Os2000 = Object200mm,
        Object500mm = 8,
        OBJ_500_MM = Object500mm,
        Os5000 = Object500mm
    }

    /// <summary>Uncovered zone size of WUncoverZone; no caller names a member.</summary>
    public enum UncoveredZoneSizeEnum
    {
    }

    /// <summary>The three zones of a field set.</summary>
    public enum ZoneTypeEnum
    {
        Near = 0,
        Middle = 1,
        ZONE2 = Middle,
        Far = 2,
        ZONE3 = Far
    }

    /// <summary>How zone 1 detects.</summary>
    public enum ZoneModeEnum
    {
        ObjectSize = 0,
        NoRestart = ObjectSize,
        NumberSpots = 1,
        PRESENCE_SENSING = 2
    }

    /// <summary>Who drives the field-set inputs: the wired inputs or the program.</summary>
    public enum InputControleModeStatus
    {
        Field = 0,
        Remote = 1,
        On = Remote
    }

    /// <summary>
    /// Teach-in state. The idle state and the end of a teach-in are one value (NONE), so a
    /// finished teach-in reads as idle.
    /// </summary>
    public enum FieldLearningStatusEnum
    {
        NONE = 0,
        MeasureComplete = NONE,
        Completed = NONE,
        Detected = NONE,
        Finalize = NONE,
        StartRequested = 1,
        TEACH_IN_IN_PROGRESS = StartRequested,
        InProgress = StartRequested,
        Learning = StartRequested,
        MeasureStarted = 2,
        MeasureAbort = 3,
        Abort = MeasureAbort,
        MeasureError = 4
    }

    /// <summary>Transport the measurement data is sent on.</summary>
    public enum Protocol
    {
        TCP = 0,
        TCPIP = TCP,
        UDP = 1,
        SAB = 2,
        Usb = 3
    }

    /// <summary>Content of a measurement packet.</summary>
    public enum ScanPacketType
    {
        DISTANCE = 0,
        DataPacketDistance = DISTANCE,
        DistancePackage = DISTANCE,
        Standard = DISTANCE,
        PP1 = DISTANCE,
        DISTANCE_AMPLITUDE = 1,
        DataPacketIntensityAmplitude = DISTANCE_AMPLITUDE,
        CONTAMINATION = DISTANCE_AMPLITUDE
    }

    /// <summary>Angular resolution and scan frequency.</summary>
    public enum AngularResolution
    {
        R0_333__30HZ = 0,
        ResHz30 = R0_333__30HZ,
        ResHz10 = 1,
        ResHz15 = 2,
        ResHz20 = 3,
        ResHz25 = 4,
        POINTS_9000_ANGULAR_RES_0_04_DEG = 5,
        POINTS_18000_ANGULAR_RES_0_08_DEG = 6,
        POINTS_36000_ANGULAR_RES_0_16_DEG = 7,
        POINTS_9000_ANGULAR_RES_0_04_DEG_MIRROR_BLANKSPOTS_FILTERED = 8,
        POINTS_18000_ANGULAR_RES_0_08_DEG_MIRROR_BLANKSPOTS_FILTERED = 9,
        x025 = 10,
        x013 = 11,
        ArOnePointTwo = 12
    }

    /// <summary>Order in which the points of a scan are sent.</summary>
    public enum ScanningDirection
    {
        ClockWise = 0,
        CLOCKWISE = ClockWise,
        Clockwise = ClockWise,
        CounterClockWise = 1,
        COUNTER_CLOCKWISE = CounterClockWise,
        CounterClockwise = CounterClockWise
    }

    /// <summary>Raw data sensor filter switch.</summary>
    public enum FilterStatus
    {
        Off = 0,
        On = 1
    }

    /// <summary>Navigation sensor filter.</summary>
    public enum FilterMode
    {
        OFF = 0,
        MEDIAN = 1,
        MEAN = 2,
        MEDIANMEAN = 3
    }

    /// <summary>Display of the navigation sensor.</summary>
    public enum DisplayMode
    {
        Normal = 0,
        NORMAL = Normal,
        On = 1,
        PERMANENTLY_ON = On,
        Off = 2,
        PERMANENTLY_OFF = Off
    }

    /// <summary>Distance, in mm, at which the display wakes up.</summary>
    public enum DisplayWakeUpRange
    {
        R300,
        R500,
        R1000,
        R1500,
        R2000
    }

    /// <summary>Seconds the display stays awake.</summary>
    public enum DisplayWakeUpTime
    {
        T2,
        T3,
        T5,
        T10
    }

    /// <summary>Orientation of the display pages.</summary>
    public enum PageDirection
    {
        Normal,
        HorizontalFlip
    }

    /// <summary>Page shown on the display; the order is the program's list order.</summary>
    public enum DisplayPageIndex
    {
        HandleLogo,
        OperatingStatus,
        WmsStatus,
        EthernetStatus,
        NetworkInformation
    }

    /// <summary>Whether measurement data is being sent.</summary>
    public enum TransmissionStatus
    {
        Idle,
        Transmit
    }

    /// <summary>
    /// State of a data recorder. The program converts it to its own recorder enum by number, so
    /// the values follow that enum (Stopped 0, Playing 1, Recording 2, Paused 5).
    /// </summary>
    public enum RecorderStatus
    {
        Idle = 0,
        Playing = 1,
        Recording = 2,
        Paused = 5,
        ReachedEnd = 10
    }
}
