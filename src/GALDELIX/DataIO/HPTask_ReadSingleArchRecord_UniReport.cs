/*
 * Shared base for tasks that read one archive record through a list of variables. Tasks form a
 * chain through PrevReadRecordTask, and the task with no predecessor reads the first record. The
 * result and error-text setters copy each value onto every variable of SingleRecVariables.
 * RecordTimeStampIsOK compares the requested record time with the time actually read, at the
 * precision of the archive type.
 */
namespace GALDELIX.DataIO
{
    using System;
    using System.Collections.Generic;

    internal abstract class HPTask_ReadSingleArchRecord_UniReport : HighPriorityTask
    {
        #region internal protected vars

        public readonly ArchiveTypeEnum ArchRecordType;
        public readonly UInt32 ChannelNum;
        public readonly DateTime RequestedRecordDateTime;
        protected readonly HPTask_ReadSingleArchRecord_UniReport PrevReadRecordTask;

        /// <summary>
        /// Stays DateTime.MinValue until assigned, and while it does, RecordTimeStampIsOK returns
        /// null.
        /// </summary>
        public DateTime ReadedRecordDateTime;

        public bool IsFirstRecord
        {
            get { return PrevReadRecordTask == null; }
        }

        /// <summary>
        /// Переменные которые надо читать у оборудования. Созаются в зависимости от типа архива и требытемого выбранного интервала
        /// </summary>
        public IList<ASlaveVariable> SingleRecVariables;

        /// <summary>
        /// Список подзадач на циклическое чтение подгрупп переменных из SingleRecGroupOfVariables. При Enable каждой SubGroupReadTask выставляется в true
        /// SubGroupReadTask может разбивать группу переменых на подгруппы таким образом, чтоб размер считываемого блока байт не пешвышал 120 для быстрых мастеров и 64 для медлеых
        /// </summary>
        protected IList<SubGroupReadTask> SubGroupReadTaskList;

        internal override TransactionResult LastTransactionResult
        {
            set
            {
                this.m_LastTransactionResult = value;
                if (SingleRecVariables != null)
                {
                    for (int i = 0; i < SingleRecVariables.Count; i++)
                    {
                        SingleRecVariables[i].LastTransactionResult = value;
                    }
                }
            }
        }

        internal override string LastTrResultTxt
        {
            set
            {
                this.m_LastTrResultTxt = value;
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

        /// <summary>
        /// Passes the optional user wait time on to the base task along with the callbacks and tag.
        /// </summary>
        protected HPTask_ReadSingleArchRecord_UniReport(
            SlaveDevice_v3 src, HPTask_ReadSingleArchRecord_UniReport _PrevReadArchRecordTask, ArchiveTypeEnum _ArchRecordType, UInt32 channelNum, DateTime _RequestedRecordDateTime,
            TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback,
            Int32? userWaitAnswerTime_MS,
            object tag)
            : base(src, tag, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS)
        {
            this.PrevReadRecordTask = _PrevReadArchRecordTask;
            this.ArchRecordType = _ArchRecordType;
            this.ChannelNum = channelNum;
            this.RequestedRecordDateTime = _RequestedRecordDateTime;
        }

        /// <summary>
        /// Null when either time is DateTime.MinValue, or when the archive type is not Hour, Day or
        /// Month. Otherwise the two times must match to the archive's precision. For Hour, a
        /// request for 10:00 and a read of 10:45 on the same day gives true, but a read of 11:00
        /// gives false. Month ignores the day and the time.
        /// </summary>
        public bool? RecordTimeStampIsOK
        {
            get
            {
                if (RequestedRecordDateTime != DateTime.MinValue && ReadedRecordDateTime != DateTime.MinValue)
                {
                    switch (ArchRecordType)
                    {
                        case ArchiveTypeEnum.Hour:
                            return RequestedRecordDateTime.Date == ReadedRecordDateTime.Date &&
                                   RequestedRecordDateTime.Hour == ReadedRecordDateTime.Hour;
                        case ArchiveTypeEnum.Day:
                            return RequestedRecordDateTime.Date == ReadedRecordDateTime.Date;
                        case ArchiveTypeEnum.Month:
                            return RequestedRecordDateTime.Year == ReadedRecordDateTime.Year &&
                                  RequestedRecordDateTime.Month == ReadedRecordDateTime.Month;
                    }
                }
                return null;
            }
        }
    }
}
