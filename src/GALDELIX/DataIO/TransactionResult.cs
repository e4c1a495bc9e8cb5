namespace GALDELIX.DataIO
{
    /// <summary>
    /// Результат транзакции (обмена) с устройством.
    /// </summary>
    public enum TransactionResult
    {
        Undefined = 0,
        NotSet = Undefined,
        None = Undefined,
        Done,
        // Every result from InvalidPassword on is a failed answer, so a task counts a retry
        // with "trResult >= TransactionResult.InvalidPassword".
        InvalidPassword,
        PasswordIsOutOfDate,
        NoAnswer,
        BadAnswer,
        ProtocolError,
        ProtocolException,
        ServerError,
        ChannelNotReady,
        TaskLifeTimeout,
        Cancelled,
        ArchiveRecordNotPresented,
        SlaveDeviceIsInBootMode,
        OthersProcessing,
    }
}
