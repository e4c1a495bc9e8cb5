/*
 * Represents an integer variable held in a slave device's memory: 8, 16, 32 or 64 bits, signed or
 * unsigned, or 8/16-bit BCD. LoadDataFromBuffer decodes bytes read from the device into
 * VariableValue, and GetValueObj, GetFormattedValue and the GetAs properties read that value. Text
 * typed by the user goes through TryLoadFormattedValueAndWriteToBuf, which parses it into
 * LastToWriteValue and hands that block to TryLoadValueAndWriteToBuf to be encoded into an
 * outgoing buffer. VariableValue always holds the decoded number, while LastToWriteValue holds the
 * value in the form the device expects, so BCD values are encoded there. ExportAsRAW and
 * LoadFromRAW save a loaded value as raw bytes and read it back.
 */
using System;
using System.Globalization;
using System.Linq;
using GALDELIX.Forms;

namespace GALDELIX.DataIO
{
  /// <summary>
  /// Marks the class as a variable type in the Integers group; the string is its display name.
  /// </summary>
  [IsSlaveVariableType(VarTypeGroupsEnum.Integers, "Целые числа (1,2,4,8 байт)")]
  class SlaveVar_Integer : ASlaveVariable
  {
    //=================================================================================================================

    public override System.Windows.Forms.Form GetSpecialViewAndEditingControl(bool viewOnly)
    {
      // A new form is built on every call, bound to this variable, and opened read-only when
      // viewOnly is true.
      return new GALDELIX.Forms.Form_ViewOrEditSlaveVarValue_Integer(this, viewOnly);
    }


    //=================================================================================================================
    public enum ValueTypes : uint
    {
      /// <summary>
      /// 8 bit BCD BE
      /// </summary>
      Bcd8 = 0x10008,

      /// <summary>
      /// 16 bit BCD BE
      /// </summary>
      Bcd16 = 0x10010,

      /// <summary>
      /// The low byte of each member is the bit width (0x08, 0x10, 0x20, 0x40), and the
      /// constructors pass it to the base class. 0x100 marks the signed types and 0x10000 marks
      /// BCD, so Int16 = 0x110 gives 16 bits and Bcd16 = 0x10010 also gives 16.
      /// </summary>
      UInt8 = 0x08,
      UInt16 = 0x10,
      UInt32 = 0x20,
      UInt64 = 0x40,

      Int8 = 0x108,
      Int16 = 0x110,
      Int32 = 0x120,
      Int64 = 0x140,
    }

    //=================================================================================================================

    public ValueTypes ValueType = ValueTypes.UInt8;

    /// <summary>
    /// The last value read from the device, stored decoded. For BCD types it holds the binary
    /// number, not the BCD bytes.
    /// </summary>
    protected Convert8BytesBlock VariableValue;

    /// <summary>
    /// Raw value 
    /// </summary>
    public ulong LastToWriteValueRaw { get { return LastToWriteValue.QWord0; } }

    /// <summary>
    /// The last value prepared for writing, in device form. For BCD types it holds the encoded
    /// bytes, so its raw value differs from VariableValueRaw for the same number.
    /// </summary>
    protected Convert8BytesBlock LastToWriteValue;

    /// <summary>
    /// Raw value 
    /// </summary>
    public ulong VariableValueRaw { get { return VariableValue.QWord0; } }


    /// <summary>
    /// When set, this object handles formatting and parsing text in place of FormatStr, and the hex
    /// handling below is skipped.
    /// </summary>
    public IRescale_Integer MyRescaler;

    public string VariableMinValueStr;
    public string VariableMaxValue;
    /// <summary>
    /// When set, it is ANDed into the whole 64-bit VariableValue after every read that passes the
    /// bounds check.
    /// </summary>
    public ulong? MaskAfterRead;

