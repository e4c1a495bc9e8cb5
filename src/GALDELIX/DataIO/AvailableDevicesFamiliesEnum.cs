/*
 * Device families as combinable bit flags, one bit per group. Group_ALL ORs all five bits:
 * 0x01|0x02|0x04|0x08|0x10 = 0x1F.
 */
using System;
using System.ComponentModel;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Семейства устройств (группы в списке типов устройств).
    /// </summary>
    [Flags]
    public enum AvailableDevicesFamiliesEnum
    {
        /// <summary>
        /// Zero shares no bits, so test for it with == rather than with &amp;.
        /// </summary>
        [Description("Нет")]
        Group_None = 0,
        [Description("Ультразвуковые расходомеры газа")]
        Group_UFG = 0x01,
        [Description("Турбинные расходомеры газа")]
        Group_TFG = 0x02,
        [Description("Вихревые расходомеры газа")]
        Group_GFG = 0x04,
        [Description("Преобразователи давления")]
        Group_PS = 0x08,
        [Description("Преобразователи")]
        Group_Uformer = 0x10,
        [Description("Все устройства")]
        Group_ALL = Group_UFG | Group_TFG | Group_GFG | Group_PS | Group_Uformer,
    }
}
