/*
 * Devices whose data archives and event logs are read through lists of HighPriorityTask objects,
 * with begin and done callbacks on each task-building call. Reading has two steps: a prepare task
 * for a channel and date range comes first, and it is then handed back to build the read tasks.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Устройство с архивами данных и журналами событий (чтение списком задач).
    /// </summary>
    internal interface IHasArchivesAndReports_v3
    {
        EventTypeEnum[] EventArchives { get; }
        ArchiveTypeEnum[] DataArchives { get; }
        HPTask_ReadDataArchiveInfo_UniReport_v3 GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null);
        IList<ASlaveVariable> GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer);
        HighPriorityTask GetTask_PrepareReadArchive_Data(ArchiveTypeEnum archiveType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null);
        /// <summary>
        /// Takes the prepare task from GetTask_PrepareReadArchive_Data and the variable list from
        /// GetVariablesForArchiveRecord, so both of those calls must come first.
        /// </summary>
        IList<HighPriorityTask> GetTasksForReadArchive_Data(ArchiveTypeEnum archiveType, int channel, HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null);
        HighPriorityTask GetTask_PrepareReadArchive_Event(EventTypeEnum eventType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null);
        /// <summary>
        /// Needs only the event info task; channel, dates and callbacks are not passed again here.
        /// </summary>
        IList<HighPriorityTask> GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef);
    }
}