    #region Value properties
    //=============================================================================================================================================
    public int GetAsInt32
    {
      get
      {
        // Int32 has no case, so it keeps this default. Every other type overwrites it below.
        int value = VariableValue.SignedDWord0;
        switch (ValueType)
        {
          case ValueTypes.Int8: value = VariableValue.SignedByte0; break;
          case ValueTypes.Int16: value = VariableValue.SignedWord0; break;
          // Int64, UInt32 and UInt64 are narrowed by a cast to int, so values outside the int
          // range do not survive.
          case ValueTypes.Int64: value = (int)VariableValue.SignedQWord0; break;

          case ValueTypes.UInt8:
          case ValueTypes.Bcd8: value = VariableValue.Byte0; break;

          case ValueTypes.UInt16:
          case ValueTypes.Bcd16: value = VariableValue.Word0; break;

          case ValueTypes.UInt32: value = (int)VariableValue.DWord0; break;
          case ValueTypes.UInt64: value = (int)VariableValue.QWord0; break;
        }
        return value;
      }
    }

    public long GetAsInt64
    {
      get
      {
        // Only UInt64 values above long.MaxValue can lose their meaning here, because the cast to
        // long reinterprets them as negative.
        long value = VariableValue.SignedQWord0;
        switch (ValueType)
        {
          case ValueTypes.Int8: value = VariableValue.SignedByte0; break;
          case ValueTypes.Int16: value = VariableValue.SignedWord0; break;
          case ValueTypes.Int64: value = VariableValue.SignedQWord0; break;

          case ValueTypes.UInt8:
          case ValueTypes.Bcd8: value = VariableValue.Byte0; break;

          case ValueTypes.UInt16:
          case ValueTypes.Bcd16: value = VariableValue.Word0; break;

          case ValueTypes.Int32: value = VariableValue.SignedDWord0; break;
          case ValueTypes.UInt32: value = VariableValue.DWord0; break;
          case ValueTypes.UInt64: value = (long)VariableValue.QWord0; break;
        }
        return value;
      }
    }
    //=============================================================================================================================================

    public ulong GetAsUInt64_Raw
    {
      // This is the same 64-bit value as VariableValueRaw, including any bytes beyond DataSize.
      get { return VariableValue.QWord0; }
    }

    //=============================================================================================================================================

    public BytesOrder BytesOrder
    {
      get
      {
        // Any DataSize other than 4 or 8, including 1, reads the 2-byte order setting.
        BytesOrder bo = m_InitOptions.BytesOrder_2Bytes;
        switch (DataSize)
        {
          case 4: bo = m_InitOptions.BytesOrder_4Bytes; break;
          case 8: bo = m_InitOptions.BytesOrder_8Bytes; break;
        }
        return bo;
      }
      set
      {
        // For a 1-byte variable no case matches, so setting the order does nothing.
        switch (DataSize)
        {
          case 2: m_InitOptions.BytesOrder_2Bytes = value; break;
          case 4: m_InitOptions.BytesOrder_4Bytes = value; break;
          case 8: m_InitOptions.BytesOrder_8Bytes = value; break;
        }
      }
    }

    #endregion

    //=============================================================================================================================================

    public SlaveVar_Integer(uint _PackedByteAddress, ValueTypes valueType, BytesOrder bytesOrder, string _Name, string _FormatStr = null)
      : base(SegmentCellType.Byte, _PackedByteAddress, (uint)valueType & 0xFF, _Name, null, _FormatStr)
    {
      // The BytesOrder property picks the 2-, 4- or 8-byte slot by DataSize, so the order is
      // stored only in the slot that matches this type.
      this.ValueType = valueType;
      this.BytesOrder = bytesOrder;
    }

    //=============================================================================================================================================
    public SlaveVar_Integer(uint _PackedByteAddress, ValueTypes valueType, BytesOrder bytesOrder, string _Name, string measUnitStr, string _FormatStr)
      : base(SegmentCellType.Byte, _PackedByteAddress, (uint)valueType & 0xFF, _Name, measUnitStr, _FormatStr)
    {
      this.ValueType = valueType;
      this.BytesOrder = bytesOrder;
    }


    //=============================================================================================================================================

