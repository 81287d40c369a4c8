using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class RealtimeStatusChangeEvent : PubSubEvent<TaskStatusEnum>
    {
        /// <summary>
        /// Prism event carrying a TaskStatusEnum value, the same enum type as
        /// LEDStatusTaskChangeEvent.
        /// </summary>
        public RealtimeStatusChangeEvent() { }
    }
}
