using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    partial class FormViewMHT
    {
        private System.ComponentModel.IContainer components = null;
        private WebBrowser webBrowser1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            webBrowser1 = new WebBrowser();
            SuspendLayout();
            // 
            // webBrowser1
            // 
            webBrowser1.Dock = DockStyle.Fill;
            webBrowser1.Name = "webBrowser1";
            // 
            // FormViewMHT
            // 
            ClientSize = new Size(900, 700);
            Controls.Add(webBrowser1);
            Name = "FormViewMHT";
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
