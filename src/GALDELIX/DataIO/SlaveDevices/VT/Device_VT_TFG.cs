/*
 * Describes the TFG external terminal as a slave device for this program. The constructor fills
 * the alarm and event bit-name tables, the firmware list, the tools and the port speeds.
 * LoadVersion_2015 then reuses those tables for its current-value alarm variables. Archive access
 * goes through the IHasArchivesAndReports_v3 members: one record layout is built with scaling,
 * tooltips and report flags, and one read task is made per hour, day or month step. Events are
 * read by running the date-range info task first, then chaining read tasks of at most five records
 * each, with the info task's results as input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDELIX.DataIO.SlaveDevices.VT
{
    /// <summary>
    /// Registers the class under the TFG device family with the full device name, automatic
    /// firmware-version identification and a device-info report; the report is supplied by
    /// GetDeviceReportTask below.
    /// </summary>
    [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_TFG, "Внешний терминал TFG", FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.HasDeviceInfoReport)]
    class Device_VT_TFG : Device_VT_Uni, IHasArchivesAndReports_v3
    {
        # region Инициализация
        private const string C_DeviceName = "Внешний терминал TFG";
        /// <summary>
        /// Public because the nested report class compares the device ID reported by the hardware
        /// against this exact string before accepting a version.
        /// </summary>
        public const string C_DeviceNameShort = "TFG ВТ";
        private const string C_DeviceGuidStr = "E535E140-85C5-4187-A203-516FD128EB45";

        /// <summary>
        /// The table fills below must run in the constructor, because GetVariablesForArchiveRecord
        /// and LoadVersion_2015 pass these arrays straight into SlaveVar_Flags constructors.
        /// </summary>
        public Device_VT_TFG()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort)
        {
            // Only one firmware version is offered, so the version list has a single entry pairing
            // the label "1.0" with C_VER_1_00.
            mp_SupportedFWVersions = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("1.0", C_VER_1_00) };

            // Thirty-two slots, one per bit of the 32-bit alarm code; every mask below is a single
            // power of two from 1 up to 2147483648, and slots that are never assigned keep the
            // default null.
            m_ArchiveAlarmCodesBitsImpl = new string[32];
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 1ul)] = "ПП НС температуры газа";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 2ul)] = "ПП НС температуры анемометра";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 4ul)] = "ПП НС дельты";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 8ul)] = "ПП НС нагревателя";

            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16ul)] = "ПП НС датчика давления";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(32ul)] = "ПП НС АЦП1 (TFG-S– Ta,P; TFG-H– Upt,P)";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(64ul)] = "ПП НС АЦП2 (TFG-S, TFG-H– Ipt,T)";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(128ul)] = "ПП НС стартовый режим";

            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(256ul)] = "ПП НС тестовый режим";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(512ul)] = "ПП НС - включен поверочный режим датчиков температуры";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 1024ul)] = "ПП НС состава газа (сумма не равна 100%)";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 2048ul)] = "ПП НС регистра управления";

            // The gap between the 2048 mask and the 65536 mask leaves the bits in between without
            // names.
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 65536ul)] = "Общий бит НС от ПП";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 131072ul)] = "Нет питания";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 262144ul)] = "Нет связи с ПП";

            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(524288ul)] = "НС по расходу: Qs> Qmax";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1048576ul)] = "НС по температуре: Т > Tmax или T < Tmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2097152ul)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1073741824ul)] = "НС вычисления плотности газа";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2147483648ul)] = "Общий бит НС";

            // Event names for the 32-bit state word; LoadVersion_2015 attaches this table to the
            // "Текущее состояние событий и тревог" variable.
            m_ArchiveEventCodesBitsImpl = new string[32];
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1ul)] = "Режим работы от сети";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16ul)] = "ПП: напр./ток ДД равен minerr-minили max-maxerr";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(32ul)] = "ПП: несовпадение 1-й копии REGиз 3-х";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(64ul)] = "ПП: ошибка в записанном ведомом давлении";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(128ul)] = "ПП: ошибка в записанной ведомой влажности";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(256ul)] = "ПП: работает термоочистка";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(512ul)] = "ПП: токовый выход в тестовом режиме";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1024ul)] = "ПП: расход вне диапазона токового выхода (Qmin_curr…Qmax_curr)";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2048ul)] = "ПП: мало значение веса импульса (генерируются пачки импульсов)";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(4096ul)] = "ПП: цифровой ДД не отвечает";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(8192ul)] = "ПП: цифровой датчик №2 не отвечает";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16384ul)] = "ПП: цифровой датчик №3 не отвечает";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(32768ul)] = "ПП: цифровой датчик №4 не отвечает";

            // Masks 65536 and 524288 are not assigned here and keep no name.
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1048576ul)] = "Защита записи параметров включена";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2097152ul)] = "Расход в диапазоне Qотс < Q < Qmin";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(4194304ul)] = "Ошибка LCD";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(8388608ul)] = "Ошибка микросхемы часов";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(16777216ul)] = "Низкий уровень напряжения питания";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(67108864ul)] = "Вскрытие корпуса";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(134217728ul)] = "Внешнее питание";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(268435456ul)] = "Ошибка токового выхода";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(536870912ul)] = "Ошибка м/с FLASH";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(1073741824ul)] = "Ошибка м/с FRAM";

            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(2147483648ul)] = "Общий бит тревог";


            // One special instrument, the VT firmware-update form, is made available only for
            // version C_VER_1_00.
            List<SlaveDeviceSpecialInstruments> _SpecialInstruments = new List<SlaveDeviceSpecialInstruments>();
            _SpecialInstruments.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_VT), true, new int[] { C_VER_1_00 }));
            m_SpecialInstruments = _SpecialInstruments.ToArray();
            // Set to 0 while the supported-version array holds exactly one entry.
            m_UsedFWverIndex = 0;

            // Список разрешённых к использованию скоростей подключения.
            m_MySerialPortSpeeds = new int[] { 9600, 19200, 38400, 57600, 115200 };
        }
        # endregion Инициализация

        #region Системные методы и часто переопределяемые
        /// <summary>
        /// Builds a new report task on every call, so each report run gets its own callbacks and
        /// tag.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new ReportDeviceInfo_VT_TFG(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Device-info report that keeps a detected version only when the device identifies itself
        /// as a TFG terminal.
        /// </summary>
        internal class ReportDeviceInfo_VT_TFG : ReportDeviceInfo_VK_ReportServerId
        {
            public ReportDeviceInfo_VT_TFG(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, trBeginCallback, trDoneCallback, tag)
            { }



            /// <summary>
            /// m_ParamsMapVersionDetected is cleared before the check. For any device ID other than
            /// C_DeviceNameShort, the base is never called, so no version is recorded. The
            /// comparison is an exact, case-sensitive string equality, and a null deviceID simply
            /// fails it.
            /// </summary>
            protected override void SetVersion(string deviceID, string nmzver, string mzver)
            {
                m_ParamsMapVersionDetected = null;
                if (deviceID == C_DeviceNameShort)
                {
                    base.SetVersion(deviceID, nmzver, mzver);
                }
            }
        }
        # endregion Системные методы и часто переопределяемые

        #region Interface IHasArchivesAndReports реализация

        /// <summary>
        /// The info read is delegated to the generic VT task; only the record layout and the
        /// per-record tasks below are specific to this device.
        /// </summary>
        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new HPTask_ReadDataArchiveInfo_VT_Uni(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Only alarm and change journals are offered, both read by date range through
        /// GetTask_PrepareReadArchive_Event.
        /// </summary>
        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        {
            get { return m_SupportedEvents_after43; }
        }

        /// <summary>
        /// Hour and Day are the only archive types advertised, although the task builder below also
        /// knows how to step Month.
        /// </summary>
        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
        {
            get { return m_SupportedArchives; }
        }

        /// <summary>
        /// Static and shared by every instance; callers get the same array reference each time.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 = new EventTypeEnum[] { EventTypeEnum.Alarms_ByDateTime, EventTypeEnum.Changes_ByDateTime };
        protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[] { ArchiveTypeEnum.Hour, ArchiveTypeEnum.Day };

        /// <summary>
        /// Builds the ordered variable list for one archive record and returns the group that holds
        /// it through recordContainer. The read tasks need both, and the order of AddVariable calls
        /// fixes the record layout. Scaling depends on archiveType: volume and mean-mass values are
        /// rescaled only for Current and Day, and alarm durations for everything except Current.
        /// </summary>
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
        {
            recordContainer = null;




            // Kept as locals so that tooltips, rescalers and report flags can be set after every
            // variable has been added to the group.
            SlaveVar_Integer v13, v14, v15, v16, v17, v18;
            SlaveVar_Float v20, v19;
            SlaveVar_Flags v23;
            SlaveVar_Integer v33;
            SlaveVar_Flags v34 = null; // Состояние признаков на конец интервала
            SlaveVar_Integer v52 = null;
            SlaveVar_Integer v53 = null;
            SlaveVar_Integer v54 = null;
            SlaveVar_Integer v55 = null;
            SlaveVar_Integer v56 = null;
            SlaveVar_Integer v57 = null;




            // The group is created before any variable is built and is returned to the caller as
            // the record container.
            GroupOfVariables rec = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 2);
            recordContainer = rec;

            // Record timestamp; marking it HisData_RecordDateTime tells report processing which
            // field dates the record.
            SlaveVar_DateTime v0 = new SlaveVar_DateTime(0x2003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время записи");
            rec.AddVariables(v0);
            v0.SetSpecialApplicable(SpecialApplicableOfSlaveVar.HisData_RecordDateTime, true);





            // Six 32-bit mass fields at odd addresses two apart, in kg or kg/h. They are added
            // ahead of the volumes, so they follow the timestamp in the returned list.
            v52 = new SlaveVar_Integer(0x3203B, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса", measUnitMass_kg);
            v53 = new SlaveVar_Integer(0x3203D, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса для реверсивного направления", measUnitMass_kg);
            v54 = new SlaveVar_Integer(0x3203F, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период", measUnitMass_kg, "N3");
            v55 = new SlaveVar_Integer(0x32041, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период для реверсивного направления", measUnitMass_kg, "N3");
            v56 = new SlaveVar_Integer(0x32043, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса", "кг/ч", "N3");
            v57 = new SlaveVar_Integer(0x32045, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса для реверсивного направления", "кг/ч", "N3");
            rec.AddVariable(v52);
            rec.AddVariable(v53);
            rec.AddVariable(v54);
            rec.AddVariable(v55);
            rec.AddVariable(v56);
            rec.AddVariable(v57);



            // The standard volume fields are four addresses apart, except the two "суммарный"
            // totals, which use the unit string "м³" with no precision format.
            rec.AddVariable(v13 = new SlaveVar_Integer(0x32009, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(v14 = new SlaveVar_Integer(0x3200D, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(v15 = new SlaveVar_Integer(0x32011, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный", "м³"));
            rec.AddVariable(v16 = new SlaveVar_Integer(0x32015, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(v17 = new SlaveVar_Integer(0x32019, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(v18 = new SlaveVar_Integer(0x3201D, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный реверсивный", "м³"));
            rec.AddVariable(new SlaveVar_Float(0x3201F, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости"));
            rec.AddVariable(v19 = new SlaveVar_Float(0x32021, S_Float32Type, m_InitOptions_Reg, "Давление (абс)", "МПа", "G4"));
            rec.AddVariable(v20 = new SlaveVar_Float(0x32023, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1"));
            rec.AddVariable(new SlaveVar_Float(0x32025, S_Float32Type, m_InitOptions_Reg, "Коэффициент перевода"));
            // 32-bit alarm code, decoded to bit names through the table filled in the constructor.
            rec.AddVariable(v23 = new SlaveVar_Flags(0x32027, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl));
            rec.AddVariable(new SlaveVar_Integer(0x32029, S_UInt16Type, m_InitOptions_Reg, "Количество точек"));

            // Per-alarm duration counters, one 16-bit register each from 0x3202A to 0x32039. They
            // all share nsTimeMeasUnitStr, and the rescaling loop further down selects them by
            // that unit string.
            rec.AddVariable(new SlaveVar_Integer(0x3202A, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС от ПП)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202B, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет питания)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202C, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет связи)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202D, S_UInt16Type, m_InitOptions_Reg, "Время НС (Q > Qmax или Qotc <= Q <= Qmin)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202E, S_UInt16Type, m_InitOptions_Reg, "Время НС (Т > Tmax или T < Tmin)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202F, S_UInt16Type, m_InitOptions_Reg, "Время НС (P > 1.1 * Pmax или P < Pmin)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32030, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vs > Vs max или Vs < Vs min)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32031, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vp > Vp max или Vp < Vp min)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32032, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х01000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32033, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х02000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32034, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х04000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32035, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х08000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32036, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х10000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32037, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х20000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32038, S_UInt16Type, m_InitOptions_Reg, "Время НС (НС по расчёту Ксж)", nsTimeMeasUnitStr));
            rec.AddVariable(v33 = (new SlaveVar_Integer(0x32039, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС)", nsTimeMeasUnitStr)));

            // A 16-bit state-flag word named by m_ArchiveFlagsCodesBitsImpl, which this class does
            // not fill. It is hidden further down.
            rec.AddVariable(v34 = new SlaveVar_Flags(0x3203A, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl));
            // The group's list is returned to the caller as-is, so every change made through res
            // below applies to the variables the group holds.
            List<ASlaveVariable> res = rec.VariablesList;


            // Every variable is stored as a word cell and made read-only, with read allowed and
            // write denied, so archive values are only read and never written back.
            for (int i = 0; i < res.Count; ++i)
            {
                // Только для чтения
                res[i].CellStoreType = SegmentCellType.Word;
                res[i].SetReadWriteAccess(true, false);
            }



            // Hour records get no volume rescaler. v15, v18, v52 and v53 are never rescaled for
            // any archive type.
            if (archiveType == ArchiveTypeEnum.Current || archiveType == ArchiveTypeEnum.Day)
            { // Масштабируем величины в З-А
                // A single rescaler instance with coefficients 0.001 and 0 is shared by all eight
                // variables it is assigned to.
                Rescaler_Integer_Linear myScaler_V = new Rescaler_Integer_Linear(0.001M, 0.0M);
                v13.MyRescaler = v14.MyRescaler = v16.MyRescaler = v17.MyRescaler = myScaler_V;
                v54.MyRescaler = v55.MyRescaler = v56.MyRescaler = v57.MyRescaler = myScaler_V;
            }

            // Duration rescaling with coefficient 60 applies to Hour and Day, and to any other
            // type except Current.
            if (archiveType != ArchiveTypeEnum.Current)
            { // Масштабируем время нс
                Rescaler_Integer_Linear _R = new Rescaler_Integer_Linear(60.0M, 0.0M);
                for (int i = 0; i < res.Count; ++i)
                {
                    // Variables are selected by type and exact unit string, so the v52 and v53
                    // masses, in measUnitMass_kg, and the volumes, in cubic metres, are left
                    // untouched here.
                    if (res[i] is SlaveVar_Integer && res[i].MeasUnitStr == nsTimeMeasUnitStr)
                    {
                        ((SlaveVar_Integer)res[i]).MyRescaler = _R;
                    }
                }
            }




            v13.ToolTip = "Vст," + "\u00A0" + measUnitVolume_m3;
            v14.ToolTip = "Vств," + "\u00A0" + measUnitVolume_m3;
            v15.ToolTip = "Vст,сум," + "\u00A0" + measUnitVolume_m3;
            v16.ToolTip = "Vст.обр, " + "\u00A0" + measUnitVolume_m3;
            v17.ToolTip = "Vств.обр," + "\u00A0 " + measUnitVolume_m3;
            v18.ToolTip = "Vст.обр,сум," + "\u00A0 " + measUnitVolume_m3;
            v19.ToolTip = "Ра, " + "\u00A0" + "МПа";
            v20.ToolTip = "T,\u00A0°C";
            v23.ToolTip = "Код" + "\u00A0" + "НС";
            v33.ToolTip = "tнс," + nsTimeMeasUnitStr;

            // Признаки спец. обработки
            v0.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;

            // Forward standard and restored volumes are summed over the report period.
            v13.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            v14.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // Reverse-direction volumes are summed too, but tagged ForReverseFlow so that reports
            // keep them apart from forward flow.
            v16.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            v17.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // Pressure and temperature are averaged over the report period instead of summed.
            v19.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            v20.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;

            // Alarm codes are combined with a bitwise OR across records, so a report period shows
            // every alarm bit set in any of its records.
            v23.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;

            // Only the general-alarm duration v33 takes part in the report sum; the other duration
            // counters carry no report flags.
            v33.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // v52 and v53 get tooltips but no report flags, so they appear in records without
            // taking part in summing.
            v52.ToolTip = "Mсум, кг";
            v53.ToolTip = "Mсум.обр, кг";
            v54.ToolTip = "M, кг";
            v55.ToolTip = "Mобр,кг";
            v56.ToolTip = "Mв, кг";
            v57.ToolTip = "Mв.обр,кг";

            v54.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            v55.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            v56.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            v57.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            // The flag word stays part of the record layout but is marked Hidden.
            v34.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

            // Returns the same list held by the group passed out through recordContainer.
            return res;
        }

        /// <summary>
        /// One read task is created per record timestamp from firstRecDT through lastRecDT
        /// inclusive. For example, Hour from 10:00 to 12:00 gives tasks for 10:00, 11:00 and 12:00.
        /// If firstRecDT is after lastRecDT, the result is an empty list rather than null.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask,
          IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, Nullable<int> maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            List<HighPriorityTask> res = new List<HighPriorityTask>();
            bool brk = false;
            bool isFirstRecord = true;
            // The loop ends either when the date passes lastRecDT or when brk is set by an archive
            // type with no time step.
            while (firstRecDT <= lastRecDT && !brk)
            {
                MyHPTask_ReadDataArchRecordImpl readTask = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, channel, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
                readTask.RequestedRecordDateTime = firstRecDT;
                // Only the first task in the sequence is flagged IsFirstRecord, because the flag
                // is cleared right after the first Add.
                readTask.IsFirstRecord = isFirstRecord;
                res.Add(readTask);
                isFirstRecord = false;
                // AddMonths keeps the day number where possible; for example, 31 January steps to
                // 28 or 29 February.
                switch (_ArchRecordType)
                {
                    case ArchiveTypeEnum.Hour: firstRecDT = firstRecDT.AddHours(1); break;
                    case ArchiveTypeEnum.Day: firstRecDT = firstRecDT.AddDays(1); break;
                    case ArchiveTypeEnum.Month: firstRecDT = firstRecDT.AddMonths(1); break;
                    // Any other archive type ends the loop after a single task has been added, and
                    // the method then discards the list.
                    default: brk = true; break;
                }
            }
            // A null result signals an archive type with no time step; callers must check for it
            // separately from an empty list.
            if (!brk)
            {
                return res;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Always returns null: data archives need no preparation task, because record tasks
        /// address each record by its date.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel,
            DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return null;
        }

        /// <summary>
        /// The date-range info task built here is the one GetTasksForReadArchive_Event expects
        /// back. Its record count and first index drive how the read requests are split.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd,
            TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new MyHPTask_ReadEventArchiveInfoByDate_fw43(this, _EventsRecordType, channel, dateBegin, dateEnd, trBeginCallback, trDoneCallback) { Tag = tag };
        }

        /// <summary>
        /// Splits the records found by the info task into consecutive half-open index ranges of at
        /// most five records each. For example, first index 7 and count 12 give the ranges [7,12),
        /// [12,17) and [17,19). Each task is built from the one before it, and the first from the
        /// info task itself. The result is null when the reference is not the fw43 info task or
        /// when no records were found.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            List<HighPriorityTask> res = null;
            const int maxRecordsInRequest = 5;
            HighPriorityTask lastTask = eventArchInfoTaskRef;
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw43) 
            {
                MyHPTask_ReadEventArchiveInfoByDate_fw43 archInfoTask = (MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef;
                if (archInfoTask != null && archInfoTask.m_QuantityOfRecords != 0)
                { // Есть записи в указанном диапазоне
                    // The capacity equals the record count, which is an upper bound on the number
                    // of tasks since each covers at least one record.
                    res = new List<HighPriorityTask>(archInfoTask.m_QuantityOfRecords);
                    int next_i = archInfoTask.m_FirstIndexOfSubDiapazon; // Первый 0-вой индекс в диапазоне порции журнала, которую хотим считать
                    int end_i = next_i + archInfoTask.m_QuantityOfRecords; // Последний 0-вой индекс в диапазоне порции журнала, которую хотим считать
                    int cur_i = 0;
                    int countOfRecordsInSubTask = 0;
                    while (next_i < end_i)
                    {
                        // The remaining count is capped at maxRecordsInRequest, so only the last
                        // range can be shorter than five.
                        countOfRecordsInSubTask = end_i - next_i;
                        // Таск на чтение не более 5 записей журнала
                        if (countOfRecordsInSubTask > maxRecordsInRequest) { countOfRecordsInSubTask = maxRecordsInRequest; }
                        cur_i = next_i + countOfRecordsInSubTask;
                        // Создаём запрос на диапазон записей [next_i, cur_i)
                        MyHPTask_ReadEventArchiveRecord_Impl_fw43 readTask = new MyHPTask_ReadEventArchiveRecord_Impl_fw43(lastTask, next_i, cur_i);
                        res.Add(readTask);
                        // Chaining through lastTask means each read task receives its predecessor
                        // rather than the info task, apart from the first.
                        lastTask = readTask;
                        next_i = cur_i; // сдвигаем дирректрису
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// The base is called first because the two alarm variables assigned next replace whatever
        /// it set. Those variables reuse the bit-name tables filled in the constructor.
        /// </summary>
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp)
        {
            base.LoadVersion_2015(ver, swApp);

            // Current alarm code at 0x30014, decoded with the same names as the archived "Код НС".
            m_Cv_AlarmCode = new SlaveVar_Flags(0x30014, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl);
            // Current event and alarm state, decoded through the event table rather than the alarm
            // table.
            m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(0x3007E, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl);

            // Собираем переменные для выполнения запросов записи и чтения.
            if (null != m_GrpOfVars_Settings_Terminal)
            {

                // где писать и читать единицы измерения для давление
                m_GrpOfVars_Settings_Terminal.AddVariable(new SlaveVar_Integer(0x3100A, S_UInt16Type, m_InitOptions_Reg, "Единицы измерения давления"));
                // Время опроса вычислителя.
                m_GrpOfVars_Settings_Terminal.AddVariable(new SlaveVar_Integer(0x3100B, S_UInt32Type, m_InitOptions_Reg, "Период опроса вычислителя", "мс"));


            }
        }
        #endregion Interface IHasArchivesAndReports реализация

    }
}
