/*
 * Holds one process-wide instance, created on the first access of Instance under a lock with a
 * second null check. Through it, every caller shares one WNavigationSensor.
 */
namespace GallaVik.Singletons;

public sealed class NavigationSingleton
{
    private static int counter = 0;
    private static readonly object Instancelock = new();

    private static NavigationSingleton instance;

    private WNavigationSensor _sensor = new();

    private NavigationSingleton()
    {
        counter++;
    }

    public static NavigationSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                lock (Instancelock)
                {
                    instance ??= new NavigationSingleton();
                }
            }
            return instance;
        }
    }

    public WNavigationSensor Sensor
    {
        get
        {
            return _sensor;
        }
    }
}
