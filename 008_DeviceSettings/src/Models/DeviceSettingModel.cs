/*
 * Holds one label and value row of the device settings table and printout.
 */
namespace DeviceSettings.Models
{
    public class DeviceSettingModel
    {
        public string Parameter { get; set; }
        public string Detail { get; set; }
    }
}
