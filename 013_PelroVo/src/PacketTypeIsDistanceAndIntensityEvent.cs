using Prism.Events;

namespace PelroVo
{
    public class PacketTypeIsDistanceAndIntensityEvent : PubSubEvent<bool>
    {
        #region Constructor

        /// <summary>
        /// Prism event carrying a bool, as named: whether the packet type is distance and
        /// intensity.
        /// </summary>
        public PacketTypeIsDistanceAndIntensityEvent() { }
        #endregion
    }
}
