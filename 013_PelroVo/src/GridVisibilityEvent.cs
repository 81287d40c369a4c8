using System.Windows;
using Prism.Events;

namespace PelroVo
{
    public class GridVisibilityEvent : PubSubEvent<Visibility>
    {
        #region Constructor

        /// <summary>
        /// Prism event carrying a WPF Visibility value for the grid; Collapsed and Hidden are
        /// distinct values.
        /// </summary>
        public GridVisibilityEvent() { }
        #endregion
    }
}
