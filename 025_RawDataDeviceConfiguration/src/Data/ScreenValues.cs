using GallaVik.Project;

namespace RawDataDeviceConfiguration.Data
{
    /// <summary>
    /// Editable sensor settings that can be copied, compared, reset and stored as one
    /// semicolon-separated line.
    /// </summary>
    public class ScreenValues : BaseScreenValues
    {
        public WEnumerations.ScanPacketType PacketType {  get; set; }
        public uint SkipScan                            {  get; set; }
        public WAngleRange AngleRange                   { get; set; } = new WAngleRange();
        public WEnumerations.ScanningDirection DataOutputDirection  { get; set; }
        public WEnumerations.AngularResolution ResolutionAndFrequency   { get; set; }
        public WEnumerations.FilterStatus DataFilter                {  get; set; }
        public WContaminationThreshold ContaminationThreshold       { get; set; } = new WContaminationThreshold();
        public WSensorLeds Leds                                     { get; set; } = new WSensorLeds();
        public WEnumerations.Protocol Protocol                      { get; set; }
        /// <summary>
        /// The initializer runs before the constructor, and Default assigns this again.
        /// </summary>
        public string SensorName                                    { get; set; } = mSensorNameDefault;

        /// <summary>
        /// Default runs last, so every field starts from the defaults and the objects created just
        /// before are replaced.
        /// </summary>
        public ScreenValues()
        {
            AngleRange = new WAngleRange();
            ContaminationThreshold = new WContaminationThreshold();
            Leds = new WSensorLeds();
            Default();
        }

        /// <summary>
        /// The nested objects are created anew, so later edits to one instance do not reach the
        /// other.
        /// </summary>
        public void CopyFrom(ScreenValues toCopy)
        {
            PacketType = toCopy.PacketType;
            SkipScan = toCopy.SkipScan;
            AngleRange = new WAngleRange(toCopy.AngleRange);
            DataOutputDirection = toCopy.DataOutputDirection;
            ResolutionAndFrequency = toCopy.ResolutionAndFrequency;
            DataFilter = toCopy.DataFilter;
            ContaminationThreshold = new WContaminationThreshold(toCopy.ContaminationThreshold);
            Leds = new WSensorLeds(toCopy.Leds);
            Protocol = toCopy.Protocol;
            SensorName = toCopy.SensorName;
        }

        /// <summary>
        /// Field order here must match the read order in DeserializeObject exactly, or values shift
        /// into the wrong settings.
        /// </summary>
        public override string SerializeObject()
        {
            string      _serializedData = (int)PacketType + ";"
                                            + SkipScan.GetHashCode() + ";"
                                            + AngleRange.Start + ";"
                                            + AngleRange.Stop + ";"
                                            + DataOutputDirection.GetHashCode() + ";"
                                            + ResolutionAndFrequency.GetHashCode() + ";"
                                            + DataFilter.GetHashCode() + ";"
                                            + ContaminationThreshold.Warning + ";"
                                            + ContaminationThreshold.Error + ";"
                                            + Leds.StatusLed + ";"
                                            + Leds.LogoLed + ";"
                                            + Protocol.GetHashCode() + ";"
                                            + SensorName;
            return _serializedData;
        }

