/*
 * Converts between raw byte buffers and numeric values. Convert8BytesBlock is an eight-byte union.
 * Its Load methods copy buffer bytes into its Byte fields, optionally reordered by a table of
 * nibble offsets, and the caller then reads the same storage back as a word, dword, float, qword
 * or double. For output, the caller fills a typed field and a Write method scatters its bytes into
 * a buffer with the same kind of table. BCDConverter packs and unpacks binary-coded decimal
 * digits, and IPaddrConverter turns text into byte arrays.
 */
using System;
using System.Collections.Generic;    // for List

namespace GALDELIX
{
    //------------------------------------------  Основное объединение для преобразований данных
    [System.Serializable]
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    internal struct Convert8BytesBlock
    {
        /// <summary>
        /// Every field below overlaps the same eight bytes, so writing one view changes all the
        /// others. On a little-endian host Byte0 is the least significant byte of Word0, DWord0 and
        /// QWord0.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public byte Byte0;
        [System.Runtime.InteropServices.FieldOffset(1)]
        public byte Byte1;
        [System.Runtime.InteropServices.FieldOffset(2)]
        public byte Byte2;
        [System.Runtime.InteropServices.FieldOffset(3)]
        public byte Byte3;
        [System.Runtime.InteropServices.FieldOffset(4)]
        public byte Byte4;
        [System.Runtime.InteropServices.FieldOffset(5)]
        public byte Byte5;
        [System.Runtime.InteropServices.FieldOffset(6)]
        public byte Byte6;
        [System.Runtime.InteropServices.FieldOffset(7)]
        public byte Byte7;

        /// <summary>
        /// Signed views share the offsets of the unsigned ones and read the same bits as two's
        /// complement, so Byte0 = 0xFF gives SignedByte0 = -1.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public SByte SignedByte0;
        [System.Runtime.InteropServices.FieldOffset(1)]
        public SByte SignedByte1;
        [System.Runtime.InteropServices.FieldOffset(2)]
        public SByte SignedByte2;
        [System.Runtime.InteropServices.FieldOffset(3)]
        public SByte SignedByte3;
        [System.Runtime.InteropServices.FieldOffset(4)]
        public SByte SignedByte4;
        [System.Runtime.InteropServices.FieldOffset(5)]
        public SByte SignedByte5;
        [System.Runtime.InteropServices.FieldOffset(6)]
        public SByte SignedByte6;
        [System.Runtime.InteropServices.FieldOffset(7)]
        public SByte SignedByte7;

        /// <summary>
        /// Each word field covers two consecutive Byte fields, so Word1 spans Byte2 and Byte3.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public UInt16 Word0;
        [System.Runtime.InteropServices.FieldOffset(2)]
        public UInt16 Word1;
        [System.Runtime.InteropServices.FieldOffset(4)]
        public UInt16 Word2;
        [System.Runtime.InteropServices.FieldOffset(6)]
        public UInt16 Word3;

        [System.Runtime.InteropServices.FieldOffset(0)]
        public Int16 SignedWord0;
        [System.Runtime.InteropServices.FieldOffset(2)]
        public Int16 SignedWord1;
        [System.Runtime.InteropServices.FieldOffset(4)]
        public Int16 SignedWord2;
        [System.Runtime.InteropServices.FieldOffset(6)]
        public Int16 SignedWord3;

        [System.Runtime.InteropServices.FieldOffset(0)]
        public uint DWord0;
        [System.Runtime.InteropServices.FieldOffset(4)]
        public uint DWord1;

        [System.Runtime.InteropServices.FieldOffset(0)]
        public int SignedDWord0;
        [System.Runtime.InteropServices.FieldOffset(4)]
        public int SignedDWord1;

        /// <summary>
        /// Float0 covers Byte0..Byte3 and Float1 covers Byte4..Byte7, so four loaded bytes can be
        /// read as a single-precision value.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public float Float0;
        [System.Runtime.InteropServices.FieldOffset(4)]
        public float Float1;

        [System.Runtime.InteropServices.FieldOffset(0)]
        public UInt64 QWord0;
        [System.Runtime.InteropServices.FieldOffset(0)]
        public Int64 SignedQWord0;

        /// <summary>
        /// Double0, QWord0 and SignedQWord0 all cover the whole block.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)]
        public double Double0;

        // прямой порядок следования байтов
        public void LoadByte_FromReg2(byte[] data, int offset, BytesOrder bo)
        {
            // Picks which byte of a two-byte register holds the value: offset 1 for BE2_21, offset
            // 0 for any other order. Only Byte0 is changed.
            uint pos = 0;
            if (bo == BytesOrder.BE2_21)
                pos = 1;
            Byte0 = data[offset + pos];
        }

        public void LoadByte_FromReg4(byte[] data, int offset, BytesOrder bo)
        {
            uint pos = 0;
            // Order values not listed in this switch keep pos at 0, so the first byte of the
            // register is taken.
            switch (bo)
            {
                case BytesOrder.LE4_1234:
                    pos = 0;
                    break;
                case BytesOrder.LE4_2143:
                    pos = 1;
                    break;

                case BytesOrder.BE4_3412:
                    pos = 2;
                    break;
                case BytesOrder.BE4_4321:
                    pos = 3;
                    break;
            }
            Byte0 = data[offset + pos];
        }

        public void LoadByte_FromReg8(byte[] data, int offset, BytesOrder bo)
        {
            uint pos = 0;
            // Selects the register byte for the four listed orders, and any other order falls back
            // to offset 0.
            switch (bo)
            {
                case BytesOrder.LE8_12345678:
                    pos = 0;
                    break;
                case BytesOrder.LE8_21436587:
                    pos = 1;
                    break;

                case BytesOrder.BE8_87654321:
                    pos = 7;
                    break;
                case BytesOrder.BE8_78563412:
                    pos = 6;
                    break;
            }
            Byte0 = data[offset + pos];
        }



        /// <summary>
        /// Each hex nibble of bytesPos, lowest first, is the buffer offset for the next Byte field.
        /// For example, 0x10 copies data[offset] to Byte0 and data[offset+1] to Byte1, while 0x01
        /// swaps them. A nibble can reach 15, so the buffer may need that much room past offset.
        /// </summary>
        public void LoadBytes_2(byte[] data, int offset, uint bytesPos)
        {
            Byte0 = data[offset + (bytesPos & 0x0F)];
            Byte1 = data[offset + ((bytesPos >> 4) & 0x0F)];
        }

        public void LoadBytes_2(byte[] data, int offset, BytesOrder bo)
        {
            // The enum's numeric value is used directly as the same nibble table, so the byte
            // order a BytesOrder member produces depends on its value.
            uint bytesPos = (uint)bo;
            bytesPos = bytesPos & 0xFF;
            Byte0 = data[offset + (bytesPos & 0x0F)];
            Byte1 = data[offset + ((bytesPos >> 4) & 0x0F)];
        }




        /// <summary>
        /// Uses the same table as LoadBytes_2 in reverse: Byte0 goes to data[offset + low nibble]
        /// and Byte1 to the next nibble's offset. Loading and then writing with one table puts the
        /// bytes back where they came from.
        /// </summary>
        public void WriteBytes_2(byte[] data, int offset, uint bytesPos)
        {
            data[offset + (bytesPos & 0x0F)] = Byte0;
            data[offset + ((bytesPos >> 4) & 0x0F)] = Byte1;
        }

        public void WriteBytes_2(byte[] data, int offset, BytesOrder bo)
        {
            uint bytesPos = (uint)bo;
            data[offset + (bytesPos & 0x0F)] = Byte0;
            data[offset + ((bytesPos >> 4) & 0x0F)] = Byte1;
        }



        /// <summary>
        /// Four nibbles fill Byte0..Byte3. With a value of 0x0123, Byte0 = data[offset+3], Byte1 =
        /// data[offset+2], Byte2 = data[offset+1] and Byte3 = data[offset]. That reverses a
        /// big-endian value so DWord0 or Float0 reads it correctly on a little-endian host.
        /// </summary>
        public void LoadBytes_4(byte[] data, int offset, BytesOrder bo)
        {
            uint bytesPos = (uint)bo;
            Byte0 = data[offset + (bytesPos & 0x0F)];
            Byte1 = data[offset + ((bytesPos >> 4) & 0x0F)];
            Byte2 = data[offset + ((bytesPos >> 8) & 0x0F)];
            Byte3 = data[offset + ((bytesPos >> 12) & 0x0F)];
        }
        public void LoadBytes_4(byte[] data, int offset, uint bytesPos)
        {
            Byte0 = data[offset + (bytesPos & 0x0F)];
            Byte1 = data[offset + ((bytesPos >> 4) & 0x0F)];
            Byte2 = data[offset + ((bytesPos >> 8) & 0x0F)];
            Byte3 = data[offset + ((bytesPos >> 12) & 0x0F)];
        }




        /// <summary>
        /// Scatters Byte0..Byte3 to the offsets named by the four low nibbles of the enum's value;
        /// higher nibbles are not read.
        /// </summary>
        public void WriteBytes_4(byte[] data, int offset, BytesOrder bo)
        {
            uint bytesPos = (uint)bo;
            data[offset + (bytesPos & 0x0F)] = Byte0;
            data[offset + ((bytesPos >> 4) & 0x0F)] = Byte1;
            data[offset + ((bytesPos >> 8) & 0x0F)] = Byte2;
            data[offset + ((bytesPos >> 12) & 0x0F)] = Byte3;
        }

        public void WriteBytes_4(byte[] data, int offset, uint bytesPos)
        {
            data[offset + (bytesPos & 0x0F)] = Byte0;
            data[offset + ((bytesPos >> 4) & 0x0F)] = Byte1;
            data[offset + ((bytesPos >> 8) & 0x0F)] = Byte2;
            data[offset + ((bytesPos >> 12) & 0x0F)] = Byte3;
        }

        /// <summary>
        /// Copies eight bytes in buffer order with no reordering.
        /// </summary>
        public void LoadBytes_8(byte[] data, int offset)
        {
            Byte0 = data[offset + 0];
            Byte1 = data[offset + 1];
            Byte2 = data[offset + 2];
            Byte3 = data[offset + 3];

            Byte4 = data[offset + 4];
            Byte5 = data[offset + 5];
            Byte6 = data[offset + 6];
            Byte7 = data[offset + 7];
        }

        /// <summary>
        /// All eight nibbles are used, one per Byte field. A value such as 0x01234567 puts
        /// data[offset+7] in Byte0 and data[offset] in Byte7, fully reversing the block before
        /// Double0 or QWord0 is read.
        /// </summary>
        public void LoadBytes_8(byte[] data, int offset, BytesOrder bo)
        {
            uint bytesPos = (uint)bo;
            Byte0 = data[offset + (bytesPos & 0x0F)];
            Byte1 = data[offset + ((bytesPos >> 4) & 0x0F)];
            Byte2 = data[offset + ((bytesPos >> 8) & 0x0F)];
            Byte3 = data[offset + ((bytesPos >> 12) & 0x0F)];

            Byte4 = data[offset + ((bytesPos >> 16) & 0x0F)];
            Byte5 = data[offset + ((bytesPos >> 20) & 0x0F)];
            Byte6 = data[offset + ((bytesPos >> 24) & 0x0F)];
            Byte7 = data[offset + ((bytesPos >> 28) & 0x0F)];
        }

        public void LoadBytes_8(byte[] data, int offset, uint bytesPos)
        {
            Byte0 = data[offset + (bytesPos & 0x0F)];
            Byte1 = data[offset + ((bytesPos >> 4) & 0x0F)];
            Byte2 = data[offset + ((bytesPos >> 8) & 0x0F)];
            Byte3 = data[offset + ((bytesPos >> 12) & 0x0F)];

            Byte4 = data[offset + ((bytesPos >> 16) & 0x0F)];
            Byte5 = data[offset + ((bytesPos >> 20) & 0x0F)];
            Byte6 = data[offset + ((bytesPos >> 24) & 0x0F)];
            Byte7 = data[offset + ((bytesPos >> 28) & 0x0F)];
        }



        /// <summary>
        /// Places each Byte field at the offset given by its nibble. If two nibbles are equal, the
        /// later field's byte is the one left in the buffer.
        /// </summary>
        public void WriteBytes_8(byte[] data, int offset, BytesOrder bo)
        {
            uint bytesPos = (uint)bo;
            data[offset + (bytesPos & 0x0F)] = Byte0;
            data[offset + ((bytesPos >> 4) & 0x0F)] = Byte1;
            data[offset + ((bytesPos >> 8) & 0x0F)] = Byte2;
            data[offset + ((bytesPos >> 12) & 0x0F)] = Byte3;

            data[offset + ((bytesPos >> 16) & 0x0F)] = Byte4;
            data[offset + ((bytesPos >> 20) & 0x0F)] = Byte5;
            data[offset + ((bytesPos >> 24) & 0x0F)] = Byte6;
            data[offset + ((bytesPos >> 28) & 0x0F)] = Byte7;
        }

        public void WriteBytes_8(byte[] data, int offset, uint bytesPos)
        {
            data[offset + (bytesPos & 0x0F)] = Byte0;
            data[offset + ((bytesPos >> 4) & 0x0F)] = Byte1;
            data[offset + ((bytesPos >> 8) & 0x0F)] = Byte2;
            data[offset + ((bytesPos >> 12) & 0x0F)] = Byte3;

            data[offset + ((bytesPos >> 16) & 0x0F)] = Byte4;
            data[offset + ((bytesPos >> 20) & 0x0F)] = Byte5;
            data[offset + ((bytesPos >> 24) & 0x0F)] = Byte6;
            data[offset + ((bytesPos >> 28) & 0x0F)] = Byte7;
        }
        /// <summary>
        /// Copies dataSize bytes in buffer order into Byte0 upward. Fields above dataSize keep
        /// their previous contents, and a size outside 1..8 changes nothing.
        /// </summary>
        public void LoadBytes(byte[] buf, int offset, int dataSize)
        {
            switch (dataSize)
            {
                case 1:
                    Byte0 = buf[offset];
                    break;
                case 2:
                    // offset is a by-value parameter, so these post-increments walk the buffer
                    // without affecting the caller.
                    Byte0 = buf[offset++];
                    Byte1 = buf[offset];
                    break;
                case 3:
                    Byte0 = buf[offset++];
                    Byte1 = buf[offset++];
                    Byte2 = buf[offset];
                    break;
                case 4:
                    Byte0 = buf[offset++];
                    Byte1 = buf[offset++];
                    Byte2 = buf[offset++];
                    Byte3 = buf[offset];
                    break;
                case 5:
                    Byte0 = buf[offset++];
                    Byte1 = buf[offset++];
                    Byte2 = buf[offset++];
                    Byte3 = buf[offset++];
                    Byte4 = buf[offset];
                    break;
                case 6:
                    Byte0 = buf[offset++];
                    Byte1 = buf[offset++];
                    Byte2 = buf[offset++];
                    Byte3 = buf[offset++];
                    Byte4 = buf[offset++];
                    Byte5 = buf[offset];
                    break;
                case 7:
                    Byte0 = buf[offset++];
                    Byte1 = buf[offset++];
                    Byte2 = buf[offset++];
                    Byte3 = buf[offset++];
                    Byte4 = buf[offset++];
                    Byte5 = buf[offset++];
                    Byte6 = buf[offset];
                    break;
                case 8:
                    Byte0 = buf[offset++];
                    Byte1 = buf[offset++];
                    Byte2 = buf[offset++];
                    Byte3 = buf[offset++];
                    Byte4 = buf[offset++];
                    Byte5 = buf[offset++];
                    Byte6 = buf[offset++];
                    Byte7 = buf[offset];
                    break;
            }


        }


    }





