/*
 * Devices whose archives are read one record at a time. SupportedArchives and AvailableChannels
 * supply the choices. A first-record call, by date or by interval record number, takes begin and
 * done callbacks and returns a ulong. BeginReadNextArchiveRecord takes a date and an optional
 * record number. Reports come through a device-built form when HasReports is set.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Устройство с архивами (чтение по одной записи) и своим окном отчётов.
    /// </summary>
    internal interface IHasArchivesAndReports
    {
        KeyValuePair<ArchiveTypeEnum, string>[] SupportedArchives { get; }
        KeyValuePair<uint, string>[] AvailableChannels { get; }
        ulong BeginReadFirstArchiveRecord(ArchiveTypeEnum archiveType, uint channelNum, DateTime archRecDT, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag);
        ulong BeginReadFirstIntervalArchiveRecord(uint channelNum, uint recNumber, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag);
        ulong BeginReadNextArchiveRecord(DateTime archRecDT, uint? recNumber, object tag);
        bool HasReports { get; }
        System.Windows.Forms.Form CreateAndGetReportsMakerForm();
    }
}