    public SlaveVar_Integer(SlaveVar_Integer src) : base(src.m_InitOptions, src.LinearBeginAddress, src.QuantityOfBits,
        (string.IsNullOrEmpty(src.Name) ? null : string.Copy(src.Name)), (string.IsNullOrEmpty(src.MeasUnitStr) ? null : string.Copy(src.MeasUnitStr)), (string.IsNullOrEmpty(src.FormatStr) ? null : string.Copy(src.FormatStr)))
    {
      // Byte order is not copied here because the base receives src.m_InitOptions. The current and
      // last written values are not copied either, and the same rescaler instance is shared with
      // the source.
      this.ValueType = src.ValueType;
      this.MyRescaler = src.MyRescaler;
      // The limits and default go through SetMaxMinAndDefault rather than plain field copies.
      // AutoUpdateOptions gets a new object built from the source's options.
      SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
      AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(src.AutoUpdateOptions);
      MaskAfterRead = src.MaskAfterRead;
    }

    //=============================================================================================================================================
    /// <summary>
    /// Конструктор для Форм - с настройками порядка байт
    /// </summary>
    /// <param name="_PackedByteAddress"></param>
    /// <param name="valueType"></param>
    /// <param name="initOptions"></param>
    /// <param name="_Name"></param>
    /// <param name="measUnitStr"></param>
    /// <param name="_FormatStr"></param>
    public SlaveVar_Integer(uint _PackedByteAddress,
      ValueTypes valueType,
      SlaveVariableInitOptions initOptions,
      string _Name,
      string measUnitStr = null,
      string _FormatStr = null
      )
      : base(initOptions, _PackedByteAddress, (uint)valueType & 0xFF, _Name, measUnitStr, _FormatStr)
    {
      // Byte order comes only from initOptions; this constructor does not touch the BytesOrder
      // property.
      this.ValueType = valueType;
    }


    public override ASlaveVariable GetVariableCopy()
    {
      // The copy constructor carries the settings but not the value, so the copy starts without
      // the values read or written by this instance.
      return new SlaveVar_Integer(this);
    }


    public override object GetValueObj()
    {
      object value = null;
      // Returns null when nothing is loaded. Otherwise the boxed CLR type matches ValueType, which
      // is the same type TryLoadValueAndWriteToBuf accepts, so the result can be written straight
      // back.
      if (this.IsLoaded)
      {
        switch (this.ValueType)
        {
          case ValueTypes.Int8: value = (object)VariableValue.SignedByte0; break;
          case ValueTypes.Int16: value = (object)VariableValue.SignedWord0; break;
          case ValueTypes.Int32: value = (object)VariableValue.SignedDWord0; break;
          case ValueTypes.Int64: value = (object)VariableValue.SignedQWord0; break;
          case ValueTypes.UInt8:
          // BCD values come out decoded, for example as a byte below 100, because
          // LoadDataFromBuffer decodes them before storing.
          case ValueTypes.Bcd8: value = (object)VariableValue.Byte0; break;

          case ValueTypes.UInt16:
          case ValueTypes.Bcd16: value = (object)VariableValue.Word0; break;

          case ValueTypes.UInt32: value = (object)VariableValue.DWord0; break;
          case ValueTypes.UInt64: value = (object)VariableValue.QWord0; break;
        }
      }
      return value;
    }


    public override string GetFormattedValue()
    {
      string fStr = null;

      if (this.IsLoaded)
      {
        // The rescaler replaces all of the formatting below, including the "0x" prefix.
        if (MyRescaler != null)
        {
          fStr = MyRescaler.GetFormattedValue(this);
        }
        else
        {
          switch (this.ValueType)
          {
            case ValueTypes.Int8: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.SignedByte0.ToString() : VariableValue.SignedByte0.ToString(this.FormatStr); break;
            case ValueTypes.Int16: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.SignedWord0.ToString() : VariableValue.SignedWord0.ToString(this.FormatStr); break;
            case ValueTypes.Int32: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.SignedDWord0.ToString() : VariableValue.SignedDWord0.ToString(this.FormatStr); break;
            case ValueTypes.Int64: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.SignedQWord0.ToString() : VariableValue.SignedQWord0.ToString(this.FormatStr); break;

            case ValueTypes.UInt8:
            case ValueTypes.Bcd8: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.Byte0.ToString() : VariableValue.Byte0.ToString(this.FormatStr); break;

            case ValueTypes.UInt16:
            case ValueTypes.Bcd16: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.Word0.ToString() : VariableValue.Word0.ToString(this.FormatStr); break;

            case ValueTypes.UInt32: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.DWord0.ToString() : VariableValue.DWord0.ToString(this.FormatStr); break;
            case ValueTypes.UInt64: fStr = string.IsNullOrEmpty(this.FormatStr) ? VariableValue.QWord0.ToString() : VariableValue.QWord0.ToString(this.FormatStr); break;
          }

          // The prefix is added only for the four plain unsigned types, and the format character
          // may appear anywhere in FormatStr. For example, a UInt16 holding 255 with FormatStr
          // "X4" gives "0x00FF". Signed and BCD types never get the prefix.
          if (!string.IsNullOrEmpty(this.FormatStr) && (this.ValueType == ValueTypes.UInt16 || this.ValueType == ValueTypes.UInt8 || this.ValueType == ValueTypes.UInt32 || this.ValueType == ValueTypes.UInt64))
            if (this.FormatStr.Contains('X') || this.FormatStr.Contains('x'))
            {
              fStr = "0x" + fStr;
            }
        }
      }
      return fStr;
    }

