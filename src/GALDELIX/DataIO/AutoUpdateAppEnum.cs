using System;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Где используется автообновляемая переменная. MAIN_* / SPBOX_Users - биты групп
    /// автообновления (1 &lt;&lt; номер группы: таблица, заголовок, тренды, пользовательская).
    /// </summary>
    [Flags]
    public enum AutoUpdateAppEnum
    {
        AU_AccTable = 1,
        AU_Header = 2,
        AU_Trends = 4,
        AU_UserView = 8,
        AU_ACCTableAndTrends = AU_AccTable | AU_Trends,
        AU_WithoutUserView = AU_AccTable | AU_Header | AU_Trends,
        AU_All = AU_WithoutUserView | AU_UserView,

        MAIN_Data = 1,
        MAIN_Header = 2,
        MAIN_Trends = 4,
        SPBOX_Users = 8,
    }
}
