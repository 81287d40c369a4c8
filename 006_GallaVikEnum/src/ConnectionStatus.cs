/*
 * The state of a sensor connection that ConnectSensorStatusEvent carries. The device panels
 * publish it (003, 021, 025) and the connect wizards of 023 wait for it, each under its own names:
 * a connected sensor, an address that cannot be used (the panels report an empty IP, the wizards
 * ask for a correct IP and port), a failed connect (the wizards show a socket error) and a
 * disconnect.
 */
namespace GallaVik.Enum
{
    public enum ConnectionStatus
    {
        None,
        Connected,
        Error,
        Disconnected,

        NONE = None, Unknown = None, Failure = None, ConnectionError = None, IpCheckFailed = None,
        CONNECTED = Connected, Success = Connected,
        NO_CONNECTION = Error, SocketException = Error, SocketInUse = Error, BadTcpSocket = Error,
        DISCONNECTED = Disconnected, CONNECTION_LOST = Disconnected
    }
}
