/*
 * Provides one process-wide RawDataSingleton, built lazily on the first access of Instance. Its
 * WRawDataSensor is created with it and returned unchanged by Sensor, so every caller works on the
 * same sensor object. The second null check inside the lock stops a thread that waited on the lock
 * from building a second instance.
 */
namespace GallaVik.Singletons
{
    public sealed class RawDataSingleton
    {
        private static RawDataSingleton instance;
        private static readonly object Instancelock = new object();
        private static int counter = 0;

        private WRawDataSensor _sensor = new WRawDataSensor();

        private RawDataSingleton()
        {
            counter++;

        }

        public static RawDataSingleton Instance
        {
            get
            {

                if (instance == null)
                {
                    // 1st check instance lock
                    lock (Instancelock)
                    { //2nd check instance lock
                        instance ??= new RawDataSingleton();
                    }
                }
                return instance;
            }
        }

        public WRawDataSensor Sensor
        {
            get
            {
                return _sensor;
            }
        }
    }
}
