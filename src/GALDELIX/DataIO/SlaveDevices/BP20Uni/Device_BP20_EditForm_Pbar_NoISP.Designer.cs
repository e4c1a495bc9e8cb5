namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    partial class Device_BP20_EditForm_Pbar_NoISP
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
            this.label_Pbar = new System.Windows.Forms.Label();
            this.textBox_Pbar = new System.Windows.Forms.TextBox();
            this.buttonRead = new System.Windows.Forms.Button();
            this.buttonWrite = new System.Windows.Forms.Button();
            this.label_Result = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_Pbar
            // 
            this.label_Pbar.Location = new System.Drawing.Point(12, 15);
            this.label_Pbar.Name = "label_Pbar";
            this.label_Pbar.Size = new System.Drawing.Size(220, 20);
            this.label_Pbar.TabIndex = 0;
            this.label_Pbar.Text = "Барометрическое давление, МПа";
            // 
            // textBox_Pbar
            // 
            this.textBox_Pbar.Location = new System.Drawing.Point(240, 12);
            this.textBox_Pbar.Name = "textBox_Pbar";
            this.textBox_Pbar.Size = new System.Drawing.Size(100, 20);
            this.textBox_Pbar.TabIndex = 1;
            // 
            // buttonRead
            // 
            this.buttonRead.Location = new System.Drawing.Point(12, 44);
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.Size = new System.Drawing.Size(160, 28);
            this.buttonRead.TabIndex = 2;
            this.buttonRead.Text = "Прочитать";
            this.buttonRead.UseVisualStyleBackColor = true;
            this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);
            // 
            // buttonWrite
            // 
            this.buttonWrite.Location = new System.Drawing.Point(180, 44);
            this.buttonWrite.Name = "buttonWrite";
            this.buttonWrite.Size = new System.Drawing.Size(160, 28);
            this.buttonWrite.TabIndex = 3;
            this.buttonWrite.Text = "Записать";
            this.buttonWrite.UseVisualStyleBackColor = true;
            this.buttonWrite.Click += new System.EventHandler(this.buttonWrite_Click);
            // 
            // label_Result
            // 
            this.label_Result.Location = new System.Drawing.Point(12, 80);
            this.label_Result.Name = "label_Result";
            this.label_Result.Size = new System.Drawing.Size(328, 20);
            this.label_Result.TabIndex = 4;
            // 
            // Device_BP20_EditForm_Pbar_NoISP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 109);
            this.Controls.Add(this.label_Result);
            this.Controls.Add(this.buttonWrite);
            this.Controls.Add(this.buttonRead);
            this.Controls.Add(this.textBox_Pbar);
            this.Controls.Add(this.label_Pbar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Device_BP20_EditForm_Pbar_NoISP";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Барометрическое давление";
            this.Load += new System.EventHandler(this.Device_BP20_EditForm_Pbar_NoISP_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_Pbar;
        private System.Windows.Forms.TextBox textBox_Pbar;
        private System.Windows.Forms.Button buttonRead;
        private System.Windows.Forms.Button buttonWrite;
        private System.Windows.Forms.Label label_Result;
    }
}
