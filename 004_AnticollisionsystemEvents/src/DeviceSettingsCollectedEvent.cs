using AnticollisionDataModel;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Same payload type as the modified events; a distinct class keeps subscribers of each from
    /// receiving the others.
    /// </summary>
    public class DeviceSettingsCollectedEvent : PubSubEvent<GlobalAnticollisionValues>
    {

    }
}
