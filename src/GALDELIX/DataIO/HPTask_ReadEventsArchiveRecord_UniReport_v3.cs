using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Задание для внутреннего использования.
    /// Часть задания: читает записи из архива (один при вызове Sync, n - при вызове аналога Async)
    /// </summary>
    internal abstract class HPTask_ReadEventsArchiveRecord_UniReport_v3 : HighPriorityTask
    {
        /// <summary>
        /// ВАЖНО!
        /// Прочитанные записи собираются в задаче, реализующей этот базовый класс.
        /// Чтобы избежать повторного чтения одного и того же диапазона диапазона записей, 
        /// в задании должен быть указатель на предшествующую задачу.
        /// Предшествующей задача должна быть
        ///  - Либо HPTask_ReadArchInfoCommon (через него проверяются выходы границ, извлекаются номера начальных записей и кол-во записей)
        ///  - Либо еще какой-нибудь задачей типа HPTask_ReadDataArchiveRecord
        /// </summary>
        internal HPTask_ReadEventsArchiveInfo_UniReport_v3 ArchiveInfo;
        /// <summary>
        /// A link to the previous record-reading task lets this task continue after records already
        /// read, instead of reading the same range again.
        /// </summary>
        internal HPTask_ReadEventsArchiveRecord_UniReport_v3 PrevReadedRecordsTask;

        /// <summary>
        /// Derived tasks return the records they have collected; the list shape and its ordering
        /// are set by each implementation.
        /// </summary>
        public abstract IList<SingleJournalRecord> GetRecordsInfo();


        /// <summary>
        /// At most one link is set, depending on the runtime type of prevTask; any other type or
        /// null leaves both links null.
        /// </summary>
        protected HPTask_ReadEventsArchiveRecord_UniReport_v3(SlaveDevice_v3 src, HighPriorityTask prevTask, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, int? userWaitAnswerTime_MS = null, object tag = null)
            : base(src, tag, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS)
        {
            if (prevTask is HPTask_ReadEventsArchiveInfo_UniReport_v3)
            {
                ArchiveInfo = (HPTask_ReadEventsArchiveInfo_UniReport_v3)prevTask;
            }
            if (prevTask is HPTask_ReadEventsArchiveRecord_UniReport_v3)
            {
                PrevReadedRecordsTask = (HPTask_ReadEventsArchiveRecord_UniReport_v3)prevTask;
            }

        }

    }
}
