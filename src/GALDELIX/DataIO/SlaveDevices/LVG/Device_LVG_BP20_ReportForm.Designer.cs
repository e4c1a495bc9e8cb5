namespace GALDELIX.DataIO.SlaveDevices.LVG
{
    partial class Device_LVG_BP20_ReportForm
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
            this.userControl_ViewDataArch1 = new GALDELIX.Forms.UserControl_ViewDataArch();
            this.SuspendLayout();
            // 
            // userControl_ViewDataArch1
            // 
            this.userControl_ViewDataArch1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControl_ViewDataArch1.Location = new System.Drawing.Point(0, 0);
            this.userControl_ViewDataArch1.Name = "userControl_ViewDataArch1";
            this.userControl_ViewDataArch1.Size = new System.Drawing.Size(800, 500);
            this.userControl_ViewDataArch1.TabIndex = 0;
            // 
            // Device_LVG_BP20_ReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.userControl_ViewDataArch1);
            this.Name = "Device_LVG_BP20_ReportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Отчёты";
            this.ResumeLayout(false);

        }

        #endregion

        private GALDELIX.Forms.UserControl_ViewDataArch userControl_ViewDataArch1;
    }
}
