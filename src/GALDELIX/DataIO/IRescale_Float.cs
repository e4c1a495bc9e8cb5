namespace GALDELIX.DataIO
{
    /// <summary>
    /// Пересчёт значения с плавающей точкой в отображаемое и обратно.
    /// </summary>
    internal interface IRescale_Float
    {
        string GetFormattedValue(SlaveVar_Float floatVar);
        double GetFormattedValue_F64(SlaveVar_Float floatVar);
        bool TryConvertFormattedValue(SlaveVar_Float floatVar, ref string formattedValue);
    }
}
