namespace VK_UTSW_Ver8
{
    partial class FormNewOrEditConnection_v2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNewOrEditConnection_v2));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage_SerialPort = new System.Windows.Forms.TabPage();
            this.groupBoxSerialControls = new System.Windows.Forms.GroupBox();
            this.checkBox_TwoStopBits = new System.Windows.Forms.CheckBox();
            this.buttonSearchSerialDevices = new System.Windows.Forms.Button();
            this.buttonUpdateSerialPorts = new System.Windows.Forms.Button();
            this.checkBoxDtr = new System.Windows.Forms.CheckBox();
            this.checkBoxRts = new System.Windows.Forms.CheckBox();
            this.checkBoxUseHWHandshake = new System.Windows.Forms.CheckBox();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.comboBoxSerSpeed = new System.Windows.Forms.ComboBox();
            this.comboBoxSerPort = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tabPage_TcpIp = new System.Windows.Forms.TabPage();
            this.groupBoxTcpControls = new System.Windows.Forms.GroupBox();
            this.checkBoxLAN = new System.Windows.Forms.CheckBox();
            this.checkBoxServerMode = new System.Windows.Forms.CheckBox();
            this.comboBoxIPEndPoints = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tabPage_Modem = new System.Windows.Forms.TabPage();
            this.groupBoxModem = new System.Windows.Forms.GroupBox();
            this.chbx_OutgoingCall = new System.Windows.Forms.CheckBox();
            this.label_ModemSettings = new System.Windows.Forms.Label();
            this.comboBoxTelNumbers = new System.Windows.Forms.ComboBox();
            this.button_SetupModem = new System.Windows.Forms.Button();
            this.tabPage_Bth = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.button_Update_Adapters = new System.Windows.Forms.Button();
            this.radioButton_UseBT40 = new System.Windows.Forms.RadioButton();
            this.radioButton_UseHM15 = new System.Windows.Forms.RadioButton();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.radioButton_SearchBthDevice = new System.Windows.Forms.RadioButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownAddress = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxSelectedDevice = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxFWvers = new System.Windows.Forms.ComboBox();
            this.buttonAddSlaveDevice = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxAdditionalInfo = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBox_Protocol = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage_SerialPort.SuspendLayout();
            this.groupBoxSerialControls.SuspendLayout();
            this.tabPage_TcpIp.SuspendLayout();
            this.groupBoxTcpControls.SuspendLayout();
            this.tabPage_Modem.SuspendLayout();
            this.groupBoxModem.SuspendLayout();
            this.tabPage_Bth.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tabControl1);
            this.groupBox1.Location = new System.Drawing.Point(12, 148);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(562, 260);
            this.groupBox1.TabIndex = 105;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Канал связи";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_SerialPort);
            this.tabControl1.Controls.Add(this.tabPage_TcpIp);
            this.tabControl1.Controls.Add(this.tabPage_Modem);
            this.tabControl1.Controls.Add(this.tabPage_Bth);
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.ItemSize = new System.Drawing.Size(115, 35);
            this.tabControl1.Location = new System.Drawing.Point(7, 23);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(548, 228);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tabControl1.TabIndex = 108;
            // 
            // tabPage_SerialPort
            // 
            this.tabPage_SerialPort.Controls.Add(this.groupBoxSerialControls);
            this.tabPage_SerialPort.ImageKey = "DB-9-2-32х32.png";
            this.tabPage_SerialPort.Location = new System.Drawing.Point(4, 39);
            this.tabPage_SerialPort.Name = "tabPage_SerialPort";
            this.tabPage_SerialPort.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_SerialPort.Size = new System.Drawing.Size(540, 185);
            this.tabPage_SerialPort.TabIndex = 0;
            this.tabPage_SerialPort.Text = "COM-порт";
            this.tabPage_SerialPort.ToolTipText = "Связь с устройством по каналам связи RS232/422/485 и совместимым";
            this.tabPage_SerialPort.UseVisualStyleBackColor = true;
            // 
            // groupBoxSerialControls
            // 
            this.groupBoxSerialControls.Controls.Add(this.checkBox_TwoStopBits);
            this.groupBoxSerialControls.Controls.Add(this.buttonSearchSerialDevices);
            this.groupBoxSerialControls.Controls.Add(this.buttonUpdateSerialPorts);
            this.groupBoxSerialControls.Controls.Add(this.checkBoxDtr);
            this.groupBoxSerialControls.Controls.Add(this.checkBoxRts);
            this.groupBoxSerialControls.Controls.Add(this.checkBoxUseHWHandshake);
            this.groupBoxSerialControls.Controls.Add(this.comboBoxParity);
            this.groupBoxSerialControls.Controls.Add(this.comboBoxSerSpeed);
            this.groupBoxSerialControls.Controls.Add(this.comboBoxSerPort);
            this.groupBoxSerialControls.Controls.Add(this.label5);
            this.groupBoxSerialControls.Controls.Add(this.label6);
            this.groupBoxSerialControls.Controls.Add(this.label7);
            this.groupBoxSerialControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxSerialControls.Location = new System.Drawing.Point(3, 3);
            this.groupBoxSerialControls.Name = "groupBoxSerialControls";
            this.groupBoxSerialControls.Size = new System.Drawing.Size(534, 179);
            this.groupBoxSerialControls.TabIndex = 107;
            this.groupBoxSerialControls.TabStop = false;
            // 
            // checkBox_TwoStopBits
            // 
            this.checkBox_TwoStopBits.AutoSize = true;
            this.checkBox_TwoStopBits.Location = new System.Drawing.Point(231, 85);
            this.checkBox_TwoStopBits.Name = "checkBox_TwoStopBits";
            this.checkBox_TwoStopBits.Size = new System.Drawing.Size(153, 21);
            this.checkBox_TwoStopBits.TabIndex = 114;
            this.checkBox_TwoStopBits.Text = "Два стоповых бита";
            this.checkBox_TwoStopBits.UseVisualStyleBackColor = true;
            // 
            // buttonSearchSerialDevices
            // 
            this.buttonSearchSerialDevices.Enabled = false;
            this.buttonSearchSerialDevices.Image = ((System.Drawing.Image)(resources.GetObject("buttonSearchSerialDevices.Image")));
            this.buttonSearchSerialDevices.Location = new System.Drawing.Point(23, 111);
            this.buttonSearchSerialDevices.Name = "buttonSearchSerialDevices";
            this.buttonSearchSerialDevices.Size = new System.Drawing.Size(222, 60);
            this.buttonSearchSerialDevices.TabIndex = 113;
            this.buttonSearchSerialDevices.Text = "Поиск устройств";
            this.buttonSearchSerialDevices.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonSearchSerialDevices.UseVisualStyleBackColor = true;
            this.buttonSearchSerialDevices.Visible = false;
            this.buttonSearchSerialDevices.Click += new System.EventHandler(this.buttonSearchSerialDevices_Click);
            // 
            // buttonUpdateSerialPorts
            // 
            this.buttonUpdateSerialPorts.Image = GALDELIX.Forms.Properties.Resources.arrow_circle_double;
            this.buttonUpdateSerialPorts.Location = new System.Drawing.Point(397, 17);
            this.buttonUpdateSerialPorts.Name = "buttonUpdateSerialPorts";
            this.buttonUpdateSerialPorts.Size = new System.Drawing.Size(30, 30);
            this.buttonUpdateSerialPorts.TabIndex = 112;
            this.buttonUpdateSerialPorts.UseVisualStyleBackColor = true;
            this.buttonUpdateSerialPorts.Click += new System.EventHandler(this.buttonUpdateSerialPorts_Click);
            // 
            // checkBoxDtr
            // 
            this.checkBoxDtr.AutoSize = true;
            this.checkBoxDtr.Location = new System.Drawing.Point(403, 85);
            this.checkBoxDtr.Name = "checkBoxDtr";
            this.checkBoxDtr.Size = new System.Drawing.Size(56, 21);
            this.checkBoxDtr.TabIndex = 12;
            this.checkBoxDtr.Text = "DTR";
            this.checkBoxDtr.ThreeState = true;
            this.checkBoxDtr.UseVisualStyleBackColor = true;
            // 
            // checkBoxRts
            // 
            this.checkBoxRts.AutoSize = true;
            this.checkBoxRts.Location = new System.Drawing.Point(403, 55);
            this.checkBoxRts.Name = "checkBoxRts";
            this.checkBoxRts.Size = new System.Drawing.Size(55, 21);
            this.checkBoxRts.TabIndex = 11;
            this.checkBoxRts.Text = "RTS";
            this.checkBoxRts.ThreeState = true;
            this.checkBoxRts.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseHWHandshake
            // 
            this.checkBoxUseHWHandshake.AutoSize = true;
            this.checkBoxUseHWHandshake.Enabled = false;
            this.checkBoxUseHWHandshake.Location = new System.Drawing.Point(23, 85);
            this.checkBoxUseHWHandshake.Name = "checkBoxUseHWHandshake";
            this.checkBoxUseHWHandshake.Size = new System.Drawing.Size(185, 21);
            this.checkBoxUseHWHandshake.TabIndex = 9;
            this.checkBoxUseHWHandshake.Text = "Аппар. управл. потоком";
            this.checkBoxUseHWHandshake.UseVisualStyleBackColor = true;
            this.checkBoxUseHWHandshake.CheckedChanged += new System.EventHandler(this.checkBoxRts_CheckedChanged);
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParity.Items.AddRange(new object[] {
            "Не пров.",
            "Нечет",
            "Чёт",
            "Всегда 1",
            "Всегда 0"});
            this.comboBoxParity.Location = new System.Drawing.Point(282, 52);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(102, 24);
            this.comboBoxParity.TabIndex = 8;
            // 
            // comboBoxSerSpeed
            // 
            this.comboBoxSerSpeed.CausesValidation = false;
            this.comboBoxSerSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSerSpeed.Location = new System.Drawing.Point(109, 51);
            this.comboBoxSerSpeed.Name = "comboBoxSerSpeed";
            this.comboBoxSerSpeed.Size = new System.Drawing.Size(82, 24);
            this.comboBoxSerSpeed.TabIndex = 7;
            // 
            // comboBoxSerPort
            // 
            this.comboBoxSerPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSerPort.Location = new System.Drawing.Point(75, 21);
            this.comboBoxSerPort.MaxDropDownItems = 10;
            this.comboBoxSerPort.Name = "comboBoxSerPort";
            this.comboBoxSerPort.Size = new System.Drawing.Size(309, 24);
            this.comboBoxSerPort.TabIndex = 6;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(69, 17);
            this.label5.TabIndex = 109;
            this.label5.Text = "Скорость";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(206, 55);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 17);
            this.label6.TabIndex = 110;
            this.label6.Text = "Чётность";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 25);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 17);
            this.label7.TabIndex = 108;
            this.label7.Text = "Порт";
            // 
            // tabPage_TcpIp
            // 
            this.tabPage_TcpIp.Controls.Add(this.groupBoxTcpControls);
            this.tabPage_TcpIp.ImageIndex = 2;
            this.tabPage_TcpIp.Location = new System.Drawing.Point(4, 39);
            this.tabPage_TcpIp.Name = "tabPage_TcpIp";
            this.tabPage_TcpIp.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_TcpIp.Size = new System.Drawing.Size(540, 185);
            this.tabPage_TcpIp.TabIndex = 1;
            this.tabPage_TcpIp.Text = "TCP/IP";
            this.tabPage_TcpIp.ToolTipText = "Соединение по TCP/IP (IPv4 и IPv6)";
            this.tabPage_TcpIp.UseVisualStyleBackColor = true;
            // 
            // groupBoxTcpControls
            // 
            this.groupBoxTcpControls.Controls.Add(this.checkBoxLAN);
            this.groupBoxTcpControls.Controls.Add(this.checkBoxServerMode);
            this.groupBoxTcpControls.Controls.Add(this.comboBoxIPEndPoints);
            this.groupBoxTcpControls.Controls.Add(this.label10);
            this.groupBoxTcpControls.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxTcpControls.Location = new System.Drawing.Point(3, 3);
            this.groupBoxTcpControls.Name = "groupBoxTcpControls";
            this.groupBoxTcpControls.Size = new System.Drawing.Size(534, 179);
            this.groupBoxTcpControls.TabIndex = 111;
            this.groupBoxTcpControls.TabStop = false;
            // 
            // checkBoxLAN
            // 
            this.checkBoxLAN.AutoSize = true;
            this.checkBoxLAN.Location = new System.Drawing.Point(6, 90);
            this.checkBoxLAN.Name = "checkBoxLAN";
            this.checkBoxLAN.Size = new System.Drawing.Size(173, 21);
            this.checkBoxLAN.TabIndex = 113;
            this.checkBoxLAN.Text = "Локальная сеть (LAN)";
            this.checkBoxLAN.UseVisualStyleBackColor = true;
            // 
            // checkBoxServerMode
            // 
            this.checkBoxServerMode.AutoSize = true;
            this.checkBoxServerMode.Location = new System.Drawing.Point(6, 63);
            this.checkBoxServerMode.Name = "checkBoxServerMode";
            this.checkBoxServerMode.Size = new System.Drawing.Size(128, 21);
            this.checkBoxServerMode.TabIndex = 15;
            this.checkBoxServerMode.Text = "Режим сервера";
            this.checkBoxServerMode.UseVisualStyleBackColor = true;
            this.checkBoxServerMode.CheckedChanged += new System.EventHandler(this.checkBoxServerMode_CheckedChanged);
            // 
            // comboBoxIPEndPoints
            // 
            this.comboBoxIPEndPoints.FormattingEnabled = true;
            this.comboBoxIPEndPoints.Location = new System.Drawing.Point(107, 22);
            this.comboBoxIPEndPoints.MaxDropDownItems = 11;
            this.comboBoxIPEndPoints.Name = "comboBoxIPEndPoints";
            this.comboBoxIPEndPoints.Size = new System.Drawing.Size(204, 24);
            this.comboBoxIPEndPoints.TabIndex = 14;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(2, 25);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(99, 17);
            this.label10.TabIndex = 112;
            this.label10.Text = "IP-адрес,порт";
            // 
            // tabPage_Modem
            // 
            this.tabPage_Modem.Controls.Add(this.groupBoxModem);
            this.tabPage_Modem.ImageKey = "gnome_modem_32х32.png";
            this.tabPage_Modem.Location = new System.Drawing.Point(4, 39);
            this.tabPage_Modem.Name = "tabPage_Modem";
            this.tabPage_Modem.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Modem.Size = new System.Drawing.Size(540, 185);
            this.tabPage_Modem.TabIndex = 2;
            this.tabPage_Modem.Text = "Модем";
            this.tabPage_Modem.ToolTipText = "Соединение по GSM-модему";
            this.tabPage_Modem.UseVisualStyleBackColor = true;
            // 
            // groupBoxModem
            // 
            this.groupBoxModem.Controls.Add(this.chbx_OutgoingCall);
            this.groupBoxModem.Controls.Add(this.label_ModemSettings);
            this.groupBoxModem.Controls.Add(this.comboBoxTelNumbers);
            this.groupBoxModem.Controls.Add(this.button_SetupModem);
            this.groupBoxModem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxModem.Location = new System.Drawing.Point(3, 3);
            this.groupBoxModem.Name = "groupBoxModem";
            this.groupBoxModem.Size = new System.Drawing.Size(534, 179);
            this.groupBoxModem.TabIndex = 113;
            this.groupBoxModem.TabStop = false;
            // 
            // chbx_OutgoingCall
            // 
            this.chbx_OutgoingCall.AutoSize = true;
            this.chbx_OutgoingCall.Checked = true;
            this.chbx_OutgoingCall.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbx_OutgoingCall.Location = new System.Drawing.Point(19, 24);
            this.chbx_OutgoingCall.Name = "chbx_OutgoingCall";
            this.chbx_OutgoingCall.Size = new System.Drawing.Size(101, 21);
            this.chbx_OutgoingCall.TabIndex = 116;
            this.chbx_OutgoingCall.Text = "исх. звонок";
            this.chbx_OutgoingCall.UseVisualStyleBackColor = true;
            this.chbx_OutgoingCall.CheckedChanged += new System.EventHandler(this.chbx_OutgoingCall_CheckedChanged);
            // 
            // label_ModemSettings
            // 
            this.label_ModemSettings.AutoSize = true;
            this.label_ModemSettings.Location = new System.Drawing.Point(6, 60);
            this.label_ModemSettings.Name = "label_ModemSettings";
            this.label_ModemSettings.Size = new System.Drawing.Size(56, 17);
            this.label_ModemSettings.TabIndex = 115;
            this.label_ModemSettings.Text = "Модем:";
            // 
            // comboBoxTelNumbers
            // 
            this.comboBoxTelNumbers.FormattingEnabled = true;
            this.comboBoxTelNumbers.Location = new System.Drawing.Point(133, 22);
            this.comboBoxTelNumbers.Name = "comboBoxTelNumbers";
            this.comboBoxTelNumbers.Size = new System.Drawing.Size(163, 24);
            this.comboBoxTelNumbers.TabIndex = 16;
            // 
            // button_SetupModem
            // 
            this.button_SetupModem.Location = new System.Drawing.Point(6, 92);
            this.button_SetupModem.Name = "button_SetupModem";
            this.button_SetupModem.Size = new System.Drawing.Size(297, 41);
            this.button_SetupModem.TabIndex = 17;
            this.button_SetupModem.Text = "Настроить модем";
            this.button_SetupModem.UseVisualStyleBackColor = true;
            this.button_SetupModem.Click += new System.EventHandler(this.button1_Click);
            // 
            // tabPage_Bth
            // 
            this.tabPage_Bth.Controls.Add(this.groupBox2);
            this.tabPage_Bth.Controls.Add(this.textBox2);
            this.tabPage_Bth.Controls.Add(this.textBox1);
            this.tabPage_Bth.Controls.Add(this.radioButton_SearchBthDevice);
            this.tabPage_Bth.Controls.Add(this.label9);
            this.tabPage_Bth.Controls.Add(this.label8);
            this.tabPage_Bth.ImageKey = "bluetooth-Vista-icon.png";
            this.tabPage_Bth.Location = new System.Drawing.Point(4, 39);
            this.tabPage_Bth.Name = "tabPage_Bth";
            this.tabPage_Bth.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Bth.Size = new System.Drawing.Size(540, 185);
            this.tabPage_Bth.TabIndex = 3;
            this.tabPage_Bth.Text = "Bluetooth";
            this.tabPage_Bth.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.button_Update_Adapters);
            this.groupBox2.Controls.Add(this.radioButton_UseBT40);
            this.groupBox2.Controls.Add(this.radioButton_UseHM15);
            this.groupBox2.Location = new System.Drawing.Point(6, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(352, 71);
            this.groupBox2.TabIndex = 118;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Локальное оборудование";
            // 
            // button_Update_Adapters
            // 
            this.button_Update_Adapters.Image = GALDELIX.Forms.Properties.Resources.arrow_circle_double;
            this.button_Update_Adapters.Location = new System.Drawing.Point(305, 22);
            this.button_Update_Adapters.Name = "button_Update_Adapters";
            this.button_Update_Adapters.Size = new System.Drawing.Size(35, 35);
            this.button_Update_Adapters.TabIndex = 113;
            this.button_Update_Adapters.UseVisualStyleBackColor = true;
            this.button_Update_Adapters.Click += new System.EventHandler(this.button_Update_Adapters_Click);
            // 
            // radioButton_UseBT40
            // 
            this.radioButton_UseBT40.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_UseBT40.Enabled = false;
            this.radioButton_UseBT40.Location = new System.Drawing.Point(155, 22);
            this.radioButton_UseBT40.Name = "radioButton_UseBT40";
            this.radioButton_UseBT40.Size = new System.Drawing.Size(135, 35);
            this.radioButton_UseBT40.TabIndex = 0;
            this.radioButton_UseBT40.TabStop = true;
            this.radioButton_UseBT40.Text = "Адаптер BT-4.0";
            this.radioButton_UseBT40.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_UseBT40.UseVisualStyleBackColor = true;
            // 
            // radioButton_UseHM15
            // 
            this.radioButton_UseHM15.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_UseHM15.Enabled = false;
            this.radioButton_UseHM15.Location = new System.Drawing.Point(13, 22);
            this.radioButton_UseHM15.Name = "radioButton_UseHM15";
            this.radioButton_UseHM15.Size = new System.Drawing.Size(135, 35);
            this.radioButton_UseHM15.TabIndex = 0;
            this.radioButton_UseHM15.TabStop = true;
            this.radioButton_UseHM15.Text = "Адаптер HM-15";
            this.radioButton_UseHM15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_UseHM15.UseVisualStyleBackColor = true;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(117, 143);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(202, 23);
            this.textBox2.TabIndex = 117;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(117, 105);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(202, 23);
            this.textBox1.TabIndex = 116;
            // 
            // radioButton_SearchBthDevice
            // 
            this.radioButton_SearchBthDevice.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_SearchBthDevice.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButton_SearchBthDevice.ImageKey = "search.png";
            this.radioButton_SearchBthDevice.ImageList = this.imageList1;
            this.radioButton_SearchBthDevice.Location = new System.Drawing.Point(338, 105);
            this.radioButton_SearchBthDevice.Name = "radioButton_SearchBthDevice";
            this.radioButton_SearchBthDevice.Size = new System.Drawing.Size(130, 61);
            this.radioButton_SearchBthDevice.TabIndex = 115;
            this.radioButton_SearchBthDevice.Text = "Найти";
            this.radioButton_SearchBthDevice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_SearchBthDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButton_SearchBthDevice.UseVisualStyleBackColor = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "DB-9-2-32х32.png");
            this.imageList1.Images.SetKeyName(1, "gnome_modem_32х32.png");
            this.imageList1.Images.SetKeyName(2, "tcp_ip_32[32.png");
            this.imageList1.Images.SetKeyName(3, "bluetooth-Vista-icon.png");
            this.imageList1.Images.SetKeyName(4, "search.png");
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 143);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(81, 17);
            this.label9.TabIndex = 0;
            this.label9.Text = "MAC-адрес";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 108);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(84, 17);
            this.label8.TabIndex = 0;
            this.label8.Text = "Устройство";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Enabled = false;
            this.numericUpDown1.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDown1.Location = new System.Drawing.Point(501, 115);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(73, 23);
            this.numericUpDown1.TabIndex = 19;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(360, 84);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 17);
            this.label1.TabIndex = 103;
            this.label1.Text = "Адрес на шине";
            // 
            // numericUpDownAddress
            // 
            this.numericUpDownAddress.Location = new System.Drawing.Point(501, 81);
            this.numericUpDownAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAddress.Name = "numericUpDownAddress";
            this.numericUpDownAddress.Size = new System.Drawing.Size(73, 23);
            this.numericUpDownAddress.TabIndex = 3;
            this.numericUpDownAddress.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownAddress.Value = new decimal(new int[] {
            255,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 49);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 17);
            this.label2.TabIndex = 101;
            this.label2.Text = "Прибор";
            // 
            // comboBoxSelectedDevice
            // 
            this.comboBoxSelectedDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSelectedDevice.FormattingEnabled = true;
            this.comboBoxSelectedDevice.Location = new System.Drawing.Point(93, 45);
            this.comboBoxSelectedDevice.Name = "comboBoxSelectedDevice";
            this.comboBoxSelectedDevice.Size = new System.Drawing.Size(317, 24);
            this.comboBoxSelectedDevice.TabIndex = 1;
            this.comboBoxSelectedDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxSelectedDevice_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(92, 118);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(79, 17);
            this.label3.TabIndex = 102;
            this.label3.Text = "Версия КП";
            // 
            // comboBoxFWvers
            // 
            this.comboBoxFWvers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFWvers.FormattingEnabled = true;
            this.comboBoxFWvers.Location = new System.Drawing.Point(180, 114);
            this.comboBoxFWvers.Name = "comboBoxFWvers";
            this.comboBoxFWvers.Size = new System.Drawing.Size(159, 24);
            this.comboBoxFWvers.TabIndex = 2;
            // 
            // buttonAddSlaveDevice
            // 
            this.buttonAddSlaveDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonAddSlaveDevice.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddSlaveDevice.Image")));
            this.buttonAddSlaveDevice.Location = new System.Drawing.Point(423, 4);
            this.buttonAddSlaveDevice.Name = "buttonAddSlaveDevice";
            this.buttonAddSlaveDevice.Size = new System.Drawing.Size(151, 65);
            this.buttonAddSlaveDevice.TabIndex = 5;
            this.buttonAddSlaveDevice.Text = "Добавить";
            this.buttonAddSlaveDevice.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonAddSlaveDevice.UseVisualStyleBackColor = true;
            this.buttonAddSlaveDevice.Click += new System.EventHandler(this.buttonAddSlaveDevice_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(13, 12);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(106, 17);
            this.label11.TabIndex = 104;
            this.label11.Text = "Наименование";
            // 
            // textBoxAdditionalInfo
            // 
            this.textBoxAdditionalInfo.Location = new System.Drawing.Point(140, 9);
            this.textBoxAdditionalInfo.Name = "textBoxAdditionalInfo";
            this.textBoxAdditionalInfo.Size = new System.Drawing.Size(270, 23);
            this.textBoxAdditionalInfo.TabIndex = 4;
            this.textBoxAdditionalInfo.TextChanged += new System.EventHandler(this.textBoxAdditionalInfo_TextChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(13, 77);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.TabIndex = 107;
            this.pictureBox1.TabStop = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(93, 84);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 17);
            this.label4.TabIndex = 109;
            this.label4.Text = "Протокол";
            // 
            // comboBox_Protocol
            // 
            this.comboBox_Protocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Protocol.FormattingEnabled = true;
            this.comboBox_Protocol.Location = new System.Drawing.Point(180, 80);
            this.comboBox_Protocol.Name = "comboBox_Protocol";
            this.comboBox_Protocol.Size = new System.Drawing.Size(159, 24);
            this.comboBox_Protocol.TabIndex = 110;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(360, 118);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(130, 17);
            this.label12.TabIndex = 111;
            this.label12.Text = "Доп. задержка, мс";
            // 
            // FormNewOrEditConnection_v2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 416);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.comboBox_Protocol);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.textBoxAdditionalInfo);
            this.Controls.Add(this.buttonAddSlaveDevice);
            this.Controls.Add(this.comboBoxFWvers);
            this.Controls.Add(this.comboBoxSelectedDevice);
            this.Controls.Add(this.numericUpDownAddress);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximumSize = new System.Drawing.Size(600, 450);
            this.MinimumSize = new System.Drawing.Size(600, 450);
            this.Name = "FormNewOrEditConnection_v2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Добавить устройство";
            this.Load += new System.EventHandler(this.FormNewOrEditConnection_Load);
            this.groupBox1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage_SerialPort.ResumeLayout(false);
            this.groupBoxSerialControls.ResumeLayout(false);
            this.groupBoxSerialControls.PerformLayout();
            this.tabPage_TcpIp.ResumeLayout(false);
            this.groupBoxTcpControls.ResumeLayout(false);
            this.groupBoxTcpControls.PerformLayout();
            this.tabPage_Modem.ResumeLayout(false);
            this.groupBoxModem.ResumeLayout(false);
            this.groupBoxModem.PerformLayout();
            this.tabPage_Bth.ResumeLayout(false);
            this.tabPage_Bth.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownAddress;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxSelectedDevice;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxFWvers;
        private System.Windows.Forms.CheckBox checkBoxDtr;
        private System.Windows.Forms.CheckBox checkBoxRts;
        private System.Windows.Forms.CheckBox checkBoxUseHWHandshake;
        private System.Windows.Forms.ComboBox comboBoxParity;
        private System.Windows.Forms.ComboBox comboBoxSerSpeed;
        private System.Windows.Forms.ComboBox comboBoxSerPort;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBoxIPEndPoints;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox groupBoxModem;
        private System.Windows.Forms.Button button_SetupModem;
        private System.Windows.Forms.Button buttonAddSlaveDevice;
        private System.Windows.Forms.ComboBox comboBoxTelNumbers;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxAdditionalInfo;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.CheckBox checkBoxServerMode;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonUpdateSerialPorts;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Button buttonSearchSerialDevices;
        private System.Windows.Forms.Label label_ModemSettings;
        private System.Windows.Forms.CheckBox chbx_OutgoingCall;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage_SerialPort;
        private System.Windows.Forms.TabPage tabPage_TcpIp;
        private System.Windows.Forms.TabPage tabPage_Modem;
        private System.Windows.Forms.TabPage tabPage_Bth;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.GroupBox groupBoxTcpControls;
        private System.Windows.Forms.GroupBox groupBoxSerialControls;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton radioButton_SearchBthDevice;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.CheckBox checkBox_TwoStopBits;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButton_UseBT40;
        private System.Windows.Forms.RadioButton radioButton_UseHM15;
        private System.Windows.Forms.Button button_Update_Adapters;
        private System.Windows.Forms.CheckBox checkBoxLAN;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBox_Protocol;
        private System.Windows.Forms.Label label12;
    }
}
