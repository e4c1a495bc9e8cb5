using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;

namespace AsyncATModem
{
    /// <summary>
    /// Объекты для выполнения команд AT
    /// </summary>
    internal class TaskForATCommands : BaseTaskForModem
    {
        protected IList<ATCommand> m_MyCommands;
        public IList<ATCommand> MyCommands
        {
            get
            {
                return m_MyCommands;
            }
        }
        /// <summary>
        /// Конструктор-инициализация для одной команды.
        /// </summary>
        /// <param name="taskReportCallback"></param>
        /// <param name="atCmd"></param>
        public TaskForATCommands(DLG_TaskStateReport taskReportCallback, ATCommand atCmd)
            : base(taskReportCallback, 1, 0, 0, 3)
        {
            // A single command is wrapped in its own list, and the step count of 1 passed to the
            // base matches it.
            m_MyCommands = new List<ATCommand>();
            m_MyCommands.Add(atCmd);
        }
        
        /// <summary>
        /// Конструктор-инициализация
        /// </summary>
        /// <param name="atCmds">список команд</param>
        public TaskForATCommands(DLG_TaskStateReport taskReportCallback, IList<ATCommand> atCmds)
            : base(taskReportCallback, atCmds.Count, 0, 0, 3)
        {
            // The list is kept by reference, and the step count comes from its size at
            // construction.
            m_MyCommands = atCmds;
        }

