using Prism.Events;

namespace PelroVo
{
    public class ZoomInEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free Prism event; subscribers take no argument and act on publish alone.
        /// </summary>
        public ZoomInEvent() { }
    }
}
