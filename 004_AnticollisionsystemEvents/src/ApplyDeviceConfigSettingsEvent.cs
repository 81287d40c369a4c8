using AnticollisionDataModel;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Published with the device configuration screen values when they are to be applied.
    /// </summary>
    public class ApplyDeviceConfigSettingsEvent : PubSubEvent<DeviceConfigurationScreenValues>
    {

    }
}
