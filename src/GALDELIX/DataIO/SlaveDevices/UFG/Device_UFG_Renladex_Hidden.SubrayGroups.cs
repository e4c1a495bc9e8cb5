/*
 * Builds the register map for per-subray diagnostics. The result is fifteen groups of variables,
 * each covering eight subrays measured along and against the flow. Each group gets a start address
 * and is then filled in pairs. The address returned by AddVariable becomes the start of the next
 * variable, so the variable types decide how far addresses advance. Besides returning the groups,
 * the method keeps the AGC and SNR variables in lists, and the current DELVAL group with its 16
 * variables, in fields of the class. The version passed in only changes the names of two status
 * bits.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Класс, предоставляющий средства связи с прибором УФГ-Сева
    /// </summary>
    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData, ISpecificVisualizations_v2, IDisposable, IHasArchivesAndReports_v3
    {
        /// <summary>
        /// ver is compared only against C_VERSION_300, to pick status bit names. The result holds
        /// the groups in a fixed order that is not the order of their start addresses: index 10
        /// starts at 0x00030190, below index 8's 0x000310D8.
        /// </summary>
        private GroupOfVariables[] CreateGroups_Debug_Subrays_260(int ver)
        {
            // Sized for exactly 15 groups, and slots 0 through 14 are all filled below, so adding
            // a group also means growing this size.
            GroupOfVariables[] variables = new GroupOfVariables[15];

            uint currentRegister;
            // Keeps a reference to the variable just passed to AddVariable, so its
            // AutoUpdateOptions can be set after the call that returns the next address.
            ASlaveVariable newVar;

            currentRegister = 0x00030100;
            // The second argument is the upper 16 bits of the start address: 0x00030100 >> 0x10
            // gives 0x0003, and every group in this method gets the same 0x0003. The title holds
            // two parts separated by a null character.
            GroupOfVariables groupX_AgcIndexByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Коэффициент усиления АРУ по подлучам");
            groupX_AgcIndexByRays.SetReadWriteAccess(true, false);
            // Eight subrays with two variables each, added in alternating order: forward flow
            // first, then against the flow.
            for (int x = 0; x < 0x08; x++)
            {
                newVar = new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Коэффициент усиления подлуча " + (x + 1) + " по потоку");
                // AddVariable returns the address that follows the variable just added, and that
                // address is the start of the next one. The fixed UInt16 group starts below are
                // 0x10 apart, matching 16 values of one register each.
                currentRegister = groupX_AgcIndexByRays.AddVariable(newVar);
                // The short name comes from a format string filled with the 1-based subray number,
                // so x = 0 gives subray 1.
                newVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(String.Format(C_ShortName_AgcIndex_F, x + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView | AutoUpdateAppEnum.AU_Trends);
                newVar = new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Коэффициент усиления подлуча " + (x + 1) + " против потока");
                currentRegister = groupX_AgcIndexByRays.AddVariable(newVar);
                newVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(String.Format(C_ShortName_AgcIndex_B, x + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView | AutoUpdateAppEnum.AU_Trends);
            }
            // A new list is built from the group's variables, so the field holds its own list of
            // the same 16 variable objects, forward and backward alternating.
            m_AgcIndexesBySubRays = new List<ASlaveVariable>(groupX_AgcIndexByRays.VariablesList);
            variables[0x00] = groupX_AgcIndexByRays;

            currentRegister = 0x00030110;
            GroupOfVariables groupX_PGA1ByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Значения PGA1 по подлучам");
            groupX_PGA1ByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                // The PGA1, PGA2 and PGA3 groups repeat the AGC pattern at 0x00030110, 0x00030120
                // and 0x00030130, but set no short names or auto-update options.
                currentRegister = groupX_PGA1ByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Значение PGA1 подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_PGA1ByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Значение PGA1 подлуча " + (x + 1) + " против потока"));
            }
            variables[0x01] = groupX_PGA1ByRays;

            currentRegister = 0x00030120;
            GroupOfVariables groupX_PGA2ByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Значения PGA2 по подлучам");
            groupX_PGA2ByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                currentRegister = groupX_PGA2ByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Значение PGA2 подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_PGA2ByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Значение PGA2 подлуча " + (x + 1) + " против потока"));
            }
            variables[0x02] = groupX_PGA2ByRays;

            currentRegister = 0x00030130;
            GroupOfVariables groupX_PGA3ByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Значения PGA3 по подлучам");
            groupX_PGA3ByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                currentRegister = groupX_PGA3ByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Значение PGA3 подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_PGA3ByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Значение PGA3 подлуча " + (x + 1) + " против потока"));
            }
            variables[0x03] = groupX_PGA3ByRays;

            currentRegister = 0x00030140;
            // The signal and noise amplitude groups follow at 0x00030140 and 0x00030150, still
            // UInt16 values with no auto-update options.
            GroupOfVariables groupX_SigAmpByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Амплитуда сигнала по подлучам");
            groupX_SigAmpByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                currentRegister = groupX_SigAmpByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Амплитуда сигнала подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_SigAmpByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Амплитуда сигнала подлуча " + (x + 1) + " против потока"));
            }
            variables[0x04] = groupX_SigAmpByRays;

            currentRegister = 0x00030150;
            GroupOfVariables groupX_ErrorAmpByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Амплитуда помехи по подлучам");
            groupX_ErrorAmpByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                currentRegister = groupX_ErrorAmpByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Амплитуда помехи подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_ErrorAmpByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Амплитуда помехи подлуча " + (x + 1) + " против потока"));
            }
            variables[0x05] = groupX_ErrorAmpByRays;

            currentRegister = 0x00030160;
            GroupOfVariables groupX_S2NByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Отношение сигнал/шум по подлучам");
            groupX_S2NByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                // Signal-to-noise values are Float32, unlike the UInt16 groups before them. Like
                // the AGC values, they get formatted short names and are kept in a field list.
                newVar = new SlaveVar_Float(currentRegister, S_Float32Type, m_InitOptions_Reg, "Отношение сигнал/шум подлуча " + (x + 1) + " по потоку");
                currentRegister = groupX_S2NByRays.AddVariable(newVar);
                newVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(String.Format(C_ShortName_SNR_F, x + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView | AutoUpdateAppEnum.AU_Trends);
                newVar = new SlaveVar_Float(currentRegister, S_Float32Type, m_InitOptions_Reg, "Отношение сигнал/шум подлуча " + (x + 1) + " против потока");
                currentRegister = groupX_S2NByRays.AddVariable(newVar);
                newVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(String.Format(C_ShortName_SNR_B, x + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView | AutoUpdateAppEnum.AU_Trends);
            }
            // Same approach as the AGC list: a separate list holding the 16 SNR variables.
            m_SnrValuesBySubRays = new List<ASlaveVariable>(groupX_S2NByRays.VariablesList);
            variables[0x06] = groupX_S2NByRays;

            // No start address is set here. The noise-flag group begins wherever AddVariable left
            // off after the last SNR variable, so changing the SNR group's size or value type
            // moves this group too.
            GroupOfVariables groupX_NoiseFlagsByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Признак наличия помехи по подлучам");
            groupX_NoiseFlagsByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                currentRegister = groupX_NoiseFlagsByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Признак наличия помехи подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_NoiseFlagsByRays.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Признак наличия помехи подлуча " + (x + 1) + " против потока"));
            }
            variables[0x07] = groupX_NoiseFlagsByRays;

            // Statuses start at a separate fixed address, 0x000310D8, with the same upper word
            // 0x0003 as the other groups.
            currentRegister = 0x000310D8;
            GroupOfVariables groupX_SubRaysStatuses = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Статусы подлучей");
            groupX_SubRaysStatuses.SetReadWriteAccess(true, false);

            // Bit names indexed by bit position, from 0x0001 at index 0 to 0x8000 at index 15.
            // Null marks bits that have no name.
            String[] flagsNames = new String[]
            {
                /*0x0001*/"нет INT от GP22",
                /*0x0002*/"время подлуча выше предела",
                /*0x0004*/"Скорость звука луча отличается от средней",
                /*0x0008*/"время подлуча ниже предела",
                /*0x0010*/"прерывание DELVAL",
                /*0x0020*/"уровневый компаратор сработал",
                /*0x0040*/"STOPв порядке",
                /*0x0080*/null,
                /*0x0100*/"амплитуда сигнала недостаточна",
                /*0x0200*/"амплитуда сигнала завышена",
                /*0x0400*/null,
                /*0x0800*/null,
                /*0x1000*/null,
                /*0x2000*/null,
                /*0x4000*/"подлуч заблокирован",
                /*0x8000*/"подлуч отсутствует"
            };
            // From C_VERSION_300 on, bits 0x0400 and 0x0800 get names. This happens before the
            // status variables are built, and the same array instance is passed to all 16 of them.
            if (ver >= C_VERSION_300)
            {
                flagsNames[SlaveDevice_v3.GetFlagIndex(0x0400)] = "недостаточен уровень отрицательного экстремума";
                flagsNames[SlaveDevice_v3.GetFlagIndex(0x0800)] = "уровень положительного экстремума не в диапазоне";
            }

            for (int x = 0; x < 0x08; x++)
            {
                newVar = new SlaveVar_Flags(currentRegister, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Статус подлуча " + (x + 1) + " по потоку", 0x00, flagsNames);
                currentRegister = groupX_SubRaysStatuses.AddVariable(newVar);
                // Status short names append the subray number to a prefix instead of formatting a
                // string, so subray 1 gives the prefix followed by "1".
                newVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_CommonStatuses_Frw + (x + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                // AutoUpdateEnabled is set to true explicitly only for the forward-flow status.
                // The backward status below is left as the new options object has it.
                newVar.AutoUpdateOptions.AutoUpdateEnabled = true;
                newVar = new SlaveVar_Flags(currentRegister, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Статус подлуча " + (x + 1) + " против потока", 0x00, flagsNames);
                currentRegister = groupX_SubRaysStatuses.AddVariable(newVar);
                newVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_CommonStatuses_Bcw + (x + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
            }
            variables[8] = groupX_SubRaysStatuses;

            // 0x000310E8 lies 0x10 above the status start, which leaves room for the 16 UInt16
            // status words.
            currentRegister = 0x000310E8;
            GroupOfVariables groupX_SubRaysErrorRate = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Процент ошибок подлучей");
            groupX_SubRaysErrorRate.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                currentRegister = groupX_SubRaysErrorRate.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Процент ошибок подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_SubRaysErrorRate.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Процент ошибок подлуча " + (x + 1) + " против потока"));
            }
            variables[9] = groupX_SubRaysErrorRate;

            // This group starts back in the 0x000301xx range at 0x00030190, even though it sits at
            // index 10 of the result.
            currentRegister = 0x00030190;
            GroupOfVariables groupX_SubRaysErrorRateByLevel = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Статистика ошибок по уровню");
            groupX_SubRaysErrorRateByLevel.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                currentRegister = groupX_SubRaysErrorRateByLevel.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Процент отбракованных измерений подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_SubRaysErrorRateByLevel.AddVariable(new SlaveVar_Integer(currentRegister, S_UInt16Type, m_InitOptions_Reg, "Процент отбракованных измерений подлуча " + (x + 1) + " против потока"));
            }
            variables[10] = groupX_SubRaysErrorRateByLevel;

            currentRegister = 0x000310F8;
            GroupOfVariables groupX_SubRaysTimes = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Время подлучей фильтрованное");
            groupX_SubRaysTimes.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                // Filtered times are Float64 in seconds. The next fixed start, 0x00031138, lies
                // 0x40 above 0x000310F8, which is 16 values times 4 registers.
                currentRegister = groupX_SubRaysTimes.AddVariable(new SlaveVar_Float(currentRegister, S_Float64Type, m_InitOptions_Reg, "Время фильтрованное подлуча " + (x + 1) + " по потоку", "сек"));
                currentRegister = groupX_SubRaysTimes.AddVariable(new SlaveVar_Float(currentRegister, S_Float64Type, m_InitOptions_Reg, "Время фильтрованное подлуча " + (x + 1) + " против потока", "сек"));
            }
            variables[11] = groupX_SubRaysTimes;

            currentRegister = 0x00031138;
            GroupOfVariables groupX_DelValByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Поправка DELVAL");
            groupX_DelValByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                // DELVAL corrections are Float32. The next start, 0x00031158, lies 0x20 above
                // 0x00031138, which is 16 values times 2 registers.
                currentRegister = groupX_DelValByRays.AddVariable(new SlaveVar_Float(currentRegister, S_Float32Type, m_InitOptions_Reg, "Поправка DELVAL подлуча " + (x + 1) + " по потоку"));
                currentRegister = groupX_DelValByRays.AddVariable(new SlaveVar_Float(currentRegister, S_Float32Type, m_InitOptions_Reg, "Поправка DELVAL подлуча " + (x + 1) + " против потока"));
            }
            variables[12] = groupX_DelValByRays;

            currentRegister = 0x00031158;
            GroupOfVariables groupX_PeriodValByRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Период между колебаниями");
            groupX_PeriodValByRays.SetReadWriteAccess(true, false);
            for (int x = 0; x < 0x08; x++)
            {
                // Period values are Float32 in seconds. This is the last group returned only
                // through the array; the next group is also kept in fields.
                currentRegister = groupX_PeriodValByRays.AddVariable(new SlaveVar_Float(currentRegister, S_Float32Type, m_InitOptions_Reg, "Период подлуча " + (x + 1) + " по потоку", "сек"));
                currentRegister = groupX_PeriodValByRays.AddVariable(new SlaveVar_Float(currentRegister, S_Float32Type, m_InitOptions_Reg, "Период подлуча " + (x + 1) + " против потока", "сек"));
            }
            variables[13] = groupX_PeriodValByRays;

            currentRegister = 0x000301A0;
            // The current DELVAL group is kept in a field as well as returned. Each of its
            // variables is also written into m_ArrayDelVals_Cur.
            m_DelVals_Cur = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16)(currentRegister >> 0x10), "Диагностика по подлучам\0Текущее значение DELVAL");
            m_DelVals_Cur.SetReadWriteAccess(true, false);
            // Index 2x is subray x+1 along the flow and 2x+1 against it, so subray 3 uses indices
            // 4 and 5.
            m_ArrayDelVals_Cur = new SlaveVar_Integer[16];
            SlaveVar_Integer newVarDelVal = null;

            for (int x = 0; x < 0x08; x++)
            {
                newVarDelVal = new SlaveVar_Integer(currentRegister, S_UInt32Type, m_InitOptions_Reg, "Коэффициент delval текущий луча " + (x + 1) + " по потоку");
                // These are UInt32 values with default text "100". Their short names are delval_,
                // the subray number and F or B, for example delval_1F and delval_1B for subray 1.
                newVarDelVal.DefaultValueStr = "100";
                newVarDelVal.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(String.Format("delval_{0}F", x + 1), AutoUpdateAppEnum.AU_ACCTableAndTrends);
                // The assignment inside the call both stores the variable in the array and passes
                // it to AddVariable, whose return value gives the next address.
                currentRegister = m_DelVals_Cur.AddVariable(m_ArrayDelVals_Cur[2 * x] = newVarDelVal);
                newVarDelVal = new SlaveVar_Integer(currentRegister, S_UInt32Type, m_InitOptions_Reg, "Коэффициент delval текущий луча " + (x + 1) + " против потока");
                newVarDelVal.DefaultValueStr = "100";
                newVarDelVal.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(String.Format("delval_{0}B", x + 1), AutoUpdateAppEnum.AU_ACCTableAndTrends);
                currentRegister = m_DelVals_Cur.AddVariable(m_ArrayDelVals_Cur[2 * x + 1] = newVarDelVal);
            }
            // Tags the group with the DELVAL settings identifier, with null as the second
            // argument.
            m_DelVals_Cur.SetIdentifierOfSettingsDB((byte)GroupOfVariables.SettingsControlIdentifier.SCI_DELVAL, null);
            variables[14] = m_DelVals_Cur;

            // All 15 slots are set by this point, in the order of the indices written above.
            return variables;
        }
    }
}
