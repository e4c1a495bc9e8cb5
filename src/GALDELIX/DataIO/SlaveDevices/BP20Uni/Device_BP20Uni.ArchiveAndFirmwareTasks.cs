/*
 * Holds nested task classes of Device_BP20Uni that read the event archive, read data-archive
 * channel info and describe a firmware block. ChangeParamValueInfo turns the raw parameter bytes
 * of an event into text of the form "'Name' с old на new". It steps an offset through the byte
 * array as each typed value is used up. MyHPTask_ReadEventArchiveRecord_Impl_fw43 takes its
 * selection from the previous task and writes the journal id and first index in one combined
 * Modbus read/write transaction. It then reads a block of records back and turns them into
 * SingleJournalRecord items. MyHPTask_ReadDataArchiveInfo_Uni may write a password first, then
 * reads subgroups and builds a one-channel DeviceDataArchiveInfo after the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Базовый (в перспективе обобщающий) клас для всех вычислителей типа "BP10Uni" (БДЕТ.0004.000)
    /// </summary>
    abstract partial class Device_BP20Uni: SlaveDevice_UniModbus
	{
        #region ==== надстройка перезагрузки архива событий в ver.4.3

        internal partial class MyHPTask_ReadEventArchiveRecord_Impl : HPTask_ReadEventsArchiveRecord_UniReport_v3
        {

            #region ******** просто типы параметров из события, все в одном месте *****************


            /// <summary>
            /// Chooses how S_GetInfo decodes a value; each member has an explicit integer and its
            /// own branch in that switch, with TWaitConnect and TConnection sharing one branch.
            /// </summary>
            private enum ChangeParamTypeEnum : int
            {
              uint8 = 0,
              uint16 = 1,
              uint32 = 2,
              float32 = 3,
              TDateTime = 4,
              TDateTime_Unix = 5,
              e_uint16_OnOff = 6,
              e_uint16_4163 = 7,
              e_uint16_4164 = 8,
              ASCII = 9,
              PhoneBCD = 10,
              TWaitConnect = 11,
              TConnection = 12,
              IPAddr_v4 = 13,
              pwdlevel16 = 14,
              bridge_bp20_16 = 15,
              e_uint16_6195 = 16,
              e_uint16_6401 = 17,
              HartStr16 = 18,
              HartStr64 = 19
              
            }


            /// <summary>
            /// Describes one changeable parameter by display name, decoding type and hex flag, and
            /// renders its new and optional old value from an event's raw bytes.
            /// </summary>
            private class ChangeParamValueInfo
            {
                /// <summary>
                /// Affects only the uint8, uint16 and uint32 branches, which then print "0x" and
                /// zero-padded uppercase hex of 2, 4 or 8 digits.
                /// </summary>
                public readonly bool IsHex;
                public readonly string Name;
                public readonly string Format;
                public readonly ChangeParamTypeEnum ChangeParamType;

                #region ---- информация о типах параметров --------

                /// <summary>
                /// Decodes one value starting at dataRAW[offset] and moves offset past the bytes it
                /// used, so a second call on the same offset reads the next value. size goes only
                /// to the variable-length helpers and to the hex dumps. Multi-byte numbers are put
                /// together in the byte orders from m_InitOptions_Reg. Example: uint8 with byte
                /// 0x1F gives "0x1F" when IsHex and "31" otherwise, and offset grows by 1.
                /// </summary>
                static string S_GetInfo(ChangeParamValueInfo paramInfo, byte[] dataRAW, ref int offset, int size)
                {
                    String retVal = null;
                    // LoadBytes_2/LoadBytes_4 fill this buffer, and Word0, DWord0 and Float0 read
                    // the same bytes back as different types.
                    Convert8BytesBlock valBuf = new Convert8BytesBlock();
                    
                    switch (paramInfo.ChangeParamType)
                    { 
                      case ChangeParamTypeEnum.uint8:
                          retVal = paramInfo.IsHex ? ("0x" + dataRAW[offset].ToString("X2")) : dataRAW[offset].ToString();
                          offset++;
                          break; 
                      case ChangeParamTypeEnum.uint16:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          retVal = paramInfo.IsHex ? ("0x" + valBuf.Word0.ToString("X4")) : valBuf.Word0.ToString();
                          offset += 2;
                          break; 
                      case ChangeParamTypeEnum.uint32:
                          valBuf.LoadBytes_4(dataRAW, offset, m_InitOptions_Reg.BytesOrder_4Bytes);
                          retVal = paramInfo.IsHex ? ("0x" + valBuf.DWord0.ToString("X8")) : valBuf.DWord0.ToString();
                          offset += 4;
                          break;
                      case ChangeParamTypeEnum.float32:
                          valBuf.LoadBytes_4(dataRAW, offset, m_InitOptions_Reg.BytesOrder_4Bytes);
                          retVal = valBuf.Float0.ToString();
                          offset += 4;
                          break;
                      // offset moves by 8 whatever GetDatetimeFromData actually read.
                      case ChangeParamTypeEnum.TDateTime:
                          retVal = GetDatetimeFromData(dataRAW, offset, size);
                          offset += 8;
                          break;
                      case ChangeParamTypeEnum.TDateTime_Unix:
                          valBuf.LoadBytes_4(dataRAW, offset, m_InitOptions_Reg.BytesOrder_4Bytes);
                          // The unsigned 32-bit value counts seconds from 1970-01-01 with no
                          // time-zone conversion; for example 86400 gives "1970.01.02 00:00:00".
                          DateTime DTTemp = new DateTime(1970, 1, 1).AddSeconds((double)valBuf.DWord0);
                          retVal = DTTemp.ToString("yyyy.MM.dd HH:mm:ss");
                          offset += 4;
                          break;
                      case ChangeParamTypeEnum.e_uint16_OnOff:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          // Only zero gives "ВЫКЛ"; any nonzero word gives "ВКЛ".
                          retVal = (valBuf.Word0 == 0) ? "ВЫКЛ": "ВКЛ";
                          offset += 2;
                          break;
                      case ChangeParamTypeEnum.e_uint16_4163:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          // Words 0 to 3 map to four fixed texts; any other word is shown as its
                          // decimal number.
                          switch (valBuf.Word0)
                          {
                            case 0:
                              retVal = @"Прямая линейная";
                              break;
                            case 1:
                              retVal = @"Обратная линейная";
                              break;
                            case 2:
                              retVal = @"Прямая корнеизвлекающая";
                              break;
                            case 3:
                              retVal = @"Обратная корнеизвлекающая";
                              break;
                            default:
                              retVal = valBuf.Word0.ToString();
                              break;
                          }
                          offset += 2;
                          break;
                      case ChangeParamTypeEnum.e_uint16_4164:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          retVal = (valBuf.Word0 == 0) ? "Низкий (3,7мА или 0,37В)" : "Высокий (22,1мА или 2,21В)";
                          offset += 2;
                          break;
                      case ChangeParamTypeEnum.e_uint16_6195:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          // The word indexes S_MeasUnitOfPressure only when it is below the array
                          // length; a word equal to or above the length is printed as a number.
                          retVal = (valBuf.Word0 < S_MeasUnitOfPressure.Length) ? S_MeasUnitOfPressure[valBuf.Word0] : valBuf.Word0.ToString();
                          offset += 2;
                          break;
                      case ChangeParamTypeEnum.e_uint16_6401:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          // The raw word is handed to GetRealyOutsInfo, whose text becomes the
                          // result.
                          retVal = GetRealyOutsInfo(valBuf.Word0);
                          offset += 2;
                          break;
                      case ChangeParamTypeEnum.ASCII:
                          // offset moves by the number of characters returned; a null or empty
                          // result leaves offset where it was.
                          retVal = GetParamValue_ASCII(dataRAW, offset, size);
                          if (!string.IsNullOrEmpty(retVal))
                            offset += retVal.Length;
                          break;
                      case ChangeParamTypeEnum.PhoneBCD:
                          // This branch leaves offset unchanged, so an old-value decode in GetInfo
                          // starts at the same position.
                          retVal = GetPhoneNumberFromBCD(dataRAW, offset, size);
                          break;
                      case ChangeParamTypeEnum.TWaitConnect:
                      case ChangeParamTypeEnum.TConnection:
                          // This type reads the two bytes just before offset; with offset below 2
                          // there are none, so the size bytes are dumped as hex and offset stays
                          // put.
                          if (offset < 2)
                          {
                              retVal = "0x" + BitConverter.ToString(dataRAW, offset, size).Replace("-", string.Empty);
                          }
                          else
                          {
                              // The two preceding bytes are joined high byte first, with no
                              // m_InitOptions_Reg ordering, and bit 0x0080 picks the form:
                              // preceding bytes 0x00,0x80 give 0x0080 and the phone form, while
                              // 0x80,0x00 give 0x8000 and the address form.
                              bool isPhone = ((dataRAW[offset - 2] << 8 | dataRAW[offset - 1]) & (int)0x0080) != 0;
                              if (isPhone)
                              {
                                  retVal = GetPhoneNumberFromBCD(dataRAW, offset, size);
                              }
                              else
                              {
                                  // The address text comes from the first four bytes. The 2-byte
                                  // word at offset + 4, plus 44, is appended to it as a decimal
                                  // number; a word of 100 appends "144".
                                  retVal = GetIPAddrV4(dataRAW, offset, size);

                                  valBuf.LoadBytes_2(dataRAW, offset + 4, m_InitOptions_Reg.BytesOrder_2Bytes);
                                  retVal += (valBuf.Word0 + 44);

                              }
                              // Both the phone and the address form count as six bytes.
                              offset += 6;
                          }
                          break;
                      case ChangeParamTypeEnum.IPAddr_v4:
                          retVal = GetIPAddrV4(dataRAW, offset, size);
                          offset += 4;
                          break;
                      case ChangeParamTypeEnum.pwdlevel16:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          // Example: word 3 gives "Уровень 3".
                          retVal = "Уровень " + valBuf.Word0;
                          offset += 2;
                          break;
                      case ChangeParamTypeEnum.bridge_bp20_16:
                          valBuf.LoadBytes_2(dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes);
                          retVal = (valBuf.Word0 == 0) ? "ВЫКЛЮЧЕН" : "ВКЛЮЧЕН";
                          offset += 2;
                          break;
                      // Both HART string types are decoded and advanced exactly like ASCII.
                      case ChangeParamTypeEnum.HartStr16:
                      case ChangeParamTypeEnum.HartStr64:
                          retVal = GetParamValue_ASCII(dataRAW, offset, size);
                          if (!string.IsNullOrEmpty(retVal))
                              offset += retVal.Length;
                          break;
                      default:
                          // Every enum member has its own case, so only an integer cast from
                          // outside the enum gets here; it dumps size bytes as uppercase hex
                          // without dashes and leaves offset unchanged.
                          retVal = "0x" + BitConverter.ToString(dataRAW, offset, size).Replace("-", string.Empty);
                          break;
                    }
                    return retVal; 
                }


                /// <summary>
                /// isHex defaults to false, so callers that leave it out get decimal output.
                /// </summary>
                public ChangeParamValueInfo(String _Name, ChangeParamTypeEnum _ChangeParamType, bool isHex = false)
                {
                  this.Format = null; 
                  this.IsHex = isHex;
                  this.Name = _Name; 
                  this.ChangeParamType = _ChangeParamType;
                }

                /// <summary>
                /// Decodes the new value first. If hasOldValue is set and at least four bytes
                /// remain after it, the old value is decoded from the rest, with the remaining
                /// length as size. offset is a copy here, so the caller's value does not change.
                /// Example: uint16 named P with new 5 and old 3 gives "'P' с 3 на 5"; without an
                /// old value it gives "'P' на 5". If the new value decodes to null, the result is
                /// null.
                /// </summary>
                public String GetInfo(byte[] dataRAW, int offset, int size, bool hasOldValue)
                {
                    String retVal = null;
                    String infoOld = null;
                    String infoNew = S_GetInfo(this, dataRAW, ref offset, size);
                    // The four-byte test counts to the end of the whole array and does not depend
                    // on the type, so a uint8 new value followed by only two bytes gets no old
                    // value.
                    if (hasOldValue && (dataRAW.Length - offset) >= 4)
                    {
                        infoOld = S_GetInfo(this, dataRAW, ref offset, dataRAW.Length - offset);
                    }
                    
                    if (infoNew != null)
                    {
                        if (infoOld != null)
                            retVal = string.Format("'{0}' с {1} на {2}", Name, infoOld, infoNew);
                        else 
                            retVal = string.Format("'{0}' на {1}", Name, infoNew);
                    }
                    return retVal;
                }


                #endregion

            }

            #endregion

        }

        #endregion

        #region === надстройки, вызываемые для БП20.UNI внутри 43 прошивок ===

        /// <summary>
        /// Reads the event records with indexes from MyTask_IdxBegin up to, but not including,
        /// MyTask_IdxEnd in one transaction, and exposes them through GetRecordsInfo.
        /// </summary>
        internal class MyHPTask_ReadEventArchiveRecord_Impl_fw43 : HPTask_ReadEventsArchiveRecord_UniReport_v3
        {
            internal const int C_MaxRecordsPerTransaction = 5;
            protected readonly ushort JournalId;
            #region ---- блоки инфы о выборке ------


            /// <summary>
            /// These three figures are copied unchanged from the previous task, so a chain of
            /// record tasks carries the same selection.
            /// </summary>
            protected readonly int m_QuantityOfRecords;
            protected readonly int m_FirstIndexOfArchive;
            protected readonly int m_QuantityItemsOfArchive;

            /// <summary>
            /// Range of the previous record task in the chain; both are zero when the chain starts
            /// from the date-based info task.
            /// </summary>
            protected readonly int PrevTask_IdxBegin;
            protected readonly int PrevTask_IdxEnd;

            /// <summary>
            /// Begin is inclusive and End exclusive: the record count is End - Begin, and the
            /// description prints End - 1 as the last index.
            /// </summary>
            protected int MyTask_IdxBegin;
            protected int MyTask_IdxEnd;

            #endregion


            #region --- перегруженные члены

            /// <summary>
            /// Cast from TaskSource in the constructor; it is null when the source is not a
            /// Device_BP20Uni.
            /// </summary>
            private Device_BP20Uni m_DeviceBP20; // кастим в нём один раз
            /// <summary>
            /// Write subgroup for the archive-type and first-index registers; it stays null unless
            /// grouping gives exactly one subgroup.
            /// </summary>
            public SubGroupWriteTask m_WriteSettings;
            public SlaveVar_Integer m_R2500_ArchType_Var; 
            public SlaveVar_Integer  m_R2500_IdxOfFirstRec_Var;

            /// <summary>
            /// The single read subgroup that holds every record register; it stays null when
            /// grouping gives zero or several subgroups.
            /// </summary>
            public SubGroupReadTask m_ReadIntervalInfo;

            /// <summary>
            /// Created on the first decoded record, so GetRecordsInfo returns null when no record
            /// was decoded.
            /// </summary>
            private System.Collections.Generic.List<SingleJournalRecord>
                m_ReadedRecords;


                public override System.Collections.Generic.IList<SingleJournalRecord> GetRecordsInfo()
                {
                    return m_ReadedRecords;
                }


            #endregion


            /// <summary>
            /// Takes the selection from prevTaskRef when it is a
            /// MyHPTask_ReadEventArchiveInfoByDate_fw403 or another task of this class; any other
            /// type leaves the readonly figures at zero. It then builds the write subgroup that
            /// selects the journal and first index, and the read subgroup for the record block.
            /// </summary>
            public MyHPTask_ReadEventArchiveRecord_Impl_fw43(HighPriorityTask prevTaskRef, int myTaskIdx_Begin, int myTaskIdx_End) :
                base(prevTaskRef.TaskSource, prevTaskRef, prevTaskRef.Callback_TransactionBegin, prevTaskRef.Callback_TransactionDone)
            {
                // получаем инфу о записях
                m_DeviceBP20 = prevTaskRef.TaskSource as Device_BP20Uni;
                MyHPTask_ReadEventArchiveRecord_Impl_fw43 PrevEA43 = prevTaskRef as MyHPTask_ReadEventArchiveRecord_Impl_fw43;
                MyHPTask_ReadEventArchiveInfoByDate_fw403 ArchInfoTaskByDate = prevTaskRef as MyHPTask_ReadEventArchiveInfoByDate_fw403;

                if (ArchInfoTaskByDate != null)
                {
                    JournalId = ArchInfoTaskByDate.JournalId;
                    m_QuantityOfRecords = ArchInfoTaskByDate.m_QuantityOfRecords; // кол-во записей в выборке
                    // From the date-based task the first archive index is taken from its sub-range
                    // start, m_FirstIndexOfSubDiapazon.
                    m_FirstIndexOfArchive = ArchInfoTaskByDate.m_FirstIndexOfSubDiapazon; // первый индекс архива
                    m_QuantityItemsOfArchive = ArchInfoTaskByDate.m_QuantityItemsOfArchive; // кол-во записей в архиве

                    PrevTask_IdxBegin = 0;
                    PrevTask_IdxEnd = 0;

                }

                if(PrevEA43 != null)
                {
                    JournalId = PrevEA43.JournalId;
                    m_QuantityOfRecords = PrevEA43.m_QuantityOfRecords; // кол-во записей в выборке
                    m_FirstIndexOfArchive = PrevEA43.m_FirstIndexOfArchive; // первый индекс архива
                    m_QuantityItemsOfArchive = PrevEA43.m_QuantityItemsOfArchive; // кол-во записей в архиве

                    PrevTask_IdxBegin = PrevEA43.MyTask_IdxBegin;
                    PrevTask_IdxEnd = PrevEA43.MyTask_IdxEnd;

                }


                // The caller supplies this range; it sets both the written first index and the
                // number of records read back.
                MyTask_IdxBegin = myTaskIdx_Begin;
                MyTask_IdxEnd = myTaskIdx_End;

                // генерим конечные переменные

                 m_R2500_ArchType_Var = new SlaveVar_Integer(

                                                                0x32509, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Тип архива",  null);
                // Both selection registers are UInt16 with BE2_21 order, and the second sits right
                // after the first.
                m_R2500_IdxOfFirstRec_Var = new SlaveVar_Integer(

                                                                0x3250A, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Индекс записи",  null);

                 // Both are word cells with write access, so they can go into the write half of
                 // the combined request.
                 m_R2500_ArchType_Var.CellStoreType = SegmentCellType.Word;
                 m_R2500_ArchType_Var.SetReadWriteAccess(true, true);

                 m_R2500_IdxOfFirstRec_Var.CellStoreType = SegmentCellType.Word;
                 m_R2500_IdxOfFirstRec_Var.SetReadWriteAccess(true, true);

                 // The begin index is cast to ushort, so only its low 16 bits are written.
                 System.Collections.Generic.KeyValuePair<ASlaveVariable, Object> [] WriteValArray = new System.Collections.Generic.KeyValuePair<ASlaveVariable, Object>[]
                   { new System.Collections.Generic.KeyValuePair<ASlaveVariable,Object>(m_R2500_ArchType_Var, JournalId),
                     new System.Collections.Generic.KeyValuePair<ASlaveVariable,Object>(m_R2500_IdxOfFirstRec_Var, (ushort) MyTask_IdxBegin),
                    };

                    System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<ASlaveVariable, Object>> LostVars;


                    // Groups the two variables into write subgroups; any variable that cannot be
                    // placed is returned in LostVars.
                    System.Collections.Generic.IList<SubGroupWriteTask>  writeTaskList = SubGroupWriteTask.GetSubgroupsFromListOfVariables(m_DeviceBP20, WriteValArray,
                                      out LostVars);

                 // Anything other than exactly one subgroup leaves m_WriteSettings null.
                 if ((writeTaskList != null) && (writeTaskList.Count ==1))
                     m_WriteSettings = writeTaskList[0];



                // собственно модбас-переменные, ничо умнее не приходит в голову - только блоком по 5 записей за чтение

                int LocCalc = MyTask_IdxEnd - MyTask_IdxBegin;

                // Each record takes 16 registers (index 1, time 2, code 1, parameter code 1,
                // values 11) and 15 variables. Example: range 10 to 13 gives 3 records, 48
                // registers and 45 variables.
                System.Collections.Generic.List<ASlaveVariable>  SL_ListRef = new System.Collections.Generic.List<ASlaveVariable>();

                // The read block starts at the same register as the written first index, so each
                // record begins with its own index.
                uint StartModbusReg = 0x3250A;

                // LocCalc of zero or less adds no variables.
                for (int ii = 0; ii < LocCalc; ii++)
                {
                    SL_ListRef.Add(new SlaveVar_Integer(
                               StartModbusReg, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Индекс записи",  null)
                           );

                    StartModbusReg++;

                    // время
                    SL_ListRef.Add(new SlaveVar_DateTime(
                                StartModbusReg, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Дата/время записи",  null)
                            );
                    // The DT_UNIX date variable covers two registers.
                    StartModbusReg += 2;

                    // код события/уровень доступа
                    SL_ListRef.Add(new SlaveVar_Integer(
                              StartModbusReg, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Код события/уросень доступа",  null)
                          );
                    // ProcessAnswer splits this word into the high byte (level) and the low byte
                    // (event code).
                    StartModbusReg ++;

                    // Биты 15…8 = уровень доступа (0…15), 
                    
                    // код параметра (какой параметр меняли)
                    SL_ListRef.Add(new SlaveVar_Integer(
                               StartModbusReg, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Код параметра",  null)
                           );

                    StartModbusReg++;
                    
                    // 11 слов значения параметра
                    for (int jj = 0; jj < 11; jj++)
                    {
                      // Eleven raw words that ProcessAnswer later unpacks into 22 parameter bytes.
                      SL_ListRef.Add(new SlaveVar_Integer(
                                StartModbusReg, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Параметр" + jj, null)
                            );
                      StartModbusReg++;
                      
                    }

                }


                // All record variables are word cells that can be read but not written.
                foreach (ASlaveVariable lSV_I in SL_ListRef)
                {
                    lSV_I.CellStoreType = SegmentCellType.Word;
                    lSV_I.SetReadWriteAccess(true, false);
                }


                // Groups the record variables for reading; only a result of exactly one subgroup
                // is used.
                System.Collections.Generic.IList<SubGroupReadTask> readTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(m_DeviceBP20,
                                           0,
                                           SL_ListRef
                                           );
                                

                if ((readTaskList != null) && (readTaskList.Count == 1))
                    m_ReadIntervalInfo = readTaskList[0];


            }

            #region --- переопределяемые свойства-методы


    
                // формируем команду


            internal override int? MaxTransactionsCount
            {
                // The whole job is one transaction, the combined write-then-read frame.
                get { return 1;  }
            }


            /// <summary>
            /// Has the device build a read/write-multiple-registers frame from m_ReadIntervalInfo
            /// and m_WriteSettings and returns its byte count, or 0 when nothing was built.
            /// _trNumber is not changed.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS,
                out int _FirstAnswerBlockSize, out string trDescr)
            {
                int retVal = _trNumber;
                trDescr = null;
                int ret = 0;

                _FirstAnswerBlockSize = 0;
                _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;

                m_DeviceBP20.MakeADU_ReadWriteMultipleRegs(globalTickMS, m_ReadIntervalInfo, m_WriteSettings, sndBuf,
                    ref ret, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

                bool Bool1 = (ret > 0);
                
                // Example: range 10 to 13 is described as "с 10 по 12".
                trDescr = string.Format("Запрос сведений по событиям с {0} по {1}", MyTask_IdxBegin, MyTask_IdxEnd - 1);

                if (!Bool1) return 0;
                
                return ret;
                
            }



                // обрабатываем ответ со стороны прибора
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes,
                byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult retVal = TransactionResult.Undefined;

                if (receivedBytes == 0)
                {
                    retVal = TransactionResult.NoAnswer;
                }
                // The result of parsing the answer into the read subgroup's variables decides the
                // outcome of this transaction.
                retVal = m_DeviceBP20.LoadDataFromBuf_TSAFE(m_ReadIntervalInfo, globalTickMS, sndBuf, sendedBytes, true,
                    rcvBuf, receivedBytes);

                if (retVal == TransactionResult.Done)
                {
                    m_retryCnt = 0;

                    // копируем данные, 
                    int LocCalc = MyTask_IdxEnd - MyTask_IdxBegin;

                    // Variables per record is the total divided by the record count, which is 15
                    // for the layout built in the constructor (45 / 3 = 15).
                    int QtyVarsPerRec = m_ReadIntervalInfo.ListOfVariablesRef.Count/LocCalc;


                    // Within each record, positions 0 to 3 hold index, date/time, level/code and
                    // parameter code, and positions 4 to 14 hold the eleven value words.
                    for(int ii =0; ii< LocCalc; ii++)
                    {
                        SlaveVar_Integer SVITemp = m_ReadIntervalInfo.ListOfVariablesRef[(QtyVarsPerRec*ii)] as SlaveVar_Integer;

                        SlaveVar_DateTime SVDTemp = m_ReadIntervalInfo.ListOfVariablesRef[(QtyVarsPerRec*ii) + 1] as SlaveVar_DateTime;
                
                        SlaveVar_Integer EC_LC = m_ReadIntervalInfo.ListOfVariablesRef[(QtyVarsPerRec*ii) + 2] as SlaveVar_Integer;
                
                        SlaveVar_Integer Par_Code = m_ReadIntervalInfo.ListOfVariablesRef[(QtyVarsPerRec*ii) + 3] as SlaveVar_Integer;

                        // A record is left out if any of its first four variables is not of the
                        // expected type.
                        if(
                            SVITemp !=null && 
                            SVDTemp != null && 
                            EC_LC != null && 
                            Par_Code != null
                            )
                        {
                            // в этот раз кладём его в память сразу в любом случае (полагаем, 
                            // что достоверность есть всегда ><)
                                SingleJournalRecord SR_JourRecord = new SingleJournalRecord();

                                SR_JourRecord.EventNumber = (uint)SVITemp.GetAsInt32;
                                SR_JourRecord.EventDateTime = SVDTemp.VariableValue;
                                int LocInt = EC_LC.GetAsInt32;
                                
                                // Example: word 0x0312 gives LevelCode 3 and EventCode 0x12 (18).
                                SR_JourRecord.LevelCode = LocInt >> 8;
                                SR_JourRecord.EventCode = LocInt & 0xFF;

                                SR_JourRecord.ParamCode = Par_Code.GetAsInt32;
                                
                                // наконец, заполняем контейнер 11 параметров

                                byte[] ParamBytes = new byte[11 * 2];

                                // Each word is stored low byte first, so 0x1234 becomes 0x34,
                                // 0x12; a missing word leaves its two bytes zero.
                                for (int kk = 0; kk< 11; kk++)
                                {
                                  SlaveVar_Integer SV_II = m_ReadIntervalInfo.ListOfVariablesRef[(QtyVarsPerRec*ii) + 4 +  kk] as SlaveVar_Integer;

                                  if (SV_II != null)
                                    {
                                      ParamBytes[2 * kk] = (byte)(SV_II.GetAsInt32 & 0xFF);
                                      ParamBytes[2 * kk + 1] = (byte)(SV_II.GetAsInt32 >> 8);
                                    }
                                }

                                // The record and its 22 parameter bytes go to FillRecordInfo of
                                // MyHPTask_ReadEventArchiveRecord_Impl.
                                MyHPTask_ReadEventArchiveRecord_Impl.FillRecordInfo(m_DeviceBP20, SR_JourRecord, ParamBytes);                                


                                if (this.m_ReadedRecords == null)
                                  m_ReadedRecords = new List<SingleJournalRecord>();

                                m_ReadedRecords.Add(SR_JourRecord);
                        
                        }
                        

                    }
                    
                    // получили - выходим
                    newTrNumber = -1;
                    
                }
                else if (
                    (retVal != TransactionResult.Undefined) && 
                    (retVal != TransactionResult.Done)
                    )
                {
                    // Every result other than Undefined or Done counts as a failure.
                    // ArchiveRecordNotPresented ends the task at once, and a second failure ends
                    // it for any result. After a first failure of any other kind, newTrNumber is
                    // left unchanged.
                    m_retryCnt++;
                    
                    if (
                        (m_retryCnt >= 2) ||
                        ((retVal == TransactionResult.ProtocolException) && (m_retryCnt > 1))  
                        )
                    {
                        newTrNumber = -1;
                    }

                    if (
                        (retVal == TransactionResult.ArchiveRecordNotPresented) || 
                        (m_retryCnt > 5)
                        )
                    {
                        newTrNumber = -1;  
                    }

                    

                }



                return retVal;
            }

             #endregion




        }


        #endregion
        
        #region === таск на передачу информации об архиве дат-таймеров для ВРК с поддержкой reverse ==


        /// <summary>
        /// Gets data-archive channel info: it may write the password, reads contract hour/day and
        /// the reverse register in subgroups, and after the last subgroup builds a single-channel
        /// DeviceDataArchiveInfo.
        /// </summary>
        internal class MyHPTask_ReadDataArchiveInfo_Uni : HPTask_ReadDataArchiveInfo_UniReport_v3
        {

            /// <summary>
            /// Created only when the firmware version is at least C_VER_4_00; otherwise it stays
            /// null.
            /// </summary>
            private SlaveVar_Integer m_ReverseEnabledFlagVar;

            
            /// <summary>
            /// Reverse is on when this mask ANDed with the register value is nonzero.
            /// </summary>
            private int m_maskOfReverseBit; // битовая маска для проверки включенного реверса

            /// <summary>
            /// Built once in the constructor from SlaveVariablesList, with 2 as the second grouping
            /// argument.
            /// </summary>
            private System.Collections.Generic.IList<SubGroupReadTask> m_SubGroups_ReadTasks;

            /// <summary>
            /// Holds the contract hour and day variables when the device has them, plus the reverse
            /// register on newer firmware.
            /// </summary>
            public System.Collections.Generic.List<ASlaveVariable> SlaveVariablesList;
            
            /// <summary>
            /// Also passes the result to every variable of each subgroup, so the variables show the
            /// outcome of the last transaction.
            /// </summary>
            internal override TransactionResult LastTransactionResult
            {

                set
                {
                    this.m_LastTransactionResult = value;

                    if (this.m_SubGroups_ReadTasks != null)
                        for (int kk = 0; kk < m_SubGroups_ReadTasks.Count; kk++)
                        {
                            m_SubGroups_ReadTasks[kk].SetTransactionResultForVariables(value);
                        }

                }

            }

            /// <summary>
            /// Passes the text, together with the stored result, to every subgroup's variables.
            /// </summary>
            internal override string LastTrResultTxt
            {
                set
                {
                    this.m_LastTrResultTxt = value;
                    if (this.m_SubGroups_ReadTasks != null)
                    {
                        for (int kk = 0; kk < m_SubGroups_ReadTasks.Count; kk++)
                        {
                            m_SubGroups_ReadTasks[kk].SetTransactionResultForVariables(m_LastTransactionResult, value);
                        }
                    }
                }
            }


            /// <summary>
            /// True only when every subgroup reports AllVarsIsDone; it expects
            /// m_SubGroups_ReadTasks to be set, which ProcessAnswer checks before calling it.
            /// </summary>
            public bool AllVariablesIsReaded
            {
                get
                {
                    int Qty = 0;
                    for (int k = 0; k < m_SubGroups_ReadTasks.Count; k++)
                    {
                        if (!m_SubGroups_ReadTasks[k].AllVarsIsDone) Qty++;
                    }
                    return Qty == 0;
                }
            }



            /// <summary>
            /// Collects the variables to read and groups them into read subgroups; the base
            /// constructor gets null as its fourth argument.
            /// </summary>
            public MyHPTask_ReadDataArchiveInfo_Uni(Device_BP20Uni slaveRef, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback,
                object tag) :
                base(slaveRef, trBeginCallback, trDoneCallback, null, tag)
            {
                SlaveVariablesList = new List<ASlaveVariable>();

                // Either contract variable can be missing here; the channel info below then gets
                // null for it.
                if (slaveRef.Var_ContractHour != null)
                    SlaveVariablesList.Add(slaveRef.Var_ContractHour);
                if (slaveRef.Var_ContractDay != null)
                    SlaveVariablesList.Add(slaveRef.Var_ContractDay);

                m_maskOfReverseBit = slaveRef.MaskOfReverseFlowBit;

                // начиная с 4.00 к нему добавляется регистр с параметрами
                if(slaveRef.UsedFWVersionId >= C_VER_4_00)
                {
                    // The UInt32 register is displayed with "X8" formatting and marked readable,
                    // so it goes into the read subgroups.
                    m_ReverseEnabledFlagVar = new SlaveVar_Integer(0x31075,
                            SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Технологический регистр управления", null, "X8");

                    m_ReverseEnabledFlagVar.CanRead = true; // пометили на чтение

                    SlaveVariablesList.Add(m_ReverseEnabledFlagVar);
                }


                // подготовим задачи для чтения дат-таймеров в подгруппах и одну для вычисления пароля
                m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, 2, SlaveVariablesList);
            }


            /// <summary>
            /// Subgroup reads plus one password write when m_PwdVar exists; 0 when there are no
            /// subgroups. Example: 2 subgroups with a password variable give 3.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get
                {
                    return m_SubGroups_ReadTasks == null ? 0 : m_SubGroups_ReadTasks.Count +
                        (m_PwdVar == null ? 0 : 1);
                }
            }



            /// <summary>
            /// Transaction 0 writes the password and transaction N (1 and up) reads subgroup N. A
            /// negative number is reset to 0. Without a password string or variable, 0 is moved to
            /// 1 so the password step is skipped.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                
                _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
                
                int ret = 0;
                
                _FirstAnswerBlockSize = 0;
                if (trNumber < 0) trNumber = 0;

                if ((m_PasswordStr == null) || (m_PwdVar == null))
                {
                    if (trNumber == 0)
                        trNumber += 1;
                }

                if (trNumber == 0)
                {
                    // действует всегда, когда есть пароль
                    ret = TaskSource.MakeADU_WriteVariable(m_PwdVar, TaskSource.PrepareEnteredPwd(m_PasswordStr), sndBuf,
                        ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = "Запись пароля...";
                }
                else if ((m_SubGroups_ReadTasks != null) && (trNumber <= m_SubGroups_ReadTasks.Count))
                {
                    // If the device cannot build the subgroup frame, ret goes back to 0 and no
                    // description is set.
                    if (!TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf,
                        ref ret, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_SubGroups_ReadTasks[trNumber - 1]))
                    {
                        ret = 0;
                    }
                    else
                    {
                        trDescr = string.Format("Чтение подгруппы {0} из {1}", trNumber, m_SubGroups_ReadTasks.Count);
                    }
                }

                // A user-set wait time replaces the device default set above.
                _MaxWaitAnswer_MS = UserWaitAnswerMS == null ? this.TaskSource.IOTimings.MaxWaitAnswer_MS : UserWaitAnswerMS.Value;
                // When no frame was built, for example when trNumber is past the last subgroup, -1
                // is returned instead of 0.
                if(ret == 0)
                  ret = -1;
                
                return ret;
            }




            /// <summary>
            /// Sends the answer to the password variable or to the subgroup matching newTrNumber; a
            /// number outside that range ends the task.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult retVal = TransactionResult.Undefined;

                if ((receivedBytes == 0) && (sendedBytes != 0))
                {
                    retVal = TransactionResult.NoAnswer;
                }
                
                if (newTrNumber == 0)
                {
                    retVal = TaskSource.LoadDataFromBuf_TSAFE(m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                }
                else if ((m_SubGroups_ReadTasks != null) && (newTrNumber <= m_SubGroups_ReadTasks.Count))
                {
                    retVal = TaskSource.LoadDataFromBuf_TSAFE(m_SubGroups_ReadTasks[newTrNumber - 1], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);                    
                }
                else
                {
                    newTrNumber = -1;                                        
                }

                if (retVal == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    // Done on the last subgroup, or with no subgroups, ends the task and builds
                    // the info; any other Done moves to the next number, so the password write (0)
                    // goes on to subgroup 1.
                    if ((m_SubGroups_ReadTasks == null) || (newTrNumber == m_SubGroups_ReadTasks.Count))
                    {
                        newTrNumber = -1;

                        if (m_SubGroups_ReadTasks != null)
                        {
                            Device_BP20Uni lOurSlave = TaskSource as Device_BP20Uni;

                            List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>> LocList =
                                new List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>>(4);

                            if (AllVariablesIsReaded)
                            {
                                // Stays null when the reverse state cannot be known.
                                System.Nullable<bool> IsReverse = null; // если все нормально прочиталось

                                if (m_ReverseEnabledFlagVar != null)
                                {
                                    // Example: mask 0x4 and register 0x00000014 leave 0x4, so
                                    // IsReverse is true.
                                    IsReverse = (m_ReverseEnabledFlagVar.GetAsInt32 & m_maskOfReverseBit) != 0;
                                }
                                else
                                    // сюда мы попадаем БЕЗ ОБРАБОТКИ REVERSE ТОЛЬКО ЕСЛИ ИДЕТ РАБОТА С БП20.Uni.EP КОРРОТКО
                                    // ПОСЛЕ ПРОШИВКИ 4.00, ВО ВСЕХ ОСТАЛЬНЫХ ЕЕ туточки НЕТ
                                    // при проблемах чтения мы таки получили null (но фактом чтения переменных сказали, что
                                    // пароль не требуется, то вызвали устройство от туда)
                                    if (TaskSource is SlaveDevices.UFG.Device_BP20_UFG_Ep &&
                                        TaskSource.UsedFWVersionId < C_VER_4_00)
                                    {
                                        // With no reverse register, a UFG Ep device below firmware
                                        // 4.00 is reported as reverse-enabled.
                                        IsReverse = true;
                                    }



                                // всегда 1 канал активен :)
                                LocList.Add(new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>(0, new DeviceDataArchiveSingleChannelInfo("Канал 1",

                                    lOurSlave.Var_ContractHour != null ? lOurSlave.Var_ContractHour.GetAsInt32 : (int?)null,
                                    lOurSlave.Var_ContractDay != null ? lOurSlave.Var_ContractDay.GetAsInt32 : (int?)null,
                                    IsReverse

                                    )));
                            }

                            // If not every variable was read, LocList is empty and the info is
                            // created with no channels.
                            if (LocList != null)
                                this.m_DeviceDataArchiveInfo = new DeviceDataArchiveInfo(LocList.ToArray());

                        }
                                                
                    }
                    else
                    {
                        newTrNumber += 1;
                    }
                }
                else
                {
                    if (retVal != TransactionResult.Undefined)
                    {
                        m_retryCnt++;
                        // The third failure, not counting Undefined results, ends the task;
                        // earlier failures leave newTrNumber unchanged.
                        if (m_retryCnt >= 3)
                        {
                            newTrNumber = -1;
                        }
                    }
                }

                return retVal;
            }



        }

        #endregion


        #region === таск на загрузку блока прошивки в 4 ВЕРСИИ, ослабевшей от слабоумия 5 версии ===

        /// <summary>
        /// для контроллеров 4-х версий с открытым унивесальным BootLoader
        /// </summary>
        public partial class HPTask_FirmwareBlock : HighPriorityTask
        {
            #region --- в конструкторе выставляем основные, вычисляемые отдельны член прошивки

            /// <summary>
            /// The readonly fields here can be set only in a constructor of this class, while
            /// m_RegsQuantity and the other non-readonly fields can change later.
            /// </summary>
            public readonly ushort BlockNum;
            readonly byte[] BlockData;
            readonly int m_SubBlocks;
            readonly int m_SubBlockSize;
            int m_RegsQuantity;
            readonly bool needAppendZeroByte;
            
            #endregion

            #region --- силтки от родителя и выделнные адресации, используемые таском ---

            private Device_BP20Uni m_BP20DeviceRef;
            private GALDELIX.DataIO.SlaveDevices.UFG.Device_UFG_VRG m_JalreliaDeviceRef;

            private SlaveVar_Integer[]
                m_FWLoader_Ufg_PartialReflash;

            private ASlaveVariable m_PasswordVar;
            
            #endregion

            #region --- внутренние переменные для управления процессом загрузки и прочие

            SubGroupWriteTask m_sgWriteTask;
         
            #endregion

            #region --- параметры для внешнего обращения и контроля загрузки этого блочка (ну и результат)

            /// <summary>
            /// Index of the sub-block last written; it is private, so it changes only inside this
            /// class.
            /// </summary>
            private int m_SubBlockIdx; // внешний указатель на подблок, записанный текущим
            private bool m_SkipBlocks;

            #endregion
        }


        #endregion

    }
}
