using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// The bool payload gives the mirror state during monitoring.
    /// </summary>
    public class MonitoringMirrorStateEvent : PubSubEvent<bool>
    {

    }
}
