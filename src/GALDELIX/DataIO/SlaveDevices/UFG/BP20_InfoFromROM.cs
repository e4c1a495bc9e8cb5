/*
 * Converts a set of device records to and from one flat byte block, and back again. The block
 * holds two user records and one meter-unit record, each with its own nested address, then a
 * little-endian length prefix and a CRC32 trailer. BP20_InfoFromROM_Passport.PackToBuffer sizes
 * the block from each record's GetPackedSize. It then calls Pack on the abonent, provider and
 * meter-unit records in that order, each starting where the previous one ended. Unpack reads them
 * back in the same order through a shared ref offset. Text fields are UTF-8 strings joined with
 * NUL characters, and the address is a sub-record with ID 101.
 */
using System;
using System.Linq;
using System.Text;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
  /// <summary>
  /// Единая запись для адреса.
  /// Хранится в 2-х байтах под длину записи, после 1-го байта ID записи.
  /// В самих данных слова разделены 0x00.
  /// Коды записей:
  /// 101 - Адрес
  /// </summary>
  class BP20_ROMINFO_AddressRecord
  {
    /// <summary>
    /// Both Pack methods write this ID in front of the packed address; the readers compare against
    /// the literal 0x65, which is the same value.
    /// </summary>
    public const int C_RecordID = 101;
    public string Header; // Заголовок/служебное название
    public string Country; //  "Страна",    // 1
    public string Region; //  "Регион",    // 2
    public string Village; //  "Населённый пункт",    // 3
    public string Area; //  "Микрорайон",    // 4
    public string Street; //  "Улица",    // 5
    public string House; //  "Дом",   // 6
    public string OfficeOrApartment; //  "Офис/квартира",   // 7
    public string Appendix; //  "Дополнительно"    // 8

    /// <summary>
    /// An address left at these defaults packs to eight NUL separators, which is 8 UTF-8 bytes.
    /// </summary>
    public BP20_ROMINFO_AddressRecord()
    {
      Header = string.Empty;
      Country = string.Empty;
      Region = string.Empty;
      Village = string.Empty;
      Area = string.Empty;
      Street = string.Empty;
      House = string.Empty;
      OfficeOrApartment = string.Empty;
      Appendix = string.Empty;
    }

    public string GetPacked()
    {
      // The field order here is the order UnpackFrom assigns back. A NUL inside any field adds an
      // extra part, and UnpackFrom then rejects the whole address.
      return string.Join("\u0000", new string[] { Header, Country, Region, Village, Area, Street, House, OfficeOrApartment, Appendix });
    }

    /// <summary>
    /// Загрузка состояния из упакованной строки
    /// </summary>
    /// <param name="packStr"></param>
    public static BP20_ROMINFO_AddressRecord UnpackFrom(string packStr)
    {
      // Returns null for a null or empty string, and for any string that does not split into
      // exactly nine parts.
      BP20_ROMINFO_AddressRecord R = null;
      if (!string.IsNullOrEmpty(packStr))
      {
        string[] subStr = packStr.Split('\u0000');
        if (subStr.Length == 9)
        {
          R = new BP20_ROMINFO_AddressRecord();
          R.Header = subStr[0];
          R.Country = subStr[1];
          R.Region = subStr[2];
          R.Village = subStr[3];
          R.Area = subStr[4];
          R.Street = subStr[5];
          R.House = subStr[6];
          R.OfficeOrApartment = subStr[7];
          R.Appendix = subStr[8];
        }
      }

      return R;
    }
  }

  /// <summary>
  /// Информация пользователя прибора
  /// </summary>
  class BP20_InfoFromROM_User
  {
    const int C_RecordID = 91;

    public string Name; // 1
    public string INN; // 2
    public string Telephone; // 3
    public BP20_ROMINFO_AddressRecord PostAddress; // 4

    public BP20_InfoFromROM_User()
    {
      Name = string.Empty;
      INN = string.Empty;
      Telephone = string.Empty;
      PostAddress = new BP20_ROMINFO_AddressRecord();
    }

    public int GetPackedSize()
    {
      // Must match what Pack writes: ID and 0x64 bytes (2), text length (2), text, address ID (1),
      // address length (2), address. Example: Name "A" with the rest empty gives text "A\0\0" of 3
      // bytes and an 8-byte empty address, so 2+2+3+1+2+8 = 18.
      string textFields = string.Join("\u0000", new string[] { Name, INN, Telephone });
      string packedAddress = PostAddress.GetPacked();
      int textSize = Encoding.UTF8.GetByteCount(textFields);
      int addressSize = Encoding.UTF8.GetByteCount(packedAddress);
      int resultSize = 2 + 2 + textSize + 1 + 2 + addressSize;
      return resultSize;
    }

    /// <summary>
    /// Упаковка записи в буфер.
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public int Pack(byte[] buf, int offset, int endDataArea)
    {
      int recordSize = 0;

      string textFields = string.Join("\u0000", new string[] { Name, INN, Telephone });
      string packedAddress = PostAddress.GetPacked();
      int textSize = Encoding.UTF8.GetByteCount(textFields);
      int addressSize = Encoding.UTF8.GetByteCount(packedAddress);
      int resultSize = 2 + 2 + textSize + 1 + 2 + addressSize;
      recordSize = resultSize;

      // Nothing is written unless the record is strictly smaller than the space from offset to
      // endDataArea; otherwise 0 is returned. The caller adds the return value to place the next
      // record, so a 0 makes the next record start at this same offset.
      if (recordSize < (endDataArea - offset))
      {
        buf[offset++] = C_RecordID;
        buf[offset++] = 0x64;
        // Lengths are stored low byte first, then high byte.
        buf[offset++] = (byte)(textSize & 0xFF);
        buf[offset++] = (byte)(textSize >> 8);
        // GetBytes takes a character count but writes textSize bytes, so offset advances by the
        // byte count rather than by textFields.Length.
        System.Text.Encoding.UTF8.GetBytes(textFields, 0, textFields.Length, buf, offset);
        offset += textSize;

        buf[offset++] = (BP20_ROMINFO_AddressRecord.C_RecordID);
        buf[offset++] = (byte)(addressSize & 0xFF);
        buf[offset++] = (byte)(addressSize >> 8);
        System.Text.Encoding.UTF8.GetBytes(packedAddress, 0, packedAddress.Length, buf, offset);
        offset += addressSize;
      }
      else
        recordSize = 0;
      return recordSize;
    }

    /// <summary>
    /// Декодирование записи.
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static BP20_InfoFromROM_User Unpack(byte[] buf, ref int offset)
    {
      BP20_InfoFromROM_User User = null;
      // Returns null with offset unchanged when fewer than seven bytes remain or the ID and 0x64
      // bytes do not match. If the header matches but the text does not fit, offset has already
      // moved 4 bytes and null is still returned.
      if ((buf != null) && ((buf.Length - offset) > 6) && (buf[offset] == C_RecordID) && (buf[offset + 1] == 0x64))
      {
        int textFieldsSize = (int)(buf[offset + 2] | (buf[offset + 3] << 8));
        offset += 4;
        if ((offset + textFieldsSize) < buf.Length)
        {
          User = new BP20_InfoFromROM_User();
          string textFields = System.Text.Encoding.UTF8.GetString(buf, offset, textFieldsSize);
          offset += textFieldsSize;
          // Загружаем адрес
          if (((offset + 3) < buf.Length) && (buf[offset] == 0x65))
          {
            // The address is optional. When the byte after the text is not 0x65, the user keeps
            // its empty address and offset stays just past the text.
            int addressFieldsSize = (int)(buf[offset + 1] | (buf[offset + 2] << 8));
            offset += 3;
            if ((addressFieldsSize > 0) && ((addressFieldsSize + offset) < buf.Length))
            {
              string strAddress = System.Text.Encoding.UTF8.GetString(buf, offset, addressFieldsSize);
              // A null from UnpackFrom, for text that is not exactly nine parts, replaces the
              // default empty address.
              User.PostAddress = BP20_ROMINFO_AddressRecord.UnpackFrom(strAddress);
            }
            // Offset moves past the declared address length even when the address was not decoded,
            // so the next reader starts after it.
            offset += addressFieldsSize;
          }
          string[] allUserFields = textFields.Split('\u0000');
          // Fewer than three parts leaves Name, INN and Telephone empty; parts beyond the third
          // are ignored.
          if (allUserFields.Length >= 3)
          {
            User.Name = allUserFields[0];
            User.INN = allUserFields[1];
            User.Telephone = allUserFields[2];
          }
        }
      }
      return User;
    }
  }

  /// <summary>
  /// Информация о поверке/калибровке прибора
  /// </summary>
  class BP20_InfoFromROM_MeterUnit
  {
    const int C_RecordID = 92;
    public string Name; // 1
    public string Telephone; // 2
    public string Information; // 3
    public BP20_ROMINFO_AddressRecord PostAddress; // 4

    public BP20_InfoFromROM_MeterUnit()
    {
      Name = string.Empty;
      Telephone = string.Empty;
      Information = string.Empty;
      PostAddress = new BP20_ROMINFO_AddressRecord();
    }

    public int GetPackedSize()
    {
      // Same layout and size formula as the user record, with Name, Telephone and Information as
      // the text part.
      string strMeterUnitFields = string.Join("\u0000", new string[] { Name, Telephone, Information });
      string strPostAddress = PostAddress.GetPacked();
      int meterUnitFieldsSize = Encoding.UTF8.GetByteCount(strMeterUnitFields);
      int addressFieldsSize = Encoding.UTF8.GetByteCount(strPostAddress);
      int resultSize = 2 + 2 + meterUnitFieldsSize + 1 + 2 + addressFieldsSize;
      return resultSize;
    }

    /// <summary>
    /// Упаковка записи в буфер.
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public int Pack(byte[] buf, int offset, int endDataArea)
    {
      int recordSize = 0;

      string strMeterUnitFields = string.Join("\u0000", new string[] { Name, Telephone, Information });
      string strPostAddress = PostAddress.GetPacked();
      int meterUnitFieldsSize = Encoding.UTF8.GetByteCount(strMeterUnitFields);
      int addressFieldsSize = Encoding.UTF8.GetByteCount(strPostAddress);
      int resultSize = 2 + 2 + meterUnitFieldsSize + 1 + 2 + addressFieldsSize;
      recordSize = resultSize;
      // This check also accepts a record that exactly fills the remaining space. On rejection
      // nothing is written and 0 is returned.
      if (recordSize <= (endDataArea - offset))
      {
        buf[offset++] = C_RecordID;
        buf[offset++] = 0x64;
        buf[offset++] = (byte)(meterUnitFieldsSize & 0xFF);
        buf[offset++] = (byte)(meterUnitFieldsSize >> 8);
        System.Text.Encoding.UTF8.GetBytes(strMeterUnitFields, 0, strMeterUnitFields.Length, buf, offset);
        offset += meterUnitFieldsSize;
        buf[offset++] = (byte)(BP20_ROMINFO_AddressRecord.C_RecordID);
        buf[offset++] = (byte)(addressFieldsSize & 0xFF);
        buf[offset++] = (byte)(addressFieldsSize >> 8);
        System.Text.Encoding.UTF8.GetBytes(strPostAddress, 0, strPostAddress.Length, buf, offset);
        offset += addressFieldsSize;
      }
      else
        recordSize = 0;
      return recordSize;
    }

    /// <summary>
    /// Декодирование записи.
    /// </summary>
    /// <param name="buf"></param>
    /// <param name="offset"></param>
    /// <returns></returns>
    public static BP20_InfoFromROM_MeterUnit Unpack(byte[] buf, ref int offset)
    {
      BP20_InfoFromROM_MeterUnit MeterUnit = null;
      // Same header checks, address handling and offset movement as BP20_InfoFromROM_User.Unpack;
      // only the meaning of the three text parts differs.
      if ((buf != null) && ((buf.Length - offset) > 6) && (buf[offset] == C_RecordID) && (buf[offset + 1] == 0x64))
      {
        int meterUnitFieldsSize = (int)(buf[offset + 2] | (buf[offset + 3] << 8));
        offset += 4;
        if ((offset + meterUnitFieldsSize) < buf.Length)
        {
          MeterUnit = new BP20_InfoFromROM_MeterUnit();
          string strMeterUnitFields = System.Text.Encoding.UTF8.GetString(buf, offset, meterUnitFieldsSize);
          offset += meterUnitFieldsSize;
          // Загружаем адрес
          if (((offset + 3) < buf.Length) && (buf[offset] == 0x65))
          {
            int addressFieldsSize = (int)(buf[offset + 1] | (buf[offset + 2] << 8));
            offset += 3;
            if ((addressFieldsSize > 0) && ((addressFieldsSize + offset) < buf.Length))
            {
              string strAddress = System.Text.Encoding.UTF8.GetString(buf, offset, addressFieldsSize);
              MeterUnit.PostAddress = BP20_ROMINFO_AddressRecord.UnpackFrom(strAddress);
            }
            offset += addressFieldsSize;
          }
          string[] allUserFields = strMeterUnitFields.Split('\u0000');
          if (allUserFields.Length >= 3)
          {
            MeterUnit.Name = allUserFields[0];
            MeterUnit.Telephone = allUserFields[1];
            MeterUnit.Information = allUserFields[2];
          }
        }
      }
      return MeterUnit;
    }
  }

  /// <summary>
  /// Полная упаковка информации во зранение.
  /// </summary>
  class BP20_InfoFromROM_Passport
  {
    /// <summary>
    /// The whole packed block, including prefix and CRC, must be strictly smaller than this for
    /// PackToBuffer to succeed.
    /// </summary>
    public readonly int StorageCapacity;
    public readonly int MediaSize;

    public BP20_InfoFromROM_User Info_Abonent;
    public BP20_InfoFromROM_User Info_Provider;
    public BP20_InfoFromROM_MeterUnit Info_MeterUnit;

    public BP20_InfoFromROM_Passport(int _StorageCapacity, int _MediaSize)
    {
      StorageCapacity = _StorageCapacity;
      MediaSize = _MediaSize;
      Info_Abonent = new BP20_InfoFromROM_User();
      Info_Provider = new BP20_InfoFromROM_User();
      Info_MeterUnit = new BP20_InfoFromROM_MeterUnit();
    }

    /// <summary>
    /// Used by Unpack to wrap the three decoded records.
    /// </summary>
    BP20_InfoFromROM_Passport(int _StorageCapacity, int _MediaSize,
      BP20_InfoFromROM_User info_Abonent, BP20_InfoFromROM_User info_Provider, BP20_InfoFromROM_MeterUnit infoFromROM_MeterUnit)
    {
      StorageCapacity = _StorageCapacity;
      MediaSize = _MediaSize;
      Info_Abonent = info_Abonent;
      Info_Provider = info_Provider;
      Info_MeterUnit = infoFromROM_MeterUnit;
    }

    public bool PackToBuffer(out byte[] buf)
    {
      buf = null;
      bool doPackSuccess = false;
      // The 6 extra bytes are the 2-byte length prefix and the 4-byte CRC32 trailer.
      int packedSize = 6 +
          Info_Abonent.GetPackedSize() + Info_Provider.GetPackedSize() + Info_MeterUnit.GetPackedSize();
      // When the block would not fit, the method returns false and buf stays null.
      if (packedSize < StorageCapacity)
      {

        buf = new byte[packedSize];
        // Bytes no record writes stay 0xFF. A prefix reading 0xFFFF is what Unpack reports as an
        // empty passport.
        for (int i = 0; i < packedSize; buf[i++] = 0xFF) ;
        int offset = 0;
        // Reserving the last 4 bytes keeps records from overwriting the CRC.
        int endDataArea = buf.Length - 4;

        offset += 2;

        int AbonentSize = Info_Abonent.Pack(buf, offset, endDataArea);
        int ProviderSize = Info_Provider.Pack(buf, offset + AbonentSize, endDataArea);
        int UnitSize = Info_MeterUnit.Pack(buf, offset + AbonentSize + ProviderSize, endDataArea);

        // The prefix counts only record bytes. Example: three 18-byte records give 54, stored as
        // 0x36 0x00, with the CRC in bytes 56 to 59 of a 60-byte buffer.
        packedSize = AbonentSize + ProviderSize + UnitSize;
        buf[0] = (byte)(packedSize & 0xFF);
        buf[1] = (byte)(packedSize >> 8);
        Convert8BytesBlock CBBcrc = new Convert8BytesBlock();
        // The CRC32 covers the prefix and the records, packedSize + 2 bytes from the start, and is
        // stored little-endian right after them.
        CBBcrc.DWord0 = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(buf, 0, packedSize + 2);
        CBBcrc.WriteBytes_4(buf, packedSize + 2, BytesOrder.LE4_1234);
        packedSize += 6;
        doPackSuccess = true;
      }
      return doPackSuccess;
    }

    /// <summary>
    /// Checks only the length prefix and the CRC, without decoding records. The block passes when
    /// the prefix leaves room for the 6 overhead bytes and the CRC over prefix, records and stored
    /// CRC together is zero.
    /// </summary>
    public static bool TryUnpack(int storageCapacity, int mediaSize,
        byte[] buf, int _offset)
    {
      bool unpackSuccess = false;
      int packedSize = (int)buf[_offset] | (int)(buf[_offset + 1] << 8);
      if (packedSize < (buf.Length - _offset - 6))
      {
        Convert8BytesBlock CBBcrc = new Convert8BytesBlock();
        CBBcrc.DWord0 = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(buf, _offset, packedSize + 6);
        unpackSuccess = (CBBcrc.DWord0 == 0);
      }
      return unpackSuccess;
    }

    public static BP20_InfoFromROM_Passport Unpack(int storageCapacity, int mediaSize,
                  byte[] buf, int _offset, out string errorMsg, out bool _infoIsEmpty, out bool _infoIsDamaged)
    {
      BP20_InfoFromROM_Passport Passport = null;
      errorMsg = null;
      _infoIsEmpty = false;
      _infoIsDamaged = false;
      int packedSize = (int)buf[_offset] | (int)(buf[_offset + 1] << 8);
      // A 0xFFFF prefix fails this check unless buf extends more than 65541 bytes past _offset. It
      // then falls through to the empty case below.
      if (packedSize < (buf.Length - _offset - 6))
      {
        Convert8BytesBlock CBBcrc = new Convert8BytesBlock();
        CBBcrc.DWord0 = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(buf, _offset, packedSize + 6);
        // Same zero-CRC acceptance rule as TryUnpack.
        if (CBBcrc.DWord0 == 0)
        {
          int offset = _offset + 2;
          // The records must be read in the order PackToBuffer wrote them; each call advances the
          // shared offset for the next.
          BP20_InfoFromROM_User Abonent = BP20_InfoFromROM_User.Unpack(buf, ref offset);
          BP20_InfoFromROM_User Provider = BP20_InfoFromROM_User.Unpack(buf, ref offset);
          BP20_InfoFromROM_MeterUnit MeterUnit = BP20_InfoFromROM_MeterUnit.Unpack(buf, ref offset);

          // A null from any reader means a header or length did not match. It is reported as
          // unidentified data, without setting the damaged flag.
          if ((Abonent != null) && (Provider != null) && (MeterUnit != null))
          {
            // This constructor sets MediaSize from the mediaSize that was passed.
            Passport = new BP20_InfoFromROM_Passport(storageCapacity, mediaSize,
                 Abonent, Provider, MeterUnit);
          }
          else
          {
            errorMsg = "Данные не идентифицированы";
          }
        }
        else
        {
          errorMsg = "Блок данных повреждён";
          // The damaged flag is set only when the CRC check fails.
          _infoIsDamaged = true;
        }
      }
      else if (packedSize == 0xFFFF)
      {
        _infoIsEmpty = true;
        errorMsg = "Паспорт не заполнен";
      }
      else
      {
        errorMsg = "Неизвестный блок данных";
      }
      return Passport;
    }

  }
}
