/*
 * Defines BP-20 device variables for a stored schedule, a wait-for-connection setting and a
 * connection time, plus a task that reads one archive record. The two connection variables keep
 * four packed bytes in VariableValue. They fill it from a device buffer in big- or little-endian
 * order chosen by ValueType, turn its bytes into a schedule text, and write it back from a
 * variable, a Convert8BytesBlock or a uint. Their RAW export and import do not look at ValueType.
 * The archive task first writes a channel/archive selector, record number and date-time to the
 * device, then reads the record's variable subgroups. When the device supports it and there is
 * only one subgroup, both steps run in a single Modbus read/write-multiple-registers transaction
 * numbered 0.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    abstract partial class Device_BP20Uni : SlaveDevice_UniModbus
    {
        internal partial class SlaveVar_Shedule_BP20 : ASlaveVariable
        {
            public enum ValueTypes : uint
            {
                BP20UDT1 = 32,
            }

            /// <summary>
            /// Returns the block's DWord0 as a boxed uint, or null when dataSize differs from
            /// DataSize, so a block of the wrong length is rejected instead of partly parsed.
            /// </summary>
            public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
            {
                object result = null;
                if (dataSize == DataSize)
                {
                    Convert8BytesBlock val = new Convert8BytesBlock();
                    val.LoadBytes(buf, offset, dataSize);
                    result = val.DWord0;
                }
                return result;
            }

            /// <summary>
            /// Accepts a Convert8BytesBlock or a boxed uint and copies its DWord0 into
            /// VariableValue, so the stored value is replaced and stays replaced after return.
            /// IsLoaded is forced true only around the parameterless formatter, which yields null
            /// when unloaded, and is then restored. Any other type gives DataFormatErrorStr, or
            /// null when that string is empty.
            /// </summary>
            public override string GetFormattedValue(object valueObj)
            {
                string result = null;
                if (valueObj is Convert8BytesBlock || valueObj is uint)
                {
                    VariableValue.DWord0 = valueObj is Convert8BytesBlock ? ((Convert8BytesBlock)valueObj).DWord0 : (uint)valueObj;
                    bool origIsLoadedVal = this.IsLoaded;
                    this.m_IsLoaded = true;
                    result = this.GetFormattedValue();
                    this.m_IsLoaded = origIsLoadedVal;
                }
                else if (!string.IsNullOrEmpty(DataFormatErrorStr))
                {
                    result = DataFormatErrorStr;
                }
                return result;
            }

            /// <summary>
            /// Returning true makes the view use the form built by GetSpecialViewAndEditingControl
            /// instead of a plain text field.
            /// </summary>
            public override bool? UseSpecialEditingControlForView
            {
                get
                {
                    return true;
                }
            }

            public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
            {
                return new Form_ViewOrEditSlaveVarValue_DayShedulerV2(this, viewOnly);
            }
        }

        [IsSlaveVariableType(VarTypeGroupsEnum.Other, "BP-20: ожидание связи")]
        internal class SlaveVar_WaitConnect : ASlaveVariable
        {
            /// <summary>
            /// Packed value read by the formatter below: Byte3 selects the mode, Byte2 holds a
            /// weekday mask or day number, Byte1 the hour and Byte0 the minute.
            /// </summary>
            public Convert8BytesBlock VariableValue;

            /// <summary>
            /// The low byte of each value is the bit count passed to the base class, and bit 8
            /// selects little-endian order: 32 means big-endian, and 288 = 256 + 32 means
            /// little-endian. The last two members are aliases of the first two.
            /// </summary>
            public enum ValueTypes : uint
            {
                BP20_WC1 = 32,
                BP20_WC1_Rev = 288,
                S1_2_10min = BP20_WC1_Rev,
                S1_30s = BP20_WC1,
            }
            public ValueTypes ValueType = ValueTypes.BP20_WC1;

            /// <summary>
            /// The base bit count is (uint)valueType &amp; 0xFF, and both 32 and 288 give 32. The
            /// cell size is therefore the same for either type, and only ValueType decides the byte
            /// order in LoadDataFromBuffer and TryLoadValueAndWriteToBuf.
            /// </summary>
            public SlaveVar_WaitConnect(uint _PackedByteAddress, ValueTypes valueType, string _Name)
                : base(SegmentCellType.Word, _PackedByteAddress, ((uint)valueType) & 0xFF, _Name, null, null)
            {
                ValueType = valueType;
            }

            /// <summary>
            /// Copy constructor used by GetVariableCopy: non-empty strings are duplicated and empty
            /// ones become null. It also carries over ValueType, special flags, auto-update options
            /// and the max/min/default limits.
            /// </summary>
            public SlaveVar_WaitConnect(SlaveVar_WaitConnect src) :
                base(src.CellStoreType, src.LinearBeginAddress, src.QuantityOfBits, string.IsNullOrEmpty(src.Name) ? null : string.Copy(src.Name), string.IsNullOrEmpty(src.MeasUnitStr) ? null : string.Copy(src.MeasUnitStr), string.IsNullOrEmpty(src.FormatStr) ? null : string.Copy(src.FormatStr))
            {
                ValueType = src.ValueType;
                SpecialApplicable = src.SpecialApplicable;
                AutoUpdateOptions = src.AutoUpdateOptions;
                SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
            }

            public override ASlaveVariable GetVariableCopy()
            {
                return new SlaveVar_WaitConnect(this);
            }

            public override object GetValueObj()
            {
                object result = null;
                if (IsLoaded)
                {
                    result = VariableValue;
                }
                return result;
            }

            /// <summary>
            /// Builds the text from VariableValue only when loaded, otherwise it returns null. Mode
            /// 0 (Byte3) short-circuits to the disabled text before the switch runs.
            /// </summary>
            public override string GetFormattedValue()
            {
                string result = null;
                if (IsLoaded)
                {
                    if (VariableValue.Byte3 == 0)
                    {
                        result = string.Format("Выход на связь отключен"); 
                    }
                    else
                    {
                        result = "Выход на связь: ";
                        switch (VariableValue.Byte3)
                        {
                            // An unknown mode shows its numeric code. Because the check below
                            // excludes only 1, 3 and 5, the hour and minute are also appended for
                            // unknown modes.
                            default:
                                result += string.Format("(код {0})", VariableValue.Byte3);
                                break;
                            case 1: // час
                                result += string.Format("ежечасно в {0:D2} минут", VariableValue.Byte0);
                                break;
                            case 2: // д
                                result += "ежедневно";
                                break;
                            case 3: // дн.н.
                                // Keeps only bits 0..6, one per weekday. The mask is written back
                                // into the stored VariableValue, not into a copy.
                                VariableValue.Byte2 &= 0x7F;
                                string daysList = string.Empty;
                                // Bit i stands for day i+1, and the days are joined with commas in
                                // ascending order; for example, Byte2 = 0x85 masks to 0x05,
                                // setting bits 0 and 2 and giving "1,3".
                                for (int i = 0; i < 7; i++)
                                {
                                    if (((VariableValue.Byte2 >> i) & 1) != 0)
                                    {
                                        if (daysList.Length != 0)
                                        {
                                            daysList += ",";
                                        }
                                        daysList += (i + 1).ToString();
                                    }
                                }
                                if (daysList.Length != 0)
                                {
                                    // Mode 3 puts its own hour (Byte1) and minute (Byte0) after
                                    // the day list, which is why it is excluded from the time
                                    // suffix below.
                                    result += string.Format("по дням недели {0} в {1:D2} ч. {2:D2} мин.", daysList, VariableValue.Byte1, VariableValue.Byte0);
                                }
                                else
                                {
                                    result += "Не задан ни один день недели";
                                }
                                break;
                            case 4: // мес.д
                                result += string.Format("ежемес., {0}-го числа", VariableValue.Byte2);
                                break;
                            case 5: // вкл
                                result += string.Format("всегда, если есть внешнее питание");
                                break;
                        }
                        // Appends the hour and minute for mode 2, mode 4 and unknown codes. Mode 1
                        // already shows its minutes, mode 3 embeds its time, and mode 5 has no
                        // time; for example, Byte3 = 2, Byte1 = 7, Byte0 = 5 gives the daily text
                        // followed by " в 07 ч. 05 мин.".
                        if (VariableValue.Byte3 != 3 && VariableValue.Byte3 != 1 && VariableValue.Byte3 != 5)
                        {
                            result += string.Format(" в {0:D2} ч. {1:D2} мин.", VariableValue.Byte1, VariableValue.Byte0);
                        }
                    }
                }
                return result;
            }

            public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
            {
                valueObj_IfBufIsNull = null;
                bool result = false;
                return result;
            }

            /// <summary>
            /// Accepts this variable type, a Convert8BytesBlock, or a boxed UInt32, and returns
            /// true as soon as the type matches, even when buf is null or too small and nothing is
            /// written. The byte order comes from this instance's ValueType, not from the source
            /// variable's.
            /// </summary>
            public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
            {
                bool result = false;
                if (_Value is SlaveVar_WaitConnect)
                {
                    result = true;
                    SlaveVar_WaitConnect fVal = (SlaveVar_WaitConnect)_Value;
                    // Writes only when all DataSize bytes fit from dataOffset onward; otherwise
                    // the buffer is left untouched while the result stays true.
                    if ((buf != null) && (dataOffset + (this.DataSize) <= buf.Length))
                    {
                        switch (this.ValueType)
                        {
                            case ValueTypes.BP20_WC1:
                                {
                                    fVal.VariableValue.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                    break;
                                }
                            case ValueTypes.BP20_WC1_Rev:
                                {
                                    fVal.VariableValue.WriteBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                    break;
                                }
                        }
                    }
                }
                if (_Value is Convert8BytesBlock)
                {
                    result = true;
                    Convert8BytesBlock fVal = (Convert8BytesBlock)_Value;
                    if ((buf != null) && (dataOffset + (this.DataSize) <= buf.Length))
                    {
                        switch (this.ValueType)
                        {
                            case ValueTypes.BP20_WC1:
                                {
                                    fVal.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                    break;
                                }
                            case ValueTypes.BP20_WC1_Rev:
                                {
                                    fVal.WriteBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                    break;
                                }
                        }
                    }
                }
                // The value must be boxed exactly as UInt32. An int or ulong matches none of the
                // three branches, so the method returns false.
                if ((!(_Value is SlaveVar_WaitConnect)) && !(_Value is Convert8BytesBlock) && (_Value is UInt32))
                {
                    result = true;
                    Convert8BytesBlock val = new Convert8BytesBlock();
                    val.DWord0 = (uint)_Value;
                    if ((buf != null) && (dataOffset + (this.DataSize) <= buf.Length))
                    {
                        switch (this.ValueType)
                        {
                            case ValueTypes.BP20_WC1:
                                {
                                    val.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                    break;
                                }
                            case ValueTypes.BP20_WC1_Rev:
                                {
                                    val.WriteBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                    break;
                                }
                        }
                    }
                }
                return result;
            }

            /// <summary>
            /// dataBlockSize is not used; only buf.Length bounds the read. If the bounds check
            /// fails, m_IsLoaded keeps its earlier value, so a variable that was loaded before
            /// still reports 1.
            /// </summary>
            public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
            {

                if (dataOffset + (this.DataSize) <= buf.Length)
                {
                    switch (this.ValueType)
                    {
                        case ValueTypes.BP20_WC1:
                            {
                                VariableValue.LoadBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                break;
                            }
                        case ValueTypes.BP20_WC1_Rev:
                            {
                                VariableValue.LoadBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                break;
                            }
                    }
                    this.m_IsLoaded = true;
                }
                return (this.m_IsLoaded == true) ? 1 : 0;
            }

            public override bool CheckMinMaxDiap(string fValue)
            {
                bool result = true;

                return result;
            }

            /// <summary>
            /// Because the alias members share values with BP20_WC1 and BP20_WC1_Rev, Enum.ToString
            /// may return either name for the same type.
            /// </summary>
            public override string DataTypeStr
            {
                get { return this.ValueType.ToString(); }
            }

            /// <summary>
            /// Returns 0 and writes nothing when not loaded. Otherwise it writes DataSize bytes in
            /// little-endian order whatever ValueType is; the helper receives buf, offset and
            /// outData_If_BufTooSmall by reference and may change them before the write.
            /// </summary>
            public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
            {
                int result = 0;
                outData_If_BufTooSmall = null;
                if (IsLoaded)
                {
                    result = (int)DataSize;
                    S_RedirectIfBufTooSmall(ref buf, ref offset, result, ref outData_If_BufTooSmall);
                    VariableValue.WriteBytes_4(buf, offset, BytesOrder.LE4_1234);
                }
                return result;
            }

            /// <summary>
            /// Produces a boxed uint, which both GetFormattedValue(object) and
            /// TryLoadValueAndWriteToBuf accept, so a RAW value can be shown or written back
            /// without conversion.
            /// </summary>
            public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
            {
                object result = null;
                if (dataSize == DataSize)
                {
                    Convert8BytesBlock val = new Convert8BytesBlock();
                    val.LoadBytes(buf, offset, dataSize);
                    result = val.DWord0;
                }
                return result;
            }

            /// <summary>
            /// The passed value overwrites VariableValue for good, and only IsLoaded is put back
            /// after the parameterless formatter has run.
            /// </summary>
            public override string GetFormattedValue(object valueObj)
            {
                string result = null;
                if (valueObj is Convert8BytesBlock || valueObj is uint)
                {
                    VariableValue.DWord0 = valueObj is Convert8BytesBlock ? ((Convert8BytesBlock)valueObj).DWord0 : (uint)valueObj;
                    bool origIsLoadedVal = this.IsLoaded;
                    this.m_IsLoaded = true;
                    result = this.GetFormattedValue();
                    this.m_IsLoaded = origIsLoadedVal;
                }
                else if (!string.IsNullOrEmpty(DataFormatErrorStr))
                {
                    result = DataFormatErrorStr;
                }
                return result;
            }

            public override bool? UseSpecialEditingControlForView
            {
                get
                {
                    return true;
                }
            }

            public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
            {
                return new Form_ViewOrEdit_SlaveVar_WaitConnect(this, viewOnly);
            }
        }

        [IsSlaveVariableType(VarTypeGroupsEnum.Other, "BP-20: выход на связь")]
        internal class SlaveVar_TConnect : ASlaveVariable
        {
            /// <summary>
            /// Same byte layout as in SlaveVar_WaitConnect, but the connection formatter gives
            /// modes 2, 4 and 5 their own time texts.
            /// </summary>
            public Convert8BytesBlock VariableValue;

            /// <summary>
            /// As in SlaveVar_WaitConnect: the low byte is the bit count, 288 = 256 + 32 selects
            /// little-endian order, and the last two members are aliases.
            /// </summary>
            public enum ValueTypes : uint
            {
                BP20_Conn = 32,
                BP20_Conn_Rev = 288,
                S1_2_10min = BP20_Conn_Rev,
                S1_30s = BP20_Conn,
            }
            public ValueTypes ValueType = ValueTypes.BP20_Conn;

            /// <summary>
            /// Both enum values give a bit count of 32 (for example, 288 &amp; 0xFF = 32), so
            /// ValueType only decides the byte order used later.
            /// </summary>
            public SlaveVar_TConnect(uint _PackedByteAddress, ValueTypes valueType, string _Name)
                : base(SegmentCellType.Word, _PackedByteAddress, ((uint)valueType) & 0xFF, _Name, null, null)
            {
                ValueType = valueType;
            }

            public SlaveVar_TConnect(SlaveVar_TConnect src) :
                base(src.CellStoreType, src.LinearBeginAddress, src.QuantityOfBits, string.IsNullOrEmpty(src.Name) ? null : string.Copy(src.Name), string.IsNullOrEmpty(src.MeasUnitStr) ? null : string.Copy(src.MeasUnitStr), string.IsNullOrEmpty(src.FormatStr) ? null : string.Copy(src.FormatStr))
            {
                ValueType = src.ValueType;
                AutoUpdateOptions = src.AutoUpdateOptions;
                // Unlike the other copy constructor, SpecialApplicable is not copied here.
                SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
            }

            public override ASlaveVariable GetVariableCopy()
            {
                return new SlaveVar_TConnect(this);
            }

            public override object GetValueObj()
            {
                object result = null;
                if (IsLoaded)
                {
                    result = VariableValue;
                }
                return result;
            }

            /// <summary>
            /// Unlike SlaveVar_WaitConnect, mode 0 is handled inside the switch, and every case
            /// builds its complete text, so no time suffix is added after the switch. An unloaded
            /// variable gives null.
            /// </summary>
            public override string GetFormattedValue()
            {
                string result = null;
                if (IsLoaded)
                {


                    result = "Выход на связь: ";
                    switch (VariableValue.Byte3)
                    {
                        default:
                            // Unknown modes give only the code, with no time.
                            result += string.Format(" код {0}", VariableValue.Byte3);
                            break;
                        case 0:
                            result += "отключен";
                            break;
                        case 1: // час
                            result += string.Format("ежечасно в {0:D2} минут", VariableValue.Byte0);
                            break;
                        case 2: // д
                            // For example, Byte1 = 9 and Byte0 = 30 give "ежедневно в 09:30".
                            result += string.Format("ежедневно в {0:D2}:{1:D2}", VariableValue.Byte1, VariableValue.Byte0);
                            break;
                        case 3: // дн.н.
                            // Drops bit 7 in the stored value itself, leaving seven day bits; bit
                            // i is shown as day i+1.
                            VariableValue.Byte2 &= 0x7F;
                            string daysList = string.Empty;
                            for (int i = 0; i < 7; i++)
                            {
                                if (((VariableValue.Byte2 >> i) & 1) != 0)
                                {
                                    if (daysList.Length != 0)
                                    {
                                        daysList += ",";
                                    }
                                    daysList += (i + 1).ToString();
                                }
                            }
                            if (daysList.Length != 0)
                            {
                                result += string.Format("по дням недели {0} в {1:D2} ч. {2:D2} мин.", daysList, VariableValue.Byte1, VariableValue.Byte0);
                            }
                            else
                            {
                                result += "Не задан ни один день недели";
                            }
                            break;
                        case 4: // мес.д
                            result += string.Format("ежемес., {0}-го числа в {1:D2} ч. {2:D2} мин.", VariableValue.Byte2, VariableValue.Byte1, VariableValue.Byte0);
                            break;
                        case 5:
                            // Mode 5 repeats every Byte2 days; for example, Byte2 = 3, Byte1 = 8,
                            // Byte0 = 0 gives "каждый 3 д. 08:00".
                            result += string.Format("каждый {0} д. {1:D2}:{2:D2}", VariableValue.Byte2, VariableValue.Byte1, VariableValue.Byte0);
                            break;
                    }
                }
                return result;
            }

            public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
            {
                valueObj_IfBufIsNull = null;
                bool result = false;
                return result;
            }

            /// <summary>
            /// Same rules as in SlaveVar_WaitConnect: the result is true on a type match even when
            /// the buffer is null or too short, and the byte order follows this instance's
            /// ValueType.
            /// </summary>
            public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
            {
                bool result = false;
                if (_Value is SlaveVar_TConnect)
                {
                    result = true;
                    SlaveVar_TConnect fVal = (SlaveVar_TConnect)_Value;
                    if ((buf != null) && (dataOffset + (this.DataSize) <= buf.Length))
                    {
                        switch (this.ValueType)
                        {
                            case ValueTypes.BP20_Conn:
                                {
                                    fVal.VariableValue.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                    break;
                                }
                            case ValueTypes.BP20_Conn_Rev:
                                {
                                    fVal.VariableValue.WriteBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                    break;
                                }
                        }
                    }
                }
                if (_Value is Convert8BytesBlock)
                {
                    result = true;
                    Convert8BytesBlock fVal = (Convert8BytesBlock)_Value;
                    if ((buf != null) && (dataOffset + (this.DataSize) <= buf.Length))
                    {
                        switch (this.ValueType)
                        {
                            case ValueTypes.BP20_Conn:
                                {
                                    fVal.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                    break;
                                }
                            case ValueTypes.BP20_Conn_Rev:
                                {
                                    fVal.WriteBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                    break;
                                }
                        }
                    }
                }
                if ((!(_Value is SlaveVar_TConnect)) && !(_Value is Convert8BytesBlock) && (_Value is UInt32))
                {
                    result = true;
                    Convert8BytesBlock val = new Convert8BytesBlock();
                    val.DWord0 = (uint)_Value;
                    if ((buf != null) && (dataOffset + (this.DataSize) <= buf.Length))
                    {
                        switch (this.ValueType)
                        {
                            case ValueTypes.BP20_Conn:
                                {
                                    val.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                    break;
                                }
                            case ValueTypes.BP20_Conn_Rev:
                                {
                                    val.WriteBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                    break;
                                }
                        }
                    }
                }
                return result;

            }

            /// <summary>
            /// Loads with the order chosen by ValueType and ignores dataBlockSize. A failed bounds
            /// check keeps any earlier loaded state and its return of 1.
            /// </summary>
            public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
            {

                if (dataOffset + (this.DataSize) <= buf.Length)
                {
                    switch (this.ValueType)
                    {
                        case ValueTypes.BP20_Conn:
                            {
                                VariableValue.LoadBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                                break;
                            }
                        case ValueTypes.BP20_Conn_Rev:
                            {
                                VariableValue.LoadBytes_4(buf, dataOffset, BytesOrder.LE4_1234);
                                break;
                            }
                    }
                    this.m_IsLoaded = true;
                }
                return (this.m_IsLoaded == true) ? 1 : 0;
            }

            public override bool CheckMinMaxDiap(string fValue)
            {
                bool result = true;

                return result;
            }

            public override string DataTypeStr
            {
                get { return this.ValueType.ToString(); }
            }

            /// <summary>
            /// Writes little-endian regardless of ValueType, so RAW data differs from the device
            /// buffer layout for BP20_Conn.
            /// </summary>
            public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
            {
                int result = 0;
                outData_If_BufTooSmall = null;
                if (IsLoaded)
                {
                    result = (int)DataSize;
                    S_RedirectIfBufTooSmall(ref buf, ref offset, result, ref outData_If_BufTooSmall);
                    VariableValue.WriteBytes_4(buf, offset, BytesOrder.LE4_1234);
                }
                return result;
            }


            public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
            {
                object result = null;
                if (dataSize == DataSize)
                {
                    Convert8BytesBlock val = new Convert8BytesBlock();
                    val.LoadBytes(buf, offset, dataSize);
                    result = val.DWord0;
                }
                return result;
            }

            /// <summary>
            /// The formatted value replaces VariableValue, and IsLoaded is restored only after
            /// formatting.
            /// </summary>
            public override string GetFormattedValue(object valueObj)
            {
                string result = null;
                if (valueObj is Convert8BytesBlock || valueObj is uint)
                {
                    VariableValue.DWord0 = valueObj is Convert8BytesBlock ? ((Convert8BytesBlock)valueObj).DWord0 : (uint)valueObj;
                    bool origIsLoadedVal = this.IsLoaded;
                    this.m_IsLoaded = true;
                    result = this.GetFormattedValue();
                    this.m_IsLoaded = origIsLoadedVal;
                }
                else if (!string.IsNullOrEmpty(DataFormatErrorStr))
                {
                    result = DataFormatErrorStr;
                }
                return result;
            }

            public override bool? UseSpecialEditingControlForView
            {
                get
                {
                    return true;
                }
            }

            public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
            {
                return new Form_ViewOrEdit_SlaveVar_TConnect(this, viewOnly);
            }
        }

        internal partial class MyHPTask_ReadDataArchRecordImpl : HPTask_ReadSingleArchRecord_UniReport_v3
        {
            /// <summary>
            /// Prepares both phases of an archive read: read subgroups for the record variables,
            /// and one write subgroup carrying the selector, record number and request date-time.
            /// It also finds the record's flags and date-time variables.
            /// </summary>
            public MyHPTask_ReadDataArchRecordImpl(SlaveDevice_v3 src, ArchiveTypeEnum _ArchRecordType, IList<ASlaveVariable> varsForArchRecord, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, int? userWaitAnswerTime_MS, object tag)
                : base(src, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS, tag)
            {
                this.SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, 100, varsForArchRecord);
                // The combined transaction 0 is allowed only when the variables fit in exactly one
                // read subgroup and the device reports the function as available; otherwise
                // WriteCommandToSndBuf starts at transaction 1.
                m_Fun_x17_available = (this.SubGroupReadTaskList != null) && (this.SubGroupReadTaskList.Count == 1) && (src is Device_BP20Uni) && (((Device_BP20Uni)src).m_Fun_x17_available);
                this.TaskMaxTimeToLife_Sec = 15d;

                // The three items are written before reading. Their values are placeholders that
                // WriteCommandToSndBuf replaces by index 0, 1 and 2 in this order. The date-time
                // item is also kept in m_RequestDTVar.
                KeyValuePair<ASlaveVariable, object>[] preRequestDataItems = new KeyValuePair<ASlaveVariable, object>[]
                {
                    new KeyValuePair<ASlaveVariable, object>(new SlaveVar_Integer(204800, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "Номер канала и тип архива", "X8"), (uint)0),
                    new KeyValuePair<ASlaveVariable, object>(new SlaveVar_Integer(204802, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер записи", null), (uint)0),
                    new KeyValuePair<ASlaveVariable, object>(m_RequestDTVar = new SlaveVar_DateTime(204803, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время запр. записи", null), DateTime.Now),
                };
                // Each item is forced to a word cell with read and write access before the write
                // subgroups are built from them.
                for (int i = 0; i < preRequestDataItems.Length; i++)
                {
                    preRequestDataItems[i].Key.CellStoreType = SegmentCellType.Word;
                    preRequestDataItems[i].Key.SetReadWriteAccess(true, true);
                }
                IList<KeyValuePair<ASlaveVariable, object>> dummyNotApplicableValues2;
                // Values that cannot be placed in a subgroup are returned in the out list, which
                // is discarded here.
                m_PreRequestDataSubGrp = SubGroupWriteTask.GetSubgroupsFromListOfVariables(src, preRequestDataItems, out dummyNotApplicableValues2);

                // Only the first flags variable with the C_ArchiveFlags name and the first
                // date-time variable marked HisData_RecordDateTime are kept; later matches are
                // ignored.
                for (int i = 0; i < varsForArchRecord.Count; i++)
                {
                    if ((m_ArchiveFlags == null) && (varsForArchRecord[i] is SlaveVar_Flags) && (varsForArchRecord[i].Name == C_ArchiveFlags))
                    {
                        m_ArchiveFlags = (SlaveVar_Flags)varsForArchRecord[i];
                    }
                    if ((m_RecordDTVar == null) && (varsForArchRecord[i] is SlaveVar_DateTime) && ((varsForArchRecord[i].SpecialApplicable & SpecialApplicableOfSlaveVar.HisData_RecordDateTime) == SpecialApplicableOfSlaveVar.HisData_RecordDateTime))
                    {
                        m_RecordDTVar = (SlaveVar_DateTime)varsForArchRecord[i];
                    }
                }
            }

            IList<SubGroupWriteTask> m_PreRequestDataSubGrp = null;
            SlaveVar_DateTime m_RequestDTVar = null;
            SlaveVar_DateTime m_RecordDTVar = null;
            SlaveVar_Flags m_ArchiveFlags = null;
            readonly int m_MaxRetriesHPTr = 2;
            bool m_Fun_x17_available = false;
            /// <summary>
            /// Read transactions start at 2 because numbers 0 and 1 are taken by the combined and
            /// write-only request transactions.
            /// </summary>
            int readDataRecFirstIdx = 2;

            internal override int? MaxTransactionsCount
            {
                get
                {
                    return 3;
                }
            }
            /// <summary>
            /// Builds the request for transaction _trNumber and returns its byte count, or 0 when
            /// nothing could be built. Number 0 writes the request and reads the single subgroup in
            /// one frame, number 1 only writes the request, and numbers from 2 up read one subgroup
            /// each.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int _trNumberVal = _trNumber;
                // Marks the device busy on every call, whichever transaction is built.
                TaskSource.m_DeviceBusy = true;
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
                int resultByteCount = 0;
                _FirstAnswerBlockSize = 0;

                if (_trNumberVal < 0)
                {
                    _trNumberVal = 0;
                }

                // Without the combined function, number 0 becomes 1. The change is written back to
                // _trNumber by reference so the caller continues from 1.
                if (!m_Fun_x17_available && _trNumberVal == 0)
                {
                    _trNumberVal = _trNumber = 1;
                }

                bool prepareADU_Result = false;

                if ((_trNumberVal == 0) || (_trNumberVal == 1))
                {
                    // Clears the value map and resets every record variable before a new request,
                    // so values from an earlier record are not mixed in.
                    ValuesMapByLinearAddress = null;
                    if (SingleRecVariables != null)
                    {
                        for (int i = 0; i < SingleRecVariables.Count; i++)
                        {
                            SingleRecVariables[i].Reset();
                        }
                    }
                    // Archive type codes are Hour 1, Day 2, Month 3 and Interval_2 4. Any other
                    // type keeps the initial 1.
                    uint specialArchSelector = 1;
                    switch (ArchRecordType)
                    {
                        case ArchiveTypeEnum.Hour:
                            specialArchSelector = 1;
                            break;
                        case ArchiveTypeEnum.Day:
                            specialArchSelector = 2;
                            break;
                        case ArchiveTypeEnum.Month:
                            specialArchSelector = 3;
                            break;
                        case ArchiveTypeEnum.Interval_2:
                            specialArchSelector = 4;
                            break;
                    }
                    // The channel goes into the upper 16 bits; for example, Day on channel 3 gives
                    // 2 | (3 << 16) = 0x00030002.
                    specialArchSelector |= (uint)((uint)ChannelNum << 16);


                    m_PreRequestDataSubGrp[0].Values[0] = specialArchSelector;
                    if ((ArchRecordType == ArchiveTypeEnum.Interval_2) && (RequestedRecordNumber.HasValue))
                    {
                        // The record number is cast to ushort, so for example 70000 becomes 4464.
                        // In this branch the date-time slot gets the current time, not
                        // RequestedRecordDateTime.
                        m_PreRequestDataSubGrp[0].Values[1] = (ushort)RequestedRecordNumber.Value;
                        m_PreRequestDataSubGrp[0].Values[2] = DateTime.Now;
                    }
                    else
                    {
                        m_PreRequestDataSubGrp[0].Values[1] = (ushort)0;
                        m_PreRequestDataSubGrp[0].Values[2] = RequestedRecordDateTime;
                    }

                    SlaveDevice_UniModbus sdm = TaskSource as SlaveDevice_UniModbus;


                    if (_trNumberVal == 0)
                    {
                        // With transaction 0, one frame both writes the request subgroup and reads
                        // subgroup 0. If the task source is not a SlaveDevice_UniModbus, nothing
                        // is built and the byte count stays 0.
                        prepareADU_Result = ((sdm != null) && (sdm.MakeADU_ReadWriteMultipleRegs(globalTickMS, this.SubGroupReadTaskList[0], m_PreRequestDataSubGrp[0], sndBuf, ref resultByteCount, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize)));
                    }

                    if (_trNumberVal == 1)
                    {
                        resultByteCount = TaskSource.MakeADU_WriteSubGroup(m_PreRequestDataSubGrp[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    }

                    // Only the description text depends on the archive type here; it mentions the
                    // date-time for Day, Hour and Month and the record number for the interval
                    // types.
                    if ((ArchRecordType == ArchiveTypeEnum.Day) || (ArchRecordType == ArchiveTypeEnum.Hour) || (ArchRecordType == ArchiveTypeEnum.Month))
                    {
                        trDescr = string.Format("Запись номера канала ({0}), типа архива ({1}) и даты/времени запрашиваемой записи ({2})...", ChannelNum, ArchRecordType, RequestedRecordDateTime);
                    }
                    else if ((ArchRecordType == ArchiveTypeEnum.Interval_2) || (ArchRecordType == ArchiveTypeEnum.Interval_3) || (ArchRecordType == ArchiveTypeEnum.Interval_ByRecNum))
                    {
                        trDescr = string.Format("Запись номера канала ({0}), типа архива ({1}) и номера запрашиваемой записи ({2})...", ChannelNum, ArchRecordType, RequestedRecordNumber);
                    }
                    else
                    {
                        trDescr = string.Format("Запись номера канала ({0}), типа архива ({1})...", ChannelNum, ArchRecordType);
                    }
                    // This overwrites the builder's boolean result, so for transactions 0 and 1
                    // success depends only on a non-zero byte count.
                    prepareADU_Result = (resultByteCount != 0);
                }
                else if ((_trNumberVal >= readDataRecFirstIdx) && (_trNumberVal < this.SubGroupReadTaskList.Count + readDataRecFirstIdx))
                {
                    prepareADU_Result = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref resultByteCount, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, this.SubGroupReadTaskList[_trNumberVal - readDataRecFirstIdx]);
                    trDescr = "Чтение данных архива...";
                    // Replaces any wait time set by the builder with the device's standard answer
                    // timeout.
                    _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
                }
                return (prepareADU_Result == false) ? 0 : resultByteCount;
            }
        }

    }
}
