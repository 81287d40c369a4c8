using FormatFormWindow.Models;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Prism event that carries the chosen DrawingBase to whoever subscribes through the event
    /// aggregator.
    /// </summary>
    public class DrawingSelectedEvent : PubSubEvent<DrawingBase>
    {
    }
}
