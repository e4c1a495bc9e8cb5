namespace GALDELIX.Forms
{
    partial class UserControl_DeviceParameters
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView_Groups = new System.Windows.Forms.TreeView();
            this.dataGridView_Params = new System.Windows.Forms.DataGridView();
            this.Column_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_MeasUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_Read = new System.Windows.Forms.Button();
            this.label_Result = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Params)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeView_Groups);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridView_Params);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(800, 480);
            this.splitContainer1.SplitterDistance = 250;
            // 
            // treeView_Groups
            // 
            this.treeView_Groups.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_Groups.HideSelection = false;
            this.treeView_Groups.Name = "treeView_Groups";
            this.treeView_Groups.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_Groups_AfterSelect);
            // 
            // dataGridView_Params
            // 
            this.dataGridView_Params.AllowUserToAddRows = false;
            this.dataGridView_Params.AllowUserToDeleteRows = false;
            this.dataGridView_Params.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_Params.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_Name,
            this.Column_Value,
            this.Column_MeasUnit});
            this.dataGridView_Params.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_Params.Name = "dataGridView_Params";
            this.dataGridView_Params.ReadOnly = true;
            this.dataGridView_Params.RowHeadersVisible = false;
            this.dataGridView_Params.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_Params_CellDoubleClick);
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
            // panel1
            // 
            this.panel1.Controls.Add(this.label_Result);
            this.panel1.Controls.Add(this.button_Read);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 36);
            // 
            // button_Read
            // 
            this.button_Read.Enabled = false;
            this.button_Read.Location = new System.Drawing.Point(4, 6);
            this.button_Read.Name = "button_Read";
            this.button_Read.Size = new System.Drawing.Size(100, 25);
            this.button_Read.Text = "Прочитать";
            this.button_Read.UseVisualStyleBackColor = true;
            this.button_Read.Click += new System.EventHandler(this.button_Read_Click);
            // 
            // label_Result
            // 
            this.label_Result.AutoSize = true;
            this.label_Result.Location = new System.Drawing.Point(112, 12);
            this.label_Result.Name = "label_Result";
            // 
            // UserControl_DeviceParameters
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "UserControl_DeviceParameters";
            this.Size = new System.Drawing.Size(800, 480);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Params)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeView_Groups;
        private System.Windows.Forms.DataGridView dataGridView_Params;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Value;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_MeasUnit;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button_Read;
        private System.Windows.Forms.Label label_Result;
    }
}
