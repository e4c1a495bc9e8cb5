namespace GALDELIX.Communications
{
    /// <summary>
    /// Вид события, о котором сообщает Worker_v1
    /// </summary>
    internal enum ReportId
    {
        Message = 0,
        Warning,
        Error,
        ConnState,
        SendedData,
        RcvData,
    }
}