    //------------------------------------------  Данные в формате BCD
    static class BCDConverter
    {

        // преобразовать из формата BCD в двоичный
        public static byte BCDToByte(byte binaryDecimalValue)
        {
            // The high nibble is tens and the low nibble units: 0x42 gives 4*10+2 = 42. Nibbles
            // above 9 are not rejected, so 0x1F gives 1*10+15 = 25.
            return (byte)((binaryDecimalValue >> 4) * 10 + (binaryDecimalValue & 0x0F));

        }

        // преобразовать из формата BCD в двоичный
        public static ushort BCDToUInt16(ushort binaryDecimalValue)
        {
            // Units come from the low nibble, and the loop adds nibbles 1..3 times 10, 100 and
            // 1000, so 0x1234 becomes 1234.
            uint ret = (uint)(binaryDecimalValue & 0x0F);
            uint mul = 10;

            for (int i = 1; i < 4; i++)
            {
                // The multiplication binds before the shift and the mask after it, i.e. (value >>
                // (4*i)) & 0x0F.
                ret += (uint)((uint)(binaryDecimalValue >> 4 * i & 0x0F) * mul);
                mul *= 10;
            }
            return (ushort)ret;
        }

        // преобразовать из формата BCD в двоичный
        public static uint BCDToUInt32(uint binaryDecimalValue)
        {
            uint ret = (uint)(binaryDecimalValue & 0x0F);
            uint mul = 10;

            // Same scheme over eight nibbles, up to the 10^7 place: 0x12345678 becomes 12345678,
            // which fits the uint result.
            for (int i = 1; i < 8; i++)
            {
                ret += ((uint)(binaryDecimalValue >> 4 * i & 0x0F) * mul);
                mul *= 10;
            }
            return ret;
        }

