/*
 * Handles the oscillogram tab, the device feature tabs and a set of menu, toolbar and timer events
 * of the main form. A capture request clears the chart, turns the checked channel list into a
 * bitmask and issues one read per set bit through the device's IGetOscillogramm interface.
 * LoadOscilogramm takes a finished HPTask_GetOscillogramms, adds one series and legend, places
 * vertical and horizontal strip-line markers, and re-enables the start and save buttons that the
 * capture handler disabled. Gas-mix, archive and report tabs are added or removed according to the
 * interfaces the selected device implements. Grids can be exported as delimited text, the chart as
 * CSV or PNG, and timers reset activity indicators and hide the progress bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO.Ports;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.UFG;

namespace VK_UTSW_Ver8
{
    internal partial class FormMain : Form, GALDELIX.Forms.IRootFormObject
    {
        #region ЗАПУСК И ПОЛУЧЕНИЕ ОСЦИЛЛОГРАММ
        /// <summary>
        /// Every existing series loses its points first. The rest runs only when the device combo's
        /// Tag holds an IGetOscillogramm, so with any other Tag the click does nothing more and no
        /// button state changes.
        /// </summary>
        private void buttonBeginGetOsc_Click(object sender, EventArgs e)
        {
            foreach (Series S in this.chartOscillogramms.Series)
            {
                S.Points.Clear();
                S.ToolTip = "X = #VALX, Y = #VALY";
            }

            if ((comboBox_OscilSlaveDevices.Tag is IGetOscillogramm))
            {
                IGetOscillogramm sd = (IGetOscillogramm)comboBox_OscilSlaveDevices.Tag;
                Button btn1 = sender as Button;
                // A cascade must be selected. The trigger index is passed on as read, which
                // includes -1 when no trigger is selected.
                if (comboBox_Cascades.SelectedIndex >= 0)
                {
                    // Save and start stay disabled until LoadOscilogramm re-enables them. The
                    // earlier Save state is kept only so the no-channel path below can restore it.
                    bool saveWasEnabled = buttonSave.Enabled;
                    buttonSave.Enabled = false;
                    btn1.Enabled = false;
                    // Invalidate followed by Update paints the disabled button at once, before the
                    // request loop below runs on the UI thread.
                    btn1.Invalidate();
                    this.Update();
                    int cascadeIndex = comboBox_Cascades.SelectedIndex;
                    int triggerIndex = comboBox_Triggers.SelectedIndex;
                    uint channels = 0x0000;
                    // Each checked index sets one bit in the mask. For example, checking items 0,
                    // 2 and 5 gives 1 | 4 | 32 = 0x25.
                    System.Windows.Forms.CheckedListBox.CheckedIndexCollection hh = this.checkedListBox_OscChannels.CheckedIndices;
                    for (int ii = 0; ii < hh.Count; ii++)
                    {
                        channels |= (uint)(1U << hh[ii]);   //Выделение каналов для опроса осциллограмм с них
                    }
                    // This return happens after buttonSave and the start button were disabled, so
                    // both get their earlier state back before it.
                    if (channels == 0)
                    {
                        MessageBox.Show("Не выбран ни один из доступных каналов осциллограммы");
                        buttonSave.Enabled = saveWasEnabled;
                        btn1.Enabled = true;
                        return;
                    }
                    // The chart loses its series and legends only after validation has passed.
                    // Each LoadOscilogramm call then adds its own series and legend to an empty
                    // chart.
                    chartOscillogramms.Series.Clear();
                    chartOscillogramms.Legends.Clear();
                    //Если устройство двухзонное - вычислить идентификатор опрашиваемой зоны
                    int subDeviceIdOffset = 0;
                    if (m_PrimarySlaveDevice is Device_UFG_Renladex_Hidden)
                        subDeviceIdOffset = (int)(m_PrimarySlaveDevice as Device_UFG_Renladex_Hidden).m_raysOffsetVar.GetAsInt32 << 1;
                    List<List<object> > parameters = new List<List<object>>();
                    // Only bits 0 to 15 are scanned, so checked items past index 15 are never
                    // requested. Each set bit becomes a separate request with a single-bit mask: a
                    // mask of 0x25 gives three calls, with 0x01, 0x04 and 0x20.
                    for (int ii=0; ii<16; ii++)
                    {
                        UInt32 channel = channels & ((UInt32)1U << ii);
                        if (channel != 0)
                        {
                            // The context object pairs the channel id (offset plus bit index) with
                            // the item's display text. It is handed to the request along with the
                            // mask.
                            var parameter = new List<object> { subDeviceIdOffset + ii, checkedListBox_OscChannels.Items[ii].ToString() };
                            parameters.Add(parameter);
                            sd.BeginReadOscillogramms(cascadeIndex, triggerIndex, channel, parameter);
                            // The UI thread pauses for one millisecond between successive read
                            // requests.
                            System.Threading.Thread.Sleep(1);
                        }
                    }
                }
                else
                {
                    // On this path no button was disabled, so nothing needs restoring.
                    MessageBox.Show("Не выбрана осциллограмма");
                }
            }
        }
        #endregion

        //----------------------------------------------------------------------------------------

        #region ПОСТРОЕНИЕ ГРАФИКОВ ОСЦИЛЛОГРАММ

        #region Работа с графиком
        private void LoadOscilogramm(HPTask_GetOscillogramms iOsc)
        {
            // Nothing is drawn unless both point arrays exist. The buttons at the end of the
            // method are re-enabled in either case.
            if (iOsc.OscillPointsY != null && iOsc.OscillPointsX != null)
            {
                //По идее,они должны иметь одинаковый размер...
                this.chartOscillogramms.ChartAreas[0].AxisX.Title = iOsc.XScaleMeasUnit;
                // The Y axis is set to the task's fixed bounds rather than scaled to the data. The
                // horizontal-marker filter below uses the same bounds.
                this.chartOscillogramms.ChartAreas[0].AxisY.Minimum = iOsc.MinValue_Y;
                this.chartOscillogramms.ChartAreas[0].AxisY.Maximum = iOsc.MaxValue_Y;
                Series S1 = new Series(iOsc.Description);
                S1.ToolTip = "X = #VALX, Y = #VALY";
                S1.ChartArea = this.chartOscillogramms.ChartAreas[0].Name;
                S1.ChartType = SeriesChartType.FastLine;
                S1.Enabled = true;
                Legend legend = new Legend(iOsc.Description);
                legend.Docking = Docking.Bottom;
                chartOscillogramms.Legends.Add(legend);
                // OscillPointsY is indexed [valueIndex, pointIndex]. Its first dimension sets the
                // number of Y values per point, and the X array length sets the point count. For
                // example, Y[1,500] with X[500] gives 500 points with one Y value each.
                S1.YValuesPerPoint = iOsc.OscillPointsY.GetLength(0);
                for (int index = 0; index < iOsc.OscillPointsX.Length; index++)
                {
                    Object[] Y_Values = new Object[iOsc.OscillPointsY.GetLength(0)];
                    for (int ii = 0; ii < Y_Values.Length; ii++)
                    {
                        Y_Values[ii] = (double)iOsc.OscillPointsY[ii, index];
                    }
                    // With one Y value the scalar is passed. Otherwise the object array is passed
                    // as the params list, so each point receives every Y value.
                    if (Y_Values.Length == 1)
                        S1.Points.AddXY(iOsc.OscillPointsX[index], Y_Values[0]);
                    else
                        S1.Points.AddXY(iOsc.OscillPointsX[index], Y_Values);
                }
                chartOscillogramms.Series.Add(S1);

                // A vertical marker is shown only if its value lies strictly between X[9] and the
                // last X, so this check needs at least ten X entries. The first pass only counts
                // shown markers, so the strip-line collection can be sized before the second pass
                // fills it.
                if (iOsc.Markers != null && iOsc.Markers.Count > 0)
                {
                    int MarkersCount = 0;
                    for (int ii = 0; ii < iOsc.Markers.Count; ii++)
                    {
                        if (iOsc.Markers[ii].Value > iOsc.OscillPointsX[9])      // если курсор перед триггером...
                        {
                            if (iOsc.Markers[ii].Value < iOsc.OscillPointsX[iOsc.OscillPointsX.Length - 1]) // и после начала осциллограммы...
                                MarkersCount++;     // то показываем его
                        }
                    }
                    // New strip lines alternate their horizontal text alignment with period 2 and
                    // cycle their vertical alignment with period 3, so neighbouring labels are
                    // staggered. Index 0 gives Near/Far, 1 gives Far/Center, 2 gives Near/Near and
                    // 3 gives Far/Far. The index restarts at zero on each call, whatever count
                    // already exists.
                    int chartAreaIndex = 0;
                    while (this.chartOscillogramms.ChartAreas[0].AxisX.StripLines.Count < MarkersCount)
                    {
                        StripLine sl = new StripLine();
                        // An interval of 0 makes the chart draw this strip once instead of
                        // repeating it along the axis.
                        sl.Interval = 0;
                        sl.BackColor = Color.Magenta;
                        sl.BorderWidth = 1;
                        sl.IntervalType = DateTimeIntervalType.NotSet;
                        switch (chartAreaIndex % 2)
                        {
                            case 0: sl.TextAlignment = StringAlignment.Near; break;
                            case 1: sl.TextAlignment = StringAlignment.Far; break;
                        }
                        switch (chartAreaIndex % 3)
                        {
                            case 0: sl.TextLineAlignment = StringAlignment.Far; break;
                            case 1: sl.TextLineAlignment = StringAlignment.Center; break;
                            case 2: sl.TextLineAlignment = StringAlignment.Near; break;
                        }
                        this.chartOscillogramms.ChartAreas[0].AxisX.StripLines.Add(sl);
                        chartAreaIndex++;
                    }
                    // Extra lines are removed from the end until the count equals MarkersCount
                    // exactly. Lines that remain are reused with the alignment they were created
                    // with.
                    while (this.chartOscillogramms.ChartAreas[0].AxisX.StripLines.Count > MarkersCount)
                    {
                        this.chartOscillogramms.ChartAreas[0].AxisX.StripLines.RemoveAt(this.chartOscillogramms.ChartAreas[0].AxisX.StripLines.Count - 1);
                    }
                    // This pass uses exactly the same filter as the counting pass. That keeps
                    // chartAreaIndex1 below MarkersCount, and the two conditions must stay
                    // identical.
                    int chartAreaIndex1 = 0;
                    for (int ii =0; ii < iOsc.Markers.Count; ii++)
                    {
                        if (iOsc.Markers[ii].Value > iOsc.OscillPointsX[9])      // если курсор перед триггером...
                        {
                            if (iOsc.Markers[ii].Value < iOsc.OscillPointsX[iOsc.OscillPointsX.Length - 1]) // и после начала осциллограммы...
                            {
                                StripLine sl = this.chartOscillogramms.ChartAreas[ 0 ].AxisX.StripLines[chartAreaIndex1];
                                chartAreaIndex1++;
                                // The width comes from the X axis's visible range via
                                // StripLine_GetWidth. The offset is the value minus that width, so
                                // the strip ends on the marker: a value of 120 with width 2 covers
                                // 118 to 120.
                                double minXValue = this.chartOscillogramms.ChartAreas[ 0 ].AxisX.ScaleView.ViewMinimum;
                                double maxXValue = this.chartOscillogramms.ChartAreas[ 0 ].AxisX.ScaleView.ViewMaximum;
                                sl.StripWidth = StripLine_GetWidth(minXValue, maxXValue);
                                sl.IntervalOffset = iOsc.Markers[ii].Value - sl.StripWidth;
                                // The label shows the marker key and its value with one decimal
                                // place.
                                sl.Text = string.Format("{0}: t={1:N1} мкс", iOsc.Markers[ii].Key, iOsc.Markers[ii].Value); 
                            }
                        }
                    }
                }
                else
                {
                    // A task without markers removes every vertical strip line left from the
                    // previous draw.
                    this.chartOscillogramms.ChartAreas[0].AxisX.StripLines.Clear();
                }
                if (iOsc.HorisontalMarkers != null && iOsc.HorisontalMarkers.Count > 0)
                {
                    // Horizontal markers count only when strictly inside the Y bounds set above.
                    // The lines are rebuilt only when that count changes; otherwise the existing
                    // lines are reused.
                    int Count = 0;
                    for (int ii = 0; ii < iOsc.HorisontalMarkers.Count; ii++)
                    {
                        if (iOsc.HorisontalMarkers[ii].Value > iOsc.MinValue_Y)
                        {
                            if (iOsc.HorisontalMarkers[ii].Value < iOsc.MaxValue_Y)
                                Count++;     // то показываем его
                        }
                    }
                    if (Count != this.chartOscillogramms.ChartAreas[0].AxisY.StripLines.Count)
                    {
                        this.chartOscillogramms.ChartAreas[0].AxisY.StripLines.Clear();
                        for (int ii=0; ii < Count; ii++)
                        {
                            StripLine sl = new StripLine();
                            sl.Interval = 0;
                            sl.BackColor = Color.Blue;
                            sl.BorderWidth = 1;
                            sl.IntervalType = DateTimeIntervalType.NotSet;
                            sl.TextAlignment = StringAlignment.Far;
                            chartOscillogramms.ChartAreas[0].AxisY.StripLines.Add(sl);
                        }
                    }
                    // This pass repeats the counting filter exactly, so the index stays within the
                    // collection built above.
                    int chartAreaIndex1 = 0;
                    for (int ii = 0; ii < iOsc.HorisontalMarkers.Count; ii++)
                    {
                        if (iOsc.HorisontalMarkers[ii].Value > iOsc.MinValue_Y)
                        {
                            if (iOsc.HorisontalMarkers[ii].Value < iOsc.MaxValue_Y)
                            {
                                StripLine sl = chartOscillogramms.ChartAreas[0].AxisY.StripLines[chartAreaIndex1];
                                sl.BorderWidth = 1;
                                chartAreaIndex1++;

                                // The width is computed from the Y axis's visible range, not the X
                                // axis.
                                double minXValue = chartOscillogramms.ChartAreas[0].AxisY.ScaleView.ViewMinimum;
                                double maxXValue = chartOscillogramms.ChartAreas[0].AxisY.ScaleView.ViewMaximum;
                                // A nonzero marker's strip ends at its value. A zero marker is
                                // drawn black from 0 upward by one width, and its label shows the
                                // key only.
                                if (iOsc.HorisontalMarkers[ii].Value != 0)
                                {
                                    sl.StripWidth = StripLine_GetWidth(minXValue, maxXValue);
                                    sl.IntervalOffset = iOsc.HorisontalMarkers[ii].Value - sl.StripWidth;
                                    sl.Text = string.Format("{0}: {1}", iOsc.HorisontalMarkers[ii].Key, iOsc.HorisontalMarkers[ii].Value);
                                }
                                else
                                {
                                    sl.BackColor = Color.Black;
                                    sl.StripWidth = StripLine_GetWidth(minXValue, maxXValue);
                                    sl.IntervalOffset = 0;
                                    sl.Text = string.Format("{0}", iOsc.HorisontalMarkers[ii].Key);
                                }
                            }
                        }
                    }
                }
            }
            // Save is enabled after any load, even when nothing was drawn. Start comes back only
            // if the primary device reports it is not busy.
            buttonSave.Enabled = true;
            buttonBeginGetOsc.Enabled = !m_PrimarySlaveDevice.DeviceBusy;
            buttonBeginGetOsc.Invalidate();
            this.Update();
        }
        #endregion
        #endregion

        //----------------------------------------------------------------------------------------

        #region ПОДДЕРЖКА ЗАДВИЖКИ (GAS MIX) И АРХИВОВ
        private void UnloadGasMixSupport(GALDELIX.DataIO.SlaveDevice_v3 _selSlaveDevice)
        {
            // Only devices implementing IHasGasMix_v2 have the control reset with null and the tab
            // removed. For any other device nothing changes.
            if ((_selSlaveDevice is GALDELIX.DataIO.IHasGasMix_v2))
            {
                gasMixV2_UserControl1._LoadGasMixProperties(null);
                if(tabControl1.TabPages.Contains(tabPageGasMix))
                    tabControl1.TabPages.Remove(tabPageGasMix);
            }
        }
        private void LoadGasMixSupport(GALDELIX.DataIO.SlaveDevice_v3 _selSlaveDevice)
        {
            // The tab is shown exactly when loading succeeds: it is added if missing on success,
            // and removed if present on failure.
            bool resLoad = gasMixV2_UserControl1._LoadGasMixProperties( new GALDELIX.DataIO.SlaveDevice_v3[] { _selSlaveDevice });
            if (resLoad)
            {
                if(!tabControl1.TabPages.Contains(tabPageGasMix))
                    tabControl1.TabPages.Add(tabPageGasMix);
            }
            if( (tabControl1.TabPages.Contains(tabPageGasMix)) && (resLoad == false))
            {
                tabControl1.TabPages.Remove(tabPageGasMix);
            }
        }
        private void LoadArchInfo(GALDELIX.DataIO.SlaveDevice_v3 slaveDev)
        {
            // The Reports menu item is visible only for IHasArchivesAndReports devices, and
            // enabled by their HasReports flag.
            GALDELIX.DataIO.IHasArchivesAndReports slaveDev1 = slaveDev as GALDELIX.DataIO.IHasArchivesAndReports;
            ToolStripMenuItem_Reports.Visible = (slaveDev1 != null);
            if (slaveDev1 != null)
            {
                ToolStripMenuItem_Reports.Enabled = slaveDev1.HasReports;
            }
            // Both viewer controls receive the device reference whatever interfaces it implements.
            userControl_ViewDataArch1.SlaveDeviceRef = slaveDev;
            if ( (slaveDev1 == null)            // если устройство не содержит архивов
                    && tabControl1.TabPages.Contains(tabPage_Archives))   // но вкладка есть...
            {
                tabControl1.TabPages.Remove(tabPage_Archives);          // то её надо убрать...
            }
            if ((slaveDev1 != null)                                 // зато если архивы есть
                && (!tabControl1.TabPages.Contains(tabPage_Archives)) )   // но вкладки нету..
            {
                tabControl1.TabPages.Add(tabPage_Archives);             // то надо её добавить
            }
            // This block runs after the Archives tab logic above. A device implementing this
            // interface without the base one first loses the Archives tab, then gets it back when
            // DataArchives is set.
            GALDELIX.DataIO.IHasArchivesAndReports_v3 slaveDev2 = slaveDev as GALDELIX.DataIO.IHasArchivesAndReports_v3;
            userControl_Reports1.SlaveDeviceRef = slaveDev;
            bool ToolStripMenuItem_ViewReportsVisualized = false;
            if ( (slaveDev2 == null)            // если устройство не содержит отчётов
                    && tabControl1.TabPages.Contains(tabPage_Reports))   // но вкладка есть...
            {
                tabControl1.TabPages.Remove(tabPage_Reports);          // то её надо убрать...
            }
            if (slaveDev2 != null)
            {
                bool res = slaveDev2.DataArchives != null;
                // The Reports tab is added when either archive is present. It is removed only when
                // the interface is missing, so a v3 device with neither archive leaves the tab as
                // it was.
                ToolStripMenuItem_ViewReportsVisualized = (slaveDev2.DataArchives != null) || (slaveDev2.EventArchives != null);
                if ((res)                           // если есть архивы данных
                    && (!tabControl1.TabPages.Contains(tabPage_Archives))) // но вкладки нету..
                {
                    tabControl1.TabPages.Add(tabPage_Archives);             // то надо её добавить
                }
                if ((ToolStripMenuItem_ViewReportsVisualized)                                 // зато если отчёты есть
                    && (!tabControl1.TabPages.Contains(tabPage_Reports)) )   // но вкладки нету..
                {
                    tabControl1.TabPages.Add(tabPage_Reports);             // то надо её добавить
                }   
            }
        }
        private void ToolStripMenuItem_Reports_Click(object sender, EventArgs e)
        {
            // The device creates the modal form itself, and the form is disposed once closed.
            // Devices without the interface get no response.
            IHasArchivesAndReports slaveDev = m_PrimarySlaveDevice as IHasArchivesAndReports;
            if (slaveDev != null)
            {
                System.Windows.Forms.Form form = slaveDev.CreateAndGetReportsMakerForm();
                form.ShowDialog();
                form.Dispose();
            }
        }
        #endregion

        //----------------------------------------------------------------------------------------

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            // Save is enabled only when the menu opens over a DataGridView that has at least one
            // row. Over any other control it is disabled.
            DataGridView dataGrid = (cms != null) ? (cms.SourceControl as DataGridView) : null;
            if (dataGrid != null)
                saveToFileToolStripMenuItem.Enabled = dataGrid.RowCount > 0;
            else
                saveToFileToolStripMenuItem.Enabled = false;
        }

        //Сохранение содержимого таблиц во внешний файл в формате CSV.
        internal static string S_SaveTableContentToFile(DataGridView SourceTableCtrl, string fileFullName,
                        string rowsHeaderColumnName, char spacer, bool saveAsUtf8)
        {
            // Writes one header line and then one line per row. It returns null on success or the
            // exception message on failure, and the writer is closed in the finally block. When
            // the row-header column name contains the spacer, row-header text has its spaces
            // turned into spacers. With ';' as the spacer, "A B" becomes "A;B" and fills two
            // columns.
            bool needQouation = (rowsHeaderColumnName != null) ? rowsHeaderColumnName.Contains(spacer) : false;
            string errMsg = null;
            System.IO.TextWriter tWriter = null;
            // UTF8 makes StreamWriter write a byte-order mark. Otherwise the system default
            // encoding is used.
            System.Text.Encoding encoding = (saveAsUtf8) ? Encoding.UTF8 : Encoding.Default;
            try
            {
                tWriter = new System.IO.StreamWriter(fileFullName, false,encoding );
                // The flag suppresses the separator before the first field written on the header
                // line.
                bool DelimiterShouldBeWritten = false;      // Флаг, указывающий на необходимость записать байт-разделитель
                // Записать наименование столбца заголовков (если положено)
                if (SourceTableCtrl.RowHeadersVisible && rowsHeaderColumnName != null)
                {
                    DelimiterShouldBeWritten = true;
                    tWriter.Write(rowsHeaderColumnName);
                }
                // Записать внутренние заголовки
                foreach (DataGridViewColumn cc in SourceTableCtrl.Columns)
                    if (cc.Visible)
                    {
                        if (DelimiterShouldBeWritten) tWriter.Write(spacer);
                        DelimiterShouldBeWritten = true;
                        tWriter.Write(cc.HeaderText);
                    }
                tWriter.WriteLine();   
                // Записать строки
                for (int row = 0; row < SourceTableCtrl.RowCount; row++)
                {
                    string line = (SourceTableCtrl.Rows[row].HeaderCell.Value != null) ? SourceTableCtrl.Rows[row].HeaderCell.Value.ToString() : string.Empty;
                    if ((needQouation) && (line.Length > 0))
                        line = line.Replace(' ', spacer);
                    // A leading separator is needed when the row-header text is non-empty or the
                    // header line has a row-header column. For example, with no header column and
                    // empty header text, the first cell starts the line with no spacer.
                    bool cellDelimiter = (line.Length > 0) || (SourceTableCtrl.RowHeadersVisible && rowsHeaderColumnName != null);
                    for (int col = 0; col < SourceTableCtrl.ColumnCount; col++)
                        if (SourceTableCtrl.Columns[col].Visible)
                        {
                            // Every visible column writes its separator, so empty cells keep the
                            // later values in their columns.
                            if (cellDelimiter)
                                line += spacer;
                            cellDelimiter = true;
                            if (SourceTableCtrl[col, row].Value != null)
                            {
                                string cell = SourceTableCtrl[col, row].Value.ToString();
                                cell = cell.Replace("\u00A0", string.Empty);
                                line += cell;
                            }
                        }
                    tWriter.WriteLine(line);
                }
            }
            catch(Exception ex)
            {
                // Any failure to open or write the file becomes returned text instead of an
                // exception.
                errMsg = ex.Message;
            }
            finally {if (tWriter != null) tWriter.Close();}
            return errMsg;
        }
        private void saveToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tmi = sender as ToolStripMenuItem;
            ContextMenuStrip cms = (tmi != null) ? (tmi.Owner as ContextMenuStrip) : null;
            DataGridView dataGrid = (cms != null) ? (cms.SourceControl as DataGridView) : null;
            if (dataGrid != null)
            {
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The filter index sets the format. 1 gives ';' in UTF-8, 2 gives tab in
                    // UTF-8, 3 gives ';' in the default encoding, and any other index gives tab in
                    // the default encoding.
                    char spacer =
                        (saveFileDialog1.FilterIndex == 1 || saveFileDialog1.FilterIndex == 3)
                        ? ';' : '\t';
                    bool saveAsUtf8 =
                        (saveFileDialog1.FilterIndex == 1 || saveFileDialog1.FilterIndex == 2);
                    // The returned error text is shown, so a failed write is reported to the user.
                    string errMsg = S_SaveTableContentToFile(dataGrid, saveFileDialog1.FileName, null, spacer, saveAsUtf8);
                    if (errMsg != null)
                        MessageBox.Show(errMsg);
                }
            }
        }

        //----------------------------------------------------------------------------------------

        private void toolStripTextBox1_TextChanged(object sender, EventArgs e)
        {
            // For CSD modem links the combo is forced to its last item, and the method returns
            // without writing a period.
            if (m_PrimarySlaveDevice == null)
                return;
            GALDELIX.DataIO.SlaveDeviceConnectionInfo connectionInfo = m_PrimarySlaveDevice.GetConnectionInfo();
            if ((connectionInfo != null) && (connectionInfo.LinkChannelSettings != null))
            {
                //Если выбран МОДЕМный способ то период ТОЛЬКО МАКС!
                if ((connectionInfo.LinkChannelSettings.ChannelType == IOChannelType.Serial_ATModem_CSD) ||
                    (connectionInfo.LinkChannelSettings.ChannelType == IOChannelType.IP_ATModem_CSD))
                {
                    toolStripComboBox1.SelectedIndex = toolStripComboBox1.Items.Count - 1; //Последний = МАКСИМАЛЬНОЕ ВРЕМЯ
                    return;
                }
            }
            // Otherwise the number before the first space of the selected text is read as seconds,
            // so "30 с" gives 30000 ms. When nothing is selected, the text doesn't parse, or the
            // value is zero or negative, the 10-second default is kept.
            int UpdatePeriod = 10 * 1000;           // Период обновления по умолчанию - 10 с
            if (toolStripComboBox1.SelectedIndex >= 0)
            {
                string updatePerStr = toolStripComboBox1.SelectedItem.ToString();
                int indexOfSpace = updatePerStr.IndexOf(' ');
                int valueInSec;
                if ((indexOfSpace > 0) && (int.TryParse(updatePerStr.Substring(0, indexOfSpace), out valueInSec)))
                {
                    if(valueInSec > 0)
                        UpdatePeriod = valueInSec * 1000;
                }
            }

            m_PrimarySlaveDevice.auto_HeaderVariables.UpdatePeriod_MS = UpdatePeriod;
        }

        //----------------------------------------------------------------------------------------

        private void TabPagesDrawItem(object sender, DrawItemEventArgs e)
        {
        }

        //----------------------------------------------------------------------------------------

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (this.saveFileDialog2.ShowDialog() == DialogResult.OK)
            {
                // CSV writes a single column: each series' name followed by the first Y value of
                // each of its points, formatted in the current culture. Series follow one another,
                // so two series of three points give eight lines. X values are not written. With
                // an empty chart no file is written. PNG renders the chart image, and any other
                // filter index does nothing.
                switch(saveFileDialog2.FilterIndex)
                {
                    case 1 : //CSV
                        if (chartOscillogramms.Series != null && chartOscillogramms.Series.Count > 0)
                        {
                            List<string> labels = new List<string>();
                            foreach (var item in chartOscillogramms.Series)
                            {
                                labels.Add(item.Name);
                                foreach (var point in item.Points)
                                {
                                    labels.Add(string.Format("{0}", point.YValues[0]));
                                }
                            }
                            System.IO.File.WriteAllText(saveFileDialog2.FileName, string.Join("\r\n", labels));
                        }
                        break;
                    case 2 : //PNG
                        this.chartOscillogramms.SaveImage(saveFileDialog2.FileName, ChartImageFormat.Png);
                        break;
                }
            }
        }

        //----------------------------------------------------------------------------------------
        /// <summary>
        /// Показать только активную вкладку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            //Запрет только ОДНОЙ вкладки обновления
            if (e.TabPage.Tag is GALDELIX.DataIO.ISpecificVisualizations_v2 ||
                e.TabPage.Tag is GALDELIX.DataIO.ISpecificVisualizations_v3)
            {
                GALDELIX.DataIO.SlaveDevice_v3 slavDev = e.TabPage.Tag as GALDELIX.DataIO.SlaveDevice_v3;
                if (e.Action == TabControlAction.Selecting)
                {
                    slavDev.auto_UserFormVariables.UpdateEnabled = true;
                }
            }
            else
            {
                //Остановить обновление данных ГДЕ-ТО ВНЕ
                for (int kk = 0; kk < tabControl1.TabPages.Count; kk++)
                {
                    if (this.tabControl1.TabPages[kk].Tag is GALDELIX.DataIO.ISpecificVisualizations_v2 ||
                    this.tabControl1.TabPages[kk].Tag is GALDELIX.DataIO.ISpecificVisualizations_v3)
                    {
                        GALDELIX.DataIO.SlaveDevice_v3 slavDev = this.tabControl1.TabPages[kk].Tag as GALDELIX.DataIO.SlaveDevice_v3;
                        slavDev.auto_UserFormVariables.UpdateEnabled = false;
                        break;
                    }
                }
            }
            // Entering the oscillogram tab re-runs the device combo's selection handler for the
            // current selection, but only when the combo has items.
            if ((e.Action == TabControlAction.Selecting) && (e.TabPage == tabPageOscilogramms) &&
                (comboBox_OscilSlaveDevices.Items.Count > 0))
            {
                comboBox_OscilSlaveDevices_SelectedIndexChanged(comboBox_OscilSlaveDevices, EventArgs.Empty);
            }
        }

        //----------------------------------------------------------------------------------------
        private void FormMain_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            MessageBox.Show("Выберите интересующий раздел в меню 'Справка', читайте Руководство по эксплуатации или обратитесь к изготовителю продукта");
            // Marking the event handled stops further help processing after the message is shown.
            hlpevent.Handled = true;
        }

        //----------------------------------------------------------------------------------------
        //Мигание при активности канала (чтение)
        private void timerRx_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
            // The timer stops itself on its first tick, so each start gives a single reset of the
            // label colour one interval later.
            timer.Stop();
            toolStripStatusLabel_Rx.BackColor = SystemColors.Control;
        }
        //Мигание при активности канала (запись)
        private void timerTx_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer timer = sender as System.Windows.Forms.Timer;
            timer.Stop();
            toolStripStatusLabel_Tx.BackColor = SystemColors.Control;
        }
        //Мигание при активности канала (обобщенный таймер)
        private void timer_ResetRxTx_Tick(object sender, EventArgs e)
        {
            // Each label's Tag holds an Int64 deadline in stopwatch milliseconds. Once elapsed
            // time reaches it, the Tag is cleared and the colour reset: a Tag of 5200 at 5250 ms
            // resets. Labels with any other Tag are left as they are.
            if (m_RxTxLabelsWatcher != null)
            {
                long time_ms = m_RxTxLabelsWatcher.ElapsedMilliseconds;
                for (int ii = 0; ii < m_RxTxLabels.Length; ii++)
                {
                    if (m_RxTxLabels[ii].Tag is Int64 && (Int64)m_RxTxLabels[ii].Tag <= time_ms)
                    {
                        m_RxTxLabels[ii].Tag = null;
                        m_RxTxLabels[ii].BackColor = Color.Transparent;
                    }
                }
            }
        }
        private void timer_StatusText_Tick(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Timer)sender).Enabled = false;
            toolStripProgressBar1.Visible = false;
        }
        public void UpdateToolStripStatusLabel(string newText, bool needRepaint)
        {
            // Invoke runs the update on the UI thread, and the caller waits until it finishes.
            // While mv_InvokeEnabled is false the text is dropped.
            if (mv_InvokeEnabled)
            {
                Invoke(new MethodInvoker(() =>
                            {
                                toolStripStatusLabel_CurState.Text = newText;
                                if (needRepaint)
                                {
                                    toolStripStatusLabel_CurState.Invalidate();
                                    this.Update();
                                }
                                // A Forms timer keeps its running countdown when Start is called
                                // again. Stopping it first restarts the interval, so the progress
                                // bar hides one interval after the latest update.
                                if (timer_StatusText.Enabled)
                                {
                                    timer_StatusText.Stop();
                                }
                                timer_StatusText.Start();
                            }
                            ));
            }
        }
        //----------------------------------------------------------------------------------------
        private void ToolStripMenuItem_SettingsDB_Click(object sender, EventArgs e)
        {
            // The settings dialog opens only when there is a primary device, and it is disposed
            // after closing.
            if (m_PrimarySlaveDevice != null)
            {
                GALDELIX.Forms.Devices.Form_Report_Settings form = new GALDELIX.Forms.Devices.Form_Report_Settings(m_swApplicable, m_PrimarySlaveDevice);
                form.ShowDialog();
                form.Dispose();
            }
        }
        private void синхронизацияЧасовToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                GALDELIX.Forms.FormSyncDateTimeOfDevices fSyncCalb = new GALDELIX.Forms.FormSyncDateTimeOfDevices(m_SlaveDevicesList);
                fSyncCalb.ShowDialog();
                fSyncCalb.Dispose();
            }
            catch
            {
                // Any exception from creating or showing the form is swallowed and only counted in
                // mv_MenuErrors.
                mv_MenuErrors++;
            }
        }
        private void счётчикToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The count stops at the first device that has both date-time variables, so it is only
            // ever 0 or 1 and acts as a flag. The item is visible when any device exists, and
            // enabled when one supports both reading and writing the clock.
            int count = 0;
            for (int ii = 0; ii < m_SlaveDevicesList.Count; ii++)
            {
                if (m_SlaveDevicesList[ii].m_DeviceDateTime_Write != null)
                    if (m_SlaveDevicesList[ii].m_DeviceDateTime_Read != null)
                    {
                        count++;
                        break;
                    }
            }
            синхронизацияЧасовToolStripMenuItem.Visible = (m_SlaveDevicesList.Count > 0);
            синхронизацияЧасовToolStripMenuItem.Enabled = (count > 0);
        }

        //----------------------------------------------------------------------------------------
        private void toolStripButton_BridgeControl_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Функция не поддерживается");
        }

        //----------------------------------------------------------------------------------------
        private void сменаПароляToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                GALDELIX.Forms.Form_ChangeDevicePassword frChangePass = new GALDELIX.Forms.Form_ChangeDevicePassword(m_SlaveDevicesList);
                frChangePass.ShowDialog();
            }
            catch{ }
        }

        //----------------------------------------------------------------------------------------
        private void buttonTest_1_Click(object sender, EventArgs e)
        {
            toolStripButton_BridgeControl.ToolTipText = "Мост активирован";
            toolTip_Balloon.RemoveAll();
            // The balloon position starts at the strip's location. It moves down by each preceding
            // item's height plus vertical margin, then right by half the button width. For
            // example, two items of height 25 with 4 pixels of vertical margin add 58 to Y.
            Point p = toolStrip1.Location;
            for (int ii = 0; ii < toolStrip1.Items.Count; ii++)
            {
                if (toolStrip1.Items[ii] == toolStripButton_BridgeControl)
                {
                    p.Offset(toolStripButton_BridgeControl.Width / 2, 0);
                    break;
                }
                else
                    p.Offset(0, toolStrip1.Items[ii].Height + toolStrip1.Items[ii].Margin.Vertical);
            }
            int offset = -60;
            //http://msdn.microsoft.com/en-us/library/ms724832(VS.85).aspx
            if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.MajorRevision == 1 && Environment.OSVersion.Version.Minor == 1)
            {
                //From Windows - Windows 10     Major - 10  Minor - 0   MajorRevision - 0  Build >=10240 (for Windows 10 - 10240)
                //From Windows - Windows 8.1    Major - 6   Minor - 3   MajorRevision - 0  Build >=9100  (for Windows 8.1 - 9200|10041|10240)
                //From Windows - Windows 8      Major - 6   Minor - 2   MajorRevision - 0  Build >=9100  (for Windows 8 - 9200|10041|10240)
                //From Windows - Windows 7      Major - 6   Minor - 1   MajorRevision - 0  Build >=7600  (for Windows 7 - 7601|23418)
                //From Windows - Windows Vista  Major - 6   Minor - 0   MajorRevision - 0  Build >=6000  (for Windows Vista - 6002)
                //From Windows - Windows XP     Major - 5   Minor - 1   MajorRevision - 0  Build >=2600  (for Windows XP - 2600)
                //From Windows - Windows 2000   Major - 5   Minor - 0   MajorRevision - 0  Build >=2195  (for Windows 2000 - 2195)
                if (Environment.OSVersion.Version.Build == 7600 ||
                    Environment.OSVersion.Version.Build == 7601)
                {
                    offset = -60;
                }
            }
            // The point is shifted up by the offset, and the balloon stays for 3000 ms.
            p.Offset(0, offset);
            toolTip_Balloon.Show("Мост активирован", toolStrip1, p, 3000);
        }

        //----------------------------------------------------------------------------------------
        private void FormMain_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                // The header is cleared even when no device is present or the panel is collapsed.
                // Any exception during the rebuild is swallowed.
                ClearAutoUpdateHeader();
                GALDELIX.DataIO.SlaveDevice_v3 slaveDevice = this.m_PrimarySlaveDevice;
                if(slaveDevice != null)
                {
                    if (!splitContainer1.Panel1Collapsed)
                    {
                        // The column count is the form width divided by the column width, capped
                        // at the number of variables. A width of 1000 with 120-pixel columns gives
                        // 8, or 5 when there are only 5 variables.
                        int size = this.Width / auto_HeaderVariables_ColumnWidth;
                        int columnCount = (slaveDevice.auto_HeaderVariables.VariablesList.Count > size) ?
                                                                        size : slaveDevice.auto_HeaderVariables.VariablesList.Count;
                        OperationalVarsNamesAndValues = new Label[2, columnCount];
                        ResizeHeaderVariables(slaveDevice, columnCount);
                    }
                }
            }
            catch
            {
            }
        }
        private void button_HeaderToLR_Click(object sender, EventArgs e)
        {
            var slaveDevice = tableLayoutPanel_HeaderWithData.Tag as GALDELIX.DataIO.SlaveDevice_v3;
            var btn1 = sender as System.Windows.Forms.Button;
            // Only a button whose Tag reads "LEFT" can move left, and only while the offset is
            // positive. Otherwise the offset increments.
            bool needMoveTo_LeftOrRightSide = (btn1 != null) && (btn1.Tag != null) && (btn1.Tag.ToString() == "LEFT");

            Button button_LeftSide = tableLayoutPanel_HeaderWithData.Controls[0] as Button;
            Button button_RightSide = tableLayoutPanel_HeaderWithData.Controls[tableLayoutPanel_HeaderWithData.Controls.Count-1] as Button;
            if ((slaveDevice != null) && (button_LeftSide != null) && (button_RightSide != null))
            {
                // The first and last controls are the arrow buttons, so two columns are
                // subtracted. With 5 value columns and 8 variables, offsets 0 to 3 are valid, and
                // at 3 the right button is disabled.
                int valuesColCount = tableLayoutPanel_HeaderWithData.ColumnCount - 2;
                button_LeftSide.Enabled = (headePanel_CurOffset > 0);
                button_RightSide.Enabled = ((valuesColCount + headePanel_CurOffset) < headePanel_AUVariablesQuantity);
                //Переход ВЛЕВО
                if (needMoveTo_LeftOrRightSide && headePanel_CurOffset > 0)
                {
                    headePanel_CurOffset--;
                }
                else//Переход ВПРАВО
                {
                    headePanel_CurOffset++;
                }
                if ((headePanel_CurOffset >= 0) && ((valuesColCount + headePanel_CurOffset) <= headePanel_AUVariablesQuantity))
                {
                    button_LeftSide.Enabled = (headePanel_CurOffset > 0);
                    button_RightSide.Enabled = ((valuesColCount + headePanel_CurOffset) < headePanel_AUVariablesQuantity);
                    SetHeaderNames(slaveDevice);
                }
                else
                {
                    // An offset outside the valid range disables both buttons and leaves the
                    // header names as they were.
                    button_LeftSide.Enabled = false;
                    button_RightSide.Enabled = false;
                }
            }
        }
        private void toolStripButton_BridgeControl_EnabledChanged(object sender, EventArgs e)
        {
            ToolStripButton b = sender as ToolStripButton;
            // The tooltip text follows the button's Enabled state. The sender is expected to be a
            // ToolStripButton.
            if (b.Enabled)
            {
                b.ToolTipText = "Мост работает";
            }
            else
            {
                b.ToolTipText = "Мост выключен";
            }
        }
        private void лицензияToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GALDELIX.Forms.Form_LicenseAbout lic = new GALDELIX.Forms.Form_LicenseAbout();
            lic.ShowDialog();
        }

        private void chartOscillogramms_KeyDown(object sender, KeyEventArgs e)
        {
            // Key events go to the zoom/scroll helper for the primary axes. The form's zoom,
            // scroll and selection flags are passed by ref so the helper can change them.
            Chart_TurnOn_ZoomScrollMode(sender as System.Windows.Forms.DataVisualization.Charting.Chart, e, System.Windows.Forms.DataVisualization.Charting.AxisType.Primary, ref NeedZoomX, ref NeedZoomY, ref NeedScrollY,
                ref SelectionZoneByCursor_ControlAltIsHolding);
        }
    }
}
