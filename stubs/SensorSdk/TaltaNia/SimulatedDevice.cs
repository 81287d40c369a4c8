/*
 * Part of the stand-in for the sensor vendor's SDK; it is not the vendor's code. One simulated
 * sensor held in memory: its identity, its settings (factory values as the program's own
 * Default() values state), its anticollision field sets with their flash copy, its teach-in and
 * its scans, which are computed from the stored angle range and resolution over SimulatedRoom.
 * It stands in for the sensor's error log too: it logs the faults it meets itself (a setting it
 * refuses, a challenge answer it refuses, a teach-in it cannot start, its window passing the
 * error threshold) with the code of the program's error code table and the day of its running
 * time. Its window gathers contamination with every scan, each area at its own rate up to 100 %;
 * a factory reset does not clean it.
 * The sensor wrapper classes read and write it under Sync; it opens no socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WEnumerations;
using WSensorData;

namespace TaltaNia
{
    internal sealed class SimulatedDevice
    {
        internal const int FieldSetCount = 16;
        internal const int ZoneCount = 3;
        internal const int FieldSpan = 13760;
        internal const int LearningMilliseconds = 3000;
        internal const int ErrorLogCapacity = 32;

        // Codes of the error log's code table: external errors for the window and the teach-in,
        // Ethernet communication errors for what the device refuses from the program.
        internal const uint WindowPollutedCode = 402;
        internal const uint TeachInFailedCode = 405;
        internal const uint SettingRefusedCode = 510;
        internal const uint ChallengeRefusedCode = 518;

        // Percent per thousand scans that each window area gathers: left, middle, right, Z1 to Z6.
        private static readonly double[] _pollutionRates = { 30, 18, 25, 22, 15, 28, 20, 12, 26 };

        private static readonly Dictionary<AngularResolution, (double Step, double Hertz, string Name)> _resolutions =
            new Dictionary<AngularResolution, (double, double, string)>
            {
                { AngularResolution.R0_333__30HZ, (0.333, 30, "0.333° @ 30 Hz") },
                { AngularResolution.ResHz10, (0.111, 10, "0.111° @ 10 Hz") },
                { AngularResolution.ResHz15, (0.167, 15, "0.167° @ 15 Hz") },
                { AngularResolution.ResHz20, (0.222, 20, "0.222° @ 20 Hz") },
                { AngularResolution.ResHz25, (0.278, 25, "0.278° @ 25 Hz") },
                { AngularResolution.POINTS_9000_ANGULAR_RES_0_04_DEG, (0.04, 10, "0.04° @ 10 Hz") },
                { AngularResolution.POINTS_18000_ANGULAR_RES_0_08_DEG, (0.08, 20, "0.08° @ 20 Hz") },
                { AngularResolution.POINTS_36000_ANGULAR_RES_0_16_DEG, (0.16, 40, "0.16° @ 40 Hz") },
                { AngularResolution.POINTS_9000_ANGULAR_RES_0_04_DEG_MIRROR_BLANKSPOTS_FILTERED, (0.04, 10, "0.04° @ 10 Hz, mirror filtered") },
                { AngularResolution.POINTS_18000_ANGULAR_RES_0_08_DEG_MIRROR_BLANKSPOTS_FILTERED, (0.08, 20, "0.08° @ 20 Hz, mirror filtered") },
                { AngularResolution.x025, (0.25, 50, "0.25° @ 50 Hz") },
                { AngularResolution.x013, (0.13, 25, "0.13° @ 25 Hz") },
                { AngularResolution.ArOnePointTwo, (0.12, 25, "0.12° @ 25 Hz") }
            };

        private readonly DateTime _poweredOn = DateTime.UtcNow;
        private DateTime _nextFrame = DateTime.UtcNow;
        private long _frameCount;
        private readonly List<WRawDataError> _errorLog = new List<WRawDataError>();

        internal SimulatedDevice(DeviceKind kind)
        {
            Kind = kind;
            switch (kind)
            {
                case DeviceKind.RawData:
                    Product = ProductIdentification.RawData;
                    CanNumber = 47001;
                    Prototype = 1;
                    break;
                case DeviceKind.Navigation:
                    Product = ProductIdentification.Nav350;
                    CanNumber = 50001;
                    Prototype = 1;
                    break;
                default:
                    Product = ProductIdentification.AntiCollision;
                    CanNumber = 48001;
                    // The program enables delays above 21 and the zone mode from 28 on.
                    Prototype = 28;
                    break;
            }
            MacAddress = string.Format("02:00:00:{0:X2}:{1:X2}:{2:X2}", (CanNumber >> 16) & 0xFF, (CanNumber >> 8) & 0xFF, CanNumber & 0xFF);
            for (int set = 0; set < FieldSetCount; set++)
            {
                for (int zone = 0; zone < ZoneCount; zone++)
                {
                    Fields[set, zone] = EmptyField(set, (ZoneTypeEnum)zone);
                    FlashFields[set, zone] = Fields[set, zone].Copy();
                }
                for (int name = 0; name < 4; name++)
                {
                    FieldNames[set, name] = string.Empty;
                    FlashFieldNames[set, name] = string.Empty;
                }
            }
            ApplyFactoryValues();
        }

        internal object Sync { get; } = new object();

        internal DeviceKind Kind { get; }

        internal ProductIdentification Product { get; }

        internal uint CanNumber { get; }

        internal uint Prototype { get; }

        internal uint Version => 1;

        internal uint Revision => 0;

        internal uint HardwareVersion => 100;

        internal string MacAddress { get; }

        internal int RuntimeHours => (int)(DateTime.UtcNow - _poweredOn).TotalHours;

        internal int Temperature => 2350;

        internal bool MdiSending { get; set; }

        /// <summary>Contamination of each window area in percent: left, middle, right, Z1 to Z6.</summary>
        internal double[] Contamination { get; } = new double[9];

        // Settings of every kind.
        internal string DeviceName { get; set; }
        internal int AngleStart { get; set; }
        internal int AngleStop { get; set; }
        internal int ContaminationWarning { get; set; }
        internal int ContaminationError { get; set; }
        internal uint SkipScan { get; set; }
        internal ScanPacketType PacketType { get; set; }
        internal Protocol Protocol { get; set; }
        internal ScanningDirection Direction { get; set; }
        internal AngularResolution Resolution { get; set; }
        internal FilterStatus FilterStatus { get; set; }
        internal FilterMode FilterMode { get; set; }
        internal uint FilterNumS { get; set; }
        internal uint FilterNumH { get; set; }
        internal bool StatusLed { get; set; }
        internal bool LogoLed { get; set; }
        internal uint ImmunityLevel { get; set; }
        internal string IpAddress { get; set; } = string.Empty;
        internal string SubnetMask { get; set; } = "255.255.255.0";
        internal string Gateway { get; set; } = "0.0.0.0";
        internal int IpPort { get; set; }

        // Navigation display.
        internal DisplayMode DisplayMode { get; set; }
        internal DisplayWakeUpRange WakeUpRange { get; set; }
        internal DisplayWakeUpTime WakeUpTime { get; set; }
        internal PageDirection PageDirection { get; set; }
        internal DisplayPageIndex PageIndex { get; set; }
        internal List<List<ushort>> Logo { get; set; }

        // Anticollision settings.
        internal bool ContaminationLed { get; set; }
        internal ObjSizeEnum[] ObjectSize { get; } = new ObjSizeEnum[ZoneCount];
        internal byte[] WarningSpot { get; } = new byte[ZoneCount];
        internal ushort[] OnDelay { get; } = new ushort[ZoneCount];
        internal ushort[] OffDelay { get; } = new ushort[ZoneCount];
        internal FunctionEnum[] OutputFunction { get; } = new FunctionEnum[4];
        internal ActiveLevelEnum[] OutputLevel { get; } = new ActiveLevelEnum[5];
        internal ZoneModeEnum Zone1Mode { get; set; }
        internal InputControleModeStatus InputMode { get; set; }
        internal ActiveLevelEnum[] Inputs { get; } = new ActiveLevelEnum[4];

        // Field sets: the working copy and the one kept in flash.
        internal FieldRecord[,] Fields { get; } = new FieldRecord[FieldSetCount, ZoneCount];
        internal FieldRecord[,] FlashFields { get; } = new FieldRecord[FieldSetCount, ZoneCount];
        internal string[,] FieldNames { get; } = new string[FieldSetCount, 4];
        internal string[,] FlashFieldNames { get; } = new string[FieldSetCount, 4];

        // Teach-in.
        private FieldLearningStatusEnum _learningStatus = FieldLearningStatusEnum.NONE;
        private DateTime _learningStarted;
        private int _learningSet;
        private ZoneTypeEnum _learningZone;
        private uint _learningReduction;

        internal static bool IsKnownResolution(AngularResolution resolution)
        {
            return _resolutions.ContainsKey(resolution);
        }

        internal static List<AngularResolution> ResolutionsOf(ProductIdentification product)
        {
            switch (product)
            {
                case ProductIdentification.RawData:
                    return new List<AngularResolution> { AngularResolution.ArOnePointTwo, AngularResolution.x025, AngularResolution.x013 };
                case ProductIdentification.Rod300:
                case ProductIdentification.Rod500:
                    return new List<AngularResolution>
                    {
                        AngularResolution.POINTS_9000_ANGULAR_RES_0_04_DEG,
                        AngularResolution.POINTS_18000_ANGULAR_RES_0_08_DEG,
                        AngularResolution.POINTS_36000_ANGULAR_RES_0_16_DEG,
                        AngularResolution.POINTS_9000_ANGULAR_RES_0_04_DEG_MIRROR_BLANKSPOTS_FILTERED,
                        AngularResolution.POINTS_18000_ANGULAR_RES_0_08_DEG_MIRROR_BLANKSPOTS_FILTERED
                    };
                case ProductIdentification.Navigation:
                case ProductIdentification.Nav350:
                case ProductIdentification.Eos2:
                case ProductIdentification.Evo:
                case ProductIdentification.Transport_202:
                case ProductIdentification.Transport_232:
                    return new List<AngularResolution>
                    {
                        AngularResolution.ResHz10,
                        AngularResolution.ResHz15,
                        AngularResolution.ResHz20,
                        AngularResolution.ResHz25,
                        AngularResolution.R0_333__30HZ
                    };
                default:
                    return new List<AngularResolution>();
            }
        }

        internal static string ResolutionName(AngularResolution resolution)
        {
            return _resolutions[resolution].Name;
        }

        /// <summary>Factory values: those of the program's own Default() for this kind of sensor.</summary>
        internal void ApplyFactoryValues()
        {
            AngleStart = -FieldSpan;
            AngleStop = FieldSpan;
            SkipScan = 0;
            StatusLed = true;
            LogoLed = true;
            ImmunityLevel = 0;
            FilterStatus = FilterStatus.Off;
            FilterMode = FilterMode.OFF;
            FilterNumS = 0;
            FilterNumH = 0;
            DisplayMode = DisplayMode.Normal;
            WakeUpRange = DisplayWakeUpRange.R1000;
            WakeUpTime = DisplayWakeUpTime.T5;
            PageDirection = PageDirection.Normal;
            PageIndex = DisplayPageIndex.HandleLogo;
            Logo = BlankLogo();
            switch (Kind)
            {
                case DeviceKind.RawData:
                    DeviceName = "IXMERIX_SN_";
                    PacketType = ScanPacketType.Standard;
                    Direction = ScanningDirection.Clockwise;
                    Resolution = AngularResolution.ArOnePointTwo;
                    ContaminationWarning = 80;
                    ContaminationError = 90;
                    Protocol = Protocol.Usb;
                    break;
                case DeviceKind.Navigation:
                    DeviceName = "QUAVOVIK_VISIO_SN_";
                    PacketType = ScanPacketType.PP1;
                    Direction = ScanningDirection.CounterClockwise;
                    Resolution = AngularResolution.R0_333__30HZ;
                    ContaminationWarning = 95;
                    ContaminationError = 100;
                    Protocol = Protocol.SAB;
                    break;
                default:
                    DeviceName = "VISIOSCAN_AC";
                    PacketType = ScanPacketType.DISTANCE;
                    Direction = ScanningDirection.CounterClockwise;
                    Resolution = AngularResolution.ResHz20;
                    ContaminationWarning = 80;
                    ContaminationError = 95;
                    Protocol = Protocol.TCP;
                    ContaminationLed = true;
                    ObjectSize[0] = ObjSizeEnum.dia70mm;
                    ObjectSize[1] = default(ObjSizeEnum);
                    ObjectSize[2] = default(ObjSizeEnum);
                    for (int zone = 0; zone < ZoneCount; zone++)
                    {
                        WarningSpot[zone] = 5;
                        OnDelay[zone] = 0;
                        OffDelay[zone] = 0;
                    }
                    for (int output = 0; output < 4; output++)
                    {
                        OutputFunction[output] = FunctionEnum.AllZonesOff;
                    }
                    for (int level = 0; level < 5; level++)
                    {
                        OutputLevel[level] = ActiveLevelEnum.High;
                    }
                    Zone1Mode = ZoneModeEnum.NoRestart;
                    InputMode = InputControleModeStatus.Field;
                    break;
            }
        }

        /// <summary>160 by 80 pixels in RGB565, as 20 segments of 4 rows; all black.</summary>
        internal static List<List<ushort>> BlankLogo()
        {
            return Enumerable.Range(0, 20).Select(segment => new List<ushort>(new ushort[160 * 4])).ToList();
        }

        /// <summary>The device answers at the address it was reached at.</summary>
        internal void Reached(string ipAddress, int port)
        {
            IpAddress = ipAddress;
            IpPort = port;
        }

        /// <summary>Restart: measurement stops and the field sets come back from flash.</summary>
        internal void Reboot()
        {
            MdiSending = false;
            _learningStatus = FieldLearningStatusEnum.NONE;
            CopyFieldSets(FlashFields, FlashFieldNames, Fields, FieldNames);
        }

        internal void StoreInFlash()
        {
            CopyFieldSets(Fields, FieldNames, FlashFields, FlashFieldNames);
        }

        private static void CopyFieldSets(FieldRecord[,] fromFields, string[,] fromNames, FieldRecord[,] toFields, string[,] toNames)
        {
            for (int set = 0; set < FieldSetCount; set++)
            {
                for (int zone = 0; zone < ZoneCount; zone++)
                {
                    toFields[set, zone] = fromFields[set, zone].Copy();
                }
                for (int name = 0; name < 4; name++)
                {
                    toNames[set, name] = fromNames[set, name];
                }
            }
        }

        internal void ResetAllFields()
        {
            for (int set = 0; set < FieldSetCount; set++)
            {
                for (int zone = 0; zone < ZoneCount; zone++)
                {
                    Fields[set, zone] = EmptyField(set, (ZoneTypeEnum)zone);
                }
                for (int name = 0; name < 4; name++)
                {
                    FieldNames[set, name] = string.Empty;
                }
            }
        }

        /// <summary>Near zones have one ray every 0.4°, the others one every 0.2°, over the whole field span.</summary>
        internal static int RaysOf(ZoneTypeEnum zone)
        {
            return zone == ZoneTypeEnum.Near ? 689 : 1377;
        }

        internal static double RayAngle(ZoneTypeEnum zone, int ray)
        {
            double step = 2.0 * FieldSpan / 100.0 / (RaysOf(zone) - 1);
            return -FieldSpan / 100.0 + ray * step;
        }

        private static FieldRecord EmptyField(int set, ZoneTypeEnum zone)
        {
            return new FieldRecord
            {
                FieldNumber = set,
                ZoneType = zone,
                Parameter1 = 0,
                Parameter2 = 0,
                Crc = 0,
                Guid = string.Empty,
                Data = new List<int>(new int[RaysOf(zone)]),
                DataCrc = 0
            };
        }

        internal static int Checksum(List<int> data)
        {
            unchecked
            {
                int crc = 17;
                foreach (int value in data)
                {
                    crc = crc * 31 + value;
                }
                return crc;
            }
        }

        /// <summary>Logs a fault, newest first; the oldest entries go once the log is full.</summary>
        internal void LogError(uint code)
        {
            _errorLog.Insert(0, new WRawDataError(code, RuntimeHours / 24));
            if (_errorLog.Count > ErrorLogCapacity)
            {
                _errorLog.RemoveAt(ErrorLogCapacity);
            }
        }

        internal List<WRawDataError> ErrorLog()
        {
            return _errorLog.Select(entry => new WRawDataError(entry.ErrorCode, entry.ErrorDate)).ToList();
        }

        /// <summary>Each scan adds every area's rate, up to 100 %; passing the error threshold is logged once.</summary>
        private void GatherContamination()
        {
            bool polluted = Contamination.Any(area => area >= ContaminationError);
            for (int area = 0; area < Contamination.Length; area++)
            {
                Contamination[area] = Math.Min(100.0, Contamination[area] + _pollutionRates[area] / 1000.0);
            }
            if (!polluted && Contamination.Any(area => area >= ContaminationError))
            {
                LogError(WindowPollutedCode);
            }
        }

        internal void StartLearning(int fieldSet, ZoneTypeEnum zone, uint reduction)
        {
            if (fieldSet < 0 || fieldSet >= FieldSetCount || (int)zone < 0 || (int)zone >= ZoneCount)
            {
                _learningStatus = FieldLearningStatusEnum.MeasureError;
                LogError(TeachInFailedCode);
                return;
            }
            _learningSet = fieldSet;
            _learningZone = zone;
            _learningReduction = reduction;
            _learningStarted = DateTime.UtcNow;
            _learningStatus = FieldLearningStatusEnum.MeasureStarted;
        }

        /// <summary>A teach-in measures for LearningMilliseconds, then stores the field and ends.</summary>
        internal FieldLearningStatusEnum LearningStatus()
        {
            if (_learningStatus == FieldLearningStatusEnum.MeasureStarted
                && (DateTime.UtcNow - _learningStarted).TotalMilliseconds >= LearningMilliseconds)
            {
                FinishLearning();
            }
            return _learningStatus;
        }

        internal void StopLearning()
        {
            if (_learningStatus == FieldLearningStatusEnum.MeasureStarted)
            {
                FinishLearning();
            }
            _learningStatus = FieldLearningStatusEnum.NONE;
        }

        internal void AbortLearning()
        {
            if (_learningStatus == FieldLearningStatusEnum.MeasureStarted)
            {
                _learningStatus = FieldLearningStatusEnum.MeasureAbort;
            }
        }

        /// <summary>The taught field follows the measured outline, brought closer by the reduction.</summary>
        private void FinishLearning()
        {
            int rays = RaysOf(_learningZone);
            var data = new List<int>(rays);
            for (int ray = 0; ray < rays; ray++)
            {
                double distance = SimulatedRoom.DistanceAt(RayAngle(_learningZone, ray)) - _learningReduction;
                data.Add(Math.Max(0, (int)distance));
            }
            Fields[_learningSet, (int)_learningZone] = new FieldRecord
            {
                FieldNumber = _learningSet,
                ZoneType = _learningZone,
                Parameter1 = 0,
                Parameter2 = 13,
                Crc = 0,
                Guid = Guid.NewGuid().ToString(),
                Data = data,
                DataCrc = Checksum(data)
            };
            _learningStatus = FieldLearningStatusEnum.MeasureComplete;
        }

        /// <summary>In remote mode the four inputs select the field set as a binary number; the wired inputs stay low.</summary>
        internal int SelectedField()
        {
            if (InputMode != InputControleModeStatus.Remote)
            {
                return 0;
            }
            int selected = 0;
            for (int input = 0; input < 4; input++)
            {
                if (Inputs[input] == ActiveLevelEnum.High)
                {
                    selected |= 1 << input;
                }
            }
            return selected;
        }

        /// <summary>Whether the room reaches into each zone of the selected field set.</summary>
        internal bool[] ZoneViolations()
        {
            int set = SelectedField();
            var violations = new bool[ZoneCount];
            for (int zone = 0; zone < ZoneCount; zone++)
            {
                List<int> data = Fields[set, zone].Data;
                for (int ray = 0; ray < data.Count && !violations[zone]; ray++)
                {
                    violations[zone] = data[ray] > 0 && SimulatedRoom.DistanceAt(RayAngle((ZoneTypeEnum)zone, ray)) < data[ray];
                }
            }
            return violations;
        }

        /// <summary>Each output is active when its function's condition holds; a low-active output is then low.</summary>
        internal ActiveLevelEnum[] OutputStatus()
        {
            bool[] violations = ZoneViolations();
            var status = new ActiveLevelEnum[5];
            for (int output = 0; output < 4; output++)
            {
                bool active;
                switch (OutputFunction[output])
                {
                    case FunctionEnum.NearField:
                        active = violations[0];
                        break;
                    case FunctionEnum.MiddleField:
                        active = violations[1];
                        break;
                    case FunctionEnum.FarField:
                        active = violations[2];
                        break;
                    default:
                        active = false;
                        break;
                }
                status[output] = Level(active, OutputLevel[output]);
            }
            status[4] = Level(false, OutputLevel[4]);
            return status;
        }

        private static ActiveLevelEnum Level(bool active, ActiveLevelEnum activeLevel)
        {
            return active == (activeLevel == ActiveLevelEnum.High) ? ActiveLevelEnum.High : ActiveLevelEnum.Low;
        }

        internal WSensorLamps Lamps()
        {
            LedColor logo = LogoLed ? LedColor.BLUE : LedColor.NOCOLOR;
            if (!StatusLed)
            {
                return new WSensorLamps(LedColor.NOCOLOR, LedColor.NOCOLOR, LedColor.NOCOLOR, logo);
            }
            if (Kind == DeviceKind.AntiCollision)
            {
                bool[] violations = ZoneViolations();
                return new WSensorLamps(
                    violations[0] ? LedColor.RED : LedColor.GREEN,
                    violations[1] ? LedColor.ORANGE : LedColor.NOCOLOR,
                    violations[2] ? LedColor.ORANGE : LedColor.NOCOLOR,
                    logo);
            }
            return new WSensorLamps(LedColor.GREEN, MdiSending ? LedColor.GREEN : LedColor.NOCOLOR, LedColor.NOCOLOR, logo);
        }

        /// <summary>Time between two frames: one scan period per skipped scan plus one.</summary>
        internal TimeSpan FramePeriod()
        {
            return TimeSpan.FromMilliseconds(1000.0 * (SkipScan + 1) / _resolutions[Resolution].Hertz);
        }

        /// <summary>Waits until the next frame is due, as a real sensor delivers frames at its scan rate.</summary>
        internal static void WaitForFrame(SimulatedDevice device)
        {
            TimeSpan wait;
            lock (device.Sync)
            {
                DateTime now = DateTime.UtcNow;
                if (device._nextFrame < now)
                {
                    device._nextFrame = now;
                }
                wait = device._nextFrame - now;
                device._nextFrame += device.FramePeriod();
            }
            if (wait > TimeSpan.Zero)
            {
                Thread.Sleep(wait);
            }
        }

        /// <summary>One scan from the stored angle range, resolution, direction, filter and packet type.</summary>
        internal WRawData Scan()
        {
            (double step, double hertz, string _) = _resolutions[Resolution];
            if (Kind == DeviceKind.AntiCollision)
            {
                // The anticollision sensor measures on the rays of its fields.
                step = 0.2;
            }
            double start = AngleStart / 100.0;
            double stop = AngleStop / 100.0;
            int count = Math.Max(1, (int)Math.Floor((stop - start) / step + 1e-9) + 1);

            long frame = _frameCount++;
            GatherContamination();
            var noise = new Random((int)(frame & 0x7FFFFFFF) ^ (int)CanNumber);
            double scanStart = (DateTime.UtcNow - _poweredOn).TotalMilliseconds;
            double pointMilliseconds = 1000.0 / hertz * step / 360.0;

            var angles = new List<double>(count);
            var distances = new List<double>(count);
            for (int i = 0; i < count; i++)
            {
                int k = Direction == ScanningDirection.CounterClockWise ? i : count - 1 - i;
                double angle = Math.Round(start + k * step, 3);
                angles.Add(angle);
                distances.Add(Math.Round(SimulatedRoom.DistanceAt(angle) + noise.Next(-3, 4)));
            }
            distances = Filter(distances);

            bool withAmplitude = PacketType == ScanPacketType.DISTANCE_AMPLITUDE;
            var intensities = new List<double>(count);
            var timestamps = new List<double>(count);
            var indexes = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                intensities.Add(withAmplitude ? Math.Max(200.0, Math.Min(5000.0, 6000.0 - distances[i] * 0.5 + noise.Next(-20, 21))) : -1.0);
                timestamps.Add(Math.Round(scanStart + i * pointMilliseconds, 3));
                indexes.Add(i + 1);
            }
            return new WRawData(distances, angles, intensities, timestamps, indexes);
        }

        private List<double> Filter(List<double> values)
        {
            FilterMode mode = FilterMode;
            if (Kind == DeviceKind.RawData)
            {
                mode = FilterStatus == FilterStatus.On ? FilterMode.MEDIAN : FilterMode.OFF;
            }
            int radius = (int)Math.Max(1, Math.Max(FilterNumS, FilterNumH));
            switch (mode)
            {
                case FilterMode.MEDIAN:
                    return Window(values, radius, window => window.OrderBy(v => v).ElementAt(window.Count / 2));
                case FilterMode.MEAN:
                    return Window(values, radius, window => Math.Round(window.Average()));
                case FilterMode.MEDIANMEAN:
                    List<double> median = Window(values, radius, window => window.OrderBy(v => v).ElementAt(window.Count / 2));
                    return Window(median, radius, window => Math.Round(window.Average()));
                default:
                    return values;
            }
        }

        private static List<double> Window(List<double> values, int radius, Func<List<double>, double> reduce)
        {
            var result = new List<double>(values.Count);
            for (int i = 0; i < values.Count; i++)
            {
                int from = Math.Max(0, i - radius);
                int to = Math.Min(values.Count - 1, i + radius);
                result.Add(reduce(values.GetRange(from, to - from + 1)));
            }
            return result;
        }
    }
}