        public static void BCDToByteArray(byte[] binaryDecimalValues)
        {
            for (int i = 0; i < binaryDecimalValues.Length; i++)
            {
                // Converts each element in place with the BCDToByte rule, overwriting the caller's
                // array.
                binaryDecimalValues[i] = (byte)((binaryDecimalValues[i] >> 4) * 10 + (binaryDecimalValues[i] & 0x0F));
            }
        }


        // преобразовать из двоичного формата в двоичный код десятичных цифр
        public static byte ByteToBCD8(byte binaryValue)
        {
            // проверить максимальное значение
            if (binaryValue >= 100)
            {
                // Inputs of 100 or more cannot fit two decimal digits and saturate to 0x99.
                return 0x99;
            }
            // Tens go to the high nibble and units to the low one, so 57 becomes 0x57.
            return (byte)((uint)((binaryValue / 10) << 4) | (binaryValue % 10));

        }
        // преобразовать из двоичного формата в двоичный код десятичных цифр
        // длина числа в два байта
        public static ushort UInt16ToBCD16(ushort binaryValue)
        {
            // Clamps to 9999, the largest value that four BCD digits can hold.
            ushort maxBCD = binaryValue < 9999 ? binaryValue : (ushort)9999;
            uint ret = 0;
            int shift = 0;
            // Peels off decimal digits least significant first, placing each one in the next
            // nibble up. For 1234 the digits 4, 3, 2, 1 land at shifts 0, 4, 8, 12, giving 0x1234.
            // An input of zero skips the loop and returns 0.
            while (maxBCD > 0)
            {
                uint A = (uint)(maxBCD % 10);
                maxBCD /= 10;
                ret = ret | (A << shift);
                shift += 4;
            }


            return (ushort)ret;
        }

