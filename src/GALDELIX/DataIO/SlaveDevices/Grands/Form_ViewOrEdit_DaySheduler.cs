/*
 * Shows and edits a device's communication schedule, stored in a schedule variable as four 16-bit
 * words. Word3 is the mode index (0 off, 1 hourly, 2 daily, 3 weekly, 4 monthly, in combo box
 * order), Word2 is a day of month or a weekday bitmask, Word1 is the hour and Word0 the minute.
 * Load unpacks the stored value into the controls and warns if any word is out of range. The
 * combo's change handler enables the controls each mode uses and resets their defaults. Either
 * write button packs the controls back into a Convert8BytesBlock, and the caller reads it through
 * ISlaveVariableEditingControl after DialogResult.Yes.
 */
namespace GALDELIX.DataIO.SlaveDevices.Grands
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Use the two-argument constructor; with the parameterless one there is no source variable, so
    /// Load only retitles the form and the write buttons stay disabled as the designer left them.
    /// </summary>
    internal class Form_ViewOrEdit_DaySheduler : Form, ISlaveVariableEditingControl
    {
        private readonly bool m_viewOnly; // режим для чтения
        private readonly ASlaveVariable m_SlaveVar_Src;
        /// <summary>
        /// Новое значение
        /// </summary>
        public object M_NewValueObj;
        /// <summary>
        /// Set by buttonWriteAfter_Click to true only when buttonWriteNow was the sender;
        /// M_NewValueObj stays null until either write button is clicked.
        /// </summary>
        public bool M_WriteNow = false;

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

        public Form_ViewOrEdit_DaySheduler()
        {
            InitializeComponent();
        }

        public Form_ViewOrEdit_DaySheduler(ASlaveVariable slaveVar, bool viewOnly) : this()
        {
            m_viewOnly = viewOnly;
            m_SlaveVar_Src = slaveVar;
        }

        /// <summary>
        /// The mode is selected and its change handler run first because that handler resets the
        /// day, hour and minute controls; the stored values are assigned afterwards so they are not
        /// overwritten.
        /// </summary>
        private void Form_ViewOrEditSlaveVarValue_DateTime_Load(object sender, EventArgs e)
        {
            this.Text = "Параметры выхода на связь";
            bool isParamOk = false;
            if (m_SlaveVar_Src is Device_GrandUni.SlaveVar_Shedule_Grand)
            {
                buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
                buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
                Device_GrandUni.SlaveVar_Shedule_Grand svar = (Device_GrandUni.SlaveVar_Shedule_Grand)m_SlaveVar_Src;
                // A mode index of 5 or more falls back to Off, and because isParamOk stays false
                // the warning is shown.
                if (svar.VariableValue.Word3 < comboBox1.Items.Count)
                {
                    isParamOk = false;
                    comboBox1.SelectedIndex = svar.VariableValue.Word3;
                    comboBox1_SelectedIndexChanged(comboBox1, EventArgs.Empty);
                    // A zero Word2 skips the switch and leaves isParamOk false, so even Off mode
                    // warns unless Word2 is nonzero.
                    if (svar.VariableValue.Word2 > 0)
                    {
                        switch (svar.VariableValue.Word3)
                        {
                            case 0: //отключен
                                isParamOk = true;
                                break;
                            case 1: //каждый час
                                // An out-of-range day in hourly mode falls back to 1 but still
                                // counts as valid.
                                if (svar.VariableValue.Word2 > 0 && svar.VariableValue.Word2 <= 31)
                                {
                                    numericUpDown_DayOrWeekDay.Value = svar.VariableValue.Word2;
                                }
                                else
                                {
                                    numericUpDown_DayOrWeekDay.Value = 1;
                                }
                                isParamOk = true;
                                break;
                            case 2: //ежедневно
                                isParamOk = true;
                                break;
                            case 3: //еженедельно
                                // Bit n of Word2 checks item n, Monday being bit 0; for example
                                // Word2 = 5 (binary 101) checks Monday and Wednesday. Values above
                                // 127 would need an eighth bit and are rejected, and the loop
                                // rewrites the check state of every item.
                                if (svar.VariableValue.Word2 <= 127)
                                {
                                    for (int wd = 0; wd < 8 && wd < checkedListBox1.Items.Count; wd++)
                                    {
                                        checkedListBox1.SetItemChecked(wd, ((svar.VariableValue.Word2 >> wd) & 1) != 0);
                                    }
                                    isParamOk = checkedListBox1.CheckedItems.Count != 0;
                                }
                                break;
                            case 4: //ежемесячно
                                if (svar.VariableValue.Word2 <= 31)
                                {
                                    numericUpDown_DayOrWeekDay.Value = svar.VariableValue.Word2;
                                    isParamOk = true;
                                }
                                break;
                        }
                    }
                    if (isParamOk)
                    {
                        // An otherwise valid value also needs an hour of 0–23 and a minute of
                        // 0–59.
                        isParamOk = svar.VariableValue.Word1 < 24 && svar.VariableValue.Word0 < 60;
                    }
                    // Clamped to the control's Maximum (23 or 59), since assigning a larger Value
                    // to a NumericUpDown throws; Word1 = 30 shows 23 and, being invalid above,
                    // triggers the warning.
                    numericUpDown_Hour.Value = Math.Min(svar.VariableValue.Word1, numericUpDown_Hour.Maximum);
                    numericUpDown_Minute.Value = Math.Min(svar.VariableValue.Word0, numericUpDown_Minute.Maximum);
                }
                else
                {
                    comboBox1.SelectedIndex = 0;
                }
                if (!isParamOk)
                {
                    MessageBox.Show("Недопустимое значение параметра");
                }
            }
            else
            {
                this.Text = "Неподдерживаемый тип данных";
            }
        }

        /// <summary>
        /// Shared by both write buttons; the word layout matches what Load reads.
        /// </summary>
        private void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            Convert8BytesBlock bytesBlock = new Convert8BytesBlock();
            bytesBlock.Word3 = (ushort)comboBox1.SelectedIndex;
            if (comboBox1.SelectedIndex == 0) //отключен
            {
                // Off stores 1, which passes Load's nonzero Word2 check when read back.
                bytesBlock.Word2 = 1; //WeekDay or Day
            }
            else if (comboBox1.SelectedIndex == 3) //еженедельно
            {
                int weekDays = 0;
                // Inverse of Load's decoding: checked item n sets bit n, so Monday plus Wednesday
                // gives 1 | 4 = 5.
                foreach (int wd in checkedListBox1.CheckedIndices)
                {
                    weekDays |= (1 << wd);
                }
                bytesBlock.Word2 = (ushort)weekDays; //WeekDay or Day
            }
            else
            {
                // Hourly and daily write the 1 the mode handler set; monthly writes the chosen
                // day, 1–31.
                bytesBlock.Word2 = (ushort)numericUpDown_DayOrWeekDay.Value; //WeekDay or Day
            }
            bytesBlock.Word1 = (ushort)numericUpDown_Hour.Value; //Hour
            bytesBlock.Word0 = (ushort)numericUpDown_Minute.Value; //Minute
            M_NewValueObj = bytesBlock;
            M_WriteNow = (sender == buttonWriteNow);
            this.DialogResult = DialogResult.Yes;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// Runs on user selection and once explicitly from Load. It enables only the inputs a mode
        /// uses: hourly takes minutes, daily takes hour and minute, weekly takes the weekday list
        /// plus time, monthly takes the day plus time, and Off takes nothing.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int comboIndex = ((ComboBox)sender).SelectedIndex;

            if (m_SlaveVar_Src is Device_GrandUni.SlaveVar_Shedule_Grand)
            {
                Device_GrandUni.SlaveVar_Shedule_Grand grSvar = (Device_GrandUni.SlaveVar_Shedule_Grand)m_SlaveVar_Src;
                // A GR_UDT1 variable cannot be written in off mode, so both write buttons are
                // disabled for that choice, as they are for a read-only variable or view-only form.
                buttonWriteNow.Enabled = grSvar.CanWrite && !m_viewOnly && !((grSvar.ValueType == Device_GrandUni.SlaveVar_Shedule_Grand.ValueTypes.GR_UDT1) && (comboIndex == 0));
                buttonWriteAfter.Enabled = buttonWriteNow.Enabled;
            }

            switch (comboIndex)
            {
                case 1: //каждый час
                    {
                        groupBox1.Enabled = false;
                        numericUpDown_DayOrWeekDay.Enabled = false;
                        numericUpDown_Hour.Enabled = false;
                        numericUpDown_Minute.Enabled = true;
                        numericUpDown_DayOrWeekDay.Value = 1;
                    }
                    break;
                case 2://ежедневно
                    {
                        groupBox1.Enabled = false;
                        numericUpDown_DayOrWeekDay.Enabled = false;
                        numericUpDown_Hour.Enabled = true;
                        numericUpDown_Minute.Enabled = true;
                        numericUpDown_DayOrWeekDay.Value = 1;
                    }
                    break;
                case 3://еженедельно
                    {
                        groupBox1.Enabled = true;
                        numericUpDown_DayOrWeekDay.Enabled = false;
                        numericUpDown_DayOrWeekDay.Value = 1;
                        numericUpDown_Hour.Enabled = true;
                        numericUpDown_Minute.Enabled = true;
                    }
                    break;
                case 4://ежемесячно
                    {
                        groupBox1.Enabled = false;
                        numericUpDown_DayOrWeekDay.Enabled = true;
                        numericUpDown_DayOrWeekDay.Maximum = 31;
                        numericUpDown_Hour.Enabled = true;
                        numericUpDown_Minute.Enabled = true;
                        numericUpDown_DayOrWeekDay.Value = 1;
                    }
                    break;
                // Off also covers any unexpected index; it leaves Monday checked and zeroes hour
                // and minute, which Load then overwrites with the stored values.
                case 0: //отключен
                default:
                    {
                        groupBox1.Enabled = false;
                        checkedListBox1.SetItemChecked(0, true);
                        numericUpDown_DayOrWeekDay.Enabled = false;
                        numericUpDown_Hour.Enabled = false;
                        numericUpDown_Minute.Enabled = false;
                        numericUpDown_DayOrWeekDay.Value = 1;
                        numericUpDown_Hour.Value = 0;
                        numericUpDown_Minute.Value = 0;
                    }
                    break;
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
        /// The getter reports which button was used; the setter does not store the flag but only
        /// shows or hides buttonWriteNow.
        /// </summary>
        bool ISlaveVariableEditingControl.M_WriteNow
        {
            get
            {
                return this.M_WriteNow;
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

        /// <summary>
        /// Both write buttons start disabled and are wired to buttonWriteAfter_Click; AcceptButton
        /// maps Enter to buttonWriteAfter and CancelButton maps Escape to buttonCancel. Load's
        /// clamping relies on the maxima set here: 31 for the day, 23 for the hour and 59 for the
        /// minute.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.buttonCancel = new Button();
            this.buttonWriteNow = new Button();
            this.buttonWriteAfter = new Button();
            this.label2 = new Label();
            this.comboBox1 = new ComboBox();
            this.label3 = new Label();
            this.numericUpDown_Hour = new NumericUpDown();
            this.label4 = new Label();
            this.numericUpDown_Minute = new NumericUpDown();
            this.numericUpDown_DayOrWeekDay = new NumericUpDown();
            this.groupBox1 = new GroupBox();
            this.checkedListBox1 = new CheckedListBox();
            ((ISupportInitialize)(this.numericUpDown_Hour)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_Minute)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown_DayOrWeekDay)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(193, 120);
            this.label1.Name = "label1";
            this.label1.Size = new Size(43, 17);
            this.label1.TabIndex = 12;
            this.label1.Text = "Часы";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(7, 221);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(106, 33);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonWriteNow
            // 
            this.buttonWriteNow.Enabled = false;
            this.buttonWriteNow.Location = new Point(130, 221);
            this.buttonWriteNow.Name = "buttonWriteNow";
            this.buttonWriteNow.Size = new Size(114, 33);
            this.buttonWriteNow.TabIndex = 5;
            this.buttonWriteNow.Text = "Записать";
            this.buttonWriteNow.UseVisualStyleBackColor = true;
            this.buttonWriteNow.Click += new EventHandler(this.buttonWriteAfter_Click);
            // 
            // buttonWriteAfter
            // 
            this.buttonWriteAfter.Enabled = false;
            this.buttonWriteAfter.Location = new Point(247, 221);
            this.buttonWriteAfter.Name = "buttonWriteAfter";
            this.buttonWriteAfter.Size = new Size(141, 33);
            this.buttonWriteAfter.TabIndex = 7;
            this.buttonWriteAfter.Text = "Записать позже";
            this.buttonWriteAfter.UseVisualStyleBackColor = true;
            this.buttonWriteAfter.Click += new EventHandler(this.buttonWriteAfter_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(4, 15);
            this.label2.Name = "label2";
            this.label2.Size = new Size(109, 17);
            this.label2.TabIndex = 10;
            this.label2.Text = "Выход на связь";
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Отключен",
            "Каждый час",
            "Ежедневно",
            "Еженедельно",
            "Ежемесячно"});
            this.comboBox1.Location = new Point(131, 12);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(257, 24);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(193, 82);
            this.label3.Name = "label3";
            this.label3.Size = new Size(94, 17);
            this.label3.TabIndex = 11;
            this.label3.Text = "День месяца";
            // 
            // numericUpDown_Hour
            // 
            this.numericUpDown_Hour.Location = new Point(328, 118);
            this.numericUpDown_Hour.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.numericUpDown_Hour.Name = "numericUpDown_Hour";
            this.numericUpDown_Hour.Size = new Size(60, 23);
            this.numericUpDown_Hour.TabIndex = 3;
            this.numericUpDown_Hour.TextAlign = HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(193, 159);
            this.label4.Name = "label4";
            this.label4.Size = new Size(59, 17);
            this.label4.TabIndex = 13;
            this.label4.Text = "Минуты";
            // 
            // numericUpDown_Minute
            // 
            this.numericUpDown_Minute.Location = new Point(328, 157);
            this.numericUpDown_Minute.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.numericUpDown_Minute.Name = "numericUpDown_Minute";
            this.numericUpDown_Minute.Size = new Size(60, 23);
            this.numericUpDown_Minute.TabIndex = 4;
            this.numericUpDown_Minute.TextAlign = HorizontalAlignment.Right;
            // 
            // numericUpDown_DayOrWeekDay
            // 
            this.numericUpDown_DayOrWeekDay.Location = new Point(328, 80);
            this.numericUpDown_DayOrWeekDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.numericUpDown_DayOrWeekDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_DayOrWeekDay.Name = "numericUpDown_DayOrWeekDay";
            this.numericUpDown_DayOrWeekDay.Size = new Size(60, 23);
            this.numericUpDown_DayOrWeekDay.TabIndex = 2;
            this.numericUpDown_DayOrWeekDay.TextAlign = HorizontalAlignment.Right;
            this.numericUpDown_DayOrWeekDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkedListBox1);
            this.groupBox1.Location = new Point(7, 45);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(175, 163);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "День недели";
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.Dock = DockStyle.Fill;
            this.checkedListBox1.FormattingEnabled = true;
            this.checkedListBox1.Items.AddRange(new object[] {
            "Понедельник",
            "Вторник",
            "Среда",
            "Четверг",
            "Пятница",
            "Суббота",
            "Воскресенье"});
            this.checkedListBox1.Location = new Point(3, 19);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new Size(169, 141);
            this.checkedListBox1.TabIndex = 0;
            // 
            // Form_ViewOrEdit_DaySheduler
            // 
            this.AcceptButton = this.buttonWriteAfter;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(399, 263);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.numericUpDown_DayOrWeekDay);
            this.Controls.Add(this.numericUpDown_Minute);
            this.Controls.Add(this.numericUpDown_Hour);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonWriteAfter);
            this.Controls.Add(this.buttonWriteNow);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(4);
            this.Name = "Form_ViewOrEdit_DaySheduler";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.Form_ViewOrEditSlaveVarValue_DateTime_Load);
            ((ISupportInitialize)(this.numericUpDown_Hour)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_Minute)).EndInit();
            ((ISupportInitialize)(this.numericUpDown_DayOrWeekDay)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
