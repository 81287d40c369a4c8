/*
 * The address of a sensor reached over Ethernet. The IP starts empty, which the panels read as no
 * address given.
 */
namespace GallaVik.Connection
{
    public class EthernetConnectionInfo
    {
        public string Ip { get; set; } = string.Empty;

        public int Port { get; set; }
    }
}
