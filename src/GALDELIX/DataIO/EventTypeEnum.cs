/*
 * Device event log types with captions in [Description] for EnumDescriptionExtractor.
 * Settings-and-alarms logs exist per day and per month. NotSet is zero.
 */
using System.ComponentModel;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Тип журнала (архива событий) устройства.
    /// </summary>
    public enum EventTypeEnum
    {
        [Description("Не задан")]
        NotSet = 0,
        [Description("Настройки и тревоги (за сутки)")]
        SettingsAndAlarms_ByDay,
        [Description("Настройки и тревоги (за месяц)")]
        SettingsAndAlarms_ByMonth,
        [Description("Изменения (по дате и времени)")]
        Changes_ByDateTime,
        [Description("Тревоги (по дате и времени)")]
        Alarms_ByDateTime,
        [Description("Интервальные данные")]
        IntervalData,
    }
}
