using Prism.Events;

namespace PelroVo
{
    public class OrientationChangeEvent : PubSubEvent<int>
    {
        /// <summary>
        /// Prism event carrying a plain int; valid values are not constrained by the event type
        /// itself.
        /// </summary>
        public OrientationChangeEvent() { }
    }
}
