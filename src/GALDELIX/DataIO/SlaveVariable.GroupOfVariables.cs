/*
 * Groups device variables that share one segment and one cell type, and derives the group's
 * address range from its members: the lowest begin address and the highest last address.
 * AddVariable forces each new variable into the group's segment and cell type, hands it the
 * group's password variables and access defaults, and returns the packed address just after it.
 * Reading goes through LoadDataFromBuffer, which places each member in a response buffer via
 * GetDataOffsetInBuffer; writing goes through TryWriteDataToBuffer, which needs a value for every
 * variable and every cell covered. Transaction results, their texts and Reset are pushed down to
 * all members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDELIX.DataIO
{
    internal class GroupOfVariables : WorkWithSheduler
    {
        /// <summary>
        /// Особые идентификаторы групп в SetIdentifierOfSettingsDB (вне номеров групп настроек 0..14).
        /// </summary>
        internal enum SettingsControlIdentifier : byte
        {
            SCI_DELVAL = 15,
        }

        public int GroupID;
        public readonly uint Segment;
        public string GroupPath;
        /// <summary>
        /// Order matters: TryWriteDataToBuffer pairs varsGrpValues with this list by index.
        /// </summary>
        public List<ASlaveVariable> VariablesList = new List<ASlaveVariable>();
        public SegmentCellType CellStoreType = SegmentCellType.Byte;

        /// <summary>
        /// Начальное значение true – если переменные меняют свойства доступа, то 
        /// новые переменные группы не изменят своих свойств.
        /// </summary>
        private bool m_CanRead = true;
        /// <summary>
        /// Начальное значение false – если переменные меняют свойства доступа, то 
        /// новые переменные группы не изменят своих свойств.
        /// </summary>
        private bool m_CanWrite;

        #region WorkWithSheduler

        public string GroupName { get { return Name; } }
        public ushort BeginAddress { get { return (ushort)(LinearBeginAddress & 0xFFFF); } }
        /// <summary>
        /// One past the highest cell offset within the segment, or 0 for an empty group; the &amp;
        /// 0xffff drops the segment bits.
        /// </summary>
        public uint EndAddress { get { return ((VariablesList.Count == 0) ? 0 : LinearLastAddress + 1) & 0xffff; } }
        /// <summary>
        /// Lowest member begin address, or 0 for an empty group; the setter ignores writes because
        /// the range always comes from the members.
        /// </summary>
        public override uint LinearBeginAddress
        {
            get
            {
                uint beginAddr = 0;
                if (VariablesList.Count > 0)
                {
                    beginAddr = VariablesList[0].LinearBeginAddress;
                    for (int i = 1; i < VariablesList.Count; i++)
                    {
                        if (VariablesList[i].LinearBeginAddress < beginAddr)
                            beginAddr = VariablesList[i].LinearBeginAddress;
                    }
                }
                return beginAddr;
            }
            set
            {
            }
        }
        public override uint LinearLastAddress
        {
            get
            {
                // Starts at offset 0 of the group's segment, so an empty group reports (Segment <<
                // 16) and otherwise the highest member last address wins.
                uint lastAddr = (Segment << 16) + 0;
                for (int i = 0; i < VariablesList.Count; i++)
                {
                    if (VariablesList[i].LinearLastAddress > lastAddr)
                        lastAddr = VariablesList[i].LinearLastAddress;
                }
                return lastAddr;
            }
        }


        #endregion

        public int VariablesCount { get { return VariablesList.Count; } }

        /// <summary>
        /// True when at least one member can read; an empty group reports false. CanWrite below
        /// follows the same rule.
        /// </summary>
        public bool CanRead
        {
            get
            {
                bool canRead = false;
                if (VariablesCount != 0)
                {
                    for (int i = 0; i < VariablesList.Count; i++)
                    {
                        if (VariablesList[i].CanRead)
                        {
                            canRead = true;
                            break;
                        }
                    }
                }
                return canRead;
            }
        }

        public bool CanWrite
        {
            get
            {
                bool canWrite = false;
                if (VariablesCount != 0)
                {
                    for (int i = 0; i < VariablesList.Count; i++)
                    {
                        if (VariablesList[i].CanWrite)
                        {
                            canWrite = true;
                            break;
                        }
                    }
                }
                return canWrite;
            }
        }

        /// <summary>
        /// Clears the group's own status first, then each member's.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (VariablesCount != 0)
            {
                for (int i = 0; i < VariablesList.Count; i++)
                {
                    VariablesList[i].Reset();
                }
            }
        }
        public override TransactionResult LastTransactionResult
        {
            get
            {
                return base.LastTransactionResult;
            }
            // Setting a result on the group also stamps it on every member; the getter returns
            // only the group's own value. The text property below does the same.
            set
            {
                base.LastTransactionResult = value;
                if (VariablesCount != 0)
                {
                    for (int i = 0; i < VariablesList.Count; i++)
                    {
                        VariablesList[i].LastTransactionResult = value;
                    }
                }
            }
        }
        public override string LastTrResultTxt_IfProtoException
        {
            get
            {
                return base.LastTrResultTxt_IfProtoException;
            }
            set
            {
                base.LastTrResultTxt_IfProtoException = value;
                if (VariablesCount != 0)
                {
                    for (int i = 0; i < VariablesList.Count; i++)
                    {
                        VariablesList[i].LastTrResultTxt_IfProtoException = value;
                    }
                }
            }
        }

        public GroupOfVariables(SegmentCellType cellType, ushort _Segment, int _GroupID)
        {
            CellStoreType = cellType;
            GroupID = _GroupID;
            Segment = _Segment;
        }

        /// <summary>
        /// GroupID comes from the path string's hash code, so groups with equal paths get equal
        /// IDs. Name is the text after the first '\0' in the path, or the whole path when there is
        /// none: "A\0B" gives "B".
        /// </summary>
        public GroupOfVariables(SegmentCellType cellType, ushort _Segment, string _GroupPath)
        {
            CellStoreType = cellType;
            GroupPath = _GroupPath;
            GroupID = _GroupPath.GetHashCode();
            Segment = _Segment;
            int PathSeparatorInd = GroupPath.IndexOf('\0');
            Name = PathSeparatorInd < 0 ? GroupPath : GroupPath.Substring(PathSeparatorInd + 1);
        }
        public GroupOfVariables(SegmentCellType cellType, ushort _Segment, string _GroupPath, int _GroupID)
        {
            CellStoreType = cellType;
            GroupPath = _GroupPath;
            GroupID = _GroupID;
            Segment = _Segment;
            int PathSeparatorInd = GroupPath.IndexOf('\0');
            Name = PathSeparatorInd < 0 ? GroupPath : GroupPath.Substring(PathSeparatorInd + 1);
        }

        /// <summary>
        /// Segment and CellStoreType are overwritten before the end is computed, so the cell size
        /// used is the group's. addressAfter is BeginAddress plus DataSize rounded up to whole
        /// cells: a variable at offset 0x0010 with 4 bytes in 2-byte cells gives 0x0012, returned
        /// as (Segment &lt;&lt; 16) | 0x0012.
        /// </summary>
        public uint AddVariable(ASlaveVariable newVar)
        {
            newVar.Segment = Segment;
            newVar.CellStoreType = CellStoreType;
            uint addressAfter = newVar.BeginAddress + newVar.DataSize / newVar.CellSizeBytes +
                (uint)(newVar.DataSize % newVar.CellSizeBytes == 0 ? 0 : 1);
            newVar.OwnerGroup = this;
            newVar.PasswordVariableForWriteGroup = PasswordVariableForWriteGroup;
            newVar.PasswordVariableForReadGroup = PasswordVariableForReadGroup;
            // Access defaults are only ever applied as true: with the initial defaults each new
            // variable gets CanRead set and keeps its own CanWrite, and after
            // SetReadWriteAccess(false, false) later variables keep both of their own flags.
            if (m_CanRead)
            {
                newVar.CanRead = m_CanRead;
            }
            if (m_CanWrite)
            {
                newVar.CanWrite = m_CanWrite;
            }
            VariablesList.Add(newVar);
            return (uint)((Segment << 16) | addressAfter);
        }
        public void AddVariables(params ASlaveVariable[] newVars)
        {
            // Null entries are skipped; the rest are added in array order.
            foreach (ASlaveVariable newVar in newVars)
            {
                if (newVar != null)
                    AddVariable(newVar);
            }
        }

        /// <summary>
        /// Passes the group's lowest begin address as the buffer's packed address, so buf at
        /// dataOffset must hold the cell at that address. Each variable that can be placed loads
        /// from its offset; the group counts as loaded only when every member did, and the number
        /// of members loaded is returned.
        /// </summary>
        public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
        {
            int result = 0;
            for (int i = 0; i < VariablesList.Count; i++)
            {
                int? offset = VariablesList[i].GetDataOffsetInBuffer(LinearBeginAddress, buf, dataOffset, (uint)dataBlockSize);
                if (offset != null)
                {
                    VariablesList[i].LoadDataFromBuffer(buf, offset.Value, dataBlockSize);
                    result++;
                }
            }
            m_IsLoaded = (result == VariablesList.Count);
            return result;
        }

        /// <summary>
        /// Writes one value per variable into buf, where dataOffset holds the group's first cell.
        /// Succeeds only when _GroupID matches, varsGrpValues has one entry per variable, every
        /// variable accepts its value, and every cell from BeginAddress up to EndAddress is written
        /// at least once.
        /// </summary>
        public virtual bool TryWriteDataToBuffer(int _GroupID, object[] varsGrpValues, byte[] buf, int dataOffset)
        {
            int result = 0;
            if (_GroupID == GroupID && VariablesList.Count == varsGrpValues.Length)
            {
                uint bufAddr = Segment << 16 | BeginAddress;
                uint endAddress = EndAddress;
                // One counter per cell of the range: a group from offset 0x10 to 0x13 gives
                // EndAddress 0x14 and four counters.
                byte[] varTestArr = new byte[(int)endAddress - BeginAddress];
                for (int i = 0; i < VariablesList.Count; i++)
                {
                    // The block size passed excludes everything before dataOffset and the last two
                    // bytes of buf.
                    int? offset = VariablesList[i].GetDataOffsetInBuffer(bufAddr, buf, dataOffset, (uint)(buf.Length - 2 - dataOffset));
                    if (offset != null)
                    {
                        // A null value leaves that variable unwritten, so result falls short of
                        // the count and the method returns false.
                        if (varsGrpValues[i] != null)
                        {
                            if (VariablesList[i].TryLoadValueAndWriteToBuf(varsGrpValues[i], buf, offset.Value))
                            {
                                for (uint j = 0; j < VariablesList[i].GetQuantityOfCells(); j++)
                                {
                                    varTestArr[VariablesList[i].BeginAddress + j - BeginAddress]++;
                                }
                                ++result;
                            }
                        }
                    }
                }
                // Any cell that no variable covered, such as a gap between members, forces failure
                // even when every variable was written.
                for (int i = 0; i < varTestArr.Length; i++)
                {
                    if (varTestArr[i] == 0)
                    {
                        result = 0;
                        break;
                    }
                }
            }

            return result == VariablesList.Count;
        }

        /// <summary>
        /// Applies to the current members and remembers the flags for AddVariable; see the note
        /// there on how false values are treated.
        /// </summary>
        internal void SetReadWriteAccess(bool canRead, bool canWrite)
        {
            for (int i = 0; i < VariablesCount; i++)
            {
                VariablesList[i].SetReadWriteAccess(canRead, canWrite);
            }
            m_CanRead = canRead;
            m_CanWrite = canWrite;
        }

        internal void SetSpecialApplicable(SpecialApplicableOfSlaveVar specApplType, bool isSet)
        {
            for (int i = 0; i < VariablesCount; i++)
            {
                VariablesList[i].SetSpecialApplicable(specApplType, isSet);
            }
        }
        /// <summary>
        /// Writes the low byte of id into bits 8–15 of each member's SpecialApplicable, the field
        /// ASlaveVariable.IdentifierOfSettingsDB reads, keeping all other bits; members listed in
        /// excludedFromSettingsReport are left as they are.
        /// </summary>
        internal void SetIdentifierOfSettingsDB(uint id, List<ASlaveVariable> excludedFromSettingsReport = null)
        {
            for (int i = 0; i < VariablesCount; i++)
            {
                if (excludedFromSettingsReport == null || !excludedFromSettingsReport.Contains(VariablesList[i]))
                {
                    uint ivMask4AnotherBits = (uint)(VariablesList[i].SpecialApplicable) & ~0x0000FF00u;
                    uint newIDMask = (id << 8) & 0x0000FF00;
                    VariablesList[i].SpecialApplicable = (SpecialApplicableOfSlaveVar)(ivMask4AnotherBits | newIDMask);
                }
            }
        }

        /// <summary>
        /// Searches from the end, so when several members share the address only the one added last
        /// is removed; nothing happens when none matches.
        /// </summary>
        internal void RemoveVariable_ByAddress(uint varAddr)
        {
            for (int i = VariablesCount - 1; i >= 0; i--)
            {
                if (VariablesList[i].LinearBeginAddress == varAddr)
                {
                    VariablesList.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
