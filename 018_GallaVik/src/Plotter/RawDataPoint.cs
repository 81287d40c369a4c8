/*
 * Holds one raw scan measurement: beam index, timestamp, angle, distance and intensity. These are
 * plain settable values, with no checks and no unit conversion.
 */
namespace GallaVik.Plotter;
public class RawDataPoint
{
    // < summary >
    // the beams index
    // < / summary >
    public int Index { get; set; }
    // < summary >
    // the timestamp
    // < / summary >
    public double Timestamp { get; set; }
    // < summary >
    // the angle
    // < / summary >
    public double Angle { get; set; }
    // < summary >
    // the distance
    // < / summary >
    public double Distance { get; set; }
    // < summary >
    // the intensity
    // < / summary >
    public double Intensity { get; set; }
}
