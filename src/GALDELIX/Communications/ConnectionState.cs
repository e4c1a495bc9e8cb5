/*
 * Connection states of Worker_v1. Undefined is zero, so an unassigned field reads as Undefined.
 */
namespace GALDELIX.Communications
{
    /// <summary>
    /// Состояние соединения Worker_v1
    /// </summary>
    internal enum ConnectionState
    {
        Undefined = 0,
        Connecting,
        Connected,
        Reconnecting,
        Reconnected,
        Disconnecting,
        Disconnected,
        ConnectError,
    }
}
