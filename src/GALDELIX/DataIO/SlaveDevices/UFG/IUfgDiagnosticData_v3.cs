namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Источник диагностических данных для UserControl_RenladexDevice_v3 (данные приходят снимком
    /// UfgDiagnosticDataContainer).
    /// </summary>
    internal interface IUfgDiagnosticData_v3
    {
        /// <summary>
        /// Запуск расчёта скорости звука по составу газа.
        /// </summary>
        bool BeginInit_SpeedOfSoundCalculator();
    }
}
