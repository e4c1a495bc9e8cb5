namespace GALDELIX.DataIO
{
    /// <summary>
    /// Вид записи журнала обмена.
    /// </summary>
    public enum IODataViewType
    {
        Message = 0,
        SendedData,
        Sended = SendedData,
        ReceivedData,
        WaitAnswer,
        WaitAnswerDone,
        ReportProgress,
    }
}
