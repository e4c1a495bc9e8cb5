/*
 * Fills the extended-diagnostics view from the records in ReferenceCurrent: a speed-class table,
 * an alarm-flag table, ten set-point tables, report rows and five per-ray charts. A first pass
 * over the records builds, for each record, one row in every grid together with one Report_Info
 * entry and one SetPointDataList entry. The RefN and RefC counters give each record the same label
 * in all of these. Five later passes read per-ray values into chart1 to chart5, and add one
 * chart_data entry per point to the Chart1 to Chart5 lists. These entries hold the point and the
 * axis settings used for it. Column layouts are rebuilt before any row is added because rows are
 * written by fixed cell index.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.UFG;
using System.Xml.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing.Printing;
using Microsoft.Reporting.WinForms;

namespace GALDELIX.Forms.Devices.UFG
{
    public partial class Diag_Std : Form
    {
        /// <summary>
        /// Rebuilds every extended-diagnostics table, the report rows and all five charts from the
        /// selected records in ReferenceCurrent. Any exception ends the fill at that point and is
        /// reported to the user, so tables and charts stay as filled up to then.
        /// </summary>
        private void RefreshExtendedData()
        {
            try
            {
                ReportFileName = "Расширенный отчет";

                // The class table keeps its existing columns and only its rows are rebuilt; each
                // row writes two values, so the grid must already have at least two columns.
                dataGridView_Class.Rows.Clear();

                double Speed;
                Int64 State;
                String[] SetPointHeaderKeys;
                Int32 Col_Index = 0;
                Int32 RefN = 0;
                Int32 RefC = 0;

                // The loop treats ClassSpeed as n rows of lower and upper bounds, so Length / 2 is
                // n. For example, a 3×2 array has Length 6 and gives rows numbered 1 to 3, and a
                // row holding 0 and 5 reads "0 м/с .. 5 м/с".
                for (Int32 i = 0; i < (ClassSpeed.Length / 2); i++)
                    dataGridView_Class.Rows.Add((i + 1).ToString(), ClassSpeed[i, 0].ToString() + " м/с .. " + ClassSpeed[i, 1].ToString() + " м/с");

                // Добавляем колонки на общую диагностическую панель

                dataGridView_NS.Columns.Clear();
                // Column names come from the running ColumnCount, giving Column0, Column1 and so
                // on, so they stay unique after the Clear above. Column 0 holds the overall state
                // and column 1 the record label. Flag columns start at index 2, which is where the
                // row loop begins writing flags.
                dataGridView_NS.Columns.Add("Column" + dataGridView_NS.ColumnCount.ToString(), "Состояние");
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // Sorting is switched off so rows keep the record order that the labels and report
                // rows were built in.
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                dataGridView_NS.Columns.Add("Column" + dataGridView_NS.ColumnCount.ToString(), "Тип");
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                // Adds one column per CodeNS entry, titled with its text, in the dictionary's
                // enumeration order. The report NS array and the row loop enumerate CodeNS.Keys
                // the same way, so column k + 2, NS[k] and flag position k + 1 all refer to the
                // same key.
                foreach (UInt32 Key in CodeNS.Keys.ToList())
                {
                    dataGridView_NS.Columns.Add("Column" + dataGridView_NS.ColumnCount.ToString(), CodeNS[Key]);
                    dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                    dataGridView_NS.Columns[dataGridView_NS.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                }

                // Добавляем колонки на панели уставок

                SetPointHeaderKeys = new string[] { "Общие", "Симметрия", "Профиль", "Турбулентность", "Скор.звука", "Скор.газа", "Вх.напряжение", "Батарея", "Сигнал/Шум", "Температура МК" };

                // Each short title picks one set-point grid and looks up its column titles in
                // SetPointHeader; a title missing from SetPointHeader throws and ends the refresh.
                // These short names differ from the longer field names in KeysSetPoint, so the two
                // lists are matched to the grids separately.
                foreach (String Key in SetPointHeaderKeys)
                {
                    DataGridView temporary = new DataGridView();

                    // temporary ends up referring to the form's own grid object, so columns added
                    // through it appear directly on that grid.
                    if (Key == "Общие") temporary = dataGridView_SetPoint_All;
                    if (Key == "Симметрия") temporary = dataGridView_SetPoint_Symmetry;
                    if (Key == "Профиль") temporary = dataGridView_SetPoint_Profile;
                    if (Key == "Турбулентность") temporary = dataGridView_SetPoint_Turbulence;
                    if (Key == "Скор.звука") temporary = dataGridView_SetPoint_Sound;
                    if (Key == "Скор.газа") temporary = dataGridView_SetPoint_Gas;
                    if (Key == "Вх.напряжение") temporary = dataGridView_SetPoint_Voltage;
                    if (Key == "Батарея") temporary = dataGridView_SetPoint_Battary;
                    if (Key == "Сигнал/Шум") temporary = dataGridView_SetPoint_SignalNoise;
                    if (Key == "Температура МК") temporary = dataGridView_SetPoint_Temperature;

                    temporary.Columns.Clear();

                    // Value rows written later fill six cells: label, value, MinY, MinG, MaxG and
                    // MaxY. The "Общие" rows fill three. Each title list must supply at least that
                    // many columns, or the cell writes throw.
                    foreach (String HeaderKey in SetPointHeader[Key])
                    {
                        temporary.Columns.Add("Column" + temporary.ColumnCount.ToString(), HeaderKey);
                        temporary.Columns[temporary.ColumnCount - 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        temporary.Columns[temporary.ColumnCount - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                        temporary.Columns[temporary.ColumnCount - 1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    }

                    // Rows are emptied after the columns are rebuilt, so the record loop starts
                    // appending at row 0 on every set-point grid.
                    temporary.Rows.Clear();

                    if (Key == "Общие") dataGridView_SetPoint_All = temporary;
                    if (Key == "Симметрия") dataGridView_SetPoint_Symmetry = temporary;
                    if (Key == "Профиль") dataGridView_SetPoint_Profile = temporary;
                    if (Key == "Турбулентность") dataGridView_SetPoint_Turbulence = temporary;
                    if (Key == "Скор.звука") dataGridView_SetPoint_Sound = temporary;
                    if (Key == "Скор.газа") dataGridView_SetPoint_Gas = temporary;
                    if (Key == "Вх.напряжение") dataGridView_SetPoint_Voltage = temporary;
                    if (Key == "Батарея") dataGridView_SetPoint_Battary = temporary;
                    if (Key == "Сигнал/Шум") dataGridView_SetPoint_SignalNoise = temporary;
                    if (Key == "Температура МК") dataGridView_SetPoint_Temperature = temporary;
                }

                // Отчистка от прежних данных

                Report_Info.Clear();
                // SetPointDataList is emptied together with the "Общие" grid's rows. Later code
                // uses that grid's RowCount - 1 as the index into this list, which works only
                // while both gain exactly one entry per record.
                SetPointDataList.Clear();
                dataGridView_NS.Rows.Clear();

                // Прохоим по отмеченным записям в списке БД, извлекая необходимые данные

                foreach (DiagDB Item in ReferenceCurrent)
                {
                    // ReadValue's result is cast straight to the expected type, so a field stored
                    // under another type makes the cast throw. State is a bit mask of alarm flags,
                    // tested below against each CodeNS key.
                    State = (Int64)Item.ReadValue("Флаги тревог", DiagDB_Field_Type.Long);
                    Speed = (double)Item.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                    // The counter grows before the record is labelled, so labels are 1-based and
                    // numbered per type. Records in the order reference, current, reference become
                    // "Эталон 1", "Текущий 1", "Эталон 2". Any type other than "Reference" counts
                    // as current. The same label expression is repeated in every grid and report
                    // row, so all of them agree only while the counters stay unchanged for the
                    // rest of the iteration.
                    if (GetTypeRorC(Item.GetDBType()) == "Reference") RefN++;
                    else RefC++;

                    // One report row is added per record and always filled through Count - 1.
                    Report_Info.Add(new report_info());
                    Report_Info[Report_Info.Count - 1].ReportName = "ПОДРОБНЫЙ ОТЧЕТ";
                    Report_Info[Report_Info.Count - 1].DeviceName = (String)Item.ReadValue("Прибор", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].VersionMN = (String)Item.ReadValue("Модель", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].VersionMZ = (String)Item.ReadValue("Версия МЗЧ", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].CRC = (String)Item.ReadValue("Контрольная сумма", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].VersionHW = (String)Item.ReadValue("Версия аппаратной части", DiagDB_Field_Type.String);
                    Report_Info[Report_Info.Count - 1].ZNumber = (String)Item.ReadValue("Заводской номер", DiagDB_Field_Type.String);
                    // Date and Time record when this refresh ran, while the DateTime field below
                    // carries the record's own timestamp from the database.
                    Report_Info[Report_Info.Count - 1].Date = DateTime.Now.ToString("dd-MM-yyyy");
                    Report_Info[Report_Info.Count - 1].Time = DateTime.Now.ToString("HH:mm:ss");
                    Report_Info[Report_Info.Count - 1].RayQuantity = ((Int64)Item.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long)).ToString();
                    Report_Info[Report_Info.Count - 1].Name = (GetTypeRorC(Item.GetDBType()) == "Reference" ? "Эталон " + RefN.ToString() : "Текущий " + RefC.ToString());
                    // Class is the number GetClassNumber returns for the record's flow speed; the
                    // charts below place their points at this same class number on the X axis.
                    Report_Info[Report_Info.Count - 1].Class = GetClassNumber(Speed).ToString();
                    Report_Info[Report_Info.Count - 1].DateTime = Item.ReadValue("Дата/время (файл диагностики)", DiagDB_Field_Type.DateTime).ToString();

                    // k walks NS in CodeNS enumeration order, so NS[k] matches the k-th flag
                    // column of the table.
                    Byte k = 0;

                    foreach (UInt32 Key in CodeNS.Keys.ToList())
                    {
                        Int64 tempKey = Key;
                        // A flag counts as set only when every bit of its key is set in State. For
                        // example, State 0b0110 with key 0b0010 gives 0b0010, which equals the
                        // key, so the entry is "■". Key 0b1001 gives 0, so the entry is a blank.
                        Report_Info[Report_Info.Count - 1].NS[k++] = ((State & tempKey) == tempKey ? "■" : " ");
                    }

                    // Прохоим по отмеченным записям в списке БД, заполняем операционную панель

                    Col_Index = 1;

                    // Col_Index starts at 1 because cell 0 is written last, once every flag has
                    // been checked and the overall state is known.
                    dataGridView_NS.Rows.Add();
                    dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[Col_Index].Value = (GetTypeRorC(Item.GetDBType()) == "Reference" ? "Эталон " + RefN.ToString() : "Текущий " + RefC.ToString());
                    // CurrentCell serves as a handle to style the cell just written, and the
                    // post-increment moves Col_Index to the next column. ClearSelection then drops
                    // the selection that setting CurrentCell brings. The label is blue for
                    // references and green for current records.
                    dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[Col_Index++];
                    dataGridView_NS.CurrentCell.Style.ForeColor = (GetTypeRorC(Item.GetDBType()) == "Reference" ? Color.Blue : Color.Green);
                    dataGridView_NS.ClearSelection();

                    // StateStr and BackgroundColor start at the normal state and can only be
                    // raised by the flags below.
                    String StateStr = "[ V ]";

                    // Ind is the 1-based position of the flag in CodeNS order, and only that
                    // position decides the flag's severity.
                    Int32 Ind = 1;

                    Color BackgroundColor = Color.Green;

                    foreach (UInt32 Key in CodeNS.Keys.ToList())
                    {
                        Int64 tempKey = Key;

                        // Each key writes exactly one cell, set or not, so Col_Index stays aligned
                        // with the header columns whichever branch runs.
                        if ((State & tempKey) == tempKey)
                        {
                            dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[Col_Index].Value = "■";

                            dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[Col_Index++];
                            dataGridView_NS.ClearSelection();

                            // Positions 5–10 and 12–13 are alarms and replace any earlier state.
                            // Positions 1–4, 11 and 14–19 give a warning only while the state is
                            // still normal, so a warning never replaces an alarm; other positions
                            // change nothing. For example, flags set at positions 2 and 7 first
                            // give "[ ! ]" on yellow at position 2, then "[ X ]" on red at
                            // position 7.
                            if ((Ind > 4 && Ind < 11) || Ind > 11 && Ind < 14) { StateStr = "[ X ]"; BackgroundColor = Color.Red; }
                            if (StateStr == "[ V ]" && ((Ind > 0 && Ind < 5) || Ind == 11 || (Ind > 13 && Ind < 20))) { StateStr = "[ ! ]"; BackgroundColor = Color.Yellow; }
                        }
                        else
                        {
                            dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[Col_Index].Value = " ";
                            dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[Col_Index++];
                            dataGridView_NS.ClearSelection();
                        }

                        Ind++;
                    }

                    // The report row gets the same bracketed state string that cell 0 shows.
                    Report_Info[Report_Info.Count - 1].State = StateStr;

                    // Cell 0 is filled after the flag loop so it shows the final state: black text
                    // on the severity colour.
                    dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[0].Value = StateStr;
                    dataGridView_NS.CurrentCell = dataGridView_NS.Rows[dataGridView_NS.RowCount - 1].Cells[0];
                    dataGridView_NS.CurrentCell.Style.ForeColor = Color.Black;
                    dataGridView_NS.CurrentCell.Style.BackColor = BackgroundColor;
                    dataGridView_NS.ClearSelection();

                    // Прохоим по отмеченным записям в списке БД, заполняем панели уставок

                    SetPointDataList.Add(new SetPointData());
                    SetPointDataList[SetPointDataList.Count - 1].Name = (GetTypeRorC(Item.GetDBType()) == "Reference" ? "Эталон " + RefN.ToString() : "Текущий " + RefC.ToString());

                    // Values collects the nine per-parameter tags in KeysSetPoint order; the
                    // overall set-point state is derived from it after the loop.
                    String[] Values = new String[9];

                    // KeysSetPoint builds the database field names. For example, "Симметрия" reads
                    // "Уставки: Симметрия" for the value and "Уставки: Симметрия - MinY" and so on
                    // for the four limits. SetPointNameKeys must keep the same order, because
                    // TempInd indexes both arrays and Values together.
                    String[] KeysSetPoint = new String[] { "Симметрия", "Профиль", "Турбулентность", "Скорость звука", "Скорость газа", "Входное напряжение", "Заряд батареи", "Сигнал/Шум", "Температура МК" };

                    SetPointName[] SetPointNameKeys = new SetPointName[] { SetPointName.Symmetry, SetPointName.Profile, SetPointName.Turbulence, SetPointName.Sound, SetPointName.FlowSpeed, SetPointName.Voltage, SetPointName.Battery, SetPointName.SignalNoise, SetPointName.DeviceT };

                    Int32 TempInd = 0;


                    foreach (String Key in KeysSetPoint)
                    {
                        Double Value, ValueMinY, ValueMinG, ValueMaxG, ValueMaxY;

                        Value = (Double)Item.ReadValue("Уставки: " + Key, DiagDB_Field_Type.Double);
                        ValueMinY = (Double)Item.ReadValue("Уставки: " + Key + " - MinY", DiagDB_Field_Type.Double);
                        ValueMinG = (Double)Item.ReadValue("Уставки: " + Key + " - MinG", DiagDB_Field_Type.Double);
                        ValueMaxG = (Double)Item.ReadValue("Уставки: " + Key + " - MaxG", DiagDB_Field_Type.Double);
                        ValueMaxY = (Double)Item.ReadValue("Уставки: " + Key + " - MaxY", DiagDB_Field_Type.Double);

                        // Symmetry, profile and turbulence, the first three entries, are shown as
                        // percentage deviation from 1: (v − 1) × 100, so 1.025 becomes 2.5 and
                        // 0.98 about −2. The limits get the same conversion so they stay
                        // comparable with the value. NaN stays NaN and is later shown as "нет".
                        if (TempInd < 3)
                        {
                            Value = (Value - 1.0) * 100.0;
                            ValueMinY = (ValueMinY - 1.0) * 100.0;
                            ValueMinG = (ValueMinG - 1.0) * 100.0;
                            ValueMaxG = (ValueMaxG - 1.0) * 100.0;
                            ValueMaxY = (ValueMaxY - 1.0) * 100.0;
                        }

                        // GetColorBySetPoint classifies the value against its limits as a colour,
                        // and the colour is mapped back to a tag here. A colour matching none of
                        // the three constants leaves "[-]", which the overall state counts as
                        // neither warning nor alarm.
                        SetPoint TempSetPoint = new SetPoint(SetPointNameKeys[TempInd], Value, ValueMinY, ValueMinG, ValueMaxG, ValueMaxY);
                        Color temporaryColor = GetColorBySetPoint(TempSetPoint);

                        String temporaryState = "[-]";

                        if (temporaryColor == S_Color_Normal) temporaryState = "[V]";
                        if (temporaryColor == S_Color_Alarm) temporaryState = "[X]";
                        if (temporaryColor == S_Color_Warning) temporaryState = "[!]";

                        Values[TempInd] = temporaryState;

                        // Exactly one of these nine comparisons matches. The stored text is the
                        // value to three decimals, or "нет" for NaN, then a space and the tag, for
                        // example "2.500 [V]". The tag is always the last three characters, which
                        // the "Общие" summary below relies on.
                        if (SetPointNameKeys[TempInd] == SetPointName.Symmetry) SetPointDataList[SetPointDataList.Count - 1].SymmetryValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        if (SetPointNameKeys[TempInd] == SetPointName.Profile) SetPointDataList[SetPointDataList.Count - 1].ProfileValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        if (SetPointNameKeys[TempInd] == SetPointName.Turbulence) SetPointDataList[SetPointDataList.Count - 1].TurbulenceValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        if (SetPointNameKeys[TempInd] == SetPointName.Sound) SetPointDataList[SetPointDataList.Count - 1].SoundValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        if (SetPointNameKeys[TempInd] == SetPointName.FlowSpeed) SetPointDataList[SetPointDataList.Count - 1].GasValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        if (SetPointNameKeys[TempInd] == SetPointName.Voltage) SetPointDataList[SetPointDataList.Count - 1].VoltageValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        if (SetPointNameKeys[TempInd] == SetPointName.Battery) SetPointDataList[SetPointDataList.Count - 1].BatteryValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        if (SetPointNameKeys[TempInd] == SetPointName.SignalNoise) SetPointDataList[SetPointDataList.Count - 1].SignalNoiseValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        // TempInd is post-incremented inside this last comparison, so it advances
                        // once per parameter, after all nine tests have used the current index;
                        // moving the increment would shift every mapping by one.
                        if (SetPointNameKeys[TempInd++] == SetPointName.DeviceT) SetPointDataList[SetPointDataList.Count - 1].TemperatureValue = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;

                        // The grid is matched by the long KeysSetPoint name, so each parameter's
                        // row goes to its own table.
                        DataGridView temporary = new DataGridView();

                        if (Key == "Симметрия") temporary = dataGridView_SetPoint_Symmetry;
                        if (Key == "Профиль") temporary = dataGridView_SetPoint_Profile;
                        if (Key == "Турбулентность") temporary = dataGridView_SetPoint_Turbulence;
                        if (Key == "Скорость звука") temporary = dataGridView_SetPoint_Sound;
                        if (Key == "Скорость газа") temporary = dataGridView_SetPoint_Gas;
                        if (Key == "Входное напряжение") temporary = dataGridView_SetPoint_Voltage;
                        if (Key == "Заряд батареи") temporary = dataGridView_SetPoint_Battary;
                        if (Key == "Сигнал/Шум") temporary = dataGridView_SetPoint_SignalNoise;
                        if (Key == "Температура МК") temporary = dataGridView_SetPoint_Temperature;

                        // Each set-point row fills its cells in a fixed order: the label, the
                        // value with its tag on the classification colour, then the MinY, MinG,
                        // MaxG and MaxY limits in default number formatting.
                        Col_Index = 0;

                        temporary.Rows.Add();
                        temporary.Rows[temporary.RowCount - 1].Cells[Col_Index].Value = (GetTypeRorC(Item.GetDBType()) == "Reference" ? "Эталон " + RefN.ToString() : "Текущий " + RefC.ToString());
                        temporary.CurrentCell = temporary.Rows[temporary.RowCount - 1].Cells[Col_Index++];
                        temporary.CurrentCell.Style.ForeColor = (GetTypeRorC(Item.GetDBType()) == "Reference" ? Color.Blue : Color.Green);
                        temporary.ClearSelection();

                        temporary.Rows[temporary.RowCount - 1].Cells[Col_Index].Value = (Double.IsNaN(Value) ? "нет" : Value.ToString("F3")) + " " + temporaryState;
                        temporary.CurrentCell = temporary.Rows[temporary.RowCount - 1].Cells[Col_Index++];
                        temporary.CurrentCell.Style.BackColor = temporaryColor;
                        temporary.CurrentCell.Style.ForeColor = Color.Black;
                        temporary.ClearSelection();

                        temporary.Rows[temporary.RowCount - 1].Cells[Col_Index++].Value = (Double.IsNaN(ValueMinY) ? "нет" : ValueMinY.ToString());
                        temporary.Rows[temporary.RowCount - 1].Cells[Col_Index++].Value = (Double.IsNaN(ValueMinG) ? "нет" : ValueMinG.ToString());
                        temporary.Rows[temporary.RowCount - 1].Cells[Col_Index++].Value = (Double.IsNaN(ValueMaxG) ? "нет" : ValueMaxG.ToString());
                        temporary.Rows[temporary.RowCount - 1].Cells[Col_Index++].Value = (Double.IsNaN(ValueMaxY) ? "нет" : ValueMaxY.ToString());

                        if (Key == "Симметрия") dataGridView_SetPoint_Symmetry = temporary;
                        if (Key == "Профиль") dataGridView_SetPoint_Profile = temporary;
                        if (Key == "Турбулентность") dataGridView_SetPoint_Turbulence = temporary;
                        if (Key == "Скорость звука") dataGridView_SetPoint_Sound = temporary;
                        if (Key == "Скорость газа") dataGridView_SetPoint_Gas = temporary;
                        if (Key == "Входное напряжение") dataGridView_SetPoint_Voltage = temporary;
                        if (Key == "Заряд батареи") dataGridView_SetPoint_Battary = temporary;
                        if (Key == "Сигнал/Шум") dataGridView_SetPoint_SignalNoise = temporary;
                        if (Key == "Температура МК") dataGridView_SetPoint_Temperature = temporary;
                    }

                    // Заполняем панель "Общие"

                    SetPointDataList[SetPointDataList.Count - 1].State = "[V]";

                    // Two separate passes give alarms priority. Any "[!]" first sets a warning,
                    // then any "[X]" overrides it, whatever their positions. When every tag is
                    // "[V]" or "[-]", the state stays "[V]".
                    foreach (String str in Values)
                        if (str == "[!]") SetPointDataList[SetPointDataList.Count - 1].State = "[!]";
                    foreach (String str in Values)
                        if (str == "[X]") SetPointDataList[SetPointDataList.Count - 1].State = "[X]";

                    Col_Index = 0;

                    // RowCount - 1 is both the new row's index and the index into
                    // SetPointDataList; the two match because both were emptied before the record
                    // loop and gain one entry per record.
                    dataGridView_SetPoint_All.Rows.Add();
                    dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[Col_Index].Value = SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State;
                    dataGridView_SetPoint_All.CurrentCell = dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[Col_Index++];

                    // The overall tag sits on yellow for a warning, red for an alarm and green
                    // otherwise, which includes the case where every tag was "[-]".
                    if (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State == "[!]") dataGridView_SetPoint_All.CurrentCell.Style.BackColor = Color.Yellow;
                    else if (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State == "[X]") dataGridView_SetPoint_All.CurrentCell.Style.BackColor = Color.Red;
                    else dataGridView_SetPoint_All.CurrentCell.Style.BackColor = Color.Green;

                    dataGridView_SetPoint_All.ClearSelection();

                    // Widths are reapplied for every record. Column 2 later takes the grid width
                    // minus 200, for example 600 for an 800-pixel grid.
                    dataGridView_SetPoint_All.Columns[0].Width = 70;

                    dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[Col_Index].Value = (GetTypeRorC(Item.GetDBType()) == "Reference" ? "Эталон " + RefN.ToString() : "Текущий " + RefC.ToString());
                    dataGridView_SetPoint_All.CurrentCell = dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[Col_Index++];
                    dataGridView_SetPoint_All.CurrentCell.Style.ForeColor = (GetTypeRorC(Item.GetDBType()) == "Reference" ? Color.Blue : Color.Green);
                    dataGridView_SetPoint_All.ClearSelection();

                    dataGridView_SetPoint_All.Columns[1].Width = 100;

                    // For a warning the summary lists only parameters tagged "[!]", and for an
                    // alarm only those tagged "[X]", so warnings are left out of an alarm summary.
                    // Each tag is read from the last three characters of the stored value string.
                    if (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State == "[!]")
                    {
                        String[] ValuesNew = new String[9];
                        ValuesNew[0] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Length - 3, 3) == "[!]" ? KeysSetPoint[0] + ", " : "");
                        ValuesNew[1] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Length - 3, 3) == "[!]" ? KeysSetPoint[1] + ", " : "");
                        ValuesNew[2] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Length - 3, 3) == "[!]" ? KeysSetPoint[2] + ", " : "");
                        ValuesNew[3] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Length - 3, 3) == "[!]" ? KeysSetPoint[3] + ", " : "");
                        ValuesNew[4] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Length - 3, 3) == "[!]" ? KeysSetPoint[4] + ", " : "");
                        ValuesNew[5] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Length - 3, 3) == "[!]" ? KeysSetPoint[5] + ", " : "");
                        ValuesNew[6] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Length - 3, 3) == "[!]" ? KeysSetPoint[6] + ", " : "");
                        ValuesNew[7] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Length - 3, 3) == "[!]" ? KeysSetPoint[7] + ", " : "");
                        ValuesNew[8] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Length - 3, 3) == "[!]" ? KeysSetPoint[8] + ", " : "");

                        String ValueStr = String.Concat(ValuesNew);
                        // Every listed name ends in ", ", so when a comma sits two characters from
                        // the end, the last two characters are cut: "Симметрия, Профиль, " becomes
                        // "Симметрия, Профиль". This branch runs only when some tag is "[!]", so
                        // ValueStr is at least two characters long.
                        dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[Col_Index++].Value = (ValueStr.Substring(ValueStr.Length - 2, 1) == "," ? ValueStr.Substring(0, ValueStr.Length - 2) : ValueStr);
                    }
                    else if (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].State == "[X]")
                    {
                        String[] ValuesNew = new String[9];
                        ValuesNew[0] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SymmetryValue.Length - 3, 3) == "[X]" ? KeysSetPoint[0] + ", " : "");
                        ValuesNew[1] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].ProfileValue.Length - 3, 3) == "[X]" ? KeysSetPoint[1] + ", " : "");
                        ValuesNew[2] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TurbulenceValue.Length - 3, 3) == "[X]" ? KeysSetPoint[2] + ", " : "");
                        ValuesNew[3] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SoundValue.Length - 3, 3) == "[X]" ? KeysSetPoint[3] + ", " : "");
                        ValuesNew[4] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].GasValue.Length - 3, 3) == "[X]" ? KeysSetPoint[4] + ", " : "");
                        ValuesNew[5] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].VoltageValue.Length - 3, 3) == "[X]" ? KeysSetPoint[5] + ", " : "");
                        ValuesNew[6] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].BatteryValue.Length - 3, 3) == "[X]" ? KeysSetPoint[6] + ", " : "");
                        ValuesNew[7] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].SignalNoiseValue.Length - 3, 3) == "[X]" ? KeysSetPoint[7] + ", " : "");
                        ValuesNew[8] = (SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Substring(SetPointDataList[dataGridView_SetPoint_All.RowCount - 1].TemperatureValue.Length - 3, 3) == "[X]" ? KeysSetPoint[8] + ", " : "");

                        String ValueStr = String.Concat(ValuesNew);
                        // Trimmed the same way as the warning list; some tag is "[X]" in this
                        // branch, so ValueStr is never empty here.
                        dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[Col_Index++].Value = (ValueStr.Substring(ValueStr.Length - 2, 1) == "," ? ValueStr.Substring(0, ValueStr.Length - 2) : ValueStr);
                    }
                    else dataGridView_SetPoint_All.Rows[dataGridView_SetPoint_All.RowCount - 1].Cells[Col_Index++].Value = "Все в норме";

                    dataGridView_SetPoint_All.Columns[2].Width = dataGridView_SetPoint_All.Width - 200;
                }

                // Показываем панели с первой строчки

                if (dataGridView_SetPoint_All.RowCount > 0 && dataGridView_SetPoint_All.ColumnCount > 0)
                    dataGridView_SetPoint_All.CurrentCell = dataGridView_SetPoint_All.Rows[0].Cells[0];
                // Each grid moves to its first cell only when it has both rows and columns, since
                // there is no first cell to select on an empty grid.
                if (dataGridView_SetPoint_Symmetry.RowCount > 0 && dataGridView_SetPoint_Symmetry.ColumnCount > 0)
                    dataGridView_SetPoint_Symmetry.CurrentCell = dataGridView_SetPoint_Symmetry.Rows[0].Cells[0];
                if (dataGridView_SetPoint_Profile.RowCount > 0 && dataGridView_SetPoint_Profile.ColumnCount > 0)
                    dataGridView_SetPoint_Profile.CurrentCell = dataGridView_SetPoint_Profile.Rows[0].Cells[0];
                if (dataGridView_SetPoint_Turbulence.RowCount > 0 && dataGridView_SetPoint_Turbulence.ColumnCount > 0)
                    dataGridView_SetPoint_Turbulence.CurrentCell = dataGridView_SetPoint_Turbulence.Rows[0].Cells[0];
                if (dataGridView_SetPoint_Sound.RowCount > 0 && dataGridView_SetPoint_Sound.ColumnCount > 0)
                    dataGridView_SetPoint_Sound.CurrentCell = dataGridView_SetPoint_Sound.Rows[0].Cells[0];
                if (dataGridView_SetPoint_Gas.RowCount > 0 && dataGridView_SetPoint_Gas.ColumnCount > 0)
                    dataGridView_SetPoint_Gas.CurrentCell = dataGridView_SetPoint_Gas.Rows[0].Cells[0];
                if (dataGridView_SetPoint_Voltage.RowCount > 0 && dataGridView_SetPoint_Voltage.ColumnCount > 0)
                    dataGridView_SetPoint_Voltage.CurrentCell = dataGridView_SetPoint_Voltage.Rows[0].Cells[0];
                if (dataGridView_SetPoint_Battary.RowCount > 0 && dataGridView_SetPoint_Battary.ColumnCount > 0)
                    dataGridView_SetPoint_Battary.CurrentCell = dataGridView_SetPoint_Battary.Rows[0].Cells[0];
                if (dataGridView_SetPoint_SignalNoise.RowCount > 0 && dataGridView_SetPoint_SignalNoise.ColumnCount > 0)
                    dataGridView_SetPoint_SignalNoise.CurrentCell = dataGridView_SetPoint_SignalNoise.Rows[0].Cells[0];
                if (dataGridView_SetPoint_Temperature.RowCount > 0 && dataGridView_SetPoint_Temperature.ColumnCount > 0)
                    dataGridView_SetPoint_Temperature.CurrentCell = dataGridView_SetPoint_Temperature.Rows[0].Cells[0];

                // Очищаем график, загружаем новые данные
                
                // ---------------- графическое представление  №1 --------------- 

                Header_Chart1 = " Отклонение от скорости звука, [%] ";
                // The header text is kept in Header_Chart1 as well as shown on the group box.
                groupBox_Chart1.Text = Header_Chart1;
                chart1.Series.Clear();
                // Chart1 is emptied together with the series; it receives one chart_data entry per
                // plotted point, holding the point and the axis settings used for it.
                Chart1.Clear();

                // Each chart pass reads the ray count and flow speed from the record again,
                // independently of the first loop.
                foreach (DiagDB Item in ReferenceCurrent)
                {
                    Int64 Cnt_Ray = (Int64)Item.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                    Speed = (double)Item.ReadValue("Скорость потока", DiagDB_Field_Type.Double);
                    double SpeedSoundCrit = (double)Item.ReadValue("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double);
                    double data = 0;

                    for (int i = 0; i < Cnt_Ray; i++)
                    {
                        data = (double)Item.ReadValue("Отклонение скорости звука луча " + i.ToString(), DiagDB_Field_Type.Double);

                        // Every ray adds its own series, named "Луч n" with n counted from 1. The
                        // database fields are numbered from 0, so series "Луч 1" shows field "...
                        // луча 0".
                        chart1.Series.Add("Луч " + (i + 1).ToString());
                        chart1.Series[chart1.Series.Count - 1].IsVisibleInLegend = true;

                        // Strip lines and axis limits are reset for every ray, so the bands and
                        // range left on the chart come from the last record's criterion, while
                        // every point stays drawn.
                        chart1.ChartAreas[0].AxisY.StripLines.Clear();

                        chart1.ChartAreas[0].AxisY.StripLines.Add(new StripLine());
                        // The red bands sit at ±100 × SpeedSoundCrit, and the axis spans ±(100 ×
                        // crit + 20 %). For example, crit 0.5 gives bands at ±50 and an axis from
                        // -60 to 60.
                        chart1.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = (-100.0) * SpeedSoundCrit;
                        // Each band is 0.5 units tall and starts at its offset, so with crit 0.5
                        // the upper band runs from 50 to 50.5.
                        chart1.ChartAreas[0].AxisY.StripLines[0].StripWidth = 0.5;
                        chart1.ChartAreas[0].AxisY.StripLines[0].BackColor = Color.Red;

                        chart1.ChartAreas[0].AxisY.StripLines.Add(new StripLine());
                        chart1.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = 100.0 * SpeedSoundCrit;
                        chart1.ChartAreas[0].AxisY.StripLines[1].StripWidth = 0.5;
                        chart1.ChartAreas[0].AxisY.StripLines[1].BackColor = Color.Red;

                        chart1.ChartAreas[0].AxisY.Maximum = Math.Round(100.0 * SpeedSoundCrit + 100.0 * SpeedSoundCrit * 0.2, 1);
                        chart1.ChartAreas[0].AxisY.Minimum = Math.Round((-100.0) * SpeedSoundCrit + (-100.0) * SpeedSoundCrit * 0.2, 1);

                        // Делаем 20% наценку, графики выдают по дефолту цибульку

                        chart1.ChartAreas[0].AxisY.Interval = 5;
                        chart1.ChartAreas[0].AxisY.Title = "Отклонение скорости\nзвука, [%]";

                        // The X axis spans one class either side of the record's class with a step
                        // of 1, so the point sits in the middle. Like the Y axis, it is reset per
                        // ray and ends on the last record's class.
                        chart1.ChartAreas[0].AxisX.Minimum = (GetClassNumber(Speed) - 1);
                        chart1.ChartAreas[0].AxisX.Maximum = (GetClassNumber(Speed) + 1);
                        chart1.ChartAreas[0].AxisX.Interval = 1;
                        chart1.ChartAreas[0].AxisX.Title = "Класс";

                        chart1.Series[chart1.Series.Count - 1].Points.Clear();
                        // Points.Clear runs on a series just created, so each series ends with a
                        // single point at (class, deviation).
                        chart1.Series[chart1.Series.Count - 1].Points.AddXY(GetClassNumber(Speed), data);

                        // Добавляем информацию об отдельно взятом измерении

                        Chart1.Add(new chart_data(GetClassNumber(Speed), data, "Луч + " + (i + 1).ToString(), chart1.ChartAreas[0].AxisY.Maximum, chart1.ChartAreas[0].AxisY.Minimum, chart1.ChartAreas[0].AxisY.Interval, chart1.ChartAreas[0].AxisY.StripLines[1].IntervalOffset, chart1.ChartAreas[0].AxisY.StripLines[0].IntervalOffset, 0.5));
                    }
                }

                // ---------------- графическое представление  №2 --------------- 

                Header_Chart2 = " Диаграмма скорости потока по лучам, [м/с] ";
                groupBox_Chart2.Text = Header_Chart2;
                chart2.Series.Clear();
                Chart2.Clear();

                foreach (DiagDB Item in ReferenceCurrent)
                {
                    Int64 Cnt_Ray = (Int64)Item.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                    Speed = (double)Item.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                    double data = 0;

                    for (int i = 0; i < Cnt_Ray; i++)
                    {
                        // Reads the filtered flow speed of ray i, counted from 0 like the other
                        // per-ray fields.
                        data = (double)Item.ReadValue("Скорость потока фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double);

                        chart2.Series.Add("Луч " + (i + 1).ToString());
                        chart2.Series[chart2.Series.Count - 1].IsVisibleInLegend = true;

                        chart2.ChartAreas[0].AxisY.StripLines.Clear();

                        // The range is fixed at −40 to 40 m/s with steps of 10 and has no bands,
                        // so the chart_data entries below carry zeros for both offsets and the
                        // width.
                        chart2.ChartAreas[0].AxisY.Maximum = 40.0;
                        chart2.ChartAreas[0].AxisY.Minimum = (-40.0);

                        chart2.ChartAreas[0].AxisY.Interval = 10;
                        chart2.ChartAreas[0].AxisY.Title = "Скорость потока, [м/с]";

                        // Same one-class-either-side X range as chart 1, again set from the last
                        // record processed.
                        chart2.ChartAreas[0].AxisX.Minimum = (GetClassNumber(Speed) - 1);
                        chart2.ChartAreas[0].AxisX.Maximum = (GetClassNumber(Speed) + 1);
                        chart2.ChartAreas[0].AxisX.Interval = 1;
                        chart2.ChartAreas[0].AxisX.Title = "Класс";

                        chart2.Series[chart2.Series.Count - 1].Points.Clear();
                        chart2.Series[chart2.Series.Count - 1].Points.AddXY(GetClassNumber(Speed), data);

                        // Добавляем информацию об отдельно взятом измерении

                        Chart2.Add(new chart_data(GetClassNumber(Speed), data, "Луч + " + (i + 1).ToString(), chart2.ChartAreas[0].AxisY.Maximum, chart2.ChartAreas[0].AxisY.Minimum, chart2.ChartAreas[0].AxisY.Interval, 0, 0, 0));
                    }
                }

                // ---------------- графическое представление  №3 --------------- 

                Header_Chart3 = " Ошибочные измерения, [%] ";
                groupBox_Chart3.Text = Header_Chart3;
                chart3.Series.Clear();
                Chart3.Clear();

                foreach (DiagDB Item in ReferenceCurrent)
                {
                    Int64 Cnt_Ray = (Int64)Item.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                    Speed = (double)Item.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                    double data = 0;

                    for (int i = 0; i < Cnt_Ray; i++)
                    {
                        // Reads the error percentage of ray i, plotted on a fixed 0 to 100 range
                        // with steps of 10.
                        data = (double)Item.ReadValue("Процент ошибок луча " + i.ToString(), DiagDB_Field_Type.Double);

                        chart3.Series.Add("Луч " + (i + 1).ToString());
                        chart3.Series[chart3.Series.Count - 1].IsVisibleInLegend = true;

                        chart3.ChartAreas[0].AxisY.StripLines.Clear();

                        // The Y axis is fixed rather than derived from the record, so the stored
                        // maximum and minimum are always 100 and 0.
                        chart3.ChartAreas[0].AxisY.Maximum = 100.0;
                        chart3.ChartAreas[0].AxisY.Minimum = 0.0;

                        chart3.ChartAreas[0].AxisY.Interval = 10;
                        chart3.ChartAreas[0].AxisY.Title = "Процент ошибок\nпо лучам";

                        chart3.ChartAreas[0].AxisX.Minimum = (GetClassNumber(Speed) - 1);
                        chart3.ChartAreas[0].AxisX.Maximum = (GetClassNumber(Speed) + 1);
                        chart3.ChartAreas[0].AxisX.Interval = 1;
                        chart3.ChartAreas[0].AxisX.Title = "Класс";

                        chart3.Series[chart3.Series.Count - 1].Points.Clear();
                        chart3.Series[chart3.Series.Count - 1].Points.AddXY(GetClassNumber(Speed), data);

                        // Добавляем информацию об отдельно взятом измерении

                        Chart3.Add(new chart_data(GetClassNumber(Speed), data, "Луч + " + (i + 1).ToString(), chart3.ChartAreas[0].AxisY.Maximum, chart3.ChartAreas[0].AxisY.Minimum, chart3.ChartAreas[0].AxisY.Interval, 0, 0, 0));
                    }
                }

                // ---------------- графическое представление  №4 --------------- 

                Header_Chart4 = " Сигнал/Шум луча, [дБ] ";
                groupBox_Chart4.Text = Header_Chart4;
                chart4.Series.Clear();
                Chart4.Clear();

                foreach (DiagDB Item in ReferenceCurrent)
                {
                    Int64 Cnt_Ray = (Int64)Item.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                    Speed = (double)Item.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                    double data = 0;

                    for (int i = 0; i < Cnt_Ray; i++)
                    {
                        // Reads the signal-to-noise value of ray i, plotted on a fixed 0 to 80 dB
                        // range with steps of 10 and no bands.
                        data = (double)Item.ReadValue("Сигнал/Шум луча " + i.ToString(), DiagDB_Field_Type.Double);

                        chart4.Series.Add("Луч " + (i + 1).ToString());
                        chart4.Series[chart4.Series.Count - 1].IsVisibleInLegend = true;

                        chart4.ChartAreas[0].AxisY.StripLines.Clear();

                        chart4.ChartAreas[0].AxisY.Maximum = 80.0;
                        chart4.ChartAreas[0].AxisY.Minimum = 0.0;

                        chart4.ChartAreas[0].AxisY.Interval = 10;
                        chart4.ChartAreas[0].AxisY.Title = "Отношение С/Ш, [дБ]";

                        chart4.ChartAreas[0].AxisX.Minimum = (GetClassNumber(Speed) - 1);
                        chart4.ChartAreas[0].AxisX.Maximum = (GetClassNumber(Speed) + 1);
                        chart4.ChartAreas[0].AxisX.Interval = 1;
                        chart4.ChartAreas[0].AxisX.Title = "Класс";

                        chart4.Series[chart4.Series.Count - 1].Points.Clear();
                        chart4.Series[chart4.Series.Count - 1].Points.AddXY(GetClassNumber(Speed), data);

                        // Добавляем информацию об отдельно взятом измерении

                        Chart4.Add(new chart_data(GetClassNumber(Speed), data, "Луч + " + (i + 1).ToString(), chart4.ChartAreas[0].AxisY.Maximum, chart4.ChartAreas[0].AxisY.Minimum, chart4.ChartAreas[0].AxisY.Interval, 0, 0, 0));
                    }
                }

                // ---------------- графическое представление  №5 --------------- 

                Header_Chart5 = " Коэффициент усиления АРУ, [дБ] ";
                groupBox_Chart5.Text = Header_Chart5;
                chart5.Series.Clear();
                Chart5.Clear();

                foreach (DiagDB Item in ReferenceCurrent)
                {
                    Int64 Cnt_Ray = (Int64)Item.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long);
                    Speed = (double)Item.ReadValue("Скорость потока", DiagDB_Field_Type.Double);

                    double data = 0;

                    for (int i = 0; i < Cnt_Ray; i++)
                    {
                        // Reads the AGC gain of ray i, shown on the same fixed 0 to 80 dB scale as
                        // chart 4.
                        data = (double)Item.ReadValue("Коэффициент усиления АРУ луча " + i.ToString(), DiagDB_Field_Type.Double);

                        chart5.Series.Add("Луч " + (i + 1).ToString());
                        chart5.Series[chart5.Series.Count - 1].IsVisibleInLegend = true;

                        chart5.ChartAreas[0].AxisY.StripLines.Clear();

                        chart5.ChartAreas[0].AxisY.Maximum = 80.0;
                        chart5.ChartAreas[0].AxisY.Minimum = 0.0;

                        chart5.ChartAreas[0].AxisY.Interval = 10;
                        chart5.ChartAreas[0].AxisY.Title = "Коэффициент усиления\nАРУ, [дБ]";

                        chart5.ChartAreas[0].AxisX.Minimum = (GetClassNumber(Speed) - 1);
                        chart5.ChartAreas[0].AxisX.Maximum = (GetClassNumber(Speed) + 1);
                        chart5.ChartAreas[0].AxisX.Interval = 1;
                        chart5.ChartAreas[0].AxisX.Title = "Класс";

                        chart5.Series[chart5.Series.Count - 1].Points.Clear();
                        // As in the other charts, each ray gets its own single-point series at the
                        // record's class number.
                        chart5.Series[chart5.Series.Count - 1].Points.AddXY(GetClassNumber(Speed), data);

                        // Добавляем информацию об отдельно взятом измерении

                        Chart5.Add(new chart_data(GetClassNumber(Speed), data, "Луч + " + (i + 1).ToString(), chart5.ChartAreas[0].AxisY.Maximum, chart5.ChartAreas[0].AxisY.Minimum, chart5.ChartAreas[0].AxisY.Interval, 0, 0, 0));
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
    }
}
