/*
 * Stands in for the sensor vendor's USB link settings; it is not the vendor's code: vendor and
 * product id of the device and its two endpoints.
 */
namespace WCommunication
{
    public class WUsbSettings
    {
        public WUsbSettings(uint vendorId, uint productId, uint inEndpoint, uint outEndpoint)
        {
            VendorId = vendorId;
            ProductId = productId;
            InEndpoint = inEndpoint;
            OutEndpoint = outEndpoint;
        }

        internal uint VendorId { get; }

        internal uint ProductId { get; }

        internal uint InEndpoint { get; }

        internal uint OutEndpoint { get; }
    }
}
