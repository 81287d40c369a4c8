/*
 * Holds one full set of sensor settings and converts it to and from a single semicolon-separated
 * text line. The constructor and Default fill in factory values, and CopyFrom takes every setting
 * from another instance. SerializeObject and DeserializeObject share one fixed field order, which
 * must stay in step between them. Equality compares the settings rather than references, so
 * separately built instances with the same values are equal.
 */
using GallaVik.Project;

namespace NavigationDeviceConfiguration.Data
{
    public class ScreenValues : BaseScreenValues
    {
        /// <summary>
        /// Name used both as the initial SensorName and when Default resets it.
        /// </summary>
        private static string _sensorNameDefault = "QUAVOVIK_VISIO_SN_";

        /// <summary>
        /// The property initializers already create the nested objects; the body replaces them, and
        /// Default then sets every setting, so a new instance starts at the factory values.
        /// </summary>
        public ScreenValues()
        {
            AngleRange = new WAngleRange();
            ContaminationThreshold = new WContaminationThreshold();
            Leds = new WSensorLeds();
            Default();
        }

        public WEnumerations.ScanPacketType PacketType { get; set; }
        public uint SkipScan { get; set; }
        public WAngleRange AngleRange { get; set; } = new WAngleRange();
        public WEnumerations.ScanningDirection DataOutputDirection { get; set; }
        public WEnumerations.AngularResolution ResolutionAndFrequency { get; set; }
        public int DataFilterType { get; set; }
        public uint NumS { get; set; }
        public uint NumH { get; set; }
        public WContaminationThreshold ContaminationThreshold { get; set; } = new WContaminationThreshold();
        public WSensorLeds Leds { get; set; } = new WSensorLeds();
        public WEnumerations.Protocol Protocol { get; set; }
        public string SensorName { get; set; } = _sensorNameDefault;

        /// <summary>
        /// The three nested objects are rebuilt through their copying constructors, so the two
        /// instances do not hold the same nested references.
        /// </summary>
        public void CopyFrom(ScreenValues toCopy)
        {
            PacketType = toCopy.PacketType;
            SkipScan = toCopy.SkipScan;
            AngleRange = new WAngleRange(toCopy.AngleRange);
            DataOutputDirection = toCopy.DataOutputDirection;
            ResolutionAndFrequency = toCopy.ResolutionAndFrequency;
            DataFilterType = toCopy.DataFilterType;
            NumS = toCopy.NumS;
            NumH = toCopy.NumH;
            ContaminationThreshold = new WContaminationThreshold(toCopy.ContaminationThreshold);
            Leds = new WSensorLeds(toCopy.Leds);
            Protocol = toCopy.Protocol;
            SensorName = toCopy.SensorName;
        }

        /// <summary>
        /// Writes fifteen fields in the order DeserializeObject reads them, and the booleans appear
        /// as True or False. With default settings, for example, the angle range gives
        /// ";-13760;13760;" and the line continues with ";95;100;True;True;" for warning, error and
        /// the two LEDs.
        /// </summary>
        public override string SerializeObject()
        {
            return ((int) PacketType) + ";" +
                   SkipScan.GetHashCode() + ";" +
                   AngleRange.Start + ";" +
                   AngleRange.Stop + ";" +
                   DataOutputDirection.GetHashCode() + ";" +
                   ResolutionAndFrequency.GetHashCode() + ";" +
                   DataFilterType.GetHashCode() + ";" +
                   NumS.GetHashCode() + ";" +
                   NumH.GetHashCode() + ";" +
                   ContaminationThreshold.Warning + ";" +
                   ContaminationThreshold.Error + ";" +
                   Leds.StatusLed + ";" +
                   Leds.LogoLed + ";" +
                   Protocol.GetHashCode() + ";" +
                   SensorName;
        }

