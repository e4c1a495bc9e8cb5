#define use_contant_string_dictionary_for_type_of_archrecord_enum
using System;
using System.Collections.Generic;
using System.Linq;
#if use_contant_string_dictionary_for_type_of_archrecord_enum
#endif

namespace GALDELIX.DataIO.SlaveDevices.VT {
    /// <summary>
    /// Внешний терминал GFG
    /// </summary>
    [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_GFG, C_DeviceName, FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.HasDeviceInfoReport)]

    internal class Device_VT_GFG : Device_VT_Uni, IHasArchivesAndReports_v3 {
        #region Константы, Статика
        private const string C_DeviceName = "Внешний терминал GFG";
        public const string C_DeviceNameShort = "GFG ВТ";
        private const string C_DeviceGuidStr = "2D77710E-46FD-4691-8D7B-0D97EDC0F834";

        #endregion Константы, Статика

        #region Конструктор
        public Device_VT_GFG()
                : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort) {
            mp_SupportedFWVersions = new KeyValuePair<string, int>[] { new KeyValuePair<string, int>("1.0", C_VER_1_00) };

            m_ArchiveAlarmCodesBitsImpl = new string[32];
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "ПП НС температуры газа";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000010)] = "ПП НС датчика давления";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000020)] = "ПП НС АЦП1 (T,P)";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000040)] = "ПП НС тестовый режим";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000080)] = "ПП НС стартовый режим";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000100)] = "ПП НС регистра управления";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000200)] = "ПП НС не норма фильтра";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000400)] = "ПП НС не норма токового входа (Корус)";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000800)] = "ПП НС АЦП2 (dPf)";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00004000)] = "ПП НС включен тест датчика перепада";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00010000)] = "Общий бит НС от ПП";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00020000)] = "Нет питания";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00040000)] = "Нет связи с ПП";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00080000)] = "НС по расходу: Qs> Qmax";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00100000)] = "НС по температуре: Т > Tmax или T < Tmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00200000)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
            m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000000)] = "Общий бит НС";

            m_ArchiveEventCodesBitsImpl = new string[32];
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000001)] = "Режим работы от сети";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000002)] = "Датчики P,T не подключены";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000004)] = "Выход за пределы применимости метода расчета по температуре";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000008)] = "Выход за пределы применимости метода расчета по давлению";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000010)] = "ПП: частота САГ ниже мин. порога (Fmin)";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000020)] = "ПП: частота САГ выше макс. порога (Fmax)";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000040)] = "ПП: напр./ток ДД в пределах 10% от макс./мин. значения";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00000100)] = "ПП: несовпадение 1-й копии REG из 3-х";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00004000)] = "ПП: включена индикация (уменьш. ресурс батареи)";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00008000)] = "ПП: токовый вход Корус в пределах 10% от макс./мин. значения";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00010000)] = "ПП: работа в неавтономном режиме";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00020000)] = "ПП: dPf<dPf_min, самодиагностика отключена";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00040000)] = "ПП: некорректные данные расхода по перепаду";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00080000)] = "ПП: токовый выход в тестовом режиме";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00100000)] = "ПП: расход вне диапазона токового выхода (Qmin_curr…Qmax_curr)";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00200000)] = "ПП: импульсный выход в тестовом режиме";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00100000)] = "Защита записи параметров включена";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00200000)] = "Расход в диапазоне Qотс < Q < Qmin";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00400000)] = "Ошибка LCD";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00800000)] = "Ошибка микросхемы часов";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x01000000)] = "Низкий уровень напряжения питания";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x02000000)] = "Низкий уровень заряда батареи";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x04000000)] = "Вскрытие корпуса";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x08000000)] = "Внешнее питание";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x10000000)] = "Ошибка токового выхода";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x20000000)] = "Ошибка м/с FLASH";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x40000000)] = "Ошибка м/с FRAM";
            m_ArchiveEventCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80000000)] = "Общий бит тревог";

            List<SlaveDeviceSpecialInstruments> siList = new List<SlaveDeviceSpecialInstruments>();
            siList.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_VT), true, C_VER_1_00));
            m_SpecialInstruments = siList.ToArray();

            m_UsedFWverIndex = 0;
            m_MySerialPortSpeeds = new int[] { 9600, 19200, 38400, 57600, 115200 };
        }
        #endregion Конструктор

        #region  Реализация перегружаемых (virtual) функций  Device_UniModbus
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag) {
            return new ReportDeviceInfo_VT_GFG(this, trBeginCallback, trDoneCallback, tag);
        }
        #endregion  Реализация перегружаемых (virtual) функций  Device_UniModbus

        #region  Реализация интерфейса IHasArchivesAndReports_v3
        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag) {
            return new HPTask_ReadDataArchiveInfo_VT_Uni(this, trBeginCallback, trDoneCallback, tag);
        }



        #region -Список поддерживаемых служебных архивов
        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives {
            get {
                return m_SupportedEvents_after43;
            }
        }
        #endregion -Список поддерживаемых служебных архивов

        #region -Список поддерживаемых данных за период архивов
        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives {
            get { return m_SupportedArchives; }
        }
        #endregion -Список поддерживаемых данных за период архивов

        #region -Получение списка переменных для архивной записи
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer) {
            recordContainer = null;

            #region --Список переменных для регистрация для разных типов архивов (кроме графика аварий)
            SlaveVar_Integer slaV_intHP_VolumeOrMass = null;
            SlaveVar_Integer slaV_intHP_OR_Volume_OrMass = null;
            SlaveVar_Integer slaV_intHP_Sum_VolumeOrMass = null;
            SlaveVar_Integer slaV_intHP_StdVolume = null;
            SlaveVar_Integer slaV_intHP_OR_StdVolume = null;
            SlaveVar_Integer slaV_intHP_Sum_StdVolume = null;

            SlaveVar_Float slaV_fl_P = null;
            SlaveVar_Float slaV_fl_T = null;

            SlaveVar_Integer slaV_intHP_Sum_MassForCount = null;
            SlaveVar_Integer slaV_intHP_Sum_MassForCount_OR = null;
            SlaveVar_Integer slaV_intHP_Mean_Mass = null;
            SlaveVar_Integer slaV_intHP_Mean_Mass_OR = null;
            SlaveVar_Integer slaV_intHP_Mean_RecoveryMass = null;
            SlaveVar_Integer slaV_intHP_Mean_RecoveryMass_OR = null;
            SlaveVar_Flags slaV_Flags_59abc = null;  // флаг НС
            SlaveVar_Integer slaV_Int_59af4 = null;  // Время НС (Общий бит НС)
            SlaveVar_Flags slaV_Flags_59af01 = null;
            #endregion --Список переменных для регистрация для разных типов архивов (кроме графика аварий)
            #region  Заполнение списка переменных для регистрация записи по типу архива
            #region -Список переменных часового архива
            GroupOfVariables goVars = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 2);
            recordContainer = goVars;
            SlaveVar_DateTime slaV_DateTime = new SlaveVar_DateTime(0x2003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время записи", null);
            goVars.AddVariables(slaV_DateTime);
            slaV_DateTime.SetSpecialApplicable(SpecialApplicableOfSlaveVar.HisData_RecordDateTime, true);

            goVars.AddVariable(slaV_intHP_VolumeOrMass = new SlaveVar_Integer(0x32007
                , S_UInt32Type, m_InitOptions_Reg, "Объем рабочий", measUnitVolume_m3, VolumePrecisionStr));
            goVars.AddVariable(slaV_intHP_OR_Volume_OrMass = new SlaveVar_Integer(0x3200b, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный рабочий", measUnitVolume_m3, VolumePrecisionStr));
            goVars.AddVariable(slaV_intHP_Sum_VolumeOrMass = new SlaveVar_Integer(0x3200f, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный рабочий", "м³", null));
            goVars.AddVariable(slaV_intHP_StdVolume = new SlaveVar_Integer(0x32009, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный", measUnitVolume_m3, VolumePrecisionStr));
            goVars.AddVariable(slaV_intHP_OR_StdVolume = new SlaveVar_Integer(0x3200d, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный", measUnitVolume_m3, VolumePrecisionStr));
            goVars.AddVariable(slaV_intHP_Sum_StdVolume = new SlaveVar_Integer(0x32011, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный", "м³", null));
            goVars.AddVariable(new SlaveVar_Float(0x3201f, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости", null, null));
            goVars.AddVariable(slaV_fl_P = new SlaveVar_Float(0x32021, S_Float32Type, m_InitOptions_Reg, "Давление (абс)", "МПа", "G4"));
            goVars.AddVariable(slaV_fl_T = new SlaveVar_Float(0x32023, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1"));

            goVars.AddVariable(new SlaveVar_Float(0x32025, S_Float32Type, m_InitOptions_Reg, "Коэффициент перевода", null, null));
            slaV_intHP_Sum_MassForCount = new SlaveVar_Integer(0x3203b, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса", "кг", null);
            slaV_intHP_Sum_MassForCount_OR = new SlaveVar_Integer(0x3203d, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса для реверсивного направления", "кг", null);
            slaV_intHP_Mean_Mass = new SlaveVar_Integer(0x3203f, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период", "кг", "N3");
            slaV_intHP_Mean_Mass_OR = new SlaveVar_Integer(0x32041, S_UInt32Type, m_InitOptions_Reg, "Средняя масса за период для реверсивного направления", "кг", "N3");

            slaV_intHP_Mean_RecoveryMass = new SlaveVar_Integer(0x32043, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса", "кг/ч", "N3");
            slaV_intHP_Mean_RecoveryMass_OR = new SlaveVar_Integer(0x32045, S_UInt32Type, m_InitOptions_Reg, "Восстановленная средняя масса для реверсивного направления", "кг/ч", "N3");
            goVars.AddVariable(slaV_intHP_Sum_MassForCount);
            goVars.AddVariable(slaV_intHP_Sum_MassForCount_OR);
            goVars.AddVariable(slaV_intHP_Mean_Mass);
            goVars.AddVariable(slaV_intHP_Mean_Mass_OR);
            goVars.AddVariable(slaV_intHP_Mean_RecoveryMass);
            goVars.AddVariable(slaV_intHP_Mean_RecoveryMass_OR);

            goVars.AddVariable(slaV_Flags_59abc = new SlaveVar_Flags(0x32027, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl));
            goVars.AddVariable(new SlaveVar_Integer(0x32029, S_UInt16Type, m_InitOptions_Reg, "Количество точек", null, null));
            goVars.AddVariable(new SlaveVar_Integer(0x3202a, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС от ПП)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x3202b, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет питания)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x3202c, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет связи)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x3202d, S_UInt16Type, m_InitOptions_Reg, "Время НС (Q > Qmax или Qotc <= Q <= Qmin)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x3202e, S_UInt16Type, m_InitOptions_Reg, "Время НС (Т > Tmax или T < Tmin)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x3202f, S_UInt16Type, m_InitOptions_Reg, "Время НС (P > 1.1 * Pmax или P < Pmin)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32030, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vs > Vs max или Vs < Vs min)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32031, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vp > Vp max или Vp < Vp min)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32032, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х01000000)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32033, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х02000000)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32034, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х04000000)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32035, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х08000000)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32036, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х10000000)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32037, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х20000000)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(new SlaveVar_Integer(0x32038, S_UInt16Type, m_InitOptions_Reg, "Время НС (НС по расчёту Ксж)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(slaV_Int_59af4 = new SlaveVar_Integer(0x32039, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС)", nsTimeMeasUnitStr, null));
            goVars.AddVariable(slaV_Flags_59af01 = new SlaveVar_Flags(0x3203a, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl));

            List<ASlaveVariable> svList_ArchiveRecord = goVars.VariablesList;
            for (int idx = 0; idx < svList_ArchiveRecord.Count; idx++) {
                svList_ArchiveRecord[idx].CellStoreType = SegmentCellType.Word;
                svList_ArchiveRecord[idx].SetReadWriteAccess(true, false);
            }
            if (archiveType == ArchiveTypeEnum.Hour || archiveType == ArchiveTypeEnum.Day) {
                Rescaler_Integer_Linear resc_Hora_of_Day = new Rescaler_Integer_Linear(0.001M, 0.0M);
                // all 32Bit integer variables: divide 1000...
                slaV_intHP_VolumeOrMass.MyRescaler = resc_Hora_of_Day;
                slaV_intHP_StdVolume.MyRescaler = resc_Hora_of_Day;
                slaV_intHP_OR_Volume_OrMass.MyRescaler = resc_Hora_of_Day;
                slaV_intHP_OR_StdVolume.MyRescaler = resc_Hora_of_Day;

                if (slaV_intHP_Mean_Mass != null) {
                    slaV_intHP_Mean_Mass.MyRescaler = resc_Hora_of_Day;
                    slaV_intHP_Mean_Mass_OR.MyRescaler = resc_Hora_of_Day;
                    slaV_intHP_Mean_RecoveryMass.MyRescaler = resc_Hora_of_Day;
                    slaV_intHP_Mean_RecoveryMass_OR.MyRescaler = resc_Hora_of_Day;
                }
            }

            if (archiveType != ArchiveTypeEnum.Hour) {
                Rescaler_Integer_Linear resc_ns_time = new Rescaler_Integer_Linear(60.0M, 0.0M);
                for (int idx = 0; idx < svList_ArchiveRecord.Count; idx++) {
                    if (svList_ArchiveRecord[idx] is SlaveVar_Integer && svList_ArchiveRecord[idx].MeasUnitStr == nsTimeMeasUnitStr) {
                        ((SlaveVar_Integer)(svList_ArchiveRecord[idx])).MyRescaler = resc_ns_time;
                    }
                }
            }
            #endregion -Список переменных часового архива

            slaV_intHP_VolumeOrMass.ToolTip = "Vp,\u00A0" + measUnitVolume_m3;
            slaV_intHP_StdVolume.ToolTip = "Vст,\u00A0" + measUnitVolume_m3;
            slaV_intHP_OR_Volume_OrMass.ToolTip = "Vpв,\u00A0" + measUnitVolume_m3;
            slaV_intHP_OR_StdVolume.ToolTip = "Vств,\u00A0" + measUnitVolume_m3;
            slaV_intHP_Sum_VolumeOrMass.ToolTip = "Vр,сум,\u00A0" + measUnitVolume_m3;
            slaV_intHP_Sum_StdVolume.ToolTip = "Vст,сум,\u00A0" + measUnitVolume_m3;

            slaV_fl_P.ToolTip = "Ра, \u00A0МПа";   // давление
            slaV_fl_T.ToolTip = "T,\u00A0°C";   // температура
            slaV_Flags_59abc.ToolTip = "Код\u00A0НС";
            slaV_Int_59af4.ToolTip = "tнс," + nsTimeMeasUnitStr;   // длительность нештатной ситуации

            slaV_DateTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;
            slaV_intHP_VolumeOrMass.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            slaV_intHP_StdVolume.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            slaV_intHP_OR_Volume_OrMass.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            slaV_intHP_OR_StdVolume.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            slaV_fl_P.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            slaV_fl_T.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            slaV_Flags_59abc.SpecialApplicable |= (SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR);
            slaV_Int_59af4.SpecialApplicable|=(SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration|SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum);

            if (slaV_intHP_Mean_Mass != null) {
                slaV_intHP_Sum_MassForCount.ToolTip = "Mсум, кг";
                slaV_intHP_Sum_MassForCount_OR.ToolTip = "Mсум.обр, кг";
                slaV_intHP_Mean_Mass.ToolTip = "M, кг";
                slaV_intHP_Mean_Mass_OR.ToolTip = "Mобр,кг";
                slaV_intHP_Mean_RecoveryMass.ToolTip = "Mв, кг";
                slaV_intHP_Mean_RecoveryMass_OR.ToolTip = "Mв.обр,кг";

                slaV_intHP_Mean_Mass.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                slaV_intHP_Mean_Mass_OR.SpecialApplicable |= (SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum);

                slaV_intHP_Mean_RecoveryMass.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                slaV_intHP_Mean_RecoveryMass_OR.SpecialApplicable |= (SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow | SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum);
            }
            slaV_Flags_59af01.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
            #endregion  Заполнение списка переменных для регистрация записи по типу архива
            return svList_ArchiveRecord;
        }
        #endregion -Получение списка переменных для архивной записи

        #region - Список запросов на формирование списка архивных записей для считывания - List<HighPriorityTask> GetTasksForReadArchive_Data(...)
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag) {
            List<HighPriorityTask> requestDataList = new List<HighPriorityTask>();
            bool dtLeft = false;
            bool firstInterval = true;
            while (firstRecDT <= lastRecDT && !dtLeft) {
                MyHPTask_ReadDataArchRecordImpl newTask = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, channel, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
                newTask.RequestedRecordDateTime = firstRecDT;
                newTask.IsFirstRecord = firstInterval;
                requestDataList.Add(newTask);
                firstInterval = false;
                switch (_ArchRecordType) {
                    case ArchiveTypeEnum.Hour:
                        firstRecDT = firstRecDT.AddHours(1.0);
                        break;
                    case ArchiveTypeEnum.Day:
                        firstRecDT = firstRecDT.AddDays(1.0);
                        break;
                    case ArchiveTypeEnum.Month:
                        firstRecDT = firstRecDT.AddMonths(1);
                        break;
                    default:
                        dtLeft = true;
                        break;
                }
            }
            if (!dtLeft) {
                return requestDataList;
            }
            return null;
        }
        #endregion - Список запросов на формирование списка архивных записей для считывания - List<HighPriorityTask> GetTasksForReadArchive_Data(...)
        #region - Запрос на считывание события по дате (события считаются по очереди по индексу, сначала происходит запрос записей с целью заполнения поля, потом они считываются) - [HPTask_PrepareReadEventRecordByDateImpl] GetTask_PrepareReadArchive_Event(...)
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag) {
            return null;
        }
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag) {
            return
              new MyHPTask_ReadEventArchiveInfoByDate_fw43(this, _EventsRecordType, channel, dateBegin, dateEnd, trBeginCallback, trDoneCallback) { Tag = tag };
        }
        #endregion - Запрос на считывание события по дате (события считаются по очереди по индексу, сначала происходит запрос записей с целью заполнения поля, потом они считываются) - [HPTask_PrepareReadEventRecordByDateImpl] GetTask_PrepareReadArchive_Event(...)
        #region - Список запросов на формирование списка архивных записей для считывания - - List<HighPriorityTask> GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport eventArchInfoTaskRef)
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef) {
            List<HighPriorityTask> requestDataList = null;
            HighPriorityTask currentTask = eventArchInfoTaskRef;
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw43) {
                MyHPTask_ReadEventArchiveInfoByDate_fw43 typedTask = (MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef;
                if (typedTask != null && typedTask.m_QuantityOfRecords != 0) {
                    requestDataList = new List<HighPriorityTask>(typedTask.m_QuantityOfRecords);
                    int firstIndex = typedTask.m_FirstIndexOfSubDiapazon;
                    int quantityOfRecords = firstIndex + typedTask.m_QuantityOfRecords;
                    int endIndexTmp = 0;
                    int subDiapazonSize = 0;

                    MyHPTask_ReadEventArchiveRecord_Impl_fw43 lastTask = null;
                    while (firstIndex < quantityOfRecords) {
                        subDiapazonSize = quantityOfRecords - firstIndex;
                        if (subDiapazonSize > 5) subDiapazonSize = 5;
                        endIndexTmp = firstIndex + subDiapazonSize;
                        lastTask = new MyHPTask_ReadEventArchiveRecord_Impl_fw43(currentTask, firstIndex, endIndexTmp);
                        requestDataList.Add(lastTask);
                        currentTask = lastTask;
                        firstIndex = endIndexTmp;
                    }

                }
            }
            return requestDataList;
        }
        #endregion - Список запросов на формирование списка архивных записей для считывания - List<HighPriorityTask> GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport currentTask)
        #endregion  Реализация интерфейса IHasArchivesAndReports_v3

        #region  Реализация перегружаемых (virtual) функций версийности 2015, вынеся виртуальными, чтобы продление легче было делать
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp) {
            base.LoadVersion_2015(ver, swApp);

            m_Cv_AlarmCode = new SlaveVar_Flags(0x30014, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl);
            m_Cv_AlarmsAndWarnings = new SlaveVar_Flags(0x3007e, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Текущее состояние событий и тревог", 0, m_ArchiveEventCodesBitsImpl);
        }
        #endregion  Реализация перегружаемых (virtual) функций версийности 2015, вынеся виртуальными, чтобы продление легче было делать

        #region  Типа Report - перегрузки для условного включения параметров по версиям
        internal class ReportDeviceInfo_VT_GFG
                        : ReportDeviceInfo_VK_ReportServerId {
            public ReportDeviceInfo_VT_GFG(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
                : base(src, trBeginCallback, trDoneCallback, tag) {
            }

            protected override void SetVersion(string deviceID, string nmzver, string mzver) {
                m_ParamsMapVersionDetected = null;
                if (deviceID == C_DeviceNameShort) {
                    base.SetVersion(deviceID, nmzver, mzver);
                }
            }
        }
        #endregion  Типа Report - перегрузки для условного включения параметров по версиям

        #region -Определение массива EventTypeEnum, содержащего доступные журналы
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 = new EventTypeEnum[] {
                                                                                                         EventTypeEnum.Alarms_ByDateTime,
                                                                                                         EventTypeEnum.Changes_ByDateTime
                                                                                                     };
        #endregion -Определение массива EventTypeEnum, содержащего доступные журналы
        #region -Определение массива ArchiveTypeEnum, содержащего доступные архивы
        protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[] {
                                                                                                         ArchiveTypeEnum.Hour,
                                                                                                         ArchiveTypeEnum.Day
                                                                                                     };
        #endregion -Определение массива ArchiveTypeEnum, содержащего доступные архивы
    }
}
