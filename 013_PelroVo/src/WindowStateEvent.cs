using Prism.Events;
using System.Windows;

namespace PelroVo
{
    /// <summary>
    /// This class is used for Window state events
    /// </summary>
    public class WindowStateEvent : PubSubEvent<WindowState>
    {
        /// <summary>
        /// Prism event carrying a WPF WindowState: Normal, Minimized or Maximized.
        /// </summary>
        public WindowStateEvent() { }
    }
}
