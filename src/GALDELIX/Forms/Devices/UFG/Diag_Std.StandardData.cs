/*
 * Rebuilds the comparison view of the Diag_Std form from the diagnostic records in
 * ReferenceCurrent, where each record is either a reference or a current measurement. It fills the
 * speed-class table, the fault-code grid with a combined state per record, nine per-setpoint grids
 * and a summary grid, and the Report_Info and SetPointDataList collections. It then draws five
 * column charts with one bar per record at that record's flow class, collecting the values and
 * axis settings in Chart1 to Chart5. Grid columns are rebuilt before any row is added, and the
 * counters i_r and i_c number the records per type so that "Эталон n" and "Текущий n" name the
 * same record in every grid, the report and every chart. Each chart block reads the fields it
 * needs from the records again instead of reusing values from the grid pass.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GALDELIX.DataIO.SlaveDevices.UFG;
using Microsoft.Reporting.WinForms;
using Microsoft.Win32;

namespace GALDELIX.Forms.Devices.UFG
{
    public partial class Diag_Std : Form
    {
        /// <summary>
        /// Rebuilds every grid, report row and chart from ReferenceCurrent in one pass. Each record
        /// in ReferenceCurrent yields one row in the fault table, one row in each set-point tab,
        /// one report entry and one bar per chart. Any exception stops the rebuild where it
        /// occurred and is reported to the user, so the grids and charts can be left partly filled.
        /// </summary>
        private void RefreshStandartData()
        {
            // Every field read below unboxes the object returned by ReadValue with a cast such as
            // (long) or (double), so a stored value of any other boxed type raises
            // InvalidCastException and a null raises NullReferenceException; both end up in the
            // catch at the end of the method.
            try
            {
                // The report file name is set before any record is read, so it keeps this value
                // even when a later step fails.
                ReportFileName = "Сравнительный отчет";

                // Rows are cleared first so that a repeated refresh does not add a second copy of
                // the class table.
                dataGridView_Class.Rows.Clear();
                // ClassSpeed is read as [row, 0] and [row, 1], the lower and upper speed of a
                // class, so Length / 2 equals the row count only while the array has exactly two
                // columns. For example, a 5×2 table has Length 10 and yields rows numbered 1 to 5,
                // each showing a range such as "a м/с .. b м/с".
                for (int i = 0; i < ClassSpeed.Length / 2; i++)
                {
                    dataGridView_Class.Rows.Add((i + 1).ToString(), ClassSpeed[i, 0].ToString() + " м/с .. " + ClassSpeed[i, 1].ToString() + " м/с");
                }

                // The columns are rebuilt on every refresh because the number of fault codes in
                // CodeNS decides how many columns the grid has. Each column name is built from the
                // current ColumnCount, giving Column0, Column1 and so on, so every name is unique
                // within the grid.
                dataGridView_NS.Columns.Clear();
                // Column 0 holds the combined state and column 1 holds the record name. The row
                // code below depends on these positions: it writes the name at index 1, the code
                // marks from index 2 on, and the state back at index 0 once all codes are checked.
                dataGridView_NS.Columns.Add("Column" + dataGridView_NS.ColumnCount.ToString(), "Состояние");
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView_NS.Columns.Add("Column" + dataGridView_NS.ColumnCount.ToString(), "Тип");
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                // One column is appended per CodeNS key in the order that CodeNS.Keys enumerates.
                // The row loop walks the keys in the same way, so column k+2 belongs to the k-th
                // key as long as both walks see the same order. Changing only one of the two walks
                // would put marks under the wrong headers.
                foreach (uint code in CodeNS.Keys.ToList())
                {
                    dataGridView_NS.Columns.Add("Column" + dataGridView_NS.ColumnCount.ToString(), CodeNS[code]);
                    dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                // These short labels select the form's grid for each tab and are also the keys
                // into SetPointHeader for that tab's column headers. "Общие" is the summary tab.
                // The other nine correspond to the long labels used later to pick the same grids
                // and to read the setpoint fields, so a label changed here must be matched there.
                string[] DataGridViewTabPageHeaders = new string[] { "Общие", "Симметрия", "Профиль", "Турбулентность", "Скор.звука", "Скор.газа", "Вх.напряжение", "Батарея", "Сигнал/Шум", "Температура МК" };
                foreach (string DataGridViewTabPageHeader in DataGridViewTabPageHeaders)
                {
                    DataGridView dataGridView_SetPoint = new DataGridView();
                    // The switch points the local at the form's grid for this label; every label
                    // in the array has a case.
                    switch (DataGridViewTabPageHeader)
                    {
                        case "Общие": { dataGridView_SetPoint = dataGridView_SetPoint_All; break; }
                        case "Симметрия": { dataGridView_SetPoint = dataGridView_SetPoint_Symmetry; break; }
                        case "Профиль": { dataGridView_SetPoint = dataGridView_SetPoint_Profile; break; }
                        case "Турбулентность": { dataGridView_SetPoint = dataGridView_SetPoint_Turbulence; break; }
                        case "Скор.звука": { dataGridView_SetPoint = dataGridView_SetPoint_Sound; break; }
                        case "Скор.газа": { dataGridView_SetPoint = dataGridView_SetPoint_Gas; break; }
                        case "Вх.напряжение": { dataGridView_SetPoint = dataGridView_SetPoint_Voltage; break; }
                        case "Батарея": { dataGridView_SetPoint = dataGridView_SetPoint_Battary; break; }
                        case "Сигнал/Шум": { dataGridView_SetPoint = dataGridView_SetPoint_SignalNoise; break; }
                        case "Температура МК": { dataGridView_SetPoint = dataGridView_SetPoint_Temperature; break; }
                    }
                    // The number of headers in SetPointHeader decides how many cells a row has.
                    // The row code below writes six cells into each setpoint grid (name, value and
                    // four limits) and three into the summary grid, so each header list must
                    // supply at least that many entries, or the cell index throws
                    // ArgumentOutOfRangeException.
                    dataGridView_SetPoint.Columns.Clear();
                    foreach (string Header in SetPointHeader[DataGridViewTabPageHeader])
                    {
                        dataGridView_SetPoint.Columns.Add("Column" + dataGridView_SetPoint.ColumnCount.ToString(), Header);
                        dataGridView_SetPoint.Columns[dataGridView_SetPoint.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        dataGridView_SetPoint.Columns[dataGridView_SetPoint.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                        dataGridView_SetPoint.Columns[dataGridView_SetPoint.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }
                    // Rows are emptied after the columns are rebuilt. For "Общие" this empties the
                    // summary grid, whose row index is later used to look up the matching entry in
                    // SetPointDataList.
                    dataGridView_SetPoint.Rows.Clear();
                    // The local refers to the same grid object as the field, so this write-back
                    // stores the reference the field already holds. The columns added above are
                    // therefore already on the grid shown in the tab.
                    switch (DataGridViewTabPageHeader)
                    {
                        case "Общие": { dataGridView_SetPoint_All = dataGridView_SetPoint; break; }
                        case "Симметрия": { dataGridView_SetPoint_Symmetry = dataGridView_SetPoint; break; }
                        case "Профиль": { dataGridView_SetPoint_Profile = dataGridView_SetPoint; break; }
                        case "Турбулентность": { dataGridView_SetPoint_Turbulence = dataGridView_SetPoint; break; }
                        case "Скор.звука": { dataGridView_SetPoint_Sound = dataGridView_SetPoint; break; }
                        case "Скор.газа": { dataGridView_SetPoint_Gas = dataGridView_SetPoint; break; }
                        case "Вх.напряжение": { dataGridView_SetPoint_Voltage = dataGridView_SetPoint; break; }
                        case "Батарея": { dataGridView_SetPoint_Battary = dataGridView_SetPoint; break; }
                        case "Сигнал/Шум": { dataGridView_SetPoint_SignalNoise = dataGridView_SetPoint; break; }
                        case "Температура МК": { dataGridView_SetPoint_Temperature = dataGridView_SetPoint; break; }
                    }
                }


                // Both lists are emptied here and then receive one entry per record, in
                // ReferenceCurrent order. The summary-grid lookups below depend on this one-to-one
                // match with the grid rows.
                Report_Info.Clear();
                SetPointDataList.Clear();

                dataGridView_NS.Rows.Clear();
                // i_r counts reference records and i_c counts current records. In this pass each
                // counter is raised before its record's name is built, so the first reference
                // record is named "Эталон 1" and the first current record "Текущий 1". The same
                // names appear in the fault grid, the setpoint grids, the summary grid and the
                // report.
                int i_r, i_c;
                i_r = 0;
                i_c = 0;
                long CodeNS_Diag;
                double V_flow_Diag;
                // The fault mask and the flow speed are read once per record and reused for the
                // report entry, the fault-grid row and the class number.
                foreach (DiagDB diag in ReferenceCurrent)
                {
                    CodeNS_Diag = (long)diag.ReadValue("Код НС", DiagDB_Field_Type.Long);
                    V_flow_Diag = (double)diag.ReadValue("Скорость потока", DiagDB_Field_Type.Double);


                    // Any record whose GetTypeRorC result is not "Reference" counts as a current
                    // record. The type is worked out again at every name and color below, so all
                    // of those places must use the same "Reference" test to stay consistent with
                    // these counters.
                    if (GetTypeRorC(diag.GetDBType()) == "Reference") { i_r++; } else { i_c++; }
                    // A new report_info is appended and then filled through Report_Info[Count -
                    // 1], which is the entry just added.
                    Report_Info.Add(new report_info());
                    Report_Info[Report_Info.Count - 1].ReportName = "СРАВНИТЕЛЬНЫЙ ОТЧЕТ";
                    Report_Info[Report_Info.Count - 1].DeviceName = (string)diag.ReadValue("Прибор", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].VersionMN = (string)diag.ReadValue("Модель", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].VersionMZ = (string)diag.ReadValue("Версия МЗЧ", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].CRC = (string)diag.ReadValue("Контрольная сумма", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].VersionHW = (string)diag.ReadValue("Версия аппаратной части", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].ZNumber = (string)diag.ReadValue("Заводской номер", DiagDB_Field_Type.String);
                    // Date and Time hold the local clock at the moment the comparison is built.
                    // The record's own timestamp goes into DateTime a few steps further down.
                    Report_Info[Report_Info.Count - 1].Date = DateTime.Now.ToString("dd-MM-yyyy");
                    Report_Info[Report_Info.Count - 1].Time = DateTime.Now.ToString("HH:mm:ss");
                    // The ray count is unboxed as long and stored in the report entry as text.
                    Report_Info[Report_Info.Count - 1].RayQuantity = ((long)diag.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long)).ToString();
                    // Reference records are named "Эталон" and current records "Текущий", followed
                    // by their counter, which was already raised for this record.
                    Report_Info[Report_Info.Count - 1].Name = GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString();
                    // The class number comes from the record's flow speed through GetClassNumber.
                    // The same call, on the same speed, gives the X position of this record's bar
                    // in every chart below.
                    Report_Info[Report_Info.Count - 1].Class = GetClassNumber(V_flow_Diag).ToString();
                    Report_Info[Report_Info.Count - 1].DateTime = diag.ReadValue("Дата/время (файл диагностики)", DiagDB_Field_Type.DateTime).ToString();

                    // i is a byte index into the entry's NS array. It moves forward once per
                    // CodeNS key, in the same order as the fault-grid columns, so NS[k] matches
                    // column k+2.
                    byte i;
                    i = 0;
                    foreach (uint Code in CodeNS.Keys.ToList())
                    {
                        // A key counts as present only when every bit set in the key is also set
                        // in the record's mask. For example, with mask 0b0110, key 0b0010 gives
                        // "■", while key 0b0011 gives a blank because bit 0 is missing.
                        long z = (long)Code;
                        Report_Info[Report_Info.Count - 1].NS[i++] = (CodeNS_Diag & z) == z ? "■" : " ";
                    }

                    {
                        // i_cell starts at 1 because column 0, the state, can only be written
                        // after all codes have been checked.
                        int i_cell;
                        i_cell = 1;

                        // Each cell is styled by making it the CurrentCell and setting
                        // CurrentCell.Style. Doing so moves the grid's current cell, and
                        // ClearSelection then removes the selection that this leaves behind.
                        dataGridView_NS.Rows.Add();
                        dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[i_cell].Value = GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString();
                        dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[i_cell++];
                        // Reference names are shown in blue and current names in green, the same
                        // coloring used in the setpoint grids and the summary grid.
                        dataGridView_NS.CurrentCell.Style.ForeColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                        dataGridView_NS.ClearSelection();

                        // The row starts as "[ V ]" on green and can only be raised by the
                        // position checks below.
                        string State;
                        State = "[ V ]";
                        int n;
                        // n is the 1-based position of the key in enumeration order, not the key
                        // value. The severity ranges below depend on this position, so reordering
                        // CodeNS changes which codes raise an alarm and which raise a warning.
                        n = 1;
                        Color CellColor = Color.Green;
                        foreach (uint Code in CodeNS.Keys.ToList())
                        {
                            long z = (long)Code;
                            if ((CodeNS_Diag & z) == z)
                            {
                                dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[i_cell].Value = "■";
                                dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[i_cell++];
                                dataGridView_NS.ClearSelection();
                                // A set code at position 5–10 or 12–13 turns the row into "[ X ]"
                                // on red, overriding any earlier warning. A set code at position
                                // 1–4, 11 or 14–19 turns it into "[ ! ]" on yellow, but only while
                                // the row is still "[ V ]", so a warning never lowers an alarm.
                                // For example, set codes at positions 2 and 7 give "[ ! ]" at n=2
                                // and then "[ X ]" at n=7. A set code at position 20 or beyond is
                                // marked but leaves the state unchanged.
                                if ((n > 4 && n < 11) || (n > 11 && n < 14)) { State = "[ X ]"; CellColor = Color.Red; }
                                if (State == "[ V ]" && ((n > 0 && n < 5) || (n == 11) || (n > 13 && n < 20))) { State = "[ ! ]"; CellColor = Color.Yellow; }
                            }
                            else
                            {
                                // A code that is not set still gets a single-space value and still
                                // advances i_cell, so later marks stay under their own headers.
                                dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[i_cell].Value = " ";
                                dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[i_cell++];
                                dataGridView_NS.ClearSelection();
                            }
                            n++;
                        }
                        // The final state is copied into the report entry so that the report and
                        // the grid show the same tag.
                        Report_Info[Report_Info.Count - 1].State = State;
                        dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[0].Value = State;
                        dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[0];
                        dataGridView_NS.CurrentCell.Style.ForeColor = Color.Black;
                        dataGridView_NS.CurrentCell.Style.BackColor = CellColor;
                        dataGridView_NS.ClearSelection();
                        // After each row the current cell is sent back to the first cell of the
                        // grid. The guard is needed because setting CurrentCell requires an
                        // existing cell.
                        if (dataGridView_NS.RowCount > 0 && dataGridView_NS.ColumnCount > 0) { dataGridView_NS.CurrentCell = dataGridView_NS.Rows[0].Cells[0]; }

                        {
                            // One SetPointData is added per record. Its Name matches the
                            // fault-grid name, since i_r and i_c are not changed in between.
                            SetPointDataList.Add(new SetPointData());
                            SetPointDataList[SetPointDataList.Count - 1].Name = GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString();

                            // SetPointDataStates collects the nine per-setpoint tags in
                            // SetPointNames order. The overall state of the record is decided from
                            // them after the loop.
                            string[] SetPointDataStates = new string[9];

                            // Reassigning DataGridViewTabPageHeaders replaces the short tab labels
                            // with the long ones. These long labels are used in the field names
                            // "Уставки: {label}" and in the summary text. Position k in this
                            // array, SetPointNames[k] and SetPointDataStates[k] all refer to the
                            // same setpoint.
                            DataGridViewTabPageHeaders = new string[] { "Симметрия", "Профиль", "Турбулентность", "Скорость звука", "Скорость газа", "Входное напряжение", "Заряд батареи", "Сигнал/Шум", "Температура МК" };
                            SetPointName[] SetPointNames = new SetPointName[] { SetPointName.Symmetry, SetPointName.Profile, SetPointName.Turbulence, SetPointName.Sound, SetPointName.FlowSpeed, SetPointName.Voltage, SetPointName.Battery, SetPointName.SignalNoise, SetPointName.DeviceT };
                            int Index;
                            Index = 0;
                            foreach (string DataGridViewTabPageHeader in DataGridViewTabPageHeaders)
                            {
                                // Each setpoint has five stored doubles: the measured value and
                                // the limits MinY, MinG, MaxG and MaxY. They are passed to the
                                // SetPoint constructor in that order.
                                double SetPointValue = (double)diag.ReadValue(string.Format("Уставки: {0}", DataGridViewTabPageHeader), DiagDB_Field_Type.Double);
                                double SetPointMinY = (double)diag.ReadValue(string.Format("Уставки: {0} - MinY", DataGridViewTabPageHeader), DiagDB_Field_Type.Double);
                                double SetPointMinG = (double)diag.ReadValue(string.Format("Уставки: {0} - MinG", DataGridViewTabPageHeader), DiagDB_Field_Type.Double);
                                double SetPointMaxG = (double)diag.ReadValue(string.Format("Уставки: {0} - MaxG", DataGridViewTabPageHeader), DiagDB_Field_Type.Double);
                                double SetPointMaxY = (double)diag.ReadValue(string.Format("Уставки: {0} - MaxY", DataGridViewTabPageHeader), DiagDB_Field_Type.Double);

                                // The first three setpoints (symmetry, profile and turbulence) are
                                // stored as ratios. Here they become percent deviation from 1; for
                                // example, 1.025 becomes 2.5 and 0.97 becomes −3. A NaN value
                                // stays NaN and is shown as "нет". The chart blocks below shift
                                // their own limits for these three in the same way.
                                if (Index < 3)
                                {
                                    SetPointValue = (SetPointValue - 1.00) * 100.00;
                                    SetPointMinY = (SetPointMinY - 1.00) * 100.00;
                                    SetPointMinG = (SetPointMinG - 1.00) * 100.00;
                                    SetPointMaxG = (SetPointMaxG - 1.00) * 100.00;
                                    SetPointMaxY = (SetPointMaxY - 1.00) * 100.00;
                                }

                                // The tag follows from the color returned by GetColorBySetPoint:
                                // the normal color gives "[V]", the alarm color "[X]", the warning
                                // color "[!]", and any other color keeps "[-]". Every tag is
                                // exactly three characters long, which the summary text relies on
                                // when it reads the last three characters of a value string.
                                SetPoint SetPoint = new SetPoint(SetPointNames[Index], SetPointValue, SetPointMinY, SetPointMinG, SetPointMaxG, SetPointMaxY);
                                Color SetPointColor = GetColorBySetPoint(SetPoint);
                                string SetPointState = "[-]";
                                if (SetPointColor == S_Color_Normal) { SetPointState = "[V]"; }
                                if (SetPointColor == S_Color_Alarm) { SetPointState = "[X]"; }
                                if (SetPointColor == S_Color_Warning) { SetPointState = "[!]"; }
                                SetPointDataStates[Index] = SetPointState;

                                // Each stored text is the value with three decimals in the current
                                // culture, or "нет" for NaN, followed by a space and the tag. For
                                // example, 2.5 with tag [!] gives "2.500 [!]" in a culture that
                                // uses a period as the decimal separator.
                                if (SetPointNames[Index] == SetPointName.Symmetry) { SetPointDataList[SetPointDataList.Count - 1].SymmetryValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                if (SetPointNames[Index] == SetPointName.Profile) { SetPointDataList[SetPointDataList.Count - 1].ProfileValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                if (SetPointNames[Index] == SetPointName.Turbulence) { SetPointDataList[SetPointDataList.Count - 1].TurbulenceValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                if (SetPointNames[Index] == SetPointName.Sound) { SetPointDataList[SetPointDataList.Count - 1].SoundValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                if (SetPointNames[Index] == SetPointName.FlowSpeed) { SetPointDataList[SetPointDataList.Count - 1].GasValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                if (SetPointNames[Index] == SetPointName.Voltage) { SetPointDataList[SetPointDataList.Count - 1].VoltageValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                if (SetPointNames[Index] == SetPointName.Battery) { SetPointDataList[SetPointDataList.Count - 1].BatteryValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                if (SetPointNames[Index] == SetPointName.SignalNoise) { SetPointDataList[SetPointDataList.Count - 1].SignalNoiseValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }
                                // Index is raised inside this last condition, which is evaluated
                                // on every pass whatever the setpoint, so it advances exactly once
                                // per header. If these checks are rearranged, one increment per
                                // pass must remain, or names, tags and headers fall out of step.
                                if (SetPointNames[Index++] == SetPointName.DeviceT) { SetPointDataList[SetPointDataList.Count - 1].TemperatureValue = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState; }

                                // The grid is picked here by the long label, for example "Скорость
                                // звука", while the column setup used the short one, "Скор.звука".
                                // Both labels map to the same form field.
                                DataGridView dataGridView_SetPoint = new DataGridView();
                                switch (DataGridViewTabPageHeader)
                                {
                                    case "Симметрия": { dataGridView_SetPoint = dataGridView_SetPoint_Symmetry; break; }
                                    case "Профиль": { dataGridView_SetPoint = dataGridView_SetPoint_Profile; break; }
                                    case "Турбулентность": { dataGridView_SetPoint = dataGridView_SetPoint_Turbulence; break; }
                                    case "Скорость звука": { dataGridView_SetPoint = dataGridView_SetPoint_Sound; break; }
                                    case "Скорость газа": { dataGridView_SetPoint = dataGridView_SetPoint_Gas; break; }
                                    case "Входное напряжение": { dataGridView_SetPoint = dataGridView_SetPoint_Voltage; break; }
                                    case "Заряд батареи": { dataGridView_SetPoint = dataGridView_SetPoint_Battary; break; }
                                    case "Сигнал/Шум": { dataGridView_SetPoint = dataGridView_SetPoint_SignalNoise; break; }
                                    case "Температура МК": { dataGridView_SetPoint = dataGridView_SetPoint_Temperature; break; }
                                }
                                // Row layout: cell 0 holds the colored name, and cell 1 holds the
                                // value and tag on the state color. Cells 2 to 5 hold MinY, MinG,
                                // MaxG and MaxY; for the first three setpoints these limits are
                                // already in percent.
                                i_cell = 0;

                                dataGridView_SetPoint.Rows.Add();
                                dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell].Value = GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString();
                                dataGridView_SetPoint.CurrentCell = dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell++];
                                dataGridView_SetPoint.CurrentCell.Style.ForeColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                                dataGridView_SetPoint.ClearSelection();

                                dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell].Value = (double.IsNaN(SetPointValue) ? "нет" : SetPointValue.ToString("F3")) + " " + SetPointState;
                                dataGridView_SetPoint.CurrentCell = dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell++];
                                dataGridView_SetPoint.CurrentCell.Style.BackColor = SetPointColor;
                                dataGridView_SetPoint.CurrentCell.Style.ForeColor = Color.Black;
                                dataGridView_SetPoint.ClearSelection();
                                // The limits use default number formatting rather than three
                                // decimals, and NaN shows as "нет".
                                dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell++].Value = double.IsNaN(SetPointMinY) ? "нет" : SetPointMinY.ToString();
                                dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell++].Value = double.IsNaN(SetPointMinG) ? "нет" : SetPointMinG.ToString();
                                dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell++].Value = double.IsNaN(SetPointMaxG) ? "нет" : SetPointMaxG.ToString();
                                dataGridView_SetPoint.Rows[dataGridView_SetPoint.RowCount - 1].Cells[i_cell++].Value = double.IsNaN(SetPointMaxY) ? "нет" : SetPointMaxY.ToString();

                                switch (DataGridViewTabPageHeader)
                                {
                                    case "Симметрия": { dataGridView_SetPoint_Symmetry = dataGridView_SetPoint; break; }
                                    case "Профиль": { dataGridView_SetPoint_Profile = dataGridView_SetPoint; break; }
                                    case "Турбулентность": { dataGridView_SetPoint_Turbulence = dataGridView_SetPoint; break; }
                                    case "Скорость звука": { dataGridView_SetPoint_Sound = dataGridView_SetPoint; break; }
                                    case "Скорость газа": { dataGridView_SetPoint_Gas = dataGridView_SetPoint; break; }
                                    case "Входное напряжение": { dataGridView_SetPoint_Voltage = dataGridView_SetPoint; break; }
                                    case "Заряд батареи": { dataGridView_SetPoint_Battary = dataGridView_SetPoint; break; }
                                    case "Сигнал/Шум": { dataGridView_SetPoint_SignalNoise = dataGridView_SetPoint; break; }
                                    case "Температура МК": { dataGridView_SetPoint_Temperature = dataGridView_SetPoint; break; }
                                }
                            }

                            // The overall state starts as "[V]". Any "[!]" raises it to "[!]", and
                            // any "[X]" then raises it to "[X]". The two separate passes let an
                            // alarm outrank a warning wherever it sits, and "[-]" tags leave the
                            // state unchanged. For example, tags [V], [!], [-], [X] give "[!]"
                            // after the first pass and "[X]" after the second.
                            SetPointDataList[SetPointDataList.Count - 1].State = "[V]";
                            foreach (string SetPointDataState in SetPointDataStates)
                            {
                                if (SetPointDataState == "[!]") { SetPointDataList[SetPointDataList.Count - 1].State = "[!]"; }
                            }
                            foreach (string SetPointDataState in SetPointDataStates)
                            {
                                if (SetPointDataState == "[X]") { SetPointDataList[SetPointDataList.Count - 1].State = "[X]"; }
                            }

                            i_cell = 0;

                            // SetPointDataList is looked up with the summary grid's RowCount - 1.
                            // This works because both were emptied at the start and each gets one
                            // row or entry per record. If they drifted apart, a row would show
                            // another record's state.
                            dataGridView_SetPoint_All.Rows.Add();
                            dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[i_cell].Value = SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State;
                            dataGridView_SetPoint_All.CurrentCell = dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[i_cell++];
                            switch (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State)
                            {
                                case "[!]": { dataGridView_SetPoint_All.CurrentCell.Style.BackColor = Color.Yellow; break; }
                                case "[X]": { dataGridView_SetPoint_All.CurrentCell.Style.BackColor = Color.Red; break; }
                                default: { dataGridView_SetPoint_All.CurrentCell.Style.BackColor = Color.Green; break; }
                            }
                            dataGridView_SetPoint_All.ClearSelection();
                            // Widths are set again for every record: 70 and 100 for the first two
                            // columns, and the grid width minus 200 for the text column.
                            dataGridView_SetPoint_All.Columns[0].Width = 70;

                            dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[i_cell].Value = GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString();
                            dataGridView_SetPoint_All.CurrentCell = dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[i_cell++];
                            dataGridView_SetPoint_All.CurrentCell.Style.ForeColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                            dataGridView_SetPoint_All.ClearSelection();
                            dataGridView_SetPoint_All.Columns[1].Width = 100;

                            // The summary text lists only the setpoints at the same level as the
                            // overall state. Under "[X]" only alarmed setpoints are named, and
                            // warnings present in the same record are left out.
                            switch (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State)
                            {
                                case "[!]":
                                    {
                                        string[] Arr = new string[9];
                                        // Each value string ends with its three-character tag, so
                                        // Substring(Length - 3, 3) extracts it. A matching
                                        // setpoint adds its long label followed by ", ".
                                        Arr[0] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[0] + ", " : "";
                                        Arr[1] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[1] + ", " : "";
                                        Arr[2] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[2] + ", " : "";
                                        Arr[3] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[3] + ", " : "";
                                        Arr[4] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[4] + ", " : "";
                                        Arr[5] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[5] + ", " : "";
                                        Arr[6] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[6] + ", " : "";
                                        Arr[7] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[7] + ", " : "";
                                        Arr[8] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Length - 3, 3) == "[!]") ? DataGridViewTabPageHeaders[8] + ", " : "";
                                        string Temp = string.Concat(Arr);
                                        // The trailing separator is removed when the
                                        // second-to-last character is a comma. For example,
                                        // "Профиль, Сигнал/Шум, " becomes "Профиль, Сигнал/Шум".
                                        // An empty Temp stays empty.
                                        dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[i_cell++].Value = Temp.Length > 1 && Temp.Substring(Temp.Length - 2, 1) == "," ? Temp.Substring(0, Temp.Length - 2) : Temp;
                                        break;
                                    }
                                case "[X]":
                                    {
                                        string[] Arr = new string[9];
                                        Arr[0] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[0] + ", " : "";
                                        Arr[1] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[1] + ", " : "";
                                        Arr[2] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[2] + ", " : "";
                                        Arr[3] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[3] + ", " : "";
                                        Arr[4] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[4] + ", " : "";
                                        Arr[5] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[5] + ", " : "";
                                        Arr[6] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[6] + ", " : "";
                                        Arr[7] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[7] + ", " : "";
                                        Arr[8] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Length - 3, 3) == "[X]") ? DataGridViewTabPageHeaders[8] + ", " : "";
                                        string Temp = string.Concat(Arr);
                                        dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[i_cell++].Value = Temp.Length > 1 && Temp.Substring(Temp.Length - 2, 1) == "," ? Temp.Substring(0, Temp.Length - 2) : Temp;
                                        break;
                                    }
                                // The default branch covers "[V]", the only other value the
                                // overall state can take, and shows "Все в норме".
                                default: { dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[i_cell++].Value = "Все в норме"; break; }
                            }
                            dataGridView_SetPoint_All.Columns[2].Width = dataGridView_SetPoint_All.Width - 200;
                        }
                    }
                }
                
                // Once all records are in, each grid's current cell is moved to its first cell.
                // The guards skip grids without rows or columns, where setting CurrentCell would
                // throw.
                if (dataGridView_SetPoint_All.RowCount > 0 && dataGridView_SetPoint_All.ColumnCount > 0) { dataGridView_SetPoint_All.CurrentCell = dataGridView_SetPoint_All.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Symmetry.RowCount > 0 && dataGridView_SetPoint_Symmetry.ColumnCount > 0) { dataGridView_SetPoint_Symmetry.CurrentCell = dataGridView_SetPoint_Symmetry.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Profile.RowCount > 0 && dataGridView_SetPoint_Profile.ColumnCount > 0) { dataGridView_SetPoint_Profile.CurrentCell = dataGridView_SetPoint_Profile.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Turbulence.RowCount > 0 && dataGridView_SetPoint_Turbulence.ColumnCount > 0) { dataGridView_SetPoint_Turbulence.CurrentCell = dataGridView_SetPoint_Turbulence.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Sound.RowCount > 0 && dataGridView_SetPoint_Sound.ColumnCount > 0) { dataGridView_SetPoint_Sound.CurrentCell = dataGridView_SetPoint_Sound.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Gas.RowCount > 0 && dataGridView_SetPoint_Gas.ColumnCount > 0) { dataGridView_SetPoint_Gas.CurrentCell = dataGridView_SetPoint_Gas.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Voltage.RowCount > 0 && dataGridView_SetPoint_Voltage.ColumnCount > 0) { dataGridView_SetPoint_Voltage.CurrentCell = dataGridView_SetPoint_Voltage.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Battary.RowCount > 0 && dataGridView_SetPoint_Battary.ColumnCount > 0) { dataGridView_SetPoint_Battary.CurrentCell = dataGridView_SetPoint_Battary.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_SignalNoise.RowCount > 0 && dataGridView_SetPoint_SignalNoise.ColumnCount > 0) { dataGridView_SetPoint_SignalNoise.CurrentCell = dataGridView_SetPoint_SignalNoise.Rows[0].Cells[0]; }
                if (dataGridView_SetPoint_Temperature.RowCount > 0 && dataGridView_SetPoint_Temperature.ColumnCount > 0) { dataGridView_SetPoint_Temperature.CurrentCell = dataGridView_SetPoint_Temperature.Rows[0].Cells[0]; }

                {
                    // The header text is kept in Header_Chart1 and also shown on the chart's group
                    // box. The chart's series are rebuilt from scratch on every refresh.
                    Header_Chart1 = " Отклонение от скорости звука, [%] ";
                    groupBox_Chart1.Text = Header_Chart1;
                    chart1.Series.Clear();
                    // The counters restart at 1 and, unlike in the grid pass, are raised after the
                    // name is built (i_r++ inside the Chart1.Add call). This gives the same
                    // "Эталон 1", "Текущий 1" numbering as the grids.
                    i_r = 1;
                    i_c = 1;

                    double V_sound;
                    double V_abs_max, K_sound;
                    long RayQuantity;
                    int V_index;
                    // Chart1 receives one chart_data per record, alongside the chart1 control.
                    // Each entry holds the bar value and the axis and strip settings in force when
                    // that record was drawn.
                    Chart1.Clear();
                    foreach (DiagDB diag in ReferenceCurrent)
                    {
                        RayQuantity = (long)diag.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                        V_flow_Diag = (double)diag.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                        // The sound-speed alarm criterion is kept on a fraction scale; the code
                        // multiplies it by 100 to place the strip lines on the percent scale of
                        // the bar.
                        double SetPointSound = (double)diag.ReadValue("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double);
                        double SetPointSoundW = (double)diag.ReadValue("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double);

                        // Arr holds the filtered sound speed of each ray. With zero rays, Average
                        // throws InvalidOperationException for the empty sequence, which ends the
                        // rebuild.
                        double[] Arr = new double[RayQuantity];
                        for (int i = 0; i < RayQuantity; i++) { Arr[i] = (double)diag.ReadValue("Скорость звука фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double); }
                        // ось Y
                        V_sound = Arr.Average();
                        // After the mean is subtracted, Arr holds each ray's deviation. Max over
                        // absolute values finds the size of the largest deviation, and the two
                        // IndexOf calls find it whether it is positive or negative. For example,
                        // rays 400, 400, 394 give mean 398 and deviations 2, 2, −4. The largest
                        // size is 4, IndexOf(4) is −1, IndexOf(−4) is 2, so the bar is −4·100/398
                        // ≈ −1.005%.
                        for (int i = 0; i < Arr.Length; i++) { Arr[i] -= V_sound; }
                        V_abs_max = Arr.Max(select => System.Math.Abs(select));
                        V_index = Array.IndexOf(Arr, V_abs_max);
                        if (V_index == -1) { V_index = Array.IndexOf(Arr, V_abs_max * (-1.0)); }

                        // Series names must be unique within a chart, otherwise the Add call
                        // throws; the per-type counters give every record a distinct name. Each
                        // record gets its own column series.
                        chart1.Series.Add(GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString());
                        chart1.Series[chart1.Series.Count - 1].ChartType = SeriesChartType.Column;
                        chart1.Series[chart1.Series.Count - 1].Color = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.LightBlue : Color.LightGreen;
                        chart1.Series[chart1.Series.Count - 1].IsVisibleInLegend = false;
                        chart1.Series[chart1.Series.Count - 1].BorderColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                        // Only the first reference series and the first current series appear in
                        // the legend, labelled "Эталон" and "Текущий". The legend therefore has at
                        // most two entries however many records there are. Reference bars are also
                        // hatched.
                        if (GetTypeRorC(diag.GetDBType()) == "Reference")
                        {
                            if (i_r == 1)
                            {
                                chart1.Series[chart1.Series.Count - 1].IsVisibleInLegend = true;
                                chart1.Series[chart1.Series.Count - 1].LegendText = "Эталон";
                            }
                            chart1.Series[chart1.Series.Count - 1].BackHatchStyle = ChartHatchStyle.DarkUpwardDiagonal;
                        }
                        else
                        {
                            if (i_c == 1)
                            {
                                chart1.Series[chart1.Series.Count - 1].IsVisibleInLegend = true;
                                chart1.Series[chart1.Series.Count - 1].LegendText = "Текущий";
                            }
                        }
                        // All series share one chart area, so the strip lines and axis limits are
                        // cleared and set again for each record. What is drawn follows the last
                        // record's criterion, while each chart_data keeps the values that applied
                        // at its own record.
                        chart1.ChartAreas[0].AxisY.StripLines.Clear();
                        chart1.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        // The red lines sit at ±100·SetPointSound, and the axis extends 20% beyond
                        // them, rounded to one decimal. For example, 0.01 gives lines at −1 and 1
                        // and an axis from −1.2 to 1.2. The tick interval is fixed at 4.
                        chart1.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = -100.0 * SetPointSound;
                        chart1.ChartAreas[0].AxisY.StripLines[0].StripWidth = 0.5;
                        chart1.ChartAreas[0].AxisY.StripLines[0].BackColor = Color.Red;
                        chart1.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        chart1.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = 100.0 * SetPointSound;
                        chart1.ChartAreas[0].AxisY.StripLines[1].StripWidth = 0.5;
                        chart1.ChartAreas[0].AxisY.StripLines[1].BackColor = Color.Red;
                        chart1.ChartAreas[0].AxisY.Maximum = System.Math.Round(100.0 * SetPointSound + 100.0 * SetPointSound * 0.2, 1);
                        chart1.ChartAreas[0].AxisY.Minimum = System.Math.Round(-100.0 * SetPointSound + -100.0 * SetPointSound * 0.2, 1);
                        chart1.ChartAreas[0].AxisY.Interval = 4;
                        // The X axis runs from 0 to 6 in steps of 1 for class numbers. All five
                        // charts use the same X axis settings.
                        chart1.ChartAreas[0].AxisX.Minimum = 0;
                        chart1.ChartAreas[0].AxisX.Maximum = 6;
                        chart1.ChartAreas[0].AxisX.Interval = 1;
                        chart1.ChartAreas[0].AxisX.Title = "Класс";

                        chart1.Series[chart1.Series.Count - 1].Points.Clear();
                        K_sound = 0.0;
                        // The bar is the signed largest deviation as a percent of the mean. When
                        // no index was found or the mean is zero, a bar of 0 is added at the
                        // record's class instead.
                        if (V_index > -1 && V_sound != 0.0)
                        {
                            K_sound = Arr[V_index] * 100.0 / V_sound;
                            chart1.Series[chart1.Series.Count - 1].Points.AddXY(GetClassNumber(V_flow_Diag), K_sound);
                        }
                        else { chart1.Series[chart1.Series.Count - 1].Points.AddXY(GetClassNumber(V_flow_Diag), K_sound); }
                        // chart_data receives, in this order: the class, the value, the name, the
                        // axis maximum, minimum and interval, the offset of StripLines[1] (the
                        // upper line), the offset of StripLines[0] (the lower line), and the strip
                        // width.
                        Chart1.Add(new chart_data(GetClassNumber(V_flow_Diag), K_sound, GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r++.ToString() : "Текущий " + i_c++.ToString(), chart1.ChartAreas[0].AxisY.Maximum, chart1.ChartAreas[0].AxisY.Minimum, chart1.ChartAreas[0].AxisY.Interval, chart1.ChartAreas[0].AxisY.StripLines[1].IntervalOffset, chart1.ChartAreas[0].AxisY.StripLines[0].IntervalOffset, chart1.ChartAreas[0].AxisY.StripLines[0].StripWidth));
                    }
                }

                {
                    // The second chart shows the mean signal-to-noise ratio of each record in
                    // decibels.
                    Header_Chart2 = " Сигнал/Шум, [Дб] ";
                    groupBox_Chart2.Text = Header_Chart2;
                    chart2.Series.Clear();
                    i_r = 1;
                    i_c = 1;

                    int RayQuantity;
                    Chart2.Clear();
                    foreach (DiagDB diag in ReferenceCurrent)
                    {
                        // Here the ray count is unboxed as long and then narrowed to int for the
                        // array size.
                        RayQuantity = (int)(long)diag.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                        V_flow_Diag = (double)diag.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                        double SetPointSound = (double)diag.ReadValue("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double);
                        double SetPointSoundW = (double)diag.ReadValue("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double);

                        double[] Arr = new double[RayQuantity];
                        for (int i = 0; i < RayQuantity; i++) { Arr[i] = (double)diag.ReadValue("Сигнал/Шум луча " + i.ToString(), DiagDB_Field_Type.Double); }
                        // ось Y
                        double SN = Arr.Average();

                        chart2.Series.Add(GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString());
                        chart2.Series[chart2.Series.Count - 1].ChartType = SeriesChartType.Column;
                        chart2.Series[chart2.Series.Count - 1].Color = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.LightBlue : Color.LightGreen;
                        chart2.Series[chart2.Series.Count - 1].IsVisibleInLegend = false;
                        chart2.Series[chart2.Series.Count - 1].BorderColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                        if (GetTypeRorC(diag.GetDBType()) == "Reference")
                        {
                            if (i_r == 1)
                            {
                                chart2.Series[chart2.Series.Count - 1].IsVisibleInLegend = true;
                                chart2.Series[chart2.Series.Count - 1].LegendText = "Эталон";
                            }
                            chart2.Series[chart2.Series.Count - 1].BackHatchStyle = ChartHatchStyle.DarkUpwardDiagonal;
                        }
                        else
                        {
                            if (i_c == 1)
                            {
                                chart2.Series[chart2.Series.Count - 1].IsVisibleInLegend = true;
                                chart2.Series[chart2.Series.Count - 1].LegendText = "Текущий";
                            }
                        }
                        chart2.ChartAreas[0].AxisY.StripLines.Clear();
                        chart2.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        // A single red line is fixed at 14 dB, and the axis runs from 0 to 120 in
                        // steps of 20. None of these depend on the record's setpoints.
                        chart2.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = 14.0;
                        chart2.ChartAreas[0].AxisY.StripLines[0].StripWidth = 0.5;
                        chart2.ChartAreas[0].AxisY.StripLines[0].BackColor = Color.Red;
                        chart2.ChartAreas[0].AxisY.Maximum = 120.0;
                        chart2.ChartAreas[0].AxisY.Minimum = 0.0;
                        chart2.ChartAreas[0].AxisY.Interval = 20;
                        chart2.ChartAreas[0].AxisX.Minimum = 0;
                        chart2.ChartAreas[0].AxisX.Maximum = 6;
                        chart2.ChartAreas[0].AxisX.Interval = 1;
                        chart2.ChartAreas[0].AxisX.Title = "Класс";

                        chart2.Series[chart2.Series.Count - 1].Points.Clear();
                        // The decibel value is 20·log10 of the mean; for example, 1000 gives 60 dB
                        // and 5 gives about 14.0. Math.Log10 returns negative infinity for 0 and
                        // NaN for negative input. The value is rounded to one decimal for both the
                        // bar and the chart_data.
                        double SN_3 = 20.0 * System.Math.Log10(SN);
                        chart2.Series[chart2.Series.Count - 1].Points.AddXY(GetClassNumber(V_flow_Diag), System.Math.Round(SN_3, 1));
                        // This chart has only one strip line, so 0 is passed in the lower-offset
                        // position of chart_data.
                        Chart2.Add(new chart_data(GetClassNumber(V_flow_Diag), System.Math.Round(SN_3, 1), GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r++.ToString() : "Текущий " + i_c++.ToString(), chart2.ChartAreas[0].AxisY.Maximum, chart2.ChartAreas[0].AxisY.Minimum, chart2.ChartAreas[0].AxisY.Interval, chart2.ChartAreas[0].AxisY.StripLines[0].IntervalOffset, 0, chart2.ChartAreas[0].AxisY.StripLines[0].StripWidth));
                    }
                }

                {
                    // The third chart shows symmetry as percent deviation of a ray-group ratio
                    // from 1.
                    Header_Chart3 = " Отклонение от симметриии, [%] ";
                    groupBox_Chart3.Text = Header_Chart3;
                    chart3.Series.Clear();
                    i_r = 1;
                    i_c = 1;

                    long RayQuantity;
                    Chart3.Clear();
                    foreach (DiagDB diag in ReferenceCurrent)
                    {
                        RayQuantity = (long)diag.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                        V_flow_Diag = (double)diag.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                        double SetPointSound = (double)diag.ReadValue("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double);
                        double SetPointSoundW = (double)diag.ReadValue("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double);

                        double[] Arr = new double[RayQuantity];
                        // The filtered flow speed of each ray is read here; the profile and
                        // turbulence charts read the same fields.
                        for (int i = 0; i < RayQuantity; i++) { Arr[i] = (double)diag.ReadValue("Скорость потока фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double); }
                        // ось Y
                        double K_symmetry = 0.0;
                        // The ratio depends on the ray count. 2 rays give Arr[0]/Arr[1], 3 rays
                        // Arr[0]/Arr[2], 4 rays (0+1)/(2+3), 6 rays (1+2)/(3+4), and 8 rays
                        // (2+3)/(4+5). Any other count matches no case, and a zero denominator
                        // also gives 0. Both are plotted as −100% after the shift below.
                        switch (RayQuantity - 2)
                        {
                            case 0: { K_symmetry = Arr[1] != 0.0 ? Arr[0] / Arr[1] : 0.0; break; }
                            case 1: { K_symmetry = Arr[2] != 0.0 ? Arr[0] / Arr[2] : 0.0; break; }
                            case 2: { K_symmetry = Arr[2] + Arr[3] != 0.0 ? (Arr[0] + Arr[1]) / (Arr[2] + Arr[3]) : 0.0; break; }
                            case 4: { K_symmetry = Arr[3] + Arr[4] != 0.0 ? (Arr[1] + Arr[2]) / (Arr[3] + Arr[4]) : 0.0; break; }
                            case 6: { K_symmetry = Arr[4] + Arr[5] != 0.0 ? (Arr[2] + Arr[3]) / (Arr[4] + Arr[5]) : 0.0; break; }
                        }

                        chart3.Series.Add(GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString());
                        chart3.Series[chart3.Series.Count - 1].ChartType = SeriesChartType.Column;
                        chart3.Series[chart3.Series.Count - 1].Color = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.LightBlue : Color.LightGreen;
                        chart3.Series[chart3.Series.Count - 1].IsVisibleInLegend = false;
                        chart3.Series[chart3.Series.Count - 1].BorderColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                        if (GetTypeRorC(diag.GetDBType()) == "Reference")
                        {
                            if (i_r == 1)
                            {
                                chart3.Series[chart3.Series.Count - 1].IsVisibleInLegend = true;
                                chart3.Series[chart3.Series.Count - 1].LegendText = "Эталон";
                            }
                            chart3.Series[chart3.Series.Count - 1].BackHatchStyle = ChartHatchStyle.DarkUpwardDiagonal;
                        }
                        else
                        {
                            if (i_c == 1)
                            {
                                chart3.Series[chart3.Series.Count - 1].IsVisibleInLegend = true;
                                chart3.Series[chart3.Series.Count - 1].LegendText = "Текущий";
                            }
                        }
                        chart3.ChartAreas[0].AxisY.StripLines.Clear();
                        // The limits are stored as ratios, so 1 is subtracted and the result
                        // multiplied by 100, putting the lines in the same percent units as the
                        // bar. For example, MinY 0.95 and MaxY 1.05 give lines at −5 and 5, each 3
                        // units wide.
                        double SetPointSymmetryMinY = (double)diag.ReadValue(string.Format("Уставки: {0} - MinY", "Симметрия"), DiagDB_Field_Type.Double) - 1.000;
                        double SetPointSymmetryMaxY = (double)diag.ReadValue(string.Format("Уставки: {0} - MaxY", "Симметрия"), DiagDB_Field_Type.Double) - 1.000;
                        chart3.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        chart3.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = SetPointSymmetryMinY * 100;
                        chart3.ChartAreas[0].AxisY.StripLines[0].StripWidth = 3.0;
                        chart3.ChartAreas[0].AxisY.StripLines[0].BackColor = Color.Red;
                        chart3.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        chart3.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = SetPointSymmetryMaxY * 100;
                        chart3.ChartAreas[0].AxisY.StripLines[1].StripWidth = 3.0;
                        chart3.ChartAreas[0].AxisY.StripLines[1].BackColor = Color.Red;
                        // The axis is fixed at ±100 in steps of 50, whatever the record's limits
                        // are.
                        chart3.ChartAreas[0].AxisY.Minimum = -100.0;
                        chart3.ChartAreas[0].AxisY.Maximum = 100.0;
                        chart3.ChartAreas[0].AxisY.Interval = 50;
                        chart3.ChartAreas[0].AxisX.Minimum = 0;
                        chart3.ChartAreas[0].AxisX.Maximum = 6;
                        chart3.ChartAreas[0].AxisX.Interval = 1;
                        chart3.ChartAreas[0].AxisX.Title = "Класс";

                        chart3.Series[chart3.Series.Count - 1].Points.Clear();
                        // For example, 4 rays 10, 10.2, 9.8, 10.0 give 20.2/19.8 ≈ 1.0202, which
                        // is drawn as about 2.02%.
                        K_symmetry = (K_symmetry - 1.000) * 100;
                        chart3.Series[chart3.Series.Count - 1].Points.AddXY(GetClassNumber(V_flow_Diag), K_symmetry);
                        Chart3.Add(new chart_data(GetClassNumber(V_flow_Diag), K_symmetry, GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r++.ToString() : "Текущий " + i_c++.ToString(), chart3.ChartAreas[0].AxisY.Maximum, chart3.ChartAreas[0].AxisY.Minimum, chart3.ChartAreas[0].AxisY.Interval, chart3.ChartAreas[0].AxisY.StripLines[1].IntervalOffset, chart3.ChartAreas[0].AxisY.StripLines[0].IntervalOffset, chart3.ChartAreas[0].AxisY.StripLines[0].StripWidth));
                    }
                }

                {
                    // The fourth chart applies the same steps as the symmetry chart to the profile
                    // ratio and the profile limits.
                    Header_Chart4 = " Отклонение от профиля, [%] ";
                    groupBox_Chart4.Text = Header_Chart4;
                    chart4.Series.Clear();
                    i_r = 1;
                    i_c = 1;

                    long RayQuantity;
                    Chart4.Clear();
                    foreach (DiagDB diag in ReferenceCurrent)
                    {
                        RayQuantity = (long)diag.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                        V_flow_Diag = (double)diag.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                        double SetPointSound = (double)diag.ReadValue("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double);
                        double SetPointSoundW = (double)diag.ReadValue("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double);

                        double[] Arr = new double[RayQuantity];
                        for (int i = 0; i < RayQuantity; i++) { Arr[i] = (double)diag.ReadValue("Скорость потока фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double); }
                        // ось Y
                        double K_profile = 0.0;
                        // The 2- and 3-ray cases match the symmetry chart. 4 rays give
                        // (1+2)/(0+3), 6 rays (2+3)/(1+4), and 8 rays (3+4)/(2+5). Other counts
                        // and zero denominators leave 0, drawn as −100%.
                        switch (RayQuantity - 2)
                        {
                            case 0: { K_profile = Arr[1] != 0.0 ? Arr[0] / Arr[1] : 0.0; break; }
                            case 1: { K_profile = Arr[2] != 0.0 ? Arr[0] / Arr[2] : 0.0; break; }
                            case 2: { K_profile = Arr[0] + Arr[3] != 0.0 ? (Arr[1] + Arr[2]) / (Arr[0] + Arr[3]) : 0.0; break; }
                            case 4: { K_profile = Arr[1] + Arr[4] != 0.0 ? (Arr[2] + Arr[3]) / (Arr[1] + Arr[4]) : 0.0; break; }
                            case 6: { K_profile = Arr[5] + Arr[2] != 0.0 ? (Arr[3] + Arr[4]) / (Arr[5] + Arr[2]) : 0.0; break; }
                        }

                        chart4.Series.Add(GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString());
                        chart4.Series[chart4.Series.Count - 1].ChartType = SeriesChartType.Column;
                        chart4.Series[chart4.Series.Count - 1].Color = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.LightBlue : Color.LightGreen;
                        chart4.Series[chart4.Series.Count - 1].IsVisibleInLegend = false;
                        chart4.Series[chart4.Series.Count - 1].BorderColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                        if (GetTypeRorC(diag.GetDBType()) == "Reference")
                        {
                            if (i_r == 1)
                            {
                                chart4.Series[chart4.Series.Count - 1].IsVisibleInLegend = true;
                                chart4.Series[chart4.Series.Count - 1].LegendText = "Эталон";
                            }
                            chart4.Series[chart4.Series.Count - 1].BackHatchStyle = ChartHatchStyle.DarkUpwardDiagonal;
                        }
                        else
                        {
                            if (i_c == 1)
                            {
                                chart4.Series[chart4.Series.Count - 1].IsVisibleInLegend = true;
                                chart4.Series[chart4.Series.Count - 1].LegendText = "Текущий";
                            }
                        }
                        chart4.ChartAreas[0].AxisY.StripLines.Clear();
                        // The profile limits go through the same −1 and ×100 shift, so the lines
                        // match the percent scale of the bar.
                        double SetPointProfileMinY = (double)diag.ReadValue(string.Format("Уставки: {0} - MinY", "Профиль"), DiagDB_Field_Type.Double) - 1.000;
                        double SetPointProfileMaxY = (double)diag.ReadValue(string.Format("Уставки: {0} - MaxY", "Профиль"), DiagDB_Field_Type.Double) - 1.000;
                        chart4.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        chart4.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = SetPointProfileMinY * 100;
                        chart4.ChartAreas[0].AxisY.StripLines[0].StripWidth = 3.0;
                        chart4.ChartAreas[0].AxisY.StripLines[0].BackColor = Color.Red;
                        chart4.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        chart4.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = SetPointProfileMaxY * 100;
                        chart4.ChartAreas[0].AxisY.StripLines[1].StripWidth = 3.0;
                        chart4.ChartAreas[0].AxisY.StripLines[1].BackColor = Color.Red;
                        chart4.ChartAreas[0].AxisY.Minimum = -100.0;
                        chart4.ChartAreas[0].AxisY.Maximum = 100.0;
                        chart4.ChartAreas[0].AxisY.Interval = 50;
                        chart4.ChartAreas[0].AxisX.Minimum = 0;
                        chart4.ChartAreas[0].AxisX.Maximum = 6;
                        chart4.ChartAreas[0].AxisX.Interval = 1;
                        chart4.ChartAreas[0].AxisX.Title = "Класс";

                        chart4.Series[chart4.Series.Count - 1].Points.Clear();
                        // For example, 4 rays 9.5, 10.5, 10.5, 9.5 give 21/19 ≈ 1.105, which is
                        // drawn as about 10.5%.
                        K_profile = (K_profile - 1.000) * 100;
                        chart4.Series[chart4.Series.Count - 1].Points.AddXY(GetClassNumber(V_flow_Diag), K_profile);
                        Chart4.Add(new chart_data(GetClassNumber(V_flow_Diag), K_profile, GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r++.ToString() : "Текущий " + i_c++.ToString(), chart4.ChartAreas[0].AxisY.Maximum, chart4.ChartAreas[0].AxisY.Minimum, chart4.ChartAreas[0].AxisY.Interval, chart4.ChartAreas[0].AxisY.StripLines[1].IntervalOffset, chart4.ChartAreas[0].AxisY.StripLines[0].IntervalOffset, chart4.ChartAreas[0].AxisY.StripLines[0].StripWidth));
                    }
                }

                {
                    // The fifth chart applies the same steps to the turbulence ratio and the
                    // turbulence limits.
                    Header_Chart5 = " Отклонение от турбулентности, [%] ";
                    groupBox_Chart5.Text = Header_Chart5;
                    chart5.Series.Clear();
                    i_r = 1;
                    i_c = 1;

                    long RayQuantity;
                    Chart5.Clear();
                    foreach (DiagDB diag in ReferenceCurrent)
                    {
                        RayQuantity = (long)diag.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                        V_flow_Diag = (double)diag.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                        double SetPointSound = (double)diag.ReadValue("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double);
                        double SetPointSoundW = (double)diag.ReadValue("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double);

                        double[] Arr = new double[RayQuantity];
                        for (int i = 0; i < RayQuantity; i++) { Arr[i] = (double)diag.ReadValue("Скорость потока фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double); }
                        // ось Y
                        double K_turbulence = 0.0;
                        // The 2- and 3-ray cases match the other two charts. 4 rays give
                        // (0+2)/(1+3), 6 rays (1+3)/(2+4), and 8 rays (2+4)/(3+5). Other counts
                        // and zero denominators leave 0, drawn as −100%.
                        switch (RayQuantity - 2)
                        {
                            case 0: { K_turbulence = Arr[1] != 0.0 ? Arr[0] / Arr[1] : 0.0; break; }
                            case 1: { K_turbulence = Arr[2] != 0.0 ? Arr[0] / Arr[2] : 0.0; break; }
                            case 2: { K_turbulence = Arr[1] + Arr[3] != 0.0 ? (Arr[0] + Arr[2]) / (Arr[1] + Arr[3]) : 0.0; break; }
                            case 4: { K_turbulence = Arr[2] + Arr[4] != 0.0 ? (Arr[1] + Arr[3]) / (Arr[2] + Arr[4]) : 0.0; break; }
                            case 6: { K_turbulence = Arr[3] + Arr[5] != 0.0 ? (Arr[2] + Arr[4]) / (Arr[3] + Arr[5]) : 0.0; break; }
                        }

                        chart5.Series.Add(GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r.ToString() : "Текущий " + i_c.ToString());
                        chart5.Series[chart5.Series.Count - 1].ChartType = SeriesChartType.Column;
                        chart5.Series[chart5.Series.Count - 1].Color = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.LightBlue : Color.LightGreen;
                        chart5.Series[chart5.Series.Count - 1].IsVisibleInLegend = false;
                        chart5.Series[chart5.Series.Count - 1].BorderColor = GetTypeRorC(diag.GetDBType()) == "Reference" ? Color.Blue : Color.Green;
                        if (GetTypeRorC(diag.GetDBType()) == "Reference")
                        {
                            if (i_r == 1)
                            {
                                chart5.Series[chart5.Series.Count - 1].IsVisibleInLegend = true;
                                chart5.Series[chart5.Series.Count - 1].LegendText = "Эталон";
                            }
                            chart5.Series[chart5.Series.Count - 1].BackHatchStyle = ChartHatchStyle.DarkUpwardDiagonal;
                        }
                        else
                        {
                            if (i_c == 1)
                            {
                                chart5.Series[chart5.Series.Count - 1].IsVisibleInLegend = true;
                                chart5.Series[chart5.Series.Count - 1].LegendText = "Текущий";
                            }
                        }
                        chart5.ChartAreas[0].AxisY.StripLines.Clear();
                        // The turbulence limits are shifted by −1 and then multiplied by 100
                        // below, the same handling as the symmetry and profile limits.
                        double SetPointTurbulenceMinY = (double)diag.ReadValue(string.Format("Уставки: {0} - MinY", "Турбулентность"), DiagDB_Field_Type.Double) - 1.000;
                        double SetPointTurbulenceMaxY = (double)diag.ReadValue(string.Format("Уставки: {0} - MaxY", "Турбулентность"), DiagDB_Field_Type.Double) - 1.000;
                        chart5.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        chart5.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = SetPointTurbulenceMinY * 100;
                        chart5.ChartAreas[0].AxisY.StripLines[0].StripWidth = 3.0;
                        chart5.ChartAreas[0].AxisY.StripLines[0].BackColor = Color.Red;
                        chart5.ChartAreas[0].AxisY.StripLines.Add(new StripLine() { });
                        chart5.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = SetPointTurbulenceMaxY * 100;
                        chart5.ChartAreas[0].AxisY.StripLines[1].StripWidth = 3.0;
                        chart5.ChartAreas[0].AxisY.StripLines[1].BackColor = Color.Red;
                        chart5.ChartAreas[0].AxisY.Minimum = -100.0;
                        chart5.ChartAreas[0].AxisY.Maximum = 100.0;
                        chart5.ChartAreas[0].AxisY.Interval = 50;
                        chart5.ChartAreas[0].AxisX.Minimum = 0;
                        chart5.ChartAreas[0].AxisX.Maximum = 6;
                        chart5.ChartAreas[0].AxisX.Interval = 1;
                        chart5.ChartAreas[0].AxisX.Title = "Класс";

                        chart5.Series[chart5.Series.Count - 1].Points.Clear();
                        // For example, 4 rays 10.2, 9.8, 10.2, 9.8 give 20.4/19.6 ≈ 1.0408, which
                        // is drawn as about 4.08%.
                        K_turbulence = (K_turbulence - 1.000) * 100;
                        chart5.Series[chart5.Series.Count - 1].Points.AddXY(GetClassNumber(V_flow_Diag), K_turbulence);
                        // As in the other charts, the name's counter is raised only here, after
                        // the series for this record has been named.
                        Chart5.Add(new chart_data(GetClassNumber(V_flow_Diag), K_turbulence, GetTypeRorC(diag.GetDBType()) == "Reference" ? "Эталон " + i_r++.ToString() : "Текущий " + i_c++.ToString(), chart5.ChartAreas[0].AxisY.Maximum, chart5.ChartAreas[0].AxisY.Minimum, chart5.ChartAreas[0].AxisY.Interval, chart5.ChartAreas[0].AxisY.StripLines[1].IntervalOffset, chart5.ChartAreas[0].AxisY.StripLines[0].IntervalOffset, chart5.ChartAreas[0].AxisY.StripLines[0].StripWidth));
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    }
}
