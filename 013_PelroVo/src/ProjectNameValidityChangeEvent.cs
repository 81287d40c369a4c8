using Prism.Events;

namespace PelroVo
{
    public class ProjectNameValidityChangeEvent : PubSubEvent<bool>
    {
        /// <summary>
        /// Prism event carrying a bool, as named: whether the project name is currently valid.
        /// </summary>
        public ProjectNameValidityChangeEvent() { }
    }
}
