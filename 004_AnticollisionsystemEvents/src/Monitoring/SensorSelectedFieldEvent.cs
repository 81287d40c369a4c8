using Prism.Events;

namespace AnticollisionsystemEvents.Monitoring
{
    /// <summary>
    /// The int payload is the selected field.
    /// </summary>
    public class SensorSelectedFieldEvent : PubSubEvent<int>
    {

    }
}
