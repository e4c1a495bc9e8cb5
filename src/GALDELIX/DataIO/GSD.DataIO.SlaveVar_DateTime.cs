/*
 * Converts a date/time value between a .NET DateTime and one of seven fixed binary layouts in a
 * device data buffer, and between DateTime and text in a format string. The chosen ValueTypes
 * member decides the byte count passed to the base class and the branch taken in both the write
 * path (TryLoadValueAndWriteToBuf) and the read path (LoadDataFromBuffer). Text input from editing
 * and limit checks is parsed by TryLoadFormattedValueAndWriteToBuf, which either writes the buffer
 * or returns the parsed DateTime when no usable buffer is given. ExportAsRAW and LoadFromRAW use a
 * separate layout (8-byte little-endian ticks) that does not depend on ValueType.
 */
using System;

namespace GALDELIX.DataIO
{
    [IsSlaveVariableType(VarTypeGroupsEnum.DateAndTime, "Дата/время")]
    class SlaveVar_DateTime : ASlaveVariable
    {
        public override ASlaveVariable GetVariableCopy() { return new SlaveVar_DateTime(this); }
        /// <summary>
        /// The low byte of each member is the bit count handed to the base constructor, e.g. DT_AKO
        /// = 14*8 = 112 bits (14 bytes) and DT_SPUPG = 48 bits (6 bytes). The high bits only keep
        /// members of equal size distinct: Date_SpiGr, DateAndH_SpiGr and DT_UNIX are all 32 bits.
        /// </summary>
        public enum ValueTypes : uint
        {
            DT_AKO = 0x10000 | 14 * 8,
            DT_SpiGr = 0x10000 | 8 * 8,
            Date_SpiGr = 0x10000 | 4 * 8,
            DateAndH_SpiGr = 0x30000 | 4 * 8,
            DT_SPUPG = 6 * 8,
            DT_OLE = 0x20000 | 8 * 8,
            DT_UNIX = 0x20000 | 4 * 8,
        }

        /// <summary>
        /// Used for both display and ParseExact, so a value shown with it can be typed back
        /// unchanged.
        /// </summary>
        public static readonly string S_DateTimeFormat_1 = "yyyy.MM.dd HH:mm:ss";
        public static readonly string S_DateFormat_1 = "yyyy.MM.dd";
        /// <summary>
        /// Zero point for the DT_UNIX seconds count, both when encoding and when decoding.
        /// </summary>
        private static DateTime S_DateTime_UnixBegin = new DateTime(621355968000000000);

        /// <summary>
        /// Meaningful only while IsLoaded is set; GetValueObj returns null otherwise.
        /// </summary>
        public DateTime VariableValue;
        public string VariableMinValueStr;
        public string VariableMaxValue;

        /// <summary>
        /// Overwritten by every constructor.
        /// </summary>
        public ValueTypes ValueType = ValueTypes.DT_AKO;

        /// <summary>
        /// valueType &amp; 0xFF strips the layout flags so the base receives only the bit count. An
        /// empty _FormatStr falls back to the date-time format.
        /// </summary>
        public SlaveVar_DateTime(UInt32 _PackedByteAddress, ValueTypes valueType, SlaveVariableInitOptions initOptions, string _Name, string _FormatStr = null)
            : base(initOptions, _PackedByteAddress, (UInt32)valueType & 0xFF, _Name, null, String.IsNullOrEmpty(_FormatStr) ? S_DateTimeFormat_1 : _FormatStr)
        {
            // An explicit format is kept as given. Otherwise Date_SpiGr gets the date-only format
            // and every other type keeps the date-time format.
            if (String.IsNullOrEmpty(_FormatStr))
            {
                switch (valueType)
                {
                    case ValueTypes.DT_AKO:
                    case ValueTypes.DT_SpiGr:
                    case ValueTypes.DT_UNIX:
                        this.FormatStr = S_DateTimeFormat_1;
                        break;

                    default:
                        if (valueType == ValueTypes.Date_SpiGr)
                            this.FormatStr = S_DateFormat_1;
                        break;
                }
            }
            this.ValueType = valueType;
        }
        /// <summary>
        /// Copies the layout, name strings, auto-update options and limit strings. VariableValue is
        /// not copied.
        /// </summary>
        public SlaveVar_DateTime(SlaveVar_DateTime src)
            : base(src.m_InitOptions, src.LinearBeginAddress, src.QuantityOfBits,
                  String.IsNullOrEmpty(src.Name) ? null : String.Copy(src.Name),
                  String.IsNullOrEmpty(src.MeasUnitStr) ? null : String.Copy(src.MeasUnitStr),
                  String.IsNullOrEmpty(src.FormatStr) ? null : String.Copy(src.FormatStr))
        {
            this.ValueType = src.ValueType;
            this.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(src.AutoUpdateOptions);
            // The limit strings are taken over from src.
            this.SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
        }

