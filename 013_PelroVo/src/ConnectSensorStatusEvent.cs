using GallaVik.Connection;
using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Holds the Connect Sensor Status Event reference
    /// </summary>
    public class ConnectSensorStatusEvent : PubSubEvent<ConnectionInformation>
    {
        #region Constructor
        /// <summary>
        /// Prism event carrying the ConnectionInformation of the sensor whose state (Status)
        /// changed; the object is handed to every subscriber as is.
        /// </summary>
        public ConnectSensorStatusEvent() { }
        #endregion Constructor
    }
}
