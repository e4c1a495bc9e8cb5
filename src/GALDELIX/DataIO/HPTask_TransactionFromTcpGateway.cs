/*
 * Forwards one raw request received over TCP to the device and turns the device's answer into the
 * TCP reply. The constructor copies the received bytes. WriteCommandToSndBuf drops their first six
 * header bytes and appends a CRC to form the serial frame. ProcessAnswer checks the answer's CRC,
 * strips it, and places the data after a new six-byte header in RawData_Answer. The task is a
 * single transaction: a success, a protocol error or reaching the retry limit ends it with -1.
 */
namespace GALDELIX.DataIO
{
    using System;

    internal class HPTask_TransactionFromTcpGateway : HighPriorityTask
    {
        public readonly object Caller;
        /// <summary>
        /// Данные, полученные из TCP - соединения 
        /// </summary>
        public readonly byte[] RawData_Received;
        /// <summary>
        /// Ответ, который будет передан обратно в TCP-соединение 
        /// </summary>
        public byte[] RawData_Answer;
        /// <summary>
        /// Number of failed answers after which the task gives up. A protocol error stops it at
        /// once regardless.
        /// </summary>
        protected int m_MaxRetriesHPTr = 2;

        public HPTask_TransactionFromTcpGateway(
            SlaveDevice_v3 src,
            byte[] _RcvRawDataBuf, int rcvDataSize,
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object caller,
            object tag)
            : base(src, tag, trBeginCallback, trDoneCallback)
        {
            this.Caller = caller;
            // Copies exactly rcvDataSize bytes, so the caller's buffer can be reused after
            // construction.
            this.RawData_Received = new byte[rcvDataSize];
            Buffer.BlockCopy(_RcvRawDataBuf, 0, this.RawData_Received, 0, rcvDataSize);
        }

        internal override int? MaxTransactionsCount
        {
            get
            {
                // Gives no fixed transaction count; the task ends through ProcessAnswer setting
                // -1.
                return null;
            }
        }

        public override int WriteCommandToSndBuf(
            Int64 globalTickMS,
            ref int _trNumber,
            byte[] sndBuf,
            out int _MaxWaitAnswer_MS,
            out int _FirstAnswerBlockSize, out string trDescr)
        {
            _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
            _FirstAnswerBlockSize = TaskSource.GetAnswerFirstBlockSize_ForRawCmd(this.RawData_Received, this.RawData_Received.Length);

            // For example, 12 received bytes give 6 command bytes, then 2 CRC bytes with the low
            // byte first, so 8 bytes are sent. Data of 6 bytes or fewer builds nothing and returns
            // 0.
            int cmdLen = this.RawData_Received.Length - 6;
            if (cmdLen > 0)
            {
                Buffer.BlockCopy(this.RawData_Received, 6, sndBuf, 0, cmdLen);
                int crc = SlaveDevice_UniModbus.S_GetCRC(sndBuf, 0, cmdLen);
                sndBuf[cmdLen++] = (byte)(crc & 0xFF);
                sndBuf[cmdLen++] = (byte)((crc >> 8) & 0xFF);

                trDescr = "Передача данных в устройство...";
            }
            else
            {
                trDescr = "Неподходящие данные";
                cmdLen = 0;
            }

            return cmdLen;
        }

        public override TransactionResult ProcessAnswer(
            Int64 globalTickMS,
            ref int newTrNumber,
            byte[] sndBuf, int sendedBytes,
            byte[] rcvBuf, int receivedBytes)
        {
            TransactionResult result = TransactionResult.Undefined;

            if (receivedBytes == 0 && sendedBytes != 0)
            {
                result = TransactionResult.NoAnswer;
            }
            else
            {
                result = TransactionResult.ProtocolError;
                // Answers of 2 bytes or fewer, or any answer when nothing was sent, stay
                // ProtocolError. Running the CRC over a frame that ends with its own correct CRC
                // yields 0, so this single check covers the whole answer.
                if (sendedBytes != 0 && receivedBytes > 2)
                {
                    int crc = SlaveDevice_UniModbus.S_GetCRC(rcvBuf, 0, receivedBytes);
                    if (crc == 0)
                    {
                        result = TransactionResult.Done;
                        // For example, an 8-byte answer loses its 2 CRC bytes, and the 6 remaining
                        // bytes go after the header. Bytes 0–1 repeat the request's first two
                        // bytes, bytes 2–3 are zero, and bytes 4–5 hold 6 with the high byte
                        // first.
                        receivedBytes -= 2;
                        this.RawData_Answer = new byte[receivedBytes + 6];
                        Buffer.BlockCopy(rcvBuf, 0, RawData_Answer, 6, receivedBytes);
                        RawData_Answer[0] = RawData_Received[0];
                        RawData_Answer[1] = RawData_Received[1];
                        RawData_Answer[2] = RawData_Answer[3] = 0;
                        RawData_Answer[4] = (byte)((receivedBytes >> 8) & 0xFF);
                        RawData_Answer[5] = (byte)(receivedBytes & 0xFF);
                        newTrNumber = -1;
                    }
                    else
                    {
                        result = TransactionResult.BadAnswer;
                    }
                }
            }

            // m_retryCnt is never reset in this task, so with a limit of 2, the second NoAnswer or
            // BadAnswer ends it.
            if (result != TransactionResult.Done && result != TransactionResult.Undefined)
            {
                m_retryCnt++;
                if (result == TransactionResult.ProtocolError || m_retryCnt >= this.m_MaxRetriesHPTr)
                {
                    newTrNumber = -1;
                }
            }

            return result;
        }
    }
}