    //=============================================================================================================================================

    /// <summary>
    /// Если buf == null будет возвращено не булевое значение, а объект соответствующего типа. 
    /// Но если в объекте сидят Convert8BytesBlock будет возвращено как всегда: lastToWriteValue 
    /// </summary>
    /// <param name="fValue"></param>
    public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
    {
      // Parsed values land directly in fields of LastToWriteValue, so a successful call always
      // replaces the last value to write, even when buf is null.
      bool result = true;
      valueObj_IfBufIsNull = null;

      NumberStyles numberStyles = NumberStyles.Integer;

      if (MyRescaler != null)
      {
        // The rescaler may rewrite fValue into the plain integer text parsed below. In that case
        // numberStyles stays NumberStyles.Integer.
        result = MyRescaler.TryConvertFormattedValue(this, ref fValue);
      }
      else
      {
        // Bit 0x100 is clear for the unsigned and BCD types, so only those can be parsed as hex,
        // and only when FormatStr starts with x or X.
        if ((((uint)ValueType) & 0x100) == 0 && (!string.IsNullOrEmpty(FormatStr)))
        {
          if ((FormatStr[0] == 'x') || (FormatStr[0] == 'X'))
          {
            numberStyles = System.Globalization.NumberStyles.HexNumber;
            // A "0x" prefix is stripped only when it is followed by at least one character.
            // HexNumber parsing does not accept the prefix itself.
            if (fValue.Length > 2 && fValue[0] == '0')
            {
              if (fValue[1] == 'x' || fValue[1] == 'X')
              {
                fValue = fValue.Substring(2);
              }
            }
          }
        }
      }

      if (result)
        switch (this.ValueType)
        {
          case ValueTypes.Bcd8:
            {
              // Parsing alone accepts up to 255, so the < 100 test limits the value to two BCD
              // digits before it is encoded. Text such as "100" fails here.
              result = byte.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.Byte0) && (this.LastToWriteValue.Byte0 < 100);
              if (result) this.LastToWriteValue.Byte0 = BCDConverter.ByteToBCD8(this.LastToWriteValue.Byte0);
              break;
            }

          case ValueTypes.Bcd16:
            {
              // Four BCD digits allow 0 to 9999, so "10000" fails even though it fits in a ushort.
              result = ushort.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.Word0) && (this.LastToWriteValue.Word0 < 10000);
              if (result) this.LastToWriteValue.Word0 = BCDConverter.UInt16ToBCD16(this.LastToWriteValue.Word0);
              break;
            }

