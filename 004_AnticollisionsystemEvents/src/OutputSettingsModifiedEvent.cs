using AnticollisionDataModel;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Kept apart from DeviceSettingsModifiedEvent despite the identical payload type.
    /// </summary>
    public class OutputSettingsModifiedEvent : PubSubEvent<GlobalAnticollisionValues>
    {

    }
}
