/*
 * Builds Modbus request frames and parses the answers for devices that use RTU or TCP framing.
 * Each request builder writes the PDU into a shared buffer starting at m_PDUOffset and then calls
 * MakeADU. MakeADU wraps the PDU in either an MBAP header or a unit address plus CRC, depending on
 * ModbusProtocol, so the frame kind must be settled by the constructor, SetProtocol or the channel
 * type before any frame is built. MakeADU also sets the size of the first answer block, and
 * GetLastDataBlockSize_TSAFE uses the bytes in that block to work out how much of the answer is
 * still to come. CheckAnswerFrame matches a reply against the sent frame. LoadDataFromBufImpl uses
 * it to pass register data into the read task, variable or group and to record the outcome on them
 * and in m_LastTrResult.
 */
using System;
using System.IO.Ports;
using GALDELIX.DataIO.SlaveDevices;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Базовый класс приборов, работающих по протоколу Modbus (кадры RTU или TCP).
    /// Сегмент 3 - регистры хранения (чтение 0x03, запись 0x10 / 0x06), сегмент 4 - входные регистры (чтение 0x04).
    /// </summary>
    internal abstract class SlaveDevice_UniModbus : SlaveDevice_v3, IModbusTCPSupport
    {
        /// <summary>
        /// These names are offered through m_SupportedProtocols and must match exactly in
        /// SetProtocol.
        /// </summary>
        protected const string C_Protocol_ModbusRTU = "Modbus RTU";
        protected const string C_Protocol_ModbusTCP = "Modbus TCP";

        /// <summary>
        /// Наибольшее число регистров в одном запросе чтения / записи по стандарту Modbus
        /// </summary>
        protected const int C_MaxRegsToRead = 125;
        /// <summary>
        /// 123 registers are 246 data bytes, so the byte-count field of a 0x10 request still fits
        /// in one byte. For reads, 125 registers give an answer byte count of 250.
        /// </summary>
        protected const int C_MaxRegsToWrite = 123;

        #region Поля

        /// <summary>
        /// Адрес прибора (Unit ID) в кадре
        /// </summary>
        internal byte UnitID = 1;

        /// <summary>
        /// Счётчик транзакций заголовка MBAP
        /// </summary>
        internal ushort m_TransactionID;

        /// <summary>
        /// Read it through ModbusProtocol, which turns AutoSelect into a concrete frame kind. The
        /// constructors only store RTU or TCP here.
        /// </summary>
        protected ModbusType m_ModbusProtocol = ModbusType.ModbusRTU;

        /// <summary>
        /// MySerialPortSpeeds returns this same array instance, so a change made through either of
        /// them is seen by both.
        /// </summary>
        protected int[] m_MySerialPortSpeeds = new int[] { 9600, 19200, 38400, 57600, 115200 };

        /// <summary>
        /// MaxCells…_OneTransaction return these values for every segment. Subclasses may change
        /// them, but the frame builders check against the constants C_MaxRegsToRead and
        /// C_MaxRegsToWrite instead.
        /// </summary>
        protected uint m_MaxCellsToRead_OneTransaction = C_MaxRegsToRead;
        protected uint m_MaxCellsToWrite_OneTransaction = C_MaxRegsToWrite;

        /// <summary>
        /// Default serial settings: empty port name, 9600 baud, no parity, one stop bit.
        /// MySerialPortOptions_Ver2 returns this object.
        /// </summary>
        protected LinkChannelSettings_SerialPort m_MySerialPortOptions = new LinkChannelSettings_SerialPort(string.Empty, 9600, Parity.None, StopBits.One);

        #endregion Поля

        #region Конструкторы

        protected SlaveDevice_UniModbus(string deviceGuid, string _DeviceName, string _DeviceShortName, int _PacketToPacketInterval_MS,
            int _MinimumTimeToProcessRequest_MS = 10, byte? _PreambleByte = null, int _PreambleInterval_MS = 0, int _PreambleActiveTime_MS = 0)
            : base(deviceGuid, _DeviceName, _DeviceShortName, 2000, _PacketToPacketInterval_MS, _MinimumTimeToProcessRequest_MS, _PreambleByte, _PreambleInterval_MS, _PreambleActiveTime_MS)
        {
            // Offers the auto, RTU and TCP protocol names. The frame kind stays ModbusRTU unless
            // the other constructor or SetProtocol changes it.
            m_SupportedProtocols = new string[] { C_Protocol_Auto, C_Protocol_ModbusRTU, C_Protocol_ModbusTCP };
        }

        protected SlaveDevice_UniModbus(string deviceGuid, string _DeviceName, string _DeviceShortName, int _PacketToPacketInterval_MS,
            int _MinimumTimeToProcessRequest_MS, byte? _PreambleByte, MODBUS_PROTOCOL_VER _ProtocolVer, int _PreambleActiveTime_MS)
            : this(deviceGuid, _DeviceName, _DeviceShortName, _PacketToPacketInterval_MS, _MinimumTimeToProcessRequest_MS, _PreambleByte, 0, _PreambleActiveTime_MS)
        {
            // Chains with a preamble interval of 0. Only MODBUS_TCP selects TCP framing; every
            // other protocol version gives RTU.
            m_ModbusProtocol = (_ProtocolVer == MODBUS_PROTOCOL_VER.MODBUS_TCP) ? ModbusType.ModbusTCP : ModbusType.ModbusRTU;
        }

        #endregion Конструкторы

        #region Свойства

        /// <summary>
        /// Вид кадра. AutoSelect читается как ModbusTCP на каналах LAN / Internet и как ModbusRTU на остальных.
        /// </summary>
        internal ModbusType ModbusProtocol
        {
            get
            {
                // AutoSelect is resolved on each read instead of being stored, so the result
                // follows m_iOChannelType if the channel type changes later.
                if (m_ModbusProtocol == ModbusType.AutoSelect)
                {
                    return (m_iOChannelType == IOChannelType.LAN || m_iOChannelType == IOChannelType.Internet) ? ModbusType.ModbusTCP : ModbusType.ModbusRTU;
                }
                return m_ModbusProtocol;
            }
            set { m_ModbusProtocol = value; }
        }

        /// <summary>
        /// Смещение кода функции в кадре: 1 (RTU) или 7 (TCP)
        /// </summary>
        protected int m_PDUOffset
        {
            // TCP puts the function code after the 6-byte MBAP header and the unit ID (6 + 1 = 7).
            // RTU puts it after the one address byte. In both layouts the byte at offset − 1 is
            // the unit address.
            get { return ModbusProtocol == ModbusType.ModbusTCP ? 7 : 1; }
        }

        internal int PDUOffset
        {
            get { return m_PDUOffset; }
        }

        public override ushort Address
        {
            get { return UnitID; }
            // The cast keeps only the low 8 bits, so an address of 300 is stored as 44.
            set { UnitID = (byte)value; }
        }

        /// <summary>
        /// Диапазон адресов: старшие 16 бит - наибольший, младшие - наименьший
        /// </summary>
        public override uint AddressesDiap
        {
            // (247 << 16) | 1 = 0x00F70001, meaning unit addresses 1 to 247.
            get { return (247u << 16) | 1u; }
        }

        public override LinkChannelSettings_SerialPort MySerialPortOptions_Ver2
        {
            get { return m_MySerialPortOptions; }
        }

        public override int[] MySerialPortSpeeds
        {
            get { return m_MySerialPortSpeeds; }
        }

        public override uint MaxCellsToRead_OneTransaction(ushort segment)
        {
            // The segment argument is not used; every segment gets the same limit.
            return m_MaxCellsToRead_OneTransaction;
        }

        public override uint MaxCellsToWrite_OneTransaction(ushort segment)
        {
            return m_MaxCellsToWrite_OneTransaction;
        }

        #endregion Свойства

        #region Формирование кадров

        /// <summary>
        /// Modbus CRC-16 (полином 0xA001, начальное значение 0xFFFF). В кадр идёт младшим байтом вперёд;
        /// CRC кадра вместе с его CRC равна 0.
        /// </summary>
        internal static ushort S_GetCRC(byte[] buf, int offset, int length)
        {
            ushort crc = 0xFFFF;
            // Covers buf[offset] through buf[offset + length − 1]. With length 0 the result is
            // 0xFFFF.
            for (int i = offset; i < offset + length; i++)
            {
                crc ^= buf[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    // Each byte is folded in bit by bit: shift right, and when the bit shifted out
                    // is 1, XOR with the reflected polynomial.
                    crc = (ushort)(((crc & 1) != 0) ? ((crc >> 1) ^ 0xA001) : (crc >> 1));
                }
            }
            return crc;
        }

        /// <summary>
        /// Дополнить PDU (pduSize байт с adubuf[PDUOffset]) до кадра ADU
        /// </summary>
        /// <returns>Размер кадра</returns>
        internal virtual int MakeADU(int pduSize, byte[] adubuf, ref int firstAnswerBlockSize)
        {
            int adusize;
            if (ModbusProtocol == ModbusType.ModbusTCP)
            {
                // The counter is bumped before it is written, so the first TCP frame carries ID 1.
                // CheckAnswerFrame requires the answer's first two bytes to repeat these two.
                ++m_TransactionID;
                adubuf[0] = (byte)(m_TransactionID >> 8);
                adubuf[1] = (byte)(m_TransactionID & 0xFF);
                // Protocol identifier 0 means Modbus. Answers with any other value are rejected.
                adubuf[2] = 0;
                adubuf[3] = 0;
                // The length field counts the unit ID plus the PDU. Example: a 5-byte read PDU
                // gives length 6 and a 12-byte frame.
                adubuf[4] = (byte)((pduSize + 1) >> 8);
                adubuf[5] = (byte)((pduSize + 1) & 0xFF);
                adubuf[6] = UnitID;
                adusize = 7 + pduSize;
                // MBAP, адрес, код функции и байт счётчика / кода исключения
                firstAnswerBlockSize = 9;
            }
            else
            {
                // The CRC covers the address and the PDU and is appended low byte first. Example:
                // a 5-byte read PDU gives 6 + 2 = 8 bytes. The buffer needs room for PDUOffset +
                // pduSize + 2 bytes.
                adubuf[0] = UnitID;
                adusize = 1 + pduSize;
                ushort crc = S_GetCRC(adubuf, 0, adusize);
                adubuf[adusize++] = (byte)(crc & 0xFF);
                adubuf[adusize++] = (byte)(crc >> 8);
                // The first block is the address, the function code and the byte count or
                // exception code. GetLastDataBlockSize_TSAFE derives the remaining length from
                // these three bytes.
                firstAnswerBlockSize = 3;
            }
            return adusize;
        }

        /// <summary>
        /// Writes the function code, the 16-bit start address and the 16-bit register count, high
        /// byte first, and returns the PDU size of 5. Bits above 16 (the segment) are masked off:
        /// 0x00030010 is sent as 0x00 0x10.
        /// </summary>
        private int PutReadRequestPDU(byte[] adubuf, byte funCode, uint linearAddress, uint regsCount)
        {
            int p = m_PDUOffset;
            adubuf[p++] = funCode;
            adubuf[p++] = (byte)((linearAddress >> 8) & 0xFF);
            adubuf[p++] = (byte)(linearAddress & 0xFF);
            adubuf[p++] = (byte)(regsCount >> 8);
            adubuf[p++] = (byte)(regsCount & 0xFF);
            return p - m_PDUOffset;
        }

        /// <summary>
        /// Код функции чтения для сегмента: 3 - регистры хранения (0x03), 4 - входные регистры (0x04); 0 - нет
        /// </summary>
        protected static byte S_GetReadFunctionCode(uint segment)
        {
            // The segment number itself is the Modbus read function code.
            return (byte)((segment == 3 || segment == 4) ? segment : 0);
        }

        /// <summary>
        /// Accepts a read subgroup, a single variable or a non-empty group. Any other object leaves
        /// the address and count at 0 and is rejected. maxWaitAnswer_MS is left as the caller
        /// passed it.
        /// </summary>
        internal override bool MakeADU_ForUpdateObject(long globalTick_MS, byte[] adubuf, ref int aduSize, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize, object needUpdateObj)
        {
            uint beginAddress = 0;
            uint regsCount = 0;
            if (needUpdateObj is SubGroupReadTask)
            {
                SubGroupReadTask sg = (SubGroupReadTask)needUpdateObj;
                beginAddress = sg.FirstAddress;
                // The address range is inclusive. First 0x30010 and last 0x30019 give 10
                // registers.
                regsCount = sg.LastAddress - sg.FirstAddress + 1;
            }
            else if (needUpdateObj is ASlaveVariable)
            {
                ASlaveVariable sv = (ASlaveVariable)needUpdateObj;
                beginAddress = sv.LinearBeginAddress;
                regsCount = sv.GetQuantityOfCells();
            }
            else if (needUpdateObj is GroupOfVariables && ((GroupOfVariables)needUpdateObj).VariablesCount != 0)
            {
                GroupOfVariables grp = (GroupOfVariables)needUpdateObj;
                beginAddress = grp.LinearBeginAddress;
                regsCount = grp.LinearLastAddress - grp.LinearBeginAddress + 1;
            }
            // The segment is taken from the upper 16 bits of the linear address: 0x00030010 >> 16
            // = 3, which selects function 0x03.
            byte funCode = S_GetReadFunctionCode(beginAddress >> 16);
            // Rejects segments other than 3 and 4, empty ranges, and ranges above 125 registers. A
            // last address below the first wraps the uint to a huge count, which the limit check
            // catches.
            if (funCode == 0 || regsCount == 0 || regsCount > C_MaxRegsToRead)
            {
                return false;
            }
            int pduSize = PutReadRequestPDU(adubuf, funCode, beginAddress, regsCount);
            aduSize = MakeADU(pduSize, adubuf, ref firstAnswerBlockSize);
            return true;
        }

        /// <summary>
        /// Returns 0 when no frame is built. That happens for segments other than 3, a null value,
        /// a zero or too-large register count, or a value the variable cannot encode.
        /// </summary>
        internal override int MakeADU_WriteVariable(ASlaveVariable singleVar, object newValue, byte[] adubuf, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize)
        {
            int aduSize = 0;
            uint regsCount = singleVar.GetQuantityOfCells();
            if (singleVar.Segment == 3 && newValue != null && regsCount != 0 && regsCount <= C_MaxRegsToWrite)
            {
                int p = m_PDUOffset;
                // Один регистр - функция 0x06, несколько - 0x10
                bool single = (regsCount == 1);
                adubuf[p++] = (byte)(single ? 0x06 : 0x10);
                // Uses BeginAddress, the address within the segment, and sends only its low 16
                // bits. For 0x06 the value follows straight after the address, with no count or
                // byte-count fields.
                adubuf[p++] = (byte)(singleVar.BeginAddress >> 8);
                adubuf[p++] = (byte)(singleVar.BeginAddress & 0xFF);
                if (!single)
                {
                    adubuf[p++] = (byte)(regsCount >> 8);
                    adubuf[p++] = (byte)(regsCount & 0xFF);
                    adubuf[p++] = (byte)(regsCount * 2);
                }
                // Zeroes the data area so that bytes the variable does not fill go out as 0 rather
                // than as leftovers from an earlier frame.
                Array.Clear(adubuf, p, (int)regsCount * 2);
                bool prepared;
                // Text is parsed through the variable's formatted-value path. The parsed value
                // that comes back is not used here.
                if (newValue is string)
                {
                    object valueObj;
                    prepared = singleVar.TryLoadFormattedValueAndWriteToBuf((string)newValue, adubuf, p, out valueObj);
                }
                else
                {
                    prepared = singleVar.TryLoadValueAndWriteToBuf(newValue, adubuf, p);
                }
                if (prepared)
                {
                    // PDU size example: 0x10 with 2 registers is 1 + 2 + 2 + 1 + 4 = 10 bytes;
                    // 0x06 is 1 + 2 + 2 = 5 bytes.
                    p += (int)regsCount * 2;
                    aduSize = MakeADU(p - m_PDUOffset, adubuf, ref firstAnswerBlockSize);
                }
            }
            return aduSize;
        }

        /// <summary>
        /// Always uses 0x10, even for a single register, and returns 0 if the segment is not 3, the
        /// range is too long, or the subgroup cannot fill the buffer.
        /// </summary>
        internal override int MakeADU_WriteSubGroup(SubGroupWriteTask varsSubGrp, byte[] adubuf, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize)
        {
            int aduSize = 0;
            uint regsCount = varsSubGrp.LastAddress - varsSubGrp.FirstAddress + 1;
            if (varsSubGrp.Segment == 3 && regsCount <= C_MaxRegsToWrite)
            {
                int p = m_PDUOffset;
                adubuf[p++] = 0x10;
                adubuf[p++] = (byte)((varsSubGrp.FirstAddress >> 8) & 0xFF);
                adubuf[p++] = (byte)(varsSubGrp.FirstAddress & 0xFF);
                adubuf[p++] = (byte)(regsCount >> 8);
                adubuf[p++] = (byte)(regsCount & 0xFF);
                adubuf[p++] = (byte)(regsCount * 2);
                Array.Clear(adubuf, p, (int)regsCount * 2);
                if (varsSubGrp.TryWriteDataToBuffer(adubuf, p))
                {
                    p += (int)regsCount * 2;
                    aduSize = MakeADU(p - m_PDUOffset, adubuf, ref firstAnswerBlockSize);
                }
            }
            return aduSize;
        }

        /// <summary>
        /// Запрос 0x11 (Report Slave ID)
        /// </summary>
        internal bool MakeADU_ReportSlaveId(long globalTickMS, byte[] adubuf, ref int aduSize, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize)
        {
            // The default timeout from IOTimings is used only when the caller passed none. The PDU
            // is the single function-code byte.
            if (maxWaitAnswer_MS <= 0)
            {
                maxWaitAnswer_MS = IOTimings.MaxWaitAnswer_MS;
            }
            adubuf[m_PDUOffset] = 0x11;
            aduSize = MakeADU(1, adubuf, ref firstAnswerBlockSize);
            return true;
        }

        /// <summary>
        /// Запрос 0x17 (Read/Write Multiple Registers): запись readSubGrp и чтение writeSubGrp в одной транзакции
        /// </summary>
        internal bool MakeADU_ReadWriteMultipleRegs(long globalTickMS, SubGroupReadTask readSubGrp, SubGroupWriteTask writeSubGrp, byte[] adubuf, ref int aduSize, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize)
        {
            // The read range comes from readSubGrp and the write range from writeSubGrp. The
            // request is refused if either one is missing.
            if (readSubGrp == null || writeSubGrp == null)
            {
                return false;
            }
            uint readCount = readSubGrp.LastAddress - readSubGrp.FirstAddress + 1;
            uint writeCount = writeSubGrp.LastAddress - writeSubGrp.FirstAddress + 1;
            // 121 is the Modbus limit on registers written by 0x17, which is below the 123 allowed
            // for 0x10.
            if (readCount > C_MaxRegsToRead || writeCount > 121)
            {
                return false;
            }
            int p = m_PDUOffset;
            // PDU layout: function, read start, read count, write start, write count, byte count,
            // data. That is 10 bytes plus 2 per written register; writing 2 registers gives 14.
            adubuf[p++] = 0x17;
            adubuf[p++] = (byte)((readSubGrp.FirstAddress >> 8) & 0xFF);
            adubuf[p++] = (byte)(readSubGrp.FirstAddress & 0xFF);
            adubuf[p++] = (byte)(readCount >> 8);
            adubuf[p++] = (byte)(readCount & 0xFF);
            adubuf[p++] = (byte)((writeSubGrp.FirstAddress >> 8) & 0xFF);
            adubuf[p++] = (byte)(writeSubGrp.FirstAddress & 0xFF);
            adubuf[p++] = (byte)(writeCount >> 8);
            adubuf[p++] = (byte)(writeCount & 0xFF);
            adubuf[p++] = (byte)(writeCount * 2);
            Array.Clear(adubuf, p, (int)writeCount * 2);
            // If the write data cannot be encoded, no frame is produced and aduSize is left
            // unchanged.
            if (!writeSubGrp.TryWriteDataToBuffer(adubuf, p))
            {
                return false;
            }
            p += (int)writeCount * 2;
            aduSize = MakeADU(p - m_PDUOffset, adubuf, ref firstAnswerBlockSize);
            return true;
        }

        #endregion Формирование кадров

        #region Разбор ответов

        /// <summary>
        /// Сколько байт ответа осталось принять после первых firstReadedDataSize
        /// </summary>
        internal override int GetLastDataBlockSize_TSAFE(byte[] sndbuf, byte[] rcvbuf, int firstReadedDataSize)
        {
            int total = 0;
            if (ModbusProtocol == ModbusType.ModbusTCP && firstReadedDataSize >= 9 && rcvbuf[2] == 0 && rcvbuf[3] == 0)
            {
                // The MBAP length field counts everything after byte 5, so the total frame is
                // length + 6. Example: length 7 gives 13 bytes; after the first 9 bytes, 4 are
                // still to come.
                total = ((rcvbuf[4] << 8) | rcvbuf[5]) + 6;
            }
            else if (firstReadedDataSize >= 3)
            {
                byte funCode = rcvbuf[1];
                if ((funCode & 0x80) != 0)
                {
                    // An exception answer is address, function code with 0x80 set, exception code
                    // and 2 CRC bytes: 5 bytes.
                    total = 5;
                }
                else
                {
                    switch (funCode)
                    {
                        case 0x01:
                        case 0x02:
                        case 0x03:
                        case 0x04:
                        case 0x11:
                        case 0x17:
                            // Answers that carry data are address, function, byte count, data and
                            // CRC. Example: reading 10 registers gives a count of 20, so 25 bytes
                            // in total and 22 after the first block of 3.
                            total = rcvbuf[2] + 5; break;
                        case 0x05:
                        case 0x06:
                        case 0x0F:
                        case 0x10:
                            // Write answers echo address, function, two address bytes, two count
                            // or value bytes and the CRC: 8 bytes. Unlisted function codes leave
                            // the total at 0, so nothing more is awaited.
                            total = 8; break;
                    }
                }
            }
            // Returns 0, never a negative number, when the first block already holds the whole
            // frame.
            return Math.Max(0, total - firstReadedDataSize);
        }

        /// <summary>
        /// Проверка кадра ответа на запрос sndBuf: целостность, адрес, код функции, исключение
        /// </summary>
        protected TransactionResult CheckAnswerFrame(byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes, out string errorText)
        {
            errorText = null;
            if (receivedBytes <= 0)
            {
                return TransactionResult.NoAnswer;
            }
            int pdu = m_PDUOffset;
            bool answerIsValid;
            if (ModbusProtocol == ModbusType.ModbusTCP)
            {
                // A TCP answer must repeat the transaction ID, carry protocol ID 0, and have a
                // length field that matches the bytes actually received.
                answerIsValid = receivedBytes >= 9 &&
                    sndBuf[0] == rcvBuf[0] && sndBuf[1] == rcvBuf[1] &&
                    rcvBuf[2] == 0 && rcvBuf[3] == 0 &&
                    ((rcvBuf[4] << 8) | rcvBuf[5]) + 6 == receivedBytes;
            }
            else
            {
                // Running the CRC over a whole RTU frame, its own CRC included, yields 0 only when
                // the frame is intact.
                answerIsValid = receivedBytes >= 5 && S_GetCRC(rcvBuf, 0, receivedBytes) == 0;
            }
            // In both layouts the byte just before the function code is the unit address, and it
            // must match the one that was sent.
            if (!answerIsValid || rcvBuf[pdu - 1] != sndBuf[pdu - 1])
            {
                return TransactionResult.BadAnswer;
            }
            if (rcvBuf[pdu] == sndBuf[pdu])
            {
                return TransactionResult.Done;
            }
            // An exception answer carries the request's function code with the top bit set, for
            // example 0x03 becomes 0x83. Any other function code is treated as a bad answer.
            if (rcvBuf[pdu] != (sndBuf[pdu] | 0x80))
            {
                return TransactionResult.BadAnswer;
            }

            // Codes that the switch does not list, including None and Undefined, stay a generic
            // ProtocolException whose text shows only the hex code.
            TransactionResult result = TransactionResult.ProtocolException;
            errorText = "Ошибка на протокольном уровне: код 0x" + rcvBuf[pdu + 1].ToString("X2");
            switch ((ModBusError)rcvBuf[pdu + 1])
            {
                case ModBusError.IllegalFunction:
                    errorText += " (недопустимая функция)"; break;
                case ModBusError.IllegalDataAddress:
                    errorText += " (неверный адрес данных)"; break;
                case ModBusError.IllegalDataValue:
                    errorText += " (недопустимое значение данных)"; break;
                case ModBusError.SlaveDeviceFailure:
                    errorText += " (неисправность устройства)"; break;
                case ModBusError.Acknowledge:
                    errorText += " (подтверждение, устройство занято более 50 мс)"; break;
                case ModBusError.SlaveDeviceBusy:
                    errorText += " (занято, попробуйте ещё раз позже)"; break;
                case ModBusError.MemoryParityError:
                    errorText += " (ошибка четности в памяти)"; break;
                case ModBusError.GatewayPathUnavailable:
                    errorText += " (перегрузка шлюза, неверный маршрут)"; break;
                case ModBusError.GatewayTargetDeviceFailedToRespond:
                    errorText += " (устройство назначения не отвечает)"; break;
                // The three device-specific codes map to their own results instead of the generic
                // protocol exception.
                case ModBusError.ArchiveRecordNotExist:
                    errorText += " (запись в архиве отсутствует)";
                    result = TransactionResult.ArchiveRecordNotPresented;
                    break;
                case ModBusError.OneTimePwdTimeIsOut:
                    errorText += " (срок действия пароля истёк)";
                    result = TransactionResult.PasswordIsOutOfDate;
                    break;
                case ModBusError.SlaveDeviceIsInBootMode:
                    errorText += " (счётчик в режиме загрузчика)";
                    result = TransactionResult.SlaveDeviceIsInBootMode;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Проверить ответ на запрос, не содержащий данных переменных (запись блока, 0x11 и т.п.)
        /// </summary>
        internal TransactionResult CheckAnswerPacket_SingleSlaveVar(byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes, ASlaveVariable singleVar, HighPriorityTask task)
        {
            string errorText;
            // Checks the frame only and parses no data. The result is then recorded on the
            // variable, on the task (text only when there is an exception message) and in
            // m_LastTrResult.
            TransactionResult result = CheckAnswerFrame(sndBuf, sendedBytes, rcvBuf, receivedBytes, out errorText);
            if (singleVar != null)
            {
                singleVar.LastTransactionResult = result;
                singleVar.LastTrResultTxt_IfProtoException = errorText;
            }
            if (task != null && errorText != null)
            {
                task.LastTrResultTxt = errorText;
            }
            m_LastTrResult = result;
            return result;
        }

        internal TransactionResult LoadDataFromBuf_SubGroupTask_TSAFE(SubGroupWriteTask writeSubGrp, long globalTick_MS, byte[] loc_SndBuf, int sendedBytes, bool hasAnswer, byte[] loc_RcvBuf, int readedBytes)
        {
            // Both entry points share LoadDataFromBufImpl; the tick value is not passed on.
            return LoadDataFromBufImpl(writeSubGrp, loc_SndBuf, sendedBytes, hasAnswer, loc_RcvBuf, readedBytes);
        }

        internal override TransactionResult LoadDataFromBuf_TSAFE(object requestDataObj, long globalTick_MS, byte[] loc_SndBuf, int sendedBytes, bool hasAnswer, byte[] loc_RcvBuf, int readedBytes)
        {
            return LoadDataFromBufImpl(requestDataObj, loc_SndBuf, sendedBytes, hasAnswer, loc_RcvBuf, readedBytes);
        }

        private TransactionResult LoadDataFromBufImpl(object requestDataObj, byte[] sndBuf, int sendedBytes, bool hasAnswer, byte[] rcvBuf, int receivedBytes)
        {
            string errorText = null;
            // Without an answer, the frame is not checked and the result is NoAnswer, which is
            // still recorded on the request object below.
            TransactionResult result = hasAnswer ? CheckAnswerFrame(sndBuf, sendedBytes, rcvBuf, receivedBytes, out errorText) : TransactionResult.NoAnswer;
            int pdu = m_PDUOffset;
            if (result == TransactionResult.Done)
            {
                byte funCode = rcvBuf[pdu];
                // Answers to 0x03, 0x04 and 0x17 share the same layout, so one parsing path serves
                // all three.
                if (funCode == 0x03 || funCode == 0x04 || funCode == 0x17)
                {
                    // [код][число байт][данные]
                    int dataSize = rcvBuf[pdu + 1];
                    int dataOffset = pdu + 2;
                    // A byte count larger than the received data gives BadAnswer. Example in RTU:
                    // data offset 3 plus 20 bytes needs 23, and a 25-byte frame (with CRC) passes.
                    if (dataOffset + dataSize > receivedBytes)
                    {
                        result = TransactionResult.BadAnswer;
                    }
                    else if (requestDataObj is SubGroupReadTask)
                    {
                        SubGroupReadTask sg = (SubGroupReadTask)requestDataObj;
                        sg.LoadDataFromBuffer(rcvBuf, dataOffset, dataSize);
                        // A subgroup counts as done only when every one of its variables took a
                        // value from the data.
                        result = sg.AllVarsIsUpdated ? TransactionResult.Done : TransactionResult.BadAnswer;
                    }
                    else if (requestDataObj is ASlaveVariable)
                    {
                        ASlaveVariable sv = (ASlaveVariable)requestDataObj;
                        // The variable finds where its own registers sit within the answer data.
                        // Either no position or zero bytes loaded gives BadAnswer.
                        int? offset = sv.GetDataOffsetInBuffer(sv.LinearBeginAddress, rcvBuf, dataOffset, (uint)dataSize);
                        if (offset != null && sv.LoadDataFromBuffer(rcvBuf, offset.Value, dataSize) > 0)
                        {
                            result = TransactionResult.Done;
                        }
                        else
                        {
                            result = TransactionResult.BadAnswer;
                        }
                    }
                    else if (requestDataObj is GroupOfVariables)
                    {
                        GroupOfVariables grp = (GroupOfVariables)requestDataObj;
                        // A group succeeds only when the number of variables loaded equals
                        // VariablesCount.
                        result = (grp.LoadDataFromBuffer(rcvBuf, dataOffset, dataSize) == grp.VariablesCount) ? TransactionResult.Done : TransactionResult.BadAnswer;
                    }
                }
                else if (funCode == 0x06 || funCode == 0x10)
                {
                    // Ответ на запись повторяет адрес и количество (0x10) или адрес и значение (0x06)
                    for (int i = 1; i <= 4; i++)
                    {
                        // Compares PDU bytes 1 to 4 of the answer with the request; any mismatch
                        // turns the result into BadAnswer.
                        if (rcvBuf[pdu + i] != sndBuf[pdu + i])
                        {
                            result = TransactionResult.BadAnswer;
                        }
                    }
                    if (result == TransactionResult.Done)
                    {
                        // Only a confirmed echo marks the subgroup or the variable as written.
                        if (requestDataObj is SubGroupWriteTask)
                        {
                            ((SubGroupWriteTask)requestDataObj).SetWritedOK();
                        }
                        else if (requestDataObj is ASlaveVariable)
                        {
                            ((ASlaveVariable)requestDataObj).m_IsWrited = true;
                        }
                    }
                }
            }

            // The result, NoAnswer and failures included, is pushed down to the subgroup's
            // variables or stored on the scheduled object. Subgroups are checked first.
            if (requestDataObj is SubGroupBaseTask)
            {
                ((SubGroupBaseTask)requestDataObj).SetTransactionResultForVariables(result, errorText);
            }
            else if (requestDataObj is WorkWithSheduler)
            {
                WorkWithSheduler obj = (WorkWithSheduler)requestDataObj;
                obj.LastTransactionResult = result;
                obj.LastTrResultTxt_IfProtoException = errorText;
            }
            m_LastTrResult = result;
            return result;
        }

        #endregion Разбор ответов

        #region Протокол и шлюз Modbus TCP

        internal override bool SetProtocol(string protoName)
        {
            // An unknown name returns false and leaves the frame kind as it was. An exact RTU or
            // TCP name overrides the frame kind chosen by the device type.
            bool result = true;
            if (protoName == C_Protocol_ModbusRTU)
            {
                ModbusProtocol = ModbusType.ModbusRTU;
            }
            else if (protoName == C_Protocol_ModbusTCP)
            {
                ModbusProtocol = ModbusType.ModbusTCP;
            }
            else
            {
                // "Автоматически" или не задан - остаётся вид кадра, заданный типом прибора
                result = string.IsNullOrEmpty(protoName) || protoName == C_Protocol_Auto;
            }
            return result;
        }

        /// <summary>
        /// Шлюз передаёт запрос прибору кадром RTU: ответ начинается с адреса, кода функции и байта счётчика.
        /// Широковещательный запрос (адрес 0) ответа не ждёт.
        /// </summary>
        internal override int GetAnswerFirstBlockSize_ForRawCmd(byte[] bufWithSndData, int dataSize)
        {
            // Byte 6 of the incoming MBAP frame is the unit ID. A frame shorter than 8 bytes
            // (header, unit ID, function code) also gets 0, so no answer is awaited.
            return (dataSize >= 8 && bufWithSndData[6] != 0) ? 3 : 0;
        }

        HighPriorityTask IModbusTCPSupport.GetModbusTcpTransactionTask(object caller, TransactionDoneEventDLG trDoneCallback, byte[] modbusTcpPacket, int dataSize)
        {
            // Wraps the raw gateway packet in a high-priority task that carries the caller and the
            // completion callback.
            return new HPTask_TransactionFromTcpGateway(this, modbusTcpPacket, dataSize, null, trDoneCallback, caller, null);
        }

        #endregion Протокол и шлюз Modbus TCP
    }
}
