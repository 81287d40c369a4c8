/*
 * Part of the stand-in for the sensor vendor's SDK; it is not the vendor's code. The three kinds
 * of stand-in device, one per sensor class.
 */
namespace TaltaNia
{
    internal enum DeviceKind
    {
        RawData,
        Navigation,
        AntiCollision
    }
}
