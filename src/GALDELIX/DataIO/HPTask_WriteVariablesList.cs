/*
 * Writes a list of variable values to a device as a numbered sequence of transactions. Number 0
 * writes a password when both a password variable and a password string are present. Numbers 1 to
 * N each write one SubGroupWriteTask. The constructor splits the requested pairs into subgroups
 * and keeps both the original list and the reordered one produced by the split.
 * WriteCommandToSndBuf builds the request for the current number, and ProcessAnswer loads the
 * reply, then advances the number or sets -1 to finish. m_retryCnt is reset by each success, and
 * two failures in a row end the task.
 */
namespace GALDELIX.DataIO
{
    using System;
    using System.Collections.Generic;

    internal class HPTask_WriteVariablesList : HighPriorityTask
    {
        #region internal protected vars

        private IList<SubGroupWriteTask> m_SubGroupWriteTasks;
        /// <summary>
        /// Переменные с конкретными записываемыми значениями При помощи этого списка можно потом проверить - какие значения реально записались
        /// </summary>
        public IList<KeyValuePair<ASlaveVariable, object>> ToWriteVarsAndValues_Origin;

        /// <summary>
        /// Переменные с конкретными записываемыми значениями. Спсок отличается от ToWriteVarsAndValues_Origin порядком переменных - они сгруппированы в подгруппы (SubGroupWriteTask)
        /// Для отправки и обработки транзакций используется именно этот список
        /// </summary>
        public IList<KeyValuePair<ASlaveVariable, object>> ToWriteVarsAndValues_Processed;

        /// <summary>
        /// true - все переменные записаны
        /// </summary>
        public bool AllVariablesIsWrited
        {
            get
            {
                int cntFail = 0;

                // Checks the original list, so an empty list gives true.
                for (int i = 0; i < this.ToWriteVarsAndValues_Origin.Count; i++)
                {
                    if (!this.ToWriteVarsAndValues_Origin[i].Key.IsWrited)
                    {
                        cntFail++;
                    }
                }

                return cntFail == 0;
            }
        }

        #endregion

        public HPTask_WriteVariablesList(
            SlaveDevice_v3 slaveRef,
            ASlaveVariable pwdVar, string passwordStr,
            IList<KeyValuePair<ASlaveVariable, object>> newVarsAndValues,
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag = null, int? userWaitAnswerMS = null)
            : base(slaveRef, tag, trBeginCallback, trDoneCallback, userWaitAnswerMS)
        {
            #region
            this.ToWriteVarsAndValues_Origin = newVarsAndValues;
            this.m_PasswordStr = passwordStr;
            this.m_PwdVar = pwdVar;
            // The reordered pair list comes back as an out argument of the same call that builds
            // the subgroups.
            this.m_SubGroupWriteTasks = SubGroupWriteTask.GetSubgroupsFromListOfVariables(slaveRef, newVarsAndValues, out this.ToWriteVarsAndValues_Processed);
            #endregion
        }

        public HPTask_WriteVariablesList(
            SlaveDevice_v3 slaveRef,
            IList<KeyValuePair<ASlaveVariable, object>> newVarsAndValues,
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag = null, int? userWaitAnswerMS = null)
            : this(slaveRef, null, null, newVarsAndValues, trBeginCallback, trDoneCallback, tag, userWaitAnswerMS)
        {
        }

        #region overrided

        internal override int? MaxTransactionsCount
        {
            get
            {
                // Always counts a slot for the password, even when none will be written, so 3
                // subgroups give 4.
                return this.m_SubGroupWriteTasks == null ? 0 : (this.m_SubGroupWriteTasks.Count + 1);
            }
        }

        public override int WriteCommandToSndBuf(
            Int64 globalTickMS,
            ref int _trNumber,
            byte[] sndBuf,
            out int _MaxWaitAnswer_MS,
            out int _FirstAnswerBlockSize, out string trDescr)
        {
            // Works on a local copy, so the password skip below is not seen by the caller.
            // ProcessAnswer repeats that skip itself.
            int trNumber = _trNumber;
            trDescr = null;
            // The password step keeps this write timeout unless MakeADU_WriteVariable changes it
            // through its ref argument. Only the subgroup step is set to the user's value.
            _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
            int cmdLen = 0;
            _FirstAnswerBlockSize = 0;

            if (trNumber < 0)
            {
                trNumber = 0;
            }

            if (this.m_PasswordStr == null || this.m_PwdVar == null)
            {
                if (trNumber == 0)
                {
                    trNumber++;
                }
            }

            if (trNumber == 0)
            {
                cmdLen = TaskSource.MakeADU_WriteVariable(this.m_PwdVar,
                    TaskSource.PrepareEnteredPwd(this.m_PasswordStr),
                    sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                trDescr = "Запись пароля...";
            }
            else if (this.m_SubGroupWriteTasks != null && trNumber <= this.m_SubGroupWriteTasks.Count)
            {
                // Number 1 writes element 0. A number past the last subgroup builds nothing, and
                // -1 is returned below.
                cmdLen = TaskSource.MakeADU_WriteSubGroup(this.m_SubGroupWriteTasks[trNumber - 1],
                    sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                trDescr = string.Format("Запись подгруппы {0} из {1}", trNumber, this.m_SubGroupWriteTasks.Count);
                _MaxWaitAnswer_MS = this.UserWaitAnswerMS != null ? this.UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
            }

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

            // Repeats the skip from WriteCommandToSndBuf, so that without a password, a reply to
            // number 0 is loaded into the first subgroup.
            if (this.m_PasswordStr == null || this.m_PwdVar == null)
            {
                if (newTrNumber == 0)
                {
                    newTrNumber++;
                }
            }

            if (newTrNumber == 0)
            {
                result = TaskSource.LoadDataFromBuf_TSAFE(this.m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            }
            else if (this.m_SubGroupWriteTasks != null && newTrNumber <= this.m_SubGroupWriteTasks.Count)
            {
                result = TaskSource.LoadDataFromBuf_TSAFE(this.m_SubGroupWriteTasks[newTrNumber - 1], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            }
            else
            {
                newTrNumber = -1;
            }

            // With 2 subgroups, Done on 1 moves to 2, and Done on 2 gives -1.
            if (result == TransactionResult.Done)
            {
                m_retryCnt = 0;

                if (this.m_SubGroupWriteTasks == null ||
                    newTrNumber == this.m_SubGroupWriteTasks.Count)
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
                if (m_retryCnt >= 2)
                {
                    newTrNumber = -1;
                }
            }

            return result;
        }
        #endregion

        public int aduIsMaked { get; set; }
    }
}
