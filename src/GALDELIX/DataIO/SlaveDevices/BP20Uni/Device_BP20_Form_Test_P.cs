/*
 * Runs a pressure-channel check dialog for a device. It queues a read task over and over, with a
 * timer setting the pace between reads, and collects each absolute-pressure value into a
 * measurement grid. The first four rows of that grid hold the running mean, maximum, minimum and
 * spread. When the set number of samples is reached, the summary goes into the selected row of the
 * check-points table, where a typed reference value gives a percent deviation. Transaction
 * callbacks are moved onto the form's thread with Invoke. The device's automatic update groups are
 * switched off on Load and restored on FormClosing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Registers the form for three application modes, using C_FormName and a longer caption.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        Device_BP20_Form_Test_P.C_FormName, "Поверка канала давления", null, true)]
    internal class Device_BP20_Form_Test_P : Form
    {
        /// <summary>
        /// Must be a const because it is an attribute argument; Load also shows it as the window
        /// caption.
        /// </summary>
        private const string C_FormName = "Поверка канала P";

        /// <summary>
        /// Set only by the two-argument constructor. Load and FormClosing dereference it without a
        /// check, so that constructor must be used before the form is shown.
        /// </summary>
        private SlaveDevice_v3 m_slaveDeviceRef;

        /// <summary>
        /// Cleared first thing in FormClosing. The Invoke wrappers test it so that later callbacks
        /// are not marshalled onto a form that is closing. It is volatile because it is read on the
        /// thread that raises those callbacks.
        /// </summary>
        private volatile bool mv_DoWork = true;
        /// <summary>
        /// The three flags below hold the device's automatic update settings as they were at Load,
        /// so FormClosing can put them back.
        /// </summary>
        private bool m_AutoReadDataEnabled;
        private bool m_AutoReadTrendsEnabled;
        private bool m_AutoReadUserFormEnabled;

        private SoftwareApplicationEnum m_swApplicable = SoftwareApplicationEnum.Calibrate;

        /// <summary>
        /// Created in Load only when the device is a Device_BP20Uni. Both the start button and the
        /// timer tick queue this same object. TransactionDoneEventImpl compares it by reference to
        /// tell its completions apart from other transactions.
        /// </summary>
        private HPTask_ReadListOfVariables m_Task_ReadUfgCurValues;
        public Device_BP20_Form_Test_P()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before the fields are set.
        /// </summary>
        public Device_BP20_Form_Test_P(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
        }

        private void UpdateValues_ByCheckerSettings()
        {

            // Runs only once, while the measurement grid is still empty. After this the grid
            // always keeps four rows.
            if (dataGridView_MeasPoints.RowCount == 0)
            {
                // Rows 0–3 are reserved for summary values. Sample rows start at index 4, and the
                // progress bar, RecalculateResultStorage and the row-deleting guard all depend on
                // that offset.
                dataGridView_MeasPoints.RowCount = 4;
                dataGridView_MeasPoints.Rows[0].HeaderCell.Value = "Ср.знач.";
                dataGridView_MeasPoints.Rows[1].HeaderCell.Value = "Макс.";
                dataGridView_MeasPoints.Rows[2].HeaderCell.Value = "Миним.";
                dataGridView_MeasPoints.Rows[3].HeaderCell.Value = "Девиация";

                dataGridView_MeasPoints.Rows[0].HeaderCell.ToolTipText = "Среднее значение параметра";
                dataGridView_MeasPoints.Rows[1].HeaderCell.ToolTipText = "Максимальное значение параметра";
                dataGridView_MeasPoints.Rows[2].HeaderCell.ToolTipText = "Минимальное значение параметра";
                dataGridView_MeasPoints.Rows[3].HeaderCell.ToolTipText = "Максимальная девиация";

                dataGridView_MeasPoints.ClearSelection();
                for (int i = 0; i < dataGridView_MeasPoints.RowCount; i++)
                    dataGridView_MeasPoints.Rows[i].DefaultCellStyle.BackColor = Color.Gray;


                // The handlers are called by hand because the check-points handler does nothing
                // while the measurement grid has no rows, which is the case during
                // InitializeComponent. It runs first so the table rows and the point-number
                // Maximum exist before the highlight is drawn.
                numericUpDown_CheckPoints_ValueChanged(numericUpDown_CheckPoints, EventArgs.Empty);
                numericUpDown_PointNumber_ValueChanged(numericUpDown_PointNumber, EventArgs.Empty);
            }

        }

        private void FormEditSettings_Calibrate_Load(object sender, EventArgs e)
        {
            this.Text = C_FormName;

            if (m_slaveDeviceRef is Device_BP20Uni)
            {
                Device_BP20Uni slaveDevice = (Device_BP20Uni)m_slaveDeviceRef;
                // Passes the device's current-values collection, the two callback wrappers and the
                // accumulation timer. TransactionDoneEventImpl later finds that timer through the
                // task's Tag.
                m_Task_ReadUfgCurValues = new HPTask_ReadListOfVariables(slaveDevice, null, null, slaveDevice.m_CurrentValues,
                    TransactionBeginEventInvoke, TransactionDoneEventInvoke, timer_Accumulate);


            }
            // The settings must be saved before they are overwritten just below; otherwise
            // FormClosing would restore false.
            m_AutoReadDataEnabled = m_slaveDeviceRef.auto_DataTableVariables.UpdateEnabled;
            m_AutoReadTrendsEnabled = m_slaveDeviceRef.auto_TrendsVariables.UpdateEnabled;
            m_AutoReadUserFormEnabled = m_slaveDeviceRef.auto_UserFormVariables.UpdateEnabled;

            m_slaveDeviceRef.auto_DataTableVariables.UpdateEnabled = false;
            m_slaveDeviceRef.auto_TrendsVariables.UpdateEnabled = false;
            m_slaveDeviceRef.auto_UserFormVariables.UpdateEnabled = false;

            numericUpDown_CheckPoints.Enabled = true;
            numericUpDown_PointNumber.Enabled = true;
            numericUpDown_GetDataPeriod.Enabled = true;
            numericUpDown_DataQuantity.Enabled = true;


            // Called last so the grids are built with the controls already in place.
            UpdateValues_ByCheckerSettings();
        }





        /// <summary>
        /// Делегат - обработчик события TransationBegin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void TransactionBeginEventInvoke(object sender, TransactionBeginEventArgs args)
        {
            // Invoke blocks the calling thread until the status text has been set on the form's
            // thread.
            if (this.mv_DoWork)
            {
                this.Invoke(new TransactionBeginEventDLG(TransactionBeginEventImpl), sender, args);
            }
        }



        /// <summary>
        /// Делегат - обработчик события TransationComplete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>            
        private void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            // Same marshalling as for the begin event. Every piece of run logic in
            // TransactionDoneEventImpl touches controls, so it has to run on the form's thread.
            if (this.mv_DoWork)
            {
                this.Invoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
            }
        }


        private void TransactionBeginEventImpl(object sender, TransactionBeginEventArgs args)
        {
            // A write task shows a "writing" status; any other transaction shows a "requesting"
            // status.
            if (args.TrObject is HPTask_WriteVariablesList)
            {
                toolStripStatusLabel1.Text = "Запись параметров...";
            }
            else
                toolStripStatusLabel1.Text = "Запрос параметров...";
        }
        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            toolStripStatusLabel1.Text = string.Empty;

            // True only for completions of this form's read task when its Tag holds a Timer. For
            // any other transaction the two nullable flags stay null, so only the status text is
            // cleared and the end-of-run block is skipped.
            bool isTimerUsed = (args.TrObject as HighPriorityTask == m_Task_ReadUfgCurValues && (m_Task_ReadUfgCurValues.Tag is Timer));
            bool? doContinueDataRead = null;
            bool? doSavePoint = null;


            if (isTimerUsed)
            {
                Timer timer = (Timer)m_Task_ReadUfgCurValues.Tag;

                // - процент заполнения таблицы

                float procent = 100.0F * (dataGridView_MeasPoints.RowCount - 4) / (float)numericUpDown_DataQuantity.Value;
                // The percentage is computed before this completion's sample is added, so it
                // trails by one. Example: DataQuantity 10 and 7 rows gives 3 samples, which is
                // 30%. Values above 100 are capped for the progress bar.
                if (procent > 100)
                    procent = 100;
                toolStripProgressBar1.Value = (int)procent;
                // Exactly four rows means no samples yet, so the first completion of a run shows
                // the bar.
                if (dataGridView_MeasPoints.RowCount == 4)
                {
                    toolStripProgressBar1.Visible = true;

                }

                // Checked before the new sample is added. With DataQuantity 10, completion k finds
                // 3+k rows. At k = 10 the test 13 < 13 fails, but that tenth sample is still added
                // below, so exactly DataQuantity samples are kept.
                doSavePoint = dataGridView_MeasPoints.RowCount < (numericUpDown_DataQuantity.Value + 3);
                // buttonReset_Click disables the reset button during a run. That ends the loop at
                // the next completion, without adding a sample and without saving.
                doContinueDataRead = buttonReset.Enabled && doSavePoint.Value;

                // - получение данных и сохранение в таблице

                if (buttonReset.Enabled)
                {
                    // One sample per completion: the absolute-pressure value read as a double from
                    // the task's source device.
                    Device_BP20Uni bp = m_Task_ReadUfgCurValues.TaskSource as Device_BP20Uni;
                    if (bp != null && bp.m_Cv_Pabs_MPa != null)
                        AddMeasuredData(bp.m_Cv_Pabs_MPa.GetAsFloat64);
                }
                // - циклический опрос или выключение прогрессбара
                if (doContinueDataRead == true)
                {
                    // - перезапуск таймера с посылкой запроса с учетом времени выполнения запроса
                    long timeout = (int)((decimal)(1000) * numericUpDown_GetDataPeriod.Value) - args.DoneTrTick + args.BeginTrTick;
                    // The next start is spaced by the poll period minus the time the transaction
                    // took. Example: a 5.0 s period is 5000, and a transaction spanning 1000 to
                    // 1300 ticks leaves 4700. The interval never goes below 50.
                    if (timeout < 50)
                        timeout = 50;
                    timer.Interval = (int)timeout;
                    // The tick handler stops the timer and queues the task again, so each
                    // completion arms exactly one new read.
                    timer.Start();
                }
                else
                    toolStripProgressBar1.Visible = false;

            }

            // Reached only at the end of a timed run, whether it completed or was cancelled. All
            // settings and buttons become usable again.
            if (doContinueDataRead == false)
            {
                // A disabled start button means a run was in progress when this completion
                // arrived.
                if (buttonStartMeasuring.Enabled == false)
                {
                    toolStripStatusLabel1.Text = "Измерения завершены";
                    buttonReset.Text = dataGridView_MeasPoints.RowCount == 0 ? "Отмена" : "Сброс";
                }
                toolStripProgressBar1.Visible = false;
                buttonReset.Enabled = true;
                buttonStartMeasuring.Enabled = true;
                numericUpDown_CheckPoints.Enabled = true;
                numericUpDown_PointNumber.Enabled = true;
                numericUpDown_GetDataPeriod.Enabled = true;
                numericUpDown_DataQuantity.Enabled = true;

                // The point-number control is 1-based; the table rows are 0-based.
                int pointIndex = (int)numericUpDown_PointNumber.Value - 1;

                var resultStorage = (TSinglePointResultStorage)this.dataGridView_MeasPoints.Tag;

                // False only when the run collected its full sample count. A cancelled run leaves
                // doSavePoint true and the table unchanged.
                if (doSavePoint == false)
                {
                    // The row keeps a reference to the accumulator. Reset and a new run only drop
                    // the grid's reference, and recalculation builds a new object, so the saved
                    // one is not changed afterwards.
                    dataGridView_CheckPoints.Rows[pointIndex].Tag = resultStorage;    //Сохраянем настоящие данные

                    var qufg = resultStorage.RaysFlowStorage[0, 0];
                    var qerr = double.NaN;

                    // Clearing the reference cell raises CellValueChanged, which blanks the
                    // deviation through UpdateMeasPoint. qerr stays NaN on this path, so the
                    // deviation column then shows "-" until a reference value is typed in.
                    dataGridView_CheckPoints[checkPointsTable_Qet.Index, pointIndex].Value = null;
                    dataGridView_CheckPoints[checkPointsTable_Qufg.Index, pointIndex].Value = qufg;
                    if (Double.IsNaN(qerr) || Math.Abs(qerr) > 99.0)
                        dataGridView_CheckPoints[checkPointsTable_RError.Index, pointIndex].Value = "-";
                    else
                        dataGridView_CheckPoints[checkPointsTable_RError.Index, pointIndex].Value = qerr;

                    // Sample count and relative standard deviation, both computed from the raw
                    // sample list.
                    dataGridView_CheckPoints[checkPointsTable_N.Index, pointIndex].Value = resultStorage.PointsQuantity;
                    dataGridView_CheckPoints[checkPointsTable_E0.Index, pointIndex].Value = resultStorage.GetRatioSQM();
                }
            }
        }
        private void AddMeasuredData(double _T)
        {

            TSinglePointResultStorage resultStorage;
            // The grid's Tag holds the running accumulator. The first sample after a clear creates
            // it; later samples update it.
            if (dataGridView_MeasPoints.Tag is TSinglePointResultStorage)
            {
                resultStorage = (TSinglePointResultStorage)dataGridView_MeasPoints.Tag;
                resultStorage.UpdateResultStorage(new double[] { _T });
            }
            else
            {
                resultStorage = new TSinglePointResultStorage(new double[] { _T });
                dataGridView_MeasPoints.Tag = resultStorage;
            }

            // Both branches append the raw value here, so the list length always matches
            // PointsQuantity.
            resultStorage.Points_p0_TC.Add(_T);

            // Samples go to the end. The four summary rows are then rewritten from the
            // accumulator, which has one entry per value passed, here one.
            int newIndex = dataGridView_MeasPoints.Rows.Add();
            for (int nCol = 0; nCol < resultStorage.RaysFlowStorage.GetLength(0); nCol++)
            {
                dataGridView_MeasPoints[nCol, 0].Value = resultStorage.RaysFlowStorage[nCol, 0];
                dataGridView_MeasPoints[nCol, 1].Value = resultStorage.RaysFlowStorage[nCol, 1];
                dataGridView_MeasPoints[nCol, 2].Value = resultStorage.RaysFlowStorage[nCol, 2];
                dataGridView_MeasPoints[nCol, 3].Value = resultStorage.RaysFlowStorage[nCol, 3];
            }
            dataGridView_MeasPoints[0, newIndex].Value = _T;
            // Value is what is displayed. Tag keeps the raw double that RecalculateResultStorage
            // reads back after a row is deleted.
            dataGridView_MeasPoints[0, newIndex].Tag = _T;
            dataGridView_MeasPoints.Rows[newIndex].HeaderCell.Value = resultStorage.PointsQuantity.ToString();


        }

        /// <summary>
        /// Пересчитывает временное хранилище dataGridView_MeasPoints с учетом удаленных строк
        /// </summary>
        private void RecalculateResultStorage()
        {
            // Returns early only when there are no sample rows and no accumulator. If every sample
            // was deleted while an accumulator remains, the rebuild runs on zero rows and returns
            // once the Tag comes back null.
            if (dataGridView_MeasPoints.RowCount <= 4 && !(dataGridView_MeasPoints.Tag is TSinglePointResultStorage))
                return;

            // Copies each sample cell's Tag. Cells without a double Tag count as 0.
            double[,] storageData = new double[dataGridView_MeasPoints.RowCount - 4, dataGridView_MeasPoints.ColumnCount];
            for (int nRow = 0; nRow < storageData.GetLength(0); nRow++)
                for (int nCol = 0; nCol < storageData.GetLength(1); nCol++)
                    storageData[nRow, nCol] = ((dataGridView_MeasPoints[nCol, 4 + nRow].Tag is double)) ? (double)dataGridView_MeasPoints[nCol, 4 + nRow].Tag : 0;


            TSinglePointResultStorage resultStorage;
            double Q_et;

            dataGridView_MeasPoints.Tag = null;
            // Drops all sample rows so AddMeasuredData can rebuild the mean, maximum, minimum and
            // spread from the samples that remain.
            dataGridView_MeasPoints.RowCount = 4;

            for (int nRow = 0; nRow < storageData.Length; nRow++)
            {
                AddMeasuredData(storageData[nRow, 0]);
            }
            resultStorage = (TSinglePointResultStorage)dataGridView_MeasPoints.Tag;
            if (resultStorage == null)
                return;
            int pointIndex = (int)numericUpDown_PointNumber.Value - 1;
            // Reads the reference cell with a comma or a dot as the decimal separator; an empty or
            // non-numeric cell gives NaN.
            if (!double.TryParse(Convert.ToString(dataGridView_CheckPoints[checkPointsTable_Qet.Index, pointIndex].Value).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out Q_et))
                Q_et = double.NaN;

            dataGridView_CheckPoints.Rows[pointIndex].Tag = resultStorage;    //Сохраянем настоящие данные

            var qufg = resultStorage.RaysFlowStorage[0, 0];
            var qerr = double.NaN;

            // Percent deviation is computed only for a positive reference. Example: reference 2.0
            // and mean 2.01 gives 0.5.
            if (Q_et > 0d)
                qerr = (qufg - Q_et) * 100.0 / Q_et;
            // Writing the reference back raises CellValueChanged, so UpdateMeasPoint briefly
            // writes a text deviation. The assignments that follow overwrite it.
            if (!double.IsNaN(Q_et))
                dataGridView_CheckPoints[checkPointsTable_Qet.Index, pointIndex].Value = Q_et;
            dataGridView_CheckPoints[checkPointsTable_Qufg.Index, pointIndex].Value = qufg;
            dataGridView_CheckPoints[checkPointsTable_RError.Index, pointIndex].Value = double.IsNaN(qerr) ? (object)"-" : qerr;

            dataGridView_CheckPoints[checkPointsTable_N.Index, pointIndex].Value = resultStorage.PointsQuantity;
            dataGridView_CheckPoints[checkPointsTable_E0.Index, pointIndex].Value = resultStorage.GetRatioSQM();
        }



        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Drops all samples and the accumulator. During a run it also disables itself, which
            // TransactionDoneEventImpl reads as a cancel request.
            dataGridView_MeasPoints.RowCount = 4;
            dataGridView_MeasPoints.Tag = null;
            if (buttonStartMeasuring.Enabled == false)
            {
                (sender as Button).Enabled = false;
            }
        }        
        private void buttonRead_Click(object sender, EventArgs e)
        {
            (sender as Button).Enabled = false;
            this.buttonReset.Text = "Отмена";

            dataGridView_MeasPoints.RowCount = 4;
            dataGridView_MeasPoints.Tag = null;
            
            numericUpDown_CheckPoints.Enabled = false;
            numericUpDown_PointNumber.Enabled = false;
            numericUpDown_GetDataPeriod.Enabled = false;
            numericUpDown_DataQuantity.Enabled = false;

            this.Invalidate();
            // Repaints at once so the cleared grid shows before the first read is queued.
            this.Update();

            m_slaveDeviceRef.AddTransactionTask(m_Task_ReadUfgCurValues);

        }
                
        private void numericUpDown_CheckPoints_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown numericUpDown_CheckPoints = (NumericUpDown)sender;

            // Saved before Maximum changes, because lowering Maximum can clamp Value and lose the
            // original point number.
            decimal pointNumber = numericUpDown_PointNumber.Value;
            numericUpDown_PointNumber.Maximum = numericUpDown_CheckPoints.Value;

            if (dataGridView_MeasPoints.RowCount != 0)
            {
                var quantity = (int)numericUpDown_CheckPoints.Value;

                // A null Tag means a plain resize to the new count. An int Tag comes from the
                // context menu and asks for a single insert or remove.
                if (numericUpDown_CheckPoints.Tag == null)      //Отображаем обычное заполнение
                {
                    dataGridView_CheckPoints.RowCount = quantity;
                    dataGridView_CheckPoints.ClearSelection();
                    for (int i = 0; i < quantity; i++)
                        dataGridView_CheckPoints.Rows[i].HeaderCell.Value = (i + 1).ToString();
                }
                else                                           // Просчитываем вставку строк
                {
                    if (numericUpDown_CheckPoints.Tag is int)
                    {
                        int deltaValue = (int)numericUpDown_CheckPoints.Tag;
                        if (deltaValue > 0)
                        {
                            // A positive Tag is the selected row index plus one, so the new row
                            // goes just below the selection. The current point moves down if it
                            // was at or after that position; Maximum has already been raised to
                            // allow this.
                            dataGridView_CheckPoints.Rows.Insert(deltaValue, 1);
                            if (deltaValue + 1 <= numericUpDown_PointNumber.Value)
                                numericUpDown_PointNumber.Value += 1;
                        }
                        else
                        {
                            if (deltaValue < 0)
                            {
                                // A negative Tag -N removes row index N-1, the selected row.
                                // Example: 5 points, current point 5, deleting row 3 clamps Value
                                // to 4, and the saved number 5 minus 1 also gives 4.
                                deltaValue = Math.Abs(deltaValue) - 1;
                                dataGridView_CheckPoints.Rows.RemoveAt(deltaValue);
                                if (deltaValue + 1 <= pointNumber)
                                    numericUpDown_PointNumber.Value = pointNumber - 1;
                            }

                        }

                        for (int i = 0; i < dataGridView_CheckPoints.Rows.Count; i++)
                            dataGridView_CheckPoints.Rows[i].HeaderCell.Value = (i + 1).ToString();
                        // Cleared so the next change to the count is treated as a plain resize.
                        numericUpDown_CheckPoints.Tag = null;
                    }
                }
            }

        }

        private void timer_Accumulate_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            m_slaveDeviceRef.AddTransactionTask(m_Task_ReadUfgCurValues);
        }

        /// <summary>
        /// Отрисовывает жирным (по цвету) выделенный чекПоинт
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numericUpDown_PointNumber_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown currentNumericUpDown = (NumericUpDown)sender;

            // The 1-based value becomes a row index; only that row gets the light-gray background,
            // every other cell gets white.
            int currentCheckPointIndex = (int)currentNumericUpDown.Value - 1;
            for (int nCol = 0; nCol < dataGridView_CheckPoints.ColumnCount; nCol++)
            {
                for (int nRow = 0; nRow < dataGridView_CheckPoints.RowCount; nRow++)
                {
                    dataGridView_CheckPoints[nCol, nRow].Style.BackColor = nRow == currentCheckPointIndex ? Color.LightGray : Color.White;
                }
            }
        }

        private void dataGridView_CalibrationData_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            // Checks only cells being edited, and empty text is allowed. Text that does not parse
            // with a comma or dot separator sets Cancel, which keeps the editor open.
            if (((DataGridView)sender)[e.ColumnIndex, e.RowIndex].IsInEditMode)
            {
                string newValue = e.FormattedValue.ToString();
                if (!string.IsNullOrEmpty(newValue))
                {
                    double value;
                    e.Cancel = double.TryParse(newValue.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out value) == false;
                }
            }
        }

        /// <summary>
        /// Both menu items share this handler; a negative index means delete.
        /// </summary>
        private void добавитьТочкуКалибровкиToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            DataGridView dataGrid = ((ContextMenuStrip)item.Owner).SourceControl as DataGridView;
            if (dataGrid != null && dataGrid.SelectedCells.Count != 0)
            {
                int selectedIndex = dataGrid.SelectedCells[0].RowIndex + 1;
                if (sender == удалитьТочкуКалибровкиToolStripMenuItem)
                    selectedIndex = -selectedIndex;

                // Adding at the count maximum is refused, because raising Value past Maximum would
                // throw.
                if (selectedIndex > 0 && numericUpDown_CheckPoints.Value >= numericUpDown_CheckPoints.Maximum)
                    return;

                // The Tag must be set before Value changes, because the ValueChanged handler reads
                // it to choose between inserting and removing.
                numericUpDown_CheckPoints.Tag = selectedIndex;

                if (selectedIndex > 0)
                    numericUpDown_CheckPoints.Value += 1;
                if (selectedIndex < 0)
                    numericUpDown_CheckPoints.Value -= 1;
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The Opening event's sender is the menu strip itself, so this cast gives null and the
            // check-points grid is used.
            var item = sender as System.Windows.Forms.ToolStripMenuItem;
            ContextMenuStrip menu = item != null ? item.Owner as ContextMenuStrip : null;
            DataGridView dataGrid = menu != null ? menu.SourceControl as DataGridView : dataGridView_CheckPoints;
            int selectedIndex = -1;
            if (dataGrid != null && dataGrid.SelectedCells.Count != 0)
            {
                selectedIndex = dataGrid.SelectedCells[0].RowIndex;
                // The first row cannot be deleted, and the count cannot fall below two, which
                // keeps the decrement within the control's minimum of 2.
                удалитьТочкуКалибровкиToolStripMenuItem.Enabled = (selectedIndex >= 1) && (dataGrid.Rows.Count > 2);
            }
            // The menu is blocked while a run is in progress and a cell is selected.
            e.Cancel = (selectedIndex >= 0 && this.buttonStartMeasuring.Enabled == false);
        }

        private void FormEditSettings_Calibrate_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cleared before the restores so callbacks arriving from now on are no longer
            // marshalled onto this form.
            this.mv_DoWork = false;

            m_slaveDeviceRef.auto_DataTableVariables.UpdateEnabled = m_AutoReadDataEnabled;
            m_slaveDeviceRef.auto_TrendsVariables.UpdateEnabled = m_AutoReadTrendsEnabled;
            m_slaveDeviceRef.auto_UserFormVariables.UpdateEnabled = m_AutoReadUserFormEnabled;

        }

        private void dataGridView_CalibrationData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row index -1 is the header. The current point can only change while no run is in
            // progress.
            if (e.RowIndex >= 0 && this.buttonStartMeasuring.Enabled == true)
                numericUpDown_PointNumber.Value = e.RowIndex + 1;     //Номер точки меняется при нажатии на ячейку соответствующей строки
        }

        private void dataGridView_MeasPoints_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row != null)
            {
                // Rebuilds the summary rows and the saved result of the current point from the
                // samples that remain.
                RecalculateResultStorage();
            }


        }

        private void dataGridView_MeasPoints_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            if (e.Row != null)
            {
                // Deletion is refused during a run, refused for the four summary rows, and refused
                // if the user answers No.
                e.Cancel = this.buttonStartMeasuring.Enabled == false || e.Row.Index < 4 || MessageBox.Show("Действительно удалить выбранные данные", "Требуется подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No;
            }
        }

        private void ShowMhtHelp()
        {
        }

        private void FormEditSettings_Check_Q_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowMhtHelp();
            // Marked as handled so the standard help-button behaviour does not also run.
            e.Cancel = true;
        }

        private void FormEditSettings_Check_Q_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowMhtHelp();
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Updates the deviation cell of a row from its reference and measured cells.
        /// </summary>
        private void UpdateMeasPoint(int index)
        {
            // Получаем значения из столбцов Qet и Qufg для указанной строки
            string qetValue = dataGridView_CheckPoints[checkPointsTable_Qet.Index, index].Value?.ToString();
            string qufgValue = dataGridView_CheckPoints[checkPointsTable_Qufg.Index, index].Value?.ToString();

            double? qet = null;
            double? qufg = null;

            // Проверяем, что значения не пустые и преобразуем их в числа
            if (!string.IsNullOrEmpty(qetValue) && !string.IsNullOrEmpty(qufgValue))
            {
                // Both cells must be non-empty before either one is parsed; a value that does not
                // parse leaves its nullable unset.
                if (double.TryParse(qetValue.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double qetNumber))
                {
                    qet = qetNumber;
                }

                if (double.TryParse(qufgValue.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double qufgNumber))
                {
                    qufg = qufgNumber;
                }
            }

            // Если значения успешно преобразованы, рассчитываем отклонение
            if (qet.HasValue && qufg.HasValue && qet.Value != 0) // Проверка на деление на ноль
            {
                // Считаем отклонение
                double deviation = ((qufg.Value - qet.Value) / qet.Value) * 100;
                // Example: reference 1.0 and measured 1.0123 gives 1.23, stored as text formatted
                // with the current culture.
                deviation = Math.Round(deviation, 2); // Округляем до двух знаков после запятой

                // Записываем результат в столбец RError
                dataGridView_CheckPoints[checkPointsTable_RError.Index, index].Value = deviation.ToString("N2");
            }
            else
            {
                // Если Qet = 0 или одно из значений не заполнено, очищаем столбец RError
                dataGridView_CheckPoints[checkPointsTable_RError.Index, index].Value = null;
            }
        }
        /// <summary>
        /// Only edits in the reference column, below the header, update the deviation. Values set
        /// by code also raise this event.
        /// </summary>
        private void dataGridView_CheckPoints_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Если измененная ячейка в столбце Qet
            if (e.ColumnIndex == checkPointsTable_Qet.Index && e.RowIndex >= 0)
            {
                UpdateMeasPoint(e.RowIndex);
            }
        }

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Disposes the container that holds the timer, tooltip and context menu.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. Both point counts are capped at 16 and need at least 2
        /// check points. Samples per point range from 5 to 999, default 10. The poll period ranges
        /// from 1 to 5 s in 0.5 steps, default 5.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.buttonReset = new Button();
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.buttonStartMeasuring = new Button();
            this.groupBox4 = new GroupBox();
            this.dataGridView_CheckPoints = new DataGridView();
            this.checkPointsTable_Qet = new DataGridViewTextBoxColumn();
            this.checkPointsTable_Qufg = new DataGridViewTextBoxColumn();
            this.checkPointsTable_RError = new DataGridViewTextBoxColumn();
            this.checkPointsTable_E0 = new DataGridViewTextBoxColumn();
            this.checkPointsTable_N = new DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.добавитьТочкуКалибровкиToolStripMenuItem = new ToolStripMenuItem();
            this.удалитьТочкуКалибровкиToolStripMenuItem = new ToolStripMenuItem();
            this.groupBox3 = new GroupBox();
            this.dataGridView_MeasPoints = new DataGridView();
            this.groupBox2 = new GroupBox();
            this.numericUpDown_GetDataPeriod = new NumericUpDown();
            this.numericUpDown_DataQuantity = new NumericUpDown();
            this.numericUpDown_PointNumber = new NumericUpDown();
            this.numericUpDown_CheckPoints = new NumericUpDown();
            this.label7 = new Label();
            this.label6 = new Label();
            this.label4 = new Label();
            this.label1 = new Label();
            this.timer_Accumulate = new Timer(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.Column_Temperature = new DataGridViewTextBoxColumn();
            this.statusStrip1.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView_CheckPoints)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView_MeasPoints)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.numericUpDown_GetDataPeriod)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_DataQuantity)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_PointNumber)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_CheckPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new Point(0, 520);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new Padding(1, 0, 19, 0);
            this.statusStrip1.Size = new Size(814, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(794, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(133, 20);
            this.toolStripProgressBar1.Visible = false;
            // 
            // buttonReset
            // 
            this.buttonReset.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.buttonReset.Location = new Point(4, 92);
            this.buttonReset.Margin = new Padding(4);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new Size(263, 56);
            this.buttonReset.TabIndex = 0;
            this.buttonReset.Text = "Сброс";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Margin = new Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel2Collapsed = true;
            this.splitContainer1.Size = new Size(814, 520);
            this.splitContainer1.SplitterDistance = 758;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 31.82375F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34.88372F));
            this.tableLayoutPanel1.Controls.Add(this.buttonStartMeasuring, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonReset, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 64F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 64F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new Size(814, 520);
            this.tableLayoutPanel1.TabIndex = 11;
            // 
            // buttonStartMeasuring
            // 
            this.buttonStartMeasuring.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.buttonStartMeasuring.Location = new Point(275, 92);
            this.buttonStartMeasuring.Margin = new Padding(4);
            this.buttonStartMeasuring.Name = "buttonStartMeasuring";
            this.buttonStartMeasuring.Size = new Size(250, 56);
            this.buttonStartMeasuring.TabIndex = 0;
            this.buttonStartMeasuring.Text = "Начать накопление";
            this.buttonStartMeasuring.UseVisualStyleBackColor = true;
            this.buttonStartMeasuring.Click += new EventHandler(this.buttonRead_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox4, 2);
            this.groupBox4.Controls.Add(this.dataGridView_CheckPoints);
            this.groupBox4.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupBox4.Location = new Point(3, 155);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(523, 362);
            this.groupBox4.TabIndex = 9;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Таблица точек поверки";
            // 
            // dataGridView_CheckPoints
            // 
            this.dataGridView_CheckPoints.AllowUserToAddRows = false;
            this.dataGridView_CheckPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dataGridView_CheckPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_CheckPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_CheckPoints.Columns.AddRange(new DataGridViewColumn[] {
            this.checkPointsTable_Qet,
            this.checkPointsTable_Qufg,
            this.checkPointsTable_RError,
            this.checkPointsTable_E0,
            this.checkPointsTable_N});
            this.dataGridView_CheckPoints.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView_CheckPoints.Dock = DockStyle.Fill;
            this.dataGridView_CheckPoints.Location = new Point(3, 19);
            this.dataGridView_CheckPoints.Name = "dataGridView_CheckPoints";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGridView_CheckPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_CheckPoints.RowHeadersWidth = 55;
            this.dataGridView_CheckPoints.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dataGridView_CheckPoints.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.dataGridView_CheckPoints.RowTemplate.Height = 25;
            this.dataGridView_CheckPoints.Size = new Size(517, 340);
            this.dataGridView_CheckPoints.TabIndex = 1;
            this.dataGridView_CheckPoints.CellClick += new DataGridViewCellEventHandler(this.dataGridView_CalibrationData_CellClick);
            this.dataGridView_CheckPoints.CellValidating += new DataGridViewCellValidatingEventHandler(this.dataGridView_CalibrationData_CellValidating);
            this.dataGridView_CheckPoints.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView_CheckPoints_CellValueChanged);
            // 
            // checkPointsTable_Qet
            // 
            this.checkPointsTable_Qet.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Format = "G6";
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.checkPointsTable_Qet.DefaultCellStyle = dataGridViewCellStyle3;
            this.checkPointsTable_Qet.HeaderText = "Pэт, МПа";
            this.checkPointsTable_Qet.Name = "checkPointsTable_Qet";
            // 
            // checkPointsTable_Qufg
            // 
            this.checkPointsTable_Qufg.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.Format = "G6";
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.checkPointsTable_Qufg.DefaultCellStyle = dataGridViewCellStyle4;
            this.checkPointsTable_Qufg.HeaderText = "Pufg, МПа";
            this.checkPointsTable_Qufg.Name = "checkPointsTable_Qufg";
            // 
            // checkPointsTable_RError
            // 
            this.checkPointsTable_RError.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Format = "N4";
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            this.checkPointsTable_RError.DefaultCellStyle = dataGridViewCellStyle5;
            this.checkPointsTable_RError.HeaderText = "Откл.,%";
            this.checkPointsTable_RError.Name = "checkPointsTable_RError";
            this.checkPointsTable_RError.ToolTipText = "Отклонение от эталона";
            // 
            // checkPointsTable_E0
            // 
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.checkPointsTable_E0.DefaultCellStyle = dataGridViewCellStyle6;
            this.checkPointsTable_E0.HeaderText = "Отн.СКО,%";
            this.checkPointsTable_E0.Name = "checkPointsTable_E0";
            this.checkPointsTable_E0.ToolTipText = "Доверительная граница в относительных единицах";
            // 
            // checkPointsTable_N
            // 
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.checkPointsTable_N.DefaultCellStyle = dataGridViewCellStyle7;
            this.checkPointsTable_N.HeaderText = "N";
            this.checkPointsTable_N.Name = "checkPointsTable_N";
            this.checkPointsTable_N.ToolTipText = "Количество измерений";
            this.checkPointsTable_N.Width = 60;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.добавитьТочкуКалибровкиToolStripMenuItem,
            this.удалитьТочкуКалибровкиToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(230, 48);
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // добавитьТочкуКалибровкиToolStripMenuItem
            // 
            this.добавитьТочкуКалибровкиToolStripMenuItem.Name = "добавитьТочкуКалибровкиToolStripMenuItem";
            this.добавитьТочкуКалибровкиToolStripMenuItem.Size = new Size(229, 22);
            this.добавитьТочкуКалибровкиToolStripMenuItem.Text = "Добавить точку калибровки";
            this.добавитьТочкуКалибровкиToolStripMenuItem.Click += new EventHandler(this.добавитьТочкуКалибровкиToolStripMenuItem_Click);
            // 
            // удалитьТочкуКалибровкиToolStripMenuItem
            // 
            this.удалитьТочкуКалибровкиToolStripMenuItem.Name = "удалитьТочкуКалибровкиToolStripMenuItem";
            this.удалитьТочкуКалибровкиToolStripMenuItem.Size = new Size(229, 22);
            this.удалитьТочкуКалибровкиToolStripMenuItem.Text = "Удалить точку калибровки";
            this.удалитьТочкуКалибровкиToolStripMenuItem.Click += new EventHandler(this.добавитьТочкуКалибровкиToolStripMenuItem_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.dataGridView_MeasPoints);
            this.groupBox3.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.groupBox3.Location = new Point(532, 3);
            this.groupBox3.Name = "groupBox3";
            this.tableLayoutPanel1.SetRowSpan(this.groupBox3, 4);
            this.groupBox3.Size = new Size(279, 514);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Таблица измерений давления";
            // 
            // dataGridView_MeasPoints
            // 
            this.dataGridView_MeasPoints.AllowUserToAddRows = false;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.BackColor = SystemColors.Control;
            dataGridViewCellStyle8.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle8.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
            this.dataGridView_MeasPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridView_MeasPoints.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_MeasPoints.Columns.AddRange(new DataGridViewColumn[] {
            this.Column_Temperature});
            this.dataGridView_MeasPoints.Dock = DockStyle.Fill;
            this.dataGridView_MeasPoints.Location = new Point(3, 19);
            this.dataGridView_MeasPoints.Name = "dataGridView_MeasPoints";
            this.dataGridView_MeasPoints.ReadOnly = true;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = SystemColors.Control;
            dataGridViewCellStyle9.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle9.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            this.dataGridView_MeasPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dataGridView_MeasPoints.RowHeadersWidth = 110;
            this.dataGridView_MeasPoints.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dataGridView_MeasPoints.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.dataGridView_MeasPoints.Size = new Size(273, 492);
            this.dataGridView_MeasPoints.TabIndex = 0;
            this.dataGridView_MeasPoints.UserDeletedRow += new DataGridViewRowEventHandler(this.dataGridView_MeasPoints_UserDeletedRow);
            this.dataGridView_MeasPoints.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.dataGridView_MeasPoints_UserDeletingRow);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tableLayoutPanel1.SetColumnSpan(this.groupBox2, 2);
            this.groupBox2.Controls.Add(this.numericUpDown_GetDataPeriod);
            this.groupBox2.Controls.Add(this.numericUpDown_DataQuantity);
            this.groupBox2.Controls.Add(this.numericUpDown_PointNumber);
            this.groupBox2.Controls.Add(this.numericUpDown_CheckPoints);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.tableLayoutPanel1.SetRowSpan(this.groupBox2, 2);
            this.groupBox2.Size = new Size(523, 82);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Параметры поверки";
            // 
            // numericUpDown_GetDataPeriod
            // 
            this.numericUpDown_GetDataPeriod.DecimalPlaces = 1;
            this.numericUpDown_GetDataPeriod.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
            this.numericUpDown_GetDataPeriod.Location = new Point(456, 22);
            this.numericUpDown_GetDataPeriod.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDown_GetDataPeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_GetDataPeriod.Name = "numericUpDown_GetDataPeriod";
            this.numericUpDown_GetDataPeriod.Size = new Size(62, 23);
            this.numericUpDown_GetDataPeriod.TabIndex = 1;
            this.numericUpDown_GetDataPeriod.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_GetDataPeriod.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // numericUpDown_DataQuantity
            // 
            this.numericUpDown_DataQuantity.Location = new Point(456, 53);
            this.numericUpDown_DataQuantity.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numericUpDown_DataQuantity.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDown_DataQuantity.Name = "numericUpDown_DataQuantity";
            this.numericUpDown_DataQuantity.Size = new Size(62, 23);
            this.numericUpDown_DataQuantity.TabIndex = 1;
            this.numericUpDown_DataQuantity.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_DataQuantity.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // numericUpDown_PointNumber
            // 
            this.numericUpDown_PointNumber.Location = new Point(170, 53);
            this.numericUpDown_PointNumber.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numericUpDown_PointNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_PointNumber.Name = "numericUpDown_PointNumber";
            this.numericUpDown_PointNumber.Size = new Size(62, 23);
            this.numericUpDown_PointNumber.TabIndex = 1;
            this.numericUpDown_PointNumber.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_PointNumber.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_PointNumber.ValueChanged += new EventHandler(this.numericUpDown_PointNumber_ValueChanged);
            // 
            // numericUpDown_CheckPoints
            // 
            this.numericUpDown_CheckPoints.Location = new Point(170, 22);
            this.numericUpDown_CheckPoints.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numericUpDown_CheckPoints.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDown_CheckPoints.Name = "numericUpDown_CheckPoints";
            this.numericUpDown_CheckPoints.Size = new Size(62, 23);
            this.numericUpDown_CheckPoints.TabIndex = 1;
            this.numericUpDown_CheckPoints.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_CheckPoints.Value = new decimal(new int[] { 2, 0, 0, 0 });
            this.numericUpDown_CheckPoints.ValueChanged += new EventHandler(this.numericUpDown_CheckPoints_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(251, 59);
            this.label7.Margin = new Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(190, 17);
            this.label7.TabIndex = 0;
            this.label7.Text = "Кол-во измерений на точку";
            this.toolTip1.SetToolTip(this.label7, "Количество измерений, по которым вычисляются коэффициенты для заданной точки кусочно-линейной интерполяции");
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(251, 24);
            this.label6.Margin = new Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(139, 17);
            this.label6.TabIndex = 0;
            this.label6.Text = "Период опроса, сек";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(7, 55);
            this.label4.Margin = new Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(153, 17);
            this.label4.TabIndex = 0;
            this.label4.Text = "Номер текущей точки";
            this.toolTip1.SetToolTip(this.label4, "Номер текущей точки кусочно-линейной интерполяции калибровочной характеристики");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(7, 25);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(153, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Кол-во точек поверки";
            this.toolTip1.SetToolTip(this.label1, "Кол-во точек кусочно-линейной интерполяции калибровочной характеристики");
            // 
            // timer_Accumulate
            // 
            this.timer_Accumulate.Interval = 1000;
            this.timer_Accumulate.Tick += new EventHandler(this.timer_Accumulate_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Подсказка";
            // 
            // Column_Temperature
            // 
            this.Column_Temperature.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.Format = "N4";
            this.Column_Temperature.DefaultCellStyle = dataGridViewCellStyle10;
            this.Column_Temperature.HeaderText = "Pабс, МПа";
            this.Column_Temperature.Name = "Column_Temperature";
            this.Column_Temperature.ReadOnly = true;
            this.Column_Temperature.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Device_BP20_Form_Test_P
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(814, 542);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.DoubleBuffered = true;
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(830, 580);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(830, 580);
            this.Name = "Device_BP20_Form_Test_P";
            this.StartPosition = FormStartPosition.CenterParent;
            this.HelpButtonClicked += new CancelEventHandler(this.FormEditSettings_Check_Q_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(this.FormEditSettings_Calibrate_FormClosing);
            this.Load += new EventHandler(this.FormEditSettings_Calibrate_Load);
            this.HelpRequested += new HelpEventHandler(this.FormEditSettings_Check_Q_HelpRequested);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView_CheckPoints)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((ISupportInitialize)(this.dataGridView_MeasPoints)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)(this.numericUpDown_GetDataPeriod)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_DataQuantity)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_PointNumber)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_CheckPoints)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private SplitContainer splitContainer1;
        private Button buttonReset;
        private GroupBox groupBox2;
        private GroupBox groupBox4;
        private Label label7;
        private Label label6;
        private Label label4;
        private Label label1;
        private NumericUpDown numericUpDown_CheckPoints;
        private NumericUpDown numericUpDown_GetDataPeriod;
        private NumericUpDown numericUpDown_DataQuantity;
        private NumericUpDown numericUpDown_PointNumber;
        private GroupBox groupBox3;
        /// <summary>
        /// The first four rows hold summary values, then one row per sample; the Tag holds the
        /// current accumulator.
        /// </summary>
        private DataGridView dataGridView_MeasPoints;
        private Button buttonStartMeasuring;
        /// <summary>
        /// One row per check point; a row's Tag holds the accumulator saved for that point.
        /// </summary>
        private DataGridView dataGridView_CheckPoints;
        private Timer timer_Accumulate;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem добавитьТочкуКалибровкиToolStripMenuItem;
        private ToolStripMenuItem удалитьТочкуКалибровкиToolStripMenuItem;
        private TableLayoutPanel tableLayoutPanel1;
        private DataGridViewTextBoxColumn checkPointsTable_Qet;
        private DataGridViewTextBoxColumn checkPointsTable_Qufg;
        private DataGridViewTextBoxColumn checkPointsTable_RError;
        private DataGridViewTextBoxColumn checkPointsTable_E0;
        private DataGridViewTextBoxColumn checkPointsTable_N;
        private DataGridViewTextBoxColumn Column_Temperature;

        /// <summary>
        /// Накопитель результатов измерений для одной точки поверки
        /// </summary>
        private class TSinglePointResultStorage
        {
            /// <summary>
            /// Starts at 1 in the constructor and goes up by one in each update.
            /// </summary>
            public int PointsQuantity;
            /// <summary>
            /// One row per value passed in; its columns are mean, maximum, minimum and spread
            /// (maximum minus minimum).
            /// </summary>
            public double[,] RaysFlowStorage;
            /// <summary>
            /// Raw samples, appended by AddMeasuredData and not by the constructor or the update
            /// method; both spread statistics read from this list.
            /// </summary>
            public List<double> Points_p0_TC;

            public TSinglePointResultStorage(params double[] values)
            {
                RaysFlowStorage = new double[values.Length, 4];
                PointsQuantity = 1;
                for (int i = 0; i < values.Length; i++)
                {
                    RaysFlowStorage[i, 0] = values[i];  // среднее
                    RaysFlowStorage[i, 1] = values[i];  // максимум
                    RaysFlowStorage[i, 2] = values[i];  // минимум
                    RaysFlowStorage[i, 3] = 0d;         // девиация
                }
                Points_p0_TC = new List<double>();
            }

            public void UpdateResultStorage(params double[] values)
            {
                PointsQuantity++;
                // Values beyond the count given to the constructor are ignored.
                for (int i = 0; i < values.Length && i < RaysFlowStorage.GetLength(0); i++)
                {
                    // Running mean. Example: a mean of 2.0 over 3 samples plus a new 2.4 gives a
                    // count of 4 and (6.0 + 2.4) / 4 = 2.1.
                    RaysFlowStorage[i, 0] = (RaysFlowStorage[i, 0] * (PointsQuantity - 1) + values[i]) / PointsQuantity;
                    if (RaysFlowStorage[i, 1] < values[i])
                        RaysFlowStorage[i, 1] = values[i];
                    if (RaysFlowStorage[i, 2] > values[i])
                        RaysFlowStorage[i, 2] = values[i];
                    RaysFlowStorage[i, 3] = RaysFlowStorage[i, 1] - RaysFlowStorage[i, 2];
                }
            }

            internal string GetEpsilon()
            {
                string result = "-";
                IList<double> points = Points_p0_TC;
                // Returns "-" for fewer than two samples or a zero mean. Results outside ±999.99
                // are shown as infinity symbols.
                if (points.Count > 1)
                {
                    double sumSquares = 0d;
                    double average = 0d;
                    for (int i = 0; i < points.Count; i++)
                        average += points[i];
                    average /= points.Count;

                    if (average != 0d)
                    {
                        for (int i = 0; i < points.Count; i++)
                        {
                            double delta = points[i] - average;
                            sumSquares += delta * delta;
                        }
                        // Sample standard deviation with the n−1 divisor; the count check above
                        // keeps that divisor non-zero.
                        double sqm = Math.Sqrt(sumSquares / (points.Count - 1));
                        // Example: samples 1.0 and 1.2 give a mean of 1.1 and a deviation of about
                        // 0.1414, so 2.1 × 0.1414 / 1.1 × 100 is about 27.00.
                        double epsilon = 2.1 * sqm / average * 100d;
                        if (epsilon < -999.99)
                            result = "-∞";
                        else if (epsilon > 999.99)
                            result = "∞";
                        else
                            result = epsilon.ToString("n2");
                    }
                }
                return result;
            }

            internal string GetRatioSQM()
            {
                string result = "-";
                IList<double> points = Points_p0_TC;
                if (points.Count > 1)
                {
                    double sumSquares = 0d;
                    double average = 0d;
                    for (int i = 0; i < points.Count; i++)
                        average += points[i];
                    average /= points.Count;

                    if (average != 0d)
                    {
                        for (int i = 0; i < points.Count; i++)
                        {
                            double delta = points[i] - average;
                            sumSquares += delta * delta;
                        }
                        double sqm = Math.Sqrt(sumSquares / (points.Count - 1));
                        // Uses the absolute mean, so the ratio is never negative. Example: samples
                        // 1.0 and 1.2 give 0.1414 × 100 / 1.1, shown as about 12.86.
                        double ratio = sqm * 100d / Math.Abs(average);
                        if (ratio < -999.99)
                            result = "-∞";
                        else if (ratio > 999.99)
                            result = "∞";
                        else
                            result = ratio.ToString("N2");
                    }
                }
                return result;
            }
        }
    }


}
