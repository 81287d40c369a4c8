/*
 * Gives the process one shared AnticollisionSingleton, created on the first access of Instance,
 * and with it one WAgvSensor that is created together with the instance and never replaced. The
 * lock with a second null check stops two threads racing on first access from building two
 * instances.
 */
using Com.AgvSensorWrapper.Sensor;

namespace GallaVik.Singletons;

public class AnticollisionSingleton
{
    private static AnticollisionSingleton instance;
    private static readonly object Instancelock = new();
    private static int counter = 0;

    private WAgvSensor _sensor = new();

    private AnticollisionSingleton()
    {
        counter++;
    }

    public static AnticollisionSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                lock (Instancelock)
                {
                    instance ??= new AnticollisionSingleton();
                }
            }

            return instance;
        }
    }

    public WAgvSensor Sensor
    {
        get
        {
            return _sensor;
        }
    }

}
