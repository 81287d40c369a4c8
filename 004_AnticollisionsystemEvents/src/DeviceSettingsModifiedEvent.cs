using AnticollisionDataModel;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Shares its payload type with DeviceSettingsCollectedEvent and OutputSettingsModifiedEvent
    /// but is delivered separately.
    /// </summary>
    public class DeviceSettingsModifiedEvent : PubSubEvent<GlobalAnticollisionValues>
    {

    }
}
