/*
 * A modal dialog shows and edits a device's connection schedule. On load it unpacks the variable's
 * current Convert8BytesBlock into the mode list, the weekday checkboxes, the day or period field
 * and the hour and minute fields. The mode-change handler enables only the fields the chosen mode
 * uses and resets them. Both write buttons share one handler, which packs the fields back into a
 * new block, stores it in M_NewValueObj with the M_WriteNow flag and closes the dialog with Yes.
 * The caller reads the result through ISlaveVariableEditingControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Диалог просмотра и редактирования расписания выхода на связь (SlaveVar_TConnect);
    /// новое значение возвращается как Convert8BytesBlock: Byte3 - режим, Byte2 - маска дней
    /// недели, число месяца или период в днях, Byte1 - час, Byte0 - минута.
    /// </summary>
    internal class Form_ViewOrEdit_SlaveVar_TConnect : Form, ISlaveVariableEditingControl
    {
        /// <summary>
        /// Set only by the two-argument constructor; when true, both write buttons stay disabled
        /// whatever the variable allows.
        /// </summary>
        private readonly bool m_viewOnly;
        /// <summary>
        /// Load reads this without a null check, so the dialog must be built with the two-argument
        /// constructor.
        /// </summary>
        private readonly Device_BP20Uni.SlaveVar_TConnect m_SlaveVar_Src;
        /// <summary>
        /// Null until a write button is clicked; after that it holds the packed Convert8BytesBlock.
        /// </summary>
        public object M_NewValueObj;
        /// <summary>
        /// True when the click came from buttonWriteNow, false when it came from buttonWriteAfter.
        /// </summary>
        public bool M_WriteNow;

        private IContainer components;
        private Label label1;
        private Button buttonCancel;
        private Button buttonWriteNow;
        private Button buttonWriteAfter;
        private Label label2;
        private ComboBox comboBox1;
        private Label label3;
        private NumericUpDown numericUpDown_Hour;
        private Label label4;
        private NumericUpDown numericUpDown_Minute;
        private NumericUpDown numericUpDown_DayOrWeekDay;
        private GroupBox groupBox1;
        private CheckedListBox checkedListBox1;

        public Form_ViewOrEdit_SlaveVar_TConnect()
        {
            InitializeComponent();
        }

        public Form_ViewOrEdit_SlaveVar_TConnect(Device_BP20Uni.SlaveVar_TConnect slaveVar, bool viewOnly)
            : this()
        {
            m_viewOnly = viewOnly;
            m_SlaveVar_Src = slaveVar;
        }

        private void Form_ViewOrEdit_SlaveVar_TConnect_Load(object sender, EventArgs e)
        {
            Text = "Параметры выхода на связь";

            buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
            buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
            Convert8BytesBlock v = m_SlaveVar_Src.VariableValue;

            // Неизвестный режим показывается как "отключен"
            comboBox1.SelectedIndex = v.Byte3 < comboBox1.Items.Count ? v.Byte3 : 0;
            // Called explicitly so the field states and limits match the mode even if setting
            // SelectedIndex raised no change event. It must run before the values below are
            // loaded, because it resets the day field to 1 and, for mode 0, hour and minute to 0.
            comboBox1_SelectedIndexChanged(comboBox1, EventArgs.Empty);
            // For an unknown mode the fields keep the values the handler just reset.
            if (v.Byte3 < comboBox1.Items.Count)
            {
                switch (v.Byte3)
                {
                    case 3:     // по дням недели
                        for (int d = 0; d < checkedListBox1.Items.Count; d++)
                        {
                            // Bit d of Byte2 checks item d, Monday at bit 0 through Sunday at bit
                            // 6; for example 0x11 checks Monday and Friday.
                            checkedListBox1.SetItemChecked(d, ((v.Byte2 >> d) & 0x01) != 0);
                        }
                        break;
                    case 4:     // ежемесячно
                    case 5:     // каждые N дней
                        // The handler has already set Maximum to 31 or 255 for this mode, so a
                        // stored byte outside 1..Maximum is ignored rather than assigned to Value,
                        // where it would throw; for example 40 in monthly mode leaves the field at
                        // 1.
                        if ((v.Byte2 >= numericUpDown_DayOrWeekDay.Minimum) && (v.Byte2 <= numericUpDown_DayOrWeekDay.Maximum))
                        {
                            numericUpDown_DayOrWeekDay.Value = v.Byte2;
                        }
                        break;
                }
                // The bounds match the controls' maxima of 23 and 59; an out-of-range byte leaves
                // the field unchanged.
                if (v.Byte1 < 24) numericUpDown_Hour.Value = v.Byte1;
                if (v.Byte0 < 60) numericUpDown_Minute.Value = v.Byte0;
            }
        }

        /// <summary>
        /// Packs every field, including disabled ones, so hour and minute are written for all
        /// modes; for mode 0 they are zero because the handler reset them.
        /// </summary>
        private void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            Convert8BytesBlock block = new Convert8BytesBlock();

            // The combo index is the mode byte, so the item order in InitializeComponent must stay
            // in step with the case numbers here and in Load.
            block.Byte3 = (byte)comboBox1.SelectedIndex;
            switch (block.Byte3)
            {
                case 3:     // по дням недели
                    int dayOfWeek = 0;
                    for (int d = 0; d < checkedListBox1.Items.Count; d++)
                    {
                        // Checked item d sets bit d; Monday and Friday give 1 | 16 = 17.
                        dayOfWeek |= (checkedListBox1.GetItemChecked(d) ? 1 << d : 0);
                    }
                    block.Byte2 = (byte)dayOfWeek;
                    break;
                case 4:     // ежемесячно
                case 5:     // каждые N дней
                    block.Byte2 = (byte)numericUpDown_DayOrWeekDay.Value;
                    break;
                // Modes 0 to 2 carry no day value.
                default:
                    block.Byte2 = 0;
                    break;
            }
            block.Byte1 = (byte)numericUpDown_Hour.Value;
            block.Byte0 = (byte)numericUpDown_Minute.Value;

            M_NewValueObj = block;
            // Both buttons are wired to this handler, so the sender tells which one was pressed.
            M_WriteNow = (sender == buttonWriteNow);

            // Setting DialogResult closes the modal dialog; Yes signals that M_NewValueObj holds a
            // new value.
            DialogResult = DialogResult.Yes;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Runs on every selection change and once from Load. Besides enabling fields, it resets
        /// the day field to 1 each time, so an entry there is lost whenever the mode changes.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbx = (ComboBox)sender;
            label3.Text = cbx.SelectedIndex != 5 ? "День выхода на связь" : "Период, дней";
            groupBox1.Enabled = (cbx.SelectedIndex == 3);
            numericUpDown_DayOrWeekDay.Enabled = (cbx.SelectedIndex == 4) || (cbx.SelectedIndex == 5);
            // Hour is used from daily (2) upward, minute from hourly (1) upward.
            numericUpDown_Hour.Enabled = (cbx.SelectedIndex >= 2);
            numericUpDown_Minute.Enabled = (cbx.SelectedIndex >= 1);
            // ежемесячно: число 1..31; каждые N дней: период 1..255
            numericUpDown_DayOrWeekDay.Maximum = (cbx.SelectedIndex == 5) ? 255 : 31;
            // Assigned after Maximum, so the value lies within 1..Maximum of the new mode.
            numericUpDown_DayOrWeekDay.Value = 1;
            if (cbx.SelectedIndex == 0)
            {
                numericUpDown_Hour.Value = 0;
                numericUpDown_Minute.Value = 0;
            }
        }

        #region ISlaveVariableEditingControl Members

        ASlaveVariable ISlaveVariableEditingControl.SlaveVar
        {
            get { return m_SlaveVar_Src; }
        }

        object ISlaveVariableEditingControl.M_NewValueObj
        {
            get { return M_NewValueObj; }
        }

        /// <summary>
        /// The getter reports the last clicked button; the setter leaves the field alone and only
        /// shows or hides buttonWriteNow.
        /// </summary>
        bool ISlaveVariableEditingControl.M_WriteNow
        {
            get
            {
                return M_WriteNow;
            }
            set
            {
                buttonWriteNow.Visible = value;
            }
        }

        #endregion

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
            label1 = new Label();
            buttonCancel = new Button();
            buttonWriteNow = new Button();
            buttonWriteAfter = new Button();
            label2 = new Label();
            comboBox1 = new ComboBox();
            label3 = new Label();
            numericUpDown_Hour = new NumericUpDown();
            label4 = new Label();
            numericUpDown_Minute = new NumericUpDown();
            numericUpDown_DayOrWeekDay = new NumericUpDown();
            groupBox1 = new GroupBox();
            checkedListBox1 = new CheckedListBox();
            ((ISupportInitialize)numericUpDown_Hour).BeginInit();
            ((ISupportInitialize)numericUpDown_Minute).BeginInit();
            ((ISupportInitialize)numericUpDown_DayOrWeekDay).BeginInit();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(229, 120);
            label1.Name = "label1";
            label1.TabIndex = 12;
            label1.Text = "Час выхода на связь";
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(7, 221);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(106, 33);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Отмена";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // buttonWriteNow
            // 
            buttonWriteNow.Enabled = false;
            buttonWriteNow.Location = new Point(179, 221);
            buttonWriteNow.Name = "buttonWriteNow";
            buttonWriteNow.Size = new Size(114, 33);
            buttonWriteNow.TabIndex = 6;
            buttonWriteNow.Text = "Записать";
            buttonWriteNow.UseVisualStyleBackColor = true;
            buttonWriteNow.Click += buttonWriteAfter_Click;
            // 
            // buttonWriteAfter
            // 
            buttonWriteAfter.Enabled = false;
            buttonWriteAfter.Location = new Point(343, 221);
            buttonWriteAfter.Name = "buttonWriteAfter";
            buttonWriteAfter.Size = new Size(141, 33);
            buttonWriteAfter.TabIndex = 7;
            buttonWriteAfter.Text = "Записать позже";
            buttonWriteAfter.UseVisualStyleBackColor = true;
            buttonWriteAfter.Click += buttonWriteAfter_Click;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(4, 15);
            label2.Name = "label2";
            label2.TabIndex = 10;
            label2.Text = "Выход на связь";
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] {
                "Отключен",
                "Ежечасно",
                "Ежедневно",
                "По дням недели",
                "Ежемесячно",
                "Каждые N дней"});
            comboBox1.Location = new Point(228, 11);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(257, 24);
            comboBox1.TabIndex = 0;
            comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(229, 82);
            label3.Name = "label3";
            label3.TabIndex = 11;
            label3.Text = "День выхода на связь";
            // 
            // numericUpDown_Hour
            // 
            numericUpDown_Hour.Location = new Point(425, 118);
            numericUpDown_Hour.Maximum = 23;
            numericUpDown_Hour.Name = "numericUpDown_Hour";
            numericUpDown_Hour.Size = new Size(60, 23);
            numericUpDown_Hour.TabIndex = 3;
            numericUpDown_Hour.TextAlign = HorizontalAlignment.Right;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(229, 159);
            label4.Name = "label4";
            label4.TabIndex = 13;
            label4.Text = "Минута выхода на связь";
            // 
            // numericUpDown_Minute
            // 
            numericUpDown_Minute.Location = new Point(425, 157);
            numericUpDown_Minute.Maximum = 59;
            numericUpDown_Minute.Name = "numericUpDown_Minute";
            numericUpDown_Minute.Size = new Size(60, 23);
            numericUpDown_Minute.TabIndex = 4;
            numericUpDown_Minute.TextAlign = HorizontalAlignment.Right;
            // 
            // numericUpDown_DayOrWeekDay
            // 
            numericUpDown_DayOrWeekDay.Location = new Point(425, 80);
            numericUpDown_DayOrWeekDay.Maximum = 31;
            numericUpDown_DayOrWeekDay.Minimum = 1;
            numericUpDown_DayOrWeekDay.Name = "numericUpDown_DayOrWeekDay";
            numericUpDown_DayOrWeekDay.Size = new Size(60, 23);
            numericUpDown_DayOrWeekDay.TabIndex = 2;
            numericUpDown_DayOrWeekDay.TextAlign = HorizontalAlignment.Right;
            numericUpDown_DayOrWeekDay.Value = 1;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(checkedListBox1);
            groupBox1.Location = new Point(7, 45);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(175, 163);
            groupBox1.TabIndex = 14;
            groupBox1.TabStop = false;
            groupBox1.Text = "День недели";
            // 
            // checkedListBox1
            // 
            checkedListBox1.CheckOnClick = true;
            checkedListBox1.Dock = DockStyle.Fill;
            checkedListBox1.FormattingEnabled = true;
            checkedListBox1.Items.AddRange(new object[] {
                "Понедельник",
                "Вторник",
                "Среда",
                "Четверг",
                "Пятница",
                "Суббота",
                "Воскресенье"});
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.TabIndex = 0;
            // 
            // Form_ViewOrEdit_SlaveVar_TConnect
            // 
            AcceptButton = buttonWriteAfter;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(496, 263);
            Controls.Add(groupBox1);
            Controls.Add(numericUpDown_DayOrWeekDay);
            Controls.Add(numericUpDown_Minute);
            Controls.Add(numericUpDown_Hour);
            Controls.Add(label3);
            Controls.Add(comboBox1);
            Controls.Add(label2);
            Controls.Add(buttonWriteAfter);
            Controls.Add(buttonWriteNow);
            Controls.Add(label4);
            Controls.Add(buttonCancel);
            Controls.Add(label1);
            Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Margin = new Padding(4);
            Name = "Form_ViewOrEdit_SlaveVar_TConnect";
            StartPosition = FormStartPosition.CenterParent;
            Load += Form_ViewOrEdit_SlaveVar_TConnect_Load;
            ((ISupportInitialize)numericUpDown_Hour).EndInit();
            ((ISupportInitialize)numericUpDown_Minute).EndInit();
            ((ISupportInitialize)numericUpDown_DayOrWeekDay).EndInit();
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
