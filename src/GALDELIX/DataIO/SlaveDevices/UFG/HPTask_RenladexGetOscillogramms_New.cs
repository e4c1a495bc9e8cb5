/*
 * Reads one oscillogram from the device as a numbered sequence of transactions.
 * WriteCommandToSndBuf builds the request for the current number, and ProcessAnswer loads its
 * reply and chooses the next number. With N optional parameter reads and G point blocks:
 * transactions 0 to N-1 read parameters, N to N+3 write the cascade, ray debug mode, ray number
 * and trigger, N+4 to N+3+G read the point blocks, and N+4+G switches ray debug mode off. Replies
 * fill OscillPointsY and OscillPointsX, and after the last transaction they also fill the time and
 * amplitude markers. TaskSource.m_DeviceBusy is set whenever a request is built and cleared once
 * ProcessAnswer ends the sequence with -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal class HPTask_RenladexGetOscillogramms_New : HPTask_GetOscillogramms
    {
        readonly int m_TrNumberForReadFirstOscBlock;

        Device_UFG_Renladex_Hidden m_ModbusSlaveRef;
        /// <summary>
        /// Holds one UInt16 variable per oscillogram point. These are grouped into
        /// m_ToReadMBSubGroups, and one sub-group is read per transaction.
        /// </summary>
        List<ASlaveVariable> m_VariablesToRead;
        IList<SubGroupReadTask> m_ToReadMBSubGroups;

        SlaveVar_Integer m_delval_Min_MBVar;
        SlaveVar_Float m_DelvalTimeScaling_MBVar;
        SlaveVar_Enums m_SampleRateCode_MBVar;
        SlaveVar_Integer m_delval_Cur_MBVar;
        SlaveVar_Integer m_beginAGCScanVar;
        SlaveVar_Integer m_noiseLengthVar;
        ASlaveVariable m_idealAmplitudeVar;

        /// <summary>
        /// A fixed rate used only to turn the AGC sample counts into microseconds for the markers.
        /// </summary>
        const float m_SampleRate_0 = 1.8e+06f;
        /// <summary>
        /// The rate in millions of samples per second that sets the X axis. It starts at 1.8 and
        /// may be replaced by the value parsed from the sample-rate code.
        /// </summary>
        float m_SampleRate_MSamples = 1.8f;
        int m_rayNumber;

        /// <summary>
        /// The position of each variable in this list is the transaction number that reads it, so
        /// the order of the Add calls below fixes the request order.
        /// </summary>
        List<ASlaveVariable> m_OptionalVariablesToRead = new List<ASlaveVariable>();

        public HPTask_RenladexGetOscillogramms_New(Device_UFG_Renladex_Hidden src,
                                               int cascadeIndex,
                                               int triggerIndex,
                                               uint _channelsFlags,
                                               TransactionBeginEventDLG trBeginCallback,
                                               TransactionDoneEventDLG trDoneCallback,
                                               object tag = null)
            : base(src, cascadeIndex, triggerIndex, _channelsFlags, trBeginCallback, trDoneCallback, tag)
        {
            m_ModbusSlaveRef = src;            

            // Takes the lowest set bit among bits 0 to 15: flags 0x0C give ray 2. If no bit is
            // set, the ray stays 0.
            for (int i = 0; i < 16; i++)
            {
                if ((_channelsFlags & (1 << i)) != 0)
                {
                    m_rayNumber = i;
                    break;
                }
            }

            Description = tag as string;
            // The ±2048 range matches the 2048 that ProcessAnswer subtracts from each raw point.
            m_MinValue_Y = -2048;
            m_MaxValue_Y = 2048;
            XScaleMeasUnit = "микросекунды";

            uint addr = src.OscillBeginAddr;

            m_VariablesToRead = new List<ASlaveVariable>((int)src.OscillPoints);

            // The points sit at consecutive addresses, so a begin address of 4096 with 3 points
            // gives 4096, 4097 and 4098.
            for (int i = 0; i < src.OscillPoints; i++)
            {
                m_VariablesToRead.Add(new SlaveVar_Integer(addr, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Point", null, null));
                addr++;
            }

            for (int i = 0; i < m_VariablesToRead.Count; i++)
            {
                m_VariablesToRead[i].CellStoreType = SegmentCellType.Word;
            }

            m_ToReadMBSubGroups = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, m_VariablesToRead);

            if (src.m_DelVals_Min != null)
            {
                m_delval_Min_MBVar = src.m_DelVals_Min.VariablesList[m_rayNumber] as SlaveVar_Integer;
                m_OptionalVariablesToRead.Add(m_delval_Min_MBVar);
            }

            if (src.m_beginAGCScanGrpVars != null)
            {
                // The AGC group is indexed by half the ray number, so rays 4 and 5 both use entry
                // 2.
                m_beginAGCScanVar = src.m_beginAGCScanGrpVars.VariablesList[m_rayNumber / 2] as SlaveVar_Integer; // В сигналах АРУ только 8 переменных
                m_OptionalVariablesToRead.Add(m_beginAGCScanVar);
            }

            if (src.m_idealAmpl != null)
            {
                m_idealAmplitudeVar = src.m_idealAmpl;
                m_OptionalVariablesToRead.Add(m_idealAmplitudeVar);
            }

            if (src.m_noiseLengthVar != null)
            {
                m_noiseLengthVar = src.m_noiseLengthVar;
                m_OptionalVariablesToRead.Add(m_noiseLengthVar);
            }

            if (src.m_DelvalTimeScaling_MBVar != null)
            {
                m_DelvalTimeScaling_MBVar = src.m_DelvalTimeScaling_MBVar;
                m_OptionalVariablesToRead.Add(m_DelvalTimeScaling_MBVar);
            }

            if (src.m_SampleRateCode_MBVar != null)
            {
                m_SampleRateCode_MBVar = src.m_SampleRateCode_MBVar;
                m_OptionalVariablesToRead.Add(m_SampleRateCode_MBVar);
            }

            // A first version value of 2.75 gives 170000 + 275 = 170275. A value of 0 falls back
            // to UsedFWVersionId.
            int fw_ver = 170000 + (int)(src.Var_FWVer1.GetAsFloat32 * 100);
            if (src.Var_FWVer1.GetAsFloat32 == 0) fw_ver = src.UsedFWVersionId;
            // The current delval is read only when both version numbers reach 170260 and the group
            // exists. It is added last, so it is requested after the sample-rate code.
            if (fw_ver >= 170260 && src.UsedFWVersionId >= 170260 && src.m_DelVals_Cur != null)
            {
                m_delval_Cur_MBVar = src.m_DelVals_Cur.VariablesList[m_rayNumber] as SlaveVar_Integer;
                m_OptionalVariablesToRead.Add(m_delval_Cur_MBVar);
            }

            // The point blocks start after the optional reads and four setup writes (cascade,
            // debug mode, ray number, trigger).
            m_TrNumberForReadFirstOscBlock = 4 + m_OptionalVariablesToRead.Count;

            OscillPointsY = new float[1, src.OscillPoints];
            OscillPointsX = new float[src.OscillPoints];
        }
        internal override int? MaxTransactionsCount
        {
            get
            {
                return m_ToReadMBSubGroups.Count + 3;
            }
        }
        /// <summary>
        /// Builds the request for transaction _trNumber and returns its byte count. A result of 0
        /// means no request was built, either because building failed or because the number lies
        /// past the final transaction.
        /// </summary>
        public override int WriteCommandToSndBuf(long globalTickMS,
                                                 ref int _trNumber,
                                                 byte[] sndBuf,
                                                 out int _MaxWaitAnswer_MS,
                                                 out int _FirstAnswerBlockSize,
                                                 out string trDescr)
        {
            int currTrNumber = _trNumber;

            TaskSource.m_DeviceBusy = true;

            if (!string.IsNullOrEmpty(Description))
            {
                // BeginInvoke posts the status text to the main form's thread instead of setting
                // the label from this one.
                VK_UTSW_Ver8.Program.mainForm.BeginInvoke(new Action(() =>
                {
                    VK_UTSW_Ver8.Program.mainForm.toolStripStatusLabel_CurState.Text = string.Format("Считывается '{0}'...", Description);
                }));
            }

            trDescr = null;

            _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;

            int snd_len = 0;
            _FirstAnswerBlockSize = 0;

            // A negative number is treated as the first transaction.
            if (currTrNumber < 0) currTrNumber = 0;

            if (currTrNumber < m_TrNumberForReadFirstOscBlock)
            {
                if (currTrNumber < m_OptionalVariablesToRead.Count)
                {
                    if (!m_ModbusSlaveRef.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref snd_len, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_OptionalVariablesToRead[currTrNumber]))
                        snd_len = 0;

                    trDescr = "Запрос параметра: " + m_OptionalVariablesToRead[currTrNumber].Name;
                }
                else if (currTrNumber == m_OptionalVariablesToRead.Count)
                {
                    // Only the parity of the cascade index is written, so cascade 3 selects 1.
                    snd_len = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_OscChannelVar, (ushort)(CascadeIndex % 2), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = "Выбор каскада осциллограммы...";
                }
                else if (currTrNumber == m_OptionalVariablesToRead.Count + 1)
                {
                    // Cascades 0 and 1 switch ray debug mode on; any higher index switches it off.
                    if (CascadeIndex < 2)
                    {
                        snd_len = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_RayDebugModeMBVar, (ushort)1, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        trDescr = "Включение режима отладки лучей...";
                    }
                    else
                    {
                        snd_len = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_RayDebugModeMBVar, (ushort)0, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        trDescr = "Отключение режима отладки лучей...";
                    }
                }
                else if (currTrNumber == m_OptionalVariablesToRead.Count + 2)
                {
                    snd_len = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_RayNumberMBVar, (ushort)m_rayNumber, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = "Передача номера луча (" + m_rayNumber + ")...";
                }
                else if (currTrNumber == m_OptionalVariablesToRead.Count + 3)
                {
                    // A TriggerIndex of 0 is described as off and any other value as on.
                    snd_len = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_OscForChannelenabledVar, (ushort)TriggerIndex, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = "Режим осциллограммы по выбранному каналу: " + (TriggerIndex == 0 ? "ВЫКЛ" : "ВКЛ");
                }
            }
            else if (currTrNumber < m_ToReadMBSubGroups.Count + m_TrNumberForReadFirstOscBlock)
            {
                SubGroupReadTask g = m_ToReadMBSubGroups[currTrNumber - m_TrNumberForReadFirstOscBlock];

                if (!m_ModbusSlaveRef.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref snd_len, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, g))
                    snd_len = 0;

                // The block count is 1-based, so transaction N+4 is shown as block 1 of G.
                trDescr = $"Запрос блока {currTrNumber + 1 - m_TrNumberForReadFirstOscBlock} из {m_ToReadMBSubGroups.Count}";
            }
            else if (currTrNumber == m_ToReadMBSubGroups.Count + m_TrNumberForReadFirstOscBlock)
            {
                // The final transaction switches debug mode off whichever cascade was used.
                snd_len = m_ModbusSlaveRef.MakeADU_WriteVariable(m_ModbusSlaveRef.m_RayDebugModeMBVar, (ushort)0, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                trDescr = "Выключение режима отладки лучей...";
            }

            return snd_len;
        }

        /// <summary>
        /// Returns the built-in default unless the scaling variable has been loaded with a positive
        /// value. In that case the fixed numerator is divided by that value, and the positive check
        /// keeps the divisor from being zero or negative.
        /// </summary>
        private float GetCrystallFreq_MHz()
        {
            double cristall_freq = 3.8399999141693115;

            if (m_DelvalTimeScaling_MBVar != null && m_DelvalTimeScaling_MBVar.IsLoaded && m_DelvalTimeScaling_MBVar.GetAsFloat64 > 0)
            {
                cristall_freq = 30.517578125e-12 / m_DelvalTimeScaling_MBVar.GetAsFloat64;
            }

            return (float)cristall_freq;
        }

        /// <param name="newTrNumber"> на входе - номер полученного ответа, на выходе - следующий номер запроса</param>
        override public TransactionResult ProcessAnswer(long globalTickMS,
                                               ref int newTrNumber,
                                               byte[] sndBuf,
                                               int sendedBytes,
                                               byte[] rcvBuf,
                                               int receivedBytes)
        {
            TransactionResult transactRes = TransactionResult.Undefined;

            // An empty reply is marked NoAnswer. Any branch below that loads the reply replaces
            // this result with the load result.
            if (receivedBytes == 0)
                transactRes = TransactionResult.NoAnswer; //во всех случаях

            if (newTrNumber < m_OptionalVariablesToRead.Count)
            {
                transactRes = TaskSource.LoadDataFromBuf_TSAFE(m_OptionalVariablesToRead[newTrNumber], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                // The rate is parsed only once, after the last optional read succeeds, because by
                // then the sample-rate code variable has already been requested.
                if (transactRes == TransactionResult.Done && newTrNumber == m_OptionalVariablesToRead.Count - 1 && m_SampleRateCode_MBVar != null && m_SampleRateCode_MBVar.IsLoaded)
                {
                    // Выделяем из строки первое вхождение числа с плавающей точкой
                    string s_strval = m_SampleRateCode_MBVar.GetFormattedValue();
                    int startVal = -1;
                    int endVal = -1;

                    // The number starts at the first digit, '.' or ','. It ends at the next other
                    // character, so "3.6 MSps" gives start 0, end 3 and "3.6". If the number runs
                    // to the end of the text, endVal stays -1 and the rate is left unchanged.
                    for (int s_ch = 0; s_ch < s_strval.Length; s_ch++)
                    {
                        if (s_strval[s_ch] == '.' ||
                            s_strval[s_ch] == ',' ||
                            char.IsDigit(s_strval, s_ch))
                        {
                            if (startVal < 0)
                                startVal = s_ch;
                        }
                        else if (startVal >= 0)
                        {
                            endVal = s_ch;
                            break;
                        }
                    }

                    if (startVal >= 0 && startVal < endVal)
                    {
                        s_strval = s_strval.Substring(startVal, endVal - startVal);
                        double? parsedSampleRate = GALDELIX.CVT.NumbersWithFP.TryParseFromString(s_strval);

                        // Меняем частоту дискретизации только если значение в допустимых пределах
                        if (parsedSampleRate.HasValue && parsedSampleRate.Value >= 0.89 && parsedSampleRate.Value <= 7.21)
                            m_SampleRate_MSamples = (float)parsedSampleRate.Value;
                    }
                }
            }
            else if (newTrNumber == m_ToReadMBSubGroups.Count + m_TrNumberForReadFirstOscBlock || newTrNumber == m_OptionalVariablesToRead.Count + 1)
            {
                transactRes = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_RayDebugModeMBVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            }
            else if (newTrNumber == m_OptionalVariablesToRead.Count + 3)
            {
                transactRes = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_OscForChannelenabledVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                // After a successful cascade, ray number or trigger write, the thread pauses for
                // one second before the next transaction. The debug-mode writes have no pause.
                if (transactRes == TransactionResult.Done) System.Threading.Thread.Sleep(1000);
            }
            else if (newTrNumber == m_OptionalVariablesToRead.Count + 2)
            {
                transactRes = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_RayNumberMBVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                if (transactRes == TransactionResult.Done) System.Threading.Thread.Sleep(1000);
            }
            else if (newTrNumber == m_OptionalVariablesToRead.Count)
            {
                transactRes = TaskSource.LoadDataFromBuf_TSAFE(m_ModbusSlaveRef.m_OscChannelVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                if (transactRes == TransactionResult.Done) System.Threading.Thread.Sleep(1000);
            }

            if (newTrNumber >= m_TrNumberForReadFirstOscBlock && newTrNumber < m_TrNumberForReadFirstOscBlock + m_ToReadMBSubGroups.Count)
            {
                SubGroupReadTask g = m_ToReadMBSubGroups[newTrNumber - m_TrNumberForReadFirstOscBlock];

                transactRes = TaskSource.LoadDataFromBuf_TSAFE(g, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                if (transactRes == TransactionResult.Done)
                {
                    //инд.даные загружены
                    int offsetUTB = 0;
                    // A block starts after all points of the earlier blocks, so with blocks of 100
                    // points the third block starts at index 200.
                    for (int i = 0; i < m_ToReadMBSubGroups.Count && i < newTrNumber - m_TrNumberForReadFirstOscBlock; i++)
                        offsetUTB += m_ToReadMBSubGroups[i].ListOfVariablesRef.Count;

                    // Значения внутри блока идут в обратном порядке
                    for (int i = 0; i < g.ListOfVariablesRef.Count; i++)
                    {
                        // Raw values are shifted by 2048, so raw 2048 plots at 0 and raw 0 plots
                        // at -2048.
                        OscillPointsY[0, offsetUTB + i] = ((g.ListOfVariablesRef[g.ListOfVariablesRef.Count - 1 - i] as SlaveVar_Integer).GetAsInt32 - 2048);
                        // Dividing the index by the rate in millions of samples per second gives
                        // microseconds, so index 360 at 1.8 gives 200.
                        OscillPointsX[offsetUTB + i] = (float)(offsetUTB + i) / m_SampleRate_MSamples;
                    }
                }
            }

            // Markers are built only after the final transaction succeeds, and only if a Markers
            // list already exists. That list is then replaced with a new one.
            if (newTrNumber == m_ToReadMBSubGroups.Count + m_TrNumberForReadFirstOscBlock && transactRes == TransactionResult.Done)
            {
                if (m_TrNumberForReadFirstOscBlock - 2 > 0 && Markers != null)
                {
                    Markers = new List<KeyValuePair<string, float>>();

                    if (m_delval_Min_MBVar != null)
                    {
                        // Перевод в единицы времени
                        Markers.Add(new KeyValuePair<string, float>("Delval минимальный", m_delval_Min_MBVar.GetAsInt32 / 32f * 2f / GetCrystallFreq_MHz()));
                    }

                    if (m_beginAGCScanVar != null && m_noiseLengthVar != null)
                    {
                        // An AGC start of 900 samples gives 900 * 1e6 / 1.8e6 = 500 microseconds.
                        // The noise-end marker adds the noise length to that count first.
                        Markers.Add(new KeyValuePair<string, float>("Начало скан. АРУ", (float)m_beginAGCScanVar.GetAsInt32 * 1e6f / m_SampleRate_0));
                        Markers.Add(new KeyValuePair<string, float>("Конец выб. помехи", (float)(m_beginAGCScanVar.GetAsInt32 + m_noiseLengthVar.GetAsInt32) * 1e6f / m_SampleRate_0));
                    }

                    if (m_delval_Cur_MBVar != null)
                    {
                        // Перевод в единицы времени
                        Markers.Add(new KeyValuePair<string, float>("Delval текущий", m_delval_Cur_MBVar.GetAsInt32 / 32f * 2f / GetCrystallFreq_MHz()));
                    }

                    if (m_idealAmplitudeVar != null)
                    {
                        float idealAmpl = float.NaN;

                        // The ideal amplitude may come from a float variable or an integer
                        // variable. Valid values add lines at plus and minus the amplitude to
                        // HorisontalMarkers without clearing it.
                        if (m_idealAmplitudeVar is SlaveVar_Float)
                            idealAmpl = (float)((SlaveVar_Float)m_idealAmplitudeVar).GetAsFloat32;
                        else
                            idealAmpl = ((SlaveVar_Integer)m_idealAmplitudeVar).GetAsInt32;

                        if (!float.IsNaN(idealAmpl))
                        {
                            HorisontalMarkers.Add(new KeyValuePair<string, float>("Ид. амплитуда", idealAmpl));
                            HorisontalMarkers.Add(new KeyValuePair<string, float>("Ид. амплитуда", -idealAmpl));
                        }

                        // The zero line is added whenever the ideal-amplitude variable exists,
                        // even when its value is NaN.
                        HorisontalMarkers.Add(new KeyValuePair<string, float>("0", 0));
                    }
                }
            }

            // A success resets the retry count and moves to the next transaction, or ends the
            // sequence with -1 after the final one.
            if (transactRes == TransactionResult.Done)
            {
                m_retryCnt = 0;
                if (newTrNumber == m_ToReadMBSubGroups.Count + m_TrNumberForReadFirstOscBlock)
                {
                    newTrNumber = -1; //конец обработки
                }
                else
                {
                    newTrNumber++; //переход к следующей МБ переменной для считывания
                }
            }
            else if (transactRes != TransactionResult.Undefined)
            {
                // A failed answer keeps the same number, so the same request is sent again. Two
                // failures with no success between them end the sequence.
                m_retryCnt++;
                if (m_retryCnt >= 2) //кол-во перезапросов
                {
                    newTrNumber = -1; //конец обработки
                }
            }

            // The device is marked free only when the sequence ends, whether it finished or gave
            // up.
            if (newTrNumber < 0)
                TaskSource.m_DeviceBusy = false;

            return transactRes;
        }
    }
}
