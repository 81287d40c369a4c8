using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Project link type; ordered Ethernet first, unlike ImperialEnum, so the numeric values
    /// differ.
    /// </summary>
    public enum ProjectConnectionType
    {
        [Description("Ethernet")]
        ETHERNET,
        [Description("Usb")]
        USB
    }
}
