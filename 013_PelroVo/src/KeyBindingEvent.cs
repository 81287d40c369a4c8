using GallaVik.Enum;
using Prism.Events;

namespace PelroVo
{
    public class KeyBindingEvent : PubSubEvent<MenuActionsEnum>
    {
        #region Constructor

        /// <summary>
        /// Prism event carrying a MenuActionsEnum value, so one event type serves every bound
        /// action.
        /// </summary>
        public KeyBindingEvent()
        { }
        #endregion Constructor
    }
}
