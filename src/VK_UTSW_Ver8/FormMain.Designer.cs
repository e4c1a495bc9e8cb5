namespace VK_UTSW_Ver8
{
    partial class FormMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.связьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CallConnectToIOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Call_DisconnectIOChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_ModemConnectDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_TcpGateway = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ShowIOForm = new System.Windows.Forms.ToolStripMenuItem();
            this.счётчикToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.синхронизацияЧасовToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.сменаПароляToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeviceInfoX11_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Reports = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem_SettingsDB = new System.Windows.Forms.ToolStripMenuItem();
            this.видToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_ShowAutoUpdateHeaderData = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripMenuItem_ShowLeftPanel = new System.Windows.Forms.ToolStripMenuItem();
            this.инструментыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_Calculator = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_DevicesDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.настройкиПрограммыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.парольToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.справкаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem_РукОпер = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ViewChanges = new System.Windows.Forms.ToolStripMenuItem();
            this.лицензияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Params = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_GasMix = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Archives = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Report = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_DataAcc = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Trends = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_BridgeControl = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel_IOChannel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_DeviceReady = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_Rx = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_Tx = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_RTS = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_DTR = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_DCD = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_ModemSigLevel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel_CurState = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel_HeaderWithData = new System.Windows.Forms.TableLayoutPanel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.imageList_TabPages = new System.Windows.Forms.ImageList(this.components);
            this.tabPage_DeviceParams = new System.Windows.Forms.TabPage();
            this.userControl_DeviceParameters1 = new GALDELIX.Forms.UserControl_DeviceParameters();
            this.tabPageGasMix = new System.Windows.Forms.TabPage();
            this.gasMixV2_UserControl1 = new GALDELIX.Forms.GasMixV2_UserControl();
            this.tabPage_Archives = new System.Windows.Forms.TabPage();
            this.userControl_ViewDataArch1 = new GALDELIX.Forms.UserControl_ViewDataArch();
            this.tabPage_Reports = new System.Windows.Forms.TabPage();
            this.userControl_Reports1 = new GALDELIX.Forms.UserControl_Reports();
            this.tabPageDataAcc = new System.Windows.Forms.TabPage();
            this.userControl_AccData1 = new GALDELIX.Forms.UserControl_AccData();
            this.tabPage_NewTrends = new System.Windows.Forms.TabPage();
            this.userControl_Trends_New1 = new GALDELIX.Forms.UserControl_Trends_New();
            this.tabPageOscilogramms = new System.Windows.Forms.TabPage();
            this.chartOscillogramms = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            this.comboBox_OscilSlaveDevices = new System.Windows.Forms.ComboBox();
            this.comboBox_Cascades = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBox_Triggers = new System.Windows.Forms.ComboBox();
            this.checkedListBox_OscChannels = new System.Windows.Forms.CheckedListBox();
            this.contextMenuStrip_OscChannels = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.выделитьВсеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.снятьВыделениеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonBeginGetOsc = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.btn_MeasureOnOff = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.buttonTest_1 = new System.Windows.Forms.Button();
            this.labelCursorX = new System.Windows.Forms.Label();
            this.labelCursorY = new System.Windows.Forms.Label();
            this.dgv_GraphSizes = new System.Windows.Forms.DataGridView();
            this.col_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_X = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Y = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nud_KoeffByX = new System.Windows.Forms.NumericUpDown();
            this.nud_KoeffByY = new System.Windows.Forms.NumericUpDown();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip_Balloon = new System.Windows.Forms.ToolTip(this.components);
            this.timer_StatusText = new System.Windows.Forms.Timer(this.components);
            this.timerRx = new System.Windows.Forms.Timer(this.components);
            this.timerTx = new System.Windows.Forms.Timer(this.components);
            this.timer_ResetRxTx = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartOscillogramms)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_GraphSizes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_KoeffByX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_KoeffByY)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageOscilogramms.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.contextMenuStrip_OscChannels.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // связьToolStripMenuItem
            // 
            this.связьToolStripMenuItem.Name = "связьToolStripMenuItem";
            this.связьToolStripMenuItem.Text = "Связь";
            // 
            // CallConnectToIOToolStripMenuItem
            // 
            this.CallConnectToIOToolStripMenuItem.Name = "CallConnectToIOToolStripMenuItem";
            this.CallConnectToIOToolStripMenuItem.Text = "Подключиться к прибору...";
            this.CallConnectToIOToolStripMenuItem.Click += new System.EventHandler(this.Call_FormDeviceConnectDisconnect);
            // 
            // Call_DisconnectIOChannelToolStripMenuItem
            // 
            this.Call_DisconnectIOChannelToolStripMenuItem.Name = "Call_DisconnectIOChannelToolStripMenuItem";
            this.Call_DisconnectIOChannelToolStripMenuItem.Text = "Отключиться";
            this.Call_DisconnectIOChannelToolStripMenuItem.Enabled = false;
            this.Call_DisconnectIOChannelToolStripMenuItem.Click += new System.EventHandler(this.ToolStripMenuItem_Disconnect_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // ToolStripMenuItem_ModemConnectDisconnect
            // 
            this.ToolStripMenuItem_ModemConnectDisconnect.Name = "ToolStripMenuItem_ModemConnectDisconnect";
            this.ToolStripMenuItem_ModemConnectDisconnect.Text = "Модем: включить/отключить";
            this.ToolStripMenuItem_ModemConnectDisconnect.Click += new System.EventHandler(this.ToolStripMenuItem_ModemConnectDisconnect_Click);
            // 
            // ToolStripMenuItem_TcpGateway
            // 
            this.ToolStripMenuItem_TcpGateway.Name = "ToolStripMenuItem_TcpGateway";
            this.ToolStripMenuItem_TcpGateway.Text = "Шлюз (TCP) обмена данными с приборами...";
            this.ToolStripMenuItem_TcpGateway.Click += new System.EventHandler(this.ToolStripMenuItem_TcpGateway_Click);
            // 
            // ToolStripMenuItem_ShowIOForm
            // 
            this.ToolStripMenuItem_ShowIOForm.Name = "ToolStripMenuItem_ShowIOForm";
            this.ToolStripMenuItem_ShowIOForm.Text = "Журнал обмена...";
            this.ToolStripMenuItem_ShowIOForm.Click += new System.EventHandler(this.ToolStripMenuItem_ShowIOForm_Click);
            this.связьToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CallConnectToIOToolStripMenuItem,
            this.Call_DisconnectIOChannelToolStripMenuItem,
            this.toolStripSeparator1,
            this.ToolStripMenuItem_ModemConnectDisconnect,
            this.ToolStripMenuItem_TcpGateway,
            this.ToolStripMenuItem_ShowIOForm});
            // 
            // счётчикToolStripMenuItem
            // 
            this.счётчикToolStripMenuItem.Name = "счётчикToolStripMenuItem";
            this.счётчикToolStripMenuItem.Text = "Счётчик";
            this.счётчикToolStripMenuItem.Enabled = false;
            this.счётчикToolStripMenuItem.DropDownOpening += new System.EventHandler(this.счётчикToolStripMenuItem_DropDownOpening);
            // 
            // синхронизацияЧасовToolStripMenuItem
            // 
            this.синхронизацияЧасовToolStripMenuItem.Name = "синхронизацияЧасовToolStripMenuItem";
            this.синхронизацияЧасовToolStripMenuItem.Text = "Синхронизация часов...";
            this.синхронизацияЧасовToolStripMenuItem.Click += new System.EventHandler(this.синхронизацияЧасовToolStripMenuItem_Click);
            // 
            // сменаПароляToolStripMenuItem
            // 
            this.сменаПароляToolStripMenuItem.Name = "сменаПароляToolStripMenuItem";
            this.сменаПароляToolStripMenuItem.Text = "Смена пароля...";
            this.сменаПароляToolStripMenuItem.Visible = false;
            this.сменаПароляToolStripMenuItem.Click += new System.EventHandler(this.сменаПароляToolStripMenuItem_Click);
            // 
            // DeviceInfoX11_ToolStripMenuItem
            // 
            this.DeviceInfoX11_ToolStripMenuItem.Name = "DeviceInfoX11_ToolStripMenuItem";
            this.DeviceInfoX11_ToolStripMenuItem.Text = "Информация об устройстве...";
            this.DeviceInfoX11_ToolStripMenuItem.Enabled = false;
            this.DeviceInfoX11_ToolStripMenuItem.Click += new System.EventHandler(this.DeviceInfoX11_ToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem_Reports
            // 
            this.ToolStripMenuItem_Reports.Name = "ToolStripMenuItem_Reports";
            this.ToolStripMenuItem_Reports.Text = "Отчёты...";
            this.ToolStripMenuItem_Reports.Visible = false;
            this.ToolStripMenuItem_Reports.Click += new System.EventHandler(this.ToolStripMenuItem_Reports_Click);
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // ToolStripMenuItem_SettingsDB
            // 
            this.ToolStripMenuItem_SettingsDB.Name = "ToolStripMenuItem_SettingsDB";
            this.ToolStripMenuItem_SettingsDB.Text = "Отчёт о настройках...";
            this.ToolStripMenuItem_SettingsDB.Visible = false;
            this.ToolStripMenuItem_SettingsDB.Click += new System.EventHandler(this.ToolStripMenuItem_SettingsDB_Click);
            this.счётчикToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.синхронизацияЧасовToolStripMenuItem,
            this.сменаПароляToolStripMenuItem,
            this.DeviceInfoX11_ToolStripMenuItem,
            this.ToolStripMenuItem_Reports,
            this.toolStripMenuItem2,
            this.ToolStripMenuItem_SettingsDB});
            // 
            // видToolStripMenuItem
            // 
            this.видToolStripMenuItem.Name = "видToolStripMenuItem";
            this.видToolStripMenuItem.Text = "Вид";
            // 
            // ToolStripMenuItem_ShowAutoUpdateHeaderData
            // 
            this.ToolStripMenuItem_ShowAutoUpdateHeaderData.Name = "ToolStripMenuItem_ShowAutoUpdateHeaderData";
            this.ToolStripMenuItem_ShowAutoUpdateHeaderData.Text = "Данные в заголовке";
            this.ToolStripMenuItem_ShowAutoUpdateHeaderData.CheckOnClick = true;
            this.ToolStripMenuItem_ShowAutoUpdateHeaderData.Enabled = false;
            this.ToolStripMenuItem_ShowAutoUpdateHeaderData.Click += new System.EventHandler(this.ToolStripMenuItem_ShowAutoUpdateHeaderData_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Text = "Обновлять данные заголовка";
            this.toolStripMenuItem1.CheckOnClick = true;
            this.toolStripMenuItem1.Click += new System.EventHandler(this.ToolStripMenuItem_ShowAutoUpdateHeaderData_Click);
            this.toolStripComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBox1.Items.AddRange(new object[] { "1 с", "2 с", "5 с", "10 с", "30 с", "60 с" });
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.ToolTipText = "Период обновления данных заголовка";
            this.toolStripComboBox1.TextChanged += new System.EventHandler(this.toolStripTextBox1_TextChanged);
            // 
            // toolStripMenuItem_ShowLeftPanel
            // 
            this.toolStripMenuItem_ShowLeftPanel.Name = "toolStripMenuItem_ShowLeftPanel";
            this.toolStripMenuItem_ShowLeftPanel.Text = "Панель слева";
            this.toolStripMenuItem_ShowLeftPanel.CheckOnClick = true;
            this.toolStripMenuItem_ShowLeftPanel.CheckedChanged += new System.EventHandler(this.ToolStripMenuItem_ShowLeftPanel_CheckedChanged);
            this.видToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_ShowAutoUpdateHeaderData,
            this.toolStripMenuItem1,
            this.toolStripComboBox1,
            this.toolStripMenuItem_ShowLeftPanel});
            // 
            // инструментыToolStripMenuItem
            // 
            this.инструментыToolStripMenuItem.Name = "инструментыToolStripMenuItem";
            this.инструментыToolStripMenuItem.Text = "Инструменты";
            // 
            // ToolStripMenuItem_Calculator
            // 
            this.ToolStripMenuItem_Calculator.Name = "ToolStripMenuItem_Calculator";
            this.ToolStripMenuItem_Calculator.Text = "Калькулятор свойств газа...";
            this.ToolStripMenuItem_Calculator.Visible = false;
            this.ToolStripMenuItem_Calculator.Click += new System.EventHandler(this.ToolStripMenuItem_Calculator_Click);
            // 
            // ToolStripMenuItem_DevicesDatabase
            // 
            this.ToolStripMenuItem_DevicesDatabase.Name = "ToolStripMenuItem_DevicesDatabase";
            this.ToolStripMenuItem_DevicesDatabase.Text = "База данных устройств...";
            this.ToolStripMenuItem_DevicesDatabase.Click += new System.EventHandler(this.ToolStripMenuItem_DevicesDatabase_Click);
            // 
            // настройкиПрограммыToolStripMenuItem
            // 
            this.настройкиПрограммыToolStripMenuItem.Name = "настройкиПрограммыToolStripMenuItem";
            this.настройкиПрограммыToolStripMenuItem.Text = "Настройки программы...";
            this.настройкиПрограммыToolStripMenuItem.Click += new System.EventHandler(this.настройкиПрограммыToolStripMenuItem_Click);
            // 
            // парольToolStripMenuItem
            // 
            this.парольToolStripMenuItem.Name = "парольToolStripMenuItem";
            this.парольToolStripMenuItem.Text = "Пароль...";
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.инструментыToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_Calculator,
            this.ToolStripMenuItem_DevicesDatabase,
            this.настройкиПрограммыToolStripMenuItem,
            this.парольToolStripMenuItem,
            this.toolStripSeparator6});
            // 
            // справкаToolStripMenuItem
            // 
            this.справкаToolStripMenuItem.Name = "справкаToolStripMenuItem";
            this.справкаToolStripMenuItem.Text = "Справка";
            // 
            // ToolStripMenuItem_РукОпер
            // 
            this.ToolStripMenuItem_РукОпер.Name = "ToolStripMenuItem_РукОпер";
            this.ToolStripMenuItem_РукОпер.Text = "Руководство оператора";
            // 
            // toolStripMenuItem_ViewChanges
            // 
            this.toolStripMenuItem_ViewChanges.Name = "toolStripMenuItem_ViewChanges";
            this.toolStripMenuItem_ViewChanges.Text = "История изменений";
            // 
            // лицензияToolStripMenuItem
            // 
            this.лицензияToolStripMenuItem.Name = "лицензияToolStripMenuItem";
            this.лицензияToolStripMenuItem.Text = "Лицензия...";
            this.лицензияToolStripMenuItem.Click += new System.EventHandler(this.лицензияToolStripMenuItem_Click);
            this.справкаToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem_РукОпер,
            this.toolStripMenuItem_ViewChanges,
            this.лицензияToolStripMenuItem});
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.связьToolStripMenuItem,
            this.счётчикToolStripMenuItem,
            this.видToolStripMenuItem,
            this.инструментыToolStripMenuItem,
            this.справкаToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1024, 24);
            this.menuStrip1.TabIndex = 0;
            this.toolStripButton_Params.Name = "toolStripButton_Params";
            this.toolStripButton_Params.Text = "Параметры";
            this.toolStripButton_Params.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_GasMix.Name = "toolStripButton_GasMix";
            this.toolStripButton_GasMix.Text = "Состав газа";
            this.toolStripButton_GasMix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Archives.Name = "toolStripButton_Archives";
            this.toolStripButton_Archives.Text = "Архивы";
            this.toolStripButton_Archives.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Report.Name = "toolStripButton_Report";
            this.toolStripButton_Report.Text = "Отчёты";
            this.toolStripButton_Report.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_DataAcc.Name = "toolStripButton_DataAcc";
            this.toolStripButton_DataAcc.Text = "Накопленные данные";
            this.toolStripButton_DataAcc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_Trends.Name = "toolStripButton_Trends";
            this.toolStripButton_Trends.Text = "Тренды";
            this.toolStripButton_Trends.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_BridgeControl.Name = "toolStripButton_BridgeControl";
            this.toolStripButton_BridgeControl.Text = "Мост";
            this.toolStripButton_BridgeControl.Enabled = false;
            this.toolStripButton_BridgeControl.Visible = false;
            this.toolStripButton_BridgeControl.Click += new System.EventHandler(this.toolStripButton_BridgeControl_Click);
            this.toolStripButton_BridgeControl.EnabledChanged += new System.EventHandler(this.toolStripButton_BridgeControl_EnabledChanged);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Params,
            this.toolStripButton_GasMix,
            this.toolStripButton_Archives,
            this.toolStripButton_Report,
            this.toolStripButton_DataAcc,
            this.toolStripButton_Trends,
            this.toolStripButton_BridgeControl});
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.TabIndex = 1;
            this.toolStripStatusLabel_IOChannel.Name = "toolStripStatusLabel_IOChannel";
            this.toolStripStatusLabel_IOChannel.Text = "Не подкл.";
            this.toolStripStatusLabel_IOChannel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_DeviceReady.Name = "toolStripStatusLabel_DeviceReady";
            this.toolStripStatusLabel_DeviceReady.Text = "";
            this.toolStripStatusLabel_DeviceReady.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_Rx.Name = "toolStripStatusLabel_Rx";
            this.toolStripStatusLabel_Rx.Text = "Rx";
            this.toolStripStatusLabel_Rx.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_Tx.Name = "toolStripStatusLabel_Tx";
            this.toolStripStatusLabel_Tx.Text = "Tx";
            this.toolStripStatusLabel_Tx.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_RTS.Name = "toolStripStatusLabel_RTS";
            this.toolStripStatusLabel_RTS.Text = "RTS";
            this.toolStripStatusLabel_RTS.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_DTR.Name = "toolStripStatusLabel_DTR";
            this.toolStripStatusLabel_DTR.Text = "DTR";
            this.toolStripStatusLabel_DTR.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_DCD.Name = "toolStripStatusLabel_DCD";
            this.toolStripStatusLabel_DCD.Text = "DCD";
            this.toolStripStatusLabel_DCD.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_ModemSigLevel.Name = "toolStripStatusLabel_ModemSigLevel";
            this.toolStripStatusLabel_ModemSigLevel.Text = "";
            this.toolStripStatusLabel_ModemSigLevel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_ModemSigLevel.Click += new System.EventHandler(this.toolStripStatusLabel_ModemSigLevel_Click);
            this.toolStripStatusLabel_CurState.Name = "toolStripStatusLabel_CurState";
            this.toolStripStatusLabel_CurState.Text = "";
            this.toolStripStatusLabel_CurState.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.toolStripStatusLabel_DeviceReady.Visible = false;
            this.toolStripStatusLabel_RTS.Visible = false;
            this.toolStripStatusLabel_DTR.Visible = false;
            this.toolStripStatusLabel_DCD.Visible = false;
            this.toolStripStatusLabel_ModemSigLevel.Visible = false;
            this.toolStripStatusLabel_Rx.Enabled = false;
            this.toolStripStatusLabel_Tx.Enabled = false;
            this.toolStripStatusLabel_CurState.Spring = true;
            this.toolStripStatusLabel_CurState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Visible = false;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel_IOChannel,
            this.toolStripStatusLabel_DeviceReady,
            this.toolStripStatusLabel_Rx,
            this.toolStripStatusLabel_Tx,
            this.toolStripStatusLabel_RTS,
            this.toolStripStatusLabel_DTR,
            this.toolStripStatusLabel_DCD,
            this.toolStripStatusLabel_ModemSigLevel,
            this.toolStripStatusLabel_CurState,
            this.toolStripProgressBar1});
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.TabIndex = 2;
            this.tableLayoutPanel_HeaderWithData.ColumnCount = 0;
            this.tableLayoutPanel_HeaderWithData.RowCount = 2;
            this.tableLayoutPanel_HeaderWithData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_HeaderWithData.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel_HeaderWithData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_HeaderWithData.Name = "tableLayoutPanel_HeaderWithData";
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel_HeaderWithData);
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(900, 600);
            this.splitContainer1.SplitterDistance = 60;
            this.splitContainer1.TabIndex = 3;
            this.imageList_TabPages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList_TabPages.ImageSize = new System.Drawing.Size(24, 24);
            this.tabPage_DeviceParams.Name = "tabPage_DeviceParams";
            this.tabPage_DeviceParams.Text = "Параметры";
            this.tabPage_DeviceParams.UseVisualStyleBackColor = true;
            this.userControl_DeviceParameters1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_DeviceParameters1.Name = "userControl_DeviceParameters1";
            this.tabPage_DeviceParams.Controls.Add(this.userControl_DeviceParameters1);
            this.tabControl1.Controls.Add(this.tabPage_DeviceParams);
            this.tabPageGasMix.Name = "tabPageGasMix";
            this.tabPageGasMix.Text = "Состав газа";
            this.tabPageGasMix.UseVisualStyleBackColor = true;
            this.gasMixV2_UserControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gasMixV2_UserControl1.Name = "gasMixV2_UserControl1";
            this.tabPageGasMix.Controls.Add(this.gasMixV2_UserControl1);
            this.tabControl1.Controls.Add(this.tabPageGasMix);
            this.tabPage_Archives.Name = "tabPage_Archives";
            this.tabPage_Archives.Text = "Архивы";
            this.tabPage_Archives.UseVisualStyleBackColor = true;
            this.userControl_ViewDataArch1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_ViewDataArch1.Name = "userControl_ViewDataArch1";
            this.tabPage_Archives.Controls.Add(this.userControl_ViewDataArch1);
            this.tabControl1.Controls.Add(this.tabPage_Archives);
            this.tabPage_Reports.Name = "tabPage_Reports";
            this.tabPage_Reports.Text = "Отчёты";
            this.tabPage_Reports.UseVisualStyleBackColor = true;
            this.userControl_Reports1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_Reports1.Name = "userControl_Reports1";
            this.tabPage_Reports.Controls.Add(this.userControl_Reports1);
            this.tabControl1.Controls.Add(this.tabPage_Reports);
            this.tabPageDataAcc.Name = "tabPageDataAcc";
            this.tabPageDataAcc.Text = "Накопленные данные";
            this.tabPageDataAcc.UseVisualStyleBackColor = true;
            this.userControl_AccData1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_AccData1.Name = "userControl_AccData1";
            this.tabPageDataAcc.Controls.Add(this.userControl_AccData1);
            this.tabControl1.Controls.Add(this.tabPageDataAcc);
            this.tabPage_NewTrends.Name = "tabPage_NewTrends";
            this.tabPage_NewTrends.Text = "Тренды";
            this.tabPage_NewTrends.UseVisualStyleBackColor = true;
            this.userControl_Trends_New1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_Trends_New1.Name = "userControl_Trends_New1";
            this.tabPage_NewTrends.Controls.Add(this.userControl_Trends_New1);
            this.tabControl1.Controls.Add(this.tabPage_NewTrends);
            this.tabPageOscilogramms.Name = "tabPageOscilogramms";
            this.tabPageOscilogramms.Text = "Осциллограммы";
            this.tabPageOscilogramms.UseVisualStyleBackColor = true;
            this.tabControl1.Controls.Add(this.tabPageOscilogramms);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImageList = this.imageList_TabPages;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.TabIndex = 0;
            this.tabControl1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.TabPagesDrawItem);
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.chartArea1.Name = "ChartArea1";
            this.chartArea1.CursorX.IsUserEnabled = true;
            this.chartArea1.CursorY.IsUserEnabled = true;
            this.chartOscillogramms.ChartAreas.Add(this.chartArea1);
            this.chartOscillogramms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.chartOscillogramms.Location = new System.Drawing.Point(200, 6);
            this.chartOscillogramms.Name = "chartOscillogramms";
            this.chartOscillogramms.Size = new System.Drawing.Size(560, 460);
            this.chartOscillogramms.TabIndex = 0;
            this.chartOscillogramms.KeyDown += new System.Windows.Forms.KeyEventHandler(this.chartOscillogramms_KeyDown);
            this.chartOscillogramms.KeyUp += new System.Windows.Forms.KeyEventHandler(this.chartOscillogramms_KeyUp);
            this.chartOscillogramms.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartOscillogramms_MouseMove);
            this.chartOscillogramms.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chartOscillogramms_MouseUp);
            this.chartOscillogramms.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartOscillogramms_MouseDown);
            this.chartOscillogramms.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartOscillogramms_MouseClick);
            this.chartOscillogramms.CursorPositionChanging += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.CursorEventArgs>(this.OscillChart_CursorPositionChanging);
            this.chartOscillogramms.CursorPositionChanged += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.CursorEventArgs>(this.OscillChart_CursorPositionChanged);
            this.comboBox_OscilSlaveDevices.Location = new System.Drawing.Point(6, 6);
            this.comboBox_OscilSlaveDevices.Name = "comboBox_OscilSlaveDevices";
            this.comboBox_OscilSlaveDevices.Size = new System.Drawing.Size(188, 21);
            this.comboBox_OscilSlaveDevices.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_OscilSlaveDevices.SelectedIndexChanged += new System.EventHandler(this.comboBox_OscilSlaveDevices_SelectedIndexChanged);
            this.comboBox_Cascades.Location = new System.Drawing.Point(6, 33);
            this.comboBox_Cascades.Name = "comboBox_Cascades";
            this.comboBox_Cascades.Size = new System.Drawing.Size(188, 21);
            this.comboBox_Cascades.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Cascades.SelectedIndexChanged += new System.EventHandler(this.comboBoxOscCascades_SelectedIndexChanged);
            this.groupBox1.Location = new System.Drawing.Point(6, 60);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(188, 48);
            this.groupBox1.Text = "Триггер";
            this.comboBox_Triggers.Location = new System.Drawing.Point(6, 19);
            this.comboBox_Triggers.Name = "comboBox_Triggers";
            this.comboBox_Triggers.Size = new System.Drawing.Size(176, 21);
            this.comboBox_Triggers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.groupBox1.Controls.Add(this.comboBox_Triggers);
            this.checkedListBox_OscChannels.Location = new System.Drawing.Point(6, 114);
            this.checkedListBox_OscChannels.Name = "checkedListBox_OscChannels";
            this.checkedListBox_OscChannels.Size = new System.Drawing.Size(188, 184);
            this.checkedListBox_OscChannels.CheckOnClick = true;
            this.checkedListBox_OscChannels.ContextMenuStrip = this.contextMenuStrip_OscChannels;
            this.checkedListBox_OscChannels.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
            // 
            // выделитьВсеToolStripMenuItem
            // 
            this.выделитьВсеToolStripMenuItem.Name = "выделитьВсеToolStripMenuItem";
            this.выделитьВсеToolStripMenuItem.Text = "Выделить все";
            this.выделитьВсеToolStripMenuItem.Click += new System.EventHandler(this.выделитьВсеToolStripMenuItem_Click);
            // 
            // снятьВыделениеToolStripMenuItem
            // 
            this.снятьВыделениеToolStripMenuItem.Name = "снятьВыделениеToolStripMenuItem";
            this.снятьВыделениеToolStripMenuItem.Text = "Снять выделение";
            this.снятьВыделениеToolStripMenuItem.Click += new System.EventHandler(this.выделитьВсеToolStripMenuItem_Click);
            this.contextMenuStrip_OscChannels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.выделитьВсеToolStripMenuItem,
            this.снятьВыделениеToolStripMenuItem});
            this.contextMenuStrip_OscChannels.Name = "contextMenuStrip_OscChannels";
            this.buttonBeginGetOsc.Location = new System.Drawing.Point(6, 304);
            this.buttonBeginGetOsc.Name = "buttonBeginGetOsc";
            this.buttonBeginGetOsc.Size = new System.Drawing.Size(188, 30);
            this.buttonBeginGetOsc.Text = "Получить осциллограммы";
            this.buttonBeginGetOsc.Enabled = false;
            this.buttonBeginGetOsc.Click += new System.EventHandler(this.buttonBeginGetOsc_Click);
            this.buttonSave.Location = new System.Drawing.Point(6, 340);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(90, 30);
            this.buttonSave.Text = "Сохранить...";
            this.buttonSave.Enabled = false;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            this.btn_MeasureOnOff.Location = new System.Drawing.Point(102, 340);
            this.btn_MeasureOnOff.Name = "btn_MeasureOnOff";
            this.btn_MeasureOnOff.Size = new System.Drawing.Size(40, 40);
            this.btn_MeasureOnOff.Click += new System.EventHandler(this.btn_MeasureOnOff_Click);
            this.button1.Location = new System.Drawing.Point(148, 340);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(46, 30);
            this.button1.Text = "?";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.buttonTest_1.Location = new System.Drawing.Point(6, 376);
            this.buttonTest_1.Name = "buttonTest_1";
            this.buttonTest_1.Size = new System.Drawing.Size(90, 23);
            this.buttonTest_1.Text = "Тест";
            this.buttonTest_1.Visible = false;
            this.buttonTest_1.Click += new System.EventHandler(this.buttonTest_1_Click);
            this.labelCursorX.Location = new System.Drawing.Point(766, 6);
            this.labelCursorX.Name = "labelCursorX";
            this.labelCursorX.Size = new System.Drawing.Size(120, 20);
            this.labelCursorX.Text = "X";
            this.labelCursorX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.labelCursorY.Location = new System.Drawing.Point(766, 30);
            this.labelCursorY.Name = "labelCursorY";
            this.labelCursorY.Size = new System.Drawing.Size(120, 20);
            this.labelCursorY.Text = "Y";
            this.labelCursorY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dgv_GraphSizes.Location = new System.Drawing.Point(766, 56);
            this.dgv_GraphSizes.Name = "dgv_GraphSizes";
            this.dgv_GraphSizes.Size = new System.Drawing.Size(230, 130);
            this.dgv_GraphSizes.AllowUserToAddRows = false;
            this.dgv_GraphSizes.ReadOnly = true;
            this.dgv_GraphSizes.RowHeadersVisible = false;
            this.dgv_GraphSizes.ContextMenuStrip = this.contextMenuStrip1;
            this.dgv_GraphSizes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.col_Name.HeaderText = "";
            this.col_Name.Name = "col_Name";
            this.col_X.HeaderText = "X";
            this.col_X.Name = "col_X";
            this.col_Y.HeaderText = "Y";
            this.col_Y.Name = "col_Y";
            this.dgv_GraphSizes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.col_Name, this.col_X, this.col_Y });
            this.nud_KoeffByX.Location = new System.Drawing.Point(766, 192);
            this.nud_KoeffByX.Name = "nud_KoeffByX";
            this.nud_KoeffByX.Size = new System.Drawing.Size(110, 20);
            this.nud_KoeffByX.DecimalPlaces = 3;
            this.nud_KoeffByX.Value = 1;
            this.nud_KoeffByX.Maximum = 1000000;
            this.nud_KoeffByX.ValueChanged += new System.EventHandler(this.nud_KoeffByX_ValueChanged);
            this.nud_KoeffByX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.nud_KoeffByY.Location = new System.Drawing.Point(886, 192);
            this.nud_KoeffByY.Name = "nud_KoeffByY";
            this.nud_KoeffByY.Size = new System.Drawing.Size(110, 20);
            this.nud_KoeffByY.DecimalPlaces = 3;
            this.nud_KoeffByY.Value = 1;
            this.nud_KoeffByY.Maximum = 1000000;
            this.nud_KoeffByY.ValueChanged += new System.EventHandler(this.nud_KoeffByX_ValueChanged);
            this.nud_KoeffByY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.tabPageOscilogramms.Controls.Add(this.chartOscillogramms);
            this.tabPageOscilogramms.Controls.Add(this.comboBox_OscilSlaveDevices);
            this.tabPageOscilogramms.Controls.Add(this.comboBox_Cascades);
            this.tabPageOscilogramms.Controls.Add(this.groupBox1);
            this.tabPageOscilogramms.Controls.Add(this.checkedListBox_OscChannels);
            this.tabPageOscilogramms.Controls.Add(this.buttonBeginGetOsc);
            this.tabPageOscilogramms.Controls.Add(this.buttonSave);
            this.tabPageOscilogramms.Controls.Add(this.btn_MeasureOnOff);
            this.tabPageOscilogramms.Controls.Add(this.button1);
            this.tabPageOscilogramms.Controls.Add(this.buttonTest_1);
            this.tabPageOscilogramms.Controls.Add(this.labelCursorX);
            this.tabPageOscilogramms.Controls.Add(this.labelCursorY);
            this.tabPageOscilogramms.Controls.Add(this.dgv_GraphSizes);
            this.tabPageOscilogramms.Controls.Add(this.nud_KoeffByX);
            this.tabPageOscilogramms.Controls.Add(this.nud_KoeffByY);
            // 
            // saveToFileToolStripMenuItem
            // 
            this.saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
            this.saveToFileToolStripMenuItem.Text = "Сохранить в файл...";
            this.saveToFileToolStripMenuItem.Click += new System.EventHandler(this.saveToFileToolStripMenuItem_Click);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToFileToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            this.toolTip_Balloon.IsBalloon = true;
            this.timer_StatusText.Interval = 10000;
            this.timer_StatusText.Tick += new System.EventHandler(this.timer_StatusText_Tick);
            this.timerRx.Interval = 100;
            this.timerRx.Tick += new System.EventHandler(this.timerRx_Tick);
            this.timerTx.Interval = 100;
            this.timerTx.Tick += new System.EventHandler(this.timerTx_Tick);
            this.timer_ResetRxTx.Interval = 50;
            this.timer_ResetRxTx.Enabled = true;
            this.timer_ResetRxTx.Tick += new System.EventHandler(this.timer_ResetRxTx_Tick);
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.saveFileDialog1.Filter = "CSV, UTF-8 (;)|*.csv|Текст, UTF-8 (табуляция)|*.txt|CSV, ANSI (;)|*.csv|Текст, ANSI (табуляция)|*.txt";
            this.saveFileDialog2.Filter = "CSV (*.csv)|*.csv|PNG (*.png)|*.png";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 700);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(800, 500);
            this.Name = "FormMain";
            this.Text = "FormMain";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FormMain_HelpRequested);
            this.ResizeEnd += new System.EventHandler(this.FormMain_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartOscillogramms)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_GraphSizes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_KoeffByX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_KoeffByY)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabControl1.PerformLayout();
            this.tabPageOscilogramms.ResumeLayout(false);
            this.tabPageOscilogramms.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.contextMenuStrip_OscChannels.ResumeLayout(false);
            this.contextMenuStrip_OscChannels.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem связьToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CallConnectToIOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Call_DisconnectIOChannelToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ModemConnectDisconnect;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_TcpGateway;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ShowIOForm;
        private System.Windows.Forms.ToolStripMenuItem счётчикToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem синхронизацияЧасовToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem сменаПароляToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DeviceInfoX11_ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Reports;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_SettingsDB;
        private System.Windows.Forms.ToolStripMenuItem видToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_ShowAutoUpdateHeaderData;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ShowLeftPanel;
        private System.Windows.Forms.ToolStripMenuItem инструментыToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_Calculator;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_DevicesDatabase;
        private System.Windows.Forms.ToolStripMenuItem настройкиПрограммыToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem парольToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem справкаToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem_РукОпер;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ViewChanges;
        private System.Windows.Forms.ToolStripMenuItem лицензияToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton_Params;
        private System.Windows.Forms.ToolStripButton toolStripButton_GasMix;
        private System.Windows.Forms.ToolStripButton toolStripButton_Archives;
        private System.Windows.Forms.ToolStripButton toolStripButton_Report;
        private System.Windows.Forms.ToolStripButton toolStripButton_DataAcc;
        private System.Windows.Forms.ToolStripButton toolStripButton_Trends;
        private System.Windows.Forms.ToolStripButton toolStripButton_BridgeControl;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_IOChannel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_DeviceReady;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_Rx;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_Tx;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_RTS;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_DTR;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_DCD;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_ModemSigLevel;
        internal System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel_CurState;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_HeaderWithData;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.ImageList imageList_TabPages;
        private System.Windows.Forms.TabPage tabPage_DeviceParams;
        private GALDELIX.Forms.UserControl_DeviceParameters userControl_DeviceParameters1;
        private System.Windows.Forms.TabPage tabPageGasMix;
        private GALDELIX.Forms.GasMixV2_UserControl gasMixV2_UserControl1;
        private System.Windows.Forms.TabPage tabPage_Archives;
        private GALDELIX.Forms.UserControl_ViewDataArch userControl_ViewDataArch1;
        private System.Windows.Forms.TabPage tabPage_Reports;
        private GALDELIX.Forms.UserControl_Reports userControl_Reports1;
        private System.Windows.Forms.TabPage tabPageDataAcc;
        private GALDELIX.Forms.UserControl_AccData userControl_AccData1;
        private System.Windows.Forms.TabPage tabPage_NewTrends;
        private GALDELIX.Forms.UserControl_Trends_New userControl_Trends_New1;
        private System.Windows.Forms.TabPage tabPageOscilogramms;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartOscillogramms;
        private System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1;
        private System.Windows.Forms.ComboBox comboBox_OscilSlaveDevices;
        private System.Windows.Forms.ComboBox comboBox_Cascades;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox comboBox_Triggers;
        private System.Windows.Forms.CheckedListBox checkedListBox_OscChannels;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_OscChannels;
        private System.Windows.Forms.ToolStripMenuItem выделитьВсеToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem снятьВыделениеToolStripMenuItem;
        private System.Windows.Forms.Button buttonBeginGetOsc;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button btn_MeasureOnOff;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button buttonTest_1;
        private System.Windows.Forms.Label labelCursorX;
        private System.Windows.Forms.Label labelCursorY;
        private System.Windows.Forms.DataGridView dgv_GraphSizes;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_X;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Y;
        private System.Windows.Forms.NumericUpDown nud_KoeffByX;
        private System.Windows.Forms.NumericUpDown nud_KoeffByY;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem saveToFileToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip_Balloon;
        private System.Windows.Forms.Timer timer_StatusText;
        private System.Windows.Forms.Timer timerRx;
        private System.Windows.Forms.Timer timerTx;
        private System.Windows.Forms.Timer timer_ResetRxTx;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog2;
    }
}
