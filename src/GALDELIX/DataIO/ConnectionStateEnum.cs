/*
 * Communication channel states. Undefined is zero.
 */
namespace GALDELIX.DataIO
{
    /// <summary>
    /// Состояние канала связи.
    /// </summary>
    public enum ConnectionStateEnum
    {
        Undefined = 0,
        NotExists,
        NotConnected,
        Connecting,
        Connected,
        WaitConnection,
        ReConnecting,
        ReConnected,
        /// <summary>
        /// An alias holding ReConnected's value, so both spellings compare equal.
        /// </summary>
        Reconnected = ReConnected,
        Disconnecting,
        Broken,
        IOError,
    }
}
