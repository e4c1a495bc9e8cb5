/*
 * Plots a device's periodically polled variables as time series on a chart and lets the user
 * choose which variables to plot, on which Y axis, and with what line type, style, time window and
 * poll period. LoadSlaveDeviceParams binds a device and lists its trend variables in the grid.
 * Ticking a row creates or removes a Series whose Tag holds that variable object.
 * LoadPeriodicTransactionResult then appends one point per tagged series for each completed poll,
 * widens the X axis, moves a marker to the newest time and, with auto-follow on, scrolls the view.
 * X values are OLE Automation dates in days, so m_CurHistoryTime_Trends.TotalDays converts the
 * window into axis units for the start handler, the sample handler, the date picker and the zoom
 * code. The key handlers fill the zoom and scroll flags that the wheel handler reads later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;
using System.ComponentModel;
using System.Data.SQLite;
using System.Text;


namespace GALDELIX.Forms
{
    internal partial class UserControl_Trends_New : UserControl
    {
        private static double C_ScrollBlocksMul = 6d;

        /// <summary>
        /// Device whose trend group fills the grid and receives period, enable and per-variable
        /// state changes. While it is null the period and start/stop handlers leave the device
        /// alone, and LoadSlaveDeviceParams disables the start/stop buttons.
        /// </summary>
        private GALDELIX.DataIO.SlaveDevice_v3 m_CurSlaveDevice;
        /// <summary>
        /// Width of the visible time window. It starts at 2 minutes and is replaced only through
        /// SetNewHistoryTime. A zero span means the window is unlimited, and SetNewHistoryTime then
        /// skips all axis changes.
        /// </summary>
        private System.TimeSpan m_CurHistoryTime_Trends = new TimeSpan(0, 2, 0);
        /// <summary>
        /// Running counter for new series names. It only grows, so names such as "Series_1" and
        /// "Series_2" are never reused while the control lives, even after series are removed.
        /// </summary>
        private int m_LastSeriesNumber;

        /// <summary>
        /// Fraction of the window kept empty to the right of the newest sample when the X maximum
        /// is pushed forward. With a 2-minute window this is 0.15 × 120 s = 18 s.
        /// </summary>
        private const float C_TrendsDeltaSpacePart = 0.15f;

        /// <summary>
        /// Palette cycled by grid row index, so a given row always gets the same colour.
        /// </summary>
        static readonly Color[] s_SeriesColors = new Color[] { Color.Green, Color.Red, Color.Blue, Color.LimeGreen, Color.Orange };

        /// <summary>
        /// Display texts matched by exact string in comboBox_TimeDiap_SelectedIndexChanged. A
        /// text's position here selects the span in that method's switch, so reordering this array
        /// changes which span each text maps to.
        /// </summary>
        static readonly string[] S_TimeDiapitems = new string[] { "2 минуты", "5 минут", "10 минут", "30 минут", "1 час", "2 часа", "6 часов", "12 часов", "24 часа", "От запуска" };

        /// <summary>
        /// Click handler shared by every generated dash-style menu item. It is created once on the
        /// first menu opening and reused after that, because the submenu is rebuilt on each
        /// opening.
        /// </summary>
        EventHandler eh_ChartDashStyle_Click;

        /// <summary>
        /// Zoom, scroll and select flags that the FormMain key helpers set on KeyDown and clear on
        /// KeyUp through ref parameters. The wheel handler reads them by value, so the keys held
        /// down decide what the wheel does.
        /// </summary>
        private bool NeedScrollY;
        private bool NeedZoomX;
        private bool NeedZoomY;
        private bool NeedSelectByCursor;
        /// <summary>
        /// Y axis the cursors and wheel helpers act on. default(AxisType) is Primary, which matches
        /// the left-axis radio button being checked at start.
        /// </summary>
        private AxisType SelectedAxisType; 

        #region ======================    C  ц н с т р у к т о р    UserControl_Trends_New   ==============================

        /// <summary>
        /// Конструктор пользовательского контрола.
        /// </summary>
        public UserControl_Trends_New()
        {
            // Builds the layout, including a sample series with three points. UserControl_Load
            // clears that series before any real data arrives.
            this.InitializeComponent();

        }
        #endregion

        /// <summary>
        /// Maps a grid row index to a palette colour. For example, row 7 gives 7 % 5 = 2, which is
        /// Blue, and rows 0 to 4 take the palette in order.
        /// </summary>
        private static Color S_GetSeriesColorByParamIndex(int pIndex)
        {
            int v_ColorIndex = pIndex < s_SeriesColors.Length ? pIndex : pIndex % s_SeriesColors.Length;
            return s_SeriesColors[v_ColorIndex];
        }
       
        /// <summary>
        /// Runs once when the control loads. It prepares the cursor table, takes the poll period
        /// from the device, hides the cursor tab for non-developer applications, resets the X axis
        /// to automatic bounds and removes the designer's sample series.
        /// </summary>
        private void UserControl_Load(object sender, EventArgs e)
        {
            // The cursor table is filled before the DesignMode check, so its X1/X2/Y1/Y2 labels
            // also appear in the designer.
            dgv_CursorPosition_1.Rows.Clear();
            dgv_CursorPosition_1.Rows.Add(new string[] { "X1", "" });
            dgv_CursorPosition_1.Rows.Add(new string[] { "X2", "" });
            dgv_CursorPosition_1.Rows.Add(new string[] { "Y1", "" });
            dgv_CursorPosition_1.Rows.Add(new string[] { "Y2", "" });

            if (DesignMode) return;

            if (m_CurSlaveDevice != null)
            {
                // Converts milliseconds to seconds for the spinner, for example 500 ms → 0.5.
                // Because the device is already set, ValueChanged fires and writes the value back
                // to the device in whole milliseconds.
                this.numericUpDownPeriod2.Value = (decimal)m_CurSlaveDevice.auto_TrendsVariables.UpdatePeriod_MS / (decimal)1000;

                // Only the developer application keeps the cursor-position tab.
                if (m_CurSlaveDevice.Applicable != GALDELIX.DataIO.SoftwareApplicationEnum.Developer)
                { this.tabControl4.TabPages.Remove(this.tabPage8); }
            }
            else
            { this.numericUpDownPeriod2.Value = (decimal)1; }

            // Runs before the axis bounds are cleared. If Minimum or Maximum is NaN at this point,
            // only the button caption is refreshed and no zoom is applied.
            this.SetNewHistoryTime(this.m_CurHistoryTime_Trends);

            ChartArea v_TrendsChartArea = this.chart_Trends.ChartAreas[0];

            // NaN returns both X bounds to automatic scaling until the start handler or
            // LoadPeriodicTransactionResult sets real dates.
            v_TrendsChartArea.AxisX.Minimum = double.NaN;
            v_TrendsChartArea.AxisX.Maximum = double.NaN;
            v_TrendsChartArea.AxisX.MajorGrid.Interval = double.NaN;
            v_TrendsChartArea.AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Seconds;
            v_TrendsChartArea.AxisX.MajorTickMark.Enabled = false;

            v_TrendsChartArea.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            v_TrendsChartArea.AxisX.LabelStyle.Format = "HH:mm:ss";

            // Removes the three-point sample series added by InitializeComponent, so only series
            // created from the grid remain.
            chart_Trends.Series.Clear();

            // The designer does not wire MouseWheel, so it is attached here, once per load.
            chart_Trends.MouseWheel += chart_Trends_MouseWheel;
        }

        /// <summary>
        /// Adds a series only if it is not already present. This keeps select-all safe when it
        /// re-applies a row that is already plotted. The left-axis title is a stopgap that
        /// UpdateAxisBySeries recomputes right after.
        /// </summary>
        private void AddSeries(Series newSer)
        {
            if (!chart_Trends.Series.Contains(newSer))
            { chart_Trends.Series.Add(newSer); }

            // With exactly one series the left title takes its legend text and colour. With more
            // series the title is blanked.
            if (chart_Trends.Series.Count == 1)
            {
                chart_Trends.ChartAreas[0].AxisY.Title = newSer.LegendText;
                chart_Trends.ChartAreas[0].AxisY.TitleForeColor = newSer.Color;
            }
            else
            { chart_Trends.ChartAreas[0].AxisY.Title = string.Empty; }
            

        }

        /// <summary>
        /// Rebuilds each chart area's Y and Y2 titles from the series assigned to that area. Series
        /// on the primary axis go to AxisY and secondary ones to AxisY2, with legend texts joined
        /// by "; ". A title is drawn in the series colour only when one series sits on that axis,
        /// otherwise in black. For example, "P1" and "P2" on the left give "P1; P2" in black.
        /// </summary>
        private void UpdateAxisBySeries()
        {
            for (int v_AreaIndex = 0; v_AreaIndex < chart_Trends.ChartAreas.Count; v_AreaIndex++)
            {
                ChartArea v_OneArea = chart_Trends.ChartAreas[v_AreaIndex];
                // The LINQ queries are lazy and are enumerated again by Count() and ElementAt
                // below, so they always reflect the current series collection.
                IEnumerable<Series> v_SeriesFromLeftAxis = from x in this.chart_Trends.Series
                                                           where !string.IsNullOrEmpty(x.ChartArea) && x.ChartArea == v_OneArea.Name && x.YAxisType == AxisType.Primary
                                                           select x;
                IEnumerable<Series> v_SeriesFromRightAxis = from x in this.chart_Trends.Series
                                                            where !string.IsNullOrEmpty(x.ChartArea) && x.ChartArea == v_OneArea.Name && x.YAxisType == AxisType.Secondary
                                                            select x;
                //
                List<string> v_LeftAxisTexts = new List<string>();
                List<string> v_RightAxisTexts = new List<string>();
                //
                if (v_SeriesFromLeftAxis != null)
                {
                    foreach (Series oneSer in v_SeriesFromLeftAxis)
                    {
                        v_LeftAxisTexts.Add(oneSer.LegendText);
                    }
                }
                if (v_SeriesFromRightAxis != null)
                {
                    foreach (Series oneSer in v_SeriesFromRightAxis)
                    {
                        v_RightAxisTexts.Add(oneSer.LegendText);
                    }
                }
                //
                v_OneArea.AxisY.Title = string.Join("; ", v_LeftAxisTexts);
                // ElementAt(0) is reached only when Count() is 1, so an empty axis never indexes
                // into an empty sequence.
                v_OneArea.AxisY.TitleForeColor = v_SeriesFromLeftAxis.Count() == 1 ? v_SeriesFromLeftAxis.ElementAt(0).Color : Color.Black;
                v_OneArea.AxisY2.Title = string.Join("; ", v_RightAxisTexts);
                v_OneArea.AxisY2.TitleForeColor = v_SeriesFromRightAxis.Count() == 1 ? v_SeriesFromRightAxis.ElementAt(0).Color : Color.Black;
            }
            //
            return;
        }

        /// <summary>
        /// Removes every series tagged with the given variable object by reference, plus every
        /// series whose name contains "_Copy" after its first character. It then drops the chart
        /// areas those series used, except the first area.
        /// </summary>
        private void RemoveSeriesByVariableRef(GALDELIX.DataIO.ASlaveVariable slaveVarRef)
        {
            // Matches are collected first and removed afterwards, so removing items cannot shift
            // the indices of the scan.
            List<Series> v_ForRemove = new List<Series>();
            for (Int32 v_SeriesIndex = 0; v_SeriesIndex < chart_Trends.Series.Count; v_SeriesIndex++)
            {
                if (ReferenceEquals(slaveVarRef, chart_Trends.Series[v_SeriesIndex].Tag) ||
                    chart_Trends.Series[v_SeriesIndex].Name.IndexOf("_Copy") > 0)
                {
                    v_ForRemove.Add(chart_Trends.Series[v_SeriesIndex]);
                }
            }
            //
            for (Int32 v_RemoveIndex = 0; v_RemoveIndex < v_ForRemove.Count; v_RemoveIndex++)
            {
                this.chart_Trends.Series.Remove(v_ForRemove[v_RemoveIndex]);
            }
            //
            for (Int32 v_RemoveIndex = 0; v_RemoveIndex < v_ForRemove.Count; v_RemoveIndex++)
            {
                // A series' ChartArea is an area name, so IndexOf looks the area up by name. Index
                // 0 is never removed, because the first area stays as the base plot.
                Int32 v_ChartAreaIndex = this.chart_Trends.ChartAreas.IndexOf(v_ForRemove[v_RemoveIndex].ChartArea);
                if (v_ChartAreaIndex > 0)
                { this.chart_Trends.ChartAreas.RemoveAt(v_ChartAreaIndex); }
            }
            //
            if (chart_Trends.ChartAreas.Count == 1)
            {
                // Once only the base area is left, automatic positioning is restored so it fills
                // the whole chart again.
                this.chart_Trends.ChartAreas[0].Position.Auto = true;
                this.chart_Trends.ChartAreas[0].InnerPlotPosition.Auto = true;
            }
            return;
        }

        /// <summary>
        /// Sets every area's X range to the given OLE Automation dates. The lower bound is padded
        /// by 5% of the current window, for example 0.05 × 2 min = 6 s before fromOADate. The
        /// updates are suspended so the chart redraws once.
        /// </summary>
        private void LoadValuesFromCacheToSeries(double fromOADate, double toOADate)
        {
            this.chart_Trends.ChartAreas.SuspendUpdates();
            this.chart_Trends.Series.SuspendUpdates();
            //
            foreach (ChartArea v_Area in this.chart_Trends.ChartAreas)
            {
                v_Area.AxisX.Minimum = fromOADate - 0.05 * this.m_CurHistoryTime_Trends.TotalDays;
                v_Area.AxisX.Maximum = toOADate;
            }
            //
            this.chart_Trends.ChartAreas.ResumeUpdates();
            this.chart_Trends.Series.ResumeUpdates();
        }

        /// <summary>
        /// Binds a device and lists its trend variables in the grid, each row's Tag holding the
        /// variable object. It also syncs the period spinner and the start button with the device's
        /// group. Passing null unbinds the device and disables start/stop.
        /// </summary>
        public void LoadSlaveDeviceParams(GALDELIX.DataIO.SlaveDevice_v3 slaveDev)
        {
            if (slaveDev == null)
            {
                // The field is cleared before the start button is unchecked. The CheckedChanged
                // handler then sees no device and does not change any device's polling state.
                this.m_CurSlaveDevice = null;
                this.dataGridViewUseTrendsParams.Rows.Clear();
                if (this.radioButton_StartTrend.Checked)
                { this.radioButton_StartTrend.Checked = false; }
                this.radioButton_StopTrend.Enabled = false;
                this.radioButton_StartTrend.Enabled = false;
                return;
            }
            //
            this.m_CurSlaveDevice = slaveDev;
            this.dataGridViewUseTrendsParams.Rows.Clear();
            // Series of the previous device are dropped together with their rows. The series
            // objects cached in the old checkbox cells go away with those rows.
            this.chart_Trends.Series.Clear();

            foreach (GALDELIX.DataIO.ASlaveVariable v_SlaveVar in this.m_CurSlaveDevice.auto_TrendsVariables.VariablesList)
            {
                // Each row starts unticked on the left axis, so nothing is plotted until the user
                // ticks a row.
                Int32 v_RowIndex = this.dataGridViewUseTrendsParams.Rows.Add(new object[] { v_SlaveVar.AutoUpdateOptions.ShortName, false, "Левая" });
                dataGridViewUseTrendsParams.Rows[v_RowIndex].Tag = v_SlaveVar;
            }
            //
            decimal v_Dec = ((decimal)this.m_CurSlaveDevice.auto_TrendsVariables.UpdatePeriod_MS / (decimal)1000);
            // A device period inside the spinner's range is shown as is. Otherwise the spinner is
            // clamped to its Maximum, and that value, in milliseconds, is written back to the
            // device, so device and control agree.
            if (v_Dec >= this.numericUpDownPeriod2.Minimum && v_Dec <= this.numericUpDownPeriod2.Maximum)
            {
                this.numericUpDownPeriod2.Value = v_Dec;
            }
            else
            {
                if (m_CurSlaveDevice.auto_TrendsVariables.VariablesList.Count != 0)
                {
                    this.numericUpDownPeriod2.Enabled = true;
                    this.numericUpDownPeriod2.Value = this.numericUpDownPeriod2.Maximum;
                    this.m_CurSlaveDevice.auto_TrendsVariables.UpdatePeriod_MS = (Int32)(this.numericUpDownPeriod2.Value * 1000M);
                }
                else
                {
                    // With no trend variables the period stays out of range and the spinner is
                    // disabled instead.
                    this.numericUpDownPeriod2.Enabled = false;
                }
            }
            //
            this.radioButton_StartTrend.Checked = this.m_CurSlaveDevice.auto_TrendsVariables.UpdateEnabled;
            this.radioButton_StopTrend.Enabled = this.dataGridViewUseTrendsParams.Rows.Count != 0;
            this.radioButton_StartTrend.Enabled = this.dataGridViewUseTrendsParams.Rows.Count != 0;
        }

        /// <summary>
        /// Called after each completed periodic poll. It runs only while the group's updates are
        /// enabled and the poll has a valid end time. It expects m_CurSlaveDevice to be the bound
        /// device, because it reads that device's variable list whenever the chart has series.
        /// </summary>
        internal void LoadPeriodicTransactionResult(GALDELIX.DataIO.AUTransactionCompletedEventArgs args)
        {
            GALDELIX.DataIO.AutoUpdatingGroup v_AUGroup = args.Target.auto_TrendsVariables;
            Boolean v_DateTimeMaxIsExist = false;
            Double v_MaxDateTime = 0;

            // DateTime.MinValue means the group has never finished a poll, so no X value exists
            // yet. ToOADate is also guarded, and a conversion failure simply skips this sample.
            if (v_AUGroup.LastUpdatedEndTime != DateTime.MinValue)
            {
                try { v_MaxDateTime = v_AUGroup.LastUpdatedEndTime.ToOADate(); v_DateTimeMaxIsExist = true; }
                catch { }
            }

            if (v_AUGroup.UpdateEnabled && v_DateTimeMaxIsExist)
            {
                this.chart_Trends.Series.SuspendUpdates();

                // With no series there is nothing to plot, so only the suspend/resume pair runs.
                if (this.chart_Trends.Series.Count != 0)
                {
                    foreach (var oneArea in chart_Trends.ChartAreas)
                    {
                        oneArea.RecalculateAxesScale();
                    }
                    //
                    if (m_CurSlaveDevice.auto_TrendsVariables.VariablesList.Count != 0)
                    {
                        // All series empty means this is the first sample since start or clear.
                        // The picker is anchored at this time, shown, and kept disabled.
                        if (chart_Trends.Series.All(s => s.Points.Count == 0))
                        {
                            // MaxDate is raised first whenever it lies below the new time, so the
                            // MinDate set next never exceeds MaxDate.
                            if (this.dateTimePicker1.MaxDate < v_AUGroup.LastUpdatedEndTime)
                            {
                                this.dateTimePicker1.MaxDate = v_AUGroup.LastUpdatedEndTime.AddMinutes(1);
                            }
                            this.dateTimePicker1.MinDate = v_AUGroup.LastUpdatedEndTime;
                            this.dateTimePicker1.Value = v_AUGroup.LastUpdatedEndTime;
                            this.dateTimePicker1.Enabled = false;
                            this.dateTimePicker1.Visible = true;
                        }
                        else
                        {
                            // Auto-follow becomes available only after a full window of data has
                            // been gathered since the picker's anchor time. MaxDate then keeps
                            // pace with the newest sample.
                            if (!this.checkBox_AutoShow.Enabled)
                                this.checkBox_AutoShow.Enabled = this.dateTimePicker1.MinDate.Add(this.m_CurHistoryTime_Trends) <= v_AUGroup.LastUpdatedEndTime;
                            //
                            this.dateTimePicker1.MaxDate = v_AUGroup.LastUpdatedEndTime;
                        }

                    }
                    //
                    Double v_XAxisMaximum = this.chart_Trends.ChartAreas[0].AxisX.Maximum;
                    // When the newest sample reaches the current X maximum, the maximum is pushed
                    // ahead by 15% of the window. The minimum scroll step is kept at 1/100 of the
                    // axis range, so scrolling granularity scales with the span.
                    if (!double.IsNaN(v_XAxisMaximum) && v_MaxDateTime >= v_XAxisMaximum)
                    {
                        // Example: with a 2-minute window and a sample at t, the new maximum is t
                        // + 0.15 × 2/1440 days, which is t + 18 s.
                        Double v_NewXAxisMaximum = v_MaxDateTime + (Double)C_TrendsDeltaSpacePart* this.m_CurHistoryTime_Trends.TotalDays;
                        this.chart_Trends.ChartAreas[0].AxisX.Maximum = v_NewXAxisMaximum;
                        this.chart_Trends.ChartAreas[0].AxisX.ScaleView.SmallScrollMinSize = (this.chart_Trends.ChartAreas[0].AxisX.Maximum - this.chart_Trends.ChartAreas[0].AxisX.Minimum) / 100d;
                    }
                    //
                    Double v_NewXValue = v_AUGroup.LastUpdatedEndTime.ToOADate();
                    // All tagged series share one X value, the poll's end time, so their points
                    // line up per poll.
                    for (Int32 v_VarIndex = 0; v_VarIndex < m_CurSlaveDevice.auto_TrendsVariables.VariablesList.Count; v_VarIndex++)
                    {   // для каждой из автоопрашиваемых переменных
                        Series v_TrendSeries = null;
                        for (Int32 v_SeriesIndex = 0; v_SeriesIndex < chart_Trends.Series.Count; v_SeriesIndex++)
                        {
                            // The inner loop checks every series, so each series tagged with this
                            // variable gets the point.
                            if (ReferenceEquals(m_CurSlaveDevice.auto_TrendsVariables.VariablesList[v_VarIndex], chart_Trends.Series[v_SeriesIndex].Tag)) //если серия соответствует переменной
                            {
                                v_TrendSeries = chart_Trends.Series[v_SeriesIndex];
                                Double v_UpdatedValue_Double = Double.NaN;
                                // A value is used only if the variable is enabled for auto-update
                                // and has been loaded. Only float and integer variables are read.
                                // Any other type, or a magnitude of 1e9 or more, stays NaN and no
                                // point is added.
                                if (m_CurSlaveDevice.auto_TrendsVariables.VariablesList[v_VarIndex].AutoUpdateOptions.AutoUpdateEnabled &&
                                    m_CurSlaveDevice.auto_TrendsVariables.VariablesList[v_VarIndex].IsLoaded) //если значение получено
                                {
                                    if (m_CurSlaveDevice.auto_TrendsVariables.VariablesList[v_VarIndex] is GALDELIX.DataIO.SlaveVar_Float)
                                    { v_UpdatedValue_Double = (m_CurSlaveDevice.auto_TrendsVariables.VariablesList[v_VarIndex] as GALDELIX.DataIO.SlaveVar_Float).GetAsFloat64; }
                                    //
                                    if (m_CurSlaveDevice.auto_TrendsVariables.VariablesList[v_VarIndex] is GALDELIX.DataIO.SlaveVar_Integer)
                                    { v_UpdatedValue_Double = (m_CurSlaveDevice.auto_TrendsVariables.VariablesList[v_VarIndex] as GALDELIX.DataIO.SlaveVar_Integer).GetAsInt64; }
                                    //
                                    if (v_UpdatedValue_Double <= -1000000000 || v_UpdatedValue_Double >= 1000000000)
                                        v_UpdatedValue_Double = Double.NaN;
                                }
                                //
                                if (!double.IsNaN(v_UpdatedValue_Double))
                                {
                                    // Each series is capped: once it holds more than 5,000,000
                                    // points, its oldest 10,000 are removed. The check covers
                                    // every series after each added point.
                                    v_TrendSeries.Points.AddXY(v_NewXValue, v_UpdatedValue_Double);
                                    //
                                    foreach (var oneSer in chart_Trends.Series)
                                    {
                                        if (oneSer.Points.Count > 5000000)
                                        {
                                            for (int k = 0; k < 10000; k++)
                                            { oneSer.Points.RemoveAt(0); }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    //
                    StripLine v_ActuaLValueStripLine = this.chart_Trends.ChartAreas[0].AxisX.StripLines[0];
                    Double v_AxXMin = this.chart_Trends.ChartAreas[0].AxisX.Minimum;
                    Double v_AxXMax = this.chart_Trends.ChartAreas[0].AxisX.Maximum;
                    v_ActuaLValueStripLine.BackColor = Color.Red;
                    v_ActuaLValueStripLine.IntervalOffset = v_NewXValue;
                    v_ActuaLValueStripLine.StripWidth = VK_UTSW_Ver8.FormMain.StripLine_GetWidth(v_AxXMin, v_AxXMax);
                    v_ActuaLValueStripLine.StripWidthType = DateTimeIntervalType.NotSet;
                    v_ActuaLValueStripLine.Text = v_AUGroup.LastUpdatedEndTime.ToString("HH:mm:ss.fff");
                    //
                    if (checkBox_AutoShow.Checked)
                    {
                        // With auto-follow on, the view shows the last window, clamped to the axis
                        // bounds. For a 2-minute window and newest time t, the view is
                        // [max(Minimum, t − 2 min), min(Maximum, t)].
                        this.chart_Trends.ChartAreas[0].AxisX.ScaleView.Zoom(
                                    Math.Max(this.chart_Trends.ChartAreas[0].AxisX.Minimum, v_NewXValue - this.m_CurHistoryTime_Trends.TotalDays),
                                    Math.Min(this.chart_Trends.ChartAreas[0].AxisX.Maximum, v_NewXValue));
                    }
                    //
                }
                //
                this.chart_Trends.Series.ResumeUpdates();
            }
        }

        /// <summary>
        /// Maps a selected text from S_TimeDiapitems to a window span by its position. A null
        /// selection or unknown text falls to the default 2-minute window. "От запуска" gives
        /// TimeSpan.Zero, which leaves the axes untouched.
        /// </summary>
        void comboBoxTimeDiap_SelectedIndexChanged(object sender, EventArgs e)
        {
            String v_Selected = null;
            if ((sender as ComboBox).SelectedItem != null)
            {
                v_Selected = (sender as ComboBox).SelectedItem.ToString();
            }
            //
            Int32 v_SelIndex = -1;
            for (Int32 v_NameIndex = 0; v_NameIndex < S_TimeDiapitems.Length; v_NameIndex++)
            {
                if (v_Selected == S_TimeDiapitems[v_NameIndex])
                {
                    v_SelIndex = v_NameIndex;
                    break;
                }
            }
            switch (v_SelIndex)
            {
                case 0: this.SetNewHistoryTime(new TimeSpan(0, 2, 0)); break;
                case 1: this.SetNewHistoryTime(new TimeSpan(0, 5, 0)); break;
                case 2: this.SetNewHistoryTime(new TimeSpan(0, 10, 0)); break;
                case 3: this.SetNewHistoryTime(new TimeSpan(0, 30, 0)); break;
                case 4: this.SetNewHistoryTime(new TimeSpan(1, 0, 0)); break;
                case 5: this.SetNewHistoryTime(new TimeSpan(2, 0, 0)); break;
                case 6: this.SetNewHistoryTime(new TimeSpan(6, 0, 0)); break;
                case 7: this.SetNewHistoryTime(new TimeSpan(12, 0, 0)); break;
                case 8: this.SetNewHistoryTime(new TimeSpan(24, 10, 0)); break;
                case 9:
                    this.SetNewHistoryTime(TimeSpan.Zero); break;
                default:
                    this.SetNewHistoryTime(new TimeSpan(0, 2, 0)); break;
            }
        }

        /// <summary>
        /// Stores a new window, shows it on the button, and fits the X axis to it. If the axis
        /// range is narrower than the window, the axis is widened to run up to now. Otherwise the
        /// view is zoomed to the last window before now.
        /// </summary>
        private void SetNewHistoryTime(TimeSpan newHistoryTime)
        {
            this.m_CurHistoryTime_Trends = newHistoryTime;
            // Hours are taken from TotalHours, so spans over a day are not wrapped. For example,
            // 26 h shows "26ч. 00м." and 90 min shows "1ч. 30м.".
            Double v_Hours = Math.Floor(newHistoryTime.TotalHours);
            Int32 v_Minutes = newHistoryTime.Minutes;
            this.buttonTimeWindow.Text = String.Format("Окно времени: {0:N0}ч. {1:D2}м.", v_Hours, v_Minutes);
            //
            Double v_AxXMax = this.chart_Trends.ChartAreas[0].AxisX.Maximum;
            Double v_AxXMin = this.chart_Trends.ChartAreas[0].AxisX.Minimum;
            //
            double v_ChartMaxX = Double.NaN;
            foreach (Series oneSer in this.chart_Trends.Series)
            {
                foreach (var oneDP in oneSer.Points)
                {
                    if (double.IsNaN(v_ChartMaxX))
                    {
                        v_ChartMaxX = oneDP.XValue;
                    }
                    else
                    {
                        v_ChartMaxX = Math.Max(v_ChartMaxX, oneDP.XValue);
                    }
                }
            }
            //
            double v_ChartMinX = Double.NaN;
            // Earliest X over all points of all series. It stays NaN when no series has any
            // points.
            foreach (Series oneSer in this.chart_Trends.Series)
            {
                foreach (var oneDP in oneSer.Points)
                {
                    if (double.IsNaN(v_ChartMinX))
                    {
                        v_ChartMinX = oneDP.XValue;
                    }
                    else
                    {
                        v_ChartMinX = Math.Min(v_ChartMinX, oneDP.XValue);
                    }
                }
            }
            //
            if (newHistoryTime != TimeSpan.Zero && !double.IsNaN(v_AxXMax) && !double.IsNaN(v_AxXMin))
            {
                // The window ends at the wall-clock time, not at the newest sample.
                DateTime v_MaxDate = DateTime.Now;
                DateTime v_MinDate = v_MaxDate.AddMilliseconds(-this.m_CurHistoryTime_Trends.TotalMilliseconds);

                Double v_Dif = v_AxXMax - v_AxXMin;
                Double v_PDif = v_MaxDate.ToOADate() - v_MinDate.ToOADate();

                // Example: the axis spans 2 min and the new window is 10 min, so the axis is
                // widened from the earlier of Minimum and the oldest point up to now. The axis
                // spans 30 min and the window is 10 min, so the view is zoomed to the last 10
                // minutes.
                if (v_Dif < v_PDif)
                {
                    if (double.IsNaN(v_ChartMinX))
                        LoadValuesFromCacheToSeries(v_MinDate.ToOADate(), v_MaxDate.ToOADate());
                    else
                        LoadValuesFromCacheToSeries(Math.Min(v_AxXMin, v_ChartMinX), v_MaxDate.ToOADate());
                }
                else
                {
                    this.chart_Trends.ChartAreas[0].AxisX.ScaleView.Zoom(v_MinDate.ToOADate(), v_MaxDate.ToOADate());
                }
            }
        }

        /// <summary>
        /// Handles clicks and double-clicks on the parameter grid. The checkbox column adds or
        /// removes the row's series, the axis button moves the series between the left and right Y
        /// axes, and the view button opens the series settings dialog. Errors are logged rather
        /// than thrown.
        /// </summary>
        private void dataGridViewUseTrendsParams_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index is the header row, which has no variable attached.
            if (e.RowIndex < 0)
                return;

            try
            {

                DataGridView dgv = (DataGridView)sender;
                var v_CurParamRef = dgv.Rows[e.RowIndex].Tag as GALDELIX.DataIO.ASlaveVariable;

                if (e.ColumnIndex == dataGridViewUseTrendsParams.Columns.IndexOf(this.dgvcolumn_TrendParameterEnabled))  //флаг использования параметра в приёмах
                {
                    DataGridViewCheckBoxCell v_CurCell = dgv[e.ColumnIndex, e.RowIndex] as DataGridViewCheckBoxCell;
                    // EditedFormattedValue holds the checkbox state the click is producing, before
                    // it is committed, so the series follows what the user now sees.
                    Object editedValue = v_CurCell.EditedFormattedValue;
                    if (editedValue != null)
                    {
                        Boolean v_IsUsing = false;
                        if (editedValue is Boolean)
                        { v_IsUsing = (Boolean)editedValue; }
                        else
                        { Boolean.TryParse(editedValue.ToString(), out v_IsUsing); }

                        if (v_CurParamRef != null)
                        {
                            if (v_IsUsing)
                            {
                                // The colour comes from the row position, so it matches the
                                // palette order of the grid.
                                Color v_ParameterColor = S_GetSeriesColorByParamIndex(v_CurCell.RowIndex);
                                v_CurCell.Style.BackColor = v_ParameterColor;
                                Series v_CurSeries = null;
                                // The cell's Tag caches the series created the first time the row
                                // was ticked. Unticking removes the series from the chart but
                                // keeps the object, with its points, in the Tag, so ticking again
                                // brings back the earlier data.
                                if (v_CurCell.Tag != null && v_CurCell.Tag is Series)
                                { v_CurSeries = v_CurCell.Tag as Series; }
                                else
                                {
                                    // A new series copies the chart type of the last series, so a
                                    // type chosen from the context menu also applies to series
                                    // added later. StepLine is used when the chart is empty.
                                    v_CurSeries = new Series(String.Concat("Series_", ++this.m_LastSeriesNumber));

                                    SeriesChartType v_SerType = SeriesChartType.StepLine;
                                    if (this.chart_Trends.Series.Count > 0)
                                        v_SerType = this.chart_Trends.Series[chart_Trends.Series.Count - 1].ChartType;

                                    v_CurSeries.ChartType = v_SerType;
                                    v_CurSeries.BorderWidth = 2;
                                    v_CurSeries.Color = v_ParameterColor;
                                    // The variable reference in Tag is how
                                    // LoadPeriodicTransactionResult and RemoveSeriesByVariableRef
                                    // find this series.
                                    v_CurSeries.Tag = v_CurParamRef;
                                    v_CurSeries.CustomProperties = "EmptyPointValue=Zero";
                                    v_CurSeries.XValueType = ChartValueType.Time;
                                    v_CurSeries.YValueType = ChartValueType.Single;
                                    v_CurSeries.LegendText = v_CurParamRef.AutoUpdateOptions.ShortName;
                                    v_CurSeries.ChartArea = chart_Trends.ChartAreas[0].Name;
                                    v_CurSeries.YAxisType = AxisType.Primary;
                                }

                                this.AddSeries(v_CurSeries);

                                if (v_CurCell.Tag == null)
                                    v_CurCell.Tag = v_CurSeries;
                            }
                            else
                            {
                                v_CurCell.Style.BackColor = Color.White;
                                // Removal is by variable reference, so every series tagged with
                                // this variable leaves the chart.
                                this.RemoveSeriesByVariableRef(v_CurParamRef);
                                System.GC.Collect();
                            }

                            this.UpdateAxisBySeries();
                            //
                            this.dataGridViewUseTrendsParams.ClearSelection();
                            // Tells the device object to start or stop polling this variable,
                            // matching the checkbox.
                            this.m_CurSlaveDevice.SetTrendVariableUpdateState(v_CurParamRef, v_IsUsing);
                        }
                    }
                }
                // Toggles only the main series of this variable, skipping "_Copy" series, and
                // writes "Левая" or "Правая" into the button cell. If the row was never ticked, no
                // series matches and the text stays as it is.
                if (v_CurParamRef != null && e.ColumnIndex == dataGridViewUseTrendsParams.Columns.IndexOf(this.dgvcolumn_AxisYType))  //переключение оси Y
                {
                    for (int v_SeriesIndex = 0; v_SeriesIndex < this.chart_Trends.Series.Count; v_SeriesIndex++)
                    {
                        if (ReferenceEquals(v_CurParamRef, this.chart_Trends.Series[v_SeriesIndex].Tag) && this.chart_Trends.Series[v_SeriesIndex].Name.IndexOf("_Copy") < 0)
                        {
                            String v_AxisYText = "Левая";

                            if (this.chart_Trends.Series[v_SeriesIndex].YAxisType == AxisType.Primary)
                            {
                                this.chart_Trends.Series[v_SeriesIndex].YAxisType = AxisType.Secondary;
                                v_AxisYText = "Правая";
                            }
                            else
                            {
                                this.chart_Trends.Series[v_SeriesIndex].YAxisType = AxisType.Primary;
                                v_AxisYText = "Левая";
                            }
                            dgv[e.ColumnIndex, e.RowIndex].Value = v_AxisYText;

                            this.UpdateAxisBySeries();
                        }
                    }
                }
                if (v_CurParamRef != null && e.ColumnIndex == dataGridViewUseTrendsParams.Columns.IndexOf(this.dgvcolumn_SeriesView))  //вызов окна настройки
                {
                    for (int v_SeriesIndex = 0; v_SeriesIndex < this.chart_Trends.Series.Count; v_SeriesIndex++)
                    {
                        if (ReferenceEquals(v_CurParamRef, this.chart_Trends.Series[v_SeriesIndex].Tag) && this.chart_Trends.Series[v_SeriesIndex].Name.IndexOf("_Copy") < 0)
                        {
                            // Opens the settings dialog modally for the variable's main series.
                            // Afterwards the checkbox cell is recoloured to the series colour,
                            // which may have changed in the dialog.
                            FormChangeSeriesProps v_CurSeriesSettings = new FormChangeSeriesProps(chart_Trends, chart_Trends.Series[v_SeriesIndex]);
                            v_CurSeriesSettings.ShowDialog();
                            v_CurSeriesSettings.Dispose();
                            dgv[this.dataGridViewUseTrendsParams.Columns.IndexOf(this.dgvcolumn_TrendParameterEnabled), e.RowIndex].Style.BackColor = chart_Trends.Series[v_SeriesIndex].Color;

                            this.UpdateAxisBySeries();
                        }
                    }
                }
            }
            catch (Exception v_E)
            {
                EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "UserControl_Trends_New.dataGridViewUseTrendsParams_CellContentClick", v_E.Message);
            }
        }

        /// <summary>
        /// Shared by "select all" and "deselect all". It finds the grid the context menu was opened
        /// on and sets column 1, the checkbox column, in every row.
        /// </summary>
        private void toolStripMenuItemSelectOrDeselectAll_Click(object sender, EventArgs e)
        {
            bool isSelectAll = (sender == toolStripMenuItemSelectAll);
            DataGridView v_DestScreenDGV = ((sender as ToolStripMenuItem).Owner as ContextMenuStrip).SourceControl as DataGridView;

            if (isSelectAll || (sender == toolStripMenuItemDeselectAll))
            {
                for (int i = 0; i < v_DestScreenDGV.RowCount; i++)
                {
                    // An open edit is committed first, so a pending checkbox edit cannot override
                    // the value set next.
                    if (v_DestScreenDGV[1, i].IsInEditMode)
                    {
                        v_DestScreenDGV.EndEdit();
                    }
                    v_DestScreenDGV[1, i].Value = isSelectAll;
                    if (ReferenceEquals(v_DestScreenDGV, dataGridViewUseTrendsParams))
                    {
                        // Replays the checkbox click for each row so the same add/remove logic
                        // runs. With no edit pending, EditedFormattedValue equals the new Value.
                        // Ticking a row that is already plotted leaves one copy, because of
                        // AddSeries's Contains check, and unticking a row that is not plotted
                        // finds nothing to remove.
                        this.dataGridViewUseTrendsParams_CellContentClick(this.dataGridViewUseTrendsParams, new DataGridViewCellEventArgs(1, i));
                    }
                }
            }
        }

        /// <summary>
        /// Shows the cursor position in the cursor table. Row X1 holds the cursor's X as a date,
        /// and X2 holds the same spot mapped linearly onto AxisX2. Row Y1 always holds the
        /// left-axis value and Y2 the right-axis value, whichever axis the cursor is on.
        /// </summary>
        private void ShowPosition(Chart cursorOwner, CursorEventArgs e)
        {
            try
            {
                if (cursorOwner == null ||
                    cursorOwner.ChartAreas == null ||
                    cursorOwner.ChartAreas.Count == 0)
                { return; }
                //
                if (this.dgv_CursorPosition_1.RowCount != 4)
                {
                    // Restores the four labelled rows if the row count has changed.
                    this.dgv_CursorPosition_1.RowCount = 4;
                    this.dgv_CursorPosition_1.Rows[0].Cells[0].Value = "X1";
                    this.dgv_CursorPosition_1.Rows[1].Cells[0].Value = "X2";
                    this.dgv_CursorPosition_1.Rows[2].Cells[0].Value = "Y1";
                    this.dgv_CursorPosition_1.Rows[3].Cells[0].Value = "Y2";
                }
                //
                if (e.Axis.AxisName == AxisName.X ||
                    e.Axis.AxisName == AxisName.X2)
                {
                    Double v_X1Axis = e.NewPosition;

                    // X2 is found by linear mapping. For example, AxisX [0, 10], AxisX2 [100, 200]
                    // and a cursor at 4 give 100 + 4 × 100 / 10 = 140. NaN or zero-width bounds
                    // give NaN or infinity, and the checks below then leave that cell unchanged.
                    Double v_X2Axis =
                        cursorOwner.ChartAreas[0].AxisX2.Minimum +
                        (v_X1Axis - cursorOwner.ChartAreas[0].AxisX.Minimum) *
                        (cursorOwner.ChartAreas[0].AxisX2.Maximum - cursorOwner.ChartAreas[0].AxisX2.Minimum) /
                        (cursorOwner.ChartAreas[0].AxisX.Maximum - cursorOwner.ChartAreas[0].AxisX.Minimum);

                    if (!Double.IsNaN(v_X1Axis) && !Double.IsInfinity(v_X1Axis))
                    {
                        dgv_CursorPosition_1.Rows[0].Cells[1].Value =
                            DateTime.FromOADate(v_X1Axis).ToString("yyyy.MM.dd HH:mm:ss.fff");
                    }

                    if (!Double.IsNaN(v_X2Axis) && !Double.IsInfinity(v_X2Axis))
                    {
                        dgv_CursorPosition_1.Rows[1].Cells[1].Value =
                            DateTime.FromOADate(v_X2Axis).ToString("yyyy.MM.dd HH:mm:ss.fff");
                    }
                }
                //
                if (e.Axis.AxisName == AxisName.Y ||
                    e.Axis.AxisName == AxisName.Y2)
                {
                    Axis axisY1 = cursorOwner.ChartAreas[0].AxisY;
                    Axis axisY2 = cursorOwner.ChartAreas[0].AxisY2;

                    Int32 cursorY1_Row = 2;
                    Int32 cursorY2_Row = 3;

                    // With the Y cursor on the secondary axis, the roles and target rows swap, so
                    // the left-axis value still lands in row 2 and the right-axis value in row 3.
                    if (cursorOwner.ChartAreas[0].CursorY.AxisType == AxisType.Secondary)
                    {
                        axisY1 = cursorOwner.ChartAreas[0].AxisY2;
                        axisY2 = cursorOwner.ChartAreas[0].AxisY;
                        cursorY1_Row = 3;
                        cursorY2_Row = 2;
                    }

                    Double v_Y1Axis = e.NewPosition;

                    // The mapping uses the visible view bounds rather than the full axis bounds.
                    // For example, a left view [0, 100], a right view [0, 10] and a cursor at 50
                    // on the left give 5 on the right.
                    Double v_Y2Axis = axisY2.ScaleView.ViewMinimum +
                        (v_Y1Axis - axisY1.ScaleView.ViewMinimum) *
                        (axisY2.ScaleView.ViewMaximum - axisY2.ScaleView.ViewMinimum) /
                        (axisY1.ScaleView.ViewMaximum - axisY1.ScaleView.ViewMinimum);

                    if (!Double.IsNaN(v_Y1Axis) && !Double.IsInfinity(v_Y1Axis))
                    { dgv_CursorPosition_1.Rows[cursorY1_Row].Cells[1].Value = v_Y1Axis.ToString(); }

                    if (!Double.IsNaN(v_Y2Axis) && !Double.IsInfinity(v_Y2Axis))
                    { dgv_CursorPosition_1.Rows[cursorY2_Row].Cells[1].Value = v_Y2Axis.ToString(); }
                }
            }
            catch (Exception v_E)
            {
                EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "UserControl_Trends_New.ShowPosition", v_E.Message);
            }
        }

        /// <summary>
        /// Sends the spinner value to the device in milliseconds, truncated to an integer. For
        /// example, 0.25 s becomes 250 ms. Nothing is sent while no device is bound.
        /// </summary>
        private void numericUpDownPeriod_ValueChanged(object sender, EventArgs e)
        {
            if (m_CurSlaveDevice != null)
            {
                NumericUpDown v_NumericUpDown = sender as NumericUpDown;
                Int32 v_NewPeriod = (Int32)(v_NumericUpDown.Value * 1000M);
                m_CurSlaveDevice.auto_TrendsVariables.UpdatePeriod_MS = (Int32)v_NewPeriod;
            }
        }

        /// <summary>
        /// Shared by the start and stop buttons. One toggle fires the handler for both buttons, and
        /// polling is enabled only for the event where the start button has become checked. The
        /// start branch lays out the X axis before polling is switched on.
        /// </summary>
        private void radioButton_StartTrend_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton v_CurrentRB = (RadioButton)sender;
            RadioButton v_StartRB = this.radioButton_StartTrend;

            if (m_CurSlaveDevice != null)
            {
                Boolean v_Start = v_CurrentRB.Checked && ReferenceEquals(v_CurrentRB, v_StartRB);
                if (v_Start)
                {
                    this.chart_Trends.SuspendLayout();
                    chart_Trends.Series.SuspendUpdates();

                    ChartArea v_TrendsChartArea = chart_Trends.ChartAreas[0];

                    double v_TrendsCurDateTime = DateTime.Now.ToOADate();
                    double dif_days = m_CurHistoryTime_Trends.TotalDays;

                    v_TrendsChartArea.AxisX.MajorGrid.Interval = double.NaN;
                    v_TrendsChartArea.AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Seconds;
                    v_TrendsChartArea.AxisX.MajorTickMark.Enabled = false;
                    v_TrendsChartArea.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
                    v_TrendsChartArea.AxisX.LabelStyle.Format = "HH:mm:ss";

                    // When data exists, the axis runs from 5% of the window before now to one
                    // window ahead. When the chart is empty it starts exactly at now. For a
                    // 2-minute window with data, this gives [now − 6 s, now + 2 min].
                    Double v_NewAxXMin = v_TrendsCurDateTime - 0.05 * dif_days;
                    Double v_NewAxXMax = v_TrendsCurDateTime + dif_days;
                    if (chart_Trends.Series.Count == 0 || chart_Trends.Series[0].Points.Count == 0)
                    {
                        v_NewAxXMin = v_TrendsCurDateTime;
                        v_NewAxXMax = v_NewAxXMin + dif_days;
                    }
                    v_TrendsChartArea.AxisX.Minimum = v_NewAxXMin;
                    v_TrendsChartArea.AxisX.Maximum = v_NewAxXMax;

                    // Must follow the bound assignments, because SetNewHistoryTime reads them. In
                    // the example above the range of 2 min 6 s exceeds the 2-minute window, so the
                    // view is zoomed to the last 2 minutes.
                    this.SetNewHistoryTime(this.m_CurHistoryTime_Trends);

                    chart_Trends.Series.ResumeUpdates();
                    this.chart_Trends.ResumeLayout();
                }
                // Set last, so polling starts only after the axis is ready. Every unchecked or
                // stop event writes false.
                m_CurSlaveDevice.auto_TrendsVariables.UpdateEnabled = v_Start;
            }
        }
        //
        private void checkBox_ShowParams_CheckedChanged(object sender, EventArgs e)
        {
            // Hides or shows the parameter and cursor panel to give the chart the full width.
            this.splitContainerTrends.Panel1Collapsed = !(sender as CheckBox).Checked;
        }
        //
        private void buttonClearChart_Click(object sender, EventArgs e)
        {
            // Asks only when series exist, with "No" as the default button. The series stay on the
            // chart and only their points are cleared, so the next sample sees empty series and
            // re-anchors the date picker.
            if (this.chart_Trends.Series.Count != 0 &&
                MessageBox.Show("На графиках имеются данные, удалить?", "Требуется подтверждение",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) ==
                                                                                                System.Windows.Forms.DialogResult.Yes)
            {
                dateTimePicker1.Checked = false;
                // The picker is reset to start now and span one window, then hidden and disabled
                // until the next first sample.
                dateTimePicker1.MaxDate = System.DateTime.Now.Add(m_CurHistoryTime_Trends);
                dateTimePicker1.MinDate = System.DateTime.Now;
                dateTimePicker1.Value = dateTimePicker1.MinDate;
                this.dateTimePicker1.Visible = false;
                this.dateTimePicker1.Enabled = false;
                //
                System.GC.Collect();
                //
                this.chart_Trends.Series.SuspendUpdates();
                for (Int32 v_SeriesInd = 0; v_SeriesInd < this.chart_Trends.Series.Count; v_SeriesInd++)
                {
                    this.chart_Trends.Series[v_SeriesInd].Points.Clear();
                }
                //
                this.chart_Trends.Series.ResumeUpdates();
            }

        }

        /// <summary>
        /// Applies the skin colours only when skinning is enabled. Header visual styles are turned
        /// off because the grid otherwise ignores the header BackColor set after it.
        /// </summary>
        internal void UpdateMyAppSettings(VK_UTSW_Ver8.TelteNexSoftSettings appSettings)
        {
            if (appSettings.FormsSkinSettingsEnabled)
            {
                BackColor = appSettings.FormsSkinSettings.MainForm_BackColor;
                splitContainerTrends.BackColor = appSettings.FormsSkinSettings.MainForm_BackColor;
                this.tabControl4.BackColor = appSettings.FormsSkinSettings.MainForm_BackColor;
                this.tabPage8.BackColor = appSettings.FormsSkinSettings.MainForm_BackColor;
                chart_Trends.BackColor = appSettings.FormsSkinSettings.MainForm_BackColor;
                dataGridViewUseTrendsParams.BackgroundColor = appSettings.FormsSkinSettings.MainForm_BackColorDark;
                dataGridViewUseTrendsParams.GridColor = appSettings.FormsSkinSettings.MainForm_BackColorDark;
                dataGridViewUseTrendsParams.EnableHeadersVisualStyles = false;
                dataGridViewUseTrendsParams.ColumnHeadersDefaultCellStyle.BackColor = appSettings.FormsSkinSettings.MainForm_BackColor;
                dataGridViewUseTrendsParams.RowHeadersDefaultCellStyle.BackColor = appSettings.FormsSkinSettings.MainForm_BackColor;
            }
        }
        //
        private void сохранитьВФайлToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The chart comes from the context menu's SourceControl, so the method saves whichever
            // chart opened the menu.
            ToolStripMenuItem v_MenuItem = sender as ToolStripMenuItem;
            ContextMenuStrip v_CtxMenuStrip = (v_MenuItem == null) ? null : (v_MenuItem.Owner as ContextMenuStrip);
            Chart v_SourceChart = (v_CtxMenuStrip == null) ? null : (v_CtxMenuStrip.SourceControl as Chart);
            //
            if (v_SourceChart != null && this.saveFileDialog_Chart.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The filter index is 1-based. Index 1 writes UTF-16 text, index 2 writes text in
                // the system default code page, and index 3 saves a PNG image. Text is written
                // only when the chart has series.
                if (this.saveFileDialog_Chart.FilterIndex <= 2 && v_SourceChart.Series.Count > 0)
                {
                    Encoding v_Enc = (this.saveFileDialog_Chart.FilterIndex == 1) ? Encoding.Unicode : Encoding.Default;
                    TextWriter v_Writer = new StreamWriter(this.saveFileDialog_Chart.FileName, false, v_Enc);
                    //
                    SortedList<Double, Double[]> v_AllValues = new SortedList<Double, Double[]>();
                    for (Int32 v_SeriesIndex = 0; v_SeriesIndex < v_SourceChart.Series.Count; v_SeriesIndex++)
                    {
                        for (Int32 v_PointIndex = 0; v_PointIndex < v_SourceChart.Series[v_SeriesIndex].Points.Count; v_PointIndex++)
                        {
                            if (!Double.IsNaN(v_SourceChart.Series[v_SeriesIndex].Points[v_PointIndex].XValue))
                            {
                                Double[] v_ActualValues;
                                if (!v_AllValues.TryGetValue(v_SourceChart.Series[v_SeriesIndex].Points[v_PointIndex].XValue, out v_ActualValues))
                                {
                                    v_ActualValues = new Double[v_SourceChart.Series.Count];
                                    for (Int32 v_ValIndex = 0; v_ValIndex < v_ActualValues.Length; v_ValIndex++) v_ActualValues[v_ValIndex] = Double.NaN;
                                    v_AllValues.Add(v_SourceChart.Series[v_SeriesIndex].Points[v_PointIndex].XValue, v_ActualValues);
                                }
                                v_ActualValues[v_SeriesIndex] = v_SourceChart.Series[v_SeriesIndex].Points[v_PointIndex].YValues[0];
                            }
                        }
                    }
                    for (Int32 v_SeriesIndex = 0; v_SeriesIndex < v_SourceChart.Series.Count; v_SeriesIndex++)
                    {
                        if (v_SeriesIndex != 0)
                            v_Writer.Write('\t');
                        // The header row holds the legend texts, tab-separated, in series order,
                        // matching the value columns.
                        v_Writer.Write(v_SourceChart.Series[v_SeriesIndex].LegendText);
                    }
                    v_Writer.WriteLine();
                    //
                    var v_NumFormatInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
                    var v_StrForReplace = v_NumFormatInfo.NumberGroupSeparator;

                    foreach (var v_ActValue in v_AllValues)
                    {
                        if (v_ActValue.Value != null && !double.IsNaN(v_ActValue.Key))
                        {
                            // X is written as the raw OLE Automation date with eight decimals,
                            // with the group separator stripped. In an en-US culture, 45000.5
                            // becomes "45000.50000000". Y values use "G8".
                            v_Writer.Write(v_ActValue.Key.ToString("N8").Replace(v_StrForReplace, string.Empty));
                            for (Int32 v_ColIndex = 0; v_ColIndex < v_ActValue.Value.Length; v_ColIndex++)
                            {
                                v_Writer.Write('\t');
                                if (!Double.IsNaN(v_ActValue.Value[v_ColIndex]))
                                    v_Writer.Write(v_ActValue.Value[v_ColIndex].ToString("G8"));
                            }
                            v_Writer.WriteLine();
                        }
                    }
                    v_Writer.Close();

                }
                //
                if (this.saveFileDialog_Chart.FilterIndex == 3)  // "График (PNG)|*.png";
                {
                    v_SourceChart.SaveImage(this.saveFileDialog_Chart.FileName, ChartImageFormat.Png);
                }
                //
            }
        }


        /// <summary>
        /// Applies the dash style named by the clicked item's text to every series. The texts come
        /// from Enum.GetNames, so the parse matches them.
        /// </summary>
        private void m_eh_ChartDashStyle_ClickImpl(object sender, EventArgs e)
        {
            ToolStripItem v_SenderTSMI = sender as ToolStripItem;
            ChartDashStyle v_CurSelStyle;

            if (v_SenderTSMI != null && Enum.TryParse(v_SenderTSMI.Text, out v_CurSelStyle))
            {
                for (int v_SeriesIndex = 0; v_SeriesIndex < chart_Trends.Series.Count; v_SeriesIndex++)
                {
                    chart_Trends.Series[v_SeriesIndex].BorderDashStyle = v_CurSelStyle;
                }
                chart_Trends.Series.ResumeUpdates();
            }
        }

        /// <summary>
        /// Rebuilds the dash-style submenu on every opening and enables the line-type and
        /// line-style menus only when series exist.
        /// </summary>
        private void contextMenuStrip_Chart_Opening(object sender, CancelEventArgs e)
        {
            String[] v_StyleNames = Enum.GetNames(typeof(ChartDashStyle));
            //
            if (eh_ChartDashStyle_Click == null)
            {
                eh_ChartDashStyle_Click = new EventHandler(m_eh_ChartDashStyle_ClickImpl);
            }
            //
            toolStripMenuItem1.DropDownItems.Clear();
            // Starts at index 1 to skip the first ChartDashStyle name, NotSet.
            for (int v_NamesIndex = 1; v_NamesIndex < v_StyleNames.Length; v_NamesIndex++)
            {
                toolStripMenuItem1.DropDownItems.Add(v_StyleNames[v_NamesIndex], null, eh_ChartDashStyle_Click);
            }

            //
            Boolean v_HasSeries = chart_Trends.Series.Count != 0;
            ToolStripMenuItem_TypeLine.Enabled = v_HasSeries;
            toolStripMenuItem1.Enabled = v_HasSeries;
            toolStripMenuItem2.Enabled = v_HasSeries;
        }

        /// <summary>
        /// The Tag of each line-type item ("Point", "StepLine", "Line", "Spline") is parsed as a
        /// SeriesChartType and applied to every series. A missing Tag fails the parse, and nothing
        /// changes.
        /// </summary>
        private void ToolStripMenuItem_TypeXXXXXX_Click(object sender, EventArgs e)
        {
            var v_Sender = sender as ToolStripItem;
            var v_TagStr = (v_Sender == null || v_Sender.Tag == null) ? null : v_Sender.Tag.ToString();

            SeriesChartType v_CurSelStyle;

            if (Enum.TryParse(v_TagStr, out v_CurSelStyle))
            {
                for (int v_SeriesIndex = 0; v_SeriesIndex < chart_Trends.Series.Count; v_SeriesIndex++)
                {
                    chart_Trends.Series[v_SeriesIndex].ChartType = v_CurSelStyle;
                }
            }
        }

        /// <summary>
        /// The date picker can be used only while auto-follow is off, since otherwise each sample
        /// would override the chosen view.
        /// </summary>
        private void checkBox_AutoShow_CheckedChanged(object sender, EventArgs e)
        {
            Boolean v_AutoShow = (sender as CheckBox).Checked;
            this.dateTimePicker1.Enabled = !v_AutoShow;
        }

        /// <summary>
        /// With auto-follow off, the view shows one window starting at the picked time, for example
        /// [t, t + 2 min].
        /// </summary>
        private void dateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            DateTimePicker v_CurDatePicker = sender as DateTimePicker;

            if (!this.checkBox_AutoShow.Checked)
            {
                DateTime v_CurValue = v_CurDatePicker.Value;
                DateTime v_ValueForAdd = v_CurValue.Add(m_CurHistoryTime_Trends);

                this.chart_Trends.ChartAreas[0].AxisX.ScaleView.Zoom(v_CurValue.ToOADate(), v_ValueForAdd.ToOADate());
            }

        }

        /// <summary>
        /// Turns every chart legend on or off together. The designer starts the single legend
        /// disabled.
        /// </summary>
        private void checkBoxShowLegends_CheckedChanged(object sender, EventArgs e)
        {
            Boolean v_NewShowenState = (sender as CheckBox).Checked;

            for (int v_LegendIndex = 0; v_LegendIndex < chart_Trends.Legends.Count; v_LegendIndex++)
            {
                chart_Trends.Legends[v_LegendIndex].Enabled = v_NewShowenState;
            }
        }


        /// <summary>
        /// Opens the window-time dialog with the current span and applies the new span only when
        /// the dialog returns OK.
        /// </summary>
        private void buttonTimeWindow_Click(object sender, EventArgs e)
        {
            using (var v_SetTimeWindow = new Form_ChangeTrendsWindowTime(this.m_CurHistoryTime_Trends))
            {
                DialogResult v_SetTimeWindowResult = v_SetTimeWindow.ShowDialog();
                if (v_SetTimeWindowResult == System.Windows.Forms.DialogResult.OK)
                {
                    this.SetNewHistoryTime(v_SetTimeWindow.NewWindowTime);
                }
            }
        }


        /// <summary>
        /// Passes the flags by reference, so FormMain can record which zoom or scroll mode the
        /// pressed keys turn on. KeyUp clears those modes the same way.
        /// </summary>
        private void chart_Trends_KeyDown(object sender, KeyEventArgs e)
        {
            VK_UTSW_Ver8.FormMain.Chart_TurnOn_ZoomScrollMode(
                sender as Chart, e, SelectedAxisType, ref this.NeedZoomX, ref this.NeedZoomY, ref this.NeedScrollY, ref this.NeedSelectByCursor);
        }

        private void chart_Trends_KeyUp(object sender, KeyEventArgs e)
        {
            VK_UTSW_Ver8.FormMain.Chart_TurnOff_ZoomScrollMode(
                sender as Chart, e, SelectedAxisType, ref this.NeedZoomX, ref this.NeedZoomY, ref this.NeedScrollY, ref this.NeedSelectByCursor);
        }

        private void chart_Trends_MouseWheel(object sender, MouseEventArgs e)
        {
            // Reads the flags set by the key handlers to decide whether the wheel zooms X, zooms Y
            // or scrolls Y on the selected axis.
            VK_UTSW_Ver8.FormMain.Chart_ZoomInOut(
                sender as Chart, e, true, SelectedAxisType, this.NeedZoomX, this.NeedZoomY, this.NeedScrollY);
        }


        private void chart_Trends_Click(object sender, EventArgs e)
        {
            // Focus is needed for the chart to receive the key and wheel events the zoom modes
            // depend on.
            this.chart_Trends.Focus();
        }


        // Положение курсора
        private void chart_Trends_CursorPositionChanging(object sender, CursorEventArgs e)
        {
            // Fires while the cursor is being moved, so the cursor table updates live.
            this.ShowPosition(sender as Chart, e);
        }



        /// <summary>
        /// Wired only to the left radio button. Checking the right button unchecks the left one,
        /// which also fires this handler. Both cursors are moved to the chosen axis, which
        /// ShowPosition uses to route the Y rows.
        /// </summary>
        private void rdbtn_SelectLeftAxisY_CheckedChanged(object sender, EventArgs e)
        {
            this.SelectedAxisType = rdbtn_SelectLeftAxisY.Checked ? AxisType.Primary : AxisType.Secondary;
            foreach (var oneChartArea in this.chart_Trends.ChartAreas)
            {
                oneChartArea.CursorX.AxisType = this.SelectedAxisType;
                oneChartArea.CursorY.AxisType = this.SelectedAxisType;
            }
            this.chart_Trends.Focus();
        }

        /// <summary>
        /// Picks the Y label format from the visible span. The span is multiplied by 10 until it
        /// reaches 1, counting one decimal per step. Span 5 gives "F1", and span 0.05 goes 0.5,
        /// then 5, giving "F3". Span 0.0005 needs five steps, so it switches to "0.00E+0". A zero
        /// span stays at "F1".
        /// </summary>
        private void chart_Trends_AxisViewChanged(object sender, ViewEventArgs e)
        {
            Axis v_Axis = e.Axis;
            if (v_Axis.AxisName == AxisName.Y || v_Axis.AxisName == AxisName.Y2)
            {
                Double v_YView = v_Axis.ScaleView.ViewMaximum - v_Axis.ScaleView.ViewMinimum;
                int v_MaxCount = 1;
                while (v_YView < 1.0 && v_YView != 0.0)
                {
                    v_YView *= 10;
                    v_MaxCount++;
                }
                if (v_MaxCount <= 3)
                {
                    v_Axis.LabelStyle.Format = "F" + v_MaxCount.ToString();
                }
                else
                {
                    v_Axis.LabelStyle.Format = "0.00E+0";
                }
            }
        }
    }
}
