/*
 * The USB vendor and product ids of a sensor reached over USB.
 */
namespace GallaVik.Connection
{
    public class UsbConnectionInfo
    {
        public uint VendorId { get; set; }

        public uint ProductId { get; set; }
    }
}
