using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Holds the Connect Sensor Status Event reference
    /// </summary>
    public class ConnectSensorStatusEvent : PubSubEvent<ConnectionStatus>
    {
        #region Constructor
        /// <summary>
        /// Prism event carrying a ConnectionStatus value; being an enum payload, each subscriber
        /// gets its own value.
        /// </summary>
        public ConnectSensorStatusEvent() { }
        #endregion Constructor
    }
}
