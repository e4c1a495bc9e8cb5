/*
 * Reads one block of event-journal records from the device in a single transaction. The
 * constructor takes the journal id and archive bounds from the preceding task, which is either a
 * by-date info task or an earlier record task. It then prepares a write of the journal id and
 * starting record index, and lays out a contiguous read of 15 variables per record.
 * WriteCommandToSndBuf packs the write subgroup and the read subgroup into one request through the
 * device's MakeADU_ReadWriteMultipleRegs. ProcessAnswer loads the reply into those variables,
 * splits it by a fixed stride into SingleJournalRecord objects, passes each to FillRecordInfo and
 * collects them in m_ReadedRecords.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData, ISpecificVisualizations_v2, IDisposable, IHasArchivesAndReports_v3
    {
        private partial class MyHPTask_ReadEventArchiveRecord_Impl_fw43 : HPTask_ReadEventsArchiveRecord_UniReport_v3
        {
            /// <summary>
            /// prevTaskRef supplies the task source, callbacks and journal state. The end index is
            /// exclusive: the read covers End - Begin records.
            /// </summary>
            public MyHPTask_ReadEventArchiveRecord_Impl_fw43(HighPriorityTask prevTaskRef, int myTaskIdx_Begin, int myTaskIdx_End)
              : base(prevTaskRef.TaskSource, prevTaskRef, prevTaskRef.Callback_TransactionBegin, prevTaskRef.Callback_TransactionDone)
            {
                // The cast yields null when the task source is not this device type.
                m_Device_Ufg_RenladexH = prevTaskRef.TaskSource as Device_UFG_Renladex_Hidden;

                MyHPTask_ReadEventArchiveRecord_Impl_fw43 mpriThis = prevTaskRef as MyHPTask_ReadEventArchiveRecord_Impl_fw43;
                // A by-date info task starts a fresh chain, so the previous range is reset to
                // 0..0, and the first index of its sub-range becomes the archive's first index.
                MyHPTask_ReadEventArchiveInfoByDate_fw43 mpriInfo = prevTaskRef as MyHPTask_ReadEventArchiveInfoByDate_fw43;
                if (mpriInfo != null)
                {
                    this.JournalId = mpriInfo.JournalId;
                    this.m_QuantityOfRecords = mpriInfo.m_QuantityOfRecords;
                    this.m_FirstIndexOfArchive = mpriInfo.m_FirstIndexOfSubDiapazon;
                    this.m_QuantityItemsOfArchive = mpriInfo.m_QuantityItemsOfArchive;

                    this.PrevTask_IdxBegin = 0;
                    this.PrevTask_IdxEnd = 0;
                }
                // When chained from another record task, the archive bounds are passed on
                // unchanged and that task's range becomes the previous range. If prevTaskRef is
                // neither type, these fields are not assigned here.
                if (mpriThis != null)
                {
                    this.JournalId = mpriThis.JournalId;
                    this.m_QuantityOfRecords = mpriThis.m_QuantityOfRecords;
                    this.m_FirstIndexOfArchive = mpriThis.m_FirstIndexOfArchive;
                    this.m_QuantityItemsOfArchive = mpriThis.m_QuantityItemsOfArchive;

                    this.PrevTask_IdxBegin = mpriThis.MyTask_IdxBegin;
                    this.PrevTask_IdxEnd = mpriThis.MyTask_IdxEnd;
                }

                MyTask_IdxBegin = myTaskIdx_Begin;
                MyTask_IdxEnd = myTaskIdx_End;

                // The two writable registers are adjacent, so one write can set both the journal
                // type and the starting record index.
                m_R2500_ArchType_Var = new SlaveVar_Integer(206600u,
                    SlaveVar_Integer.ValueTypes.UInt16,
                    BytesOrder.BE2_21,
                    "Тип архива", null);
                m_R2500_IdxOfFirstRec_Var = new SlaveVar_Integer(206601u,
                    SlaveVar_Integer.ValueTypes.UInt16,
                    BytesOrder.BE2_21,
                    "Индекс записи",
                    null);

                m_R2500_ArchType_Var.CellStoreType = SegmentCellType.Word;
                m_R2500_ArchType_Var.SetReadWriteAccess(
                    canRead: true,
                    canWrite: true);

                m_R2500_IdxOfFirstRec_Var.CellStoreType = SegmentCellType.Word;
                m_R2500_IdxOfFirstRec_Var.SetReadWriteAccess(
                    canRead: true,
                    canWrite: true);



                // The cast to ushort keeps only the low 16 bits, e.g. a begin index of 70000 is
                // sent as 4464.
                KeyValuePair<ASlaveVariable, object>[] LIST_Write_R2500_RecIndex =
                    new KeyValuePair<ASlaveVariable, object>[2]{
              new KeyValuePair<ASlaveVariable, object>(m_R2500_ArchType_Var, this.JournalId),
              new KeyValuePair<ASlaveVariable, object>(m_R2500_IdxOfFirstRec_Var, (ushort)(MyTask_IdxBegin) )
            };

                IList<KeyValuePair<ASlaveVariable, object>> m_BadOjects;
                IList<SubGroupWriteTask> subgroups_write = SubGroupWriteTask.GetSubgroupsFromListOfVariables(
                    m_Device_Ufg_RenladexH,
                    LIST_Write_R2500_RecIndex,
                    out m_BadOjects);
                // Only a single write subgroup is accepted; otherwise m_WriteSettings is not
                // assigned here.
                if (subgroups_write != null && subgroups_write.Count == 1)
                {
                    this.m_WriteSettings = subgroups_write[0];
                }


                int NumOfRecordsInInterval = MyTask_IdxEnd - MyTask_IdxBegin;

                List<ASlaveVariable> LIST_R2503R2512 = new List<ASlaveVariable>();
                // The read starts at the same register as the written index. Each record takes 16
                // registers as 15 variables: index (1), Unix date/time (2), level/event code (1),
                // parameter code (1) and 11 parameters. For example, the first record spans
                // 206601–206616 and the second begins at 206617.
                uint currRegAddr = 206601u;
                for (int idx = 0; idx < NumOfRecordsInInterval; idx++)
                {
                    {
                        LIST_R2503R2512.Add(new SlaveVar_Integer(currRegAddr++/*2501*/, SlaveVar_Integer.ValueTypes.UInt16,
                            BytesOrder.BE2_21,
                            "Индекс записи",
                            null));

                        LIST_R2503R2512.Add(new SlaveVar_DateTime(currRegAddr /*2508*/, SlaveVar_DateTime.ValueTypes.DT_UNIX,
                            Device_UFG_Renladex_Hidden.m_InitOptions_Reg,
                            "Дата/время записи",
                            null));
                        // The date/time occupies two registers, so the address advances by 2
                        // rather than 1.
                        currRegAddr += 2;

                        LIST_R2503R2512.Add(new SlaveVar_Integer(currRegAddr /*2510*/, SlaveVar_Integer.ValueTypes.UInt16,
                            BytesOrder.BE2_21,
                            "Код события/уросень доступа",
                            null));
                        currRegAddr++;

                        LIST_R2503R2512.Add(new SlaveVar_Integer(currRegAddr++/*2511*/, SlaveVar_Integer.ValueTypes.UInt16,
                            BytesOrder.BE2_21,
                            "Код параметра",
                            null));

                        for (int i = 0; i < 11; i++)
                        {
                            LIST_R2503R2512.Add(new SlaveVar_Integer(currRegAddr++ /*2512 */, SlaveVar_Integer.ValueTypes.UInt16,
                                BytesOrder.BE2_21,
                                "Параметр" + i,
                                null));
                        }
                    }
                }

                // All record variables are word cells and read-only, since they are only filled
                // from the reply.
                for (int idx = 0; idx < LIST_R2503R2512.Count; idx++)
                {
                    (LIST_R2503R2512[idx] as ASlaveVariable).CellStoreType = SegmentCellType.Word;
                    (LIST_R2503R2512[idx] as ASlaveVariable).SetReadWriteAccess(
                        canRead: true,
                        canWrite: false);
                }


                // With no dummy cells allowed, the gapless layout above is what lets the whole
                // block fall into one subgroup; m_ReadIntervalInfo is only set when exactly one
                // subgroup comes back.
                IList<SubGroupReadTask> subgroups_R2503R2512 = SubGroupReadTask.GetSubgroupsFromListOfVariables(
                  m_Device_Ufg_RenladexH,
                  _MaxDummyCellsToRead: 0,
                  varsList: LIST_R2503R2512
                  );
                if (subgroups_R2503R2512 != null && subgroups_R2503R2512.Count == 1)
                {
                    this.m_ReadIntervalInfo = subgroups_R2503R2512[0];
                }
            }


            internal override int? MaxTransactionsCount
            {
                get
                {
                    return 1;
                }
            }


            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out String trDescr)
            {
                int trCommand = _trNumber;

                trDescr = null;
                int sendedBytes = 0;
                _FirstAnswerBlockSize = 0;
                _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;


                // The write subgroup and the read subgroup go into the same request, so the index
                // is set and the records come back in one exchange. The wait time and first answer
                // block size are passed by ref and may be changed by the call.
                m_Device_Ufg_RenladexH.MakeADU_ReadWriteMultipleRegs(globalTickMS, m_ReadIntervalInfo, this.m_WriteSettings,
                    sndBuf, ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

                bool prepared = sendedBytes > 0;

                // End is exclusive, hence the - 1: a range 10..13 is described as 10 to 12.
                trDescr = string.Format("Запрос сведений по событиям с {0} по {1}", this.MyTask_IdxBegin, (MyTask_IdxEnd - 1));

                // Returning 0 reports that nothing was placed in the send buffer.
                if (!prepared)
                    return 0;
                return sendedBytes;
            }


            public override TransactionResult ProcessAnswer(
                long globalTickMS,
                ref int newTrNumber,
                byte[] sndBuf, int sendedBytes,
                byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult tr_result = TransactionResult.Undefined;
                if (receivedBytes == 0)
                {
                    tr_result = TransactionResult.NoAnswer;
                }

                // The reply is unpacked into the read subgroup's variables, and the returned
                // result decides which branch below runs.
                tr_result = m_Device_Ufg_RenladexH.LoadDataFromBuf_TSAFE(m_ReadIntervalInfo,
                    globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                if (tr_result == TransactionResult.Done)
                {
                    // Resetting the counter makes later failures count from zero again.
                    m_retryCnt = 0;

                    int NumOfRecordsInInterval = MyTask_IdxEnd - MyTask_IdxBegin;

                    // The stride is the number of variables per record, 15. With 2 records the
                    // list holds 30 variables, so record 1 reads its index at 15, date at 16,
                    // codes at 17 and 18, and parameters at 19–29.
                    int stride = m_ReadIntervalInfo.ListOfVariablesRef.Count / (NumOfRecordsInInterval);

                    // разбираем пришедшие записи.
                    for (int idx = 0; idx < NumOfRecordsInInterval; idx++)
                    {
                        SlaveVar_Integer v_idx = m_ReadIntervalInfo.ListOfVariablesRef[stride * idx + 0] as SlaveVar_Integer;
                        SlaveVar_DateTime v_dt = m_ReadIntervalInfo.ListOfVariablesRef[stride * idx + 1] as SlaveVar_DateTime;

                        SlaveVar_Integer v_lc_ec = m_ReadIntervalInfo.ListOfVariablesRef[stride * idx + 2] as SlaveVar_Integer;
                        SlaveVar_Integer v_pc = m_ReadIntervalInfo.ListOfVariablesRef[stride * idx + 3] as SlaveVar_Integer;

                        // A record whose variables are not of the expected types is skipped rather
                        // than added.
                        if (v_idx != null && v_dt != null && v_lc_ec != null && v_pc != null)
                        {
                            // The combined register keeps the level in the high byte and the event
                            // code in the low byte, e.g. 0x0305 gives LevelCode 3 and EventCode 5.
                            var r = new SingleJournalRecord()
                            {
                                EventNumber = (uint)v_idx.GetAsInt32,
                                EventDateTime = v_dt.VariableValue,

                                LevelCode = (v_lc_ec.GetAsInt32 >>8),
                                EventCode = (v_lc_ec.GetAsInt32&0xFF),

                                ParamCode = v_pc.GetAsInt32
                            };

                            // 2512-2522	11	Параметры записей
                            byte[] paramData = new byte[11 * 2];
                            for (int prmIdx = 0; prmIdx < 11; prmIdx++)
                            {
                                SlaveVar_Integer v_prm0 = m_ReadIntervalInfo.ListOfVariablesRef[stride * idx + 4 + prmIdx] as SlaveVar_Integer;
                                if (v_prm0 != null)
                                {
                                    // Each parameter register is stored low byte first, e.g.
                                    // 0x1234 becomes 0x34, 0x12; a parameter whose variable is not
                                    // a SlaveVar_Integer leaves its two bytes zero.
                                    paramData[prmIdx * 2 + 0] = (byte)(v_prm0.GetAsInt32 & 0xFF);
                                    paramData[prmIdx * 2 + 1] = (byte)((v_prm0.GetAsInt32 >> 8));
                                }
                            }

                            // FillRecordInfo receives the raw 22-byte parameter buffer together
                            // with the device, to complete the record.
                            FillRecordInfo(m_Device_Ufg_RenladexH, r, paramData);


                            // The list is created on first use and only appended to, so records
                            // from every Done answer of this task accumulate in it.
                            if (m_ReadedRecords == null)
                            {
                                m_ReadedRecords = new List<SingleJournalRecord>();
                            }
                            m_ReadedRecords.Add(r);
                        }
                    }

                    // -1 is set both here and when retries run out, so it marks that no further
                    // transaction follows.
                    newTrNumber = -1;
                }
                else if (tr_result != TransactionResult.Done && tr_result != TransactionResult.Undefined)
                {
                    {
                        // Undefined results skip this branch and leave the counter unchanged.
                        m_retryCnt++;

                        // Once the counter reaches 2 the first condition already holds, so any
                        // failing result ends the task after two consecutive failures.
                        if (m_retryCnt >= 2 || (tr_result == TransactionResult.ProtocolException && m_retryCnt > 1))
                        {
                            newTrNumber = -1;
                        }

                        // A missing archive record ends the task on its first occurrence, without
                        // waiting for the retry count.
                        if (tr_result == TransactionResult.ArchiveRecordNotPresented ||
                            m_retryCnt > 5)
                        {
                            newTrNumber = -1;
                        }
                    }
                }

                // On a failure below the limit, newTrNumber is left as the caller passed it.
                return tr_result;
            }
        }
    }
}
