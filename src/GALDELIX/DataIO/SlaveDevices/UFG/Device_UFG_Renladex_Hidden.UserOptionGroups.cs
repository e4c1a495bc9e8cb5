/*
 * Builds the device's user-settings register map for one firmware version as a fixed 24-slot array
 * of variable groups, filled in order at indices 0 through 20. Each group holds typed register
 * variables (enums, integers, floats, flags), each with a label, unit, limits or default, report
 * flags and a settings-database identifier. Write permission for each group or variable comes from
 * four flags derived from m_Applicable, the application the software runs as. Most blocks thread a
 * running address: each AddVariable result becomes the next variable's address, and each new block
 * resets it to a hard-coded start. Several groups and variables are also kept in fields, and the
 * thermometer and pressure groups are built by helper objects that receive the address by
 * reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class Device_UFG_Renladex_Hidden
    {
        /// <summary>
        /// Returns a new array of GROUPS_COUNT slots; only indices 0 to 20 are assigned below, so
        /// the last three elements come back null. Within this method, ver only chooses the option
        /// list of the additional-sensors enum; it is also passed on to the thermometer and
        /// pressure helpers.
        /// </summary>
        private GroupOfVariables[] CreateGroups_UserOptions_260(int ver)
        {
            const int GROUPS_COUNT = 24;

            var result = new GroupOfVariables[GROUPS_COUNT];

            // Start address of the general parameters block. Every group constructor below
            // receives (ushort)(addr >> 16); for 0x32000 that is 3, the same value the density
            // group passes directly.
            uint addr = 0x32000;
            // Decides write access for the general parameters group only. It lists the same four
            // applications as IsSetting.
            bool IsDevel = m_Applicable == SoftwareApplicationEnum.Developer || m_Applicable == SoftwareApplicationEnum.SupportService ||
                                m_Applicable == SoftwareApplicationEnum.Calibrate || m_Applicable == SoftwareApplicationEnum.FirstTune;
            // Narrowest flag: only FirstTune and Developer may write tuning values such as delval
            // limits, sample-time limits, PGA gains, GP22 registers and the ray mask.
            bool IsTariring = (m_Applicable == SoftwareApplicationEnum.FirstTune || m_Applicable == SoftwareApplicationEnum.Developer);
            // Grants write access to correction data such as filter weights, ray weights, velocity
            // and time coefficients, and the flow-rate coefficients.
            bool IsSetting = (m_Applicable == SoftwareApplicationEnum.Calibrate ||
                                m_Applicable == SoftwareApplicationEnum.FirstTune ||
                                m_Applicable == SoftwareApplicationEnum.SupportService ||
                                m_Applicable == SoftwareApplicationEnum.Developer);
            // Grants write access to geometry and channel layout (channel count, diameter, path
            // lengths, cosines, pauses). It is IsSetting without SupportService.
            bool chnVer = (m_Applicable == SoftwareApplicationEnum.Calibrate ||
                                m_Applicable == SoftwareApplicationEnum.FirstTune ||
                                m_Applicable == SoftwareApplicationEnum.Developer);

            //настройки

            m_settingsSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Параметры");
            m_settingsSubgrp_Debug.SetReadWriteAccess(true, IsDevel);
            result[0] = m_settingsSubgrp_Debug;

            ASlaveVariable v100;
            // Placed at the explicit address 0x32413. Its AddVariable result is not stored, so
            // addr is still 0x32000 when the next variable is created.
            v100 = new SlaveVar_Enums(0x32413, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Статус аварийных настроек", 0,
                new string[] { "актуальны", "Не совпадают с текущими", "Отсутствуют", "восстановлены" });
            m_settingsSubgrp_Debug.AddVariable(v100);
            // (true, false) leaves this status readable but not writable under any application.
            v100.SetReadWriteAccess(true, false);

            // Command codes are sparse: only 0, 777 and 888 are offered. SortedList keeps them
            // ordered by key and would throw on a repeated key.
            var dict = new SortedList<long, string>();
            dict.Add(0, "Нет действия");
            dict.Add(777, C_SAVE_CURRENT_VALUES_TO_STORAGE);
            dict.Add(888, "Загрузить аварийные настройки");
            m_SettingsNumberVarRef = new SlaveVar_Enums(addr, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg,
                    "Управление аварийными настройками", dict);
            addr = m_settingsSubgrp_Debug.AddVariable(m_SettingsNumberVarRef);
            // Write-only command register: reading is switched off, and writing is allowed
            // whatever the application.
            m_SettingsNumberVarRef.SetReadWriteAccess(false, true);

            m_DeviceAddressConfigVarRef = new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, "Адрес Modbus", null, null);
            // Both limits come from AddressesDiap: the upper 16 bits give the maximum and the
            // lower 16 bits the minimum. For example, 0x00200001 gives max 32 and min 1. The
            // default is 16.
            m_DeviceAddressConfigVarRef.SetMaxMinAndDefault((base.AddressesDiap >> 16).ToString(), (base.AddressesDiap & 0xFFFF).ToString(), "16");
            addr = m_settingsSubgrp_Debug.AddVariable(m_DeviceAddressConfigVarRef);
            // Goes into the general settings report, while most variables below use the metrologic
            // report flag.
            m_DeviceAddressConfigVarRef.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);
            m_DeviceAddressConfigVarRef.IdentifierOfSettingsDB = 1;

            // Channel count ranges from 1 to 8 with a default of 4. It is writable under chnVer
            // and auto-updated in the user view under its short-name constant.
            m_numOfChannelsVar = new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, C_ShortName_NumOfChannels, null, null);
            m_numOfChannelsVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_NumOfChannels, AutoUpdateAppEnum.AU_UserView);
            m_numOfChannelsVar.SetMaxMinAndDefault("8", "1", "4");
            addr = m_settingsSubgrp_Debug.AddVariable(m_numOfChannelsVar);
            m_numOfChannelsVar.SetReadWriteAccess(true, chnVer);
            m_numOfChannelsVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            m_numOfChannelsVar.IdentifierOfSettingsDB = 2;

            // Offset ranges from 0 to 6 with a default of 0. It shares the channel count's access,
            // report flag and DB identifier 2.
            m_raysOffsetVar = new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, C_ShortName_OffestOfChannels, null, null);
            m_raysOffsetVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_OffestOfChannels, AutoUpdateAppEnum.AU_UserView);
            m_raysOffsetVar.SetMaxMinAndDefault("6", "0", "0");
            addr = m_settingsSubgrp_Debug.AddVariable(m_raysOffsetVar);
            m_raysOffsetVar.SetReadWriteAccess(true, chnVer);
            m_raysOffsetVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            m_raysOffsetVar.IdentifierOfSettingsDB = 2;

            // Pipe diameter ranges from 0.001 to 2.0 m with a default of 0.15. Its auto-update
            // entry uses the variable's own Name and _Order 100, while the two previous variables
            // pass a short-name constant.
            m_DiameterOfPipeVar = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Диаметр счётчика", "м", null);
            m_DiameterOfPipeVar.SetMaxMinAndDefault("2.0", "0.001", "0.15");
            addr = m_settingsSubgrp_Debug.AddVariable(m_DiameterOfPipeVar);
            m_DiameterOfPipeVar.SetReadWriteAccess(true, chnVer);
            m_DiameterOfPipeVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(m_DiameterOfPipeVar.Name, AutoUpdateAppEnum.AU_UserView, _Order: 100);
            m_DiameterOfPipeVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            m_DiameterOfPipeVar.IdentifierOfSettingsDB = 2;

            // v100 is reused as a scratch reference for unnamed variables. Each new instance
            // replaces the reference, and the previous one stays in the group.
            v100 = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости", null, null);
            v100.SetMaxMinAndDefault("1.0", "0.95", "1.0");
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, chnVer);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            v100.IdentifierOfSettingsDB = 1;

            v100 = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент добавления периода ко времени", null, null);
            // Passing null for max and min sets only a default. The next two coefficients follow
            // the same pattern: additive in м³/ч with default 0, multiplicative with default 1.
            v100.SetMaxMinAndDefault(null, null, "0");
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, IsSetting);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            v100.IdentifierOfSettingsDB = 1;
            v100 = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент расхода добавляющий", "м³/ч", null);
            v100.SetMaxMinAndDefault(null, null, "0");
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, IsSetting);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            v100.IdentifierOfSettingsDB = 1;
            v100 = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент расхода умножающий", null, null);
            v100.SetMaxMinAndDefault(null, null, "1");
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, IsSetting);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            v100.IdentifierOfSettingsDB = 1;

            // The housing temperature and pressure correction factors default to 0. They get no
            // report flag or DB identifier here.
            m_Pipe_CorrTVar = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент поправки расхода по температуре (корпус)", "1/K", null);
            m_Pipe_CorrTVar.SetMaxMinAndDefault(null, null, "0");
            addr = m_settingsSubgrp_Debug.AddVariable(m_Pipe_CorrTVar);
            m_Pipe_CorrTVar.SetReadWriteAccess(true, IsSetting);
            m_Pipe_CorrPVar = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент поправки расхода по давлению (корпус)", "1/МПа", null);
            m_Pipe_CorrPVar.SetMaxMinAndDefault(null, null, "0");
            addr = m_settingsSubgrp_Debug.AddVariable(m_Pipe_CorrPVar);
            m_Pipe_CorrPVar.SetReadWriteAccess(true, IsSetting);

            m_UfgMeasureFrqVar = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Частота измерений, ультразвук", "Гц", null);
            // Only a lower limit of 0.1 Hz is set; the maximum is left null and the default is 10.
            m_UfgMeasureFrqVar.SetMaxMinAndDefault(null, "0.1", "10.0");
            addr = m_settingsSubgrp_Debug.AddVariable(m_UfgMeasureFrqVar);
            m_UfgMeasureFrqVar.SetReadWriteAccess(true, chnVer);
            m_UfgMeasureFrqVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
            m_UfgMeasureFrqVar.IdentifierOfSettingsDB = 1;

            // Linear rescaler with the decimal factor 0.1 (1/10m) and offset 0. It is attached
            // through the object initializer, so it is already present when the limits are set.
            var x1 = new Rescaler_Integer_Linear(1 / 10m, 0);
            v100 = new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, "Время ожидания INT", "мс", "N1") { MyRescaler = x1 };
            v100.SetMaxMinAndDefault(null, "0,1", "1,2");
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, IsTariring);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);

            // The auxiliary measurement rate ranges from 0.01 to 10 Hz with a default of 0.2. It
            // is writable only under IsTariring.
            v100 = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Частота вспомогательных измерений", "Гц", null);
            v100.SetMaxMinAndDefault("10.0", "0.01", "0.2");
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, IsTariring);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);
            v100.IdentifierOfSettingsDB = 1;

            // Versions below C_VERSION_300 get a two-state switch, and later versions a four-state
            // one. Both branches use the same label and address, so only the option list and the
            // default label differ.
            if (ver < C_VERSION_300)
            {
                var e1 = new SlaveVar_Enums(addr, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Разрешение опроса дополнительных датчиков", 0, new string[] { "ВЫКЛ", "ВКЛ" });
                e1.SetMaxMinAndDefault(null, null, "ВКЛ");
                v100 = e1;
            }
            else
            {
                var e1 = new SlaveVar_Enums(addr, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Разрешение опроса дополнительных датчиков", 0, new string[] { "ВЫКЛ", "ВКЛ ВСЕ", "Только ДД", "Только ДТ" });
                e1.SetMaxMinAndDefault(null, null, "ВКЛ ВСЕ");
                v100 = e1;
            }
            // Added after the branch, so either variant takes the same addr and advances it the
            // same way.
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, IsTariring);
            v100.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Опрос ДД ДТ", AutoUpdateAppEnum.AU_UserView);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);
            // A Float64 value with a reciprocal rescaler (factor 3.0517578125e-11, offset 0) and a
            // default shown as 4.000 МГц.
            var x2 = new Rescaler_Float_Reciprocal(3.0517578125e-11, 0);
            m_DelvalTimeScaling_MBVar = new SlaveVar_Float(addr, S_Float64Type, m_InitOptions_Reg, "Частота кварца преобразователя времени", "МГц", null)
            {
                MyRescaler = x2,
            };
            m_DelvalTimeScaling_MBVar.SetMaxMinAndDefault(null, null, "4.000");
            addr = m_settingsSubgrp_Debug.AddVariable(m_DelvalTimeScaling_MBVar);
            m_DelvalTimeScaling_MBVar.SetReadWriteAccess(true, IsTariring);
            m_DelvalTimeScaling_MBVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);

            // Sized 32 to match the F_UInt32 flag type. Only the first eight entries are labelled,
            // for rays 1 to 8, and the remaining ones stay null.
            var raysDisableList = new string[32];
            for (var i = 0; i < 8; i++)
                raysDisableList[i] = "Отключить луч №" + (i + 1);
            // Uses the explicit address 0x32417. The address returned here is overwritten by the
            // filter block's start just below.
            v100 = new SlaveVar_Flags(0x32417, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска отключения лучей", raysDisableList);
            addr = m_settingsSubgrp_Debug.AddVariable(v100);
            v100.SetReadWriteAccess(true, IsTariring);
            v100.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);
            // Stores the same object already placed in slot 0 earlier.
            result[0] = m_settingsSubgrp_Debug;

            // filters coefs
            addr = 0x32026;
            // Holds five 32-bit filter weights with no limits or defaults; access and DB
            // identifier 4 are set on the group. With two addresses per 32-bit value, as the
            // density block's explicit addresses step, they run from 0x32026 to 0x32030, where
            // path lengths begin.
            var filters = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Фильтры");
            filters.SetReadWriteAccess(true, IsSetting);
            addr = filters.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра скорости звука"));
            addr = filters.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра скорости потока"));
            addr = filters.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра периода"));
            addr = filters.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра расхода"));
            addr = filters.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра времени"));
            filters.SetIdentifierOfSettingsDB(4);
            result[1] = filters;

            // длины путей
            addr = 0x32030;
            // Path length for each of the 8 rays ranges from 0.001 to 2.5 m with a default of 0.2.
            // The group is writable under chnVer and kept in a field.
            m_raysPathLengthSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Длина пути лучей");
            m_raysPathLengthSubgrp_Debug.SetReadWriteAccess(true, chnVer);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Длина пути луча " + (i + 1), "м", null);
                v.SetMaxMinAndDefault("2.5", "0.001", "0.2");
                addr = m_raysPathLengthSubgrp_Debug.AddVariable(v);
            }
            m_raysPathLengthSubgrp_Debug.SetIdentifierOfSettingsDB(2);
            result[2] = m_raysPathLengthSubgrp_Debug;

            // косинусы углов
            addr = 0x32040;
            // Cosine for each of the 8 rays ranges from 0.1 to 1.0 with a default of 0.5. Access
            // and DB identifier 2 match the path-length group.
            m_raysCosLengthSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Косинус угла лучей");
            m_raysCosLengthSubgrp_Debug.SetReadWriteAccess(true, chnVer);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Косинус угла луча " + (i + 1));
                v.SetMaxMinAndDefault("1.0", "0.1", "0.5");
                addr = m_raysCosLengthSubgrp_Debug.AddVariable(v);
            }
            m_raysCosLengthSubgrp_Debug.SetIdentifierOfSettingsDB(2);
            result[3] = m_raysCosLengthSubgrp_Debug;

            addr = 0x32050;
            // Ray weights get only a default of 1.0, set through DefaultValueStr, with no limits.
            var weights = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Коэффициент весовой");
            weights.SetReadWriteAccess(true, IsSetting);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент весовой луча " + (i + 1));
                v.DefaultValueStr = "1.0";
                addr = weights.AddVariable(v);
            }
            weights.SetIdentifierOfSettingsDB(4);
            result[4] = weights;

            // применение (пределы) существующих "Скоростей потока"
            addr = 0x32060;
            // Holds 16 values: the 8 additive offsets (default 0 m/s) come first, then the 8
            // multipliers (default 1). So ray k's multiplier is the (8+k)-th variable.
            var velKoeffs = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Коэффициенты скорости потока");
            velKoeffs.SetReadWriteAccess(true, IsSetting);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Vпот. Коэффициент добавляющий для луча " + (i + 1), "м/с", null);
                v.DefaultValueStr = "0.0";
                addr = velKoeffs.AddVariable(v);
            }
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Vпот. Коэффициент умножающий для луча " + (i + 1));
                v.DefaultValueStr = "1.0";
                addr = velKoeffs.AddVariable(v);
            }
            velKoeffs.SetIdentifierOfSettingsDB(6);
            result[5] = velKoeffs;

            // применение (пределы) существующих Скоростей звука
            addr = 0x32080;
            // Same layout as the flow-velocity group, 8 additive then 8 multiplicative entries,
            // and kept in a field.
            m_soundKoeffs_AddMul_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Коэффициенты скорости звука");
            m_soundKoeffs_AddMul_Debug.SetReadWriteAccess(true, IsSetting);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Vзв. Коэффициент добавляющий для луча " + (i + 1), "м/с", null);
                v.DefaultValueStr = "0.0";
                addr = m_soundKoeffs_AddMul_Debug.AddVariable(v);
            }
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Vзв. Коэффициент умножающий для луча " + (i + 1));
                v.DefaultValueStr = "1.0";
                addr = m_soundKoeffs_AddMul_Debug.AddVariable(v);
            }
            m_soundKoeffs_AddMul_Debug.SetIdentifierOfSettingsDB(6);
            result[6] = m_soundKoeffs_AddMul_Debug;

            // addr is not reset between the three PGA groups, so each one continues where the
            // previous ended. They fill result[7] to result[9].
            addr = 0x33020;
            for (int j = 0; j < 3; j++)
            {
                // The title is built from j+1. Each group holds 16 UInt16 values, alternating
                // with-flow and against-flow for each ray, each with a default of 1.
                var pga_x = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0" + string.Format("Коэффициент PGA{0} сигнала", j + 1));
                pga_x.SetReadWriteAccess(true, IsTariring);
                for (int i = 0; i < 8; i++)
                {
                    var v = new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, string.Format("Коэффициент PGA{0} по умолчанию подлуча {1} по потоку", j + 1, i + 1), null, null);
                    v.DefaultValueStr = "1";
                    addr = pga_x.AddVariable(v);
                    v = new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, string.Format("Коэффициент PGA{0} по умолчанию подлуча {1} против потока", j + 1, i + 1), null, null);
                    v.DefaultValueStr = "1";
                    addr = pga_x.AddVariable(v);
                }
                result[7 + j] = pga_x;
            }

            // применение (пределы) существующих "Времен задержек измерительных каналов прибора"
            addr = 0x320C0;
            // Additive dry-calibration times in seconds, alternating with-flow and against-flow:
            // entries 2i and 2i+1 belong to ray i+1.
            m_timeKoeffsAddSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Коэффициенты времени добавляющие");
            m_timeKoeffsAddSubgrp_Debug.SetReadWriteAccess(true, IsSetting);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент добавляющий. Сухая калибровка. Луч" + (i + 1) + " по потоку", "сек", null);
                v.DefaultValueStr = "0";
                addr = m_timeKoeffsAddSubgrp_Debug.AddVariable(v);
                v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент добавляющий. Сухая калибровка. Луч" + (i + 1) + " против потока", "сек", null);
                v.DefaultValueStr = "0";
                addr = m_timeKoeffsAddSubgrp_Debug.AddVariable(v);
            }
            m_timeKoeffsAddSubgrp_Debug.SetIdentifierOfSettingsDB(6);
            result[10] = m_timeKoeffsAddSubgrp_Debug;

            // Starts at the addr where the additive group ended, not at a fixed start. With two
            // addresses per float, that is 0x320C0 + 32 = 0x320E0, and its 16 floats end at
            // 0x32100, the next fixed start.
            var timeMul = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Коэффициенты времени умножающие");
            timeMul.SetReadWriteAccess(true, IsSetting);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент умножающий. Сухая калибровка. Луч" + (i + 1) + " по потоку");
                v.DefaultValueStr = "1";
                addr = timeMul.AddVariable(v);
                v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Коэффициент умножающий. Сухая калибровка. Луч" + (i + 1) + " против потока");
                v.DefaultValueStr = "1";
                addr = timeMul.AddVariable(v);
            }
            result[11] = timeMul;

            addr = 0x32100;
            m_DelVals_Min = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Минимальный Delval");
            m_DelVals_Min.SetReadWriteAccess(true, IsTariring);
            // A parallel array with the same order as the group: [2i] is ray i+1 with flow and
            // [2i+1] is ray i+1 against flow. For example, ray 3 maps to indices 4 and 5.
            m_ArrayDelVals_Min = new SlaveVar_Integer[16];
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Integer(addr, S_UInt32Type, m_InitOptions_Reg, "Коэффициент delval минимальный луча " + (i + 1) + " по потоку", null, null);
                v.DefaultValueStr = "100";
                // The assignment inside the call stores the same instance in the array and in the
                // group.
                addr = m_DelVals_Min.AddVariable(m_ArrayDelVals_Min[2 * i] = v);
                v = new SlaveVar_Integer(addr, S_UInt32Type, m_InitOptions_Reg, "Коэффициент delval минимальный луча " + (i + 1) + " против потока", null, null);
                v.DefaultValueStr = "100";
                addr = m_DelVals_Min.AddVariable(m_ArrayDelVals_Min[2 * i + 1] = v);
            }
            m_DelVals_Min.SetIdentifierOfSettingsDB(3);
            result[12] = m_DelVals_Min;


            // применение (пределы) измеренных отклонений времени
            addr = 0x32120;
            // Upper sample-time limit per ray and direction, in seconds, with a default of 0.004.
            var maxTime = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Максимально допустимое время отсчета");
            maxTime.SetReadWriteAccess(true, IsTariring);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Максимально допустимое время отсчета, луч " + (i + 1) + " по потоку", "сек", null);
                v.DefaultValueStr = "0.004";
                addr = maxTime.AddVariable(v);
                v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Максимально допустимое время отсчета, луч " + (i + 1) + " против потока", "сек", null);
                v.DefaultValueStr = "0.004";
                addr = maxTime.AddVariable(v);
            }
            result[13] = maxTime;

            // Continues from the addr left by the maximum-time group; lower limits default to 0.
            var minTime = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Минимально допустимое время отсчета");
            minTime.SetReadWriteAccess(true, IsTariring);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Минимально допустимое время отсчета, луч " + (i + 1) + " по потоку", "сек", null);
                v.DefaultValueStr = "0";
                addr = minTime.AddVariable(v);
                v = new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Минимально допустимое время отсчета, луч " + (i + 1) + " против потока", "сек", null);
                v.DefaultValueStr = "0";
                addr = minTime.AddVariable(v);
            }
            result[14] = minTime;

            // паузы между лучами
            addr = 0x32160;
            // Pause before measuring, per ray and direction, as UInt16 in мс with a default of
            // 2000. It is writable under chnVer.
            m_pauseBeforeMeasuringSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Пауза перед измерением");
            m_pauseBeforeMeasuringSubgrp_Debug.SetReadWriteAccess(true, chnVer);
            for (int i = 0; i < 8; i++)
            {
                var v = new SlaveVar_Integer(addr,
                    S_UInt16Type, m_InitOptions_Reg, String.Format("Время паузы перед измерением луча {0} по потоку", i + 1), "мс", null);
                v.DefaultValueStr = "2000";
                addr = m_pauseBeforeMeasuringSubgrp_Debug.AddVariable(v);
                v = new SlaveVar_Integer(addr,
                    S_UInt16Type, m_InitOptions_Reg, String.Format("Время паузы перед измерением луча {0} против потока", i + 1), "мс", null);
                v.DefaultValueStr = "2000";
                addr = m_pauseBeforeMeasuringSubgrp_Debug.AddVariable(v);
            }
            result[15] = m_pauseBeforeMeasuringSubgrp_Debug;

            addr = 0x32170;
            // Flow limits default to -10000 and 10000 м³/ч, with a dead zone of 0.1. Defaults are
            // set in object initializers, before AddVariable runs.
            var flowLimits = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Ограничение расхода");
            flowLimits.SetReadWriteAccess(true, IsTariring);
            addr = flowLimits.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Минимальный расход", "м³/ч", null) { DefaultValueStr = "-10000" });
            addr = flowLimits.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Максимальный расход", "м³/ч", null) { DefaultValueStr = "10000" });
            addr = flowLimits.AddVariable(new SlaveVar_Float(addr, S_Float32Type, m_InitOptions_Reg, "Зона нечувствительности", "м³/ч", null) { DefaultValueStr = "0.1" });
            flowLimits.SetIdentifierOfSettingsDB(1);
            result[16] = flowLimits;

            // термометр
            addr = 0x32176;
            // Init receives addr by reference together with the title prefix and the access flag.
            // TemperKoeffSubgrp_Debug is read only after Init has run.
            VarsFor_ParamsOfTermometer.Init(ref addr, "Пользовательские настройки\0", ver, IsSetting);
            result[17] = VarsFor_ParamsOfTermometer.TemperKoeffSubgrp_Debug;

            // барометр
            addr = 0x32184;
            // Gets both IsSetting and IsTariring. DB identifier 8 is applied here, after Init, to
            // the group the helper created.
            VarsFor_ParamsOfPS.Init(ref addr, "Пользовательские настройки\0", ver, IsSetting, IsTariring);
            VarsFor_ParamsOfPS.PressureKoeffSubgrp_Debug.SetIdentifierOfSettingsDB(8);
            result[18] = VarsFor_ParamsOfPS.PressureKoeffSubgrp_Debug;

            addr = 0x321AF;
            // Seven UInt32 configuration registers, displayed with the "X8" format.
            var gp22 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(addr >> 16), "Пользовательские настройки\0Конфигурация GP22");
            gp22.SetReadWriteAccess(true, IsTariring);
            for (var i = 0; i < 7; i++)
            {
                var v = new SlaveVar_Integer(addr, S_UInt32Type, m_InitOptions_Reg, "GP2x, Конфигурационный регистр " + i, null, "X8");
                // The cases cover exactly i = 0 to 6, so every register gets a default written in
                // hexadecimal.
                switch (i)
                {
                    case 0: v.DefaultValueStr = "0x3F176800"; break;
                    case 1: v.DefaultValueStr = "0x2103ED00"; break;
                    case 2: v.DefaultValueStr = "0x20290400"; break;
                    case 3: v.DefaultValueStr = "0x18000000"; break;
                    case 4: v.DefaultValueStr = "0x38000055"; break;
                    case 5: v.DefaultValueStr = "0x40000000"; break;
                    case 6: v.DefaultValueStr = "0x40004000"; break;
                }
                addr = gp22.AddVariable(v);
            }
            gp22.SetIdentifierOfSettingsDB(1);
            result[19] = gp22;

            //density

            var state_none = "Отключен";
            // The group number 3 is passed directly. Variables use explicit decimal addresses
            // (206454 is 0x32676) and AddVariable's result is ignored.
            var gr = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)3, "Пользовательские настройки\0Измерение плотности");
            // Write access depends on OnlyForProducer rather than on the flags computed above.
            gr.SetReadWriteAccess(true, OnlyForProducer);
            ASlaveVariable densityType, densityAdd, densityMul, resistor, currentMax, currentMin, currentCritMax, currentCritMin,
                scaleMax, scaleMin, densityDefault, densityExtra, currentAdd, currentMul, currentMeasured, errorNumber;
            // Explicit addresses step by 1 after the 16-bit enum (206454 to 206455) and by 2
            // between 32-bit floats (206455, 206457, ...), ending with the UInt16 error number at
            // 206483.
            gr.AddVariable(densityType = new SlaveVar_Enums(206454, S_Enum_UInt16Type, m_InitOptions_Reg, "Тип плотномера", 0, new string[] { state_none, "Аналоговый", "Цифровой" }));
            gr.AddVariable(densityAdd = new SlaveVar_Float(206455, S_Float32Type, m_InitOptions_Reg, "Коэффициент добавляющий", null, null));
            gr.AddVariable(densityMul = new SlaveVar_Float(206457, S_Float32Type, m_InitOptions_Reg, "Коэффициент умножающий", null, null));
            gr.AddVariable(resistor = new SlaveVar_Float(206459, S_Float32Type, m_InitOptions_Reg, "Сопротивление резистора", "Ом", null));
            gr.AddVariable(currentMax = new SlaveVar_Float(206461, S_Float32Type, m_InitOptions_Reg, "Максимальный ток", "А", null));
            gr.AddVariable(currentMin = new SlaveVar_Float(206463, S_Float32Type, m_InitOptions_Reg, "Минимальный ток", "А", null));
            gr.AddVariable(currentCritMax = new SlaveVar_Float(206465, S_Float32Type, m_InitOptions_Reg, "Критический максимальный ток", "А", null));
            gr.AddVariable(currentCritMin = new SlaveVar_Float(206467, S_Float32Type, m_InitOptions_Reg, "Критический минимальный ток", "А", null));
            gr.AddVariable(scaleMax = new SlaveVar_Float(206469, S_Float32Type, m_InitOptions_Reg, "Максимальная шкала плотномера", "кг/м³", null));
            gr.AddVariable(scaleMin = new SlaveVar_Float(206471, S_Float32Type, m_InitOptions_Reg, "Минимальная шкала плотномера", "кг/м³", null));
            gr.AddVariable(densityDefault = new SlaveVar_Float(206473, S_Float32Type, m_InitOptions_Reg, "Плотность по умолчанию", "кг/м³", null));
            gr.AddVariable(densityExtra = new SlaveVar_Float(206475, S_Float32Type, m_InitOptions_Reg, "Добавочная плотность", "кг/м³", null));
            gr.AddVariable(currentAdd = new SlaveVar_Float(206477, S_Float32Type, m_InitOptions_Reg, "Коэффициент тока добавляющий", "А", null));
            gr.AddVariable(currentMul = new SlaveVar_Float(206479, S_Float32Type, m_InitOptions_Reg, "Коэффициент тока умножающий", null, null));
            gr.AddVariable(currentMeasured = new SlaveVar_Float(206481, S_Float32Type, m_InitOptions_Reg, "Текущий измеренный ток", "А", null));
            gr.AddVariable(errorNumber = new SlaveVar_Integer(206483, S_UInt16Type, m_InitOptions_Reg, "Номер ошибки", null, null));
            // Defaults are set after the variables have been added. The density type's default is
            // given by its label, state_none.
            densityType.SetMaxMinAndDefault(null, null, state_none);
            densityAdd.SetMaxMinAndDefault(null, null, "0");
            densityMul.SetMaxMinAndDefault(null, null, "1");
            resistor.SetMaxMinAndDefault(null, null, "39,2");
            currentMax.SetMaxMinAndDefault(null, null, "0,02");
            currentMin.SetMaxMinAndDefault(null, null, "0,004");
            currentCritMax.SetMaxMinAndDefault(null, null, "0,022");
            currentCritMin.SetMaxMinAndDefault(null, null, "0,0036");
            scaleMax.SetMaxMinAndDefault(null, null, "1");
            scaleMin.SetMaxMinAndDefault(null, null, "0");
            densityDefault.SetMaxMinAndDefault(null, null, "3");
            densityExtra.SetMaxMinAndDefault(null, null, "0");
            currentAdd.SetMaxMinAndDefault(null, null, "0");
            currentMul.SetMaxMinAndDefault(null, null, "1,0");
            // Measured current and error number are made read-only, overriding the group's write
            // setting.
            currentMeasured.SetReadWriteAccess(true, false);
            errorNumber.SetReadWriteAccess(true, false);
            result[20] = gr;

            return result;
        }
    }
}
