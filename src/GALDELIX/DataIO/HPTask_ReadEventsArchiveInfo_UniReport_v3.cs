/*
 * Abstract high-priority task carrying the parameters and results of an event-archive info read:
 * channel, event and archive type, a date range, and record counts. The record-reading task takes
 * such an instance as its predecessor ArchiveInfo.
 */
using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Задание для внутреннего использования.
    /// Часть задания: читает информацию об архиве - I/O указатели, кол-во записей
    /// </summary>
    internal abstract class HPTask_ReadEventsArchiveInfo_UniReport_v3 : HighPriorityTask
    {
        public int channelId;
        public readonly EventTypeEnum EventType;
        public readonly ArchiveTypeEnum ArchiveType;

        public DateTime DateTime_Begin;
        public DateTime DateTime_End;

        /// <summary>
        /// These counts are filled by derived tasks; nothing here sets them.
        /// </summary>
        internal int m_QuantityOfRecords;
        internal int m_FirstIndexOfSubDiapazon;
        internal int m_QuantityItemsOfArchive;


        protected HPTask_ReadEventsArchiveInfo_UniReport_v3(SlaveDevice_v3 src, EventTypeEnum _ArchEventType, ArchiveTypeEnum _ArchiveType, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, int? userWaitAnswerTime_MS = null, object tag = null)
            : base(src, tag, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS)
        {
            EventType = _ArchEventType;
            ArchiveType = _ArchiveType;
            // Channel defaults to 1.
            channelId = 1;
        }

    }
}
