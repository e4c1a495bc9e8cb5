/*
 * Runs the main window's startup and shutdown, shows modem signal status, and keeps the
 * oscillogram tab in step with connected devices. FormMain_Load creates the packet scheduler, the
 * AT modem worker and, where the machine allows it, the BLE worker, and hooks their events. It
 * restores the window layout and then connects either from command-line autorun parameters or from
 * the last saved connection. FormMain_FormClosing closes child windows and stops the workers;
 * while the scheduler still needs stopping it cancels the close and starts backgroundWorker1,
 * whose completion handler resets the device UI and calls Close again. The oscillogram handlers
 * keep a device list in tabPageOscilogramms.Tag whose indexes match comboBox_OscilSlaveDevices
 * items, and they keep the selected device's IGetOscillogramm in that combo box's Tag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

using GALDELIX.DataIO;
using GALDELIX.Forms;
using System.Drawing;
using System.Threading;
using AsyncATModem;
using GALDELIX.Communications;

namespace VK_UTSW_Ver8
{

    using System.Xml.Serialization;

    using System.Drawing.Imaging;

    using System.Data;
    using System.Data.SqlClient;

    using System.Windows.Forms.DataVisualization;
    using System.Net.NetworkInformation;

    /// <summary>
    /// Реализует действия главной панели управления.
    /// </summary>
    internal partial class FormMain : Form, GALDELIX.Forms.IRootFormObject
    {
        /// <summary>
        /// FormMain_Load subscribes this to the modem worker's traffic event through
        /// m_DataSendedOrReceivedDlgForInvoke.
        /// </summary>
        void m_ATModem_DataSendedOrReceived_Thr(object sender, DataSendedOrReceivedEventArg e)
        {
        }

        /// <summary>
        /// Modem state reports can arrive on a worker thread. The handler re-enters itself on the
        /// UI thread through the stored delegate and returns, so the UI work below always runs with
        /// InvokeRequired false.
        /// </summary>
        void m_ATModem_ModemStateReport_thr(object sender, ModemStateReportEventArg e)
        {
            if (this.InvokeRequired)
            { this.Invoke(m_ModemStateReportDlgForInvoke, sender, e); return; }

            // A null modem reference hides the signal label. An empty manufacturer shows the label
            // but leaves its text and tooltip unchanged. Only a fully identified modem updates the
            // monitor and the signal reading.
            if (e.ATModemRef == null)
            {
                toolStripStatusLabel_ModemSigLevel.Visible = false;
            }
            else if (string.IsNullOrEmpty(e.ATModemRef.Manufacturer))
            {
                toolStripStatusLabel_ModemSigLevel.Visible = true;
            }
            else
            {
                // The monitor window is updated only while it exists and is not being disposed,
                // because touching a disposed form throws ObjectDisposedException.
                if (m_ModemMonitor != null && !m_ModemMonitor.Disposing && !m_ModemMonitor.IsDisposed)
                {
                    m_ModemMonitor.UpdateInfo(e);
                }
                // The last report is stored whether or not a monitor window is open.
                m_ModemMonitorInfoLast = e;

                // A SINAD of zero skips the update, so the label keeps its previous text and
                // tooltip.
                if (e.SINAD != 0)
                {
                    toolStripStatusLabel_ModemSigLevel.ToolTipText =
                        string.Format("BER {0}. Уровень сигнала: {1}", e.BER, e.SINAD);

                    // Integer arithmetic maps SINAD to a percentage equal to 100*(115+SINAD)/115,
                    // truncated. For example, -115 gives 0, -57 gives -5800/-115 = 50, and -60
                    // gives -5500/-115 = 47. Values below -115 or above 0 fall outside 0..100, and
                    // the label is cleared.
                    int sigLvl = -100 * (115 + e.SINAD) / -115;
                    if (sigLvl >= 0 && sigLvl <= 100)
                        toolStripStatusLabel_ModemSigLevel.Text = sigLvl.ToString() + "%";
                    else
                        toolStripStatusLabel_ModemSigLevel.Text = null;
                }
            }
        }

        /// <summary>
        /// FormMain_Load subscribes this to the modem worker's task state event through
        /// m_TaskStateDlgForInvoke.
        /// </summary>
        internal void DLG_TaskStateReport_Thr_Impl(object sender, TaskStateReportEventArg e)
        {

        }

        /// <summary>
        /// Each toolbar button carries its target TabPage in Tag, as set in FormMain_Load. A click
        /// selects that page, and any sender without a TabPage tag is ignored.
        /// </summary>
        void ToolButtons_Click(object sender, EventArgs e)
        {
            ToolStripButton btntmp = sender as ToolStripButton;
            if (btntmp != null && btntmp.Tag is TabPage)
            {
                TabPage tp = (TabPage)btntmp.Tag;
                tabControl1.SelectedTab = tp;
            }
        }

        private void FormMain_Load(object sender, EventArgs e)
        {

            // In the designer no workers or settings exist, so nothing below is run.
            if (this.DesignMode)
                return;

            сменаПароляToolStripMenuItem.Enabled = true;
            // The scheduler and modem worker are created before any event wiring below, because
            // every subscription dereferences them.
            m_PacketSheduler = new UniversalMasterDevice();

            m_ATModemWorker = new ATModemWorker();
            m_GlobalMainFormCache = new GlobalMainFormCache();
            // The BLE worker stays null on machines where it cannot start, and later code checks
            // for null before using it.
            if (WorkWith_WrapplerBTLE.CanStartOnThisMachine())
                m_bt40_NativeAdapter_Worker = new WorkWith_WrapplerBTLE();

            gasMixV2_UserControl1.SetMainForm(this);

            toolStripMenuItem_ViewChanges.Visible = false;
            ToolStripMenuItem_РукОпер.Visible = false;

            // The Rx/Tx label array and its stopwatch are created before the scheduler's traffic
            // event is subscribed.
            m_RxTxLabelsWatcher = Stopwatch.StartNew();
            m_RxTxLabels = new ToolStripStatusLabel[] { toolStripStatusLabel_Rx, toolStripStatusLabel_Tx };

            m_PacketSheduler.DataSendedOrReceived_THR1 += m_MasterDev_DataSendedOrReceived_THR1_Invoke;

            m_PacketSheduler.IOChannelStateChanged_THR1 += m_MasterDev_IOChannelStateChanged_THR1_Invoke;

            m_PacketSheduler.TransactionDone_THR2 += m_MasterDev_TransactionDone_THR2_Invoke;
            m_PacketSheduler.AutoupdateTransactionCompleted += m_PacketSheduler_AutoupdateTransactionCompleted;

            m_PacketSheduler.SlaveDeviceAddedOrRemoved_MTHR += m_PacketSheduler_SlaveDeviceAddedOrRemoved_AutoInvoke;

            // The four handlers are stored in fields, so the same delegate instances serve both
            // for subscribing and for the Invoke calls made inside the handlers.
            m_IOChannelStateDlgForInvoke = m_ATModem_IOChannelStateChanged_Thr;
            m_TaskStateDlgForInvoke = DLG_TaskStateReport_Thr_Impl;
            m_DataSendedOrReceivedDlgForInvoke = m_ATModem_DataSendedOrReceived_Thr;
            m_ModemStateReportDlgForInvoke = m_ATModem_ModemStateReport_thr;

            m_ATModemWorker.DataSendedOrReceived_Thr += m_DataSendedOrReceivedDlgForInvoke;
            m_ATModemWorker.IOChannelStateChanged_Thr += m_IOChannelStateDlgForInvoke;
            m_ATModemWorker.ModemStateReport_Thr += m_ModemStateReportDlgForInvoke;
            m_ATModemWorker.TaskStateChanged_Thr += m_TaskStateDlgForInvoke;

            // Every button in this array gets the same click handler. The tab pages assigned to
            // Tag below decide where each button leads.
            m_toolButtons = new ToolStripButton[]{
                toolStripButton_Params, toolStripButton_GasMix,
                toolStripButton_Archives, toolStripButton_Report, toolStripButton_DataAcc, 
                toolStripButton_Trends,
                };
            for (int t = 0; t < m_toolButtons.Length; t++)
                m_toolButtons[t].Click += ToolButtons_Click;

            toolStripButton_Params.Tag = tabPage_DeviceParams;
            toolStripButton_GasMix.Tag = tabPageGasMix;
            toolStripButton_Archives.Tag = tabPage_Archives;
            toolStripButton_Report.Tag = tabPage_Reports;
            toolStripButton_DataAcc.Tag = tabPageDataAcc;
            toolStripButton_Trends.Tag = tabPage_NewTrends;

            // The left panel starts collapsed. Its final state is applied by calling
            // ToolStripMenuItem_ShowLeftPanel_CheckedChanged at the end of this method.
            splitContainer1.Panel1Collapsed = true;

            // These pages start hidden. The oscillogram page is added back by LoadOscilogramms
            // when a device implementing IGetOscillogramm is loaded.
            tabControl1.TabPages.Remove(tabPageOscilogramms);
            tabControl1.TabPages.Remove(tabPageGasMix);
            tabControl1.TabPages.Remove(tabPage_Archives);

            toolStripMenuItem1.Checked = m_MySettings.AutoUpdateHearedEnabled;
            toolStripMenuItem_ShowLeftPanel.Checked = m_MySettings.ShowLeftPanel;

            // The saved size is used only when both dimensions reach the form's minimum. A default
            // 0x0 size therefore keeps the designer size.
            if (m_MySettings.LastMainFormSize.Height >= this.MinimumSize.Height &&
                m_MySettings.LastMainFormSize.Width >= this.MinimumSize.Width)
                this.Size = m_MySettings.LastMainFormSize;

            // A negative saved coordinate, such as the default or a window left of the primary
            // screen, maximizes the form instead of placing it.
            if (m_MySettings.LastLocation.X >= 0 && m_MySettings.LastLocation.Y >= 0)
                this.Location = m_MySettings.LastLocation;
            else
                this.WindowState = FormWindowState.Maximized;

            // The screen counts as small only when both limits hold. For example, 1024x768
            // qualifies, but 1280x720 does not. Small screens get wider tab headers, 40 instead of
            // 30.
            Rectangle wrkArea = Screen.PrimaryScreen.WorkingArea;
            m_low1024 = wrkArea.Width <= 1024 && wrkArea.Height <= 768 ? true : false;
            this.tabControl1.ItemSize = new System.Drawing.Size(m_low1024 ? 40 : 30, this.tabControl1.ItemSize.Height);

            // On small screens the menu is enlarged for 32-pixel images, and the left panel is
            // forced on, overriding the saved setting.
            if (m_low1024)
            {
                menuStrip1.AutoSize = false;
                menuStrip1.Dock = DockStyle.None;
                menuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
                menuStrip1.Size = new System.Drawing.Size(1041, 40);
                toolStripMenuItem_ShowLeftPanel.Checked = true;

                // When m_HideSystemBorder is set, the form drops its caption and border and fills
                // the primary screen's working area exactly.
                if (m_HideSystemBorder)
                {
                    this.MaximizeBox = false;
                    this.MinimizeBox = false;
                    this.ControlBox = false;
                    this.Text = string.Empty;
                    this.statusStrip1.SizingGrip = false;
                    this.FormBorderStyle = FormBorderStyle.None;
                    Rectangle rc = Screen.PrimaryScreen.WorkingArea;
                    this.Location = new Point(rc.X, rc.Y);
                    this.Size = new Size(rc.Width, rc.Height);
                }
            }

            if (m_autoRunParams != null)
            {
                // Only the upper 32 bits identify the device type. For example, 0x0012003400000056
                // masks to 0x0012003400000000, which is compared with each supported type's major
                // ID masked the same way.
                UInt64 autorun_deviceId = m_autoRunParams.ar_deviceId & 0xFFFFFFFF00000000ul;
                int i;
                for (i = 0; i < S_SupportedSlaveDevices.Count; i++)
                {
                    UInt64 deviceMajorCode = SlaveDevice_v3.GetSlaveDeviceMajorID(S_SupportedSlaveDevices.Keys[i]) & 0xFFFFFFFF00000000ul;

                    if (deviceMajorCode == autorun_deviceId)
                    {
                        // Only the first matching type is used. The break after the try block ends
                        // the search whether or not creation succeeded.
                        ar_SlaveDeviceRef = SlaveDevice_v3.S_CreateSlaveDeviceByType(S_SupportedSlaveDevices.Values[i]);

                        try
                        {
                            if (ar_SlaveDeviceRef != null)
                            {
                                string ar_paramsMapVersion = null;
                                string[] paramsMapVersion_supported;
                                // The parameter map version is chosen by hashing each supported
                                // firmware version string as UTF-8 bytes with S_GetCRC and
                                // comparing the result with ar_paramsMapHash. If nothing matches,
                                // null is passed on as the version.
                                paramsMapVersion_supported = ar_SlaveDeviceRef.GetSupportedFWVersions();

                                if (paramsMapVersion_supported != null)
                                {
                                    for (int k = 0; k < paramsMapVersion_supported.Length; k++)
                                    {
                                        byte[] strASCII = Encoding.UTF8.GetBytes(paramsMapVersion_supported[k]);
                                        uint hash_tmp = SlaveDevice_UniModbus.S_GetCRC(strASCII, 0, strASCII.Length);

                                        if (hash_tmp == m_autoRunParams.ar_paramsMapHash)
                                        {
                                            ar_paramsMapVersion = paramsMapVersion_supported[k];
                                            break;
                                        }
                                    }
                                }

                                ar_SlaveDeviceRef.Address = m_autoRunParams.ar_address;
                                ar_SlaveDeviceRef.SetMapOfParamsVersionToUse(ar_paramsMapVersion, m_swApplicable);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Clearing both autorun references makes the autoconnect branch below
                            // and the closing logic treat the run as a normal session. The form is
                            // then closed after the error is shown.
                            ar_deviceToAutoconnectInfo = null;
                            ar_SlaveDeviceRef = null;
                            MessageBox.Show(ex.Message, "Ошибка запуска по параметрам из командной строки");
                            Close();
                        }

                        break;
                    }
                }
            }

            // The change viewer is enabled only when the application flags include UsingInternal.
            ToolStripMenuItem_ShowIOForm.Enabled = true;
            //работает лишь с внутренними приборами
            toolStripMenuItem_ViewChanges.Enabled =
                (m_swApplicable & SoftwareApplicationEnum.UsingInternal) != 0;

            ApplyMySettings(false);

            UpdateFormName();

            // Autorun mode needs both the connection info and the created device. Manual connect,
            // disconnect and settings are disabled, and the scheduler starts directly on the
            // autorun channel settings.
            if (ar_deviceToAutoconnectInfo != null && ar_SlaveDeviceRef != null)
            {
                CallConnectToIOToolStripMenuItem.Enabled = false;
                Call_DisconnectIOChannelToolStripMenuItem.Enabled = false;
                this.настройкиПрограммыToolStripMenuItem.Enabled = false;

                m_PacketSheduler.AddSlaveDevice_Begin(ar_SlaveDeviceRef, null);
                m_PacketSheduler.StartSheduler(ar_deviceToAutoconnectInfo.LinkChannelSettings,
                    m_MySettings.ModemConnectionInfo);
            }
            else
            {
                // The BLE server first tries loopback port 7401. Only a non-empty result from that
                // attempt makes it try port 7403.
                if (m_bt40_NativeAdapter_Worker != null)
                {
                    IPAddress addr = IPAddress.Loopback;
                    IPEndPoint ep = new IPEndPoint(addr, 7401);
                    IPEndPoint ep2 =  new IPEndPoint(addr, 7403);
                    
                    if (!string.IsNullOrEmpty(m_bt40_NativeAdapter_Worker.StartServer(ep)))
                    {
                        m_bt40_NativeAdapter_Worker.StartServer(ep2);
                    }
                }
                
                if (m_MySettings.ConnectToLastDeviceAfterLoading)
                {
                    // Without saved connection info, the connect dialog handler is called.
                    // Otherwise the last device is recreated by name.
                    if (m_MySettings.LastUfgDeviceConnectionInfo2 == null)
                        Call_FormDeviceConnectDisconnect(CallConnectToIOToolStripMenuItem, EventArgs.Empty);
                    else
                    {
                        SlaveDevice_v3 _slave = SlaveDevice_v3.S_CreateSlaveDeviceByName(S_SupportedSlaveDevices, m_MySettings.LastUfgDeviceConnectionInfo2.DeviceName);
                        if (_slave == null)
                            MessageBox.Show("Устройство '" + m_MySettings.LastUfgDeviceConnectionInfo2.DeviceName + "' не поддерживается",
                                "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        else
                        {
                            // Connection info is loaded into the device even when the channel is
                            // not reconnected automatically.
                            _slave.LoadConnectionInfo(m_MySettings.LastUfgDeviceConnectionInfo2, m_swApplicable);
                            //if we are connecting again, try to connect using the same interface, except ATModem
                            if (m_MySettings.LastUfgDeviceConnectionInfo2.LinkChannelSettings != null &&
                                m_MySettings.LastUfgDeviceConnectionInfo2.LinkChannelSettings.ChannelType != IOChannelType.Serial_ATModem_CSD &&
                                m_MySettings.LastUfgDeviceConnectionInfo2.LinkChannelSettings.ChannelType != IOChannelType.IP_ATModem_CSD)
                            {
                                // Automatic reconnection skips both AT modem CSD channel types, so
                                // those devices are only prepared and not started.
                                m_PacketSheduler.AddSlaveDevice_Begin(_slave, null);
                                m_PacketSheduler.StartSheduler(m_MySettings.LastUfgDeviceConnectionInfo2.LinkChannelSettings,
                                    m_MySettings.ModemConnectionInfo);
                            }
                        }
                    }

                    FormDeviceConnectDisconnect_v2 formConnectTest = new FormDeviceConnectDisconnect_v2(
                        e == null, S_SupportedSlaveDevices,
                        m_PacketSheduler, m_MySettings, m_swApplicable, ar_deviceToAutoconnectInfo
                        , m_bt40_NativeAdapter_Worker
                        );
                }
            }


            // The handler is called directly so that the panel matches the menu check state,
            // including the state forced on for small screens.
            ToolStripMenuItem_ShowLeftPanel_CheckedChanged(this.toolStripMenuItem_ShowLeftPanel, EventArgs.Empty);
            // The password item depends on the database worker. Without one, the settings item is
            // enabled.
            this.парольToolStripMenuItem.Enabled =
                m_DBWorker != null;
            if (m_DBWorker == null) this.настройкиПрограммыToolStripMenuItem.Enabled = true;

            this.chartOscillogramms.MouseWheel += chartOscillogramms_MouseWheel;
            
            // Image index 0 is the plain ruler and index 1 is the green one. The button starts on
            // 0.
            btn_MeasureOnOff.ImageList = new ImageList();
            btn_MeasureOnOff.ImageList.ImageSize = new Size(32, 32);
            btn_MeasureOnOff.ImageList.Images.Add(GALDELIX.Forms.Properties.Resources.ruler_32x32);
            btn_MeasureOnOff.ImageList.Images.Add(GALDELIX.Forms.Properties.Resources.ruler_green_32x32);
            btn_MeasureOnOff.ImageIndex = 0;
        }

        /// <summary>
        /// This can run more than once per shutdown. The first pass may cancel and start
        /// backgroundWorker1, and its completion handler calls Close again with mv_InvokeEnabled
        /// cleared.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DesignMode)
                return;

            bool canContinue = true;
            
            //проверяем, есть ли подключение к внешним устройствам
            if (m_PacketSheduler.M_MasterReady && m_PacketSheduler.M_ChannelReady && e.CloseReason == CloseReason.UserClosing)
            {

                // This check happens only when the user closes the form while the channel is
                // ready. In autorun mode the && short-circuits before the question, so the close
                // is refused without asking.
                canContinue = (ar_deviceToAutoconnectInfo == null && ar_SlaveDeviceRef == null)
                    && MessageBox.Show("Канал связи ещё используется. Действительно закрыть программу?", "Внимание!",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes;
            }

            if (canContinue)
            {
                // mv_FormClosing is set and LocaleChangedDLG is dropped before any child window is
                // closed.
                mv_FormClosing = true;
                if (LocaleChangedDLG != null)
                    LocaleChangedDLG = null;

                // The wait cursor is drawn immediately, because the steps below can block the UI
                // thread for seconds.
                this.Cursor = Cursors.WaitCursor;
                Invalidate();
                Update();

                // Each non-dialog child form still alive is closed and disposed, and the list is
                // emptied so that a later pass has nothing to repeat.
                for (int i = 0; i < m_NotDialogsTuningFormList.Count; i++)
                {
                    if (!m_NotDialogsTuningFormList[i].IsDisposed)
                    {
                        m_NotDialogsTuningFormList[i].Close();
                        m_NotDialogsTuningFormList[i].Dispose();
                    }
                }
                m_NotDialogsTuningFormList.Clear();
                // The field is nulled whether or not the form was still alive, so a later closing
                // pass skips it.
                if (m_TcpGatewayForm != null)
                {
                    if (!m_TcpGatewayForm.Disposing && !m_TcpGatewayForm.IsDisposed)
                    {
                        m_TcpGatewayForm.Close();
                        m_TcpGatewayForm.Dispose();
                    }
                    m_TcpGatewayForm = null;
                }
                if (m_GasCalcForm != null)
                {
                    if (!m_GasCalcForm.Disposing && !m_GasCalcForm.IsDisposed)
                    {
                        m_GasCalcForm.Close();
                        m_GasCalcForm.Dispose();
                    }
                    m_GasCalcForm = null;
                }

                #region обработка прямого модема
                // A running modem is disconnected through its menu handler, and the UI thread then
                // waits one second before the worker is disposed.
                if (m_ATModemWorker.IsWorking)
                {
                    ToolStripMenuItem_ModemConnectDisconnect_Click(ToolStripMenuItem_ModemConnectDisconnect, EventArgs.Empty);
                    Thread.Sleep(1000);
                }
                m_ATModemWorker.Dispose();

                #endregion обработка прямого модема

                #region обработка NativeAdapter-а BT40
                if (m_bt40_NativeAdapter_Worker != null)
                {
                    // On the first pass, with invoking still enabled, the BLE worker is only told
                    // to stop. On the later pass, after RunWorkerCompleted cleared
                    // mv_InvokeEnabled, stopping is polled instead.
                    if (mv_InvokeEnabled)
                        m_bt40_NativeAdapter_Worker.Stop_Begin(true);
                    else
                    {
                        bool isStopped = true;
                        // The do-while sleeps 200 ms before each check. timeout_check runs from 10
                        // to -1, so there are at most 11 checks, about 2.2 seconds.
                        int timeout_check = 10;
                        do
                        {
                            Thread.Sleep(200);
                            isStopped = m_bt40_NativeAdapter_Worker.CheckStopped();
                        } while ((--timeout_check) >= 0 && !isStopped);
                    }
                }
                #endregion обработка NativeAdapter-а BT40

                // While the scheduler needs stopping, this close is cancelled and the stop runs in
                // backgroundWorker1 with no argument. Settings are not saved on this pass.
                if (m_PacketSheduler.NeedStopAndDispose)
                {
                    if (this.backgroundWorker1.IsBusy)
                        MessageBox.Show("Выполняется подготовка к закрытию программы");
                    else
                        this.backgroundWorker1.RunWorkerAsync();

                    // The cancel is set even when the worker is already busy, so repeated close
                    // requests only show the message.
                    e.Cancel = true;

                    return;
                }

                // Invoking is switched off before the settings are read, so later cross-thread
                // reports no longer marshal to this form.
                mv_InvokeEnabled = false;

                // Settings are saved only outside autorun mode, so a command-line run never
                // overwrites the user's saved layout or intervals.
                if (ar_deviceToAutoconnectInfo == null && ar_SlaveDeviceRef == null)
                {
                    m_MySettings.FormSettings_ViewDataArch =
                       this.userControl_ViewDataArch1.GetUserControlSettings();

                    m_MySettings.AutoUpdateHearedEnabled = toolStripMenuItem1.Checked;
                    m_MySettings.LastMainFormSize = this.Size;
                    m_MySettings.LastLocation = this.Location;
                    m_MySettings.ShowLeftPanel = this.toolStripMenuItem_ShowLeftPanel.Checked;
                    // The interval defaults to 10 seconds. Otherwise it is the number before the
                    // first space in the selected item, so "30 s" gives 30000. A missing leading
                    // number, a space at the start, or a value of zero or less keeps the default.
                    int updateAutomatically_MS = 10000;

                    if (toolStripComboBox1.SelectedIndex >= 0)
                    {
                        string strIntervalIndex = toolStripComboBox1.SelectedItem.ToString();
                        int spidx = strIntervalIndex.IndexOf(' ');
                        int valtmp;

                        if (spidx > 0 && int.TryParse(strIntervalIndex.Substring(0, spidx), out valtmp) && valtmp > 0)
                            updateAutomatically_MS = valtmp * 1000;
                    }

                    m_MySettings.AutoUpdateHeared_MS = updateAutomatically_MS;
                }
            }
            else
            {
                // The user declined, or autorun mode refused the close, so the form stays open.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// A null Argument means the closing path. The TCP server is stopped, and only the
        /// scheduler itself is awaited. A non-null Argument leaves the TCP server to the
        /// scheduler's stop flag and waits for both to stop.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker bw = (BackgroundWorker)sender;
            bw.ReportProgress(0, "Отключение от канала связи...");

            //останавливаем сервер TCP
            if (e.Argument == null)
                m_PacketSheduler.BeginStop_TcpServer();

            {
                // Slave devices get at most 20 checks, 333 ms apart, which is about 6.7 seconds.
                // The -1 progress hides the bar, and the steps then report 5, 10 and so on up to
                // 100 percent.
                int timeout_check = 20;

                if (m_PacketSheduler.M_SlaveDeviceQuantity > 0)
                {
                    bw.ReportProgress(-1, "Выгрузка объектов ведомых устройств...");
                    m_PacketSheduler.RemoveAllSlaveDevices_Begin();

                    // The loop stops early once every slave is removed or cancellation is
                    // requested.
                    for (int i = 0; i < timeout_check && !bw.CancellationPending; i++)
                    {
                        if (m_PacketSheduler.M_SlaveDeviceQuantity == 0)
                            break;

                        bw.ReportProgress((i + 1) * 100 / timeout_check, "Осталось ведомых: " + m_PacketSheduler.M_SlaveDeviceQuantity.ToString());
                        Thread.Sleep(333);
                    }
                }
            }

            // The stop flag is true only for non-closing runs.
            m_PacketSheduler.BeginStopSheduler(e.Argument != null);

            {
                // The scheduler gets at most 200 checks, 333 ms apart, which is about 66.6
                // seconds. Progress runs (i+1)*100/200, so the first check reports 0 and the last
                // reports 100.
                int timeout_check = 200;
                for (int i = 0; i < timeout_check && !bw.CancellationPending; i++)
                {
                    if (m_PacketSheduler.CheckStopped() &&
                        (e.Argument == null ||
                         m_PacketSheduler.CheckStopped_TcpServer()))
                        break;

                    bw.ReportProgress((i + 1) * 100 / timeout_check);
                    Thread.Sleep(333);
                }
            }

            // The pauses let the status text stay visible. The closing path adds one more second
            // with its own message.
            bw.ReportProgress(0, "Канал связи отключен");
            Thread.Sleep(333);
            if (e.Argument == null)
            {
                bw.ReportProgress(0, "Подготовка к закрытию экранной формы...");
                Thread.Sleep(1000);
            }
            // Passing the argument through as Result tells the completion handler which path ran.
            e.Result = e.Argument;
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread. A string state updates the status label,
        /// a percentage in 0..100 shows and sets the bar, and any other value, such as -1, hides
        /// it.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string UserState_str = e.UserState as string;
            if (UserState_str != null)
                UpdateToolStripStatusLabel(UserState_str, false);

            if (e.ProgressPercentage >= 0 && e.ProgressPercentage <= 100)
            {
                if (!toolStripProgressBar1.Visible)
                    toolStripProgressBar1.Visible = true;
                toolStripProgressBar1.Value = e.ProgressPercentage;
            }
            else
            {
                if (toolStripProgressBar1.Visible)
                    toolStripProgressBar1.Visible = false;
            }
        }

        /// <summary>
        /// After any stop, the device-related UI is reset: connect is re-enabled, the left panel is
        /// collapsed, the primary device's properties are removed, and the trend and
        /// accumulated-data views are emptied.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CallConnectToIOToolStripMenuItem.Enabled = true;

            splitContainer1.Panel1Collapsed = true;
            if (m_PrimarySlaveDevice != null)
            {
                RemoveSlaveDeviceProperties(m_PrimarySlaveDevice);
            }

            userControl_Trends_New1.LoadSlaveDeviceParams(null);
            userControl_AccData1.LoadSlaveDeviceParams(null);

            // Every tools menu item after toolStripSeparator6 is removed. RemoveAt keeps the same
            // index because the items shift, so a separator at 3 in a menu of 7 removes 3 items. A
            // missing separator, or one at index 0, removes nothing.
            int idx_begin = инструментыToolStripMenuItem.HasDropDownItems ?
                инструментыToolStripMenuItem.DropDownItems.IndexOf(toolStripSeparator6) : -1;
            int idx_last = idx_begin + 1;
            while (idx_begin > 0 && idx_last < инструментыToolStripMenuItem.DropDownItems.Count)
                инструментыToolStripMenuItem.DropDownItems.RemoveAt(idx_last);

            // The form closes only without an error, and only for the closing path or in autorun
            // mode. Clearing mv_InvokeEnabled first makes the next FormClosing pass poll the BLE
            // worker.
            if (e.Error == null &&
                (e.Result == null || (ar_deviceToAutoconnectInfo != null && ar_SlaveDeviceRef != null)))
            {
                mv_InvokeEnabled = false;
                this.Close();
            }

        }

        /// <summary>
        /// Loading appends a device to the oscillogram list. Unloading removes it from the list and
        /// from the combo box at the same index, and the tab is hidden once no device is left.
        /// </summary>
        private void LoadOscilogramms(SlaveDevice_v3 _SlaveDeviceRef, bool isLoad)
        {
            if (!isLoad)
            {
                // Any device, not only one implementing IGetOscillogramm, is removed here, but
                // only when its list index also exists in the combo box.
                if (_SlaveDeviceRef != null)
                {
                    List<SlaveDevice_v3> ssdRefList = tabPageOscilogramms.Tag as List<SlaveDevice_v3>;

                    if (ssdRefList != null && ssdRefList.Count > 0)
                    {
                        int idxSSD = ssdRefList.IndexOf(_SlaveDeviceRef);
                        if (idxSSD >= 0 && idxSSD < this.comboBox_OscilSlaveDevices.Items.Count)
                        {
                            ssdRefList.RemoveAt(idxSSD);
                            this.comboBox_OscilSlaveDevices.Items.RemoveAt(idxSSD);
                        }
                    }
                }

                // With no primary device, a null device, or an empty combo box, the tab is hidden
                // and the list in Tag is dropped, so the next load starts a new list.
                if ((m_PrimarySlaveDevice == null || _SlaveDeviceRef == null
                    || this.comboBox_OscilSlaveDevices.Items.Count == 0)
                    )
                {
                    if (tabControl1.TabPages.Contains(tabPageOscilogramms))
                        this.tabControl1.TabPages.Remove(tabPageOscilogramms);
                    this.comboBox_OscilSlaveDevices.Items.Clear();
                    tabPageOscilogramms.Tag = null;
                }
            }

            if (_SlaveDeviceRef != null)
                if (_SlaveDeviceRef is IGetOscillogramm)
            {
                {
                    List<SlaveDevice_v3> ssdRefList = tabPageOscilogramms.Tag as List<SlaveDevice_v3>;

                    if (isLoad)
                    {
                        // The list is created on the first load and stored in Tag. Its indexes
                        // must match comboBox_OscilSlaveDevices items, because the selection
                        // handler indexes it by SelectedIndex.
                        if (ssdRefList == null)
                        {
                            ssdRefList = new List<SlaveDevice_v3>();
                            tabPageOscilogramms.Tag = ssdRefList;
                        }

                        ssdRefList.Add(_SlaveDeviceRef);

                        this.comboBox_OscilSlaveDevices.Items.Add(_SlaveDeviceRef.DeviceName);
                        // The first device added is selected, and the handler is called directly.
                        // That handler returns early unless the oscillogram tab is already the
                        // selected page.
                        if (this.comboBox_OscilSlaveDevices.SelectedIndex < 0)
                        {
                            this.comboBox_OscilSlaveDevices.SelectedIndex = 0;
                            comboBox_OscilSlaveDevices_SelectedIndexChanged(comboBox_OscilSlaveDevices, EventArgs.Empty);
                        }

                        if (!tabControl1.TabPages.Contains(tabPageOscilogramms))
                            tabControl1.TabPages.Add(tabPageOscilogramms);
                    }
                    else
                    {
                        if (ssdRefList != null && ssdRefList.Count > 0)
                        {
                            int idxSSD = ssdRefList.IndexOf(_SlaveDeviceRef);
                            if (idxSSD >= 0)
                            {
                                // An index beyond the combo box count means the two lists no
                                // longer match, so both are cleared.
                                if (idxSSD >= this.comboBox_OscilSlaveDevices.Items.Count)
                                {
                                    ssdRefList.Clear();
                                    this.comboBox_OscilSlaveDevices.Items.Clear();
                                }
                                else
                                {
                                    ssdRefList.RemoveAt(idxSSD);
                                    this.comboBox_OscilSlaveDevices.Items.RemoveAt(idxSSD);
                                }

                                if (this.comboBox_OscilSlaveDevices.Items.Count == 0 &&
                                    tabControl1.TabPages.Contains(tabPageOscilogramms))
                                    tabControl1.TabPages.Remove(tabPageOscilogramms);
                            }
                        }
                    }

                    // The device selector is enabled only when there are two or more devices to
                    // choose from.
                    this.comboBox_OscilSlaveDevices.Enabled = this.comboBox_OscilSlaveDevices.Items.Count > 1;
                }
            }
        }

        private void comboBox_OscilSlaveDevices_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler does nothing unless the oscillogram tab is showing. Loading a device
            // while another tab is selected therefore leaves the cascade and trigger lists
            // untouched.
            if (this.tabControl1.SelectedTab != tabPageOscilogramms)
                return;

            ComboBox cb = (ComboBox)sender;

            List<SlaveDevice_v3> ssdRefList = tabPageOscilogramms.Tag as List<SlaveDevice_v3>;

            IGetOscillogramm iOscInfoTmp = (ssdRefList != null && cb.SelectedIndex >= 0) ?
                ssdRefList[cb.SelectedIndex] as IGetOscillogramm : null;

            if (iOscInfoTmp != null)
            {
                // The device is kept in the combo box's Tag, where the cascade and channel-check
                // handlers look for it.
                cb.Tag = iOscInfoTmp;

                string[] cascades = iOscInfoTmp.Cascades;
                // The first cascade is preselected. A device without cascades gets triggers and
                // channels queried with a null cascade.
                string selectedCascade = (cascades != null && cascades.Length > 0) ? cascades[0] : null;
                string triggerDesc;
                string[] triggers = iOscInfoTmp.GetTriggers(selectedCascade, out triggerDesc);
                string[] channels = iOscInfoTmp.GetChannels(selectedCascade);

                if (!tabControl1.TabPages.Contains(tabPageOscilogramms))
                    tabControl1.TabPages.Add(tabPageOscilogramms);

                // Both selectors are disabled while they are refilled, and each is re-enabled only
                // when it receives items.
                this.comboBox_Cascades.Enabled = false;
                this.comboBox_Triggers.Enabled = false;
                this.comboBox_Cascades.Items.Clear();

                if (cascades != null && cascades.Length > 0)
                {
                    comboBox_Cascades.Items.AddRange(cascades);
                    comboBox_Cascades.SelectedIndex = 0;
                    this.comboBox_Cascades.Enabled = true;
                }
                else
                {
                    this.comboBox_Cascades.SelectedItem = null;
                }

                // The device's trigger description, when present, replaces the default group
                // caption.
                if (!string.IsNullOrEmpty(triggerDesc))
                    this.groupBox1.Text = triggerDesc;
                else
                    this.groupBox1.Text = "Триггер";

                comboBox_Triggers.Items.Clear();
                if (triggers != null && triggers.Length > 0)
                {
                    comboBox_Triggers.Items.AddRange(triggers);
                    comboBox_Triggers.SelectedIndex = 0;
                    this.comboBox_Triggers.Enabled = true;
                }
                else
                {
                    this.comboBox_Triggers.SelectedItem = null;
                }

                //заполняем список каналов, предоставленных для отображения
                RefreshOscillogrammsList(iOscInfoTmp, channels);
            }
            else
            {
                cb.Tag = null;
            }
        }

        /// <summary>
        /// NaN positions are ignored, so the labels keep their last values. The X axis updates the
        /// X label and any other axis updates the Y label, using four decimals in the current
        /// culture.
        /// </summary>
        private void Oscill_SetPosition(System.Windows.Forms.DataVisualization.Charting.Axis axis, double position)
        {
            if (double.IsNaN(position))
                return;

            if (axis.AxisName == System.Windows.Forms.DataVisualization.Charting.AxisName.X)
            {
                this.labelCursorX.Text = position.ToString("N4");
            }
            else
            {
                this.labelCursorY.Text = position.ToString("N4");
            }
        }

        /// <summary>
        /// Updating during the drag as well as after it keeps the labels in step with the cursor.
        /// </summary>
        private void OscillChart_CursorPositionChanging(object sender, System.Windows.Forms.DataVisualization.Charting.CursorEventArgs e)
        {
            Oscill_SetPosition(e.Axis, e.NewPosition);
        }

        private void OscillChart_CursorPositionChanged(object sender, System.Windows.Forms.DataVisualization.Charting.CursorEventArgs e)
        {
            Oscill_SetPosition(e.Axis, e.NewPosition);
        }

        /// <summary>
        /// The device stored by the device selection handler is used. Without it, or with no
        /// cascade selected, nothing changes.
        /// </summary>
        private void comboBoxOscCascades_SelectedIndexChanged(object sender, EventArgs e)
        {
            IGetOscillogramm iOscInfoTmp = comboBox_OscilSlaveDevices.Tag as IGetOscillogramm;
            ComboBox cb = sender as ComboBox;

            if (iOscInfoTmp != null && cb.SelectedIndex >= 0)
            {
                string selectedCascade = cb.SelectedItem.ToString();

                string triggerDesc;
                string[] triggers = iOscInfoTmp.GetTriggers(selectedCascade, out triggerDesc);
                string[] channels = iOscInfoTmp.GetChannels(selectedCascade);

                if (!string.IsNullOrEmpty(triggerDesc))
                    this.groupBox1.Text = triggerDesc;
                else
                    this.groupBox1.Text = "Триггер";

                comboBox_Triggers.Enabled = false;
                comboBox_Triggers.Items.Clear();
                if (triggers != null && triggers.Length > 0)
                {
                    comboBox_Triggers.Items.AddRange(triggers);
                    comboBox_Triggers.SelectedIndex = 0;
                    this.comboBox_Triggers.Enabled = true;
                }
                else
                {
                    this.comboBox_Triggers.SelectedItem = null;
                }
                RefreshOscillogrammsList(iOscInfoTmp, channels);
            }
        }

        /// <summary>
        /// Checked channel indexes survive a refill. When nothing was checked, the first
        /// MaxChannelsPerOscillogramm indexes are used; for example, a maximum of 4 with 6 channels
        /// checks channels 0 to 3.
        /// </summary>
        private void RefreshOscillogrammsList(IGetOscillogramm iOscInfo, string[] oscChannels)
        {
            CheckedListBox.CheckedIndexCollection checkedChannels = checkedListBox_OscChannels.CheckedIndices;
            int[] checkedChannelIdx = null;
            if (checkedChannels.Count > 0)
            {
                checkedChannelIdx = new int[checkedChannels.Count];
                checkedChannels.CopyTo(checkedChannelIdx, 0);
            }
            else
            {
                checkedChannelIdx = new int[iOscInfo.MaxChannelsPerOscillogramm];
                for (int i = 0; i < checkedChannelIdx.Length; i++)
                    checkedChannelIdx[i] = i;
            }

            checkedListBox_OscChannels.Items.Clear();
            if (oscChannels != null && oscChannels.Length > 0)
            {
                this.checkedListBox_OscChannels.Items.AddRange(oscChannels);

                // Saved indexes beyond the new list are skipped. For example, saved checks 1 and 5
                // applied to 3 new channels check only index 1.
                for (int i = 0; i < Math.Min(checkedChannelIdx.Length, checkedListBox_OscChannels.Items.Count); i++)
                    if (checkedChannelIdx[i] < checkedListBox_OscChannels.Items.Count)
                        checkedListBox_OscChannels.SetItemChecked(checkedChannelIdx[i], true);
            }
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so CheckedItems.Count is the count before this
        /// click. Checking the first item enables the start button if the primary device is not
        /// busy, unchecking the last one disables it, and other cases leave it unchanged.
        /// </summary>
        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox clb = (CheckedListBox)sender;

            if (comboBox_OscilSlaveDevices.Tag is IGetOscillogramm)
            {
                int checkedCout = clb.CheckedItems.Count;

                if (checkedCout == 0)
                    buttonBeginGetOsc.Enabled = (e.NewValue == CheckState.Checked && !m_PrimarySlaveDevice.DeviceBusy);

                if (checkedCout == 1 && e.NewValue == CheckState.Unchecked)
                    buttonBeginGetOsc.Enabled = false;
            }
            else
            {
                buttonBeginGetOsc.Enabled = false;
            }

            // Each chart series whose name matches the item, ignoring case, is shown or hidden to
            // follow the new check state.
            string itemname_tmp = checkedListBox_OscChannels.Items[e.Index].ToString();

            if (this.chartOscillogramms.Series != null)
                foreach (var item in this.chartOscillogramms.Series)
                {
                    if (item.Name.ToLower() == itemname_tmp.ToLower())
                        item.Enabled = e.NewValue == CheckState.Checked;
                }
        }
    }
}
