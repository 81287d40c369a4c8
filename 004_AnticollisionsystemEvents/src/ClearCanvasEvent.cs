using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// No payload; every subscriber reacts the same way to a clear request.
    /// </summary>
    public class ClearCanvasEvent : PubSubEvent
    {

    }
}
