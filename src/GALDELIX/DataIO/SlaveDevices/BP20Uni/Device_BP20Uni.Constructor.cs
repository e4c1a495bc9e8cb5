/*
 * Configures a Modbus slave device type. The constructor sets the serial speeds, the answer
 * timeout, the protocol selection and the unit address, and creates register-bound variables for
 * the password, the gas calculation method, the standard density, the compressibility and the gas
 * composition. It also fills string tables that label bits of archive flags, control registers,
 * display masks and data groups. Most of these tables are filled at the slots that
 * SlaveDevice_v3.GetFlagIndex returns for single-bit masks, and any slot never assigned stays
 * null. An override of ADU building delegates to the base class and then changes the answer
 * timeout for Bluetooth-related requests, and a static helper folds one byte at a time into a
 * CRC-32 style checksum.
 */
using System;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    //#section Device_BP20Uni
    /// <summary>
    /// Class - SvodExtender (Расширение объекта) - Устройство - Базовое устройство БПУ-01 v3.4.0
    /// </summary>
    internal abstract partial class Device_BP20Uni : SlaveDevice_UniModbus
    {
        /// <summary>
        /// Маска бит-значений регистра определения рабочих измерителей (1,2,3)
        /// </summary>
        protected uint m_MaskOfSensorsPTavailable = 0x02;

        /// <summary>
        /// The four debug flag values are distinct bits (0x01, 0x02, 0x04 and the top bit
        /// 0x80000000), so they can be combined with OR and tested with AND without overlapping.
        /// </summary>
        internal uint m_TestPTZ_DebugFlag_Qw = 0x01;

        internal uint m_TestPTZ_DebugFlag_T = 0x02;

        internal uint m_TestPTZ_DebugFlag_Pa = 0x04;

        internal uint m_TestPTZ_DebugFlag_ClearNS = 0x80000000;

        /// <summary>
        /// Создать экземпляр типа
        /// </summary>
        /// <param name="childDeviceGuidStr">GUID</param>
        /// <param name="childDeviceName">Полное имя типа прибора</param>
        /// <param name="childDeviceShortName">Краткое имя типа прибора</param>
        public Device_BP20Uni(string childDeviceGuidStr,
                string childDeviceName,
                string childDeviceShortName)
            : base(childDeviceGuidStr, childDeviceName, childDeviceShortName, 50, 5, null, MODBUS_PROTOCOL_VER.MODBUS_RTU, 0)
        {
            // Ten baud rates, from 600 to 230400, replace whatever list the base constructor may
            // have set for this device type.
            m_MySerialPortSpeeds = new int[] { 600, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400 };

            // This 2500 ms answer timeout is the type-wide default; MakeADU_ForUpdateObject
            // replaces it with 2000 ms only for the Bluetooth settings group and the Bluetooth
            // name variable.
            IOTimings.MaxWaitAnswer_MS = 2500;
            // The protocol is set to AutoSelect here, after MODBUS_RTU was passed to the base
            // constructor, so the value assigned here is the one left on the object once
            // construction finishes.
            ModbusProtocol = GALDELIX.DataIO.SlaveDevices.ModbusType.AutoSelect;
            UnitID = 0x01;
            // Both variable lists start empty here, so any group or standalone variable must be
            // added after this point or it is lost.
            GroupsOfVariables = new System.Collections.Generic.List<GroupOfVariables>();
            NonGrpVariables = new System.Collections.Generic.List<ASlaveVariable>();

            // Принудительная установка требования выбора из "Применяемости"
            this.m_Applicable = VK_UTSW_Ver8.FormMain.m_swApplicable;

            // Текущий пароль
            m_PasswordHash = new SlaveVar_Integer(0x3F000, S_UInt32Type, m_InitOptions_Reg, "Текущий пароль для доступа");
            // The password variable is stored as a word cell, and the same object is then assigned
            // to writeParamsPasswordVar, so both fields refer to one variable and a change made
            // through either is seen through the other.
            m_PasswordHash.CellStoreType = SegmentCellType.Word;
            m_PasswordHash.SetReadWriteAccess(false, true);

            // Пароль доступа к записи параметров
            writeParamsPasswordVar = m_PasswordHash;

            // Текущее значение расчётного коэффициента состава газа
            m_SelectedGasMixCalculatorIdVariable = new SlaveVar_Integer(0x33000, S_UInt32Type, m_InitOptions_Reg, "Номер метода расчёта");
            // The method number (0x33000) and the density (0x33002) are built from
            // m_InitOptions_Reg itself, and writing is enabled on each variable afterwards. The
            // gas components below are built instead from a separate options object with read and
            // write enabled.
            m_SelectedGasMixCalculatorIdVariable.CellStoreType = SegmentCellType.Word;
            m_SelectedGasMixCalculatorIdVariable.CanWrite = true;

            // Плотность газа при С.У. (метод расчёта)
            m_GasMix_density = new SlaveVar_Float(0x33002, S_Float32Type, m_InitOptions_Reg, "Плотность при С.У.", "кг/м³", "N4");
            m_GasMix_density.CellStoreType = SegmentCellType.Word;
            m_GasMix_density.CanWrite = true;

            // Параметры состава газа (метод расчёта)

            SlaveVariableInitOptions copy_InitOpt = m_InitOptions_Reg.GetCopy();
            // CanRead and CanWrite are set on copy_InitOpt, the object returned by GetCopy, rather
            // than on m_InitOptions_Reg, which the password, method number and density variables
            // were built from.
            copy_InitOpt.CanRead = true;
            copy_InitOpt.CanWrite = true;

            // Коэффициент Сжимаемости
            m_GasMix_Ksg = new SlaveVar_Float(0x33084, S_Float32Type, copy_InitOpt, "Коэффициент сжимаемости", null, "N6");

            // Азот
            m_GasMix_Azot = new SlaveVar_Float(0x33004, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Азот), "мол.%", "N4");

            // Диоксид Углерода
            m_GasMix_CO2 = new SlaveVar_Float(0x33006, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.ДиоксидУглерода), "мол.%", "N4");

            // Метан
            m_GasMix_Metan = new SlaveVar_Float(0x33008, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Метан), "мол.%", "N4");

            // Этан
            m_GasMix_Etan = new SlaveVar_Float(0x3300a, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Этан), "мол.%", "N4");

            // Пропан
            m_GasMix_Propan = new SlaveVar_Float(0x3300c, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Пропан), "мол.%", "N4");

            // Н_Бутан
            m_GasMix_ButanN = new SlaveVar_Float(0x3300e, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Бутан), "мол.%", "N4");

            // И_Бутан
            m_GasMix_ButanI = new SlaveVar_Float(0x33010, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.И_Бутан), "мол.%", "N4");

            // Н_Пентан
            m_GasMix_PentanN = new SlaveVar_Float(0x33012, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Пентан), "мол.%", "N4");

            // И_Пентан
            m_GasMix_PentanI = new SlaveVar_Float(0x33014, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.И_Пентан), "мол.%", "N4");

            // Н_Гексан
            m_GasMix_Gexan = new SlaveVar_Float(0x33016, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Гексан), "мол.%", "N4");

            // Н_Гептан
            m_GasMix_Geptan = new SlaveVar_Float(0x33018, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Гептан), "мол.%", "N4");

            // Н_Октан
            m_GasMix_Octan = new SlaveVar_Float(0x3301a, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Октан), "мол.%", "N4");

            // Н_Нонан
            m_GasMix_Nonan = new SlaveVar_Float(0x3301c, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Нонан), "мол.%", "N4");

            // Н_Декан
            m_GasMix_Decan = new SlaveVar_Float(0x3301e, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Декан), "мол.%", "N4");

            // Водород
            m_GasMix_Hydrogen = new SlaveVar_Float(0x33020, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Водород), "мол.%", "N4");

            // Кислород
            m_GasMix_Oxigen = new SlaveVar_Float(0x33022, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Кислород), "мол.%", "N4");

            // Моноксид Углерода
            m_GasMix_CO = new SlaveVar_Float(0x33024, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.МоноксидУглерода), "мол.%", "N4");

            // Вода
            m_GasMix_H2O = new SlaveVar_Float(0x33026, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Вода), "мол.%", "N4");

            // Сероводород
            m_GasMix_H2S = new SlaveVar_Float(0x33028, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Сероводород), "мол.%", "N4");

            // Гелий
            m_GasMix_Helium = new SlaveVar_Float(0x3302a, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Гелий), "мол.%", "N4");

            // Аргон
            m_GasMix_Argon = new SlaveVar_Float(0x3302c, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Аргон), "мол.%", "N4");

            // Неопентан
            m_GasMix_NeoPentan = new SlaveVar_Float(0x3302e, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Неопентан), "мол.%", "N4");

            // Этилен
            m_GasMix_Etilen = new SlaveVar_Float(0x33032, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Этилен), "мол.%", "N4");

            // Аммиак
            m_GasMix_NH3 = new SlaveVar_Float(0x33034, S_Float32Type, copy_InitOpt, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Аммиак), "мол.%", "N4");

            // The archive flag table has 16 slots, so it can only label masks for which
            // GetFlagIndex returns an index from 0 to 15. Here these are 0x00000004 and
            // 0x00008000; every other slot stays null.
            m_ArchiveFlagsCodesBitsImpl = new string[16];
            m_ArchiveFlagsCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000004)] = "Сброс счётчиков";
            m_ArchiveFlagsCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00008000)] = "Признак ведения суточных архивов в м³";

            // Маска ControlRegister (вывод на индикацию, переменная handControlRegister)
            m_ControlRegisterCodesImpl = new string[32];
            // Each text names one bit of the control register and what its 0 and 1 states select.
            // Bits that are not listed (for example 0x20, 0x80 and 0x200) keep a null label.
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000008)] = "тип датчика давления: 0 - абсолютный, 1 - избыточный";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000010)] = "частотный/импульсный выход 1 работает: 0 - по рабочему расходу, 1 - по стандартному расходу";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000040)] = "частотный/импульсный выход 2 работает: 0 - по рабочему расходу, 1 - по стандартному расходу";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000100)] = "Токовый выход: 0 - по рабочему расходу, 1 - по стандартному расходу";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000400)] = "Режим работы ЧИ выходов: 0 - частотный, 1 - импульсный";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000800)] = "Режим дублирования ЧИ выхода 2: 0 - работает независимо, 1 - дублирует ЧИ выход 1";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00002000)] = "вкл. частотный/импульсный выход";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00004000)] = "вкл. токовый выход";

            // The reverse-flow mask 0x01 is the same bit that the techno configuration table below
            // labels as reversible, so the two must stay in step if either one changes.
            MaskOfReverseFlowBit = 0x01;
            //// Маска bleConfigREG - техно, вывод на индикацию, переменная btConfigControl
            m_TechnoControlRegisterCodesImpl = new string[32];
            // The low four bits (0x01 to 0x08) describe device options. Bits 0x04000000 to
            // 0x10000000 switch on HTTP output, Bluetooth at start and the modem at start, and
            // nothing is assigned for the bits in between.
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "1 - Реверсивный";
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000002)] = "1 - Автономный";
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000004)] = "1 - Модем установлен";
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00000008)] = "1 - Блютуз установлен";

            // These three entries sit in the upper part of the 32-slot array, so the array must
            // keep 32 entries for GetFlagIndex of 0x10000000 to find a slot.
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x04000000)] = "Вкл. выход на сервер по протоколу HTTP";
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x08000000)] = "Вкл. bluetooth при старте";
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x10000000)] = "Вкл. модем при старте";
            //// Конец Маска bleConfigREG

            // Маска bleControlScreens - техно, вывод на индикацию, переменная: btControlScreens
            m_TechnoDisplaysMask = new string[32];
            // Each of the 32 display bits gets a slot. Bits 0x00000001 through 0x00800000 name
            // individual screens, and 0x80000000 names the system screens.
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "Текущий расход стандартный";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000002)] = "Текущий расход рабочий";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000004)] = "Текущий расход массовый";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000008)] = "Температура газа";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000010)] = "Давление абсолютное";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000020)] = "Давление избыточное";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000040)] = "Коэффициент сжимаемости";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000080)] = "Плотность газа при стандартных условиях";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000100)] = "Скорость потока";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000200)] = "Скорость звука";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000400)] = "Нештатные ситуации";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00000800)] = "События и тревоги";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00001000)] = "Общее время наработки с момента включения";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00002000)] = "Время выключенного состояния прибора";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00004000)] = "Накопленный прямой стандартный объем";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00008000)] = "Накопленный прямой рабочий объем";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00010000)] = "Накопленный обратный стандартный объем";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00020000)] = "Накопленный обратный рабочий объем";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00040000)] = "Накопленная масса в прямом направлении";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00080000)] = "Накопленная масса в обратном направлении";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00100000)] = "Напряжение питания прибора";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00200000)] = "Остаток заряда батареи";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00400000)] = "Дата/время последнего удачного соединения";
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x00800000)] = "Текущая плотность газа";
            // Bits 0x01000000 to 0x40000000 are set to null explicitly. Null is already the
            // default for a new string array, so this leaves those slots unlabeled in the same way
            // that unassigned slots are.
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x01000000)] = null;
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x02000000)] = null;
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x04000000)] = null;
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x08000000)] = null;
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x10000000)] = null;
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x20000000)] = null;
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x40000000)] = null;
            m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(0x80000000)] = "Системные экраны";
            //// Конец Маска bleControlScreens

            table_8_4_MaskOfDataGroups = new string[32];
            // Unlike the other tables, this one is indexed directly from 0 to 9 without
            // GetFlagIndex. Slot n therefore labels the data group at position n, and slots 10 to
            // 31 stay null.
            table_8_4_MaskOfDataGroups[0] = "Текущие значения";
            table_8_4_MaskOfDataGroups[1] = "Настройки прибора";
            table_8_4_MaskOfDataGroups[2] = "Настройки выхода на связь";
            table_8_4_MaskOfDataGroups[3] = "Дополнительные данные (диагностика)";
            table_8_4_MaskOfDataGroups[4] = "Состав газа";
            table_8_4_MaskOfDataGroups[5] = "Архив событий";
            table_8_4_MaskOfDataGroups[6] = "Часовой архив";
            table_8_4_MaskOfDataGroups[7] = "Суточный архив";
            table_8_4_MaskOfDataGroups[8] = "Месячный архив";
            table_8_4_MaskOfDataGroups[9] = "Интервальный архив";
        }

        /// <summary>
        /// Количество байт в памяти, занимаемое устройством
        /// </summary>
        public override uint AddressesDiap
        {
            get
            {
                // A fixed range is returned that does not depend on anything set in the
                // constructor. The register addresses used there, from 0x33000 up to 0x3F000, all
                // lie below it.
                return 16711680;
            }
        }

        /// <summary>
        /// Сформировать ADU для заданной переменной 
        /// </summary>
        /// <param name="globalTick_MS">Текущее кол-во мс глобального таймера</param>
        /// <param name="adubuf">Указатель на буфер ADU пакета</param>
        /// <param name="aduSize">Кол-во байт в буфере ADU пакета</param>
        /// <param name="maxWaitAnswer_MS"> Таймаут ожидания ответа от прибора для данного типа пакета (Передается значение IOTimings.MaxWaitAnswer_MS типа прибора.
        /// Очень важно! Если Вы не хотите использовать IOTimings.MaxWaitAnswer_MS - но использую своё значение, то пакеты Config.ForcedNeedAnswerPkgs получать не будут)</param>
        /// <param name="firstAnswerBlockSize">Кол-во байтов (ADU ответа), после принятия которых можно считать ответ от прибора начался. Если задано иеньше 3 - системная ошибка</param>
        /// <param name="needUpdateObj">Переменная или Группа переменных, ожидающих обновления</param>
        /// <returns>False - Ошибка - нельзя сформировать ADU (слишком большая длина) - параметры aduSize и maxWaitAnswer_MS не модифицируются</returns>
        internal override bool MakeADU_ForUpdateObject(long globalTick_MS, byte[] adubuf, ref int aduSize, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize, object needUpdateObj)
        {
            // The base class builds the packet and sets aduSize, firstAnswerBlockSize and
            // maxWaitAnswer_MS first; only the timeout is adjusted afterwards.
            bool rc = base.MakeADU_ForUpdateObject(globalTick_MS, adubuf, ref aduSize, ref maxWaitAnswer_MS, ref firstAnswerBlockSize, needUpdateObj);

            // needUpdateObj is typed as object, so == compares references. Only the exact group or
            // variable instance held in these fields matches, not an equal copy.
            if (needUpdateObj == m_bthSettingsGrp || needUpdateObj == m_BthNameVarRef)
            {
                // The 2000 ms value is written whatever rc the base returned, so it also replaces
                // the timeout on a false result. For any other object, the value set by the base
                // (normally the type's 2500 ms) is left as it was.
                maxWaitAnswer_MS = 2000;
            }

            // The base result is passed through unchanged, so failure to build the ADU is reported
            // exactly as the base class decides it.
            return rc;
        }

        /// <summary>
        /// Прибавить байт *Byte* к предыдущему значению контолльной суммы *OldCRC32* (c инициализацией)
        /// </summary>
        /// <param name="OldCRC32">Предыдущее значение контрольной суммы</param>
        /// <param name="Byte">Байт данных</param>
        /// <returns>Новое значение контрольной суммы</returns>
        public static UInt32 AddByteToCRC32(UInt32 OldCRC32, Byte Byte)
        {
            // Only the low byte of OldCRC32 is mixed with the new byte and run through eight
            // bitwise rounds, so no lookup table is needed.
            UInt32 c;
            // 0xEDB88320 is the bit-reversed CRC-32 polynomial, which is why the loop shifts right
            // and tests the lowest bit.
            UInt32 POLYNOMIAL = 0xEDB88320;
            UInt32 Ninety = 0xD202EF8D;

            // XOR-ing the low byte of the previous checksum with the data byte gives the 8-bit
            // value whose eight shift rounds are then folded back in.
            c = (UInt32)((OldCRC32 & 0xFF) ^ Byte);
            for (int i = 0; i < 8; ++i)
            {
                // On each round, if the lowest bit is 1, the value shifts right and is XOR-ed with
                // the polynomial; otherwise it only shifts. After eight rounds, every bit of the
                // starting byte has been processed.
                if ((c & 1) != 0)
                    c = (c >> 1) ^ POLYNOMIAL;
                else
                    c = (c >> 1);
            }
            // The rounded value is combined with the remaining upper 24 bits of OldCRC32 and with
            // the constant. For example, with OldCRC32 = 0 and Byte = 0, c stays 0 through all
            // eight rounds, so the result is the constant 0xD202EF8D itself.
            return (UInt32)(c ^ (OldCRC32 >> 8) ^ Ninety);
        }
    }
    //#endsection Device_BP20Uni
}
