/*
 * Packs and unpacks single operation records as self-contained byte blocks. Each block has a
 * 16-bit length prefix, a fixed 22-byte area of numeric fields, a NUL-joined UTF-8 string block
 * and a trailing 16-bit CRC from SlaveDevice_UniModbus.S_GetCRC.
 * BP20_InfoFromROM_Calibrations.GetCalibrations decodes a list of such blocks, one per array,
 * keeping those that pass the ID and CRC checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
  class InfoFromROM_Calibration
  {
    const int C_RecordID = 103;

    public static readonly string[] OperationNames = new string[]{
      "Прочее", "Калибровка" , "Поверка" , "Повторная калибровка" , "Внеочередная поверка" };

    public static readonly string[] OperationResult = new string[]{
      "Нет данных", "НЕ ГОДЕН" , "ГОДЕН" };
    /// <summary>
    /// Dates are stored as whole seconds since this moment, which is also the default
    /// OperationDate.
    /// </summary>
    public static readonly DateTime DateUnixZero = new DateTime(1970, 1, 1);

    public int maxRecordSize;
    public int maxStringsSize;
    int dataSize_0;

    public int OperationCode;
    public DateTime OperationDate;
    public float MaxRatioErrorP;
    public int ResultCode;
    public string CheckLab;
    public string Metrolog;
    public string Info;

    public InfoFromROM_Calibration()
    {
      maxRecordSize = 256;
      dataSize_0 = 22;
      // dataSize_0 is the fixed area after the prefix. ID, operation code, date, float and result
      // use 11 of its 22 bytes, and the rest is zero padding. maxStringsSize comes to 256 − 22 − 6
      // = 228.
      maxStringsSize = maxRecordSize - dataSize_0 - 2 -2 - 2;
      OperationCode = 0;
      OperationDate = DateUnixZero;
      MaxRatioErrorP = float.NaN;
      ResultCode = 0;
      CheckLab = string.Empty;
      Metrolog = string.Empty;
      Info = string.Empty;
    }

    public byte[] Pack()
    {
      byte[] buf = null;
      int recordSize = 0;
      int offset = 0;
      int offStrSize = offset;
      string strInfo = string.Join("\u0000", new string[] { CheckLab, Metrolog, Info });
      int strInfoSize = Encoding.UTF8.GetByteCount(strInfo);
      // The array length is prefix (2) + fixed area (22) + string length (2) + strings + CRC (2).
      // Example: all strings empty join to two NULs, giving 30 bytes.
      recordSize = 2 + dataSize_0 + 2 + strInfoSize + 2;

      buf = new byte[recordSize];
      offset += 2; // Пакуется после записи содержимого

      Convert8BytesBlock CBB = new Convert8BytesBlock();

      buf[offset++] = C_RecordID;

      buf[offset++] = (byte)OperationCode;

      // The cast truncates the elapsed time to whole seconds.
      CBB.DWord0 = (uint)(OperationDate - DateUnixZero).TotalSeconds;
      CBB.WriteBytes_4(buf, offset, BytesOrder.LE4_1234);
      offset += 4;
      CBB.Float0 = MaxRatioErrorP;
      CBB.WriteBytes_4(buf, offset, BytesOrder.LE4_1234);
      offset += 4;
      buf[offset++] = (byte)ResultCode;

      // Zeroes the unused tail of the fixed area, buffer bytes 13 through 23.
      for (int i = 0; i < offStrSize + 2 + dataSize_0 - offset; i++)
        buf[offset + i] = 0;

      offset = offStrSize + 2 + dataSize_0;

      buf[offset++] = (byte)(strInfoSize & 0xFF);
      buf[offset++] = (byte)(strInfoSize >> 8);
      System.Text.Encoding.UTF8.GetBytes(strInfo, 0, strInfo.Length, buf, offset);
      offset += strInfoSize;

      // The prefix counts the fixed area, string length and strings, but not itself or the CRC;
      // for the empty example it is 26.
      recordSize = dataSize_0 + 2 + strInfoSize;

      buf[offStrSize] = (byte)(recordSize & 0xFF);
      buf[offStrSize+1] = (byte)(recordSize >> 8);
      // The CRC covers everything from the prefix through the last string byte and is appended low
      // byte first.
      int crc = SlaveDevice_UniModbus.S_GetCRC(buf, offStrSize, offset - offStrSize);
      buf[offset++] = (byte)(crc & 0xFF);
      buf[offset++] = (byte)(crc >> 8);

      return buf;
    }

    public static InfoFromROM_Calibration Unpack(byte[] buf, ref int offset)
    {
      InfoFromROM_Calibration InfoC = null;
      // vstep keeps the record start so the string block can be located from it.
      int vstep = offset;
      // Returns null with offset unchanged unless more than 4 bytes remain and the byte after the
      // prefix is the record ID 103.
      if ((buf != null) && ((buf.Length - offset) > 4) && ((buf[offset + 2] == C_RecordID)))
      {
        int recSize = buf[offset] | (buf[offset + 1] << 8);
        int fullSize = 2 + recSize + 2;
        // The CRC over the whole record, including the stored CRC, must be zero; otherwise null is
        // returned and offset is not moved.
        if ((fullSize <= (buf.Length - offset)) && (SlaveDevice_UniModbus.S_GetCRC(buf, offset, fullSize) == 0))
        {
          offset += 3;
          InfoC = new InfoFromROM_Calibration();
          InfoC.OperationCode = buf[offset++];
          Convert8BytesBlock CBB = new Convert8BytesBlock();
          CBB.LoadBytes_4(buf, offset, BytesOrder.LE4_1234);
          InfoC.OperationDate = DateUnixZero.AddSeconds(CBB.DWord0);
          offset += 4;
          CBB.LoadBytes_4(buf, offset, BytesOrder.LE4_1234);
          InfoC.MaxRatioErrorP = CBB.Float0;
          offset += 4;
          InfoC.ResultCode = buf[offset++];

          // Skips the zero padding to the string length, which sits 24 bytes after the record
          // start.
          offset = vstep + 2 + InfoC.dataSize_0; // +_Длина_Данных ; +_Поля CheckLab, Metrolog, Info;

          int strLength = buf[offset] | (buf[offset + 1] << 8);
          offset += 2;
          // If the strings do not fit, the numeric fields are kept and the three strings stay
          // empty.
          if ((offset + strLength) < buf.Length)
          {
            string strInfo = System.Text.Encoding.UTF8.GetString(buf, offset, strLength);
            offset += strLength;
            string[] strings = strInfo.Split('\u0000');
            if (strings.Length >= 3)
            {
              InfoC.CheckLab = strings[0];
              InfoC.Metrolog = strings[1];
              InfoC.Info = strings[2];
            }
          }
        }
      }
      return InfoC;
    }

    internal int GetDataSize()
    {
      string strInfo = string.Join("\u0000", new string[] { CheckLab, Metrolog, Info });
      int strInfoSize = Encoding.UTF8.GetByteCount(strInfo);
      // Equals the length of the array Pack returns.
      return 2 + dataSize_0 + 2 + strInfoSize + 2;
    }
  }

  class BP20_InfoFromROM_Calibrations
  {
    public readonly int MaxRecordSize;
    public readonly int MaxRecords;
    public readonly int UsedRecords;

    public List<InfoFromROM_Calibration> Info_Calibrations;

    public BP20_InfoFromROM_Calibrations()
    {
      // UsedRecords stays 0 with this constructor.
      MaxRecordSize = 256;
      MaxRecords = 16;
      Info_Calibrations = new List<InfoFromROM_Calibration>();
    }

    BP20_InfoFromROM_Calibrations(int _MaxRecordSize, int _MaxRecords, int _usedRecords,
            List<InfoFromROM_Calibration> _Info_Calibrations)
    {
      MaxRecordSize = _MaxRecordSize;
      MaxRecords = _MaxRecords;
      UsedRecords = _usedRecords;
      Info_Calibrations = _Info_Calibrations;
    }

    public static BP20_InfoFromROM_Calibrations GetCalibrations(int _MaxRecordSize,
          int _MaxRecords, int _usedRecords, List<byte[]> _CalibrationsData)
    {
      List<InfoFromROM_Calibration> _Info_Calibrations = new List<InfoFromROM_Calibration>();
      // Выжимка записей из _CalibrationsData
      int offset = 0;
      // Each array is decoded from offset 0, so one record per array. Arrays that fail the checks
      // are dropped, and the three limits are passed through as given.
      for (int i = 0; i < _CalibrationsData.Count; i++)
      {
        offset = 0;
        InfoFromROM_Calibration rcord = InfoFromROM_Calibration.Unpack(_CalibrationsData[i], ref offset);
        if (rcord != null)
          _Info_Calibrations.Add(rcord);
      }
      return new BP20_InfoFromROM_Calibrations( _MaxRecordSize, _MaxRecords, _usedRecords, _Info_Calibrations);
      
    }
  }

}
