/*
 * Describes one flow-meter device model on top of Device_BP20Uni: the Modbus variable map, the
 * text tables for its alarm, event and control bits, and how its archives are read. The
 * constructor fills the bit-name tables and the list of tool forms. LoadVersion_2015 then rebuilds
 * every variable group for the chosen firmware and points the flag variables at those tables. The
 * IHasGasMix_v2 members choose which composition variables apply to each gas calculator and build
 * the task that makes the device apply a new composition. The IHasArchivesAndReports_v3 members
 * build archive record layouts and chains of read tasks that walk hour or day records by date and
 * event records by index.
 */
using System.Collections.Generic;
using System;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.GFG
{
    /// <summary>
    /// Device class that adds gas-composition handling and archive/report reading to the shared
    /// Device_BP20Uni behaviour; interface members are implemented explicitly, so callers reach
    /// them only through IHasGasMix_v2 or IHasArchivesAndReports_v3.
    /// </summary>
    internal class Device_BP20_GFG_Ep : Device_BP20Uni, IHasGasMix_v2, IHasArchivesAndReports_v3
    {
        #region Constructing

        /// <summary>
        /// Full display name of the device; the constructor passes the same literal to the base
        /// constructor instead of reading this constant.
        /// </summary>
        private const string C_DeviceName = "\u0420\u0430\u0441\u0445\u043E\u0434\u043E\u043C\u0435\u0440-\u0441\u0447\u0451\u0442\u0447\u0438\u043A \u0433\u0430\u0437\u0430 GFG BP-20";

        /// <summary>
        /// Short device name; ReportDeviceInfo_BP20_GFG.SetVersion compares the reported device ID
        /// against this exact string, so changing it changes which devices get a parameter map
        /// version.
        /// </summary>
        public const string C_DeviceNameShort = "GFG \u0412\u0420-20";

        /// <summary>
        /// Device type GUID as text; the constructor passes an identical literal to the base
        /// constructor.
        /// </summary>
        private const string C_DeviceGuidStr = "6758E417-4E6F-48E1-927C-DD4DA4CDC933";
        /// <summary>
        /// Gas calculators offered to the user as label/id pairs, with ids "0" to "6" built with
        /// int.ToString(); GetVariables_ByCalcId and IsFullParts compare calcId against these same
        /// strings, so the ids here and the string comparisons there must stay in step.
        /// </summary>
        private static readonly KeyValuePair<string, string>[] m_NewGasCalcs_328 =
           {
                new KeyValuePair<string, string>("\u041A\u0441\u0436=Const", 0.ToString()),
                new KeyValuePair<string, string>("GERG-91 \u043C\u043E\u0434", 1.ToString()),
                new KeyValuePair<string, string>("ВНИЦ СМВ", 2.ToString()),
                new KeyValuePair<string, string>("NX19 \u043C\u043E\u0434", 3.ToString()),
                new KeyValuePair<string, string>("AGA8-92DC", 4.ToString()),
                new KeyValuePair<string, string>("ГОСТ 30319.2-2015", 5.ToString()),
                new KeyValuePair<string, string>("ГОСТ 30319.3-2015", 6.ToString())
           };
        #region Options of Device
        /// <summary>
        /// Event archives offered when the firmware is below C_VER_4_03: day and month
        /// settings/alarms logs only.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents =
           {
                EventTypeEnum.SettingsAndAlarms_ByDay,
                EventTypeEnum.SettingsAndAlarms_ByMonth
           };

        /// <summary>
        /// Event archives offered from C_VER_4_03 on; the extra Changes_ByDateTime log is the one
        /// GetTask_PrepareReadArchive_Event sends to the fw403 info task.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 =
           {
                EventTypeEnum.SettingsAndAlarms_ByDay,
                EventTypeEnum.SettingsAndAlarms_ByMonth,
                EventTypeEnum.Changes_ByDateTime
           };

        /// <summary>
        /// Data archives shown to callers: hour and day only, although GetTasksForReadArchive_Data
        /// can also step by month.
        /// </summary>
        protected static readonly ArchiveTypeEnum[] m_SupportedArchives =
           {
                ArchiveTypeEnum.Hour,
                ArchiveTypeEnum.Day
           };
        #endregion
        /// <summary>
        /// Password variable that must be satisfied before the composition can be written; it is
        /// the same writeParamsPasswordVar that guards the range-settings group.
        /// </summary>
        ASlaveVariable IHasGasMix_v2.PasswordVariableRef
        {
            get { return this.writeParamsPasswordVar; }
        }

        /// <summary>
        /// Returns the shared static calculator table itself, so a caller that changes an entry
        /// changes it for every instance.
        /// </summary>
        KeyValuePair<string, string>[] IHasGasMix_v2.AvailableCalculators
        {
            get { return m_NewGasCalcs_328; }
        }

        /// <summary>
        /// Device variable that holds the id of the selected calculator; its value is what callers
        /// pass back as calcId.
        /// </summary>
        ASlaveVariable IHasGasMix_v2.SelectedCalculatorIdVariableRef
        {
            get { return this.m_SelectedGasMixCalculatorIdVariable; }
        }

        /// <summary>
        /// Builds the list of composition variables the chosen calculator needs, in display order.
        /// Id "0" gets the compressibility factor and density; every other id, even an unknown one
        /// or null, starts with nitrogen and CO2 and then adds more. Worked counts: "0" gives 2,
        /// "1", "3" and "5" give 3 (adding density), "2" gives 8, "4" gives 18, "6" gives 16, and
        /// "7" or null gives only nitrogen and CO2.
        /// </summary>
        IList<ASlaveVariable> IHasGasMix_v2.GetVariables_ByCalcId(string calcId)
        {
            // A new list is built on every call, so callers may change it without touching the
            // device's variables.
            List<ASlaveVariable> returnValue = new List<ASlaveVariable>();
            // String comparison against int.ToString() keeps the ids exactly as stored in
            // m_NewGasCalcs_328.
            if (calcId == 0.ToString())
            {
                returnValue.Add(this.m_GasMix_Ksg);
                returnValue.Add(this.m_GasMix_density);
            }
            else
            {
                // Nitrogen and CO2 are shared by every calculator except id "0".
                returnValue.Add(this.m_GasMix_Azot);
                returnValue.Add(this.m_GasMix_CO2);
                // These three calculators take density alongside nitrogen and CO2, and no
                // component list.
                if (calcId == 1.ToString() || calcId == 3.ToString() || calcId == 5.ToString())
                {
                    returnValue.Add(this.m_GasMix_density);
                }
                // Component list for id "2": six fractions after nitrogen and CO2, 8 variables in
                // all.
                if (calcId == 2.ToString())
                {
                    returnValue.Add(this.m_GasMix_Metan);
                    returnValue.Add(this.m_GasMix_Etan);
                    returnValue.Add(this.m_GasMix_Propan);
                    returnValue.Add(this.m_GasMix_ButanN);
                    returnValue.Add(this.m_GasMix_ButanI);
                    returnValue.Add(this.m_GasMix_H2S);
                }
                // Component list for id "4": sixteen fractions, 18 variables in all; it is the
                // only list that includes CO, water and H2S together.
                if (calcId == 4.ToString())
                {
                    returnValue.Add(this.m_GasMix_Metan);
                    returnValue.Add(this.m_GasMix_Etan);
                    returnValue.Add(this.m_GasMix_Propan);
                    returnValue.Add(this.m_GasMix_ButanN);
                    returnValue.Add(this.m_GasMix_ButanI);
                    returnValue.Add(this.m_GasMix_PentanN);
                    returnValue.Add(this.m_GasMix_PentanI);
                    returnValue.Add(this.m_GasMix_Gexan);
                    returnValue.Add(this.m_GasMix_Geptan);
                    returnValue.Add(this.m_GasMix_Octan);
                    returnValue.Add(this.m_GasMix_Oxigen);
                    returnValue.Add(this.m_GasMix_CO);
                    returnValue.Add(this.m_GasMix_H2O);
                    returnValue.Add(this.m_GasMix_H2S);
                    returnValue.Add(this.m_GasMix_Helium);
                    returnValue.Add(this.m_GasMix_Argon);
                }
                // Component list for id "6": fourteen fractions, with the iso and normal forms of
                // butane and pentane placed in the opposite order from id "4", and hydrogen added.
                if (calcId == 6.ToString())
                {
                    returnValue.Add(this.m_GasMix_Metan);
                    returnValue.Add(this.m_GasMix_Etan);
                    returnValue.Add(this.m_GasMix_Propan);
                    returnValue.Add(this.m_GasMix_ButanI);
                    returnValue.Add(this.m_GasMix_ButanN);
                    returnValue.Add(this.m_GasMix_PentanI);
                    returnValue.Add(this.m_GasMix_PentanN);
                    returnValue.Add(this.m_GasMix_Gexan);
                    returnValue.Add(this.m_GasMix_Geptan);
                    returnValue.Add(this.m_GasMix_Octan);
                    returnValue.Add(this.m_GasMix_Hydrogen);
                    returnValue.Add(this.m_GasMix_Oxigen);
                    returnValue.Add(this.m_GasMix_Helium);
                    returnValue.Add(this.m_GasMix_Argon);
                }
            }
            // The list always holds at least nitrogen and CO2, or the two id "0" variables; it is
            // never empty.
            return returnValue;
        }

        /// <summary>
        /// Returns true only for ids "2", "4" and "6", the three calculators whose lists in
        /// GetVariables_ByCalcId carry per-component fractions; every other id, including null,
        /// returns false.
        /// </summary>
        bool IHasGasMix_v2.IsFullParts(string calcId)
        {
            // Nested negative checks: an id that is neither "2" nor "4" falls through to the
            // equality test with "6".
            if (calcId != 2.ToString())
            {
                if (calcId != 4.ToString())
                {
                    return calcId == 6.ToString();
                }
            }
            // Reached for "2" and "4".
            return true;
        }

        /// <summary>
        /// Makes the task that tells the device to start using the composition just written, or
        /// returns null when the firmware has no such command and the caller must skip this step.
        /// </summary>
        HighPriorityTask IHasGasMix_v2.GetTaskForApplyChanges(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // The apply command exists only from firmware C_VER_4_14; below that, null is
            // returned.
            if (base.UsedFWVersionId >= Device_BP20Uni.C_VER_4_14)
            {
                // A standalone variable is made for this one write and is not added to any group,
                // so it never shows up in read lists or settings tables.
                SlaveVar_Integer _SaveCurCntrs = new SlaveVar_Integer(209034u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "\u041F\u0440\u0438\u043C\u0435\u043D\u0438\u0442\u044C \u043D\u043E\u0432\u044B\u0439 \u0441\u043E\u0441\u0442\u0430\u0432 \u0433\u0430\u0437\u0430", null, null);
                // Write-only access: the task writes the command register and never reads it back.
                _SaveCurCntrs.SetReadWriteAccess(false, true);
                // Writes the value 1 to the command register; the caller's begin/done callbacks
                // and tag pass straight through to the task.
                return new HPTask_WriteSingleVariable(this, _SaveCurCntrs, 1u, null, trBeginCallback, trDoneCallback, tag);
            }
            return null;
        }

        /// <summary>
        /// Forwards connection-state changes to the base class with no extra handling for this
        /// model.
        /// </summary>
        internal override void UpdateDeviceStateBy_IOChannel(ConnectionStateEnum newState)
        {
            base.UpdateDeviceStateBy_IOChannel(newState);
        }

        /// <summary>
        /// Passes the type GUID, full name and short name to the base, then fills the per-model
        /// tables that LoadVersion_2015 and the tool forms read later.
        /// </summary>
        public Device_BP20_GFG_Ep()
          : base("6758E417-4E6F-48E1-927C-DD4DA4CDC933", "\u0420\u0430\u0441\u0445\u043E\u0434\u043E\u043C\u0435\u0440-\u0441\u0447\u0451\u0442\u0447\u0438\u043A \u0433\u0430\u0437\u0430 GFG BP-20", "GFG \u0412\u0420-20")
        {
            // Only one firmware entry is known, and it maps to C_VER_4_03; m_UsedFWverIndex = 0
            // below selects it.
            this.mp_SupportedFWVersions = new KeyValuePair<string, int>[]
            {
                new KeyValuePair<string, int>("4.3.4.45", C_VER_4_03)
            };

            // Special tool forms, each enabled from C_VER_4_00. Slot positions matter, so slot 3
            // is kept as a null entry rather than dropped, which leaves the later forms at
            // positions 4 to 6.
            List<SlaveDeviceSpecialInstruments> list = new List<SlaveDeviceSpecialInstruments>();
            //1
            list.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(FormEditSettings_BP20EpOuts), true, new int[1] { Device_BP20Uni.C_VER_4_00 }));
            //2
            list.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_EditForm_Pbar_NoISP), true, new int[1] { Device_BP20Uni.C_VER_4_00 }));
            //3
            list.Add(null);

            //4
            list.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_T), true, new int[1] { Device_BP20Uni.C_VER_4_00 }));
            //5
            list.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_P), true, new int[1] { Device_BP20Uni.C_VER_4_00 }));
            //6
            list.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(FormLoadSaveDeviceValues_v3), true, new int[1] { Device_BP20Uni.C_VER_4_00 }));
            // The array keeps the null third slot; code that walks m_SpecialInstruments has to
            // allow for it.
            m_SpecialInstruments = list.ToArray();
            // Selects the first and only entry of mp_SupportedFWVersions.
            this.m_UsedFWverIndex = 0;

            #region After from WorkBases
            // Alarm-code names, one slot per bit of a 32-bit value; each mask below has a single
            // bit set and GetFlagIndex picks its slot, while slots with no name stay null.
            m_ArchiveAlarmCodesBitsImpl = new string[32];
            // Bits 0x1 and 0x10 to 0x800 describe the primary sensor board, 0x4000 the
            // differential sensor test, and 0x10000 to 0x200000 the supply, link, flow,
            // temperature and pressure limits.
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000001ul)] = "ПП НС температуры газа";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000010ul)] = "ПП НС датчика давления";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000020ul)] = "ПП НС АЦП1 (T,P)";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000040ul)] = "ПП НС тестовый режим";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000080ul)] = "ПП НС стартовый режим";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000100ul)] = "ПП НС регистра управления";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000200ul)] = "ПП НС не норма фильтра";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000400ul)] = "ПП НС не норма токового входа (Корус)";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00000800ul)] = "ПП НС АЦП2 (dPf)";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00004000ul)] = "ПП НС включен тест датчика перепада";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00010000ul)] = "Общий бит НС от ПП";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00020000ul)] = "Нет питания";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00040000ul)] = "Нет связи с ПП";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00080000ul)] = "НС по расходу: Qs> Qmax";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00100000ul)] = "НС по температуре: Т > Tmax или T < Tmin";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x00200000ul)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
            // Top bit 0x80000000 is the summary alarm bit.
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x80000000ul)] = "Общий бит НС";
            #endregion

            #region After from WorkBases
            // Event and warning names for the 32-bit state word; these same texts label the
            // current-state and accumulated-state flag variables built in LoadVersion_2015.
            m_ArchiveEventCodesBitsImpl = new string[32];
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000001ul)] = "Режим работы от сети";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000002ul)] = "Датчики P,T не подключены";
            // Bit 0x2 is also stored as m_MaskOfSensorsPTavailable, and IsModifi_C0 tests the
            // current state word against it.
            m_MaskOfSensorsPTavailable = 0x00000002u;
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000004ul)] = "Выход за пределы применимости метода расчета по температуре";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000008ul)] = "Выход за пределы применимости метода расчета по давлению";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000010ul)] = "ПП: частота САГ ниже мин. порога (Fmin)";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000020ul)] = "ПП: частота САГ выше макс. порога (Fmax)";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000040ul)] = "ПП: напр./ток ДД в пределах 10% от макс./мин. значения";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00000100ul)] = "ПП: несовпадение 1-й копии REG из 3-х";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00004000ul)] = "ПП: включена индикация (уменьш. ресурс батареи)";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00008000ul)] = "ПП: токовый вход Корус в пределах 10% от макс./мин. значения";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00010000ul)] = "ПП: работа в неавтономном режиме";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00020000ul)] = "ПП: dPf<dPf_min, самодиагностика отключена";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00040000ul)] = "ПП: некорректные данные расхода по перепаду";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00080000ul)] = "ПП: токовый выход в тестовом режиме";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00100000ul)] = "ПП: расход вне диапазона токового выхода (Qmin_curr…Qmax_curr)";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00200000ul)] = "ПП: импульсный выход в тестовом режиме";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00400000ul)] = "Ошибка LCD";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00800000ul)] = "Ошибка микросхемы часов";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x01000000ul)] = "Низкий уровень напряжения питания";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x02000000ul)] = "Низкий уровень заряда батареи";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x04000000ul)] = "Вскрытие корпуса";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x08000000ul)] = "Внешнее питание";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x10000000ul)] = "Ошибка токового выхода";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x20000000ul)] = "Ошибка м/с FLASH";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x40000000ul)] = "Ошибка м/с FRAM";
            // Top bit 0x80000000 is the summary alarm bit for this word as well.
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x80000000ul)] = "Общий бит тревог";
            #endregion

            #region After from WorkBases
            // Control-register names are cleared first so no entry from the base table is left
            // behind; only the bits set below, plus those LoadVersion_2015 adds, get names.
            for (Int32 i = 0; i < m_ControlRegisterCodesImpl.Length; i++)
                m_ControlRegisterCodesImpl[i] = null;

            // Each control-register text states what 0 and 1 mean for that bit, for example bit
            // 0x8 chooses between absolute and gauge pressure sensor.
            m_ControlRegisterCodesImpl[GetFlagIndex(0x00000008ul)] = "Тип датчика давления: 0 - абсолютный, 1 - избыточный";

            m_ControlRegisterCodesImpl[GetFlagIndex(0x00000010ul)] = "Частотный/импульсный выход 1: 0 - по рабочему расходу; 1 - по стандартному расходу";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x00000040ul)] = "Частотный/импульсный выход 2: 0 - по рабочему расходу; 1 - по стандартному расходу";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x00000080ul)] = "Токовый выход: 0 - по рабочему расходу; 1 - по стандартному расходу";

            m_ControlRegisterCodesImpl[GetFlagIndex(0x00000400ul)] = "Режим работы ЧИ выходов: 0 - частотный, 1 - импульсный";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x00000800ul)] = "Режим дублирования ЧИ выхода 2: 0 - работает независимо, 1 - дублирует ЧИ выход 1";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x00002000ul)] = "вкл. частотный/импульсный выход";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x00004000ul)] = "вкл. токовый выход";
            #endregion

            #region After from WorkBases
            // These technological display slots are set to null for this model; only the slots
            // picked by these masks change, and the rest keep what the base put there.
            m_TechnoDisplaysMask[GetFlagIndex(0x00000100ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x00000200ul)] = null;

            m_TechnoDisplaysMask[GetFlagIndex(0x00010000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x00020000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x00080000ul)] = null;

            m_TechnoDisplaysMask[GetFlagIndex(0x01000000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x02000000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x04000000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x08000000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x10000000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x20000000ul)] = null;
            m_TechnoDisplaysMask[GetFlagIndex(0x40000000ul)] = null;
            #endregion
        }

        #endregion Constructing

        #region Overrides of BP20_Uni

        /// <summary>
        /// True unless the current events/alarms variable is loaded and bit 0x2 is clear. So it
        /// also returns true when the variable cannot be found, is not a SlaveVar_Flags, or has not
        /// been read yet.
        /// </summary>
        public bool IsModifi_C0
        {
            get
            {
                // Starts false so that a missing or unloaded variable makes the property return
                // true.
                Boolean returnValue = false;
                // Looked up by short name in the user-form variables; the cast yields null if the
                // entry is not a flag variable.
                SlaveVar_Flags auto_UserFormVariablesV130502 = this.auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_AlarmsWarnings) as SlaveVar_Flags;
                if (auto_UserFormVariablesV130502 != null && auto_UserFormVariablesV130502.IsLoaded)
                {
                    // Example: a state word of 0x00000003 has bit 0x2 set, so the test gives false
                    // and the property returns true; a word of 0x00000001 gives true and the
                    // property returns false.
                    returnValue = (auto_UserFormVariablesV130502.VariableValue & this.m_MaskOfSensorsPTavailable) == 0;
                }
                return !returnValue;
            }
        }

        /// <summary>
        /// Rebuilds the whole variable map for firmware id ver. It sets version-dependent names,
        /// clears the previous variables, builds the current-values group with its auto-update
        /// order, calls the shared group builders, builds the range settings and marks addresses
        /// that must not be restored from a saved file. Groups are added to GroupsOfVariables in
        /// the order built here.
        /// </summary>
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp)
        {
            // Function 0x17 is marked available from C_VER_4_00.
            m_Fun_x17_available = ver >= Device_BP20Uni.C_VER_4_00;
            // From C_VER_4_02 these texts overwrite the event names the constructor gave bits
            // 0x100000 and 0x200000. The constructor runs only once, so loading a lower version
            // afterwards does not bring the earlier texts back.
            if (ver >= Device_BP20Uni.C_VER_4_02)
            {
                m_ControlRegisterCodesImpl[GetFlagIndex(0x00010000ul)] = "Совмещать журнал событий и журнал изменений параметров";
                m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00100000ul)] = "Защита записи параметров включена";
                m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x00200000ul)] = "Расход в диапазоне Qотс < Q < Qmin";
            }

            // Clears the base variable references before new ones are made; the four test-mode
            // references below are cleared here as well.
            ResetVariablesToNull();
            m_TestPTZ_ControlMask = null;
            m_TestPTZ_Debug_Qwork = null;
            m_TestPTZ_Debug_T = null;
            m_TestPTZ_Debug_Pa = null;

            #region Current values
            // Read-only group of live readings. Addresses go up by the register size of each type:
            // two words for Float32 and UInt32, one for UInt16, four for UInt64. For example
            // 262170 (UInt64) is followed by 262174, and 262280 (UInt16) by 262281.
            m_CurrentValues = new GroupOfVariables(SegmentCellType.Word, 4, "Текущие значения");
            // Variables kept in m_Cv_* fields are the ones given auto-update options below or used
            // elsewhere; the unnamed ones are only shown in the group.
            m_CurrentValues.AddVariable(m_Cv_Flow_Std = new SlaveVar_Float(262144u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Расход стандартный", "м³/ч", null));
            m_CurrentValues.AddVariable(m_Cv_Flow_Work = new SlaveVar_Float(262146u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Расход рабочий", "м³/ч", null));
            m_CurrentValues.AddVariable(m_Cv_T_C = new SlaveVar_Float(262148u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Температура", "°C", null));
            m_CurrentValues.AddVariable(m_Cv_Pabs_MPa = new SlaveVar_Float(262150u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Давление абсолютное", "МПа", null));
            m_CurrentValues.AddVariable(m_Cv_Freq = new SlaveVar_Float(262152u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Частота", "Гц", null));
            m_CurrentValues.AddVariable(new SlaveVar_Float(262154u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Перепад на фильтре", "кПа", null));
            m_CurrentValues.AddVariable(m_Cv_Pizb_MPa = new SlaveVar_Float(262156u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Давление избыточное", "МПа", null));
            m_CurrentValues.AddVariable(new SlaveVar_Float(262158u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Коэффициент сжимаемости", null, null));
            // The date/time value takes four words, so the alarm code follows at 262164.
            m_CurrentValues.AddVariable(new SlaveVar_DateTime(262160u, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_BP20Uni.m_InitOptions_Reg, "Дата/время сохранения архива", "yyyy.MM.dd HH:mm:ss"));
            // Created before it is added so it can be kept in m_Cv_AlarmCode; its bit names come
            // from the alarm table built in the constructor.
            m_Cv_AlarmCode = new SlaveVar_Flags(262164u, SlaveVar_Flags.ValueTypes.F_UInt32, Device_BP20Uni.m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl);
            m_CurrentValues.AddVariable(m_Cv_AlarmCode);
            m_CurrentValues.AddVariable(new SlaveVar_Integer(262166u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Время работы", "сек", null));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(262168u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Время простоя", "сек", null));
            // 64-bit value shown as 16 hex digits; the factory number that follows starts four
            // words later.
            m_CurrentValues.AddVariable(new SlaveVar_Integer(262170u, Device_BP20Uni.S_UInt64Type, Device_BP20Uni.m_InitOptions_Reg, "Серийный номер", null, "X16"));
            // The factory number is also kept in m_Var_SerialNumber for use outside this group.
            m_CurrentValues.AddVariable(m_Var_SerialNumber = new SlaveVar_Integer(262174u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Заводской номер", null, null));
            m_CurrentValues.AddVariable(m_Cv_DeviceT_C = new SlaveVar_Float(262176u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Температура прибора", "°C", null));
            m_CurrentValues.AddVariable(m_Cv_DeviceUsys = new SlaveVar_Integer(262178u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Напряжения питания прибора", "мВ", null));
            m_CurrentValues.AddVariable(m_Cv_Volume_Work = new SlaveVar_Integer(262180u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Рабочий объём", "м³", null));
            m_CurrentValues.AddVariable(m_Cv_Volume_Std = new SlaveVar_Integer(262182u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Стандартный объём", "м³", null));
            m_CurrentValues.AddVariable(m_Cv_MassFlowRate = new SlaveVar_Float(262262u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Текущий массовый расход", "кг/ч", null));
            m_CurrentValues.AddVariable(m_Cv_MassSum = new SlaveVar_Integer(262264u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Масса", "кг", null));
            // Current state word whose bits are named by the event table; its short name
            // S_ShortName_AlarmsWarnings is what IsModifi_C0 looks up.
            m_CurrentValues.AddVariable(m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(262270u, SlaveVar_Flags.ValueTypes.F_UInt32, Device_BP20Uni.m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl));
            m_CurrentValues.AddVariable(new SlaveVar_Flags(262272u, SlaveVar_Flags.ValueTypes.F_UInt32, Device_BP20Uni.m_InitOptions_Reg, "Накопленное состояние событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
            m_CurrentValues.AddVariable(new SlaveVar_Flags(262274u, SlaveVar_Flags.ValueTypes.F_UInt32, Device_BP20Uni.m_InitOptions_Reg, "Накопленные изменения состояний событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
            m_CurrentValues.AddVariable(new SlaveVar_DateTime(262276u, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_BP20Uni.m_InitOptions_Reg, "Дата и время последнего успешного выхода на связь", "yyyy.MM.dd HH:mm:ss"));
            // UInt16 battery level takes one word, so the IP address starts at 262281.
            m_CurrentValues.AddVariable(m_Cv_BatteryLevel = new SlaveVar_Integer(262280u, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Текущий заряд батареи, %", "%", null));
            // The IPv4 value takes two words, so the modem version follows at 262283.
            m_CurrentValues.AddVariable(new SlaveVar_IPAddress(262281u, SlaveVar_IPAddress.ValueTypes.IpV4, "Собственный IP-адрес"));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(262283u, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Версия модема", "", null));
            m_CurrentValues.AddVariable(new SlaveVar_Enums(262284u, SlaveVar_Enums.ValueTypes.E_UInt16, Device_BP20Uni.m_InitOptions_Reg, "Состояние SIM", 0L, Device_BP20Uni.m_StatusSIM));
            m_CurrentValues.AddVariable(new SlaveVar_Flags(262285u, SlaveVar_Flags.ValueTypes.F_UInt32, Device_BP20Uni.m_InitOptions_Reg, "Накопленное состояние НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
            m_CurrentValues.AddVariable(new SlaveVar_Flags(262287u, SlaveVar_Flags.ValueTypes.F_UInt32, Device_BP20Uni.m_InitOptions_Reg, "Накопленные изменения НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(262289u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Общее кол-во попыток подключения", null, null));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(262291u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Кол-во неудачных попыток подключения", null, null));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(262293u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Время работы модема от батареи", "сек", null));

            // The three 64-bit accumulators (volume in litres, mass in grams, time mark in ms) are
            // kept in locals so their auto-update options can be set after the group is
            // registered.
            SlaveVar_Integer volumeAccumVar = new SlaveVar_Integer(262295u, Device_BP20Uni.S_UInt64Type, Device_BP20Uni.m_InitOptions_Reg, "Накопленный стандартный объём", "л", null);
            m_CurrentValues.AddVariable(volumeAccumVar);
            SlaveVar_Integer massAccumVar = new SlaveVar_Integer(262299u, Device_BP20Uni.S_UInt64Type, Device_BP20Uni.m_InitOptions_Reg, "Накопленная масса", "г.", null);
            m_CurrentValues.AddVariable(massAccumVar);
            SlaveVar_Integer accumTimeMarkVar = new SlaveVar_Integer(262303u, Device_BP20Uni.S_UInt64Type, Device_BP20Uni.m_InitOptions_Reg, "Метка времени для объёма и массы", "мс", null);
            m_CurrentValues.AddVariable(accumTimeMarkVar);
            m_CurrentValues.AddVariable(m_Cv_CurDencity = new SlaveVar_Float(262307u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Текущая плотность", "кг/м³", null));
            // Whole group read-only; applied after all variables are added so it reaches each of
            // them.
            m_CurrentValues.SetReadWriteAccess(true, false);
            GroupsOfVariables.Add(m_CurrentValues);

            // The accumulators share order value 100, which puts them after the live readings
            // numbered 0 to 14 below, and they feed only the accumulation table and the header.
            volumeAccumVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_VolSt_L, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
            massAccumVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_MassSum_Gr, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
            accumTimeMarkVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_VolSt_TS1, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);

            // Counter handed out in post-increment order: working flow gets 0, standard flow 1,
            // and so on up to current density with 14. Reordering these lines changes the display
            // order.
            int autoUpdateOrder = 0;
            // Format strings set how each value is shown, for example "G6" for flows and "N3" for
            // pressures.
            m_Cv_Flow_Work.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_Qwr, AutoUpdateAppEnum.AU_All, "G6", autoUpdateOrder++);
            m_Cv_Flow_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_Qst, AutoUpdateAppEnum.AU_All, "G6", autoUpdateOrder++);
            m_Cv_MassFlowRate.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_MassFlow, AutoUpdateAppEnum.AU_All, null, autoUpdateOrder++);
            m_Cv_T_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_T_C, AutoUpdateAppEnum.AU_All, "N2", autoUpdateOrder++);
            m_Cv_Pabs_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_Pabs_MPA, AutoUpdateAppEnum.AU_All, "N3", autoUpdateOrder++);
            // Gauge pressure and standard volume use AU_WithoutUserView, so they update but are
            // kept out of the user view.
            m_Cv_Pizb_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_Pizb, AutoUpdateAppEnum.AU_WithoutUserView, "N3", autoUpdateOrder++);
            m_Cv_AlarmCode.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_AlarmCode, AutoUpdateAppEnum.AU_All, null, autoUpdateOrder++);
            m_Cv_AlarmsAndWarnings.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_AlarmsWarnings, AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView, null, autoUpdateOrder++);
            m_Cv_Volume_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_VolSt, AutoUpdateAppEnum.AU_WithoutUserView, null, autoUpdateOrder++);
            m_Cv_MassSum.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_MassSum, AutoUpdateAppEnum.AU_All, null, autoUpdateOrder++);
            m_Cv_Freq.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_Freq, AutoUpdateAppEnum.AU_All, "N2", autoUpdateOrder++);
            m_Cv_BatteryLevel.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_BatLevel, AutoUpdateAppEnum.AU_UserView, null, autoUpdateOrder++);
            m_Cv_DeviceT_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_DeviceT, AutoUpdateAppEnum.AU_All, "N1", autoUpdateOrder++);
            m_Cv_DeviceUsys.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_Usys, AutoUpdateAppEnum.AU_All, null, autoUpdateOrder++);
            m_Cv_CurDencity.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_BP20Uni.S_ShortName_CurDencity, AutoUpdateAppEnum.AU_WithoutUserView, null, autoUpdateOrder++);
            #endregion Current values

            // Reverse-flow indication uses bit 0x1.
            MaskOfReverseFlowBit = 1;
            // Control bit 31 is named only when m_Applicable is Developer; for other applications
            // it stays unnamed. The swApp parameter is not what decides this.
            m_ControlRegisterCodesImpl[31] = m_Applicable == SoftwareApplicationEnum.Developer ? "(Р) вкл. Восстановление часов из архива" : null;

            // Shared builders add the common, two frequency/pulse outputs (index 0 and 1), current
            // output, Bluetooth, technological and connection groups, in this order.
            MakeGroup_CommonSettings(ver, m_Applicable);
            MakeGroup_FreqOutSettings(ver, m_Applicable, 0);
            MakeGroup_FreqOutSettings(ver, m_Applicable, 1);
            MakeGroup_CurrentOutSettings(ver, m_Applicable);
            MakeGroup_BluetoothSettings(ver, m_Applicable);
            MakeGroup_TechnologicGrpSettings(ver, m_Applicable);
            MakeGroup_ConnectionsSettings(ver, m_Applicable);

            #region Range settings
            // Range and contract settings, read/write and guarded by the write-parameters
            // password; floats sit two words apart starting at 202752.
            m_DiapSettings = new GroupOfVariables(SegmentCellType.Word, 3, "Настройки диапазонов");
            m_DiapSettings.SetReadWriteAccess(true, true);
            // Writing any variable in this group asks for writeParamsPasswordVar first, the same
            // variable IHasGasMix_v2 exposes.
            m_DiapSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            m_DiapSettings.AddVariable(new SlaveVar_Float(202752u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Мин. рабочий расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202754u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Макс. рабочий расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202756u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Порог отсечки по расходу", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202758u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Договорной рабочий расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202760u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Договорной мин. рабочий расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202762u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Минимальная критическая температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202764u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Максимальная критическая температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202766u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Договорная температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202768u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Минимальное критическое давление (абс)", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202770u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Максимальное критическое давление (абс)", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(202772u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Договорное давление (абс)", "МПа", null));
            // Barometric pressure is kept in Var_Pbar; it copies the group's cell store type and
            // gets its own read/write access before being added.
            Var_Pbar = new SlaveVar_Float(202774u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Барометрическое давление", "МПа", null);
            Var_Pbar.CellStoreType = m_DiapSettings.CellStoreType;
            Var_Pbar.SetReadWriteAccess(true, true);
            m_DiapSettings.AddVariable(Var_Pbar);
            // The pulse weight is also kept in m_Var_PulseWidth.
            m_DiapSettings.AddVariable(m_Var_PulseWidth = new SlaveVar_Float(202776u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Вес импульса", "м³/Имп", null));
            // Ties the group to settings-database identifier 4.
            m_DiapSettings.SetIdentifierOfSettingsDB(4u, null);
            GroupsOfVariables.Add(m_DiapSettings);
            #endregion Range settings

            // Password-management and device-test groups are built last, so they are present in
            // GroupsOfVariables when the restore scan below runs.
            MakeGroup_ManagePasswords(ver, swApp, false);
            MakeGroup_DeviceTesting(ver, swApp);

            // Register addresses whose values are not written back when saved device values are
            // restored.
            SortedSet<uint> dontRestoreAddresses = new SortedSet<uint>
            {
                200724u,
                200805u,
                200821u,
                200823u,
                201216u,
                201217u,
                201218u
            };
            // Scans every variable in every group built so far and flags those whose start address
            // is in the set; a variable at an address in no group is simply not found.
            for (int groupIndex = 0; groupIndex < GroupsOfVariables.Count; groupIndex++)
            {
                for (int varIndex = 0; varIndex < GroupsOfVariables[groupIndex].VariablesCount; varIndex++)
                {
                    ASlaveVariable variable = GroupsOfVariables[groupIndex].VariablesList[varIndex];
                    // Only the start address is compared, so a multi-word variable is flagged only
                    // if its first register is listed.
                    if (dontRestoreAddresses.Contains(variable.LinearBeginAddress))
                    {
                        variable.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                    }
                }
            }
            // Header variables are refreshed every 2500 ms.
            auto_HeaderVariables.UpdatePeriod_MS = 2500;
        }
        #endregion Overrides

        #region Cообщение генерации отчётов
        /// <summary>
        /// Report task for this model; it reuses ReportDeviceInfo_VK_ReportServerId and only limits
        /// which devices get a parameter map version.
        /// </summary>
        internal class ReportDeviceInfo_BP20_GFG : ReportDeviceInfo_VK_ReportServerId
        {
            /// <summary>
            /// Passes the device and callbacks straight through to the base report task.
            /// </summary>
            public ReportDeviceInfo_BP20_GFG(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
               : base(src, trBeginCallback, trDoneCallback, tag)
            {
            }

            /// <summary>
            /// Runs when the device reports its identity during the report read.
            /// </summary>
            protected override void SetVersion(string deviceID, string nmzver, string mzver)
            {
                // Cleared first so that a device whose ID does not match ends with no detected map
                // version.
                m_ParamsMapVersionDetected = null;
                // Only an exact match with C_DeviceNameShort lets the base class pick a version
                // from nmzver and mzver.
                if (deviceID == C_DeviceNameShort)
                {
                    base.SetVersion(deviceID, nmzver, mzver);
                }
            }
        }
        #endregion

        #region Archives and Reports
        /// <summary>
        /// Report reading uses the model-specific report task above.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, Object tag)
        {
            return new ReportDeviceInfo_BP20_GFG(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Archive info is read with MyHPTask_ReadDataArchiveInfo_Uni; the callbacks and tag go
        /// straight through.
        /// </summary>
        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, Object tag)
        {
            return new MyHPTask_ReadDataArchiveInfo_Uni(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Event logs offered depend on the firmware in use; the C_VER_4_03 threshold matches the
        /// one in GetTask_PrepareReadArchive_Event.
        /// </summary>
        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        {
            get
            {
                if (this.UsedFWVersionId >= Device_BP20Uni.C_VER_4_03)
                    return Device_BP20_GFG_Ep.m_SupportedEvents_after43;
                return Device_BP20_GFG_Ep.m_SupportedEvents;
            }
        }

        /// <summary>
        /// The same static array is returned for every firmware version.
        /// </summary>
        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
        {
            get
            {
                return Device_BP20_GFG_Ep.m_SupportedArchives;
            }
        }

        /// <summary>
        /// Builds a new read-only variable list for one archive record and hands back its owning
        /// group through recordContainer. Both the list and the group must travel together into
        /// GetTasksForReadArchive_Data. Scaling depends on archiveType, while the tooltips and
        /// report roles (sum, mean, OR, duration, hidden) are the same for every type.
        /// </summary>
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out Object recordContainer)
        {
            // Set first so that recordContainer always has a value before the method returns.
            recordContainer = null;
            SlaveVar_Flags AT11_ArchiveFlagsVar = null;
            SlaveVar_Integer AT11_MassSumVar = null;
            SlaveVar_Integer AT11_MassVar = null;
            SlaveVar_Integer AT11_MassRcvdVar = null;

            // A fresh group per call; variables from earlier calls are never reused.
            GroupOfVariables AT11_ArchRecordVarGroup = new GroupOfVariables(SegmentCellType.Word, 3, 2);
            // The caller receives the same group object that owns the returned variables.
            recordContainer = AT11_ArchRecordVarGroup;

            // Record timestamp; its address 8195 lies outside the 2048xx range used by the other
            // record fields.
            SlaveVar_DateTime AT11_DateTimeVar = new SlaveVar_DateTime(8195u, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_BP20Uni.m_InitOptions_Reg, "Дата/время записи", null);
            AT11_ArchRecordVarGroup.AddVariables(AT11_DateTimeVar);

            SlaveVar_Integer AT11_VAWordQsVar_1;
            // List order is not address order: working volumes 204807, 204811, 204815 come before
            // standard volumes 204809, 204813, 204817, so the columns follow this list rather than
            // the register layout.
            AT11_ArchRecordVarGroup.AddVariable(AT11_VAWordQsVar_1 = new SlaveVar_Integer(204807u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Объем рабочий", Device_BP20Uni.measUnitVolume_m3, Device_BP20Uni.VolumePrecisionStr));
            SlaveVar_Integer AT11_VAWordQtVar_2;
            AT11_ArchRecordVarGroup.AddVariable(AT11_VAWordQtVar_2 = new SlaveVar_Integer(204811u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Объем восстановленный рабочий", Device_BP20Uni.measUnitVolume_m3, Device_BP20Uni.VolumePrecisionStr));
            SlaveVar_Integer AT11_VAWordQsmnVar_3;
            AT11_ArchRecordVarGroup.AddVariable(AT11_VAWordQsmnVar_3 = new SlaveVar_Integer(204815u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Объем суммарный рабочий", "м³", null));
            SlaveVar_Integer AT11_VAWordQstVar_4;
            // The interval standard volume and the restored standard volume use the shared volume
            // unit and precision; the cumulative totals use plain "м³".
            AT11_ArchRecordVarGroup.AddVariable(AT11_VAWordQstVar_4 = new SlaveVar_Integer(204809u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Объем стандартный", Device_BP20Uni.measUnitVolume_m3, Device_BP20Uni.VolumePrecisionStr));
            SlaveVar_Integer AT11_VAWordQsVarV3_5;
            AT11_ArchRecordVarGroup.AddVariable(AT11_VAWordQsVarV3_5 = new SlaveVar_Integer(204813u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Объем восстановленный стандартный", Device_BP20Uni.measUnitVolume_m3, Device_BP20Uni.VolumePrecisionStr));
            SlaveVar_Integer AT11_VAWordQstmnVar_6;
            AT11_ArchRecordVarGroup.AddVariable(AT11_VAWordQstmnVar_6 = new SlaveVar_Integer(204817u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Объем суммарный стандартный", "м³", null));

            // The float fields from 204831 to 204837 sit two words apart.
            AT11_ArchRecordVarGroup.AddVariable(new SlaveVar_Float(204831u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Коэффициент сжимаемости", null, null));
            SlaveVar_Float AT11_PabsVar;
            AT11_ArchRecordVarGroup.AddVariable(AT11_PabsVar = new SlaveVar_Float(204833u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Давление (абс)", "МПа", "G4"));
            SlaveVar_Float AT11_TVar;
            AT11_ArchRecordVarGroup.AddVariable(AT11_TVar = new SlaveVar_Float(204835u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Температура", "°C", "N1"));
            AT11_ArchRecordVarGroup.AddVariable(new SlaveVar_Float(204837u, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Коэффициент перевода", null, null));

            SlaveVar_Flags AT11_AlarmCodeVar;
            AT11_ArchRecordVarGroup.AddVariable(AT11_AlarmCodeVar = new SlaveVar_Flags(204839u, SlaveVar_Flags.ValueTypes.F_UInt32, Device_BP20Uni.m_InitOptions_Reg, "Код нештатной ситуации", 0, m_ArchiveAlarmCodesBitsImpl));
            // UInt16 point count at 204841; the alarm-time counters start right after it.
            AT11_ArchRecordVarGroup.AddVariable(new SlaveVar_Integer(204841u, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Количество точек", null, null));

            // Names for 15 alarm-time counters, in register order; the index in this array sets
            // each counter's address.
            string[] alarmTimeNames =
            {
                "Время НС (Общий бит НС от ПП)",
                "Время НС (Нет питания)",
                "Время НС (Нет связи)",
                "Время НС (Q > Qmax или Qotc <= Q <= Qmin)",
                "Время НС (Т > Tmax или T < Tmin)",
                "Время НС (P > 1.1 * Pmax или P < Pmin)",
                "Время НС (Vs > Vs max или Vs < Vs min)",
                "Время НС (Vp > Vp max или Vp < Vp min)",
                "Время НС (0х01000000)",
                "Время НС (0х02000000)",
                "Время НС (0х04000000)",
                "Время НС (0х08000000)",
                "Время НС (0х10000000)",
                "Время НС (0х20000000)",
                "Время НС (НС по расчёту Ксж)"
            };
            // Example: alarmIndex 0 gives 204842 and alarmIndex 14 gives 204856. The common alarm
            // time then takes 204857, so adding a name here would collide with it.
            for (int alarmIndex = 0; alarmIndex < alarmTimeNames.Length; alarmIndex++)
            {
                // Every counter gets nsTimeMeasUnitStr as its unit, which is how the time rescaler
                // further down finds them.
                AT11_ArchRecordVarGroup.AddVariable(new SlaveVar_Integer(204842u + (uint)alarmIndex, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, alarmTimeNames[alarmIndex], Device_BP20Uni.nsTimeMeasUnitStr, null));
            }
            SlaveVar_Integer AT11_AlarmTimeCommonVar;
            // The common alarm-time counter also uses nsTimeMeasUnitStr, so it is rescaled with
            // the others; it is the only one kept in a local for report flags.
            AT11_ArchRecordVarGroup.AddVariable(AT11_AlarmTimeCommonVar = new SlaveVar_Integer(204857u, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС (Общий бит НС)", Device_BP20Uni.nsTimeMeasUnitStr, null));

            // 16-bit archive flags word, named by C_ArchiveFlags and labelled from
            // m_ArchiveFlagsCodesBitsImpl; it is hidden from reports further down.
            AT11_ArchRecordVarGroup.AddVariable(AT11_ArchiveFlagsVar = new SlaveVar_Flags(204858u, SlaveVar_Flags.ValueTypes.F_UInt16, Device_BP20Uni.m_InitOptions_Reg, Device_BP20Uni.C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl));

            // The three mass fields are created before being added so that the rescaler and report
            // flags can reach them.
            AT11_MassSumVar = new SlaveVar_Integer(204859u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Накопленная масса", "кг", null);
            AT11_MassVar = new SlaveVar_Integer(204863u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Масса", "кг", "N3");
            AT11_MassRcvdVar = new SlaveVar_Integer(204867u, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Восстановленная масса", "кг/ч", "N3");
            AT11_ArchRecordVarGroup.AddVariable(AT11_MassSumVar);
            AT11_ArchRecordVarGroup.AddVariable(AT11_MassVar);
            AT11_ArchRecordVarGroup.AddVariable(AT11_MassRcvdVar);

            // The list reference is taken from the group, so the loops below and the caller all
            // work on the group's own variables.
            List<ASlaveVariable> varsForArchRecord = AT11_ArchRecordVarGroup.VariablesList;
            // Every record field is read as word cells and is read-only, whatever the constructor
            // arguments implied.
            foreach (ASlaveVariable variable in varsForArchRecord)
            {
                variable.CellStoreType = SegmentCellType.Word;
                variable.SetReadWriteAccess(true, false);
            }

            // For enum value 0 and for Day, interval volumes and masses share one linear rescaler
            // with factor 0.001 and offset 0, for example raw 12345 shown as 12.345. Cumulative
            // totals and the mass total are not rescaled.
            if (archiveType == 0 || archiveType == ArchiveTypeEnum.Day)
            {
                Rescaler_Integer_Linear to_BP20_GFG_RescalerVolume = new Rescaler_Integer_Linear(0.001m, 0.0m);
                AT11_VAWordQsVar_1.MyRescaler = to_BP20_GFG_RescalerVolume;
                AT11_VAWordQstVar_4.MyRescaler = to_BP20_GFG_RescalerVolume;
                AT11_VAWordQtVar_2.MyRescaler = to_BP20_GFG_RescalerVolume;
                AT11_VAWordQsVarV3_5.MyRescaler = to_BP20_GFG_RescalerVolume;
                AT11_MassVar.MyRescaler = to_BP20_GFG_RescalerVolume;
                AT11_MassRcvdVar.MyRescaler = to_BP20_GFG_RescalerVolume;
            }

            // For every archive type except enum value 0, the 16 alarm-time counters are scaled by
            // 60 with zero offset, so a raw 3 shows as 180. Day records therefore get both the
            // volume and the time rescaling.
            if (archiveType != 0)
            {
                // One rescaler instance is shared by all matching counters.
                Rescaler_Integer_Linear to_BP20_GFG_RescalerAlarmTime = new Rescaler_Integer_Linear(60.0m, 0.0m);
                foreach (ASlaveVariable variable in varsForArchRecord)
                {
                    SlaveVar_Integer integerVar = variable as SlaveVar_Integer;
                    // Counters are picked by their unit string, so any other integer variable
                    // given nsTimeMeasUnitStr would be scaled too.
                    if (integerVar != null && variable.MeasUnitStr == Device_BP20Uni.nsTimeMeasUnitStr)
                    {
                        integerVar.MyRescaler = to_BP20_GFG_RescalerAlarmTime;
                    }
                }
            }

            #region ToolTip
            AT11_VAWordQsVar_1.ToolTip = "Vp,\u00A0" + Device_BP20Uni.measUnitVolume_m3;
            AT11_VAWordQstVar_4.ToolTip = "Vст,\u00A0" + Device_BP20Uni.measUnitVolume_m3;
            AT11_VAWordQtVar_2.ToolTip = "Vpв,\u00A0" + Device_BP20Uni.measUnitVolume_m3;
            AT11_VAWordQsVarV3_5.ToolTip = "Vств,\u00A0" + Device_BP20Uni.measUnitVolume_m3;
            AT11_VAWordQsmnVar_3.ToolTip = "Vр,сум,\u00A0" + Device_BP20Uni.measUnitVolume_m3;
            AT11_VAWordQstmnVar_6.ToolTip = "Vст,сум,\u00A0" + Device_BP20Uni.measUnitVolume_m3;
            AT11_PabsVar.ToolTip = "Ра,\u00A0МПа";
            AT11_TVar.ToolTip = "T,\u00A0°C";
            AT11_AlarmCodeVar.ToolTip = "Код\u00A0НС";
            AT11_AlarmTimeCommonVar.ToolTip = "tнс," + Device_BP20Uni.nsTimeMeasUnitStr;
            AT11_MassSumVar.ToolTip = "Mсум, кг";
            AT11_MassVar.ToolTip = "M, " + Device_BP20Uni.measUnitMass_kg;
            AT11_MassRcvdVar.ToolTip = "Mв, " + Device_BP20Uni.measUnitMass_kg;
            #endregion ToolTip

            // Report roles: the timestamp orders records, interval volumes and masses are summed,
            // pressure and temperature are averaged, the alarm code is combined by OR, and the
            // common alarm time is summed as a duration.
            AT11_DateTimeVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;
            AT11_VAWordQsVar_1.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            AT11_VAWordQstVar_4.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            AT11_VAWordQtVar_2.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            AT11_VAWordQsVarV3_5.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            // Absolute pressure and temperature are averaged over the report period, not summed.
            AT11_PabsVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            AT11_TVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            // Alarm codes from all records are combined bit by bit, so any alarm seen in the
            // period shows in the result.
            AT11_AlarmCodeVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;
            // The common alarm time is the only counter marked as an alarm duration; the 15
            // single-bit counters have no report role.
            AT11_AlarmTimeCommonVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            // Both mass fields were assigned above, so this branch runs on every call.
            if (AT11_MassVar != null)
            {
                AT11_MassVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                AT11_MassRcvdVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            }
            // The flags word stays in the record for reading but is hidden from display and
            // reports.
            AT11_ArchiveFlagsVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

            // Returns the group's own list, not a copy.
            return varsForArchRecord;
        }

        /// <summary>
        /// Builds one read task per expected record, stepping from firstRecDT to lastRecDT
        /// inclusive by one period. Example: Hour from 10:00 to 13:00 gives four tasks, for 10, 11,
        /// 12 and 13 o'clock. A start after the end gives an empty list, and a type other than
        /// Hour, Day or Month gives null.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // Each record request times out after 3000 ms.
            const int C_RecordReadTimeout_MS = 3000;

            List<HighPriorityTask> returnValue = new List<HighPriorityTask>();
            bool isUnsupportedType = false;
            bool isFirstRecord = true;
            // The loop stops when the period end is passed or when an unsupported type is found.
            while (firstRecDT <= lastRecDT && !isUnsupportedType)
            {
                // All tasks share the same variable list, so each read overwrites the same
                // variables with the next record.
                MyHPTask_ReadDataArchRecordImpl readRecordTask = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, C_RecordReadTimeout_MS, tag);
                readRecordTask.RequestedRecordDateTime = firstRecDT;
                // Only the first task in the chain has IsFirstRecord set.
                readRecordTask.IsFirstRecord = isFirstRecord;
                returnValue.Add(readRecordTask);
                isFirstRecord = false;

                // The calendar step follows the record type; AddMonths keeps the day of month
                // where it can, so a start on the 31st lands on the last day of shorter months.
                switch (_ArchRecordType)
                {
                    case ArchiveTypeEnum.Hour:
                        firstRecDT = firstRecDT.AddHours(1);
                        break;
                    case ArchiveTypeEnum.Day:
                        firstRecDT = firstRecDT.AddDays(1);
                        break;
                    case ArchiveTypeEnum.Month:
                        firstRecDT = firstRecDT.AddMonths(1);
                        break;
                    // For any other type the loop ends after one task, and the whole list is
                    // dropped in favour of null below.
                    default:
                        isUnsupportedType = true;
                        break;
                }
            }
            // Callers get either the full list or null, never a partial one.
            if (!isUnsupportedType)
                return returnValue;
            return null;
        }

        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // No preparation step is needed before reading data archives.
            return null;
        }

        /// <summary>
        /// Picks the info task that finds which event records fall in the requested dates;
        /// GetTasksForReadArchive_Event later reads the records based on what that task found.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            HighPriorityTask returnValue = null;
            // The change log on firmware from C_VER_4_03 uses the fw403 task, which takes both
            // range ends. Every other log, and the change log on older firmware, uses the task
            // that takes only dateBegin.
            if (_EventsRecordType == EventTypeEnum.Changes_ByDateTime && this.UsedFWVersionId >= Device_BP20Uni.C_VER_4_03)
            {
                // ArchiveTypeEnum.NotSet is passed because this request is for an event log, not a
                // data archive.
                returnValue = new MyHPTask_ReadEventArchiveInfoByDate_fw403(this, _EventsRecordType, ArchiveTypeEnum.NotSet, dateBegin, dateEnd, trBeginCallback, trDoneCallback);
            }
            else
            {
                returnValue = new MyHPTask_ReadEventArchiveInfoByDate(this, _EventsRecordType, dateBegin, trBeginCallback, trDoneCallback);
            }
            // The tag is set after construction because neither constructor takes it.
            returnValue.Tag = tag;
            return returnValue;
        }

        /// <summary>
        /// Turns a completed info task into a chain of record-read tasks, each built from the one
        /// before it so they run in sequence. It returns null when the info task is of neither
        /// known type or found no records.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            // The fw403 path reads at most 5 records per request.
            const int C_MaxRecordsPerRequest = 5;

            List<HighPriorityTask> returnValue = null;
            // The chain starts from the info task itself, so the first read depends on its result.
            HighPriorityTask previousTask = eventArchInfoTaskRef;

            MyHPTask_ReadEventArchiveInfoByDate infoByDateTask = eventArchInfoTaskRef as MyHPTask_ReadEventArchiveInfoByDate;
            // The older info task reports a record count, and one read task is made per record.
            if (infoByDateTask != null && infoByDateTask.ToReadRecordsCnt != 0u)
            {
                returnValue = new List<HighPriorityTask>((int)infoByDateTask.ToReadRecordsCnt);
                // Example: ToReadRecordsCnt 3 gives three tasks, each built from the one before.
                for (uint recordIndex = 0u; recordIndex < infoByDateTask.ToReadRecordsCnt; recordIndex++)
                {
                    // Each task receives its predecessor, so the chain order is the read order.
                    MyHPTask_ReadEventArchiveRecord_Impl readRecordTask = new MyHPTask_ReadEventArchiveRecord_Impl(previousTask);
                    returnValue.Add(readRecordTask);
                    previousTask = readRecordTask;
                }
            }

            MyHPTask_ReadEventArchiveInfoByDate_fw403 infoByDateTask403 = eventArchInfoTaskRef as MyHPTask_ReadEventArchiveInfoByDate_fw403;
            // The fw403 info task gives a start index and a count; records are read in index
            // batches.
            if (infoByDateTask403 != null && infoByDateTask403.m_QuantityOfRecords != 0)
            {
                returnValue = new List<HighPriorityTask>(infoByDateTask403.m_QuantityOfRecords);
                // The batches cover indexes from m_FirstIndexOfSubDiapazon up to but not including
                // endIndex.
                int firstIndex = infoByDateTask403.m_FirstIndexOfSubDiapazon;
                // Example: start 10, count 12 gives endIndex 22 and batches [10,15), [15,20),
                // [20,22), so three tasks.
                int endIndex = firstIndex + infoByDateTask403.m_QuantityOfRecords;
                while (firstIndex < endIndex)
                {
                    // The last batch takes whatever is left when fewer than 5 records remain.
                    int recordsInRequest = endIndex - firstIndex;
                    if (recordsInRequest > C_MaxRecordsPerRequest)
                        recordsInRequest = C_MaxRecordsPerRequest;
                    // nextIndex is exclusive and becomes the start of the next batch, so no index
                    // is read twice or skipped.
                    int nextIndex = firstIndex + recordsInRequest;

                    // The batch task reads indexes firstIndex through nextIndex - 1, after its
                    // predecessor.
                    MyHPTask_ReadEventArchiveRecord_Impl_fw43 readRecordsTask = new MyHPTask_ReadEventArchiveRecord_Impl_fw43(previousTask, firstIndex, nextIndex);
                    returnValue.Add(readRecordsTask);
                    previousTask = readRecordsTask;
                    firstIndex = nextIndex;
                }
            }
            // null when neither info task type matched or the record count was zero.
            return returnValue;
        }

        #endregion
    }
}
