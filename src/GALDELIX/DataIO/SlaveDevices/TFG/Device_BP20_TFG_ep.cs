/*
 * Describes a TFG gas flow meter on top of the BP20 driver base: its register map, bit labels,
 * gas-mix calculator choices, and how archives and journals are read. The constructor sets
 * transfer limits, the firmware list, the humidity variable, tool forms and the alarm, event and
 * control-register label arrays. LoadVersion_2015 then builds every variable group for one
 * firmware id and uses those arrays, after ResetVariablesToNull drops the references from any
 * earlier load. The gas-mix members map a calculator id to component variables. The archive
 * members build one archive record layout and return chains of read tasks: one per hour or day for
 * data, and one per record or per five-record page for journals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.TFG
{
    /// <summary>
    /// The attribute gives the TFG family group, the display name and two feature flags: firmware
    /// auto-identification and the device info report. Its first and last arguments are null.
    /// </summary>
    [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_TFG, "Расходомер-счётчик газа 'TFG' (ВР-20)", FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.HasDeviceInfoReport, null)]
    class Device_BP20_TFG_Ep : Device_BP20Uni, IHasGasMix_v2, IHasArchivesAndReports_v3
    {
        /// <summary>
        /// Runs once per instance, before any version load. It passes the identifier and the long
        /// and short names up to the base, then fills state that LoadVersion_2015 reads later.
        /// </summary>
        public Device_BP20_TFG_Ep()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort)
        {
            // The used firmware index starts at zero until identification picks a version.
            m_UsedFWverIndex = 0;

            // Caps passed to the base for batching. A read or write transaction carries at most
            // 100 cells, and up to 10 dummy cells may be read.
            m_MaxDummyCellsToRead = 10;
            m_MaxCellsToRead_OneTransaction = 100;
            m_MaxCellsToWrite_OneTransaction = 100;

            // Firmware strings map to internal version ids. The device info report turns a short
            // reported version such as "4.3" into "4.03" so it lines up with these keys.
            mp_SupportedFWVersions = new KeyValuePair<string, int>[]
            {
                new KeyValuePair<string, int>("4.03.2.48", C_VER_4_03),
                new KeyValuePair<string, int>("4.05.2.48", C_VER_4_05),
                new KeyValuePair<string, int>("4.06.2.48", C_VER_4_06)
            };

            // Absolute humidity at 0x00033030, stored in word cells and writable. It is created
            // here rather than in LoadVersion_2015, so ResetVariablesToNull does not clear it.
            // GetVariables_ByCalcId offers it only for calculator "1".
            m_GasMix_Humidity = new SlaveVar_Float(0x00033030, S_Float32Type, m_InitOptions_Reg, "Абс. влажность", "г/м³", "N2");
            m_GasMix_Humidity.CellStoreType = SegmentCellType.Word;
            m_GasMix_Humidity.CanWrite = true;

            // Each form entry is tied to the C_VER_4_03 id only. The list order sets the order of
            // the tools.
            List<SlaveDeviceSpecialInstruments> lstTemp = new List<SlaveDeviceSpecialInstruments>();
            lstTemp.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(FormEditSettings_BP20EpOuts), true, new int[]{ C_VER_4_03 }));
            lstTemp.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_EditForm_Pbar_NoISP), true, new int[] { C_VER_4_03 }));
            // A null entry holds a position in the tool list. The array below copies it as is, so
            // the array has six slots and one of them is null.
            lstTemp.Add(null);
            lstTemp.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_T), true, new int[] { C_VER_4_03 }));
            lstTemp.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_P), true, new int[] { C_VER_4_03 }));
            lstTemp.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(FormLoadSaveDeviceValues_v3), true, new int[] { C_VER_4_03 }));
            // The array is sized to the list count, nulls included, before CopyTo fills it in list
            // order.
            m_SpecialInstruments = new SlaveDeviceSpecialInstruments[lstTemp.Count];
            lstTemp.CopyTo(m_SpecialInstruments);

            // Labels for the 32 bits of the control register, indexed by bit number. Null means
            // the bit is not shown. LoadVersion_2015 passes this same array to a flags variable
            // and may overwrite it in place.
            m_ControlRegArray = new string[]
            {
                "ДД включен",                           //0
                "Тип ДД: 0 - ДИ, 1 - ДА",               //1
                "Тип ДД: 0 - ДД 4-20мА, 1 - ДД 0.4-2В", //2
                "Тип ДД: 0 - ДД аналоговый, 1 – ДД цифровой (RS-485)",   //3
                "0 – расчёт Q по среднему , 1 – расчёт Q по мгн.",     //4
                "0 – расчёт Q по Ita , 1 – расчёт Q по Wta",           //5
                "вкл. режим ведомого по давлению ",         //6
                "вкл. режим ведомого по влажности",         //7
                "вкл. анализ дельты (Delta_izmerr)",        //8
                
                "вкл. токовый выход",                       //9
                "вкл. импульсный выход ",                   //10

                null,                                       //11
                "LCD включён постоянно",                    //12
                "0-корр. по R, 1–вкл. коррекция датчиков t°",                       //13
                null,                                       //14
                "0-корр. по U, 1–вкл. коррекция ДД  по P",  //15
                //
                null,                                       //16
                null,                                       //17
                "вкл. термоочистка",                        //18
                "вкл. медианный фильтр (защ. от выбросов Q,T,P)", //19
                null,                                       //20
                null,                                       //21
                null,                                       //22
                null,                                       //23
                "вкл. тест математики по расходу",          //24
                "вкл. поверочный режим датчиков t°",        //25
                "вкл. тест токового выхода",                //26
                "вкл. тест импульсного выхода",             //27

                "Бит 0 номера набора коэффициентов",        //28
                "Бит 1 номера набора коэффициентов",        //29
                null,                                       //30
                null                                        //31
            };

            // Thirty-two slots for the averaged archive alarm code. Each label is placed at the
            // index GetFlagIndex returns for a single-bit mask from 1 up to 2147483648. Slots that
            // are never assigned stay null and have no label.
            m_ArchiveAlarmCodesBitsImpl = new string[32];           //Усреднённый архивный код НС
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1)] = "ПП НС температуры газа";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2)] = "ПП НС температуры анемометра";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(4)] = "ПП НС дельты";               //Dt
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(8)] = "ПП НС нагревателя";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16)] = "ПП НС датчика давления";   //Pbar
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(32)] = "ПП НС АЦП1 (TFG-S– Ta,P; TFG-H– Upt,P)"; //F1
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(64)] = "ПП НС АЦП2 (TFG-S, TFG-H– Ipt,T)";       //F2
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(128)] = "ПП НС стартовый режим";               //Start
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(256)] = "ПП НС тестовый режим";                //Test
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(512)] = "ПП НС - включен поверочный режим датчиков температуры";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1024)] = "ПП НС состава газа (сумма не равна 100%)";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2048)] = "ПП НС регистра управления";          //BR
            // The three masks from 65536 to 262144 label the summary bit for the primary
            // converter, loss of power, and loss of the link to it.
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(65536)] = "Общий бит НС от ПП";                //PP
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(131072)] = "Нет питания";                      //Power
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(262144)] = "Нет связи с ПП";                   //Connect
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(524288)] = "НС по расходу: Qs> Qmax";                 //gDL
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1048576)] = "НС по температуре: Т > Tmax или T < Tmin"; //Tlim
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2097152)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin"; //Plim
            // The top two bits, 1073741824 and 2147483648, are gas density calculation failure and
            // the general alarm bit. Together they are the 0xC0000000 value that LoadVersion_2015
            // stores in Modifi_Zc_AlarmsMask.
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1073741824)] = "НС вычисления плотности газа";  //Krs
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2147483648)] = "Общий бит НС";                  //Al

            // Labels for the 32-bit event code, built the same way as the alarm labels. Both mask
            // 1 and mask 134217728 carry an external power text.
            m_ArchiveEventCodesBitsImpl = new string[32];           //Архивный код события
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1)] = "Режим работы от сети";   //Alarm_ExternalPower
            // Masks 16 to 32768 are converter-side events: analog sensor range, register copy
            // mismatch, slave pressure and humidity errors, thermal cleaning, output test and
            // range, pulse weight, and the four digital sensor timeouts.
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16)] = "ПП: напр./ток ДД равен minerr-minили max-maxerr";   //BE_AnlErr
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(32)] = "ПП: несовпадение 1-й копии REGиз 3-х";   //BI_Reg
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(64)] = "ПП: ошибка в записанном ведомом давлении";   //BI_Pbar
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(128)] = "ПП: ошибка в записанной ведомой влажности";   //BI_Wbar
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(256)] = "ПП: работает термоочистка";   //BI_Terminit
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(512)] = "ПП: токовый выход в тестовом режиме";   //BI_AnlTest
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1024)] = "ПП: расход вне диапазона токового выхода (Qmin_curr…Qmax_curr)";   //BE_AnlErr  Qst
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2048)] = "ПП: мало значение веса импульса (генерируются пачки импульсов)";   //BE_FrqErr
            
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(4096)] = "ПП: цифровой ДД не отвечает";   //BE_UART_RS485_DGA_overtime
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(8192)] = "ПП: цифровой датчик №2 не отвечает";   //BE_UART_RS485_DGA2_overtime
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16384)] = "ПП: цифровой датчик №3 не отвечает";   //BE_UART_RS485_DGA3_overtime
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(32768)] = "ПП: цифровой датчик №4 не отвечает";   //BE_UART_RS485_DGA4_overtime

            // LoadVersion_2015 assigns these two slots again with the same texts for firmware ids
            // from C_VER_4_02 up.
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1048576)] = "Защита записи параметров включена";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2097152)] = "Расход в диапазоне Qотс < Q < Qmin";    //DL_out  Qotc

            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(4194304)] = "Ошибка LCD";                     //Alarm_Lcd
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(8388608)] = "Ошибка микросхемы часов";        //Alarm_RTC

            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16777216)] = "Низкий уровень напряжения питания"; //Alarm_Battery

            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(67108864)] = "Вскрытие корпуса";              //Alarm_Box_Open
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(134217728)] = "Внешнее питание";              //Alarm_ExternalPower
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(268435456)] = "Ошибка токового выхода";       //DAC_Alarm
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(536870912)] = "Ошибка м/с FLASH";             //Ext_FLASH_Alarm
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1073741824)] = "Ошибка м/с FRAM";             //Ext_FRAM_Alarm

            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2147483648)] = "Общий бит тревог";                 //Alarm_Global

            // The base owns this array. Every slot is cleared first, so only the five labels below
            // are shown until a version load adds more.
            for (int i = 0; i < m_ControlRegisterCodesImpl.Length; i++)
            {
                m_ControlRegisterCodesImpl[i] = null;
            }

            // The masks 8, 1024, 2048, 8192 and 16384 label control-register bits for the pressure
            // sensor type, the frequency/pulse output mode, output 2 duplication, and enabling the
            // frequency/pulse and current outputs.
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(8)] = "тип датчика давления: 0 - абсолютный, 1 - избыточный";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(1024)] = "Режим работы ЧИ выходов: 0 - частотный, 1 - импульсный";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(2048)] = "Режим дублирования ЧИ выхода 2: 0 - работает независимо, 1 - дублирует ЧИ выход 1";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(8192)] = "вкл. частотный/импульсный выход";
            m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(16384)] = "вкл. токовый выход";
        }

        /// <summary>
        /// Drops the references to variables from a previous load so that LoadVersion_2015 can
        /// rebuild groups without leftovers. Base state is reset first, then this device's defaults
        /// are set.
        /// </summary>
        protected override void ResetVariablesToNull()
        {
            base.ResetVariablesToNull();
            // Sensor availability mask for this device is the value 2.
            m_MaskOfSensorsPTavailable = 2;
            // Both alarm masks are set to all ones here. LoadVersion_2015 narrows them right after
            // it calls this method, so they must be set after the reset.
            Modifi_C0_AlarmsMask = uint.MaxValue;
            Modifi_Zc_AlarmsMask = uint.MaxValue;

            //----------------------текущие значения---------------------
            m_Cv_Flow_Std = null;
            // m_Cv_Ta_C and m_Cv_Delta_C are not cleared here. LoadVersion_2015 assigns them
            // again. m_Cv_BatteryLevel and m_Cv_CurDencity are never assigned in this class, so
            // they stay null and their auto-update branches are skipped.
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

            m_Var_SerialNumber = null;
            // Var_Pbar is cleared together with the current values. LoadVersion_2015 recreates it
            // in the range settings group.
            Var_Pbar = null;
        }

        /// <summary>
        /// Builds the whole variable model for firmware id ver. Steps: feature switches, reset,
        /// current values, diagnostics, register-label edits, settings groups, then the removal of
        /// excluded addresses and the DontRestore marks. The last two steps run over every group,
        /// including those made by the MakeGroup helpers, so they must stay at the end.
        /// </summary>
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp)
        {
            //Включаем функцию 0x17:
            m_Fun_x17_available = (ver >= C_VER_4_00);

            // From C_VER_4_02 up, control-register bit 16 (0x00010000) is labelled for merging the
            // event journal with the parameter change journal.
            if (ver >= C_VER_4_02)
            {
                m_ControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x00010000)] = "Совмещать журнал событий и журнал изменений параметров";

                m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1048576)] = "Защита записи параметров включена";
                m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2097152)] = "Расход в диапазоне Qотс < Q < Qmin";
            }

            // The modem is always off here, so every m_ModemIsEnabled branch below takes its
            // modem-less path. Modem variables and group 9 are not created, modem addresses are
            // excluded, and modem-related labels and display bits are cleared.
            m_ModemIsEnabled = false;
            // The reset sets both alarm masks to all ones, so the masks below must be assigned
            // after it.
            ResetVariablesToNull();
            // 0x80310000 sets bits 16, 20, 21 and 31. In the alarm labels these are the converter
            // summary bit, the temperature limit, the pressure limit and the general alarm.
            // 0xC0000000 sets bits 30 and 31: density calculation and general alarm.
            Modifi_C0_AlarmsMask = 0x80310000;
            Modifi_Zc_AlarmsMask = 0xC0000000;
            //-------------Текущие значения---------------------------------
            m_CurrentValues = new GroupOfVariables(SegmentCellType.Word, 4, "Текущие значения");
            // Addresses follow the register layout. A 32-bit value takes two word cells, for
            // example 0x00040004 and then 0x00040006, and a 64-bit value takes four, for example
            // 0x0004001A and then 0x0004001E. A new variable must not overlap these spans.
            m_CurrentValues.AddVariable(m_Cv_Flow_Std = new SlaveVar_Float(0x00040000, S_Float32Type, m_InitOptions_Reg, "Расход стандартный", "м³/ч", null));
            m_CurrentValues.AddVariable(m_Cv_T_C = new SlaveVar_Float(0x00040004, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", null));
            m_CurrentValues.AddVariable(m_Cv_Pabs_MPa = new SlaveVar_Float(0x00040006, S_Float32Type, m_InitOptions_Reg, "Давление абсолютное", "МПа", null));
            m_CurrentValues.AddVariable(m_Cv_Ta_C = new SlaveVar_Float(0x00040008, S_Float32Type, m_InitOptions_Reg, "Температура анемометра", "°C", null));
            m_CurrentValues.AddVariable(m_Cv_Delta_C = new SlaveVar_Float(0x0004000A, S_Float32Type, m_InitOptions_Reg, "Разность температур", "°C", null));
            m_CurrentValues.AddVariable(m_Cv_Pizb_MPa = new SlaveVar_Float(0x0004000C, S_Float32Type, m_InitOptions_Reg, "Давление избыточное", "МПа", null));
            // The archive save time and the run and idle times are added without being kept in a
            // field. Nothing later in this class touches them.
            m_CurrentValues.AddVariable(new SlaveVar_DateTime(0x00040010, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время сохранения архива", "yyyy.MM.dd HH:mm:ss"));
            // The current alarm code uses m_ArchiveAlarmCodesBitsImpl for its bit texts, so the
            // constructor must have filled those labels by now.
            m_CurrentValues.AddVariable(m_Cv_AlarmCode = new SlaveVar_Flags(0x00040014, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(0x00040016, S_UInt32Type, m_InitOptions_Reg, "Время работы", "сек", null));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(0x00040018, S_UInt32Type, m_InitOptions_Reg, "Время простоя", "сек", null));
            m_CurrentValues.AddVariable(new SlaveVar_Integer(0x0004001A, S_UInt64Type, m_InitOptions_Reg, "Серийный номер", null, "X16"));
            m_CurrentValues.AddVariable(m_Var_SerialNumber = new SlaveVar_Integer(0x0004001E, S_UInt32Type, m_InitOptions_Reg, "Заводской номер", null, null));
            m_CurrentValues.AddVariable(m_Cv_DeviceT_C = new SlaveVar_Float(0x00040020, S_Float32Type, m_InitOptions_Reg, "Температура прибора", "°C", null));         //Температура прибора
            m_CurrentValues.AddVariable(m_Cv_DeviceUsys = new SlaveVar_Integer(0x00040022, S_UInt32Type, m_InitOptions_Reg, "Напряжение питания прибора", "мВ", null)); //Напряжение питания прибора
            m_CurrentValues.AddVariable(m_Cv_Volume_Std = new SlaveVar_Integer(0x00040026, S_UInt32Type, m_InitOptions_Reg, "Стандартный объём", "м³", null)); //Vs, стандартный объём
            m_CurrentValues.AddVariable(m_Cv_VolumeRev_Std = new SlaveVar_Integer(0x0004002A, S_UInt32Type, m_InitOptions_Reg, "Стандартный объём реверсивный", "м³", null)); //Vr, стандартный объём реверсивный
            m_CurrentValues.AddVariable(m_Cv_MassFlowRate = new SlaveVar_Float(0x00040076, S_Float32Type, m_InitOptions_Reg, "Текущий массовый расход", "кг/ч", null));
            m_CurrentValues.AddVariable(m_Cv_MassSum = new SlaveVar_Integer(0x00040078, S_UInt32Type, m_InitOptions_Reg, "Масса", "кг", null));
            m_CurrentValues.AddVariable(m_Cv_MassSumRev = new SlaveVar_Integer(0x0004007A, S_UInt32Type, m_InitOptions_Reg, "Масса (обр.)", "кг", null));
            // Standard density is kept in a local, so it is never null. The null check before its
            // auto-update options always passes.
            var m_dencity = new SlaveVar_Float(0x0004007C, S_Float32Type, m_InitOptions_Reg, "Плотность при С.У.", "кг/м³", null);
            m_CurrentValues.AddVariable(m_dencity);

            // The current events and alarms word shares m_ArchiveEventCodesBitsImpl with the
            // archive, so relabelling a bit changes both views.
            m_CurrentValues.AddVariable(m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(0x0004007E, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl));

            #region Модем
            if (m_ModemIsEnabled)
            {
                m_CurrentValues.AddVariable(new SlaveVar_Flags(0x00040080, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленное состояние событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
                m_CurrentValues.AddVariable(new SlaveVar_Flags(0x00040082, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленные изменения состояний событий и тревог с момента последнего выхода на связь", 0, m_ArchiveEventCodesBitsImpl));
                m_CurrentValues.AddVariable(new SlaveVar_DateTime(0x00040084, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата и время последнего успешного выхода на связь", "yyyy.MM.dd HH:mm:ss"));
                m_CurrentValues.AddVariable(new SlaveVar_IPAddress(0x00040089, SlaveVar_IPAddress.ValueTypes.IpV4, "Собственный IP-адрес"));     //себ ип адрес
                m_CurrentValues.AddVariable(new SlaveVar_Integer(0x0004008B, S_UInt16Type, m_InitOptions_Reg, "Версия модема", "", null)); //версия
                m_CurrentValues.AddVariable(new SlaveVar_Enums(0x0004008C, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Состояние SIM", 0, m_StatusSIM));
                m_CurrentValues.AddVariable(new SlaveVar_Flags(0x0004008D, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленное состояние НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
                m_CurrentValues.AddVariable(new SlaveVar_Flags(0x0004008F, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Накопленные изменения НС с момента последнего выхода на связь", 0, m_ArchiveAlarmCodesBitsImpl));
                m_CurrentValues.AddVariable(new SlaveVar_Integer(0x00040091, S_UInt32Type, m_InitOptions_Reg, "Общее кол-во попыток подключения", null, null));
                m_CurrentValues.AddVariable(new SlaveVar_Integer(0x00040093, S_UInt32Type, m_InitOptions_Reg, "Кол-во неудачных попыток подключения", null, null));
            }
            #endregion

            SlaveVar_Integer varVolSumSTD, varMassSumSTD;
            // 64-bit accumulated standard volume in litres and mass in grams. They are registered
            // for the accumulator table and the header.
            m_CurrentValues.AddVariable(varVolSumSTD = new SlaveVar_Integer(0x00040097, S_UInt64Type, m_InitOptions_Reg, "Накопленный стандартный объём", "л", null));
            m_CurrentValues.AddVariable(varMassSumSTD = new SlaveVar_Integer(0x0004009B, S_UInt64Type, m_InitOptions_Reg, "Накопленная масса", "г.", null));

            // Millisecond time mark for the accumulated volume and mass. It is hidden from view
            // but still read and auto-updated.
            SlaveVar_Integer varSCALED_TIME_START = new SlaveVar_Integer(0x0004009F, S_UInt64Type, m_InitOptions_Reg, "Метка времени для объёма и массы", "мс", null);
            m_CurrentValues.AddVariable(varSCALED_TIME_START);
            varSCALED_TIME_START.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

            // The current values group is set with (true, false), as are diagnostics and archive
            // records. The settings groups below use (true, true).
            m_CurrentValues.SetReadWriteAccess(true, false);
            GroupsOfVariables.Add(m_CurrentValues);

            // These three auto-update entries all take 100 as their last argument, apart from the
            // sequential numbers given to the variables that follow.
            varVolSumSTD.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolSt_L, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
            varMassSumSTD.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassSum_Gr, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);
            varSCALED_TIME_START.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolSt_TS1, AutoUpdateAppEnum.AU_AccTable | AutoUpdateAppEnum.AU_Header, null, 100);

            // D_Channel numbers the auto-updated current values in the order they are assigned.
            // Traced through: Qst 0, T 1, Pabs 2, Ta 3, ΔT 4, Pizb 5, Vs 6, Vs reverse 7, alarm
            // code 8, alarms/warnings 9. Battery is skipped because it is null. Then device
            // temperature 10, supply voltage 11, mass flow 12, mass 13, reverse mass 14, with
            // current density skipped, and standard density 15. Moving or adding one conditional
            // entry shifts every later number.
            int D_Channel = 0;
            m_Cv_Flow_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Qst, AutoUpdateAppEnum.AU_All, "G6", D_Channel++);
            m_Cv_T_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_T_C, AutoUpdateAppEnum.AU_All, "N2", D_Channel++);
            m_Cv_Pabs_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Pabs_MPA, AutoUpdateAppEnum.AU_All, "N3", D_Channel++);
            m_Cv_Ta_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Ta_C, AutoUpdateAppEnum.AU_All, "N3", D_Channel++);
            m_Cv_Delta_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Delta_C, AutoUpdateAppEnum.AU_All, "N3", D_Channel++);
            // Excess pressure and the two volumes use AU_WithoutUserView, unlike the AU_All
            // entries around them.
            m_Cv_Pizb_MPa.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Pizb, AutoUpdateAppEnum.AU_WithoutUserView, "N3", D_Channel++);
            m_Cv_Volume_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolSt, AutoUpdateAppEnum.AU_WithoutUserView, null, D_Channel++);

            if (m_Cv_VolumeRev_Std != null)
            {
                m_Cv_VolumeRev_Std.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_VolStRev, AutoUpdateAppEnum.AU_WithoutUserView, null, D_Channel++);
            }

            m_Cv_AlarmCode.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_AlarmCode, AutoUpdateAppEnum.AU_All, null, D_Channel++);
            // Alarms and warnings go only to the header and the user view.
            m_Cv_AlarmsAndWarnings.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_AlarmsWarnings,  AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView, null, D_Channel++);
            if (m_Cv_BatteryLevel != null)
            { //отображать пользователю, не отображать в шапке
                m_Cv_BatteryLevel.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_BatLevel, AutoUpdateAppEnum.AU_UserView, null, D_Channel++);
            }
            m_Cv_DeviceT_C.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_DeviceT, AutoUpdateAppEnum.AU_All, "N1", D_Channel++);
            m_Cv_DeviceUsys.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_Usys, AutoUpdateAppEnum.AU_All, null, D_Channel++);
            m_Cv_MassFlowRate.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassFlow, AutoUpdateAppEnum.AU_All, null, D_Channel++);
            m_Cv_MassSum.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassSum, AutoUpdateAppEnum.AU_All, null, D_Channel++);
            if (m_Cv_MassSumRev != null)
            {
                m_Cv_MassSumRev.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_MassSumRev, AutoUpdateAppEnum.AU_All, null, D_Channel++);
            }

            if (m_Cv_CurDencity != null)
            {
                m_Cv_CurDencity.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_CurDencity, AutoUpdateAppEnum.AU_WithoutUserView, "N4", D_Channel++);
            }
            if (m_dencity != null)
            {
                m_dencity.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(S_ShortName_StdDencity, AutoUpdateAppEnum.AU_WithoutUserView, "N4", D_Channel++);
            }
            //-------------Диагностические параметры---------------------------------

            m_DiagnosticValues = new GroupOfVariables(SegmentCellType.Word, 4, "Диагностические параметры");
            // Averaged anemometer voltage, current, power, resistance and temperature, then delta
            // and the pressure sensor readings, at consecutive two-word addresses from 0x0004002C
            // to 0x0004003E.
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x0004002C, S_Float32Type, m_InitOptions_Reg, "Напряжение на анемометре усреднённое", "В", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x0004002E, S_Float32Type, m_InitOptions_Reg, "Ток анемометра усреднённый", "мА", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x00040030, S_Float32Type, m_InitOptions_Reg, "Мощность анемометра усреднённая", "мВт", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x00040032, S_Float32Type, m_InitOptions_Reg, "Сопротивление анемометра усреднённое", "Ом", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x00040034, S_Float32Type, m_InitOptions_Reg, "Температура анемометра усреднённая", "°С", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x00040036, S_Float32Type, m_InitOptions_Reg, "Дельта усреднённая", "°С", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x00040038, S_Float32Type, m_InitOptions_Reg, "Ток ДД", "мА", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x0004003A, S_Float32Type, m_InitOptions_Reg, "Напряжение ДД", "В", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x0004003C, S_Float32Type, m_InitOptions_Reg, "Давление газа избыточное", "МПа", null));
            m_DiagnosticValues.AddVariable(new SlaveVar_Float(0x0004003E, S_Float32Type, m_InitOptions_Reg, "Давление газа абсолютное", "МПа", null));
            m_DiagnosticValues.SetReadWriteAccess(true, false);
            GroupsOfVariables.Add(m_DiagnosticValues);

            // Bit mask with value 1 for the reverse flow bit, kept by the base.
            MaskOfReverseFlowBit = 1;

            #region РУ
            // Control-register bit 31, clock recovery from the archive, is labelled only for the
            // Developer application. Elsewhere it is null and hidden.
            m_ControlRegisterCodesImpl[31] = (m_Applicable != SoftwareApplicationEnum.Developer) ? (null) : ("(Р) вкл. Восстановление часов из архива");

            // These technological arrays come from the base. Each one is null-checked before bit 2
            // and bit 21 are cleared.
            if (m_TechnoControlRegisterCodesImpl != null)
            {
                //БИТ 2
                m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(2)] = null;
            }
            if (m_TechnoDisplaysMask != null)
            {
                //БИТ 21
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(2097152)] = null;
            }

            if (!m_ModemIsEnabled)
            {
                if (m_TechnoControlRegisterCodesImpl != null)
                {
                    //Если нет модема, не доступен перезапуск модема:
                    m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(1 << 1)] = null;
                    m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(1 << 2)] = null;
                    m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(1 << 26)] = null;
                    m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(1 << 28)] = null;
                }
                //Эти битовые маски варнингов исключены, если нет модема:
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(2)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(64)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(128)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(256)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(512)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(32768)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(131072)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(2097152)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(4194304)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(16777216)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(33554432)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(67108864)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(134217728)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(268435456)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(536870912)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(1073741824)] = null;
                m_TechnoDisplaysMask[SlaveDevice_v3.GetFlagIndex(2147483648)] = null;

                // Entry 2 of the data-group table covers exchange parameters and is cleared when
                // there is no modem.
                if (table_8_4_MaskOfDataGroups != null)
                {
                    //Это ответы про параметры обмена с ГСМ
                    table_8_4_MaskOfDataGroups[2] = null;
                }
            }
            #endregion

            #region Группы уставок
            //Группа уставок 1: "Общие"
            MakeGroup_CommonSettings(ver, m_Applicable);

            //Группа уставок 2: "LF"
            MakeGroup_FreqOutSettings(ver, m_Applicable, 0);

            //Группа уставок 3: "HF"
            MakeGroup_FreqOutSettings(ver, m_Applicable, 1);

            //Группа уставок 4: "Анл (mA)"
            MakeGroup_CurrentOutSettings(ver, m_Applicable);

            //Группа уставок 7: "BlueTooth"
            MakeGroup_BluetoothSettings(ver, m_Applicable);

            //Группа уставок 8: "Технологическая"
            MakeGroup_TechnologicGrpSettings(ver, m_Applicable);

            if (m_ModemIsEnabled)
            {
                //Группа уставок 9
                MakeGroup_ConnectionsSettings(ver, m_Applicable);
            }

            //Группа уставок пользователя 1 "Диапазоны"
            m_DiapSettings = new GroupOfVariables(SegmentCellType.Word, 3, "Диапазоны");
            m_DiapSettings.SetReadWriteAccess(true, true);
            m_DiapSettings.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            // Flow limits, cutoff, contract values, critical temperature and pressure limits, in
            // consecutive two-word cells from 0x00031800.
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031800, S_Float32Type, m_InitOptions_Reg, "Мин. стандартный расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031802, S_Float32Type, m_InitOptions_Reg, "Макс. стандартный расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031804, S_Float32Type, m_InitOptions_Reg, "Отсечка по расходу", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031806, S_Float32Type, m_InitOptions_Reg, "Договорной стандартный расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031808, S_Float32Type, m_InitOptions_Reg, "Договорной мин. расход", "м³/ч", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x0003180A, S_Float32Type, m_InitOptions_Reg, "Минимальная критическая температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x0003180C, S_Float32Type, m_InitOptions_Reg, "Максимальная критическая температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x0003180E, S_Float32Type, m_InitOptions_Reg, "Договорная температура", "°C", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031810, S_Float32Type, m_InitOptions_Reg, "Минимальное критическое давление", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031812, S_Float32Type, m_InitOptions_Reg, "Максимальное критическое давление", "МПа", null));
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00031814, S_Float32Type, m_InitOptions_Reg, "Договорное давление", "МПа", null));
            // Barometric pressure takes the group's cell store type and gets its own read/write
            // access before it is added. It is also kept in Var_Pbar for other code.
            Var_Pbar = new SlaveVar_Float(0x00031816, S_Float32Type, m_InitOptions_Reg, "Барометрическое давление", "МПа", null);
            Var_Pbar.CellStoreType = m_DiapSettings.CellStoreType;
            Var_Pbar.SetReadWriteAccess(true, true);
            m_DiapSettings.AddVariable(Var_Pbar);
            m_DiapSettings.AddVariable(m_Var_PulseWidth = new SlaveVar_Float(0x00031818, S_Float32Type, m_InitOptions_Reg, "Вес импульса", "м³/Имп", null));
            // Contract density sits at 0x00033002, outside the 0x000318xx run, but belongs to this
            // group.
            m_DiapSettings.AddVariable(new SlaveVar_Float(0x00033002, S_Float32Type, m_InitOptions_Reg, "Договорная плотность", "кг/м³", null));
            // Settings database identifier 4. In GetIdentifierOfSettingsDB_Text index 4 is the
            // "range settings" text.
            m_DiapSettings.SetIdentifierOfSettingsDB(4, null);
            GroupsOfVariables.Add(m_DiapSettings);

            //Группа уставок для пользователя 2 "Самоочистка"
            GroupOfVariables m_DiapSettings_User_2 = new GroupOfVariables(SegmentCellType.Word, 3, "Самоочистка");
            m_DiapSettings_User_2.SetReadWriteAccess(true, true);
            m_DiapSettings_User_2.PasswordVariableForWriteGroup = writeParamsPasswordVar;

            m_DiapSettings_User_2.AddVariable(new SlaveVar_Integer(0x0003181A, S_UInt32Type, m_InitOptions_Reg, "Период самоочистки", "с", null));
            m_DiapSettings_User_2.AddVariable(new SlaveVar_Float(0x0003181C, S_Float32Type, m_InitOptions_Reg, "Температура самоочистки", "°C", null));
            m_DiapSettings_User_2.AddVariable(new SlaveVar_Integer(0x0003181E, S_UInt32Type, m_InitOptions_Reg, "Время нагрева/очистки", "с", null));
            m_DiapSettings_User_2.AddVariable(new SlaveVar_Integer(0x00031820, S_UInt32Type, m_InitOptions_Reg, "Время остывания", "с", null));

            // For a non-producer load, the shared m_ControlRegArray is rewritten in place so that
            // only bit 18, the anemometer self-cleaning function, has a label. The change stays in
            // the field, so the full bit labels are gone for any later load on this instance.
            if (!OnlyForProducer)
            {
                #region RU для группы Самоочистка
                for (int i = 0; i < m_ControlRegArray.Length; i++)
                {
                    if (i == 18)
                        m_ControlRegArray[i] = "Функция самоочистки анемометра";
                    else
                        m_ControlRegArray[i] = null;
                }
                // Both branches put a flags variable at 0x00031822. They differ only in name and
                // in which labels the array holds at this point.
                m_DiapSettings_User_2.AddVariable(new SlaveVar_Flags(0x00031822, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Самоочистка", m_ControlRegArray));
                #endregion
            }
            else
            {
                // Producer builds keep all 32 constructor labels and show the variable as the
                // converter control register.
                m_DiapSettings_User_2.AddVariable(new SlaveVar_Flags(0x00031822, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Регистр управления ИСП", m_ControlRegArray));
            }
            GroupsOfVariables.Add(m_DiapSettings_User_2);

            //Группа уставок для пользователя 3 "Пароли"
            MakeGroup_ManagePasswords(ver, swApp, false);

            //Группа уставок 5 "Тестирование работы прибора"
            MakeGroup_DeviceTesting(ver, swApp);

            // The testing group may or may not create this debug variable, so it is renamed only
            // if it exists.
            if (m_TestPTZ_Debug_Qwork != null)
                m_TestPTZ_Debug_Qwork.Name = "Отладочное значение стандартного расхода";
            #endregion

            #region Исключаем из работы адреса, не используемые в текущей прошивке
            // The autonomous-management register reference is cleared for this device.
            m_Reg_ManageAutonomus = null;

            //Получим список адресов, которые надо исключить, если такие есть в GroupsOfVariables:
            List<uint> varEx = new List<uint>();
            
            // Six settings addresses are always removed from the groups. Three more are removed
            // when there is no modem.
            varEx.Add(0x00031071);
            varEx.Add(0x00031202);
            varEx.Add(0x00031077);
            varEx.Add(0x00031079);
            varEx.Add(0x0003107D);
            varEx.Add(0x0003107B);

            if (!m_ModemIsEnabled)
            {
                varEx.Add(0x00031085);
                varEx.Add(0x0003500A);
                varEx.Add(0x0003500C);
            }

            // Scans every group, including those made by the MakeGroup helpers. Walking each list
            // backwards keeps RemoveAt from skipping the next element. A match compares
            // LinearBeginAddress exactly.
            for (int iii = 0; iii < this.GroupsOfVariables.Count; iii++)
            {
                for (int jij = GroupsOfVariables[iii].VariablesCount - 1; jij >= 0; jij--)
                {
                    if (varEx.Contains(GroupsOfVariables[iii].VariablesList[jij].LinearBeginAddress))
                        GroupsOfVariables[iii].VariablesList.RemoveAt(jij);
                }
            }
            #endregion

            #region Параметры, которые не восстанавливаются
            // Addresses whose values are excluded from restoring saved settings. 0x00031077 and
            // 0x00031202 were removed above, so the mark cannot reach them.
            SortedSet<uint> varDontRestore = new SortedSet<uint>();

            varDontRestore.Add(0x00031014);
            varDontRestore.Add(0x00031065);
            varDontRestore.Add(0x00031075);
            varDontRestore.Add(0x00031077);
            varDontRestore.Add(0x00031200);
            varDontRestore.Add(0x00031201);
            varDontRestore.Add(0x00031202);

            // Marks every remaining variable whose begin address is in the set. Nothing is
            // removed, so a forward walk is enough here.
            for (int iii = 0; iii < this.GroupsOfVariables.Count; iii++)
            {
                for (int jij = 0; jij < GroupsOfVariables[iii].VariablesCount; jij++)
                {
                    if (varDontRestore.Contains(GroupsOfVariables[iii].VariablesList[jij].LinearBeginAddress))
                        GroupsOfVariables[iii].VariablesList[jij].SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
                }
            }
            #endregion
        }

        /// <summary>
        /// Supplies the TFG-specific device info report, which also normalizes the reported
        /// firmware version.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new ReportDeviceInfo_BP20_TFG(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Texts indexed by the settings database identifier. Slot 0 is null and slot 4 matches the
        /// range settings group. tryAfter is always false.
        /// </summary>
        internal override string[] GetIdentifierOfSettingsDB_Text(out bool tryAfter)
        {
            tryAfter = false;
            return new string[] { null, "Общие", "Сигнальные выходы", "Выход на связь", "Настройки диапазонов" };
        }

        #region Переменные

        /// <summary>
        /// The short name is internal because the report class compares the reported device id with
        /// it.
        /// </summary>
        private const string C_DeviceName = "Расходомер-счётчик газа 'TFG' (ВР-20)";
        internal const string C_DeviceNameShort = "TFG ВР-20";
        /// <summary>
        /// Identifier passed to the base constructor with the two names.
        /// </summary>
        private const string C_DeviceGuidStr = "209F7DE2-91B0-41DC-B67E-58AEC169697A";

        //Опция: 1 - Вкл. модем,  0 - Выкл. модем
        protected bool m_ModemIsEnabled;

        /// <summary>
        /// Control-register bit labels shared by reference with the flags variable at 0x00031822.
        /// </summary>
        private string[] m_ControlRegArray;

        /// <summary>
        /// Gas-mix calculators as pairs of display name and id. The ids "0" to "3" are what
        /// GetVariables_ByCalcId and IsFullParts compare against.
        /// </summary>
        private static readonly KeyValuePair<string, string>[] m_NewGasCalcs_328 = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string, string>("ГОСТ 31369", "0"),
            new KeyValuePair<string, string>("ГСССД МР-113", "1"),
            new KeyValuePair<string, string>("Воздух", "2"),
            new KeyValuePair<string, string>("TFG", "3")
        };
        #endregion

        #region Событий
        /// <summary>
        /// Day and month event journals, returned for firmware ids below C_VER_4_03.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents = new EventTypeEnum[]
        {
            EventTypeEnum.SettingsAndAlarms_ByDay,
            EventTypeEnum.SettingsAndAlarms_ByMonth
        };
        /// <summary>
        /// Change and alarm journals read by date, returned from C_VER_4_03 up.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 = new EventTypeEnum[]
        {
            EventTypeEnum.Changes_ByDateTime,
            EventTypeEnum.Alarms_ByDateTime
        };
        #endregion

        #region Архивов
        //Поддерживаемые прибором архивы
        protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[]
        {
            ArchiveTypeEnum.Hour,
            ArchiveTypeEnum.Day
        };
        #endregion

        internal static readonly string S_ShortName_Ta_C = "Tа, °C";
        internal static readonly string S_ShortName_Delta_C = "∆T, °C";

        /// <summary>
        /// Anemometer temperature and temperature difference. LoadVersion_2015 assigns them and
        /// numbers them 3 and 4 for auto-update.
        /// </summary>
        internal SlaveVar_Float m_Cv_Ta_C;
        internal SlaveVar_Float m_Cv_Delta_C;

        #region IHasGasMix_v2 Members

        private const string C_GMCALC_VOBBE = "ГОСТ 31369";
        private const string C_GMCALC_GSSSD = "ГСССД МР-113";
        private const string C_GMCALC_AIR = "Воздух";
        private const string C_GMCALC_TFG = "TFG";

        /// <summary>
        /// Both masks start as all ones, are set to all ones again by ResetVariablesToNull, and are
        /// narrowed in LoadVersion_2015.
        /// </summary>
        protected uint Modifi_C0_AlarmsMask = 0xFFFFFFFF;
        protected uint Modifi_Zc_AlarmsMask = 0xFFFFFFFF;
        #endregion

        #region Диагностика
        //Кастомизация диагностики:
        internal class ReportDeviceInfo_BP20_TFG : ReportDeviceInfo_VK_ReportServerId
        {
            /// <summary>
            /// Adds nothing to the base constructor; the custom part is SetVersion.
            /// </summary>
            public ReportDeviceInfo_BP20_TFG(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, trBeginCallback, trDoneCallback, tag) { }

            /// <summary>
            /// Clears any earlier map detection, then passes the version on only when the device id
            /// equals the TFG short name. For any other id the base is not called, so detection
            /// stays null.
            /// </summary>
            protected override void SetVersion(string deviceID, string nmzver, string mzver)
            {
                m_ParamsMapVersionDetected = null;

                if (deviceID == C_DeviceNameShort)
                {
                    // Pads the minor part to two digits: "4.3" becomes "4.03", in line with the
                    // keys in the firmware list. Other strings, including "4.03" itself, pass
                    // through unchanged.
                    if (nmzver == "4.3")
                        nmzver = "4.03";
                    if (nmzver == "4.5")
                        nmzver = "4.05";
                    if (nmzver == "4.6")
                        nmzver = "4.06";
                    //Номер прошивки дополняется до 4 символов:
                    base.SetVersion(deviceID, nmzver, mzver);
                }
            }
        }

        /// <summary>
        /// The gas-mix editor writes under the same password variable as the settings groups.
        /// </summary>
        ASlaveVariable IHasGasMix_v2.PasswordVariableRef { get { return writeParamsPasswordVar; } }
        /// <summary>
        /// Always the fixed four-calculator table, whatever the firmware.
        /// </summary>
        KeyValuePair<string, string>[] IHasGasMix_v2.AvailableCalculators { get { return m_NewGasCalcs_328; } }
        ASlaveVariable IHasGasMix_v2.SelectedCalculatorIdVariableRef { get { return m_SelectedGasMixCalculatorIdVariable; } }

        /// <summary>
        /// Список параметров, доступных прибору в зависимости от выбранного метода расчёта смеси
        /// </summary>
        /// <param name="calcId"></param>
        /// <returns></returns>
        IList<ASlaveVariable> IHasGasMix_v2.GetVariables_ByCalcId(string calcId)
        {
            // Builds a new list on each call. The four ids are distinct, so at most one branch
            // adds anything: 16 variables for "0", 15 for "1" (including humidity), 4 for "2" and
            // 13 for "3". Any other id returns an empty list.
            List<ASlaveVariable> res = new List<ASlaveVariable>();

            if (calcId == m_NewGasCalcs_328[0].Value)
            {
                res.Add(m_GasMix_Metan);
                res.Add(m_GasMix_Etan);
                res.Add(m_GasMix_Propan);
                res.Add(m_GasMix_ButanN);
                res.Add(m_GasMix_ButanI);
                res.Add(m_GasMix_PentanN);
                res.Add(m_GasMix_PentanI);
                res.Add(m_GasMix_NeoPentan);
                res.Add(m_GasMix_Gexan);
                res.Add(m_GasMix_Hydrogen);
                res.Add(m_GasMix_H2O);
                res.Add(m_GasMix_H2S);
                res.Add(m_GasMix_Helium);
                res.Add(m_GasMix_Azot);
                res.Add(m_GasMix_Oxigen);
                res.Add(m_GasMix_CO2);
            }
            if (calcId == m_NewGasCalcs_328[1].Value)
            {
                res.Add(m_GasMix_Metan);
                res.Add(m_GasMix_Etan);
                res.Add(m_GasMix_Propan);
                res.Add(m_GasMix_ButanN);
                res.Add(m_GasMix_ButanI);
                res.Add(m_GasMix_PentanN);
                res.Add(m_GasMix_PentanI);
                res.Add(m_GasMix_Gexan);
                res.Add(m_GasMix_Geptan);
                res.Add(m_GasMix_H2O);
                res.Add(m_GasMix_H2S);
                res.Add(m_GasMix_Azot);
                res.Add(m_GasMix_Oxigen);
                res.Add(m_GasMix_CO2);
                // Only this calculator includes the humidity variable created in the constructor.
                res.Add(m_GasMix_Humidity);
            }
            if (calcId == m_NewGasCalcs_328[2].Value)
            {
                // The air calculator takes argon, nitrogen and oxygen plus density, rather than a
                // hydrocarbon breakdown.
                res.Add(m_GasMix_Argon);
                res.Add(m_GasMix_Azot);
                res.Add(m_GasMix_Oxigen);
                res.Add(m_GasMix_density);
            }
            if (calcId == m_NewGasCalcs_328[3].Value)
            {
                res.Add(m_GasMix_Metan);
                res.Add(m_GasMix_Etan);
                res.Add(m_GasMix_Propan);
                res.Add(m_GasMix_ButanN);
                res.Add(m_GasMix_ButanI);
                res.Add(m_GasMix_PentanN);
                res.Add(m_GasMix_PentanI);
                res.Add(m_GasMix_NeoPentan);
                res.Add(m_GasMix_Gexan);
                res.Add(m_GasMix_H2S);
                res.Add(m_GasMix_Azot);
                res.Add(m_GasMix_Oxigen);
                res.Add(m_GasMix_CO2);
            }

            // Shrinks the capacity to the number of variables added before the list is returned.
            res.TrimExcess();
            return res;
        }

        /// <summary>
        /// Все доступные параметры для данного метода расчёта смеси заполняются полностью (не могут быть сформированы частично)
        /// </summary>
        /// <param name="calcId"></param>
        /// <returns></returns>
        bool IHasGasMix_v2.IsFullParts(string calcId)
        {
            // Only the air calculator, id "2", allows partial entry. Every other id, unknown ones
            // included, returns true.
            return calcId != m_NewGasCalcs_328[2].Value;
        }

        HighPriorityTask IHasGasMix_v2.GetTaskForApplyChanges(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // No separate apply task is returned. A caller must accept null here.
            return null;
        }
        #endregion

        #region IHasArchivesAndReports_v3 ЭВИ

        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // Data archive info is read with this device's own task type.
            return new MyHPTask_ReadDataArchiveInfo_Uni(this, trBeginCallback, trDoneCallback, tag);
        }

        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        {
            get
            {
                EventTypeEnum[] _SupportedEvents;
                // The journal set depends on the identified firmware id. Below C_VER_4_03 the day
                // and month journals are used, otherwise the date-based change and alarm journals.
                if (UsedFWVersionId >= C_VER_4_03)
                {
                    _SupportedEvents = m_SupportedEvents_after43;
                }
                else
                {
                    _SupportedEvents = m_SupportedEvents;
                }
                return _SupportedEvents;
            }
        }

        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives { get { return m_SupportedArchives; } }

        /// <summary>
        /// Builds a new record layout on every call, so callers each get their own variables. The
        /// group also goes out as recordContainer. The layout covers date, volumes, pressure,
        /// temperature, alarm code, alarm durations, a hidden flags word and masses at fixed
        /// addresses from 0x00032003.
        /// </summary>
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
        {
            recordContainer = null;

            SlaveVar_Integer VSTD, VSTD_REV, m_ArchVolSumStd, m_ArchVolSumStdRev;
            SlaveVar_Float m_ArchTemperature, m_ArchPressureSensor;
            SlaveVar_Flags m_ArchYcodeNS;
            SlaveVar_Integer m_ArchPrTimeNS;

            #region добавление в группу массы и объёма архив
            SlaveVar_Integer m_ArchVol = null;
            SlaveVar_Integer m_ArchVolrev = null;

            // The group is assigned to recordContainer straight away, so the out value is set
            // before any rescaling or flag step below.
            GroupOfVariables g1 = new GroupOfVariables(SegmentCellType.Word, 3, 2);
            recordContainer = g1;

            SlaveVar_DateTime m_ArchDateTime = new SlaveVar_DateTime(0x00032003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время записи", null);
            g1.AddVariables(new ASlaveVariable[] { m_ArchDateTime });

            // Standard, recovered and total volumes, forward then reverse, each a 32-bit integer
            // four words after the last.
            g1.AddVariable(m_ArchVol = new SlaveVar_Integer(0x00032009, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный", measUnitVolume_m3, VolumePrecisionStr));
            g1.AddVariable(VSTD = new SlaveVar_Integer(0x0003200D, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный", measUnitVolume_m3, VolumePrecisionStr));
            g1.AddVariable(m_ArchVolSumStd = new SlaveVar_Integer(0x00032011, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный", "м³", null));
            g1.AddVariable(m_ArchVolrev = new SlaveVar_Integer(0x00032015, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            g1.AddVariable(VSTD_REV = new SlaveVar_Integer(0x00032019, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            g1.AddVariable(m_ArchVolSumStdRev = new SlaveVar_Integer(0x0003201D, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный реверсивный", "м³", null));
            g1.AddVariable(m_ArchPressureSensor = new SlaveVar_Float(0x00032021, S_Float32Type, m_InitOptions_Reg, "Давление", "МПа", "G4"));
            g1.AddVariable(m_ArchTemperature = new SlaveVar_Float(0x00032023, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1"));
            g1.AddVariable(m_ArchYcodeNS = new SlaveVar_Flags(0x00032027, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl));
            // Point count and the alarm-duration counters are 16-bit, one word each, from
            // 0x00032029 to 0x00032039. The duration counters share nsTimeMeasUnitStr, which the
            // rescaling step below relies on.
            g1.AddVariable(new SlaveVar_Integer(0x00032029, S_UInt16Type, m_InitOptions_Reg, "Количество точек", null, null));
            g1.AddVariable(new SlaveVar_Integer(0x0003202A, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС от ПП)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x0003202B, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет питания)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x0003202C, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет связи)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x0003202D, S_UInt16Type, m_InitOptions_Reg, "Время НС (Q > Qmax или Qotc <= Q <= Qmin)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x0003202E, S_UInt16Type, m_InitOptions_Reg, "Время НС (Т > Tmax или T < Tmin)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x0003202F, S_UInt16Type, m_InitOptions_Reg, "Время НС (P > 1.1 * Pmax или P < Pmin)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032030, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vs > Vs max или Vs < Vs min)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032031, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vp > Vp max или Vp < Vp min)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032032, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х01000000)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032033, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х02000000)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032034, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х04000000)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032035, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х08000000)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032036, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х10000000)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032037, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х20000000)", nsTimeMeasUnitStr, null));
            g1.AddVariable(new SlaveVar_Integer(0x00032038, S_UInt16Type, m_InitOptions_Reg, "Время НС (НС по расчёту Ксж)", nsTimeMeasUnitStr, null));
            m_ArchPrTimeNS = new SlaveVar_Integer(0x00032039, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС)", nsTimeMeasUnitStr, null);
            g1.AddVariable(m_ArchPrTimeNS);
            // Archive flags word, later hidden as a system parameter.
            SlaveVar_Flags m_BitCodeArchAlarm = new SlaveVar_Flags(0x0003203A, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl);
            g1.AddVariable(m_BitCodeArchAlarm);
            // Mass values are made first and appended after the flags word, keeping address order
            // from 0x0003203B to 0x00032045.
            SlaveVar_Integer m_MassSum = new SlaveVar_Integer(0x0003203B, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса", "кг", null);
            SlaveVar_Integer m_MassSum_Rev = new SlaveVar_Integer(0x0003203D, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса для реверсивного направления", "кг", null);
            SlaveVar_Integer m_massAverage_arch = new SlaveVar_Integer(0x0003203F, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период", "кг", "N3");
            SlaveVar_Integer m_massAverage_archRev = new SlaveVar_Integer(0x00032041, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период для реверсивного направления", "кг", "N3");
            SlaveVar_Integer m_ArchMassRateStd_1hour = new SlaveVar_Integer(0x00032043, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса", "кг/ч", "N3");
            SlaveVar_Integer m_ArchMassRateStdRev_1hour = new SlaveVar_Integer(0x00032045, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса для реверсивного направления", "кг/ч", "N3");

            g1.AddVariable(m_MassSum);
            g1.AddVariable(m_MassSum_Rev);
            g1.AddVariable(m_massAverage_arch);
            g1.AddVariable(m_massAverage_archRev);
            g1.AddVariable(m_ArchMassRateStd_1hour);
            g1.AddVariable(m_ArchMassRateStdRev_1hour);

            System.Collections.Generic.List<ASlaveVariable> vars3 = g1.VariablesList;
            // Every record variable gets word cell storage and (true, false) access, whatever was
            // set when it was created.
            for (int iii = 0; iii < vars3.Count; iii++)
            {
                vars3[iii].CellStoreType = SegmentCellType.Word;
                vars3[iii].SetReadWriteAccess(true, false);
            }

            // For both supported archive types, one shared linear rescaler with factor 0.001 and
            // offset 0 is attached to the four period volumes and the four mass averages. The
            // total volume and mass sums keep no rescaler.
            if (archiveType == ArchiveTypeEnum.Hour || archiveType == ArchiveTypeEnum.Day)
            {
                Rescaler_Integer_Linear r_1l = new Rescaler_Integer_Linear(0.001m, 0.0m);
                m_ArchVol.MyRescaler = r_1l;
                VSTD.MyRescaler = r_1l;
                m_ArchVolrev.MyRescaler = r_1l;
                VSTD_REV.MyRescaler = r_1l;
                m_massAverage_arch.MyRescaler = r_1l;
                m_massAverage_archRev.MyRescaler = r_1l;
                m_ArchMassRateStd_1hour.MyRescaler = r_1l;
                m_ArchMassRateStdRev_1hour.MyRescaler = r_1l;
            }


            // For every type except Hour, each integer variable whose unit string equals
            // nsTimeMeasUnitStr gets factor 60. For the daily archive that covers all 17
            // alarm-duration counters, m_ArchPrTimeNS included. A new variable given that unit
            // would be rescaled too.
            if (archiveType != ArchiveTypeEnum.Hour)
            {
                Rescaler_Integer_Linear r_06s = new Rescaler_Integer_Linear(60.0m, 0.0m);
                for (int iii = 0; iii < vars3.Count; iii++)
                {
                    if ((vars3[iii] is SlaveVar_Integer) && ((vars3[iii] as SlaveVar_Integer).MeasUnitStr == nsTimeMeasUnitStr))
                    {
                        (vars3[iii] as SlaveVar_Integer).MyRescaler = r_06s;
                    }
                }
            }


            #region "Технические объемы"            
            // Short column tooltips, with a non-breaking space before the unit.
            m_ArchVol.ToolTip = "Vст,\u00A0" + measUnitVolume_m3;
            VSTD.ToolTip = "Vств,\u00A0" + measUnitVolume_m3;
            m_ArchVolSumStd.ToolTip = "Vст,сум,\u00A0" + measUnitVolume_m3;
            m_ArchVolrev.ToolTip = "Vст.обр,\u00A0" + measUnitVolume_m3;
            VSTD_REV.ToolTip = "Vств.обр,\u00A0" + measUnitVolume_m3;
            m_ArchVolSumStdRev.ToolTip = "Vст.обр,сум,\u00A0" + measUnitVolume_m3;

            #endregion

            #region "Технические параметры"
            m_ArchPressureSensor.ToolTip = "Р,\u00A0МПа";
            m_ArchTemperature.ToolTip = "T,\u00A0°C";
            m_ArchYcodeNS.ToolTip = "Код\u00A0НС";
            m_ArchPrTimeNS.ToolTip = "tнс," + nsTimeMeasUnitStr;
            m_MassSum.ToolTip = "Mсум, кг";
            m_MassSum_Rev.ToolTip = "Mсум.обр, кг";
            m_massAverage_arch.ToolTip = "M, кг";
            m_massAverage_archRev.ToolTip = "Mобр,кг";
            m_ArchMassRateStd_1hour.ToolTip = "Mв, кг";
            m_ArchMassRateStdRev_1hour.ToolTip = "Mв.обр,кг";
            #endregion

            #endregion

            #region КО 
            // Report roles: the date marks the record time, volumes and masses are summed,
            // pressure and temperature averaged, the alarm code OR-ed across records and the
            // general alarm duration summed.
            m_ArchDateTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;
            m_ArchVol.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            VSTD.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            m_ArchVolrev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            VSTD_REV.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            m_ArchPressureSensor.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            m_ArchTemperature.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;

            m_ArchYcodeNS.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;
            m_ArchPrTimeNS.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // The mass variables are always created above, so these checks always pass.
            if (m_massAverage_arch != null)
            {
                m_massAverage_arch.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                m_massAverage_archRev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

                m_ArchMassRateStd_1hour.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                m_ArchMassRateStdRev_1hour.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            }

            //Это системный параметр
            m_BitCodeArchAlarm.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

            // Reverse volumes and reverse masses are also flagged for the reverse-flow part of
            // reports.
            m_ArchVolrev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow;
            VSTD_REV.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow;

            if (m_massAverage_arch != null)
            {
                m_massAverage_archRev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow;
                m_ArchMassRateStdRev_1hour.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow;
            }

            #endregion

            return vars3;
        }
        #endregion

        #region Получение задачи для чтения архива
        /// <summary>
        /// Makes one record task per archive step from firstRecDT up to lastRecDT inclusive.
        /// Example: hourly, 10:00 to 12:00, gives three tasks at 10:00, 11:00 and 12:00. If
        /// firstRecDT is after lastRecDT the list is empty, not null.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            List<HighPriorityTask> res = new List<HighPriorityTask>();

            bool outOfBorder = false;
            bool IsFirst = true;
            while (firstRecDT <= lastRecDT && !outOfBorder)
            {
                // Every task gets the same variable list, a timeout argument of 3000 and the
                // caller's tag. Only the first one is marked IsFirstRecord.
                MyHPTask_ReadDataArchRecordImpl tsk = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
                tsk.RequestedRecordDateTime = firstRecDT;
                tsk.IsFirstRecord = IsFirst;

                res.Add(tsk);
                IsFirst = false;

                switch (_ArchRecordType)
                {
                    case ArchiveTypeEnum.Hour:
                        firstRecDT = firstRecDT.AddHours(1); break;
                    case ArchiveTypeEnum.Day:
                        firstRecDT = firstRecDT.AddDays(1);
                        break;
                    case ArchiveTypeEnum.Month:
                        firstRecDT = firstRecDT.AddMonths(1);
                        break;
                    // An unsupported type ends the loop after one task. The whole result then
                    // becomes null rather than a one-item list.
                    default:
                        outOfBorder = true; break;
                }
            }
            if (!outOfBorder) return res;
            else return null;
        }
        #endregion

        #region Показатели
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // Data archives need no preparation task, so null is returned.
            return null;
        }
        #endregion

        #region Получение задачи для чтения ЖС
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // The fw403 task, which takes a date range, is used only for the change journal from
            // C_VER_4_03 up. Every other request, including the alarm journal on newer firmware,
            // gets the older task, which takes only dateBegin.
            HighPriorityTask task = null;
            if (_EventsRecordType == EventTypeEnum.Changes_ByDateTime && UsedFWVersionId >= C_VER_4_03)
            {
                task = new MyHPTask_ReadEventArchiveInfoByDate_fw403(this, _EventsRecordType, ArchiveTypeEnum.NotSet, dateBegin, dateEnd, trBeginCallback, trDoneCallback);
            }
            else
            {
                task = new MyHPTask_ReadEventArchiveInfoByDate(this, _EventsRecordType, dateBegin, trBeginCallback, trDoneCallback);
            }
            // The tag is set after construction because the fw403 constructor has no tag
            // parameter.
            task.Tag = tag;
            return task;
        }
        #endregion

        #region Список задач для чтения ЖС
        /// <summary>
        /// Turns the journal info task into a chain of record tasks. Each new task receives the
        /// previous one as its head, so the order of the list matters. The result is null when the
        /// info task is neither known type or reports no records.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            List<HighPriorityTask> res = null;
            HighPriorityTask headTask = eventArchInfoTaskRef;
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate)
            {
                MyHPTask_ReadEventArchiveInfoByDate ti = eventArchInfoTaskRef as MyHPTask_ReadEventArchiveInfoByDate;
                if (ti != null)
                {
                    // Older journals get one task per record, ToReadRecordsCnt in total.
                    if (ti.ToReadRecordsCnt > 0)
                    {
                        res = new List<HighPriorityTask>((int)ti.ToReadRecordsCnt);
                        for (uint iii = 0; iii < ti.ToReadRecordsCnt; iii++)
                        {
                            Device_BP20Uni.MyHPTask_ReadEventArchiveRecord_Impl tsk = new Device_BP20Uni.MyHPTask_ReadEventArchiveRecord_Impl(headTask);
                            res.Add(tsk);
                            headTask = tsk;
                        }
                    }
                }
            }
            #region каждый таск - блок из 5 записей
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw403)
            {
                MyHPTask_ReadEventArchiveInfoByDate_fw403 ti2 = eventArchInfoTaskRef as MyHPTask_ReadEventArchiveInfoByDate_fw403;
                if (ti2 != null)
                {
                    // Newer journals are read in pages of at most five records over the range from
                    // the first index to first plus quantity, end excluded. Example: first 10 and
                    // quantity 12 give pages 10–15, 15–20 and 20–22, so three tasks.
                    if (ti2.m_QuantityOfRecords != 0)
                    {
                        res = new List<HighPriorityTask>(ti2.m_QuantityOfRecords);
                        int iii = ti2.m_FirstIndexOfSubDiapazon;
                        int jij = iii + ti2.m_QuantityOfRecords;
                        int nexttt = 0;
                        int ssss = 0;
                        while (iii < jij)
                        {
                            ssss = jij - iii;
                            int step = 5;//размер страницы ЖС при чтении
                            if (ssss > step)
                                ssss = step;
                            nexttt = iii + ssss;
                            Device_BP20Uni.MyHPTask_ReadEventArchiveRecord_Impl_fw43 tsk = new Device_BP20Uni.MyHPTask_ReadEventArchiveRecord_Impl_fw43(headTask, iii, nexttt);
                            res.Add(tsk);
                            headTask = tsk;
                            iii = nexttt;
                        }
                    }
                }
            }
            #endregion
            // null, not an empty list, when nothing is to be read.
            return res;
        }
        #endregion  
    }
}
