/*
 * Base for scheduler tasks that cover one range of packed addresses, from FirstAddress to
 * LastAddress inclusive, together with a list of the variables in it. Derived tasks fill
 * ListOfVariablesRef, and the cell type and size come from the first variable in it.
 * SetTransactionResultForVariables and SetWritedOK push an outcome down to each listed variable.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    internal abstract class SubGroupBaseTask
    {
        public readonly UInt32 FirstAddress;
        public readonly UInt32 LastAddress;

        protected bool m_AllVarsIsUpdated;

        public List<ASlaveVariable> ListOfVariablesRef;
        protected TransactionResult m_LastTr;
        public bool AllVarsIsUpdated { get { return m_AllVarsIsUpdated; } }
        public TransactionResult LastTransactionResult { get { return m_LastTr; } }
        /// <summary>
        /// True when every listed variable's last result is Done, and also true for an empty list;
        /// the loop stops at the first other result.
        /// </summary>
        public bool AllVarsIsDone
        {
            get
            {
                int errorCount = 0;
                for (int i = 0; i < ListOfVariablesRef.Count; i++)
                {
                    if (ListOfVariablesRef[i].LastTransactionResult != TransactionResult.Done)
                    {
                        errorCount++;
                        break;
                    }
                }
                return errorCount == 0;
            }
        }

        public SegmentCellType CellStoreType
        {
            get
            {
                // Falls back to Byte, and CellSize below to a one-byte cell, when the list is
                // empty.
                if (ListOfVariablesRef.Count > 0)
                    return ListOfVariablesRef[0].CellStoreType;
                else return SegmentCellType.Byte;
            }
        }
        public int CellSize
        {
            get
            {
                if (ListOfVariablesRef.Count > 0)
                    return ListOfVariablesRef[0].CellSizeBytes;
                else return 1;
            }
        }
        public uint Segment
        {
            get { return FirstAddress >> 16; }
        }
        public uint EndAddress
        {
            get { return LastAddress + 1; }
        }

        protected SubGroupBaseTask(UInt32 _FirstLinAddress, UInt32 _LastLinAddress)
        {
            FirstAddress = _FirstLinAddress;
            LastAddress = _LastLinAddress;
            ListOfVariablesRef = new List<ASlaveVariable>();
        }

        public void SetTransactionResultForVariables(TransactionResult tr, string errorStr = null)
        {
            m_LastTr = tr;
            for (int i = 0; i < ListOfVariablesRef.Count; i++)
            {
                ListOfVariablesRef[i].LastTransactionResult = tr;
                // Error text is kept only for results other than Done; Done clears it, so the
                // variable's getter then reports no text.
                ListOfVariablesRef[i].LastTrResultTxt_IfProtoException = (tr == TransactionResult.Done ? null : errorStr);
            }
        }

        public void SetWritedOK()
        {
            for (int i = 0; i < ListOfVariablesRef.Count; i++)
            {
                ListOfVariablesRef[i].m_IsWrited = true;
            }
        }

    }
}
