namespace GALDELIX.Hash
{
    /// <summary>
    /// CRC-32 (отражённый полином 0xEDB88320, начальное значение 0xFFFFFFFF) без конечного XOR:
    /// CRC данных вместе с их CRC (младшим байтом вперёд) равен 0.
    /// </summary>
    internal static class CalculatorCRC32
    {
        static readonly uint[] S_Table = S_MakeTable();

        static uint[] S_MakeTable()
        {
            uint[] table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = ((c & 1) != 0) ? (0xEDB88320 ^ (c >> 1)) : (c >> 1);
                table[i] = c;
            }
            return table;
        }

        public static uint S_CalculateCRC32(byte[] _buf, int _offset, int _count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = _offset; i < _offset + _count; i++)
                crc = S_Table[(crc ^ _buf[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
