/*
 * Holds one label and value row for the device information grid and printout.
 */
namespace DeviceProperties.Models
{
    public class DevicePropertyModel
    {
        public string DeviceInfo { get; set; }
        public string Detail { get; set; }
    }
}
