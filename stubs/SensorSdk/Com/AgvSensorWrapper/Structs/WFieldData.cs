/*
 * Stands in for the sensor vendor's field data of the anticollision sensor, which the first
 * commit's Com structs lack; it is not the vendor's code. One zone of one field set: Data holds
 * one distance in mm per ray, Parameter1 is 1 when the points are stored mirrored.
 */
using System.Collections.Generic;
using WEnumerations;

namespace Com.AgvSensorWrapper.Structs
{
    public class WFieldData
    {
        public WFieldData()
        {
        }

        public int FieldNumber { get; set; }

        public ZoneTypeEnum ZoneType { get; set; }

        public int Parameter1 { get; set; }

        public int Parameter2 { get; set; }

        public int Crc { get; set; }

        public string GUID { get; set; }

        public List<int> Data { get; set; }

        public int DataCrc { get; set; }
    }
}
