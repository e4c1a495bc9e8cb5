/*
 * Holds the per-variable settings that ASlaveVariable keeps in m_InitOptions: byte orders for 2-,
 * 4- and 8-byte values, the cell type, and one SpecialApplicableOfSlaveVar flags value behind
 * which the access, visibility and report properties are single bits. Each bool property tests or
 * sets its own flag and leaves the other bits, including the settings-database identifier
 * ASlaveVariable stores in bits 8–15, unchanged. GetCopy gives each variable its own copy so flag
 * edits stay with that variable.
 */
namespace GALDELIX.DataIO
{
    internal class SlaveVariableInitOptions
    {
        #region Внутреннее
        public BytesOrder BytesOrder_2Bytes;
        public BytesOrder BytesOrder_4Bytes;
        public BytesOrder BytesOrder_8Bytes;

        public SegmentCellType CellStoreType;
        /// <summary>
        /// A new options object starts readable but not writable, not hidden, and with no report
        /// bits or identifier set.
        /// </summary>
        protected SpecialApplicableOfSlaveVar m_SpecialApplicableOfSlaveVar = SpecialApplicableOfSlaveVar.CanRead;

        public bool m_leastByteLast;
        public bool m_swapBytesPair;

        /// <summary>
        /// GetCopy does not duplicate the referenced variable; copies share it.
        /// </summary>
        public ASlaveVariable VarToWritePassword;
        #endregion Внутреннее

        public SlaveVariableInitOptions(SegmentCellType _CellStoreType, BytesOrder _BytesOrder_2Bytes, BytesOrder _BytesOrder_4Bytes, BytesOrder _BytesOrder_8Bytes)
        {
            CellStoreType = _CellStoreType;
            BytesOrder_2Bytes = _BytesOrder_2Bytes;
            BytesOrder_4Bytes = _BytesOrder_4Bytes;
            BytesOrder_8Bytes = _BytesOrder_8Bytes;

        }

        /// <summary>
        /// MemberwiseClone copies value fields and the flags, while reference fields point to the
        /// same objects as the source.
        /// </summary>
        public SlaveVariableInitOptions GetCopy()
        {
            return MemberwiseClone() as SlaveVariableInitOptions;
        }

        /// <summary>
        /// Установка свойств актуальности переменной для отчётов, архива и так далее.
        /// </summary>
        public SpecialApplicableOfSlaveVar SpecialApplicableOfSlaveVar
        {
            get
            {
                return m_SpecialApplicableOfSlaveVar;
            }
            set
            {
                m_SpecialApplicableOfSlaveVar = value;
            }
        }
        /// <summary>
        /// Для выключения чтения при помощи "сбрасывания" бита в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool CanRead
        {
            // True whenever the CanRead bit is set, whatever else is set alongside it.
            get
            {
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.CanRead) != 0;
            }
            // Clearing ANDs with the complement of the one flag, so clearing CanRead leaves
            // CanWrite and every other bit intact; the bool setters below follow the same pattern.
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.CanRead;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.CanRead)));
            }
        }
        /// <summary>
        /// Для выключения записи при помощи "сбрасывания" бита в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool CanWrite
        {
            get
            {
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.CanWrite) != 0;
            }
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.CanWrite;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.CanWrite)));
            }
        }
        /// <summary>
        /// Можно бэкапить и восстанавливать
        /// </summary>
        public bool CanRestoreFromBackup
        {
            // Requires neither Hidden nor DontRestore and both CanRead and CanWrite: a readable,
            // writable, visible variable qualifies, while a write-only command or a hidden one
            // does not.
            get
            {
                return ((m_SpecialApplicableOfSlaveVar &
                    (SpecialApplicableOfSlaveVar.Hidden | SpecialApplicableOfSlaveVar.DontRestore)) == 0) &&
                (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.CanRead) != 0 &&
                (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.CanWrite) != 0;
            }
        }
        /// <summary>
        /// Команда: переменная доступна только для записи
        /// </summary>
        public bool IsCommand
        {
            // Write bit set and read bit clear; & on two bools evaluates both sides but gives the
            // same result as &&.
            get
            {
                return ((m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.CanWrite) != 0) &
                       ((m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.CanRead) == 0);
            }
        }
        /// <summary>
        /// Для быстрого доступа в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool Hidden
        {
            get
            {
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.Hidden) != 0;
            }
            // Setting Hidden also makes CanRestoreFromBackup false.
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.Hidden;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.Hidden)));
            }
        }
        /// <summary>
        /// Для быстрого доступа в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool UseInReport_Settings
        {
            get
            {
                // Report bits are separate from the access bits; setting one does not change
                // CanRead or CanWrite.
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.UseInReport_Settings) != 0;
            }
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.UseInReport_Settings;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.UseInReport_Settings)));
            }
        }
        /// <summary>
        /// Для быстрого доступа в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool UseInReport_HisData_Sum
        {
            get
            {
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum) != 0;
            }
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum)));
            }
        }
        /// <summary>
        /// Для быстрого доступа в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool UseInReport_HisData_Mean
        {
            get
            {
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean) != 0;
            }
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean)));
            }
        }
        /// <summary>
        /// Для быстрого доступа в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool UseInReport_HisData_LastValue
        {
            get
            {
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.UseInReport_HisData_LastValue) != 0;
            }
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.UseInReport_HisData_LastValue;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.UseInReport_HisData_LastValue)));
            }
        }
        /// <summary>
        /// Для быстрого доступа в SpecialApplicableOfSlaveVar
        /// </summary>
        public bool UseInReport_HisData_Empty
        {
            get
            {
                return (m_SpecialApplicableOfSlaveVar & SpecialApplicableOfSlaveVar.UseInReport_HisData_Empty) != 0;
            }
            set
            {
                if (value)
                    m_SpecialApplicableOfSlaveVar |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Empty;
                else
                    m_SpecialApplicableOfSlaveVar &= unchecked((SpecialApplicableOfSlaveVar)(~(SpecialApplicableOfSlaveVar.UseInReport_HisData_Empty)));
            }
        }
    }
}
