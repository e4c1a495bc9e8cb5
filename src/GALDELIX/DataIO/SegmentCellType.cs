namespace GALDELIX.DataIO
{
    /// <summary>
    /// Тип ячейки сегмента адресов: (количество байт &lt;&lt; 8) | количество бит.
    /// </summary>
    public enum SegmentCellType
    {
        Byte = 0x0108,
        Word = 0x0210,
    }
}
