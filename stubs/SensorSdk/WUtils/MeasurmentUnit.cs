/*
 * Stands in for the sensor vendor's SDK unit enum; it is not the vendor's code. It holds every
 * spelling the program's callers use; metric and imperial spellings are aliases of two values.
 */
namespace WUtils
{
    public enum MeasurmentUnit
    {
        Metric = 0,
        METRIC = Metric,
        MILLIMETERS = Metric,
        Millimeter = Metric,
        Si = Metric,
        Cm = Metric,
        Imperial = 1,
        IMPERIAL = Imperial,
        INCHES = Imperial,
        Inches = Imperial,
        Inch = Imperial
    }
}
