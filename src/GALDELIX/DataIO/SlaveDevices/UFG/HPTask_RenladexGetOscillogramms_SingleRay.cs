/*
 * Reads one ray's oscillograms from the slave device as a fixed sequence of numbered transactions,
 * then turns the raw samples into four curves. The constructor builds four identical lists of
 * per-point 16-bit register variables and splits each list into read subgroups.
 * WriteCommandToSndBuf and ProcessAnswer share the transaction number that the caller passes
 * between them. Each number maps to a group (one curve) and a step inside that group: select the
 * cascade, enable ray debug mode, write the ray number, read the subgroups, then disable debug
 * mode. After the last answer the samples are reordered and centred into OscillPointsY, and the
 * device busy flag is released.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    
    class HPTask_RenladexGetOscillogramms_SingleRay: HPTask_GetOscillogramms
    {
        /// <summary>
        /// One-based; the stored zero-based index also picks the bit in the mask passed to the base
        /// constructor.
        /// </summary>
        public int RayNumber { get { return m_rayIndex + 1; } }
        public bool ReadingForward { get { return m_ReadingForward; } }
        public bool ReadingFirstCascade { get { return m_ReadingFirstCascade; } }
        /// <summary>
        /// Its reciprocal, about 0.556, is the X step between points, so point 9 sits at 5.0.
        /// </summary>
        readonly float m_SampleRate_MSamples = 1.8f;
        /// <summary>
        /// Default only; the constructor replaces it with the device's OscillPoints value.
        /// </summary>
        public readonly uint m_OscillogrammPoints = 4000;
        /// <summary>
        /// Point n of a curve is read from this address plus n.
        /// </summary>
        readonly UInt32 m_OscPackedBeginAddress = 0x34000;
        Device_UFG_Renladex_Hidden m_ModbusSlaveRef;
        /// <summary>
        /// One list per curve, each with its own variable objects for the same address range, so
        /// each curve's read results are stored separately.
        /// </summary>
        List<ASlaveVariable>[] m_VariablesToReadLists;
        /// <summary>
        /// The index matches both the variable list and the group number in the transaction
        /// sequence.
        /// </summary>
        IList<SubGroupReadTask>[] m_ToReadMBSubGroups;
        int m_rayIndex;
        private bool m_ReadingForward;
        private bool m_ReadingFirstCascade;

        public HPTask_RenladexGetOscillogramms_SingleRay(Device_UFG_Renladex_Hidden src, int _rayNumber, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null) : 
            base(src, 0, -1, (uint)(1 << _rayNumber), trBeginCallback, trDoneCallback, tag)
        {
            m_ModbusSlaveRef = src;

            m_rayIndex = _rayNumber;
            // Matches the sample range after ProcessAnswer subtracts 2048 from each raw value.
            m_MinValue_Y = -2048;
            m_MaxValue_Y = 2048;
            this.XScaleMeasUnit = "мкс";
            // This size sets the list capacities, the loop bounds and both point arrays.
            m_OscillogrammPoints = (uint)src.OscillPoints;
            UInt32 addr = m_OscPackedBeginAddress;

            m_VariablesToReadLists = new List<ASlaveVariable>[4] {
                new List<ASlaveVariable>((int)m_OscillogrammPoints),
                new List<ASlaveVariable>((int)m_OscillogrammPoints),
                new List<ASlaveVariable>((int)m_OscillogrammPoints),
                new List<ASlaveVariable>((int)m_OscillogrammPoints)
            };

            // The address advances only after all four lists have a variable for the current
            // point, so the lists stay aligned by index.
            for (int point = 0; point < m_OscillogrammPoints; point++)
            {
                for (int i = 0; i < m_VariablesToReadLists.Length; i++)
                {
                    m_VariablesToReadLists[i].Add(new SlaveVar_Integer(addr, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "FwdPoint_" + point));
                }
                addr++;
            }

            for (int i = 0; i < m_VariablesToReadLists.Length; i++)
                for (int v = 0; v < m_VariablesToReadLists[i].Count; v++)
                {
                    m_VariablesToReadLists[i][v].CellStoreType = SegmentCellType.Word;
                    m_VariablesToReadLists[i][v].CellStoreType = SegmentCellType.Word;
                }

            m_ToReadMBSubGroups = new IList<SubGroupReadTask>[m_VariablesToReadLists.Length];
            for (int i = 0; i < m_VariablesToReadLists.Length; i++)
            {
                // Later code uses m_ToReadMBSubGroups[0].Count for every group, which holds
                // because all four lists are built identically.
                m_ToReadMBSubGroups[i] = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, m_VariablesToReadLists[i]);
            }

            OscillPointsY = new float[m_VariablesToReadLists.Length, m_OscillogrammPoints];
            OscillPointsX = new float[m_OscillogrammPoints];
            var pitch = 1.0f / m_SampleRate_MSamples;

            for (int v = 0; v < m_OscillogrammPoints; v++)
            {
                OscillPointsX[v] = (float)(v * pitch);
            }
        }

        /// <summary>
        /// Each group needs three setup writes, one read per subgroup and a closing write, hence
        /// Count + 4; for example, 10 subgroups give 4 × 14 = 56 transactions.
        /// </summary>
        internal override int? MaxTransactionsCount => m_ToReadMBSubGroups.Length * (m_ToReadMBSubGroups[0].Count + 4);


        public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
        {
            // A negative number is treated as transaction 0 only in this local copy; the caller's
            // value is not changed here.
            int trNumber = _trNumber;

            // Set on every call and cleared in ProcessAnswer once the transaction number goes
            // negative.
            TaskSource.m_DeviceBusy = true;
            trDescr = null;
            _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;

            int BytesToSend = 0;
            _FirstAnswerBlockSize = 0;

            if (trNumber < 0)
                trNumber = 0;

            int variableIndex;
            // With 10 subgroups (14 steps per group), transaction 31 splits into group 2, step 3,
            // which is that group's first subgroup read.
            int GroupNum = Math.DivRem(trNumber, (4 + m_ToReadMBSubGroups[0].Count), out variableIndex);
            switch (variableIndex)
            {
                case 0:
                    {
                        // Even groups select cascade 0 and odd groups select cascade 1.
                        BytesToSend = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_OscChannelVar, (UInt16)(GroupNum % 2), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        m_ReadingFirstCascade = GroupNum % 2 == 0;
                        trDescr = "Выбор каскада осциллограммы..." + (GroupNum % 2);
                        break;
                    }
                case 1:
                    {
                        BytesToSend = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_RayDebugModeMBVar, (UInt16)1, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        trDescr = "Включение режима отладки лучей...";
                        break;
                    }
                case 2:
                    {
                        // Groups 0 and 1 write 2×index and groups 2 and 3 write 2×index+1; for
                        // index 1 that gives 2, 2, 3, 3, and an even value marks forward reading.
                        BytesToSend = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_RayNumberMBVar, (UInt16)(2 * m_rayIndex + (GroupNum / 2)), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        m_ReadingForward = (2 * m_rayIndex + (GroupNum / 2)) % 2 == 0;
                        trDescr = "Передача номера луча (" + (2 * m_rayIndex + (GroupNum / 2)) + ")...";
                        break;
                    }
                default:
                    {
                        // Steps 3 to Count+2 read subgroup step−3; the remaining step, Count+3,
                        // switches debug mode off.
                        if (variableIndex < (4 + m_ToReadMBSubGroups[0].Count - 1))
                        {
                            SubGroupReadTask task = m_ToReadMBSubGroups[GroupNum][variableIndex - 3];
                            // If no request can be built, zero bytes are returned for this
                            // transaction.
                            if (!m_ModbusSlaveRef.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref BytesToSend, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, task))
                                BytesToSend = 0;
                            trDescr = string.Format("Осциллограмма {0} из {1}: запрос блока {2} из {3}", 1 + GroupNum, m_ToReadMBSubGroups.Length, variableIndex - 3 + 1, m_ToReadMBSubGroups[GroupNum].Count);
                        }
                        else
                        {
                            BytesToSend = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_RayDebugModeMBVar, (UInt16)0, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                            trDescr = "Выключение режима отладки лучей...";
                        }
                        break;
                    }
            }
            return BytesToSend;
        }

        public override TransactionResult ProcessAnswer(long globalTickMS, ref int trNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
            var trResult = TransactionResult.Undefined;
            if (receivedBytes == 0)
                trResult = TransactionResult.NoAnswer;

            // True only for the last transaction, which is the debug-off write of group 3.
            bool done = trNumber >= (m_ToReadMBSubGroups.Length * (4 + (m_ToReadMBSubGroups[0].Count))) - 1;
            // Uses the same split as WriteCommandToSndBuf; more is the group number.
            var more = Math.DivRem(trNumber, (4 + m_ToReadMBSubGroups[0].Count), out int variableIndex);
            switch (variableIndex)
            {
                case 0:
                    {
                        trResult = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_OscChannelVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    }
                case 1:
                    {
                        trResult = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_RayDebugModeMBVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    }
                case 2:
                    {
                        trResult = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_RayNumberMBVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    }
                default:
                    {
                        if (variableIndex < (4 + m_ToReadMBSubGroups[0].Count - 1))
                        {
                            SubGroupReadTask task = m_ToReadMBSubGroups[more][variableIndex - 3];
                            trResult = TaskSource.LoadDataFromBuf_TSAFE(task, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        }
                        else
                            trResult = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_RayDebugModeMBVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    }
            }

            // After each successful setup write and the debug-off write, the thread pauses one
            // second; subgroup reads are not followed by a pause.
            if (trResult == TransactionResult.Done)
                if (variableIndex < 3 || variableIndex == 4 + m_ToReadMBSubGroups[0].Count - 1)
                    System.Threading.Thread.Sleep(1000);

            if (trResult == TransactionResult.Done)
            {
                m_retryCnt = 0;
                if (done)
                {
                    int ind = 0;
                    for (int i = 0; i < m_VariablesToReadLists.Length; i++)
                    {
                        // Integer division, so the loop covers only whole blocks of 100 points.
                        for (int point = 0; point < m_VariablesToReadLists[i].Count / 100; point++)
                            for (int v = 0; v < 100; v++)
                            {
                                // Sample order is reversed inside each block: for block 0, v=0
                                // reads variable 99 and v=99 reads variable 0.
                                ind = 100 * (point + 1) - v - 1;
                                // Subtracting 2048 centres the raw value; a variable whose last
                                // read failed yields NaN instead.
                                if (m_VariablesToReadLists[i][ind].LastTransactionResult == TransactionResult.Done)
                                    OscillPointsY[i, point * 100 + v] = ((SlaveVar_Integer)(m_VariablesToReadLists[i][ind])).GetAsInt32 - 2048.0F;
                                else
                                    OscillPointsY[i, point * 100 + v] = float.NaN;
                            }
                    }

                    // -1 ends the task.
                    trNumber = -1;
                }
                else
                    trNumber++;
            }
            else if (trResult != TransactionResult.Undefined)
            {
                // The counter is reset on every Done, so two failures in a row abort the sequence;
                // an Undefined result leaves both the counter and the transaction number
                // unchanged.
                m_retryCnt++;
                if (m_retryCnt >= 2)
                    trNumber = -1;
            }
            // The busy flag is released whether the sequence finished or was aborted.
            if (trNumber < 0)
                TaskSource.m_DeviceBusy = false;
            return trResult;
        }
    }
}
