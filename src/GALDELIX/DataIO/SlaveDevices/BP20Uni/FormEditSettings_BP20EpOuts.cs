/*
 * Lets the user read and edit three groups of settings on a BP-20 device: two frequency outputs
 * with eight fields each and a current output with six. On load, each group's label and text-box
 * arrays are filled from the device's settings lists. A one-shot timer then starts a read of every
 * group. Each read or write is queued on the device as a transaction task that carries the group's
 * text-box array. The begin and done callbacks come back through Invoke, and they use that array
 * to find which controls to lock, fill and unlock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GALDELIX.Dialogs;
namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.ResourceProvider | SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.DeviceCheck, "Выходные цепи ВР-20", "Настройка выходов ВР-20", null, true)]
    internal partial class FormEditSettings_BP20EpOuts : Form
    {
        #region Field
        //---------------------SlaveDevice---------------------
        Device_BP20Uni m_slaveDeviceRef;
        //---------------------Controls---------------------
        readonly bool m_ToolIsAvailable;//Признак возможности работы с формой для данного устройства
        /// <summary>
        /// Parallel arrays, one pair per group, built in Load: element i of a value array shows,
        /// and on write supplies, VariablesList[i] of the matching settings group, so the order
        /// here must follow the device's variable order.
        /// </summary>
        Label[] m_FreqOut_1_Labels;
        TextBox[] m_FreqOut_1_Values;
        Label[] m_FreqOut_2_Labels;
        TextBox[] m_FreqOut_2_Values;
        Label[] m_CurOut_1_Labels;
        TextBox[] m_CurOut_1_Values;
        #endregion

        #region Constructor
        /// <summary>
        /// With this constructor the device reference stays null and m_ToolIsAvailable stays false,
        /// so the timer tick only shows the unavailable message.
        /// </summary>
        public FormEditSettings_BP20EpOuts()
        {
            InitializeComponent();
        }
        public FormEditSettings_BP20EpOuts(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            // The cast yields null for any device that is not a Device_BP20Uni, and the
            // availability flag then becomes false.
            m_slaveDeviceRef = slaveDeviceRef as Device_BP20Uni;
            // True only when the device has all three settings groups; the timer tick checks it
            // before any read is queued.
            m_ToolIsAvailable = m_slaveDeviceRef != null
                                && m_slaveDeviceRef.m_FreqOut1_Settings != null
                                && m_slaveDeviceRef.m_FreqOut2_Settings != null
                                && m_slaveDeviceRef.m_CurrentOut_Settings != null;
        }
        #endregion

        /// <summary>
        /// Keeps Calibrate unless the two-argument constructor assigns the caller's value.
        /// </summary>
        private SoftwareApplicationEnum m_swApplicable = SoftwareApplicationEnum.Calibrate; //by default

        #region Events
        private void FormEditSettings_OutSignals_Load(object sender, EventArgs e)
        {
            // In the designer there is no device, so the array and label setup is skipped.
            if (DesignMode) return;

            m_FreqOut_1_Labels = new Label[] { label_11, label_12, label_13, label_14, label_15, label_16, label_17, label_18 };
            m_FreqOut_1_Values = new TextBox[] { textBox_11, textBox_12, textBox_13, textBox_14, textBox_15, textBox_16, textBox_17, textBox_18 };

            m_FreqOut_2_Labels = new Label[] { label_21, label_22, label_23, label_24, label_25, label_26, label_27, label_28 };
            m_FreqOut_2_Values = new TextBox[] { textBox_21, textBox_22, textBox_23, textBox_24, textBox_25, textBox_26, textBox_27, textBox_28 };

            m_CurOut_1_Labels = new Label[] { label_31, label_32, label_33, label_34, label_35, label_36 };
            m_CurOut_1_Values = new TextBox[] { textBox_31, textBox_32, textBox_33, textBox_34, textBox_35, textBox_36 };

            // Each loop stops at the shorter of the control array and the device's variable count,
            // so extra text boxes keep their designer text ("label1") and stay editable.
            for (int i = 0; m_slaveDeviceRef != null && m_slaveDeviceRef.m_FreqOut1_Settings != null && i < m_FreqOut_1_Labels.Length && i < m_slaveDeviceRef.m_FreqOut1_Settings.VariablesCount; i++)
            {
                // The caption is the bare name when the unit string is null or empty; otherwise it
                // is the name followed by ", " and the unit, e.g. name F and unit Hz give "F, Hz".
                m_FreqOut_1_Labels[i].Text =
                    (string.IsNullOrEmpty(m_slaveDeviceRef.m_FreqOut1_Settings.VariablesList[i].MeasUnitStr)) ?
                    m_slaveDeviceRef.m_FreqOut1_Settings.VariablesList[i].Name :
                    m_slaveDeviceRef.m_FreqOut1_Settings.VariablesList[i].Name + ", " + m_slaveDeviceRef.m_FreqOut1_Settings.VariablesList[i].MeasUnitStr;
                // Sets the first guess at editability from CanWrite; a successful read sets it
                // again from the variables the task returns.
                m_FreqOut_1_Values[i].ReadOnly = !m_slaveDeviceRef.m_FreqOut1_Settings.VariablesList[i].CanWrite;
            }

            for (int i = 0; m_slaveDeviceRef != null && m_slaveDeviceRef.m_FreqOut2_Settings != null && i < m_FreqOut_2_Labels.Length && i < m_slaveDeviceRef.m_FreqOut2_Settings.VariablesCount; i++)
            {
                m_FreqOut_2_Labels[i].Text =
                    (string.IsNullOrEmpty(m_slaveDeviceRef.m_FreqOut2_Settings.VariablesList[i].MeasUnitStr)) ?
                    m_slaveDeviceRef.m_FreqOut2_Settings.VariablesList[i].Name :
                    m_slaveDeviceRef.m_FreqOut2_Settings.VariablesList[i].Name + ", " + m_slaveDeviceRef.m_FreqOut2_Settings.VariablesList[i].MeasUnitStr;
                m_FreqOut_2_Values[i].ReadOnly = !m_slaveDeviceRef.m_FreqOut2_Settings.VariablesList[i].CanWrite;
            }
            for (int i = 0; m_slaveDeviceRef != null && m_slaveDeviceRef.m_CurrentOut_Settings != null && i < m_CurOut_1_Labels.Length && i < m_slaveDeviceRef.m_CurrentOut_Settings.VariablesCount; i++)
            {
                m_CurOut_1_Labels[i].Text =
                    (string.IsNullOrEmpty(m_slaveDeviceRef.m_CurrentOut_Settings.VariablesList[i].MeasUnitStr)) ?
                    m_slaveDeviceRef.m_CurrentOut_Settings.VariablesList[i].Name :
                    m_slaveDeviceRef.m_CurrentOut_Settings.VariablesList[i].Name + ", " + m_slaveDeviceRef.m_CurrentOut_Settings.VariablesList[i].MeasUnitStr;
                m_CurOut_1_Values[i].ReadOnly = !m_slaveDeviceRef.m_CurrentOut_Settings.VariablesList[i].CanWrite;
            }
            // Write buttons stay disabled until a read of that group succeeds, so a write can
            // never send text that was not first loaded from the device.
            buttonWriteFreq_1.Enabled = false;
            buttonWriteFreq_2.Enabled = false;
            buttonWrite_CurOut.Enabled = false;

            // The tab is removed only when a device is present but has no current-output group.
            if (m_slaveDeviceRef != null && m_slaveDeviceRef.m_CurrentOut_Settings == null)
                tabControl1.TabPages.Remove(tabPage3);
            // The reads start from the timer tick, 333 ms after Load, not from Load itself.
            timer1.Start();
        }
        /// <summary>
        /// Control.Invoke runs the handler on the thread that owns the form and waits for it to
        /// finish. The check skips a form that is being or has been disposed, because Invoke would
        /// otherwise fail once the handle is gone.
        /// </summary>
        private void TransactionBeginEventInvoke(object sender, TransactionBeginEventArgs args)
        {
            if (Disposing || IsDisposed) return;
            Invoke(new TransactionBeginEventDLG(TransactionBeginEventImpl), sender, args);
        }
        private void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            if (Disposing || IsDisposed) return;
            Invoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
        }
        /// <summary>
        /// The task's Tag is expected to be the TextBox[] of the group being exchanged; that
        /// group's boxes are disabled and the status text names the direction.
        /// </summary>
        private void TransactionBeginEventImpl(object sender, TransactionBeginEventArgs args)
        {
            HPTask_ReadListOfVariables rLov = args.TrObject as HPTask_ReadListOfVariables;
            HPTask_WriteVariablesList wLov = args.TrObject as HPTask_WriteVariablesList;
            TextBox[] target = null;
            if (rLov != null)
            {
                target = rLov.Tag as TextBox[];
                toolStripStatusLabel1.Text = @"Чтение значений из устройства...";
            }
            if (wLov != null)
            {
                target = wLov.Tag as TextBox[];
                toolStripStatusLabel1.Text = @"Запись значений в устройство...";
            }
            if (target != null)
            {
                for (int i = 0; i < target.Length; i++)
                {
                    target[i].Enabled = false;
                }
            }
        }
        /// <summary>
        /// Runs when a task ends. It fills the boxes only for reads, unlocks only the group whose
        /// array is the Tag, and, on failure, only turns the read buttons back on.
        /// </summary>
        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            toolStripStatusLabel1.Text = string.Empty;
            HPTask_ReadListOfVariables rLov = args.TrObject as HPTask_ReadListOfVariables;
            HPTask_WriteVariablesList wLov = args.TrObject as HPTask_WriteVariablesList;
            TextBox[] target = null;
            // On any result other than Done, the status bar gets a timestamped message with the
            // result. All three read buttons come back so a retry is possible. The group's text
            // boxes and write button are not re-enabled on this path.
            if (args.TrResult != TransactionResult.Done)
            {
                toolStripStatusLabel1.Text = $@"{DateTime.Now}->Ошибка при обмене данными: {args.TrResult}.";
                buttonReadFreq_1.Enabled = true;
                buttonReadFreq_2.Enabled = true;
                buttonRead_CurOut.Enabled = true;
                return;
            }
            if (wLov != null)
            {
                target = wLov.Tag as TextBox[];
            }
            if (rLov != null)
            {
                target = rLov.Tag as TextBox[];
                // Values are copied in list order, bounded by both lengths. A returned variable
                // that cannot be written makes its box read-only and dark gray. Every other box
                // turns white, which also clears the orange marks left by a failed parse.
                for (int i = 0; i < target.Length && i < rLov.SlaveVariablesList.Count; i++)
                {
                    target[i].Text = rLov.SlaveVariablesList[i].GetFormattedValue();
                    target[i].ReadOnly = !rLov.SlaveVariablesList[i].CanWrite;
                    target[i].BackColor = target[i].ReadOnly
                                            ? Color.DarkGray
                                            : Color.White;
                }
            }
            if (target != null)
            {
                // The group is found by reference equality with the arrays built in Load, not by
                // content.
                if (target == m_FreqOut_1_Values)
                {
                    buttonWriteFreq_1.Enabled = true;
                    buttonReadFreq_1.Enabled = true;
                }
                if (target == m_FreqOut_2_Values)
                {
                    buttonWriteFreq_2.Enabled = true;
                    buttonReadFreq_2.Enabled = true;
                }
                if (target == m_CurOut_1_Values)
                {
                    buttonWrite_CurOut.Enabled = true;
                    buttonRead_CurOut.Enabled = true;
                }
                for (int i = 0; i < target.Length; i++)
                {
                    target[i].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Locks the group's button, text boxes and write button, then queues a read. The done
        /// handler restores them.
        /// </summary>
        private void buttonReadFreqOut1_Click(object sender, EventArgs e)
        {
            ((Button)sender).Enabled = false;
            for (int i = 0; i < m_FreqOut_1_Values.Length; i++)
            {
                m_FreqOut_1_Values[i].Enabled = false;
            }
            buttonWriteFreq_1.Enabled = false;
            // Invalidate followed by Update repaints at once, so the disabled state shows before
            // the task is queued.
            Invalidate();
            Update();
            // The value array is passed last; the transaction handlers later take the group's
            // array back from the task's Tag.
            HighPriorityTask hpTask = new HPTask_ReadListOfVariables(m_slaveDeviceRef, null, null, m_slaveDeviceRef.m_FreqOut1_Settings, TransactionBeginEventInvoke, TransactionDoneEventInvoke, m_FreqOut_1_Values);
            m_slaveDeviceRef.AddTransactionTask(hpTask);
        }
        /// <summary>
        /// Same sequence as the first frequency output, for the second group's controls and
        /// settings.
        /// </summary>
        private void buttonReadFreqOut2_Click(object sender, EventArgs e)
        {
            ((Button)sender).Enabled = false;
            for (int i = 0; i < m_FreqOut_2_Values.Length; i++)
            {
                m_FreqOut_2_Values[i].Enabled = false;
            }
            buttonWriteFreq_2.Enabled = false;
            Invalidate();
            Update();
            HighPriorityTask hpTask = new HPTask_ReadListOfVariables(m_slaveDeviceRef, null, null, m_slaveDeviceRef.m_FreqOut2_Settings, TransactionBeginEventInvoke, TransactionDoneEventInvoke, m_FreqOut_2_Values);
            m_slaveDeviceRef.AddTransactionTask(hpTask);
        }
        /// <summary>
        /// Same sequence for the current-output group.
        /// </summary>
        private void buttonReadCurOut_Click(object sender, EventArgs e)
        {
            ((Button)sender).Enabled = false;
            for (int i = 0; i < m_CurOut_1_Values.Length; i++)
            {
                m_CurOut_1_Values[i].Enabled = false;
            }
            buttonWrite_CurOut.Enabled = false;
            Invalidate();
            Update();
            HighPriorityTask hpTask = new HPTask_ReadListOfVariables(m_slaveDeviceRef, null, null, m_slaveDeviceRef.m_CurrentOut_Settings, TransactionBeginEventInvoke, TransactionDoneEventInvoke, m_CurOut_1_Values);
            m_slaveDeviceRef.AddTransactionTask(hpTask);
        }

        /// <summary>
        /// Collects every editable box of the group into variable/value pairs, and only if all of
        /// them parse does it ask for a password and confirmation and then queue the write.
        /// </summary>
        private void buttonWriteFreqOut1_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            float value;
            int badValuesCount = 0;
            List<KeyValuePair<ASlaveVariable, object>> pairs = new List<KeyValuePair<ASlaveVariable, object>>();
            for (int i = 0; i < m_FreqOut_1_Values.Length; i++)
            {
                if (!m_FreqOut_1_Values[i].ReadOnly)
                {
                    // A comma becomes a dot before an invariant-culture parse, so "12,5" is read
                    // as 12.5. A grouped value such as "1,000.5" becomes "1.000.5" and fails.
                    if (float.TryParse(m_FreqOut_1_Values[i].Text.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                    {
                        // Index i ties the box to VariablesList[i], so this depends on the order
                        // set up in Load.
                        pairs.Add(new KeyValuePair<ASlaveVariable, object>(m_slaveDeviceRef.m_FreqOut1_Settings.VariablesList[i], value));
                    }
                    else
                    {
                        // The orange mark is not cleared here or by a successful write; only a
                        // successful read resets the colour.
                        m_FreqOut_1_Values[i].BackColor = Color.Orange;
                        badValuesCount++;
                    }
                }
            }

            // If every box is read-only, the list of pairs is empty and the write still goes
            // ahead.
            if (badValuesCount == 0)
            {
                ASlaveVariable pasVar = m_slaveDeviceRef.m_FreqOut1_Settings.PasswordVariableForWriteGroup;
                string pasValue = null;

                // A group with a password variable opens the password dialog. Cancelling leaves
                // pasValue null, so the confirmation box is shown and a confirmed write goes out
                // with a null password.
                if (pasVar != null)
                {
                    FormEnterPassword fep = new FormEnterPassword(pasVar, null);
                    if (fep.ShowDialog() == DialogResult.OK)
                        pasValue = fep.M_RetPassword;
                    fep.Dispose();
                }

                // A password entered and confirmed with OK skips the confirmation box. Otherwise
                // the box is shown with No as the default button.
                if (pasValue != null || MessageBox.Show("Данные готовы для записи. Записать?", "Требуется подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Both buttons stay disabled until the done handler re-enables them for this
                    // group.
                    button.Enabled = false;
                    buttonReadFreq_1.Enabled = false;
                    HighPriorityTask hpTask = new HPTask_WriteVariablesList(m_slaveDeviceRef, pasVar, pasValue, pairs, TransactionBeginEventInvoke, TransactionDoneEventInvoke, m_FreqOut_1_Values);
                    m_slaveDeviceRef.AddTransactionTask(hpTask);
                }
            }
            else
            {
                MessageBox.Show(@"Не все значения являются корректными");
            }
        }
        /// <summary>
        /// Same validation, password and confirmation flow as the first frequency output, for the
        /// second group.
        /// </summary>
        private void buttonWriteFreqOut2_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            float value;
            int badValuesCount = 0;
            List<KeyValuePair<ASlaveVariable, object>> pairs = new List<KeyValuePair<ASlaveVariable, object>>();
            for (int i = 0; i < m_FreqOut_2_Values.Length; i++)
            {
                if (!m_FreqOut_2_Values[i].ReadOnly)
                {
                    if (float.TryParse(m_FreqOut_2_Values[i].Text.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                    {
                        pairs.Add(new KeyValuePair<ASlaveVariable, object>(m_slaveDeviceRef.m_FreqOut2_Settings.VariablesList[i], value));
                    }
                    else
                    {
                        m_FreqOut_2_Values[i].BackColor = Color.Orange;
                        badValuesCount++;
                    }
                }
            }
            if (badValuesCount == 0)
            {
                ASlaveVariable pasVar = m_slaveDeviceRef.m_FreqOut2_Settings.PasswordVariableForWriteGroup;
                string pasValue = null;

                if (pasVar != null)
                {
                    FormEnterPassword fep = new FormEnterPassword(pasVar, null);
                    if (fep.ShowDialog() == DialogResult.OK)
                        pasValue = fep.M_RetPassword;
                    fep.Dispose();
                }

                // As for the first output, an entered password skips the confirmation box.
                if (pasValue != null || MessageBox.Show("Данные готовы для записи. Записать?", "Требуется подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    button.Enabled = false;
                    buttonReadFreq_2.Enabled = false;
                    HighPriorityTask hpTask = new HPTask_WriteVariablesList(m_slaveDeviceRef, pasVar, pasValue, pairs, TransactionBeginEventInvoke, TransactionDoneEventInvoke, m_FreqOut_2_Values);
                    m_slaveDeviceRef.AddTransactionTask(hpTask);
                }
            }
            else
            {
                MessageBox.Show(@"Не все значения являются корректными");
            }
        }
        /// <summary>
        /// Same validation and password steps, for the current-output group.
        /// </summary>
        private void buttonWriteCurOut_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            float value;
            int badValuesCount = 0;
            List<KeyValuePair<ASlaveVariable, object>> pairs = new List<KeyValuePair<ASlaveVariable, object>>();
            for (int i = 0; i < m_CurOut_1_Values.Length; i++)
            {
                if (!m_CurOut_1_Values[i].ReadOnly)
                {
                    if (float.TryParse(m_CurOut_1_Values[i].Text.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
                    {
                        pairs.Add(new KeyValuePair<ASlaveVariable, object>(m_slaveDeviceRef.m_CurrentOut_Settings.VariablesList[i], value));
                    }
                    else
                    {
                        m_CurOut_1_Values[i].BackColor = Color.Orange;
                        badValuesCount++;
                    }
                }
            }
            if (badValuesCount == 0)
            {
                ASlaveVariable pasVar = m_slaveDeviceRef.m_CurrentOut_Settings.PasswordVariableForWriteGroup;
                string pasValue = null;

                if (pasVar != null)
                {
                    FormEnterPassword fep = new FormEnterPassword(pasVar, null);
                    if (fep.ShowDialog() == DialogResult.OK)
                        pasValue = fep.M_RetPassword;
                    fep.Dispose();
                }

                // Unlike the frequency outputs, this group always shows the confirmation box, even
                // after a password has been entered.
                if (MessageBox.Show("Данные готовы для записи. Записать?", "Требуется подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    button.Enabled = false;
                    buttonRead_CurOut.Enabled = false;
                    HighPriorityTask hpTask = new HPTask_WriteVariablesList(m_slaveDeviceRef, pasVar, pasValue, pairs, TransactionBeginEventInvoke, TransactionDoneEventInvoke, m_CurOut_1_Values);
                    m_slaveDeviceRef.AddTransactionTask(hpTask);
                }
            }
            else
            {
                MessageBox.Show(@"Не все значения являются корректными");
            }
        }
        #endregion

        /// <summary>
        /// Stopping the timer first makes the tick run once.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            ((Timer)sender).Stop();
            if (!m_ToolIsAvailable)
            {
                MessageBox.Show(@"Настройка барометрического давления недоступна");
                return;
            }
            // Sender is the matching read button, because each click handler disables its sender.
            buttonReadFreqOut1_Click(buttonReadFreq_1, EventArgs.Empty);
            buttonReadFreqOut2_Click(buttonReadFreq_2, EventArgs.Empty);
            // The current-output group is read only when it exists.
            if (m_slaveDeviceRef.m_CurrentOut_Settings != null) buttonReadCurOut_Click(buttonRead_CurOut, EventArgs.Empty);
        }
    }
}
