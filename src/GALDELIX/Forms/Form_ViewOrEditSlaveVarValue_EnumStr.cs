/*
 * Shows a modal dialog for picking one named value of an enumerated slave variable. Form_Load
 * lists the names from ValuesMap in the combo box and selects the entry whose key equals the
 * current value. A combo index is later turned back into a key by position, so the list order and
 * the ValuesMap order must stay the same. The write buttons are enabled only when an entry is
 * selected, the variable is writable and the form is not view-only. A write click returns
 * DialogResult.Yes with the key in M_NewValueObj.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для редактирования значения enum-переменной ОУ
    /// </summary>
    internal class Form_ViewOrEditSlaveVarValue_EnumStr : Form, ISlaveVariableEditingControl
    {
        readonly bool m_viewOnly;
        readonly SlaveVar_Enums m_SlaveVar_Src;
        public object M_NewValueObj;
        public bool M_WriteNow;

        private IContainer components = null;
        private Label label1;
        private Button buttonCancel;
        private Button buttonWriteNow;
        private Button buttonWriteAfter;
        private ComboBox comboBox1;

        ASlaveVariable ISlaveVariableEditingControl.SlaveVar { get { return m_SlaveVar_Src; } }
        object ISlaveVariableEditingControl.M_NewValueObj { get { return M_NewValueObj; } }
        /// <summary>
        /// Assigning through the interface only toggles the visibility of buttonWriteNow.
        /// </summary>
        bool ISlaveVariableEditingControl.M_WriteNow { get { return M_WriteNow; } set { buttonWriteNow.Visible = value; } }

        public Form_ViewOrEditSlaveVarValue_EnumStr() { InitializeComponent(); }
        public Form_ViewOrEditSlaveVarValue_EnumStr(SlaveVar_Enums slaveVar, bool viewOnly) : this() { m_viewOnly = viewOnly; m_SlaveVar_Src = slaveVar; }

        void Form_Load(object sender, EventArgs e)
        {
            buttonCancel.Enabled = true;
            buttonCancel.Text = m_viewOnly ? "Закрыть" : "Отмена";

            this.Text = "Изменение значения" + (m_SlaveVar_Src != null ? string.Format(" '{0}'", m_SlaveVar_Src.Name) : "");

            // -1 marks no match, and if several keys equal the value, the last one wins; a value
            // equal to Keys[2] gives selIndex 2 and preselects the third name.
            int selIndex = -1;
            for (int i = 0; i < m_SlaveVar_Src.ValuesMap.Count; i++)
            {
                comboBox1.Items.Add(m_SlaveVar_Src.ValuesMap.Values[i]);
                if (m_SlaveVar_Src.ValuesMap.Keys[i] == m_SlaveVar_Src.VariableValue)
                {
                    selIndex = i;
                }
            }
            if (selIndex >= 0)
            {
                comboBox1.SelectedIndex = selIndex;
            }
            else
            {
                // An unmatched value leaves nothing selected, so both write buttons stay disabled
                // below.
                MessageBox.Show("Неизвестный элемент " + m_SlaveVar_Src.VariableValue);
            }

            buttonWriteNow.Enabled = (selIndex >= 0) && (m_SlaveVar_Src.CanWrite) && !m_viewOnly;
            buttonWriteAfter.Enabled = (selIndex >= 0) && (m_SlaveVar_Src.CanWrite) && !m_viewOnly;
        }

        void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            if (comboBox1.SelectedIndex >= 0)
            {
                // Combo position i maps to Keys[i], so the stored result is the key, not the
                // displayed name.
                M_NewValueObj = m_SlaveVar_Src.ValuesMap.Keys[comboBox1.SelectedIndex];
                M_WriteNow = sender == buttonWriteNow;
                DialogResult = DialogResult.Yes;					// Записать в память
            }
            else
            {
                MessageBox.Show("Выберите значение или нажмите Отмена");
            }
        }

        void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Also fires when Form_Load sets SelectedIndex, so the enabling rule follows the selection
        /// both on load and on user change.
        /// </summary>
        void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selIndex = ((ComboBox)sender).SelectedIndex;
            buttonWriteNow.Enabled = selIndex >= 0 && m_SlaveVar_Src.CanWrite && !m_viewOnly;
            buttonWriteAfter.Enabled = selIndex >= 0 && m_SlaveVar_Src.CanWrite && !m_viewOnly;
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
            this.buttonCancel = new Button();
            this.buttonWriteNow = new Button();
            this.buttonWriteAfter = new Button();
            this.comboBox1 = new ComboBox();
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
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Enabled = false;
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
            this.buttonWriteNow.Click += new EventHandler(this.buttonWriteAfter_Click);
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
            this.buttonWriteAfter.Click += new EventHandler(this.buttonWriteAfter_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(101, 14);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(295, 24);
            this.comboBox1.TabIndex = 11;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // Form_ViewOrEditSlaveVarValue_EnumStr
            // 
            this.AcceptButton = this.buttonWriteAfter;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(408, 104);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.buttonWriteAfter);
            this.Controls.Add(this.buttonWriteNow);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(4);
            this.Name = "Form_ViewOrEditSlaveVarValue_EnumStr";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.Form_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
