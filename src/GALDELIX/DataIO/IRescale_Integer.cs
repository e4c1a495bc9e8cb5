namespace GALDELIX.DataIO
{
    /// <summary>
    /// Пересчёт целого значения переменной в отображаемое и обратно.
    /// </summary>
    internal interface IRescale_Integer
    {
        string GetFormattedValue(SlaveVar_Integer intVar);
        long GetFormattedValue_Int64(SlaveVar_Integer intVar);
        bool TryConvertFormattedValue(SlaveVar_Integer intVar, ref string formattedValue);
    }
}
