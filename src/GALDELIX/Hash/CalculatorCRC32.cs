namespace GALDELIX.Hash
{
    /// <summary>
    /// CRC-32 (отражённый полином 0xEDB88320, начальное значение 0xFFFFFFFF) без конечного XOR:
    /// CRC данных вместе с их CRC (младшим байтом вперёд) равен 0.
    /// Экземпляр накапливает CRC по частям (UpdateCRC), статический метод считает его за один раз.
    /// </summary>
    internal class CalculatorCRC32
    {
        static readonly uint[] S_Table = S_MakeTable();

        uint m_CRC32 = 0xFFFFFFFF;

        /// <summary>
        /// CRC всех данных, переданных в UpdateCRC.
        /// </summary>
        public uint CRC32
        {
            get { return m_CRC32; }
        }

        public void UpdateCRC(byte[] _buf, int _offset, int _count)
        {
            m_CRC32 = S_UpdateCRC32(m_CRC32, _buf, _offset, _count);
        }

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

        static uint S_UpdateCRC32(uint _crc, byte[] _buf, int _offset, int _count)
        {
            for (int i = _offset; i < _offset + _count; i++)
                _crc = S_Table[(_crc ^ _buf[i]) & 0xFF] ^ (_crc >> 8);
            return _crc;
        }

        public static uint S_CalculateCRC32(byte[] _buf, int _offset, int _count)
        {
            return S_UpdateCRC32(0xFFFFFFFF, _buf, _offset, _count);
        }
    }
}
