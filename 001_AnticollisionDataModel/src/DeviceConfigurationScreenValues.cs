/*
 * Holds one anticollision sensor's device settings as a value object for a settings screen: the
 * angle range, object sizes per distance band, warning spots, on and off delays, contamination
 * thresholds, sensor name and zone mode. The constructor fills every property through Default.
 * CopyFrom and Clone produce instances that hold their own wrapper objects. SerializeObject and
 * DeserializeObject turn the values into a semicolon-separated line and back, always in one fixed
 * field order. The equality operators, Equals and GetHashCode all use the same eighteen fields, so
 * two instances loaded from the same text compare equal and hash alike.
 */
using System;
using Com.AgvSensorWrapper.Structs;
using WEnumerations;

namespace AnticollisionDataModel
{
    public class DeviceConfigurationScreenValues : GallaVik.Project.BaseScreenValues
    {
        /// <summary>
        /// Shared by the SensorName initializer and by Default, so a new instance and a reset
        /// instance start with the same name.
        /// </summary>
        private static string _sensorNameDefault = "VISIOSCAN_AC";

        public DeviceConfigurationScreenValues()
        {
            // Default must run here because ObjectSize, WarningSpot, OnDelays and OffDelays have
            // no initializers; without it they stay null, and SerializeObject, the equality
            // operators and GetHashCode would throw on a fresh instance.
            Default();
        }

        /// <summary>
        /// Overwrites every property with toCopy's values. Each wrapper is rebuilt through its own
        /// constructor from the source's value, while the name and zone mode are assigned directly.
        /// toCopy and its wrappers must not be null.
        /// </summary>
        public void CopyFrom(DeviceConfigurationScreenValues toCopy)
        {
            this.AngleRange = new WAngleRange(toCopy.AngleRange);
            this.ObjectSize = new WObjectSize(toCopy.ObjectSize);
            this.WarningSpot = new WWarningSpot(toCopy.WarningSpot);
            this.OnDelays = new WOnOffDelay(toCopy.OnDelays);
            this.OffDelays = new WOnOffDelay(toCopy.OffDelays);
            this.ContaminationThreshold = new WContaminationThreshold(toCopy.ContaminationThreshold);
            this.SensorName = toCopy.SensorName;
            this.ZoneMode = toCopy.ZoneMode;
        }

        public WAngleRange AngleRange { get; set; } = new WAngleRange();

        public WObjectSize ObjectSize { get; set; }

        public ZoneModeEnum ZoneMode { get; set; }

        public WWarningSpot WarningSpot { get; set; }

        public WOnOffDelay OnDelays { get; set; }

        public WOnOffDelay OffDelays { get; set; }

        public WContaminationThreshold ContaminationThreshold { get; set; } = new WContaminationThreshold();

        public string SensorName { get; set; } = _sensorNameDefault;

        public DeviceConfigurationScreenValues Clone()
        {
            // The constructor first applies Default, then CopyFrom replaces all of it, so the
            // result matches this instance field for field.
            DeviceConfigurationScreenValues toReturn = new DeviceConfigurationScreenValues();

            toReturn.CopyFrom(this);

            return toReturn;
        }

        // String contains DataValues in TextFormat for load and save
        public override string SerializeObject()
        {
            // Writes eighteen fields separated by ';' in this exact order, and DeserializeObject
            // reads them back by position, so any field that is added, removed or moved must
            // change both methods together. With the defaults the line begins
            // "-13760;13760;dia70mm;".
            string AgvSensorValuesSerialized = this.AngleRange.Start.ToString() + ";" +
                 this.AngleRange.Stop.ToString() + ";" +
                 this.ObjectSize.Near.ToString() + ";" +
                 this.ObjectSize.Middle.ToString() + ";" +
                 this.ObjectSize.Far.ToString() + ";" +
                 this.WarningSpot.Near.ToString() + ";" +
                 this.WarningSpot.Middle.ToString() + ";" +
                 this.WarningSpot.Far.ToString() + ";" +
                 this.ContaminationThreshold.Error.ToString() + ";" +
                 this.ContaminationThreshold.Warning.ToString() + ";" +
                 this.OnDelays.Near.ToString() + ";" +
                 this.OnDelays.Middle.ToString() + ";" +
                 this.OnDelays.Far.ToString() + ";" +
                 this.OffDelays.Near.ToString() + ";" +
                 this.OffDelays.Middle.ToString() + ";" +
                 this.OffDelays.Far.ToString() + ";" +
                 this.SensorName + ";" +
                 this.ZoneMode.ToString();

            return AgvSensorValuesSerialized;
        }

