/*
 * Stands in for the sensor vendor's description of a USB device found on the bus; it is not the
 * vendor's code.
 */
namespace WCommunication
{
    public class WUsbInformation
    {
        internal WUsbInformation(uint vendorId, uint productId)
        {
            VendorId = vendorId;
            ProductId = productId;
        }

        public uint VendorId { get; }

        public uint ProductId { get; }
    }
}
