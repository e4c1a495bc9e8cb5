namespace GALDELIX.Forms.GasPropsCalcs
{
    partial class Form_SoundSpeedCalculators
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_SoundSpeedCalculators));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.numericUpDown_H = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkedListBox_UseCalcs = new System.Windows.Forms.CheckedListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDown_Dencity = new System.Windows.Forms.NumericUpDown();
            this.buttonCalculate = new System.Windows.Forms.Button();
            this.dataGridViewResult = new System.Windows.Forms.DataGridView();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.dataGridView_MultiCalcsGasMix = new System.Windows.Forms.DataGridView();
            this.ColumnBaseValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDown_AbsH = new System.Windows.Forms.NumericUpDown();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton_Gost2015p2_Mix2 = new System.Windows.Forms.RadioButton();
            this.radioButton_Gost2015p2_Mix1 = new System.Windows.Forms.RadioButton();
            this.button_RunTest = new System.Windows.Forms.Button();
            this.dataGridView_Gost2015p2 = new System.Windows.Forms.DataGridView();
            this.Column_T = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_P = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Density = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Z = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_SpeedOfSound = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_K = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Visc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.radioButton_Gost2015p3_Mix3 = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButton_Gost2015p3_Mix2 = new System.Windows.Forms.RadioButton();
            this.radioButton_Gost2015p3_Mix1 = new System.Windows.Forms.RadioButton();
            this.button_RunTest_P3 = new System.Windows.Forms.Button();
            this.dataGridView_Gost2015p3 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.rb_ГСССД_118_05_Mix3 = new System.Windows.Forms.RadioButton();
            this.rb_ГСССД_118_05_Mix2 = new System.Windows.Forms.RadioButton();
            this.rb_ГСССД_118_05_Mix1 = new System.Windows.Forms.RadioButton();
            this.btn_ГСССД_118_05_Test = new System.Windows.Forms.Button();
            this.dataGridView_ГСССД_118_05 = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_H)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Dencity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResult)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_MultiCalcsGasMix)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AbsH)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Gost2015p2)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Gost2015p3)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ГСССД_118_05)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.numericUpDown_H);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.numericUpDown2);
            this.groupBox2.Controls.Add(this.numericUpDown1);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(434, 19);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(234, 116);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Параметры среды";
            // 
            // numericUpDown_H
            // 
            this.numericUpDown_H.DecimalPlaces = 1;
            this.numericUpDown_H.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numericUpDown_H.Location = new System.Drawing.Point(145, 81);
            this.numericUpDown_H.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown_H.Name = "numericUpDown_H";
            this.numericUpDown_H.Size = new System.Drawing.Size(80, 23);
            this.numericUpDown_H.TabIndex = 4;
            this.numericUpDown_H.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 84);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(131, 17);
            this.label4.TabIndex = 3;
            this.label4.Text = "Отн. влажность, %";
            // 
            // numericUpDown2
            // 
            this.numericUpDown2.DecimalPlaces = 6;
            this.numericUpDown2.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numericUpDown2.Location = new System.Drawing.Point(145, 51);
            this.numericUpDown2.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown2.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.numericUpDown2.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Size = new System.Drawing.Size(80, 23);
            this.numericUpDown2.TabIndex = 2;
            this.numericUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown2.Value = new decimal(new int[] { 101325, 0, 0, 393216 });
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.DecimalPlaces = 2;
            this.numericUpDown1.Location = new System.Drawing.Point(145, 21);
            this.numericUpDown1.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown1.Maximum = new decimal(new int[] { 22685, 0, 0, 131072 });
            this.numericUpDown1.Minimum = new decimal(new int[] { 2315, 0, 0, -2147352576 });
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(80, 23);
            this.numericUpDown1.TabIndex = 2;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown1.Value = new decimal(new int[] { 2000, 0, 0, 131072 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 54);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(136, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "Абс. давление,МПа";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 24);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Температура, °C";
            // 
            // checkedListBox_UseCalcs
            // 
            this.checkedListBox_UseCalcs.CheckOnClick = true;
            this.checkedListBox_UseCalcs.FormattingEnabled = true;
            this.checkedListBox_UseCalcs.Location = new System.Drawing.Point(7, 23);
            this.checkedListBox_UseCalcs.Margin = new System.Windows.Forms.Padding(4);
            this.checkedListBox_UseCalcs.Name = "checkedListBox_UseCalcs";
            this.checkedListBox_UseCalcs.Size = new System.Drawing.Size(419, 112);
            this.checkedListBox_UseCalcs.TabIndex = 2;
            this.checkedListBox_UseCalcs.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox_UseCalcs_ItemCheck);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(676, 20);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(174, 17);
            this.label3.TabIndex = 3;
            this.label3.Text = "Плотность при С.У., кг/м³";
            // 
            // numericUpDown_Dencity
            // 
            this.numericUpDown_Dencity.DecimalPlaces = 4;
            this.numericUpDown_Dencity.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numericUpDown_Dencity.Location = new System.Drawing.Point(854, 17);
            this.numericUpDown_Dencity.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown_Dencity.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDown_Dencity.Name = "numericUpDown_Dencity";
            this.numericUpDown_Dencity.Size = new System.Drawing.Size(67, 23);
            this.numericUpDown_Dencity.TabIndex = 4;
            this.numericUpDown_Dencity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_Dencity.Value = new decimal(new int[] { 701, 0, 0, 196608 });
            // 
            // buttonCalculate
            // 
            this.buttonCalculate.Enabled = false;
            this.buttonCalculate.Location = new System.Drawing.Point(676, 85);
            this.buttonCalculate.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCalculate.Name = "buttonCalculate";
            this.buttonCalculate.Size = new System.Drawing.Size(245, 50);
            this.buttonCalculate.TabIndex = 5;
            this.buttonCalculate.Text = "Вычислить";
            this.buttonCalculate.UseVisualStyleBackColor = true;
            this.buttonCalculate.Click += new System.EventHandler(this.buttonCalculate_Click);
            // 
            // dataGridViewResult
            // 
            this.dataGridViewResult.AllowUserToAddRows = false;
            this.dataGridViewResult.AllowUserToDeleteRows = false;
            this.dataGridViewResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewResult.Location = new System.Drawing.Point(4, 20);
            this.dataGridViewResult.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridViewResult.Name = "dataGridViewResult";
            this.dataGridViewResult.ReadOnly = true;
            this.dataGridViewResult.RowHeadersWidth = 200;
            this.dataGridViewResult.Size = new System.Drawing.Size(920, 196);
            this.dataGridViewResult.TabIndex = 6;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(944, 662);
            this.tabControl1.TabIndex = 8;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.splitContainer4);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4);
            this.tabPage1.Size = new System.Drawing.Size(936, 633);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Состав газа и результаты расчётов";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer4.Location = new System.Drawing.Point(4, 4);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer4.Panel1.Controls.Add(this.dataGridView_MultiCalcsGasMix);
            this.splitContainer4.Panel2.Controls.Add(this.groupBox1);
            this.splitContainer4.Panel2.Controls.Add(this.groupBox5);
            this.splitContainer4.Size = new System.Drawing.Size(928, 625);
            this.splitContainer4.SplitterDistance = 251;
            this.splitContainer4.TabIndex = 4;
            // 
            // dataGridView_MultiCalcsGasMix
            // 
            this.dataGridView_MultiCalcsGasMix.AllowUserToAddRows = false;
            this.dataGridView_MultiCalcsGasMix.AllowUserToDeleteRows = false;
            this.dataGridView_MultiCalcsGasMix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_MultiCalcsGasMix.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnBaseValue});
            this.dataGridView_MultiCalcsGasMix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_MultiCalcsGasMix.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_MultiCalcsGasMix.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridView_MultiCalcsGasMix.Name = "dataGridView_MultiCalcsGasMix";
            this.dataGridView_MultiCalcsGasMix.RowHeadersWidth = 170;
            this.dataGridView_MultiCalcsGasMix.Size = new System.Drawing.Size(928, 251);
            this.dataGridView_MultiCalcsGasMix.TabIndex = 1;
            this.dataGridView_MultiCalcsGasMix.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_GasMix_CellEndEdit);
            // 
            // ColumnBaseValue
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColumnBaseValue.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColumnBaseValue.HeaderText = "Мол. доля,%";
            this.ColumnBaseValue.Name = "ColumnBaseValue";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dataGridViewResult);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(928, 220);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Результаты расчётов";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Controls.Add(this.numericUpDown_AbsH);
            this.groupBox5.Controls.Add(this.checkedListBox_UseCalcs);
            this.groupBox5.Controls.Add(this.groupBox2);
            this.groupBox5.Controls.Add(this.label3);
            this.groupBox5.Controls.Add(this.buttonCalculate);
            this.groupBox5.Controls.Add(this.numericUpDown_Dencity);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox5.Location = new System.Drawing.Point(0, 227);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(928, 143);
            this.groupBox5.TabIndex = 3;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Параметры для расчётов";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(676, 50);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(156, 17);
            this.label5.TabIndex = 6;
            this.label5.Text = "Абсол. влажность, г/м³";
            // 
            // numericUpDown_AbsH
            // 
            this.numericUpDown_AbsH.DecimalPlaces = 4;
            this.numericUpDown_AbsH.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numericUpDown_AbsH.Location = new System.Drawing.Point(854, 47);
            this.numericUpDown_AbsH.Margin = new System.Windows.Forms.Padding(4);
            this.numericUpDown_AbsH.Name = "numericUpDown_AbsH";
            this.numericUpDown_AbsH.Size = new System.Drawing.Size(67, 23);
            this.numericUpDown_AbsH.TabIndex = 7;
            this.numericUpDown_AbsH.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.splitContainer1);
            this.tabPage4.Location = new System.Drawing.Point(4, 25);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(936, 633);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Тест ГОСТ 30319.2-2015";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel1.Controls.Add(this.button_RunTest);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView_Gost2015p2);
            this.splitContainer1.Size = new System.Drawing.Size(930, 627);
            this.splitContainer1.SplitterDistance = 150;
            this.splitContainer1.TabIndex = 2;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButton_Gost2015p2_Mix2);
            this.groupBox3.Controls.Add(this.radioButton_Gost2015p2_Mix1);
            this.groupBox3.Location = new System.Drawing.Point(3, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(144, 108);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Смесь газов";
            // 
            // radioButton_Gost2015p2_Mix2
            // 
            this.radioButton_Gost2015p2_Mix2.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Gost2015p2_Mix2.Location = new System.Drawing.Point(8, 63);
            this.radioButton_Gost2015p2_Mix2.Name = "radioButton_Gost2015p2_Mix2";
            this.radioButton_Gost2015p2_Mix2.Size = new System.Drawing.Size(127, 35);
            this.radioButton_Gost2015p2_Mix2.TabIndex = 0;
            this.radioButton_Gost2015p2_Mix2.Text = "Смесь №2";
            this.radioButton_Gost2015p2_Mix2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_Gost2015p2_Mix2.UseVisualStyleBackColor = true;
            // 
            // radioButton_Gost2015p2_Mix1
            // 
            this.radioButton_Gost2015p2_Mix1.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Gost2015p2_Mix1.Checked = true;
            this.radioButton_Gost2015p2_Mix1.Location = new System.Drawing.Point(8, 22);
            this.radioButton_Gost2015p2_Mix1.Name = "radioButton_Gost2015p2_Mix1";
            this.radioButton_Gost2015p2_Mix1.Size = new System.Drawing.Size(127, 35);
            this.radioButton_Gost2015p2_Mix1.TabIndex = 0;
            this.radioButton_Gost2015p2_Mix1.TabStop = true;
            this.radioButton_Gost2015p2_Mix1.Text = "Смесь №1";
            this.radioButton_Gost2015p2_Mix1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_Gost2015p2_Mix1.UseVisualStyleBackColor = true;
            // 
            // button_RunTest
            // 
            this.button_RunTest.Location = new System.Drawing.Point(3, 120);
            this.button_RunTest.Name = "button_RunTest";
            this.button_RunTest.Size = new System.Drawing.Size(144, 43);
            this.button_RunTest.TabIndex = 1;
            this.button_RunTest.Text = "Выполнить тест";
            this.button_RunTest.UseVisualStyleBackColor = true;
            this.button_RunTest.Click += new System.EventHandler(this.button_RunTest_Click);
            // 
            // dataGridView_Gost2015p2
            // 
            this.dataGridView_Gost2015p2.AllowUserToAddRows = false;
            this.dataGridView_Gost2015p2.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_Gost2015p2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_Gost2015p2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Gost2015p2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_T,
            this.Column_P,
            this.Column_Density,
            this.Column_Z,
            this.Column_SpeedOfSound,
            this.Column_K,
            this.Column_Visc});
            this.dataGridView_Gost2015p2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_Gost2015p2.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_Gost2015p2.Name = "dataGridView_Gost2015p2";
            this.dataGridView_Gost2015p2.ReadOnly = true;
            this.dataGridView_Gost2015p2.RowHeadersVisible = false;
            this.dataGridView_Gost2015p2.RowTemplate.Height = 60;
            this.dataGridView_Gost2015p2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_Gost2015p2.Size = new System.Drawing.Size(776, 627);
            this.dataGridView_Gost2015p2.TabIndex = 0;
            // 
            // Column_T
            // 
            this.Column_T.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Format = "N2";
            this.Column_T.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column_T.Frozen = true;
            this.Column_T.HeaderText = "Т,°К";
            this.Column_T.Name = "Column_T";
            this.Column_T.ReadOnly = true;
            this.Column_T.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_T.Width = 42;
            // 
            // Column_P
            // 
            this.Column_P.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.Format = "N1";
            this.Column_P.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column_P.Frozen = true;
            this.Column_P.HeaderText = "р,МПа";
            this.Column_P.Name = "Column_P";
            this.Column_P.ReadOnly = true;
            this.Column_P.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_P.Width = 55;
            // 
            // Column_Density
            // 
            this.Column_Density.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_Density.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column_Density.HeaderText = "р,кг/м³";
            this.Column_Density.Name = "Column_Density";
            this.Column_Density.ReadOnly = true;
            this.Column_Density.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Z
            // 
            this.Column_Z.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_Z.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column_Z.HeaderText = "Z";
            this.Column_Z.Name = "Column_Z";
            this.Column_Z.ReadOnly = true;
            this.Column_Z.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_SpeedOfSound
            // 
            this.Column_SpeedOfSound.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_SpeedOfSound.DefaultCellStyle = dataGridViewCellStyle7;
            this.Column_SpeedOfSound.HeaderText = "w,м/с";
            this.Column_SpeedOfSound.Name = "Column_SpeedOfSound";
            this.Column_SpeedOfSound.ReadOnly = true;
            this.Column_SpeedOfSound.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_K
            // 
            this.Column_K.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_K.DefaultCellStyle = dataGridViewCellStyle8;
            this.Column_K.HeaderText = "K";
            this.Column_K.Name = "Column_K";
            this.Column_K.ReadOnly = true;
            this.Column_K.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_Visc
            // 
            this.Column_Visc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_Visc.DefaultCellStyle = dataGridViewCellStyle9;
            this.Column_Visc.HeaderText = "u,мкПа*с";
            this.Column_Visc.Name = "Column_Visc";
            this.Column_Visc.ReadOnly = true;
            this.Column_Visc.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainer3);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(936, 633);
            this.tabPage2.TabIndex = 4;
            this.tabPage2.Text = "Тест ГОСТ 30319.3-2015";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new System.Drawing.Point(3, 3);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Panel1.Controls.Add(this.radioButton_Gost2015p3_Mix3);
            this.splitContainer3.Panel1.Controls.Add(this.groupBox4);
            this.splitContainer3.Panel1.Controls.Add(this.button_RunTest_P3);
            this.splitContainer3.Panel2.Controls.Add(this.dataGridView_Gost2015p3);
            this.splitContainer3.Size = new System.Drawing.Size(930, 627);
            this.splitContainer3.SplitterDistance = 150;
            this.splitContainer3.TabIndex = 3;
            // 
            // radioButton_Gost2015p3_Mix3
            // 
            this.radioButton_Gost2015p3_Mix3.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Gost2015p3_Mix3.Enabled = false;
            this.radioButton_Gost2015p3_Mix3.Location = new System.Drawing.Point(11, 188);
            this.radioButton_Gost2015p3_Mix3.Name = "radioButton_Gost2015p3_Mix3";
            this.radioButton_Gost2015p3_Mix3.Size = new System.Drawing.Size(127, 35);
            this.radioButton_Gost2015p3_Mix3.TabIndex = 0;
            this.radioButton_Gost2015p3_Mix3.Text = "Смесь №3";
            this.radioButton_Gost2015p3_Mix3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_Gost2015p3_Mix3.UseVisualStyleBackColor = true;
            this.radioButton_Gost2015p3_Mix3.Visible = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioButton_Gost2015p3_Mix2);
            this.groupBox4.Controls.Add(this.radioButton_Gost2015p3_Mix1);
            this.groupBox4.Location = new System.Drawing.Point(3, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(144, 111);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Смесь газов";
            // 
            // radioButton_Gost2015p3_Mix2
            // 
            this.radioButton_Gost2015p3_Mix2.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Gost2015p3_Mix2.Location = new System.Drawing.Point(8, 65);
            this.radioButton_Gost2015p3_Mix2.Name = "radioButton_Gost2015p3_Mix2";
            this.radioButton_Gost2015p3_Mix2.Size = new System.Drawing.Size(127, 35);
            this.radioButton_Gost2015p3_Mix2.TabIndex = 0;
            this.radioButton_Gost2015p3_Mix2.Text = "Смесь №2";
            this.radioButton_Gost2015p3_Mix2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_Gost2015p3_Mix2.UseVisualStyleBackColor = true;
            // 
            // radioButton_Gost2015p3_Mix1
            // 
            this.radioButton_Gost2015p3_Mix1.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Gost2015p3_Mix1.Checked = true;
            this.radioButton_Gost2015p3_Mix1.Location = new System.Drawing.Point(8, 22);
            this.radioButton_Gost2015p3_Mix1.Name = "radioButton_Gost2015p3_Mix1";
            this.radioButton_Gost2015p3_Mix1.Size = new System.Drawing.Size(127, 35);
            this.radioButton_Gost2015p3_Mix1.TabIndex = 0;
            this.radioButton_Gost2015p3_Mix1.TabStop = true;
            this.radioButton_Gost2015p3_Mix1.Text = "Смесь №1";
            this.radioButton_Gost2015p3_Mix1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_Gost2015p3_Mix1.UseVisualStyleBackColor = true;
            // 
            // button_RunTest_P3
            // 
            this.button_RunTest_P3.Location = new System.Drawing.Point(3, 120);
            this.button_RunTest_P3.Name = "button_RunTest_P3";
            this.button_RunTest_P3.Size = new System.Drawing.Size(144, 43);
            this.button_RunTest_P3.TabIndex = 1;
            this.button_RunTest_P3.Text = "Выполнить тест";
            this.button_RunTest_P3.UseVisualStyleBackColor = true;
            this.button_RunTest_P3.Click += new System.EventHandler(this.button_RunTest_Click);
            // 
            // dataGridView_Gost2015p3
            // 
            this.dataGridView_Gost2015p3.AllowUserToAddRows = false;
            this.dataGridView_Gost2015p3.AllowUserToDeleteRows = false;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_Gost2015p3.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.dataGridView_Gost2015p3.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_Gost2015p3.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5,
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewTextBoxColumn7});
            this.dataGridView_Gost2015p3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_Gost2015p3.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_Gost2015p3.Name = "dataGridView_Gost2015p3";
            this.dataGridView_Gost2015p3.ReadOnly = true;
            this.dataGridView_Gost2015p3.RowHeadersVisible = false;
            this.dataGridView_Gost2015p3.RowTemplate.Height = 60;
            this.dataGridView_Gost2015p3.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_Gost2015p3.Size = new System.Drawing.Size(776, 627);
            this.dataGridView_Gost2015p3.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.Format = "N2";
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle11;
            this.dataGridViewTextBoxColumn1.Frozen = true;
            this.dataGridViewTextBoxColumn1.HeaderText = "Т,°К";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 42;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.Format = "N1";
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle12;
            this.dataGridViewTextBoxColumn2.Frozen = true;
            this.dataGridViewTextBoxColumn2.HeaderText = "р,МПа";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn2.Width = 55;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle13;
            this.dataGridViewTextBoxColumn3.HeaderText = "р,кг/м³";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle14;
            this.dataGridViewTextBoxColumn4.HeaderText = "Z";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn5
            // 
            this.dataGridViewTextBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn5.DefaultCellStyle = dataGridViewCellStyle15;
            this.dataGridViewTextBoxColumn5.HeaderText = "w,м/с";
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            this.dataGridViewTextBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn6.DefaultCellStyle = dataGridViewCellStyle16;
            this.dataGridViewTextBoxColumn6.HeaderText = "K";
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            this.dataGridViewTextBoxColumn6.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn7
            // 
            this.dataGridViewTextBoxColumn7.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn7.DefaultCellStyle = dataGridViewCellStyle17;
            this.dataGridViewTextBoxColumn7.HeaderText = "u,мкПа*с";
            this.dataGridViewTextBoxColumn7.Name = "dataGridViewTextBoxColumn7";
            this.dataGridViewTextBoxColumn7.ReadOnly = true;
            this.dataGridViewTextBoxColumn7.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.splitContainer2);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(936, 633);
            this.tabPage3.TabIndex = 5;
            this.tabPage3.Text = "Тест ГСССД МР118-05";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(3, 3);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.groupBox6);
            this.splitContainer2.Panel1.Controls.Add(this.btn_ГСССД_118_05_Test);
            this.splitContainer2.Panel2.Controls.Add(this.dataGridView_ГСССД_118_05);
            this.splitContainer2.Size = new System.Drawing.Size(930, 627);
            this.splitContainer2.SplitterDistance = 150;
            this.splitContainer2.TabIndex = 4;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.rb_ГСССД_118_05_Mix3);
            this.groupBox6.Controls.Add(this.rb_ГСССД_118_05_Mix2);
            this.groupBox6.Controls.Add(this.rb_ГСССД_118_05_Mix1);
            this.groupBox6.Location = new System.Drawing.Point(3, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(144, 151);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Смесь газов";
            // 
            // rb_ГСССД_118_05_Mix3
            // 
            this.rb_ГСССД_118_05_Mix3.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_ГСССД_118_05_Mix3.Location = new System.Drawing.Point(8, 108);
            this.rb_ГСССД_118_05_Mix3.Name = "rb_ГСССД_118_05_Mix3";
            this.rb_ГСССД_118_05_Mix3.Size = new System.Drawing.Size(127, 35);
            this.rb_ГСССД_118_05_Mix3.TabIndex = 0;
            this.rb_ГСССД_118_05_Mix3.Text = "Смесь №3";
            this.rb_ГСССД_118_05_Mix3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_ГСССД_118_05_Mix3.UseVisualStyleBackColor = true;
            // 
            // rb_ГСССД_118_05_Mix2
            // 
            this.rb_ГСССД_118_05_Mix2.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_ГСССД_118_05_Mix2.Location = new System.Drawing.Point(8, 65);
            this.rb_ГСССД_118_05_Mix2.Name = "rb_ГСССД_118_05_Mix2";
            this.rb_ГСССД_118_05_Mix2.Size = new System.Drawing.Size(127, 35);
            this.rb_ГСССД_118_05_Mix2.TabIndex = 0;
            this.rb_ГСССД_118_05_Mix2.Text = "Смесь №2";
            this.rb_ГСССД_118_05_Mix2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_ГСССД_118_05_Mix2.UseVisualStyleBackColor = true;
            // 
            // rb_ГСССД_118_05_Mix1
            // 
            this.rb_ГСССД_118_05_Mix1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_ГСССД_118_05_Mix1.Checked = true;
            this.rb_ГСССД_118_05_Mix1.Location = new System.Drawing.Point(8, 22);
            this.rb_ГСССД_118_05_Mix1.Name = "rb_ГСССД_118_05_Mix1";
            this.rb_ГСССД_118_05_Mix1.Size = new System.Drawing.Size(127, 35);
            this.rb_ГСССД_118_05_Mix1.TabIndex = 0;
            this.rb_ГСССД_118_05_Mix1.TabStop = true;
            this.rb_ГСССД_118_05_Mix1.Text = "Смесь №1";
            this.rb_ГСССД_118_05_Mix1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_ГСССД_118_05_Mix1.UseVisualStyleBackColor = true;
            // 
            // btn_ГСССД_118_05_Test
            // 
            this.btn_ГСССД_118_05_Test.Location = new System.Drawing.Point(3, 166);
            this.btn_ГСССД_118_05_Test.Name = "btn_ГСССД_118_05_Test";
            this.btn_ГСССД_118_05_Test.Size = new System.Drawing.Size(144, 43);
            this.btn_ГСССД_118_05_Test.TabIndex = 1;
            this.btn_ГСССД_118_05_Test.Text = "Выполнить тест";
            this.btn_ГСССД_118_05_Test.UseVisualStyleBackColor = true;
            this.btn_ГСССД_118_05_Test.Click += new System.EventHandler(this.btn_ГСССД_118_05_Test_Click);
            // 
            // dataGridView_ГСССД_118_05
            // 
            this.dataGridView_ГСССД_118_05.AllowUserToAddRows = false;
            this.dataGridView_ГСССД_118_05.AllowUserToDeleteRows = false;
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle18.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle18.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle18.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle18.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_ГСССД_118_05.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle18;
            this.dataGridView_ГСССД_118_05.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_ГСССД_118_05.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn8,
            this.dataGridViewTextBoxColumn9,
            this.dataGridViewTextBoxColumn10,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn12,
            this.Column1,
            this.dataGridViewTextBoxColumn13,
            this.dataGridViewTextBoxColumn14,
            this.Column2});
            this.dataGridView_ГСССД_118_05.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_ГСССД_118_05.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_ГСССД_118_05.Name = "dataGridView_ГСССД_118_05";
            this.dataGridView_ГСССД_118_05.ReadOnly = true;
            this.dataGridView_ГСССД_118_05.RowHeadersVisible = false;
            this.dataGridView_ГСССД_118_05.RowTemplate.Height = 60;
            this.dataGridView_ГСССД_118_05.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_ГСССД_118_05.Size = new System.Drawing.Size(776, 627);
            this.dataGridView_ГСССД_118_05.TabIndex = 0;
            // 
            // dataGridViewTextBoxColumn8
            // 
            this.dataGridViewTextBoxColumn8.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle19.Format = "N2";
            this.dataGridViewTextBoxColumn8.DefaultCellStyle = dataGridViewCellStyle19;
            this.dataGridViewTextBoxColumn8.Frozen = true;
            this.dataGridViewTextBoxColumn8.HeaderText = "Т,°К";
            this.dataGridViewTextBoxColumn8.Name = "dataGridViewTextBoxColumn8";
            this.dataGridViewTextBoxColumn8.ReadOnly = true;
            this.dataGridViewTextBoxColumn8.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn8.Width = 42;
            // 
            // dataGridViewTextBoxColumn9
            // 
            this.dataGridViewTextBoxColumn9.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle20.Format = "N3";
            this.dataGridViewTextBoxColumn9.DefaultCellStyle = dataGridViewCellStyle20;
            this.dataGridViewTextBoxColumn9.Frozen = true;
            this.dataGridViewTextBoxColumn9.HeaderText = "р,МПа";
            this.dataGridViewTextBoxColumn9.Name = "dataGridViewTextBoxColumn9";
            this.dataGridViewTextBoxColumn9.ReadOnly = true;
            this.dataGridViewTextBoxColumn9.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn9.Width = 55;
            // 
            // dataGridViewTextBoxColumn10
            // 
            this.dataGridViewTextBoxColumn10.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle21.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn10.DefaultCellStyle = dataGridViewCellStyle21;
            this.dataGridViewTextBoxColumn10.HeaderText = "р,кг/м³";
            this.dataGridViewTextBoxColumn10.Name = "dataGridViewTextBoxColumn10";
            this.dataGridViewTextBoxColumn10.ReadOnly = true;
            this.dataGridViewTextBoxColumn10.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn10.Width = 56;
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle22.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn11.DefaultCellStyle = dataGridViewCellStyle22;
            this.dataGridViewTextBoxColumn11.HeaderText = "Z";
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ReadOnly = true;
            this.dataGridViewTextBoxColumn11.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn11.Width = 23;
            // 
            // dataGridViewTextBoxColumn12
            // 
            this.dataGridViewTextBoxColumn12.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle23.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn12.DefaultCellStyle = dataGridViewCellStyle23;
            this.dataGridViewTextBoxColumn12.HeaderText = "Tsd,°K";
            this.dataGridViewTextBoxColumn12.Name = "dataGridViewTextBoxColumn12";
            this.dataGridViewTextBoxColumn12.ReadOnly = true;
            this.dataGridViewTextBoxColumn12.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn12.Width = 57;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle24.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column1.DefaultCellStyle = dataGridViewCellStyle24;
            this.Column1.HeaderText = "Psd,МПа";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 90;
            // 
            // dataGridViewTextBoxColumn13
            // 
            this.dataGridViewTextBoxColumn13.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle25.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn13.DefaultCellStyle = dataGridViewCellStyle25;
            this.dataGridViewTextBoxColumn13.HeaderText = "K";
            this.dataGridViewTextBoxColumn13.Name = "dataGridViewTextBoxColumn13";
            this.dataGridViewTextBoxColumn13.ReadOnly = true;
            this.dataGridViewTextBoxColumn13.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn13.Width = 23;
            // 
            // dataGridViewTextBoxColumn14
            // 
            this.dataGridViewTextBoxColumn14.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle26.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle26.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn14.DefaultCellStyle = dataGridViewCellStyle26;
            this.dataGridViewTextBoxColumn14.HeaderText = "u,мкПа*с";
            this.dataGridViewTextBoxColumn14.Name = "dataGridViewTextBoxColumn14";
            this.dataGridViewTextBoxColumn14.ReadOnly = true;
            this.dataGridViewTextBoxColumn14.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn14.Width = 72;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle27.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle27.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column2.DefaultCellStyle = dataGridViewCellStyle27;
            this.Column2.HeaderText = "tau";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column2.Width = 53;
            // 
            // Form_SoundSpeedCalculators
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(944, 662);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(900, 650);
            this.Name = "Form_SoundSpeedCalculators";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Расчёт физических свойств ПГ";
            this.Load += new System.EventHandler(this.Form_SoundSpeedCalculators_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_H)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Dencity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewResult)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_MultiCalcsGasMix)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AbsH)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Gost2015p2)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Gost2015p3)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ГСССД_118_05)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox checkedListBox_UseCalcs;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDown_Dencity;
        private System.Windows.Forms.Button buttonCalculate;
        private System.Windows.Forms.NumericUpDown numericUpDown2;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.DataGridView dataGridViewResult;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.DataGridView dataGridView_MultiCalcsGasMix;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnBaseValue;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButton_Gost2015p2_Mix2;
        private System.Windows.Forms.RadioButton radioButton_Gost2015p2_Mix1;
        private System.Windows.Forms.Button button_RunTest;
        private System.Windows.Forms.DataGridView dataGridView_Gost2015p2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_T;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_P;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Density;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Z;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_SpeedOfSound;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_K;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Visc;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton radioButton_Gost2015p3_Mix2;
        private System.Windows.Forms.RadioButton radioButton_Gost2015p3_Mix1;
        private System.Windows.Forms.Button button_RunTest_P3;
        private System.Windows.Forms.DataGridView dataGridView_Gost2015p3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.RadioButton radioButton_Gost2015p3_Mix3;
        private System.Windows.Forms.SplitContainer splitContainer4;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.NumericUpDown numericUpDown_H;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDown_AbsH;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.RadioButton rb_ГСССД_118_05_Mix3;
        private System.Windows.Forms.RadioButton rb_ГСССД_118_05_Mix2;
        private System.Windows.Forms.RadioButton rb_ГСССД_118_05_Mix1;
        private System.Windows.Forms.Button btn_ГСССД_118_05_Test;
        private System.Windows.Forms.DataGridView dataGridView_ГСССД_118_05;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn12;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn13;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn14;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
    }
}
