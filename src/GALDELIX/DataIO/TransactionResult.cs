namespace GALDELIX.DataIO
{
    /// <summary>
    /// Результат транзакции (обмена) с устройством.
    /// </summary>
    public enum TransactionResult
    {
        /// <summary>
        /// NotSet and None are aliases of zero, so default(TransactionResult) equals all three.
        /// Done is 1, and the values after it count up from there.
        /// </summary>
        Undefined = 0,
        NotSet = Undefined,
        None = Undefined,
        Done,
        NoAnswer,
        BadAnswer,
        ProtocolError,
        ProtocolException,
        ServerError,
        ChannelNotReady,
        TaskLifeTimeout,
        Cancelled,
        InvalidPassword,
        PasswordIsOutOfDate,
        ArchiveRecordNotPresented,
        SlaveDeviceIsInBootMode,
        OthersProcessing,
    }
}
