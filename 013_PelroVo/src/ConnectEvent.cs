using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Payload-free Prism event; only the fact of publishing matters, so subscribers take no
    /// argument.
    /// </summary>
    public class ConnectEvent : PubSubEvent
    {
        public ConnectEvent()
        { }
    }
}
