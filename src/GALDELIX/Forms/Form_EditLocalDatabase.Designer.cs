namespace GALDELIX.Forms
{
    partial class Form_EditLocalDatabase
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.dgv_Abonents_ContentDB = new System.Windows.Forms.DataGridView();
            this.txbx_Abonent_Name = new System.Windows.Forms.TextBox();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbx_Abonent_Country = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbx_Abonent_Region = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbx_Abonent_City = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbx_Abonent_District = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbx_Abonent_Street = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txbx_Abonent_House = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txbx_Abonent_Room = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tp_Abonents = new System.Windows.Forms.TabPage();
            this.dgv_Objects_ContentDB = new System.Windows.Forms.DataGridView();
            this.txbx_Object_Name = new System.Windows.Forms.TextBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cmbx_Object_Country = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cmbx_Object_Region = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbx_Object_City = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cmbx_Object_District = new System.Windows.Forms.ComboBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbx_Object_Street = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txbx_Object_House = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txbx_Object_Room = new System.Windows.Forms.TextBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.tp_Objects = new System.Windows.Forms.TabPage();
            this.dgv_Reports_ContentDB = new System.Windows.Forms.DataGridView();
            this.txbx_Report_Name = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cmbx_Report_DeviceType = new System.Windows.Forms.ComboBox();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.chlbx_Report_1Month = new System.Windows.Forms.CheckedListBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chlbx_Report_Daily = new System.Windows.Forms.CheckedListBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chlbx_Report_1Day = new System.Windows.Forms.CheckedListBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chlbx_Report_Hourly = new System.Windows.Forms.CheckedListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tlp_Reports = new System.Windows.Forms.TableLayoutPanel();
            this.tp_ReportSettings = new System.Windows.Forms.TabPage();
            this.dgv_DevType_ContentDB = new System.Windows.Forms.DataGridView();
            this.txbx_DevType_Name = new System.Windows.Forms.TextBox();
            this.groupBox25 = new System.Windows.Forms.GroupBox();
            this.txbx_DevType_Rep1Month = new System.Windows.Forms.TextBox();
            this.groupBox24 = new System.Windows.Forms.GroupBox();
            this.txbx_DevType_RepDaily = new System.Windows.Forms.TextBox();
            this.groupBox22 = new System.Windows.Forms.GroupBox();
            this.txbx_DevType_Rep1Day = new System.Windows.Forms.TextBox();
            this.groupBox23 = new System.Windows.Forms.GroupBox();
            this.txbx_DevType_RepHourly = new System.Windows.Forms.TextBox();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel10 = new System.Windows.Forms.TableLayoutPanel();
            this.tp_DevTypes = new System.Windows.Forms.TabPage();
            this.dgv_Devices_ContentDB = new System.Windows.Forms.DataGridView();
            this.txbx_Device_Name = new System.Windows.Forms.TextBox();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.txbx_Device_AbonentSummary = new System.Windows.Forms.TextBox();
            this.cmbx_Device_Abonent = new System.Windows.Forms.ComboBox();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.txbx_Device_ObjectSummary = new System.Windows.Forms.TextBox();
            this.cmbx_Device_Object = new System.Windows.Forms.ComboBox();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.txbx_Device_ReportSummary = new System.Windows.Forms.TextBox();
            this.cmbx_Device_Report = new System.Windows.Forms.ComboBox();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.txbx_Device_DevTypeSummary = new System.Windows.Forms.TextBox();
            this.cmbx_Device_DeviceType = new System.Windows.Forms.ComboBox();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.tlp_Devices = new System.Windows.Forms.TableLayoutPanel();
            this.tp_Devices = new System.Windows.Forms.TabPage();
            this.btn_Record_Add = new System.Windows.Forms.Button();
            this.btn_Record_Save = new System.Windows.Forms.Button();
            this.btn_Record_Delete = new System.Windows.Forms.Button();
            this.btn_Record_Export = new System.Windows.Forms.Button();
            this.btn_Record_Import = new System.Windows.Forms.Button();
            this.btn_Refresh = new System.Windows.Forms.Button();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.tc_TablesDB = new System.Windows.Forms.TabControl();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Abonents_ContentDB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Objects_ContentDB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Reports_ContentDB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DevType_ContentDB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Devices_ContentDB)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_Abonents_ContentDB
            // 
            this.dgv_Abonents_ContentDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Abonents_ContentDB.ReadOnly = true;
            this.dgv_Abonents_ContentDB.AllowUserToAddRows = false;
            this.dgv_Abonents_ContentDB.AllowUserToDeleteRows = false;
            this.dgv_Abonents_ContentDB.MultiSelect = false;
            this.dgv_Abonents_ContentDB.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Abonents_ContentDB.RowHeadersVisible = false;
            this.dgv_Abonents_ContentDB.SelectionChanged += new System.EventHandler(this.dgv_Abonents_ContentDB_SelectionChanged);
            this.dgv_Abonents_ContentDB.Name = "dgv_Abonents_ContentDB";
            // 
            // txbx_Abonent_Name
            // 
            this.txbx_Abonent_Name.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Abonent_Name.Name = "txbx_Abonent_Name";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.txbx_Abonent_Name);
            this.groupBox10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox10.Text = "Название абонента";
            this.groupBox10.Name = "groupBox10";
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Text = "Страна";
            this.label1.AutoSize = false;
            this.label1.Height = 18;
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label1.Name = "label1";
            // 
            // cmbx_Abonent_Country
            // 
            this.cmbx_Abonent_Country.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Abonent_Country.Name = "cmbx_Abonent_Country";
            // 
            // label2
            // 
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Text = "Регион";
            this.label2.AutoSize = false;
            this.label2.Height = 18;
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label2.Name = "label2";
            // 
            // cmbx_Abonent_Region
            // 
            this.cmbx_Abonent_Region.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Abonent_Region.Name = "cmbx_Abonent_Region";
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Text = "Населённый пункт";
            this.label3.AutoSize = false;
            this.label3.Height = 18;
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label3.Name = "label3";
            // 
            // cmbx_Abonent_City
            // 
            this.cmbx_Abonent_City.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Abonent_City.Name = "cmbx_Abonent_City";
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Text = "Район";
            this.label4.AutoSize = false;
            this.label4.Height = 18;
            this.label4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label4.Name = "label4";
            // 
            // cmbx_Abonent_District
            // 
            this.cmbx_Abonent_District.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Abonent_District.Name = "cmbx_Abonent_District";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbx_Abonent_District);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.cmbx_Abonent_City);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.cmbx_Abonent_Region);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cmbx_Abonent_Country);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Name = "panel1";
            // 
            // label5
            // 
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Text = "Улица";
            this.label5.AutoSize = false;
            this.label5.Height = 18;
            this.label5.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label5.Name = "label5";
            // 
            // cmbx_Abonent_Street
            // 
            this.cmbx_Abonent_Street.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Abonent_Street.Name = "cmbx_Abonent_Street";
            // 
            // label6
            // 
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.Text = "Дом";
            this.label6.AutoSize = false;
            this.label6.Height = 18;
            this.label6.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label6.Name = "label6";
            // 
            // txbx_Abonent_House
            // 
            this.txbx_Abonent_House.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Abonent_House.Name = "txbx_Abonent_House";
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Top;
            this.label7.Text = "Квартира/Офис";
            this.label7.AutoSize = false;
            this.label7.Height = 18;
            this.label7.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label7.Name = "label7";
            // 
            // txbx_Abonent_Room
            // 
            this.txbx_Abonent_Room.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Abonent_Room.Name = "txbx_Abonent_Room";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txbx_Abonent_Room);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.txbx_Abonent_House);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.cmbx_Abonent_Street);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel2, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.tableLayoutPanel2);
            this.groupBox9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox9.Text = "Адрес";
            this.groupBox9.Name = "groupBox9";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.dgv_Abonents_ContentDB, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox10, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox9, 1, 1);
            this.tableLayoutPanel1.SetRowSpan(this.dgv_Abonents_ContentDB, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tp_Abonents
            // 
            this.tp_Abonents.Controls.Add(this.tableLayoutPanel1);
            this.tp_Abonents.Text = "Абоненты";
            this.tp_Abonents.UseVisualStyleBackColor = true;
            this.tp_Abonents.Name = "tp_Abonents";
            // 
            // dgv_Objects_ContentDB
            // 
            this.dgv_Objects_ContentDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Objects_ContentDB.ReadOnly = true;
            this.dgv_Objects_ContentDB.AllowUserToAddRows = false;
            this.dgv_Objects_ContentDB.AllowUserToDeleteRows = false;
            this.dgv_Objects_ContentDB.MultiSelect = false;
            this.dgv_Objects_ContentDB.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Objects_ContentDB.RowHeadersVisible = false;
            this.dgv_Objects_ContentDB.SelectionChanged += new System.EventHandler(this.dgv_Abonents_ContentDB_SelectionChanged);
            this.dgv_Objects_ContentDB.Name = "dgv_Objects_ContentDB";
            // 
            // txbx_Object_Name
            // 
            this.txbx_Object_Name.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Object_Name.Name = "txbx_Object_Name";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.txbx_Object_Name);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox7.Text = "Название объекта учёта";
            this.groupBox7.Name = "groupBox7";
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Top;
            this.label11.Text = "Страна";
            this.label11.AutoSize = false;
            this.label11.Height = 18;
            this.label11.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label11.Name = "label11";
            // 
            // cmbx_Object_Country
            // 
            this.cmbx_Object_Country.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Object_Country.Name = "cmbx_Object_Country";
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Top;
            this.label12.Text = "Регион";
            this.label12.AutoSize = false;
            this.label12.Height = 18;
            this.label12.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label12.Name = "label12";
            // 
            // cmbx_Object_Region
            // 
            this.cmbx_Object_Region.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Object_Region.Name = "cmbx_Object_Region";
            // 
            // label13
            // 
            this.label13.Dock = System.Windows.Forms.DockStyle.Top;
            this.label13.Text = "Населённый пункт";
            this.label13.AutoSize = false;
            this.label13.Height = 18;
            this.label13.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label13.Name = "label13";
            // 
            // cmbx_Object_City
            // 
            this.cmbx_Object_City.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Object_City.Name = "cmbx_Object_City";
            // 
            // label14
            // 
            this.label14.Dock = System.Windows.Forms.DockStyle.Top;
            this.label14.Text = "Район";
            this.label14.AutoSize = false;
            this.label14.Height = 18;
            this.label14.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label14.Name = "label14";
            // 
            // cmbx_Object_District
            // 
            this.cmbx_Object_District.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Object_District.Name = "cmbx_Object_District";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.cmbx_Object_District);
            this.panel4.Controls.Add(this.label14);
            this.panel4.Controls.Add(this.cmbx_Object_City);
            this.panel4.Controls.Add(this.label13);
            this.panel4.Controls.Add(this.cmbx_Object_Region);
            this.panel4.Controls.Add(this.label12);
            this.panel4.Controls.Add(this.cmbx_Object_Country);
            this.panel4.Controls.Add(this.label11);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Name = "panel4";
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Top;
            this.label8.Text = "Улица";
            this.label8.AutoSize = false;
            this.label8.Height = 18;
            this.label8.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label8.Name = "label8";
            // 
            // cmbx_Object_Street
            // 
            this.cmbx_Object_Street.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Object_Street.Name = "cmbx_Object_Street";
            // 
            // label9
            // 
            this.label9.Dock = System.Windows.Forms.DockStyle.Top;
            this.label9.Text = "Дом";
            this.label9.AutoSize = false;
            this.label9.Height = 18;
            this.label9.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label9.Name = "label9";
            // 
            // txbx_Object_House
            // 
            this.txbx_Object_House.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Object_House.Name = "txbx_Object_House";
            // 
            // label10
            // 
            this.label10.Dock = System.Windows.Forms.DockStyle.Top;
            this.label10.Text = "Квартира/Офис";
            this.label10.AutoSize = false;
            this.label10.Height = 18;
            this.label10.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.label10.Name = "label10";
            // 
            // txbx_Object_Room
            // 
            this.txbx_Object_Room.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Object_Room.Name = "txbx_Object_Room";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txbx_Object_Room);
            this.panel3.Controls.Add(this.label10);
            this.panel3.Controls.Add(this.txbx_Object_House);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.cmbx_Object_Street);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Name = "panel3";
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.panel4, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.panel3, 1, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.ColumnCount = 2;
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.tableLayoutPanel4);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Text = "Адрес";
            this.groupBox6.Name = "groupBox6";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.dgv_Objects_ContentDB, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.groupBox7, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.groupBox6, 1, 1);
            this.tableLayoutPanel3.SetRowSpan(this.dgv_Objects_ContentDB, 2);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // tp_Objects
            // 
            this.tp_Objects.Controls.Add(this.tableLayoutPanel3);
            this.tp_Objects.Text = "Объекты";
            this.tp_Objects.UseVisualStyleBackColor = true;
            this.tp_Objects.Name = "tp_Objects";
            // 
            // dgv_Reports_ContentDB
            // 
            this.dgv_Reports_ContentDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Reports_ContentDB.ReadOnly = true;
            this.dgv_Reports_ContentDB.AllowUserToAddRows = false;
            this.dgv_Reports_ContentDB.AllowUserToDeleteRows = false;
            this.dgv_Reports_ContentDB.MultiSelect = false;
            this.dgv_Reports_ContentDB.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Reports_ContentDB.RowHeadersVisible = false;
            this.dgv_Reports_ContentDB.SelectionChanged += new System.EventHandler(this.dgv_Abonents_ContentDB_SelectionChanged);
            this.dgv_Reports_ContentDB.Name = "dgv_Reports_ContentDB";
            // 
            // txbx_Report_Name
            // 
            this.txbx_Report_Name.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Report_Name.Name = "txbx_Report_Name";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.txbx_Report_Name);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox5.Text = "Название отчёта";
            this.groupBox5.Name = "groupBox5";
            // 
            // cmbx_Report_DeviceType
            // 
            this.cmbx_Report_DeviceType.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Report_DeviceType.SelectedIndexChanged += new System.EventHandler(this.cmbx_Report_DeviceType_SelectedIndexChanged);
            this.cmbx_Report_DeviceType.Name = "cmbx_Report_DeviceType";
            // 
            // groupBox16
            // 
            this.groupBox16.Controls.Add(this.cmbx_Report_DeviceType);
            this.groupBox16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox16.Text = "Тип прибора";
            this.groupBox16.Name = "groupBox16";
            // 
            // chlbx_Report_1Month
            // 
            this.chlbx_Report_1Month.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chlbx_Report_1Month.CheckOnClick = true;
            this.chlbx_Report_1Month.IntegralHeight = false;
            this.chlbx_Report_1Month.Name = "chlbx_Report_1Month";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.chlbx_Report_1Month);
            this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox4.Text = "Отчёт за месяц";
            this.groupBox4.Name = "groupBox4";
            // 
            // chlbx_Report_Daily
            // 
            this.chlbx_Report_Daily.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chlbx_Report_Daily.CheckOnClick = true;
            this.chlbx_Report_Daily.IntegralHeight = false;
            this.chlbx_Report_Daily.Name = "chlbx_Report_Daily";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chlbx_Report_Daily);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Text = "Отчёт посуточный";
            this.groupBox2.Name = "groupBox2";
            // 
            // chlbx_Report_1Day
            // 
            this.chlbx_Report_1Day.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chlbx_Report_1Day.CheckOnClick = true;
            this.chlbx_Report_1Day.IntegralHeight = false;
            this.chlbx_Report_1Day.Name = "chlbx_Report_1Day";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chlbx_Report_1Day);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Text = "Отчёт за сутки";
            this.groupBox3.Name = "groupBox3";
            // 
            // chlbx_Report_Hourly
            // 
            this.chlbx_Report_Hourly.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chlbx_Report_Hourly.CheckOnClick = true;
            this.chlbx_Report_Hourly.IntegralHeight = false;
            this.chlbx_Report_Hourly.Name = "chlbx_Report_Hourly";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chlbx_Report_Hourly);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Text = "Отчёт почасовой";
            this.groupBox1.Name = "groupBox1";
            // 
            // tlp_Reports
            // 
            this.tlp_Reports.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Reports.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Reports.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Reports.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Reports.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlp_Reports.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Reports.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Reports.Controls.Add(this.dgv_Reports_ContentDB, 0, 1);
            this.tlp_Reports.Controls.Add(this.groupBox5, 0, 0);
            this.tlp_Reports.Controls.Add(this.groupBox16, 2, 0);
            this.tlp_Reports.Controls.Add(this.groupBox4, 0, 2);
            this.tlp_Reports.Controls.Add(this.groupBox2, 1, 2);
            this.tlp_Reports.Controls.Add(this.groupBox3, 2, 2);
            this.tlp_Reports.Controls.Add(this.groupBox1, 3, 2);
            this.tlp_Reports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_Reports.ColumnCount = 4;
            this.tlp_Reports.RowCount = 3;
            this.tlp_Reports.Name = "tlp_Reports";
            // 
            // tp_ReportSettings
            // 
            this.tp_ReportSettings.Controls.Add(this.tlp_Reports);
            this.tp_ReportSettings.Text = "Отчёты";
            this.tp_ReportSettings.UseVisualStyleBackColor = true;
            this.tp_ReportSettings.Name = "tp_ReportSettings";
            // 
            // dgv_DevType_ContentDB
            // 
            this.dgv_DevType_ContentDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_DevType_ContentDB.ReadOnly = true;
            this.dgv_DevType_ContentDB.AllowUserToAddRows = false;
            this.dgv_DevType_ContentDB.AllowUserToDeleteRows = false;
            this.dgv_DevType_ContentDB.MultiSelect = false;
            this.dgv_DevType_ContentDB.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_DevType_ContentDB.RowHeadersVisible = false;
            this.dgv_DevType_ContentDB.SelectionChanged += new System.EventHandler(this.dgv_Abonents_ContentDB_SelectionChanged);
            this.dgv_DevType_ContentDB.Name = "dgv_DevType_ContentDB";
            // 
            // txbx_DevType_Name
            // 
            this.txbx_DevType_Name.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_DevType_Name.Name = "txbx_DevType_Name";
            // 
            // groupBox25
            // 
            this.groupBox25.Controls.Add(this.txbx_DevType_Name);
            this.groupBox25.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox25.Text = "Название типа прибора";
            this.groupBox25.Name = "groupBox25";
            // 
            // txbx_DevType_Rep1Month
            // 
            this.txbx_DevType_Rep1Month.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_DevType_Rep1Month.Multiline = true;
            this.txbx_DevType_Rep1Month.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_DevType_Rep1Month.Name = "txbx_DevType_Rep1Month";
            // 
            // groupBox24
            // 
            this.groupBox24.Controls.Add(this.txbx_DevType_Rep1Month);
            this.groupBox24.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox24.Text = "Столбцы отчёта за месяц";
            this.groupBox24.Name = "groupBox24";
            // 
            // txbx_DevType_RepDaily
            // 
            this.txbx_DevType_RepDaily.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_DevType_RepDaily.Multiline = true;
            this.txbx_DevType_RepDaily.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_DevType_RepDaily.Name = "txbx_DevType_RepDaily";
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.txbx_DevType_RepDaily);
            this.groupBox22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox22.Text = "Столбцы отчёта посуточного";
            this.groupBox22.Name = "groupBox22";
            // 
            // txbx_DevType_Rep1Day
            // 
            this.txbx_DevType_Rep1Day.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_DevType_Rep1Day.Multiline = true;
            this.txbx_DevType_Rep1Day.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_DevType_Rep1Day.Name = "txbx_DevType_Rep1Day";
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.txbx_DevType_Rep1Day);
            this.groupBox23.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox23.Text = "Столбцы отчёта за сутки";
            this.groupBox23.Name = "groupBox23";
            // 
            // txbx_DevType_RepHourly
            // 
            this.txbx_DevType_RepHourly.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_DevType_RepHourly.Multiline = true;
            this.txbx_DevType_RepHourly.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_DevType_RepHourly.Name = "txbx_DevType_RepHourly";
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.txbx_DevType_RepHourly);
            this.groupBox21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox21.Text = "Столбцы отчёта почасового";
            this.groupBox21.Name = "groupBox21";
            // 
            // tableLayoutPanel10
            // 
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel10.Controls.Add(this.dgv_DevType_ContentDB, 0, 0);
            this.tableLayoutPanel10.Controls.Add(this.groupBox25, 0, 1);
            this.tableLayoutPanel10.Controls.Add(this.groupBox24, 0, 2);
            this.tableLayoutPanel10.Controls.Add(this.groupBox22, 1, 2);
            this.tableLayoutPanel10.Controls.Add(this.groupBox23, 2, 2);
            this.tableLayoutPanel10.Controls.Add(this.groupBox21, 3, 2);
            this.tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel10.ColumnCount = 4;
            this.tableLayoutPanel10.RowCount = 3;
            this.tableLayoutPanel10.Name = "tableLayoutPanel10";
            // 
            // tp_DevTypes
            // 
            this.tp_DevTypes.Controls.Add(this.tableLayoutPanel10);
            this.tp_DevTypes.Text = "Типы приборов";
            this.tp_DevTypes.UseVisualStyleBackColor = true;
            this.tp_DevTypes.Name = "tp_DevTypes";
            // 
            // dgv_Devices_ContentDB
            // 
            this.dgv_Devices_ContentDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_Devices_ContentDB.ReadOnly = true;
            this.dgv_Devices_ContentDB.AllowUserToAddRows = false;
            this.dgv_Devices_ContentDB.AllowUserToDeleteRows = false;
            this.dgv_Devices_ContentDB.MultiSelect = false;
            this.dgv_Devices_ContentDB.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Devices_ContentDB.RowHeadersVisible = false;
            this.dgv_Devices_ContentDB.SelectionChanged += new System.EventHandler(this.dgv_Abonents_ContentDB_SelectionChanged);
            this.dgv_Devices_ContentDB.Name = "dgv_Devices_ContentDB";
            // 
            // txbx_Device_Name
            // 
            this.txbx_Device_Name.Dock = System.Windows.Forms.DockStyle.Top;
            this.txbx_Device_Name.Name = "txbx_Device_Name";
            // 
            // groupBox14
            // 
            this.groupBox14.Controls.Add(this.txbx_Device_Name);
            this.groupBox14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox14.Text = "Заводской номер";
            this.groupBox14.Name = "groupBox14";
            // 
            // txbx_Device_AbonentSummary
            // 
            this.txbx_Device_AbonentSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_Device_AbonentSummary.Multiline = true;
            this.txbx_Device_AbonentSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_Device_AbonentSummary.Name = "txbx_Device_AbonentSummary";
            // 
            // cmbx_Device_Abonent
            // 
            this.cmbx_Device_Abonent.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Device_Abonent.TextChanged += new System.EventHandler(this.cmbx_Device_Abonent_TextChanged);
            this.cmbx_Device_Abonent.Name = "cmbx_Device_Abonent";
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.txbx_Device_AbonentSummary);
            this.groupBox19.Controls.Add(this.cmbx_Device_Abonent);
            this.groupBox19.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox19.Text = "Абонент";
            this.groupBox19.Name = "groupBox19";
            // 
            // txbx_Device_ObjectSummary
            // 
            this.txbx_Device_ObjectSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_Device_ObjectSummary.Multiline = true;
            this.txbx_Device_ObjectSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_Device_ObjectSummary.Name = "txbx_Device_ObjectSummary";
            // 
            // cmbx_Device_Object
            // 
            this.cmbx_Device_Object.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Device_Object.TextChanged += new System.EventHandler(this.cmbx_Device_Abonent_TextChanged);
            this.cmbx_Device_Object.Name = "cmbx_Device_Object";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.txbx_Device_ObjectSummary);
            this.groupBox18.Controls.Add(this.cmbx_Device_Object);
            this.groupBox18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox18.Text = "Объект учёта";
            this.groupBox18.Name = "groupBox18";
            // 
            // txbx_Device_ReportSummary
            // 
            this.txbx_Device_ReportSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_Device_ReportSummary.Multiline = true;
            this.txbx_Device_ReportSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_Device_ReportSummary.Name = "txbx_Device_ReportSummary";
            // 
            // cmbx_Device_Report
            // 
            this.cmbx_Device_Report.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Device_Report.TextChanged += new System.EventHandler(this.cmbx_Device_Abonent_TextChanged);
            this.cmbx_Device_Report.Name = "cmbx_Device_Report";
            // 
            // groupBox17
            // 
            this.groupBox17.Controls.Add(this.txbx_Device_ReportSummary);
            this.groupBox17.Controls.Add(this.cmbx_Device_Report);
            this.groupBox17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox17.Text = "Отчёт";
            this.groupBox17.Name = "groupBox17";
            // 
            // txbx_Device_DevTypeSummary
            // 
            this.txbx_Device_DevTypeSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txbx_Device_DevTypeSummary.Multiline = true;
            this.txbx_Device_DevTypeSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txbx_Device_DevTypeSummary.Name = "txbx_Device_DevTypeSummary";
            // 
            // cmbx_Device_DeviceType
            // 
            this.cmbx_Device_DeviceType.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbx_Device_DeviceType.TextChanged += new System.EventHandler(this.cmbx_Device_Abonent_TextChanged);
            this.cmbx_Device_DeviceType.Name = "cmbx_Device_DeviceType";
            // 
            // groupBox15
            // 
            this.groupBox15.Controls.Add(this.txbx_Device_DevTypeSummary);
            this.groupBox15.Controls.Add(this.cmbx_Device_DeviceType);
            this.groupBox15.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox15.Text = "Тип прибора";
            this.groupBox15.Name = "groupBox15";
            // 
            // tlp_Devices
            // 
            this.tlp_Devices.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Devices.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Devices.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Devices.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tlp_Devices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Devices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlp_Devices.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlp_Devices.Controls.Add(this.dgv_Devices_ContentDB, 0, 0);
            this.tlp_Devices.Controls.Add(this.groupBox14, 0, 1);
            this.tlp_Devices.Controls.Add(this.groupBox19, 0, 2);
            this.tlp_Devices.Controls.Add(this.groupBox18, 1, 2);
            this.tlp_Devices.Controls.Add(this.groupBox17, 2, 2);
            this.tlp_Devices.Controls.Add(this.groupBox15, 3, 2);
            this.tlp_Devices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlp_Devices.ColumnCount = 4;
            this.tlp_Devices.RowCount = 3;
            this.tlp_Devices.Name = "tlp_Devices";
            // 
            // tp_Devices
            // 
            this.tp_Devices.Controls.Add(this.tlp_Devices);
            this.tp_Devices.Text = "Приборы";
            this.tp_Devices.UseVisualStyleBackColor = true;
            this.tp_Devices.Name = "tp_Devices";
            // 
            // btn_Record_Add
            // 
            this.btn_Record_Add.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Record_Add.Text = "Добавить";
            this.btn_Record_Add.Click += new System.EventHandler(this.btn_Record_AddOrSave_Click);
            this.btn_Record_Add.Name = "btn_Record_Add";
            // 
            // btn_Record_Save
            // 
            this.btn_Record_Save.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Record_Save.Text = "Сохранить";
            this.btn_Record_Save.Click += new System.EventHandler(this.btn_Record_AddOrSave_Click);
            this.btn_Record_Save.Name = "btn_Record_Save";
            // 
            // btn_Record_Delete
            // 
            this.btn_Record_Delete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Record_Delete.Text = "Удалить";
            this.btn_Record_Delete.Click += new System.EventHandler(this.btn_Record_Delete_Click);
            this.btn_Record_Delete.Name = "btn_Record_Delete";
            // 
            // btn_Record_Export
            // 
            this.btn_Record_Export.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Record_Export.Text = "Экспорт";
            this.btn_Record_Export.Click += new System.EventHandler(this.btn_Record_Export_Click);
            this.btn_Record_Export.Name = "btn_Record_Export";
            // 
            // btn_Record_Import
            // 
            this.btn_Record_Import.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Record_Import.Text = "Импорт";
            this.btn_Record_Import.Click += new System.EventHandler(this.btn_Record_Import_Click);
            this.btn_Record_Import.Name = "btn_Record_Import";
            // 
            // btn_Refresh
            // 
            this.btn_Refresh.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btn_Refresh.Text = "Обновить";
            this.btn_Refresh.Click += new System.EventHandler(this.btn_Refresh_Click);
            this.btn_Refresh.Name = "btn_Refresh";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Controls.Add(this.btn_Record_Add, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.btn_Record_Save, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.btn_Record_Delete, 2, 0);
            this.tableLayoutPanel5.Controls.Add(this.btn_Record_Export, 3, 0);
            this.tableLayoutPanel5.Controls.Add(this.btn_Record_Import, 4, 0);
            this.tableLayoutPanel5.Controls.Add(this.btn_Refresh, 5, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.ColumnCount = 6;
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // tc_TablesDB
            // 
            this.tc_TablesDB.Controls.Add(this.tp_Abonents);
            this.tc_TablesDB.Controls.Add(this.tp_Objects);
            this.tc_TablesDB.Controls.Add(this.tp_ReportSettings);
            this.tc_TablesDB.Controls.Add(this.tp_DevTypes);
            this.tc_TablesDB.Controls.Add(this.tp_Devices);
            this.tc_TablesDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tc_TablesDB.SelectedIndexChanged += new System.EventHandler(this.tabControl_TablesDB_SelectedIndexChanged);
            this.tc_TablesDB.Name = "tc_TablesDB";
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel5.Height = 36;
            this.tlp_Reports.SetColumnSpan(this.dgv_Reports_ContentDB, 4);
            this.tlp_Reports.SetColumnSpan(this.groupBox5, 2);
            this.tlp_Reports.SetColumnSpan(this.groupBox16, 2);
            this.tableLayoutPanel10.SetColumnSpan(this.dgv_DevType_ContentDB, 4);
            this.tableLayoutPanel10.SetColumnSpan(this.groupBox25, 4);
            this.tlp_Devices.SetColumnSpan(this.dgv_Devices_ContentDB, 4);
            this.tlp_Devices.SetColumnSpan(this.groupBox14, 4);
            // 
            // Form_EditLocalDatabase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.tc_TablesDB);
            this.Controls.Add(this.tableLayoutPanel5);
            this.Name = "Form_EditLocalDatabase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "База данных устройств";
            this.Load += new System.EventHandler(this.Form_EditLocalDatabase_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Abonents_ContentDB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Objects_ContentDB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Reports_ContentDB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DevType_ContentDB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Devices_ContentDB)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
