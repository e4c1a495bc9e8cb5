namespace GALDELIX.Forms
{
    /// <summary>
    /// Откуда берутся ширины столбцов печатаемой таблицы.
    /// </summary>
    internal enum ModeOfColumnsWidth_ForTable
    {
        /// <summary>Как в таблице на экране</summary>
        AsInSourceTable,
        /// <summary>Для каждого столбца по его ColumnWidthInfo</summary>
        ColumnsIndividually
    }
}
