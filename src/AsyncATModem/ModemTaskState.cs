namespace AsyncATModem
{
    /// <summary>
    /// Этап выполнения задания модема в отчёте TaskStateReportEventArg.
    /// </summary>
    internal enum ModemTaskState
    {
        Started,
        ProgressReport,
        Completed
    }
}
