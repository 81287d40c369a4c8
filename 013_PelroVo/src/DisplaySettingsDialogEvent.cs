using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Prism event carrying a bool; the meaning of true and false is settled between publisher and
    /// subscribers.
    /// </summary>
    public class DisplaySettingsDialogEvent : PubSubEvent<bool>
    {
        public DisplaySettingsDialogEvent()
        { }
    }
}
