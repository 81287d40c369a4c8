using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Payload-free Prism event; relies on the implicit parameterless constructor.
    /// </summary>
    public class ZoomOutEvent : PubSubEvent { }
}
