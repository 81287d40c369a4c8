using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class ProjectEvent : PubSubEvent<ProjectChange>
    {
        /// <summary>
        /// Prism event whose payload is a ProjectChange; subscribers all receive the same value
        /// from the publisher.
        /// </summary>
        public ProjectEvent() { }
    }
}
