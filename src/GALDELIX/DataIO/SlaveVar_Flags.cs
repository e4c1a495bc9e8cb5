/*
 * Holds a device variable whose value is a set of up to 64 bit flags, each bit optionally named by
 * a string at the same index in the flag-name array. Values move between a device buffer and
 * VariableValue through LoadDataFromBuffer and TryLoadValueAndWriteToBuf, at the width set by
 * ValueType and with byte orders kept in m_InitOptions. Text input is parsed as decimal or
 * 0x-prefixed hex, and CheckMinMaxDiap rejects values with bits that have no name. ExportAsRAW and
 * LoadFromRAW save and restore the value together with all flag names. When exactly one flag is
 * named, the variable is shown and edited as a single on/off switch instead of a hex word.
 */
using System;
using System.Text;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Переменная - набор флагов (битовых полей)

    /// </summary>
    [IsSlaveVariableType(VarTypeGroupsEnum.Flags, "Флаги")]
    internal class SlaveVar_Flags : ASlaveVariable
    {
        /// <summary>
        /// Each member's number is its width in bits; constructors pass its low byte to the base in
        /// the same position the copy constructor fills from QuantityOfBits.
        /// </summary>
        public enum ValueTypes : uint
        {
            F_UInt8  = 0x00000008,
            F_UInt16 = 0x00000010,
            F_UInt32 = 0x00000020,
            F_UInt64 = 0x00000040
        }

        /// <summary>
        /// Reads or writes the byte-order slot in m_InitOptions that matches DataSize. Reading
        /// falls back to the 2-byte slot for any size other than 4 or 8, while writing with any
        /// other size changes nothing.
        /// </summary>
        public BytesOrder BytesOrder
        {
            get
            {
                BytesOrder bo = m_InitOptions.BytesOrder_2Bytes;
                switch (DataSize)
                {
                    case 0x04: { bo = m_InitOptions.BytesOrder_4Bytes; break; }
                    case 0x08: { bo = m_InitOptions.BytesOrder_8Bytes; break; }
                }
                return bo;
            }
            set
            {
                switch (DataSize)
                {
                    case 0x02: { m_InitOptions.BytesOrder_2Bytes = value; break; }
                    case 0x04: { m_InitOptions.BytesOrder_4Bytes = value; break; }
                    case 0x08: { m_InitOptions.BytesOrder_8Bytes = value; break; }
                }
            }
        }

        /// <summary>
        /// Width of the value on the device; it selects which write and load helper the buffer
        /// methods call.
        /// </summary>
        public ValueTypes ValueType = ValueTypes.F_UInt8;
        /// <summary>
        /// Last value read by LoadDataFromBuffer; narrower types use only its low bits.
        /// </summary>
        public ulong VariableValue = 0x00000000;

        protected string[] m_FlagValuesArray = null;
        /// <summary>
        /// Index of the only named flag when exactly one name is non-empty, otherwise -1; it
        /// switches formatting and the editing form to single-flag mode.
        /// </summary>
        protected int m_SingleFlagIdx = -1;
        public string[] FlagValuesArray
        {
            get { return m_FlagValuesArray; }
            // Every assignment recounts the non-empty names so m_SingleFlagIdx stays in step. For
            // example, names only at index 3 give 3, while names at 0 and 5, or no names at all,
            // give -1.
            set
            { 
                m_FlagValuesArray = value;
                m_SingleFlagIdx = -1;
                if (null != m_FlagValuesArray)
                {
                    int cntOfUsedFlags = 0;
                    int usedFlagIdx = -1;
                    for (int i = 0; i < m_FlagValuesArray.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(m_FlagValuesArray[i]))
                        {
                            cntOfUsedFlags++;
                            usedFlagIdx = i;
                        }
                    }
                    if (1 == cntOfUsedFlags)
                    {
                        m_SingleFlagIdx = usedFlagIdx;
                    }
                }
            }
        }
        public string ZeroFlagTxt = null;

        /// <summary>
        /// Sets BytesOrder only after the base constructor, because the setter picks its slot from
        /// DataSize.
        /// </summary>
        public SlaveVar_Flags(uint _PackedByteAddress, ValueTypes valueType, BytesOrder bytesOrder, string _Name, string[] flagValuesArray) :
            base(SegmentCellType.Byte, _PackedByteAddress, (uint)valueType & 0xff, _Name, null, null)
        {
            ValueType = valueType;
            BytesOrder = bytesOrder;
            FlagValuesArray = flagValuesArray;
        }

        /// <summary>
        /// Takes names as a list and places them from firstFlagIndex upward in a 64-slot array, so
        /// strFlags[0] becomes the name of bit firstFlagIndex. The single-flag count that follows
        /// repeats the FlagValuesArray setter's logic.
        /// </summary>
        public SlaveVar_Flags(uint _PackedByteAddress, ValueTypes valueType, BytesOrder bytesOrder, string _Name, int firstFlagIndex, params string[] strFlags) :
            base(SegmentCellType.Byte, _PackedByteAddress, (uint)valueType & 0xff, _Name, null, null)
        {
            ValueType = valueType;
            BytesOrder = bytesOrder;
            m_FlagValuesArray = new string [64];
            for (int i = 0; i < strFlags.Length && i < m_FlagValuesArray.Length; i++)
            {
                m_FlagValuesArray[i + firstFlagIndex] = strFlags[i];
            }
            m_SingleFlagIdx = -1;
            if (null != m_FlagValuesArray)
            {
                int cntOfUsedFlags = 0;
                int usedFlagIdx = -1;
                for (int i = 0; i < m_FlagValuesArray.Length; i++)
                {
                    if (!string.IsNullOrEmpty(m_FlagValuesArray[i]))
                    {
                        cntOfUsedFlags++;
                        usedFlagIdx = i;
                    }
                }
                if (1 == cntOfUsedFlags)
                {
                    m_SingleFlagIdx = usedFlagIdx;
                }
            }
        }


        /// <summary>
        /// Builds an independent copy: the strings are copied, the auto-update options get a new
        /// instance, and the flag-name array is a new array of the same length. The cached
        /// single-flag index is taken over as is rather than recounted.
        /// </summary>
        public SlaveVar_Flags(SlaveVar_Flags src) :
            base(src.m_InitOptions, src.LinearBeginAddress, src.QuantityOfBits, 
                    string.IsNullOrEmpty(src.Name) ? null : string.Copy(src.Name), 
                    string.IsNullOrEmpty(src.MeasUnitStr) ? null : string.Copy(src.MeasUnitStr), 
                    string.IsNullOrEmpty(src.FormatStr) ? null : string.Copy(src.FormatStr))
        {
            ValueType = src.ValueType;
            BytesOrder = src.BytesOrder;
            AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(src.AutoUpdateOptions);
            SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
            m_FlagValuesArray = new string[src.m_FlagValuesArray.Length];
            for (int f = 0; f < src.m_FlagValuesArray.Length; f++)
            {
                m_FlagValuesArray[f] = src.m_FlagValuesArray[f];
            }
            m_SingleFlagIdx = src.m_SingleFlagIdx;
        }

        /// <summary>
        /// Конструктор переменной слэйва

        /// </summary>
        /// <param name="_PackedByteAddress">Адрес начала данного в слэйве</param>
        /// <param name="valueType">Тип значения</param>
        /// <param name="initOptions">Параметры инициализации</param>
        /// <param name="_Name">Название для показа пользователю</param>
        /// <param name="flagValuesArray">Названия флагов</param>
        public SlaveVar_Flags(uint _PackedByteAddress, ValueTypes valueType, SlaveVariableInitOptions initOptions, string _Name, string[] flagValuesArray):
                    base(initOptions, _PackedByteAddress, (uint)valueType & 0xff, _Name, null, null)
        {
            ValueType = valueType;
            FlagValuesArray = flagValuesArray;
        }

        /// <summary>
        /// Same placement of names from firstFlagIndex as the other list constructor, with the byte
        /// order taken from initOptions.
        /// </summary>
        public SlaveVar_Flags(uint _PackedByteAddress, ValueTypes valueType, SlaveVariableInitOptions initOptions, string _Name, int firstFlagIndex, params string[] strFlags) :
                    base(initOptions, _PackedByteAddress, (uint)valueType & 0xff, _Name, null, null)
        {
            ValueType = valueType;
            m_FlagValuesArray = new string[64];
            for (int i = 0; i < strFlags.Length; i++)
            {
                m_FlagValuesArray[i + firstFlagIndex] = strFlags[i];
            }
            m_SingleFlagIdx = -1;
            if (null != m_FlagValuesArray)
            {
                int cntOfUsedFlags = 0;
                int usedFlagIdx = -1;
                for (int i = 0; i < m_FlagValuesArray.Length; i++)
                {
                    if (!string.IsNullOrEmpty(m_FlagValuesArray[i]))
                    {
                        cntOfUsedFlags++;
                        usedFlagIdx = i;
                    }
                }
                if (1 == cntOfUsedFlags)
                {
                    m_SingleFlagIdx = usedFlagIdx;
                }
            }
        }

        override public ASlaveVariable GetVariableCopy()
        {
            return new SlaveVar_Flags(this);
        }

        override public object GetValueObj()
        {
            return VariableValue;
        }

        /// <summary>
        /// Yields null until a value has been loaded from the device, so callers can tell "not read
        /// yet" from a real value.
        /// </summary>
        override public string GetFormattedValue()
        {
            string strVal = null;
            if (IsLoaded)
            {
                strVal = GetFormattedValue((object)VariableValue);
            }
            return strVal;
        }

        /// <summary>
        /// Only a boxed ulong is formatted; any other object gives null. In single-flag mode the
        /// text is the on or off word for that one bit. Otherwise it is a 0x-prefixed hex string
        /// whose digit count is DataSize divided by 4.
        /// </summary>
        override public string GetFormattedValue(object valueObj)
        {
            string res = null;
            if (valueObj is ulong)
            {
                ulong val = (ulong)valueObj;
                if (m_SingleFlagIdx < 0)
                {
                    res = string.Format("0x{0:X" + (DataSize / 4) + "}", val);
                }
                else
                {
                    res = ((val & (1UL << m_SingleFlagIdx)) != 0x0000000000000000) ? "ВКЛ" : "ОТКЛ";
                }
            }
            return res;
        }

        /// <summary>
        /// With a null buf the parsed value is only handed back through the out parameter, which is
        /// how CheckMinMaxDiap validates text without writing anything.
        /// </summary>
        override public bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
        {
            valueObj_IfBufIsNull = null;
            bool isLoaded = false;
            System.Globalization.NumberStyles numStyle = System.Globalization.NumberStyles.Integer;
            // The prefix is stripped only when at least one character follows it, so "0x1F" is
            // parsed as hex 0x1F = 31, while a bare "0x" keeps its prefix and fails the decimal
            // parse.
            if (fValue.Length > 2)
            {
                if ('0' == fValue[0])
                {
                    if ('x' == fValue[1] || 'X' == fValue[1])
                    {
                        numStyle = System.Globalization.NumberStyles.HexNumber;
                        fValue = fValue.Substring(2);
                    }
                }
            }
            ulong valUl;
            // The length test covers an empty string, which is never parsed.
            if ((fValue.Length > 0) && ulong.TryParse(fValue, numStyle, null, out valUl))
            {
                if (null != buf)
                {
                    isLoaded = TryLoadValueAndWriteToBuf(valUl, buf, dataOffset);
                }
                else
                {
                    isLoaded = true;
                    valueObj_IfBufIsNull = valUl;
                }
            }
            return isLoaded;
        }

        /// <summary>
        /// Plain casts of the raw value. In the default unchecked context GetAsInt32 keeps only the
        /// low 32 bits, so 0x100000001 gives 1.
        /// </summary>
        public long GetAsInt64 { get { return (long)VariableValue; } }
        public int GetAsInt32 { get { return (int)VariableValue; } }

        /// <summary>
        /// Accepts another flags variable, whose value is taken directly, or any object whose
        /// ToString text parses as a decimal ulong. The value is written to buf at the width of
        /// ValueType with the matching byte order from m_InitOptions, but VariableValue is left
        /// unchanged. Nothing is written when parsing fails or when DataSize bytes from dataOffset
        /// would run past the end of buf.
        /// </summary>
        override public bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
        {
            bool _IsLoaded = false;
            ulong valULong = (ulong)0x0000000000000000;
            bool valParsed = false;
            if (_Value is SlaveVar_Flags)
            {
                valULong = ((SlaveVar_Flags)_Value).VariableValue;
                valParsed = true;
            }
            else
            {
                valParsed = (null != _Value) && ulong.TryParse(_Value.ToString(), out valULong);
            }
            if (valParsed)
            {
                if ((dataOffset + DataSize) <= buf.Length)
                {
                    Convert8BytesBlock goodByte = new Convert8BytesBlock();
                    goodByte.QWord0 = valULong;
                    // Bits above the chosen width are not checked; each helper writes only its own
                    // number of bytes.
                    switch (ValueType)
                    {
                        case ValueTypes.F_UInt8: 
                        { 
                            buf[dataOffset] = goodByte.Byte0; 
                            break; 
                        }
                        case ValueTypes.F_UInt16: 
                        { 
                            goodByte.WriteBytes_2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
                            break; 
                        }
                        case ValueTypes.F_UInt32: 
                        { 
                            goodByte.WriteBytes_4(buf, dataOffset, m_InitOptions.BytesOrder_4Bytes);
                            break; 
                        }
                        case ValueTypes.F_UInt64: 
                        { 
                            goodByte.WriteBytes_8(buf, dataOffset, m_InitOptions.BytesOrder_8Bytes);
                            break; 
                        }
                    }
                    _IsLoaded = true;
                }
            }
            return _IsLoaded;
        }

        /// <summary>
        /// Загружает в переменную raw данные из буфера. 
        /// Загрузка только в том случае, если размер блока соответствует ожидаемому размеру данных.
        /// Обычно вызывается после загрузки блока данных из слэйва
        /// </summary>
        /// <param name="buf">из этого буфера следует загрузить данные</param>
        /// <param name="dataOffset">смещение начала данных о переменных в буфере</param>
        /// <param name="dataBlockSize">размер блока данных в буфере (который был получент из слэйва)</param>
        /// <returns>
        ///         0 - не удалось загрузить значение
        ///         1 - значение загружено успешно.
        /// </returns>
        override public int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
        {
            if ((dataOffset + DataSize) <= buf.Length)
            {
                Convert8BytesBlock goodByte = new Convert8BytesBlock();
                switch (ValueType)
                {
                    case ValueTypes.F_UInt8: 
                    { 
                        goodByte.Byte0 = buf[dataOffset]; 
                        break; 
                    }
                    case ValueTypes.F_UInt16: 
                    { 
                        goodByte.LoadBytes_2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
                        break; 
                    }
                    case ValueTypes.F_UInt32: 
                    { 
                        goodByte.LoadBytes_4(buf, dataOffset, m_InitOptions.BytesOrder_4Bytes);
                        break; 
                    }
                    case ValueTypes.F_UInt64: 
                    { 
                        goodByte.LoadBytes_8(buf, dataOffset, m_InitOptions.BytesOrder_8Bytes);
                        break; 
                    }
                }
                VariableValue = goodByte.QWord0;

                m_IsLoaded = true;
            }
            // When the bounds check fails, the result reflects any earlier successful load, since
            // m_IsLoaded is not cleared.
            return m_IsLoaded ? 1 : 0;
        }

        /// <summary>
        /// Parses the text, then builds a mask with one bit for each named flag and accepts the
        /// value only if no bits fall outside it. For example, names at indexes 0 and 2 give mask
        /// 0x5: 0x4 passes, while 0x2 fails. Text that does not parse gives false.
        /// </summary>
        override public bool CheckMinMaxDiap(string fValue)
        {
            object valueObj_IfBufIsNull;
            bool res = TryLoadFormattedValueAndWriteToBuf(fValue, null, 0, out valueObj_IfBufIsNull);
            if (res && valueObj_IfBufIsNull is ulong)
            {
                ulong vValue = (ulong)valueObj_IfBufIsNull;
                ulong allFlags = 0;
                for (int i = 0; i < m_FlagValuesArray.Length; i++)
                {
                    if (!string.IsNullOrEmpty(m_FlagValuesArray[i]))
                    {
                        allFlags |= (1UL << i);
                    }
                }
                res = (0 == (vValue & (~allFlags)));
            }
            return res;
        }

        override public string DataTypeStr
        {
            get { return ValueType.ToString(); }
        }

        /// <summary>
        /// Produces the saved form only when a value has been loaded: 8 bytes of value in
        /// little-endian order, then for every slot of the name array a 2-byte little-endian byte
        /// count followed by that many UTF-16LE bytes. Empty names take just their two zero count
        /// bytes, so 64 empty slots make 8 + 128 = 136 bytes. The data always goes into a new
        /// outData_If_BufTooSmall array and the result is its length; 0 means not loaded, or longer
        /// than 0xFFFF bytes.
        /// </summary>
        override public int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
        {
            int res = 0;
            outData_If_BufTooSmall = null;
            if (IsLoaded)
            {
                int arrLen = 8;  // + 8 байт - значение переменной, дальше - 64 строки с названиями флагов

                for (int f = 0; f < m_FlagValuesArray.Length; f++)
                {
                    arrLen += 2;
                    if (!string.IsNullOrEmpty(m_FlagValuesArray[f]))
                    {
                        arrLen += System.Text.UnicodeEncoding.Unicode.GetByteCount(m_FlagValuesArray[f]);
                    }
                }
                if (arrLen <= 0xffff)
                {
                    outData_If_BufTooSmall = new byte[arrLen];
                    Convert8BytesBlock goodByte = new Convert8BytesBlock();
                    int wrOffset = 0;
                    goodByte.QWord0 = VariableValue;
                    goodByte.WriteBytes_8(outData_If_BufTooSmall, wrOffset, BytesOrder.LE8_12345678); wrOffset += 8;
                    for (int f = 0; f < m_FlagValuesArray.Length; f++)
                    {
                        int strBytCount = 0;
                        if (!string.IsNullOrEmpty(m_FlagValuesArray[f]))
                        {
                            // Each string is encoded two bytes ahead of its count, which is filled
                            // in once the encoder has returned the byte count.
                            strBytCount = System.Text.UnicodeEncoding.Unicode.GetBytes(m_FlagValuesArray[f], 0, m_FlagValuesArray[f].Length, outData_If_BufTooSmall, wrOffset + 2);
                        }
                        outData_If_BufTooSmall[wrOffset++] = (byte)(strBytCount & 0xff);
                        outData_If_BufTooSmall[wrOffset++] = (byte)(strBytCount >> 8);
                        wrOffset += strBytCount;
                    }
                    res = wrOffset;
                }
            }
            return res;
        }

        /// <summary>
        /// Reverses ExportAsRAW: it returns the saved value as a boxed ulong without storing it in
        /// VariableValue, and refills the existing name array in order, one slot per count. Data of
        /// 10 bytes or fewer is ignored and gives null.
        /// </summary>
        override public object LoadFromRAW(byte[] buf, int offset, int dataSize)
        {
            object objVal = null;
            if (dataSize > 10)
            {
                Convert8BytesBlock goodByte = new Convert8BytesBlock();
                int endOffset = offset + dataSize;
                goodByte.LoadBytes_8(buf, offset, BytesOrder.LE8_12345678);
                objVal = goodByte.QWord0;
                offset += 8;
                int w = 0;
                while (offset < endOffset)
                {
                    int strBytCount = buf[offset] | (buf[offset + 1] << 8);
                    offset += 2;
                    if (strBytCount != 0)
                    {
                        string str = System.Text.UnicodeEncoding.Unicode.GetString(buf, offset, strBytCount);
                        m_FlagValuesArray[w] = str;
                        offset += strBytCount;
                    }
                    else
                    {
                        m_FlagValuesArray[w] = null;
                    }
                    w++;
                }
                // Assigning through the property recounts the named flags, so single-flag mode
                // follows the restored names.
                FlagValuesArray = m_FlagValuesArray;
            }
            return objVal;
        }

        /// <summary>
        /// Always true, so this variable is always viewed and edited through the form returned
        /// below.
        /// </summary>
        public override bool? UseSpecialEditingControlForView
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Chooses the single-switch form when exactly one flag is named, and the general flags
        /// form otherwise.
        /// </summary>
        public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
        {
            System.Windows.Forms.Form frm = null;
            if (m_SingleFlagIdx >= 0)
            {
                frm = new Forms.Form_ViewOrEditSlaveVarValue_SingleFlag(this, viewOnly);
            }
            else
            {
                frm = new Forms.Form_ViewOrEditSlaveVarValue_Flags(this, viewOnly);
            }
            return frm;
        }
    }
}
