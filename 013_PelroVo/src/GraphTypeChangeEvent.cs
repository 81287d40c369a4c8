using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class GraphTypeChangeEvent : PubSubEvent<GraphTypeEnum>
    {
        /// <summary>
        /// Prism event carrying a GraphTypeEnum value, published when the graph type changes.
        /// </summary>
        public GraphTypeChangeEvent() { }
    }
}
