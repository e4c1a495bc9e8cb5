namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Строка таблицы уставок отчёта: значения с оценкой ("[V]", "[!]", "[X]") по файлу диагностики.
    /// </summary>
    public class SetPointData
    {
        public string Name { get; set; }
        public string State { get; set; }
        public string SymmetryValue { get; set; }
        public string ProfileValue { get; set; }
        public string TurbulenceValue { get; set; }
        public string SoundValue { get; set; }
        public string GasValue { get; set; }
        public string VoltageValue { get; set; }
        public string BatteryValue { get; set; }
        public string SignalNoiseValue { get; set; }
        public string TemperatureValue { get; set; }
    }
}
