namespace SWL2
{
    partial class Form_EditConnectionParams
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_ServerAddr = new System.Windows.Forms.TextBox();
            this.numericUpDown_ServerPort = new System.Windows.Forms.NumericUpDown();
            this.textBox_ServerName = new System.Windows.Forms.TextBox();
            this.textBox_ClientPorts = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ServerPort)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 20);
            this.label1.Text = "Адрес сервера";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 20);
            this.label2.Text = "Порт";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.Text = "Имя сервера";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 20);
            this.label4.Text = "Порты клиента";
            // 
            // textBox_ServerAddr
            // 
            this.textBox_ServerAddr.Location = new System.Drawing.Point(138, 12);
            this.textBox_ServerAddr.Name = "textBox_ServerAddr";
            this.textBox_ServerAddr.Size = new System.Drawing.Size(220, 20);
            this.textBox_ServerAddr.TabIndex = 0;
            // 
            // numericUpDown_ServerPort
            // 
            this.numericUpDown_ServerPort.Location = new System.Drawing.Point(138, 38);
            this.numericUpDown_ServerPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numericUpDown_ServerPort.Name = "numericUpDown_ServerPort";
            this.numericUpDown_ServerPort.Size = new System.Drawing.Size(100, 20);
            this.numericUpDown_ServerPort.TabIndex = 1;
            // 
            // textBox_ServerName
            // 
            this.textBox_ServerName.Location = new System.Drawing.Point(138, 64);
            this.textBox_ServerName.Name = "textBox_ServerName";
            this.textBox_ServerName.Size = new System.Drawing.Size(220, 20);
            this.textBox_ServerName.TabIndex = 2;
            // 
            // textBox_ClientPorts
            // 
            this.textBox_ClientPorts.Location = new System.Drawing.Point(138, 90);
            this.textBox_ClientPorts.Name = "textBox_ClientPorts";
            this.textBox_ClientPorts.Size = new System.Drawing.Size(220, 20);
            this.textBox_ClientPorts.TabIndex = 3;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(202, 124);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 4;
            this.buttonOK.Text = "OK";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(283, 124);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Отмена";
            // 
            // Form_EditConnectionParams
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(370, 159);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_ServerAddr);
            this.Controls.Add(this.numericUpDown_ServerPort);
            this.Controls.Add(this.textBox_ServerName);
            this.Controls.Add(this.textBox_ClientPorts);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_EditConnectionParams";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Параметры связи с сервером";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ServerPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_ServerAddr;
        private System.Windows.Forms.NumericUpDown numericUpDown_ServerPort;
        private System.Windows.Forms.TextBox textBox_ServerName;
        private System.Windows.Forms.TextBox textBox_ClientPorts;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
    }
}
