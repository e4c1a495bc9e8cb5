/*
 * Describes one BP20 pressure-sensor variant as a register map for a Modbus slave. The constructor
 * fills the bit-label tables and the list of supported firmware. LoadVersion_2015 builds the
 * groups of variables (current values, analog and relay outputs, ranges, HART, passport data,
 * connection schedules) at linear addresses whose upper 16 bits give the group segment. The
 * IHasArchivesAndReports_v3 members turn archive requests into chains of tasks: a prepare task
 * finds the range of record indices for a date span, then per-record or batched read tasks are
 * built from that range. Two nested task classes handle the extended interval archive offered from
 * C_VER_4_12: one finds its records by date, the other writes channel, archive type and record
 * index and reads the record back in one combined exchange.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO.Ports;
using System.Linq;


using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.PS
{
    /// <summary>
    /// Gets the shared BP20 behaviour from Device_BP20Uni and adds archive and report support. The
    /// constructor only prepares label tables. The variable groups exist only after
    /// LoadVersion_2015 has run for the chosen firmware version.
    /// </summary>
    internal class Device_BP20_PS_M4x : Device_BP20Uni, IHasArchivesAndReports_v3
    {
        /// <summary>
        /// The display name, short name and GUID string go to the base constructor. The short name
        /// contains "PS BP-20", the substring that ReportDeviceInfo_BP20_PSm4.SetVersion looks for
        /// in a device identifier.
        /// </summary>
        internal const string C_DeviceName = "Датчик давления BP20 (М4х)";
        internal const string C_DeviceNameShort = "PS BP-20 M4x";
        internal const string C_DeviceGuidStr = "8CAE6501-17A6-47B4-A29B-E252EC857DA9";


        /// <summary>
        /// Adds nothing to the base reset. LoadVersion_2015 calls it before it rebuilds the
        /// control-register labels and the groups.
        /// </summary>
        protected override void ResetVariablesToNull()
        {
            base.ResetVariablesToNull();
        }

        /// <summary>
        /// Builds one group for event-triggered connection settings at 0x34060 and three schedule
        /// groups from 0x34070. All four sit in segment 3 (0x34060 &gt;&gt; 16 = 3), are readable
        /// and writable, and writes need writeParamsPasswordVar. rootGrpName is put in front of
        /// every group title.
        /// </summary>
        protected override void MakeGroup_ConnectionsSettings_Out(string rootGrpName, int verId, SoftwareApplicationEnum appInfo, List<ASlaveVariable> listOfExcludedFromSettingsReport)
        {
            // Works on a copy so that the label removed below affects only this connection mask.
            // m_ArchiveAlarmCodesBitsImpl itself stays intact for the current-values flags and the
            // archive record, which also use it.
            string[] tmpResArchCodeBitsArr = new string[m_ArchiveAlarmCodesBitsImpl.Length];
            for (int i = 0; i < m_ArchiveAlarmCodesBitsImpl.Length; i++)
            {
                tmpResArchCodeBitsArr[i] = m_ArchiveAlarmCodesBitsImpl[i];
            }

            // Clears the label at the slot GetFlagIndex gives for mask 0x20000, so that bit has no
            // label in the mask of alarms that start a connection.
            tmpResArchCodeBitsArr[SlaveDevice_v3.GetFlagIndex(0x20000)] = null;

            // The event labels are copied whole, with nothing removed.
            string[] tmpResEventsCodeBitsArr = new string[m_ArchiveEventCodesBitsImpl.Length];
            for (int i = 0; i < m_ArchiveEventCodesBitsImpl.Length; i++)
            {
                tmpResEventsCodeBitsArr[i] = m_ArchiveEventCodesBitsImpl[i];
            }

            // Running address: each AddVariable call returns the address the next variable takes,
            // so the order of the calls below fixes the register layout.
            UInt32 curConnVars_BeginAddress = 0x34060;
            GroupOfVariables tmpGroup_ConnSett = new GroupOfVariables(SegmentCellType.Word, (ushort)(curConnVars_BeginAddress >> 16), $"{rootGrpName}Выход на связь по событиям");
            tmpGroup_ConnSett.SetReadWriteAccess(true, true);
            tmpGroup_ConnSett.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            curConnVars_BeginAddress = tmpGroup_ConnSett.AddVariable(new SlaveVar_Flags(curConnVars_BeginAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных НС, инициирующих выход на связь",
                tmpResArchCodeBitsArr));
            curConnVars_BeginAddress = tmpGroup_ConnSett.AddVariable(new SlaveVar_Flags(curConnVars_BeginAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных тревог, инициирующих выход на связь",
                tmpResEventsCodeBitsArr));
            curConnVars_BeginAddress = tmpGroup_ConnSett.AddVariable(new SlaveVar_Enums(curConnVars_BeginAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Способ выхода на связь", 0, table_8_3_EnumOfLinkChannels));
            curConnVars_BeginAddress = tmpGroup_ConnSett.AddVariable(new SlaveVar_Flags(curConnVars_BeginAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Передаваемые группы данных", table_8_4_MaskOfDataGroups));
            curConnVars_BeginAddress = tmpGroup_ConnSett.AddVariable(new SlaveVar_Integer(curConnVars_BeginAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во суток, за которые передаётся архив Событий", null, null));
            // Leaves three addresses without a variable between the event-archive day count and
            // the interval-record count. The schedule blocks below keep the same gap.
            curConnVars_BeginAddress += 3;
            curConnVars_BeginAddress = tmpGroup_ConnSett.AddVariable(new SlaveVar_Integer(curConnVars_BeginAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Интервального архива для передачи", null, null));

            // Gap placed after each schedule block. The loop sets it to 6 before it is first
            // added, so the starting 4 never reaches an address.
            UInt32 per7Sch_len = 4;


            // The schedule blocks start at this fixed address, not where the event group ended.
            curConnVars_BeginAddress = 0x34070;

            // The event group is added before the schedules, so it comes before them in
            // GroupsOfVariables.
            GroupsOfVariables.Add(tmpGroup_ConnSett);

            // Three schedule groups with the same layout, numbered 1 to 3 in their titles. Each
            // block starts at the address AddVariable returned for the previous block's last field
            // plus per7Sch_len. For example, block 1 starts at 0x34070 and block 2 starts at that
            // returned address plus 6.
            for (int i = 1; i <= 3; i++)
            {
                GroupOfVariables tmpGroup_Sch = new GroupOfVariables(SegmentCellType.Word, (ushort)(curConnVars_BeginAddress >> 16), $"{rootGrpName}Расписание выхода на связь #" + i);
                tmpGroup_Sch.SetReadWriteAccess(true, true);
                tmpGroup_Sch.PasswordVariableForWriteGroup = writeParamsPasswordVar;

                // Each schedule block opens with a repeat-period field in the BP20_Conn encoding
                // of SlaveVar_TConnect. The block has no alarm or event masks.
                curConnVars_BeginAddress = tmpGroup_Sch.AddVariable(new SlaveVar_TConnect(curConnVars_BeginAddress, SlaveVar_TConnect.ValueTypes.BP20_Conn, "Повтор выхода на связь"));
                curConnVars_BeginAddress = tmpGroup_Sch.AddVariable(new SlaveVar_Enums(curConnVars_BeginAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Способ выхода на связь", 0, table_8_3_EnumOfLinkChannels));
                curConnVars_BeginAddress = tmpGroup_Sch.AddVariable(new SlaveVar_Flags(curConnVars_BeginAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Передаваемые группы данных", table_8_4_MaskOfDataGroups));
                curConnVars_BeginAddress = tmpGroup_Sch.AddVariable(new SlaveVar_Integer(curConnVars_BeginAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во суток, за которые передаётся архив Событий", null, null));
                // The same three-address gap as in the event group, kept in every schedule block.
                curConnVars_BeginAddress += 3;
                curConnVars_BeginAddress = tmpGroup_Sch.AddVariable(new SlaveVar_Integer(curConnVars_BeginAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Интервального архива для передачи", null, null));
                // Sets the gap between schedule blocks to 6 addresses, applied on the next line.
                per7Sch_len = 4 + 2;

                curConnVars_BeginAddress += per7Sch_len;

                GroupsOfVariables.Add(tmpGroup_Sch);

                // Each schedule gets settings-database identifier 3, the same as the event group
                // below. listOfExcludedFromSettingsReport is passed through unchanged.
                tmpGroup_Sch.SetIdentifierOfSettingsDB(3/*номер в CSS рендерере*/, listOfExcludedFromSettingsReport);
            }

            // The event group gets its identifier only after all three schedules are registered.
            tmpGroup_ConnSett.SetIdentifierOfSettingsDB(3, listOfExcludedFromSettingsReport);

        }

        /// <summary>
        /// Rebuilds the whole register map for firmware ver. It resets variables, reloads the
        /// control-register labels and creates the groups in a set order. Two final passes then
        /// walk every entry of GroupsOfVariables to mark listed addresses DontRestore. From
        /// C_VER_4_06 it also gives the enum at 0x3220F its value labels. Both passes run last, so
        /// they also reach groups made by base helpers.
        /// </summary>
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp)
        {
            // Set to true for every version this method loads, before the map is rebuilt.
            m_Fun_x17_available = true;

            ResetVariablesToNull();

            // Every control-register label is cleared first. Bits not named below then show no
            // label, and labels from an earlier load do not survive.
            for (int i = 0; i < m_ControlRegisterCodesImpl.Length; i++)
            {
                m_ControlRegisterCodesImpl[i] = null;
            }

            m_ControlRegisterCodesImpl[GetFlagIndex(2)] = "0 - архив средних значений, 1 - архив мгновенных значений";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x4000)] = "Аналоговый выход: 0 - выключен, 1 - включен";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x10000)] = "1 - вести журнал изменений параметров совместно с журналом событий (для совместимости)";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x20000)] = "Характеристика аналогового выхода: 0 - линейная , 1 - корнеизвлекающая";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x40000)] = "Характеристика аналогового выхода: 0 - прямая, 1 - обратная";
            m_ControlRegisterCodesImpl[GetFlagIndex(0x80000)] = "0 - низкий уровень ошибки выхода (3,7 мА или 0,3 В), 1 - высокий уровень ошибки выхода (22,5 мА или 2,5 В)";

            // Firmware 4.06 and later adds two control bits for the additional archive.
            if (ver >= C_VER_4_06)
            {
                m_ControlRegisterCodesImpl[GetFlagIndex(0x100000)] = "1 - вести доп. архив";
                m_ControlRegisterCodesImpl[GetFlagIndex(0x200000)] = "0 - доп. архив средних значений, 1 - доп. архив мгновенных значений";
            }

            // переопределяем базовую группу со значениями
            m_CurrentValues = MakeGroup_CurrentValues(ver, m_Applicable);
            // m_CurrentValues is the first group this method appends to GroupsOfVariables.
            GroupsOfVariables.Add(m_CurrentValues);

            MakeGroup_CommonSettings(ver, m_Applicable);
            // m_CommonSettings comes from MakeGroup_CommonSettings. When it is null, the
            // screen-scroll time and archive-period variables are simply not added.
            if (m_CommonSettings != null)
            {
                // These use fixed addresses instead of the running-address pattern, so
                // AddVariable's return value is ignored. Each UInt32 period takes two addresses
                // (0x31098 and 0x3109A).
                m_CommonSettings.AddVariable(new SlaveVar_Integer(0x31097u, S_UInt16Type, m_InitOptions_Reg, "Время автоматического листания экранов", "сек", null));
                m_CommonSettings.AddVariable(new SlaveVar_Integer(0x31098u, S_UInt32Type, m_InitOptions_Reg, "Период формирования интервального архива", "сек", null));
                if (ver >= C_VER_4_06)
                    m_CommonSettings.AddVariable(new SlaveVar_Integer(0x3109Au, S_UInt32Type, m_InitOptions_Reg, "Период формирования дополнительного архива", "сек", null));
            }

            // Labels for the 16-bit status word of the analog output at 0x3105D. Slots not set
            // here stay null.
            string[] tmpFlagsOfCurrentOut = new string[16];
            tmpFlagsOfCurrentOut[GetFlagIndex(0x01)] = "Нет питания";
            tmpFlagsOfCurrentOut[GetFlagIndex(0x02)] = "Выходная аналоговая величина меньше минимума";
            tmpFlagsOfCurrentOut[GetFlagIndex(0x04)] = "Выходная аналоговая величина больше максимума";
            tmpFlagsOfCurrentOut[GetFlagIndex(0x08)] = "Ошибка настроек";
            tmpFlagsOfCurrentOut[GetFlagIndex(0x10)] = "Ошибка преобразования";

            tmpFlagsOfCurrentOut[GetFlagIndex(0x4000)] = "Значение фиксировано";
            tmpFlagsOfCurrentOut[GetFlagIndex(0x8000)] = "Не установлен или отключен";

            // Analog-output settings sit in segment 3, matching addresses 0x310xx. The group is
            // readable and writable, and writes need writeParamsPasswordVar.
            m_CurrentOut_Settings = new GroupOfVariables(SegmentCellType.Word, (ushort)(0x3), "Аналоговый выход");
            m_CurrentOut_Settings.SetReadWriteAccess(true, true);
            m_CurrentOut_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            // Each Float32 takes two addresses (0x31052, 0x31054, 0x31056, 0x31058). The UInt16
            // enums and flags from 0x3105A take one address each.
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x31052u, S_Float32Type, m_InitOptions_Reg, "Мин. знач. переменной аналогового выхода", "МПа", null));
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x31054u, S_Float32Type, m_InitOptions_Reg, "Макс. знач. переменной аналогового выхода", "МПа", null));
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x31056u, S_Float32Type, m_InitOptions_Reg, "Смещение тока (напряжения) аналогового выхода", "мА (В)", null));
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x31058u, S_Float32Type, m_InitOptions_Reg, "Усиление аналогового выхода", null, null));
            // The register value is the index into this array: 0 selects the first label (direct
            // linear) and 3 the last (inverse root-extracting).
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Enums(0x3105Au, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Тип функции преобразования", 0, new string[] { "Прямая линейная", "Обратная линейная", "Прямая корнеизвлекающая", "Обратная корнеизвлекающая" }));
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Enums(0x3105Bu, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Уровень на выходе при ошибке", 0, new string[] { "Низкий (3,7мА или 0,37В)", "Высокий (22,1мА или 2,21В)" }));
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Enums(0x3105Cu, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Аналоговый выход включен", 0, new string[] { "Нет", "Да" }));
            m_CurrentOut_Settings.AddVariable(new SlaveVar_Flags(0x3105Du, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Статус аналогового выхода", tmpFlagsOfCurrentOut));
            GroupsOfVariables.Add(m_CurrentOut_Settings);

            // The relay group shares segment 3 and the same password rule as the analog output.
            GroupOfVariables tmpGroup_RelayOut = new GroupOfVariables(SegmentCellType.Word, (ushort)(0x3), "Релейные выходы");
            tmpGroup_RelayOut.SetReadWriteAccess(true, true);
            tmpGroup_RelayOut.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // One label table serves both relay logic words.
            string[] tmpFlags5a = new string[16];
            tmpFlags5a[GetFlagIndex(0x01)] = "0 - Выключен, 1 - Включен";
            tmpFlags5a[GetFlagIndex(0x02)] = "0 - нормально разомкнутый, 1 - нормально замкнутый";
            tmpFlags5a[GetFlagIndex(0x04)] = "0 - сработает при превышении, 1 - сработает при понижении";
            tmpFlags5a[GetFlagIndex(0x08)] = "В случае ошибки: 0 - не менять состояние, 1 - будет отключен";
            tmpFlags5a[GetFlagIndex(0x10)] = "В случае ошибки: 0 - не менять состояние, 1 - будет включен";

            // Each relay uses seven addresses: logic flags 1, setpoint 2, hysteresis 2 and a
            // UInt32 delay 2. That is why relay 2 starts at 0x31907 = 0x31900 + 7.
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Flags(0x31900u, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Логика релейного выхода 1", tmpFlags5a));
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Float(0x31901u, S_Float32Type, m_InitOptions_Reg, "Значение уставки для реле 1", "МПа", null));
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Float(0x31903u, S_Float32Type, m_InitOptions_Reg, "Гистерезис уставки 1", "МПа", null));
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Integer(0x31905u, S_UInt32Type, m_InitOptions_Reg, "Задержка включения реле 1", "сек", null));
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Flags(0x31907u, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Логика релейного выхода 2", tmpFlags5a));
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Float(0x31908u, S_Float32Type, m_InitOptions_Reg, "Значение уставки для реле 2", "МПа", null));
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Float(0x3190Au, S_Float32Type, m_InitOptions_Reg, "Гистерезис уставки 2", "МПа", null));
            tmpGroup_RelayOut.AddVariable(new SlaveVar_Integer(0x3190Cu, S_UInt32Type, m_InitOptions_Reg, "Задержка включения реле 2", "сек", null));

            GroupsOfVariables.Add(tmpGroup_RelayOut);

            MakeGroup_BluetoothSettings(ver, m_Applicable);

            MakeGroup_TechnologicGrpSettings(ver, m_Applicable);

            MakeGroup_ConnectionsSettings(ver, m_Applicable);

            // Range limits, temperatures and zero correction are Float32 values two addresses
            // apart, from 0x31800 to 0x31816, followed by two UInt16 words at 0x31818 and 0x31819.
            m_DiapSettings = new GroupOfVariables(SegmentCellType.Word, (ushort)0x3, "Настройки диапазонов");
            m_DiapSettings.SetReadWriteAccess(true, true);
            m_DiapSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31800u, S_Float32Type, m_InitOptions_Reg, "Предаварийный предел: мин. давление тревоги", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31802u, S_Float32Type, m_InitOptions_Reg, "Предаварийный предел: макс. давление тревоги", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31804u, S_Float32Type, m_InitOptions_Reg, "Аварийный предел: мин. давление тревоги", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31806u, S_Float32Type, m_InitOptions_Reg, "Аварийный предел: макс. давление тревоги", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31808u, S_Float32Type, m_InitOptions_Reg, "Гистерезис давления для тревоги", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x3180Au, S_Float32Type, m_InitOptions_Reg, "Минимальная температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x3180Cu, S_Float32Type, m_InitOptions_Reg, "Максимальная температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x3180Eu, S_Float32Type, m_InitOptions_Reg, "Договорная температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31810u, S_Float32Type, m_InitOptions_Reg, "Минимальное критическое давление датчика", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31812u, S_Float32Type, m_InitOptions_Reg, "Максимальное критическое давление датчика", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31814u, S_Float32Type, m_InitOptions_Reg, "Договорное давление", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x31816u, S_Float32Type, m_InitOptions_Reg, "Величина коррекции нуля", "МПа", null));

            // The filter coefficient is limited to 0..99 with a default of 2. SetMaxMinAndDefault
            // takes max, min and default in that order.
            SlaveVar_Integer tmpDigFiltIntVar = new SlaveVar_Integer(0x31818u, S_UInt16Type, m_InitOptions_Reg, "Коэффициент весового фильтра канала давления", null, null);
            tmpDigFiltIntVar.SetMaxMinAndDefault("99", "0", "2");
            m_DiapSettings.AddVariable(tmpDigFiltIntVar);

            // The register value indexes the unit list in order: 0 = Pa, 2 = MPa, 9 = atm.
            m_DiapSettings.AddVariable(new SlaveVar_Enums(0x31819u, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Единицы измерения давления", 0, new string[] { "Па", "кПа", "МПа", "кгс/см²", "кгс/м²", "мм.рт.ст", "мм.вод.ст.", "бар", "мбар", "атм" }));

            // The reserved Float32 words at 0x3181A–0x3181F appear only when OnlyForProducer is
            // true.
            if (OnlyForProducer)
            {
                m_DiapSettings.AddVariable(new SlaveVar_Float(0x3181Au, S_Float32Type, m_InitOptions_Reg, "Резерв", null, null));
                m_DiapSettings.AddVariable(new SlaveVar_Float(0x3181Cu, S_Float32Type, m_InitOptions_Reg, "Резерв", null, null));
                m_DiapSettings.AddVariable(new SlaveVar_Float(0x3181Eu, S_Float32Type, m_InitOptions_Reg, "Резерв", null, null));
            }

            // Settings-database identifier 4, with null passed where the other groups pass an
            // exclusion list.
            m_DiapSettings.SetIdentifierOfSettingsDB(4, null);
            GroupsOfVariables.Add(m_DiapSettings);

            MakeGroup_ManagePasswords(ver, swApp, false);

            // The HART group starts at 0x31A00. The passport group starts at 0x31820, just past
            // the producer-only reserve of the range group, which ends at 0x3181F.
            CreateGroup_HART(0x31A00);
            CreateGroup_Passport(0x31820);

            // Leaves this device with no autonomous-management register variable.
            m_Reg_ManageAutonomus = null;

            // теперь обработаем все созданные группы переменных: удаляем совпадающие переменные
            List<UInt32> tmpFoundedBeginAddr = new List<UInt32>();
            // Walks each group's list from the end, so RemoveAt does not shift variables that are
            // still to be checked.
            for (int i = 0; i < GroupsOfVariables.Count; i++)
            {
                for (int j = GroupsOfVariables[i].VariablesCount - 1; j >= 0; j--)
                {
                    if (tmpFoundedBeginAddr.Contains(GroupsOfVariables[i].VariablesList[j].LinearBeginAddress))
                    {
                        GroupsOfVariables[i].VariablesList.RemoveAt(j);
                    }
                }
            }

            // Addresses whose variables get DontRestore. The match is on LinearBeginAddress, so a
            // listed address that no variable starts at has no effect.
            SortedSet<UInt32> tmpUnusedVariables = new SortedSet<uint>();
            tmpUnusedVariables.Add(0x31014);
            tmpUnusedVariables.Add(0x31065);
            tmpUnusedVariables.Add(0x31075);
            tmpUnusedVariables.Add(0x31077);
            tmpUnusedVariables.Add(0x31200);
            tmpUnusedVariables.Add(0x31201);
            tmpUnusedVariables.Add(0x31202);
            // Runs after all groups exist, so variables at these addresses are marked whichever
            // group built them.
            for (int i = 0; i < GroupsOfVariables.Count; i++)
            {
                for (int j = 0; j < GroupsOfVariables[i].VariablesCount; j++)
                {
                    if (tmpUnusedVariables.Contains(GroupsOfVariables[i].VariablesList[j].LinearBeginAddress))
                    {
                        GroupsOfVariables[i].VariablesList[j].SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                    }
                }
            }

            if (ver >= C_VER_4_06)
            {
                // If the variable is missing or is not an enum, the cast gives null and no value
                // map is set.
                ASlaveVariable tmpVar = GetVariableByAddress(0x3220F, false);
                SlaveVar_Enums tmpVarE = tmpVar as SlaveVar_Enums;
                if (tmpVarE != null)
                {
                    // SortedList orders the codes by key whatever the insertion order. The
                    // capacity of 3 only presizes the list, which grows when the fourth and fifth
                    // entries are added. A repeated key would make Add throw.
                    SortedList<long, string> tmpValuesMap = new SortedList<long, string>(3);
                    tmpValuesMap.Add(0, "Нет операции");
                    tmpValuesMap.Add(5971, "Очистка архива данных");
                    tmpValuesMap.Add(101, "Очистка архива событий");
                    tmpValuesMap.Add(0x2915, "Очистка журнала изменений параметров");
                    tmpValuesMap.Add(0x3412, "Очистка дополнительного журнала");
                    tmpVarE.ValuesMap = tmpValuesMap;
                }
            }
        }

        /// <summary>
        /// Builds the current-values group in segment 4, matching addresses 0x400xx. The main
        /// variables are also kept in fields (temperature, pressure, alarm code, event flags,
        /// battery, device temperature, supply voltage, serial number) so other code can reach them
        /// without a lookup.
        /// </summary>
        private GroupOfVariables MakeGroup_CurrentValues(int ver, SoftwareApplicationEnum m_Applicable)
        {
            GroupOfVariables tmpRes = new GroupOfVariables(SegmentCellType.Word, (ushort)(0x4), "Текущие значения");
            //Float32_31_0 AChIn1
            tmpRes.AddVariable(m_Cv_T_C = new SlaveVar_Float(0x40004, S_Float32Type, m_InitOptions_Reg, "Температура", "°C"));
            //Float32_31_0 AChIn2
            tmpRes.AddVariable(m_Cv_Pabs_MPa = new SlaveVar_Float(0x40006, S_Float32Type, m_InitOptions_Reg, "Давление", "МПа"));
            //Float32_31_0 AChIn3
            tmpRes.AddVariable(new SlaveVar_Float(0x40008, S_Float32Type, m_InitOptions_Reg, "Давление до термокоррекции (линеаризованное)", null, null));
            //Float32_31_0 AbsPresShift
            tmpRes.AddVariable(new SlaveVar_Float(0x4000A, S_Float32Type, m_InitOptions_Reg, "Текущее давление термокорректирующего смещения", null, null));
            //Float32_31_0 AbsPress0
            tmpRes.AddVariable(new SlaveVar_Float(0x4000C, S_Float32Type, m_InitOptions_Reg, "Давление до коррекции нуля", null, null));
            //Float32_31_0 Kt
            tmpRes.AddVariable(new SlaveVar_Float(0x4000E, S_Float32Type, m_InitOptions_Reg, "Текущий коэффициент термокоррекции давления", null, null));
            //Uint32_31_0 TReal
            tmpRes.AddVariable(new SlaveVar_DateTime(0x40010, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время прибора", "yyyy.MM.dd HH:mm:ss"));
            //Flags AlarmCode
            m_Cv_AlarmCode = new SlaveVar_Flags(0x40014, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl);
            // Uses the full 32-label alarm table. The two accumulated alarm flag words at 0x4008D
            // and 0x4008F use the same table.
            tmpRes.AddVariable(m_Cv_AlarmCode);
            //Uint32_31_0 ProgCounter
            tmpRes.AddVariable(new SlaveVar_Integer(0x40016, S_UInt32Type, m_InitOptions_Reg, "Время работы", "сек", null));
            //Uint32_31_0 PausCounter
            tmpRes.AddVariable(new SlaveVar_Integer(0x40018, S_UInt32Type, m_InitOptions_Reg, "Время простоя", "сек", null));
            //Uint64_31_0 NumberMK
            tmpRes.AddVariable(new SlaveVar_Integer(0x4001A, S_UInt64Type, m_InitOptions_Reg, "Серийный номер МК", null, "X16"));
            //Uint32_31_0 IntNo
            tmpRes.AddVariable(m_Var_SerialNumber = new SlaveVar_Integer(0x4001E, S_UInt32Type, m_InitOptions_Reg, "Внутренний номер", null, null));
            //Float32_31_0 DeviceT
            tmpRes.AddVariable(m_Cv_DeviceT_C = new SlaveVar_Float(0x40020, S_Float32Type, m_InitOptions_Reg, "Температура прибора", "°C"));
            //Uint32_31_0 DeviceUp
            tmpRes.AddVariable(m_Cv_DeviceUsys = new SlaveVar_Integer(0x40022, S_UInt32Type, m_InitOptions_Reg, "Напряжение питания прибора", "мВ"));
            //Int32_31_0 CodeADCP
            tmpRes.AddVariable(new SlaveVar_Integer(0x40024, S_Int32Type, m_InitOptions_Reg, "Код АЦП канала давления ", null, null));
            //Int32_31_0 CodeADCN
            tmpRes.AddVariable(new SlaveVar_Integer(0x40026, S_Int32Type, m_InitOptions_Reg, "Код АЦП канала температуры", null, null));
            //Flags AlarmFlags
            m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(0x4007E, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl);
            // The current event word and the two accumulated event words at 0x40080 and 0x40082
            // share m_ArchiveEventCodesBitsImpl.
            tmpRes.AddVariable(m_Cv_AlarmsAndWarnings);
            //Flags Alarml
            tmpRes.AddVariable(new SlaveVar_Flags(0x40080, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленное состояние событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
            //Flags Alarmc
            tmpRes.AddVariable(new SlaveVar_Flags(0x40082, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленные изменения состояний событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
            //Uint32_31_0 ConnProg
            tmpRes.AddVariable(new SlaveVar_DateTime(0x0040084, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата и время последнего успешного выхода на связь", "yyyy.MM.dd HH:mm:ss"));
            //Uint16 Batlvl
            tmpRes.AddVariable(m_Cv_BatteryLevel = new SlaveVar_Integer(0x40088, S_UInt16Type, m_InitOptions_Reg, "Текущий заряд батареи", "%"));
            //B_4_x IPaddr
            tmpRes.AddVariable(new SlaveVar_IPAddress(0x40089, SlaveVar_IPAddress.ValueTypes.IpV4, "Собственный IP-адрес"));
            //Uint16 Vers
            tmpRes.AddVariable(new SlaveVar_Integer(0x4008B, S_UInt16Type, m_InitOptions_Reg, "Версия модема", "", null));
            //Enum16 SIM_Staus
            tmpRes.AddVariable(new SlaveVar_Enums(0x4008C, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Состояние SIM", 0, m_StatusSIM));
            //Flags Alarmn
            tmpRes.AddVariable(new SlaveVar_Flags(0x4008D, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленное состояние НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
            //Flags Alarmp
            tmpRes.AddVariable(new SlaveVar_Flags(0x4008F, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленные изменения НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
            //Uint32_31_0 CountGPRS
            tmpRes.AddVariable(new SlaveVar_Integer(0x40091, S_UInt32Type, m_InitOptions_Reg, "Общее кол-во попыток подключения", null, null));
            //Uint32_31_0 CountTLS
            tmpRes.AddVariable(new SlaveVar_Integer(0x40093, S_UInt32Type, m_InitOptions_Reg, "Кол-во неудачных попыток подключения", null, null));
            //Uint32_31_0 ЧасыItogo
            tmpRes.AddVariable(new SlaveVar_Integer(0x40095, S_UInt32Type, m_InitOptions_Reg, "Время работы модема от батареи", "сек", null));
            //Float32_31_0 SignalSratus
            tmpRes.AddVariable(new SlaveVar_Float(0x400A5, S_Float32Type, m_InitOptions_Reg, "Уровень сигнала на аналоговом выходе", "мА, В", null));
            tmpRes.AddVariable(new SlaveVar_Float(0x400A7, S_Float32Type, m_InitOptions_Reg, "Процент текущего выхода от диапазона", "%", null));

            // Readable but not writable: the second argument is false.
            tmpRes.SetReadWriteAccess(true, false);

            // Each AutoUpdateOptions takes the next index, which gives this order: temperature 0,
            // pressure 1, alarm code 2, events 3, battery 4, device temperature 5, supply voltage
            // 6. If m_Cv_BatteryLevel were null, device temperature would get 4 and supply voltage
            // 5.
            int curHeaderUserViewSetIndex = 0;
            // N2, N3 and N1 are .NET numeric formats with 2, 3 and 1 decimal places for
            // temperature, pressure and device temperature.
            m_Cv_T_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_T_C, AutoUpdateAppEnum.AU_All, "N2", curHeaderUserViewSetIndex++);
            m_Cv_Pabs_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_P_MPA, AutoUpdateAppEnum.AU_All, "N3", curHeaderUserViewSetIndex++);
            m_Cv_AlarmCode.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_AlarmCode, AutoUpdateAppEnum.AU_All, null, curHeaderUserViewSetIndex++);
            // The events-and-alarms word goes only to the header and the user view, not to every
            // auto-update target as AU_All does.
            m_Cv_AlarmsAndWarnings.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_AlarmsWarnings, AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView, null, curHeaderUserViewSetIndex++);
            if (m_Cv_BatteryLevel != null)
            {
                // The battery level goes to the user view only.
                m_Cv_BatteryLevel.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_BatLevel, AutoUpdateAppEnum.AU_UserView, null, curHeaderUserViewSetIndex++);
            }
            m_Cv_DeviceT_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_DeviceT, AutoUpdateAppEnum.AU_All, "N1", curHeaderUserViewSetIndex++);
            m_Cv_DeviceUsys.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Usys, AutoUpdateAppEnum.AU_All, null, curHeaderUserViewSetIndex++);

            return tmpRes;
        }

        // Настройки HART
        private void CreateGroup_HART(UInt32 curAddress)
        {
            GroupOfVariables tmpGroup;
            ASlaveVariable tmpVar;

            // Lays out the HART group from curAddress upward using the running-address pattern.
            // The segment is taken from the upper 16 bits (0x31A00 >> 16 = 3), and the cell type
            // comes from m_InitOptions_Reg.
            tmpGroup = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(curAddress >> 16), "Настройки HART");

            // The configuration-change counter is marked DontRestore, as are the mode word and the
            // producer reserves below.
            tmpVar = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Счетчик изменений конфигурации", null, null);
            curAddress = tmpGroup.AddVariable(tmpVar);
            tmpVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

            curAddress = tmpGroup.AddVariable(new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Идентификатор производителя + тип прибора", null, "X4"));
            curAddress = tmpGroup.AddVariable(new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Версия HART", 0, new string[] { "HART-5", "HART-7" }));

            // Preamble size is limited to 5..10 bytes, with a default of 5.
            tmpVar = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Размер преамбулы", "байт", null);
            curAddress = tmpGroup.AddVariable(tmpVar);
            tmpVar.SetMaxMinAndDefault("10", "5", "5");

            // Short address is limited to 0..63, with a default of 0.
            tmpVar = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Короткий адрес", null, null);
            curAddress = tmpGroup.AddVariable(tmpVar);
            tmpVar.SetMaxMinAndDefault("63", "0", "0");

            // The UInt32 build code is shown in hex with format X6 and takes two addresses.
            curAddress = tmpGroup.AddVariable(new SlaveVar_Integer(curAddress, S_UInt32Type, m_InitOptions_Reg, "Код сборки", null, "X6"));
            tmpVar = new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Режим", 0, new string[] { "Работа", "Настройка" });
            curAddress = tmpGroup.AddVariable(tmpVar);
            tmpVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

            // The three ASCII strings take length arguments of 8, 32 and 32. Each AddVariable
            // returns the address just past the string, so the next field follows it directly.
            curAddress = tmpGroup.AddVariable(new SlaveVar_String_ACSII(curAddress, (Byte)8, false, true, "Короткая метка"));
            curAddress = tmpGroup.AddVariable(new SlaveVar_String_ACSII(curAddress, (Byte)32, false, true, "Длинная метка"));
            curAddress = tmpGroup.AddVariable(new SlaveVar_String_ACSII(curAddress, (Byte)32, false, true, "Сообщения пользователя"));
            // Four reserve words are added only for OnlyForProducer. They come after the strings
            // and are never restored.
            if (OnlyForProducer)
            {
                tmpVar = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Резерв 2", null, null);
                curAddress = tmpGroup.AddVariable(tmpVar);
                tmpVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

                tmpVar = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Резерв 3", null, null);
                curAddress = tmpGroup.AddVariable(tmpVar);
                tmpVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

                tmpVar = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Резерв 4", null, null);
                curAddress = tmpGroup.AddVariable(tmpVar);
                tmpVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

                tmpVar = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Резерв 5", null, null);
                curAddress = tmpGroup.AddVariable(tmpVar);
                tmpVar.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
            }

            // Access and password are set after all variables are added. The group is writable
            // only with writeParamsPasswordVar.
            tmpGroup.SetReadWriteAccess(true, true);
            tmpGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            GroupsOfVariables.Add(tmpGroup);
        }

        // Паспортные данные
        private void CreateGroup_Passport(uint curAddress)
        {
            // Passport data from 0x31820 in segment 3, read-only. Fields follow one another
            // through the running address.
            GroupOfVariables group_passport = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, (ushort)(curAddress >> 16), "Паспортные данные");

            curAddress = group_passport.AddVariable(new SlaveVar_String_ACSII(curAddress, 32, false, true, "Наименование"));
            curAddress = group_passport.AddVariable(new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Тип", 0, new string[] { "Абсолютный", "Избыточный", "Дифференциальный" }));
            curAddress = group_passport.AddVariable(new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Тип погрешности", 0, new string[] { "Относительная", "Приведённая" }));
            curAddress = group_passport.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Погрешность", "%", "N3"));
            curAddress = group_passport.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Нижнее паспортное давление", "МПа"));
            curAddress = group_passport.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Верхнее паспортное давление", "МПа"));
            curAddress = group_passport.AddVariable(new SlaveVar_Integer(curAddress, S_UInt64Type, m_InitOptions_Reg, "Серийный номер ПП", null, null));
            // The release date is stored as DT_UNIX. The device clock and the Interval_2 record
            // times use DT_SpiGr instead.
            curAddress = group_passport.AddVariable(new SlaveVar_DateTime(curAddress, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Дата выпуска", "dd.MM.yyyy"));
            // The register value indexes the output-type list: 0 = RS485, 1 = 0,4-2 V, 2 = 4-20
            // mA.
            curAddress = group_passport.AddVariable(new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Тип выхода", 0, new string[] { "RS485", "0,4-2 В", "4-20 мА" }));

            group_passport.SetReadWriteAccess(true, false);

            GroupsOfVariables.Add(group_passport);
        }

        /// <summary>
        /// Sets the firmware list, the tools and every bit-label table. No variable groups exist
        /// until LoadVersion_2015 runs.
        /// </summary>
        public Device_BP20_PS_M4x()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort)
        {
            // инициализирующие установки самого верхнего уровня
            mp_SupportedFWVersions = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("4.5.1.0", C_VER_4_05), new KeyValuePair<string, int>("4.6.1.0", C_VER_4_06), new KeyValuePair<string, int>("4.12.1.0", C_VER_4_12) };
            List<SlaveDeviceSpecialInstruments> tmpList = new List<SlaveDeviceSpecialInstruments>();
            tmpList.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_BP20), true, new int[] { C_VER_4_05 }));
            tmpList.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormLoadSaveDeviceValues_v3), true, new int[] { C_VER_4_05 }));
            // The array is sized to exactly the number of tools collected.
            m_SpecialInstruments = new SlaveDeviceSpecialInstruments[tmpList.Count];
            tmpList.CopyTo(m_SpecialInstruments);

            m_UsedFWverIndex = 0;

            // 32 slots, one per bit of the 32-bit alarm code. The current-values flags, the
            // connection masks and both archive record layouts read this table.
            m_ArchiveAlarmCodesBitsImpl = new string[32];
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(1)] = "НС ПП: ошибка АЦП по каналу давления";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(2)] = "НС ПП: ошибка АЦП по каналу температуры";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(4)] = "НС ПП: залипание клавиатуры";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x10)] = "НС ПП: давление ниже рабочего диапазона (более 10%)";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x20)] = "НС ПП: давление выше рабочего диапазона (более 10%)";

            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x1000)] = "НС ПП: ошибка аналогового выхода";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x2000)] = "НС ПП: Напряжение на батарее слишком мало";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x4000)] = "НС ПП: ошибка настроек прибора (загружены по-умолчанию)";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x8000)] = "НС ПП: системный режим";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x10000)] = "Общий бит НС от ПП";

            // This label is the one cleared in the copy used for the connection-initiating alarm
            // mask.
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x20000)] = "Нет питания";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x40000)] = "Нет связи с ПП";

            // GetVariablesForArchiveRecord adds one duration variable for each labeled slot from
            // index 16 upward. Adding or removing a label in that range therefore changes the
            // Interval_2 record layout.
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x100000)] = "НС по температуре: Т > Tmax или T < Tmin";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x200000)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
            m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x80000000)] = "Общий бит НС";

            // 32 labels for the event and alarm word. They are used by the current-values flags
            // and the connection-initiating event mask.
            m_ArchiveEventCodesBitsImpl = new string[32];
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(1)] = "Режим работы от сети";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x10)] = "Давление выше предаварийной уставки макс. давления";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x20)] = "Давление ниже предаварийной уставки мин. давления";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x40)] = "Давление выше аварийной уставки макс. давления";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x80)] = "Давление ниже аварийной уставки мин. давления";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x100)] = "Уставка реле 1 сработала";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x200)] = "Реле 1 замкнуто";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x400)] = "Уставка реле 2 сработала";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x800)] = "Реле 2 замкнуто";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x100000)] = "Защита записи параметров включена";

            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x400000)] = "Ошибка LCD";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x800000)] = "Ошибка микросхемы часов";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x1000000)] = "Низкий уровень напряжения питания";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x2000000)] = "Низкий уровень заряда батареи";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x4000000)] = "Вскрытие корпуса";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x8000000)] = "Внешнее питание"; //инверсный бит - его показывать не нужно
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x10000000)] = "Ошибка аналогового выхода";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x20000000)] = "Ошибка м/с FLASH";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x40000000)] = "Ошибка м/с FRAM";
            m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x80000000)] = "Общий бит тревог";

            // Cleared before filling, so only the bits named below carry labels.
            for (int i = 0; i < m_TechnoControlRegisterCodesImpl.Length; i++)
                m_TechnoControlRegisterCodesImpl[i] = null;

            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x02)] = "Автономный";
            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x4)] = "Модем установлен";
            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x8)] = "Блютуз установлен";
            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x10)] = "Разрешить запись регистров по блютуз";
            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x20)] = "HART-протокол: 0 - ОТКЛ, 1 - ВКЛ";
            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x40)] = "Тип аналогового выхода: 0 - токовый выход 4-20 мА, 1 - потенциальный выход 0,4-2В";
            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x08000000)] = "Вкл. bluetooth при старте";
            m_TechnoControlRegisterCodesImpl[GetFlagIndex(0x10000000)] = "Вкл. модем при старте";


            // Labels for the display-screen mask. Unnamed slots stay null.
            m_TechnoDisplaysMask = new string[32];
            m_TechnoDisplaysMask[GetFlagIndex(0x8)] = "Температура";
            m_TechnoDisplaysMask[GetFlagIndex(0x10)] = "Давление";
            m_TechnoDisplaysMask[GetFlagIndex(0x400)] = "Нештатные ситуации";
            m_TechnoDisplaysMask[GetFlagIndex(0x800)] = "События и тревоги";
            m_TechnoDisplaysMask[GetFlagIndex(0x1000)] = "Общее время наработки с момента включения";
            m_TechnoDisplaysMask[GetFlagIndex(0x2000)] = "Время выключенного состояния прибора";
            m_TechnoDisplaysMask[GetFlagIndex(0x100000)] = "Напряжение питания прибора";
            m_TechnoDisplaysMask[GetFlagIndex(0x200000)] = "Остаток заряда батареи";
            m_TechnoDisplaysMask[GetFlagIndex(0x400000)] = "Дата/время последнего удачного соединения";
            m_TechnoDisplaysMask[GetFlagIndex(0x80000000)] = "Системные экраны";

            // An existing table_8_4_MaskOfDataGroups is reused: its slots are cleared and refilled
            // instead of being replaced.
            if (table_8_4_MaskOfDataGroups == null)
                table_8_4_MaskOfDataGroups = new string[32];
            else
            {
                for (int i = 0; i < table_8_4_MaskOfDataGroups.Length; i++)
                    table_8_4_MaskOfDataGroups[i] = null;
            }

            // These indices are used as they stand, not through GetFlagIndex. Slot 5 labels the
            // event archive and slot 9 the interval archive, and the slots in between stay null.
            table_8_4_MaskOfDataGroups[0] = "Текущие значения";
            table_8_4_MaskOfDataGroups[1] = "Настройки прибора";
            table_8_4_MaskOfDataGroups[2] = "Настройки выхода на связь";
            table_8_4_MaskOfDataGroups[3] = "Дополнительные данные (диагностика)";
            table_8_4_MaskOfDataGroups[5] = "Архив событий";
            table_8_4_MaskOfDataGroups[9] = "Интервальный архив";
        }

        /// <summary>
        /// Returns this device's report task, which accepts only identifiers of this sensor family.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new ReportDeviceInfo_BP20_PSm4(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Report task that reads the device identifier and version through the
        /// ReportDeviceInfo_VK_ReportServerId base.
        /// </summary>
        internal class ReportDeviceInfo_BP20_PSm4 : ReportDeviceInfo_VK_ReportServerId
        {
            public ReportDeviceInfo_BP20_PSm4(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, trBeginCallback, trDoneCallback, tag)
            { }

            /// <summary>
            /// Lets the base detect a version only for identifiers containing "PS BP-20".
            /// </summary>
            protected override void SetVersion(string deviceID, string nmzver, string mzver)
            {
                // Cleared first, so a null identifier or one without "PS BP-20" leaves no detected
                // version map.
                m_ParamsMapVersionDetected = null;

                if (deviceID == null)
                    return;

                if (deviceID.Contains("PS BP-20"))
                    base.SetVersion(deviceID, nmzver, mzver);
            }
        }

        #region ---------  отчетность и архивы ----------

        /// <summary>
        /// Each call returns a new task that reads data-archive information for this device.
        /// </summary>
        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new MyHPTask_ReadDataArchiveInfo_Uni(this, trBeginCallback, trDoneCallback, tag);
        }

        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        {
            // Two event archives are offered: changes and alarms, both selected by date and time.
            get { return m_SupportedEvents_after43; }
        }
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 = new EventTypeEnum[]
        {
                EventTypeEnum.Changes_ByDateTime,
                EventTypeEnum.Alarms_ByDateTime
        };

        /// <summary>
        /// Firmware below C_VER_4_12 offers only Interval_2. From 4.12 the extended Interval_3
        /// archive is listed as well. A new array is built on each call.
        /// </summary>
        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
        {
            get
            {
                ArchiveTypeEnum[] tmpRes = null;
                if (UsedFWVersionId < C_VER_4_12)
                    tmpRes = new ArchiveTypeEnum[] { ArchiveTypeEnum.Interval_2 };
                else
                    tmpRes = new ArchiveTypeEnum[] { ArchiveTypeEnum.Interval_2, ArchiveTypeEnum.Interval_3 };

                return tmpRes;
            }
        }

        /// <summary>
        /// Interval_2 is prepared by the event-archive info task with EventTypeEnum.IntervalData.
        /// Interval_3 is prepared by MyHPTask_ReadExtArchiveInfoByDate_fw412, which asks for
        /// journal 7. Any other type returns null.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            HighPriorityTask tmpRes = null;

            switch (_DataRecordType)
            {
                case ArchiveTypeEnum.Interval_2:
                    tmpRes = new MyHPTask_ReadEventArchiveInfoByDate_fw403(this, EventTypeEnum.IntervalData, _DataRecordType, dateBegin, dateEnd, trBeginCallback, trDoneCallback);
                    break;
                case ArchiveTypeEnum.Interval_3:
                    tmpRes = new MyHPTask_ReadExtArchiveInfoByDate_fw412(this, _DataRecordType, dateBegin, dateEnd, trBeginCallback, trDoneCallback);
                    break;
            }

            return tmpRes;
        }

        /// <summary>
        /// Builds a new group describing one archive record and returns its variable list. The
        /// group goes back as recordContainer so the caller holds the owner of those variables.
        /// Interval_3 uses a short layout at 0x36001–0x36008 with a 16-bit alarm code. Every other
        /// type uses the layout at 0x320xx with a 32-bit code and per-alarm durations.
        /// </summary>
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
        {
            GroupOfVariables tmpRes = new GroupOfVariables(SegmentCellType.Word, 3, 2);
            recordContainer = tmpRes;
            List<ASlaveVariable> varsList = null;
            SlaveVar_Float tmpVarP, tmpVarT;
            SlaveVar_Flags tmpVarCode;
            SlaveVar_DateTime tmpVarDT;
            SlaveVar_Integer tmpNSDurs = null;


            if (archiveType == ArchiveTypeEnum.Interval_3)
            {
                // List order matters here: MyHPTask_ReadExtIntervalDataRecordsImpl takes the
                // record index from entry 0 and the date/time from entry 1.
                SlaveVar_Integer tmpVarIndex = new SlaveVar_Integer(0x36001, S_UInt16Type, m_InitOptions_Reg, "Индекс записи", null, null);
                tmpVarDT = new SlaveVar_DateTime(0x36002, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Дата/время записи", null);
                tmpVarP = new SlaveVar_Float(0x36004, S_Float32Type, m_InitOptions_Reg, "Давление", "МПа", "G4");
                tmpVarT = new SlaveVar_Float(0x36006, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1");
                // Only slots 0–15 are copied because this alarm code word is UInt16.
                string[] alm16bitsStrs = new string[16];
                for (int i = 0; i < 16; i++)
                {
                    alm16bitsStrs[i] = m_ArchiveAlarmCodesBitsImpl[i];
                }
                tmpVarCode = new SlaveVar_Flags(0x36008, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Код нештатной ситуации", 0, alm16bitsStrs);

                tmpRes.AddVariable(tmpVarIndex);
                tmpRes.AddVariables(tmpVarDT);
                tmpRes.AddVariable(tmpVarP);
                tmpRes.AddVariable(tmpVarT);
                tmpRes.AddVariable(tmpVarCode);
                varsList = tmpRes.VariablesList;
                // All record variables are set to word cells and made read-only, in both layouts.
                for (int i = 0; i < varsList.Count; i++)
                {
                    varsList[i].CellStoreType = SegmentCellType.Word;
                    varsList[i].SetReadWriteAccess(true, false);
                }

                tmpVarP.ToolTip = "Р,\u00A0МПа";

                // The record index is read but hidden from display.
                tmpVarIndex.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
            }
            else
            {
                SlaveVar_Flags tmpVarArchFlags = null;

                // This date/time is at 0x02003, which is in segment 0, while the record values are
                // in segment 3.
                tmpVarDT = new SlaveVar_DateTime(0x02003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время записи", null);

                tmpRes.AddVariables(tmpVarDT);
                tmpRes.AddVariable(tmpVarP = new SlaveVar_Float(0x32021, S_Float32Type, m_InitOptions_Reg, "Давление (абс)", "МПа", "G4"));
                tmpRes.AddVariable(tmpVarT = new SlaveVar_Float(0x32023, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1"));
                tmpRes.AddVariable(tmpVarCode = new SlaveVar_Flags(0x32027, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код нештатной ситуации", 0, m_ArchiveAlarmCodesBitsImpl));
                tmpRes.AddVariable(new SlaveVar_Integer(0x32029, S_UInt16Type, m_InitOptions_Reg, "Количество точек", null, null));
                // Duration slots are tied to label indices: the slot at index bi uses address
                // 0x3202A + (bi − 16). Index 16 lands on 0x3202A and index 31 on 0x32039.
                // Addresses of unlabeled slots are skipped but still counted.
                UInt32 nsAddr = 0x3202A;
                for (int bi = 16; bi < m_ArchiveAlarmCodesBitsImpl.Length; bi++)
                {
                    if (!string.IsNullOrEmpty(m_ArchiveAlarmCodesBitsImpl[bi]))
                    {
                        tmpRes.AddVariable(new SlaveVar_Integer(nsAddr, S_UInt16Type, m_InitOptions_Reg, "Время НС (" + m_ArchiveAlarmCodesBitsImpl[bi] + ")", nsTimeMeasUnitStr, null));
                        // The variable at 0x32039, which is slot 31, is kept for the report flags
                        // set below.
                        if (nsAddr == 0x32039)
                        {
                            tmpNSDurs = tmpRes.VariablesList[tmpRes.VariablesList.Count - 1] as SlaveVar_Integer;
                        }
                    }
                    nsAddr++;
                }
                // The archive flags word follows directly after the last duration address,
                // 0x32039.
                tmpRes.AddVariable(tmpVarArchFlags = new SlaveVar_Flags(0x3203A, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl));

                varsList = tmpRes.VariablesList;
                for (int i = 0; i < varsList.Count; i++)
                {
                    varsList[i].CellStoreType = SegmentCellType.Word;
                    varsList[i].SetReadWriteAccess(true, false);
                }

                // One rescaler, built with 60 and 0, is shared by every duration variable of the
                // record.
                Rescaler_UnsignedInteger_MSB kno = new Rescaler_UnsignedInteger_MSB(60.0M, 0.0M);
                for (int i = 0; i < varsList.Count; i++)
                {
                    // Durations are picked by type and by the unit string nsTimeMeasUnitStr. The
                    // point count at 0x32029 has no unit and is not rescaled.
                    if (varsList[i] is SlaveVar_Integer && varsList[i].MeasUnitStr == nsTimeMeasUnitStr)
                    {
                        (varsList[i] as SlaveVar_Integer).MyRescaler = kno;
                    }
                }

                // The archive flags word is read but hidden.
                tmpVarArchFlags.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

                tmpVarP.ToolTip = "Ра,\u00A0МПа";
            }

            // Only the duration at 0x32039 is flagged for report sum and alarm duration. tmpNSDurs
            // stays null for Interval_3, and also when slot 31 has no label.
            if (tmpNSDurs != null)
            {
                tmpNSDurs.ToolTip = "tнс," + nsTimeMeasUnitStr;

                tmpNSDurs.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum | SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration;
            }
            tmpVarT.ToolTip = "T,\u00A0°C";
            tmpVarCode.ToolTip = "Код\u00A0НС";

            // These report roles apply in both layouts. The date/time marks the record time,
            // pressure and temperature are averaged, and the alarm code is combined with OR.
            tmpVarDT.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;
            tmpVarP.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            tmpVarT.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            tmpVarCode.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;

            return varsList;
        }

        /// <summary>
        /// Turns a finished prepare task into one read task per record. Only the first task has
        /// IsFirstRecord set. Returns null when error stays set, and an empty list when the
        /// prepared range holds no records.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            List<HighPriorityTask> tmpRes = new List<HighPriorityTask>();
            bool error = true;
            bool isFirstRecord = true;

            if (_ArchRecordType == ArchiveTypeEnum.Interval_2 || _ArchRecordType == ArchiveTypeEnum.Interval_3)
            {
                // For Interval_2 and Interval_3 the prepare task must be an
                // HPTask_ReadEventsArchiveInfo_UniReport_v3. Otherwise error stays true and null
                // is returned.
                if (completedPrepareTask is HPTask_ReadEventsArchiveInfo_UniReport_v3)
                {
                    error = false;
                    HPTask_ReadEventsArchiveInfo_UniReport_v3 tmpTask = completedPrepareTask as HPTask_ReadEventsArchiveInfo_UniReport_v3;
                    // Records are read over the half-open range [first, first + quantity). For
                    // example, first = 10 and quantity = 3 gives tasks for records 10, 11 and 12.
                    int firstRecNum = tmpTask.m_FirstIndexOfSubDiapazon;
                    int lastRecNum = tmpTask.m_QuantityOfRecords + tmpTask.m_FirstIndexOfSubDiapazon;
                    int endIndex = 0;
                    while (firstRecNum < lastRecNum)
                    {
                        HPTask_ReadSingleArchRecord_UniReport_v3 tmpRASA = null;
                        // Interval_2 records use a 3000 ms wait. Interval_3 records use 15000 ms
                        // and a range of exactly one record, n to n + 1.
                        if (_ArchRecordType == ArchiveTypeEnum.Interval_2)
                        {
                            tmpRASA = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
                        }
                        else
                        {
                            tmpRASA = new MyHPTask_ReadExtIntervalDataRecordsImpl(this, _ArchRecordType,
                                (ushort)(firstRecNum), (ushort)(firstRecNum + 1), varsForArchRecord, trBeginCallback, trDoneCallback, 15000, tag);
                        }
                        tmpRASA.RequestedRecordNumber = (uint)firstRecNum;
                        tmpRASA.IsFirstRecord = isFirstRecord;
                        tmpRes.Add(tmpRASA);
                        isFirstRecord = false;
                        firstRecNum++;
                        endIndex++;
                        // maxRecordsCnt caps the number of tasks. For example, 2 stops after
                        // records 10 and 11 even if more were found.
                        if (maxRecordsCnt != null && endIndex >= maxRecordsCnt.Value)
                            break;
                    }
                }
            }
            else
            {
                // Only Minute, Day and Month pass this check. The loop then advances by Day or
                // Month. Any other type that reaches the switch sets error and ends the loop, so
                // null is returned.
                error = (_ArchRecordType != ArchiveTypeEnum.Minute) && (_ArchRecordType != ArchiveTypeEnum.Day) && (_ArchRecordType != ArchiveTypeEnum.Month);
                while ((firstRecDT <= lastRecDT) && (!error))
                {
                    MyHPTask_ReadDataArchRecordImpl tmpRASA = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);

                    // Date-driven tasks select their record by RequestedRecordDateTime instead of
                    // a record number.
                    tmpRASA.RequestedRecordDateTime = firstRecDT;
                    tmpRASA.IsFirstRecord = isFirstRecord;
                    tmpRes.Add(tmpRASA);
                    isFirstRecord = false;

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
                        default: error = true; break;
                    }
                }
            }

            if (!error)
                return tmpRes;

            return null;
        }

        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // Event archives are prepared by date with ArchiveTypeEnum.NotSet, and the tag is
            // copied into the task.
            return new MyHPTask_ReadEventArchiveInfoByDate_fw403(this, _EventsRecordType, ArchiveTypeEnum.NotSet, dateBegin, dateEnd, trBeginCallback, trDoneCallback) { Tag = tag };
        }

        /// <summary>
        /// Splits the found event records into read tasks of at most five records each. Each task
        /// is created from the one before it, starting with the prepare task. Returns null when the
        /// prepare task is of another type or found no records.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            List<HighPriorityTask> tmpRes = null;

            HighPriorityTask tskPrepLastReadTask = eventArchInfoTaskRef;
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw403)
            {
                MyHPTask_ReadEventArchiveInfoByDate_fw403 tmpTskArch = eventArchInfoTaskRef as MyHPTask_ReadEventArchiveInfoByDate_fw403;
                if (tmpTskArch != null && tmpTskArch.m_QuantityOfRecords != 0)
                {
                    tmpRes = new List<HighPriorityTask>(tmpTskArch.m_QuantityOfRecords);

                    int curRecInd = tmpTskArch.m_FirstIndexOfSubDiapazon;
                    int curEndOfRecInd = curRecInd + tmpTskArch.m_QuantityOfRecords;
                    int curIndicesMax = 0;
                    int curEndIndicesMax = 0;
                    while (curRecInd < curEndOfRecInd)
                    {
                        // Batch size is min(remaining, 5). For example, first = 0 and quantity =
                        // 12 gives batches [0,5), [5,10) and [10,12).
                        curIndicesMax = curEndOfRecInd - curRecInd;
                        if (curIndicesMax > 5) curIndicesMax = 5;
                        curEndIndicesMax = curRecInd + curIndicesMax;
                        MyHPTask_ReadEventArchiveRecord_Impl_fw43 tskReadArchRec = new MyHPTask_ReadEventArchiveRecord_Impl_fw43(tskPrepLastReadTask, curRecInd, curEndIndicesMax);
                        tmpRes.Add(tskReadArchRec);
                        // The next batch is built from this task, so the tasks form a chain in
                        // index order.
                        tskPrepLastReadTask = tskReadArchRec;

                        curRecInd = curEndIndicesMax;
                    }
                }
            }

            return tmpRes;
        }
        #endregion

        #region class MyHPTask_ReadExtIntervalDataRecordsImpl : HPTask_ReadSingleArchRecord_UniReport_v3
        /// <summary>
        /// Reads one record of the extended interval archive. It writes the archive type with the
        /// channel, plus the record index, and reads the record back in one transaction.
        /// </summary>
        internal class MyHPTask_ReadExtIntervalDataRecordsImpl : HPTask_ReadSingleArchRecord_UniReport_v3
        {
            #region internals вариант использования - только одна запись
            /// <summary>
            /// One record per transaction. MaxTransactionsCount reports this same value.
            /// </summary>
            public const int C_MaxRecordsPerTr = 1;
            /// <summary>
            /// Retry limit used in ProcessAnswer: the task ends once m_retryCnt reaches 2.
            /// </summary>
            private readonly int m_MaxRetriesHPTr = 2;
            private IList<SubGroupWriteTask> m_RequestDataSubGrp;//блок записи данных для запроса архива с заданным номером записи
            private IList<SubGroupReadTask> m_ReadDataSubGrp;//блок чтения данных дял запроса архива с заданным номером записи
            private List<SlaveVar_DateTime> m_ReadRecordsTS;
            private List<SlaveVar_Integer> m_ReadRecords_Num;

            /// <summary>
            /// Half-open range [Begin, End). GetTasksForReadArchive_Data passes n and n + 1, and
            /// Begin is the index written into the request.
            /// </summary>
            private readonly UInt16 m_RequestRecNum_Begin;
            private readonly UInt16 m_RequestRecNum_End;
            #endregion

            public MyHPTask_ReadExtIntervalDataRecordsImpl(Device_BP20_PS_M4x src, ArchiveTypeEnum _ArchRecordType, UInt16 _RequestRecNum_Begin, UInt16 _RequestRecNum_End, IList<ASlaveVariable> varsForArchRecord, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback,
                int? userWaitAnswerTime_MS, object tag)
                : base(src, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS, tag)
            {
                m_RequestRecNum_Begin = _RequestRecNum_Begin;
                m_RequestRecNum_End = _RequestRecNum_End;
                // SubGroupReadTaskList is built with the argument 100, while m_ReadDataSubGrp
                // below uses C_MaxRecordsPerTr. Only m_ReadDataSubGrp[0] is used in the exchange.
                SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, 100, varsForArchRecord);
                TaskMaxTimeToLife_Sec = 15;

                // Write targets 0x36000 (type and channel) and 0x36001 (record index). Their
                // values are written again in WriteCommandToSndBuf before each request.
                KeyValuePair<ASlaveVariable, object>[] varAndValues = new KeyValuePair<ASlaveVariable, object>[]
                {
                    new KeyValuePair<ASlaveVariable,object>(new SlaveVar_Integer(0x36000, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Тип архива/номер канала", null, "X8"), (UInt16)(0)),
                    new KeyValuePair<ASlaveVariable, object>(new SlaveVar_Integer(0x36001, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Индекс записи", null, null), m_RequestRecNum_Begin),
                };

                IList<KeyValuePair<ASlaveVariable, object>> tmpUnusedVars;
                for (int i = 0; i < varAndValues.Length; i++)
                {
                    // Both request variables are made writable so the write subgroup can carry
                    // them.
                    varAndValues[i].Key.SetReadWriteAccess(true, true);
                }
                m_RequestDataSubGrp = SubGroupWriteTask.GetSubgroupsFromListOfVariables(src, varAndValues, out tmpUnusedVars);

                m_ReadRecordsTS = new List<SlaveVar_DateTime>();
                m_ReadRecords_Num = new List<SlaveVar_Integer>();
                // Relies on the Interval_3 layout from GetVariablesForArchiveRecord: entry 0 is
                // the record index and entry 1 the date/time.
                if (varsForArchRecord[0] != null)
                    m_ReadRecords_Num.Add(varsForArchRecord[0] as SlaveVar_Integer);
                if (varsForArchRecord[1] != null)
                    m_ReadRecordsTS.Add(varsForArchRecord[1] as SlaveVar_DateTime);
                m_ReadDataSubGrp = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, C_MaxRecordsPerTr, varsForArchRecord);
            }

            internal override int? MaxTransactionsCount
            {
                get { return MyHPTask_ReadExtIntervalDataRecordsImpl.C_MaxRecordsPerTr; }
            }

            /// <summary>
            /// Only transaction 0 sends anything. It puts a combined request in sndBuf and returns
            /// its byte count, or 0 when nothing was produced.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                int curTr = _trNumber;

                // Marks the device busy. ProcessAnswer clears the flag once the task ends.
                TaskSource.m_DeviceBusy = true;
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;

                Int32 dataToTransmit = 0;
                _FirstAnswerBlockSize = 0;

                // A negative transaction number is treated as 0.
                if (curTr < 0)
                    curTr = 0;
                bool res = false;
                if (curTr == 0)
                {
                    // Earlier values are cleared before the request, so a failed read leaves no
                    // stale record behind.
                    ValuesMapByLinearAddress = null;
                    for (int i = 0; (SingleRecVariables != null) && (i < SingleRecVariables.Count); i++)
                    {
                        SingleRecVariables[i].Reset();
                    }

                    // The type word is ChannelNum << 8 | 7. For example, channel 1 gives 0x0107.
                    // The value 7 matches the JournalId that
                    // MyHPTask_ReadExtArchiveInfoByDate_fw412 uses.
                    m_RequestDataSubGrp[0].Values[0] = (UInt16)(ChannelNum << 8 | 7u);
                    m_RequestDataSubGrp[0].Values[1] = m_RequestRecNum_Begin;
                    // In a Modbus read/write-multiple request the write is carried out before the
                    // read. This lets the index set here choose the record that the same answer
                    // returns.
                    res = ((SlaveDevice_UniModbus)TaskSource).MakeADU_ReadWriteMultipleRegs(globalTickMS, m_ReadDataSubGrp[0], m_RequestDataSubGrp[0], sndBuf, ref dataToTransmit, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = string.Format("Запись номера канала ({0}), типа архива ({1}) и номера запрашиваемой записи ({2})...",
                        ChannelNum, ArchRecordType, RequestedRecordNumber);
                    // Success is judged only by whether bytes were written into sndBuf.
                    res = dataToTransmit != 0;
                }
                if (!res)
                    return 0;

                return dataToTransmit;
            }

            /// <summary>
            /// Loads the answer into the record variables, then decides whether the task ends
            /// (newTrNumber = -1) or repeats transaction 0.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult tmpResult = TransactionResult.Undefined;

                if (receivedBytes == 0)
                    tmpResult = TransactionResult.NoAnswer;
                if (newTrNumber == 0)
                {
                    tmpResult = TaskSource.LoadDataFromBuf_TSAFE(m_ReadDataSubGrp[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                    if (tmpResult == TransactionResult.Done)
                    {
                        // Record time and number are taken from list entries 1 and 0, which the
                        // constructor stored.
                        ReadedRecordDateTime = m_ReadRecordsTS[0].VariableValue;
                        ReadedRecordNumber = (UInt32)m_ReadRecords_Num[0].GetAsInt64;

                        // Formatted values are keyed by linear address, and only for variables
                        // that actually loaded.
                        ValuesMapByLinearAddress = new SortedList<uint, string>();
                        for (int i = 0; i < SingleRecVariables.Count; i++)
                        {
                            if (SingleRecVariables[i].IsLoaded)
                                ValuesMapByLinearAddress[SingleRecVariables[i].LinearBeginAddress] = SingleRecVariables[i].GetFormattedValue();
                        }
                        this.UpdateVirtualVariablesValues(SingleRecVariables);
                    }
                }

                // Done ends the task and resets the retry count.
                if (tmpResult == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    newTrNumber = -1;
                }
                else if (tmpResult == TransactionResult.Undefined ||
                    tmpResult == TransactionResult.InvalidPassword ||
                    tmpResult == TransactionResult.PasswordIsOutOfDate ||
                    tmpResult == TransactionResult.ArchiveRecordNotPresented)
                {
                    // Undefined, password errors and a missing record end the task without a
                    // retry.
                    newTrNumber = -1;
                }
                else
                {
                    // Any other result is retried, since newTrNumber is left unchanged. With
                    // m_MaxRetriesHPTr = 2, the second failure ends the task.
                    m_retryCnt++;

                    if ((m_retryCnt >= m_MaxRetriesHPTr) || ((tmpResult != TransactionResult.NoAnswer) && (m_retryCnt > 1)))
                    {
                        newTrNumber = -1;
                    }
                }

                // Busy is cleared only when the task ends, matching the set in
                // WriteCommandToSndBuf.
                if (newTrNumber < 0)
                {
                    TaskSource.m_DeviceBusy = false;
                }

                return tmpResult;
            }

            protected override void UpdateVirtualVariablesValues(IList<ASlaveVariable> _SingleRecVariables)
            {
                //не переопределяем метод - поскольку для данного устройства вирт. переменных в архиве событий не используем.
            }
        }
        #endregion

        #region class MyHPTask_ReadExtArchiveInfoByDate_fw412 : MyHPTask_ReadEventArchiveInfoByDate_fw403
        /// <summary>
        /// Date-range lookup for the extended archive. It reuses the fw403 event-archive lookup but
        /// targets journal 7 and waits longer for answers.
        /// </summary>
        internal class MyHPTask_ReadExtArchiveInfoByDate_fw412 : MyHPTask_ReadEventArchiveInfoByDate_fw403
        {
            public MyHPTask_ReadExtArchiveInfoByDate_fw412(SlaveDevice_UniModbus src, ArchiveTypeEnum _DataRecordType, DateTime dateTime_Begin, DateTime dateTime_end,
               TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback)
                : base(src, EventTypeEnum.IntervalData, _DataRecordType, dateTime_Begin, dateTime_end, trBeginCallback, trDoneCallback)
            {
                // The base has already filled m_WriteSettings. The first UInt16 value in it is
                // replaced by JournalId so the request names journal 7. If there is no UInt16
                // value, nothing changes.
                this.JournalId = 7;
                if ((this.m_WriteSettings != null) && (m_WriteSettings.Values != null))
                {
                    for (int i = 0; i < m_WriteSettings.Values.Count; i++)
                    {
                        if (m_WriteSettings.Values[i] is UInt16)
                        {
                            m_WriteSettings.Values[i] = this.JournalId;
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Builds the request through the base, then replaces the wait time.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                // The base call fills the buffer and every out parameter first. Only the wait time
                // is changed afterwards.
                int tmpRes = base.WriteCommandToSndBuf(globalTickMS, ref _trNumber, sndBuf, out _MaxWaitAnswer_MS, out _FirstAnswerBlockSize, out trDescr);
                // увеличим таймаут ожидания ответа
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS + 15000;

                return tmpRes;
            }
        }

        #endregion
    }
}
