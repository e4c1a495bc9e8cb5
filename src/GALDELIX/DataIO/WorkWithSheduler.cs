/*
 * Common state for variables and groups handled by the scheduler: loaded and written flags, the
 * last transaction result and its text, password variables, names, an abstract linear address
 * range and a buffer-loading hook. Reset clears the status fields but leaves names, passwords and
 * tags.
 */
using System;

namespace GALDELIX.DataIO
{
    internal abstract class WorkWithSheduler
    {
        protected bool m_IsLoaded;
        /// <summary>
        /// internal so SubGroupBaseTask.SetWritedOK can set it directly.
        /// </summary>
        internal bool m_IsWrited;
        protected TransactionResult m_LastTransactionResult;
        protected string m_LastTrResultTxt_IfProtoException;

        public ASlaveVariable PasswordVariableForReadGroup;
        public ASlaveVariable PasswordVariableForWriteGroup;

        public object m_Tag_1;
        public object m_Tag_2;

        public string Name;
        public string ToolTip;

        public bool IsLoaded { get { return m_IsLoaded; } }
        public bool IsWrited { get { return m_IsWrited; } }

        public abstract uint LinearBeginAddress { get; set; }
        public abstract uint LinearLastAddress { get; }

        public abstract int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize);
        public virtual void Reset()
        {
            m_LastTransactionResult = TransactionResult.Undefined;
            m_LastTrResultTxt_IfProtoException = null;
            m_IsLoaded = false;
            m_IsWrited = false;
        }

        public virtual TransactionResult LastTransactionResult
        {
            get { return m_LastTransactionResult; }
            set { m_LastTransactionResult = value; }
        }
        public virtual string LastTrResultTxt_IfProtoException
        {
            get
            {
                string result = m_LastTrResultTxt_IfProtoException;
                // A result other than Done with no explicit text gets its description from
                // SlaveDevice_v3.GetTransactionResultStr; a Done result with no text returns the
                // stored null or empty string.
                if (String.IsNullOrEmpty(result) && m_LastTransactionResult != TransactionResult.Done)
                {
                    result = SlaveDevice_v3.GetTransactionResultStr(m_LastTransactionResult);
                }
                return result;
            }
            set { m_LastTrResultTxt_IfProtoException = value; }
        }
    }
}
