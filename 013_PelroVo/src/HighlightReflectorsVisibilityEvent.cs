using System.Windows;
using Prism.Events;

namespace PelroVo
{
    public class HighlightReflectorsVisibilityEvent : PubSubEvent<Visibility>
    {
        /// <summary>
        /// Prism event carrying a WPF Visibility value; Collapsed and Hidden are distinct values.
        /// </summary>
        public HighlightReflectorsVisibilityEvent()
        { }
    }
}
