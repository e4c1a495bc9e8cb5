namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    partial class FormEditSettings_BP20EpOuts
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.buttonWriteFreq_1 = new System.Windows.Forms.Button();
            this.buttonReadFreq_1 = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.textBox_18 = new System.Windows.Forms.TextBox();
            this.textBox_17 = new System.Windows.Forms.TextBox();
            this.textBox_16 = new System.Windows.Forms.TextBox();
            this.textBox_15 = new System.Windows.Forms.TextBox();
            this.textBox_14 = new System.Windows.Forms.TextBox();
            this.textBox_13 = new System.Windows.Forms.TextBox();
            this.textBox_12 = new System.Windows.Forms.TextBox();
            this.textBox_11 = new System.Windows.Forms.TextBox();
            this.label_18 = new System.Windows.Forms.Label();
            this.label_17 = new System.Windows.Forms.Label();
            this.label_16 = new System.Windows.Forms.Label();
            this.label_15 = new System.Windows.Forms.Label();
            this.label_14 = new System.Windows.Forms.Label();
            this.label_13 = new System.Windows.Forms.Label();
            this.label_12 = new System.Windows.Forms.Label();
            this.label_11 = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.textBox_28 = new System.Windows.Forms.TextBox();
            this.textBox_27 = new System.Windows.Forms.TextBox();
            this.textBox_26 = new System.Windows.Forms.TextBox();
            this.textBox_25 = new System.Windows.Forms.TextBox();
            this.textBox_24 = new System.Windows.Forms.TextBox();
            this.textBox_23 = new System.Windows.Forms.TextBox();
            this.textBox_22 = new System.Windows.Forms.TextBox();
            this.textBox_21 = new System.Windows.Forms.TextBox();
            this.label_28 = new System.Windows.Forms.Label();
            this.label_27 = new System.Windows.Forms.Label();
            this.label_26 = new System.Windows.Forms.Label();
            this.label_25 = new System.Windows.Forms.Label();
            this.label_24 = new System.Windows.Forms.Label();
            this.label_23 = new System.Windows.Forms.Label();
            this.label_22 = new System.Windows.Forms.Label();
            this.label_21 = new System.Windows.Forms.Label();
            this.buttonWriteFreq_2 = new System.Windows.Forms.Button();
            this.buttonReadFreq_2 = new System.Windows.Forms.Button();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.textBox_36 = new System.Windows.Forms.TextBox();
            this.textBox_35 = new System.Windows.Forms.TextBox();
            this.textBox_34 = new System.Windows.Forms.TextBox();
            this.textBox_33 = new System.Windows.Forms.TextBox();
            this.textBox_32 = new System.Windows.Forms.TextBox();
            this.textBox_31 = new System.Windows.Forms.TextBox();
            this.label_36 = new System.Windows.Forms.Label();
            this.label_35 = new System.Windows.Forms.Label();
            this.label_34 = new System.Windows.Forms.Label();
            this.label_33 = new System.Windows.Forms.Label();
            this.label_32 = new System.Windows.Forms.Label();
            this.label_31 = new System.Windows.Forms.Label();
            this.buttonWrite_CurOut = new System.Windows.Forms.Button();
            this.buttonRead_CurOut = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 338);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusStrip1.Size = new System.Drawing.Size(539, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(519, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(133, 20);
            this.toolStripProgressBar1.Visible = false;
            // 
            // buttonWriteFreq_1
            // 
            this.buttonWriteFreq_1.Location = new System.Drawing.Point(141, 270);
            this.buttonWriteFreq_1.Margin = new System.Windows.Forms.Padding(4);
            this.buttonWriteFreq_1.Name = "buttonWriteFreq_1";
            this.buttonWriteFreq_1.Size = new System.Drawing.Size(115, 32);
            this.buttonWriteFreq_1.TabIndex = 1;
            this.buttonWriteFreq_1.Text = "Записать";
            this.buttonWriteFreq_1.UseVisualStyleBackColor = true;
            this.buttonWriteFreq_1.Click += new System.EventHandler(this.buttonWriteFreqOut1_Click);
            // 
            // buttonReadFreq_1
            // 
            this.buttonReadFreq_1.Location = new System.Drawing.Point(7, 270);
            this.buttonReadFreq_1.Margin = new System.Windows.Forms.Padding(4);
            this.buttonReadFreq_1.Name = "buttonReadFreq_1";
            this.buttonReadFreq_1.Size = new System.Drawing.Size(115, 32);
            this.buttonReadFreq_1.TabIndex = 0;
            this.buttonReadFreq_1.Text = "Считать";
            this.buttonReadFreq_1.UseVisualStyleBackColor = true;
            this.buttonReadFreq_1.Click += new System.EventHandler(this.buttonReadFreqOut1_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabControl1);
            // 
            // splitContainer1.Panel2Collapsed
            // 
            this.splitContainer1.Panel2Collapsed = true;
            this.splitContainer1.Size = new System.Drawing.Size(539, 338);
            this.splitContainer1.SplitterDistance = 514;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 4;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(539, 338);
            this.tabControl1.TabIndex = 8;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.textBox_18);
            this.tabPage1.Controls.Add(this.textBox_17);
            this.tabPage1.Controls.Add(this.textBox_16);
            this.tabPage1.Controls.Add(this.textBox_15);
            this.tabPage1.Controls.Add(this.textBox_14);
            this.tabPage1.Controls.Add(this.textBox_13);
            this.tabPage1.Controls.Add(this.textBox_12);
            this.tabPage1.Controls.Add(this.textBox_11);
            this.tabPage1.Controls.Add(this.label_18);
            this.tabPage1.Controls.Add(this.label_17);
            this.tabPage1.Controls.Add(this.label_16);
            this.tabPage1.Controls.Add(this.label_15);
            this.tabPage1.Controls.Add(this.label_14);
            this.tabPage1.Controls.Add(this.label_13);
            this.tabPage1.Controls.Add(this.label_12);
            this.tabPage1.Controls.Add(this.label_11);
            this.tabPage1.Controls.Add(this.buttonReadFreq_1);
            this.tabPage1.Controls.Add(this.buttonWriteFreq_1);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(531, 309);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Частотный выход 1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // textBox_18
            // 
            this.textBox_18.Location = new System.Drawing.Point(422, 217);
            this.textBox_18.Name = "textBox_18";
            this.textBox_18.Size = new System.Drawing.Size(100, 23);
            this.textBox_18.TabIndex = 3;
            this.textBox_18.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_17
            // 
            this.textBox_17.Location = new System.Drawing.Point(422, 187);
            this.textBox_17.Name = "textBox_17";
            this.textBox_17.Size = new System.Drawing.Size(100, 23);
            this.textBox_17.TabIndex = 3;
            this.textBox_17.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_16
            // 
            this.textBox_16.Location = new System.Drawing.Point(422, 156);
            this.textBox_16.Name = "textBox_16";
            this.textBox_16.Size = new System.Drawing.Size(100, 23);
            this.textBox_16.TabIndex = 3;
            this.textBox_16.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_15
            // 
            this.textBox_15.Location = new System.Drawing.Point(422, 128);
            this.textBox_15.Name = "textBox_15";
            this.textBox_15.Size = new System.Drawing.Size(100, 23);
            this.textBox_15.TabIndex = 3;
            this.textBox_15.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_14
            // 
            this.textBox_14.Location = new System.Drawing.Point(422, 97);
            this.textBox_14.Name = "textBox_14";
            this.textBox_14.Size = new System.Drawing.Size(100, 23);
            this.textBox_14.TabIndex = 3;
            this.textBox_14.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_13
            // 
            this.textBox_13.Location = new System.Drawing.Point(422, 70);
            this.textBox_13.Name = "textBox_13";
            this.textBox_13.Size = new System.Drawing.Size(100, 23);
            this.textBox_13.TabIndex = 3;
            this.textBox_13.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_12
            // 
            this.textBox_12.Location = new System.Drawing.Point(422, 37);
            this.textBox_12.Name = "textBox_12";
            this.textBox_12.Size = new System.Drawing.Size(100, 23);
            this.textBox_12.TabIndex = 3;
            this.textBox_12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_11
            // 
            this.textBox_11.Location = new System.Drawing.Point(422, 10);
            this.textBox_11.Name = "textBox_11";
            this.textBox_11.Size = new System.Drawing.Size(100, 23);
            this.textBox_11.TabIndex = 3;
            this.textBox_11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label_18
            // 
            this.label_18.AutoSize = true;
            this.label_18.Location = new System.Drawing.Point(8, 220);
            this.label_18.Name = "label_18";
            this.label_18.Size = new System.Drawing.Size(46, 17);
            this.label_18.TabIndex = 2;
            this.label_18.Text = "label1";
            // 
            // label_17
            // 
            this.label_17.AutoSize = true;
            this.label_17.Location = new System.Drawing.Point(8, 190);
            this.label_17.Name = "label_17";
            this.label_17.Size = new System.Drawing.Size(46, 17);
            this.label_17.TabIndex = 2;
            this.label_17.Text = "label1";
            // 
            // label_16
            // 
            this.label_16.AutoSize = true;
            this.label_16.Location = new System.Drawing.Point(8, 159);
            this.label_16.Name = "label_16";
            this.label_16.Size = new System.Drawing.Size(46, 17);
            this.label_16.TabIndex = 2;
            this.label_16.Text = "label1";
            // 
            // label_15
            // 
            this.label_15.AutoSize = true;
            this.label_15.Location = new System.Drawing.Point(8, 131);
            this.label_15.Name = "label_15";
            this.label_15.Size = new System.Drawing.Size(46, 17);
            this.label_15.TabIndex = 2;
            this.label_15.Text = "label1";
            // 
            // label_14
            // 
            this.label_14.AutoSize = true;
            this.label_14.Location = new System.Drawing.Point(8, 100);
            this.label_14.Name = "label_14";
            this.label_14.Size = new System.Drawing.Size(46, 17);
            this.label_14.TabIndex = 2;
            this.label_14.Text = "label1";
            // 
            // label_13
            // 
            this.label_13.AutoSize = true;
            this.label_13.Location = new System.Drawing.Point(8, 73);
            this.label_13.Name = "label_13";
            this.label_13.Size = new System.Drawing.Size(46, 17);
            this.label_13.TabIndex = 2;
            this.label_13.Text = "label1";
            // 
            // label_12
            // 
            this.label_12.AutoSize = true;
            this.label_12.Location = new System.Drawing.Point(8, 40);
            this.label_12.Name = "label_12";
            this.label_12.Size = new System.Drawing.Size(46, 17);
            this.label_12.TabIndex = 2;
            this.label_12.Text = "label1";
            // 
            // label_11
            // 
            this.label_11.AutoSize = true;
            this.label_11.Location = new System.Drawing.Point(8, 13);
            this.label_11.Name = "label_11";
            this.label_11.Size = new System.Drawing.Size(46, 17);
            this.label_11.TabIndex = 2;
            this.label_11.Text = "label1";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.textBox_28);
            this.tabPage2.Controls.Add(this.textBox_27);
            this.tabPage2.Controls.Add(this.textBox_26);
            this.tabPage2.Controls.Add(this.textBox_25);
            this.tabPage2.Controls.Add(this.textBox_24);
            this.tabPage2.Controls.Add(this.textBox_23);
            this.tabPage2.Controls.Add(this.textBox_22);
            this.tabPage2.Controls.Add(this.textBox_21);
            this.tabPage2.Controls.Add(this.label_28);
            this.tabPage2.Controls.Add(this.label_27);
            this.tabPage2.Controls.Add(this.label_26);
            this.tabPage2.Controls.Add(this.label_25);
            this.tabPage2.Controls.Add(this.label_24);
            this.tabPage2.Controls.Add(this.label_23);
            this.tabPage2.Controls.Add(this.label_22);
            this.tabPage2.Controls.Add(this.label_21);
            this.tabPage2.Controls.Add(this.buttonWriteFreq_2);
            this.tabPage2.Controls.Add(this.buttonReadFreq_2);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(531, 312);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Частотный выход 2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // textBox_28
            // 
            this.textBox_28.Location = new System.Drawing.Point(423, 218);
            this.textBox_28.Name = "textBox_28";
            this.textBox_28.Size = new System.Drawing.Size(100, 23);
            this.textBox_28.TabIndex = 12;
            this.textBox_28.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_27
            // 
            this.textBox_27.Location = new System.Drawing.Point(423, 187);
            this.textBox_27.Name = "textBox_27";
            this.textBox_27.Size = new System.Drawing.Size(100, 23);
            this.textBox_27.TabIndex = 13;
            this.textBox_27.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_26
            // 
            this.textBox_26.Location = new System.Drawing.Point(423, 157);
            this.textBox_26.Name = "textBox_26";
            this.textBox_26.Size = new System.Drawing.Size(100, 23);
            this.textBox_26.TabIndex = 14;
            this.textBox_26.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_25
            // 
            this.textBox_25.Location = new System.Drawing.Point(423, 127);
            this.textBox_25.Name = "textBox_25";
            this.textBox_25.Size = new System.Drawing.Size(100, 23);
            this.textBox_25.TabIndex = 15;
            this.textBox_25.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_24
            // 
            this.textBox_24.Location = new System.Drawing.Point(423, 98);
            this.textBox_24.Name = "textBox_24";
            this.textBox_24.Size = new System.Drawing.Size(100, 23);
            this.textBox_24.TabIndex = 16;
            this.textBox_24.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_23
            // 
            this.textBox_23.Location = new System.Drawing.Point(423, 69);
            this.textBox_23.Name = "textBox_23";
            this.textBox_23.Size = new System.Drawing.Size(100, 23);
            this.textBox_23.TabIndex = 17;
            this.textBox_23.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_22
            // 
            this.textBox_22.Location = new System.Drawing.Point(423, 40);
            this.textBox_22.Name = "textBox_22";
            this.textBox_22.Size = new System.Drawing.Size(100, 23);
            this.textBox_22.TabIndex = 18;
            this.textBox_22.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_21
            // 
            this.textBox_21.Location = new System.Drawing.Point(423, 11);
            this.textBox_21.Name = "textBox_21";
            this.textBox_21.Size = new System.Drawing.Size(100, 23);
            this.textBox_21.TabIndex = 19;
            this.textBox_21.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label_28
            // 
            this.label_28.AutoSize = true;
            this.label_28.Location = new System.Drawing.Point(8, 221);
            this.label_28.Name = "label_28";
            this.label_28.Size = new System.Drawing.Size(46, 17);
            this.label_28.TabIndex = 4;
            this.label_28.Text = "label1";
            // 
            // label_27
            // 
            this.label_27.AutoSize = true;
            this.label_27.Location = new System.Drawing.Point(8, 190);
            this.label_27.Name = "label_27";
            this.label_27.Size = new System.Drawing.Size(46, 17);
            this.label_27.TabIndex = 5;
            this.label_27.Text = "label1";
            // 
            // label_26
            // 
            this.label_26.AutoSize = true;
            this.label_26.Location = new System.Drawing.Point(8, 160);
            this.label_26.Name = "label_26";
            this.label_26.Size = new System.Drawing.Size(46, 17);
            this.label_26.TabIndex = 6;
            this.label_26.Text = "label1";
            // 
            // label_25
            // 
            this.label_25.AutoSize = true;
            this.label_25.Location = new System.Drawing.Point(8, 130);
            this.label_25.Name = "label_25";
            this.label_25.Size = new System.Drawing.Size(46, 17);
            this.label_25.TabIndex = 7;
            this.label_25.Text = "label1";
            // 
            // label_24
            // 
            this.label_24.AutoSize = true;
            this.label_24.Location = new System.Drawing.Point(8, 101);
            this.label_24.Name = "label_24";
            this.label_24.Size = new System.Drawing.Size(46, 17);
            this.label_24.TabIndex = 8;
            this.label_24.Text = "label1";
            // 
            // label_23
            // 
            this.label_23.AutoSize = true;
            this.label_23.Location = new System.Drawing.Point(8, 72);
            this.label_23.Name = "label_23";
            this.label_23.Size = new System.Drawing.Size(46, 17);
            this.label_23.TabIndex = 9;
            this.label_23.Text = "label1";
            // 
            // label_22
            // 
            this.label_22.AutoSize = true;
            this.label_22.Location = new System.Drawing.Point(8, 43);
            this.label_22.Name = "label_22";
            this.label_22.Size = new System.Drawing.Size(46, 17);
            this.label_22.TabIndex = 10;
            this.label_22.Text = "label1";
            // 
            // label_21
            // 
            this.label_21.AutoSize = true;
            this.label_21.Location = new System.Drawing.Point(8, 14);
            this.label_21.Name = "label_21";
            this.label_21.Size = new System.Drawing.Size(46, 17);
            this.label_21.TabIndex = 11;
            this.label_21.Text = "label1";
            // 
            // buttonWriteFreq_2
            // 
            this.buttonWriteFreq_2.Location = new System.Drawing.Point(155, 270);
            this.buttonWriteFreq_2.Margin = new System.Windows.Forms.Padding(4);
            this.buttonWriteFreq_2.Name = "buttonWriteFreq_2";
            this.buttonWriteFreq_2.Size = new System.Drawing.Size(115, 32);
            this.buttonWriteFreq_2.TabIndex = 1;
            this.buttonWriteFreq_2.Text = "Записать";
            this.buttonWriteFreq_2.UseVisualStyleBackColor = true;
            this.buttonWriteFreq_2.Click += new System.EventHandler(this.buttonWriteFreqOut2_Click);
            // 
            // buttonReadFreq_2
            // 
            this.buttonReadFreq_2.Location = new System.Drawing.Point(9, 270);
            this.buttonReadFreq_2.Margin = new System.Windows.Forms.Padding(4);
            this.buttonReadFreq_2.Name = "buttonReadFreq_2";
            this.buttonReadFreq_2.Size = new System.Drawing.Size(115, 32);
            this.buttonReadFreq_2.TabIndex = 0;
            this.buttonReadFreq_2.Text = "Считать";
            this.buttonReadFreq_2.UseVisualStyleBackColor = true;
            this.buttonReadFreq_2.Click += new System.EventHandler(this.buttonReadFreqOut2_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.textBox_36);
            this.tabPage3.Controls.Add(this.textBox_35);
            this.tabPage3.Controls.Add(this.textBox_34);
            this.tabPage3.Controls.Add(this.textBox_33);
            this.tabPage3.Controls.Add(this.textBox_32);
            this.tabPage3.Controls.Add(this.textBox_31);
            this.tabPage3.Controls.Add(this.label_36);
            this.tabPage3.Controls.Add(this.label_35);
            this.tabPage3.Controls.Add(this.label_34);
            this.tabPage3.Controls.Add(this.label_33);
            this.tabPage3.Controls.Add(this.label_32);
            this.tabPage3.Controls.Add(this.label_31);
            this.tabPage3.Controls.Add(this.buttonWrite_CurOut);
            this.tabPage3.Controls.Add(this.buttonRead_CurOut);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(531, 312);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Токовый выход";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // textBox_36
            // 
            this.textBox_36.Location = new System.Drawing.Point(423, 159);
            this.textBox_36.Name = "textBox_36";
            this.textBox_36.Size = new System.Drawing.Size(100, 23);
            this.textBox_36.TabIndex = 30;
            this.textBox_36.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_35
            // 
            this.textBox_35.Location = new System.Drawing.Point(423, 129);
            this.textBox_35.Name = "textBox_35";
            this.textBox_35.Size = new System.Drawing.Size(100, 23);
            this.textBox_35.TabIndex = 31;
            this.textBox_35.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_34
            // 
            this.textBox_34.Location = new System.Drawing.Point(423, 100);
            this.textBox_34.Name = "textBox_34";
            this.textBox_34.Size = new System.Drawing.Size(100, 23);
            this.textBox_34.TabIndex = 32;
            this.textBox_34.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_33
            // 
            this.textBox_33.Location = new System.Drawing.Point(423, 71);
            this.textBox_33.Name = "textBox_33";
            this.textBox_33.Size = new System.Drawing.Size(100, 23);
            this.textBox_33.TabIndex = 33;
            this.textBox_33.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_32
            // 
            this.textBox_32.Location = new System.Drawing.Point(423, 42);
            this.textBox_32.Name = "textBox_32";
            this.textBox_32.Size = new System.Drawing.Size(100, 23);
            this.textBox_32.TabIndex = 34;
            this.textBox_32.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox_31
            // 
            this.textBox_31.Location = new System.Drawing.Point(423, 13);
            this.textBox_31.Name = "textBox_31";
            this.textBox_31.Size = new System.Drawing.Size(100, 23);
            this.textBox_31.TabIndex = 35;
            this.textBox_31.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label_36
            // 
            this.label_36.AutoSize = true;
            this.label_36.Location = new System.Drawing.Point(8, 159);
            this.label_36.Name = "label_36";
            this.label_36.Size = new System.Drawing.Size(46, 17);
            this.label_36.TabIndex = 22;
            this.label_36.Text = "label1";
            // 
            // label_35
            // 
            this.label_35.AutoSize = true;
            this.label_35.Location = new System.Drawing.Point(8, 129);
            this.label_35.Name = "label_35";
            this.label_35.Size = new System.Drawing.Size(46, 17);
            this.label_35.TabIndex = 23;
            this.label_35.Text = "label1";
            // 
            // label_34
            // 
            this.label_34.AutoSize = true;
            this.label_34.Location = new System.Drawing.Point(8, 100);
            this.label_34.Name = "label_34";
            this.label_34.Size = new System.Drawing.Size(46, 17);
            this.label_34.TabIndex = 24;
            this.label_34.Text = "label1";
            // 
            // label_33
            // 
            this.label_33.AutoSize = true;
            this.label_33.Location = new System.Drawing.Point(8, 71);
            this.label_33.Name = "label_33";
            this.label_33.Size = new System.Drawing.Size(46, 17);
            this.label_33.TabIndex = 25;
            this.label_33.Text = "label1";
            // 
            // label_32
            // 
            this.label_32.AutoSize = true;
            this.label_32.Location = new System.Drawing.Point(8, 42);
            this.label_32.Name = "label_32";
            this.label_32.Size = new System.Drawing.Size(46, 17);
            this.label_32.TabIndex = 26;
            this.label_32.Text = "label1";
            // 
            // label_31
            // 
            this.label_31.AutoSize = true;
            this.label_31.Location = new System.Drawing.Point(8, 13);
            this.label_31.Name = "label_31";
            this.label_31.Size = new System.Drawing.Size(46, 17);
            this.label_31.TabIndex = 27;
            this.label_31.Text = "label1";
            // 
            // buttonWrite_CurOut
            // 
            this.buttonWrite_CurOut.Location = new System.Drawing.Point(170, 261);
            this.buttonWrite_CurOut.Margin = new System.Windows.Forms.Padding(4);
            this.buttonWrite_CurOut.Name = "buttonWrite_CurOut";
            this.buttonWrite_CurOut.Size = new System.Drawing.Size(115, 32);
            this.buttonWrite_CurOut.TabIndex = 3;
            this.buttonWrite_CurOut.Text = "Записать";
            this.buttonWrite_CurOut.UseVisualStyleBackColor = true;
            this.buttonWrite_CurOut.Click += new System.EventHandler(this.buttonWriteCurOut_Click);
            // 
            // buttonRead_CurOut
            // 
            this.buttonRead_CurOut.Location = new System.Drawing.Point(24, 261);
            this.buttonRead_CurOut.Margin = new System.Windows.Forms.Padding(4);
            this.buttonRead_CurOut.Name = "buttonRead_CurOut";
            this.buttonRead_CurOut.Size = new System.Drawing.Size(115, 32);
            this.buttonRead_CurOut.TabIndex = 2;
            this.buttonRead_CurOut.Text = "Считать";
            this.buttonRead_CurOut.UseVisualStyleBackColor = true;
            this.buttonRead_CurOut.Click += new System.EventHandler(this.buttonReadCurOut_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 333;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTip1.ToolTipTitle = "Подсказка";
            // 
            // FormEditSettings_BP20EpOuts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 360);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormEditSettings_BP20EpOuts";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка выходных сигналов";
            this.Load += new System.EventHandler(this.FormEditSettings_OutSignals_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonWriteFreq_1;
        private System.Windows.Forms.Button buttonReadFreq_1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button buttonReadFreq_2;
        private System.Windows.Forms.Button buttonWriteFreq_2;
        #region Controls
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label_18;
        private System.Windows.Forms.Label label_17;
        private System.Windows.Forms.Label label_16;
        private System.Windows.Forms.Label label_15;
        private System.Windows.Forms.Label label_14;
        private System.Windows.Forms.Label label_13;
        private System.Windows.Forms.Label label_12;
        private System.Windows.Forms.Label label_11;
        private System.Windows.Forms.TextBox textBox_18;
        private System.Windows.Forms.TextBox textBox_17;
        private System.Windows.Forms.TextBox textBox_16;
        private System.Windows.Forms.TextBox textBox_15;
        private System.Windows.Forms.TextBox textBox_14;
        private System.Windows.Forms.TextBox textBox_13;
        private System.Windows.Forms.TextBox textBox_12;
        private System.Windows.Forms.TextBox textBox_11;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button buttonWrite_CurOut;
        private System.Windows.Forms.Button buttonRead_CurOut;
        private System.Windows.Forms.TextBox textBox_28;
        private System.Windows.Forms.TextBox textBox_27;
        private System.Windows.Forms.TextBox textBox_26;
        private System.Windows.Forms.TextBox textBox_25;
        private System.Windows.Forms.TextBox textBox_24;
        private System.Windows.Forms.TextBox textBox_23;
        private System.Windows.Forms.TextBox textBox_22;
        private System.Windows.Forms.TextBox textBox_21;
        private System.Windows.Forms.Label label_28;
        private System.Windows.Forms.Label label_27;
        private System.Windows.Forms.Label label_26;
        private System.Windows.Forms.Label label_25;
        private System.Windows.Forms.Label label_24;
        private System.Windows.Forms.Label label_23;
        private System.Windows.Forms.Label label_22;
        private System.Windows.Forms.Label label_21;
        private System.Windows.Forms.TextBox textBox_36;
        private System.Windows.Forms.TextBox textBox_35;
        private System.Windows.Forms.TextBox textBox_34;
        private System.Windows.Forms.TextBox textBox_33;
        private System.Windows.Forms.TextBox textBox_32;
        private System.Windows.Forms.TextBox textBox_31;
        private System.Windows.Forms.Label label_36;
        private System.Windows.Forms.Label label_35;
        private System.Windows.Forms.Label label_34;
        private System.Windows.Forms.Label label_33;
        private System.Windows.Forms.Label label_32;
        private System.Windows.Forms.Label label_31;
        #endregion
    }
}
