/*
 * Defines a BP-20 based device that builds its register map for a firmware version and reads
 * archive and event records through queued, multi-step transactions. The constructor fixes the
 * firmware ID list, the tool forms and the shared write-password variable. LoadVersion_2015 then
 * fills GroupsOfVariables with read-only measurement groups and password-protected settings groups
 * whose write access depends on the application mode. Archive reads go through the explicit
 * IHasArchivesAndReports members, which queue a MyHPTask_ReadSingleArchRecord_Impl that first
 * writes the request (channel, type, record number or time) and then reads the record group.
 * Follow-up reads copy their settings from the first task, kept in m_PrevArchTaskRef. The event
 * reader task walks one month's events by writing month and index registers and reading the
 * record, and each follow-up task shares the previous task's variable objects.
 */
using System;
using System.Collections.Generic;

using System.IO.Ports;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.LVG
{
    /// <summary>
    /// Extends Device_BP20Uni with this gauge's register layout and implements
    /// IHasArchivesAndReports explicitly, so the archive members can only be reached through that
    /// interface. The one piece of state shared between calls is m_PrevArchTaskRef, which links a
    /// first archive read to its follow-up reads.
    /// </summary>
    class Device_BP20_LVG : Device_BP20Uni, IHasArchivesAndReports
    {
        /// <summary>Наименование устройства.</summary>
        internal const string C_DeviceName = @"LVG BP-20";
        internal const string C_DeviceGuidStr = @"257D2D85-1A43-446D-93F1-CD59F977F0AC";

        /// <summary>
        /// Passes the GUID string first and the device name twice to the base constructor. It then
        /// sets the version list, the tools and the password variable; LoadVersion_2015 later uses
        /// that password variable for its writable groups.
        /// </summary>
        public Device_BP20_LVG()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceName)
        {
            // Each pair maps a display name to a numeric ID. Against the verID >= 150513 test in
            // LoadVersion_2015, 215 falls below the threshold and 150513 meets it.
            this.mp_SupportedFWVersions = new KeyValuePair<string, int>[]{
			new KeyValuePair<string, int>("ПО 2.15.0.0", 215),
			new KeyValuePair<string, int>("2015-0513", 150513),
			};

            // Tool entries are built from form types: the firmware-update form gets the ID list
            // {150513} and the load/save values form gets {1}. Both then go into
            // m_SpecialInstruments in that order.
            SlaveDeviceSpecialInstruments ssi = LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_BP20), true, new int[] {
					150513, });
            SlaveDeviceSpecialInstruments ssi2 = LoadSpecialInstrumentInfo_FromFormType(typeof(FormLoadSaveDeviceValues_v3), true, new int[] {
					1,});

            m_SpecialInstruments = new SlaveDeviceSpecialInstruments[]{ssi, ssi2,};

            // Index 0 selects the first pair of mp_SupportedFWVersions, the one with ID 215.
            m_UsedFWverIndex = 0;

            // A 20-character ASCII string at 0x00031000; the OR with 0x00 leaves the address
            // unchanged. The three writable settings groups built in LoadVersion_2015 all point
            // PasswordVariableForWriteGroup at this one shared instance.
            writeParamsPasswordVar = new SlaveVar_String_ACSII((uint)(0x31000 | 0x00), 20, false, true, "Пароль");

            // The device object starts with no stored password hash.
            m_PasswordHash = null;
        }

        /// <summary>
        /// Rebuilds the whole variable map for one firmware version. It clears both variable lists,
        /// then adds groups in a fixed order: current values, pressure sensors, the optional extra
        /// parameters, the common settings from the base class, range settings, probe alarm
        /// temperatures, then test and output settings. A second call discards the earlier groups
        /// first, so nothing from a previous version survives.
        /// </summary>
        protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
        {
            GroupsOfVariables.Clear();
            NonGrpVariables.Clear();
            // These update flags are provisional; the end of the method assigns their final
            // values.
            auto_HeaderVariables.UpdateEnabled = false;
            auto_DataTableVariables.UpdateEnabled = true;
            auto_TrendsVariables.UpdateEnabled = true;

            // Write access on the shared password variable is enabled before the settings groups
            // that reference it are built.
            writeParamsPasswordVar.CanWrite = true;

            // Labels for the 32 bits of the control register. Each label goes into the slot
            // GetFlagIndex returns for its one-bit mask, and bits without a label stay null.
            this.m_ControlRegisterCodesImpl = new string[32];
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x00000001)] = @"вкл ведение архива";
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x00002000)] = @"вкл частотный выход";
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x00004000)] = @"вкл токовый выход";
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x04000000)] = @"вкл http сервер";
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x08000000)] = @"вкл блютуз при старте";
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x10000000)] = @"вкл модем при старте";
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x20000000)] = @"тест csd";
            this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x40000000)] = @"тест gprs";
            // The 0x80000000 bit gets a label only in Developer mode; for every other application
            // mode its slot stays null.
            if (this.m_Applicable == SoftwareApplicationEnum.Developer)
                this.m_ControlRegisterCodesImpl[GetFlagIndex((uint)0x80000000)] = @"вкл восстановление часов из архива";

            // One entry per position of a 32-bit alarm word. Only entries 16 through 24 carry text
            // (16 nulls, then 9 labels, then 7 nulls); all other positions are null.
            this.m_ArchiveAlarmCodesBitsImpl = new string[]{
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "Общий бит НС от ПП\t",
                            "Нет питания",
                            "Нет связи",
                            "Q > Qmax или Qotc <= Q <= Qmin",
                            "Т > Tmax или T < Tmin",
                            "P > 1.1 * Pmax или P < Pmin",
                            "Vs > Vs max или Vs < Vs min",
                            "Vp > Vp max или Vp < Vp min",
                            "Общий бит НС",
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                };

            // Current values start at 0x00040000, and the group's segment number is the top 16
            // bits of that address, 0x0004. Each AddVariable returns an address that becomes the
            // start of the next variable, so fields sit back to back in declaration order.
            // Inserting a field here shifts every later field in this group.
            uint currReadAddr = 0x00040000;
            GroupOfVariables grpCurrentValues = new GroupOfVariables(SegmentCellType.Word, (ushort)(currReadAddr >> 16), @"Текущие значения");
            {
                // Probe length is an unsigned and level a signed 32-bit value, both in mm. The
                // floats after them hold fill percentage, volumes, mass and the external
                // temperature.
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Длина зонда", @"мм"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_Int32Type, m_InitOptions_Reg, "Уровень", @"мм"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Процент заполняемости", "%\t"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Объем жидкости", @"м³"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Масса жидкости", @"кг"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Объем газа", ""));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Температура с внешнего датчика температуры", @"°С"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Количество датчиков температуры на зонде"));
                // Ten probe temperature sensors, ДТ1 to ДТ10, continue the same address chain.
                for (int i = 1; i <= 10; i++)
                    currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "ДТ" + i, @"°С"));

                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Процент износа зонда", @"%"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Объем цилиндра", @"м³"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Площадь сечения резервуара при данном уровне жидкости", @"м²"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Код НС"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Предупреждения"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Номер текущего измерения"));
                // The device clock is decoded with the DT_SpiGr date/time layout, which the
                // archive and event records also use.
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_DateTime(currReadAddr, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время прибора"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Время работы", "сек"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Время простоя", "сек"));
                // The serial number is 64-bit and shown with format X16, at least 16 hex digits.
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt64Type, m_InitOptions_Reg, "Серийный номер", null, "X16"));
                currReadAddr = grpCurrentValues.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Заводской номер"));
                // Read is enabled and write disabled, because these are measurements only.
                grpCurrentValues.SetReadWriteAccess(true, false);
            }
            GroupsOfVariables.Add(grpCurrentValues);

            // The sensor group starts at a fixed address instead of continuing the chain, so the
            // length of the current-values group above does not move it.
            currReadAddr = 0x0004006F;

            // Fourteen floats, seven for each of the two pressure sensors ДД1 and ДД2, listed in
            // the same order for each sensor.
            GroupOfVariables grpSensors = new GroupOfVariables(SegmentCellType.Word, (ushort)(currReadAddr >> 16), @"Параметры датчиков давления");
            {
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Напряжение ДД1"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Ток ДД1"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Избыточное давление ДД1"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Абсолютно давление ДД1"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Напряжение ДД1 усредненное"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Избыточное давление газа усредненное (ДД1)"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Абсолютное давление газа усредненное (ДД1)"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Напряжение ДД2"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Ток ДД2"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Избыточное давление ДД2"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Абсолютно давление ДД2"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Напряжение ДД2 усредненное"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Избыточное давление газа усредненное (ДД2)"));
                currReadAddr = grpSensors.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Абсолютное давление газа усредненное (ДД2)"));

                grpSensors.SetReadWriteAccess(true, false);
            }
            GroupsOfVariables.Add(grpSensors);

            // Only firmware IDs of at least 150513 get the control register and medium density
            // block at 0x0004008B. For lower IDs this group is absent from GroupsOfVariables.
            if (verID >= 150513)
            {
                // @"Регистр управления ПП"
                currReadAddr = 0x0004008B;

                GroupOfVariables grpOtherMeasuredParams = new GroupOfVariables(SegmentCellType.Word, (ushort)(currReadAddr >> 16), @"Прочие параметры");
                {
                    // The control register is shown as 8 hex digits (X8).
                    currReadAddr = grpOtherMeasuredParams.AddVariable(new SlaveVar_Integer(currReadAddr, S_UInt32Type, m_InitOptions_Reg, "Регистр управления ПП", null, "X8"));
                    currReadAddr = grpOtherMeasuredParams.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, "Плотность среды", null));

                    grpOtherMeasuredParams.SetReadWriteAccess(true, false);
                }
                GroupsOfVariables.Add(grpOtherMeasuredParams);
            }

            // Five alarm parameter names, handed to the base class as this device's alarm list in
            // this order.
            string[] alarmParamsNames_Level = new string[]{
                 "Выход уровня 1 за пределы",
                 "Выход уровня 2 за пределы",
                 "Выход давления 1 за пределы",
                 "Выход давления 2 за пределы",
                 "Выход температуры за пределы",
                };

            // The base class appends the common settings groups using this device's
            // control-register labels and alarm names. currReadAddr is passed by ref, and the next
            // line sets it afresh for the range group.
            base.AddCommonSettingsGroups(ref currReadAddr, verID, this.m_ControlRegisterCodesImpl, null, alarmParamsNames_Level, null);

            currReadAddr = 0x00031800;

            // The range settings group at 0x00031800 is kept in the field m_DiapSettings as well
            // as in GroupsOfVariables.
            this.m_DiapSettings = new GroupOfVariables(SegmentCellType.Word, (ushort)(currReadAddr >> 16), @"Настройки диапазонов");
            // The group is always readable and is writable in every application mode except
            // CommercialUser.
            this.m_DiapSettings.SetReadWriteAccess(true, (this.m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
            this.m_DiapSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // Two levels with five integer limits each (min, max, Дог., alarm min, alarm max) give
            // 10 variables. The pressure loop then adds 10 floats, temperature 5 and mass 6, for
            // 31 variables in this address order.
            for (int i = 1; i <= 2; i++)
            {
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Integer(currReadAddr, Device_BP20Uni.S_Int32Type, Device_BP20Uni.m_InitOptions_Reg, @"Мин. уровень " + i, @"мм"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Integer(currReadAddr, Device_BP20Uni.S_Int32Type, Device_BP20Uni.m_InitOptions_Reg, @"Макс. уровень " + i, @"мм"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Integer(currReadAddr, Device_BP20Uni.S_Int32Type, Device_BP20Uni.m_InitOptions_Reg, @"Дог. уровень " + i, @"мм"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Integer(currReadAddr, Device_BP20Uni.S_Int32Type, Device_BP20Uni.m_InitOptions_Reg, @"Мин. аварийный уровень " + i, @"мм"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Integer(currReadAddr, Device_BP20Uni.S_Int32Type, Device_BP20Uni.m_InitOptions_Reg, @"Макс. аварийный уровень " + i, @"мм"));
            }
            // The pressure limits repeat the same five-field pattern as floats in MPa.
            for (int i = 1; i <= 2; i++)
            {
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Мин. давление " + i, @"МПа"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Макс. давление " + i, @"МПа"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Дог. давление " + i, @"МПа"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Мин. аварийное давление " + i, @"МПа"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Макс. аварийное давление " + i, @"МПа"));
            }
            currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Мин. температура", @"°С"));
            currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Макс. температура", @"°С"));
            currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Дог. температура", @"°С"));
            currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Мин. аварийная температура", @"°С"));
            currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Макс. аварийная температура", @"°С"));
            // Mass has three fields for each index (min, max and the Дог. value), so this loop
            // gives six variables.
            for (int i = 1; i <= 2; i++)
            {
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Мин. масса " + i, @"кг"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Макс. масса " + i, @"кг"));
                currReadAddr = m_DiapSettings.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Дог. масса " + i, @"кг"));
            }

            GroupsOfVariables.Add(this.m_DiapSettings);

            #region [.Аварийные температуры зонда.]

            // Probe alarm temperatures sit at 0x0003183E, in the same segment 0x0003 as the range
            // settings, with the same write rule and the same password.
            currReadAddr = 0x0003183E;

            GroupOfVariables grpAlarmTemps = new GroupOfVariables(SegmentCellType.Word, (ushort)(currReadAddr >> 16), @"Аварийные температуры зонда");

            grpAlarmTemps.SetReadWriteAccess(true, (this.m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
            grpAlarmTemps.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // For each of the ten sensors a min and then a max float, so the 20 variables are
            // interleaved by sensor.
            for (int i = 1; i <= 10; i++)
            {
                currReadAddr = grpAlarmTemps.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Минимальная аварийная температура ДТ" + i, "°C"));
                currReadAddr = grpAlarmTemps.AddVariable(new SlaveVar_Float(currReadAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, @"Максимальная аварийная температура ДТ" + i, "°C"));
            }

            GroupsOfVariables.Add(grpAlarmTemps);

            #endregion [.Аварийные температуры зонда.]


            #region [.Настройки диапазонов-2.]
            // A second group with the same display title sits at 0x00031E00. It holds test values
            // for the current and frequency outputs and two error codes.
            currReadAddr = 0x00031E00;

            GroupOfVariables grpDiapSettings2 = new GroupOfVariables(SegmentCellType.Word, (ushort)(currReadAddr >> 16), @"Настройки диапазонов");

            // Same write rule and same shared password as the other settings groups.
            grpDiapSettings2.SetReadWriteAccess(true, (this.m_Applicable == SoftwareApplicationEnum.CommercialUser) ? false : true);
            grpDiapSettings2.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // Order: test current, two test frequencies, then two test values of the
            // frequency-output variable, all floats.
            currReadAddr = grpDiapSettings2.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, @"Тестовое значение тока", "мА"));

            currReadAddr = grpDiapSettings2.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, @"Тестовое значение частоты 1", "Гц"));
            currReadAddr = grpDiapSettings2.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, @"Тестовое значение частоты 2", "Гц"));

            currReadAddr = grpDiapSettings2.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, @"Тестовое значение переменной частотного выхода 1"));
            currReadAddr = grpDiapSettings2.AddVariable(new SlaveVar_Float(currReadAddr, S_Float32Type, m_InitOptions_Reg, @"Тестовое значение переменной частотного выхода 2"));


            // The error codes are 16-bit and shown as X8. CanWrite is set to false after
            // AddVariable, so these two are marked read-only inside a group that is otherwise
            // writable.
            SlaveVar_Integer freqOutCode1 = new SlaveVar_Integer(currReadAddr, S_UInt16Type, m_InitOptions_Reg, @"Код ошибки частотного выхода 1", null, "X8");
            currReadAddr = grpDiapSettings2.AddVariable(freqOutCode1);
            freqOutCode1.CanWrite = false;

            SlaveVar_Integer freqOutCode2 = new SlaveVar_Integer(currReadAddr, S_UInt16Type, m_InitOptions_Reg, @"Код ошибки частотного выхода 2", null, "X8");
            currReadAddr = grpDiapSettings2.AddVariable(freqOutCode2);
            freqOutCode2.CanWrite = false;
            GroupsOfVariables.Add(grpDiapSettings2);
            #endregion [.Настройки диапазонов-2.]
            // Final update flags: header updates run only when the header list has entries, and
            // data table and trends are off, overriding the values set at the start.
            auto_HeaderVariables.UpdateEnabled = auto_HeaderVariables.VariablesList.Count > 0;
            auto_DataTableVariables.UpdateEnabled = false;
            auto_TrendsVariables.UpdateEnabled = false;
        }

        /// <summary>
        /// Only hourly and daily archives are offered, although the archive task's request code
        /// also maps Month and Interval_ByRecNum.
        /// </summary>
        static readonly KeyValuePair<ArchiveTypeEnum, string>[] S_SupportedArchives = new KeyValuePair<ArchiveTypeEnum, string>[]{
                new KeyValuePair<ArchiveTypeEnum, string>(ArchiveTypeEnum.Hour, "Почасовой архив"),
                new KeyValuePair<ArchiveTypeEnum, string>(ArchiveTypeEnum.Day, "Посуточный архив"),
                };
        KeyValuePair<ArchiveTypeEnum, string>[] IHasArchivesAndReports.SupportedArchives
        {
            get { return S_SupportedArchives; }
        }

        /// <summary>
        /// A single channel, numbered 1.
        /// </summary>
        private static readonly KeyValuePair<uint, string>[] S_AvailableChannels = new KeyValuePair<uint, string>[]{
                new KeyValuePair<uint, string>((uint)1, "Канал 1"),
                };
        KeyValuePair<uint, string>[] IHasArchivesAndReports.AvailableChannels
        {
            get { return S_AvailableChannels; }
        }

        /// <summary>
        /// Holds the task made by the last BeginReadFirstArchiveRecord. BeginReadNextArchiveRecord
        /// copies archive type, channel, callbacks and report flags from it.
        /// </summary>
        MyHPTask_ReadSingleArchRecord_Impl m_PrevArchTaskRef = null;

        /// <summary>
        /// Starts a read by date/time, with record number null and the first-read flag true, and
        /// remembers the task for follow-up reads. Standard begin/done reporting is switched on for
        /// each callback the caller leaves null. Returns the transaction number from
        /// AddTransactionTask.
        /// </summary>
        ulong IHasArchivesAndReports.BeginReadFirstArchiveRecord(ArchiveTypeEnum archType, uint channelNum,
                                                        DateTime archRecDT,
                                                        TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // A null record number makes the constructor add the date/time request field, so the
            // first read is always by time.
            this.m_PrevArchTaskRef = new MyHPTask_ReadSingleArchRecord_Impl(this, true, archType, channelNum, archRecDT, null, trBeginCallback, trDoneCallback, tag);
            this.m_PrevArchTaskRef.EnableStandartReport_TrBegin = (trBeginCallback == null);
            this.m_PrevArchTaskRef.EnableStandartReport_TrDone = (trDoneCallback == null);
            HighPriorityTask taskRef = this.m_PrevArchTaskRef;
            ulong trNum = AddTransactionTask(taskRef);
            return trNum;
        }


        ulong IHasArchivesAndReports.BeginReadFirstIntervalArchiveRecord(uint channelNum, uint recNumber, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return 0;
        }


        /// <summary>
        /// Queues a follow-up read whose settings are copied from m_PrevArchTaskRef.
        /// BeginReadFirstArchiveRecord must come first: while m_PrevArchTaskRef is null, the first
        /// member access throws NullReferenceException. m_PrevArchTaskRef is not replaced here, so
        /// every follow-up copies from that first task.
        /// </summary>
        ulong IHasArchivesAndReports.BeginReadNextArchiveRecord(DateTime archRecDT, uint? recNumber, object tag)
        {
            // isFirstRead is false here. archRecDT and recNumber come from this call, and a
            // recNumber value switches the request from date/time to record number.
            HighPriorityTask taskRef = new MyHPTask_ReadSingleArchRecord_Impl(this, false, this.m_PrevArchTaskRef.ArchRecordType, this.m_PrevArchTaskRef.ChannelNum, archRecDT, recNumber, this.m_PrevArchTaskRef.Callback_TransactionBegin, this.m_PrevArchTaskRef.Callback_TransactionDone, tag);
            taskRef.EnableStandartReport_TrBegin = this.m_PrevArchTaskRef.EnableStandartReport_TrBegin;
            taskRef.EnableStandartReport_TrDone = this.m_PrevArchTaskRef.EnableStandartReport_TrDone;
            ulong trNum = AddTransactionTask(taskRef);
            return trNum;
        }

        bool IHasArchivesAndReports.HasReports
        {
            get { return true; }
        }

        /// <summary>
        /// Creates a new report form bound to this device on every call; no instance is cached.
        /// </summary>
        System.Windows.Forms.Form IHasArchivesAndReports.CreateAndGetReportsMakerForm()
        {
            return new Device_LVG_BP20_ReportForm(this);
        }

        /// <summary>
        /// Reads one archive record in two transactions. Transaction 0 writes the request (channel
        /// and archive type, plus either the record number or the requested date/time). Transaction
        /// 1 reads the record group and checks the returned record against the request. Any other
        /// transaction number builds nothing.
        /// </summary>
        internal class MyHPTask_ReadSingleArchRecord_Impl : HPTask_ReadSingleArchRecord_Generic
        {
            internal override int? MaxTransactionsCount
            {
                get { return 2; }
            }

            /// <summary>
            /// Write subgroups for the request registers. Only element 0 is ever used, and its
            /// Values follow the order of varsAndValues in the constructor: type word, record
            /// number, date/time.
            /// </summary>
            private IList<SubGroupWriteTask> m_PreRequestDataSubGrp;

            /// <summary>
            /// The record's date/time, and its number when that field is in the read group.
            /// ProcessAnswer reads one or the other depending on RequestedRecordNumber.
            /// </summary>
            SlaveVar_DateTime m_RecordDTVar = null;
            SlaveVar_Integer m_RecordNumberVar;

            /// <summary>
            /// Consecutive failures allowed per transaction before ProcessAnswer ends the task.
            /// </summary>
            readonly int m_MaxRetriesHPTr = 2;

            /// <summary>
            /// Public handles to the record fields, filled when transaction 1 succeeds.
            /// </summary>
            public SlaveVar_Integer Level_1;
            public SlaveVar_Integer Level_2;
            public SlaveVar_Float T_C;
            public SlaveVar_Float P1_MPa;
            public SlaveVar_Float P2_MPa;
            public SlaveVar_Float Mass1_kg;
            public SlaveVar_Float Mass2_kg;
            public SlaveVar_Integer AlarmCode;
            public SlaveVar_Integer ArchiveFlags;

            /// <summary>
            /// Half-open range [FirstVarOfNS_Index, EndVarOfNS_Index) of the alarm-duration
            /// variables in SingleRecGroupOfVariables; the constructor assigns both.
            /// </summary>
            public int FirstVarOfNS_Index = -1;
            public int EndVarOfNS_Index = -1;
            /// <summary>
            /// "N" + 3 gives the format string "N3", a number with three decimals, matching
            /// VolumePrecisionN.
            /// </summary>
            public readonly string VolumePrecisionStr = "N" + 3;
            public readonly int VolumePrecisionN = 3;

            /// <summary>
            /// Builds the write list for the request and the read group for the record. Whether
            /// recNumber has a value decides two things: the size of the request write (two or
            /// three registers) and which identity field ProcessAnswer checks.
            /// </summary>
            public MyHPTask_ReadSingleArchRecord_Impl(SlaveDevice_v3 src, bool isFirstRead, ArchiveTypeEnum _ArchRecordType, uint channelNum, DateTime _RequestedRecordDateTime, uint? recNumber, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, isFirstRead, null, _ArchRecordType, channelNum, _RequestedRecordDateTime, recNumber, trBeginCallback, trDoneCallback, tag)
            {
                this.TaskMaxTimeToLife_Sec = 15;    //  Время жизни задачи одиночного чтения

                // m_PreRequestDataSubGrp - для запроса архива
                string hourMinTxt = (_ArchRecordType == ArchiveTypeEnum.Hour) ? "сек" : "мин";

                // The initial values are placeholders; WriteCommandToSndBuf overwrites them in the
                // subgroup before each request. The date/time field is added only for date-based
                // requests, so Values index 2 exists only in the branch that writes it.
                List<KeyValuePair<ASlaveVariable, object>> varsAndValues = new List<KeyValuePair<ASlaveVariable, object>>(3);
                varsAndValues.Add(new KeyValuePair<ASlaveVariable, object>(new SlaveVar_Integer(0x00032000, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "Номер канала и тип архива", "X8"), (UInt32)0));
                varsAndValues.Add(new KeyValuePair<ASlaveVariable, object>(new SlaveVar_Integer(0x00032002, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер записи"), (UInt32)0));
                if (!recNumber.HasValue)
                    varsAndValues.Add(new KeyValuePair<ASlaveVariable, object>(new SlaveVar_DateTime(0x00032003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_BP20Uni.m_InitOptions_Reg, "Дата/время запр. записи"), DateTime.Now));

                // Each request variable is set to word storage and read/write access before
                // subgroups are formed from them.
                for (int i = 0; i < varsAndValues.Count; i++)
                {
                    {
                        KeyValuePair<ASlaveVariable, object> varAndValues_i = varsAndValues[i];
                        varAndValues_i.Key.CellStoreType = SegmentCellType.Word;
                    }
                    {
                        KeyValuePair<ASlaveVariable, object> varAndValues_i = varsAndValues[i];
                        varAndValues_i.Key.SetReadWriteAccess(true, true);
                    }
                }
                IList<KeyValuePair<ASlaveVariable, object>> DataSubGrp;
                // Groups the variables into write subgroups. WriteCommandToSndBuf and
                // ProcessAnswer index only element 0, so all three request fields must land in
                // that one subgroup.
                this.m_PreRequestDataSubGrp = SubGroupWriteTask.GetSubgroupsFromListOfVariables(src, varsAndValues, out DataSubGrp);

                // The read group lives in segment 0x0003 (0x00032000 >> 16).
                SingleRecGroupOfVariables = new GroupOfVariables(SegmentCellType.Word, (ushort)(0x00032000 >> 16), 2);

                m_RecordDTVar = new SlaveVar_DateTime(0x00002003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_BP20Uni.m_InitOptions_Reg, "Дата/время записи");
                // The record-number field is in the read group only for by-number archives or
                // when a record number is requested.
                if (_ArchRecordType == ArchiveTypeEnum.Interval_ByRecNum || recNumber.HasValue)
                {
                    m_RecordNumberVar = new SlaveVar_Integer(0x00002002, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер записи");
                    SingleRecGroupOfVariables.AddVariables(this.m_RecordNumberVar);
                }
                SingleRecGroupOfVariables.AddVariables(m_RecordDTVar);
                // Record fields start at 0x00002007 and follow the AddVariable address chain: two
                // integer levels, temperature, two pressures, two masses, the alarm code and a
                // point count.
                uint readed32_ArchRecordAddr = 0x00002007;
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.Level_1 = new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_Int32Type, Device_BP20Uni.m_InitOptions_Reg, "Уровень 1", "мм"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.Level_2 = new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_Int32Type, Device_BP20Uni.m_InitOptions_Reg, "Уровень 2", "мм"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.T_C = new SlaveVar_Float(readed32_ArchRecordAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Температура", "°C"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.P1_MPa = new SlaveVar_Float(readed32_ArchRecordAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Давление 1", "МПа"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.P2_MPa = new SlaveVar_Float(readed32_ArchRecordAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Давление 2", "МПа"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.Mass1_kg = new SlaveVar_Float(readed32_ArchRecordAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Масса 1", "кг"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.Mass2_kg = new SlaveVar_Float(readed32_ArchRecordAddr, Device_BP20Uni.S_Float32Type, Device_BP20Uni.m_InitOptions_Reg, "Масса 2", "кг"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(this.AlarmCode = new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt32Type, Device_BP20Uni.m_InitOptions_Reg, "Код НС", null, "X8"));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Количество точек"));/*unused*/
                // Index of the first duration field. Counting from an empty group, it is 10
                // without the record-number field (date/time plus nine fields) and 11 with it.
                this.FirstVarOfNS_Index = SingleRecGroupOfVariables.VariablesCount;
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС ПП", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Нет питания'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Нет связи с ПП'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'L1 > L1max или L1 < L1min'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'L2 > L2max или L2 < L2min'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Т > Tmax или T < Tmin'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'P1 > P1max или P1 < P1min'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'P2 > P2max или P2 < P2min'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'M1 > M1max или M1 < M1min'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'M2 > M2max или M2 < M2min'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'НС FRAM'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'НС FLASH'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Резерв'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Резерв'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Резерв'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Резерв'", hourMinTxt));
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Время НС 'Общий бит НС'", hourMinTxt));
                // One past the last of the 17 duration fields, so EndVarOfNS_Index =
                // FirstVarOfNS_Index + 17, which gives 27 or 28.
                this.EndVarOfNS_Index = SingleRecGroupOfVariables.VariablesCount;
                // The archive flags follow the last duration field, at position EndVarOfNS_Index.
                readed32_ArchRecordAddr = SingleRecGroupOfVariables.AddVariable(ArchiveFlags = new SlaveVar_Integer(readed32_ArchRecordAddr, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Флаги архива"));
            }

            /// <summary>
            /// Builds the request for the current transaction into sndBuf and returns the MakeADU
            /// result, or 0 when nothing was built. It marks the device busy on every call;
            /// ProcessAnswer clears the flag only when the task ends.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int trNumber = _trNumber;

                this.TaskSource.m_DeviceBusy = true;

                trDescr = null;

                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
                int result = 0;
                _FirstAnswerBlockSize = 0;

                // A negative transaction number is treated as the first transaction.
                if (trNumber < 0) trNumber = 0;

                bool makeMRARRequestDone = false;

                if (trNumber == 0)
                {
                    #region Filling requested address at 0x0010
                    // Archive type code: Hour 1, Day 2, Month 3, Interval_ByRecNum 4; any other
                    // type keeps 1.
                    uint valueOfNumReqArchive = 1;
                    switch (this.ArchRecordType)
                    {
                        case ArchiveTypeEnum.Hour:
                            valueOfNumReqArchive = 1;
                            break;
                        case ArchiveTypeEnum.Day:
                            valueOfNumReqArchive = 2;
                            break;
                        case ArchiveTypeEnum.Month:
                            valueOfNumReqArchive = 3;
                            break;
                        case ArchiveTypeEnum.Interval_ByRecNum:
                            valueOfNumReqArchive = 4;
                            break;
                    }
                    // The channel goes into the upper 16 bits, so channel 1 with a daily archive
                    // gives 0x00010002.
                    valueOfNumReqArchive |= (this.ChannelNum << 16); ;
                    // A record-number request sends the type word and the number. A date request
                    // sends the type word, a zero number and the requested date/time, matching the
                    // variables chosen in the constructor.
                    if (this.RequestedRecordNumber.HasValue)
                    {
                        this.m_PreRequestDataSubGrp[0].Values[0] = valueOfNumReqArchive;
                        this.m_PreRequestDataSubGrp[0].Values[1] = (ushort)this.RequestedRecordNumber.Value;
                        result = TaskSource.MakeADU_WriteSubGroup(this.m_PreRequestDataSubGrp[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        trDescr = string.Format(@"Запись номера канала ({0}), типа архива ({1}) и номера запрашиваемой записи ({2})...", this.ChannelNum, this.ArchRecordType, this.RequestedRecordNumber.Value);
                    }
                    else
                    {
                        this.m_PreRequestDataSubGrp[0].Values[0] = valueOfNumReqArchive;
                        this.m_PreRequestDataSubGrp[0].Values[1] = (UInt16)0;
                        this.m_PreRequestDataSubGrp[0].Values[2] = this.RequestedRecordDateTime;
                        result = TaskSource.MakeADU_WriteSubGroup(this.m_PreRequestDataSubGrp[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

                        trDescr = string.Format(@"Запись номера канала ({0}), типа архива ({1}) и даты/времени запрашиваемой записи ({2})...", this.ChannelNum, this.ArchRecordType, this.RequestedRecordDateTime);
                    }
                    // A zero result from MakeADU_WriteSubGroup means no request was built, and the
                    // method then returns 0.
                    makeMRARRequestDone = (result != 0);
                    #endregion
                }
                else if (trNumber == 1)
                {
                    // Reads the whole record group. The wait time set by MakeADU_ForUpdateObject
                    // is then replaced by a fixed 1000 ms.
                    makeMRARRequestDone = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref result, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, this.SingleRecGroupOfVariables);
                    trDescr = "Чтение данных архива...";
                    _MaxWaitAnswer_MS = 1000;
                }

                if (!makeMRARRequestDone)
                    return 0;

                return result;
            }


            /// <summary>
            /// Loads the reply into the variables of the transaction just sent and validates the
            /// record on transaction 1. It picks the next step through newTrNumber: -1 ends the
            /// task, and an unchanged number repeats the same transaction.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult lastTrRes = TransactionResult.Undefined;

                // An empty reply marks NoAnswer, but for transactions 0 and 1 the load result
                // below replaces it.
                if (receivedBytes == 0) lastTrRes = TransactionResult.NoAnswer;

                switch (newTrNumber)
                {
                    case 0:
                        // The reply to the request write is loaded against the same subgroup that
                        // was sent.
                        lastTrRes = TaskSource.LoadDataFromBuf_TSAFE(this.m_PreRequestDataSubGrp[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    case 1:
                        lastTrRes = TaskSource.LoadDataFromBuf_TSAFE(this.SingleRecGroupOfVariables, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        if (lastTrRes == TransactionResult.Done)
                        {
                            // When a record number was requested, only the number returned by the
                            // device is stored, with no comparison against the request.
                            if (RequestedRecordNumber.HasValue)
                                this.ReadedRecordNumber = (uint)this.m_RecordNumberVar.GetAsUInt64_Raw;
                            else
                            {
                                // The device's record time is stored before the check, so it stays
                                // available even when the check fails.
                                this.ReadedRecordDateTime = this.m_RecordDTVar.VariableValue;
                                bool recordTimeOk = true;
                                // Month compares year and month, Day the calendar date, and Hour
                                // the date and hour; other archive types pass unchecked. For
                                // example, a request for hour 14 answered with an hour-15 record
                                // of the same day fails the Hour check.
                                switch (this.ArchRecordType)
                                {
                                    case ArchiveTypeEnum.Month:
                                        recordTimeOk = (this.m_RecordDTVar.VariableValue.Year == this.RequestedRecordDateTime.Year) && (this.m_RecordDTVar.VariableValue.Month == this.RequestedRecordDateTime.Month);
                                        break;
                                    case ArchiveTypeEnum.Day:
                                        recordTimeOk = (this.m_RecordDTVar.VariableValue.Date == this.RequestedRecordDateTime.Date);
                                        break;
                                    case ArchiveTypeEnum.Hour:
                                        recordTimeOk = (this.m_RecordDTVar.VariableValue.Date == this.RequestedRecordDateTime.Date) && (this.m_RecordDTVar.VariableValue.Hour == this.RequestedRecordDateTime.Hour);
                                        break;
                                }
                                // A mismatch is reported as ProtocolException and also written to
                                // the group's LastTransactionResult, so the group is not left
                                // marked Done.
                                if (!recordTimeOk)
                                {
                                    lastTrRes = TransactionResult.ProtocolException;
                                    this.SingleRecGroupOfVariables.LastTransactionResult = lastTrRes;
                                }
                            }
                        }
                        break;
                }

                #region Решение, что делать далее(таймауты, ретраи, переход к следущей транзакции...)
                // Success resets the retry count and moves to the next transaction; after
                // transaction 1 the task ends with -1.
                if (lastTrRes == TransactionResult.Done)
                {
                    this.m_retryCnt = 0;
                    if (newTrNumber == 1)
                        newTrNumber = -1;
                    else
                        newTrNumber++;
                }
                else //If Not Success...
                    if (lastTrRes != TransactionResult.Undefined)
                    {
                        // With m_MaxRetriesHPTr at 2, a first failure leaves newTrNumber unchanged
                        // so the same transaction is sent again, and a second consecutive failure
                        // ends the task. The ProtocolException test (count above 1) ends it at
                        // that same point. An Undefined result changes nothing.
                        this.m_retryCnt++;
                        if (this.m_retryCnt >= m_MaxRetriesHPTr
                            ||
                            (lastTrRes == TransactionResult.ProtocolException && this.m_retryCnt > 1))
                        {
                            newTrNumber = -1;
                        }
                    }
                #endregion

                // The busy flag is released only once the task ends, whether through success or
                // through running out of retries.
                if (newTrNumber < 0)
                    this.TaskSource.m_DeviceBusy = false;
                return lastTrRes;
            }
        }

        /// <summary>
        /// Reads one event-log record in up to four transactions: 0 writes the month number, 1
        /// reads how many events the month holds, 2 writes the event index, and 3 reads the event
        /// record. A task built from a previous task skips 0 and 1, starting at 2 with the next
        /// index.
        /// </summary>
        internal class MyHPTask_ReadSingleEventRecord_Impl : HighPriorityTask
        {
            public readonly bool IsFirstRecord;

            internal override int? MaxTransactionsCount
            {
                get { return 4; }
            }

            /// <summary>
            /// The month requested by this chain of tasks, copied to each follow-up task.
            /// </summary>
            public readonly int m_MonthNum;
            /// <summary>
            /// The event count read in transaction 1, carried over to follow-up tasks.
            /// </summary>
            public uint m_RecsQuantityInMonth = 0;
            /// <summary>
            /// The index written in transaction 2. The first task asks for 1; later tasks ask for
            /// the last index read plus one.
            /// </summary>
            public uint m_ToReadRecNumInMonth = 1;
            public SlaveVar_Integer m_RecsQuantityInMonthVar;
            public SlaveVar_Integer m_MonthOfRequestingRecordVar;
            public SlaveVar_Integer m_IndexOfRequestingRecordVar;

            /// <summary>
            /// Read group of the event record and its fields. Follow-up tasks reuse these same
            /// objects, so a new read overwrites what the previous task's properties return.
            /// </summary>
            GroupOfVariables m_ReadedEventRecord;
            SlaveVar_DateTime m_RER_RecordDateTimeVar;
            SlaveVar_Integer m_RER_EventCodeVar;
            SlaveVar_Integer m_RER_ParamCodeVar;
            SlaveVar_Integer m_RER_ParamData1Var;
            SlaveVar_Integer m_RER_ParamData2Var;
            SlaveVar_Integer m_RER_ParamData3Var;
            SlaveVar_Integer m_RER_ParamData4Var;
            SlaveVar_Integer m_RER_ParamData5Var;

            #region Record Properties
            /// <summary>
            /// Codes 1 to 7 have names; any other code produces the unknown-event text with the
            /// code appended.
            /// </summary>
            private static string GetEventStrByCode(int eventCode)
            {
                string eventName = null;
                switch (eventCode)
                {
                    case 1: eventName = @"Очистка архива событий"; break;
                    case 2: eventName = @"Служебное событие"; break;
                    case 3: eventName = @"Включение питания"; break;
                    case 4: eventName = @"Изменение настроек"; break;
                    case 5: eventName = @"Сброс настроек"; break;
                    case 6: eventName = @"Обновление ПО"; break;
                    case 7: eventName = @"Очистка архива данных"; break;
                    default: eventName = @"Неизвестное событие. Код " + eventCode; break;
                }
                return eventName;
            }

            /// <summary>
            /// Returns null for parameter code 0. Under event 3 the code is matched as a single
            /// reset cause, so a combined value such as 3 (1|2) gets the unknown-cause text. For
            /// every other event the unknown-parameter text is the default and a known code
            /// replaces it. Codes with a bare break (6155, 6156 to 6161, 6187) keep that default
            /// text.
            /// </summary>
            private static string GetParamNameByCode(int eventCode, int paramCode)
            {
                string retStr = null;
                if (paramCode == 0)
                    return null;
                switch (eventCode)
                {
                    case 3://Включение питания
                        switch (paramCode)
                        {
                            case 1:
                                retStr = "Включение питания";
                                break;
                            case 2:
                                retStr = "Сбой питания 3,3В";
                                break;
                            case 4:
                                retStr = "Сбой питания 1,8В";
                                break;
                            case 8:
                                retStr = "Внешний сброс";
                                break;
                            case 16:
                                retStr = "Сброс от WDT";
                                break;
                            case 32:
                                retStr = "Сброс ядра";
                                break;
                            case 64:
                                retStr = "Программный сброс";
                                break;
                            default:
                                retStr = @"Неизвестная причина сброса №" + paramCode;
                                break;
                        }
                        break;
                    default:
                        retStr = @"Неизвестный параметр: код " + paramCode;
                        switch (paramCode)
                        {
                            case 4097: retStr = "Дата/время прибора"; break;
                            case 4098: retStr = "Расчетный час"; break;
                            case 4099: retStr = "Расчетные сутки"; break;
                            case 4100: retStr = "Сетевой адрес вычислителя"; break;
                            case 4101: retStr = "Период опроса ПП"; break;
                            case 4102: retStr = "Сетевой адрес ПП"; break;
                            case 4103: retStr = "Регистр управления"; break;
                            case 4104: retStr = "Время активности подсветки"; break;
                            case 4105: retStr = "Время активности дисплея"; break;
                            case 4106: retStr = "Время активности заставки"; break;
                            case 4107: retStr = "Минимальная Частота частотного выхода 1"; break;
                            case 4108: retStr = "Максимальная Частота частотного выхода 1"; break;
                            case 4109: retStr = "Максимальное значение переменной частотного выхода 1"; break;
                            case 4110: retStr = "Импульсный фактор частотного выхода 1"; break;
                            case 4111: retStr = "Смещение Частоты частотного выхода 1"; break;
                            case 4112: retStr = "Усиление Частоты частотного выхода 1"; break;
                            case 4113: retStr = "Смещение Переменной частотного выхода 1"; break;
                            case 4114: retStr = "Усиление Переменной частотного выхода 1"; break;
                            case 4115: retStr = "Минимальная Частота частотного выхода 2"; break;
                            case 4116: retStr = "Максимальная Частота частотного выхода 2"; break;
                            case 4117: retStr = "Максимальное значение переменной частотного выхода 2"; break;
                            case 4118: retStr = "Импульсный фактор частотного выхода 2, имп/м³"; break;
                            case 4119: retStr = "Смещение Частоты частотного выхода 2, Гц"; break;
                            case 4120: retStr = "Усиление Частоты частотного выхода 2"; break;
                            case 4121: retStr = "Смещение Переменной частотного выхода 2, м³/ч"; break;
                            case 4122: retStr = "Усиление Переменной частотного выхода 2"; break;
                            case 4123: retStr = "IP адрес основной"; break;
                            case 4124: retStr = "IP порт основной"; break;
                            case 4125: retStr = "IP адрес резервный"; break;
                            case 4126: retStr = "IP порт резервный"; break;
                            case 4127: retStr = "Таймаут соединения с сервером, мин"; break;
                            case 4128: retStr = "Таймаут после первой попытки подключения, мин"; break;
                            case 4129: retStr = "Таймаут между попытками подключения (последующие), мин"; break;
                            case 4130: retStr = "Повтор выхода на связь  "; break;
                            case 4131: retStr = "Маска активных тревог "; break;
                            case 4132: retStr = "Скорость обмена с ПК "; break;
                            case 4133: retStr = "Минимальное значение переменной токового выхода, м³/ч"; break;
                            case 4134: retStr = "Максимальное значение переменной токового выхода, м³/ч"; break;
                            case 4135: retStr = "Смещение тока токового выхода"; break;
                            case 4136: retStr = "Усиление тока токового выхода"; break;
                            case 4137: retStr = "Смещение переменной токового выхода"; break;
                            case 4138: retStr = "Усиление переменной токового выхода"; break;
                            case 4139: retStr = @"Режим ""моста"" с ПП"; break;
                            case 6155: break;
                            case 6149: retStr = "Мин. температура"; break;
                            case 6150: retStr = "Макс. температура"; break;
                            case 6151: retStr = "Дог. температура"; break;
                            case 6152: retStr = "Мин. давление 1"; break;
                            case 6153: retStr = "Макс. давление 1"; break;
                            case 6154: retStr = "Дог. давление 1"; break;
                            case 6156: break;
                            case 6157: break;
                            case 6158: break;
                            case 6159: break;
                            case 6160: break;
                            case 6161: break;
                            case 6162: retStr = "Мин. уровень 1 "; break;
                            case 6163: retStr = "Макс. уровень 1 "; break;
                            case 6164: retStr = "Дог. уровень 1 "; break;
                            case 6165: retStr = "Мин. аварийный уровень 1 "; break;
                            case 6166: retStr = "Макс. аварийный уровень 1 "; break;
                            case 6167: retStr = "Мин. уровень 2 "; break;
                            case 6168: retStr = "Макс. уровень 2 "; break;
                            case 6169: retStr = "Дог. уровень 2 "; break;
                            case 6170: retStr = "Мин. аварийный уровень 2 "; break;
                            case 6171: retStr = "Макс. аварийный уровень 2 "; break;
                            case 6172: retStr = "Мин. аварийное давление 1 "; break;
                            case 6173: retStr = "Макс. аварийное давление 1"; break;
                            case 6174: retStr = "Мин. давление 2 "; break;
                            case 6175: retStr = "Макс. давление 2 "; break;
                            case 6176: retStr = "Дог. давление 2 "; break;
                            case 6177: retStr = "Мин. аварийное давление 2 "; break;
                            case 6178: retStr = "Макс. аварийное давление 2"; break;
                            case 6179: retStr = "Мин. температура тревоги "; break;
                            case 6180: retStr = "Макс. температура тревоги "; break;
                            case 6181: retStr = "Мин. масса 1, кг "; break;
                            case 6182: retStr = "Макс. масса 1, кг "; break;
                            case 6183: retStr = "Дог. масса1, кг "; break;
                            case 6184: retStr = "Мин. масса 2, кг "; break;
                            case 6185: retStr = "Макс. масса 2, кг "; break;
                            case 6186: retStr = "Дог. масса 2, кг"; break;
                            case 6187: break;
                            case 6188: retStr = "Заводской номер"; break;
                        }
                        break;
                }
                return retStr;
            }

            /// <summary>
            /// Turns the raw parameter bytes into display text. Event 3 reads a time stamp from
            /// bytes 1 to 7; other events interpret the first 8 bytes according to the
            /// parameter-code range.
            /// </summary>
            private static string GetParamValueByTypeFromRAWData(int eventCode, int paramCode, byte[] rawData)
            {
                string retStr = null;
                switch (eventCode)
                {
                    case 3: //Включение питания
                        // Bytes 7 and 6 fill the day and month positions, bytes 5 and 4 are the
                        // high and low bytes of the year, and bytes 3, 2 and 1 are hour, minute
                        // and second. Byte 0 is not used. Year bytes 0x01 and 0x02 would give 258.
                        retStr = string.Format(@"{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}:{5:D2}", rawData[7], rawData[6], (rawData[5] << 8) | rawData[4], rawData[3], rawData[2], rawData[1]);
                        break;
                    default:
                        Convert8BytesBlock trans8BytesBlock = new Convert8BytesBlock();
                        trans8BytesBlock.LoadBytes_8(rawData, 0);

                        // Codes in these ranges print Float0. For example, 6150 (0x1806) lies in
                        // 0x1800..0x180B, while 6162 (0x1812) does not and falls through to the
                        // DWord0 branch.
                        if ((0x100B <= paramCode && paramCode <= 0x101A) //4107 .. 4122
                            || (0x1025 <= paramCode && paramCode <= 0x102A) //4133 .. 4138
                            || (0x1800 <= paramCode && paramCode <= 0x180B) //6144 .. 6155
                            || (0x3001 <= paramCode && paramCode <= 0x3040)) //12289 .. 12352
                        {
                            retStr = trans8BytesBlock.Float0.ToString();
                        }
                        else if (0x1001 == paramCode) //4097
                        {
                            try
                            {
                                DateTime dt = new DateTime();
                                retStr = dt.ToString();
                            }
                            catch { }
                        }
                        else if (paramCode != 0)
                            retStr = trans8BytesBlock.DWord0.ToString();
                        break;
                }
                return retStr;
            }

            /// <summary>
            /// These properties return null until their variable has been loaded from the device.
            /// RER_IndexOfRecord reads the shared index variable, which transaction 3 reloads along
            /// with the event fields.
            /// </summary>
            public uint? RER_IndexOfRecord
            {
                get { return m_IndexOfRequestingRecordVar.IsLoaded ? (uint)m_IndexOfRequestingRecordVar.GetAsInt64 : (uint?)null; }
            }

            public DateTime? RER_RecordDateTime
            {
                get { return m_RER_RecordDateTimeVar.IsLoaded ? m_RER_RecordDateTimeVar.VariableValue : (DateTime?)null; }
            }

            public string RER_EventString
            {
                get { return m_RER_EventCodeVar.IsLoaded ? GetEventStrByCode(m_RER_EventCodeVar.GetAsInt32) : null; }
            }

            public string RER_ParamName
            {
                get { return m_RER_ParamCodeVar.IsLoaded ? GetParamNameByCode(m_RER_EventCodeVar.GetAsInt32, m_RER_ParamCodeVar.GetAsInt32) : null; }
            }

            /// <summary>
            /// Raw parameter bytes, filled from the five data words after a successful transaction
            /// 3 and null before that. The field is not copied to a follow-up task, so that task's
            /// RER_ParamValue stays null until its own read succeeds.
            /// </summary>
            byte[] m_EventParamValueData = null;
            public string RER_ParamValue
            {
                get { return (this.m_EventParamValueData != null) ? GetParamValueByTypeFromRAWData(m_RER_EventCodeVar.GetAsInt32, m_RER_ParamCodeVar.GetAsInt32, m_EventParamValueData) : null; }
            }

            #endregion

            /// <summary>
            /// Failures allowed per transaction: three for ordinary errors, two for
            /// ProtocolException.
            /// </summary>
            readonly int m_MaxRetriesHPTr = 3;

            /// <summary>
            /// First task of a chain: builds the month, count and index variables and the event
            /// record group from scratch.
            /// </summary>
            public MyHPTask_ReadSingleEventRecord_Impl(Device_BP20_LVG src, int _MonthNum, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback)
                : base(src, null, trBeginCallback, trDoneCallback)
            {
                this.IsFirstRecord = true;

                this.TaskMaxTimeToLife_Sec = 15;    //  Время жизни задачи одиночного чтения
                this.m_MonthNum = _MonthNum;

                // Request registers at 0x00032200, 0x00032201 and 0x00032202: month and count are
                // 16-bit, and the index is 32-bit.
                m_MonthOfRequestingRecordVar = new SlaveVar_Integer(0x00032200, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер месяца");
                m_RecsQuantityInMonthVar = new SlaveVar_Integer(0x00032201, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Кол-во событий в месяце");
                m_IndexOfRequestingRecordVar = new SlaveVar_Integer(0x00032202, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "Номер события в месяце");

                // Each request variable gets word storage, as the archive request registers do.
                this.m_MonthOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;
                this.m_RecsQuantityInMonthVar.CellStoreType = SegmentCellType.Word;
                this.m_IndexOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;

                // Month and index may be written; the count may only be read.
                this.m_MonthOfRequestingRecordVar.SetReadWriteAccess(true, true);
                this.m_RecsQuantityInMonthVar.SetReadWriteAccess(true, false);
                this.m_IndexOfRequestingRecordVar.SetReadWriteAccess(true, true);

                // Record group in segment 0x0003. It includes the index variable, so reading the
                // record also reloads the index the device reports, which the next task
                // increments.
                this.m_ReadedEventRecord = new GroupOfVariables(SegmentCellType.Word, (ushort)(0x00032200 >> 16), 2);
                this.m_ReadedEventRecord.SetReadWriteAccess(true, true);
                this.m_ReadedEventRecord.AddVariable(m_IndexOfRequestingRecordVar);
                this.m_ReadedEventRecord.AddVariable(m_RER_EventCodeVar = new SlaveVar_Integer(0x00002204, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Код события"));
                this.m_ReadedEventRecord.AddVariable(m_RER_RecordDateTimeVar = new SlaveVar_DateTime(0x00002205, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_BP20Uni.m_InitOptions_Reg, "Дата/время записи"));
                this.m_ReadedEventRecord.AddVariable(m_RER_ParamCodeVar = new SlaveVar_Integer(0x00002209, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Код параметра"));
                this.m_ReadedEventRecord.AddVariable(m_RER_ParamData1Var = new SlaveVar_Integer(0x0000220A, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Данные"));
                this.m_ReadedEventRecord.AddVariable(m_RER_ParamData2Var = new SlaveVar_Integer(0x0000220B, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Данные"));
                this.m_ReadedEventRecord.AddVariable(m_RER_ParamData3Var = new SlaveVar_Integer(0x0000220C, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Данные"));
                this.m_ReadedEventRecord.AddVariable(m_RER_ParamData4Var = new SlaveVar_Integer(0x0000220D, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Данные"));
                this.m_ReadedEventRecord.AddVariable(m_RER_ParamData5Var = new SlaveVar_Integer(0x0000220E, Device_BP20Uni.S_UInt16Type, Device_BP20Uni.m_InitOptions_Reg, "Данные"));
            }

            /// <summary>
            /// Follow-up task: it shares the previous task's month, count and variable objects
            /// instead of creating new ones, so both tasks see the same loaded values.
            /// </summary>
            public MyHPTask_ReadSingleEventRecord_Impl(MyHPTask_ReadSingleEventRecord_Impl prevTask)
                : base(prevTask.TaskSource, null, prevTask.Callback_TransactionBegin, prevTask.Callback_TransactionDone)
            {
                this.IsFirstRecord = false;

                this.TaskMaxTimeToLife_Sec = 15;    //  Время жизни задачи одиночного чтения
                this.m_MonthNum = prevTask.m_MonthNum;
                this.m_RecsQuantityInMonth = prevTask.m_RecsQuantityInMonth;

                this.m_MonthOfRequestingRecordVar = prevTask.m_MonthOfRequestingRecordVar;
                this.m_RecsQuantityInMonthVar = prevTask.m_RecsQuantityInMonthVar;
                this.m_IndexOfRequestingRecordVar = prevTask.m_IndexOfRequestingRecordVar;
                // If the count was loaded earlier in the chain, the next index is the last index
                // read plus one; for example, 5 gives 6. Otherwise the default of 1 stays.
                if (this.m_RecsQuantityInMonthVar.IsLoaded)
                {
                    m_ToReadRecNumInMonth = (uint)m_IndexOfRequestingRecordVar.GetAsInt64;
                    m_ToReadRecNumInMonth++;
                }
                this.m_ReadedEventRecord = prevTask.m_ReadedEventRecord;
                this.m_RER_EventCodeVar = prevTask.m_RER_EventCodeVar;
                this.m_RER_RecordDateTimeVar = prevTask.m_RER_RecordDateTimeVar;
                this.m_RER_ParamCodeVar = prevTask.m_RER_ParamCodeVar;
                this.m_RER_ParamData1Var = prevTask.m_RER_ParamData1Var;
                this.m_RER_ParamData2Var = prevTask.m_RER_ParamData2Var;
                this.m_RER_ParamData3Var = prevTask.m_RER_ParamData3Var;
                this.m_RER_ParamData4Var = prevTask.m_RER_ParamData4Var;
                this.m_RER_ParamData5Var = prevTask.m_RER_ParamData5Var;
            }

            /// <summary>
            /// Builds the request for the current transaction and returns the MakeADU result, or 0
            /// when nothing was built.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int trNumber = _trNumber;

                trDescr = null;

                int result = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0) trNumber = 0;

                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
                bool isRequestDone = false;
                // Follow-up tasks map transaction 0 to 2. ProcessAnswer applies the same shift,
                // and the two must stay in step.
                if ((trNumber == 0) && (!this.IsFirstRecord))
                    trNumber += 2;//Т.к. уже запросили кол-во событий

                switch (trNumber)
                {
                    case 0:
                        // The month number is sent truncated to 16 bits.
                        result = TaskSource.MakeADU_WriteVariable(m_MonthOfRequestingRecordVar, (UInt16)this.m_MonthNum, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        isRequestDone = result > 0;
                        trDescr = @"Запись номера месяца...";
                        break;
                    case 1:
                        // The count is read as its own object, not as part of the record group.
                        isRequestDone = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref result, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_RecsQuantityInMonthVar);
                        trDescr = @"Чтение кол-ва записей в месяце...";
                        break;
                    case 2:
                        // Writes the index chosen in the constructor: 1 for the first task, the
                        // last index plus one afterwards.
                        result = TaskSource.MakeADU_WriteVariable(m_IndexOfRequestingRecordVar, this.m_ToReadRecNumInMonth, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                        isRequestDone = result > 0;
                        trDescr = @"Запись номера события (" + this.m_ToReadRecNumInMonth + ") за месяц...";
                        break;
                    case 3:

                        isRequestDone = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref result, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, this.m_ReadedEventRecord);
                        trDescr = @"Запрос сведений...";
                        break;
                }
                if (!isRequestDone)
                    return 0;
                return result;
            }

            /// <summary>
            /// Loads the reply into the variables for the transaction and moves to the next one.
            /// The +2 shift for follow-up tasks is written back through newTrNumber, so the caller
            /// then continues from 2 or 3.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult lastTrRes = TransactionResult.Undefined;

                // An empty reply gives NoAnswer, which the load result below replaces for
                // transactions 0 to 3.
                if (receivedBytes == 0)
                    lastTrRes = TransactionResult.NoAnswer;

                if ((newTrNumber == 0) && (!this.IsFirstRecord))
                    newTrNumber += 2;//Т.к. уже запросили кол-во событий

                switch (newTrNumber)
                {
                    case 0:
                        lastTrRes = TaskSource.LoadDataFromBuf_TSAFE(this.m_MonthOfRequestingRecordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    case 1:
                        lastTrRes = TaskSource.LoadDataFromBuf_TSAFE(m_RecsQuantityInMonthVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        // The count is stored only on a successful read.
                        if (TransactionResult.Done == lastTrRes)
                            m_RecsQuantityInMonth = (uint)m_RecsQuantityInMonthVar.GetAsInt64;
                        break;
                    case 2:
                        lastTrRes = TaskSource.LoadDataFromBuf_TSAFE(this.m_IndexOfRequestingRecordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    case 3:
                        lastTrRes = TaskSource.LoadDataFromBuf_TSAFE(this.m_ReadedEventRecord, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        if (lastTrRes == TransactionResult.Done)
                        {
                            // The five 16-bit data words are unpacked low byte first into the
                            // first 10 bytes of a 20-byte buffer, and the remaining bytes stay
                            // zero. A data word of 0x1234 gives 0x34 followed by 0x12.
                            this.m_EventParamValueData = new byte[10 * 2];
                            this.m_EventParamValueData[0 * 2 + 0] = (byte)(this.m_RER_ParamData1Var.GetAsInt32 & 0x00FF);
                            this.m_EventParamValueData[0 * 2 + 1] = (byte)(this.m_RER_ParamData1Var.GetAsInt32 >> 8);
                            this.m_EventParamValueData[1 * 2 + 0] = (byte)(this.m_RER_ParamData2Var.GetAsInt32 & 0x00FF);
                            this.m_EventParamValueData[1 * 2 + 1] = (byte)(this.m_RER_ParamData2Var.GetAsInt32 >> 8);
                            this.m_EventParamValueData[2 * 2 + 0] = (byte)(this.m_RER_ParamData3Var.GetAsInt32 & 0x00FF);
                            this.m_EventParamValueData[2 * 2 + 1] = (byte)(this.m_RER_ParamData3Var.GetAsInt32 >> 8);
                            this.m_EventParamValueData[3 * 2 + 0] = (byte)(this.m_RER_ParamData4Var.GetAsInt32 & 0x00FF);
                            this.m_EventParamValueData[3 * 2 + 1] = (byte)(this.m_RER_ParamData4Var.GetAsInt32 >> 8);
                            this.m_EventParamValueData[4 * 2 + 0] = (byte)(this.m_RER_ParamData5Var.GetAsInt32 & 0x00FF);
                            this.m_EventParamValueData[4 * 2 + 1] = (byte)(this.m_RER_ParamData5Var.GetAsInt32 >> 8);
                        }
                        break;
                }

                #region Решение, что делать далее(таймауты, ретраи, переход к следущей транзакции...)
                // Success resets the retry count. Transaction 3 ends the task with -1; the others
                // advance by one.
                if (lastTrRes == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    if (newTrNumber == 3)
                        newTrNumber = -1;
                    else
                        newTrNumber++;
                }
                else //If Not Success...
                    if (TransactionResult.Undefined != lastTrRes)
                {
                    // With m_MaxRetriesHPTr at 3, an ordinary failure is retried twice and ends
                    // the task on the third consecutive failure, while a ProtocolException ends it
                    // on the second. An Undefined result leaves everything unchanged.
                    m_retryCnt++;
                    if (m_retryCnt >= m_MaxRetriesHPTr
                        ||
                        (TransactionResult.ProtocolException == lastTrRes && m_retryCnt > 1))
                    {
                        newTrNumber = -1;
                    }
                }
                #endregion
                return lastTrRes;
            }
        }
    }
}