        // Input string contains DataValues in TextFormat for load and save
        public override void DeserializeObject(string toDeserialize)
        {
            int i = 0;
            // Parts are taken by position as i counts up. Fewer than eighteen parts throws
            // IndexOutOfRangeException, and a SensorName saved with a ';' in it would split into
            // extra parts and push the zone mode out of place.
            string[] sVals = toDeserialize.Split(';');

            this.AngleRange = new WAngleRange()
            {
                Start = int.Parse(sVals[i++]),
                Stop = int.Parse(sVals[i++])
            };

            // Enum names written by ToString parse back with Enum.Parse; an unknown name throws
            // ArgumentException, and a plain number string is also accepted as the underlying
            // value.
            this.ObjectSize = new WObjectSize()
            {
                Near = (ObjSizeEnum)Enum.Parse(typeof(ObjSizeEnum), sVals[i++]),
                Middle = (ObjSizeEnum)Enum.Parse(typeof(ObjSizeEnum), sVals[i++]),
                Far = (ObjSizeEnum)Enum.Parse(typeof(ObjSizeEnum), sVals[i++])
            };

            // uint.Parse throws OverflowException for negative text such as "-1" and
            // FormatException for text that is not a number.
            this.WarningSpot = new WWarningSpot()
            {
                Near = uint.Parse(sVals[i++]),
                Middle = uint.Parse(sVals[i++]),
                Far = uint.Parse(sVals[i++])
            };

            // Read before the delays because SerializeObject writes the contamination thresholds
            // ahead of OnDelays and OffDelays.
            this.ContaminationThreshold = new WContaminationThreshold()
            {
                Error = int.Parse(sVals[i++]),
                Warning = int.Parse(sVals[i++])
            };

            this.OnDelays = new WOnOffDelay()
            {
                Near = uint.Parse(sVals[i++]),
                Middle = uint.Parse(sVals[i++]),
                Far = uint.Parse(sVals[i++])
            };

            this.OffDelays = new WOnOffDelay()
            {
                Near = uint.Parse(sVals[i++]),
                Middle = uint.Parse(sVals[i++]),
                Far = uint.Parse(sVals[i++])
            };

            this.SensorName = sVals[i++];

            // Last field; any parts after it are ignored.
            this.ZoneMode = (ZoneModeEnum)Enum.Parse(typeof(ZoneModeEnum), sVals[i++]);
        }


        /// <summary>
        /// Value equality over the same fields that are serialized, so a saved and reloaded
        /// instance equals its source.
        /// </summary>
        public static bool operator ==(DeviceConfigurationScreenValues pVal1, DeviceConfigurationScreenValues pVal2)
        {
            bool returnValue;

            // Catches both the same instance and both sides null. The object casts in the next
            // test stop it from calling this operator again, which would recurse without end.
            if (ReferenceEquals(pVal1, pVal2))
                returnValue = true;

            else if (((object)pVal1 == null) || ((object)pVal2 == null))
                returnValue = false;

            else
                returnValue = pVal1.AngleRange.Start == pVal2.AngleRange.Start &&
                              pVal1.AngleRange.Stop == pVal2.AngleRange.Stop &&
                              pVal1.ObjectSize.Near == pVal2.ObjectSize.Near &&
                              pVal1.ObjectSize.Middle == pVal2.ObjectSize.Middle &&
                              pVal1.ObjectSize.Far == pVal2.ObjectSize.Far &&
                              pVal1.WarningSpot.Near == pVal2.WarningSpot.Near &&
                              pVal1.WarningSpot.Far == pVal2.WarningSpot.Far &&
                              pVal1.WarningSpot.Middle == pVal2.WarningSpot.Middle &&
                              pVal1.ContaminationThreshold.Error == pVal2.ContaminationThreshold.Error &&
                              pVal1.ContaminationThreshold.Warning == pVal2.ContaminationThreshold.Warning &&
                              pVal1.OnDelays.Near == pVal2.OnDelays.Near &&
                              pVal1.OnDelays.Middle == pVal2.OnDelays.Middle &&
                              pVal1.OnDelays.Far == pVal2.OnDelays.Far &&
                              pVal1.OffDelays.Near == pVal2.OffDelays.Near &&
                              pVal1.OffDelays.Middle == pVal2.OffDelays.Middle &&
                              pVal1.OffDelays.Far == pVal2.OffDelays.Far &&
                              pVal1.SensorName.Equals(pVal2.SensorName) &&
                              pVal1.ZoneMode == pVal2.ZoneMode;

            return returnValue;
        }

