namespace GALDELIX.Forms.Devices
{
    partial class Form_Report_Settings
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
            this.listBox_Groups = new System.Windows.Forms.ListBox();
            this.dataGridView_Settings = new System.Windows.Forms.DataGridView();
            this.Column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Units = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.button_Read = new System.Windows.Forms.Button();
            this.button_SaveToFile = new System.Windows.Forms.Button();
            this.label_State = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Settings)).BeginInit();
            this.SuspendLayout();
            // 
            // listBox_Groups
            // 
            this.listBox_Groups.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.listBox_Groups.IntegralHeight = false;
            this.listBox_Groups.Location = new System.Drawing.Point(12, 12);
            this.listBox_Groups.Name = "listBox_Groups";
            this.listBox_Groups.Size = new System.Drawing.Size(200, 400);
            this.listBox_Groups.TabIndex = 0;
            this.listBox_Groups.SelectedIndexChanged += new System.EventHandler(this.listBox_Groups_SelectedIndexChanged);
            // 
            // dataGridView_Settings
            // 
            this.dataGridView_Settings.AllowUserToAddRows = false;
            this.dataGridView_Settings.AllowUserToDeleteRows = false;
            this.dataGridView_Settings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_Settings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Name,
            this.Column_Value,
            this.Column_Units});
            this.dataGridView_Settings.Location = new System.Drawing.Point(218, 12);
            this.dataGridView_Settings.Name = "dataGridView_Settings";
            this.dataGridView_Settings.ReadOnly = true;
            this.dataGridView_Settings.RowHeadersVisible = false;
            this.dataGridView_Settings.Size = new System.Drawing.Size(500, 400);
            this.dataGridView_Settings.TabIndex = 1;
            this.Column_Name.HeaderText = "Параметр";
            this.Column_Name.Width = 260;
            this.Column_Value.HeaderText = "Значение";
            this.Column_Value.Width = 140;
            this.Column_Units.HeaderText = "Ед. изм.";
            this.Column_Units.Width = 80;
            // 
            // button_Read
            // 
            this.button_Read.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Read.Location = new System.Drawing.Point(218, 420);
            this.button_Read.Name = "button_Read";
            this.button_Read.Size = new System.Drawing.Size(140, 28);
            this.button_Read.TabIndex = 2;
            this.button_Read.Text = "Прочитать";
            this.button_Read.Click += new System.EventHandler(this.button_Read_Click);
            // 
            // button_SaveToFile
            // 
            this.button_SaveToFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_SaveToFile.Location = new System.Drawing.Point(364, 420);
            this.button_SaveToFile.Name = "button_SaveToFile";
            this.button_SaveToFile.Size = new System.Drawing.Size(160, 28);
            this.button_SaveToFile.TabIndex = 3;
            this.button_SaveToFile.Text = "Сохранить в файл...";
            this.button_SaveToFile.Click += new System.EventHandler(this.button_SaveToFile_Click);
            // 
            // label_State
            // 
            this.label_State.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label_State.AutoSize = true;
            this.label_State.Location = new System.Drawing.Point(536, 428);
            this.label_State.Name = "label_State";
            this.label_State.TabIndex = 4;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "csv";
            this.saveFileDialog1.Filter = "CSV (*.csv)|*.csv";
            // 
            // Form_Report_Settings
            // 
            this.ClientSize = new System.Drawing.Size(730, 460);
            this.Controls.Add(this.listBox_Groups);
            this.Controls.Add(this.dataGridView_Settings);
            this.Controls.Add(this.button_Read);
            this.Controls.Add(this.button_SaveToFile);
            this.Controls.Add(this.label_State);
            this.Name = "Form_Report_Settings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Отчёт о настройках";
            this.Load += new System.EventHandler(this.Form_Report_Settings_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Report_Settings_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Settings)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListBox listBox_Groups;
        private System.Windows.Forms.DataGridView dataGridView_Settings;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Value;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Units;
        private System.Windows.Forms.Button button_Read;
        private System.Windows.Forms.Button button_SaveToFile;
        private System.Windows.Forms.Label label_State;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    }
}
