namespace GALDELIX.Forms
{
    partial class UserControl_ViewDataArch
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            this.mv_InvokeEnabled = false;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton_ShowByColumns = new System.Windows.Forms.RadioButton();
            this.radioButton_ShowByRows = new System.Windows.Forms.RadioButton();
            this.buttonCancelReadArch = new System.Windows.Forms.Button();
            this.comboBox_Channel = new System.Windows.Forms.ComboBox();
            this.label18 = new System.Windows.Forms.Label();
            this.button_ReadArch = new System.Windows.Forms.Button();
            this.numericUpDown_RecordsCount = new System.Windows.Forms.NumericUpDown();
            this.radioButton_UseRecsNum = new System.Windows.Forms.RadioButton();
            this.radioButton_UseEndInterval = new System.Windows.Forms.RadioButton();
            this.dateTimePicker_ArchEnd = new System.Windows.Forms.DateTimePicker();
            this.dateTimePicker_ArchBegin = new System.Windows.Forms.DateTimePicker();
            this.label17 = new System.Windows.Forms.Label();
            this.comboBox_ArchType = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.dataGridView_ArchData = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RecordsCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ArchData)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.splitContainer3.IsSplitterFixed = true;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.progressBar1);
            this.splitContainer3.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer3.Panel1.Controls.Add(this.buttonCancelReadArch);
            this.splitContainer3.Panel1.Controls.Add(this.comboBox_Channel);
            this.splitContainer3.Panel1.Controls.Add(this.label18);
            this.splitContainer3.Panel1.Controls.Add(this.button_ReadArch);
            this.splitContainer3.Panel1.Controls.Add(this.numericUpDown_RecordsCount);
            this.splitContainer3.Panel1.Controls.Add(this.radioButton_UseRecsNum);
            this.splitContainer3.Panel1.Controls.Add(this.radioButton_UseEndInterval);
            this.splitContainer3.Panel1.Controls.Add(this.dateTimePicker_ArchEnd);
            this.splitContainer3.Panel1.Controls.Add(this.dateTimePicker_ArchBegin);
            this.splitContainer3.Panel1.Controls.Add(this.label17);
            this.splitContainer3.Panel1.Controls.Add(this.comboBox_ArchType);
            this.splitContainer3.Panel1.Controls.Add(this.label15);
            this.splitContainer3.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.dataGridView_ArchData);
            this.splitContainer3.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.splitContainer3.Size = new System.Drawing.Size(1000, 514);
            this.splitContainer3.SplitterDistance = 250;
            this.splitContainer3.TabIndex = 1;
            this.splitContainer3.VisibleChanged += new System.EventHandler(this.splitContainer3_VisibleChanged);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(8, 475);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(230, 33);
            this.progressBar1.TabIndex = 13;
            this.progressBar1.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton_ShowByColumns);
            this.groupBox1.Controls.Add(this.radioButton_ShowByRows);
            this.groupBox1.Location = new System.Drawing.Point(8, 376);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(230, 96);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Отображение записей";
            // 
            // radioButton_ShowByColumns
            // 
            this.radioButton_ShowByColumns.AutoSize = true;
            this.radioButton_ShowByColumns.Checked = true;
            this.radioButton_ShowByColumns.Location = new System.Drawing.Point(12, 62);
            this.radioButton_ShowByColumns.Name = "radioButton_ShowByColumns";
            this.radioButton_ShowByColumns.Size = new System.Drawing.Size(111, 21);
            this.radioButton_ShowByColumns.TabIndex = 0;
            this.radioButton_ShowByColumns.TabStop = true;
            this.radioButton_ShowByColumns.Text = "По столбцам";
            this.radioButton_ShowByColumns.UseVisualStyleBackColor = true;
            // 
            // radioButton_ShowByRows
            // 
            this.radioButton_ShowByRows.AutoSize = true;
            this.radioButton_ShowByRows.Location = new System.Drawing.Point(12, 28);
            this.radioButton_ShowByRows.Name = "radioButton_ShowByRows";
            this.radioButton_ShowByRows.Size = new System.Drawing.Size(102, 21);
            this.radioButton_ShowByRows.TabIndex = 0;
            this.radioButton_ShowByRows.TabStop = true;
            this.radioButton_ShowByRows.Text = "По строкам";
            this.radioButton_ShowByRows.UseVisualStyleBackColor = true;
            // 
            // buttonCancelReadArch
            // 
            this.buttonCancelReadArch.Enabled = false;
            this.buttonCancelReadArch.Image = global::GALDELIX.Forms.Properties.Resources.circle_red;
            this.buttonCancelReadArch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonCancelReadArch.Location = new System.Drawing.Point(8, 330);
            this.buttonCancelReadArch.Name = "buttonCancelReadArch";
            this.buttonCancelReadArch.Size = new System.Drawing.Size(230, 36);
            this.buttonCancelReadArch.TabIndex = 11;
            this.buttonCancelReadArch.Text = "Отмена";
            this.buttonCancelReadArch.UseVisualStyleBackColor = true;
            this.buttonCancelReadArch.Click += new System.EventHandler(this.buttonCancelReadArch_Click);
            // 
            // comboBox_Channel
            // 
            this.comboBox_Channel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Channel.FormattingEnabled = true;
            this.comboBox_Channel.Location = new System.Drawing.Point(69, 73);
            this.comboBox_Channel.Name = "comboBox_Channel";
            this.comboBox_Channel.Size = new System.Drawing.Size(169, 24);
            this.comboBox_Channel.TabIndex = 10;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(5, 76);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(49, 17);
            this.label18.TabIndex = 9;
            this.label18.Text = "Канал";
            // 
            // button_ReadArch
            // 
            this.button_ReadArch.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button_ReadArch.Image = global::GALDELIX.Forms.Properties.Resources.ReadFromChip_32;
            this.button_ReadArch.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_ReadArch.Location = new System.Drawing.Point(8, 270);
            this.button_ReadArch.Name = "button_ReadArch";
            this.button_ReadArch.Size = new System.Drawing.Size(230, 52);
            this.button_ReadArch.TabIndex = 8;
            this.button_ReadArch.Text = "Считать";
            this.button_ReadArch.UseVisualStyleBackColor = true;
            this.button_ReadArch.Click += new System.EventHandler(this.button_ReadArch_Click);
            // 
            // numericUpDown_RecordsCount
            // 
            this.numericUpDown_RecordsCount.Enabled = false;
            this.numericUpDown_RecordsCount.Location = new System.Drawing.Point(180, 234);
            this.numericUpDown_RecordsCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_RecordsCount.Name = "numericUpDown_RecordsCount";
            this.numericUpDown_RecordsCount.Size = new System.Drawing.Size(58, 23);
            this.numericUpDown_RecordsCount.TabIndex = 7;
            this.numericUpDown_RecordsCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_RecordsCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radioButton_UseRecsNum
            // 
            this.radioButton_UseRecsNum.AutoSize = true;
            this.radioButton_UseRecsNum.Image = global::GALDELIX.Forms.Properties.Resources.blockdevice_x16;
            this.radioButton_UseRecsNum.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButton_UseRecsNum.Location = new System.Drawing.Point(8, 234);
            this.radioButton_UseRecsNum.Name = "radioButton_UseRecsNum";
            this.radioButton_UseRecsNum.Size = new System.Drawing.Size(145, 21);
            this.radioButton_UseRecsNum.TabIndex = 6;
            this.radioButton_UseRecsNum.Text = "Кол-во записей";
            this.radioButton_UseRecsNum.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButton_UseRecsNum.UseVisualStyleBackColor = true;
            this.radioButton_UseRecsNum.CheckedChanged += new System.EventHandler(this.radioButton_UseEndInterval_CheckedChanged);
            // 
            // radioButton_UseEndInterval
            // 
            this.radioButton_UseEndInterval.Image = global::GALDELIX.Forms.Properties.Resources.calendar_edit;
            this.radioButton_UseEndInterval.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButton_UseEndInterval.Location = new System.Drawing.Point(8, 170);
            this.radioButton_UseEndInterval.Name = "radioButton_UseEndInterval";
            this.radioButton_UseEndInterval.Size = new System.Drawing.Size(209, 24);
            this.radioButton_UseEndInterval.TabIndex = 6;
            this.radioButton_UseEndInterval.Text = "Конец интервала";
            this.radioButton_UseEndInterval.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.radioButton_UseEndInterval.UseVisualStyleBackColor = true;
            this.radioButton_UseEndInterval.CheckedChanged += new System.EventHandler(this.radioButton_UseEndInterval_CheckedChanged);
            // 
            // dateTimePicker_ArchEnd
            // 
            this.dateTimePicker_ArchEnd.CustomFormat = "MMMM yyyy";
            this.dateTimePicker_ArchEnd.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
            this.dateTimePicker_ArchEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_ArchEnd.Location = new System.Drawing.Point(8, 199);
            this.dateTimePicker_ArchEnd.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.dateTimePicker_ArchEnd.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker_ArchEnd.Name = "dateTimePicker_ArchEnd";
            this.dateTimePicker_ArchEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dateTimePicker_ArchEnd.Size = new System.Drawing.Size(230, 23);
            this.dateTimePicker_ArchEnd.TabIndex = 3;
            this.dateTimePicker_ArchEnd.Value = new System.DateTime(2014, 3, 3, 23, 0, 0, 0);
            // 
            // dateTimePicker_ArchBegin
            // 
            this.dateTimePicker_ArchBegin.CustomFormat = "dd MMMM yyyy";
            this.dateTimePicker_ArchBegin.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
            this.dateTimePicker_ArchBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker_ArchBegin.Location = new System.Drawing.Point(12, 134);
            this.dateTimePicker_ArchBegin.MaxDate = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.dateTimePicker_ArchBegin.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker_ArchBegin.Name = "dateTimePicker_ArchBegin";
            this.dateTimePicker_ArchBegin.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.dateTimePicker_ArchBegin.Size = new System.Drawing.Size(226, 23);
            this.dateTimePicker_ArchBegin.TabIndex = 3;
            this.dateTimePicker_ArchBegin.Value = new System.DateTime(2014, 3, 3, 23, 0, 0, 0);
            // 
            // label17
            // 
            this.label17.Image = global::GALDELIX.Forms.Properties.Resources.calendar_edit;
            this.label17.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label17.Location = new System.Drawing.Point(12, 105);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(205, 24);
            this.label17.TabIndex = 2;
            this.label17.Text = "     Начало интервала";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBox_ArchType
            // 
            this.comboBox_ArchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ArchType.FormattingEnabled = true;
            this.comboBox_ArchType.Location = new System.Drawing.Point(12, 33);
            this.comboBox_ArchType.Name = "comboBox_ArchType";
            this.comboBox_ArchType.Size = new System.Drawing.Size(226, 24);
            this.comboBox_ArchType.TabIndex = 1;
            this.comboBox_ArchType.SelectedIndexChanged += new System.EventHandler(this.comboBox_ArchType_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Image = global::GALDELIX.Forms.Properties.Resources.reports_stack_icon;
            this.label15.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label15.Location = new System.Drawing.Point(5, 11);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(98, 17);
            this.label15.TabIndex = 0;
            this.label15.Text = "    Тип архива";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridView_ArchData
            // 
            this.dataGridView_ArchData.AllowUserToAddRows = false;
            this.dataGridView_ArchData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_ArchData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_ArchData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_ArchData.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView_ArchData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_ArchData.Location = new System.Drawing.Point(0, 0);
            this.dataGridView_ArchData.Name = "dataGridView_ArchData";
            this.dataGridView_ArchData.ReadOnly = true;
            this.dataGridView_ArchData.RowHeadersWidth = 250;
            this.dataGridView_ArchData.Size = new System.Drawing.Size(746, 514);
            this.dataGridView_ArchData.TabIndex = 0;
            this.dataGridView_ArchData.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_ArchData_CellDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToFileToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(174, 26);
            // 
            // saveToFileToolStripMenuItem
            // 
            this.saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
            this.saveToFileToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.saveToFileToolStripMenuItem.Text = "Сохранить в файл";
            this.saveToFileToolStripMenuItem.Click += new System.EventHandler(this.saveToFileToolStripMenuItem_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Файл CSV (UTF-8)|*.csv|Файл TXT (UTF-8)|*.txt|Файл CSV (ANSI)|*.csv|Файл TXT (ANSI)|*.txt";
            this.saveFileDialog1.SupportMultiDottedExtensions = true;
            // 
            // UserControl_ViewDataArch
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.splitContainer3);
            this.Name = "UserControl_ViewDataArch";
            this.Size = new System.Drawing.Size(1000, 514);
            this.Load += new System.EventHandler(this.UserControl_ViewDataArch_Load);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel1.PerformLayout();
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RecordsCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_ArchData)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Button buttonCancelReadArch;
        private System.Windows.Forms.ComboBox comboBox_Channel;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button button_ReadArch;
        private System.Windows.Forms.NumericUpDown numericUpDown_RecordsCount;
        private System.Windows.Forms.RadioButton radioButton_UseRecsNum;
        private System.Windows.Forms.RadioButton radioButton_UseEndInterval;
        private System.Windows.Forms.DateTimePicker dateTimePicker_ArchEnd;
        private System.Windows.Forms.DateTimePicker dateTimePicker_ArchBegin;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox comboBox_ArchType;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.DataGridView dataGridView_ArchData;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButton_ShowByColumns;
        private System.Windows.Forms.RadioButton radioButton_ShowByRows;
        internal System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem saveToFileToolStripMenuItem;
        private System.Windows.Forms.ProgressBar progressBar1;




    }
}
