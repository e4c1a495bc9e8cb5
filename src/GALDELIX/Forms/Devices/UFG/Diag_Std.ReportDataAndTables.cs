/*
 * Static state and lookup tables for the diagnostics window and its report. Report rows, set-point
 * rows, five chart point lists and the chart controls to print live in static fields, so their
 * contents outlive any one window instance until code clears them. CodeNS maps fault-register bit
 * masks to labels, ClassSpeed gives flow-speed class bounds, and SetPointHeader is built once by
 * S_MakeSetPointHeader during type initialization. report_info sizes its NS array from
 * CodeNS.Count, so changing the flag set changes that array length.
 */
using System.Collections.Generic;
using System.Windows.Forms.DataVisualization.Charting;

namespace GALDELIX.Forms.Devices.UFG
{
    public partial class Diag_Std
    {
        #region Данные отчёта (общие для окна диагностики и отчёта Diag_Report)

        public static List<SetPointData> SetPointDataList = new List<SetPointData>();
        public static List<report_info> Report_Info = new List<report_info>();
        /// <summary>
        /// These start as empty strings rather than null, so report code can read them before
        /// anything is assigned.
        /// </summary>
        public static string ReportFileName = "";
        public static string ReportNote = "";

        /// <summary>
        /// There are five point lists, the same count as the slots in Chart_Image.
        /// </summary>
        public static List<chart_data> Chart1 = new List<chart_data>();
        public static List<chart_data> Chart2 = new List<chart_data>();
        public static List<chart_data> Chart3 = new List<chart_data>();
        public static List<chart_data> Chart4 = new List<chart_data>();
        public static List<chart_data> Chart5 = new List<chart_data>();
        /// <summary>
        /// Графики окна для печати отчёта.
        /// </summary>
        public static Chart[] Chart_Image = new Chart[5];

        #endregion

        #region Справочники

        /// <summary>
        /// Флаги регистра нештатных ситуаций в порядке колонок таблицы НС: позиции 1-4, 11, 14-19 -
        /// предупреждения, 5-10, 12-13 - аварии.
        /// </summary>
        public static Dictionary<uint, string> CodeNS = new Dictionary<uint, string>
        {
            { 0x00000001, "Т > Tmax" },
            { 0x00000002, "T < Tmin" },
            { 0x00000004, "P > Pmax" },
            { 0x00000008, "P < Pmin" },
            { 0x00000010, "Информация в статусе" },
            { 0x00000020, "Превышение ошибок УЗ" },
            { 0x00000040, "Загрязнение УЗ" },
            { 0x00000100, "Нет ни одного луча" },
            { 0x00004000, "Сбой АЦП" },
            { 0x00008000, "Сбой памяти" },
            { 0x00010000, "Общий бит НС от ПП" },
            { 0x00020000, "Нет питания" },
            { 0x00040000, "Нет связи с ПП" },
            { 0x00080000, "НС по расходу" },
            { 0x00100000, "НС по температуре" },
            { 0x00200000, "НС по давлению" },
            { 0x00400000, "НС по скорости звука" },
            { 0x00800000, "НС по скорости потока" },
            { 0x80000000, "Общий бит НС" },
        };

        /// <summary>
        /// Классы по скорости потока, м/с (границы GetClassNumber).
        /// </summary>
        public static double[,] ClassSpeed = { { 0.0, 1.5 }, { 1.5, 4.4 }, { 4.4, 10.2 }, { 10.2, 21.8 }, { 21.8, 30.0 } };

        /// <summary>
        /// Заголовки колонок вкладок уставок.
        /// </summary>
        public static Dictionary<string, List<string>> SetPointHeader = S_MakeSetPointHeader();

        /// <summary>
        /// Runs once, from the SetPointHeader field initializer, when the type is initialized.
        /// </summary>
        private static Dictionary<string, List<string>> S_MakeSetPointHeader()
        {
            Dictionary<string, List<string>> res = new Dictionary<string, List<string>>();
            // The general tab has three columns, unlike the six-column value tabs below.
            res["Общие"] = new List<string> { "Состояние", "Тип", "Отклонения" };
            // A new list is made for each key, so the nine tabs never share one header list and
            // editing one tab's headers leaves the others unchanged.
            foreach (string key in new string[] { "Симметрия", "Профиль", "Турбулентность", "Скор.звука", "Скор.газа", "Вх.напряжение", "Батарея", "Сигнал/Шум", "Температура МК" })
            {
                res[key] = new List<string> { "Тип", "Значение", "Авария (мин.)", "Предупр. (мин.)", "Предупр. (макс.)", "Авария (макс.)" };
            }
            return res;
        }

        #endregion
    }
}
