namespace GALDELIX.Forms
{
    partial class FormChangeSeriesProps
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
            this.label_LegendText = new System.Windows.Forms.Label();
            this.textBox_LegendText = new System.Windows.Forms.TextBox();
            this.label_Color = new System.Windows.Forms.Label();
            this.button_Color = new System.Windows.Forms.Button();
            this.label_Width = new System.Windows.Forms.Label();
            this.numericUpDown_Width = new System.Windows.Forms.NumericUpDown();
            this.label_DashStyle = new System.Windows.Forms.Label();
            this.comboBox_DashStyle = new System.Windows.Forms.ComboBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Width)).BeginInit();
            this.SuspendLayout();
            // 
            // label_LegendText
            // 
            this.label_LegendText.AutoSize = true;
            this.label_LegendText.Location = new System.Drawing.Point(12, 15);
            this.label_LegendText.Name = "label_LegendText";
            this.label_LegendText.Text = "Подпись:";
            // 
            // textBox_LegendText
            // 
            this.textBox_LegendText.Location = new System.Drawing.Point(110, 12);
            this.textBox_LegendText.Name = "textBox_LegendText";
            this.textBox_LegendText.Size = new System.Drawing.Size(150, 20);
            this.textBox_LegendText.TabIndex = 0;
            // 
            // label_Color
            // 
            this.label_Color.AutoSize = true;
            this.label_Color.Location = new System.Drawing.Point(12, 45);
            this.label_Color.Name = "label_Color";
            this.label_Color.Text = "Цвет:";
            // 
            // button_Color
            // 
            this.button_Color.Location = new System.Drawing.Point(110, 40);
            this.button_Color.Name = "button_Color";
            this.button_Color.Size = new System.Drawing.Size(150, 24);
            this.button_Color.TabIndex = 1;
            this.button_Color.Click += new System.EventHandler(this.button_Color_Click);
            // 
            // label_Width
            // 
            this.label_Width.AutoSize = true;
            this.label_Width.Location = new System.Drawing.Point(12, 76);
            this.label_Width.Name = "label_Width";
            this.label_Width.Text = "Толщина линии:";
            // 
            // numericUpDown_Width
            // 
            this.numericUpDown_Width.Location = new System.Drawing.Point(110, 72);
            this.numericUpDown_Width.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDown_Width.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_Width.Name = "numericUpDown_Width";
            this.numericUpDown_Width.Size = new System.Drawing.Size(150, 20);
            this.numericUpDown_Width.TabIndex = 2;
            this.numericUpDown_Width.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label_DashStyle
            // 
            this.label_DashStyle.AutoSize = true;
            this.label_DashStyle.Location = new System.Drawing.Point(12, 105);
            this.label_DashStyle.Name = "label_DashStyle";
            this.label_DashStyle.Text = "Стиль линии:";
            // 
            // comboBox_DashStyle
            // 
            this.comboBox_DashStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_DashStyle.Location = new System.Drawing.Point(110, 102);
            this.comboBox_DashStyle.Name = "comboBox_DashStyle";
            this.comboBox_DashStyle.Size = new System.Drawing.Size(150, 21);
            this.comboBox_DashStyle.TabIndex = 3;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(104, 136);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 24);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(185, 136);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 24);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "Отмена";
            // 
            // FormChangeSeriesProps
            // 
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(272, 172);
            this.Controls.Add(this.label_LegendText);
            this.Controls.Add(this.textBox_LegendText);
            this.Controls.Add(this.label_Color);
            this.Controls.Add(this.button_Color);
            this.Controls.Add(this.label_Width);
            this.Controls.Add(this.numericUpDown_Width);
            this.Controls.Add(this.label_DashStyle);
            this.Controls.Add(this.comboBox_DashStyle);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChangeSeriesProps";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Вид графика";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Width)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_LegendText;
        private System.Windows.Forms.TextBox textBox_LegendText;
        private System.Windows.Forms.Label label_Color;
        private System.Windows.Forms.Button button_Color;
        private System.Windows.Forms.Label label_Width;
        private System.Windows.Forms.NumericUpDown numericUpDown_Width;
        private System.Windows.Forms.Label label_DashStyle;
        private System.Windows.Forms.ComboBox comboBox_DashStyle;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.ColorDialog colorDialog1;
    }
}
