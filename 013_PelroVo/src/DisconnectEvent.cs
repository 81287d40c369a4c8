using Prism.Events;

namespace PelroVo
{
    public class DisconnectEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free Prism event; subscribers react only to its being published.
        /// </summary>
        public DisconnectEvent()
        { }
    }
}
