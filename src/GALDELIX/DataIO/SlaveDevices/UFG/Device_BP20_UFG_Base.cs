/*
 * Builds the register map of a flow computer with up to eight ultrasonic rays, and turns its
 * polled values into diagnostic states. LoadVersion_2015 runs first. It fills the alarm and event
 * bit-name tables, chooses the password variable, and lays out current values and diagnostics. It
 * then calls AddCommonSettingsGroups and adds range, archive and connection groups, each gated by
 * comparing the integer firmware id against the C_VER constants. Every group shares
 * writeParamsPasswordVar, the notSavedVars list and the GroupsOfVariables collection. The explicit
 * IUfgDiagnosticData members read the m_vis_* fields and the alarm code to report sensor,
 * ultrasound and battery states, ray masks, and AGC and SNR figures in dB, while a nested report
 * task accepts a device version only when its hardware-version entry matches.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.Forms;
using GALDELIX.Forms.Devices.UFG;
using VK_UTSW_Ver8.GasPropsCalcs;

#endregion

namespace GALDELIX.DataIO.SlaveDevices.UFG {
  /// <summary>
  /// Adds the register layout and the IUfgDiagnosticData view on top of BP20Uni.Device_BP20Uni. It
  /// is abstract and is only built through the protected constructor of a derived class.
  /// </summary>
  internal abstract class Device_BP20_UFG_Base : BP20Uni.Device_BP20Uni, IUfgDiagnosticData {
    #region Variables
    /// <summary>
    /// Device clock variable, created in AddCommonSettingsGroups and assigned there to both
    /// m_DeviceDateTime_Read and m_DeviceDateTime_Write. LoadVersion_2015 can only give it a header
    /// display slot after that call returns.
    /// </summary>
    public SlaveVar_DateTime m_Cv_DeviceDateTime;

    /// <summary>
    /// Assigned only when ver is at least 1023; for lower ids LoadVersion_2015 leaves it untouched
    /// and no diagnostics group is listed.
    /// </summary>
    public GroupOfVariables m_DiagnosticVars;

    #region Versions

    /// <summary>
    /// Firmware ids compared as plain integers against ver and UsedFWVersionId. Every gate below is
    /// written as "&gt;=" or "&lt;" against one of them, so for these constants only their relative
    /// order matters.
    /// </summary>
    internal const int C_VER_2_46 = 150323;
    internal const int C_VER_2_48 = 150520;
    internal const int C_VER_2_50 = 150929;
    internal const int C_VER_2_57 = 160208;
    internal const int C_VER_3_00 = 160404;
    internal const int C_VER_3_26 = 160926;
    internal const int C_VER_3_28 = 161014;
    internal const int C_VER_3_34 = 161228;

    /// <summary>
    /// Each C0 id is one above the matching release id (150521 against 150520, 160405 against
    /// 160404). IsModifi_C0 tests them by exact equality, while the ordered gates treat them as
    /// that release or later.
    /// </summary>
    protected const int C_VER_2_48_C0 = 150521;
    protected const int C_VER_3_00_C0 = 160405;

    #endregion

    /// <summary>
    /// Ray count bound used by the diagnostics loops and reported by C_MaxRaysQuantity. The per-ray
    /// arrays further down are sized with the literal 8, so the two have to stay equal for indexes
    /// to line up.
    /// </summary>
    protected const int C_MaxRays = 8;

    #endregion

    #region Methods
    /// <summary>
    /// Returns the device report task. The nested ReportDeviceInfo_BP20_UFG only passes the version
    /// on when the hardware-version entry matches (see its SetVersion).
    /// </summary>
    internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null) {
      return new ReportDeviceInfo_BP20_UFG(this, trBeginCallback, trDoneCallback, tag);
    }

    /// <summary>
    /// Passes the GUID string, full name and short name straight to the base. Register groups are
    /// not built here; they are built in LoadVersion_2015.
    /// </summary>
    protected Device_BP20_UFG_Base(string childDeviceGuidStr, string childDeviceName, string childDeviceShortName) : base(childDeviceGuidStr, childDeviceName, childDeviceShortName) { }

    /// <summary>
    /// Adds the general settings, both frequency outputs, the current output and, before 3.00, the
    /// outgoing-connection group, then the version-specific Bluetooth, technological and password
    /// groups. The incoming curAddress is overwritten at once, and the caller resets it after the
    /// call. The flag arrays arrive from LoadVersion_2015 as copies of the alarm and event name
    /// tables. It must run after writeParamsPasswordVar is set, because every group takes that
    /// variable as its write password.
    /// </summary>
    internal override void AddCommonSettingsGroups(ref uint curAddress, int ver, string[] _ControlRegisterCodesImpl, string[] _TechnoControlRegisterCodesImpl, string[] _activeAlarmsFlags, string[] _activeEventsFlags) {
      // Collects Var_EnableTransport, the internal number and, in the producer techno group, the
      // OEM string and the techno register. The same list object is passed to each group's
      // SetIdentifierOfSettingsDB call together with a numeric id.
      List<ASlaveVariable> notSavedVars = new List<ASlaveVariable>();

      // Fixed start of the general block. (ushort)(200714 >> 16) is 3, the upper half passed to
      // the group constructor.
      curAddress = 200714;
      m_CommonSettings = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16), "Общие настройки");
      m_CommonSettings.SetReadWriteAccess(true, true);
      m_CommonSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
      // AddVariable's result becomes the next variable's address, so each "curAddress =
      // ...AddVariable" line packs entries back to back in the order written. Reordering such
      // lines shifts every later address.
      curAddress = m_CommonSettings.AddVariable(m_Cv_DeviceDateTime = new SlaveVar_DateTime(curAddress, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время прибора", null));
      // Marked DontRestore here and again in the 3.00-to-4.00 block below. The same object serves
      // as both the read and the write target for device time.
      m_Cv_DeviceDateTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
      m_DeviceDateTime_Write = m_Cv_DeviceDateTime;
      m_DeviceDateTime_Write.PasswordVariableForWriteGroup = writeParamsPasswordVar;
      m_DeviceDateTime_Read = m_Cv_DeviceDateTime;

      // SetMaxMinAndDefault takes max, min and default as strings. The contract hour is limited to
      // 0..23 with default 8, and the contract day to 1..31 with default 1.
      curAddress = m_CommonSettings.AddVariable(Var_ContractHour = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Расчетный час", "ч.", null));
      Var_ContractHour.SetMaxMinAndDefault("23", "0", "8");
      Var_ContractDay = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Расчетные сутки", "сут.", null);
      Var_ContractDay.SetMaxMinAndDefault("31", "1", "1");
      curAddress = m_CommonSettings.AddVariable(Var_ContractDay);

      // The device address is always added. The poll period (UInt32, at +1) and the sensor address
      // (at +3) are created at fixed offsets from it in every version, because the 3.00-to-4.00
      // producer group reuses these same objects.
      m_DeviceAddressConfigVarRef = new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес вычислителя", null, null);
      SlaveVar_Integer sensorPollPeriodVar = new SlaveVar_Integer(curAddress + 1u, S_UInt32Type, m_InitOptions_Reg, "Период опроса ПП", "мс", null);
      Var_IspAddress = new SlaveVar_Integer(curAddress + 3u, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес ПП", null, null);
      curAddress = m_CommonSettings.AddVariable(m_DeviceAddressConfigVarRef);
      m_DeviceAddressConfigVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
      // Before 3.00 the poll period and sensor address sit in the general block. From 3.00 the
      // layout resumes at 200724, whatever address the chain had reached.
      if (ver < C_VER_3_00) {
        curAddress = m_CommonSettings.AddVariable(sensorPollPeriodVar);
        curAddress = m_CommonSettings.AddVariable(Var_IspAddress);
      } else {
        curAddress = 200724;
      }

      // Var_CtrlReg is kept as a field but is not put into this group. The group instead gets a
      // SlaveVar_Flags at the same address, built from _ControlRegisterCodesImpl. Commercial users
      // get no write access on Var_CtrlReg.
      Var_CtrlReg = new SlaveVar_Integer(curAddress, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Регистр управления (HEX)", "X8", null);
      Var_CtrlReg.CellStoreType = m_CommonSettings.CellStoreType;
      Var_CtrlReg.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
      curAddress = m_CommonSettings.AddVariable(new SlaveVar_Flags(curAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Регистр управления", _ControlRegisterCodesImpl));

      // The display timers use fixed addresses, and their AddVariable results are discarded, so
      // curAddress is unaffected. The splash timer is listed here only before 3.26; from 3.26 it
      // moves to the producer techno group at the same address, 200728.
      Var_BacklightActiveTime = new SlaveVar_Integer(200726, S_UInt16Type, m_InitOptions_Reg, "Время активности подсветки", "с", null);
      Var_DisplayActiveTime = new SlaveVar_Integer(200727, S_UInt16Type, m_InitOptions_Reg, "Время активности дисплея", "с", null);
      m_CommonSettings.AddVariable(Var_BacklightActiveTime);
      m_CommonSettings.AddVariable(Var_DisplayActiveTime);
      if (ver < C_VER_3_26) {
        Var_SplashActiveTime = new SlaveVar_Integer(200728, S_UInt16Type, m_InitOptions_Reg, "Время активности заставки", "с", null);
        m_CommonSettings.AddVariable(Var_SplashActiveTime);
      }
      // Auto-scroll time at fixed address 200855 is added only once ver reaches C_VER_4_03.
      if (ver >= C_VER_4_03) {
        m_CommonSettings.AddVariable(new SlaveVar_Integer(200855, S_UInt16Type, m_InitOptions_Reg, "Время автоматического листания экранов", "с", null));
      }

      // Частотный выход 1
      curAddress = 200729;
      // Frequency output 1 starts at 200729 with eight Float32 values chained in order. Output 2
      // begins exactly where output 1 ends, so both form one contiguous run.
      m_FreqOut1_Settings = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16), "Настройки частотного выхода 1");
      // The minimum frequency and the frequency factor are kept in locals so that they can be made
      // read-only after both groups are built, while the rest of each group stays writable.
      SlaveVar_Float freq1MinVar = new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Минимальная Частота частотного выхода 1", "Гц", null);
      curAddress = m_FreqOut1_Settings.AddVariable(freq1MinVar);
      curAddress = m_FreqOut1_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальная Частота частотного выхода 1", "Гц", null));
      curAddress = m_FreqOut1_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальный расход 1", null, null));
      SlaveVar_Float freq1FactorVar = new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Частотный фактор выхода 1", null, null);
      curAddress = m_FreqOut1_Settings.AddVariable(freq1FactorVar);
      curAddress = m_FreqOut1_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Частоты частотного выхода 1", null, null));
      curAddress = m_FreqOut1_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Частоты частотного выхода 1", null, null));
      curAddress = m_FreqOut1_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Переменной частотного выхода 1", null, null));
      curAddress = m_FreqOut1_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Переменной частотного выхода 1", null, null));
      m_FreqOut1_Settings.SetReadWriteAccess(true, true);
      m_FreqOut1_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;

      // Частотный выход 2
      m_FreqOut2_Settings = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16), "Настройки частотного выхода 2");
      SlaveVar_Float freq2MinVar = new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Минимальная Частота частотного выхода 2", "Гц", null);
      curAddress = m_FreqOut2_Settings.AddVariable(freq2MinVar);
      curAddress = m_FreqOut2_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальная Частота частотного выхода 2", "Гц", null));
      curAddress = m_FreqOut2_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Максимальный расход 2", null, null));
      SlaveVar_Float freq2FactorVar = new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Частотный фактор выхода 2", null, null);
      curAddress = m_FreqOut2_Settings.AddVariable(freq2FactorVar);
      curAddress = m_FreqOut2_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Частоты частотного выхода 2", null, null));
      curAddress = m_FreqOut2_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Частоты частотного выхода 2", null, null));
      curAddress = m_FreqOut2_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение Переменной частотного выхода 2", null, null));
      curAddress = m_FreqOut2_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление Переменной частотного выхода 2", null, null));
      m_FreqOut2_Settings.SetReadWriteAccess(true, true);
      // Both groups were given read-write access above, but these four variables override it with
      // CanWrite = false after those SetReadWriteAccess calls.
      freq1MinVar.CanWrite = false;
      freq2MinVar.CanWrite = false;
      freq1FactorVar.CanWrite = false;
      freq2FactorVar.CanWrite = false;
      m_FreqOut2_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;

      // The 20-character Bluetooth name is created right after frequency output 2 in every
      // version. Before 3.00 it joins the general block. From 3.00 the address just advances by
      // 10, and m_BthNameVarRef is not added to any group in this method.
      m_BthNameVarRef = new SlaveVar_String_ACSII(curAddress, 20, false, true, "Имя блютуз");
      if (ver < C_VER_3_00) {
        curAddress = m_CommonSettings.AddVariable(m_BthNameVarRef);
      } else {
        curAddress = curAddress + 10u;
      }

      // Before 3.00, the outgoing-connection settings form their own group: two IP/port pairs,
      // three timeouts, a repeat schedule and the active-alarm mask built from _activeAlarmsFlags.
      // From 3.00, connectionGroup stays null, the layout jumps to 200784, and the later null
      // checks skip the group.
      GroupOfVariables connectionGroup = null;
      if (ver < C_VER_3_00) {
        connectionGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16), "Выход на связь");
        connectionGroup.SetReadWriteAccess(true, true);
        connectionGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
        curAddress = connectionGroup.AddVariable(new SlaveVar_IPAddress(curAddress, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес основной"));
        curAddress = connectionGroup.AddVariable(new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "IP порт основной", null, null));
        curAddress = connectionGroup.AddVariable(new SlaveVar_IPAddress(curAddress, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес резервный"));
        curAddress = connectionGroup.AddVariable(new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "IP порт резервный", null, null));
        curAddress = connectionGroup.AddVariable(new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Таймаут соединения с сервером", "мин", null));
        curAddress = connectionGroup.AddVariable(new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Таймаут после первой попытки подключения", "мин", null));
        curAddress = connectionGroup.AddVariable(new SlaveVar_Integer(curAddress, S_UInt16Type, m_InitOptions_Reg, "Таймаут между попытками подключения (последующие)", "мин", null));
        curAddress = connectionGroup.AddVariable(new SlaveVar_Shedule_BP20(curAddress, SlaveVar_Shedule_BP20.ValueTypes.BP20UDT1, "Повтор выхода на связь"));
        curAddress = connectionGroup.AddVariable(new SlaveVar_Flags(curAddress, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных тревог", _activeAlarmsFlags));
      } else {
        curAddress = 200784;
      }

      // The enum's keys are the numeric speeds and its texts append the unit. SortedList.Add
      // throws ArgumentException if m_MySerialPortSpeeds holds the same speed twice.
      SortedList<long, string> portSpeeds = new SortedList<long, string>();
      for (int i = 0; i < m_MySerialPortSpeeds.Length; i++) {
        portSpeeds.Add((long)m_MySerialPortSpeeds[i], m_MySerialPortSpeeds[i] + " Бит/с");
      }
      // RS485 #1 speed is chained at the current address and marked DontRestore. The reply-delay
      // switch and, from 4.00, the second port's speed and delay sit at fixed addresses 200801,
      // 200802 and 200804, which do not move curAddress.
      SlaveVar_Enums rs485SpeedVar = new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Скорость работы интерфейса RS485 #1", portSpeeds);
      curAddress = m_CommonSettings.AddVariable(rs485SpeedVar);
      rs485SpeedVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
      // These two gates read UsedFWVersionId rather than the ver argument.
      if (UsedFWVersionId >= C_VER_2_46) {
        m_CommonSettings.AddVariable(new SlaveVar_Enums(200801, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Задержка 50 мс перед ответом для RS485 #1", 0, new string[] { "Отключена", "Включена" }));
      }
      if (UsedFWVersionId >= C_VER_4_00) {
        m_CommonSettings.AddVariable(new SlaveVar_Enums(200802, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Скорость работы интерфейса RS485 #2", portSpeeds));
        m_CommonSettings.AddVariable(new SlaveVar_Enums(200804, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Задержка 50 мс перед ответом для RS485 #2", 0, new string[] { "Отключена", "Включена" }));
      }

      // Токовый выход
      m_CurrentOut_Settings = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16), "Настройки токового выхода");
      // The current-output group continues the chain after the RS485 speed. It holds six Float32
      // values: the flows for 4 mA and 20 mA, then the offset and gain pairs for current and for
      // flow.
      m_CurrentOut_Settings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
      m_CurrentOut_Settings.SetReadWriteAccess(true, true);
      curAddress = m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Значение расхода для тока 4 мА", "м³/ч", null));
      curAddress = m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Значение расхода для тока 20 мА", "м³/ч", null));
      curAddress = m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение тока токового выхода", "мА", null));
      curAddress = m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление тока токового выхода", null, null));
      curAddress = m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Смещение переменной токового выхода по расходу", "м³/ч", null));
      curAddress = m_CurrentOut_Settings.AddVariable(new SlaveVar_Float(curAddress, S_Float32Type, m_InitOptions_Reg, "Усиление переменной токового выхода по расходу", null, null));

      // Two modes are offered, keyed 0 (off) and 101 (on for 30 minutes).
      SortedList<long, string> transportModes = new SortedList<long, string>();
      transportModes.Add(0, "ВЫКЛ");
      transportModes.Add(101, "ВКЛ на 30 минут");
      // Var_EnableTransport is always built and kept. Only developer builds on firmware before
      // 3.00 list it in the general block; every other case skips one address so later entries do
      // not shift. The 3.00-to-4.00 producer group reuses the same object.
      Var_EnableTransport = new SlaveVar_Enums(curAddress, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Ретранслирование данных для ИСП", transportModes);
      Var_EnableTransport.CellStoreType = SegmentCellType.Word;
      Var_EnableTransport.PasswordVariableForWriteGroup = writeParamsPasswordVar;
      Var_EnableTransport.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
      if ((m_Applicable == SoftwareApplicationEnum.Developer) && (ver < C_VER_3_00)) {
        curAddress = m_CommonSettings.AddVariable(Var_EnableTransport);
      } else {
        curAddress = curAddress + 1u;
      }
      // Commercial users get no write access. The variable enters notSavedVars whether or not it
      // was added to a group.
      Var_EnableTransport.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
      notSavedVars.Add(Var_EnableTransport);

      // The UInt32 internal number is chained here only for developer or first-tune builds on
      // firmware before 3.00. From 3.00 to 4.00, producer builds see it at fixed address 200799 in
      // the techno group instead.
      if ((m_Applicable == SoftwareApplicationEnum.Developer) || (m_Applicable == SoftwareApplicationEnum.FirstTune)) {
        if (UsedFWVersionId < C_VER_3_00) {
          SlaveVar_Integer internalNumberVar = new SlaveVar_Integer(curAddress, S_UInt32Type, m_InitOptions_Reg, "Внутренний номер", null, null);
          curAddress = m_CommonSettings.AddVariable(internalNumberVar);
          internalNumberVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
          notSavedVars.Add(internalNumberVar);
        }
      }

      // From 3.28, the interface language, screen flip and external-power wake options are added
      // at fixed addresses 200833, 200835 and 200837. They are two apart, each an E_UInt32, and
      // their results do not move curAddress.
      if (ver >= C_VER_3_28) {
        m_CommonSettings.AddVariable(new SlaveVar_Enums(200833, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Язык интерфейса прибора", 0, new string[] { "Русский", "Английский", "Немецкий" }));
        m_CommonSettings.AddVariable(new SlaveVar_Enums(200835, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Переворачивать экран", 0, new string[] { "Нет", "Да" }));
        m_CommonSettings.AddVariable(new SlaveVar_Enums(200837, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Не просыпаться от внешнего питания", 0, new string[] { "Нет", "Да" }));
      }

      // Settings ids are 1 for the general block, 2 shared by both frequency outputs and the
      // current output, and 3 for the pre-3.00 connection group. Every call receives the same
      // notSavedVars list object.
      m_CommonSettings.SetIdentifierOfSettingsDB(1, notSavedVars);
      m_FreqOut1_Settings.SetIdentifierOfSettingsDB(2, notSavedVars);
      m_FreqOut2_Settings.SetIdentifierOfSettingsDB(2, notSavedVars);
      m_CurrentOut_Settings.SetIdentifierOfSettingsDB(2, notSavedVars);
      if (connectionGroup != null) {
        connectionGroup.SetIdentifierOfSettingsDB(3, notSavedVars);
      }

      // Groups are appended in this order, after the current-values and diagnostics groups that
      // LoadVersion_2015 already added.
      GroupsOfVariables.Add(m_CommonSettings);
      GroupsOfVariables.Add(m_FreqOut1_Settings);
      GroupsOfVariables.Add(m_FreqOut2_Settings);
      GroupsOfVariables.Add(m_CurrentOut_Settings);
      if (connectionGroup != null) {
        GroupsOfVariables.Add(connectionGroup);
      }

      // The Bluetooth group follows from 3.00 and the technological group from 4.00. The password
      // group is added last, from 3.00.
      if (ver >= C_VER_3_00) {
        MakeGroup_BluetoothSettings(ver, m_Applicable);
      }
      if (ver >= C_VER_4_00) {
        MakeGroup_TechnologicGrpSettings(ver, m_Applicable);
      }

      // Only firmware from 3.00 up to, but not including, 4.00 reaches this block. For producer
      // builds it combines the reused poll period, sensor address, splash timer and transport
      // variables with fixed-address technological values. These include battery data, the power
      // mode, the screen mask from 3.26 and the OEM string from 3.34, all in one group with
      // settings id 2.
      if ((ver < C_VER_4_00) && (ver >= C_VER_3_00)) {
        if (OnlyForProducer) {
          // Only the upper half of curAddress is used here. Every variable added below carries its
          // own fixed or reused address.
          GroupOfVariables technoGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(curAddress >> 16), "Технологические параметры");
          technoGroup.SetReadWriteAccess(true, true);
          technoGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
          technoGroup.AddVariable(sensorPollPeriodVar);
          technoGroup.AddVariable(Var_IspAddress);
          if (ver >= C_VER_3_26) {
            Var_SplashActiveTime = new SlaveVar_Integer(200728, S_UInt16Type, m_InitOptions_Reg, "Время активности заставки", "с", null);
            technoGroup.AddVariable(Var_SplashActiveTime);
          }
          technoGroup.AddVariable(Var_EnableTransport);
          // The internal number, the techno register and the OEM string are added to notSavedVars
          // after the earlier SetIdentifierOfSettingsDB calls and before this group's own call.
          SlaveVar_Integer internalNumberVar = new SlaveVar_Integer(200799, S_UInt32Type, m_InitOptions_Reg, "Внутренний номер", null, null);
          technoGroup.AddVariable(internalNumberVar);
          internalNumberVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
          technoGroup.AddVariable(new SlaveVar_Integer(200817, S_UInt32Type, m_InitOptions_Reg, "Интервал опроса ПП в автономном режиме", "мс", null));
          internalNumberVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
          technoGroup.AddVariable(new SlaveVar_Integer(200819, S_UInt32Type, m_InitOptions_Reg, "Интервал формирования часовой записи архива", "мс", null));
          // Var_TechnoSettingsReg is only assigned in this method for producer builds on firmware
          // from 3.00 to below 4.00.
          technoGroup.AddVariable(Var_TechnoSettingsReg = new SlaveVar_Flags(200821, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Технологический регистр управления", _TechnoControlRegisterCodesImpl));
          technoGroup.AddVariable(new SlaveVar_Float(200823, S_Float32Type, m_InitOptions_Reg, "Ёмкость батареи, мА*час", "мА*час", null));
          technoGroup.AddVariable(new SlaveVar_Float(200825, S_Float32Type, m_InitOptions_Reg, "Израсходованная ёмкость батареи, мА*час", "мА*час", null));
          technoGroup.AddVariable(new SlaveVar_Float(200827, S_Float32Type, m_InitOptions_Reg, "Среднее потребление прибора, мА", "мА", null));
          technoGroup.AddVariable(new SlaveVar_Enums(200829, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Управление питанием", 0, new string[] { "Рабочий режим", "Режим энергосбережения" }));
          if (ver >= C_VER_3_26) {
            // The screen-hiding mask takes its flag names from m_TechnoDisplaysMask and exists
            // from 3.26.
            technoGroup.AddVariable(new SlaveVar_Flags(200831, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска скрытия экранов", m_TechnoDisplaysMask));
          }
          if (ver >= C_VER_3_34) {
            // A 12-character OEM string at 200839, from 3.34, also recorded in notSavedVars.
            SlaveVar_String_ACSII oemStringVar = new SlaveVar_String_ACSII(200839, 12, false, true, "OEM String");
            technoGroup.AddVariable(oemStringVar);
            notSavedVars.Add(oemStringVar);
          }
          notSavedVars.Add(internalNumberVar);
          notSavedVars.Add(Var_TechnoSettingsReg);
          technoGroup.SetIdentifierOfSettingsDB(2, notSavedVars);
          GroupsOfVariables.Add(technoGroup);
        }

        // Within the same version range, the clock, device address, RS485 speed, transport and
        // Bluetooth name are marked DontRestore again. All five were assigned above before these
        // checks run.
        if (m_Cv_DeviceDateTime != null) {
          m_Cv_DeviceDateTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
        }
        if (m_DeviceAddressConfigVarRef != null) {
          m_DeviceAddressConfigVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
        }
        if (rs485SpeedVar != null) {
          rs485SpeedVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
        }
        if (Var_EnableTransport != null) {
          Var_EnableTransport.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
        }
        if (m_BthNameVarRef != null) {
          m_BthNameVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
        }
      }

      if (ver >= C_VER_3_00) {
        MakeGroup_ManagePasswords(ver, m_Applicable, false);
      }
    }

    /// <summary>
    /// Builds the whole variable map for firmware id ver, and the order of steps matters. The name
    /// tables come first because the alarm code and event variables take them. ResetVariablesToNull
    /// is called before any m_Cv_* field is assigned, and the later null checks expect the fields a
    /// version does not create to be null. The password variable is chosen before any group uses
    /// it, and AddCommonSettingsGroups runs before the clock gets its display order.
    /// </summary>
    protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp) {
      // There are 32 name slots, each filled at SlaveDevice_v3.GetFlagIndex of a single-bit mask.
      // Slots that are never assigned stay null.
      m_ArchiveAlarmCodesBitsImpl = new string[32];
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "НС от ПП: Т > Tmax";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000002)] = "НС от ПП: T < Tmin";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000004)] = "НС от ПП: P > Pmax";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000008)] = "НС от ПП: P < Pmin";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000010)] = "НС от ПП: Признак наличия информации в статусе";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000020)] = "НС от ПП: Превышение ошибок УЗ";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000040)] = "НС от ПП: Загрязнение УЗ";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000100)] = "НС от ПП: Сбой ультразвука - нет ни одного луча";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00004000)] = "НС от ПП: Сбой АЦП";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00008000)] = "НС от ПП: Сбой памяти";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00010000)] = "Общий бит НС от ПП";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00020000)] = "Нет питания";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00040000)] = "Нет связи с ПП";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00080000)] = "НС по расходу: Q > Qmax или Qotc <= Q <= Qmin";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00100000)] = "НС по температуре: Т > Tmax или T < Tmin";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00200000)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00400000)] = "НС по скорости звука: Vs > Vs max или Vs < Vs min";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00800000)] = "НС по скорости потока: Vp > Vp max или Vp < Vp min";
      m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000000)] = "Общий бит НС";

      // Event names use the same 32-slot layout. From 4.02, two more event bits are named and one
      // control-register name is set.
      m_ArchiveEventCodesBitsImpl = new string[32];
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "Режим работы от сети";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00400000)] = "Ошибка LCD";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00800000)] = "Ошибка микросхемы часов";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x01000000)] = "Низкий уровень напряжения питания";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x02000000)] = "Низкий уровень заряда батареи";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x04000000)] = "Вскрытие корпуса";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x08000000)] = "Внешнее питание";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x10000000)] = "Ошибка токового выхода";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x20000000)] = "Ошибка м/сх FLASH";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000000)] = "Ошибка м/сх FRAM";
      m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000000)] = "Общий бит тревог";
      if (ver >= C_VER_4_02) {
        // The control register table is changed before AddCommonSettingsGroups reads it, so the
        // flags view in the general block picks up this name.
        m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00010000)] = "Совмещать журнал событий и журнал изменений параметров";
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00100000)] = "Защита записи параметров включена";
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00200000)] = "Расход в диапазоне Qотс < Q < Qmin";
      }

      // m_Fun_x17_available is true from 4.00 on.
      m_Fun_x17_available = ver >= C_VER_4_00;
      base.ResetVariablesToNull();
      // MaskOfReverseFlowBit is set to 1 for every version.
      MaskOfReverseFlowBit = 1;

      List<ASlaveVariable> notSavedVars = new List<ASlaveVariable>();

      // Before 3.00, the write password is a 20-character string at 200704 and m_PasswordHash is
      // null. From 3.00, it is a UInt32 at 258048 held in m_PasswordHash. In both cases the
      // variable is writable but not readable.
      if (ver < C_VER_3_00) {
        m_PasswordHash = null;
        writeParamsPasswordVar = new SlaveVar_String_ACSII(200704, 20, false, true, "Пароль старый");
        writeParamsPasswordVar.CellStoreType = SegmentCellType.Word;
        writeParamsPasswordVar.SetReadWriteAccess(false, true);
      } else {
        m_PasswordHash = new SlaveVar_Integer(258048, S_UInt32Type, m_InitOptions_Reg, "Текущий пароль для доступа", null, null);
        m_PasswordHash.CellStoreType = SegmentCellType.Word;
        m_PasswordHash.SetReadWriteAccess(false, true);
        writeParamsPasswordVar = m_PasswordHash;
      }

      // The starting masks list the bits to hide on C0 devices and on a failed Zc state, and they
      // are inverted at the end of this method. For firmware from 2.50, 0x80310000 | 0x0F gives
      // 0x8031000F, stored as 0x7FCEFFF0; the Zc mask ends as 0x3FFFFFFF.
      Modifi_C0_AlarmsMask = 0x80310000;
      Modifi_Zc_AlarmsMask = 0xC0000000;

      // From 3.00, three more alarm bits get names. One of them, 0x40000000, is also the bit
      // tested by vis_StateOfZc.
      if (ver >= C_VER_3_00) {
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000000)] = "НС по расчёту коэффициента сжимаемости";
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00002000)] = "НС от ПП: Сервисный режим";
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00001000)] = "НС от ПП: Ошибка настроек прибора";
      }
      // Firmware before 2.50 uses other names for the five lowest alarm bits. It also hides only
      // 0x0C on C0 devices instead of 0x0F, so bits 0x01 and 0x02 stay visible there.
      if (ver < C_VER_2_50) {
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "Отказ УЗ датчика";
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000002)] = "АЦП2 не отвечает";
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000004)] = "НС датчика температуры";
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000008)] = "НС датчика давления";
        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000010)] = "НС оперативной памяти";
        Modifi_C0_AlarmsMask |= 0x0C;
      } else {
        Modifi_C0_AlarmsMask |= 0x0F;
      }
      // From 3.26, three event bits are assigned again with the same texts as above.
      if (ver >= C_VER_3_26) {
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "Режим работы от сети";
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00400000)] = "Ошибка LCD";
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00800000)] = "Ошибка микросхемы часов";
      }
      // From 3.34, the bit in m_MaskOfSensorsPTavailable and event bits 0x04 and 0x08 get names.
      if (ver >= C_VER_3_34) {
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(m_MaskOfSensorsPTavailable)] = "Датчики P и T не подключены";
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000004)] = "Выход за пределы применимости метода расчёта по температуре";
        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000008)] = "Выход за пределы применимости метода расчёта по давлению";
      }

      // Текущие значения
      uint address = 262144;
      // Current values start at 262144, whose upper half is 4. They are chained from flow through
      // reverse standard volume, and each m_Cv_* assignment keeps a reference for the display
      // order set further down.
      m_CurrentValues = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), "Текущие значения");
      address = m_CurrentValues.AddVariable(m_Cv_Flow_Std = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Расход стандартный", "м³/ч", null));
      address = m_CurrentValues.AddVariable(m_Cv_Flow_Work = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Расход рабочий", "м³/ч", null));
      address = m_CurrentValues.AddVariable(m_Cv_T_C = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", null));
      address = m_CurrentValues.AddVariable(m_Cv_Pabs_MPa = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Давление абсолютное", "МПа", null));
      address = m_CurrentValues.AddVariable(m_Cv_FlowSpeed = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Скорость потока", "м/с", null));
      address = m_CurrentValues.AddVariable(m_Cv_SoundSpeed = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Скорость звука", "м/с", null));
      address = m_CurrentValues.AddVariable(m_Cv_Pizb_MPa = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Давление избыточное", "МПа", null));
      address = m_CurrentValues.AddVariable(m_Cv_KoeffCompress = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости (Z/Zc)", null, null));
      // This device-time entry is a separate variable from m_Cv_DeviceDateTime, shown as
      // yyyy.MM.dd HH:mm:ss.
      address = m_CurrentValues.AddVariable(new SlaveVar_DateTime(address, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время в устройстве", "yyyy.MM.dd HH:mm:ss"));
      // The alarm code takes m_ArchiveAlarmCodesBitsImpl itself, not a copy.
      // vis_AlarmCodeFlagsImpl returns its FlagValuesArray.
      m_Cv_AlarmCode = new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl);
      address = m_CurrentValues.AddVariable(m_Cv_AlarmCode);
      address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Время работы", "сек", null));
      address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Время простоя", "сек", null));
      // The instance UID is a UInt64 shown with the X16 format.
      address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt64Type, m_InitOptions_Reg, "UID экземпляра", null, "X16"));
      address = m_CurrentValues.AddVariable(m_Var_SerialNumber = new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Внутренний номер", null, null));
      address = m_CurrentValues.AddVariable(m_Cv_DeviceT_C = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Температура прибора", "°C", null));
      address = m_CurrentValues.AddVariable(m_Cv_DeviceUsys = new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Напряжения питания прибора", "мВ", null));
      address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Рабочий объём", "м³", null));
      address = m_CurrentValues.AddVariable(m_Cv_Volume_Std = new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Стандартный объём", "м³", null));
      address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Рабочий объём реверсивный", "м³", null));
      address = m_CurrentValues.AddVariable(m_Cv_VolumeRev_Std = new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Стандартный объём реверсивный", "м³", null));

      // Mass values sit at fixed offsets 118, 120 and 122 within the same upper half: (262144 &
      // 0xFFFF0000) | 118 gives 262262. Their results are discarded, so the chain only resumes
      // with the density at offset 124, whose result is kept.
      if (ver >= C_VER_2_50) {
        m_CurrentValues.AddVariable(m_Cv_MassFlowRate = new SlaveVar_Float((address & 0xFFFF0000) | 118, S_Float32Type, m_InitOptions_Reg, "Массовый расход", "кг/ч", null));
        m_CurrentValues.AddVariable(m_Cv_MassSum = new SlaveVar_Integer((address & 0xFFFF0000) | 120, S_UInt32Type, m_InitOptions_Reg, "Масса", "кг", null));
        m_CurrentValues.AddVariable(m_Cv_MassSumRev = new SlaveVar_Integer((address & 0xFFFF0000) | 122, S_UInt32Type, m_InitOptions_Reg, "Масса (обр.)", "кг", null));
        if (ver >= C_VER_2_57) {
          address = m_CurrentValues.AddVariable(new SlaveVar_Float((address & 0xFFFF0000) | 124, S_Float32Type, m_InitOptions_Reg, "Плотность газа при 20 °С", "кг/м³", null));
          if (ver >= C_VER_3_00) {
            // From 3.00, the event, connection-history, SIM and accumulated-alarm values chain on
            // from after the density. The event flag variables share m_ArchiveEventCodesBitsImpl
            // for their bit names, and the alarm ones share m_ArchiveAlarmCodesBitsImpl.
            address = m_CurrentValues.AddVariable(m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl));
            address = m_CurrentValues.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленное состояние событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
            address = m_CurrentValues.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленные изменения состояний событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
            address = m_CurrentValues.AddVariable(new SlaveVar_DateTime(address, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата и время последнего успешного выхода на связь", "yyyy.MM.dd HH:mm:ss"));
            address = m_CurrentValues.AddVariable(m_Cv_BatteryLevel = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Текущий заряд батареи, %", "%", null));
            address = m_CurrentValues.AddVariable(new SlaveVar_IPAddress(address, SlaveVar_IPAddress.ValueTypes.IpV4, "Собственный IP-адрес"));
            address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Версия модема", "", null));
            address = m_CurrentValues.AddVariable(new SlaveVar_Enums(address, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Состояние SIM", 0, m_StatusSIM));
            address = m_CurrentValues.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленное состояние НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
            address = m_CurrentValues.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленные изменения НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
            if (ver >= C_VER_3_26) {
              address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Общее кол-во попыток подключения", null, null));
              address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Кол-во неудачных попыток подключения", null, null));
              address = m_CurrentValues.AddVariable(new SlaveVar_Integer(address, S_UInt32Type, m_InitOptions_Reg, "Время работы модема от батареи", "сек", null));
              if (ver >= C_VER_3_28) {
                // From 3.28, standard volume and mass get a second, wider form plus a shared
                // timestamp. From 4.14 they are Float64 in m³ and kg, with Z and Zc at fixed
                // offsets 169 and 171; before that they are UInt64 in litres and grams. The
                // auto-update short names chosen below follow the same split, so each name matches
                // one unit.
                ASlaveVariable volumeStdVar;
                ASlaveVariable massVar;
                if (ver >= C_VER_4_14) {
                  m_CurrentValues.AddVariable(m_Cv_Z = new SlaveVar_Float((address & 0xFFFF0000) | 169, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости при тек. условиях (Z)", null, null));
                  m_CurrentValues.AddVariable(m_Cv_Zc = new SlaveVar_Float((address & 0xFFFF0000) | 171, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости при С.У. (Zc)", null, null));
                  volumeStdVar = new SlaveVar_Float(address, S_Float64Type, m_InitOptions_Reg, "Стандартный объём", "м³", "N5");
                  address = m_CurrentValues.AddVariable(volumeStdVar);
                  massVar = new SlaveVar_Float(address, S_Float64Type, m_InitOptions_Reg, "Масса", "кг", "N5");
                  address = m_CurrentValues.AddVariable(massVar);
                } else {
                  volumeStdVar = new SlaveVar_Integer(address, S_UInt64Type, m_InitOptions_Reg, "Стандартный объём", "л", null);
                  address = m_CurrentValues.AddVariable(volumeStdVar);
                  massVar = new SlaveVar_Integer(address, S_UInt64Type, m_InitOptions_Reg, "Масса", "г.", null);
                  address = m_CurrentValues.AddVariable(massVar);
                }
                // The timestamp follows the two totals in the chain. All three get AU_AccTable |
                // AU_Header auto-update options below.
                SlaveVar_Integer timeStampVar = new SlaveVar_Integer(address, S_UInt64Type, m_InitOptions_Reg, "Метка времени для объёма и массы", "мс", null);
                address = m_CurrentValues.AddVariable(timeStampVar);
                if (ver >= C_VER_3_34) {
                  // Current density uses fixed address 262307, which is 262144 + 163, and does not
                  // move the chain.
                  m_CurrentValues.AddVariable(m_Cv_CurDencity = new SlaveVar_Float(262307, S_Float32Type, m_InitOptions_Reg, "Текущая плотность", "кг/м³", null));
                }
                if (ver >= C_VER_4_14) {
                  volumeStdVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolSt_F64, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
                  massVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassSum_F64, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
                } else {
                  volumeStdVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolSt_L, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
                  massVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassSum_Gr, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
                }
                timeStampVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolSt_TS1, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
              }
            }
          }
        }
      }
      // Current values are readable but not writable. The group is registered before diagnostics
      // and every settings group.
      m_CurrentValues.SetReadWriteAccess(true, false);
      GroupsOfVariables.Add(m_CurrentValues);

      // Порядок отображения переменных
      int order = 0;
      // Display order is handed out by order++, so optional values only take a slot when they
      // exist. With no Z, Zc or density, working flow gets 0, standard flow 1 and temperature 2;
      // each optional value that is present pushes every later value up by one.
      m_Cv_Flow_Work.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Qwr, AutoUpdateAppEnum.AU_All, "G6", order++);
      m_Cv_Flow_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Qst, AutoUpdateAppEnum.AU_All, "G6", order++);
      if (m_Cv_Z != null) {
        m_Cv_Z.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Z, AutoUpdateAppEnum.AU_WithoutUserView, "N6", order++);
      }
      if (m_Cv_Zc != null) {
        m_Cv_Zc.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Zc, AutoUpdateAppEnum.AU_WithoutUserView, "N6", order++);
      }
      if (m_Cv_CurDencity != null) {
        m_Cv_CurDencity.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_CurDencity, AutoUpdateAppEnum.AU_WithoutUserView, "G6", order++);
      }
      m_Cv_T_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_T_C, AutoUpdateAppEnum.AU_All, "N2", order++);
      m_Cv_Pabs_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Pabs_MPA, AutoUpdateAppEnum.AU_All, "N3", order++);
      if (m_Cv_SoundSpeed != null) {
        m_Cv_SoundSpeed.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Vs, AutoUpdateAppEnum.AU_All, "G5", order++);
      }
      m_Cv_AlarmCode.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_AlarmCode, AutoUpdateAppEnum.AU_All, null, order++);
      if (m_Cv_AlarmsAndWarnings != null) {
        m_Cv_AlarmsAndWarnings.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_AlarmsWarnings, AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView, null, order++);
      }
      m_Cv_Pizb_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Pizb, AutoUpdateAppEnum.AU_WithoutUserView, "N3", order++);
      m_Cv_Volume_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolSt, AutoUpdateAppEnum.AU_WithoutUserView, null, order++);
      m_Cv_VolumeRev_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolStRev, AutoUpdateAppEnum.AU_WithoutUserView, null, order++);
      m_Cv_FlowSpeed.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Vflow, AutoUpdateAppEnum.AU_All, "N2", order++);
      if (m_Cv_BatteryLevel != null) {
        m_Cv_BatteryLevel.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_BatLevel, AutoUpdateAppEnum.AU_UserView, null, order++);
      }
      m_Cv_DeviceT_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_DeviceT, AutoUpdateAppEnum.AU_All, "N1", order++);
      m_Cv_DeviceUsys.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Usys, AutoUpdateAppEnum.AU_All, null, order++);
      m_Cv_KoeffCompress.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_KoeffCompress, AutoUpdateAppEnum.AU_All, null, order++);
      // The three mass entries are ordered only when all three exist, which in this method means
      // firmware from 2.50.
      if ((m_Cv_MassFlowRate != null) && (m_Cv_MassSum != null) && (m_Cv_MassSumRev != null)) {
        m_Cv_MassFlowRate.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassFlow, AutoUpdateAppEnum.AU_All, null, order++);
        m_Cv_MassSum.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassSum, AutoUpdateAppEnum.AU_All, null, order++);
        m_Cv_MassSumRev.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassSumRev, AutoUpdateAppEnum.AU_All, null, order++);
      }
      // Диагностика
      if (ver >= 1023) {
        address = 196652;
        m_DiagnosticVars = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), "Диагностика");
        SlaveVar_Integer channelsStatusVar = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Расширенные статусы каналов", null, "X8");
        channelsStatusVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_ChsSt, AutoUpdateAppEnum.AU_UserView, null, 0);
        channelsStatusVar.CellStoreType = SegmentCellType.Word;
        address = m_DiagnosticVars.AddVariable(channelsStatusVar);
        // Pair 0 gives the short name ErrorPerc_Rays01 and pair 3 gives ErrorPerc_Rays67, because
        // the two indices are concatenated without a separator.
        for (int pair = 0; pair < 4; pair++) {
          SlaveVar_Integer errorPercVar = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, string.Format("Проценты ошибок подлучей {0} и {1}", 2 * pair, 2 * pair + 1), null, "X8");
          errorPercVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("ErrorPerc_Rays" + (2 * pair).ToString() + (2 * pair + 1).ToString(), AutoUpdateAppEnum.AU_UserView, null, 0);
          errorPercVar.CellStoreType = SegmentCellType.Word;
          address = m_DiagnosticVars.AddVariable(errorPercVar);
        }
        for (int ray = 0; ray < C_MaxRays; ray++) {
          SlaveVar_Float flowSpeedVar = new SlaveVar_Float(address, SlaveVar_Float.ValueTypes.Float32, m_InitOptions_Reg, "Скорость потока фильтрованная луча " + ray, null, null);
          flowSpeedVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VFlow_X + ray.ToString(), AutoUpdateAppEnum.AU_UserView, "N3", 0);
          flowSpeedVar.CellStoreType = SegmentCellType.Word;
          address = m_DiagnosticVars.AddVariable(flowSpeedVar);
        }
        for (int ray = 0; ray < C_MaxRays; ray++) {
          SlaveVar_Float soundSpeedVar = new SlaveVar_Float(address, SlaveVar_Float.ValueTypes.Float32, m_InitOptions_Reg, "Скорость звука фильтрованная луча " + ray, null, null);
          soundSpeedVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Vray_X + ray.ToString(), AutoUpdateAppEnum.AU_UserView, "N3", 0);
          soundSpeedVar.CellStoreType = SegmentCellType.Word;
          address = m_DiagnosticVars.AddVariable(soundSpeedVar);
        }
        // From 2.48, the chain adds ray count, ray offset, eight AGC indices, sound-speed status,
        // Rg, the alarm and warning criteria and eight SNR values. The diagnostics group then
        // marks 43 variables AU_UserView instead of 21.
        if (ver >= C_VER_2_48) {
          SlaveVar_Integer raysCountVar = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Кол-во лучей", null, null);
          address = m_DiagnosticVars.AddVariable(raysCountVar);
          raysCountVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_NRays, AutoUpdateAppEnum.AU_UserView, null, 0);
          SlaveVar_Integer raysOffsetVar = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Смещение лучей", null, null);
          address = m_DiagnosticVars.AddVariable(raysOffsetVar);
          raysOffsetVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_OffRays, AutoUpdateAppEnum.AU_UserView, null, 0);
          for (int ray = 0; ray < C_MaxRays; ray++) {
            SlaveVar_Integer agcIndexVar = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Индекс АРУ луча " + ray, null, null);
            agcIndexVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Agc_" + ray, AutoUpdateAppEnum.AU_UserView, null, 0);
            address = m_DiagnosticVars.AddVariable(agcIndexVar);
          }
          SlaveVar_Integer soundSpeedStatusVar = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Статусы лучей по скорости звука", null, null);
          soundSpeedStatusVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("StatusOfSS", AutoUpdateAppEnum.AU_UserView, null, 0);
          address = m_DiagnosticVars.AddVariable(soundSpeedStatusVar);
          SlaveVar_Integer rgVar = new SlaveVar_Integer(address, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Значение резистора Rg", null, null);
          rgVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Rg", AutoUpdateAppEnum.AU_UserView, null, 0);
          address = m_DiagnosticVars.AddVariable(rgVar);
          SlaveVar_Float ssAlarmVar = new SlaveVar_Float(address, SlaveVar_Float.ValueTypes.Float32, m_InitOptions_Reg, "Критерий тревоги по скорости звука", null, null);
          ssAlarmVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("SS Alarm", AutoUpdateAppEnum.AU_UserView, null, 0);
          address = m_DiagnosticVars.AddVariable(ssAlarmVar);
          SlaveVar_Float ssWarningVar = new SlaveVar_Float(address, SlaveVar_Float.ValueTypes.Float32, m_InitOptions_Reg, "Критерий предупреждения по скорости звука", null, null);
          ssWarningVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("SS Warning", AutoUpdateAppEnum.AU_UserView, null, 0);
          address = m_DiagnosticVars.AddVariable(ssWarningVar);
          for (int ray = 0; ray < C_MaxRays; ray++) {
            SlaveVar_Float snrVar = new SlaveVar_Float(address, SlaveVar_Float.ValueTypes.Float32, m_InitOptions_Reg, "Сигнал/Шум луча " + ray, null, null);
            snrVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("SNR_" + ray, AutoUpdateAppEnum.AU_UserView, null, 0);
            address = m_DiagnosticVars.AddVariable(snrVar);
          }
        }
        // Diagnostic values are readable only. The group is listed only when it was built.
        m_DiagnosticVars.SetReadWriteAccess(true, false);
        GroupsOfVariables.Add(m_DiagnosticVars);
      }

      // Element-wise copies of both name tables are made here. AddCommonSettingsGroups and the
      // event-triggered connection masks receive these copies rather than the m_Archive* arrays
      // themselves.
      string[] alarmFlags = new string[m_ArchiveAlarmCodesBitsImpl.Length];
      for (int i = 0; i < m_ArchiveAlarmCodesBitsImpl.Length; i++) {
        alarmFlags[i] = m_ArchiveAlarmCodesBitsImpl[i];
      }
      string[] eventFlags = new string[m_ArchiveEventCodesBitsImpl.Length];
      for (int i = 0; i < m_ArchiveEventCodesBitsImpl.Length; i++) {
        eventFlags[i] = m_ArchiveEventCodesBitsImpl[i];
      }
      // address is passed by ref, but AddCommonSettingsGroups overwrites it at once, and this
      // method resets it to 201216 straight after. Its value on either side of the call is not
      // used.
      AddCommonSettingsGroups(ref address, ver, m_ControlRegisterCodesImpl, m_TechnoControlRegisterCodesImpl, alarmFlags, eventFlags);
      // The clock is created inside AddCommonSettingsGroups, so its header slot can only be set
      // here. It takes the next order number after all current values.
      if (m_Cv_DeviceDateTime != null) {
        m_Cv_DeviceDateTime.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_DeviceDateTime, AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView, null, order++);
      }

      // Регистры результата связи
      address = 201216;
      // Connection result registers start at 201216. The NUL character in the name splits off the
      // same prefix that the connection groups below use.
      m_ConnectionsSettings = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), "Выходы на связь\0Регистры результата связи");
      m_ConnectionsSettings.SetReadWriteAccess(true, true);
      address = m_ConnectionsSettings.AddVariable(m_Reg_AckReceivedMessage = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Подтверждение приёма пакета", null, null));
      address = m_ConnectionsSettings.AddVariable(m_Reg_CloseConnection = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Регистр закрытия соединения", null, null));
      // From 3.28, an autonomous-mode control register follows. The m_Reg_* variables are always
      // created, but the group is only listed for producer builds.
      if (ver >= C_VER_3_28) {
        address = m_ConnectionsSettings.AddVariable(m_Reg_ManageAutonomus = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Управление автономной работой", null, null));
      }
      if (OnlyForProducer) {
        GroupsOfVariables.Add(m_ConnectionsSettings);
      }

      // Настройки диапазонов
      address = 202752;
      // Range settings start at 202752. They hold the flow limits and cutoff, the contract flows,
      // and the temperature and absolute-pressure limits with their contract values, then
      // barometric pressure and, from 2.46, pulse weight.
      m_DiapSettings = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), "Настройки диапазонов");
      m_DiapSettings.SetReadWriteAccess(true, true);
      m_DiapSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Ограничение по минимальному расходу", "м³/ч", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Ограничение по максимальному расходу", "м³/ч", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Отсечка по расходу", "м³/ч", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Договорной расход", "м³/ч", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Договорной расход при Qотс<Q<Qмин", "м³/ч", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Минимальная критическая температура", "°C", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Максимальная критическая температура", "°C", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Договорная температура", "°C", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Минимальное критическое абс. давление", "МПа", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Максимальное критическое абс. давление", "МПа", null));
      address = m_DiapSettings.AddVariable(new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Договорное абс. давление", "МПа", null));
      // Var_Pbar is kept as a field with read-write access. The group gets a separate
      // SlaveVar_Float built from it, and only that variable's CanWrite depends on firmware:
      // writable from 2.50.
      Var_Pbar = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Барометрическое давление", "МПа", null);
      Var_Pbar.CellStoreType = m_DiapSettings.CellStoreType;
      Var_Pbar.SetReadWriteAccess(true, true);
      SlaveVar_Float pbarCopyVar = new SlaveVar_Float(Var_Pbar);
      address = m_DiapSettings.AddVariable(pbarCopyVar);
      pbarCopyVar.CanWrite = ver >= C_VER_2_50;
      if (ver >= C_VER_2_46) {
        address = m_DiapSettings.AddVariable(m_Var_PulseWidth = new SlaveVar_Float(address, S_Float32Type, m_InitOptions_Reg, "Вес импульса", "м³/Имп", null));
      }
      // Range settings use settings id 4.
      m_DiapSettings.SetIdentifierOfSettingsDB(4, notSavedVars);
      GroupsOfVariables.Add(m_DiapSettings);

      // Управление архивом
      if (OnlyForProducer) {
        // Archive control exists only for producer builds, at 204858. Before 3.00 the command list
        // also offers 32768 and is titled as archive commands; from 3.00 it offers only no-op and
        // 4, which resets counters.
        address = 204858;
        GroupOfVariables archiveGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), "Управление архивом");
        archiveGroup.SetReadWriteAccess(true, true);
        archiveGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
        // Capacity 3 is only an initial size; the list grows if more commands are added.
        SortedList<long, string> archiveCommands = new SortedList<long, string>(3);
        archiveCommands.Add(0, "Нет операции");
        archiveCommands.Add(4, "Сброс счетчиков");
        if (ver < C_VER_3_00) {
          archiveCommands.Add(32768, "Признак ведения суточных архивов в м³");
          archiveGroup.AddVariable(new SlaveVar_Enums(address, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Команды архива", archiveCommands));
        } else {
          archiveGroup.AddVariable(new SlaveVar_Enums(address, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Сброс счётчиков", archiveCommands));
        }
        // From 3.00, a separate clear command at 205327 offers 5971 and 101 as its two non-zero
        // codes. Every variable in this group is then marked DontRestore.
        if ((ver >= C_VER_3_00) && OnlyForProducer) {
          SortedList<long, string> clearCommands = new SortedList<long, string>(3);
          clearCommands.Add(0, "Нет операции");
          clearCommands.Add(5971, "Очистка архива данных");
          clearCommands.Add(101, "Очистка архива событий");
          archiveGroup.AddVariable(new SlaveVar_Enums(205327, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Очистка архивов", clearCommands));
        }
        for (int i = 0; i < archiveGroup.VariablesCount; i++) {
          archiveGroup.VariablesList[i].SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
        }
        GroupsOfVariables.Add(archiveGroup);
      }

      // Выходы на связь
      if (ver >= C_VER_3_00) {
        // From 3.00, connection configuration is spread over groups that share the prefix before
        // the NUL. dataGroups names only the first ten of its 32 flag slots; the rest stay null.
        string[] connectionModes = new string[] { "GPRS", "GPRS + CSD как резервный", "CSD" };
        string[] dataGroups = new string[32];
        dataGroups[0] = "Текущие значения";
        dataGroups[1] = "Настройки прибора";
        dataGroups[2] = "Настройки выхода на связь";
        dataGroups[3] = "Дополнительные данные (диагностика)";
        dataGroups[4] = "Состав газа";
        dataGroups[5] = "Архив событий";
        dataGroups[6] = "Часовой архив";
        dataGroups[7] = "Суточный архив";
        dataGroups[8] = "Месячный архив";
        dataGroups[9] = "Интервальный архив";

        // Connection settings start at 212992. They chain the access-point strings, both server
        // IP/port pairs, two CSD numbers, the incoming port, the timeout and the retry settings.
        address = 212992;
        string groupPrefix = "Выходы на связь\0";
        GroupOfVariables connectSettingsGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), groupPrefix + "Настройки подключения");
        connectSettingsGroup.SetReadWriteAccess(true, true);
        connectSettingsGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
        address = connectSettingsGroup.AddVariable(new SlaveVar_String_ACSII(address, 40, false, true, "Точка доступа для GPRS"));
        address = connectSettingsGroup.AddVariable(new SlaveVar_String_ACSII(address, 20, false, true, "Логин для точки доступа"));
        address = connectSettingsGroup.AddVariable(new SlaveVar_String_ACSII(address, 20, false, true, "Пароль для точки доступа"));
        address = connectSettingsGroup.AddVariable(new SlaveVar_IPAddress(address, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес сервера основной"));
        address = connectSettingsGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "IP порт основной", null, null));
        address = connectSettingsGroup.AddVariable(new SlaveVar_IPAddress(address, SlaveVar_IPAddress.ValueTypes.IpV4, "IP адрес резервный"));
        address = connectSettingsGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "IP порт резервный", null, null));
        address = connectSettingsGroup.AddVariable(new SlaveVar_String_ACSII(address, 20, false, true, "Телефон для CSD основной (в международном формате)"));
        address = connectSettingsGroup.AddVariable(new SlaveVar_String_ACSII(address, 20, false, true, "Телефон для CSD резервный (в международном формате)"));
        address = connectSettingsGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Порт входящего TCP/IP соединения", null, null));
        address = connectSettingsGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Таймаут соединения, мин", null, null));
        address = connectSettingsGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во повторов выхода на связь в случае ошибки", null, null));
        address = connectSettingsGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Пауза после первой попытки подключения в случае ошибки, мин", null, null));
        address = connectSettingsGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Пауза между следующими попытками подключения в случае ошибки, мин", null, null));
        // Reserve words become real variables only in developer builds; other builds skip the same
        // count, so every later address stays put. With reserveCount 7, a non-developer build
        // simply adds 7 to address.
        int reserveCount = 7;
        if (m_Applicable == SoftwareApplicationEnum.Developer) {
          for (int i = 1; i <= reserveCount; i++) {
            SlaveVar_Integer reserveVar = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, string.Format("Резерв {0}", i), null, null);
            address = connectSettingsGroup.AddVariable(reserveVar);
            reserveVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            notSavedVars.Add(reserveVar);
          }
        } else {
          address += (uint)reserveCount;
        }
        GroupsOfVariables.Add(connectSettingsGroup);

        // There are three incoming-connection slots, each a wait mode, a wait time and three
        // reserve words. Each slot spans the same addresses whether its reserves are named or
        // skipped with address += 3u.
        GroupOfVariables incomingScheduleGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), groupPrefix + "Расписание входящих подключений");
        incomingScheduleGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
        for (int num = 1; num <= 3; num++) {
          address = incomingScheduleGroup.AddVariable(new SlaveVar_WaitConnect(address, SlaveVar_WaitConnect.ValueTypes.BP20_WC1, string.Format("№{0}. Режим ожидания входящего подключения", num)));
          address = incomingScheduleGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, string.Format("№{0}. Время ожидания подключения, мин", num), null, null));
          if (m_Applicable == SoftwareApplicationEnum.Developer) {
            SlaveVar_Integer reserveVar = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, string.Format("№{0}. Резерв 1", num), null, null);
            address = incomingScheduleGroup.AddVariable(reserveVar);
            reserveVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            notSavedVars.Add(reserveVar);
            reserveVar = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, string.Format("№{0}. Резерв 2", num), null, null);
            address = incomingScheduleGroup.AddVariable(reserveVar);
            reserveVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            notSavedVars.Add(reserveVar);
            reserveVar = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, string.Format("№{0}. Резерв 3", num), null, null);
            address = incomingScheduleGroup.AddVariable(reserveVar);
            reserveVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            notSavedVars.Add(reserveVar);
          } else {
            address += 3u;
          }
        }
        incomingScheduleGroup.SetReadWriteAccess(true, true);
        GroupsOfVariables.Add(incomingScheduleGroup);

        // Event-triggered connection takes its alarm and event masks from the copied name tables.
        // It then holds the connection mode, the data-group flags, five archive counts and four
        // reserve words.
        GroupOfVariables eventsConnectGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), groupPrefix + "Выход на связь по событиям");
        eventsConnectGroup.SetReadWriteAccess(true, true);
        eventsConnectGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
        address = eventsConnectGroup.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных НС, инициирующих выход на связь", alarmFlags));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Маска активных тревог, инициирующих выход на связь", eventFlags));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Enums(address, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Способ выхода на связь", 0, connectionModes));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Передаваемые группы данных", dataGroups));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во суток, за которые передаётся архив Событий", null, null));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Часового архива для передачи", null, null));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Суточного архива для передачи", null, null));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Месячного архива для передачи", null, null));
        address = eventsConnectGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Интервального архива для передачи", null, null));
        reserveCount = 4;
        if (m_Applicable == SoftwareApplicationEnum.Developer) {
          for (int i = 1; i <= reserveCount; i++) {
            SlaveVar_Integer reserveVar = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, string.Format("Резерв расписания {0}", i), null, null);
            address = eventsConnectGroup.AddVariable(reserveVar);
            reserveVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
            notSavedVars.Add(reserveVar);
          }
        } else {
          address += (uint)reserveCount;
        }
        GroupsOfVariables.Add(eventsConnectGroup);

        // Three schedule groups follow one after another. Each holds a repeat schedule, a mode,
        // data groups, five counts and six reserve words. Each gets settings id 3 when it is
        // created, while the three groups above get id 3 only after this loop.
        for (int num = 1; num <= 3; num++) {
          GroupOfVariables scheduleGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(address >> 16), groupPrefix + "Расписание выхода на связь #" + num);
          scheduleGroup.SetReadWriteAccess(true, true);
          scheduleGroup.PasswordVariableForWriteGroup = writeParamsPasswordVar;
          scheduleGroup.SetIdentifierOfSettingsDB(3, notSavedVars);
          address = scheduleGroup.AddVariable(new SlaveVar_TConnect(address, SlaveVar_TConnect.ValueTypes.BP20_Conn, "Повтор выхода на связь"));
          address = scheduleGroup.AddVariable(new SlaveVar_Enums(address, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Способ выхода на связь", 0, connectionModes));
          address = scheduleGroup.AddVariable(new SlaveVar_Flags(address, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Передаваемые группы данных", dataGroups));
          address = scheduleGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во суток, за которые передаётся архив Событий", null, null));
          address = scheduleGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Часового архива для передачи", null, null));
          address = scheduleGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Суточного архива для передачи", null, null));
          address = scheduleGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Месячного архива для передачи", null, null));
          address = scheduleGroup.AddVariable(new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, "Кол-во записей Интервального архива для передачи", null, null));
          reserveCount = 6;
          if (m_Applicable == SoftwareApplicationEnum.Developer) {
            for (int i = 1; i <= reserveCount; i++) {
              SlaveVar_Integer reserveVar = new SlaveVar_Integer(address, S_UInt16Type, m_InitOptions_Reg, string.Format("Резерв расписания {0}", i), null, null);
              address = scheduleGroup.AddVariable(reserveVar);
              reserveVar.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
              notSavedVars.Add(reserveVar);
            }
          } else {
            address += (uint)reserveCount;
          }
          GroupsOfVariables.Add(scheduleGroup);
        }

        connectSettingsGroup.SetIdentifierOfSettingsDB(3, notSavedVars);
        incomingScheduleGroup.SetIdentifierOfSettingsDB(3, notSavedVars);
        eventsConnectGroup.SetIdentifierOfSettingsDB(3, notSavedVars);
      }

      // The device testing group is added only for producer builds from 3.34. It receives swApp,
      // whereas the helper calls in AddCommonSettingsGroups pass m_Applicable.
      if ((ver >= C_VER_3_34) && OnlyForProducer) {
        MakeGroup_DeviceTesting(ver, swApp);
      }

      // Header variables refresh every 5000 ms.
      auto_HeaderVariables.UpdatePeriod_MS = 5000;

      // Inverting turns the hide lists into the keep masks that vis_AlarmsMask returns. Both masks
      // are reassigned near the top of this method, so calling it again does not invert them
      // twice.
      Modifi_C0_AlarmsMask = ~Modifi_C0_AlarmsMask;
      Modifi_Zc_AlarmsMask = ~Modifi_Zc_AlarmsMask;
    }
    #endregion

    #region Properties

    protected UserControl_RenladexDevice_v2 m_Visualization_Uctrl_2;

    protected bool m_ReverseRays = false;

    /// <summary>
    /// The members below only read these visualization fields and the per-ray arrays.
    /// </summary>
    protected int m_vis_SOSErrorRaysMask = 0;
    protected uint m_vis_AlarmCode = 0;
    protected uint m_vis_WarningCode = 0;

    /// <summary>
    /// Both masks start as all ones, so vis_AlarmsMask hides nothing before LoadVersion_2015
    /// replaces them.
    /// </summary>
    protected uint Modifi_C0_AlarmsMask = UInt32.MaxValue;
    protected uint Modifi_Zc_AlarmsMask = UInt32.MaxValue;

    /// <summary>
    /// BatteryLevel passes this through unchanged, null included.
    /// </summary>
    protected int? m_vis_BatteryLevel = null;
    protected string m_vis_SelectedGasMixCalcId = null;
    protected WorkWithGasMixProps_Common m_vis_SpeedOfSoundCalculator = null;
    /// <summary>
    /// NaN means no Rg value. IsModifi_C0 then ignores Rg, and GetAgcValue_DB selects the first AGC
    /// table.
    /// </summary>
    protected float m_vis_FirstGain_RG = Single.NaN;
    /// <summary>
    /// Setting this to false makes IsModifi_C0 true regardless of firmware, which turns the sensor
    /// checks to null and the temperature and pressure states to Off.
    /// </summary>
    protected bool m_vis_SensorsPTavailable = true;

    #region GasMix    
    private ASlaveVariable m_vis_SelectedCalculatorIdVariableRef = null;
    #endregion

    #region TasksForRead

    /// <summary>
    /// Задание на чтение переменной с id метода расчета
    /// </summary>
    protected HPTask_ReadSingleVariable m_vis_TaskForRead_CalculatorIdVariable = null;

    /// <summary>
    /// Задание на чтение текущего состава газа
    /// </summary>
    protected HPTask_ReadListOfVariables m_vis_TaskForRead_CurGasMix = null;

    #endregion

    /// <summary>
    /// Each per-ray array holds eight entries indexed by ray number 0..7, matching the diagnostics
    /// layout and C_MaxRays.
    /// </summary>
    protected uint[] rayErrorsPerc = new uint[8];
    protected float[] raySpeeds = new float[8];
    protected float[] flowSpeeds = new float[8];
    protected Byte[] m_ChannelsStatuses = new Byte[8];
    protected UInt16[] m_vis_rayAgcIndexes = new UInt16[8];
    protected float[] m_vis_snrValues = new float[8];
    protected float m_vis_Criteria_1 = Single.NaN;
    protected float m_vis_Criteria_2 = Single.NaN;
    protected float m_vis_Temper = Single.NaN;
    protected float m_vis_PressureA = Single.NaN;
    protected float[] m_vis_PercOfErrors = new float[8];
    protected float m_vis_DeviceT = Single.NaN;
    protected float m_vis_SupplyVoltage = Single.NaN;
    protected float[] m_FlowSpeedValues = new float[8];
    protected float m_vis_FlowProfile = Single.NaN;
    protected float m_vis_FlowSymmetry = Single.NaN;
    protected float m_vis_FlowSwirl = Single.NaN;

    protected float m_vis_SpeedOfSound_Meas = Single.NaN;
    protected float m_vis_SpeedOfSound_Calc = Single.NaN;
    protected GasMixPropsResult m_vis_SpeedOfSound_Result = new GasMixPropsResult();

    /// <summary>
    /// Исполнение без расчёта коэффициента сжимаемости (С0)
    /// </summary>
    public bool IsModifi_C0 {
      get {
        // C0 is detected either by firmware id, when it equals one of the two C0 constants, or by
        // hardware, when a known Rg is below 1 or the P and T sensors are absent. A NaN Rg alone
        // never makes it true.
        bool byHardware = (!Single.IsNaN(m_vis_FirstGain_RG) && (m_vis_FirstGain_RG < 1)) || !m_vis_SensorsPTavailable;
        return (UsedFWVersionId == C_VER_2_48_C0) || (UsedFWVersionId == C_VER_3_00_C0) || byHardware;
      }
    }

    /// <summary>
    /// Starts reading the gas-mix calculator id when the device also implements IHasGasMix_v2. The
    /// task is created once and then restarted on each call. Returns true when a task was started,
    /// and false when the device lacks that interface.
    /// </summary>
    bool IUfgDiagnosticData.vis_BeginInit_SpeedOfSoundCalculator() {
      IHasGasMix_v2 similar = this as IHasGasMix_v2;

      if (similar != null) {
        if (m_vis_TaskForRead_CalculatorIdVariable == null) {
          m_vis_TaskForRead_CalculatorIdVariable = new HPTask_ReadSingleVariable(this, similar.SelectedCalculatorIdVariableRef, null, null, similar);
        }
        // Запуск чтения переменной с id расчетчика...
        m_vis_TaskForRead_CalculatorIdVariable.Start();
      }

      return ((similar != null) && (m_vis_TaskForRead_CalculatorIdVariable != null));
    }

    /// <summary>
    ///  Максимально возможное количество лучей
    /// </summary>
    int IUfgDiagnosticData.C_MaxRaysQuantity => C_MaxRays;

    /// <summary>
    ///  Статусы каналов по коду активных стана скоростей
    /// </summary>
    Byte[] IUfgDiagnosticData.ChannelsStatuses => m_ChannelsStatuses;

    /// <summary>
    /// Проценты не ошибок
    /// </summary>
    uint[] IUfgDiagnosticData.vis_rayCommonStatuses => rayErrorsPerc;


    UInt16[] IUfgDiagnosticData.vis_rayAgcIndexes => m_vis_rayAgcIndexes;

    /// <summary>
    ///  Скорости потока лучей
    /// </summary>
    float[] IUfgDiagnosticData.vis_raySpeeds => raySpeeds;

    float[] IUfgDiagnosticData.vis_flowSpeeds => flowSpeeds;

    /// <summary>
    /// Значения сигнал/шум для каждого луча
    /// </summary>
    float[] IUfgDiagnosticData.vis_snrValues => m_vis_snrValues;

    /// <summary>
    /// Коэффициент участка АРУ
    /// </summary>
    float IUfgDiagnosticData.vis_FirstGain_RG => m_vis_FirstGain_RG;

    /// <summary>
    /// Критерий тревоги и предупреждения по скорости звука
    /// </summary>
    float IUfgDiagnosticData.vis_Criteria_1 => m_vis_Criteria_1;

    float IUfgDiagnosticData.vis_Criteria_2 => m_vis_Criteria_2;

    /// <summary>
    ///  Маска лучей, по которым выход за скорость звука
    /// </summary>
    int IUfgDiagnosticData.vis_SOSErrorRaysMask => m_vis_SOSErrorRaysMask;

    /// <summary>
    ///  Маска доступных лучей
    /// </summary>
    int IUfgDiagnosticData.AvailableRaysMask {
      // Builds a mask of active rays from the ray count and offset values among the user-form
      // variables. An offset of 2 with 4 rays sets bits 2 to 5, giving 0x3C. The result stays 0
      // when there are no user-form variables, fewer than 43 of them, or firmware before 2.48,
      // because the count then stays 0.
      get {
        Int32 retVal = 0;
        Int32 Number_Of_Rays = 0;
        Int32 Offset_Of_Rays = 0;

        if (auto_UserFormVariables.VariablesList.Count != 0) {
          // Добавил проверку на количество переменных доступной формы, так как до версии BP20-UFG_2_48 нельзя считать количество и смещение лучей
          if ((auto_UserFormVariables.VariablesList.Count >= 43) && (UsedFWVersionId >= C_VER_2_48)) {
            // The cast and GetAsInt32 expect both short names to resolve to integer variables.
            Number_Of_Rays = ((SlaveVar_Integer)auto_UserFormVariables.GetVariableRefByShortName(BP20Uni.Device_BP20Uni.S_ShortName_NRays)).GetAsInt32;
            Offset_Of_Rays = ((SlaveVar_Integer)auto_UserFormVariables.GetVariableRefByShortName(BP20Uni.Device_BP20Uni.S_ShortName_OffRays)).GetAsInt32;
          }
          for (int i = 0; i < Number_Of_Rays; i++) {
            retVal |= (1 << (Offset_Of_Rays + i));
          }
        }
        return retVal;
      }
    }

    #region Исполнения по методам
    float IUfgDiagnosticData.vis_AbsPressure_MPa => m_vis_PressureA;

    float IUfgDiagnosticData.vis_Temperature_C => m_vis_Temper;

    /// <summary>
    /// Код тревоги расходомера
    /// </summary>
    uint IUfgDiagnosticData.vis_AlarmCode => m_vis_AlarmCode;

    /// <summary>
    /// Возвращаемая маска битов определений по кодам, которые будут учитыватсья для
    /// отображения состояния устройства
    /// (в зависимости от того Modifi_C0 или нет устанавливается маска)
    /// </summary>
    uint IUfgDiagnosticData.vis_AlarmsMask {
      // C0 takes precedence. The Zc mask applies only to non-C0 devices whose Zc state reads
      // Fail, and every other case returns all ones, so no bits are hidden.
      get {
        uint Mask = UInt32.MaxValue;
        if (IsModifi_C0) {
          Mask = Modifi_C0_AlarmsMask;
        } else if (((IUfgDiagnosticData)this).vis_StateOfZc == StateOfValueEnum.Fail) {
          Mask = Modifi_Zc_AlarmsMask;
        }
        return Mask;
      }
    }

    /// <summary>
    /// Код предупреждения по критериям скорости звука
    /// </summary>
    uint IUfgDiagnosticData.vis_WarningCode => m_vis_WarningCode;

    /// <summary>
    /// Массив флагов для описывания кода тревоги
    /// </summary>
    string[] IUfgDiagnosticData.vis_AlarmCodeFlagsImpl => m_Cv_AlarmCode != null && m_Cv_AlarmCode != null ? m_Cv_AlarmCode.FlagValuesArray : null;

    /// <summary>
    /// Массив с описаниями флагов кода предупреждений
    /// </summary>
    string[] IUfgDiagnosticData.vis_WarningCodeFlagsImpl => null;

    /// <summary>
    /// Исправен ли датчик T для пьезометрических расходомеров
    /// - если параметр недоступен, то NULL иначе True|False
    /// </summary>
    bool? IUfgDiagnosticData.vis_Sensor_T_IsOK {
      // The T sensor is reported only for non-C0 devices. It is OK when a temperature has been
      // read and alarm bit 0x00000001 is clear. C0 gives null, which vis_Temperature_State turns
      // into Off.
      get {
        bool? retval = null;
        if (!IsModifi_C0) {
          retval = !Single.IsNaN(m_vis_Temper) && ((m_vis_AlarmCode & 0x00000001) == 0);
        }
        return retval;
      }
    }

    /// <summary>
    /// Исправен ли датчик P для пьезометрических расходомеров
    /// - если параметр недоступен, то NULL иначе True|False
    /// </summary>
    bool? IUfgDiagnosticData.vis_Sensor_P_IsOK {
      // The P sensor needs a read, strictly positive absolute pressure and a clear alarm bit
      // 0x00000008. It is null on C0 devices, and a reading of 0 MPa counts as not OK.
      get {
        bool? retval = null;
        if (!IsModifi_C0) {
          retval = !(Single.IsNaN(m_vis_PressureA)) && (m_vis_PressureA > 0) && ((m_vis_AlarmCode & 0x00000008) == 0);
        }
        return retval;
      }
    }

    #endregion

    #region Исполнения по скорости звука
    /// <summary>
    /// Before 3.00, these four ultrasound and memory states are Undefined. From 3.00 a set bit
    /// gives Warning. vis_ExtMemory_OK tests 0x20000000 and 0x00008000 together and warns if either
    /// one is set.
    /// </summary>
    StateOfValueEnum IUfgDiagnosticData.vis_US_TooManyErrors => (UsedFWVersionId < C_VER_3_00) ? StateOfValueEnum.Undefined : ((m_vis_AlarmCode & 0x00000020) == 0) ? StateOfValueEnum.OK : StateOfValueEnum.Warning;

    StateOfValueEnum IUfgDiagnosticData.vis_US_TooManyPollution => (UsedFWVersionId < C_VER_3_00) ? StateOfValueEnum.Undefined : ((m_vis_AlarmCode & 0x00000040) == 0) ? StateOfValueEnum.OK : StateOfValueEnum.Warning;

    StateOfValueEnum IUfgDiagnosticData.vis_ADC_OK => (UsedFWVersionId < C_VER_3_00) ? StateOfValueEnum.Undefined : ((m_vis_AlarmCode & 0x00004000) == 0) ? StateOfValueEnum.OK : StateOfValueEnum.Warning;

    StateOfValueEnum IUfgDiagnosticData.vis_ExtMemory_OK => (UsedFWVersionId < C_VER_3_00) ? StateOfValueEnum.Undefined : ((m_vis_AlarmCode & 0x20008000) == 0) ? StateOfValueEnum.OK : StateOfValueEnum.Warning;

    /// <summary>
    /// The Zc state is Off before 3.26, so vis_AlarmsMask never chooses the Zc mask on that
    /// firmware. From 3.26, a set bit 0x40000000 gives Fail.
    /// </summary>
    StateOfValueEnum IUfgDiagnosticData.vis_StateOfZc => (UsedFWVersionId < C_VER_3_26) ? StateOfValueEnum.Off : ((m_vis_AlarmCode & 0x40000000) == 0) ? StateOfValueEnum.OK : StateOfValueEnum.Fail;

    /// <summary>
    /// The battery states test bits 0x01000000 and 0x02000000 of m_vis_AlarmCode. A set bit gives
    /// Fail rather than Warning, and before 3.00 both states are Undefined.
    /// </summary>
    StateOfValueEnum IUfgDiagnosticData.vis_Bat_LowVoltage => (UsedFWVersionId < C_VER_3_00) ? StateOfValueEnum.Undefined : ((m_vis_AlarmCode & 0x01000000) == 0) ? StateOfValueEnum.OK : StateOfValueEnum.Fail;

    StateOfValueEnum IUfgDiagnosticData.vis_Bat_LowCharge => (UsedFWVersionId < C_VER_3_00) ? StateOfValueEnum.Undefined : ((m_vis_AlarmCode & 0x02000000) == 0) ? StateOfValueEnum.OK : StateOfValueEnum.Fail;

    float IUfgDiagnosticData.vis_SpeedOfSound_Meas => m_vis_SpeedOfSound_Meas;

    /// <summary>
    /// For C0 devices the calculated speed of sound is hidden as NaN.
    /// </summary>
    float IUfgDiagnosticData.vis_SpeedOfSound_Calc => IsModifi_C0 ? Single.NaN : m_vis_SpeedOfSound_Calc;

    /// <summary>
    /// Relative deviation of the calculated speed of sound from the measured one, in percent,
    /// rounded to two decimals. Measured 400 and calculated 404 give 100 * 4 / 400 = 1.00. NaN or
    /// zero on either side gives NaN. It reads the field directly, so the C0 NaN of
    /// vis_SpeedOfSound_Calc does not apply here.
    /// </summary>
    float IUfgDiagnosticData.vis_SpeedOfSound_RErr {
      get {
        float retVal = Single.NaN;

        if (!Single.IsNaN(m_vis_SpeedOfSound_Meas) && (!Single.IsNaN(m_vis_SpeedOfSound_Calc)) &&
             (m_vis_SpeedOfSound_Meas != 0) && (m_vis_SpeedOfSound_Calc != 0)) {
          retVal = (float)Math.Round(100 * (m_vis_SpeedOfSound_Calc - m_vis_SpeedOfSound_Meas) / m_vis_SpeedOfSound_Meas, 2);
        }

        return retVal;
      }
    }
    #endregion

    #region Исполнения по состоянию расходомера
    // Ошибка по расходу 
    StateOfValueEnum IUfgDiagnosticData.vis_FlowRate_State {
      // The flow rate bit 0x00080000 and the flow speed bit 0x00800000 raise Warning, and the
      // sound speed bit 0x00400000 raises Fail. None of these three depend on the firmware
      // version.
      get {
        if ((m_vis_AlarmCode & 0x00080000) != 0) { return StateOfValueEnum.Warning; }
        return StateOfValueEnum.OK;
      }
    }

    // Ошибка по скорости потока 
    StateOfValueEnum IUfgDiagnosticData.vis_FlowSpeed_State {
      get {
        if ((m_vis_AlarmCode & 0x00800000) != 0) { return StateOfValueEnum.Warning; }
        return StateOfValueEnum.OK;
      }
    }

    // Ошибка по скорости звука
    StateOfValueEnum IUfgDiagnosticData.vis_SoundSpeed_State {
      get {
        if ((m_vis_AlarmCode & 0x00400000) != 0) { return StateOfValueEnum.Fail; }
        return StateOfValueEnum.OK;
      }
    }


    // Ошибка по температуре 
    StateOfValueEnum IUfgDiagnosticData.vis_Temperature_State {
      // Off whenever the T sensor is not reported, which happens on C0 devices. Otherwise bit
      // 0x00100000 chooses Warning or OK, so the initial Undefined is never returned.
      get {
        StateOfValueEnum retVal = StateOfValueEnum.Undefined;
        if (((IUfgDiagnosticData)this).vis_Sensor_T_IsOK == null) {
          retVal = StateOfValueEnum.Off;
        } else {
          retVal = (m_vis_AlarmCode & 0x00100000) == 0 ? StateOfValueEnum.OK : StateOfValueEnum.Warning;
        }
        return retVal;
      }
    }

    // Ошибка по давлению
    StateOfValueEnum IUfgDiagnosticData.vis_Pressure_State {
      // Works like temperature, but OK also needs an absolute pressure of at least 0.086 MPa. A
      // reading of 0.05 MPa warns even with a clear bit. A NaN pressure makes vis_Sensor_P_IsOK
      // false rather than null, so it reaches this branch and warns because the comparison is
      // false.
      get {
        StateOfValueEnum retVal = StateOfValueEnum.Undefined;
        if (((IUfgDiagnosticData)this).vis_Sensor_P_IsOK == null) {
          retVal = StateOfValueEnum.Off;
        } else {
          retVal = ((m_vis_AlarmCode & 0x00200000) == 0) && (m_vis_PressureA >= 0.086f) ? StateOfValueEnum.OK : StateOfValueEnum.Warning;
        }
        return retVal;
      }
    }
    #endregion

    #region ДополнительнаяИнформация

    /// <summary>
    /// Plain pass-throughs of the stored values; NaN and null are returned as stored.
    /// </summary>
    float IUfgDiagnosticData.DeviceT => m_vis_DeviceT;

    float IUfgDiagnosticData.SupplyVoltage => m_vis_SupplyVoltage;

    int? IUfgDiagnosticData.BatteryLevel => m_vis_BatteryLevel;

    float IUfgDiagnosticData.FlowProfile => m_vis_FlowProfile;

    float IUfgDiagnosticData.FlowSymmetry => m_vis_FlowSymmetry;

    float IUfgDiagnosticData.FlowSwirl => m_vis_FlowSwirl;

    float[] IUfgDiagnosticData.vis_PercOfErrors => m_vis_PercOfErrors;

    string[] IUfgDiagnosticData.vis_rayCommonStatusesFlags => null;
    #endregion


    /// <summary>
    /// Converts a ray's AGC index to dB using one of two static tables on
    /// UserControl_RenladexDevice_v2. index must be 0..7 because m_vis_rayAgcIndexes has eight
    /// entries. An AGC index past the end of the chosen table gives NaN.
    /// </summary>
    float IUfgDiagnosticData.GetAgcValue_DB(int index) {
      float retVal = Single.NaN;
      // A NaN, zero or negative Rg selects the first AGC table with no offset. Any positive Rg
      // uses the second table plus the Rg term.
      if (Single.IsNaN(m_vis_FirstGain_RG) || (m_vis_FirstGain_RG <= 0)) {
        retVal = (m_vis_rayAgcIndexes[index] < UserControl_RenladexDevice_v2.S_AgcValuesByIndex.Length ? UserControl_RenladexDevice_v2.S_AgcValuesByIndex[m_vis_rayAgcIndexes[index]] : Single.NaN);
      } else {
        retVal = (m_vis_rayAgcIndexes[index] < UserControl_RenladexDevice_v2.S_AgcValuesByIndex_2.Length ? UserControl_RenladexDevice_v2.S_AgcValuesByIndex_2[m_vis_rayAgcIndexes[index]] : Single.NaN);
        if (!Single.IsNaN(retVal)) {
          // The gain-dependent offset in dB is added to the table value. For example, Rg = 50000
          // gives 100 * (1 + 1) = 200, which adds 20 * log10(200) ≈ 46.02 dB.
          retVal += (Single)(20 * Math.Log10(100 * (1 + 50000 / m_vis_FirstGain_RG)));
        }
      }
      return retVal;
    }

    /// <summary>
    /// Converts a ray's SNR ratio to dB as 20 * log10; a ratio of 100 gives 40 dB. Ratios below 1,
    /// or NaN, give NaN, so a result is never negative. rayIndex must be 0..7.
    /// </summary>
    double IUfgDiagnosticData.GetSnrValue_DB(int rayIndex) {
      Double retVal = Double.NaN;

      if ((!Single.IsNaN(m_vis_snrValues[rayIndex]) && (m_vis_snrValues[rayIndex] >= 1))) {
        retVal = 20 * Math.Log10(m_vis_snrValues[rayIndex]);
      }
      return retVal;
    }


    #endregion

    /// <summary>
    /// Report task for these devices; only SetVersion differs from its base.
    /// </summary>
    internal class ReportDeviceInfo_BP20_UFG : ReportDeviceInfo_VK_ReportServerId {

      public ReportDeviceInfo_BP20_UFG(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
        : base(src, trBeginCallback, trDoneCallback, tag) {
      }

      /// <summary>
      /// First clears the detected map version. It calls the base only when the device id is UFG.F
      /// and a hardware-version row contains BP20-UFG_ or BP20-CPU_. Any other answer, or a null
      /// table, leaves m_ParamsMapVersionDetected null. Rows with that title but another value are
      /// skipped, and the search stops at the first match.
      /// </summary>
      protected override void SetVersion(string deviceID, string nmzver, string mzver) {
        m_ParamsMapVersionDetected = null;
        if (deviceID == "UFG.F") {
          // ServerIdValues is read as a two-column table, with the title in column 0 and the value
          // in column 1; GetLength(0) gives its row count.
          for (int i = 0; (ServerIdValues != null) && (i < ServerIdValues.GetLength(0)); i++) {
            if (ServerIdValues[i, 0] == "Версия аппаратной части") {
              if ((ServerIdValues[i, 1].Contains("BP20-UFG_")) || (ServerIdValues[i, 1].Contains("BP20-CPU_"))) {
                base.SetVersion(deviceID, nmzver, mzver);
                break;
              }
            }
          }
        }
      }
    }
  }
}
