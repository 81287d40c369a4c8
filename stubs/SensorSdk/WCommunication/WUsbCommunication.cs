/*
 * Stands in for the sensor vendor's USB link; it is not the vendor's code. The stand-in has no
 * USB bus: GetDeviceList finds no device, so a USB link never opens.
 */
using System.Collections.Generic;
using System.Linq;
using TaltaNia;

namespace WCommunication
{
    public class WUsbCommunication : TaltaNiaCommunication
    {
        private readonly WUsbSettings _settings;

        public WUsbCommunication(WUsbSettings settings)
        {
            _settings = settings;
        }

        /// <summary>The USB devices on the bus.</summary>
        public static List<WUsbInformation> GetDeviceList()
        {
            return new List<WUsbInformation>();
        }

        internal override string CheckLink()
        {
            if (_settings == null
                || !GetDeviceList().Any(d => d.VendorId == _settings.VendorId && d.ProductId == _settings.ProductId))
            {
                return "No such USB device is present.";
            }
            return null;
        }
    }
}
