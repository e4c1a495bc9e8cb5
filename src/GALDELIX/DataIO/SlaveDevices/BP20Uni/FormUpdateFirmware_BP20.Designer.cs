namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    partial class FormUpdateFirmware_BP20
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
            this.buttonOpen = new System.Windows.Forms.Button();
            this.label_File = new System.Windows.Forms.Label();
            this.buttonWrite = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label_Result = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(12, 12);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(150, 28);
            this.buttonOpen.TabIndex = 0;
            this.buttonOpen.Text = "Файл прошивки...";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // label_File
            // 
            this.label_File.Location = new System.Drawing.Point(170, 12);
            this.label_File.Name = "label_File";
            this.label_File.Size = new System.Drawing.Size(302, 28);
            this.label_File.TabIndex = 1;
            this.label_File.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonWrite
            // 
            this.buttonWrite.Enabled = false;
            this.buttonWrite.Location = new System.Drawing.Point(12, 48);
            this.buttonWrite.Name = "buttonWrite";
            this.buttonWrite.Size = new System.Drawing.Size(150, 28);
            this.buttonWrite.TabIndex = 2;
            this.buttonWrite.Text = "Записать в прибор";
            this.buttonWrite.UseVisualStyleBackColor = true;
            this.buttonWrite.Click += new System.EventHandler(this.buttonWrite_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(170, 51);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(302, 22);
            this.progressBar1.TabIndex = 3;
            // 
            // label_Result
            // 
            this.label_Result.Location = new System.Drawing.Point(12, 84);
            this.label_Result.Name = "label_Result";
            this.label_Result.Size = new System.Drawing.Size(460, 36);
            this.label_Result.TabIndex = 4;
            // 
            // FormUpdateFirmware_BP20
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 129);
            this.Controls.Add(this.label_Result);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.buttonWrite);
            this.Controls.Add(this.label_File);
            this.Controls.Add(this.buttonOpen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormUpdateFirmware_BP20";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Обновление ПО";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Label label_File;
        private System.Windows.Forms.Button buttonWrite;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label_Result;
    }
}
