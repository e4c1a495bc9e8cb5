namespace GALDELIX.Forms
{
    partial class Form_ChangeTrendsWindowTime
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        private void InitializeComponent()
        {
            this.label_Hours = new System.Windows.Forms.Label();
            this.numericUpDown_Hours = new System.Windows.Forms.NumericUpDown();
            this.label_Minutes = new System.Windows.Forms.Label();
            this.numericUpDown_Minutes = new System.Windows.Forms.NumericUpDown();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Hours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Minutes)).BeginInit();
            this.SuspendLayout();
            // 
            // label_Hours
            // 
            this.label_Hours.AutoSize = true;
            this.label_Hours.Location = new System.Drawing.Point(12, 16);
            this.label_Hours.Name = "label_Hours";
            this.label_Hours.Text = "Часы:";
            // 
            // numericUpDown_Hours
            // 
            this.numericUpDown_Hours.Location = new System.Drawing.Point(80, 12);
            this.numericUpDown_Hours.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
            this.numericUpDown_Hours.Name = "numericUpDown_Hours";
            this.numericUpDown_Hours.Size = new System.Drawing.Size(80, 20);
            this.numericUpDown_Hours.TabIndex = 0;
            // 
            // label_Minutes
            // 
            this.label_Minutes.AutoSize = true;
            this.label_Minutes.Location = new System.Drawing.Point(12, 46);
            this.label_Minutes.Name = "label_Minutes";
            this.label_Minutes.Text = "Минуты:";
            // 
            // numericUpDown_Minutes
            // 
            this.numericUpDown_Minutes.Location = new System.Drawing.Point(80, 42);
            this.numericUpDown_Minutes.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.numericUpDown_Minutes.Name = "numericUpDown_Minutes";
            this.numericUpDown_Minutes.Size = new System.Drawing.Size(80, 20);
            this.numericUpDown_Minutes.TabIndex = 1;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(12, 76);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(72, 24);
            this.button_OK.TabIndex = 2;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(92, 76);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(72, 24);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "Отмена";
            // 
            // Form_ChangeTrendsWindowTime
            // 
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(176, 112);
            this.Controls.Add(this.label_Hours);
            this.Controls.Add(this.numericUpDown_Hours);
            this.Controls.Add(this.label_Minutes);
            this.Controls.Add(this.numericUpDown_Minutes);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_ChangeTrendsWindowTime";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Окно времени";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Hours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Minutes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_Hours;
        private System.Windows.Forms.NumericUpDown numericUpDown_Hours;
        private System.Windows.Forms.Label label_Minutes;
        private System.Windows.Forms.NumericUpDown numericUpDown_Minutes;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
