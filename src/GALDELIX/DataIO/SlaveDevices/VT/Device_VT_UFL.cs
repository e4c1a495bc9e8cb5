/*
 * Describes the UFL external terminal as a Modbus slave device: its firmware list, serial speeds,
 * alarm and event bit labels, and how its hourly and daily data archives and its event archive are
 * read. Data archives are read in two steps. GetVariablesForArchiveRecord builds the register map
 * of one archive record, then GetTasksForReadArchive_Data queues one record-read task per
 * timestamp. Event archives first run an info-by-date task, and GetTasksForReadArchive_Event
 * splits that task's record count and first index into chained read tasks. The alarm label table,
 * filled in the constructor and again in LoadVersion_2015, feeds the record's alarm-code variable
 * and the current-state variables.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.VT
{
    /// <summary>
    /// Внешний терминал UFL
    /// </summary>
    internal class Device_VT_UFL : Device_VT_Uni, IHasArchivesAndReports_v3
    {
        private const string C_DeviceName = "Внешний терминал UFL";

        /// <summary>
        /// SetVersion in the nested report class lets the base class detect a version only when the
        /// reported device ID equals this string, so it must match what the meter reports exactly.
        /// </summary>
        public const string C_DeviceNameShort = "UFL ВТ";

        private const string C_DeviceGuidStr = "02314BCB-FE06-4C89-859B-E87352712499";


        /// <summary>
        /// Sets the firmware list, alarm bit labels, special instruments and serial speeds; the
        /// same alarm labels are set again in LoadVersion_2015.
        /// </summary>
        public Device_VT_UFL()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort)
        {
            // Only firmware "1.0" is listed, and its code C_VER_1_00 is also the only version the
            // firmware-update instrument below is offered for.
            this.mp_SupportedFWVersions = new KeyValuePair<string, int>[]
                { 
                    new KeyValuePair<string,int>("1.0",C_VER_1_00),
                };

            // Thirty-two slots, one per bit of the UInt32 alarm code read at 0x32027; slots that
            // no line below fills stay null.
            this.m_ArchiveAlarmCodesBitsImpl = new string[32];

            // Each label goes into the slot GetFlagIndex gives for its mask; masks with no line
            // here, such as 0x0200 or 0x01000000, have no label.
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x01)] = "НС от ПП: Т > Tmax";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x02)] = "НС от ПП: T < Tmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x04)] = "НС от ПП: P > Pmax";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x08)] = "НС от ПП: P < Pmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x010)] = "НС от ПП: Признак наличия информации в статусе";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x020)] = "НС от ПП: Превышение ошибок УЗ";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x040)] = "НС от ПП: Загрязнение УЗ";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0100)] = "НС от ПП: Сбой ультразвука - нет ни одного луча";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x04000)] = "НС от ПП: Сбой АЦП";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x08000)] = "НС от ПП: Сбой памяти";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x010000)] = "Общий бит НС от ПП";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x020000)] = "Нет питания";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x040000)] = "Нет связи с ПП";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x080000)] = "НС по расходу: Q > Qmax или Qotc <= Q <= Qmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0100000)] = "НС по температуре: Т > Tmax или T < Tmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0200000)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0400000)] = "НС по скорости звука: Vs > Vs max или Vs < Vs min";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0800000)] = "НС по скорости потока: Vp > Vp max или Vp < Vp min";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x80000000)] = "Общий бит НС";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x40000000)] = "НС по расчёту коэффициента сжимаемости";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x02000)] = "НС от ПП: Сервисный режим";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x01000)] = "НС от ПП: Ошибка настроек прибора";

            List<SlaveDeviceSpecialInstruments> si = new List<SlaveDeviceSpecialInstruments>();
            // Registers the firmware-update form as the device's only special instrument, offered
            // for version code C_VER_1_00.
            si.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_VT), true, new int[] { C_VER_1_00 }));

            this.m_SpecialInstruments = si.ToArray();

            m_UsedFWverIndex = 0;
            // Five baud rates, from 9600 up to 115200.
            m_MySerialPortSpeeds = new int[] { 9600, 19200, 38400, 57600, 115200 };
        }

        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // The report task is the nested ReportDeviceInfo_VT_UFL, whose SetVersion filters on
            // the device ID.
            return new ReportDeviceInfo_VT_UFL(this, trBeginCallback, trDoneCallback, tag);
        }

        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // Archive info is read with the VT task shared by the VT device family rather than a
            // UFL-specific one.
            return new HPTask_ReadDataArchiveInfo_VT_Uni(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Both event archives are selected by date/time. The static array is shared by every
        /// instance and returned as is.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 = new EventTypeEnum[] { EventTypeEnum.Alarms_ByDateTime, EventTypeEnum.Changes_ByDateTime };

        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        {
            get { return m_SupportedEvents_after43; }
        }

        /// <summary>
        /// Only hourly and daily data archives are listed here, though GetTasksForReadArchive_Data
        /// also steps through monthly records.
        /// </summary>
        protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[] { ArchiveTypeEnum.Hour, ArchiveTypeEnum.Day };

        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
        {
            get { return m_SupportedArchives; }
        }

        /// <summary>
        /// Builds the variable list for one data archive record, sets rescaling by archive type,
        /// and marks which variables reports sum, average or combine. The group is handed back
        /// through recordContainer, and its VariablesList is the returned list, so both describe
        /// the same variables.
        /// </summary>
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
        {
            recordContainer = null;

            SlaveVar_Integer vw, vwr, vws, vo, vor, vos, vw_rev, vwr_rev, vws_rev, vo_rev, vor_rev, vos_rev;
            SlaveVar_Float p, t;
            SlaveVar_Flags ac;
            SlaveVar_Integer alarmTime;
            SlaveVar_Flags ArchiveFlags1 = null;
            SlaveVar_Integer mSum = null;
            SlaveVar_Integer mSum_rev = null;
            SlaveVar_Integer mMean = null;
            SlaveVar_Integer mMean_rev = null;
            SlaveVar_Integer mRestored = null;
            SlaveVar_Integer mRestored_rev = null;
            GroupOfVariables groupResult = new GroupOfVariables(SegmentCellType.Word, 3, 2/*2 дополнительных побайтовых адреса*/);
            // The caller's record container is this group, the same object whose VariablesList is
            // returned.
            recordContainer = groupResult;

            // Record timestamp at 0x2003; it gets the record date/time flag here and again through
            // the |= further down.
            SlaveVar_DateTime dt = new SlaveVar_DateTime(0x2003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время записи");
            groupResult.AddVariables(new ASlaveVariable[] { dt });
            dt.SetSpecialApplicable(SpecialApplicableOfSlaveVar.HisData_RecordDateTime, true);

            // Volume totals are UInt32, so they take two words each and addresses step by 2.
            // Forward working volume sits at 0x32007, restored at 0x3200B and total at 0x3200F,
            // with the standard-volume counterparts at 0x32009, 0x3200D and 0x32011. List order
            // follows the kind of volume, not the address.
            groupResult.AddVariable(vw = new SlaveVar_Integer(0x32007, S_UInt32Type, m_InitOptions_Reg, "Объем рабочий", measUnitVolume_m3, VolumePrecisionStr));
            groupResult.AddVariable(vwr = new SlaveVar_Integer(0x3200B, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный рабочий", measUnitVolume_m3, VolumePrecisionStr));
            // Total volumes take a literal unit and no precision string; they get no rescaler and
            // no report flag below.
            groupResult.AddVariable(vws = new SlaveVar_Integer(0x3200F, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный рабочий", "м³"));
            groupResult.AddVariable(vw_rev = new SlaveVar_Integer(0x32013, S_UInt32Type, m_InitOptions_Reg, "Объем рабочий реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            groupResult.AddVariable(vwr_rev = new SlaveVar_Integer(0x32017, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный рабочий реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            groupResult.AddVariable(vws_rev = new SlaveVar_Integer(0x3201B, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный рабочий реверсивный", "м³"));
            groupResult.AddVariable(vo = new SlaveVar_Integer(0x32009, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный", measUnitVolume_m3, VolumePrecisionStr));
            groupResult.AddVariable(vor = new SlaveVar_Integer(0x3200D, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный", measUnitVolume_m3, VolumePrecisionStr));
            groupResult.AddVariable(vos = new SlaveVar_Integer(0x32011, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный", "м³"));
            groupResult.AddVariable(vo_rev = new SlaveVar_Integer(0x32015, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            groupResult.AddVariable(vor_rev = new SlaveVar_Integer(0x32019, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr));
            groupResult.AddVariable(vos_rev = new SlaveVar_Integer(0x3201D, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный реверсивный", "м³"));
            // Compressibility and conversion factors are added without keeping a reference, so
            // nothing below changes them.
            groupResult.AddVariable(new SlaveVar_Float(0x3201F, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости"));
            groupResult.AddVariable(p = new SlaveVar_Float(0x32021, S_Float32Type, m_InitOptions_Reg, "Давление (абс)", "МПа", "G4"));
            groupResult.AddVariable(t = new SlaveVar_Float(0x32023, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1"));
            groupResult.AddVariable(new SlaveVar_Float(0x32025, S_Float32Type, m_InitOptions_Reg, "Коэффициент перевода"));

            // Mass totals run from 0x3203B to 0x32045, two words apart, after the archive flags
            // word at 0x3203A.
            mSum = new SlaveVar_Integer(0x3203B, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса", "кг");
            mSum_rev = new SlaveVar_Integer(0x3203D, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса для реверсивного направления", "кг");
            mMean = new SlaveVar_Integer(0x3203F, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период", "кг", "N3");
            mMean_rev = new SlaveVar_Integer(0x32041, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период для реверсивного направления", "кг", "N3");
            mRestored = new SlaveVar_Integer(0x32043, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса", "кг/ч", "N3");
            mRestored_rev = new SlaveVar_Integer(0x32045, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса для реверсивного направления", "кг/ч", "N3");
            groupResult.AddVariable(mSum);
            groupResult.AddVariable(mSum_rev);
            groupResult.AddVariable(mMean);
            groupResult.AddVariable(mMean_rev);
            groupResult.AddVariable(mRestored);
            groupResult.AddVariable(mRestored_rev);

            // Labels come from m_ArchiveAlarmCodesBitsImpl as it stands when this method is
            // called, whether set by the constructor or by LoadVersion_2015.
            groupResult.AddVariable(ac = new SlaveVar_Flags(0x32027, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl));
            groupResult.AddVariable(new SlaveVar_Integer(0x32029, S_UInt16Type, m_InitOptions_Reg, "Количество точек"));
            // Sixteen UInt16 alarm-duration counters, one word each, from 0x3202A to 0x32039. All
            // use nsTimeMeasUnitStr, which is how the rescale loop below finds them.
            groupResult.AddVariable(new SlaveVar_Integer(0x3202A, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС от ПП)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x3202B, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет питания)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x3202C, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет связи)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x3202D, S_UInt16Type, m_InitOptions_Reg, "Время НС (Q > Qmax или Qotc <= Q <= Qmin)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x3202E, S_UInt16Type, m_InitOptions_Reg, "Время НС (Т > Tmax или T < Tmin)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x3202F, S_UInt16Type, m_InitOptions_Reg, "Время НС (P > 1.1 * Pmax или P < Pmin)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32030, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vs > Vs max или Vs < Vs min)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32031, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vp > Vp max или Vp < Vp min)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32032, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х01000000)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32033, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х02000000)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32034, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х04000000)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32035, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х08000000)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32036, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х10000000)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32037, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х20000000)", nsTimeMeasUnitStr));
            groupResult.AddVariable(new SlaveVar_Integer(0x32038, S_UInt16Type, m_InitOptions_Reg, "Время НС (НС по расчёту Ксж)", nsTimeMeasUnitStr));
            groupResult.AddVariable(alarmTime = new SlaveVar_Integer(0x32039, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС)", nsTimeMeasUnitStr));
            // A UInt16 flags word labelled by m_ArchiveFlagsCodesBitsImpl; it is flagged Hidden
            // near the end.
            groupResult.AddVariable(ArchiveFlags1 = new SlaveVar_Flags(0x3203A, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl));


            // vrs is the group's own list, so settings made through it reach the grouped
            // variables, and this same list is returned.
            System.Collections.Generic.List<ASlaveVariable> vrs = groupResult.VariablesList;
            // Runs only after the last AddVariable, so a variable added after this loop would miss
            // the Word storage type and the access setting.
            for (int i = 0; i < vrs.Count; i++)
            {
                vrs[i].CellStoreType = SegmentCellType.Word;
                vrs[i].SetReadWriteAccess(true, false);
            }


            // Default and Day records get factor 0.001 with offset 0 on the forward and reverse
            // volumes and the mean and restored masses, so a raw 123456 reads as 123.456. Hour
            // records keep these values raw, and total volumes and accumulated masses are never
            // rescaled.
            if ((archiveType == ArchiveTypeEnum.Default) || (archiveType == ArchiveTypeEnum.Day))
            {

                // One rescaler instance is shared by all twelve variables it is set on.
                Rescaler_Integer_Linear is1_3 = new Rescaler_Integer_Linear(0.001M, 0.0M);
                vw.MyRescaler = is1_3;
                vo.MyRescaler = is1_3;
                vwr.MyRescaler = is1_3;
                vor.MyRescaler = is1_3;
                vw_rev.MyRescaler = is1_3;
                vo_rev.MyRescaler = is1_3;
                vwr_rev.MyRescaler = is1_3;
                vor_rev.MyRescaler = is1_3;
                if (mMean != null)
                {
                    mMean.MyRescaler = is1_3;
                    mMean_rev.MyRescaler = is1_3;
                    mRestored.MyRescaler = is1_3;
                    mRestored_rev.MyRescaler = is1_3;
                }
            }

            // Every type except Default gives the alarm-duration counters factor 60 with offset 0,
            // so a raw 5 reads as 300. Default therefore gets the 0.001 scaling but not this one,
            // and Hour gets only this one.
            if (archiveType != ArchiveTypeEnum.Default)
            {
                Rescaler_Integer_Linear is600 = new Rescaler_Integer_Linear(60.0M, 0.0M);
                for (int i = 0; i < vrs.Count; i++)
                {
                    if (vrs[i] is SlaveVar_Integer)
                    {
                        // The match is on the unit string, so any integer variable given
                        // nsTimeMeasUnitStr is rescaled too, and a duration counter with another
                        // unit would be skipped.
                        if (vrs[i].MeasUnitStr == nsTimeMeasUnitStr)
                        {
                            ((SlaveVar_Integer)vrs[i]).MyRescaler = is600;
                        }
                    }
                }
            }

            vw.ToolTip = "Vp,\u00A0" + measUnitVolume_m3;
            vo.ToolTip = "Vст,\u00A0" + measUnitVolume_m3;
            vwr.ToolTip = "Vpв,\u00A0" + measUnitVolume_m3;
            vor.ToolTip = "Vств,\u00A0" + measUnitVolume_m3;
            vws.ToolTip = "Vр,сум,\u00A0" + measUnitVolume_m3;
            vos.ToolTip = "Vст,сум,\u00A0" + measUnitVolume_m3;
            vw_rev.ToolTip = "Vp.обр,\u00A0 " + measUnitVolume_m3;
            vo_rev.ToolTip = "Vст.обр, \u00A0" + measUnitVolume_m3;
            vwr_rev.ToolTip = "Vpв.обр, \u00A0" + measUnitVolume_m3;
            vor_rev.ToolTip = "Vств.обр,\u00A0 " + measUnitVolume_m3;
            vws_rev.ToolTip = "Vр.обр,сум,\u00A0 " + measUnitVolume_m3;
            vos_rev.ToolTip = "Vст.обр,сум,\u00A0 " + measUnitVolume_m3;
            p.ToolTip = "Ра, \u00A0МПа";
            t.ToolTip = "T,\u00A0°C";
            ac.ToolTip = "Код\u00A0НС";
            alarmTime.ToolTip = "tнс," + nsTimeMeasUnitStr;

            dt.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;
            // Forward volumes carry the Sum flag; reverse volumes add ForReverseFlow to the same
            // Sum flag.
            vw.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            vo.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            vwr.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            vor.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            vw_rev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            vo_rev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            vwr_rev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            vor_rev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            // Pressure and temperature are marked for averaging. The alarm code carries both the
            // alarm-flags and OR flags, and the total alarm time carries alarm-duration and Sum.
            p.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            t.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            ac.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;
            alarmTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // mMean is assigned a non-null value above, so this block runs for every archive type.
            // mSum and mSum_rev get tooltips here but no report flag.
            if (mMean != null)
            {
                mSum.ToolTip = "Mсум, кг";
                mSum_rev.ToolTip = "Mсум.обр, кг";
                mMean.ToolTip = "M, кг";
                mMean_rev.ToolTip = "Mобр,кг";
                mRestored.ToolTip = "Mв, кг";
                mRestored_rev.ToolTip = "Mв.обр,кг";
                mMean.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                mMean_rev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                mRestored.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                mRestored_rev.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            }

            // The archive flags word stays in the returned list but is flagged Hidden.
            ArchiveFlags1.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

            return vrs;
        }

        /// <summary>
        /// Device report for the UFL terminal that takes the base report's version detection only
        /// for this device's ID.
        /// </summary>
        internal class ReportDeviceInfo_VT_UFL : ReportDeviceInfo_VK_ReportServerId
        {
            public ReportDeviceInfo_VT_UFL(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, trBeginCallback, trDoneCallback, tag)
            {
            }

            /// <summary>
            /// Clears any earlier detected parameter map first, then passes to the base only when
            /// deviceID equals C_DeviceNameShort; for any other ID the map stays null.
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

        /// <summary>
        /// Builds one record-read task per archive timestamp from firstRecDT to lastRecDT
        /// inclusive, without sending anything itself. Example: Hour with 00:00 and 03:00 gives
        /// four tasks, for 00:00, 01:00, 02:00 and 03:00. If firstRecDT is after lastRecDT the list
        /// comes back empty.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType
            , int channel
            , HighPriorityTask completedPrepareTask
            , IList<ASlaveVariable> varsForArchRecord
            , DateTime firstRecDT, DateTime lastRecDT
            , int? maxRecordsCnt
            , TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            List<HighPriorityTask> result = new List<HighPriorityTask>();

            bool lastRecordDetected = false;
            bool _IsFirstRecord = true;
            while ((firstRecDT <= lastRecDT) && (!lastRecordDetected))
            {
                // Every task reads the full varsForArchRecord set for its own timestamp.
                MyHPTask_ReadDataArchRecordImpl t = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, channel, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
                t.RequestedRecordDateTime = firstRecDT;
                // Only the first task in the list gets IsFirstRecord set to true.
                t.IsFirstRecord = _IsFirstRecord; _IsFirstRecord = false;
                result.Add(t);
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
                    // A type other than Hour, Day or Month stops the loop after its first task,
                    // and the method then returns null instead of that one-task list.
                    default:
                        lastRecordDetected = true;
                        break;
                }
            }

            if (lastRecordDetected)
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// No preparation task is supplied for data archives; null is returned for every input.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return null;
        }

        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // The tag is applied through the object initializer rather than the constructor. The
            // task's record count and first index are what GetTasksForReadArchive_Event later
            // reads.
            return new MyHPTask_ReadEventArchiveInfoByDate_fw43(this, _EventsRecordType, channel, dateBegin, dateEnd, trBeginCallback, trDoneCallback) { Tag = tag };
        }

        /// <summary>
        /// Splits the counted event records into read tasks of at most five each. Each task is
        /// given the previous one, so they form a chain starting at the info task.
        /// m_QuantityOfRecords and m_FirstIndexOfSubDiapazon are read at once, so the info task
        /// must already have finished. Returns null when the argument is not the info-by-date task
        /// or it counted no records.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            List<HighPriorityTask> result = null;

            HighPriorityTask prevTaskTmp = eventArchInfoTaskRef;
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw43)
            {
                MyHPTask_ReadEventArchiveInfoByDate_fw43 archInfo = (MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef;

                if ((archInfo != null) && (archInfo.m_QuantityOfRecords != 0))
                {
                    result = new List<HighPriorityTask>(archInfo.m_QuantityOfRecords);
                    int subind = archInfo.m_FirstIndexOfSubDiapazon;
                    int maxsubind = subind + archInfo.m_QuantityOfRecords;
                    int archRecsCntToRead = 0;
                    int subHighEdgeIndex = 0;
                    // Example: first index 10 and quantity 12 give maxsubind 22 and index pairs
                    // (10,15), (15,20) and (20,22), so three tasks covering 5, 5 and 2 records.
                    while (subind < maxsubind)
                    {
                        archRecsCntToRead = maxsubind - subind;
                        if (archRecsCntToRead > 5)
                            archRecsCntToRead = 5;
                        subHighEdgeIndex = subind + archRecsCntToRead;
                        HighPriorityTask taskTmp = new MyHPTask_ReadEventArchiveRecord_Impl_fw43(prevTaskTmp
                          , subind
                          , subHighEdgeIndex
                          );

                        result.Add(taskTmp);
                        // The next task is built on this one, which keeps the reads in order.
                        prevTaskTmp = taskTmp;
                        subind = subHighEdgeIndex;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the alarm label table with the same bits as the constructor and builds the
        /// event label table. It then runs the base version loading and finally creates the current
        /// alarm-code and event/alarm-state variables on those tables.
        /// </summary>
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp)
        {
            // Both tables are in their fields before base.LoadVersion_2015 runs, so the base code
            // sees these arrays.
            this.m_ArchiveAlarmCodesBitsImpl = new string[32];
            this.m_ArchiveEventCodesBitsImpl = new string[32];

            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x01)] = "НС от ПП: Т > Tmax";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x02)] = "НС от ПП: T < Tmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x04)] = "НС от ПП: P > Pmax";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x08)] = "НС от ПП: P < Pmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x010)] = "НС от ПП: Признак наличия информации в статусе";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x020)] = "НС от ПП: Превышение ошибок УЗ";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x040)] = "НС от ПП: Загрязнение УЗ";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0100)] = "НС от ПП: Сбой ультразвука - нет ни одного луча";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x04000)] = "НС от ПП: Сбой АЦП";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x08000)] = "НС от ПП: Сбой памяти";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x010000)] = "Общий бит НС от ПП";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x020000)] = "Нет питания";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x040000)] = "Нет связи с ПП";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x080000)] = "НС по расходу: Q > Qmax или Qotc <= Q <= Qmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0100000)] = "НС по температуре: Т > Tmax или T < Tmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0200000)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0400000)] = "НС по скорости звука: Vs > Vs max или Vs < Vs min";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x0800000)] = "НС по скорости потока: Vp > Vp max или Vp < Vp min";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x40000000)] = "НС по расчёту коэффициента сжимаемости";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x02000)] = "НС от ПП: Сервисный режим";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x01000)] = "НС от ПП: Ошибка настроек прибора";
            this.m_ArchiveAlarmCodesBitsImpl[GetFlagIndex(0x80000000)] = "Общий бит НС";

            // Labelled event bits are 0x01 to 0x08 and 0x0100000 upward; bits in between stay
            // null. Lines that repeat a mask write the same text into the same slot.
            this.m_ArchiveEventCodesBitsImpl = new string[32];
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x01)] = "Режим работы от сети";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x0400000)] = "Ошибка LCD";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x0800000)] = "Ошибка микросхемы часов";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x01000000)] = "Низкий уровень напряжения питания";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x02000000)] = "Низкий уровень заряда батареи";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x04000000)] = "Вскрытие корпуса";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x08000000)] = "Внешнее питание";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x10000000)] = "Ошибка токового выхода";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x20000000)] = "Ошибка м/сх FLASH";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x40000000)] = "Ошибка м/сх FRAM";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x80000000)] = "Общий бит тревог";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x0100000)] = "Защита записи параметров включена";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x0200000)] = "Расход в диапазоне Qотс < Q < Qmin";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x01)] = "Режим работы от сети";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x0400000)] = "Ошибка LCD";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x0800000)] = "Ошибка микросхемы часов";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x02)] = "Датчики P и T не подключены";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x04)] = "Выход за пределы применимости метода расчёта по температуре";
            this.m_ArchiveEventCodesBitsImpl[GetFlagIndex(0x08)] = "Выход за пределы применимости метода расчёта по давлению";

            base.LoadVersion_2015(ver, swApp);

            // Created after the base call, so these replace anything the base code stored in
            // m_Cv_AlarmCode and m_Cv_AlarmsAndWarnings, and they use the tables just built.
            m_Cv_AlarmCode = new SlaveVar_Flags(0x30014, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl);
            m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(0x3007E, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl);
        }
    }
}
