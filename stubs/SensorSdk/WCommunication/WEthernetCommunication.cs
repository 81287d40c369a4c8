/*
 * Stands in for the sensor vendor's Ethernet link; it is not the vendor's code. The link opens
 * when the address parses (IPAddress.TryParse) and both ports are valid; it opens no socket, the
 * sensor at the other end being the in-process stand-in device, which then answers at that address.
 */
using System.Net;
using TaltaNia;

namespace WCommunication
{
    public class WEthernetCommunication : TaltaNiaCommunication
    {
        private readonly WEthernetSettings _settings;

        public WEthernetCommunication(WEthernetSettings settings)
        {
            _settings = settings;
        }

        internal override string CheckLink()
        {
            if (_settings == null || string.IsNullOrWhiteSpace(_settings.IpAddress))
            {
                return "No IP address is given.";
            }
            if (!IPAddress.TryParse(_settings.IpAddress, out _))
            {
                return "The IP address does not parse.";
            }
            if (!IsPort(_settings.Port) || !IsPort(_settings.DataPort))
            {
                return "The port is out of range.";
            }
            return null;
        }

        internal override void Reached(SimulatedDevice device)
        {
            device.Reached(_settings.IpAddress, _settings.Port);
        }

        private static bool IsPort(int port)
        {
            return port > 0 && port <= 65535;
        }
    }
}
