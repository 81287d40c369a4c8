using Prism.Events;

namespace AnticollisionsystemEvents.Canvas
{
    public class DrawingCanvasLoadedEvent : PubSubEvent
    {

    }
}
