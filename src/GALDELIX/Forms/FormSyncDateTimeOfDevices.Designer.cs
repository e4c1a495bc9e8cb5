namespace GALDELIX.Forms
{
    partial class FormSyncDateTimeOfDevices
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
            this.listView_Devices = new System.Windows.Forms.ListView();
            this.columnHeader_Device = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_DateTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_State = new System.Windows.Forms.ColumnHeader();
            this.button_Read = new System.Windows.Forms.Button();
            this.button_Sync = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView_Devices
            // 
            this.listView_Devices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_Devices.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Device,
            this.columnHeader_DateTime,
            this.columnHeader_State});
            this.listView_Devices.FullRowSelect = true;
            this.listView_Devices.Location = new System.Drawing.Point(12, 12);
            this.listView_Devices.Name = "listView_Devices";
            this.listView_Devices.Size = new System.Drawing.Size(520, 160);
            this.listView_Devices.TabIndex = 0;
            this.listView_Devices.View = System.Windows.Forms.View.Details;
            this.columnHeader_Device.Text = "Прибор";
            this.columnHeader_Device.Width = 180;
            this.columnHeader_DateTime.Text = "Дата/время прибора";
            this.columnHeader_DateTime.Width = 150;
            this.columnHeader_State.Text = "Состояние";
            this.columnHeader_State.Width = 180;
            // 
            // button_Read
            // 
            this.button_Read.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Read.Location = new System.Drawing.Point(12, 182);
            this.button_Read.Name = "button_Read";
            this.button_Read.Size = new System.Drawing.Size(160, 30);
            this.button_Read.TabIndex = 1;
            this.button_Read.Text = "Прочитать";
            this.button_Read.Click += new System.EventHandler(this.button_Read_Click);
            // 
            // button_Sync
            // 
            this.button_Sync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Sync.Location = new System.Drawing.Point(292, 182);
            this.button_Sync.Name = "button_Sync";
            this.button_Sync.Size = new System.Drawing.Size(240, 30);
            this.button_Sync.TabIndex = 2;
            this.button_Sync.Text = "Установить время компьютера";
            this.button_Sync.Click += new System.EventHandler(this.button_Sync_Click);
            // 
            // FormSyncDateTimeOfDevices
            // 
            this.ClientSize = new System.Drawing.Size(544, 224);
            this.Controls.Add(this.listView_Devices);
            this.Controls.Add(this.button_Read);
            this.Controls.Add(this.button_Sync);
            this.Name = "FormSyncDateTimeOfDevices";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Синхронизация часов";
            this.Load += new System.EventHandler(this.FormSyncDateTimeOfDevices_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSyncDateTimeOfDevices_FormClosing);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView listView_Devices;
        private System.Windows.Forms.ColumnHeader columnHeader_Device;
        private System.Windows.Forms.ColumnHeader columnHeader_DateTime;
        private System.Windows.Forms.ColumnHeader columnHeader_State;
        private System.Windows.Forms.Button button_Read;
        private System.Windows.Forms.Button button_Sync;
    }
}