        // преобразовать из двоичного формата в двоичный код десятичных цифр
        // длина числа в четыре байта
        public static uint UInt32ToBCD32(uint binaryValue)
        {
            uint ret = 0;
            // Clamped to eight digits so the packed result fits in 32 bits.
            uint maxBCD = (uint)(binaryValue < 99999999 ? binaryValue : 99999999);
            int shift = 0;
            while (maxBCD > 0)
            {
                uint A = maxBCD % 10;
                maxBCD /= 10;
                ret = ret | (A << shift);
                shift += 4;
            }
            return ret;
        }

        /// <summary>
        /// No clamp is needed here: the largest uint, 4294967295, has ten digits, which take 40
        /// bits and pack to 0x4294967295.
        /// </summary>
        public static UInt64 UInt32ToBCD64(uint binaryValue)
        {
            UInt64 ret = 0;
            UInt64 numberBCD = binaryValue;

            int shift = 0;
            while (numberBCD > 0)
            {
                UInt64 A = numberBCD % 10;
                numberBCD /= 10;
                ret = ret | (A << shift);
                shift += 4;
            }
            return ret;
        }

      
    }


    //------------------------------------------  Преобразование для IP адреса
    static class IPaddrConverter
    {

        /// <summary>
        /// Returns four bytes parsed from decimal octets separated by dots or commas, or null when
        /// the text is not exactly that.
        /// </summary>
        static public byte[] GetBytedIPfromString(string IPaddr)
        {

            List<byte> Unit = new List<byte>();
            try
            {
                // Empty entries are dropped, so 10..0.0.1 still yields four parts. A null string
                // throws here and ends up in the catch, which gives null.
                string[] octetsIP = IPaddr.Split(new string[] { ",", "." }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string s in octetsIP)
                {
                    // Convert.ToByte parses decimal text and throws on non-numeric parts or values
                    // above 255, which turns the whole result into null.
                    Unit.Add(Convert.ToByte(s));
                }
            }
            catch
            {
                Unit = null;
            }

            if (Unit != null && Unit.Count == 4)
            {
                return Unit.ToArray();
            }
            else
            {
                return null;
            } 
        }

        static public byte[] StringToByteArray(string valueToConvert)
        {
            byte[] byteArray = null;
            try
            {

                // Null or empty input returns null, not an empty array.
                if (!string.IsNullOrEmpty(valueToConvert))
                {
                    byteArray = new byte[valueToConvert.Length];

                    for (int i = 0; i < valueToConvert.Length; i++)
                    {
                        // Under C#'s default unchecked arithmetic, each UTF-16 code unit keeps
                        // only its low eight bits. ASCII text therefore maps one to one, while
                        // other characters lose their high byte.
                        byteArray[i] = (byte)valueToConvert[i];
                    }
                }
            }
            catch
            {
                byteArray = null;
            }
            return byteArray;
        }
    }


}
