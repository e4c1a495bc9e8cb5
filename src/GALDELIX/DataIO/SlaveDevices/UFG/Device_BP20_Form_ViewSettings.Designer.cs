namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class Device_BP20_Form_ViewSettings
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Device_BP20_Form_ViewSettings));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.rdbtn_OffsetsCoeffs = new System.Windows.Forms.RadioButton();
            this.rdbtn_Points = new System.Windows.Forms.RadioButton();
            this.textBox_Channels = new System.Windows.Forms.TextBox();
            this.button_Print = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.textBox_Dy = new System.Windows.Forms.TextBox();
            this.textBox_Model = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button_ReadValues = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_FWVersion = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_SerNum = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_Device = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.dataGridView_Settings = new System.Windows.Forms.DataGridView();
            this.Column_Settings_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Settings_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Settings_MeasUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridView_Calibration = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Calibrate_Ray_8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tlp_Table_Settings = new System.Windows.Forms.TableLayoutPanel();
            this.tlp_Table_Calibration = new System.Windows.Forms.TableLayoutPanel();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Settings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Calibration)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tlp_Table_Settings.SuspendLayout();
            this.tlp_Table_Calibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Подсказка";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 640);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1234, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 42;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(1219, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 20);
            this.toolStripProgressBar1.Visible = false;
            // 
            // rdbtn_OffsetsCoeffs
            // 
            this.rdbtn_OffsetsCoeffs.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtn_OffsetsCoeffs.Image = global::GALDELIX.Forms.Properties.Resources.Vector;
            this.rdbtn_OffsetsCoeffs.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdbtn_OffsetsCoeffs.Location = new System.Drawing.Point(9, 58);
            this.rdbtn_OffsetsCoeffs.Name = "rdbtn_OffsetsCoeffs";
            this.rdbtn_OffsetsCoeffs.Size = new System.Drawing.Size(438, 43);
            this.rdbtn_OffsetsCoeffs.TabIndex = 47;
            this.rdbtn_OffsetsCoeffs.TabStop = true;
            this.rdbtn_OffsetsCoeffs.Text = "Линеаризация: \"Скорость-Коэффициент\"";
            this.rdbtn_OffsetsCoeffs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbtn_OffsetsCoeffs.UseVisualStyleBackColor = true;
            // 
            // rdbtn_Points
            // 
            this.rdbtn_Points.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtn_Points.Image = global::GALDELIX.Forms.Properties.Resources.Line;
            this.rdbtn_Points.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdbtn_Points.Location = new System.Drawing.Point(9, 9);
            this.rdbtn_Points.Name = "rdbtn_Points";
            this.rdbtn_Points.Size = new System.Drawing.Size(438, 43);
            this.rdbtn_Points.TabIndex = 46;
            this.rdbtn_Points.TabStop = true;
            this.rdbtn_Points.Text = "Линеаризация: \"Вход-Выход\"";
            this.rdbtn_Points.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rdbtn_Points.UseVisualStyleBackColor = true;
            // 
            // textBox_Channels
            // 
            this.textBox_Channels.Location = new System.Drawing.Point(1031, 51);
            this.textBox_Channels.Name = "textBox_Channels";
            this.textBox_Channels.ReadOnly = true;
            this.textBox_Channels.Size = new System.Drawing.Size(188, 29);
            this.textBox_Channels.TabIndex = 45;
            this.textBox_Channels.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // button_Print
            // 
            this.button_Print.Enabled = false;
            this.button_Print.Image = ((System.Drawing.Image)(resources.GetObject("button_Print.Image")));
            this.button_Print.Location = new System.Drawing.Point(381, 107);
            this.button_Print.Name = "button_Print";
            this.button_Print.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.button_Print.Size = new System.Drawing.Size(66, 66);
            this.button_Print.TabIndex = 45;
            this.button_Print.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_Print.UseVisualStyleBackColor = true;
            this.button_Print.Click += new System.EventHandler(this.button_Print_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Enabled = false;
            this.button_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("button_Cancel.Image")));
            this.button_Cancel.Location = new System.Drawing.Point(195, 107);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.button_Cancel.Size = new System.Drawing.Size(180, 66);
            this.button_Cancel.TabIndex = 45;
            this.button_Cancel.Text = "СТОП";
            this.button_Cancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // textBox_Dy
            // 
            this.textBox_Dy.Location = new System.Drawing.Point(1031, 16);
            this.textBox_Dy.Name = "textBox_Dy";
            this.textBox_Dy.ReadOnly = true;
            this.textBox_Dy.Size = new System.Drawing.Size(188, 29);
            this.textBox_Dy.TabIndex = 45;
            this.textBox_Dy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_Model
            // 
            this.textBox_Model.Location = new System.Drawing.Point(587, 120);
            this.textBox_Model.Name = "textBox_Model";
            this.textBox_Model.ReadOnly = true;
            this.textBox_Model.Size = new System.Drawing.Size(149, 29);
            this.textBox_Model.TabIndex = 44;
            this.textBox_Model.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(742, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(273, 24);
            this.label2.TabIndex = 43;
            this.label2.Text = "Кол-во акустических каналов";
            // 
            // button_ReadValues
            // 
            this.button_ReadValues.Enabled = false;
            this.button_ReadValues.Image = ((System.Drawing.Image)(resources.GetObject("button_ReadValues.Image")));
            this.button_ReadValues.Location = new System.Drawing.Point(9, 107);
            this.button_ReadValues.Name = "button_ReadValues";
            this.button_ReadValues.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.button_ReadValues.Size = new System.Drawing.Size(180, 66);
            this.button_ReadValues.TabIndex = 41;
            this.button_ReadValues.Text = "Считать";
            this.button_ReadValues.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button_ReadValues.UseVisualStyleBackColor = true;
            this.button_ReadValues.Click += new System.EventHandler(this.button_ReadValues_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(742, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(279, 24);
            this.label1.TabIndex = 42;
            this.label1.Text = "Внутренний диаметр УПР, мм";
            // 
            // textBox_FWVersion
            // 
            this.textBox_FWVersion.Location = new System.Drawing.Point(587, 50);
            this.textBox_FWVersion.Name = "textBox_FWVersion";
            this.textBox_FWVersion.ReadOnly = true;
            this.textBox_FWVersion.Size = new System.Drawing.Size(149, 29);
            this.textBox_FWVersion.TabIndex = 44;
            this.textBox_FWVersion.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(464, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(117, 24);
            this.label3.TabIndex = 43;
            this.label3.Text = "Устройство";
            // 
            // textBox_SerNum
            // 
            this.textBox_SerNum.Location = new System.Drawing.Point(587, 85);
            this.textBox_SerNum.Name = "textBox_SerNum";
            this.textBox_SerNum.ReadOnly = true;
            this.textBox_SerNum.Size = new System.Drawing.Size(149, 29);
            this.textBox_SerNum.TabIndex = 44;
            this.textBox_SerNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(507, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 24);
            this.label4.TabIndex = 43;
            this.label4.Text = "Зав. №";
            // 
            // textBox_Device
            // 
            this.textBox_Device.Location = new System.Drawing.Point(587, 15);
            this.textBox_Device.Name = "textBox_Device";
            this.textBox_Device.ReadOnly = true;
            this.textBox_Device.Size = new System.Drawing.Size(149, 29);
            this.textBox_Device.TabIndex = 44;
            this.textBox_Device.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(473, 53);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(108, 24);
            this.label5.TabIndex = 43;
            this.label5.Text = "Версия ПО";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(500, 123);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 24);
            this.label6.TabIndex = 43;
            this.label6.Text = "Модель";
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.ForeColor = System.Drawing.Color.Orange;
            this.label8.Location = new System.Drawing.Point(3, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(700, 50);
            this.label8.TabIndex = 1;
            this.label8.Text = "Таблица калибровки:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(512, 50);
            this.label7.TabIndex = 0;
            this.label7.Text = "Таблица настроек:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dataGridView_Settings
            // 
            this.dataGridView_Settings.AllowUserToAddRows = false;
            this.dataGridView_Settings.AllowUserToDeleteRows = false;
            this.dataGridView_Settings.AllowUserToResizeColumns = false;
            this.dataGridView_Settings.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_Settings.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_Settings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Settings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Settings_Name,
            this.Column_Settings_Value,
            this.Column_Settings_MeasUnit});
            this.dataGridView_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_Settings.Location = new System.Drawing.Point(3, 53);
            this.dataGridView_Settings.Name = "dataGridView_Settings";
            this.dataGridView_Settings.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_Settings.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_Settings.RowHeadersWidth = 70;
            this.dataGridView_Settings.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView_Settings.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dataGridView_Settings.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_Settings.RowTemplate.Height = 40;
            this.dataGridView_Settings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_Settings.ShowCellErrors = false;
            this.dataGridView_Settings.ShowEditingIcon = false;
            this.dataGridView_Settings.ShowRowErrors = false;
            this.dataGridView_Settings.Size = new System.Drawing.Size(512, 389);
            this.dataGridView_Settings.TabIndex = 2;
            // 
            // Column_Settings_Name
            // 
            this.Column_Settings_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Column_Settings_Name.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column_Settings_Name.HeaderText = "Наименование";
            this.Column_Settings_Name.Name = "Column_Settings_Name";
            this.Column_Settings_Name.ReadOnly = true;
            this.Column_Settings_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Settings_Value
            // 
            this.Column_Settings_Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Settings_Value.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column_Settings_Value.HeaderText = "Значение";
            this.Column_Settings_Value.Name = "Column_Settings_Value";
            this.Column_Settings_Value.ReadOnly = true;
            this.Column_Settings_Value.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_Settings_Value.Width = 110;
            // 
            // Column_Settings_MeasUnit
            // 
            this.Column_Settings_MeasUnit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Column_Settings_MeasUnit.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column_Settings_MeasUnit.HeaderText = "Ед.изм.";
            this.Column_Settings_MeasUnit.Name = "Column_Settings_MeasUnit";
            this.Column_Settings_MeasUnit.ReadOnly = true;
            this.Column_Settings_MeasUnit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridView_Calibration
            // 
            this.dataGridView_Calibration.AllowUserToAddRows = false;
            this.dataGridView_Calibration.AllowUserToDeleteRows = false;
            this.dataGridView_Calibration.AllowUserToResizeColumns = false;
            this.dataGridView_Calibration.AllowUserToResizeRows = false;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_Calibration.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridView_Calibration.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Calibration.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.Column_Calibrate_Ray_1,
            this.Column_Calibrate_Ray_2,
            this.Column_Calibrate_Ray_3,
            this.Column_Calibrate_Ray_4,
            this.Column_Calibrate_Ray_5,
            this.Column_Calibrate_Ray_6,
            this.Column_Calibrate_Ray_7,
            this.Column_Calibrate_Ray_8});
            this.dataGridView_Calibration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_Calibration.Location = new System.Drawing.Point(3, 53);
            this.dataGridView_Calibration.Name = "dataGridView_Calibration";
            this.dataGridView_Calibration.ReadOnly = true;
            this.dataGridView_Calibration.RowHeadersVisible = false;
            this.dataGridView_Calibration.RowHeadersWidth = 70;
            this.dataGridView_Calibration.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_Calibration.RowsDefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridView_Calibration.RowTemplate.Height = 40;
            this.dataGridView_Calibration.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_Calibration.ShowCellErrors = false;
            this.dataGridView_Calibration.ShowEditingIcon = false;
            this.dataGridView_Calibration.ShowRowErrors = false;
            this.dataGridView_Calibration.Size = new System.Drawing.Size(700, 389);
            this.dataGridView_Calibration.TabIndex = 3;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn1.HeaderText = "Наименование";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 200;
            // 
            // Column_Calibrate_Ray_1
            // 
            this.Column_Calibrate_Ray_1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_1.DefaultCellStyle = dataGridViewCellStyle8;
            this.Column_Calibrate_Ray_1.HeaderText = "Знач. (К1)";
            this.Column_Calibrate_Ray_1.MinimumWidth = 100;
            this.Column_Calibrate_Ray_1.Name = "Column_Calibrate_Ray_1";
            this.Column_Calibrate_Ray_1.ReadOnly = true;
            this.Column_Calibrate_Ray_1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Calibrate_Ray_2
            // 
            this.Column_Calibrate_Ray_2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_2.DefaultCellStyle = dataGridViewCellStyle9;
            this.Column_Calibrate_Ray_2.HeaderText = "Знач. (К2)";
            this.Column_Calibrate_Ray_2.MinimumWidth = 100;
            this.Column_Calibrate_Ray_2.Name = "Column_Calibrate_Ray_2";
            this.Column_Calibrate_Ray_2.ReadOnly = true;
            this.Column_Calibrate_Ray_2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Calibrate_Ray_3
            // 
            this.Column_Calibrate_Ray_3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_3.DefaultCellStyle = dataGridViewCellStyle10;
            this.Column_Calibrate_Ray_3.HeaderText = "Знач. (К3)";
            this.Column_Calibrate_Ray_3.MinimumWidth = 100;
            this.Column_Calibrate_Ray_3.Name = "Column_Calibrate_Ray_3";
            this.Column_Calibrate_Ray_3.ReadOnly = true;
            this.Column_Calibrate_Ray_3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Calibrate_Ray_4
            // 
            this.Column_Calibrate_Ray_4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_4.DefaultCellStyle = dataGridViewCellStyle11;
            this.Column_Calibrate_Ray_4.HeaderText = "Знач. (К4)";
            this.Column_Calibrate_Ray_4.MinimumWidth = 100;
            this.Column_Calibrate_Ray_4.Name = "Column_Calibrate_Ray_4";
            this.Column_Calibrate_Ray_4.ReadOnly = true;
            this.Column_Calibrate_Ray_4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Calibrate_Ray_5
            // 
            this.Column_Calibrate_Ray_5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_5.DefaultCellStyle = dataGridViewCellStyle12;
            this.Column_Calibrate_Ray_5.HeaderText = "Знач. (К5)";
            this.Column_Calibrate_Ray_5.MinimumWidth = 100;
            this.Column_Calibrate_Ray_5.Name = "Column_Calibrate_Ray_5";
            this.Column_Calibrate_Ray_5.ReadOnly = true;
            this.Column_Calibrate_Ray_5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Calibrate_Ray_6
            // 
            this.Column_Calibrate_Ray_6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_6.DefaultCellStyle = dataGridViewCellStyle13;
            this.Column_Calibrate_Ray_6.HeaderText = "Знач. (К6)";
            this.Column_Calibrate_Ray_6.MinimumWidth = 100;
            this.Column_Calibrate_Ray_6.Name = "Column_Calibrate_Ray_6";
            this.Column_Calibrate_Ray_6.ReadOnly = true;
            this.Column_Calibrate_Ray_6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Calibrate_Ray_7
            // 
            this.Column_Calibrate_Ray_7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_7.DefaultCellStyle = dataGridViewCellStyle14;
            this.Column_Calibrate_Ray_7.HeaderText = "Знач. (К7)";
            this.Column_Calibrate_Ray_7.MinimumWidth = 100;
            this.Column_Calibrate_Ray_7.Name = "Column_Calibrate_Ray_7";
            this.Column_Calibrate_Ray_7.ReadOnly = true;
            this.Column_Calibrate_Ray_7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Calibrate_Ray_8
            // 
            this.Column_Calibrate_Ray_8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_Calibrate_Ray_8.DefaultCellStyle = dataGridViewCellStyle15;
            this.Column_Calibrate_Ray_8.HeaderText = "Знач. (К8)";
            this.Column_Calibrate_Ray_8.MinimumWidth = 100;
            this.Column_Calibrate_Ray_8.Name = "Column_Calibrate_Ray_8";
            this.Column_Calibrate_Ray_8.ReadOnly = true;
            this.Column_Calibrate_Ray_8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 189F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(1234, 640);
            this.tableLayoutPanel2.TabIndex = 44;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdbtn_OffsetsCoeffs);
            this.panel1.Controls.Add(this.button_ReadValues);
            this.panel1.Controls.Add(this.rdbtn_Points);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.textBox_Channels);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.button_Print);
            this.panel1.Controls.Add(this.textBox_Device);
            this.panel1.Controls.Add(this.button_Cancel);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.textBox_Dy);
            this.panel1.Controls.Add(this.textBox_SerNum);
            this.panel1.Controls.Add(this.textBox_Model);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textBox_FWVersion);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1228, 183);
            this.panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 192);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tlp_Table_Settings);
            this.splitContainer1.Panel1MinSize = 500;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tlp_Table_Calibration);
            this.splitContainer1.Size = new System.Drawing.Size(1228, 445);
            this.splitContainer1.SplitterDistance = 518;
            this.splitContainer1.TabIndex = 4;
            // 
            // tlp_Table_Settings
            // 
            this.tlp_Table_Settings.ColumnCount = 1;
            this.tlp_Table_Settings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_Table_Settings.Controls.Add(this.label7, 0, 0);
            this.tlp_Table_Settings.Controls.Add(this.dataGridView_Settings, 0, 1);
            this.tlp_Table_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_Table_Settings.Location = new System.Drawing.Point(0, 0);
            this.tlp_Table_Settings.Name = "tlp_Table_Settings";
            this.tlp_Table_Settings.RowCount = 2;
            this.tlp_Table_Settings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlp_Table_Settings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_Table_Settings.Size = new System.Drawing.Size(518, 445);
            this.tlp_Table_Settings.TabIndex = 0;
            // 
            // tlp_Table_Calibration
            // 
            this.tlp_Table_Calibration.ColumnCount = 1;
            this.tlp_Table_Calibration.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_Table_Calibration.Controls.Add(this.dataGridView_Calibration, 0, 1);
            this.tlp_Table_Calibration.Controls.Add(this.label8, 0, 0);
            this.tlp_Table_Calibration.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_Table_Calibration.Location = new System.Drawing.Point(0, 0);
            this.tlp_Table_Calibration.Name = "tlp_Table_Calibration";
            this.tlp_Table_Calibration.RowCount = 2;
            this.tlp_Table_Calibration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlp_Table_Calibration.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlp_Table_Calibration.Size = new System.Drawing.Size(706, 445);
            this.tlp_Table_Calibration.TabIndex = 0;
            // 
            // Device_BP20_Form_ViewSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1234, 662);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.statusStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(640, 300);
            this.Name = "Device_BP20_Form_ViewSettings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Отчёт по настроечным параметрам";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Device_BP20_Form_ViewSettings_FormClosing);
            this.Load += new System.EventHandler(this.Device_BP20_Form_ViewSettings_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Settings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Calibration)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tlp_Table_Settings.ResumeLayout(false);
            this.tlp_Table_Calibration.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button button_ReadValues;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_Model;
        private System.Windows.Forms.TextBox textBox_FWVersion;
        private System.Windows.Forms.TextBox textBox_SerNum;
        private System.Windows.Forms.TextBox textBox_Device;
        private System.Windows.Forms.TextBox textBox_Channels;
        private System.Windows.Forms.TextBox textBox_Dy;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DataGridView dataGridView_Settings;
        private System.Windows.Forms.DataGridView dataGridView_Calibration;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Settings_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Settings_Value;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Settings_MeasUnit;
        private System.Windows.Forms.Button button_Print;
        private System.Windows.Forms.RadioButton rdbtn_OffsetsCoeffs;
        private System.Windows.Forms.RadioButton rdbtn_Points;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_5;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_6;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_7;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Calibrate_Ray_8;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tlp_Table_Settings;
        private System.Windows.Forms.TableLayoutPanel tlp_Table_Calibration;
    }
}