        public override object GetValueObj()
        {
            if (!IsLoaded)
                return null;
            return VariableValue;
        }
        /// <summary>
        /// When nothing is loaded, returns the decode error text if one was recorded, otherwise
        /// null.
        /// </summary>
        public override string GetFormattedValue()
        {
            string ret = null;
            if (IsLoaded)
            {
                ret = String.IsNullOrEmpty(this.FormatStr) ? this.VariableValue.ToString() : this.VariableValue.ToString(FormatStr);
            }
            else
            if (!String.IsNullOrEmpty(this.DataFormatErrorStr))
                ret = this.DataFormatErrorStr;
            return ret;
        }
        /// <summary>
        /// Parses with the current culture because the provider is null; the text must match
        /// FormatStr exactly. If the buffer is null or too short for DataSize bytes from
        /// dataOffset, nothing is written: the parsed value comes back through the out parameter
        /// and the result is still true. CheckMinMaxDiap relies on this.
        /// </summary>
        public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
        {
            valueObj_IfBufIsNull = null;
            bool ok = false;
            DateTime dtValue;
            ok = DateTime.TryParseExact(fValue, FormatStr, null, System.Globalization.DateTimeStyles.AssumeLocal, out dtValue);
            if (ok)
            {
                if ((buf != null) && (((int)dataOffset + this.DataSize) <= buf.Length))
                {
                    ok = this.TryLoadValueAndWriteToBuf(dtValue, buf, dataOffset);
                }
                else
                {
                    valueObj_IfBufIsNull = dtValue;
                }
            }
            return ok;
        }
        /// <summary>
        /// Accepts a DateTime or another SlaveVar_DateTime, whose VariableValue is used. Returns
        /// false without writing for any other type or when the buffer is too short.
        /// </summary>
        public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
        {
            bool ok = false;
            if (_Value is SlaveVar_DateTime)
                _Value = ((SlaveVar_DateTime)_Value).VariableValue;
            if ((_Value is DateTime) && (buf != null) && (((int)dataOffset + this.DataSize) <= buf.Length))
            {
                DateTime val = (DateTime)_Value;
                Convert8BytesBlock cnv = new Convert8BytesBlock();
                switch (this.ValueType)
                {
                    // Seven 16-bit words, each with a zero high byte: second, minute, hour, an
                    // all-zero word, day, month, year-2000. For 2023-05-17 08:30:45 this gives 00
                    // 2D 00 1E 00 08 00 00 00 11 00 05 00 17.
                    case ValueTypes.DT_AKO:
                        buf[dataOffset] = 0; buf[dataOffset + 1] = (byte)val.Second;
                        buf[dataOffset + 2] = 0; buf[dataOffset + 3] = (byte)val.Minute;
                        buf[dataOffset + 4] = 0; buf[dataOffset + 5] = (byte)val.Hour;
                        buf[dataOffset + 6] = 0; buf[dataOffset + 7] = 0;
                        buf[dataOffset + 8] = 0; buf[dataOffset + 9] = (byte)val.Day;
                        buf[dataOffset + 10] = 0; buf[dataOffset + 11] = (byte)val.Month;
                        buf[dataOffset + 12] = 0; buf[dataOffset + 13] = (byte)(val.Year - 2000);
                        break;

                    // The year is stored big-endian in two bytes. Milliseconds are divided by 5 to
                    // fit one byte (999 → 199), so reading back gives 995.
                    case ValueTypes.DT_SpiGr:
                        buf[dataOffset + 0] = (byte)val.Day; buf[dataOffset + 1] = (byte)val.Month;
                        buf[dataOffset + 2] = (byte)(val.Year >> 8); buf[dataOffset + 3] = (byte)(val.Year & 0xFF);
                        buf[dataOffset + 4] = (byte)val.Hour; buf[dataOffset + 5] = (byte)val.Minute;
                        buf[dataOffset + 6] = (byte)val.Second; buf[dataOffset + 7] = (byte)(val.Millisecond / 5);
                        break;

                    case ValueTypes.Date_SpiGr:
                        buf[dataOffset + 0] = (byte)val.Day; buf[dataOffset + 1] = (byte)val.Month;
                        buf[dataOffset + 2] = (byte)(val.Year >> 8); buf[dataOffset + 3] = (byte)(val.Year & 0xFF);
                        break;

                    // Only day, month, the low byte of year-2000 and hour are stored. Minutes and
                    // seconds are dropped and read back as zero.
                    case ValueTypes.DateAndH_SpiGr:
                        buf[dataOffset + 0] = (byte)val.Day; buf[dataOffset + 1] = (byte)val.Month;
                        buf[dataOffset + 3] = (byte)val.Hour;
                        buf[dataOffset + 2] = (byte)((val.Year - 2000) & 0xFF);
                        break;

                    // Year-2000, month, day, hour, minute and second each go through
                    // BCDConverter.ByteToBCD8, one byte per field in that order.
                    case ValueTypes.DT_SPUPG:
                        buf[dataOffset + 0] = BCDConverter.ByteToBCD8((byte)(val.Year - 2000));
                        buf[dataOffset + 1] = BCDConverter.ByteToBCD8((byte)val.Month);
                        buf[dataOffset + 2] = BCDConverter.ByteToBCD8((byte)val.Day);
                        buf[dataOffset + 3] = BCDConverter.ByteToBCD8((byte)val.Hour);
                        buf[dataOffset + 4] = BCDConverter.ByteToBCD8((byte)val.Minute);
                        buf[dataOffset + 5] = BCDConverter.ByteToBCD8((byte)val.Second);
                        break;

                    // The OLE Automation double is written in the 8-byte order from the init
                    // options.
                    case ValueTypes.DT_OLE:
                        cnv.Double0 = val.ToOADate();
                        cnv.WriteBytes_8(buf, (int)dataOffset, m_InitOptions.BytesOrder_8Bytes);
                        break;

                    case ValueTypes.DT_UNIX:
                        // The cast to UInt32 truncates fractional seconds.
                        cnv.DWord0 = (UInt32)(val - S_DateTime_UnixBegin).TotalSeconds;
                        cnv.WriteBytes_4(buf, (int)dataOffset, m_InitOptions.BytesOrder_4Bytes);
                        break;
                }
                ok = true;
            }
            return ok;
        }
        /// <summary>
        /// If the block does not fit, nothing changes and the return value reflects the earlier
        /// load state. On success the result is 1, otherwise 0.
        /// </summary>
        public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
        {
            if (((int)dataOffset + this.DataSize) <= buf.Length)
            {
                // The DateTime constructors throw when the bytes give an impossible date, such as
                // month 0. DT_SpiGr also throws when the millisecond byte is above 199, because
                // 200*5 exceeds 999. The catch marks the value as not loaded and stores the error
                // text that GetFormattedValue then shows.
                try
                {
                    Convert8BytesBlock cnv = new Convert8BytesBlock();
                    switch (this.ValueType)
                    {
                        case ValueTypes.DT_AKO:
                            VariableValue = new DateTime(2000 + buf[dataOffset + 13], buf[dataOffset + 11],
                                buf[dataOffset + 9], buf[dataOffset + 5], buf[dataOffset + 3], buf[dataOffset + 1]);
                            break;

                        case ValueTypes.DT_SpiGr:
                            VariableValue = new DateTime(buf[dataOffset + 2] << 8 | buf[dataOffset + 3], buf[dataOffset + 1],
                                                    buf[dataOffset + 0], buf[dataOffset + 4], buf[dataOffset + 5],
                                                    buf[dataOffset + 6], buf[dataOffset + 7] * 5);
                            break;

                        case ValueTypes.Date_SpiGr:
                            VariableValue = new DateTime(buf[dataOffset + 2] << 8 | buf[dataOffset + 3], buf[dataOffset + 1],
                                                    buf[dataOffset + 0]);
                            break;

                        case ValueTypes.DateAndH_SpiGr:
                            VariableValue = new DateTime(2000 + buf[dataOffset + 2], buf[dataOffset + 1],
                                                    buf[dataOffset + 0], buf[dataOffset + 3], 0, 0);
                            break;

                        case ValueTypes.DT_SPUPG:
                            VariableValue = new DateTime(2000 + BCDConverter.BCDToByte(buf[dataOffset + 0]), BCDConverter.BCDToByte(buf[dataOffset + 1]),
                                                    BCDConverter.BCDToByte(buf[dataOffset + 2]), BCDConverter.BCDToByte(buf[dataOffset + 3]),
                                                    BCDConverter.BCDToByte(buf[dataOffset + 4]),
                                                    BCDConverter.BCDToByte(buf[dataOffset + 5]));
                            break;

                        // FromOADate throws for a double outside its range, which the same catch
                        // handles.
                        case ValueTypes.DT_OLE:
                            cnv.LoadBytes_8(buf, dataOffset, m_InitOptions.BytesOrder_8Bytes);
                            VariableValue = DateTime.FromOADate(cnv.Double0);
                            break;

                        case ValueTypes.DT_UNIX:
                            cnv.LoadBytes_4(buf, dataOffset, m_InitOptions.BytesOrder_4Bytes);
                            VariableValue = S_DateTime_UnixBegin.AddSeconds(cnv.DWord0);
                            break;
                    }
                    m_IsLoaded = true;
                    this.DataFormatErrorStr = null;
                }
                catch
                {
                    m_IsLoaded = false;
                    this.DataFormatErrorStr = "Неподходящие значения для даты/времени";
                }
            }

            return m_IsLoaded ? 1 : 0;
        }
        /// <summary>
        /// Returns true when no limit is set or when fValue does not parse. Each limit is parsed
        /// with the same FormatStr, and a limit that fails to parse is ignored. With min
        /// "2020.01.01 00:00:00", the value "2019.12.31 23:59:59" gives false.
        /// </summary>
        public override bool CheckMinMaxDiap(string fValue)
        {
            bool ok = true;
            if (!String.IsNullOrEmpty(this.MinimumValueStr) || !String.IsNullOrEmpty(this.MaximumValueStr))
            {
                object valObj = null;
                if (this.TryLoadFormattedValueAndWriteToBuf(fValue, null, 0, out valObj) && (valObj != null))
                {
                    bool fl = false;
                    object valObjMin = null, valObjMax = null;
                    if (!String.IsNullOrEmpty(this.MinimumValueStr) && this.TryLoadFormattedValueAndWriteToBuf(this.MinimumValueStr, null, 0, out valObjMin) && (valObjMin != null))
                        fl = (DateTime)valObj < (DateTime)valObjMin;
                    // The maximum is only checked if the value has not already fallen below the
                    // minimum.
                    if (!fl && !String.IsNullOrEmpty(this.MaximumValueStr) && this.TryLoadFormattedValueAndWriteToBuf(this.MaximumValueStr, null, 0, out valObjMax) && (valObjMax != null))
                        fl = (DateTime)valObj > (DateTime)valObjMax;
                    ok = !fl;
                }
            }
            return ok;
        }

