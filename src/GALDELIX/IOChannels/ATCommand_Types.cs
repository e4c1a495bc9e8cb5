/*
 * Two command variants for placing and answering a call, which differ from the generic command in
 * the text sent, a longer reply timeout, and success meaning a reply part containing "CONNECT"
 * instead of "OK".
 */
using System;

namespace GALDELIX.IOChannels
{
    internal class ATCommand_Call : ATCommand_Generic
    {
        public override bool CommandOK
        {
            get
            {
                bool ok = false;
                for (int partIdx = 0; (!ok) && (partIdx < AnswerFromModem.Count); partIdx++)
                {
                    ok = AnswerFromModem[partIdx].Contains("CONNECT");
                }
                return ok;
            }

        }
        /// <summary>
        /// Dialing "123" sends "ATD123\r\n"; a null number still yields "ATD", so the generic "AT"
        /// fallback does not apply. The reply wait is 60000 ms.
        /// </summary>
        public ATCommand_Call(string tlnum)
            : base("ATD" + tlnum, 1)
        {
            m_AnswerFromModem = new System.Collections.Generic.List<string>();
            AnswerTimeout_MS = 60000;
        }
    }

    internal class ATCommand_AnswerCall : ATCommand_Generic
    {
        public override bool CommandOK
        {
            get
            {
                bool ok = false;
                for (int partIdx = 0; (!ok) && (partIdx < AnswerFromModem.Count); partIdx++)
                {
                    ok = AnswerFromModem[partIdx].Contains("CONNECT");
                }
                return ok;
            }

        }

        public ATCommand_AnswerCall()
            : base("ATA", 1)
        {
            m_AnswerFromModem = new System.Collections.Generic.List<string>();
            AnswerTimeout_MS = 20000;
        }
 
    }
}
