/*
 * Runs an AT modem over a serial port on a dedicated main thread and passes its results to
 * subscribers through three foreground reporter threads. StartWorker launches M_MainThreadImpl,
 * which opens the port, initializes and identifies the modem, polls SIM, network and signal state,
 * can answer incoming data calls, and runs one task queued by AddTask per polling pass through
 * ProcessTaskForModem. Report_* methods append notifications to a locked list and pulse it. The
 * matching reporter thread drains that list in batches and raises the event or the task's
 * callback. The main thread sleeps on m_DataOrTaskReceivedMutex and is woken by serial
 * DataReceived, AddTask or StopWorker. Dispose calls StopWorker first, then stops and joins the
 * reporter threads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO.Ports;
using System.Diagnostics;
using System.Text;

namespace AsyncATModem {
  // ###### class ATModemWorker -- Запускает или останавливает MainThread, потоки MessagesReporter, TasksStatesReporter, m_Thread_ModemStateReporter  ######
  // ################  Обновляет состояние модема в таблице модемов Null:m_ModemStateReporterMessages-> ModemStateReporterMessages --> ApplyModemStateToGsmModemInfo  ################    
  // ################  Если IOChannelState.Connected запрашивает состояния каналов Null:m_MessagesToReporter -> modemMessagesReporterImplementation --> this.OnIOChannelStateChanged ####################
  // ####################  Отсюда Report_DataSendedOrReceived -> DataSendedOrReceived_Thr -> ApplySynchronousStringCanalToGsmModemInfo ############
  // ############## из m_MessagesToReporter entMessagesReporter -> taskStateReporterImplementation --> Invoke of TaskStateChanged
  internal class ATModemWorker : IDisposable {
    /// <summary>
    /// Also the granularity for every coarse Thread.Sleep in the waiting helpers: remaining times
    /// are rounded to multiples of it before spinning or sleeping the rest.
    /// </summary>
    const int C_WindowsShedulerTick_MS = 10;          // это время переключения потоков операционкой (обычно 10 или 15)
    /// <summary>
    /// ReceiveNext waits this long, plus any extra per-call timeout, for the next byte before
    /// deciding that a response has ended.
    /// </summary>
    const int C_ReadCharToCharTimeout_MS = 20;          // Таймаут ожидания между символами в ответной PDU
    /// <summary>
    /// Added to the byte-to-byte timeout while a data call holds the line
    /// (modemInCallMode_IsLineFreeAgain is false), so slow traffic in data mode is not cut into
    /// fragments.
    /// </summary>
    const int C_GsmModem_CsdModeBytePerByteMaxDelay_MS = 800;          // Для передачи данных в CSD и ответа от модема >800мс не должно быть

    /// <summary>
    /// Keeps the outer reconnect loop and the polling loop of M_MainThreadImpl running; StopWorker,
    /// a failed open, a failed call, a closed session or an unanswered incoming call clear it.
    /// </summary>
    public volatile bool mv_MainLoopEnable;
    /// <summary>
    /// Cleared by StopWorker so that every wait, sleep, send and receive loop returns early; the
    /// main thread sets it again before each connection and before each task.
    /// </summary>
    protected volatile bool mv_OperationEnable;                  // ожидание данных и отправка разрешены
    /// <summary>
    /// While true, the serial DataReceived handler pulses m_DataOrTaskReceivedMutex; it is set only
    /// for the duration of the two WaitFor* methods.
    /// </summary>
    protected volatile bool mv_WaitDataEnable;                   // от ReadCharToChar_UL
    /// <summary>
    /// While true, AddTask pulses m_DataOrTaskReceivedMutex so an idle main thread picks up a new
    /// task without waiting for its 2500 ms timeout.
    /// </summary>
    protected volatile bool mv_WaitCommandEnable;                  // от ReadCharToChar_UL
    /// <summary>
    /// Cleared only by Dispose; every reporter loop checks it per message and per batch, so
    /// delivery stops part-way through a batch.
    /// </summary>
    public volatile bool mv_ReporterMainLoopEnable;              // Флаг разрешения основного цикла тредов Reporter
    #region IDisposable Members
    /// <summary>
    /// Monitor that the main thread waits on in WaitForReadOrNewTaskAdded and WaitForReadData;
    /// pulsed by the DataReceived handler, AddTask and StopWorker.
    /// </summary>
    [NonSerialized]
    protected Object m_DataOrTaskReceivedMutex = new Object();

    /// <summary>
    /// Set during Dispose so the Report_* methods (except Report_TasksStatesChanged) drop new
    /// messages while the reporter threads are being stopped.
    /// </summary>
    protected bool IsDisposing = false; // Выполняется Dispose
    protected bool IsDisposed = false;

    #endregion
    /// <summary>
    /// Created once in the constructor and attached to every new SerialPort opened by
    /// M_MainThreadImpl.
    /// </summary>
    protected SerialDataReceivedEventHandler modemIOChannel_DataReceivedHandle = null;
    /// <summary>
    /// Incremented before use, so the first id returned by AddTask is 1; id 0 is used for internal
    /// status reports.
    /// </summary>
    private UInt64 m_MyTaskNumber = 0;
    /// <summary>
    /// Shared task queue, locked on itself; AddTask fills it, and the main thread moves its
    /// contents into a local queue in one locked step.
    /// </summary>
    Queue<BaseTaskForModem> m_CommandsForModem = new Queue<BaseTaskForModem>();
    private Thread MainThread;
    /// <summary>
    /// Written once, under MainThreadResultMutex, when M_MainThreadImpl ends: it holds the last IO
    /// error text or null.
    /// </summary>
    private String MainThreadResult = null;

    private Object MainThreadResultMutex = new Object();
    private ATModem_Generic m_ModemRef;
    /// <summary>
    /// Replaced by a new SerialPort on each connection attempt and set to null in the finally block
    /// after it is closed and disposed.
    /// </summary>
    internal SerialPort m_ModemIOChannel;
    /// <summary>
    /// Set only when an incoming data call is answered with CONNECT, and cleared when the answer
    /// fails.
    /// </summary>
    internal string m_IncomingCall_PhoneNumber;

    /// <summary>
    /// Recomputed on every full state report: true only when the SIM is READY, the network status
    /// is RegInHomeNet and the reported value is below -40.
    /// </summary>
    public volatile bool ModemIsReady;

    public ATModem_Generic ModemRef {
      get { return m_ModemRef; }
    }

    /// <summary>
    /// True only while the main loop flag is set and the main thread exists and has not finished.
    /// </summary>
    public bool IsWorking {
      get { return mv_MainLoopEnable && MainThread != null && MainThread.IsAlive; }
    }

    public event DLG_ModemStateReport ModemStateReport_Thr;
    // - Обновляет состояние модема в таблице модемов Null:m_ModemStateReporterMessages-> ModemStateReporterMessages --> ApplyModemStateToGsmModemInfo
    private Thread m_Thread_ModemStateReporter = null;
    /// <summary>
    /// Pending ModemStateReportEventArg objects; the list is also the monitor object used for Pulse
    /// and Wait.
    /// </summary>
    private List<Object> m_ModemStateReporterMessages = new List<object>();

    /// <summary>
    /// Consumer loop for modem state messages: under the lock it takes the whole list into a local
    /// batch, or waits up to 5 s for a pulse, then raises ModemStateReport_Thr for each message
    /// outside the lock, so a slow handler never blocks the main thread's Report_ModemStateChanged.
    /// </summary>
    void m_Thread_ModemStateReporterImpl() {
      List<Object> tmpMessages = new List<Object>();
      do {
        lock (m_ModemStateReporterMessages) {
          if (m_ModemStateReporterMessages.Count > 0) {
            tmpMessages.AddRange(m_ModemStateReporterMessages);
            m_ModemStateReporterMessages.Clear();
          } else {
            // The 5 s timeout makes the loop recheck mv_ReporterMainLoopEnable even if no pulse
            // arrives; a pulse with an empty list simply leaves the batch empty.
            if (Monitor.Wait(m_ModemStateReporterMessages, 5000)) {
              if (m_ModemStateReporterMessages.Count > 0) {
                tmpMessages.AddRange(m_ModemStateReporterMessages);
                m_ModemStateReporterMessages.Clear();
              }
            }
          }
        }    // lock
        // Exceptions from a handler are swallowed per message so that one failing subscriber
        // neither kills the thread nor stops the rest of the batch.
        for (int i = 0; mv_ReporterMainLoopEnable && i < tmpMessages.Count; i++) {
          try {
            if (tmpMessages[i] is ModemStateReportEventArg && ModemStateReport_Thr != null)
              ModemStateReport_Thr(this, (ModemStateReportEventArg)tmpMessages[i]);
          } catch {
          }
        }
        // The batch is cleared only while the thread keeps running; on shutdown the loop ends
        // right after.
        if(mv_ReporterMainLoopEnable)
          tmpMessages.Clear();
      } while (mv_ReporterMainLoopEnable);


    }

    // Десериализация состояния в таблицу модемов
    void Report_ModemStateChanged(TimeSpan _TsTick, UInt64 _TaskId, ATModem_Generic _ATModemRef, SimCardStatusEnum _SimCardStatus
          , NetStatusEnum _NetStatus, string _BER, int _SINAD, GsmCellInfo[] _advCellsInfo = null) {
      // ModemIsReady is updated even when disposing; only the queued message is skipped.
      ModemIsReady = _SimCardStatus == SimCardStatusEnum.READY && _NetStatus == NetStatusEnum.RegInHomeNet && _SINAD < -40;
      if (IsDisposing) return;
      ModemStateReportEventArg msgForReporter = new ModemStateReportEventArg(_TsTick, _TaskId, _ATModemRef, _SimCardStatus, _NetStatus, _BER, _SINAD, _advCellsInfo);
      // Pulse wakes the modem state reporter if it is waiting; if it is busy, it finds the message
      // on its next pass because it checks Count before waiting.
      lock (m_ModemStateReporterMessages) {
        m_ModemStateReporterMessages.Add(msgForReporter);
        Monitor.Pulse(m_ModemStateReporterMessages);
      }    // lock
    }

    /// <summary>
    /// Short form used after initialization and identification: it carries only the modem
    /// reference, with no SIM, network or signal values.
    /// </summary>
    void Report_ModemStateChanged(TimeSpan _TsTick, UInt64 _TaskId, ATModem_Generic _ATModemRef) {
      if (IsDisposing) return;
      ModemStateReportEventArg msgForReporter = new ModemStateReportEventArg(_TsTick, _TaskId, _ATModemRef);
      lock (m_ModemStateReporterMessages) {
        m_ModemStateReporterMessages.Add(msgForReporter);
        Monitor.Pulse(m_ModemStateReporterMessages);
      }                  // lock
    }

    public event DLG_IOChannelStateChanged IOChannelStateChanged_Thr;

    public event DLG_DataSendedOrReceived DataSendedOrReceived_Thr;

    private Thread MessagesReporter;
    /// <summary>
    /// Shared queue for two message kinds, DataSendedOrReceivedEventArg and IOChannelStateArg,
    /// delivered in the order they were added.
    /// </summary>
    private List<Object> m_MessagesToReporter = new List<object>();

    // - Если IOChannelState.Connected запрашивает состояния каналов Null:m_MessagesToReporter -> modemMessagesReporterImplementation --> this.OnIOChannelStateChanged ####################
    //      Отсюда Report_DataSendedOrReceived -> DataSendedOrReceived_Thr -> ApplySynchronousStringCanalToGsmModemInfo ####################
    void MessagesReporterImpl() {
      List<Object> tmpMessages = new List<Object>();
      do {
        lock (m_MessagesToReporter) {
          if (m_MessagesToReporter.Count > 0) {
            tmpMessages.AddRange(m_MessagesToReporter);
            m_MessagesToReporter.Clear();
          } else {
            if (Monitor.Wait(m_MessagesToReporter, 5000)) {
              if (m_MessagesToReporter.Count > 0) {
                tmpMessages.AddRange(m_MessagesToReporter);
                m_MessagesToReporter.Clear();
              }
            }
          }
        }    // lock
        for (int i = 0; mv_ReporterMainLoopEnable && i < tmpMessages.Count; i++) {
          try {
            if (tmpMessages[i] is DataSendedOrReceivedEventArg && DataSendedOrReceived_Thr != null)
              DataSendedOrReceived_Thr(this, (DataSendedOrReceivedEventArg)tmpMessages[i]);
            else if (tmpMessages[i] is IOChannelStateArg && IOChannelStateChanged_Thr != null)
              IOChannelStateChanged_Thr(this, (IOChannelStateArg)tmpMessages[i]);
          } catch {
          }
        }
        if (mv_ReporterMainLoopEnable)
          tmpMessages.Clear();
      } while (mv_ReporterMainLoopEnable);

    }

    /// <summary>
    /// Called only from the main thread at each channel transition (Connecting, Connected, Error,
    /// Broken, Disconnecting, Disconnected).
    /// </summary>
    void Report_IOChannelStateChanged(IOChannelStateArg changes) {
      if (IsDisposing) return;
      lock (m_MessagesToReporter) {
        m_MessagesToReporter.Add(changes);
        Monitor.Pulse(m_MessagesToReporter);
      }    // lock
    }

    /// <summary>
    /// Data is passed as the hex text produced by BitConverter.ToString (for example "41-54-0D"),
    /// not as raw bytes.
    /// </summary>
    void Report_DataSendedOrReceived(TimeSpan _TsTick, DataDirection _Direction, String _DataStr, int _Progress100 = 0) {
      if (IsDisposing) return;
      DataSendedOrReceivedEventArg msgForReporter = new DataSendedOrReceivedEventArg(_TsTick, _Direction, _DataStr, _Progress100);
      lock (m_MessagesToReporter) {
        m_MessagesToReporter.Add(msgForReporter);
        Monitor.Pulse(m_MessagesToReporter);
      }    // lock
    }

    public event DLG_TaskStateReport TaskStateChanged_Thr;

    private Thread TasksStatesReporter;
    /// <summary>
    /// Pending task state reports; the list is also the monitor object for Pulse and Wait.
    /// </summary>
    private List<TaskStateReportEventArg> m_TasksStatesToReporter = new List<TaskStateReportEventArg>();
    // ############## из m_MessagesToReporter entMessagesReporter -> taskStateReporterImplementation --> Invoke of TaskStateChanged
    void TasksStatesReporterImpl() {
      Stopwatch hpet_watcher_global = Stopwatch.StartNew();
      List<TaskStateReportEventArg> tmpMessages = new List<TaskStateReportEventArg>();
      do {
        lock (m_TasksStatesToReporter) {
          if (m_TasksStatesToReporter.Count > 0) {
            tmpMessages.AddRange(m_TasksStatesToReporter);
            m_TasksStatesToReporter.Clear();
          } else {
            if (Monitor.Wait(m_TasksStatesToReporter, 5000)) {
              if (m_TasksStatesToReporter.Count > 0) {
                tmpMessages.AddRange(m_TasksStatesToReporter);
                m_TasksStatesToReporter.Clear();
              }
            }
          }
        }    // lock
        for (int i = 0; mv_ReporterMainLoopEnable && i < tmpMessages.Count; i++) {
          try {
            if (tmpMessages[i] != null) {
              // A per-task callback takes precedence, so a task with its own callback is not
              // reported through TaskStateChanged_Thr.
              if (tmpMessages[i].TaskRef_ThrUnsafe.TaskStatusReportCallback != null)
                tmpMessages[i].TaskRef_ThrUnsafe.TaskStatusReportCallback(this, tmpMessages[i]);
              else if (TaskStateChanged_Thr != null)
                TaskStateChanged_Thr(this, tmpMessages[i]);
            }
          } catch {
          }
          }
        tmpMessages.Clear();
        } while (mv_ReporterMainLoopEnable);
    }

    /// <summary>
    /// Unlike the other Report_* methods, this one does not check IsDisposing, so reports from the
    /// task being finished while StopWorker runs are still queued.
    /// </summary>
    void Report_TasksStatesChanged(TimeSpan _TsTick, BaseTaskForModem _TaskRef, int curStep, ModemTaskState _TaskState) {
      TaskStateReportEventArg msgForReporter = new TaskStateReportEventArg(_TsTick, _TaskRef, curStep, _TaskState);
      lock (m_TasksStatesToReporter) {
        m_TasksStatesToReporter.Add(msgForReporter);
        Monitor.Pulse(m_TasksStatesToReporter);
      }    // lock
    }


    // ###### class ATModemWorker -- Запускает или останавливает MainThread, потоки MessagesReporter, TasksStatesReporter, m_Thread_ModemStateReporter  ######
    public ATModemWorker() {
      // The flag must be true before the threads start, otherwise their do-while loops would end
      // after the first batch.
      mv_ReporterMainLoopEnable = true;
      MessagesReporter = new Thread(new ThreadStart(MessagesReporterImpl));
      // Foreground threads keep the process alive until Dispose stops them.
      MessagesReporter.IsBackground = false;
      MessagesReporter.Start();
      TasksStatesReporter = new Thread(new ThreadStart(TasksStatesReporterImpl));
      TasksStatesReporter.IsBackground = false;
      TasksStatesReporter.Start();

      m_Thread_ModemStateReporter = new Thread(new ThreadStart(m_Thread_ModemStateReporterImpl));
      m_Thread_ModemStateReporter.IsBackground = false;
      m_Thread_ModemStateReporter.Start();

      // The main thread is not started here; StartWorker must be called with connection settings.
      modemIOChannel_DataReceivedHandle = new SerialDataReceivedEventHandler(modemIOChannel_DataReceived);
    }


    /// <summary>
    /// Stops in dependency order: first the main thread that produces messages, then blocks new
    /// reports, clears the flag and pulses each reporter list so the threads wake at once instead
    /// of after their 5 s wait, and finally joins them.
    /// </summary>
    public void Dispose() {
      if (!IsDisposed) {
        StopWorker(); // Остановка основного потока
        IsDisposing = true;
        mv_ReporterMainLoopEnable = false;
        lock (m_TasksStatesToReporter) {
          Monitor.Pulse(m_TasksStatesToReporter);
        }
        // Pending channel and data messages are discarded, so subscribers do not receive the final
        // state changes queued during shutdown.
        lock (m_MessagesToReporter) { m_MessagesToReporter.Clear(); Monitor.Pulse(m_MessagesToReporter); } // Соощения сразу очистим -->
        lock (m_ModemStateReporterMessages) { m_ModemStateReporterMessages.Clear(); Monitor.Pulse(m_ModemStateReporterMessages); } // Соощения сразу очистим -->
        if (TasksStatesReporter != null) {
          if (TasksStatesReporter.IsAlive) {
            TasksStatesReporter.Join();
            TasksStatesReporter = null;
          }
        }
        if (MessagesReporter != null) {
          if (MessagesReporter.IsAlive) {
            // Join is retried in 3 s slices until the thread ends; a handler that never returns
            // would block Dispose here.
            while (!MessagesReporter.Join(3000))
              ;
            MessagesReporter = null;
          }
        }
        if (m_Thread_ModemStateReporter != null) {
          if (m_Thread_ModemStateReporter.IsAlive) {
            while (!m_Thread_ModemStateReporter.Join(3000))
              ;
            m_Thread_ModemStateReporter = null;
          }
        }

        IsDisposed = true;
        IsDisposing = false;

      }

    }

    /// <summary>
    /// Each call creates a new main thread that receives the connection settings as its start
    /// parameter; the loop flag is set before Start so the thread does not see it as false.
    /// </summary>
    public void StartWorker(ModemConnectionInfo myConnInfo) {
      MainThread = new Thread(new ParameterizedThreadStart(M_MainThreadImpl));
      MainThread.IsBackground = false;
      mv_MainLoopEnable = true;
      MainThread.Start(myConnInfo);
    }

    /// <summary>
    /// Clearing both flags first makes every wait and receive loop in the main thread return, and
    /// the pulse wakes a thread sleeping in a WaitFor* call; Join then blocks until
    /// M_MainThreadImpl has closed the port.
    /// </summary>
    public void StopWorker() {
      mv_OperationEnable = false;
      mv_MainLoopEnable = false;
      if (MainThread != null) {
        if (MessagesReporter.IsAlive) {
          Stopwatch hpet_watch = Stopwatch.StartNew();
          lock (m_DataOrTaskReceivedMutex) {
            Monitor.Pulse(m_DataOrTaskReceivedMutex);
          }
          MainThread.Join();
          TimeSpan ts = hpet_watch.Elapsed;
          MainThread = null;
        }
      }
    }

    /// <summary>
    /// Returns the id assigned to the task. The task runs later on the main thread, and its
    /// progress is reported through the task state reporter.
    /// </summary>
    public UInt64 AddTask(BaseTaskForModem task) {
      UInt64 result = ++m_MyTaskNumber;
      task.TaskId = result;
      lock (m_CommandsForModem) {
        m_CommandsForModem.Enqueue(task);
      }    // lock
      // The pulse is sent only while the main thread is inside WaitForReadOrNewTaskAdded; at other
      // times the main thread takes the queue on its next pass anyway.
      if (mv_WaitCommandEnable) {
        lock (m_DataOrTaskReceivedMutex) {
          Monitor.Pulse(m_DataOrTaskReceivedMutex);
        }
      }
      return result;
    }

    #region waitEvents
    // -----------------------------------------------------------------
    protected void modemIOChannel_DataReceived(Object sender, SerialDataReceivedEventArgs e) {
      if (!mv_WaitDataEnable) return;
      lock (m_DataOrTaskReceivedMutex) {
        Monitor.Pulse(m_DataOrTaskReceivedMutex);
      }
    }

    /// <summary>
    /// Waits in 500 ms slices until bytes are waiting, a pulse arrives, operation is stopped or the
    /// timeout runs out. For 2500 ms that is at most five slices. Returns the number of bytes
    /// waiting, which is 0 when a task was added or the time ran out.
    /// </summary>
    int WaitForReadOrNewTaskAdded(SerialPort sPort, int waitTimeoutMS, out string errorStr) {
      errorStr = null;
      int result = 0;
      try {
        mv_WaitDataEnable = true;
        mv_WaitCommandEnable = true;
        int restTimeMS = waitTimeoutMS;
        while (mv_OperationEnable && sPort.BytesToRead == 0 && restTimeMS > 0) {
          lock (m_DataOrTaskReceivedMutex) {
            // A pulse ends the wait at once because it may mean a new task rather than data.
            if (Monitor.Wait(m_DataOrTaskReceivedMutex, 500)) {
              break;
            } else
              restTimeMS -= 500;
          }    // lock
        }
        mv_WaitDataEnable = false;
        mv_WaitCommandEnable = false;
        result = sPort.BytesToRead;
      } catch (Exception ex) {
        // TimeoutException is treated as no data rather than an error; any other exception leaves
        // its text in errorStr and returns 0.
        if (!(ex is TimeoutException))
          errorStr = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Waits only for data, in 100 ms slices. A pulse does not end the loop by itself; the loop
    /// condition rechecks BytesToRead and mv_OperationEnable, so only a pulse while no data has
    /// arrived costs nothing. Time is counted down only for slices that timed out.
    /// </summary>
    int WaitForReadData(SerialPort sPort, int waitTimeoutMS, out string errorStr) {
      errorStr = null;
      int result = 0;
      try {
        mv_WaitDataEnable = true;
        mv_WaitCommandEnable = false;
        int restTimeMS = waitTimeoutMS;
        while (mv_OperationEnable && sPort.BytesToRead == 0 && restTimeMS > 0) {
          lock (m_DataOrTaskReceivedMutex) {
            if (!Monitor.Wait(m_DataOrTaskReceivedMutex, 100)) restTimeMS -= 100;
          }    // lock
        }
        mv_WaitDataEnable = false;
        result = sPort.BytesToRead;
      } catch (Exception ex) {
        if (!(ex is TimeoutException))
          errorStr = ex.Message;
      }
      return result;
    }

    /// <summary>
    /// Writes the buffer in pieces sized to the free space in the port's write buffer, sleeping 100
    /// ms whenever it is full. Returns the bytes written, or -1 when operation was stopped before
    /// everything was written.
    /// </summary>
    int Send(SerialPort sPort, Byte[] dataBuf, int bytesToWrite, out string errorStr) {
      errorStr = null;
      int bytesToWriteRest = 0;
      int bytesToWriteNext = 0;
      int fastSendAll = 0;
      int freeInThisIterarion;
      try {
        do {
          freeInThisIterarion = sPort.WriteBufferSize - sPort.BytesToWrite;
          if (freeInThisIterarion > 0) {
            fastSendAll = 0;
            // Example: 5000 bytes to write with 4096 bytes free writes 4096 now and the remaining
            // 904 on a later pass.
            bytesToWriteNext = ((bytesToWrite - bytesToWriteRest) > freeInThisIterarion) ? freeInThisIterarion : bytesToWrite - bytesToWriteRest;
            sPort.Write(dataBuf, bytesToWriteRest, bytesToWriteNext);
            bytesToWriteRest += bytesToWriteNext;
          } else {
            // ДОЛГО ОЧЕНЬ
            Thread.Sleep(100);
            fastSendAll += 100;
          }
        } while (bytesToWriteRest < bytesToWrite && mv_OperationEnable);
        if (bytesToWriteRest < bytesToWrite) {
          if (mv_OperationEnable) {
            errorStr = "Превышен таймаут ожидания записи из-за переполнения буфера";
          } else {
            errorStr = "Компонент завершает работу";
            bytesToWriteRest = -1;
          }
        }
      } catch (Exception ex) {
        errorStr = ex.Message;
      }
      return bytesToWriteRest;
    }

    /// <summary>
    /// Reads up to bytesToRead bytes into dataBuf at offset. It reads whatever is waiting, then,
    /// while more bytes are needed, polls every 10 ms for up to 20 ms plus additionalTimeoutMS for
    /// the next byte. It stops at the requested count, on silence or on shutdown. lastRcvDataTS is
    /// updated to the time of the last successful read.
    /// </summary>
    int ReceiveNext(SerialPort sPort, Byte[] dataBuf, int offset, int bytesToRead, int additionalTimeoutMS, out string errorStr, Stopwatch watcher, ref TimeSpan lastRcvDataTS) {
      errorStr = null;
      int receivedLength_BytesRest = 0;
      int receivedLengthThisIter = 0;
      try {
        int bytesInBuffer = sPort.BytesToRead;
        do {
          int toReadNext_ul = bytesToRead - receivedLength_BytesRest;
          // Never asks for more than is already waiting, so Read returns without blocking on the
          // port's ReadTimeout. Example: 5 wanted with 3 waiting reads 3 now, then waits for the
          // other 2.
          int toReadNext = bytesInBuffer < toReadNext_ul ? bytesInBuffer : toReadNext_ul;
          receivedLengthThisIter = sPort.Read(dataBuf, offset + receivedLength_BytesRest, toReadNext);
          if (receivedLengthThisIter > 0) lastRcvDataTS = watcher.Elapsed;
          receivedLength_BytesRest += receivedLengthThisIter;
          bytesInBuffer = sPort.BytesToRead;
          if (receivedLength_BytesRest < bytesToRead) { // Данных прочитано не достаточно - нужно ждать
            int waitPart = C_ReadCharToCharTimeout_MS + (additionalTimeoutMS);
            int WaitInMs = C_WindowsShedulerTick_MS;
            do {
              // When less than one tick is left, the last Sleep(0) only yields, and the loop ends
              // because waitPart is no longer positive.
              WaitInMs = waitPart < C_WindowsShedulerTick_MS ? 0 : C_WindowsShedulerTick_MS;
              Thread.Sleep(WaitInMs); waitPart -= WaitInMs;
              bytesInBuffer = sPort.BytesToRead;
            } while (mv_OperationEnable && (bytesInBuffer == 0 && waitPart > 0));
          }
        } while (mv_OperationEnable && (bytesInBuffer > 0 && receivedLength_BytesRest < bytesToRead)); // Прочитаем всё что есть
      } catch (Exception ex) {
        errorStr = ex.Message;
      }
      return receivedLength_BytesRest;
    }

    /// <summary>
    /// Sleeps in 100 ms steps and rounds the remainder up to the 10 ms tick, returning early when
    /// operation is stopped. Example: 255 ms sleeps 2×100, then 55+10=65 ms; 250 ms sleeps the
    /// remainder of 50 ms exactly; a remainder of 5 ms sleeps 10 ms. Returns whether operation is
    /// still enabled.
    /// </summary>
    bool MakeSleep_Fine10ms(int time_ms) {
      int slcount = time_ms / 100;
      int remainder = time_ms % 100;
      while (slcount-- > 0 && mv_OperationEnable)
        Thread.Sleep(100);
      if (mv_OperationEnable && remainder != 0) {
        if (remainder > C_WindowsShedulerTick_MS)
          Thread.Sleep(remainder + ((remainder % C_WindowsShedulerTick_MS == 0) ? 0 : C_WindowsShedulerTick_MS));
        else Thread.Sleep(C_WindowsShedulerTick_MS);
      }
      return mv_OperationEnable;
    }

    /// <summary>
    /// Fixes the end time first, sleeps in 200 ms steps and then whole 10 ms ticks, and spins on
    /// the stopwatch until the end time. Example: 450 ms sleeps 2×200 and 5×10 ms, then spins for
    /// whatever sleep overshoot or shortfall is left. Without a remainder it does not spin at all.
    /// </summary>
    bool MakeSleep_Fine_1ms(int time_ms, ref Stopwatch hpet_watcher_global) {
      long endWaitTime = hpet_watcher_global.ElapsedMilliseconds + time_ms;

      int slcount = time_ms / 200;
      int remainder = time_ms % 200;
      while (slcount-- > 0 && mv_OperationEnable)
        Thread.Sleep(200);
      if (mv_OperationEnable && remainder != 0) {
        // Точное ожидание
        int ssLeap = Math.DivRem(remainder, C_WindowsShedulerTick_MS, out int ssRest);
        if (ssLeap > 0) {
          Thread.Sleep(ssLeap * C_WindowsShedulerTick_MS);
        }
        while (endWaitTime - hpet_watcher_global.ElapsedMilliseconds > 0) {
          Thread.Sleep(0);
          Thread.SpinWait(1000);
        }
      }
      return mv_OperationEnable;
    }

    #endregion

    /// <summary>
    /// Returns null on success or an error text. A port name missing from GetPortNames is rejected
    /// before any settings are applied.
    /// </summary>
    private static String SetupSerialPortAndOpen(SerialPort serPortRef, ModemConnectionInfo connInfo) {
      String result = null;
      String[] serPorts = System.IO.Ports.SerialPort.GetPortNames();
      if (Array.IndexOf(serPorts, connInfo.SerialPortName) >= 0) {
        try {
          // This fixed value is replaced three lines below by connInfo.DataBits.
          serPortRef.DataBits = 8;
          serPortRef.PortName = connInfo.SerialPortName;
          serPortRef.BaudRate = connInfo.BaudRate;
          serPortRef.DataBits = connInfo.DataBits;
          serPortRef.StopBits = connInfo.StopBits;
          serPortRef.Parity = connInfo.Parity;
          serPortRef.Handshake = connInfo.Handshake;
          serPortRef.Open();
        } catch (Exception ex) {
          result = ex.Message;
        }
      } else {
        result = "Port " + connInfo.SerialPortName + " is not available";
      }
      return result;
    }

    /// <summary>
    /// Enforces a minimum gap between the end of the last received data and the next command.
    /// Example: data ended at 1000 ms, the pause is 120 ms and the time is now 1030 ms, so deltaE
    /// is 90: one 50 ms sleep, then deltaE is recomputed (say 38), three 10 ms ticks are slept, and
    /// the rest is spun.
    /// </summary>
    private void WaitTimeBeforeSendCommand(Stopwatch hpet_watcher, TimeSpan lastEndRcvData, int minPause_MS) {
      double targetTS = lastEndRcvData.TotalMilliseconds + minPause_MS;
      int deltaE = (int)Math.Ceiling(targetTS - hpet_watcher.ElapsedMilliseconds);
      // If the gap has already passed, the command is sent at once.
      if (deltaE <= 0) return;
      int SlCount50 = deltaE / 50;
      if (SlCount50 > 0) {
        while ((SlCount50--) > 0 && mv_OperationEnable)
          Thread.Sleep(50);
        deltaE = (int)Math.Ceiling(targetTS - hpet_watcher.ElapsedMilliseconds);
      }
      if (mv_OperationEnable && deltaE > 0) {
        int pSleep = Math.DivRem(deltaE, C_WindowsShedulerTick_MS, out int rSleep);
        if (pSleep > 0)
          Thread.Sleep(pSleep * C_WindowsShedulerTick_MS);
        if (mv_OperationEnable) {
          while (targetTS - hpet_watcher.ElapsedMilliseconds > 0) {
            Thread.Sleep(0);
            Thread.SpinWait(1000);
          }
        }
      }
    }

    // Проверим, не приняли ли в ответе "NO CARRIER"
    static bool IsReceived_NOCARRIER(double delta_RcvBegEnd, double delta_RcvEnd_RcvBeg, double maxRcvDataTimeout, byte[] rcvDataBuf, int readedBytes) {
      if (readedBytes <= 0) return false;
      bool nocarrieReceived = false;
      for (int i = 0; i < 2; i++) {
        // A pattern longer than the received byte count cannot match and is skipped; the first
        // matching pattern decides the result.
        if (readedBytes >= TaskForCallRemoteModem.EndATCommandSubstrings[i].Length) {
          Boolean sEqu = true;
          for (int j = 0; sEqu && j < TaskForCallRemoteModem.EndATCommandSubstrings[i].Length; j++)
            sEqu = TaskForCallRemoteModem.EndATCommandSubstrings[i][j] == rcvDataBuf[j];
          if (sEqu) {
            nocarrieReceived = (delta_RcvEnd_RcvBeg > maxRcvDataTimeout) && (delta_RcvBegEnd <= 0.05);
            break;
          }
        }
      }
      return nocarrieReceived;
    }

    // ======= Executed in MainThread - Status Reports ============
    /// <summary>
    /// main thread
    ///  Пытается подключиться к модему
    ///  Если его можно инициализировать, инициализирует
    ///  Если удалось, читает описание, определяет производителя
    ///  Если удалось определить производителя, запрашивает нужные для него параметры
    /// </summary>
    /// <param name="myConnInfoObj"></param>
    private void M_MainThreadImpl(Object myConnInfoObj) {
      // Stays 0 in this method; the CSD delay is added on top of it where the line is busy.
      int AdditionalByteToByteTimeoutMS = 0; // дополнительное время ожидания символа

      // A start parameter that is not a ModemConnectionInfo gives null here, and the first use of
      // myConnInfo throws outside the try.
      ModemConnectionInfo myConnInfo = myConnInfoObj as ModemConnectionInfo;
      const int maxCmdLength = 4096;
      const int maxAnsLength = 4096;

      IOChannelState currentIOChannelState = IOChannelState.Undefined;
      IOChannelState wantedIOChannelState = IOChannelState.Undefined;
      IOChannelStateArg m_localStateChanges = null;


      TaskForInitializeModem inizializeModemTask = new TaskForInitializeModem();

      Stopwatch hpet_watcher = Stopwatch.StartNew();

      string localWorkerErrorMessage = null;
      string localIOErrorMessage = null;
      Queue<BaseTaskForModem> localTasks = new Queue<BaseTaskForModem>();
      // Line free means no data call is holding the modem; the polling of SIM and network status
      // runs only while it is true.
      bool modemInCallMode_IsLineFreeAgain = true;
      bool modemInCallMode_CallSessionActive = false;
      Byte[] localRcvBuf = new Byte[maxAnsLength];
      Byte[] localSndBuf = new Byte[maxCmdLength];
      // Length of the last task response, used by the NO CARRIER check after tasks run during a
      // call session.
      int localLastActiveRcvDataNoLoopBufferCount = 0;
      TimeSpan localBeginReceivedDataTimeStamp = new TimeSpan(0);
      TimeSpan localLastReceivedDataTimeStamp = new TimeSpan(0);


      // Outer reconnect loop: each pass opens the port, runs the polling loop until the channel
      // leaves Connected or the main loop flag is cleared, closes the port in finally, and waits
      // ReconnectPause_MS before the next pass.
      do {

        try {
          wantedIOChannelState = IOChannelState.Connecting;
          m_localStateChanges = new IOChannelStateArg(hpet_watcher.Elapsed, myConnInfo.SerialPortName, currentIOChannelState, wantedIOChannelState);
          Report_IOChannelStateChanged(m_localStateChanges);
          m_ModemIOChannel = new SerialPort();
          localIOErrorMessage = SetupSerialPortAndOpen(m_ModemIOChannel, myConnInfo);
          currentIOChannelState = wantedIOChannelState;
          // An empty or null error text means the port opened; otherwise the Connecting to Error
          // transition is reported and the thread ends without reconnecting.
          wantedIOChannelState = string.IsNullOrEmpty(localIOErrorMessage) ? IOChannelState.Connected : IOChannelState.Error;
          m_localStateChanges = new IOChannelStateArg(hpet_watcher.Elapsed, myConnInfo.SerialPortName, currentIOChannelState, wantedIOChannelState);
          Report_IOChannelStateChanged(m_localStateChanges);

          currentIOChannelState = wantedIOChannelState;
          if (!string.IsNullOrEmpty(localIOErrorMessage)) {
            mv_MainLoopEnable = false;
            break;
          }

          localLastActiveRcvDataNoLoopBufferCount = 0;
          m_ModemIOChannel.ReadTimeout = 1000;
          m_ModemIOChannel.WriteTimeout = 1000;
          // The shared handler is attached to the new port, so DataReceived events from this port
          // wake the main thread.
          m_ModemIOChannel.DataReceived += modemIOChannel_DataReceivedHandle;
          mv_OperationEnable = true;
          TaskForATCommands modemStatusTask = null;
          TaskForUpdateSimStatusAndSetupTA simStatusTask = null;
          int availableBytes;
          SimCardStatusEnum simCardStatus = SimCardStatusEnum.Undefined;
          SimCardStatusEnum localSimCardStatus = SimCardStatusEnum.Undefined;
          NetStatusEnum localNetStatus = NetStatusEnum.Undefined;
          TimeSpan lastPollingUpdate = TimeSpan.Zero;
          /// 1. Инициализируем модем
          /// 2. Отсылаем чтение описания модема
          /// 3. Определяем его тип и выбираем для него реализацию
          /// 4. Если тип не определён, то используем ATModem_Generic
          /// конец инициализации
          ATModem_Generic modemInstance = null;
          ATModem_Generic modemImplementation = null;

          // The local function captures the loop's locals, so the ref arguments update the same
          // variables the polling loop reads afterwards.
          void processTaskForModemLoc(BaseTaskForModem taskForModem) {
            ProcessTaskForModem(taskForModem, AdditionalByteToByteTimeoutMS,
                m_ModemIOChannel, ref localIOErrorMessage, ref localWorkerErrorMessage, hpet_watcher,
                localRcvBuf, localSndBuf, ref localBeginReceivedDataTimeStamp, ref localLastReceivedDataTimeStamp, ref localLastActiveRcvDataNoLoopBufferCount);
          }
          inizializeModemTask.Reset();
          localIOErrorMessage = null;
          processTaskForModemLoc(inizializeModemTask);
          // An IO error during initialization marks the channel Broken, which keeps the polling
          // loop from starting.
          if (!string.IsNullOrEmpty(localIOErrorMessage)) {
            wantedIOChannelState = IOChannelState.Broken;
          } else {
            // The instance is created only after successful initialization; a null modemInstance
            // also keeps the polling loop from starting, and the channel is then closed and
            // reopened after the pause.
            if (inizializeModemTask.ModemInitialized) { // Создадим копию с информацией, но без реализации
              modemInstance = new ATModem_Generic(null);
              modemInstance.ModemIOChannel = myConnInfo;
              modemInstance.ModemWorkerRef = this;
              modemStatusTask = modemInstance.GetTask_ModemStateReport();
              simStatusTask = modemInstance.GetTask_SimStatusReport();
              modemInCallMode_IsLineFreeAgain = true;
            }
            Report_ModemStateChanged(hpet_watcher.Elapsed, 0, modemInstance);
          }

          // 4. Цикл опроса модема --- Цикл опроса модема --- Цикл опроса модема --- Цикл опроса модема --- Цикл опроса модема --- Цикл опроса модема --- Цикл опроса модема --- Цикл опроса модема --- 
          //    4.1 Опрашиваем модем и запрашиваем у него состояние
          //    4.2 Пробуем выполнить последнее или новое задание
          while (mv_MainLoopEnable && modemInstance != null && wantedIOChannelState == IOChannelState.Connected) { //

            TimeSpan modemPollingInProcessTS = hpet_watcher.Elapsed;
            // status - modemImplementation - ms == null
            if (modemImplementation == null) {
              TaskForATCommands modemInfoReportTask = modemInstance.GetTask_ModemInfoReport();
              processTaskForModemLoc(modemInfoReportTask);
              modemInstance.LoadTaskResult_AtCmd_Internal(modemInfoReportTask);
              Report_ModemStateChanged(hpet_watcher.Elapsed, 0, modemInstance);
              if (!string.IsNullOrEmpty(modemInstance.Manufacturer)) {
                modemImplementation = ATModem_Generic.S_GetImplementationForModem(modemInstance);
                if (modemImplementation == null) {
                  modemImplementation = modemInstance;
                }
                m_ModemRef = modemImplementation;
              }
            }

            if (!string.IsNullOrEmpty(localIOErrorMessage)) {
              wantedIOChannelState = IOChannelState.Broken;
            }

            if (modemImplementation != null) {
              if (modemInCallMode_IsLineFreeAgain && wantedIOChannelState == IOChannelState.Connected) {

                // The SIM status is queried on each pass until it reads READY; it is reported only
                // when parsing succeeds and the value differs from the last reported one.
                if (localSimCardStatus != SimCardStatusEnum.READY) {
                  simStatusTask.Reset();
                  processTaskForModemLoc(simStatusTask);
                  if (modemImplementation.ParseAnswer_CPIN(simStatusTask.MyCommands[0], simStatusTask.MyCommands[1], out localSimCardStatus) && localSimCardStatus != simCardStatus) {
                    // On the first change from Undefined to READY, the poll time is set 10 s in
                    // the past so the next check below runs the signal and network poll at once
                    // instead of 10 s later.
                    if (localSimCardStatus == SimCardStatusEnum.READY && simCardStatus == SimCardStatusEnum.Undefined)
                      lastPollingUpdate = hpet_watcher.Elapsed.Subtract(new TimeSpan(0, 0, C_WindowsShedulerTick_MS));
                    Report_ModemStateChanged(lastPollingUpdate, 0, modemImplementation, localSimCardStatus, localNetStatus, null, 0, null);
                    simCardStatus = localSimCardStatus;
                    modemImplementation.mv_SimCardStatus = localSimCardStatus;
                  }
                }
                // Signal and registration are polled at most once every 10 s while the SIM is
                // READY. CREG is parsed from the first command's answer and CSQ from the second.
                if (localSimCardStatus == SimCardStatusEnum.READY && (hpet_watcher.Elapsed - lastPollingUpdate).TotalSeconds >= 10) {
                  modemStatusTask.Reset();
                  processTaskForModemLoc(modemStatusTask);
                  lastPollingUpdate = hpet_watcher.Elapsed;
                  string newBER = null;
                  int newSINAD = 0;
                  bool isBER = modemImplementation.ParseAnswer_CSQ(modemStatusTask.MyCommands[1], out newBER, out newSINAD);
                  bool isCREG = modemImplementation.ParseAnswer_CREG(modemStatusTask.MyCommands[0], out localNetStatus);
                  // If either answer fails to parse, the SIM status is set to UndefinedError, so
                  // the next pass queries the SIM status again before polling.
                  if (!(isBER && isCREG))
                    localSimCardStatus = SimCardStatusEnum.UndefinedError;
                  modemImplementation.mv_NetStatus = localNetStatus;

                  // status ok : SIM READY
                  TaskForATCommands gsmCellsInfoReport = modemImplementation.GetTask_GsmCellsInfoReport();
                  // A model without a cell information task reports the same values without cell
                  // data.
                  if (gsmCellsInfoReport != null) {
                    processTaskForModemLoc(gsmCellsInfoReport);
                    GsmCellInfo[] cellsInfo = modemImplementation.ParseAnswer_GsmCellsInfoReport(gsmCellsInfoReport);
                    Report_ModemStateChanged(lastPollingUpdate, 0, modemImplementation, localSimCardStatus, localNetStatus, newBER, newSINAD, cellsInfo);
                  } else
                    Report_ModemStateChanged(lastPollingUpdate, 0, modemImplementation, localSimCardStatus, localNetStatus, newBER, newSINAD);
                }

              }
              if (!string.IsNullOrEmpty(localIOErrorMessage)) {
                wantedIOChannelState = IOChannelState.Broken;
              }
              // Буфер ответов
              if (wantedIOChannelState == IOChannelState.Connected) {
                // With tasks already waiting locally, the thread does not block; it only checks
                // for bytes that are already waiting.
                if (localTasks.Count > 0) {
                  availableBytes = m_ModemIOChannel.BytesToRead;
                } else {
                  availableBytes = WaitForReadOrNewTaskAdded(m_ModemIOChannel, 2500, out localIOErrorMessage);
                  // status : may be have new task

                  if (!modemInCallMode_CallSessionActive && myConnInfo.IsIncomingConnCSD && availableBytes > 0) {
                    string tmpRingStr = "";
                    bool tmpIsRingReceived = false;
                    do {
                      tmpRingStr += m_ModemIOChannel.ReadExisting();
                      tmpIsRingReceived = tmpRingStr.Contains("RING") && tmpRingStr.Contains("+CLIP");
                      Thread.Sleep(1000);
                    } while (m_ModemIOChannel.BytesToRead > 0 && !tmpIsRingReceived && this.mv_MainLoopEnable);

                    if (tmpIsRingReceived) {
                      // Only text from +CLIP onward is kept, so the first quote found is the one
                      // that opens the caller number.
                      tmpRingStr = tmpRingStr.Substring(tmpRingStr.IndexOf("+CLIP"));
                      int ncFirst = tmpRingStr.IndexOf('"');
                      int ncLast = tmpRingStr.IndexOf('"', ncFirst + 1);
                      String tmpPhoneNumber = null;
                      // The caller number is taken between the first and second quote after +CLIP,
                      // with the quotes and the plus sign removed.
                      if (ncFirst >= 0 && ncLast > ncFirst) {
                        // Example: +CLIP: "+12345678901",145 gives "12345678901".
                        tmpPhoneNumber = tmpRingStr.Substring(ncFirst, ncLast - ncFirst + 1);
                        tmpPhoneNumber = tmpPhoneNumber.Replace(@"""", "").Replace("+", "");
                      }
                      // Without a parsed number a fixed fallback string is used, so the call is
                      // still answered.
                      if (string.IsNullOrEmpty(tmpPhoneNumber)) tmpPhoneNumber = "71234567890";
                      // The number must have at least C_WindowsShedulerTick_MS (10) characters.
                      // The state is set to Connecting, so that if the answer fails, the polling
                      // loop ends and the port is reopened.
                      if (!string.IsNullOrEmpty(tmpPhoneNumber) && tmpPhoneNumber.Length >= C_WindowsShedulerTick_MS) {
                        wantedIOChannelState = IOChannelState.Connecting;
                        this.m_ModemIOChannel.NewLine = "\r\n";
                        // Bytes still waiting from the ring text are discarded so the response to
                        // ATA is read on its own.
                        this.m_ModemIOChannel.DiscardInBuffer();
                        this.m_ModemIOChannel.WriteLine("ATA");
                        Stopwatch secondListenStopWatch = Stopwatch.StartNew();
                        // Polls every 150 ms for the first byte of the answer, for at most 60 s.
                        // If nothing arrives, the state stays Connecting, and this pass ends the
                        // polling loop.
                        do {
                          Thread.Sleep(150);
                          if (m_ModemIOChannel.BytesToRead > 0 || !this.mv_MainLoopEnable) break;
                          if (secondListenStopWatch.Elapsed.TotalSeconds >= 60) break;
                        } while (true);
                        bool tmp_CONNECT_Recebed = false;
                        if (m_ModemIOChannel.BytesToRead > 0) {
                          tmpRingStr = "";
                          do {
                            tmpRingStr += m_ModemIOChannel.ReadExisting();
                            Thread.Sleep(150);
                          } while (m_ModemIOChannel.BytesToRead > 0 && this.mv_MainLoopEnable);
                          // Any response containing CONNECT starts the call session and blocks
                          // status polling; any other response ends the main loop with state
                          // Error.
                          if (tmpRingStr.Contains("CONNECT")) tmp_CONNECT_Recebed = true;
                          if (tmp_CONNECT_Recebed) {
                            modemInCallMode_CallSessionActive = true;
                            modemInCallMode_IsLineFreeAgain = false;
                            m_IncomingCall_PhoneNumber = tmpPhoneNumber;
                            wantedIOChannelState = IOChannelState.Connected;
                          } else {
                            m_IncomingCall_PhoneNumber = null;
                            wantedIOChannelState = IOChannelState.Error;
                            modemInCallMode_CallSessionActive = false;
                            modemInCallMode_IsLineFreeAgain = true;
                            this.mv_MainLoopEnable = false;
                          }
                        }
                      }
                    }
                  }

                  if (!string.IsNullOrEmpty(localIOErrorMessage)) {
                    wantedIOChannelState = IOChannelState.Broken;
                  }
                }

                if (wantedIOChannelState == IOChannelState.Connected) {
                  // Unsolicited data outside a call session is drained and reported: first the
                  // bytes already waiting, then one byte at a time until a read returns nothing or
                  // fails.
                  if (availableBytes != 0 && !modemInCallMode_CallSessionActive) { // readedRcvData считали ответ? -> почистим всё, что остается в ридерах
                    TimeSpan localBeginRcvTS = hpet_watcher.Elapsed;
                    int receivedByteCount_total = 0;
                    int receivedByteCount_counter = 0;
                    do {
                      int receivedByteCountSub = this.ReceiveNext(m_ModemIOChannel, localRcvBuf, receivedByteCount_total,
                          receivedByteCount_total == 0 ? availableBytes : 1,
                          AdditionalByteToByteTimeoutMS + (modemInCallMode_IsLineFreeAgain ? 0 : C_GsmModem_CsdModeBytePerByteMaxDelay_MS), out localIOErrorMessage,
                          hpet_watcher, ref localLastReceivedDataTimeStamp);
                      if (receivedByteCountSub <= 0 || !string.IsNullOrEmpty(localIOErrorMessage)) break;
                      receivedByteCount_total += receivedByteCountSub;
                      receivedByteCount_counter++;
                    } while (this.mv_OperationEnable);
                    // The two gaps are measured from the start of the last task's response and
                    // from the start of this drain to the last byte received.
                    double delta_RcvTime = (localLastReceivedDataTimeStamp - localBeginReceivedDataTimeStamp).TotalMilliseconds;
                    double delta_RcvBegEnd = (localLastReceivedDataTimeStamp - localBeginRcvTS).TotalMilliseconds;
                    string readedText = BitConverter.ToString(localRcvBuf, 0, receivedByteCount_total);
                    Report_DataSendedOrReceived(hpet_watcher.Elapsed, DataDirection.Received, readedText);
                    if (modemInCallMode_CallSessionActive && IsReceived_NOCARRIER(delta_RcvBegEnd, delta_RcvTime, 2000,
                        localRcvBuf, receivedByteCount_total)) { modemInCallMode_IsLineFreeAgain = true; modemInCallMode_CallSessionActive = false; }
                  }
                }
              }
              if (!string.IsNullOrEmpty(localIOErrorMessage)) {
                wantedIOChannelState = IOChannelState.Broken;
              }
              // status ok : reported and respond successfully

              if (wantedIOChannelState == IOChannelState.Connected) {
                // The whole shared queue is moved under one short lock, so AddTask never waits for
                // a task to run.
                lock (m_CommandsForModem) {
                  if (m_CommandsForModem.Count > 0) {
                    while (m_CommandsForModem.Count > 0)
                      localTasks.Enqueue(m_CommandsForModem.Dequeue());
                  }
                }
                // Only one task runs per pass, so SIM and signal polling and unsolicited-data
                // draining continue between queued tasks.
                if (this.mv_MainLoopEnable && wantedIOChannelState == IOChannelState.Connected && localTasks.Count > 0) {
                  this.mv_OperationEnable = true;
                  BaseTaskForModem localTask = localTasks.Dequeue();
                  if (localTask != null) {

                    // The end of the previous response, kept to measure the silence before this
                    // task's response starts.
                    TimeSpan lastSendDataTS = localLastReceivedDataTimeStamp;
                    ProcessTaskForModem(localTask,
                      AdditionalByteToByteTimeoutMS + (modemInCallMode_IsLineFreeAgain ? 0 : C_GsmModem_CsdModeBytePerByteMaxDelay_MS), m_ModemIOChannel, ref localIOErrorMessage, ref localWorkerErrorMessage, hpet_watcher,
                      localRcvBuf, localSndBuf, ref localBeginReceivedDataTimeStamp, ref localLastReceivedDataTimeStamp, ref localLastActiveRcvDataNoLoopBufferCount);
                    // A successful call starts a data session and suspends status polling. A
                    // failed call ends the main loop, which closes the port and stops the worker.
                    if (localTask is TaskForCallRemoteModem) {
                      if (((TaskForCallRemoteModem)localTask).CallOK) {
                        modemInCallMode_CallSessionActive = true;
                        modemInCallMode_IsLineFreeAgain = false;
                      } else {
                        this.mv_MainLoopEnable = false;
                      }
                    } else if (localTask is TaskForCloseDataSession) {
                      if (string.IsNullOrEmpty(((TaskForCloseDataSession)localTask).TaskErrorTxt)) {
                        modemInCallMode_CallSessionActive = false;
                        modemInCallMode_IsLineFreeAgain = true;
                      }
                      this.mv_MainLoopEnable = false;
                    } else if (modemInCallMode_CallSessionActive) {
                      double delta_SendTime = (localBeginReceivedDataTimeStamp - lastSendDataTS).TotalMilliseconds;
                      double delta_RcvTime = (localLastReceivedDataTimeStamp - localBeginReceivedDataTimeStamp).TotalMilliseconds;
                      if (IsReceived_NOCARRIER(delta_RcvTime, delta_SendTime, 2000,
                      localRcvBuf, localLastActiveRcvDataNoLoopBufferCount)) { modemInCallMode_IsLineFreeAgain = true; modemInCallMode_CallSessionActive = false; }
                    }
                  }

                }

              }
              // A transition is reported once per pass, with the state before and after.
              if (currentIOChannelState != wantedIOChannelState) {
                m_localStateChanges = new IOChannelStateArg(hpet_watcher.Elapsed, myConnInfo.SerialPortName, currentIOChannelState, wantedIOChannelState);
                Report_IOChannelStateChanged(m_localStateChanges);
                currentIOChannelState = wantedIOChannelState;
              }
              modemPollingInProcessTS = (hpet_watcher.Elapsed - modemPollingInProcessTS);
            }

          }
          // A data session still open after the loop is closed before the port is released, so the
          // modem is not left in data mode.
          if (modemImplementation != null && modemInCallMode_CallSessionActive) {
            TaskForCloseDataSession closeSession = modemImplementation.GetTask_CloseDataSession(null);
            processTaskForModemLoc(closeSession);
            if (string.IsNullOrEmpty(closeSession.TaskErrorTxt)) {
              modemInCallMode_CallSessionActive = false;
              modemInCallMode_IsLineFreeAgain = true;
            }
          }
          // Tasks not yet run are dropped without any state report.
          localTasks.Clear();
          lock (m_CommandsForModem) { m_CommandsForModem.Clear(); }
          if (currentIOChannelState != wantedIOChannelState) {
            m_localStateChanges = new IOChannelStateArg(hpet_watcher.Elapsed, myConnInfo.SerialPortName, currentIOChannelState, wantedIOChannelState);
            Report_IOChannelStateChanged(m_localStateChanges);
            currentIOChannelState = wantedIOChannelState;
          }
          modemImplementation = null;
          this.m_ModemRef = null;
        } catch (Exception ex) { localIOErrorMessage = ex.Message; } finally {
          if (m_ModemIOChannel != null) {
            try {
              // The port is closed only if it is open; a port that failed to open goes straight to
              // Dispose.
              if (m_ModemIOChannel.IsOpen) {
                wantedIOChannelState = IOChannelState.Disconnecting;
                m_localStateChanges = new IOChannelStateArg(hpet_watcher.Elapsed, myConnInfo.SerialPortName, currentIOChannelState, wantedIOChannelState);
                Report_IOChannelStateChanged(m_localStateChanges);
                m_ModemIOChannel.Close();
                currentIOChannelState = wantedIOChannelState;
                wantedIOChannelState = IOChannelState.Disconnected;
              }
              m_ModemIOChannel.Dispose();
            } catch {
              wantedIOChannelState = IOChannelState.Error;
            }
            m_ModemRef = null;
            m_ModemIOChannel = null;
            m_localStateChanges = new IOChannelStateArg(hpet_watcher.Elapsed, myConnInfo.SerialPortName, currentIOChannelState, wantedIOChannelState);
            Report_IOChannelStateChanged(m_localStateChanges);
          }
        } // finally -> m_ModemIOChannel = null;
        // mv_OperationEnable is set again so the pause before reconnecting runs in full;
        // StopWorker clears it again, which cuts the pause short.
        if (this.mv_MainLoopEnable) {
          mv_OperationEnable = true;
          MakeSleep_Fine10ms(myConnInfo.ReconnectPause_MS);
        }
      } while (this.mv_MainLoopEnable);
      // The result is the IO error text of the last connection pass, or null.
      lock (MainThreadResultMutex) { MainThreadResult = localIOErrorMessage; }
    } // == M_MainThreadImpl ==

    /// <summary>
    /// Runs a task step by step. For each step it takes the command from the task, keeps the
    /// minimum pause, clears the port buffers, writes and reports it, waits for an answer, reads it
    /// and lets the task parse it. A step is repeated up to MaxStepTries times before moving on.
    /// The loop also ends on an IO error or shutdown, or when curStep or workingStep reaches
    /// AllSteps.
    /// </summary>
    private void ProcessTaskForModem(
      BaseTaskForModem taskForModem,
      int AdditionalByteToByteTimeoutMS,
      SerialPort modemIOChannel,
      ref String IOErrorStr, ref String WorkerErrorStr,
      Stopwatch hpet_watcher_local,
      Byte[] loc_RcvBuf, Byte[] loc_SndBuf,
      ref TimeSpan lastBeginReceivedDataTimeStamp, ref TimeSpan lastReceivedDataTimeStamp, ref int lastReceivedDataSize) {


      int allSteps = taskForModem.AllSteps;
      int curStep = 0;
      int workingStep = 0;
      int writedToBuffer = 1;
      int awaitEventsTime;
      int needToRead1, needToRead2;
      int readedByEvents;
      int failedTries = 0;
      int maxTries = taskForModem.MaxStepTries;
      // Code page 866 is used to store the raw response as text in LastAnswer.
      Encoding sPortReadCharEncoding = Encoding.GetEncoding(866);
      try {
        Report_TasksStatesChanged(hpet_watcher_local.Elapsed, taskForModem, curStep, ModemTaskState.Started);
        while (IOErrorStr == null && this.mv_MainLoopEnable && this.mv_OperationEnable && workingStep < allSteps && curStep < allSteps) {
          // The task may advance curStep itself; it also gives the time to wait for an answer and,
          // if the answer has a fixed-length first part, its size in needToRead1.
          writedToBuffer = taskForModem.WriteCommandToSndBuf(loc_SndBuf, ref curStep, out awaitEventsTime, out needToRead1, out WorkerErrorStr);
          if (writedToBuffer > 0) {
            //Перед заданием ожидания мы должны сделать паузу в соответствии с AtCmdDelay
            int pauseBeforeSend = taskForModem.GetPauseBeforeSend_MS(curStep);
            if (pauseBeforeSend > 0) {
              WaitTimeBeforeSendCommand(hpet_watcher_local, lastReceivedDataTimeStamp, pauseBeforeSend);
            }

            // Both buffers are cleared before writing, so leftover bytes from earlier traffic
            // cannot be parsed as this command's answer.
            modemIOChannel.DiscardOutBuffer();
            modemIOChannel.DiscardInBuffer();
            modemIOChannel.Write(loc_SndBuf, 0, writedToBuffer);
            Report_DataSendedOrReceived(hpet_watcher_local.Elapsed, DataDirection.Sended, BitConverter.ToString(loc_SndBuf, 0, writedToBuffer));
          } // ^if(writedToBuffer > 0) {
          readedByEvents = 0;
          // A step with no wait time skips reading and falls through to the error branch below.
          if (awaitEventsTime > 0) {
            readedByEvents = WaitForReadData(modemIOChannel, awaitEventsTime, out IOErrorStr);
          }
          needToRead2 = 0;
          int readedByReceiveNextP1 = 0;
          int readedByReceiveNext = 0;
          if (readedByEvents > 0) {
            lastBeginReceivedDataTimeStamp = hpet_watcher_local.Elapsed;
            // Fixed-length mode: the first part is read exactly. Only if it arrives in full does
            // the task compute the length of the second part from it, which is read after the
            // first.
            if (needToRead1 > 0) {
              readedByReceiveNextP1 = ReceiveNext(modemIOChannel, loc_RcvBuf, 0, needToRead1,
                AdditionalByteToByteTimeoutMS, out IOErrorStr, hpet_watcher_local, ref lastReceivedDataTimeStamp);
              if (readedByReceiveNextP1 == needToRead1)
                needToRead2 = taskForModem.GetBytesInAnswerP2(curStep, loc_SndBuf, writedToBuffer, loc_RcvBuf);
              if (needToRead2 > 0)
                readedByReceiveNext = ReceiveNext(modemIOChannel, loc_RcvBuf, readedByReceiveNextP1, needToRead2,
                  AdditionalByteToByteTimeoutMS, out IOErrorStr, hpet_watcher_local, ref lastReceivedDataTimeStamp);
            } else {
              // Free-length mode: the bytes already waiting are read, then one byte at a time,
              // until TryLoadAnswer accepts the accumulated answer, a read returns nothing or an
              // error occurs.
              do {
                needToRead2 = ReceiveNext(modemIOChannel, loc_RcvBuf, readedByReceiveNext,
                readedByReceiveNext == 0 ? readedByEvents : 1,
                AdditionalByteToByteTimeoutMS, out IOErrorStr, hpet_watcher_local, ref lastReceivedDataTimeStamp);
                if (needToRead2 <= 0 || !string.IsNullOrEmpty(IOErrorStr)) break;
                readedByReceiveNext += needToRead2;
              } while (!taskForModem.TryLoadAnswer(curStep, loc_SndBuf, writedToBuffer, loc_RcvBuf, readedByReceiveNext) && this.mv_OperationEnable);
            }
            taskForModem.LastAnswer = sPortReadCharEncoding.GetString(loc_RcvBuf);
            lastReceivedDataSize = readedByReceiveNextP1 + readedByReceiveNext;
            Report_DataSendedOrReceived(lastReceivedDataTimeStamp, DataDirection.Received, lastReceivedDataSize > 0 ? BitConverter.ToString(loc_RcvBuf, 0, lastReceivedDataSize) : null);
            // ParseAnswer may move curStep; true means the step is finished.
            bool tmpFinishParsing = taskForModem.ParseAnswer(ref curStep, loc_SndBuf, writedToBuffer, loc_RcvBuf, lastReceivedDataSize);
            if (curStep < allSteps - 1) {
              Report_TasksStatesChanged(hpet_watcher_local.Elapsed, taskForModem, curStep, ModemTaskState.ProgressReport);
            }
            // Example with MaxStepTries 3: two failed parses repeat the step, and the third
            // failure moves on anyway with the counter reset.
            if (tmpFinishParsing || (++failedTries) >= maxTries) {
              failedTries = 0;
              curStep++;
            }
          } else {
            WorkerErrorStr = "Нет данных для отправки";
            curStep++;
          }
          // workingStep counts only first tries and steps that just finished, so repeated tries of
          // a step do not use up the iteration limit.
          if (failedTries <= 1)
            workingStep++;
        }
        // The task's own error text takes precedence; the worker's text is copied only when the
        // task has none.
        if (string.IsNullOrEmpty(taskForModem.TaskErrorTxt) && !string.IsNullOrEmpty(WorkerErrorStr))
          taskForModem.TaskErrorTxt = WorkerErrorStr;
        taskForModem.IOErrorTxt = IOErrorStr;
        // Completed is reported even when the loop ended because of an IO error or shutdown; the
        // outcome is in TaskErrorTxt and IOErrorTxt.
        Report_TasksStatesChanged(hpet_watcher_local.Elapsed, taskForModem, curStep, ModemTaskState.Completed);
      } catch (Exception ex) {
        // After an exception the task gets no Completed report. The errors go back through the ref
        // parameters, and the caller then marks the channel Broken.
        WorkerErrorStr = string.Format("Ошибка выполнения задания {0} на шаге {1}", taskForModem.TaskId, curStep) + ex.Message;
        IOErrorStr = ex.Message + "\r\n" + ex.StackTrace;
      }
    }

  }
}
