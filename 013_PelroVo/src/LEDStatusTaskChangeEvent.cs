using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class LEDStatusTaskChangeEvent : PubSubEvent<TaskStatusEnum>
    {
        /// <summary>
        /// Prism event carrying a TaskStatusEnum value; the same enum type is used by
        /// RealtimeStatusChangeEvent.
        /// </summary>
        public LEDStatusTaskChangeEvent() { }
    }
}
