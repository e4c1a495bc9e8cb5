/*
 * Shows a resizable dialog for viewing or editing a set-of-flags slave variable as a checked list,
 * with one item per named bit. Form_Load builds the list from FlagValuesArray and the current
 * value. It runs again whenever the bit-index checkbox changes, and then rebuilds every item. On a
 * write click the checked item texts are matched back to bit positions and merged with the old
 * value, so bits without a name keep their stored state. The result goes to M_NewValueObj and the
 * dialog returns Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для редактирования значения set of flags-переменной ОУ
    /// </summary>
    internal class Form_ViewOrEditSlaveVarValue_Flags : Form, ISlaveVariableEditingControl
    {
        private readonly bool m_viewOnly;
        private readonly SlaveVar_Flags m_SlaveVar_Src;
        public object M_NewValueObj;
        public bool M_WriteNow;

        private IContainer components = null;
        private Button buttonCancel;
        private Button buttonWriteNow;
        private Button buttonWriteAfter;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckedListBox checkedListBox1;
        private CheckBox checkBox_ShowBitIndex;
        private Button btn_SelectAll;
        private Button btn_DeselectAll;

        ASlaveVariable ISlaveVariableEditingControl.SlaveVar { get { return m_SlaveVar_Src; } }
        object ISlaveVariableEditingControl.M_NewValueObj { get { return M_NewValueObj; } }
        bool ISlaveVariableEditingControl.M_WriteNow { get { return M_WriteNow; } set { buttonWriteNow.Visible = value; } }

        public Form_ViewOrEditSlaveVarValue_Flags() { InitializeComponent(); }
        public Form_ViewOrEditSlaveVarValue_Flags(SlaveVar_Flags slaveVar, bool viewOnly) : this() { m_viewOnly = viewOnly; m_SlaveVar_Src = slaveVar; }

        void Form_Load(object sender, EventArgs e)
        {
            // Skips setup in the designer, where no variable is supplied.
            if (this.DesignMode) return;

            buttonCancel.Enabled = true;
            buttonCancel.Text = m_viewOnly ? "Закрыть" : "Отмена";

            // In view-only mode items cannot be selected, and the write and select/deselect
            // buttons are disabled below.
            checkedListBox1.SelectionMode = m_viewOnly ? SelectionMode.None : SelectionMode.One;
            this.Text = m_viewOnly ? "Подробный просмотр" : "Изменение значения";

            label1.Text = m_SlaveVar_Src.Name;

            // With the bit-index checkbox on, each item gets the prefix of its own bit, so bit 3
            // named X shows as "Бит 3: X". Null or empty names get no item, so list positions and
            // bit numbers can differ.
            string prefix = string.Empty;
            // Clearing is needed because checkBox_ShowBitIndex_CheckedChanged reruns this method;
            // the check states are then reloaded from VariableValue and replace any unsaved
            // changes.
            checkedListBox1.Items.Clear();
            for (int i = 0; i < m_SlaveVar_Src.FlagValuesArray.Length; i++)
            {
                if (!String.IsNullOrEmpty(m_SlaveVar_Src.FlagValuesArray[i]))
                {
                    if (checkBox_ShowBitIndex.Checked)
                        prefix = $"Бит {i}: ";
                        
                    checkedListBox1.Items.Add(prefix + m_SlaveVar_Src.FlagValuesArray[i], ((m_SlaveVar_Src.VariableValue & (1UL << i)) != 0));
                }
            }


            buttonWriteNow.Enabled = (m_SlaveVar_Src.CanWrite) && !m_viewOnly;
            buttonWriteAfter.Enabled = (m_SlaveVar_Src.CanWrite) && !m_viewOnly;
            btn_SelectAll.Enabled = (m_SlaveVar_Src.CanWrite) && !m_viewOnly;
            btn_DeselectAll.Enabled = (m_SlaveVar_Src.CanWrite) && !m_viewOnly;
        }

        void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            var oldVarVal = m_SlaveVar_Src.VariableValue;
            UInt64 newVarVal = 0;
            // First collects every named bit, then is inverted so that old & mask keeps only the
            // unnamed bits. With names {A, null, C}, old value 6 (binary 110) and only A checked:
            // named bits 101, kept part 010, new part 001, result 3.
            UInt64 nameMask = 0;
            try
            {
                for (int i = 0; i < m_SlaveVar_Src.FlagValuesArray.Length; i++)
                {
                    if (!String.IsNullOrEmpty(m_SlaveVar_Src.FlagValuesArray[i]))
                        nameMask |= (1ul << i);
                }
                nameMask = ~nameMask;

                for (int i = 0; i < checkedListBox1.CheckedItems.Count; i++)
                {
                    string flagText = checkedListBox1.CheckedItems[i].ToString();
                    // Items are matched by their displayed text, using the same prefix rule as
                    // Form_Load; the break means that of two flags with identical text only the
                    // lower bit is set.
                    for (int j = 0; j < m_SlaveVar_Src.FlagValuesArray.Length; j++)
                    {
                        string prefix = checkBox_ShowBitIndex.Checked ? $"Бит {j}: " : string.Empty;
                        if (m_SlaveVar_Src.FlagValuesArray[j] != null && flagText == (prefix + m_SlaveVar_Src.FlagValuesArray[j]))
                        {
                            newVarVal |= (1ul << j);
                            break;
                        }
                    }
                }

                M_NewValueObj = (oldVarVal & nameMask) | newVarVal;
                M_WriteNow = sender == buttonWriteNow;
            }
            catch { } // игнорируем ошибки и не записываем результат
            DialogResult = DialogResult.Yes;					// Записать в память
        }

        void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }

        private void checkBox_ShowBitIndex_CheckedChanged(object sender, EventArgs e)
        {
            // Rebuilds the list with or without the "Бит i: " prefixes.
            Form_Load(this, EventArgs.Empty);
        }

        private void btn_SelectAll_Click(object sender, EventArgs e)
        {
            SetAllCheckboxesState(checkedListBox1, true);
        }

        private void btn_DeselectAll_Click(object sender, EventArgs e)
        {
            SetAllCheckboxesState(checkedListBox1, false);
        }

        /// <summary>
        /// Sets every item to the given state; an empty list does nothing and any exception is
        /// swallowed.
        /// </summary>
        private static void SetAllCheckboxesState(CheckedListBox chListBox, Boolean stateToSet)
        {
            try
            {
                for(int i=0; i < chListBox.Items.Count; i++)
                {
                    chListBox.SetItemChecked(i, stateToSet);
                }
            }
            catch { }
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
            this.buttonCancel = new Button();
            this.buttonWriteNow = new Button();
            this.buttonWriteAfter = new Button();
            this.label1 = new Label();
            this.checkedListBox1 = new CheckedListBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.checkBox_ShowBitIndex = new CheckBox();
            this.btn_SelectAll = new Button();
            this.btn_DeselectAll = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Enabled = false;
            this.buttonCancel.Location = new Point(3, 327);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(142, 39);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonWriteNow
            // 
            this.buttonWriteNow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonWriteNow.Enabled = false;
            this.buttonWriteNow.Location = new Point(151, 327);
            this.buttonWriteNow.Name = "buttonWriteNow";
            this.buttonWriteNow.Size = new Size(142, 39);
            this.buttonWriteNow.TabIndex = 2;
            this.buttonWriteNow.Text = "Записать";
            this.buttonWriteNow.UseVisualStyleBackColor = true;
            this.buttonWriteNow.Click += new EventHandler(this.buttonWriteAfter_Click);
            // 
            // buttonWriteAfter
            // 
            this.buttonWriteAfter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.buttonWriteAfter.Enabled = false;
            this.buttonWriteAfter.Location = new Point(299, 327);
            this.buttonWriteAfter.Name = "buttonWriteAfter";
            this.buttonWriteAfter.Size = new Size(192, 39);
            this.buttonWriteAfter.TabIndex = 3;
            this.buttonWriteAfter.Text = "Записать позже";
            this.buttonWriteAfter.UseVisualStyleBackColor = true;
            this.buttonWriteAfter.Click += new EventHandler(this.buttonWriteAfter_Click);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.BorderStyle = BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 3);
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(488, 40);
            this.label1.TabIndex = 4;
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.tableLayoutPanel1.SetColumnSpan(this.checkedListBox1, 3);
            this.checkedListBox1.Dock = DockStyle.Fill;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Location = new Point(3, 73);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new Size(488, 248);
            this.checkedListBox1.TabIndex = 5;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonWriteAfter, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.checkedListBox1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonWriteNow, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.checkBox_ShowBitIndex, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.btn_SelectAll, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.btn_DeselectAll, 1, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 45F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new Size(494, 369);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // checkBox_ShowBitIndex
            // 
            this.checkBox_ShowBitIndex.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.checkBox_ShowBitIndex.AutoSize = true;
            this.checkBox_ShowBitIndex.Location = new Point(299, 43);
            this.checkBox_ShowBitIndex.Name = "checkBox_ShowBitIndex";
            this.checkBox_ShowBitIndex.Size = new Size(192, 24);
            this.checkBox_ShowBitIndex.TabIndex = 6;
            this.checkBox_ShowBitIndex.Text = "Показать номер бита";
            this.checkBox_ShowBitIndex.UseVisualStyleBackColor = true;
            this.checkBox_ShowBitIndex.CheckedChanged += new EventHandler(this.checkBox_ShowBitIndex_CheckedChanged);
            // 
            // btn_SelectAll
            // 
            this.btn_SelectAll.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btn_SelectAll.Dock = DockStyle.Fill;
            this.btn_SelectAll.Location = new Point(3, 43);
            this.btn_SelectAll.Name = "btn_SelectAll";
            this.btn_SelectAll.Size = new Size(142, 24);
            this.btn_SelectAll.TabIndex = 7;
            this.btn_SelectAll.Text = "Выбрать все";
            this.btn_SelectAll.UseVisualStyleBackColor = true;
            this.btn_SelectAll.Click += new EventHandler(this.btn_SelectAll_Click);
            // 
            // btn_DeselectAll
            // 
            this.btn_DeselectAll.Dock = DockStyle.Fill;
            this.btn_DeselectAll.Location = new Point(151, 43);
            this.btn_DeselectAll.Name = "btn_DeselectAll";
            this.btn_DeselectAll.Size = new Size(142, 24);
            this.btn_DeselectAll.TabIndex = 8;
            this.btn_DeselectAll.Text = "Отменить все";
            this.btn_DeselectAll.UseVisualStyleBackColor = true;
            this.btn_DeselectAll.Click += new EventHandler(this.btn_DeselectAll_Click);
            // 
            // Form_ViewOrEditSlaveVarValue_Flags
            // 
            this.AcceptButton = this.buttonWriteAfter;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(494, 369);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Margin = new Padding(4);
            this.Name = "Form_ViewOrEditSlaveVarValue_Flags";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.Form_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
