/*
 * Stands in for Telerik.Windows.Automation.Peers.AutomationManager.AutomationMode and the
 * AutomationMode enum of Telerik UI for WPF; this is not Telerik's code. With Disabled, the
 * stand-in chart creates no UI automation peer.
 */
namespace Telerik.Windows.Automation.Peers
{
    public enum AutomationMode
    {
        Enabled,
        Disabled
    }

    public static class AutomationManager
    {
        public static AutomationMode AutomationMode { get; set; }
    }
}
