/*
 * Base for a multi-step job run against the modem. For each step, a subclass writes the bytes into
 * a send buffer, reports how long to wait and how many bytes to expect, and decides when the
 * received bytes form a complete answer. Pauses, step count and retry limit are fixed at
 * construction; error text and the last exchange are kept on the task. MaxTimeOfRunTask_MS
 * estimates the run time by dry-running every step.
 */
using System;

namespace AsyncATModem
{
    internal abstract class
      BaseTaskForModem
    {
        protected int m_AllSteps = 1;
        public int AllSteps { get { return m_AllSteps; } }

        public readonly int PauseBeforeRun_MS;
        public readonly int PauseAfterDone_MS;
        public readonly int MaxStepTries = 3;

        public UInt64 TaskId;
        public string IOErrorTxt;
        public string TaskErrorTxt;

        public DLG_TaskStateReport TaskStatusReportCallback;

        // workVariables
        private string m_LastAnswer;
        private string m_LastCallCmdToModem;

        public string LastAnswer { get { return m_LastAnswer; } set { m_LastAnswer = value; } }
        public string LastCallCmdToModem { get { return m_LastCallCmdToModem; } set { m_LastCallCmdToModem = value; } }

        /// <summary>
        /// Clears only the error texts; LastAnswer and LastCallCmdToModem keep their values.
        /// </summary>
        internal virtual void Reset()
        {
            IOErrorTxt = null;
            TaskErrorTxt = null;
        }

        protected BaseTaskForModem(DLG_TaskStateReport taskReportCallback, int _AllSteps, int _PauseBeforeRun_MS, int _PauseAfterDone_MS, int _MaxStepTries)
        {
            TaskStatusReportCallback = taskReportCallback;
            m_AllSteps = _AllSteps;
            PauseBeforeRun_MS = _PauseBeforeRun_MS;
            PauseAfterDone_MS = _PauseAfterDone_MS;
            MaxStepTries = _MaxStepTries;
        }

        /// <summary>
        /// Sums the two task pauses plus, for each step, the pause before sending and the answer
        /// wait reported by WriteCommandToSndBuf. Any state a subclass changes inside
        /// WriteCommandToSndBuf changes here as well, and LastCallCmdToModem is overwritten.
        /// Example: pauses of 100 and 50, with two steps of 20 ms pause and 500 ms wait each, give
        /// 1190 ms.
        /// </summary>
        public int MaxTimeOfRunTask_MS
        {
            get
            {
                int maxTime = PauseBeforeRun_MS + PauseAfterDone_MS;

                byte[] loc_SndBuf = new byte[1024 * 4];
                for (int subtIndex = 0; subtIndex < m_AllSteps; subtIndex++)
                {
                    // Decoded before this step writes, so it holds the previous step's bytes plus
                    // whatever follows them in the 4 KB buffer.
                    this.LastCallCmdToModem = System.Text.Encoding.GetEncoding(866).GetString(loc_SndBuf);

                    maxTime += GetPauseBeforeSend_MS(subtIndex);

                    // A copy is passed by ref, so WriteCommandToSndBuf can advance the index
                    // without disturbing the loop.
                    int local_subt_Index = subtIndex;
                    int waitAnswerMS, bytesInAnswerP1;
                    string workerErrTxt;
                    WriteCommandToSndBuf(loc_SndBuf, ref local_subt_Index, out waitAnswerMS, out bytesInAnswerP1, out workerErrTxt);
                    maxTime += waitAnswerMS;
                }

                return maxTime;
            }
        }

        public virtual int GetBytesInAnswerP2(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf)
        {
            return 0;
        }

        /// <summary>
        /// You spall set WorkerErrorStr and waitAnswerMS,bytesInAnswerP1 for next command!!!!
        /// </summary>
        /// <param name="subtaskIndex"> IN - текущая команда, OUT - увеличить номер для следующего вызова, если больше-равно AllEqualSteps - стоп
        /// <param name="loc_SndBuf">строка в модем подготовленная
        /// <param name="workerErrorStr">если не 
        /// <returns>length of string in SndBuf_outReserverdIfNull
        public abstract
          int WriteCommandToSndBuf(
            byte[] loc_SndBuf,
            ref int subtaskIndex,
            out int waitAnswerMS,
            out int bytesInAnswerP1,
            out string WorkerErrorStr);

        /// <summary>
        /// A read of zero or fewer bytes is never a complete answer; otherwise TryLoadAnswer
        /// decides, using the same step index.
        /// </summary>
        public virtual bool ParseAnswer(ref int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            if (readedBytes <= 0)
                return false;

            return TryLoadAnswer(subtaskIndex, loc_SndBuf, bytesToSend, loc_RcvBuf, readedBytes);
        }

        public abstract
          bool TryLoadAnswer(int subtaskIndex, byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes);
        public abstract
          int GetPauseBeforeSend_MS(int subtaskIndex);
    }

}
