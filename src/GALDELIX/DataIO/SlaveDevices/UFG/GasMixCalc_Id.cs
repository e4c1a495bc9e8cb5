namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Номера методов расчёта свойств газа в переменной "Номер метода расчёта" (как у вычислителя
    /// UFG: 0..6, затем ГСССД).
    /// </summary>
    internal enum GasMixCalc_Id
    {
        CalcId_Ksg = 0,
        CalcId_Gerg91_mod = 1,
        CalcId_VNIIC_SMV = 2,
        CalcId_NX19_mod = 3,
        CalcId_AGA8_92DC = 4,
        CalcId_GOST_30319_2_2015 = 5,
        CalcId_GOST_30319_3_2015 = 6,
        CalcId_GSSSD_MR_273_2018 = 7,
        CalcId_GSSSD_MR_118_05 = 8,
    }
}
