using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Parameterless request; the publisher cannot tell whether any subscriber handled it.
    /// </summary>
    public class ClearFieldSetRequestedEvent : PubSubEvent
    {

    }
}
