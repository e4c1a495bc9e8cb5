using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    partial class Form_ShowFlagsOfAlarmsWarnings
    {
        private System.ComponentModel.IContainer components = null;
        private Label label_Value;
        private CheckedListBox checkedListBox_Flags;
        private Button button_Close;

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
            this.label_Value = new Label();
            this.checkedListBox_Flags = new CheckedListBox();
            this.button_Close = new Button();
            this.SuspendLayout();
            // 
            // label_Value
            // 
            this.label_Value.BorderStyle = BorderStyle.Fixed3D;
            this.label_Value.Dock = DockStyle.Top;
            this.label_Value.Location = new Point(0, 0);
            this.label_Value.Name = "label_Value";
            this.label_Value.Size = new Size(434, 32);
            this.label_Value.TabIndex = 0;
            this.label_Value.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // checkedListBox_Flags
            // 
            this.checkedListBox_Flags.Dock = DockStyle.Fill;
            this.checkedListBox_Flags.FormattingEnabled = true;
            this.checkedListBox_Flags.Location = new Point(0, 32);
            this.checkedListBox_Flags.Name = "checkedListBox_Flags";
            this.checkedListBox_Flags.SelectionMode = SelectionMode.None;
            this.checkedListBox_Flags.Size = new Size(434, 289);
            this.checkedListBox_Flags.TabIndex = 1;
            // 
            // button_Close
            // 
            this.button_Close.DialogResult = DialogResult.Cancel;
            this.button_Close.Dock = DockStyle.Bottom;
            this.button_Close.Location = new Point(0, 321);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new Size(434, 40);
            this.button_Close.TabIndex = 2;
            this.button_Close.Text = "Закрыть";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // Form_ShowFlagsOfAlarmsWarnings
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button_Close;
            this.ClientSize = new Size(434, 361);
            this.Controls.Add(this.checkedListBox_Flags);
            this.Controls.Add(this.label_Value);
            this.Controls.Add(this.button_Close);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "Form_ShowFlagsOfAlarmsWarnings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.Form_ShowFlagsOfAlarmsWarnings_Load);
            this.ResumeLayout(false);
        }
    }
}
