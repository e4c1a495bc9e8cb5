namespace GALDELIX.Forms
{
    partial class UserControl_AccData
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridView_AccData = new System.Windows.Forms.DataGridView();
            this.Column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_MeasUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_Registrator = new System.Windows.Forms.Button();
            this.radioButton_StartReg = new System.Windows.Forms.RadioButton();
            this.radioButton_StopReg = new System.Windows.Forms.RadioButton();
            this.label_RegState = new System.Windows.Forms.Label();
            this.timer_Registrator = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_AccData)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView_AccData
            // 
            this.dataGridView_AccData.AllowUserToAddRows = false;
            this.dataGridView_AccData.AllowUserToDeleteRows = false;
            this.dataGridView_AccData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_AccData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Name,
            this.Column_Value,
            this.Column_MeasUnit,
            this.Column_Time});
            this.dataGridView_AccData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_AccData.Name = "dataGridView_AccData";
            this.dataGridView_AccData.ReadOnly = true;
            this.dataGridView_AccData.RowHeadersVisible = false;
            // 
            // Column_Name
            // 
            this.Column_Name.FillWeight = 200F;
            this.Column_Name.HeaderText = "Параметр";
            this.Column_Name.Name = "Column_Name";
            // 
            // Column_Value
            // 
            this.Column_Value.HeaderText = "Значение";
            this.Column_Value.Name = "Column_Value";
            // 
            // Column_MeasUnit
            // 
            this.Column_MeasUnit.FillWeight = 50F;
            this.Column_MeasUnit.HeaderText = "Ед. изм.";
            this.Column_MeasUnit.Name = "Column_MeasUnit";
            // 
            // Column_Time
            // 
            this.Column_Time.FillWeight = 60F;
            this.Column_Time.HeaderText = "Время";
            this.Column_Time.Name = "Column_Time";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_Registrator);
            this.panel1.Controls.Add(this.radioButton_StartReg);
            this.panel1.Controls.Add(this.radioButton_StopReg);
            this.panel1.Controls.Add(this.label_RegState);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 36);
            // 
            // button_Registrator
            // 
            this.button_Registrator.Enabled = false;
            this.button_Registrator.Location = new System.Drawing.Point(4, 6);
            this.button_Registrator.Name = "button_Registrator";
            this.button_Registrator.Size = new System.Drawing.Size(140, 25);
            this.button_Registrator.Text = "Регистратор...";
            this.button_Registrator.UseVisualStyleBackColor = true;
            this.button_Registrator.Click += new System.EventHandler(this.button_Registrator_Click);
            // 
            // radioButton_StartReg
            // 
            this.radioButton_StartReg.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_StartReg.Enabled = false;
            this.radioButton_StartReg.Location = new System.Drawing.Point(150, 6);
            this.radioButton_StartReg.Name = "radioButton_StartReg";
            this.radioButton_StartReg.Size = new System.Drawing.Size(80, 25);
            this.radioButton_StartReg.Text = "Пуск";
            this.radioButton_StartReg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_StartReg.UseVisualStyleBackColor = true;
            this.radioButton_StartReg.CheckedChanged += new System.EventHandler(this.radioButton_StartReg_CheckedChanged);
            // 
            // radioButton_StopReg
            // 
            this.radioButton_StopReg.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_StopReg.Enabled = false;
            this.radioButton_StopReg.Location = new System.Drawing.Point(234, 6);
            this.radioButton_StopReg.Name = "radioButton_StopReg";
            this.radioButton_StopReg.Size = new System.Drawing.Size(80, 25);
            this.radioButton_StopReg.Text = "Стоп";
            this.radioButton_StopReg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_StopReg.UseVisualStyleBackColor = true;
            this.radioButton_StopReg.CheckedChanged += new System.EventHandler(this.radioButton_StartReg_CheckedChanged);
            // 
            // label_RegState
            // 
            this.label_RegState.AutoSize = true;
            this.label_RegState.Location = new System.Drawing.Point(322, 11);
            this.label_RegState.Name = "label_RegState";
            // 
            // timer_Registrator
            // 
            this.timer_Registrator.Tick += new System.EventHandler(this.timer_Registrator_Tick);
            // 
            // UserControl_AccData
            // 
            this.Controls.Add(this.dataGridView_AccData);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "UserControl_AccData";
            this.Size = new System.Drawing.Size(800, 480);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_AccData)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView_AccData;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Value;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_MeasUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Time;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button_Registrator;
        private System.Windows.Forms.RadioButton radioButton_StartReg;
        private System.Windows.Forms.RadioButton radioButton_StopReg;
        private System.Windows.Forms.Label label_RegState;
        private System.Windows.Forms.Timer timer_Registrator;
    }
}
