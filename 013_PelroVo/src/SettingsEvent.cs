using GallaVik.Settings;
using Prism.Events;

namespace PelroVo
{
    public class SettingsEvent : PubSubEvent<SettingsMenuFeedback>
    {
        /// <summary>
        /// Prism event whose payload is a SettingsMenuFeedback; subscribers all receive the same
        /// instance.
        /// </summary>
        public SettingsEvent()
        { }
    }
}
