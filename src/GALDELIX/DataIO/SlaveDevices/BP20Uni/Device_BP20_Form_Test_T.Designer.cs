namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    partial class Device_BP20_Form_Test_T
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
            this.label_Var = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown_DataQuantity = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown_GetDataPeriod = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_Reference = new System.Windows.Forms.TextBox();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.listBox_Readings = new System.Windows.Forms.ListBox();
            this.label_Stats = new System.Windows.Forms.Label();
            this.timer_Accumulate = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DataQuantity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_GetDataPeriod)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Var
            // 
            this.label_Var.Location = new System.Drawing.Point(12, 9);
            this.label_Var.Name = "label_Var";
            this.label_Var.Size = new System.Drawing.Size(460, 20);
            this.label_Var.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Кол-во измерений";
            // 
            // numericUpDown_DataQuantity
            // 
            this.numericUpDown_DataQuantity.Location = new System.Drawing.Point(180, 34);
            this.numericUpDown_DataQuantity.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_DataQuantity.Name = "numericUpDown_DataQuantity";
            this.numericUpDown_DataQuantity.Size = new System.Drawing.Size(70, 20);
            this.numericUpDown_DataQuantity.TabIndex = 2;
            this.numericUpDown_DataQuantity.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(160, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Период опроса, сек";
            // 
            // numericUpDown_GetDataPeriod
            // 
            this.numericUpDown_GetDataPeriod.Location = new System.Drawing.Point(180, 60);
            this.numericUpDown_GetDataPeriod.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numericUpDown_GetDataPeriod.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_GetDataPeriod.Name = "numericUpDown_GetDataPeriod";
            this.numericUpDown_GetDataPeriod.Size = new System.Drawing.Size(70, 20);
            this.numericUpDown_GetDataPeriod.TabIndex = 4;
            this.numericUpDown_GetDataPeriod.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "Эталонное значение";
            // 
            // textBox_Reference
            // 
            this.textBox_Reference.Location = new System.Drawing.Point(180, 86);
            this.textBox_Reference.Name = "textBox_Reference";
            this.textBox_Reference.Size = new System.Drawing.Size(70, 20);
            this.textBox_Reference.TabIndex = 6;
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(272, 34);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(200, 28);
            this.buttonStart.TabIndex = 7;
            this.buttonStart.Text = "Начать измерения";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Enabled = false;
            this.buttonStop.Location = new System.Drawing.Point(272, 70);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(200, 28);
            this.buttonStop.TabIndex = 8;
            this.buttonStop.Text = "Остановить";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // listBox_Readings
            // 
            this.listBox_Readings.Location = new System.Drawing.Point(12, 116);
            this.listBox_Readings.Name = "listBox_Readings";
            this.listBox_Readings.Size = new System.Drawing.Size(460, 160);
            this.listBox_Readings.TabIndex = 9;
            // 
            // label_Stats
            // 
            this.label_Stats.Location = new System.Drawing.Point(12, 284);
            this.label_Stats.Name = "label_Stats";
            this.label_Stats.Size = new System.Drawing.Size(460, 40);
            this.label_Stats.TabIndex = 10;
            // 
            // timer_Accumulate
            // 
            this.timer_Accumulate.Interval = 1000;
            this.timer_Accumulate.Tick += new System.EventHandler(this.timer_Accumulate_Tick);
            // 
            // Device_BP20_Form_Test_T
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 333);
            this.Controls.Add(this.label_Stats);
            this.Controls.Add(this.listBox_Readings);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.textBox_Reference);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numericUpDown_GetDataPeriod);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDown_DataQuantity);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_Var);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Device_BP20_Form_Test_T";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Поверка канала T";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Device_BP20_Form_Test_FormClosing);
            this.Load += new System.EventHandler(this.Device_BP20_Form_Test_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_DataQuantity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_GetDataPeriod)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_Var;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDown_DataQuantity;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown_GetDataPeriod;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox_Reference;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.ListBox listBox_Readings;
        private System.Windows.Forms.Label label_Stats;
        private System.Windows.Forms.Timer timer_Accumulate;
    }
}
