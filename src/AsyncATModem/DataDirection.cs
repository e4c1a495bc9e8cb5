namespace AsyncATModem
{
    /// <summary>
    /// Направление данных в отчёте DataSendedOrReceivedEventArg.
    /// </summary>
    internal enum DataDirection
    {
        Sended,
        Received
    }
}
