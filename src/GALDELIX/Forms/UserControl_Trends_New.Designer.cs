namespace GALDELIX.Forms
{
    partial class UserControl_Trends_New
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary> 
        /// <param name="disposing">истина, если управляемый код следует разрушить; иначе ложно.</param> 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора. Содержимое этого метода с
        /// помощью редактора кода не изменяйте.
        /// </summary> 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine1 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.LegendCellColumn legendCellColumn1 = new System.Windows.Forms.DataVisualization.Charting.LegendCellColumn();
            System.Windows.Forms.DataVisualization.Charting.LegendCellColumn legendCellColumn2 = new System.Windows.Forms.DataVisualization.Charting.LegendCellColumn();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint1 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(41762.333333333336D, 5D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint2 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(41762.334027777775D, 6D);
            System.Windows.Forms.DataVisualization.Charting.DataPoint dataPoint3 = new System.Windows.Forms.DataVisualization.Charting.DataPoint(41762.33472222222D, 5D);
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControl_Trends_New));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.checkBox_ShowParams = new System.Windows.Forms.CheckBox();
            this.chart_Trends = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.contextMenuStrip_Chart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.сохранитьВФайлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_TypePoints = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_TypeLineStep = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_TypeLine = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_TypeSpline = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.radioButton_StopTrend = new System.Windows.Forms.RadioButton();
            this.radioButton_StartTrend = new System.Windows.Forms.RadioButton();
            this.buttonClearChart = new System.Windows.Forms.Button();
            this.dataGridViewUseTrendsParams = new System.Windows.Forms.DataGridView();
            this.dgvcolumn_TrendParameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcolumn_TrendParameterEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dgvcolumn_AxisYType = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dgvcolumn_SeriesView = new System.Windows.Forms.DataGridViewButtonColumn();
            this.contextMenuStripL = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDeselectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonTimeWindow = new System.Windows.Forms.Button();
            this.tabControl4 = new System.Windows.Forms.TabControl();
            this.tabPage_DataVars = new System.Windows.Forms.TabPage();
            this.splitContainerButtons = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownPeriod2 = new System.Windows.Forms.NumericUpDown();
            this.tabPage8 = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dgv_CursorPosition_1 = new System.Windows.Forms.DataGridView();
            this.col_Coordinate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainerTrends = new System.Windows.Forms.SplitContainer();
            this.tlp_ChartAndAxisSelector = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.rdbtn_SelectLeftAxisY = new System.Windows.Forms.RadioButton();
            this.rdbtn_SelectRightAxisY = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxShowLegends = new System.Windows.Forms.CheckBox();
            this.checkBox_AutoShow = new System.Windows.Forms.CheckBox();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.saveFileDialog_Chart = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.chart_Trends)).BeginInit();
            this.contextMenuStrip_Chart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUseTrendsParams)).BeginInit();
            this.contextMenuStripL.SuspendLayout();
            this.tabControl4.SuspendLayout();
            this.tabPage_DataVars.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerButtons)).BeginInit();
            this.splitContainerButtons.Panel1.SuspendLayout();
            this.splitContainerButtons.Panel2.SuspendLayout();
            this.splitContainerButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPeriod2)).BeginInit();
            this.tabPage8.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_CursorPosition_1)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTrends)).BeginInit();
            this.splitContainerTrends.Panel1.SuspendLayout();
            this.splitContainerTrends.Panel2.SuspendLayout();
            this.splitContainerTrends.SuspendLayout();
            this.tlp_ChartAndAxisSelector.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.Color.Turquoise;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Подсказка";
            // 
            // checkBox_ShowParams
            // 
            this.checkBox_ShowParams.Checked = true;
            this.checkBox_ShowParams.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_ShowParams.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.checkBox_ShowParams.FlatAppearance.BorderSize = 2;
            this.checkBox_ShowParams.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.checkBox_ShowParams.Location = new System.Drawing.Point(165, 2);
            this.checkBox_ShowParams.Margin = new System.Windows.Forms.Padding(4);
            this.checkBox_ShowParams.Name = "checkBox_ShowParams";
            this.checkBox_ShowParams.Size = new System.Drawing.Size(120, 35);
            this.checkBox_ShowParams.TabIndex = 2;
            this.checkBox_ShowParams.Text = "Параметры";
            this.toolTip1.SetToolTip(this.checkBox_ShowParams, "Скрыть/показать легенду");
            this.checkBox_ShowParams.UseVisualStyleBackColor = true;
            this.checkBox_ShowParams.CheckedChanged += new System.EventHandler(this.checkBox_ShowParams_CheckedChanged);
            // 
            // chart_Trends
            // 
            this.chart_Trends.BorderlineColor = System.Drawing.Color.Maroon;
            this.chart_Trends.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.AxisX.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea1.AxisX.LabelStyle.Format = "HH:mm:ss";
            chartArea1.AxisX.LabelStyle.Interval = 0D;
            chartArea1.AxisX.MajorGrid.Interval = 0D;
            chartArea1.AxisX.MajorGrid.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Seconds;
            chartArea1.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea1.AxisX.MajorTickMark.Interval = 0D;
            chartArea1.AxisX.MajorTickMark.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Seconds;
            chartArea1.AxisX.MajorTickMark.Size = 2F;
            chartArea1.AxisX.MajorTickMark.TickMarkStyle = System.Windows.Forms.DataVisualization.Charting.TickMarkStyle.AcrossAxis;
            chartArea1.AxisX.ScaleView.SmallScrollMinSize = 0D;
            chartArea1.AxisX.ScaleView.SmallScrollSize = 0D;
            stripLine1.TextLineAlignment = System.Drawing.StringAlignment.Far;
            chartArea1.AxisX.StripLines.Add(stripLine1);
            chartArea1.AxisX2.ScaleView.SmallScrollMinSize = 0D;
            chartArea1.AxisX2.ScaleView.SmallScrollSize = 0D;
            chartArea1.AxisY.ScaleView.MinSize = 0D;
            chartArea1.AxisY.ScaleView.SmallScrollMinSize = 0D;
            chartArea1.AxisY.ScaleView.SmallScrollSize = 0D;
            chartArea1.AxisY2.MajorGrid.Enabled = false;
            chartArea1.AxisY2.ScaleView.MinSize = 0D;
            chartArea1.AxisY2.ScaleView.SmallScrollMinSize = 0D;
            chartArea1.AxisY2.ScaleView.SmallScrollSize = 0D;
            chartArea1.CursorX.Interval = 0D;
            chartArea1.CursorX.IsUserEnabled = true;
            chartArea1.CursorY.Interval = 0D;
            chartArea1.CursorY.IsUserEnabled = true;
            chartArea1.Name = "ChartArea1";
            this.chart_Trends.ChartAreas.Add(chartArea1);
            this.tlp_ChartAndAxisSelector.SetColumnSpan(this.chart_Trends, 2);
            this.chart_Trends.ContextMenuStrip = this.contextMenuStrip_Chart;
            this.chart_Trends.Dock = System.Windows.Forms.DockStyle.Fill;
            legendCellColumn1.ColumnType = System.Windows.Forms.DataVisualization.Charting.LegendCellColumnType.SeriesSymbol;
            legendCellColumn1.Name = "Column1";
            legendCellColumn2.Name = "Column2";
            legend1.CellColumns.Add(legendCellColumn1);
            legend1.CellColumns.Add(legendCellColumn2);
            legend1.Enabled = false;
            legend1.InterlacedRows = true;
            legend1.InterlacedRowsColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            legend1.Name = "Legend1";
            legend1.Title = "Легенда";
            this.chart_Trends.Legends.Add(legend1);
            this.chart_Trends.Location = new System.Drawing.Point(3, 63);
            this.chart_Trends.Name = "chart_Trends";
            series1.BackSecondaryColor = System.Drawing.Color.DarkGray;
            series1.BorderColor = System.Drawing.Color.Gold;
            series1.BorderWidth = 2;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.StepLine;
            series1.Color = System.Drawing.Color.ForestGreen;
            series1.CustomProperties = "EmptyPointValue=Zero";
            series1.Legend = "Legend1";
            series1.MarkerBorderColor = System.Drawing.Color.Red;
            series1.MarkerSize = 10;
            series1.Name = "Series1";
            series1.Points.Add(dataPoint1);
            series1.Points.Add(dataPoint2);
            series1.Points.Add(dataPoint3);
            series1.ShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            series1.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Time;
            series1.YValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.Single;
            this.chart_Trends.Series.Add(series1);
            this.chart_Trends.Size = new System.Drawing.Size(623, 398);
            this.chart_Trends.TabIndex = 0;
            this.chart_Trends.Text = "chart1";
            this.toolTip1.SetToolTip(this.chart_Trends, "Графики данных");
            this.chart_Trends.CursorPositionChanging += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.CursorEventArgs>(this.chart_Trends_CursorPositionChanging);
            this.chart_Trends.AxisViewChanged += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.ViewEventArgs>(this.chart_Trends_AxisViewChanged);
            this.chart_Trends.Click += new System.EventHandler(this.chart_Trends_Click);
            this.chart_Trends.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chart_Trends_KeyDown);
            this.chart_Trends.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chart_Trends_KeyUp);
            // 
            // contextMenuStrip_Chart
            // 
            this.contextMenuStrip_Chart.Font = new System.Drawing.Font("Segoe UI", 16F);
            this.contextMenuStrip_Chart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.сохранитьВФайлToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolStripMenuItem1});
            this.contextMenuStrip_Chart.Name = "contextMenuStrip_Chart";
            this.contextMenuStrip_Chart.Size = new System.Drawing.Size(269, 106);
            this.contextMenuStrip_Chart.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Chart_Opening);
            // 
            // сохранитьВФайлToolStripMenuItem
            // 
            this.сохранитьВФайлToolStripMenuItem.Name = "сохранитьВФайлToolStripMenuItem";
            this.сохранитьВФайлToolStripMenuItem.Size = new System.Drawing.Size(268, 34);
            this.сохранитьВФайлToolStripMenuItem.Text = "Сохранить в файл";
            this.сохранитьВФайлToolStripMenuItem.Click += new System.EventHandler(this.сохранитьВФайлToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_TypePoints,
            this.ToolStripMenuItem_TypeLineStep,
            this.ToolStripMenuItem_TypeLine,
            this.ToolStripMenuItem_TypeSpline});
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(268, 34);
            this.toolStripMenuItem2.Text = "Тип линий";
            // 
            // ToolStripMenuItem_TypePoints
            // 
            this.ToolStripMenuItem_TypePoints.Name = "ToolStripMenuItem_TypePoints";
            this.ToolStripMenuItem_TypePoints.Size = new System.Drawing.Size(219, 34);
            this.ToolStripMenuItem_TypePoints.Tag = "Point";
            this.ToolStripMenuItem_TypePoints.Text = "Точки";
            this.ToolStripMenuItem_TypePoints.Click += new System.EventHandler(this.ToolStripMenuItem_TypeXXXXXX_Click);
            // 
            // ToolStripMenuItem_TypeLineStep
            // 
            this.ToolStripMenuItem_TypeLineStep.Name = "ToolStripMenuItem_TypeLineStep";
            this.ToolStripMenuItem_TypeLineStep.Size = new System.Drawing.Size(219, 34);
            this.ToolStripMenuItem_TypeLineStep.Tag = "StepLine";
            this.ToolStripMenuItem_TypeLineStep.Text = "Ступенчатый";
            this.ToolStripMenuItem_TypeLineStep.Click += new System.EventHandler(this.ToolStripMenuItem_TypeXXXXXX_Click);
            // 
            // ToolStripMenuItem_TypeLine
            // 
            this.ToolStripMenuItem_TypeLine.Name = "ToolStripMenuItem_TypeLine";
            this.ToolStripMenuItem_TypeLine.Size = new System.Drawing.Size(219, 34);
            this.ToolStripMenuItem_TypeLine.Tag = "Line";
            this.ToolStripMenuItem_TypeLine.Text = "Линейный";
            this.ToolStripMenuItem_TypeLine.Click += new System.EventHandler(this.ToolStripMenuItem_TypeXXXXXX_Click);
            // 
            // ToolStripMenuItem_TypeSpline
            // 
            this.ToolStripMenuItem_TypeSpline.Name = "ToolStripMenuItem_TypeSpline";
            this.ToolStripMenuItem_TypeSpline.Size = new System.Drawing.Size(219, 34);
            this.ToolStripMenuItem_TypeSpline.Tag = "Spline";
            this.ToolStripMenuItem_TypeSpline.Text = "Сплайн";
            this.ToolStripMenuItem_TypeSpline.Click += new System.EventHandler(this.ToolStripMenuItem_TypeXXXXXX_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(268, 34);
            this.toolStripMenuItem1.Text = "Стиль линий";
            // 
            // radioButton_StopTrend
            // 
            this.radioButton_StopTrend.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_StopTrend.AutoSize = true;
            this.radioButton_StopTrend.Image = global::GALDELIX.Forms.Properties.Resources.stop1normalblue_64;
            this.radioButton_StopTrend.Location = new System.Drawing.Point(111, 7);
            this.radioButton_StopTrend.Margin = new System.Windows.Forms.Padding(4);
            this.radioButton_StopTrend.Name = "radioButton_StopTrend";
            this.radioButton_StopTrend.Size = new System.Drawing.Size(70, 70);
            this.radioButton_StopTrend.TabIndex = 5;
            this.radioButton_StopTrend.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButton_StopTrend, "Остановить опрос");
            this.radioButton_StopTrend.UseVisualStyleBackColor = true;
            this.radioButton_StopTrend.CheckedChanged += new System.EventHandler(this.radioButton_StartTrend_CheckedChanged);
            // 
            // radioButton_StartTrend
            // 
            this.radioButton_StartTrend.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_StartTrend.AutoSize = true;
            this.radioButton_StartTrend.Image = global::GALDELIX.Forms.Properties.Resources.play1hot_64;
            this.radioButton_StartTrend.Location = new System.Drawing.Point(10, 7);
            this.radioButton_StartTrend.Margin = new System.Windows.Forms.Padding(4);
            this.radioButton_StartTrend.Name = "radioButton_StartTrend";
            this.radioButton_StartTrend.Size = new System.Drawing.Size(70, 70);
            this.radioButton_StartTrend.TabIndex = 5;
            this.radioButton_StartTrend.TabStop = true;
            this.toolTip1.SetToolTip(this.radioButton_StartTrend, "Начать опрос");
            this.radioButton_StartTrend.UseVisualStyleBackColor = true;
            this.radioButton_StartTrend.CheckedChanged += new System.EventHandler(this.radioButton_StartTrend_CheckedChanged);
            // 
            // buttonClearChart
            // 
            this.buttonClearChart.AutoSize = true;
            this.buttonClearChart.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonClearChart.Image = global::GALDELIX.Forms.Properties.Resources.Eraser_icon_64;
            this.buttonClearChart.Location = new System.Drawing.Point(207, 7);
            this.buttonClearChart.Margin = new System.Windows.Forms.Padding(4);
            this.buttonClearChart.Name = "buttonClearChart";
            this.buttonClearChart.Size = new System.Drawing.Size(70, 70);
            this.buttonClearChart.TabIndex = 4;
            this.toolTip1.SetToolTip(this.buttonClearChart, "Очистить");
            this.buttonClearChart.UseVisualStyleBackColor = true;
            this.buttonClearChart.Click += new System.EventHandler(this.buttonClearChart_Click);
            // 
            // dataGridViewUseTrendsParams
            // 
            this.dataGridViewUseTrendsParams.AllowUserToAddRows = false;
            this.dataGridViewUseTrendsParams.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewUseTrendsParams.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewUseTrendsParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewUseTrendsParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvcolumn_TrendParameter,
            this.dgvcolumn_TrendParameterEnabled,
            this.dgvcolumn_AxisYType,
            this.dgvcolumn_SeriesView});
            this.dataGridViewUseTrendsParams.ContextMenuStrip = this.contextMenuStripL;
            this.dataGridViewUseTrendsParams.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewUseTrendsParams.Location = new System.Drawing.Point(0, 0);
            this.dataGridViewUseTrendsParams.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridViewUseTrendsParams.MultiSelect = false;
            this.dataGridViewUseTrendsParams.Name = "dataGridViewUseTrendsParams";
            this.dataGridViewUseTrendsParams.RowHeadersVisible = false;
            this.dataGridViewUseTrendsParams.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridViewUseTrendsParams.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewUseTrendsParams.RowTemplate.Height = 40;
            this.dataGridViewUseTrendsParams.Size = new System.Drawing.Size(295, 291);
            this.dataGridViewUseTrendsParams.TabIndex = 0;
            this.toolTip1.SetToolTip(this.dataGridViewUseTrendsParams, "Выбор параметров");
            this.dataGridViewUseTrendsParams.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewUseTrendsParams_CellContentClick);
            this.dataGridViewUseTrendsParams.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewUseTrendsParams_CellContentClick);
            // 
            // dgvcolumn_TrendParameter
            // 
            this.dgvcolumn_TrendParameter.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgvcolumn_TrendParameter.HeaderText = "Параметр";
            this.dgvcolumn_TrendParameter.Name = "dgvcolumn_TrendParameter";
            this.dgvcolumn_TrendParameter.ReadOnly = true;
            // 
            // dgvcolumn_TrendParameterEnabled
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.NullValue = false;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvcolumn_TrendParameterEnabled.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvcolumn_TrendParameterEnabled.HeaderText = "ВКЛ";
            this.dgvcolumn_TrendParameterEnabled.Name = "dgvcolumn_TrendParameterEnabled";
            this.dgvcolumn_TrendParameterEnabled.Width = 60;
            // 
            // dgvcolumn_AxisYType
            // 
            this.dgvcolumn_AxisYType.HeaderText = "Ось Y";
            this.dgvcolumn_AxisYType.Name = "dgvcolumn_AxisYType";
            this.dgvcolumn_AxisYType.Text = "Левая";
            this.dgvcolumn_AxisYType.Width = 60;
            // 
            // dgvcolumn_SeriesView
            // 
            this.dgvcolumn_SeriesView.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dgvcolumn_SeriesView.HeaderText = "Вид";
            this.dgvcolumn_SeriesView.Name = "dgvcolumn_SeriesView";
            this.dgvcolumn_SeriesView.Text = "Настр.";
            this.dgvcolumn_SeriesView.UseColumnTextForButtonValue = true;
            this.dgvcolumn_SeriesView.Width = 60;
            // 
            // contextMenuStripL
            // 
            this.contextMenuStripL.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSelectAll,
            this.toolStripMenuItemDeselectAll});
            this.contextMenuStripL.Name = "contextMenuStripL";
            this.contextMenuStripL.Size = new System.Drawing.Size(146, 48);
            // 
            // toolStripMenuItemSelectAll
            // 
            this.toolStripMenuItemSelectAll.Name = "toolStripMenuItemSelectAll";
            this.toolStripMenuItemSelectAll.Size = new System.Drawing.Size(145, 22);
            this.toolStripMenuItemSelectAll.Text = "Выбрать все";
            this.toolStripMenuItemSelectAll.Click += new System.EventHandler(this.toolStripMenuItemSelectOrDeselectAll_Click);
            // 
            // toolStripMenuItemDeselectAll
            // 
            this.toolStripMenuItemDeselectAll.Name = "toolStripMenuItemDeselectAll";
            this.toolStripMenuItemDeselectAll.Size = new System.Drawing.Size(145, 22);
            this.toolStripMenuItemDeselectAll.Text = "Снять выбор";
            this.toolStripMenuItemDeselectAll.Click += new System.EventHandler(this.toolStripMenuItemSelectOrDeselectAll_Click);
            // 
            // buttonTimeWindow
            // 
            this.buttonTimeWindow.Location = new System.Drawing.Point(306, 1);
            this.buttonTimeWindow.Name = "buttonTimeWindow";
            this.buttonTimeWindow.Size = new System.Drawing.Size(199, 35);
            this.buttonTimeWindow.TabIndex = 5;
            this.buttonTimeWindow.Text = "Окно времени";
            this.toolTip1.SetToolTip(this.buttonTimeWindow, "Размер окна времени: ЧЧ:ММ");
            this.buttonTimeWindow.UseVisualStyleBackColor = true;
            this.buttonTimeWindow.Click += new System.EventHandler(this.buttonTimeWindow_Click);
            // 
            // tabControl4
            // 
            this.tabControl4.Controls.Add(this.tabPage_DataVars);
            this.tabControl4.Controls.Add(this.tabPage8);
            this.tabControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tabControl4.ImageList = this.imageList1;
            this.tabControl4.ItemSize = new System.Drawing.Size(87, 40);
            this.tabControl4.Location = new System.Drawing.Point(0, 0);
            this.tabControl4.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl4.Name = "tabControl4";
            this.tabControl4.SelectedIndex = 0;
            this.tabControl4.Size = new System.Drawing.Size(311, 464);
            this.tabControl4.TabIndex = 0;
            // 
            // tabPage_DataVars
            // 
            this.tabPage_DataVars.Controls.Add(this.splitContainerButtons);
            this.tabPage_DataVars.ImageKey = "gnome_utilities_system_monitor.png";
            this.tabPage_DataVars.Location = new System.Drawing.Point(4, 44);
            this.tabPage_DataVars.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage_DataVars.Name = "tabPage_DataVars";
            this.tabPage_DataVars.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage_DataVars.Size = new System.Drawing.Size(303, 416);
            this.tabPage_DataVars.TabIndex = 0;
            this.tabPage_DataVars.Text = "Переменные";
            this.tabPage_DataVars.UseVisualStyleBackColor = true;
            // 
            // splitContainerButtons
            // 
            this.splitContainerButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerButtons.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerButtons.IsSplitterFixed = true;
            this.splitContainerButtons.Location = new System.Drawing.Point(4, 4);
            this.splitContainerButtons.Name = "splitContainerButtons";
            this.splitContainerButtons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerButtons.Panel1
            // 
            this.splitContainerButtons.Panel1.Controls.Add(this.dataGridViewUseTrendsParams);
            // 
            // splitContainerButtons.Panel2
            // 
            this.splitContainerButtons.Panel2.Controls.Add(this.radioButton_StartTrend);
            this.splitContainerButtons.Panel2.Controls.Add(this.label1);
            this.splitContainerButtons.Panel2.Controls.Add(this.radioButton_StopTrend);
            this.splitContainerButtons.Panel2.Controls.Add(this.buttonClearChart);
            this.splitContainerButtons.Panel2.Controls.Add(this.numericUpDownPeriod2);
            this.splitContainerButtons.Size = new System.Drawing.Size(295, 408);
            this.splitContainerButtons.SplitterDistance = 291;
            this.splitContainerButtons.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 88);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(171, 17);
            this.label1.TabIndex = 7;
            this.label1.Text = "Период обновления, сек";
            // 
            // numericUpDownPeriod2
            // 
            this.numericUpDownPeriod2.DecimalPlaces = 2;
            this.numericUpDownPeriod2.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownPeriod2.Location = new System.Drawing.Point(217, 86);
            this.numericUpDownPeriod2.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDownPeriod2.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDownPeriod2.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            131072});
            this.numericUpDownPeriod2.Name = "numericUpDownPeriod2";
            this.numericUpDownPeriod2.Size = new System.Drawing.Size(60, 23);
            this.numericUpDownPeriod2.TabIndex = 8;
            this.numericUpDownPeriod2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownPeriod2.Value = new decimal(new int[] {
            100,
            0,
            0,
            131072});
            this.numericUpDownPeriod2.ValueChanged += new System.EventHandler(this.numericUpDownPeriod_ValueChanged);
            // 
            // tabPage8
            // 
            this.tabPage8.Controls.Add(this.tableLayoutPanel2);
            this.tabPage8.Location = new System.Drawing.Point(4, 44);
            this.tabPage8.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage8.Name = "tabPage8";
            this.tabPage8.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage8.Size = new System.Drawing.Size(303, 416);
            this.tabPage8.TabIndex = 1;
            this.tabPage8.Text = "Курсоры";
            this.tabPage8.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(4, 4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(295, 408);
            this.tableLayoutPanel2.TabIndex = 11;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dgv_CursorPosition_1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(289, 198);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Курсор";
            // 
            // dgv_CursorPosition_1
            // 
            this.dgv_CursorPosition_1.AllowUserToAddRows = false;
            this.dgv_CursorPosition_1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_CursorPosition_1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgv_CursorPosition_1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_CursorPosition_1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Coordinate,
            this.col_Value});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgv_CursorPosition_1.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgv_CursorPosition_1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_CursorPosition_1.Location = new System.Drawing.Point(3, 19);
            this.dgv_CursorPosition_1.Name = "dgv_CursorPosition_1";
            this.dgv_CursorPosition_1.RowHeadersVisible = false;
            this.dgv_CursorPosition_1.Size = new System.Drawing.Size(283, 176);
            this.dgv_CursorPosition_1.TabIndex = 2;
            // 
            // col_Coordinate
            // 
            this.col_Coordinate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.col_Coordinate.HeaderText = "Координата";
            this.col_Coordinate.Name = "col_Coordinate";
            // 
            // col_Value
            // 
            this.col_Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.col_Value.HeaderText = "Значение";
            this.col_Value.Name = "col_Value";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "gnome_utilities_system_monitor.png");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.splitContainerTrends, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(950, 514);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // splitContainerTrends
            // 
            this.splitContainerTrends.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerTrends.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerTrends.Location = new System.Drawing.Point(3, 3);
            this.splitContainerTrends.Name = "splitContainerTrends";
            // 
            // splitContainerTrends.Panel1
            // 
            this.splitContainerTrends.Panel1.Controls.Add(this.tabControl4);
            // 
            // splitContainerTrends.Panel2
            // 
            this.splitContainerTrends.Panel2.Controls.Add(this.tlp_ChartAndAxisSelector);
            this.splitContainerTrends.Size = new System.Drawing.Size(944, 464);
            this.splitContainerTrends.SplitterDistance = 311;
            this.splitContainerTrends.TabIndex = 6;
            // 
            // tlp_ChartAndAxisSelector
            // 
            this.tlp_ChartAndAxisSelector.ColumnCount = 1;
            this.tlp_ChartAndAxisSelector.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_ChartAndAxisSelector.Controls.Add(this.chart_Trends, 0, 1);
            this.tlp_ChartAndAxisSelector.Controls.Add(this.groupBox2, 0, 0);
            this.tlp_ChartAndAxisSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_ChartAndAxisSelector.Location = new System.Drawing.Point(0, 0);
            this.tlp_ChartAndAxisSelector.Name = "tlp_ChartAndAxisSelector";
            this.tlp_ChartAndAxisSelector.RowCount = 2;
            this.tlp_ChartAndAxisSelector.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tlp_ChartAndAxisSelector.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_ChartAndAxisSelector.Size = new System.Drawing.Size(629, 464);
            this.tlp_ChartAndAxisSelector.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.tableLayoutPanel3);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(623, 54);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Выбор оси ординат";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.rdbtn_SelectLeftAxisY, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.rdbtn_SelectRightAxisY, 1, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 19);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(617, 32);
            this.tableLayoutPanel3.TabIndex = 2;
            // 
            // rdbtn_SelectLeftAxisY
            // 
            this.rdbtn_SelectLeftAxisY.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtn_SelectLeftAxisY.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbtn_SelectLeftAxisY.Checked = true;
            this.rdbtn_SelectLeftAxisY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rdbtn_SelectLeftAxisY.Location = new System.Drawing.Point(3, 3);
            this.rdbtn_SelectLeftAxisY.Name = "rdbtn_SelectLeftAxisY";
            this.rdbtn_SelectLeftAxisY.Size = new System.Drawing.Size(302, 26);
            this.rdbtn_SelectLeftAxisY.TabIndex = 0;
            this.rdbtn_SelectLeftAxisY.TabStop = true;
            this.rdbtn_SelectLeftAxisY.Text = "Левая ось";
            this.rdbtn_SelectLeftAxisY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbtn_SelectLeftAxisY.UseVisualStyleBackColor = true;
            this.rdbtn_SelectLeftAxisY.CheckedChanged += new System.EventHandler(this.rdbtn_SelectLeftAxisY_CheckedChanged);
            // 
            // rdbtn_SelectRightAxisY
            // 
            this.rdbtn_SelectRightAxisY.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtn_SelectRightAxisY.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbtn_SelectRightAxisY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rdbtn_SelectRightAxisY.Location = new System.Drawing.Point(311, 3);
            this.rdbtn_SelectRightAxisY.Name = "rdbtn_SelectRightAxisY";
            this.rdbtn_SelectRightAxisY.Size = new System.Drawing.Size(303, 26);
            this.rdbtn_SelectRightAxisY.TabIndex = 1;
            this.rdbtn_SelectRightAxisY.Text = "Правая ось";
            this.rdbtn_SelectRightAxisY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbtn_SelectRightAxisY.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.buttonTimeWindow);
            this.panel1.Controls.Add(this.checkBoxShowLegends);
            this.panel1.Controls.Add(this.checkBox_AutoShow);
            this.panel1.Controls.Add(this.checkBox_ShowParams);
            this.panel1.Controls.Add(this.dateTimePicker1);
            this.panel1.Location = new System.Drawing.Point(3, 473);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(944, 38);
            this.panel1.TabIndex = 1;
            // 
            // checkBoxShowLegends
            // 
            this.checkBoxShowLegends.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.checkBoxShowLegends.FlatAppearance.BorderSize = 2;
            this.checkBoxShowLegends.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.checkBoxShowLegends.Location = new System.Drawing.Point(660, 2);
            this.checkBoxShowLegends.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxShowLegends.Name = "checkBoxShowLegends";
            this.checkBoxShowLegends.Size = new System.Drawing.Size(85, 35);
            this.checkBoxShowLegends.TabIndex = 2;
            this.checkBoxShowLegends.Text = "Легенда";
            this.checkBoxShowLegends.UseVisualStyleBackColor = true;
            this.checkBoxShowLegends.CheckedChanged += new System.EventHandler(this.checkBoxShowLegends_CheckedChanged);
            // 
            // checkBox_AutoShow
            // 
            this.checkBox_AutoShow.AutoSize = true;
            this.checkBox_AutoShow.Checked = true;
            this.checkBox_AutoShow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_AutoShow.Location = new System.Drawing.Point(531, 9);
            this.checkBox_AutoShow.Name = "checkBox_AutoShow";
            this.checkBox_AutoShow.Size = new System.Drawing.Size(122, 21);
            this.checkBox_AutoShow.TabIndex = 4;
            this.checkBox_AutoShow.Text = "Автослежение";
            this.checkBox_AutoShow.UseVisualStyleBackColor = true;
            this.checkBox_AutoShow.CheckedChanged += new System.EventHandler(this.checkBox_AutoShow_CheckedChanged);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            this.dateTimePicker1.Enabled = false;
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new System.Drawing.Point(3, 7);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(150, 23);
            this.dateTimePicker1.TabIndex = 2;
            this.dateTimePicker1.Value = new System.DateTime(2015, 1, 19, 18, 13, 0, 0);
            this.dateTimePicker1.Visible = false;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // saveFileDialog_Chart
            // 
            this.saveFileDialog_Chart.Filter = "Текст в кодировке UTF16 |*.u16txt|Текст в кодировке ANSI |*.txt|График (PNG)|*." +
    "png";
            this.saveFileDialog_Chart.FilterIndex = 2;
            this.saveFileDialog_Chart.SupportMultiDottedExtensions = true;
            // 
            // UserControl_Trends_New
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserControl_Trends_New";
            this.Size = new System.Drawing.Size(950, 514);
            this.Load += new System.EventHandler(this.UserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart_Trends)).EndInit();
            this.contextMenuStrip_Chart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUseTrendsParams)).EndInit();
            this.contextMenuStripL.ResumeLayout(false);
            this.tabControl4.ResumeLayout(false);
            this.tabPage_DataVars.ResumeLayout(false);
            this.splitContainerButtons.Panel1.ResumeLayout(false);
            this.splitContainerButtons.Panel2.ResumeLayout(false);
            this.splitContainerButtons.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerButtons)).EndInit();
            this.splitContainerButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPeriod2)).EndInit();
            this.tabPage8.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_CursorPosition_1)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.splitContainerTrends.Panel1.ResumeLayout(false);
            this.splitContainerTrends.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerTrends)).EndInit();
            this.splitContainerTrends.ResumeLayout(false);
            this.tlp_ChartAndAxisSelector.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSelectAll;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDeselectAll;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripL;
        private System.Windows.Forms.NumericUpDown numericUpDownPeriod2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox_ShowParams;
        private System.Windows.Forms.RadioButton radioButton_StopTrend;
        private System.Windows.Forms.RadioButton radioButton_StartTrend;
        private System.Windows.Forms.Button buttonClearChart;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_Trends;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Chart;
        private System.Windows.Forms.SaveFileDialog saveFileDialog_Chart;
        private System.Windows.Forms.ToolStripMenuItem сохранитьВФайлToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBoxShowLegends;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_TypePoints;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_TypeLineStep;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_TypeLine;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_TypeSpline;
        private System.Windows.Forms.TabControl tabControl4;
        private System.Windows.Forms.TabPage tabPage_DataVars;
        private System.Windows.Forms.DataGridView dataGridViewUseTrendsParams;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.CheckBox checkBox_AutoShow;
        private System.Windows.Forms.SplitContainer splitContainerTrends;
        private System.Windows.Forms.SplitContainer splitContainerButtons;
        private System.Windows.Forms.Button buttonTimeWindow;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dgv_CursorPosition_1;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Coordinate;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Value;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvcolumn_TrendParameter;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dgvcolumn_TrendParameterEnabled;
        private System.Windows.Forms.DataGridViewButtonColumn dgvcolumn_AxisYType;
        private System.Windows.Forms.DataGridViewButtonColumn dgvcolumn_SeriesView;
        private System.Windows.Forms.TableLayoutPanel tlp_ChartAndAxisSelector;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.RadioButton rdbtn_SelectLeftAxisY;
        private System.Windows.Forms.RadioButton rdbtn_SelectRightAxisY;
        
    }

}
