/*
 * Describes one gas-meter model to the program by building its register map as objects: single
 * variables, groups of variables and lists, each tied to a device register address. The
 * constructor records the supported firmware version table and the service forms. LoadVersion_2015
 * then fills the device's fields and its GroupsOfVariables and SettingsVarsList. What it adds
 * depends on the firmware verID, on m_Applicable and on OnlyForProducer. For firmware at or above
 * C_DeviceVer_2_24 one password variable gates writes to nearly every group. The nested MyGasMix
 * holds the gas composition registers served through IHasGasMix_v2, and those members return real
 * variables only after LoadVersion_2015 has run GasMix.Init; before that its fields are still
 * null.
 */
using System;
using System.Collections.Generic;
using VK_UTSW_Ver8;
using VK_UTSW_Ver8.GasPropsCalcs;

namespace GALDELIX.DataIO.SlaveDevices.Grands
{
    /// <summary>
    /// The attribute gives the device family Group_UFG, the display name from C_DeviceName and the
    /// feature flags AutoIdentificateFWVer and HasDeviceInfoReport; its first argument is null.
    /// </summary>
    [I_Am_SlaveDeviceImpl(
                        null,
                        AvailableDevicesFamiliesEnum.Group_UFG,
                        Device_GrandUfg.C_DeviceName,
                        FeaturesFlagsEnum.AutoIdentificateFWVer |
                        FeaturesFlagsEnum.HasDeviceInfoReport
                        )]
    class Device_GrandUfg : Device_GrandUni, IHasGasMix_v2
    {
        #region Параметры/справочники ASync_Device
        #endregion Параметры/справочники ASync_Device

        #region GUID/SPI
        // <ID=81481B9A-6E9E-48C8-BB15-D168F4EC58E3>
        internal const string C_DeviceGuidStr = "81481B9A-6E9E-48C8-BB15-D168F4EC58E3";
        /// <summary>
        /// C_DeviceName is passed both to the attribute above and to the base constructor, so both
        /// see the same text.
        /// </summary>
        internal const string C_DeviceName = "Счётчик газа бытовой UFG-H";
        /// <summary>
        /// SetVersion in the nested report class compares the reported device id with this short
        /// name, so editing it changes which reports are accepted.
        /// </summary>
        internal const string C_DeviceNameShort = "UFG-H";
        #endregion

        #region Версии

        // Версии ПО, поддержка функционала
        internal const int C_DeviceVer_2_24 = 224;
		#endregion

        #region Переменные/методы - основные

        /// <summary>
        /// The six range fields are created in LoadVersion_2015 in segment 3 at 0x300B3 to 0x300BD.
        /// The same objects go into the "Диапазоны" group and into the archive-variable array. The
        /// production setup group gets copies made with GetVariableCopy instead.
        /// </summary>
        public SlaveVar_Float Var_MinimumTemperatureC;
        public SlaveVar_Float Var_MaximumTemperatureC;
        public SlaveVar_Float Var_CustomTemperatureC;
        public SlaveVar_Float Var_MinimumPressureMPa;
        public SlaveVar_Float Var_MaximumPressureMPa;
        public SlaveVar_Float Var_CustomPressureMPa;
        /// <summary>
        /// Created at 0x31005 as a 32-bit float labelled in Hz. For OnlyForProducer the same object
        /// is also added to the technical configuration group.
        /// </summary>
        public SlaveVar_Float Var_Freq_ErrOpen;
        /// <summary>
        /// Var_ArchRecord_Ksg and Var_ArchRecord_Kper are the last two fields of an archive record,
        /// at 0x3010A and 0x3010C. They are the only archive record fields declared in this class
        /// rather than inherited.
        /// </summary>
        public SlaveVar_Float Var_ArchRecord_Ksg;
        public SlaveVar_Float Var_ArchRecord_Kper;
        /// <summary>
        /// Null until LoadVersion_2015 first runs. It then holds seven archive record variables in
        /// this order: date, cumulative volume, daily volume, T, P, Ksg, Kper. Each call replaces
        /// it with a fresh array.
        /// </summary>
        public IList<ASlaveVariable> ArchRecordVarsList;

