namespace AsyncATModem
{
    partial class ModemSettings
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
            this.label_PortName = new System.Windows.Forms.Label();
            this.cbbx_PortName = new System.Windows.Forms.ComboBox();
            this.label_BaudRate = new System.Windows.Forms.Label();
            this.cbbx_BaudRate = new System.Windows.Forms.ComboBox();
            this.label_DataBits = new System.Windows.Forms.Label();
            this.cbbx_DataBits = new System.Windows.Forms.ComboBox();
            this.label_Parity = new System.Windows.Forms.Label();
            this.cbbx_Parity = new System.Windows.Forms.ComboBox();
            this.label_StopBits = new System.Windows.Forms.Label();
            this.cbbx_StopBits = new System.Windows.Forms.ComboBox();
            this.label_Handshake = new System.Windows.Forms.Label();
            this.cbbx_Handshake = new System.Windows.Forms.ComboBox();
            this.chbx_IsIncomingConnCSD = new System.Windows.Forms.CheckBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label_PortName
            //
            this.label_PortName.AutoSize = true;
            this.label_PortName.Location = new System.Drawing.Point(12, 15);
            this.label_PortName.Name = "label_PortName";
            this.label_PortName.Text = "Порт:";
            //
            // cbbx_PortName
            //
            this.cbbx_PortName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cbbx_PortName.Location = new System.Drawing.Point(150, 12);
            this.cbbx_PortName.Name = "cbbx_PortName";
            this.cbbx_PortName.Size = new System.Drawing.Size(160, 21);
            this.cbbx_PortName.TabIndex = 0;
            //
            // label_BaudRate
            //
            this.label_BaudRate.AutoSize = true;
            this.label_BaudRate.Location = new System.Drawing.Point(12, 43);
            this.label_BaudRate.Name = "label_BaudRate";
            this.label_BaudRate.Text = "Скорость:";
            //
            // cbbx_BaudRate
            //
            this.cbbx_BaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cbbx_BaudRate.Location = new System.Drawing.Point(150, 40);
            this.cbbx_BaudRate.Name = "cbbx_BaudRate";
            this.cbbx_BaudRate.Size = new System.Drawing.Size(160, 21);
            this.cbbx_BaudRate.TabIndex = 1;
            //
            // label_DataBits
            //
            this.label_DataBits.AutoSize = true;
            this.label_DataBits.Location = new System.Drawing.Point(12, 71);
            this.label_DataBits.Name = "label_DataBits";
            this.label_DataBits.Text = "Биты данных:";
            //
            // cbbx_DataBits
            //
            this.cbbx_DataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbx_DataBits.Location = new System.Drawing.Point(150, 68);
            this.cbbx_DataBits.Name = "cbbx_DataBits";
            this.cbbx_DataBits.Size = new System.Drawing.Size(160, 21);
            this.cbbx_DataBits.TabIndex = 2;
            //
            // label_Parity
            //
            this.label_Parity.AutoSize = true;
            this.label_Parity.Location = new System.Drawing.Point(12, 99);
            this.label_Parity.Name = "label_Parity";
            this.label_Parity.Text = "Чётность:";
            //
            // cbbx_Parity
            //
            this.cbbx_Parity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbx_Parity.Location = new System.Drawing.Point(150, 96);
            this.cbbx_Parity.Name = "cbbx_Parity";
            this.cbbx_Parity.Size = new System.Drawing.Size(160, 21);
            this.cbbx_Parity.TabIndex = 3;
            //
            // label_StopBits
            //
            this.label_StopBits.AutoSize = true;
            this.label_StopBits.Location = new System.Drawing.Point(12, 127);
            this.label_StopBits.Name = "label_StopBits";
            this.label_StopBits.Text = "Стоп-биты:";
            //
            // cbbx_StopBits
            //
            this.cbbx_StopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbx_StopBits.Location = new System.Drawing.Point(150, 124);
            this.cbbx_StopBits.Name = "cbbx_StopBits";
            this.cbbx_StopBits.Size = new System.Drawing.Size(160, 21);
            this.cbbx_StopBits.TabIndex = 4;
            //
            // label_Handshake
            //
            this.label_Handshake.AutoSize = true;
            this.label_Handshake.Location = new System.Drawing.Point(12, 155);
            this.label_Handshake.Name = "label_Handshake";
            this.label_Handshake.Text = "Управление потоком:";
            //
            // cbbx_Handshake
            //
            this.cbbx_Handshake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbx_Handshake.Location = new System.Drawing.Point(150, 152);
            this.cbbx_Handshake.Name = "cbbx_Handshake";
            this.cbbx_Handshake.Size = new System.Drawing.Size(160, 21);
            this.cbbx_Handshake.TabIndex = 5;
            //
            // chbx_IsIncomingConnCSD
            //
            this.chbx_IsIncomingConnCSD.AutoSize = true;
            this.chbx_IsIncomingConnCSD.Location = new System.Drawing.Point(12, 184);
            this.chbx_IsIncomingConnCSD.Name = "chbx_IsIncomingConnCSD";
            this.chbx_IsIncomingConnCSD.TabIndex = 6;
            this.chbx_IsIncomingConnCSD.Text = "Принимать входящие CSD-вызовы";
            //
            // btn_OK
            //
            this.btn_OK.Location = new System.Drawing.Point(154, 214);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 7;
            this.btn_OK.Text = "OK";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            //
            // btn_Cancel
            //
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(235, 214);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 8;
            this.btn_Cancel.Text = "Отмена";
            //
            // ModemSettings
            //
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(324, 249);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label_PortName, this.cbbx_PortName, this.label_BaudRate, this.cbbx_BaudRate, this.label_DataBits, this.cbbx_DataBits, this.label_Parity, this.cbbx_Parity, this.label_StopBits, this.cbbx_StopBits, this.label_Handshake, this.cbbx_Handshake, this.chbx_IsIncomingConnCSD, this.btn_OK, this.btn_Cancel });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ModemSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки модема";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_PortName;
        private System.Windows.Forms.ComboBox cbbx_PortName;
        private System.Windows.Forms.Label label_BaudRate;
        private System.Windows.Forms.ComboBox cbbx_BaudRate;
        private System.Windows.Forms.Label label_DataBits;
        private System.Windows.Forms.ComboBox cbbx_DataBits;
        private System.Windows.Forms.Label label_Parity;
        private System.Windows.Forms.ComboBox cbbx_Parity;
        private System.Windows.Forms.Label label_StopBits;
        private System.Windows.Forms.ComboBox cbbx_StopBits;
        private System.Windows.Forms.Label label_Handshake;
        private System.Windows.Forms.ComboBox cbbx_Handshake;
        private System.Windows.Forms.CheckBox chbx_IsIncomingConnCSD;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
    }
}
