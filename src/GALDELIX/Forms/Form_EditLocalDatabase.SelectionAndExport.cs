/*
 * Shows the record picked in each table grid of the local settings database in the edit controls
 * beside it, builds read-only summaries for the device editor's combo boxes, and moves abonent,
 * object and report-settings rows to and from semicolon-separated text files. Selecting a row
 * looks the record up again in the shared SQLite context by the Id in the row's first cell. Report
 * column choices are kept as a 64-bit mask over a device type's '|'-separated column names, and
 * the check lists and summaries translate between the two. The handler for the selected report row
 * must run before the report device-type handler, since that handler reads the stored row. Every
 * handler catches its own exceptions and shows them in a message box.
 */
namespace GALDELIX.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Data.Entity;
    using System.Data.Common;
    using System.Data.SQLite;
    using System.Reflection;

    using System.Windows.Forms;

    using Databases;
    using static Databases.EntityDB_SettingsDB_SQLite;
    using System.Management;

    public partial class Form_EditLocalDatabase : Form
    {

        /// <summary>
        /// One handler serves five grids (abonents, devices, device types, objects, reports) and
        /// picks its branch by comparing the sender. Each branch remembers the row in that grid's
        /// m_*_SelectedRow field, reads the record Id from cell 0, loads the record from the
        /// context, and copies its fields into the edit controls of that tab.
        /// </summary>
        private void dgv_Abonents_ContentDB_SelectionChanged(object sender, EventArgs e)
        // --------------------------------------------------------------------------------------------------------------
        {
            try
            {
                // The 'as' cast yields null for a sender that is not a grid, which leaves
                // isGridViewSelected false; each branch then falls back to the row it remembered
                // earlier.
                DataGridView senderGrid = sender as DataGridView;
                bool isGridViewSelected = (null != senderGrid &&
                                           null != senderGrid.SelectedCells &&
                                           0 < senderGrid.SelectedCells.Count);
                // Сейчас в этой таблице выбрана другая запись...
                // **********************************************
                if (sender == dgv_Abonents_ContentDB)
                {
                    // Если датагридвью теряет фокус - то выбранной строки не имеет смысла...
                    if (isGridViewSelected)
                    {
                        // The row is kept in a field and not read again from the grid, so that a
                        // later selection event with no cells still refills the editors from the
                        // last chosen row. cmbx_Report_DeviceType_SelectedIndexChanged also reads
                        // the reports field.
                        m_Abonents_SelectedRow = senderGrid.SelectedCells[0].OwningRow;
                    }

                    // A row index of -1 is refused here, so the Id is only read from a row that
                    // belongs to a grid.
                    if (null != m_Abonents_SelectedRow &&
                        0 <= m_Abonents_SelectedRow.Index)
                    {
                        // The unboxing cast needs cell 0 to hold a boxed long Id. A cell holding
                        // any other value throws, and the catch below reports it.
                        long selectedRecordID = (long)m_Abonents_SelectedRow.Cells[0].Value;

                        // DefaultIfEmpty(null) followed by FirstOrDefault gives null both for an
                        // empty table and for an Id that has no match. Either way the editors keep
                        // their previous text.
                        Abonents foundRecord_Abonent =
                            MyContext.LocalDB_Context_SQLite.Table_Abonents.
                                DefaultIfEmpty(null).
                                    FirstOrDefault(x => x.Id == selectedRecordID);

                        if (null != foundRecord_Abonent)
                        {
                            // GetAddress is called on the record before its Countries, Regions,
                            // Cities, Districts and Streets properties are read for the combo
                            // boxes.
                            foundRecord_Abonent.GetAddress();

                            txbx_Abonent_Name.Text =
                                foundRecord_Abonent.AbonentName;
                            cmbx_Abonent_Country.Text =
                                foundRecord_Abonent.Countries.CountryName;
                            cmbx_Abonent_Region.Text =
                                foundRecord_Abonent.Regions.RegionName;
                            cmbx_Abonent_City.Text =
                                foundRecord_Abonent.Cities.CityName;
                            cmbx_Abonent_District.Text =
                                foundRecord_Abonent.Districts.DistrictName;
                            cmbx_Abonent_Street.Text =
                                foundRecord_Abonent.Streets.StreetName;
                            txbx_Abonent_House.Text =
                                foundRecord_Abonent.Abonent_House;
                            txbx_Abonent_Room.Text =
                                foundRecord_Abonent.Abonent_Room;
                        }
                    }
                }

                // Сейчас в этой таблице выбрана другая запись...
                // **********************************************
                if (sender == dgv_Devices_ContentDB)
                {
                    // Если датагридвью теряет фокус - то выбранной строки не имеет смысла...
                    if (isGridViewSelected)
                    {
                        m_Devices_SelectedRow = senderGrid.SelectedCells[0].OwningRow;
                    }

                    if (null != m_Devices_SelectedRow &&
                        0 <= m_Devices_SelectedRow.Index)
                    {
                        long selectedRecordID = (long)m_Devices_SelectedRow.Cells[0].Value;

                        EntityDB_SettingsDB_SQLite.Devices foundRecord_Device =
                            MyContext.LocalDB_Context_SQLite.Table_Devices.
                                DefaultIfEmpty(null).
                                    FirstOrDefault(x => x.Id == selectedRecordID);

                        if (null != foundRecord_Device)
                        {
                            txbx_Device_Name.Text =
                                foundRecord_Device.DevVendorNumber;

                            // The abonent combo is written only when its text differs from the
                            // device's abonent name. A combo that already shows that name is left
                            // untouched.
                            if (cmbx_Device_Abonent.Text != foundRecord_Device.Abonents.AbonentName)
                            {
                                cmbx_Device_Abonent.Text =
                                    foundRecord_Device.Abonents.AbonentName;
                            }

                            cmbx_Device_Object.Text =
                                foundRecord_Device.Objects.ObjectName;
                            cmbx_Device_DeviceType.Text =
                                 foundRecord_Device.DevTypes.DevTypeName;
                            cmbx_Device_Report.Text =
                                 foundRecord_Device.ReportSettings.ReportName;
                        }
                    }
                }

                // Сейчас в этой таблице выбрана другая запись...
                // **********************************************
                if (sender == dgv_DevType_ContentDB)
                {
                    // Если датагридвью теряет фокус - то выбранной строки не имеет смысла...
                    if (isGridViewSelected)
                    {
                        m_DevTypes_SelectedRow = senderGrid.SelectedCells[0].OwningRow;
                    }

                    if (null != m_DevTypes_SelectedRow &&
                        0 <= m_DevTypes_SelectedRow.Index)
                    {
                        long selectedRecordID = (long)m_DevTypes_SelectedRow.Cells[0].Value;

                        DevTypes foundRecord_DevTypes =
                            MyContext.LocalDB_Context_SQLite.Table_DevTypes.
                                DefaultIfEmpty(null).
                                    FirstOrDefault(x => x.Id == selectedRecordID);

                        if (null != foundRecord_DevTypes)
                        {
                            txbx_DevType_Name.Text =
                                foundRecord_DevTypes.DevTypeName;

                            // Device-type column names are stored as one '|'-separated string, and
                            // the text box shows one name per line. For example "T1|T2|P" becomes
                            // three lines.
                            txbx_DevType_Rep1Day.Text =
                                  foundRecord_DevTypes.ColNames_Rep1Day.Replace("|", Environment.NewLine);

                            txbx_DevType_Rep1Month.Text =
                                  foundRecord_DevTypes.ColNames_Rep1Month.Replace("|", Environment.NewLine);

                            txbx_DevType_RepDaily.Text =
                                foundRecord_DevTypes.ColNames_RepDaily.Replace("|", Environment.NewLine);

                            txbx_DevType_RepHourly.Text =
                                  foundRecord_DevTypes.ColNames_RepHourly.Replace("|", Environment.NewLine);
                        }
                    }
                }

                // Сейчас в этой таблице выбрана другая запись...
                // **********************************************
                if (sender == dgv_Objects_ContentDB)
                {
                    // Если датагридвью теряет фокус - то выбранной строки не имеет смысла...
                    if (isGridViewSelected)
                    {
                        m_Objects_SelectedRow = senderGrid.SelectedCells[0].OwningRow;
                    }

                    if (null != m_Objects_SelectedRow &&
                        0 <= m_Objects_SelectedRow.Index)
                    {
                        long selectedRecordID = (long)m_Objects_SelectedRow.Cells[0].Value;

                        Objects foundRecord_Object =
                            MyContext.LocalDB_Context_SQLite.Table_Objects.
                                DefaultIfEmpty(null).
                                    FirstOrDefault(x => x.Id == selectedRecordID);

                        if (null != foundRecord_Object)
                        {
                            foundRecord_Object.GetAddress();

                            txbx_Object_Name.Text =
                                foundRecord_Object.ObjectName;
                            cmbx_Object_Country.Text =
                                foundRecord_Object.Countries.CountryName;
                            cmbx_Object_Region.Text =
                                foundRecord_Object.Regions.RegionName;
                            cmbx_Object_City.Text =
                                foundRecord_Object.Cities.CityName;
                            cmbx_Object_District.Text =
                                foundRecord_Object.Districts.DistrictName;
                            cmbx_Object_Street.Text =
                                foundRecord_Object.Streets.StreetName;
                            txbx_Object_House.Text =
                                foundRecord_Object.Object_House;
                            txbx_Object_Room.Text =
                                foundRecord_Object.Object_Room;
                        }
                    }
                }

                // Сейчас в этой таблице выбрана другая запись...
                // **********************************************
                if (sender == dgv_Reports_ContentDB)
                {
                    // Если датагридвью теряет фокус - то выбранной строки не имеет смысла...
                    if (isGridViewSelected)
                    {
                        m_Reports_SelectedRow = senderGrid.SelectedCells[0].OwningRow;
                    }

                    if (null != m_Reports_SelectedRow &&
                        0 <= m_Reports_SelectedRow.Index)
                    {
                        long selectedRecordID = (long)m_Reports_SelectedRow.Cells[0].Value;

                        ReportSettings foundRecord_Report =
                            MyContext.LocalDB_Context_SQLite.Table_ReportSettings.
                                DefaultIfEmpty(null).
                                    FirstOrDefault(x => x.Id == selectedRecordID);

                        if (null != foundRecord_Report)
                        {
                            // The report's device type gives the column names that the report's
                            // bit masks refer to. Without it there are no names to label the check
                            // lists.
                            DevTypes repDevType = foundRecord_Report.DevTypes;

                            txbx_Report_Name.Text =
                                foundRecord_Report.ReportName;
                            // When the report has no device type, the first item of the combo box
                            // is shown. The FillChlbxByParamNames calls below are then skipped.
                            cmbx_Report_DeviceType.Text =
                                (null == repDevType) ? cmbx_Report_DeviceType.Items[0].ToString()
                                                     : repDevType.DevTypeName;

                            if (null != repDevType)
                            {
                                // Each check list gets the names of one report kind for this
                                // device type, and the report's mask for that kind decides which
                                // names are checked.
                                FillChlbxByParamNames(chlbx_Report_1Day, repDevType.ColNames_Rep1Day.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_1Day);
                                FillChlbxByParamNames(chlbx_Report_1Month, repDevType.ColNames_Rep1Month.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_1Month);
                                FillChlbxByParamNames(chlbx_Report_Daily, repDevType.ColNames_RepDaily.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_Daily);
                                FillChlbxByParamNames(chlbx_Report_Hourly, repDevType.ColNames_RepHourly.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_Hourly);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        // --------------------------------------------------------------------------------------------------------------

        private void FillChlbxByParamNames(CheckedListBox chlbx, string[] itemNames, long statesMask)
        // ------------------------------------------------------------------------------------------
        {
            // The list is rebuilt from scratch, so items from a previously shown report or device
            // type never remain.
            chlbx.Items.Clear();
            chlbx.Items.AddRange(itemNames);

            // A long mask has 64 bits, so only the first 64 names can be checked. Names past the
            // 64th are added but stay unchecked, and 1L << i never reaches a shift of 64.
            for (int i = 0; i < Math.Min(64, chlbx.Items.Count); i++)
            {
                // Bit i of the mask checks item i. For example, mask 5 (binary 101) with names A,
                // B, C checks A and C and leaves B clear.
                chlbx.SetItemChecked(i, (statesMask & (1L << i)) != 0);
            }
        }
        // ------------------------------------------------------------------------------------------

        private void cmbx_Device_Abonent_TextChanged(object sender, EventArgs e)
        // -----------------------------------------------------------------
        {
            try
            {
                // This handler is shared by four device-tab combo boxes: abonent, object, report
                // and device type. Each has a list in its Tag whose order matches its Items, so
                // SelectedIndex points into that list.
                ComboBox senderCbx = sender as ComboBox;

                if (null == senderCbx)
                {
                    return;
                }
                // Выбранный абонент изменился - надо обновить резюме выбранного абонента
                // **********************************************************************
                if (senderCbx == cmbx_Device_Abonent)
                {
                    List<Abonents> tagAbonList = senderCbx.Tag as List<Abonents>;

                    // A SelectedIndex beyond the tagged list falls back to its first entry, and an
                    // empty list gives no summary. A missing list or an index of -1 also gives no
                    // summary.
                    Abonents selectedAbonent = ((null == tagAbonList || senderCbx.SelectedIndex < 0) ? null : (senderCbx.SelectedIndex < tagAbonList.Count)
                                                              ? tagAbonList[senderCbx.SelectedIndex]
                                                              : ((tagAbonList.Count > 0)
                                                                 ? tagAbonList[0]
                                                                 : null));
                    if (null != selectedAbonent)
                    {
                        selectedAbonent.GetAddress();

                        // These summary lines do not include the street name, although the abonent
                        // editor shows it.
                        List<string> outStrings = new List<string>()
                        {
                            String.Format("Абонент:   {0}", selectedAbonent.AbonentName),
                            String.Format("Страна:    {0}", selectedAbonent.Countries.CountryName),
                            String.Format("Регион:    {0}", selectedAbonent.Regions.RegionName),
                            String.Format("Нас.пункт: {0}", selectedAbonent.Cities.CityName),
                            String.Format("Район:     {0}", selectedAbonent.Districts.DistrictName),
                            String.Format("Дом:       {0}", selectedAbonent.Abonent_House),
                            String.Format("Квартира:  {0}", selectedAbonent.Abonent_Room)
                        };

                        txbx_Device_AbonentSummary.TextAlign = HorizontalAlignment.Left;
                        txbx_Device_AbonentSummary.Text = String.Join(Environment.NewLine, outStrings);
                    }
                }

                // Выбранный дом изменился - надо обновить резюме выбранного дома
                // **************************************************************
                if (senderCbx == cmbx_Device_Object)
                {
                    List<Objects> tagObjectsList = senderCbx.Tag as List<Objects>;

                    // The same rule as for abonents applies: an index beyond the tagged list falls
                    // back to its first object, and a missing list, an empty list or an index of
                    // -1 gives no summary.
                    Objects selectedObject = ((null == tagObjectsList || senderCbx.SelectedIndex < 0) ? null : (senderCbx.SelectedIndex < tagObjectsList.Count)
                                                              ? tagObjectsList[senderCbx.SelectedIndex]
                                                              : ((tagObjectsList.Count > 0)
                                                                 ? tagObjectsList[0]
                                                                 : null));
                    if (null != selectedObject)
                    {
                        selectedObject.GetAddress();

                        List<string> outStrings = new List<string>()
                        {
                            String.Format("Объект учёта: {0}", selectedObject.ObjectName),
                            String.Format("Страна:       {0}", selectedObject.Countries.CountryName),
                            String.Format("Регион:       {0}", selectedObject.Regions.RegionName),
                            String.Format("Нас.пункт:    {0}", selectedObject.Cities.CityName),
                            String.Format("Район:        {0}", selectedObject.Districts.DistrictName),
                            String.Format("Дом:          {0}", selectedObject.Object_House),
                            String.Format("Квартира:     {0}", selectedObject.Object_Room)
                        };

                        txbx_Device_ObjectSummary.TextAlign = HorizontalAlignment.Left;
                        txbx_Device_ObjectSummary.Text = String.Join(Environment.NewLine, outStrings);
                    }
                }

                // Выбранный отчет изменился - надо обновить резюме выбранного отчета
                // ******************************************************************
                if (senderCbx == cmbx_Device_Report)
                {
                    // Unlike the abonent and object branches, this branch has no fallback to the
                    // first entry; the index is used as it is.
                    List<ReportSettings> tagReportsList = senderCbx.Tag as List<ReportSettings>;

                    if (null != tagReportsList && 0 <= senderCbx.SelectedIndex)
                    {
                        // Here the index is checked only against -1. A SelectedIndex one past
                        // the list throws, and the catch shows it.
                        ReportSettings selectedReport = tagReportsList[senderCbx.SelectedIndex];
                        DevTypes reportDevType = selectedReport.DevTypes;

                        // Each call turns one stored mask into the indented names of the checked
                        // columns. colsNames_Last is built from the one-day column set and mask.
                        var colsNames_Last = GetSelectedReportColsNames(reportDevType.ColNames_Rep1Day, selectedReport.Report_1Day);
                        var colsNames_1Month = GetSelectedReportColsNames(reportDevType.ColNames_Rep1Month, selectedReport.Report_1Month);
                        var colsNames_Daily = GetSelectedReportColsNames(reportDevType.ColNames_RepDaily, selectedReport.Report_Daily);
                        var colsNames_Hourly = GetSelectedReportColsNames(reportDevType.ColNames_RepHourly, selectedReport.Report_Hourly);

                        // The summary lists the report kinds in the order 1 month, daily, 1 day,
                        // hourly. This differs from the order of the calls above, so each variable
                        // must be matched to its heading by name.
                        List<string> outStrings = new List<string>()
                        {
                            String.Format("Название:         {0}", selectedReport.ReportName),
                            String.Format("Для типа прибора: {0}", selectedReport.DevTypes.DevTypeName),

                            "Отчёт за 1 месяц:" + Environment.NewLine +
                                    String.Join(Environment.NewLine, colsNames_1Month),
                            "Отчёт посуточный:" + Environment.NewLine +
                                    String.Join(Environment.NewLine, colsNames_Daily),
                            "Отчёт за 1 день: " + Environment.NewLine +
                                    String.Join(Environment.NewLine, colsNames_Last),
                            "Отчёт почасовой: " + Environment.NewLine +
                                    String.Join(Environment.NewLine, colsNames_Hourly)
                        };

                        txbx_Device_ReportSummary.TextAlign = HorizontalAlignment.Left;
                        txbx_Device_ReportSummary.Text = String.Join(Environment.NewLine, outStrings);
                    }
                }

                // Выбранный тип изменился - надо обновить резюме выбранного типа прибора
                // **********************************************************************
                if (senderCbx == cmbx_Device_DeviceType)
                {
                    List<DevTypes> tagDevTypeList = senderCbx.Tag as List<DevTypes>;

                    if (null != tagDevTypeList && 0 <= senderCbx.SelectedIndex)
                    {
                        // Here the '|' separators are replaced by a line break plus four spaces,
                        // so "A|B|C" shows A right under its heading and B and C indented below
                        // it. GetSelectedReportColsNames instead indents every name.
                        List<string> outStrings = new List<string>()
                        {
                            String.Format("Название:         {0}", tagDevTypeList[senderCbx.SelectedIndex].DevTypeName),

                            "Отчёт за 1 месяц:" + Environment.NewLine +
                                    tagDevTypeList[senderCbx.SelectedIndex].ColNames_Rep1Month.Replace("|", String.Format("{0}    ", Environment.NewLine)),
                            "Отчёт посуточный:" + Environment.NewLine +
                                    tagDevTypeList[senderCbx.SelectedIndex].ColNames_RepDaily.Replace("|", String.Format("{0}    ", Environment.NewLine)),
                            "Отчёт за 1 день: " + Environment.NewLine +
                                    tagDevTypeList[senderCbx.SelectedIndex].ColNames_Rep1Day.Replace("|", String.Format("{0}    ", Environment.NewLine)),
                            "Отчёт почасовой: " + Environment.NewLine +
                                    tagDevTypeList[senderCbx.SelectedIndex].ColNames_RepHourly.Replace("|", String.Format("{0}    ", Environment.NewLine))
                        };

                        txbx_Device_DevTypeSummary.TextAlign = HorizontalAlignment.Left;
                        txbx_Device_DevTypeSummary.Text = String.Join(Environment.NewLine, outStrings);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        // -----------------------------------------------------------------

        private static List<string> GetSelectedReportColsNames(string allColsNames, long selectedMask)
        // **********************************************************************************************
        {
            List<string> selectedNames = new List<string>();
            // StringSplitOptions.None keeps empty names, so positions in the array stay in line
            // with bit positions in the mask. An empty string gives one empty name at bit 0.
            string[] allNamesArr = allColsNames.Split(new string[] { "|" }, StringSplitOptions.None);

            // Bit i selects name i, up to 64 names. For example, "V|T|P" with mask 6 (binary 110)
            // gives "    T" and "    P".
            for (int i = 0; i < Math.Min(64, allNamesArr.Length); i++)
            {
                // Если соответствующий нашей переменной бит в маске выбора позиций в отчёте взведён (т.е. выбран) - то включаем имя переменной в описание отчёта
                if ((selectedMask & (1L << i)) != 0)
                {
                    selectedNames.Add("    " + allNamesArr[i]);
                }
            }
            // A mask with no bit set among the existing names yields a single placeholder line
            // instead of an empty list. This keeps the summary from showing an empty section under
            // a heading.
            if (selectedNames.Count <= 0)
            {
                return new List<string>() { "    Столбцы не выбраны" };
            }
            else
            {
                return selectedNames;
            }
        }
        // **********************************************************************************************

        private void cmbx_Report_DeviceType_SelectedIndexChanged(object sender, EventArgs e)
        // ----------------------------------------------------------------------------------
        {
            try
            {
                // The check lists are relabelled with the newly chosen device type's column names
                // but keep the stored report's masks. Bit i therefore now marks the i-th column of
                // the new type, and nothing is written to the database here.
                List<DevTypes> tagDevTypeList = cmbx_Report_DeviceType.Tag as List<DevTypes>;

                if (null != tagDevTypeList &&
                    0 <= cmbx_Report_DeviceType.SelectedIndex &&
                    null != m_Reports_SelectedRow)
                {
                    DevTypes selectedDevType = tagDevTypeList[cmbx_Report_DeviceType.SelectedIndex];

                    // The report Id comes from the row last remembered by
                    // dgv_Abonents_ContentDB_SelectionChanged and not from the report grid's
                    // current selection.
                    long selectedRecordID = (long)m_Reports_SelectedRow.Cells[0].Value;

                    ReportSettings foundRecord_Report =
                        MyContext.LocalDB_Context_SQLite.Table_ReportSettings.
                            DefaultIfEmpty(null).
                                FirstOrDefault(x => x.Id == selectedRecordID);

                    FillChlbxByParamNames(chlbx_Report_1Day, selectedDevType.ColNames_Rep1Day.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_1Day);
                    FillChlbxByParamNames(chlbx_Report_1Month, selectedDevType.ColNames_Rep1Month.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_1Month);
                    FillChlbxByParamNames(chlbx_Report_Daily, selectedDevType.ColNames_RepDaily.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_Daily);
                    FillChlbxByParamNames(chlbx_Report_Hourly, selectedDevType.ColNames_RepHourly.Split(new string[] { "|" }, StringSplitOptions.None), foundRecord_Report.Report_Hourly);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        // ----------------------------------------------------------------------------------

        private void btn_Record_Export_Click(object sender, EventArgs e)
        // --------------------------------------------------------------------------------
        {
            try
            {
                if (tc_TablesDB.SelectedTab == null)
                {
                    MessageBox.Show("Не выбрана ни одна вкладка - не знаю что экспортировать!");
                }
                else
                {
                    // Nothing is written unless a file name was chosen and the selected tab filled
                    // exportingProperties. A cancelled dialog, or a tab other than abonents,
                    // objects or reports, ends with no file and no message.
                    string targetFileName = "";
                    List<PropertyInfo> exportingProperties = null;

                    List<string> dataStrings = new List<string>();

                    // The filter string holds display/pattern pairs separated by '|': a CSV
                    // pattern and an all-files pattern.
                    saveFileDialog1.Filter = "Файлы *.CSV|*.csv|Все файлы|*.*";

                    if (DialogResult.OK == saveFileDialog1.ShowDialog())
                    {
                        targetFileName = saveFileDialog1.FileName;

                        if (tc_TablesDB.SelectedTab == tp_Abonents)
                        {
                            // The columns are all instance properties declared on the Abonents
                            // type itself, public and non-public. Their order here fixes both the
                            // header and the order of every row's fields.
                            exportingProperties = typeof(Abonents).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();

                            // GetAddress is called on each record before its properties are read,
                            // as in the grid selection handler.
                            foreach (var item in MyContext.LocalDB_Context_SQLite.Table_Abonents)
                            {
                                item.GetAddress();

                                var oneRowStrings = new List<string>();
                                foreach (var propInfo in exportingProperties)
                                {
                                    var resultPropValue = propInfo.GetValue(item, null);
                                    // A null property value becomes an empty field. Other values
                                    // are written with ToString, so a reference or collection
                                    // property writes whatever its ToString returns.
                                    oneRowStrings.Add((null != resultPropValue ? resultPropValue.ToString() : ""));
                                }
                                // Fields are joined with ';' with no quoting or escaping. A value
                                // that itself contains ';' or a line break therefore shifts the
                                // columns of that line when the file is read back.
                                dataStrings.Add(String.Join(";", oneRowStrings));
                            }
                        }

                        if (tc_TablesDB.SelectedTab == tp_Objects)
                        {
                            exportingProperties = typeof(Objects).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();

                            foreach (var item in MyContext.LocalDB_Context_SQLite.Table_Objects)
                            {
                                item.GetAddress();

                                var oneRowStrings = new List<string>();
                                foreach (var propInfo in exportingProperties)
                                {
                                    var resultPropValue = propInfo.GetValue(item, null);
                                    oneRowStrings.Add((null != resultPropValue ? resultPropValue.ToString() : ""));
                                }
                                dataStrings.Add(String.Join(";", oneRowStrings));
                            }
                        }

                        if (tc_TablesDB.SelectedTab == tp_ReportSettings)
                        {
                            // Report settings are exported without a GetAddress call; otherwise
                            // they follow the same reflection steps as abonents and objects.
                            exportingProperties = typeof(ReportSettings).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();

                            foreach (var item in MyContext.LocalDB_Context_SQLite.Table_ReportSettings)
                            {
                                var oneRowStrings = new List<string>();
                                foreach (var propInfo in exportingProperties)
                                {
                                    var resultPropValue = propInfo.GetValue(item, null);
                                    oneRowStrings.Add((null != resultPropValue ? resultPropValue.ToString() : ""));
                                }
                                dataStrings.Add(String.Join(";", oneRowStrings));
                            }
                        }
                    }
                    // An empty table writes no file at all, not even a header line.
                    if (!String.IsNullOrWhiteSpace(targetFileName) &&
                        null != exportingProperties &&
                        dataStrings.Count > 0)
                    {
                        // Добавляем ещё в самое начало строку с заголовком таблицы
                        dataStrings.Insert(0, String.Join(";", exportingProperties.Select(x => x.Name).ToList()));

                        // File.WriteAllLines with Encoding.UTF8 writes a byte-order mark at the
                        // start and replaces any existing file of that name.
                        File.WriteAllLines(targetFileName, dataStrings.ToArray(), Encoding.UTF8);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        // --------------------------------------------------------------------------------

        private void btn_Record_Import_Click(object sender, EventArgs e)
        // -------------------------------------------------------------
        {
            try
            {
                if (tc_TablesDB.SelectedTab == null)
                {
                    MessageBox.Show("Не выбрана ни одна вкладка - не знаю куда импортировать!");
                }
                else
                {
                    // The list starts empty rather than null. For a tab without an import routine
                    // it stays empty, so no row is ever rejected and the import still reports
                    // completion.
                    List<PropertyInfo> exportingProperties = new List<PropertyInfo>();
                    List<string> headerStrings = new List<string>();
                    // Весь CSV-файл, читаемый построчно
                    List<string> allDataStrings = new List<string>();

                    openFileDialog1.Filter = "Файлы *.CSV|*.csv|Все файлы|*.*";

                    if (DialogResult.OK == openFileDialog1.ShowDialog())
                    {
                        // The whole file is read into memory. An empty file has no header and no
                        // rows, yet the tables and address combo boxes are still refreshed.
                        allDataStrings = File.ReadAllLines(openFileDialog1.FileName).ToList();

                        if (null != allDataStrings)
                        {
                            foreach (var oneRow in allDataStrings)
                            {
                                if (allDataStrings.IndexOf(oneRow) == 0)
                                {
                                    // Первая строка - заголовок
                                    headerStrings = oneRow.Split(new string[] { ";" }, StringSplitOptions.None).ToList();
                                }
                                else
                                {
                                    // Rows are split exactly as export joins them, on ';' with
                                    // empty fields kept. A blank line becomes a single empty
                                    // value.
                                    var importedValues = oneRow.Split(new string[] { ";" }, StringSplitOptions.None).ToList();

                                    if (null != importedValues)
                                    {
                                        if (tc_TablesDB.SelectedTab == tp_Abonents)
                                        {
                                            exportingProperties = ProcessImport_Abonent(headerStrings, importedValues);
                                        }

                                        if (tc_TablesDB.SelectedTab == tp_Objects)
                                        {
                                            exportingProperties = ProcessImport_Object(headerStrings, importedValues);
                                        }

                                        if (tc_TablesDB.SelectedTab == tp_ReportSettings)
                                        {
                                            exportingProperties = ProcessImport_Report(headerStrings, importedValues);
                                        }

                                        // A null result means the file's header did not match the
                                        // target table. The import stops here without refreshing
                                        // the grids; rows handled before this one are not rolled
                                        // back by this handler.
                                        if (null == exportingProperties)
                                        {
                                            MessageBox.Show("Неверный формат - проверьте импортируемый файл!");
                                            return;
                                        }
                                    }
                                }
                            }

                            // Обновляем таблицы, залитые данными из импортированного файла
                            if (tc_TablesDB.SelectedTab == tp_Abonents)
                            {
                                // The grids are refreshed only after every row has been processed,
                                // so rows added during the loop appear together.
                                RefreshTable_Abonents();
                            }
                            if (tc_TablesDB.SelectedTab == tp_Objects)
                            {
                                RefreshTable_Objects();
                            }
                            if (tc_TablesDB.SelectedTab == tp_ReportSettings)
                            {
                                RefreshTable_Reports();
                            }

                            // В конце-концов перезаписываем инфу в улицах домах и их заголовках
                            Refresh_AddressComboBoxes(MyContext.LocalDB_Context_SQLite);

                            // The message is also shown when every row was skipped, for example as
                            // a duplicate name.
                            MessageBox.Show("Импорт завершён.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A row that the database refused stays pending in the shared context and would
                // fail every later save, so it is discarded; rows saved before it stay.
                EntityDB_SettingsDB_SQLite.UndoAllChangesDB();
                MessageBox.Show(ex.ToString());
            }
        }
        // -------------------------------------------------------------

        private static List<PropertyInfo> ProcessImport_Abonent(List<string> headerInfo_Ext, List<string> rowValues)
        // **********************************************************************************************************
        {
            // Загружаем шапку файла импортируемой таблицы (для сверки с возможностью её автоматической записи в нашу таблицу)
            Abonents importingRecord = new Abonents();

            // Первая запись абонента - заносится в импортируемую таблицу первой же записью
            var resultPropInfo = typeof(Abonents).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).ToList();

            // The check stops at the first header name that has no matching declared property on
            // Abonents. An empty header list never sets the flag.
            var badFormatPresents = false;

            foreach (var oneStr in headerInfo_Ext)
            {
                // Names are compared by exact, case-sensitive string equality with the property
                // names that export writes into the header.
                badFormatPresents = (null == resultPropInfo.DefaultIfEmpty(null).FirstOrDefault(x => (x.Name == oneStr)));

                if (badFormatPresents)
                {
                    break;
                }
            }

            // Returning null rejects the whole row. The import handler then stops, so one unknown
            // column rejects the file from its first data row onward.
            if (badFormatPresents)
            {
                resultPropInfo = null;
            }
            else
            {
                foreach (var oneProp in resultPropInfo)
                {
                    // Properties with no column in the file are skipped and keep the values a new
                    // Abonents gets when it is constructed.
                    var propIndex = headerInfo_Ext.IndexOf(oneProp.Name);
                    if (propIndex < 0)
                    {
                        continue;
                    }

                    object resultVal = null;

                        // Convert.ChangeType handles plain values such as numbers and text. When
                        // it throws, for example on an empty field for a numeric property, the
                        // value is passed to TryParseImportingAddress with the target type. A row
                        // with fewer fields than the header throws in both places, and that
                        // exception reaches the import handler's catch.
                        try
                        {
                            resultVal = Convert.ChangeType(rowValues[propIndex], oneProp.PropertyType);
                        }
                        catch (Exception)
                        {
                            resultVal = TryParseImportingAddress(rowValues[propIndex], oneProp.PropertyType);
                        }

                    oneProp.SetValue(importingRecord, resultVal);
                }

                // The Id read from the file is overwritten with 0, so the file's key is never
                // written to the table.
                importingRecord.Id = 0;
                // The Devices value filled from the file is cleared, so no device data read from
                // the text is stored with the new abonent.
                importingRecord.Devices = null;

                // Записываем вроде бы правильно (по крайней мере по точной строке названия абонента) - интегрируем данную запись в таблицу, нм
                if (null == MyContext.LocalDB_Context_SQLite.Table_Abonents.
                                DefaultIfEmpty(null).
                                    FirstOrDefault(x => x.AbonentName == importingRecord.AbonentName))
                {
                    // Each accepted row is saved at once. A later failure in the same file does
                    // not undo abonents already saved here.
                    MyContext.LocalDB_Context_SQLite.Table_Abonents.Add(importingRecord);
                    MyContext.LocalDB_Context_SQLite.SaveChanges();
                }
                // Непорядок с записью - выплясываем выкогдариком!!
                else
                {
                    // An abonent whose name already exists is skipped, and any pending changes are
                    // discarded. The property list is still returned non-null, so the import moves
                    // on to the next row.
                    EntityDB_SettingsDB_SQLite.UndoAllChangesDB();
                }
            }
            // The caller only checks this result for null; its contents are not used further.
            return resultPropInfo;
        }
        // **********************************************************************************************************
    }
}
