using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace GALDELIX.Forms.Devices.UFG
{
    public partial class Diag_Std
    {
        private void InitializeComponent()
        {
            components = new Container();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            tableLayoutPanel_Main = new TableLayoutPanel();
            tableLayoutPanel6 = new TableLayoutPanel();
            tableLayoutPanel5 = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            tableLayoutPanel4 = new TableLayoutPanel();
            groupBox_DiagData = new GroupBox();
            buttonOpen = new Button();
            buttonClose = new Button();
            groupBox_Print = new GroupBox();
            button_Print = new Button();
            groupBox_Class = new GroupBox();
            groupBox_NS = new GroupBox();
            groupBox_SetPoint = new GroupBox();
            tabControl_SetPoint = new TabControl();
            Column1 = new DataGridViewTextBoxColumn();
            Column5 = new DataGridViewTextBoxColumn();
            Column6 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            Column3 = new DataGridViewTextBoxColumn();
            Column4 = new DataGridViewTextBoxColumn();
            dataGridView_DiagData = new DataGridView();
            dataGridView_Class = new DataGridView();
            dataGridView_NS = new DataGridView();
            dataGridView_SetPoint_All = new DataGridView();
            dataGridView_SetPoint_Symmetry = new DataGridView();
            dataGridView_SetPoint_Profile = new DataGridView();
            dataGridView_SetPoint_Turbulence = new DataGridView();
            dataGridView_SetPoint_Sound = new DataGridView();
            dataGridView_SetPoint_Gas = new DataGridView();
            dataGridView_SetPoint_Voltage = new DataGridView();
            dataGridView_SetPoint_Battary = new DataGridView();
            dataGridView_SetPoint_SignalNoise = new DataGridView();
            dataGridView_SetPoint_Temperature = new DataGridView();
            tabPage_All = new TabPage();
            tabPage_Symmetry = new TabPage();
            tabPage_Profile = new TabPage();
            tabPage_Turbulence = new TabPage();
            tabPage_Sound = new TabPage();
            tabPage_Speed = new TabPage();
            tabPage_Voltage = new TabPage();
            tabPage_Battary = new TabPage();
            tabPage_SignalNoise = new TabPage();
            tabPage_Temperature = new TabPage();
            groupBox_Chart1 = new GroupBox();
            chart1 = new Chart();
            groupBox_Chart2 = new GroupBox();
            chart2 = new Chart();
            groupBox_Chart3 = new GroupBox();
            chart3 = new Chart();
            groupBox_Chart4 = new GroupBox();
            chart4 = new Chart();
            groupBox_Chart5 = new GroupBox();
            chart5 = new Chart();
            ((ISupportInitialize)dataGridView_DiagData).BeginInit();
            ((ISupportInitialize)dataGridView_Class).BeginInit();
            ((ISupportInitialize)dataGridView_NS).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_All).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Symmetry).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Profile).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Turbulence).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Sound).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Gas).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Voltage).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Battary).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_SignalNoise).BeginInit();
            ((ISupportInitialize)dataGridView_SetPoint_Temperature).BeginInit();
            ((ISupportInitialize)chart1).BeginInit();
            ((ISupportInitialize)chart2).BeginInit();
            ((ISupportInitialize)chart3).BeginInit();
            ((ISupportInitialize)chart4).BeginInit();
            ((ISupportInitialize)chart5).BeginInit();
            SuspendLayout();
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1 });
            statusStrip1.Name = "statusStrip1";
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Text = "F1 - справка";
            // 
            // dataGridView_DiagData
            // 
            dataGridView_DiagData.AllowUserToAddRows = false;
            dataGridView_DiagData.AllowUserToDeleteRows = false;
            dataGridView_DiagData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_DiagData.BackgroundColor = SystemColors.Window;
            dataGridView_DiagData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_DiagData.Dock = DockStyle.Fill;
            dataGridView_DiagData.Name = "dataGridView_DiagData";
            dataGridView_DiagData.ReadOnly = true;
            dataGridView_DiagData.RowHeadersVisible = false;
            dataGridView_DiagData.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_Class
            // 
            dataGridView_Class.AllowUserToAddRows = false;
            dataGridView_Class.AllowUserToDeleteRows = false;
            dataGridView_Class.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_Class.BackgroundColor = SystemColors.Window;
            dataGridView_Class.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_Class.Dock = DockStyle.Fill;
            dataGridView_Class.Name = "dataGridView_Class";
            dataGridView_Class.ReadOnly = true;
            dataGridView_Class.RowHeadersVisible = false;
            dataGridView_Class.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_NS
            // 
            dataGridView_NS.AllowUserToAddRows = false;
            dataGridView_NS.AllowUserToDeleteRows = false;
            dataGridView_NS.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_NS.BackgroundColor = SystemColors.Window;
            dataGridView_NS.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_NS.Dock = DockStyle.Fill;
            dataGridView_NS.Name = "dataGridView_NS";
            dataGridView_NS.ReadOnly = true;
            dataGridView_NS.RowHeadersVisible = false;
            dataGridView_NS.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_All
            // 
            dataGridView_SetPoint_All.AllowUserToAddRows = false;
            dataGridView_SetPoint_All.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_All.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_All.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_All.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_All.Dock = DockStyle.Fill;
            dataGridView_SetPoint_All.Name = "dataGridView_SetPoint_All";
            dataGridView_SetPoint_All.ReadOnly = true;
            dataGridView_SetPoint_All.RowHeadersVisible = false;
            dataGridView_SetPoint_All.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Symmetry
            // 
            dataGridView_SetPoint_Symmetry.AllowUserToAddRows = false;
            dataGridView_SetPoint_Symmetry.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Symmetry.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Symmetry.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Symmetry.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Symmetry.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Symmetry.Name = "dataGridView_SetPoint_Symmetry";
            dataGridView_SetPoint_Symmetry.ReadOnly = true;
            dataGridView_SetPoint_Symmetry.RowHeadersVisible = false;
            dataGridView_SetPoint_Symmetry.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Profile
            // 
            dataGridView_SetPoint_Profile.AllowUserToAddRows = false;
            dataGridView_SetPoint_Profile.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Profile.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Profile.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Profile.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Profile.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Profile.Name = "dataGridView_SetPoint_Profile";
            dataGridView_SetPoint_Profile.ReadOnly = true;
            dataGridView_SetPoint_Profile.RowHeadersVisible = false;
            dataGridView_SetPoint_Profile.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Turbulence
            // 
            dataGridView_SetPoint_Turbulence.AllowUserToAddRows = false;
            dataGridView_SetPoint_Turbulence.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Turbulence.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Turbulence.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Turbulence.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Turbulence.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Turbulence.Name = "dataGridView_SetPoint_Turbulence";
            dataGridView_SetPoint_Turbulence.ReadOnly = true;
            dataGridView_SetPoint_Turbulence.RowHeadersVisible = false;
            dataGridView_SetPoint_Turbulence.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Sound
            // 
            dataGridView_SetPoint_Sound.AllowUserToAddRows = false;
            dataGridView_SetPoint_Sound.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Sound.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Sound.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Sound.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Sound.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Sound.Name = "dataGridView_SetPoint_Sound";
            dataGridView_SetPoint_Sound.ReadOnly = true;
            dataGridView_SetPoint_Sound.RowHeadersVisible = false;
            dataGridView_SetPoint_Sound.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Gas
            // 
            dataGridView_SetPoint_Gas.AllowUserToAddRows = false;
            dataGridView_SetPoint_Gas.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Gas.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Gas.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Gas.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Gas.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Gas.Name = "dataGridView_SetPoint_Gas";
            dataGridView_SetPoint_Gas.ReadOnly = true;
            dataGridView_SetPoint_Gas.RowHeadersVisible = false;
            dataGridView_SetPoint_Gas.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Voltage
            // 
            dataGridView_SetPoint_Voltage.AllowUserToAddRows = false;
            dataGridView_SetPoint_Voltage.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Voltage.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Voltage.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Voltage.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Voltage.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Voltage.Name = "dataGridView_SetPoint_Voltage";
            dataGridView_SetPoint_Voltage.ReadOnly = true;
            dataGridView_SetPoint_Voltage.RowHeadersVisible = false;
            dataGridView_SetPoint_Voltage.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Battary
            // 
            dataGridView_SetPoint_Battary.AllowUserToAddRows = false;
            dataGridView_SetPoint_Battary.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Battary.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Battary.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Battary.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Battary.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Battary.Name = "dataGridView_SetPoint_Battary";
            dataGridView_SetPoint_Battary.ReadOnly = true;
            dataGridView_SetPoint_Battary.RowHeadersVisible = false;
            dataGridView_SetPoint_Battary.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_SignalNoise
            // 
            dataGridView_SetPoint_SignalNoise.AllowUserToAddRows = false;
            dataGridView_SetPoint_SignalNoise.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_SignalNoise.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_SignalNoise.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_SignalNoise.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_SignalNoise.Dock = DockStyle.Fill;
            dataGridView_SetPoint_SignalNoise.Name = "dataGridView_SetPoint_SignalNoise";
            dataGridView_SetPoint_SignalNoise.ReadOnly = true;
            dataGridView_SetPoint_SignalNoise.RowHeadersVisible = false;
            dataGridView_SetPoint_SignalNoise.SelectionChanged += dataGridView_SelectionChanged;
            // 
            // dataGridView_SetPoint_Temperature
            // 
            dataGridView_SetPoint_Temperature.AllowUserToAddRows = false;
            dataGridView_SetPoint_Temperature.AllowUserToDeleteRows = false;
            dataGridView_SetPoint_Temperature.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView_SetPoint_Temperature.BackgroundColor = SystemColors.Window;
            dataGridView_SetPoint_Temperature.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView_SetPoint_Temperature.Dock = DockStyle.Fill;
            dataGridView_SetPoint_Temperature.Name = "dataGridView_SetPoint_Temperature";
            dataGridView_SetPoint_Temperature.ReadOnly = true;
            dataGridView_SetPoint_Temperature.RowHeadersVisible = false;
            dataGridView_SetPoint_Temperature.SelectionChanged += dataGridView_SelectionChanged;
            dataGridView_DiagData.Columns.AddRange(new DataGridViewColumn[] { Column1, Column5, Column6, Column2 });
            Column1.HeaderText = "Тип";
            Column1.Name = "Column1";
            Column5.HeaderText = "Класс";
            Column5.Name = "Column5";
            Column6.HeaderText = "Дата/время";
            Column6.Name = "Column6";
            Column2.HeaderText = "Файл";
            Column2.Name = "Column2";
            Column3.HeaderText = "Класс";
            Column3.Name = "Column3";
            Column4.HeaderText = "Скорость потока";
            Column4.Name = "Column4";
            dataGridView_Class.Columns.AddRange(new DataGridViewColumn[] { Column3, Column4 });
            buttonOpen.Dock = DockStyle.Top;
            buttonOpen.Name = "buttonOpen";
            buttonOpen.Size = new Size(150, 26);
            buttonOpen.Text = "Открыть файл...";
            buttonClose.Dock = DockStyle.Top;
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(150, 26);
            buttonClose.Text = "Закрыть последний";
            buttonOpen.Click += buttonOpen_Click;
            buttonClose.Click += buttonClose_Click;
            button_Print.Dock = DockStyle.Fill;
            button_Print.Name = "button_Print";
            button_Print.Text = "Отчёт...";
            button_Print.Visible = false;
            button_Print.Click += button_Print_Click;
            // 
            // groupBox_DiagData
            // 
            groupBox_DiagData.Controls.AddRange(new Control[] { dataGridView_DiagData, buttonClose, buttonOpen });
            groupBox_DiagData.Dock = DockStyle.Fill;
            groupBox_DiagData.Name = "groupBox_DiagData";
            groupBox_DiagData.Text = "Файлы диагностики";
            // 
            // groupBox_Print
            // 
            groupBox_Print.Controls.AddRange(new Control[] { button_Print });
            groupBox_Print.Dock = DockStyle.Fill;
            groupBox_Print.Name = "groupBox_Print";
            groupBox_Print.Text = "Печать";
            groupBox_Print.Enabled = false;
            // 
            // groupBox_Class
            // 
            groupBox_Class.Controls.AddRange(new Control[] { dataGridView_Class });
            groupBox_Class.Dock = DockStyle.Fill;
            groupBox_Class.Name = "groupBox_Class";
            groupBox_Class.Text = "Классы по скорости";
            groupBox_Class.Enabled = false;
            // 
            // groupBox_NS
            // 
            groupBox_NS.Controls.AddRange(new Control[] { dataGridView_NS });
            groupBox_NS.Dock = DockStyle.Fill;
            groupBox_NS.Name = "groupBox_NS";
            groupBox_NS.Text = "Нештатные ситуации";
            groupBox_NS.Enabled = false;
            // 
            // groupBox_SetPoint
            // 
            groupBox_SetPoint.Controls.AddRange(new Control[] { tabControl_SetPoint });
            groupBox_SetPoint.Dock = DockStyle.Fill;
            groupBox_SetPoint.Name = "groupBox_SetPoint";
            groupBox_SetPoint.Text = "Уставки";
            groupBox_SetPoint.Enabled = false;
            dataGridView_Class.Visible = false;
            dataGridView_NS.Visible = false;
            dataGridView_SetPoint_All.Visible = false;
            dataGridView_SetPoint_Symmetry.Visible = false;
            dataGridView_SetPoint_Profile.Visible = false;
            dataGridView_SetPoint_Turbulence.Visible = false;
            dataGridView_SetPoint_Sound.Visible = false;
            dataGridView_SetPoint_Gas.Visible = false;
            dataGridView_SetPoint_Voltage.Visible = false;
            dataGridView_SetPoint_Battary.Visible = false;
            dataGridView_SetPoint_SignalNoise.Visible = false;
            dataGridView_SetPoint_Temperature.Visible = false;
            tabControl_SetPoint.Controls.AddRange(new Control[] { tabPage_All, tabPage_Symmetry, tabPage_Profile, tabPage_Turbulence, tabPage_Sound, tabPage_Speed, tabPage_Voltage, tabPage_Battary, tabPage_SignalNoise, tabPage_Temperature });
            tabControl_SetPoint.Dock = DockStyle.Fill;
            tabControl_SetPoint.Name = "tabControl_SetPoint";
            tabControl_SetPoint.Visible = false;
            tabPage_All.Controls.Add(dataGridView_SetPoint_All);
            tabPage_All.Name = "tabPage_All";
            tabPage_All.Text = "Общие";
            tabPage_Symmetry.Controls.Add(dataGridView_SetPoint_Symmetry);
            tabPage_Symmetry.Name = "tabPage_Symmetry";
            tabPage_Symmetry.Text = "Симметрия";
            tabPage_Profile.Controls.Add(dataGridView_SetPoint_Profile);
            tabPage_Profile.Name = "tabPage_Profile";
            tabPage_Profile.Text = "Профиль";
            tabPage_Turbulence.Controls.Add(dataGridView_SetPoint_Turbulence);
            tabPage_Turbulence.Name = "tabPage_Turbulence";
            tabPage_Turbulence.Text = "Турбулентность";
            tabPage_Sound.Controls.Add(dataGridView_SetPoint_Sound);
            tabPage_Sound.Name = "tabPage_Sound";
            tabPage_Sound.Text = "Скор.звука";
            tabPage_Speed.Controls.Add(dataGridView_SetPoint_Gas);
            tabPage_Speed.Name = "tabPage_Speed";
            tabPage_Speed.Text = "Скор.газа";
            tabPage_Voltage.Controls.Add(dataGridView_SetPoint_Voltage);
            tabPage_Voltage.Name = "tabPage_Voltage";
            tabPage_Voltage.Text = "Вх.напряжение";
            tabPage_Battary.Controls.Add(dataGridView_SetPoint_Battary);
            tabPage_Battary.Name = "tabPage_Battary";
            tabPage_Battary.Text = "Батарея";
            tabPage_SignalNoise.Controls.Add(dataGridView_SetPoint_SignalNoise);
            tabPage_SignalNoise.Name = "tabPage_SignalNoise";
            tabPage_SignalNoise.Text = "Сигнал/Шум";
            tabPage_Temperature.Controls.Add(dataGridView_SetPoint_Temperature);
            tabPage_Temperature.Name = "tabPage_Temperature";
            tabPage_Temperature.Text = "Температура МК";
            // 
            // chart1
            // 
            chart1.ChartAreas.Add(new ChartArea { Name = "ChartArea1" });
            chart1.Legends.Add(new Legend("Legend1"));
            chart1.Dock = DockStyle.Fill;
            chart1.Name = "chart1";
            chart1.Visible = false;
            // 
            // groupBox_Chart1
            // 
            groupBox_Chart1.Controls.AddRange(new Control[] { chart1 });
            groupBox_Chart1.Dock = DockStyle.Fill;
            groupBox_Chart1.Name = "groupBox_Chart1";
            groupBox_Chart1.Text = "";
            groupBox_Chart1.Enabled = false;
            // 
            // chart2
            // 
            chart2.ChartAreas.Add(new ChartArea { Name = "ChartArea1" });
            chart2.Legends.Add(new Legend("Legend1"));
            chart2.Dock = DockStyle.Fill;
            chart2.Name = "chart2";
            chart2.Visible = false;
            // 
            // groupBox_Chart2
            // 
            groupBox_Chart2.Controls.AddRange(new Control[] { chart2 });
            groupBox_Chart2.Dock = DockStyle.Fill;
            groupBox_Chart2.Name = "groupBox_Chart2";
            groupBox_Chart2.Text = "";
            groupBox_Chart2.Enabled = false;
            // 
            // chart3
            // 
            chart3.ChartAreas.Add(new ChartArea { Name = "ChartArea1" });
            chart3.Legends.Add(new Legend("Legend1"));
            chart3.Dock = DockStyle.Fill;
            chart3.Name = "chart3";
            chart3.Visible = false;
            // 
            // groupBox_Chart3
            // 
            groupBox_Chart3.Controls.AddRange(new Control[] { chart3 });
            groupBox_Chart3.Dock = DockStyle.Fill;
            groupBox_Chart3.Name = "groupBox_Chart3";
            groupBox_Chart3.Text = "";
            groupBox_Chart3.Enabled = false;
            // 
            // chart4
            // 
            chart4.ChartAreas.Add(new ChartArea { Name = "ChartArea1" });
            chart4.Legends.Add(new Legend("Legend1"));
            chart4.Dock = DockStyle.Fill;
            chart4.Name = "chart4";
            chart4.Visible = false;
            // 
            // groupBox_Chart4
            // 
            groupBox_Chart4.Controls.AddRange(new Control[] { chart4 });
            groupBox_Chart4.Dock = DockStyle.Fill;
            groupBox_Chart4.Name = "groupBox_Chart4";
            groupBox_Chart4.Text = "";
            groupBox_Chart4.Enabled = false;
            // 
            // chart5
            // 
            chart5.ChartAreas.Add(new ChartArea { Name = "ChartArea1" });
            chart5.Legends.Add(new Legend("Legend1"));
            chart5.Dock = DockStyle.Fill;
            chart5.Name = "chart5";
            chart5.Visible = false;
            // 
            // groupBox_Chart5
            // 
            groupBox_Chart5.Controls.AddRange(new Control[] { chart5 });
            groupBox_Chart5.Dock = DockStyle.Fill;
            groupBox_Chart5.Name = "groupBox_Chart5";
            groupBox_Chart5.Text = "";
            groupBox_Chart5.Enabled = false;
            // 
            // tableLayoutPanel6
            // 
            tableLayoutPanel6.ColumnCount = 3;
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tableLayoutPanel6.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
            tableLayoutPanel6.RowCount = 1;
            tableLayoutPanel6.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel6.Controls.Add(groupBox_Class, 0, 0);
            tableLayoutPanel6.Controls.Add(groupBox_NS, 1, 0);
            tableLayoutPanel6.Controls.Add(groupBox_Print, 2, 0);
            tableLayoutPanel6.Dock = DockStyle.Fill;
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel2.RowCount = 1;
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.Controls.Add(groupBox_Chart1, 0, 0);
            tableLayoutPanel2.Controls.Add(groupBox_Chart2, 1, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // tableLayoutPanel3
            // 
            tableLayoutPanel3.ColumnCount = 2;
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel3.RowCount = 1;
            tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel3.Controls.Add(groupBox_Chart3, 0, 0);
            tableLayoutPanel3.Controls.Add(groupBox_Chart4, 1, 0);
            tableLayoutPanel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // tableLayoutPanel4
            // 
            tableLayoutPanel4.ColumnCount = 2;
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel4.RowCount = 1;
            tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel4.Controls.Add(groupBox_Chart5, 0, 0);
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // tableLayoutPanel5
            // 
            tableLayoutPanel5.ColumnCount = 3;
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34F));
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
            tableLayoutPanel5.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
            tableLayoutPanel5.RowCount = 1;
            tableLayoutPanel5.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel5.Controls.Add(tableLayoutPanel2, 0, 0);
            tableLayoutPanel5.Controls.Add(tableLayoutPanel3, 1, 0);
            tableLayoutPanel5.Controls.Add(tableLayoutPanel4, 2, 0);
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // tableLayoutPanel_Main
            // 
            tableLayoutPanel_Main.ColumnCount = 2;
            tableLayoutPanel_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35F));
            tableLayoutPanel_Main.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 65F));
            tableLayoutPanel_Main.RowCount = 3;
            tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 28F));
            tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
            tableLayoutPanel_Main.RowStyles.Add(new RowStyle(SizeType.Percent, 42F));
            tableLayoutPanel_Main.Controls.Add(groupBox_DiagData, 0, 0);
            tableLayoutPanel_Main.Controls.Add(tableLayoutPanel6, 1, 0);
            tableLayoutPanel_Main.Controls.Add(groupBox_SetPoint, 0, 1);
            tableLayoutPanel_Main.Controls.Add(tableLayoutPanel5, 0, 2);
            tableLayoutPanel_Main.Dock = DockStyle.Fill;
            tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            tableLayoutPanel_Main.SetColumnSpan(groupBox_SetPoint, 2);
            tableLayoutPanel_Main.SetColumnSpan(tableLayoutPanel5, 2);
            // 
            // Diag_Std
            // 
            ClientSize = new Size(1280, 860);
            Controls.Add(tableLayoutPanel_Main);
            Controls.Add(statusStrip1);
            HelpButton = true;
            Name = "Diag_Std";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Диагностика ультразвукового расходомера";
            FormClosing += Diag_Std_FormClosing;
            Load += Diag_Std_Load;
            HelpRequested += Diag_Std_HelpRequested;
            ((ISupportInitialize)dataGridView_DiagData).EndInit();
            ((ISupportInitialize)dataGridView_Class).EndInit();
            ((ISupportInitialize)dataGridView_NS).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_All).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Symmetry).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Profile).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Turbulence).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Sound).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Gas).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Voltage).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Battary).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_SignalNoise).EndInit();
            ((ISupportInitialize)dataGridView_SetPoint_Temperature).EndInit();
            ((ISupportInitialize)chart1).EndInit();
            ((ISupportInitialize)chart2).EndInit();
            ((ISupportInitialize)chart3).EndInit();
            ((ISupportInitialize)chart4).EndInit();
            ((ISupportInitialize)chart5).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
