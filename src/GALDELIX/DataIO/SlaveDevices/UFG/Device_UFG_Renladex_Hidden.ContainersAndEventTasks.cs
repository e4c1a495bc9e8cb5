/*
 * Declares register-backed setting groups for the flowmeter's temperature and pressure
 * measurement, a holder for diagnostic readings, and two event-journal tasks. The two containers
 * lay out their variables one after another from a packed address passed by ref. The upper 16 bits
 * of that address pick the register group, and each AddVariable returns the address for the next
 * variable, so the order of creation fixes the register map. The info task writes a journal id and
 * a date range and reads back record counts in a single combined exchange, storing them in
 * inherited fields. FillRecordInfo turns a raw journal record into readable text by finding the
 * device variable at the changed register and decoding its new and old values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{

	using DataIO;

	/// <summary>
	/// УФГ - Сева-Палм (расходомер для СПГ)
	/// </summary>
	internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData
	, ISpecificVisualizations_v2
	, IDisposable
	, IHasArchivesAndReports_v3
	{
		#region ContainerFor_ParamsOfTermometer
		/// <summary>
		/// Holds the temperature-measurement setting variables. Every field is null until Init
		/// runs, and Clear sets them back to null.
		/// </summary>
		internal class ContainerFor_ParamsOfTermometer
		{
			#region Грп Температура

			/// <summary>Подгруппа регистров Установки измерения температуры</summary>
			internal GroupOfVariables TemperKoeffSubgrp_Debug;

			/// <summary>
			/// Declared as the common base type because its concrete type depends on firmware
			/// version: an integer before C_VERSION_300, an enum from that version on.
			/// </summary>
			internal ASlaveVariable TemperKoeff_SensorType;

			/// <summary>
			/// Additive and multiplicative coefficients follow the sensor type in the register map.
			/// Init gives them defaults of 0 and 1.
			/// </summary>
			internal SlaveVar_Float TemperKoeff_Add;

			internal SlaveVar_Float TemperKoeff_Mul;

			/// <summary>[пользовательский] Критическая максимальная температура</summary>
			internal SlaveVar_Float TemperKoeff_TkritMax;

			/// <summary>[пользовательский] Критическая минимальная температура</summary>
			internal SlaveVar_Float TemperKoeff_TkritMin;
			/// <summary>
			/// Init gives this a default of 20 °C. It sits after TkritMin in the register order.
			/// </summary>
			internal SlaveVar_Float TemperKoeff_Tdefault;

			/// <summary>
			/// Init grants read access only, even when writeEnabled is true.
			/// </summary>
			internal SlaveVar_Integer TemperKoeff_ErrorNumber;

			#endregion

			/// <summary>
			/// Starts with every reference null. Init must run before any field is used.
			/// </summary>
			internal ContainerFor_ParamsOfTermometer()
			{
				Clear();
			}

			/// <summary>
			/// Only nulls the references held here. Objects created by an earlier Init are not
			/// otherwise released.
			/// </summary>
			internal void Clear()
			{
				TemperKoeffSubgrp_Debug = null;
				TemperKoeff_SensorType = null;
				TemperKoeff_Add = null;
				TemperKoeff_Mul = null;
				TemperKoeff_TkritMax = null;
				TemperKoeff_TkritMin = null;
				TemperKoeff_Tdefault = null;
				TemperKoeff_ErrorNumber = null;
			}

			/// <summary>
			/// Builds the temperature group in the register group named by the upper 16 bits of
			/// curPackedAddr and lays out eight variables back to back. On return, curPackedAddr
			/// holds the value from the last AddVariable, so the caller can chain the next block.
			/// ver picks the sensor-type form, and writeEnabled sets the group's write access.
			/// </summary>
			internal void Init(ref uint curPackedAddr, string parentGrpName, int ver, bool writeEnabled)
			{
				#region Температура

				// Example: a curPackedAddr of 0x32400 gives group number 3 (0x32400 >> 16). The
				// group name is parentGrpName with the section title appended directly, with no
				// separator inserted.
				TemperKoeffSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, ((ushort)(curPackedAddr >> 16)), parentGrpName + "Настройки измерения температуры");
				TemperKoeffSubgrp_Debug.SetReadWriteAccess(true, writeEnabled);
				// The version check decides both the type and the display of the first register.
				if (ver < C_VERSION_300)
				{
					// Older firmware: a plain unsigned 16-bit integer with a default of "100" and
					// no unit.
					TemperKoeff_SensorType = new SlaveVar_Integer(curPackedAddr, S_UInt16Type, m_InitOptions_Reg, "Тип датчика П", (string)null, null);
					TemperKoeff_SensorType.DefaultValueStr = "100";
				}
				else
				{
					// Newer firmware: a 16-bit enum with two named choices.
					TemperKoeff_SensorType = new SlaveVar_Enums(curPackedAddr, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Тип термометра сопротивления", 0L, new string[] { "Pt100", "100П" });
				}

				// AddVariable places the variable at curPackedAddr and returns the address after
				// it. Every later variable relies on this chain, so inserting, removing or
				// reordering a variable here shifts every register that follows.
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(TemperKoeff_SensorType);


				TemperKoeff_Add = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент температуры добавляющий", "°С", null);
				TemperKoeff_Add.DefaultValueStr = 0.ToString();
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(TemperKoeff_Add);

				TemperKoeff_Mul = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент температуры умножающий", null, null);
				TemperKoeff_Mul.DefaultValueStr = 1.ToString();
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(TemperKoeff_Mul);

				#region Сопротивление опорного резистора

				// Kept only as a local variable. It still takes its slot in the chain so that the
				// following variables land at the right addresses. Its default is 1000 Ω, and it
				// gets its own access setting after being added.
				ASlaveVariable fake_ResistOpRez = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Сопротивление опорного резистора", "Ом", null);
				fake_ResistOpRez.DefaultValueStr = 1000.ToString();
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(fake_ResistOpRez);
				fake_ResistOpRez.SetReadWriteAccess(true, writeEnabled);

				#endregion

				// Upper and lower critical limits, with defaults of 249.9 and -49.9 °C.
				TemperKoeff_TkritMax = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Критическая максимальная температура", "°С", null);
				TemperKoeff_TkritMax.DefaultValueStr = "249.9";
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(TemperKoeff_TkritMax);

				TemperKoeff_TkritMin = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Критическая минимальная температура", "°С", null);
				TemperKoeff_TkritMin.DefaultValueStr = "-49.9";
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(TemperKoeff_TkritMin);

				TemperKoeff_Tdefault = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Температура по умолчанию", "°С", null);
				TemperKoeff_Tdefault.DefaultValueStr = "20";
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(TemperKoeff_Tdefault);

				TemperKoeff_ErrorNumber = new SlaveVar_Integer(curPackedAddr, S_UInt16Type, m_InitOptions_Reg, "Номер ошибки");
				curPackedAddr = TemperKoeffSubgrp_Debug.AddVariable(TemperKoeff_ErrorNumber);
				// Write access is removed after the variable has joined the group, so the group's
				// writeEnabled setting does not make it writable.
				TemperKoeff_ErrorNumber.SetReadWriteAccess(true, false);

				TemperKoeffSubgrp_Debug.SetIdentifierOfSettingsDB(8, null);

				#endregion Температура

			}
		}
		#endregion ContainerFor_ParamsOfTermometer

		#region ContainerFor_ParamsOfPSensor
		/// <summary>
		/// Holds the pressure-measurement setting variables, laid out with the same chained-address
		/// scheme as the temperature container. It also has an optional sensor-type enum at a fixed
		/// address.
		/// </summary>
		internal class ContainerFor_ParamsOfPSensor
		{
			#region Грп Датчика давления
			/// <summary>
			/// Only created when ver is at least C_VERSION_230; otherwise it stays null after Init.
			/// </summary>
			internal SlaveVar_Enums PressureSensorType;

			/// <summary>Тип датчика давления</summary>
			internal System.Collections.Generic.SortedList<long, string> PressureSensorTypes = new System.Collections.Generic.SortedList<long, string>()
			{ { 0, "Аналоговый 4..20мА" },
			  { 1, "Цифровой автономный" },
			  { 2, "Цифровой с питанием" },
			};

			/// <summary>Подгруппа регистров Установки измерения давления</summary>
			internal GroupOfVariables PressureKoeffSubgrp_Debug;
			/// <summary>
			/// Declared first but created near the end of Init, after AdditionalPressure. Their
			/// position in the register map follows the creation order, not this declaration order.
			/// </summary>
			internal SlaveVar_Float PressureKoeff_CorrB;
			internal SlaveVar_Float PressureKoeff_CorrA;
			internal SlaveVar_Float PressureKoeff_Idd;

			internal SlaveVar_Float PressureKoeff_Add;
			internal SlaveVar_Float PressureKoeff_Mul;

			internal SlaveVar_Float PressureKoeff_MaxCurrent;

			internal SlaveVar_Float PressureKoeff_MinCurrent;

			internal SlaveVar_Float PressureKoeff_MaxCurrent_Krit;

			internal SlaveVar_Float PressureKoeff_MinCurrent_Krit;

			internal SlaveVar_Float PressureKoeff_MaxSensorPressure;

			internal SlaveVar_Float PressureKoeff_MinSensorPressure;

			internal SlaveVar_Float PressureKoeff_DefaultPressure;

			internal SlaveVar_Float PressureKoeff_AdditionalPressure;

			internal SlaveVar_Integer PressureKoeff_ErrorNumber;

			#endregion Грп Датчика давления

			/// <summary>
			/// Starts with every reference null. Init must run before any field is used.
			/// </summary>
			internal ContainerFor_ParamsOfPSensor()
			{
				Clear();
			}
			/// <summary>
			/// Only nulls references; PressureSensorTypes is left untouched.
			/// </summary>
			internal void Clear()
			{
				PressureSensorType = null;
				PressureKoeffSubgrp_Debug = null;
				PressureKoeff_CorrB = null;
				PressureKoeff_CorrA = null;
				PressureKoeff_Idd = null;
				PressureKoeff_Add = null;
				PressureKoeff_Mul = null;
				PressureKoeff_MaxCurrent = null;
				PressureKoeff_MinCurrent = null;
				PressureKoeff_MaxCurrent_Krit = null;
				PressureKoeff_MinCurrent_Krit = null;
				PressureKoeff_MaxSensorPressure = null;
				PressureKoeff_MinSensorPressure = null;
				PressureKoeff_DefaultPressure = null;
				PressureKoeff_AdditionalPressure = null;
				PressureKoeff_ErrorNumber = null;
			}

			/// <summary>
			/// Lays out 15 chained variables from curPackedAddr, then the optional sensor type.
			/// writeEnabled governs the group, the scale limits and the additional pressure.
			/// writeEnabledSys governs the resistor, the four current limits and the sensor type.
			/// </summary>
			internal void Init(ref uint curPackedAddr, string parentGrpName, int ver, bool writeEnabled, bool writeEnabledSys)
			{
				#region Давление

				PressureKoeffSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType, ((ushort)(curPackedAddr >> 16)), parentGrpName + "Настройки измерения давления");
				PressureKoeffSubgrp_Debug.SetReadWriteAccess(true, writeEnabled);

				PressureKoeff_Add = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент давления добавляющий", "МПа", null);
				PressureKoeff_Add.DefaultValueStr = 0.ToString();
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_Add);

				PressureKoeff_Mul = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент давления умножающий", null, null);
				PressureKoeff_Mul.DefaultValueStr = 1.ToString();
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_Mul);

				#region Сопротивление резистора

				// Local only, like the temperature reference resistor: it reserves its register
				// slot and takes writeEnabledSys access. Its default is 39.2 Ω.
				ASlaveVariable fake_ResistRez = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Сопротивление резистора", "Ом", null);
				fake_ResistRez.DefaultValueStr = "39.2";
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(fake_ResistRez); fake_ResistRez.SetReadWriteAccess(true, writeEnabledSys);

				#endregion
				// The defaults put the normal range at 0.004–0.02 A, with critical limits of
				// 0.0036 and 0.022 A just outside it.
				PressureKoeff_MaxCurrent = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Максимальный ток ДД", "А", null);
				PressureKoeff_MaxCurrent.DefaultValueStr = "0.02";
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_MaxCurrent); PressureKoeff_MaxCurrent.SetReadWriteAccess(true, writeEnabledSys);

				PressureKoeff_MinCurrent = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Минимальный ток ДД", "А", null);
				PressureKoeff_MinCurrent.DefaultValueStr = "0.004";
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_MinCurrent); PressureKoeff_MinCurrent.SetReadWriteAccess(true, writeEnabledSys);

				PressureKoeff_MaxCurrent_Krit = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Критический максимальный ток ДД", "А", null);
				PressureKoeff_MaxCurrent_Krit.DefaultValueStr = "0.022";
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_MaxCurrent_Krit); PressureKoeff_MaxCurrent_Krit.SetReadWriteAccess(true, writeEnabledSys);

				PressureKoeff_MinCurrent_Krit = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Критический минимальный ток ДД", "А", null);
				PressureKoeff_MinCurrent_Krit.DefaultValueStr = "0.0036";
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_MinCurrent_Krit); PressureKoeff_MinCurrent_Krit.SetReadWriteAccess(true, writeEnabledSys);

				#region Максимальная шкала датчика давления

				PressureKoeff_MaxSensorPressure = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Максимальная шкала датчика давления", "МПа", null);
				PressureKoeff_MaxSensorPressure.DefaultValueStr = 1.ToString();
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_MaxSensorPressure); PressureKoeff_MaxSensorPressure.SetReadWriteAccess(true, writeEnabled);

				#endregion

				#region Минимальная шкала датчика давления

				PressureKoeff_MinSensorPressure = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Минимальная шкала датчика давления", "МПа", null);
				PressureKoeff_MinSensorPressure.DefaultValueStr = 0.ToString();
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_MinSensorPressure); PressureKoeff_MinSensorPressure.SetReadWriteAccess(true, writeEnabled);
				#endregion

				#region Давление по умолчанию

				// Default is 3 MPa. Unlike its neighbours, it gets no per-variable access call.
				PressureKoeff_DefaultPressure = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Давление по умолчанию", "МПа", null);
				PressureKoeff_DefaultPressure.DefaultValueStr = 3.ToString();
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_DefaultPressure);

				#endregion

				#region Добавочное давления

				PressureKoeff_AdditionalPressure = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Добавочное давление", "МПа", null);
				PressureKoeff_AdditionalPressure.DefaultValueStr = 0.ToString();
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_AdditionalPressure); PressureKoeff_AdditionalPressure.SetReadWriteAccess(true, writeEnabled);

				#endregion

				PressureKoeff_CorrB = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент тока добавляющий", null, null);
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_CorrB);

				PressureKoeff_CorrA = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент тока умножающий", null, null);
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_CorrA);

				PressureKoeff_Idd = new SlaveVar_Float(curPackedAddr, S_Float32Type, m_InitOptions_Reg, "Ток ДД", "А", null);
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_Idd);


				// Defaults for the current correction are set through SetMaxMinAndDefault with no
				// limits: 0 for the additive term and 1 for the multiplicative term. Idd is then
				// made read-only.
				PressureKoeff_CorrB.SetMaxMinAndDefault(null, null, 0.ToString());
				PressureKoeff_CorrA.SetMaxMinAndDefault(null, null, 1.ToString());
				PressureKoeff_Idd.SetReadWriteAccess(true, false);

				PressureKoeff_ErrorNumber = new SlaveVar_Integer(curPackedAddr, S_UInt16Type, m_InitOptions_Reg, "Номер ошибки", (string)null, null);
				PressureKoeff_ErrorNumber.DefaultValueStr = 0.ToString();
				curPackedAddr = PressureKoeffSubgrp_Debug.AddVariable(PressureKoeff_ErrorNumber);
				PressureKoeff_ErrorNumber.SetReadWriteAccess(true, false);

				// The sensor-type enum uses the fixed address 0x32411 instead of curPackedAddr.
				// The return value of AddVariable is dropped, so curPackedAddr stays where the
				// error number left it.
				if (ver >= C_VERSION_230)
				{
					// An unsigned 32-bit enum whose values 0, 1 and 2 come from
					// PressureSensorTypes. Its default is "0".
					PressureSensorType = new SlaveVar_Enums(0x32411, SlaveVar_Enums.ValueTypes.E_UInt32, m_InitOptions_Reg, "Тип датчика давления", PressureSensorTypes);
					PressureSensorType.DefaultValueStr = "0";
					PressureKoeffSubgrp_Debug.AddVariable(PressureSensorType);
					PressureSensorType.SetReadWriteAccess(true, writeEnabledSys);
				}
				#endregion
			}
		}
		#endregion ContainerFor_ParamsOfPSensor

		#region UfgDiagnosticData
		/// <summary>
		/// Plain holder of diagnostic values. The eight-element arrays are preallocated, while
		/// vis_rayCommonStatusesFlags, vis_subrayAgcIndexes and vis_subraySnrValues start null and
		/// must be assigned before use.
		/// </summary>
		internal class UfgDiagnosticData
		{
			#region IUfgDiagnoData
			public byte[] vis_ChannelsStatuses = new byte[8];
			public string[] vis_rayCommonStatusesFlags;
			public uint[] vis_rayCommonStatuses = new uint[8];
			public float[] vis_raySpeeds = new float[8];
			public float[] vis_flowSpeeds = new float[8];
			public ushort[] vis_rayAgcIndexes = new ushort[8];
			public ushort[] vis_subrayAgcIndexes;
			public float[] vis_snrValues = new float[8];
			public float[] vis_subraySnrValues;
			public float vis_FirstGain_RG;
			public float vis_Criteria_1;
			public float vis_Criteria_2;
			public int vis_SOSErrorRaysMask;
			public int AvailableRaysMask;
			/// <summary>
			/// Starts as true.
			/// </summary>
			public bool m_SensorsPTavailable = true;
			public uint m_vis_AlarmCode;
			public uint m_vis_WarningCode;
			/// <summary>
			/// Temperature, pressure and both speed-of-sound values start as NaN until set. Because
			/// any comparison with NaN is false, test these with float.IsNaN.
			/// </summary>
			public float vis_Temper = Single.NaN;
			public float vis_PressureA = Single.NaN;
			public float[] m_vis_PercOfErrors = new float[8];

			//Модифицированные
			public float SpeedOfSound_Meas = float.NaN;
			public float SpeedOfSound_Calc = float.NaN;

			#endregion IUfgDiagnoData
		}
		#endregion UfgDiagnosticData

		#region SI.
		/// <summary>
		/// Single-transaction task that asks the device which event-journal records fall in a date
		/// range. It writes the journal id, begin date and end date into registers from 0x32700 and
		/// reads count registers back in the same exchange.
		/// </summary>
		private class MyHPTask_ReadEventArchiveInfoByDate_fw43 : HPTask_ReadEventsArchiveInfo_UniReport_v3
		{
			private Device_UFG_Renladex_Hidden m_DeviceBP20;

			/// <summary>
			/// Set to 1 for Changes_ByDateTime; any other event type leaves the default of 0.
			/// </summary>
			internal ushort JournalId;

			public SlaveVar_Integer m_R2500_ArchType_Var;		//код журнала событий
			public SlaveVar_DateTime m_R2500_DateTimeBegin_Var; //начало расчета
			public SlaveVar_DateTime m_R2500_DateTimeEnd_Var;	//окончание расчета

			public SubGroupWriteTask m_WriteSettings;			//запись настроек

			public SubGroupReadTask m_ReadIntervalInfo;
			public SlaveVar_Integer m_R2500_RecordsQuantity_Var;        //количество записей архива, попадающих в интервал расчета
			public SlaveVar_Integer m_R2500_ArchiveFirstIndex_Var;      //самая старая запись архива
			public SlaveVar_Integer m_R2500_ArchiveItemsQuantity_Var;   //количество записей в архиве
			public SlaveVar_Integer m_R2500_FirstSubdiapIndex_Var;      //индекс самой старой записи, попадающей в интервал расчета

			/// <summary>
			/// Failure count at which ProcessAnswer stops retrying.
			/// </summary>
			private readonly int m_MaxRetriesHPTr = 3;

			/// <summary>
			/// Sets a 15-second lifetime and builds seven register variables. It then packs them
			/// into one read subgroup and one write subgroup. If either packing does not give
			/// exactly one subgroup, that field stays null and WriteCommandToSndBuf sends nothing.
			/// </summary>
			public MyHPTask_ReadEventArchiveInfoByDate_fw43(Device_UFG_Renladex_Hidden src, EventTypeEnum eventType, ArchiveTypeEnum _ArchiveType,
				DateTime dayOrMonth_Begin, DateTime dayOrMonth_end, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback)
				: base(src, eventType, _ArchiveType, trBeginCallback, trDoneCallback)
			{
				m_DeviceBP20 = src;
				TaskMaxTimeToLife_Sec = 15.0;

				// Must be set before the write list below, which takes DateTime_Begin and
				// DateTime_End as its values.
				DateTime_Begin = dayOrMonth_Begin;
				DateTime_End = dayOrMonth_end;

				// Write area: a 16-bit type at 0x32700, then Unix-time begin and end dates two
				// addresses apart, at 0x32701 and 0x32703. The read area starts at 0x32705;
				// 0x32708 is not requested.
				m_R2500_ArchType_Var = new SlaveVar_Integer(0x32700, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Тип архива");
				m_R2500_DateTimeBegin_Var = new SlaveVar_DateTime(0x32701, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Начальная дата/время");
				m_R2500_DateTimeEnd_Var = new SlaveVar_DateTime(0x32703, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Конечная дата/время");
				m_R2500_RecordsQuantity_Var = new SlaveVar_Integer(0x32705, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Количество записей");
				m_R2500_ArchiveFirstIndex_Var = new SlaveVar_Integer(0x32706, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс архива");
				m_R2500_ArchiveItemsQuantity_Var = new SlaveVar_Integer(0x32707, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Количество элементов в врхиве");
				m_R2500_FirstSubdiapIndex_Var = new SlaveVar_Integer(0x32709, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс для запрошенного диапазона");

				// Only the three variables that are written get write access.
				m_R2500_ArchType_Var.SetReadWriteAccess(true, true);
				m_R2500_DateTimeBegin_Var.SetReadWriteAccess(true, true);
				m_R2500_DateTimeEnd_Var.SetReadWriteAccess(true, true);

				// All seven variables use Word cells.
				m_R2500_ArchType_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_DateTimeBegin_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_DateTimeEnd_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_RecordsQuantity_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_ArchiveFirstIndex_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_ArchiveItemsQuantity_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_FirstSubdiapIndex_Var.CellStoreType = SegmentCellType.Word;

				System.Collections.Generic.List<ASlaveVariable> varListForSimpleReadTask = new System.Collections.Generic.List<ASlaveVariable>();
				varListForSimpleReadTask.Add(m_R2500_RecordsQuantity_Var);
				varListForSimpleReadTask.Add(m_R2500_ArchiveFirstIndex_Var);
				varListForSimpleReadTask.Add(m_R2500_ArchiveItemsQuantity_Var);
				varListForSimpleReadTask.Add(m_R2500_FirstSubdiapIndex_Var);

				// Only a result of exactly one subgroup is kept; otherwise m_ReadIntervalInfo
				// stays null.
				var sbgrpReadList = SubGroupReadTask.GetSubgroupsFromListOfVariables(m_DeviceBP20, 1, varListForSimpleReadTask);
				if (sbgrpReadList != null && sbgrpReadList.Count == 1)
					m_ReadIntervalInfo = sbgrpReadList[0];

				System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ASlaveVariable, object>> varVals = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ASlaveVariable, object>>(4);
				// JournalId has to be decided here, before it is captured as the first write
				// value.
				if (eventType == EventTypeEnum.Changes_ByDateTime)
					JournalId = 1;
				varVals.Add(new System.Collections.Generic.KeyValuePair<ASlaveVariable, object>(m_R2500_ArchType_Var, this.JournalId));
				varVals.Add(new System.Collections.Generic.KeyValuePair<ASlaveVariable, object>(m_R2500_DateTimeBegin_Var, this.DateTime_Begin));
				varVals.Add(new System.Collections.Generic.KeyValuePair<ASlaveVariable, object>(m_R2500_DateTimeEnd_Var, this.DateTime_End));
				System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<ASlaveVariable, object>> failedVars;
				// Only a result of exactly one subgroup is kept.
				var sbgrpWriteList = SubGroupWriteTask.GetSubgroupsFromListOfVariables(m_DeviceBP20, varVals, out failedVars);
				if (sbgrpWriteList != null && sbgrpWriteList.Count == 1)
					m_WriteSettings = sbgrpWriteList[0];
			}

			/// <summary>
			/// The task has a single transaction, numbered 0.
			/// </summary>
			internal override int? MaxTransactionsCount
			{
				get
				{
					return 1;
				}
			}

			/// <summary>
			/// Returns the number of bytes placed in sndBuf, or 0 when nothing is sent. Nothing is
			/// sent when either subgroup is missing (trNumber is forced to -1) or the request
			/// builder fails. A negative transaction number is treated as 0.
			/// </summary>
			public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf,
				out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
			{
				int trNumber = _trNumber;
				trDescr = null;
				int sendedBytes = 0;
				_FirstAnswerBlockSize = 0;
				if (trNumber < 0)
					trNumber = 0;

				// The answer timeout is the link's normal timeout plus 8000 ms; for example, 1000
				// ms becomes 9000 ms. MakeADU_ReadWriteMultipleRegs may still change it through
				// its ref argument.
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS + 8000;

				if (m_ReadIntervalInfo == null || m_WriteSettings == null)
					trNumber = -1;

				bool res = false;

				//записать и считать тоже самое
				if (trNumber == 0)
				{
					// Builds one request that both writes m_WriteSettings and reads
					// m_ReadIntervalInfo, so the range and the counts travel in one exchange.
					res = m_DeviceBP20.MakeADU_ReadWriteMultipleRegs(globalTickMS, m_ReadIntervalInfo, m_WriteSettings,
					sndBuf, ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

					trDescr = "Чтение сведений о запрошенном интервале";
				}

				if (res == false)
					return 0;
				return sendedBytes;
			}

			/// <summary>
			/// Parses the answer to transaction 0, and on success copies the counts and ends the
			/// task. On failure, newTrNumber either stays 0, so the same exchange is repeated, or
			/// becomes -1 to give up.
			/// </summary>
			public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
			{
				TransactionResult taskRes = TransactionResult.Undefined;
				// For transaction 0 this NoAnswer value is replaced by the load result below.
				if (receivedBytes == 0)
					taskRes = TransactionResult.NoAnswer;
				if (newTrNumber == 0)
				{
					// Loads the received registers into the four read-subgroup variables.
					taskRes = TaskSource.LoadDataFromBuf_TSAFE(m_ReadIntervalInfo, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
					if (taskRes == TransactionResult.Done)
					{
						// Copies three of the read counts into the inherited fields that later
						// record reading uses.
						m_QuantityOfRecords = m_R2500_RecordsQuantity_Var.GetAsInt32;
						m_FirstIndexOfSubDiapazon = m_R2500_FirstSubdiapIndex_Var.GetAsInt32;
						m_QuantityItemsOfArchive = m_R2500_ArchiveItemsQuantity_Var.GetAsInt32;
						// Setting -1 ends the task after this successful answer.
						newTrNumber = -1;
					}
				}
				// Done and None are not counted as failures.
				if (taskRes != TransactionResult.Done && taskRes != TransactionResult.None)
				{
					m_retryCnt++;

					// Trace: the first and second failures leave newTrNumber at 0, so the exchange
					// repeats, and the third reaches m_MaxRetriesHPTr and ends the task. A
					// ProtocolException ends it on the second failure, and
					// ArchiveRecordNotPresented ends it on the first.
					if (m_retryCnt >= m_MaxRetriesHPTr ||
						taskRes == TransactionResult.ProtocolException && m_retryCnt > 1)
						newTrNumber = -1;
					if (taskRes == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 2)
						newTrNumber = -1;
				}
				return taskRes;
			}
		}

		private partial class MyHPTask_ReadEventArchiveRecord_Impl_fw43 : HPTask_ReadEventsArchiveRecord_UniReport_v3
		{
			/// <summary>
			/// Constant limit of 5 records.
			/// </summary>
			internal const int C_MaxRecordsPerTransaction = 5;

			protected readonly ushort JournalId;
			protected readonly int m_QuantityOfRecords;
			protected readonly int m_FirstIndexOfArchive;
			protected readonly int m_QuantityItemsOfArchive;
			protected readonly int PrevTask_IdxBegin;
			protected readonly int PrevTask_IdxEnd;
			protected int MyTask_IdxBegin;
			protected int MyTask_IdxEnd;

			private Device_UFG_Renladex_Hidden m_Device_Ufg_RenladexH;

			public SubGroupWriteTask m_WriteSettings;
			public SlaveVar_Integer m_R2500_ArchType_Var;		//код журнала событий
			public SlaveVar_Integer m_R2500_IdxOfFirstRec_Var;
			public SubGroupReadTask m_ReadIntervalInfo;

			/// <summary>
			/// List that GetRecordsInfo hands out.
			/// </summary>
			private System.Collections.Generic.List<SingleJournalRecord> m_ReadedRecords;

			/// <summary>
			/// Fills a journal record in place. Every record gets its numeric event code as its
			/// name. Only event code 4 with a parameter code is expanded into a settings change,
			/// with the parameter's name and its new and old values.
			/// </summary>
			internal static void FillRecordInfo(Device_UFG_Renladex_Hidden _DeviceBP20, SingleJournalRecord res, byte[] m_EventParamValueData)
			{
				res.EventName = res.EventCode.ToString();
				if (res.EventCode == 4 && res.ParamCode.HasValue)
				{
					res.EventName = "Изменение настроек";
					res.IsEventOfChangeSettings = true;

					#region Искать в дереве переменных адрес
					ASlaveVariable varWithAddr = null;
					string grpName = null;
					// The loop runs one step past the last group (iGrp == Count) to search
					// NonGrpVariables as well, and it stops at the first match.
					for (int iGrp = 0; varWithAddr == null && iGrp <= _DeviceBP20.GroupsOfVariables.Count; iGrp++)
					{
						System.Collections.Generic.List<ASlaveVariable> curVarList;
						if (iGrp < _DeviceBP20.GroupsOfVariables.Count)
							curVarList = _DeviceBP20.GroupsOfVariables[iGrp].VariablesList;
						else
							curVarList = _DeviceBP20.NonGrpVariables;

						for (int i = 0; curVarList != null && varWithAddr == null && i < curVarList.Count; i++)
						{
							// ParamCode holds the low 16 bits of an address in register area 3.
							// For example, ParamCode 0x2411 becomes 0x32411, the address of the
							// pressure sensor type.
							if (curVarList[i].LinearBeginAddress == (0x30000L | res.ParamCode.Value))
							{
								varWithAddr = curVarList[i];
								// A group name is kept only for a variable found inside a group. A
								// match in NonGrpVariables leaves grpName null.
								if (iGrp < _DeviceBP20.GroupsOfVariables.Count)
									grpName = _DeviceBP20.GroupsOfVariables[iGrp].Name;
							}
						}
					}
					#endregion
					// Fallbacks used when no variable matches or decoding fails: the parameter
					// code as decimal text, and the raw bytes as hex. For example, bytes {0x01,
					// 0xA0} give "01-A0".
					res.EventText = res.ParamCode.Value.ToString();
					res.ParamNewValue = BitConverter.ToString(m_EventParamValueData, 0, m_EventParamValueData.Length);

					if (varWithAddr != null)
					{
						// The text becomes "group. name", or just the name for ungrouped
						// variables.
						if (String.IsNullOrEmpty(grpName))
							res.EventText = varWithAddr.Name;
						else
							res.EventText = grpName + ". " + varWithAddr.Name;

						if (varWithAddr != null)
						{
							// Decoding works on the object returned by GetVariableCopy, switched
							// to little-endian order so that the record's payload is read that
							// way.
							ASlaveVariable fake2 = varWithAddr.GetVariableCopy();

							#region Установка размера
							SlaveVar_Float fake2Float = fake2 as SlaveVar_Float;
							SlaveVar_Integer fake2Int = fake2 as SlaveVar_Integer;
							SlaveVar_Flags fake2Flags = fake2 as SlaveVar_Flags;
							SlaveVar_Enums fake2Enums = fake2 as SlaveVar_Enums;
							// Only the listed sizes are switched; a variable of any other size
							// keeps its existing byte order.
							if (fake2Float != null)
								switch (fake2Float.DataSize)
								{
									case 4: fake2Float.BytesOrder = BytesOrder.LE4_1234; break;
									case 8: fake2Float.BytesOrder = BytesOrder.LE8_12345678; break;
								}
							if (fake2Int != null)
								switch (fake2Int.DataSize)
								{
									case 2: fake2Int.BytesOrder = BytesOrder.LE2_12; break;
									case 4: fake2Int.BytesOrder = BytesOrder.LE4_1234; break;
									case 8: fake2Int.BytesOrder = BytesOrder.LE8_12345678; break;
								}
							if (fake2Flags != null)
								switch (fake2Flags.DataSize)
								{
									case 2: fake2Flags.BytesOrder = BytesOrder.LE2_12; break;
									case 4: fake2Flags.BytesOrder = BytesOrder.LE4_1234; break;
									case 8: fake2Flags.BytesOrder = BytesOrder.LE8_12345678; break;
								}
							// Enums take their byte order from InitOptions, so all three widths
							// are set there.
							if (fake2Enums != null)
							{
								fake2Enums.InitOptions.BytesOrder_2Bytes = BytesOrder.LE2_12;
								fake2Enums.InitOptions.BytesOrder_4Bytes = BytesOrder.LE4_1234;
								fake2Enums.InitOptions.BytesOrder_8Bytes = BytesOrder.LE8_12345678;
							}
							#endregion

							// The payload holds the new value at offset 0 and the old value right
							// after it, at offset DataSize. For a 4-byte float, bytes 0–3 are the
							// new value and bytes 4–7 the old. If the first load fails, the hex
							// fallback stays and no old value is set.
							if (fake2.LoadDataFromBuffer(m_EventParamValueData, 0, m_EventParamValueData.Length) != 0)
							{
								if (fake2.IsLoaded)
								{
									res.ParamNewValue = fake2.GetFormattedValue();
									// Reset clears the loaded state before the second load, so
									// IsLoaded reflects only the old value.
									fake2.Reset();
									if (fake2.LoadDataFromBuffer(m_EventParamValueData, (int)fake2.DataSize, m_EventParamValueData.Length) != 0)
									{
										if (fake2.IsLoaded)
											res.ParamOldValue = fake2.GetFormattedValue();
									}
								}
							}
						}
					}
				}
			}

			/// <summary>
			/// Returns the field itself, not a copy, so callers see the same list instance.
			/// </summary>
			public override System.Collections.Generic.IList<SingleJournalRecord> GetRecordsInfo()
			{
				return m_ReadedRecords;
			}

		}
		#endregion
	}
}
