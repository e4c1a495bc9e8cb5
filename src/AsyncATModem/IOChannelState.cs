namespace AsyncATModem
{
    /// <summary>
    /// Состояние последовательного канала к модему (ATModemWorker, IOChannelStateArg).
    /// </summary>
    internal enum IOChannelState
    {
        Undefined = 0,
        Connecting,
        Connected,
        Disconnecting,
        Disconnected,
        Broken,
        Error
    }
}
