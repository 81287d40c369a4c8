/*
 * Describes one sensor connection: the product, how it is reached (Ethernet address or USB ids)
 * and its state. The connect wizards fill it and publish it with ConnectSensorEvent, the device
 * panels answer with it in ConnectSensorStatusEvent, and the selected device and the connection
 * history keep it. Both address objects exist from the start, so callers set their fields
 * directly.
 */
using GallaVik.Enum;

namespace GallaVik.Connection
{
    public class ConnectionInformation
    {
        public ConnectionInformation()
        {
            EthernetConnectionInfo = new EthernetConnectionInfo();
            UsbConnectionInfo = new UsbConnectionInfo();
        }

        public ProjectModel ProductType { get; set; }

        public ConnectionStatus Status { get; set; }

        public ProjectConnectionType ConnectionType { get; set; }

        public EthernetConnectionInfo EthernetConnectionInfo { get; set; }

        public UsbConnectionInfo UsbConnectionInfo { get; set; }
    }
}
