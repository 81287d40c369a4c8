using Prism.Events;

namespace PelroVo
{
    public class FactorySettingStartMdiEvent : PubSubEvent
    {
        /// <summary>
        /// Payload-free Prism event; subscribers take no argument and act on publish alone.
        /// </summary>
        public FactorySettingStartMdiEvent()
        { }
    }
}
