/*
 * Defines the abstract Modbus device base that derived device classes extend. It holds shared
 * constants, label tables for flag bits, and instance references to variable groups and to
 * individual device variables. The variable references start out null. They are filled in outside
 * this file, and ResetVariablesToNull empties the base collections and sets most of them back to
 * null before a rebuild. MakeADU changes the Modbus TCP transaction identifier after the base
 * class has built the frame. PrepareEnteredPwd picks a hash or the raw text depending on the
 * runtime type of writeParamsPasswordVar. GetVariable_ByComponentId maps a gas mixture component
 * to the field that holds its variable.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.IO;
using GALDELIX.DataIO;
using GALDELIX.Dialogs;
using VK_UTSW_Ver8.GasPropsCalcs;
using System.Linq;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
	/// <summary>
	/// Расходомер УРРГ.
	/// </summary>
    internal abstract partial class Device_BP20Uni : SlaveDevice_UniModbus
    {
        /// <summary>
        /// Runs once before first use of the type and fills the shared label arrays. Their field
        /// initializers run before this body, so both 32-slot arrays already exist when it writes
        /// to them. Each single-bit mask goes through SlaveDevice_v3.GetFlagIndex to pick its slot,
        /// so that method must return 0 to 31 for every mask here, or the array store throws.
        /// </summary>
        static Device_BP20Uni() 
        {
            // Only four key bits get labels: 64, 16, 32 and 8. Every other slot in keyCodes stays
            // null.
            keyCodes[SlaveDevice_v3.GetFlagIndex(64ul)] = "Кнопка вверх";
            keyCodes[SlaveDevice_v3.GetFlagIndex(16ul)] = "Кнопка вниз";
            keyCodes[SlaveDevice_v3.GetFlagIndex(32ul)] = "Кнопка влево";
            keyCodes[SlaveDevice_v3.GetFlagIndex(8ul)] = "Кнопка вправо";

            // Masks 1 through 131072 get labels, except 16384, which has no line here. Its slot
            // and every slot above the highest listed bit keep null labels.
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(1ul)] = "Модем включен";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(2ul)] = "Зарегистрирован в сети";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(4ul)] = "Подключен (общий бит)";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(8ul)] = "Идет подключение по GPRS";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(16ul)] = "Идет подключение по CSD";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(32ul)] = "GPRS настроен";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(64ul)] = "Ответ на входящий звонок";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(128ul)] = "Активно CSD соединение";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(256ul)] = "Активно GPRS соединение";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(512ul)] = "Процесс входящего GPRS соединения";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(1024ul)] = "Активно входящее GPRS соединение";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(2048ul)] = "Готов к входящему GPRS соединению";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(4096ul)] = "Ожидание соединения";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(8192ul)] = "Сокет открыт";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(32768ul)] = "Разрываю соединение";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(65536ul)] = "Ошибка SIM карты";
            modemStatusCodes[SlaveDevice_v3.GetFlagIndex(131072ul)] = "Ошибка модема";
        }

        #region internal consts

        /// <summary>
        /// Тип переменных с плавающей точкой.
        /// </summary>
        protected static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;

        /// <summary>
        /// Тип переменных с плавающей точкой.
        /// </summary>
        protected static readonly SlaveVar_Float.ValueTypes S_Float64Type = SlaveVar_Float.ValueTypes.Float64;

        /// <summary>
        /// Integer value type for 8-byte unsigned variables. Like the other S_ shorthands, it is
        /// shared by every instance and derived class.
        /// </summary>
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt64Type = SlaveVar_Integer.ValueTypes.UInt64;

        /// <summary>
        /// Тип целочисленных 32-битных переменных без знака.
        /// </summary>
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;

        /// <summary>
        /// Тип целочисленных 32-битных переменных со знаком.
        /// </summary>
        protected static readonly SlaveVar_Integer.ValueTypes S_Int32Type = SlaveVar_Integer.ValueTypes.Int32;

        /// <summary>
        /// Тип целочисленных 16-битных переменных без знака.
        /// </summary>
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;

        /// <summary>
        /// Register initialisation options shared by every instance. They pair the Word cell type
        /// with the BE2_21, BE4_4321 and BE8_87654321 byte orders for 2-, 4- and 8-byte values, and
        /// they are internal so other types in the assembly can reuse them.
        /// </summary>
        internal static readonly SlaveVariableInitOptions m_InitOptions_Reg = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);

        /// <summary>
        /// Тип целочисленных 8-битных переменных без знака.
        /// </summary>
        protected static readonly SlaveVar_Integer.ValueTypes S_UInt8Type = SlaveVar_Integer.ValueTypes.UInt8;

        #endregion

        #region Device versions

        /// <summary>
        /// The version constants grow strictly down the list. Ordering comparisons between them
        /// therefore follow the listed order, as long as any new constant keeps a larger value than
        /// the one before it.
        /// </summary>
        internal const int C_VER_4_00 = 170323400; // Версия 4.0. 
        internal const int C_VER_4_01 = 170323401; // Версия 4.1. 
        internal const int C_VER_4_02 = 170323402; // Адрес O71b = 0x2400 = 9216;0x2401 = 9217; O71d = 0x241a = 9242; O71f = 0x241c = 9244; O721 = 0x241e = 9246; O723 = 0x2420 = 9248.    
        internal const int C_VER_4_03 = 170323403;
        internal const int C_VER_4_05 = 170323405;
        internal const int C_VER_4_06 = 180520406;
        internal const int C_VER_4_12 = 180701412;
        internal const int C_VER_4_14 = 180812414;
        internal const int C_VER_4_19 = 181121419;
        internal const int C_VER_4_20 = 181220420;
        internal const int C_VER_4_21 = 190129421;
        internal const int C_VER_4_22 = 190301422; // Флаг (бит) "Выполнена команда по управлению питанием GSM модема", HEX-адреса 0x0feb, 0x1ac9, 0x21a9, 0x25e9. 
        internal const int C_VER_4_24 = 190516424;

        #endregion

        #region consts: GROUP 6. Манипулирование архивными данными


        /// <summary>
        /// Text label for the archive flags, kept as a static readonly string so every instance
        /// shares one value.
        /// </summary>
        protected static readonly string C_ArchiveFlags = "Флаги архива";

        #endregion

        /// <summary>
        /// Standard .NET numeric format string giving three decimal places with group separators.
        /// For example, 1234.5 is formatted as 1,234.500 under the invariant culture, and other
        /// cultures change the separators.
        /// </summary>
        protected static readonly string VolumePrecisionStr = "N3";
        protected static readonly string measUnitVolume_m3 = "м³";

        protected static readonly string measUnitMass_kg = "кг";

        protected static readonly string nsTimeMeasUnitStr = "cек";

        #region Адреса параметра в архивных промерах

        /// <summary>
        /// The reverse-flow addresses sit at fixed distances from their forward-flow pairs. Vs_rev
        /// is 204821, 12 above Vs at 204809, and Mass_rev is 204865, 2 above Mass at 204863.
        /// </summary>
        protected static readonly uint C_ArchiveAddr_Vs = 204809; // 0x32009 Объем стандартный        
        protected static readonly uint C_ArchiveAddr_Vs_rev = 204821; // 0x32015 Объем стандартный обратного потока        
        protected static readonly uint C_ArchiveAddr_Mass = 204863; // 0x3203F Масса        
        protected static readonly uint C_ArchiveAddr_Mass_rev = 204865; // 0x32041 Масса обратного потока 

        #endregion

        #region consts

        /// <summary>
        /// Has three entries, so only indexes 0 to 2 have a label and any larger index would throw
        /// if used to index it directly.
        /// </summary>
        public static readonly string[] table_8_3_EnumOfLinkChannels = new string[]
            {
                "GPRS",
                "GPRS + CSD как резервный",
                "CSD"
            };

        // строковое описание кодов кнопок
        internal static string[] keyCodes = new string[32];

        // строковое описание кодов состояний модема
        internal static string[] modemStatusCodes = new string[32];

        /// <summary>
        /// Entry i describes mask 1 shifted left by i, as its own text shows. Entry 0 is 0x00000001
        /// and entry 12 is 0x00001000, which is 4096 or 1 shifted by 12. Unlike the tables above,
        /// this one is per instance.
        /// </summary>
        protected string[] table_8_4_MaskOfDataGroups = new string[]
            {
                "0x00000001 (CONSTANT)",
                "0x00000002 (FUNCTIONS)",
                "0x00000004 (STATUSES)",
                "0x00000008 (ADD_STATUSES)",
                "0x00000010 (DIAGNOSTIC)",
                "0x00000020 (ARCHIVE)",
                "0x00000040 (CONFIG_DEVICE)",
                "0x00000080 (CONFIG_USER)",
                "0x00000100 (FLAGS)",
                "0x00000200 (MODEM_STATUS)",
                "0x00000400 (SYSTEM_STATUS)",
                "0x00000800 (DEBUG)",
                "0x00001000 (DATA)"
            };

        //   8.9.5. Адрес 0x2600 (9728) Регистр статуса SIM1 карты
        /// <summary>
        /// Состояние SIM-карты
        /// </summary>
        public static readonly string[] m_StatusSIM = new string[16] 
        {
            "нет данных", // 0 -- No data from SIM  
            "не установлена", // 1 -- SIM not installed          
            "установлена и готова к использованию", // 2 -- SIM installed & READY             
            "установлена, но требуется ввод PIN кода", // 3 -- SIM installed but PIN required 
            "ошибка SIM 4",
            "ошибка SIM 5",
            "ошибка SIM 6",
            "ошибка SIM 7", 
            "ошибка SIM 8", 
            "ошибка SIM 9", 
            "ошибка SIM 10", 
            "ошибка SIM 11", 
            "ошибка SIM 12",
            "ошибка SIM 13", 
            "ошибка SIM 14", 
            "ошибка SIM 15"       
        };

        #endregion 

        #region Переменные

        /// <summary>
        /// Short display names with units for measured values. The same strings are shared by every
        /// instance because they are static readonly.
        /// </summary>
        internal static readonly string S_ShortName_Qst = "Qст, м³/ч";
        internal static readonly string S_ShortName_Qwr = "Qр, м³/ч";
        internal static readonly string S_ShortName_Vflow = "Vпот, м/с";
        internal static readonly string S_ShortName_Vs = "Vзв, м/с";
        internal static readonly string S_ShortName_T_C = "Т, °C";
        internal static readonly string S_ShortName_Freq = "F, Гц";
        internal static readonly string S_ShortName_Pabs_MPA = "Pабс, МПа";
        internal static readonly string S_ShortName_P_MPA = "P, МПа";
        internal static readonly string S_ShortName_Pizb = "Pизб, МПа";

        internal static readonly string S_ShortName_DeviceT = "Тмк,°C";

        internal static readonly string S_ShortName_Usys = "Uпит,мВ";
        internal static readonly string S_ShortName_BatLevel = "Бат.,%";
        internal static readonly string S_ShortName_AlarmsWarnings = "Код состояния";

        internal static readonly string S_ShortName_KoeffCompress = "Z/Zc";
        internal static readonly string S_ShortName_Z = "Z";
        internal static readonly string S_ShortName_Zc = "Zc";

        /// <summary>
        /// The forward and reverse volume labels pair with m_Cv_Volume_Std, m_Cv_VolumeRev_Std and
        /// m_Cv_Volume_Work among the current-value fields.
        /// </summary>
        internal static readonly string S_ShortName_VolSt = "Vст,м³";
        internal static readonly string S_ShortName_VolStRev = "Vст,обр[м³]";
        internal static readonly string S_ShortName_VolWork = "Vраб,м³";
        internal static readonly string S_ShortName_VolWorkRev = "Vраб,обр[м³]";
        internal static readonly string S_ShortName_AlarmCode = "Код НС";

        // переменные dump файла
        internal static readonly string S_ShortName_Vray_X = "VRay";
        /// <summary>
        /// Together with the VRay name above, these are short names without units for variables
        /// from a dump file.
        /// </summary>
        internal static readonly string S_ShortName_VFlow_X = "VFlow";
        internal static readonly string S_ShortName_NRays = "NRays";
        internal static readonly string S_ShortName_OffRays = "OffRays";
        internal static readonly string S_ShortName_ChsSt = "ChsSt"; // звуковое значение СРЗ 

        /// <summary>
        /// The mass labels pair with m_Cv_MassFlowRate, m_Cv_MassSum and m_Cv_MassSumRev.
        /// </summary>
        internal static readonly string S_ShortName_MassFlow = "Qm, кг/ч";
        internal static readonly string S_ShortName_MassSum = "M, кг";
        internal static readonly string S_ShortName_MassSumRev = "M,обр[кг]";


        internal static readonly string S_ShortName_VolSt_L = "Vст,л";
        internal static readonly string S_ShortName_VolSt_F64 = "V₂ст,м³"; // Объем стандартный, расчитанный по F64
        internal static readonly string S_ShortName_MassSum_Gr = "M,г."; // Масса в гр. в одной Проточной Части
        internal static readonly string S_ShortName_MassSum_F64 = "M₂,кг."; // Масса с обоих Проточных Части в кг.
        internal static readonly string S_ShortName_VolSt_TS1 = "Vст:МВ1";
        internal static readonly string S_ShortName_CurDencity = "ρ,кг/м³";
        internal static readonly string S_ShortName_StdDencity = "ρст,кг/м³";
        internal static readonly string S_ShortName_SerialNumber = "SerialNumber";
        internal static readonly string S_ShortName_DeviceDateTime = "Дата/Время";

        /// <summary>
        /// The runtime type of this variable decides what PrepareEnteredPwd returns: the raw text
        /// for an ASCII string variable, a CRC32 hash otherwise. ResetVariablesToNull does not
        /// clear it.
        /// </summary>
        public ASlaveVariable writeParamsPasswordVar;
        
        #endregion
        
        #region Переменные: 8.4. Доступные группы данных

        /// <summary>
        /// The password variables start out null. ResetVariablesToNull does not touch them, so they
        /// keep whatever references were last assigned across a reset.
        /// </summary>
        public SlaveVar_Integer m_PasswordHash = null;
        public SlaveVar_Integer m_AccessLevel_newPwd = null;
        public SlaveVar_Integer m_AccessLevel_curPwd = null;

        public SlaveVar_Integer m_NewPassword1 = null;
        public SlaveVar_Integer m_NewPassword2 = null;

        public SlaveVar_String_ACSII m_NewPassword_OldFormat1 = null;
        public SlaveVar_String_ACSII m_NewPassword_OldFormat2 = null;
        public SlaveVar_Integer m_UniqueID_ForUniquePassword = null;

        /// <summary>
        /// Текущие значения параметров.        
        /// </summary>
        public GroupOfVariables m_CurrentValues = null;

        /// <summary>
        /// Служебные параметры.
        /// </summary>
        public GroupOfVariables m_DiagnosticValues = null;

        /// <summary>
        /// Параметры, доступные для чтения / записи.
        /// </summary>
        public GroupOfVariables m_CommonSettings = null;

        /// <summary>
        ///  групповая переменная "Настройки выходного сигнала 1". 
        /// </summary>
        public GroupOfVariables m_FreqOut1_Settings = null;

        /// <summary>
        ///  групповая переменная "Настройки выходного сигнала 2". 
        /// </summary>
        public GroupOfVariables m_FreqOut2_Settings = null;

        /// <summary>
        ///  групповая переменная "Настройки выходного сигнала 3". Токовый выход
        /// </summary> 
        public GroupOfVariables m_CurrentOut_Settings = null;

        /// <summary>
        /// Параметры связи / Bluethoth.
        /// </summary>
        public GroupOfVariables m_bthSettingsGrp = null;

        /// <summary>
        /// These group references stay null until the groups are built. ResetVariablesToNull sets
        /// each one back to null after emptying GroupsOfVariables.
        /// </summary>
        public GroupOfVariables m_TechnologicSettings = null;

        public GroupOfVariables m_ConnectionsSettings = null;

        public GroupOfVariables m_DiapSettings = null;

        public GroupOfVariables m_ManageArchive = null;

        public GroupOfVariables m_ManagePasswords = null;

        public GroupOfVariables m_DeviceTesting = null;

        #endregion

        #region Переменные: 8.4.1. Группа параметров CURRENT -> m_CurrentValues
        
        /// <summary>
        /// Every current-value field below is set to null by ResetVariablesToNull. The protected
        /// fields are reachable only from derived classes, and the internal ones from anywhere in
        /// the assembly.
        /// </summary>
        protected SlaveVar_Float   m_Cv_FlowSpeed;      // 0x1 Скорость потока                                                    
        protected SlaveVar_Float   m_Cv_SoundSpeed;     // 0x2 Скорость звука                                                     
        protected SlaveVar_Float   m_Cv_Z;              // 0x3 Коэффициент сжимаемости (Кz вычисленный)                           
        protected SlaveVar_Float   m_Cv_Zc;             // 0x4 Коэффициент сжимаемости при стандартных усл-х (Кz станд-й)         
        protected SlaveVar_Float   m_Cv_KoeffCompress;  // 0x5 Коэффициент сжимаемости при рабочих условиях (Кz/Кz_станд)              
                                                        
        /// <summary>
        /// These are internal rather than protected, so other types in the assembly can read the
        /// flow, temperature, frequency and pressure variables directly.
        /// </summary>
        internal SlaveVar_Float   m_Cv_Flow_Work;       // 0x8 Расход рабочий                                                     
        internal SlaveVar_Float   m_Cv_Flow_Std;        // 0x9 Расход стандартный (основной)                                      
        internal SlaveVar_Float   m_Cv_T_C;             // 0xA Температура                                                        
        internal SlaveVar_Float   m_Cv_Freq;            // 0xB Частота                                                            
        internal SlaveVar_Float   m_Cv_Pabs_MPa;        // 0xC Давление                                                           
        protected SlaveVar_Float   m_Cv_Pizb_MPa;       // 0xD Давление избыточное по шкале  Pизб = Pабс- 0,101)                  
        /// <summary>
        /// Flags variable, so its value is read as a set of bits rather than as a single number.
        /// </summary>
        internal SlaveVar_Flags m_Cv_AlarmCode;        // 0xE Код сообщения "Код состояния"                          
        protected SlaveVar_Float   m_Cv_DeviceT_C;      // 0xF Внутренняя температура микроконтроллера                            
        protected SlaveVar_Float   m_Cv_CurDencity;     // 0x10 Текущая плотность                                                  
        protected SlaveVar_Integer m_Cv_DeviceUsys;     // 0x11 Напряжение питания прибора                                         
        protected SlaveVar_Integer m_Cv_Volume_Std;     // 0x12 Объем стандартный                                                  
        protected SlaveVar_Integer m_Cv_Volume_Work;    // 0x13 Объем рабочий                                              
        protected SlaveVar_Integer m_Cv_VolumeRev_Std;  // 0x14 Объем стандартный за обратное направление потока                        
        protected SlaveVar_Float   m_Cv_MassFlowRate;   // 0x15 Массовый расход                                                    
        protected SlaveVar_Integer m_Cv_MassSum;        // 0x16 Масса                                                 
        protected SlaveVar_Integer m_Cv_MassSumRev;     // 0x17 Масса за обратное направление потока                                
        protected SlaveVar_Integer m_Cv_BatteryLevel;   // 0x18 Заряд внутренней батарейки питания                                                    
        /// <summary>
        /// Second flags variable among the current values. Both this one and m_Cv_AlarmCode are
        /// cleared on reset.
        /// </summary>
        protected SlaveVar_Flags   m_Cv_AlarmsAndWarnings; // 0x1A Код состояния                   

        #endregion

        #region Переменные: 8.4.3 Группа CONFIG_DEVICE -> m_CommonSettings и пр.
        // 8.7.6. (URRG_CtrlReg) Регистр управления
        internal SlaveVar_Integer Var_CtrlReg;
        // 8.7.7. Упровляющий регистр #2
        protected SlaveVar_Flags Var_TechnoSettingsReg;
        /// <summary>
        /// While this mask is 0, a bitwise AND with any register value gives 0.
        /// ResetVariablesToNull puts it back to 0 together with the variable references.
        /// </summary>
        protected int MaskOfReverseFlowBit = 0;
        /// <summary>
        /// Public so code outside the assembly can reach the contract hour and day variables. Both
        /// are set to null on reset.
        /// </summary>
        public SlaveVar_Integer Var_ContractHour;
        public SlaveVar_Integer Var_ContractDay;
        #endregion

        #region Переменные: 2.9.3. Группа CONNECTIONS -> m_ConnectionsSettings
        /// <summary>
        /// This field and the five connection and display variables below it are set to null by
        /// ResetVariablesToNull.
        /// </summary>
        protected SlaveVar_Float m_Var_PulseWidth;
        public SlaveVar_Enums Var_EnableTransport;
        internal SlaveVar_Integer Var_IspAddress;
        internal SlaveVar_Integer Var_BacklightActiveTime;
        internal SlaveVar_Integer Var_DisplayActiveTime;
        internal SlaveVar_Integer Var_SplashActiveTime;
        #endregion 

        #region Bluethoth

        /// <summary>
        /// Declared with the base variable type, so the Bluetooth name can be held by any variable
        /// kind. It is cleared on reset.
        /// </summary>
        public ASlaveVariable m_BthNameVarRef;

        #endregion //  Параметры связи / Bluethoth.

        #region DATA: Обмен данными


        /// <summary>
        /// 9.4.1 Регистр управления ParamGroupInRequest. Эта переменная является значимой при выборе Ведущим режима СЧИТАТЬ/ЗАПИСАТЬ каждой группы данных
        /// отдельным запросом. Тогда в соответствующей битовом разряде переменной "параметр ParamGroupInRequest" Ведущий указывает Ведомому
        /// группу данных, которую он будет в данный момент считывать или записывать
        /// </summary>
        public SlaveVar_Integer m_Reg_AckReceivedMessage;
        /// <summary>
        /// 9.4.2 Регистр управления CloseConnection
        /// </summary>
        public SlaveVar_Integer m_Reg_CloseConnection;
        /// <summary>
        /// 9.4.5 Регистр управления ManageAutonomDevice
        /// </summary>
        public SlaveVar_Integer m_Reg_ManageAutonomus;

        #endregion

        #region Variables
        /// <summary>
        /// Серийный номер
        /// </summary>
        public SlaveVar_Integer m_Var_SerialNumber;

        /// <summary>
        /// Атмосферное давление в кПа при В.У. [Pabs атм. для  вычисления Pизб -> (Pизб = Pабс- Pабс.атм.)]
        /// </summary>
        internal SlaveVar_Float Var_Pbar;

        /// <summary>
        /// Строка прочитаная из региона OEM-даных 0x4000-0x43FF (1Кб.)
        /// </summary>
        internal SlaveVar_String_ACSII m_OemString;

        /// <summary>
        /// Заводской номер расходомера, считанный из региона OEM-даных 0x4000-0x43FF (1Кб.)
        /// </summary>
        internal SlaveVar_String_ACSII m_Var_OemSerialNumber;
        #endregion

        #region 12.4 GasPropCalculator
        /// <summary>
        /// The calculator selection variable and the gas-mixture coefficient are not cleared by
        /// ResetVariablesToNull.
        /// </summary>
        protected ASlaveVariable m_SelectedGasMixCalculatorIdVariable;
        protected SlaveVar_Float m_GasMix_Ksg;

        /// <summary>
        /// The gas-mixture component variables are what GetVariable_ByComponentId returns. The
        /// density, humidity, ethylene and NH3 fields have no case there, so that method never
        /// returns them. None of these fields is cleared on reset.
        /// </summary>
        internal SlaveVar_Float m_GasMix_density;
        internal SlaveVar_Float m_GasMix_Humidity;
        internal SlaveVar_Float m_GasMix_Azot;
        internal SlaveVar_Float m_GasMix_CO2;
        internal SlaveVar_Float m_GasMix_Metan;
        internal SlaveVar_Float m_GasMix_Etan;
        internal SlaveVar_Float m_GasMix_Propan;
        internal SlaveVar_Float m_GasMix_ButanN;
        internal SlaveVar_Float m_GasMix_ButanI;
        internal SlaveVar_Float m_GasMix_PentanN;
        internal SlaveVar_Float m_GasMix_PentanI;
        internal SlaveVar_Float m_GasMix_Gexan;
        internal SlaveVar_Float m_GasMix_Geptan;
        internal SlaveVar_Float m_GasMix_Octan;
        internal SlaveVar_Float m_GasMix_Nonan;
        internal SlaveVar_Float m_GasMix_Decan;
        internal SlaveVar_Float m_GasMix_Hydrogen;
        internal SlaveVar_Float m_GasMix_Oxigen;
        internal SlaveVar_Float m_GasMix_CO;
        internal SlaveVar_Float m_GasMix_H2O;
        internal SlaveVar_Float m_GasMix_H2S;
        internal SlaveVar_Float m_GasMix_Helium;
        internal SlaveVar_Float m_GasMix_Argon;
        internal SlaveVar_Float m_GasMix_NeoPentan;
        internal SlaveVar_Float m_GasMix_Etilen;
        internal SlaveVar_Float m_GasMix_NH3;

        /// <summary>
        /// Consecutive indexes from 0 to 8, one for each calculation method listed. A new method
        /// added here would take 9 to keep the run unbroken.
        /// </summary>
        internal const int C_CONSTK_INDEX = 0;
        internal const int C_GERG91_INDEX = 1;
        internal const int C_VNIC_INDEX = 2;
        internal const int C_NX19_INDEX = 3;
        internal const int C_AGA8_INDEX = 4;
        internal const int C_GOST2015P2_INDEX = 5;
        internal const int C_GOST2015P3_INDEX = 6;
        internal const int C_GSSSD_278_INDEX = 7;
        internal const int C_GSSSD_118_INDEX = 8;

        #endregion

        #region Варианты расчета по ГОСТ 30319-2015
        /// <summary>
        /// Способ расчета коэффициента сжимаемости при рабочих условиях (P и T) присутствует в ПО расходомера.
        /// </summary>
        protected bool m_Fun_x17_available = false;
        #endregion 
        #region TEST
             
        // Флаги (маска) для "0x91 Маска параметров PTZ корректора объема газа"
        internal SlaveVar_Flags m_TestPTZ_ControlMask;
        // Отладочная переменная
        internal SlaveVar_Float m_TestPTZ_Debug_Qwork;
        // Текущая температура 0x93  
        internal SlaveVar_Float m_TestPTZ_Debug_T;
        // Текущее давление 0x94 
        internal SlaveVar_Float m_TestPTZ_Debug_Pa;

        #endregion

        /// <summary>
        /// Null by default. It and the other code tables below it stay null unless assigned
        /// elsewhere.
        /// </summary>
        protected string[] m_ArchiveFlagsCodesBitsImpl = null;

        /// <summary>
        /// One slot per bit of a 32-bit register: entry i is mask 1 shifted left by i, as the
        /// trailing comments show. Only entry 29 (0x20000000) has text, and the other 31 slots are
        /// null.
        /// </summary>
        protected string[] m_ControlRegisterCodesImpl = new string[32]
            {
                null,                                                 /*0x00000001*/
                null,                                                 /*0x00000002*/
                null,                                                 /*0x00000004*/
                null,                                                 /*0x00000008*/
                null,                                                 /*0x00000010*/
                null,                                                 /*0x00000020*/
                null,                                                 /*0x00000040*/
                null,                                                 /*0x00000080*/
                null,                                                 /*0x00000100*/
                null,                                                 /*0x00000200*/
                null,                                                 /*0x00000400*/
                null,                                                 /*0x00000800*/
                null,                                                 /*0x00001000*/
                null,                                                 /*0x00002000*/
                null,                                                 /*0x00004000*/
                null,                                                 /*0x00008000*/
                null,                                                 /*0x00010000*/
                null,                                                 /*0x00020000*/
                null,                                                 /*0x00040000*/
                null,                                                 /*0x00080000*/
                null,                                                 /*0x00100000*/
                null,                                                 /*0x00200000*/                            
                null,                                                 /*0x00400000*/
                null,                                                 /*0x00800000*/
                null,                                                 /*0x01000000*/
                null,                                                 /*0x02000000*/
                null,                                                 /*0x04000000*/
                null,                                                 /*0x08000000*/
                null,                                                 /*0x10000000*/
                "OscilloReq/[OscilloShot; OscilloContin]",            /*0x20000000*/
                null,                                                 /*0x40000000*/
                null                                                  /*0x80000000*/
            };

        /// <summary>
        /// The techno control-register labels and the display mask table start out null, like the
        /// archive tables.
        /// </summary>
        protected string[] m_TechnoControlRegisterCodesImpl = null;
        protected string[] m_TechnoDisplaysMask = null;

        protected string[] m_ArchiveAlarmCodesBitsImpl = null;

        protected string[] m_ArchiveEventCodesBitsImpl = null;

        #region Доп. перегрузки и переопределения

        /// <summary>
        //  переопределяем функцию формирования ADU
        /// </summary>
        /// <returns></returns>
        internal override int MakeADU(int pduSize, byte[] adubuf, ref int firstAnswerBlockSize)
        {
            // Whatever the base returns is passed back unchanged, because the TCP branch only
            // rewrites two bytes inside the frame.
            int adusize = 0;
            // Only Modbus TCP frames get the rewritten transaction identifier. Other protocol
            // types take the base frame as built.
            if (ModbusProtocol == ModbusType.ModbusTCP)
            {                
                // Only the low byte of the last transaction identifier is kept as the running
                // counter, so the high byte can carry UnitID.
                int tid = m_TransactionID & 0x00FF; // считаем, что Stream Socket TCP уже исключает перепутанные порядки байтов -> делаем счетчик транзакций независимым от RTU_TCP моста
                // The low byte is incremented modulo 256 and the unit id goes in the high byte.
                // With UnitID 5 and a previous value of 0x05FF, tid is 0xFF, the low byte wraps to
                // 0x00, and newtid is 0x0500. With UnitID 1 and 0x0103, newtid is 0x0104.
                int newtid = ((UnitID << 8) | ((tid + 1) & 0xFF));
                
                // The base call runs first because it fills the whole buffer. The two stores below
                // would be lost if they came before it.
                adusize = base.MakeADU(pduSize, adubuf, ref firstAnswerBlockSize);                

                // In Modbus TCP, the first two bytes of the frame are the transaction identifier
                // in big-endian order. Here they are overwritten with the high byte and then the
                // low byte of newtid.
                adubuf[0] = (byte)(newtid >> 8);
                adubuf[1] = (byte)(newtid & 0xFF);

                // The value just sent is stored so the next call counts on from its low byte. RTU
                // frames leave m_TransactionID as it was.
                m_TransactionID = (ushort)newtid;
            }
            else
            {
                // Non-TCP frames are built entirely by the base class, and firstAnswerBlockSize is
                // passed through.
                adusize = base.MakeADU(pduSize, adubuf, ref firstAnswerBlockSize);
            }
            return adusize;
        }
        #endregion



        /// <summary>
        /// Turns typed password text into the value written to the device, and the choice depends
        /// on writeParamsPasswordVar.
        /// </summary>
        public override object PrepareEnteredPwd(string pwdstr)
        {            
            // The is test is false for null, so a missing password variable also leads to the hash
            // branch. The cast to object gives both branches of the conditional a common type, so
            // the string is returned as it was entered.
            return !(writeParamsPasswordVar is SlaveVar_String_ACSII) ?
                        FormEnterPassword.MakeHash_CRC32_IEEE802(pwdstr) : 
                        (object)pwdstr;
        }

        /// <summary>
        /// Virtual so derived classes can extend the reset. It empties the base variable
        /// collections and then nulls the group, register, test, current-value and settings
        /// references before a rebuild.
        /// </summary>
        protected virtual void ResetVariablesToNull()
        {
            // Emptying both base collections drops every group and every loose variable that was
            // registered, before the field references are cleared.
            GroupsOfVariables.Clear();
            NonGrpVariables.Clear();

            // Every group reference is set back to null, so code reading them after a reset sees
            // no group until one is built again.
            m_CurrentValues = null;
            m_DiagnosticValues = null;
            m_CommonSettings = null;
            m_FreqOut1_Settings = null;
            m_FreqOut2_Settings = null;
            m_CurrentOut_Settings = null;
            m_bthSettingsGrp = null;
            m_TechnologicSettings = null;
            m_ConnectionsSettings = null;
            m_DiapSettings = null;
            m_ManageArchive = null;
            m_ManagePasswords = null;
            m_DeviceTesting = null;

            m_Reg_AckReceivedMessage = null; // 9.4.1 Регистр управления ParamGroupInRequest
            m_Reg_CloseConnection = null; // 9.4.2 Регистр управления CloseConnection
            m_Reg_ManageAutonomus = null; // 9.4.5 Регистр управления ManageAutonomDevice

            // The PTZ test variables are cleared along with the data exchange registers above.
            m_TestPTZ_ControlMask = null;
            m_TestPTZ_Debug_Qwork = null;
            m_TestPTZ_Debug_T     = null;
            m_TestPTZ_Debug_Pa    = null;

            // Every current-value field is set to null here, including the flags fields
            // m_Cv_AlarmCode and m_Cv_AlarmsAndWarnings.
            m_Cv_Freq = null;
            m_Cv_FlowSpeed = null;
            m_Cv_SoundSpeed = null;
            m_Cv_KoeffCompress = null;
            m_Cv_Z = null;
            m_Cv_Zc = null;            
            m_Cv_Flow_Work = null;
            m_Cv_Volume_Work = null;
            m_Cv_Flow_Std = null;
            m_Cv_T_C = null;
            m_Cv_Pabs_MPa = null;
            m_Cv_Pizb_MPa = null;
            m_Cv_AlarmCode = null;
            m_Cv_DeviceT_C = null;
            m_Cv_CurDencity = null;
            m_Cv_DeviceUsys = null;
            m_Cv_Volume_Std = null;
            m_Cv_VolumeRev_Std = null;
            m_Cv_MassFlowRate = null;
            m_Cv_MassSum = null;
            m_Cv_MassSumRev = null;
            m_Cv_BatteryLevel = null;    
            m_Cv_AlarmsAndWarnings = null; 

            // Clears the Bluetooth name reference, then the control-register, contract hour and
            // contract day variables.
            m_BthNameVarRef = null; 

            Var_CtrlReg = null;  
            Var_TechnoSettingsReg = null;
            Var_ContractHour = null;
            Var_ContractDay = null; 
            
            // Clears the pulse width, transport, address and display timing variables from the
            // connections group.
            m_Var_PulseWidth = null; 
            Var_EnableTransport = null;
            Var_IspAddress = null; 
            Var_BacklightActiveTime = null;
            Var_DisplayActiveTime = null;
            Var_SplashActiveTime = null;

            // The OEM string and the OEM serial number are cleared. The serial number variable,
            // the barometric pressure variable and the gas-mixture fields are not.
            m_OemString = null; 
            m_Var_OemSerialNumber = null;

            // Restores the mask to its declared starting value of 0.
            MaskOfReverseFlowBit = 0;
        }

        #region Утилиты из 12.3 GasMixAndPropCalcs

        /// <summary>
        /// Получить переменную по коду элемента ГТС газоаналитического оборудования.
        /// </summary>
        /// <param name="calcId">id используемого компонента</param>        
        /// <param name="gasId">Компонент ГТС, доли шт.</param>
        /// <returns>Переменная</returns>
        public SlaveVar_Float GetVariable_ByComponentId(string calcId, GasMixComponentsEnum_VK gasId)
        {
            // Stays null when gasId matches no case below, and the method then returns null.
            SlaveVar_Float vout = null;

            // Each listed component maps straight to one field. For example, Метан returns
            // m_GasMix_Metan. A matched field that has not been built is also returned as null.
            switch (gasId)
            {
                case GasMixComponentsEnum_VK.Азот: vout = m_GasMix_Azot; break;
                case GasMixComponentsEnum_VK.Аргон: vout = m_GasMix_Argon; break;
                case GasMixComponentsEnum_VK.Неопентан: vout = m_GasMix_NeoPentan; break;
                // содержание воды не доступно для редактирования по Modbus -> но будет учитываться при записи состава газа
                case GasMixComponentsEnum_VK.Вода: vout = m_GasMix_H2O; break;
                // Because each case ends with break, exactly one field is chosen for a matched
                // component and no later case runs.
                case GasMixComponentsEnum_VK.Гелий: vout = m_GasMix_Helium; break;
                case GasMixComponentsEnum_VK.ДиоксидУглерода: vout = m_GasMix_CO2; break;
                case GasMixComponentsEnum_VK.И_Бутан: vout = m_GasMix_ButanI; break;
                case GasMixComponentsEnum_VK.И_Пентан: vout = m_GasMix_PentanI; break;
                case GasMixComponentsEnum_VK.Кислород: vout = m_GasMix_Oxigen; break;
                case GasMixComponentsEnum_VK.Водород: vout = m_GasMix_Hydrogen; break;
                case GasMixComponentsEnum_VK.Метан: vout = m_GasMix_Metan; break;
                case GasMixComponentsEnum_VK.МоноксидУглерода: vout = m_GasMix_CO; break;
                case GasMixComponentsEnum_VK.Н_Бутан: vout = m_GasMix_ButanN; break;
                case GasMixComponentsEnum_VK.Н_Гексан: vout = m_GasMix_Gexan; break;
                case GasMixComponentsEnum_VK.Н_Гептан: vout = m_GasMix_Geptan; break;
                case GasMixComponentsEnum_VK.Н_Октан: vout = m_GasMix_Octan; break;
                case GasMixComponentsEnum_VK.Н_Нонан: vout = m_GasMix_Nonan; break;
                case GasMixComponentsEnum_VK.Н_Декан: vout = m_GasMix_Decan; break;
                case GasMixComponentsEnum_VK.Н_Пентан: vout = m_GasMix_PentanN; break;
                case GasMixComponentsEnum_VK.Пропан: vout = m_GasMix_Propan; break;
                case GasMixComponentsEnum_VK.Сероводород: vout = m_GasMix_H2S; break;
                case GasMixComponentsEnum_VK.Этан: vout = m_GasMix_Etan; break;
            }
            // Callers must handle a null result: either the component has no case, or its variable
            // was never created.
            return vout;
        }
        #endregion
    }
}
