/*
 * Models one AT command exchanged with a modem over a serial line. The command bytes are written
 * into a send buffer, and the received bytes are tested for a complete reply. TryLoadAnswer looks
 * for a trailing OK or ERROR terminator and, failing that, for a CME ERROR line. It then stores
 * the first non-empty reply line and an error flag, which callers read through AnswerFromModem and
 * AnswerError. The answer fields are only overwritten when a reply is recognized, so Reset clears
 * them before an object is reused. ATCommandRaw sends a caller-supplied string unchanged, with no
 * appended line ending.
 */
using System;
using System.IO.Ports;

namespace AsyncATModem
{
    internal abstract class ATCommand
    {
        protected byte[] m_MainCmd;
        protected string m_AnswerFromModem;
        protected bool m_AnswerError;

        public readonly ATCommandActions AvailableActions;

        public string CommandLog;
        
        public bool IsShortAnswerOK;

        /// <summary>
        /// Clears only the per-run results; IsShortAnswerOK and the timing settings keep their
        /// values.
        /// </summary>
        internal virtual void Reset()
        {
            CommandLog = null;
            m_AnswerFromModem = null;
            m_AnswerError = false;
        }

        /// <summary>
        /// How long the reply may take, in milliseconds; ATCommandRaw replaces this and the two
        /// pauses below with its constructor arguments.
        /// </summary>
        public int AnswerTimeout_MS = 500;

        public int PauseBeforeSendCmd_MS = 20;
        public int PauseAfterRcvAnswer_MS = 20;

        protected ATCommand(ATCommandActions _AvailableActions)
        {
            AvailableActions = _AvailableActions;
        }

        /// <summary>
        /// Without command bytes the object stands for the bare "AT" probe, which matches what
        /// WriteCommandToSndBuf sends in that case.
        /// </summary>
        public string ModemCommand { get { return m_MainCmd == null ? "AT" : System.Text.Encoding.ASCII.GetString(m_MainCmd); } }
        public string AnswerFromModem { get { return m_AnswerFromModem; } }
        public bool AnswerError { get { return m_AnswerError; } }

        /// <summary>
        /// Writes the command and then CR LF at the start of the buffer and returns the byte count,
        /// so the buffer must hold the command length plus 2. Example: a null m_MainCmd writes
        /// "AT\r\n" and returns 4.
        /// </summary>
        internal virtual int WriteCommandToSndBuf(byte[] loc_SndBuf)
        {
            int writed = 0;
            if (m_MainCmd != null)
            {
                System.Buffer.BlockCopy(m_MainCmd, 0, loc_SndBuf, 0, m_MainCmd.Length);
                writed = m_MainCmd.Length;
            }
            else
            {
                loc_SndBuf[writed++] = (byte)'A';
                loc_SndBuf[writed++] = (byte)'T';
            }
            loc_SndBuf[writed++] = 13;
            loc_SndBuf[writed++] = 10;
            return writed;
        }


        /// <summary>
        /// Reply terminators, tried in this order. The blank-line OK form comes first because the
        /// shorter OK form is its suffix and would otherwise match it. Index 2 marks an error
        /// reply.
        /// </summary>
        protected static byte[][] EndATCommandSubstrings = new byte[][] 
                                    {
                                        System.Text.Encoding.ASCII.GetBytes("\r\n\r\nOK\r\n"),// RES_OK_NoMainAnswerFromModem
                                        System.Text.Encoding.ASCII.GetBytes("\r\nOK\r\n"), // RES_OK_WithMainAnswerFromModem
                                        System.Text.Encoding.ASCII.GetBytes("\r\nERROR\r\n") // RES_ERROR
                                    };
        /// <summary>
        /// Prefix of an extended error reply; the text after it, up to the final CR LF, becomes the
        /// answer.
        /// </summary>
        protected static byte[] S_BeginCME_ERROR = System.Text.Encoding.ASCII.GetBytes("\r\n+CME ERROR: "); // RES_ERROR with CME values