        /// <summary>
        /// Reads the fields in SerializeObject's order, advancing i after each one. Each property
        /// is assigned as soon as its field parses, so a malformed value throws partway through and
        /// leaves the earlier settings changed. Fewer than fifteen fields throws at the first
        /// missing index, and fields after the fifteenth are ignored.
        /// </summary>
        public override void DeserializeObject(string toDeserialize)
        {
            var i = 0;
            var split = toDeserialize.Split(';');

            PacketType = (WEnumerations.ScanPacketType) int.Parse(split[i++]);
            SkipScan = uint.Parse(split[i++]);

            var angleRange = new WAngleRange {Start = int.Parse(split[i++]), Stop = int.Parse(split[i++])};
            AngleRange = angleRange;

            DataOutputDirection = (WEnumerations.ScanningDirection) int.Parse(split[i++]);
            ResolutionAndFrequency = (WEnumerations.AngularResolution) int.Parse(split[i++]);
            DataFilterType = int.Parse(split[i++]);
            NumS = uint.Parse(split[i++]);
            NumH = uint.Parse(split[i++]);

            var threshold = new WContaminationThreshold
                {Warning = int.Parse(split[i++]), Error = int.Parse(split[i++])};
            ContaminationThreshold = threshold;

            var leds = new WSensorLeds {StatusLed = bool.Parse(split[i++]), LogoLed = bool.Parse(split[i++])};
            Leds = leds;

            Protocol = (WEnumerations.Protocol) int.Parse(split[i++]);
            SensorName = split[i];
        }

        /// <summary>
        /// The angle range and LEDs are compared with their own types' == operators, and the
        /// threshold is compared through its Warning and Error values.
        /// </summary>
        public static bool operator ==(ScreenValues pVal1, ScreenValues pVal2)
        {
            return pVal1.PacketType == pVal2.PacketType &&
                   pVal1.SkipScan == pVal2.SkipScan &&
                   pVal1.AngleRange == pVal2.AngleRange &&
                   pVal1.DataOutputDirection == pVal2.DataOutputDirection &&
                   pVal1.ResolutionAndFrequency == pVal2.ResolutionAndFrequency &&
                   pVal1.DataFilterType == pVal2.DataFilterType &&
                   pVal1.NumS == pVal2.NumS &&
                   pVal1.NumH == pVal2.NumH &&
                   pVal1.ContaminationThreshold.Warning == pVal2.ContaminationThreshold.Warning &&
                   pVal1.ContaminationThreshold.Error == pVal2.ContaminationThreshold.Error &&
                   pVal1.Leds == pVal2.Leds &&
                   pVal1.Protocol == pVal2.Protocol &&
                   pVal1.SensorName.Equals(pVal2.SensorName);
        }

        /// <summary>
        /// This is the term-by-term negation of ==, so a setting added to one operator must be
        /// added to the other.
        /// </summary>
        public static bool operator !=(ScreenValues pVal1, ScreenValues pVal2)
        {
            return pVal1.PacketType != pVal2.PacketType ||
                   pVal1.SkipScan != pVal2.SkipScan ||
                   pVal1.AngleRange != pVal2.AngleRange ||
                   pVal1.DataOutputDirection != pVal2.DataOutputDirection ||
                   pVal1.ResolutionAndFrequency != pVal2.ResolutionAndFrequency ||
                   pVal1.DataFilterType != pVal2.DataFilterType ||
                   pVal1.NumS != pVal2.NumS ||
                   pVal1.NumH != pVal2.NumH ||
                   pVal1.ContaminationThreshold.Warning != pVal2.ContaminationThreshold.Warning ||
                   pVal1.ContaminationThreshold.Error != pVal2.ContaminationThreshold.Error ||
                   pVal1.Leds != pVal2.Leds ||
                   pVal1.Protocol != pVal2.Protocol ||
                   !pVal1.SensorName.Equals(pVal2.SensorName);
        }

        /// <summary>
        /// A null or non-ScreenValues argument compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ScreenValues other && this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Sets a symmetric angle range around zero, a warning threshold below the error threshold,
        /// both LEDs on, and the default name. The nested objects are newly created here.
        /// </summary>
        public override void Default()
        {
            PacketType = WEnumerations.ScanPacketType.PP1;
            SkipScan = 0;
            AngleRange = new WAngleRange {Start = -13760, Stop = 13760};
            DataOutputDirection = WEnumerations.ScanningDirection.CounterClockwise;
            ResolutionAndFrequency = WEnumerations.AngularResolution.R0_333__30HZ;
            DataFilterType = 0;
            NumS = 0;
            NumH = 0;
            ContaminationThreshold = new WContaminationThreshold {Error = 100, Warning = 95};
            Leds = new WSensorLeds {LogoLed = true, StatusLed = true};
            Protocol = WEnumerations.Protocol.SAB;
            SensorName = _sensorNameDefault;
        }
    }
}
