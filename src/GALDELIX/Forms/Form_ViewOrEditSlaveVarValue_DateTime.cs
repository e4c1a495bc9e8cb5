/*
 * Shows a modal dialog for viewing or changing one date/time slave variable. Form_Load fills the
 * picker from the variable and enables the write controls by its CanWrite flag. Each write handler
 * stores the chosen value in M_NewValueObj, sets M_WriteNow and closes with DialogResult.Yes,
 * while the close button returns Cancel. The caller reads both public fields after a Yes result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    using SlaveVar_DT = SlaveVar_DateTime;

    /// <summary>
    /// Форма для редактирования значения переменной ОУ типа дата/время
    /// </summary>
    internal class Form_ViewOrEditSlaveVarValue_DateTime : Form, ISlaveVariableEditingControl
    {
        /// <summary>
        /// Set only by the two-argument constructor; here it changes only the close button caption,
        /// not which controls are enabled.
        /// </summary>
        readonly bool m_viewOnly;
        readonly ASlaveVariable m_SlaveVar_Src;
        /// <summary>
        /// Assigned only by handlers that also set DialogResult.Yes, so it stays null after Cancel.
        /// </summary>
        public object M_NewValueObj;
        public bool M_WriteNow;

        private IContainer components = null;
        private Label label1;
        private Button buttonWriteNow;
        private Button buttonWriteAfter;
        private DateTimePicker dateTimePicker1;
        private Button buttonClose;
        private Button button1;

        ASlaveVariable ISlaveVariableEditingControl.SlaveVar { get { return m_SlaveVar_Src; } }
        object ISlaveVariableEditingControl.M_NewValueObj { get { return M_NewValueObj; } }
        /// <summary>
        /// Reading through the interface returns the field, but assigning through it only shows or
        /// hides buttonWriteNow and leaves the field unchanged.
        /// </summary>
        bool ISlaveVariableEditingControl.M_WriteNow { get { return M_WriteNow; } set { buttonWriteNow.Visible = value; } }

        public Form_ViewOrEditSlaveVarValue_DateTime() { InitializeComponent(); }
        public Form_ViewOrEditSlaveVarValue_DateTime(ASlaveVariable slaveVar, bool viewOnly) : this() { m_viewOnly = viewOnly; m_SlaveVar_Src = slaveVar; }

        void Form_Load(object sender, EventArgs e)
        {
            buttonClose.Enabled = true;
            buttonClose.Text = m_viewOnly ? "Закрыть" : "Отмена";

            this.Text = "Изменение значения" + (m_SlaveVar_Src != null ? string.Format(" '{0}'", m_SlaveVar_Src.Name) : "");

            // Any other variable type hides the picker and leaves the write buttons disabled, as
            // the designer created them.
            if (m_SlaveVar_Src is SlaveVar_DT)
            {
                buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite;
                buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite;
                button1.Enabled = m_SlaveVar_Src.CanWrite;
                dateTimePicker1.Enabled = m_SlaveVar_Src.CanWrite;
                if (m_SlaveVar_Src.IsLoaded)
                {
                    DateTime tempDt = ((SlaveVar_DT)m_SlaveVar_Src).VariableValue;
                    // The picker rejects values outside MinDate..MaxDate (2000-01-01..2099-12-31),
                    // so the value is clamped first: a stored 1999-06-15 is shown as 2000-01-01.
                    if (tempDt < dateTimePicker1.MinDate)
                    {
                        tempDt = dateTimePicker1.MinDate;
                    }
                    if (tempDt > dateTimePicker1.MaxDate)
                    {
                        tempDt = dateTimePicker1.MaxDate;
                    }
                    dateTimePicker1.Value = tempDt;
                }
                else
                {
                    dateTimePicker1.Value = DateTime.Now;
                    MessageBox.Show(@"Неподходящий формат значения даты/времени. Загружены текущие дата/время");
                }
            }
            else
            {
                dateTimePicker1.Visible = false;
                this.Text = "Неподдерживаемый тип данных";
            }
        }

        /// <summary>
        /// Wired to both buttonWriteNow and buttonWriteAfter; the sender decides M_WriteNow, which
        /// is true for Записать and false for Записать позже.
        /// </summary>
        void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            M_NewValueObj = dateTimePicker1.Value;
            M_WriteNow = sender == buttonWriteNow;
            DialogResult = DialogResult.Yes;					// Записать в память
        }

        void buttonClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;			// Только просмотр или отмена
        }

        /// <summary>
        /// Stores the PC clock time rather than the picker value; since only button1 raises this
        /// handler, M_WriteNow ends up true here.
        /// </summary>
        void button1_Click(object sender, EventArgs e)
        {
            M_NewValueObj = DateTime.Now;
            M_WriteNow = sender == buttonWriteNow || sender == button1;
            DialogResult = DialogResult.Yes;
        }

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
            this.buttonWriteNow = new Button();
            this.buttonWriteAfter = new Button();
            this.dateTimePicker1 = new DateTimePicker();
            this.buttonClose = new Button();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new Size(86, 17);
            this.label1.TabIndex = 10;
            this.label1.Text = "Дата/время";
            // 
            // buttonWriteNow
            // 
            this.buttonWriteNow.Enabled = false;
            this.buttonWriteNow.Location = new Point(15, 54);
            this.buttonWriteNow.Name = "buttonWriteNow";
            this.buttonWriteNow.Size = new Size(114, 33);
            this.buttonWriteNow.TabIndex = 2;
            this.buttonWriteNow.Text = "Записать";
            this.buttonWriteNow.UseVisualStyleBackColor = true;
            this.buttonWriteNow.Click += new EventHandler(this.buttonWriteAfter_Click);
            // 
            // buttonWriteAfter
            // 
            this.buttonWriteAfter.Enabled = false;
            this.buttonWriteAfter.Location = new Point(135, 54);
            this.buttonWriteAfter.Name = "buttonWriteAfter";
            this.buttonWriteAfter.Size = new Size(141, 33);
            this.buttonWriteAfter.TabIndex = 3;
            this.buttonWriteAfter.Text = "Записать позже";
            this.buttonWriteAfter.UseVisualStyleBackColor = true;
            this.buttonWriteAfter.Click += new EventHandler(this.buttonWriteAfter_Click);
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CustomFormat = "      HH:mm:ss    dd MMMM yyyy";
            this.dateTimePicker1.DropDownAlign = LeftRightAlignment.Right;
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new Point(117, 15);
            this.dateTimePicker1.MaxDate = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            this.dateTimePicker1.MinDate = new DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(279, 23);
            this.dateTimePicker1.TabIndex = 0;
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(282, 54);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(119, 77);
            this.buttonClose.TabIndex = 11;
            this.buttonClose.Text = "Закрыть";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new Point(15, 98);
            this.button1.Name = "button1";
            this.button1.Size = new Size(261, 33);
            this.button1.TabIndex = 12;
            this.button1.Text = "Записать текущее время ЭВМ";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // Form_ViewOrEditSlaveVarValue_DateTime
            // 
            this.AcceptButton = this.buttonWriteAfter;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(408, 145);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.buttonWriteAfter);
            this.Controls.Add(this.buttonWriteNow);
            this.Controls.Add(this.label1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(4);
            this.Name = "Form_ViewOrEditSlaveVarValue_DateTime";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
