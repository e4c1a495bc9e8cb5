/*
 * Builds the bytes of one AT command and collects the modem's text reply to it. A caller resets
 * the object, has WriteCommandToSndBuf fill a send buffer, then passes each received chunk to
 * TryLoadAnswer, which appends the trimmed text to AnswerFromModem; CommandOK then judges the
 * stored parts. CheckContains_NOCARRIER tests raw received bytes on its own. The timing fields are
 * per-command waits in milliseconds that subclasses may raise.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GALDELIX.IOChannels
{
    internal class ATCommand_Generic
    {
        protected byte[] m_MainCmd;

        protected List<string> m_AnswerFromModem;

        protected bool m_AnswerError;

        public readonly int PartsOfAnswer;

        /// <summary>
        /// Byte patterns of the OK and ERROR endings of a reply; the CR LF CR LF OK form is listed
        /// before the shorter CR LF OK form it ends with.
        /// </summary>
        protected static byte[][] EndATCommandSubstrings = new byte[][]
        {
                Encoding.ASCII.GetBytes("\r\n\r\nOK\r\n"),
                Encoding.ASCII.GetBytes("\r\nOK\r\n"),
                Encoding.ASCII.GetBytes("\r\nERROR\r\n")
        };

        protected static byte[] S_BeginCME_ERROR = Encoding.ASCII.GetBytes("\r\n+CME ERROR: ");
        static readonly string S_NO_CARRIER = "NO CARRIER";
        static readonly string S_NO_DIALTONE = "NO DIALTONE";

        /// <summary>
        /// Example: "\r\n\r\nNO CARRIER\r\n" is 16 bytes, inside the 10 to 17 byte window, ends in
        /// CR LF and matches. The length test runs first, so the CR LF indexing never reaches
        /// before offset.
        /// </summary>
        internal static bool CheckContains_NOCARRIER(byte[] buf, int offset, int rcvDataSize)
        {
            bool containes_NOCARRIER = false;
            // Only short replies ending in CR LF are examined. The length runs from the length of
            // NO CARRIER up to NO DIALTONE plus six framing bytes, so longer data that merely
            // contains these words does not count.
            if ( (rcvDataSize >= S_NO_CARRIER.Length) 
                && (rcvDataSize <= S_NO_DIALTONE.Length + 6)
                && (buf[offset + rcvDataSize - 2] == 13) && (buf[offset + rcvDataSize - 1] == 10) )
            {
                string rcvString = Encoding.ASCII.GetString(buf, offset, rcvDataSize);
                if (!string.IsNullOrEmpty(rcvString))
                {
                    //Большинство конечных строк с символом NO CARRIER  y SIMENS имеют вид   "\r\n\r\nNO CARRIER\r\n"
                    containes_NOCARRIER = rcvString.Contains(S_NO_CARRIER);
                    //А к NO SIEMENS на М10 могут быть вот такие варианты ответов    "\r\nO CARRIER\r\n"  это конечно полный бред !!!!!!!!!
                    if (!containes_NOCARRIER) { containes_NOCARRIER = rcvString.Contains(S_NO_CARRIER.Substring(1)); }
                    //Ну и наконец ещё бывает NO DIALTONE     "\r\n\r\nNO DIALTONE\r\n"
                    if (!containes_NOCARRIER) { containes_NOCARRIER = rcvString.Contains(S_NO_DIALTONE); }
                }
            }
            return containes_NOCARRIER;
        }

        public System.Collections.Generic.List<string> AnswerFromModem
        {
            get { return m_AnswerFromModem; }
        }

        public virtual bool CommandOK
        {
            get
            {
                bool ok = false;
                // Any part containing "OK" anywhere counts, and an empty list gives false.
                for (int partIdx = 0; (!ok)&&(partIdx < AnswerFromModem.Count); partIdx++)
                {
                    ok = AnswerFromModem[partIdx].Contains("OK");
                }
                return ok;
            }

        }

        public int AnswerTimeout_MS = 500;  //Таймаут ожидания ответа от модема

        public int PauseBeforeSendCmd_MS = 20;

        public int PauseAfterRcvAnswer_MS = 20;

        public ATCommand_Generic(string cmd, int partsOfAnswer)
        {
            PartsOfAnswer = partsOfAnswer;
            m_AnswerFromModem = new System.Collections.Generic.List<string>();
            // A null or empty command falls back to plain "AT".
            if (string.IsNullOrEmpty(cmd))
            {
                cmd = "AT";
            }

            m_MainCmd = Encoding.ASCII.GetBytes(cmd);
        }

        /// <summary>
        /// Clears the collected reply so the same object can be sent again without old parts
        /// affecting CommandOK.
        /// </summary>
        internal virtual void Reset()
        {
            m_AnswerFromModem.Clear();
            m_AnswerError = false;
        }

        internal virtual int WriteCommandToSndBuf(byte[] loc_SndBuf)
        {
            int sndDataSize = 0;

            Buffer.BlockCopy(m_MainCmd, 0, loc_SndBuf, 0, m_MainCmd.Length); sndDataSize = m_MainCmd.Length;
            // Every command gets CR LF appended except the exact three bytes "+++", which go out
            // bare: "AT" yields 4 bytes and "+++" yields 3. The buffer needs room for the command
            // plus two bytes.
            if ( (m_MainCmd.Length != 3) 
                || (loc_SndBuf[0] != '+') || (loc_SndBuf[1] != '+') || (loc_SndBuf[2] != '+') 
                )
            {
                loc_SndBuf[sndDataSize++] = 0x0D;
                loc_SndBuf[sndDataSize++] = 0x0A;
            }
            return sndDataSize;
        }

        internal virtual bool TryLoadAnswer(int partIdx, byte[] loc_SndBuf, int bytesToSend,
            byte[] loc_RcvBuf, int readedBytes)
        {
            string answerPart = Encoding.ASCII.GetString(loc_RcvBuf, 0, readedBytes);
            int lenBeforeTrim = answerPart.Length;

            // Example: "\r\nOK\r\n" trims to "OK", which is stored and returns true; "\r\n" alone
            // trims to empty, is not stored and returns false, as does unframed "OK".
            answerPart = answerPart.Trim(new char[] { '\r', '\n' });
            if (answerPart.Length > 0)
            {
                m_AnswerFromModem.Add(answerPart);
            }

            bool hasRemainingPart = (answerPart.Length > 0) && (lenBeforeTrim > answerPart.Length);
            return hasRemainingPart;
        }
    }
}
