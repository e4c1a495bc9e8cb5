/*
 * Runs one IO channel as a polling master for a set of slave devices and also acts as a Modbus TCP
 * gateway into them. A scheduler thread (MainWorkerThreadImpl_UniversalMasterDevice_Ver2) opens or
 * reconnects the channel and reads each device's due auto-update variable groups. Between those
 * reads it runs queued high-priority tasks and applies queued commands that add or remove slaves
 * or replace the channel settings. Other threads reach the scheduler only through lock-guarded
 * shared lists with Monitor.Wait/Pulse: callers enqueue tasks and commands, and the scheduler
 * enqueues IO and transaction events that two reporter threads drain and raise as .NET events.
 * Callers start everything with StartSheduler, request shutdown with BeginStopSheduler, then poll
 * CheckStopped until it returns true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;
using GALDELIX.IOChannels;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// The TCP server base supplies the per-client connection loop, which is overridden below to
    /// forward Modbus TCP requests. The slave polling itself runs on a separate scheduler thread
    /// that this class starts and stops.
    /// </summary>
    internal class UniversalMasterDevice : VK_TcpSocket_BaseServer, IDisposable, ISupportWorkingFlags
    {
        private const int C_AUGROUPS_CONCAT_INTERVAL_MS = 50;

        private const int C_DUALREPORT_CONCAT_INTERVAL_MS = 100;

        private const int C_MAX_EVENTS_IN_BUFS = 200;

        private const int C_WindowsShedulerTick_MS = 10;

        /// <summary>
        /// Tag placed in Item1 of a Tuple&lt;string, int&gt; command. Item2 is the slave ID to
        /// remove, or a negative value meaning remove every slave.
        /// </summary>
        private const string C_REMOVE_SLAVE_FROM_TASK_LIST = "REMOVE_SLAVE_FROM_TASK_LIST";

        private const int C_MAX_RESCAN_SLAVEDEVICES_LIST_MS = 3000;

        /// <summary>
        /// Passed to TryRestoreIOChannel when the outer scheduler loop reconnects. The no-data
        /// watchdog inside the polling loop uses its own 500 ms value instead.
        /// </summary>
        private const int C_TRYREOPENIOCHANNELDELAY_MS = 1000;

        public volatile bool MbTcp_Return_TargetDeviceFailedToRespond_IfNoAnswer = true;

        private SortedList<ulong, TransactionCompletedEventArgs> MbTcp_DoneTransactionsList = new SortedList<ulong, TransactionCompletedEventArgs>();

        private const int C_DEFAULT_SNDBUFSIZE = 2048;

        private const int C_DEFAULT_RCVBUFSIZE = 2048;

        /// <summary>
        /// Read only when the scheduler thread starts, to size m_SndBufThr. A preamble byte is
        /// stored at index requestSize, so every request a task writes must leave at least one free
        /// byte after it.
        /// </summary>
        private int m_SndBufSize = 2048;

        /// <summary>
        /// Sizes m_RcvBufThr when the scheduler thread starts. An answer read with no known tail
        /// fills the rest of this buffer.
        /// </summary>
        private int m_RcvBufSize = 2048;

        /// <summary>
        /// Used as the pause before an outgoing reconnect attempt and, after the polling loop ends
        /// with an error on a Broken or NotConnected channel, as the pause before the next pass.
        /// </summary>
        private volatile int mv_TryReconnectPeriod_MS = 10000;

        /// <summary>
        /// Written by the scheduler thread, from Report_IOChannelStateChanged and from the finally
        /// block. It changes at the moment of the call, before the matching event reaches
        /// subscribers.
        /// </summary>
        public volatile ConnectionStateEnum M_IOChannelState;

        /// <summary>
        /// Count of the scheduler's private slave list. It is updated only when add or remove
        /// commands are applied and reset to 0 when the scheduler exits.
        /// </summary>
        public volatile int M_SlaveDeviceQuantity;

        /// <summary>
        /// Set from connection.IsConnected many times per polling cycle and cleared after every
        /// outer pass. FindSlaveAndBeginRawTransaction_ThSafe refuses gateway requests while it is
        /// false.
        /// </summary>
        public volatile bool M_ChannelReady;

        /// <summary>
        /// True while the scheduler's outer loop is running. Cleared as the thread exits.
        /// </summary>
        public volatile bool M_MasterReady;

        /// <summary>
        /// Incremented once per Send call, and that includes the one-byte preamble send. Being
        /// uint, these counters wrap around instead of overflowing.
        /// </summary>
        public volatile uint M_SendedPacketsCnt;

        public volatile uint M_ReceivedPacketsCnt;

        public volatile uint M_SendedBytesCnt;

        public volatile uint M_ReceivedBytesCnt;

        /// <summary>
        /// Counts reconnect attempts through TryRestoreIOChannel that left the channel
        /// disconnected. M_GoodReconnectsCnt counts the ones that succeeded.
        /// </summary>
        public volatile uint M_TryReconnectsCnt;

        public volatile uint M_GoodReconnectsCnt;

        private Thread m_IOShedulerThread;

        private Thread m_IOStateReporterThread;

        private Thread m_SlaveTrDoneReporterThread;

        /// <summary>
        /// Main stop flag of the scheduler. It is checked before nearly every IO step and inside
        /// the sleep helpers, so clearing it ends the current exchange at the next step rather than
        /// at the end of a task.
        /// </summary>
        private volatile bool mv_IOShedulerDoWork;

        /// <summary>
        /// Loop flag of both reporter threads. Clearing it also stops them partway through a
        /// drained batch, and the undelivered events are dropped.
        /// </summary>
        private volatile bool mv_EventsSendersDoWork;

        /// <summary>
        /// Set true on start and false on stop together with mv_IOShedulerDoWork. It is exposed
        /// read/write through ISupportWorkingFlags.DoWork_OperationIO.
        /// </summary>
        private volatile bool mv_DoWork_OperationIO;

        /// <summary>
        /// Owned by the scheduler thread. GetAndProcessHighPriorityTransaction and
        /// RunAutoUpdateTransaction reuse it in turn, and they never run at the same time because
        /// both run only on that thread.
        /// </summary>
        private byte[] m_SndBufThr;

        private byte[] m_RcvBufThr;

        /// <summary>
        /// Incremented under the task-list lock, so the first task ID is 1. A returned 0 from
        /// AddHighPriorityTask_NonCopy therefore means nothing was queued.
        /// </summary>
        private ulong m_globalHighProirityTaskCounter;

        /// <summary>
        /// Starts at 1, so assigned slave IDs are positive. RemoveSlaveDeviceByID ignores IDs of 0
        /// or below.
        /// </summary>
        private int m_CntOfSlaveDeviceId = 1;

        /// <summary>
        /// FIFO queue of high-priority tasks, and also the monitor the scheduler waits on. Every
        /// producer pulses it, and the add and remove calls pulse it too so that a waiting
        /// scheduler wakes up and applies its commands.
        /// </summary>
        internal List<object> m_SharedHighPriorityTaskList = new List<object>();

        /// <summary>
        /// Holds pending commands for the scheduler: a LinkChannelSettingsA (switch channel), a
        /// SlaveDevice_v3 (add) or a removal Tuple. The scheduler drains it during its idle wait
        /// between polling cycles.
        /// </summary>
        private List<object> m_SharedCommandsList = new List<object>();

        /// <summary>
        /// Queue of data and channel-state events for IOReporterThreadImpl. Once it holds more than
        /// 200 entries, the oldest 100 are dropped before the next add, so a stalled reporter loses
        /// events instead of growing the list.
        /// </summary>
        private List<object> m_SharedIOStateEventsList = new List<object>();

        /// <summary>
        /// Shared by begin, complete and auto-update complete events. A single queue keeps their
        /// relative order for TransactionReporterThreadImpl, and the same 200/100 trimming applies.
        /// </summary>
        private List<object> m_SharedTrBeginAndDoneEventsList = new List<object>();

        /// <summary>
        /// Byte totals since the last Connected report. The no-data watchdog runs only when both
        /// are nonzero, so a connection that has never exchanged data is not restarted by it.
        /// </summary>
        private int m_SendedBytes_All;

        private int m_RcvBytes_All;

        /// <summary>
        /// If no ReceivedData report arrives for longer than this many milliseconds of hpetWatcher
        /// time, the watchdog in the polling loop restores the channel.
        /// </summary>
        private long m_MaxTimeMS_NoRcvData = 30000L;

        /// <summary>
        /// hpetWatcher milliseconds at the last ReceivedData report, including reports of zero
        /// bytes. The watchdog also resets it after each restore attempt.
        /// </summary>
        private long m_LastRcvData_TS;

        /// <summary>
        /// Copy of the scheduler's private slave list, kept for the gateway lookup on TCP threads
        /// under its own lock. Removal by ID deletes the same index from both lists, so both must
        /// keep the same order.
        /// </summary>
        private List<SlaveDevice_v3> m_SharedSlaveDevs = new List<SlaveDevice_v3>();

        /// <summary>
        /// Set on every outer pass from an as-cast of the current channel, so it is non-null only
        /// for that channel type. It is closed when the polling loop ends with an error.
        /// </summary>
        internal GALDELIX.IOChannels.IOChannel_ATModem_Small m_ATmodemIOChannel;

        private volatile bool mv_EnableShortTransactionsWhenAutoUpdate = true;

        public object Tag1;

        /// <summary>
        /// Second auto-update completion handler. The transaction reporter invokes it only while
        /// the enabled flag is set and the delegate is non-null.
        /// </summary>
        private AutoupdateTransactionCompleted m_AutoupdateTransactionCompleted_2;

        private volatile bool m_AutoupdateTransactionCompleted_2_Enabled;

        /// <summary>
        /// True while either the scheduler or the reporter threads are still flagged to run.
        /// </summary>
        public bool NeedStopAndDispose
        {
            get
            {
                return mv_EventsSendersDoWork || mv_IOShedulerDoWork;
            }
        }

        public AutoupdateTransactionCompleted AutoupdateTransactionCompleted_2
        {
            get
            {
                return this.m_AutoupdateTransactionCompleted_2;
            }
            // Clearing the flag before storing the delegate means the reporter skips the handler
            // while it is being replaced. A null assignment leaves the handler disabled.
            set
            {
                this.m_AutoupdateTransactionCompleted_2_Enabled = false;
                this.m_AutoupdateTransactionCompleted_2 = value;
                if (value != null)
                {
                    this.m_AutoupdateTransactionCompleted_2_Enabled = true;
                }
            }
        }

        /// <summary>
        /// The _THR1 events are raised on the IO reporter thread, and the _THR2 events and both
        /// auto-update handlers on the transaction reporter thread. SlaveDeviceAddedOrRemoved_MTHR
        /// is raised directly on the scheduler thread while it applies commands.
        /// </summary>
        public event DataSendedOrReceivedDLG DataSendedOrReceived_THR1;

        public event IOChannelStateChangedDLG IOChannelStateChanged_THR1;

        public event TransactionDoneEventDLG TransactionDone_THR2;

        public event TransactionBeginEventDLG TransactionBegin_THR2;

        public event SlaveDeviceAddedOrRemovedEventDLG SlaveDeviceAddedOrRemoved_MTHR;

        public event AutoupdateTransactionCompleted AutoupdateTransactionCompleted;

        public UniversalMasterDevice()
        {
        }

        /// <summary>
        /// Passed as the done delegate of every gateway task and called with the task's completion
        /// args. It writes the slave's answer back to the TCP client that sent the request. For
        /// results other than Done, ProtocolException and NoAnswer, nothing is sent to the client.
        /// </summary>
        private void TransactionDoneEventImpl_thrSafe(object sender, TransactionCompletedEventArgs args)
        {
            HPTask_TransactionFromTcpGateway gatewayTask = args.TrObject as HPTask_TransactionFromTcpGateway;
            if (gatewayTask != null && gatewayTask.Caller is VK_TcpSocket_Common)
            {
                VK_TcpSocket_Common socket = (VK_TcpSocket_Common)gatewayTask.Caller;
                string sendError;
                // Done and ProtocolException both carry a complete Modbus answer, normal or
                // exception, in RawData_Answer, which is forwarded unchanged.
                if (gatewayTask.LastTransactionResult == TransactionResult.Done || gatewayTask.LastTransactionResult == TransactionResult.ProtocolException)
                {
                    socket.SendData(gatewayTask.RawData_Answer, 0, gatewayTask.RawData_Answer.Length, 1000, out sendError);
                }
                else if (gatewayTask.LastTransactionResult == TransactionResult.NoAnswer)
                {
                    // Turns the stored request into a 9-byte Modbus exception reply. The length
                    // field becomes 3 (unit ID, function, exception code), the function code gets
                    // its high bit set, and the exception code 11 is "gateway target device failed
                    // to respond". The transaction ID and unit ID of the request are kept.
                    gatewayTask.RawData_Received[4] = 0;
                    gatewayTask.RawData_Received[5] = 3;
                    gatewayTask.RawData_Received[7] |= 128;
                    gatewayTask.RawData_Received[8] = 11;
                    socket.SendData(gatewayTask.RawData_Received, 0, 9, 1000, out sendError);
                }
                lock (this.MbTcp_DoneTransactionsList)
                {
                }
            }
        }

        /// <summary>
        /// Gateway entry point, called from TCP client threads. It returns the queued task, or null
        /// when the channel is not ready, no matching slave exists, or the slave is busy.
        /// _SlaveIsBusy tells the busy case apart from the others. On success the task is already
        /// in the high-priority queue with its ID assigned.
        /// </summary>
        public HighPriorityTask FindSlaveAndBeginRawTransaction_ThSafe(object caller, byte[] modbusTcpPacket, int dataSize, ushort deviceAddress, out bool _SlaveIsBusy)
        {
            HighPriorityTask transactionTask = null;
            _SlaveIsBusy = false;
            IModbusTCPSupport modbusTcpSlave = null;
            _SlaveIsBusy = false;
            if (this.M_ChannelReady)
            {
                lock (this.m_SharedSlaveDevs)
                {
                    int slaveIndex = 0;
                    // Linear search for the first slave that both supports Modbus TCP and has the
                    // requested address. A busy match stops the search, so another slave with the
                    // same address is never tried.
                    while (slaveIndex < this.m_SharedSlaveDevs.Count)
                    {
                        if (!(this.m_SharedSlaveDevs[slaveIndex] is IModbusTCPSupport) || this.m_SharedSlaveDevs[slaveIndex].Address != deviceAddress)
                        {
                            slaveIndex++;
                        }
                        else
                        {
                            _SlaveIsBusy = this.m_SharedSlaveDevs[slaveIndex].DeviceBusy;
                            if (_SlaveIsBusy)
                            {
                                break;
                            }
                            modbusTcpSlave = (IModbusTCPSupport)this.m_SharedSlaveDevs[slaveIndex];
                            break;
                        }
                    }
                }
                // The task is built outside the slave-list lock, so the scheduler's add or remove
                // commands are not held up by task creation.
                if (modbusTcpSlave != null)
                {
                    transactionTask = modbusTcpSlave.GetModbusTcpTransactionTask(caller, new TransactionDoneEventDLG(this.TransactionDoneEventImpl_thrSafe), modbusTcpPacket, dataSize);
                }
            }
            if (transactionTask != null)
            {
                this.AddHighPriorityTask_NonCopy(transactionTask);
            }
            return transactionTask;
        }

        /// <summary>
        /// Serves one Modbus TCP client until its socket closes, work is disabled or listening
        /// stops. It reads one MBAP-framed request at a time, validates it and queues it as a
        /// gateway task. The answer is sent later from TransactionDoneEventImpl_thrSafe, and only
        /// rejections are answered here.
        /// </summary>
        protected override void WorkWithConnectionImpl(VK_TcpSocket_Common ioVKSocket)
        {
            // Room for the 6-byte MBAP header plus the largest length a 16-bit field can hold (6 +
            // 65535).
            byte[] packet = new byte[65541];
            bool slaveIsBusy = false;
            do
            {
                string error;
                // Waits up to 10 s for incoming data. On timeout the loop only rechecks its exit
                // conditions and waits again.
                if (ioVKSocket.WaitAnswer(true, 10000, out error) != 0)
                {
                    int headerSize = ioVKSocket.ReceiveData(packet, 0, 6, 100, out error);
                    if (headerSize == 6)
                    {
                        // The MBAP length is big-endian and counts the unit ID plus the PDU. For
                        // example, bytes 00 06 mean 6 more bytes follow the header, so a 12-byte
                        // request.
                        ushort length = (ushort)((packet[4] << 8) + packet[5]);
                        // Bytes 2-3 are the Modbus protocol identifier, which must be zero. A
                        // length below 2 could not hold the unit ID and function code.
                        if (packet[2] == 0 && packet[3] == 0 && length >= 2 && length <= 65535)
                        {
                            int bodySize = ioVKSocket.ReceiveData(packet, 6, (int)length, 100, out error);
                            // The whole body must arrive within 100 ms, and the function code at
                            // byte 7 must be 1..127 (no exception bit). Anything else clears the
                            // receive buffer so the next read starts on a fresh header.
                            if (bodySize == length && packet[7] > 0 && packet[7] < 128)
                            {
                                // First data word of the PDU, big-endian. Together with function
                                // code 16 it selects the requests that are dropped without any
                                // reply.
                                ushort register = (ushort)((packet[8] << 8) + packet[9]);
                                // Write-multiple requests to register 4190 are not forwarded
                                if (packet[7] != 16 || register != 4190)
                                {
                                    // Byte 6, the MBAP unit ID, serves as the slave address, and
                                    // dataSize is the full header-plus-body length.
                                    HighPriorityTask highPriorityTask = this.FindSlaveAndBeginRawTransaction_ThSafe(ioVKSocket, packet, headerSize + bodySize, packet[6], out slaveIsBusy);
                                    if (slaveIsBusy || highPriorityTask == null)
                                    {
                                        // Immediate 9-byte exception reply built in place over the
                                        // request. It carries code 10 ("gateway path unavailable")
                                        // when no slave or task was found, or 12 when the matching
                                        // slave reported itself busy.
                                        packet[4] = 0;
                                        packet[5] = 3;
                                        packet[7] |= 128;
                                        packet[8] = (byte)(slaveIsBusy ? 12 : 10);
                                        ioVKSocket.SendData(packet, 0, 9, 1000, out error);
                                    }
                                }
                            }
                            else
                            {
                                ioVKSocket.ClearRxBuffer(out error);
                            }
                        }
                    }
                }
            }
            while (ioVKSocket.ChannelReady && ioVKSocket.WorkEnable && (this.mv_ListenEnable));
        }

        /// <summary>
        /// Mirrors the scheduler's stop flag for code that works through ISupportWorkingFlags.
        /// </summary>
        bool GALDELIX.DataIO.ISupportWorkingFlags.DoWork_Global
        {
            get
            {
                return this.mv_IOShedulerDoWork;
            }
        }

        bool GALDELIX.DataIO.ISupportWorkingFlags.DoWork_OperationIO
        {
            get
            {
                return this.mv_DoWork_OperationIO;
            }
            set
            {
                this.mv_DoWork_OperationIO = value;
            }
        }

        /// <summary>
        /// Forwards progress as a ReportProgress data event, with the percentage carried in the
        /// dataSize slot and no data bytes.
        /// </summary>
        void GALDELIX.DataIO.ISupportWorkingFlags.ProgressReport(object sender, long tick, int progress, string msg)
        {
            this.Report_DataSendedOrReceived(tick, IODataViewType.ReportProgress, null, 0, progress, msg, true);
        }

        /// <summary>
        /// Interruptible sleep used for coarse waits. It sleeps in 100 ms steps while the scheduler
        /// flag stays set, then sleeps the remainder, adding 10 ms when the remainder is not a
        /// multiple of 10. Example: 2035 ms gives 20 steps of 100 and then 45 ms; 2040 gives 20
        /// steps and 40 ms; a remainder of 5 gives 10 ms. It returns the flag, so callers can store
        /// it as "continue working".
        /// </summary>
        private bool MakeSleep_Fine10ms(int time_ms)
        {
            int fullSteps = time_ms / 100;
            int rest = time_ms % 100;
            while (fullSteps-- > 0 && this.mv_IOShedulerDoWork)
            {
                Thread.Sleep(100);
            }
            if (this.mv_IOShedulerDoWork && rest != 0)
            {
                if (rest <= 10)
                {
                    Thread.Sleep(10);
                }
                else
                {
                    int restOfTick = rest % 10;
                    Thread.Sleep(rest + (restOfTick == 0 ? 0 : 10));
                }
            }
            return this.mv_IOShedulerDoWork;
        }

        /// <summary>
        /// Deadline sleep measured on the shared stopwatch, used for protocol timing. Whole 200 ms
        /// chunks are slept while the flag stays set, then the remainder's full 10 ms ticks are
        /// slept, and the last part is waited out with Sleep(0) plus SpinWait until the deadline
        /// passes. Example: 457 ms gives 2×200, Sleep(50), then spinning for about 7 ms. A request
        /// that divides evenly by 200 skips the deadline spin.
        /// </summary>
        private bool MakeSleep_Fine_1ms(int time_ms, ref Stopwatch hpet_watcher_global)
        {
            long endTick = hpet_watcher_global.ElapsedMilliseconds + (long)time_ms;
            int fullSteps = time_ms / 200;
            int rest = time_ms % 200;
            while (fullSteps-- > 0 && this.mv_IOShedulerDoWork)
            {
                Thread.Sleep(200);
            }
            if (this.mv_IOShedulerDoWork && rest != 0)
            {
                int restOfTick;
                int ticks = Math.DivRem(rest, 10, out restOfTick);
                if (ticks > 0)
                {
                    Thread.Sleep(ticks * 10);
                }
                while (endTick - hpet_watcher_global.ElapsedMilliseconds > 0L)
                {
                    Thread.Sleep(0);
                    Thread.SpinWait(1000);
                }
            }
            return this.mv_IOShedulerDoWork;
        }

        /// <summary>
        /// True when the first three received bytes are 43 ('+'), the modem escape sequence. Used
        /// only on CSD modem channels to mark the answer as a loss of the data link instead of
        /// parsing it.
        /// </summary>
        private static bool IsModemEscapeSequence(byte[] buffer, int size)
        {
            return size >= 3 && buffer[0] == 43 && buffer[1] == 43 && buffer[2] == 43;
        }

        /// <summary>
        /// Takes at most one task from the high-priority queue and runs all of its request/answer
        /// exchanges on the channel. Each pass asks the task to write the next request, paces it
        /// after the previous packet, sends an optional preamble and then the request, waits for
        /// processing, reads the answer with echo removal, and lets the task parse it and move
        /// trIndex. When the task ends, a completion event goes out. It returns the last channel
        /// error text, or null when nothing ran.
        /// </summary>
        private string GetAndProcessHighPriorityTransaction(int maxWaitNewTaskTime_MS, ref Stopwatch hpet_watcher_global, ref Stopwatch hpet_watcher_packet_to_packet, VK_IOchannel iIOChannel)
        {
            string error = null;
            object nextTask = null;
            int tasksInQueue = 0;
            lock (this.m_SharedHighPriorityTaskList)
            {
                // With maxWaitNewTaskTime_MS below 10 the queue is only polled. Otherwise
                // Monitor.Wait releases the lock until a pulse or the timeout. A pulse can come
                // from a command or a clear and leave the queue empty, so the count is checked
                // again after waking.
                if (this.m_SharedHighPriorityTaskList.Count != 0)
                {
                    nextTask = this.m_SharedHighPriorityTaskList[0];
                    this.m_SharedHighPriorityTaskList.RemoveAt(0);
                }
                else if (maxWaitNewTaskTime_MS >= 10 && Monitor.Wait(this.m_SharedHighPriorityTaskList, maxWaitNewTaskTime_MS))
                {
                    if (this.m_SharedHighPriorityTaskList.Count != 0)
                    {
                        nextTask = this.m_SharedHighPriorityTaskList[0];
                        this.m_SharedHighPriorityTaskList.RemoveAt(0);
                    }
                }
                // Stored on the task so its handlers can see how many tasks were still queued
                // behind it.
                tasksInQueue = this.m_SharedHighPriorityTaskList.Count;
            }
            // A queue entry that is not a HighPriorityTask has already been removed, so it is
            // simply discarded.
            if (nextTask is HighPriorityTask)
            {
                HighPriorityTask highPriorityTask = (HighPriorityTask)nextTask;
                highPriorityTask.Progress100 = 0;
                highPriorityTask.TaskQuantity_WaitInQueue = tasksInQueue;
                // Task age in seconds is (now − CreateTaskTS) / Frequency. For example, a task
                // stamped 2.5 s ago with TaskMaxTimeToLife_Sec = 2 is failed with TaskLifeTimeout
                // and no IO is done for it.
                if (Stopwatch.Frequency != 0L && (double)(Stopwatch.GetTimestamp() - highPriorityTask.CreateTaskTS) / (double)Stopwatch.Frequency > highPriorityTask.TaskMaxTimeToLife_Sec)
                {
                    highPriorityTask.LastTrResultTxt = string.Format("Время жизни ({0:N3} сек) задания №{1} истекло", highPriorityTask.TaskMaxTimeToLife_Sec, highPriorityTask.TaskID);
                    highPriorityTask.LastTransactionResult = TransactionResult.TaskLifeTimeout;
                    // The task source receives the finished task before the completion event is
                    // queued. While stopping, even the expiry goes unreported.
                    if (this.mv_IOShedulerDoWork)
                    {
                        long timeoutTick = hpet_watcher_global.ElapsedMilliseconds;
                        highPriorityTask.TaskSource.LoadCompletedHighPriorityTask_TSAFE(highPriorityTask);
                        this.Report_TransactionComplete(timeoutTick, timeoutTick, highPriorityTask.TaskSource, highPriorityTask.LastTransactionResult, highPriorityTask);
                        this.Report_DataSendedOrReceived(timeoutTick, IODataViewType.Message, null, 0, 0, highPriorityTask.LastTrResultTxt, true);
                    }
                    return error;
                }
                int trIndex = 0;
                int waitBeforeSend = 0;
                int requestSize;
                // Start time for the begin event and for the duration in the completion message.
                long beginTick = hpet_watcher_global.ElapsedMilliseconds;
                int? maxTransactionsCount = highPriorityTask.MaxTransactionsCount;
                string beginMsg = maxTransactionsCount.HasValue ? string.Format("Групповая транзакция №{0} (операций: {1}) начата", highPriorityTask.TaskID, maxTransactionsCount.Value) : string.Format("Групповая транзакция №{0} начата", highPriorityTask.TaskID);
                this.Report_DataSendedOrReceived(beginTick, IODataViewType.Message, null, 0, 0, beginMsg, true);
                highPriorityTask.LastTransactionResult = TransactionResult.Undefined;
                this.Report_TransactionBegin(beginTick, highPriorityTask.TaskSource, highPriorityTask);
                do
                {
                    int answerTimeout;
                    int expectedAnswerSize;
                    string requestInfo;
                    // The return value is the request length: a positive value is sent, 0 means no
                    // request this pass, and a negative value marks the task ServerError. The task
                    // also supplies the answer timeout, the fixed answer size and a text for the
                    // log, and may change trIndex.
                    requestSize = highPriorityTask.WriteCommandToSndBuf(hpet_watcher_global.ElapsedMilliseconds, ref trIndex, this.m_SndBufThr, out answerTimeout, out expectedAnswerSize, out requestInfo);
                    bool needSuppressEcho = highPriorityTask.TaskSource.NeedSuppressEcho;
                    if (requestSize > 0)
                    {
                        // Keeps at least PacketToPacketInterval_MS between packets, measured from
                        // the last received answer or failed send. Example: an interval of 50 ms
                        // with 20 ms elapsed sleeps 30 ms; with 60 ms elapsed it does not wait.
                        waitBeforeSend = (int)((long)highPriorityTask.TaskSource.IOTimings.PacketToPacketInterval_MS - hpet_watcher_packet_to_packet.ElapsedMilliseconds);
                        if (waitBeforeSend > 0)
                        {
                            this.MakeSleep_Fine_1ms(waitBeforeSend, ref hpet_watcher_global);
                        }
                        int sentSize = 0;
                        // The preamble byte is written just past the request in the send buffer
                        // and sent alone (offset requestSize, one byte), then PreambleInterval_MS
                        // is waited. When echo suppression is on, the receive buffer is cleared so
                        // the echoed preamble is not read as an answer.
                        if (this.mv_IOShedulerDoWork && highPriorityTask.TaskSource.PreambleByte.HasValue)
                        {
                            this.m_SndBufThr[requestSize] = highPriorityTask.TaskSource.PreambleByte.Value;
                            sentSize = iIOChannel.Send(hpet_watcher_global, this.m_SndBufThr, requestSize, 1, 0, out error);
                            this.M_SendedPacketsCnt++;
                            this.M_SendedBytesCnt++;
                            this.Report_DataSendedOrReceived(hpet_watcher_global.ElapsedMilliseconds, IODataViewType.SendedData, this.m_SndBufThr, requestSize, sentSize, "Преамбула отправлена", false);
                            this.MakeSleep_Fine_1ms(highPriorityTask.TaskSource.PreambleInterval_MS, ref hpet_watcher_global);
                            if (needSuppressEcho)
                            {
                                iIOChannel.ClearRxBuffer();
                            }
                        }
                        int receivedSize = 0;
                        // Reset so that the preamble byte is not counted as part of the request
                        // when sentSize is compared with requestSize.
                        sentSize = 0;
                        if (this.mv_IOShedulerDoWork && iIOChannel.IsConnected)
                        {
                            // Progress in percent from the transaction index, for example trIndex
                            // 3 of 12 gives 25. It is reported only while trIndex is below the
                            // announced count.
                            if (maxTransactionsCount.HasValue && trIndex < maxTransactionsCount.Value && maxTransactionsCount.Value > 0)
                            {
                                int progress = (int)((float)trIndex * 100f / (float)maxTransactionsCount.Value);
                                if (progress >= 0 && progress <= 100)
                                {
                                    highPriorityTask.Progress100 = progress;
                                    this.Report_DataSendedOrReceived(hpet_watcher_global.ElapsedMilliseconds, IODataViewType.Message, null, 0, progress, requestInfo, false);
                                }
                            }
                            // Drops any stale bytes, so the first bytes read after sending belong
                            // to this exchange or to its echo.
                            iIOChannel.ClearRxBuffer();
                            long sendBeginTick = hpet_watcher_global.ElapsedMilliseconds;
                            sentSize = iIOChannel.Send(hpet_watcher_global, this.m_SndBufThr, 0, requestSize, 0, out error);
                            this.M_SendedPacketsCnt++;
                            this.M_SendedBytesCnt += (uint)sentSize;
                            long sendDuration = hpet_watcher_global.ElapsedMilliseconds - sendBeginTick;
                            // Time the device needs before an answer can exist: its minimum
                            // processing time plus the channel's transfer delay in both
                            // directions. For example, 20 + 2×15 = 50 ms. The send event wakes the
                            // reporter only when this wait exceeds 100 ms; otherwise it waits for
                            // the next pulse.
                            int processTime = highPriorityTask.TaskSource.IOTimings.MinimumTimeToProcessRequest_MS + 2 * iIOChannel.MinDataTransferDelay_MS;
                            this.Report_DataSendedOrReceived(hpet_watcher_global.ElapsedMilliseconds, IODataViewType.SendedData, this.m_SndBufThr, 0, sentSize, requestInfo, processTime > 100);
                            // Only a complete send without error goes on to the answer phase and
                            // ProcessAnswer. A short send is handled in the else branch below and
                            // leaves trIndex as it was.
                            if (sentSize == requestSize && string.IsNullOrEmpty(error))
                            {
                                if (processTime > 0)
                                {
                                    this.MakeSleep_Fine_1ms(processTime, ref hpet_watcher_global);
                                }
                                // An expectedAnswerSize of 0 means no answer is read, and
                                // ProcessAnswer then receives a received size of 0.
                                if (this.mv_IOShedulerDoWork && expectedAnswerSize > 0)
                                {
                                    this.Report_DataSendedOrReceived(hpet_watcher_global.ElapsedMilliseconds, IODataViewType.WaitAnswer, null, 0, answerTimeout, null, true);
                                    receivedSize = 0;
                                    long waitBeginTick = hpet_watcher_global.ElapsedMilliseconds;
                                    int availableSize = iIOChannel.WaitAnswer(hpet_watcher_global, false, answerTimeout, out error);
                                    long waitDuration = hpet_watcher_global.ElapsedMilliseconds - waitBeginTick;
                                    if (this.mv_IOShedulerDoWork && availableSize > 0)
                                    {
                                        int readSize = iIOChannel.ReceiveNext(hpet_watcher_global, this.m_RcvBufThr, 0, expectedAnswerSize, 0, out error);
                                        // Bytes are treated as a possible echo only when echo
                                        // suppression is on, at least the request's length is
                                        // waiting, and they arrived within 10 ms after a
                                        // processing wait of at least 10 ms. In that case they
                                        // arrived too soon to be the device's answer, and the
                                        // bytes read so far must also equal the request.
                                        bool isEcho = needSuppressEcho && availableSize >= sentSize && waitDuration <= 10L && processTime >= 10;
                                        for (int i = 0; isEcho && i < readSize; i++)
                                        {
                                            isEcho = this.m_RcvBufThr[i] == this.m_SndBufThr[i];
                                        }
                                        if (this.mv_IOShedulerDoWork && isEcho)
                                        {
                                            // If fewer bytes than the request were read, the rest
                                            // of the echo is read so the whole request can be
                                            // compared.
                                            if (availableSize > readSize && readSize < sentSize)
                                            {
                                                readSize += iIOChannel.ReceiveNext(hpet_watcher_global, this.m_RcvBufThr, readSize, sentSize - readSize, 0, out error);
                                            }
                                            for (int i = 0; isEcho && i < readSize && i < sentSize; i++)
                                            {
                                                isEcho = this.m_RcvBufThr[i] == this.m_SndBufThr[i];
                                            }
                                            if (isEcho)
                                            {
                                                // Removes the echo by shifting the bytes that follow
                                                // it to the start of the buffer. For example, with 8
                                                // bytes sent and 15 read, the 7 answer bytes move to
                                                // index 0 and readSize becomes 7.
                                                if (readSize > sentSize)
                                                {
                                                    readSize -= sentSize;
                                                    for (int i = 0; i < readSize; i++)
                                                    {
                                                        this.m_RcvBufThr[i] = this.m_RcvBufThr[i + sentSize];
                                                    }
                                                }
                                                // Nothing but the echo arrived, so the method waits
                                                // again, with the full timeout, for the real answer.
                                                if (this.mv_IOShedulerDoWork && readSize == sentSize)
                                                {
                                                    readSize = 0;
                                                    availableSize = iIOChannel.WaitAnswer(hpet_watcher_global, false, answerTimeout, out error);
                                                    if (this.mv_IOShedulerDoWork && availableSize > 0)
                                                    {
                                                        readSize = iIOChannel.ReceiveNext(hpet_watcher_global, this.m_RcvBufThr, 0, expectedAnswerSize, 0, out error);
                                                    }
                                                }
                                            }
                                        }
                                        // A read shorter than expectedAnswerSize leaves
                                        // receivedSize at 0, so ProcessAnswer sees a short answer
                                        // as no answer. Once the fixed part is in,
                                        // GetLastDataBlockSize lets the task ask for a variable
                                        // tail. Without a tail, and if there was no echo, whatever
                                        // else is waiting is read, up to the end of the buffer.
                                        if (this.mv_IOShedulerDoWork && readSize >= expectedAnswerSize)
                                        {
                                            receivedSize = readSize;
                                            int lastDataBlockSize = highPriorityTask.GetLastDataBlockSize(trIndex, this.m_SndBufThr, this.m_RcvBufThr, readSize);
                                            if (this.mv_IOShedulerDoWork && lastDataBlockSize > 0)
                                            {
                                                readSize = iIOChannel.ReceiveNext(hpet_watcher_global, this.m_RcvBufThr, readSize, lastDataBlockSize, 0, out error);
                                                receivedSize += readSize;
                                            }
                                            else if (this.mv_IOShedulerDoWork && !isEcho)
                                            {
                                                readSize = iIOChannel.ReceiveNext(hpet_watcher_global, this.m_RcvBufThr, readSize, this.m_RcvBufThr.Length - readSize, 0, out error);
                                                receivedSize += readSize;
                                            }
                                        }
                                        // Counted as one received packet whenever any data was
                                        // available, even if it was rejected as too short.
                                        this.M_ReceivedPacketsCnt++;
                                        this.M_ReceivedBytesCnt += (uint)receivedSize;
                                        // Restarting here makes the pacing interval for the next
                                        // request count from the end of this answer.
                                        hpet_watcher_packet_to_packet.Restart();
                                        this.Report_DataSendedOrReceived(hpet_watcher_global.ElapsedMilliseconds, IODataViewType.ReceivedData, this.m_RcvBufThr, 0, receivedSize, error, true);
                                    }
                                }
                                // On a CSD modem, an answer starting with the escape sequence
                                // means the data link is gone, so the exchange is marked
                                // ChannelNotReady without calling ProcessAnswer.
                                if (iIOChannel.ChannelType == IOChannelType.Serial_ATModem_CSD && IsModemEscapeSequence(this.m_RcvBufThr, receivedSize))
                                {
                                    highPriorityTask.LastTransactionResult = TransactionResult.ChannelNotReady;
                                }
                                else
                                {
                                    // ProcessAnswer decides the result and moves trIndex. A
                                    // negative trIndex ends the task loop.
                                    highPriorityTask.LastTransactionResult = highPriorityTask.ProcessAnswer(hpet_watcher_global.ElapsedMilliseconds, ref trIndex, this.m_SndBufThr, sentSize, this.m_RcvBufThr, receivedSize);
                                }
                                // A channel that dropped during the exchange overrides whatever
                                // result the answer produced.
                                if (iIOChannel.ConnectionState != ConnectionStateEnum.Connected && highPriorityTask.LastTransactionResult != TransactionResult.ChannelNotReady)
                                {
                                    highPriorityTask.LastTransactionResult = TransactionResult.ChannelNotReady;
                                }
                                highPriorityTask.TaskSource.UpdateDeviceState_ByTrResult(highPriorityTask.LastTransactionResult, iIOChannel.ConnectionState == ConnectionStateEnum.Connected);
                            }
                            else if (sentSize > 0)
                            {
                                // After a short send, at least one 10 ms tick passes before the
                                // loop asks the task for a request again.
                                if (sendDuration < 10L)
                                {
                                    this.MakeSleep_Fine10ms(10);
                                }
                                hpet_watcher_packet_to_packet.Restart();
                            }
                        }
                        else if (!iIOChannel.IsConnected)
                        {
                            highPriorityTask.LastTransactionResult = TransactionResult.ChannelNotReady;
                            break;
                        }
                    }
                    else
                    {
                        // No request was produced. A negative size becomes ServerError, while a
                        // size of 0 keeps the current result and ends the loop through its
                        // condition.
                        if (requestSize < 0)
                        {
                            highPriorityTask.LastTransactionResult = TransactionResult.ServerError;
                        }
                        if (iIOChannel.ConnectionState != ConnectionStateEnum.Connected && highPriorityTask.LastTransactionResult != TransactionResult.ChannelNotReady)
                        {
                            highPriorityTask.LastTransactionResult = TransactionResult.ChannelNotReady;
                        }
                        highPriorityTask.TaskSource.UpdateDeviceState_ByTrResult(highPriorityTask.LastTransactionResult, iIOChannel.ConnectionState == ConnectionStateEnum.Connected);
                    }
                }
                while (this.mv_IOShedulerDoWork && highPriorityTask.TaskWorkEnabled && trIndex >= 0 && requestSize > 0);
                // While stopping, no completion is reported at all and the task source does not
                // get the task back.
                if (this.mv_IOShedulerDoWork)
                {
                    long doneTick = hpet_watcher_global.ElapsedMilliseconds;
                    // A task whose TaskWorkEnabled was cleared ends as Cancelled, whatever its
                    // last exchange returned.
                    if (!highPriorityTask.TaskWorkEnabled)
                    {
                        highPriorityTask.LastTransactionResult = TransactionResult.Cancelled;
                        highPriorityTask.LastTrResultTxt = "Отменено";
                    }
                    // For write tasks the final result is also copied to every variable group of
                    // the device, so groups show the write's outcome.
                    if (highPriorityTask is HPTask_WriteSingleVariable || highPriorityTask is HPTask_WriteVariablesList)
                    {
                        for (int groupIndex = 0; groupIndex < highPriorityTask.TaskSource.GroupsOfVariables.Count; groupIndex++)
                        {
                            highPriorityTask.TaskSource.GroupsOfVariables[groupIndex].LastTransactionResult = highPriorityTask.LastTransactionResult;
                        }
                    }
                    highPriorityTask.TaskSource.LoadCompletedHighPriorityTask_TSAFE(highPriorityTask);
                    this.Report_TransactionComplete(beginTick, doneTick, highPriorityTask.TaskSource, highPriorityTask.LastTransactionResult, highPriorityTask);
                    this.Report_DataSendedOrReceived(doneTick, IODataViewType.Message, null, 100, 100, string.Format("Групповая транзакция №{0} завершена за {1} мс", highPriorityTask.TaskID, doneTick - beginTick), true);
                }
            }
            return error;
        }

        /// <summary>
        /// Runs one auto-update read on the scheduler thread. The exchange sequence (pacing,
        /// preamble, echo removal, tail read, escape check) matches
        /// GetAndProcessHighPriorityTransaction, but there are no progress or transaction events
        /// and no lifetime check. It returns the last channel error text, or the cancel text when
        /// the task was cancelled. Any non-empty result tells ProcessAUGroups_SingleDevice not to
        /// reschedule the groups.
        /// </summary>
        private string RunAutoUpdateTransaction(HPTask_ReadListOfVariables task, VK_IOchannel iIOChannel, Stopwatch hpet_watcher_local, Stopwatch hpet_watcher_packet_to_packet)
        {
            string error = null;
            task.Progress100 = 0;
            int requestSize;
            int trIndex = 0;
            int waitBeforeSend = 0;
            task.LastTransactionResult = TransactionResult.Undefined;
            do
            {
                int answerTimeout;
                int expectedAnswerSize;
                string requestInfo;
                requestSize = task.WriteCommandToSndBuf(hpet_watcher_local.ElapsedMilliseconds, ref trIndex, this.m_SndBufThr, out answerTimeout, out expectedAnswerSize, out requestInfo);
                bool needSuppressEcho = task.TaskSource.NeedSuppressEcho;
                if (requestSize > 0)
                {
                    waitBeforeSend = (int)((long)task.TaskSource.IOTimings.PacketToPacketInterval_MS - hpet_watcher_packet_to_packet.ElapsedMilliseconds);
                    if (waitBeforeSend > 0)
                    {
                        this.MakeSleep_Fine_1ms(waitBeforeSend, ref hpet_watcher_local);
                    }
                    int sentSize = 0;
                    if (this.mv_IOShedulerDoWork && task.TaskSource.PreambleByte.HasValue)
                    {
                        this.m_SndBufThr[requestSize] = task.TaskSource.PreambleByte.Value;
                        sentSize = iIOChannel.Send(hpet_watcher_local, this.m_SndBufThr, requestSize, 1, 0, out error);
                        this.M_SendedPacketsCnt++;
                        this.M_SendedBytesCnt++;
                        this.Report_DataSendedOrReceived(hpet_watcher_local.ElapsedMilliseconds, IODataViewType.SendedData, this.m_SndBufThr, requestSize, sentSize, "Преамбула отправлена", false);
                        this.MakeSleep_Fine_1ms(task.TaskSource.PreambleInterval_MS, ref hpet_watcher_local);
                        if (needSuppressEcho)
                        {
                            iIOChannel.ClearRxBuffer();
                        }
                    }
                    int receivedSize = 0;
                    sentSize = 0;
                    if (this.mv_IOShedulerDoWork && iIOChannel.IsConnected)
                    {
                        iIOChannel.ClearRxBuffer();
                        long sendBeginTick = hpet_watcher_local.ElapsedMilliseconds;
                        sentSize = iIOChannel.Send(hpet_watcher_local, this.m_SndBufThr, 0, requestSize, 0, out error);
                        this.M_SendedPacketsCnt++;
                        this.M_SendedBytesCnt += (uint)sentSize;
                        long sendDuration = hpet_watcher_local.ElapsedMilliseconds - sendBeginTick;
                        int processTime = task.TaskSource.IOTimings.MinimumTimeToProcessRequest_MS + 2 * iIOChannel.MinDataTransferDelay_MS;
                        this.Report_DataSendedOrReceived(hpet_watcher_local.ElapsedMilliseconds, IODataViewType.SendedData, this.m_SndBufThr, 0, sentSize, requestInfo, processTime > 100);
                        if (sentSize == requestSize && string.IsNullOrEmpty(error))
                        {
                            if (processTime > 0)
                            {
                                this.MakeSleep_Fine_1ms(processTime, ref hpet_watcher_local);
                            }
                            if (this.mv_IOShedulerDoWork && expectedAnswerSize > 0)
                            {
                                this.Report_DataSendedOrReceived(hpet_watcher_local.ElapsedMilliseconds, IODataViewType.WaitAnswer, null, 0, answerTimeout, null, true);
                                receivedSize = 0;
                                long waitBeginTick = hpet_watcher_local.ElapsedMilliseconds;
                                int availableSize = iIOChannel.WaitAnswer(hpet_watcher_local, false, answerTimeout, out error);
                                long waitDuration = hpet_watcher_local.ElapsedMilliseconds - waitBeginTick;
                                if (this.mv_IOShedulerDoWork && availableSize > 0)
                                {
                                    int readSize = iIOChannel.ReceiveNext(hpet_watcher_local, this.m_RcvBufThr, 0, expectedAnswerSize, 0, out error);
                                    bool isEcho = needSuppressEcho && availableSize >= sentSize && waitDuration <= 10L && processTime >= 10;
                                    for (int i = 0; isEcho && i < readSize; i++)
                                    {
                                        isEcho = this.m_RcvBufThr[i] == this.m_SndBufThr[i];
                                    }
                                    if (this.mv_IOShedulerDoWork & isEcho)
                                    {
                                        if (availableSize > readSize && readSize < sentSize)
                                        {
                                            readSize += iIOChannel.ReceiveNext(hpet_watcher_local, this.m_RcvBufThr, readSize, sentSize - readSize, 0, out error);
                                        }
                                        for (int i = 0; isEcho && i < readSize && i < sentSize; i++)
                                        {
                                            isEcho = this.m_RcvBufThr[i] == this.m_SndBufThr[i];
                                        }
                                        if (isEcho)
                                        {
                                            if (readSize > sentSize)
                                            {
                                                readSize -= sentSize;
                                                for (int i = 0; i < readSize; i++)
                                                {
                                                    this.m_RcvBufThr[i] = this.m_RcvBufThr[i + sentSize];
                                                }
                                            }
                                            if (this.mv_IOShedulerDoWork && readSize == sentSize)
                                            {
                                                readSize = 0;
                                                availableSize = iIOChannel.WaitAnswer(hpet_watcher_local, false, answerTimeout, out error);
                                                if (this.mv_IOShedulerDoWork && availableSize > 0)
                                                {
                                                    readSize = iIOChannel.ReceiveNext(hpet_watcher_local, this.m_RcvBufThr, 0, expectedAnswerSize, 0, out error);
                                                }
                                            }
                                        }
                                    }
                                    if (this.mv_IOShedulerDoWork && readSize >= expectedAnswerSize)
                                    {
                                        receivedSize = readSize;
                                        int lastDataBlockSize = task.GetLastDataBlockSize(trIndex, this.m_SndBufThr, this.m_RcvBufThr, readSize);
                                        if (lastDataBlockSize > 0)
                                        {
                                            readSize = iIOChannel.ReceiveNext(hpet_watcher_local, this.m_RcvBufThr, readSize, lastDataBlockSize, 0, out error);
                                            receivedSize += readSize;
                                        }
                                        else if (!isEcho)
                                        {
                                            // With no tail size known and no echo, whatever else
                                            // is waiting is appended, limited to the free space
                                            // left in the receive buffer.
                                            readSize = iIOChannel.ReceiveNext(hpet_watcher_local, this.m_RcvBufThr, readSize, this.m_RcvBufThr.Length - receivedSize, 0, out error);
                                            receivedSize += readSize;
                                        }
                                    }
                                    this.M_ReceivedPacketsCnt++;
                                    this.M_ReceivedBytesCnt += (uint)receivedSize;
                                    hpet_watcher_packet_to_packet.Restart();
                                    this.Report_DataSendedOrReceived(hpet_watcher_local.ElapsedMilliseconds, IODataViewType.ReceivedData, this.m_RcvBufThr, 0, receivedSize, error, true);
                                }
                            }
                            if (iIOChannel.ChannelType == IOChannelType.Serial_ATModem_CSD && IsModemEscapeSequence(this.m_RcvBufThr, receivedSize))
                            {
                                task.LastTransactionResult = TransactionResult.ChannelNotReady;
                            }
                            else
                            {
                                task.LastTransactionResult = task.ProcessAnswer(hpet_watcher_local.ElapsedMilliseconds, ref trIndex, this.m_SndBufThr, sentSize, this.m_RcvBufThr, receivedSize);
                            }
                            if (iIOChannel.ConnectionState != ConnectionStateEnum.Connected && task.LastTransactionResult != TransactionResult.ChannelNotReady)
                            {
                                task.LastTransactionResult = TransactionResult.ChannelNotReady;
                            }
                            task.TaskSource.UpdateDeviceState_ByTrResult(task.LastTransactionResult, iIOChannel.ConnectionState == ConnectionStateEnum.Connected);
                        }
                        else if (sentSize > 0)
                        {
                            if (sendDuration < 10L)
                            {
                                this.MakeSleep_Fine10ms(10);
                            }
                            hpet_watcher_packet_to_packet.Restart();
                        }
                        // In a do-while, continue jumps to the loop condition. The result handling
                        // after this block therefore runs only for passes where the task produced
                        // no request.
                        continue;
                    }
                    // A lost channel ends the read and leaves LastTransactionResult as the last
                    // exchange set it.
                    if (!iIOChannel.IsConnected)
                    {
                        break;
                    }
                    continue;
                }
                if (requestSize < 0)
                {
                    task.LastTransactionResult = TransactionResult.ServerError;
                }
                if (iIOChannel.ConnectionState != ConnectionStateEnum.Connected && task.LastTransactionResult != TransactionResult.ChannelNotReady)
                {
                    task.LastTransactionResult = TransactionResult.ChannelNotReady;
                }
                task.TaskSource.UpdateDeviceState_ByTrResult(task.LastTransactionResult, iIOChannel.ConnectionState == ConnectionStateEnum.Connected);
            }
            while (this.mv_IOShedulerDoWork && task.TaskWorkEnabled && trIndex >= 0 && requestSize >= 0);
            // Returning the cancel text as the error keeps the caller from rescheduling the groups
            // after a cancelled read.
            if (!task.TaskWorkEnabled)
            {
                task.LastTransactionResult = TransactionResult.Cancelled;
                task.LastTrResultTxt = "Отменено";
                error = task.LastTrResultTxt;
            }
            return error;
        }

        /// <summary>
        /// Queues a channel state event and always wakes the IO reporter. A Connected state first
        /// resets both byte totals, so the no-data watchdog only considers traffic on the new
        /// connection.
        /// </summary>
        private void Report_IOChannelStateChanged(long tick_MS, ConnectionStateEnum iOChannelState, string remoteEndPointStr, IOChannelType chType)
        {
            if (iOChannelState == ConnectionStateEnum.Connected)
            {
                this.m_SendedBytes_All = 0;
                this.m_RcvBytes_All = 0;
            }
            this.M_IOChannelState = iOChannelState;
            lock (this.m_SharedIOStateEventsList)
            {
                if (this.m_SharedIOStateEventsList.Count > 200)
                {
                    this.m_SharedIOStateEventsList.RemoveRange(0, 100);
                }
                // An empty remote end point is stored as null. Otherwise the text is copied into
                // the event.
                this.m_SharedIOStateEventsList.Add(new IOChannelStateChangedEventArgs(tick_MS, iOChannelState, string.IsNullOrEmpty(remoteEndPointStr) ? null : string.Copy(remoteEndPointStr), chType));
                Monitor.Pulse(this.m_SharedIOStateEventsList);
            }
        }

        /// <summary>
        /// Updates the byte totals and the last-receive time used by the watchdog, then queues a
        /// data event. The bytes are rendered by BitConverter.ToString, so 0x01, 0x03 becomes
        /// "01-03". A null buffer or a size of 0 or less yields null data. When withPulse is false
        /// the event waits for the next pulse or the reporter's 5 s timeout.
        /// </summary>
        private void Report_DataSendedOrReceived(long tick_MS, IODataViewType _MsgType, byte[] dataBuf, int dataOffset, int dataSize, string msg, bool withPulse = true)
        {
            if (_MsgType == IODataViewType.SendedData)
            {
                this.m_SendedBytes_All = this.m_SendedBytes_All + dataSize;
            }
            else if (_MsgType == IODataViewType.ReceivedData)
            {
                this.m_LastRcvData_TS = tick_MS;
                this.m_RcvBytes_All = this.m_RcvBytes_All + dataSize;
            }
            string dataHex = (dataBuf == null || dataSize <= 0 ? null : BitConverter.ToString(dataBuf, dataOffset, dataSize));
            string msgCopy = (string.IsNullOrEmpty(msg) ? null : string.Copy(msg));
            lock (this.m_SharedIOStateEventsList)
            {
                if (this.m_SharedIOStateEventsList.Count > 200)
                {
                    this.m_SharedIOStateEventsList.RemoveRange(0, 100);
                }
                this.m_SharedIOStateEventsList.Add(new DataSendedOrReceivedEventArgs(tick_MS, _MsgType, dataSize, dataHex, msgCopy, null));
                if (withPulse)
                {
                    Monitor.Pulse(this.m_SharedIOStateEventsList);
                }
            }
        }

        /// <summary>
        /// Queued on the same list as completion events, so the reporter always sees a task's begin
        /// before its completion.
        /// </summary>
        private void Report_TransactionBegin(long beginTrTick, SlaveDevice_v3 target, object trObj)
        {
            lock (this.m_SharedTrBeginAndDoneEventsList)
            {
                if (this.m_SharedTrBeginAndDoneEventsList.Count > 200)
                {
                    this.m_SharedTrBeginAndDoneEventsList.RemoveRange(0, 100);
                }
                this.m_SharedTrBeginAndDoneEventsList.Add(new TransactionBeginEventArgs(target, beginTrTick, trObj));
                Monitor.Pulse(this.m_SharedTrBeginAndDoneEventsList);
            }
        }

        private void Report_TransactionComplete(long beginTrTick, long doneTrTick, SlaveDevice_v3 target, TransactionResult trResult, object trObj)
        {
            lock (this.m_SharedTrBeginAndDoneEventsList)
            {
                if (this.m_SharedTrBeginAndDoneEventsList.Count > 200)
                {
                    this.m_SharedTrBeginAndDoneEventsList.RemoveRange(0, 100);
                }
                this.m_SharedTrBeginAndDoneEventsList.Add(new TransactionCompletedEventArgs(target, beginTrTick, doneTrTick, trResult, trObj));
                Monitor.Pulse(this.m_SharedTrBeginAndDoneEventsList);
            }
        }

        /// <summary>
        /// Auto-update completion event. auGrpsMask carries one bit per group that contributed
        /// variables to the read, and _LastUpdatedEndTime is the wall-clock value passed by the
        /// caller.
        /// </summary>
        private void Report_AUTransactionComplete(long beginTrTick, long doneTrTick, DateTime _LastUpdatedEndTime, SlaveDevice_v3 target, TransactionResult trResult, int auGrpsMask)
        {
            lock (this.m_SharedTrBeginAndDoneEventsList)
            {
                if (this.m_SharedTrBeginAndDoneEventsList.Count > 200)
                {
                    this.m_SharedTrBeginAndDoneEventsList.RemoveRange(0, 100);
                }
                this.m_SharedTrBeginAndDoneEventsList.Add(new AUTransactionCompletedEventArgs(target, beginTrTick, doneTrTick, _LastUpdatedEndTime, trResult, auGrpsMask));
                Monitor.Pulse(this.m_SharedTrBeginAndDoneEventsList);
            }
        }

        /// <summary>
        /// Reads all due auto-update variables of one device in a single list-read task. It then
        /// reschedules each due group and returns the earliest next due tick on hpetWatcher. If no
        /// group was rescheduled, because nothing was due, nothing enabled, or the read returned an
        /// error, it returns long.MaxValue. auVariablesCashe is a list reused by the caller and is
        /// cleared here before use.
        /// </summary>
        private long ProcessAUGroups_SingleDevice(long tickmsBeforeCall, Stopwatch hpet_watcher_local, Stopwatch hpet_watcher_packet_to_packet, SlaveDevice_v3 slaveDevice, VK_IOchannel iIOChannel, List<ASlaveVariable> auVariablesCashe)
        {
            AutoUpdatingGroup group;
            long nextUpdateTick = long.MaxValue;
            // If none of the four groups has its update flag set, nothing is read and
            // long.MaxValue is returned.
            if (slaveDevice.auto_DataTableVariables.mv_UpdateEnabled || slaveDevice.auto_HeaderVariables.mv_UpdateEnabled || slaveDevice.auto_TrendsVariables.mv_UpdateEnabled || slaveDevice.auto_UserFormVariables.mv_UpdateEnabled)
            {
                auVariablesCashe.Clear();
                group = slaveDevice.auto_DataTableVariables;
                int groupIndex = 0;
                int groupsMask = 0;
                // Walks the four groups in a fixed order: data table (bit 0), header (bit 1),
                // trends (bit 2), user form (bit 3). groupIndex is increased before the next group
                // is chosen, so 4 ends the walk.
                do
                {
                    // A group is due when its next-update tick is at or before the tick the caller
                    // sampled at the start of the cycle. Only variables whose own auto-update flag
                    // is set are collected.
                    if (group.UpdateEnabled && group.TickToNextUpdate_MS <= tickmsBeforeCall)
                    {
                        for (int i = 0; i < group.VariablesList.Count; i++)
                        {
                            if (group.VariablesList[i].AutoUpdateOptions.AutoUpdateEnabled)
                            {
                                auVariablesCashe.Add(group.VariablesList[i]);
                                // For example, variables from the header and trends groups give a
                                // mask of 0b0110 = 6. A due group with no enabled variables leaves
                                // its bit clear.
                                groupsMask = groupsMask | 1 << groupIndex;
                            }
                        }
                    }
                    groupIndex++;
                    if (groupIndex == 1)
                    {
                        group = slaveDevice.auto_HeaderVariables;
                    }
                    else if (groupIndex == 2)
                    {
                        group = slaveDevice.auto_TrendsVariables;
                    }
                    else if (groupIndex != 3)
                    {
                        group = null;
                    }
                    else
                    {
                        group = slaveDevice.auto_UserFormVariables;
                    }
                }
                while (group != null);
                if (auVariablesCashe.Count != 0)
                {
                    DateTime beginTime = DateTime.Now;
                    // Every collected variable goes into one task. The per-transaction limit is
                    // half of MaxCellsToRead_OneTransaction for the first variable's segment, so
                    // 125 cells gives 62, and the first variable's segment applies to the whole
                    // list.
                    HPTask_ReadListOfVariables readTask = new HPTask_ReadListOfVariables(slaveDevice, auVariablesCashe, null, null, null, new int?((int)(slaveDevice.MaxCellsToRead_OneTransaction((ushort)auVariablesCashe[0].Segment) >> 1)));
                    string error = RunAutoUpdateTransaction(readTask, iIOChannel, hpet_watcher_local, hpet_watcher_packet_to_packet);
                    DateTime endTime = DateTime.Now;
                    long endTick = hpet_watcher_local.ElapsedMilliseconds;
                    TransactionResult lastResult = TransactionResult.Undefined;
                    // After an error or cancel text, the due ticks stay in the past, so the same
                    // groups are read again on the next cycle.
                    if (this.mv_IOShedulerDoWork && string.IsNullOrEmpty(error))
                    {
                        groupIndex = 0;
                        group = slaveDevice.auto_DataTableVariables;
                        do
                        {
                            // lastResult ends up as the result of the last enabled group in walk
                            // order, whether or not that group was due. It becomes the result of
                            // the completion event.
                            if (group.UpdateEnabled)
                            {
                                lastResult = group.LastTransactionResult;
                            }
                            if (group.UpdateEnabled && group.TickToNextUpdate_MS <= tickmsBeforeCall)
                            {
                                // Next due tick is the cycle tick plus the group's period, or plus
                                // DelayTime_MS_IfNoAnswer while the device is NotConnected or
                                // FailedToRespond. Example: a cycle tick of 5000 with a period of
                                // 1000 gives 6000, and with a failed device and a delay of 10000
                                // it gives 15000. Counting from the cycle tick keeps the read's
                                // own duration out of the schedule.
                                long nextTick = tickmsBeforeCall + (slaveDevice.DeviceState == SlaveDeviceState.NotConnected || slaveDevice.DeviceState == SlaveDeviceState.FailedToRespond ? (long)slaveDevice.IOTimings.DelayTime_MS_IfNoAnswer : (long)group.UpdatePeriod_MS);
                                // A delay or period of 0 or less would leave the group due at
                                // once. This falls back to the update period.
                                if (nextTick <= tickmsBeforeCall)
                                {
                                    nextTick = tickmsBeforeCall + (long)group.UpdatePeriod_MS;
                                }
                                group.TickToNextUpdate_MS = nextTick;
                                group.LastUpdatedEndTime = beginTime;
                                group.LastUpdatedTick_MS = endTick;
                                // Tracks the earliest rescheduled tick with a 50 ms rule. For
                                // example, with a current minimum of long.MaxValue and nextTick
                                // 6000, the minimum becomes 6000. If a later group then gives
                                // 5990, which is lower but within 50 ms of 6000, the minimum
                                // becomes 5990 + 50 = 6040 instead.
                                if (nextUpdateTick > nextTick)
                                {
                                    if (nextUpdateTick < nextTick + (long)50)
                                    {
                                        nextUpdateTick = nextTick + (long)50;
                                    }
                                    else
                                    {
                                        nextUpdateTick = nextTick;
                                    }
                                }
                            }
                            // This walk chooses the next group before increasing groupIndex, which
                            // gives the same order as the collection walk above.
                            if (groupIndex == 0)
                            {
                                group = slaveDevice.auto_HeaderVariables;
                            }
                            else if (groupIndex == 1)
                            {
                                group = slaveDevice.auto_TrendsVariables;
                            }
                            else if (groupIndex != 2)
                            {
                                group = null;
                            }
                            else
                            {
                                group = slaveDevice.auto_UserFormVariables;
                            }
                            groupIndex++;
                        }
                        while (group != null);
                        if (this.mv_IOShedulerDoWork)
                        {
                            long reportTick = hpet_watcher_local.ElapsedMilliseconds;
                            // The device's variable values are refreshed before the completion
                            // event is queued, so handlers on the reporter thread see the new
                            // values.
                            slaveDevice.AUVariablesValues_Update();
                            this.Report_AUTransactionComplete(tickmsBeforeCall, reportTick, endTime, slaveDevice, lastResult, groupsMask);
                        }
                    }
                }
            }
            return nextUpdateTick;
        }

        /// <summary>
        /// Body of the scheduler thread; startData must be a LinkChannelSettingsA. Each pass of the
        /// outer loop covers one channel lifetime: create the channel if needed, open it or wait
        /// for an incoming connection, report the state, poll while it stays connected, then close
        /// it in finally and mark every slave NotConnected. It ends when the stop flag is cleared
        /// or no channel can be created from the settings.
        /// </summary>
        private void MainWorkerThreadImpl_UniversalMasterDevice_Ver2(object startData)
        {
            bool continueWork = true;
            bool firstConnect = true;
            bool channelSettingsChanged = false;
            List<object> commands = null;
            List<SlaveDevice_v3> slaves = null;
            LinkChannelSettingsA channelSettings = startData as LinkChannelSettingsA;
            List<ASlaveVariable> auVariables = new List<ASlaveVariable>();
            // The IO buffers are allocated once per thread start, using the sizes current at that
            // moment.
            this.m_SndBufThr = new byte[this.m_SndBufSize];
            this.m_RcvBufThr = new byte[this.m_RcvBufSize];
            slaves = new List<SlaveDevice_v3>();
            // hpetWatcher is the one millisecond clock for every event tick and group schedule of
            // this thread. packetWatcher measures time since the last packet for pacing.
            Stopwatch hpetWatcher = Stopwatch.StartNew();
            commands = new List<object>();
            VK_IOchannel connection = null;
            Stopwatch packetWatcher = Stopwatch.StartNew();
            string errorText = null;
            string openResult = null;
            if (channelSettings == null)
            {
                errorText = "Не заданы свойства канала связи";
                continueWork = false;
            }
            while (continueWork && this.mv_IOShedulerDoWork)
            {
                errorText = string.Empty;
                string lastError = null;
                try
                {
                    this.M_MasterReady = true;
                    long stateTick = hpetWatcher.ElapsedMilliseconds;
                    // A new channel object is created on the first pass and after a
                    // settings-change command. Either case counts as a first connect again.
                    if (connection == null || channelSettingsChanged)
                    {
                        connection = VK_IOchannel.CreateIOChannelBySettings(this, channelSettings);
                        firstConnect = true;
                        channelSettingsChanged = false;
                    }
                    if (connection == null)
                    {
                        errorText = string.Concat("Нет реализации канала связи с ", channelSettings.FullInfo);
                        continueWork = false;
                    }
                    else
                    {
                        if (!firstConnect)
                        {
                            continueWork = this.MakeSleep_Fine10ms(2000);
                        }
                        // Outgoing channels are opened, or restored when reconnecting. Other
                        // channels wait for the remote side to connect.
                        if (connection.IsOutConnection)
                        {
                            ConnectionStateEnum connectingState = (firstConnect ? ConnectionStateEnum.Connecting : ConnectionStateEnum.ReConnecting);
                            if (!firstConnect)
                            {
                                continueWork = this.MakeSleep_Fine10ms(this.mv_TryReconnectPeriod_MS);
                            }
                            this.Report_IOChannelStateChanged(stateTick, connectingState, connection.ChannelSettingsRef.ShortInfo, channelSettings.ChannelType);
                            if (firstConnect)
                            {
                                openResult = connection.Open(hpetWatcher);
                            }
                            else if (continueWork && connection.CanTryReconnect)
                            {
                                openResult = connection.TryRestoreIOChannel(hpetWatcher, C_TRYREOPENIOCHANNELDELAY_MS);
                                if (connection.IsConnected)
                                {
                                    this.M_GoodReconnectsCnt++;
                                }
                                else
                                {
                                    this.M_TryReconnectsCnt++;
                                }
                            }
                        }
                        else if (continueWork)
                        {
                            this.Report_IOChannelStateChanged(stateTick, ConnectionStateEnum.WaitConnection, connection.ChannelSettingsRef.ShortInfo, channelSettings.ChannelType);
                            openResult = connection.WaitConnection(hpetWatcher);
                        }
                        // A shutdown requested during the connect sleeps replaces the open result
                        // with a shutdown message, so the pass is reported as a failure.
                        if (!continueWork)
                        {
                            openResult = "Компонент завершает работу";
                        }
                        stateTick = hpetWatcher.ElapsedMilliseconds;
                        // Slaves learn the connect outcome before the channel state event is
                        // queued. An empty openResult means success.
                        for (int i = 0; i < slaves.Count; i++)
                        {
                            slaves[i].UpdateDeviceStateBy_IOChannel((string.IsNullOrEmpty(openResult) ? (firstConnect ? ConnectionStateEnum.Connected : ConnectionStateEnum.ReConnected) : ConnectionStateEnum.NotExists));
                        }
                        if (string.IsNullOrEmpty(openResult))
                        {
                            ConnectionStateEnum connectedState = (firstConnect ? ConnectionStateEnum.Connected : ConnectionStateEnum.ReConnected);
                            this.Report_IOChannelStateChanged(stateTick, connectedState, connection.RemoteEndPoint, channelSettings.ChannelType);
                        }
                        else
                        {
                            this.Report_IOChannelStateChanged(stateTick, ConnectionStateEnum.IOError, openResult, channelSettings.ChannelType);
                            if (firstConnect)
                            {
                                // After a failed first connect, the scheduler pauses 4 s before
                                // the outer loop retries.
                                continueWork = this.MakeSleep_Fine10ms(4000);
                            }
                        }
                    }
                    this.m_ATmodemIOChannel = connection as GALDELIX.IOChannels.IOChannel_ATModem_Small;
                    // On an incoming connection, whatever the remote device sends at first is read
                    // and discarded until 5 s pass with no new data. A status text is shown on the
                    // main form meanwhile, so polling starts on an empty receive buffer.
                    if (connection != null && connection.IsConnected && !connection.IsOutConnection)
                    {
                        VK_UTSW_Ver8.Program.mainForm.UpdateToolStripStatusLabel("Приём входящего пакета от прибора...", true);
                        int waitTimeout = 5000;
                        int availableSize = connection.WaitAnswer(hpetWatcher, false, waitTimeout, out lastError);
                        while (availableSize > 0)
                        {
                            byte[] incoming = new byte[availableSize];
                            connection.ReceiveNext(hpetWatcher, incoming, 0, availableSize, 1000, out lastError);
                            availableSize = connection.WaitAnswer(hpetWatcher, false, waitTimeout, out lastError);
                        }
                    }
                    this.M_ChannelReady = connection.IsConnected;
                    // One polling cycle per pass: visit every slave for due auto-update reads,
                    // running at most one already-queued high-priority task after each slave. Then
                    // wait until the earliest due tick, serving tasks and commands meanwhile.
                    while (this.mv_IOShedulerDoWork && continueWork && connection != null && connection.IsConnected)
                    {
                        // Enabled groups are counted at the start of the cycle and again before
                        // the watchdog, so a change to the group set during the cycle blocks a
                        // watchdog restart.
                        int enabledGroupsBefore = 0;
                        for (int i = 0; i < slaves.Count; i++)
                        {
                            if (slaves[i] != null && slaves[i].AUGroups != null)
                            {
                                for (int k = 0; k < slaves[i].AUGroups.Length; k++)
                                {
                                    if (slaves[i].AUGroups[k] != null && slaves[i].AUGroups[k].UpdateEnabled)
                                    {
                                        enabledGroupsBefore++;
                                    }
                                }
                            }
                        }
                        long cycleBeginTick = hpetWatcher.ElapsedMilliseconds;
                        long cycleTick = hpetWatcher.ElapsedMilliseconds;
                        long nextTick = long.MaxValue;
                        int slaveIndex = 0;
                        while (slaveIndex < slaves.Count && this.mv_IOShedulerDoWork && continueWork && connection.IsConnected)
                        {
                            long slaveNextTick = this.ProcessAUGroups_SingleDevice(cycleTick, hpetWatcher, packetWatcher, slaves[slaveIndex], connection, auVariables);
                            if (nextTick > slaveNextTick)
                            {
                                nextTick = slaveNextTick;
                            }
                            // A wait of 0 takes a task only if one is already queued, so
                            // auto-update reads of the remaining slaves are not delayed by
                            // waiting.
                            lastError = this.GetAndProcessHighPriorityTransaction(0, ref hpetWatcher, ref packetWatcher, connection);
                            slaveIndex++;
                        }
                        // When no group is scheduled, or the next one is more than 20 s away, the
                        // next cycle starts 3 s after this one began. Example: cycleTick 100000
                        // and nextTick 130000 give 103000.
                        if (nextTick == long.MaxValue || nextTick > cycleTick + 20000L)
                        {
                            nextTick = cycleTick + 3000L;
                        }
                        this.M_ChannelReady = connection.IsConnected;
                        if (this.mv_IOShedulerDoWork && nextTick > 0L)
                        {
                            do
                            {
                                if (nextTick > hpetWatcher.ElapsedMilliseconds)
                                {
                                    // Sleeps inside Monitor.Wait on the task queue until the due
                                    // tick, so a new task or command wakes the scheduler at once.
                                    // With less than 10 ms left the call only polls the queue.
                                    lastError = this.GetAndProcessHighPriorityTransaction((int)(nextTick - hpetWatcher.ElapsedMilliseconds), ref hpetWatcher, ref packetWatcher, connection);
                                    this.M_ChannelReady = connection.IsConnected;
                                }
                                else
                                {
                                    lastError = this.GetAndProcessHighPriorityTransaction(0, ref hpetWatcher, ref packetWatcher, connection);
                                }
                                // continue jumps to the loop condition, which is false once the
                                // flag is cleared.
                                if (!this.mv_IOShedulerDoWork)
                                {
                                    continue;
                                }
                                // Commands are moved to the private list under the lock and
                                // handled without it, so callers adding commands are not blocked
                                // by the IO done here.
                                lock (this.m_SharedCommandsList)
                                {
                                    if (this.m_SharedCommandsList.Count != 0)
                                    {
                                        commands.AddRange(this.m_SharedCommandsList);
                                        this.m_SharedCommandsList.Clear();
                                    }
                                }
                                if (commands.Count == 0)
                                {
                                    continue;
                                }
                                bool slavesChanged = false;
                                for (int cmdIndex = 0; cmdIndex < commands.Count; cmdIndex++)
                                {
                                    // Closes the current channel and stores the new settings for
                                    // the outer loop to use. Breaking here leaves any later
                                    // commands in the private list for the next pass, and the
                                    // closed channel ends the polling loop, so the outer loop
                                    // recreates the channel.
                                    if (commands[cmdIndex] is LinkChannelSettingsA)
                                    {
                                        this.Report_IOChannelStateChanged(hpetWatcher.ElapsedMilliseconds, ConnectionStateEnum.Disconnecting, channelSettings.ShortInfo, channelSettings.ChannelType);
                                        string closeResult = connection.CloseChannelAndDispose(hpetWatcher);
                                        this.Report_IOChannelStateChanged(hpetWatcher.ElapsedMilliseconds, ConnectionStateEnum.NotConnected, closeResult, channelSettings.ChannelType);
                                        channelSettings = (LinkChannelSettingsA)commands[cmdIndex];
                                        channelSettingsChanged = true;
                                        commands[cmdIndex] = null;
                                        slavesChanged = true;
                                        break;
                                    }
                                    else if (commands[cmdIndex] is SlaveDevice_v3)
                                    {
                                        // The new slave joins both slave lists in the same
                                        // position. It is told the channel type, and the add is
                                        // announced on this thread through its own delegate if
                                        // set, otherwise through SlaveDeviceAddedOrRemoved_MTHR.
                                        SlaveDevice_v3 newSlave = (SlaveDevice_v3)commands[cmdIndex];
                                        commands[cmdIndex] = null;
                                        slaves.Add(newSlave);
                                        newSlave.SetIOChannelType(connection.ChannelType);
                                        this.M_SlaveDeviceQuantity = slaves.Count;
                                        slavesChanged = true;
                                        lock (this.m_SharedSlaveDevs)
                                        {
                                            this.m_SharedSlaveDevs.Add(newSlave);
                                        }
                                        if (newSlave.AddedOrRemovedReportDlg != null)
                                        {
                                            newSlave.AddedOrRemovedReportDlg(this, newSlave, false);
                                        }
                                        else if (this.SlaveDeviceAddedOrRemoved_MTHR != null)
                                        {
                                            this.SlaveDeviceAddedOrRemoved_MTHR(this, newSlave, false);
                                        }
                                    }
                                    else if (commands[cmdIndex] is Tuple<string, int>)
                                    {
                                        Tuple<string, int> command = (Tuple<string, int>)commands[cmdIndex];
                                        if (command.Item1 == C_REMOVE_SLAVE_FROM_TASK_LIST)
                                        {
                                            // A negative ID clears the shared list at once and
                                            // then removes every private entry. A positive ID
                                            // removes the matching entry from both lists at the
                                            // same index.
                                            if (command.Item2 < 0)
                                            {
                                                lock (this.m_SharedSlaveDevs)
                                                {
                                                    this.m_SharedSlaveDevs.Clear();
                                                }
                                            }
                                            int removeIndex = 0;
                                            while (removeIndex < slaves.Count)
                                            {
                                                // The index advances only past slaves that are kept,
                                                // because removing an entry shifts the next one into
                                                // the same index.
                                                if (command.Item2 >= 0 && slaves[removeIndex].ID != command.Item2)
                                                {
                                                    removeIndex++;
                                                }
                                                else
                                                {
                                                    SlaveDevice_v3 removedSlave = slaves[removeIndex];
                                                    // Each removed slave is disposed when possible and
                                                    // set to Undefined before the removal is announced,
                                                    // and only then leaves the private list.
                                                    if (removedSlave is IDisposable)
                                                    {
                                                        ((IDisposable)removedSlave).Dispose();
                                                    }
                                                    removedSlave.UpdateDeviceStateBy_IOChannel(ConnectionStateEnum.Undefined);
                                                    if (command.Item2 >= 0)
                                                    {
                                                        lock (this.m_SharedSlaveDevs)
                                                        {
                                                            this.m_SharedSlaveDevs.RemoveAt(removeIndex);
                                                        }
                                                    }
                                                    if (removedSlave.AddedOrRemovedReportDlg != null)
                                                    {
                                                        removedSlave.AddedOrRemovedReportDlg(this, removedSlave, true);
                                                    }
                                                    else if (this.SlaveDeviceAddedOrRemoved_MTHR != null)
                                                    {
                                                        this.SlaveDeviceAddedOrRemoved_MTHR(this, removedSlave, true);
                                                    }
                                                    slaves.RemoveAt(removeIndex);
                                                }
                                            }
                                        }
                                        this.M_SlaveDeviceQuantity = slaves.Count;
                                        slavesChanged = true;
                                    }
                                    // Handled commands are set to null and removed from the end
                                    // backwards. Unhandled types stay in the list.
                                    if (commands[cmdIndex] is SlaveDevice_v3 || commands[cmdIndex] is Tuple<string, int>)
                                    {
                                        commands[cmdIndex] = null;
                                    }
                                }
                                for (int m = commands.Count - 1; m >= 0; m--)
                                {
                                    if (commands[m] == null)
                                    {
                                        commands.RemoveAt(m);
                                    }
                                }
                                // A changed slave set ends the wait early, so the next cycle
                                // includes new slaves and drops removed ones.
                                if (slavesChanged)
                                {
                                    break;
                                }
                            }
                            while (this.mv_IOShedulerDoWork && nextTick > hpetWatcher.ElapsedMilliseconds);
                        }
                        long cycleDuration = hpetWatcher.ElapsedMilliseconds - cycleBeginTick;
                        // A cycle that took under 10 ms is padded to avoid a busy loop when
                        // nothing is due.
                        if (this.mv_IOShedulerDoWork && cycleDuration < 10L)
                        {
                            this.MakeSleep_Fine10ms(10);
                        }
                        connection.Check_ChannelIsReady(hpetWatcher);
                        this.M_ChannelReady = connection.IsConnected;
                        if (connection.CanTryReconnect)
                        {
                            // No-data watchdog for restorable LAN and RS-232/422 channels. It acts
                            // only after data has gone both ways since connect, more than 30 s
                            // have passed without a received answer, and the enabled group count
                            // is nonzero and unchanged since the start of the cycle.
                            if (connection.ChannelType == IOChannelType.LAN || connection.ChannelType == IOChannelType.SerialPort_RS232 || connection.ChannelType == IOChannelType.SerialPort_RS422)
                            {
                                if (this.m_SendedBytes_All != 0 && this.m_RcvBytes_All != 0)
                                {
                                    int enabledGroupsAfter = 0;
                                    for (int n = 0; n < slaves.Count; n++)
                                    {
                                        if (slaves[n] != null && slaves[n].AUGroups != null)
                                        {
                                            for (int o = 0; o < slaves[n].AUGroups.Length; o++)
                                            {
                                                if (slaves[n].AUGroups[o] != null && slaves[n].AUGroups[o].UpdateEnabled)
                                                {
                                                    enabledGroupsAfter++;
                                                }
                                            }
                                        }
                                    }
                                    if (hpetWatcher.ElapsedMilliseconds - this.m_LastRcvData_TS > this.m_MaxTimeMS_NoRcvData && enabledGroupsAfter != 0 && enabledGroupsAfter == enabledGroupsBefore)
                                    {
                                        this.Report_IOChannelStateChanged(hpetWatcher.ElapsedMilliseconds, ConnectionStateEnum.ReConnecting, connection.RemoteEndPoint, connection.ChannelType);
                                        // The channel is restored with a 500 ms delay and the
                                        // outcome reported. Resetting the timestamp makes the next
                                        // restore wait another full 30 s.
                                        string restoreResult = connection.TryRestoreIOChannel(hpetWatcher, 500);
                                        this.Report_IOChannelStateChanged(hpetWatcher.ElapsedMilliseconds, (connection.ConnectionState == ConnectionStateEnum.Connected ? ConnectionStateEnum.ReConnected : ConnectionStateEnum.IOError), connection.RemoteEndPoint, connection.ChannelType);
                                        this.m_LastRcvData_TS = hpetWatcher.ElapsedMilliseconds;
                                        errorText += restoreResult;
                                    }
                                }
                            }
                        }
                    }
                    // lastError holds only the text from the last task run in the polling loop. A
                    // non-empty value sends the error to errorText, waits the reconnect period on
                    // a broken or unconnected channel, and closes the AT modem channel.
                    if (connection != null && !string.IsNullOrEmpty(lastError))
                    {
                        errorText += lastError;
                        if (this.mv_IOShedulerDoWork && (connection.ConnectionState == ConnectionStateEnum.Broken || connection.ConnectionState == ConnectionStateEnum.NotConnected))
                        {
                            this.MakeSleep_Fine10ms(this.mv_TryReconnectPeriod_MS);
                        }
                        if (this.m_ATmodemIOChannel != null)
                        {
                            this.m_ATmodemIOChannel.CloseChannelAndDispose(hpetWatcher);
                        }
                    }
                }
                catch (Exception exception)
                {
                    errorText += exception.Message;
                    errorText += "\r\n";
                }
                finally
                {
                    // Closes the channel on every pass that leaves it in any state other than
                    // NotConnected. A Disconnecting event is sent only when stopping; when the
                    // loop will retry on a channel that can reconnect, the state is set to
                    // ReConnecting directly, without an event.
                    if (connection != null && connection.ConnectionState != ConnectionStateEnum.NotConnected)
                    {
                        if (!this.mv_IOShedulerDoWork)
                        {
                            this.Report_IOChannelStateChanged(hpetWatcher.ElapsedMilliseconds, ConnectionStateEnum.Disconnecting, channelSettings.ShortInfo, channelSettings.ChannelType);
                        }
                        connection.CloseChannelAndDispose(hpetWatcher);
                        if (this.mv_IOShedulerDoWork && connection.CanTryReconnect)
                        {
                            this.M_IOChannelState = ConnectionStateEnum.ReConnecting;
                        }
                    }
                }
                // On shutdown the final NotConnected event goes out and the channel object is
                // dropped.
                if (!this.mv_IOShedulerDoWork)
                {
                    this.Report_IOChannelStateChanged(hpetWatcher.ElapsedMilliseconds, ConnectionStateEnum.NotConnected, (connection != null ? connection.RemoteEndPoint : null), channelSettings.ChannelType);
                    connection = null;
                }
                this.M_ChannelReady = false;
                for (int p = 0; p < slaves.Count; p++)
                {
                    slaves[p].UpdateDeviceStateBy_IOChannel(ConnectionStateEnum.NotConnected);
                }
            }
            // Final cleanup after the outer loop: pending commands are discarded and the counters
            // and ready flag cleared.
            this.M_IOChannelState = ConnectionStateEnum.NotConnected;
            if (this.m_SharedCommandsList != null && this.m_SharedCommandsList.Count > 0)
            {
                lock (this.m_SharedCommandsList)
                {
                    this.m_SharedCommandsList.Clear();
                }
            }
            this.M_SlaveDeviceQuantity = 0;
            this.M_MasterReady = false;
        }

        /// <summary>
        /// Body of the IO reporter thread. It takes the whole queue at once, or waits up to 5 s for
        /// a pulse, and raises the events outside the lock so slow handlers do not block the
        /// scheduler's Report calls. With no subscribers the drained events are simply discarded.
        /// </summary>
        private void IOReporterThreadImpl()
        {
            List<object> events = new List<object>();
            do
            {
                lock (this.m_SharedIOStateEventsList)
                {
                    if (this.m_SharedIOStateEventsList.Count != 0)
                    {
                        events.AddRange(this.m_SharedIOStateEventsList);
                        this.m_SharedIOStateEventsList.Clear();
                    }
                    else if (events.Count == 0 && Monitor.Wait(this.m_SharedIOStateEventsList, 5000))
                    {
                        if (this.m_SharedIOStateEventsList.Count != 0)
                        {
                            events.AddRange(this.m_SharedIOStateEventsList);
                            this.m_SharedIOStateEventsList.Clear();
                        }
                    }
                }
                if (events.Count != 0)
                {
                    if (this.DataSendedOrReceived_THR1 != null || this.IOChannelStateChanged_THR1 != null)
                    {
                        for (int i = 0; this.mv_EventsSendersDoWork && i < events.Count; i++)
                        {
                            if (events[i] is DataSendedOrReceivedEventArgs && this.DataSendedOrReceived_THR1 != null)
                            {
                                this.DataSendedOrReceived_THR1(this, (DataSendedOrReceivedEventArgs)events[i]);
                            }
                            else if (events[i] is IOChannelStateChangedEventArgs && this.IOChannelStateChanged_THR1 != null)
                            {
                                this.IOChannelStateChanged_THR1(this, (IOChannelStateChangedEventArgs)events[i]);
                            }
                        }
                    }
                    events.Clear();
                }
            }
            while (this.mv_EventsSendersDoWork);
        }

        /// <summary>
        /// Body of the transaction reporter thread, drained the same way as the IO reporter. For
        /// high-priority tasks, the standard begin/done events fire only if the task enables them,
        /// and the task's own callbacks fire independently. Gateway replies reach clients through
        /// these callbacks, so they depend on this thread running.
        /// </summary>
        private void TransactionReporterThreadImpl()
        {
            List<object> events = new List<object>();
            do
            {
                lock (this.m_SharedTrBeginAndDoneEventsList)
                {
                    if (this.m_SharedTrBeginAndDoneEventsList.Count != 0)
                    {
                        events.AddRange(this.m_SharedTrBeginAndDoneEventsList);
                        this.m_SharedTrBeginAndDoneEventsList.Clear();
                    }
                    else if (events.Count == 0 && Monitor.Wait(this.m_SharedTrBeginAndDoneEventsList, 5000))
                    {
                        if (this.m_SharedTrBeginAndDoneEventsList.Count != 0)
                        {
                            events.AddRange(this.m_SharedTrBeginAndDoneEventsList);
                            this.m_SharedTrBeginAndDoneEventsList.Clear();
                        }
                    }
                }
                if (events.Count != 0)
                {
                    for (int i = 0; this.mv_EventsSendersDoWork && i < events.Count; i++)
                    {
                        // Auto-update completions go to both handlers: the event first, then the
                        // second delegate when it is enabled.
                        if (events[i] is AUTransactionCompletedEventArgs)
                        {
                            AUTransactionCompletedEventArgs auCompletedArgs = (AUTransactionCompletedEventArgs)events[i];
                            if (this.AutoupdateTransactionCompleted != null)
                            {
                                this.AutoupdateTransactionCompleted(this, auCompletedArgs);
                            }
                            if (this.m_AutoupdateTransactionCompleted_2_Enabled && this.m_AutoupdateTransactionCompleted_2 != null)
                            {
                                this.m_AutoupdateTransactionCompleted_2(this, auCompletedArgs);
                            }
                        }
                        if (events[i] is TransactionCompletedEventArgs)
                        {
                            TransactionCompletedEventArgs completedArgs = (TransactionCompletedEventArgs)events[i];
                            HighPriorityTask completedTask = completedArgs.TrObject as HighPriorityTask;
                            if (completedTask == null)
                            {
                                if (this.TransactionDone_THR2 != null)
                                {
                                    this.TransactionDone_THR2(this, completedArgs);
                                }
                            }
                            else
                            {
                                if (completedTask.EnableStandartReport_TrDone && this.TransactionDone_THR2 != null)
                                {
                                    this.TransactionDone_THR2(this, completedArgs);
                                }
                                if (completedTask.Callback_TransactionDone != null)
                                {
                                    completedTask.Callback_TransactionDone(this, completedArgs);
                                }
                            }
                        }
                        else if (events[i] is TransactionBeginEventArgs)
                        {
                            TransactionBeginEventArgs beginArgs = (TransactionBeginEventArgs)events[i];
                            HighPriorityTask beganTask = beginArgs.TrObject as HighPriorityTask;
                            if (beganTask == null)
                            {
                                if (this.TransactionBegin_THR2 != null)
                                {
                                    this.TransactionBegin_THR2(this, beginArgs);
                                }
                            }
                            else
                            {
                                if (beganTask.EnableStandartReport_TrBegin && this.TransactionBegin_THR2 != null)
                                {
                                    this.TransactionBegin_THR2(this, beginArgs);
                                }
                                if (beganTask.Callback_TransactionBegin != null)
                                {
                                    beganTask.Callback_TransactionBegin(this, beginArgs);
                                }
                            }
                        }
                    }
                    events.Clear();
                }
            }
            while (this.mv_EventsSendersDoWork);
        }

        /// <summary>
        /// Queues the given task object itself and returns its new ID, or 0 for null. The creation
        /// stamp is set before the task is queued, because the scheduler's lifetime check measures
        /// from it. The pulse wakes a scheduler waiting on the queue.
        /// </summary>
        public ulong AddHighPriorityTask_NonCopy(HighPriorityTask hpTask)
        {
            ulong taskId = 0;
            if (hpTask != null)
            {
                hpTask.CreateTaskTS = Stopwatch.GetTimestamp();
                lock (this.m_SharedHighPriorityTaskList)
                {
                    this.m_globalHighProirityTaskCounter = this.m_globalHighProirityTaskCounter + 1UL;
                    taskId = this.m_globalHighProirityTaskCounter;
                    hpTask._TaskID = taskId;
                    this.m_SharedHighPriorityTaskList.Add(hpTask);
                    Monitor.Pulse(this.m_SharedHighPriorityTaskList);
                }
            }
            return taskId;
        }

        /// <summary>
        /// Adding is asynchronous. The device gets its ID and back-reference now, but the scheduler
        /// adds it to its lists, and so to polling and the gateway lookup, only when it next
        /// applies commands. Pulsing the task queue wakes the scheduler if it is waiting there.
        /// </summary>
        public void AddSlaveDevice_Begin(SlaveDevice_v3 slaveDevice, SlaveDeviceAddedOrRemovedEventDLG reportDlg = null)
        {
            slaveDevice.ID = this.m_CntOfSlaveDeviceId++;
            slaveDevice.m_PacketShedulerRef_Internal = this;
            slaveDevice.AddedOrRemovedReportDlg = reportDlg;
            lock (this.m_SharedCommandsList)
            {
                this.m_SharedCommandsList.Add(slaveDevice);
                Monitor.Pulse(this.m_SharedCommandsList);
            }
            lock (this.m_SharedHighPriorityTaskList)
            {
                Monitor.Pulse(this.m_SharedHighPriorityTaskList);
            }
        }

        public void RemoveSlaveDevice_Begin(SlaveDevice_v3 slaveDevice)
        {
            if (slaveDevice != null)
            {
                this.RemoveSlaveDeviceByID(slaveDevice.ID);
            }
        }

        /// <summary>
        /// IDs of 0 or below are never assigned, so they are ignored. The removal itself happens
        /// later on the scheduler thread, like adding.
        /// </summary>
        private void RemoveSlaveDeviceByID(int slaveDeviceID)
        {
            if (slaveDeviceID > 0)
            {
                lock (this.m_SharedCommandsList)
                {
                    this.m_SharedCommandsList.Add(new Tuple<string, int>(C_REMOVE_SLAVE_FROM_TASK_LIST, slaveDeviceID));
                    Monitor.Pulse(this.m_SharedCommandsList);
                }
                lock (this.m_SharedHighPriorityTaskList)
                {
                    Monitor.Pulse(this.m_SharedHighPriorityTaskList);
                }
            }
        }

        /// <summary>
        /// With a live scheduler thread, the negative-ID command lets the scheduler remove, dispose
        /// and announce every slave. Otherwise only the shared lookup list is cleared here.
        /// </summary>
        public void RemoveAllSlaveDevices_Begin()
        {
            if (this.m_IOShedulerThread != null && this.m_IOShedulerThread.IsAlive)
            {
                lock (this.m_SharedCommandsList)
                {
                    this.m_SharedCommandsList.Add(new Tuple<string, int>(C_REMOVE_SLAVE_FROM_TASK_LIST, -1));
                    Monitor.Pulse(this.m_SharedCommandsList);
                }
                lock (this.m_SharedHighPriorityTaskList)
                {
                    Monitor.Pulse(this.m_SharedHighPriorityTaskList);
                }
            }
            else
            {
                this.m_SharedSlaveDevs.Clear();
            }
        }

        /// <summary>
        /// Puts the modem connection info into GSM settings before the thread reads them. The
        /// reporter threads are created once per instance, and a scheduler thread that has already
        /// stopped is joined and replaced. The flags are set before Start so the new thread enters
        /// its loop. All threads are foreground threads and keep the process alive until stopped.
        /// </summary>
        public void StartSheduler(LinkChannelSettingsA connectionProps, AsyncATModem.ModemConnectionInfo modemConnInfo)
        {
            LinkChannelSettings_GSMModem gsmModemSettings = connectionProps as LinkChannelSettings_GSMModem;
            if (gsmModemSettings != null)
            {
                gsmModemSettings.ModemConnInfo = modemConnInfo;
            }
            if (this.m_IOStateReporterThread == null)
            {
                this.mv_EventsSendersDoWork = true;
                this.m_IOStateReporterThread = new Thread(new ThreadStart(this.IOReporterThreadImpl));
                this.m_IOStateReporterThread.IsBackground = false;
                this.m_IOStateReporterThread.Start();
                this.m_SlaveTrDoneReporterThread = new Thread(new ThreadStart(this.TransactionReporterThreadImpl));
                this.m_SlaveTrDoneReporterThread.IsBackground = false;
                this.m_SlaveTrDoneReporterThread.Start();
            }
            if (this.m_IOShedulerThread != null && this.m_IOShedulerThread.ThreadState == System.Threading.ThreadState.Stopped)
            {
                this.m_IOShedulerThread.Join();
                this.m_IOShedulerThread = null;
            }
            if (this.m_IOShedulerThread == null)
            {
                this.m_IOShedulerThread = new Thread(new ParameterizedThreadStart(this.MainWorkerThreadImpl_UniversalMasterDevice_Ver2));
                this.m_IOShedulerThread.IsBackground = false;
                this.mv_IOShedulerDoWork = true;
                this.mv_DoWork_OperationIO = true;
                this.m_IOShedulerThread.Start(connectionProps);
            }
        }

        /// <summary>
        /// Same start sequence, using the link settings of the given connection info. This overload
        /// starts a scheduler only when no thread object is held at all.
        /// </summary>
        public void StartSheduler(SlaveDeviceConnectionInfo slaveConnection)
        {
            if (this.m_IOStateReporterThread == null)
            {
                this.mv_EventsSendersDoWork = true;
                this.m_IOStateReporterThread = new Thread(new ThreadStart(this.IOReporterThreadImpl));
                this.m_IOStateReporterThread.IsBackground = false;
                this.m_IOStateReporterThread.Start();
                this.m_SlaveTrDoneReporterThread = new Thread(new ThreadStart(this.TransactionReporterThreadImpl));
                this.m_SlaveTrDoneReporterThread.IsBackground = false;
                this.m_SlaveTrDoneReporterThread.Start();
            }
            if (this.m_IOShedulerThread == null)
            {
                this.m_IOShedulerThread = new Thread(new ParameterizedThreadStart(this.MainWorkerThreadImpl_UniversalMasterDevice_Ver2));
                this.m_IOShedulerThread.IsBackground = false;
                this.mv_IOShedulerDoWork = true;
                this.mv_DoWork_OperationIO = true;
                this.m_IOShedulerThread.Start(slaveConnection.LinkChannelSettings);
            }
        }

        /// <summary>
        /// Only requests the stop and returns at once, so use CheckStopped to wait. The scheduler
        /// flags are cleared first, then the task queue is emptied and pulsed so a waiting
        /// scheduler wakes, and pending commands are dropped. With _StopOnlyIOSheduler false, the
        /// TCP server and both reporter threads are stopped too, and their lists are pulsed so they
        /// leave their 5 s waits.
        /// </summary>
        public void BeginStopSheduler(bool _StopOnlyIOSheduler)
        {
            if (this.m_IOShedulerThread != null)
            {
                this.mv_IOShedulerDoWork = false;
                this.mv_DoWork_OperationIO = false;
                this.ClearShedulerTaskList(null);
                lock (this.m_SharedCommandsList)
                {
                    this.m_SharedCommandsList.Clear();
                    Monitor.Pulse(this.m_SharedCommandsList);
                }
            }
            if (!_StopOnlyIOSheduler)
            {
                base.BeginStop_TcpServer();
                lock (this.MbTcp_DoneTransactionsList)
                {
                    this.MbTcp_DoneTransactionsList.Clear();
                }
                this.mv_EventsSendersDoWork = false;
                if (this.m_SharedIOStateEventsList != null)
                {
                    lock (this.m_SharedIOStateEventsList)
                    {
                        Monitor.Pulse(this.m_SharedIOStateEventsList);
                    }
                }
                if (this.m_SharedTrBeginAndDoneEventsList != null)
                {
                    lock (this.m_SharedTrBeginAndDoneEventsList)
                    {
                        Monitor.Pulse(this.m_SharedTrBeginAndDoneEventsList);
                    }
                }
            }
        }

        /// <summary>
        /// Removes queued tasks, all of them for a null device or only those whose TaskSource is
        /// the given device. Removed tasks get no completion report. Each pulse wakes a waiting
        /// scheduler, which then finds whatever is left in the queue.
        /// </summary>
        public void ClearShedulerTaskList(SlaveDevice_v3 device)
        {
            lock (this.m_SharedHighPriorityTaskList)
            {
                if (device != null)
                {
                    for (int i = this.m_SharedHighPriorityTaskList.Count - 1; i >= 0; i--)
                    {
                        HighPriorityTask item = this.m_SharedHighPriorityTaskList[i] as HighPriorityTask;
                        if (item != null && item.TaskSource == device)
                        {
                            this.m_SharedHighPriorityTaskList.RemoveAt(i);
                            Monitor.Pulse(this.m_SharedHighPriorityTaskList);
                        }
                    }
                }
                else
                {
                    this.m_SharedHighPriorityTaskList.Clear();
                    Monitor.Pulse(this.m_SharedHighPriorityTaskList);
                }
            }
        }

        /// <summary>
        /// Joins each running thread for up to 500 ms, so one call can block up to 1.5 s. Reporter
        /// threads and the TCP server are checked only after a full stop has cleared their flag,
        /// and until then they count as stopped. It returns true once everything checked has ended,
        /// and at that point it clears the shared slave list.
        /// </summary>
        public bool CheckStopped()
        {
            bool shedulerStopped = true;
            bool reportersStopped = true;
            bool trReporterStopped = true;
            if (this.m_IOShedulerThread != null && this.m_IOShedulerThread.ThreadState != System.Threading.ThreadState.Unstarted)
            {
                shedulerStopped = this.m_IOShedulerThread.Join(500);
                if (shedulerStopped)
                {
                    this.m_IOShedulerThread = null;
                }
            }
            if (!this.mv_EventsSendersDoWork)
            {
                if (this.m_IOStateReporterThread != null && this.m_IOStateReporterThread.ThreadState != System.Threading.ThreadState.Unstarted)
                {
                    reportersStopped = this.m_IOStateReporterThread.Join(500);
                    if (reportersStopped)
                    {
                        this.m_IOStateReporterThread = null;
                    }
                }
                if (this.m_SlaveTrDoneReporterThread != null && this.m_SlaveTrDoneReporterThread.ThreadState != System.Threading.ThreadState.Unstarted)
                {
                    trReporterStopped = this.m_SlaveTrDoneReporterThread.Join(500);
                    if (trReporterStopped)
                    {
                        this.m_SlaveTrDoneReporterThread = null;
                    }
                }
                reportersStopped = (!reportersStopped || !trReporterStopped ? false : base.CheckStopped_TcpServer());
                this.Dispose();
            }
            if (shedulerStopped && reportersStopped)
            {
                this.m_SharedSlaveDevs.Clear();
            }
            return (shedulerStopped ? reportersStopped : false);
        }

        public void Dispose()
        {
        }

        ~UniversalMasterDevice()
        {
        }
    }
}
