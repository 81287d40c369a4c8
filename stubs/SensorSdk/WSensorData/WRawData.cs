/*
 * Stands in for the sensor vendor's raw data frame; it is not the vendor's code. One entry per
 * measured point: distance in mm, angle in degrees, intensity (-1 when the packet carries none),
 * timestamp in ms and point index. All lists are null when no frame was available.
 */
using System.Collections.Generic;

namespace WSensorData
{
    public class WRawData
    {
        internal WRawData()
        {
        }

        internal WRawData(List<double> distances, List<double> angles, List<double> intensities, List<double> timestamps, List<int> indexes)
        {
            Distances = distances;
            Angles = angles;
            Intensities = intensities;
            Timestamps = timestamps;
            Indexes = indexes;
        }

        public List<double> Distances { get; }

        public List<double> Angles { get; }

        public List<double> Intensities { get; }

        public List<double> Timestamps { get; }

        public List<int> Indexes { get; }
    }
}
