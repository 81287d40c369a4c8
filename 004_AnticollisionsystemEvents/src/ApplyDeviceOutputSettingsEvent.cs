using AnticollisionDataModel;
using Prism.Events;

namespace AnticollisionsystemEvents
{
    /// <summary>
    /// Published with the output settings screen values when they are to be applied.
    /// </summary>
    public class ApplyDeviceOutputSettingsEvent : PubSubEvent<OutputSettingsScreenValues>
    {

    }
}