        // return: true if answer OK and/or AnswerError read
        internal virtual bool TryLoadAnswer(byte[] loc_SndBuf, int bytesToSend, byte[] loc_RcvBuf, int readedBytes)
        {
            // Only the tail of the receive buffer is compared with each terminator, so a partial
            // reply returns false and the call can be repeated as more bytes arrive. The send
            // buffer and its length are not used here.
            bool parsouWellOrError = false;

            // All bits are set, so every terminator is tried.
            uint testEndAnswerMask = uint.MaxValue;// if readedBytes <= "\r\nOK\r\n".Length

            for (int endAnswerID = 0; endAnswerID < EndATCommandSubstrings.GetLength(0); endAnswerID++)
            {
                if ((testEndAnswerMask & (1 << endAnswerID)) > 0)
                {
                    // Position where the terminator would start if the buffer ends with it; a
                    // negative value means the buffer is still shorter than that terminator.
                    int testBegPosIndex = readedBytes - EndATCommandSubstrings[endAnswerID].Length;
                    if (testBegPosIndex >= 0) // have minimum "\r\nOK\r\n"
                    {
                        bool nowEqueals = true;
                        for (int j = 0; nowEqueals && j < EndATCommandSubstrings[endAnswerID].Length; j++)
                            nowEqueals = EndATCommandSubstrings[endAnswerID][j] == loc_RcvBuf[testBegPosIndex + j];

                        if (nowEqueals) // full answer received
                        {
                            // Set only for the ERROR terminator; both OK forms clear it.
                            m_AnswerError = endAnswerID == 2;

                            int beginAnswerIndex = -1;
                            int endAnswerIndex = -1;
                            // Finds the first line of text: begin is the first byte that is not CR
                            // or LF, and end is the next CR or LF after it. The scan stops one
                            // byte into the terminator, or covers the whole buffer when the
                            // terminator starts at 0. Example: "\r\nTelit\r\n\r\nOK\r\n" (15
                            // bytes) matches the first terminator at 7, so bytes 0..7 are scanned,
                            // begin is 2, end is 7 and the answer is "Telit". A bare "\r\nOK\r\n"
                            // scans all 6 bytes and yields "OK".
                            for (
                                    int i = (testBegPosIndex == 0 ? readedBytes : testBegPosIndex + 1), j = 0;
                                    j < i;
                                    j++
                                )
                            {
                                if (endAnswerIndex < 0 && beginAnswerIndex >= 0)
                                    if (loc_RcvBuf[j] == 13 || loc_RcvBuf[j] == 10)
                                    {
                                        endAnswerIndex = j;
                                        break;
                                    }
                                if (beginAnswerIndex < 0)
                                    if (loc_RcvBuf[j] != 13 && loc_RcvBuf[j] != 10)
                                        beginAnswerIndex = j;
                            }
                            // If no line end follows the text within the scanned range, the whole
                            // received buffer is kept as the answer instead.
                            if (endAnswerIndex - beginAnswerIndex > 0)
                                m_AnswerFromModem = System.Text.Encoding.ASCII.GetString(loc_RcvBuf, beginAnswerIndex, endAnswerIndex - beginAnswerIndex);
                            else
                                m_AnswerFromModem = System.Text.Encoding.ASCII.GetString(loc_RcvBuf, 0, readedBytes);

                            parsouWellOrError = true;
                            break;
                        }
                    }
                }
            }

            // Without a terminator, the prefix is searched for anywhere in the buffer. The reply
            // counts as complete only once the buffer ends with CR LF and holds at least one byte
            // between the prefix and that line end. Example: "\r\n+CME ERROR: 10\r\n" gives
            // AnswerError true and the answer "10".
            if (!parsouWellOrError && readedBytes > S_BeginCME_ERROR.Length)
            {
                int foundBeginMeErrorPos = -1;
                for (int offsetFoundMainPos = 0; offsetFoundMainPos < readedBytes - S_BeginCME_ERROR.Length && foundBeginMeErrorPos < 0; offsetFoundMainPos++)
                {
                    bool nowEqueals = true;
                    for (int j = 0; nowEqueals && j < S_BeginCME_ERROR.Length; j++)
                        nowEqueals = S_BeginCME_ERROR[j] == loc_RcvBuf[offsetFoundMainPos + j];
                    if (nowEqueals)
                        foundBeginMeErrorPos = offsetFoundMainPos + S_BeginCME_ERROR.Length;
                }
                if (foundBeginMeErrorPos > 0 && foundBeginMeErrorPos < readedBytes - 2)
                    if (loc_RcvBuf[readedBytes - 2] == 13 && loc_RcvBuf[readedBytes - 1] == 10)
                    {
                        parsouWellOrError = true;
                        m_AnswerError = true;
                        m_AnswerFromModem = System.Text.Encoding.ASCII.GetString(loc_RcvBuf, foundBeginMeErrorPos, readedBytes - 2 - foundBeginMeErrorPos);
                    }
            }

            return parsouWellOrError;
        }

    }

    /// <summary>
    /// Command whose full text comes from the caller, line ending included, with its own timeout
    /// and pauses; its action is always WriteValue.
    /// </summary>
    internal class ATCommandRaw : ATCommand
    {
        public ATCommandRaw(string fullCmdStr, int _AnswerTimeout_MS, int delayBeforeSend_MS, int delayAfterRcv_MS)
            : base(ATCommandActions.WriteValue)
        {
            m_MainCmd = System.Text.Encoding.ASCII.GetBytes(fullCmdStr);
            AnswerTimeout_MS = _AnswerTimeout_MS;
            PauseBeforeSendCmd_MS = delayBeforeSend_MS;
            PauseAfterRcvAnswer_MS = delayAfterRcv_MS;
        }

        /// <summary>
        /// Copies the bytes as given and appends nothing, unlike the base version, so the string
        /// passed in must already end with the terminator the modem expects.
        /// </summary>
        internal override int WriteCommandToSndBuf(byte[] loc_SndBuf)
        {
            System.Buffer.BlockCopy(m_MainCmd, 0, loc_SndBuf, 0, m_MainCmd.Length);
            return m_MainCmd.Length;
        }
    }
}
