/*
 * Builds the device's whole Modbus variable map for the firmware number passed in `ver`. Each
 * register is named, typed, given an access right and filed into a `GroupOfVariables` appended to
 * `GroupsOfVariables`. Addresses are 32-bit: the high 16 bits pick the segment (3 here) and the
 * low 16 bits the register, and most blocks are laid end to end by feeding each `AddVariable`
 * result into the next variable. Blocks are built in this order: diagnostics from 0x31000, user
 * settings from 0x32000, identification at 0x32600, then several fixed-address blocks gated by
 * version constants. Write rights come from `m_Applicable` through four role flags computed once.
 * Arrays and fields filled along the way are gathered at the end into `GroupOfAdvancedDebugVars`,
 * so that step must stay last.
 */
using System.Collections.Generic;
using GALDELIX.DataIO.SlaveDevices;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Набор команд расширенной отладки.
    /// Они не должны попадать на глаза рядовому пользователю, но могут быть доступны разработчику или службе поддержки.
    /// </summary>
    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData, ISpecificVisualizations_v2, System.IDisposable, IHasArchivesAndReports_v3
    {
        #region Методы для типов ПО не ниже "0618"
        /// <summary>
        /// `ver` is the firmware number without its subversion, times 100, and every optional block
        /// is gated by comparing it with a C_VERSION_* constant. `Reset` runs first. Everything
        /// after it only appends to `GroupsOfVariables` and assigns fields, so whatever `Reset`
        /// leaves in that list stays ahead of the groups built here. A group's segment is always
        /// `(ushort)(address &gt;&gt; 16)`: for 0x31000 that gives 3, and the low word 0x1000 is
        /// the register where the block starts.
        /// </summary>
        private void LoadVersion_0618_and_greate(int ver)
        {
            // ver - ver_without_subver, x100
            Reset();
            // Holds variables of several concrete types through the `ASlaveVariable` base. Where a
            // typed array needs the object, the code casts it back with `as`.
            ASlaveVariable tmpVar = null;
            uint tmpStartAddress = 0x04 << 16;

            /*
             * создаём регистры, отвечающие за показания
             * */
            m_CurValuesDataGrp = CreateGroup_CurValues_260(ver);
            GroupsOfVariables.Add(m_CurValuesDataGrp);


            // The diagnostic block starts at segment 3, register 0x1000. From here
            // `tmpStartAddress` is a running cursor that each `AddVariable` call moves past the
            // variable it has just placed.
            tmpStartAddress = 0x31000;
            #region Группа Диагностические данные
            GroupOfVariables tmpGOV;
            string[] arrComments;
            GroupOfVariables tmpSubGOV;
            ASlaveVariable tmpSlaveENUM;
            SlaveVar_Integer tmpSlaveVarInt;
            // These four role flags are assigned once, at the start of the user-settings block.
            // They then decide write access for nearly every settings group and variable below.
            bool tmpAccesForSetDebugModeVars, tmpAccesForSetInclMeasuring3Param, tmpAccesForSetCommonParams, tmpAccesForSetExtendedParams;
            // Declared here, outside the table blocks, because both flow-coefficient tables read
            // it. The first table always fills it before the second, version-gated table reuses it
            // for its default flow points.
            int[] tmpIntsQ = null;

            // The "\0" inside the name splits it into a parent part and a child part. Every
            // diagnostic subgroup below shares the parent "Диагностические данные".
            var tmpDebugDataGrp = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Отладка");
                // The group's write right is `OnlyForProducer`, so every other role can only read
                // the debug switches and values shown in it.
                tmpDebugDataGrp.SetReadWriteAccess(true, OnlyForProducer);
                // This integer object sits at 0x31000, the same address as the ON/OFF enum added
                // just below, but it is never put into this group. It is kept in a field and only
                // enters `GroupOfAdvancedDebugVars`, so one register is described by two objects
                // with different presentations.
                m_RayDebugModeMBVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки лучей");
                m_RayDebugModeMBVar.SetReadWriteAccess(true, OnlyForProducer);
                m_RayDebugModeMBVar.CellStoreType = SegmentCellType.Word;
                    // `AddVariable` returns the address after this enum, and the next enum takes
                    // that address. The debug switches therefore occupy consecutive registers in
                    // the order listed.
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим отладки лучей", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим отладки задержки лучей", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    // Range 0..15 selects one of sixteen channels. Unlike the ray-debug-mode
                    // integer, this object is added to the group itself and later to
                    // `GroupOfAdvancedDebugVars` as well, so the same instance sits in two groups.
                    m_RayNumberMBVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Номер активного канала (c 0-го по 15-й)");
                    m_RayNumberMBVar.SetMaxMinAndDefault("15", "0", null);
                    m_RayNumberMBVar.SetReadWriteAccess(true, OnlyForProducer);
                    m_RayNumberMBVar.CellStoreType = SegmentCellType.Word;
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(m_RayNumberMBVar);

                    // The same twin pattern is used here: an integer stored in `VarsFor_DebugQTP`
                    // is created at the current address, and the group instead receives an ON/OFF
                    // enum at that same address. The twin is never added to this group.
                    VarsFor_DebugQTP.Debug_Qwr_On = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки рабочего расхода");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки расхода", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    VarsFor_DebugQTP.Debug_QwrCorr_On = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки рабочего расхода с коррекцией");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки расхода с коррекцией", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    // The sound-speed and flow-speed debug switches and the frequency-output
                    // switch get no integer twin in `VarsFor_DebugQTP`. They exist only as enums
                    // inside the group.
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки скорости звука", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки скорости потока", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    VarsFor_DebugQTP.Debug_T_On = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки температуры");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки температуры", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    VarsFor_DebugQTP.Debug_Pabs_On = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Режим отладки давления");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки давления", 0, new string[] { "ВЫКЛ", "ВКЛ" }));
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Enums(tmpStartAddress, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим отладки частоты частотного выхода", 0, new string[] { "ВЫКЛ", "ВКЛ" }));

                    // The field object is created first at the current address and then used to
                    // construct the group's own variable. The group therefore holds a second
                    // `SlaveVar_Float` object, not the field instance itself.
                    VarsFor_DebugQTP.DebugValues_Qwr = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение расхода", "м³/ч");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Float(VarsFor_DebugQTP.DebugValues_Qwr));
                    // This twin and the float added on the next line are created independently
                    // with the same address, type and label, so both describe one register.
                    VarsFor_DebugQTP.DebugValues_QwrCorr = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение расхода с коррекцией", "м³/ч");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение расхода с коррекцией", "м³/ч"));
                    // No twin is kept for the debug sound-speed and flow-speed values, matching
                    // the switches above that also have none.
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение скорости звука", "м/с"));
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение скорости потока", "м/с"));
                    VarsFor_DebugQTP.DebugValues_T = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение температуры", "°C");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение температуры", "°C"));
                    VarsFor_DebugQTP.DebugValues_Pabs = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение давления", "МПа");
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение давления", "МПа"));
                    // This is the last variable of the debug group. The cursor now points just
                    // past the frequency-output value, and the unfiltered sound-speed subgroup
                    // starts there.
                    tmpStartAddress = tmpDebugDataGrp.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отладочное значение частоты частотного выхода", "Гц"));

                        // The group is registered once all its variables are in place. The access
                        // and cell-type calls that follow touch only the `VarsFor_DebugQTP` twins,
                        // which are not members of this group.
                        GroupsOfVariables.Add(tmpDebugDataGrp);

                        // Flags the entire debug group `DontRestore`. The filtered sound speeds,
                        // the event archive and the reference-signal groups further down get the
                        // same flag.
                        tmpDebugDataGrp.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                            // Twins get a broader write right than their group: any role except
                            // `CommercialUser` may write them, while the group itself is writable
                            // only when `OnlyForProducer` holds. For example, a `SupportService`
                            // user can write the twin but not the group.
                            VarsFor_DebugQTP.Debug_Qwr_On.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.Debug_Qwr_On.CellStoreType = SegmentCellType.Word;
                            VarsFor_DebugQTP.Debug_QwrCorr_On.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.Debug_Qwr_On.CellStoreType = SegmentCellType.Word;
                            VarsFor_DebugQTP.Debug_T_On.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.Debug_T_On.CellStoreType = SegmentCellType.Word;
                            VarsFor_DebugQTP.Debug_Pabs_On.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.Debug_Pabs_On.CellStoreType = SegmentCellType.Word;
                            VarsFor_DebugQTP.DebugValues_Qwr.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.DebugValues_Qwr.CellStoreType = SegmentCellType.Word;
                            VarsFor_DebugQTP.DebugValues_QwrCorr.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.DebugValues_Qwr.CellStoreType = SegmentCellType.Word;
                            VarsFor_DebugQTP.DebugValues_T.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.DebugValues_T.CellStoreType = SegmentCellType.Word;
                            VarsFor_DebugQTP.DebugValues_Pabs.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                            VarsFor_DebugQTP.DebugValues_Pabs.CellStoreType = SegmentCellType.Word;

                        // Declared here but first assigned in the settings block, where it
                        // describes the compressibility coefficient.
                        SlaveVar_Float tZeroUnitVar;

                    #region Каскад
                    // The oscillogram registers use fixed addresses 0x31178 and 0x31179. They go
                    // into no group, and `tmpStartAddress` is left where the debug group ended.
                    m_OscChannelVar = new SlaveVar_Integer(0x31178, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Каскад осциллограммы");
                    m_OscChannelVar.SetReadWriteAccess(true, OnlyForProducer);
                    m_OscChannelVar.CellStoreType = SegmentCellType.Word;
                    // This register sits right after the oscillogram channel register and, like
                    // it, is writable only for the producer and stored as a word.
                    m_OscForChannelenabledVar = new SlaveVar_Integer(0x31179, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Режим осциллограммы по выбранному подканалу");
                    m_OscForChannelenabledVar.SetReadWriteAccess(true, OnlyForProducer);
                    m_OscForChannelenabledVar.CellStoreType = SegmentCellType.Word;

                    #endregion

                    #region Скорости
                    // Starts at whatever address the debug group ended on. Its eight floats are
                    // read-only, since the write flag is false.
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Скорость звука нефильтрованная");
                        tmpSubGOV.SetReadWriteAccess(true, false);
                        // `i` runs 0..7 while labels use `i + 1`, so rays are numbered 1..8 for
                        // the user and 0..7 in code.
                        for (int i = 0; i < 8; i++)
                            tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость звука нефильтрованая луча " + (i + 1), "м/с"));
                        GroupsOfVariables.Add(tmpSubGOV);

                    // The filtered sound speeds are kept in a field group because other members
                    // use it and `GroupOfAdvancedDebugVars` takes its variables through the array
                    // filled below.
                    m_SoundSpeedsByRays_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Cкорость звука фильтрованная");
                        m_SoundSpeedsByRays_Debug.SetReadWriteAccess(true, false);
                        // This array must be filled before the advanced-debug block loops over its
                        // `Length` of 8. An empty slot would reach `AddVariable` as null there.
                        m_ArraySoundSpeedsByRays = new SlaveVar_Float[8];
                        for (int i = 0; i < 8; i++)
                        {
                            tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость звука фильтрованная луча " + (i + 1), "м/с");
                            // кандидат на автообновление
                            tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(string.Format(C_ShortName_SoundSpeeds, i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                            // The assignment inside the call stores the variable in the array and
                            // adds it to the group in one step. The cast is needed because
                            // `tmpVar` is typed as the base class.
                            tmpStartAddress = m_SoundSpeedsByRays_Debug.AddVariable(m_ArraySoundSpeedsByRays[i] = (tmpVar as SlaveVar_Float));
                        }
                        GroupsOfVariables.Add(m_SoundSpeedsByRays_Debug);
                        // Builds a new `List` from the group's eight variables after the loop is
                        // done, so the list holds those eight references in ray order. Later
                        // additions to the group would not appear in it.
                        m_SoundSpeedsByRays = new List<ASlaveVariable>(m_SoundSpeedsByRays_Debug.VariablesList);
                        // Only the filtered sound-speed group is flagged `DontRestore`. Its
                        // unfiltered neighbour above is not.
                        m_SoundSpeedsByRays_Debug.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

                    #endregion

                    #region Скорости потока
                    // The unfiltered flow speeds follow straight after the filtered sound speeds:
                    // eight read-only floats, one per ray.
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Скорость потока нефильтрованная");
                    tmpSubGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость потока нефильтрованая луча " + (i + 1), "м/с"));
                    }
                    GroupsOfVariables.Add(tmpSubGOV);

                    // Kept in a field like the filtered sound speeds, and copied into
                    // `m_FlowSpeedsByRays` once filled. No typed array is kept for these.
                    m_FlowSpeedsByRays_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Cкорость потока фильтрованная");
                    m_FlowSpeedsByRays_Debug.SetReadWriteAccess(true, false);

                    for (int i = 0; i < 8; i++)
                    {
                        tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Cкорость потока фильтрованная луча " + (i + 1), "м/с");
                        // Compared with the sound speeds, flow speeds also carry `AU_Trends`, so
                        // these eight values are marked for trend display as well.
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(string.Format(C_ShortName_FlowSpeeds, i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView | AutoUpdateAppEnum.AU_Trends);
                        tmpStartAddress = m_FlowSpeedsByRays_Debug.AddVariable(tmpVar);
                    }
                    GroupsOfVariables.Add(m_FlowSpeedsByRays_Debug);
                    // This is a fresh `List` of the eight filtered flow-speed variables, built
                    // after the loop so every ray is present.
                    m_FlowSpeedsByRays = new List<ASlaveVariable>(m_FlowSpeedsByRays_Debug.VariablesList);
                    #endregion

                    #region Линеаризованная скорость потока
                    // Eight more read-only floats per ray continue the running address. The labels
                    // carry the unit "м³/ч".
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Линеаризованная скорость потока");
                    tmpSubGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; i++)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Линеаризованная скорость потока " + (i + 1), "м³/ч"));
                    }
                    GroupsOfVariables.Add(tmpSubGOV);
                    #endregion

                    #region Расходы

                    // These per-ray flows use the plain display label as their short name rather
                    // than a C_ShortName constant, and they are flagged for the table view only.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Расходы");
                    tmpGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; i++)
                    {
                        tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Расход луча " + (i + 1), "м³/ч");
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Расход луча " + (i + 1), AutoUpdateAppEnum.AU_AccTable);
                        tmpStartAddress = tmpGOV.AddVariable(tmpVar);
                    }
                    GroupsOfVariables.Add(tmpGOV);
                    #endregion

                    #region Разности
                    // Kept in a field. Each of its eight floats is created with null unit and
                    // format and flagged for table and trends.
                    m_deltasSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Разности");
                    m_deltasSubgrp_Debug.SetReadWriteAccess(true, false);

                    SlaveVar_Float tmpSlaveVarFloat;
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Разность луча " + (i + 1), null, null);
                        tmpStartAddress = m_deltasSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                        // Auto-update options are set after the variable has been added. Only the
                        // object reference is involved, and the address returned by `AddVariable`
                        // was already captured.
                        tmpSlaveVarFloat.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Разность луча " + (i + 1), AutoUpdateAppEnum.AU_ACCTableAndTrends);
                    }

                    GroupsOfVariables.Add(m_deltasSubgrp_Debug);
                    #endregion

                    #region разности периодов


                    // This group has the same per-ray layout as the previous one. Its auto-update
                    // short names say "Разность периодов луча", which separates them from the
                    // plain differences.
                    m_deltaPeriodsSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Разности периодов");
                    m_deltaPeriodsSubgrp_Debug.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Разность луча " + (i + 1), null, null);
                        tmpStartAddress = m_deltaPeriodsSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                        tmpSlaveVarFloat.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Разность периодов луча " + (i + 1), AutoUpdateAppEnum.AU_ACCTableAndTrends);
                    }
                    GroupsOfVariables.Add(m_deltaPeriodsSubgrp_Debug);

                    #endregion

                    // Eight unsigned 16-bit amplitudes, one register each, read-only, with no
                    // auto-update options.
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Амплитуды лучей");
                    tmpSubGOV.SetReadWriteAccess(true, false);

                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Амплитуда луча " + (i + 1)));
                    }

                    GroupsOfVariables.Add(tmpSubGOV);

                    #region Коэффициент АРУ
                    // The AGC index subgroup is copied into `m_AgcIndexesByRays` once its eight
                    // variables exist. Short names are built from `C_ShortName_AgcIndex`.
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Коэффициенты АРУ");
                    tmpSubGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; i++)
                    {
                        tmpVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Индекс коэффициента АРУ луча" + (i + 1));
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(string.Format(C_ShortName_AgcIndex, i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                        tmpStartAddress = tmpSubGOV.AddVariable(tmpVar);
                    }
                    GroupsOfVariables.Add(tmpSubGOV);
                    m_AgcIndexesByRays = new List<ASlaveVariable>(tmpSubGOV.VariablesList);

                    #endregion

                    // The PGA1 and PGA2 readbacks are two consecutive blocks of eight read-only
                    // unsigned words each, with no auto-update.
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Значения PGA1 лучей");
                    tmpSubGOV.SetReadWriteAccess(true, false);

                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Значение PGA1 луча " + (i + 1)));
                    }

                    GroupsOfVariables.Add(tmpSubGOV);

                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Значения PGA2 лучей");
                    tmpSubGOV.SetReadWriteAccess(true, false);

                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Значение PGA2 луча " + (i + 1)));
                    }

                    GroupsOfVariables.Add(tmpSubGOV);
                    #region Отношение сигнал/шум
                    // Eight signal-to-noise floats, each with a formatted short name. The finished
                    // group is copied into `m_SnrValuesByRays`.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Отношение сигнал/шум");
                    tmpGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; i++)
                    {
                        tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Отношение сигнал/шум луча " + (i + 1));
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(string.Format(C_ShortName_SNR, i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                        tmpStartAddress = tmpGOV.AddVariable(tmpVar);
                    }
                    GroupsOfVariables.Add(tmpGOV);
                    m_SnrValuesByRays = new List<ASlaveVariable>(tmpGOV.VariablesList);
                    #endregion

                    #region Признак наличия помехи
                    // The interference flag and interference amplitude blocks each hold eight
                    // read-only unsigned words and follow one another.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Признак наличия помехи");
                    tmpGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Признак наличия помехи луча " + (i + 1)));
                    }
                    GroupsOfVariables.Add(tmpGOV);
                    #endregion

                    #region Амплитуда помехи
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Амплитуда помехи");
                    tmpGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Амплитуда помехи луча " + (i + 1)));
                    }
                    GroupsOfVariables.Add(tmpGOV);
                    #endregion

                    #region Статусы


                    // Each ray has two status words, forward then backward. This gives sixteen
                    // 16-bit flag registers in the order ray 1 forward, ray 1 backward, ray 2
                    // forward, and so on.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Статусы подлучей");
                    tmpGOV.SetReadWriteAccess(true, false);
                    // There are sixteen entries, one per position of a 16-bit flag word. Positions
                    // with no description are null. The same array is shared by all sixteen status
                    // variables.
                    arrComments = new string[] {
                        "нет INT от GP22",
                        "время подлуча выше предела",
                        "SOS - признак отключения луча системой диагностики в т.ч. по скорости звука",
                        "время подлуча ниже предела",
                        "прерывание DELVAL",
                        "уровневый компаратор сработал",
                        "STOPв порядке",
                        null,
                        "амплитуда сигнала недостаточна",
                        "амплитуда сигнала завышена",
                        null, null, null, null, "подлуч заблокирован", "подлуч отсутствует"
                    };
                    // For `i = 0` the forward status takes the current address, and the backward
                    // status takes the address that `AddVariable` returns for it. Every ray's pair
                    // is therefore adjacent.
                    for (int i = 0; i < 8; i++)
                    {
                        tmpVar = new SlaveVar_Flags(tmpStartAddress, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Статус подлуча " + (i + 1) + " по потоку", 0, arrComments);
                        // The short name is `C_ShortName_CommonStatuses_Frw` (or `_Bcw` for the
                        // backward word) joined directly with the 1-based ray number, without
                        // `string.Format`.
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_CommonStatuses_Frw + (i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                        tmpStartAddress = tmpGOV.AddVariable(tmpVar);
                        tmpVar = new SlaveVar_Flags(tmpStartAddress, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Статус подлуча " + (i + 1) + " против потока", 0, arrComments);
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_CommonStatuses_Bcw + (i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                        tmpStartAddress = tmpGOV.AddVariable(tmpVar);
                    }
                    GroupsOfVariables.Add(tmpGOV);
                    #endregion

                    #region Процент ошибок
                    // Same forward/backward interleave as the statuses. Each variable is stored
                    // into `tmpVar` inside the `AddVariable` argument so its auto-update options
                    // can be set on the next line.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Процент ошибок подлучей");
                    tmpGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpGOV.AddVariable(tmpVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Процент ошибок подлуча " + (i + 1) + " по потоку", "%"));
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_PercOfErrors_Frw + (i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                        tmpStartAddress = tmpGOV.AddVariable(tmpVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Процент ошибок подлуча " + (i + 1) + " против потока", "%"));
                        tmpVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_PercOfErrors_Bcw + (i + 1), AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_UserView);
                    }
                    GroupsOfVariables.Add(tmpGOV);
                    #endregion

                    #region Время подлучей фильтрованное
                    // These times are 64-bit floats, unlike most of the block. Each ray still
                    // gives a forward and a backward entry in that order.
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Время подлучей фильтрованное");
                    tmpSubGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float64Type, m_InitOptions_Reg, "Время фильтрованное подлуча " + (i + 1) + " по потоку", "сек"));
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float64Type, m_InitOptions_Reg, "Время фильтрованное подлуча " + (i + 1) + " против потока", "сек"));
                    }
                    GroupsOfVariables.Add(tmpSubGOV);

                    #endregion

                    #region DELVALs
                    // The label is picked once from `ver`. It names the group and prefixes all
                    // sixteen variable names, so both change together when the version crosses
                    // `C_VERSION_230`.
                    string str = "Время задержки сигнала";
                    if (ver >= C_VERSION_230)
                        str = "Поправка DELVAL";
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + str);
                    tmpSubGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, str + " подлуча " + (i + 1) + " по потоку", "сек"));
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, str + " подлуча " + (i + 1) + " против потока", "сек"));
                    }
                    GroupsOfVariables.Add(tmpSubGOV);
                    #endregion

                    #region Периоды
                    // Sixteen 32-bit float periods, forward and backward per ray. This is the last
                    // block that continues the diagnostics running address.
                    tmpSubGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + "\0" + "Период между колебаниями");
                    tmpSubGOV.SetReadWriteAccess(true, false);
                    for (int i = 0; i < 8; ++i)
                    {
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Период подлуча " + (i + 1) + " по потоку", "сек"));
                        tmpStartAddress = tmpSubGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Период подлуча " + (i + 1) + " против потока", "сек"));
                    }
                    GroupsOfVariables.Add(tmpSubGOV);
                    #endregion

                    /* создаём "Текущий Рейнольдс" */
                    if (ver >= C_VERSION_230)
                    {
                        // Jumps to the fixed register 0x117A, right after the oscillogram
                        // registers 0x1178 and 0x1179. The running diagnostics address is dropped,
                        // which has no effect on later blocks because the settings block sets its
                        // own start.
                        tmpStartAddress = 0x3117A;
                        // Uses the `'\0'` char instead of the "\0" string. Concatenation gives the
                        // same separated name either way.
                        m_CurrentReinoldcSubGrp = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Диагностические данные" + '\0' + "Текущий Рейнольдс");
                        m_CurrentReinoldcSubGrp.SetReadWriteAccess(true, false);

                        // Eight floats labelled "Канал 1".."Канал 8", laid out consecutively from
                        // 0x3117A.
                        for (int i = 0; i < 8; i++)
                        {
                            tmpStartAddress = m_CurrentReinoldcSubGrp.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Канал " + (i + 1)));
                        }
                        GroupsOfVariables.Add(m_CurrentReinoldcSubGrp);
                    }
                    #endregion /* Диагностические данные */

                    #region Группа Пользовательские настройки

                    // User settings start at segment 3, register 0x2000. This is an absolute
                    // restart of the cursor, so nothing in the diagnostics block can shift these
                    // addresses.
                    tmpStartAddress = 0x32000;
                    // The four flags nest. Measuring-3 allows `FirstTune` and `Developer`. Common
                    // adds `Calibrate`. Extended and debug-mode add `SupportService` as well. So a
                    // `SupportService` user may edit extended parameters but not common ones.
                    tmpAccesForSetDebugModeVars = m_Applicable == SoftwareApplicationEnum.Developer || m_Applicable == SoftwareApplicationEnum.SupportService || m_Applicable == SoftwareApplicationEnum.Calibrate || m_Applicable == SoftwareApplicationEnum.FirstTune;
                    tmpAccesForSetInclMeasuring3Param = m_Applicable == SoftwareApplicationEnum.FirstTune || m_Applicable == SoftwareApplicationEnum.Developer;
                    tmpAccesForSetExtendedParams = m_Applicable == SoftwareApplicationEnum.Calibrate || m_Applicable == SoftwareApplicationEnum.FirstTune || m_Applicable == SoftwareApplicationEnum.SupportService || m_Applicable == SoftwareApplicationEnum.Developer;
                    tmpAccesForSetCommonParams = m_Applicable == SoftwareApplicationEnum.Calibrate || m_Applicable == SoftwareApplicationEnum.FirstTune || m_Applicable == SoftwareApplicationEnum.Developer;
                        // The group's own write right uses the debug-mode flag, while most of its
                        // variables override it with one of the narrower flags.
                        m_settingsSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Параметры");
                        m_settingsSubgrp_Debug.SetReadWriteAccess(true, tmpAccesForSetDebugModeVars);

                        // Строчка о статусе сохранения текущих настроек, в аварийные настройки
                        tmpSlaveENUM = new SlaveVar_Enums(0x32413, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg,
                            "Статус аварийных настроек", 0, new string[] { "актуальны", "Не совпадают с текущими", "Отсутствуют", "восстановлены" }
                            );
                        // The emergency-settings status sits at fixed register 0x2413, outside the
                        // running sequence. The address `AddVariable` returns is ignored, so the
                        // cursor stays at 0x32000 for the command below.
                        m_settingsSubgrp_Debug.AddVariable(tmpSlaveENUM);
                        // This status is made read-only after it was added to the group, so its
                        // writability is decided here rather than by the group flag.
                        tmpSlaveENUM.SetReadWriteAccess(true, false);

                        // Команда сохранить или загрузить аварийные настройки
                        var tmpSortedKodActionsDiag = new SortedList<long, string>();
                        // The keys are the exact codes written to the register: 0 means no action,
                        // and 777 and 888 trigger the two emergency-settings commands. A sorted
                        // list is used because the codes are not 0..n.
                        tmpSortedKodActionsDiag.Add(0, "Нет действия");
                        tmpSortedKodActionsDiag.Add(777, C_SAVE_CURRENT_VALUES_TO_STORAGE);
                        tmpSortedKodActionsDiag.Add(888, "Загрузить аварийные настройки");

                        // The first variable placed at the running address 0x32000. It is built
                        // from the code list, so only 0, 777 and 888 have labels.
                        m_SettingsNumberVarRef = new SlaveVar_Enums(tmpStartAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Управление аварийными настройками",
                            tmpSortedKodActionsDiag);
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_SettingsNumberVarRef);
                        // Read is false and write is true, making this a write-only command
                        // register that is never read back as a setting.
                        m_SettingsNumberVarRef.SetReadWriteAccess(false, true);

                        m_DeviceAddressConfigVarRef = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Адрес Modbus");
                        // `AddressesDiap` packs the highest allowed address in its upper 16 bits
                        // and the lowest in its lower 16. For example, 0x00200001 gives max "32"
                        // and min "1". The default is "16".
                        m_DeviceAddressConfigVarRef.SetMaxMinAndDefault(((AddressesDiap >> 16)).ToString(), ((AddressesDiap & 0xFFFF)).ToString(), "16");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_DeviceAddressConfigVarRef);
                        m_DeviceAddressConfigVarRef.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);
                        // Reported in the settings report with identifier 1. The channel count,
                        // ray offset and diameter below use identifier 2.
                        m_DeviceAddressConfigVarRef.IdentifierOfSettingsDB = 1;

                    #region Количество каналов и проч.

                    // The constant is used both as the display name and as the short name. The
                    // allowed range is 1..8 channels with a default of 4.
                    m_numOfChannelsVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, C_ShortName_NumOfChannels);
                    m_numOfChannelsVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_NumOfChannels, AutoUpdateAppEnum.AU_UserView);
                    m_numOfChannelsVar.SetMaxMinAndDefault("8", "1", "4");
                    tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_numOfChannelsVar);
                    m_numOfChannelsVar.SetReadWriteAccess(true, tmpAccesForSetCommonParams);
                    m_numOfChannelsVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                    m_numOfChannelsVar.IdentifierOfSettingsDB = 2;
                        // лучи в двух каналовых конфигураций
                        m_raysOffsetVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, C_ShortName_OffestOfChannels);
                        // The offset may be 0..6 with default 0. It is editable only with the
                        // common-parameter right and counted as a metrological setting.
                        m_raysOffsetVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_OffestOfChannels, AutoUpdateAppEnum.AU_UserView);
                        m_raysOffsetVar.SetMaxMinAndDefault("6", "0", "0");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_raysOffsetVar);
                        m_raysOffsetVar.SetReadWriteAccess(true, tmpAccesForSetCommonParams);
                        m_raysOffsetVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                        m_raysOffsetVar.IdentifierOfSettingsDB = 2;
                        // диаметр счётчика
                        m_DiameterOfPipeVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Диаметр счётчика", "м");
                        // The meter diameter in metres may range from 0.001 to 2.0 with a default
                        // of 0.15. Its arguments follow the (max, min, default) order used
                        // throughout this method.
                        m_DiameterOfPipeVar.SetMaxMinAndDefault("2.0", "0.001", "0.15");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_DiameterOfPipeVar);
                        // Auto-update options are attached after the variable was added and reuse
                        // its `Name` as the short name.
                        m_DiameterOfPipeVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(m_DiameterOfPipeVar.Name, AutoUpdateAppEnum.AU_UserView, null, 100);
                        m_DiameterOfPipeVar.SetReadWriteAccess(true, tmpAccesForSetCommonParams);
                        m_DiameterOfPipeVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                        m_DiameterOfPipeVar.IdentifierOfSettingsDB = 2;

                        // Коэффициент сжимаемости
                        tZeroUnitVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости");
                        // The compressibility coefficient is limited to 0.95..1.0 with a default
                        // of 1.0. It uses the `tZeroUnitVar` local declared back in the
                        // diagnostics block.
                        tZeroUnitVar.SetMaxMinAndDefault("1.0", "0.95", "1.0");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(tZeroUnitVar);
                        tZeroUnitVar.SetReadWriteAccess(true, tmpAccesForSetCommonParams);
                        tZeroUnitVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                        tZeroUnitVar.IdentifierOfSettingsDB = 1;

                        // Only a default of "0" is given, and both bounds are null. This
                        // coefficient and the next two flow coefficients need the extended right
                        // to write.
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент добавления периода ко времени");
                        tmpSlaveVarFloat.SetMaxMinAndDefault(null, null, "0");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                        tmpSlaveVarFloat.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                        tmpSlaveVarFloat.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                        tmpSlaveVarFloat.IdentifierOfSettingsDB = 1;

                        // The additive flow coefficient defaults to 0 and the multiplicative one
                        // to 1. A fresh device therefore starts with a neutral correction.
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент расхода добавляющий", "м³/ч");
                        tmpSlaveVarFloat.SetMaxMinAndDefault(null, null, "0");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                        tmpSlaveVarFloat.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                        tmpSlaveVarFloat.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                        tmpSlaveVarFloat.IdentifierOfSettingsDB = 1;

                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент расхода умножающий");
                        tmpSlaveVarFloat.SetMaxMinAndDefault(null, null, "1");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                        tmpSlaveVarFloat.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                        tmpSlaveVarFloat.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                        tmpSlaveVarFloat.IdentifierOfSettingsDB = 1;

                        // The housing temperature and pressure corrections are kept in fields and
                        // default to 0. Each one only gets its write right, set after it was
                        // added.
                        m_Pipe_CorrTVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент поправки расхода по температуре (корпус)",
                            "1/K");
                        m_Pipe_CorrTVar.SetMaxMinAndDefault(null, null, "0");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_Pipe_CorrTVar);

                        m_Pipe_CorrTVar.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                        m_Pipe_CorrPVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент поправки расхода по давлению (корпус)",
                            "1/МПа");
                        m_Pipe_CorrPVar.SetMaxMinAndDefault(null, null, "0");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_Pipe_CorrPVar);

                        m_Pipe_CorrPVar.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                        // Частота измерений

                        m_UfgMeasureFrqVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Частота измерений, ультразвук", "Гц");
                        // The lower limit is 0.1 Hz with no upper limit, and the default is 10 Hz.
                        m_UfgMeasureFrqVar.SetMaxMinAndDefault(null, "0.1", "10.0");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_UfgMeasureFrqVar);

                        m_UfgMeasureFrqVar.SetReadWriteAccess(true, tmpAccesForSetCommonParams);
                        m_UfgMeasureFrqVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);
                        m_UfgMeasureFrqVar.IdentifierOfSettingsDB = 1;
                        // Задержка для ожидания INT
                        if (ver >= C_VERSION_230)
                        {
                            // В 1/10 мс
                            tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Время ожидания INT (в 1/10 мс)");
                            // Under the newer scheme 12 means 1.2 ms, at 1/10 ms per unit.
                            tmpSlaveVarInt.SetMaxMinAndDefault(null, null, "12");
                        }
                        else
                        {
                            // В циклах по 1/5 мс
                            tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Количество циклов ожидания INT (цикл примерно 1/5 мс)");
                            // Under the older scheme 12 cycles of about 1/5 ms each come to
                            // roughly 2.4 ms. The same default number therefore means different
                            // waits on either side of `C_VERSION_230`.
                            tmpSlaveVarInt.SetMaxMinAndDefault(null, null, "12");
                        }
                        // Both branches assign `tmpSlaveVarInt`, so the add and the access calls
                        // that follow apply to whichever label the version chose.
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(tmpSlaveVarInt);
                        tmpSlaveVarInt.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                        tmpSlaveVarInt.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);

                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Частота вспомогательных измерений", "Гц");
                        // The auxiliary measurement rate may be 0.01..10 Hz. The default of 0.2 Hz
                        // means one auxiliary measurement every 5 s.
                        tmpSlaveVarFloat.SetMaxMinAndDefault("10.0", "0.01", "0.2");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                        tmpSlaveVarFloat.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                        tmpSlaveVarFloat.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);
                        tmpSlaveVarFloat.IdentifierOfSettingsDB = 1;

                        tmpSlaveENUM = new SlaveVar_Enums(tmpStartAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Разрешение опроса дополнительных датчиков", 0, new string[] { "ВЫКЛ", "ВКЛ" });
                        // For an enum the default is given as its label text ("ВКЛ"), not as the
                        // numeric value 1.
                        tmpSlaveENUM.SetMaxMinAndDefault(null, null, "ВКЛ");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(tmpSlaveENUM);
                        tmpSlaveENUM.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                        tmpSlaveENUM.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_Settings, true);

                        // Коэффициент преобразователя
                        m_DelvalTimeScaling_MBVar = new SlaveVar_Float(tmpStartAddress, S_Float64Type, m_InitOptions_Reg, "Коэффициент умножения преобразователя времени");
                        // A 64-bit float register. The default is passed as a string in exponent
                        // form, and only the measuring-3 right may change it.
                        m_DelvalTimeScaling_MBVar.SetMaxMinAndDefault(null, null, "7.94728597005208E-12");
                        tmpStartAddress = m_settingsSubgrp_Debug.AddVariable(m_DelvalTimeScaling_MBVar);

                        m_DelvalTimeScaling_MBVar.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                        m_DelvalTimeScaling_MBVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings, true);

                        // The settings group is registered after its last variable. The cursor now
                        // points at the end of the time-converter coefficient, and the AGC block
                        // continues from there.
                        GroupsOfVariables.Add(m_settingsSubgrp_Debug);
                    #endregion

                    #region Настройки АРУ

                    // A new top-level section "Настройки АРУ" that continues the running address.
                    // The group is writable with the extended right.
                    m_AruSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Настройки АРУ" + '\0' + "Основные параметры АРУ");
                    m_AruSubgrp_Debug.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);

                    m_AruEnable = new SlaveVar_Enums(tmpStartAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Функция АРУ", 0, new string[] { "ВЫКЛ", "ВКЛ" });
                    // The default is set through `DefaultValueStr` instead of
                    // `SetMaxMinAndDefault`. This switch gets no access call or settings
                    // identifier of its own.
                    m_AruEnable.DefaultValueStr = "ВКЛ";
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(m_AruEnable);

                    // The target amplitude is in ADC units with a default of 1000. Like the rest
                    // of this block, it carries settings identifier 3.
                    m_idealAmpl = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Идеальная амплитуда", "ед.АЦП");
                    m_idealAmpl.DefaultValueStr = "1000";
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(m_idealAmpl);
                    m_idealAmpl.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    m_idealAmpl.IdentifierOfSettingsDB = 3;

                    m_maxDeltaAmpl_X = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Допустимое отклонение амплитуды от идеальной");
                    // The permitted deviation is 0.05..0.3, and the default equals the minimum of
                    // 0.05.
                    m_maxDeltaAmpl_X.SetMaxMinAndDefault("0.3", "0.05", "0.05");
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(m_maxDeltaAmpl_X);
                    m_maxDeltaAmpl_X.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    m_maxDeltaAmpl_X.IdentifierOfSettingsDB = 3;

                    // The interference threshold is in ADC units with a default of 70. Only the
                    // default is set; there are no bounds.
                    m_NoiseAmplBarrier = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Порог помехи", "ед. АЦП");
                    m_NoiseAmplBarrier.SetMaxMinAndDefault(null, null, "70");
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(m_NoiseAmplBarrier);
                    m_NoiseAmplBarrier.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    m_NoiseAmplBarrier.IdentifierOfSettingsDB = 3;

                    // The critical SNR ratio has a default of 5 and no bounds. Its object is also
                    // listed in `GroupOfAdvancedDebugVars`.
                    m_CriticalSNR = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Критическое отношение СКО (судим о наличии сигнала)");
                    m_CriticalSNR.SetMaxMinAndDefault(null, null, "5");
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(m_CriticalSNR);
                    m_CriticalSNR.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    m_CriticalSNR.IdentifierOfSettingsDB = 3;

                    // The noise-level sample size defaults to 600. This field is also collected
                    // into `GroupOfAdvancedDebugVars`.
                    m_noiseLengthVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Размер выборки для определения уровня помехи");
                    m_noiseLengthVar.SetMaxMinAndDefault(null, null, "600");
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(m_noiseLengthVar);
                    m_noiseLengthVar.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    m_noiseLengthVar.IdentifierOfSettingsDB = 3;

                    m_AGCBeginIndex = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Стартовый индекс коэффициентов АРУ");
                    // The start index is limited to 0..119 and has no default.
                    m_AGCBeginIndex.SetMaxMinAndDefault("119", "0", null);
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(m_AGCBeginIndex);
                    m_AGCBeginIndex.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    m_AGCBeginIndex.IdentifierOfSettingsDB = 3;

                    // The enum stores exactly these codes, and values outside the list have no
                    // label. The codes are not consecutive, which is why a sorted code list is
                    // used instead of a string array.
                    var tmpSortedKodActionsDiag3 = new SortedList<long, string>();
                    tmpSortedKodActionsDiag3.Add(1, "Сравнение по отр. полуволне без контроля");
                    tmpSortedKodActionsDiag3.Add(16, "Сравнение по пол. полуволне без контроля");
                    tmpSortedKodActionsDiag3.Add(0x8101, "Сравнение по отр. полуволне с контролем");
                    tmpSortedKodActionsDiag3.Add(0x9010, "Сравнение по пол. полуволне с контролем");

                    tmpSlaveENUM = new SlaveVar_Enums(tmpStartAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим сравнения",
                        tmpSortedKodActionsDiag3);
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(tmpSlaveENUM);
                    tmpSlaveENUM.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    tmpSlaveENUM.IdentifierOfSettingsDB = 3;

                    // The comparator threshold is signed 16-bit. Its bounds of −2048..2048 are
                    // applied after the variable was added, and no default is given.
                    tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, SlaveVar_Integer.ValueTypes.Int16, m_InitOptions_Reg, "Порог компаратора");
                    tmpStartAddress = m_AruSubgrp_Debug.AddVariable(tmpSlaveVarInt);
                    tmpSlaveVarInt.SetMaxMinAndDefault("2048", "-2048", null);

                    // The AGC group ends with the comparator threshold. The cursor moves on into
                    // the filter weights.
                    GroupsOfVariables.Add(m_AruSubgrp_Debug);
                    #endregion
                    #region Фильтры

                    // The five filter weights are listed under user settings, not under the AGC
                    // section, yet they still continue the same running address.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Фильтры");

                    // Пользовательская настройка типа float
                    tmpGOV.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                    tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра скорости звука"));
                    tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра скорости потока"));
                    tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра периода"));
                    tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра расхода"));
                    tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра времени"));

                    // The settings identifier is set on the whole group after all five variables
                    // are in it, instead of on each variable.
                    tmpGOV.SetIdentifierOfSettingsDB(4);


                    GroupsOfVariables.Add(tmpGOV);
                    #endregion
                    #region Длина пути лучей

                    // Eight ray path lengths in metres, each limited to 0.001..2.5 with a default
                    // of 0.2. They are writable with the common right.
                    m_raysPathLengthSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + '\0' + "Длина пути лучей");
                    m_raysPathLengthSubgrp_Debug.SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Длина пути луча " + (i + 1), "м");
                        tmpSlaveVarFloat.SetMaxMinAndDefault("2.5", "0.001", "0.2");
                        tmpStartAddress = m_raysPathLengthSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                    }
                    m_raysPathLengthSubgrp_Debug.SetIdentifierOfSettingsDB(2);


                    GroupsOfVariables.Add(m_raysPathLengthSubgrp_Debug);
                    #endregion
                    #region Длина пути лучей Cos

                    // Eight cosines, each limited to 0.1..1.0 with a default of 0.5. Like the path
                    // lengths, they carry group settings identifier 2.
                    m_raysCosLengthSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + '\0' + "Косинус угла лучей");
                    m_raysCosLengthSubgrp_Debug.SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Косинус угла луча " + (i + 1));
                        tmpSlaveVarFloat.SetMaxMinAndDefault("1.0", "0.1", "0.5");
                        tmpStartAddress = m_raysCosLengthSubgrp_Debug.AddVariable(tmpSlaveVarFloat);
                    }
                    m_raysCosLengthSubgrp_Debug.SetIdentifierOfSettingsDB(2);


                    GroupsOfVariables.Add(m_raysCosLengthSubgrp_Debug);
                    #endregion
                    // группа с коэффициентами
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + '\0' + "Коэффициент весовой");
                    // Eight per-ray weights with a default of 1.0. They are writable with the
                    // extended right and grouped under identifier 4.
                    tmpGOV.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);

                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент весовой луча " + (i + 1));
                        tmpSlaveVarFloat.DefaultValueStr = "1.0";
                        tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                    }
                    tmpGOV.SetIdentifierOfSettingsDB(4);
                    GroupsOfVariables.Add(tmpGOV);
                    // All eight additive coefficients come first, then all eight multiplicative
                    // ones. The multiplier for ray k is therefore eight variables after its
                    // additive coefficient, not next to it.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + '\0' + "Коэффициенты скорости потока");
                    tmpGOV.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);

                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Vпот. Коэффициент добавляющий для луча " + (i + 1), "м/с");
                        tmpSlaveVarFloat.DefaultValueStr = "0.0";
                        tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Vпот. Коэффициент умножающий для луча " + (i + 1));
                        tmpSlaveVarFloat.DefaultValueStr = "1.0";
                        tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                    }

                    // Identifier 6 is shared by the flow-speed coefficients, the sound-speed
                    // coefficients and the additive time coefficients.
                    tmpGOV.SetIdentifierOfSettingsDB(6);

                    GroupsOfVariables.Add(tmpGOV);

                    // Same layout as the flow-speed coefficients: additive for rays 1..8, then
                    // multiplicative for rays 1..8. This group is kept in a field.
                    m_soundKoeffs_AddMul_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + '\0' + "Коэффициенты скорости звука");
                    m_soundKoeffs_AddMul_Debug.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);

                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Vзв. Коэффициент добавляющий для луча " + (i + 1), "м/с");
                        tmpSlaveVarFloat.DefaultValueStr = "0.0";
                        tmpStartAddress = m_soundKoeffs_AddMul_Debug.AddVariable(tmpSlaveVarFloat);
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Vзв. Коэффициент умножающий для луча " + (i + 1));
                        tmpSlaveVarFloat.DefaultValueStr = "1.0";
                        tmpStartAddress = m_soundKoeffs_AddMul_Debug.AddVariable(tmpSlaveVarFloat);
                    }

                    m_soundKoeffs_AddMul_Debug.SetIdentifierOfSettingsDB(6);

                    GroupsOfVariables.Add(m_soundKoeffs_AddMul_Debug);


                    #region PGA ДЕФОЛТНЫЕ
                    // The default PGA gains are writable only with the measuring-3 right: eight
                    // PGA1 words, then eight PGA2 words.
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Коэффициент PGA1 сигнала");
                    tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Коэффициент PGA1 по умолчанию луча " + (i + 1));
                        tmpSlaveVarInt.DefaultValueStr = "1.0";
                        tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarInt);
                    }
                    GroupsOfVariables.Add(tmpGOV);

                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Коэффициент PGA2 сигнала");
                    tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                    for (int i = 0; i < 8; i++)
                    {
                        tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Коэффициент PGA2 по умолчанию луча " + (i + 1));
                        // Each PGA2 default is 127.
                        tmpSlaveVarInt.DefaultValueStr = "127";
                        tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarInt);
                    }
                    GroupsOfVariables.Add(tmpGOV);

                    // PGA3 exists only from `C_VERSION_151014` on.
                    if (ver >= C_VERSION_151014)
                    {
                        tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Коэффициент PGA3 сигнала");
                        tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                        // Keeps the current segment and forces the register to 0x2408. In segment
                        // 3 that is 0x32408, whatever the running address happens to be.
                        tmpSlaveVarInt = new SlaveVar_Integer((tmpStartAddress & 0xFFFF0000) | 0x2408, S_UInt16Type, m_InitOptions_Reg, "Коэффициент PGA3 по умолчанию");
                        tmpSlaveVarInt.SetMaxMinAndDefault("127", "0", "127");
                        // The returned address is ignored, so PGA3 does not move the cursor. The
                        // scan-window block after it continues from where PGA2 ended.
                        tmpGOV.AddVariable(tmpSlaveVarInt);// последний адрес 0x2408 = 9224
                        GroupsOfVariables.Add(tmpGOV);
                    }
                    #endregion
                    #region PGA Задаваемые CONST

                    {
                        #region начало окна сканирования
                        // The AGC scan-window start values are kept both in a field group and in a
                        // typed array. The array is walked later by `GroupOfAdvancedDebugVars`.
                        m_beginAGCScanGrpVars = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Настройки АРУ" + "\0" + "Начало окна сканирования АРУ");
                        m_beginAGCScanGrpVars.SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                        m_ArrayBeginAGCScanGrpVars = new SlaveVar_Integer[8];

                        for (int i = 0; i < 8; ++i)
                        {
                            // Each variable is stored in the array slot and added to the group in
                            // the same expression.
                            tmpStartAddress = m_beginAGCScanGrpVars.AddVariable(m_ArrayBeginAGCScanGrpVars[i] = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Начало окна сканирования АРУ луча " + (i + 1)));
                        }

                        m_beginAGCScanGrpVars.SetIdentifierOfSettingsDB(3);

                        GroupsOfVariables.Add(m_beginAGCScanGrpVars);

                        #endregion

                        #region размер окна сканирования
                        m_endARUWindowsScanSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Настройки АРУ" + "\0" + "Размер окна сканирования АРУ");
                            // The write right here is any role except `CommercialUser`. That is
                            // wider than the common right used for the scan start, so
                            // `SupportService` may change the sizes but not the starts.
                            m_endARUWindowsScanSubgrp_Debug.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
                                m_ArrayEndARUWindowsScanSubgrp = new SlaveVar_Integer[8];

                                for (int i = 0; i < 8; ++i)
                                {
                                    tmpVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Размер окна сканирования АРУ луча " + (i + 1));
                                    // Each scan-window size defaults to 3600.
                                    tmpVar.DefaultValueStr = "3600";

                                    // `tmpVar` is typed as the base class, so the cast stores it
                                    // in the typed array. The array must hold all eight entries
                                    // for the advanced-debug loop.
                                    tmpStartAddress = m_endARUWindowsScanSubgrp_Debug.AddVariable((m_ArrayEndARUWindowsScanSubgrp[i] = tmpVar as SlaveVar_Integer));
                                }
                            GroupsOfVariables.Add(m_endARUWindowsScanSubgrp_Debug);
                            #endregion
                    }
                    #endregion
                        #region Время-коэффициенты добавляющие
                        // The dry-calibration additive time coefficients alternate forward and
                        // backward per ray. They default to 0 s.
                        m_timeKoeffsAddSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Коэффициенты времени добавляющие");
                            m_timeKoeffsAddSubgrp_Debug.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                                for (int i = 0; i < 8; ++i)
                                {
                                    tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент добавляющий. Сухая калибровка. Луч" + (i + 1) + " по потоку", "сек");
                                    tmpVar.DefaultValueStr = "0";
                                    tmpStartAddress = m_timeKoeffsAddSubgrp_Debug.AddVariable(tmpVar);

                                    tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент добавляющий. Сухая калибровка. Луч" + (i + 1) + " против потока", "сек");
                                    tmpVar.DefaultValueStr = "0";
                                    tmpStartAddress = m_timeKoeffsAddSubgrp_Debug.AddVariable(tmpVar);
                                }
                                m_timeKoeffsAddSubgrp_Debug.SetIdentifierOfSettingsDB(6);

                            GroupsOfVariables.Add(m_timeKoeffsAddSubgrp_Debug);
                        #endregion
                        #region Время-коэффициенты умножающие
                        // The multiplicative counterparts default to 1 and use the same
                        // alternating order. No settings identifier is set for this group.
                        tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Коэффициенты времени умножающие");
                            tmpGOV.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                                for (int i = 0; i < 8; ++i)
                                {
                                    tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент умножающий. Сухая калибровка. Луч" + (i + 1) + " по потоку");
                                    tmpVar.DefaultValueStr = "1";
                                    tmpStartAddress = tmpGOV.AddVariable(tmpVar);

                                    tmpVar = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент умножающий. Сухая калибровка. Луч" + (i + 1) + " против потока");
                                    tmpVar.DefaultValueStr = "1";
                                    tmpStartAddress = tmpGOV.AddVariable(tmpVar);
                                }
                            GroupsOfVariables.Add(tmpGOV);
                        #endregion

                        #region DELVAL MIN
                    // The array has sixteen slots for eight rays, and each ray takes one forward
                    // and one backward slot.
                    m_DelVals_Min = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Минимальный Delval");
                        m_DelVals_Min.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);

                            m_ArrayDelVals_Min = new SlaveVar_Integer[16];
                            for (int i = 0; i < 8; ++i)
                            {
                                tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Коэффициент delval минимальный луча " + (i + 1) + " по потоку");
                                tmpSlaveVarInt.DefaultValueStr = "100";

                                // The forward value goes to index 2i and the backward value to
                                // 2i+1. Ray 3 (`i = 2`) therefore fills indices 4 and 5.
                                tmpStartAddress = m_DelVals_Min.AddVariable((m_ArrayDelVals_Min[2 * i] = tmpSlaveVarInt));

                                tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Коэффициент delval минимальный луча " + (i + 1) + " против потока");
                                tmpSlaveVarInt.DefaultValueStr = "100";

                                tmpStartAddress = m_DelVals_Min.AddVariable((m_ArrayDelVals_Min[2 * i + 1] = tmpSlaveVarInt));
                            }
                            // Identifier 3, the same as the AGC settings, applied to all sixteen
                            // unsigned 32-bit DelVal minima.
                            m_DelVals_Min.SetIdentifierOfSettingsDB(3);


                        GroupsOfVariables.Add(m_DelVals_Min);
                        #endregion

                        #region Максимально допустимое время отсчета
                        // The maximum sample time is 0.004 s for every ray and direction. The
                        // matching minimum group below defaults to 0.
                        tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Максимально допустимое время отсчета");
                            tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);

                            for (int i = 0; i < 8; ++i)
                            {
                                tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Максимально допустимое время отсчета, луч " + (i + 1) + " по потоку", "сек");
                                tmpSlaveVarFloat.DefaultValueStr = "0.004";
                                tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                                tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Максимально допустимое время отсчета, луч " + (i + 1) + " против потока", "сек");
                                tmpSlaveVarFloat.DefaultValueStr = "0.004";
                                tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                            }

                            GroupsOfVariables.Add(tmpGOV);
                        #endregion

                        #region Минимально допустимое время отсчета
                        tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Минимально допустимое время отсчета");
                            tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                            for (int i = 0; i < 8; ++i)
                            {
                                tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Минимально допустимое время отсчета, луч " + (i + 1) + " по потоку", "сек");
                                tmpSlaveVarFloat.DefaultValueStr = "0";
                                tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                                tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Минимально допустимое время отсчета, луч " + (i + 1) + " против потока", "сек");
                                tmpSlaveVarFloat.DefaultValueStr = "0";
                                tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                            }
                            GroupsOfVariables.Add(tmpGOV);
                        #endregion

                        #region Пауза перед измерением
                        // The pause-before-measurement group is kept in a field and is writable
                        // with the common right.
                        m_pauseBeforeMeasuringSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Пауза перед измерением");
                        m_pauseBeforeMeasuringSubgrp_Debug.SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                            for (int i = 0; i < 8; ++i)
                            {
                                // The version is tested inside the loop, so each ray picks the
                                // same branch. Only the labels and units differ between branches.
                                if (ver >= C_VERSION_230)
                                {
                                    tmpVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Время паузы перед измерением луча {0} по потоку", i + 1), "мс");
                                    // With the newer scheme a default of 2000 ms is a 2 s pause.
                                    tmpVar.DefaultValueStr = "2000";
                                    tmpStartAddress = m_pauseBeforeMeasuringSubgrp_Debug.AddVariable(tmpVar);

                                    tmpVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Время паузы перед измерением луча {0} против потока", i + 1), "мс");
                                    tmpVar.DefaultValueStr = "2000";
                                    tmpStartAddress = m_pauseBeforeMeasuringSubgrp_Debug.AddVariable(tmpVar);
                                }
                                else
                                {
                                    tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Время паузы перед измерением луча " + (i + 1) + "по потоку (в 1/50 мс)");
                                    // With the older scheme 2000 units of 1/50 ms come to 40 ms,
                                    // so the same stored default means a much shorter pause.
                                    tmpSlaveVarInt.DefaultValueStr = "2000";
                                    tmpStartAddress = m_pauseBeforeMeasuringSubgrp_Debug.AddVariable(tmpSlaveVarInt);

                                    tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Время паузы перед измерением луча " + (i + 1) + "против потока (в 1/50 мс)");
                                    tmpSlaveVarInt.DefaultValueStr = "2000";
                                    tmpStartAddress = m_pauseBeforeMeasuringSubgrp_Debug.AddVariable(tmpSlaveVarInt);
                                }
                            }
                            GroupsOfVariables.Add(m_pauseBeforeMeasuringSubgrp_Debug);
                        #endregion

                        #region Ограничение расхода
                        // The flow limits in m³/h are a minimum of −10000, a maximum of 10000 and
                        // a dead zone of 0.1.
                        tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Ограничение расхода");
                            tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Минимальный расход", "м³/ч");
                            tmpSlaveVarFloat.DefaultValueStr = "-10000";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Максимальный расход", "м³/ч");
                            tmpSlaveVarFloat.DefaultValueStr = "10000";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Зона нечувствительности", "м³/ч");
                            tmpSlaveVarFloat.DefaultValueStr = "0.1";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);

                            tmpGOV.SetIdentifierOfSettingsDB(1);
                            GroupsOfVariables.Add(tmpGOV);
                        #endregion

                        #region Термометр
                    // The helper takes the cursor by `ref`, places the thermometer parameters
                    // there and leaves the cursor past them. The pressure block therefore starts
                    // right after.
                    VarsFor_ParamsOfTermometer.Init(ref tmpStartAddress, "Пользовательские настройки" + "\0", ver, tmpAccesForSetExtendedParams);
                        GroupsOfVariables.Add(VarsFor_ParamsOfTermometer.TemperKoeffSubgrp_Debug);
                        #endregion

                        #region Датчик давления
                    VarsFor_ParamsOfPS.Init(ref tmpStartAddress, "Пользовательские настройки" + "\0", ver, tmpAccesForSetExtendedParams, tmpAccesForSetInclMeasuring3Param);
                        // The settings identifier for the pressure group is set here by this
                        // method, after the helper has built the group.
                        VarsFor_ParamsOfPS.PressureKoeffSubgrp_Debug.SetIdentifierOfSettingsDB(8);
                        GroupsOfVariables.Add(VarsFor_ParamsOfPS.PressureKoeffSubgrp_Debug);
                        #endregion

                        #region Настройки частотного выхода
                        // The frequency-output settings are all floats except the last, and all
                        // are writable with the extended right.
                        tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Настройки частотного выхода");
                            tmpGOV.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Чувствительность частотного выхода", "Гц/(м³/час)");
                            tmpSlaveVarFloat.DefaultValueStr = "1";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                            // The label gives the duty-cycle range as 0.01..0.99. No bounds are
                            // enforced, only a default of 0.5.
                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Скважность сигнала: 0,01..0,99");
                            tmpSlaveVarFloat.DefaultValueStr = "0.5";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                            // The maximum output frequency defaults to 5000 Hz and the minimum to
                            // 0.1 Hz.
                            SlaveVar_Float tmpFreqOut_OffsetVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Максимальная частота", "Гц");
                            tmpFreqOut_OffsetVarFloat.DefaultValueStr = "5000";
                            tmpStartAddress = tmpGOV.AddVariable(tmpFreqOut_OffsetVarFloat);
                            SlaveVar_Float tmpvar2 = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Минимальная частота", "Гц");
                            tmpvar2.DefaultValueStr = "0.1";
                            tmpStartAddress = tmpGOV.AddVariable(tmpvar2);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Добавляющий коэффициент", "Гц");
                            tmpSlaveVarFloat.DefaultValueStr = "0";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Умножающий коэффициент");
                            tmpSlaveVarFloat.DefaultValueStr = "1";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                            // Пока оставим здесь значение по умолчанию 7.2МГц
                            var tmpSlaveVarUInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Базовая частота, Гц");
                            // Stored as UInt32 because 7200000 does not fit in the 65535 limit of
                            // a UInt16 register.
                            tmpSlaveVarUInt.DefaultValueStr = "7200000";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarUInt);
                            // This base frequency overrides the group's extended right with the
                            // narrower measuring-3 right.
                            tmpSlaveVarUInt.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                            GroupsOfVariables.Add(tmpGOV);
                        #endregion

                        #region GP22
                        // Seven 32-bit GP22 configuration registers, shown with the "X8" format
                        // and writable only with the measuring-3 right.
                        tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Пользовательские настройки" + "\0" + "Конфигурация GP22");
                        tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                        for (int i = 0; i < 7; i++)
                        {
                            // Reuses the `tmpSlaveVarUInt` local declared in the frequency-output
                            // block.
                            tmpSlaveVarUInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "GP2x, Конфигурационный регистр " + i, null, "X8");
                            // The cases cover indices 0..6, exactly the loop's range, so each of
                            // the seven registers gets a hexadecimal default string.
                            switch (i)
                            {
                                case 0:
                                    tmpSlaveVarUInt.DefaultValueStr = "0x3F176800";
                                    break;
                                case 1:
                                    tmpSlaveVarUInt.DefaultValueStr = "0x2103ED00";
                                    break;
                                case 2:
                                    tmpSlaveVarUInt.DefaultValueStr = "0x20290400";
                                    break;
                                case 3:
                                    tmpSlaveVarUInt.DefaultValueStr = "0x18000000";
                                    break;
                                case 4:
                                    tmpSlaveVarUInt.DefaultValueStr = "0x38000055";
                                    break;
                                case 5:
                                    tmpSlaveVarUInt.DefaultValueStr = "0x40000000";
                                    break;
                                case 6:
                                    tmpSlaveVarUInt.DefaultValueStr = "0x40004000";
                                    break;
                            }
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarUInt);
                        }
                        tmpGOV.SetIdentifierOfSettingsDB(1);
                        GroupsOfVariables.Add(tmpGOV);
                        #endregion

                        // The density-meter block exists only from `C_VERSION_243` on.
                        if (ver >= C_VERSION_243)
                        {
                            // The same text is both the first enum label and the default, so the
                            // default always matches a valid label.
                            const string c_NotUsed = "Отключен";
                            ASlaveVariable tmpTypeOfColorimetricComponent, tmpAddVarColorimetricComponets, tmpMulVarColorimetricComponets, tmpRezistorVarColorimetricComponets,
                                tmpMaxIVarColorimetricComponets, tmpMinIVarColorimetricComponets, tmpMaxCriticalIVarColorimetricComponets, tmpMinCriticalIVarColorimetricComponets,
                                tmpMaxDensityVarColorimetricComponets, tmpMinDensityVarColorimetricComponets, tmpDefDensityVarColorimetricComponets, tmpAddDensityVarColorimetricComponets,
                                tmpAddVarIColorimetricComponets, tmpMulVarIColorimetricComponets, tmpCurrentIVarColorimetricComponets, tmpErrorVarColorimetricComponets;
                            // The segment is given directly as 3 and every variable below has a
                            // fixed address. `tmpStartAddress` is neither read nor changed in this
                            // block.
                            tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(3), "Измерение плотности");
                            tmpGOV.SetReadWriteAccess(true, OnlyForProducer);

                            // The returned addresses are discarded. Each variable is kept in a
                            // local so its default can be set after the group is filled.
                            tmpGOV.AddVariable(tmpTypeOfColorimetricComponent = new SlaveVar_Enums(0x32676, S_Enum_UInt16Type, m_InitOptions_Reg, "Тип плотномера", 0, new string[] {
                                                 c_NotUsed,"Аналоговый","Цифровой" }));
                            // Floats sit at odd registers two apart, 0x2677, 0x2679 and so on up
                            // to 0x2691. The final error code is a single word at 0x2693.
                            tmpGOV.AddVariable(tmpAddVarColorimetricComponets = new SlaveVar_Float(0x32677, S_Float32Type, m_InitOptions_Reg, "Коэффициент"
                                                                                                                                                        + " добавляющий"));
                            tmpGOV.AddVariable(tmpMulVarColorimetricComponets = new SlaveVar_Float(0x32679, S_Float32Type, m_InitOptions_Reg, "Коэффициент"
                                                                                                                                                        + " умножающий"));
                            tmpGOV.AddVariable(tmpRezistorVarColorimetricComponets = new SlaveVar_Float(0x3267B, S_Float32Type, m_InitOptions_Reg, "Сопротивление"
                                                                                                                                                         + " резистора", "Ом"));
                            tmpGOV.AddVariable(tmpMaxIVarColorimetricComponets = new SlaveVar_Float(0x3267D, S_Float32Type, m_InitOptions_Reg, "Максимальный ток", "А"));
                            tmpGOV.AddVariable(tmpMinIVarColorimetricComponets = new SlaveVar_Float(0x3267F, S_Float32Type, m_InitOptions_Reg, "Минимальный ток", "А"));
                            tmpGOV.AddVariable(tmpMaxCriticalIVarColorimetricComponets = new SlaveVar_Float(0x32681, S_Float32Type, m_InitOptions_Reg, "Критический максимальный ток", "А"));
                            tmpGOV.AddVariable(tmpMinCriticalIVarColorimetricComponets = new SlaveVar_Float(0x32683, S_Float32Type, m_InitOptions_Reg, "Критический минимальный ток", "А"));
                            tmpGOV.AddVariable(tmpMaxDensityVarColorimetricComponets = new SlaveVar_Float(0x32685, S_Float32Type, m_InitOptions_Reg, "Максимальная шкала плотномера", "кг/м³"));
                            tmpGOV.AddVariable(tmpMinDensityVarColorimetricComponets = new SlaveVar_Float(0x32687, S_Float32Type, m_InitOptions_Reg, "Минимальная шкала плотномера", "кг/м³"));
                            tmpGOV.AddVariable(tmpDefDensityVarColorimetricComponets = new SlaveVar_Float(0x32689, S_Float32Type, m_InitOptions_Reg, "Плотность по умолчанию", "кг/м³"));
                            tmpGOV.AddVariable(tmpAddDensityVarColorimetricComponets = new SlaveVar_Float(0x3268B, S_Float32Type, m_InitOptions_Reg, "Добавочная плотность", "кг/м³"));
                            tmpGOV.AddVariable(tmpAddVarIColorimetricComponets = new SlaveVar_Float(0x3268D, S_Float32Type, m_InitOptions_Reg, "Коэффициент тока добавляющий", "А"));
                            tmpGOV.AddVariable(tmpMulVarIColorimetricComponets = new SlaveVar_Float(0x3268F, S_Float32Type, m_InitOptions_Reg, "Коэффициент тока умножающий"
                                                                                                                                                        ));
                            tmpGOV.AddVariable(tmpCurrentIVarColorimetricComponets = new SlaveVar_Float(0x32691, S_Float32Type, m_InitOptions_Reg, "Текущий измеренный ток", "А"));
                            tmpGOV.AddVariable(tmpErrorVarColorimetricComponets = new SlaveVar_Integer(0x32693, S_UInt16Type, m_InitOptions_Reg, "Номер ошибки"));


                            // Every default is set after the corresponding variable has been added
                            // to the group.
                            tmpTypeOfColorimetricComponent.SetMaxMinAndDefault(null, null, c_NotUsed);
                            tmpAddVarColorimetricComponets.SetMaxMinAndDefault(null, null, "0");
                            tmpMulVarColorimetricComponets.SetMaxMinAndDefault(null, null, "1");
                            tmpRezistorVarColorimetricComponets.SetMaxMinAndDefault(null, null, "39,2");
                            tmpMaxIVarColorimetricComponets.SetMaxMinAndDefault(null, null, "0,02");
                            tmpMinIVarColorimetricComponets.SetMaxMinAndDefault(null, null, "0,004");
                            tmpMaxCriticalIVarColorimetricComponets.SetMaxMinAndDefault(null, null, "0,022");
                            tmpMinCriticalIVarColorimetricComponets.SetMaxMinAndDefault(null, null, "0,0036");
                            tmpMaxDensityVarColorimetricComponets.SetMaxMinAndDefault(null, null, "1");
                            tmpMinDensityVarColorimetricComponets.SetMaxMinAndDefault(null, null, "0");
                            tmpDefDensityVarColorimetricComponets.SetMaxMinAndDefault(null, null, "3");
                            tmpAddDensityVarColorimetricComponets.SetMaxMinAndDefault(null, null, "0");
                            tmpAddVarIColorimetricComponets.SetMaxMinAndDefault(null, null, "0");
                            tmpMulVarIColorimetricComponets.SetMaxMinAndDefault(null, null, "1,0");

                            // The measured current and the error number are made read-only, while
                            // the rest keep the group's producer-only write right.
                            tmpCurrentIVarColorimetricComponets.SetReadWriteAccess(true, false);
                            tmpErrorVarColorimetricComponets.SetReadWriteAccess(true, false);


                            GroupsOfVariables.Add(tmpGOV);
                        }

                        #region  Таблицы линеаризации
                        // The linearization settings exist only from `C_VERSION_230` on and use
                        // their own counter starting at 0x32421. The main cursor is left
                        // untouched.
                        if (ver >= C_VERSION_230)
                        {
                            uint tmpStartAddr_LinearizationSettings = 0x32421;
                            m_LinearizationSettings = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddr_LinearizationSettings >> 16), "Таблицы линеаризации" + "\0" + "Настройки линеаризации");
                            m_LinearizationSettings.SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                            // Explicit code lists map 0 to flow-speed calibration and 1 to
                            // Reynolds calibration. The mode list adds code 2 for automatic table
                            // selection.
                            var tmpCalibrationModes = new SortedList<long, string>() { { 0, "по скорости потока" }, { 1, "по Рейнольдсу" } };
                            tmpStartAddr_LinearizationSettings = m_LinearizationSettings.AddVariable(new SlaveVar_Enums(tmpStartAddr_LinearizationSettings, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим калибровки", tmpCalibrationModes));

                            var tmpLinearizationModes = new SortedList<long, string>() { { 0, "Таблица 1" }, { 1, "Таблица 2" }, { 2, C_Protocol_Auto } };
                            tmpStartAddr_LinearizationSettings = m_LinearizationSettings.AddVariable(new SlaveVar_Enums(tmpStartAddr_LinearizationSettings, S_Enum_UInt16Type, m_InitOptions_Reg, "Режим линеаризации", tmpLinearizationModes));

                            // The sound speed used for switching tables defaults to 400. The
                            // Reynolds multiplier and exponent below get no defaults.
                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_LinearizationSettings, S_Float32Type, m_InitOptions_Reg, "Скорость звука для переключения таблиц");
                            tmpSlaveVarFloat.DefaultValueStr = "400";
                            tmpStartAddr_LinearizationSettings = m_LinearizationSettings.AddVariable(tmpSlaveVarFloat);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_LinearizationSettings, S_Float32Type, m_InitOptions_Reg, "Коэффициент расхода добавляющий 1");
                            tmpSlaveVarFloat.DefaultValueStr = "0";
                            tmpStartAddr_LinearizationSettings = m_LinearizationSettings.AddVariable(tmpSlaveVarFloat);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_LinearizationSettings, S_Float32Type, m_InitOptions_Reg, "Коэффициент расхода добавляющий 2");
                            tmpSlaveVarFloat.DefaultValueStr = "0";
                            tmpStartAddr_LinearizationSettings = m_LinearizationSettings.AddVariable(tmpSlaveVarFloat);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_LinearizationSettings, S_Float32Type, m_InitOptions_Reg, "Множитель по Рейнольдсу");
                            tmpStartAddr_LinearizationSettings = m_LinearizationSettings.AddVariable(tmpSlaveVarFloat);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_LinearizationSettings, S_Float32Type, m_InitOptions_Reg, "Показатель степени по Рейнольдсу");
                            tmpStartAddr_LinearizationSettings = m_LinearizationSettings.AddVariable(tmpSlaveVarFloat);

                            GroupsOfVariables.Add(m_LinearizationSettings);
                        }

                        // The eight flow-speed tables are built for every `ver` and continue the
                        // main cursor. Each table holds a point count followed by sixteen
                        // input/output float pairs.
                        m_TableOfAproxFlowSubgrp = new GroupOfVariables[8];
                        for (ushort i = 0; i < 8; i++)
                        {
                            // Two "\0" separators give a three-level name. Tables are numbered
                            // from 0 here, unlike the 1-based ray labels.
                            m_TableOfAproxFlowSubgrp[i] = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Таблицы линеаризации" + "\0" + "Линеаризация по скорости" + '\0' + "Таблица " + i);
                            m_TableOfAproxFlowSubgrp[i].SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                            tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Количество точек линеаризации");
                            // The default of 2 points together with the defaults below gives
                            // points (0,0) and (1,1), a straight identity line.
                            tmpSlaveVarInt.DefaultValueStr = "2";
                            tmpStartAddress = m_TableOfAproxFlowSubgrp[i].AddVariable(tmpSlaveVarInt);

                            for (int j = 0; j < 16; j++)
                            {
                                tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Вход  " + (j + 1), null, "N6");
                                // Only the second pair (`j == 1`) defaults to 1. All other inputs
                                // and outputs default to 0.
                                tmpSlaveVarFloat.DefaultValueStr = j == 1 ? "1" : "0";
                                tmpStartAddress = m_TableOfAproxFlowSubgrp[i].AddVariable(tmpSlaveVarFloat);

                                tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Выход " + (j + 1), null, "N6");
                                tmpSlaveVarFloat.DefaultValueStr = j == 1 ? "1" : "0";
                                tmpStartAddress = m_TableOfAproxFlowSubgrp[i].AddVariable(tmpSlaveVarFloat);
                            }
                            // Each speed table carries identifier 11. The Reynolds tables use 14,
                            // and the two flow tables use 12 and 13.
                            m_TableOfAproxFlowSubgrp[i].SetIdentifierOfSettingsDB(11);
                            GroupsOfVariables.Add(m_TableOfAproxFlowSubgrp[i]);
                        }

                            if (ver >= C_VERSION_230)
                            {
                                // Таблицы линеаризации по Рейнольдсу: 8 таблиц по 16 точек
                                uint tmpStartAddr_TableOfAproxReinoldcSubgrp = 0x3246E;
                                // Built only from `C_VERSION_230` on. One counter starting at
                                // 0x3246E runs through all eight Reynolds tables, so table i+1
                                // starts where table i ended.
                                m_TableOfAproxReinoldcSubgrp = new GroupOfVariables[8];

                                for (ushort i = 0; i < 8; i++)
                                {
                                    m_TableOfAproxReinoldcSubgrp[i] = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddr_TableOfAproxReinoldcSubgrp >> 16), "Таблицы линеаризации" + "\0" + "Линеаризация по Рейнольдсу" + '\0' + "Таблица " + i);
                                        // These tables are writable with the common-parameter right.
                                        m_TableOfAproxReinoldcSubgrp[i].SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                                        // The point count and every Reynolds/coefficient pair are
                                        // left without defaults.
                                        tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddr_TableOfAproxReinoldcSubgrp, S_UInt16Type, m_InitOptions_Reg, "Количество точек линеаризации");
                                        tmpStartAddr_TableOfAproxReinoldcSubgrp = m_TableOfAproxReinoldcSubgrp[i].AddVariable(tmpSlaveVarInt);

                                        for (int j = 0; j < 16; j++)
                                        {
                                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_TableOfAproxReinoldcSubgrp, S_Float32Type, m_InitOptions_Reg, "Рейнольдс  " + (j + 1), null, "N6");
                                            tmpStartAddr_TableOfAproxReinoldcSubgrp = m_TableOfAproxReinoldcSubgrp[i].AddVariable(tmpSlaveVarFloat);

                                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_TableOfAproxReinoldcSubgrp, S_Float32Type, m_InitOptions_Reg, "Коэффициент " + (j + 1), null, "N6");
                                            tmpStartAddr_TableOfAproxReinoldcSubgrp = m_TableOfAproxReinoldcSubgrp[i].AddVariable(tmpSlaveVarFloat);
                                        }
                                        m_TableOfAproxReinoldcSubgrp[i].SetIdentifierOfSettingsDB(14);
                                        GroupsOfVariables.Add(m_TableOfAproxReinoldcSubgrp[i]);
                                    }
                            }
                        #endregion

                        #region Таблицы коэффициентов
                        // From `C_VERSION_230` on the name has no suffix; below it ends in " 1".
                        // This table continues the main cursor after the speed tables.
                        m_TableOfKoeffFlowSubgrp = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16),
                            "Таблицы линеаризации" + "\0" + "Линеаризация по расходу" + (ver >= C_VERSION_230 ? "" : " 1"));
                        m_TableOfKoeffFlowSubgrp.SetReadWriteAccess(true, tmpAccesForSetCommonParams);


                        tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Количество точек линеаризации");
                        // A default of 16 uses every pair in the table.
                        tmpSlaveVarInt.DefaultValueStr = "16";
                        tmpStartAddress = m_TableOfKoeffFlowSubgrp.AddVariable(tmpSlaveVarInt);


                        // Sixteen ascending default flow points. Each is paired with a default
                        // coefficient of 1, so the untouched table applies no correction.
                        tmpIntsQ = new int[16] { 0, 1, 5, 10, 50, 100, 500, 1000, 2000, 3000, 5000, 10000, 20000, 30000, 50000, 100000 };
                        for (int i = 0; i < 16; i++)
                        {
                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Расход " + (i + 1), null, "N6");
                            tmpSlaveVarFloat.DefaultValueStr = tmpIntsQ[i].ToString();
                            tmpStartAddress = m_TableOfKoeffFlowSubgrp.AddVariable(tmpSlaveVarFloat);

                            tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Коэффициент " + (i + 1), null, "N6");
                            tmpSlaveVarFloat.DefaultValueStr = "1";
                            tmpStartAddress = m_TableOfKoeffFlowSubgrp.AddVariable(tmpSlaveVarFloat);
                        }
                        m_TableOfKoeffFlowSubgrp.SetIdentifierOfSettingsDB(12);
                        GroupsOfVariables.Add(m_TableOfKoeffFlowSubgrp);
                        #region Режим дублирования

                        // The duplication setting needs `C_VERSION_151014`. The autonomous-mode
                        // group and the second flow table are nested inside this check.
                        if (ver >= C_VERSION_151014)
                        {
                            tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
                                (ushort)(tmpStartAddress >> 16), "Настройки дублирования");
                            tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);
                            // The 32-bit enum uses labels for values 0..2 and defaults to the
                            // label "Отключен".
                            tmpSlaveENUM = new SlaveVar_Enums(tmpStartAddress, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Режим дублирования",
                                0,
                                new string[] { "Отключен", "Частичный", "Полный" });
                            tmpSlaveENUM.DefaultValueStr = "Отключен";
                            tmpStartAddress = tmpGOV.AddVariable(tmpSlaveENUM);

                            GroupsOfVariables.Add(tmpGOV);

                            // The autonomous-mode group is built only when `m_Applicable` is
                            // `Developer`.
                            if (m_Applicable == SoftwareApplicationEnum.Developer)
                            {
                                tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Автономный режим");
                                tmpGOV.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);

                                // In C#, `&` binds tighter than `|`, so this keeps the current
                                // segment and sets the register to 0x2409. In segment 3 that is
                                // 0x32409, right after PGA3 at 0x32408.
                                tmpStartAddress = tmpStartAddress & 0xFFFF0000 | 0x2409;// последний адрес 0x2408 = 9224
                                tmpVar = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Период измерений UFG в автономном режиме");
                                tmpStartAddress = tmpGOV.AddVariable(tmpVar);

                                tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt16Type, m_InitOptions_Reg, "Период вспомогательных измерений (P, T)");
                                tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarInt);

                                tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Флаг наличия внешнего питания");
                                tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarInt);

                                tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Количество периодов перед СТОПом");
                                tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarInt);

                                if (ver >= C_VERSION_230)
                                {
                                    tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Весовой коэффициент фильтра времени в автономном режиме");
                                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                                    // Moves the cursor forward by 4 after the filter weight, so
                                    // "Резерв 8" does not start directly after it.
                                    tmpStartAddress += 4;

                                    // Reserve slots 8..13 hold two unsigned 32-bit integers, then
                                    // four floats, all consecutive after the gap.
                                    tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Резерв 8");
                                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarInt);
                                    tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Резерв 9");
                                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarInt);
                                    tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Резерв 10");
                                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                                    tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Резерв 11");
                                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                                    tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Резерв 12");
                                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                                    tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Резерв 13");
                                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);
                                }
                                GroupsOfVariables.Add(tmpGOV);
                            }

                            if (ver >= C_VERSION_230)
                            {
                                // This table needs both `C_VERSION_151014` and `C_VERSION_230`. It
                                // uses its own counter from 0x3242D, so the main cursor is
                                // unaffected.
                                uint tmpStartAddr_TableOfKoeffFlowSubgrp2 = 0x3242D;
                                m_TableOfKoeffFlowSubgrp2 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddr_TableOfKoeffFlowSubgrp2 >> 16), "Таблицы линеаризации" + "\0" + "Линеаризация по расходу 2");
                                m_TableOfKoeffFlowSubgrp2.SetReadWriteAccess(true, tmpAccesForSetCommonParams);

                                tmpSlaveVarInt = new SlaveVar_Integer(tmpStartAddr_TableOfKoeffFlowSubgrp2, S_UInt16Type, m_InitOptions_Reg, "Количество точек линеаризации");
                                tmpSlaveVarInt.DefaultValueStr = "16";
                                tmpStartAddr_TableOfKoeffFlowSubgrp2 = m_TableOfKoeffFlowSubgrp2.AddVariable(tmpSlaveVarInt);

                                for (int i = 0; i < 16; i++)
                                {
                                    // Displayed with "N8" instead of the "N6" used by the first
                                    // flow table.
                                    tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_TableOfKoeffFlowSubgrp2, S_Float32Type, m_InitOptions_Reg, "Расход " + (i + 1), null, "N8");
                                    // Reuses the sixteen default flow points filled for the first
                                    // flow table, which is built before this block for every
                                    // `ver`.
                                    tmpSlaveVarFloat.DefaultValueStr = tmpIntsQ[i].ToString();
                                    tmpStartAddr_TableOfKoeffFlowSubgrp2 = m_TableOfKoeffFlowSubgrp2.AddVariable(tmpSlaveVarFloat);

                                    tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddr_TableOfKoeffFlowSubgrp2, S_Float32Type, m_InitOptions_Reg, "Коэффициент " + (i + 1), null, "N8");
                                    tmpSlaveVarFloat.DefaultValueStr = "1";
                                    tmpStartAddr_TableOfKoeffFlowSubgrp2 = m_TableOfKoeffFlowSubgrp2.AddVariable(tmpSlaveVarFloat);
                                }
                                m_TableOfKoeffFlowSubgrp2.SetIdentifierOfSettingsDB(13);
                                GroupsOfVariables.Add(m_TableOfKoeffFlowSubgrp2);
                            }
                        }
                        #endregion
                        #endregion
                    #endregion /* Пользовательские настройки */

                    #region Идентификация
                    // Identification restarts the cursor at 0x32600 and is read-only for everyone.
                    tmpStartAddress = 0x32600;
                    tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Идентификация");
                    tmpGOV.SetReadWriteAccess(true, false);

                    m_SerialNumberVar = new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Заводской номер УЗПР");
                    // The serial number may be 1..`uint.MaxValue` with a default of 1.
                    m_SerialNumberVar.SetMaxMinAndDefault(uint.MaxValue.ToString(), "1", "1");
                    tmpStartAddress = tmpGOV.AddVariable(m_SerialNumberVar);

                    // The chained assignment stores the variable both in `Var_FWVer1` and in the
                    // local that is passed to `AddVariable`.
                    Var_FWVer1 = tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Модель", null, "N2");
                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);

                    Var_FWVer2 = tmpSlaveVarFloat = new SlaveVar_Float(tmpStartAddress, S_Float32Type, m_InitOptions_Reg, "Версия метрологически значимой части ПО (МЗЧ ПО)", null, "N2");
                    tmpStartAddress = tmpGOV.AddVariable(tmpSlaveVarFloat);

                    // The checksum is shown in hexadecimal through the "X8" format.
                    tmpStartAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpStartAddress, S_UInt32Type, m_InitOptions_Reg, "Контрольная сумма МЗЧ ПО", null, "X8"));

                    // The hardware identifier uses the fixed address 0x38008, still segment 3 but
                    // far past the running sequence. Its returned address is ignored.
                    Var_HW_TypeID = tmpSlaveVarInt = new SlaveVar_Integer(0x38008, S_UInt32Type, m_InitOptions_Reg, "Идентификатор оборудования", null, "X8");
                    tmpGOV.AddVariable(tmpSlaveVarInt);

                    GroupsOfVariables.Add(tmpGOV);
                    #endregion

                    #region Настройка диагностики
                    // The diagnostics criteria exist only from `C_VERSION_150128` on.
                    if (ver >= C_VERSION_150128)
                    {
                        // All four fields are created at fixed addresses 0x35000..0x35005 whatever
                        // the role is. Only whether they are grouped below depends on the role.
                        m_Criteria_1 = new SlaveVar_Float(0x35000, S_Float32Type, m_InitOptions_Reg, C_ShortName_Criteria_1);
                        m_Criteria_1.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_Criteria_1, AutoUpdateAppEnum.AU_UserView);
                        m_Criteria_1.CellStoreType = SegmentCellType.Word;
                        m_Criteria_1.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);

                        m_Criteria_2 = new SlaveVar_Float(0x35002, S_Float32Type, m_InitOptions_Reg, C_ShortName_Criteria_2);
                        m_Criteria_2.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_Criteria_2, AutoUpdateAppEnum.AU_UserView);
                        m_Criteria_2.CellStoreType = SegmentCellType.Word;
                        m_Criteria_2.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);

                        // The first-stage gain resistance is in ohms, limited to 1..65535, with no
                        // default.
                        m_FirstGain_RG = new SlaveVar_Integer(0x35004, S_UInt16Type, m_InitOptions_Reg, C_ShortName_FirstGainRg, "Ом");
                        m_FirstGain_RG.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_FirstGainRg, AutoUpdateAppEnum.AU_UserView);
                        m_FirstGain_RG.SetMaxMinAndDefault("65535", "1", null);
                        m_FirstGain_RG.CellStoreType = SegmentCellType.Word;
                        m_FirstGain_RG.SetReadWriteAccess(true, tmpAccesForSetInclMeasuring3Param);

                        // The ray mask is displayed as four hexadecimal digits and is read-only.
                        m_SOSErrorsRaysMask = new SlaveVar_Integer(0x35005, S_UInt16Type, m_InitOptions_Reg, C_ShortName_SOSErrorsRaysMask, null, "X4");
                        m_SOSErrorsRaysMask.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(C_ShortName_SOSErrorsRaysMask, AutoUpdateAppEnum.AU_UserView);
                        m_SOSErrorsRaysMask.CellStoreType = SegmentCellType.Word;
                        m_SOSErrorsRaysMask.SetReadWriteAccess(true, false);

                        // The group is built only for the producer or `SupportService`. For other
                        // roles the four fields exist but belong to no group.
                        if (OnlyForProducer || m_Applicable == SoftwareApplicationEnum.SupportService)
                        {
                            tmpStartAddress = 0x35000;
                            tmpGOV = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(tmpStartAddress >> 16), "Настройка диагностики");
                            tmpGOV.SetReadWriteAccess(true, tmpAccesForSetExtendedParams);
                            tmpGOV.AddVariable(m_Criteria_1);
                            tmpGOV.AddVariable(m_Criteria_2);
                            // The gain is grouped only for the producer, and its write right is
                            // reset to `OnlyForProducer`, so it becomes writable within that
                            // group.
                            if (OnlyForProducer)
                            {
                                tmpGOV.AddVariable(m_FirstGain_RG);
                                m_FirstGain_RG.SetReadWriteAccess(true, OnlyForProducer);
                            }
                            tmpGOV.AddVariable(m_SOSErrorsRaysMask);
                            m_SOSErrorsRaysMask.SetReadWriteAccess(true, false);
                            GroupsOfVariables.Add(tmpGOV);
                        }
                    }
                    #endregion

                    #region Расширенная отладка
                    // This group is stored in a property and not added to `GroupsOfVariables`. It
                    // gathers objects that the blocks above already created.
                    GroupOfAdvancedDebugVars = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 111);
                    GroupOfAdvancedDebugVars.SetReadWriteAccess(true, OnlyForProducer);
                    // The same instances are shared with their original groups, not recreated. The
                    // channel count and offset come first, then the two criteria.
                    GroupOfAdvancedDebugVars.AddVariables(new ASlaveVariable[] { m_numOfChannelsVar, m_raysOffsetVar });
                    GroupOfAdvancedDebugVars.AddVariables(new ASlaveVariable[] { m_Criteria_1, m_Criteria_2 });
                    // The loops add 16 DelVal minima, 8 filtered sound speeds, 8 scan starts and 8
                    // scan sizes. With the twelve single additions that makes 50 references, and
                    // all arrays must already be filled.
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
                    // The ray-debug-mode integer appears only here. Register 0x31000 is shown as
                    // an enum in the debug group.
                    GroupOfAdvancedDebugVars.AddVariable(m_RayDebugModeMBVar);
                    GroupOfAdvancedDebugVars.AddVariable(m_RayNumberMBVar);
                    #endregion

                    #region Новый архив событий
                    // The event-archive window exists only from `C_VERSION_250` on.
                    if (ver >= C_VERSION_250)
                    {
                        tmpGOV = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Новый архив событий");
                        // Readable and writable by every role, with no password variable for
                        // writing the group.
                        tmpGOV.SetReadWriteAccess(true, true);
                        tmpGOV.PasswordVariableForWriteGroup = null;
                        // Header registers sit at fixed addresses 0x2700..0x2708. The date/time
                        // values are two registers apart (0x2701, 0x2703), and the 16-bit counts
                        // are one apart.
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x32700, S_UInt16Type, m_InitOptions_Reg, "Тип архива"));
                        tmpGOV.AddVariable(new SlaveVar_DateTime(0x32701, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Начальная дата/время интервала", null));
                        tmpGOV.AddVariable(new SlaveVar_DateTime(0x32703, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Конечная дата/время интервала", null));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x32705, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей"));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x32706, S_UInt16Type, m_InitOptions_Reg, "Начальный индекс архива"));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x32707, S_UInt16Type, m_InitOptions_Reg, "Кол-во элементов в архиве"));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x32708, S_UInt16Type, m_InitOptions_Reg, "Тип архива"));

                        // From the header's spacing each record takes 1+2+1+1+11 = 16 registers.
                        // Record 0 therefore fills 0x32709..0x32718 and record 1 starts at
                        // 0x32719.
                        uint tmpRecordAddress = 0x32709;
                        for (int rec = 0; rec < 2; rec++)
                        {
                            tmpRecordAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRecordAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Запись {0}. Индекс записи", rec)));
                            tmpRecordAddress = tmpGOV.AddVariable(new SlaveVar_DateTime(tmpRecordAddress, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, string.Format("Данные {0}. Дата/Время записи", rec), null));
                            tmpRecordAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRecordAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Запись {0}. Код события/уровень доступа", rec)));
                            tmpRecordAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRecordAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Запись {0}. Код параметра", rec)));
                            // Eleven 16-bit data words complete each record after its index,
                            // timestamp, event code and parameter code.
                            for (int item = 0; item < 11; item++)
                            {
                                tmpRecordAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRecordAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Запись {0}. Данные {1}", rec, item)));
                            }
                        }
                        tmpGOV.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                        GroupsOfVariables.Add(tmpGOV);
                    }
                    #endregion

                    #region Поиск сигнала по эталонному
                    // The reference-signal search exists only from `C_VERSION_260` on. All of its
                    // groups use fixed addresses in segment 3, are open to every role for writing
                    // and are flagged `DontRestore`.
                    if (ver >= C_VERSION_260)
                    {
                        tmpGOV = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Поиск сигнала по эталонному");
                        tmpGOV.SetReadWriteAccess(true, true);
                        tmpGOV.PasswordVariableForWriteGroup = null;
                        // The settings are words at 0x3000..0x3007. From 0x3008 come floats two
                        // registers apart, ending with the reserve at 0x301E, so the block reaches
                        // 0x301F.
                        tmpGOV.AddVariable(new SlaveVar_Enums(0x33000, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим поиска по шаблону", 0, new string[] { "Выкл", "ВКЛ" }));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x33001, S_UInt16Type, m_InitOptions_Reg, "Кол-во точек в эталонной осциллограмме"));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x33002, S_UInt16Type, m_InitOptions_Reg, "Уровень порога обнаружения сигнала,", "%"));
                        tmpGOV.AddVariable(new SlaveVar_Enums(0x33003, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Фильтрация по уровню сигнала ", 0, new string[] { "Выкл", "ВКЛ" }));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x33004, S_UInt16Type, m_InitOptions_Reg, "Допустимый уровень отклонения от идеальной амплитуды, %"));
                        tmpGOV.AddVariable(new SlaveVar_Integer(0x33005, S_UInt16Type, m_InitOptions_Reg, "Кол-во измерений для статистики"));
                        tmpGOV.AddVariable(new SlaveVar_Enums(0x33006, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Подстройка DELVAL", 0, new string[] { "Выкл", "ВКЛ" }));
                        tmpGOV.AddVariable(new SlaveVar_Enums(0x33007, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим работы АРУ", 0, new string[] { "по потоку", "против потока", "по минимальному", "в обоих направлениях" }));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x33008, S_Float32Type, m_InitOptions_Reg, "Коэффициент закона регулирования АРУ 1"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x3300A, S_Float32Type, m_InitOptions_Reg, "Коэффициент закона регулирования АРУ 2"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x3300C, S_Float32Type, m_InitOptions_Reg, "резерв_300C"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x3300E, S_Float32Type, m_InitOptions_Reg, "резерв_300E"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x33010, S_Float32Type, m_InitOptions_Reg, "резерв_3010"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x33012, S_Float32Type, m_InitOptions_Reg, "резерв_3012"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x33014, S_Float32Type, m_InitOptions_Reg, "резерв_3014"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x33016, S_Float32Type, m_InitOptions_Reg, "резерв_3016"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x33018, S_Float32Type, m_InitOptions_Reg, "резерв_3018"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x3301A, S_Float32Type, m_InitOptions_Reg, "резерв_301A"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x3301C, S_Float32Type, m_InitOptions_Reg, "резерв_301C"));
                        tmpGOV.AddVariable(new SlaveVar_Float(0x3301E, S_Float32Type, m_InitOptions_Reg, "резерв_301E"));
                        tmpGOV.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                        GroupsOfVariables.Add(tmpGOV);

                        uint tmpRefAddress;

                        tmpGOV = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Смещение подстройки DELVAL");
                        tmpGOV.SetReadWriteAccess(true, true);
                        tmpGOV.PasswordVariableForWriteGroup = null;
                        // Sixteen signed offsets, forward and backward per ray. They fill
                        // 0x33020..0x3302F if each takes one register.
                        tmpRefAddress = 0x33020;
                        for (int i = 1; i <= 8; i++)
                        {
                            tmpRefAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRefAddress, S_Int16Type, m_InitOptions_Reg, string.Format("Смещение Delval луча {0} по потоку", i)));
                            tmpRefAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRefAddress, S_Int16Type, m_InitOptions_Reg, string.Format("Смещение Delval луча {0} против потока", i)));
                        }
                        tmpGOV.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                        GroupsOfVariables.Add(tmpGOV);

                        tmpGOV = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Найденное значение DELVAL");
                        tmpGOV.SetReadWriteAccess(true, true);
                        tmpGOV.PasswordVariableForWriteGroup = null;
                        // Sixteen UInt32 values. If each spans two registers, as each Float32 here
                        // does, they fill 0x33030..0x3304F, just before the statistics at 0x33050.
                        tmpRefAddress = 0x33030;
                        for (int i = 1; i <= 8; i++)
                        {
                            tmpRefAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRefAddress, S_UInt32Type, m_InitOptions_Reg, string.Format("Значение Delval луча {0} по потоку", i)));
                            tmpRefAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRefAddress, S_UInt32Type, m_InitOptions_Reg, string.Format("Значение Delval луча {0} против потока", i)));
                        }
                        tmpGOV.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                        GroupsOfVariables.Add(tmpGOV);

                        tmpGOV = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Статистика фильтрации по уровню");
                        tmpGOV.SetReadWriteAccess(true, true);
                        tmpGOV.PasswordVariableForWriteGroup = null;
                        // Sixteen rejection percentages from 0x33050, forward and backward per
                        // ray, one unsigned word each.
                        tmpRefAddress = 0x33050;
                        for (int i = 1; i <= 8; i++)
                        {
                            tmpRefAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRefAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Процент отбракованных измерений луча {0} по потоку", i)));
                            tmpRefAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRefAddress, S_UInt16Type, m_InitOptions_Reg, string.Format("Процент отбракованных измерений луча {0} против потока", i)));
                        }
                        tmpGOV.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                        GroupsOfVariables.Add(tmpGOV);

                        tmpGOV = new GroupOfVariables(SegmentCellType.Word, (ushort)3, "Эталонная осциллограмма");
                        tmpGOV.SetReadWriteAccess(true, true);
                        tmpGOV.PasswordVariableForWriteGroup = null;
                        // Ninety signed reference-waveform points, laid out consecutively from
                        // 0x33100.
                        tmpRefAddress = 0x33100;
                        for (int i = 0; i < 90; i++)
                        {
                            tmpRefAddress = tmpGOV.AddVariable(new SlaveVar_Integer(tmpRefAddress, S_Int16Type, m_InitOptions_Reg, "Точка эталонной осциллограммы " + (i + 1)));
                        }
                        tmpGOV.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                        GroupsOfVariables.Add(tmpGOV);
                    }
                    #endregion
        }
        #endregion
    }
}
