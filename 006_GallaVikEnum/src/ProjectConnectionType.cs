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
        USB,

        // 003 and 023 Ethernet, 023 ETH, 025 TcpIp.
        Ethernet = ETHERNET, ETH = ETHERNET, TcpIp = ETHERNET
    }
}
