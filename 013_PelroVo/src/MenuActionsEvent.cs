using Prism.Events;
using GallaVik.Menu;

namespace PelroVo
{
    public class MenuActionsEvent : PubSubEvent<MenuAction>
    {
        /// <summary>
        /// Prism event whose payload is a MenuAction; subscribers all receive the same instance.
        /// </summary>
        public MenuActionsEvent()
        { }
    }
}
