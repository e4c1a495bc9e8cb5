/*
 * Builds the Modbus register map for firmware 3.00 and later, clears the previous map's variable
 * references, sets connection defaults in the constructor, and implements oscillogram reading.
 * LoadVersion_2015 calls Reset first and then picks a loader by version ID. LoadVersion_300 reuses
 * the 2.60 group factories and then adds the 3.00 groups to GroupsOfVariables. Some of those
 * groups and variables appear only for certain m_Applicable values or when OnlyForProducer is set.
 * The oscillogram part takes the visible rays from the channel-count and offset values and queues
 * one background transaction task per request.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData, ISpecificVisualizations_v2, IDisposable, IHasArchivesAndReports_v3
    {
        #region контейнеры для работы с конкретными ззначениями элементов (для реализации взаимодействия между "автомогающей" и "специальной" версиями)
        /// <summary>
        /// Reset empties these containers with Clear instead of replacing them, so each field keeps
        /// the same container instance for the object's whole lifetime.
        /// </summary>
        internal ContainerFor_DebugQTP VarsFor_DebugQTP = new ContainerFor_DebugQTP();
        internal ContainerFor_ParamsOfTermometer VarsFor_ParamsOfTermometer = new ContainerFor_ParamsOfTermometer();
        internal ContainerFor_ParamsOfPSensor VarsFor_ParamsOfPS = new ContainerFor_ParamsOfPSensor();
        #endregion

        private SortedList<string, object> m_UserControlVarsValues = new SortedList<string, object>();

        #region реализация IUfgDiagnosticData
        /// <summary>
        /// Only bit 17 is set in this initial mask.
        /// </summary>
        private uint m_MaskOfSensorPTavailable = 0x0002_0000;

        private UfgDiagnosticData m_UfgDiagnosticData = new UfgDiagnosticData();
        #endregion

        /// <summary>
        /// Order matters here. The 2.60 factories run first because the advanced-debug group below
        /// reuses variable objects and arrays that they assign to fields. Most factory arrays may
        /// hold null entries, and those entries are skipped before adding.
        /// </summary>
        private void LoadVersion_300(int ver)
        {
            // The current-values group is kept in a field as well as in the list, and Reset sets
            // that field back to null.
            m_CurValuesDataGrp = CreateGroup_CurValues_260(ver);
            GroupsOfVariables.Add(m_CurValuesDataGrp);

            GroupOfVariables grp = CreateGroup_Debug_260(ver);
            GroupsOfVariables.Add(grp);

            GroupOfVariables[] subGrps = CreateGroups_Debug_Subrays_260(ver);
            for (int i = 0; i < subGrps.Length; i++) if (subGrps[i] != null) GroupsOfVariables.Add(subGrps[i]);

            IList<GroupOfVariables> subGrps_2 = CreateGroups_Debug_Rays_260(ver);
            for (int i = 0; i < subGrps_2.Count; i++) if (subGrps_2[i] != null) GroupsOfVariables.Add(subGrps_2[i]);

            #region Настройки подстройки
            GroupOfVariables[] grps;
            grps = CreateGroups_UserOptions_260(ver);
            for (int i = 0; i < grps.Length; i++) if (grps[i] != null) GroupsOfVariables.Add(grps[i]);

            grps = CreateGroups_AGCOptions_260(ver);
            for (int i = 0; i < grps.Length; i++) if (grps[i] != null) GroupsOfVariables.Add(grps[i]);

            grps = CreateGroups_LinOptions_260(ver);
            for (int i = 0; i < grps.Length; i++) if (grps[i] != null) GroupsOfVariables.Add(grps[i]);
            #endregion
            #region Платная дополнительная версия
            // Enabled_Cal_FT is true only for FirstTune and Developer. Enabled_Cal_FT_SS_Dev also
            // allows Calibrate and SupportService. Each is passed as the second argument of
            // SetReadWriteAccess.
            bool Enabled_Cal_FT = (m_Applicable == SoftwareApplicationEnum.FirstTune ||
                                   m_Applicable == SoftwareApplicationEnum.Developer);
            bool Enabled_Cal_FT_SS_Dev = (m_Applicable == SoftwareApplicationEnum.Calibrate ||       //RnD-консоль
                                   m_Applicable == SoftwareApplicationEnum.FirstTune ||             //ПервоНастройка
                                   m_Applicable == SoftwareApplicationEnum.SupportService ||        //ТехПоддержка
                                   m_Applicable == SoftwareApplicationEnum.Developer);
            // A 32-bit address holds the group segment in its upper 16 bits and the register in
            // its lower bits. For example, 0x00032406 >> 16 = 3, so the group below gets segment
            // 3.
            uint BaseAddr = 0x00032406;
            GroupOfVariables GroupOfDuplicateTimeOptions = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(BaseAddr >> 16), "Настройка дублирования");
            GroupOfDuplicateTimeOptions.SetReadWriteAccess(true, Enabled_Cal_FT);

            {
                // The enum value is the position in this array, 0 through 4. The default
                // "Отключен" is therefore value 0.
                string[] VarDuplValues = new string[] { "Отключен", "Частичный с измерением P, T", "Полный с измерением P, T, Q и усреднением", "Частичный с измерением P, T, Q", "Полный с измерением P, T, Q без усреднения" };
                var var = new SlaveVar_Enums(BaseAddr, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Режим дублирования", 0, VarDuplValues);
                var.DefaultValueStr = "Отключен";
                // AddVariable returns the address that follows the added variable. The next group
                // takes its segment from that returned value, which is still 0x0003xxxx, so its
                // segment is 3.
                BaseAddr = GroupOfDuplicateTimeOptions.AddVariable(var);
                GroupsOfVariables.Add(GroupOfDuplicateTimeOptions);
            }

            GroupOfVariables GroupOfTemperatureSource = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(BaseAddr >> 16), "Автономный режим");
            GroupOfTemperatureSource.SetReadWriteAccess(true, Enabled_Cal_FT);
            {
                // These use fixed addresses. A UInt16 takes one register (0x32409 → 0x3240A) and a
                // UInt32 or Float32 takes two (0x3240B → 0x3240D).
                ASlaveVariable var = new SlaveVar_Integer(0x00032409, S_UInt16Type, m_InitOptions_Reg, "Период измерений UFG в автономном режиме");
                GroupOfTemperatureSource.AddVariable(var);
                var = new SlaveVar_Integer(0x0003240A, S_UInt16Type, m_InitOptions_Reg, "Период вспомогательных измерений (P, T)");
                GroupOfTemperatureSource.AddVariable(var);
                var = new SlaveVar_Integer(0x0003240B, S_UInt32Type, m_InitOptions_Reg, "Флаг наличия внешнего питания");
                GroupOfTemperatureSource.AddVariable(var);
                var = new SlaveVar_Integer(0x0003240D, S_UInt32Type, m_InitOptions_Reg, "Количество периодов перед СТОПом");
                GroupOfTemperatureSource.AddVariable(var);
                var = new SlaveVar_Float(0x0003240F, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра времени в автономном режиме");
                GroupOfTemperatureSource.AddVariable(var);
                var = new SlaveVar_Integer(0x00032415, S_UInt32Type, m_InitOptions_Reg, "Текущее время (формат UNIX в текущем часовом поясе)");
                GroupOfTemperatureSource.AddVariable(var);

                // The reserve variables are added only in the Developer build of the map.
                if (m_Applicable == SoftwareApplicationEnum.Developer)
                {
                    var = new SlaveVar_Integer(0x00032419, S_UInt32Type, m_InitOptions_Reg, "Резерв 9");
                    BaseAddr = GroupOfTemperatureSource.AddVariable(var);
                    var = new SlaveVar_Float(0x0003241D, S_Float32Type, m_InitOptions_Reg, "Резерв 11");
                    BaseAddr = GroupOfTemperatureSource.AddVariable(var);
                    var = new SlaveVar_Float(0x0003241F, S_Float32Type, m_InitOptions_Reg, "Резерв 12");
                    BaseAddr = GroupOfTemperatureSource.AddVariable(var);
                    var = new SlaveVar_Float(0x00032421, S_Float32Type, m_InitOptions_Reg, "Резерв 13");
                    BaseAddr = GroupOfTemperatureSource.AddVariable(var);
                }
                GroupsOfVariables.Add(GroupOfTemperatureSource);
            }

            // The identification group is registered with write access false. Serial number,
            // model, software version and checksum are chained from 0x32600 through the address
            // that AddVariable returns. The hardware ID uses the fixed address 0x0003_8008, which
            // is still segment 3.
            BaseAddr = 0x00032600;
            GroupOfVariables gr4 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(BaseAddr >> 16), "Идентификация");
            gr4.SetReadWriteAccess(true, false);
            /*Serial*/
            m_SerialNumberVar = new SlaveVar_Integer(BaseAddr, S_UInt32Type, m_InitOptions_Reg, "Заводской номер УЗПР");
            // The argument order is max, min, default, so the serial number range is
            // 1..UInt32.MaxValue with default 1.
            m_SerialNumberVar.SetMaxMinAndDefault(UInt32.MaxValue.ToString(), "1", "1");
            BaseAddr = gr4.AddVariable(m_SerialNumberVar);

            // Assigning inside the call stores in the field the same object that the group holds.
            BaseAddr = gr4.AddVariable(Var_FWVer1 = new SlaveVar_Float(BaseAddr, S_Float32Type, m_InitOptions_Reg, "Модель", null, "N2"));
            BaseAddr = gr4.AddVariable(Var_FWVer2 = new SlaveVar_Float(BaseAddr, S_Float32Type, m_InitOptions_Reg, "Версия метрологически значимой части ПО (МЗЧ ПО)", null, "N2"));
            BaseAddr = gr4.AddVariable(new SlaveVar_Integer(BaseAddr, S_UInt32Type, m_InitOptions_Reg, "Контрольная сумма МЗЧ ПО", null, "X8"));
            gr4.AddVariable(Var_HW_TypeID = new SlaveVar_Integer(0x0003_8008, S_UInt32Type, m_InitOptions_Reg, "Идентификатор оборудования", null, "X8"));
            GroupsOfVariables.Add(gr4);

            #region CriteriaA, CriteriaB, FirstGain_RG и SOSErrorsRaysMask
            // These four variables are always created, whether or not the diagnostics group below
            // is built. The criteria are also added to GroupOfAdvancedDebugVars. The addresses
            // follow the sizes: two floats at 0x35000 and 0x35002, then single-register words at
            // 0x35004 and 0x35005.
            m_Criteria_1 = new SlaveVar_Float(0x0003_5000, S_Float32Type, m_InitOptions_Reg, C_ShortName_Criteria_1);
            m_Criteria_1.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_Criteria_1, AutoUpdateAppEnum.AU_UserView, null, 0);
            m_Criteria_1.CellStoreType = SegmentCellType.Word;
            m_Criteria_1.SetReadWriteAccess(true, Enabled_Cal_FT_SS_Dev);

            m_Criteria_2 = new SlaveVar_Float(0x0003_5002, S_Float32Type, m_InitOptions_Reg, C_ShortName_Criteria_2);
            m_Criteria_2.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_Criteria_2, AutoUpdateAppEnum.AU_UserView, null, 0);
            m_Criteria_2.CellStoreType = SegmentCellType.Word;
            m_Criteria_2.SetReadWriteAccess(true, Enabled_Cal_FT_SS_Dev);

            m_FirstGain_RG = new SlaveVar_Integer(0x0003_5004, S_UInt16Type, m_InitOptions_Reg, C_ShortName_FirstGainRg, "Ом");
            m_FirstGain_RG.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_FirstGainRg, AutoUpdateAppEnum.AU_UserView, null, 0);
            m_FirstGain_RG.SetMaxMinAndDefault(UInt16.MaxValue.ToString(), "1", null);
            m_FirstGain_RG.CellStoreType = SegmentCellType.Word;
            m_FirstGain_RG.SetReadWriteAccess(true, Enabled_Cal_FT);

            m_SOSErrorsRaysMask = new SlaveVar_Integer(0x0003_5005, S_UInt16Type, m_InitOptions_Reg, C_ShortName_SOSErrorsRaysMask, null, "X4");
            m_SOSErrorsRaysMask.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_SOSErrorsRaysMask, AutoUpdateAppEnum.AU_UserView, null, 0);
            m_SOSErrorsRaysMask.CellStoreType = SegmentCellType.Word;
            m_SOSErrorsRaysMask.SetReadWriteAccess(true, false);
            // The diagnostics group exists only for OnlyForProducer or SupportService. Inside it,
            // FirstGain_RG is added only for the producer, and its write access then becomes true,
            // because OnlyForProducer is true in that branch.
            if (OnlyForProducer || m_Applicable == SoftwareApplicationEnum.SupportService)
            {
                uint BaseAddr2 = 0x00035000;
                GroupOfVariables Gr4 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(BaseAddr2 >> 16), "Настройка диагностики");
                Gr4.SetReadWriteAccess(true, Enabled_Cal_FT_SS_Dev);
                Gr4.AddVariable(m_Criteria_1);
                Gr4.AddVariable(m_Criteria_2);
                if (OnlyForProducer)
                {
                    Gr4.AddVariable(m_FirstGain_RG);
                    m_FirstGain_RG.SetReadWriteAccess(true, OnlyForProducer);
                }
                Gr4.AddVariable(m_SOSErrorsRaysMask);
                m_SOSErrorsRaysMask.SetReadWriteAccess(true, false);
                GroupsOfVariables.Add(Gr4);
            }
            #endregion m_CriteriaA, m_CriteriaB; m_FirstGain_RG и m_SOSErrorsRaysMask

            // 0x00035001 >> 16 gives segment 3. This group is built only from existing variable
            // objects. If any of the arrays or fields here were left null by the earlier
            // factories, .Length or the added entries would fail or be null.
            GroupOfAdvancedDebugVars = new GroupOfVariables(SegmentCellType.Word, (ushort)(0x00035001 >> 16), 111);
            GroupOfAdvancedDebugVars.SetReadWriteAccess(true, false);
            GroupOfAdvancedDebugVars.AddVariables(m_numOfChannelsVar, m_raysOffsetVar);
            GroupOfAdvancedDebugVars.AddVariables(m_Criteria_1, m_Criteria_2);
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
            GroupOfAdvancedDebugVars.AddVariable(m_idealAmpl);
            GroupOfAdvancedDebugVars.AddVariable(m_noiseLengthVar);
            GroupOfAdvancedDebugVars.AddVariable(m_NoiseAmplBarrier);
            GroupOfAdvancedDebugVars.AddVariable(m_CriticalSNR);
            GroupOfAdvancedDebugVars.AddVariable(m_RayDebugModeMBVar);
            GroupOfAdvancedDebugVars.AddVariable(m_RayNumberMBVar);
            // The event-archive group allows both reading and writing and has no password variable
            // for writes. Header registers run from 0x32700 to 0x32708, and 0x32701 → 0x32703
            // shows that a UNIX date/time takes two registers.
            GroupOfVariables gr5 = new GroupOfVariables(SegmentCellType.Word, (ushort)(0x00032700 >> 16), "Новый архив событий");
            gr5.SetReadWriteAccess(true, true);
            gr5.PasswordVariableForWriteGroup = null;
            gr5.AddVariable(new SlaveVar_Integer(0x00032700, S_UInt16Type, m_InitOptions_Reg, "Тип архива"));
            gr5.AddVariable(new SlaveVar_DateTime(0x00032701, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Начальная дата/время интервала"));
            gr5.AddVariable(new SlaveVar_DateTime(0x00032703, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Конечная дата/время интервала"));
            gr5.AddVariable(new SlaveVar_Integer(0x00032705, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей"));
            gr5.AddVariable(new SlaveVar_Integer(0x00032706, S_UInt16Type, m_InitOptions_Reg, "Начальный индекс архива"));
            gr5.AddVariable(new SlaveVar_Integer(0x00032707, S_UInt16Type, m_InitOptions_Reg, "Кол-во элементов в архиве"));
            gr5.AddVariable(new SlaveVar_Integer(0x00032708, S_UInt16Type, m_InitOptions_Reg, "Тип архива"));
            // Each of the two records takes 1 + 2 + 1 + 1 + 11 = 16 registers. Record 0 therefore
            // starts at 0x32709 and record 1 at 0x32719, provided AddVariable advances by the
            // variable size as the header addresses imply.
            BaseAddr = 0x00032709;
            for (int i = 0; i < 2; i++)
            {
                BaseAddr = gr5.AddVariable(new SlaveVar_Integer(BaseAddr, S_UInt16Type, m_InitOptions_Reg, String.Format("Запись {0}. Индекс записи", i)));
                BaseAddr = gr5.AddVariable(new SlaveVar_DateTime(BaseAddr, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, String.Format("Данные {0}. Дата/Время записи", i)));
                BaseAddr = gr5.AddVariable(new SlaveVar_Integer(BaseAddr, S_UInt16Type, m_InitOptions_Reg, String.Format("Запись {0}. Код события/уровень доступа", i)));
                BaseAddr = gr5.AddVariable(new SlaveVar_Integer(BaseAddr, S_UInt16Type, m_InitOptions_Reg, String.Format("Запись {0}. Код параметра", i)));
                for (int j = 0; j < 11; j++)
                {
                    BaseAddr = gr5.AddVariable(new SlaveVar_Integer(BaseAddr, S_UInt16Type, m_InitOptions_Reg, String.Format("Запись {0}. Данные {1}", i, j)));
                }
            }
            // DontRestore is applied after all variables are added, so every variable in the
            // archive group is covered.
            gr5.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
            GroupsOfVariables.Add(gr5);

            {
                GroupOfVariables[] QTestGroupsOfQts = CreateGroup_TermoCorr_300(ver);
                for (int i = 0; i < QTestGroupsOfQts.Length; i++)
                    GroupsOfVariables.Add(QTestGroupsOfQts[i]);

                // Both the returned array and its elements may be null, and each is checked before
                // adding.
                GroupOfVariables[] GroupOfAmplInHunt = CreateGroup_AmplInSearch_300(ver);
                if (GroupOfAmplInHunt != null)
                {
                    for (int i = 0; i < GroupOfAmplInHunt.Length; i++)
                    {
                        if (GroupOfAmplInHunt[i] != null)
                            GroupsOfVariables.Add(GroupOfAmplInHunt[i]);
                    }
                }
            }

            // The checking group is added only in the Developer application.
            if (m_Applicable == SoftwareApplicationEnum.Developer)
            {
                GroupOfVariables gr63 = CreateGroup_Checking_300(ver);
                GroupsOfVariables.Add(gr63);
            }
            #endregion
        }

        /// <summary>
        /// Nulls the variable references created by the previous load so that LoadVersion_2015 can
        /// build a new map. The shared containers are cleared in place rather than replaced.
        /// </summary>
        private void Reset()
        {
            m_CurValuesDataGrp = null;
            m_CurValues_FlowStd = null;
            m_CurValues_FlowWork = null;
            m_CurValues_T_C = null;
            m_CurValues_P_MPa = null;
            m_CurValues_VFlowMean = null;
            m_CurValues_VSoundMean = null;

            m_numOfChannelsVar = null;
            m_raysOffsetVar = null;
            m_DiameterOfPipeVar = null;
            m_UfgMeasureFrqVar = null;
            m_SerialNumberVar = null;

            Var_FWVer1 = null;
            Var_FWVer2 = null;

            m_RayDebugModeMBVar = null;
            m_RayNumberMBVar = null;
            m_OscChannelVar = null;

            m_AruSubgrp_Debug = null;
            m_AruEnable = null;
            m_idealAmpl = null;
            m_maxTuneStep_X = null;
            m_maxDeltaAmpl_X = null;

            m_beginAGCScanGrpVars = null;
            m_endARUWindowsScanSubgrp_Debug = null;
            m_noiseLengthVar = null;
            m_AGCBeginIndex = null;

            m_raysPathLengthSubgrp_Debug = null;
            m_pauseBeforeMeasuringSubgrp_Debug = null;

            m_DelVals_Min = null;
            m_DelVals_Cur = null;
            m_DelvalTimeScaling_MBVar = null;

            m_SoundSpeedsByRays_Debug = null;
            m_FlowSpeedsByRays_Debug = null;
            m_TableOfAproxFlowSubgrp = null;
            m_TableOfAproxReinoldcSubgrp = null;

            VarsFor_DebugQTP.Clear();
            VarsFor_ParamsOfTermometer.Clear();
            VarsFor_ParamsOfPS.Clear();

            #region Internal results
            m_SoundSpeedsByRays = null;
            m_FlowSpeedsByRays = null;
            m_AgcIndexesByRays = null;
            m_SnrValuesByRays = null;
            #endregion

            m_FirstGain_RG = null;
            m_SOSErrorsRaysMask = null;

            m_Criteria_1 = null;
            m_Criteria_2 = null;
        }

        #region Автосоздаваемые элементы

        /// <summary>
        /// The public constructor supplies a fixed device GUID and names, a 20 ms packet-to-packet
        /// interval and a 10 ms minimum request-processing time. It marks the device as hidden.
        /// </summary>
        public Device_UFG_Renladex_Hidden() : this("98016D38-8782-4F2F-B7F5-811A0CED8855", "УЗПР UFG спецверсия", "ИСП UFG hidden", 20, 10)
        {
            IsHidden = true;
        }

        protected Device_UFG_Renladex_Hidden(string _DeviceGuidStr, string _DeviceName, string _DeviceShortName,
                                          int _PacketToPacketInterval_MS,
                                          int _MinimumTimeToProcessRequest_MS

            )
            : base(_DeviceGuidStr, _DeviceName, _DeviceShortName, _PacketToPacketInterval_MS, _MinimumTimeToProcessRequest_MS)
        {
            // These serial speeds are offered, along with automatic Modbus variant selection and
            // unit ID 0x0010. Answers are awaited for up to 3000 ms, and each read or write
            // transaction carries at most 100 cells.
            m_MySerialPortSpeeds = new int[] { 9600, 19200, 38400, 57600, 115200 };
            ModbusProtocol = ModbusType.AutoSelect;
            UnitID = 0x0010;
            IOTimings.MaxWaitAnswer_MS = 3000;
            m_MaxCellsToRead_OneTransaction = 100;
            m_MaxCellsToWrite_OneTransaction = 100;

            // Several strings can map to the same constant: "2016-0413" and "2.30" both map to
            // C_VERSION_230.
            mp_SupportedFWVersions = new KeyValuePair<string, int>[]{
                new KeyValuePair<string, int>("2015-0128", C_VERSION_150128),
                new KeyValuePair<string, int>("2015-1014", C_VERSION_151014),
                new KeyValuePair<string, int>("2016-0413", C_VERSION_230),
                new KeyValuePair<string, int>("2.30", C_VERSION_230),
                new KeyValuePair<string, int>("2.43", C_VERSION_243),
                new KeyValuePair<string, int>("2.50", C_VERSION_250),
                new KeyValuePair<string, int>("2.60", C_VERSION_260),
                new KeyValuePair<string, int>("3.00", C_VERSION_300),
                new KeyValuePair<string, int>("3.99", C_VERSION_399),
            };
            // In the array above, index 1 is the "2015-1014" entry.
            m_UsedFWverIndex = 1;
        }

        /// <summary>
        /// The base settings are applied first. For RS232, RS422 and LAN, all four auto-update
        /// groups are then slowed to a 6000 ms period. Other channel types keep the base periods.
        /// </summary>
        internal override void SetIOChannelType(IOChannelType iOChannelType)
        {
            base.SetIOChannelType(iOChannelType);

            if (iOChannelType == IOChannelType.SerialPort_RS232 ||
                 iOChannelType == IOChannelType.SerialPort_RS422 ||
                 iOChannelType == IOChannelType.LAN)
            {
                int panelUpdateTime_ms = 6000;
                auto_HeaderVariables.UpdatePeriod_MS = panelUpdateTime_ms;
                auto_DataTableVariables.UpdatePeriod_MS = panelUpdateTime_ms;
                auto_TrendsVariables.UpdatePeriod_MS = panelUpdateTime_ms;
                auto_UserFormVariables.UpdatePeriod_MS = panelUpdateTime_ms;
            }
        }


        /// <summary>
        /// Returns the constant mask 0x00FF0000, which covers bits 16–23 of an address.
        /// </summary>
        public override uint AddressesDiap
        {
            get
            {
                return (uint)0x00FF0000;
            }
        }

        /// <summary>
        /// Versions below C_VERSION_260 use the older loader. Exactly C_VERSION_260 uses
        /// LoadVersion_260, and C_VERSION_300 or above uses LoadVersion_300. A verID above
        /// C_VERSION_260 but below C_VERSION_300 matches neither branch, so no groups are loaded.
        /// </summary>
        protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
        {
            Reset();
            if (verID < C_VERSION_260)
            {
                this.LoadVersion_0618_and_greate(verID);
            }
            else
            {
                if (verID == Device_UFG_Renladex_Hidden.C_VERSION_260)
                {
                    this.LoadVersion_260(verID);
                }
                if (verID >= Device_UFG_Renladex_Hidden.C_VERSION_300)
                {
                    this.LoadVersion_300(verID);
                }
            }
            #region Временно не обновляем эти группы
            // These updates are switched off after every load, whatever SetIOChannelType set
            // before.
            auto_HeaderVariables.UpdateEnabled = false;
            auto_DataTableVariables.UpdateEnabled = false;
            auto_TrendsVariables.UpdateEnabled = false;
            auto_UserFormVariables.UpdateEnabled = false;
            #endregion
            // The ray debug-mode variable exists only if the chosen loader created it. When it
            // does, its storage is forced to Word.
            if (m_RayDebugModeMBVar != null)
            {
                m_RayDebugModeMBVar.CellStoreType = SegmentCellType.Word;
            }
        }
        #endregion
        #region Реализация интерфейса IGetOsc

        /// <summary>
        /// Each oscillogram carries one channel.
        /// </summary>
        int IGetOscillogramm.MaxChannelsPerOscillogramm { get { return 1; } }

        string[] IGetOscillogramm.Cascades { get { return new string[] { "Предварит. (один луч)", "Оконечный (один луч)", "Предварит.", "Оконечный" }; } }

        /// <summary>
        /// cascadeName is ignored. If either the channel count or the offset is missing, both fall
        /// back to 8 and 0. Rays 0–7 whose index lies in [offset, offset + count) are marked in
        /// flags. For example, offset 2 and count 3 give flags 0x1C and six names, for rays 3–5
        /// with and against the flow. If no ray matches, for example with an offset of 8 or more,
        /// the method returns null.
        /// </summary>
        string[] IGetOscillogramm.GetChannels(string cascadeName)
        {
            Int64? valNOCh = GetUserControlVarValueI64_ByName(C_ShortName_NumOfChannels);
            Int64? valOOCh = GetUserControlVarValueI64_ByName(C_ShortName_OffestOfChannels);
            if (valNOCh == null || valOOCh == null)
            {
                valNOCh = 8L;
                valOOCh = 0L;
            }
            uint flags = 0;
            int count = 0;
            for (int i = 0; i < 8; i++)
            {
                // Both nullables have values at this point, so the lifted comparisons behave like
                // plain long comparisons.
                if (i >= valOOCh && (i - valOOCh) < valNOCh)
                {
                    flags |= (uint)(1L << i);
                    count++;
                }
            }
            string[] channels = null;
            if (count > 0)
            {
                channels = new string[count * 2];
                count = 0;
                for (int i = 0; i < 8; i++)
                {
                    if ((flags & (1L << i)) != 0)
                    {
                        channels[count++] = "Осциллограмма луча " + (i + 1) + " по потоку";
                        channels[count++] = "Осциллограмма луча " + (i + 1) + " против потока";
                    }
                }
            }
            return channels;
        }

        /// <summary>
        /// No triggers are offered: both the title and the list are null.
        /// </summary>
        string[] IGetOscillogramm.GetTriggers(string cascadeName, out string triggersTitle)
        {
            triggersTitle = null;
            return null;
        }

        /// <summary>
        /// Only a List&lt;object&gt; is read. Element 0 is a lifetime in minutes as Int32, and
        /// element 1 is a directory name. A short list throws inside the try, and the exception is
        /// swallowed, leaving the defaults. If element 0 is missing, element 1 is never read.
        /// </summary>
        ulong IGetOscillogramm.BeginReadOscillogramms(int cascadeIndex, int triggerIndex, uint channelsFlags, object userData)
        {
            List<object> listOfUserData = userData as List<object>;
            int timeToLifeHP_Min = -1;
            String dir_name = null;
            if (listOfUserData != null)
            {
                try
                {
                    if (listOfUserData[0] is Int32) timeToLifeHP_Min = (int)listOfUserData[0];
                    if (listOfUserData[1] is String) dir_name = listOfUserData[1] as String;
                }
                catch { }
            }
            HPTask_RenladexGetOscillogramms_New tasker = new HPTask_RenladexGetOscillogramms_New(this, cascadeIndex, triggerIndex, channelsFlags,
                                                                                                 null, null,
                                                                                                 dir_name);
            // Minutes are converted to seconds, and a value of 0 or less means one minute. For
            // example, 5 gives 300 s, and the default −1 gives 60 s.
            tasker.TaskMaxTimeToLife_Sec = 60 * (timeToLifeHP_Min <= 0 ? 1 : timeToLifeHP_Min);
            return AddTransactionTask(tasker);
        }
        #endregion
    }
}
