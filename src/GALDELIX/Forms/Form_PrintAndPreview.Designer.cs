namespace GALDELIX.Forms
{
    partial class Form_PrintAndPreview
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.flowLayoutPanel_Tools = new System.Windows.Forms.FlowLayoutPanel();
            this.label_Printer = new System.Windows.Forms.Label();
            this.comboBox_Printers = new System.Windows.Forms.ComboBox();
            this.button_Print = new System.Windows.Forms.Button();
            this.button_PrevPage = new System.Windows.Forms.Button();
            this.label_Page = new System.Windows.Forms.Label();
            this.button_NextPage = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.pictureBox_Page = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Page)).BeginInit();
            this.flowLayoutPanel_Tools.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel_Tools
            // 
            this.flowLayoutPanel_Tools.Controls.Add(this.label_Printer);
            this.flowLayoutPanel_Tools.Controls.Add(this.comboBox_Printers);
            this.flowLayoutPanel_Tools.Controls.Add(this.button_Print);
            this.flowLayoutPanel_Tools.Controls.Add(this.button_PrevPage);
            this.flowLayoutPanel_Tools.Controls.Add(this.label_Page);
            this.flowLayoutPanel_Tools.Controls.Add(this.button_NextPage);
            this.flowLayoutPanel_Tools.Controls.Add(this.button_Close);
            this.flowLayoutPanel_Tools.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel_Tools.Height = 34;
            this.flowLayoutPanel_Tools.Name = "flowLayoutPanel_Tools";
            // 
            // label_Printer
            // 
            this.label_Printer.AutoSize = false;
            this.label_Printer.Size = new System.Drawing.Size(60, 26);
            this.label_Printer.Text = "Принтер:";
            this.label_Printer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Printer.Name = "label_Printer";
            // 
            // comboBox_Printers
            // 
            this.comboBox_Printers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Printers.Size = new System.Drawing.Size(220, 21);
            this.comboBox_Printers.Name = "comboBox_Printers";
            this.comboBox_Printers.SelectedIndexChanged += new System.EventHandler(this.comboBox_Printers_SelectedIndexChanged);
            // 
            // button_Print
            // 
            this.button_Print.Size = new System.Drawing.Size(90, 26);
            this.button_Print.Text = "Печать";
            this.button_Print.Name = "button_Print";
            this.button_Print.Click += new System.EventHandler(this.button_Print_Click);
            // 
            // button_PrevPage
            // 
            this.button_PrevPage.Size = new System.Drawing.Size(30, 26);
            this.button_PrevPage.Text = "<";
            this.button_PrevPage.Name = "button_PrevPage";
            this.button_PrevPage.Click += new System.EventHandler(this.button_PrevPage_Click);
            // 
            // label_Page
            // 
            this.label_Page.AutoSize = false;
            this.label_Page.Size = new System.Drawing.Size(130, 26);
            this.label_Page.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_Page.Name = "label_Page";
            // 
            // button_NextPage
            // 
            this.button_NextPage.Size = new System.Drawing.Size(30, 26);
            this.button_NextPage.Text = ">";
            this.button_NextPage.Name = "button_NextPage";
            this.button_NextPage.Click += new System.EventHandler(this.button_NextPage_Click);
            // 
            // button_Close
            // 
            this.button_Close.Size = new System.Drawing.Size(90, 26);
            this.button_Close.Text = "Закрыть";
            this.button_Close.Name = "button_Close";
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // pictureBox_Page
            // 
            this.pictureBox_Page.BackColor = System.Drawing.Color.DarkGray;
            this.pictureBox_Page.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox_Page.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_Page.Name = "pictureBox_Page";
            // 
            // Form_PrintAndPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 860);
            this.Controls.Add(this.pictureBox_Page);
            this.Controls.Add(this.flowLayoutPanel_Tools);
            this.Name = "Form_PrintAndPreview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.Form_PrintAndPreview_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Page)).EndInit();
            this.flowLayoutPanel_Tools.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel_Tools;
        private System.Windows.Forms.Label label_Printer;
        private System.Windows.Forms.ComboBox comboBox_Printers;
        private System.Windows.Forms.Button button_Print;
        private System.Windows.Forms.Button button_PrevPage;
        private System.Windows.Forms.Label label_Page;
        private System.Windows.Forms.Button button_NextPage;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.PictureBox pictureBox_Page;
    }
}
