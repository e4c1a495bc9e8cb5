/*
 * Reads a list of device variables as a numbered sequence of transactions. Number 0 writes a
 * password, but only when both a password variable and a password string were given. Numbers 1 to
 * N each read one subgroup built by SubGroupReadTask. WriteCommandToSndBuf builds the request for
 * the current number, and ProcessAnswer loads the reply into the password variable or the matching
 * subgroup, then advances the number or sets it to -1 to end the task. m_retryCnt is shared by all
 * transactions and reset by each success, so three failures in a row end the task.
 */
namespace GALDELIX.DataIO
{
    using System;
    using System.Collections.Generic;

    internal class HPTask_ReadListOfVariables : HighPriorityTask
    {
        #region internal protected vars

        /// <summary>
        /// Subgroups in transaction order: transaction number k reads element k-1. Built once, in
        /// the constructor.
        /// </summary>
        private IList<SubGroupReadTask> m_SubGroups_ReadTasks = null;
        public IList<ASlaveVariable> SlaveVariablesList;
        public GroupOfVariables GroupOfVariablesRef;

        /// <summary>
        /// Stores the result and copies it to the variables of every subgroup, passing null for the
        /// text.
        /// </summary>
        internal override TransactionResult LastTransactionResult
        {
            set
            {
                this.m_LastTransactionResult = value;
                if (m_SubGroups_ReadTasks != null)
                {
                    for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
                    {
                        m_SubGroups_ReadTasks[i].SetTransactionResultForVariables(value, null);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the currently stored result together with the new text. If both change, set
        /// LastTransactionResult first, or the subgroups receive the older result.
        /// </summary>
        internal override string LastTrResultTxt
        {
            set
            {
                m_LastTrResultTxt = value;
                if (m_SubGroups_ReadTasks != null)
                {
                    for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
                    {
                        m_SubGroups_ReadTasks[i].SetTransactionResultForVariables(m_LastTransactionResult, value);
                    }
                }
            }
        }

        /// <summary>
        /// True when no subgroup reports AllVarsIsDone as false, so an empty subgroup list gives
        /// true.
        /// </summary>
        public bool AllVariablesIsReaded
        {
            get
            {
                int cntFail = 0;

                for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
                {
                    if (!m_SubGroups_ReadTasks[i].AllVarsIsDone)
                    {
                        cntFail++;
                    }
                }
                return cntFail == 0;
            }
        }

        /// <summary>
        /// Создает задание п.в. на чтение списка переменных
        /// Внимание! Создаются подзадания, которые считываю не более чем slaveRef.MaxDummyCellsToRead ячеек.
        /// </summary>
        /// <param name="slaveRef"></param>
        /// <param name="grpVars"></param>
        protected HPTask_ReadListOfVariables(
            SlaveDevice_v3 slaveRef,
            ASlaveVariable pwdVar, string passwordStr,
            GroupOfVariables grpVars,
            IList<ASlaveVariable> newVarsAndValues,
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag,
            int? maxDummyCells) :
            base(slaveRef, tag, trBeginCallback, trDoneCallback)
        {
            this.GroupOfVariablesRef = grpVars;
            // A given group wins and newVarsAndValues is ignored. The explicit list is used only
            // when grpVars is null.
            this.SlaveVariablesList = grpVars == null ? newVarsAndValues : grpVars.VariablesList;
            this.m_PasswordStr = passwordStr;
            this.m_PwdVar = pwdVar;
            // A non-null maxDummyCells replaces the device's MaxDummyCellsToRead as the limit
            // passed to the splitter.
            if (maxDummyCells != null)
            {
                this.m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, maxDummyCells.Value, this.SlaveVariablesList);
            }
            else
            {
                this.m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, slaveRef.MaxDummyCellsToRead, this.SlaveVariablesList);
            }
        }

        public HPTask_ReadListOfVariables(
            SlaveDevice_v3 slaveRef,
            ASlaveVariable pwdVar, string passwordStr,
            GroupOfVariables grpVars,
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag, int? maxDummyCells = null) :
            this(slaveRef, pwdVar, passwordStr, grpVars, null, trBeginCallback, trDoneCallback, tag, maxDummyCells)
        {
        }

        public HPTask_ReadListOfVariables(
            SlaveDevice_v3 slaveRef,
            ASlaveVariable pwdVar, string passwordStr,
            IList<ASlaveVariable> varsToRead,
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag, int? maxDummyCells = null) :
            this(slaveRef, pwdVar, passwordStr, null, varsToRead, trBeginCallback, trDoneCallback, tag, maxDummyCells)
        {
        }

        public HPTask_ReadListOfVariables(
            SlaveDevice_v3 slaveRef,
            IList<ASlaveVariable> varsToRead,
            TransactionBeginEventDLG trBeginCallback = null,
            TransactionDoneEventDLG trDoneCallback = null,
            object tag = null, int? maxDummyCells = null) :
            this(slaveRef, null, null, null, varsToRead, trBeginCallback, trDoneCallback, tag, maxDummyCells)
        {
        }


        #endregion

        #region overrided

        internal override int? MaxTransactionsCount
        {
            get
            {
                // One transaction per subgroup, plus one when a password variable exists: 4
                // subgroups with a password variable give 5. Only m_PwdVar is checked here, not
                // the string.
                return this.m_SubGroups_ReadTasks == null ? 0 : (this.m_SubGroups_ReadTasks.Count + (this.m_PwdVar == null ? 0 : 1));
            }
        }

        public override int WriteCommandToSndBuf(
            Int64 globalTickMS,
            ref int trNumber,
            byte[] sndBuf,
            out int _MaxWaitAnswer_MS,
            out int _FirstAnswerBlockSize, out string trDescr)
        {
            trDescr = null;
            _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
            int cmdLen = 0;
            _FirstAnswerBlockSize = 0;

            // A negative number restarts the sequence at its first step.
            if (trNumber < 0)
            {
                trNumber = 0;
            }

            // Without both password parts, step 0 is skipped. Because trNumber is passed by ref,
            // the caller also sees 1.
            if (this.m_PasswordStr == null || this.m_PwdVar == null)
            {
                if (trNumber == 0)
                {
                    trNumber++;
                }
            }

            if (trNumber == 0)
            {
                cmdLen = TaskSource.MakeADU_WriteVariable(this.m_PwdVar, TaskSource.PrepareEnteredPwd(this.m_PasswordStr), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                trDescr = "Запись пароля...";
            }
            else if (this.m_SubGroups_ReadTasks != null && trNumber <= this.m_SubGroups_ReadTasks.Count)
            {
                // Number 1 reads element 0. If the builder reports failure, the length is cleared
                // so that -1 is returned.
                if (!TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref cmdLen, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, this.m_SubGroups_ReadTasks[trNumber - 1]))
                {
                    cmdLen = 0;
                }
                else
                {
                    trDescr = string.Format("Чтение подгруппы {0} из {1}", trNumber, this.m_SubGroups_ReadTasks.Count);
                }
            }

            // Replaces any wait time set by the builders with the user's value, or with the
            // default read timeout when none was given.
            _MaxWaitAnswer_MS = this.UserWaitAnswerMS != null ? this.UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswer_MS;

            // A number past the last subgroup also ends here with -1, because neither branch above
            // builds anything for it.
            if (cmdLen == 0)
            {
                cmdLen = -1;
            }
            return cmdLen;
        }

        public override TransactionResult ProcessAnswer(
            Int64 globalTickMS,
            ref int newTrNumber,
            byte[] sndBuf, int sendedBytes,
            byte[] rcvBuf, int receivedBytes)
        {
            TransactionResult result = TransactionResult.Undefined;

            if (receivedBytes == 0 && sendedBytes != 0)
            {
                result = TransactionResult.NoAnswer;
            }

            // Uses the same numbering as WriteCommandToSndBuf. Any other number ends the task with
            // -1.
            if (newTrNumber == 0)
            {
                result = TaskSource.LoadDataFromBuf_TSAFE(this.m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            }
            else if (this.m_SubGroups_ReadTasks != null && newTrNumber <= this.m_SubGroups_ReadTasks.Count)
            {
                result = TaskSource.LoadDataFromBuf_TSAFE(this.m_SubGroups_ReadTasks[newTrNumber - 1], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            }
            else
            {
                newTrNumber = -1;
            }

            // With 3 subgroups, Done on 2 moves to 3, and Done on 3 gives -1. Done on the password
            // step moves to 1.
            if (result == TransactionResult.Done)
            {
                m_retryCnt = 0;

                if (this.m_SubGroups_ReadTasks == null ||
                    newTrNumber == this.m_SubGroups_ReadTasks.Count)
                {
                    newTrNumber = -1;
                }
                else
                {
                    newTrNumber++;
                }
            }
            else
                if (result != TransactionResult.Done && result != TransactionResult.Undefined)
            {
                m_retryCnt++;
                if (m_retryCnt >= 3)
                {
                    newTrNumber = -1;
                }
            }

            return result;
        }

        #endregion
    }
}