        public static bool operator !=(DeviceConfigurationScreenValues pVal1, DeviceConfigurationScreenValues pVal2)
        {
            return !(pVal1 == pVal2);
        }

        public override bool Equals(object obj)
        {
            bool returnValue;
            // The as cast gives null for another type or for null, which returns false; otherwise
            // the comparison goes to operator ==, so Equals and == always agree.
            DeviceConfigurationScreenValues pVal = obj as DeviceConfigurationScreenValues;

            if (pVal == null)
                returnValue = false;

            else
                returnValue = this == pVal;

            return returnValue;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                // Starts at 17 and folds in each field as hash * 23 + fieldHash. An int hashes to
                // itself, so the default angle start of -13760 gives 17 * 23 - 13760 = -13369
                // after the first step.
                var hash = 17;
                hash = hash * 23 + this.AngleRange.Start.GetHashCode();
                hash = hash * 23 + this.AngleRange.Stop.GetHashCode();
                hash = hash * 23 + this.ObjectSize.Near.GetHashCode();
                hash = hash * 23 + this.ObjectSize.Middle.GetHashCode();
                hash = hash * 23 + this.ObjectSize.Far.GetHashCode();
                hash = hash * 23 + this.WarningSpot.Near.GetHashCode();
                hash = hash * 23 + this.WarningSpot.Middle.GetHashCode();
                hash = hash * 23 + this.WarningSpot.Far.GetHashCode();
                hash = hash * 23 + this.ContaminationThreshold.Error.GetHashCode();
                hash = hash * 23 + this.ContaminationThreshold.Warning.GetHashCode();
                hash = hash * 23 + this.OnDelays.Near.GetHashCode();
                hash = hash * 23 + this.OnDelays.Middle.GetHashCode();
                hash = hash * 23 + this.OnDelays.Far.GetHashCode();
                hash = hash * 23 + this.OffDelays.Near.GetHashCode();
                hash = hash * 23 + this.OffDelays.Middle.GetHashCode();
                hash = hash * 23 + this.OffDelays.Far.GetHashCode();
                // A null name adds 0, so hashing does not throw.
                hash = hash * 23 + (this.SensorName != null ? this.SensorName.GetHashCode() : 0);
                hash = hash * 23 + this.ZoneMode.GetHashCode();

                return hash;
            }
        }

        /// <summary>
        /// Restores factory values by assigning new wrapper objects rather than editing the current
        /// ones, so values taken from this instance before the reset keep their old contents.
        /// </summary>
        public override void Default()
        {
            this.ContaminationThreshold = new WContaminationThreshold
            {
                Error = 95,
                Warning = 80
            };

            this.ZoneMode = ZoneModeEnum.NoRestart;

            // The default angle range is symmetric around zero.
            this.AngleRange = new WAngleRange()
            {
                Start = -13760,
                Stop = 13760,
            };

            // Only Near is assigned; Middle and Far keep whatever a new WObjectSize holds.
            this.ObjectSize = new WObjectSize()
            {
                Near = ObjSizeEnum.dia70mm,
            };

            this.WarningSpot = new WWarningSpot()
            {
                Near = 5,
                Middle = 5,
                Far = 5
            };

            this.OnDelays = new WOnOffDelay
            {
                Far = 0,
                Middle = 0,
                Near = 0
            };

            this.OffDelays = new WOnOffDelay
            {
                Far = 0,
                Middle = 0,
                Near = 0
            };

            this.SensorName = _sensorNameDefault;
        }
    }
}
