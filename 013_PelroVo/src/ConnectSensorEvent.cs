using GallaVik.Connection;
using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Holds the Connect Sensor Event reference
    /// </summary>
    public class ConnectSensorEvent : PubSubEvent<ConnectionInformation>
    {
        #region Constructor

        /// <summary>
        /// Prism event carrying ConnectionInformation; the payload is handed to every subscriber as
        /// is, so its fields are shared across them.
        /// </summary>
        public ConnectSensorEvent() { }
        #endregion
    }
}
