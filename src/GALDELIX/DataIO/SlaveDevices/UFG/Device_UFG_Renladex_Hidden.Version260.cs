/*
 * Builds the register map for firmware version 2.60 of this device as groups of variables, along
 * with two group builders (suffixed _300) for thermal compensation and per-ray amplitude
 * diagnostics. Each group takes a base address; its upper 16 bits give the segment number, and
 * each variable's address comes from the value the previous AddVariable call returned, or from a
 * fixed offset. LoadVersion_260 calls the group builders and appends their non-null results to
 * GroupsOfVariables in a fixed order. It also derives write permission from m_Applicable and keeps
 * selected variables in fields, such as serial number, firmware, criteria and gain, so other
 * members can reach them directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData, ISpecificVisualizations_v2,
        IDisposable,
        IHasArchivesAndReports_v3
    {
        /// <summary>
        /// Создать контейнеры для термокомпенсации
        /// </summary>
        /// <param name="ver">версия прошивки</param>
        /// <returns>контейнеры со всеми параметрами для термокомпенсации расходов/давлений/температуры</returns>
        private GroupOfVariables[] CreateGroup_TermoCorr_300(int ver)
        {
            // Each of the three channels has its own fixed base: 0x36000, 0x36040 and 0x36080. All
            // three lie in segment 0x36000 >> 16 = 3.
            uint iAddr = 0x36000;
            //Тк
            GroupOfVariables grp_TTC = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), "Термокомпенсация\0Канал Т");
            grp_TTC.SetReadWriteAccess(true, true);
            // AddVariable returns the address that follows the added variable, so reassigning
            // iAddr packs the next variable directly after this one.
            iAddr = grp_TTC.AddVariable(new SlaveVar_Integer(iAddr, S_UInt32Type, m_InitOptions_Reg, "Кол-во точек"));
            // Each of the four points adds three floats: temperature, multiplier and offset. The
            // fixed offsets in LoadVersion_260 count a 32-bit value as two addresses. On that
            // count, the point count plus 12 floats fill 0x36000..0x36019, well below the next
            // channel's base.
            for (int i = 1; i <= 4; i++)
            {
                iAddr = grp_TTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Температура ", "°С"));
                iAddr = grp_TTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Множитель "));
                iAddr = grp_TTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Смещение "));
            }
            // The flag is set only after the group is fully populated. The group is otherwise
            // built in the same way as its neighbours.
            grp_TTC.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
            //Pd
            iAddr = 0x36040;
            // iAddr is reset to a fixed base rather than carried on from the previous channel. The
            // pressure channel therefore starts at 0x36040 whatever length the temperature channel
            // ends up with.
            GroupOfVariables grp_PDTC = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), "Термокомпенсация\0Канал P");
            grp_PDTC.SetReadWriteAccess(true, true);
            iAddr = grp_PDTC.AddVariable(new SlaveVar_Integer(iAddr, S_UInt32Type, m_InitOptions_Reg, "Кол-во точек"));
            for (int i = 1; i <= 4; i++)
            {
                iAddr = grp_PDTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Давление ", "°С"));
                iAddr = grp_PDTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Множитель "));
                iAddr = grp_PDTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Смещение "));
            }
            grp_PDTC.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
            //Qs
            iAddr = 0x36080;
            // The flow channel repeats the same count-plus-four-points layout from 0x36080.
            GroupOfVariables grp_QsTC = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), "Термокомпенсация\0Канал Q");
            grp_QsTC.SetReadWriteAccess(true, true);
            iAddr = grp_QsTC.AddVariable(new SlaveVar_Integer(iAddr, S_UInt32Type, m_InitOptions_Reg, "Кол-во точек"));
            for (int i = 1; i <= 4; i++)
            {
                iAddr = grp_QsTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Расход ", "°С"));
                iAddr = grp_QsTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Множитель "));
                iAddr = grp_QsTC.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Точка {i}. Смещение "));
            }
            grp_QsTC.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

            // Callers receive the channels in the order temperature, pressure, flow.
            return new GroupOfVariables[] { grp_TTC, grp_PDTC, grp_QsTC };
        }



        /// <summary>
        /// Создать контейнеры для диагностики по лучам при поиске
        /// </summary>
        /// <param name="ver">версия прошивки</param>
        /// <returns>контейнеры со всеми параметрами для диагностики по лучам при поиске</returns>
        private GroupOfVariables[] CreateGroup_AmplInSearch_300(int ver)
        {
            // For each of the 8 rays, the forward-flow value and the against-flow value alternate.
            uint iAddr = 0x30210;
            string strUse = "Диагностика по подлучам";
            GroupOfVariables grp_AmplInSearch = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), strUse + "\0Отношение амплитуд при поиске");
            grp_AmplInSearch.SetReadWriteAccess(true, true);
            // 16 floats at two addresses each take 0x20 addresses, so the ratios run from 0x30210
            // to 0x3022F. That ends exactly before the ideal-amplitude base 0x30230.
            for (int i = 1; i <= 8; i++)
            {
                iAddr = grp_AmplInSearch.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Отношение амплитуд корреляции луча {i} по потоку"));
                iAddr = grp_AmplInSearch.AddVariable(new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, $"Отношение амплитуд корреляции луча {i} против потока"));
            }
            //Идеальная амплитуда
            iAddr = 0x30230;
            // The second group starts at the fixed address 0x30230, not at the address returned by
            // the previous loop. It shares the section title held in strUse.
            GroupOfVariables grp_IdChAmpl_300 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), strUse + "\0Текущая идеальная амплитуда");
            // This call applies to grp_IdChAmpl_300.
            grp_IdChAmpl_300.SetReadWriteAccess(true, true);
            for (int i = 1; i <= 8; i++)
            {
                // The loop keeps both variables in locals so their auto-update options can be set
                // after they have been placed in the group. The layout interleaves forward and
                // backward values, matching the ratio group.
                ASlaveVariable forwRaysVar = new SlaveVar_Integer(iAddr, S_Int32Type, m_InitOptions_Reg, $"Текущая идеальная амплитуда луча {i} по потоку");
                iAddr = grp_IdChAmpl_300.AddVariable(forwRaysVar);
                ASlaveVariable backRaysVar = new SlaveVar_Integer(iAddr, S_Int32Type, m_InitOptions_Reg, $"Текущая идеальная амплитуда луча {i} против потока");
                iAddr = grp_IdChAmpl_300.AddVariable(backRaysVar);

                // Each ray direction gets a short label for the auto-update table and trends, for
                // example "ТекИдАмпл Л3 (вперёд)" when i is 3.
                forwRaysVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions($"ТекИдАмпл Л{i} (вперёд)", AutoUpdateAppEnum.AU_ACCTableAndTrends);
                backRaysVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions($"ТекИдАмпл Л{i} (назад)", AutoUpdateAppEnum.AU_ACCTableAndTrends);
            }
            // The ratios come before the ideal amplitudes in the returned array.
            return new GroupOfVariables[] { grp_AmplInSearch, grp_IdChAmpl_300 };
        }
        //**********************
        //****** Версии ********
        //**********************
        private void LoadVersion_260(int ver)
        {
            #region Диагностика
            //Текущие значения
            m_CurValuesDataGrp = CreateGroup_CurValues_260(ver);
            // The current-values group is also kept in m_CurValuesDataGrp and is added first, so
            // it heads GroupsOfVariables.
            GroupsOfVariables.Add(m_CurValuesDataGrp);

            //Ошибки
            GroupOfVariables grp_Errors = CreateGroup_Debug_260(ver);
            GroupsOfVariables.Add(grp_Errors);

            //Общая диагностика по подлучам
            GroupOfVariables[] GroupsArr_Debug_Subrays = CreateGroups_Debug_Subrays_260(ver);
            // The array builders can return null entries, and only non-null groups are added.
            foreach (GroupOfVariables grp in GroupsArr_Debug_Subrays)
            {
                if (grp != null) GroupsOfVariables.Add(grp);
            }

            //Диагностика по лучам
            IList<GroupOfVariables> list_Rays = CreateGroups_Debug_Rays_260(ver);
            // The ray groups come back as an IList and are filtered for null in the same way.
            for (int i = 0; i < list_Rays.Count; i++)
            {
                if (list_Rays[i] != null)
                    GroupsOfVariables.Add(list_Rays[i]);
            }

            //Пользовательские настройки
            GroupOfVariables[] GroupsArr_UserOptions = CreateGroups_UserOptions_260(ver);
            foreach (GroupOfVariables grp in GroupsArr_UserOptions)
            {
                if (grp != null)
                    GroupsOfVariables.Add(grp);
            }

            //Параметры АРУ
            GroupOfVariables[] GroupsOfVariables_10 = CreateGroups_AGCOptions_260(ver);
            foreach (GroupOfVariables grp in GroupsOfVariables_10)
            {
                if (grp != null)
                    GroupsOfVariables.Add(grp);
            }

            GroupOfVariables[] GroupsOfVariables_11 = CreateGroups_LinOptions_260(ver);
            foreach (GroupOfVariables grp in GroupsOfVariables_11)
            {
                if (grp != null)
                    GroupsOfVariables.Add(grp);
            }

            // showForAdminPanel is true only for FirstTune and Developer, and it is passed as the
            // second SetReadWriteAccess argument for the duplication, autonomous-mode and gain
            // settings.
            bool showForAdminPanel = m_Applicable == SoftwareApplicationEnum.FirstTune ||
                m_Applicable == SoftwareApplicationEnum.Developer;

            // showForAdminPanelWithCheck also allows Calibrate and SupportService, and it controls
            // the diagnostic criteria.
            bool showForAdminPanelWithCheck = m_Applicable == SoftwareApplicationEnum.Calibrate ||
                m_Applicable == SoftwareApplicationEnum.FirstTune ||
                m_Applicable == SoftwareApplicationEnum.SupportService ||
                m_Applicable == SoftwareApplicationEnum.Developer;



            #region Дублирование
            // The duplication mode sits at 0x32406. The autonomous-mode variables below use fixed
            // offsets from this same base.
            uint iAddr = 0x32406u;

            var grpDbl = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), "Настройка дублирования");
            grpDbl.SetReadWriteAccess(true, showForAdminPanel);

            string[] enumArr_ = new[] { "Отключен", "Частичный мастер (Р,Т)", "Полный мастер (P,T,Q)", "Частичный ведомый (P,T,Q)", "Полный ведомый (P,T,Q)" };
            // The five mode names are listed in order, and the default is the first entry,
            // "Отключен".
            ASlaveVariable varLi = new SlaveVar_Enums(iAddr, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Режим дублирования", 0, enumArr_) { DefaultValueStr = "Отключен" };
            // The returned iAddr is used only to take the segment number for the next group:
            // 0x32408 >> 16 = 3.
            iAddr = grpDbl.AddVariable(varLi);


            GroupsOfVariables.Add(grpDbl);


            var grpAuto = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), "Автономный режим");
            grpAuto.SetReadWriteAccess(true, showForAdminPanel);


            // These addresses are written as offsets from 0x32406, not chained through
            // AddVariable. The UInt16 values at +3 and +4 take one address each and the UInt32 at
            // +5 takes two, which puts the next one at +7. Offsets not listed here are left out of
            // the group.
            varLi = new SlaveVar_Integer(0x32406u + 3u, S_UInt16Type, m_InitOptions_Reg, "Период измерений UFG в автономном режиме");
            grpAuto.AddVariable(varLi);

            varLi = new SlaveVar_Integer(0x32406u + 4u, S_UInt16Type, m_InitOptions_Reg, "Период вспомогательных измерений (P, T)");
            grpAuto.AddVariable(varLi);

            varLi = new SlaveVar_Integer(0x32406u + 5u, S_UInt32Type, m_InitOptions_Reg, "Флаг наличия внешнего питания");
            grpAuto.AddVariable(varLi);

            varLi = new SlaveVar_Integer(0x32406u + 7u, S_UInt32Type, m_InitOptions_Reg, "Количество периодов перед СТОПом");
            grpAuto.AddVariable(varLi);


            varLi = new SlaveVar_Float(0x32406u + 9u, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра времени в автономном режиме");
            grpAuto.AddVariable(varLi);


            varLi = new SlaveVar_Integer(0x32406u + 15u, S_UInt32Type, m_InitOptions_Reg, "Текущее время (формат UNIX в текущем часовом поясе)");
            grpAuto.AddVariable(varLi);


            // The four reserve variables at +19, +23, +25 and +27 appear only for the Developer
            // application.
            if (m_Applicable == SoftwareApplicationEnum.Developer)
            {
                #region Резерв
                varLi = new SlaveVar_Integer(0x32406u + 19u, S_UInt32Type, m_InitOptions_Reg, "Резерв 9");
                iAddr = grpAuto.AddVariable(varLi);

                varLi = new SlaveVar_Float(0x32406u + 23u, S_Float32Type, m_InitOptions_Reg, "Резерв 11");
                iAddr = grpAuto.AddVariable(varLi);

                varLi = new SlaveVar_Float(0x32406u + 25u, S_Float32Type, m_InitOptions_Reg, "Резерв 12");
                iAddr = grpAuto.AddVariable(varLi);

                varLi = new SlaveVar_Float(0x32406u + 27u, S_Float32Type, m_InitOptions_Reg, "Резерв 13");
                iAddr = grpAuto.AddVariable(varLi);
                #endregion
            }
            GroupsOfVariables.Add(grpAuto);
            #endregion



            // Группа переменных идентификации
            iAddr = 0x32600;
            // Identification sits at 0x32600 in segment 3. Its second access argument is false for
            // every application mode.
            GroupOfVariables grp_Ident = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(iAddr >> 16), "Идентификация");
            grp_Ident.SetReadWriteAccess(true, false);

            // Заводской номер
            m_SerialNumberVar = new SlaveVar_Integer(iAddr, S_UInt32Type, m_InitOptions_Reg, "Заводской номер УЗПР");
            // The serial number range is 1 to uint.MaxValue, with a default of 1.
            m_SerialNumberVar.SetMaxMinAndDefault(uint.MaxValue.ToString(), "1", "1");
            iAddr = grp_Ident.AddVariable(m_SerialNumberVar);

            // Версия платы управления
            Var_FWVer1 = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Модель", null, "N2");
            // Both firmware values are floats shown with two decimals, and the checksum that
            // follows is shown as eight hex digits. Each one chains from the address the previous
            // AddVariable call returned.
            iAddr = grp_Ident.AddVariable(Var_FWVer1);

            // Версия платы индикации
            Var_FWVer2 = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Версия метрологически значимой части ПО (МЗЧ ПО)", null, "N2");
            iAddr = grp_Ident.AddVariable(Var_FWVer2);

            // Контрольная сумма
            iAddr = grp_Ident.AddVariable(new SlaveVar_Integer(iAddr, S_UInt32Type, m_InitOptions_Reg, "Контрольная сумма МЗЧ ПО", null, "X8"));


            // Идентификатор оборудования
            Var_HW_TypeID = new SlaveVar_Integer(0x38008u, S_UInt32Type, m_InitOptions_Reg, "Идентификатор оборудования", null, "X8");
            // The hardware identifier lives at 0x38008, away from the 0x32600 chain. It still
            // falls in segment 3, the same segment as the group.
            grp_Ident.AddVariable(Var_HW_TypeID);

            GroupsOfVariables.Add(grp_Ident);


            // Both criteria floats are created for every application mode with Word cell storage
            // and user-view auto-update. Only the "Настройка диагностики" group below depends on
            // the application mode.
            m_Criteria_1 = new SlaveVar_Float(0x35000u, S_Float32Type, m_InitOptions_Reg, C_ShortName_Criteria_1);
            m_Criteria_1.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_Criteria_1, AutoUpdateAppEnum.AU_UserView);
            m_Criteria_1.CellStoreType = SegmentCellType.Word;
            m_Criteria_1.SetReadWriteAccess(true, showForAdminPanelWithCheck);

            m_Criteria_2 = new SlaveVar_Float(0x35002u, S_Float32Type, m_InitOptions_Reg, C_ShortName_Criteria_2);
            m_Criteria_2.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_Criteria_2, AutoUpdateAppEnum.AU_UserView);
            m_Criteria_2.CellStoreType = SegmentCellType.Word;
            m_Criteria_2.SetReadWriteAccess(true, showForAdminPanelWithCheck);




            // The gain field accepts 1..65535, the full non-zero UInt16 range.
            m_FirstGain_RG = new SlaveVar_Integer(0x35004u, S_UInt16Type, m_InitOptions_Reg, C_ShortName_FirstGainRg, "Ом");
            m_FirstGain_RG.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_FirstGainRg, AutoUpdateAppEnum.AU_UserView);
            m_FirstGain_RG.SetMaxMinAndDefault("65535", "1");
            m_FirstGain_RG.CellStoreType = SegmentCellType.Word;
            m_FirstGain_RG.SetReadWriteAccess(true, showForAdminPanel);



            // The ray error mask is a UInt16 shown as four hex digits, and its second access
            // argument is false.
            m_SOSErrorsRaysMask = new SlaveVar_Integer(0x35005u, S_UInt16Type, m_InitOptions_Reg, C_ShortName_SOSErrorsRaysMask, null, "X4");
            m_SOSErrorsRaysMask.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_SOSErrorsRaysMask, AutoUpdateAppEnum.AU_UserView);
            m_SOSErrorsRaysMask.CellStoreType = SegmentCellType.Word;
            m_SOSErrorsRaysMask.SetReadWriteAccess(true, false);



            // The diagnostics settings group is listed only for the producer or for
            // SupportService. The fields above exist either way, because the advanced-debug group
            // below uses the criteria.
            if (OnlyForProducer || m_Applicable == SoftwareApplicationEnum.SupportService)
            {
                iAddr = 0x35000u;
                GroupOfVariables firstToneGrp = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
                                                                (ushort)(iAddr >> 16),
                                                                "Настройка диагностики");
                firstToneGrp.SetReadWriteAccess(true, showForAdminPanelWithCheck);


                firstToneGrp.AddVariable(m_Criteria_1);
                firstToneGrp.AddVariable(m_Criteria_2);

                if (OnlyForProducer)
                {
                    // The gain variable joins the group only for the producer. Its access is then
                    // set again with OnlyForProducer, which is true in this branch, replacing the
                    // showForAdminPanel value set earlier.
                    firstToneGrp.AddVariable(m_FirstGain_RG);
                    m_FirstGain_RG.SetReadWriteAccess(true, OnlyForProducer);
                }

                firstToneGrp.AddVariable(m_SOSErrorsRaysMask);
                m_SOSErrorsRaysMask.SetReadWriteAccess(true, false);

                GroupsOfVariables.Add(firstToneGrp);
            }


            // The advanced-debug group is kept in its own member and not added to
            // GroupsOfVariables here. The same criteria objects belong to both this group and the
            // diagnostics settings group.
            GroupOfAdvancedDebugVars = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 111);
            GroupOfAdvancedDebugVars.SetReadWriteAccess(true, false);

            GroupOfAdvancedDebugVars.AddVariables(new ASlaveVariable[]{
                m_numOfChannelsVar,
                m_raysOffsetVar
            });

            GroupOfAdvancedDebugVars.AddVariables(new ASlaveVariable[]{
                m_Criteria_1,
                m_Criteria_2
            });

            // These loops read Length on the per-ray arrays, so the arrays must already be
            // assigned before this method runs, or a NullReferenceException is thrown.
            for (int i = 0; i < m_ArrayDelVals_Min.Length; i++)
            {
                GroupOfAdvancedDebugVars.AddVariable(m_ArrayDelVals_Min[i]);
            }

            for (int i = 0; i < m_ArraySoundSpeedsByRays.Length; i++)
            {
                GroupOfAdvancedDebugVars.AddVariable(m_ArraySoundSpeedsByRays[i]);
            }

            for (int i = 0; i < m_ArrayBeginAGCScanGrpVars.Length; i++)
            {
                GroupOfAdvancedDebugVars.AddVariable(m_ArrayBeginAGCScanGrpVars[i]);
            }

            for (int i = 0; i < m_ArrayEndARUWindowsScanSubgrp.Length; i++)
            {
                GroupOfAdvancedDebugVars.AddVariable(m_ArrayEndARUWindowsScanSubgrp[i]);
            }

            // The single debug variables are appended after the arrays, in this fixed order.
            GroupOfAdvancedDebugVars.AddVariable(m_idealAmpl);
            GroupOfAdvancedDebugVars.AddVariable(m_noiseLengthVar);
            GroupOfAdvancedDebugVars.AddVariable(m_NoiseAmplBarrier);
            GroupOfAdvancedDebugVars.AddVariable(m_CriticalSNR);
            GroupOfAdvancedDebugVars.AddVariable(m_RayDebugModeMBVar);
            GroupOfAdvancedDebugVars.AddVariable(m_RayNumberMBVar);


            #region Новый архив событий

            // Группа для записи/чтения в лог
            GroupOfVariables m_LogWriteGrp = new GroupOfVariables(SegmentCellType.Word,
                                                                (ushort)3,
                                                                "Новый архив событий");
            // The event archive group is readable and writable, and it carries no password
            // variable for group writes.
            m_LogWriteGrp.SetReadWriteAccess(true, true);
            m_LogWriteGrp.PasswordVariableForWriteGroup = null;
            // The request header runs from 0x32700 to 0x32708. The two UNIX date/time values take
            // two addresses each, as the jumps 0x32701→0x32703→0x32705 show.
            m_LogWriteGrp.AddVariable(new SlaveVar_Integer(0x32700u, S_UInt16Type, m_InitOptions_Reg, "Тип архива"));

            m_LogWriteGrp.AddVariable(new SlaveVar_DateTime(0x32701u, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Начальная дата/время интервала"));
            m_LogWriteGrp.AddVariable(new SlaveVar_DateTime(0x32703u, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Конечная дата/время интервала"));
            m_LogWriteGrp.AddVariable(new SlaveVar_Integer(0x32705u, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей"));
            m_LogWriteGrp.AddVariable(new SlaveVar_Integer(0x32706u, S_UInt16Type, m_InitOptions_Reg, "Начальный индекс архива"));
            m_LogWriteGrp.AddVariable(new SlaveVar_Integer(0x32707u, S_UInt16Type, m_InitOptions_Reg, "Кол-во элементов в архиве"));
            // A second archive-type field sits at 0x32708, after the index and count fields.
            m_LogWriteGrp.AddVariable(new SlaveVar_Integer(0x32708u, S_UInt16Type, m_InitOptions_Reg, "Тип архива"));

            // Records follow the header at 0x32709. The response holds two records.
            uint addr = 0x32709u;
            int nRecordsCountPerOneDataPackage = 2;
            // Each record is an index (1), a UNIX date/time (2), an event code (1), a parameter
            // code (1) and 11 data words, making 16 addresses. Record 0 fills 0x32709..0x32718 and
            // record 1 fills 0x32719..0x32728.
            for (int i = 0; i < nRecordsCountPerOneDataPackage; i++)
            {
                addr = m_LogWriteGrp.AddVariable(new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, $"Запись {i}. Индекс записи"));
                addr = m_LogWriteGrp.AddVariable(new SlaveVar_DateTime(addr, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, $"Данные {i}. Дата/Время записи"));
                addr = m_LogWriteGrp.AddVariable(new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, $"Запись {i}. Код события/уровень доступа"));
                addr = m_LogWriteGrp.AddVariable(new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, $"Запись {i}. Код параметра"));


                // The 11 data words of a record are chained one address each.
                for (int j = 0; j < 11; j++)
                {
                    addr = m_LogWriteGrp.AddVariable(new SlaveVar_Integer(addr, S_UInt16Type, m_InitOptions_Reg, $"Запись {i}. Данные {j}"));
                }
            }

            // The archive group is marked DontRestore only after both records have been laid out,
            // and is then appended last to GroupsOfVariables.
            m_LogWriteGrp.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
            this.GroupsOfVariables.Add(m_LogWriteGrp);
            #endregion
        }
        #endregion
    }
}
