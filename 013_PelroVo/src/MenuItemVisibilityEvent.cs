/*
 * Carries the name of the view the anticollision panel navigates to, so the menu shows the items
 * that view uses.
 */
using Prism.Events;

namespace PelroVo
{
    public class MenuItemVisibilityEvent : PubSubEvent<string>
    {
    }
}
