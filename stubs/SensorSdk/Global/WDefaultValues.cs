/*
 * Stands in for the sensor vendor's set of factory values of the anticollision sensor; it is not
 * the vendor's code. The program also builds one itself for older sensors, so every value is
 * settable.
 */
using Com.AgvSensorWrapper.Structs;
using WEnumerations;

public class WDefaultValues
{
    public WDefaultValues()
    {
    }

    public WAngleRange AngleRange { get; set; }

    public WContaminationThreshold ContaminationThreshold { get; set; }

    public WObjectSize ObjectSize { get; set; }

    public string DeviceName { get; set; }

    public WWarningSpot WarningSpot { get; set; }

    public WOnOffDelay OnDelays { get; set; }

    public WOnOffDelay OffDelays { get; set; }

    public ZoneModeEnum ZoneMode { get; set; }

    public WAgvSensorLeds SensorLeds { get; set; }

    public WActiveLevel OutputActiveLevel { get; set; }

    public WOutputFunction OutputFunction { get; set; }
}
