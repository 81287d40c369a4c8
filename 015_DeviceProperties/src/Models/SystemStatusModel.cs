/*
 * Holds one label and value row for the system status grid and printout.
 */
namespace DeviceProperties.Models
{
    public class SystemStatusModel
    {
        public string Status { get; set; }
        public string Detail { get; set; }
    }
}
