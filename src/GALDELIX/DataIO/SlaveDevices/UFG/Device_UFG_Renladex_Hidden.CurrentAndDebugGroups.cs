/*
 * Builds the device's register map for current values, debug settings and per-ray diagnostics as
 * GroupOfVariables objects. Each builder chains variables: the value AddVariable returns becomes
 * the start address of the next variable, so declaration order sets the register layout. Some
 * blocks restart at fixed addresses instead of continuing the chain. Several variables are also
 * assigned to fields or to VarsFor_DebugQTP as a side effect, so they can be reached outside their
 * groups once these methods have run.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.UFG {
    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData, ISpecificVisualizations_v2, IDisposable, IHasArchivesAndReports_v3 {

        #region Groups of variables

        /// <summary>
        /// Builds the current-values group starting at register 0x040000. The variables appear in
        /// register order, and the `ver` argument adds trailing variables for newer firmware.
        /// </summary>
        private GroupOfVariables CreateGroup_CurValues_260(Int32 ver) {
            UInt32 regAddress = 0x040000;
            // The group id is the high 16 bits of the start address: 0x040000 >> 16 = 4.
            GroupOfVariables subgroup = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (UInt16) (regAddress >> 16), "Текущие значения");
            // The whole group is readable and not writable.
            subgroup.SetReadWriteAccess(true, false);

            // Only this first variable uses the literal start address. Every later variable in the
            // chain takes the address returned by the previous AddVariable call.
            this.m_CurValues_FlowStd = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Расход стандартный", "м³/ч", "N4");
            // The last argument is an ordering number: 1 for standard flow, 2 for temperature, 3
            // for pressure, 4 for working flow, 5 and 6 for the mean speeds, 7 for the status
            // flags. So the numbers do not follow register order. The two flow values use
            // AU_WithoutUserView, while the rest use AU_All.
            this.m_CurValues_FlowStd.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Qст, м³/ч", AutoUpdateAppEnum.AU_WithoutUserView, null, 1);
            regAddress = subgroup.AddVariable(this.m_CurValues_FlowStd);

            this.m_CurValues_FlowWork = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Расход рабочий", "м³/ч", "N4");
            this.m_CurValues_FlowWork.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Qр, м³/ч", AutoUpdateAppEnum.AU_WithoutUserView, null, 4);
            regAddress = subgroup.AddVariable(this.m_CurValues_FlowWork);

            this.m_CurValues_T_C = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N2");
            this.m_CurValues_T_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_Temper, AutoUpdateAppEnum.AU_All, null, 2);
            regAddress = subgroup.AddVariable(this.m_CurValues_T_C);

            this.m_CurValues_P_MPa = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Давление", "МПа", "N6");
            this.m_CurValues_P_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_PressureA, AutoUpdateAppEnum.AU_All, null, 3);
            regAddress = subgroup.AddVariable(this.m_CurValues_P_MPa);

            this.m_CurValues_VFlowMean = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Средняя скорость потока", "м/с", "N3");
            this.m_CurValues_VFlowMean.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_FlowSpeed_Meas, AutoUpdateAppEnum.AU_All, null, 5);
            regAddress = subgroup.AddVariable(this.m_CurValues_VFlowMean);
            this.m_CurValues_VSoundMean = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Средняя скорость звука", "м/с", "N3");
            this.m_CurValues_VSoundMean.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_SoundSpeed_Meas, AutoUpdateAppEnum.AU_All, null, 6);
            regAddress = subgroup.AddVariable(this.m_CurValues_VSoundMean);


            // Maps bit positions of the 32-bit status word to display names. Positions that are
            // never assigned stay null.
            String[] v4StatusesNames = new String[32];
            v4StatusesNames[0] = "Значение Т(°С) выше макс. предела";
            v4StatusesNames[1] = "Значение Т(°С) ниже мин. предела";
            v4StatusesNames[2] = "Значение давл. выше макс. предела";
            v4StatusesNames[3] = "Значение давл. ниже мин. предела";
            // This entry is keyed by a bit mask rather than an index, so GetFlagIndex converts the
            // mask to the position used in the array.
            v4StatusesNames[GetFlagIndex(0x00000010)] = "Наличие информациив статусах подканалов";
            v4StatusesNames[GetFlagIndex(0x00000020)] = "Имеются отключенные лучи";
            v4StatusesNames[6] = "Загрязнение УЗ";
            v4StatusesNames[7] = "Нет связи с дублирующим устройством";
            v4StatusesNames[8] = "Сбой всех лучей ультразвука";
            v4StatusesNames[GetFlagIndex(0x00000200)] = "Значение плотности выше максимального предела";
            v4StatusesNames[GetFlagIndex(0x00000400)] = "Значение плотности ниже минимального предела";
            v4StatusesNames[GetFlagIndex(0x00000800)] = "Отклонение скорости звука одного из лучей от средней";
            v4StatusesNames[12] = "Ошибка настроек прибора";
            v4StatusesNames[13] = "Сервисный режим";
            v4StatusesNames[14] = "Ненорма АЦП";
            v4StatusesNames[15] = "Ненорма FRAM";
            // The position comes from the m_MaskOfSensorPTavailable field, so it depends on that
            // field's value. If it resolves to a position already named above, this name replaces
            // the earlier one.
            v4StatusesNames[GetFlagIndex(m_MaskOfSensorPTavailable)] = "Датчики P,T не подключены";


            // Names the 32 bits of the extended channel status word in three bands: 0–15 for
            // sub-channel errors, 16–23 for error-rate excess per channel, and 24–31 for
            // contamination per channel.
            String[] v4StatusesNamesExtended = new String[32];
            for (Int32 i = 0; i < 16; i++) {
                // Each pair of bits belongs to one sub-channel, with the even bit for the
                // downstream direction and the odd bit for upstream. For example, i = 5 gives
                // sub-channel 2, "против потока".
                v4StatusesNamesExtended[i] = String.Format("Ошибка в подканале {0} {1}", i / 2, i % 2 == 0 ? "по потоку" : "против потока");
            }
            // One loop fills both upper bands. For channel i it sets bit i + 16 and bit i + 24, so
            // channel 3 gets bits 19 and 27.
            for (Int32 i = 0; i < 8; i++) {
                v4StatusesNamesExtended[i + 16] = String.Format("Превышение процента ошибок УЗ в канале {0}", i);
                v4StatusesNamesExtended[i + 24] = String.Format("Загрязнение УЗ в канале {0}", i);
            }

            // The assignment inside the call stores the flags variable in m_CurValues_Alarms while
            // it is added. This keeps the auto-update setup on the next line on the same object
            // the group holds.
            regAddress = subgroup.AddVariable(this.m_CurValues_Alarms = new SlaveVar_Flags(regAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Статусы", v4StatusesNames));
            this.m_CurValues_Alarms.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_AlarmsFlags, AutoUpdateAppEnum.AU_All, null, 7);

            // The extended statuses are kept only in the group, with no field and no auto-update
            // options.
            regAddress = subgroup.AddVariable(new SlaveVar_Flags(regAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Расширенные статусы каналов", v4StatusesNamesExtended));

            // Each 32-bit word holds the error percentages of two sub-rays. The "X8" format shows
            // it as eight hex digits so both halves stay readable.
            regAddress = subgroup.AddVariable(new SlaveVar_Integer(regAddress, S_UInt32Type, m_InitOptions_Reg, "Проценты ошибок подлучей 0 и 1", null, "X8"));
            regAddress = subgroup.AddVariable(new SlaveVar_Integer(regAddress, S_UInt32Type, m_InitOptions_Reg, "Проценты ошибок подлучей 2 и 3", null, "X8"));
            regAddress = subgroup.AddVariable(new SlaveVar_Integer(regAddress, S_UInt32Type, m_InitOptions_Reg, "Проценты ошибок подлучей 4 и 5", null, "X8"));
            regAddress = subgroup.AddVariable(new SlaveVar_Integer(regAddress, S_UInt32Type, m_InitOptions_Reg, "Проценты ошибок подлучей 6 и 7", null, "X8"));
            // Density is added only for versions at or above C_VERSION_243, and it continues the
            // address chain after the last percentage word.
            if (ver >= C_VERSION_243) {
                regAddress = subgroup.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Текущая плотность", "кг/м³", null));
            }
            // For versions at or above C_VERSION_300, five floats sit at fixed addresses. These
            // step by 2, one register pair per 32-bit float. The returned addresses are not used,
            // so these entries do not depend on where the chain ended.
            if (ver >= C_VERSION_300) {
                subgroup.AddVariable(new SlaveVar_Float(0x04001A, S_Float32Type, m_InitOptions_Reg, "Температура контроллера", "°С", null));
                subgroup.AddVariable(new SlaveVar_Float(0x04001C, S_Float32Type, m_InitOptions_Reg, "Питание контроллера", "В", null));
                subgroup.AddVariable(new SlaveVar_Float(0x04001E, S_Float32Type, m_InitOptions_Reg, "Температура не компенсированная", "°С", null));
                subgroup.AddVariable(new SlaveVar_Float(0x040020, S_Float32Type, m_InitOptions_Reg, "Давление не компенсированное", "МПа", null));
                subgroup.AddVariable(new SlaveVar_Float(0x040022, S_Float32Type, m_InitOptions_Reg, "Расход не компенсированный", "м³/ч", null));
            }
           
            return subgroup;
        }

        /// <summary>
        /// Builds the debug group starting at 0x031000. It holds enable switches for each debug
        /// mode, followed by the matching debug values. Some of these are mirrored by standalone
        /// variables stored in fields.
        /// </summary>
        private GroupOfVariables CreateGroup_Debug_260(Int32 ver) {
            uint regAddress = 0x031000;
            // 0x031000 >> 16 gives group id 3.
            GroupOfVariables subgroup = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Отладка");
            // Reading is always allowed. Writing follows OnlyForProducer.
            subgroup.SetReadWriteAccess(true, OnlyForProducer);

            // This standalone variable is not added to the group. The group receives a separate
            // enum variable at the same address on the next line, so both address one 16-bit word.
            m_RayDebugModeMBVar = new SlaveVar_Integer(regAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки лучей", null, null);
            m_RayDebugModeMBVar.SetReadWriteAccess(true, OnlyForProducer);
            m_RayDebugModeMBVar.CellStoreType = SegmentCellType.Word;
            // Debug-mode switches are two-state enums: index 0 for "ВЫКЛ" and index 1 for "ВКЛ".
            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим отладки лучей", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим отладки задержки лучей", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            // The active-channel number is limited to 0–15 through its maximum and minimum
            // strings. Unlike the ray-debug field, this same object is added to the group.
            m_RayNumberMBVar = new SlaveVar_Integer(regAddress, S_UInt16Type, m_InitOptions_Reg, "Номер активного канала (c 0-го по 15-й)", null, null);
            m_RayNumberMBVar.SetMaxMinAndDefault("15", "0", null);
            m_RayNumberMBVar.SetReadWriteAccess(true, OnlyForProducer);
            m_RayNumberMBVar.CellStoreType = SegmentCellType.Word;
            regAddress = subgroup.AddVariable(m_RayNumberMBVar);

            // Like the ray-debug field, VarsFor_DebugQTP.Debug_Qwr_On shares its address with the
            // enum added to the group on the next line.
            VarsFor_DebugQTP.Debug_Qwr_On = new SlaveVar_Integer(regAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки рабочего расхода", null, null);
            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки расхода", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки расхода с коррекцией", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки скорости звука", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки скорости потока", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            VarsFor_DebugQTP.Debug_T_On = new SlaveVar_Integer(regAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки температуры", null, null);
            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки температуры", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            VarsFor_DebugQTP.Debug_Pabs_On = new SlaveVar_Integer(regAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки давления", null, null);
            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки давления", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            regAddress = subgroup.AddVariable(new SlaveVar_Enums(regAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки частоты частотного выхода", 0, new String[2] { "ВЫКЛ", "ВКЛ" }));

            // The debug flow value is created first. The group then receives a new SlaveVar_Float
            // built from it, rather than the field object itself.
            VarsFor_DebugQTP.DebugValues_Qwr = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение расхода", "м³/ч", null);
            regAddress = subgroup.AddVariable(new SlaveVar_Float(VarsFor_DebugQTP.DebugValues_Qwr));
            regAddress = subgroup.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение расхода с коррекцией", "м³/ч", null));
            regAddress = subgroup.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение скорости звука", "м/с", null));
            regAddress = subgroup.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение скорости потока", "м/с", null));

            // For temperature and pressure, the VarsFor_DebugQTP variables and the group entries
            // are created independently with the same address and description.
            VarsFor_DebugQTP.DebugValues_T = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение температуры", "°C", null);
            regAddress = subgroup.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение температуры", "°C", null));

            VarsFor_DebugQTP.DebugValues_Pabs = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение давления", "МПа", null);
            regAddress = subgroup.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение давления", "МПа", null));

            regAddress = subgroup.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение частоты частотного выхода", "Гц", null));

            #region DontRestore

            // The DontRestore flag is applied to the group only after all of its variables have
            // been added.
            subgroup.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

            #endregion

            #region Усилие контрагента по разработке
            // The VarsFor_DebugQTP variables become writable for any m_Applicable other than
            // CommercialUser. That is a different condition from the OnlyForProducer rule used for
            // the group. All six are stored as whole words.
            VarsFor_DebugQTP.Debug_Qwr_On.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
            VarsFor_DebugQTP.Debug_Qwr_On.CellStoreType = SegmentCellType.Word;

            VarsFor_DebugQTP.Debug_T_On.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
            VarsFor_DebugQTP.Debug_T_On.CellStoreType = SegmentCellType.Word;

            VarsFor_DebugQTP.Debug_Pabs_On.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
            VarsFor_DebugQTP.Debug_Pabs_On.CellStoreType = SegmentCellType.Word;

            VarsFor_DebugQTP.DebugValues_Qwr.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
            VarsFor_DebugQTP.DebugValues_Qwr.CellStoreType = SegmentCellType.Word;

            VarsFor_DebugQTP.DebugValues_T.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
            VarsFor_DebugQTP.DebugValues_T.CellStoreType = SegmentCellType.Word;

            VarsFor_DebugQTP.DebugValues_Pabs.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
            VarsFor_DebugQTP.DebugValues_Pabs.CellStoreType = SegmentCellType.Word;
            #endregion

            #region Debug 2.50
            // The oscillogram cascade and enable variables use the fixed consecutive words
            // 0x031178 and 0x031179. They are never added to a group, so they exist only through
            // these fields.
            m_OscChannelVar = new SlaveVar_Integer(0x031178, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Каскад осциллограммы", null, null);
            m_OscChannelVar.SetReadWriteAccess(true, OnlyForProducer);
            m_OscChannelVar.CellStoreType = SegmentCellType.Word;
            m_OscForChannelenabledVar = new SlaveVar_Integer(0x031179, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Режим осциллограммы по выбранному подканалу", null, null);
            m_OscForChannelenabledVar.SetReadWriteAccess(true, OnlyForProducer);
            m_OscForChannelenabledVar.CellStoreType = SegmentCellType.Word;
            #endregion

            return subgroup;
        }

        /// <summary>
        /// Builds the per-ray diagnostic groups, eight values per group, one for each ray, and
        /// returns them in creation order. The groups are laid out as one chain from 0x031018 plus
        /// restarts at 0x031078, 0x0301C0, 0x031088 and 0x03117A.
        /// </summary>
        private IList<GroupOfVariables> CreateGroups_Debug_Rays_260(Int32 ver) {
            List<GroupOfVariables> rgr = new List<GroupOfVariables>();
            uint regAddress;
            ASlaveVariable sv;
            SlaveVar_Float svAccTabe;

            // The first five groups form one continuous chain. Each new group starts where the
            // previous group's last AddVariable left the address.
            regAddress = 0x031018;
            // Group names are segments joined by NUL characters. Groups under the same leading
            // segments, such as "Диагностика по лучам", share that prefix.
            GroupOfVariables subgroup_Debug_RaysSoundSpeeds0 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Скорость звука нефильтрованная");
            subgroup_Debug_RaysSoundSpeeds0.SetReadWriteAccess(true, false);
            for (Int32 i = 0; i < 8; i++) {
                regAddress = subgroup_Debug_RaysSoundSpeeds0.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость звука нефильтрованая луча " + (i + 1), "м/с", null));
            }
            rgr.Add(subgroup_Debug_RaysSoundSpeeds0);
          
            // The group id is recomputed from the current chained address rather than copied from
            // the first group.
            this.m_SoundSpeedsByRays_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Скорость звука фильтрованная");
            this.m_SoundSpeedsByRays_Debug.SetReadWriteAccess(true, false);
            // The array receives the same eight variables that the group holds, so they can be
            // reached by ray index.
            this.m_ArraySoundSpeedsByRays = new SlaveVar_Float[8];
            for (Int32 i = 0; i < 8; i++) {
                svAccTabe = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость звука фильтрованная луча " + (i + 1), "м/с", null);
                svAccTabe.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
                    String.Format(C_ShortName_SoundSpeeds, i + 1),
                    AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView | AutoUpdateAppEnum.AU_Trends,
                    null);
                
                // Index i holds ray i + 1, matching the name and the short-name format argument.
                regAddress = this.m_SoundSpeedsByRays_Debug.AddVariable(this.m_ArraySoundSpeedsByRays[i] = svAccTabe);
            }
            // The list is built after the loop, so it holds the eight filtered sound-speed
            // variables in register order. Nothing added to the group later would appear in it.
            m_SoundSpeedsByRays = new List<ASlaveVariable>(m_SoundSpeedsByRays_Debug.VariablesList);
           
            rgr.Add(this.m_SoundSpeedsByRays_Debug);

            GroupOfVariables subgroup_Debug_RaysFlowSpeeds0 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Скорость потока нефильтрованная");
            subgroup_Debug_RaysFlowSpeeds0.SetReadWriteAccess(true, false);
            for (Int32 i = 0; i < 8; i++) {
                regAddress = subgroup_Debug_RaysFlowSpeeds0.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость потока нефильтрованая луча " + (i + 1), "м/с", null));
            }
            rgr.Add(subgroup_Debug_RaysFlowSpeeds0);
          
            this.m_FlowSpeedsByRays_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Cкорость потока фильтрованная");
            this.m_FlowSpeedsByRays_Debug.SetReadWriteAccess(true, false);
            for (Int32 i = 0; i < 8; i++) {
                sv = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость потока фильтрованная луча " + (i + 1), "м/с", null);
                sv.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
                    String.Format(C_ShortName_FlowSpeeds, i + 1),
                    AutoUpdateAppEnum.AU_ACCTableAndTrends,
                    null);
                regAddress = this.m_FlowSpeedsByRays_Debug.AddVariable(sv);
            }
            // As with the sound speeds, the list is taken from the finished group of eight
            // filtered flow speeds.
            this.m_FlowSpeedsByRays = new List<ASlaveVariable>(m_FlowSpeedsByRays_Debug.VariablesList);
           
            rgr.Add(this.m_FlowSpeedsByRays_Debug);


            GroupOfVariables grpFlowSpeedsCompFiltered = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Линеаризованная скорость потока");
            grpFlowSpeedsCompFiltered.SetReadWriteAccess(true, false);
            for (Int32 i = 0; i < 8; i++) {
                // Here the auto-update options are set after AddVariable. The variable object is
                // the same one the group holds, so the options still reach that entry.
                sv = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Линеаризованная скорость потока " + (i + 1), "м³/ч", null);
                regAddress = grpFlowSpeedsCompFiltered.AddVariable(sv);
                sv.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
                    String.Format(C_ShortName_FlowSpeeds, i + 1),
                    AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView | AutoUpdateAppEnum.AU_Trends,
                    null);
            }
            rgr.Add(grpFlowSpeedsCompFiltered);

            GroupOfVariables grpFlowValueRays = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(regAddress >> 16), "Диагностика по лучам\0Расходы");
            grpFlowValueRays.SetReadWriteAccess(true, false);

            for (Int32 i = 0; i < 8; i++)
            {
                sv = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Расход луча " + (i + 1), "м³/ч", null);
                // The per-ray flow uses only the AccTable target, and its short name equals its
                // full name.
                sv.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Расход луча " + (i + 1), AutoUpdateAppEnum.AU_AccTable);

                regAddress = grpFlowValueRays.AddVariable(sv);
            }
            rgr.Add(grpFlowValueRays);

            // The chain restarts at a fixed address for the current time differences, so its
            // position does not depend on the five groups above.
            regAddress = 0x031078;
            m_deltasSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Разности\0Текущие разности");
            m_deltasSubgrp_Debug.SetReadWriteAccess(true, false);
            for (Int32 i = 0; i < 8; i++) {
                svAccTabe = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Разность времени текущая луча " + (i + 1), null, null);
                regAddress = this.m_deltasSubgrp_Debug.AddVariable(svAccTabe);
                svAccTabe.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
                    "Разность текущая луча " + (i + 1),
                    AutoUpdateAppEnum.AU_ACCTableAndTrends,
                    null);
            }
            rgr.Add(this.m_deltasSubgrp_Debug);

            // names[n] and varNames[n] are paired by index. The loop runs over names.Length and
            // reads varNames with the same index, so both arrays must keep the same length and
            // order.
            String[] names = new String[]
                         {   "Разности 1", 
                             "Разности 2", 
                             "Разности 3",
                             "Среднее разностей",
                             "Макс. откл. разностей"
                         };
            String[] varNames = new String[]
                                {   "Разность 1 луча {0}", 
                                    "Разность 2 луча {0}", 
                                    "Разность 3 луча {0}", 
                                    "Средняя разность луча {0}", 
                                    "Отклонение разности луча {0}"
                                };
            // The five difference groups continue one chain from 0x0301C0. Group n starts where
            // group n − 1 ended.
            regAddress = 0x0301C0;
            for (Int32 n = 0; n < names.Length; n++) {
                // The group id is taken from the address at the start of each group, and for
                // 0x0301C0 it is 3.
                GroupOfVariables subgroup_Debug_Rays_Delta = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(regAddress >> 16), "Диагностика по лучам\0Разности\0" + names[n]);
                subgroup_Debug_Rays_Delta.SetReadWriteAccess(true, false);
                for (Int32 i = 0; i < 8; i++) {
                    // The format fills {0} with the ray number. For example, n = 3 and i = 0 give
                    // "Средняя разность луча 1".
                    svAccTabe = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, String.Format(varNames[n], i + 1), null, null);
                    regAddress = subgroup_Debug_Rays_Delta.AddVariable(svAccTabe);
                    svAccTabe.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
                        String.Format(varNames[n], i + 1),
                        AutoUpdateAppEnum.AU_ACCTableAndTrends,
                        null);

                }
                rgr.Add(subgroup_Debug_Rays_Delta);
            }

            // The period differences restart at a fixed address that is independent of the chain
            // above.
            regAddress = 0x031088;
            GroupOfVariables subgroup_Debug_RaysDeltas = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Разности\0Разности периодов");
            subgroup_Debug_RaysDeltas.SetReadWriteAccess(true, false);
            for (Int32 i = 0; i < 8; i++) {
                svAccTabe = new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Разность периодов луча " + (i + 1), null, null);
                regAddress = subgroup_Debug_RaysDeltas.AddVariable(svAccTabe);
                svAccTabe.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
                    "Разность периодов луча " + (i + 1),
                    AutoUpdateAppEnum.AU_ACCTableAndTrends,
                    null);
            }
            rgr.Add(subgroup_Debug_RaysDeltas);

            // The Reynolds values start at 0x03117A, the word right after the two oscillogram
            // words 0x031178 and 0x031179.
            regAddress = 0x03117A;
            this.m_CurrentReinoldcSubGrp = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort) (regAddress >> 16), "Диагностика по лучам\0Текущий Рейнольдс");
            this.m_CurrentReinoldcSubGrp.SetReadWriteAccess(true, false);
            for (Int32 i = 0; i < 8; i++) {
                regAddress = this.m_CurrentReinoldcSubGrp.AddVariable(new SlaveVar_Float(regAddress, S_Float32Type, m_InitOptions_Reg, "Значение для луча " + (i + 1), null, null));
            }
            rgr.Add(this.m_CurrentReinoldcSubGrp);

            // The list holds 14 groups: four sound and flow speed groups, the linearized and flow
            // groups, current differences, five difference groups, period differences and
            // Reynolds.
            return rgr;
        }

        #endregion
    }
}