        /// <summary>
        /// Only sets up the firmware table, service instruments and selected version index; no
        /// register variables exist until LoadVersion_2015 runs.
        /// </summary>
        public Device_GrandUfg()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort)
        {
            m_MaxDummyCellsToRead = 10;
            // Версии ПО и конфигурация загрузки
            this.mp_SupportedFWVersions = new KeyValuePair<string, int>[] 
            {
                new KeyValuePair<string, int>("1.0.1.0", C_DeviceVer_2_24),
            };

            // Two service forms are registered, firmware update and load/save of device values.
            // Each is built with the flag true and with an array that holds only C_DeviceVer_2_24.
            List<SlaveDeviceSpecialInstruments> specInstr = new List<SlaveDeviceSpecialInstruments>();
            specInstr.Add( SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_Grand_v2), true, new int[] { C_DeviceVer_2_24 }) );
            specInstr.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormLoadSaveDeviceValues_v3), true, new int[] { C_DeviceVer_2_24 }));
            // The list is built first and then copied into the inherited array field, so the order
            // of the Add calls is the order of the instruments.
            m_SpecialInstruments = specInstr.ToArray();

            m_UsedFWverIndex = 0;
        }


        /// <summary>
        /// Each call builds a new report task bound to this device, passing the two callbacks and
        /// the tag through unchanged.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag
            )
        {
            return new ReportDeviceInfo_GrandUFG(this, trBeginCallback, trDoneCallback, tag);
        }


        /// <summary> Загрузочный блок данных </summary>
        protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
        {
            #region Техн. инициализация

            // The method can be run again for another verID, so it begins from a known state.
            // Var_PressureADCRead is created again only inside the producer-only pressure
            // calibration block; otherwise it stays null, which the null check near the end of
            // that block relies on. SettingsVarsList is cleared here and then refilled with the
            // configuration, range and network variables.
            Var_PressureADCRead = null;
            this.SettingsVarsList.Clear();

            // Stays null unless the firmware is at least 224; only that branch builds the password
            // group.
            GroupOfVariables writeParamsPasswordGrp = null;
            // Example: verID 224 takes this branch and creates a new password hash register; any
            // lower verID, such as 223, takes the else branch and keeps the existing
            // writeParamsPasswordVar.
            if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
            {
                // The hash register at 0x3008A becomes writeParamsPasswordVar. Every later group
                // built for this version uses it as its password variable, and
                // IHasGasMix_v2.PasswordVariableRef returns it too.
                m_PasswordHash = new SlaveVar_Integer(0x3008A, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Текущий пароль для доступа (хэш-код)", null, null);
                m_PasswordHash.CellStoreType = SegmentCellType.Word;
                writeParamsPasswordVar = m_PasswordHash;
                // The group's segment is 3, which matches the 0x3xxxx addresses of its five
                // registers: 0x3008A, 0x3008C, 0x3008D, 0x3008F and 0x30091.
                writeParamsPasswordGrp = new GroupOfVariables(m_PasswordHash.CellStoreType, (ushort)3, "Новые пароли");
                writeParamsPasswordGrp.AddVariable(m_PasswordHash);
                writeParamsPasswordGrp.AddVariable(this.m_AccessLevel_newPwd = new SlaveVar_Integer(0x3008C, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Уровень доступа для нового пароля", null, null));
                writeParamsPasswordGrp.AddVariable(this.m_NewPassword1 = new SlaveVar_Integer(0x3008D, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Новый пароль заданного уровня (хэш-код)", null, null));
                writeParamsPasswordGrp.AddVariable(this.m_NewPassword2 = new SlaveVar_Integer(0x3008F, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Подтверждение нового пароля при записи (хэш-код)", null, null));
                // В 2-ом ТОМе написано, что это нужно писать сразу же, равнозначно сохранению паролей. Так эта переменая будет записываться вместе с парольной.
                writeParamsPasswordGrp.AddVariable(this.m_AccessLevel_curPwd = new SlaveVar_Integer(0x30091, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Уровень доступа для текущего пароля", null, null));

                // The group is opened for read and write first; the four per-variable calls below
                // then narrow it, so they must stay after this line. The hash and both new
                // password values become write-only, and the current access level becomes
                // read-only.
                writeParamsPasswordGrp.SetReadWriteAccess(true, true);
                // Marks the whole password group DontRestore, both as a group and as individual
                // variables.
                writeParamsPasswordGrp.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

                m_PasswordHash.SetReadWriteAccess(false, true);
                m_NewPassword1.SetReadWriteAccess(false, true);
                m_NewPassword2.SetReadWriteAccess(false, true);
                m_AccessLevel_curPwd.SetReadWriteAccess(true, false);

                // The group is shown only when OnlyForProducer is set, yet its variables are still
                // created, and the hash still gates writes for every other group.
                if (OnlyForProducer)
                {
                    this.GroupsOfVariables.Add(writeParamsPasswordGrp);
                }

                // Set on the shared password variable itself, so it carries DontRestore even when
                // the group above was not added to GroupsOfVariables.
                writeParamsPasswordVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
            }
            else
            {
                // For older firmware this method does not create the password variable. It only
                // makes the existing writeParamsPasswordVar write-only and Word-stored, and it is
                // still passed to GasMix.Init and to the debug group below.
                writeParamsPasswordVar.SetReadWriteAccess(false, true);
                writeParamsPasswordVar.CellStoreType = SegmentCellType.Word;
            }

            // Прогрев
            string s = WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Азот);
            s = WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.ДиоксидУглерода);

            // The GasMix getter creates MyGasMix on first use. Init then rebuilds all of its
            // register variables and binds each one to writeParamsPasswordVar, so this call must
            // come after the password branch above.
            GasMix.Init(m_InitOptions_Reg, writeParamsPasswordVar);

            // The 64-bit serial number register at 0x31001. Later it is forced to Word storage
            // with read and write, and it is shared with the technical and production groups.
            this.Var_WorkNumber64 = new SlaveVar_Integer(0x31001, Device_GrandUni.S_UInt64Type, m_InitOptions_Reg, "Заводской номер", null, null);
            // The minimum/maximum/custom temperature and pressure registers are at 0x300B3 to
            // 0x300BD. Maximum pressure (0x300B9) comes before custom (0x300BB) and minimum
            // (0x300BD) in address order.
            this.Var_MinimumTemperatureC = new SlaveVar_Float(0x300B3, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Минимальная температура", "°C", null);
            this.Var_MaximumTemperatureC = new SlaveVar_Float(0x300B5, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Максимальная температура", "°C", null);
            this.Var_CustomTemperatureC = new SlaveVar_Float(0x300B7, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Договорная температура", "°C", null);
            this.Var_MinimumPressureMPa = new SlaveVar_Float(0x300BD, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Минимальное давление", "МПа", null);
            this.Var_MaximumPressureMPa = new SlaveVar_Float(0x300B9, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Максимальное давление", "МПа", null);
            this.Var_CustomPressureMPa = new SlaveVar_Float(0x300BB, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Договорное давление", "МПа", null);
            this.Var_Freq_ErrOpen = new SlaveVar_Float(0x31005, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Граничная частота", "Гц", null);
            // The two archive init registers, 0x31000 and 0x3100C, are UInt16. They are later
            // added to the technical group and copied into the production group.
            this.Var_ArchivesInit = new SlaveVar_Integer(0x31000, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "инициализация архивов", null, null);
            this.Var_ArchiveOfEventsInit = new SlaveVar_Integer(0x3100C, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "инициализация архива событий", null, null);
            // Keys are the raw values written to register 0x3100E and map to the shown labels.
            // Firmware below 224 offers only the first two. The SortedList orders by key, so for
            // 224 the choices come out as 0x0000, 0x000A, 0x000F, 0x0019, 0x0101, 0x1105, 0x7711,
            // whatever the Add order.
            SortedList<long, string> slResetOpts = new SortedList<long, string>();
            slResetOpts.Add(0x0000, "Нет действия");
            slResetOpts.Add(0x0101, "Сброс значений");
            if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
            {
                // 2.24
                slResetOpts.Add(0x000A, "Сброс счётчиков выхода на связь");
                slResetOpts.Add(0x000F, "Сброс счётчиков срабатывания клапана");
                slResetOpts.Add(0x0019, "Сброс счетчиков перезагрузок");
                slResetOpts.Add(0x7711, "Сброс настроек");
                slResetOpts.Add(0x1105, "Сброс метрологических таблиц");
            }
            // E_UInt16 enum built from the version-dependent option list above, so the set of
            // choices is fixed when LoadVersion_2015 runs.
            this.Var_ResetVolume = new SlaveVar_Enums(0x3100E, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Сброс счётчика", slResetOpts);

            /// Переменные архивов
            this.Var_ArchRecord_DateTime = new SlaveVar_DateTime(0x30100, SlaveVar_DateTime.ValueTypes.Date_SpiGr, m_InitOptions_Reg, "Дата архивной записи", null);
            // The archive record fields follow the date at 0x30100, two addresses apart: 0x30102,
            // 0x30104, 0x30106, 0x30108, then Ksg and Kper at 0x3010A and 0x3010C.
            this.Var_ArchRecord_SumVolume_L = new SlaveVar_Integer(0x30102, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Vнак", "л", null);
            this.Var_ArchRecord_DayVolume_L = new SlaveVar_Integer(0x30104, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Vсут", "л", null);
            this.Var_ArchRecord_T_C = new SlaveVar_Float(0x30106, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "T", "°C", null);
            this.Var_ArchRecord_P_MPa = new SlaveVar_Float(0x30108, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "P", "МПа", null);
            this.Var_ArchRecord_Ksg = new SlaveVar_Float(0x3010A, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Ксж", null, null);
            this.Var_ArchRecord_Kper = new SlaveVar_Float(0x3010C, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Кпер", null, null);

            // Groups all eighteen variables created above so the loop below can set one storage
            // type and access mode on them together.
            ASlaveVariable[] ArchVars = new ASlaveVariable[]
            { 
                 Var_WorkNumber64,
                 Var_MinimumTemperatureC,
                 Var_MaximumTemperatureC,
                 Var_CustomTemperatureC,
                 Var_MinimumPressureMPa,
                 Var_MaximumPressureMPa,
                 Var_CustomPressureMPa,
                 Var_Freq_ErrOpen,
                 Var_ArchiveOfEventsInit,
                 Var_ResetVolume,
                 Var_ArchivesInit,
                 Var_ArchRecord_DateTime,
                 Var_ArchRecord_SumVolume_L,
                 Var_ArchRecord_DayVolume_L,
                 Var_ArchRecord_T_C,
                 Var_ArchRecord_P_MPa,
                 Var_ArchRecord_Ksg,
                 Var_ArchRecord_Kper
            };
            // Runs after every constructor above, so for all eighteen it overrides the access that
            // m_InitOptions_Reg gave them. Each ends up Word-stored, readable and writable.
            for (int i = 0; i < ArchVars.Length; i++)
            {
                ArchVars[i].CellStoreType = SegmentCellType.Word;
                ArchVars[i].CanRead = true;
                ArchVars[i].CanWrite = true;
            }

            // Only the seven archive record fields, in address order from 0x30100 to 0x3010C; the
            // trailing comma in the initializer adds no element.
            this.ArchRecordVarsList = new ASlaveVariable[] 
            {
                Var_ArchRecord_DateTime,
                Var_ArchRecord_SumVolume_L,
                Var_ArchRecord_DayVolume_L,
                Var_ArchRecord_T_C,
                Var_ArchRecord_P_MPa,
                Var_ArchRecord_Ksg,
                Var_ArchRecord_Kper,
            };

            #endregion

            #region Параметрирование

            // Reused by each AddVariable call below to keep a handle on the variable just added,
            // so its AutoUpdateOptions can be set on the next line.
            ASlaveVariable tmpVar = null;

            #region /* Стандардартный параметр "Текущие значения" - Current Values */
            // 0x40000 >> 16 gives segment 4 for the current values group, and each variable's
            // address is this base plus a register offset.
            uint unix_address = 0x40000;
            GroupOfVariables grpCurrentValues = new GroupOfVariables(SegmentCellType.Word, (ushort)((unix_address) >> 16), "Текущие значения");
            // The block-address register at offset 0 is added only for the Developer application,
            // so other applications start the group at offset 0x01.
            if (m_Applicable == SoftwareApplicationEnum.Developer)
            {
                grpCurrentValues.AddVariable(new SlaveVar_Integer(unix_address, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Адрес блока", null, null));
            }

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Integer(unix_address + 0x01, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Накопленный объем, приведенный к стандартным условиям", "л", null)
                );
            // The last argument numbers the auto-update entries: 1 for standard volume through 16
            // for z. The alarm flags and balance use 0, and standard density (13) is added before
            // working density (12).
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Vсум.ст, л", AutoUpdateAppEnum.AU_WithoutUserView, null, 1);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Integer(unix_address + 0x03, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Рабочий накопленный объем", "л", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Vсум.р, л", AutoUpdateAppEnum.AU_WithoutUserView, null, 2);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x05, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Мгновенный расход по стандартным условиям", "м³/ч", null)
                );
            // The format strings differ by entry: "N4" for flows, pressure, density and
            // compressibility, "N2" for temperature, "N3" for the 64-bit standard volume, and null
            // for the integer counters.
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_Qst, AutoUpdateAppEnum.AU_WithoutUserView, "N4", 3);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x07, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Мгновенный рабочий расход", "м³/ч", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_Qwr, AutoUpdateAppEnum.AU_WithoutUserView, "N4", 4);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x09, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Температура газа", "°C", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_T_C, AutoUpdateAppEnum.AU_WithoutUserView, "N2", 5);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x0B, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Абсолютное давление газа", "МПа", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_Pabs_MPA, AutoUpdateAppEnum.AU_WithoutUserView, "N4", 6);

            // The flags register is shown in hex via "X8" and has no AutoUpdateOptions, unlike the
            // warning flags that follow it.
            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x0D, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Флаги причин выхода на связь", null, "X8")
                );

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Integer(unix_address + 0x0F, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Флаги предупреждений", null, "X8")
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Предупр.", AutoUpdateAppEnum.AU_WithoutUserView, null, 7);

            // The variables are not added in address order: offsets 0x2D to 0x3D come before 0x11
            // and 0x13 to 0x2C. The group receives them in exactly this sequence.
            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x2D, Device_GrandUni.S_Float64Type, m_InitOptions_Reg, "Стандартный суммарный объём", "м³", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_VolSt_F64, AutoUpdateAppEnum.AU_WithoutUserView, "N3", 8);
            
            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x31, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Текущий массовый расход", "кг/ч", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_MassFlow, AutoUpdateAppEnum.AU_WithoutUserView, "N4", 9);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x33, Device_GrandUni.S_Float64Type, m_InitOptions_Reg, "Суммарная масса", "кг", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_MassSum, AutoUpdateAppEnum.AU_WithoutUserView, "N4", 10);

            // Время измерения интегральных данных - Time Stamp
            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Integer(unix_address + 0x37, Device_GrandUni.S_UInt64Type, m_InitOptions_Reg, "Штамп времени", "мс", null)
                );
            // The 64-bit timestamp in milliseconds at 0x40037 is the last 64-bit value in the
            // group; the others are the float64 volume at 0x4002D and mass at 0x40033.
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_VolSt_TS1, AutoUpdateAppEnum.AU_WithoutUserView, null, 11);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x3B, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Плотность при стандартных условиях", "кг/м³", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_StdDencity, AutoUpdateAppEnum.AU_WithoutUserView, "N4", 13);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x3D, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Плотность при рабочих условиях", "кг/м³", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(Device_GrandUni.S_ShortName_CurDencity, AutoUpdateAppEnum.AU_WithoutUserView, "N4", 12);

            // The label array has 32 slots to match the UInt32 flag register. Indexes 10, 11 and
            // 15 to 31 stay null, so only bits 0 to 9 and 12 to 14 get labels.
            string[] slNOSAlarms = new string[32];
            slNOSAlarms[0] = "проблемы с температурой (выход за диапазон)";
            slNOSAlarms[1] = "проблемы с датчиком давления";
            slNOSAlarms[2] = "проблемы с расходом";
            slNOSAlarms[3] = "проблемы с газоанализатором";
            slNOSAlarms[4] = "проблемы со вскрытием";
            slNOSAlarms[5] = "проблемы с валидностью результата KSG";
            slNOSAlarms[6] = "внешнее питание";
            slNOSAlarms[7] = "обрыв импульсного кабеля";
            slNOSAlarms[8] = "проверка обрыва кабеля газосигнализатора";
            slNOSAlarms[9] = "проблемы с температурой (не ответил)";
            slNOSAlarms[12] = "блокировка открытия внешнего клапана";
            slNOSAlarms[13] = "блокировка закрытия внешнего клапана";
            slNOSAlarms[14] = "блокировка включения модема";
            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Flags(unix_address + 0x11, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Флаги нештатных ситуаций", slNOSAlarms)
                );
            // The alarm flags and the balance both use 0 as their auto-update number.
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Тревоги", AutoUpdateAppEnum.AU_WithoutUserView, null, 0);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Integer(unix_address + 0x13, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Баланс абонента", "л", null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Баланс, л", AutoUpdateAppEnum.AU_WithoutUserView, null, 0);

            // Archive start and calibration dates at 0x40015 and 0x40017 are read-only here. The
            // producer-only dates group maps the same offsets in segment 3 (0x30015, 0x30017) as
            // writable.
            grpCurrentValues.AddVariable(
                new SlaveVar_DateTime(unix_address + 0x15, SlaveVar_DateTime.ValueTypes.Date_SpiGr, m_InitOptions_Reg, "Дата начала ведения архива", null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_DateTime(unix_address + 0x17, SlaveVar_DateTime.ValueTypes.Date_SpiGr, m_InitOptions_Reg, "Дата калибровки", null)
                );

            // The three compressibility registers are at 0x40019, 0x4004A and 0x4004C, so the last
            // two sit well past the rest of the block.
            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x19, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "К-т сжимаемости (z/zс)", null, null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("z/zc", AutoUpdateAppEnum.AU_WithoutUserView, "N4", 14);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x4A, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "К-т сжимаемости при стандартных условиях (zс)", null, null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("zc", AutoUpdateAppEnum.AU_WithoutUserView, "N4", 15);

            grpCurrentValues.AddVariable(
                tmpVar = new SlaveVar_Float(unix_address + 0x4C, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "К-т сжимаемости при рабочих условиях (z)", null, null)
                );
            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("z", AutoUpdateAppEnum.AU_WithoutUserView, "N4", 16);

            grpCurrentValues.AddVariable(
                new SlaveVar_Float(unix_address + 0x1B, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "К-т перевода", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x1D, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Количество подключений", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x1E, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Количество успешных подключений", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x1F, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Количество открытий внешнего клапана", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x21, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Количество закрытий внешнего клапана", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x23, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Напряжение батареи под нагрузкой", "мВ", null)
                );

            // Four consecutive UInt16 registers, 0x40028 to 0x4002B, with labels kept as the
            // device names them.
            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x28, 
                    Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "MCC", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x29, 
                    Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "MNC", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x2A,
                    Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "LAC", null, null)
                );

            grpCurrentValues.AddVariable(
                new SlaveVar_Integer(unix_address + 0x2B,
                    Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "CI", null, null)
                );

            // The raw UInt16 is rescaled linearly with factor 0.01 and offset 0, then shown with
            // "N2"; for example a raw 4550 gives 45.50 %.
            SlaveVar_Integer brBtryChrg = new SlaveVar_Integer(unix_address + 0x2C,
                    Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Текущий заряд батареи", "%", "N2");
            brBtryChrg.MyRescaler = new Rescaler_Integer_Linear((decimal)0.01, (decimal)0.0);
            grpCurrentValues.AddVariable(brBtryChrg);

            // Applied once, after every variable has been added, so the whole current values block
            // is readable and not writable.
            grpCurrentValues.SetReadWriteAccess(true, false);
            this.GroupsOfVariables.Add(grpCurrentValues);

            // The first-archive date (0x30083) and archive read register (0x30085) are kept only
            // as fields, not in any group here. They are always readable, and writable unless
            // m_Applicable is CommercialUser.
            Var_ArchRecord_FirstArchDate = new SlaveVar_DateTime(0x30083, SlaveVar_DateTime.ValueTypes.Date_SpiGr, m_InitOptions_Reg, "FirstArch", null);
            Var_ArchRecord_FirstArchDate.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
            Var_ArchRecord_FirstArchDate.CellStoreType = SegmentCellType.Word;


            Var_ArchRecord_ArchRead = new SlaveVar_Integer(0x30085, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "ArchRead", null, null);
            this.Var_ArchRecord_ArchRead.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
            Var_ArchRecord_ArchRead.CellStoreType = SegmentCellType.Word;

            #endregion /* Стандардартный параметр "Текущие значения" - Current Values */

            #region /* Конфигурационные параметры */

            #region Параметры - конфигурационные

            // The base switches to 0x30080; 0x30080 >> 16 gives segment 3, so the group's segment
            // comes from the same base as its addresses.
            unix_address = 0x30080;
            GroupOfVariables grpConfigParams = new GroupOfVariables(SegmentCellType.Word, (ushort)((unix_address) >> 16), "Конфигурационные");

            // The device clock register at 0x30086 is also kept in the Var_DeviceDateTime field.
            grpConfigParams.AddVariable(
                this.Var_DeviceDateTime = new SlaveVar_DateTime(unix_address + 0x06, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время прибора", null)
                );
            SlaveVar_Integer br;
            grpConfigParams.AddVariable(
                br = new SlaveVar_Integer(unix_address + 0x26, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Время работы дисплея после нажатия кнопки", "сек", null)
                );
            // The display timeout gets max 30000, min 10 and default 60 seconds.
            br.SetMaxMinAndDefault("30000", "10", "60");

            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x27, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Максимальный расход", "м³/ч", null)
                );

            grpConfigParams.AddVariable(
                new SlaveVar_Integer(unix_address + 0x29, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Время контроля безопасности после открывания клапана", "сек", null)
                );

            grpConfigParams.AddVariable(
                new SlaveVar_Integer(unix_address + 0x2A, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Интервал между пробами расхода", "сек", null)
                );

            // The replenishable balance at 0x300AB is shown only for OnlyForProducer.
            if (OnlyForProducer)
            {
                grpConfigParams.AddVariable(
                    new SlaveVar_Integer(unix_address + 0x2B, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Пополняемый баланс", null, null)
                    );
            }

            grpConfigParams.AddVariable(
                new SlaveVar_Enums(unix_address + 0x2D, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Управление внешним клапаном", 0, new string[] { "Открыть", "Закрыть" })
                );
            // Keys are raw values for the pulse output mode: 0x0000, 0x0101 and 0x1010.
            SortedList<long, string> workModeOpts = new SortedList<long, string>();
            workModeOpts.Add(0x0000, "Выключен");
            workModeOpts.Add(0x0101, "По раб. объему");
            workModeOpts.Add(0x1010, "По станд. объему");
            grpConfigParams.AddVariable(
                new SlaveVar_Enums(unix_address + 0x2E, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим работы импульсного выхода", workModeOpts)
                );

            // Two pressure constants at 0x300AF and 0x300B1, producer only.
            if (OnlyForProducer)
            {
                grpConfigParams.AddVariable(
                    new SlaveVar_Float(unix_address + 0x2F, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Давление избыточное константа (не используется)", "МПа", null)
                    );

                grpConfigParams.AddVariable(
                    new SlaveVar_Float(unix_address + 0x31, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Давление атмосферное константа", "МПа", null)
                    );
            }

            // 0x30080 + 0x33 = 0x300B3, the same register as Var_MinimumTemperatureC. Likewise
            // 0x35, 0x37, 0x39, 0x3B and 0x3D land on the other five range registers. These are
            // separate objects, so the same device registers can be reached through two different
            // variables.
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x33, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Температура минимальная", "°C", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x35, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Температура максимальная", "°C", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x37, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Температура договорная", "°C", null)
                );


            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x39, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Давление максимальное", "МПа", null)
                );

            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x3B, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Давление договорное", "МПа", null)
                );

            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x3D, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Давление минимальное", "МПа", null)
                );

            // Offsets 0x3F, 0x40, 0x41 and then 0x5E, so the second polling period (0x300DE) is
            // added out of address order, between 0x300C1 and 0x300C2.
            grpConfigParams.AddVariable(
                new SlaveVar_Integer(unix_address + 0x3F, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "BalanceCloseValveFlag", null, null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Integer(unix_address + 0x40, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "BalanceConnectFlag", null, null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Integer(unix_address + 0x41, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Период опроса ДТ (MaxTempCounter)", "сек", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Integer(unix_address + 0x5E, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Период опроса ДД (MaxPressCounter)", "сек", null)
                );

            // T0/T±1 and P0/P±1 sit at 0x300C2 to 0x300C8, and the eight coefficients and
            // parameters after them run from 0x300CA to 0x300DC, two addresses apart.
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x42, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Температура Т0", "°C", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x44, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Температура Т+-1", "°C", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x46, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Давление P0", "МПа", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x48, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Давление P+-1", "МПа", null)
                );

            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x4A, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Коэффициент B0", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x4C, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Коэффициент B1", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x4E, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Коэффициент B2", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x50, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Коэффициент B12", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x52, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Коэффициент B11", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x54, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Коэффициент B22", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x56, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Параметр B", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x58, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Параметр C", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x5A, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Фактор X1 (температура)", "", null)
                );
            grpConfigParams.AddVariable(
                new SlaveVar_Float(unix_address + 0x5C, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Фактор X2 (давление)", "", null)
                );

            // Locals keep the blink-mode variables so their limits can be set once the group has
            // them.
            SlaveVar_Integer item128, item129, item130, item131, item132, item133;
            SlaveVar_Enums item134;
            grpConfigParams.AddVariable(
                item128 = new SlaveVar_Integer(unix_address + (0x5f), Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Время активности дисплея в режиме 'мигания'", "сек", null)
                );
            grpConfigParams.AddVariable(
                item129 = new SlaveVar_Integer(unix_address + (0x62), Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Время погашенного дисплея в режиме 'мигания'", "сек", null)
                );
            grpConfigParams.AddVariable(
                item130 = new SlaveVar_Integer(unix_address + (0x63), Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Час начала режима 'мигания'", null, null)
                );
            grpConfigParams.AddVariable(
                item131 = new SlaveVar_Integer(unix_address + (0x64), Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Минуты начала режима 'мигания'", null, null)
                );
            grpConfigParams.AddVariable(
                item132 = new SlaveVar_Integer(unix_address + (0x65), Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Час окончания режима 'мигания'", null, null)
                );
            grpConfigParams.AddVariable(
                item133 = new SlaveVar_Integer(unix_address + (0x66), Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Минуты окончания режима 'мигания'", null, null)
                );
            grpConfigParams.AddVariable(
                item134 = new SlaveVar_Enums(unix_address + (0x67), SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим 'мигания'", 0, new string[] { "ВЫКЛ", "ВКЛ" })
                );

            // The blink durations need at least 2 seconds, with caps of 600 and 30000. Start/end
            // hours are 0 to 23 and minutes 0 to 59, and null leaves each without a default.
            item128.SetMaxMinAndDefault("600", "2", null);
            item129.SetMaxMinAndDefault("30000", "2", null);
            item130.SetMaxMinAndDefault("23", "0", null);
            item131.SetMaxMinAndDefault("59", "0", null);
            item132.SetMaxMinAndDefault("23", "0", null);
            item133.SetMaxMinAndDefault("59", "0", null);

            // Always readable; writable unless m_Applicable is CommercialUser. The same expression
            // recurs on the later groups.
            grpConfigParams.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
            // Only firmware at or above 224 ties the group to the password hash; older firmware
            // leaves the group's password variable unset here.
            if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
            {
                grpConfigParams.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            }
            this.GroupsOfVariables.Add(grpConfigParams);
            // Every configuration variable, including the producer-only ones added above, goes
            // into SettingsVarsList.
            this.SettingsVarsList.AddRange(grpConfigParams.VariablesList);

            #endregion Параметры - конфигурационные

            #region

            // 0x100B is the register the producer flags variable below reaches as 0x1000 + 0x0B,
            // but this is a separate object kept on DebugMode.
            DebugMode.Var_CtrlReg = new SlaveVar_Integer(0x100B, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Наличие ДД, ДТ, внешнего клапана", null, null);

            #endregion

            #region Параметры - конфигурационные (2)

            if (OnlyForProducer)
            {
                // The addresses here are offsets from 0x1000, and the group's segment is given as
                // 3 directly rather than taken from the base address.
                const int addr = 0x1000;
                GroupOfVariables grpConfigParams2 = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Конфигурационные (техн.)");
                grpConfigParams2.AddVariable(this.Var_WorkNumber64);
                grpConfigParams2.AddVariable(this.Var_Freq_ErrOpen);
                // Sixteen label slots match the F_UInt16 flag register; only bits 0 to 2 are
                // labelled.
                string[] flags = new string[16];
                flags[0] = "Активировать ДД";
                flags[1] = "Активировать ДТ";
                flags[2] = "Активировать внешний клапан";
                grpConfigParams2.AddVariable(new SlaveVar_Flags(addr + 0x0B, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Наличие ДД, ДТ, внешнего клапана", flags));

                // The same variable objects used in the archive array are added again here, so
                // settings made through either place act on one instance.
                grpConfigParams2.AddVariable(this.Var_ArchivesInit);
                grpConfigParams2.AddVariable(this.Var_ArchiveOfEventsInit);
                grpConfigParams2.AddVariable(this.Var_ResetVolume);

                // The set-volume register is at 0x1011 and the battery capacity registers at
                // 0x104F and 0x1051.
                grpConfigParams2.AddVariable(new SlaveVar_Integer(addr + 0x11, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Установить объём", "л", null));
                grpConfigParams2.AddVariable(new SlaveVar_Float(addr + 0x4F, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Ёмкость батареи", "мА*час", null));
                grpConfigParams2.AddVariable(new SlaveVar_Float(addr + 0x51, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Израсходованная ёмкость батареи", "мА*час", null));

                grpConfigParams2.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
                if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
                {
                    grpConfigParams2.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
                this.GroupsOfVariables.Add(grpConfigParams2);
            }
            #endregion

            #region Параметры - даты архиваий, калибровки и т.д.

            if (OnlyForProducer)
            {
                // 0x30000 >> 16 gives segment 3. The two dates sit at 0x30015 and 0x30017, at the
                // same offsets as the read-only dates in the current values group.
                const int addr = 0x30000;
                GroupOfVariables grpConfigParams2 = new GroupOfVariables(SegmentCellType.Word, (ushort)((addr) >> 16), "Конфигурационные (даты)");
                grpConfigParams2.AddVariable(new SlaveVar_DateTime(addr + 0x15, SlaveVar_DateTime.ValueTypes.Date_SpiGr, m_InitOptions_Reg, "Дата начала ведения архива", null));
                grpConfigParams2.AddVariable(new SlaveVar_DateTime(addr + 0x17, SlaveVar_DateTime.ValueTypes.Date_SpiGr, m_InitOptions_Reg, "Дата калибровки", null));

                grpConfigParams2.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
                if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
                {
                    grpConfigParams2.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
                this.GroupsOfVariables.Add(grpConfigParams2);
            }

            {
                // Built for every application, not only for producers. It reuses the range field
                // objects, so a CommercialUser sees them as read-only.
                GroupOfVariables grpLims = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Диапазоны");
                grpLims.AddVariable(Var_MinimumTemperatureC);
                grpLims.AddVariable(Var_MaximumTemperatureC);
                grpLims.AddVariable(Var_CustomTemperatureC);
                grpLims.AddVariable(Var_MinimumPressureMPa);
                grpLims.AddVariable(Var_MaximumPressureMPa);
                grpLims.AddVariable(Var_CustomPressureMPa);
                grpLims.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
                this.GroupsOfVariables.Add(grpLims);
                // The password is set after the group is already in GroupsOfVariables; the group
                // is held by reference, so the assignment still takes effect.
                if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
                {
                    grpLims.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
                this.SettingsVarsList.AddRange(grpLims.VariablesList);
            }


            #endregion

            #region Таблица калибровки
            if (OnlyForProducer)
            {
                //TableQ2F // Таблица задается 2-мя строками по 30 значений (uint) float и тд..
                unix_address = 0x39002;
                // The table starts at 0x39002, and 0x39002 >> 16 gives segment 3. Each AddVariable
                // returns the address for the next value, and the code passes it on to the next
                // call.
                GroupOfVariables grp64 = new GroupOfVariables(SegmentCellType.Word, (ushort)((unix_address) >> 16), "Таблица калибровки 1");
                unix_address = grp64.AddVariable(new SlaveVar_Integer(unix_address, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Кол-во точек калибровки", null, null));

                // i runs from 1 to 30, so the table holds 30 Q/F pairs (60 floats) after the count
                // register, laid out one after another.
                for (int i = 1; i < 31; i++)
                {
                    unix_address = grp64.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Q" + i, "м³/ч", null));
                    unix_address = grp64.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "F" + i, "Гц", null));
                }
                unix_address += 2; // Tmin;
                // This frequency sits after the two-unit gap just skipped, and the address
                // returned here is where the second table starts its own offset.
                unix_address = grp64.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "частота открытия клапана - для первого диапазона", "Гц", null));
                grp64.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
                if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
                {
                    grp64.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
                this.GroupsOfVariables.Add(grp64);
            }
            #endregion

            #region Таблица калибровки (2)
            if (OnlyForProducer)
            {
                //TableQ2F // Таблица задается 2-мя строками по 30 значений (uint) float и тд..
                unix_address += 2;
                GroupOfVariables grp65 = new GroupOfVariables(SegmentCellType.Word, (ushort)((unix_address) >> 16), "Таблица калибровки 2");
                unix_address = grp65.AddVariable(new SlaveVar_Integer(unix_address, Device_GrandUni.S_UInt32Type, m_InitOptions_Reg, "Кол-во точек калибровки", null, null));

                for (int i = 1; i < 31; i++)
                {
                    unix_address = grp65.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Q" + i, "м³/ч", null));
                    unix_address = grp65.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "F" + i, "Гц", null));
                }
                unix_address += 2; // Tmin;
                // Same layout as table 1: a count, 30 Q/F pairs, a two-unit gap, then the valve
                // closing frequency for the second range.
                unix_address = grp65.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "частота закрытия клапана - для второго диапазона", "Гц", null));
                grp65.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);

                if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
                {
                    grp65.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
                this.GroupsOfVariables.Add(grp65);
            }
            #endregion

            #region Калибровка давления
            if (OnlyForProducer)
            {
                // Calibration mode and the ADC reading use 0x2000 and 0x2001, with the group
                // segment given as 3 directly. The instantaneous pressure is at 0x2000 + 0x1F =
                // 0x201F.
                unix_address = 0x2000;
                GroupOfVariables calibrPressureGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Канал давления: калибровка");

                // Keys are raw values for the calibration mode register: 0x0000 for off and 0x0101
                // for on.
                SortedList<long, string> valveOpts = new SortedList<long, string>();
                valveOpts.Add(0x0000, "ВЫКЛ");
                valveOpts.Add(0x0101, "ВКЛ");
                calibrPressureGroup.AddVariable(
                    new SlaveVar_Enums(unix_address, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим калибровки", valveOpts)
                    );
                calibrPressureGroup.AddVariable(
                    Var_PressureADCRead = new SlaveVar_Float(unix_address + 1, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "PressureADCRead", null, null)
                    );
                Var_PressureADCRead.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Padc", AutoUpdateAppEnum.AU_ACCTableAndTrends, null, 0);
              

                // The offset register is built at absolute address 0xE0, not derived from
                // unix_address.
                calibrPressureGroup.AddVariable(
                    Var_PressureADCoffset = new SlaveVar_Float(0xe0, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Pсмещения", null, null)
                    );
                Var_PressureADCoffset.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Pсмещ", AutoUpdateAppEnum.AU_ACCTableAndTrends, null, 0);

                calibrPressureGroup.AddVariable(
                    Var_PressureMgnValue = new SlaveVar_Float(unix_address + 0x1F, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Мгновенное значение давления", null, null)
                    ); // Pmgn
                Var_PressureMgnValue.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Pмгн", AutoUpdateAppEnum.AU_ACCTableAndTrends, null, 0);
                // This read-only setting comes before the group-wide access call below.
                Var_PressureMgnValue.SetReadWriteAccess(true, false);

                // Seven calibration points from 0x32003, each a measured and a reference float
                // added through the address returned by AddVariable, so 14 floats in all.
                unix_address = 0x32003;
                for (int i = 1; i < 8; i++)
                {
                    unix_address = calibrPressureGroup.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, string.Format("Точка {0}. Измеренное прибором", i), "МПа", null));
                    unix_address = calibrPressureGroup.AddVariable(new SlaveVar_Float(unix_address, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, string.Format("Точка {0}. Калибровочное значение", i), "МПа", null));
                }

                calibrPressureGroup.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
                if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
                {
                    calibrPressureGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
                this.GroupsOfVariables.Add(calibrPressureGroup);

                // Runs after the group-wide access call, so these per-variable write flags are
                // applied last: the offset is writable and the ADC reading is not.
                if (this.Var_PressureADCoffset != null)
                {
                    Var_PressureADCoffset.CanWrite = true;
                }
                if (Var_PressureADCRead != null)
                {
                    Var_PressureADCRead.CanWrite = false;
                }
            }
            #endregion Калибровка давления

            #region

            // Collects variables that need their group links cleared once the network group is
            // fully set up; only the close-session register is added to it.
            List<ASlaveVariable> lstItemsForSave2file = new List<ASlaveVariable>();
            GroupOfVariables grp_net = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Выход на связь");
            // The three APN strings take 40 characters each and are built with their own flags
            // rather than m_InitOptions_Reg.
            grp_net.AddVariable(new SlaveVar_String_ACSII(0x31013, 40, true, false, "APN"));
            grp_net.AddVariable(new SlaveVar_String_ACSII(0x31027, 40, true, false, "APN: Логин"));
            grp_net.AddVariable(new SlaveVar_String_ACSII(0x3103B, 40, true, false, "APN: Пароль"));
            grp_net.AddVariable(this.Var_ServerIP = new SlaveVar_IPAddress(0x3009C, SlaveVar_IPAddress.ValueTypes.IpV4, "IP–адрес сервера"));
            grp_net.AddVariable(this.Var_ServerPort = new SlaveVar_Integer(0x3009E, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Порт сервера", null, null));

            // The units of the first two timeouts depend on firmware: "сек" at 224 or above, "мин"
            // below. The third timeout is always labelled "мин".
            string s_minuts = (verID >= Device_GrandUfg.C_DeviceVer_2_24) ? "сек" : "мин";
            SlaveVar_Integer sv_tmWaitConnModem, sv_tmModemContinueSession, sv_tmWaitConnModem2;
            grp_net.AddVariable(sv_tmWaitConnModem = new SlaveVar_Integer(
                0x3009F, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Таймаут соединения с сервером", s_minuts, null)
                );
            grp_net.AddVariable(sv_tmModemContinueSession = new SlaveVar_Integer(
                0x300A0, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Таймаут после первой попытки подключения", s_minuts, null)
                );
            grp_net.AddVariable(sv_tmWaitConnModem2 = new SlaveVar_Integer(
                0x300A1, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Таймаут между попытками подключения (последующие)", "мин", null)
                );
            // Limits apply only at 224 or above: 30 to 600 (default 60), 10 to 43200 (default 300)
            // and 10 to 44640 (default 3000).
            if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
            {
                sv_tmWaitConnModem.SetMaxMinAndDefault("600", "30", "60");
                sv_tmModemContinueSession.SetMaxMinAndDefault("43200", "10", "300");
                sv_tmWaitConnModem2.SetMaxMinAndDefault("44640", "10", "3000");
            }

            grp_net.AddVariable(new SlaveVar_Shedule_Grand(0x300A2, SlaveVar_Shedule_Grand.ValueTypes.GR_UDT1, "Повтор выхода на связь"));

            // Firmware 224 or above adds a reserve server, an update server with the same timeout
            // limits as the main one, its own schedule, and a session close register.
            if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
            {
                grp_net.AddVariable(new SlaveVar_IPAddress(
                    0x300E8, SlaveVar_IPAddress.ValueTypes.IpV4, "IP–адрес резервного сервера"));
                grp_net.AddVariable(new SlaveVar_Integer(
                    0x300EA, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Порт резервного сервера", null, null));
                SlaveVar_Integer sv_tmWaitConnModem_DLMS, sv_tmModemContinueSession_DLMS, sv_tmWaitConnModem2_DLMS;
                grp_net.AddVariable(sv_tmWaitConnModem_DLMS = new SlaveVar_Integer(
                    0x300EB, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Таймаут соединения с сервером обновлений", s_minuts, null)
                    );
                grp_net.AddVariable(sv_tmModemContinueSession_DLMS = new SlaveVar_Integer(
                    0x300EC, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Таймаут после первой попытки подключения к серверу обновлений", s_minuts, null)
                    );
                grp_net.AddVariable(sv_tmWaitConnModem2_DLMS = new SlaveVar_Integer(
                    0x300ED, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Таймаут между попытками подключения к серверу обновлений (последующие)", "мин", null)
                    );

                sv_tmWaitConnModem_DLMS.SetMaxMinAndDefault("600", "30", "60");
                sv_tmModemContinueSession_DLMS.SetMaxMinAndDefault("43200", "10", "300");
                sv_tmWaitConnModem2_DLMS.SetMaxMinAndDefault("44640", "10", "3000");

                grp_net.AddVariable(new SlaveVar_Shedule_Grand(0x300EE, SlaveVar_Shedule_Grand.ValueTypes.GR_UDT2, "Повтор выхода на связь с сервером обновлений"));

                grp_net.AddVariable(new SlaveVar_IPAddress(0x300F2, SlaveVar_IPAddress.ValueTypes.IpV4, "IP–адрес сервера обновлений"));
                grp_net.AddVariable(new SlaveVar_Integer(0x300F4, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Порт сервера обновлений", null, null));
                // Keys are the raw UInt32 values for register 0x30081, which map to the two
                // labels.
                SortedList<long, string> slCntrlOper = new SortedList<long, string>();
                slCntrlOper.Add(0x00000000, "Нет действия");
                slCntrlOper.Add(0x55AAAA55, "Завершить сеанс связи");
                SlaveVar_Enums sv_RegOper = new SlaveVar_Enums(0x30081, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Закрытие соединения", slCntrlOper);
                grp_net.AddVariable(sv_RegOper);
                lstItemsForSave2file.Add(sv_RegOper);
                // Added to grp_net for display, then detached from it as owner and kept in
                // m_Reg_CloseSessionAndConnection.
                sv_RegOper.OwnerGroup = null;
                m_Reg_CloseSessionAndConnection = sv_RegOper;
            }

            // Example: CommercialUser with verID 224 gets a writable group; CommercialUser with
            // 223 gets a read-only one; every other application can always write.
            grp_net.SetReadWriteAccess(true, 
                (m_Applicable == SoftwareApplicationEnum.CommercialUser && verID < Device_GrandUfg.C_DeviceVer_2_24) ? false : true);
            this.GroupsOfVariables.Add(grp_net);

            // The password is set on the group first, and then the loop clears the password
            // variable and owner group on each listed item. So of grp_net's variables, the
            // close-session register ends with neither.
            if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
            {
                grp_net.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                foreach (ASlaveVariable curSVback in lstItemsForSave2file)
                {
                    curSVback.PasswordVariableForWriteGroup = null;
                    curSVback.OwnerGroup = null;
                }
            }
            // The whole network group, the close-session register included, goes into
            // SettingsVarsList.
            this.SettingsVarsList.AddRange(grp_net.VariablesList);
            #endregion

            #region Конфигурация для производства
            // Built only for FirstTune or Developer, so the CommercialUser test on the next line
            // is always false here and the group is always writable. Its entries are copies made
            // by GetVariableCopy rather than the shared field objects.
            if (m_Applicable == SoftwareApplicationEnum.FirstTune || m_Applicable == SoftwareApplicationEnum.Developer)
            {
                GroupOfVariables grpConfigForProducer = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Настройка для производства");
                grpConfigForProducer.SetReadWriteAccess(true, (m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
                grpConfigForProducer.AddVariable(this.Var_WorkNumber64.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_MinimumTemperatureC.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_MaximumTemperatureC.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_CustomTemperatureC.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_MinimumPressureMPa.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_MaximumPressureMPa.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_CustomPressureMPa.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_Freq_ErrOpen.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_ArchiveOfEventsInit.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_ResetVolume.GetVariableCopy());
                grpConfigForProducer.AddVariable(this.Var_ArchivesInit.GetVariableCopy());
                if (verID >= Device_GrandUfg.C_DeviceVer_2_24)
                {
                    grpConfigForProducer.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
                this.GroupsOfVariables.Add(grpConfigForProducer);
            }

            #endregion Конфигурация для производства

            // The debug substitution registers are 0x3003F, 0x30041, 0x30043 and 0x30045.
            DebugMode.Debug_Qwork = new SlaveVar_Float(0x3003F, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Подстановка расхода", "м³/ч", null);
            DebugMode.Debug_T = new SlaveVar_Float(0x3003F + 2, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Подстановка температуры", "°С", null);
            DebugMode.Debug_P = new SlaveVar_Float(0x3003F + 4, Device_GrandUni.S_Float32Type, m_InitOptions_Reg, "Подстановка давления", "МПа", null);
            DebugMode.Debug_Flags = new SlaveVar_Integer(0x3003F + 6, Device_GrandUni.S_UInt16Type, m_InitOptions_Reg, "Флаги управления", null, null);

            // Unlike the other groups, the debug group is writable and tied to
            // writeParamsPasswordVar for every firmware version.
            DebugMode.WriteParamsPasswordVar = writeParamsPasswordVar;
            DebugMode.m_DebugMode_Grp = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Режим отладки");
            DebugMode.m_DebugMode_Grp.AddVariables(
                DebugMode.Debug_Qwork,
                DebugMode.Debug_T,
                DebugMode.Debug_P,
                DebugMode.Debug_Flags
                );
            DebugMode.m_DebugMode_Grp.SetReadWriteAccess(true, true);
            DebugMode.m_DebugMode_Grp.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            // DontRestore is set on the debug group as well as on the password group.
            DebugMode.m_DebugMode_Grp.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
            this.GroupsOfVariables.Add(DebugMode.m_DebugMode_Grp);

            // The device date/time write variable, when present, is gated by m_PasswordHash rather
            // than by the local writeParamsPasswordVar.
            if (this.m_DeviceDateTime_Write != null)
            {
                this.m_DeviceDateTime_Write.PasswordVariableForWriteGroup = m_PasswordHash;
            }

            #endregion

            #endregion
        }

        #endregion

        #region Отчёт о приборе

        /// <summary>
        /// Limits the device-info report to this model's short name.
        /// </summary>
        internal class ReportDeviceInfo_GrandUFG : ReportDeviceInfo_VK_ReportServerId
        {
            public ReportDeviceInfo_GrandUFG(
                SlaveDevice_UniModbus src,
                TransactionBeginEventDLG trBeginCallback,
                TransactionDoneEventDLG trDoneCallback,
                object tag = null)
                : base(src, trBeginCallback, trDoneCallback, tag)
            {
            }

            protected override void SetVersion(string deviceID, string nmzver, string mzver)
            {
                // Clears the detected version map first, so a report with a different device id
                // leaves it null and makes no base call. With a matching id the base gets the
                // version strings in the order mzver, nmzver.
                m_ParamsMapVersionDetected = null;
                if (deviceID == C_DeviceNameShort)
                {
                    base.SetVersion(deviceID, mzver, nmzver);
                }
            }
        }

        #endregion

        #region Диалог параметров термослоя
        /// <summary>
        /// Created on first access and kept afterwards; its variables stay null until Init runs in
        /// LoadVersion_2015.
        /// </summary>
        internal MyGasMix GasMix
        {
            get
            {
                if (m_GasMix == null)
                {
                    m_GasMix = new MyGasMix();
                }
                return m_GasMix;
            }
        }
        private MyGasMix m_GasMix = null;

        
        
        /// <summary>
        /// Holds the gas composition registers plus the calculator id, density and compressibility
        /// constant, and lists them for password binding.
        /// </summary>
        internal class MyGasMix
        {
            internal ASlaveVariable m_SelectedGasMixCalculatorIdVariable;

            internal SlaveVar_Float m_GasMix_Ksg;
            internal SlaveVar_Float m_GasMix_density;

            internal SlaveVar_Float m_GasMix_Azot;
            internal SlaveVar_Float m_GasMix_CO2;
            internal SlaveVar_Float m_GasMix_Metan;
            internal SlaveVar_Float m_GasMix_Etan;
            internal SlaveVar_Float m_GasMix_Propan;
            internal SlaveVar_Float m_GasMix_Butan1;
            internal SlaveVar_Float m_GasMix_Butan2;
            internal SlaveVar_Float m_GasMix_Pentan1;
            internal SlaveVar_Float m_GasMix_Pentan2;
            internal SlaveVar_Float m_GasMix_Gexan;
            internal SlaveVar_Float m_GasMix_Geptan;
            internal SlaveVar_Float m_GasMix_Octan;
            internal SlaveVar_Float m_GasMix_Nonan;
            internal SlaveVar_Float m_GasMix_Decan;
            internal SlaveVar_Float m_GasMix_Hydrogen;
            internal SlaveVar_Float m_GasMix_Oxigen;
            internal SlaveVar_Float m_GasMix_CO;
            internal SlaveVar_Float m_GasMix_H2O;
            internal SlaveVar_Float m_GasMix_H2S;
            internal SlaveVar_Float m_GasMix_Helium;
            internal SlaveVar_Float m_GasMix_Argon;

            /// <summary>
            /// Init refills this list with all 24 variables in order: calculator id, density, Ksg,
            /// then the 21 components.
            /// </summary>
            internal List<ASlaveVariable> ListOfVariables;
            
            public MyGasMix()
            {
                ListOfVariables = new List<ASlaveVariable>();
            }

            /// <summary>
            /// Builds every variable from the options copy with read and write enabled, then binds
            /// each to the given password variable. Calling it again replaces all the fields and
            /// refills the list.
            /// </summary>
            internal void Init(SlaveVariableInitOptions _InitOptions_Reg, ASlaveVariable writeParamsPasswordVar)
            {
                // GetCopy supplies the options every variable below is built with; read and write
                // are switched on for them here.
                SlaveVariableInitOptions curInitOpts = _InitOptions_Reg.GetCopy();
                curInitOpts.CanRead = true;
                curInitOpts.CanWrite = true;

                uint addr;
                // The calculator id register is 0x33001. Density comes right after it at 0x33002,
                // and the compressibility constant is separate at 0x30099 in segment 3.
                m_SelectedGasMixCalculatorIdVariable = new SlaveVar_Integer(0x33001, Device_GrandUni.S_UInt16Type, curInitOpts, "Номер метода расчёта", null, null);

                this.m_GasMix_density = new SlaveVar_Float(0x33002, Device_GrandUni.S_Float32Type, curInitOpts, "Плотность при С.У.", "кг/м³", "N4");

                this.m_GasMix_Ksg = new SlaveVar_Float(0x30099, Device_GrandUni.S_Float32Type, curInitOpts, "Коэффициент сжимаемости: константа", null, null);

                // The components start at addr + 2: nitrogen at 0x33004 and CO2 at 0x33006, then
                // every two addresses up to argon at 0x33002 + 0x2A = 0x3302C.
                addr = 0x33002;
                this.m_GasMix_Azot = new SlaveVar_Float(addr + 2, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Азот), "мол.%", "N4");
                this.m_GasMix_CO2 = new SlaveVar_Float(addr + 4, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.ДиоксидУглерода), "мол.%", "N4");
                this.m_GasMix_Metan = new SlaveVar_Float(addr + 6, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Метан), "мол.%", "N4");
                this.m_GasMix_Etan = new SlaveVar_Float(addr + 8, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Этан), "мол.%", "N4");
                this.m_GasMix_Propan = new SlaveVar_Float(addr + 0xa, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Пропан), "мол.%", "N4");
                this.m_GasMix_Butan1 = new SlaveVar_Float(addr + 0xc, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Бутан), "мол.%", "N4");
                this.m_GasMix_Butan2 = new SlaveVar_Float(addr + 0xe, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.И_Бутан), "мол.%", "N4");
                this.m_GasMix_Pentan1 = new SlaveVar_Float(addr + 0x10, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Пентан), "мол.%", "N4");
                this.m_GasMix_Pentan2 = new SlaveVar_Float(addr + 0x12, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.И_Пентан), "мол.%", "N4");
                this.m_GasMix_Gexan = new SlaveVar_Float(addr + 0x14, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Гексан), "мол.%", "N4");
                this.m_GasMix_Geptan = new SlaveVar_Float(addr + 0x16, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Гептан), "мол.%", "N4");
                this.m_GasMix_Octan = new SlaveVar_Float(addr + 0x18, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Октан), "мол.%", "N4");
                this.m_GasMix_Nonan = new SlaveVar_Float(addr + 0x1a, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Нонан), "мол.%", "N4");
                this.m_GasMix_Decan = new SlaveVar_Float(addr + 0x1c, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Декан), "мол.%", "N4");
                this.m_GasMix_Hydrogen = new SlaveVar_Float(addr + 0x1e, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Водород), "мол.%", "N4");
                this.m_GasMix_Oxigen = new SlaveVar_Float(addr + 0x20, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Кислород), "мол.%", "N4");
                this.m_GasMix_CO = new SlaveVar_Float(addr + 0x22, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.МоноксидУглерода), "мол.%", "N4");
                this.m_GasMix_H2O = new SlaveVar_Float(addr + 0x24, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Вода), "мол.%", "N4");
                this.m_GasMix_H2S = new SlaveVar_Float(addr + 0x26, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Сероводород), "мол.%", "N4");
                this.m_GasMix_Helium = new SlaveVar_Float(addr + 0x28, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Гелий), "мол.%", "N4");
                this.m_GasMix_Argon = new SlaveVar_Float(addr + 0x2a, Device_GrandUni.S_Float32Type, curInitOpts, WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Аргон), "мол.%", "N4");

                // Clearing first keeps repeated Init calls from adding duplicates.
                ListOfVariables.Clear();
                ListOfVariables.Add(m_SelectedGasMixCalculatorIdVariable);
                ListOfVariables.Add(m_GasMix_density);
                ListOfVariables.Add(m_GasMix_Ksg);
                ListOfVariables.Add(m_GasMix_Azot);
                ListOfVariables.Add(m_GasMix_CO2);
                ListOfVariables.Add(m_GasMix_Metan);
                ListOfVariables.Add(m_GasMix_Etan);
                ListOfVariables.Add(m_GasMix_Propan);
                ListOfVariables.Add(m_GasMix_Butan1);
                ListOfVariables.Add(m_GasMix_Butan2);
                ListOfVariables.Add(m_GasMix_Pentan1);
                ListOfVariables.Add(m_GasMix_Pentan2);
                ListOfVariables.Add(m_GasMix_Gexan);
                ListOfVariables.Add(m_GasMix_Geptan);
                ListOfVariables.Add(m_GasMix_Octan);
                ListOfVariables.Add(m_GasMix_Nonan);
                ListOfVariables.Add(m_GasMix_Decan);
                ListOfVariables.Add(m_GasMix_Hydrogen);
                ListOfVariables.Add(m_GasMix_Oxigen);
                ListOfVariables.Add(m_GasMix_CO);
                ListOfVariables.Add(m_GasMix_H2O);
                ListOfVariables.Add(m_GasMix_H2S);
                ListOfVariables.Add(m_GasMix_Helium);
                ListOfVariables.Add(m_GasMix_Argon);
                // Every listed variable gets the same password variable, including the calculator
                // id.
                for (int i = 0; i < ListOfVariables.Count; i++)
                {
                    ListOfVariables[i].PasswordVariableForWriteGroup = writeParamsPasswordVar;
                }
            }
        }
        #endregion Диалог параметров термослоя

        #region Диалоги тонкой настройки

        /// <summary>
        /// Returns the hash field that LoadVersion_2015 sets in its version 224 branch.
        /// </summary>
        ASlaveVariable IHasGasMix_v2.PasswordVariableRef
        {
            get { return m_PasswordHash; }
        }

        /// <summary>
        /// These constants repeat the id strings in the table below, but GetVariables_ByCalcId
        /// compares against the table, so both must change together.
        /// </summary>
        internal const string C_CONSTK_INDEX = "0";
        internal const string C_GOST2015P2_INDEX = "5";
        internal const string C_GOST2015P3_INDEX = "6";

        /// <summary>
        /// Each entry pairs a label with the calculator id string; entry order is what
        /// GetVariables_ByCalcId relies on, 0 then 5 then 6.
        /// </summary>
        static readonly KeyValuePair<string, string>[] m_NewGasCalcs_2017 = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string, string>("Ксж=Const", "0"),
            new KeyValuePair<string, string>("ГОСТ 30319.2-2015", "5"),
            new KeyValuePair<string, string>("ГОСТ 30319.3-2015", "6")
        };

        KeyValuePair<string, string>[] IHasGasMix_v2.AvailableCalculators
        {
            get { return m_NewGasCalcs_2017; }
        }
        /// <summary>
        /// Goes through the GasMix property, so it creates MyGasMix if needed, but it returns null
        /// until Init has run.
        /// </summary>
        ASlaveVariable IHasGasMix_v2.SelectedCalculatorIdVariableRef
        {
            get { return GasMix.m_SelectedGasMixCalculatorIdVariable; }
        }
        /// <summary>
        /// Matches calcId against the table values; an id other than "0", "5" or "6" gives an empty
        /// list. For "0" it returns Ksg and density.
        /// </summary>
        IList<ASlaveVariable> IHasGasMix_v2.GetVariables_ByCalcId(string calcId)
        {
            List<ASlaveVariable> retLst = new List<ASlaveVariable>();
            if (calcId == m_NewGasCalcs_2017[0].Value)
            {
                retLst.Add(GasMix.m_GasMix_Ksg);
                retLst.Add(GasMix.m_GasMix_density);
            }
            if (calcId == m_NewGasCalcs_2017[1].Value)
            {
                // For "5" it returns nitrogen, CO2 and density.
                retLst.Add(GasMix.m_GasMix_Azot);
                retLst.Add(GasMix.m_GasMix_CO2);
                retLst.Add(GasMix.m_GasMix_density);
            }
            if (calcId == m_NewGasCalcs_2017[2].Value)
            {
                // For "6" it returns 16 components. Nonane, decane, CO, water and H2S are left
                // out, and iso-butane and iso-pentane come before their n- forms.
                retLst.Add(GasMix.m_GasMix_Azot);
                retLst.Add(GasMix.m_GasMix_CO2);
                retLst.Add(GasMix.m_GasMix_Metan);
                retLst.Add(GasMix.m_GasMix_Etan);
                retLst.Add(GasMix.m_GasMix_Propan);
                retLst.Add(GasMix.m_GasMix_Butan2);
                retLst.Add(GasMix.m_GasMix_Butan1);
                retLst.Add(GasMix.m_GasMix_Pentan2);
                retLst.Add(GasMix.m_GasMix_Pentan1);
                retLst.Add(GasMix.m_GasMix_Gexan);
                retLst.Add(GasMix.m_GasMix_Geptan);
                retLst.Add(GasMix.m_GasMix_Octan);
                retLst.Add(GasMix.m_GasMix_Hydrogen);
                retLst.Add(GasMix.m_GasMix_Oxigen);
                retLst.Add(GasMix.m_GasMix_Helium);
                retLst.Add(GasMix.m_GasMix_Argon);
            }
            return retLst;
        }
        Boolean IHasGasMix_v2.IsFullParts(string calcId)
        {
            return false;
        }

        HighPriorityTask IHasGasMix_v2.GetTaskForApplyChanges(
            TransactionBeginEventDLG trBeginCallback,
            TransactionDoneEventDLG trDoneCallback,
            object tag)
        {
            return null;
        }
        #endregion
    }
}
