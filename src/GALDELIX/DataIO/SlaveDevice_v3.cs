/*
 * Base class for a slave device that a master-side packet scheduler exchanges frames with. Derived
 * classes build request frames and parse answers, while this class holds the variable map, the
 * four auto-updating groups, the connection settings and the saved-values file format.
 * SetMapOfParamsVersionToUse empties the variable lists and has LoadVersion_2015 refill them, then
 * places variables into the header, data-table, trend and user-form groups according to their
 * AutoUpdateOptions flags, and sorts each group. UpdateTransactionsDataContainersList turns the
 * enabled group members into read tasks. AUVariablesValues_Update copies decoded values into
 * per-group caches, and readers copy those caches out under lock with AUVariablesValues_SyncTo.
 * Parameter backups hold a header, one entry per variable keyed by segment and address with a
 * SHA-1 name hash, and a trailing SHA-512 over everything before it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Linq;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// A derived class must supply Address, the frame-building and answer-parsing members and
    /// LoadVersion_2015, and must assign mp_SupportedFWVersions, because the version lookups index
    /// that array without a null check.
    /// </summary>
    internal abstract class SlaveDevice_v3
    {
        /// <summary>
        /// Names of the four auto-updating groups. SetMapOfParamsVersionToUse compares a group's
        /// name with the header group's name to decide whether that group is sorted by Order.
        /// </summary>
        internal static readonly string S_AuGrp_HCV = "HCV";
        internal static readonly string S_AuGrp_DT = "DT";
        internal static readonly string S_AuGrp_TR = "TR";
        internal static readonly string S_AuGrp_USR = "USR";

        #region ФИЧИ ДЛЯ УПРАВЛЕНИЯ

        /// <summary>
        /// Exchange counters. UpdateDeviceState_ByTrResult increments them, and the _Last counters
        /// are reset after a Done result or a new connection.
        /// </summary>
        protected SlaveIOCounters IOCounters = new SlaveIOCounters();

        /// <summary>
        /// Retry limits that UpdateDeviceState_ByTrResult compares the consecutive-failure counters
        /// against. BaseSpecificSettings persists all five of them.
        /// </summary>
        internal SlaveIORetries IORetries = new SlaveIORetries(1, 1, 1, 1);

        /// <summary>
        /// Instrument descriptors, usually built with LoadSpecialInstrumentInfo_FromFormType. Null
        /// slots are allowed: the lookups skip them or pass them through.
        /// </summary>
        protected SlaveDeviceSpecialInstruments[] m_SpecialInstruments;

        /// <summary>
        /// Preamble timing. The constructor overwrites these defaults, and the BaseSpecificSettings
        /// setter can overwrite them again.
        /// </summary>
        internal int PreambleInterval_MS = 100;
        internal int PreambleActiveTime_MS = 100;

        /// <summary>
        /// Application scope of the running software. SetMapOfParamsVersionToUse replaces it, and
        /// GetAvailableInstruments filters forms by it.
        /// </summary>
        protected SoftwareApplicationEnum m_Applicable = SoftwareApplicationEnum.CommercialUser;

        internal volatile int ID = -1;

        /// <summary>
        /// Parsed from the constructor's string. LoadConnectionInfo accepts any record whose
        /// DeviceGUID equals this value.
        /// </summary>
        public readonly Guid MyGuid;

        internal SlaveIOTimings IOTimings;

        /// <summary>
        /// Null means no preamble byte. BaseSpecificSettings stores it as a presence flag followed
        /// by a 32-bit value that is 0 when the byte is absent.
        /// </summary>
        internal byte? PreambleByte;
        internal bool NeedSuppressEcho;
        
        
        /// <summary>
        /// Stays 0 unless a derived class assigns it. It is exposed through MaxDummyCellsToRead.
        /// </summary>
        protected int m_MaxDummyCellsToRead;

        public abstract ushort Address { get; set; }

        public abstract UInt32 MaxCellsToWrite_OneTransaction(UInt16 segment);
        public abstract UInt32 MaxCellsToRead_OneTransaction(UInt16 segment);

        /// <summary>
        /// Список групп переменных
        /// </summary>
        public List<GroupOfVariables> GroupsOfVariables = new List<GroupOfVariables>();

        /// <summary>
        /// Список не группированных переменных
        /// </summary>
        public List<ASlaveVariable> NonGrpVariables = new List<ASlaveVariable>();

        /// <summary>
        /// Set by LoadConnectionInfo, which assigns it directly, and by SetIOChannelType, which
        /// also adjusts the group update periods.
        /// </summary>
        internal IOChannelType m_iOChannelType;

        protected const string C_Protocol_Auto = "Автоматически";

        protected string[] m_SupportedProtocols;

        /// <summary>
        /// Pairs of a version label and a numeric version id. Callers pass the label to
        /// SetMapOfParamsVersionToUse, and LoadVersion_2015 receives the id.
        /// </summary>
        protected KeyValuePair<string, int>[] mp_SupportedFWVersions;

        /// <summary>
        /// Index into mp_SupportedFWVersions. The version properties treat an out-of-range index as
        /// no selection and return 0 or null.
        /// </summary>
        protected int m_UsedFWverIndex = 0;

        /// <summary>
        /// Replaced by the constructor argument. Together with DeviceShortName it feeds
        /// GetSlaveDeviceID, so changing either name changes the device id stored in connection
        /// records.
        /// </summary>
        public readonly string DeviceName = "SlaveDevice_v3";

        public readonly string DeviceShortName = "Slave_v3";

        /// <summary>
        /// Called by SetMapOfParamsVersionToUse after both variable lists and all groups have been
        /// emptied. The override fills GroupsOfVariables and NonGrpVariables for the given version
        /// id and scope.
        /// </summary>
        protected abstract void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp);

        #endregion ФИЧИ ДЛЯ УПРАВЛЕНИЯ

        #region БАЗОВЫЕ ДЕЙСТВИЯ

        public abstract LinkChannelSettings_SerialPort MySerialPortOptions_Ver2 { get; }
        public abstract int[] MySerialPortSpeeds { get; }

        internal abstract bool MakeADU_ForUpdateObject(long globalTick_MS, byte[] buf, ref int aduSize, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize, object needUpdateObj);
        internal abstract int MakeADU_WriteVariable(ASlaveVariable singleVar, object newValue, byte[] adubuf, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize);
        internal abstract int MakeADU_WriteSubGroup(SubGroupWriteTask varsSubGrp, byte[] adubuf, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize);
        internal abstract int GetLastDataBlockSize_TSAFE(byte[] sndbuf, byte[] rcvbuf, int firstReadedDataSize);
        internal abstract TransactionResult LoadDataFromBuf_TSAFE(object requestDataObj, long globalTick_MS, byte[] loc_SndBuf, int sendedBytes, bool hasAnswer, byte[] loc_RcvBuf, int readedBytes);
        public abstract UInt32 AddressesDiap { get; }

        #endregion БАЗОВЫЕ ДЕЙСТВИЯ

        #region ВСПОМОГАТЕЛЬНЫЕ МЕТОДЫ

        /// <summary>
        /// Returns the position of the lowest set bit, scanning upward from bit 0. For example,
        /// 0x28 (binary 101000) gives 3, and a flag of 0 gives -1.
        /// </summary>
        internal static int GetFlagIndex(ulong flag)
        {
            int index = -1;
            for (int i = 0; i < 64; i++)
            {
                if ((flag & (1ul << i)) != 0)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Попытка загрузить информацию о наличии спец. форм у прибора.
        /// </summary>
        protected static SlaveDeviceSpecialInstruments LoadSpecialInstrumentInfo_FromFormType(Type formType, bool isPerspective, params int[] pMapVerIds)
        {
            SlaveDeviceSpecialInstruments result = null;
            if (formType != null)
            {
                // Only attributes declared directly on the form type are checked (inherit is
                // false). The first ASlaveDeviceInstrumentForm found is combined with the type,
                // the version ids and the perspective flag. A null type, or a type without the
                // attribute, gives null.
                object[] atrs = formType.GetCustomAttributes(typeof(ASlaveDeviceInstrumentForm), false);
                foreach (object atr in atrs)
                {
                    if (atr is ASlaveDeviceInstrumentForm)
                    {
                        result = new SlaveDeviceSpecialInstruments(
                            (ASlaveDeviceInstrumentForm)atr, formType, pMapVerIds, isPerspective);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps the known results to Russian user messages. Any other enum value falls back to its
        /// enum name, so the result is never null.
        /// </summary>
        internal static string GetTransactionResultStr(TransactionResult tr)
        {
            string transResultString = null;
            switch (tr)
            {
                case TransactionResult.Undefined:
                    transResultString = ("Не определён");
                    break;
                case TransactionResult.ChannelNotReady:
                    transResultString = ("Канал не готов");
                    break;
                case TransactionResult.Done:
                    transResultString = ("Операция завершена успешно");
                    break;
                case TransactionResult.BadAnswer:
                    transResultString = ("Ответ повреждён");
                    break;
                case TransactionResult.NoAnswer:
                    transResultString = ("Нет ответа");
                    break;
                case TransactionResult.ProtocolException:
                    transResultString = ("Исключение протокола связи");
                    break;
                case TransactionResult.ProtocolError:
                    transResultString = ("Ошибка протокола");
                    break;
                case TransactionResult.ServerError:
                    transResultString = ("Ошибка в сервере");
                    break;
                case TransactionResult.TaskLifeTimeout:
                    transResultString = ("Время жизни задания закончилось");
                    break;
                case TransactionResult.ArchiveRecordNotPresented:
                    transResultString = ("Архивная запись отсутствует");
                    break;
                case TransactionResult.PasswordIsOutOfDate:
                    transResultString = ("Пароль просрочен");
                    break;
                case TransactionResult.SlaveDeviceIsInBootMode:
                    transResultString = ("Устройство находится в режиме загрузчика");
                    break;
                default:
                    transResultString = tr.ToString();
                    break;

            }
            return transResultString;
        }        

        #endregion ВСПОМОГАТЕЛЬНЫЕ МЕТОДЫ

        #region Свойства характеризующие устройство, его функции и состояние

        /// <summary>
        /// Looks for the marker attribute on the runtime type, including attributes inherited from
        /// base types (inherit is true), and returns the first match or null.
        /// </summary>
        internal I_Am_SlaveDeviceImpl MyTypeAttributes
        {
            get
            {
                I_Am_SlaveDeviceImpl res = null;
                Type tp = this.GetType();
                object[] atrs = tp.GetCustomAttributes(typeof(I_Am_SlaveDeviceImpl), true);
                if (atrs != null && atrs.Length > 0)
                {
                    foreach (object atr in atrs)
                    {
                        if (atr is I_Am_SlaveDeviceImpl)
                        {
                            res = (I_Am_SlaveDeviceImpl)atr;
                            break;
                        }
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Same lookup as MyTypeAttributes, but returns only the FeaturesFlags, or NoFeatures when
        /// the type carries no attribute.
        /// </summary>
        internal FeaturesFlagsEnum MyFeaturesFlags
        {
            get
            {
                FeaturesFlagsEnum featFlag = FeaturesFlagsEnum.NoFeatures;
                Type tp = this.GetType();
                object[] atrs = tp.GetCustomAttributes(typeof(I_Am_SlaveDeviceImpl), true);
                if (atrs != null && atrs.Length > 0)
                {
                    foreach (object atr in atrs)
                    {
                        if (atr is I_Am_SlaveDeviceImpl)
                        {
                            featFlag = ((I_Am_SlaveDeviceImpl)atr).FeaturesFlags;
                            break;
                        }
                    }
                }
                return featFlag;
            }
        }

        /// <summary>
        /// Serializes the timings, retries and preamble settings into one byte block for the
        /// connection record. The setter reads the fields back in exactly this order, so any change
        /// to the order or to the reserved gaps must be made in both accessors together.
        /// </summary>
        internal byte[] BaseSpecificSettings
        {
            get
            {
                // Zero filler written as reserved space: 32 bytes after the timings, 32 after the
                // retries and 16 at the end.
                byte[] reserv = new byte[32];
                MemoryStream ms = new MemoryStream(256);   // должно хватить всегда
                BinaryWriter bw = new BinaryWriter(ms, Encoding.Unicode);

                bw.Write(IOTimings.DelayTime_MS_IfNoAnswer);
                bw.Write(IOTimings.MaxWaitAnswer_MS);
                bw.Write(IOTimings.MaxWaitAnswerWrite_MS);
                bw.Write(IOTimings.MinimumTimeToProcessRequest_MS);
                bw.Write(IOTimings.PacketToPacketInterval_MS);
                bw.Write(reserv, 0, reserv.Length);
                bw.Write(IORetries.MaxRetries_IfAnswerDamage);
                bw.Write(IORetries.MaxRetries_IfDeviceBusy);
                bw.Write(IORetries.MaxRetries_IfDeviceFailure);
                bw.Write(IORetries.MaxRetries_IfNoAnswer);
                bw.Write(IORetries.MaxRetries_IfParityError);
                bw.Write(reserv, 0, reserv.Length);
                // The presence flag goes first, then the byte widened to UInt32 (0 when absent),
                // so the setter can restore null.
                bw.Write(PreambleByte.HasValue);
                bw.Write((UInt32)(PreambleByte.HasValue ? PreambleByte.Value : 0));
                bw.Write(PreambleActiveTime_MS);
                bw.Write(PreambleInterval_MS);
                bw.Write(reserv, 0, 16);

                // Closing the writer flushes it before ToArray runs; MemoryStream.ToArray still
                // works after the stream has been closed.
                bw.Close();
                return ms.ToArray();
            }
            set
            {
                // A null array leaves the current timings, retries and preamble unchanged.
                if (value != null)
                {
                    BinaryReader br = new BinaryReader(new MemoryStream(value), Encoding.Unicode);
                    IOTimings.DelayTime_MS_IfNoAnswer = br.ReadInt32();
                    IOTimings.MaxWaitAnswer_MS = br.ReadInt32();
                    IOTimings.MaxWaitAnswerWrite_MS = br.ReadInt32();
                    IOTimings.MinimumTimeToProcessRequest_MS = br.ReadInt32();
                    IOTimings.PacketToPacketInterval_MS = br.ReadInt32();
                    // Each reserved block is read and discarded so the read position stays aligned
                    // with the getter's layout.
                    br.ReadBytes(32);
                    IORetries.MaxRetries_IfAnswerDamage = br.ReadInt32();
                    IORetries.MaxRetries_IfDeviceBusy = br.ReadInt32();
                    IORetries.MaxRetries_IfDeviceFailure = br.ReadInt32();
                    IORetries.MaxRetries_IfNoAnswer = br.ReadInt32();
                    IORetries.MaxRetries_IfParityError = br.ReadInt32();
                    br.ReadBytes(32);
                    Boolean byteprsnt = br.ReadBoolean();
                    UInt32 preamb = br.ReadUInt32();
                    PreambleActiveTime_MS = br.ReadInt32();
                    PreambleInterval_MS = br.ReadInt32();
                    // The stored 32-bit value is cast to byte, so only its low 8 bits are kept.
                    if (byteprsnt)
                        PreambleByte = (byte)preamb;
                    else
                        PreambleByte = null;
                    br.ReadBytes(16);
                }
            }
        }

        /// <summary>
        /// Device-specific part of the connection record. The base class returns null and ignores
        /// incoming data, so overrides define the format.
        /// </summary>
        internal virtual byte[] DeviceSpecificSettings
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns null when there are no instruments, otherwise a new list. Null slots are copied
        /// into the list as null entries.
        /// </summary>
        internal IList<SlaveDeviceSpecialInstruments> GetAvailableInstruments()
        {
            List<SlaveDeviceSpecialInstruments> availableInstruments = null;
            int mapVer = UsedFWVersionId;
            if (m_SpecialInstruments != null && m_SpecialInstruments.Length > 0)
            {
                availableInstruments = new List<SlaveDeviceSpecialInstruments>();
                for (int i = 0; i < m_SpecialInstruments.Length; i++)
                {
                    if (m_SpecialInstruments[i] == null)
                    {
                        availableInstruments.Add(null);
                        continue;
                    }
                    // Developer scope sees every form. Any other scope needs at least one bit in
                    // common with the form's Applicable mask.
                    if (m_Applicable == SoftwareApplicationEnum.Developer ||
                        (m_Applicable & m_SpecialInstruments[i].FormAttribute.Applicable) != 0)
                    {
                        // A form is offered when the current map version id appears in PMapVerIds,
                        // or when the form is perspective and every listed id is below the current
                        // one. For example, ids {3,5} with a current id of 7 pass only if the form
                        // is perspective, and with a current id of 4 they fail either way.
                        if (Array.IndexOf(m_SpecialInstruments[i].PMapVerIds, mapVer) >= 0 ||
                            m_SpecialInstruments[i].IsPerspective && m_SpecialInstruments[i].PMapVerIds.Max() < mapVer)
                        {
                            availableInstruments.Add(m_SpecialInstruments[i]);
                        }
                    }
                }
            }
            return availableInstruments;
        }

        /// <summary>
        /// Returns the first non-null instrument with exactly this form type, or null. Unlike
        /// GetAvailableInstruments, it applies no scope or version filter.
        /// </summary>
        internal SlaveDeviceSpecialInstruments GetAvailableInstrument(Type formType)
        {
            SlaveDeviceSpecialInstruments res = null;
            int mapVer = UsedFWVersionId;
            if (m_SpecialInstruments != null && m_SpecialInstruments.Length > 0)
            {
                for (int i = 0; i < m_SpecialInstruments.Length; i++)
                {
                    if (m_SpecialInstruments[i] != null)
                    {
                        if (m_SpecialInstruments[i].FormType == formType)
                        {
                            res = m_SpecialInstruments[i];
                            break;
                        }
                    }
                }
            }
            return res;
        }
        
        public Form CreateInstrumentForm_ByName(string name)
        {
            Form frm = null;
            SlaveDeviceSpecialInstruments instr = null;
            if (m_SpecialInstruments != null && m_SpecialInstruments.Length > 0)
            {
                for (int i = 0; i < m_SpecialInstruments.Length; i++)
                {
                    if (m_SpecialInstruments[i] != null && m_SpecialInstruments[i].Available &&
                        m_SpecialInstruments[i].FormAttribute.Name == name)
                    {
                        instr = m_SpecialInstruments[i];
                        break;
                    }
                }
            }
            return frm;
        }
        
        /// <summary>
        /// Предел количества ячеек, читаемых захотя в одной транзакции для сегментов с данными неизвестного формата.
        /// </summary>
        public int MaxDummyCellsToRead { get { return m_MaxDummyCellsToRead; } }

        /// <summary>
        /// The base class reports 0 for the first answer block of a raw command. Devices with their
        /// own framing override this.
        /// </summary>
        internal virtual int GetAnswerFirstBlockSize_ForRawCmd(byte[] bufWithSndData, int dataSize) { return 0; }

        /// <summary>
        /// Numeric id of the selected map version, or 0 when the index is out of range.
        /// mp_SupportedFWVersions must already be assigned.
        /// </summary>
        public int UsedFWVersionId
        {
            get
            {
                int res = 0;
                if (m_UsedFWverIndex >= 0 && m_UsedFWverIndex < mp_SupportedFWVersions.Length)
                {
                    res = mp_SupportedFWVersions[m_UsedFWverIndex].Value;
                }
                return res;
            }
        }

        /// <summary>
        /// Labels are returned in the same order as mp_SupportedFWVersions, so a position in this
        /// array matches m_UsedFWverIndex.
        /// </summary>
        public string[] GetSupportedFWVersions()
        {
            string[] res = new string[mp_SupportedFWVersions.Length];
            for (int i = 0; i < mp_SupportedFWVersions.Length; i++)
            {
                res[i] = mp_SupportedFWVersions[i].Key;
            }
            return res;
        }

        /// <summary>
        /// Label of the selected map version, or null when the index is out of range.
        /// </summary>
        public string UsedMapOfParamsVersion
        {
            get
            {
                string res = null;
                if (m_UsedFWverIndex >= 0 && m_UsedFWverIndex < mp_SupportedFWVersions.Length)
                {
                    res = mp_SupportedFWVersions[m_UsedFWverIndex].Key;
                }
                return res;
            }
        }

        /// <summary>
        /// Rebuilds the variable map for a version label and redistributes the variables into the
        /// auto-updating groups. LoadConnectionInfo calls it after restoring the settings.
        /// </summary>
        public bool SetMapOfParamsVersionToUse(string fwVersionStr, SoftwareApplicationEnum applicable)
        {
            m_Applicable = applicable;
            // Shortcut: when variables are already loaded and the label matches the current one,
            // nothing is rebuilt and the groups keep their state.
            if (GroupsOfVariables.Count > 0 || NonGrpVariables.Count > 0)
            {
                if (UsedMapOfParamsVersion == fwVersionStr)
                    return true;
            }
            
            
            m_Applicable = applicable;
            // A label that is not found falls back to index 0, the first supported version,
            // instead of failing.
            m_UsedFWverIndex = 0;
            for (int i = 0; i < mp_SupportedFWVersions.Length; i++)
            {
                if (mp_SupportedFWVersions[i].Key == fwVersionStr)
                {
                    m_UsedFWverIndex = i;
                    break;
                }
            }
            if (m_UsedFWverIndex < 0)
                m_UsedFWverIndex = 0;

            // Group lists and cached values are emptied before reloading, so no variable from the
            // previous map stays scheduled. Each cache is cleared under the same per-group lock
            // that AUVariablesValues_SyncTo takes.
            AutoUpdatingGroup[] mygroups = AUGroups;
            for (int i = 0; i < mygroups.Length; i++)
            {
                mygroups[i].VariablesList.Clear();
                mygroups[i].UpdateEnabled = false;
                
                lock (m_AUVariables_SharedValues[i])
                {
                    m_AUVariables_SharedValues[i].Clear();
                }
            }
                
            // Both variable lists are emptied here, so LoadVersion_2015 fills them from scratch.
            GroupsOfVariables.Clear();
            NonGrpVariables.Clear();
            
            LoadVersion_2015(mp_SupportedFWVersions[m_UsedFWverIndex].Value, applicable);

            
            // Each variable that has AutoUpdateOptions joins every group whose bit is set in
            // AutoUpdateApplicable, so one variable can be in several groups. Variables without
            // options join no group, which the sort further down relies on when it reads
            // AutoUpdateOptions.Order and ShortName.
            SlaveVariable_AutoUpdateOptions auu;
            for (int i = 0; i < NonGrpVariables.Count; i ++)
            {
                auu = NonGrpVariables[i].AutoUpdateOptions;
                if (auu != null)
                {
                    if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_AccTable) == AutoUpdateAppEnum.AU_AccTable)
                    {
                        auto_DataTableVariables.AddContainer(NonGrpVariables[i], auu.NewFormat);
                    }
                    if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_UserView) == AutoUpdateAppEnum.AU_UserView)
                    {
                        auto_UserFormVariables.AddContainer(NonGrpVariables[i], auu.NewFormat);
                    }
                    if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_Trends) == AutoUpdateAppEnum.AU_Trends)
                    {
                        // Trends accept float variables, and integer variables whose format string
                        // contains no 'X'. Any other variable has AU_Trends removed from its
                        // options, so the flag no longer claims trend membership.
                        if (NonGrpVariables[i] is SlaveVar_Float || (NonGrpVariables[i] is SlaveVar_Integer &&
                            (NonGrpVariables[i].FormatStr == null || !NonGrpVariables[i].FormatStr.Contains('X'))))
                        {
                            auto_TrendsVariables.AddContainer(NonGrpVariables[i], auu.NewFormat);
                        }
                        else // Переменная не может участвовать в группе тренда. Снимаем флаг AU_Trends
                        {
                            auu.AutoUpdateApplicable &= (~AutoUpdateAppEnum.AU_Trends);
                        }
                    }
                    if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_Header) == AutoUpdateAppEnum.AU_Header)
                    {
                        auto_HeaderVariables.AddContainer(NonGrpVariables[i], auu.NewFormat);
                    }
                }
            }
            // Same distribution, applied to the grouped variables.
            for (int i = 0; i < GroupsOfVariables.Count; i++)
            {
                for (int j = 0; j < GroupsOfVariables[i].VariablesCount; j ++)
                {
                    auu = GroupsOfVariables[i].VariablesList[j].AutoUpdateOptions;
                    if (auu != null)
                    {
                        if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_AccTable) == AutoUpdateAppEnum.AU_AccTable)
                        {
                            auto_DataTableVariables.AddContainer(GroupsOfVariables[i].VariablesList[j], auu.NewFormat);
                        }
                        if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_UserView) == AutoUpdateAppEnum.AU_UserView)
                        {
                            auto_UserFormVariables.AddContainer(GroupsOfVariables[i].VariablesList[j], auu.NewFormat);
                        }
                        if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_Trends) == AutoUpdateAppEnum.AU_Trends)
                        {
                            if (GroupsOfVariables[i].VariablesList[j] is SlaveVar_Float || 
                                (GroupsOfVariables[i].VariablesList[j] is SlaveVar_Integer &&
                            (GroupsOfVariables[i].VariablesList[j].FormatStr == null || !GroupsOfVariables[i].VariablesList[j].FormatStr.Contains('X'))))
                            {
                                auto_TrendsVariables.AddContainer(GroupsOfVariables[i].VariablesList[j], auu.NewFormat);
                            }
                            else // Переменная не может участвовать в группе тренда. Снимаем флаг AU_Trends
                            {
                                auu.AutoUpdateApplicable &= (~AutoUpdateAppEnum.AU_Trends);
                            }
                        }
                        if ((auu.AutoUpdateApplicable & AutoUpdateAppEnum.AU_Header) == AutoUpdateAppEnum.AU_Header)
                        {
                            auto_HeaderVariables.AddContainer(GroupsOfVariables[i].VariablesList[j], auu.NewFormat);
                        }
                    }
                }
            }

            //ВАЖНО: Сортировка всех срезов по порядку
            mygroups = AUGroups;
            // Each group is re-sorted. The header group is sorted by AutoUpdateOptions.Order when
            // at least one member has a non-zero Order; every other case is sorted by ShortName
            // with ordinal comparison. Array.Sort is not stable, so members with equal keys may
            // change places.
            for (int i = 0; i < mygroups.Length; i++)
            {
                int ordersCount = 0;
                for (int j = 0; j < mygroups[i].VariablesList.Count; j++)
                {
                    if (mygroups[i].VariablesList[j].AutoUpdateOptions.Order != 0)
                    {
                        ordersCount++;
                    }
                }
                ASlaveVariable[] arrt = mygroups[i].VariablesList.ToArray();
                // For example, header members with Order values 2, 0 and 1 come out as 0, 1, 2, so
                // members left at Order 0 come first.
                if (ordersCount > 0 && mygroups[i].Name == auto_HeaderVariables.Name)
                {
                    int[] iak = new int[arrt.Length];
                    
                    for (int h = 0; h < arrt.Length; h++)
                        iak[h] = arrt[h].AutoUpdateOptions.Order;

                    Array.Sort<int, ASlaveVariable>(iak, arrt);
                }
                else
                {
                    string[] sak = new string[arrt.Length];
                    
                    for (int h = 0; h < arrt.Length; h++)
                        sak[h] = arrt[h].AutoUpdateOptions.ShortName;

                    // Ordinal comparison orders by UTF-16 code units, so uppercase Latin letters
                    // come before lowercase ones.
                    Array.Sort<string, ASlaveVariable>(sak, arrt, StringComparer.Ordinal);
                }
                    
                // The list is refilled in place, so existing references to the group's
                // VariablesList stay valid.
                mygroups[i].VariablesList.Clear();
                mygroups[i].VariablesList.AddRange(arrt);
            }
                

            //По умолчанию НикогдаНеБудемОбновлятьТренды, потом внешний клиент включает.
            auto_DataTableVariables.UpdateEnabled = false;
            // The data-table and trend groups start disabled.
            auto_TrendsVariables.UpdateEnabled = false;
                       
            //Выбранные на отображение переменные именно шапки будем постоянно обновлять
            for (int i = 0; i < auto_HeaderVariables.VariablesList.Count; i++)
            {
                // Header and user-form members get per-variable auto update switched on, but the
                // group-level switches below decide whether a group runs at all.
                auto_HeaderVariables.VariablesList[i].AutoUpdateOptions.AutoUpdateEnabled = true;
            }
            for (int i = 0; i < auto_UserFormVariables.VariablesList.Count; i++)
            {
                auto_UserFormVariables.VariablesList[i].AutoUpdateOptions.AutoUpdateEnabled = true;
            }
            // A hidden device keeps both groups off. Otherwise the user-form group stays off, and
            // the header group runs only if it has members.
            if (IsHidden)
            {
                auto_UserFormVariables.UpdateEnabled = false;
                auto_HeaderVariables.UpdateEnabled = false;
            }
            else
            {
                auto_UserFormVariables.UpdateEnabled = false;
                auto_HeaderVariables.UpdateEnabled = auto_HeaderVariables.VariablesList.Count > 0;
            }
            return m_UsedFWverIndex >= 0;
        }

        /// <summary>
        /// True for the producer-side scopes Developer, Calibrate and FirstTune.
        /// </summary>
        protected bool OnlyForProducer
        {
            get { return m_Applicable == SoftwareApplicationEnum.Developer || m_Applicable == SoftwareApplicationEnum.Calibrate || m_Applicable == SoftwareApplicationEnum.FirstTune; }
        }
        /// <summary>
        /// Возвращает или устанавливает серийный номер подключённого устройства. 
        /// </summary>
        public string MySerialNumber
        {
            // The serial number lives in the loaded connection record. Without a record, the
            // getter returns null and the setter does nothing.
            get { 
                if (m_MyConfigConnectionInfoRef != null)
                    return m_MyConfigConnectionInfoRef.DeviceSerialNumber;
                return null;
            }
            set
            {
                if (m_MyConfigConnectionInfoRef != null)
                    m_MyConfigConnectionInfoRef.DeviceSerialNumber = value;
            }
        }

        /// <summary>
        /// Reads the channel type from the loaded record. It returns Undefined when there is no
        /// record or channel settings, or when reading throws.
        /// </summary>
        public IOChannelType GetChannelType()
        {
            IOChannelType ioChT = IOChannelType.Undefined;
            try
            {
                if (m_MyConfigConnectionInfoRef != null && m_MyConfigConnectionInfoRef.LinkChannelSettings != null)
                    ioChT = m_MyConfigConnectionInfoRef.LinkChannelSettings.ChannelType;
            }
            catch
            {
            }
            return ioChT;
        }

        /// <summary>
        /// The record given to LoadConnectionInfo. GetConnectionInfo updates this same object in
        /// place.
        /// </summary>
        private SlaveDeviceConnectionInfo m_MyConfigConnectionInfoRef;

        /// <summary>
        /// Сохраняет данные подключения к устройству в виде конфиг. записи.
        /// </summary>
        public SlaveDeviceConnectionInfo GetConnectionInfo()
        {
            // Without a loaded record, a new one is created and takes the device image from the
            // type attribute. With a loaded record, the loaded object itself is returned, so the
            // caller and this device share it.
            SlaveDeviceConnectionInfo conInf = null;
            if (m_MyConfigConnectionInfoRef == null)
            {
                conInf = new SlaveDeviceConnectionInfo();
                if (MyTypeAttributes != null)
                {
                    conInf.DeviceImage64 = MyTypeAttributes.DeviceTypePngImage64; 
                }
            }
            else
            {
                conInf = m_MyConfigConnectionInfoRef;
            }
            
            // Name, settings blocks and address are refreshed from the current state on every
            // call.
            conInf.DeviceName = DeviceName;
            conInf.BaseSpecificSettings = BaseSpecificSettings;
            conInf.DeviceSpecificSettings = DeviceSpecificSettings;
            conInf.DeviceAddress = Address;
            // A new record takes the current map version label, while a loaded record keeps the
            // version it was loaded with.
            if (m_MyConfigConnectionInfoRef == null)
            {
                conInf.DeviceFWVersion = UsedMapOfParamsVersion;
            }
            else
            {
                conInf.DeviceFWVersion = m_MyConfigConnectionInfoRef.DeviceFWVersion;
            }

            // The id is recomputed from the two device names; see GetSlaveDeviceID.
            conInf.DeviceID = GetSlaveDeviceID();
            conInf.DeviceGUID = MyGuid;
            return conInf;
        }

        /// <summary>
        /// Загружает данные подключения к устройству из конфиг. записи.
        /// </summary>
        /// <param name="_connInfo">Данные подключения.</param>
        /// <param name="_applicable">Область применения.</param>
        public bool LoadConnectionInfo(SlaveDeviceConnectionInfo _connInfo, SoftwareApplicationEnum _applicable)
        {
            // The record fits when either its name-based id or its GUID matches this device.
            // Otherwise nothing changes and false is returned.
            bool isCompatible = _connInfo.DeviceID == GetSlaveDeviceID() || _connInfo.DeviceGUID == MyGuid;
            if (isCompatible)
            {
                m_MyConfigConnectionInfoRef = _connInfo;
                // LinkChannelSettings is read without a null check, so the record must carry
                // channel settings. The channel type is stored directly rather than through
                // SetIOChannelType, so the group update periods stay as they were.
                m_iOChannelType = _connInfo.LinkChannelSettings.ChannelType;
            
                // Settings are applied before the map is rebuilt, and the protocol is set last.
                // The return value comes from SetMapOfParamsVersionToUse.
                BaseSpecificSettings = _connInfo.BaseSpecificSettings;
                DeviceSpecificSettings = _connInfo.DeviceSpecificSettings;
                // Address is replaced only when the record holds one, and the value is narrowed to
                // ushort.
                if (_connInfo.DeviceAddress.HasValue)
                    Address = (ushort)(_connInfo.DeviceAddress.Value);
                isCompatible = SetMapOfParamsVersionToUse(_connInfo.DeviceFWVersion, _applicable);
                SetProtocol(_connInfo.Protocol);
            }
            return isCompatible;
        }

        /// <summary>
        /// Область применения текущего экземпляра ПО.
        /// </summary>
        public SoftwareApplicationEnum Applicable
        {
            get { return m_Applicable; }
        }

        /// <summary>
        /// By default the entered password is returned unchanged as a string. Devices override this
        /// to encode it.
        /// </summary>
        public virtual object PrepareEnteredPwd(string pwdstr) { return pwdstr; }

        #endregion Свойства характеризующие устройство, его функции и состояние

        #region ДОПОЛНИТЕЛЬНЫЕ МЕТОДЫ ДЛЯ РАБОТЫ

        internal UniversalMasterDevice PacketShedulerRef { get { return m_PacketShedulerRef_Internal; } }

        internal SlaveVar_Integer m_DeviceAddressConfigVarRef = null;

        internal SlaveVar_DateTime m_DeviceDateTime_Read = null;
        internal SlaveVar_DateTime m_DeviceDateTime_Write = null;

        /// <summary>
        /// Written by the exchange code and read through DeviceState. It is volatile so reads on
        /// other threads see the latest write.
        /// </summary>
        protected volatile SlaveDeviceState mv_DeviceState;

        protected long m_LastTransactionEnd_MS;
        protected TransactionResult m_LastTrResult;
        /// <summary>
        /// Scheduler this device is attached to. AddTransactionTask and ClearMyTaskList do nothing
        /// while it is null or its channel is not ready.
        /// </summary>
        internal UniversalMasterDevice m_PacketShedulerRef_Internal;
        internal volatile bool m_DeviceBusy;
        public SlaveDevice_v3 TranslatorDevice;
        /// <summary>
        /// When set, SetMapOfParamsVersionToUse leaves the header and user-form groups disabled.
        /// </summary>
        public bool IsHidden;
        public SlaveDeviceAddedOrRemovedEventDLG AddedOrRemovedReportDlg;
        
        /* Использование метода с прямой ссылкой РИСКОВАННО ! */
        protected bool RemoveVariable(ASlaveVariable varRef)
        {
            // Removes the first entry that is this exact object, searching the groups in order and
            // NonGrpVariables last. Returns true once an entry has been removed.
            bool result = false;
            // The loop runs one step past the last group; index GroupsOfVariables.Count stands for
            // NonGrpVariables. The !result condition stops the search after the first removal.
            for (int gr = 0; !result && gr <= GroupsOfVariables.Count; gr++)
            {
                List<ASlaveVariable> wrkList = (gr == GroupsOfVariables.Count) ? NonGrpVariables : GroupsOfVariables[gr].VariablesList;
                if (wrkList != null)
                    for (int i = 0; i < wrkList.Count; i++)
                    {
                        if (result = ReferenceEquals(wrkList[i], varRef))
                        {
                            wrkList.RemoveAt(i);
                            break;
                        } 
                    }
            }
            return result;
        }
        /// <summary>
        /// Removes every variable whose LinearBeginAddress equals the address, from all groups and
        /// the ungrouped list, and returns how many were removed.
        /// </summary>
        protected int RemoveVariable(UInt32 varAddr)
        {
            int deletedCnt = 0;
            for (int gr = 0; gr <= GroupsOfVariables.Count; gr++)
            {
                List<ASlaveVariable> wrkList = (gr == GroupsOfVariables.Count) ? NonGrpVariables : GroupsOfVariables[gr].VariablesList;
                if (wrkList != null)
                    for (int i = wrkList.Count - 1; i >= 0; i--)
                    {
                        if (wrkList[i].LinearBeginAddress == varAddr)
                        {
                            wrkList.RemoveAt(i);
                            deletedCnt++;
                        }
                    }
            }
            return deletedCnt;
        }

        /// <summary>
        /// Returns the variable at this linear address, or a copy when clone is true. The break
        /// leaves only the inner loop, so when several lists hold the address, the match from the
        /// later list wins, with NonGrpVariables checked last.
        /// </summary>
        public ASlaveVariable GetVariableByAddress(UInt32 varLinAddr, bool clone)
        {
            ASlaveVariable res = null;
            for (int gr = 0; gr <= GroupsOfVariables.Count; gr++)
            {
                List<ASlaveVariable> wrkList = (gr == GroupsOfVariables.Count) ? NonGrpVariables : GroupsOfVariables[gr].VariablesList;
                if (wrkList != null)
                    for (int i = 0; i < wrkList.Count; i++)
                    {
                        if (wrkList[i].LinearBeginAddress == varLinAddr)
                        {
                            res = clone ? wrkList[i].GetVariableCopy() : wrkList[i];
                            break;
                        }
                    }
            }
            return res;
        }

        /// <summary>
        /// Builds an address-sorted map of all variables. On duplicate addresses the indexer
        /// overwrites, so an ungrouped variable replaces a grouped one at the same address.
        /// </summary>
        internal SortedList<UInt32, ASlaveVariable> GetVariablesMap()
        {
            SortedList<UInt32, ASlaveVariable> varMap = new SortedList<UInt32, ASlaveVariable>();
            for (int gr = 0; gr < GroupsOfVariables.Count; gr++)
            {
                for (int i = 0; i < GroupsOfVariables[gr].VariablesCount; i++)
                {
                    varMap[GroupsOfVariables[gr].VariablesList[i].LinearBeginAddress] = GroupsOfVariables[gr].VariablesList[i];
                }
            }
            for (int i = 0; i < NonGrpVariables.Count; i++)
            {
                varMap[NonGrpVariables[i].LinearBeginAddress] = NonGrpVariables[i];
            }
            return varMap;
        }

        /// <summary>
        /// Returns a probing task only when the type's FeaturesFlags include EnableProbingMapVer;
        /// otherwise returns null.
        /// </summary>
        internal virtual HPTask_AutodetectMapOfParamsVariant GetTask_AutodetectMapOfParams(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            HPTask_AutodetectMapOfParamsVariant res = null;
            if ((MyFeaturesFlags & FeaturesFlagsEnum.EnableProbingMapVer) == FeaturesFlagsEnum.EnableProbingMapVer)
            {
                res = new HPTask_AutodetectMapOfParamsVariant(this, trBeginCallback, trDoneCallback, tag, null);
            }
            return res;
        }

        /// <summary>
        /// The base class recognises no identity data and returns null.
        /// </summary>
        internal virtual DeviceIdentityInfo TryParseDeviceIdentityInfo(byte[] data, int dataSize)
        {
            return null;
        }

        /// <summary>
        /// Возвращает флаг, указывающий, занято ли устройство другой операцией обмена.
        /// </summary>
        public bool DeviceBusy { get { return m_DeviceBusy; } }
        /// <summary>
        /// Any state other than Connected marks the device NotConnected. A new connection sets the
        /// state to Undefined and clears the consecutive-failure counters.
        /// </summary>
        internal virtual void UpdateDeviceStateBy_IOChannel(ConnectionStateEnum newState)
        {
            if (newState != ConnectionStateEnum.Connected)
            {
                mv_DeviceState = SlaveDeviceState.NotConnected;
            }
            else
            {
                mv_DeviceState = SlaveDeviceState.Undefined;
                IOCounters.Reset_LastCounters();
            }
        }
        

        /// <summary>
        /// Copies the current values of one group's variables into that group's cache, keyed by
        /// LinearBeginAddress, so variables sharing an address share one container.
        /// </summary>
        private void AUVariablesValues_Update_Unsafe(AutoUpdatingGroup augrp, int auGrpIdx)
        {
            // Creates the caches if the array is missing, one list per group; the constructor
            // already allocates them.
            if (m_AUVariables_SharedValues == null)
            {
                m_AUVariables_SharedValues = new SortedList<UInt32, T_AUValueContainer>[AUGroups.Length];
                for (int i = 0; i < AUGroups.Length; i++)
                {
                    m_AUVariables_SharedValues[i] = new SortedList<UInt32, T_AUValueContainer>();
                }
            }
            lock (m_AUVariables_SharedValues[auGrpIdx])
            {
                T_AUValueContainer valuesContainer;
                bool alreadyExist;
                for (int j = 0; j < augrp.VariablesList.Count; j++)
                {
                    alreadyExist = m_AUVariables_SharedValues[auGrpIdx].TryGetValue(augrp.VariablesList[j].LinearBeginAddress, out valuesContainer);
                    if (!alreadyExist)
                        valuesContainer = new T_AUValueContainer();

                    // The enabled flag and the begin tick are refreshed on every call, even when
                    // the value itself is not.
                    valuesContainer.UpdateEnabled = augrp.VariablesList[j].AutoUpdateOptions.AutoUpdateEnabled;
                    valuesContainer.Last_BeginUpdateMS = augrp.LastBeginUpdateTick_MS;

                    if (augrp.VariablesList[j].IsLoaded && valuesContainer.UpdateEnabled)
                    {
                        // The value is reformatted only when the group's LastUpdatedTick_MS
                        // differs from the tick recorded last time, so repeated calls between
                        // reads reuse the stored string.
                        if (valuesContainer.Last_UpdatedMS != augrp.LastUpdatedTick_MS)
                        {
                            valuesContainer.FormattedValue = augrp.VariablesList[j].GetFormattedValue();

                            // The raw slot is zeroed and then filled according to the variable
                            // type. Enums go through the signed view, the other listed types
                            // through the unsigned one, and any unlisted type stays 0.
                            valuesContainer.Value_RAW.QWord0 = 0;
                            if (augrp.VariablesList[j] is SlaveVar_Float)
                                valuesContainer.Value_RAW.QWord0 = ((SlaveVar_Float)augrp.VariablesList[j]).GetRawAsUInt64;
                            if (augrp.VariablesList[j] is SlaveVar_Integer)
                                valuesContainer.Value_RAW.QWord0 = ((SlaveVar_Integer)augrp.VariablesList[j]).GetAsUInt64_Raw;
                            if (augrp.VariablesList[j] is SlaveVar_Flags)
                                valuesContainer.Value_RAW.QWord0 = ((SlaveVar_Flags)augrp.VariablesList[j]).VariableValue;
                            if (augrp.VariablesList[j] is SlaveVar_Enums)
                                valuesContainer.Value_RAW.SignedQWord0 = ((SlaveVar_Enums)augrp.VariablesList[j]).VariableValue;

                        }
                    }
                    else
                    {
                        // Unloaded or disabled variables publish no value.
                        valuesContainer.FormattedValue = null;
                        valuesContainer.Value_RAW.QWord0 = 0;
                    }
                    valuesContainer.Last_UpdatedMS = augrp.LastUpdatedTick_MS;
                    // A new container enters the cache only after it has been filled, and this
                    // happens inside the group lock.
                    if (!alreadyExist)
                        m_AUVariables_SharedValues[auGrpIdx].Add(augrp.VariablesList[j].LinearBeginAddress, valuesContainer);
                }
            }
        }

        /// <summary>
        /// Takes the lock on the cache array and, inside it, each group's own lock while that group
        /// is copied. Null groups are skipped.
        /// </summary>
        internal void AUVariablesValues_Update()
        {
            lock (m_AUVariables_SharedValues)
            {
                for (int i = 0; i < AUGroups.Length; i++)
                {
                    if (AUGroups[i] != null)
                        AUVariablesValues_Update_Unsafe(AUGroups[i], i);
                }
            }
        }

        /// <summary>
        /// Brings a reader's copy of one group's cache up to date and returns how many entries were
        /// added or changed.
        /// </summary>
        internal int AUVariablesValues_SyncTo(ref SortedList<UInt32, T_AUValueContainer> target, int auGrpIdx)
        {
            int changesCnt = 0;

            lock (m_AUVariables_SharedValues[auGrpIdx])
            {
                // A null target is created, sized to the source.
                if (target == null)
                    target = new SortedList<UInt32, T_AUValueContainer>(m_AUVariables_SharedValues[auGrpIdx].Count);
                // When the source has fewer entries than the target, for example after a map
                // reload, the target is emptied and rebuilt. A source of 3 against a target of 5
                // therefore produces 3 new entries and returns 3.
                if (m_AUVariables_SharedValues[auGrpIdx].Count < target.Count)
                {
                    target.Clear();
                }

                T_AUValueContainer trg;
                for (int i = 0; i < m_AUVariables_SharedValues[auGrpIdx].Count; i++)
                {

                    // Missing keys get a new container built from the cached one. Existing entries
                    // are refreshed through UpdateFrom, and a true result counts as a change.
                    if (!target.TryGetValue(m_AUVariables_SharedValues[auGrpIdx].Keys[i], out trg))
                    {
                        trg = new T_AUValueContainer(m_AUVariables_SharedValues[auGrpIdx].Values[i]);
                        target.Add(m_AUVariables_SharedValues[auGrpIdx].Keys[i], trg);
                        changesCnt ++;
                    }
                    else if (trg.UpdateFrom(m_AUVariables_SharedValues[auGrpIdx].Values[i]))
                    {
                        changesCnt++;
                    }

                }

            }
            return changesCnt;
        }
        
        /// <summary>
        /// Rebuilds the read plan. Under each group's lock, the group's next update tick is set to
        /// now plus its period and its enabled variables are collected; SubGroupReadTask then turns
        /// the combined list into read tasks for the caller's list. For example, a tick of 10000
        /// with a 5000 ms period gives a TickToNextUpdate_MS of 15000.
        /// </summary>
        internal virtual void UpdateTransactionsDataContainersList(long globalTick_MS, List<AutoUpdatingGroup> extObjList, List<SubGroupReadTask> _TransactionsDataContainersList)
        {
            _TransactionsDataContainersList.Clear();
            // The collection list is a field reused on every call, so this method works on
            // instance state rather than on a local list.
            m_AU_SummaryRefOfVarsList.Clear();
            for (int i = 0; i < extObjList.Count; i ++)
            { 
                lock (extObjList[i])
                {
                    extObjList[i].TickToNextUpdate_MS = globalTick_MS + extObjList[i].UpdatePeriod_MS;
                    for (int j = 0; j < extObjList[i].VariablesList.Count; j++)
                    {
                        if (extObjList[i].VariablesList[j].AutoUpdateOptions.AutoUpdateEnabled)
                        {
                            m_AU_SummaryRefOfVarsList.Add(extObjList[i].VariablesList[j]);
                        }
                    }
                }
            }
            IList<SubGroupReadTask> lst = SubGroupReadTask.GetSubgroupsFromListOfVariables(this, m_AU_SummaryRefOfVarsList);
            if (lst != null)
                _TransactionsDataContainersList.AddRange(lst);
        }
        /// <summary>
        /// Scratch list that UpdateTransactionsDataContainersList refills on each call.
        /// </summary>
        private List<ASlaveVariable> m_AU_SummaryRefOfVarsList = new List<ASlaveVariable>();

        /// <summary>
        /// One cache per auto-updating group, in the same index order as m_MyAUGroups. Each list is
        /// also the lock object for its group.
        /// </summary>
        private SortedList<uint, T_AUValueContainer>[] m_AUVariables_SharedValues;

        /// <summary>
        /// Variables listed here are left out by the obsolete SaveVariableValuesMap.
        /// </summary>
        protected List<ASlaveVariable> m_NonSavedVariablesRefs;

        /// <summary>
        /// Switches auto update for the first group member that matches this variable on begin
        /// address, last address and data type string.
        /// </summary>
        private void SetXTableVariableUpdateState(ASlaveVariable equalVarRef, int groupIdx, bool autoUpdateEnabled)
        {
            AutoUpdatingGroup wrkGrp = (m_MyAUGroups != null) ? m_MyAUGroups[groupIdx] : null;
            
            if (wrkGrp != null)
            {
                for (int i = 0; i < wrkGrp.VariablesList.Count; i++)
                {
                    if (wrkGrp.VariablesList[i].LinearBeginAddress == equalVarRef.LinearBeginAddress &&
                        wrkGrp.VariablesList[i].LinearLastAddress == equalVarRef.LinearLastAddress &&
                        wrkGrp.VariablesList[i].DataTypeStr == equalVarRef.DataTypeStr)
                    {
                        wrkGrp.VariablesList[i].AutoUpdateOptions.AutoUpdateEnabled = autoUpdateEnabled;
                        // Enabling needs nothing more. Disabling also marks the cached container
                        // disabled at once, so readers syncing the cache see the change before the
                        // next AUVariablesValues_Update.
                        if (autoUpdateEnabled)
                            break;
                        else
                        {
                            lock (m_AUVariables_SharedValues[groupIdx])
                            {
                                T_AUValueContainer vc;
                                if (m_AUVariables_SharedValues[groupIdx].TryGetValue(wrkGrp.VariablesList[i].LinearBeginAddress, out vc))
                                {
                                    vc.UpdateEnabled = false;
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but matches on the begin address alone.
        /// </summary>
        private void SetXTableVariableUpdateState(UInt32 variableAddress, int groupIdx, bool autoUpdateEnabled)
        {
            AutoUpdatingGroup wrkGrp = (m_MyAUGroups != null) ? m_MyAUGroups[groupIdx] : null;

            if (wrkGrp != null)
            {
                for (int i = 0; i < wrkGrp.VariablesList.Count; i++)
                {
                    if (wrkGrp.VariablesList[i].LinearBeginAddress == variableAddress)
                    {
                        wrkGrp.VariablesList[i].AutoUpdateOptions.AutoUpdateEnabled = autoUpdateEnabled;
                        if (autoUpdateEnabled)
                            break;
                        else
                        {
                            lock (m_AUVariables_SharedValues[groupIdx])
                            {
                                T_AUValueContainer vc;
                                if (m_AUVariables_SharedValues[groupIdx].TryGetValue(wrkGrp.VariablesList[i].LinearBeginAddress, out vc))
                                {
                                    vc.UpdateEnabled = false;
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        
        /// <summary>
        /// The four groups in fixed order: header, data table, trends, user form. The indexes 1 and
        /// 2 used by the Set…UpdateState methods depend on this order.
        /// </summary>
        private AutoUpdatingGroup[] m_MyAUGroups;
        internal AutoUpdatingGroup[] AUGroups {get {return m_MyAUGroups;}}

        /// <summary>
        /// Список переменных шапки, обновляемых автоматически.
        /// </summary>
        internal AutoUpdatingGroup auto_HeaderVariables = new AutoUpdatingGroup(S_AuGrp_HCV, false, false, false);
        /// <summary>
        /// Список переменных для периодически обновляемой таблицы данных.
        /// </summary>
        internal AutoUpdatingGroup auto_DataTableVariables = new AutoUpdatingGroup(S_AuGrp_DT, false, true, false);
        /// <summary>
        /// Список переменных для периодически обновляемых трендов.
        /// </summary>
        internal AutoUpdatingGroup auto_TrendsVariables = new AutoUpdatingGroup(S_AuGrp_TR, false, false, true);
        internal AutoUpdatingGroup auto_UserFormVariables = new AutoUpdatingGroup(S_AuGrp_USR, false, false, false);
        /// <summary>
        /// Общее состояние устройства.
        /// </summary>
        public SlaveDeviceState DeviceState { get { return mv_DeviceState; } }

        
        /// <summary>
        /// new Guid(string) throws when the GUID text is malformed, so a device with a bad
        /// identifier cannot be constructed.
        /// </summary>
        protected SlaveDevice_v3(string deviceGuid, string _DeviceName, string _DeviceShortName, int _MaxWaitAnswer_MS, int _PacketToPacketInterval_MS, int _MinimumTimeToProcessRequest_MS, byte? _PreambleByte, int _PreambleInterval_MS, int _PreambleActiveTime_MS)
        {
            MyGuid = new Guid(deviceGuid);
            DeviceName = _DeviceName;
            DeviceShortName = _DeviceShortName;
            IOTimings = new SlaveIOTimings(_MaxWaitAnswer_MS, _PacketToPacketInterval_MS, _MinimumTimeToProcessRequest_MS);
            PreambleByte = _PreambleByte;
            PreambleInterval_MS = _PreambleInterval_MS;
            PreambleActiveTime_MS = _PreambleActiveTime_MS;

            // The group array and the cache array are built together, so index i in one matches
            // index i in the other.
            m_MyAUGroups = new AutoUpdatingGroup[]{auto_HeaderVariables, auto_DataTableVariables, auto_TrendsVariables, auto_UserFormVariables};
            m_AUVariables_SharedValues = new SortedList<uint, T_AUValueContainer>[m_MyAUGroups.Length];
            for (int i = 0; i < m_MyAUGroups.Length; i++)
            {
                m_AUVariables_SharedValues[i] = new SortedList<UInt32, T_AUValueContainer>();
            }
            

        }

        /// <summary>
        /// Index 2 is the trends group.
        /// </summary>
        internal void SetTrendVariableUpdateState(ASlaveVariable equalVarRef, bool autoUpdateEnabled)
        {
            SetXTableVariableUpdateState(equalVarRef, 2, autoUpdateEnabled);
        }

        /// <summary>
        /// Index 1 is the data-table group.
        /// </summary>
        internal void SetDataTableVariableUpdateState(ASlaveVariable equalVarRef, bool autoUpdateEnabled)
        {
            SetXTableVariableUpdateState(equalVarRef, 1, autoUpdateEnabled);
        }

        internal void SetDataTableVariableUpdateState(UInt32 variableAddress, bool autoUpdateEnabled)
        {
            SetXTableVariableUpdateState(variableAddress, 1, autoUpdateEnabled);
        }

        /// <summary>
        /// Updates the device state after an exchange. When the channel is not ready, the state
        /// becomes NotConnected and nothing is counted.
        /// </summary>
        internal void UpdateDeviceState_ByTrResult(TransactionResult lastTrResult, bool ioChannelReady)
        {
            if (ioChannelReady)
            {
                // Every call with a ready channel counts one transaction. The new state is derived
                // from m_LastTrResult, and results not listed in the switch keep the previous
                // state.
                IOCounters.AllTransactionCnt++;
                SlaveDeviceState stateAfterUpdate = mv_DeviceState;

                switch (m_LastTrResult)
                { 
                    case TransactionResult.Done:
                        stateAfterUpdate = SlaveDeviceState.Ready_AllOK;
                        IOCounters.Reset_LastCounters();
                        break;
                    case TransactionResult.ChannelNotReady:
                        stateAfterUpdate = SlaveDeviceState.NotConnected;
                        break;
                    case TransactionResult.NoAnswer:
                        IOCounters.NoAnswerCnt_All ++;
                        IOCounters.NoAnswerCnt_Last ++;
                        // NoAnswer becomes Ready_NoAnswer only after more consecutive misses than
                        // MaxRetries_IfNoAnswer. With a limit of 1, the first miss gives Undefined
                        // and the second gives Ready_NoAnswer; a Done result resets the count.
                        stateAfterUpdate = IOCounters.NoAnswerCnt_Last > IORetries.MaxRetries_IfNoAnswer ? SlaveDeviceState.Ready_NoAnswer : SlaveDeviceState.Undefined;
                        break;
                    case TransactionResult.BadAnswer:
                        IOCounters.BadAnswerCnt_All ++;
                        IOCounters.BadAnswerCnt_Last++;
                        // Damaged answers follow the same rule against MaxRetries_IfAnswerDamage.
                        stateAfterUpdate = IOCounters.BadAnswerCnt_Last > IORetries.MaxRetries_IfAnswerDamage ? SlaveDeviceState.Ready_DamageErr : SlaveDeviceState.Undefined;
                        break;
                    case TransactionResult.ProtocolError:
                        IOCounters.AnswerWithProtoErrorCnt_All ++;
                        // Protocol errors use the total count, so the first one leaves the state
                        // unchanged and later ones switch it to ReadyWithProtoExcep.
                        if (IOCounters.AnswerWithProtoErrorCnt_All > 1)
                        {
                            stateAfterUpdate = SlaveDeviceState.ReadyWithProtoExcep;
                        }
                        break;
                    case TransactionResult.ProtocolException:
                        IOCounters.AnswerWithProtoExceptionCnt_All ++;
                        IOCounters.AnswerWithProtoExceptionCnt_Last ++;
                        stateAfterUpdate = IOCounters.AnswerWithProtoExceptionCnt_Last > 0 ? SlaveDeviceState.ReadyWithProtoExcep : SlaveDeviceState.Ready_AllOK;
                        break;
                    case TransactionResult.ServerError:
                        stateAfterUpdate = SlaveDeviceState.NotConnected;
                        break;
                }
                mv_DeviceState = stateAfterUpdate;
            }
            else
            {
                mv_DeviceState = SlaveDeviceState.NotConnected;
            }
        }

        /// <summary>
        /// The base class does nothing with completed high-priority tasks.
        /// </summary>
        internal virtual void LoadCompletedHighPriorityTask_TSAFE(HighPriorityTask task)
        {

        }

        #endregion ДОПОЛНИТЕЛЬНЫЕ МЕТОДЫ ДЛЯ РАБОТЫ

        #region КОНТЕЙНЕР С АКТИВНЫМИ, ПРОХОДЯЩИМИ ИЛИ ОЖИДАЮЩИМИ СВОЕЙ ОЧЕРЕДИ ТРАНЗАКЦИЯМИ

        /// <summary>
        /// Returns 0 when there is no scheduler or its channel is not ready; otherwise returns
        /// whatever the scheduler returns for the queued task.
        /// </summary>
        public ulong AddTransactionTask(HighPriorityTask task)
        {
            if (PacketShedulerRef != null && PacketShedulerRef.M_ChannelReady)
                return PacketShedulerRef.AddHighPriorityTask_NonCopy(task);
            return 0;
        }

        public void ClearMyTaskList()
        {
            if (PacketShedulerRef != null && PacketShedulerRef.M_ChannelReady)
                PacketShedulerRef.ClearShedulerTaskList(this);
        }
        
        #endregion КОНТЕЙНЕР С АКТИВНЫМИ, ПРОХОДЯЩИМИ ИЛИ ОЖИДАЮЩИМИ СВОЕЙ ОЧЕРЕДИ ТРАНЗАКЦИЯМИ
        
        #region СОХРАНЕНИЕ/ВОССТАНОВЛЕНИЕ ЗНАЧЕНИЙ ПАРАМЕТРОВ

        /// <summary>
        /// The base class reads no device info and returns null.
        /// </summary>
        public virtual object GetDeviceInfoFromConnectedDevice(bool onlyCheckSupport) { return null; }

        [Obsolete]
        public string SaveVariableValuesMap(string fileName, string _FWver, string serialNumber, bool onlyCurParamsMapVer, byte[] userData, out string message)
        {
            // Writes a backup in the same layout as SaveVariableValuesMap_v3 but picks the
            // variables itself: every readable, writable, loaded variable not listed in
            // m_NonSavedVariablesRefs. Returns null on success, with the count in message, or the
            // exception message on failure.
            message = null;
            string outStrMess = null;
            
            FileStream fs = null;
            MemoryStream ms = null;
            SHA512 shaCalcer = null;
            SHA1 nameshaCalcer = null;

            try
            {
                // The converter splits numbers into bytes, written from Byte0 upward. The loader
                // reads the timestamp back with LE8_12345678.
                Convert8BytesBlock cnv = default(Convert8BytesBlock);

                ms = new MemoryStream();

                // Header order: the 16-byte format marker, 8 bytes of creation ticks, then
                // length-prefixed UTF-16 strings.
                ms.Write(FileFormatUID, 0, FileFormatUID.Length);
                cnv.SignedQWord0 = DateTime.Now.Ticks;
                ms.WriteByte(cnv.Byte0);
                ms.WriteByte(cnv.Byte1);
                ms.WriteByte(cnv.Byte2);
                ms.WriteByte(cnv.Byte3);
                ms.WriteByte(cnv.Byte4);
                ms.WriteByte(cnv.Byte5);
                ms.WriteByte(cnv.Byte6);
                ms.WriteByte(cnv.Byte7);

                byte[] buf_name = Encoding.Unicode.GetBytes(DeviceName);
                // The one-byte prefix keeps only the low 8 bits of the UTF-16 byte count. "ABC"
                // gives 6, while a 200-character name (400 bytes) gives 144 and still writes all
                // 400 bytes.
                ms.WriteByte((byte)buf_name.Length);
                ms.Write(buf_name, 0, buf_name.Length);
            
                // A null or empty version writes a single 0 length byte.
                if (String.IsNullOrEmpty(_FWver))
                {
                    ms.WriteByte(0);
                }
                else
                {
                    byte[] buf_fwver = Encoding.Unicode.GetBytes(_FWver);
                    ms.WriteByte((byte)buf_fwver.Length);
                    ms.Write(buf_fwver, 0, buf_fwver.Length);
                }

                if (String.IsNullOrEmpty(serialNumber))
                {
                    ms.WriteByte(0);
                }
                else 
                {
                    byte[] buf_sernum = Encoding.Unicode.GetBytes(serialNumber);
                    ms.WriteByte((byte)buf_sernum.Length);
                    ms.Write(buf_sernum, 0, buf_sernum.Length);
                }
                
                // The map version label is written only when onlyCurParamsMapVer is set and a
                // version is selected; otherwise a 0 length byte is written.
                if (onlyCurParamsMapVer && !String.IsNullOrEmpty(UsedMapOfParamsVersion))
                {
                    byte[] buf_verstr = Encoding.Unicode.GetBytes(UsedMapOfParamsVersion);
                    ms.WriteByte((byte)buf_verstr.Length);
                    ms.Write(buf_verstr, 0, buf_verstr.Length);
                }
                else
                {
                    ms.WriteByte(0);
                }

                // The scope goes in as 4 bytes, followed by a 2-byte user-data length and the
                // data, or two zero bytes.
                cnv.DWord0 = (uint)m_Applicable;
                ms.WriteByte(cnv.Byte0);
                ms.WriteByte(cnv.Byte1);
                ms.WriteByte(cnv.Byte2);
                ms.WriteByte(cnv.Byte3);

                if (userData != null && userData.Length > 0)
                {
                    cnv.Word0 = (ushort)userData.Length;
                    ms.WriteByte(cnv.Byte0);
                    ms.WriteByte(cnv.Byte1);
                    ms.Write(userData, 0, userData.Length);
                }
                else 
                {
                    ms.WriteByte(0);
                    ms.WriteByte(0);
                }

                // Lists are collected only when GroupsOfVariables is not null, and the ungrouped
                // list is added inside that same check.
                List<IList<ASlaveVariable>> lv = new List<IList<ASlaveVariable>>((GroupsOfVariables == null ? 0 : GroupsOfVariables.Count) + (NonGrpVariables == null ? 0 : 1));
                if (GroupsOfVariables != null)
                {
                    for (int grp = 0; grp < GroupsOfVariables.Count; grp++)
                    {
                        if (GroupsOfVariables[grp] != null && GroupsOfVariables[grp].VariablesCount > 0)
                            lv.Add(GroupsOfVariables[grp].VariablesList);
                    }
                    if (NonGrpVariables != null && NonGrpVariables.Count > 0)
                        lv.Add(NonGrpVariables);
                }
                int actualVarValuesCnt = 0;
                nameshaCalcer = SHA1.Create();
                byte[] tmpBuf = new byte[128];

                for (int i1 = 0; i1 < lv.Count; i1++)
                {
                    for (int i2 = 0; i2 < lv[i1].Count; i2++)
                    { 
                        if(lv[i1][i2].CanRead && lv[i1][i2].CanWrite && lv[i1][i2].IsLoaded &&
                            !(m_NonSavedVariablesRefs != null && m_NonSavedVariablesRefs.Contains(lv[i1][i2])))
                        {
                            // Entry layout: 2-byte segment, 2-byte begin address, 20-byte SHA-1 of
                            // the UTF-16 name, 2-byte value length, the value, then one 0 byte.
                            // The segment is cast to ushort, so only its low 16 bits are kept.
                            cnv.Word0 = (ushort)lv[i1][i2].Segment;
                            cnv.Word1 = lv[i1][i2].BeginAddress;
                            ms.WriteByte(cnv.Byte0);
                            ms.WriteByte(cnv.Byte1);
                            ms.WriteByte(cnv.Byte2);
                            ms.WriteByte(cnv.Byte3);
                        
                            byte[] nameBuf = Encoding.Unicode.GetBytes(lv[i1][i2].Name);
                            byte[] nameHash = nameshaCalcer.ComputeHash(nameBuf);
                            ms.Write(nameHash, 0, nameHash.Length);

                            byte[] fromVarBuf;
                            // ExportAsRAW either fills tmpBuf and returns the length, or hands
                            // back its own buffer, whose length then takes precedence.
                            int valueLenght = lv[i1][i2].ExportAsRAW(tmpBuf, 0, out fromVarBuf);
                            if (fromVarBuf != null)
                                valueLenght = fromVarBuf.Length;

                            ms.WriteByte((byte)(valueLenght & 0xFF));
                            ms.WriteByte((byte)((valueLenght >> 8) & 0xFF));
                            if (valueLenght > 0)
                            {
                                ms.Write(fromVarBuf == null ? tmpBuf : fromVarBuf, 0, valueLenght);
                                // Only entries with a non-empty value are counted for the message,
                                // but every selected variable still writes an entry.
                                actualVarValuesCnt++;
                            }
                            ms.WriteByte(0); // ОФСЕТ
                        }
                    }
                }
            
                // The SHA-512 of everything written so far is appended as the last 64 bytes. The
                // loader checks it before reading anything else.
                long tail = ms.Position;
                ms.Seek(0, SeekOrigin.Begin);
                shaCalcer = SHA512.Create();
                byte[] fileHash = shaCalcer.ComputeHash(ms);
                ms.Seek(tail, SeekOrigin.Begin);
                ms.Write(fileHash, 0, fileHash.Length);

                // Rewound so that CopyTo writes the whole stream, hash included.
                ms.Seek(0, SeekOrigin.Begin);

            
                fs = File.Create(fileName);
                ms.CopyTo(fs);
            
                message = String.Format("Данные сохранены. Значений: {0}", actualVarValuesCnt);
            }
            catch (Exception ex)
            {
                // Any failure, including a failure to create the file, ends up in the returned
                // string instead of propagating.
                outStrMess = ex.Message;
            }
            finally
            { 
                if(fs != null)
                    fs.Close();
                if(ms != null)
                    ms.Close();
                if (shaCalcer != null)
                    shaCalcer.Dispose();
                if (nameshaCalcer != null)
                    nameshaCalcer.Dispose();
            }
            
            return outStrMess;
        }

        
        
        /// <summary>
        /// Writes a backup: header, one entry per chosen variable, then a trailing SHA-512. With
        /// srcVarsList null, it takes every loaded variable with CanRestoreFromBackup from the
        /// groups and from the ungrouped list; otherwise it takes only the matching variables from
        /// srcVarsList.
        /// </summary>
        public string SaveVariableValuesMap_v3(List<ASlaveVariable> srcVarsList, string fileName, string _FWver, string serialNumber, byte[] userData, out string message)
        {
            message = null;
            string outStrMess = null;

            FileStream fs = null;
            MemoryStream ms = null;
            SHA512 shaCalcer = null;
            SHA1 nameshaCalcer = null;

            try
            {
                Convert8BytesBlock cnv = default(Convert8BytesBlock);

                ms = new MemoryStream();

                ms.Write(FileFormatUID, 0, FileFormatUID.Length);
                cnv.SignedQWord0 = DateTime.Now.Ticks;
                ms.WriteByte(cnv.Byte0);
                ms.WriteByte(cnv.Byte1);
                ms.WriteByte(cnv.Byte2);
                ms.WriteByte(cnv.Byte3);
                ms.WriteByte(cnv.Byte4);
                ms.WriteByte(cnv.Byte5);
                ms.WriteByte(cnv.Byte6);
                ms.WriteByte(cnv.Byte7);

                byte[] buf_name = Encoding.Unicode.GetBytes(DeviceName);
                ms.WriteByte((byte)buf_name.Length);
                ms.Write(buf_name, 0, buf_name.Length);

                
                if (String.IsNullOrEmpty(_FWver))
                {
                    ms.WriteByte(0);
                }
                else
                {
                    byte[] buf_fwver = Encoding.Unicode.GetBytes(_FWver);
                    ms.WriteByte((byte)buf_fwver.Length);
                    ms.Write(buf_fwver, 0, buf_fwver.Length);
                }

                if (String.IsNullOrEmpty(serialNumber))
                {
                    ms.WriteByte(0);
                }
                else
                {
                    byte[] buf_sernum = Encoding.Unicode.GetBytes(serialNumber);
                    ms.WriteByte((byte)buf_sernum.Length);
                    ms.Write(buf_sernum, 0, buf_sernum.Length);
                }

                // Unlike the obsolete writer, this one always stores the current map version label
                // when a version is selected.
                if (!String.IsNullOrEmpty(UsedMapOfParamsVersion))
                {
                    byte[] buf_verstr = Encoding.Unicode.GetBytes(UsedMapOfParamsVersion);
                    ms.WriteByte((byte)buf_verstr.Length);
                    ms.Write(buf_verstr, 0, buf_verstr.Length);
                }
                else
                {
                    ms.WriteByte(0);
                }

                cnv.DWord0 = (uint)m_Applicable;
                ms.WriteByte(cnv.Byte0);
                ms.WriteByte(cnv.Byte1);
                ms.WriteByte(cnv.Byte2);
                ms.WriteByte(cnv.Byte3);

                if (userData != null && userData.Length > 0)
                {
                    cnv.Word0 = (ushort)userData.Length;
                    ms.WriteByte(cnv.Byte0);
                    ms.WriteByte(cnv.Byte1);
                    ms.Write(userData, 0, userData.Length);
                }
                else
                {
                    ms.WriteByte(0);
                    ms.WriteByte(0);
                }

                List<ASlaveVariable> lv = new List<ASlaveVariable>(100);
                if (srcVarsList == null)
                {
                    if (GroupsOfVariables != null)
                    {
                        for (int grp = 0; grp < GroupsOfVariables.Count; grp++)
                        {
                            if (GroupsOfVariables[grp] != null && GroupsOfVariables[grp].VariablesCount > 0)
                            {
                                for (int i = 0; i < GroupsOfVariables[grp].VariablesCount; i++)
                                {
                                    if (GroupsOfVariables[grp].VariablesList[i].IsLoaded && GroupsOfVariables[grp].VariablesList[i].CanRestoreFromBackup)
                                    {
                                        lv.Add(GroupsOfVariables[grp].VariablesList[i]);
                                    }
                                }
                            }
                        }
                    }
                    // Reassigning srcVarsList lets the filter below handle the ungrouped variables
                    // as well.
                    srcVarsList = NonGrpVariables;                
                }
                if (srcVarsList != null)
                {
                    for (int i = 0; i < srcVarsList.Count; i++)
                    {
                        if (srcVarsList[i].IsLoaded && srcVarsList[i].CanRestoreFromBackup)
                        {
                            lv.Add(srcVarsList[i]);
                        }
                    }
                }
                int actualVarValuesCnt = 0;
                nameshaCalcer = SHA1.Create();
                byte[] tmpBuf = new byte[128];

                for (int i = 0; i < lv.Count; i++)
                {
                    cnv.Word0 = (ushort)lv[i].Segment;
                    cnv.Word1 = lv[i].BeginAddress;
                    ms.WriteByte(cnv.Byte0);
                    ms.WriteByte(cnv.Byte1);
                    ms.WriteByte(cnv.Byte2);
                    ms.WriteByte(cnv.Byte3);

                    byte[] nameBuf = Encoding.Unicode.GetBytes(lv[i].Name);
                    byte[] nameHash = nameshaCalcer.ComputeHash(nameBuf);
                    ms.Write(nameHash, 0, nameHash.Length);

                    byte[] fromVarBuf;
                    int valueLenght = lv[i].ExportAsRAW(tmpBuf, 0, out fromVarBuf);
                    if (fromVarBuf != null)
                        valueLenght = fromVarBuf.Length;

                    ms.WriteByte((byte)(valueLenght & 0xFF));
                    ms.WriteByte((byte)((valueLenght >> 8) & 0xFF));
                    if (valueLenght > 0)
                    {
                        ms.Write(fromVarBuf == null ? tmpBuf : fromVarBuf, 0, valueLenght);
                    }
                    // Every written entry is counted, including entries with an empty value.
                    actualVarValuesCnt++;
                    ms.WriteByte(0); // ОФСЕТ

                }

                long tail = ms.Position;
                ms.Seek(0, SeekOrigin.Begin);
                shaCalcer = SHA512.Create();
                byte[] fileHash = shaCalcer.ComputeHash(ms);
                ms.Seek(tail, SeekOrigin.Begin);
                ms.Write(fileHash, 0, fileHash.Length);

                ms.Seek(0, SeekOrigin.Begin);


                fs = File.Create(fileName);
                ms.CopyTo(fs);

                message = String.Format("Данные сохранены. Значений: {0}", actualVarValuesCnt);
            }
            catch (Exception ex)
            {
                outStrMess = ex.Message;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
                if (ms != null)
                    ms.Close();
                if (shaCalcer != null)
                    shaCalcer.Dispose();
                if (nameshaCalcer != null)
                    nameshaCalcer.Dispose();
            }

            return outStrMess;
        }

        /// <summary>
        /// Parses a backup written by SaveVariableValuesMap_v3 into a container. Returns null with
        /// errorStr set when the hash or the format marker does not match, or when parsing throws.
        /// </summary>
        public SavedValuesFileContainer_v3 LoadVariableValuesMap_v3(byte[] fileContent, out byte[] userData, out string errorStr)
        {
            userData = null;
            errorStr = null;

            SHA512 shaCalcer = null;
            SHA1 nameshaCalcer = null;

            SavedValuesFileContainer_v3 svfc = null;
            try
            {
                bool cond = false;
                bool cond_uid = false;
                shaCalcer = SHA512.Create();
                nameshaCalcer = SHA1.Create();

                // The last HashSize/8 bytes (64 for SHA-512) hold the file hash. A file shorter
                // than that gives a negative start; ComputeHash then throws, and the catch puts
                // the message in errorStr.
                int hashStart = fileContent.Length - (shaCalcer.HashSize >> 3);

                if (fileContent.Length - hashStart > FileFormatUID.Length)
                {
                    cond = true;
                    byte[] fileHash = shaCalcer.ComputeHash(fileContent, 0, hashStart);
                    for (int i = 0; cond && i < fileHash.Length && i + hashStart < fileContent.Length; i++)
                    {
                        cond = (fileHash[i] == fileContent[i + hashStart]);
                    }
                    // The format marker is compared only after the hash has matched.
                    if (cond)
                    {
                        cond_uid = true;
                        for (int i = 0; cond_uid && i < FileFormatUID.Length && i < fileContent.Length; i++)
                        {
                            cond_uid = FileFormatUID[i] == fileContent[i];
                        }
                    }
                }
                // Header fields are read in the same order the writer emits them.
                if (cond_uid)
                {
                    svfc = new SavedValuesFileContainer_v3();

                    int i0 = FileFormatUID.Length;
                    Convert8BytesBlock s = default(Convert8BytesBlock);
                    s.LoadBytes_8(fileContent, i0, BytesOrder.LE8_12345678);
                    svfc.CreatedDateTime = new DateTime(s.SignedQWord0);
                    i0 += 8;
                    // The device name's offset is always advanced by its length byte, whereas the
                    // later strings advance the offset only when they were read. Each string is
                    // read only if it ends before the last byte of the file.
                    int clen = fileContent[i0++];
                    if (clen > 0 && (i0 + clen < fileContent.Length))
                    {
                        svfc.StoredDeviceName = Encoding.Unicode.GetString(fileContent, i0, clen);
                    }
                    i0 += clen;
                    clen = fileContent[i0++];
                    if (clen > 0 && (i0 + clen < fileContent.Length))
                    {
                        svfc.StoredFWVer = Encoding.Unicode.GetString(fileContent, i0, clen);
                        i0 += clen;
                    }
                    clen = fileContent[i0++];
                    if (clen > 0 && (i0 + clen < fileContent.Length))
                    {
                        svfc.StoredSerial = Encoding.Unicode.GetString(fileContent, i0, clen);
                        i0 += clen;
                    }
                    clen = fileContent[i0++];
                    if (clen > 0 && (i0 + clen < fileContent.Length))
                    {
                        svfc.StoredVarsMapVer = Encoding.Unicode.GetString(fileContent, i0, clen);
                        i0 += clen;
                    }
                    s.LoadBytes_4(fileContent, i0, BytesOrder.LE4_1234);
                    svfc.StoredApplicableId = s.DWord0;
                    i0 += 4;
                    // Two-byte little-endian user-data length. The user data is returned through
                    // the out parameter, not inside the container.
                    clen = fileContent[i0++] | fileContent[i0++] << 8;
                    if (clen > 0)
                    {
                        userData = new byte[clen];
                        Buffer.BlockCopy(fileContent, i0, userData, 0, clen);
                        i0 += clen;
                    }

                    // Entries are read until the hash start. Each entry gives a segment, an
                    // address, the name hash, a 2-byte value length (nameI) and the value, then
                    // skips as many bytes as the trailing byte says; the writer stores 0 there.
                    int hashLen = nameshaCalcer.HashSize >> 3;
                    UInt16 address;
                    int shLenOcc;
                    int shToIOfs;
                    int nameI;
                    int segment;
                    while (i0 < hashStart)
                    {
                        segment = fileContent[i0++] | fileContent[i0++] << 8;     // Сегмент параметра
                        address = (UInt16)(fileContent[i0++] | fileContent[i0++] << 8);
                        shLenOcc = i0;
                        i0 += hashLen;
                        nameI = fileContent[i0++] | fileContent[i0++] << 8;
                        shToIOfs = i0;
                        i0 += nameI;
                        clen = fileContent[i0++];
                        i0 += clen;
                        // The key holds the segment in the high 16 bits and the address in the low
                        // 16. For example, segment 2 with address 0x0010 gives 0x00020010.
                        UInt32 key = ((UInt32)segment << 16) | address;
                        byte[] svNameHash = new byte[hashLen];
                        Buffer.BlockCopy(fileContent, shLenOcc, svNameHash, 0, hashLen);
                        int allBytesObs = 0;
                        for (int i = 0; i < svNameHash.Length; i++) { allBytesObs += svNameHash[i]; }
                        // An entry is kept only when the bytes of its name hash sum to more than
                        // 0.
                        if (allBytesObs > 0)
                        {
                            byte[] varBuf = new byte[nameI];
                            Buffer.BlockCopy(fileContent, shToIOfs, varBuf, 0, nameI);
                            svfc.ValuesList.Add(new SingleSavedValue(key, svNameHash, varBuf));
                        }
                    }
                }
                else
                {
                    errorStr = "Неизвестный формат контейнера";
                }
            }
            catch (Exception ex)
            {
                // Reads past the end of a truncated or malformed file raise exceptions that land
                // here.
                errorStr = ex.Message;
            }
            finally
            {
                if (shaCalcer != null)
                    shaCalcer.Dispose();
                if (nameshaCalcer != null)
                    nameshaCalcer.Dispose();
            }

            return svfc;
        }
        /// <summary>
        /// Marker written at the start of every backup and compared on load after the hash check.
        /// </summary>
        private static readonly byte[] FileFormatUID = { 0x73, 0x7A, 0xAB, 0x6F, 0xAC, 0x1C, 0x41, 0xF9, 0x9D, 0x06, 0x86, 0x76, 0x8B, 0x35, 0xDF, 0x31 };
        #endregion СОХРАНЕНИЕ/ВОССТАНОВЛЕНИЕ ЗНАЧЕНИЙ ПАРАМЕТРОВ

        #region ВСПОМОГАТЕЛЬНЫЕ МЕТОДЫ ДЛЯ СТАТИЧЕСКИХ ЗАГРУЗЧИКОВ/ФАБРИК ПО СОЗДАНИЮ ИНСТАНСОВ

        /// <summary>
        /// Stores the channel type and sets every group's update period: 10000 ms for modem CSD and
        /// Internet channels, 5000 ms for serial, LAN and any other type.
        /// </summary>
        internal virtual void SetIOChannelType(IOChannelType iOChannelType)
        {
            m_iOChannelType = iOChannelType;
            int tout = 5000;
            switch (m_iOChannelType)
            {
                case IOChannelType.SerialPort_RS232:
                case IOChannelType.SerialPort_RS422:
                case IOChannelType.LAN:
                    tout = 5000;
                    break;
                case IOChannelType.Serial_ATModem_CSD:
                case IOChannelType.IP_ATModem_CSD:
                    tout = 10000;
                    break;
                case IOChannelType.Internet:
                    tout = 10000;
                    break;
            }

            auto_HeaderVariables.UpdatePeriod_MS = tout;
            auto_DataTableVariables.UpdatePeriod_MS = tout;
            auto_TrendsVariables.UpdatePeriod_MS = tout;
            auto_UserFormVariables.UpdatePeriod_MS = tout;
        }
        
        /// <summary>
        /// Collects readable and writable variables that are neither Hidden nor SetDateTime and
        /// share at least one bit with applicableMask, so a mask of 0 returns an empty list.
        /// Grouped variables come before ungrouped ones.
        /// </summary>
        public List<ASlaveVariable> GetRWVariablesList(SpecialApplicableOfSlaveVar applicableMask)
        {
            List<ASlaveVariable> rwVars = new List<ASlaveVariable>();
            if (GroupsOfVariables != null)
            {
                for (int g = 0; g < GroupsOfVariables.Count; g++)
                {
                    for (int v = 0; v < GroupsOfVariables[g].VariablesCount; v++)
                    {
                        ASlaveVariable wrkVar = GroupsOfVariables[g].VariablesList[v];
                        if (wrkVar.CanRead && wrkVar.CanWrite &&
                                (wrkVar.SpecialApplicable & (SpecialApplicableOfSlaveVar.Hidden | SpecialApplicableOfSlaveVar.SetDateTime)) == 0 &&
                                (wrkVar.SpecialApplicable & applicableMask) != 0)
                        {
                            rwVars.Add(wrkVar);
                        }
                    }
                }
            }
            if (NonGrpVariables != null)
            {
                for (int v = 0; v < NonGrpVariables.Count; v++)
                {
                    ASlaveVariable wrkVar = NonGrpVariables[v];
                    if (wrkVar.CanRead && wrkVar.CanWrite &&
                            (wrkVar.SpecialApplicable & (SpecialApplicableOfSlaveVar.Hidden | SpecialApplicableOfSlaveVar.SetDateTime)) == 0 &&
                            (wrkVar.SpecialApplicable & applicableMask) != 0)
                    {
                        rwVars.Add(wrkVar);
                    }
                }
            }
            return rwVars;
        }

        /// <summary>
        /// The CRC-32 of the UTF-16 long name fills the upper 32 bits and the CRC-32 of the short
        /// name fills the lower 32. LoadConnectionInfo compares records against this value.
        /// </summary>
        public UInt64 GetSlaveDeviceID()
        {
            byte[] longNameBuffer = Encoding.Unicode.GetBytes(DeviceName);
            byte[] shortNameBuffer = Encoding.Unicode.GetBytes(DeviceShortName);

            UInt32 majorCrc = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(longNameBuffer, 0, longNameBuffer.Length);
            UInt32 minorCrc = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(shortNameBuffer, 0, shortNameBuffer.Length);
            
            UInt64 slaveDeviceIDfound = ((UInt64)majorCrc) << 32 | ((UInt64)minorCrc);
            return slaveDeviceIDfound;
        }

        /// <summary>
        /// Fills only the upper half and leaves the lower 32 bits zero, so for the same long name
        /// it equals GetSlaveDeviceID with its low half masked off.
        /// </summary>
        internal static UInt64 GetSlaveDeviceMajorID(string longDeviceName)
        {
            byte[] longNameBuffer = Encoding.Unicode.GetBytes(longDeviceName);
            UInt32 majorCrc = GALDELIX.Hash.CalculatorCRC32.S_CalculateCRC32(longNameBuffer, 0, longNameBuffer.Length);
            UInt64 slaveDeviceIDfound = ((UInt64)majorCrc) << 32;
            return slaveDeviceIDfound;
        }

        /// <summary>
        /// Scans the executing assembly for types that carry the marker attribute directly (inherit
        /// is false). It keeps those whose device group shares a bit with the requested families,
        /// keyed by the attribute's DeviceName, so a later type with the same name replaces an
        /// earlier one.
        /// </summary>
        internal static SortedList<string, Type> S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum availableDevTypes)
        {
            SortedList<string, Type> res = new SortedList<string, Type>();

            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            Type[] assemblyTypes = currentAssembly.GetTypes();
            for (int i = 0; i < assemblyTypes.Length; i++)
            {
                object[] atrs = assemblyTypes[i].GetCustomAttributes(typeof(I_Am_SlaveDeviceImpl), false);

                if (atrs != null && atrs.Length > 0)
                {
                    foreach (object atr in atrs)
                    {
                        if (atr is I_Am_SlaveDeviceImpl)
                        {
                            I_Am_SlaveDeviceImpl imap = (I_Am_SlaveDeviceImpl)atr;
                            if ((availableDevTypes & imap.MyDevicesGroup) != 0)
                            {
                                res[imap.DeviceName] = assemblyTypes[i];
                            }
                        }
                    }
                }
            }

            if (res.Count > 0)
                res.TrimExcess();

            return res;
        }

        /// <summary>
        /// Creates an instance through the public parameterless constructor of the type registered
        /// under this name. Returns null when the name is missing, the type has no such
        /// constructor, or the type is not a SlaveDevice_v3.
        /// </summary>
        internal static SlaveDevice_v3 S_CreateSlaveDeviceByName(SortedList<string, Type> suppDevicesTypes, string devName)
        {
            SlaveDevice_v3 res = null;
            Type tp;
            if (suppDevicesTypes != null && suppDevicesTypes.TryGetValue(devName, out tp) && tp != null)
            {
                ConstructorInfo ci = tp.GetConstructor(Type.EmptyTypes);
                if (ci != null)
                {
                    res = ci.Invoke(null) as SlaveDevice_v3;
                }
            }
            return res;
        }

       

        /// <summary>
        /// Same creation path for an already known type.
        /// </summary>
        internal static SlaveDevice_v3 S_CreateSlaveDeviceByType(Type tp)
        {
            SlaveDevice_v3 res = null;
            ConstructorInfo ci = tp.GetConstructor(Type.EmptyTypes);
            if (ci != null)
            {
                res = ci.Invoke(null) as SlaveDevice_v3;
            }
            return res;
        }

        /// <summary>
        /// Returns the first marker attribute declared directly on the type registered under this
        /// name, or null.
        /// </summary>
        internal static I_Am_SlaveDeviceImpl S_GetSlaveAttributesByDeviceName(SortedList<string, Type> suppDevicesTypes, string devName)
        {
            I_Am_SlaveDeviceImpl res = null;
            Type tp;
            if (suppDevicesTypes != null && suppDevicesTypes.TryGetValue(devName, out tp) && tp != null)
            {
                object[] atrs = tp.GetCustomAttributes(typeof(I_Am_SlaveDeviceImpl), false);
                if (atrs != null && atrs.Length > 0)
                {
                    foreach (object atr in atrs)
                    {
                        if (atr is I_Am_SlaveDeviceImpl)
                        {
                            res = (I_Am_SlaveDeviceImpl)atr;
                            break;
                        }
                    }
                }
            }
            return res;
        }

        #endregion ВСПОМОГАТЕЛЬНЫЕ МЕТОДЫ ДЛЯ СТАТИЧЕСКИХ ЗАГРУЗЧИКОВ/ФАБРИК ПО СОЗДАНИЮ ИНСТАНСОВ 

        #region Аварии

        /// <summary>
        /// The base class offers no report task and returns null.
        /// </summary>
        internal virtual HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
        {
            return null;
        }
        #endregion Аварии

        #region НАСТРОЕЧНАЯ БАЗА ДАННЫХ
        /// <summary>
        /// The base class has no settings database identifier and asks for no retry.
        /// </summary>
        internal virtual string[] GetIdentifierOfSettingsDB_Text(out bool tryAfter)
        {
            tryAfter = false;
            return null;
        }
        /// <summary>
        /// Returns visible variables whose settings database id is one of dbId, with grouped
        /// variables first. With no ids, the list is empty.
        /// </summary>
        internal virtual List<ASlaveVariable> GetVariablesByIdentifierOfSettingsDB(params UInt32[] dbId)
        {
            List<ASlaveVariable> resLst = new List<ASlaveVariable>();

            for (int g = 0; g < GroupsOfVariables.Count; g++)
            {
                for (int v = 0; v < GroupsOfVariables[g].VariablesCount; v++)
                {
                    if (dbId.Contains(GroupsOfVariables[g].VariablesList[v].IdentifierOfSettingsDB) && (GroupsOfVariables[g].VariablesList[v].SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) == 0)
                    {
                        resLst.Add(GroupsOfVariables[g].VariablesList[v]);
                    }
                }
            }
            for (int v = 0; v < NonGrpVariables.Count; v++)
            {
                if (dbId.Contains(NonGrpVariables[v].IdentifierOfSettingsDB) && (NonGrpVariables[v].SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) == 0)
                {
                    resLst.Add(NonGrpVariables[v]);
                }
            }
            return resLst;
        }
        #endregion НАСТРОЕЧНАЯ БАЗА ДАННЫХ

        #region ПРОТОКОЛЫ

        /// <summary>
        /// The base class supports no protocol switching and returns false. LoadConnectionInfo
        /// ignores this result.
        /// </summary>
        internal virtual bool SetProtocol(string protoName) { return false; }

        /// <summary>
        /// Returns the list a derived class assigned, or null if none was assigned.
        /// </summary>
        internal string[] SupportedProtocols { get { return m_SupportedProtocols; } }

        #endregion ПРОТОКОЛЫ
    }
}
