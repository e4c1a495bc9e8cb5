/*
 * Archive types with display captions in [Description].
 * EnumDescriptionExtractor<ArchiveTypeEnum>.GetDescriptions pairs them in declaration order, e.g.
 * Hour with "Часовой". NotSet is zero, the default of any unset field.
 */
using System.ComponentModel;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Тип архива данных устройства.
    /// </summary>
    public enum ArchiveTypeEnum
    {
        [Description("Не задан")]
        NotSet = 0,
        [Description("По умолчанию")]
        Default,
        [Description("Текущие")]
        Current,
        [Description("Минутный")]
        Minute,
        [Description("Часовой")]
        Hour,
        [Description("Суточный")]
        Day,
        [Description("Месячный")]
        Month,
        [Description("Интервальный 2")]
        Interval_2,
        [Description("Интервальный 3")]
        Interval_3,
        [Description("Интервальный (по номеру записи)")]
        Interval_ByRecNum,
        [Description("Неизвестный архив")]
        UNKNOWN_ARCH,
    }
}
