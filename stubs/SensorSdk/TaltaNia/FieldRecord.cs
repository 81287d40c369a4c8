/*
 * Part of the stand-in for the sensor vendor's SDK; it is not the vendor's code. One zone of one
 * anticollision field set as the stand-in device keeps it.
 */
using System.Collections.Generic;
using WEnumerations;

namespace TaltaNia
{
    /// <summary>One zone of one field set as the device keeps it.</summary>
    internal sealed class FieldRecord
    {
        internal int FieldNumber { get; set; }
        internal ZoneTypeEnum ZoneType { get; set; }
        internal int Parameter1 { get; set; }
        internal int Parameter2 { get; set; }
        internal int Crc { get; set; }
        internal string Guid { get; set; }
        internal List<int> Data { get; set; }
        internal int DataCrc { get; set; }

        internal FieldRecord Copy()
        {
            FieldRecord copy = (FieldRecord)MemberwiseClone();
            copy.Data = new List<int>(Data);
            return copy;
        }
    }
}
