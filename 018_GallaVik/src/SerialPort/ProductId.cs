/*
 * USB product ids of the sensors, as a device reports them in WUsbInformation.ProductId and as a
 * USB connect request carries them in UsbConnectionInfo.ProductId. The connect wizards of 023 use
 * the same ids as numbers: navigation 1028, raw data 1029, ROD 100 0x331; ROD 300 and ROD 500
 * follow ROD 100.
 */
namespace GallaVik.SerialPort
{
    public enum ProductId : uint
    {
        NAVIGATION = 1028,
        RAWDATA = 1029,
        ROD100 = 0x331,
        ROD300,
        ROD500
    }
}