        public override string DataTypeStr { get { return this.ValueType.ToString(); } }

        /// <summary>
        /// Writes Ticks as 8 little-endian bytes whatever ValueType is, and returns 8. If nothing
        /// is loaded it writes nothing and returns 0. buf and offset are passed by ref so
        /// S_RedirectIfBufTooSmall can replace them before the write.
        /// </summary>
        public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
        {
            int oSize = 0;
            outData_If_BufTooSmall = null;
            if (IsLoaded)
            {
                Convert8BytesBlock cnv = new Convert8BytesBlock();
                cnv.SignedQWord0 = this.VariableValue.Ticks;
                S_RedirectIfBufTooSmall(ref buf, ref offset, 8, ref outData_If_BufTooSmall);
                cnv.WriteBytes_8(buf, offset, BytesOrder.LE8_12345678);
                oSize = 8;
            }
            return oSize;
        }
        public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
        {
            object ret = null;
            // Accepted only if dataSize is 8, matching what ExportAsRAW always writes.
            if (dataSize == 8)
            {
                Convert8BytesBlock cnv = new Convert8BytesBlock();
                cnv.LoadBytes_8(buf, offset, BytesOrder.LE8_12345678);
                // The restored DateTime has DateTimeKind.Unspecified, because only ticks were
                // stored.
                ret = new DateTime(cnv.SignedQWord0);
            }
            return ret;
        }

        public override bool? UseSpecialEditingControlForView { get { return false; } }
        /// <summary>
        /// Formats any DateTime given, independent of the loaded value. For any other object it
        /// falls back to the decode error text or null.
        /// </summary>
        public override string GetFormattedValue(object valueObj)
        {
            string ret = null;
            if (valueObj is DateTime)
            {
                DateTime val = (DateTime)valueObj;
                if (String.IsNullOrEmpty(this.FormatStr))
                    ret = val.ToString();
                else
                    ret = val.ToString(FormatStr);
            }
            else
            if (!String.IsNullOrEmpty(this.DataFormatErrorStr))
                ret = this.DataFormatErrorStr;
            return ret;
        }
        public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
        {
            return new Forms.Form_ViewOrEditSlaveVarValue_DateTime(this, viewOnly);
        }
    }
}
