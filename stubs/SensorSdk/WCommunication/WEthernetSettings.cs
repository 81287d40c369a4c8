/*
 * Stands in for the sensor vendor's Ethernet link settings; it is not the vendor's code: the
 * sensor's address and the port of its configuration link and of its data link.
 */
namespace WCommunication
{
    public class WEthernetSettings
    {
        public WEthernetSettings(string ipAddress, int port, int dataPort)
        {
            IpAddress = ipAddress;
            Port = port;
            DataPort = dataPort;
        }

        internal string IpAddress { get; }

        internal int Port { get; }

        internal int DataPort { get; }
    }
}
