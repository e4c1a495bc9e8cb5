namespace GALDELIX.Forms
{
    /// <summary>
    /// Ширина одного столбца таблицы при печати.
    /// </summary>
    internal enum ModeOfColumnWidth
    {
        /// <summary>Заданная ширина (ColumnWidthInfo.FixedWidth_mm)</summary>
        Fixed,
        /// <summary>По самой широкой ячейке, текст в одну строку</summary>
        AutoWidth_AllCells_OneLine,
        /// <summary>По ячейкам, длинный текст переносится на несколько строк</summary>
        AutoWidth_AllCells_MultiLine
    }
}
