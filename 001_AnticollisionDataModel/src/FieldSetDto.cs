using System.Collections.Generic;
using System.Windows.Media;
using Com.AgvSensorWrapper.Structs;
using Newtonsoft.Json;
using System.Threading;
using System.Globalization;
using G = System.Windows.Media;

namespace AnticollisionDataModel
{
    /// <summary>
    /// Serializable form of one protective field; converts to and from the sensor driver's
    /// WFieldData.
    /// </summary>
    public class FieldSetDto
    {
        public WEnumerations.ZoneTypeEnum ZoneType { get; set; }
        public int Parameter1 { get; set; }
        public int Parameter2 { get; set; }
        public int Crc { get; set; }
        public string GUID { get; set; }
        public string GeometryPath { get; set; }
        public int DataCrc { get; set; }

        /// <summary>
        /// Only GeometryPath is serialized; Shape is rebuilt from it on every get, so each read
        /// returns a new PathGeometry.
        /// </summary>
        [JsonIgnore]
        public G.PathGeometry Shape
        {
            get => GeometryPath == null ? null : PathGeometry.CreateFromGeometry(Geometry.Parse(GeometryPath));
            set => GeometryPath = value != null ? ToStringInvariant(value) : null;
        }

        /// <summary>
        /// Formats under the invariant culture so the path text parses back the same on machines
        /// using a comma as decimal separator.
        /// </summary>
        private string ToStringInvariant(Geometry geo)
        {
            var current = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                return geo.ToString();
            }
            finally
            {
                // Restores the caller's culture even if ToString throws.
                Thread.CurrentThread.CurrentCulture = current;
            }
        }


        public List<int> SensorPoints { get; set; } = new List<int>();

        public FieldSetDto()
        {
        }

        /// <summary>
        /// Copies the list of points so later edits to the driver's list do not reach this object.
        /// </summary>
        public FieldSetDto(WFieldData toCopy)
        {
            this.ZoneType = toCopy.ZoneType;
            this.Parameter1 = toCopy.Parameter1;
            this.Parameter2 = toCopy.Parameter2;
            this.Crc = toCopy.Crc;
            this.GUID = toCopy.GUID;
            this.DataCrc = toCopy.DataCrc;
            this.SensorPoints = new List<int>(toCopy.Data);
        }


        /// <summary>
        /// DataCrc and GeometryPath are not carried over to the driver structure.
        /// </summary>
        public WFieldData MapToWrapper ()
        {
            return new WFieldData { ZoneType = this.ZoneType, Parameter1 = this.Parameter1, Parameter2 = this.Parameter2, Crc = this.Crc, GUID = this.GUID, Data = new List<int>(this.SensorPoints)};
        }



    }
}
