using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.Forms.Devices.UFG
{
    partial class Form_BP20_Check_Q_v2_Enter_Qet
    {
        private System.ComponentModel.IContainer components = null;
        private Label label_Qet;
        private NumericUpDown numericUpDown_Qet;
        private Label label_RatioErrorP;
        private NumericUpDown numericUpDown_RatioErrorP;
        private Button button_OK;
        private Button button_Cancel;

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
            this.label_Qet = new Label();
            this.numericUpDown_Qet = new NumericUpDown();
            this.label_RatioErrorP = new Label();
            this.numericUpDown_RatioErrorP = new NumericUpDown();
            this.button_OK = new Button();
            this.button_Cancel = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Qet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RatioErrorP)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Qet
            // 
            this.label_Qet.Location = new Point(12, 14);
            this.label_Qet.Name = "label_Qet";
            this.label_Qet.Size = new Size(220, 23);
            this.label_Qet.TabIndex = 0;
            this.label_Qet.Text = "Расход по эталону, м3/ч";
            this.label_Qet.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numericUpDown_Qet
            // 
            this.numericUpDown_Qet.DecimalPlaces = 3;
            this.numericUpDown_Qet.Location = new Point(238, 14);
            this.numericUpDown_Qet.Maximum = new decimal(100000);
            this.numericUpDown_Qet.Name = "numericUpDown_Qet";
            this.numericUpDown_Qet.Size = new Size(110, 23);
            this.numericUpDown_Qet.TabIndex = 1;
            this.numericUpDown_Qet.TextAlign = HorizontalAlignment.Right;
            // 
            // label_RatioErrorP
            // 
            this.label_RatioErrorP.Location = new Point(12, 46);
            this.label_RatioErrorP.Name = "label_RatioErrorP";
            this.label_RatioErrorP.Size = new Size(220, 23);
            this.label_RatioErrorP.TabIndex = 2;
            this.label_RatioErrorP.Text = "Погрешность эталона δ, %";
            this.label_RatioErrorP.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // numericUpDown_RatioErrorP
            // 
            this.numericUpDown_RatioErrorP.DecimalPlaces = 2;
            this.numericUpDown_RatioErrorP.Increment = 0.01m;
            this.numericUpDown_RatioErrorP.Location = new Point(238, 46);
            this.numericUpDown_RatioErrorP.Maximum = 5m;
            this.numericUpDown_RatioErrorP.Minimum = 0.01m;
            this.numericUpDown_RatioErrorP.Name = "numericUpDown_RatioErrorP";
            this.numericUpDown_RatioErrorP.Size = new Size(110, 23);
            this.numericUpDown_RatioErrorP.TabIndex = 3;
            this.numericUpDown_RatioErrorP.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_RatioErrorP.Value = 0.2m;
            // 
            // button_OK
            // 
            this.button_OK.Location = new Point(146, 84);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new Size(98, 30);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = DialogResult.Cancel;
            this.button_Cancel.Location = new Point(250, 84);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new Size(98, 30);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "Отмена";
            this.button_Cancel.UseVisualStyleBackColor = true;
            // 
            // Form_BP20_Check_Q_v2_Enter_Qet
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new Size(362, 126);
            this.Controls.Add(this.label_Qet);
            this.Controls.Add(this.numericUpDown_Qet);
            this.Controls.Add(this.label_RatioErrorP);
            this.Controls.Add(this.numericUpDown_RatioErrorP);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_BP20_Check_Q_v2_Enter_Qet";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Эталонный расход";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Qet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_RatioErrorP)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
