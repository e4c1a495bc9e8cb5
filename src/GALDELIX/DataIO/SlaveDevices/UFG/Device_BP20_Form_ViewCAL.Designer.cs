namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class Device_BP20_Form_ViewCAL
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
            this.buttonRead = new System.Windows.Forms.Button();
            this.label_Result = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column1.HeaderText = "Дата";
            this.column1.Name = "column1";
            this.column1.ReadOnly = true;
            this.column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column2.HeaderText = "Операция";
            this.column2.Name = "column2";
            this.column2.ReadOnly = true;
            this.column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column3.HeaderText = "Результат";
            this.column3.Name = "column3";
            this.column3.ReadOnly = true;
            this.column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column4.HeaderText = "Макс. погрешность, %";
            this.column4.Name = "column4";
            this.column4.ReadOnly = true;
            this.column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column5.HeaderText = "Лаборатория";
            this.column5.Name = "column5";
            this.column5.ReadOnly = true;
            this.column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column6.HeaderText = "Поверитель";
            this.column6.Name = "column6";
            this.column6.ReadOnly = true;
            this.column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.column7.HeaderText = "Примечание";
            this.column7.Name = "column7";
            this.column7.ReadOnly = true;
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonRead
            // 
            this.buttonRead.Location = new System.Drawing.Point(12, 12);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Size = new System.Drawing.Size(140, 28);
            this.buttonRead.TabIndex = 0;
            this.buttonRead.Text = "Прочитать";
            this.buttonRead.UseVisualStyleBackColor = true;
            this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);
            // 
            // label_Result
            // 
            this.label_Result.Location = new System.Drawing.Point(160, 12);
            this.label_Result.Name = "label_Result";
            this.label_Result.Size = new System.Drawing.Size(512, 28);
            this.label_Result.TabIndex = 1;
            this.label_Result.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.column1, this.column2, this.column3, this.column4, this.column5, this.column6, this.column7 });
            this.dataGridView1.Location = new System.Drawing.Point(12, 48);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(660, 350);
            this.dataGridView1.TabIndex = 2;
            // 
            // Device_BP20_Form_ViewCAL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 410);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label_Result);
            this.Controls.Add(this.buttonRead);
            this.Name = "Device_BP20_Form_ViewCAL";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Журнал поверок";
            this.Load += new System.EventHandler(this.Device_BP20_Form_ViewCAL_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonRead;
        private System.Windows.Forms.Label label_Result;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn column5;
        private System.Windows.Forms.DataGridViewTextBoxColumn column6;
        private System.Windows.Forms.DataGridViewTextBoxColumn column7;
    }
}