        /// <summary>
        /// Expects at least thirteen fields; fewer throw IndexOutOfRangeException, and a
        /// non-numeric field throws FormatException.
        /// </summary>
        public override void DeserializeObject(string toDeserialize)
        {
            int _h = 0;
            string[] _hstrParameterList = toDeserialize.Split(';');
            PacketType = (WEnumerations.ScanPacketType)int.Parse(_hstrParameterList[_h++]);
            SkipScan = uint.Parse(_hstrParameterList[_h++]);
            AngleRange = new WAngleRange()
            {
                Start = int.Parse(_hstrParameterList[_h++]),
                Stop = int.Parse(_hstrParameterList[_h++])
            };
            DataOutputDirection = (WEnumerations.ScanningDirection)int.Parse(_hstrParameterList[_h++]);
            ResolutionAndFrequency = (WEnumerations.AngularResolution)int.Parse(_hstrParameterList[_h++]);
            DataFilter = (WEnumerations.FilterStatus)int.Parse(_hstrParameterList[_h++]);
            ContaminationThreshold = new WContaminationThreshold()
            {
                Warning = int.Parse(_hstrParameterList[_h++]),
                Error = int.Parse(_hstrParameterList[_h++])
            };
            // bool.Parse accepts the "True" and "False" text that SerializeObject writes for bool
            // values.
            Leds = new WSensorLeds()
            {
                StatusLed = bool.Parse(_hstrParameterList[_h++]),
                LogoLed = bool.Parse(_hstrParameterList[_h++])
            };
            Protocol = (WEnumerations.Protocol)int.Parse(_hstrParameterList[_h++]);
            // Any text after a thirteenth semicolon is dropped.
            SensorName = _hstrParameterList[_h++];
        }

        /// <summary>
        /// Both operands must be non-null, since members are read without a null check.
        /// </summary>
        public static bool operator ==(ScreenValues pVal1, ScreenValues pVal2)
        {
            // The nested objects are compared with their own == operators, so the result depends
            // on how those types define equality.
            return
                pVal1.PacketType == pVal2.PacketType &&
                pVal1.SkipScan == pVal2.SkipScan &&
                pVal1.AngleRange == pVal2.AngleRange &&
                pVal1.DataOutputDirection == pVal2.DataOutputDirection &&
                pVal1.ResolutionAndFrequency == pVal2.ResolutionAndFrequency &&
                pVal1.DataFilter == pVal2.DataFilter &&
                pVal1.ContaminationThreshold == pVal2.ContaminationThreshold &&
                pVal1.Leds == pVal2.Leds &&
                pVal1.Protocol == pVal2.Protocol &&
                pVal1.SensorName.Equals(pVal2.SensorName);
        }

        public static bool operator !=(ScreenValues pVal1, ScreenValues pVal2)
        {
            return
                pVal1.PacketType != pVal2.PacketType ||
                pVal1.SkipScan != pVal2.SkipScan ||
                pVal1.AngleRange != pVal2.AngleRange ||
                pVal1.DataOutputDirection != pVal2.DataOutputDirection ||
                pVal1.ResolutionAndFrequency != pVal2.ResolutionAndFrequency ||
                pVal1.DataFilter != pVal2.DataFilter ||
                pVal1.ContaminationThreshold != pVal2.ContaminationThreshold ||
                pVal1.Leds != pVal2.Leds ||
                pVal1.Protocol != pVal2.Protocol ||
                !pVal1.SensorName.Equals(pVal2.SensorName);
        }

        /// <summary>
        /// A null or non-ScreenValues argument gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is ScreenValues && this == (ScreenValues)obj;
        }

        /// <summary>
        /// The hash comes from the base type, so two instances that are equal here can still give
        /// different hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Default()
        {
            PacketType = WEnumerations.ScanPacketType.Standard;
            SkipScan = 0;
            // Start and Stop are symmetric around zero, so the default range spans equally on both
            // sides.
            AngleRange = new WAngleRange() { Start = -13760, Stop = 13760 };
            DataOutputDirection = WEnumerations.ScanningDirection.Clockwise;
            ResolutionAndFrequency = WEnumerations.AngularResolution.ArOnePointTwo;
            DataFilter = WEnumerations.FilterStatus.Off;
            // Warning at 80 stays below Error at 90, so the warning is reached before the error.
            ContaminationThreshold = new WContaminationThreshold() { Error = 90, Warning = 80 };
            Leds = new WSensorLeds() { LogoLed = true, StatusLed = true };
            Protocol = WEnumerations.Protocol.Usb;
            SensorName = mSensorNameDefault;
        }

        private static string mSensorNameDefault = "IXMERIX_SN_";
    }
}
