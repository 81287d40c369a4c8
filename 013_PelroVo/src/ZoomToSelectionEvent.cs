using Prism.Events;

namespace PelroVo
{
    public class ZoomToSelectionEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free Prism event; subscribers take no argument and act on publish alone.
        /// </summary>
        public ZoomToSelectionEvent() { }
    }
}
