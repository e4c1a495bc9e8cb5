/*
 * Reads one record of a BP20 device's event journal and turns it into a readable
 * SingleJournalRecord. The constructor picks the record's number within the month from the task it
 * follows: record 1 after the info-by-date task, or the previous number plus one after another
 * record task. It then builds one write subgroup that sets that number and one read subgroup for
 * the record fields. WriteCommandToSndBuf and ProcessAnswer step through three transactions: 0
 * writes the number and reads the fields in one request, 1 only writes, and 2 only reads. When the
 * fields arrive, ProcessAnswer packs the five data words into a byte array, and GetRecordsInfo
 * with FillRecordInfo and the static decoders below turn the codes and bytes into names and texts.
 */
using System;
using System.Collections.Generic;
using GALDELIX.DataIO;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    internal abstract partial class Device_BP20Uni : SlaveDevice_UniModbus
    {
        #region HPTask
        /// <summary>
        /// Высокоприоритетная задача для чтения сведений о прибора из журнала событий
        /// </summary>
        internal partial class MyHPTask_ReadEventArchiveRecord_Impl : HPTask_ReadEventsArchiveRecord_UniReport_v3
        {
            /// <summary>
            /// Retry limit used by ProcessAnswer: a failed answer adds one to m_retryCnt, and the
            /// task ends once the count reaches 3; the count goes back to zero after every
            /// successful transaction.
            /// </summary>
            protected readonly int m_MaxRetriesHPTr = 3;
            
            /// <summary>
            /// 1-based number of the record within the month, written to the device before the
            /// fields are read; the constructor can replace the initial 1 because it is readonly
            /// only outside the constructor.
            /// </summary>
            public readonly uint m_ToReadRecNumInMonth = 0x01;

            #region Переменные записи
            /// <summary>
            /// Stays null until a successful read has loaded the date/time variable, so callers can
            /// tell "not read yet" apart from a real timestamp.
            /// </summary>
            public DateTime? RER_RecordDateTime
            {
                get
                {
                    // IsLoaded is false before the first good answer and after a failed load, so
                    // no stale or default DateTime leaks out.
                    if (!m_RER_RecordDateTimeVar.IsLoaded)
                    {
                        return null;
                    }
                    return m_RER_RecordDateTimeVar.VariableValue;
                }
            }
            #endregion
            
            /// <summary>
            /// Chains after the previous high-priority task and reuses its source, parent and
            /// callbacks, so consecutive records are read as a sequence of tasks.
            /// </summary>
            public MyHPTask_ReadEventArchiveRecord_Impl(HighPriorityTask prevTaskRef)
                : base(prevTaskRef.TaskSource, prevTaskRef, prevTaskRef.Callback_TransactionBegin,
                       prevTaskRef.Callback_TransactionDone)
            {
                // Every request builder and answer loader below is called through this device
                // reference, and later code uses it without a null check.
                m_DeviceBP20 = (prevTaskRef.TaskSource as Device_BP20Uni);

                // Caps the task's lifetime at 15 seconds.
                TaskMaxTimeToLife_Sec = 15;

                // First record after the info-by-date task: the record count comes from that task
                // and reading starts at record 1.
                if (prevTaskRef is MyHPTask_ReadEventArchiveInfoByDate)
                {
                    var prevTask = prevTaskRef as MyHPTask_ReadEventArchiveInfoByDate;
                    m_RecsQuantityInMonth = prevTask.ToReadRecordsCnt;
                    m_ToReadRecNumInMonth = 0x01;
                }

                // Follows a previous record task: the count is carried over and the number
                // advances, e.g. after record 3 this task asks for record 4.
                if (prevTaskRef is MyHPTask_ReadEventArchiveRecord_Impl)
                {
                    var prevTask = prevTaskRef as MyHPTask_ReadEventArchiveRecord_Impl;
                    m_RecsQuantityInMonth = prevTask.m_RecsQuantityInMonth;
                    m_ToReadRecNumInMonth = prevTask.m_ToReadRecNumInMonth + 1;
                }

                //Define variables
                m_IndexOfRequestingRecordVar = new SlaveVar_Integer(0x00032202, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "Номер события в месяце"); //R/W

                //Список варибелов для прочитки из архивной записи
                List<ASlaveVariable> varsListLocal = new List<ASlaveVariable>(10);

                // The index register is read back with the other fields, so the record number
                // reported by GetRecordsInfo is the one the device answered with.
                varsListLocal.Add(m_IndexOfRequestingRecordVar);
                // The event code word holds the event code in its low byte and a level code in its
                // high byte; GetRecordsInfo splits it.
                varsListLocal.Add(m_RER_EventCodeVar = new SlaveVar_Integer(0x00032204, 
                    Device_BP20Uni.S_UInt16Type, 
                    Device_BP20Uni.m_InitOptions_Reg, "Код события"));
                // The date/time field starts at 0x00032205 and the parameter code follows at
                // 0x00032209, so the date/time covers the registers in between.
                varsListLocal.Add(m_RER_RecordDateTimeVar = new SlaveVar_DateTime(0x00032205,
                    SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_BP20Uni.m_InitOptions_Reg, "Дата/время записи"));
               
                // The parameter code picks the sub-case inside FillRecordInfo, for example a bit
                // mask for event 3 or a key into S_ChangeParamValuesInfo for event 4.
                varsListLocal.Add(m_RER_ParamCodeVar = new SlaveVar_Integer(0x00032209,
                    S_UInt16Type, m_InitOptions_Reg, "Код параметра"));
                // The five data words at 0x0003220A–0x0003220E are packed byte by byte into
                // m_EventParamValueData after a successful read.
                varsListLocal.Add(m_RER_ParamData1Var = new SlaveVar_Integer(0x0003220A,
                                S_UInt16Type, m_InitOptions_Reg, "Данные"));
                varsListLocal.Add(m_RER_ParamData2Var = new SlaveVar_Integer(0x0003220B,
                                S_UInt16Type, m_InitOptions_Reg, "Данные"));
                varsListLocal.Add(m_RER_ParamData3Var = new SlaveVar_Integer(0x0003220C,
                                S_UInt16Type, m_InitOptions_Reg, "Данные"));
                varsListLocal.Add(m_RER_ParamData4Var = new SlaveVar_Integer(0x0003220D,
                                S_UInt16Type, m_InitOptions_Reg, "Данные"));
                varsListLocal.Add(m_RER_ParamData5Var = new SlaveVar_Integer(0x0003220E,
                                S_UInt16Type, m_InitOptions_Reg, "Данные"));
                
                // Every field is stored as whole register words and marked readable and writable,
                // so the same variables can serve both the combined read/write request and the
                // plain read.
                foreach (var varObj in varsListLocal)
                {
                    varObj.CellStoreType = SegmentCellType.Word;
                    varObj.SetReadWriteAccess(true, true);
                }

                m_IndexOfRequestingRecordVar.SetReadWriteAccess(true, true);

                // The write list has one entry only: the record number to select, taken from
                // m_ToReadRecNumInMonth.
                List<KeyValuePair<ASlaveVariable, object>> writeListLoc = new List<KeyValuePair<ASlaveVariable, object>>();

                writeListLoc.Add(new KeyValuePair<ASlaveVariable, object>(m_IndexOfRequestingRecordVar, m_ToReadRecNumInMonth));

                IList<KeyValuePair<ASlaveVariable, object>> notDefinedList;
                // Write subgroup [0] carries the record number and is used by transactions 0 and
                // 1; entries that cannot be placed in a subgroup come back in notDefinedList.
                SubGroupWriteTaskList = SubGroupWriteTask.GetSubgroupsFromListOfVariables(m_DeviceBP20,
                                                                                             writeListLoc,
                                                                                             out notDefinedList);


                // Read subgroup [0] covers the record fields and is used by transactions 0 and 2.
                SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables((SlaveDevice_v3) m_DeviceBP20,
                    100, varsListLocal);

                // The combined transaction 0 is enabled only when all the fields fit in one read
                // subgroup and the device supports function 0x17; otherwise WriteCommandToSndBuf
                // starts at transaction 1.
                m_Fun_x17_available = (SubGroupReadTaskList != null && SubGroupReadTaskList.Count == 1 && m_DeviceBP20.m_Fun_x17_available);
            }

            /// <summary>
            /// Transactions are numbered 0, 1 and 2.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get
                {
                    return 3;
                }
            }
            
            /// <summary>
            /// Формирование запроса на чтение записи журнала событий
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf,
                                                     out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize,
                                                     out string trDescr)

            {
                // Builds the request for the current transaction number into sndBuf and returns
                // its length; 0 means nothing could be built and no request should be sent.
                int trNumber = _trNumber;
                trDescr = null;
                int sndBufBytesCnt = 0;

                _FirstAnswerBlockSize = 0;

                // A negative number is treated as the start of the task.
                if (trNumber < 0)
                {
                    trNumber = 0;
                }

                //Перескакиваем первую транзакцию т.к. нет в ПО такого режима опроса
                if (trNumber == 0 && ((!m_Fun_x17_available)))
                {
                    // The jump is written back through _trNumber as well, so the caller and
                    // ProcessAnswer see transaction 1; a good answer then moves on to 2 and the
                    // record is read with a separate write and read.
                    trNumber = _trNumber = 1; //Сразу пробуем опросить в другом режиме чтения
                }
                // Default answer timeout from the device's I/O timings; each builder may change it
                // through the ref argument.
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;

                bool isOk = false;

                switch (trNumber)
                {
                    case 0:
                        // Writes the record number and reads the record fields in a single
                        // request; success is judged by the byte count on the next line, not by
                        // the builder's return value.
                        isOk = m_DeviceBP20.MakeADU_ReadWriteMultipleRegs(globalTickMS,
                                                                      SubGroupReadTaskList[0], 
                                                                      SubGroupWriteTaskList[0],
                                                                      sndBuf, ref sndBufBytesCnt,
                                                                      ref _MaxWaitAnswer_MS,
                                                                      ref _FirstAnswerBlockSize);
                        isOk = sndBufBytesCnt > 0;
                        trDescr = "Запрос сведений по событию номер (" + m_ToReadRecNumInMonth + ")...";
                        break;
                    case 1:
                        // Write-only request selecting the record; its return value is the request
                        // length, so zero means failure.
                        sndBufBytesCnt = m_DeviceBP20.MakeADU_WriteSubGroup(SubGroupWriteTaskList[0],
                                                                      sndBuf, ref _MaxWaitAnswer_MS,
                                                                      ref _FirstAnswerBlockSize);
                        isOk = sndBufBytesCnt > 0;
                        trDescr = "Запись номера события (" + m_ToReadRecNumInMonth + ") за месяц...";
                        break;
                    case 2:
                        // Read-only request for the fields after transaction 1 has selected the
                        // record; here success is the builder's own result.
                        isOk = m_DeviceBP20.MakeADU_ForUpdateObject(globalTickMS,
                                                                      sndBuf, ref sndBufBytesCnt, 
                                                                      ref _MaxWaitAnswer_MS,
                                                                      ref _FirstAnswerBlockSize, 
                            SubGroupReadTaskList[0]);
                        trDescr = "Запрос сведений...";
                        break;
                    // An unknown transaction number leaves isOk false, so the method returns 0.
                    default:
                        break;
                }

                if (!isOk)
                {
                    return 0;
                }

                return sndBufBytesCnt;
            }

            /// <summary>
            /// Основная функция по обработке ответа на соотв. запрос
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                // Each known transaction number replaces this value with the loader's result,
                // including NoAnswer on an empty reply; only an unknown number keeps it.
                TransactionResult transResult = TransactionResult.Undefined;
                if (receivedBytes == 0)
                {
                    transResult = TransactionResult.NoAnswer;
                }

                // Transactions 0 and 2 load the record fields from the reply, while transaction 1
                // only checks the write confirmation through the write subgroup.
                switch (newTrNumber)
                {
                    case 0://Чтение по группе
                        transResult = m_DeviceBP20.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[0],
                            globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    case 1://Запись номера события
                        transResult = m_DeviceBP20.LoadDataFromBuf_TSAFE(SubGroupWriteTaskList[0],
                            globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    case 2://Чтение сведений о событии
                        transResult = m_DeviceBP20.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[0],  globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    default:
                        break;
                }

                //Если опрос прошел успешно, то заполняем данные параметра события
                if (transResult == TransactionResult.Done)
                {
                    // A good answer clears the failure count, so the retry limits below apply per
                    // run of failures, not per task.
                    m_retryCnt = 0;

                    // Transactions 0 and 2 deliver the record, so the task can finish; after
                    // transaction 1 it still has to read.
                    if ((newTrNumber == 2 || newTrNumber == 0))//В случае если это группа - то завершаем работу задачи
                    {
                        // Packs the five 16-bit data words low byte first into bytes 0–9 and
                        // leaves bytes 10–19 zero, e.g. Data1 = 0x1234 gives [0]=0x34, [1]=0x12;
                        // the decoders below read values from this array by offset.
                        m_EventParamValueData = new byte[20];
                        m_EventParamValueData[0] = (byte)((uint)this.m_RER_ParamData1Var.GetAsInt32 & 0xFF);
                        m_EventParamValueData[1] = (byte)(((uint)this.m_RER_ParamData1Var.GetAsInt32 >> 8) & 0xFF);

                        m_EventParamValueData[2] = (byte)((uint)this.m_RER_ParamData2Var.GetAsInt32 & 0xFF);
                        m_EventParamValueData[3] = (byte)(((uint)this.m_RER_ParamData2Var.GetAsInt32 >> 8) & 0xFF);

                        m_EventParamValueData[4] = (byte)((uint)this.m_RER_ParamData3Var.GetAsInt32 & 0xFF);
                        m_EventParamValueData[5] = (byte)(((uint)this.m_RER_ParamData3Var.GetAsInt32 >> 8) & 0xFF);

                        m_EventParamValueData[6] = (byte)((uint)this.m_RER_ParamData4Var.GetAsInt32 & 0xFF);
                        m_EventParamValueData[7] = (byte)(((uint)this.m_RER_ParamData4Var.GetAsInt32 >> 8) & 0xFF);

                        m_EventParamValueData[8] = (byte)((uint)this.m_RER_ParamData5Var.GetAsInt32 & 0xFF);
                        m_EventParamValueData[9] = (byte)(((uint)this.m_RER_ParamData5Var.GetAsInt32 >> 8) & 0xFF);


                        // -1 ends the task; GetRecordsInfo can now build the record because
                        // m_EventParamValueData is set.
                        newTrNumber = -1;
                    }
                    else
                    {
                        // Only transaction 1 reaches here, so the next request is the plain read
                        // (2).
                        newTrNumber += 1;
                    }
                }
                else if (transResult != TransactionResult.Undefined) //Если получен ответ, но несоответствующий, запрос то повторяем его три раза
                {
                    // newTrNumber is left as it is, so unless one of the checks below ends the
                    // task, the same transaction is sent again.
                    m_retryCnt++;

                    //Принудительное завершение работы
                    if (m_retryCnt >= m_MaxRetriesHPTr || ((transResult == TransactionResult.ProtocolException) &&
                                                           m_retryCnt > 1))
                    {
                        // Ends on the third failure in a row, or already on the second if the
                        // current failure is a protocol exception, e.g. NoAnswer, NoAnswer,
                        // ProtocolException ends after the third.
                        newTrNumber = -1;
                    }

                    // A missing archive record ends the task at once, with no retry.
                    if ((transResult == TransactionResult.ArchiveRecordNotPresented) || (m_retryCnt > 5))
                    {
                        newTrNumber = -1;
                    }
                }
                else //Если не получен ответ
                {
                    // An Undefined result cannot be retried meaningfully, so the task stops at
                    // once.
                    newTrNumber = -1;
                }

                return transResult;
            }
            /// <summary>
            /// Decodes one parameter value of the type given by paramInfo, starting at offset, into
            /// display text. oldValueOffset returns how many bytes that value took, so the caller
            /// can decode the old value right after it; 0 means no old value can be located. Any
            /// exception while decoding gives a hex dump of the bytes instead of the value.
            /// </summary>
            private static string GetParamNameAndValuesByTypeFromRAWData_Advanced(ChangeParamValueInfo paramInfo,
                byte[] rawData, int offset, out int oldValueOffset)
            {
                // Only a 22-byte buffer is used at full length; any other length is cut to at most
                // 8 bytes, e.g. the 20-byte packed data gives 8.
                int localRawDataSize = rawData.Length;

                if (rawData.Length != 22)
                {
                    localRawDataSize = (rawData.Length > 8) ? 8 : rawData.Length;
                }

                // Types that do not set it below (PhoneBCD, pwdlevel16, TDateTime) leave 0, so no
                // old value is decoded for them.
                oldValueOffset = 0;

                string retVal = null;

                try
                {
                    // Shared helper that turns 2 or 4 bytes into Word0, DWord0 or Float0 in the
                    // given byte order.
                    Convert8BytesBlock cb = new Convert8BytesBlock();

                    switch (paramInfo.ChangeParamType)
                    {
                        case ChangeParamTypeEnum.ASCII:
                            // The size passed is the limited buffer size counted from the start,
                            // not from offset.
                            retVal = GetParamValue_ASCII(rawData, offset, localRawDataSize);

                            if (!String.IsNullOrEmpty(retVal))
                            {
                                // An old value is assumed only if more than 2 of the bytes are
                                // left after the text; it then starts one byte after the text.
                                // With 8 bytes, "ABC" gives offset 4, while a 6-character text
                                // gives 0.
                                if ((localRawDataSize - retVal.Length) > 2)
                                {
                                    oldValueOffset = (retVal.Length) + 1;
                                }
                            }

                            break;
                        case ChangeParamTypeEnum.e_uint16_OnOff://Выкл/ВКЛ
                            // 16-bit values are read little-endian, matching the low-byte-first
                            // packing done in ProcessAnswer.
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            retVal = cb.Word0 == 0 ? "Выкл" : "ВКЛ";
                            oldValueOffset = 2;
                            break;
                        case ChangeParamTypeEnum.e_uint16_4163://0 – пряма линейна;|1 – обратна линейна;|2 – пряма корнеизвлекающая;|3 – обратная корнеизвлекающая;
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            switch (cb.Word0)
                            {
                                default:
                                    retVal = cb.Word0.ToString();
                                    break;
                                case 0:
                                    retVal = "Прямая линейная";
                                    break;
                                case 1:
                                    retVal = "Обратная линейная";
                                    break;
                                case 2:
                                    retVal = "Прямая корнеизвлекающая";
                                    break;
                                case 3:
                                    retVal = "Обратная корнеизвлекающая";
                                    break;
                            }
                            oldValueOffset = 2;
                            break;
                        //e_uint16_4164.Низкий (3,7мА или 0,37В)", "Высокий (22,1мА или 2,21В)"
                        case ChangeParamTypeEnum.e_uint16_4164:
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            retVal = cb.Word0 == 0 ? "Низкий (3,7мА или 0,37В)" : "Высокий (22,1мА или 2,21В)";
                            oldValueOffset = 2;
                            break;
                        case ChangeParamTypeEnum.e_uint16_6195:
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            // Codes within the pressure unit table show the unit name; larger
                            // codes fall back to the number.
                            retVal = cb.Word0 < S_MeasUnitOfPressure.Length ? S_MeasUnitOfPressure[cb.Word0] : cb.Word0.ToString();
                            oldValueOffset = 2;
                            break;
                        case ChangeParamTypeEnum.e_uint16_6401:
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            retVal = GetRealyOutsInfo(cb.Word0);
                            oldValueOffset = 2;
                            break;
                        case ChangeParamTypeEnum.bridge_bp20_16:
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            retVal = cb.Word0 == 0 ? "ВЫКЛЮЧЕН" : "ВКЛЮЧЕН";
                            oldValueOffset = 2;
                            break;
                        case ChangeParamTypeEnum.float32:
                            // Format, when given, is a standard .NET numeric format string applied
                            // to the float.
                            cb.LoadBytes_4(rawData, offset, BytesOrder.LE4_1234);
                            retVal = String.IsNullOrEmpty(paramInfo.Format)
                                         ? cb.Float0.ToString()
                                         : cb.Float0.ToString(paramInfo.Format);
                            oldValueOffset = 4;
                            break;
                        case ChangeParamTypeEnum.IPAddr_v4:
                            // Address 0 is a placeholder here: the variable is only used to parse
                            // and format the four bytes at offset.
                            SlaveVar_IPAddress localVar =
                                    new SlaveVar_IPAddress(0x00000000, SlaveVar_IPAddress.ValueTypes.IpV4Rev, "IP адрес");
                            localVar.LoadDataFromBuffer(rawData, offset, localRawDataSize);
                            if (localVar.IsLoaded)
                            {
                                retVal = localVar.GetFormattedValue();
                            }
                            oldValueOffset = 4;
                            break;
                        // Phone numbers fill the data with BCD digits, so oldValueOffset stays 0
                        // and no old value is looked for.
                        case ChangeParamTypeEnum.PhoneBCD:
                            retVal = GetPhoneNumberFromBCD(rawData, offset, localRawDataSize);
                            break;
                        // The value is a password level, so the text reports which level's
                        // password was changed rather than a new value.
                        case ChangeParamTypeEnum.pwdlevel16:
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            retVal = "Смена пароля для уровня " + cb.Word0;
                            break;
                        case ChangeParamTypeEnum.TConnection:

                            // The new value (offset 0) and the old value (any other offset) are
                            // parsed with different value types of the same variable.
                            var valueType = offset == 0
                                                ? SlaveVar_TConnect.ValueTypes.S1_2_10min
                                                : SlaveVar_TConnect.ValueTypes.S1_30s;

                            SlaveVar_TConnect localVar3 =
                                    new SlaveVar_TConnect(0x00000000, valueType, "Повтор выхода на связь");
                            localVar3.LoadDataFromBuffer(rawData, offset, localRawDataSize);
                            if (localVar3.IsLoaded)
                            {
                                retVal = localVar3.GetFormattedValue();
                            }

                            oldValueOffset = 4;
                            break;
                        case ChangeParamTypeEnum.TDateTime:
                            retVal = GetDatetimeFromData(rawData, offset, localRawDataSize);
                            break;
                        // A null result (a time before 2016) gives a null new or old value, but 4
                        // bytes are still counted as used.
                        case ChangeParamTypeEnum.TDateTime_Unix:
                            retVal = GetDatetimeUnixFromData(rawData, offset);
                            oldValueOffset = 4;
                            break;
                        case ChangeParamTypeEnum.TWaitConnect:
                            var valueType2 = offset == 0
                                                 ? SlaveVar_WaitConnect.ValueTypes.S1_2_10min
                                                 : SlaveVar_WaitConnect.ValueTypes.S1_30s;

                            SlaveVar_WaitConnect localVar4 =
                                    new SlaveVar_WaitConnect(0x00000000, valueType2, "Ожидание выхода на связь");
                            localVar4.LoadDataFromBuffer(rawData, offset, localRawDataSize);
                            if (localVar4.IsLoaded)
                            {
                                retVal = localVar4.GetFormattedValue();
                            }

                            oldValueOffset = 4;
                            break;
                        // Format, when given, is a standard .NET numeric format string such as
                        // "X4".
                        case ChangeParamTypeEnum.uint16:
                            cb.LoadBytes_2(rawData, offset, BytesOrder.LE2_12);
                            retVal = String.IsNullOrEmpty(paramInfo.Format) ? cb.Word0.ToString() : cb.Word0.ToString(paramInfo.Format);
                            oldValueOffset = 2;
                            break;
                        case ChangeParamTypeEnum.uint32:
                            cb.LoadBytes_4(rawData, offset, BytesOrder.LE4_1234);
                            retVal = String.IsNullOrEmpty(paramInfo.Format) ? cb.DWord0.ToString() : cb.DWord0.ToString(paramInfo.Format);
                            oldValueOffset = 4;
                            break;
                        // Single byte taken directly from rawData at offset, with no byte-order
                        // conversion.
                        case ChangeParamTypeEnum.uint8:
                            retVal = String.IsNullOrEmpty(paramInfo.Format) ? rawData[offset].ToString() : rawData[offset].ToString(paramInfo.Format);
                            oldValueOffset = 1;
                            break;
                    }
                }
                catch
                {
                    // The dump always starts at byte 0 and covers the limited size, e.g.
                    // "01-02-03-04-05-06-07-08".
                    retVal = BitConverter.ToString(rawData, 0, localRawDataSize);
                }

                return retVal;
            }

            /// <summary>
            /// Tries two byte layouts of a date/time in turn and returns the first one that gives a
            /// valid date with a year from 2014 to next year; if neither does, it returns a hex
            /// dump of size bytes from offset.
            /// </summary>
            private static string GetDatetimeFromData(byte[] rawData, int offset, int size)
            {
                string retVal = null;
                bool isWrite = false;
                try
                {
                    // Today's date sets the upper bound of the plausible year range used below.
                    DateTime curDate = DateTime.Today;
                    // First layout: day at [0], month at [1], a little-endian year at [2..3], then
                    // hour, minute and second, with milliseconds stored in 5 ms units at [7].
                    // Bytes 1,6,228,7,12,30,0,100 read as 2020.06.01 12:30:00.500.
                    int localYear = (rawData[offset + 3] << 8) | rawData[offset + 2];

                    DateTime localTime = new DateTime(localYear,
                                                      rawData[offset + 1],
                                                      rawData[offset + 0],
                                                      rawData[offset + 4],
                                                      rawData[offset + 5],
                                                      rawData[offset + 6],
                                                      5 * rawData[offset + 7]);

                    retVal = localTime.ToString("yyyy.MM.dd HH:mm:ss.fff");
                    // A date that parses but falls outside 2014 to next year is treated as the
                    // wrong layout, and the second layout is tried.
                    if (localTime.Year < 2014 || localTime.Year > curDate.Year + 1)
                    {
                        isWrite = true;
                    }
                }
                catch
                {
                    isWrite = true;
                }

                // Second layout is the reverse: milliseconds/5 at [0], second, minute, hour at
                // [1..3], little-endian year at [4..5], month at [6], day at [7]; e.g.
                // 100,0,30,12,228,7,6,1 reads as 2020.06.01 12:30:00.500.
                if (isWrite)
                {
                    try
                    {
                        DateTime curDate = DateTime.Today;
                        int localYear = (rawData[offset + 5] << 8) | rawData[offset + 4];

                        // A byte over 199 at [0] gives more than 999 ms, and the DateTime
                        // constructor then throws, which is caught below like any other invalid
                        // field.
                        DateTime localTime = new DateTime(localYear,
                                                          rawData[offset + 6],
                                                          rawData[offset + 7],
                                                          rawData[offset + 3],
                                                          rawData[offset + 2],
                                                          rawData[offset + 1],
                                                          5 * rawData[offset]);

                        retVal = localTime.ToString("yyyy.MM.dd HH:mm:ss.fff");

                        // isWrite is cleared only if the second layout is both valid and in range.
                        if (localTime.Year < 2014 || localTime.Year > curDate.Year + 1)
                        {
                            isWrite = true;
                        }
                        else
                        {
                            isWrite = false;
                        }
                    }
                    catch
                    {
                        isWrite = true;
                    }
                }

                if (isWrite)
                {
                    // The fallback dump starts at offset, unlike the one in the value decoder,
                    // which starts at 0.
                    retVal = BitConverter.ToString(rawData, offset, size);
                }
                return retVal;
            }

            /// <summary>
            /// Reads a little-endian 32-bit count of seconds and returns it as a date/time, or null
            /// if the result is before 2016.
            /// </summary>
            private static string GetDatetimeUnixFromData(byte[] rawData, int offset)
            {
                string retVal = null;

                Convert8BytesBlock cb = new Convert8BytesBlock();

                cb.LoadBytes_4(rawData, offset, BytesOrder.LE4_1234);

                // 621355968000000000 ticks is 1970-01-01 00:00:00, the Unix epoch, so the seconds
                // are counted from there; e.g. 1500000000 gives 2017.07.14 02:40:00.
                DateTime timeD = new DateTime(621355968000000000L);

                // The count is added as-is with no time zone conversion; the DateTime kind stays
                // unspecified.
                timeD = timeD.AddSeconds(cb.DWord0);

                if (timeD.Year >= 2016)
                {
                    retVal = timeD.ToString("yyyy.MM.dd HH:mm:ss");
                }

                return retVal;
            }

            /// <summary>
            /// Decodes BCD phone digits, high nibble first in each byte, until the first 0xF
            /// nibble; e.g. bytes 0xA7, 0x91, 0x2F give "+7912".
            /// </summary>
            private static string GetPhoneNumberFromBCD(byte[] rawData, int offset, int size)
            {
                string retVal = "";

                List<byte> tempArrBytes = new List<byte>();

                // Reads exactly size bytes from offset, so the caller's size must fit in the
                // buffer after offset.
                for (int idx = 0; idx < size; idx++)
                {
                    tempArrBytes.Add((byte)(((rawData[idx + offset]) & 0xF0) >> 4));
                    tempArrBytes.Add((byte)(rawData[idx + offset] & 0x0F));
                }

                foreach (var code in tempArrBytes)
                {
                    // A 0xF nibble marks the end of the number; if it is the very first nibble the
                    // result is an empty string.
                    if (code == 0x0F) break;
                    char newCode = '.';
                    switch (code)
                    {
                        case 0x0A:
                            newCode = '+';
                            break;
                        case 0x0C:
                            newCode = '*';
                            break;
                        case 0x0F:
                            newCode = '0';
                            break;
                        default:
                            if (code == 0x0B)
                            {
                                newCode = '.';
                            }
                            else
                            {
                                // Other nibbles are shifted into the ASCII digit range, e.g. 7
                                // becomes '7'.
                                newCode = (char)(0x30 + code);
                            }
                            break;
                    }

                    retVal += newCode;
                }
                return retVal;
            }

            private static string GetIPAddrV4(byte[] rawData, int offset, int size)
            {
                return string.Format("{0}.{1}.{2}.{3}", rawData[offset], rawData[offset + 1], rawData[offset + 2],
                                    rawData[offset + 3]);
            }

            /// <summary>
            /// Получить надпись переменной типа Флаг включен/отключен с учетом маски того что мы выводим
            /// </summary>
            private static string GetTextForFlagsVariable(SlaveVar_Flags paramVar, int flagIdx)
            {
                // Fallback text is the bit mask for the index, e.g. index 5 gives "0x00000020".
                string retVal = string.Format("0x{0:X8}", (1 << (flagIdx)));

                // The flag's own label is used only when the variable and its labels exist and the
                // index is inside the label array.
                if (paramVar != null && paramVar.FlagValuesArray != null
                    && flagIdx >= 0 && flagIdx < paramVar.FlagValuesArray.Length)
                {
                    retVal = paramVar.FlagValuesArray[flagIdx];
                }

                return retVal;
            }

            /// <summary>
            /// Получить данные записи журнала
            /// </summary>
            public override IList<SingleJournalRecord> GetRecordsInfo()
            {
                // Returns null until a record has been fully read, so callers must handle a null
                // list.
                SingleJournalRecord[] retVal = null;
                // m_EventParamValueData is set only when ProcessAnswer has accepted the fields, so
                // this check also requires a successful transaction 0 or 2.
                if (m_IndexOfRequestingRecordVar.IsLoaded && m_RER_RecordDateTimeVar.IsLoaded &&
                    m_RER_EventCodeVar.IsLoaded && m_RER_ParamCodeVar.IsLoaded && m_EventParamValueData != null)
                {
                    // The low byte is the event code; e.g. 0x0204 gives event code 4 and level
                    // code 2.
                    var eventCode = (m_RER_EventCodeVar.GetAsInt32 & 0xFF);
                    retVal = new[]
                                 {
                                     new SingleJournalRecord()
                                         {
                                             EventNumber = (uint) m_IndexOfRequestingRecordVar.GetAsInt64,
                                             EventCode = eventCode
                                         }
                                 };
                    // LevelCode is set only when the high byte is non-zero, so a zero level leaves
                    // the record's default.
                    if (((m_RER_EventCodeVar.GetAsInt32 >> 8) != 0))
                    {
                        retVal[0].LevelCode = (m_RER_EventCodeVar.GetAsInt32 >> 8);
                    }

                    if (retVal[0].EventCode != 1 &&
                        retVal[0].EventCode != 2 &&
                        retVal[0].EventCode != 5 &&
                        retVal[0].EventCode != 6)
                    {
                        retVal[0].ParamCode = m_RER_ParamCodeVar.GetAsInt32;
                    }
                    // ParamCode is assigned for every event code, which FillRecordInfo needs
                    // because it reads ParamCode.Value for several events.
                    retVal[0].ParamCode = m_RER_ParamCodeVar.GetAsInt32;
                    // The timestamp comes from the date/time variable, which the check above has
                    // confirmed is loaded.
                    retVal[0].EventDateTime = m_RER_RecordDateTimeVar.VariableValue;

                    // Names and texts are filled from the event code, the parameter code and the
                    // packed data bytes.
                    FillRecordInfo(m_DeviceBP20, retVal[0], m_EventParamValueData);
                }
                return retVal;
            }
            /// <summary>
            /// Fills EventName, EventText and the parameter value fields of res from its EventCode
            /// and ParamCode and the packed data bytes. It reads ParamCode.Value for many codes, so
            /// ParamCode must be set before the call.
            /// </summary>
            internal static void FillRecordInfo(Device_BP20Uni _DeviceBP20, SingleJournalRecord res, byte[] m_EventParamValueData)
            {
                // An event code not handled below keeps its number as the name; event 7 with an
                // unlisted parameter code keeps "7" too.
                res.EventName = res.EventCode.ToString();

                switch (res.EventCode)
                {
                    case 1:
                        res.EventName = "Очистка архива событий";
                        break;
                    case 2:
                        res.EventName = "";
                        break;
                    // Event 3: the parameter code is a bit mask of reset and power causes, and the
                    // name lists each set bit separated by commas, e.g. 0x11 gives "Включение
                    // питания, Сброс от WDT".
                    case 3:
                        res.EventName = String.Empty;
                        if (((res.ParamCode.Value & 0x01) != 0))
                        {
                            //Включение
                            if (res.EventName.Length != 0)
                            {
                                res.EventName += ", ";
                            }
                            res.EventName += ("Включение питания");
                        }

                        if (((res.ParamCode.Value & 0x02) != 0))
                        {
                            //Сбой питания 3.3
                            if (res.EventName.Length != 0)
                            {
                                res.EventName += ", ";
                            }
                            res.EventName += ("Сбой питания 3,3 В");
                        }

                        if (((res.ParamCode.Value & 0x04) != 0))
                        {
                            //Сбой питания 1.8
                            if (res.EventName.Length != 0)
                            {
                                res.EventName += ", ";
                            }
                            res.EventName += ("Сбой питания 1,8 В");
                        }

                        if (((res.ParamCode.Value & 0x08) != 0))
                        {
                            //Внешний сброс
                            if (res.EventName.Length != 0)
                            {
                                res.EventName += ", ";
                            }
                            res.EventName += ("Внешний сброс");
                        }

                        if (((res.ParamCode.Value & 0x10) != 0))
                        {
                            //Сброс от WDT
                            if (res.EventName.Length != 0)
                            {
                                res.EventName += ", ";
                            }
                            res.EventName += ("Сброс от WDT");
                        }

                        if (((res.ParamCode.Value & 0x20) != 0))
                        {
                            //Сброс ядра
                            if (res.EventName.Length != 0)
                            {
                                res.EventName += ", ";
                            }
                            res.EventName += ("Сброс ядра");
                        }
                        if (((res.ParamCode.Value & 0x40) != 0))
                        {
                            //Программный сброс
                            if (res.EventName.Length != 0)
                            {
                                res.EventName += ", ";
                            }
                            res.EventName += ("Программный сброс");
                        }

                        // For a power-on event, the data bytes carry the power-off time in the
                        // second layout of GetDatetimeFromData without milliseconds; an invalid
                        // date is skipped silently and EventText stays unchanged.
                        if (((res.ParamCode.Value & 0x01) != 0))
                        {
                            // The year is little-endian at [4..5], e.g. 228,7 gives 2020.
                            int year = (m_EventParamValueData[5] << 8) | m_EventParamValueData[4];
                            int month = m_EventParamValueData[6];
                            int day = m_EventParamValueData[7];
                            int hour = m_EventParamValueData[3];
                            int min = m_EventParamValueData[2];
                            int sec = m_EventParamValueData[1];
                            try
                            {
                                DateTime tta = new DateTime(year, month, day, hour, min, sec);
                                res.EventText = "Питание отключено " + tta.ToString("yyyy.MM.dd HH:mm:ss");
                            }
                            catch
                            {

                            }
                        }

                        // A software reset also uses the same bytes, and if bits 0x01 and 0x40 are
                        // both set, this bare time replaces the power-off text.
                        if (((res.ParamCode.Value & 0x40) != 0))
                        {
                            int year = (m_EventParamValueData[5] << 8) | m_EventParamValueData[4];
                            int month = m_EventParamValueData[6];
                            int day = m_EventParamValueData[7];
                            int hour = m_EventParamValueData[3];
                            int min = m_EventParamValueData[2];
                            int sec = m_EventParamValueData[1];
                            try
                            {
                                DateTime tta = new DateTime(year, month, day, hour, min, sec);
                                res.EventText = tta.ToString("yyyy.MM.dd HH:mm:ss");
                            }
                            catch
                            {

                            }

                        }
                        break;
                    // Event 4 is a settings change; the parameter code picks the decoding rule in
                    // S_ChangeParamValuesInfo.
                    case 4:
                        res.EventName = "Изменение настроек";
                        res.IsEventOfChangeSettings = true;//Это событие изменения настроек
                        ChangeParamValueInfo valueForParamCode;
                        // Both a known code and a non-null entry are needed before decoding;
                        // otherwise the raw fallback below is used.
                        if (MyHPTask_ReadEventArchiveRecord_Impl.S_ChangeParamValuesInfo.TryGetValue(res.ParamCode.Value,
                                                                                                     out valueForParamCode) &&
                            valueForParamCode != null) 
                        {
                            int w = 0;
                            var newValue = GetParamNameAndValuesByTypeFromRAWData_Advanced(
                                    valueForParamCode, m_EventParamValueData, 0, out w);
                            string oldValue = null;
                            //Если нужно считываем старое значение параметра
                            bool isNew = true;
                            // Without a device the newer data layout with an old value is assumed;
                            // with one, only firmware C_VER_4_00 or later is treated as storing
                            // the old value.
                            if (_DeviceBP20 != null)
                            {
                               isNew = _DeviceBP20.UsedFWVersionId >= Device_BP20Uni.C_VER_4_00;
                            }
                            
                            // The old value starts right after the new one, e.g. for uint16 the
                            // new value is bytes 0–1 and the old one bytes 2–3; w is 0 when the
                            // type gives no usable length.
                            if (isNew && w > 0)
                            {
                                oldValue = GetParamNameAndValuesByTypeFromRAWData_Advanced(
                                        valueForParamCode, m_EventParamValueData, w, out w);
                            }

                            // For a known parameter, the event text is the parameter's name, and
                            // the values go into ParamNewValue and ParamOldValue.
                            res.EventText = valueForParamCode.Name;

                            res.ParamNewValue = newValue;
                            if (!String.IsNullOrEmpty(oldValue))
                            {
                                res.ParamOldValue = oldValue;                                
                            }
                        }
                        else
                        {
                            // Unknown parameter: the text is the parameter code, and the new value
                            // is a hex dump of the first 8 data bytes.
                            res.EventText = res.ParamCode.Value.ToString();
                            res.ParamNewValue = BitConverter.ToString(m_EventParamValueData, 0, 8);
                        }
                        break;
                    // Event 5: the parameter code is the settings group that was reset, with names
                    // for 0–2 and a group number otherwise.
                    case 5:
                        res.EventName = "Сброс настроек";
                        switch (res.ParamCode.Value)
                        {
                            case 0:
                                res.EventText = "Текущие настройки";
                                break;
                            case 1:
                                res.EventText = "Состав газа";
                                break;
                            case 2:
                                res.EventText = "Индивидуальные параметры";
                                break;
                            default:
                                res.EventText = "Группа № " + res.ParamCode.Value;
                                break;
                        }
                        break;
                    case 6:
                        res.EventName = "Обновление ПО";
                        // The previous firmware version is read as ASCII from the whole 20-byte
                        // data array.
                        res.EventText = "С версии " + GetParamValue_ASCII(m_EventParamValueData, 0, m_EventParamValueData.Length);
                        break;
                    // Event 7: the name depends on the parameter code only; EventText is not set.
                    case 7:
                        switch (res.ParamCode.Value)
                        {
                            case 1:
                                res.EventName = "Очистка архива данных";
                                break;
                            case 2:
                                res.EventName = "Сброс суммарных счетчиков";
                                break;
                            case 3:
                                res.EventName = "Выключение питания";
                                break;
                            case 4:
                                res.EventName = "Переход в энергосберегающий режим";
                                break;
                            case 5:
                                res.EventName = "Очистка журнала изменений параметров";
                                break;
                            case 6:
                                res.EventName = "Очистка дополнительного архива";
                                break;
                        }
                        break;
                    // Event 8: parameter codes 1 and 2 give the direction of the change; any other
                    // code gives empty text.
                    case 8:
                        res.EventName = "Смена направления потока";
                        switch (res.ParamCode.Value)
                        {
                            default:
                                res.EventText = string.Empty;
                                break;
                            case 0x01:
                                res.EventText = "С прямого на обратный";
                                break;
                            case 0x02:
                                res.EventText = "С обратного на прямой";
                                break;
                        }
                        break;
                    // Events 9–12: the parameter code is a bit index into the alarm flags or the
                    // alarm-and-warning flags, and its label becomes the text.
                    case 9:
                        res.EventName = "Возникновение НС";
                        // _DeviceBP20 is dereferenced here with no null check, so this branch
                        // requires a device instance.
                        res.EventText = GetTextForFlagsVariable(_DeviceBP20.m_Cv_AlarmCode, res.ParamCode.Value);
                        break;
                    case 10:
                        res.EventName = "Восстановление после НС";
                        res.EventText = GetTextForFlagsVariable(_DeviceBP20.m_Cv_AlarmCode, res.ParamCode.Value);
                        break;
                    case 11:
                        res.EventName = "Возникновение тревоги";
                        res.EventText = GetTextForFlagsVariable(_DeviceBP20.m_Cv_AlarmsAndWarnings, res.ParamCode.Value);
                        break;
                    case 12:
                        res.EventName = "Восстановление после тревоги";
                        res.EventText = GetTextForFlagsVariable(_DeviceBP20.m_Cv_AlarmsAndWarnings, res.ParamCode.Value);
                        break;
                    // Event 13: the parameter code is resolved to a schedule name.
                    case 13:
                        res.EventName = "Расписание активно";
                        res.EventText = GetSheduleNameByCode(res.ParamCode.Value);
                        break;
                    // Events 14 and 15 pass both the parameter code and the data bytes to the
                    // connection-state decoder.
                    case 14:
                        res.EventName = "Успешный сеанс связи";
                        res.EventText = GetConnetionStateByCode(res.ParamCode.Value, m_EventParamValueData);
                        break;
                    case 15:
                        res.EventName = "Неуспешный сеанс связи";
                        res.EventText = GetConnetionStateByCode(res.ParamCode.Value, m_EventParamValueData);
                        break;
                    // Event 16: SIM card states 0–3 have names; other values are shown as an error
                    // number.
                    case 16:
                        res.EventName = "Смена состояния SIM-карты";
                        switch (res.ParamCode.Value)
                        {
                            case 0:
                                res.EventText = "Не определено";
                                break;
                            case 1:
                                res.EventText = "Не установлена";
                                break;
                            case 2:
                                res.EventText = "Установлена и готова к использованию";
                                break;
                            case 3:
                                res.EventText = "Установлена, но требуется ввод PIN кода";
                                break;
                            default:
                                res.EventText = "Ошибка " + res.ParamCode.Value;
                                break;
                        }
                        break;
                }
            }
        }
        #endregion
   
    }
}
