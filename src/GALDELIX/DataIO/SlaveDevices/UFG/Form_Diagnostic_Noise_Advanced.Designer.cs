using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class Form_Diagnostic_Noise_Advanced
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.tabControl1 = new TabControl();
            this.tabPage_Summary = new TabPage();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.tabPage_FlowSpeed = new TabPage();
            this.tabPage_ReservedTab = new TabPage();
            this.tabPage_Oscillogramms = new TabPage();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.groupBox6 = new GroupBox();
            this.button_Start = new Button();
            this.button_Cancel = new Button();
            this.checkBox_EnableOscills = new CheckBox();
            this.label1 = new Label();
            this.numericUpDown_AnalyzTime = new NumericUpDown();
            this.label14 = new Label();
            this.numericUpDown_SSTest_Warning = new NumericUpDown();
            this.label15 = new Label();
            this.numericUpDown_SSTest_Alarm = new NumericUpDown();
            this.checkBox1 = new CheckBox();
            this.numericUpDown_Vs = new NumericUpDown();
            this.groupBox7 = new GroupBox();
            this.radioButton_Reference = new RadioButton();
            this.radioButton_Current = new RadioButton();
            this.button_Path = new Button();
            this.button_SaveSession = new Button();
            this.button_Extended = new Button();
            this.groupBox2 = new GroupBox();
            this.label6 = new Label();
            this.label_SSCalcTest = new Label();
            this.label9 = new Label();
            this.label8 = new Label();
            this.label13 = new Label();
            this.label12 = new Label();
            this.label11 = new Label();
            this.label10 = new Label();
            this.label7 = new Label();
            this.label_AlarmFlags = new Label();
            this.dataGridView_Results = new DataGridView();
            this.Column_RayN = new DataGridViewTextBoxColumn();
            this.Column_SSTest = new DataGridViewTextBoxColumn();
            this.Column_SNRTest = new DataGridViewTextBoxColumn();
            this.Column_AGCTest = new DataGridViewTextBoxColumn();
            this.dataGridView1 = new DataGridView();
            this.ColumnVariableName = new DataGridViewTextBoxColumn();
            this.ColumnVariableMeasUnit = new DataGridViewTextBoxColumn();
            this.Column_DefaultValue = new DataGridViewTextBoxColumn();
            this.ColumnVariableValue = new DataGridViewTextBoxColumn();
            this.ColumnApplyChange = new DataGridViewButtonColumn();
            this.chart_SoundSpeeds = new Chart();
            this.chart_SnrAgc = new Chart();
            this.chart_FlowSpeeds = new Chart();
            this.chart_reserved = new Chart();
            this.chart_Oscill = new Chart();
            this.chart2 = new Chart();
            this.groupBox1 = new GroupBox();
            this.label2 = new Label();
            this.textBox1 = new TextBox();
            this.label3 = new Label();
            this.textBox2 = new TextBox();
            this.groupBox3 = new GroupBox();
            this.label4 = new Label();
            this.textBox3 = new TextBox();
            this.label5 = new Label();
            this.textBox4 = new TextBox();
            this.groupBox4 = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.checkBox_Ray1 = new RadioButton();
            this.checkBox_Ray2 = new RadioButton();
            this.checkBox_Ray3 = new RadioButton();
            this.checkBox_Ray4 = new RadioButton();
            this.checkBox_Ray5 = new RadioButton();
            this.checkBox_Ray6 = new RadioButton();
            this.checkBox_Ray7 = new RadioButton();
            this.checkBox_Ray8 = new RadioButton();
            this.radioButton_Fwd = new RadioButton();
            this.radioButton_Bcw = new RadioButton();
            this.groupBox5 = new GroupBox();
            this.radioButtonCascade_Prev = new RadioButton();
            this.radioButtonCascade_Last = new RadioButton();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.показатьЛегендуToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.осьОрдинатМаксимумToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripTextBox1 = new ToolStripTextBox();
            this.ToolStripMenuItem_YMin = new ToolStripMenuItem();
            this.toolStripTextBox2 = new ToolStripTextBox();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStripTextBox3 = new ToolStripTextBox();
            this.toolStripMenuItem2 = new ToolStripMenuItem();
            this.toolStripTextBox4 = new ToolStripTextBox();
            this.timer_StatusText = new Timer(this.components);
            this.saveFileDialog_CreateDiagnostic = new SaveFileDialog();
            this.folderBrowserDialog_CreateDiagnostic = new FolderBrowserDialog();
            RadioButton[] rays = { this.checkBox_Ray1, this.checkBox_Ray2, this.checkBox_Ray3, this.checkBox_Ray4, this.checkBox_Ray5, this.checkBox_Ray6, this.checkBox_Ray7, this.checkBox_Ray8 };
            ((ISupportInitialize)(this.numericUpDown_AnalyzTime)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_SSTest_Warning)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_SSTest_Alarm)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_Vs)).BeginInit();
            ((ISupportInitialize)(this.dataGridView_Results)).BeginInit();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.chart_SoundSpeeds)).BeginInit();
            ((ISupportInitialize)(this.chart_SnrAgc)).BeginInit();
            ((ISupportInitialize)(this.chart_FlowSpeeds)).BeginInit();
            ((ISupportInitialize)(this.chart_reserved)).BeginInit();
            ((ISupportInitialize)(this.chart_Oscill)).BeginInit();
            ((ISupportInitialize)(this.chart2)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            //
            // statusStrip1
            //
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripStatusLabel1, this.toolStripProgressBar1 });
            this.statusStrip1.Name = "statusStrip1";
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new Size(200, 16);
            this.toolStripProgressBar1.Visible = false;
            //
            // contextMenuStrip1
            //
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.показатьЛегендуToolStripMenuItem, this.toolStripSeparator1,
                this.осьОрдинатМаксимумToolStripMenuItem, this.ToolStripMenuItem_YMin, this.toolStripSeparator2,
                this.toolStripMenuItem1, this.toolStripMenuItem2 });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
            this.contextMenuStrip1.Closed += new ToolStripDropDownClosedEventHandler(this.contextMenuStrip1_Closed);
            this.показатьЛегендуToolStripMenuItem.CheckOnClick = true;
            this.показатьЛегендуToolStripMenuItem.Name = "показатьЛегендуToolStripMenuItem";
            this.показатьЛегендуToolStripMenuItem.Text = "Показать легенду";
            this.показатьЛегендуToolStripMenuItem.CheckedChanged += new System.EventHandler(this.checkBox_ChartsSS_ShowLegend_CheckedChanged);
            this.осьОрдинатМаксимумToolStripMenuItem.DropDownItems.Add(this.toolStripTextBox1);
            this.осьОрдинатМаксимумToolStripMenuItem.Name = "осьОрдинатМаксимумToolStripMenuItem";
            this.осьОрдинатМаксимумToolStripMenuItem.Text = "Ось ординат: максимум";
            this.ToolStripMenuItem_YMin.DropDownItems.Add(this.toolStripTextBox2);
            this.ToolStripMenuItem_YMin.Name = "ToolStripMenuItem_YMin";
            this.ToolStripMenuItem_YMin.Text = "Ось ординат: минимум";
            this.toolStripMenuItem1.DropDownItems.Add(this.toolStripTextBox3);
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "Ось ординат 2: максимум";
            this.toolStripMenuItem2.DropDownItems.Add(this.toolStripTextBox4);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Text = "Ось ординат 2: минимум";
            //
            // Графики проверки: скорость звука, ОСШ и АРУ, скорость потока, процент ошибок (лучи 1..8)
            //
            S_InitChart(this.chart_SoundSpeeds, "chart_SoundSpeeds", this.contextMenuStrip1,
                new string[] { "ChartArea_SSCheck", "ChartArea_DeltaSS" }, new string[] { "dVзв (расч./изм.), %", "dVзв луча, %" });
            S_AddStripLines(this.chart_SoundSpeeds.ChartAreas["ChartArea_SSCheck"]);
            S_AddStripLines(this.chart_SoundSpeeds.ChartAreas["ChartArea_DeltaSS"]);
            Series seriesCheckSS = new Series("Series_CheckSS");
            seriesCheckSS.ChartArea = "ChartArea_SSCheck";
            seriesCheckSS.ChartType = SeriesChartType.FastLine;
            seriesCheckSS.Color = Color.Blue;
            seriesCheckSS.LegendText = "Расчётная/измеренная";
            this.chart_SoundSpeeds.Series.Add(seriesCheckSS);
            S_InitChart(this.chart_SnrAgc, "chart_SnrAgc", this.contextMenuStrip1,
                new string[] { "ChartArea_SNR", "ChartArea_AGC" }, new string[] { "Сигнал/шум, дБ", "АРУ, дБ" });
            S_InitChart(this.chart_FlowSpeeds, "chart_FlowSpeeds", this.contextMenuStrip1,
                new string[] { "ChartArea_FlowSpeed" }, new string[] { "Скорость потока, м/с" });
            S_InitChart(this.chart_reserved, "chart_reserved", this.contextMenuStrip1,
                new string[] { "ChartArea_Errors" }, new string[] { "Процент ошибок, %" });
            for (int i = 1; i <= 8; i++)
            {
                S_AddRaySeries(this.chart_SoundSpeeds, "Series" + i, "ChartArea_DeltaSS", i);
                S_AddRaySeries(this.chart_SnrAgc, "Series_SNR_" + i, "ChartArea_SNR", i);
                S_AddRaySeries(this.chart_SnrAgc, "Series_AGC_" + i, "ChartArea_AGC", i);
                S_AddRaySeries(this.chart_FlowSpeeds, "Series_RD_" + i, "ChartArea_FlowSpeed", i);
                S_AddRaySeries(this.chart_reserved, "Series_RU_" + i, "ChartArea_Errors", i);
            }
            //
            // chart_Oscill: осциллограмма луча; две полосы оси Y - идеальная амплитуда (+/-)
            //
            S_InitChart(this.chart_Oscill, "chart_Oscill", null, new string[] { "ChartArea1" }, new string[] { "Амплитуда" });
            this.chart_Oscill.ChartAreas[0].AxisX.Title = "Время, мкс";
            for (int i = 0; i < 2; i++)
            {
                StripLine sl = new StripLine();
                sl.BackColor = Color.SpringGreen;
                sl.StripWidth = 0;
                this.chart_Oscill.ChartAreas[0].AxisY.StripLines.Add(sl);
            }
            Series seriesOscill = new Series("Series_Oscill");
            seriesOscill.ChartArea = "ChartArea1";
            seriesOscill.ChartType = SeriesChartType.FastLine;
            seriesOscill.Color = Color.Black;
            this.chart_Oscill.Series.Add(seriesOscill);
            this.chart_Oscill.CursorPositionChanged += new System.EventHandler<CursorEventArgs>(this.chart_Oscill_CursorPositionChanged);
            S_InitChart(this.chart2, "chart2", null, new string[] { "ChartArea1" }, new string[] { "" });
            this.chart2.CursorPositionChanged += new System.EventHandler<CursorEventArgs>(this.chart_Oscill_CursorPositionChanged);
            //
            // groupBox6: запуск сбора данных и условия проверки
            //
            this.groupBox6.Controls.AddRange(new Control[] { this.button_Start, this.button_Cancel, this.checkBox_EnableOscills,
                this.label1, this.numericUpDown_AnalyzTime, this.label14, this.numericUpDown_SSTest_Warning,
                this.label15, this.numericUpDown_SSTest_Alarm, this.checkBox1, this.numericUpDown_Vs });
            this.groupBox6.Dock = DockStyle.Top;
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new Size(380, 200);
            this.groupBox6.Text = "Сбор данных";
            this.button_Start.Location = new Point(10, 20);
            this.button_Start.Name = "button_Start";
            this.button_Start.Size = new Size(170, 28);
            this.button_Start.Text = "Старт";
            this.button_Start.Click += new System.EventHandler(this.button_Start_Click);
            this.button_Cancel.Enabled = false;
            this.button_Cancel.Location = new Point(195, 20);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(170, 28);
            this.button_Cancel.Text = "Отмена";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            this.checkBox_EnableOscills.AutoSize = true;
            this.checkBox_EnableOscills.Location = new Point(10, 56);
            this.checkBox_EnableOscills.Name = "checkBox_EnableOscills";
            this.checkBox_EnableOscills.Text = "Считывать осциллограммы лучей";
            this.checkBox_EnableOscills.CheckedChanged += new System.EventHandler(this.checkBox_EnableOscills_CheckedChanged);
            S_PlaceLabeled(this.label1, "Время анализа, мин:", this.numericUpDown_AnalyzTime, 82);
            this.numericUpDown_AnalyzTime.Minimum = 1;
            this.numericUpDown_AnalyzTime.Maximum = 60;
            this.numericUpDown_AnalyzTime.Value = 2;
            S_PlaceLabeled(this.label14, "Предупреждение по Vзв, %:", this.numericUpDown_SSTest_Warning, 108);
            S_PlaceLabeled(this.label15, "Тревога по Vзв, %:", this.numericUpDown_SSTest_Alarm, 134);
            this.numericUpDown_SSTest_Warning.DecimalPlaces = 1;
            this.numericUpDown_SSTest_Warning.Increment = 0.1M;
            this.numericUpDown_SSTest_Warning.Maximum = 50;
            this.numericUpDown_SSTest_Warning.Value = 5;
            this.numericUpDown_SSTest_Alarm.DecimalPlaces = 1;
            this.numericUpDown_SSTest_Alarm.Increment = 0.1M;
            this.numericUpDown_SSTest_Alarm.Maximum = 50;
            this.numericUpDown_SSTest_Alarm.Value = 10;
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(10, 164);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Text = "Vзв задана, м/с (состав газа не читать):";
            this.numericUpDown_Vs.DecimalPlaces = 2;
            this.numericUpDown_Vs.Location = new Point(285, 162);
            this.numericUpDown_Vs.Maximum = 2000;
            this.numericUpDown_Vs.Name = "numericUpDown_Vs";
            this.numericUpDown_Vs.Size = new Size(80, 20);
            //
            // groupBox7: файл расширенной диагностики
            //
            this.groupBox7.Controls.AddRange(new Control[] { this.radioButton_Reference, this.radioButton_Current, this.button_Path, this.button_SaveSession, this.button_Extended });
            this.groupBox7.Dock = DockStyle.Top;
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new Size(380, 110);
            this.groupBox7.Text = "Файл диагностики";
            this.radioButton_Reference.AutoSize = true;
            this.radioButton_Reference.Location = new Point(10, 20);
            this.radioButton_Reference.Name = "radioButton_Reference";
            this.radioButton_Reference.Text = "Эталонная";
            this.radioButton_Current.AutoSize = true;
            this.radioButton_Current.Checked = true;
            this.radioButton_Current.Location = new Point(140, 20);
            this.radioButton_Current.Name = "radioButton_Current";
            this.radioButton_Current.Text = "Текущая";
            this.button_Path.Location = new Point(10, 44);
            this.button_Path.Name = "button_Path";
            this.button_Path.Size = new Size(170, 28);
            this.button_Path.Text = "Папка...";
            this.button_Path.Click += new System.EventHandler(this.button_Path_Click);
            this.button_SaveSession.Enabled = false;
            this.button_SaveSession.Location = new Point(195, 44);
            this.button_SaveSession.Name = "button_SaveSession";
            this.button_SaveSession.Size = new Size(170, 28);
            this.button_SaveSession.Text = "Сохранить";
            this.button_SaveSession.Click += new System.EventHandler(this.button_SaveSession_Click);
            this.button_Extended.Location = new Point(10, 76);
            this.button_Extended.Name = "button_Extended";
            this.button_Extended.Size = new Size(355, 28);
            this.button_Extended.Text = "Сравнительная диагностика...";
            this.button_Extended.Click += new System.EventHandler(this.button1_Click_1);
            //
            // groupBox2: итоги проверки
            //
            this.groupBox2.Controls.AddRange(new Control[] { this.label6, this.label_SSCalcTest, this.label9, this.label8,
                this.label13, this.label12, this.label11, this.label10, this.label7, this.label_AlarmFlags });
            this.groupBox2.Dock = DockStyle.Top;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(380, 160);
            this.groupBox2.Text = "Результаты проверки";
            S_PlaceResult(this.label6, "Vзв расчётная/измеренная:", this.label_SSCalcTest, 20);
            S_PlaceResult(this.label9, "Vзв по лучам:", this.label8, 46);
            S_PlaceResult(this.label13, "Сигнал/шум:", this.label12, 72);
            S_PlaceResult(this.label11, "АРУ:", this.label10, 98);
            S_PlaceResult(this.label7, "Флаги тревог:", this.label_AlarmFlags, 124);
            this.label_AlarmFlags.Cursor = Cursors.Hand;
            this.label_AlarmFlags.Click += new System.EventHandler(this.label_AlarmFlags_Click);
            //
            // panel1
            //
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox7);
            this.panel1.Controls.Add(this.groupBox6);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            //
            // dataGridView_Results: итоги по лучам
            //
            this.dataGridView_Results.AllowUserToAddRows = false;
            this.dataGridView_Results.AllowUserToDeleteRows = false;
            this.dataGridView_Results.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_Results.Columns.AddRange(new DataGridViewColumn[] { this.Column_RayN, this.Column_SSTest, this.Column_SNRTest, this.Column_AGCTest });
            this.dataGridView_Results.Dock = DockStyle.Fill;
            this.dataGridView_Results.Name = "dataGridView_Results";
            this.dataGridView_Results.ReadOnly = true;
            this.dataGridView_Results.RowHeadersVisible = false;
            this.Column_RayN.HeaderText = "Луч";
            this.Column_RayN.Name = "Column_RayN";
            this.Column_SSTest.HeaderText = "dVзв луча, %";
            this.Column_SSTest.Name = "Column_SSTest";
            this.Column_SNRTest.HeaderText = "Сигнал/шум, дБ";
            this.Column_SNRTest.Name = "Column_SNRTest";
            this.Column_AGCTest.HeaderText = "АРУ, дБ";
            this.Column_AGCTest.Name = "Column_AGCTest";
            //
            // dataGridView1: параметры ИСП (значение по умолчанию - считанное; запись - кнопкой)
            //
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.ColumnVariableName, this.ColumnVariableMeasUnit, this.Column_DefaultValue, this.ColumnVariableValue, this.ColumnApplyChange });
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.ColumnVariableName.FillWeight = 200;
            this.ColumnVariableName.HeaderText = "Параметр";
            this.ColumnVariableName.Name = "ColumnVariableName";
            this.ColumnVariableName.ReadOnly = true;
            this.ColumnVariableMeasUnit.HeaderText = "Ед. изм.";
            this.ColumnVariableMeasUnit.Name = "ColumnVariableMeasUnit";
            this.ColumnVariableMeasUnit.ReadOnly = true;
            this.Column_DefaultValue.HeaderText = "Считано";
            this.Column_DefaultValue.Name = "Column_DefaultValue";
            this.Column_DefaultValue.ReadOnly = true;
            this.ColumnVariableValue.HeaderText = "Новое значение";
            this.ColumnVariableValue.Name = "ColumnVariableValue";
            this.ColumnApplyChange.HeaderText = "";
            this.ColumnApplyChange.Name = "ColumnApplyChange";
            this.ColumnApplyChange.Text = "Записать";
            this.ColumnApplyChange.UseColumnTextForButtonValue = true;
            //
            // tableLayoutPanel2
            //
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.dataGridView_Results, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.dataGridView1, 0, 1);
            this.tableLayoutPanel2.Dock = DockStyle.Fill;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 35F));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 65F));
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 400F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            //
            // Панель осциллограмм: лучи, направление, каскад, курсоры
            //
            this.groupBox1.Controls.AddRange(new Control[] { this.label2, this.textBox1, this.label3, this.textBox2 });
            this.groupBox1.Location = new Point(6, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(150, 75);
            this.groupBox1.Text = "Курсор";
            S_PlaceCursorBox(this.label2, "t, мкс", this.textBox1, 20);
            S_PlaceCursorBox(this.label3, "A", this.textBox2, 46);
            this.groupBox3.Controls.AddRange(new Control[] { this.label4, this.textBox3, this.label5, this.textBox4 });
            this.groupBox3.Location = new Point(6, 87);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(150, 75);
            this.groupBox3.Text = "Курсор 2";
            S_PlaceCursorBox(this.label4, "Y", this.textBox3, 20);
            S_PlaceCursorBox(this.label5, "X", this.textBox4, 46);
            this.flowLayoutPanel1.Controls.AddRange(rays);
            this.flowLayoutPanel1.Location = new Point(3, 16);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(144, 100);
            for (int i = 0; i < rays.Length; i++)
            {
                rays[i].AutoSize = true;
                rays[i].Enabled = false;
                rays[i].Name = "checkBox_Ray" + (i + 1);
                rays[i].Text = "Луч " + (i + 1);
                rays[i].CheckedChanged += new System.EventHandler(this.checkBox_RayX_CheckedChanged);
            }
            this.groupBox4.Controls.AddRange(new Control[] { this.flowLayoutPanel1, this.radioButton_Fwd, this.radioButton_Bcw });
            this.groupBox4.Location = new Point(6, 168);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(150, 170);
            this.groupBox4.Text = "Лучи";
            this.radioButton_Fwd.AutoSize = true;
            this.radioButton_Fwd.Checked = true;
            this.radioButton_Fwd.Location = new Point(10, 120);
            this.radioButton_Fwd.Name = "radioButton_Fwd";
            this.radioButton_Fwd.Text = "По потоку";
            this.radioButton_Fwd.CheckedChanged += new System.EventHandler(this.radioButton_Xxx_CheckedChanged);
            this.radioButton_Bcw.AutoSize = true;
            this.radioButton_Bcw.Location = new Point(10, 144);
            this.radioButton_Bcw.Name = "radioButton_Bcw";
            this.radioButton_Bcw.Text = "Против потока";
            this.radioButton_Bcw.CheckedChanged += new System.EventHandler(this.radioButton_Xxx_CheckedChanged);
            this.groupBox5.Controls.Add(this.radioButtonCascade_Prev);
            this.groupBox5.Controls.Add(this.radioButtonCascade_Last);
            this.groupBox5.Location = new Point(6, 344);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new Size(150, 70);
            this.groupBox5.Text = "Каскад";
            this.radioButtonCascade_Prev.AutoSize = true;
            this.radioButtonCascade_Prev.Checked = true;
            this.radioButtonCascade_Prev.Location = new Point(10, 20);
            this.radioButtonCascade_Prev.Name = "radioButtonCascade_Prev";
            this.radioButtonCascade_Prev.Text = "Предварительный";
            this.radioButtonCascade_Prev.CheckedChanged += new System.EventHandler(this.radioButtonCascade_Prev_CheckedChanged);
            this.radioButtonCascade_Last.AutoSize = true;
            this.radioButtonCascade_Last.Location = new Point(10, 44);
            this.radioButtonCascade_Last.Name = "radioButtonCascade_Last";
            this.radioButtonCascade_Last.Text = "Оконечный";
            this.chart_Oscill.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.chart_Oscill.Location = new Point(162, 6);
            this.chart_Oscill.Size = new Size(810, 330);
            this.chart2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.chart2.Location = new Point(162, 342);
            this.chart2.Size = new Size(810, 200);
            //
            // tabControl1
            //
            this.tabControl1.Controls.AddRange(new Control[] { this.tabPage_Summary, this.tabPage1, this.tabPage2, this.tabPage_FlowSpeed, this.tabPage_ReservedTab, this.tabPage_Oscillogramms });
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabPage_Summary.Controls.Add(this.tableLayoutPanel1);
            this.tabPage_Summary.Name = "tabPage_Summary";
            this.tabPage_Summary.Text = "Сводка";
            this.tabPage1.Controls.Add(this.chart_SoundSpeeds);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Text = "Скорость звука";
            this.tabPage2.Controls.Add(this.chart_SnrAgc);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Text = "Сигнал/шум, АРУ";
            this.tabPage_FlowSpeed.Controls.Add(this.chart_FlowSpeeds);
            this.tabPage_FlowSpeed.Name = "tabPage_FlowSpeed";
            this.tabPage_FlowSpeed.Text = "Скорость потока";
            this.tabPage_ReservedTab.Controls.Add(this.chart_reserved);
            this.tabPage_ReservedTab.Name = "tabPage_ReservedTab";
            this.tabPage_ReservedTab.Text = "Ошибки";
            this.tabPage_Oscillogramms.Controls.AddRange(new Control[] { this.groupBox1, this.groupBox3, this.groupBox4, this.groupBox5, this.chart_Oscill, this.chart2 });
            this.tabPage_Oscillogramms.Name = "tabPage_Oscillogramms";
            this.tabPage_Oscillogramms.Text = "Осциллограммы";
            //
            // timer_StatusText
            //
            this.timer_StatusText.Enabled = true;
            this.timer_StatusText.Interval = 500;
            this.timer_StatusText.Tick += new System.EventHandler(this.timer_StatusText_Tick);
            //
            // Form_Diagnostic_Noise_Advanced
            //
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(984, 601);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.MinimumSize = new Size(800, 500);
            this.Name = "Form_Diagnostic_Noise_Advanced";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Расширенная диагностика";
            this.FormClosing += new FormClosingEventHandler(this.Form_Diagnostic_Noise_Advanced_FormClosing);
            this.Load += new System.EventHandler(this.Form_Diagnostic_Noise_Load);
            ((ISupportInitialize)(this.numericUpDown_AnalyzTime)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_SSTest_Warning)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_SSTest_Alarm)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_Vs)).EndInit();
            ((ISupportInitialize)(this.dataGridView_Results)).EndInit();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.chart_SoundSpeeds)).EndInit();
            ((ISupportInitialize)(this.chart_SnrAgc)).EndInit();
            ((ISupportInitialize)(this.chart_FlowSpeeds)).EndInit();
            ((ISupportInitialize)(this.chart_reserved)).EndInit();
            ((ISupportInitialize)(this.chart_Oscill)).EndInit();
            ((ISupportInitialize)(this.chart2)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        static void S_InitChart(Chart chart, string name, ContextMenuStrip menu, string[] areas, string[] titlesY)
        {
            chart.Name = name;
            chart.Dock = DockStyle.Fill;
            chart.ContextMenuStrip = menu;
            for (int i = 0; i < areas.Length; i++)
            {
                ChartArea area = new ChartArea();
                area.Name = areas[i];
                area.AxisY.Title = titlesY[i];
                area.CursorX.IsUserEnabled = true;
                area.CursorY.IsUserEnabled = true;
                chart.ChartAreas.Add(area);
            }
            Legend legend = new Legend("Legend1");
            legend.Enabled = false;
            chart.Legends.Add(legend);
        }

        /// <summary>
        /// Полосы норма (0) и предупреждение (1, 2); ширины задаются при запуске проверки.
        /// </summary>
        static void S_AddStripLines(ChartArea area)
        {
            Color[] colors = { Color.SpringGreen, Color.FromArgb(255, 255, 128), Color.FromArgb(255, 255, 128) };
            for (int i = 0; i < colors.Length; i++)
            {
                StripLine sl = new StripLine();
                sl.BackColor = colors[i];
                sl.StripWidth = 0;
                area.AxisY.StripLines.Add(sl);
            }
        }

        static void S_AddRaySeries(Chart chart, string name, string area, int ray)
        {
            Series s = new Series(name);
            s.ChartArea = area;
            s.ChartType = SeriesChartType.FastLine;
            s.Legend = "Legend1";
            s.LegendText = "Луч " + ray;
            chart.Series.Add(s);
        }

        static void S_PlaceLabeled(Label label, string text, NumericUpDown upDown, int y)
        {
            label.AutoSize = true;
            label.Location = new Point(10, y + 2);
            label.Text = text;
            upDown.Location = new Point(285, y);
            upDown.Size = new Size(80, 20);
        }

        static void S_PlaceResult(Label caption, string text, Label result, int y)
        {
            caption.AutoSize = true;
            caption.Location = new Point(10, y + 4);
            caption.Text = text;
            result.BackColor = SystemColors.ControlDark;
            result.Location = new Point(195, y);
            result.Size = new Size(170, 22);
            result.Text = "-";
            result.TextAlign = ContentAlignment.MiddleCenter;
        }

        static void S_PlaceCursorBox(Label label, string text, TextBox textBox, int y)
        {
            label.AutoSize = true;
            label.Location = new Point(8, y + 3);
            label.Text = text;
            textBox.Location = new Point(50, y);
            textBox.ReadOnly = true;
            textBox.Size = new Size(90, 20);
        }
    }
}
