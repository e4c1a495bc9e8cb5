/*
 * Flags describing how a device variable may be accessed and reported. The lowest bits are single
 * access and report flags, bits 8-15 form a multi-bit field, and the bits from 0x10000 up choose
 * how historical data enters reports.
 */
using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Особенности применения переменной. Биты 8-15 - идентификатор настройки в БД отчётов.
    /// </summary>
    [Flags]
    public enum SpecialApplicableOfSlaveVar : uint
    {
        CanRead = 0x01,
        CanWrite = 0x02,
        Hidden = 0x04,
        DontRestore = 0x08,
        SetDateTime = 0x10,
        UseInReport_Settings = 0x20,
        UseInReport_MetrologicSettings = 0x40,
        /// <summary>
        /// To read the identifier, compute (value &amp; UseInReport_SettingsDBMask) &gt;&gt; 8. For
        /// example, identifier 3 is stored as 0x0300.
        /// </summary>
        UseInReport_SettingsDBMask = 0xFF00,
        HisData_RecordDateTime = 0x10000,
        UseInReport_HisData_Sum = 0x20000,
        UseInReport_HisData_Mean = 0x40000,
        UseInReport_HisData_OR = 0x80000,
        UseInReport_HisData_AlarmsFlags = 0x100000,
        UseInReport_HisData_AlarmDuration = 0x200000,
        UseInReport_HisData_LastValue = 0x400000,
        UseInReport_HisData_Empty = 0x800000,
        UseInReport_HisData_ForReverseFlow = 0x1000000,
        /// <summary>
        /// Excludes HisData_RecordDateTime and UseInReport_HisData_ForReverseFlow, so a test
        /// against this mask ignores those two bits.
        /// </summary>
        UseInReport_HisData = UseInReport_HisData_Sum | UseInReport_HisData_Mean | UseInReport_HisData_OR
            | UseInReport_HisData_AlarmsFlags | UseInReport_HisData_AlarmDuration | UseInReport_HisData_LastValue
            | UseInReport_HisData_Empty,
    }
}
