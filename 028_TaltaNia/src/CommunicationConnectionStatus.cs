/// <summary>
/// Lists the connection states: Unknow takes the default value 0, ConnectionLost is fixed at 3, and
/// each later member counts up by one, so Connected equals 10.
/// </summary>
public enum CommunicationConnectionStatus
{
    Unknow,
    //
    // 摘要:
    //     此对象已发生连接丢失
    ConnectionLost = 3,
    //
    // 摘要:
    //     此对象正在断开
    Disconnecting,
    //
    // 摘要:
    //     此对象正在连接
    Reconnecting,
    //
    // 摘要:
    //     此对象已连接
    Reconnected,
    //
    // 摘要:
    //     此对象已断开
    Disconnected,
    //
    // 摘要:
    //     此对象的连接已经恢复
    ConnectionBack,
    //
    // 摘要:
    //     此对象依旧处于断开状态
    NoConnection,
    //
    // 摘要:
    //     依旧处于连接状态
    Connected
}
