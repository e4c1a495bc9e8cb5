using System;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    /// <summary>
    /// Состояние расчёта свойств смеси (GasMixPropsResult.StatusOfCalc)
    /// </summary>
    [Flags]
    public enum CalculateStatusEnum
    {
        NotSet = 0,
        Ready = 1,  //расчёт выполнен
    }
}
