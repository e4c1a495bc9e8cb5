/*
 * Describes one device variable stored in a run of segment cells: a packed 32-bit linear address
 * (segment in the upper 16 bits, cell offset in the lower 16), a length in bits, access and report
 * flags held in a SlaveVariableInitOptions, and abstract hooks that derived types fill in to
 * convert between raw buffer bytes, objects and formatted strings. GroupOfVariables adds variables
 * and reads a response buffer by asking each one for its byte offset through
 * GetDataOffsetInBuffer, then calling its LoadDataFromBuffer. Access bits and the
 * settings-database identifier all live in one flags value reached through m_InitOptions, so
 * several properties here read and write shared bits of it.
 */
using System;
using System.Windows.Forms;

namespace GALDELIX.DataIO
{
    internal abstract class ASlaveVariable : WorkWithSheduler
    {

        #region Private Members

        public SlaveVariable_AutoUpdateOptions AutoUpdateOptions;

        /// <summary>
        /// Packed segment:offset address of the first cell; the Segment setter replaces only its
        /// upper 16 bits.
        /// </summary>
        private uint m_LinearBeginAddress;
        /// <summary>
        /// Owned per instance: the options constructor stores a copy, so CanRead, CanWrite and flag
        /// changes made here do not reach the options object passed in.
        /// </summary>
        protected SlaveVariableInitOptions m_InitOptions;
        #endregion

        #region Property Members

        /// <summary>
        /// Set by GroupOfVariables.AddVariable when the variable joins a group.
        /// </summary>
        public GroupOfVariables OwnerGroup;
        public string MeasUnitStr;
        public string DefaultValueStr;
        public string MinimumValueStr;
        public string MaximumValueStr;
        public string FormatStr;
        public string DataFormatErrorStr;

        public object Tag_1;
        public object Tag_2;

        #endregion
        /// <summary>
        /// Length of the value in bits; DataSize and GetQuantityOfCells round it up to whole bytes
        /// and to whole cells.
        /// </summary>
        public uint QuantityOfBits;
        public abstract ASlaveVariable GetVariableCopy();
        public abstract object GetValueObj();
        public abstract string GetFormattedValue();

        public abstract bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull);

