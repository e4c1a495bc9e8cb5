/*
 * Builds the device's settings groups: register-mapped variables are created, collected into
 * GroupOfVariables objects that share the write-password variable, and appended to
 * GroupsOfVariables. AddCommonSettingsGroups lays variables out back to back by feeding the
 * address returned from each AddVariable call into the next constructor. The MakeGroup_* methods
 * instead place every variable at a fixed address and tag each group with a settings-database
 * identifier. Both paths assign the same fields (the common, frequency-output, current-output and
 * Bluetooth groups, and the date/time and control-register variables), and each overwrites
 * whatever the other stored there. Several groups reuse variable objects taken by index range from
 * another group instead of creating their own.
 */
namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    internal abstract partial class Device_BP20Uni: SlaveDevice_UniModbus
    {
        /// <summary>
        /// Builds the settings layout as one running address sequence that starts at 0x03100A. The
        /// ref curAddress is overwritten on entry and left past the last variable on return. The
        /// _TechnoControlRegisterCodesImpl and _activeEventsFlags arguments are not read here.
        /// _activeAlarmsFlags may be null, in which case the alarm mask is shown as hex.
        /// </summary>
        internal virtual void AddCommonSettingsGroups(ref uint curAddress, int ver,
            string[] _ControlRegisterCodesImpl, string[] _TechnoControlRegisterCodesImpl,
            string[] _activeAlarmsFlags, string[] _activeEventsFlags)
        {
            // This local is applied to every group built here. It is also used for the standalone
            // control-register and retranslation variables.
            bool canWrite = true;

            //Общие настройки
            curAddress = 0x03100A;
            // The segment is the upper 16 bits of the address. For 0x03100A, 0x03100A >> 16 =
            // 0x0003, which matches the fixed segment used by the MakeGroup_* methods.
            m_CommonSettings = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16),
                "Общие настройки");
            m_CommonSettings.SetReadWriteAccess(true, canWrite);
            m_CommonSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            {
                //дата/время
                curAddress = m_CommonSettings.AddVariable(
                    m_DeviceDateTime_Write = new SlaveVar_DateTime(curAddress, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время прибора"));
                // DontRestore is combined with |= so that other special flags already on the
                // variable are kept.
                m_DeviceDateTime_Write.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                
                m_DeviceDateTime_Write.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                
                // Reads and writes share one object on this path, while MakeGroup_CommonSettings
                // builds a separate read variable.
                m_DeviceDateTime_Read = m_DeviceDateTime_Write;

                //расчетный час
                curAddress = m_CommonSettings.AddVariable(Var_ContractHour =
                    new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Расчётный час", "ч."));

                //расчетные сутки
                curAddress = m_CommonSettings.AddVariable(new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Расчетные сутки", "сут."));
                //адрес вычислителя
                curAddress = m_CommonSettings.AddVariable(
                    m_DeviceAddressConfigVarRef = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес вычислителя"));
                //период опроса ИСП
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Integer(curAddress, S_UInt32Type, m_InitOptions_Reg, "Период опроса ПП", "мс"));

                //адрес ИСП
                curAddress = m_CommonSettings.AddVariable(Var_IspAddress =
                    new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес ПП"));

                //регистр управления HEX
                Var_CtrlReg = new SlaveVar_Integer(curAddress, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Регистр управления (HEX)", "X8");
                // This hex view of the control register is never added to a group, so it does not
                // advance curAddress. The flags variable created next sits at the same address and
                // is the one that moves the sequence on.
                Var_CtrlReg.CellStoreType = SegmentCellType.Word;
                Var_CtrlReg.SetReadWriteAccess(true, canWrite);

                //регистр управления
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Flags(curAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Регистр управления", _ControlRegisterCodesImpl));
                //подсветка экрана
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Время активности подсветки", "с"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Время активности дисплея", "с"));

                //время включения экранной заставки
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Время активности заставки", "с"));

                // This variable sits at a fixed address rather than at curAddress. The AddVariable
                // return value is discarded, so versions with and without it give identical
                // addresses to everything that follows.
                if (ver >= C_VER_4_03)
                {//время автоматического листания экранов
                    m_CommonSettings.AddVariable(
                        new SlaveVar_Integer(0x031097, S_UInt16Type, m_InitOptions_Reg, "Время автоматического листания экранов", "с"));
                }
            }
            // VariablesCount taken before and after each block marks a half-open index range
            // [start, end) in the common group's list. The per-output groups below copy exactly
            // that range.
            int idxFreq1Start = m_CommonSettings.VariablesCount;
            {
                //Частотный 1
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Минимальная Частота частотного выхода 1", "Гц"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальная Частота частотного выхода 1", "Гц"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальное значение переменной частотного выхода 1"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Фактор частотного выхода 1"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Частоты частотного выхода 1"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Частоты частотного выхода 1"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Переменной частотного выхода 1"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Переменной частотного выхода 1"));
            }
            // The end index here is the same number as the start index on the next line, so the
            // two ranges meet without overlapping.
            int idxFreq1End = m_CommonSettings.VariablesCount;

            int idxFreq2Start = m_CommonSettings.VariablesCount;
            {
                //Частотный 2
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Минимальная Частота частотного выхода 2", "Гц"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальная Частота частотного выхода 2", "Гц"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальное значение переменной частотного выхода 2"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Фактор частотного выхода 2"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Частоты частотного выхода 2"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Частоты частотного выхода 2"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Переменной частотного выхода 2"));
                curAddress = m_CommonSettings.AddVariable(
                    new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Переменной частотного выхода 2"));
            }
            // At this point the 16 floats of both frequency outputs are in the common group.
            int idxFreq2End = m_CommonSettings.VariablesCount;
            
            // Both frequency-output groups take their segment from the address reached after
            // output 2. This works as long as the whole layout stays inside one 64K-word segment.
            m_FreqOut1_Settings = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16),
                "Настройки частотного выхода 1");
            // Adds the very objects already held by m_CommonSettings, not copies. A value read or
            // written through either group therefore lands in the same variable.
            for (int idx = idxFreq1Start; idx < idxFreq1End; idx++)
                m_FreqOut1_Settings.AddVariable(m_CommonSettings.VariablesList[idx]);
            m_FreqOut1_Settings.SetReadWriteAccess(true, canWrite);
            m_FreqOut1_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            m_FreqOut2_Settings = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16),
                "Настройки частотного выхода 2");
            for (int idx = idxFreq2Start; idx < idxFreq2End; idx++)
                m_FreqOut2_Settings.AddVariable(m_CommonSettings.VariablesList[idx]);
            m_FreqOut2_Settings.SetReadWriteAccess(true, canWrite);
            m_FreqOut2_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // The common group is registered only after its frequency ranges have been captured.
            // The two frequency-output groups are kept in fields but are not appended to
            // GroupsOfVariables here.
            GroupsOfVariables.Add(m_CommonSettings);

            m_bthSettingsGrp = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16), "Настройки Bluetooth");
            // Write access here is passed as a literal true rather than canWrite, unlike the other
            // groups in this method.
            m_bthSettingsGrp.SetReadWriteAccess(true, true);
            m_bthSettingsGrp.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            // The 20 passed with the name is taken as the string length argument. Its unit is
            // defined by SlaveVar_String_ACSII.
            curAddress = m_bthSettingsGrp.AddVariable(m_BthNameVarRef = new SlaveVar_String_ACSII(curAddress, 20, false, true, "Имя bluetooth (не считывать при подключении по bluetooth!)"));
            GroupsOfVariables.Add(m_bthSettingsGrp);


                // This group is built first but registered last, after the nested interface group.
                // The resulting order in GroupsOfVariables is: common, Bluetooth,
                // interface/current output, connection.
                GroupOfVariables gQVVariablesVK = new GroupOfVariables(SegmentCellType.Word,
                    (ushort)(curAddress >> 16), "Выход на связь");
                gQVVariablesVK.SetReadWriteAccess(true, canWrite);
                gQVVariablesVK.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                {
                    curAddress = gQVVariablesVK.AddVariable(
                        new SlaveVar_IPAddress(curAddress, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес основной"));
                    curAddress = gQVVariablesVK.AddVariable(new SlaveVar_Integer(curAddress,
                        S_UInt16Type, m_InitOptions_Reg, "IP порт основной"));
                    curAddress = gQVVariablesVK.AddVariable(
                        new SlaveVar_IPAddress(curAddress, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес резервный"));
                    curAddress = gQVVariablesVK.AddVariable(new SlaveVar_Integer(curAddress,
                        S_UInt16Type, m_InitOptions_Reg, "IP порт резервный"));

                    curAddress = gQVVariablesVK.AddVariable(new SlaveVar_Integer(curAddress,
                        S_UInt16Type, m_InitOptions_Reg, "Таймаут соединения с сервером", "мин"));

                    curAddress = gQVVariablesVK.AddVariable(
                        new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Таймаут после первой попытки подключения", "мин"));
                    curAddress = gQVVariablesVK.AddVariable(new SlaveVar_Integer(curAddress,
                        S_UInt16Type, m_InitOptions_Reg, "Таймаут между попытками подключения (последующие)", "мин"));

                    curAddress = gQVVariablesVK.AddVariable(new SlaveVar_Shedule_BP20(curAddress,
                        SlaveVar_Shedule_BP20.ValueTypes.BP20UDT1, "Повтор выхода на связь"));

                    // Both branches produce a 32-bit value at the same address. Callers without
                    // alarm names still get the mask, just as a hex integer formatted with "X8".
                    if (_activeAlarmsFlags != null)
                        curAddress = gQVVariablesVK.AddVariable(new SlaveVar_Flags(curAddress,
                            SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных тревог", _activeAlarmsFlags));
                    else
                        curAddress = gQVVariablesVK.AddVariable(new SlaveVar_Integer(curAddress,
                            SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Маска активных тревог", "X8"));
                    
                    
                    //svs
                    {
                        // This group continues the same running address right after the alarm
                        // mask. Its first variable is the serial speed.
                        GroupOfVariables gpSVSVariables = new GroupOfVariables(SegmentCellType.Word,
                            (ushort)(curAddress >> 16), "Настройки интерфейса и токового выхода");
                        gpSVSVariables.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                        gpSVSVariables.SetReadWriteAccess(canWrite, canWrite);


                        // SortedList.Add throws ArgumentException on a duplicate key. Every entry
                        // in m_MySerialPortSpeeds must therefore be distinct, and the list ends up
                        // ordered by speed regardless of array order.
                        System.Collections.Generic.SortedList<long, string> interfaceSpeeds = new System.Collections.Generic.SortedList<long, string>();
                        {
                            for (int idx = 0; idx < m_MySerialPortSpeeds.Length; idx++)
                                interfaceSpeeds.Add(m_MySerialPortSpeeds[idx], m_MySerialPortSpeeds[idx] + " Бит/с");
                        }
                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Enums(curAddress,
                            SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Скорость обмена по внешнему интерфейсу", interfaceSpeeds));

                        // Marks the start of the six current-output floats. They are later copied
                        // by index into m_CurrentOut_Settings.
                        int idxStartCurrOut = gpSVSVariables.VariablesCount;

                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Float(curAddress,
                            S_Float32Type, m_InitOptions_Reg, "Минимальное значение переменной токового выхода"));
                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Float(curAddress,
                            S_Float32Type, m_InitOptions_Reg, "Максимальное значение переменной токового выхода"));
                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Float(curAddress,
                            S_Float32Type, m_InitOptions_Reg, "Смещение тока токового выхода", "мА"));
                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Float(curAddress,
                            S_Float32Type, m_InitOptions_Reg, "Усиление тока токового выхода"));
                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Float(curAddress,
                            S_Float32Type, m_InitOptions_Reg, "Смещение переменной токового выхода"));
                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Float(curAddress,
                            S_Float32Type, m_InitOptions_Reg, "Усиление переменной токового выхода"));

                        int idxEndCurrOut = gpSVSVariables.VariablesCount;

                        // The retranslation setting offers only the raw values 0 and 101, each
                        // mapped to its display text.
                        System.Collections.Generic.SortedList<long, string> secondsVal = new System.Collections.Generic.SortedList<long, string>();
                        secondsVal.Add(0, "ВЫКЛ");
                        secondsVal.Add(101, "ВКЛ на 30 минут");
                        Var_EnableTransport = new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Ретранслирование данных для ИСП", secondsVal);
                        Var_EnableTransport.CellStoreType = SegmentCellType.Word;
                        Var_EnableTransport.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                        Var_EnableTransport.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
                        // The retranslation variable is placed in the group only for the Developer
                        // application. Otherwise the address is stepped past it by one, so the
                        // internal number and response-delay variables keep the same addresses in
                        // both cases.
                        if(m_Applicable == SoftwareApplicationEnum.Developer)
                            curAddress = gpSVSVariables.AddVariable(Var_EnableTransport);
                        else
                            ++curAddress;


                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Integer(curAddress,
                            S_UInt32Type, m_InitOptions_Reg, "Внутренний номер"));

                        string[] msg_Indents = new string[] { "Отключена", "Включена" };
                        // The 0 is passed together with the two labels, so the labels map to
                        // consecutive values starting from 0.
                        curAddress = gpSVSVariables.AddVariable(new SlaveVar_Enums(curAddress,
                            SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Задержка отправки ответа на 50 мс", 0, msg_Indents));
                        GroupsOfVariables.Add(gpSVSVariables);
                        
                        
                        // Access is set on Var_EnableTransport even when it was left out of the
                        // group, since the field is still used on its own.
                        Var_EnableTransport.SetReadWriteAccess(canWrite, canWrite);
                        
                        //текущий выход
                        m_CurrentOut_Settings = new GroupOfVariables(SegmentCellType.Word,
                            (ushort)(curAddress >> 16), "Настройки токового выхода");
                        m_CurrentOut_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                        m_CurrentOut_Settings.SetReadWriteAccess(canWrite, canWrite);

                        // As with the frequency outputs, these are the same objects held by
                        // gpSVSVariables. The range covers the six floats counted between
                        // idxStartCurrOut and idxEndCurrOut.
                        for (int idx = idxStartCurrOut; idx < idxEndCurrOut; idx++)
                            m_CurrentOut_Settings.AddVariable(gpSVSVariables.VariablesList[idx]);

                    }
                    
                    // Access and password are applied again after all variables were added. The
                    // first SetReadWriteAccess call ran while the group was still empty.
                    gQVVariablesVK.SetReadWriteAccess(canWrite, canWrite);
                    gQVVariablesVK.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                    GroupsOfVariables.Add(gQVVariablesVK);
               
                }
        }

        /// <summary>
        /// Builds the common group with hard-coded addresses and registers it under
        /// settings-database identifier 1. The verId and appInfo arguments are not read. The
        /// control-register hex view and Var_EnableTransport are assigned to fields but are not
        /// added to the group.
        /// </summary>
        protected void MakeGroup_CommonSettings(int verId, SoftwareApplicationEnum appInfo)
        {
            // Stays null and is passed to SetIdentifierOfSettingsDB at the end.
            System.Collections.Generic.List<ASlaveVariable> refVars = null;

            // The literal segment 0x0003 is the same value AddCommonSettingsGroups derives from
            // 0x03100A >> 16.
            m_CommonSettings = new GroupOfVariables(SegmentCellType.Word, (ushort)0x0003, "Общие настройки");
            m_CommonSettings.SetReadWriteAccess(true, true);
            m_CommonSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            
            m_DeviceDateTime_Write = new SlaveVar_DateTime(0x03100A, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время прибора");
            m_DeviceDateTime_Write.CellStoreType = SegmentCellType.Word;

            m_DeviceDateTime_Write.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            m_CommonSettings.AddVariable(m_DeviceDateTime_Write);

            m_DeviceDateTime_Write.PasswordVariableForWriteGroup = writeParamsPasswordVar;
            // The read variable is constructed from the write variable rather than aliasing it as
            // AddCommonSettingsGroups does. Its cell type is therefore set separately on the next
            // line.
            m_DeviceDateTime_Read = new SlaveVar_DateTime(m_DeviceDateTime_Write);
            m_DeviceDateTime_Read.CellStoreType = SegmentCellType.Word;

            m_CommonSettings.AddVariable(Var_ContractHour = new SlaveVar_Integer(0x03100E,
                S_UInt16Type, m_InitOptions_Reg, "Расчетный час", "ч."));
            // The arguments are given as max, min, default: the hour ranges 0..23 and defaults to
            // 8.
            Var_ContractHour.SetMaxMinAndDefault("23", "0", "8");

            Var_ContractDay = new SlaveVar_Integer(0x03100F, S_UInt16Type, m_InitOptions_Reg, "Расчетные сутки", "сут.");
            // The day ranges 1..28 and defaults to 1.
            Var_ContractDay.SetMaxMinAndDefault("28", "1", "1");
            m_CommonSettings.AddVariable(Var_ContractDay);

            m_DeviceAddressConfigVarRef = new SlaveVar_Integer(0x031010,
                S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес вычислителя");
            m_DeviceAddressConfigVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            m_CommonSettings.AddVariable(m_DeviceAddressConfigVarRef);

            // The |= makes repeating the same flag harmless, because the bit is already set.
            m_DeviceAddressConfigVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            {   //регистр управления
                // The hex view and the flags variable below share address 0x031014. Only the flags
                // view goes into the group. The hex view is writable for every application except
                // CommercialUser.
                Var_CtrlReg = new SlaveVar_Integer(0x031014, SlaveVar_Integer.ValueTypes.UInt32,
                    m_InitOptions_Reg, "Регистр управления (HEX)", "X8");
                Var_CtrlReg.CellStoreType = m_CommonSettings.CellStoreType;
                Var_CtrlReg.SetReadWriteAccess(true, (m_Applicable != SoftwareApplicationEnum.CommercialUser));
                // This uses the m_ControlRegisterCodesImpl field, whereas AddCommonSettingsGroups
                // uses the array passed in as an argument.
                m_CommonSettings.AddVariable(new SlaveVar_Flags(0x031014,
                    SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Регистр управления", m_ControlRegisterCodesImpl));
            }

            // 0x031014 + 2 = 0x031016 leaves two words for the 32-bit control register. Display
            // time follows at 0x031017.
            m_CommonSettings.AddVariable(Var_BacklightActiveTime = new SlaveVar_Integer(0x031014 + 2,
                S_UInt16Type, m_InitOptions_Reg, "Время активности подсветки", "с"));
            m_CommonSettings.AddVariable(Var_DisplayActiveTime = new SlaveVar_Integer(0x031014 + 3,
                S_UInt16Type, m_InitOptions_Reg, "Время активности дисплея", "с"));
           

            SlaveVar_Enums intfSpeed_A0;
            {
                // One SortedList instance backs both RS485 speed variables. Duplicate entries in
                // m_MySerialPortSpeeds would throw on Add before either is created.
                System.Collections.Generic.SortedList<long, string> interfaceSpeeds = new System.Collections.Generic.SortedList<long, string>();
                for (int idx = 0; idx < m_MySerialPortSpeeds.Length; idx++)
                    interfaceSpeeds.Add(m_MySerialPortSpeeds[idx], m_MySerialPortSpeeds[idx] + " Бит/с");
                intfSpeed_A0 = new SlaveVar_Enums(0x031050,
                    SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Скорость работы интерфейса RS485 #1", interfaceSpeeds);
                m_CommonSettings.AddVariable(intfSpeed_A0);
                // The flag is set after AddVariable. This works because the group holds the same
                // object.
                intfSpeed_A0.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

                SlaveVar_Enums intfSpeed_B0 = new SlaveVar_Enums(0x031062,
                    SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Скорость работы интерфейса RS485 #2", interfaceSpeeds);
                m_CommonSettings.AddVariable(intfSpeed_B0);
                intfSpeed_B0.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            }

            {

                string[] msg_Indents = new string[] { "Отключена", "Включена" };
                // Each delay variable sits apart from its port's speed: port 1 at 0x031061 and
                // port 2 at 0x031064. Both use the two-state labels with values starting at 0.
                m_CommonSettings.AddVariable(new SlaveVar_Enums(0x031061,
                    SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Задержка 50 мс перед ответом для RS485 #1", 0, msg_Indents));
                m_CommonSettings.AddVariable(new SlaveVar_Enums(0x031064,
                    SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Задержка 50 мс перед ответом для RS485 #2", 0, new string[] { "Отключена", "Включена" }));
            }

            {
                System.Collections.Generic.SortedList<long, string> secondsVal = new System.Collections.Generic.SortedList<long, string>();
                secondsVal.Add(0, "ВЫКЛ");
                secondsVal.Add(101, "ВКЛ на 30 минут");
                // Var_EnableTransport is created and configured here but kept only in the field.
                // It is not placed in m_CommonSettings, so the group does not read or write
                // 0x03105E.
                Var_EnableTransport = new SlaveVar_Enums(0x03105E, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg,
                    "Ретранслирование данных для ИСП", secondsVal);
                Var_EnableTransport.CellStoreType = SegmentCellType.Word;
                Var_EnableTransport.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                
                Var_EnableTransport.SetReadWriteAccess(true, (m_Applicable != SoftwareApplicationEnum.CommercialUser));
            }

            {
                string[] strCodes = new[]
                {
                    "Русский",
                    "Английский",
                    "Немецкий"
                };
                // The language is a 32-bit enum. The three labels map to consecutive values from
                // 0.
                m_CommonSettings.AddVariable(new SlaveVar_Enums(0x031081, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Язык интерфейса прибора", 0, strCodes));
            }

            {
                string[] strCodes = new[]
                {
                    "Нет",
                    "Да"
                };
                // The screen-flip and external-power-wake options are 32-bit yes/no enums at
                // 0x031083 and 0x031085. Each has labels for 0 and 1.
                m_CommonSettings.AddVariable(new SlaveVar_Enums(0x031083, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Переворачивать экран", 0, strCodes));
            }
            {
                string[] strCodes = new[]
                {
                    "Нет",
                    "Да"
                };
                m_CommonSettings.AddVariable(new SlaveVar_Enums(0x031085, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Не просыпаться от внешнего питания", 0, strCodes));
            }
            GroupsOfVariables.Add(m_CommonSettings);
            // Identifier 1 is used only for the common group. The frequency, current-output and
            // Bluetooth groups use 2.
            m_CommonSettings.SetIdentifierOfSettingsDB(1, refVars);


            // Every variable checked here has already been assigned earlier in this method, so
            // each test passes. Re-applying DontRestore with |= leaves the flags unchanged.
            if (m_DeviceDateTime_Write != null)
                m_DeviceDateTime_Write.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            if (m_DeviceAddressConfigVarRef != null)
                m_DeviceAddressConfigVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

            if (intfSpeed_A0!= null)
                intfSpeed_A0.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            if (Var_EnableTransport!= null)
                Var_EnableTransport.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

        }

        /// <summary>
        /// Builds one frequency-output group from eight consecutive floats. Only index 0 or 1 is
        /// stored in a field. verId and appInfo are not read.
        /// </summary>
        protected void MakeGroup_FreqOutSettings(int verId, SoftwareApplicationEnum appInfo, int frqOutIdx)
        {
            System.Collections.Generic.List<ASlaveVariable> refVars = null;

            // The label number is one-based: frqOutIdx 0 gives "1" and 1 gives "2".
            string valNum = (frqOutIdx + 1).ToString();
            // Index 0 starts at 0x031019. Any other index starts at 0x031029, so an index of 2 or
            // more reuses output 2's addresses.
            uint cfgMemOf = (uint)((frqOutIdx == 0) ? 0x031019 : 0x031029);

            GroupOfVariables freqOutGrp = new GroupOfVariables(SegmentCellType.Word, (ushort)0x0003,
                "Настройки частотного выхода " + valNum);
            SlaveVar_Float minFreq = new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Минимальная Частота частотного выхода " + valNum, "Гц");
            // From here cfgMemOf is driven by the AddVariable return values, so only the first
            // float's address is fixed.
            cfgMemOf = freqOutGrp.AddVariable(minFreq);
            cfgMemOf = freqOutGrp.AddVariable(new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Максимальная Частота частотного выхода " + valNum, "Гц"));

            cfgMemOf = freqOutGrp.AddVariable(new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Максимальный расход " + valNum));
            SlaveVar_Float imFctr = new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Импульсный фактор частотного выхода" + valNum);
            cfgMemOf = freqOutGrp.AddVariable(imFctr);

            cfgMemOf = freqOutGrp.AddVariable(new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Смещение Частоты частотного выхода " + valNum));
            cfgMemOf = freqOutGrp.AddVariable(new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Усиление Частоты частотного выхода " + valNum));

            cfgMemOf = freqOutGrp.AddVariable(new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Смещение Переменной частотного выхода " + valNum));
            cfgMemOf = freqOutGrp.AddVariable(new SlaveVar_Float(cfgMemOf,
                S_Float32Type, m_InitOptions_Reg, "Усиление Переменной частотного выхода " + valNum));

            freqOutGrp.SetReadWriteAccess(true, true);
            freqOutGrp.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // These two flags are cleared after the group-wide SetReadWriteAccess(true, true).
            // They are the only variables in this group that this method marks as not writable.
            minFreq.CanWrite = false;
            imFctr.CanWrite = false;

            GroupsOfVariables.Add(freqOutGrp);
            // The group is registered before it is stored in a field. For indexes other than 0 and
            // 1 it stays in GroupsOfVariables only.
            freqOutGrp.SetIdentifierOfSettingsDB(2, refVars);

            switch (frqOutIdx)
            {
                case 0:
                    m_FreqOut1_Settings = freqOutGrp;
                    break;
                case 1:
                    m_FreqOut2_Settings = freqOutGrp;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Builds the current-output group from six floats at fixed addresses, stepping by 2 from
        /// 0x031052 up to 0x03105C. The next address after that, 0x03105E, is the one used for the
        /// retranslation setting. verId and appInfo are not read.
        /// </summary>
        protected void MakeGroup_CurrentOutSettings(int verId, SoftwareApplicationEnum appInfo)
        {
            System.Collections.Generic.List<ASlaveVariable> refVars = null;
            
            {
                m_CurrentOut_Settings = new GroupOfVariables(SegmentCellType.Word, (ushort)0x0003, "Настройки токового выхода");
                m_CurrentOut_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
                m_CurrentOut_Settings.SetReadWriteAccess(true, true);

                // The 4 mA and 20 mA flow values give the two ends of the current-output scale.
                m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x031052, S_Float32Type,
                    m_InitOptions_Reg, "Значение расхода для тока 4 мА", "м³/ч"));
                m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x031054, S_Float32Type,
                    m_InitOptions_Reg, "Значение расхода для тока 20 мА", "м³/ч"));
               
                m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x031056, S_Float32Type,
                    m_InitOptions_Reg, "Смещение тока на выходе", "мА"));
                m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x031058, S_Float32Type,
                    m_InitOptions_Reg, "Усиление тока на выходе"));

                m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x03105A, S_Float32Type,
                    m_InitOptions_Reg, "Смещение токового выхода по расходу", "м³/ч"));
                 m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(0x03105C, S_Float32Type,
                     m_InitOptions_Reg, "Усиление токового выхода по расходу"));
             }
            GroupsOfVariables.Add(m_CurrentOut_Settings);
            // refVars is null here, exactly as in the other MakeGroup_* methods.
            m_CurrentOut_Settings.SetIdentifierOfSettingsDB(2, refVars);
        }

        protected void MakeGroup_BluetoothSettings(int verId, SoftwareApplicationEnum appInfo)
        {//Сформируем группу "Настройки Bluetooth"
            // The group title differs from the one used by AddCommonSettingsGroups for the same
            // field.
            m_bthSettingsGrp = new GroupOfVariables(SegmentCellType.Word, (ushort)0x0003, "Блютуз");
            m_bthSettingsGrp.SetReadWriteAccess(true,  true);
            m_bthSettingsGrp.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            {//0x031039
                // The name (20 at 0x031039), PIN (8 at 0x031065) and module type (16 at 0x031069)
                // each sit at their own fixed address.
                m_BthNameVarRef = new SlaveVar_String_ACSII(0x031039, 20, false, true, "Имя блютуз");
                SlaveVar_String_ACSII btType = new SlaveVar_String_ACSII(0x031069, 16, false, true, "Тип установленного модуля блютуз");
                btType.CellStoreType = SegmentCellType.Word;
                btType.CanRead = true;
                btType.CanWrite = false;
                m_bthSettingsGrp.AddVariable(m_BthNameVarRef);
                m_bthSettingsGrp.AddVariable(new SlaveVar_String_ACSII(0x031065, 8, false, true, "Пинкод для блютуз"));
                m_bthSettingsGrp.AddVariable(btType);
                // Read-only access is applied again after AddVariable, on top of the
                // CanRead/CanWrite values set above.
                btType.SetReadWriteAccess(true, false);
            }
            
            SlaveVar_Integer slaveVar_BT_Time = null;
            SlaveVar_String_ACSII slaveVar_BT_MAC= null;
            // Battery time and MAC address exist only from version C_VER_4_14 on. For older
            // versions the two locals stay null.
            if (verId >= C_VER_4_14)
            {
                slaveVar_BT_Time = new SlaveVar_Integer(0x0300AD, S_UInt32Type, m_InitOptions_Reg, "Время работы блютуз от батареи, сек");
                // These two variables sit at 0x0300AD and 0x0300AF, below the 0x0310xx range of
                // the other settings. Their segment, 0x0003, is the same.
                m_bthSettingsGrp.AddVariable(slaveVar_BT_Time);
                slaveVar_BT_MAC= new SlaveVar_String_ACSII(0x0300AF, 20, false, true, "Адрес блютуз модуля");
                m_bthSettingsGrp.AddVariable(slaveVar_BT_MAC);
            }
            
            m_bthSettingsGrp.SetIdentifierOfSettingsDB(2, null);
            GroupsOfVariables.Add(m_bthSettingsGrp);
            // The null checks skip the read-only setting for versions where the variables were not
            // created. Access is set after the group is registered.
            if (slaveVar_BT_Time != null)
                slaveVar_BT_Time.SetReadWriteAccess(true, false);
            if (slaveVar_BT_MAC!= null)
                slaveVar_BT_MAC.SetReadWriteAccess(true, false);
            // m_BthNameVarRef was assigned unconditionally above. The check therefore always
            // passes here, and the name is marked DontRestore.
            if (m_BthNameVarRef != null)
                m_BthNameVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
        }
    }
}
