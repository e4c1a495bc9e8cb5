namespace GALDELIX.DataIO
{
    /// <summary>
    /// Флаги работы для каналов связи: пока они подняты, блокирующие циклы канала продолжаются.
    /// </summary>
    internal interface ISupportWorkingFlags
    {
        bool DoWork_Global { get; }
        bool DoWork_OperationIO { get; set; }
        void ProgressReport(object sender, long tick, int progress, string msg);
    }
}
