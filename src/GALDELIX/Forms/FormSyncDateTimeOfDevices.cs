/*
 * Reads and sets the clocks of connected devices that have both a date/time read variable and a
 * write variable. Each such device gets a list row whose Tag is the device, and the row is passed
 * as the tag of every read or write task started for it. Completions go through
 * TransactionDone_Invoke, which posts them to the UI thread, where TransactionDone_Impl finds the
 * row from the task and updates its date and state columns. Reading runs on load and on the Read
 * button; syncing writes the computer's current time and then reads the device back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.Dialogs;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Синхронизация часов подключенных приборов с часами компьютера.
    /// </summary>
    internal partial class FormSyncDateTimeOfDevices : Form
    {
        private readonly List<SlaveDevice_v3> m_Devices = new List<SlaveDevice_v3>();
        /// <summary>
        /// Volatile because it is cleared on the UI thread when the form closes and read by
        /// completion callbacks, which then stop posting to the form.
        /// </summary>
        private volatile bool mv_InvokeEnabled = true;

        internal FormSyncDateTimeOfDevices(List<SlaveDevice_v3> _connectedDevicesRefs)
        {
            InitializeComponent();
            // Только приборы, у которых есть и запись, и чтение даты/времени.
            if (_connectedDevicesRefs != null)
            {
                foreach (SlaveDevice_v3 dev in _connectedDevicesRefs)
                {
                    if (dev.m_DeviceDateTime_Write != null && dev.m_DeviceDateTime_Read != null)
                    {
                        m_Devices.Add(dev);
                        // The columns are name, device date/time (index 1) and state (index 2);
                        // TransactionDone_Impl fills the last two later.
                        ListViewItem lvi = new ListViewItem(new string[] { dev.DeviceName, String.Empty, String.Empty });
                        lvi.Tag = dev;
                        listView_Devices.Items.Add(lvi);
                    }
                }
            }
        }

        private void FormSyncDateTimeOfDevices_Load(object sender, EventArgs e)
        {
            ReadDateTime();
        }

        private void FormSyncDateTimeOfDevices_FormClosing(object sender, FormClosingEventArgs e)
        {
            mv_InvokeEnabled = false;
        }

        private void button_Read_Click(object sender, EventArgs e)
        {
            ReadDateTime();
        }

        private void button_Sync_Click(object sender, EventArgs e)
        {
            string password = null;
            // The user is asked for a password at most once. The first device whose write variable
            // has a password variable opens the dialog, and that one password is sent to every
            // device. Cancel aborts the whole sync, and if no device needs a password, null is
            // sent.
            foreach (SlaveDevice_v3 dev in m_Devices)
            {
                if (dev.m_DeviceDateTime_Write.PasswordVariableForWriteGroup != null)
                {
                    FormEnterPassword fep = new FormEnterPassword(20, null);
                    if (fep.ShowDialog() != DialogResult.OK)
                    {
                        fep.Dispose();
                        return;
                    }
                    password = fep.M_RetPassword;
                    fep.Dispose();
                    break;
                }
            }
            SyncDateTime(password);
        }

        /// <summary>
        /// Запись времени компьютера в каждый прибор, затем чтение времени прибора.
        /// </summary>
        internal void SyncDateTime(string _password)
        {
            foreach (ListViewItem lvi in listView_Devices.Items)
            {
                SlaveDevice_v3 dev = (SlaveDevice_v3)lvi.Tag;
                lvi.SubItems[2].Text = "Запись...";
                // DateTime.Now is taken for each row when its write task is built. The read task
                // started right after it is not made to wait for the write here.
                HPTask_WriteSingleVariable trWrite = new HPTask_WriteSingleVariable(dev,
                    dev.m_DeviceDateTime_Write, DateTime.Now, _password, null, TransactionDone_Invoke, lvi);
                trWrite.Start();
                new HPTask_ReadSingleVariable(dev, dev.m_DeviceDateTime_Read, null, TransactionDone_Invoke, lvi).Start();
            }
        }

        private void ReadDateTime()
        {
            foreach (ListViewItem lvi in listView_Devices.Items)
            {
                SlaveDevice_v3 dev = (SlaveDevice_v3)lvi.Tag;
                lvi.SubItems[2].Text = "Чтение...";
                new HPTask_ReadSingleVariable(dev, dev.m_DeviceDateTime_Read, null, TransactionDone_Invoke, lvi).Start();
            }
        }

        #region ОБРАБОТКА ТРАНЗАКЦИЙ

        private void TransactionDone_Invoke(object sender, TransactionCompletedEventArgs args)
        {
            // Posting to a closing or disposed form would fail. The empty catch covers the form
            // being disposed between this check and BeginInvoke.
            if (!mv_InvokeEnabled || Disposing || IsDisposed) return;
            try
            {
                BeginInvoke(new TransactionDoneEventDLG(TransactionDone_Impl), new object[] { sender, args });
            }
            catch { }
        }

        private void TransactionDone_Impl(object sender, TransactionCompletedEventArgs args)
        {
            HighPriorityTask task = args.TrObject as HighPriorityTask;
            ListViewItem lvi = task == null ? null : task.Tag as ListViewItem;
            // Rows that have been removed from the list view have a null ListView and are ignored.
            if (lvi == null || lvi.ListView == null) return;
            SlaveDevice_v3 dev = (SlaveDevice_v3)lvi.Tag;
            if (task is HPTask_WriteSingleVariable)
            {
                lvi.SubItems[2].Text = (args.TrResult == TransactionResult.Done) ? "Время записано" : "Ошибка записи: " + args.TrResult_Txt;
            }
            else if (args.TrResult == TransactionResult.Done)
            {
                lvi.SubItems[1].Text = dev.m_DeviceDateTime_Read.VariableValue.ToString("dd.MM.yyyy HH:mm:ss");
                // Only a pending read status is replaced, so after a sync the write outcome stays
                // in the state column while the date column is updated.
                if (lvi.SubItems[2].Text == "Чтение...")
                {
                    lvi.SubItems[2].Text = "Прочитано";
                }
            }
            else
            {
                lvi.SubItems[2].Text = "Ошибка чтения: " + args.TrResult_Txt;
            }
        }

        #endregion
    }
}
