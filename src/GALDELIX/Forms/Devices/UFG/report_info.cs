namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Сведения о приборе и состоянии по одному файлу диагностики (строка отчёта).
    /// </summary>
    public class report_info
    {
        public string ReportName { get; set; }
        public string Name { get; set; }
        public string DeviceName { get; set; }
        public string VersionMN { get; set; }
        public string VersionMZ { get; set; }
        public string CRC { get; set; }
        public string VersionHW { get; set; }
        public string ZNumber { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string DateTime { get; set; }
        public string RayQuantity { get; set; }
        public string Class { get; set; }
        public string State { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// Отметки флагов НС в порядке Diag_Std.CodeNS.
        /// </summary>
        public string[] NS { get; set; } = new string[Diag_Std.CodeNS.Count];
    }
}
