/*
 * Reads and writes the device's barometric pressure variable through queued transactions. Load
 * reads it once at open. Write parses the text box, asks for the group's write password when there
 * is one, and queues a write task. Both paths disable the buttons until the shared completion
 * callback re-enables them on the UI thread. That callback tells a write from a read by comparing
 * the finished transaction with the stored write task.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using GALDELIX.Dialogs;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Барометрическое давление": чтение и запись барометрического давления
    /// прибора (Var_Pbar) для приборов без измерительного модуля.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Барометрическое давление", "Ввод барометрического давления", null, true)]
    internal partial class Device_BP20_EditForm_Pbar_NoISP : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly Device_BP20Uni m_slaveDeviceRef;
        /// <summary>
        /// Last queued write task; the completion handler compares the finished transaction object
        /// with it to tell a write result from a read result.
        /// </summary>
        private HighPriorityTask m_WriteTask;

        public Device_BP20_EditForm_Pbar_NoISP()
        {
            InitializeComponent();
        }

        public Device_BP20_EditForm_Pbar_NoISP(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            // Stays null when the given device is not a Device_BP20Uni; Load then disables both
            // buttons, so no click handler reaches the null reference.
            m_slaveDeviceRef = slaveDeviceRef as Device_BP20Uni;
        }

        private void Device_BP20_EditForm_Pbar_NoISP_Load(object sender, EventArgs e)
        {
            if (m_slaveDeviceRef == null || m_slaveDeviceRef.Var_Pbar == null)
            {
                label_Result.Text = "Настройка барометрического давления недоступна";
                buttonRead.Enabled = false;
                buttonWrite.Enabled = false;
                return;
            }
            label_Pbar.Text = m_slaveDeviceRef.Var_Pbar.Name + ", " + m_slaveDeviceRef.Var_Pbar.MeasUnitStr;
            // Fills the text box at once by running the same path as the Read button.
            buttonRead_Click(buttonRead, EventArgs.Empty);
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            buttonRead.Enabled = false;
            buttonWrite.Enabled = false;
            m_slaveDeviceRef.AddTransactionTask(new HPTask_ReadListOfVariables(m_slaveDeviceRef, new List<ASlaveVariable> { m_slaveDeviceRef.Var_Pbar }, null, TransactionDoneEventInvoke, null));
        }

        private void buttonWrite_Click(object sender, EventArgs e)
        {
            float value;
            // Commas become dots and parsing uses the invariant culture, so both "745,5" and
            // "745.5" give 745.5.
            if (!float.TryParse(textBox_Pbar.Text.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out value))
            {
                label_Result.Text = "Значение не является числом";
                return;
            }
            // The password variable comes from the variable's owner group; with no group, or no
            // password variable in it, the write is queued without a password.
            ASlaveVariable pasVar = m_slaveDeviceRef.Var_Pbar.OwnerGroup != null ? m_slaveDeviceRef.Var_Pbar.OwnerGroup.PasswordVariableForWriteGroup : null;
            string pasValue = null;
            if (pasVar != null)
            {
                using (FormEnterPassword fep = new FormEnterPassword(pasVar, null))
                {
                    // Cancelling the password dialog returns before the buttons are disabled, so
                    // nothing is queued and the form stays usable.
                    if (fep.ShowDialog(this) != DialogResult.OK)
                        return;
                    pasValue = fep.M_RetPassword;
                }
            }
            buttonRead.Enabled = false;
            buttonWrite.Enabled = false;
            List<KeyValuePair<ASlaveVariable, object>> pairs = new List<KeyValuePair<ASlaveVariable, object>>();
            pairs.Add(new KeyValuePair<ASlaveVariable, object>(m_slaveDeviceRef.Var_Pbar, value));
            m_WriteTask = new HPTask_WriteVariablesList(m_slaveDeviceRef, pasVar, pasValue, pairs, null, TransactionDoneEventInvoke, null);
            m_slaveDeviceRef.AddTransactionTask(m_WriteTask);
        }

        private void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            if (IsDisposed || !IsHandleCreated) return;
            // The handler is posted to the form's thread with BeginInvoke, which needs a live
            // handle; once the form is disposed the result is dropped.
            BeginInvoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
        }

        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            buttonRead.Enabled = true;
            buttonWrite.Enabled = true;
            // Every finished transaction re-enables both buttons. A failure shows the error text
            // and a write shows a confirmation. Anything else is taken as the read and copies the
            // formatted value into the text box.
            if (args.TrResult != TransactionResult.Done)
                label_Result.Text = "Ошибка: " + args.TrResult_Txt;
            else if (args.TrObject == m_WriteTask)
                label_Result.Text = "Значение записано";
            else
            {
                textBox_Pbar.Text = m_slaveDeviceRef.Var_Pbar.GetFormattedValue();
                label_Result.Text = "Значение прочитано";
            }
        }
    }
}
