/*
 * Writes one block of data into slave memory over Modbus as a high-priority task, for either a
 * BP20 device or a UFG_VRG device. Transaction 0 writes the password. Transaction 1 can send the
 * block's address, length and CRC32 so the device can check them against what it already holds.
 * Transactions from 2 onward send memory-write frames (function 0x30): one sub-block per frame on
 * the BP20 path, or the whole block in one frame on the UFG_VRG path. WriteCommandToSndBuf builds
 * the frame for the current transaction number, and ProcessAnswer checks the reply and picks the
 * next number, where -1 ends the task. The two methods share m_SubBlockIdx, m_RegsQuantity,
 * m_sgWriteTask and m_retryCnt, so each answer must be processed before the next frame is built.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    internal abstract partial class Device_BP20Uni : SlaveDevice_UniModbus
    {
        public partial class HPTask_FirmwareBlock: HighPriorityTask
        {
            /// <summary>
            /// The split into sub-blocks rounds up: 2500 bytes with subblockSize 1024 gives
            /// m_SubBlocks = 2 + 1 = 3, since the 452-byte remainder needs a third sub-block.
            /// subblockSize must be positive and BlockData must be non-empty, because an empty
            /// block gives m_SubBlocks 0 and the register count below then divides by zero.
            /// </summary>
            public HPTask_FirmwareBlock(SlaveDevice_v3 slaveRef, ushort _BlockNum, byte[] _BlockData, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag, SlaveVar_Integer[] _FWLoader_Ufg_PartialReflash, int subblockSize, bool skipEqualBlocks)
               :base(slaveRef, tag, trBeginCallback, trDoneCallback)
            {
                m_FWLoader_Ufg_PartialReflash = _FWLoader_Ufg_PartialReflash;
                // The CRC step at transaction 1 runs only when this flag is set and the
                // partial-reflash variable array is non-null; if either is missing, that step is
                // skipped.
                m_SkipBlocks = skipEqualBlocks;

                BlockNum = _BlockNum;
                BlockData = _BlockData;
                // This is the parity of the whole block. Only the initial register count and the
                // UFG_VRG path use it; the BP20 path checks parity again for each sub-block.
                needAppendZeroByte = BlockData.Length % 2 != 0;
                m_SubBlockSize = subblockSize;

                m_SubBlocks = _BlockData.Length / m_SubBlockSize + (_BlockData.Length % m_SubBlockSize == 0 ? 0 : 1);

                // Initial register count: 2 registers for the CRC32 plus the data words of an even
                // share of the block. For example, 2048 bytes in 2 sub-blocks gives 2 + 512 = 514.
                // The BP20 path recomputes it for each sub-block, and the Jalrelia path recomputes
                // it for the whole block.
                m_RegsQuantity = 2 + (BlockData.Length / m_SubBlocks) / 2 + (needAppendZeroByte? 1 : 0);

                // Both casts are tried on the same object, and whichever succeeds decides the
                // frame layout and the answer parser. The password variable comes only from a BP20
                // device, so for any other slave it is null and transaction 0 is skipped.
                m_BP20DeviceRef = slaveRef as Device_BP20Uni;
                m_PasswordVar = m_BP20DeviceRef != null ? m_BP20DeviceRef.m_PasswordHash : null;
                m_JalreliaDeviceRef = slaveRef as GALDELIX.DataIO.SlaveDevices.UFG.Device_UFG_VRG;

                // Modbus TCP framing carried over an RS232 or RS422 channel gets a 1500 ms
                // packet-to-packet interval. The value is set on the device's IOTimings and stays
                // in place after the task ends.
                if (m_BP20DeviceRef != null && m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                {
                    if (m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS232 || m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS422)
                    {
                        m_BP20DeviceRef.IOTimings.PacketToPacketInterval_MS = 1500;
                    }
                }
            }

            /// <summary>
            /// This is the upper bound on transactions: one for the password, one for the CRC check
            /// and one per sub-block, so 3 sub-blocks give 5.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get
                {
                    return 2 + m_SubBlocks;
                }
            }
            
            /// <summary>
            /// Builds the frame for transaction _trNumber into sndBuf and returns its length. A
            /// result of 0 means no frame was built, for example when the CRC writes do not form
            /// exactly one subgroup or when the slave is neither device type. Steps that do not
            /// apply move _trNumber forward, and the adjusted number goes back through the ref
            /// parameter.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                // This timeout applies to the password and CRC steps; the block steps replace it
                // with the RAM write timeout.
                _MaxWaitAnswer_MS = 1000 + this.TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
                int ptr = 0;
                _FirstAnswerBlockSize = 0;

                //====================================================================================
                //0: пароль
                if (_trNumber < 0) _trNumber = 0;

                // With no password string or no password variable, transaction 0 becomes 1, so the
                // task starts at the CRC step.
                if (m_PasswordStr == null || m_PasswordVar == null)
                {
                    if (_trNumber == 0) { _trNumber = _trNumber + 1; }
                }

                //Если есть список субблоков (частичная перепрошивка) и мы не используем обычный загрузчик (не пропускаем кеширование),
                //то сначала вычисляем CRC32 имеющегося блока, и только если отличается - грузим
                if (_trNumber == 1 && !(m_FWLoader_Ufg_PartialReflash != null && m_SkipBlocks)){ _trNumber = 2;}

                // Transaction 1 has already been turned into 2 unless the partial-reflash
                // variables and the skip flag are both given, so without them the first sub-block
                // is sent straight away.
                switch (_trNumber)
                {
                    case 0:
                        // записываем пароль
                        ptr = TaskSource.MakeADU_WriteVariable(m_PasswordVar, TaskSource.PrepareEnteredPwd(m_PasswordStr), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        trDescr = "Запись пароля...";
                        break;

                    case 1: //<-- пропускаем этот шаг, если в параметр _FWLoader не был передан массив переменных
                        // The block number is counted in units of m_SubBlockSize. With
                        // partial-reflash variables and a block shorter than 4096 bytes, it is
                        // computed as if every block were 4096 bytes. For example, BlockNum 3 with
                        // subblockSize 1024 gives 3*4096/1024 + 0 = 12, where the first formula
                        // with one sub-block would give 3.
                        int blockNumToRead = BlockNum * m_SubBlocks + m_SubBlockIdx;
                        if (m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 4096)  
                        {
                            //Я специально так сделал, чтобы посылать блоки по 1к, а переменные конфигурации были 4к. Не эстетично, но так удобнее воспринимать процесс
                            blockNumToRead = BlockNum*4096/ m_SubBlockSize + m_SubBlockIdx;
                        }
                        // This is the byte address in device memory: block 12 with 1024-byte
                        // sub-blocks starts at 12288. The length is the whole block and the CRC32
                        // covers every byte of it, so one check stands for all its sub-blocks.
                        uint blockAddrToRead = (uint)(blockNumToRead * m_SubBlockSize);
                        uint blockLengthToRead = (uint)(BlockData.Length);
                        uint blockCRCToRead = 0;

                        for (int i = 0; i < BlockData.Length; i++)
                        {
                            blockCRCToRead = AddByteToCRC32(blockCRCToRead, BlockData[i]);
                        }

                        //Пишем адрес и длину блока, которые будем проверять. Дело происходит в оперативке, поэтому все происходит быстро
                        List<KeyValuePair<ASlaveVariable, object>> writeCrcList = new List<KeyValuePair<ASlaveVariable, object>>();
                        // Elements 1, 2 and 3 of the partial-reflash array receive the address,
                        // length and CRC; element 0 is not used here, but the array must still
                        // have at least four elements.
                        writeCrcList.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[1], blockAddrToRead));
                        writeCrcList.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[2], blockLengthToRead));
                        writeCrcList.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[3], blockCRCToRead));

                        IList<KeyValuePair<ASlaveVariable, object>> IgnoredVariables = null;
                        // The three writes become one request only if they fall into a single
                        // subgroup. Any other result leaves ptr at 0 and m_sgWriteTask unchanged.
                        IList<SubGroupWriteTask> subGroupLists = SubGroupWriteTask.GetSubgroupsFromListOfVariables(TaskSource, writeCrcList, out IgnoredVariables);

                        if (subGroupLists != null && subGroupLists.Count == 1)
                        {
                            m_sgWriteTask = subGroupLists[0];
                            // After the CRC request, the sub-block transfer starts again from the
                            // first sub-block.
                            m_SubBlockIdx = 0;
                            ptr = TaskSource.MakeADU_WriteSubGroup(m_sgWriteTask, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        }
                        // The description shows the range of sub-block numbers the CRC covers, for
                        // example 12 to 14 for 3 sub-blocks starting at 12.
                        trDescr = string.Format($"Запрос CRC блоков с {blockNumToRead} по {blockNumToRead + m_SubBlocks - 1} (байт: {blockLengthToRead})");
                        break;

                    default:

                        #region Блоки
                        // Block frames are RAM writes, so both device paths below use the RAM
                        // write timeout.
                        _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWriteRAM_MS;

                        if (m_BP20DeviceRef != null)
                        {

                            //Часть последнего (2021-03-01) блока 
                            int currentBlockRestLen = BlockData.Length - (m_SubBlockIdx * m_SubBlockSize);
                            // The current sub-block is the rest of the block, capped at
                            // m_SubBlockSize. For 2500 bytes, size 1024 and index 2, that is 2500
                            // - 2048 = 452 bytes, and the register count becomes 2 + 226 = 228.
                            if (currentBlockRestLen > m_SubBlockSize) { currentBlockRestLen = m_SubBlockSize; }

                            //Длина данных в пакете должна быть четной - при нечетной длине добавляется нулевой байт
                            bool appendZeroByte = (currentBlockRestLen % 2 != 0);

                            m_RegsQuantity = 2 + currentBlockRestLen / 2 + (appendZeroByte ? 1 : 0);


                            ptr = 0;
                            // A Modbus TCP frame starts with a 6-byte header: the device's
                            // incremented transaction ID (big-endian), a zero protocol ID, and a
                            // length field that stays zero until the frame is complete.
                            if (m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                m_BP20DeviceRef.m_TransactionID++;
                                sndBuf[ptr++] = (byte)(m_BP20DeviceRef.m_TransactionID >> 8);
                                sndBuf[ptr++] = (byte)(m_BP20DeviceRef.m_TransactionID & 255);
                                sndBuf[ptr++] = 0;
                                sndBuf[ptr++] = 0;
                                sndBuf[ptr++] = 0;
                                sndBuf[ptr++] = 0;
                            }
                            // The unit address and the memory-write function code come next in
                            // both framings.
                            sndBuf[ptr++] = (byte)(m_BP20DeviceRef.Address);
                            sndBuf[ptr++] = 0x30; //команда записи в память

                            // The numbering matches the CRC step, so the block written here is the
                            // same one whose CRC was sent for checking.
                            int realBlockNum = BlockNum * m_SubBlocks + m_SubBlockIdx;
                            if (m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 4096)
                            {
                                //Я специально так сделал, чтобы посылать блоки по 1к, а переменные конфигурации были 4к. 
                                realBlockNum = BlockNum * 4096 / m_SubBlockSize + m_SubBlockIdx;
                            }
                            // The block number and the register count are sent big-endian, two
                            // bytes each.
                            sndBuf[ptr++] = (byte)(realBlockNum >> 8);
                            sndBuf[ptr++] = (byte)(realBlockNum & 255);

                            sndBuf[ptr++] = (byte)(m_RegsQuantity >> 8);
                            sndBuf[ptr++] = (byte)(m_RegsQuantity & 255);

                            // Copies the current sub-block from its offset in BlockData.
                            // firstBytePtr records where the data starts in the frame, so the
                            // CRC32 below is taken over the copied bytes.
                            Buffer.BlockCopy(this.BlockData, m_SubBlockIdx * m_SubBlockSize, sndBuf, ptr, currentBlockRestLen);
                            int firstBytePtr = ptr;
                            ptr += currentBlockRestLen;

                            //Проверяем, нужно ли добавлять ноль в конец. Если нужно - добавляем
                            if (appendZeroByte)
                            {
                                sndBuf[ptr++] = (byte)(0);
                            }


                            //CRC32. CRC16 осуществляется на уровне пакета
                            UInt32 crc32 = 0;
                            // The CRC32 covers only the real data bytes, not the padding zero. It
                            // is appended least significant byte first, unlike the big-endian
                            // header fields.
                            for (int i = 0; i < currentBlockRestLen; i++)
                            {
                                crc32 = (UInt32)Device_BP20Uni.AddByteToCRC32(crc32, sndBuf[i + firstBytePtr]);
                            }

                            sndBuf[ptr++] = (byte)(crc32 & 255);
                            sndBuf[ptr++] = (byte)((crc32 >> 8) & 255);
                            sndBuf[ptr++] = (byte)((crc32 >> 16) & 255);
                            sndBuf[ptr++] = (byte)((crc32 >> 24) & 255);

                            if (m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                // The Modbus TCP length counts everything after the 6 header
                                // bytes, so it is ptr - 6. No CRC16 is added, and the answer is
                                // read starting with a 9-byte chunk.
                                sndBuf[4] = (byte)((ptr - 6) >> 8);
                                sndBuf[5] = (byte)((ptr - 6) & 255);

                                _FirstAnswerBlockSize = 9;
                            }
                            else
                            {
                                // Serial framing ends with the CRC16 of every preceding byte, low
                                // byte first, and the first answer chunk expected is 3 bytes.
                                int crc16 = SlaveDevice_UniModbus.S_GetCRC(sndBuf, 0, ptr);
                                sndBuf[ptr++] = (byte)(crc16 & 255);
                                sndBuf[ptr++] = (byte)((crc16 >> 8) & 255);
                                _FirstAnswerBlockSize = 3;
                            }
                        }



                        // When this cast succeeds the frame is rebuilt from ptr 0, so it replaces
                        // anything the BP20 path wrote if both references are set.
                        if (m_JalreliaDeviceRef != null)
                        {
                            ptr = 0;
                            if (m_JalreliaDeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                m_JalreliaDeviceRef.m_TransactionID++;
                                sndBuf[ptr++] = (byte)(m_JalreliaDeviceRef.m_TransactionID >> 8);
                                sndBuf[ptr++] = (byte)(m_JalreliaDeviceRef.m_TransactionID & 255);
                                sndBuf[ptr++] = 0;
                                sndBuf[ptr++] = 0;
                                sndBuf[ptr++] = 0;
                                sndBuf[ptr++] = 0;
                            }

                            sndBuf[ptr++] = (byte)(m_JalreliaDeviceRef.Address);
                            sndBuf[ptr++] = 0x30; //команда записи в память

                            // This path sends the whole block in one packet under BlockNum and
                            // ignores the sub-block index. m_RegsQuantity here covers the whole
                            // block.
                            m_RegsQuantity = 2 + BlockData.Length / 2 + (needAppendZeroByte ? 1 : 0);
                            // BlockNum is sent as it is, with none of the sub-block or 4096-based
                            // renumbering.
                            sndBuf[ptr++] = (byte)(BlockNum >> 8);
                            sndBuf[ptr++] = (byte)(BlockNum & 255);

                            sndBuf[ptr++] = (byte)(m_RegsQuantity >> 8);
                            sndBuf[ptr++] = (byte)(m_RegsQuantity & 255);

                            // The whole block is copied at once, so sndBuf must hold the full
                            // block plus the header, padding, CRC32 and CRC16.
                            Buffer.BlockCopy(this.BlockData, 0, sndBuf, ptr, BlockData.Length);
                            ptr += BlockData.Length;

                            if (needAppendZeroByte)
                            {
                                sndBuf[ptr++] = (byte)(0);
                            }

                            //Считаем CRC32
                            UInt32 crc32 = 0;
                            // This is the same CRC32 over the unpadded data, appended least
                            // significant byte first.
                            for (int i = 0; i < BlockData.Length; i++)
                            {
                                crc32 = Device_BP20Uni.AddByteToCRC32(crc32, BlockData[i]);
                            }

                            sndBuf[ptr++] = (byte)(crc32 & 255);
                            sndBuf[ptr++] = (byte)((crc32 >> 8) & 255);
                            sndBuf[ptr++] = (byte)((crc32 >> 16) & 255);
                            sndBuf[ptr++] = (byte)((crc32 >> 24) & 255);


                            if (m_JalreliaDeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                //В случае ModbusProtocol.ModbusTCP длину пакета правим в заголовке
                                sndBuf[4] = (byte)((ptr - 6) >> 8);
                                sndBuf[5] = (byte)((ptr - 6) & 255);

                                _FirstAnswerBlockSize = 9;
                            }
                            else
                            {
                                // The first answer sizes are the same as on the BP20 path: 9 bytes
                                // for TCP and 3 for serial.
                                int crc16 = SlaveDevice_UniModbus.S_GetCRC(sndBuf, 0, ptr);
                                sndBuf[ptr++] = (byte)(crc16 & 255);
                                sndBuf[ptr++] = (byte)((crc16 >> 8) & 255);
                                _FirstAnswerBlockSize = 3;
                            }
                        }

                        // The second number comes from the transaction number, so transaction 2 is
                        // shown as .1, transaction 3 as .2, and so on.
                        trDescr = string.Format("Запись блока {0}.{1}", BlockNum + 1, _trNumber - 1) + "...";
                        #endregion

                        break;
                }
                return ptr;
            }
            
            /// <summary>
            /// Reads the answer to the transaction just sent and returns its result. Through
            /// newTrNumber it also sets what comes next: the same number to retry, a later number
            /// to continue, or -1 to end the task.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult trRes = TransactionResult.Undefined;

                // An empty reply to a sent frame is marked NoAnswer unless a parser below replaces
                // the result; NoAnswer then goes through the retry count.
                if (receivedBytes == 0 && sendedBytes != 0)
                {
                    trRes = TransactionResult.NoAnswer;
                }

                //====================================================================================
                //0: пароль
                if (m_PasswordStr == null || m_PasswordVar == null)
                {
                    // This repeats the skip in WriteCommandToSndBuf, so the number matches the
                    // frame that was actually sent.
                    if (newTrNumber == 0) { newTrNumber = newTrNumber + 1; }
                }

                switch (newTrNumber)
                {
                    case 0:
                        // The password answer is parsed by whichever device type the slave is. A
                        // protocol exception ends the task at once, while other failures go on to
                        // the retry logic.
                        if (m_BP20DeviceRef != null)
                        {
                           trRes = m_BP20DeviceRef.LoadDataFromBuf_TSAFE(m_PasswordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        }

                        if (m_JalreliaDeviceRef != null)
                        {
                           trRes = m_JalreliaDeviceRef.LoadDataFromBuf_TSAFE(m_PasswordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        }

                        if (trRes == TransactionResult.ProtocolException)
                        {
                            newTrNumber = -1;
                        }
                        break;

                    case 1:
                        // If no CRC request was built, the result stays Undefined (or NoAnswer),
                        // and Undefined ends the task below.
                        if (m_sgWriteTask != null)
                        {
                            if (m_BP20DeviceRef != null)
                            {
                                trRes = m_BP20DeviceRef.LoadDataFromBuf_SubGroupTask_TSAFE(m_sgWriteTask, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                            }
                            else if (m_JalreliaDeviceRef != null)
                            {
                                trRes = m_JalreliaDeviceRef.LoadDataFromBuf_SubGroupTask_TSAFE(m_sgWriteTask, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                            }

                            if (trRes != TransactionResult.Done)
                            {
                                //Вдруг conf_Ufg_Partial_Reflash_BlockWrCRC не доступен (см. FWLoader_Ufg_PartialReflash). В этом случае подтверждением будет исключение 0x15 на первой же записываемой переменной

                                if (m_sgWriteTask.ListOfVariablesRef[0].LastTrResultTxt_IfProtoException.Contains("0x15"))
                                {
                                    // Turning this exception into Done lets the logic below
                                    // advance from 1 to 2, so the block is then written.
                                    trRes = TransactionResult.Done;
                                }
                            }
                            else
                            {
                                newTrNumber = -1; //Если ОК - больше записывать ничего не нужно
                            }
                        }
                        break;

                    default:
                        // The reply to the memory-write frame is checked by the device type's
                        // packet check.
                        if (m_BP20DeviceRef != null)
                        {
                            trRes = m_BP20DeviceRef.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
                        }

                        if (m_JalreliaDeviceRef != null)
                        {
                            trRes = m_JalreliaDeviceRef.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
                        }

                        if (trRes == TransactionResult.Done)
                        {
                            // A confirmed sub-block moves the index on. A failed one keeps the
                            // index, so the next frame resends the same sub-block.
                            m_SubBlockIdx += 1;
                            // The Jalrelia path sends the whole block in one packet.
                            if (m_JalreliaDeviceRef != null) { m_SubBlockIdx = m_SubBlocks; }
                        }

                        //Если вернули исключение - дальше ничего не делаем
                        if (trRes == TransactionResult.ProtocolException)
                        {
                            newTrNumber = -1;
                        }

                        // The task ends once the last sub-block is confirmed; with 3 sub-blocks
                        // that happens when the index reaches 3.
                        if (m_SubBlockIdx == m_SubBlocks)
                        {
                            newTrNumber = -1;
                        }


                        break;
                }

                // The number advances or a retry is counted only if the task has not already been
                // ended above.
                if (newTrNumber >= 0)
                {
                    if (trRes == TransactionResult.Done)
                    {
                        // One retry counter serves every transaction and each success clears it,
                        // so every step is allowed up to four failures in a row.
                        m_retryCnt = 0;

                        // 1 + m_SubBlocks is the last transaction number within
                        // MaxTransactionsCount, so reaching it ends the task instead of advancing.
                        if (newTrNumber == (1 + m_SubBlocks))
                        {
                            newTrNumber = -1;
                        }
                        else 
                        {
                            newTrNumber = newTrNumber + 1;
                        }
                    }
                    else
                    {
                        //При слишком быстрой записи в оперативку ('мелкие' блоки по 128 байт @ 38400) достаточно вставить задержку и не повторять запись.
                        //Однако, нет сообщения об исключении, которое бы сигнализировало об этом, поэтому повторяем 4 раза
                        if (trRes == TransactionResult.Undefined || (newTrNumber == 1 && trRes == TransactionResult.ProtocolException))
                        {
                            // Undefined ends the task without a retry, and so does a protocol
                            // exception to the CRC request. Other failures, such as NoAnswer, keep
                            // newTrNumber, so the same transaction is sent again.
                            newTrNumber = -1;
                        }
                        else 
                        {
                            m_retryCnt++;
                            // The fourth failure in a row ends the task.
                            if (m_retryCnt >= 4)
                            {
                                newTrNumber = -1;
                            }
                        }
                    }



                }
                // The caller receives the result of this answer even when newTrNumber has just
                // been set to -1.
                return trRes;
            }
        }
    }
}
