/*
 * Runs a TCP task exchange in which callers queue outgoing tasks and link threads carry them over
 * sockets. One link thread runs per connection. Each thread sends queued tasks as a CRC-checked
 * header plus an optional payload, reads incoming packets, matches answers to tasks waiting by
 * packet id, and hands received tasks to a dispatcher thread that raises Report_IncomingTask. A
 * second long-lived thread drains queued report records (state changes, messages, byte dumps) and
 * raises Report_ShedulerEvent when ReportsOn is set. StartServer starts a link thread per accepted
 * socket; StartClient starts one that connects and reconnects to an endpoint. Shared lists are
 * guarded by lock plus Monitor.Pulse, volatile flags end every loop, and Stop_Begin followed by
 * polling CheckStopped shuts everything down.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Net.Sockets;
using System.Net;
using System.Diagnostics;

namespace GALDELIX.Communications
{
    class Worker_v1
    {
        /// <summary>
        /// Used in milliseconds as the pause before a client reconnects and as the TryEnter timeout
        /// on the send queue; Socket.Poll reads the same 1000 as microseconds, so each poll waits
        /// at most one millisecond.
        /// </summary>
        private const int C_DELAY_BEFORE_RECONNECT = 1000;

        /// <summary>
        /// Caps tasks sent back to back in one pass before the link turns to reading; with 5
        /// queued, 3 go out now and 2 stay in the thread's local copy for the next pass.
        /// </summary>
        private const int C_SENDTASK_NONSTOP_MAXTASKS = 3;

        /// <summary>
        /// Pause after the report thread is woken, letting further records pile up so they are
        /// raised in one batch.
        /// </summary>
        private const int C_TIME_TO_WAIT_NEXT_INFO_MS = 20;

        /// <summary>
        /// Byte dumps in I/O reports show hex only when the requested size is at most this; larger
        /// transfers are summarised by a CRC32.
        /// </summary>
        private const int C_MAX_BYTES_TO_SHOW_RAWDATA = 512;

        /// <summary>
        /// The 16 bytes of the subprotocol Guid; stamped into every outgoing task and compared with
        /// the first bytes of every received header.
        /// </summary>
        protected readonly byte[] m_MySubprotoGuid;

        public delegate void Report_ShedulerEventDlg(object sender, ShedulerReportInfo info);

        public event Report_ShedulerEventDlg Report_ShedulerEvent;

        protected virtual void OnReport_ShedulerEvent(ShedulerReportInfo info)
        {
            if (Report_ShedulerEvent != null)
                Report_ShedulerEvent(this, info);
        }

        public delegate void Report_IncomingTaskDlg(object sender, MyTask_ShortHeader_v1 task);

        public event Report_IncomingTaskDlg Report_IncomingTask;

        /// <summary>
        /// Invoked on the task-dispatch thread for each received task; exceptions from handlers are
        /// swallowed by that thread's loop.
        /// </summary>
        protected virtual void OnReport_IncomingTask(MyTask_ShortHeader_v1 task)
        {
            if (Report_IncomingTask != null)
                Report_IncomingTask(this, task);
        }

        /// <summary>
        /// Entries get a local time prefix and a trailing CRLF; the lock is needed because accept
        /// callbacks and the stop methods call this from different threads.
        /// </summary>
        protected void AddLog(string errorStr)
        {
            lock (m_ErrorsLog_Shared)
            {
                m_ErrorsLog_Shared.Add(DateTime.Now.ToLongTimeString() + ":\t" + errorStr + "\r\n");
            }
        }

        /// <summary>
        /// Returns a snapshot taken under the lock; each entry already ends in CRLF and the join
        /// adds another, so entries are separated by a blank line. Link-thread errors go to
        /// m_Errors_Thread_DataLink instead and do not appear here.
        /// </summary>
        public string ErrorsLog
        {
            get
            {
                String result = null;
                lock (m_ErrorsLog_Shared)
                {
                    result = String.Join("\r\n", m_ErrorsLog_Shared.ToArray());
                }
                return result;
            }
        }

        protected List<String> m_ErrorsLog_Shared = new List<string>();
        /// <summary>
        /// AddNewTask increments this atomically before use, so the first request id is 2; the cast
        /// to UInt32 keeps the low 32 bits.
        /// </summary>
        protected long m_LastPacketId_Request = 1;

        /// <summary>
        /// Field initializers run before this body, so every shared list exists before the two
        /// worker threads start. Both threads are foreground and keep the process alive until
        /// Stop_Begin(true) or Abort(true) ends them.
        /// </summary>
        public Worker_v1(Guid mySubProtoId)
        {
            m_MySubprotoGuid = mySubProtoId.ToByteArray();
            // Must be set before the threads start, or their loops would see false and exit at
            // once.
            mv_DoWork_TaskReport = true;

            m_Thread_CommandWorker = new Thread(new ThreadStart(M_Thread_TasksReporterImpl));
            m_Thread_CommandWorker.IsBackground = false;
            m_Thread_CommandWorker.Start();

            m_Thread_InfoReporter = new Thread(new ThreadStart(M_Thread_ShedulerReportInfoImpl));
            m_Thread_InfoReporter.IsBackground = false;
            m_Thread_InfoReporter.Start();
        }

        /// <summary>
        /// Counts link threads serving accepted sockets; client-mode threads never change it.
        /// </summary>
        protected volatile int mv_ConnectedClients = 0;

        /// <summary>
        /// Set by either worker thread when its loop ends; StartServer and StartClient refuse to
        /// run once it is true.
        /// </summary>
        protected volatile bool mv_IsDisposed = false;

        public bool IsDisposed
        {
            get { return mv_IsDisposed; }
        }

        /// <summary>
        /// Gates only the raising of Report_ShedulerEvent; records are still collected and are
        /// dropped unraised while this is false.
        /// </summary>
        protected volatile bool mv_ReportsOn = false;

        public bool ReportsOn
        {
            get { return mv_ReportsOn; }
            set { mv_ReportsOn = value; }
        }

        /// <summary>
        /// Loop flags: this one keeps the accept chain going, the next keeps link threads looping,
        /// and the third keeps both worker threads running; Stop_Begin and Abort clear them.
        /// </summary>
        protected volatile bool mv_DoWork_Server = false;
        protected volatile bool mv_DoWork_DataLink = false;
        protected volatile bool mv_DoWork_TaskReport = false;

        /// <summary>
        /// Collects one formatted line per Error or Warning report from Report_MessageInfo.
        /// </summary>
        protected List<String> m_Errors_Thread_DataLink = new List<string>();

        protected Thread m_Thread_CommandWorker;
        protected Thread m_Thread_InfoReporter;

        /// <summary>
        /// Takes the whole pending batch under the lock and raises events outside it, so slow
        /// handlers never block producers. The 5 s wait timeout lets the loop recheck the flag even
        /// when nobody pulses.
        /// </summary>
        private void M_Thread_ShedulerReportInfoImpl()
        {
            List<ShedulerReportInfo> reportsCopy = new List<ShedulerReportInfo>();
            while (mv_DoWork_TaskReport)
            {
                lock (m_ShedulerInfos)
                {
                    if (m_ShedulerInfos.Count != 0)
                    {
                        reportsCopy.AddRange(m_ShedulerInfos);
                        m_ShedulerInfos.Clear();
                    }
                    else
                    {
                        // A true return means a producer pulsed; for the pause the monitor is
                        // released so producers can keep adding, then it is taken back and the
                        // accumulated records are moved.
                        if (Monitor.Wait(m_ShedulerInfos, 5000))
                        {
                            if (mv_DoWork_TaskReport)
                            {
                                Monitor.Exit(m_ShedulerInfos);
                                try
                                {
                                    Thread.Sleep(C_TIME_TO_WAIT_NEXT_INFO_MS);
                                }
                                finally
                                {
                                    Monitor.Enter(m_ShedulerInfos);
                                }
                                lock (m_ShedulerInfos)
                                {
                                    if (m_ShedulerInfos.Count != 0)
                                    {
                                        reportsCopy.AddRange(m_ShedulerInfos);
                                        m_ShedulerInfos.Clear();
                                    }
                                }
                            }
                        }
                    }
                }

                m_TaskCountForProcess = reportsCopy.Count;

                int c = 0;
                // Stops early when the flag is cleared; handler exceptions are swallowed so one
                // failing subscriber cannot end the thread.
                for (; mv_DoWork_TaskReport && c < reportsCopy.Count; c++)
                {
                    try
                    {
                        if (mv_ReportsOn && Report_ShedulerEvent != null)
                            Report_ShedulerEvent(this, reportsCopy[c]);
                    }
                    catch
                    {
                    }
                }

                // With 10 records and the flag cleared after 4 were raised, c is 4 and the
                // remaining 6 are kept; when c is 0 or equals the count, the list is emptied.
                if (c > 0 && c < reportsCopy.Count)
                    reportsCopy.RemoveRange(0, c);
                else
                    reportsCopy.Clear();

                m_TaskCountForProcess = reportsCopy.Count;
            }

            // Either worker ending marks the object as disposed, which blocks later StartServer
            // and StartClient calls.
            mv_IsDisposed = true;
        }

        /// <summary>
        /// Same batching pattern as the report thread but without the pause; its queue is filled by
        /// SendNewTaskToProcess from link threads and by AddAnswerTask.
        /// </summary>
        private void M_Thread_TasksReporterImpl()
        {
            List<MyTask_ShortHeader_v1> tasksCopy = new List<MyTask_ShortHeader_v1>();
            while (mv_DoWork_TaskReport)
            {
                lock (m_DataLink_TasksReceived)
                {
                    if (m_DataLink_TasksReceived.Count != 0)
                    {
                        tasksCopy.AddRange(m_DataLink_TasksReceived);
                        m_DataLink_TasksReceived.Clear();
                    }
                    else
                    {
                        if (Monitor.Wait(m_DataLink_TasksReceived, 5000))
                        {
                            if (mv_DoWork_TaskReport)
                            {
                                lock (m_DataLink_TasksReceived)
                                {
                                    if (m_DataLink_TasksReceived.Count != 0)
                                    {
                                        tasksCopy.AddRange(m_DataLink_TasksReceived);
                                        m_DataLink_TasksReceived.Clear();
                                    }
                                }
                            }
                        }
                    }
                }

                m_TaskCountForProcess = tasksCopy.Count;

                int c = 0;
                for (; mv_DoWork_TaskReport && c < tasksCopy.Count; c++)
                {
                    try
                    {
                        OnReport_IncomingTask(tasksCopy[c]);
                    }
                    catch
                    {
                    }
                }

                if (c > 0 && c < tasksCopy.Count)
                    tasksCopy.RemoveRange(0, c);
                else
                    tasksCopy.Clear();

                m_TaskCountForProcess = tasksCopy.Count;
            }

            mv_IsDisposed = true;
        }

        /// <summary>
        /// Listening sockets from StartServer; Stop_Begin and Abort close and clear them.
        /// </summary>
        protected List<Socket> m_ListOfBindedSockets = new List<Socket>();

        /// <summary>
        /// Every connected socket, accepted or client-made; link threads add and remove their own
        /// under this lock.
        /// </summary>
        protected List<Socket> m_ListOfAcceptedSockets = new List<Socket>();

        /// <summary>
        /// Every started link thread; CheckStopped sets joined entries to null and empties the list
        /// once none are left running.
        /// </summary>
        protected List<Thread> m_Threads_DataLinks = new List<Thread>();

        /// <summary>
        /// Outgoing queue filled by AddNewTask; a link thread moves the whole queue into its own
        /// copy, so with several connections each task goes to whichever link thread takes it
        /// first.
        /// </summary>
        protected List<MyTask_ShortHeader_v1> m_DataLink_TasksToSend = new List<MyTask_ShortHeader_v1>();

        /// <summary>
        /// Sent requests keyed by PacketId until a matching answer arrives; SortedList.Add throws
        /// on a repeated key, which the link loop handles like any other exception.
        /// </summary>
        protected SortedList<UInt32, MyTask_ShortHeader_v1> m_DataLink_MyTasks_WaitAnswer = new SortedList<uint, MyTask_ShortHeader_v1>();
        protected List<MyTask_ShortHeader_v1> m_DataLink_TasksReceived = new List<MyTask_ShortHeader_v1>();

        protected List<ShedulerReportInfo> m_ShedulerInfos = new List<ShedulerReportInfo>();

        /// <summary>
        /// Number of tasks a link thread still holds locally for sending.
        /// </summary>
        protected volatile int m_TaskCountForSend = 0;
        /// <summary>
        /// Written by both worker threads with the size of the batch they are currently raising.
        /// </summary>
        protected volatile int m_TaskCountForProcess = 0;

        /// <summary>
        /// The argument is either an accepted Socket (server side, thread ends on the first error)
        /// or an IPEndPoint (client side, connects and reconnects). Each pass connects if needed,
        /// takes queued tasks, and sends up to three while nothing is waiting to be read. It then
        /// polls for input and reads a 67-byte header, checks the Guid and CRC, matches answers,
        /// reads the payload and its CRC, and queues the result. On error it closes the socket,
        /// waits, and a client retries.
        /// </summary>
        private void M_Thread_DataLinkImpl(object arg)
        {
            IPEndPoint remoteEP = arg as IPEndPoint;
            Socket socket = arg as Socket;
            ConnectionState currConnState = ConnectionState.Undefined;
            ConnectionState oldConnState = ConnectionState.Undefined;
            bool isError = false;
            // True only for an endpoint argument; cleared when the peer closes, so the next pass
            // ends the thread instead of reconnecting.
            bool isExtConnMode = (socket == null) && (remoteEP != null);
            string errMsg = null;
            Stopwatch ticker = Stopwatch.StartNew();

            List<MyTask_ShortHeader_v1> tasksToSend_Copy = new List<MyTask_ShortHeader_v1>();
            int tasksIncomingCount = 0;
            int iavailable = 0;
            // Outgoing header buffer; its last 4 bytes are reused to hold the payload CRC. The
            // incoming buffer below reuses its first 4 bytes for the received payload CRC.
            byte[] taskHeader_Buf4096 = new byte[4096];
            byte[] inDataBuf4096 = new byte[4096];
            int countIO_orError = 0;
            TimeSpan mtick;
            // With neither argument type the thread returns at once and reports nothing.
            if (socket == null && remoteEP == null) return;

            string my_tid = "Поток " + System.Threading.Thread.CurrentThread.ManagedThreadId;

            string _errMsg = my_tid + ". Начало главного цикла. ";

            if (socket == null)
            {
                _errMsg += "Работа в качестве клиента. Связь с " + (remoteEP == null ? "???" : remoteEP.ToString());
                currConnState = ConnectionState.Disconnected;
            }
            else
            {
                // NoDelay sends the small header without waiting to coalesce; a disabled linger
                // option makes Close return at once.
                socket.NoDelay = true;
                socket.LingerState = new LingerOption(false, 0);

                lock (m_ListOfAcceptedSockets)
                {
                    m_ListOfAcceptedSockets.Add(socket);
                }
                currConnState = ConnectionState.Connected;
                _errMsg += "Новый клиент " + (socket.RemoteEndPoint != null ? socket.RemoteEndPoint.ToString() : "???");
                // Matched by the decrement at the end, which runs only when the argument was a
                // Socket.
                mv_ConnectedClients++;
            }
            isError = false;
            this.Report_MessageInfo(ticker.Elapsed, ReportId.Message, _errMsg);
            while (mv_DoWork_DataLink)
            {
                try
                {
                    if (socket == null && isExtConnMode)
                    {
                        // First connect: reports Disconnected to Connecting, then after Connect
                        // sets old to Connected and curr to Connecting and reports Connecting to
                        // Connected. Because curr is never reset to Disconnected, later passes
                        // report Connecting to Reconnecting, then Reconnecting to Reconnected.
                        oldConnState = currConnState == ConnectionState.Disconnected ? ConnectionState.Connecting : ConnectionState.Reconnecting;

                        socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        mtick = ticker.Elapsed;
                        Report_IOChannelStateChanged(mtick, currConnState, oldConnState);
                        // Blocks until connected; a failure throws, the error path closes the new
                        // socket, waits C_DELAY_BEFORE_RECONNECT and the next pass tries again.
                        socket.Connect(remoteEP);
                        socket.NoDelay = true;
                        socket.LingerState = new LingerOption(false, 0);
                        
                        lock (m_ListOfAcceptedSockets)
                        {
                            m_ListOfAcceptedSockets.Add(socket);
                        }
                        countIO_orError = 0;

                        oldConnState = currConnState == ConnectionState.Disconnected ? ConnectionState.Connected : ConnectionState.Reconnected;
                        currConnState = oldConnState == ConnectionState.Connected ? ConnectionState.Connecting : ConnectionState.Reconnecting;
                        mtick = ticker.Elapsed;
                        Report_IOChannelStateChanged(mtick, currConnState, oldConnState);
                    }

                    // A client whose reconnect mode was cleared has no socket after the error
                    // path, so the loop ends here.
                    if (socket == null && remoteEP != null && !isExtConnMode) break;
                    if (socket != null)
                    {
                        // Waits up to a second for the queue lock; on timeout this pass works only
                        // with tasks already copied.
                        if (Monitor.TryEnter(m_DataLink_TasksToSend, C_DELAY_BEFORE_RECONNECT))
                        {
                            if (mv_DoWork_DataLink && m_DataLink_TasksToSend.Count != 0)
                            {
                                tasksToSend_Copy.AddRange(m_DataLink_TasksToSend);
                                m_DataLink_TasksToSend.Clear();

                                m_TaskCountForSend = tasksToSend_Copy.Count;
                            }
                            Monitor.Exit(m_DataLink_TasksToSend);
                        }

                        iavailable = socket.Available;
                        // Sending starts only when no incoming bytes are waiting, so input is read
                        // before more requests go out.
                        if (mv_DoWork_DataLink && iavailable == 0 && tasksToSend_Copy.Count != 0 && socket.Poll(C_DELAY_BEFORE_RECONNECT, SelectMode.SelectWrite))
                        {
                            //отправка заданий
                            int nonstop_tasksCount = 0;
                            while (mv_DoWork_DataLink && !isError && tasksToSend_Copy.Count != 0 && socket.Available == 0 && nonstop_tasksCount < C_SENDTASK_NONSTOP_MAXTASKS)
                            {
                                mtick = ticker.Elapsed;
                                MyTask_ShortHeader_v1 task = tasksToSend_Copy[0];

                                // Stamps this link's load into the header: tasks still queued
                                // here, including this one, and received tasks waiting for
                                // dispatch as last reported by SendNewTaskToProcess.
                                task.Packets_WaitToSendAnswer = (ushort)tasksToSend_Copy.Count;
                                task.Packets_WaitToWork = (ushort)tasksIncomingCount;

                                task.Packet_BeforeSendRequest = mtick.TotalSeconds;

                                // Wire format: header bytes from CopyTo followed by their CRC32 in
                                // little-endian order; the receiving side reads a fixed 67 bytes
                                // and accepts a CRC over all of them equal to zero.
                                countIO_orError = task.CopyTo(taskHeader_Buf4096, 0);
                                task.cvt.DWord0 = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(taskHeader_Buf4096, 0, countIO_orError);
                                task.cvt.WriteBytes_4(taskHeader_Buf4096, countIO_orError, BytesOrder.LE4_1234);
                                countIO_orError += 4;
                                int iotmp = socket.Send(taskHeader_Buf4096, 0, countIO_orError, SocketFlags.None);
                                mtick = ticker.Elapsed;
                                Report_DataIOInfo(mtick, ReportId.SendedData, taskHeader_Buf4096, 0, countIO_orError, iotmp);
                                
                                
                                // A payload follows only after a complete header: payload bytes,
                                // then its CRC32 placed in the header buffer's last 4 bytes. iotmp
                                // then counts payload plus CRC bytes and the expected count
                                // becomes length + 4.
                                if (iotmp == countIO_orError && task.TaskData_Request != null)
                                {
                                    task.cvt.DWord0 = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(task.TaskData_Request, 0, task.TaskData_Request.Length);
                                    task.cvt.WriteBytes_4(taskHeader_Buf4096, taskHeader_Buf4096.Length - 4, BytesOrder.LE4_1234);

                                    iotmp = socket.Send(task.TaskData_Request, 0, task.TaskData_Request.Length, SocketFlags.None);
                                    mtick = ticker.Elapsed;
                                    Report_DataIOInfo(mtick, ReportId.SendedData, task.TaskData_Request, 0, task.TaskData_Request.Length, iotmp);
                                    iotmp += socket.Send(taskHeader_Buf4096, taskHeader_Buf4096.Length - 4, 4, SocketFlags.None);
                                    mtick = ticker.Elapsed;
                                    Report_DataIOInfo(mtick, ReportId.SendedData, taskHeader_Buf4096, taskHeader_Buf4096.Length - 4, 4, 4);
                                    countIO_orError = task.TaskData_Request.Length + 4;
                                }

                                // A short send marks the error; continue re-tests the loop
                                // condition, which is now false, so the task stays first in the
                                // local copy and is sent again on the next connection.
                                if (iotmp != countIO_orError)
                                {
                                    isError = true;
                                    errMsg = String.Format("!Ошибка отправки данных задания {2}: отправлено {0} из {1}", iotmp, countIO_orError, task.PacketId);
                                    Report_MessageInfo(ticker.Elapsed, ReportId.Error, errMsg);
                                    continue;
                                }

                                // A request is recorded as awaiting an answer only after all its
                                // bytes were sent.
                                lock (m_DataLink_MyTasks_WaitAnswer)
                                {
                                    m_DataLink_MyTasks_WaitAnswer.Add(task.PacketId, task);
                                }

                                tasksToSend_Copy.RemoveAt(0);
                                nonstop_tasksCount++;
                            }
                            m_TaskCountForSend = tasksToSend_Copy.Count;
                        }

                        if (mv_DoWork_DataLink && socket.Poll(C_DELAY_BEFORE_RECONNECT, SelectMode.SelectRead))
                        {
                            iavailable = socket.Available;
                            // Readable with nothing available means the peer closed the
                            // connection, so this link stops reconnecting.
                            if (iavailable == 0)
                            {
                                isError = true;
                                errMsg = "!Вызов SelectRead вернул TRUE, но Available равно нулю";
                                isExtConnMode = false;
                            }
                            else
                            {
                                // ReceiveAll blocks until all 67 header bytes arrive or the peer
                                // closes; a shorter count is reported below as a wrong length.
                                int headerPacketLenght = 67;
                                countIO_orError = ReceiveAll(socket, inDataBuf4096, 0, headerPacketLenght);
                                Report_DataIOInfo(ticker.Elapsed, ReportId.RcvData, inDataBuf4096, 0, headerPacketLenght, countIO_orError);
                                if (mv_DoWork_DataLink && countIO_orError == headerPacketLenght)
                                {
                                    bool isGoodPacketTypeOrNullble = true;
                                    bool isPacketOk = false;
                                    // A packet is accepted only if it starts with this worker's
                                    // own subprotocol Guid bytes.
                                    for (int i = 0; isGoodPacketTypeOrNullble && i < m_MySubprotoGuid.Length; i++)
                                        isGoodPacketTypeOrNullble = m_MySubprotoGuid[i] == (inDataBuf4096[i]);

                                    if (isGoodPacketTypeOrNullble)
                                        isPacketOk = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(inDataBuf4096, 0, countIO_orError) == 0;

                                    MyTask_ShortHeader_v1 task = null;
                                    if (isPacketOk)
                                    {
                                        //выяление колбека по номеру 
                                        UInt32 ansPacketId;
                                        // If GetAnswerPacketId yields an id present in
                                        // m_DataLink_MyTasks_WaitAnswer, that task is removed and
                                        // filled by LoadAnswerData; otherwise, or if loading
                                        // fails, a new task is built from the header by
                                        // CreateFromBuf.
                                        bool isAnswerFound = MyTask_ShortHeader_v1.GetAnswerPacketId(inDataBuf4096, countIO_orError, out ansPacketId);
                                        if (isAnswerFound)
                                        {
                                            MyTask_ShortHeader_v1 taskWC = null;
                                            lock (m_DataLink_MyTasks_WaitAnswer)
                                            {
                                                isAnswerFound = m_DataLink_MyTasks_WaitAnswer.TryGetValue(ansPacketId, out taskWC);
                                                if (isAnswerFound)
                                                    m_DataLink_MyTasks_WaitAnswer.Remove(ansPacketId);
                                            }
                                            if (isAnswerFound)
                                            {
                                                if (taskWC.LoadAnswerData(ticker.Elapsed.TotalSeconds, inDataBuf4096, countIO_orError))
                                                    task = taskWC;
                                            }
                                        }

                                        Report_MessageInfo(ticker.Elapsed, ReportId.Message, "Пакет идентифицирован");

                                        if (task == null)
                                            task = MyTask_ShortHeader_v1.CreateFromBuf(inDataBuf4096, countIO_orError);
                                        // A non-empty TaskData_Answer means a payload follows the
                                        // header; it is read in full, then its 4-byte checksum.
                                        if (mv_DoWork_DataLink && task != null && task.TaskData_Answer.Length != 0)
                                        {
                                            countIO_orError = ReceiveAll(socket, task.TaskData_Answer, 0, task.TaskData_Answer.Length);
                                            Report_DataIOInfo(ticker.Elapsed, ReportId.RcvData, task.TaskData_Answer, 0, task.TaskData_Answer.Length, countIO_orError);

                                            // The payload's trailing 4-byte little-endian checksum
                                            // is read into the start of the header buffer and
                                            // compared with the CRC of the payload.
                                            countIO_orError += ReceiveAll(socket, inDataBuf4096, 0, 4);
                                            Report_DataIOInfo(ticker.Elapsed, ReportId.RcvData, inDataBuf4096, 0, 4, 4);

                                            if (countIO_orError == task.TaskData_Answer.Length + 4)
                                            {
                                                // The checksum is assembled little-endian: bytes 78
                                                // 56 34 12 give 0x12345678.
                                                isPacketOk = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(task.TaskData_Answer, 0, task.TaskData_Answer.Length)
                                                    == (UInt32)(inDataBuf4096[0] | (inDataBuf4096[1] << 8) | (inDataBuf4096[2] << 16) | (inDataBuf4096[3] << 24));
                                            }
                                        }
                                    }

                                    if (isPacketOk)
                                    {
                                        Report_MessageInfo(ticker.Elapsed, ReportId.Message, "Пакет не повреждён");
                                        // The returned queue length is stamped into the next
                                        // request header as Packets_WaitToWork.
                                        tasksIncomingCount = this.SendNewTaskToProcess(task);
                                    }
                                    else
                                    {
                                        Report_MessageInfo(ticker.Elapsed, ReportId.Warning, "Пакет повреждён");
                                    }
                                }
                                else
                                {
                                    // A short header means the peer closed while it was being
                                    // received.
                                    Report_MessageInfo(ticker.Elapsed, ReportId.Warning, "Пакет неподходящей длины");
                                }
                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    isError = true;
                    errMsg = ex.Message;
                }

                if (isError)
                {
                    Report_MessageInfo(ticker.Elapsed, ReportId.Error, errMsg);
                    isError = false;
                    // A server-side link has no endpoint and ends on its first error. A client
                    // reports ConnectError and then Disconnected, closes and drops the socket,
                    // then waits C_DELAY_BEFORE_RECONNECT in 100 ms slices before the next pass
                    // reconnects.
                    if (socket == null || remoteEP == null)
                        break;

                    oldConnState = ConnectionState.ConnectError;
                    Report_IOChannelStateChanged(ticker.Elapsed, currConnState, oldConnState);

                    socket.Close();
                    Report_IOChannelStateChanged(ticker.Elapsed, oldConnState, ConnectionState.Disconnected);

                    lock (m_ListOfAcceptedSockets)
                    {
                        m_ListOfAcceptedSockets.Remove(socket);
                    }

                    socket = null;
                    this.WaitTimeMS_DoWork_DataLink(C_DELAY_BEFORE_RECONNECT);
                }
            };

            // On shutdown the remaining socket is closed; the Disconnecting and Disconnected
            // reports are made only if it was still connected.
            if (socket != null)
            {
                bool wasConnected = socket.Connected;
                if (wasConnected)
                {
                    Report_IOChannelStateChanged(ticker.Elapsed, oldConnState, ConnectionState.Disconnecting);
                }

                socket.Close();

                if (wasConnected)
                {
                    Report_IOChannelStateChanged(ticker.Elapsed, ConnectionState.Disconnecting, ConnectionState.Disconnected);
                }

                lock (m_ListOfAcceptedSockets)
                {
                    m_ListOfAcceptedSockets.Remove(socket);
                }
            }


            this.Report_MessageInfo(ticker.Elapsed, ReportId.Message, my_tid + " готов завершить работу");

            ticker.Stop();

            if (arg is Socket)
            {
                mv_ConnectedClients--;
            }
        }

        /// <summary>
        /// Queues a received task for the dispatch thread, wakes it, and returns the queue length
        /// including this task.
        /// </summary>
        private int SendNewTaskToProcess(MyTask_ShortHeader_v1 taskHeader)
        {
            int remotesCount = 0;
            lock (m_DataLink_TasksReceived)
            {
                m_DataLink_TasksReceived.Add(taskHeader);
                remotesCount = m_DataLink_TasksReceived.Count;
                Monitor.Pulse(m_DataLink_TasksReceived);
            }
            return remotesCount;
        }

        /// <summary>
        /// Sleeps in 100 ms slices, rechecking the flag, so Stop_Begin cuts the wait short within
        /// about 100 ms. For 1250 that is 12 slices then 50 ms; a remainder of 10 ms or less is
        /// skipped.
        /// </summary>
        private void WaitTimeMS_DoWork_DataLink(Int32 time_MS)
        {
            Int32 minorMS = 0;
            Int32 majorP100MS = Math.DivRem(time_MS, 100, out minorMS);
            while (mv_DoWork_DataLink && --majorP100MS >= 0)
                Thread.Sleep(100);

            if (mv_DoWork_DataLink)
                if (minorMS > 10)
                    Thread.Sleep(minorMS);
        }

        /// <summary>
        /// Measures against the stopwatch: after the 100 ms slices it sleeps whatever remains to
        /// the deadline, then yields with Sleep(0) until the deadline is reached or the flag is
        /// cleared. For 250 ms with slices that took 202 ms, it sleeps 48 ms more.
        /// </summary>
        private void WaitTimeMS_DoWork_DataLink(Int32 time_MS, Stopwatch ticker)
        {
            Int64 from_MS = ticker.ElapsedMilliseconds;
            Int64 to_MS = from_MS + time_MS;
            Int32 majorP100MS = time_MS / 100;
            while (mv_DoWork_DataLink && --majorP100MS >= 0)
                Thread.Sleep(100);

            from_MS = ticker.ElapsedMilliseconds;
            Int64 minorMS = to_MS - from_MS;
            if (mv_DoWork_DataLink)
                if (minorMS > 10)
                    Thread.Sleep((Int32)minorMS);

            from_MS = ticker.ElapsedMilliseconds;
            while (mv_DoWork_DataLink && from_MS < to_MS)
            {
                Thread.Sleep(0);
                from_MS = ticker.ElapsedMilliseconds;
            }
        }


        /// <summary>
        /// Loops because Receive may return fewer bytes than asked; returns less than size only
        /// when Receive returns 0 because the peer closed, while socket errors throw to the caller.
        /// </summary>
        private static int ReceiveAll(Socket socket, byte[] buf, int offset, int size)
        {
            int total = 0;
            while (total < size)
            {
                int n = socket.Receive(buf, offset + total, size - total, SocketFlags.None);
                if (n == 0)
                    break;
                total += n;
            }
            return total;
        }

        /// <summary>
        /// Queues a connection state record and wakes the report thread.
        /// </summary>
        private void Report_IOChannelStateChanged(TimeSpan tick, ConnectionState oldState, ConnectionState newState, string msg = null)
        {
            ShedulerReportInfo rInfo = new ShedulerReportInfo(tick, oldState, newState, msg);
            lock (m_ShedulerInfos)
            {
                m_ShedulerInfos.Add(rInfo);

                Monitor.Pulse(m_ShedulerInfos);
            }
        }

        /// <summary>
        /// Errors and warnings are also kept as text such as "ERROR: 12.346 -&gt; msg" with seconds
        /// formatted to three decimals, using the current culture's separators.
        /// </summary>
        private void Report_MessageInfo(TimeSpan tick, ReportId id, String msg)
        {
            ShedulerReportInfo rInfo = new ShedulerReportInfo(tick, id, msg);
            lock (m_ShedulerInfos)
            {
                m_ShedulerInfos.Add(rInfo);

                Monitor.Pulse(m_ShedulerInfos);
            }

            if (id == ReportId.Error || id == ReportId.Warning)
            {
                lock (m_Errors_Thread_DataLink)
                {
                    m_Errors_Thread_DataLink.Add(
                        String.Format("{0}: {1:N3} -> {2}\r\n",
                            id == ReportId.Error ? "ERROR" : "Warning", tick.TotalSeconds, msg));
                }
            }
        }

        /// <summary>
        /// The text gives the requested and transferred counts. Up to 512 requested bytes are
        /// dumped as hex such as "0A-1B", covering the requested length; larger transfers show a
        /// CRC32 of the bytes actually moved.
        /// </summary>
        private void Report_DataIOInfo(TimeSpan tick, ReportId id, byte[] dataBuf, Int32 offset, Int32 sizeToIO, Int32 afterIOSize)
        {
            string str = null;
            if (id == ReportId.SendedData)
                str = String.Format("Отправлено байт: {1} из {0}", sizeToIO, afterIOSize);
            if (id == ReportId.RcvData)
                str = String.Format("Принято байт: {1} из {0}", sizeToIO, afterIOSize);

            if (sizeToIO > C_MAX_BYTES_TO_SHOW_RAWDATA)
            {
                UInt32 crc32 = Hash.CalculatorCRC32.S_CalculateCRC32(dataBuf, offset, afterIOSize);
                str += ". Контрольная сумма: 0x" + crc32.ToString("X8");
            }
            else
            {
                str += ". " + BitConverter.ToString(dataBuf, offset, sizeToIO);
            }

            ShedulerReportInfo rInfo = new ShedulerReportInfo(tick, id, str);
            lock (m_ShedulerInfos)
            {
                m_ShedulerInfos.Add(rInfo);

                Monitor.Pulse(m_ShedulerInfos);
            }
        }

        /// <summary>
        /// Completion handler for AcceptAsync; when raised by the Completed event, the sender is
        /// the listening socket. A failed accept is logged and no new accept is issued, which ends
        /// the accept chain. A successful one starts a link thread for the socket and issues the
        /// next accept with fresh event args, calling itself directly when that accept completes
        /// synchronously.
        /// </summary>
        private void E_EndAccept(object sender, SocketAsyncEventArgs e)
        {
            Socket serverSocket = sender as Socket;
            if (e.SocketError != SocketError.Success)
            {
                lock (m_ListOfAcceptedSockets)
                {
                    m_ListOfAcceptedSockets.Remove(e.AcceptSocket);
                }

                AddLog("EndAccept:\t" + e.SocketError);
                return;
            }
            if (mv_DoWork_Server && serverSocket != null)
            {
                SocketAsyncEventArgs e2 = new SocketAsyncEventArgs();
                e2.Completed += new EventHandler<SocketAsyncEventArgs>(E_EndAccept);
                // The link thread is started for the accepted socket; if the next AcceptAsync
                // completes synchronously, its result is handled here directly.
                Thread myTh = new Thread(new ParameterizedThreadStart(M_Thread_DataLinkImpl));
                myTh.IsBackground = false;
                lock (m_Threads_DataLinks) m_Threads_DataLinks.Add(myTh);
                myTh.Start(e.AcceptSocket);
                if (!serverSocket.AcceptAsync(e2))
                {
                    E_EndAccept(serverSocket, e2);
                }
            }
        }

        /// <summary>
        /// Returns the new packet id, the same key under which the task waits for its answer. The
        /// payload array is stored by reference, so the caller must leave it unchanged until it is
        /// sent; a link thread sends it on a later pass.
        /// </summary>
        protected UInt32 AddNewTask(UInt16 cmdId, UInt16 ttl_ms, Byte[] taskData_notCopy)
        {
            UInt32 packId = (UInt32)Interlocked.Increment(ref m_LastPacketId_Request);
            var task = new MyTask_ShortHeader_v1();
            task.PacketGuid = m_MySubprotoGuid;
            task.PacketId = packId;
            task.IsAnswer = false;
            task.Packet_CommandCode = cmdId;
            task.Packet_CommandTtl = ttl_ms;

            task.TaskData_Request = taskData_notCopy;


            lock (m_DataLink_TasksToSend)
            {
                m_DataLink_TasksToSend.Add(task);
                Monitor.Pulse(m_DataLink_TasksToSend);
            }

            return packId;
        }

        /// <summary>
        /// Puts the task on the received queue, not the send queue, so it is raised through
        /// Report_IncomingTask on the dispatch thread.
        /// </summary>
        protected void AddAnswerTask(MyTask_ShortHeader_v1 taskWithAnswer)
        {
            taskWithAnswer.IsAnswer = true;
            lock (m_DataLink_TasksReceived)
            {
                m_DataLink_TasksReceived.Add(taskWithAnswer);
                Monitor.Pulse(m_DataLink_TasksReceived);
            }
        }

        /// <summary>
        /// Returns null on success or the error text, which is also reported. It binds, listens
        /// with a backlog of 5 and starts the accept chain; an accept that completes synchronously
        /// does not raise Completed, so it is handled here.
        /// </summary>
        public String StartServer(IPEndPoint mySrvEndPoint)
        {
            if (mv_IsDisposed)
                return "Объект уничтожен. Создайте новый.";

            mv_DoWork_Server = true;
            mv_DoWork_DataLink = true;
            String errMsg = null;

            Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {
                listener.Bind(mySrvEndPoint);
                listener.Listen(5);

                lock (m_ListOfBindedSockets)
                    m_ListOfBindedSockets.Add(listener);

                SocketAsyncEventArgs e = new SocketAsyncEventArgs();
                e.Completed += new EventHandler<SocketAsyncEventArgs>(E_EndAccept);
                e.UserToken = listener;
                bool isPending = listener.AcceptAsync(e);
                if (!isPending && e.SocketError != SocketError.Success)
                {
                    errMsg = "AcceptAsync вернул false";
                    Report_MessageInfo(TimeSpan.Zero, ReportId.Error, "AcceptAsync вернул false");
                }
                else
                {
                    // Клиент уже ждал: приём завершился сразу, его обрабатываем здесь же
                    if (!isPending)
                        E_EndAccept(listener, e);
                    Report_MessageInfo(TimeSpan.Zero, ReportId.Message, "Сервер ожидает подключений...");
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
            }

            if (!String.IsNullOrEmpty(errMsg))
                Report_MessageInfo(TimeSpan.Zero, ReportId.Error, errMsg);

            return errMsg;
        }

        /// <summary>
        /// Each call starts one more link thread for the endpoint and returns null once it has
        /// started; connection failures are handled inside the thread.
        /// </summary>
        public String StartClient(IPEndPoint remoteEP)
        {
            if (mv_IsDisposed)
                return "Объект уничтожен. Создайте новый.";

            mv_DoWork_DataLink = true;
            String errMsg = null;
            try
            {
                Thread myTh = new Thread(new ParameterizedThreadStart(M_Thread_DataLinkImpl));
                myTh.IsBackground = false;
                lock (m_Threads_DataLinks)
                {
                    m_Threads_DataLinks.Add(myTh);
                }
                myTh.Start(remoteEP);
            }
            catch (Exception ex)
            {
                mv_DoWork_DataLink = false;
                errMsg = ex.Message;
                m_Threads_DataLinks = null;
            }
            return errMsg;
        }

        /// <summary>
        /// Returns without waiting. Closing listeners ends the accept chain, and clearing the link
        /// flag lets link threads exit after their current blocking call. With stopAll it also
        /// stops both worker threads and their reports; the PulseAll calls wake threads blocked in
        /// Monitor.Wait so they need not sit out the 5 s timeout. Poll CheckStopped afterwards.
        /// </summary>
        public void Stop_Begin(Boolean stopAll)
        {
            mv_DoWork_Server = false;
            lock (m_ListOfBindedSockets)
            {
                for (Int32 i = 0; i < m_ListOfBindedSockets.Count; i++)
                    try
                    {
                        m_ListOfBindedSockets[i].Close();
                    }
                    catch (Exception ex)
                    {
                        AddLog("StopServer " + i + ": " + ex.Message);
                    }
                m_ListOfBindedSockets.Clear();
            }

            mv_DoWork_DataLink = false;

            if (m_Threads_DataLinks.Count != 0)
                lock (m_DataLink_TasksToSend)
                {
                    Monitor.PulseAll(m_DataLink_TasksToSend);
                }

            if (stopAll)
            {
                mv_ReportsOn = false;
                mv_DoWork_TaskReport = false;
                lock (m_DataLink_TasksReceived)
                {
                    Monitor.PulseAll(m_DataLink_TasksReceived);
                }
                lock (m_ShedulerInfos)
                {
                    Monitor.PulseAll(m_ShedulerInfos);
                }
            }
        }

        /// <summary>
        /// Same shutdown as Stop_Begin, but running threads are ended with Thread.Abort instead of
        /// being left to leave their loops.
        /// </summary>
        public void Abort(Boolean stopAll)
        {
            mv_DoWork_Server = false;
            lock (m_ListOfBindedSockets)
            {
                for (Int32 i = 0; i < m_ListOfBindedSockets.Count; i++)
                    try
                    {
                        m_ListOfBindedSockets[i].Close();
                    }
                    catch (Exception ex)
                    {
                        AddLog("StopServer " + i + ": " + ex.Message);
                    }
                m_ListOfBindedSockets.Clear();
            }

            mv_DoWork_DataLink = false;

            for (Int32 i = 0; i < m_Threads_DataLinks.Count; i++)
            {
                if (m_Threads_DataLinks[i] != null && m_Threads_DataLinks[i].IsAlive)
                    m_Threads_DataLinks[i].Abort();
            }

            if (stopAll)
            {
                mv_DoWork_TaskReport = false;
                m_Thread_InfoReporter.Abort();
                m_Thread_CommandWorker.Abort();
            }
        }

        /// <summary>
        /// Joins each link thread for up to 100 ms, setting finished entries to null and clearing
        /// the list once none remain. The worker threads are joined only after their flag was
        /// cleared; while it is still set they count as done, so after Stop_Begin(false) this
        /// returns true once all links have ended.
        /// </summary>
        public Boolean CheckStopped()
        {
            Boolean result_datalinks = false;
            Boolean result_reporter = false;
            Boolean result_infowatcher = false;
            lock (m_Threads_DataLinks)
            {
                int count = 0;
                for (int i = 0; i < m_Threads_DataLinks.Count; i++)
                {
                    if (m_Threads_DataLinks[i] != null)
                    {
                        if (m_Threads_DataLinks[i].Join(100))
                        {
                            m_Threads_DataLinks[i] = null;
                        }
                        else count++;
                    }
                }

                if (result_datalinks = count == 0)
                {
                    m_Threads_DataLinks.Clear();
                }
            }

            if (m_Thread_CommandWorker != null && !mv_DoWork_TaskReport)
            {
                if (result_reporter = m_Thread_CommandWorker.Join(100))
                    m_Thread_CommandWorker = null;
            }
            else result_reporter = true;

            if (m_Thread_InfoReporter != null && !mv_DoWork_TaskReport)
            {
                if (result_infowatcher = m_Thread_InfoReporter.Join(100))
                    m_Thread_InfoReporter = null;
            }
            else result_infowatcher = true;

            return result_datalinks && result_reporter && result_infowatcher;
        }


        /// <summary>
        /// Immutable record passed to Report_ShedulerEvent. The first constructor always sets
        /// EventId to ConnState; the second turns a ConnState id into a Message with fixed text, so
        /// state changes only ever come from the first.
        /// </summary>
        internal class ShedulerReportInfo
        {
            public readonly TimeSpan EventTimeStamp;
            public readonly ReportId EventId;
            public readonly ConnectionState OldConnState;
            public readonly ConnectionState NewConnState;
            public readonly String EventMessage;

            public ShedulerReportInfo(TimeSpan _EventTimeStamp, ConnectionState _OldConnState, ConnectionState _NewConnState, String _EventMessage)
            {
                EventTimeStamp = _EventTimeStamp;
                EventId = ReportId.ConnState;
                OldConnState = _OldConnState;
                NewConnState = _NewConnState;
                EventMessage = _EventMessage;
            }

            public ShedulerReportInfo(TimeSpan _EventTimeStamp, ReportId _EventId, String _EventMessage)
            {
                EventTimeStamp = _EventTimeStamp;
                EventId = _EventId;
                OldConnState = ConnectionState.Undefined;
                NewConnState = ConnectionState.Undefined;
                EventMessage = _EventMessage;
                if (_EventId == ReportId.ConnState)
                {
                    EventId = ReportId.Message;
                    EventMessage = "Для информирования о состоянии канала связи предназначен другой конструктор";
                }
            }
        }
    }
}
