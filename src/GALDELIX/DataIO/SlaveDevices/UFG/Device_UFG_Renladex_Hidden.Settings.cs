/*
 * Builds the settings groups that a configuration tool uses to read and write the device's
 * parameters: automatic gain control (АРУ) options, linearization tables and a checking group.
 * Most methods create a GroupOfVariables keyed by the upper 16 bits of a starting address, then
 * add variables one after another. The address returned by AddVariable is fed into the next
 * variable's constructor, so within a chain the order of additions decides each later address.
 * Write access comes from m_Applicable, and the ver argument, compared with C_VERSION_300,
 * switches labels, limits and whole groups. Several groups and variables are also stored in
 * instance fields, so each call replaces those references.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Linq;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
	internal partial class Device_UFG_Renladex_Hidden
	{
		#region Настройковальщик v2.60

		/// <summary>
		/// Создает группы настроек настроечных Параметры АРУ 2.60
		/// </summary>
		private GroupOfVariables[] CreateGroups_AGCOptions_260(int ver)
		{
			// ReSharper restore InconsistentNaming
			GroupOfVariables[] groupOfVariablesArray = new GroupOfVariables[24];

			// This flag is the second SetReadWriteAccess argument and is true for the Developer,
			// SupportService, Calibrate and FirstTune applications. Any other value of
			// m_Applicable, CommercialUser included, gets false for every group and variable that
			// uses it.
			bool isFollow = (m_Applicable == SoftwareApplicationEnum.Developer) ||
			                (m_Applicable == SoftwareApplicationEnum.SupportService) ||
			                (m_Applicable == SoftwareApplicationEnum.Calibrate) ||
			                (m_Applicable == SoftwareApplicationEnum.FirstTune);
			// This is a narrower set than isFollow because SupportService is left out, so the
			// begin-of-scan-window group below gets false for SupportService while the isFollow
			// groups get true.
			bool isEnableSnaphot = (m_Applicable == SoftwareApplicationEnum.Calibrate) ||
									(m_Applicable == SoftwareApplicationEnum.FirstTune) ||
									(m_Applicable == SoftwareApplicationEnum.Developer);

			ASlaveVariable slaveVar;

			//Основной параметры АРУ
			uint commonVarAddr = 0x3201C;
			// The group key is the address shifted right by 16 bits: 0x3201C >> 16 gives 3, which
			// the ushort cast keeps. Every group in these methods gets key 3 this way. The name
			// joins a section and a subsection with "\0"; the linearization tables later use three
			// such parts.
			m_AruSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Настройки АРУ" + "\0" + "Основные параметры АРУ");
			// The group's access flags are set before any variable is added, and most variables
			// below also get their own SetReadWriteAccess call with the same isFollow flag.
			m_AruSubgrp_Debug.SetReadWriteAccess(true, isFollow);

			//Отключение и включение АРУ
			m_AruEnable = new SlaveVar_Enums(commonVarAddr,
				SlaveVar_Enums.ValueTypes.E_UInt16,
				m_InitOptions_Reg,
				"Функция АРУ", 0, "ВЫКЛ", "ВКЛ");
			// The default is given as the enum label "ВКЛ", not as a numeric code.
			m_AruEnable.DefaultValueStr = "ВКЛ";
			// The return value becomes m_idealAmpl's address, so inserting, removing or reordering
			// an addition here shifts every later variable in this chain.
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(m_AruEnable);

			//Идеальная амплитуда
			m_idealAmpl = new SlaveVar_Integer(
				 commonVarAddr,
				 S_UInt16Type,
				 m_InitOptions_Reg, "Идеальная амплитуда", "ед.АЦП", null);
			m_idealAmpl.DefaultValueStr = "1000";
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(m_idealAmpl);
			m_idealAmpl.SetReadWriteAccess(true, isFollow);
			// Settings-DB identifier 3 is repeated on each main AGC variable from here through the
			// compare mode. The begin-of-scan-window group gets the same value through
			// SetIdentifierOfSettingsDB(3, null).
			m_idealAmpl.IdentifierOfSettingsDB = 3;

			//Допустимое отклонение амплитуды от идеальной
			m_maxDeltaAmpl_X = new SlaveVar_Float(
				 commonVarAddr,
				 S_Float32Type,
				 m_InitOptions_Reg, "Допустимое отклонение амплитуды от идеальной", null, null);
			// The arguments follow the method name's order: maximum "0.3", minimum "0.05", default
			// "0.05". The default therefore sits at the lower end of the range.
			m_maxDeltaAmpl_X.SetMaxMinAndDefault("0.3", "0.05", "0.05");
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(m_maxDeltaAmpl_X);
			m_maxDeltaAmpl_X.SetReadWriteAccess(true, isFollow);
			m_maxDeltaAmpl_X.IdentifierOfSettingsDB = 3;

			// Порог помехи
			m_NoiseAmplBarrier = new SlaveVar_Integer(
				 commonVarAddr,
				 S_UInt16Type,
				 m_InitOptions_Reg, "Порог помехи", "ед. АЦП", null);
			// Passing null for both limits and "70" as the default supplies only a default value.
			// Most signal-search settings below follow the same pattern.
			m_NoiseAmplBarrier.SetMaxMinAndDefault(null, null, "70");
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(m_NoiseAmplBarrier);
			m_NoiseAmplBarrier.SetReadWriteAccess(true, isFollow);
			m_NoiseAmplBarrier.IdentifierOfSettingsDB = 3;

			// Критическое отношение СКО (судим о наличии сигнала)
			if (ver >= C_VERSION_300)
			{
				m_CriticalSNR = new SlaveVar_Integer(
						commonVarAddr,
						S_UInt16Type,
						m_InitOptions_Reg, "Зона нечувствительности АЦП", null, null);
			}
			else
			{
				m_CriticalSNR = new SlaveVar_Integer(
						commonVarAddr,
						S_UInt16Type,
						m_InitOptions_Reg, "Критическое отношение СКО (судим о наличии сигнала)", null, null);
				m_CriticalSNR.SetMaxMinAndDefault(null, null, "5");
			}
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(m_CriticalSNR);
			m_CriticalSNR.SetReadWriteAccess(true, isFollow);
			m_CriticalSNR.IdentifierOfSettingsDB = 3;

			//Размер выборки для определения уровня помехи
			m_noiseLengthVar = new SlaveVar_Integer(
				 commonVarAddr,
				 S_UInt16Type,
				 m_InitOptions_Reg, "Размер выборки для определения уровня помехи", null, null);
			m_noiseLengthVar.SetMaxMinAndDefault(null, null, "600");
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(m_noiseLengthVar);
			m_noiseLengthVar.SetReadWriteAccess(true, isFollow);
			m_noiseLengthVar.IdentifierOfSettingsDB = 3;

			//Стартовый индекс коэффициентов АРУ
			m_AGCBeginIndex = new SlaveVar_Integer(
				 commonVarAddr,
				 S_UInt16Type,
				 m_InitOptions_Reg, "Стартовый индекс коэффициентов АРУ", null, null);
			// Only a ver exactly equal to C_VERSION_300 gets the upper limit "500"; every other
			// version, older or newer, gets "119". The minimum "0" is shared, and no default is
			// given.
			if (ver == C_VERSION_300)
				m_AGCBeginIndex.SetMaxMinAndDefault("500", "0", null);
			else
				m_AGCBeginIndex.SetMaxMinAndDefault("119", "0", null);
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(m_AGCBeginIndex);
			m_AGCBeginIndex.SetReadWriteAccess(true, isFollow);
			m_AGCBeginIndex.IdentifierOfSettingsDB = 3;

			//Режим сравнения
			SortedList<long, string> sl = new SortedList<long, string>();
			sl.Add(1, "Сравнение по отр. полуволне без контроля");
			sl.Add(16, "Сравнение по пол. полуволне без контроля");
			sl.Add(33025, "Сравнение по отр. полуволне с контролем");
			sl.Add(36880, "Сравнение по пол. полуволне с контролем");
			SlaveVar_Enums COMPARE_CONTROL = new SlaveVar_Enums(
				 commonVarAddr,
				 SlaveVar_Enums.ValueTypes.E_UInt16,
				 m_InitOptions_Reg, "Режим сравнения", sl);
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(COMPARE_CONTROL);
			COMPARE_CONTROL.SetReadWriteAccess(true, isFollow);
			COMPARE_CONTROL.IdentifierOfSettingsDB = 3;

			// Порог компаратора
			SlaveVar_Integer COMPARATOR_THRESHOLD = new SlaveVar_Integer(
				 commonVarAddr,
				 SlaveVar_Integer.ValueTypes.Int16,
				 m_InitOptions_Reg, "Порог компаратора", null, null);
			// This variable is added before its limits are set. It has a signed Int16 range of
			// -2048 to 2048 and no default. Unlike the variables above, it gets no per-variable
			// access call or settings-DB identifier.
			commonVarAddr = m_AruSubgrp_Debug.AddVariable(COMPARATOR_THRESHOLD);
			COMPARATOR_THRESHOLD.SetMaxMinAndDefault("2048", "-2048", null);

			// Slot 0 of the 24-entry array. This method fills slots 0 to 6 at most, so slots 7 to
			// 23 stay null, and slot 2 also stays null below C_VERSION_300.
			groupOfVariablesArray[0] = m_AruSubgrp_Debug;

			//Параметры Поиска сигнала
			commonVarAddr = 0x33000;
			GroupOfVariables SignalSearchSettingsGroup = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Настройки АРУ" + "\0" + "Поиск сигнала");
			SignalSearchSettingsGroup.SetReadWriteAccess(true, isFollow);

			//Уровень корреляции
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				new SlaveVar_Integer(commonVarAddr,
					S_UInt16Type,
					m_InitOptions_Reg,
				 "Уровень корреляции сигнала", "%", null));
			slaveVar.SetMaxMinAndDefault(null, null, "50");

			//Коэффициент регулирования верхнего предела накопления спектра - Kavs
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar = new SlaveVar_Float(commonVarAddr,
												S_Float32Type,
												m_InitOptions_Reg,
												"Коэффициент закона регулирования АРУ1", null, null));
			slaveVar.SetMaxMinAndDefault(null, null, "0,05");

			//Коэффициент регулирования нижнего предела усечения спектра - Kspu
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar = new SlaveVar_Float(commonVarAddr,
												S_Float32Type,
												m_InitOptions_Reg,
												"Коэффициент закона регулирования АРУ2", null, null));
			slaveVar.SetMaxMinAndDefault(null, null, "0");

			//Фильтрация по уровню сигнала
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Enums(commonVarAddr,
					 SlaveVar_Enums.ValueTypes.E_UInt16,
					 m_InitOptions_Reg, "Фильтрация сигнала по уровню сигнала", 0,
					 "ВЫКЛ", "ВКЛ"));
			// This enum default is set through SetMaxMinAndDefault with a label, whereas
			// m_AruEnable used DefaultValueStr for the same purpose.
			slaveVar.SetMaxMinAndDefault(null, null, "ВКЛ");

			//Допустимая амплитуда в % от идеальной
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Integer(
					 commonVarAddr,
					 S_UInt16Type,
					 m_InitOptions_Reg,
					 "Допустимый уровень отклонения от идеальной амплитуды", "%", null));
			slaveVar.SetMaxMinAndDefault(null, null, "25");

			// Выключить ли повторный расчет порога задержки приемника после первого подбора
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Enums(
					 commonVarAddr,
					 SlaveVar_Enums.ValueTypes.E_UInt16,
					 m_InitOptions_Reg, "Подстройка DELVAL", 0,
					 "ВЫКЛ", "ВКЛ"));
			slaveVar.SetMaxMinAndDefault(null, null, "ВКЛ");

			//Режим работы АРУ если скорость лежит ниже порогового значения
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Enums(
					 commonVarAddr,
					 SlaveVar_Enums.ValueTypes.E_UInt16,
					 m_InitOptions_Reg, "Режим работы АРУ при скорости потока ниже порога", 0,
					 "по потоку", "против потока", "по минимальному", "в обоих направлениях"));

			//Режим работы АРУ если скорость лежит выше порогового значения
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Enums(
					 commonVarAddr,
					 SlaveVar_Enums.ValueTypes.E_UInt16,
					 m_InitOptions_Reg, "Режим работы АРУ при скорости потока выше порога", 0,
					 "по потоку", "против потока", "по минимальному", "в обоих направлениях"));

			//Пороговое значение скорости потока для смены режима работы АРУ
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Float(
					 commonVarAddr,
					 S_Float32Type,
					 m_InitOptions_Reg,
					 "Порог скорости для переключения режима АРУ", "м/с", null));
			// The threshold speed is in m/s with default "10". The two direction-mode enums just
			// above have four labels each and get no default.
			slaveVar.SetMaxMinAndDefault(null, null, "10");

			//Самое большое кол-во периодов перед СТОПом
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar = new SlaveVar_Integer(commonVarAddr,
					 S_UInt32Type,
					 m_InitOptions_Reg, "Количество периодов перед СТОПОм", null, null));
			slaveVar.SetMaxMinAndDefault(null, null, "2");

			//Выбор времени для расчёта
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Enums(
					 commonVarAddr,
					 SlaveVar_Enums.ValueTypes.E_UInt16,
					 m_InitOptions_Reg, "Выбор времени для расчёта", 0,
					 "СТОП-1", "СТОП-2", "СТОП-3", "СТОП-1 + СТОП-2", "СТОП-2 + СТОП-3", "СТОП-1 + СТОП-2 + СТОП-3"));
			slaveVar.SetMaxMinAndDefault(null, null, "1");

			//Кол-во измерений для статистики расчёта
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar = new SlaveVar_Integer(commonVarAddr,
					 S_UInt16Type,
					 m_InitOptions_Reg, "Кол-во измерений для статистики", null, null));
			slaveVar.SetMaxMinAndDefault(null, null, "100");

			// Before C_VERSION_300 this slot holds the reference-inversion switch; from
			// C_VERSION_300 on it holds the three-step signal-search enum. Both branches add one
			// E_UInt16 enum, so the chain gains exactly one variable either way.
			if (ver < C_VERSION_300)
			{
				//Отрицательное значение эталонной волны
				commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
					 new SlaveVar_Enums(
						 commonVarAddr,
						 SlaveVar_Enums.ValueTypes.E_UInt16,
						 m_InitOptions_Reg, "Инвертирование эталона", 0,
						 "ВЫКЛ", "ВКЛ"));
				slaveVar.SetMaxMinAndDefault(null, null, "ВЫКЛ");
			}
			else
			{
				//ВВОД ШАГА ПОИСКА СИГНАЛА
				commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
					 new SlaveVar_Enums(
						 commonVarAddr,
						 SlaveVar_Enums.ValueTypes.E_UInt16,
						 m_InitOptions_Reg, "Шаг поиска сигнала", 0,
						 "Шаг 1", "Шаг 2", "Шаг 3"));
				slaveVar.SetMaxMinAndDefault(null, null, "ВЫКЛ");
			}

			//Отладочные символы на осциллограмме
			commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
				 new SlaveVar_Enums(
					 commonVarAddr,
					 SlaveVar_Enums.ValueTypes.E_UInt16,
					 m_InitOptions_Reg, "Отладочное инфо на осциллограмме", 0,
					 "ВЫКЛ", "ВКЛ"));
			slaveVar.SetMaxMinAndDefault(null, null, "ВЫКЛ");

			//Частота выборки осциллограммы
			if (ver < C_VERSION_300)
			{
				commonVarAddr = SignalSearchSettingsGroup.AddVariable(slaveVar =
					 new SlaveVar_Enums(
						 commonVarAddr,
						 SlaveVar_Enums.ValueTypes.E_UInt16,
						 m_InitOptions_Reg, "Частота выборки осциллограммы", 0,
						 "1,8 МГц", "3,6 МГц"));
				slaveVar.SetMaxMinAndDefault(null, null, "1,8 МГц");
			}
			else
			{
				// From C_VERSION_300 on, this variable is also kept in m_SampleRateCode_MBVar; the
				// older branch does not assign that field.
				commonVarAddr = SignalSearchSettingsGroup.AddVariable(m_SampleRateCode_MBVar = new SlaveVar_Enums(commonVarAddr,
					 SlaveVar_Enums.ValueTypes.E_UInt16,
					 m_InitOptions_Reg, "Частота выборки осциллограммы", 0,
					 "1,8 МГц", "0,9 МГц", "3,6 МГц"));
				m_SampleRateCode_MBVar.SetMaxMinAndDefault(null, null, "1,8 МГц");
			}

			// Slot 1 holds the signal-search group in every version.
			groupOfVariablesArray[1] = SignalSearchSettingsGroup;

			// Параметры расчёта статистики качества
			if (ver >= C_VERSION_300)
			{
				commonVarAddr = 0x33013;

				// ReSharper disable InconsistentNaming
				var pckStatGrp = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
					(ushort)(commonVarAddr >> 16),
					"Настройки АРУ" + "\0" + "Сканер осциллограммы оконечника");

				// The addresses are written out explicitly, one apart from 0x33013 to 0x33019,
				// instead of coming from an AddVariable chain. commonVarAddr here only yields the
				// group key 3.
				var pck_ModeVar = new SlaveVar_Enums(0x33013,
					SlaveVar_Enums.ValueTypes.E_UInt16,
					m_InitOptions_Reg,
					"Режим работы алгоритма", 0,
					"ВЫКЛ", "ВКЛ");

				var pck_maxBarVar = new SlaveVar_Integer(0x33014,
					SlaveVar_Integer.ValueTypes.Int16,
					m_InitOptions_Reg,
					"Предел детектирования положительного экстремума", null, null);

				var pck_minPeakVar = new SlaveVar_Integer(0x33015,
					SlaveVar_Integer.ValueTypes.Int16,
					m_InitOptions_Reg,
					"Нижний предел поддержания положительного экстремума", null, null);

				var pck_maxPeakVar = new SlaveVar_Integer(0x33016,
					SlaveVar_Integer.ValueTypes.Int16,
					m_InitOptions_Reg,
					"Верхний предел поддержания положительного экстремума", null, null);

				var pck_minBarVar = new SlaveVar_Integer(0x33017,
					SlaveVar_Integer.ValueTypes.Int16,
					m_InitOptions_Reg,
					"Предел поддержания отрицательного экстремума", null, null);

				var pck_idealAmplVar = new SlaveVar_Integer(0x33018,
					SlaveVar_Integer.ValueTypes.Int16,
					m_InitOptions_Reg,
					"Шаг подстройки идеальной амплитуды", null, null);

				var pck_storePeriodVar = new SlaveVar_Integer(0x33019,
					SlaveVar_Integer.ValueTypes.UInt16,
					m_InitOptions_Reg,
					"Период сканирования, циклов", null, null);

				// The seven variables are added in one call, in address order, and none gets
				// limits or a default. The group is then made writable with true for both
				// arguments, regardless of m_Applicable.
				pckStatGrp.AddVariables(pck_ModeVar, pck_maxBarVar, pck_minPeakVar, pck_maxPeakVar, pck_minBarVar, pck_idealAmplVar, pck_storePeriodVar);

				// ReSharper restore InconsistentNaming
				pckStatGrp.SetReadWriteAccess(true, true);
				groupOfVariablesArray[2] = pckStatGrp;
			}

			// Параметры АРУ на начала окна сканирования
			commonVarAddr = 0x320B0;
			// This chain starts at 0x320B0. Unlike the AGC and signal-search groups, its write
			// flag is isEnableSnaphot, so SupportService gets false here.
			m_beginAGCScanGrpVars = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Настройки АРУ" + "\0" + "Начало окна сканирования АРУ");
			m_beginAGCScanGrpVars.SetReadWriteAccess(true, isEnableSnaphot);

			// The array keeps the eight begin-window variables, one per beam. Indices run 0 to 7,
			// while the labels count beams 1 to 8.
			m_ArrayBeginAGCScanGrpVars = new SlaveVar_Integer[8];

			for (int i = 0; i < 8; i++)
			{
				// The chain runs across iterations: beam i+1 takes the address returned after
				// adding beam i.
				commonVarAddr = m_beginAGCScanGrpVars.AddVariable(
					m_ArrayBeginAGCScanGrpVars[i] = new SlaveVar_Integer(
						commonVarAddr,
						S_UInt16Type,
						m_InitOptions_Reg,
						"Начало окна сканирования АРУ луча " + (i + 1), null, null)
				);
			}
			// The settings-DB identifier is set once for the whole group after all eight variables
			// are in it, not per variable as in the main AGC group.
			m_beginAGCScanGrpVars.SetIdentifierOfSettingsDB(3, null);
			groupOfVariablesArray[3] = m_beginAGCScanGrpVars;

			// Параметры АРУ на конец окна сканирования
			m_endARUWindowsScanSubgrp_Debug = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Настройки АРУ" + "\0" + "Размер окна сканирования АРУ");
			// This flag is true for every application except CommercialUser, a wider set than
			// isFollow. The group takes its key from commonVarAddr as left by the begin-window
			// loop. Its first variable continues that same chain, directly after beam 8's
			// begin-window variable.
			m_endARUWindowsScanSubgrp_Debug.SetReadWriteAccess(true,
				(m_Applicable != SoftwareApplicationEnum.CommercialUser));
			m_ArrayEndARUWindowsScanSubgrp = new SlaveVar_Integer[8];

			for (int i = 0; i < 8; i++)
			{
				// Each window size gets default "3600" before it is added. The array stores it at
				// the same index as the begin-window array, so index i in both arrays refers to
				// beam i+1.
				SlaveVar_Integer newEndARUWindowScanVar = new SlaveVar_Integer(
						commonVarAddr,
						S_UInt16Type,
						m_InitOptions_Reg,
						"Размер окна сканирования АРУ луча " + (i + 1), null, null);
				newEndARUWindowScanVar.DefaultValueStr = "3600";
				commonVarAddr = m_endARUWindowsScanSubgrp_Debug.AddVariable(
					m_ArrayEndARUWindowsScanSubgrp[i] = newEndARUWindowScanVar
				);
			}
			groupOfVariablesArray[4] = m_endARUWindowsScanSubgrp_Debug;

			// A separate chain at 0x33050 holds 16 signed Int16 shift values for eight sub-beams.
			commonVarAddr = 0x33050;
			GroupOfVariables subGroupDelvalShifts = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Настройки АРУ" + "\0" + "Смещение DELVAL");
			subGroupDelvalShifts.SetReadWriteAccess(true, isFollow);

			for (int i = 0; i < 8; i++)
			{
				// Each iteration adds two variables, downstream then upstream, so the shifts
				// interleave. For i = 0 the chain gets sub-beam 1 downstream, then sub-beam 1
				// upstream, and i = 1 continues with sub-beam 2. None has a default or limits.
				commonVarAddr = subGroupDelvalShifts.AddVariable(
					new SlaveVar_Integer(commonVarAddr,
											S_Int16Type,
											m_InitOptions_Reg,
											String.Format("Смещение Delval подлуча {0} по потоку", (i + 1)),
											null,
											null)
												);
				commonVarAddr = subGroupDelvalShifts.AddVariable(
					new SlaveVar_Integer(commonVarAddr,
											S_Int16Type,
											m_InitOptions_Reg,
											String.Format("Смещение Delval подлуча {0} против потока", (i + 1)),
											null,
											null)
												);
			}
			groupOfVariablesArray[5] = subGroupDelvalShifts;

			// Эталонная осциллограмма
			commonVarAddr = 0x33100;
			GroupOfVariables subGroupRef = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Настройки АРУ" + "\0" + "Эталонная осциллограмма");
			subGroupRef.SetReadWriteAccess(true, isFollow);

			// The reference oscillogram opens with a UInt16 point count at 0x33100. The chain then
			// adds 256 signed Int16 points labelled 1 to 256, giving 257 variables in the group.
			commonVarAddr = subGroupRef.AddVariable(
				new SlaveVar_Integer(commonVarAddr,
										S_UInt16Type,
										m_InitOptions_Reg,
										"Кол-во точек в эталонной осциллограмме",
										null,
										null)
											);

			for (int i = 0; i < 256; i++)
			{
				commonVarAddr = subGroupRef.AddVariable(
					new SlaveVar_Integer(commonVarAddr,
											S_Int16Type,
											m_InitOptions_Reg,
											String.Format("Точка эталонной осциллограммы {0}", (i + 1)),
											null,
											null)
												);
			}
			groupOfVariablesArray[6] = subGroupRef;

			// The array is returned with its null entries in place; unlike
			// CreateGroups_LinOptions_260's list, nothing compacts it.
			return groupOfVariablesArray;
		}

		/// <summary>
		/// Создает группы настроек настроечных Параметры линеаризации 2.60
		/// </summary>
		private GroupOfVariables[] CreateGroups_LinOptions_260(int ver)
		{
			// ReSharper restore InconsistentNaming
			List<GroupOfVariables> gl = new List<GroupOfVariables>(20);

			// This is the same application set as isEnableSnaphot in CreateGroups_AGCOptions_260.
			// Every group built by this method uses it as its write flag.
			bool isEnableSnaphot = (m_Applicable == SoftwareApplicationEnum.Calibrate) ||
									(m_Applicable == SoftwareApplicationEnum.FirstTune) ||
									(m_Applicable == SoftwareApplicationEnum.Developer);
			// This is a shared scratch reference, reassigned for each new variable so that its
			// default can be set before AddVariable is called.
			ASlaveVariable slaveVar;

			//Параметры линеаризации
			uint commonVarAddr = 0x32421;
			// The settings group begins at 0x32421. Its seven variables, in chain order, are two
			// UInt16 enums followed by five Float32 values.
			m_LinearizationSettings = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Таблицы линеаризации" + "\0" + "Настройки линеаризации");
			m_LinearizationSettings.SetReadWriteAccess(true, isEnableSnaphot);

			// Code 0 is labelled as calibration by flow velocity and code 1 as calibration by
			// Reynolds number.
			SortedList<long, string> sl = new SortedList<long, string>
			{
				{ 0, "по скорости потока" },
				{ 1, "по Рейнольдсу" }
			};

			commonVarAddr = m_LinearizationSettings.AddVariable(
				new SlaveVar_Enums(commonVarAddr,
					S_Enum_UInt16Type,
					m_InitOptions_Reg,
					 "Режим калибровки", sl));

			// Codes 0 and 1 name tables 1 and 2, and code 2 uses the label held in
			// C_Protocol_Auto.
			SortedList<long, string> slLinMode = new SortedList<long, string>
			{
				{ 0, "Таблица 1" },
				{ 1, "Таблица 2" },
				{ 2, C_Protocol_Auto }
			};

			commonVarAddr = m_LinearizationSettings.AddVariable(
				new SlaveVar_Enums(commonVarAddr,
					S_Enum_UInt16Type,
					m_InitOptions_Reg, "Режим линеаризации", slLinMode));

			// The sound-speed threshold defaults to "400" and both additive flow coefficients to
			// "0". The Reynolds multiplier and exponent that follow get no default.
			slaveVar = new SlaveVar_Float(commonVarAddr,
				S_Float32Type,
				m_InitOptions_Reg,
				 "Скорость звука для переключения таблиц", null, null);
			slaveVar.DefaultValueStr = "400";
			commonVarAddr = m_LinearizationSettings.AddVariable(slaveVar);

			slaveVar = new SlaveVar_Float(commonVarAddr,
				S_Float32Type,
				m_InitOptions_Reg,
				 "Коэффициент расхода добавляющий 1", null, null);
			slaveVar.DefaultValueStr = "0";
			commonVarAddr = m_LinearizationSettings.AddVariable(slaveVar);

			slaveVar = new SlaveVar_Float(commonVarAddr,
				S_Float32Type,
				m_InitOptions_Reg,
				 "Коэффициент расхода добавляющий 2", null, null);
			slaveVar.DefaultValueStr = "0";
			commonVarAddr = m_LinearizationSettings.AddVariable(slaveVar);

			slaveVar = new SlaveVar_Float(commonVarAddr,
				S_Float32Type,
				m_InitOptions_Reg,
				 "Множитель по Рейнольдсу",
				 null, null);
			commonVarAddr = m_LinearizationSettings.AddVariable(slaveVar);

			slaveVar = new SlaveVar_Float(commonVarAddr,
				S_Float32Type,
				m_InitOptions_Reg,
				 "Показатель степени по Рейнольдсу",
				 null, null);
			commonVarAddr = m_LinearizationSettings.AddVariable(slaveVar);

			// The settings group is always the first entry of the returned array.
			gl.Add(m_LinearizationSettings);

			//Таблица линеаризации по скорости заказ информации
			commonVarAddr = 0x321BD;

			// The field receives eight velocity tables. The chain starts at 0x321BD and is never
			// reset between tables, so table i+1 begins right after table i's last variable.
			m_TableOfAproxFlowSubgrp = new GroupOfVariables[8];

			for (int i = 0; i < 8; i++)
			{
				// The names have three "\0"-separated parts. The table number is the zero-based
				// loop index, so the tables are named "Таблица 0" to "Таблица 7".
				m_TableOfAproxFlowSubgrp[i] = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
					(ushort)(commonVarAddr >> 16), "Таблицы линеаризации" + "\0" + "Линеаризация по скорости" + "\0" + "Таблица " + i);
				m_TableOfAproxFlowSubgrp[i].SetReadWriteAccess(true, isEnableSnaphot);

				// Each table starts with its point count, which defaults to "2", followed by 16
				// input/output pairs.
				slaveVar = new SlaveVar_Integer(commonVarAddr,
					S_UInt16Type,
					m_InitOptions_Reg,
					 "Количество точек линеаризации",
					 null, null);
				slaveVar.DefaultValueStr = "2";
				commonVarAddr = m_TableOfAproxFlowSubgrp[i].AddVariable(slaveVar);

				for (int k = 0; k < 16; k++)
				{
					slaveVar = new SlaveVar_Float(commonVarAddr,
						S_Float32Type,
						m_InitOptions_Reg,
						 "Вход  " + (k + 1),
						 null, "N6"
					);
					// Only pair k = 1 defaults to 1, so a default table holds (0, 0) then (1, 1),
					// with pairs 3 to 16 left at (0, 0). This matches the default point count of
					// 2.
					slaveVar.DefaultValueStr = k == 1 ? "1" : "0";
					commonVarAddr = m_TableOfAproxFlowSubgrp[i].AddVariable(slaveVar);

					slaveVar = new SlaveVar_Float(commonVarAddr,
						S_Float32Type,
						m_InitOptions_Reg,
						 "Выход " + (k + 1),
						 null, "N6"
					);
					slaveVar.DefaultValueStr = k == 1 ? "1" : "0";
					commonVarAddr = m_TableOfAproxFlowSubgrp[i].AddVariable(slaveVar);
				}
				// Identifier 11 is set per table after its 33 variables are added: one count plus
				// 16 × 2 values.
				m_TableOfAproxFlowSubgrp[i].SetIdentifierOfSettingsDB(11, null);
				gl.Add(m_TableOfAproxFlowSubgrp[i]);
			}

			// Таблица линеаризации по Рейнольдсу
			commonVarAddr = 0x3246E;

			// The eight Reynolds tables chain from 0x3246E in the same layout as the velocity
			// tables, with Reynolds/coefficient pairs instead of input/output. They set no
			// defaults at all, not even for the point count, and use identifier 14.
			m_TableOfAproxReinoldcSubgrp = new GroupOfVariables[8];

			for (int i = 0; i < 8; i++)
			{
				m_TableOfAproxReinoldcSubgrp[i] = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
					(ushort)(commonVarAddr >> 16), "Таблицы линеаризации" + "\0" + "Линеаризация по Рейнольдсу"+"\0"+ "Таблица "+i);
				// Like the velocity tables, the Reynolds tables are writable only with isEnableSnaphot.
				m_TableOfAproxReinoldcSubgrp[i].SetReadWriteAccess(true, isEnableSnaphot);

				slaveVar = new SlaveVar_Integer(commonVarAddr,
					S_UInt16Type,
					m_InitOptions_Reg,
					 "Количество точек линеаризации",
					 null, null);
				commonVarAddr = m_TableOfAproxReinoldcSubgrp[i].AddVariable(slaveVar);

				for (int k = 0; k < 16; k++)
				{
					slaveVar = new SlaveVar_Float(commonVarAddr,
						S_Float32Type,
						m_InitOptions_Reg,
						 "Рейнольдс  " + (k + 1),
						 null, "N6"
					);
					commonVarAddr = m_TableOfAproxReinoldcSubgrp[i].AddVariable(slaveVar);

					slaveVar = new SlaveVar_Float(commonVarAddr,
						S_Float32Type,
						m_InitOptions_Reg,
						 "Коэффициент " + (k + 1),
						 null, "N6"
					);
					commonVarAddr = m_TableOfAproxReinoldcSubgrp[i].AddVariable(slaveVar);
				}
				m_TableOfAproxReinoldcSubgrp[i].SetIdentifierOfSettingsDB(14, null);
				gl.Add(m_TableOfAproxReinoldcSubgrp[i]);
			}

			// Таблица линеаризации по расходу
			commonVarAddr = 0x323C5;

			// The flow table at 0x323C5 is a single group, not an array. Its point count defaults
			// to "16", matching the 16 pairs that follow.
			m_TableOfKoeffFlowSubgrp = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16), "Таблицы линеаризации" + "\0" + "Линеаризация по расходу");
			m_TableOfKoeffFlowSubgrp.SetReadWriteAccess(true, isEnableSnaphot);

			slaveVar = new SlaveVar_Integer(commonVarAddr,
				S_UInt16Type,
				m_InitOptions_Reg,
				"Количество точек линеаризации",
				null, null);
			slaveVar.DefaultValueStr = "16";
			commonVarAddr = m_TableOfKoeffFlowSubgrp.AddVariable(slaveVar);

			// These are the default flow points for both flow tables, ascending from 0 to 100000.
			// Every paired coefficient defaults to "1".
			int[] aFlowValue = new int[16] {
				0,
				1,
				5,
				10,
				50,
				100,
				500,
				1000,
				2000,
				3000,
				5000,
				10000,
				20000,
				30000,
				50000,
				100000
			};

			// For k = 7 the pair is "Расход 8" with default "1000" and "Коэффициент 8" with
			// default "1". The ints pass through ToString, so the flow defaults carry no decimal
			// part.
			for (int k = 0; k < 16; k++)
			{
				slaveVar = new SlaveVar_Float(commonVarAddr,
					S_Float32Type,
					m_InitOptions_Reg,
					"Расход " + (k + 1),
					null, "N6");
				slaveVar.DefaultValueStr = aFlowValue[k].ToString();
				commonVarAddr = m_TableOfKoeffFlowSubgrp.AddVariable(slaveVar);

				slaveVar = new SlaveVar_Float(commonVarAddr,
					S_Float32Type,
					m_InitOptions_Reg,
					 "Коэффициент " + (k + 1),
					 null, "N6");
				slaveVar.DefaultValueStr = "1";
				commonVarAddr = m_TableOfKoeffFlowSubgrp.AddVariable(slaveVar);
			}

			// This table gets identifier 12, and the second flow table gets 13.
			m_TableOfKoeffFlowSubgrp.SetIdentifierOfSettingsDB(12, null);
			gl.Add(m_TableOfKoeffFlowSubgrp);

			commonVarAddr = 0x3242D;

			// The second flow table starts at 0x3242D and reuses the first table's labels and
			// defaults. It differs only in display format "N8" instead of "N6" and in its
			// identifier.
			m_TableOfKoeffFlowSubgrp2 = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16), "Таблицы линеаризации" + "\0" + "Линеаризация по расходу 2");
			m_TableOfKoeffFlowSubgrp2.SetReadWriteAccess(true, isEnableSnaphot);

			slaveVar = new SlaveVar_Integer(commonVarAddr,
				S_UInt16Type,
				m_InitOptions_Reg,
				 "Количество точек линеаризации",
				 null, null);
			slaveVar.DefaultValueStr = "16";
			commonVarAddr = m_TableOfKoeffFlowSubgrp2.AddVariable(slaveVar);

			for (int k = 0; k < 16; k++)
			{
				slaveVar = new SlaveVar_Float(commonVarAddr,
					S_Float32Type,
					m_InitOptions_Reg,
					 "Расход " + (k + 1),
					 null, "N8");
				slaveVar.DefaultValueStr = aFlowValue[k].ToString();
				commonVarAddr = m_TableOfKoeffFlowSubgrp2.AddVariable(slaveVar);

				slaveVar = new SlaveVar_Float(commonVarAddr,
					S_Float32Type,
					m_InitOptions_Reg,
					 "Коэффициент " + (k + 1),
					 null, "N8");
				slaveVar.DefaultValueStr = "1";
				commonVarAddr = m_TableOfKoeffFlowSubgrp2.AddVariable(slaveVar);
			}

			m_TableOfKoeffFlowSubgrp2.SetIdentifierOfSettingsDB(13, null);

			gl.Add(m_TableOfKoeffFlowSubgrp2);

			// Groups come back in build order: settings, eight velocity tables, eight Reynolds
			// tables, then the two flow tables. That makes 19 groups, within the initial capacity
			// of 20.
			return gl.ToArray();
		}

		/// <summary>
		/// Создает группы настроек настроечных Параметры xxx 2.60
		/// </summary>
		private GroupOfVariables[] CreateGroups_xxxOptions_260(int ver)
		{
			// ReSharper restore InconsistentNaming
			GroupOfVariables[] groupOfVariablesArray = new GroupOfVariables[24];

			// All 24 entries are still null, because no group is created here.
			return groupOfVariablesArray;
		}

		/// <summary>
		/// Группа "Проверка"
		/// </summary>
		private GroupOfVariables CreateGroup_Checking_300(int ver)
		{
			// ReSharper restore InconsistentNaming
			uint commonVarAddr = 0x39000;
			// The checking group starts at 0x39000, whose key is again 3, and has a one-part name.
			// Its write flag is true regardless of m_Applicable.
			GroupOfVariables groupOfVariables = new GroupOfVariables(m_InitOptions_Reg.CellStoreType,
				(ushort)(commonVarAddr >> 16),
				"Проверка");
			groupOfVariables.SetReadWriteAccess(true, true);

			// CHECK_COUNT
			for (int i = 1; i <= 4; i++)
			{
				// Each pass adds a UInt32 counter, a UInt16 flags word and a UInt16 control word.
				// The four passes therefore chain twelve variables: counter 1, flags 1, control 1,
				// counter 2, and so on.
				commonVarAddr = groupOfVariables.AddVariable(
					new SlaveVar_Integer(commonVarAddr,
						S_UInt32Type,
						m_InitOptions_Reg,
						"Счетчик " + i, null, null)
					);

				commonVarAddr = groupOfVariables.AddVariable(
					new SlaveVar_Integer(commonVarAddr,
						S_UInt16Type,
						m_InitOptions_Reg,
						"Флаги " + i, null, null)
					);

				commonVarAddr = groupOfVariables.AddVariable(
					new SlaveVar_Integer(commonVarAddr,
						S_UInt16Type,
						m_InitOptions_Reg,
						"Контроль " + i, null, null)
					);
			}

			// This is called after the loop, so all twelve variables are already in the group when
			// its DontRestore special applicability is set.
			groupOfVariables.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

			return groupOfVariables;
		}

		#endregion
	}
}