          case ValueTypes.Int8: result = sbyte.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.SignedByte0); break;
          case ValueTypes.Int16: result = short.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.SignedWord0); break;
          case ValueTypes.Int32: result = int.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.SignedDWord0); break;
          case ValueTypes.Int64: result = Int64.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.SignedQWord0); break;

          case ValueTypes.UInt8: result = byte.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.Byte0); break;
          case ValueTypes.UInt16: result = ushort.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.Word0); break;
          case ValueTypes.UInt32: result = uint.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.DWord0); break;
          case ValueTypes.UInt64: result = ulong.TryParse(fValue, numberStyles, null, out this.LastToWriteValue.QWord0); break;
        }

      if (result)
        if (buf != null)
        {
          // The block is passed as a Convert8BytesBlock, so TryLoadValueAndWriteToBuf writes it
          // as-is, without checking the type or encoding BCD again.
          result = TryLoadValueAndWriteToBuf(this.LastToWriteValue, buf, dataOffset);
        }
        else
        {
          // When buf is null, the parsed value is returned as a boxed object of the matching CLR
          // type, which is what CheckMinMaxDiap compares. Bcd8 and Bcd16 have no case here, so
          // they leave the object null.
          switch (this.ValueType)
          {
            case ValueTypes.Int8: valueObj_IfBufIsNull = (object)this.LastToWriteValue.SignedByte0; break;
            case ValueTypes.Int16: valueObj_IfBufIsNull = (object)this.LastToWriteValue.SignedWord0; break;
            case ValueTypes.Int32: valueObj_IfBufIsNull = (object)this.LastToWriteValue.SignedDWord0; break;
            case ValueTypes.Int64: valueObj_IfBufIsNull = (object)this.LastToWriteValue.SignedQWord0; break;
            case ValueTypes.UInt8: valueObj_IfBufIsNull = (object)this.LastToWriteValue.Byte0; break;
            case ValueTypes.UInt16: valueObj_IfBufIsNull = (object)this.LastToWriteValue.Word0; break;
            case ValueTypes.UInt32: valueObj_IfBufIsNull = (object)this.LastToWriteValue.DWord0; break;
            case ValueTypes.UInt64: valueObj_IfBufIsNull = (object)this.LastToWriteValue.QWord0; break;
          }
        }
      return result;
    }



    //=============================================================================================================================================
    /// <summary>
    /// Загружает переменную (вычитывает из внешнего по отношению к переменной буфера)
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="dataOffset"></param>
    public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
    {
      // Cleared first, so a read that fails the bounds check or the BCD digit check leaves the
      // variable not loaded.
      m_IsLoaded = false;
      // Unlike TryLoadValueAndWriteToBuf, a buffer that is too short returns 0 here rather than
      // failing.
      if ((dataOffset + this.DataSize) <= buf.Length)
      {
        if (ValueType == ValueTypes.Bcd8 || ValueType == ValueTypes.Bcd16)
        {
          switch (ValueType)
          {
            case ValueTypes.Bcd8:
              {
                // Bcd8 takes the byte at dataOffset directly, with no byte-order handling.
                VariableValue.Byte0 = buf[dataOffset];
                VariableValue.Byte0 = BCDConverter.BCDToByte(VariableValue.Byte0);
                // A decoded value of 100 or more means the bytes were not valid two-digit BCD, and
                // the variable is marked not loaded.
                m_IsLoaded = VariableValue.Byte0 < 100;
              }
              break;
            case ValueTypes.Bcd16:
              {
                VariableValue.LoadBytes_2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
                VariableValue.Word0 = BCDConverter.BCDToUInt16(VariableValue.Word0);
                m_IsLoaded = VariableValue.Word0 < 10000;
              }
              break;
          }
        }
        else
        {
          switch (this.ValueType)
          {
            case ValueTypes.UInt8:
            case ValueTypes.Int8:
              {
                // The plain 8-bit types, unlike Bcd8, use the 2-byte order setting to pick the
                // byte.
                VariableValue.LoadByte_FromReg2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
              }
              break;
            case ValueTypes.UInt16:
            case ValueTypes.Int16:
              {
                VariableValue.LoadBytes_2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
                break;
              }
            case ValueTypes.UInt32:
            case ValueTypes.Int32:
              {
                VariableValue.LoadBytes_4(buf, dataOffset, m_InitOptions.BytesOrder_4Bytes);
                break;
              }

            case ValueTypes.UInt64:
            case ValueTypes.Int64:
              {
                VariableValue.LoadBytes_8(buf, dataOffset, m_InitOptions.BytesOrder_8Bytes);
                break;
              }

          }
          // The non-BCD types are always marked loaded once the bounds check passes.
          m_IsLoaded = true;
        }

        // The mask is applied after decoding, so for BCD it acts on the binary number. It is also
        // applied when the BCD check failed.
        if (MaskAfterRead.HasValue)
        {
          VariableValue.QWord0 &= MaskAfterRead.Value;
        }
      }
      // Reports 1 when a value was loaded and 0 otherwise.
      return ((m_IsLoaded) ? (1) : (0));
    }



    //=============================================================================================================================================
    /// <summary>
    /// TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset).
    /// </summary>
    /// <param name="_Value"></param>
    /// <param name="buf"></param>
    /// <param name="dataOffset"></param>
    public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
    {
      // The bounds check comes before any change, so a short buffer leaves LastToWriteValue as it
      // was.
      if ((dataOffset + this.DataSize) > buf.Length) return false;

      bool anyValueLoaded = false;

      if (_Value is Convert8BytesBlock)
      {
        // A block is taken as the final device form, with no type match, range check or BCD
        // encoding. TryLoadFormattedValueAndWriteToBuf and LoadFromRAW's output rely on this.
        LastToWriteValue = (Convert8BytesBlock)_Value;
        anyValueLoaded = true;
      }
      else
      {
        // Starting from a fresh block keeps bytes from an earlier value out of
        // LastToWriteValueRaw.
        LastToWriteValue = new Convert8BytesBlock();

        switch (ValueType)
        {
          case ValueTypes.Bcd8:
            // The boxed type must match exactly. A Bcd8 variable given a boxed int 42 fails, and
            // so does a UInt16 variable given an int.
            if (_Value is byte)
            {
              LastToWriteValue.Byte0 = (byte)_Value;
              // The assignment both stores the range result and guards the encoding. A byte of 100
              // or more leaves anyValueLoaded false, so nothing is written.
              if (anyValueLoaded = LastToWriteValue.Byte0 < 100)
              {
                LastToWriteValue.Byte0 = BCDConverter.ByteToBCD8(LastToWriteValue.Byte0);
              }
            }
            break;

          case ValueTypes.Bcd16:
            if (_Value is ushort)
            {
              LastToWriteValue.Word0 = (ushort)_Value;
              if (anyValueLoaded = LastToWriteValue.Word0 < 10000)
              {
                LastToWriteValue.Word0 = BCDConverter.UInt16ToBCD16(LastToWriteValue.Word0);
              }
            }
            break;
          case ValueTypes.Int8: if (_Value is sbyte) { LastToWriteValue.SignedByte0 = (sbyte)_Value; anyValueLoaded = true; } break;
          case ValueTypes.Int16: if (_Value is short) { LastToWriteValue.SignedWord0 = (short)_Value; anyValueLoaded = true; } break;
          case ValueTypes.Int32: if (_Value is int) { LastToWriteValue.SignedDWord0 = (int)_Value; anyValueLoaded = true; } break;
          case ValueTypes.Int64: if (_Value is long) { LastToWriteValue.SignedQWord0 = (long)_Value; anyValueLoaded = true; } break;

          case ValueTypes.UInt8: if (_Value is byte) { LastToWriteValue.Byte0 = (byte)_Value; anyValueLoaded = true; } break;
          case ValueTypes.UInt16: if (_Value is ushort) { LastToWriteValue.Word0 = (ushort)_Value; anyValueLoaded = true; } break;
          case ValueTypes.UInt32: if (_Value is uint) { LastToWriteValue.DWord0 = (uint)_Value; anyValueLoaded = true; } break;
          case ValueTypes.UInt64: if (_Value is ulong) { LastToWriteValue.QWord0 = (ulong)_Value; anyValueLoaded = true; } break;
        }
      }

      if (anyValueLoaded)
      {
        switch (ValueType)
        {
          case ValueTypes.UInt8:
          case ValueTypes.Int8:
          case ValueTypes.Bcd8:
            // One-byte types are written at dataOffset with no byte-order handling. Wider types
            // use the order slot that matches their size.
            buf[dataOffset] = LastToWriteValue.Byte0;
            break;
          case ValueTypes.UInt16:
          case ValueTypes.Int16:
          case ValueTypes.Bcd16:
            LastToWriteValue.WriteBytes_2(buf, dataOffset, m_InitOptions.BytesOrder_2Bytes);
            break;
          case ValueTypes.UInt32:
          case ValueTypes.Int32:
            LastToWriteValue.WriteBytes_4(buf, dataOffset, m_InitOptions.BytesOrder_4Bytes);
            break;
          case ValueTypes.UInt64:
          case ValueTypes.Int64:
            LastToWriteValue.WriteBytes_8(buf, dataOffset, m_InitOptions.BytesOrder_8Bytes);
            break;
        }
      }
      // False means the object's type did not match ValueType or a BCD value was out of range. In
      // either case buf is untouched.
      return anyValueLoaded;
    }

    public override bool CheckMinMaxDiap(string fValue)
    {
      bool result = true;

      // With no limits set, any text passes without being parsed.
      if (!(string.IsNullOrEmpty(MinimumValueStr) && string.IsNullOrEmpty(MaximumValueStr)))
      {
        object valueObjToCompare;

        // A null buf makes this parse only. It still overwrites LastToWriteValue, and so do the
        // minimum and maximum parses below, so after this check LastToWriteValueRaw holds a limit
        // rather than fValue. Text that fails to parse leaves result true, so this method judges
        // only the range.
        if (this.TryLoadFormattedValueAndWriteToBuf(fValue, null, 0, out valueObjToCompare))
        {
          // The BCD types return a null object from the parse, which skips the comparisons and
          // leaves result true.
          if (valueObjToCompare != null)
          {
            bool notAllowedValue = false;
            object minValueObj = null, maxValueObj = null;

            // The limits are parsed the same way as the input, with FormatStr or the rescaler.
            // Under a hex format, a maximum of "FF" therefore means 255.
            if (!String.IsNullOrEmpty(MinimumValueStr))
              if (TryLoadFormattedValueAndWriteToBuf(MinimumValueStr, null, 0, out minValueObj))
                if (minValueObj != null)
                {
                  switch (ValueType)
                  {
                    // Each comparison unboxes to the exact type returned for ValueType. For
                    // example, a UInt8 with minimum "10" rejects the input "5".
                    case ValueTypes.Int8: notAllowedValue = (sbyte)valueObjToCompare < (sbyte)minValueObj; break;
                    case ValueTypes.Int16: notAllowedValue = (short)valueObjToCompare < (short)minValueObj; break;
                    case ValueTypes.Int32: notAllowedValue = (int)valueObjToCompare < (int)minValueObj; break;
                    case ValueTypes.Int64: notAllowedValue = (Int64)valueObjToCompare < (Int64)minValueObj; break;

                    case ValueTypes.UInt8:
                    case ValueTypes.Bcd8: notAllowedValue = (byte)valueObjToCompare < (byte)minValueObj; break;

                    case ValueTypes.UInt16:
                    case ValueTypes.Bcd16: notAllowedValue = (ushort)valueObjToCompare < (ushort)minValueObj; break;

                    case ValueTypes.UInt32: notAllowedValue = (uint)valueObjToCompare < (uint)minValueObj; break;
                    case ValueTypes.UInt64: notAllowedValue = (ulong)valueObjToCompare < (ulong)minValueObj; break;
                  }
                }

            // The maximum is checked only when the minimum passed. For a UInt8 with limits 10 and
            // 200, the input "250" passes the minimum and fails here.
            if (!notAllowedValue)
            {
              if (!String.IsNullOrEmpty(MaximumValueStr))
                if (TryLoadFormattedValueAndWriteToBuf(MaximumValueStr, null, 0, out maxValueObj))
                  if (maxValueObj != null)
                  {
                    switch (ValueType)
                    {
                      case ValueTypes.Int8: notAllowedValue = (sbyte)valueObjToCompare > (sbyte)maxValueObj; break;
                      case ValueTypes.Int16: notAllowedValue = (short)valueObjToCompare > (short)maxValueObj; break;
                      case ValueTypes.Int32: notAllowedValue = (int)valueObjToCompare > (int)maxValueObj; break;
                      case ValueTypes.Int64: notAllowedValue = (Int64)valueObjToCompare > (Int64)maxValueObj; break;

                      case ValueTypes.UInt8:
                      case ValueTypes.Bcd8: notAllowedValue = (byte)valueObjToCompare > (byte)maxValueObj; break;

                      case ValueTypes.UInt16:
                      case ValueTypes.Bcd16: notAllowedValue = (ushort)valueObjToCompare > (ushort)maxValueObj; break;

                      case ValueTypes.UInt32: notAllowedValue = (uint)valueObjToCompare > (uint)maxValueObj; break;
                      case ValueTypes.UInt64: notAllowedValue = (ulong)valueObjToCompare > (ulong)maxValueObj; break;
                    }
                  }
            }
            result = !notAllowedValue;
          }
        }
      }
      return result;
    }


    public override string DataTypeStr
    {
      // The enum member name, for example "Bcd16" or "UInt32".
      get { return ValueType.ToString(); }
    }


    /// <summary>
    /// Returns the number of bytes written, or 0 when nothing is loaded. When buf has no room for
    /// DataSize bytes at offset, the bytes go to outData_If_BufTooSmall instead.
    /// </summary>
    public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
    {
      int quantityOfWriteBytes = 0;
      outData_If_BufTooSmall = null;
      if (IsLoaded)
      {
        // When nothing is loaded, nothing is written and 0 is returned.
        quantityOfWriteBytes = (int)DataSize;
        S_RedirectIfBufTooSmall(ref buf, ref offset, quantityOfWriteBytes, ref outData_If_BufTooSmall);
        switch (ValueType)
        {
          case ValueTypes.UInt8:
          case ValueTypes.Int8:
          case ValueTypes.Bcd8:
            // BCD values are exported decoded, as held in VariableValue.
            buf[offset] = VariableValue.Byte0;
            break;
          case ValueTypes.UInt16:
          case ValueTypes.Int16:
          case ValueTypes.Bcd16:
            // 16-bit values are written low byte first whatever BytesOrder_2Bytes says. The 32-
            // and 64-bit cases below also use fixed little-endian orders, so the exported bytes do
            // not depend on the device settings.
            buf[offset] = VariableValue.Byte0;
            buf[offset + 1] = VariableValue.Byte1;
            break;
          case ValueTypes.UInt32:
          case ValueTypes.Int32:
            VariableValue.WriteBytes_4(buf, offset, BytesOrder.LE4_1234);// backcompatible with old ufg.bin files
            break;
          case ValueTypes.UInt64:
          case ValueTypes.Int64:
            VariableValue.WriteBytes_8(buf, offset, BytesOrder.LE8_12345678);// backcompatible with old ufg.bin files;
            quantityOfWriteBytes = 8;
            break;
        }
      }

      return quantityOfWriteBytes;
    }

    /// <summary>
    /// The raw data is returned as a Convert8BytesBlock in device form, so that
    /// TryLoadValueAndWriteToBuf writes it back unchanged. ExportAsRAW stores BCD values decoded,
    /// so they are encoded again here. A size other than DataSize returns null.
    /// </summary>
    public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
    {
      object valueOut = null;
      if (dataSize == DataSize)
      {
        Convert8BytesBlock rawToLoad = new Convert8BytesBlock();
        // The bytes are read with no byte-order argument, and dataSize bytes from offset are
        // assumed present. Only the size check above guards the call.
        rawToLoad.LoadBytes(buf, offset, dataSize);
        if (ValueType == ValueTypes.Bcd8) rawToLoad.Byte0 = BCDConverter.ByteToBCD8(rawToLoad.Byte0);
        if (ValueType == ValueTypes.Bcd16) rawToLoad.Word0 = BCDConverter.UInt16ToBCD16(rawToLoad.Word0);
        valueOut = rawToLoad;
      }
      return valueOut;
    }

    public bool IsSigned
    {
      get
      {
        // BCD types count as unsigned.
        return ValueType == ValueTypes.Int16 || ValueType == ValueTypes.Int32 || ValueType == ValueTypes.Int64 || ValueType == ValueTypes.Int8;
      }
    }
  }
}
