/*
 * Nested task classes of Device_BP20Uni that run multi-step exchanges with the device and
 * interpret the answers. For each step, a task's WriteCommandToSndBuf builds the request for the
 * current transaction number. ProcessAnswer then parses the reply through
 * TaskSource.LoadDataFromBuf_TSAFE and either moves newTrNumber to the next step or sets it to -1
 * to end the task. The archive-record task checks the timestamp of the returned record against the
 * requested one before publishing its values, and it adds virtual difference variables. The two
 * event-info tasks get a record count, one for a month or day and one for a date interval. Shared
 * static tables and helpers in the event-record task turn raw event parameters into Russian text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using GALDELIX.CVT;//convertors
using System.Collections.Concurrent;
using GALDELIX.DataIO.SlaveDevices;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    internal abstract partial class Device_BP20Uni : SlaveDevice_UniModbus
    {
        
        /// <summary>
        /// Задача для чтения архивной записи суточного,часового и месячного архива по коду типа архива и отметке даты/времни
        /// </summary>
        internal partial class MyHPTask_ReadDataArchRecordImpl : HPTask_ReadSingleArchRecord_UniReport_v3
        {
            /// <summary>
            /// Transaction 1 loads the pre-request subgroup. Transaction 0, and every number in the
            /// range [readDataRecFirstIdx, readDataRecFirstIdx + SubGroupReadTaskList.Count), loads
            /// one record subgroup. Once the whole record is in, the timestamp check decides
            /// whether the values are published. The retry logic below then advances, repeats or
            /// ends the transaction sequence.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS
                                                                    , ref int newTrNumber
                                                                    , byte[] sndBuf, int sendedBytes
                                                                    , byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult result = TransactionResult.Undefined;
                // NoAnswer only survives when no branch below matches this transaction number;
                // otherwise the loader's result replaces it.
                if (receivedBytes == 0) { result = TransactionResult.NoAnswer; }

                if (newTrNumber == 1)
                {
                    result = TaskSource.LoadDataFromBuf_TSAFE(m_PreRequestDataSubGrp[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                }

                // Example: with readDataRecFirstIdx = 2 and three subgroups, transactions 2, 3 and
                // 4 map to subgroup indices 0, 1 and 2, and transaction 0 maps directly to index
                // 0.
                if (newTrNumber == 0 || (newTrNumber >= readDataRecFirstIdx && newTrNumber < (SubGroupReadTaskList.Count + readDataRecFirstIdx)))
                {
                    int recordsOffset = newTrNumber == 0 ? 0 : readDataRecFirstIdx;
                    result = TaskSource.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[newTrNumber - recordsOffset], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                    if (result == TransactionResult.Done)
                    {
                        // In the example above this fires after transaction 4, or after
                        // transaction 0, which on its own counts as a complete record.
                        if (newTrNumber == (SubGroupReadTaskList.Count + readDataRecFirstIdx - 1) || recordsOffset == 0)//полчили данные для записи после обработки ответа на последнюю транзакции
                        {
                            // payload saved into variables array  - SingleRecVariables
                            IRescale_Integer[] _rescaleDataCache = new IRescale_Integer[SingleRecVariables.Count];
                            // When the archive flags are loaded and bit 0x8000 is set, the
                            // rescalers of integer variables in m³ or kg are detached and stashed
                            // by index in _rescaleDataCache. GetFormattedValue below therefore
                            // runs while those variables have no rescaler. Each branch that
                            // follows must put the rescalers back, or the variables would stay
                            // without them.
                            if (m_ArchiveFlags != null)
                            {
                                if (m_ArchiveFlags.IsLoaded && (m_ArchiveFlags.GetAsInt32 & 0x8000) != 0)
                                {
                                    SlaveVar_Integer svar_i = null;
                                    for (int i = 0; i < SingleRecVariables.Count; i++)
                                    {
                                        svar_i = SingleRecVariables[i] as SlaveVar_Integer;
                                        if (svar_i != null && svar_i.MyRescaler != null)
                                        {
                                            // Exact string comparison with the class's unit
                                            // constants; any other unit keeps its rescaler during
                                            // formatting.
                                            if (svar_i.MeasUnitStr == measUnitVolume_m3 || svar_i.MeasUnitStr == measUnitMass_kg)
                                            {
                                                _rescaleDataCache[i] = svar_i.MyRescaler;
                                                svar_i.MyRescaler = null;
                                            }
                                        }
                                    }
                                }
                            }
                            // Set from the device timestamp even when it turns out not to match
                            // the request, so callers can see which record actually came back.
                            ReadedRecordDateTime = m_RecordDTVar.VariableValue;
                            bool recordDTequals = true;
                            // Match granularity depends on the archive type: Month compares year
                            // and month, Day compares the date, and Hour compares the date and
                            // hour. Example: a request for 10:00 matches a record stamped 10:59 on
                            // the same day, but not one stamped 11:00. Any other archive type
                            // skips the check and counts as a match.
                            switch (this.ArchRecordType)
                            {
                                case ArchiveTypeEnum.Month: recordDTequals = (m_RecordDTVar.VariableValue.Year == RequestedRecordDateTime.Year && m_RecordDTVar.VariableValue.Month == RequestedRecordDateTime.Month); break;
                                case ArchiveTypeEnum.Day: recordDTequals = (m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date); break;
                                case ArchiveTypeEnum.Hour: recordDTequals = (m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date && m_RecordDTVar.VariableValue.Hour == RequestedRecordDateTime.Hour); break;
                                default: break;
                            }
                            if (recordDTequals)
                            {
                                // A fresh map is built for every record, keyed by linear address.
                                // Unloaded variables are left out, and when two variables share an
                                // address, the later one wins through the indexer.
                                ValuesMapByLinearAddress = new SortedList<UInt32, string>();
                                for (int i = 0; i < SingleRecVariables.Count; i++)
                                {
                                    if (SingleRecVariables[i].IsLoaded)
                                    {
                                        ValuesMapByLinearAddress[SingleRecVariables[i].LinearBeginAddress] = SingleRecVariables[i].GetFormattedValue();
                                    }
                                    {// возвращаем обратно сохраненные рескаллеры
                                        SlaveVar_Integer svar_i = SingleRecVariables[i] as SlaveVar_Integer;
                                        if (_rescaleDataCache[i] != null && svar_i != null)
                                        {
                                            svar_i.MyRescaler = _rescaleDataCache[i];
                                            _rescaleDataCache[i] = null;
                                        }
                                    }
                                }
                                // This runs after the rescalers are restored, so the differences
                                // are computed from values formatted with their rescalers
                                // attached.
                                UpdateVirtualVariablesValues(SingleRecVariables);// обновелние данных для виртуальных переменных
                            }
                            else
                            {//даннные не совпадают с запрошенной отсечкой
                                // Turning Done into ProtocolException sends the answer into the
                                // retry branch below, and ValuesMapByLinearAddress keeps its
                                // previous contents.
                                result = TransactionResult.ProtocolException;
                                for (int i = 0; i < SingleRecVariables.Count; i++)
                                {// возвращаем обратно сохраненные рескаллеры
                                    SlaveVar_Integer svar_i = SingleRecVariables[i] as SlaveVar_Integer;
                                    if (_rescaleDataCache[i] != null && svar_i != null)
                                    {
                                        svar_i.MyRescaler = _rescaleDataCache[i];
                                        _rescaleDataCache[i] = null;
                                    }
                                }
                            }
                        }
                    }
                }

                // On success the retry counter restarts. The task ends after the last subgroup, or
                // after transaction 0 when the source is a Device_BP20Uni; for any other source,
                // transaction 0 continues with transaction 1.
                if (result == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    if (newTrNumber == (SubGroupReadTaskList.Count + readDataRecFirstIdx - 1) || (TaskSource is Device_BP20Uni && newTrNumber == 0))
                    {
                        newTrNumber = -1;
                    }
                    else
                        newTrNumber++;
                }
                else
                {
                    // A ProtocolException on transaction 0 clears the device's m_Fun_x17_available
                    // flag, so that state outlives this task.
                    if (newTrNumber == 0 && result == TransactionResult.ProtocolException && TaskSource is Device_BP20Uni)
                    {
                        ((Device_BP20Uni)TaskSource).m_Fun_x17_available = false; 
                    }

                    // The four listed results end the task at once. Every other result counts as a
                    // retry: NoAnswer gives up when m_retryCnt reaches m_MaxRetriesHPTr, and any
                    // other error gives up on its second occurrence. When the task is not ended,
                    // newTrNumber stays unchanged and the same transaction is sent again.
                    switch (result)
                    {
                        case TransactionResult.Undefined: 
                        case TransactionResult.InvalidPassword: 
                        case TransactionResult.PasswordIsOutOfDate:
                        case TransactionResult.ArchiveRecordNotPresented: { newTrNumber = -1;}//прекращаем чтение записей из архивов
                            break;
                        default://остальные ошибки
                            {
                                m_retryCnt++;
                                if (m_retryCnt >= m_MaxRetriesHPTr
                                    || (result != TransactionResult.NoAnswer && m_retryCnt > 1))
                                { newTrNumber = -1; }
                            }
                            break;
                    }
                }
                // The device's busy flag is released only when the task ends; while transactions
                // remain, it is left as it is.
                if (newTrNumber < 0) { TaskSource.m_DeviceBusy = false; }
                return result;
            }

            /// <summary>
            /// Finds the variables at the volume, reversed-volume, mass and reversed-mass archive
            /// addresses; if an address appears more than once, the last one found is used. It then
            /// lets the base class update its own virtual values and publishes the volume and mass
            /// differences as virtual variables.
            /// </summary>
            protected override void UpdateVirtualVariablesValues(IList<ASlaveVariable> _SingleRecVariables)
            {
                ASlaveVariable lastvolVariable = null;
                ASlaveVariable prevVolVariable = null;
                ASlaveVariable lastMassVariable = null;
                ASlaveVariable prevMassVariable = null;
                for (int i = 0; i < _SingleRecVariables.Count; i++)
                {
                    if (_SingleRecVariables[i].LinearBeginAddress == C_ArchiveAddr_Vs)
                    {
                        lastvolVariable = _SingleRecVariables[i];
                    }
                    else if (_SingleRecVariables[i].LinearBeginAddress == C_ArchiveAddr_Vs_rev)
                    {
                        prevVolVariable = _SingleRecVariables[i];
                    }
                    else if (_SingleRecVariables[i].LinearBeginAddress == C_ArchiveAddr_Mass)
                    {
                        lastMassVariable = _SingleRecVariables[i];
                    }
                    else if (_SingleRecVariables[i].LinearBeginAddress == C_ArchiveAddr_Mass_rev)
                    {
                        prevMassVariable = _SingleRecVariables[i];
                    }
                }
                base.UpdateVirtualVariablesValues(_SingleRecVariables);
                // расчет разности
                if (lastvolVariable != null && prevVolVariable != null)
                {
                    // The value stays empty when either operand is not loaded or its formatted
                    // text does not parse. Example: "125.5" minus "20.25" gives 105.25, which "N3"
                    // renders with three decimals and the current culture's separators.
                    string calcValue = string.Empty;
                    if (lastvolVariable.IsLoaded && prevVolVariable.IsLoaded)
                    {
                        decimal? v1 = NumbersWithFP.GetCurrencyFromString(lastvolVariable.GetFormattedValue());
                        decimal? v2 = NumbersWithFP.GetCurrencyFromString(prevVolVariable.GetFormattedValue());
                        if (v1.HasValue && v2.HasValue)
                        {
                            calcValue = (v1.Value - v2.Value).ToString("N3");
                        }
                    }
                    SlaveVariable_Virtual virtVar;
                    // The virtual variable is created once at its fixed address and then reused.
                    // Name, ToolTip and SpecialApplicable are set only on creation; later calls
                    // refresh only FormattedValue.
                    if (!VirtualValuesMap.TryGetValue(4294639600u, out virtVar))
                    {
                        virtVar = new SlaveVariable_Virtual();
                        virtVar.Address = 4294639600u;
                        virtVar.Name = "Vст - Vст.обр";
                        virtVar.ToolTip = "∆Vст," + measUnitVolume_m3;
                        virtVar.SpecialApplicable = lastvolVariable.SpecialApplicable;
                        VirtualValuesMap.Add(virtVar.Address, virtVar);
                    }
                    virtVar.FormattedValue = calcValue;
                }

                // The mass difference follows the same path, with its own fixed virtual address.
                if (lastMassVariable != null && prevMassVariable != null)
                {
                    string calcValue = string.Empty;
                    if (lastMassVariable.IsLoaded && prevMassVariable.IsLoaded)
                    {
                        decimal? v1 = NumbersWithFP.GetCurrencyFromString(lastMassVariable.GetFormattedValue());
                        decimal? v2 = NumbersWithFP.GetCurrencyFromString(prevMassVariable.GetFormattedValue());
                        if (v1.HasValue && v2.HasValue)
                        {
                            calcValue = (v1.Value - v2.Value).ToString("N3");
                        }
                    }
                    SlaveVariable_Virtual virtVar;
                    if (!VirtualValuesMap.TryGetValue(4294639602u, out virtVar))
                    {
                        virtVar = new SlaveVariable_Virtual();
                        virtVar.Address = 4294639602u;
                        virtVar.Name = "M - M.обр";
                        virtVar.ToolTip = "∆M," + measUnitMass_kg;
                        virtVar.SpecialApplicable = lastMassVariable.SpecialApplicable;
                        VirtualValuesMap.Add(virtVar.Address, virtVar);
                    }
                    virtVar.FormattedValue = calcValue;
                }
               
            }
            
        }//от задачи MyHPTask_ReadDataArchRecordImpl 




        /// <summary>
        /// Задача для чтения кол-ва записей в месяце для заданного типа событий и месяца (и дня если eventsType == EventTypeEnum.SettingsAndAlarms_ByDay)
        /// </summary>
        internal class MyHPTask_ReadEventArchiveInfoByDate : HPTask_ReadEventsArchiveInfo_UniReport_v3
        {
            /// <summary>
            /// Limit for consecutive failed answers before the task gives up.
            /// </summary>
            private readonly int m_MaxRetriesHPTr = 3;
            public readonly DateTime SrcDayOrMonth;
            /// <summary>
            /// Holds the calendar month at first, and after transaction 0 the number of months
            /// between the requested month and the device's current month.
            /// </summary>
            public int m_MonthNum;
            /// <summary>
            /// Zero for a month request; the day is sent only for SettingsAndAlarms_ByDay.
            /// </summary>
            public readonly int m_DayOfMonth;
            /// <summary>
            /// Filled from the count register once transaction 2 succeeds.
            /// </summary>
            public UInt32 ToReadRecordsCnt;
            private SlaveDevice_UniModbus m_DeviceBP20;

            public SlaveVar_Integer m_RecsQuantityInMonthVar;//R3414
            public SlaveVar_Integer m_MonthOfRequestingRecordVar;//R3413
            public SlaveVar_Integer m_IndexOfRequestingRecordVar;//R3415
            
            protected DateTime DeviceDateTime;

            /// <summary>
            /// Creates the three word-stored register variables the exchange uses. The month
            /// variable is read/write, the count is read-only and the index is read/write, with the
            /// index read as a 32-bit value.
            /// </summary>
            public MyHPTask_ReadEventArchiveInfoByDate(SlaveDevice_UniModbus src
                                                                , EventTypeEnum eventType//EventTypeEnum.SettingsAndAlarms_ByMonth или SettingsAndAlarms_ByDay
                                                                , DateTime dayOrMonth//дата на месяц или на день
                                                                , TransactionBeginEventDLG trBeginCallback
                                                                , TransactionDoneEventDLG trDoneCallback)
                : base(src
                        , eventType
                        , ArchiveTypeEnum.NotSet//для события тип архива = NotSet
                        , trBeginCallback, trDoneCallback)
            {
                m_DeviceBP20 = src;
                this.TaskMaxTimeToLife_Sec = 15;
                this.SrcDayOrMonth = dayOrMonth;
                this.m_MonthNum = dayOrMonth.Month;
                this.m_DayOfMonth = eventType == EventTypeEnum.SettingsAndAlarms_ByDay ? dayOrMonth.Day : 0;

                this.m_MonthOfRequestingRecordVar = new SlaveVar_Integer(205312, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер месяца"); //R3413; номер месяца из архива событий (запрошеннные настройки/аварии)
                this.m_RecsQuantityInMonthVar = new SlaveVar_Integer(205313, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Кол-во событий в месяце"); //R3414; кол-во записей в месяце из архива событий (запрошеннные настройки/аварии)
                this.m_IndexOfRequestingRecordVar = new SlaveVar_Integer(205314, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "Номер события в месяце"); //R3415; номер события в месяце из архива событий (запрошеннные настройки/аварии)

                this.m_MonthOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;
                this.m_RecsQuantityInMonthVar.CellStoreType = SegmentCellType.Word;
                this.m_IndexOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;

                m_MonthOfRequestingRecordVar.SetReadWriteAccess(true, true);
                m_RecsQuantityInMonthVar.SetReadWriteAccess(true, false);
                m_IndexOfRequestingRecordVar.SetReadWriteAccess(true, true);
            }//ctor()

            /// <summary>
            /// Three steps, numbered 0 to 2: read the device clock, write the month and day, then
            /// read the count.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get { return 3; }
            }

            /// <summary>
            /// Builds the request for the current step. Step 0 reads the device date/time, step 1
            /// writes the month and day as one word, and step 2 reads the record count. Any other
            /// number produces no request and returns 0.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int trNumber = _trNumber;
                trDescr = null;
                int _senBytes = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0) { trNumber = 0; }
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
                bool adu_made = false;
                // Without a device clock variable, step 0 is skipped and the new number is written
                // back through _trNumber. In that case ProcessAnswer never runs its month-shift
                // calculation, and m_MonthNum keeps the calendar month.
                if (trNumber == 0 && m_DeviceBP20.m_DeviceDateTime_Read == null) { trNumber = 1; _trNumber = trNumber; }//нет переменной даты/времени прибора - сразу запись номера месяца
                switch (trNumber)
                {
                    case 0:
                        adu_made = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref _senBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_DeviceBP20.m_DeviceDateTime_Read);
                        break;
                    case 1:
                        {
                            // The month goes into Byte0 and the day into Byte1, each masked to one
                            // byte; Word0 of that block is the value written to the month
                            // register.
                            Convert8BytesBlock monthAndDay = default(Convert8BytesBlock);
                            monthAndDay.Byte0 = (byte)(m_MonthNum & 0xFF);
                            monthAndDay.Byte1 = (byte)(m_DayOfMonth & 0xFF);
                            _senBytes = TaskSource.MakeADU_WriteVariable(m_MonthOfRequestingRecordVar, monthAndDay.Word0, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                            adu_made = _senBytes > 0;
                            trDescr = EventType == EventTypeEnum.SettingsAndAlarms_ByMonth ? "Запись номера месяца..." : "Запись номера месяца и дня...";
                        }; break;
                    case 2:
                        adu_made = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref _senBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_RecsQuantityInMonthVar);
                        trDescr = "Чтение кол-ва записей...";
                        break;
                    default: adu_made = false; break;

                }//switch

                // Returning 0 signals that there is nothing to send for this transaction number.
                if (adu_made == false) { return 0; }
                return _senBytes;
            }

            /// <summary>
            /// Обработчик поступившего ответа. После распознования данных изменяет newTrNumber для отправки следующей транзации
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS
                                                            , ref int newTrNumber
                                                            , byte[] sndBuf, int sendedBytes
                                                            , byte[] rcvBuf, int receivedBytes)
            {
                // Loads the answer into the variable matching the step. After step 0 it converts
                // the requested month into a month offset, and then it advances, retries or ends
                // the sequence.
                TransactionResult result = TransactionResult.Undefined;
                if (receivedBytes == 0) { result = TransactionResult.NoAnswer; }
                switch (newTrNumber)
                {
                    case 0: result = TaskSource.LoadDataFromBuf_TSAFE(m_DeviceBP20.m_DeviceDateTime_Read, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes); break;
                    case 1: result = TaskSource.LoadDataFromBuf_TSAFE(m_MonthOfRequestingRecordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes); break;
                    case 2:
                        result = TaskSource.LoadDataFromBuf_TSAFE(m_RecsQuantityInMonthVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        if (result == TransactionResult.Done) { ToReadRecordsCnt = (UInt32)m_RecsQuantityInMonthVar.GetAsInt64; }
                        break;
                    default: break;
                }
                // This runs on every answer to step 0, retries included. If the clock read fails,
                // the local clock stands in for the device time.
                if (newTrNumber == 0)
                {
                    if (result == TransactionResult.Done)
                    {
                        DeviceDateTime = m_DeviceBP20.m_DeviceDateTime_Read.VariableValue;
                    }
                    else
                    {
                        DeviceDateTime = DateTime.Now;
                    }
                    // Both ends are moved to the first of their month and the loop counts the
                    // months between them. Example: requested November, device clock in February
                    // of the next year, gives 3. A requested month equal to or later than the
                    // device month gives 0.
                    DateTime firstDT = new DateTime(SrcDayOrMonth.Year, SrcDayOrMonth.Month, 1);
                    DateTime lastDT = new DateTime(DeviceDateTime.Year, DeviceDateTime.Month, 1);
                    int monthShift = 0;
                    while (firstDT < lastDT)
                    {
                        monthShift++;
                        firstDT = firstDT.AddMonths(1);
                    }
                    m_MonthNum = monthShift;
                }
                // Done moves to the next step, or ends after step 2. Undefined changes nothing, so
                // the same step is sent again without counting a retry.
                if (result == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    if (newTrNumber == 2)
                    {
                        newTrNumber = -1;
                    }
                    else
                        newTrNumber++;
                }
                else if (result != TransactionResult.Undefined)
                {
                    // A failure ends the task on the third consecutive error, on a second
                    // ProtocolException, or at once for ArchiveRecordNotPresented; otherwise the
                    // same step is repeated.
                    m_retryCnt++;
                    if (m_retryCnt >= m_MaxRetriesHPTr || (result == TransactionResult.ProtocolException && m_retryCnt > 1))
                    {
                        newTrNumber = -1;
                    }
                    if (result == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 5)
                    {
                        newTrNumber = -1;
                    }
                }
                return result;
            }


        }//от задачи MyHPTask_ReadEventArchiveInfoByDate
        
        /// <summary>
        /// Задача для чтения кол-ва записей в интервале времени для заданного типа событий
        /// </summary>
        internal class MyHPTask_ReadEventArchiveInfoByDate_fw403 : HPTask_ReadEventsArchiveInfo_UniReport_v3
        {
            private readonly int m_MaxRetriesHPTr = 3;
            private SlaveDevice_UniModbus m_DeviceBP20;

            /// <summary>
            /// Journal code written to the archive-type register; it is chosen from EventType in
            /// the constructor.
            /// </summary>
            internal UInt16 JournalId;
            public SlaveVar_Integer m_R2500_ArchType_Var;
            public SlaveVar_Integer m_R2500_ArchType_Var_2;
            public SlaveVar_DateTime m_R2500_DateTimeBegin_Var;
            public SlaveVar_DateTime m_R2500_DateTimeEnd_Var;
            /// <summary>
            /// Single write subgroup holding the journal code and interval bounds; it stays null
            /// unless grouping yields exactly one subgroup.
            /// </summary>
            public SubGroupWriteTask m_WriteSettings;
            /// <summary>
            /// Single read subgroup of the result registers; it stays null unless grouping yields
            /// exactly one subgroup.
            /// </summary>
            public SubGroupReadTask m_ReadIntervalInfo;
            public SlaveVar_Integer m_R2500_FirstRecordIndex_Var;
            public SlaveVar_Integer m_R2500_RecordsQuantity_Var;
            public SlaveVar_Integer m_R2500_ArchiveFirstIndex_Var;
            public SlaveVar_Integer m_R2500_ArchiveItemsQuantity_Var;
            public SlaveVar_Integer m_R2500_FirstSubdiapIndex_Var;
            /// <summary>
            /// Sets up the interval bounds and the register variables for the query. It groups the
            /// result registers into one read subgroup and the journal code with the begin and end
            /// times into one write subgroup. If either grouping produces anything other than
            /// exactly one subgroup, the task sends nothing.
            /// </summary>
            public MyHPTask_ReadEventArchiveInfoByDate_fw403(SlaveDevice_UniModbus src
                                                                    , EventTypeEnum eventType//с учетом во что он мапится 
                                                                    , ArchiveTypeEnum _DataRecordType
                                                                    , DateTime dayOrMonth_Begin//дата на месяц или на день
                                                                    , DateTime dayOrMonth_end//дата на месяц или на день
                                                                    , TransactionBeginEventDLG trBeginCallback
                                                                    , TransactionDoneEventDLG trDoneCallback)
                : base(src
                        , eventType
                        , _DataRecordType
                        , trBeginCallback, trDoneCallback)
            {
                m_DeviceBP20 = src;
                this.TaskMaxTimeToLife_Sec = 15;
                this.DateTime_Begin = dayOrMonth_Begin;
                this.DateTime_End = dayOrMonth_end;
                this.m_R2500_ArchType_Var = new SlaveVar_Integer(206080, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Тип архива"); 
                this.m_R2500_DateTimeBegin_Var = new SlaveVar_DateTime(206081, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Начальная дата/время");
                this.m_R2500_DateTimeEnd_Var = new SlaveVar_DateTime(206083, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Конечная дата/время"); 
                this.m_R2500_FirstRecordIndex_Var = new SlaveVar_Integer(206085, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс для запрошенного интервала");
                this.m_R2500_RecordsQuantity_Var = new SlaveVar_Integer(206086, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Количество записей в запрошенном интервале"); 
                this.m_R2500_ArchiveFirstIndex_Var = new SlaveVar_Integer(206087, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс архива");
                this.m_R2500_ArchiveItemsQuantity_Var = new SlaveVar_Integer(206088, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Количество элементов в врхиве");
                this.m_R2500_ArchType_Var_2 = new SlaveVar_Integer(206089, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Тип архива (2)"); 
                this.m_R2500_FirstSubdiapIndex_Var = new SlaveVar_Integer(206090, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс для запрошенного диапазона"); 
               
                m_R2500_ArchType_Var.SetReadWriteAccess(true, true);
                m_R2500_DateTimeBegin_Var.SetReadWriteAccess(true, true);
                m_R2500_DateTimeEnd_Var.SetReadWriteAccess(true, true);
                
                this.m_R2500_ArchType_Var.CellStoreType = SegmentCellType.Word;
                this.m_R2500_DateTimeBegin_Var.CellStoreType = SegmentCellType.Word;
                this.m_R2500_DateTimeEnd_Var.CellStoreType = SegmentCellType.Word;
                this.m_R2500_FirstRecordIndex_Var.CellStoreType = SegmentCellType.Word;
                this.m_R2500_RecordsQuantity_Var.CellStoreType = SegmentCellType.Word;
                this.m_R2500_ArchiveFirstIndex_Var.CellStoreType = SegmentCellType.Word;
                this.m_R2500_ArchiveItemsQuantity_Var.CellStoreType = SegmentCellType.Word;
                this.m_R2500_ArchType_Var_2.CellStoreType = SegmentCellType.Word;
                this.m_R2500_FirstSubdiapIndex_Var.CellStoreType = SegmentCellType.Word;
                List<ASlaveVariable> rVarSet = new List<ASlaveVariable>();
                rVarSet.Add(m_R2500_FirstRecordIndex_Var);
                rVarSet.Add(m_R2500_RecordsQuantity_Var);
                rVarSet.Add(m_R2500_ArchiveFirstIndex_Var);
                rVarSet.Add(m_R2500_ArchiveItemsQuantity_Var);
                // For IntervalData, the second archive-type and subrange-index registers are not
                // read.
                if (EventType != EventTypeEnum.IntervalData)
                {
                    rVarSet.Add(m_R2500_ArchType_Var_2);
                    rVarSet.Add(m_R2500_FirstSubdiapIndex_Var);
                }
                IList<SubGroupReadTask> readSubGrps = SubGroupReadTask.GetSubgroupsFromListOfVariables(m_DeviceBP20, 1, rVarSet);
                if (readSubGrps != null && readSubGrps.Count == 1) { m_ReadIntervalInfo = readSubGrps[0]; }

                List<KeyValuePair<ASlaveVariable, object>> wVarSet = new List<KeyValuePair<ASlaveVariable, object>>(4);//var(206080), var(206081), var(206083), Доп. запись

                // Event types other than the three listed map to journal 0.
                switch (EventType)
                {
                    case EventTypeEnum.IntervalData: JournalId = 4; break;
                    case EventTypeEnum.Changes_ByDateTime: JournalId = 6; break;
                    case EventTypeEnum.Alarms_ByDateTime: JournalId = 5; break;
                    default: JournalId = 0; break;
                }

                // JournalId is boxed as UInt16, and the bounds are passed as DateTime objects for
                // the write subgroup to encode.
                wVarSet.Add(new KeyValuePair<ASlaveVariable, object>(m_R2500_ArchType_Var, JournalId));
                wVarSet.Add(new KeyValuePair<ASlaveVariable, object>(m_R2500_DateTimeBegin_Var, DateTime_Begin));
                wVarSet.Add(new KeyValuePair<ASlaveVariable, object>(m_R2500_DateTimeEnd_Var, DateTime_End));
                IList<KeyValuePair<ASlaveVariable, object>> resultingSet;
                IList<SubGroupWriteTask> writeSubGrps = SubGroupWriteTask.GetSubgroupsFromListOfVariables(m_DeviceBP20, wVarSet, out resultingSet);
                if (writeSubGrps != null && writeSubGrps.Count == 1) { m_WriteSettings = writeSubGrps[0]; }
                
            }//ctor()

            /// <summary>
            /// Only transaction 0 exists: one combined write-and-read request.
            /// </summary>
            internal override int? MaxTransactionsCount//0 = (MaxTransactionsCount - 1)
            {
                get { return 1; }
            }

            /// <summary>
            /// Sends the interval settings and reads the interval results in a single
            /// read/write-multiple-registers request.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int trNumber = _trNumber;
                trDescr = null;
                int _senBytes = 0;
                _FirstAnswerBlockSize = 0;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
               
                if (trNumber < 0) { trNumber = 0; }
                // With either subgroup missing, the number becomes -1, no request is built, and 0
                // is returned.
                if (m_ReadIntervalInfo == null || m_WriteSettings == null) { trNumber = -1; }
                bool adu_made = false;
                if (trNumber == 0)
                {
                    adu_made = m_DeviceBP20.MakeADU_ReadWriteMultipleRegs(globalTickMS, m_ReadIntervalInfo, m_WriteSettings, sndBuf, ref _senBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = "Чтение сведений о запрошенном интервале";
                }
                // The extra 5000 ms is added on every call, even when nothing is sent.
                _MaxWaitAnswer_MS += 5000;
                if (adu_made == false) { return 0; }
                return _senBytes;
            }


            /// <summary>
            /// On success, copies the record count, first subrange index and archive size into the
            /// base fields and ends the task. On failure, the same transaction is repeated until a
            /// limit below is reached.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS
                                                            , ref int newTrNumber
                                                            , byte[] sndBuf, int sendedBytes
                                                            , byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult result = TransactionResult.Undefined;
                if (receivedBytes == 0) { result = TransactionResult.NoAnswer; }
                if (newTrNumber == 0)
                {
                    result = TaskSource.LoadDataFromBuf_TSAFE(m_ReadIntervalInfo, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                    if (result == TransactionResult.Done)
                    {
                        m_QuantityOfRecords = m_R2500_RecordsQuantity_Var.GetAsInt32;
                        m_FirstIndexOfSubDiapazon = m_R2500_FirstRecordIndex_Var.GetAsInt32;
                        m_QuantityItemsOfArchive = m_R2500_ArchiveItemsQuantity_Var.GetAsInt32;//доп. инфо - кол-во архивных записей
                        newTrNumber = -1;
                    }
                }
                // Undefined is neither counted nor ends the task. Other failures end it on the
                // third error, on a second ProtocolException, at once for
                // ArchiveRecordNotPresented, or once m_retryCnt exceeds 2.
                if (result != TransactionResult.Done && result != TransactionResult.Undefined)
                {
                    m_retryCnt++;
                    if (m_retryCnt >= m_MaxRetriesHPTr || (result == TransactionResult.ProtocolException && m_retryCnt > 1))
                    {
                        newTrNumber = -1;
                    }
                    if (result == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 2)
                    {
                        newTrNumber = -1;
                    }
                }
                return result;
            }


        }//от задачи MyHPTask_ReadEventArchiveInfoByDate_fw403




        /// <summary>
        /// Задача для чтения записей протокола событий
        /// </summary>
        internal partial class MyHPTask_ReadEventArchiveRecord_Impl : HPTask_ReadEventsArchiveRecord_UniReport_v3
        {
            private static string[] S_MeasUnitOfPressure;
            private static string[] S_RealyOutsFlags;
            public static readonly string[] m_SheduleTypes;
            /// <summary>
            /// Lookup keyed by an integer code, built once in the static constructor.
            /// </summary>
            private static SortedList<int, ChangeParamValueInfo> S_ChangeParamValuesInfo;
            private bool m_Fun_x17_available;
            public readonly UInt32 m_RecsQuantityInMonth;
            public SlaveVar_Integer m_IndexOfRequestingRecordVar;
            protected IList<SubGroupWriteTask> SubGroupWriteTaskList;
            protected IList<SubGroupReadTask> SubGroupReadTaskList;
            protected SlaveVar_DateTime m_RER_RecordDateTimeVar;
            protected SlaveVar_Integer m_RER_EventCodeVar;
            protected SlaveVar_Integer m_RER_ParamCodeVar;
            protected SlaveVar_Integer m_RER_ParamData1Var;
            protected SlaveVar_Integer m_RER_ParamData2Var;
            protected SlaveVar_Integer m_RER_ParamData3Var;
            protected SlaveVar_Integer m_RER_ParamData4Var;
            protected SlaveVar_Integer m_RER_ParamData5Var;
            protected byte[] m_EventParamValueData;
            protected Device_BP20Uni m_DeviceBP20;

            /// <summary>
            /// Fills the shared tables once per process. S_RealyOutsFlags has 16 slots, but only
            /// the five slots for bits 0x01 to 0x10 get text, at the index GetFlagIndex returns;
            /// the rest stay null.
            /// </summary>
            static MyHPTask_ReadEventArchiveRecord_Impl()
            {
                S_MeasUnitOfPressure = new string[] { "Па", "кПа", "МПа", "кгс/см²", "кгс/м²", "мм.рт.ст", "мм.вод.ст.", "бар", "мбар", "атм" };
                m_SheduleTypes = new string[] { "Исходящее по тревогам, вмешательствам и НС", "Исходящее по расписанию 1", "Исходящее по расписанию 2", "Исходящее по расписанию 3", "Входящее по расписанию 1", "Входящее по расписанию 2", "Входящее по расписанию 3", "Исходящее по требованию пользователя", "Входящее по требованию пользователя" };
                S_ChangeParamValuesInfo = S_MakeChangeParamValuesInfo();
                S_RealyOutsFlags = new string[16];
                S_RealyOutsFlags[SlaveDevice_v3.GetFlagIndex(0x01ul)] = "0 - Выключен, 1 - Включен";
                S_RealyOutsFlags[SlaveDevice_v3.GetFlagIndex(0x02ul)] = "0 - нормально разомкнутый, 1 - нормально замкнутый";
                S_RealyOutsFlags[SlaveDevice_v3.GetFlagIndex(0x04ul)] = "0 - сработает при превышении, 1 - сработает при понижении";
                S_RealyOutsFlags[SlaveDevice_v3.GetFlagIndex(0x08ul)] = "В случае ошибки: 0 - не менять состояние, 1 - будет отключен";
                S_RealyOutsFlags[SlaveDevice_v3.GetFlagIndex(0x10ul)] = "В случае ошибки: 0 - не менять состояние, 1 - будет включен";
            }

            /// <summary>
            /// Текстовое описание флагов релейного выхода
            /// </summary>
            private static string GetRealyOutsInfo(int flags)
            {
                // Example: flags 0x0D (bits 0x01, 0x04 and 0x08) give "ВКЛ; нормально разомкнутый;
                // сработает при понижении; в случае ошибки будет отключен". Bits above 0x10 are
                // ignored.
                string result = string.Empty + ((flags & 0x01) == 0 ? "ОТКЛ" : "ВКЛ");
                result += "; нормально " + ((flags & 0x02) == 0 ? "разомкнутый" : "замкнутый");
                result += "; сработает при " + ((flags & 0x04) == 0 ? "превышении" : "понижении");
                string onError = "не менять состояние";
                if ((flags & 0x08) != 0) { onError = "будет отключен"; }
                // Checked last, so when both 0x08 and 0x10 are set, 0x10 decides the text.
                if ((flags & 0x10) != 0) { onError = "будет включен"; }
                return result + "; в случае ошибки " + onError;
            }

            /// <summary>
            /// Codes 0 to 8 index m_SheduleTypes; negative or larger codes give a text that
            /// includes the raw number.
            /// </summary>
            private static string GetSheduleNameByCode(int paramCode)
            {
                string result = string.Format("Неизвестный тип расписания: {0}", paramCode);
                if (paramCode >= 0 && paramCode < m_SheduleTypes.Length)
                {
                    result = m_SheduleTypes[paramCode];
                }
                return result;
            }

            /// <summary>
            /// Описание состояния соединения: тип расписания, код ошибки и номер телефона или IP-адрес с портом
            /// </summary>
            private static string GetConnetionStateByCode(int paramCode, byte[] paramValue)
            {
                // Bits 0–3 pick the schedule, bits 4–6 give the error code, and bit 7 chooses a
                // phone number or an IPv4 endpoint. Example: 0x92 gives schedule index 2, error 1
                // (modem error) and the phone-number branch.
                string result = GetSheduleNameByCode(paramCode & 0x0F);
                int errorCode = (paramCode >> 4) & 0x07;
                switch (errorCode)
                {
                    case 0: result += ". Нет ошибки"; break;
                    case 1: result += ". Ошибка модема"; break;
                    case 2: result += ". Ошибка SIM"; break;
                    case 3: result += ". Ошибка сети"; break;
                    case 4: result += ". Ошибка подключения"; break;
                    default: result += ". Ошибка " + errorCode.ToString(); break;
                }
                if (((paramCode >> 7) & 0x01) != 0)
                {
                    result += ". " + GetPhoneNumberFromBCD(paramValue, 0, paramValue.Length);
                }
                else
                {
                    // The port is little-endian in bytes 4 and 5: 0x50, 0x1F gives 0x1F50 = 8016.
                    // The IP branch therefore needs at least six bytes in paramValue.
                    int port = paramValue[4] | (paramValue[5] << 8);
                    result += ". " + GetIPAddrV4(paramValue, 0, 4) + "," + port.ToString();
                }
                return result;
            }

            private static string GetParamValue_ASCII(byte[] rawData, int offset, int size)
            {
                string result = null;
                // Finds the first zero byte at or after offset; IndexOf returns -1 when there is
                // none.
                int zeroIdx = Array.IndexOf<byte>(rawData, 0, offset);
                if (zeroIdx != offset)
                {
                    // A terminator after offset limits the text to the bytes before it, so 'A',
                    // 'B', 0 decodes to "AB". With no terminator, exactly size bytes are decoded.
                    if (zeroIdx > offset)
                    {
                        result = Encoding.GetEncoding(1251).GetString(rawData, offset, zeroIdx - offset);
                    }
                    else
                    {
                        result = Encoding.GetEncoding(1251).GetString(rawData, offset, size);
                    }
                }
                else
                {
                    // A zero byte right at offset means an empty value rather than null.
                    result = string.Empty;
                }
                return result;
            }
        }//от задачи MyHPTask_ReadEventArchiveRecord_Impl
        


        }//от класса Device_BP20Uni
    }//namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
