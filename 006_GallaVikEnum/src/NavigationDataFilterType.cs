/*
 * The data filters of a navigation sensor, with the text shown for each. The aliases are the names
 * of the sensor's FilterMode, so a mode read from the sensor converts by name
 * (EnumDescConverter.GetEnumValue) the same way 021 converts the value back when it applies it.
 */
using System.ComponentModel;

namespace GallaVik.Enum
{
    public enum NavigationDataFilterType
    {
        [Description("None")]
        None,
        [Description("Median filter")]
        MedianFilter,
        [Description("Mean filter")]
        MeanFilter,
        [Description("Median and mean filter")]
        MedianMeanFilter,

        OFF = None, MEDIAN = MedianFilter, MEAN = MeanFilter, MEDIANMEAN = MedianMeanFilter
    }
}
