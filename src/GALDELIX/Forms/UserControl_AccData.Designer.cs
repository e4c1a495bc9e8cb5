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
            this.dataGridView_AccData = new System.Windows.Forms.DataGridView();
            this.Column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_MeasUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_Registrator = new System.Windows.Forms.Button();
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
            // UserControl_AccData
            // 
            this.Controls.Add(this.dataGridView_AccData);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "UserControl_AccData";
            this.Size = new System.Drawing.Size(800, 480);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_AccData)).EndInit();
            this.panel1.ResumeLayout(false);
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
    }
}
