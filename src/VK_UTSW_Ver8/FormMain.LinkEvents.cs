/*
 * Handles link and packet-scheduler events for the main form: it rebuilds the scrolling header
 * grid of operational variables, opens the connection dialog and starts the scheduler, and reacts
 * to channel-state, transaction, auto-update and device add/remove notifications. Events raised
 * off the UI thread enter through the *_Invoke methods or self-marshalling handlers, which call
 * Control.Invoke only while mv_InvokeEnabled is set and count caught failures in mv_InvokeErrors.
 * The *_Impl methods then update status-strip labels, menu items and child controls. The
 * device-ready indicator keeps its timing state in toolStripStatusLabel_DeviceReady.Tag (a tick in
 * ms, or null) and in m_NoAnswerCnt, and several handlers share both.
 */
using System;
using System.Runtime.InteropServices;

using System.Windows.Forms;
using System.Runtime.CompilerServices;
using GALDELIX.DataIO;
using GALDELIX.Forms;

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Databases;

namespace VK_UTSW_Ver8
{
    internal partial class FormMain : Form, GALDELIX.Forms.IRootFormObject
    {
        /// <summary>
        /// Обновляет ячейки заголовка
        /// </summary>
        /// <remarks>
        /// Требуемые размеры окна при columnCount = 4, 6, (8): 
        /// 650 х 430;
        /// 900 х 430;
        /// 1060 х 600
        /// </remarks>
        private void ResizeHeaderVariables(SlaveDevice_v3 slaveDev, int columnCount)
        {

            // Both rows of labels are created from scratch on every call. Row 0 holds names and
            // row 1 holds values. Only the value labels in row 1 get the click handler. The loop
            // covers the array's full second dimension, which can be longer than columnCount, so
            // labels that are never placed are still built.
            for (int l = 0; l < 2; l++)
            {
                for (int ka = 0; ka < this.OperationalVarsNamesAndValues.GetLength(1); ka++)
                {
                    this.OperationalVarsNamesAndValues[l, ka] = new Label();
                    this.OperationalVarsNamesAndValues[l, ka].Name = string.Format("OperationalVarsNamesAndValues_0_{0}", ka);
                    this.OperationalVarsNamesAndValues[l, ka].Size = new System.Drawing.Size(94, 29);
                    // Tab order runs row by row across the visible columns. For example, with
                    // columnCount 4, the label at row 1, column 2 gets TabIndex 1*4+2 = 6.
                    this.OperationalVarsNamesAndValues[l, ka].TabIndex = l * columnCount + ka;
                    this.OperationalVarsNamesAndValues[l, ka].Text = string.Format("{0}_{1}", l, ka);
                    this.OperationalVarsNamesAndValues[l, ka].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    this.OperationalVarsNamesAndValues[l, ka].AutoSize = true;
                    this.OperationalVarsNamesAndValues[l, ka].Location = new Point(0, 0);
                    this.OperationalVarsNamesAndValues[l, ka].AutoEllipsis = true;

                    if (l == 1) this.OperationalVarsNamesAndValues[l, ka].Click += new System.EventHandler(this.labels_HeaderValues_Click);
                }
            }

            // Layout stays suspended while styles and controls are cleared and refilled, so no
            // layout pass sees a half-built table. ResumeLayout(true) at the end forces a single
            // pass.
            tableLayoutPanel_HeaderWithData.SuspendLayout();
            tableLayoutPanel_HeaderWithData.ColumnStyles.Clear();
            tableLayoutPanel_HeaderWithData.Controls.Clear();
            // The table has one fixed 38-pixel arrow column on each side plus columnCount equal
            // percentage columns. For example, columnCount 4 gives 6 columns, and each data column
            // gets 100/4 = 25 percent.
            tableLayoutPanel_HeaderWithData.ColumnCount = columnCount + 2;
            float widthPercent = 100.0f / columnCount;
            tableLayoutPanel_HeaderWithData.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 38f));
            for (int i = 0; i < columnCount; i++)
            {
                tableLayoutPanel_HeaderWithData.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, widthPercent));
            }
            tableLayoutPanel_HeaderWithData.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Absolute, 38f));

            Button button_HeaderToLeft = new Button();
            Button button_HeaderToRight = new Button();


            // Controls.Add(control, column, row) puts the left arrow in column 0. Data labels go
            // into columns 1..columnCount, and the right arrow goes into column columnCount+1. The
            // array's second dimension must hold at least columnCount labels, or indexing in the
            // loop below throws.
            tableLayoutPanel_HeaderWithData.Controls.Add(button_HeaderToLeft, 0, 0);
            for (int i = 0; i < columnCount; i++)
            {
                tableLayoutPanel_HeaderWithData.Controls.Add(this.OperationalVarsNamesAndValues[0, i], i + 1, 0);
                tableLayoutPanel_HeaderWithData.Controls.Add(this.OperationalVarsNamesAndValues[1, i], i + 1, 1);
            }
            tableLayoutPanel_HeaderWithData.Controls.Add(button_HeaderToRight, columnCount + 1, 0);

            // One bold 12-point font built from the button's font family is shared by both arrow
            // buttons.
            var customFont = new System.Drawing.Font(button_HeaderToRight.Font.FontFamily, 12, FontStyle.Bold);

            // 
            // button_HeaderToLeft
            // 
            button_HeaderToLeft.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
                                                        | AnchorStyles.Right)));
            button_HeaderToLeft.Location = new System.Drawing.Point(3, 3);
            button_HeaderToLeft.Name = "button_HeaderToLeft";
            button_HeaderToLeft.Size = new System.Drawing.Size(32, 50);
            button_HeaderToLeft.TabIndex = 0;
            button_HeaderToLeft.Text = "←";
            button_HeaderToLeft.UseVisualStyleBackColor = true;
            // The shared handler button_HeaderToLR_Click can tell the two buttons apart only by
            // this Tag string, "LEFT" or "RIGHT".
            button_HeaderToLeft.Tag = "LEFT";
            button_HeaderToLeft.ImageAlign = ContentAlignment.MiddleCenter;
            button_HeaderToLeft.FlatStyle = FlatStyle.Flat;
            button_HeaderToLeft.Font = customFont;
            button_HeaderToLeft.Click += new EventHandler(button_HeaderToLR_Click);

            // 
            // button_HeaderToRight
            // 
            button_HeaderToRight.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
                                                        | AnchorStyles.Right)));
            button_HeaderToRight.Location = new System.Drawing.Point(3, 3);
            button_HeaderToRight.Name = "button_HeaderToLeft";
            button_HeaderToRight.Size = new System.Drawing.Size(32, 50);
            button_HeaderToRight.TabIndex = 0;
            button_HeaderToRight.Text = "→";
            button_HeaderToRight.UseVisualStyleBackColor = true;
            button_HeaderToRight.Tag = "RIGHT";
            button_HeaderToRight.ImageAlign = ContentAlignment.MiddleCenter;
            button_HeaderToRight.FlatStyle = FlatStyle.Flat;
            button_HeaderToRight.Font = customFont;
            button_HeaderToRight.Click += new EventHandler(button_HeaderToLR_Click);

            // Both arrows span the name row and the value row, so each covers the full header
            // height.
            tableLayoutPanel_HeaderWithData.SetRowSpan(button_HeaderToLeft, 2);
            tableLayoutPanel_HeaderWithData.SetRowSpan(button_HeaderToRight, 2);

            // The arrows are enabled from the scroll state. Left works only when the window is
            // shifted. Right works only while the visible window ends before the last variable.
            // For example, with columnCount 4, offset 2 and headePanel_AUVariablesQuantity 6, 4+2
            // < 6 is false, so right is disabled.
            button_HeaderToLeft.Enabled = (headePanel_CurOffset > 0);
            button_HeaderToRight.Enabled = (columnCount + headePanel_CurOffset < headePanel_AUVariablesQuantity);

            // Anchoring to all four sides makes each label stretch to fill its cell instead of
            // keeping its auto size.
            for (int l2 = 0; l2 < 2; l2++)
            {
                for (int ka2 = 0; ka2 < this.OperationalVarsNamesAndValues.GetLength(1); ka2++)
                    this.OperationalVarsNamesAndValues[l2, ka2].Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
                                                        | AnchorStyles.Right));
            }

            // Names are filled in while layout is still suspended, so the single layout pass in
            // ResumeLayout measures the final texts.
            SetHeaderNames(slaveDev);
            tableLayoutPanel_HeaderWithData.ResumeLayout(true);

        }

        private void Call_FormDeviceConnectDisconnect(object sender, EventArgs e)
        {
            // The first constructor argument is true only when this handler is called with a null
            // EventArgs rather than from a real UI event.
            FormDeviceConnectDisconnect_v2 form_Conn =
                                                    new FormDeviceConnectDisconnect_v2(e == null,
                                                            S_SupportedSlaveDevices,
                                                            m_PacketSheduler, m_MySettings, m_swApplicable, ar_deviceToAutoconnectInfo, m_bt40_NativeAdapter_Worker);
            if (form_Conn.ShowDialog() == DialogResult.OK)
            {
                GALDELIX.DataIO.SlaveDeviceConnectionInfo slaveInfo = form_Conn.SelectedSlaveDevice.GetConnectionInfo();
                string strErr = null;
                // The chosen device is always registered with the scheduler. The scheduler is
                // started only when the channel is NotConnected or still at the enum default, so
                // adding a device to an already open channel reuses it.
                m_PacketSheduler.AddSlaveDevice_Begin(form_Conn.SelectedSlaveDevice, null);
                if (m_PacketSheduler.M_IOChannelState == ConnectionStateEnum.NotConnected ||
                            m_PacketSheduler.M_IOChannelState == default(ConnectionStateEnum))
                {
                    // The password cache is cleared only when a new channel is being started, not
                    // when a device joins an open one.
                    m_GlobalMainFormCache.PasswordsCache.Clear();
                    UpdateToolStripStatusLabel("Подключение к каналу связи...", false);
                    m_PacketSheduler.StartSheduler(slaveInfo.LinkChannelSettings, m_MySettings.ModemConnectionInfo);
                }

                if (!string.IsNullOrEmpty(strErr))
                {
                    MessageBox.Show(strErr, "ОШИБКА!!!");
                }
            }
            // Forms shown with ShowDialog are not disposed on close, so the dialog is disposed
            // here whatever the result.
            form_Conn.Dispose();
        }

        private void m_MasterDev_DataSendedOrReceived_THR1_Invoke(object sender, DataSendedOrReceivedEventArgs args)
        {
            try
            {
                // This runs on the thread that raised the event. Invoke is synchronous and blocks
                // that thread until the UI thread has run the Impl method. Any exception,
                // including one from a form that closes during the call, is swallowed and counted
                // in mv_InvokeErrors.
                DataSendedOrReceivedDLG dla = new DataSendedOrReceivedDLG(m_MasterDev_DataSendedOrReceived_THR1_Impl);
                if (this.Disposing || this.IsDisposed || this.Disposing) return;
                if (mv_InvokeEnabled) this.Invoke(dla, new object[] { sender, args });
            }
            catch
            {
                mv_InvokeErrors++;
            }
        }

        private void m_MasterDev_DataSendedOrReceived_THR1_Impl(Object sender, DataSendedOrReceivedEventArgs args)
        {
            // Once the IO view form is closed, the reference is dropped, so later events skip it
            // without touching a disposed form.
            if (m_FormViewIOOperations != null)
            {
                if (m_FormViewIOOperations.Disposing || m_FormViewIOOperations.IsDisposed)
                {
                    m_FormViewIOOperations = null;
                }
                else
                {
                    m_FormViewIOOperations.AddInfo_SendedReceivedData(args);
                }
            }
            if (args.MsgType == IODataViewType.Sended)
            {
                toolStripStatusLabel_Tx.BackColor = System.Drawing.Color.Lime;
                // Tag holds a tick in m_RxTxLabelsWatcher milliseconds: the current elapsed time
                // plus 70 ms plus 100 ms per whole KiB, using integer division. For example, 2048
                // bytes sent at elapsed 5000 gives 5000 + 70 + 200 = 5270.
                toolStripStatusLabel_Tx.Tag = m_RxTxLabelsWatcher.ElapsedMilliseconds + 70 + (100 * args.DataSize / 1024);

            }

            if (args.MsgType == IODataViewType.ReceivedData)
            {
                toolStripStatusLabel_Rx.BackColor = System.Drawing.Color.Lime;
                // Received data uses a longer 150 ms base. For example, 512 bytes at elapsed 5000
                // gives 5000 + 150 + 50 = 5200.
                toolStripStatusLabel_Rx.Tag = m_RxTxLabelsWatcher.ElapsedMilliseconds + 150 + (100 * args.DataSize / 1024);
            }

            // A Message event with no text and a DataSize of 1..100 is treated as a progress
            // percentage. Values 1..99 show the bar and set its Value. A value of 100 sets Value
            // to 100 and hides the bar. Zero, negative or larger sizes are ignored.
            if (args.MsgType == IODataViewType.Message && args.DataStr == null &&
                    ((args.DataSize > 0) && (args.DataSize <= 100)))
            {
                if (args.DataSize != 100)
                {
                    if (!toolStripProgressBar1.Visible) toolStripProgressBar1.Visible = true;
                }
                toolStripProgressBar1.Value = args.DataSize;
                if (args.DataSize == 100 && toolStripProgressBar1.Visible) toolStripProgressBar1.Visible = false;
            }

        }
        private void m_MasterDev_IOChannelStateChanged_THR1_Invoke(object sender, IOChannelStateChangedEventArgs args)
        {
            if (this.Disposing || this.IsDisposed) return;
            if (!IsDisposed)
            {
                // The state change is marshalled synchronously to the UI thread only while
                // mv_InvokeEnabled is set.
                if (mv_InvokeEnabled) this.Invoke(new IOChannelStateChangedDLG(m_MasterDev_IOChannelStateChanged_THR1_Impl), new object[] { sender, args });
            }
        }

        private void m_MasterDev_IOChannelStateChanged_THR1_Impl(Object sender, IOChannelStateChangedEventArgs args)
        {
            // Undefined counts as unconnected. Every other state, including Connecting,
            // Disconnecting or IOError, enables Disconnect and disables Connect. In contrast,
            // isOper below is true only for Connected and Reconnected.
            bool unconnected = (args.ChannelState == ConnectionStateEnum.NotConnected ||
                                        args.ChannelState == ConnectionStateEnum.Undefined);
            bool connected = !unconnected;
            CallConnectToIOToolStripMenuItem.Enabled = unconnected;
            Call_DisconnectIOChannelToolStripMenuItem.Enabled = connected;
            bool isOper = (args.ChannelState == ConnectionStateEnum.Connected ||
                            args.ChannelState == ConnectionStateEnum.Reconnected);

            userControl_DeviceParameters1.UdpateByIOChannelReady(isOper);
            toolStripStatusLabel_Rx.Enabled = isOper;
            toolStripStatusLabel_Tx.Enabled = isOper;
            buttonBeginGetOsc.Enabled = isOper;
            gasMixV2_UserControl1.SetDeviceReadState(isOper);
            this.userControl_ViewDataArch1.LinkChannelAvailable = isOper;
            счётчикToolStripMenuItem.Enabled = isOper;
            ToolStripMenuItem_SettingsDB.Enabled = isOper;

            if (isOper)
            {
                // RTS and DTR indicators apply to direct RS-232 and to serial AT modems. DCD
                // applies to both serial and IP AT modems.
                bool is232 = (args.IOChannelType == IOChannelType.SerialPort_RS232 ||
                            args.IOChannelType == IOChannelType.Serial_ATModem_CSD);
                bool isModem = (args.IOChannelType == IOChannelType.Serial_ATModem_CSD ||
                                args.IOChannelType == IOChannelType.IP_ATModem_CSD);

                toolStripStatusLabel_RTS.Visible = is232;
                toolStripStatusLabel_DTR.Visible = is232;
                toolStripStatusLabel_DCD.Visible = isModem;

                toolStripStatusLabel_RTS.Enabled = is232;
                toolStripStatusLabel_DTR.Enabled = is232;
                toolStripStatusLabel_DCD.Enabled = isModem;

                // The state-change tick becomes the start point for no-answer timing in
                // UpdateprimarySlaveStatus. The indicator shows an unknown state in a dark colour
                // until the first transaction result arrives.
                toolStripStatusLabel_DeviceReady.Tag = args.Tick_MS;
                toolStripStatusLabel_DeviceReady.Text = "Состояние неизвестно";

                toolStripStatusLabel_DeviceReady.Visible = true;
                toolStripStatusLabel_DeviceReady.BackColor = System.Drawing.SystemColors.ControlDark;
            }
            else
            {
                // With Tag null, the next NoAnswer result only stores its own tick. The indicator
                // then goes through the timing states again from scratch.
                toolStripStatusLabel_DeviceReady.Tag = null;
                toolStripStatusLabel_DeviceReady.Text = string.Empty;
                toolStripStatusLabel_DeviceReady.Visible = false;
                buttonSave.Enabled = false;

                toolStripStatusLabel_RTS.Visible = false;
                toolStripStatusLabel_DTR.Visible = false;
                toolStripStatusLabel_DCD.Visible = false;

                toolStripStatusLabel_RTS.BackColor = System.Drawing.SystemColors.Control;
                toolStripStatusLabel_DTR.BackColor = System.Drawing.SystemColors.Control;
                toolStripStatusLabel_DCD.BackColor = System.Drawing.SystemColors.Control;
                toolStripStatusLabel_Rx.BackColor = System.Drawing.SystemColors.Control;
                toolStripStatusLabel_Tx.BackColor = System.Drawing.SystemColors.Control;

                // Обработка элементов заголовка
                if (OperationalVarsNamesAndValues != null && !splitContainer1.Panel1Collapsed)
                {
                    // Header value cells are greyed with the skin's dark colour when skins are
                    // enabled, or with SystemColors.ControlDark otherwise. Their text is cleared.
                    // This happens only when the header panel is shown.
                    for (int i = 0; i < OperationalVarsNamesAndValues.GetLength(1); i++)
                    {
                        if (m_MySettings.FormsSkinSettingsEnabled && m_MySettings.FormsSkinSettings != null)
                        {
                            OperationalVarsNamesAndValues[1, i].BackColor = m_MySettings.FormsSkinSettings.MainForm_BackColorDark;
                        }
                        else
                        {
                            OperationalVarsNamesAndValues[1, i].BackColor = SystemColors.ControlDark;
                        }
                        OperationalVarsNamesAndValues[1, i].ResetText();
                    }
                }


            }


            string strMsg = null;

            // Each handled state builds a status message and sets the channel label. States not
            // listed leave strMsg null and the label unchanged. For IOError the raw message is
            // posted first, and then the prefixed message is posted again below.
            switch (args.ChannelState)
            {
                case ConnectionStateEnum.WaitConnection:
                    strMsg = "Ожидание подключения к " + args.Msg;
                    toolStripStatusLabel_IOChannel.Text = args.Msg;
                    toolStripStatusLabel_IOChannel.BackColor = System.Drawing.Color.DarkGray;
                    toolStripStatusLabel_IOChannel.Image = GALDELIX.Forms.Properties.Resources.Connect_x16;
                    break;
                case ConnectionStateEnum.Connecting:
                case ConnectionStateEnum.ReConnecting:
                    strMsg = (args.ChannelState == ConnectionStateEnum.Connecting ? "Подключение к " : "Восстановление ") + args.Msg;
                    toolStripStatusLabel_IOChannel.Text = args.Msg;
                    toolStripStatusLabel_IOChannel.BackColor = System.Drawing.Color.DarkGray;
                    toolStripStatusLabel_IOChannel.Image = GALDELIX.Forms.Properties.Resources.Connect_x16;
                    break;
                case ConnectionStateEnum.Disconnecting:
                    strMsg = "Отключение канала связи " + args.Msg;
                    toolStripStatusLabel_IOChannel.Text = args.Msg;
                    toolStripStatusLabel_IOChannel.BackColor = System.Drawing.Color.Yellow;
                    break;
                case ConnectionStateEnum.Connected:
                case ConnectionStateEnum.Reconnected:
                    strMsg = "Канал связи " + args.Msg +
                        (args.ChannelState == ConnectionStateEnum.Connected ? " задействован" : " восстановлен");
                    toolStripStatusLabel_IOChannel.Text = args.Msg;
                    toolStripStatusLabel_IOChannel.BackColor = System.Drawing.Color.LimeGreen;
                    toolStripStatusLabel_IOChannel.Image = GALDELIX.Forms.Properties.Resources.Connected_x16;
                    break;
                case ConnectionStateEnum.NotConnected:
                    strMsg = "Канал связи " + args.Msg + " отключен";
                    toolStripStatusLabel_IOChannel.Text = "Не подкл.";
                    toolStripStatusLabel_IOChannel.BackColor = System.Drawing.SystemColors.Control;
                    toolStripStatusLabel_IOChannel.Image = null;
                    break;
                case ConnectionStateEnum.IOError:
                    strMsg = "Ошибка работы канала связи " + args.Msg;
                    UpdateToolStripStatusLabel(args.Msg, false);
                    toolStripStatusLabel_IOChannel.BackColor = System.Drawing.Color.Magenta;
                    toolStripStatusLabel_IOChannel.Image = null;
                    break;
            }
            if (strMsg != null) UpdateToolStripStatusLabel(strMsg, false);

            if (m_FormViewIOOperations != null)
            {
                if (m_FormViewIOOperations.Disposing || m_FormViewIOOperations.IsDisposed)
                {
                    m_FormViewIOOperations = null;
                }
                else
                {
                    m_FormViewIOOperations.AddInfo_IOChannelStateChanged(args);
                }
            }


            // A tab is notified only when its Tag is a SlaveDevice_v3 that implements a
            // visualization interface and uses the scheduler that raised this event. The v3
            // interface is checked first, so a Tag implementing both receives only the v3 call.
            for (int i = 0; i < tabControl1.TabPages.Count; i++)
            {
                if (tabControl1.TabPages[i].Tag is ISpecificVisualizations_v3)
                {
                    SlaveDevice_v3 r1 = tabControl1.TabPages[i].Tag as SlaveDevice_v3;
                    if (r1 != null && r1.m_PacketShedulerRef_Internal == sender)
                        ((ISpecificVisualizations_v3)tabControl1.TabPages[i].Tag).UpdateControl_IfIOChannelStateChanged(args.ChannelState);
                }
                else if (tabControl1.TabPages[i].Tag is ISpecificVisualizations_v2)
                {
                    SlaveDevice_v3 r2 = tabControl1.TabPages[i].Tag as SlaveDevice_v3;
                    if (r2 != null && r2.m_PacketShedulerRef_Internal == sender)
                        ((ISpecificVisualizations_v2)tabControl1.TabPages[i].Tag).UpdateControl_IfIOChannelStateChanged(args.ChannelState);
                }
            }
        }


        /// <summary>
        /// true - состояние индикатора изменено
        /// </summary>
        private bool UpdateprimarySlaveStatus(TransactionResult tr, long doneTrTick_MS)
        {
            // ProtocolException is handled like Done. The indicator turns green, and Tag and the
            // no-answer counter are cleared, but only when Tag is non-null. Repeated successes
            // while already green therefore change nothing and return false.
            bool needInvalidate = false;
            if (tr == TransactionResult.Done || tr == TransactionResult.ProtocolException)
            {
                if (toolStripStatusLabel_DeviceReady.Tag != null)
                {
                    toolStripStatusLabel_DeviceReady.Tag = null;
                    toolStripStatusLabel_DeviceReady.BackColor = System.Drawing.Color.Green;
                    toolStripStatusLabel_DeviceReady.Text = "Ведомый в работе";
                    m_NoAnswerCnt = 0;
                    needInvalidate = true;
                }

            }
            else if (tr == TransactionResult.ChannelNotReady)
            {
                // The channel-not-ready state is entered once: magenta marks it, and its tick is
                // stored as the new timing start. Further ChannelNotReady results return false.
                if (toolStripStatusLabel_DeviceReady.BackColor != System.Drawing.Color.Magenta)
                {
                    toolStripStatusLabel_DeviceReady.Text = "Канал не готов";
                    toolStripStatusLabel_DeviceReady.BackColor = System.Drawing.Color.Magenta;
                    toolStripStatusLabel_DeviceReady.Tag = doneTrTick_MS;
                    m_NoAnswerCnt = 0;
                    needInvalidate = true;
                }
            }
            else if (tr == TransactionResult.NoAnswer)
            {
                // On NoAnswer with a stored tick, the elapsed time decides the state. More than
                // S_TimeFor_Red_MS since the tick gives red. Otherwise the counter is incremented,
                // and yellow is shown once it reaches NoAnswersForYellowState. For example, with a
                // tick of 10000, a threshold of 20000 and a result at 31000, the 21000 ms gap
                // gives red, and the counter is not incremented. Red and yellow return true on
                // every call, even when they are already shown.
                if (toolStripStatusLabel_DeviceReady.Tag is long)
                {
                    long currTick = (long)toolStripStatusLabel_DeviceReady.Tag;
                    if ((doneTrTick_MS - currTick) > S_TimeFor_Red_MS)
                    {
                        toolStripStatusLabel_DeviceReady.Text = "Ведомый не отвечает";
                        toolStripStatusLabel_DeviceReady.BackColor = System.Drawing.Color.Red;
                        needInvalidate = true;
                    }
                    else if (++m_NoAnswerCnt >= m_MySettings.NoAnswersForYellowState)
                    {
                        toolStripStatusLabel_DeviceReady.Text = "Нестабильный опрос";
                        toolStripStatusLabel_DeviceReady.BackColor = System.Drawing.Color.Yellow;
                        needInvalidate = true;
                    }
                }
                else
                {
                    // Coming from green (Tag null), the first missed answer only records its tick
                    // and returns false.
                    toolStripStatusLabel_DeviceReady.Tag = doneTrTick_MS;
                }
            }
            return needInvalidate;
        }
        private void m_MasterDev_TransactionDone_THR2_Invoke(Object sender, TransactionCompletedEventArgs args)
        {

            if (mv_InvokeEnabled)
            {
                try
                {
                    // This is a synchronous marshal to the UI thread. Invoke failures are
                    // swallowed and counted.
                    this.Invoke(new TransactionDoneEventDLG(m_MasterDev_TransactionDone_THR2_Impl), new object[] { sender, args });
                }
                catch
                {
                    mv_InvokeErrors++;
                }
            }

        }


        private void m_MasterDev_TransactionDone_THR2_Impl(Object sender, TransactionCompletedEventArgs args)
        {
            if (!mv_InvokeEnabled) return;
            try
            {
                UpdateprimarySlaveStatus(args.TrResult, args.DoneTrTick);
                // A default TransactionResult counts as a failure, together with NoAnswer and
                // ChannelNotReady. After any other result, the device-info item is enabled only if
                // the primary device has the HasDeviceInfoReport flag. The Enabled checks avoid
                // setting the property to its current value.
                if (args.TrResult == TransactionResult.NoAnswer || args.TrResult == TransactionResult.ChannelNotReady || args.TrResult == default(TransactionResult))
                {
                    if (DeviceInfoX11_ToolStripMenuItem.Enabled) DeviceInfoX11_ToolStripMenuItem.Enabled = false;
                }
                else
                {
                    if (!DeviceInfoX11_ToolStripMenuItem.Enabled) DeviceInfoX11_ToolStripMenuItem.Enabled =
                            (m_PrimarySlaveDevice.MyFeaturesFlags & FeaturesFlagsEnum.HasDeviceInfoReport) == FeaturesFlagsEnum.HasDeviceInfoReport;
                }


                // Only high-priority oscillogram tasks are handled here; their data goes to
                // LoadOscilogramm.
                HighPriorityTask r1 = args.TrObject as HighPriorityTask;
                if (r1 != null) // Высокоприоритетная задача
                {
                    if (r1 is HPTask_GetOscillogramms)
                        LoadOscilogramm((HPTask_GetOscillogramms)(args.TrObject));
                }
            }
            catch (Exception ex)
            {
                // Errors from the status update or the oscillogram load are counted and logged
                // with their message, so the scheduler thread that invoked this handler is not
                // interrupted.
                mv_InvokeErrors++;
                GALDELIX.EventLogger.AddLog(GALDELIX.EventLogger.EventTypeEnum.Error,
                        "FormMain.m_MasterDev_TransactionDone_THR2_Invoke", ex.Message);
            }
        }

        private void m_PacketSheduler_AutoupdateTransactionCompleted(Object sender, AUTransactionCompletedEventArgs args)
        {
            try
            {
                if (!mv_InvokeEnabled) return;
                // The same method is used on both threads. Off the UI thread it re-enters itself
                // through Invoke, and the second pass runs the else branch.
                if (this.InvokeRequired)
                {
                    if (mv_InvokeEnabled) this.Invoke(new AutoupdateTransactionCompleted(m_PacketSheduler_AutoupdateTransactionCompleted), new object[] { sender, args });
                }
                else
                {
                    // Results for any device other than the primary slave are ignored here.
                    if (args.Target == m_PrimarySlaveDevice)
                    {
                        UpdateprimarySlaveStatus(args.LastTrResult, args.DoneTrTick);

                        AutoUpdatingGroup headerVars = args.Target.auto_HeaderVariables;
                        if (args.Updated_Header && headerVars.UpdateEnabled)
                        {
                            for (int i = 0; i < headerVars.VariablesList.Count; i++)
                            {
                                // A header variable is shown only if Tag_1 holds a Control (the
                                // value label). Tag_2 optionally holds a control whose Tag keeps
                                // the tick of the last successful read.
                                if (headerVars.VariablesList[i].Tag_1 is Control)
                                {
                                    Control ctrl = (Control)headerVars.VariablesList[i].Tag_1;
                                    Control ctrlTimeLabel = (Control)headerVars.VariablesList[i].Tag_2;
                                    // On success, the formatted value is shown on a normal
                                    // background and the tick is saved. On failure, a known
                                    // last-success tick decides the colour: more than 30000 ms ago
                                    // gives red, otherwise yellow. For example, a last tick of
                                    // 100000 and a now of 125000 gives 25000, so yellow. A
                                    // variable never read successfully turns dark gray.
                                    if (headerVars.VariablesList[i].LastTransactionResult == TransactionResult.Done)
                                    {
                                        ctrl.Text = headerVars.VariablesList[i].GetFormattedValue();
                                        ctrl.BackColor = System.Drawing.SystemColors.Control;
                                        if (ctrlTimeLabel != null) ctrlTimeLabel.Tag = args.DoneTrTick;
                                    }
                                    else
                                    {
                                        if (ctrlTimeLabel != null && ctrlTimeLabel.Tag is long)
                                        {
                                            long ctrlTimeLabelLastTag = (long)ctrlTimeLabel.Tag;
                                            ctrl.BackColor = ((args.DoneTrTick - ctrlTimeLabelLastTag) > 30000) ?
                                                System.Drawing.Color.Red : System.Drawing.Color.Yellow;
                                        }
                                        else
                                        {
                                            ctrl.BackColor = System.Drawing.Color.DarkGray;
                                        }
                                    }
                                }
                            }
                        }
                        // Each periodic group is forwarded only when this transaction updated it
                        // and its group still has updating enabled.
                        if (args.Updated_Data && args.Target.auto_DataTableVariables.UpdateEnabled)
                        {
                            userControl_AccData1.LoadPeriodicTransactionResult(args);
                        }
                        if (args.Updated_Trends && args.Target.auto_TrendsVariables.UpdateEnabled)
                        {
                            userControl_Trends_New1.LoadPeriodicTransactionResult(args);
                        }
                        if (args.Updated_Users && args.Target.auto_UserFormVariables.UpdateEnabled)
                        {
                            // User-form results go to the device's own visualization code, and the
                            // v3 interface is preferred over v2.
                            if (m_PrimarySlaveDevice is ISpecificVisualizations_v3)
                                ((ISpecificVisualizations_v3)m_PrimarySlaveDevice).Process_LoadResultOfDoneAUTransaction(args, true);
                            else if (m_PrimarySlaveDevice is ISpecificVisualizations_v2)
                                ((ISpecificVisualizations_v2)m_PrimarySlaveDevice).Process_LoadResultOfDoneAUTransaction(args, true);
                        }
                    }
                }
            }
            catch
            {
                mv_InvokeErrors++;
            }
        }
        private void m_PacketSheduler_SlaveDeviceAddedOrRemoved_AutoInvoke(Object sender, SlaveDevice_v3 slaveRef, bool toRemove)
        {
            if (!mv_InvokeEnabled) return;
            // The handler marshals itself onto the UI thread in the same way as the auto-update
            // handler.
            if (this.InvokeRequired)
            {
                if (mv_InvokeEnabled) this.Invoke(new SlaveDeviceAddedOrRemovedEventDLG(m_PacketSheduler_SlaveDeviceAddedOrRemoved_AutoInvoke),
                            new object[] { sender, slaveRef, toRemove });
            }
            else
            {
                if (!slaveRef.IsHidden) UpdateToolStripStatusLabel("Ведомое устройство " + (toRemove ? "удалено" : "добавлено"), false);
                if (toRemove)
                {
                    // Removal updates the device list, and the property views are cleared only for
                    // visible devices.
                    m_SlaveDevicesList.Remove(slaveRef);
                    if (!slaveRef.IsHidden) RemoveSlaveDeviceProperties(slaveRef);
                }
                else
                {
                    m_SlaveDevicesList.Add(slaveRef);
                    SlaveDeviceConnectionInfo sdConnInfo = slaveRef.GetConnectionInfo();
                    if (sdConnInfo != null)
                    {
                        string versionToSet = sdConnInfo.DeviceFWVersion;
                        bool versionByDefault = false;
                        // The first visible device to connect while no primary device exists has
                        // its connection info stored in settings as the last connection.
                        if (!slaveRef.IsHidden && m_PrimarySlaveDevice == null) m_MySettings.LastUfgDeviceConnectionInfo2 = sdConnInfo;
                        // With no firmware version in the connection info, an identification task
                        // is prepared. If both feature flags are set, the map-autodetect task
                        // replaces the device-report task, and only it is started. The started
                        // task reports through the IdentityDeviceTask handlers, which apply the
                        // version. versionToSet stays empty here, so the block below is skipped.
                        if (string.IsNullOrEmpty(versionToSet))
                        {
                            // Добываем версию текущего устройства
                            HighPriorityTask r1 = null;
                            // Ускоренный способ идентификации версии устройства
                            if ((slaveRef.MyFeaturesFlags & FeaturesFlagsEnum.AutoIdentificateFWVer) != 0)
                            {
                                r1 = slaveRef.GetDeviceReportTask(m_MasterDev_IdentityDeviceTaskBegin_Invoke,
                                    m_MasterDev_IdentityDeviceTaskDone_Invoke, null);
                            }
                            // Полный способ идентификации версии
                            if ((slaveRef.MyFeaturesFlags & FeaturesFlagsEnum.EnableProbingMapVer) != 0)
                            {
                                r1 = slaveRef.GetTask_AutodetectMapOfParams(m_MasterDev_IdentityDeviceTaskBegin_Invoke,
                                    m_MasterDev_IdentityDeviceTaskDone_Invoke, null);
                            }

                            if (r1 != null)
                            {
                                r1.Start();
                                if (!slaveRef.IsHidden) UpdateToolStripStatusLabel("Идентификация версии ПО для '" + slaveRef.DeviceShortName + "'", false);
                            }
                            else
                            {
                                // Идентификация не поддерживается. Устанавливаем версию по-умолчанию
                                versionByDefault = true;
                                // Without identification support, the device's current map version
                                // is reapplied. If that fails, versionToSet becomes null, nothing
                                // is loaded and no message is shown.
                                versionToSet = slaveRef.UsedMapOfParamsVersion;
                                if (!slaveRef.SetMapOfParamsVersionToUse(versionToSet, m_swApplicable)) versionToSet = null;
                            }
                        }
                        if (versionToSet != null)
                        {
                            // If the version is already in use, it is not applied again.
                            // Properties are loaded only when the version is in place.
                            if ((slaveRef.UsedMapOfParamsVersion == versionToSet) ||
                                    slaveRef.SetMapOfParamsVersionToUse(versionToSet, m_swApplicable))
                            {
                                LoadSlaveDeviceProperties(slaveRef);
                                if (!slaveRef.IsHidden) UpdateToolStripStatusLabel((versionByDefault ? "Загружена версия по-умолчанию '" : "Загружена версия '") +
                                            versionToSet + "' для " + slaveRef.DeviceShortName, false);
                            }
                            else
                            {
                                if (!slaveRef.IsHidden) UpdateToolStripStatusLabel("Сбой применения версии ПО '" +
                                        versionToSet + "' для " + slaveRef.DeviceShortName, false);
                            }
                        }
                    }
                }
            }
        }


        private void m_MasterDev_IdentityDeviceTaskBegin_Invoke(Object sender, TransactionBeginEventArgs args)
        {
            // The task-begin notification is marshalled synchronously while mv_InvokeEnabled is
            // set.
            if (mv_InvokeEnabled) this.Invoke(new TransactionBeginEventDLG(m_MasterDev_IdentityDeviceTaskBegin_Impl), new object[] { sender, args });
        }

        private void m_MasterDev_IdentityDeviceTaskBegin_Impl(Object sender, TransactionBeginEventArgs args)
        {
            UpdateToolStripStatusLabel("Идентификация версии ПО '" + args.Target.DeviceShortName + "' начата", false);
        }

        private void m_MasterDev_IdentityDeviceTaskDone_Invoke(Object sender, TransactionCompletedEventArgs args)
        {
            // The task-done notification is marshalled synchronously to the Impl below while
            // mv_InvokeEnabled is set.
            if (mv_InvokeEnabled) this.Invoke(new TransactionDoneEventDLG(m_MasterDev_IdentityDeviceTaskDone_Impl), new object[] { sender, args });
        }

        private void m_MasterDev_IdentityDeviceTaskDone_Impl(Object sender, TransactionCompletedEventArgs args)
        {
            if (!mv_InvokeEnabled) return;

            // Only one of the two identification task types is expected. A device report is also
            // passed to CheckDevicePresenceInDB before its detected version is used.
            HPTask_DeviceReport trt = args.TrObject as HPTask_DeviceReport;
            HPTask_AutodetectMapOfParamsVariant trt2 = args.TrObject as HPTask_AutodetectMapOfParamsVariant;
            string versionToSet = null;
            if (trt != null)
            {
                versionToSet = trt.ParamsMapVersionDetected;
                Databases.MyContext.CheckDevicePresenceInDB(trt);
            }
            if (trt2 != null) versionToSet = trt2.ParamsMapVersionDetected;
            string strErr = null;
            string strInfo = String.Empty;
            if (!string.IsNullOrEmpty(versionToSet))
            {
                strInfo = "Версия ПО '" + args.Target.DeviceShortName + "' идентифицирована: " + versionToSet;
            }
            else
            {
                // When detection gives no version and the sender is a UniversalMasterDevice, the
                // user picks a version in a dialog. Cancelling, or picking null, starts removal of
                // the device from that master.
                strErr = "Идентификация версии ПО для '" + args.Target.DeviceShortName + "' не выполнена";
                UniversalMasterDevice m3 = sender as UniversalMasterDevice;
                if (m3 != null)
                {
                    bool ok = false;
                    GALDELIX.Forms.Form_SelectDeviceVersion form = new Form_SelectDeviceVersion(args.Target);
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        versionToSet = form.SelectedVersion;
                        ok = (versionToSet != null);
                    }
                    if (!ok)
                    {
                        m3.RemoveSlaveDevice_Begin(args.Target);
                    }
                }
            }

            // Applying the version clears any earlier error, loads the properties and refreshes
            // the form title. On failure, the message at 681 replaces the identification error
            // text and includes whatever version was tried, which may be empty.
            if (!string.IsNullOrEmpty(versionToSet) && args.Target.SetMapOfParamsVersionToUse(versionToSet, m_swApplicable))
            {
                strErr = null;
                LoadSlaveDeviceProperties(args.Target);
                strInfo = "Версия ПО '" + versionToSet + "' загружена";
                UpdateFormName();
            }
            else
            {
                strErr = "Сбой применения версии ПО '" + versionToSet + "' для " + args.Target.DeviceShortName;
            }
            // Errors appear in both a message box and the status strip; success appears only in
            // the status strip.
            if (!string.IsNullOrEmpty(strErr))
            {
                MessageBox.Show(strErr, "Ошибка идентификации версии ПО");
                UpdateToolStripStatusLabel(strErr, false);
            }
            else
            {
                UpdateToolStripStatusLabel(strInfo, false);
            }
        }

        private void m_ATModem_IOChannelStateChanged_Thr(object sender, AsyncATModem.IOChannelStateArg e)
        {

        }


    }
}
