using Prism.Events;
using System.Windows;

namespace PelroVo
{
    /// <summary>
    /// Holds data-points visibility event details 
    /// </summary>
    public class DataPointsEvent : PubSubEvent<Visibility>
    {
        /// <summary>
        /// Prism event carrying a WPF Visibility value for data points; Collapsed and Hidden are
        /// distinct values.
        /// </summary>
        public DataPointsEvent() { }
    }
}