        public abstract bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset);
        public abstract bool CheckMinMaxDiap(string fValue);

        public abstract string DataTypeStr { get; }

        public abstract int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall);
        public abstract object LoadFromRAW(byte[] buf, int offset, int dataSize);

        /// <summary>
        /// For ExportAsRAW: when buf has no room for size bytes at offset, a new array of that
        /// size takes its place at offset 0 and is handed back as outData_If_BufTooSmall.
        /// </summary>
        protected static void S_RedirectIfBufTooSmall(ref byte[] buf, ref int offset, int size, ref byte[] outData_If_BufTooSmall)
        {
            // When the range fits, buf, offset and outData_If_BufTooSmall are all left as they
            // are.
            if ((buf == null) || ((offset + size) > buf.Length))
            {
                outData_If_BufTooSmall = new byte[size];
                buf = outData_If_BufTooSmall;
                offset = 0;
            }
        }

        #region Segment Properties
        /// <summary>
        /// SegmentCellType packs two sizes into one value: bits 8–15 give the cell size in bytes
        /// and bits 0–7 the cell size in bits, so a value of 0x0210 would give 2 bytes and 16 bits.
        /// </summary>
        public static byte S_GetSegmentCellSize_Bytes(SegmentCellType segType)
        {
            return (byte)(((uint)segType >> 8));
        }
        public static byte S_GetSegmentCellSize_Bits(SegmentCellType segType)
        {
            return (byte)((uint)segType & 0xFF);
        }

        #endregion
        public SlaveVariableInitOptions InitOptions
        {
            get
            {
                return m_InitOptions;
            }
        }
        public SegmentCellType CellStoreType
        {
            get
            {
                return m_InitOptions.CellStoreType;
            }
            set
            {
                m_InitOptions.CellStoreType = value;
            }
        }
        public byte CellSizeBytes
        {
            get
            {
                return S_GetSegmentCellSize_Bytes(CellStoreType);
            }
        }

        /// <summary>
        /// Доступна для чтения
        /// </summary>
        public bool CanRead
        {
            get { return m_InitOptions.CanRead; }
            set
            {
                m_InitOptions.CanRead = value;
            }
        }
        /// <summary>
        /// Доступна для записи
        /// </summary>
        public bool CanWrite
        {
            get { return m_InitOptions.CanWrite; }
            set
            {
                m_InitOptions.CanWrite = value;
            }
        }
        public bool CanRestoreFromBackup
        {
            get { return m_InitOptions.CanRestoreFromBackup; }
        }
        /// <summary>
        /// Writes both flags at once; GroupOfVariables.SetReadWriteAccess calls this for every
        /// member.
        /// </summary>
        internal void SetReadWriteAccess(bool canRead, bool canWrite)
        {
            m_InitOptions.CanRead = canRead;
            m_InitOptions.CanWrite = canWrite;
        }

        public SpecialApplicableOfSlaveVar SpecialApplicable
        {
            get
            {
                return m_InitOptions.SpecialApplicableOfSlaveVar;
            }
            set
            {
                m_InitOptions.SpecialApplicableOfSlaveVar = value;
            }
        }
        /// <summary>
        /// defValueStr defaults to null, so a call without it clears any earlier default.
        /// </summary>
        public void SetMaxMinAndDefault(string maxValueStr, string minValueStr, string defValueStr = null)
        {
            MaximumValueStr = maxValueStr;
            MinimumValueStr = minValueStr;
            DefaultValueStr = defValueStr;
        }

        public uint DataSize
        {
            get
            {
                // Rounds bits up to whole bytes: 12 bits gives 1 + 1 = 2, while 16 bits gives
                // exactly 2.
                return QuantityOfBits / 8 + (uint)(QuantityOfBits % 8 == 0 ? 0 : 1);
            }
        }

        /// <summary>
        /// Number of storage cells the value spans, rounded up: 12 bits in 8-bit cells gives 2, in
        /// 16-bit cells gives 1.
        /// </summary>
        public uint GetQuantityOfCells()
        {
            uint size = S_GetSegmentCellSize_Bits(CellStoreType);
            return QuantityOfBits / size + (uint)(((QuantityOfBits % size) == 0) ? 0 : 1);
        }
        public override uint LinearBeginAddress
        {
            get
            {
                return m_LinearBeginAddress;
            }
            set
            {
                m_LinearBeginAddress = value;
            }
        }
        /// <summary>
        /// Linear address of the last occupied cell: a variable at 0x00030010 spanning 2 cells ends
        /// at 0x00030011.
        /// </summary>
        public override uint LinearLastAddress
        {
            get { return m_LinearBeginAddress + GetQuantityOfCells() - 1; }
        }
        public uint Segment
        {
            get { return LinearBeginAddress >> 16; }
            set
            {
                // Keeps the 16-bit offset and replaces the segment; any segment bits above 16 are
                // shifted out of the 32-bit value.
                m_LinearBeginAddress = ((m_LinearBeginAddress & 0xFFFF) | (value << 16));
            }
        }
        public UInt16 BeginAddress
        {
            get { return (ushort)(LinearBeginAddress & 0xFFFF); }
        }
        public UInt16 LastAddress
        {
            get { return (ushort)(LinearLastAddress & 0xFFFF); }
        }
        /// <summary>
        /// Finds where this variable's bytes start in a buffer whose first cell has packed address
        /// _BufferPackedAddress and whose data starts at dataOffset. Returns null when the variable
        /// is neither readable nor writable, lies in another segment, starts before the buffer, or
        /// would run past dataOffset + dataBlockSize. Example: buffer at 0x00030010, variable at
        /// 0x00030014, 2-byte cells and dataOffset 3 give 3 + 4 * 2 = 11, accepted only if 11 +
        /// DataSize &lt;= 3 + dataBlockSize. buf itself is not read.
        /// </summary>
        public int? GetDataOffsetInBuffer(uint _BufferPackedAddress, byte[] buf, int dataOffset, uint dataBlockSize)
        {
            int? offset = null;
            if (CanRead || CanWrite)
            {
                if ((LinearBeginAddress & 0xffff0000) == (_BufferPackedAddress & 0xffff0000))
                {
                    uint bufSegOffs = _BufferPackedAddress & 0xffff;

                    uint verOffsRelative = (LinearBeginAddress & 0xFFFF);
                    if (verOffsRelative >= bufSegOffs)
                    {
                        offset = (int)(dataOffset + (int)(verOffsRelative - bufSegOffs) * CellSizeBytes);
                    }
                    if (offset != null && offset.Value + DataSize > (dataOffset + dataBlockSize))
                    {
                        offset = null;
                    }
                }
            }
            // Runs whatever the offset turned out to be, so a variable that is not readable is
            // marked not loaded after every lookup, including one made for writing.
            if (!CanRead)
            {
                m_IsLoaded = false;
            }
            return offset;
        }

        /// <param name="_PackedByteAddress">Упакованный адрес: сегмент в старших 16 битах, смещение в младших</param>
        protected ASlaveVariable(SegmentCellType cellType, uint _PackedByteAddress, uint _QuantityOfBits, string _Name, string measUnitStr = null, string _FormatStr = null)
        {
            // The default byte orders are fixed here; access flags start with only CanRead set,
            // from the field initialiser in SlaveVariableInitOptions.
            m_InitOptions = new SlaveVariableInitOptions(cellType, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);

            MeasUnitStr = measUnitStr;
            m_LinearBeginAddress = _PackedByteAddress;
            QuantityOfBits = _QuantityOfBits;
            Name = _Name;
            FormatStr = _FormatStr;
        }
        protected ASlaveVariable(SlaveVariableInitOptions initOptions, uint _PackedByteAddress, uint _QuantityOfBits, string _Name, string measUnitStr, string _FormatStr)
        {
            // GetCopy is a MemberwiseClone, so the variable gets its own flags and cell type while
            // reference fields such as VarToWritePassword stay shared with initOptions.
            m_InitOptions = initOptions.GetCopy();

            MeasUnitStr = measUnitStr;
            m_LinearBeginAddress = _PackedByteAddress;
            QuantityOfBits = _QuantityOfBits;
            Name = _Name;
            FormatStr = _FormatStr;
        }

        /// <summary>
        /// Formats an arbitrary value by writing it into a 256-byte scratch buffer with
        /// TryLoadValueAndWriteToBuf, loading that buffer back through this instance's own
        /// LoadDataFromBuffer and then calling GetFormattedValue(). Returns null when the write
        /// fails or the load reports no data; whatever state LoadDataFromBuffer keeps is left
        /// reflecting valueObj afterwards.
        /// </summary>
        public virtual string GetFormattedValue(object valueObj)
        {
            string result = null;
            byte[] buf = new byte[256];
            if (TryLoadValueAndWriteToBuf(valueObj, buf, 0))
            {
                if (LoadDataFromBuffer(buf, 0, buf.Length) > 0)
                    result = GetFormattedValue();
            }
            return result;
        }

        /// <summary>
        /// Null here, together with a null form from GetSpecialViewAndEditingControl, means no
        /// special editor; overriding types can supply one.
        /// </summary>
        public virtual bool? UseSpecialEditingControlForView
        {
            get
            {
                return null;
            }
        }
        public virtual Form GetSpecialViewAndEditingControl(bool viewOnly)
        {
            return null;
        }

        public override string ToString()
        {
            // WorkWithSheduler does not override ToString, so base.ToString() yields the type
            // name, giving for example "TypeName=12.5", or "TypeName=" when formatting returns
            // null.
            string valueStr = GetFormattedValue();
            return base.ToString() + "=" + (valueStr == null ? String.Empty : valueStr);
        }

        internal void SetSpecialApplicable(SpecialApplicableOfSlaveVar specAppl, bool isSet)
        {
            // Setting ORs the bits in; clearing masks them out and leaves every other bit,
            // including the settings-database identifier in bits 8–15, untouched.
            if (isSet)
                SpecialApplicable |= specAppl;
            else
                SpecialApplicable = (SpecialApplicableOfSlaveVar)((uint)SpecialApplicable & ~(uint)specAppl);
        }

        /// <summary>
        /// Stored in bits 8–15 of SpecialApplicable, the same bits
        /// GroupOfVariables.SetIdentifierOfSettingsDB writes. The setter keeps only the low byte of
        /// value and all other flag bits: 0x1A5 is stored and read back as 0xA5.
        /// </summary>
        internal uint IdentifierOfSettingsDB
        {
            get
            {
                return ((uint)SpecialApplicable & 0x0000FF00) >> 8;
            }
            set
            {
                uint ivMask4AnotherBits = (uint)SpecialApplicable & ~0x0000FF00u;
                SpecialApplicable = (SpecialApplicableOfSlaveVar)(((value & 0xFF) << 8) | ivMask4AnotherBits);
            }
        }
    }
}
