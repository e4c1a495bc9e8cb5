/*
 * Shows and edits, as a modal dialog, when a BP20Uni slave variable waits for a connection. On
 * load the stored value is decoded: Byte3 is the repeat mode (the index in comboBox1), Byte2 a day
 * number, weekday mask or day count, Byte1 the hour and Byte0 the minute. The mode handler resets
 * and enables the input controls for each mode, so it must run before the stored values are put
 * in. Either write button packs the controls back into a Convert8BytesBlock, stores it in
 * M_NewValueObj and records in M_WriteNow which button was pressed; the caller reads both through
 * ISlaveVariableEditingControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    internal class Form_ViewOrEdit_SlaveVar_WaitConnect : Form, ISlaveVariableEditingControl
    {
        private readonly bool m_viewOnly;
        /// <summary>
        /// Source variable whose VariableValue bytes are decoded on load; the load handler reads it
        /// without a null check, so it must be set before the form is shown.
        /// </summary>
        private readonly Device_BP20Uni.SlaveVar_WaitConnect m_SlaveVar_Src;
        /// <summary>
        /// Packed Convert8BytesBlock built by a write button; stays null until one is clicked.
        /// </summary>
        public object M_NewValueObj;
        /// <summary>
        /// True when the value came from buttonWriteNow, false when it came from buttonWriteAfter.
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

        public Form_ViewOrEdit_SlaveVar_WaitConnect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer constructor runs first, so the controls exist before the source and
        /// view-only flag are stored.
        /// </summary>
        public Form_ViewOrEdit_SlaveVar_WaitConnect(Device_BP20Uni.SlaveVar_WaitConnect slaveVar, bool viewOnly)
            : this()
        {
            m_viewOnly = viewOnly;
            m_SlaveVar_Src = slaveVar;
        }

        private void Form_ViewOrEditSlaveVarValue_DateTime_Load(object sender, EventArgs e)
        {
            Text = "Параметры выхода на связь";

            bool valid = false;
            // The designer creates both write buttons disabled; they are enabled only when the
            // variable is writable and the dialog is not view-only.
            buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
            buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
            Device_BP20Uni.SlaveVar_WaitConnect sv = m_SlaveVar_Src;

            // Mode codes at or above the item count (6) fall back to mode 0, "Отключен".
            comboBox1.SelectedIndex = sv.VariableValue.Byte3 < comboBox1.Items.Count ? sv.VariableValue.Byte3 : 0;
            // Runs the mode handler so labels, enabled states and default values match the mode;
            // the stored values below overwrite those defaults, so this order matters.
            comboBox1_SelectedIndexChanged(comboBox1, EventArgs.Empty);
            if (sv.VariableValue.Byte3 < comboBox1.Items.Count)
            {
                switch (sv.VariableValue.Byte3)
                {
                    // Mode 5 stores a count, so the range is widened to 0..255 before Value is
                    // set; a byte value always fits.
                    case 5:     // всегда, если есть внешнее питание
                        numericUpDown_DayOrWeekDay.Minimum = 0;
                        numericUpDown_DayOrWeekDay.Maximum = 255;
                        numericUpDown_DayOrWeekDay.Value = sv.VariableValue.Byte2;
                        valid = true;
                        break;
                    case 4:     // ежемесячно
                        // An out-of-range day leaves the value at 1, set by the mode handler.
                        numericUpDown_DayOrWeekDay.Minimum = 1;
                        numericUpDown_DayOrWeekDay.Maximum = 31;
                        if ((sv.VariableValue.Byte2 > 0) && (sv.VariableValue.Byte2 <= 31))
                        {
                            numericUpDown_DayOrWeekDay.Value = sv.VariableValue.Byte2;
                            valid = true;
                        }
                        break;
                    case 3:     // по дням недели
                        // Bits 0..6 map to the seven checked-list items; for example Byte2 = 0x05
                        // checks the first and third items.
                        if (sv.VariableValue.Byte2 <= 127)
                        {
                            for (int d = 0; (d < 8) && (d < checkedListBox1.Items.Count); d++)
                            {
                                checkedListBox1.SetItemChecked(d, ((sv.VariableValue.Byte2 >> d) & 0x01) != 0);
                            }
                            valid = (checkedListBox1.CheckedItems.Count > 0);
                        }                       
                        break;
                    case 2:     // ежедневно
                        valid = true;
                        break;
                    case 1:     // ежечасно
                        // Mode 1 shows Byte2 when it is 1..31 and otherwise shows 1.
                        if ((sv.VariableValue.Byte2 > 0) && (sv.VariableValue.Byte2 <= 31))
                        {
                            numericUpDown_DayOrWeekDay.Value = sv.VariableValue.Byte2;
                        }
                        else
                        {
                            numericUpDown_DayOrWeekDay.Value = 1;
                        }
                        valid = true;
                        break;
                    case 0:     // отключен
                        valid = true;
                        break;
                }

                if (valid)
                {
                    valid = (sv.VariableValue.Byte1 < 24) && (sv.VariableValue.Byte0 < 60);
                }
                // NumericUpDown throws when Value is outside Minimum..Maximum, so hour and minute
                // are set only when they fit the designer limits 0..23 and 0..59.
                if (sv.VariableValue.Byte1 < 24)
                    numericUpDown_Hour.Value = sv.VariableValue.Byte1;
                if (sv.VariableValue.Byte0 < 60)
                    numericUpDown_Minute.Value = sv.VariableValue.Byte0;                
            }
            else
            {
                // Mode byte out of range: the combo box stays on mode 0 and the other bytes are
                // ignored.
                comboBox1.SelectedIndex = 0;
            }
        }

        private void buttonWriteAfter_Click(object sender, EventArgs e)
        {

            Convert8BytesBlock block;
            // With a source variable the value is packed into single bytes, mirroring the layout
            // the load handler decodes.
            if (m_SlaveVar_Src != null)
            {
                block = new Convert8BytesBlock();

                block.Byte3 = (byte)comboBox1.SelectedIndex;
                switch (block.Byte3)
                {
                    case 3:        // по дням недели
                        // Builds the weekday mask with bit d for checked item d; checking the
                        // first and third items gives 0x05.
                        int dayOfWeek = 0;
                        for (int d = 0; (d < checkedListBox1.Items.Count); d++)
                        {                            
                            dayOfWeek |= (checkedListBox1.GetItemChecked(d) ? 1 << d : 0);
                        }
                        block.Byte2 = (byte)dayOfWeek;
                        break;
                    case 4:     // ежемесячно
                        // Clamps the day to 1..31, since mode 5 may have lowered Minimum to 0.
                        if (numericUpDown_DayOrWeekDay.Value <= 0)
                        {
                            block.Byte2 = 1;
                        }
                        else if (numericUpDown_DayOrWeekDay.Value > 31)
                        {
                            block.Byte2 = 31;
                        }
                        else
                        {
                            block.Byte2 = (byte)numericUpDown_DayOrWeekDay.Value;
                        }                        
                        break;
                    case 5:     // всегда, если есть внешнее питание
                        block.Byte2 = (byte)numericUpDown_DayOrWeekDay.Value;
                        break;
                    // Modes 0, 1 and 2 always write 0 into Byte2.
                    default:
                        block.Byte2 = 0;
                        break;
                }
                // Hour and minute are written even when their controls are disabled; mode 0 has
                // already reset them to 0.
                block.Byte1 = (byte)numericUpDown_Hour.Value;
                block.Byte0 = (byte)numericUpDown_Minute.Value;
            }
            else
            {
                // Without a source variable the four 16-bit words are filled instead of the bytes.
                block = new Convert8BytesBlock();                
                
                block.Word3 = (ushort)comboBox1.SelectedIndex;
                if (comboBox1.SelectedIndex == 0) // Отключен
                {
                    block.Word2 = 1;
                }
                else if (comboBox1.SelectedIndex == 3)  // По дням недели
                {
                    // This path uses the numeric day value rather than the checked list; a value
                    // of 3 gives 1 << 2 = 4.
                    block.Word2 = (ushort)(1 << ((int)numericUpDown_DayOrWeekDay.Value - 1));
                }
                else
                {
                    block.Word2 = (ushort)numericUpDown_DayOrWeekDay.Value;
                }
                block.Word1 = (ushort)numericUpDown_Hour.Value;
                block.Word0 = (ushort)numericUpDown_Minute.Value;
            }

            M_NewValueObj = block;
            // Both write buttons share this handler, so the sender tells which one was pressed.
            M_WriteNow = (sender == buttonWriteNow);

            // Yes closes the modal dialog and tells the caller that a new value is ready.
            DialogResult = DialogResult.Yes;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // No closes the dialog without setting a new value.
            DialogResult = DialogResult.No;
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbx = (ComboBox)sender;
            // Mode 5 counts time until waiting starts rather than giving a point in time, so the
            // three labels switch to that wording.
            label3.Text = cbx.SelectedIndex != 5 ? "День начала ожидания" : "Дней до начала ожидания";
            label1.Text = cbx.SelectedIndex != 5 ? "Час начала ожидания" : "Часов до начала ожидания";
            label4.Text = cbx.SelectedIndex != 5 ? "Минута начала ожидания" : "Минут до начала ожидания";
            switch (cbx.SelectedIndex)
            {
                case 0:
                    groupBox1.Enabled = false;
                    // Mode 0 disables every input and resets the day to 1 and hour and minute to
                    // 0, so a write packs fixed values.
                    checkedListBox1.SetItemChecked(0, true);
                    numericUpDown_DayOrWeekDay.Enabled = false;
                    numericUpDown_Hour.Enabled = false;
                    numericUpDown_Minute.Enabled = false;
                    numericUpDown_DayOrWeekDay.Value = 1;
                    numericUpDown_Hour.Value = 0;
                    numericUpDown_Minute.Value = 0;
                    break;
                case 1: // Каждый час
                    groupBox1.Enabled = false;
                    numericUpDown_DayOrWeekDay.Enabled = false;
                    numericUpDown_Hour.Enabled = false;
                    // Hourly mode needs only the minute.
                    numericUpDown_Minute.Enabled = true;
                    numericUpDown_DayOrWeekDay.Value = 1;
                    break;
                case 2: // Ежедневно
                    groupBox1.Enabled = false;
                    numericUpDown_DayOrWeekDay.Enabled = false;
                    numericUpDown_Hour.Enabled = true;
                    numericUpDown_Minute.Enabled = true;
                    numericUpDown_DayOrWeekDay.Value = 1;
                    break;
                case 3: // По дням недели
                    groupBox1.Enabled = true;
                    numericUpDown_DayOrWeekDay.Enabled = false;
                    numericUpDown_DayOrWeekDay.Value = 1;
                    numericUpDown_Hour.Enabled = true;
                    numericUpDown_Minute.Enabled = true;
                    break;
                case 4:
                    groupBox1.Enabled = false;
                    numericUpDown_DayOrWeekDay.Enabled = true;
                    // Lowering Maximum after mode 5 makes NumericUpDown clamp the current value
                    // before it is reset to 1.
                    numericUpDown_DayOrWeekDay.Maximum = 31;
                    numericUpDown_Hour.Enabled = true;
                    numericUpDown_Minute.Enabled = true;
                    numericUpDown_DayOrWeekDay.Value = 1;
                    break;
                case 5:
                    groupBox1.Enabled = false;
                    numericUpDown_DayOrWeekDay.Enabled = true;                    
                    // Maximum and Minimum are widened before Value = 0, because Value must already
                    // lie within the range when it is assigned.
                    numericUpDown_DayOrWeekDay.Maximum = 255;
                    numericUpDown_DayOrWeekDay.Minimum = 0;
                    numericUpDown_Hour.Enabled = true;
                    numericUpDown_Minute.Enabled = true;
                    numericUpDown_DayOrWeekDay.Value = 0;
                    break;
            }
        }

        #region ISlaveVariableEditingControl Members

        /// <summary>
        /// Gives the caller the source variable this dialog edits.
        /// </summary>
        ASlaveVariable ISlaveVariableEditingControl.SlaveVar
        {
            get { return m_SlaveVar_Src; }
        }

        object ISlaveVariableEditingControl.M_NewValueObj
        {
            get { return M_NewValueObj; }
        }

        bool ISlaveVariableEditingControl.M_WriteNow
        {
            get
            {
                return M_WriteNow;
            }
            // Setting this does not store a value; it shows or hides the write-now button.
            set
            {
                buttonWriteNow.Visible = value;
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer component container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of comboBox1 items fixes the mode codes 0..5 kept in Byte3, and the order of
        /// checkedListBox1 items fixes the weekday bit positions; both write buttons are wired to
        /// the same click handler.
        /// </summary>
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
            label1.Size = new Size(154, 17);
            label1.TabIndex = 12;
            label1.Text = "Час начала ожидания";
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
            buttonWriteNow.TabIndex = 5;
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
            label2.Size = new Size(208, 17);
            label2.TabIndex = 10;
            label2.Text = "Повтор ожидания соединения";
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] {
                "Отключен",
                "Каждый час",
                "Ежедневно",
                "По дням недели",
                "Ежемесячно",
                "Всегда, если есть внешнее питание"});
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
            label3.Size = new Size(163, 17);
            label3.TabIndex = 11;
            label3.Text = "День начала ожидания";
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
            label4.Size = new Size(178, 17);
            label4.TabIndex = 13;
            label4.Text = "Минута начала ожидания";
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
            checkedListBox1.Location = new Point(3, 19);
            checkedListBox1.Name = "checkedListBox1";
            checkedListBox1.Size = new Size(169, 141);
            checkedListBox1.TabIndex = 0;
            // 
            // Form_ViewOrEdit_SlaveVar_WaitConnect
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
            Name = "Form_ViewOrEdit_SlaveVar_WaitConnect";
            StartPosition = FormStartPosition.CenterParent;
            Load += Form_ViewOrEditSlaveVarValue_DateTime_Load;
            ((ISupportInitialize)numericUpDown_Hour).EndInit();
            ((ISupportInitialize)numericUpDown_Minute).EndInit();
            ((ISupportInitialize)numericUpDown_DayOrWeekDay).EndInit();
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