        /// <summary>
        /// Сброс состояния задания
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            // The list is checked for null before each entry is reset.
            if (m_MyCommands != null)
            {
                for (int index = 0; index < m_MyCommands.Count; index++)
                {
                    m_MyCommands[index].Reset();
                }
            }
        }
        //=================================================================================
        /// <summary>
        /// Get pause before command for modem work
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int GetPauseBeforeSend_MS(int subtaskIndex)
        {
            // An index outside the list gets no pause instead of throwing.
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                return m_MyCommands[subtaskIndex].PauseBeforeSendCmd_MS;
            }
            else
            {
                return 0;
            }
        }//GetPauseBeforeSend_MS

        /// <summary>
        /// Processed in WorkThread. Write task needs to be solved.
        /// </summary>
        /// <param name="loc_SndBuf"></param>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int WriteCommandToSndBuf(byte[] loc_SndBuf, ref int subtaskIndex, out int waitAnswerMS, out int bytesInAnswerP1, out string WorkerErrorStr)
        {
            bytesInAnswerP1 = 0;
            // An index outside the list sends nothing and returns an error text instead.
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                WorkerErrorStr = null;
                waitAnswerMS = m_MyCommands[subtaskIndex].AnswerTimeout_MS;
                // The pause and timeout come from the same command entry that is being written, so
                // each step uses its own timing.
                return m_MyCommands[subtaskIndex].WriteCommandToSndBuf(loc_SndBuf);
            }
            else
            {
                waitAnswerMS = 0;
                WorkerErrorStr = "Неверный индекс задания";
                return 0;
            }
        }//WriteCommandToSndBuf

        /// <summary>
        /// Involves bytes from receive buffer into task. 
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <param name="readedBytes">Count of received bytes</param>
        /// <returns></returns>
        public override bool TryLoadAnswer(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            // No bounds check is made here. The index must already be valid, or the list indexer
            // throws.
            return m_MyCommands[subtaskIndex].TryLoadAnswer(loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
        }
        
    }//TaskForATCommands
    //
    //
    //=========================================================================================
    /// <summary>
    /// Задание для инициализации модема по AT командам.
    /// </summary>
    internal class TaskForInitializeModem : BaseTaskForModem
    {
        protected IList<ATCommandRaw> m_MyCommands;
        protected int FailsCnt;
        public bool ModemInitialized
        {
            get
            {
                // Initialized means that no failure has been counted since the last Reset.
                return FailsCnt == 0;
            }
        }
        public TaskForInitializeModem()
            : base(null, 1, 0, 0,2)
        {
            // The order is significant: ParseAnswer refers to these entries by index (0 probe, 1
            // escape, 2 echo off, last hang-up).
            m_MyCommands = new ATCommandRaw[] 
            {   new ATCommandRaw("AT\r\n",200,     0,100),
                new ATCommandRaw("+++",2001,  2000,0),
                new ATCommandRaw("ATE0\r\n",200,0,0),
                new ATCommandRaw("AT+CHUP\r\n", 500,0,0),
            };
            m_AllSteps = m_MyCommands.Count;
        }

        /// <summary>
        /// Сброс состояния задания
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            for (int index = 0; index < m_MyCommands.Count; index++)
            {
                m_MyCommands[index].Reset();
            }
            // The counter has to be cleared here, or a failure from a previous run would block the
            // next initialization.
            FailsCnt = 0;
        }
        //=================================================================================
        /// <summary>
        /// Get pause before command for modem work
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int GetPauseBeforeSend_MS(int subtaskIndex)
        {
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                return m_MyCommands[subtaskIndex].PauseBeforeSendCmd_MS;
            }
            else
            {
                return 0;
            }
        }//GetPauseBeforeSend_MS

        /// <summary>
        /// Writes the initialization command into the send buffer
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int WriteCommandToSndBuf(byte[] loc_SndBuf, ref int subtaskIndex, out int waitAnswerMS, out int bytesInAnswerP1, out string WorkerErrorStr)
        {
            bytesInAnswerP1 = 0;
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                WorkerErrorStr = null;
                waitAnswerMS = m_MyCommands[subtaskIndex].AnswerTimeout_MS;
                return m_MyCommands[subtaskIndex].WriteCommandToSndBuf(loc_SndBuf);
            }
            else
            {
                waitAnswerMS = 0;
                WorkerErrorStr = "Неверный индекс задания";
                return 0;
            }
        }//WriteCommandToSndBuf

        /// <summary>
        /// How to recognize for complete of transfer into task? 
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <param name="readedBytes">Count of received bytes</param>
        /// <returns></returns>
        public override bool TryLoadAnswer(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            return m_MyCommands[subtaskIndex].TryLoadAnswer(loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
        }

        /// <summary>
        /// Processes the answer to an initialization command
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <param name="readedBytes">Count of read bytes</param>
        public override bool ParseAnswer(ref int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            bool PingOk = base.ParseAnswer(ref subtaskIndex, loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
            // The index is read after base.ParseAnswer, so this is the command at whatever index
            // the base call leaves.
            ATCommandRaw cmdRaw = m_MyCommands[subtaskIndex];
            if (subtaskIndex >= 2)
            {
                // From "ATE0" on, any failed or error reply is counted. ModemInitialized then
                // stays false until the next Reset.
                if (!PingOk || cmdRaw.AnswerError)
                { FailsCnt++;}
            }
            if (subtaskIndex == 1)
            {   // Exit from data session formula
                // A good reply to "+++" clears every failure counted so far. A modem that was
                // stuck in a data session therefore still counts as initialized.
                if (PingOk)
                { FailsCnt = 0;}
                else
                { FailsCnt++; }
            }
            if (subtaskIndex == 0)
            {
                // The first "AT" is a probe. Any reply, or none, counts as success, because the
                // modem may still be in a data session or may have echo on.
                PingOk = true;//Допустимый для инициации ответ
                if (!String.IsNullOrEmpty(cmdRaw.AnswerFromModem)) 
                {
                    // A reply beginning with "AT" is the modem echoing the probe. The index moves
                    // to the "+++" entry so the modem is taken out of a possible data session.
                    if (cmdRaw.AnswerFromModem.IndexOf("AT") == 0)
                    { subtaskIndex = 1; }
                    // A bare "OK" means command mode with echo already off. The index moves to the
                    // "ATE0" entry and the escape sequence is skipped.
                    if(cmdRaw.AnswerFromModem == "OK")
                    { subtaskIndex = 2;}
                }
            }
            // After any failure the index jumps to the last entry, so "AT+CHUP" still runs as a
            // hang-up before the task ends.
            if (FailsCnt > 0)
            {
                // This relies on "AT+CHUP" remaining the last entry of the array. Reordering the
                // array breaks the fallback.
                subtaskIndex = m_AllSteps - 1;//Через AT+CHUP
            }

            return PingOk;
        }//

    }//TaskForInitializeModem


    //=========================================================
    /// <summary>
    /// Задание для обновления статуса sim карты и начальной настройки модема
    /// </summary>
    internal class TaskForUpdateSimStatusAndSetupTA : BaseTaskForModem
    {
        protected IList<ATCommand> m_MyCommands;
        protected int FailsCnt;
        protected ATModem_Generic m_modemRef;
        public bool ModemIsTuned
        {
            get
            {
                return FailsCnt == 0;
            }
        }
        public IList<ATCommand> MyCommands
        {
            get
            {
                return m_MyCommands;
            }
        }
        /// <summary>
        /// The caller's list is kept, not copied. Changing it later changes what this task sends,
        /// but the step count fixed in the base constructor does not change.
        /// </summary>
        public TaskForUpdateSimStatusAndSetupTA(ATModem_Generic modemRef ,IList<ATCommand> atCmds)
            : base(null, atCmds.Count, 0, 0, 3)
        {
            m_modemRef = modemRef;
            m_MyCommands = atCmds;
        }

        /// <summary>
        /// Сброс состояния задания
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            FailsCnt = 0;
            if (m_MyCommands != null)
            {
                for (int index = 0; index < m_MyCommands.Count; index++)
                {
                    m_MyCommands[index].Reset();
                }
            }
        }
        //=================================================================================
        /// <summary>
        /// Get pause before command for modem work
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int GetPauseBeforeSend_MS(int subtaskIndex)
        {
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                return m_MyCommands[subtaskIndex].PauseBeforeSendCmd_MS;
            }
            else
            {
                return 0;
            }
        }//GetPauseBeforeSend_MS

        /// <summary>
        /// Processed in WorkThread. Write task needs to be solved.
        /// </summary>
        /// <param name="loc_SndBuf"></param>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int WriteCommandToSndBuf(byte[] loc_SndBuf, ref int subtaskIndex, out int waitAnswerMS, out int bytesInAnswerP1, out string WorkerErrorStr)
        {
            bytesInAnswerP1 = 0;
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                WorkerErrorStr = null;
                waitAnswerMS = m_MyCommands[subtaskIndex].AnswerTimeout_MS;
                return m_MyCommands[subtaskIndex].WriteCommandToSndBuf(loc_SndBuf);
            }
            else
            {
                waitAnswerMS = 0;
                WorkerErrorStr = "Неверный индекс задания";
                return 0;
            }
        }//WriteCommandToSndBuf

        /// <summary>
        /// Involves bytes from receive buffer into task. 
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <param name="readedBytes">Count of received bytes</param>
        /// <returns></returns>
        public override bool TryLoadAnswer(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            return m_MyCommands[subtaskIndex].TryLoadAnswer(loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
        }
        /// <summary>
        /// Реализует алгоритм peрaкции на АТ-Команды
        /// </summary>
        public override bool ParseAnswer(ref int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            bool res = base.ParseAnswer(ref subtaskIndex, loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
            ATCommand cmdRaw = m_MyCommands[subtaskIndex];
            // Every later setup command only has to return a non-error reply.
            if (subtaskIndex > 0)
            {
                if (!res || cmdRaw.AnswerError)
                { FailsCnt++; }
            }
            else
            {   // Состояние SIM устанавливается здесь
                SimCardStatusEnum simState=SimCardStatusEnum.UNKNOWN;
                
                // Entry 0 must be the SIM status query. Its reply is parsed as a CPIN answer, and
                // anything other than READY, including a parse failure, counts as a failure.
                if(!m_modemRef.ParseAnswer_CPIN(cmdRaw, null, out simState) || simState != SimCardStatusEnum.READY)
                { FailsCnt++; }
            }//if
            
            // Any failure sends the index to the last configured command, so the last command in
            // the list acts as the exit step.
            if (FailsCnt > 0)
            {   //Формула выхода из сеанса обмена
                subtaskIndex = m_AllSteps - 1;
            }

            return res;
        }//

    }//TaskForUpdateSimStatusAndSetupTA

    //=========================================================
   /// <summary>
   /// Задание для подключения к удаленному модему
   /// </summary>
    internal class TaskForCallRemoteModem : BaseTaskForModem
    {
        protected IList<ATCommandRaw> m_MyCommands;
        protected int FailsCnt;
        protected bool m_CallOK;
        //
        public bool CallOK
        {
            get
            {
                return m_CallOK;
            }
        }

        /// <summary>
        /// Конструктор-инициализация.
        /// </summary>
        public TaskForCallRemoteModem(DLG_TaskStateReport taskReportCallback,string remoteEndPoint)
            : base(taskReportCallback, 1, 0, 0,1)
        {
            // The number is cleaned before dialing. For example, "1234(unit)\r\n" becomes "1234",
            // so "ATD1234\r\n" is sent. Only the first '(' matters, and everything after it is
            // dropped.
            remoteEndPoint = remoteEndPoint.Replace("\r\n", "");
            //Получен формат <...>("устройство")
            if (remoteEndPoint.IndexOf('(') >= 0)
            {
                remoteEndPoint = remoteEndPoint.Remove(remoteEndPoint.IndexOf('('));
            }
            //
            m_MyCommands = new ATCommandRaw[] 
            {   new ATCommandRaw("ATD"+remoteEndPoint+"\r\n",40000,10,10) 
            };
            m_AllSteps = m_MyCommands.Count;
        }
        /// <summary>
        /// Сброс состояния задания
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            for (int index = 0; index < m_MyCommands.Count; index++)
            {
                m_MyCommands[index].Reset();
            }
            FailsCnt = 0;
            // The call result is cleared so a new dial attempt cannot report an earlier
            // connection.
            m_CallOK = false;
        }
        //=================================================================================
        /// <summary>
        /// Get pause before command for modem work
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int GetPauseBeforeSend_MS(int subtaskIndex)
        {
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                return m_MyCommands[subtaskIndex].PauseBeforeSendCmd_MS;
            }
            else
            {
                return 0;
            }
        }//GetPauseBeforeSend_MS

        /// <summary>
        /// Processed in WorkThread. Write task needs to be solved.
        /// </summary>
        /// <param name="loc_SndBuf"></param>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int WriteCommandToSndBuf(byte[] loc_SndBuf, ref int subtaskIndex, out int waitAnswerMS, out int bytesInAnswerP1, out string WorkerErrorStr)
        {
            bytesInAnswerP1 = 0;
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                WorkerErrorStr = null;
                waitAnswerMS = m_MyCommands[subtaskIndex].AnswerTimeout_MS;
                return m_MyCommands[subtaskIndex].WriteCommandToSndBuf(loc_SndBuf);
            }
            else
            {
                waitAnswerMS = 0;
                WorkerErrorStr = "Неверный индекс задания";
                return 0;
            }
        }//WriteCommandToSndBuf
        /// <summary>
        /// Строки, завершающие неудачную попытку вызова
        /// </summary>
        internal static Byte[][] EndATCommandSubstrings = new Byte[][] { 
            Encoding.ASCII.GetBytes("\r\nNO CARRIER\r\n"), 
            Encoding.ASCII.GetBytes("\r\nNO DIALTONE\r\n"),       
            Encoding.ASCII.GetBytes("\r\nDISCONNECTED\r\n"),       
            Encoding.ASCII.GetBytes("\r\nBUSY\r\n"),
            Encoding.ASCII.GetBytes("\r\nERROR\r\n")
        };
        protected static Byte[] S_CONNECT_str = Encoding.ASCII.GetBytes("\r\nCONNECT");
        /// <summary>
        /// Involves bytes from receive buffer into task. 
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <param name="readedBytes">Count of received bytes</param>
        /// <returns></returns>
        public override bool TryLoadAnswer(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            bool res = false;
            if (subtaskIndex == 0)
            {
                // The previous answer is cleared on every call, so a partial buffer leaves it null
                // until a complete reply is seen.
                m_AnswerFromModem = null;
                string str=Encoding.ASCII.GetString(loc_RcvBuf, 0, readedBytes);
                //
                if (readedBytes > S_CONNECT_str.Length)
                {
                    int match = -1;
                    // The loop stops one position short of the last possible start, so
                    // "\r\nCONNECT" placed flush at the very end of the buffer is not matched.
                    for (int iStart = 0; iStart < readedBytes - S_CONNECT_str.Length && match < 0; iStart++)
                    {
                        bool bfound = true;
                        for (int i = 0; bfound && i < S_CONNECT_str.Length; i++)
                        {
                            bfound = S_CONNECT_str[i] == loc_RcvBuf[iStart + i];
                        }//next
                        if (bfound)
                        {
                            match = iStart + S_CONNECT_str.Length;
                        }//if
                    }//next
                    // CONNECT is accepted only when the buffer ends with CR LF after it.
                    // "\r\nCONNECT 9600\r\n" (16 bytes) gives match 9 <= 14, so it is
                    // accepted. A bare "\r\nCONNECT\r\n" (11 bytes) gives match 9, which is <=
                    // 9, so it is accepted too.
                    if (match > 0 && match <= readedBytes - 2 && loc_RcvBuf[readedBytes - 2] == 13 && loc_RcvBuf[readedBytes - 1] == 10)
                    {
                        m_CallOK = true;
                        res = true;
                        // On success the whole raw reply is kept and any earlier error text is
                        // cleared.
                        m_AnswerFromModem = Encoding.ASCII.GetString(loc_RcvBuf, 0, readedBytes);
                        TaskErrorTxt = null;
                    }//ok
                }
                // Detect 
                for (int iSubstr = 0; !res && iSubstr < EndATCommandSubstrings.GetLength(0);iSubstr++)
                {
                    int iStart = readedBytes - EndATCommandSubstrings[iSubstr].Length;
                    if (iStart >= 0)
                    {
                         bool bfound = true;
                         for (int i = 0; bfound && i < EndATCommandSubstrings[iSubstr].Length; i++)
                         {
                             bfound = EndATCommandSubstrings[iSubstr][i] == loc_RcvBuf[iStart + i];
                         }//next
                         if (bfound)
                         {
                             int start = -1;
                             int end = -1;
                             // When the failure string fills the buffer from offset 0, the whole
                             // buffer is scanned. Otherwise the scan stops just past where the
                             // failure string begins, so the first line of text before it is
                             // taken.
                             int iMax = iStart == 0 ? readedBytes : iStart + 1;
                             // This picks the first line that is not a line break. For
                             // "\r\nBUSY\r\n", start is 2 and end is 6, which gives "BUSY".
                             for (int i = 0; i < iMax;i++ )
                             {
                                 // Обрыв пакета
                                 if(end < 0 && start >= 0)
                                 {
                                     if(loc_RcvBuf[i]==13 || loc_RcvBuf[i]==10)
                                     {
                                         end = i;
                                         break;
                                     }//if
                                 }
                                 //
                                 if (start < 0 && loc_RcvBuf[i] != 13 && loc_RcvBuf[i] != 10)
                                 {
                                     start = i;
                                 }
                             }//next
                             // If no line end follows the first text, the whole reply is used as
                             // the message.
                             if (end - start > 0)
                             {
                                 m_AnswerFromModem = Encoding.ASCII.GetString(loc_RcvBuf, start, end - start);
                             }
                             else
                             {
                                 m_AnswerFromModem = Encoding.ASCII.GetString(loc_RcvBuf, 0, readedBytes);
                             }
                             // The failure text becomes the task error while CallOK stays false.
                             // Returning true still marks the reply as complete.
                             TaskErrorTxt = m_AnswerFromModem;
                             res = true;
                             break;
                         }//found
                    }//if
                }//next
            }//Первый этап
            else
            {
                res = m_MyCommands[subtaskIndex].TryLoadAnswer(loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
            }
            return res;
        }//
        public String m_AnswerFromModem;
        /// <summary>
        /// Реализует алгоритм peрaкции на АТ-Команды
        /// </summary>
        public override bool ParseAnswer(ref int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            // The command object is fetched but not used. The result comes from the scan above.
            ATCommandRaw cmdRaw = m_MyCommands[subtaskIndex];
            bool res = false;
            if (subtaskIndex == 0)
            {   // Для ATD свой ParseAnswer, отчасти потому, что нужно отсечь "строки задержки"
                // Проверяем
                res = TryLoadAnswer(subtaskIndex, loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
            }
            else
            {
                res = base.ParseAnswer(ref subtaskIndex, loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
            }
            return res;
        }//

    }//TaskForCallRemoteModem

    //=================================================
    /// <summary>
    /// Задание для закрытия сессии обмена данных
    /// </summary>
    internal class TaskForCloseDataSession : BaseTaskForModem
    {
        protected IList<ATCommandRaw> m_MyCommands;
        protected int FailsCnt;
        public bool SessionClosed
        {
            get
            {
                return FailsCnt == 0;
            }
        }
        /// <summary>
        /// Конструктор-инициализация. 
        /// </summary>
        public TaskForCloseDataSession(DLG_TaskStateReport report)
            : base(report, 1, 0, 0,2)
        {
            // The "+++" escape must come first, so the modem is back in command mode before the
            // hang-up command is sent.
            m_MyCommands = new ATCommandRaw[] 
            {   new ATCommandRaw("+++",  2001,  2000,0),
                new ATCommandRaw("AT+CHUP\r\n", 1000,100,0)
            };
            m_AllSteps = m_MyCommands.Count;
        }

        /// <summary>
        /// Сброс состояния задания
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            for (int index = 0; index < m_MyCommands.Count; index++)
            {
                m_MyCommands[index].Reset();
            }
            FailsCnt = 0;
        }
        //=================================================================================
        /// <summary>
        /// Get pause before command for modem work
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int GetPauseBeforeSend_MS(int subtaskIndex)
        {
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                return m_MyCommands[subtaskIndex].PauseBeforeSendCmd_MS;
            }
            else
            {
                return 0;
            }
        }//GetPauseBeforeSend_MS

        /// <summary>
        /// Processed in WorkThread. Write task needs to be solved.
        /// </summary>
        /// <param name="loc_SndBuf"></param>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int WriteCommandToSndBuf(byte[] loc_SndBuf, ref int subtaskIndex, out int waitAnswerMS, out int bytesInAnswerP1, out string WorkerErrorStr)
        {
            bytesInAnswerP1 = 0;
            if (subtaskIndex >= 0 && subtaskIndex < m_MyCommands.Count)
            {
                WorkerErrorStr = null;
                waitAnswerMS = m_MyCommands[subtaskIndex].AnswerTimeout_MS;
                return m_MyCommands[subtaskIndex].WriteCommandToSndBuf(loc_SndBuf);
            }
            else
            {
                waitAnswerMS = 0;
                WorkerErrorStr = "Неверный индекс задания";
                return 0;
            }
        }//WriteCommandToSndBuf

        /// <summary>
        /// Involves bytes from receive buffer into task. 
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <param name="readedBytes">Count of received bytes</param>
        /// <returns></returns>
        public override bool TryLoadAnswer(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            return m_MyCommands[subtaskIndex].TryLoadAnswer(loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
        }
        /// <summary>
        /// Реализует алгоритм peрaкции на АТ-Команды
        /// </summary>
        public override bool ParseAnswer(ref int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            bool res = base.ParseAnswer(ref subtaskIndex, loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
            ATCommandRaw cmdRaw = m_MyCommands[subtaskIndex];
            // A good hang-up reply resets the counter, so SessionClosed can be true even when
            // "+++" failed.
            if (subtaskIndex >= 1)
            {
                if (!res || cmdRaw.AnswerError)
                { FailsCnt++; }
                else
                { FailsCnt = 0; }
            }
            if (subtaskIndex == 0)
            {   // Процедура выхода из DataSession
                // A good "+++" reply clears earlier failures.
                if (res)
                { FailsCnt = 0; }
                else
                { FailsCnt++; }
            }
            // The limit here is more than one failure, unlike the other tasks. One failed step
            // alone does not force the jump.
            if (FailsCnt > 1)
            {
                // The jump relies on "AT+CHUP" being the last entry.
                subtaskIndex = m_AllSteps - 1;//Через AT+CHUP
            }
            return res;
        }//
    }//TaskForCloseDataSession
    //
    //
    //=================================================
    /// <summary>
    /// Задание для отправки и приема пакета данных
    /// </summary>
    internal class TaskForSendAndRcvData : BaseTaskForModem
    {
        protected byte[] m_DataToSend;
        protected byte[] m_ReceivedData;
        public byte[] ReceivedData
        {
            get
            {
                return m_ReceivedData;
            }
        }
        /// <summary>
        /// Задержка для согласования передатчиков - миллисекунд
        /// </summary>
        protected int m_DataLinkLatency_MS = 1500;
        protected int m_ReceivedDataSize;
        protected int m_WaitAnswerTimeout;
        /// <summary>
        /// Конструктор-инициализация. 
        /// </summary>
        public TaskForSendAndRcvData(DLG_TaskStateReport report, byte[] _DataToSend,int offset,int dataSize, int _WaitAnswerTimeout)
            : base(report, 1, 0, 0,2)
        {
            // The packet is copied at construction, so later changes to the caller's array do not
            // affect what is sent. Buffer.BlockCopy throws if offset plus dataSize runs past the
            // source.
            m_DataToSend = new byte[dataSize];
            Buffer.BlockCopy(_DataToSend, offset, m_DataToSend, 0, dataSize);
            m_WaitAnswerTimeout = _WaitAnswerTimeout;
        }

        /// <summary>
        /// Сброс состояния задания
        /// </summary>
        internal override void Reset()
        {
            base.Reset();
            //
            RcvFailsCnt = 0;
        }
        //=================================================================================
        /// <summary>
        /// Get pause before command for modem work
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int GetPauseBeforeSend_MS(int subtaskIndex)
        {
                return 0;
        }//GetPauseBeforeSend_MS

        /// <summary>
        /// Processed in WorkThread. Write task needs to be solved.
        /// </summary>
        /// <param name="loc_SndBuf"></param>
        /// <param name="subtaskIndex"></param>
        /// <returns></returns>
        public override int WriteCommandToSndBuf(byte[] loc_SndBuf, ref int subtaskIndex, out int waitAnswerMS, out int bytesInAnswerP1, out string WorkerErrorStr)
        {
            bytesInAnswerP1 = 0;
            if (subtaskIndex == 0)
            {
                WorkerErrorStr = null;
                // The reply timeout adds the link latency twice, once for each direction. For
                // example, a 5000 ms wait gives 5000 + 2 × 1500 = 8000 ms.
                waitAnswerMS = m_WaitAnswerTimeout + 2 * m_DataLinkLatency_MS;
                // loc_SndBuf must hold at least the whole packet, or BlockCopy throws.
                Buffer.BlockCopy(m_DataToSend, 0, loc_SndBuf, 0, m_DataToSend.Length);
                return m_DataToSend.Length;
            }
            else
            {
                waitAnswerMS = 0;
                WorkerErrorStr = "Неверный индекс задания";
                return 0;
            }
        }//WriteCommandToSndBuf

        protected int RcvFailsCnt;
        /// <summary>
        /// Involves bytes from receive buffer into task. 
        /// </summary>
        /// <param name="subtaskIndex"></param>
        /// <param name="readedBytes">Count of received bytes</param>
        /// <returns></returns>
        public override bool TryLoadAnswer(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            // This never reports a complete answer, so the reply is gathered until the wait ends
            // and then passed to ParseAnswer.
            return false;
        }
        /// <summary>
        /// Реализует алгоритм peрaкции на АТ-Команды
        /// </summary>
        public override bool ParseAnswer(ref int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            // Обработка ответа
            bool res = readedBytes > 0;
            if (subtaskIndex == 0 && readedBytes > 0)
            {
                // Only a non-empty reply replaces the stored data. An empty read keeps the
                // previous ReceivedData.
                m_ReceivedData = new byte[readedBytes];
                Buffer.BlockCopy(loc_RcvBuf, 0, m_ReceivedData, 0, readedBytes);
                m_ReceivedDataSize = readedBytes;
            }
            //
            if (readedBytes == 0)
            {
                // Empty reads accumulate across calls, and only Reset clears them.
                RcvFailsCnt++;
            }//0 байт

            // A second empty read sends the index to the last step to end the exchange.
            if (RcvFailsCnt > 1)
            {
                //Формула выхода из сеанса обмена
                subtaskIndex = m_AllSteps - 1;
            }
            return res;
        }

    }//TaskForSendAndRcvData
}//namespace
