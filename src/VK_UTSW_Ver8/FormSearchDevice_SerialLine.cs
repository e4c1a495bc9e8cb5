/*
 * Scans a serial line for devices by trying every configured device type at every address in the
 * chosen range, one probe at a time. The start button sets the cursor (address, type index) and
 * starts the scheduler if it is not already running. ProbeNext builds a device for the cursor and
 * hands it to the scheduler. When the scheduler reports the device added, a device report is
 * requested, and the report's completion handler records a reply, removes the device and advances
 * the cursor through StepNext. Scheduler callbacks are marshalled to the UI thread with
 * BeginInvoke before they touch the cursor or the controls, and closing the form disables them and
 * stops the scheduler.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Поиск приборов на последовательной линии: по каждому адресу из диапазона и каждому типу
    /// прибора запрашивается отчёт прибора; ответившие приборы показываются в списке и могут быть
    /// добавлены в список подключений.
    /// </summary>
    internal partial class FormSearchDevice_SerialLine : Form
    {
        private readonly SlaveDeviceConnectionInfo m_LineConnInfo;
        /// <summary>
        /// Device types keyed by name. The key becomes the device name, and m_CurTypeIndex indexes
        /// both Keys and Values, so types are tried in sorted key order.
        /// </summary>
        private readonly SortedList<string, Type> m_TypesToDetect;
        private readonly TelteNexSoftSettings m_SettingsRef;
        private UniversalMasterDevice m_Sheduler;
        /// <summary>
        /// Volatile because scheduler callbacks read it before marshalling. FormClosing clears it
        /// so that nothing more is queued into the closing form.
        /// </summary>
        private volatile bool mv_InvokeEnabled = true;
        /// <summary>
        /// Search cursor: the address and type index being probed, and the device built for them.
        /// ReportDone_Impl labels a reply from this cursor, so the code relies on only one probe
        /// being in flight at a time.
        /// </summary>
        private bool m_Searching;
        private int m_CurAddress;
        private int m_CurTypeIndex;
        private SlaveDevice_v3 m_CurDevice;

        internal FormSearchDevice_SerialLine(SlaveDeviceConnectionInfo _lineConnInfo, SortedList<string, Type> _typesToDetect, TelteNexSoftSettings _settings)
        {
            InitializeComponent();
            m_LineConnInfo = _lineConnInfo;
            m_TypesToDetect = _typesToDetect;
            m_SettingsRef = _settings;
        }

        private void button_StartStop_Click(object sender, EventArgs e)
        {
            if (m_Searching)
            {
                // Stopping only clears the flag. A probe already in flight still completes, and
                // the loop ends at its next ProbeNext.
                m_Searching = false;
                button_StartStop.Text = "Начать поиск";
                return;
            }
            // With no types, ProbeNext would have nothing to index, so the search does not start.
            if (m_TypesToDetect == null || m_TypesToDetect.Count == 0) return;
            listView_Found.Items.Clear();
            m_CurAddress = (int)numericUpDown_AddrFrom.Value;
            m_CurTypeIndex = 0;
            progressBar1.Minimum = m_CurAddress;
            // Math.Max keeps Maximum at least Minimum when the range is reversed. For example,
            // from 5 to 3 gives bounds 5..5, and ProbeNext ends at once with 0 found because 5 >
            // 3.
            progressBar1.Maximum = Math.Max(m_CurAddress, (int)numericUpDown_AddrTo.Value);
            progressBar1.Value = m_CurAddress;
            // The scheduler is created and started once and is reused by later searches. It is
            // stopped and disposed only in FormClosing.
            if (m_Sheduler == null)
            {
                m_Sheduler = new UniversalMasterDevice();
                m_Sheduler.StartSheduler(m_LineConnInfo.LinkChannelSettings, m_SettingsRef.ModemConnectionInfo);
            }
            m_Searching = true;
            button_StartStop.Text = "Остановить";
            ProbeNext();
        }

        /// <summary>
        /// Очередной запрос: прибор текущего типа с текущим адресом добавляется в планировщик,
        /// после добавления запрашивается его отчёт.
        /// </summary>
        private void ProbeNext()
        {
            // The upper bound is reread from the control on every step, so editing it during a
            // search changes where the search stops.
            if (!m_Searching || m_CurAddress > (int)numericUpDown_AddrTo.Value)
            {
                m_Searching = false;
                button_StartStop.Text = "Начать поиск";
                label_State.Text = "Поиск завершён, найдено: " + listView_Found.Items.Count;
                return;
            }
            string devName = m_TypesToDetect.Keys[m_CurTypeIndex];
            label_State.Text = "Адрес " + m_CurAddress + ": " + devName;
            progressBar1.Value = m_CurAddress;
            SlaveDeviceConnectionInfo ci = MakeConnectionInfo(devName, (ushort)m_CurAddress);
            // A type that cannot be created, or that rejects the connection info, is skipped
            // without any exchange on the line.
            m_CurDevice = SlaveDevice_v3.S_CreateSlaveDeviceByType(m_TypesToDetect.Values[m_CurTypeIndex]);
            if (m_CurDevice == null || !m_CurDevice.LoadConnectionInfo(ci, FormMain.m_swApplicable))
            {
                m_CurDevice = null;
                StepNext();
                return;
            }
            // Asynchronous: the scan continues in SlaveAdded_Invoke when the scheduler reports the
            // device as added.
            m_Sheduler.AddSlaveDevice_Begin(m_CurDevice, SlaveAdded_Invoke);
        }

        private void StepNext()
        {
            // Types change fastest. With 3 types at address 5, indices 0, 1 and 2 are tried, then
            // the index wraps to 0 and the address becomes 6.
            if (++m_CurTypeIndex >= m_TypesToDetect.Count)
            {
                m_CurTypeIndex = 0;
                m_CurAddress++;
            }
            ProbeNext();
        }

        /// <summary>
        /// Copies the line's protocol, description, channel settings and connection string, so
        /// every probe and every found entry uses the same line as _lineConnInfo and differs only
        /// in name and address.
        /// </summary>
        private SlaveDeviceConnectionInfo MakeConnectionInfo(string _devName, ushort _address)
        {
            SlaveDeviceConnectionInfo ci = new SlaveDeviceConnectionInfo();
            ci.DeviceName = _devName;
            ci.DeviceAddress = _address;
            ci.Protocol = m_LineConnInfo.Protocol;
            ci.Description = m_LineConnInfo.Description;
            ci.LinkChannelSettings = m_LineConnInfo.LinkChannelSettings;
            ci.ConnectionStr = m_LineConnInfo.ConnectionStr;
            return ci;
        }

        private void SlaveAdded_Invoke(object sender, SlaveDevice_v3 slaveRef, bool toRemove)
        {
            // Removal notifications are ignored, and once closing has begun nothing more is
            // marshalled.
            if (toRemove || !mv_InvokeEnabled || Disposing || IsDisposed) return;
            // BeginInvoke can throw while the form is closing; the exception is swallowed so that
            // it does not reach the scheduler callback.
            try
            {
                // On the UI thread: if the device offers no report task, it is removed and the
                // scan moves on. Otherwise the device is passed as the third argument, and
                // ReportDone_Impl finds it again through report.Tag.
                BeginInvoke(new MethodInvoker(delegate
                {
                    HPTask_DeviceReport report = slaveRef.GetDeviceReportTask(null, ReportDone_Invoke, slaveRef);
                    if (report == null)
                    {
                        m_Sheduler.RemoveSlaveDevice_Begin(slaveRef);
                        StepNext();
                    }
                    else
                    {
                        report.Start();
                    }
                }));
            }
            catch { }
        }

        private void ReportDone_Invoke(object sender, TransactionCompletedEventArgs args)
        {
            if (!mv_InvokeEnabled || Disposing || IsDisposed) return;
            try
            {
                // Marshalled the same way as SlaveAdded_Invoke, with its exceptions swallowed
                // likewise.
                BeginInvoke(new TransactionDoneEventDLG(ReportDone_Impl), new object[] { sender, args });
            }
            catch { }
        }

        private void ReportDone_Impl(object sender, TransactionCompletedEventArgs args)
        {
            HPTask_DeviceReport report = args.TrObject as HPTask_DeviceReport;
            SlaveDevice_v3 dev = report == null ? null : report.Tag as SlaveDevice_v3;
            // Without a report or device, nothing is removed and the cursor is not advanced.
            if (dev == null) return;
            if (args.TrResult == TransactionResult.Done)
            {
                // The reply is labelled from the cursor, which still holds the probed address and
                // type because only this handler advances it after a report.
                SlaveDeviceConnectionInfo ci = MakeConnectionInfo(m_TypesToDetect.Keys[m_CurTypeIndex], (ushort)m_CurAddress);
                ci.DeviceSerialNumber = report.DeviceSerialNum;
                ListViewItem lvi = new ListViewItem(new string[] { m_CurAddress.ToString(), ci.DeviceName, report.DeviceSerialNum });
                lvi.Tag = ci;
                // Found devices start checked, so the Add button includes them unless the user
                // unchecks them.
                lvi.Checked = true;
                listView_Found.Items.Add(lvi);
            }
            m_Sheduler.RemoveSlaveDevice_Begin(dev);
            // Прибор ответил: другие типы по этому адресу не опрашиваются.
            if (args.TrResult == TransactionResult.Done)
            {
                // Jumping to the last type makes StepNext wrap to type 0 at the next address. For
                // example, with 4 types and a reply at index 1, the index is set to 3 and StepNext
                // moves to address + 1 with index 0.
                m_CurTypeIndex = m_TypesToDetect.Count - 1;
            }
            StepNext();
        }

        /// <summary>
        /// Отмеченные найденные приборы добавляются в список подключений программы.
        /// </summary>
        private void button_AddToConnections_Click(object sender, EventArgs e)
        {
            // The settings list is created on first use, and checked entries are then appended to
            // it.
            if (m_SettingsRef.LastUfgDeviceConnectionsInfo2 == null)
            {
                m_SettingsRef.LastUfgDeviceConnectionsInfo2 = new List<SlaveDeviceConnectionInfo>();
            }
            foreach (ListViewItem lvi in listView_Found.CheckedItems)
            {
                m_SettingsRef.LastUfgDeviceConnectionsInfo2.Add((SlaveDeviceConnectionInfo)lvi.Tag);
            }
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
        }

        private void FormSearchDevice_SerialLine_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Both flags are cleared first so that callbacks stop marshalling and any pending
            // ProbeNext ends the loop.
            mv_InvokeEnabled = false;
            m_Searching = false;
            if (m_Sheduler != null)
            {
                m_Sheduler.BeginStopSheduler(false);
                // Waits up to 50 × 100 ms = 5 s for the scheduler to stop, then disposes it either
                // way.
                for (int i = 0; i < 50 && !m_Sheduler.CheckStopped(); i++)
                {
                    Thread.Sleep(100);
                }
                m_Sheduler.Dispose();
                m_Sheduler = null;
            }
        }
    }
}
