/*
 * Reads archive records from a device and shows them in a grid, either one row per record or one
 * column per record. The user picks an archive type, a channel and a range, given as a begin date
 * plus either an end date or a record count. Two device interfaces are handled: with the v1
 * interface each finished record asks for the next one in LoadSingleArchRecord_v1, while with the
 * v3 interface button_ReadArch_Click builds a list of tasks that the completion handler starts one
 * after another. Device callbacks reach m_HisRecord_TransactionDone_THR2_AutoInvoke, which moves
 * them onto the UI thread and only acts while mv_InvokeEnabled is true; that flag is set by the
 * Load handler and cleared in Dispose. The Enabled state of the cancel button serves as the
 * running flag: reading continues only while it stays enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using GALDELIX.DataIO;


namespace GALDELIX.Forms
{
    /// <summary>
    /// Класс для пользовательского контрола просмотра и считывания архивной информации.
    /// <para>Graphical user interface to read and see archived data.</para>
    /// </summary>
    internal partial class UserControl_ViewDataArch : UserControl
    {
        /// <summary>
        /// Holds the device only when it implements at least one of the two archive interfaces;
        /// otherwise the SlaveDeviceRef setter stores null here.
        /// </summary>
        private GALDELIX.DataIO.SlaveDevice_v3 m_SlaveDeviceRef;
        /// <summary>
        /// Set only when the device implements the v1 interface and not the v3 one, so at most one
        /// of the two reading paths is active.
        /// </summary>
        private GALDELIX.DataIO.IHasArchivesAndReports m_IReadArchives_v1;
        /// <summary>
        /// Set when the device implements the v3 interface; this path builds task lists instead of
        /// chaining single records.
        /// </summary>
        private GALDELIX.DataIO.IHasArchivesAndReports_v3 m_IReadArchives_v3;
        /// <summary>
        /// Variables that make up one v3 archive record. They are fetched at each read, passed to
        /// the read tasks, and then formatted by LoadSingleArchRecord_v3 after each task finishes.
        /// </summary>
        private System.Collections.Generic.IList<GALDELIX.DataIO.ASlaveVariable> m_VariablesForArchiveRecord_v3;
        /// <summary>
        /// Filled as the out argument of GetVariablesForArchiveRecord when a v3 read starts.
        /// </summary>
        private object m_ArchiveRecordContainer;
        /// <summary>
        /// Ordered v3 tasks for the current read. The completion handler finds a finished task by
        /// its index and starts the next one, so only one task runs at a time. Index 0 may be the
        /// prepare task. The list can grow during a run when the first task reports interval data
        /// and more read tasks are appended.
        /// </summary>
        private System.Collections.Generic.IList<HighPriorityTask> m_TasksToReadArchData_v3;
        /// <summary>
        /// Task that reads the device's channel list. When it finishes, the channel combo box is
        /// rebuilt. Its result is also used in button_ReadArch_Click to turn the selected channel
        /// name into a channel id.
        /// </summary>
        private GALDELIX.DataIO.HPTask_ReadDataArchiveInfo_UniReport_v3 m_TaskOfRead_DataArchiveInfo;

        /// <summary>
        /// Время начала по умолчанию - начало дня запуска графического модуля.
        /// </summary>
        private DateTime m_beginDT = DateTime.Now.Date;
        /// <summary>
        /// Время окончания по умолчанию - текущий момент времени запуска графического модуля.
        /// </summary>
        private DateTime m_endDT = DateTime.Now;

        /// <summary>
        /// Builds only the child controls; SlaveDeviceRef must be assigned before a read can do
        /// anything.
        /// </summary>
        public UserControl_ViewDataArch()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Свойство для установки ссылки на моноблочное устройство, с которым работать контрол.
        /// <para>Property to set reference to main data instance to work with.</para>
        /// </summary>
        public GALDELIX.DataIO.SlaveDevice_v3 SlaveDeviceRef
        {
            get
            {
                return m_SlaveDeviceRef;
            }
            set
            {
                // Decides which interface view to use. If the device implements both, the v3 path
                // wins.
                bool isDataArchive = value is IHasArchivesAndReports;
                bool isDataArchive_v3 = value is IHasArchivesAndReports_v3;

                if (isDataArchive && isDataArchive_v3)
                    isDataArchive = false;

                // Unsupported device or null: reading is disabled and both combo boxes are
                // emptied, so no stale archive types or channels stay selectable.
                if (!(isDataArchive || isDataArchive_v3))
                {
                    button_ReadArch.Enabled = false;
                    buttonCancelReadArch.Enabled = false;
                    groupBox1.Enabled = true;
                    comboBox_ArchType.SelectedItem = null;
                    comboBox_Channel.SelectedItem = null;
                    comboBox_ArchType.Items.Clear();
                    comboBox_Channel.Items.Clear();
                }
                
                // Both views are reset first, so switching devices never leaves a view of the
                // previous device behind.
                m_SlaveDeviceRef = isDataArchive || isDataArchive_v3 ? value : null;
                m_IReadArchives_v1 = null;
                m_IReadArchives_v3 = null;

                if (isDataArchive)
                {
                    m_IReadArchives_v1 = (IHasArchivesAndReports)value;

                    // The v1 device supplies the type/description pairs itself. Combo items are
                    // added in the same order, so combo index i maps to m_MapArchType[i].Key.
                    m_MapArchType = m_IReadArchives_v1.SupportedArchives;

                    comboBox_ArchType.Items.Clear();

                    for (int i = 0; i < m_MapArchType.Length; i++)
                        comboBox_ArchType.Items.Add(m_MapArchType[i].Value);

                    // Selecting the first item raises comboBox_ArchType_SelectedIndexChanged,
                    // which indexes m_MapArchType; that is why the map is assigned before this
                    // point.
                    if (comboBox_ArchType.Items.Count > 0)
                        comboBox_ArchType.SelectedIndex = 0;

                    if (comboBox_ArchType.Items.Count < 2)
                        comboBox_ArchType.Enabled = false;


                    // The v1 path has no channel list. The combo stays empty, so
                    // button_ReadArch_Click keeps its default channel id.
                    comboBox_Channel.Items.Clear();
                    comboBox_Channel.Enabled = false;
                }

                if (isDataArchive_v3)
                {
                    m_IReadArchives_v3 = (IHasArchivesAndReports_v3)value;

                    comboBox_ArchType.Items.Clear();
                    // The device lists its archive types. If the array is null, no type items are
                    // added for this device.
                    ArchiveTypeEnum[] archiveTypeArr = m_IReadArchives_v3.DataArchives;

                    if (archiveTypeArr != null)
                    {
                        // Descriptions for the enum values. Each supported type is matched by a
                        // linear search, and the map and the combo items are filled in step so the
                        // indexes stay aligned.
                        KeyValuePair<ArchiveTypeEnum, string>[] possiblePairs = GALDELIX.CVT.EnumDescriptionExtractor<ArchiveTypeEnum>.GetDescriptions();
                        
                        m_MapArchType = new KeyValuePair<ArchiveTypeEnum, string>[archiveTypeArr.Length];
                        
                        for (int i = 0; i < archiveTypeArr.Length; i++)
                        {
                            // Stays null when the enum value has no matching description pair.
                            string str = null;

                            for (int lidx = 0; lidx < possiblePairs.Length; lidx++)
                            {
                                if (possiblePairs[lidx].Key == archiveTypeArr[i])
                                {
                                    str = possiblePairs[lidx].Value;
                                    break;
                                }
                            }

                            m_MapArchType[i] = new KeyValuePair<ArchiveTypeEnum, string>(archiveTypeArr[i], str);

                            comboBox_ArchType.Items.Add(str);
                        }

                        if (comboBox_ArchType.Items.Count > 0)
                            comboBox_ArchType.SelectedIndex = 0;

                        if (comboBox_ArchType.Items.Count < 2)
                            comboBox_ArchType.Enabled = false;
                    }
                }

                // Final pass shared by both paths: select the first item of each combo box if
                // there is one.
                if (comboBox_Channel.Items.Count > 0)
                    comboBox_Channel.SelectedIndex = 0;
                
                comboBox_Channel.Enabled = comboBox_Channel.Items.Count > 1;

                if (comboBox_ArchType.Items.Count > 0)
                    comboBox_ArchType.SelectedIndex = 0;

                if (comboBox_Channel.Items.Count > 0)
                    comboBox_Channel.SelectedIndex = 0;
                
                // A combo box is enabled only when it offers a real choice, i.e. more than one
                // item.
                comboBox_ArchType.Enabled = comboBox_ArchType.Items.Count > 1;
                comboBox_Channel.Enabled = comboBox_Channel.Items.Count > 1;
            }
        }

        /// <summary>
        /// Parallel to the items of comboBox_ArchType: the selected index of the combo box picks
        /// the archive type key.
        /// </summary>
        private KeyValuePair<GALDELIX.DataIO.ArchiveTypeEnum, string>[] m_MapArchType;
        /// <summary>
        /// Volatile because device callback threads read it. It is false until the Load handler
        /// runs and false again once Dispose starts, so callbacks arriving outside that window are
        /// dropped.
        /// </summary>
        private volatile bool mv_InvokeEnabled = false;
        private bool m_LinkChannelAvailable = false;

        /// <summary>
        /// Свойство - доступен ли работать с устройством-напарником.
        /// </summary>
        public bool LinkChannelAvailable
        {
            get
            {
                return m_LinkChannelAvailable;
            }
            set
            {
                // The read button follows link availability. Losing the link also disables the
                // cancel button, which the read loops treat as a stop request, and restores the
                // display-mode group and the cancel text.
                button_ReadArch.Enabled = value;

                if (!value)
                {
                    buttonCancelReadArch.Enabled = false;
                    groupBox1.Enabled = true;
                    buttonCancelReadArch.Text = "Отмена";
                }

                m_LinkChannelAvailable = value;
            }
        }

        /// <summary>
        /// Получить объект, содержащий настройки некоторых свойств контрола.
        /// <para>Get object containing settings of some properties of this user control.</para>
        /// </summary>
        /// <returns></returns>
        public object GetUserControlSettings()
        {
            // Snapshot of the display mode and the record count. The decimal spinner value is
            // truncated to int.
            return 
                new UserControlSettingsContainer()
                {
                    IsNextRowMode = radioButton_ShowByRows.Checked,
                    RecordsCount = (int)numericUpDown_RecordsCount.Value,
                };
        }

        /// <summary>
        /// Установить значения свойств контрола, используя объект-контейнер.
        /// <para>Set properties of user control using container object - returned by previous call to GetUserControlSettings method.</para>
        /// </summary>
        /// <param name="value"></param>
        public void SetUserControlSettings(object value)
        {
            // Any object that is not a settings container, including null, is ignored without
            // error.
            UserControlSettingsContainer uscSettingsContainer = value as UserControlSettingsContainer;

            if (uscSettingsContainer != null)
            {
                if (uscSettingsContainer.IsNextRowMode)
                    radioButton_ShowByRows.Checked = true;
                else
                    radioButton_ShowByColumns.Checked = true;

                // An out-of-range count is skipped and the current value is kept, because
                // NumericUpDown.Value throws when set outside Minimum..Maximum. With the designer
                // Minimum of 1 and the default Maximum of 100, a stored count of 150 is ignored.
                if (uscSettingsContainer.RecordsCount >= numericUpDown_RecordsCount.Minimum &&
                    uscSettingsContainer.RecordsCount <= numericUpDown_RecordsCount.Maximum)
                    numericUpDown_RecordsCount.Value = uscSettingsContainer.RecordsCount;
            }
        }

        /// <summary>
        /// Метод, вызываемый при готовности значений в отдельной записи архива.
        /// Предназначен для последовательного вызова из задачи чтения записей архива.
        /// <para>Method to be called when archive record is read asynchronously.
        /// Designed to be executed as method of any task to read next/previous records.</para>
        /// </summary>
        /// <param name="archRecordTask">Task that finished reading of archive record.</param>
        private void LoadSingleArchRecord_v1(HPTask_ReadSingleArchRecord_Generic archRecordTask)
        {
            // Values come from the record's variable group when present, otherwise from the task's
            // flat variable list.
            System.Collections.Generic.List<GALDELIX.DataIO.ASlaveVariable> varList = archRecordTask.SingleRecGroupOfVariables != null ?
                    archRecordTask.SingleRecGroupOfVariables.VariablesList : archRecordTask.SingleRecVariables;

            if (radioButton_ShowByRows.Checked)
            {
                // On the first record in row mode, one column is created per variable with the
                // header "name,unit". The unit part is dropped when the unit is empty.
                if (archRecordTask.IsFirstRead)
                {
                    dataGridView_ArchData.RowHeadersVisible = false;
                    
                    string columnName = null;
                    int colIx;

                    for (int i = 0; i < varList.Count; i++)
                    {
                        columnName = varList[i].Name;
                        
                        if (!string.IsNullOrEmpty(varList[i].MeasUnitStr))
                            columnName += "," + varList[i].MeasUnitStr;

                        colIx = dataGridView_ArchData.Columns.Add("Column_" + i, columnName);
                        dataGridView_ArchData.Columns[colIx].SortMode = DataGridViewColumnSortMode.NotSortable;
                        dataGridView_ArchData.Columns[colIx].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                        dataGridView_ArchData.Columns[colIx].MinimumWidth = 100;
                        dataGridView_ArchData.Columns[colIx].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    }
                }

                // Each record becomes one new row, whether the read succeeded or not.
                int rIx = dataGridView_ArchData.Rows.Add();

                if (archRecordTask.LastTransactionResult == TransactionResult.Done)
                {
                    for (int i = 0; i < varList.Count; i++)
                    {
                        string prevStr = varList[i].FormatStr;

                        if (varList[i].MeasUnitStr == "м³")
                            varList[i].FormatStr = "N3";


                        varList[i].GetFormattedValue();

                        varList[i].FormatStr = prevStr;

                        string strValue = varList[i].GetFormattedValue();
                        dataGridView_ArchData[i, rIx].Value = strValue;
                        dataGridView_ArchData[i, rIx].Tag = varList[i];
                    }
                }
                else
                    for (int i = 0; i < varList.Count; i++)
                        dataGridView_ArchData[i, rIx].Value = "-";


                // Auto-scroll: once there are more than 10 rows, every 5th row scrolls the grid so
                // that the last 10 rows are visible. For example, with 15 rows the first displayed
                // row becomes index 5.
                if (dataGridView_ArchData.RowCount > 10 && 
                    (dataGridView_ArchData.RowCount % 5) == 0)
                    dataGridView_ArchData.FirstDisplayedScrollingRowIndex = dataGridView_ArchData.RowCount - 10;
            }
            else
            {
                // In column mode each record adds a column headed by its requested timestamp. The
                // column name uses the current count plus one, so names stay distinct.
                int colIx = dataGridView_ArchData.Columns.Add("Column_" + (dataGridView_ArchData.Columns.Count + 1).ToString(),
                    archRecordTask.RequestedRecordDateTime.ToString("yyyy.MM.dd HH:mm:ss"));

                dataGridView_ArchData.Columns[colIx].Width = 130;
                dataGridView_ArchData.Columns[colIx].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView_ArchData.Columns[colIx].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                dataGridView_ArchData.Columns[colIx].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;


                // Only the first column, with an empty grid, creates the rows: one per variable,
                // headed "name,unit". Here the unit is appended whenever it is not null, so an
                // empty unit gives a header ending in a comma.
                if (dataGridView_ArchData.RowCount == 0 && colIx == 0)
                {
                    dataGridView_ArchData.RowTemplate.Height = 40;
                    dataGridView_ArchData.RowHeadersVisible = true;
                    dataGridView_ArchData.RowHeadersWidth = 290;
                    dataGridView_ArchData.RowCount = varList.Count;

                    for (int i = 0; i < varList.Count; i++)
                    {
                        string rowName = varList[i].Name;
                        
                        if (varList[i].MeasUnitStr != null)
                            rowName += "," + varList[i].MeasUnitStr;

                        dataGridView_ArchData.Rows[i].HeaderCell.Value = rowName;
                    }
                }

                if (archRecordTask.LastTransactionResult == TransactionResult.Done)
                {
                    for (int i = 0; i < varList.Count && i < dataGridView_ArchData.RowCount; i++)
                    {
                        string prevStr = varList[i].FormatStr;

                        // Variables in cubic metres are formatted with three decimals (N3) for
                        // this cell only; their own FormatStr is restored right after.
                        if (varList[i].MeasUnitStr == "м³")
                            varList[i].FormatStr = "N3";


                        string sValue = varList[i].GetFormattedValue();

                        varList[i].FormatStr = prevStr;

                        // Date/time variables ignore their own format and always show the full
                        // "yyyy.MM.dd HH:mm:ss" timestamp.
                        if (varList[i] is SlaveVar_DateTime)
                            sValue = ((SlaveVar_DateTime)varList[i]).VariableValue.ToString("yyyy.MM.dd HH:mm:ss");

                        dataGridView_ArchData[colIx, i].Value = sValue;
                        
                        dataGridView_ArchData[colIx, i].Tag = varList[i];
                    }
                }
                else
                {
                    // Text for a failed record: NoAnswer gives "НЕТ ОТВЕТА", ProtocolException
                    // leaves "-", and any other failure gives "ОШИБКА ЧТЕНИЯ".
                    string valStr = "-";

                    if (archRecordTask.LastTransactionResult == TransactionResult.NoAnswer)
                        valStr = "НЕТ ОТВЕТА";
                    else if (archRecordTask.LastTransactionResult != TransactionResult.ProtocolException)
                        valStr = "ОШИБКА ЧТЕНИЯ";

                    for (int i = 0; i < varList.Count; i++)
                        dataGridView_ArchData[colIx, i].Value = valStr;
                }

                // Keeps the newest records in view. With 3 or more columns the first displayed
                // column is count minus 3 (7 columns give index 4); otherwise it is the last
                // column.
                dataGridView_ArchData.FirstDisplayedScrollingColumnIndex = dataGridView_ArchData.ColumnCount >= 3 ?
                     (dataGridView_ArchData.ColumnCount - 3) : (dataGridView_ArchData.ColumnCount - 1);
            }// end of else by Rows

            // A ProtocolException continues the chain like a successful read, so one bad record
            // does not end the read; any other failure ends it.
            bool readAllRequestedRecords = false;

            if ((archRecordTask.LastTransactionResult == TransactionResult.Done) ||
                (archRecordTask.LastTransactionResult == TransactionResult.ProtocolException))
            {
                // Records read so far are counted as rows in row mode and as columns in column
                // mode.
                int currRecsCount = radioButton_ShowByRows.Checked ? dataGridView_ArchData.RowCount : dataGridView_ArchData.ColumnCount;
                DateTime endDT = this.dateTimePicker_ArchEnd.Value;

                // The end date is truncated to the archive step before comparing. For an hour
                // archive, 14:37 becomes 14:00; for a month archive, 15 March becomes 1 March.
                // Other types keep the picker value unchanged.
                switch (archRecordTask.ArchRecordType)
                {
                    case ArchiveTypeEnum.Hour:
                        endDT = endDT.Date.AddHours(endDT.Hour);
                        break;
                    case ArchiveTypeEnum.Day:
                        endDT = endDT.Date;
                        break;
                    case ArchiveTypeEnum.Month:
                        endDT = new DateTime(endDT.Year, endDT.Month, 1);
                        break;
                }

                // Continue when count mode still has fewer records than requested, or when
                // end-date mode has not yet reached the truncated end.
                if ((this.radioButton_UseRecsNum.Checked && currRecsCount < this.numericUpDown_RecordsCount.Value) ||
                    (this.radioButton_UseEndInterval.Checked && archRecordTask.RequestedRecordDateTime < endDT))
                {
                    // The next requested timestamp is one step later: an hour, a month, or
                    // otherwise a day (Day and every other type). For example, 13:00 in an hour
                    // archive becomes 14:00.
                    DateTime dtNextReading = archRecordTask.RequestedRecordDateTime;

                    switch (archRecordTask.ArchRecordType)
                    {
                        case ArchiveTypeEnum.Hour:
                            dtNextReading = dtNextReading.AddHours(1);
                            break;
                        case ArchiveTypeEnum.Day:
                        default:
                            dtNextReading = dtNextReading.AddDays(1);
                            break;
                        case ArchiveTypeEnum.Month:
                            dtNextReading = dtNextReading.AddMonths(1);
                            break;
                    }
                    

                    // The cancel button stays enabled during a read, and pressing it disables it.
                    // So an enabled button means "keep going", and the task Tag is passed on to
                    // the next request.
                    if (this.buttonCancelReadArch.Enabled)
                        m_IReadArchives_v1.BeginReadNextArchiveRecord(dtNextReading, null, archRecordTask.Tag);
                    else
                        readAllRequestedRecords = true;
                }
                else
                    readAllRequestedRecords = true;
            }
            else
            {
                readAllRequestedRecords = true;
            }

            // Reading has ended, by completion, failure or cancel. All inputs are unlocked and the
            // cancel button is reset.
            if (readAllRequestedRecords)
            {
                this.button_ReadArch.Enabled = true;
                this.numericUpDown_RecordsCount.Enabled = true;
                this.radioButton_UseRecsNum.Enabled = true;
                this.radioButton_UseEndInterval.Enabled = true;
                this.dateTimePicker_ArchEnd.Enabled = true;
                this.dateTimePicker_ArchBegin.Enabled = true;
                this.label17.Enabled = true;
                this.comboBox_Channel.Enabled = comboBox_Channel.Items.Count > 1;
                this.label18.Enabled = true;
                this.comboBox_ArchType.Enabled = true;
                this.label15.Enabled = true;
                this.buttonCancelReadArch.Enabled = false;
                this.groupBox1.Enabled = true;
                this.buttonCancelReadArch.Text = "Отмена";
            }
        }


        /// <summary>
        /// Спомогательный метод, добавляющий новую строку представления данных для одной единственной записи.
        /// <para>Method that add readed archive record data to data grid view. </para>
        /// </summary>
        /// <param name="archRecordTask"></param>
        /// <param name="taskIdx"></param>
        private void LoadSingleArchRecord_v3(HighPriorityTask archRecordTask, int taskIdx)
        {
            // The caller passes only tasks of this type, so the cast holds.
            HPTask_ReadSingleArchRecord_UniReport_v3 singleArchTask = (HPTask_ReadSingleArchRecord_UniReport_v3)archRecordTask;
            IList<ASlaveVariable> varList = m_VariablesForArchiveRecord_v3;
            // In column mode the header shows the requested record number when the read was by
            // number, and otherwise the requested timestamp.
            string requestedRecordArgStr =  "-";

            if (singleArchTask.RequestedRecordNumber.HasValue)
                requestedRecordArgStr =  singleArchTask.RequestedRecordNumber.ToString();
            else
                requestedRecordArgStr =  singleArchTask.RequestedRecordDateTime.ToString("yyyy.MM.dd HH:mm:ss");

            if (singleArchTask.LastTransactionResult == TransactionResult.Done)
                singleArchTask.ReadedRecordDateTime.ToString("yyyy.MM.dd HH:mm:ss");

            if (radioButton_ShowByRows.Checked)
            {
                // Columns are built once per read: the first data task finds the grid without
                // columns. taskIdx may be 1 because index 0 can be the prepare task. Hidden
                // variables get no column, and each column Tag keeps its variable for the
                // double-click handler.
                if(taskIdx <= 1 && dataGridView_ArchData.Columns.Count == 0)
                {
                    dataGridView_ArchData.RowHeadersVisible = false;

                    string columnName = null;
                    int colIx;

                    for (int i = 0; i < varList.Count; i++)
                    {
                        if ((varList[i].SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) == 0)
                        {
                            columnName = varList[i].Name;

                            if (!string.IsNullOrEmpty(varList[i].MeasUnitStr))
                                columnName += "," + varList[i].MeasUnitStr;

                            colIx = dataGridView_ArchData.Columns.Add("Column_" + i, columnName);
                            dataGridView_ArchData.Columns[colIx].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dataGridView_ArchData.Columns[colIx].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                            dataGridView_ArchData.Columns[colIx].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                            dataGridView_ArchData.Columns[colIx].Tag = varList[i];
                        }
                    }
                }
                
                int rIx = dataGridView_ArchData.Rows.Add();

                if (archRecordTask.LastTransactionResult == TransactionResult.Done)
                {
                    // Hidden variables are skipped, so the cell index counts only visible ones.
                    // For variables A, hidden B and C, A goes to column 0 and C to column 1.
                    int accpetedVariablesCount = 0;

                    for (int i = 0; i < varList.Count; i++)
                    {
                        if ((varList[i].SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) != 0)
                            continue;

                        string strValue = varList[i].GetFormattedValue();

                        dataGridView_ArchData[accpetedVariablesCount, rIx].Value = strValue;

                        accpetedVariablesCount++;
                    }
                }
                else
                    for (int i = 0; i < varList.Count && i < dataGridView_ArchData.Columns.Count; i++)
                        dataGridView_ArchData[i, rIx].Value = "-";


                if (dataGridView_ArchData.RowCount > 10 &&
                    (dataGridView_ArchData.RowCount % 5) == 0)
                    dataGridView_ArchData.FirstDisplayedScrollingRowIndex = dataGridView_ArchData.RowCount - 10;
            }
            else
            {
                int colIx = dataGridView_ArchData.Columns.Add("Column_" + (dataGridView_ArchData.Columns.Count + 1).ToString(),
                    requestedRecordArgStr);

                dataGridView_ArchData.Columns[colIx].Width = 130;
                dataGridView_ArchData.Columns[colIx].SortMode = DataGridViewColumnSortMode.NotSortable;
                dataGridView_ArchData.Columns[colIx].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                dataGridView_ArchData.Columns[colIx].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;


                // The first column of a read builds one row per visible variable. Each row Tag
                // keeps its variable for the double-click handler.
                if (dataGridView_ArchData.RowCount == 0 && colIx == 0)
                {
                    dataGridView_ArchData.RowTemplate.Height = 40;
                    dataGridView_ArchData.RowHeadersVisible = true;
                    dataGridView_ArchData.RowHeadersWidth = 290;
                    dataGridView_ArchData.Rows.Clear();

                    string rowName;
                    int rIdx;

                    for (int i = 0; i < varList.Count; i++)
                    {
                        if ((varList[i].SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) != 0)
                            continue;

                        rowName = varList[i].Name;

                        if (varList[i].MeasUnitStr != null)
                            rowName += "," + varList[i].MeasUnitStr;

                        rIdx = dataGridView_ArchData.Rows.Add();

                        dataGridView_ArchData.Rows[rIdx].HeaderCell.Value = rowName;
                        dataGridView_ArchData.Rows[rIdx].Tag = varList[i];
                    }
                }

                if (archRecordTask.LastTransactionResult == TransactionResult.Done)
                {
                    int accpetedVariablesCount = 0;

                    for (int i = 0; i < varList.Count; i++)
                    {
                        if ((varList[i].SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) != 0)
                            continue;

                        string sValue = varList[i].GetFormattedValue();

                        if (varList[i] is SlaveVar_DateTime)
                            sValue = ((SlaveVar_DateTime)varList[i]).VariableValue.ToString("yyyy.MM.dd HH:mm:ss");

                        dataGridView_ArchData[colIx, accpetedVariablesCount].Value = sValue;

                        accpetedVariablesCount++;
                    }
                }
                else
                {
                    // Failure text: NoAnswer gives "НЕТ ОТВЕТА". ProtocolException and
                    // ArchiveRecordNotPresented both leave "-", and anything else gives "ОШИБКА
                    // ЧТЕНИЯ".
                    string valStr = "-";

                    if (archRecordTask.LastTransactionResult == TransactionResult.NoAnswer)
                        valStr = "НЕТ ОТВЕТА";
                    else if(
                        archRecordTask.LastTransactionResult != TransactionResult.ProtocolException &&
                        archRecordTask.LastTransactionResult != TransactionResult.ArchiveRecordNotPresented)
                        valStr = "ОШИБКА ЧТЕНИЯ";

                    // Bounded by the row count, since hidden variables make the grid shorter than
                    // the variable list.
                    for (int i = 0; i < varList.Count && i < dataGridView_ArchData.Rows.Count; i++)
                        dataGridView_ArchData[colIx, i].Value = valStr;
                }

                dataGridView_ArchData.FirstDisplayedScrollingColumnIndex = dataGridView_ArchData.ColumnCount >= 3 ?
                     (dataGridView_ArchData.ColumnCount - 3) : (dataGridView_ArchData.ColumnCount - 1);
            }// end of else - if by Rows or Columns
        }

        #region - обработчики событий -


        /// <summary>
        /// Событие, которое необходимо обработать, если контрол используется как модуль в
        /// графическом приложении отображения архивных данных.
        /// Отменяет при необходимости вызов потоков контрола в основном потоке приложения.
        /// <para>If this contol is used as module of main graphical application -
        /// this event will be called just befere invoking any of controls's thread to main GUI thread of application.
        /// Set canceled property to true, if with present settings in main application,
        /// already correspond to data from cotrol's events.</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void m_HisRecord_TransactionBegin_THR2_AutoInvoke(object sender, TransactionBeginEventArgs args)
        {
            // Drops the callback once disposal has started or before the Load handler has run.
            if (this.Disposing || this.IsDisposed)
                return;

            if (this.IsDisposed || !mv_InvokeEnabled)
                return;


            // Invoke blocks the device thread until the UI thread has run this method again. On
            // the UI thread the call does no further work.
            if (this.InvokeRequired && mv_InvokeEnabled)
                this.Invoke(new TransactionBeginEventDLG(m_HisRecord_TransactionBegin_THR2_AutoInvoke), new object[] { sender, args });
            else
            {
                if (!mv_InvokeEnabled)
                    return;
            }
        }

        /// <summary>
        /// Событие, которое необходимо обработать, если контрол используется как модуль в
        /// графическом приложении отображения архивных данных.
        /// Вызывает обработчик завершения транзакции в основном потоке приложения 
        /// с целью обновления данных таблицы.
        /// <para>If this contol is used as module of main graphical application -
        /// this event will be called just befere invoking any of controls's thread to main GUI thread of application.
        /// Call an handler to process finished events of transaction in main GUI thread of application.</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void m_HisRecord_TransactionDone_THR2_AutoInvoke(object sender, TransactionCompletedEventArgs args)
        {
            // Same guards as the begin handler: nothing happens during disposal or while invoking
            // is disabled.
            if (this.Disposing || this.IsDisposed)
                return;

            if (this.IsDisposed || !mv_InvokeEnabled)
                return;


            // Re-enters this method on the UI thread, where the else branch does the work
            // synchronously for the waiting device thread.
            if (this.InvokeRequired && mv_InvokeEnabled)
                this.Invoke(new TransactionDoneEventDLG(m_HisRecord_TransactionDone_THR2_AutoInvoke), new object[] { sender, args });
            else
            {
                if (!mv_InvokeEnabled)
                    return;


                // On the v1 path every completion is a single record, and loading it may request
                // the next one.
                if (m_IReadArchives_v1 != null)
                {
                    LoadSingleArchRecord_v1((HPTask_ReadSingleArchRecord_Generic)args.TrObject);
                }

                // Channel-info completion: the channel list is rebuilt from the device's active
                // channels. The combo box is disabled while it is refilled.
                if (m_IReadArchives_v3 != null && args.TrObject == m_TaskOfRead_DataArchiveInfo)
                {
                    this.comboBox_Channel.Enabled = false;

                    // The previous choice is captured as text before clearing, so the same channel
                    // is selected again by name if it is still present.
                    string previousSelection = this.comboBox_Channel.SelectedItem == null ? null : this.comboBox_Channel.GetItemText(this.comboBox_Channel.SelectedItem);

                    this.comboBox_Channel.Items.Clear();


                    DeviceDataArchiveInfo ddaInfo = m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo;

                    if (ddaInfo != null && ddaInfo.ActiveChannels != null && ddaInfo.ActiveChannels.Length > 0)
                    {
                        int idx;
                        for (int i = 0; i < ddaInfo.ActiveChannels.Length; i++)
                        {
                            idx = this.comboBox_Channel.Items.Add(ddaInfo.ActiveChannels[i].Value.ChannelName);

                            if (previousSelection != null && previousSelection == ddaInfo.ActiveChannels[i].Value.ChannelName)
                                this.comboBox_Channel.SelectedIndex = idx;
                        }
                    }

                    // If the previous channel has gone, or nothing was selected, the first channel
                    // is chosen.
                    if (this.comboBox_Channel.SelectedIndex < 0 && this.comboBox_Channel.Items.Count > 0)
                        this.comboBox_Channel.SelectedIndex = 0;

                    this.comboBox_Channel.Enabled = comboBox_Channel.Items.Count > 1;
                }
                // Drives the v3 task sequence. Tasks not in the list, such as the channel-info
                // task, give index -1 and are ignored.
                if (m_TasksToReadArchData_v3 != null && m_IReadArchives_v3 != null && args.TrObject is HighPriorityTask)
                {
                    HighPriorityTask readArchRecInfo = (HighPriorityTask)args.TrObject;
                    int idxOfTrCompleted = m_TasksToReadArchData_v3.IndexOf(readArchRecInfo);

                    bool needToLoadData = false;

                    if (idxOfTrCompleted >= 0 && idxOfTrCompleted < m_TasksToReadArchData_v3.Count)
                    {
                        // When the first task reports interval-data archive info, the data read
                        // tasks are requested now and appended to the running list. A record count
                        // is passed only in count mode; since the spinner's Minimum is 1, the 0.1
                        // check passes for any value it allows.
                        if (idxOfTrCompleted == 0 && args.TrObject is HPTask_ReadEventsArchiveInfo_UniReport_v3)
                        {
                            HPTask_ReadEventsArchiveInfo_UniReport_v3 readArchTask = (HPTask_ReadEventsArchiveInfo_UniReport_v3)args.TrObject;

                            if (readArchTask.EventType == EventTypeEnum.IntervalData)
                            {
                                int? recordsCount = null;

                                if (radioButton_UseRecsNum.Checked && numericUpDown_RecordsCount.Value > 0.1m)
                                    recordsCount = (int)numericUpDown_RecordsCount.Value;

                                IList<HighPriorityTask> dataReadingTasks = m_IReadArchives_v3.GetTasksForReadArchive_Data(
                                    readArchTask.ArchiveType,
                                    readArchTask.channelId,
                                    readArchTask,
                                    m_VariablesForArchiveRecord_v3,
                                    readArchTask.DateTime_Begin, readArchTask.DateTime_End,
                                    recordsCount,
                                    m_HisRecord_TransactionBegin_THR2_AutoInvoke, m_HisRecord_TransactionDone_THR2_AutoInvoke, null
                                );


                                if (dataReadingTasks != null)
                                    for (int i = 0; i < dataReadingTasks.Count; i++)
                                        m_TasksToReadArchData_v3.Add(dataReadingTasks[i]);
                            }
                        }

                        // Only single-record tasks add data to the grid; the prepare and info
                        // tasks only advance the sequence.
                        if (args.TrObject is HPTask_ReadSingleArchRecord_UniReport_v3)
                        {
                            LoadSingleArchRecord_v3(readArchRecInfo, idxOfTrCompleted);
                        }

                        // needToLoadData becomes true when the cancel button is disabled, either
                        // by a cancel click or by LinkChannelAvailable being set to false. It then
                        // stops the chain.
                        needToLoadData = !buttonCancelReadArch.Enabled;

                        idxOfTrCompleted++;
                        
                        // The next task starts only after the previous one has finished and only
                        // if there was no cancel.
                        if (idxOfTrCompleted < m_TasksToReadArchData_v3.Count && (!needToLoadData))
                            m_TasksToReadArchData_v3[idxOfTrCompleted].Start();

                        // Progress is proportional to finished tasks, multiplied before dividing
                        // to keep integer precision. With the default range 0..100 and 4 tasks,
                        // the first completion gives 1*100/4 = 25.
                        this.progressBar1.Value = this.progressBar1.Minimum + (idxOfTrCompleted * (this.progressBar1.Maximum - this.progressBar1.Minimum) / m_TasksToReadArchData_v3.Count);

                        // Update forces the repaint now, so progress shows while the UI thread is
                        // busy with the chain.
                        this.Invalidate();
                        this.Update();
                    }

                    // The read ends after the last task or on cancel; inputs are unlocked and the
                    // progress bar is hidden.
                    if (idxOfTrCompleted >= 0 && (idxOfTrCompleted >= m_TasksToReadArchData_v3.Count || needToLoadData))
                    {
                        this.button_ReadArch.Enabled = true;
                        this.numericUpDown_RecordsCount.Enabled = true;
                        this.radioButton_UseRecsNum.Enabled = true;
                        this.radioButton_UseEndInterval.Enabled = true;
                        this.dateTimePicker_ArchEnd.Enabled = true;
                        this.dateTimePicker_ArchBegin.Enabled = true;
                        this.label17.Enabled = true;
                        this.comboBox_Channel.Enabled = comboBox_Channel.Items.Count > 1;
                        this.label18.Enabled = true;
                        this.comboBox_ArchType.Enabled = true;
                        this.label15.Enabled = true;
                        this.buttonCancelReadArch.Enabled = false;
                        this.groupBox1.Enabled = true;
                        this.buttonCancelReadArch.Text = "Отмена";


                        if (this.progressBar1.Visible)
                            this.progressBar1.Visible = false;
                    }
                }
            }
        }

        
        /// <summary>
        /// Событие изменения текущего типа архива.
        /// <para>The event of selected archive type index changed.</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBox_ArchType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The index is -1 when the combo box is cleared; then nothing is changed.
            int idx = (sender as ComboBox).SelectedIndex;

            if (idx < 0)
                return;
            
            // On the v3 path the channel list is read again whenever the archive type changes.
            if(m_IReadArchives_v3 != null)
            {
                m_TaskOfRead_DataArchiveInfo = m_IReadArchives_v3.GetTaskForRead_DataArchiveInfo(
                    m_HisRecord_TransactionBegin_THR2_AutoInvoke,
                    m_HisRecord_TransactionDone_THR2_AutoInvoke,
                    null);

                if (m_TaskOfRead_DataArchiveInfo != null)
                    m_TaskOfRead_DataArchiveInfo.Start();
            }

            // Relies on m_MapArchType having the same order as the combo items.
            GALDELIX.DataIO.ArchiveTypeEnum archType = m_MapArchType[idx].Key;

            // The picker format and width follow the archive step: hour, day and month types show
            // coarser formats, and any other type keeps date plus time at full width.
            string fmtString = "dd MMMM yyyy    HH:mm:ss";
            int boxWidth = 226;

            switch (archType)
            {
                case GALDELIX.DataIO.ArchiveTypeEnum.Hour:
                    fmtString = "dd MMMM yyyy    HH ч.";
                    boxWidth = 205;
                    break;
                case GALDELIX.DataIO.ArchiveTypeEnum.Day:
                    fmtString = "dd MMMM yyyy";
                    boxWidth = 185;
                    break;

                case GALDELIX.DataIO.ArchiveTypeEnum.Month:
                    fmtString = "MMMM yyyy";
                    boxWidth = 170;
                    break;
            }

            dateTimePicker_ArchBegin.CustomFormat = fmtString;
            dateTimePicker_ArchBegin.Size = new Size(boxWidth, dateTimePicker_ArchBegin.Size.Height);
            dateTimePicker_ArchBegin.Enabled = true;

            dateTimePicker_ArchEnd.CustomFormat = fmtString;
            dateTimePicker_ArchEnd.Size = new Size(boxWidth, dateTimePicker_ArchEnd.Size.Height);
            dateTimePicker_ArchEnd.Enabled = true;

            // Count mode is selected in both branches; interval types also re-enable that radio
            // button. Changing Checked raises the shared CheckedChanged handler, which switches
            // the picker and spinner enabled states.
            if (archType == ArchiveTypeEnum.Interval_2 || archType == ArchiveTypeEnum.Interval_3)
            {
                this.radioButton_UseRecsNum.Enabled = true;
                this.radioButton_UseRecsNum.Checked = true;
            }
            else
            {
                this.radioButton_UseRecsNum.Checked = true;
            }
        }

        private void radioButton_UseEndInterval_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton chkBox = sender as RadioButton;

            // Both radio buttons share this handler. The end-date picker is enabled only when the
            // sender is the checked end-interval button, and the count box only when the sender is
            // the checked count button.
            dateTimePicker_ArchEnd.Enabled = chkBox.Checked && sender == radioButton_UseEndInterval;

            numericUpDown_RecordsCount.Enabled = chkBox.Checked && sender == radioButton_UseRecsNum;
        }

        /// <summary>
        /// Запускает процесс чтения архива в соответствии с настройками в графической оболочке - интервал записей, тип архива, и т.п.
        /// <para>Start process of reading of archive acording to settings in graphical interface - types of of archive, time interval, etc.</para>
        /// </summary>
        /// <param name="sender">Например, кнопка, по нажатии которой начинается чтение. - For example "button read data" -
        /// when pressed starts process of reading data.</param>
        /// <param name="e"></param>
        private void button_ReadArch_Click(object sender, EventArgs e)
        {
            Button senderButton = sender as Button;
            this.buttonCancelReadArch.Text = "Отмена";

            // The grid is cleared first, so the record loaders see zero rows and columns and
            // rebuild their headers.
            this.dataGridView_ArchData.Rows.Clear();
            this.dataGridView_ArchData.Columns.Clear();

            // A read needs a selected type, and a selected channel whenever channels are listed.
            // Otherwise it stops here with an empty grid.
            if (this.comboBox_ArchType.SelectedIndex < 0 ||
                this.comboBox_Channel.Items.Count > 0 && this.comboBox_Channel.SelectedIndex < 0)
                return;

            GALDELIX.DataIO.ArchiveTypeEnum archType = m_MapArchType[this.comboBox_ArchType.SelectedIndex].Key;


            // Stays 1 unless the channel-info result lists an active channel whose name equals the
            // selected text; that channel's key is then used.
            int channelId = 1;

            if (m_TaskOfRead_DataArchiveInfo != null)
            {
                string chName = this.comboBox_Channel.GetItemText(this.comboBox_Channel.SelectedItem);
                var activeChannels = m_TaskOfRead_DataArchiveInfo.DeviceDataArchiveInfo?.ActiveChannels;
                if(activeChannels != null)
                for (int i = 0; i < activeChannels.Length; i++)
                {
                        if (activeChannels[i].Value.ChannelName == chName)
                        {
                            channelId = activeChannels[i].Key;
                            break;
                        }
                    }
            }


            DateTime dtArchiveRecordBegin = dateTimePicker_ArchBegin.Value;
            DateTime dtArchiveRecordEnd = dateTimePicker_ArchEnd.Value;
            // One less than the count because the begin record is itself the first record. For a
            // day archive with begin 3 March 10:15 and count 5, the range becomes 3 March 00:00 to
            // 7 March 00:00.
            int numOfRecordsToRead = (int)numericUpDown_RecordsCount.Value - 1;

            // Begin, and end in end-date mode, are truncated to the archive step; in count mode
            // the end is begin plus count-1 steps. A month archive with begin 15 January and count
            // 3 gives 1 January to 1 March. Other types keep both picker values as they are.
            switch (archType)
            {
                case ArchiveTypeEnum.Hour:
                    dtArchiveRecordBegin = dtArchiveRecordBegin.Date.AddHours(dtArchiveRecordBegin.Hour);

                    if (this.radioButton_UseEndInterval.Checked)
                        dtArchiveRecordEnd = dtArchiveRecordEnd.Date.AddHours(dtArchiveRecordEnd.Hour);
                    else
                        dtArchiveRecordEnd = dtArchiveRecordBegin.AddHours(numOfRecordsToRead);

                    break;

                case ArchiveTypeEnum.Day:
                    dtArchiveRecordBegin = dtArchiveRecordBegin.Date;

                    if (this.radioButton_UseEndInterval.Checked)
                        dtArchiveRecordEnd = dtArchiveRecordEnd.Date;
                    else
                        dtArchiveRecordEnd = dtArchiveRecordBegin.AddDays(numOfRecordsToRead);

                    break;

                case ArchiveTypeEnum.Month:
                    dtArchiveRecordBegin = new DateTime(dtArchiveRecordBegin.Year, dtArchiveRecordBegin.Month, 1);

                    if (this.radioButton_UseEndInterval.Checked)
                        dtArchiveRecordEnd = new DateTime(dtArchiveRecordEnd.Year, dtArchiveRecordEnd.Month, 1);
                    else
                        dtArchiveRecordEnd = dtArchiveRecordBegin.AddMonths(numOfRecordsToRead);

                    break;
            }

            // The v1 path requests only the first record; LoadSingleArchRecord_v1 asks for each
            // next one.
            if (m_IReadArchives_v1 != null)
            {
                m_IReadArchives_v1.BeginReadFirstArchiveRecord(
                    archType,
                    (uint)channelId,
                    dtArchiveRecordBegin,
                    null,
                    m_HisRecord_TransactionDone_THR2_AutoInvoke,
                    null);
            }// end of if v1

            if (m_IReadArchives_v3 != null)
            {
                // The variables are fetched before the tasks are built because they are passed
                // into the task factory.
                m_VariablesForArchiveRecord_v3 = m_IReadArchives_v3.GetVariablesForArchiveRecord(archType, out m_ArchiveRecordContainer);
                
                HighPriorityTask prepareDeviceTask = m_IReadArchives_v3.GetTask_PrepareReadArchive_Data(
                    archType, channelId,
                    dtArchiveRecordBegin, dtArchiveRecordEnd,
                    m_HisRecord_TransactionBegin_THR2_AutoInvoke, m_HisRecord_TransactionDone_THR2_AutoInvoke,
                    null);

                m_TasksToReadArchData_v3 = m_IReadArchives_v3.GetTasksForReadArchive_Data(
                    archType, 
                    channelId, null,
                    m_VariablesForArchiveRecord_v3,
                    dtArchiveRecordBegin, dtArchiveRecordEnd,
                    null,
                    m_HisRecord_TransactionBegin_THR2_AutoInvoke, m_HisRecord_TransactionDone_THR2_AutoInvoke,
                    null);

                // The prepare task goes in front only when there are data tasks to follow it.
                if(prepareDeviceTask != null && m_TasksToReadArchData_v3 != null && m_TasksToReadArchData_v3.Count > 0)
                    m_TasksToReadArchData_v3.Insert(0, prepareDeviceTask);

                // If no data tasks are returned, the list holds only the prepare task. When that
                // task is also null, the list is empty.
                if (m_TasksToReadArchData_v3 == null)
                {
                    m_TasksToReadArchData_v3 = new List<HighPriorityTask>();
                    if (prepareDeviceTask != null)
                        m_TasksToReadArchData_v3.Add(prepareDeviceTask);
                }
            }// end of if v3


            // Inputs are locked only when something will actually be read. Enabling the cancel
            // button marks the read as running.
            if (m_IReadArchives_v1 != null || (m_TasksToReadArchData_v3 != null && m_TasksToReadArchData_v3.Count > 0))
            {
                senderButton.Enabled = false;
                this.numericUpDown_RecordsCount.Enabled = false;
                this.radioButton_UseRecsNum.Enabled = false;
                this.radioButton_UseEndInterval.Enabled = false;
                this.dateTimePicker_ArchEnd.Enabled = false;
                this.dateTimePicker_ArchBegin.Enabled = false;
                this.label17.Enabled = false;
                this.comboBox_Channel.Enabled = false;
                this.label18.Enabled = false;
                this.comboBox_ArchType.Enabled = false;
                this.label15.Enabled = false;
                this.buttonCancelReadArch.Enabled = true;
                this.groupBox1.Enabled = false;
            }

            // Only the first v3 task starts here; the completion handler starts each following
            // one.
            if (m_TasksToReadArchData_v3 != null && m_TasksToReadArchData_v3.Count > 0)
            {
                this.progressBar1.Value = this.progressBar1.Minimum;
                this.progressBar1.Visible = true;
                
                m_TasksToReadArchData_v3[0].Start();
            }
        }

        /// <summary>
        /// Обработчик подтверждения об отмене процесса чтения архива по требованию пользователя.
        /// <para>This event is intended to mark wish to cancel reading of archive so sender button (for example readBut when pressed).</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancelReadArch_Click(object sender, EventArgs e)
        {
            (sender as Button).Text = "Ожидание отмены...";
            (sender as Button).Enabled = false;
            (sender as Button).Invalidate();
            // Disabling the button is the cancel signal: both completion paths check its Enabled
            // state and stop chaining. Update repaints the waiting text now.
            this.Update();
        }

        /// <summary>
        /// Обработка события щелчка правой кнопкой и выбора пункта "Сохранить в файл" контекстного меню таблицы отображения архива.
        /// <para>Processing of event of right button click and selection of "Save to file" option of context menu of displayed table.</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The grid is found through the menu owner's SourceControl; nothing happens if the
            // menu was not opened from a grid.
            ToolStripMenuItem tsBut = sender as ToolStripMenuItem;
            ContextMenuStrip cms = tsBut != null ? tsBut.Owner as ContextMenuStrip : null;
            DataGridView dgvSource = cms == null ? null : cms.SourceControl as DataGridView;

            if(dgvSource != null)
            {
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                if (DialogResult.OK == saveFileDialog1.ShowDialog())
                {
                    // FilterIndex is 1-based: 1 is CSV UTF-8 (';'), 2 is TXT UTF-8 (tab), 3 is CSV
                    // ANSI (';') and 4 is TXT ANSI (tab).
                    char separator = (saveFileDialog1.FilterIndex == 1) ||
                        (saveFileDialog1.FilterIndex == 3) ? ';' : '\t';

                    bool encodingIsUTF = (saveFileDialog1.FilterIndex == 1) ||
                        (saveFileDialog1.FilterIndex == 2);

                    // Returns null on success or an error message, which is shown to the user.
                    string errMsg = VK_UTSW_Ver8.FormMain.S_SaveTableContentToFile(dgvSource, saveFileDialog1.FileName,
                        "Параметр/Дата(время)",
                        separator, encodingIsUTF);
                    if (errMsg != null)
                        MessageBox.Show(errMsg);
                }
            }
        }


        /// <summary>
        /// Обработчик события загрузки контрола.
        /// Запись значений для полей начала и конца интервала.
        /// <para>Fills up start and end of archive time intervals.</para>
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_ViewDataArch_Load(object sender, EventArgs e)
        {
            // Defaults come from the field initializers, taken when the control was created: the
            // start of that day and that moment.
            this.dateTimePicker_ArchBegin.Value = m_beginDT;
            this.dateTimePicker_ArchEnd.Value = m_endDT;
            
            // From here on, device callbacks are processed; earlier ones were dropped.
            mv_InvokeEnabled = true;
        }

        /// <summary>
        /// Scratch buffer reused by each double-click to hold the flag bytes parsed from a cell's
        /// text.
        /// </summary>
        private byte[] m_BytesBuf = new byte[32];

        private void dataGridView_ArchData_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;

            try
            {
                // Uses the grid's current cell, not the event arguments.
                DataGridViewCell clickedCell = this.dataGridView_ArchData.CurrentCell;
                ASlaveVariable sVar = null;

                // A row Tag overrides a column Tag. Column mode tags rows and v3 row mode tags
                // columns, so one of them names the cell's variable.
                if (dgv.Columns[clickedCell.ColumnIndex].Tag is ASlaveVariable)
                    sVar = (ASlaveVariable)dgv.Columns[clickedCell.ColumnIndex].Tag;

                if (dgv.Rows[clickedCell.RowIndex].Tag is ASlaveVariable)
                    sVar = (ASlaveVariable)dgv.Rows[clickedCell.RowIndex].Tag;

                if(sVar != null && clickedCell.FormattedValue != null)
                {
                    if (sVar is SlaveVar_Flags)
                    {
                        // A copy is parsed and shown, so the variable shared with the read tasks
                        // is not changed.
                        SlaveVar_Flags sVar_Flags = new SlaveVar_Flags((SlaveVar_Flags)sVar);

                        object tmpObjectForLoadFromString;

                        // The cell text is parsed back into bytes, then loaded into the copy. The
                        // editor dialog opens only if some bytes were consumed.
                        if (sVar_Flags.TryLoadFormattedValueAndWriteToBuf(clickedCell.FormattedValue.ToString(), m_BytesBuf, 0, out tmpObjectForLoadFromString))
                        {
                            int readBytesCount = sVar_Flags.LoadDataFromBuffer(m_BytesBuf, 0, m_BytesBuf.Length);

                            if (readBytesCount > 0)
                                sVar_Flags.GetSpecialViewAndEditingControl(true).ShowDialog();
                        }
                    }
                }// end of if   
            }
            catch(Exception exc)
            {
                // Any exception, including one caused by a missing current cell, is logged and not
                // rethrown.
                EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "UserControl_ViewDataArch.dataGridView_ArchData_CellDoubleClick", exc.Message);
            }
        }

        /// <summary>
        /// Each time the control becomes visible with a v3 device, the channel list is read again.
        /// </summary>
        private void splitContainer3_VisibleChanged(object sender, EventArgs e)
        {
            if(this.Visible && this.m_IReadArchives_v3 != null)
            {
                m_TaskOfRead_DataArchiveInfo = m_IReadArchives_v3.GetTaskForRead_DataArchiveInfo(
                    this.m_HisRecord_TransactionBegin_THR2_AutoInvoke,
                    this.m_HisRecord_TransactionDone_THR2_AutoInvoke,
                    null);

                if (m_TaskOfRead_DataArchiveInfo != null)
                    m_TaskOfRead_DataArchiveInfo.Start();
            }

        }


        #endregion - обработчики событий -

        /// <summary>
        /// Вспомогательный приватный класс с публичными полями, используется только методом SetUserControlSettings и GetUserControlSettings.
        /// <para>Container for variables to set and get settings using methods SetUserControlSettings and GetUserControlSettings.</para>
        /// </summary>
        [System.Serializable]
        internal class UserControlSettingsContainer
        {
            /// <summary>
            /// true selects row mode (one row per record); false selects column mode.
            /// </summary>
            public bool IsNextRowMode;
            /// <summary>
            /// The default of 1 equals the record-count spinner's Minimum.
            /// </summary>
            public int RecordsCount = 1;
        }
    }
}
