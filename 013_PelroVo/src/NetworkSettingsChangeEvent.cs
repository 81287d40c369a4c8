using GallaVik.Connection;
using Prism.Events;

namespace PelroVo
{
    public class NetworkSettingsChangeEvent : PubSubEvent<ConnectionInformation>
    {
        #region Constructor

        /// <summary>
        /// Prism event carrying ConnectionInformation, the same payload type as ConnectSensorEvent,
        /// kept as a separate event type.
        /// </summary>
        public NetworkSettingsChangeEvent()
        { }
        #endregion
    }
}
