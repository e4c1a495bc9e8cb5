/*
 * Holds the shared state of a task that reads one archive record. It keeps the requested archive
 * type, channel, and record time or number, plus a link to the task that read the previous record.
 * It also keeps the time and number actually read, and the variables to fill. It builds no
 * commands itself: the constructor only stores the request. The result and error-text setters copy
 * each value to the record's variable group and to each listed variable, skipping whichever of
 * them is null.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    internal abstract class HPTask_ReadSingleArchRecord_Generic : HighPriorityTask
    {
        #region internal protected vars
        public readonly ArchiveTypeEnum ArchRecordType;
        public readonly UInt32 ChannelNum;
        public readonly DateTime RequestedRecordDateTime;
        public readonly UInt32?  RequestedRecordNumber;
        /// <summary>
        /// The true initializer never survives construction, because the only constructor assigns
        /// the _IsFirstRead argument.
        /// </summary>
        public readonly bool IsFirstRead = true;
        protected readonly HPTask_ReadSingleArchRecord_Generic PrevReadArchRecordTask;
        public DateTime ReadedRecordDateTime;
        public UInt32 ReadedRecordNumber;

        public GroupOfVariables SingleRecGroupOfVariables;

        public List<ASlaveVariable> SingleRecVariables;

        /// <summary>
        /// Список подзадач на циклическое чтение подгрупп переменных из SingleRecGroupOfVariables. При Enable каждой SubGroupReadTask выставляется в true
        /// SubGroupReadTask может разбивать группу переменых на подгруппы таким образом, чтоб размер считываемого блока байт не пешвышал 120 для быстрых мастеров и 64 для медлеых
        /// </summary>
        protected IList<SubGroupReadTask> SubGroupReadTaskList;

        /// <summary>
        /// The task's own field is set before propagating, so the value is kept even when neither
        /// the group nor the list exists yet.
        /// </summary>
        internal override TransactionResult LastTransactionResult
        {
            set
            {
                this.m_LastTransactionResult = value;
                if (SingleRecGroupOfVariables != null)
                {
                    SingleRecGroupOfVariables.LastTransactionResult = value;
                }
                if (SingleRecVariables != null)
                {
                    for (int i = 0; i < SingleRecVariables.Count; i++)
                    {
                        SingleRecVariables[i].LastTransactionResult = value;
                    }
                }
            }
        }
        /// <summary>
        /// The group and the variables receive the text in LastTrResultTxt_IfProtoException, a
        /// different member from the one set on the task.
        /// </summary>
        internal override string LastTrResultTxt
        {
            set
            {
                this.m_LastTrResultTxt = value;
                if (SingleRecGroupOfVariables != null)
                {
                    SingleRecGroupOfVariables.LastTrResultTxt_IfProtoException = value;
                }
                if (SingleRecVariables != null)
                {
                    for (int i = 0; i < SingleRecVariables.Count; i++)
                    {
                        SingleRecVariables[i].LastTrResultTxt_IfProtoException = value;
                    }
                }
            }
        }
        #endregion

        public HPTask_ReadSingleArchRecord_Generic(
            SlaveDevice_v3 src,
            bool _IsFirstRead,
            HPTask_ReadSingleArchRecord_Generic _PrevReadArchRecordTask,
            ArchiveTypeEnum _ArchRecordType,
            UInt32 channelNum,
            DateTime _RequestedRecordDateTime,
            uint? recNumber,
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag)
            : base(src, tag, trBeginCallback, trDoneCallback)
        {
            // Only stores the request. The group, the variable list and SubGroupReadTaskList stay
            // null until assigned elsewhere.
            this.IsFirstRead = _IsFirstRead;
            this.PrevReadArchRecordTask = _PrevReadArchRecordTask;
            this.ArchRecordType = _ArchRecordType;
            this.ChannelNum = channelNum;
            this.RequestedRecordDateTime = _RequestedRecordDateTime;
            this.RequestedRecordNumber = recNumber;
        }
    }
}
