using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    partial class Form_ViewOrEditSlaveVarValue_Text
    {
        private IContainer components = null;
        private Label label1;
        private TextBox textBox1;
        private Button buttonCancel;
        private Button buttonWriteNow;
        private Button buttonWriteAfter;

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
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.buttonCancel = new Button();
            this.buttonWriteNow = new Button();
            this.buttonWriteAfter = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new Size(73, 17);
            this.label1.TabIndex = 10;
            this.label1.Text = "Значение";
            // 
            // textBox1
            // 
            this.textBox1.Location = new Point(135, 14);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(261, 23);
            this.textBox1.TabIndex = 0;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(15, 54);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(114, 33);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonWriteNow
            // 
            this.buttonWriteNow.Enabled = false;
            this.buttonWriteNow.Location = new Point(135, 54);
            this.buttonWriteNow.Name = "buttonWriteNow";
            this.buttonWriteNow.Size = new Size(114, 33);
            this.buttonWriteNow.TabIndex = 2;
            this.buttonWriteNow.Text = "Записать";
            this.buttonWriteNow.UseVisualStyleBackColor = true;
            this.buttonWriteNow.Click += new System.EventHandler(this.buttonWriteAfter_Click);
            // 
            // buttonWriteAfter
            // 
            this.buttonWriteAfter.Enabled = false;
            this.buttonWriteAfter.Location = new Point(255, 54);
            this.buttonWriteAfter.Name = "buttonWriteAfter";
            this.buttonWriteAfter.Size = new Size(141, 33);
            this.buttonWriteAfter.TabIndex = 3;
            this.buttonWriteAfter.Text = "Записать позже";
            this.buttonWriteAfter.UseVisualStyleBackColor = true;
            this.buttonWriteAfter.Click += new System.EventHandler(this.buttonWriteAfter_Click);
            // 
            // Form_ViewOrEditSlaveVarValue_Text
            // 
            this.AcceptButton = this.buttonWriteAfter;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(408, 104);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.buttonWriteAfter);
            this.Controls.Add(this.buttonWriteNow);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(4);
            this.Name = "Form_ViewOrEditSlaveVarValue_Text";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
