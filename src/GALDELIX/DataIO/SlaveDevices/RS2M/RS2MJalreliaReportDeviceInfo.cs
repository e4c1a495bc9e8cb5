/*
 * Requests a device's identification with the UniModbus Report Slave Id command and turns the
 * reply into a three-row table of label/value pairs (device name, serial number, firmware version)
 * in ServerIdValues, which the Device* properties read back. WriteCommandToSndBuf builds the
 * request, and ProcessAnswer checks the reply. On success, ProcessAnswer passes the payload to
 * LoadRawInfo and sets newTrNumber to -1. A failed answer increments a retry counter, and reaching
 * m_MaxRetriesHPTr also sets newTrNumber to -1.
 */
using System;

namespace GALDELIX.DataIO.SlaveDevices.RS2M
{
  //Протокол опроса - UniModbus, запрос Report Slave Id
  class RS2MJalreliaReportDeviceInfo : HPTask_DeviceReport
  {
      public override string DeviceName
      {
          get
          {
              // Returns null until LoadRawInfo has filled the table, or when it has too few rows;
              // column 1 holds the value and column 0 its label.
              if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 0) return null;
              return ServerIdValues[0, 1];
          }
      }
      public override string DeviceSerialNum
      {
          get
          {
              if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 1) return null;
              return ServerIdValues[1, 1];
          }
      }
      public override string DeviceMtrFWVer
      {
          get
          {
              if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 2) return null;
              return ServerIdValues[2, 1];
          }
      }
      /// <summary>
      /// Reads the same row as DeviceMtrFWVer, so both properties report the one version string.
      /// </summary>
      public override string DeviceNonMtrFWVer
      {
          get
          {
              if (ServerIdValues == null || ServerIdValues.GetLength(0) <= 2) return null;
              return ServerIdValues[2, 1];
          }
      }

      private string m_IdStr;
      public string LoadRawInfo(byte[] buf, int dataOffset, int dataSize)
      {
          string rV = null;
          int idLength;
          // Only a payload with 144 and 66 at offsets 0 and 1 and 255 at offset 8 is parsed; any
          // other payload returns the "unknown block" message.
          if(buf[dataOffset + 0] == 144 && buf[dataOffset + 1] == 66 && buf[dataOffset + 8] == 255)
          {
              // The identifier text runs from offset 9 up to the first zero byte at or after it
              // and must be non-empty; if no zero exists, IndexOf gives -1 and the test fails.
              if ((idLength = Array.IndexOf<byte>(buf, 0, dataOffset + 9)) > dataOffset + 9)
              {
                  // Decodes the identifier with code page 1251 (Windows Cyrillic).
                  m_IdStr = System.Text.Encoding.GetEncoding(1251).GetString(buf, dataOffset + 9, idLength - (dataOffset + 9));
                  Convert8BytesBlock _tempUl;
                  // QWord0 is cleared first so the two unset bytes stay zero; bytes at offsets 7
                  // down to 2 go into Byte0..Byte5, and QWord0 then gives the serial number.
                  _tempUl.QWord0 = 0;
                  _tempUl.Byte0 = buf[dataOffset + 7];
                  _tempUl.Byte1 = buf[dataOffset + 6];
                  _tempUl.Byte2 = buf[dataOffset + 5];
                  _tempUl.Byte3 = buf[dataOffset + 4];
                  _tempUl.Byte4 = buf[dataOffset + 3];
                  _tempUl.Byte5 = buf[dataOffset + 2];
                  //m_IdStr - "СОКОЛ-М v.x.xx"
                  int separatorPos = m_IdStr.IndexOf(" v.");
                  // Text such as "ABC v.1.02" gives name "ABC" and version "1.02"; without " v."
                  // past position 0, the table is left unchanged and null is still returned.
                  if (separatorPos > 0)
                  {
                      ServerIdValues = new string[3, 2];
                      ServerIdValues[0, 0] = "Прибор";
                      ServerIdValues[0, 1] = m_IdStr.Substring(0, separatorPos);
                      ServerIdValues[1, 0] = "Заводской номер";
                      ServerIdValues[1, 1] = _tempUl.QWord0.ToString();
                      ServerIdValues[2, 0] = "Версия ПО";
                      ServerIdValues[2, 1] = m_IdStr.Substring(separatorPos + 3);
                  }
              }
              else rV = "Неизвестный блок";
          }else rV = "Неизвестный блок";
          return rV;
      }

      //по завершениии транзакции, в случае низкого уровня качества связи, могут последовать новые попытки повторить запрос с той же целью
      private readonly int m_MaxRetriesHPTr = 1;
      public RS2MJalreliaReportDeviceInfo(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
          :base(src, trBeginCallback, trDoneCallback, tag)
      {
          EnableStandartReport_TrBegin = false;
          EnableStandartReport_TrDone = false;
      }

      public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
      {
          int rVal = _trNumber;
          trDescr = null;
          _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
          int bytesToSend = 0;
          _FirstAnswerBlockSize = 0;
          // The device fills sndBuf and may adjust the timeout and expected first block size;
          // returning 0 means nothing is sent.
          bool done = ((SlaveDevice_UniModbus)TaskSource).MakeADU_ReportSlaveId(globalTickMS, sndBuf, ref bytesToSend, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

          trDescr = "Запрос сведений об устройстве...";
          if (!done) return 0;
          return bytesToSend;
      }


      public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
      {
          var xsrc = (SlaveDevice_UniModbus)TaskSource;
          TransactionResult res = TransactionResult.Undefined;
          // When newTrNumber is 0, this value is replaced by the packet check below.
          if (receivedBytes == 0) res = TransactionResult.NoAnswer;
          if (newTrNumber == 0)
          {
              res = xsrc.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
          }

          if(res == TransactionResult.Done)
          {
              // The payload starts two bytes past PDUOffset, and the byte at PDUOffset+1 is passed
              // as its size.
              LoadRawInfo(rcvBuf, xsrc.PDUOffset + 2, rcvBuf[xsrc.PDUOffset + 1]);
              m_retryCnt = 0;
              newTrNumber = -1;
          }
          else if(res != TransactionResult.Undefined)
          {
              //Retry type algorithm
              ++m_retryCnt;//counter of failures
              // With the limit at 1, the first failure stops further attempts; a success resets
              // the counter.
              if (m_retryCnt >= m_MaxRetriesHPTr)
              {
                  newTrNumber = -1;
              }
          }
          return res;
      }
  }
}
