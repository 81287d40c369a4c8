using Prism.Events;

namespace PelroVo
{
    public class MenuVisibilityEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free Prism event; unlike most visibility events it carries no Visibility value.
        /// </summary>
        public MenuVisibilityEvent()
        { }
    }
}
