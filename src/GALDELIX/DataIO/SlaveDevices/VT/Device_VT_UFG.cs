/*
 * Drives an external terminal of the Group_UFG family. The constructor sets its firmware list,
 * alarm-bit texts, update tool and serial speeds; the rest serves the info report and archive
 * reads. GetVariablesForArchiveRecord builds a fresh record layout with rescalers and report
 * roles, and GetTasksForReadArchive_Data uses that layout for one read task per hour, day or
 * month. Event archives are read in two stages: a date-based info task runs first, then
 * GetTasksForReadArchive_Event splits the record range it found into chained tasks of at most five
 * records. LoadVersion_2015 rebuilds the alarm and event texts before the base loader runs, then
 * replaces the current alarm variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;





namespace GALDELIX.DataIO.SlaveDevices.VT
{
    /// <summary>
    /// The attribute ties this class to the Group_UFG family under C_DeviceName and declares two
    /// feature flags: AutoIdentificateFWVer and HasDeviceInfoReport. GetDeviceReportTask below
    /// supplies the report behind HasDeviceInfoReport.
    /// </summary>
    [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_UFG, C_DeviceName, FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.HasDeviceInfoReport)]
    internal class Device_VT_UFG : Device_VT_Uni, IHasArchivesAndReports_v3
    {
        #region Конструкторы и настройки

        const string C_DeviceName = "Внешний терминал UFG";
        /// <summary>
        /// SetVersion in the nested report class compares the identifier the device returns against
        /// this exact string. Changing it means a real device no longer has its version applied.
        /// </summary>
        public const string C_DeviceNameShort = "UFG ВТ";
        /// <summary>
        /// Passed to the base constructor together with both names, as the identity string of this
        /// device type.
        /// </summary>
        const string C_DeviceGuidStr = "8AAF4ACD-92D2-49BC-84DB-013A9DDC9831";

        /// <summary>
        /// The constructor fills the firmware list, alarm text table, special instruments and port
        /// speeds. LoadVersion_2015 later rebuilds the alarm table when it runs.
        /// </summary>
        public Device_VT_UFG()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort)
        {
            // This is the only supported firmware entry: display text "1.0" paired with
            // C_VER_1_00. m_UsedFWverIndex = 0 below selects it.
            mp_SupportedFWVersions = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("1.0", C_VER_1_00) };

            #region << Справочники кодов тревог >>
            // Holds 32 slots, one per bit of the 32-bit alarm code. Each slot is addressed by
            // GetFlagIndex of a single-bit mask, and the highest mask used is 0x80000000. A slot
            // that no line here assigns stays null. The array is handed to the archive record's
            // "Код НС" flags variable each time a record layout is built.
            m_ArchiveAlarmCodesBitsImpl = new string[32];
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0001UL)] = "НС от ПП: Т > Tmax";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0002UL)] = "НС от ПП: T < Tmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0004UL)] = "НС от ПП: P > Pmax";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0008UL)] = "НС от ПП: P < Pmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0010UL)] = "НС от ПП: Признак наличия информации в статусе";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0020UL)] = "НС от ПП: Превышение ошибок УЗ";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0040UL)] = "НС от ПП: Загрязнение УЗ";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0100UL)] = "НС от ПП: Сбой ультразвука - нет ни одного луча";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x4000UL)] = "НС от ПП: Сбой АЦП";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x8000UL)] = "НС от ПП: Сбой памяти";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x10000UL)] = "Общий бит НС от ПП";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x20000UL)] = "Нет питания";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000UL)] = "Нет связи с ПП";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000UL)] = "НС по расходу: Q > Qmax или Qotc <= Q <= Qmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x100000UL)] = "НС по температуре: Т > Tmax или T < Tmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x200000UL)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x400000UL)] = "НС по скорости звука: Vs > Vs max или Vs < Vs min";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x800000UL)] = "НС по скорости потока: Vp > Vp max или Vp < Vp min";
            // Assignment order does not matter: every line writes the slot for its own distinct
            // mask. 0x80000000 and 0x40000000 can therefore come after the lower bits.
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000000UL)] = "Общий бит НС";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000000UL)] = "НС по расчёту коэффициента сжимаемости";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x2000UL)] = "НС от ПП: Сервисный режим";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x1000UL)] = "НС от ПП: Ошибка настроек прибора";
            #endregion

            // The firmware update form is the only special instrument. It is registered as
            // applicable to firmware C_VER_1_00.
            List<SlaveDeviceSpecialInstruments> specInstruments = new List<SlaveDeviceSpecialInstruments>();
            specInstruments.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_VT), true, new int[] { C_VER_1_00 }));

            m_SpecialInstruments = specInstruments.ToArray();
            m_UsedFWverIndex = 0;
            // These are the serial baud rates offered for this device, from 9600 up to 115200.
            m_MySerialPortSpeeds = new int[] { 9600, 19200, 38400, 57600, 115200 };
        }

        #endregion


        #region Методы интерфейсов

        #region << IHasDeviceInfoReport_v2 >>

        /// <summary>
        /// Each call returns a new report task bound to this device and to the given callbacks and
        /// tag.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, 
            TransactionDoneEventDLG trDoneCallback, object tag)
        { return new ReportDeviceInfo_VT_UFG(this, trBeginCallback, trDoneCallback, tag); }

        /// <summary>
        /// This report class differs from its base only in SetVersion, which filters by the
        /// identifier the device reports.
        /// </summary>
        internal class ReportDeviceInfo_VT_UFG : ReportDeviceInfo_VK_ReportServerId
        {
            public ReportDeviceInfo_VT_UFG(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback,
                TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, trBeginCallback, trDoneCallback, tag)
            {
            }

            protected override void SetVersion(string deviceID, string nmzver, string mzver)
            {
                // The version map is cleared before the identifier check. A device that reports a
                // different name is then left with no detected map, instead of keeping one from an
                // earlier report.
                m_ParamsMapVersionDetected = null; // сбросили версию действия с параметрами (не было еще заполнения)

                // Only an exact match with C_DeviceNameShort passes the identifier and both
                // version strings to the base. Any other identifier, including null, skips the
                // base call entirely.
                if (deviceID == C_DeviceNameShort)
                {
                    base.SetVersion(deviceID, nmzver, mzver);
                }
            }
        }



        #endregion

        #region << IHasArchivesAndReports_v3 >>

        /// <summary>
        /// A new HPTask_ReadDataArchiveInfo_VT_Uni is created per call, bound to this device and
        /// the callbacks.
        /// </summary>
        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, 
            TransactionDoneEventDLG trDoneCallback, object tag)
        { return new HPTask_ReadDataArchiveInfo_VT_Uni(this, trBeginCallback, trDoneCallback, tag); }

        /// <summary>
        /// Both alarm and change events are read by date/time through the info task that
        /// GetTask_PrepareReadArchive_Event creates.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 = new EventTypeEnum[]
        {
            EventTypeEnum.Alarms_ByDateTime,
            EventTypeEnum.Changes_ByDateTime
        };
        /// <summary>
        /// Hour and day are the data archives advertised to callers through DataArchives.
        /// </summary>
        protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[]
        {
            ArchiveTypeEnum.Hour,
            ArchiveTypeEnum.Day
        };

        /// <summary>
        /// Both properties return the shared static arrays themselves, not copies. A caller that
        /// writes into them changes the lists for every instance of this class.
        /// </summary>
        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        { get { return m_SupportedEvents_after43; } }
        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
        { get { return m_SupportedArchives; } }

        /// <summary>
        /// Each call builds new variable objects, so layouts from separate calls share no state
        /// apart from the rescaler choices made per archive type. The returned list is the group's
        /// own VariablesList, in the order the variables are added, and recordContainer receives
        /// the group itself.
        /// </summary>
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType,
            out object recordContainer)
        {
            recordContainer = null; // Служебный объект собственного типа, связанного с записью данного
            SlaveVar_Integer cvV_work,
                cvV_Std,
                cvV_srec,
                cvV_std_srec,
                cvV_sum_work,
                cvV_sum_std,
                cvV_work_Reverse,
                cvV_Std_Reverse,
                cvV_work_rec_Reverse,
                cvV_std_rec_Reverse,
                cvV_sum_work_Reverse,
                cvV_sum_std_Reverse;
            SlaveVar_Float
                cvP,
                cvT;
            SlaveVar_Flags cv_AlarmCode;
            SlaveVar_Integer cv_TimeWzerobit;

            SlaveVar_Flags cv_RecError = null;
            SlaveVar_Integer
                cv_Mass = null,
                cv_Mass_Reverse = null,
                cv_MassAvg = null,
                cv_MassAvg_Reverse = null,
                cv_MassRec = null,
                cv_MassRec_Reverse = null;

            // Every variable of one archive record is collected into this group, which is also
            // returned through recordContainer.
            GroupOfVariables rec = new GroupOfVariables(SegmentCellType.Word, 0x03, 0x02);
            recordContainer = rec;

            // The record timestamp sits at 0x2003 in DT_SpiGr format. SetSpecialApplicable marks
            // it as the field carrying the record's date/time.
            SlaveVar_DateTime svRecDateTime = new SlaveVar_DateTime(0x2003,
                SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время записи");
            rec.AddVariables(svRecDateTime);
            #region << Выполнить отображение объекта DataRecordDescriptor.DateTime на SlaveVar_DateTime >>
            svRecDateTime.SetSpecialApplicable(SpecialApplicableOfSlaveVar.HisData_RecordDateTime, true);
            #endregion

            // Working volumes are at 0x32007, 0x3200B, 0x3200F and on; the standard volumes added
            // below sit at the addresses in between (0x32009, 0x3200D, …). Consecutive UInt32
            // values therefore step by two addresses. The summed volumes use the literal "м³" unit
            // and no precision string.
            rec.AddVariable(cvV_work = new SlaveVar_Integer(0x32007, S_UInt32Type, m_InitOptions_Reg, "Объем рабочий", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_srec = new SlaveVar_Integer(0x3200B, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный рабочий", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_sum_work = new SlaveVar_Integer(0x3200F, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный рабочий", "м³"));
            rec.AddVariable(cvV_work_Reverse = new SlaveVar_Integer(0x32013, S_UInt32Type, m_InitOptions_Reg, "Объем рабочий реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_work_rec_Reverse = new SlaveVar_Integer(0x32017, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный рабочий реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_sum_work_Reverse = new SlaveVar_Integer(0x3201B, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный рабочий реверсивный", "м³"));

            rec.AddVariable(cvV_Std = new SlaveVar_Integer(0x32009, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_std_srec = new SlaveVar_Integer(0x3200D, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_sum_std = new SlaveVar_Integer(0x32011, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный", "м³"));
            rec.AddVariable(cvV_Std_Reverse = new SlaveVar_Integer(0x32015, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_std_rec_Reverse = new SlaveVar_Integer(0x32019, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            rec.AddVariable(cvV_sum_std_Reverse = new SlaveVar_Integer(0x3201D, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный реверсивный", "м³"));

            // The compressibility factor and conversion factor are kept without local references.
            // They get no tooltip and no report role below.
            rec.AddVariable(new SlaveVar_Float(0x3201F, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости"));
            rec.AddVariable(cvP = new SlaveVar_Float(0x32021, S_Float32Type, m_InitOptions_Reg, "Давление (абс)", "МПа", "G4"));
            rec.AddVariable(cvT = new SlaveVar_Float(0x32023, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1"));
            rec.AddVariable(new SlaveVar_Float(0x32025, S_Float32Type, m_InitOptions_Reg, "Коэффициент перевода"));

            // The accumulated masses here take no rescaler later. Only the average and restored
            // masses (0x3203F–0x32045) share the volume rescaler.
            rec.AddVariable(cv_Mass = new SlaveVar_Integer(0x3203B, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса", "кг"));
            rec.AddVariable(cv_Mass_Reverse = new SlaveVar_Integer(0x3203D, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса для реверсивного направления", "кг"));
            rec.AddVariable(cv_MassAvg = new SlaveVar_Integer(0x3203F, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период", "кг", "N3"));
            rec.AddVariable(cv_MassAvg_Reverse = new SlaveVar_Integer(0x32041, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период для реверсивного направления", "кг", "N3"));
            rec.AddVariable(cv_MassRec = new SlaveVar_Integer(0x32043, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса", "кг/ч", "N3"));
            rec.AddVariable(cv_MassRec_Reverse = new SlaveVar_Integer(0x32045, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса для реверсивного направления", "кг/ч", "N3"));

            // The text table passed here is whatever m_ArchiveAlarmCodesBitsImpl holds when this
            // method runs. That is either the constructor's table or the one rebuilt by
            // LoadVersion_2015.
            rec.AddVariable(cv_AlarmCode = new SlaveVar_Flags(0x32027, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl));
            // Every alarm-duration variable from here to 0x32039 uses nsTimeMeasUnitStr. The
            // minute-to-second rescaler below selects variables by exactly this unit string, so a
            // different unit would leave a duration unscaled.
            rec.AddVariable(new SlaveVar_Integer(0x32029, S_UInt16Type, m_InitOptions_Reg, "Количество точек"));
            rec.AddVariable(new SlaveVar_Integer(0x3202A, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС от ПП)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202B, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет питания)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202C, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет связи)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202D, S_UInt16Type, m_InitOptions_Reg, "Время НС (Q > Qmax или Qotc <= Q <= Qmin)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202E, S_UInt16Type, m_InitOptions_Reg, "Время НС (Т > Tmax или T < Tmin)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x3202F, S_UInt16Type, m_InitOptions_Reg, "Время НС (P > 1.1 * Pmax или P < Pmin)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32030, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vs > Vs max или Vs < Vs min)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32031, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vp > Vp max или Vp < Vp min)", nsTimeMeasUnitStr));
            // These labels name raw masks 0x01000000–0x20000000. None of these masks is given text
            // in m_ArchiveAlarmCodesBitsImpl.
            rec.AddVariable(new SlaveVar_Integer(0x32032, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х01000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32033, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х02000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32034, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х04000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32035, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х08000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32036, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х10000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32037, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х20000000)", nsTimeMeasUnitStr));
            rec.AddVariable(new SlaveVar_Integer(0x32038, S_UInt16Type, m_InitOptions_Reg, "Время НС (НС по расчёту Ксж)", nsTimeMeasUnitStr));
            rec.AddVariable(cv_TimeWzerobit = new SlaveVar_Integer(0x32039, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС)", nsTimeMeasUnitStr));
            // The record error flags use the shared C_ArchiveFlags label and
            // m_ArchiveFlagsCodesBitsImpl. They are marked Hidden near the end of the method.
            rec.AddVariable(cv_RecError = new SlaveVar_Flags(0x3203A, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl));

            // aSlaveVars is the group's own list, so the settings applied through it below reach
            // the variables inside rec.
            List<ASlaveVariable> aSlaveVars = rec.VariablesList;
            // ...!!! по умолчанию выставляем тип к uint16 для всех для того, чтобы значения читались ограниченное по макс. кол-ву регистров число (иначе появится ошибка о слишком длинном ответе)
            for (int sli = 0; sli < aSlaveVars.Count; sli++)
            {
                // This loop runs after every AddVariable call, so no record variable escapes the
                // Word storage type and the access setting.
                aSlaveVars[sli].CellStoreType = SegmentCellType.Word;
                aSlaveVars[sli].SetReadWriteAccess(true, false);
            }
            // Volume and mass scaling applies only to Day records or an unspecified type. Hour
            // records keep their raw integers.
            if (archiveType == ArchiveTypeEnum.UNKNOWN_ARCH || archiveType == ArchiveTypeEnum.Day)
            {
                // With a linear factor of 0.001 and offset 0, a raw 12345 becomes 12.345. The one
                // rescaler object is shared by all variables assigned to it.
                Rescaler_Integer_Linear rescaler_Volumes = new Rescaler_Integer_Linear(0.001m, 0.0m); // на прибор выводим V в м3
                // The summed volumes (cvV_sum_*) and accumulated masses are not given this
                // rescaler, so they keep their raw scale.
                cvV_work.MyRescaler = cvV_Std.MyRescaler = cvV_srec.MyRescaler = cvV_std_srec.MyRescaler = rescaler_Volumes;
                cvV_work_Reverse.MyRescaler = cvV_Std_Reverse.MyRescaler = cvV_work_rec_Reverse.MyRescaler = cvV_std_rec_Reverse.MyRescaler = rescaler_Volumes;
                if (cv_MassAvg != null)
                {
                    cv_MassAvg.MyRescaler = cv_MassAvg_Reverse.MyRescaler = cv_MassRec.MyRescaler = cv_MassRec_Reverse.MyRescaler = rescaler_Volumes;
                }
            }

            // Any specified archive type, Hour or Day alike, gets alarm durations multiplied by
            // 60; for example, a raw 3 becomes 180. UNKNOWN_ARCH keeps the raw values.
            if (archiveType != ArchiveTypeEnum.UNKNOWN_ARCH)
            {
                Rescaler_Integer_Linear rescaler_seconds = new Rescaler_Integer_Linear(60.0m, 0.0m);
                foreach (var v_tmp in aSlaveVars)
                {
                    // A variable qualifies only if it is a SlaveVar_Integer whose MeasUnitStr
                    // equals nsTimeMeasUnitStr. Floats and flags are never rescaled here.
                    if (v_tmp is SlaveVar_Integer && v_tmp.MeasUnitStr == nsTimeMeasUnitStr)
                    {
                        ((SlaveVar_Integer)v_tmp).MyRescaler = rescaler_seconds;
                    }
                }
            }

            cvV_work.ToolTip = "Vp,\u00A0" + measUnitVolume_m3;
            cvV_Std.ToolTip = "Vст,\u00A0" + measUnitVolume_m3;
            cvV_srec.ToolTip = "Vpв,\u00A0" + measUnitVolume_m3;
            cvV_std_srec.ToolTip = "Vств,\u00A0" + measUnitVolume_m3;
            cvV_sum_work.ToolTip = "Vр,сум,\u00A0" + measUnitVolume_m3;
            cvV_sum_std.ToolTip = "Vст,сум,\u00A0" + measUnitVolume_m3;
            cvV_work_Reverse.ToolTip = "Vp.обр,\u00A0 " + measUnitVolume_m3;
            cvV_Std_Reverse.ToolTip = "Vст.обр, \u00A0" + measUnitVolume_m3;
            cvV_work_rec_Reverse.ToolTip = "Vpв.обр, \u00A0" + measUnitVolume_m3;
            cvV_std_rec_Reverse.ToolTip = "Vств.обр,\u00A0 " + measUnitVolume_m3;
            cvV_sum_work_Reverse.ToolTip = "Vр.обр,сум,\u00A0 " + measUnitVolume_m3;
            cvV_sum_std_Reverse.ToolTip = "Vст.обр,сум,\u00A0 " + measUnitVolume_m3;
            cvP.ToolTip = "Ра, \u00A0МПа"; // Ра
            cvT.ToolTip = "T,\u00A0°C"; // Т
            cv_AlarmCode.ToolTip = "Код\u00A0НС"; // Кнс
            cv_TimeWzerobit.ToolTip = "tнс," + nsTimeMeasUnitStr;

            #region Для отчётов: добавление информации об ориентации и взаимосвязанности фактических параметров для корректного НАЧИСЛЕНИЯ СУММ/СРЕДНИХ
            // Every role below is added with |=, so bits set earlier, such as the timestamp role
            // from SetSpecialApplicable, are preserved.
            svRecDateTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;

            // обязательность суммирования
            cvV_work.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum; // Vp
            // Forward working, standard and restored volumes are summed in reports. The cumulative
            // cvV_sum_* counters receive no summation role.
            cvV_Std.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum; // Vст
            cvV_srec.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum; // Vрв
            cvV_std_srec.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum; // Vств
            // Reverse-flow volumes carry the ForReverseFlow bit as well as Sum.
            cvV_work_Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            cvV_Std_Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            cvV_work_rec_Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            cvV_std_rec_Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // для средних значений
            cvP.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean; // Ра
            cvT.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean; // Т
            // The alarm code is marked as alarm flags combined by OR, so a bit set in any record
            // counts for the whole period.
            cv_AlarmCode.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR; // Кнс
            // Only the general alarm-bit duration is summed as alarm duration. The other duration
            // counters get no report role.
            cv_TimeWzerobit.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum; // tнс

            if (cv_MassAvg != null)
            {
                cv_Mass.ToolTip = "Mсум, кг";
                cv_Mass_Reverse.ToolTip = "Mсум.обр, кг";
                cv_MassAvg.ToolTip = "M, кг";
                cv_MassAvg_Reverse.ToolTip = "Mобр,кг";
                cv_MassRec.ToolTip = "Mв, кг";
                cv_MassRec_Reverse.ToolTip = "Mв.обр,кг";
                // The masses follow the same pattern as the volumes: averages and restored values
                // are summed, and reverse ones also carry ForReverseFlow. The accumulated totals
                // get only tooltips.
                cv_MassAvg.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                cv_MassAvg_Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                cv_MassRec.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                cv_MassRec_Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            }

            // The record error flags stay in the layout but are marked Hidden.
            cv_RecError.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
            #endregion

            return aSlaveVars;
        }

        /// <summary>
        /// The method creates one read task per record step from firstRecDT to lastRecDT inclusive.
        /// For example, Hour from 10:00 to 13:00 yields four tasks at 10:00, 11:00, 12:00 and
        /// 13:00. If firstRecDT is later than lastRecDT, the result is an empty list, not null.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel,
            HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT,
            int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            List<HighPriorityTask> retval = new List<HighPriorityTask>();
            bool unsupportedArchive = false;
            bool isFirstRecord = true;

            // Each pass creates a task for the current date before advancing it. An unsupported
            // archive type therefore creates one task and then stops the loop.
            while (firstRecDT <= lastRecDT && !unsupportedArchive)
            {
                MyHPTask_ReadDataArchRecordImpl recTask = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, channel, varsForArchRecord,
                    trBeginCallback, trDoneCallback, 3000, tag);
                recTask.RequestedRecordDateTime = firstRecDT;
                // Only the first task of the range has IsFirstRecord set.
                recTask.IsFirstRecord = isFirstRecord;
                retval.Add(recTask);
                isFirstRecord = false;

                switch (_ArchRecordType)
                {
                    case ArchiveTypeEnum.Hour: firstRecDT = firstRecDT.AddHours(1); break;
                    // AddDays keeps the time of day unchanged.
                    case ArchiveTypeEnum.Day: firstRecDT = firstRecDT.AddDays(1); break;
                    // AddMonths clamps to the month's length. January 31 steps to February 28 (29
                    // in a leap year), and later steps continue from that clamped day.
                    case ArchiveTypeEnum.Month: firstRecDT = firstRecDT.AddMonths(1); break;
                    default: unsupportedArchive = true; break;
                }
            }

            // For an unsupported type, the already built task is discarded and null is returned.
            return unsupportedArchive ? null : retval;
        }

        #endregion

        #region << IHasFileReaderAsSMART >>

        /// <summary>
        /// This returns null in every case, so no preparation task exists for data archive reads.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel,
            DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback,
            object tag) { return null; }

        #endregion

        #region << IHasArchivesAndReports_v3 - методы для вычитки архивов событий - такие же как в TSRV024

        /// <summary>
        /// The date range is passed to the info task's constructor. Tag is set through the object
        /// initializer after construction.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel,
            DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new MyHPTask_ReadEventArchiveInfoByDate_fw43(this, _EventsRecordType, channel, dateBegin, dateEnd,
                trBeginCallback, trDoneCallback) { Tag = tag };
        }

        /// <summary>
        /// The method splits the record range found by the info task, starting at
        /// m_FirstIndexOfSubDiapazon and covering m_QuantityOfRecords records, into tasks of at
        /// most five records. Each task receives the previous one, and the first receives the info
        /// task itself. For example, start 10 and quantity 12 give [10,15), [15,20) and [20,22).
        /// The result is null when the argument is not that task type or its quantity is zero.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            List<HighPriorityTask> retval = null;

            HighPriorityTask task_tmp = eventArchInfoTaskRef;
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw43
                && eventArchInfoTaskRef != null
                && ((MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef).m_QuantityOfRecords != 0)
            {
                // The quantity is used as the list capacity. A negative value makes the List
                // constructor throw ArgumentOutOfRangeException.
                retval = new List<HighPriorityTask>(((MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef).m_QuantityOfRecords);
                int start_sub = ((MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef).m_FirstIndexOfSubDiapazon;
                int end_subdiap = start_sub + ((MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef).m_QuantityOfRecords;
                int hypoten_end_sub = 0, count_sub_to_uarts = 0;
                while (start_sub < end_subdiap)
                {
                    // The chunk size is the smaller of the remaining count and 5.
                    if ((count_sub_to_uarts = end_subdiap - start_sub) > 5) count_sub_to_uarts = 5;
                    hypoten_end_sub = start_sub + count_sub_to_uarts;
                    MyHPTask_ReadEventArchiveRecord_Impl_fw43 neW_task = new MyHPTask_ReadEventArchiveRecord_Impl_fw43(task_tmp, start_sub, hypoten_end_sub);
                    retval.Add(neW_task);
                    // Each new task becomes the predecessor of the next, so the created tasks form
                    // one chain.
                    task_tmp = neW_task;
                    start_sub = hypoten_end_sub;
                }
            }

            return retval;
        }

        #endregion

        #endregion

        /// <summary>
        /// The text tables are replaced before the base loader runs, so the base sees the new
        /// arrays if it reads them. The two current alarm variables are assigned after the base
        /// call, so they are what remains even if the base sets the same fields.
        /// </summary>
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp)
        {
            #region << Справочники кодов тревог >>
                        m_ArchiveAlarmCodesBitsImpl = new string[32];
                        m_ArchiveEventCodesBitsImpl = new string[32];
                        #region описание тревог архивных записей
                        // These texts duplicate the constructor's archive alarm table, so archive
                        // records built after this call still get labelled alarm bits.
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0001UL)] = "НС от ПП: Т > Tmax";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0002UL)] = "НС от ПП: T < Tmin";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0004UL)] = "НС от ПП: P > Pmax";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0008UL)] = "НС от ПП: P < Pmin";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0010UL)] = "НС от ПП: Признак наличия информации в статусе";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0020UL)] = "НС от ПП: Превышение ошибок УЗ";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0040UL)] = "НС от ПП: Загрязнение УЗ";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x0100UL)] = "НС от ПП: Сбой ультразвука - нет ни одного луча";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x4000UL)] = "НС от ПП: Сбой АЦП";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x8000UL)] = "НС от ПП: Сбой памяти";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x10000UL)] = "Общий бит НС от ПП";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x20000UL)] = "Нет питания";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000UL)] = "Нет связи с ПП";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000UL)] = "НС по расходу: Q > Qmax или Qotc <= Q <= Qmin";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x100000UL)] = "НС по температуре: Т > Tmax или T < Tmin";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x200000UL)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x400000UL)] = "НС по скорости звука: Vs > Vs max или Vs < Vs min";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x800000UL)] = "НС по скорости потока: Vp > Vp max или Vp < Vp min";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000000UL)] = "НС по расчёту коэффициента сжимаемости";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x2000UL)] = "НС от ПП: Сервисный режим";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x1000UL)] = "НС от ПП: Ошибка настроек прибора";
                        m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000000UL)] = "Общий бит НС";
                        #endregion

                        #region << Справочники строк битовых кодов тревог текущих событий >>
                        m_ArchiveEventCodesBitsImpl = new string[32];
                        // Event texts for the current-state flags variable created at 0x3007E
                        // after the base call.
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001UL)] = "Режим работы от сети";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00400000UL)] = "Ошибка LCD";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00800000UL)] = "Ошибка микросхемы часов";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x01000000UL)] = "Низкий уровень напряжения питания";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x02000000UL)] = "Низкий уровень заряда батареи";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x04000000UL)] = "Вскрытие корпуса";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x08000000UL)] = "Внешнее питание";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x10000000UL)] = "Ошибка токового выхода";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x20000000UL)] = "Ошибка м/сх FLASH";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000000UL)] = "Ошибка м/сх FRAM";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000000UL)] = "Общий бит тревог";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00100000UL)] = "Защита записи параметров включена";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00200000UL)] = "Расход в диапазоне Qотс < Q < Qmin";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001UL)] = "Режим работы от сети";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00400000UL)] = "Ошибка LCD";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00800000UL)] = "Ошибка микросхемы часов";

                        // The low bits 0x2, 0x4 and 0x8 describe sensor connection and the
                        // applicability limits of the calculation method.
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000002UL)] = "Датчики P и T не подключены";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000004UL)] = "Выход за пределы применимости метода расчёта по температуре";
                        m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000008UL)] = "Выход за пределы применимости метода расчёта по давлению";
                        #endregion
            #endregion
            base.LoadVersion_2015(ver, swApp);
            // The current alarm code is read from 0x30014 as UInt32 flags, using the alarm table
            // rebuilt above.
            m_Cv_AlarmCode = new SlaveVar_Flags(0x30014, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl); // Кнс
            // The current events and alarms state is read from 0x3007E, with texts from the event
            // table rebuilt above.
            m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(0x3007E, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl);

        }
    }
}
