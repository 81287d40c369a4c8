using System.ComponentModel;

namespace GallaVik.Enum
{
    /// <summary>
    /// Transport protocol; lowercase member names with Description holding the text shown.
    /// </summary>
    public enum ProtocolModes
    {
        [Description("UDP/IP")]
        udpip,
        [Description("TCP/IP")]
        tcpip
    }
}
