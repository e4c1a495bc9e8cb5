/*
 * Describes a flow meter to the polling framework and reads its archives and event journal.
 * LoadVersion_2015 builds three register groups: read-only current values, settings and ranges.
 * Writes to settings and ranges depend on the application mode and are tied to a write-only
 * password variable, and those two groups also fill SettingsVarsList. The nested archive task
 * first writes a channel/type word and a requested timestamp into a request window, then reads the
 * selected record back in subgroups. The nested event task reads summary info, writes a record
 * index and decodes the returned record. The interface methods queue these tasks, and
 * BeginReadNextArchiveRecord reuses the task stored by BeginReadFirstArchiveRecord, so the
 * first-read call must come before any next-read call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using GALDELIX.DataIO.SlaveDevices;


namespace GALDELIX.DataIO.SlaveDevices.RS2M
{
    /// <summary>
    /// Класс для работы с устройствами Расходомер РС2М для жидкости
    /// </summary>
    internal class Device_RS2M_VRG : SlaveDevice_UniModbus, IHasArchivesAndReports
    {
        #region Константы (идентификация устройства по XML-адаптеру).

        /// <summary>
        /// Both constants go to the base constructor together with the short name and the code 100,
        /// which is also the version code of the single entry in mp_SupportedFWVersions.
        /// </summary>
        internal const string C_DeviceName = "Расходомер жидкости";
        internal const string C_DeviceGuidStr = "A4252E7A-92DF-4ED7-A036-C0CE74FDDC55";

        #endregion


        #region //static fields and properties //protected fields and properties //internal fields and properties



        #region Описание типов переменных
        /// <summary>
        /// Shorthand for the value types and byte orders used by every variable declaration in this
        /// file, including the nested task classes, which reach them either unqualified or through
        /// Device_RS2M_VRG.
        /// </summary>
        static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;
        static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
        static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;
        static readonly SlaveVar_Float.ValueTypes S_Float64Type = SlaveVar_Float.ValueTypes.Float64;
        /// <summary>
        /// One byte order per width: UInt16 values use S_BytesOrder16, 32-bit values use
        /// S_BytesOrder32 and 64-bit values use S_BytesOrder64. Each register is one Word cell, so
        /// a 32-bit value takes two addresses and a 64-bit value four; for example Volume at
        /// 0x32009 and Vvost at 0x3200D are four apart.
        /// </summary>
        static readonly BytesOrder S_BytesOrder16 = BytesOrder.BE2_21;
        static readonly BytesOrder S_BytesOrder32 = BytesOrder.BE4_4321;
        static readonly BytesOrder S_BytesOrder64 = BytesOrder.BE8_87654321;
        /// <summary>
        /// Bundles the Word cell type with the same three byte orders for the SlaveVar_DateTime
        /// constructors, which take an options object instead of a single order. Every DT_AKO
        /// date/time declared here spans seven registers: the requested archive date at 0x32002 is
        /// followed by Volume at 0x32009, and the summary first-record date at 0x2102 by the
        /// last-record date at 0x2109.
        /// </summary>
        static readonly SlaveVariableInitOptions m_InitOptions_Reg = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);
        #endregion Описание типов переменных

        /// <summary>
        /// Created in LoadVersion_2015 as a write-only string and set as
        /// PasswordVariableForWriteGroup on both the settings and the ranges group; it is not added
        /// to any group itself.
        /// </summary>
        protected ASlaveVariable m_PasswordOfProvider;
        /// <summary>
        /// These three references are assigned while the settings group is built in
        /// LoadVersion_2015 and stay null until that method has run.
        /// </summary>
        internal SlaveVar_DateTime Var_DeviceCurrentDateTime;
        internal SlaveVar_Integer Var_ContractHour;
        internal SlaveVar_Integer Var_DeviceChannels;

        #endregion //static fields and properties //protected fields and properties //internal fields and properties


        #region ЗАГРУЗКА ОПИСАНИЯ ПЕРЕМЕННЫХ ПО ВАРИАНТАМ ВЕРСИЙ ПО

        /// <summary>
        /// Версия ПО: "РС2М 1.0"
        /// </summary>
        protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
        {   // Текущие значения
            // curVar holds the variable just added, so that AutoUpdateOptions can be set on it on
            // the next line.
            ASlaveVariable curVar = null;
            // Addresses carry the segment in the high 16 bits and the register offset in the low
            // 16 bits; 0x40000 gives segment 4, offset 0.
            uint tmpBaseOffsetAddr = 0x40000;

            // The shift extracts the segment for the group: 0x40000 >> 16 = 4. Every variable
            // below adds its offset to the same base, so the group stays inside one segment.
            GroupOfVariables tmpGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(tmpBaseOffsetAddr >> 16), "Текущие значения");
            // Float32 values take two registers each, so flow, speed, the two temperatures and
            // pressure sit at offsets 0x000, 0x002, 0x004, 0x006 and 0x008. The two alarm codes
            // and the two timers that follow are UInt32 and also step by two.
            tmpGroup.AddVariable(curVar = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x000), S_Float32Type, S_BytesOrder32, "Расход", "м³/ч"));
            // The caption and the optional format string ("N2" here, two decimals) are passed to
            // SlaveVariable_AutoUpdateOptions; only the variables given such options get them, and
            // the run and idle timers at 0x00C and 0x00E get none.
            curVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Расход, м³/ч", AutoUpdateAppEnum.AU_WithoutUserView, "N2");
            tmpGroup.AddVariable(curVar = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x002), S_Float32Type, S_BytesOrder32, "Скорость", "м/с"));
            curVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Скорость, м/с", AutoUpdateAppEnum.AU_WithoutUserView);
            tmpGroup.AddVariable(curVar = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x004), S_Float32Type, S_BytesOrder32, "Температура внутренняя", "°C"));
            curVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Tвнутр., °C", AutoUpdateAppEnum.AU_WithoutUserView);
            tmpGroup.AddVariable(curVar = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x006), S_Float32Type, S_BytesOrder32, "Температура внешняя", "°C"));
            curVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Твнеш., °C", AutoUpdateAppEnum.AU_WithoutUserView);
            tmpGroup.AddVariable(curVar = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x008), S_Float32Type, S_BytesOrder32, "Давление", "МПа"));
            curVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("P, МПа", AutoUpdateAppEnum.AU_WithoutUserView);
            // The alarm code is shown as "X8", eight hex digits, which matches the 32 bits of a
            // UInt32 register pair.
            tmpGroup.AddVariable(curVar = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x00A), S_UInt32Type, S_BytesOrder32, "Код НС ПП", null, "X8"));
            curVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Код НС ПП", AutoUpdateAppEnum.AU_WithoutUserView);
            // curVar is reassigned here and on the next line without setting AutoUpdateOptions, so
            // the two timers are declared without those options.
            tmpGroup.AddVariable(curVar = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x00C), S_UInt32Type, S_BytesOrder32, "Время работы", "сек"));
            tmpGroup.AddVariable(curVar = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x00E), S_UInt32Type, S_BytesOrder32, "Время простоя", "сек"));
            tmpGroup.AddVariable(curVar = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x010), S_UInt32Type, S_BytesOrder32, "Код НС РШ", null, "X8"));
            // The second alarm code, at offset 0x010 (registers 0x40010–0x40011), ends the
            // current-values group.
            curVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Код НС РШ", AutoUpdateAppEnum.AU_WithoutUserView);
            // Current values can be read but not written, in every application mode.
            tmpGroup.SetReadWriteAccess(true, false);
            GroupsOfVariables.Add(tmpGroup);

            {//Пароль поставщика
                // The password shares base 0x31000 with the settings group, whose first variable
                // starts at offset 0x00A. If the length 20 counts ASCII characters stored two per
                // Word, the string fills registers 0x31000–0x31009 and ends right where the
                // settings start.
                uint passwordOfProviderStartOffsetAddr = 0x31000;
                //Для установки нового пароля - необходимо записать в эту переменную желаемый пароль, затем нажать на кнопку "Записать пароль".
                m_PasswordOfProvider = new SlaveVar_String_ACSII(passwordOfProviderStartOffsetAddr, 20, false, true, "Пароль поставщика");
                // Write-only: the value is sent to the device but never read back.
                m_PasswordOfProvider.SetReadWriteAccess(false, true);
                // The cell type is set by hand because the variable is not added to a group that
                // would otherwise supply it.
                m_PasswordOfProvider.CellStoreType = SegmentCellType.Word;
            }

            // Настройки
            tmpBaseOffsetAddr = 0x31000;
            // The settings group lives in segment 3 (0x31000 >> 16). Its variables do not cover a
            // continuous range: offsets 0x014–0x035 are declared separately as the ranges group
            // below.
            tmpGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(tmpBaseOffsetAddr >> 16), "Настройки");
            // The device clock spans seven registers, 0x3100A–0x31010, so the next variable starts
            // at 0x011.
            tmpGroup.AddVariable(Var_DeviceCurrentDateTime = new SlaveVar_DateTime((uint)(tmpBaseOffsetAddr + 0x00A), SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время прибора"));
            // The channel number counts from zero, so the value 0 corresponds to "Канал 1" in
            // S_AvailableChannels.
            tmpGroup.AddVariable(new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x011), S_UInt16Type, S_BytesOrder16, "Номер канала(нумерация с нуля)"));
            tmpGroup.AddVariable(Var_ContractHour = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x012), S_UInt16Type, S_BytesOrder16, "Расчётный час"));
            tmpGroup.AddVariable(new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x013), S_UInt16Type, S_BytesOrder16, "Расчётные сутки"));

            // The reference is also stored in the inherited m_DeviceAddressConfigVarRef field, so
            // base-class code that uses that field works with this register.
            tmpGroup.AddVariable(m_DeviceAddressConfigVarRef = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x036), S_UInt16Type, S_BytesOrder16, "Сетевой адрес РШ"));
            tmpGroup.AddVariable(new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x037), S_UInt16Type, S_BytesOrder16, "Сетевой адрес ПП"));
            // The diameter is a Float32 at 0x038–0x039, which is why the next register is 0x03A.
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x038), S_Float32Type, S_BytesOrder32, "Диаметр", "мм"));
            tmpGroup.AddVariable(new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x03A), S_UInt16Type, S_BytesOrder16, "Время активности дисплея", "сек"));
            tmpGroup.AddVariable(new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x03B), S_UInt16Type, S_BytesOrder16, "Период опроса", "сек"));
            tmpGroup.AddVariable(new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x03C), S_UInt16Type, S_BytesOrder16, "Глубина архива"));
            // Var_DeviceChannels keeps a reference to the channel-count register after the group
            // is built.
            tmpGroup.AddVariable(Var_DeviceChannels = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x03D), S_UInt16Type, S_BytesOrder16, "Количество каналов"));
            {
                // The control register is a UInt32 at 0x03E–0x03F, shown in hex, and the optional
                // X1 follows it at 0x040.
                SlaveVar_Integer curIVar = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x03E), S_UInt32Type, S_BytesOrder32, "Регистр управления РШ", null, "X8");
                tmpGroup.AddVariable(curIVar);
                // Its write permission follows the same rule as the group: read always, write in
                // every mode except CommercialUser.
                curIVar.SetReadWriteAccess(true, m_Applicable == SoftwareApplicationEnum.CommercialUser ? false : true);
            }
            // X1 and X2 are declared only for the Developer, FirstTune and Calibrate modes; in the
            // other modes the group ends with the control register.
            if (m_Applicable == SoftwareApplicationEnum.Developer || m_Applicable == SoftwareApplicationEnum.FirstTune || m_Applicable == SoftwareApplicationEnum.Calibrate)
            {
                tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x040), S_Float32Type, S_BytesOrder32, "X1"));
                tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x042), S_Float32Type, S_BytesOrder32, "X2"));
            }
            // Group-wide access: always readable, writable except for CommercialUser.
            tmpGroup.SetReadWriteAccess(true, m_Applicable == SoftwareApplicationEnum.CommercialUser ? false : true);
            // Links the group to the write-only password variable created above.
            tmpGroup.PasswordVariableForWriteGroup = m_PasswordOfProvider;
            GroupsOfVariables.Add(tmpGroup);
            // tmpGroup is reused for the ranges group, so the settings group is kept here for the
            // SettingsVarsList copy at the end.
            GroupOfVariables settingsGroup = tmpGroup;

            // Диапазоны
            tmpBaseOffsetAddr = 0x31014;
            // Base 0x31014 is still segment 3. The 17 Float32 values fill offsets 0x1014–0x1035
            // (the last at +0x020 ends at +0x021), which is exactly the gap between the settings
            // day register 0x31013 and the network address at 0x31036.
            tmpGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(tmpBaseOffsetAddr >> 16), "Диапазоны");
            // The flow limits come first (min, max, cut-off and two contract values), then the two
            // temperature sets, then pressure and speed, each a Float32 stepping by two.
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x000), S_Float32Type, S_BytesOrder32, "Qmin", "м³/ч"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x002), S_Float32Type, S_BytesOrder32, "Qmax", "м³/ч"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x004), S_Float32Type, S_BytesOrder32, "Qотс", "м³/ч"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x006), S_Float32Type, S_BytesOrder32, "Qдог", "м³/ч"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x008), S_Float32Type, S_BytesOrder32, "Qдог,мин", "м³/ч"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x00A), S_Float32Type, S_BytesOrder32, "T1min", "°C"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x00C), S_Float32Type, S_BytesOrder32, "T1max", "°C"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x00E), S_Float32Type, S_BytesOrder32, "T1дог", "°C"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x010), S_Float32Type, S_BytesOrder32, "T2min", "°C"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x012), S_Float32Type, S_BytesOrder32, "T2max", "°C"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x014), S_Float32Type, S_BytesOrder32, "T2дог", "°C"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x016), S_Float32Type, S_BytesOrder32, "Pmin", "МПа"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x018), S_Float32Type, S_BytesOrder32, "Pmax", "МПа"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x01A), S_Float32Type, S_BytesOrder32, "Pдог", "МПа"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x01C), S_Float32Type, S_BytesOrder32, "Vmin", "м/с"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x01E), S_Float32Type, S_BytesOrder32, "Vmax", "м/с"));
            tmpGroup.AddVariable(new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x020), S_Float32Type, S_BytesOrder32, "Vдог", "м/с"));
            // Same access rule and same password as the settings group.
            tmpGroup.SetReadWriteAccess(true, m_Applicable == SoftwareApplicationEnum.CommercialUser ? false : true);
            tmpGroup.PasswordVariableForWriteGroup = m_PasswordOfProvider;
            // After this line GroupsOfVariables holds three groups from this method, in this
            // order: current values, settings, ranges.
            GroupsOfVariables.Add(tmpGroup);

            // The list is cleared first so that running this method again does not duplicate
            // entries.
            SettingsVarsList.Clear();
            // Settings variables come first, in declaration order, followed by the ranges
            // variables; current values are not copied.
            for (int ind = 0; ind < settingsGroup.VariablesCount; ind++)
                SettingsVarsList.Add(settingsGroup.VariablesList[ind]);
            // At this point tmpGroup still refers to the ranges group.
            for (int ind = 0; ind < tmpGroup.VariablesCount; ind++)
                SettingsVarsList.Add(tmpGroup.VariablesList[ind]);
        }

        #endregion

        #region Конструктор класса

        /// <summary>
        /// Filled only by LoadVersion_2015; it stays empty until that has run.
        /// </summary>
        internal List<ASlaveVariable> SettingsVarsList = new List<ASlaveVariable>();


        /// <summary>
        /// Создаёт экземпляр класса
        /// </summary>
        public Device_RS2M_VRG()
            : base(C_DeviceGuidStr, C_DeviceName, "РС2М", 100)
        {
            // Only 9600 baud is offered for the serial port.
            m_MySerialPortSpeeds = new int[]
            {   
                9600
            };

            // Default answer timeout. The archive task uses it for its write transactions and
            // raises it to 10000 ms for record reads; the event task sets its own values per
            // transaction.
            IOTimings.MaxWaitAnswer_MS = 2000;

            // One supported firmware entry; m_UsedFWverIndex = 0 selects it, and its code 100
            // matches the value given to the base constructor.
            mp_SupportedFWVersions = new KeyValuePair<string, int>[1];
            mp_SupportedFWVersions[0] = new KeyValuePair<string, int>("РС2М 1.0", 100);

            /*Версия прошивки по умолчанию*/
            m_UsedFWverIndex = 0;
        }

        #endregion



        /// <summary>
        /// Возвращает объект HPTask_DeviceReport, реализующий чтение шаблонной информации из прибора 
        /// </summary>
        /// <param name="trBeginCallback">Объект-делегат, реализующий обработку начала транзакции в реальном (для пользователя) времени</param>
        /// <param name="trDoneCallback">Объект-делегат, реализующий обработку завершения транзакции в реальном (для пользователя) времени</param>
        /// <returns>Объект</returns>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // The report task gets this device and the caller's callbacks and tag unchanged.
            return new RS2MJalreliaReportDeviceInfo(this, trBeginCallback, trDoneCallback, tag);
        }






        /// <summary>
        /// Список поддерживаемых архивов
        /// </summary>
        KeyValuePair<ArchiveTypeEnum, string>[] IHasArchivesAndReports.SupportedArchives
        {
            // The same static array is returned on every call, so callers share one instance.
            get { return S_SupportedArchives; }
        }
        /// <summary>
        /// Two archive types: hour and day. MyHPTask_ReadSingleArchRecord_Impl turns Day into bit 0
        /// of its channel/type word and labels its alarm-time units "сек" for Hour and "мин" for
        /// Day.
        /// </summary>
        static readonly KeyValuePair<ArchiveTypeEnum, string>[] S_SupportedArchives = new KeyValuePair<ArchiveTypeEnum, string>[]{
            new KeyValuePair<ArchiveTypeEnum,string>(ArchiveTypeEnum.Hour, "Данные за час"),
            new KeyValuePair<ArchiveTypeEnum,string>(ArchiveTypeEnum.Day, "Данные за сутки")
        };

        /// <summary>
        /// Список доступных каналов (архивов)
        /// </summary>
        KeyValuePair<uint, string>[] IHasArchivesAndReports.AvailableChannels
        {
            // A single channel numbered 0.
            get { return S_AvailableChannels; }
        }
        static readonly KeyValuePair<uint, string>[] S_AvailableChannels = new KeyValuePair<uint, string>[]{
            new KeyValuePair<uint,string>(0,"Канал 1")
        };

        /// <summary>
        /// Reads one hourly or daily archive record in 2 + N transactions. Transaction 0 writes the
        /// channel/type word (first read only), transaction 1 writes the requested timestamp, and
        /// transactions 2 to N+1 read the record subgroups. When the task ends it clears
        /// TaskSource.m_DeviceBusy.
        /// </summary>
        internal class MyHPTask_ReadSingleArchRecord_Impl : HPTask_ReadSingleArchRecord_Generic
        {
            /// <summary>
            /// Written only in transaction 0, which runs only when IsFirstRead is true.
            /// </summary>
            private SlaveVar_Integer m_ArchivChannelAndType;  //Архивов всего 2 - это недостатон архитектуры устройств данного производителя.
            /// <summary>
            /// The channel goes in the high 16 bits and the archive type in bit 0: channel 0 hourly
            /// gives 0x00000000, and channel 0 daily gives 0x00000001.
            /// </summary>
            private uint m_ArchivChannelAndTypeValue;
            /// <summary>
            /// ProcessAnswer compares the retry counter with this limit: with 2, the second failed
            /// answer ends the task.
            /// </summary>
            private readonly int m_MaxRetriesHPTr = 2;  //Для данного устройства - не больше 2
            public readonly int VolumePrecisionN = 2;
            public readonly string VolumePrecisionStr = "N2";

            /// <summary>
            /// Written in transaction 1 and given read/write access. Its registers are the same
            /// ones that m_Arhiv_ReadedDataDateTimeRef reads back.
            /// </summary>
            public SlaveVar_DateTime m_Arhiv_RequestedDataDateTime;  //Требуяемая дата/время записи в архиве
            /// <summary>
            /// A second, read-only variable at the same address 0x32002. It is read with the record
            /// fields, and after each successful subgroup read ProcessAnswer copies its value into
            /// ReadedRecordDateTime.
            /// </summary>
            public SlaveVar_DateTime m_Arhiv_ReadedDataDateTimeRef;
            public SlaveVar_Float Volume;     //Объем
            public SlaveVar_Float Vvost;      //Объем воостановленный
            public SlaveVar_Float Vsum;       //Объем с нарастающим итогом
            public SlaveVar_Float T_C;        //Температура внешняя
            public SlaveVar_Float P_MPa;      //Давление
            public SlaveVar_Float Tint_C;     //Температура внтренняя
            public SlaveVar_Float Speed;      //Скорость
            public SlaveVar_Integer AlarmCode;        //Код НС ПП
            /// <summary>
            /// Added to SingleRecVariables for reading and removed from the list when the task
            /// ends.
            /// </summary>
            public SlaveVar_Integer cnt_has;          //Кол-во ведённых значений
            public SlaveVar_Integer timeNS_0;         //Время НС нет питания
            public SlaveVar_Integer timeNS_1;         //Время НС нет связи с ПП
            public SlaveVar_Integer timeNS_2;         //Время НС расход выше или ниже нормы
            public SlaveVar_Integer timeNS_3;         //Время НС внутреннего датчика температуры ПП
            public SlaveVar_Integer timeNS_4;         //Время НС внешнего датчика температуры ПП
            public SlaveVar_Integer timeNS_5;         //Время НС энергонезависимой памяти ПП
            public SlaveVar_Integer timeNS_6;         //Время НС датчика давления ПП
            public SlaveVar_Integer timeNS_7;         //Общее время НС от ПП
            public SlaveVar_Integer timeNS_8;         //Время НС скорость выше или ниже нормы
            public SlaveVar_Integer timeNS_9;         //Время НС температура внутреннего датчика выше или ниже нормы
            public SlaveVar_Integer timeNS_10;        //Время НС температура внешнего датчика выше или ниже нормы
            public SlaveVar_Integer timeNS_11;        //Время НС давление выше или ниже нормы
            public SlaveVar_Integer timeNS_12;        //Общее время НС



            /// <param name="src">Ссылка на источник задания (некий класс, производный от SlaveDevice_v3)</param>
            /// <param name="_ArchRecordType">Тип запрашиваемого архива</param>
            /// <param name="_RequestedRecordDateTime">Дата/время запрашиваемого значения (будет считана ближайшая архивная запись)</param>
            public MyHPTask_ReadSingleArchRecord_Impl(SlaveDevice_v3 src, bool isFirstRead, ArchiveTypeEnum _ArchRecordType, DateTime _RequestedRecordDateTime, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, isFirstRead, null, _ArchRecordType, 0, _RequestedRecordDateTime, null, trBeginCallback, trDoneCallback, tag)
            {
                // Task lifetime limit in seconds, passed to the base class.
                TaskMaxTimeToLife_Sec = 15;

                //Единица измерения времени НС: секунды для часового архива, минуты для суточного
                string VarName_TimeSecOrMin = (_ArchRecordType == ArchiveTypeEnum.Hour) ? "сек" : "мин";


                // The request and record window starts at segment 3, offset 0x2000. The
                // channel/type word takes 0x000–0x001, the timestamp 0x002–0x008, and the record
                // data starts at 0x009.
                uint tmpBaseOffsetAddr = 0x32000;

                // The channel/type word is a UInt32 over registers 0x32000–0x32001.
                m_ArchivChannelAndType = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x000), Device_RS2M_VRG.S_UInt32Type, BytesOrder.BE4_4321, "Номер канала и тип архива");
                // It must be writable because transaction 0 writes it.
                m_ArchivChannelAndType.SetReadWriteAccess(true, true);
                m_ArchivChannelAndType.CellStoreType = SegmentCellType.Word;
                // ChannelNum comes from the base class, built from the arguments passed through
                // base(...) above. It is shifted into the upper word, and the Day check below sets
                // bit 0.
                m_ArchivChannelAndTypeValue = (uint)(ChannelNum << 16);
                if (_ArchRecordType == ArchiveTypeEnum.Day)
                {
                    m_ArchivChannelAndTypeValue |= 0x0001;
                }

                // The requested timestamp spans seven registers, 0x32002–0x32008.
                m_Arhiv_RequestedDataDateTime = new SlaveVar_DateTime((uint)(tmpBaseOffsetAddr + 0x002), SlaveVar_DateTime.ValueTypes.DT_AKO, Device_RS2M_VRG.m_InitOptions_Reg, "Дата/время запрашиваемой архивной записи");
                m_Arhiv_RequestedDataDateTime.SetReadWriteAccess(true, true);
                m_Arhiv_RequestedDataDateTime.CellStoreType = SegmentCellType.Word;
                // Same address as the requested timestamp, but it is added to SingleRecVariables,
                // so the record read returns whatever the device holds at 0x32002 after the write.
                m_Arhiv_ReadedDataDateTimeRef = new SlaveVar_DateTime((uint)(tmpBaseOffsetAddr + 0x002), SlaveVar_DateTime.ValueTypes.DT_AKO, Device_RS2M_VRG.m_InitOptions_Reg, "Дата/время архивной записи");

                // Three Float64 volumes of four registers each, at 0x009, 0x00D and 0x011,
                // formatted with VolumePrecisionStr ("N2"). The Float32 values that follow step by
                // two, from 0x015 to 0x01B (ending at 0x01C).
                Volume = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x009), S_Float64Type, S_BytesOrder64, "Объем", "м³", VolumePrecisionStr);
                Vvost = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x00D), S_Float64Type, S_BytesOrder64, "Объем восстановленный", "м³", VolumePrecisionStr);
                Vsum = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x011), S_Float64Type, S_BytesOrder64, "Объем с нарастающим итогом", "м³", VolumePrecisionStr);
                Tint_C = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x015), S_Float32Type, S_BytesOrder32, "Температура внутренняя", "°C", "N2");
                T_C = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x017), S_Float32Type, S_BytesOrder32, "Температура внешняя", "°C", "N2");
                P_MPa = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x019), S_Float32Type, S_BytesOrder32, "Давление", "МПа", "N3");
                Speed = new SlaveVar_Float((uint)(tmpBaseOffsetAddr + 0x01B), S_Float32Type, S_BytesOrder32, "Скорость", "м/с", "N3");

                // In the archive the alarm code is a single UInt16 register shown as four hex
                // digits, while the live value in the current-values group is a UInt32 shown as
                // eight.
                AlarmCode = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x01D), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Код НС", null, "X4");

                // The value count sits at 0x01E, and the 13 alarm-time counters follow at
                // 0x01F–0x02B, one register each.
                cnt_has = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x01E), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Кол-во значений");

                // Each alarm-time counter is a UInt16, so it holds at most 65535 of the unit
                // chosen above: seconds for the hourly archive, minutes for the daily one.
                timeNS_0 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x01F), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС нет питания", VarName_TimeSecOrMin);
                timeNS_1 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x020), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС нет связи с ПП", VarName_TimeSecOrMin);
                timeNS_2 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x021), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС расход выше или ниже нормы", VarName_TimeSecOrMin);
                timeNS_3 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x022), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС внутреннего датчика температуры ПП", VarName_TimeSecOrMin);
                timeNS_4 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x023), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС внешнего датчика температуры ПП", VarName_TimeSecOrMin);
                timeNS_5 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x024), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС энергонезависимой памяти ПП", VarName_TimeSecOrMin);
                timeNS_6 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x025), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС датчика давления ПП", VarName_TimeSecOrMin);
                timeNS_7 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x026), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Общее время НС от ПП", VarName_TimeSecOrMin);
                timeNS_8 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x027), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС скорость выше или ниже нормы", VarName_TimeSecOrMin);
                timeNS_9 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x028), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС температура внутреннего датчика выше или ниже нормы", VarName_TimeSecOrMin);
                timeNS_10 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x029), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС температура внешнего датчика выше или ниже нормы", VarName_TimeSecOrMin);
                timeNS_11 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x02A), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Время НС давление выше или ниже нормы", VarName_TimeSecOrMin);
                timeNS_12 = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x02B), Device_RS2M_VRG.S_UInt16Type, Device_RS2M_VRG.S_BytesOrder16, "Общее время НС", VarName_TimeSecOrMin);

                // The list order does not follow address order: the timestamp at 0x002 comes
                // first, then the volumes, the internal temperature (0x015) before the external
                // one (0x017), and so on.
                SingleRecVariables = new List<ASlaveVariable>();
                SingleRecVariables.Add(m_Arhiv_ReadedDataDateTimeRef);
                SingleRecVariables.Add(Volume);
                SingleRecVariables.Add(Vvost);
                SingleRecVariables.Add(Vsum);
                SingleRecVariables.Add(Tint_C);
                SingleRecVariables.Add(T_C);
                SingleRecVariables.Add(P_MPa);
                SingleRecVariables.Add(Speed);
                SingleRecVariables.Add(AlarmCode);
                SingleRecVariables.Add(cnt_has);
                SingleRecVariables.Add(timeNS_0);
                SingleRecVariables.Add(timeNS_1);
                SingleRecVariables.Add(timeNS_2);
                SingleRecVariables.Add(timeNS_3);
                SingleRecVariables.Add(timeNS_4);
                SingleRecVariables.Add(timeNS_5);
                SingleRecVariables.Add(timeNS_6);
                SingleRecVariables.Add(timeNS_7);
                SingleRecVariables.Add(timeNS_8);
                SingleRecVariables.Add(timeNS_9);
                SingleRecVariables.Add(timeNS_10);
                SingleRecVariables.Add(timeNS_11);
                SingleRecVariables.Add(timeNS_12);

                // Every record variable is set to read-only with Word cells. The channel/type word
                // is added only after this loop so that its read/write access from above is kept.
                for (int tmpInd = 0; tmpInd < SingleRecVariables.Count; tmpInd++)
                {
                    SingleRecVariables[tmpInd].SetReadWriteAccess(true, false);
                    SingleRecVariables[tmpInd].CellStoreType = SegmentCellType.Word;
                }

                // The channel/type word becomes part of the list given to the subgroup split, and
                // ProcessAnswer removes it from the list when the task ends.
                SingleRecVariables.Add(m_ArchivChannelAndType);

                // The split returns the read subgroups, and their count sets both the transaction
                // range used below and MaxTransactionsCount.
                SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, 4, SingleRecVariables);
            }


            #region ОПРЕДЕЛЕНИЯ РАЗМЕРОВ И КОЛИЧЕСТВА ТРАНЗАКЦИЙ

            /// <summary>
            /// Возвращает максимальное кол-во транзакций при обращении к устройству для выполнения данной задачи.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get
                {
                    // Two write transactions plus one per read subgroup; with one subgroup the
                    // task has 3 transactions, numbered 0 (channel/type), 1 (date) and 2 (read).
                    return 2 + SubGroupReadTaskList.Count;
                }
            }
            #endregion

            #region РЕАЛИЗАЦИЯ ОБРАБОТКИ ТРАНЗАКЦИЙ ДЛЯ ЧТЕНИЯ ОДНОЙ ЗАПИСИ В АРХИВЕ

            /// <summary>
            /// Функция, используемая устройством при подготовке к транзакции.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                // Builds the request for the current transaction number into sndBuf and returns
                // the expected answer length, or 0 when nothing could be built.
                int curTransNumber = _trNumber;
                // The device is marked busy for the whole task; ProcessAnswer clears the flag once
                // the next transaction number becomes negative.
                TaskSource.m_DeviceBusy = true;
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
                int answerLength = 0;
                _FirstAnswerBlockSize = 0;

                #region Определение transNumber при первом обращении (при отсутствии предыдущего успеха)
                // A negative number means no earlier step succeeded, so the task starts from
                // transaction 0.
                if (curTransNumber < 0) curTransNumber = 0;
                #endregion

                bool curOpResult = false;
                // Only a first read writes the channel/type word. Tasks created by
                // BeginReadNextArchiveRecord pass isFirstRead = false and start directly with the
                // date write.
                if (curTransNumber == 0 && !IsFirstRead)
                    curTransNumber = 1;
                #region TransNumber=0 - запись номера канала и типа архива
                if (curTransNumber == 0)
                {
                    // MakeADU_WriteVariable returns the expected answer length; 0 leaves
                    // curOpResult false, so the method returns 0.
                    answerLength = TaskSource.MakeADU_WriteVariable(m_ArchivChannelAndType, m_ArchivChannelAndTypeValue, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = string.Format("Запись номера канала ({0}) и типа архива ({1})...", ChannelNum, ArchRecordType);

                    if (answerLength != 0)
                        curOpResult = true;
                }
                #endregion
                #region TransNumber>=1 - запись даты/времени и чтение данных архива
                if (curTransNumber == 1)
                {
                    // RequestedRecordDateTime is the date given to the constructor and stored by
                    // the base class.
                    answerLength = TaskSource.MakeADU_WriteVariable(m_Arhiv_RequestedDataDateTime, RequestedRecordDateTime, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                    trDescr = string.Format("Запись даты/времени запрашиваемой записи ({0})...", RequestedRecordDateTime);

                    if (answerLength != 0)
                        curOpResult = true;
                }

                // Transactions 2 to Count+1 each map to one read subgroup: transaction 2 reads
                // subgroup 0, transaction 3 reads subgroup 1, and so on.
                if ((curTransNumber >= 2) && (curTransNumber < SubGroupReadTaskList.Count + 2))
                {
                    curOpResult = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref answerLength, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, SubGroupReadTaskList[curTransNumber - 2]);
                    trDescr = "Чтение данных архива...";
                    // Set after the MakeADU call, so this 10000 ms replaces any timeout the call
                    // wrote into _MaxWaitAnswer_MS.
                    _MaxWaitAnswer_MS = 10000;
                }


                #endregion

                /*********************/
                if (curOpResult)
                    return answerLength;
                else
                    return 0;
            }


            /// <summary>
            /// Функция, используемая устройством при обработке ответа на транзакцию
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                // Undefined remains only when no branch below handles newTrNumber, and the failure
                // branch does not count it as a retry.
                TransactionResult tmpResult = TransactionResult.Undefined;
                // NoAnswer is only a starting value; a matching branch below replaces it with the
                // result of LoadDataFromBuf_TSAFE.
                if (receivedBytes == 0)
                    tmpResult = TransactionResult.NoAnswer;

                #region Обработка ответа по номеру транзакции
                // Uses the same skip as WriteCommandToSndBuf, so the answer is decoded against the
                // variable the request was built for.
                if (newTrNumber == 0 && !IsFirstRead)
                    newTrNumber = 1;
                if (newTrNumber == 0)
                    tmpResult = TaskSource.LoadDataFromBuf_TSAFE(m_ArchivChannelAndType, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                if (newTrNumber == 1)
                    tmpResult = TaskSource.LoadDataFromBuf_TSAFE(m_Arhiv_RequestedDataDateTime, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                if ((newTrNumber >= 2) && (newTrNumber < SubGroupReadTaskList.Count + 2))
                {
                    tmpResult = TaskSource.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[newTrNumber - 2], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                    // Copied after every successful subgroup read, so after the last subgroup
                    // ReadedRecordDateTime holds the timestamp as read back from 0x32002.
                    if (tmpResult == TransactionResult.Done)
                        ReadedRecordDateTime = m_Arhiv_ReadedDataDateTimeRef.VariableValue;
                }
                #endregion

                #region Что необходимо сделать по завершению
                // On success the retry count resets and the task moves to the next transaction.
                // With 3 transactions, success on transaction 2 makes newTrNumber 3, which equals
                // MaxTransactionsCount, and -1 ends the task.
                if (tmpResult == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    newTrNumber++;
                    if (newTrNumber == MaxTransactionsCount)
                        newTrNumber = -1;
                }
                else
                {
                    // Any result other than Done or Undefined counts as a failed attempt, and
                    // newTrNumber stays the same so the step is repeated.
                    if (tmpResult != TransactionResult.Undefined)
                    {
                        m_retryCnt++;
                        // With m_MaxRetriesHPTr = 2 both conditions end the task on the second
                        // failure; the ProtocolException clause reads "more than one attempt",
                        // which here is the same point.
                        if (m_retryCnt >= m_MaxRetriesHPTr || ((tmpResult == TransactionResult.ProtocolException) && (m_retryCnt > 1)))
                            newTrNumber = -1;
                    }
                }

                // Runs on both successful and failed ends, since both set newTrNumber to -1.
                if (newTrNumber < 0)
                {
                    // Once the task ends, SingleRecVariables holds only the record fields without
                    // the count, and the device is no longer marked busy.
                    SingleRecVariables.Remove(m_ArchivChannelAndType);
                    SingleRecVariables.Remove(cnt_has);
                    TaskSource.m_DeviceBusy = false;
                }
                #endregion

                return tmpResult;
            }

            #endregion
        }

        /// <summary>
        /// Reads one event-journal record in up to three transactions: 0 reads the summary group, 1
        /// writes the requested index, and 2 reads the record and unpacks its parameter bytes. A
        /// task created from a previous one reuses that task's summary group, and transaction 0 is
        /// skipped whenever the summary is already loaded.
        /// </summary>
        internal class MyHPTask_ReadSingleEventRecord_Impl : HighPriorityTask
        {
            #region КОНСТРУКТОРЫ И СВОЙСТВА КЛАССА
            /// <summary>
            /// prevTask == null starts a new chain with a new summary group; otherwise the summary
            /// group and its variables are shared with prevTask.
            /// </summary>
            public MyHPTask_ReadSingleEventRecord_Impl(SlaveDevice_v3 src, MyHPTask_ReadSingleEventRecord_Impl prevTask, DateTime _RequestedRecordDateTime, uint? recNumber, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback)
                : base(src, null, trBeginCallback, trDoneCallback)
            {
                // True only for the first task of a chain.
                IsFirstRecord = (prevTask == null);

                // Task lifetime limit in seconds, passed to the base class.
                TaskMaxTimeToLife_Sec = 15;

                m_RequestedRecordDateTime = _RequestedRecordDateTime;
                m_RequestedRecordNumber = recNumber;

                if (prevTask == null)
                {
                    // The summary variables use offsets without the segment bits; segment 3 is
                    // given to the group constructor. The count is a UInt32 at 0x2100–0x2101, and
                    // the two seven-register dates start at 0x2102 and 0x2109.
                    m_SummaryEventArchInfo = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 1);
                    m_SummaryEventArchInfo.AddVariable(m_SEA_QuantityOfRecordsVar = new SlaveVar_Integer(0x2100, S_UInt32Type, S_BytesOrder32, "Кол-во записей"));
                    m_SummaryEventArchInfo.AddVariable(m_SEA_FirstRecordDateTimeVar = new SlaveVar_DateTime(0x2102, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время первой записи"));
                    m_SummaryEventArchInfo.AddVariable(m_SEA_LastRecordDateTimeVar = new SlaveVar_DateTime(0x2109, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время последней записи"));
                }
                else
                {
                    // Because the same objects are shared, a summary loaded by an earlier task
                    // counts as loaded here, and WriteCommandToSndBuf skips transaction 0.
                    m_SummaryEventArchInfo = prevTask.m_SummaryEventArchInfo;
                    m_SEA_QuantityOfRecordsVar = prevTask.m_SEA_QuantityOfRecordsVar;
                    m_SEA_FirstRecordDateTimeVar = prevTask.m_SEA_FirstRecordDateTimeVar;
                    m_SEA_LastRecordDateTimeVar = prevTask.m_SEA_LastRecordDateTimeVar;
                }

                // The index register is declared with the full address 0x32200 (segment 3, offset
                // 0x2200) and, like the archive channel/type word, is not part of a group.
                uint tmpBaseOffsetAddr = 0x32200;
                m_IndexOfRequestingRecordVar = new SlaveVar_Integer((uint)(tmpBaseOffsetAddr + 0x000), S_UInt32Type, S_BytesOrder32, "Номер события");
                m_IndexOfRequestingRecordVar.SetReadWriteAccess(true, true);
                m_IndexOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;

                // The record group uses offsets without segment bits and gets segment 3 from the
                // constructor below, so 0x2200 here falls on the same registers as 0x32200 above.
                uint recordBaseOffsetAddr = 0x2200;
                m_ReadedEventRecord = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 2);
                // Record layout: index 0x000–0x001, date 0x002–0x008, event code 0x009, parameter
                // type 0x00A, parameter code 0x00B, data byte count 0x00C, ten data words
                // 0x00D–0x016, and an access word at 0x017.
                m_ReadedEventRecord.AddVariable(m_IndexOfReadedRecordVar = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x000), S_UInt32Type, S_BytesOrder32, "Номер события"));
                m_ReadedEventRecord.AddVariable(m_RER_RecordDateTimeVar = new SlaveVar_DateTime((uint)(recordBaseOffsetAddr + 0x002), SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время записи"));
                m_ReadedEventRecord.AddVariable(m_RER_EventCodeVar = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x009), S_UInt16Type, S_BytesOrder16, "Код события"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamTypeVar = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x00A), S_UInt16Type, S_BytesOrder16, "Тип параметра"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamCodeVar = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x00B), S_UInt16Type, S_BytesOrder16, "Код параметра"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamDataSizeVar = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x00C), S_UInt16Type, S_BytesOrder16, "Кол-во байт данных"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData1Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x00D), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData2Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x00E), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData3Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x00F), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData4Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x010), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData5Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x011), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData6Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x012), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData7Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x013), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData8Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x014), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData9Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x015), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(m_RER_ParamData10Var = new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x016), S_UInt16Type, S_BytesOrder16, "Данные"));
                m_ReadedEventRecord.AddVariable(new SlaveVar_Integer((uint)(recordBaseOffsetAddr + 0x017), S_UInt16Type, S_BytesOrder16, "Разграничение доступа к архивной информации"));
            }
            /// <summary>
            /// Chains a new task onto prevTask, copying its source device and both callbacks so
            /// callers only supply the new date and index.
            /// </summary>
            public MyHPTask_ReadSingleEventRecord_Impl(MyHPTask_ReadSingleEventRecord_Impl prevTask, DateTime _RequestedRecordDateTime, uint? recNumber)
                : this(prevTask.TaskSource, prevTask, _RequestedRecordDateTime, recNumber, prevTask.Callback_TransactionBegin, prevTask.Callback_TransactionDone)
            {
            }

            /// <summary>
            /// IsFirstRecord and the two requested values are fixed at construction.
            /// </summary>
            public readonly bool IsFirstRecord;
            public readonly DateTime m_RequestedRecordDateTime;
            public readonly uint? m_RequestedRecordNumber;

            /// <summary>
            /// Код события
            /// </summary>
            static string GetEventStrByCode(int eventCode)
            {
                #region Описания кодов параметров по документации

                //1	Включение питания
                //2	Изменение настроек по внешнему интерф.
                //3	Изменение настроек из меню прибора
                //4	Изменение настроек ИСП
                //5	Инициализация архива
                //6	Изменение даты/времени внутренних часов
                //7	Обновление ПО
                //8	Подключение по GPRS

                #endregion Описания кодов параметров по документации

                string retVal = null;
                // Codes 1 to 8 map to fixed texts; any other code returns a text that includes the
                // number.
                switch (eventCode)
                {
                    case 1:
                        retVal = "Включение питания"; break;
                    case 2:
                        retVal = "Изменение настроек по внешнему интерф."; break;
                    case 3:
                        retVal = "Изменение настроек из меню прибора"; break;
                    case 4:
                        retVal = "Изменение настроек ИСП"; break;
                    case 5:
                        retVal = "Инициализация архива"; break;
                    case 6:
                        retVal = "Изменение даты/времени внутренних часов"; break;
                    case 7:
                        retVal = "Обновление ПО"; break;
                    case 8:
                        retVal = "Подключение по GPRS"; break;
                    default:
                        retVal = "Неизвестное событие. Код " + eventCode; break;
                }
                return retVal;
            }

            /// <summary>
            /// Код параметра
            /// </summary>
            static string GetParamNameByCode(int paramCode)
            {
                string retVal = null;
                // Maps a parameter code to a display name; names without a Russian text are
                // returned as the identifier strings they appear as here. Unknown codes fall to
                // the default text with the decimal code.
                switch (paramCode)
                {
                    case 0x2000:
                        retVal = "evArchRecord";
                        break;
                    case 0x2001:
                        retVal = "evIntRecord";
                        break;
                    case 0x2100:
                        retVal = "evInfoRec";
                        break;
                    case 0x2101:
                        retVal = "evReadInfoBDT";
                        break;
                    case 0x2102:
                        retVal = "evReadInfoEDT";
                        break;
                    case 0x2200:
                        retVal = "evEventRec";
                        break;

                    case 0x0001:
                        retVal = "Дата/время включения";
                        break;
                    case 0x0002:
                        retVal = "evGPRSConnect";
                        break;
                    case 0x0003:
                        retVal = "Дата/время инициализации";
                        break;
                    case 0x0004:
                        retVal = "Новая версия ПО";
                        break;
                    case 0x0005:
                        retVal = "evChangePP";
                        break;
                    case 0x0006:
                        retVal = "evInitInterval";
                        break;
                    case 0x0007:
                        retVal = "evFactorySettings";
                        break;
                    case 0x100A:
                        retVal = "evReadDt";
                        break;
                    case 0x100B:
                        retVal = "Новое значение даты/времени";
                        break;
                    case 0x100C:
                        retVal = "Новое значение начала суток";
                        break;
                    case 0x100D:
                        retVal = "Новое значение расчётных суток";
                        break;
                    case 0x100E:
                        retVal = "evLog_N";
                        break;
                    case 0x100F:
                        retVal = "evPP_ID";
                        break;
                    case 0x1010:
                        retVal = "Новое значение Qмин";
                        break;
                    case 0x1011:
                        retVal = "Новое значение Qмакс";
                        break;
                    case 0x1012:
                        retVal = "Новое значение Qотс";
                        break;
                    case 0x1013:
                        retVal = "Новое значение Qдог";
                        break;
                    case 0x1014:
                        retVal = "Новое значение Qдог,мин";
                        break;
                    case 0x1015:
                        retVal = "Новое значение Tмин";
                        break;
                    case 0x1016:
                        retVal = "Новое значение Tмакс";
                        break;
                    case 0x1017:
                        retVal = "Новое значение Tдог";
                        break;
                    case 0x1018:
                        retVal = "Новое значение Pмин";
                        break;
                    case 0x1019:
                        retVal = "Новое значение Pмакс";
                        break;
                    case 0x101A:
                        retVal = "Новое значение Pдог";
                        break;
                    case 0x101B:
                        retVal = "Новое значение Pбар";
                        break;
                    case 0x101C:
                        retVal = "evVs_min";
                        break;
                    case 0x101D:
                        retVal = "evVs_max";
                        break;
                    case 0x101E:
                        retVal = "evVs_dog";
                        break;
                    case 0x101F:
                        retVal = "evVp_min";
                        break;
                    case 0x1020:
                        retVal = "evVp_max";
                        break;
                    case 0x1021:
                        retVal = "evVp_dog";
                        break;
                    case 0x1022:
                        retVal = "evD";
                        break;
                    case 0x1026:
                        retVal = "evdriveReg";
                        break;
                    case 0x1027:
                        retVal = "evdTimeArhive";
                        break;
                    case 0x1028:
                        retVal = "evX1";
                        break;
                    case 0x1029:
                        retVal = "evX2";
                        break;
                    case 0x102A:
                        retVal = "evLengthRecArhive";
                        break;
                    case 0x102B:
                        retVal = "evCountArhieve";
                        break;
                    case 0x102C:
                        retVal = "evTimeLCDEnabled";
                        break;
                    case 0x102D:
                        retVal = "Новое значение веса импульса";
                        break;
                    case 0x102E:
                        retVal = "evdTimeClean";
                        break;
                    case 0x102F:
                        retVal = "evQnc";
                        break;
                    case 0x1030:
                        retVal = "evTipDD";
                        break;
                    case 0x1031:
                        retVal = "evCleanOn";
                        break;
                    case 0x1032:
                        retVal = "evIdacMin";
                        break;
                    case 0x1033:
                        retVal = "evIdacMax";
                        break;
                    case 0x1034:
                        retVal = "evDac";
                        break;
                    case 0x1035:
                        retVal = "evDacType";
                        break;
                    case 0x1036:
                        retVal = "evKsg";
                        break;
                    case 0x1037:
                        retVal = "evTypeCalc";
                        break;
                    case 0x2300:
                        retVal = "Новый заводской номер";
                        break;
                    case 0x2301:
                        retVal = "evIPAddrBootPr";
                        break;
                    case 0x2302:
                        retVal = "evIPPortBootPr";
                        break;
                    case 0x2303:
                        retVal = "evIPAddrBootRes";
                        break;
                    case 0x2304:
                        retVal = "evIPPortBootRes";
                        break;
                    case 0x2305:
                        retVal = "evAPName";
                        break;
                    case 0x2306:
                        retVal = "evUserName";
                        break;
                    case 0x2307:
                        retVal = "evUserPass";
                        break;
                    case 0x2308:
                        retVal = "evIntervalSize";
                        break;
                    default:
                        retVal = "Неизвестный параметр. Код " + paramCode;
                        break;
                }
                return retVal;
                /**************/
            }

            /// <summary>
            /// Значение параметра события
            /// </summary>
            public string RER_ParamValue
            {
                get
                {
                    // Returns null until the type and size registers are loaded and ProcessAnswer
                    // has built m_EventParamValueData, which happens only after a successful
                    // record read.
                    if (m_RER_ParamTypeVar.IsLoaded && m_RER_ParamDataSizeVar.IsLoaded && (m_EventParamValueData != null))
                        return GetParamValueByTypeFromRAWData(this.m_RER_ParamCodeVar.GetAsInt32, this.m_RER_ParamTypeVar.GetAsInt32, this.m_RER_ParamDataSizeVar.GetAsInt32, m_EventParamValueData);
                    return null;
                }
            }
            static string GetParamValueByTypeFromRAWData(int paramId, int typeCode, int dataSize, byte[] rawData)
            {
                // A size of 0 yields null, not the fallback text.
                if (dataSize == 0)
                    return null;
                // The size is clamped to the buffer, which here is always 20 bytes, so a reported
                // size of 25 is decoded as 20.
                if (dataSize > rawData.Length)
                    dataSize = rawData.Length;

                Convert8BytesBlock tmpConvBlock = new Convert8BytesBlock();
                // This fallback text with a hex dump is returned whenever the type code or the
                // size is not handled below, for example type 2 with 6 bytes or type 0 with 12
                // bytes.
                string retVal = "Неизвестный тип данных: код " + typeCode + ", данные 0x" + BitConverter.ToString(rawData, 0, dataSize);

                switch (typeCode)
                {
                    // Type 0 is signed: sizes 1, 2, 4 and 8 go through the matching signed view of
                    // Convert8BytesBlock. Other sizes up to 8 are assembled unsigned, with byte 0
                    // as the lowest. For example, bytes 01 02 03 give 0x030201 = 197121.
                    case 0:
                        {
                            // Sizes of 9 bytes or more keep the fallback text.
                            if (dataSize < 9)
                            {
                                UInt64 retUI64 = 0;
                                switch (dataSize)
                                {
                                    case 1:
                                        tmpConvBlock.Byte0 = rawData[0];
                                        retVal = tmpConvBlock.SignedByte0.ToString();
                                        break;
                                    case 2:
                                        tmpConvBlock.Byte0 = rawData[0];
                                        tmpConvBlock.Byte1 = rawData[1];
                                        retVal = tmpConvBlock.SignedWord0.ToString();
                                        break;
                                    case 4:
                                        tmpConvBlock.Byte0 = rawData[0];
                                        tmpConvBlock.Byte1 = rawData[1];
                                        tmpConvBlock.Byte2 = rawData[2];
                                        tmpConvBlock.Byte3 = rawData[3];
                                        retVal = tmpConvBlock.SignedDWord0.ToString();
                                        break;
                                    case 8:
                                        tmpConvBlock.Byte0 = rawData[0];
                                        tmpConvBlock.Byte1 = rawData[1];
                                        tmpConvBlock.Byte2 = rawData[2];
                                        tmpConvBlock.Byte3 = rawData[3];
                                        tmpConvBlock.Byte4 = rawData[4];
                                        tmpConvBlock.Byte5 = rawData[5];
                                        tmpConvBlock.Byte6 = rawData[6];
                                        tmpConvBlock.Byte7 = rawData[7];
                                        retVal = tmpConvBlock.SignedQWord0.ToString();
                                        break;
                                    default:
                                        // The loop starts at the last byte and shifts it upward,
                                        // so rawData[0] ends up in the lowest 8 bits.
                                        for (int ind = dataSize - 1; ind >= 0; ind--)
                                            retUI64 = ((retUI64 << 8) | rawData[ind]);
                                        retVal = retUI64.ToString();
                                        break;
                                }
                            }
                        }
                        break;
                    // Type 1 is unsigned little-endian up to 8 bytes. For parameter 0x3000 the
                    // values 0, 1 and 2 are replaced by names, and any other value keeps its
                    // number.
                    case 1:
                        {
                            if (dataSize < 9)
                            {
                                UInt64 retUI64 = 0;
                                for (int ind = dataSize - 1; ind >= 0; ind--)
                                    retUI64 = ((retUI64 << 8) | rawData[ind]);
                                retVal = retUI64.ToString();

                                if (paramId == 0x3000)
                                {
                                    switch (retUI64)
                                    {
                                        case 0:
                                            retVal = "Ксж=CONST";
                                            break;
                                        case 1:
                                            retVal = "GERG-91 mod";
                                            break;
                                        case 2:
                                            retVal = "ВНИЦ СМВ";
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    // Types 2 and 3 both decode as Float32 for 4 bytes and Float64 for 8 bytes,
                    // through the same Convert8BytesBlock fields.
                    case 2:
                    case 3:
                        {
                            if (dataSize == 4)
                            {
                                tmpConvBlock.Byte0 = rawData[0];
                                tmpConvBlock.Byte1 = rawData[1];
                                tmpConvBlock.Byte2 = rawData[2];
                                tmpConvBlock.Byte3 = rawData[3];
                                retVal = tmpConvBlock.Float0.ToString();
                            }
                            if (dataSize == 8)
                            {
                                tmpConvBlock.Byte0 = rawData[0];
                                tmpConvBlock.Byte1 = rawData[1];
                                tmpConvBlock.Byte2 = rawData[2];
                                tmpConvBlock.Byte3 = rawData[3];
                                tmpConvBlock.Byte4 = rawData[4];
                                tmpConvBlock.Byte5 = rawData[5];
                                tmpConvBlock.Byte6 = rawData[6];
                                tmpConvBlock.Byte7 = rawData[7];
                                retVal = tmpConvBlock.Double0.ToString();
                            }
                        }
                        break;
                    // Type 4 is text: dataSize bytes decoded with code page 1251.
                    case 4:
                        {
                            retVal = Encoding.GetEncoding(1251).GetString(rawData, 0, dataSize);
                        }
                        break;
                    // Type 10 needs exactly 7 bytes: byte 4 is the day, byte 5 the month, byte 6
                    // the year counted from 2000, byte 2 the hours and byte 1 the minutes. Bytes 0
                    // and 3 are not used, and any other size keeps the fallback text.
                    case 10:
                        {
                            if (dataSize == 7)
                                retVal = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", rawData[4], rawData[5], 2000 + rawData[6], rawData[2], rawData[1]);
                        }
                        break;
                    default:
                        break;
                }
                return retVal;
            }

            /// <summary>
            /// These getters return null until the summary group is loaded. Tasks in one chain
            /// share the same variables, so a later task sees values loaded by an earlier one.
            /// </summary>
            public uint? SEAI_QuantityOfRecords
            {
                get { return m_SEA_QuantityOfRecordsVar.IsLoaded ? (uint?)m_SEA_QuantityOfRecordsVar.GetAsUInt64_Raw : null; }
            }
            public DateTime? SEAI_FirstRecordDateTime
            {
                get { return m_SEA_FirstRecordDateTimeVar.IsLoaded ? (DateTime?)m_SEA_FirstRecordDateTimeVar.VariableValue : null; }
            }
            public DateTime? SEAI_LastRecordDateTime
            {
                get { return m_SEA_LastRecordDateTimeVar.IsLoaded ? (DateTime?)m_SEA_LastRecordDateTimeVar.VariableValue : null; }
            }


            /// <summary>
            /// Index, date, event text and parameter name of the record read in transaction 2; each
            /// returns null until its register is loaded.
            /// </summary>
            public uint? RER_IndexOfRecord
            {
                get { return (m_IndexOfReadedRecordVar.IsLoaded) ? (uint?)m_IndexOfReadedRecordVar.GetAsUInt64_Raw : null; }
            }
            public DateTime? RER_RecordDateTime
            {
                get { return m_RER_RecordDateTimeVar.IsLoaded ? (DateTime?)m_RER_RecordDateTimeVar.VariableValue : null; }
            }
            public string RER_EventString
            {
                get { return m_RER_EventCodeVar.IsLoaded ? GetEventStrByCode(m_RER_EventCodeVar.GetAsInt32) : null; }
            }
            public string RER_ParamName
            {
                get { return m_RER_ParamCodeVar.IsLoaded ? GetParamNameByCode(m_RER_ParamCodeVar.GetAsInt32) : null; }
            }

            #endregion КОНСТРУКТОРЫ И СВОЙСТВА КЛАССА

            #region РЕАЛИЗАЦИЯ ЗАДАЧИ: Чтение одной записи в архиве


            /// <summary>
            /// The three summary variables are shared with other tasks of the chain through the
            /// constructor.
            /// </summary>
            private SlaveVar_Integer m_SEA_QuantityOfRecordsVar;
            private SlaveVar_DateTime m_SEA_FirstRecordDateTimeVar;
            private SlaveVar_DateTime m_SEA_LastRecordDateTimeVar;

            /// <summary>
            /// Written in transaction 1 with either the requested index or the record count.
            /// </summary>
            private SlaveVar_Integer m_IndexOfRequestingRecordVar;
            private SlaveVar_Integer m_IndexOfReadedRecordVar;
            private SlaveVar_DateTime m_RER_RecordDateTimeVar;

            private SlaveVar_Integer m_RER_EventCodeVar;
            private SlaveVar_Integer m_RER_ParamTypeVar;
            private SlaveVar_Integer m_RER_ParamCodeVar;
            private SlaveVar_Integer m_RER_ParamDataSizeVar;
            /// <summary>
            /// The ten data words are copied into m_EventParamValueData after a successful read and
            /// are not used directly anywhere else.
            /// </summary>
            private SlaveVar_Integer m_RER_ParamData1Var;
            private SlaveVar_Integer m_RER_ParamData2Var;
            private SlaveVar_Integer m_RER_ParamData3Var;
            private SlaveVar_Integer m_RER_ParamData4Var;
            private SlaveVar_Integer m_RER_ParamData5Var;
            private SlaveVar_Integer m_RER_ParamData6Var;
            private SlaveVar_Integer m_RER_ParamData7Var;
            private SlaveVar_Integer m_RER_ParamData8Var;
            private SlaveVar_Integer m_RER_ParamData9Var;
            private SlaveVar_Integer m_RER_ParamData10Var;

            private GroupOfVariables m_SummaryEventArchInfo;
            private GroupOfVariables m_ReadedEventRecord;
            /// <summary>
            /// Built in ProcessAnswer from the ten data words; null until transaction 2 succeeds.
            /// </summary>
            private byte[] m_EventParamValueData;

            /// <summary>
            /// With 3, the third failed answer ends the task, or the second if it was a
            /// ProtocolException.
            /// </summary>
            private readonly int m_MaxRetriesHPTr = 3;  //Для данного устройства - не больше 3


            /// <summary>
            /// Функция, используемая устройством при подготовке к транзакции.
            /// </summary>
            public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                // Works like the archive task's WriteCommandToSndBuf, but picks the step with a
                // switch and sets its own timeouts of 2000, 1500 and 6000 ms.
                int curTransactionNum = _trNumber;
                trDescr = null;

                #region Определение transNumber при первом обращении (при отсутствии предыдущего успеха)
                if (curTransactionNum < 0) curTransactionNum = 0;
                #endregion

                #region Подготовка запроса
                int answerLength = 0;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
                _FirstAnswerBlockSize = 0;

                bool curOpResult = false;
                // The summary is requested only if it is not loaded yet, either by this task or by
                // an earlier task of the chain.
                if ((curTransactionNum == 0) && m_SummaryEventArchInfo.IsLoaded)
                    curTransactionNum = 1;

                switch (curTransactionNum)
                {
                    #region TransNumber=0 - Запрос сведений об архиве событий
                    case 0:
                        _MaxWaitAnswer_MS = 2000;
                        curOpResult = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref answerLength, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_SummaryEventArchInfo);
                        trDescr = "Запрос сведений об архиве событий...";
                        break;
                    #endregion
                    #region TransNumber=1 - Запись номера запрашиваемой (или последней) записи
                    case 1:
                        _MaxWaitAnswer_MS = 1500;
                        // A given index is written as is. Without one the record count is written,
                        // which the transaction text labels as the last record, so with 57 records
                        // index 57 is requested.
                        if (m_RequestedRecordNumber != null)
                        {
                            answerLength = TaskSource.MakeADU_WriteVariable(m_IndexOfRequestingRecordVar, m_RequestedRecordNumber.Value, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                            trDescr = string.Format("Запись номера запрашиваемой записи ({0})...", m_RequestedRecordNumber);
                            curOpResult = (answerLength != 0);
                        }
                        else
                        {
                            // By this point the count has been loaded, either by transaction 0 of
                            // this task or earlier in the chain, since transaction 1 is reached
                            // only that way.
                            answerLength = TaskSource.MakeADU_WriteVariable(m_IndexOfRequestingRecordVar, (uint)m_SEA_QuantityOfRecordsVar.GetAsUInt64_Raw, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
                            trDescr = string.Format("Запись номера последней записи ({0})...", m_SEA_QuantityOfRecordsVar.GetAsUInt64_Raw);
                            curOpResult = (answerLength != 0);
                        }

                        break;
                    #endregion
                    #region TransNumber=2 - Чтение данных записи события
                    case 2:
                        {
                            // The 6000 ms timeout is set after the call and replaces any value the
                            // call wrote.
                            curOpResult = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref answerLength, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_ReadedEventRecord);
                            trDescr = "Запрос сведений...";
                            _MaxWaitAnswer_MS = 6000;
                        }
                        break;
                    #endregion
                }
                #endregion

                /*********************/
                if (!curOpResult)
                    return 0;
                else
                    return answerLength;
            }


            /// <summary>
            /// Функция, используемая устройством при обработке ответа на транзакцию
            /// </summary>
            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult retVal = TransactionResult.Undefined;

                // NoAnswer is replaced whenever the switch below handles the transaction number.
                if (receivedBytes == 0) retVal = TransactionResult.NoAnswer;

                // Uses the same skip as WriteCommandToSndBuf, so a loaded summary turns
                // transaction 0 into the index write.
                if ((newTrNumber == 0) && m_SummaryEventArchInfo.IsLoaded)
                    newTrNumber++;
                switch (newTrNumber)
                {
                    #region TransNumber=0 - Чтение сведений об архиве событий
                    case 0:
                        retVal = TaskSource.LoadDataFromBuf_TSAFE(m_SummaryEventArchInfo, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    #endregion

                    #region TransNumber=1 - Подтверждение записи номера запрашиваемой записи
                    case 1:
                        retVal = TaskSource.LoadDataFromBuf_TSAFE(m_IndexOfRequestingRecordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        break;
                    #endregion
                    #region TransNumber=2 - Чтение данных записи события
                    case 2:
                        retVal = TaskSource.LoadDataFromBuf_TSAFE(m_ReadedEventRecord, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                        if (retVal == TransactionResult.Done)
                        {
                            // The ten words are placed in reverse, each low byte first: word 1
                            // fills bytes 18–19 and word 10 fills bytes 0–1. If word 10 is 0x1234,
                            // byte 0 is 0x34 and byte 1 is 0x12, so a 4-byte value is taken from
                            // words 10 and 9.
                            m_EventParamValueData = new byte[20];
                            m_EventParamValueData[19] = (byte)(m_RER_ParamData1Var.GetAsInt32 >> 8);
                            m_EventParamValueData[18] = (byte)(m_RER_ParamData1Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[17] = (byte)(m_RER_ParamData2Var.GetAsInt32 >> 8);
                            m_EventParamValueData[16] = (byte)(m_RER_ParamData2Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[15] = (byte)(m_RER_ParamData3Var.GetAsInt32 >> 8);
                            m_EventParamValueData[14] = (byte)(m_RER_ParamData3Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[13] = (byte)(m_RER_ParamData4Var.GetAsInt32 >> 8);
                            m_EventParamValueData[12] = (byte)(m_RER_ParamData4Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[11] = (byte)(m_RER_ParamData5Var.GetAsInt32 >> 8);
                            m_EventParamValueData[10] = (byte)(m_RER_ParamData5Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[9] = (byte)(m_RER_ParamData6Var.GetAsInt32 >> 8);
                            m_EventParamValueData[8] = (byte)(m_RER_ParamData6Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[7] = (byte)(m_RER_ParamData7Var.GetAsInt32 >> 8);
                            m_EventParamValueData[6] = (byte)(m_RER_ParamData7Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[5] = (byte)(m_RER_ParamData8Var.GetAsInt32 >> 8);
                            m_EventParamValueData[4] = (byte)(m_RER_ParamData8Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[3] = (byte)(m_RER_ParamData9Var.GetAsInt32 >> 8);
                            m_EventParamValueData[2] = (byte)(m_RER_ParamData9Var.GetAsInt32 & 0xFF);
                            m_EventParamValueData[1] = (byte)(m_RER_ParamData10Var.GetAsInt32 >> 8);
                            m_EventParamValueData[0] = (byte)(m_RER_ParamData10Var.GetAsInt32 & 0xFF);
                        }
                        break;
                    #endregion
                }
                // Transaction 2 is the last step, so its success ends the task with -1; any
                // earlier success moves on by one.
                if (retVal == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    if (newTrNumber == 2)
                        newTrNumber = -1;
                    else newTrNumber++;
                }
                else
                {
                    // Undefined results are not counted. Other failures repeat the same step until
                    // the retry limit is reached.
                    if (retVal != TransactionResult.Undefined)
                    {
                        m_retryCnt++;
                        if ((m_retryCnt >= m_MaxRetriesHPTr) || ((retVal == TransactionResult.ProtocolException) && (m_retryCnt > 1)))
                            newTrNumber = -1;
                    }
                }

                return retVal;
            }

            #endregion РЕАЛИЗАЦИЯ ЗАДАЧИ: Чтение одной записи в архиве
        }

        /// <summary>
        /// Set only by BeginReadFirstArchiveRecord. BeginReadNextArchiveRecord reads its archive
        /// type, callbacks and report flags, so it stays null until a first read has been started.
        /// </summary>
        MyHPTask_ReadSingleArchRecord_Impl m_PrevArchTaskRef;

        /// <summary>
        /// Начало ЧТЕНИЯ ЗАПИСИ В ПЕРВОМ ПОПАВШЕМСЯ АРХИВЕ
        /// </summary>
        /// <returns>Возвращает ID задачи, используемый для связи отрисовочной информации с задачей</returns>
        ulong IHasArchivesAndReports.BeginReadFirstArchiveRecord(ArchiveTypeEnum archType, uint channelNum, DateTime archRecDT, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // isFirstRead = true, so this task also writes the channel/type word. The task is
            // remembered for later next-record reads.
            HighPriorityTask tmpTask = m_PrevArchTaskRef = new MyHPTask_ReadSingleArchRecord_Impl(this, true, archType, archRecDT, trBeginCallback, trDoneCallback, tag);

            // Standard transaction reporting is switched on for each callback the caller leaves
            // null.
            tmpTask.EnableStandartReport_TrBegin = trBeginCallback == null;
            tmpTask.EnableStandartReport_TrDone = trDoneCallback == null;
            // Queues the task and returns the ID from AddTransactionTask.
            return AddTransactionTask(tmpTask);
        }

        /// <summary>
        /// Начало ЧТЕНИЯ ИНТЕРВАЛЬНОЙ ЗАПИСИ В В ПЕРВОМ ПОПАВШЕМСЯ АРХИВЕ
        /// </summary>
        ulong IHasArchivesAndReports.BeginReadFirstIntervalArchiveRecord(uint channelNum, uint recNumber, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // Returns 0 without queuing any task.
            return 0;
        }


        /// <summary>
        /// Начало ЧТЕНИЯ СЛЕДУЮЩЕЙ ЗАПИСИ В АРХИВЕ
        /// </summary>
        /// <returns>Возвращает ID задачи, используемый для связи отрисовочной информации с задачей</returns>
        ulong IHasArchivesAndReports.BeginReadNextArchiveRecord(DateTime archRecDT, uint? recNumber, object tag)
        {
            // isFirstRead = false, so the new task skips the channel/type write and starts by
            // writing archRecDT. The archive type and callbacks are taken from the remembered
            // first-read task.
            HighPriorityTask tmpTask = new MyHPTask_ReadSingleArchRecord_Impl(this, false,
                    m_PrevArchTaskRef.ArchRecordType, archRecDT,
                    m_PrevArchTaskRef.Callback_TransactionBegin, m_PrevArchTaskRef.Callback_TransactionDone, tag);
            // The report flags are copied so that next reads report the same way as the first
            // read.
            tmpTask.EnableStandartReport_TrBegin = m_PrevArchTaskRef.EnableStandartReport_TrBegin;
            tmpTask.EnableStandartReport_TrDone = m_PrevArchTaskRef.EnableStandartReport_TrDone;
            return AddTransactionTask(tmpTask);
        }

        bool IHasArchivesAndReports.HasReports
        {
            // Always true; the form below is created on each call.
            get { return true; }
        }
        Form IHasArchivesAndReports.CreateAndGetReportsMakerForm()
        {
            // Each call creates a new report form bound to this device.
            return new Device_RS_VRG_ReportForm(this);
        }


    }
}
