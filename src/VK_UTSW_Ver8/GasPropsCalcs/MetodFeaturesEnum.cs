using System;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    /// <summary>
    /// Особенности метода расчёта: что пользователь задаёт кроме состава смеси
    /// </summary>
    [Flags]
    public enum MetodFeaturesEnum
    {
        NoFeatures = 0,
        NeedEnter_DencityStd = 1,   //метод требует плотность при стандартных условиях
        CanEnter_HumidityAbs = 2,   //метод принимает абсолютную влажность
        CanEnter_HumidityRel = 4,   //метод принимает относительную влажность
    }
}
