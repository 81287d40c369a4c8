using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Connection kind; the Description text is what a user sees, not the member name.
    /// </summary>
    public enum ImperialEnum
    {
        [Description("USB")]
        USB,
        [Description("Ethernet")]
        EtherNet,

        Usb = USB,
        Ethernet = EtherNet
    }
}
