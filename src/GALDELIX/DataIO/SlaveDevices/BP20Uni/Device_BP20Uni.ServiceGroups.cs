/*
 * Builds the BP20 register map as groups of slave variables. Each MakeGroup method creates
 * variables at fixed register addresses, sets read and write access, attaches
 * writeParamsPasswordVar as the write password and marks some variables DontRestore. It then adds
 * the group to GroupsOfVariables, sometimes only under OnlyForProducer, createGroup or a firmware
 * version check. Several variables are also stored in fields, so other members of the class can
 * reach them. The connection methods chain addresses through the value AddVariable returns and
 * share one exclusion list that is passed to SetIdentifierOfSettingsDB only after every group is
 * built. The nested SlaveVar_Shedule_BP20 holds a four-byte schedule value, turns it into readable
 * text and moves it between byte buffers.
 */
#region Using directives
using System;
using System.Collections.Generic;
#endregion


namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Базовый класс для всех подключающихся УСПД
    /// </summary>
    internal abstract partial class Device_BP20Uni : SlaveDevice_UniModbus
    {
        /// <summary>
        /// Конфигурирование группы регистров "Технологические параметры"
        /// </summary>
        protected GroupOfVariables MakeGroup_TechnologicGrpSettings(int verId, SoftwareApplicationEnum appInfo)
        {
            // Filled while the group is built and handed to SetIdentifierOfSettingsDB at the end,
            // so any variable meant for it must be added before that call.
            List<ASlaveVariable> listOfExcludedFromSettingsReport = new List<ASlaveVariable>();
            // [BP20] 200720..0x3340 Технологические параметры
            GroupOfVariables varOfGrp = new GroupOfVariables(SegmentCellType.Word, 3, "Технологические параметры");
            // Access is opened at group level; single variables below narrow it again, such as the
            // reset commands, which are made write-only.
            varOfGrp.SetReadWriteAccess(true, true);
            // Stores whatever writeParamsPasswordVar holds at this moment, so that field has to be
            // assigned before this method runs. The same password variable protects the connection
            // groups and is placed in the password group by MakeGroup_ManagePasswords.
            varOfGrp.PasswordVariableForWriteGroup = writeParamsPasswordVar;


            // Kept only in a local, so after this method the group is the only way to reach this
            // variable.
            SlaveVar_Integer vPollingInterval = new SlaveVar_Integer(200721, S_UInt32Type, m_InitOptions_Reg, "Период опроса ПП", "мс");
            varOfGrp.AddVariable(vPollingInterval);

            // Assigned to a field so other members of the class can use the same variable object
            // that sits in the group; calling the method again replaces it.
            Var_IspAddress = new SlaveVar_Integer(200723, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес ПП");
            varOfGrp.AddVariable(Var_IspAddress);

            // Also stored in a field, like the address above, so the group and the rest of the
            // class share one variable object.
            Var_SplashActiveTime = new SlaveVar_Integer(200728, S_UInt16Type, m_InitOptions_Reg, "Время активности заставки", "с");
            varOfGrp.AddVariable(Var_SplashActiveTime);

            // Var_EnableTransport is not created here: the group gets whatever the field already
            // holds, so the code that assigns it must run first.
            varOfGrp.AddVariable(Var_EnableTransport);

            SlaveVar_Integer vInsideNumber = new SlaveVar_Integer(200799, S_UInt32Type, m_InitOptions_Reg, "Внутренний номер");
            varOfGrp.AddVariable(vInsideNumber);
            // Listed for exclusion from the settings report and flagged DontRestore; the |= adds
            // the flag without clearing any flags the variable already has.
            listOfExcludedFromSettingsReport.Add(vInsideNumber);
            vInsideNumber.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            // [BP20] 200817..0x3350 Интервал опроса ПП в автономном режиме
            varOfGrp.AddVariable(
                new SlaveVar_Integer(200817, S_UInt32Type, m_InitOptions_Reg, "Интервал опроса ПП в автономном режиме", "мс")
                );

            // [BP20] 200819..0x3354 Интервал формирования записи архива
            varOfGrp.AddVariable(
                new SlaveVar_Integer(200819, S_UInt32Type, m_InitOptions_Reg, "Интервал формирования записи архива", "мс")
                );

            // [BP20] 200821..0x3358 Технологический регистр управления (B1..B10)
            varOfGrp.AddVariable(
                Var_TechnoSettingsReg = new SlaveVar_Flags(200821, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Технологический регистр управления", m_TechnoControlRegisterCodesImpl)
                );

            // [BP20] 200823..0x335C Ёмкость батареи
            varOfGrp.AddVariable(
                new SlaveVar_Float(200823, S_Float32Type, m_InitOptions_Reg, "Ёмкость батареи", "мА•час")
                );

            // [BP20] 200825..0x3360 Израсходованная ёмкость батареи
            SlaveVar_Float vVar_BattIspCap = new SlaveVar_Float(200825, S_Float32Type, m_InitOptions_Reg, "Израсходованная ёмкость батареи", "мА•час");
            // The consumed battery capacity is added like the other settings but flagged
            // DontRestore right after, unlike the plain capacity above it.
            varOfGrp.AddVariable(vVar_BattIspCap);
            vVar_BattIspCap.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            // [BP20] 200827..0x3364 Среднее потребление прибора, мА
            SlaveVar_Float vVar_AverCurrCons_mA = new SlaveVar_Float(200827, S_Float32Type, m_InitOptions_Reg, "Среднее потребление прибора, мА", "мА");
            // Average consumption gets the same DontRestore treatment as the consumed capacity,
            // but it is not put on the exclusion list.
            varOfGrp.AddVariable(vVar_AverCurrCons_mA);
            vVar_AverCurrCons_mA.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            // [BP20] 200829..0x3368 Управление питанием
            SlaveVar_Enums vPowerMode = new SlaveVar_Enums(200829, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Управление питанием", 0, new string[]
			{
				"Рабочий режим",
				"Режим энергосбережения"
			});
            // The power mode register is a two-label enum and is also kept out of restore.
            varOfGrp.AddVariable(vPowerMode);
            vPowerMode.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            // [BP20] 200831..0x336C Маска скрытия экранов (рабочие варианты B1..B7)
            varOfGrp.AddVariable(
                new SlaveVar_Flags(200831, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска скрытия экранов", m_TechnoDisplaysMask)
                );


            // [BP20] 204858..0x3FFA Сброс счётчиков
            SortedList<long, string> tblOfResetOper_C806H = new SortedList<long, string>(3);
            // Maps the raw value written to the register to a label; 0x0000 is the idle value and
            // only the codes listed here have text.
            tblOfResetOper_C806H.Add(0x0000, "Нет операции");
            tblOfResetOper_C806H.Add(0x0004, "Сброс счетчиков");
            // Built from the SortedList rather than a string array, so only the listed raw codes
            // are labelled.
            SlaveVar_Enums vResetCounters = new SlaveVar_Enums(204858, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Сброс счётчиков", tblOfResetOper_C806H);
            varOfGrp.AddVariable(vResetCounters);
            // A command register: reading is switched off and only writing is allowed, which
            // overrides the group's read/write setting.
            vResetCounters.SetReadWriteAccess(false, true);
            vResetCounters.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            // [BP20] 205327..0x3FFF Очистка архивов
            SortedList<long, string> tblOfResetOper_C80FH = new SortedList<long, string>(3);
            // A SortedList orders its keys numerically, so the labels are kept as 0x0000, 0x0065,
            // 0x1753, 0x2915 no matter the insertion order. The initial capacity of 3 simply grows
            // to hold the fourth entry.
            tblOfResetOper_C80FH.Add(0x0000, "Нет операции");
            tblOfResetOper_C80FH.Add(0x1753, "Очистка архива данных");
            tblOfResetOper_C80FH.Add(0x0065, "Очистка архива событий");
            tblOfResetOper_C80FH.Add(0x2915, "Очистка журнала изменений параметров");
            // Uses the same pattern as the counter reset: a 16-bit enum backed by the raw-code
            // table.
            SlaveVar_Enums vResetArchives = new SlaveVar_Enums(205327, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Очистка архивов", tblOfResetOper_C80FH);
            varOfGrp.AddVariable(vResetArchives);
            // Made write-only and kept out of restore, so a saved settings set never replays an
            // archive clear.
            vResetArchives.SetReadWriteAccess(false, true);
            vResetArchives.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            // [BP20] Это запись заводского серийного номера БП20 (кроме Серии)
            if (appInfo == SoftwareApplicationEnum.Developer || appInfo == SoftwareApplicationEnum.FirstTune)
            {
                // Only the Developer and FirstTune applications create these two strings; in any
                // other application m_OemString and m_Var_OemSerialNumber keep whatever value they
                // held before this call.
                m_OemString = new SlaveVar_String_ACSII(200839, 12, false, true, "OEM string");
                varOfGrp.AddVariable(m_OemString);
                m_OemString.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                // Both OEM strings are excluded from the settings report and from restore, so they
                // never travel between devices through saved settings.
                listOfExcludedFromSettingsReport.Add(m_OemString);

                // [BP20] Серийный номер БП20 (кроме Серии)
                m_Var_OemSerialNumber = new SlaveVar_String_ACSII(200845, 20, false, true, "OEM serial number");
                varOfGrp.AddVariable(m_Var_OemSerialNumber);
                m_Var_OemSerialNumber.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                listOfExcludedFromSettingsReport.Add(m_Var_OemSerialNumber);
            }
            // The group is registered here only for the producer; otherwise it is still built and
            // returned, and the caller decides what to do with it.
            if (OnlyForProducer)
            {
                GroupsOfVariables.Add(varOfGrp);
            }

            // Called after the optional OEM block, so the exclusion list already holds the OEM
            // variables when they were created.
            varOfGrp.SetIdentifierOfSettingsDB(2, listOfExcludedFromSettingsReport);

            // Always returns a non-null group, whatever OnlyForProducer is.
            return varOfGrp;
        }

        /// <summary>
        /// Конфигурирование групп регистров "Управление паролями"
        /// </summary>
        protected void MakeGroup_ManagePasswords(int verId, SoftwareApplicationEnum appInfo, bool createGroup = false)
        {
            // [BP20] 258050..0x3F02 Уровень доступа для нового пароля
            m_AccessLevel_newPwd = new SlaveVar_Integer(258050, S_UInt32Type, m_InitOptions_Reg, "Уровень доступа для нового пароля");

            // [BP20] 258052..0x3F04 Новый пароль заданного уровня
            m_NewPassword1 = new SlaveVar_Integer(258052, S_UInt32Type, m_InitOptions_Reg, "Новый пароль заданного уровня");

            // [BP20] 258054..0x3F06 Подтверждение нового пароля при записи
            m_NewPassword2 = new SlaveVar_Integer(258054, S_UInt32Type, m_InitOptions_Reg, "Подтверждение нового пароля при записи");

            // [BP20] 258076..0x3F1C Номер для запроса одноразового пароля
            m_UniqueID_ForUniquePassword = new SlaveVar_Integer(258076, S_UInt32Type, m_InitOptions_Reg, "Номер для запроса одноразового пароля");

            // [BP20] 258078..0x3F1E Уровень доступа для текущего пароля
            m_AccessLevel_curPwd = new SlaveVar_Integer(258078, S_UInt32Type, m_InitOptions_Reg, "Уровень доступа для текущего пароля");

            // The five password variables and their fields are created on every call; only the
            // group that shows them depends on createGroup, which defaults to false.
            if (createGroup)
            {
                // [BP20] Группа регистров "Управление паролями"
                m_ManagePasswords = new GroupOfVariables(SegmentCellType.Word, 3, "Управление паролями");
                // The shared write password goes first in this group; the same object is set as
                // PasswordVariableForWriteGroup on the other groups.
                m_ManagePasswords.AddVariable(writeParamsPasswordVar);
                m_ManagePasswords.AddVariable(m_AccessLevel_newPwd);
                m_ManagePasswords.AddVariable(m_NewPassword1);
                m_ManagePasswords.AddVariable(m_NewPassword2);
                m_ManagePasswords.AddVariable(m_UniqueID_ForUniquePassword);
                m_ManagePasswords.AddVariable(m_AccessLevel_curPwd);
                // DontRestore is set for every variable in the group at once, so password values
                // are never written back from saved settings.
                m_ManagePasswords.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                GroupsOfVariables.Add(m_ManagePasswords);
            }

            // Access is set outside the if block, so the fields get the same rights whether or not
            // the group was created.
            m_AccessLevel_newPwd.SetReadWriteAccess(true, true);
            m_NewPassword1.SetReadWriteAccess(true, true);
            m_NewPassword2.SetReadWriteAccess(true, true);
            // The one-time password request number and the current access level are read-only; the
            // new level and both new password entries can be read and written.
            m_UniqueID_ForUniquePassword.SetReadWriteAccess(true, false);
            m_AccessLevel_curPwd.SetReadWriteAccess(true, false);
        }

        /// <summary>
        /// Конфигурирование группы регистров "Выходы на связь"
        /// </summary>
        protected void MakeGroup_ConnectionsSettings(int verId, SoftwareApplicationEnum appInfo)
        {
            // Shared by the main settings group, the listen schedule and every group built by
            // MakeGroup_ConnectionsSettings_Out; nothing in this method adds to it, but the
            // override called below may.
            List<ASlaveVariable> listOfExcludedFromSettingsReport = new List<ASlaveVariable>();

            // [BP20] Выходы на связь
            string grpNameOut = "Выходы на связь\0";

            // [BP20] Группа регистров результата связи
            GroupOfVariables varOfGrp_Result = new GroupOfVariables(SegmentCellType.Word, 3, "Выходы на связь\0Регистры результата связи");
            // The result registers get read/write access but no write password and no settings
            // identifier, unlike the settings groups that follow.
            varOfGrp_Result.SetReadWriteAccess(true, true);
            // [BP20] 201216		0x3F40	Подтверждение приёма пакета
            varOfGrp_Result.AddVariable(m_Reg_AckReceivedMessage = new SlaveVar_Integer(201216, S_UInt16Type, m_InitOptions_Reg, "Подтверждение приёма пакета"));
            // [BP20] 201217		0x3F41	Регистр закрытия соединения; 0xCC41
            varOfGrp_Result.AddVariable(m_Reg_CloseConnection = new SlaveVar_Integer(201217, S_UInt16Type, m_InitOptions_Reg, "Регистр закрытия соединения"));
            // [BP20] 201218  0x3F42  Управление автономной работой
            varOfGrp_Result.AddVariable(m_Reg_ManageAutonomus = new SlaveVar_Integer(201218, S_UInt16Type, m_InitOptions_Reg, "Управление автономной работой"));
            // Registered on every call, with no OnlyForProducer check.
            GroupsOfVariables.Add(varOfGrp_Result);


            // [BP20] Группа регистров настроек выхода на связь
            m_ConnectionsSettings = new GroupOfVariables(SegmentCellType.Word, 3, grpNameOut + "Настройки подключения");
            // From here on each group name is grpNameOut plus a sub name; the "\0" inside
            // grpNameOut joins the two parts in the same way as the literal name of the result
            // group above.
            m_ConnectionsSettings.SetReadWriteAccess(true, true);
            // The connection settings are writable only through the shared write password.
            m_ConnectionsSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // [BP20] 212992		0x5000	Точка доступа для GPRS																
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_String_ACSII(212992, 40, false, true, "Точка доступа для GPRS")
                );
            // [BP20] 213012		0x500C	Логин для точки доступа																
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_String_ACSII(213012, 20, false, true, "Логин для точки доступа")
                );
            // [BP20] 213022		0x5012	Пароль для точки доступа																
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_String_ACSII(213022, 20, false, true, "Пароль для точки доступа")
                );
            // [BP20] 213032		0x5018	IP адрес сервера основной 
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_IPAddress(213032, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес сервера основной")
                );

            // [BP20] 213034		0x501A	IP порт основной
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_Integer(213034, S_UInt16Type, m_InitOptions_Reg, "IP порт основной")
                );

            // [BP20] 213035		0x501B	IP адрес резервный
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_IPAddress(213035, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес резервный")
                );

            // [BP20] 213037		0x501D	IP порт резервный
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_Integer(213037, S_UInt16Type, m_InitOptions_Reg, "IP порт резервный")
                );

            // [BP20] 213038		0x501E	Телефон для CSD основной (в международном формате)																
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_String_ACSII(213038, 20, false, true, "Телефон для CSD основной (в международном формате)")
                );

            // [BP20] 213048		0x5024	Телефон для CSD резервный (в международном формате)																
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_String_ACSII(213048, 20, false, true, "Телефон для CSD резервный (в международном формате)")
                );

            // [BP20] 213058		0x502A	Порт входящего TCP/IP соединения	0..0xFFFE			0: Закрыт	0 = закрыт. Назначается администратором сети
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_Integer(213058, S_UInt16Type, m_InitOptions_Reg, "Порт входящего TCP/IP соединения")
                );

            // [BP20] 213059		0x502B	Таймаут соединения, мин	0..0xFFFE			16
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_Integer(213059, S_UInt16Type, m_InitOptions_Reg, "Таймаут соединения, мин")
                );

            // [BP20] 213060		0x502C	Кол-во повторов выхода на связь в случае ошибки	0..5	Не выполняется	0 - Не выполняется 1 - Только одно 2 - Два 3 - Три 4 - Четыре 5 - Пять. В случае 0 после первого же неудачного выхода на связь, дальнейшие попытки не выполняются до устранения причины неудачи. В случае 1..5 выполняется указанное количество дополнительных попыток с паузами.
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_Integer(213060, S_UInt16Type, m_InitOptions_Reg, "Кол-во повторов выхода на связь в случае ошибки")
                );

            // [BP20] 213061		0x502D	Пауза после первой попытки подключения в случае ошибки, мин	0..0xFFFE		15	
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_Integer(213061, S_UInt16Type, m_InitOptions_Reg, "Пауза после первой попытки подключения в случае ошибки, мин")
                );

            // [BP20] 213062		0x502E	Пауза между следующими попытками подключения в случае ошибки, мин	0..0xFFFE		2	
            m_ConnectionsSettings.AddVariable(
                new SlaveVar_Integer(213062, S_UInt16Type, m_InitOptions_Reg, "Пауза между следующими попытками подключения в случае ошибки, мин")
                );

            // [BP20] 213063		0x502F	Резерв	0			
            uint curVarAddress = 213063;

            // The main connection settings group is registered before its settings identifier is
            // set; that identifier is set only after the outgoing groups have been built.
            GroupsOfVariables.Add(m_ConnectionsSettings);

            // [BP20] Группа регистров расписаний ожидания входящих соединений
            curVarAddress = 213070;
            // The second argument is the address shifted right by 16: 213070 >> 16 = 3, the same
            // value the other groups pass as a literal.
            GroupOfVariables varOfGrp_ListenConnectShedule = new GroupOfVariables(SegmentCellType.Word, (ushort)(curVarAddress >> 16), grpNameOut + "Расписание входящих подключений");
            // The listen schedule uses the same write password as the connection settings.
            varOfGrp_ListenConnectShedule.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            // Builds three identical entries. Each AddVariable result becomes the address of the
            // next variable, and the += 3 skips the reserve words. Taking the addresses in the
            // comments, entry #1 spans 213070..213073 plus reserve, so entry #2 starts at 213077.
            for (int idx = 1; idx <= 3; ++idx)
            {
                // [BP20] 213070..0x5036	Расписание приема входящих соединений #1
                curVarAddress = varOfGrp_ListenConnectShedule.AddVariable(
                    new SlaveVar_WaitConnect(
                        curVarAddress,
                        SlaveVar_WaitConnect.ValueTypes.BP20_WC1,
                        string.Format(@"№{0}. Режим ожидания входящего подключения", idx)
                        )
                    );

                // [BP20] 213073..0x5039  Время работы в режиме приема соединений #1                															
                curVarAddress = varOfGrp_ListenConnectShedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, string.Format(@"№{0}. Время ожидания подключения", idx), "мин")
                    );

                // [BP20] 213074		0x503A	Резерв	0							
                curVarAddress += 3;
            }
            // Access is set once after the loop, for the whole listen schedule group.
            varOfGrp_ListenConnectShedule.SetReadWriteAccess(true, true);
            // Registered after all three entries have been added.
            GroupsOfVariables.Add(varOfGrp_ListenConnectShedule);



            // Overridable step that adds the outgoing connection groups under the same root name
            // and fills the shared exclusion list; the two identifier calls below run after it so
            // they see that list in full.
            MakeGroup_ConnectionsSettings_Out(grpNameOut, verId, m_Applicable, listOfExcludedFromSettingsReport);

            // Both groups get identifier 3 with the same list, like the groups built inside
            // MakeGroup_ConnectionsSettings_Out.
            m_ConnectionsSettings.SetIdentifierOfSettingsDB(3, listOfExcludedFromSettingsReport);
            varOfGrp_ListenConnectShedule.SetIdentifierOfSettingsDB(3, listOfExcludedFromSettingsReport);
        }

        /// <summary>
        /// Конфигурирование дополнительной группы регистров настроек выхода на связь
        /// </summary>
        protected virtual void MakeGroup_ConnectionsSettings_Out(string rootGrpName,
            int verId,
            SoftwareApplicationEnum appInfo, List<ASlaveVariable> listOfExcludedFromSettingsReport)
        {
            // Copies the shared alarm label table so that blanking an entry below changes only the
            // copy used for the connection mask, not m_ArchiveAlarmCodesBitsImpl.
            string[] table_8_1_ArchiveAlarmCodesBitsImpl = new string[m_ArchiveAlarmCodesBitsImpl.Length];
            for (int i = 0; i < m_ArchiveAlarmCodesBitsImpl.Length; ++i)
            {
                table_8_1_ArchiveAlarmCodesBitsImpl[i] = m_ArchiveAlarmCodesBitsImpl[i];
            }
            // 0x20000 is 1 << 17, so GetFlagIndex points at bit 17; a null label leaves that bit
            // unnamed in the mask built from this table.
            table_8_1_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x20000UL)] = null; //B17

            // The event labels are copied into their own array but left unchanged; edits to this
            // copy would stay local to this method.
            string[] table_8_2_ArchiveEventCodesBitsImpl = new string[m_ArchiveEventCodesBitsImpl.Length];
            for (int i = 0; i < m_ArchiveEventCodesBitsImpl.Length; ++i)
            {
                table_8_2_ArchiveEventCodesBitsImpl[i] = m_ArchiveEventCodesBitsImpl[i];
            }

            // [BP20] Группа регистров предписания выхода на связь
            uint curVarAddress = 213088;
            // 213088 >> 16 = 3, so this group uses the same segment value as the rest.
            GroupOfVariables varOfGrp_Connection = new GroupOfVariables(SegmentCellType.Word, (ushort)(curVarAddress >> 16), rootGrpName + "Выход на связь по событиям");
            varOfGrp_Connection.SetReadWriteAccess(true, true);
            // The event-triggered connection settings are writable only through the shared write
            // password.
            varOfGrp_Connection.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // [BP20] 213088		0x5060	Маска активных Н.С., инициирующих выход на связь	
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Flags(curVarAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных НС, инициирующих выход на связь", table_8_1_ArchiveAlarmCodesBitsImpl)
                );

            // [BP20] 213090		0x5062	Маска активных тревог, инициирующих выход на связь	
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Flags(curVarAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных тревог, инициирующих выход на связь", table_8_2_ArchiveEventCodesBitsImpl)
                );

            // [BP20] 213092		0x5064	Способ выхода на связь		табл. 8.3. Последовательность каналов выхода на связь
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Enums(curVarAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Способ выхода на связь", 0, table_8_3_EnumOfLinkChannels)
                );

            // [BP20] 213094		0x5066	Передаваемые группы данных в первом предписании Выхода на связь (битовая маска)			Табл. 8.4. Передаваемые группы данных	таблица составлена исходя из возможных значений регистра 0x5066						целочисленное
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Flags(curVarAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Передаваемые группы данных", table_8_4_MaskOfDataGroups)
                );

            // [BP20] 213096		0x5068	Количество суток, за которое передаётся архив Событий	0..90	1	
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во суток, за которые передаётся архив Событий")
                );

            // [BP20] 213097		0x5069	Количество записей Часового архива для передачи	0..65535	1	
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Часового архива для передачи")
                );

            // [BP20] 213098		0x506A	Количество записей Суточного архива для передачи	0..65535	1	
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Суточного архива для передачи")
                );

            // [BP20] 213099		0x506B	Количество записей Месячного архива для передачи
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Месячного архива для передачи")
                );

            // [BP20] 213100		0x506С	Количество записей интервального архива для передачи
            curVarAddress = varOfGrp_Connection.AddVariable(
                new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Интервального архива для передачи")
                );

            // [BP20] 213101		0x506D	Резерв	0							
            curVarAddress += 4;
            // Registered before the schedules. Its settings identifier is set at the very end of
            // the method, after every schedule group has been built.
            GroupsOfVariables.Add(varOfGrp_Connection);

            // [BP20] Группа регистров расписания #1
            for (int idx = 1; idx <= 1; ++idx)
            {
                // This loop runs once, for schedule #1; schedules #2 and #3 follow in a second
                // loop with the same layout. curVarAddress carries over from the previous group,
                // so each schedule starts where the previous one's reserve ends.
                GroupOfVariables varOfGrp_Schedule = new GroupOfVariables(SegmentCellType.Word, (ushort)(curVarAddress >> 16), rootGrpName + @"Расписание выхода на связь #" + idx.ToString());
                // Each schedule group gets read/write access and the shared write password, like
                // the event group.
                varOfGrp_Schedule.SetReadWriteAccess(true, true);
                varOfGrp_Schedule.PasswordVariableForWriteGroup = writeParamsPasswordVar;

                // [BP20] 213102		0x506E	Расписание выхода на связь #1			Табл. 8.5. Параметры расписания выхода на связь			BP20_CONN                                два регистра подряд
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_TConnect(curVarAddress, SlaveVar_TConnect.ValueTypes.BP20_Conn, "Повтор выхода на связь")
                    );

                // [BP20] 213105		0x5071	Способ выхода на связь #1		табл. 8.3. Последовательность каналов выхода на связь
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Enums(curVarAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Способ выхода на связь", 0, table_8_3_EnumOfLinkChannels)
                    );

                // [BP20] 213107		0x5073	Передаваемые группы данных в 1-м предписании выхода на связь (битовая маска)			Табл. 8.4. Передаваемые группы данных	таблица составлена исходя из возможных значений регистра 0x5073						целочисленное
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Flags(curVarAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Передаваемые группы данных", table_8_4_MaskOfDataGroups)
                    );

                // [BP20] 213109		0x5075	Количество суток, за которые передаётся архив Событий	0..90	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во суток, за которые передаётся архив Событий")
                    );

                // [BP20] 213110		0x5076	Количество записей Часового архива для передачи	0..65535	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Часового архива для передачи")
                    );

                // [BP20] 213111		0x5077	Количество записей Суточного архива для передачи	0..65535	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Суточного архива для передачи")
                    );

                // [BP20] 213112		0x5078	Количество записей Месячного архива для передачи			65535					
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Месячного архива для передачи")
                    );

                // [BP20] 213113		0x5079	Количество записей Интервального архива для передачи	0..65535	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Интервального архива для передачи")
                    );

                // [BP20] 213114		0x507A	Резерв	0							
                curVarAddress += 6;
                // Each schedule group is registered and tagged inside its own iteration, using the
                // shared exclusion list as it stands at that moment.
                GroupsOfVariables.Add(varOfGrp_Schedule);
                varOfGrp_Schedule.SetIdentifierOfSettingsDB(3, listOfExcludedFromSettingsReport);
            }

            // [BP20] Группа регистров расписания #2
            for (int idx = 2; idx <= 3; ++idx)
            {
                // Same layout as schedule #1, built twice for idx 2 and 3 with a name suffix taken
                // from idx.
                GroupOfVariables varOfGrp_Schedule = new GroupOfVariables(SegmentCellType.Word, (ushort)(curVarAddress >> 16), rootGrpName + @"Расписание выхода на связь #" + idx.ToString());
                varOfGrp_Schedule.SetReadWriteAccess(true, true);
                varOfGrp_Schedule.PasswordVariableForWriteGroup = writeParamsPasswordVar;

                // [BP20] 213115		0x507B	Расписание выхода на связь #2									BP20_CONN	два регистра подряд				
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_TConnect(curVarAddress, SlaveVar_TConnect.ValueTypes.BP20_Conn, "Повтор выхода на связь")
                    );

                // [BP20] 213118		0x507E	Способ выхода на связь #2		табл. 8.3. Последовательность каналов выхода на связь
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Enums(curVarAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Способ выхода на связь", 0, table_8_3_EnumOfLinkChannels)
                    );

                // [BP20] 213120		0x5080	Передаваемые группы данных в 1-м предписании выхода на связь (битовая маска)	0..0xFFFFFFFF	Табл. 8.4. Передаваемые группы данных		таблица составлена исходя из возможных значений регистра 0x5080					целочисленное
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Flags(curVarAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Передаваемые группы данных", table_8_4_MaskOfDataGroups)
                    );

                // [BP20] 213122		0x5082	Количество суток, за которые передаётся архив Событий	0..90	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во суток, за которые передаётся архив Событий")
                    );

                // [BP20] 213123		0x5083	Количество записей Часового архива для передачи	0..65535	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Часового архива для передачи")
                    );

                // [BP20] 213124		0x5084	Количество записей Суточного архива для передачи	0..65535	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Суточного архива для передачи")
                    );

                // [BP20] 213125		0x5085	Количество записей Месячного архива для передачи			65535					
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Месячного архива для передачи")
                    );

                // [BP20] 213126		0x5086	Количество записей Интервального архива для передачи	0..65535	1	
                curVarAddress = varOfGrp_Schedule.AddVariable(
                    new SlaveVar_Integer(curVarAddress, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Интервального архива для передачи")
                    );

                // [BP20] 213127		0x5087	Резерв	0							
                curVarAddress += 6;
                // As with schedule #1, each group is registered and given identifier 3 inside its
                // own iteration.
                GroupsOfVariables.Add(varOfGrp_Schedule);
                varOfGrp_Schedule.SetIdentifierOfSettingsDB(3, listOfExcludedFromSettingsReport);
            }

            // The event group is tagged last, with the same identifier and list as the schedules.
            varOfGrp_Connection.SetIdentifierOfSettingsDB(3, listOfExcludedFromSettingsReport);
        }

        /// <summary>
        /// Конфигурирование группы регистров "Тестирование прибора"
        /// </summary>
        protected GroupOfVariables MakeGroup_DeviceTesting(int verId, SoftwareApplicationEnum appInfo)
        {
            // Stays null unless OnlyForProducer is true, so callers must be ready for a null
            // result.
            GroupOfVariables varOfGrp = null;

            // [BP20] 217088..0x5500 Пароль для разрешения регистров теста
            SlaveVar_Integer vPwd_ForOpenRegsTest = new SlaveVar_Integer(217088, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Пароль для разрешения регистров теста");

            // [BP20] 217090..0x5502 Тест клавиатуры
            SlaveVar_Enums vVar_Keyboard = new SlaveVar_Enums(217090, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Тест клавиатуры", 0, new string[]
				{
				"ВЫКЛ",
				"ВКЛ"
				});

            // [BP20] 217092..0x5504 Код последней нажатой кнопки (сбрасывается при вычитке)
            SlaveVar_Flags vVar_KeyCode = new SlaveVar_Flags(217092, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код последней нажатой кнопки (сбрасывается при вычитке)", keyCodes);
            // Text shown when no flag bit is set in the key code value.
            vVar_KeyCode.ZeroFlagTxt = "Кнопка не нажималась";

            // [BP20] 217094..0x5506 Управление блютуз (эхо-сервер 0 И 1)
            SlaveVar_Enums vVar_BluetoothControl = new SlaveVar_Enums(217094, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Управление блютуз", 0, new string[]
				{
				"ВЫКЛ",
				"ВКЛ"
				});

            // [BP20] 217096..0x5508 Статус блютуз (эхо-сервер 0 И 1)
            SlaveVar_Enums vVar_BluetoothStatus = new SlaveVar_Enums(217096, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Статус блютуз", 0, new string[]
				{
				"Ошибка блютуз",
				"Блютуз выключен",
				"Блютуз включен"
				});

            // [BP20] 217098..0x550A Управление модемом
            SlaveVar_Enums vVar_ModemControl = new SlaveVar_Enums(217098, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Управление модемом", 0, new string[]
				{
				"Выключить модем",
				"Активировать выход на связь по GPRS",
				"Активировать выход на связь по CSD",
				"Активировать прием входящих соединений"
				});

            // [BP20] 217100..0x550C Текущий статус модема
            SlaveVar_Flags vVar_ModemStatus = new SlaveVar_Flags(217100, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущий статус модема", modemStatusCodes);


            // The seven test variables are created on every call, but they become part of a group
            // and are registered only for the producer; otherwise they are dropped when the method
            // returns.
            if (OnlyForProducer)
            {
                varOfGrp = new GroupOfVariables(SegmentCellType.Word, 3, "Тестирование прибора");
                varOfGrp.SetReadWriteAccess(true, true);
                varOfGrp.AddVariable(vPwd_ForOpenRegsTest);
                varOfGrp.AddVariable(vVar_Keyboard);
                varOfGrp.AddVariable(vVar_KeyCode);
                varOfGrp.AddVariable(vVar_BluetoothControl);
                varOfGrp.AddVariable(vVar_BluetoothStatus);
                varOfGrp.AddVariable(vVar_ModemControl);
                varOfGrp.AddVariable(vVar_ModemStatus);

                // The test password is write-only; the key code and both status registers are
                // read-only; the other test controls keep the group's read and write access.
                vPwd_ForOpenRegsTest.SetReadWriteAccess(false, true);
                vVar_KeyCode.SetReadWriteAccess(true, false);
                vVar_BluetoothStatus.SetReadWriteAccess(true, false);
                vVar_ModemStatus.SetReadWriteAccess(true, false);

                // Every variable in the group at this point gets DontRestore; the debug variables
                // added later are flagged one by one instead.
                for (int i = 0; i < varOfGrp.VariablesCount; ++i)
                {
                    varOfGrp.VariablesList[i].SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                }

                // Registered before the version-dependent debug variables are added to the same
                // group object.
                GroupsOfVariables.Add(varOfGrp);
            }

            // The debug fields are assigned only when verId >= C_VER_4_02; on older versions they
            // keep whatever value they held before this call.
            if (verId >= C_VER_4_02)
            {
                // [BP20] 217344..0x5580 Маска управления режимом отладки (рабочий вариант B0..B2)
                string[] masksOf_BP20_Flags2 = new string[32];
                // A 32-entry table, one slot per bit of the UInt32 mask; GetFlagIndex turns each
                // flag mask into its slot, and every slot left unset stays null.
                masksOf_BP20_Flags2[SlaveDevice_v3.GetFlagIndex(m_TestPTZ_DebugFlag_Qw)] = "Включить отладку по рабочему расходу";
                masksOf_BP20_Flags2[SlaveDevice_v3.GetFlagIndex(m_TestPTZ_DebugFlag_T)] = "Включить отладку по температуре";
                masksOf_BP20_Flags2[SlaveDevice_v3.GetFlagIndex(m_TestPTZ_DebugFlag_Pa)] = "Включить отладку по давлению";
                masksOf_BP20_Flags2[SlaveDevice_v3.GetFlagIndex(m_TestPTZ_DebugFlag_ClearNS)] = "Обнулить все НС от ПП";

                // The control mask reads its bit labels from the table built just above.
                m_TestPTZ_ControlMask = new SlaveVar_Flags(217344, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска управления режимом отладки", masksOf_BP20_Flags2);

                // [BP20] 217346..0x5582 Отладочное значение рабочего расхода
                m_TestPTZ_Debug_Qwork = new SlaveVar_Float(217346, S_Float32Type, m_InitOptions_Reg, "Отладочное значение рабочего расхода", "м³/ч");

                // [BP20] 217348..0x5584 Отладочное значение температуры
                m_TestPTZ_Debug_T = new SlaveVar_Float(217348, S_Float32Type, m_InitOptions_Reg, "Отладочное значение температуры", "°C");
                // [BP20] 217350..0x5586 Отладочное значение абсолютного давления
                m_TestPTZ_Debug_Pa = new SlaveVar_Float(217350, S_Float32Type, m_InitOptions_Reg, "Отладочное значение абсолютного давления", "МПа");



                // Each debug variable has its own write password set, because it may not belong to
                // any group.
                m_TestPTZ_ControlMask.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                m_TestPTZ_Debug_Qwork.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                m_TestPTZ_Debug_T.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                m_TestPTZ_Debug_Pa.PasswordVariableForWriteGroup = writeParamsPasswordVar;

                // All four debug variables are kept out of restore.
                m_TestPTZ_ControlMask.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                m_TestPTZ_Debug_Qwork.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                m_TestPTZ_Debug_T.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                m_TestPTZ_Debug_Pa.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

                // The debug variables join the group only when it exists; on a non-producer build
                // the fields are still set but belong to no group.
                if (varOfGrp != null)
                {
                    // Adds the four debug variables in one call, after the seven test variables.
                    varOfGrp.AddVariables(
                        m_TestPTZ_ControlMask,
                        m_TestPTZ_Debug_Qwork,
                        m_TestPTZ_Debug_T,
                        m_TestPTZ_Debug_Pa
                        );
                }
            }

            // Either the producer test group or null.
            return varOfGrp;
        }


        /// <summary>
        /// Returns a new array on each call, with null at index 0, and sets tryAfter to false.
        /// </summary>
        internal override string[] GetIdentifierOfSettingsDB_Text(out bool tryAfter)
        {
            tryAfter = false;
            return new string[]{
                null,
                "Общие",
                "Сигнальные выходы",
                "Выход на связь",
                "Настройки диапазонов"};
        }

        [
        IsSlaveVariableType(VarTypeGroupsEnum.Other, "BP-20: расписание")
        ]
        internal partial class SlaveVar_Shedule_BP20 : ASlaveVariable
        {
            /// <summary>
            /// Only four bytes of this block are used: Byte3 holds the schedule mode, Byte2 holds
            /// the weekday mask or the day of the month, Byte1 holds the hour and Byte0 holds the
            /// minute, as GetFormattedValue reads them.
            /// </summary>
            public Convert8BytesBlock VariableValue;

            /// <summary>
            /// Replaced by both constructors; the initializer only covers objects built in any
            /// other way.
            /// </summary>
            public ValueTypes ValueType = ValueTypes.BP20UDT1;

            /// <summary>
            /// Only the low 8 bits of the enum value reach the base constructor, in the position
            /// the copy constructor fills with QuantityOfBits, so the enum carries that size in its
            /// low byte.
            /// </summary>
            public SlaveVar_Shedule_BP20(uint _PackedByteAddress, ValueTypes valueType, string _Name)
                : base(SegmentCellType.Word, _PackedByteAddress,
                (UInt32)valueType & 0x00FF, _Name)
            {
                ValueType = valueType;
            }

            /// <summary>
            /// Copies the address, size, type and texts; null or empty texts become null, and other
            /// texts are copied with string.Copy.
            /// </summary>
            public SlaveVar_Shedule_BP20(SlaveVar_Shedule_BP20 src) :
                base(src.CellStoreType,
                src.LinearBeginAddress, src.QuantityOfBits,
                string.IsNullOrEmpty(src.Name) ? null : string.Copy(src.Name),
                string.IsNullOrEmpty(src.MeasUnitStr) ? null : string.Copy(src.MeasUnitStr),
                string.IsNullOrEmpty(src.FormatStr) ? null : string.Copy(src.FormatStr))
            {
                this.ValueType = src.ValueType;
                this.AutoUpdateOptions = src.AutoUpdateOptions;
                // Limits and default are copied as strings through SetMaxMinAndDefault, like any
                // other variable.
                this.SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
            }

            /// <summary>
            /// Copies go through the copy constructor, so the copy gets only what that constructor
            /// transfers.
            /// </summary>
            public override ASlaveVariable GetVariableCopy()
            {
                return new SlaveVar_Shedule_BP20(this);
            }

            /// <summary>
            /// Returns the raw block only after a successful load, and null before that.
            /// </summary>
            public override object GetValueObj()
            {
                object valueRes = null;
                if (this.IsLoaded)
                {
                    valueRes = this.VariableValue;
                }
                return valueRes;
            }

            /// <summary>
            /// Returns null until loaded. For example, Byte3 3, Byte2 0x05, Byte1 8 and Byte0 30
            /// give "Выход на связь: по дням недели 1,3 в 08 ч. 30 мин.".
            /// </summary>
            public override string GetFormattedValue()
            {
                string strRes = null;
                if (this.IsLoaded)
                {
                    // Mode 0 means the connection is off, and no time is appended.
                    if (this.VariableValue.Byte3 == 0)
                    {
                        strRes = string.Format("Выход на связь отключен");
                    }
                    else
                    {
                        strRes = "Выход на связь: ";
                        switch (this.VariableValue.Byte3)
                        {
                            case 1: // ежечасно
                                // Hourly mode shows only the minute from Byte0, so the hour is not
                                // appended after the switch.
                                strRes += string.Format("ежечасно в {0:D2} минут", this.VariableValue.Byte0);
                                break;
                            case 2: // ежедневно
                                strRes += string.Format("ежедневно");
                                break;
                            case 3: // еженед.
                                // Bit 7 is cleared in the stored value itself, not in a copy, so
                                // it stays cleared for any later read of VariableValue.
                                this.VariableValue.Byte2 &= 0x7F; // B7 не используется.
                                string strDayOfWeek = string.Empty;
                                // Bit i stands for weekday i + 1, so only the seven low bits are
                                // used.
                                for (int i = 0; i < 7; ++i)
                                {
                                    if (((this.VariableValue.Byte2 >> i) & 1) != 0)
                                    {
                                        if (strDayOfWeek.Length != 0)
                                        {
                                            strDayOfWeek += ",";
                                        }
                                        strDayOfWeek += (i + 1).ToString();
                                    }
                                }
                                // A weekly mode with no weekday bits set produces a notice in
                                // place of a time.
                                if (strDayOfWeek.Length != 0)
                                {
                                    strRes += string.Format("по дням недели {0} в {1:D2} ч. {2:D2} мин.", strDayOfWeek, this.VariableValue.Byte1, this.VariableValue.Byte0);
                                }
                                else
                                {
                                    strRes += "Не задан ни один день недели";
                                }
                                break;

                            case 4: // ежемес.
                                // Monthly mode reads the day of the month from Byte2; the time is
                                // added after the switch.
                                strRes += string.Format("ежемес., {0}-го числа", this.VariableValue.Byte2);
                                break;

                            default:
                                // Unknown modes print their raw code, and the time is still
                                // appended, for example "(код 7) в 09 ч. 05 мин.".
                                strRes += string.Format("(код {0})", this.VariableValue.Byte3);
                                break;
                        }
                        // Hourly and weekly modes already include their time; every other mode,
                        // including unknown codes, gets hour and minute here, as in "ежедневно в
                        // 09 ч. 05 мин." for Byte3 2, Byte1 9 and Byte0 5.
                        if(this.VariableValue.Byte3 != 3 && this.VariableValue.Byte3 != 1) strRes += string.Format(" в {0:D2} ч. {1:D2} мин.", this.VariableValue.Byte1, this.VariableValue.Byte0);
                    }
                }
                return strRes;
            }

            /// <summary>
            /// Text input is not parsed for this type: it always returns false and hands back no
            /// value.
            /// </summary>
            public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
            {
                valueObj_IfBufIsNull = null;

                return false;
            }

            /// <summary>
            /// Accepts another schedule variable, a Convert8BytesBlock or a UInt32. It returns true
            /// for any of these even when buf is null or too short; in that case nothing is
            /// written.
            /// </summary>
            public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
            {
                bool isLoadedRes = false;
                if (_Value is SlaveVar_Shedule_BP20)
                {
                    isLoadedRes = true;
                    SlaveVar_Shedule_BP20 varC = (SlaveVar_Shedule_BP20)_Value;
                    // Writes the four bytes in BE4_4321 order, the same order LoadDataFromBuffer
                    // reads.
                    if (buf != null && dataOffset + this.DataSize <= buf.Length)
                    {
                        varC.VariableValue.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                    }
                }
                else if (_Value is Convert8BytesBlock)
                {
                    isLoadedRes = true;
                    Convert8BytesBlock valC = (Convert8BytesBlock)_Value;
                    if (buf != null && dataOffset + this.DataSize <= buf.Length)
                    {
                        valC.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                    }
                }
                else if (_Value is UInt32)
                {
                    isLoadedRes = true;
                    Convert8BytesBlock valC = new Convert8BytesBlock();
                    // A UInt32 is placed in DWord0 and then written with the same four-byte order
                    // as the other forms.
                    valC.DWord0 = (UInt32)_Value;
                    if (buf != null && dataOffset + this.DataSize <= buf.Length)
                    {
                        valC.WriteBytes_4(buf, dataOffset, BytesOrder.BE4_4321);
                    }
                }
                return isLoadedRes;
            }

            /// <summary>
            /// dataBlockSize is ignored, and only DataSize bytes from dataOffset are read. When too
            /// few bytes remain, nothing changes, and the return reflects IsLoaded from any earlier
            /// load.
            /// </summary>
            public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
            {
                if (dataOffset + this.DataSize <= buf.Length)
                {
                    this.VariableValue.LoadBytes_4(buf, dataOffset, BytesOrder.BE4_4321);

                    this.m_IsLoaded = true;
                }
                return this.IsLoaded ? 1 : 0;
            }

            /// <summary>
            /// Any text passes the range check.
            /// </summary>
            public override bool CheckMinMaxDiap(string fValue)
            {
                return true;
            }

            public override string DataTypeStr
            {
                // The enum name of ValueType is used as the type text.
                get { return this.ValueType.ToString(); }
            }

            /// <summary>
            /// Returns 0 and writes nothing when not loaded. S_RedirectIfBufTooSmall gets buf,
            /// offset and the out array by ref before the write, so the bytes go to whatever buffer
            /// and offset it leaves.
            /// </summary>
            public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
            {
                int exportedBytesCount = 0;
                outData_If_BufTooSmall = null;
                if (this.IsLoaded)
                {
                    exportedBytesCount = (int)this.DataSize;
                    S_RedirectIfBufTooSmall(ref buf, ref offset, exportedBytesCount, ref outData_If_BufTooSmall);
                    // Exports in LE4_1234 order, unlike the BE4_4321 order used with the device
                    // buffers above.
                    this.VariableValue.WriteBytes_4(buf, offset, BytesOrder.LE4_1234);
                }
                return exportedBytesCount;
            }
        }
    }
}
