/*
 * Describes a Modbus pressure-sensor slave device and supplies a task that uploads one firmware
 * block to it. LoadVersion_2015 builds the register map as groups of typed variables (live
 * readings, general settings, analog output, HART data, passport data) plus standalone password
 * registers. The constructor fixes serial speeds, per-transaction cell limits, RTU framing and the
 * single supported firmware version. Writable groups point at the current-password register, whose
 * value is the CRC32 hash made by PrepareEnteredPwd. HPTask_FirmwareBlock runs as numbered
 * transactions: an optional password write, an optional block-CRC check through loader variables,
 * then one function-0x30 write per sub-block. Its ProcessAnswer picks the next number, retries or
 * stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDELIX.DataIO.SlaveDevices.PS
{
    /// <summary>
    /// Registers the class as a slave device implementation in the PS family; the
    /// HasDeviceInfoReport flag goes with the GetDeviceReportTask override further down.
    /// </summary>
    [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_PS, Device_PS_Uni.C_DeviceName, FeaturesFlagsEnum.HasDeviceInfoReport, null)]
    internal class Device_PS_Uni : SlaveDevice_UniModbus
    {
        #region Constants
        /// <summary>
        /// Full display name, used by the registration attribute and passed to the base
        /// constructor.
        /// </summary>
        internal const string C_DeviceName = "Датчик давления TurboFlow PS Uni";
        internal const string C_DeviceShortName = "TurboFlow PS Uni";

        /// <summary>
        /// Version id paired with firmware string "2.00" in mp_SupportedFWVersions and with the
        /// analog-output settings form in the constructor.
        /// </summary>
        internal const int C_DeviceVersion_130M2 = 130;

        /// <summary>
        /// GUID string handed to the base constructor as the device identifier.
        /// </summary>
        internal const string C_DeviceGuidStr = "B5AFC90E-2563-476D-8F5F-2A2C99F94F72";
        #endregion

        #region Static data

        /// <summary>
        /// Shorthand aliases for the value-type enums passed to the variable constructors in
        /// LoadVersion_2015.
        /// </summary>
        private static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;
        private static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
        private static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;
        private static readonly SlaveVar_Integer.ValueTypes S_Int32Type = SlaveVar_Integer.ValueTypes.Int32;
        private static readonly SlaveVar_Integer.ValueTypes S_UInt64Type = SlaveVar_Integer.ValueTypes.UInt64;
        private static readonly SlaveVar_Enums.ValueTypes S_Enum16Type = SlaveVar_Enums.ValueTypes.E_UInt16;

        /// <summary>
        /// Word-cell layout used by every numeric, flag, enum and date variable built here: 2-byte
        /// values as BE2_21, 4-byte values in LE4_2143 order and 8-byte values in LE8_21436587
        /// order; its CellStoreType also sets each group's cell type.
        /// </summary>
        internal static readonly SlaveVariableInitOptions S_InitOptions_Compat = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.LE4_2143, BytesOrder.LE8_21436587);
        private static readonly SlaveVariableInitOptions S_InitOptions_Uni = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);
        #endregion
        

        #region Variables

        /// <summary>
        /// Holds the passport serial-number variable so it can be flagged DontRestore once the
        /// groups are built.
        /// </summary>
        protected SlaveVar_Integer m_Var_SerialNumber;

        /// <summary>
        /// Current-password register at 0x3F000. The settings and analog-output groups use it as
        /// their write password, and m_PasswordHash refers to the same object.
        /// </summary>
        internal SlaveVar_Integer writeParamsPasswordVar;

        /// <summary>
        /// Password-management registers created in LoadVersion_2015 outside any group;
        /// HPTask_FirmwareBlock reads m_PasswordHash from the device to send the password before
        /// flashing.
        /// </summary>
        internal ASlaveVariable m_PasswordHash;
        internal ASlaveVariable m_AccessLevel_newPwd;
        internal ASlaveVariable m_NewPassword1;
        internal ASlaveVariable m_NewPassword2;
        internal ASlaveVariable m_UniqueID_ForUniquePassword;
        #endregion

        /// <summary>
        /// Drops the references to the password-management variables; LoadVersion_2015 assigns new
        /// ones.
        /// </summary>
        void Reset()
        {
            m_PasswordHash = null;
            m_AccessLevel_newPwd = null;
            m_NewPassword1 = null;
            m_NewPassword2 = null;
            m_UniqueID_ForUniquePassword = null;
        }

        #region Base methods

        /// <summary>
        /// Turns the typed password into the value written to the password register: a CRC32 hash
        /// made by the password dialog helper, not the text itself.
        /// </summary>
        public override object PrepareEnteredPwd(string pwdstr)
        {
            return Dialogs.FormEnterPassword.MakeHash_CRC32_IEEE802(pwdstr);
        }
        #endregion

        /// <summary>
        /// Builds the register map. Each group gets variables at absolute addresses, an access mode
        /// and, when writable, the password variable, and is then appended to GroupsOfVariables.
        /// The password registers are created first because the groups reference
        /// writeParamsPasswordVar and the access calls at the end dereference all five.
        /// </summary>
        protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
        {
            int flagIdx;

            #region Группа "Таймер"
            // Each 32-bit password value takes two word cells, so the next register starts two
            // addresses later.
            writeParamsPasswordVar = new SlaveVar_Integer(0x3F000, S_UInt32Type, S_InitOptions_Compat, "Текущий пароль для доступа");
            m_PasswordHash = writeParamsPasswordVar;
            m_AccessLevel_newPwd = new SlaveVar_Integer(0x3F002, S_UInt32Type, S_InitOptions_Compat, "Уровень доступа для нового пароля");
            m_NewPassword1 = new SlaveVar_Integer(0x3F004, S_UInt32Type, S_InitOptions_Compat, "Запись нового пароля заданного уровня");
            m_NewPassword2 = new SlaveVar_Integer(0x3F006, S_UInt32Type, S_InitOptions_Compat, "Подтверждение нового пароля при записи");
            m_UniqueID_ForUniquePassword = new SlaveVar_Integer(0x3F01C, S_UInt32Type, S_InitOptions_Compat, "Номер для запроса одноразового пароля");

            ASlaveVariable newpincode = null;
            #region СТ-0x0402
            // Names for the 32 bits of the error-code register; GetFlagIndex gives the array slot
            // for each mask, and bits without a name stay null.
            string[] s_cErrorFlags = new string[32];
            flagIdx = GetFlagIndex(0x1); s_cErrorFlags[flagIdx] = "Ошибка АЦП канал давления";
            flagIdx = GetFlagIndex(0x2); s_cErrorFlags[flagIdx] = "Ошибка АЦП канал температуры";
            flagIdx = GetFlagIndex(0x4); s_cErrorFlags[flagIdx] = "Залипание клавиатуры";
            flagIdx = GetFlagIndex(0x10); s_cErrorFlags[flagIdx] = "Давление ниже рабочего диапазона (более 10%)";
            flagIdx = GetFlagIndex(0x20); s_cErrorFlags[flagIdx] = "Давление выше рабочего диапазона (более 10%)";
            flagIdx = GetFlagIndex(0x1000); s_cErrorFlags[flagIdx] = "Ошибка аналогового выхода";
            flagIdx = GetFlagIndex(0x2000); s_cErrorFlags[flagIdx] = "Напряжение на батарее слишком мало";
            flagIdx = GetFlagIndex(0x4000); s_cErrorFlags[flagIdx] = "Ошибка настроек прибора (загружены по - умолчанию)";
            // Declared outside the group block so auto-update options can be attached after the
            // variables are added.
            GroupOfVariables gvHVars = null;
            SlaveVar_Float gvvPressureOut = null;
            SlaveVar_Float gvvAOut = null;
            SlaveVar_Float gvvT_OMK = null;
            SlaveVar_Float gvvT_OADC = null;
            SlaveVar_Float gvvT_Ext = null;
            SlaveVar_Integer gvvV_ADC = null;
            SlaveVar_Integer gvvV_MC = null;                                            
            SlaveVar_Flags gvvErrors = null;
            {
                uint grpBaseAddress = 0x40000;
                {
                    // Group id is the high part of the base address: 0x40000 >> 16 gives 4, while
                    // the settings groups at 0x30000, 0x30100, 0x30110 and 0x30300 all give 3.
                    gvHVars = new GroupOfVariables(S_InitOptions_Compat.CellStoreType, (ushort)(grpBaseAddress >> 16), "Текущие значения");
                    gvHVars.AddVariable(gvvPressureOut = new SlaveVar_Float(0x40000, S_Float32Type, S_InitOptions_Compat, "Давление выходное", "Па"));
                    gvHVars.AddVariable(gvvAOut = new SlaveVar_Float(0x4000C, S_Float32Type, S_InitOptions_Compat, "Текущая величина аналогового выхода", "В;мА"));
                    gvHVars.AddVariable(gvvErrors = new SlaveVar_Flags(0x40012, SlaveVar_Flags.ValueTypes.F_UInt32, S_InitOptions_Compat, "Код НС", s_cErrorFlags));
                    // The UInt64 serial number spans four word cells, 0x40014 to 0x40017.
                    gvHVars.AddVariable(new SlaveVar_Integer(0x40014, S_UInt64Type, S_InitOptions_Compat, "Заводской номер прибора"));
                    gvHVars.AddVariable(gvvV_MC = new SlaveVar_Integer(0x4001C, S_Int32Type, S_InitOptions_Compat, "Напряжение питания контроллера", "мВ"));
                    gvHVars.AddVariable(gvvV_ADC = new SlaveVar_Integer(0x4001E, S_Int32Type, S_InitOptions_Compat, "Напряжение питания АЦП", "мВ"));
                    gvHVars.AddVariable(gvvT_OMK = new SlaveVar_Float(0x40030, S_Float32Type, S_InitOptions_Compat, "Температура контроллера", "°С"));
                    gvHVars.AddVariable(gvvT_OADC = new SlaveVar_Float(0x40032, S_Float32Type, S_InitOptions_Compat, "Температура АЦП", "°С"));
                    gvHVars.AddVariable(gvvT_Ext = new SlaveVar_Float(0x40034, S_Float32Type, S_InitOptions_Compat, "Температура внешнего датчика", "°С"));
                    gvHVars.AddVariable(new SlaveVar_Float(0x40036, S_Float32Type, S_InitOptions_Compat, "Внешнее напряжение питания", "мВ"));
                    // Live readings are read-only.
                    gvHVars.SetReadWriteAccess(true, false);

                    GroupsOfVariables.Add(gvHVars);
                }


                // Pressure, error code, analog output and controller voltage get
                // AU_WithoutUserView options with their display formats; the ADC voltage and the
                // three temperatures below use AU_ACCTableAndTrends instead.
                if (gvvPressureOut != null)
                    gvvPressureOut.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Давление, Па", AutoUpdateAppEnum.AU_WithoutUserView, "N0", 1);

                if (gvvErrors != null)
                    gvvErrors.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Код НС", AutoUpdateAppEnum.AU_WithoutUserView, null, 3);

                if (gvvAOut != null)
                    gvvAOut.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Ан.вых", AutoUpdateAppEnum.AU_WithoutUserView, "N3", 4);

                if (gvvV_MC != null)
                    gvvV_MC.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Uмк,мВ", AutoUpdateAppEnum.AU_WithoutUserView, "N0", 5);

                if (gvvV_ADC != null)
                    gvvV_ADC.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Uацп,мВ", AutoUpdateAppEnum.AU_ACCTableAndTrends, "N0", 0);

                if (gvvT_OMK != null)
                    gvvT_OMK.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Tмк,°С", AutoUpdateAppEnum.AU_ACCTableAndTrends, "N1", 0);

                if (gvvT_OADC != null)
                    gvvT_OADC.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Tацп,°С", AutoUpdateAppEnum.AU_ACCTableAndTrends, "N1", 0);

                if (gvvT_Ext != null)
                    gvvT_Ext.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Tвнеш,°С", AutoUpdateAppEnum.AU_ACCTableAndTrends, "N1", 0);
            }

            #endregion

            #region СТ-0x0400
            {
                uint grpBaseAddress = 0x30000;

                GroupOfVariables gvGenParams = new GroupOfVariables(S_InitOptions_Compat.CellStoreType, (ushort)(grpBaseAddress >> 16), "Общие настройки");
                // The address register is also stored in the base field
                // m_DeviceAddressConfigVarRef, which is flagged DontRestore at the end of this
                // method.
                gvGenParams.AddVariable(m_DeviceAddressConfigVarRef = new SlaveVar_Integer(0x30000, S_UInt32Type, S_InitOptions_Compat, "Сетевой адрес прибора"));

                // 16 slots for the 16-bit work-mode register; unnamed bits stay null.
                string[] s_WorkModeBitNames = new string[16];
                flagIdx = GetFlagIndex(0x1); s_WorkModeBitNames[flagIdx] = "Подсветка отключена";
                flagIdx = GetFlagIndex(0x2); s_WorkModeBitNames[flagIdx] = "Кнопка обнуления отключена";
                flagIdx = GetFlagIndex(0x800); s_WorkModeBitNames[flagIdx] = "Поменять кнопки местами";
                flagIdx = GetFlagIndex(0x1000); s_WorkModeBitNames[flagIdx] = "Паролирование включено";
                flagIdx = GetFlagIndex(0x2000); s_WorkModeBitNames[flagIdx] = "Питание от токовой петли";

                gvGenParams.AddVariable(new SlaveVar_Flags(0x30005, SlaveVar_Flags.ValueTypes.F_UInt16, S_InitOptions_Compat, "Регистр режима работы", s_WorkModeBitNames));
                gvGenParams.AddVariable(new SlaveVar_Integer(0x30006, S_UInt32Type, S_InitOptions_Compat, "Период проведения измерений", "сек"));

                gvGenParams.AddVariable(new SlaveVar_Integer(0x300C2, S_UInt16Type, S_InitOptions_Compat, "Задержка перед ответом MODBUS", "мс"));
                gvGenParams.AddVariable(new SlaveVar_Integer(0x300C4, S_UInt16Type, S_InitOptions_Compat, "Кол-во знаков после запятой"));
                gvGenParams.AddVariable(new SlaveVar_Enums(0x300C5, SlaveVar_Enums.ValueTypes.E_UInt16, S_InitOptions_Compat, "Единицы измерения давления", 0, new string[] { "Па", "кПа", "МПа" }));
                gvGenParams.AddVariable(new SlaveVar_Enums(0x300C6, SlaveVar_Enums.ValueTypes.E_UInt16, S_InitOptions_Compat, "Основной отображаемый параметр", 0, new string[] { "Давление", "Процент от диапазона аналогового выхода", "Величина аналогового выхода" }));
                gvGenParams.AddVariable(new SlaveVar_Enums(0x300C7, SlaveVar_Enums.ValueTypes.E_UInt16, S_InitOptions_Compat, "Защита записи параметров через цифровой интерфейс", 0, new string[] { "Откл", "Вкл" }));
                // Kept in newpincode so the new keypad PIN can be excluded from restore.
                gvGenParams.AddVariable(newpincode = new SlaveVar_Integer(0x300C8, S_UInt16Type, S_InitOptions_Compat, "Новый пинкод клавиатуры"));
                newpincode.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                gvGenParams.AddVariable(new SlaveVar_Float(0x300CA, S_Float32Type, S_InitOptions_Compat, "Подстановочное значение давления при ошибках", "Па"));


                // Writes to this group go through the current-password register; the group is then
                // made readable and writable.
                gvGenParams.PasswordVariableForWriteGroup = writeParamsPasswordVar;

                gvGenParams.SetReadWriteAccess(true, true);

                GroupsOfVariables.Add(gvGenParams);
            }
            #endregion

            #region Группа "Аналоговый выход"
            {
                uint grpBaseAddress = 0x30100;

                GroupOfVariables gvAnalogOut = new GroupOfVariables(S_InitOptions_Compat.CellStoreType, (ushort)(grpBaseAddress >> 16), "Аналоговый выход");

                gvAnalogOut.AddVariable(new SlaveVar_Float(0x30100, S_Float32Type, S_InitOptions_Compat, "Нижний диапазон аналогового выхода", "Па"));
                gvAnalogOut.AddVariable(new SlaveVar_Float(0x30102, S_Float32Type, S_InitOptions_Compat, "Верхний диапазон аналогового выхода", "Па"));
                gvAnalogOut.AddVariable(new SlaveVar_Enums(0x30108, SlaveVar_Enums.ValueTypes.E_UInt16, S_InitOptions_Compat, "Тип функции преобразования", 0,
                 new string[] { "прямая линейная", "обратная линейная", "прямая корнеизвлекающая", "обратная корнеизвлекающая" }));
                gvAnalogOut.AddVariable(new SlaveVar_Enums(0x30109, SlaveVar_Enums.ValueTypes.E_UInt16, S_InitOptions_Compat, "Уровень на выходе при ошибке", 0,
                   new string[] { "низкий (3,7мА или 0,37В)", "высокий (22,1мА или 2,21В)" }));
                // Bit names for the 16-bit analog-output status register.
                string[] lintitle_erorrFlags = new string[16];
                flagIdx = GetFlagIndex(0x1); lintitle_erorrFlags[flagIdx] = "Нет питания";
                flagIdx = GetFlagIndex(0x2); lintitle_erorrFlags[flagIdx] = "Выходная аналоговая величина меньше минимума";
                flagIdx = GetFlagIndex(0x4); lintitle_erorrFlags[flagIdx] = "Выходная аналоговая величина больше максимума";
                flagIdx = GetFlagIndex(0x8); lintitle_erorrFlags[flagIdx] = "Ошибка настроек";
                flagIdx = GetFlagIndex(0x10); lintitle_erorrFlags[flagIdx] = "Ошибка преобразования";
                ASlaveVariable gvvLastAnalogOutError;
                gvAnalogOut.AddVariable(gvvLastAnalogOutError = new SlaveVar_Flags(0x3010F, SlaveVar_Flags.ValueTypes.F_UInt16, S_InitOptions_Compat, "Статус аналогового выхода", lintitle_erorrFlags));
                newpincode.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

                // Write access falls back to OnlyForProducer only when there is no password
                // variable; otherwise the group is writable with the same password as the general
                // settings.
                gvAnalogOut.SetReadWriteAccess(true, writeParamsPasswordVar == null ? OnlyForProducer : true);
                gvAnalogOut.PasswordVariableForWriteGroup = writeParamsPasswordVar;

                // The status register is made read-only after the group-wide read/write setting.
                gvvLastAnalogOutError.SetReadWriteAccess(true, false);

                GroupsOfVariables.Add(gvAnalogOut);
            }
            #endregion

            #region Группа "Настройки HART"
            {
                uint grpBaseAddress = 0x30110;

                GroupOfVariables gvHARTSettings = new GroupOfVariables(S_InitOptions_Compat.CellStoreType, (ushort)(grpBaseAddress >> 16), "Настройки HART");

                gvHARTSettings.AddVariable(new SlaveVar_Integer(0x30110, S_UInt16Type, S_InitOptions_Compat, "Счетчик изменений конфигурации"));
                // The X4 and X6 display formats show these values as hexadecimal.
                gvHARTSettings.AddVariable(new SlaveVar_Integer(0x30111, S_UInt16Type, S_InitOptions_Compat, "Идентификатор производителя + тип прибора", null, "X4"));

                gvHARTSettings.AddVariable(new SlaveVar_Enums(0x30112, SlaveVar_Enums.ValueTypes.E_UInt16, S_InitOptions_Compat, "Версия HART", 0,
                    new string[] { "HART-5", "HART-7" }));

                gvHARTSettings.AddVariable(new SlaveVar_Integer(0x30113, S_UInt16Type, S_InitOptions_Compat, "Размер преамбулы", "байт"));
                gvHARTSettings.AddVariable(new SlaveVar_Integer(0x30114, S_UInt16Type, S_InitOptions_Compat, "Короткий адрес"));
                gvHARTSettings.AddVariable(new SlaveVar_Integer(0x30115, S_UInt32Type, S_InitOptions_Compat, "Код сборки", null, "X6"));

                {
                    SlaveVar_String_ACSII newVar;
                    // Address spacing gives two characters per word cell: the 8-character short
                    // label at 0x30118 takes four cells, ending just before 0x3011C.
                    gvHARTSettings.AddVariable(newVar = new SlaveVar_String_ACSII(0x30118, 8, false, true, "Короткая метка"));
                }
                {
                    SlaveVar_String_ACSII newVar;
                    gvHARTSettings.AddVariable(newVar = new SlaveVar_String_ACSII(0x3011c, 32, false, true, "Длинная метка"));
                }
                // 0x3011C + 16 places the user message right after the 32-character long label (32
                // / 2 = 16 cells).
                gvHARTSettings.AddVariable(new SlaveVar_String_ACSII(0x3011C + 16, 32, false, true, "Сообщения пользователя"));

                gvHARTSettings.SetReadWriteAccess(true, false);

                GroupsOfVariables.Add(gvHARTSettings);
            }
            #endregion

            {
                uint grpBaseAddress = 0x30300;
                // Passport data is read-only. The UInt64 serial number at 0x30318 takes four
                // cells, which is why the date follows at 0x3031C.
                GroupOfVariables gvPassport = new GroupOfVariables(S_InitOptions_Compat.CellStoreType, (ushort)(grpBaseAddress >> 16), "Паспортные данные");

                gvPassport.AddVariable(new SlaveVar_String_ACSII(0x30300, 32, false, true, "Наименование"));

                gvPassport.AddVariable(new SlaveVar_Enums(0x30310, S_Enum16Type, S_InitOptions_Compat, "Тип ДД", 0,
                    new string[] { "Абсолютный", "Избыточный", "Дифференциальный" }));

                gvPassport.AddVariable(new SlaveVar_Enums(0x30311, S_Enum16Type, S_InitOptions_Compat, "Тип погрешности", 0,
                   new string[] { "Относительная", "Приведенная" }));

                gvPassport.AddVariable(new SlaveVar_Float(0x30312, S_Float32Type, S_InitOptions_Compat, "Погрешность", "%", "N2"));
                gvPassport.AddVariable(new SlaveVar_Float(0x30314, S_Float32Type, S_InitOptions_Compat, "Нижнее паспортное давление", "Па", "N0"));
                gvPassport.AddVariable(new SlaveVar_Float(0x30316, S_Float32Type, S_InitOptions_Compat, "Верхнее паспортное давление", "Па", "N0"));
                gvPassport.AddVariable(m_Var_SerialNumber = new SlaveVar_Integer(0x30318, S_UInt64Type, S_InitOptions_Compat, "Заводской номер"));
                // Stored as a UNIX timestamp and shown as day.month.year.
                gvPassport.AddVariable(new SlaveVar_DateTime(0x3031C, SlaveVar_DateTime.ValueTypes.DT_UNIX, S_InitOptions_Compat, "Дата выпуска", "dd.MM.yyyy"));
                gvPassport.AddVariable(new SlaveVar_Enums(0x3031E, S_Enum16Type, S_InitOptions_Compat, "Тип выхода", 0,
                      new string[] { "RS485", "0,4...2 В", "4...20 мА" }));

                gvPassport.SetReadWriteAccess(true, false);

                GroupsOfVariables.Add(gvPassport);
            }
            #region Требуемые системные переменные, зависящие от поддержки паролей

            // Current and new passwords are write-only; the access level is read/write and the
            // one-time-password request number is read-only.
            writeParamsPasswordVar.SetReadWriteAccess(false, true);
            m_AccessLevel_newPwd.SetReadWriteAccess(true, true);
            m_NewPassword1.SetReadWriteAccess(false, true);
            m_NewPassword2.SetReadWriteAccess(false, true);
            m_UniqueID_ForUniquePassword.SetReadWriteAccess(true, false);


            #endregion

            #endregion
            #region Установим свойства для некоторых переменных

            // Network address and serial number are flagged DontRestore, like the keypad PIN
            // above.
            m_DeviceAddressConfigVarRef.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

            m_Var_SerialNumber.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);


            
            #endregion
        }

        #region Constructor

        /// <summary>
        /// The base receives the GUID, the names and numeric limits; the body sets serial speeds,
        /// per-transaction cell limits, default unit id 1, echo suppression, RTU framing, the
        /// firmware table and the special instruments.
        /// </summary>
        public Device_PS_Uni()
            :
            base(Device_PS_Uni.C_DeviceGuidStr, Device_PS_Uni.C_DeviceName, Device_PS_Uni.C_DeviceShortName, 100, 50, 0xFF, 5, 50)
        {

            #region Параметры адаптера последовательного интерфейса и тайминги
            // Baud rates offered for the serial port.
            m_MySerialPortSpeeds = new int[]
            {
                1200,
                2400,
                4800,
                9600,
                19200,
                38400,
                57600,
                115200
            };
            #endregion //Параметры адаптера последовательного интерфейса и тайминги


            // At most 60 word cells per write or read transaction.
            m_MaxCellsToWrite_OneTransaction = 60;
            m_MaxCellsToRead_OneTransaction = 60;

            m_MaxDummyCellsToRead = 10;

            UnitID = 1;

            NeedSuppressEcho = true;

            // Single firmware entry, "2.00" mapped to version id 130; m_UsedFWverIndex 0 selects
            // it.
            mp_SupportedFWVersions =
                new KeyValuePair<string, int>[]
                { 
                    new KeyValuePair<string, int>("2.00", C_DeviceVersion_130M2),
                };

            m_UsedFWverIndex = 0;

            ModbusProtocol = ModbusType.ModbusRTU;
            // Attaches the analog-output settings form as a special instrument bound to version
            // 130.
            m_SpecialInstruments = new SlaveDeviceSpecialInstruments[]
            { 
                LoadSpecialInstrumentInfo_FromFormType(typeof (FormSettings_AOut), true, C_DeviceVersion_130M2)
            };
        }
        #endregion

        #region Specific methods


        #region Дополнительный функционал
        /// <summary>
        /// Адресное пространство для ModBus мастера
        /// </summary>
        public override uint AddressesDiap
        {
            // The 0xFF0000 address space covers the 0x3xxxx and 0x4xxxx registers used in this
            // map.
            get
            {
                return 0xFF0000;
            }
        }


        /// <summary>
        /// Folds one byte into a running CRC32 without a lookup table. The low byte of the old
        /// value XOR the new byte goes through eight reflected-polynomial steps, is combined with
        /// the old value shifted right by 8, and is XORed with a fixed constant. The firmware task
        /// starts from 0 and feeds the bytes in order, so the same bytes in another order give a
        /// different result.
        /// </summary>
        public static uint AddByteToCRC32(uint OldCRC32, byte Byte)
        {
            uint poly = 0xEDB88320;
            uint initValue = 0xD202EF8D;
            uint temp = ((uint)OldCRC32 & 0xff) ^ ((uint)Byte);
            for (int i = 0; i < 8; i++)
            {
                // One bit step: shift right, then XOR the polynomial 0xEDB88320 when the dropped
                // bit was 1.
                temp = ((temp & 1) != 0 ? ((temp >> 1) ^ poly) : (temp >> 1));
            }
            // Unlike a plain table-driven step, every byte's result is also XORed with initValue.
            return (temp ^ ((OldCRC32 & 0xffffff00) >> 8)) ^ initValue;
        }

        #endregion

        /// <summary>
        /// Device-info report task, matching the HasDeviceInfoReport flag in the attribute.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new ReportDeviceInfo_VK_ReportServerId(this, trBeginCallback, trDoneCallback, tag);
        }
        #endregion Specific methods

        #region class HPTask_FirmwareBlock - Задача записи блока прошивки

        /// <summary>
        /// Uploads one firmware block as transactions numbered by _trNumber: 0 writes the password,
        /// 1 writes the block's byte offset, length and CRC32 to loader variables, and 2 onward
        /// send one sub-block each. WriteCommandToSndBuf builds the frame for the current number;
        /// ProcessAnswer checks the reply and returns the next number, or -1 to stop.
        /// </summary>
        public class HPTask_FirmwareBlock : HighPriorityTask
        {
            public readonly UInt16 BlockNum;
            private readonly byte[] BlockData;
            
            private readonly int m_SubBlocks;
            private readonly int m_SubBlockSize;

            private int m_RegsQuantity;

            /// <summary>
            /// True for an odd block length, which needs one zero pad byte to fill the last word
            /// cell.
            /// </summary>
            private readonly bool needAppendZeroByte;

            /// <summary>
            /// Ссылка на устройство, используется для доступа к его специфическим методам и переменным
            /// </summary>
            private Device_PS_Uni m_BP20DeviceRef;

            /// <summary>
            /// Loader variables; elements 1, 2 and 3 receive byte offset, length and CRC32 in
            /// transaction 1, so the array needs at least four entries.
            /// </summary>
            private SlaveVar_Integer[] m_FWLoader_Ufg_PartialReflash;

            private ASlaveVariable m_PasswordVar;
            
            private SubGroupWriteTask m_sgWriteTask;

            /// <summary>
            /// Next sub-block to send. It advances only on a Done answer, so a retry resends the
            /// same sub-block.
            /// </summary>
            private int m_SubBlockIdx;

            /// <summary>
            /// When false, transaction 1 (the CRC check) is skipped.
            /// </summary>
            private bool m_SkipBlocks;
            public HPTask_FirmwareBlock(SlaveDevice_v3 slaveRef, ushort _BlockNum, byte[] _BlockData,
                TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag, 
                SlaveVar_Integer[] _FWLoader_Ufg_PartialReflash,
                int subblockSize, bool skipEqualBlocks)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback)
            {
                m_FWLoader_Ufg_PartialReflash = _FWLoader_Ufg_PartialReflash;
                m_SkipBlocks = skipEqualBlocks;
                BlockNum = _BlockNum;
                BlockData = _BlockData;

                // Odd length means the last word cell gets a zero pad byte.
                needAppendZeroByte = (BlockData.Length % 2) != 0;

                m_SubBlockSize = subblockSize;
                // Ceiling division: 1000 bytes with a 240-byte sub-block size gives 4 + 1 = 5
                // sub-blocks. Both subblockSize and the resulting count are used as divisors.
                m_SubBlocks = (_BlockData.Length / m_SubBlockSize + (_BlockData.Length % m_SubBlockSize == 0 ? 0 : 1));
                // Starting register count: two cells for the trailing CRC32 plus data words of an
                // average sub-block, e.g. 2 + 1000 / 5 / 2 = 102. The write step recomputes it for
                // each actual sub-block.
                m_RegsQuantity = 2 + (BlockData.Length / m_SubBlocks / 2) + (needAppendZeroByte ? 1 : 0);

                m_BP20DeviceRef = slaveRef as Device_PS_Uni;
                // The password variable comes from the device only when slaveRef is a
                // Device_PS_Uni; otherwise it stays null and transaction 0 is skipped.
                m_PasswordVar = m_BP20DeviceRef != null ? m_BP20DeviceRef.m_PasswordHash : null;

                #region При работе по Ethernet дадим HART-модему время для ответа
                // With Modbus TCP framing on an RS232 or RS422 channel, the device's
                // packet-to-packet interval is set to 1500 ms. This changes the device's own
                // IOTimings, and the task does not reset it.
                if (m_BP20DeviceRef != null)
                {
                    if (m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                    {
                        if (m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS232 || m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS422)
                        {
                            m_BP20DeviceRef.IOTimings.PacketToPacketInterval_MS = 1500;
                        }
                    }
                }
                #endregion
            }

            internal override int? MaxTransactionsCount
            {
                get
                {
                    // One password write, one CRC check and one write per sub-block, e.g. 7 for 5
                    // sub-blocks.
                    return 2 + m_SubBlocks;
                }
            }

            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                // The write timeout plus 1000 ms; sub-block writes replace it below.
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS + 1000;
                int l = 0;
                _FirstAnswerBlockSize = 0;
                // A negative number starts the sequence at 0.
                if (_trNumber < 0)
                {
                    _trNumber = 0;
                }

                // Without a password string or password variable, step 0 is passed over.
                if (m_PasswordStr == null || m_PasswordVar == null)
                {
                    if (_trNumber == 0)
                        ++_trNumber;
                }

                // Without loader variables, or when equal blocks are not skipped, the CRC check is
                // passed over and writing starts at 2.
                if (_trNumber == 1)
                {
                    if (m_FWLoader_Ufg_PartialReflash == null || !m_SkipBlocks)
                    {
                        ++_trNumber;
                    }
                }
                switch (_trNumber)
                {
                    case 0:
                        {
                            l = TaskSource.MakeADU_WriteVariable(m_PasswordVar, TaskSource.PrepareEnteredPwd(m_PasswordStr), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                            trDescr = "Запись пароля...";
                        }
                        break;
                    case 1:

                        // Sub-block number where this block starts, e.g. block 3 with 2 sub-blocks
                        // gives 6. With loader variables and a block under 1024 bytes, it is
                        // counted from 1024-byte block positions instead: 3 * 1024 / 256 = 12.
                        int bsi = BlockNum * m_SubBlocks + m_SubBlockIdx;
                        if (m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 1024)
                        {
                            bsi = (BlockNum * 1024) / m_SubBlockSize + m_SubBlockIdx;
                        }
                        // Byte offset of that sub-block, e.g. 12 * 256 = 3072.
                        uint AddressAndLen = ((uint)(bsi * m_SubBlockSize));
                        uint Length = ((uint)(BlockData.Length));
                        uint CRC32 = 0;


                        // CRC32 over the whole block, computed with the Device_BP20Uni routine.
                        for (int i = 0; i < BlockData.Length; i++)
                            CRC32 = BP20Uni.Device_BP20Uni.AddByteToCRC32(CRC32, BlockData[i]);
                        {
                            List<KeyValuePair<ASlaveVariable, object>> lsVarDataForWrite = new List<KeyValuePair<ASlaveVariable, object>>();

                            lsVarDataForWrite.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[1], AddressAndLen));
                            lsVarDataForWrite.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[2], Length));
                            lsVarDataForWrite.Add(new KeyValuePair<ASlaveVariable, object>(m_FWLoader_Ufg_PartialReflash[3], CRC32));

                            IList<KeyValuePair<ASlaveVariable, object>> lsNotWrited;
                            IList<SubGroupWriteTask> lssgKern = SubGroupWriteTask.GetSubgroupsFromListOfVariables(TaskSource, lsVarDataForWrite, out lsNotWrited); 
                            // A frame is built only when the three variables fall into exactly one
                            // sub-group; otherwise l stays 0. The sub-block index is reset so
                            // writing starts from the first sub-block.
                            if (lssgKern != null && lssgKern.Count == 1)
                            {
                                m_sgWriteTask = lssgKern[0];
                                m_SubBlockIdx = 0;

                                l = TaskSource.MakeADU_WriteSubGroup(m_sgWriteTask, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                            }

                            trDescr = string.Format("Запрос CRC блоков с {0} по {1} (байт: {2})", bsi, bsi + m_SubBlocks - 1, Length);
                        }
                        break;
                    default:
                        // Sub-block writes use the RAM write timeout.
                        _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWriteRAM_MS;
                        if (m_BP20DeviceRef != null)
                        {
                            // Bytes left, clamped to one sub-block, e.g. 1000 bytes, size 240,
                            // index 4 gives 1000 - 960 = 40.
                            int cbSize = BlockData.Length - m_SubBlockIdx * m_SubBlockSize;
                            if (cbSize > m_SubBlockSize)
                            {
                                cbSize = m_SubBlockSize;
                            }
                            bool subnoZB = (cbSize % 2) != 0;
                            // Two cells for the CRC32 plus data words, e.g. 40 bytes give 22 and
                            // 41 bytes give 2 + 20 + 1 = 23.
                            m_RegsQuantity = 2 + (cbSize / 2) + (subnoZB ? 1 : 0);
                            l = 0;
                            // Modbus TCP header: a new transaction id (big-endian), protocol id 0
                            // and a length placeholder that is filled once the frame is complete.
                            if (m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                ++m_BP20DeviceRef.m_TransactionID;
                                sndBuf[l++] = (byte)(m_BP20DeviceRef.m_TransactionID >> 8);
                                sndBuf[l++] = (byte)(m_BP20DeviceRef.m_TransactionID & 0xFF);
                                sndBuf[l++] = 0;
                                sndBuf[l++] = 0;
                                sndBuf[l++] = 0;
                                sndBuf[l++] = 0;
                            }
                            sndBuf[l++] = (byte)m_BP20DeviceRef.Address; // Адрес МК
                            // Non-standard function 0x30, followed by the big-endian sub-block
                            // number and register count.
                            sndBuf[l++] = 0x30; // Код запроса ModBUS (0x30)
                            // Same numbering rule as the CRC check, sent as a sub-block number
                            // rather than a byte offset.
                            int ss = BlockNum * m_SubBlocks + m_SubBlockIdx;
                            if (m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 1024)
                            {
                                ss = (BlockNum * 1024) / m_SubBlockSize + m_SubBlockIdx;
                            }
                            sndBuf[l++] = (byte)(ss >> 8);
                            sndBuf[l++] = (byte)(ss & 0xFF);
                            sndBuf[l++] = (byte)(m_RegsQuantity >> 8);
                            sndBuf[l++] = (byte)(m_RegsQuantity & 0xFF);
                            // ind_crc32 marks where the data starts so the CRC32 below covers
                            // exactly these bytes.
                            Buffer.BlockCopy(BlockData, (m_SubBlockIdx) * m_SubBlockSize, sndBuf, l, cbSize);
                            int ind_crc32 = l;
                            l += cbSize;

                            if (subnoZB)
                            {
                                sndBuf[l++] = 0;
                            }
                            {
                                // CRC32 covers only the cbSize data bytes, not the pad byte, and
                                // is sent low byte first.
                                CRC32 = 0;
                                for (int ii = 0; ii < cbSize; ii++)
                                    CRC32 = Device_PS_Uni.AddByteToCRC32(CRC32, sndBuf[ii + ind_crc32]);
                                sndBuf[l++] = (byte)(CRC32 & 0xFF);
                                sndBuf[l++] = (byte)((CRC32 >> 8) & 0xFF);
                                sndBuf[l++] = (byte)((CRC32 >> 16) & 0xFF);
                                sndBuf[l++] = (byte)((CRC32 >> 24) & 0xFF);
                            }
                            // The TCP length counts the bytes after the first six, e.g. 40 data
                            // bytes give 1 + 1 + 2 + 2 + 40 + 4 = 50.
                            if (m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP)
                            {
                                sndBuf[4] = (byte)((l - 6) >> 8);
                                sndBuf[5] = (byte)((l - 6) & 0xFF);
                                _FirstAnswerBlockSize = 9;
                            }
                            else
                            {
                                // RTU frames end with a CRC16 over everything before it, low byte
                                // first.
                                int crc16;
                                crc16 = SlaveDevice_UniModbus.S_GetCRC(sndBuf, 0, l);
                                sndBuf[l++] = (byte)(crc16 & 0xFF); // Мл. CRC-а
                                sndBuf[l++] = (byte)((crc16 >> 8) & 0xFF); // Ст. CRC-а
                                _FirstAnswerBlockSize = 3;
                            }
                        }
                        // Shown as one-based block and sub-step, e.g. block 3 at transaction 2
                        // reads "4.1".
                        trDescr = string.Format("Запись блока {0}.{1}", BlockNum + 1, _trNumber - 1) + "...";
                        break;
                }
                return l;
            }

            /// <summary>
            /// Checks the reply for the current transaction and sets newTrNumber to the next step,
            /// the same step for a retry, or -1 to finish.
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult toReturn = TransactionResult.Undefined;
                // An empty reply to a sent frame counts as NoAnswer unless a step below overrides
                // it.
                if (receivedBytes == 0)
                {
                    if (sendedBytes != 0)
                    {
                        toReturn = TransactionResult.NoAnswer;
                    }
                }
                // Same skip as in WriteCommandToSndBuf, so both methods agree on what step 0
                // means.
                if (m_PasswordStr == null || m_PasswordVar == null)
                {
                    if (newTrNumber == 0)
                        ++newTrNumber;
                }
                switch (newTrNumber)
                {
                    case 0:
                        {
                            if (m_BP20DeviceRef != null)
                            {
                                toReturn = m_BP20DeviceRef.LoadDataFromBuf_TSAFE(m_PasswordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                            }

                            // A protocol exception on the password write ends the task.
                            if (toReturn == TransactionResult.ProtocolException)
                                newTrNumber = -1;
                        }
                        break;
                    case 1:
                        {
                            if (m_sgWriteTask != null)
                            {
                                    toReturn = m_BP20DeviceRef.LoadDataFromBuf_SubGroupTask_TSAFE(m_sgWriteTask, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                                    if (toReturn != TransactionResult.Done)
                                    {
                                        // An exception text containing "0x15" is counted as Done,
                                        // leaving newTrNumber at 1 so the shared step below moves
                                        // on to the sub-block writes. A plain Done ends the task
                                        // here, and then no sub-block is sent.
                                        if (m_sgWriteTask.ListOfVariablesRef[0].LastTrResultTxt_IfProtoException.Contains("0x15"))
                                        {   // нет исключения, что нет записи
                                            toReturn = TransactionResult.Done;
                                        }
                                    }
                                    else
                                        newTrNumber = -1;
                            }
                        }
                        break;
                    default:
                        {
                            if (m_BP20DeviceRef != null)
                            {
                                // A sub-block reply is checked as a single-variable answer.
                                toReturn = m_BP20DeviceRef.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
                            }
                            if (toReturn == TransactionResult.Done)
                            {
                                ++m_SubBlockIdx;
                            }
                            // The task stops on a protocol exception or once every sub-block has
                            // been acknowledged.
                            if (toReturn == TransactionResult.ProtocolException || m_SubBlockIdx == m_SubBlocks)
                                newTrNumber = -1;

                        }
                        break;
                }
                if (newTrNumber >= 0)
                {
                    if (toReturn == TransactionResult.Done)
                    {
                        m_retryCnt = 0;
                        // 1 + m_SubBlocks is the last transaction number, e.g. 6 for 5 sub-blocks;
                        // a Done anywhere else advances by one.
                        if (newTrNumber == 1 + (m_SubBlocks))
                            newTrNumber = -1;
                        else
                            ++newTrNumber;
                    }
                    else if (toReturn != TransactionResult.OthersProcessing)
                    {
                        // Any other protocol exception on the CRC check ends the task without
                        // writing.
                        if (newTrNumber == 1 && toReturn == TransactionResult.ProtocolException)
                        {
                            // выходим т.к. при независимом обновлении доступно исключение "нет записей для обновления"
                            newTrNumber = -1;
                        }
                        else
                        {
                            // Failures are retried on the same step; the fourth failure in a row
                            // ends the task, and every Done resets the counter.
                            m_retryCnt++;
                            if (m_retryCnt >= 4)
                            {
                                newTrNumber = -1;
                            }
                        }
                    }
                    else
                    {
                        // OthersProcessing also ends the task.
                        newTrNumber = -1;
                    }
                }

                return toReturn;
            }
        }
        #endregion

    }
    

}
