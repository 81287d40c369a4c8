using Prism.Events;

namespace PelroVo
{
    public class HomeVisibilityEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free Prism event; unlike the other visibility events it carries no Visibility
        /// value.
        /// </summary>
        public HomeVisibilityEvent()
        { }
    }
}
