/*
 * Describes a Modbus RTU gas volume computer to the polling framework: it declares the registers
 * for live readings, settings, ranges and gas mix values, and builds the task objects that read
 * device identity, data archives and the event journal. LoadVersion_2015 fills the flag name
 * tables, variables and groups that the archive and report methods later read, so it must run
 * before those methods are called. Reading a data archive goes in a fixed order: a prepare task
 * writes the channel number, then one record task per hour or day writes the wanted record time
 * and reads the record registers back. Reading the event journal first reads the journal's bounds
 * and record count, then chains one task per record, counting the record number down from the
 * count to 1. Each task steps through numbered transactions: WriteCommandToSndBuf builds the
 * request for the current number, and ProcessAnswer parses the reply and then advances the number,
 * repeats it or ends the task by setting it to -1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using GALDELIX.DataIO.SlaveDevices;



namespace GALDELIX.DataIO.SlaveDevices.GFG
  {
  /// <summary>
  /// Registers the class as a device implementation in its device family, with firmware auto
  /// identification and a device info report. The name constant passed here is also the display
  /// name the public constructor hands to the base class.
  /// </summary>
  [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_GFG, C_DeviceName, FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.HasDeviceInfoReport, null)]
  internal class Device_GFG_VRG : SlaveDevice_UniModbus, IHasArchivesAndReports_v3, IHasGasMix_v2
    {
    /// <summary>
    /// Holds every variable of the settings and ranges groups. LoadVersion_2015 clears and refills
    /// it on each run. The device name constant shares this line.
    /// </summary>
    public System.Collections.Generic.List<ASlaveVariable> SettingsVarsList = new System.Collections.Generic.List<ASlaveVariable>(); internal const string C_DeviceName = "Вычислитель объёма GFG";
    /// <summary>
    /// Firmware version strings, each paired with a numeric id in both constructors. The device
    /// report task compares a 7-character version read from the device against the supported
    /// version list by prefix.
    /// </summary>
    internal const string C_DeviceVer_4364 = "4.3.6.4";
    internal const string C_DeviceVer_4564 = "4.5.6.4";
    internal const string C_DeviceVer_584W = "5.8.4.W";
    /// <summary>
    /// Format for event timestamps and power-off times written into journal texts. Type 10
    /// parameter values also use it.
    /// </summary>
    internal const string C_DateTimeFormatStr = "dd.MM.yyyy HH:mm:ss";
    internal const string C_DeviceGuidStr = "310C9AE4-EC57-4E56-AA97-44E314BD4828";

    /// <summary>
    /// Base of the settings register block. Its upper part (0x34000 &gt;&gt; 16 = 3) is the segment
    /// number of the settings and ranges groups. The password, clock and range registers sit at
    /// fixed offsets from it, for example +10 (0x3400A) for the password and +20 (0x34014) for the
    /// clock.
    /// </summary>
    private const UInt32 C_SettingsVirtualAddr = 0x34000;

    /// <summary>
    /// Public so the nested archive info tasks can read them: contract hour and day become part of
    /// every channel's archive info. The control register is named by the control flag table.
    /// </summary>
    public SlaveVar_Integer Var_ContractHour;
    public SlaveVar_Integer Var_ContractDay;
    public SlaveVar_Flags Var_CtrlReg;
    /// <summary>
    /// Archive selector variables. Var_ArchCount limits how many channels the archive info task
    /// reports. Var_ArchRecordDateTime is the template from which each record task copies its own
    /// request register.
    /// </summary>
    public SlaveVar_Integer Var_ArchNumber;
    public SlaveVar_Integer Var_ArchCount;
    public SlaveVar_DateTime Var_ArchRecordDateTime;

    /// <summary>
    /// Lets a derived type pass its own GUID and names. Unlike the public constructor, it sets
    /// neither the write timeouts nor the Modbus framing.
    /// </summary>
    protected Device_GFG_VRG(string modDeviceGuidStr, string modDeviceName, string modDeviceFullName) : base(modDeviceGuidStr, modDeviceName, modDeviceFullName, 150, 100, null, 0, 0)
      {
      this.IOTimings.MaxWaitAnswer_MS = 4000;
      m_MaxDummyCellsToRead = 0;

      // The three supported firmware strings with their numeric ids. Index 0 is selected as the
      // initial version.
      mp_SupportedFWVersions = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>(C_DeviceVer_4364, 4364),
                                                                 new KeyValuePair<string, int>(C_DeviceVer_4564, 4564),
                                                                 new KeyValuePair<string, int>(C_DeviceVer_584W, 5840)
                                                               };
      m_UsedFWverIndex = 0;
      }

    /// <summary>
    /// Constructor for the registered device. Reads wait up to 4000 ms for an answer, ordinary and
    /// RAM writes up to 10000 ms, and the link uses Modbus RTU framing.
    /// </summary>
    public Device_GFG_VRG() : base(C_DeviceGuidStr, C_DeviceName, "РШ GFG", 150, 100, null, 0, 0)
      {
      this.IOTimings.MaxWaitAnswer_MS = 4000;
      this.IOTimings.MaxWaitAnswerWrite_MS = 10000;
      this.IOTimings.MaxWaitAnswerWriteRAM_MS = 10000;
      m_MaxDummyCellsToRead = 0;

      mp_SupportedFWVersions = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>(C_DeviceVer_4364, 4364),
                                                                 new KeyValuePair<string, int>(C_DeviceVer_4564, 4564),
                                                                 new KeyValuePair<string, int>(C_DeviceVer_584W, 5840)
                                                               };
      m_UsedFWverIndex = 0;

      this.ModbusProtocol = ModbusType.ModbusRTU;
      }

    /// <summary>
    /// Shorthands for the value widths used in the register map. The record layout below advances
    /// the address by 2 after each Float32 and by 4 after each Float64, matching 16-bit registers.
    /// </summary>
    protected static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;
    protected static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
    protected static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;
    protected static readonly SlaveVar_Float.ValueTypes S_Float64Type = SlaveVar_Float.ValueTypes.Float64;
    /// <summary>
    /// Word-sized cells with big-endian byte order for 2, 4 and 8 byte values. The register
    /// variables in this file, including the nested tasks' variables, share these options.
    /// </summary>
    protected static readonly SlaveVariableInitOptions m_InitOptions_Reg = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);
    /// <summary>
    /// Archive kinds advertised through IHasArchivesAndReports_v3: only the monthly
    /// settings-and-alarms journal, plus hourly and daily data archives.
    /// </summary>
    protected static readonly EventTypeEnum[] m_SupportedEvents = new EventTypeEnum[] { EventTypeEnum.SettingsAndAlarms_ByMonth };
    protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[] { ArchiveTypeEnum.Hour, ArchiveTypeEnum.Day };
    /// <summary>
    /// Builds the register map for the selected firmware in this order: flag name tables first,
    /// because the flag variables take these arrays; then the live values group, the password and
    /// archive selector registers, the settings and ranges groups, the gas mix values and the
    /// report markers. Service-only items are left out for commercial users, and some also for the
    /// first tune or resource provider modes. A flag table therefore lacks names for those bits,
    /// and address-based groups skip those registers.
    /// </summary>
    protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
      {
      // Each flag table has one slot per bit of a 32-bit register. Slots never assigned stay null,
      // so those bits have no name.
      m_ControlRegFlags = new string[32];
      m_AlarmRegFlags = new string[32];
      m_WarningRegFlags = new string[32];

      m_ControlRegFlags[0] = "Датчик давления ВКЛ (Если ВЫКЛ - исп. Pдог)";
      m_ControlRegFlags[1] = "Тип ДД: ДИ(ВЫКЛ)/ДА(ВКЛ) ";
      // Test-mode control bits are named only outside the commercial and first tune modes.
      if (m_Applicable != SoftwareApplicationEnum.CommercialUser && m_Applicable != SoftwareApplicationEnum.FirstTune)
        {
        m_ControlRegFlags[3] = "Вкл. тест математики по расходу";
        }

      m_ControlRegFlags[4] = "Вкл. расчёт Qc и Ksg";
      m_ControlRegFlags[5] = "ВЫКЛ – Ksg расчёт, ВКЛ – Ksg константа";
      m_ControlRegFlags[7] = "ВЫКЛ – расчёт Q по среднему , ВКЛ – расчёт Q по мгн.";
      m_ControlRegFlags[9] = "LCD ВКЛ";
      m_ControlRegFlags[10] = "LCD ВКЛ на 1 сек из 10";
      m_ControlRegFlags[13] = "ВКЛ цифровой фильтр";
      m_ControlRegFlags[21] = "ВКЛ прин. неавтономный режим";
      m_ControlRegFlags[22] = "ВКЛ прин. автономный режим";
      m_ControlRegFlags[24] = "ВКЛ токовый выход";
      if (m_Applicable != SoftwareApplicationEnum.CommercialUser && m_Applicable != SoftwareApplicationEnum.FirstTune)
        {
        m_ControlRegFlags[25] = "ВКЛ тест токового выхода";
        }

      // Alarm names are placed by GetFlagIndex of each bit mask rather than by a literal index.
      // Mask 16, for example, fills the slot for the pressure sensor alarm.
      m_AlarmRegFlags[GetFlagIndex(1u)] = "НС датчика температуры газа";
      m_AlarmRegFlags[GetFlagIndex(16u)] = "НС датчика давления";
      m_AlarmRegFlags[GetFlagIndex(32u)] = "НС АЦП 1";
      m_AlarmRegFlags[GetFlagIndex(64u)] = "Ненорма - тестовый режим";
      m_AlarmRegFlags[GetFlagIndex(128u)] = "Ненорма - стартовый режим";
      m_AlarmRegFlags[GetFlagIndex(256u)] = "Несовпадение 3-х из 3-х копий  REG";
      m_AlarmRegFlags[GetFlagIndex(512u)] = "Ненорма фильтра";
      m_AlarmRegFlags[GetFlagIndex(2048u)] = "НС АЦП фильтра";

      // Warning names use the bit number directly as the index.
      m_WarningRegFlags[0] = "Частота САГ ниже мин. порога (Fmin)";
      m_WarningRegFlags[1] = "Частота САГ выше макс. порога (Fmax)";
      m_WarningRegFlags[2] = "Сигнал ДД в пределах 10% за границами нормы";
      m_WarningRegFlags[3] = "Несовпадение 1-й копии REG из 3-х";
      m_WarningRegFlags[4] = "Включена индикация (уменьш. ресурс батареи)";
      m_WarningRegFlags[7] = "Принудительная работа в неавтономном режиме";
      m_WarningRegFlags[11] = "Токовый выход в тестовом режиме";
      m_WarningRegFlags[12] = "Расход вне диапазона токового выхода";

      // The archive record alarm code is a 16-bit value, so this table has 16 slots. Mask 4096 is
      // the highest bit named.
      m_ArchiveAlarmFlagsMask = new string[16];
      m_ArchiveAlarmFlagsMask[GetFlagIndex(1u)] = "Отсутствует питание ВТ";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(2u)] = "Отсутствует связь с ПР";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(4u)] = "НС фильтра (загрязнен)";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(16u)] = "НС датчика t газа";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(32u)] = "НС ДД";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(64u)] = "НС АЦП";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(128u)] = "НС АЦП фильтра";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(256u)] = "Общий бит НС ПП";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(512u)] = "НС Q>Qmax";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(1024u)] = "НС T>Tmax или T<Tmin";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(2048u)] = "НС P>Pmax или P<Pmin";
      m_ArchiveAlarmFlagsMask[GetFlagIndex(4096u)] = "Общий бит наличия НС";

      // Live values start at 0x45000. The result of each AddVariable becomes the address for the
      // next variable, so the order of these calls fixes the register layout.
      UInt32 currRegVirtAddr = 0x45000;
      // The segment number is the upper part of the address: 0x45000 >> 16 = 4.
      GroupOfVariables gr_Cur = new GroupOfVariables(SegmentCellType.Word, (UInt16)(currRegVirtAddr >> 16), "Текущие значения");

      currRegVirtAddr = gr_Cur.AddVariable(m_Cv_Flow_Std = new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Расход стандартный", "м³/ч", null));
      currRegVirtAddr = gr_Cur.AddVariable(m_Cv_T_C = new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", null));
      currRegVirtAddr = gr_Cur.AddVariable(m_Cv_Pabs_MPa = new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Давление абсолютное", "МПа", null));
      // The oscillation frequency is read and auto-updated only outside the commercial mode.
      if (swApp != SoftwareApplicationEnum.CommercialUser)
        {
        currRegVirtAddr = gr_Cur.AddVariable(m_Cv_F_Hz = new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Частота колебаний в САГ", "Гц", null));
        m_Cv_F_Hz.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("F, Гц", AutoUpdateAppEnum.AU_WithoutUserView, "N1", 0);
        }
      else
        {
        // Skipping the two registers of the Float32 frequency keeps working flow and every value
        // after it at the same address in all modes.
        currRegVirtAddr += 2;
        }

      currRegVirtAddr = gr_Cur.AddVariable(m_Cv_Flow_Work = new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Расход рабочий", "м³/ч", null));
      currRegVirtAddr = gr_Cur.AddVariable(m_Cv_Pizb_MPa = new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Давление избыточное", "МПа", null));
      currRegVirtAddr = gr_Cur.AddVariable(new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости", null, null));
      currRegVirtAddr = gr_Cur.AddVariable(new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Перепад давления на фильтре", null, null));
      currRegVirtAddr = gr_Cur.AddVariable(new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Перепад давления на САГ", null, null));
      currRegVirtAddr = gr_Cur.AddVariable(new SlaveVar_Float(currRegVirtAddr, S_Float32Type, m_InitOptions_Reg, "Ошибка между расходом по F и по ∆Pd", "%", null));

      // The alarm and warning codes are 32-bit flag words. They take the tables filled above,
      // which is why those tables must be complete before this point.
      currRegVirtAddr = gr_Cur.AddVariable(m_Cv_AlarmCode = new SlaveVar_Flags(currRegVirtAddr, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Нештатные ситуации", this.m_AlarmRegFlags));
      SlaveVar_Flags wrnVar = new SlaveVar_Flags(currRegVirtAddr, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Предупреждения", this.m_WarningRegFlags);
      currRegVirtAddr = gr_Cur.AddVariable(wrnVar);


      currRegVirtAddr = gr_Cur.AddVariable(new SlaveVar_Integer(currRegVirtAddr, S_UInt32Type, m_InitOptions_Reg, "Время работы", "сек", null));
      currRegVirtAddr = gr_Cur.AddVariable(new SlaveVar_Integer(currRegVirtAddr, S_UInt32Type, m_InitOptions_Reg, "Время простоя", "сек", null));
      // The whole live values group is read-only.
      gr_Cur.SetReadWriteAccess(true, false);

      this.GroupsOfVariables.Add(gr_Cur);

      // Auto-update options give each polled value a short caption and a number format: N2 is two
      // decimals and N3 three. The alarm code has no format.
      m_Cv_Flow_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Qст, м³/ч", AutoUpdateAppEnum.AU_WithoutUserView, "N2", 0);
      m_Cv_Flow_Work.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Qр, м³/ч", AutoUpdateAppEnum.AU_WithoutUserView, "N2", 0);
      m_Cv_Pabs_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Pабс, МПа", AutoUpdateAppEnum.AU_WithoutUserView, "N3", 0);
      m_Cv_Pizb_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Pизб, МПа", AutoUpdateAppEnum.AU_WithoutUserView, "N3", 0);
      m_Cv_T_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Т, °C", AutoUpdateAppEnum.AU_WithoutUserView, "N2", 0);
      m_Cv_AlarmCode.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Код НС", AutoUpdateAppEnum.AU_WithoutUserView, null, 0);


      // The write password is a 20-character ASCII string stored in word cells at 0x3400A. The
      // settings group, ranges group, clock and gas mix values all name it as the password to send
      // before writing.
      m_writeParamsPasswordVar = new SlaveVar_String_ACSII((UInt32)(C_SettingsVirtualAddr + 10), 20, false, true, "Пароль");
      m_writeParamsPasswordVar.CellStoreType = SegmentCellType.Word;
      m_writeParamsPasswordVar.SetReadWriteAccess(true, true);

      #region Reg_For_Archive_Initialization_v3_5

      // Register that receives the requested record date/time (0x3401C). It is read-write because
      // each record task writes it before reading a record.
      Var_ArchRecordDateTime = new SlaveVar_DateTime(0x3401C, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "DateTimeOfRecord", null);
      Var_ArchRecordDateTime.CellStoreType = SegmentCellType.Word;
      Var_ArchRecordDateTime.SetReadWriteAccess(true, true);

      // Channel count at 0x34004, limited to 1..2 with default 1. It can be written only outside
      // the commercial mode.
      Var_ArchCount = new SlaveVar_Integer(0x34004, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Количество каналов", null, null);
      Var_ArchCount.CellStoreType = SegmentCellType.Word;
      Var_ArchCount.SetMaxMinAndDefault("2", "1", "1");
      Var_ArchCount.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);

      // Zero-based channel number at 0x3401B.
      Var_ArchNumber = new SlaveVar_Integer(0x3401B, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "Номер канала (нумерация от нуля)", null, null);
      Var_ArchNumber.CellStoreType = SegmentCellType.Word;
      Var_ArchNumber.SetReadWriteAccess(true, true);

      #endregion

      // The settings group shares segment 3 with the ranges group. It can be written only outside
      // the commercial mode, and each write needs the password.
      UInt32 grVirtAddr = C_SettingsVirtualAddr;
      m_CommonSettings = new GroupOfVariables(SegmentCellType.Word, (UInt16)(grVirtAddr >> 16), "Настройки");
      m_CommonSettings.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
      m_CommonSettings.PasswordVariableForWriteGroup = m_writeParamsPasswordVar;

      // Settings are added in display order, not address order. The contract hour at +0 accepts
      // 0..23 and defaults to 10. The contract day follows at +1, display time at +7, control
      // register at +8 and the clock at +20.
      m_CommonSettings.AddVariable(Var_ContractHour = new SlaveVar_Integer(C_SettingsVirtualAddr + 0, S_UInt16Type, m_InitOptions_Reg, "Начало суток (час)", "ч.", null));
      Var_ContractHour.SetMaxMinAndDefault("23", "0", "10");

      // The device address setting at +6 appears only outside the commercial and resource provider
      // modes.
      if (m_Applicable != SoftwareApplicationEnum.CommercialUser && m_Applicable != SoftwareApplicationEnum.ResourceProvider)
        {
        m_CommonSettings.AddVariable(new SlaveVar_Integer(C_SettingsVirtualAddr + 6, S_UInt16Type, m_InitOptions_Reg, "Адрес ИСП", null, null));
        }

      m_CommonSettings.AddVariable(Var_ContractDay = new SlaveVar_Integer(C_SettingsVirtualAddr + 1, S_UInt16Type, m_InitOptions_Reg, "Расчётные сутки", null, null));
      m_CommonSettings.AddVariable(new SlaveVar_Integer(C_SettingsVirtualAddr + 7, S_UInt16Type, m_InitOptions_Reg, "Время активности дисплея", "сек", null));
      m_CommonSettings.AddVariable(Var_CtrlReg = new SlaveVar_Flags(C_SettingsVirtualAddr + 8, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Регистр управления", this.m_ControlRegFlags));
      //--
      //--
      m_CommonSettings.AddVariable(m_DeviceDateTime_Write = new SlaveVar_DateTime(C_SettingsVirtualAddr + 20, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Время по прибору", null));
      // The clock variable belongs to the settings group for writing, at 0x34014.
      GroupsOfVariables.Add(m_CommonSettings);

      // A read-only copy of the clock variable is what the device report task reads. The write
      // variable stays in the settings group.
      m_DeviceDateTime_Read = new SlaveVar_DateTime(m_DeviceDateTime_Write);
      m_DeviceDateTime_Read.SetReadWriteAccess(true, false);

      m_DeviceDateTime_Write.PasswordVariableForWriteGroup = m_writeParamsPasswordVar;
      // The clock write carries the password. It is marked DontRestore, so it is left out when
      // saved settings are restored.
      m_DeviceDateTime_Write.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);


      grVirtAddr = C_SettingsVirtualAddr;
      // Ranges form a second group in the same segment 3, with the same write rules as the
      // settings group.
      GroupOfVariables gr_Ranges = new GroupOfVariables(SegmentCellType.Word, (UInt16)(grVirtAddr >> 16), "Настройки диапазонов");
      gr_Ranges.SetReadWriteAccess(true, m_Applicable != SoftwareApplicationEnum.CommercialUser);
      gr_Ranges.PasswordVariableForWriteGroup = m_writeParamsPasswordVar;

      // Range floats sit at odd offsets two registers apart. The order of the list groups
      // pressure, flow and temperature values instead of following addresses; contract pressure at
      // +45, for example, comes before barometric pressure at +41.
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 37, S_Float32Type, m_InitOptions_Reg, "Минимальное давление", "МПа", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 39, S_Float32Type, m_InitOptions_Reg, "Максимальное давление", "МПа", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 45, S_Float32Type, m_InitOptions_Reg, "Договорное давление", "МПа", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 41, S_Float32Type, m_InitOptions_Reg, "Барометрическое давление", "МПа", null));
      if (m_Applicable != SoftwareApplicationEnum.CommercialUser)
        {
        // The compressibility constant at +43 is hidden from commercial users.
        gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 43, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости", null, null));
        }

      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 47, S_Float32Type, m_InitOptions_Reg, "Минимальный расход", "м³/ч", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 49, S_Float32Type, m_InitOptions_Reg, "Максимальный расход", "м³/ч", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 51, S_Float32Type, m_InitOptions_Reg, "Порог отсечки по расходу", "м³/ч", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 53, S_Float32Type, m_InitOptions_Reg, "Договорной расход", "м³/ч", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 55, S_Float32Type, m_InitOptions_Reg, "Договорной минимальный расход", "м³/ч", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 57, S_Float32Type, m_InitOptions_Reg, "Договорной расход (фильтр)", "м³/ч", null));

      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 69, S_Float32Type, m_InitOptions_Reg, "Минимальная температура", "°C", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 71, S_Float32Type, m_InitOptions_Reg, "Максимальная температура", "°C", null));
      gr_Ranges.AddVariable(new SlaveVar_Float(C_SettingsVirtualAddr + 59, S_Float32Type, m_InitOptions_Reg, "Договорная температура", "°C", null));
      //--

      this.GroupsOfVariables.Add(gr_Ranges);

      //Азот, CO2, Плотность
      m_Var_GM_Azot = new SlaveVar_Float(C_SettingsVirtualAddr + 61, S_Float32Type, m_InitOptions_Reg, "Азот", "мол.%", "N4");
      m_Var_GM_CO2 = new SlaveVar_Float(C_SettingsVirtualAddr + 63, S_Float32Type, m_InitOptions_Reg, "Диоксид углерода", "мол.%", "N4");
      m_Var_GM_Density = new SlaveVar_Float(C_SettingsVirtualAddr + 65, S_Float32Type, m_InitOptions_Reg, "Плотность при С.У.", "кг/м³", "N4");

      // The nitrogen, CO2 and density values (+61, +63, +65) belong to no group. They are reached
      // only through IHasGasMix_v2, so each carries its own password link and read-write access.
      m_Var_GM_Azot.PasswordVariableForWriteGroup = m_writeParamsPasswordVar;
      m_Var_GM_CO2.PasswordVariableForWriteGroup = m_writeParamsPasswordVar;
      m_Var_GM_Density.PasswordVariableForWriteGroup = m_writeParamsPasswordVar;

      m_Var_GM_Azot.SetReadWriteAccess(true, true);
      m_Var_GM_CO2.SetReadWriteAccess(true, true);
      m_Var_GM_Density.SetReadWriteAccess(true, true);

      // Cleared before refilling so that running the loader again does not duplicate entries.
      SettingsVarsList.Clear();

      SettingsVarsList.AddRange(m_CommonSettings.VariablesList);
      SettingsVarsList.AddRange(gr_Ranges.VariablesList);

      // Report markers: the contract hour goes into the metrological settings report, every range
      // value into both the settings and metrological reports, and every settings value into the
      // settings report.
      Var_ContractHour.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings;
      for (int i = 0; i < gr_Ranges.VariablesList.Count; i++)
        {
        gr_Ranges.VariablesList[i].SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_Settings | SpecialApplicableOfSlaveVar.UseInReport_MetrologicSettings;
        }

      for (int i = 0; i < m_CommonSettings.VariablesList.Count; i++)
        {
        m_CommonSettings.VariablesList[i].SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_Settings;
        }
      }


    /// <summary>
    /// Flag name tables filled by LoadVersion_2015. The flag variables take these arrays, and every
    /// record layout built later reuses the archive alarm table.
    /// </summary>
    private string[] m_ControlRegFlags;
    private string[] m_AlarmRegFlags;
    private string[] m_WarningRegFlags;
    private string[] m_ArchiveAlarmFlagsMask;


    /// <summary>
    /// Live value variables that get auto-update captions. m_Cv_F_Hz stays null in the commercial
    /// mode.
    /// </summary>
    SlaveVar_Float m_Cv_Flow_Std;
    SlaveVar_Float m_Cv_Flow_Work;
    SlaveVar_Float m_Cv_T_C;
    SlaveVar_Float m_Cv_F_Hz;
    SlaveVar_Float m_Cv_Pabs_MPa;
    SlaveVar_Float m_Cv_Pizb_MPa;
    SlaveVar_Flags m_Cv_AlarmCode;

    /// <summary>
    /// The write password variable. It is also returned as the gas mix password reference.
    /// </summary>
    protected SlaveVar_String_ACSII m_writeParamsPasswordVar;

    /// <summary>
    /// The settings group. It is also the source of SettingsVarsList.
    /// </summary>
    protected GroupOfVariables m_CommonSettings;

    /// <summary>
    /// Returns a new task that reads the device identity and then the device clock.
    /// </summary>
    internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
      {
      return new GfgJalreliaReportDeviceInfo(this, trBeginCallback, trDoneCallback, tag);
      }

    #region Реализация IHasGasMix
    /// <summary>
    /// The single gas calculator offered, with id "0".
    /// </summary>
    private static readonly KeyValuePair<string, string>[] m_GasCalcs = new KeyValuePair<string, string>[] {
        new KeyValuePair<string, string>("ГОСТ 30319.2-2015", "0")
    };

    ASlaveVariable IHasGasMix_v2.PasswordVariableRef
      {
      get { return m_writeParamsPasswordVar; }
      }

    KeyValuePair<string, string>[] IHasGasMix_v2.AvailableCalculators
      {
      get { return m_GasCalcs; }
      }

    /// <summary>
    /// Returns the density variable as the selected-calculator reference.
    /// </summary>
    ASlaveVariable IHasGasMix_v2.SelectedCalculatorIdVariableRef //GasCalcType
      {
      get { return m_Var_GM_Density; }
      }

    /// <summary>
    /// Any non-empty calculator id yields nitrogen, CO2 and density in that order. A null or empty
    /// id yields an empty list, not null.
    /// </summary>
    System.Collections.Generic.IList<ASlaveVariable> IHasGasMix_v2.GetVariables_ByCalcId(string calcId)
      {
      List<ASlaveVariable> vars = new List<ASlaveVariable>();
      if (!string.IsNullOrEmpty(calcId))
        {
        vars.Add(m_Var_GM_Azot);
        vars.Add(m_Var_GM_CO2);
        vars.Add(m_Var_GM_Density);
        }
      return vars;
      }

    /// <summary>
    /// Returns false for every calculator id.
    /// </summary>
    bool IHasGasMix_v2.IsFullParts(string calcId)
      {
      return false;
      }

    HighPriorityTask IHasGasMix_v2.GetTaskForApplyChanges(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
      {//не реализовано в 4.36, 4.45, 5.8.4w
      return null;
      }

    SlaveVar_Float m_Var_GM_Azot;
    SlaveVar_Float m_Var_GM_CO2;
    SlaveVar_Float m_Var_GM_Density;
    #endregion

    #region Реализация IHasArchivesAndReports_v3
    /// <summary>
    /// Returns a task that reads contract hour, contract day and channel count and turns them into
    /// per-channel archive info.
    /// </summary>
    HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
      {
      return new MyHPTask_ReadDataArchiveInfo(this, trBeginCallback, trDoneCallback, tag);
      }

    EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
      {
      get { return m_SupportedEvents; }
      }

    ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
      {
      get { return m_SupportedArchives; }
      }

    /// <summary>
    /// Builds a new set of variables describing one data archive record and returns the group's
    /// variable list; the same group is handed back through recordContainer. Hour records are read
    /// at 0x31000, day records at 0x32000 and month records at 0x33000. The field layout is
    /// identical for all three; only the day and month alarm durations get a rescaler. The record
    /// alarm code uses the archive alarm table, so LoadVersion_2015 must have run first.
    /// </summary>
    System.Collections.Generic.IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
      {
      recordContainer = null;
      string volUnits = "м³";
      string volFormat = "N3";
      string timeUnits = "сек";
      Rescaler_Integer_Linear alarmTimeRescaler = null;
      // Day and month alarm durations share one linear rescaler built from 60 and 0. Hour records
      // keep the raw register values.
      if (archiveType == ArchiveTypeEnum.Day || archiveType == ArchiveTypeEnum.Month)
        {
        alarmTimeRescaler = new Rescaler_Integer_Linear(60.0m, 0.0m);
        }

      // Any type other than Day or Month, including Hour, uses the 0x31000 base.
      UInt32 recAddr = 0x31000;
      if (archiveType == ArchiveTypeEnum.Day)
        {
        recAddr = 0x32000;
        }
      if (archiveType == ArchiveTypeEnum.Month)
        {
        recAddr = 0x33000;
        }

      // Segment 3 matches the 0x3xxxx record addresses.
      GroupOfVariables recGroup = new GroupOfVariables(SegmentCellType.Word, 3, 2);
      recordContainer = recGroup;

      // Three hidden address words lead the record. recAddr then advances by each field's width: 7
      // for the date/time, 4 per Float64, 2 per Float32 and 1 per 16-bit word. For the hourly
      // archive this puts the date/time at 0x31003, working volume at 0x3100A, mean temperature at
      // 0x31022, the alarm code at 0x3102C, the twelve alarm durations at 0x3102E..0x31039, the
      // total alarm time at 0x3103A and the checksum at 0x3103B: 60 registers in all.
      SlaveVar_Integer addrHB = new SlaveVar_Integer(recAddr, S_UInt32Type, m_InitOptions_Reg, "Address-HB", null, null);
      SlaveVar_Integer addrMB = new SlaveVar_Integer(recAddr + 1, S_UInt32Type, m_InitOptions_Reg, "Address-MB", null, null);
      SlaveVar_Integer addrLB = new SlaveVar_Integer(recAddr + 2, S_UInt32Type, m_InitOptions_Reg, "Address-LB", null, null);
      recAddr += 3;
      recGroup.AddVariables(new ASlaveVariable[] { addrHB, addrMB, addrLB });

      SlaveVar_DateTime recDateTime = new SlaveVar_DateTime(recAddr, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время записи", null);
      recAddr += 7;
      SlaveVar_Float volWork = new SlaveVar_Float(recAddr, S_Float64Type, m_InitOptions_Reg, "Объем рабочий", volUnits, volFormat);
      recAddr += 4;
      SlaveVar_Float volStd = new SlaveVar_Float(recAddr, S_Float64Type, m_InitOptions_Reg, "Объем стандартный", volUnits, volFormat);
      recAddr += 4;
      SlaveVar_Float volWorkRestored = new SlaveVar_Float(recAddr, S_Float64Type, m_InitOptions_Reg, "Объем восстановленный рабочий", volUnits, volFormat);
      recAddr += 4;
      SlaveVar_Float volStdRestored = new SlaveVar_Float(recAddr, S_Float64Type, m_InitOptions_Reg, "Объем восстановленный стандартный", volUnits, volFormat);
      recAddr += 4;
      SlaveVar_Float volWorkTotal = new SlaveVar_Float(recAddr, S_Float64Type, m_InitOptions_Reg, "Объем суммарный рабочий", volUnits, volFormat);
      recAddr += 4;
      SlaveVar_Float volStdTotal = new SlaveVar_Float(recAddr, S_Float64Type, m_InitOptions_Reg, "Объем суммарный стандартный", volUnits, volFormat);
      recAddr += 4;
      recGroup.AddVariables(new ASlaveVariable[] { recDateTime, volWork, volStd, volWorkRestored, volStdRestored, volWorkTotal, volStdTotal });

      SlaveVar_Float meanTemp = new SlaveVar_Float(recAddr, S_Float32Type, m_InitOptions_Reg, "Средняя температура", "", "N2");
      recAddr += 2;
      SlaveVar_Float meanPress = new SlaveVar_Float(recAddr, S_Float32Type, m_InitOptions_Reg, "Среднее давление", "МПа", "N3");
      recAddr += 2;
      SlaveVar_Float compressFactor = new SlaveVar_Float(recAddr, S_Float64Type, m_InitOptions_Reg, "Коэффициент сжимаемости", null, "N6");
      recAddr += 4;
      SlaveVar_Float convFactor = new SlaveVar_Float(recAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент перевода", null, "N3");
      recAddr += 2;
      // The record alarm code is a 16-bit flag word with initial value 0. The archive alarm table
      // names its bits.
      SlaveVar_Flags alarmCode = new SlaveVar_Flags(recAddr, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmFlagsMask);
      recAddr++;
      SlaveVar_Integer measCount = new SlaveVar_Integer(recAddr, S_UInt16Type, m_InitOptions_Reg, "Количество измерений", null, null);
      recAddr++;
      recGroup.AddVariables(new ASlaveVariable[] { meanTemp, meanPress, compressFactor, convFactor, alarmCode, measCount });

      // Twelve alarm durations in this fixed order, one 16-bit register each. The rescaler is
      // attached only for day and month records.
      string[] alarmTimeNames = new string[] { "Время отсутствии питания", "Время НС нет связи с ПП", "Время НС ненорма фильтра", "Время НС ненорма САГ", "Время НС датчика t газа", "Время НС ДД", "Время НС АЦП", "Время НС АЦП фильтра", "Общее время НС ПП", "НС Q>Qmax или Qотс<Qмгн<Qmin", "Время НС  Т>Тmax или T<Tmin", "Время НС P>Pmax или P<Pmin" };
      for (int i = 0; i < alarmTimeNames.Length; i++)
        {
        SlaveVar_Integer alarmTimeVar = new SlaveVar_Integer(recAddr, S_UInt16Type, m_InitOptions_Reg, alarmTimeNames[i], timeUnits, null);
        recAddr++;
        if (alarmTimeRescaler != null)
          {
          alarmTimeVar.MyRescaler = alarmTimeRescaler;
          }
        recGroup.AddVariable(alarmTimeVar);
        }

      SlaveVar_Integer totalAlarmTime = new SlaveVar_Integer(recAddr, S_UInt16Type, m_InitOptions_Reg, "Общее время НС расходомера", timeUnits, null);
      recAddr++;
      if (alarmTimeRescaler != null)
        {
        totalAlarmTime.MyRescaler = alarmTimeRescaler;
        }
      recGroup.AddVariable(totalAlarmTime);

      SlaveVar_Integer recCheckSum = new SlaveVar_Integer(recAddr, S_UInt16Type, m_InitOptions_Reg, "Контрольная сумма записи", null, null);
      recAddr++;
      recGroup.AddVariable(recCheckSum);

      // Archive records are read-only.
      recGroup.SetReadWriteAccess(true, false);

      // Short column captions. The non-breaking space keeps each unit on the same line as its
      // symbol.
      volWork.ToolTip = "Vр,\u00A0" + volUnits;
      volWorkRestored.ToolTip = "Vрв,\u00A0" + volUnits;
      volWorkTotal.ToolTip = "Vр,сум,\u00A0" + volUnits;
      volStd.ToolTip = "Vст,\u00A0" + volUnits;
      volStdRestored.ToolTip = "Vств,\u00A0" + volUnits;
      volStdTotal.ToolTip = "Vст,сум,\u00A0" + volUnits;
      meanPress.ToolTip = "Р,\u00A0МПа";
      meanTemp.ToolTip = "T,\u00A0°C";
      alarmCode.ToolTip = "Код\u00A0НС";
      totalAlarmTime.ToolTip = "tнс," + timeUnits;

      // Report markers set how each column is combined over a period: interval volumes are summed,
      // running total volumes take the last value, temperature and pressure are averaged, alarm
      // codes are OR-ed together and the total alarm time is summed. The three address words are
      // hidden.
      recDateTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;
      volWork.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
      volWorkRestored.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
      volWorkTotal.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_LastValue;
      volStd.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
      volStdRestored.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
      volStdTotal.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_LastValue;
      meanPress.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
      meanTemp.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
      alarmCode.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;
      totalAlarmTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
      addrHB.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
      addrMB.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
      addrLB.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

      return recGroup.VariablesList;
      }

    /// <summary>
    /// Turns a date range into one record task per archive step, with both ends included. For
    /// example, hours 10:00 to 12:00 give three tasks, for 10:00, 11:00 and 12:00. Only the first
    /// task is flagged as first. A start after the end gives an empty list; a type other than hour,
    /// day or month gives null.
    /// </summary>
    System.Collections.Generic.IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask, System.Collections.Generic.IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
      {
      List<HighPriorityTask> tasks = new List<HighPriorityTask>();
      bool isUnsupportedType = false;
      bool isFirst = true;
      while (firstRecDT <= lastRecDT && !isUnsupportedType)
        {
        // Each task gets a 3000 ms answer time and its own copy of the request date/time register.
        MyHPTask_ReadDataArchRecordImpl tsk = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
        tsk.RequestedRecordDateTime = firstRecDT;
        tsk.IsFirstRecord = isFirst;
        tasks.Add(tsk);
        isFirst = false;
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
          default:
            isUnsupportedType = true;
            break;
          }
        }
      if (!isUnsupportedType)
        {
        return tasks;
        }
      return null;
      }

    /// <summary>
    /// Prepares a data archive read by writing the channel number as a 16-bit value to 0x3401A. No
    /// dates are sent here; each record task writes its own.
    /// </summary>
    HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
      {
      SlaveVar_Integer channelVar = new SlaveVar_Integer(0x3401A, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "ChannelN", null, null);
      channelVar.SetReadWriteAccess(true, true);
      return new HPTask_WriteSingleVariable(this, channelVar, (ushort)channel, null, trBeginCallback, trDoneCallback, tag);
      }

    /// <summary>
    /// Only the monthly settings-and-alarms journal has an info task. Any other type returns null.
    /// </summary>
    HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
      {
      HighPriorityTask tsk = null;
      if (_EventsRecordType == EventTypeEnum.SettingsAndAlarms_ByMonth)
        {
        tsk = new MyHPTask_ReadEventsArchiveInfo(this, _EventsRecordType, channel, dateBegin, dateEnd, trBeginCallback, trDoneCallback, tag);
        }
      return tsk;
      }

    /// <summary>
    /// Turns a finished journal info task into a chain of record read tasks. The result is null
    /// when the task is of another type, when the journal holds no records, or when the journal
    /// does not overlap the requested range.
    /// </summary>
    System.Collections.Generic.IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
      {
      List<HighPriorityTask> tasks = null;
      if (eventArchInfoTaskRef is MyHPTask_ReadEventsArchiveInfo)
        {
        MyHPTask_ReadEventsArchiveInfo infoTask = (MyHPTask_ReadEventsArchiveInfo)eventArchInfoTaskRef;
        if (infoTask.m_QuantityItemsOfArchive > 0)
          {
          DateTime firstDT = infoTask.FirstRec_DateTime.VariableValue;
          DateTime lastDT = infoTask.LastRec_DateTime.VariableValue;
          // A first-record time earlier than this fixed minimum is raised to it before the overlap
          // test.
          DateTime minDT = new DateTime(2010, 1, 1);
          if (firstDT < minDT)
            {
            firstDT = minDT;
            }
          // The ranges overlap if the requested start or end falls inside the journal span, or the
          // journal lies entirely inside the request. For example, requested days 1..10 against a
          // journal covering days 5..20 overlap because day 10 is inside the journal.
          bool isIntersected = (infoTask.DateTime_Begin >= firstDT && infoTask.DateTime_Begin <= lastDT) ||
                               (infoTask.DateTime_End >= firstDT && infoTask.DateTime_End <= lastDT) ||
                               (firstDT >= infoTask.DateTime_Begin && lastDT <= infoTask.DateTime_End);
          if (isIntersected)
            {
            tasks = new List<HighPriorityTask>();
            HighPriorityTask prevTask = infoTask;
            // Each record task takes its number from the task before it: the first gets the record
            // count and each next one gets one less. The loop stops at 0, so a count of 3 reads
            // records 3, 2 and 1.
            for (int i = infoTask.m_QuantityItemsOfArchive; i > 0; i--)
              {
              MyHPTask_ReadEventArchiveRecordByIdx recTask = new MyHPTask_ReadEventArchiveRecordByIdx(prevTask);
              if (recTask.m_ToReadRecNum <= 0)
                {
                break;
                }
              tasks.Add(recTask);
              prevTask = recTask;
              }
            }
          }
        }
      return tasks;
      }
    #endregion

    #region Работа с архивами
    //--
    private class GfgJalreliaReportDeviceInfo : HPTask_DeviceReport
      {
      /// <summary>
      /// The identity getters read column 1 of the rows LoadRawInfo fills: row 0 is the device, row
      /// 1 the serial number, row 2 the firmware. Each returns null while the table is absent or
      /// has too few rows.
      /// </summary>
      public override string DeviceName
        {
        get { if (this.ServerIdValues == null || ServerIdValues.GetLength(0) <= 0) { return null; } else { return this.ServerIdValues[0, 1]; } }
        }

      public override string DeviceSerialNum
        {
        get { if (this.ServerIdValues == null || ServerIdValues.GetLength(0) <= 1) { return null; } else { return this.ServerIdValues[1, 1]; } }
        }

      public override string DeviceMtrFWVer
        {
        get { if (this.ServerIdValues == null || ServerIdValues.GetLength(0) <= 2) { return null; } else { return this.ServerIdValues[2, 1]; } }
        }

      public override string DeviceNonMtrFWVer
        {
        get { if (this.ServerIdValues == null || ServerIdValues.GetLength(0) <= 2) { return null; } else { return this.ServerIdValues[2, 1]; } }
        }

      /// <summary>
      /// With a limit of 1, the first failed transaction ends the task.
      /// </summary>
      readonly int m_MaxRetriesHPTr = 1;


      /// <summary>
      /// The identity text up to the zero terminator, decoded with code page 1251.
      /// </summary>
      string m_IdStr;

      /// <summary>
      /// Parses the Report Slave ID payload. It returns null on success and "Неизвестный блок" when
      /// the header bytes do not match or the identity string is empty or not a GFG one.
      /// </summary>
      public string LoadRawInfo(byte[] buf, int dataOffset, int dataSize)
        {
        string res = null;
        int ids;

        // An accepted payload starts with bytes 0x14 and 0x20 and has 0xFF at offset 8. The
        // identity text starts at offset 9.
        if (buf[dataOffset] == 0x14 && buf[dataOffset + 1] == 0x20 && buf[dataOffset + 8] == 0xFF)
          {
          // The zero terminator must come after offset 9. An empty text, or no terminator (IndexOf
          // returns -1), is rejected.
          if ((ids = Array.IndexOf<byte>(buf, 0x00, dataOffset + 9)) > dataOffset + 9)
            {
            m_IdStr = Encoding.GetEncoding(1251).GetString(buf, dataOffset + 9, ids - (dataOffset + 9));

            // The serial number is built from payload bytes 2..7 copied in reverse order into the
            // converter's Byte0..Byte5. The two top bytes stay zero.
            Convert8BytesBlock tmpBufConv = new Convert8BytesBlock();
            tmpBufConv.Byte0 = buf[dataOffset + 7];
            tmpBufConv.Byte1 = buf[dataOffset + 6];
            tmpBufConv.Byte2 = buf[dataOffset + 5];
            tmpBufConv.Byte3 = buf[dataOffset + 4];
            tmpBufConv.Byte4 = buf[dataOffset + 3];
            tmpBufConv.Byte5 = buf[dataOffset + 2];
            //--
            int versIdx = m_IdStr.IndexOf(" v.");
            // The identity must contain "GFG" and a " v." marker. Otherwise ServerIdValues stays
            // unset, no map version is detected and the block is reported as unknown.
            if (m_IdStr.Contains("GFG") && versIdx > 0)
              {
              // A table of name/value pairs: device, serial number, firmware and device time.
              ServerIdValues = new string[4, 2];

              ServerIdValues[0, 0] = "Прибор";
              ServerIdValues[0, 1] = "Расходомер Turbo Flow GFG";

              ServerIdValues[1, 0] = "Заводской номер";
              ServerIdValues[1, 1] = tmpBufConv.QWord0.ToString();

              ServerIdValues[2, 0] = "Версия ПО";
              // The firmware text is everything after " v.". An identity ending in " v.4.5.6.4"
              // gives 4.5.6.4.
              ServerIdValues[2, 1] = m_IdStr.Substring(versIdx + 3);

              ServerIdValues[3, 0] = "Дата/время (устройство)";
              // The device time row stays null until transaction 1 reads the clock.
              ServerIdValues[3, 1] = null;
              //------
              string mapVersion = null;

              string[] _AllVersions = TaskSource.GetSupportedFWVersions();
              // Only a 7-character version is matched: the first supported version that starts
              // with it becomes the detected map. Otherwise null is stored as the detected
              // version.
              if (ServerIdValues[2, 1].Length == 7)
                {
                string s0 = ServerIdValues[2, 1];
                for (int i = 0; i < _AllVersions.Length; i++)
                  {
                  if (_AllVersions[i].IndexOf(s0) == 0)
                    {
                    mapVersion = _AllVersions[i];
                    break;
                    }
                  }
                }
              m_ParamsMapVersionDetected = mapVersion;
              }
            else
              {
              res = "Неизвестный блок";
              }
            }
          else
            {
            res = "Неизвестный блок";
            }
          }
        else
          {
          res = "Неизвестный блок";
          }
        return res;
        }


      //--
      public GfgJalreliaReportDeviceInfo(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, Object tag = null)
        : base(src, trBeginCallback, trDoneCallback, tag)
        {
        this.EnableStandartReport_TrBegin = false;
        this.EnableStandartReport_TrDone = false;
        }

      /// <summary>
      /// Builds one of two requests: transaction 0 sends Report Slave ID, and transaction 1 reads
      /// the device clock through the read-only clock variable. A negative number is treated as 0.
      /// Returning 0 means no request could be built.
      /// </summary>
      public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
        {
        int trNumber = _trNumber;
        trDescr = null;
        _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
        int buferLength = 0; _FirstAnswerBlockSize = 0;
        //--
        if (trNumber < 0) { trNumber = 0; }
        SlaveDevice_UniModbus _Source = (SlaveDevice_UniModbus)TaskSource;
        bool isOK = false;
        //-- Запрос сведений об устройстве
        if (trNumber == 0)
          {
          isOK = _Source.MakeADU_ReportSlaveId(globalTickMS, sndBuf, ref buferLength, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
          trDescr = "Запрос сведений об устройстве...";
          }

        if (trNumber == 1)
          {
          isOK = _Source.MakeADU_ForUpdateObject(globalTickMS, sndBuf,
                                                 ref buferLength, ref _MaxWaitAnswer_MS,
                                                 ref _FirstAnswerBlockSize, _Source.m_DeviceDateTime_Read);
          trDescr = "Запрос даты/времени из устройства...";

          }
        if (!isOK)
          {
          return 0;
          }
        return buferLength;
        }



      /// <summary>
      /// Parses the reply for the current transaction. A successful transaction 0 moves on to 1. A
      /// successful transaction 1 stores the clock and ends the task with -1.
      /// </summary>
      public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
        SlaveDevice_UniModbus _Source = (SlaveDevice_UniModbus)TaskSource;
        TransactionResult trResult = TransactionResult.Undefined;
        //--
        if (receivedBytes == 0) { trResult = TransactionResult.NoAnswer; }


        //--
        if (newTrNumber == 0)
          {
          trResult = _Source.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
          // The payload starts two bytes into the PDU, after the function code and the byte-count
          // byte. That byte count is passed as the size. A payload that is not understood ends
          // the task failed, so the clock is not read.
          if (trResult == TransactionResult.Done && this.LoadRawInfo(rcvBuf, _Source.PDUOffset + 2, rcvBuf[_Source.PDUOffset + 1]) != null) { trResult = TransactionResult.BadAnswer; }
          }
        // Transaction 1 loads the clock registers into the read-only clock variable.
        if (newTrNumber == 1) { trResult = _Source.LoadDataFromBuf_TSAFE(_Source.m_DeviceDateTime_Read, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes); }
        //--
        if (trResult == TransactionResult.Done)
          {
          m_retryCnt = 0;

          // The clock is kept as the device reports it and marked as not UTC. Its text, formatted
          // yyyy.MM.dd HH:mm:ss, fills row 3 of the identity table.
          if (newTrNumber == 1)
            {
            if (_Source.m_DeviceDateTime_Read.IsLoaded)
              {
              this.m_DateTimeByDevice = _Source.m_DeviceDateTime_Read.VariableValue;
              DeviceClockSetToUTC = false;
              this.ServerIdValues[3, 1] = _Source.m_DeviceDateTime_Read.VariableValue.ToString("yyyy.MM.dd HH:mm:ss");
              }
            newTrNumber = -1;
            }
          else
            {
            newTrNumber++;
            }
          }
        else if (trResult >= TransactionResult.InvalidPassword)
          {
          // Results ordered at or after InvalidPassword count as failures. Under the limit of 1,
          // any such failure ends the task.
          m_retryCnt++;
          if (m_retryCnt >= m_MaxRetriesHPTr) { newTrNumber = -1; }
          }
        //--
        return trResult;
        }
      }
    //--
    internal class MyHPTask_ReadDataArchiveInfo : HPTask_ReadDataArchiveInfo_UniReport_v3
      {
      /// <summary>
      /// Subgroup read requests built from contract hour, contract day and channel count.
      /// Transaction number minus one indexes this list, because transaction 0 is reserved for the
      /// password.
      /// </summary>
      private System.Collections.Generic.IList<SubGroupReadTask> m_SubGroups_ReadTasks;
      public List<ASlaveVariable> SlaveVariablesList;
      /// <summary>
      /// Setting the result also stamps it on the variables of every subgroup, so each variable
      /// shows the outcome of the last transaction.
      /// </summary>
      internal override TransactionResult LastTransactionResult
        {
        set
          {
          this.m_LastTransactionResult = value;
          if (m_SubGroups_ReadTasks != null)
            {
            for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
              {
              m_SubGroups_ReadTasks[i].SetTransactionResultForVariables(value, null);
              }
            }
          }
        }
      /// <summary>
      /// Setting the text passes it, together with the last stored result, to every subgroup's
      /// variables.
      /// </summary>
      internal override string LastTrResultTxt
        {
        set
          {
          this.m_LastTrResultTxt = value;
          if (this.m_SubGroups_ReadTasks != null)
            {
            for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
              {
              m_SubGroups_ReadTasks[i].SetTransactionResultForVariables(m_LastTransactionResult, value);
              }
            }
          }
        }
      /// <summary>
      /// True only when every subgroup reports all of its variables done. The channel info is built
      /// only in that case.
      /// </summary>
      public bool AllVariablesIsReaded
        {
        get
          {
          int cnt = 0;
          for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
            {
            if (!m_SubGroups_ReadTasks[i].AllVarsIsDone) { cnt++; }
            }
          return cnt == 0;
          }
        }

      /// <summary>
      /// Variables that are still null are skipped. GetSubgroupsFromListOfVariables, called with 3,
      /// turns the list into the subgroup reads.
      /// </summary>
      public MyHPTask_ReadDataArchiveInfo(Device_GFG_VRG slaveRef, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        : base(slaveRef, trBeginCallback, trDoneCallback, null, tag)
        {
        //--
        this.SlaveVariablesList = new List<ASlaveVariable>();
        if (slaveRef.Var_ContractHour != null) { SlaveVariablesList.Add(slaveRef.Var_ContractHour); }
        if (slaveRef.Var_ContractDay != null) { SlaveVariablesList.Add(slaveRef.Var_ContractDay); }
        if (slaveRef.Var_ArchCount != null) { SlaveVariablesList.Add(slaveRef.Var_ArchCount); }
        //--
        this.m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, 3, SlaveVariablesList);
        }

      /// <summary>
      /// One transaction per subgroup, plus one when a password variable exists. The value is 0
      /// when there are no subgroups.
      /// </summary>
      internal override int? MaxTransactionsCount
        {
        get { return this.m_SubGroups_ReadTasks != null ? this.m_SubGroups_ReadTasks.Count + (this.m_PwdVar == null ? 0 : 1) : 0; }
        }

      /// <summary>
      /// Transaction 0 writes the password; transactions 1..N read subgroup N-1. If no request is
      /// built, -1 is returned rather than 0.
      /// </summary>
      public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
        {
        trDescr = null;
        _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
        int buferLength = 0; _FirstAnswerBlockSize = 0;
        if (trNumber < 0) { trNumber = 0; }
        //--
        if (this.m_PasswordStr == null || this.m_PwdVar == null)
          {
          // Without password text or a password variable, transaction 0 is skipped. Because
          // trNumber is passed by ref, the caller moves to 1 as well.
          if (trNumber == 0) { trNumber++; }
          }
        //--
        if (trNumber == 0)
          {
          buferLength = TaskSource.MakeADU_WriteVariable(m_PwdVar, TaskSource.PrepareEnteredPwd(m_PasswordStr), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
          trDescr = "Запись пароля...";
          }
        else if (this.m_SubGroups_ReadTasks != null && trNumber <= m_SubGroups_ReadTasks.Count)
          {
          if (!TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf,
                                                  ref buferLength, ref _MaxWaitAnswer_MS,
                                                  ref _FirstAnswerBlockSize, m_SubGroups_ReadTasks[trNumber - 1]))
            {
            buferLength = 0;
            }
          else
            {
            trDescr = string.Format("Чтение подгруппы {0} из {1}", trNumber, m_SubGroups_ReadTasks.Count);
            }
          }
        // A user-set answer time, when present, replaces the device default for every transaction
        // of this task.
        _MaxWaitAnswer_MS = this.UserWaitAnswerMS.HasValue ? UserWaitAnswerMS.Value : this.TaskSource.IOTimings.MaxWaitAnswer_MS;
        if (buferLength == 0) { buferLength = -1; }
        return buferLength;
        }

      /// <summary>
      /// Each transaction's reply goes to the matching variable or subgroup. When the last subgroup
      /// succeeds, the channel info is built and the task ends.
      /// </summary>
      public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
        TransactionResult trResult = TransactionResult.Undefined;
        //--
        if ((receivedBytes == 0) && (sendedBytes != 0)) { trResult = TransactionResult.NoAnswer; }
        // The password write reply is checked through the password variable.
        if (newTrNumber == 0) { trResult = TaskSource.LoadDataFromBuf_TSAFE(this.m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes); }
        else if (this.m_SubGroups_ReadTasks != null && newTrNumber <= m_SubGroups_ReadTasks.Count)
          {
          trResult = TaskSource.LoadDataFromBuf_TSAFE(m_SubGroups_ReadTasks[newTrNumber - 1], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
          }
        else
          {
          // A number past the last subgroup ends the task at once.
          newTrNumber = -1;
          }
        //--
        if (trResult == TransactionResult.Done)
          {
          this.m_retryCnt = 0;
          // After the last subgroup, or when there are no subgroups, the task ends.
          if (this.m_SubGroups_ReadTasks == null || newTrNumber == m_SubGroups_ReadTasks.Count)
            {
            newTrNumber = -1;
            if (this.m_SubGroups_ReadTasks != null)
              {
              var myDevice = this.TaskSource as Device_GFG_VRG;
              List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>> _tmpListOfDeviceChannelInfo = new List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>>(4);
              if (this.AllVariablesIsReaded)
                {
                // Channel 1 is always listed. More channels are added while ch is below both the
                // channel count and 3, so a count of 2 gives channels 1 and 2, and a count of 0 or
                // 1 gives channel 1 only. Every channel gets the same contract hour and day.
                _tmpListOfDeviceChannelInfo.Add(new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>(1, new DeviceDataArchiveSingleChannelInfo("Канал 1", myDevice.Var_ContractHour.GetAsInt32, myDevice.Var_ContractDay.GetAsInt32, false)));
                for (int ch = 1; ch < 3 && ch < myDevice.Var_ArchCount.GetAsInt32; ch++)
                  {
                  _tmpListOfDeviceChannelInfo.Add(new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>(ch + 1, new DeviceDataArchiveSingleChannelInfo("Канал " + (ch + 1), myDevice.Var_ContractHour.GetAsInt32, myDevice.Var_ContractDay.GetAsInt32, false)));
                  }
                }
              if (_tmpListOfDeviceChannelInfo != null)
                {
                this.m_DeviceDataArchiveInfo = new DeviceDataArchiveInfo(_tmpListOfDeviceChannelInfo.ToArray());
                }
              }
            }
          else
            {
            newTrNumber++;
            }
          }
        else if (trResult >= TransactionResult.InvalidPassword)
          {
          // Three failures end the task. A success resets the counter, so only failures in a row
          // add up.
          this.m_retryCnt++;
          if (this.m_retryCnt >= 3) { newTrNumber = -1; }
          }
        //--
        return trResult;
        }
      }
    /// <summary>
    /// Reads one data archive record. Transaction 0 writes the wanted date/time to the request
    /// register, transactions 1..N read the record's subgroups, and after the last one the code
    /// checks that the device returned the wanted slot before publishing the values.
    /// </summary>
    internal class MyHPTask_ReadDataArchRecordImpl : HPTask_ReadSingleArchRecord_UniReport_v3
      {
      /// <summary>
      /// m_RequestDTVar is this task's own copy of the request register. m_RecordDTVar is the
      /// date/time field inside the record being read.
      /// </summary>
      SlaveVar_DateTime m_RequestDTVar;
      SlaveVar_DateTime m_RecordDTVar;


      /// <summary>
      /// With a limit of 2, a failed transaction is repeated at most once.
      /// </summary>
      readonly int m_MaxRetriesHPTr = 2;

      public MyHPTask_ReadDataArchRecordImpl(Device_GFG_VRG src, ArchiveTypeEnum _ArchRecordType,
        IList<ASlaveVariable> varsForArchRecord,
        TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback,
        int? userWaitAnswerTime_MS, object tag)
        : base(src, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS, tag)
        {
        //-
        this.SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, 100, varsForArchRecord);
        //-
        this.TaskMaxTimeToLife_Sec = 15;
        //-
        m_RequestDTVar = new SlaveVar_DateTime(src.Var_ArchRecordDateTime);
        m_RequestDTVar.SetReadWriteAccess(true, true);
        //--
        //Мы будем работать с _ArchTime вместо arDT - он может отличаться на часовой пояс приборов
        for (int i = 0; i < varsForArchRecord.Count; i++)
          {
          // The first date/time variable that carries the record date/time marker becomes
          // m_RecordDTVar; later ones are ignored. With the layout from
          // GetVariablesForArchiveRecord, this is the field at record offset 3.
          if (this.m_RecordDTVar == null)
            {
            if (varsForArchRecord[i] is SlaveVar_DateTime && (varsForArchRecord[i].SpecialApplicable & SpecialApplicableOfSlaveVar.HisData_RecordDateTime) == SpecialApplicableOfSlaveVar.HisData_RecordDateTime)
              {
              this.m_RecordDTVar = (SlaveVar_DateTime)varsForArchRecord[i];
              }
            }
          }
        }

      internal override int? MaxTransactionsCount
        {
        get { return 2; }
        }

      /// <summary>
      /// Marks the device busy for the whole task; ProcessAnswer clears the flag only when the task
      /// ends. Transaction 0 allows a 10000 ms wait for the write. Later transactions read
      /// subgroups with the device's normal read wait. Returning 0 means no request was built.
      /// </summary>
      public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
        {
        int trNumber = _trNumber;
        TaskSource.m_DeviceBusy = true;
        trDescr = null;
        _MaxWaitAnswer_MS = 10000;

        int buferLength = 0; _FirstAnswerBlockSize = 0;
        if (trNumber < 0) { trNumber = 0; }
        bool isOK = false;
        //--
        //--
        if (trNumber == 0)
          {
          // The value map and every record variable are cleared before the request is written, so
          // a failed attempt cannot publish values from an earlier read.
          this.ValuesMapByLinearAddress = null;
          for (int i = 0; this.SingleRecVariables != null && i < this.SingleRecVariables.Count; i++)
            {
            this.SingleRecVariables[i].Reset();
            }
          buferLength = TaskSource.MakeADU_WriteVariable(this.m_RequestDTVar, this.RequestedRecordDateTime, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
          trDescr = string.Format("Запись даты/времени запрашиваемой записи ({0})...", RequestedRecordDateTime);
          isOK = buferLength != 0;
          }

        if ((trNumber >= 1) && (trNumber < this.SubGroupReadTaskList.Count + 1))
          {
          isOK = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref buferLength, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, SubGroupReadTaskList[trNumber - 1]);
          trDescr = "Чтение данных архива...";
          _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
          }


        if (!isOK) { return 0; }
        return buferLength;
        }

      /// <summary>
      /// Loads each reply into the request register or the matching subgroup. After the last
      /// subgroup, it checks the returned slot before marking the record as read.
      /// </summary>
      public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
        TransactionResult trResult = TransactionResult.Undefined;
        //--
        if (receivedBytes == 0) { trResult = TransactionResult.NoAnswer; }
        if (newTrNumber == 0)
          {
          trResult = TaskSource.LoadDataFromBuf_TSAFE(m_RequestDTVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
          }

        if (newTrNumber >= 1)
          {
          trResult = TaskSource.LoadDataFromBuf_TSAFE(this.SubGroupReadTaskList[newTrNumber - 1], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
          //--
          if (trResult == TransactionResult.Done && newTrNumber == this.SubGroupReadTaskList.Count)
            {
            //Check data-time
            ReadedRecordDateTime = m_RecordDTVar.VariableValue;
            //для месячного - ближайшее 1-е число ниже запрошенной, для суточного - совпадение даты, для часового - совпадение даты и часа
            bool saveDT = true;
            // Slot check: a month record must match year and month, a day record the date, and an
            // hour record the date and hour. For example, asking for 10:00 and getting a 09:00
            // record fails.
            switch (ArchRecordType)
              {
              case ArchiveTypeEnum.Month:
                saveDT = (m_RecordDTVar.VariableValue.Year == RequestedRecordDateTime.Year && m_RecordDTVar.VariableValue.Month == RequestedRecordDateTime.Month);
                break;
              case ArchiveTypeEnum.Day:
                saveDT = m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date;
                break;
              case ArchiveTypeEnum.Hour:
                saveDT = m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date && m_RecordDTVar.VariableValue.Hour == RequestedRecordDateTime.Hour;
                break;
              }
            // Only loaded variables enter the map. The key is the variable's linear start address
            // and the value its formatted text.
            if (saveDT)
              {
              this.ValuesMapByLinearAddress = new SortedList<uint, string>();
              for (int i = 0; i < this.SingleRecVariables.Count; i++)
                {
                if (SingleRecVariables[i].IsLoaded)
                  {
                  this.ValuesMapByLinearAddress[SingleRecVariables[i].LinearBeginAddress] = SingleRecVariables[i].GetFormattedValue();
                  }
                }
              }
            else
              {
              // A wrong slot is reported as ProtocolException, which the retry rule below counts
              // as a failure.
              trResult = TransactionResult.ProtocolException;
              }
            }
          //--
          }
        //--
        if (trResult == TransactionResult.Done)
          {
          this.m_retryCnt = 0;
          if (newTrNumber == this.SubGroupReadTaskList.Count)
            {
            newTrNumber = -1;
            }
          else
            {
            newTrNumber++;
            }
          }
        else if (trResult != TransactionResult.Undefined && trResult != TransactionResult.InvalidPassword && trResult != TransactionResult.PasswordIsOutOfDate && trResult != TransactionResult.ArchiveRecordNotPresented)
          {
          // The first failure sets the counter to 1, which is below the limit of 2 and no more
          // than 1. The early return then keeps the transaction number, so the same request is
          // sent again and the busy flag stays set. A second failure reaches 2 and ends the task.
          // Undefined, password and record-not-present results end the task at once without a
          // retry.
          this.m_retryCnt++;
          if (this.m_retryCnt < m_MaxRetriesHPTr &&
            (trResult == TransactionResult.NoAnswer || this.m_retryCnt <= 1))
            {
            return trResult;//повторение
            }
          newTrNumber = -1;
          }
        else
          {
          newTrNumber = -1;
          }
        //--
        if (newTrNumber < 0) { TaskSource.m_DeviceBusy = false; }
        return trResult;
        }
      }
    /// <summary>
    /// Reads the event journal header: first and last record addresses, the record count, and the
    /// first and last record times, together with contract hour and day. There is no password step,
    /// so transaction N reads subgroup N counting from zero, and the last transaction is Count-1.
    /// </summary>
    internal class MyHPTask_ReadEventsArchiveInfo : HPTask_ReadEventsArchiveInfo_UniReport_v3
      {
      /// <summary>
      /// Header variables. The first and last record times are public because
      /// GetTasksForReadArchive_Event uses them in the overlap test.
      /// </summary>
      SlaveVar_Integer FirstRec_Address;
      SlaveVar_Integer LastRec_Address;
      SlaveVar_Integer RecsQuantity;
      public SlaveVar_DateTime FirstRec_DateTime;
      public SlaveVar_DateTime LastRec_DateTime;
      private System.Collections.Generic.IList<SubGroupReadTask> m_SubGroups_ReadTasks;

      public List<ASlaveVariable> SlaveVariablesList;
      /// <summary>
      /// Setting the result also stamps it on the variables of every subgroup.
      /// </summary>
      internal override TransactionResult LastTransactionResult
        {
        set
          {
          this.m_LastTransactionResult = value;
          if (m_SubGroups_ReadTasks != null)
            {
            for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
              {
              m_SubGroups_ReadTasks[i].SetTransactionResultForVariables(value, null);
              }
            }
          }
        }

      internal override string LastTrResultTxt
        {
        set
          {
          this.m_LastTrResultTxt = value;
          if (m_SubGroups_ReadTasks != null)
            {
            for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
              {
              m_SubGroups_ReadTasks[i].SetTransactionResultForVariables(m_LastTransactionResult, value);
              }
            }
          }
        }

      public bool AllVariablesIsReaded
        {
        get
          {
          int cnt = 0;
          for (int i = 0; i < m_SubGroups_ReadTasks.Count; i++)
            {
            if (!m_SubGroups_ReadTasks[i].AllVarsIsDone) { cnt++; }
            }
          return cnt == 0;
          }
        }

      /// <summary>
      /// Stores the requested range and channel; the overlap test later compares the journal span
      /// with this range.
      /// </summary>
      public MyHPTask_ReadEventsArchiveInfo(Device_GFG_VRG slaveRef, EventTypeEnum _ArchEventType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        : base(slaveRef, _ArchEventType, ArchiveTypeEnum.NotSet, trBeginCallback, trDoneCallback, null, tag)
        {
        //--
        this.DateTime_Begin = dateBegin;
        this.DateTime_End = dateEnd;
        this.channelId = channel;

        this.SlaveVariablesList = new List<ASlaveVariable>();
        if (slaveRef.Var_ContractHour != null) { SlaveVariablesList.Add(slaveRef.Var_ContractHour); }
        if (slaveRef.Var_ContractDay != null) { SlaveVariablesList.Add(slaveRef.Var_ContractDay); }
        //--
        FirstRec_Address = new SlaveVar_Integer(0x37000, SlaveVar_Integer.ValueTypes.UInt32, Device_GFG_VRG.m_InitOptions_Reg, "Адрес первой записи", null, null);
        // Header registers: two-word first address, last address and count at 0x37000, 0x37002 and
        // 0x37004, then two 7-register date/times at 0x37006 and 0x3700D.
        LastRec_Address = new SlaveVar_Integer(0x37002, SlaveVar_Integer.ValueTypes.UInt32, Device_GFG_VRG.m_InitOptions_Reg, "Адрес крайней записи", null, null);
        RecsQuantity = new SlaveVar_Integer(0x37004, SlaveVar_Integer.ValueTypes.UInt32, Device_GFG_VRG.m_InitOptions_Reg, "Количество событий", null, null);
        FirstRec_DateTime = new SlaveVar_DateTime(0x37006, SlaveVar_DateTime.ValueTypes.DT_AKO, Device_GFG_VRG.m_InitOptions_Reg, "Дата/Время первой записи", null);
        LastRec_DateTime = new SlaveVar_DateTime(0x3700D, SlaveVar_DateTime.ValueTypes.DT_AKO, Device_GFG_VRG.m_InitOptions_Reg, "Дата/Время последней записи", null);
        SlaveVariablesList.Add(FirstRec_Address);
        SlaveVariablesList.Add(LastRec_Address);
        SlaveVariablesList.Add(RecsQuantity);
        SlaveVariablesList.Add(FirstRec_DateTime);
        SlaveVariablesList.Add(LastRec_DateTime);
        //--
        this.m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, 3, SlaveVariablesList);
        }

      /// <summary>
      /// One transaction per header subgroup, or 0 when there are none.
      /// </summary>
      internal override int? MaxTransactionsCount
        {
        get { return this.m_SubGroups_ReadTasks != null ? this.m_SubGroups_ReadTasks.Count : 0; }
        }

      /// <summary>
      /// Transaction N builds the read for subgroup N. Returns -1 when no request could be built.
      /// </summary>
      public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
        {
        trDescr = null;
        _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
        int buferLength = 0; _FirstAnswerBlockSize = 0;
        if (trNumber < 0) { trNumber = 0; }
        if (this.m_SubGroups_ReadTasks != null && trNumber <= m_SubGroups_ReadTasks.Count)
          {
          if (!TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf,
                                                  ref buferLength, ref _MaxWaitAnswer_MS,
                                                  ref _FirstAnswerBlockSize, m_SubGroups_ReadTasks[trNumber]))
            {
            buferLength = 0;
            }
          else
            {
            trDescr = string.Format("Чтение подгруппы {0} из {1}", trNumber, m_SubGroups_ReadTasks.Count);
            }
          }
        _MaxWaitAnswer_MS = this.UserWaitAnswerMS.HasValue ? UserWaitAnswerMS.Value : this.TaskSource.IOTimings.MaxWaitAnswer_MS;
        if (buferLength == 0) { buferLength = -1; }
        return buferLength;
        }

      /// <summary>
      /// When the last subgroup (Count-1) succeeds, the record count is published and the task
      /// ends. Three failures also end it.
      /// </summary>
      public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
        TransactionResult trResult = TransactionResult.Undefined;
        //--
        if ((receivedBytes == 0) && (sendedBytes != 0)) { trResult = TransactionResult.NoAnswer; }
        if (this.m_SubGroups_ReadTasks != null && newTrNumber <= m_SubGroups_ReadTasks.Count)
          {
          trResult = TaskSource.LoadDataFromBuf_TSAFE(m_SubGroups_ReadTasks[newTrNumber], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
          }
        else
          {
          newTrNumber = -1;
          }
        //--
        if (trResult == TransactionResult.Done)
          {
          m_retryCnt = 0;
          if (this.m_SubGroups_ReadTasks == null || newTrNumber == m_SubGroups_ReadTasks.Count - 1)
            {
            newTrNumber = -1;
            if (this.m_SubGroups_ReadTasks != null)
              {
              //Количество записей архива
              this.m_QuantityOfRecords = this.RecsQuantity.GetAsInt32;

              // The count is stored both as the total and as the number of items to read, starting
              // from index 0. GetTasksForReadArchive_Event checks the number of items, and the
              // first record task takes the total as its record number.
              this.m_FirstIndexOfSubDiapazon = 0;
              //--
              this.m_QuantityItemsOfArchive = this.RecsQuantity.GetAsInt32;
              }
            }
          else
            {
            newTrNumber++;
            }
          }
        else if (trResult >= TransactionResult.InvalidPassword)
          {
          this.m_retryCnt++;
          if (this.m_retryCnt >= 3) { newTrNumber = -1; }
          }
        //--
        return trResult;
        }
      }
    /// <summary>
    /// Reads one journal record by number. Transaction 1 writes the number to 0x34023. Transaction
    /// 2 reads 19 registers from 0x36000: date/time, event code, parameter type, code and size, six
    /// data words, access and checksum. It then rebuilds the parameter bytes from the six data
    /// words.
    /// </summary>
    internal class MyHPTask_ReadEventArchiveRecordByIdx : HPTask_ReadEventsArchiveRecord_UniReport_v3
      {
      /// <summary>
      /// The record number, set once in the constructor.
      /// </summary>
      public readonly uint m_ToReadRecNum;

      public SlaveVar_Integer m_IndexOfRequestingRecordVar;
      protected IList<SubGroupWriteTask> SubGroupWriteTaskList;
      protected IList<SubGroupReadTask> SubGroupReadTaskList;

      /// <summary>
      /// The task source seen as this device, so the device's Modbus request builders can be
      /// called.
      /// </summary>
      protected Device_GFG_VRG m_DeviceGfg { get { return (Device_GFG_VRG)this.TaskSource; } }
      //------
      protected SlaveVar_DateTime m_RER_RecordDateTimeVar;//Дата/время
      protected SlaveVar_Integer m_RER_EventCodeVar;//Код события
      protected SlaveVar_Integer m_RER_ParamTypeVar;//Тип параметра
      protected SlaveVar_Integer m_RER_ParamCodeVar;//Код параметра
      protected SlaveVar_Integer m_RER_DataSizeVar;//Код события
      protected SlaveVar_Integer m_RER_ParamData1Var;//Данные _0-1
      protected SlaveVar_Integer m_RER_ParamData2Var;//Данные _2-3
      protected SlaveVar_Integer m_RER_ParamData3Var;//Данные _4-5
      protected SlaveVar_Integer m_RER_ParamData4Var;//Данные _6-7
      protected SlaveVar_Integer m_RER_ParamData5Var;//Данные _8-9
      protected SlaveVar_Integer m_RER_ParamData6Var;//Данные _10-11
      protected SlaveVar_Integer m_RER_AccessCodeVar;//Доступ
      protected SlaveVar_Integer m_RER_ControlSumVar;//Контрольная сумма
      /// <summary>
      /// Twelve parameter bytes rebuilt after a successful read of the record. They stay null until
      /// then, and GetRecordsInfo returns null in that case.
      /// </summary>
      protected byte[] m_EventParamValueData;

      /// <summary>
      /// Maps parameter codes of settings-change events to display names. Unknown codes fall back
      /// to a generic label followed by the number.
      /// </summary>
      static SortedList<int, string> S_ChangeParamValuesInfo;

      static MyHPTask_ReadEventArchiveRecordByIdx()
        {
        S_ChangeParamValuesInfo = new SortedList<int, string>();
        S_ChangeParamValuesInfo.Add(4108, "Начало суток (час)");
        S_ChangeParamValuesInfo.Add(4109, "Расчётные сутки");
        S_ChangeParamValuesInfo.Add(4110, "Минимальный расход");
        S_ChangeParamValuesInfo.Add(4111, "Максимальный расход");
        S_ChangeParamValuesInfo.Add(4112, "Порог отсечки по расходу");
        S_ChangeParamValuesInfo.Add(4113, "Договорной расход");
        S_ChangeParamValuesInfo.Add(4114, "Договорной минимальный расход");
        S_ChangeParamValuesInfo.Add(4115, "Минимальная температура");
        S_ChangeParamValuesInfo.Add(4116, "Максимальная температура");
        S_ChangeParamValuesInfo.Add(4117, "Договорная температура");
        S_ChangeParamValuesInfo.Add(4121, "Минимальное давление, МПа");
        S_ChangeParamValuesInfo.Add(4122, "Максимальное давление, МПа");
        S_ChangeParamValuesInfo.Add(4123, "Договорное давление");
        S_ChangeParamValuesInfo.Add(4124, "Барометрическое давление");
        S_ChangeParamValuesInfo.Add(4128, "Адрес ВРГ");
        S_ChangeParamValuesInfo.Add(4129, "Адрес ПП");
        S_ChangeParamValuesInfo.Add(4130, "Диаметр трубы (внутр.)");
        S_ChangeParamValuesInfo.Add(4131, "Время подсветки дисплея");
        S_ChangeParamValuesInfo.Add(4132, "Время дня архива");
        S_ChangeParamValuesInfo.Add(4133, "Количество точек в записи");
        S_ChangeParamValuesInfo.Add(4134, "Счётчик архива");
        S_ChangeParamValuesInfo.Add(4135, "Регистр управления");
        S_ChangeParamValuesInfo.Add(4136, "X1");
        S_ChangeParamValuesInfo.Add(4137, "X2");
        S_ChangeParamValuesInfo.Add(4178, "Коэффициент сжимаемости");
        S_ChangeParamValuesInfo.Add(4179, "Договорной расход (фильтр)");

        }

      /// <summary>
      /// Returns one journal entry when the number was written and the date, event code, parameter
      /// code and data bytes are present; otherwise null. Level code is always 0, and the decoding
      /// of the parameter value is left to FillRecordInfo.
      /// </summary>
      public override IList<SingleJournalRecord> GetRecordsInfo()
        {
        SingleJournalRecord[] records = null;
        if (m_IndexOfRequestingRecordVar.IsWrited && m_RER_RecordDateTimeVar.IsLoaded && m_RER_EventCodeVar.IsLoaded && m_RER_ParamCodeVar.IsLoaded && m_EventParamValueData != null)
          {
          int eventCode = m_RER_EventCodeVar.GetAsInt32;
          int paramCode = m_RER_ParamCodeVar.GetAsInt32;
          int paramType = m_RER_ParamTypeVar.GetAsInt32;
          int paramSize = m_RER_DataSizeVar.GetAsInt32;

          SingleJournalRecord rec = new SingleJournalRecord();
          rec.EventNumber = m_ToReadRecNum;
          rec.EventDateTime = m_RER_RecordDateTimeVar.VariableValue;
          rec.EventCode = eventCode;
          rec.LevelCode = 0;
          rec.ParamCode = paramCode;
          FillRecordInfo(m_DeviceGfg, rec, paramType, paramSize, m_EventParamValueData);
          records = new SingleJournalRecord[] { rec };
          }
        return records;
        }

      /// <summary>
      /// Decodes a numeric parameter from up to 8 bytes at offset, chosen by type: 0 is signed, 1
      /// unsigned, 2 or 3 single-precision float, 7 hexadecimal, 14 double. Any other type gives
      /// null.
      /// </summary>
      internal static string GetParamValue_Number(int paramCode, int paramSize, int paramType, int offset, byte[] _EventParamValueData)
        {
        Convert8BytesBlock tbc = new Convert8BytesBlock();

        // Only the first paramSize bytes, at most 8, are copied; the rest of the block stays zero.
        // Short values are therefore zero-extended before the wide conversions.
        if (paramSize >= 1) { tbc.Byte0 = _EventParamValueData[offset]; }
        if (paramSize >= 2) { tbc.Byte1 = _EventParamValueData[offset + 1]; }
        if (paramSize >= 3) { tbc.Byte2 = _EventParamValueData[offset + 2]; }
        if (paramSize >= 4) { tbc.Byte3 = _EventParamValueData[offset + 3]; }
        if (paramSize >= 5) { tbc.Byte4 = _EventParamValueData[offset + 4]; }
        if (paramSize >= 6) { tbc.Byte5 = _EventParamValueData[offset + 5]; }
        if (paramSize >= 7) { tbc.Byte6 = _EventParamValueData[offset + 6]; }
        if (paramSize >= 8) { tbc.Byte7 = _EventParamValueData[offset + 7]; }

        string res = null;
        //--
        if (paramType == 0)
          {
          // Signed values are read at widths 1, 2, 4 and 8. Size 3, and any other size, leaves the
          // result null.
          switch (paramSize)
            {
            case 1:
              res = tbc.SignedByte0.ToString();
              break;
            case 2:
              res = tbc.SignedWord0.ToString();
              break;
            case 3: break;
            case 4: res = tbc.SignedDWord0.ToString(); break;
            case 8: res = tbc.SignedQWord0.ToString(); break;

            }
          }
        // Hex output pads to two digits per byte: size 2 uses format "X4", so the value 0x1F
        // becomes "0x001F".
        if (paramType == 1) { res = tbc.QWord0.ToString(); }
        if (paramType == 2 || paramType == 3) { res = tbc.Float0.ToString(); }
        if (paramType == 7) { res = "0x" + tbc.QWord0.ToString("X" + (2 * paramSize)); }
        if (paramType == 14) { res = tbc.Double0.ToString(); }
        //--
        return res;
        }

      /// <summary>
      /// Decodes a date or date-time from raw bytes. Invalid field values make the DateTime
      /// constructor throw; the exception is swallowed and the result is null.
      /// </summary>
      internal static DateTime? GetParamValue_DateTime(int paramSize, int offset, byte[] rawData)
        {
        DateTime? dt = null;
        try
          {
          // For 9 - 2 = 7 bytes or more: seconds, minutes and hours are in bytes 0..2, byte 3 is
          // skipped, then day, month and the year offset from 2000 are in bytes 4..6.
          if (paramSize >= (9 - 2))
            {
            dt = new DateTime(2000 + rawData[offset + 6], rawData[offset + 5], rawData[offset + 4], rawData[offset + 2], rawData[offset + 1], rawData[offset]);
            }
          // For exactly 4 bytes: byte 0 is skipped, then day, month and the year offset from 2000
          // follow in bytes 1..3.
          if (paramSize == 4)
            {
            dt = new DateTime(2000 + rawData[offset + 3], rawData[offset + 2], rawData[offset + 1]);
            }
          }
        catch { }
        return dt;
        }

      /// <summary>
      /// Decodes a time of day from raw bytes. Any other size gives null.
      /// </summary>
      internal static TimeSpan? GetParamValue_Time(int paramSize, int offset, byte[] rawData)
        {
        TimeSpan? t = null;
        try
          {
          // For 7 - 3 = 4 bytes, hours, minutes and seconds are in bytes 3, 2 and 1, and byte 0 is
          // skipped. For 7 - 4 = 3 bytes, they are in bytes 2, 1 and 0.
          if (paramSize == (7 - 3))
            {
            t = new TimeSpan(rawData[offset + 3], rawData[offset + 2], rawData[offset + 1]);
            }
          if (paramSize == (7 - 4))
            {
            t = new TimeSpan(rawData[offset + 2], rawData[offset + 1], rawData[offset + 0]);
            }

          }
        catch { }

        return t;
        }
      /// <summary>
      /// Chooses the decoder by parameter type. Types 0..3, 7 and 14 are numbers, 4, 5, 11 and 13
      /// text, 8 and 10 dates, 9 a time, and 12 with size 4 an IPv4 pair. An unmatched type gives
      /// null.
      /// </summary>
      internal static string GetParamValueByCode(int paramCode, int paramType, int paramSize, byte[] _EventParamValueData, out string oldValue)
        {
        string res = null;
        oldValue = null;
        //0-10 7-2 время
        if ((paramType >= 0 && paramType <= 3) || paramType == 7 || paramType == 14)
          {
          res = GetParamValue_Number(paramCode, paramSize, paramType, 0, _EventParamValueData);
          }
        if (paramType == 4 || paramType == 5 || paramType == 11 || paramType == 13)
          {
          // Text types take paramSize bytes from the start of the data, decoded with code page
          // 1251.
          res = System.Text.Encoding.GetEncoding(1251).GetString(_EventParamValueData, 0, paramSize);
          }
        if (paramType == 10 || paramType == 8)
          {
          DateTime? v = GetParamValue_DateTime(paramSize, 0, _EventParamValueData);
          if (v != null)
            {
            DateTime date = v.Value;
            // Type 10 shows the full date-time and type 8 the date only. A value that cannot be
            // decoded leaves the result null.
            res = date.ToString(paramType == 10 ? C_DateTimeFormatStr : "dd.MM.yyyy");
            }
          }
        if (paramType == 9)
          {
          TimeSpan? v = GetParamValue_Time(paramSize, 0, _EventParamValueData);
          if (v != null)
            {
            TimeSpan time = v.Value;
            // The colons are escaped because custom TimeSpan formats need literal separators
            // quoted.
            res = time.ToString("hh\\:mm\\:ss");
            }
          }
        // The new address is in bytes 0..3 and the old one in bytes 4..7. This is the only case
        // that fills oldValue.
        if (paramType == 12 && paramSize == 4) //TYPE_IP4
          {
          res = string.Format("{0}.{1}.{2}.{3}", _EventParamValueData[0], _EventParamValueData[1], _EventParamValueData[2], _EventParamValueData[3]);
          oldValue = string.Format("{0}.{1}.{2}.{3}", _EventParamValueData[4], _EventParamValueData[5], _EventParamValueData[6], _EventParamValueData[7]);
          }

        return res;
        }

      /// <summary>
      /// Fills the event name, text and parameter values from the event code. The name defaults to
      /// the numeric code, and the text and parameter values default to null.
      /// </summary>
      internal static void FillRecordInfo(Device_GFG_VRG _DeviceGfg, SingleJournalRecord res, int paramType, int paramSize, byte[] _EventParamValueData)
        {
        res.EventName = res.EventCode.ToString();
        res.EventText = null;
        res.ParamNewValue = null;
        res.ParamOldValue = null;

        //--
        if (res.EventCode == 1)
          {
          res.EventName = "Включение питания";
          // A power-on event carries the power-off time only when the payload is 7 bytes.
          if (paramSize == 9 - 2)
            {
            DateTime? v = GetParamValue_DateTime(paramSize, 0, _EventParamValueData);
            if (v != null)
              {
              res.EventText = string.Format("Питание было выключено {0}", v.Value.ToString(C_DateTimeFormatStr));
              }
            }
          }
        //--
        if (res.EventCode == 2 || res.EventCode == 3)
          {
          // Codes 2 and 3 differ only in their name. Both look up the parameter name, decode the
          // new value (and the old one for IPv4), and mark the event as a settings change.
          res.EventName = res.EventCode == 2 ? "Смена параметра через ПК" : "Смена параметра через меню";

          if (res.ParamCode != null)
            {
            S_ChangeParamValuesInfo.TryGetValue(res.ParamCode.Value, out res.EventText);
            if (string.IsNullOrEmpty(res.EventText)) { res.EventText = "Параметр " + res.ParamCode.Value; }
            res.ParamNewValue = GetParamValueByCode(res.ParamCode.Value, paramType, paramSize, _EventParamValueData, out res.ParamOldValue);
            }
          res.IsEventOfChangeSettings = true;
          }
        //--
        if (res.EventCode == 5)
          {
          res.EventName = "Инициализация архивов";
          }
        if (res.EventCode == 9)
          {
          res.EventName = "Смена ПП";
          }
        if (res.EventCode == 10)
          {
          res.EventName = "Сбой часов";
          }
        }

      /// <summary>
      /// Null until the record date/time has been read.
      /// </summary>
      public DateTime? RER_RecordDateTime
        {
        get { return this.m_RER_RecordDateTimeVar.IsLoaded ? this.m_RER_RecordDateTimeVar.VariableValue : (DateTime?)null; }
        }

      /// <summary>
      /// Limit of failures before the task ends.
      /// </summary>
      protected readonly int m_MaxRetriesHPTr = 3;
      //--
      public MyHPTask_ReadEventArchiveRecordByIdx(HighPriorityTask prevTaskRef)
        : base(prevTaskRef.TaskSource, prevTaskRef, prevTaskRef.Callback_TransactionBegin, prevTaskRef.Callback_TransactionDone, null, null)
        {
        // The record number comes from the task before this one in the chain: the info task's
        // record count for the first task, otherwise the previous number minus one. The task may
        // live for 15 seconds.
        this.TaskMaxTimeToLife_Sec = 15;
        //--
        if (prevTaskRef is MyHPTask_ReadEventsArchiveInfo)
          {
          var tsk = (MyHPTask_ReadEventsArchiveInfo)prevTaskRef;
          this.m_ToReadRecNum = (uint)tsk.m_QuantityOfRecords;
          }
        //--
        if (prevTaskRef is MyHPTask_ReadEventArchiveRecordByIdx)
          {
          var tsk = (MyHPTask_ReadEventArchiveRecordByIdx)prevTaskRef;
          m_ToReadRecNum = tsk.m_ToReadRecNum - 1;
          }
        //--------
        this.m_IndexOfRequestingRecordVar = new SlaveVar_Integer(0x34023, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Номер события в журнале", null, null);
        // The record number register at 0x34023 is written as a 32-bit value.
        m_IndexOfRequestingRecordVar.SetReadWriteAccess(true, true);
        //----
        List<ASlaveVariable> tmpVarsList = new List<ASlaveVariable>(10);
        //----
        tmpVarsList.Add(m_RER_RecordDateTimeVar = new SlaveVar_DateTime(0x36000, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время записи", null));
        tmpVarsList.Add(m_RER_EventCodeVar = new SlaveVar_Integer(0x36007, S_UInt16Type, m_InitOptions_Reg, "Код события", null, null));
        tmpVarsList.Add(m_RER_ParamTypeVar = new SlaveVar_Integer(0x36008, S_UInt16Type, m_InitOptions_Reg, "Тип параметра", null, null));
        tmpVarsList.Add(m_RER_ParamCodeVar = new SlaveVar_Integer(0x36009, S_UInt16Type, m_InitOptions_Reg, "Код параметра", null, null));
        tmpVarsList.Add(m_RER_DataSizeVar = new SlaveVar_Integer(0x3600A, S_UInt16Type, m_InitOptions_Reg, "Код события", null, null));
        tmpVarsList.Add(m_RER_ParamData1Var = new SlaveVar_Integer(0x3600B, S_UInt16Type, m_InitOptions_Reg, "Данные 0_1", null, null));
        tmpVarsList.Add(m_RER_ParamData2Var = new SlaveVar_Integer(0x3600C, S_UInt16Type, m_InitOptions_Reg, "Данные 2_3", null, null));
        tmpVarsList.Add(m_RER_ParamData3Var = new SlaveVar_Integer(0x3600D, S_UInt16Type, m_InitOptions_Reg, "Данные 4_5", null, null));
        tmpVarsList.Add(m_RER_ParamData4Var = new SlaveVar_Integer(0x3600E, S_UInt16Type, m_InitOptions_Reg, "Данные 6_7", null, null));
        tmpVarsList.Add(m_RER_ParamData5Var = new SlaveVar_Integer(0x3600F, S_UInt16Type, m_InitOptions_Reg, "Данные 8_9", null, null));
        tmpVarsList.Add(m_RER_ParamData6Var = new SlaveVar_Integer(0x36010, S_UInt16Type, m_InitOptions_Reg, "Данные 10_11", null, null));
        tmpVarsList.Add(m_RER_AccessCodeVar = new SlaveVar_Integer(0x36011, S_UInt16Type, m_InitOptions_Reg, "Доступ", null, null));
        tmpVarsList.Add(m_RER_ControlSumVar = new SlaveVar_Integer(0x36012, S_UInt16Type, m_InitOptions_Reg, "Контрольная сумма", null, null));
        //----
        for (int i = 0; i < tmpVarsList.Count; i++)
          {
          // Every record variable uses word cells and is read-only.
          tmpVarsList[i].CellStoreType = SegmentCellType.Word;
          tmpVarsList[i].SetReadWriteAccess(true, false);
          }
        //--
        var _varsValuesForWrite = new List<KeyValuePair<ASlaveVariable, object>>();
        // The write list pairs the number register with this task's record number. The write and
        // read subgroups built from these lists drive transactions 1 and 2.
        _varsValuesForWrite.Add(new KeyValuePair<ASlaveVariable, object>(m_IndexOfRequestingRecordVar, this.m_ToReadRecNum));
        //--
        IList<KeyValuePair<ASlaveVariable, object>> notWritedVars;
        this.SubGroupWriteTaskList = SubGroupWriteTask.GetSubgroupsFromListOfVariables(this.m_DeviceGfg, _varsValuesForWrite, out notWritedVars);
        this.SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(this.m_DeviceGfg, 100, tmpVarsList);
        //--
        }

      internal override int? MaxTransactionsCount
        {
        get { return 3; }
        }

      /// <summary>
      /// A starting number of 0 or below is moved to 1 and written back to the caller. The task
      /// therefore runs transaction 1, which writes the record number, then transaction 2, which
      /// reads the record. Returning 0 means no request was built.
      /// </summary>
      public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
        {
        int trNumber = _trNumber;
        trDescr = null;
        int buferLength = 0; _FirstAnswerBlockSize = 0;
        if (trNumber < 0) { trNumber = 0; }
        //--
        if (trNumber == 0) { trNumber = _trNumber = 1; }
        //--
        _MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
        bool isOK = false;
        switch (trNumber)
          {
          case 0:
            isOK = this.m_DeviceGfg.MakeADU_ReadWriteMultipleRegs(
                        globalTickMS,
                        SubGroupReadTaskList[0], SubGroupWriteTaskList[0],
                        sndBuf,
                        ref buferLength,
                        ref _MaxWaitAnswer_MS,
                        ref _FirstAnswerBlockSize);
            isOK = buferLength > 0;
            trDescr = "Запрос сведений по событию номер (" + this.m_ToReadRecNum + ")...";
            break;
          case 1:
            buferLength = this.m_DeviceGfg.MakeADU_WriteSubGroup(SubGroupWriteTaskList[0],
                                                                 sndBuf,
                                                                 ref _MaxWaitAnswer_MS,
                                                                 ref _FirstAnswerBlockSize);
            isOK = buferLength > 0;
            trDescr = "Запись номера события (" + this.m_ToReadRecNum + ")...";
            break;
          case 2:
            isOK = this.m_DeviceGfg.MakeADU_ForUpdateObject(globalTickMS, sndBuf,
                                                            ref buferLength,
                                                            ref _MaxWaitAnswer_MS,
                                                            ref _FirstAnswerBlockSize,
                                                            SubGroupReadTaskList[0]);
            trDescr = "Запрос сведений...";
            break;
          }

        if (!isOK)
          {
          return 0;
          }
        return buferLength;
        }


      /// <summary>
      /// Loads the reply of the current transaction. Success after the read ends the task; success
      /// after the write moves on to the read.
      /// </summary>
      public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
        {
        TransactionResult trResult = TransactionResult.Undefined;
        //--
        if (receivedBytes == 0)
          {
          trResult = TransactionResult.NoAnswer;
          }
        switch (newTrNumber)
          {
          case 0:
            trResult = m_DeviceGfg.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            break;

          case 1:
            trResult = m_DeviceGfg.LoadDataFromBuf_TSAFE(SubGroupWriteTaskList[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            break;
          case 2:
            trResult = m_DeviceGfg.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
            break;
          }
        //--

        if (trResult == TransactionResult.Done)
          {
          this.m_retryCnt = 0;
          if (newTrNumber == 2)
            {
            // Data words are unpacked from last to first, low byte before high: the last data word
            // fills bytes 0 and 1, and the first fills bytes 10 and 11. For example, a last data
            // word of 0x1234 gives bytes 0x34 and 0x12.
            this.m_EventParamValueData = new byte[6 * 2];
            //-
            m_EventParamValueData[0] = (byte)((m_RER_ParamData6Var.GetAsInt32) & 0xFF);
            m_EventParamValueData[1] = (byte)((m_RER_ParamData6Var.GetAsInt32) >> 8);
            m_EventParamValueData[2] = (byte)((m_RER_ParamData5Var.GetAsInt32) & 0xFF);
            m_EventParamValueData[3] = (byte)((m_RER_ParamData5Var.GetAsInt32) >> 8);
            m_EventParamValueData[4] = (byte)((m_RER_ParamData4Var.GetAsInt32) & 0xFF);
            m_EventParamValueData[5] = (byte)((m_RER_ParamData4Var.GetAsInt32) >> 8);
            m_EventParamValueData[6] = (byte)((m_RER_ParamData3Var.GetAsInt32) & 0xFF);
            m_EventParamValueData[7] = (byte)((m_RER_ParamData3Var.GetAsInt32) >> 8);
            m_EventParamValueData[8] = (byte)((m_RER_ParamData2Var.GetAsInt32) & 0xFF);
            m_EventParamValueData[9] = (byte)((m_RER_ParamData2Var.GetAsInt32) >> 8);
            m_EventParamValueData[10] = (byte)((m_RER_ParamData1Var.GetAsInt32) & 0xFF);
            m_EventParamValueData[11] = (byte)((m_RER_ParamData1Var.GetAsInt32) >> 8);
            //--
            newTrNumber = -1;
            }
          else
            {
            newTrNumber++;
            }
          }
        else if (trResult >= TransactionResult.InvalidPassword)
          {
          // Every failure is counted. The task ends after 3 failures, or on a protocol exception
          // once the counter is above 1, or at once when the device reports the record as not
          // present.
          this.m_retryCnt++;
          if (this.m_retryCnt >= m_MaxRetriesHPTr ||
            (trResult == TransactionResult.ProtocolException && m_retryCnt > 1))//если сначала протокольная, а потом без ответа - похоже отсутствует такая запись - дальше не опрашиваем
            {
            newTrNumber = -1;
            }
          if (trResult == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 5)
            {
            newTrNumber = -1;
            }
          }
        else
          {
          // An Undefined result ends the task without a retry.
          newTrNumber = -1;
          }

        return trResult;
        }
      }
    #endregion  //--/VRG
    }
  }
