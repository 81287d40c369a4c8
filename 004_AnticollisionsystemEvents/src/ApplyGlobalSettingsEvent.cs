using AnticollisionDataModel;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Payload is the whole GlobalAnticollisionValues object, so subscribers share one instance
    /// with the publisher.
    /// </summary>
    public class ApplyGlobalSettingsEvent : PubSubEvent<GlobalAnticollisionValues>
    {

    }
}
