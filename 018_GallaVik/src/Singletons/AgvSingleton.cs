/*
 * Lazily creates one AgvSingleton under double-checked locking, and its Sensor property hands
 * every caller the same WAgvSensor made with that instance.
 */
using Com.AgvSensorWrapper.Sensor;

namespace GallaVik.Singletons
{
    public sealed class AgvSingleton
    {
        private static int counter = 0;

        private static readonly object Instancelock = new object();
        private Com.AgvSensorWrapper.Sensor.WAgvSensor _sensor = new Com.AgvSensorWrapper.Sensor.WAgvSensor();

        AgvSingleton()
        {
            // Counts constructor runs.
            counter++;
        }

        private static AgvSingleton instance = null;
        public static AgvSingleton Instance
        {
            get
            {
                // The outer check skips locking once set; the inner check stops a second thread
                // that also saw null from building another instance.
                if (instance == null)
                {
                    lock (Instancelock)
                    {
                        if (instance == null)
                        {
                            instance = new AgvSingleton();
                        }
                    }
                }

                return instance;
            }
        }
        public Com.AgvSensorWrapper.Sensor.WAgvSensor Sensor
        {
            get { return _sensor; }
        }
    }
}
