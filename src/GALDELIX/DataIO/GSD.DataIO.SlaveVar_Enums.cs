/*
 * Maps an integer field of 1, 2 or 4 bytes in a device buffer to named values through ValuesMap, a
 * sorted key-to-text list. Text from the user is accepted only if it is one of the map's texts;
 * the matching key is then encoded with the field's width, signedness and byte order. Reading
 * decodes the integer without checking the map, so unknown codes still show as plain numbers. The
 * raw export stores the key as an 8-byte little-endian long, and importing it accepts only keys
 * present in the map.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    [IsSlaveVariableType(VarTypeGroupsEnum.Enums, "Перечисления")]
    class SlaveVar_Enums : ASlaveVariable
    {
        public override ASlaveVariable GetVariableCopy() { return new SlaveVar_Enums(this); }
        /// <summary>
        /// The low byte is the bit count passed to the base; the 0x100 flag marks a signed type, so
        /// E_Int16 (0x110) and E_UInt16 (16) both occupy 16 bits.
        /// </summary>
        public enum ValueTypes : uint
        {
            E_UInt8 = 8,
            E_UInt16 = 16,
            E_UInt32 = 32,
            E_Int8 = 0x100 | 8,
            E_Int16 = 0x100 | 16,
            E_Int32 = 0x100 | 32,
        }

        public long VariableValue;
        public SlaveVar_Enums.ValueTypes ValueType = SlaveVar_Enums.ValueTypes.E_UInt8;
        /// <summary>
        /// Key is the raw integer, value is its display text. Every lookup, parse and range check
        /// in this class goes through it.
        /// </summary>
        public SortedList<long, string> ValuesMap;

        /// <summary>
        /// Builds a new SortedList from the source map, so later edits to either map do not affect
        /// the other. VariableValue is not copied.
        /// </summary>
        public SlaveVar_Enums(SlaveVar_Enums src)
            : base(src.m_InitOptions, src.LinearBeginAddress, src.QuantityOfBits,
                  String.IsNullOrEmpty(src.Name) ? null : String.Copy(src.Name),
                  String.IsNullOrEmpty(src.MeasUnitStr) ? null : String.Copy(src.MeasUnitStr),
                  String.IsNullOrEmpty(src.FormatStr) ? null : String.Copy(src.FormatStr))
        {
            this.ValueType = src.ValueType;
            this.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(src.AutoUpdateOptions);
            this.SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
            this.ValuesMap = new SortedList<long, string>(src.ValuesMap);
        }

        /// <summary>
        /// Stores the caller's map by reference, so changes the caller makes to it later are seen
        /// by this variable.
        /// </summary>
        public SlaveVar_Enums(UInt32 _PackedByteAddress, SlaveVar_Enums.ValueTypes valueType, SlaveVariableInitOptions initOptions, string _Name, SortedList<long, string> valuesMapRef)
            : base(initOptions, _PackedByteAddress, (UInt32)valueType & 0xFF, _Name, null, null)
        {
            this.ValueType = valueType;
            this.ValuesMap = valuesMapRef;
        }
        /// <summary>
        /// Assigns consecutive keys from firstValue: firstValue 0 with "Off", "On" gives 0→Off and
        /// 1→On.
        /// </summary>
        public SlaveVar_Enums(UInt32 _PackedByteAddress, SlaveVar_Enums.ValueTypes valueType, SlaveVariableInitOptions initOptions, string _Name, long firstValue, params string[] strValues)
            : base(initOptions, _PackedByteAddress, (UInt32)valueType & 0xFF, _Name, null, null)
        {
            this.ValueType = valueType;
            this.ValuesMap = new SortedList<long, string>(strValues.Length);
            for (int i = 0; i < strValues.Length; i++)
                this.ValuesMap.Add(firstValue++, strValues[i]);
        }

        /// <summary>
        /// Returns VariableValue even when nothing has been loaded.
        /// </summary>
        public override object GetValueObj() { return VariableValue; }
        /// <summary>
        /// Shows the map text for the loaded key, or the number itself when the key is not in the
        /// map. Returns null when nothing is loaded.
        /// </summary>
        public override string GetFormattedValue()
        {
            string ret = null;
            if (IsLoaded)
            {
                if (!ValuesMap.TryGetValue(VariableValue, out ret))
                {
                    ret = VariableValue.ToString();
                }
            }
            return ret;
        }
        /// <summary>
        /// Matching is exact on the map texts, so a digit string is rejected unless it is itself a
        /// text in the map. IndexOfValue returns the first match in key order, so with duplicate
        /// texts the lowest key wins. Unlike the date/time class, a non-null buffer that is too
        /// short gives false and leaves the out value null.
        /// </summary>
        public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
        {
            valueObj_IfBufIsNull = null;
            int inx = ValuesMap.IndexOfValue(fValue);
            bool ok = false;
            if (inx >= 0)
            {
                long val = ValuesMap.Keys[inx];
                if (buf != null)
                {
                    if (((int)dataOffset + this.DataSize) <= buf.Length)
                    {
                        ok = this.TryLoadValueAndWriteToBuf(val, buf, dataOffset);
                    }
                }
                else
                {
                    ok = true;
                    valueObj_IfBufIsNull = val;
                }
            }
            return ok;
        }
        /// <summary>
        /// Requires a boxed long that is a key in the map; a boxed int fails the type test. Casts
        /// keep only the low 8, 16 or 32 bits of the key, and multi-byte widths use the byte order
        /// from the init options.
        /// </summary>
        public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
        {
            bool ok = false;
            if (_Value is SlaveVar_Enums)
                _Value = ((SlaveVar_Enums)_Value).VariableValue;
            if ((_Value is long) && (buf != null) && (((int)dataOffset + this.DataSize) <= buf.Length))
            {
                long val = (long)_Value;
                if (ValuesMap.ContainsKey(val))
                {
                    Convert8BytesBlock cnv = new Convert8BytesBlock();
                    switch (this.ValueType)
                    {
                        case ValueTypes.E_Int8:
                            cnv.SignedByte0 = (sbyte)val;
                            buf[dataOffset] = cnv.Byte0;
                            break;

                        case ValueTypes.E_UInt8:
                            buf[dataOffset] = (byte)val;
                            break;

                        case ValueTypes.E_Int16:
                            cnv.SignedWord0 = (Int16)val;
                            cnv.WriteBytes_2(buf, (int)dataOffset, m_InitOptions.BytesOrder_2Bytes);
                            break;

                        case ValueTypes.E_UInt16:
                            cnv.Word0 = (UInt16)val;
                            cnv.WriteBytes_2(buf, (int)dataOffset, m_InitOptions.BytesOrder_2Bytes);
                            break;

                        case ValueTypes.E_Int32:
                            cnv.SignedDWord0 = (Int32)val;
                            cnv.WriteBytes_4(buf, (int)dataOffset, m_InitOptions.BytesOrder_4Bytes);
                            break;

                        case ValueTypes.E_UInt32:
                            cnv.DWord0 = (UInt32)val;
                            cnv.WriteBytes_4(buf, (int)dataOffset, m_InitOptions.BytesOrder_4Bytes);
                            break;
                    }
                    ok = true;
                }
            }
            return ok;
        }
        /// <summary>
        /// Signed types sign-extend: byte 0xFF loads as -1 for E_Int8 and as 255 for E_UInt8. No
        /// map check is made here. If the block does not fit, the loaded state stays as it was.
        /// </summary>
        public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
        {
            if (((int)dataOffset + this.DataSize) <= buf.Length)
            {
                Convert8BytesBlock cnv = new Convert8BytesBlock();
                switch (this.ValueType)
                {
                    case ValueTypes.E_Int8:
                        cnv.Byte0 = buf[dataOffset];
                        VariableValue = cnv.SignedByte0;
                        break;

                    case ValueTypes.E_UInt8:
                        VariableValue = buf[dataOffset];
                        break;

                    case ValueTypes.E_Int16:
                        cnv.LoadBytes_2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
                        VariableValue = cnv.SignedWord0;
                        break;

                    case ValueTypes.E_UInt16:
                        cnv.LoadBytes_2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
                        VariableValue = cnv.Word0;
                        break;

                    case ValueTypes.E_Int32:
                        cnv.LoadBytes_4(buf, dataOffset, m_InitOptions.BytesOrder_4Bytes);
                        VariableValue = cnv.SignedDWord0;
                        break;

                    case ValueTypes.E_UInt32:
                        cnv.LoadBytes_4(buf, dataOffset, m_InitOptions.BytesOrder_4Bytes);
                        VariableValue = cnv.DWord0;
                        break;
                }
                m_IsLoaded = true;
            }

            return m_IsLoaded ? 1 : 0;
        }
        /// <summary>
        /// Valid means the text is one of the map texts. The minimum and maximum strings are not
        /// consulted.
        /// </summary>
        public override bool CheckMinMaxDiap(string fValue)
        {
            return ValuesMap.ContainsValue(fValue);
        }

        public override string DataTypeStr { get { return this.ValueType.ToString(); } }

        /// <summary>
        /// Always writes the full 64-bit key as 8 little-endian bytes, whatever the field width,
        /// and returns 8; it writes nothing and returns 0 when nothing is loaded.
        /// </summary>
        public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
        {
            int oSize = 0;
            outData_If_BufTooSmall = null;
            if (IsLoaded)
            {
                Convert8BytesBlock cnv = new Convert8BytesBlock();
                cnv.SignedQWord0 = this.VariableValue;
                S_RedirectIfBufTooSmall(ref buf, ref offset, 8, ref outData_If_BufTooSmall);
                cnv.WriteBytes_8(buf, offset, BytesOrder.LE8_12345678);
                oSize = 8;
            }
            return oSize;
        }

        /// <summary>
        /// Returns the key only when dataSize is 8 and the key exists in the map, otherwise null.
        /// </summary>
        public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
        {
            object ret = null;
            if (dataSize == 8)
            {
                Convert8BytesBlock cnv = new Convert8BytesBlock();
                cnv.LoadBytes_8(buf, offset, BytesOrder.LE8_12345678);
                Int64 val = cnv.SignedQWord0;
                if (ValuesMap.ContainsKey(val))
                    ret = val;
            }
            return ret;
        }

        public override bool? UseSpecialEditingControlForView { get { return false; } }
        /// <summary>
        /// Accepts only a boxed long and returns its map text or its number. For any other object
        /// it returns null.
        /// </summary>
        public override string GetFormattedValue(object valueObj)
        {
            string ret = null;
            if (valueObj is long)
            {
                if (!ValuesMap.TryGetValue((long)valueObj, out ret))
                    ret = valueObj.ToString();
            }
            return ret;
        }
        public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
        {
            return new Forms.Form_ViewOrEditSlaveVarValue_EnumStr(this, viewOnly);
        }
    }
}
