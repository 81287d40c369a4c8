using System.Windows;
using Prism.Events;

namespace PelroVo
{
    /// <summary>
    /// Prism event carrying a WPF Visibility value for the axis display; subscribers receive
    /// Visibility.Visible, Hidden or Collapsed.
    /// </summary>
    public class AxisVisibilityEvent : PubSubEvent<Visibility>
    {
        public AxisVisibilityEvent()
        { }
    }
}
