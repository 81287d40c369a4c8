using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class CoordinatesTypeChangeEvent : PubSubEvent<CoordinatesTypeEnum>
    {
        /// <summary>
        /// Prism event carrying a CoordinatesTypeEnum value, published when the coordinates type is
        /// switched.
        /// </summary>
        public CoordinatesTypeChangeEvent() { }
    }
}
