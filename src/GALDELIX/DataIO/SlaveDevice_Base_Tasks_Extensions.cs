/*
 * Two high-priority tasks that a scheduler drives as a numbered series of transactions. For the
 * current number, WriteCommandToSndBuf builds the request into sndBuf and returns its length or
 * -1. ProcessAnswer then parses the reply and moves the number on or jumps it, setting it to -1 to
 * end the task. HPTask_AutodetectMapOfParamsVariant finds which firmware parameter map fits the
 * device, first from an identity request and otherwise by reading the variables that differ
 * between consecutive map versions and noting which group the device rejects.
 * HPTask_SyncDeviceDateTime polls the device clock until two reads differ, optionally writes a
 * password, then writes the PC time cut to a whole second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Data.SQLite;
using GALDELIX.DataIO.SlaveDevices;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO
{
    #region -----   Автоопределение таблицы параметров   -----
    /// <summary>
    /// Задача по автоопределению таблицы параметров.
    /// Имеет смысл только для UNI-устройств.
    /// </summary>
    internal class HPTask_AutodetectMapOfParamsVariant : HighPriorityTask
    {
        /// <summary>
        /// Difference between two consecutive parameter maps, in the order GetSupportedFWVersions
        /// returns them: variables whose key is in CurVersion's map but not PrevVersion's, and the
        /// reverse.
        /// </summary>
        protected class MapVersionInfo
        {
            public string PrevVersion;
            public string CurVersion;
            /// <summary>
            /// Список переменных, появившихся в данной версии
            /// </summary>
            public IList<ASlaveVariable> NewVariables;
            /// <summary>
            /// Список переменных, удалённых в данной версии
            /// </summary>
            public IList<ASlaveVariable> RemovedVariables;
        }

        /// <summary>
        /// Builds one MapVersionInfo per adjacent pair of supported versions, or returns null when
        /// there are fewer than two. It switches slaveRef to each version in turn to fetch that
        /// map, so on return slaveRef is left on the last version of the list. Example: maps A
        /// {1,2}, B {1,2,3}, C {1,3} give A→B with new [3] and removed [], then B→C with new [] and
        /// removed [2].
        /// </summary>
        protected static List<MapVersionInfo> GetMapVersionInfo(SlaveDevice_v3 slaveRef)
        {
            List<MapVersionInfo> mapOfTestVars = null;
            string[] allFwVers = slaveRef.GetSupportedFWVersions();
            if (allFwVers.Length > 1)
            {
                mapOfTestVars = new List<MapVersionInfo>(allFwVers.Length - 1);
                // Read once before the loop, so every version switch keeps the same application.
                SoftwareApplicationEnum appTMP = slaveRef.Applicable;
                SortedList<uint, ASlaveVariable> prevMap = null;
                string prevFWVer = null;

                for (int z = 0; z < allFwVers.Length; z++)
                {
                    slaveRef.SetMapOfParamsVersionToUse(allFwVers[z], appTMP);
                    // The first version only seeds the comparison and yields no entry, which is
                    // why the list holds Length - 1 items.
                    if (prevMap == null)
                    {
                        prevMap = slaveRef.GetVariablesMap();
                        prevFWVer = allFwVers[z];
                        continue;
                    }

                    SortedList<uint, ASlaveVariable> curMap = slaveRef.GetVariablesMap();

                    List<ASlaveVariable> newX = new List<ASlaveVariable>();
                    for (int i = 0; i < curMap.Count; i++)
                    {
                        // Only keys are compared, so a variable kept at the same key but defined
                        // differently counts as neither new nor removed.
                        if (prevMap.ContainsKey(curMap.Keys[i])== false)
                        {
                            newX.Add(curMap.Values[i]);
                        }
                    }
                    List<ASlaveVariable> removedX = new List<ASlaveVariable>();
                    for (int i = 0; i < prevMap.Count; i++)
                    {
                        if (curMap.ContainsKey(prevMap.Keys[i]) == false)
                        {
                            removedX.Add(prevMap.Values[i]);
                        }
                    }
                    MapVersionInfo newObj = new MapVersionInfo();
                    newObj.PrevVersion = prevFWVer;
                    newObj.CurVersion = allFwVers[z];
                    newObj.NewVariables = newX;
                    newObj.RemovedVariables = removedX;
                    mapOfTestVars.Add(newObj);
                    // The current map becomes the base for the next pair, so each entry compares
                    // neighbours only, not against the first version.
                    prevMap = curMap;
                    prevFWVer = allFwVers[z];
                }
            }
            return mapOfTestVars;
        }

        /// <summary>
        /// Version diffs from GetMapVersionInfo, also scanned by AllVariablesIsReaded.
        /// </summary>
        private List<MapVersionInfo> m_MapOfTestVars;

        /// <summary>
        /// Prebuilt identity request sent as transaction 0. It stays null for devices that are not
        /// SlaveDevice_UniModbus or when building it fails, and then transaction 0 is skipped.
        /// </summary>
        protected byte[] m_DeviceReportCommand;
        /// <summary>
        /// Таймаут ожидания ответа на запрос [мсек]
        /// </summary> 
        private int m_DeviceReport_MaxWaitAnswer;
        /// <summary>
        /// Начальный фрагмент ответа устройства на запрос ServerInfo.
        /// Из приёмного буфера с этого смесчения извлекается блок этого размера, из блока
        /// извлекаются структура DeviceIdentityInfo и маркер конца данных;
        /// Позиция и длина блоков относятся именно к запросу ServerInfo, а не BroadcastInfo
        /// </summary> 
        private int m_DeviceReport_FirstAnswerBlockSize;

        /// <summary>
        /// Version chosen from the identity reply in transaction 0; when set, it takes precedence
        /// in ParamsMapVersionDetected.
        /// </summary>
        private string m_Stage1ResultVer = null;

        /// <summary>
        /// Читаемые переменные, различающиеся для всех версий программ устройства.
        /// Такой группой переменных может служить серийный номер и дата/время,
        /// или, например, расширенные режимы прибора... т.е. в группу не должны входить 
        /// параметры, влиеющие на протокол обмена, потому что цикл опроса настроек завершается
        /// когда найдена карта адресов, адекватная текущей версии устройства, и начинается опрос
        /// параметров с использованием этой карты.
        /// </summary>
        protected IList<ASlaveVariable> m_CommonTestVars;

        /// <summary>
        /// Список модификаций устройств и соответствующих списков переменных.
        /// </summary>
        private IList<SubGroupReadTask> m_Stage2_ReadSubgrpTasks;

        /// <summary>
        /// Список модификаций устройств и соответствующих списков переменных.
        /// </summary>
        protected List<StageSubstepContainer> m_Stage3_ReadSubgrpTasks_AddedVarsX;

        /// <summary>
        /// Container whose added-variable group drew a protocol exception in stage 3; null until
        /// that happens.
        /// </summary>
        protected StageSubstepContainer Stage3_DetectedContainerRef = null;

        /// <summary>
        /// Список модификаций устройств и соответствующих списков переменных.
        /// </summary>
        protected List<StageSubstepContainer> m_Stage4_ReadSubgrpTasks_RemovedVarsX;

        /// <summary>
        /// Container whose removed-variable group drew a protocol exception in stage 4; null until
        /// that happens.
        /// </summary>
        protected StageSubstepContainer Stage4_DetectedContainerRef = null;

        /// <summary>
        /// Номер первой транзакции, соответствующей первой задаче чтения параметров (это не запрос сведений)
        /// </summary>
        protected int m_Stage2BeginTrNumber = 1;

        /// <summary>
        /// Номер первой транзакции, соответствующей задачам чтения добавленных к карте переменных
        /// </summary>
        protected int m_Stage3BeginTrNumber = 1;
        /// <summary>
        /// Номер первой транзакции, соответствующей задачам чтения "удалённых" с карты переменных
        /// </summary>
        protected int m_Stage4BeginTrNumber = 1;

        /// <summary>
        /// Количество транзакций
        /// </summary>
        protected int m_EndTrNumber = 1;

        /// <summary>
        /// Read groups for one version step. MapVersion is the version in which the variables were
        /// added or removed, and MapVersion_Prev the version before it. MapVersion_Next is the
        /// MapVersion of the following container in the same stage list, null for the last.
        /// </summary>
        protected class StageSubstepContainer
        {
            public string MapVersion;
            public string MapVersion_Prev;
            public string MapVersion_Next;
            public IList<SubGroupReadTask> ListOfVars;
        }

        /// <summary>
        /// Lays out the transaction numbers. 0 is the identity request, stage 2 reads the common
        /// test variables, stage 3 the variables added at each version step and stage 4 the removed
        /// ones. Each list is split into groups by GetSubgroupsFromListOfVariables, one transaction
        /// per group. Example: 2 common groups, added steps with 1 and 2 groups and one removed
        /// group put stage 3 at 3, stage 4 at 6 and the end at 7. Stages are half-open ranges, so
        /// an empty stage takes no number.
        /// </summary>
        protected void BuildCommands(IList<ASlaveVariable> _CommonTestVars)
        {
            m_Stage1ResultVer = null;
            m_CommonTestVars = _CommonTestVars;
            // With no common variables the stage 2 list stays unset and the stage 3 start keeps
            // its field value of 1 when called from the constructor, so stage 2 is an empty range
            // and is never indexed.
            if (_CommonTestVars != null)
            {
                //--- разбиваем все переменные на группы
                m_Stage2_ReadSubgrpTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(TaskSource, _CommonTestVars);
                m_Stage3BeginTrNumber = m_Stage2BeginTrNumber + m_Stage2_ReadSubgrpTasks.Count;
                // Stage 4 and the end start equal to the stage 3 start and grow below as steps
                // with added or removed variables are found.
                m_Stage4BeginTrNumber = m_Stage3BeginTrNumber;
                m_EndTrNumber = m_Stage3BeginTrNumber;
            }

            //--- расширяем транзакции по чтении добавленных так переменных
            m_MapOfTestVars = GetMapVersionInfo(TaskSource);
            if (m_MapOfTestVars != null)
            {
                m_Stage3_ReadSubgrpTasks_AddedVarsX = new List<StageSubstepContainer>();
                m_Stage4_ReadSubgrpTasks_RemovedVarsX = new List<StageSubstepContainer>();
                Stage3_DetectedContainerRef = null;
                Stage4_DetectedContainerRef = null;

                for (int u = 0; u < m_MapOfTestVars.Count; u++)
                {
                    // Steps with no added variables get no container, so neighbouring containers
                    // need not be neighbouring versions.
                    if (m_MapOfTestVars[u].NewVariables != null && m_MapOfTestVars[u].NewVariables.Count != 0)
                    {
                        StageSubstepContainer go = new StageSubstepContainer();
                        go.MapVersion = m_MapOfTestVars[u].CurVersion;
                        go.MapVersion_Prev = m_MapOfTestVars[u].PrevVersion;
                        IList<SubGroupReadTask> subTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables
                                (TaskSource, m_MapOfTestVars[u].NewVariables);
                        go.ListOfVars = subTasks;
                        m_Stage3_ReadSubgrpTasks_AddedVarsX.Add(go);
                        // Every added group shifts the stage 4 start by one transaction.
                        m_Stage4BeginTrNumber += subTasks.Count;
                    }
                }

                // The end begins at the stage 4 start before removed groups are counted, keeping
                // stage 4 right after stage 3.
                m_EndTrNumber = m_Stage4BeginTrNumber;

                for (int u = 0; u < m_MapOfTestVars.Count; u++)
                {
                    if (m_MapOfTestVars[u].RemovedVariables != null && m_MapOfTestVars[u].RemovedVariables.Count != 0)
                    {
                        StageSubstepContainer go = new StageSubstepContainer();
                        go.MapVersion = m_MapOfTestVars[u].CurVersion;
                        go.MapVersion_Prev = m_MapOfTestVars[u].PrevVersion;
                        IList<SubGroupReadTask> subTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables
                                (TaskSource, m_MapOfTestVars[u].RemovedVariables);
                        go.ListOfVars = subTasks;
                        m_Stage4_ReadSubgrpTasks_RemovedVarsX.Add(go);
                        m_EndTrNumber += subTasks.Count;
                    }
                }

                // Links each container to the next one's version; the last container keeps
                // MapVersion_Next null.
                for (int i = 0; i < (m_Stage3_ReadSubgrpTasks_AddedVarsX.Count - 1); i++ )
                {
                    m_Stage3_ReadSubgrpTasks_AddedVarsX[i].MapVersion_Next = m_Stage3_ReadSubgrpTasks_AddedVarsX[i + 1].MapVersion;
                }
                for (int i = 0; i < (m_Stage4_ReadSubgrpTasks_RemovedVarsX.Count - 1); i++)
                {
                    m_Stage4_ReadSubgrpTasks_RemovedVarsX[i].MapVersion_Next = m_Stage4_ReadSubgrpTasks_RemovedVarsX[i + 1].MapVersion;
                }
            }
        }

        /// <summary>
        /// Builds the identity request first, then the transaction layout; the optional common
        /// variables form stage 2.
        /// </summary>
        internal HPTask_AutodetectMapOfParamsVariant(SlaveDevice_v3 slaveRef, TransactionBeginEventDLG trBeginCallback,
                                                     TransactionDoneEventDLG trDoneCallback, object tag, 
                                                     IList<ASlaveVariable> _CommonTestVars = null)
            : base(slaveRef, tag, trBeginCallback, trDoneCallback)
        {
            EnableStandartReport_TrBegin = false;
            EnableStandartReport_TrDone = false;
            SlaveDevice_UniModbus uniDev = TaskSource as SlaveDevice_UniModbus;
            if (uniDev != null)
            {
                // Scratch buffer: only cmdBCast_Size bytes are copied out, so
                // m_DeviceReportCommand has the exact request length. The timeout and first-block
                // size for transaction 0 come back through the same call.
                byte[] cmdBCast = new byte[2048];
                int cmdBCast_Size = 0;
                if (uniDev.MakeADU_ReportSlaveId(0, cmdBCast, ref cmdBCast_Size, ref m_DeviceReport_MaxWaitAnswer,
                                                 ref m_DeviceReport_FirstAnswerBlockSize) && cmdBCast_Size > 0)
                {
                    m_DeviceReportCommand = new byte[cmdBCast_Size];
                    System.Buffer.BlockCopy(cmdBCast, 0, m_DeviceReportCommand, 0, cmdBCast_Size);
                }
            }
            BuildCommands(_CommonTestVars);
        }

        /// <summary>
        /// Numbers run from 0 up to but not including this value, so it counts the identity request
        /// plus every group, even when transaction 0 is skipped.
        /// </summary>
        internal override int? MaxTransactionsCount
        {
            get { return m_EndTrNumber; }
        }

        /// <summary>
        /// True when no common, added or removed test variable has IsLoaded false; with no lists at
        /// all it is true.
        /// </summary>
        public bool AllVariablesIsReaded
        {
            get
            {
                int skipedCntr = 0;
                if (m_CommonTestVars != null)
                {
                    for (int i = 0; i < m_CommonTestVars.Count; i++)
                    {
                        if (m_CommonTestVars[i].IsLoaded == false)
                        {
                            skipedCntr++;
                        }
                    }
                }

                if (m_MapOfTestVars != null)
                {
                    for (int i = 0; i < m_MapOfTestVars.Count; i++)
                    {
                        if (m_MapOfTestVars[i].NewVariables != null)
                        {
                            for (int j = 0; j < m_MapOfTestVars[i].NewVariables.Count; j++)
                            {
                                if (m_MapOfTestVars[i].NewVariables[j].IsLoaded == false)
                                {
                                    skipedCntr++;
                                }
                            }
                        }
                        if (m_MapOfTestVars[i].RemovedVariables != null)
                        {
                            for (int j = 0; j < m_MapOfTestVars[i].RemovedVariables.Count; j++)
                            {
                                if (m_MapOfTestVars[i].RemovedVariables[j].IsLoaded == false)
                                {
                                    skipedCntr++;
                                }
                            }
                        }
                    }
                }

                return (skipedCntr == 0);
            }
        }

        /// <summary>
        /// Fills sndBuf for transaction trNumber and returns the byte count, or -1 when nothing was
        /// built, including for numbers at or past the end. A negative number restarts at 0, and
        /// without an identity request 0 becomes 1; both changes are written back through ref.
        /// </summary>
        public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf,
                                                 out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize,
                                                 out string trDescr)
        {
            trDescr = null;
            _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
            int txBytCnt = 0;
            _FirstAnswerBlockSize = 0;

            if (trNumber < 0)
            {
                trNumber = 0;
            }

            if (trNumber == 0 && m_DeviceReportCommand == null)
            {
                trNumber++;
            }
            if (trNumber == 0)
            {
                _MaxWaitAnswer_MS = m_DeviceReport_MaxWaitAnswer;
                _FirstAnswerBlockSize = m_DeviceReport_FirstAnswerBlockSize;
                System.Buffer.BlockCopy(m_DeviceReportCommand, 0, sndBuf, 0, m_DeviceReportCommand.Length);
                txBytCnt = m_DeviceReportCommand.Length;

                trDescr = "Запрос сведений об устройстве...";
            }
            else
            {
                // Stage 2 groups are indexed by the offset from the stage start. A failed build
                // zeroes the length, so the method returns -1 with an error description.
                if (trNumber >= m_Stage2BeginTrNumber && trNumber < m_Stage3BeginTrNumber)
                {
                    //--- STAGE 2
                    if (TaskSource.MakeADU_ForUpdateObject(
                            globalTickMS, sndBuf, ref txBytCnt, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
                            m_Stage2_ReadSubgrpTasks[trNumber - m_Stage2BeginTrNumber]))
                    {
                        trDescr = string.Format(
                                       "Стадия 2. Чтение блока {0} из {1}", trNumber - m_Stage2BeginTrNumber + 1,
                                       m_Stage3BeginTrNumber - trNumber);
                    }
                    else
                    {
                        trDescr = string.Format(
                                       "Стадия 2. Ошибка при формировании запроса на чтение блока {0}",
                                       trNumber - m_Stage2BeginTrNumber + 1);
                        txBytCnt = 0;
                    }
                }
                if (trNumber >= m_Stage3BeginTrNumber && trNumber < m_Stage4BeginTrNumber)
                {
                    //--- STAGE 3
                    SubGroupReadTask task = null;
                    // Stage 3 groups are numbered across all containers in list order; the nested
                    // loops count groups until the stage3Num-th. Example: containers holding 1 and
                    // 2 groups with stage3Num 2 select the second group of the second container.
                    int stage3Num = trNumber - m_Stage3BeginTrNumber;
                    int cntr3 = 0;
                    for (int a = 0; a < m_Stage3_ReadSubgrpTasks_AddedVarsX.Count; a++)
                    {
                        for (int b = 0; b < m_Stage3_ReadSubgrpTasks_AddedVarsX[a].ListOfVars.Count; b++)
                        {
                            if (cntr3 == stage3Num)
                            {
                                task = m_Stage3_ReadSubgrpTasks_AddedVarsX[a].ListOfVars[b];
                            }
                            cntr3++;
                        }
                    }

                    if (TaskSource.MakeADU_ForUpdateObject(
                            globalTickMS, sndBuf, ref txBytCnt, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
                            task))
                    {
                        trDescr = string.Format(
                                       "Стадия 3. Чтение блока {0} из {1}", stage3Num + 1,
                                       m_Stage4BeginTrNumber - trNumber);
                    }
                    else
                    {
                        trDescr = string.Format(
                                       "Стадия 3. Ошибка при формировании запроса на чтение блока {0}",
                                       stage3Num + 1);
                        txBytCnt = 0;
                    }
                }
                if (trNumber >= m_Stage4BeginTrNumber && trNumber < m_EndTrNumber)
                {
                    //--- STAGE 4
                    SubGroupReadTask task = null;
                    // Same flattened lookup as stage 3, over the removed-variable containers.
                    int stage4Num = trNumber - m_Stage4BeginTrNumber;
                    int cntr4 = 0;
                    for (int a = 0; a < m_Stage4_ReadSubgrpTasks_RemovedVarsX.Count; a++)
                    {
                        for (int b = 0; b < m_Stage4_ReadSubgrpTasks_RemovedVarsX[a].ListOfVars.Count; b++)
                        {
                            if (cntr4 == stage4Num)
                            {
                                task = m_Stage4_ReadSubgrpTasks_RemovedVarsX[a].ListOfVars[b];
                            }
                            cntr4++;
                        }
                    }

                    if (TaskSource.MakeADU_ForUpdateObject(
                            globalTickMS, sndBuf, ref txBytCnt, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
                            task))
                    {
                        trDescr =
                            string.Format(
                                     "Стадия 4. Чтение блока {0} из {1}", stage4Num + 1,
                                     m_EndTrNumber - trNumber);
                    }
                    else
                    {
                        trDescr =
                            string.Format(
                                     "Стадия 4. Ошибка при формировании запроса на чтение блока {0}",
                                     stage4Num + 1);
                        txBytCnt = 0;
                    }
                }
            }
            // Zero bytes means no request was built, which is reported as -1.
            if (txBytCnt == 0)
            {
                txBytCnt = -1;
            }
            return txBytCnt;
        }

        /// <summary>
        /// Parses the reply to transaction trNumber and sets the next number. A jump chosen by the
        /// stage logic wins; otherwise Done moves to the next transaction, and other results except
        /// Undefined count a failure and retry the same number. Reaching m_EndTrNumber, or the
        /// failure count reaching 2, ends the task with -1.
        /// </summary>
        public override TransactionResult ProcessAnswer(long globalTickMS, ref int trNumber, byte[] sndBuf, 
                                                        int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
            TransactionResult transRes = TransactionResult.Undefined;
            // An empty reply to a sent request is NoAnswer unless a parse below overrides it.
            if (receivedBytes == 0 && sendedBytes != 0)
            {
                transRes = TransactionResult.NoAnswer;
            }
            int? newTrNumber = null;
            if (trNumber == 0)
            {
                //--- считываем фиктивную переменную для генерации исключения
                //---  о скорой, если устройство использует устаревший формат пакета ответа на чтение переменных
                SlaveVar_Integer _TestVar = new SlaveVar_Integer(
                    0, SlaveVar_Integer.ValueTypes.UInt8, BytesOrder.BE2_21, "__DUMMY__", null);

                // Only a Done result here lets the identity be examined; other results fall
                // through to the protocol-exception check or the retry logic.
                transRes = TaskSource.LoadDataFromBuf_TSAFE(_TestVar, globalTickMS,
                                               sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                if (transRes == TransactionResult.Done)
                {
                    // A null identity leaves the result Done with no version chosen, so the task
                    // moves on to stage 2.
                    DeviceIdentityInfo identity = TaskSource.TryParseDeviceIdentityInfo(rcvBuf, receivedBytes);
                    if (identity != null)
                    {
                        // A reply from a different device ID is treated as a protocol exception,
                        // which jumps to the end below.
                        if (identity.DeviceID != TaskSource.GetSlaveDeviceID())
                        {
                            transRes = TransactionResult.ProtocolException;
                        }
                        else
                        {
                            string[] allFwVers = TaskSource.GetSupportedFWVersions();
                            // Device_BP20Uni uses its own comparison routine; the search is
                            // otherwise the same.
                            if (TaskSource is Device_BP20Uni)
                            {
                                // Versions are tried from the end of the list backwards. The first
                                // whose comparison returns a non-negative value is taken, and the
                                // task jumps to its end. If none matches, the task continues with
                                // stage 2.
                                for (int u = allFwVers.Length - 1; u >= 0; u--)
                                {
                                    int? _cmp = identity.TryCompareVK_Versions_BP20(allFwVers[u]);
                                    if (_cmp.HasValue && _cmp.Value >= 0)
                                    {
                                        m_Stage1ResultVer = allFwVers[u];
                                        newTrNumber = m_EndTrNumber;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                for (int u = allFwVers.Length - 1; u >= 0; u--)
                                {
                                    int? _cmp = identity.TryCompareVK_Versions(allFwVers[u]);
                                    if (_cmp.HasValue && _cmp.Value >= 0)
                                    {
                                        m_Stage1ResultVer = allFwVers[u];
                                        newTrNumber = m_EndTrNumber;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (transRes == TransactionResult.ProtocolException)
                {
                    //--- "секретный" запрос не поддерживается, но
                    //---  у нас есть для этого устройства старые карты адресов
                    //---  в этом случае производится
                    //---  переинициализация через стандартный (старый) запрос
                    newTrNumber = m_EndTrNumber;
                }
            }
            else
            {
                //--- Stage 2
                if (trNumber >= m_Stage2BeginTrNumber && trNumber < m_Stage3BeginTrNumber)
                {
                    transRes = TaskSource.LoadDataFromBuf_TSAFE(
                                   m_Stage2_ReadSubgrpTasks[trNumber - m_Stage2BeginTrNumber], globalTickMS,
                                   sndBuf, sendedBytes, true,
                                   rcvBuf, receivedBytes);
                }

                //--- STAGE 3
                if (trNumber >= m_Stage3BeginTrNumber && trNumber < m_Stage4BeginTrNumber)
                {
                    SubGroupReadTask task = null;
                    int stage3Num = trNumber - m_Stage3BeginTrNumber;
                    int cntr3 = 0;
                    int containerIdx3 = -1;
                    // The outer loop stops once a group is found, and containerIdx3 records its
                    // container for the rejection handling below.
                    for (int a = 0; task == null && a < m_Stage3_ReadSubgrpTasks_AddedVarsX.Count; a++)
                    {
                        for (int b = 0; b < m_Stage3_ReadSubgrpTasks_AddedVarsX[a].ListOfVars.Count; b++)
                        {
                            if (cntr3 == stage3Num)
                            {
                                task = m_Stage3_ReadSubgrpTasks_AddedVarsX[a].ListOfVars[b];
                                containerIdx3 = a;
                                break;
                            }
                            cntr3++;
                        }
                    }

                    transRes = TaskSource.LoadDataFromBuf_TSAFE(
                                   task, globalTickMS,
                                   sndBuf, sendedBytes,
                                   true,
                                   rcvBuf, receivedBytes);

                    // A protocol exception on an added group records that container and skips the
                    // rest of stage 3; stage 4 still runs.
                    if (transRes == TransactionResult.ProtocolException)
                    {
                        if (containerIdx3 >= 0)
                        {
                            Stage3_DetectedContainerRef = m_Stage3_ReadSubgrpTasks_AddedVarsX[containerIdx3];
                        }
                        newTrNumber = m_Stage4BeginTrNumber;
                    }
                }

                //--- STAGE 4
                if (trNumber >= m_Stage4BeginTrNumber && trNumber < m_EndTrNumber)
                {
                    SubGroupReadTask task = null;
                    int stage4Num = trNumber - m_Stage4BeginTrNumber;
                    int cntr4 = 0;
                    int containerIdx4 = -1;
                    // Same lookup as stage 3, with containerIdx4 recording the container of the
                    // found group.
                    for (int a = 0; task == null && a < m_Stage4_ReadSubgrpTasks_RemovedVarsX.Count; a++)
                    {
                        for (int b = 0; b < m_Stage4_ReadSubgrpTasks_RemovedVarsX[a].ListOfVars.Count; b++)
                        {
                            if (cntr4 == stage4Num)
                            {
                                task = m_Stage4_ReadSubgrpTasks_RemovedVarsX[a].ListOfVars[b];
                                containerIdx4 = a;
                                break;
                            }
                            cntr4++;
                        }
                    }

                    transRes = TaskSource.LoadDataFromBuf_TSAFE(
                                   task, globalTickMS,
                                   sndBuf, sendedBytes,
                                   true,
                                   rcvBuf, receivedBytes);

                    // A rejected removed group is recorded and ends the reading; the remaining
                    // removed groups are skipped.
                    if (transRes == TransactionResult.ProtocolException)
                    {
                        if (containerIdx4 >= 0)
                        {
                            Stage4_DetectedContainerRef = m_Stage4_ReadSubgrpTasks_RemovedVarsX[containerIdx4];
                        }
                        newTrNumber = m_EndTrNumber;
                    }
                }
            }

            if (newTrNumber.HasValue)
            {
                trNumber = newTrNumber.Value;
            }
            else if (transRes == TransactionResult.Done)
            {
                m_retryCnt = 0;
                trNumber++;
            }
            else if (transRes != TransactionResult.Undefined)
            {
                // The number is left as it is, so the same transaction is sent again.
                m_retryCnt++;
                // A success resets the counter, so only a second failure without a success in
                // between ends the task.
                if (m_retryCnt >= 2)
                {
                    trNumber = -1;
                }
            }
            // Finishing the last transaction, or any jump to the end, ends the task.
            if (trNumber == m_EndTrNumber)
            {
                trNumber = -1;
            }
            return transRes;
        }

        /// <summary>
        /// Resolves the detected version. The identity result comes first. Otherwise, with no
        /// rejected group and all variables read, it is the MapVersion of the last stage 4
        /// container, or of the last stage 3 container when stage 4 has none. After a rejection it
        /// is the MapVersion_Prev of the rejected container. Null means no version was found.
        /// </summary>
        public string ParamsMapVersionDetected
        {
            get
            {
                string _retMapVer = m_Stage1ResultVer;
                if (_retMapVer == null)
                {
                    if (Stage3_DetectedContainerRef == null && Stage4_DetectedContainerRef == null)
                    {
                        if (AllVariablesIsReaded)
                        {
                            //--- все версии подошли
                            if (m_Stage3_ReadSubgrpTasks_AddedVarsX != null &&
                                m_Stage3_ReadSubgrpTasks_AddedVarsX.Count != 0)
                            {
                                _retMapVer = m_Stage3_ReadSubgrpTasks_AddedVarsX.Last().MapVersion;
                            }
                            if (m_Stage4_ReadSubgrpTasks_RemovedVarsX != null &&
                                m_Stage4_ReadSubgrpTasks_RemovedVarsX.Count != 0)
                            {
                                _retMapVer = m_Stage4_ReadSubgrpTasks_RemovedVarsX.Last().MapVersion;
                            }
                            //--- можно также вернуть нулл, что будет означать,
                            //--- что текущая карта остаётся активной.
                        }
                        else
                        {
                            //--- что-то пошло не так, все версии не подошли, устройство отказалось считывать некоторые адреса
                            //--- вернём Null, чтобы остаться на текущей карте.
                        }
                    }
                    else
                    {
                        // Example: versions A, B, C with variables added in B and in C; if the
                        // group added in C is rejected, that container's MapVersion_Prev gives B.
                        if (Stage3_DetectedContainerRef != null)
                        {
                            _retMapVer = Stage3_DetectedContainerRef.MapVersion_Prev;
                        }
                        if (Stage4_DetectedContainerRef != null)
                        {
                            // If only stage 4 rejected a group, its MapVersion_Prev is used
                            // directly; if both did, the two values must agree.
                            if (_retMapVer != null && _retMapVer != Stage4_DetectedContainerRef.MapVersion_Prev)
                            {
                                //--- разные переменные дали разные версии - некорректная ситуация
                                _retMapVer = null;
                            }
                            else
                            {
                                _retMapVer = Stage4_DetectedContainerRef.MapVersion_Prev;
                            }
                        }
                    }
                }
                return _retMapVer;
            }
        }
    }
    #endregion ==========  Автоопределение таблицы параметров  ==========


    #region -----   HPTask_SyncDeviceDateTime   -----
    /// <summary>
    /// Задача по переводу часов устройства
    /// </summary>
    internal class HPTask_SyncDeviceDateTime : HighPriorityTask
    {
        /// <summary>
        /// Transaction numbers at which the password and date/time write replies are expected. The
        /// read step sets them ahead of itself, and the write steps reset them to the actual
        /// numbers.
        /// </summary>
        protected int m_TrNumber_WritePassword;
        protected int m_TrNumber_WriteDateTime;
        /// <summary>
        /// Time written to the device, set just before the write request is built.
        /// </summary>
        public DateTime m_NewDateTime;
        
        /// <summary>
        /// Дата/время, записанные в устройство как текущие (точнее, симулирующие текущие в соотв. с внутренним таймером устройства)
        /// </summary>
        protected DateTime m_BeginTrDateTime;

        protected class SingleTestInfo
        {
            /// <summary>
            /// Дата/время устройства, считанные в IO-потоке после (или во время???) окончания транзакции.
            /// </summary>
            public DateTime DeviceDateTime = DateTime.MinValue;
            /// <summary>
            /// Реальная текущая дата/время перед отправкой запроса к устройству в IO-потоке.
            /// </summary>
            public DateTime GetDateTime_Begin = DateTime.MinValue;
            /// <summary>
            /// Реальная текущая дата/время после приёма ответа в IO-потоке.
            /// </summary>
            public DateTime GetDateTime_Done = DateTime.MinValue;
        }

        protected List<SingleTestInfo> m_TimeProbingTests = new List<SingleTestInfo>();
        /// <summary>
        /// Limit on clock-read transactions; from this number on no read is built.
        /// </summary>
        protected readonly int m_MaxTimeTestTransactions = 10;

        /// <summary>
        /// Предыдущее считанное в устройстве дата/время, считанны для вычисления дельты с текущим.
        /// </summary>
        protected DateTime m_Device_PrevDateTime = DateTime.MinValue;
        /// <summary>
        /// Последнее считанное в устройстве дата/время, только считанны. ещё не анализировались.
        /// </summary>
        protected DateTime m_Device_LastDateTime = DateTime.MinValue;

        /// <summary>
        /// The password and its variable are optional; with either missing, the task writes the
        /// date/time with no password step.
        /// </summary>
        public HPTask_SyncDeviceDateTime(SlaveDevice_v3 slaveRef, ASlaveVariable pwdVar, string passwordStr,
                                         TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback,
                                         object tag = null, int? userWaitAnswerMS = null)
            : base(slaveRef, tag, trBeginCallback, trDoneCallback, userWaitAnswerMS)
        {
            m_PasswordStr = passwordStr;
            m_PwdVar = pwdVar;
        }

        /// <summary>
        /// The read limit plus one password write and one date/time write.
        /// </summary>
        internal override int? MaxTransactionsCount
        {
            get { return m_MaxTimeTestTransactions + 2; }
        }

        public int aduIsMaked { get; set; }

        public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf,
                                                 out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize,
                                                 out string trDescr)
        {
            // A local copy is used, so resetting a negative number to 0 is not written back
            // through ref; the write steps use the original _trNumber.
            int trNumber = _trNumber;
            
            trDescr = null;
            _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
            int txBytCnt = 0;
            _FirstAnswerBlockSize = 0;
            
            if (trNumber < 0)
            {
                trNumber = 0;
            }

            if (trNumber < m_MaxTimeTestTransactions)
            {
                // A read is built only while no tick has been seen: before the first read, or
                // while the last two reads were equal.
                if (m_Device_PrevDateTime == DateTime.MinValue ||
                    m_Device_PrevDateTime == m_Device_LastDateTime)
                {
                    m_BeginTrDateTime = DateTime.Now;

                    TaskSource.MakeADU_ForUpdateObject(
                            globalTickMS, sndBuf, ref txBytCnt, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
                            TaskSource.m_DeviceDateTime_Read);

                    trDescr = string.Format("Запрос ({0}) даты/времени из устройства...", trNumber + 1);

                    // The writes are tentatively placed right after this read.
                    m_TrNumber_WritePassword = trNumber + 1;
                    m_TrNumber_WriteDateTime = trNumber + 2;
                    // This makes Prev equal Last, which ProcessAnswer uses to recognise a
                    // follow-up read; before the first reply both are still MinValue.
                    m_Device_PrevDateTime = m_Device_LastDateTime;

                    _MaxWaitAnswer_MS = (UserWaitAnswerMS.HasValue)
                                            ? (UserWaitAnswerMS.Value)
                                            : (TaskSource.IOTimings.MaxWaitAnswer_MS);
                }
            }
            // Two differing reads mean the device clock has just moved on, so the task switches to
            // writing.
            if (m_Device_PrevDateTime != DateTime.MinValue && m_Device_PrevDateTime < m_Device_LastDateTime)
            {
                // The password write comes first; ProcessAnswer clears m_PasswordStr after it, so
                // the next call takes the date/time branch.
                if (!string.IsNullOrEmpty(m_PasswordStr) && m_PwdVar != null)
                {
                    m_TrNumber_WritePassword = _trNumber;
                    m_TrNumber_WriteDateTime = _trNumber + 1;
                    txBytCnt = TaskSource.MakeADU_WriteVariable(
                        m_PwdVar,
                        TaskSource.PrepareEnteredPwd(m_PasswordStr),
                        sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = "Запись пароля...";
                    _MaxWaitAnswer_MS = (UserWaitAnswerMS.HasValue)
                                            ? (UserWaitAnswerMS.Value)
                                            : (TaskSource.IOTimings.MaxWaitAnswerWrite_MS);
                }
                else
                {
                    DateTime nowDt = DateTime.Now;
                    // The target is now plus one second plus the inter-packet gap, cut down to a
                    // whole second. Example: now 12:00:00.300 with a 200 ms gap gives
                    // 12:00:01.500, cut to 12:00:01.000, so the thread sleeps 700 ms and then
                    // sends 12:00:01.
                    m_NewDateTime = nowDt.AddSeconds(1 + TaskSource.IOTimings.PacketToPacketInterval_MS / 1000.0);
                    m_NewDateTime = m_NewDateTime.AddMilliseconds(-m_NewDateTime.Millisecond);
                    int delayMS = (int)(m_NewDateTime - nowDt).TotalMilliseconds;
                    // This blocks the calling thread; delays under 10 ms are skipped.
                    if (delayMS >= 10)
                    {
                        Thread.Sleep(delayMS);
                    }
                    // The write number becomes the current one so ProcessAnswer matches the
                    // date/time reply.
                    m_TrNumber_WriteDateTime = _trNumber;
                    txBytCnt = TaskSource.MakeADU_WriteVariable(
                        TaskSource.m_DeviceDateTime_Write, m_NewDateTime,
                        sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = "Запись нового значения даты/времени...";
                    _MaxWaitAnswer_MS = (UserWaitAnswerMS.HasValue)
                                            ? (UserWaitAnswerMS.Value)
                                            :(TaskSource.IOTimings.MaxWaitAnswerWrite_MS);
                }
            }
            if (txBytCnt == 0)
            {
                txBytCnt = -1;
            }
            return txBytCnt;
        }

        /// <summary>
        /// Parses the reply according to the step the stored numbers point to, then moves on. A
        /// Done date/time write ends with -1, as does a Done read that leaves the variable
        /// unloaded. Other failures retry until the count reaches 2.
        /// </summary>
        public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
            TransactionResult transRes = TransactionResult.Undefined;
            if (receivedBytes == 0 && sendedBytes != 0)
            {
                transRes = TransactionResult.NoAnswer;
            }


            // Follow-up read: the reply shifts Last into Prev and stores the new value, so a
            // differing value makes the next WriteCommandToSndBuf call build a write.
            if (newTrNumber < m_MaxTimeTestTransactions &&
                m_Device_PrevDateTime != DateTime.MinValue &&
                m_Device_PrevDateTime == m_Device_LastDateTime)
            {
                transRes = TaskSource.LoadDataFromBuf_TSAFE(
                    TaskSource.m_DeviceDateTime_Read, globalTickMS, sndBuf, sendedBytes, true, rcvBuf,
                    receivedBytes);
                if (transRes == TransactionResult.Done &&
                    TaskSource.m_DeviceDateTime_Read.IsLoaded)
                {
                    m_Device_PrevDateTime = m_Device_LastDateTime;
                    m_Device_LastDateTime = TaskSource.m_DeviceDateTime_Read.VariableValue;
                }
            }
            
            // Password reply; the password is cleared whatever the result, so it is sent only
            // once.
            if (newTrNumber == m_TrNumber_WritePassword && m_TrNumber_WritePassword != m_TrNumber_WriteDateTime)
            {
                //--- записываем пароль
                transRes = TaskSource.LoadDataFromBuf_TSAFE(
                    m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                m_PasswordStr = null;
            }
            else if (newTrNumber == m_TrNumber_WriteDateTime)
            {
                //--- записываем дату/время
                transRes = TaskSource.LoadDataFromBuf_TSAFE(
                    TaskSource.m_DeviceDateTime_Write, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                if (transRes == TransactionResult.Done)
                {
                    // на этом задача выполнена, завершаем
                    newTrNumber = -1;
                }
            }
            else if (m_Device_PrevDateTime == DateTime.MinValue || m_Device_PrevDateTime < m_Device_LastDateTime)
            {
                // Handles the first read, and also re-parses the same reply right after the
                // follow-up block above detects a tick; here the value only refreshes Last.
                transRes = TaskSource.LoadDataFromBuf_TSAFE(
                    TaskSource.m_DeviceDateTime_Read, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                if (transRes == TransactionResult.Done)
                {
                    if (TaskSource.m_DeviceDateTime_Read.IsLoaded)
                    {
                        //--- запись параметра не ведётся, предыдущее и новое прочитанное значение просто запишется
                        m_Device_LastDateTime = TaskSource.m_DeviceDateTime_Read.VariableValue;
                    }
                    // нужно закончить задачу
                    else
                    {
                        newTrNumber = -1;
                    }
                }
            }

            
            // Done moves to the next number, except on the date/time write, which ends the task.
            if (newTrNumber >= 0 && transRes == TransactionResult.Done)
            {
                m_retryCnt = 0;
                if (newTrNumber == m_TrNumber_WriteDateTime)
                {
                    newTrNumber = -1;
                }
                else
                {
                    newTrNumber++;
                }
            }
            else if (transRes != TransactionResult.Undefined)
            {
                // A failure leaves the number unchanged, so the step is retried; the second
                // failure ends the task.
                m_retryCnt++;
                if (m_retryCnt >= 2)
                {
                    newTrNumber = -1;
                }
            }
            return transRes;
        }
    }
    #endregion ==========  HPTask_SyncDeviceDateTime  ==========
}
