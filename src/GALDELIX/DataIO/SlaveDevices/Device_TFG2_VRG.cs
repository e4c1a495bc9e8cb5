/*
 * Defines how the program talks to one flow-computing device: which registers it has, how its flag
 * words are labelled, and the exchange sequences used to read its identity, archives and event
 * journal. The constructor fills the firmware list and the three flag-label tables.
 * LoadVersion_2015 builds the register variables for a given firmware id and groups them as
 * current values, settings, ranges and a separate gas-mix set. The nested task classes run step by
 * step through WriteCommandToSndBuf and ProcessAnswer. They read fields that LoadVersion_2015 and
 * the constructor fill, such as the clock variable, the contract hour and day, and the flag
 * tables, so those fields must be set before any task is created.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.IO.Ports;
using System.Windows.Forms;
using System.Data;

namespace GALDELIX.DataIO.SlaveDevices
{
  /// <summary>
  /// The feature flags declared here match two members below: GetDeviceReportTask supplies the
  /// device-info report, and LoadRawInfo sets m_ParamsMapVersionDetected from the firmware text the
  /// device reports.
  /// </summary>
  [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_TFG, C_DeviceName, FeaturesFlagsEnum.HasDeviceInfoReport | FeaturesFlagsEnum.AutoIdentificateFWVer, null)]
	internal class Device_TFG2_VRG : SlaveDevice_UniModbus, IHasGasMix_v2/*устройство имеет состав газа*/, IHasArchivesAndReports_v3 /*Устройство имеет данные архивов*/
	{
		#region введение

		/// <summary>
		/// Used for full date-and-time text in event descriptions and for journal parameters of
		/// type 0x0A; type 8 parameters use a date-only format instead.
		/// </summary>
		internal const string C_DateTimeFormatStr = "dd.MM.yyyy HH:mm:ss";

		// Версия прошивки C_DeviceVer_060646
		internal const int C_DeviceVer_060646 = 60646;
		/// <summary>
		/// Firmware ids are compared as integers. LoadVersion_2015 adds mass flow and density only
		/// when verID &gt;= 60646, so both listed versions (60646 and 60746) get those two values.
		/// </summary>
		internal const string C_DeviceVer_060646_Str = "6.6.4.6";
		internal const int C_DeviceVer_060746 = 60746;
		internal const string C_DeviceVer_060746_Str = "6.7.4.6";

		internal const string C_DeviceName = "Вычислитель объёма TFG";
		internal const string C_DeviceGuidStr = "DCFD1D42-C060-4CD9-9D92-0AA9C37C67B9";

		internal static readonly string S_ShortName_SerialNumber = "SerialNumber";


		/// <summary>
		/// Short aliases for the value encodings, so every register definition below reads the same
		/// way; Float32 values take two address steps and Float64 values take four in the layouts
		/// below.
		/// </summary>
		private static readonly SlaveVar_Float.ValueTypes S_Float64Type = SlaveVar_Float.ValueTypes.Float64;
		private static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;
		private static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
		private static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;

		/// <summary>
		/// Shared by every variable in this class and its nested tasks: word-sized cells with
		/// big-endian byte order for 2-, 4- and 8-byte values.
		/// </summary>
		protected static readonly SlaveVariableInitOptions m_InitOptions_Reg = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);

		#endregion

		#region Методы Overrides

		/// <summary>
		/// Addresses here pack a segment in the upper 16 bits and a cell offset in the lower bits:
		/// 0x00034000 is segment 3, offset 0x4000. Each GroupOfVariables is created with only the
		/// segment part, for example (ushort)(0x45000 &gt;&gt; 16) = 4 for the current values.
		/// </summary>
		protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
		{
			// Пароль для редатирования настроек
			writeParamsPasswordVar = new SlaveVar_String_ACSII(0x00034009, 20, false, true, "Пароль");
			// The password is stored in word cells and is write-only, because it is never read
			// back. It is attached below as the write password of the settings and ranges groups
			// and of the clock variable.
			writeParamsPasswordVar.CellStoreType = SegmentCellType.Word;
			writeParamsPasswordVar.SetReadWriteAccess(false, true);
			// Расчетный час
			Var_ContractHour = new SlaveVar_Integer(0x00034000, S_UInt16Type, m_InitOptions_Reg, "Расчетный час");
			Var_ContractHour.SetReadWriteAccess(true, false);
			// Расчетные сутки
			Var_ContractDay = new SlaveVar_Integer(0x00034001, S_UInt16Type, m_InitOptions_Reg, "Расчетные сутки");
			Var_ContractDay.SetReadWriteAccess(true, false);
			// Кол-во каналов
			Var_ChannelsQuantity = new SlaveVar_Integer(0x00034004, S_UInt16Type, m_InitOptions_Reg, "Кол-во каналов");
			Var_ChannelsQuantity.SetReadWriteAccess(true, false);
			//Группа 'Текущие значения'
			uint idx = 0x45000, iAddr = idx;
			SlaveVar_Float tmp_slvar;
			SlaveVar_Integer tmpContVar;
			m_curValues_VRG = new GroupOfVariables(SegmentCellType.Word, (ushort)(idx >> 16), "Текущие значения");
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Расход стандартный", "м³/ч");
			tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Qст, м³/ч", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Номер диапазона");
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Давление избыточное", "МПа");
			tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Pизб, МПа", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Давление абсолютное", "МПа");
			tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Pабс, МПа", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Температура газа", "°С");
			tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("T, °С", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Температура анемометра", "°С");
			tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Tа, °С", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Дельта", "°С");
			tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("∆T, °С", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Число Рейнольдса");
			tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Re", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Mгновенное значение тока ДД");
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Ток термоанемометра", "мА");
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Сопротивление термометра", "Ом");
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Напряжение на анемометре", "В");
			iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
			// The 32-bit alarm word is shown as named bits using m_CVAlarmFlagsMask. Its upper
			// half carries the archive alarm labels that the constructor copies in.
			SlaveVar_Flags tmpFlagsVar = new SlaveVar_Flags(iAddr, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код нештатной ситуации", m_CVAlarmFlagsMask);
      tmpFlagsVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Код НС", AutoUpdateAppEnum.AU_WithoutUserView, null);
			iAddr = m_curValues_VRG.AddVariable(tmpFlagsVar);

			// When no warning-label table exists, the same 32-bit word is shown as an eight-digit
			// hex integer instead of named flags. Either way the word sits at the same address and
			// feeds iAddr for what follows.
			if (m_CVWarningsFlagsMask == null)
			{
				tmpContVar = new SlaveVar_Integer(iAddr, S_UInt32Type, m_InitOptions_Reg, "Код сообщения", null, "X8");
				tmpContVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Код ПР", AutoUpdateAppEnum.AU_WithoutUserView, null);
				iAddr = m_curValues_VRG.AddVariable(tmpContVar);
			}
			else
			{
				tmpFlagsVar = new SlaveVar_Flags(iAddr, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Состояние", m_CVWarningsFlagsMask);
				tmpFlagsVar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Код ПР", AutoUpdateAppEnum.AU_WithoutUserView, null);
				iAddr = m_curValues_VRG.AddVariable(tmpFlagsVar);
			}

      // The mass-flow and density values are appended after the status word only for firmware
      // 60646 and later. For older ids the block ends at the status word.
      if (verID >= C_DeviceVer_060646)
      {
        tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Расход массовый", "кг/ч");
        tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Qm, кг/ч", AutoUpdateAppEnum.AU_WithoutUserView, null);
        iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
        tmp_slvar = new SlaveVar_Float(iAddr, S_Float32Type, m_InitOptions_Reg, "Плотность", "кг/м³");
				tmp_slvar.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("ρ, кг/м³", AutoUpdateAppEnum.AU_WithoutUserView, null);
        iAddr = m_curValues_VRG.AddVariable(tmp_slvar);
      }

			// The whole current-values block is read-only. Its variables with AutoUpdateOptions
			// carry the short column headers.
			m_curValues_VRG.SetReadWriteAccess(true, false);
			GroupsOfVariables.Add(m_curValues_VRG);

			// Группа Настройки
			iAddr = 0x00034000;
			// The assignment inside the cast leaves iAddr at 3. It is overwritten with 0x00034024
			// before the ranges group reads it again.
			GroupOfVariables tmpGr1 = new GroupOfVariables(SegmentCellType.Word, (ushort)(iAddr = iAddr >> 16), "Настройки");
			tmpGr1.AddVariable(new SlaveVar_Integer(0x00034000, S_UInt16Type, m_InitOptions_Reg, "Начало суток", "ч"));
			tmpGr1.AddVariable(new SlaveVar_Integer(0x00034001, S_UInt16Type, m_InitOptions_Reg, "Расчётные сутки"));
			tmpGr1.AddVariable(new SlaveVar_Integer(0x00034002, S_UInt16Type, m_InitOptions_Reg, "Период опроса ПП", "сек"));
			tmpGr1.AddVariable(new SlaveVar_Integer(0x00034005, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес РШ"));
			m_Var_ControlReg = new SlaveVar_Integer(0x00034007, S_UInt32Type, m_InitOptions_Reg, "Регистр управления", null, "X8");
			tmpGr1.AddVariable(m_Var_ControlReg);
			// Period of archive writing, channel count and the second network address are added
			// only when OnlyForProducer is set. They fill the gaps at offsets 0x4003, 0x4004 and
			// 0x4006 between the registers that are always present.
			if (OnlyForProducer)
			{
				tmpGr1.AddVariable(new SlaveVar_Integer(0x00034003, S_UInt16Type, m_InitOptions_Reg, "Период записи архива", "сек"));
				tmpGr1.AddVariable(new SlaveVar_Integer(0x00034004, S_UInt16Type, m_InitOptions_Reg, "Количество каналов"));
				tmpGr1.AddVariable(new SlaveVar_Integer(0x00034006, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес ПП"));
			}
			// The clock has a read-write variable for setting the time. That variable sits in the
			// settings group and carries the write password, which is assigned a few lines below.
			m_DeviceDateTime_Write = new SlaveVar_DateTime(0x00034013, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время по прибору");
			m_DeviceDateTime_Write.SetReadWriteAccess(true, true);
			tmpGr1.AddVariable(m_DeviceDateTime_Write);
			// The read copy is built from the write variable and made read-only. The report task
			// reads this copy in its second step, so reading the clock does not go through the
			// password-protected object.
			m_DeviceDateTime_Read = new SlaveVar_DateTime(m_DeviceDateTime_Write);
			m_DeviceDateTime_Read.SetReadWriteAccess(true, false);
			// The float settings sit at even offsets from 0x4058 to 0x4074, two cells apart. They
			// follow directly after the gas-mix block that ends at 0x4056.
			tmpGr1.AddVariable(new SlaveVar_Float(0x00034058, S_Float32Type, m_InitOptions_Reg, "Диаметр трубы (внутр.)", "мм", "N3"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x0003405A, S_Float32Type, m_InitOptions_Reg, "Барометрическо давление", "МПа", "N6"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x0003405C, S_Float32Type, m_InitOptions_Reg, "Договорное давление", "МПа", "N6"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x0003405E, S_Float32Type, m_InitOptions_Reg, "Договарная температура", "°С", "N2"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x00034066, S_Float32Type, m_InitOptions_Reg, "Максимальная температура", "°С", "N2"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x00034068, S_Float32Type, m_InitOptions_Reg, "Минимальная температура", "°С", "N2"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x0003406A, S_Float32Type, m_InitOptions_Reg, "Максимальное значение тока ДД", "А", "N3"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x0003406C, S_Float32Type, m_InitOptions_Reg, "Минимальное значение тока ДД", "А", "N3"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x0003406E, S_Float32Type, m_InitOptions_Reg, "Верзний порог срабатывания НС по току ДД", "А", "N4"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x00034070, S_Float32Type, m_InitOptions_Reg, "Нижний порог срабатывания по току ДД", "А", "N4"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x00034072, S_Float32Type, m_InitOptions_Reg, "Верхний предел измерения давления ДД", "МПа", "N6"));
			tmpGr1.AddVariable(new SlaveVar_Float(0x00034074, S_Float32Type, m_InitOptions_Reg, "Нижний предел измерения давления ДД", "МПа", "N6"));
			// The groups are readable and writable, and writes carry writeParamsPasswordVar, so
			// changing any setting in these groups needs the password that the user entered.
			tmpGr1.SetReadWriteAccess(true, true);
			tmpGr1.PasswordVariableForWriteGroup = writeParamsPasswordVar;
			GroupsOfVariables.Add(tmpGr1);
			// Настройки и управление
			m_DeviceDateTime_Write.PasswordVariableForWriteGroup = writeParamsPasswordVar;

			iAddr = 0x00034024;
			// Группа Диапазоны
			GroupOfVariables tmpGr2 = new GroupOfVariables(SegmentCellType.Word, (ushort)(iAddr = iAddr >> 16), "Диапазоны");
			// The five range floats occupy offsets 0x4024 to 0x402C. The gas-mix registers
			// continue from 0x402E.
			tmpGr2.AddVariable(new SlaveVar_Float(0x00034024, S_Float32Type, m_InitOptions_Reg, "Минимальный расход", "м³/ч"));
			tmpGr2.AddVariable(new SlaveVar_Float(0x00034026, S_Float32Type, m_InitOptions_Reg, "Максимальный расход", "м³/ч"));
			tmpGr2.AddVariable(new SlaveVar_Float(0x00034028, S_Float32Type, m_InitOptions_Reg, "Порог отсечки по расходу", "м³/ч"));
			tmpGr2.AddVariable(new SlaveVar_Float(0x0003402A, S_Float32Type, m_InitOptions_Reg, "Договорной расход", "м³/ч"));
			tmpGr2.AddVariable(new SlaveVar_Float(0x0003402C, S_Float32Type, m_InitOptions_Reg, "Договорной минимальный расход", "м³/ч"));
			tmpGr2.SetReadWriteAccess(true, true);
			tmpGr2.PasswordVariableForWriteGroup = writeParamsPasswordVar;
			GroupsOfVariables.Add(tmpGr2);

			// Состав газа
			m_Var_GM_Metan = new SlaveVar_Float(0x0003402E, S_Float32Type, m_InitOptions_Reg, "Метан", "%");
			// The gas-mix variables from methane through the calculation method are not added to
			// any group. They are reached only through the IHasGasMix_v2 members, which choose a
			// subset for each calculator id.
			m_Var_GM_Etan = new SlaveVar_Float(0x00034030, S_Float32Type, m_InitOptions_Reg, "Этан", "%");
			m_Var_GM_Propan = new SlaveVar_Float(0x00034032, S_Float32Type, m_InitOptions_Reg, "Пропан", "%");
			m_Var_GM_ButanN = new SlaveVar_Float(0x00034034, S_Float32Type, m_InitOptions_Reg, "н-Бутан", "%");
			m_Var_GM_ButanI = new SlaveVar_Float(0x00034036, S_Float32Type, m_InitOptions_Reg, "и-Бутан", "%");
			m_Var_GM_PentanN = new SlaveVar_Float(0x00034038, S_Float32Type, m_InitOptions_Reg, "н-Пентан", "%");
			m_Var_GM_PentanI = new SlaveVar_Float(0x0003403A, S_Float32Type, m_InitOptions_Reg, "и-Пентан", "%");
			m_Var_GM_PentanNeo = new SlaveVar_Float(0x0003403C, S_Float32Type, m_InitOptions_Reg, "нео-Пентан", "%");
			m_Var_GM_Gexan = new SlaveVar_Float(0x0003403E, S_Float32Type, m_InitOptions_Reg, "н-Гексан", "%");
			m_Var_GM_Geptan = new SlaveVar_Float(0x00034040, S_Float32Type, m_InitOptions_Reg, "н-Гептан", "%");
			m_Var_GM_H2 = new SlaveVar_Float(0x00034042, S_Float32Type, m_InitOptions_Reg, "Водород", "%");
			m_Var_GM_H2O = new SlaveVar_Float(0x00034044, S_Float32Type, m_InitOptions_Reg, "Вода", "%");
			m_Var_GM_H2S = new SlaveVar_Float(0x00034046, S_Float32Type, m_InitOptions_Reg, "Сероводород", "%");
			m_Var_GM_Helium = new SlaveVar_Float(0x00034048, S_Float32Type, m_InitOptions_Reg, "Гелий", "%");
			m_Var_GM_Argon = new SlaveVar_Float(0x0003404A, S_Float32Type, m_InitOptions_Reg, "Аргон", "%");
			m_Var_GM_Azot = new SlaveVar_Float(0x0003404C, S_Float32Type, m_InitOptions_Reg, "Азот", "%");
			m_Var_GM_Oxigen = new SlaveVar_Float(0x0003404E, S_Float32Type, m_InitOptions_Reg, "Кислород", "%");
			m_Var_GM_CO2 = new SlaveVar_Float(0x00034050, S_Float32Type, m_InitOptions_Reg, "CO2", "%");
			m_Var_GM_Density = new SlaveVar_Float(0x00034052, S_Float32Type, m_InitOptions_Reg, "Плотность газа", "кг/м³");
			m_Var_GM_Humidity = new SlaveVar_Float(0x00034054, S_Float32Type, m_InitOptions_Reg, "Влажность газа");
			// The calculation method is an unsigned 32-bit code. Its value is matched against the
			// "0", "1" and "2" ids in m_NewGasCalcs_328 by whoever reads
			// SelectedCalculatorIdVariableRef.
			m_Var_GM_Method = new SlaveVar_Integer(0x00034056, S_UInt32Type, m_InitOptions_Reg, "Метод расчета");
			m_Var_GM_Metan.SetReadWriteAccess(true, true);
			m_Var_GM_Etan.SetReadWriteAccess(true, true);
			m_Var_GM_Propan.SetReadWriteAccess(true, true);
			m_Var_GM_ButanN.SetReadWriteAccess(true, true);
			m_Var_GM_ButanI.SetReadWriteAccess(true, true);
			m_Var_GM_PentanN.SetReadWriteAccess(true, true);
			m_Var_GM_PentanI.SetReadWriteAccess(true, true);
			m_Var_GM_PentanNeo.SetReadWriteAccess(true, true);
			m_Var_GM_Gexan.SetReadWriteAccess(true, true);
			m_Var_GM_Geptan.SetReadWriteAccess(true, true);
			m_Var_GM_H2.SetReadWriteAccess(true, true);
			m_Var_GM_H2O.SetReadWriteAccess(true, true);
			m_Var_GM_H2S.SetReadWriteAccess(true, true);
			m_Var_GM_Helium.SetReadWriteAccess(true, true);
			m_Var_GM_Argon.SetReadWriteAccess(true, true);
			m_Var_GM_Azot.SetReadWriteAccess(true, true);
			m_Var_GM_Oxigen.SetReadWriteAccess(true, true);
			m_Var_GM_CO2.SetReadWriteAccess(true, true);
			m_Var_GM_Density.SetReadWriteAccess(true, true);
			m_Var_GM_Humidity.SetReadWriteAccess(true, true);
			m_Var_GM_Method.SetReadWriteAccess(true, true);
			// Only humidity gets this report flag. The other components keep the defaults they
			// were created with.
			m_Var_GM_Humidity.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Empty;
		}

		#endregion

		#region Конструкторы

		/// <summary>
		/// Вычислитель объёма TFG
		/// </summary>
		public Device_TFG2_VRG()
		: base
			(C_DeviceGuidStr
			, C_DeviceName
			, "РШ TFG"
			, 100, 120
			, null, 0, 0
			)
		{
			// Answers may take up to 3000 ms. Only 9600 baud is offered, and the unit address
			// starts at 1.
			IOTimings.MaxWaitAnswer_MS = 3000;
			m_MySerialPortSpeeds = new int[] { 9600 };
			UnitID = 1;

			// The default firmware entry is index 0, the lower version, until identification picks
			// another.
			mp_SupportedFWVersions = new KeyValuePair<string, int>[] {
				new KeyValuePair<string, int>(C_DeviceVer_060646_Str, C_DeviceVer_060646),
				new KeyValuePair<string, int>(C_DeviceVer_060746_Str, C_DeviceVer_060746)
			};
			m_UsedFWverIndex = 0;

			#region журнал событий

			// The archive alarm table has 16 slots, but only 13 are assigned through GetFlagIndex
			// on single-bit masks. Slots that are never assigned stay null, and the archive layout
			// skips those slots when it creates per-alarm duration columns.
			m_ArchiveAlarmFlagsMask = new string[0x10];
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0001)] = "Нет питания";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0002)] = "Нет связи с ПП";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0004)] = "НС датчика температуры";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0008)] = "НC анемометра";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0010)] = "НС дельты";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0020)] = "НС датчика давления";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0040)] = "НС АЦП Та";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0080)] = "НС АЦП Ipt";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0100)] = "Общий бит НС от ПП";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0200)] = "Q > Qmax или Qotc <= Q <= Qmin";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0400)] = "Т > Tmax или T < Tmin";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x0800)] = "P > 1.1 * Pmax или P < Pmin";
			m_ArchiveAlarmFlagsMask[GetFlagIndex(0x1000)] = "Общий бит НС";

			#endregion

			#region Flags - Код нештатный ситуации

			// The current alarm word is 32 bits wide. The lower 16 slots get their own labels
			// here, and the loop below fills the upper 16.
			m_CVAlarmFlagsMask = new string[0x20];

			m_CVAlarmFlagsMask[GetFlagIndex(0x0001)] = "НС датчика t газа";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0002)] = "НС датчика t анемометра";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0004)] = "НС дельты";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0008)] = "НС нагревателя";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0010)] = "НС ДД (напр./ток за доп. пределами)";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0020)] = "НС АЦП 1 (Ta,P)";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0040)] = "НС АЦП 2 (Ipt,T)";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0080)] = "Стартовый режим";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0100)] = "Тестовый режим";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0200)] = "Включен поверочный режим датчиков Т";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0400)] = "Состав газа: сумма не равна 100%";
			m_CVAlarmFlagsMask[GetFlagIndex(0x0800)] = "Несовпадение 3-х из 3-х  копий  REG";

			// Archive slot i is copied to slot i + 16, so the upper half of the current alarm word
			// is labelled with the same texts as the 16-bit archive alarm code; null archive slots
			// stay null.
			for (int i = 0; i < m_ArchiveAlarmFlagsMask.Length && i < 0x10; i++)
				m_CVAlarmFlagsMask[i + 0x10] = m_ArchiveAlarmFlagsMask[i];

			#endregion

			#region Flags - Предупредительное состояние

			// Creating this table makes LoadVersion_2015 show the status word as named flags
			// rather than as hex, provided the table exists when that method runs.
			m_CVWarningsFlagsMask = new string[0x20];

			m_CVWarningsFlagsMask[GetFlagIndex(0x0001)] = "напр./ток ДД равен minerr-min или max-maxerr";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0002)] = "несовпадение 1-й копии REG из 3-х";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0004)] = "ошибка в записанном ведомом давлении";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0008)] = "ошибка в записанной ведомой влажности";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0010)] = "работает термоочистка";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0020)] = "токовый выход в тестовом режиме";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0040)] = "расход вне диапазона токового выхода (Qmin_curr…Qmax_curr)";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0080)] = "мало значение веса импульса (генерируются пачки импульсов)";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0100)] = "цифровой ДД не отвечает";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0200)] = "цифровой датчик №2  не отвечает";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0400)] = "цифровой датчик №3  не отвечает";
			m_CVWarningsFlagsMask[GetFlagIndex(0x0800)] = "цифровой датчик №4  не отвечает";

			#endregion
		}

		#endregion

		#region Объекты

		/// <summary>
		/// The one password variable is shared by the settings and ranges groups, the clock
		/// variable and the gas-mix interface.
		/// </summary>
		private ASlaveVariable writeParamsPasswordVar;
		// Группа Текущи значения
		protected GroupOfVariables m_curValues_VRG;
		// Регистр управления
		protected SlaveVar_Integer m_Var_ControlReg;
		protected SlaveVar_Float m_Var_Dy;
		/// <summary>
		/// These are null until LoadVersion_2015 runs; the archive-info task constructors check
		/// each one for null before listing it.
		/// </summary>
		protected SlaveVar_Integer Var_ContractHour;
		protected SlaveVar_Integer Var_ContractDay;
		protected SlaveVar_Integer Var_ChannelsQuantity;
		// Состав газа
		internal SlaveVar_Float m_Var_GM_Azot;
		internal SlaveVar_Float m_Var_GM_CO2;
		internal SlaveVar_Float m_Var_GM_Metan;
		internal SlaveVar_Float m_Var_GM_Etan;
		internal SlaveVar_Float m_Var_GM_Propan;
		internal SlaveVar_Float m_Var_GM_ButanN;
		internal SlaveVar_Float m_Var_GM_ButanI;
		internal SlaveVar_Float m_Var_GM_PentanN;
		internal SlaveVar_Float m_Var_GM_PentanI;
		internal SlaveVar_Float m_Var_GM_PentanNeo;
		internal SlaveVar_Float m_Var_GM_Gexan;
		internal SlaveVar_Float m_Var_GM_Geptan;
		internal SlaveVar_Float m_Var_GM_H2;
		internal SlaveVar_Float m_Var_GM_Oxigen;
		internal SlaveVar_Float m_Var_GM_H2S;
		internal SlaveVar_Float m_Var_GM_H2O;
		internal SlaveVar_Float m_Var_GM_Helium;
		internal SlaveVar_Float m_Var_GM_Argon;
		internal SlaveVar_Float m_Var_GM_Density;
		internal SlaveVar_Float m_Var_GM_Humidity;
		internal SlaveVar_Integer m_Var_GM_Method;
		/// <summary>
		/// Label tables indexed by bit position, built in the constructor and read by the register
		/// layouts, the archive record layout and the current-values flags.
		/// </summary>
		internal string[] m_CVAlarmFlagsMask, m_CVWarningsFlagsMask;
		internal string[] m_ArchiveAlarmFlagsMask;

		#endregion

		#region Методы

		#region 2 HighPriorityTask

		/// <summary>
		/// Device identification uses the nested report task, which reads the identity block and
		/// then the device clock.
		/// </summary>
		internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
		{
			return new TfgJalreliaReportDeviceInfo(this, trBeginCallback, trDoneCallback, tag);
		}

		public override uint AddressesDiap
		{
			get { return 0x00FF0001; }
		}

		#endregion

		#region Реализация интерфейса IHasGasMix_v2 (Состав газа)

		/// <summary>
		/// Maps each calculator's display name to the id string kept in m_Var_GM_Method. The same
		/// numeric values 0, 1 and 2 are turned back into these names for journal parameter code
		/// 4130 (0x1022) in GetParamValue_Number.
		/// </summary>
		private static readonly KeyValuePair<string, string>[] m_NewGasCalcs_328 = {
			new KeyValuePair<string, string>(C_GMCALC_VOBBE, "0")
			, new KeyValuePair<string, string>(C_GMCALC_GSSSD, "1")
			, new KeyValuePair<string, string>(C_GMCALC_AIR, "2")
		};
		const string C_GMCALC_VOBBE = "ГОСТ 31369";
		const string C_GMCALC_GSSSD = "ГСССД МР-113";
		const string C_GMCALC_AIR = "Воздух";

		/// <summary>
		/// The gas-mix editor writes through the same password variable as the settings groups, and
		/// it reads the selected method from m_Var_GM_Method.
		/// </summary>
		ASlaveVariable IHasGasMix_v2.PasswordVariableRef
		{
			get { return writeParamsPasswordVar; }
		}

		KeyValuePair<string, string>[] IHasGasMix_v2.AvailableCalculators
		{
			get { return m_NewGasCalcs_328; }
		}

		ASlaveVariable IHasGasMix_v2.SelectedCalculatorIdVariableRef
		{
			get { return m_Var_GM_Method; }
		}

		/// <summary>
		/// Список компонентов состава газа, для задействованных в расчете
		/// </summary>
		/// <param name="calcId"></param>
		/// <returns></returns>
		IList<ASlaveVariable> IHasGasMix_v2.GetVariables_ByCalcId(string calcId)
		{
			// The components are chosen by comparing calcId with the id strings. Ids "0" and "1"
			// share the same 18 components and "1" adds humidity, while "2" uses only argon,
			// nitrogen, oxygen and density. Any other id returns an empty list.
			List<ASlaveVariable> resLsit = new List<ASlaveVariable>();

			if (calcId == m_NewGasCalcs_328[0].Value)
			{
				resLsit.Add(m_Var_GM_Metan);
				resLsit.Add(m_Var_GM_Etan);
				resLsit.Add(m_Var_GM_Propan);
				resLsit.Add(m_Var_GM_ButanN);
				resLsit.Add(m_Var_GM_ButanI);
				resLsit.Add(m_Var_GM_PentanN);
				resLsit.Add(m_Var_GM_PentanI);
				resLsit.Add(m_Var_GM_PentanNeo);
				resLsit.Add(m_Var_GM_Gexan);
				resLsit.Add(m_Var_GM_Geptan);
				resLsit.Add(m_Var_GM_H2);
				resLsit.Add(m_Var_GM_H2O);
				resLsit.Add(m_Var_GM_H2S);
				resLsit.Add(m_Var_GM_Helium);
				resLsit.Add(m_Var_GM_Argon);
				resLsit.Add(m_Var_GM_Azot);
				resLsit.Add(m_Var_GM_Oxigen);
				resLsit.Add(m_Var_GM_CO2);
			}
			if (calcId == m_NewGasCalcs_328[1].Value)
			{
				resLsit.Add(m_Var_GM_Metan);
				resLsit.Add(m_Var_GM_Etan);
				resLsit.Add(m_Var_GM_Propan);
				resLsit.Add(m_Var_GM_ButanN);
				resLsit.Add(m_Var_GM_ButanI);
				resLsit.Add(m_Var_GM_PentanN);
				resLsit.Add(m_Var_GM_PentanI);
				resLsit.Add(m_Var_GM_PentanNeo);
				resLsit.Add(m_Var_GM_Gexan);
				resLsit.Add(m_Var_GM_Geptan);
				resLsit.Add(m_Var_GM_H2);
				resLsit.Add(m_Var_GM_H2O);
				resLsit.Add(m_Var_GM_H2S);
				resLsit.Add(m_Var_GM_Helium);
				resLsit.Add(m_Var_GM_Argon);
				resLsit.Add(m_Var_GM_Azot);
				resLsit.Add(m_Var_GM_Oxigen);
				resLsit.Add(m_Var_GM_CO2);
				resLsit.Add(m_Var_GM_Humidity);
			}
			if (calcId == m_NewGasCalcs_328[2].Value)
			{
				resLsit.Add(m_Var_GM_Argon);
				resLsit.Add(m_Var_GM_Azot);
				resLsit.Add(m_Var_GM_Oxigen);
				resLsit.Add(m_Var_GM_Density);
			}

			// The list is trimmed because it is handed out as the final result and never grows
			// after this point.
			resLsit.TrimExcess();
			return resLsit;
		}

		/// <summary>
		/// Поддерживаются полные доли газа (сумма всех не должна превышать 100.0 и учитывать только выбранные варинаты, метод GetVariables_ByCalcId)
		/// </summary>
		bool IHasGasMix_v2.IsFullParts(string calcId)
		{
			// Only the air calculator ("2") treats the values as not summing to a full mixture.
			// Ids "0" and "1" and any unknown id return true.
			return calcId != m_NewGasCalcs_328[2].Value;
		}

		/// <summary>
		/// Задача применения изменений состава газа (для данного устройства не требуется)
		/// </summary>
		/// <param name="trBeginCallback"></param>
		/// <param name="trDoneCallback"></param>
		/// <param name="tag"></param>
		HighPriorityTask IHasGasMix_v2.GetTaskForApplyChanges(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
		{
			return null;
		}

		#endregion

		#region Реализация интерфейса IHasArchivesAndReports_v3 (Данные архивов)

		/// <summary>
		/// Задача чтения описания информации архива
		/// </summary>
		/// <param name="trBeginCallback"></param>
		/// <param name="trDoneCallback"></param>
		/// <param name="tag"></param>
		/// <returns></returns>
		HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
		{
			return new MyHPTask_ReadDataArchiveInfo(this, trBeginCallback, trDoneCallback, tag);
		}
		/// <summary>
		/// Перечень типов отображаемых событий в отчете
		/// </summary>
		EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
		{
			// Only monthly settings-and-alarms events are advertised.
			// GetTask_PrepareReadArchive_Event builds a task for that type only.
			get { return m_SupportedEvents; }
		}
		/// <summary>
		/// Перечень типов отображаемых архивов в отчете
		/// </summary>
		ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
		{
			// Hour and day archives are advertised. The record layout and the read tasks also
			// handle Month, but that type is not listed here.
			get { return m_SupportedArchives; }
		}

		/// <summary>
		/// Перечень основных переменных в одной записи архива данных, начало архива задано - linearBeginAddress
		/// </summary>
		IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
		{
			// recordContainer receives the group that owns the record's variables, so the caller
			// can keep the group alive alongside the list returned by VariablesList.
			recordContainer = null;

			string tmpUnitText = "м³";

			string tmpValuesCellFormat = "N3";
			string tmpIntervalUnitText = "сек";
			// For day and month archives a linear rescaler with factor 60 is put on every duration
			// column. Hour records keep raw values because intervalRescaller stays null.
			Rescaler_Integer_Linear intervalRescaller = null;

			// Для суточного и месячного архивов применяем линейное преобразование с коэффициентом =60.0 и смещением = 0.0
			if (archiveType == ArchiveTypeEnum.Day || archiveType == ArchiveTypeEnum.Month)
				intervalRescaller = new Rescaler_Integer_Linear(60.0m, 0.0m);

			// Any archive type other than Day or Month falls back to the hour base address
			// 0x31000. Day uses 0x32000 and month uses 0x33000, all in segment 3.
			uint linearBeginAddress = 0x00031000; // Часовой архив

			if (archiveType == ArchiveTypeEnum.Day)
				linearBeginAddress = 0x00032000; // Суточный архив

			if (archiveType == ArchiveTypeEnum.Month)
				linearBeginAddress = 0x00033000; // Месячный архив

			// (ushort)(0x31000 >> 16) gives segment 3, the same for all three archive bases.
			GroupOfVariables res_GroupOfVariables = new GroupOfVariables(
				SegmentCellType.Word
				, (ushort)(linearBeginAddress >> 16) // в адрес переменной задаём только старшую часть (без адреса в пределах сегмента)
				, 2		// для всех остальных переменных
				);

			recordContainer = res_GroupOfVariables;

			SlaveVar_Integer retVar_AddressCode_HB;
			SlaveVar_Integer retVar_AddressCode_MB;
			SlaveVar_Integer retVar_AddressCode_LB;
			SlaveVar_DateTime retVar_RecordDateTime;
			SlaveVar_Float retVar_CurVolume;
			SlaveVar_Float retVar_RepairedCurVolume;
			SlaveVar_Float retVar_TotalizedVolume;
			SlaveVar_Float retVar_Temper;
			SlaveVar_Float retVar_Pressure;
			SlaveVar_Flags retVar_ArchFlags;
			SlaveVar_Integer retVar_Field_SamplesNum;
			SlaveVar_Integer retVar_AlarmTimes; // Общее времени отказа

			// localOffsetAddr advances by each field's cell width. The address codes are at 0, 1
			// and 2, the date at 3 taking seven cells, and the three Float64 volumes at 10, 14 and
			// 18. Temperature is at 22, pressure at 24, the alarm code at 26 and the sample count
			// at 27.
			uint localOffsetAddr = 0;

			retVar_AddressCode_HB = new SlaveVar_Integer(linearBeginAddress + localOffsetAddr, S_UInt32Type, m_InitOptions_Reg, "Address-HB");

			localOffsetAddr += 1;
			retVar_AddressCode_MB = new SlaveVar_Integer(linearBeginAddress + localOffsetAddr, S_UInt32Type, m_InitOptions_Reg, "Address-MB");

			localOffsetAddr += 1;
			retVar_AddressCode_LB = new SlaveVar_Integer(linearBeginAddress + localOffsetAddr, S_UInt32Type, m_InitOptions_Reg, "Address-LB");

			localOffsetAddr += 1;
			retVar_RecordDateTime = new SlaveVar_DateTime(linearBeginAddress + localOffsetAddr, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время записи");

			localOffsetAddr += 7;
			retVar_CurVolume = new SlaveVar_Float(linearBeginAddress + localOffsetAddr, S_Float64Type, m_InitOptions_Reg, "Объем стандартный", tmpUnitText, tmpValuesCellFormat);

			localOffsetAddr += 4; // 4 W = 8 bytes
			retVar_RepairedCurVolume = new SlaveVar_Float(linearBeginAddress + localOffsetAddr, S_Float64Type, m_InitOptions_Reg, "Объем восстановленный стандартный", tmpUnitText, tmpValuesCellFormat);

			localOffsetAddr += 4; // 4 W = 8 bytes
			retVar_TotalizedVolume = new SlaveVar_Float(linearBeginAddress + localOffsetAddr, S_Float64Type, m_InitOptions_Reg, "Объем суммарный стандартный", tmpUnitText, tmpValuesCellFormat);

			localOffsetAddr += 4; // 4 W = 8 bytes
			retVar_Temper = new SlaveVar_Float(linearBeginAddress + localOffsetAddr, S_Float32Type, m_InitOptions_Reg, "Температура", "", "N2");

			localOffsetAddr += 2;
			retVar_Pressure = new SlaveVar_Float(linearBeginAddress + localOffsetAddr, S_Float32Type, m_InitOptions_Reg, "Давление", "МПа", "N3");

			localOffsetAddr += 2;
			retVar_ArchFlags = new SlaveVar_Flags(linearBeginAddress + localOffsetAddr, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmFlagsMask);

			localOffsetAddr += 1;
			retVar_Field_SamplesNum = new SlaveVar_Integer(linearBeginAddress + localOffsetAddr, S_UInt16Type, m_InitOptions_Reg, "Количество точек");

			// The jump from 27 to 40 leaves offsets 28 to 39 for the twelve per-alarm durations
			// added below. The total alarm time then sits at offset 40.
			localOffsetAddr += 13;

			retVar_AlarmTimes = new SlaveVar_Integer(linearBeginAddress + localOffsetAddr, S_UInt16Type, m_InitOptions_Reg, "Общее время нахождения прибора в НС", tmpIntervalUnitText);

			// VariablesList keeps the order of these calls: hidden address codes first, then the
			// main fields, the per-alarm durations and the total alarm time last.
			res_GroupOfVariables.AddVariables(retVar_AddressCode_HB, retVar_AddressCode_MB, retVar_AddressCode_LB);
			res_GroupOfVariables.AddVariables(
				retVar_RecordDateTime
				, retVar_CurVolume
				, retVar_RepairedCurVolume
				, retVar_TotalizedVolume
				, retVar_Temper
				, retVar_Pressure
				, retVar_ArchFlags
				, retVar_Field_SamplesNum
				);

			// Per-alarm durations start at offset 28 regardless of how many alarms have labels.
			localOffsetAddr = 28;

			// Only the first 12 archive alarm slots get a duration column. Each column uses
			// address 28 + i even when earlier slots were skipped, so a skipped label leaves a gap
			// rather than shifting later columns; for example, slot 5 always reads offset 33.
			for (int i = 0; i < m_ArchiveAlarmFlagsMask.Length && i < 12; i++)
			{
				if (string.IsNullOrEmpty(m_ArchiveAlarmFlagsMask[i]) == false)
				{
					// Each duration column is named after its alarm label and measured in seconds.
					// The rescaler is attached only for day and month records.
					SlaveVar_Integer tmpNSVar = new SlaveVar_Integer(linearBeginAddress + localOffsetAddr + (uint)i, S_UInt16Type, m_InitOptions_Reg, ("Время НС '" + m_ArchiveAlarmFlagsMask[i] + "'"), tmpIntervalUnitText);
					if (intervalRescaller != null)
						tmpNSVar.MyRescaler = intervalRescaller;
					res_GroupOfVariables.AddVariable(tmpNSVar);
				}
			}

			if (intervalRescaller != null)
				retVar_AlarmTimes.MyRescaler = intervalRescaller;
			res_GroupOfVariables.AddVariable(retVar_AlarmTimes);

			// Доступ только на чтение
			res_GroupOfVariables.SetReadWriteAccess(true, false);

			// The non-breaking spaces keep each short header's value and unit on one line.
			retVar_CurVolume.ToolTip = "Vст,\u00A0" + tmpUnitText;
			retVar_RepairedCurVolume.ToolTip = "Vств,\u00A0" + tmpUnitText;
			retVar_TotalizedVolume.ToolTip = "Vст,сум,\u00A0" + tmpUnitText;
			retVar_Temper.ToolTip = "T,\u00A0°C";
			retVar_Pressure.ToolTip = "Р,\u00A0МПа";
			retVar_ArchFlags.ToolTip = "Код\u00A0НС";
			retVar_AlarmTimes.ToolTip = "tнс," + tmpIntervalUnitText;

			// These flags tell report building how to treat each column. The date flag is also
			// what MyHPTask_ReadDataArchRecordImpl searches for to find the record timestamp, so
			// it must stay on exactly one date variable.
			retVar_RecordDateTime.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;
			retVar_CurVolume.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
			retVar_RepairedCurVolume.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
			retVar_Pressure.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
			retVar_Temper.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
			retVar_ArchFlags.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags
				| SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;
			retVar_AlarmTimes.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration |
				SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

			// The three address codes are read as part of the record but hidden from view.
			retVar_AddressCode_HB.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
			retVar_AddressCode_MB.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
			retVar_AddressCode_LB.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

			// The caller passes this list back into GetTasksForReadArchive_Data as
			// varsForArchRecord.
			return res_GroupOfVariables.VariablesList;
		}

		/// <summary>
		/// Множество задач чтения архива по заданному временному диапазону
		/// </summary>
		/// <param name="_ArchRecordType">Тип запрашиваемогo архива</param>
		/// <param name="completedPrepareTask">задача предварительной подготовки запроса, результат выполнения опрошашивается SpecialApplicableOfCompletedTask.DataArchiveInfo</param>
		/// <param name="varsForArchRecord">переменные одной записи архива, для определения диапазона чтения записей</param>
		/// <param name="firstRecDT">Дата/время первой записи</param>
		/// <param name="lastRecDT">Дата/время последней записи</param>
		/// <param name="maxRecordsCnt">Максимальное количество записей для чтения</param>
		/// <param name="trBeginCallback"></param>
		/// <param name="trDoneCallback"></param>
		/// <param name="tag"></param>
		/// <returns>множество заданий чтения выбранного диапазона архива, без использования подгрупп переменных</returns>
		IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask,
			IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt,
			TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
		{
			// One read task is created per archive step from firstRecDT up to and including
			// lastRecDT. An hour request from 10:00 to 13:00 gives four tasks for 10:00, 11:00,
			// 12:00 and 13:00. An empty range (first after last) returns an empty list, not null.
			List<HighPriorityTask> resList = new List<HighPriorityTask>();

			bool quitLoop = false; // маркёр остановки цикла для неподдерживаемого типа архива
			bool isAssigtnFirstRecord = true;
			while (firstRecDT <= lastRecDT && !quitLoop)
			{
				MyHPTask_ReadDataArchRecordImpl newTask;
				// Each task gets a 3000 ms wait and shares the same variable list, so the tasks
				// must run one after another. Only the first task is marked IsFirstRecord.
				newTask = new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
				newTask.RequestedRecordDateTime = firstRecDT;
				newTask.IsFirstRecord = isAssigtnFirstRecord;
				resList.Add(newTask);
				isAssigtnFirstRecord = false;
				switch (_ArchRecordType)
				{
				case ArchiveTypeEnum.Hour: firstRecDT = firstRecDT.AddHours(1.0); break;
				case ArchiveTypeEnum.Day: firstRecDT = firstRecDT.AddDays(1.0); break;
				case ArchiveTypeEnum.Month: firstRecDT = firstRecDT.AddMonths(1); break;
				default:
					quitLoop = true; break;
				}
			}

			// For an unsupported archive type the loop builds one task, then sets quitLoop, and
			// the method returns null instead of that partial list.
			if (quitLoop == false)
			{
				return resList;
			}
			return null;
		}


		/// <summary>
		/// Задача подготовки к чтению архива данных
		/// </summary>
		/// <param name="_DataRecordType">Тип запрашиваемогo архива</param>
		/// <returns></returns>
		HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
		{
			// The prepare step writes the requested channel number to register 0x3401A without a
			// password. The record tasks built by GetTasksForReadArchive_Data take no channel
			// argument of their own, so this write must come first.
			SlaveVar_Integer tmpVar = new SlaveVar_Integer(0x0003401A, SlaveVar_Integer.ValueTypes.UInt16, m_InitOptions_Reg, "ChannelN");
			tmpVar.SetReadWriteAccess(true, true);
			return new HPTask_WriteSingleVariable(this, tmpVar, (UInt16)channel, passwordStr: null, trBeginCallback: trBeginCallback, trDoneCallback: trDoneCallback, tag: tag);
		}

		/// <summary>
		/// Задача подготовки к чтению архива событий
		/// </summary>
		/// <param name="_EventsRecordType"></param>
		/// <returns></returns>
		HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
		{
			// Only SettingsAndAlarms_ByMonth yields a header-reading task. Every other event type
			// returns null.
			HighPriorityTask resTask = null;

			switch (_EventsRecordType)
			{
			case EventTypeEnum.SettingsAndAlarms_ByMonth:
				resTask = new MyHPTask_ReadEventsArchiveInfo(this, _EventsRecordType, channel, dateBegin, dateEnd, trBeginCallback, trDoneCallback, tag);
				break;
			}
			return resTask;
		}

		/// <summary>
		/// Множество задач чтения записей архива событий по зададенному диапазону дат
		/// </summary>
		/// <param name="eventArchInfoTaskRef">Задача чтения информации об архиве, возвращается методом GetTask_PrepareReadArchive_Event</param>
		/// <returns></returns>
		IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
		{
			// The result is null when the info task is of another type, when the journal holds no
			// records, or when the requested range does not overlap the stored one.
			List<HighPriorityTask> resList = null;

			if (eventArchInfoTaskRef is MyHPTask_ReadEventsArchiveInfo)
			{
				MyHPTask_ReadEventsArchiveInfo infoTask = (MyHPTask_ReadEventsArchiveInfo)eventArchInfoTaskRef;

				if (infoTask.m_QuantityItemsOfArchive > 0)
				{
					DateTime firstArchDT = infoTask.FirstRec_DateTime.VariableValue;
					DateTime lastArchDT = infoTask.LastRec_DateTime.VariableValue;

					// Запрошенный интервал пересекается с интервалом записей архива
					bool isIntersected = (infoTask.DateTime_Begin >= firstArchDT && infoTask.DateTime_Begin <= lastArchDT)
						|| (infoTask.DateTime_End >= firstArchDT && infoTask.DateTime_End <= lastArchDT)
						|| (firstArchDT >= infoTask.DateTime_Begin && lastArchDT <= infoTask.DateTime_End);

					// Overlap is found if the requested begin lies inside the stored range, the
					// requested end lies inside it, or the stored range lies wholly inside the
					// request. For example, a request covering days 3 to 10 against stored days 5
					// to 20 matches on its end.
					if (isIntersected)
					{
						resList = new List<HighPriorityTask>();
						HighPriorityTask prevTask = infoTask;   // для построения цепочки заданий

						// Записи читаются от последней к первой
						for (int evIdx = infoTask.m_QuantityItemsOfArchive; evIdx > 0; evIdx--)
						{
							// Each record task takes the previous task. The first one reads the
							// record number from the header task, and each later one reads its
							// predecessor's number minus one, so a quantity of 3 yields tasks for
							// records 3, 2 and 1. A number of 0 ends the chain.
							MyHPTask_ReadEventArchiveRecordByIdx evReadTask = new MyHPTask_ReadEventArchiveRecordByIdx(prevTask);
							if (evReadTask.m_ToReadRecNum <= 0)
								break;
							resList.Add(evReadTask);

							prevTask = evReadTask;
						}
					}
				}
			}
			return resList;
		}
		#endregion

		#endregion

		#region internal class TfgJalreliaReportDeviceInfo : HPTask_DeviceReport

		class TfgJalreliaReportDeviceInfo : HPTask_DeviceReport
		{
			/// <summary>
			/// Any failed step ends the task at once, because m_retryCnt reaches this limit of 1 on
			/// the first failure.
			/// </summary>
			readonly int m_MaxRetriesHPTr = 1; // будем делать только 1 попытку

			#region Конструктор

			string m_IdStr;

			public override string DeviceName
			{
				// ServerIdValues rows are 0 device name, 1 serial number, 2 firmware version and 3
				// device clock. Each getter returns null until LoadRawInfo builds the table with
				// enough rows.
				get { return ServerIdValues == null || ServerIdValues.GetLength(0) <= 0 ? null : ServerIdValues[0, 1]; }
			}

			public override string DeviceSerialNum
			{
				get { return ServerIdValues == null || ServerIdValues.GetLength(0) <= 1 ? null : ServerIdValues[1, 1]; }
			}

			public override string DeviceMtrFWVer
			{
				get { return ServerIdValues == null || ServerIdValues.GetLength(0) <= 2 ? null : ServerIdValues[2, 1]; }
			}

			public override string DeviceNonMtrFWVer
			{
				get { return ServerIdValues == null || ServerIdValues.GetLength(0) <= 2 ? null : ServerIdValues[2, 1]; }
			}

			/// <summary>
			/// Разбор ответа на запрос сведений об устройстве
			/// </summary>
			public string LoadRawInfo(byte[] buf, int dataOffset, int dataSize)
			{
				// The method returns null when the block was understood and the table built, and
				// returns error text otherwise. tmpIdx doubles as the failure marker, with -2
				// meaning "unknown block".
				string errInfoText = null;
				int tmpIdx = -2;

				// The reply is taken only when the block starts with the bytes 0xA1, 0x31 and has
				// 0xFF at offset 8. The text starts at offset 9 and ends at the first zero byte. A
				// block that fails this check, or whose text is empty or not a TFG one, leaves
				// tmpIdx at -2 and is reported as an unknown block.
				if (buf[dataOffset] == 0xA1 && buf[dataOffset + 1] == 0x31 && buf[dataOffset + 8] == 0xFF)
				{
					// The search for the zero terminator runs from offset 9 to the end of the
					// whole buffer. If no zero byte is found, IndexOf returns -1, the length check
					// fails, and the block counts as unknown.
					tmpIdx = Array.IndexOf<byte>(buf, 0x00, dataOffset + 9);
					if (tmpIdx > dataOffset + 9)
					{
						// The text runs from offset 9 up to, but not including, the zero byte,
						// decoded with Windows code page 1251. A zero at offset 21 gives a
						// 12-character string.
						m_IdStr = Encoding.GetEncoding(1251).GetString(buf, dataOffset + 9, tmpIdx - (dataOffset + 9));

						// Bytes 2 to 7 are loaded in reverse into the converter's low six bytes,
						// so they form a big-endian 48-bit serial number. With Byte0 as the low
						// byte of QWord0, bytes 00 00 00 01 E2 40 give 0x01E240, which is 123456.
						Convert8BytesBlock bytes338cnvtr = new Convert8BytesBlock();
						bytes338cnvtr.Byte0 = buf[dataOffset + 7];
						bytes338cnvtr.Byte1 = buf[dataOffset + 6];
						bytes338cnvtr.Byte2 = buf[dataOffset + 5];
						bytes338cnvtr.Byte3 = buf[dataOffset + 4];
						bytes338cnvtr.Byte4 = buf[dataOffset + 3];
						bytes338cnvtr.Byte5 = buf[dataOffset + 2];

						// The firmware text is whatever follows " v." in the identity string;
						// tmpSrt1 + 3 skips those three characters.
						int tmpSrt1 = m_IdStr.IndexOf(" v.");
						// The table is built only when the text mentions TFG and has " v." after
						// its first character. Otherwise the block is reported as unknown and
						// ServerIdValues keeps its previous value.
						if (m_IdStr.Contains("TFG") && tmpSrt1 > 0)
						{
							// A new table replaces any earlier one. Row 3 (the device clock) stays
							// null until the second step of the task reads the clock.
							ServerIdValues = new string[4, 2];

							ServerIdValues[0, 0] = "Прибор"; ServerIdValues[0, 1] = "Расходомер термоанемометрический Turbo Flow TFG";
							ServerIdValues[1, 0] = "Заводской номер"; ServerIdValues[1, 1] = bytes338cnvtr.QWord0.ToString();
							ServerIdValues[2, 0] = "Версия ПО"; ServerIdValues[2, 1] = m_IdStr.Substring(tmpSrt1 + 3);
							ServerIdValues[3, 0] = "Дата/время (устройство)"; ServerIdValues[3, 1] = null;

							// Подтянем версию при ней в карте
							string fullMatchedFWVer = null;
							string[] supFWList = TaskSource.GetSupportedFWVersions();
							if (ServerIdValues[2, 1].Length == 7)
							{
								int ver0 = ServerIdValues[2, 1][0] - '0', ver1 = ServerIdValues[2, 1][2] - '0';

								ServerIdValues[2, 1] = string.Format("{0}.{1}", ver0, ver1);

								string selectedFWVer = string.Format("{0}.{1}", ver0, ver1);
								for (int iV = 0; iV < supFWList.Length; iV++)
								{
									if (supFWList[iV].IndexOf(selectedFWVer) == 0)
									{
										fullMatchedFWVer = supFWList[iV];
										break;
									}
								}
							}

							// This is null when the version text was not seven characters long or
							// no supported entry begins with the shortened form.
							m_ParamsMapVersionDetected = fullMatchedFWVer;
						}
						else
						{
							tmpIdx = -2;
						}
					}
					else
					{
						tmpIdx = -2;
					}
				}
				if (tmpIdx == -2)
				{
					errInfoText = "Неизвестный блок";
				}

				return errInfoText;
			}


			#endregion

			#region Конструкторы

			public TfgJalreliaReportDeviceInfo(
				SlaveDevice_UniModbus src,
				TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null)
				: base(src, trBeginCallback, trDoneCallback, tag)
			{
				// The standard begin and done reports are turned off for this task.
				EnableStandartReport_TrBegin = false;
				EnableStandartReport_TrDone = false;
			}

			#endregion

			#region HighPriorityTask Members

			public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf
				, out int _MaxWaitAnswer_MS
				, out int _FirstAnswerBlockSize, out string trDescr)
			{
				// Work is done on a local copy. A negative step number is treated as 0 for
				// building the packet, but the caller's value is not changed.
				int trNumber = _trNumber;
				trDescr = null;
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;

				int bytesWriteToSend = 0;
				_FirstAnswerBlockSize = 0;

				if (trNumber < 0) trNumber = 0;

				SlaveDevice_UniModbus devCastRef = (SlaveDevice_UniModbus)TaskSource;
				bool makePakResl = false;

				// Step 0 asks for the identity block, and step 1 reads the clock through
				// m_DeviceDateTime_Read. Any other step builds nothing and returns 0.
				if (trNumber == 0)
				{
					makePakResl =
						devCastRef.MakeADU_ReportSlaveId(globalTickMS, sndBuf, ref bytesWriteToSend, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
					trDescr = "Запрос сведений об устройстве...";
				}
				if (trNumber == 1)
				{
					makePakResl =
					devCastRef.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref bytesWriteToSend, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, devCastRef.m_DeviceDateTime_Read);
					trDescr = "Запрос даты/времени из устройства...";
				}

				// A return of 0 means no packet was built.
				if (!makePakResl)
					return 0;

				return bytesWriteToSend;
			}

			public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber
				, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
			{
				SlaveDevice_UniModbus devCastRef = (SlaveDevice_UniModbus)TaskSource;

				TransactionResult resultTR = TransactionResult.Undefined;
				if (receivedBytes == 0)
				{
					resultTR = TransactionResult.NoAnswer;
				}

				// At step 0 the answer is first checked as a single-variable reply. Only a valid
				// reply is parsed by LoadRawInfo.
				if (newTrNumber == 0)
				{
					resultTR = devCastRef.CheckAnswerPacket_SingleSlaveVar(sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this);
					// The data size is the byte-count byte that directly follows the PDU
					// function code. The info block starts two bytes after PDUOffset. A block
					// that is not understood fails the step, so the clock is not read.
					if (resultTR == TransactionResult.Done && LoadRawInfo(rcvBuf, devCastRef.PDUOffset + 2, rcvBuf[devCastRef.PDUOffset + 1]) != null)
						resultTR = TransactionResult.BadAnswer;
				}
				if (newTrNumber == 1)
				{
					resultTR = devCastRef.LoadDataFromBuf_TSAFE(devCastRef.m_DeviceDateTime_Read, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
				}
				// A successful step 0 moves on to step 1. A successful step 1 ends the task with
				// -1.
				if (resultTR == TransactionResult.Done)
				{
					m_retryCnt = 0;
					if (newTrNumber == 1)
					{
						// The clock is used only if it actually loaded. ServerIdValues is known to
						// exist here, because step 1 runs only after LoadRawInfo succeeded at step
						// 0.
						if (devCastRef.m_DeviceDateTime_Read.IsLoaded)
						{
							m_DateTimeByDevice = devCastRef.m_DeviceDateTime_Read.VariableValue;
							DeviceClockSetToUTC = false;

							// Дополняем информацию об устройстве
							ServerIdValues[3, 1] = devCastRef.m_DeviceDateTime_Read.VariableValue.ToString("yyyy.MM.dd HH:mm:ss");
						}
						newTrNumber = -1;
					}
					else
					{
						newTrNumber++;
					}
				}
				else
				{
					// Undefined results, such as an unknown step number, do not count as failures.
					// Any other failure counts once and, with a limit of 1, ends the task.
					if (resultTR != TransactionResult.Undefined)
					{
						m_retryCnt++;
						if (m_retryCnt >= m_MaxRetriesHPTr)
						{
							newTrNumber = -1;
						}
					}
				}
				return resultTR;
			}

			#endregion
		}

		#endregion

		#region HPTask_ReadDataArchiveInfo_UniReport_v3

		/// <summary>
		/// These are the archive types that EventArchives and DataArchives report.
		/// </summary>
		protected static readonly EventTypeEnum[] m_SupportedEvents = new EventTypeEnum[] { EventTypeEnum.SettingsAndAlarms_ByMonth };
		protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[] { ArchiveTypeEnum.Hour, ArchiveTypeEnum.Day };

		/// <summary>
		/// This task reads the contract hour, the contract day and the channel count. From them it
		/// builds the channel descriptions of the data archive. An optional password write comes
		/// first.
		/// </summary>
		internal class MyHPTask_ReadDataArchiveInfo : HPTask_ReadDataArchiveInfo_UniReport_v3
		{
			IList<SubGroupReadTask> m_SubGroups_ReadTasks;

			internal override TransactionResult LastTransactionResult
			{
				set
				{
					// Setting the result or its text also stamps it onto every variable of every
					// subgroup, so the variables show the outcome of the task.
					m_LastTransactionResult = value;
					if (m_SubGroups_ReadTasks != null)
						for (int iTask = 0; iTask < m_SubGroups_ReadTasks.Count; iTask++)
							m_SubGroups_ReadTasks[iTask].SetTransactionResultForVariables(value, null);
				}
			}
			internal override string LastTrResultTxt
			{
				set
				{
					m_LastTrResultTxt = value;
					if (m_SubGroups_ReadTasks != null)
						for (int iTask = 0; iTask < m_SubGroups_ReadTasks.Count; iTask++)
							m_SubGroups_ReadTasks[iTask].SetTransactionResultForVariables(m_LastTransactionResult, value);
				}
			}
			public bool AllVariablesIsReaded
			{
				get
				{
					// True only when every subgroup reports all of its variables done.
					int sgNotReadedCnt = 0;
					for (int iTask = 0; iTask < m_SubGroups_ReadTasks.Count; iTask++)
						if (m_SubGroups_ReadTasks[iTask].AllVarsIsDone == false)
							sgNotReadedCnt++;
					return sgNotReadedCnt == 0;
				}
			}

			public List<ASlaveVariable> SlaveVariablesList;

			public MyHPTask_ReadDataArchiveInfo(Device_TFG2_VRG slaveRef, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
				: base(slaveRef, trBeginCallback, trDoneCallback, null, tag)
			{
				// Variables that are still null are left out, so the subgroup count, and with it
				// the number of steps, depends on how many of the three exist.
				SlaveVariablesList = new List<ASlaveVariable>();
				if (slaveRef.Var_ContractHour != null)
					SlaveVariablesList.Add(slaveRef.Var_ContractHour);
				if (slaveRef.Var_ContractDay != null)
					SlaveVariablesList.Add(slaveRef.Var_ContractDay);
				if (slaveRef.Var_ChannelsQuantity != null)
					SlaveVariablesList.Add(slaveRef.Var_ChannelsQuantity);

				m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(slaveRef, 3, SlaveVariablesList);
			}

			internal override int? MaxTransactionsCount
			{
				get
				{
					// The total is one step per subgroup, plus one when a password variable is
					// set.
					return m_SubGroups_ReadTasks == null ? 0 : m_SubGroups_ReadTasks.Count + (m_PwdVar == null ? 0 : 1);
				}
			}

			public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize,
				out string trDescr)
			{
				trDescr = null;
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				int bytesWriteToSend = 0;
				_FirstAnswerBlockSize = 0;

				if (trNumber < 0) trNumber = 0;

				// Without both a password string and a password variable, step 0 is skipped.
				// Because trNumber is passed by reference, the caller also sees the step become 1.
				if (m_PasswordStr == null || m_PwdVar == null)
				{
					if (trNumber == 0) trNumber++;
				}

				if (trNumber == 0)
				{
					bytesWriteToSend = TaskSource.MakeADU_WriteVariable(m_PwdVar, TaskSource.PrepareEnteredPwd(m_PasswordStr), sndBuf, ref _MaxWaitAnswer_MS
						, ref _FirstAnswerBlockSize);
					trDescr = "Запись пароля...";
				}
				else
				{
					// Steps from 1 to Count read subgroup trNumber - 1, so the subgroups are
					// numbered from 1 in this task.
					if (m_SubGroups_ReadTasks != null && trNumber <= m_SubGroups_ReadTasks.Count)
					{
						if (TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref bytesWriteToSend, ref _MaxWaitAnswer_MS
							, ref _FirstAnswerBlockSize, m_SubGroups_ReadTasks[trNumber - 1]) == false)
						{
							bytesWriteToSend = 0;
						}
						else
						{
							trDescr = string.Format("Чтение подгруппы {0} из {1}", trNumber, m_SubGroups_ReadTasks.Count);
						}
					}
				}

				// A wait time given by the user overrides the device default for every step.
				_MaxWaitAnswer_MS = UserWaitAnswerMS != null ? UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswer_MS;

				// When nothing was built, the method returns -1 rather than 0.
				if (bytesWriteToSend == 0)
					bytesWriteToSend = -1;

				return bytesWriteToSend;
			}

			public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
			{
				TransactionResult resultTR = TransactionResult.Undefined;
				// A missing answer counts as NoAnswer only when something was actually sent.
				if (receivedBytes == 0 && sendedBytes != 0)
				{
					resultTR = TransactionResult.NoAnswer;
				}

				if (newTrNumber == 0)
				{
					resultTR = TaskSource.LoadDataFromBuf_TSAFE(m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
				}
				else if (m_SubGroups_ReadTasks != null && newTrNumber <= m_SubGroups_ReadTasks.Count)
				{
					resultTR = TaskSource.LoadDataFromBuf_TSAFE(m_SubGroups_ReadTasks[newTrNumber - 1], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
				}
				else
				{
					newTrNumber = -1;
				}

				if (resultTR == TransactionResult.Done)
				{
					m_retryCnt = 0;
					// The task finishes after the last subgroup, or at once when there are no
					// subgroups.
					if (m_SubGroups_ReadTasks == null || newTrNumber == m_SubGroups_ReadTasks.Count)
					{
						newTrNumber = -1;
						if (m_SubGroups_ReadTasks != null)
						{
							//Чтение "шапки" архива прошло без ошибок, собираем инфу для хедера
							Device_TFG2_VRG devCastTFG2Ref = TaskSource as Device_TFG2_VRG;
							List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>> tmpChInfoSet = new List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>>(4);
							if (AllVariablesIsReaded)
							{
								// Channel 1 is always listed when all variables were read. If any
								// subgroup failed, the stored info has an empty channel set.
								tmpChInfoSet.Add(new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>(1, new DeviceDataArchiveSingleChannelInfo("Канал 1", devCastTFG2Ref.Var_ContractHour.GetAsInt32, devCastTFG2Ref.Var_ContractDay.GetAsInt32, false)));
								// Extra channels are added while cIdx is below both 3 and the
								// reported count. A count of 2 gives channels 1 and 2; a count of
								// 5 is capped at channels 1 to 3; a count of 0 or 1 gives channel
								// 1 only. Every channel shares the same contract hour and day.
								for (int cIdx = 1; cIdx < 3 && cIdx < devCastTFG2Ref.Var_ChannelsQuantity.GetAsInt32; cIdx++)
								{
									tmpChInfoSet.Add(new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>(cIdx + 1, new DeviceDataArchiveSingleChannelInfo("Канал " + (cIdx + 1), devCastTFG2Ref.Var_ContractHour.GetAsInt32, devCastTFG2Ref.Var_ContractDay.GetAsInt32, false)));
								}
							}

							if (tmpChInfoSet != null)
								m_DeviceDataArchiveInfo = new DeviceDataArchiveInfo(tmpChInfoSet.ToArray());
						}
					}
					else
					{
						newTrNumber++;
					}
				}
				else
				{
					if (resultTR != TransactionResult.Undefined)
					{
						m_retryCnt++;
						// Three failures in a row end the task. A success resets the count.
						if (m_retryCnt >= 3)
						{
							newTrNumber = -1;
						}
					}
				}
				return resultTR;
			}
		}
		#endregion

		#region Чтение записи архива

		/// <summary>
		/// Чтение одной записи архива по дате/времени
		/// </summary>
		internal class MyHPTask_ReadDataArchRecordImpl : HPTask_ReadSingleArchRecord_UniReport_v3
		{
			/// <summary>
			/// With this limit of 2, the task gives up on the second consecutive failure.
			/// </summary>
			readonly int m_MaxRetriesHPTr = 2;

			SlaveVar_DateTime m_RequestDTVar;
			SlaveVar_DateTime m_RecordDTVar;

			public MyHPTask_ReadDataArchRecordImpl(Device_TFG2_VRG src, ArchiveTypeEnum _ArchRecordType
				, IList<ASlaveVariable> varsForArchRecord
				, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback
				, int? userWaitAnswerTime_MS, object tag)
				: base(src, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS, tag)
			{
				// All record variables are grouped into subgroups, and after the date write each
				// subgroup becomes one read step.
				SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(src, 100, varsForArchRecord);

				TaskMaxTimeToLife_Sec = 15.0; // время жизни свыше которого поставленная задача не будет выполнена

				// The requested date/time is written to 0x3401B before the record is read.
				m_RequestDTVar = new SlaveVar_DateTime(0x0003401B, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время запр. записи");
				m_RequestDTVar.SetReadWriteAccess(true, true);

				// The first date variable that carries HisData_RecordDateTime holds the timestamp
				// actually returned. GetVariablesForArchiveRecord sets that flag on exactly one
				// variable.
				for (int iA = 0; iA < varsForArchRecord.Count; iA++)
					if (m_RecordDTVar == null && (varsForArchRecord[iA] is SlaveVar_DateTime) && (varsForArchRecord[iA].SpecialApplicable & SpecialApplicableOfSlaveVar.HisData_RecordDateTime) == SpecialApplicableOfSlaveVar.HisData_RecordDateTime)
					{
						m_RecordDTVar = (SlaveVar_DateTime)varsForArchRecord[iA];
					}
			}

			internal override int? MaxTransactionsCount
			{
				get
				{
					return 2;
				}
			}

			public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf
				, out int _MaxWaitAnswer_MS
				, out int _FirstAnswerBlockSize, out string trDescr)
			{
				int trNumber = _trNumber;
				// The device is marked busy on every packet. ProcessAnswer clears the flag only
				// when the task ends.
				TaskSource.m_DeviceBusy = true;
				trDescr = null;
				_MaxWaitAnswer_MS = 10000;

				int bytesWriteToSend = 0;
				_FirstAnswerBlockSize = 0;

				if (trNumber < 0) trNumber = 0;

				bool makePakResl = false;
				if (trNumber == 0)
				{
					// Step 0 clears the previous result and resets every record variable. Without
					// this, values from an earlier record could be taken for this one.
					ValuesMapByLinearAddress = null;
					for (int iS = 0; SingleRecVariables != null && iS < SingleRecVariables.Count; iS++)
					{
						SingleRecVariables[iS].Reset();
					}

					// The write of the date gets a 10 s wait. The read steps then go back to the
					// device's normal timeout.
					bytesWriteToSend = TaskSource.MakeADU_WriteVariable(m_RequestDTVar, RequestedRecordDateTime, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
					trDescr = string.Format("Запись даты/времени запрашиваемой записи ({0})...", RequestedRecordDateTime);

					makePakResl = bytesWriteToSend != 0;
				}
				else if (trNumber >= 1 && trNumber < SubGroupReadTaskList.Count + 1)
				{
					makePakResl = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref bytesWriteToSend, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, SubGroupReadTaskList[trNumber - 1]);
					trDescr = "Чтение данных архива...";

					_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				}

				if (!makePakResl)
				{
					return 0;
				}
				return bytesWriteToSend;
			}

			public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
			{
				TransactionResult resultTR = TransactionResult.Undefined;
				if (receivedBytes == 0)
				{
					resultTR = TransactionResult.NoAnswer;
				}

				if (newTrNumber == 0)
				{
					resultTR = TaskSource.LoadDataFromBuf_TSAFE(m_RequestDTVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
				}
				if (newTrNumber >= 1)
				{
					resultTR = TaskSource.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[newTrNumber - 1], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

					// The record date is checked only after the last subgroup has loaded.
					if (resultTR == TransactionResult.Done && newTrNumber == SubGroupReadTaskList.Count)
					{
						ReadedRecordDateTime = m_RecordDTVar.VariableValue;

						// подчиаем данные в мап значений
						bool acceptDT = true;
						// Acceptance depends on the archive type. Month needs the same year and
						// month, Day the same date, and Hour the same date and hour. If 14:00 is
						// requested and the device returns the 13:00 record of that day, the
						// record is rejected. Other archive types are accepted as they are.
						switch (ArchRecordType)
						{
						case ArchiveTypeEnum.Month: acceptDT = m_RecordDTVar.VariableValue.Year == RequestedRecordDateTime.Year && m_RecordDTVar.VariableValue.Month == RequestedRecordDateTime.Month; break;
						case ArchiveTypeEnum.Day: acceptDT = m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date; break;
						case ArchiveTypeEnum.Hour: acceptDT = m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date && m_RecordDTVar.VariableValue.Hour == RequestedRecordDateTime.Hour; break;
						}

						if (acceptDT)
						{
							// The map is keyed by each variable's linear address and holds its
							// formatted text. Variables that did not load are left out.
							ValuesMapByLinearAddress = new SortedList<uint, string>();
							for (int iS = 0; iS < SingleRecVariables.Count; iS++)
								if (SingleRecVariables[iS].IsLoaded)
									ValuesMapByLinearAddress[SingleRecVariables[iS].LinearBeginAddress] = SingleRecVariables[iS].GetFormattedValue();
						}
						else
						{
							// A record with the wrong date is reported as a protocol exception, so
							// it falls into the retry path below and the last read is repeated.
							resultTR = TransactionResult.ProtocolException;
						}
					}
				}

				if (resultTR == TransactionResult.Done)
				{
					m_retryCnt = 0;
					// Чтение завершено
					if (newTrNumber == SubGroupReadTaskList.Count)
					{
						newTrNumber = -1;
					}
					else
					{
						newTrNumber++;
					}
				}
				else
				{
					// Undefined results, password errors and a missing record end the task at
					// once. Any other failure is retried at the same step.
					switch (resultTR)
					{
					// При таких ошибках задача прекращается без повторов
					case TransactionResult.Undefined:
					case TransactionResult.InvalidPassword:
					case TransactionResult.PasswordIsOutOfDate:
					case TransactionResult.ArchiveRecordNotPresented:
						newTrNumber = -1;
						break;
					default:
						// With the limit of 2, the second consecutive failure ends the task,
						// whether it was NoAnswer or another error. The extra test matters only if
						// the limit is raised, because it stops non-NoAnswer errors after their
						// second try.
						m_retryCnt++;
						if (m_retryCnt >= m_MaxRetriesHPTr
							|| (resultTR != TransactionResult.NoAnswer && m_retryCnt > 1)) // повторы имеют смысл только при отсутствии ответа
							newTrNumber = -1;
						break;
					}
				}

				// The busy flag is released whenever the task stops, whether it succeeded or not.
				if (newTrNumber < 0)
					TaskSource.m_DeviceBusy = false;

				return resultTR;
			}
		}

		#endregion

		#region HPTask_ReadEventsArchiveInfo_UniReport_v3

		/// <summary>
		/// This task reads the journal header: the first and last record addresses, the record
		/// count, and the dates of the first and last records. It keeps the requested range and
		/// channel for GetTasksForReadArchive_Event.
		/// </summary>
		internal class MyHPTask_ReadEventsArchiveInfo : HPTask_ReadEventsArchiveInfo_UniReport_v3
		{
			#region Конструктор

			private SlaveVar_Integer FirstRec_Address;
			private SlaveVar_Integer LastRec_Address;
			private SlaveVar_Integer RecsQuantity;
			public SlaveVar_DateTime FirstRec_DateTime;
			public SlaveVar_DateTime LastRec_DateTime;

			IList<SubGroupReadTask> m_SubGroups_ReadTasks;

			internal override TransactionResult LastTransactionResult
			{
				set
				{
					m_LastTransactionResult = value;
					if (m_SubGroups_ReadTasks != null)
						for (int iTask = 0; iTask < m_SubGroups_ReadTasks.Count; iTask++)
							m_SubGroups_ReadTasks[iTask].SetTransactionResultForVariables(value, null);
				}
			}
			internal override string LastTrResultTxt
			{
				set
				{
					m_LastTrResultTxt = value;
					if (m_SubGroups_ReadTasks != null)
						for (int iTask = 0; iTask < m_SubGroups_ReadTasks.Count; iTask++)
							m_SubGroups_ReadTasks[iTask].SetTransactionResultForVariables(m_LastTransactionResult, value);
				}
			}
			public bool AllVariablesIsReaded
			{
				get
				{
					int sgNotReadedCnt = 0;
					for (int iTask = 0; iTask < m_SubGroups_ReadTasks.Count; iTask++)
						if (m_SubGroups_ReadTasks[iTask].AllVarsIsDone == false)
							sgNotReadedCnt++;
					return sgNotReadedCnt == 0;
				}
			}

			public List<ASlaveVariable> SlaveVariablesList;

			public MyHPTask_ReadEventsArchiveInfo(Device_TFG2_VRG slaveRef, EventTypeEnum _ArchEventType,
				int channel,
				DateTime dateBegin, DateTime dateEnd,
				TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
				: base(slaveRef, _ArchEventType, ArchiveTypeEnum.NotSet, trBeginCallback, trDoneCallback, null, tag)
			{
				DateTime_Begin = dateBegin;
				DateTime_End = dateEnd;
				channelId = channel;

				SlaveVariablesList = new List<ASlaveVariable>();
				if (slaveRef.Var_ContractHour != null)
					SlaveVariablesList.Add(slaveRef.Var_ContractHour);
				if (slaveRef.Var_ContractDay != null)
					SlaveVariablesList.Add(slaveRef.Var_ContractDay);
				if (slaveRef.Var_ChannelsQuantity != null)
					SlaveVariablesList.Add(slaveRef.Var_ChannelsQuantity);

				// The three header counters are 32-bit values two cells apart, starting at
				// 0x37000. The first date starts at 0x37006 and takes seven cells, so the last
				// date starts at 0x3700D.
				FirstRec_Address = new SlaveVar_Integer(0x37000, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Адрес первой записи");
				LastRec_Address = new SlaveVar_Integer(0x37002, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Адрес крайней записи");
				RecsQuantity = new SlaveVar_Integer(0x37004, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Количество событий");
				FirstRec_DateTime = new SlaveVar_DateTime(0x37006, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/Время первой записи");
				LastRec_DateTime = new SlaveVar_DateTime(0x3700D, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/Время последней записи");

				SlaveVariablesList.Add(FirstRec_Address);
				SlaveVariablesList.Add(LastRec_Address);
				SlaveVariablesList.Add(RecsQuantity);
				SlaveVariablesList.Add(FirstRec_DateTime);
				SlaveVariablesList.Add(LastRec_DateTime);

				// The contract variables are read in the same pass as the header fields.
				m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables(
					slaveRef, 3,
					SlaveVariablesList);
			}

			#endregion

			internal override int? MaxTransactionsCount
			{
				get
				{
					return m_SubGroups_ReadTasks != null ? m_SubGroups_ReadTasks.Count : 0;
				}
			}

			public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize,
				out string trDescr)
			{
				trDescr = null;
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				int bytesWriteToSend = 0;
				_FirstAnswerBlockSize = 0;

				if (trNumber < 0) trNumber = 0;

				// Unlike the data-archive info task, this one numbers its steps from 0, and each
				// step reads subgroup trNumber directly.
				if (m_SubGroups_ReadTasks != null && trNumber <= m_SubGroups_ReadTasks.Count)
				{
					if (TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref bytesWriteToSend, ref _MaxWaitAnswer_MS
						, ref _FirstAnswerBlockSize, m_SubGroups_ReadTasks[trNumber]) == false)
					{
						bytesWriteToSend = 0;
					}
					else
					{
						trDescr = string.Format("Чтение подгруппы {0} из {1}", trNumber, m_SubGroups_ReadTasks.Count);
					}
				}

				_MaxWaitAnswer_MS = UserWaitAnswerMS != null ? UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswer_MS;

				if (bytesWriteToSend == 0)
					bytesWriteToSend = -1;

				return bytesWriteToSend;
			}

			public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
			{
				TransactionResult resultTR = TransactionResult.Undefined;
				if (receivedBytes == 0 && sendedBytes != 0)
				{
					resultTR = TransactionResult.NoAnswer;
				}

				// A step past the subgroup range ends the task.
				if (m_SubGroups_ReadTasks != null && newTrNumber <= m_SubGroups_ReadTasks.Count)
				{
					resultTR = TaskSource.LoadDataFromBuf_TSAFE(m_SubGroups_ReadTasks[newTrNumber], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
				}
				else
				{
					newTrNumber = -1;
				}

				if (resultTR == TransactionResult.Done)
				{
					m_retryCnt = 0;
					// The header is complete after subgroup Count - 1.
					if (m_SubGroups_ReadTasks == null || newTrNumber == m_SubGroups_ReadTasks.Count - 1)
					{
						newTrNumber = -1;

						if (m_SubGroups_ReadTasks != null)
						{
							//Чтение "шапки" архива прошло без ошибок, забираем данные для журнала событий
							m_QuantityOfRecords = RecsQuantity.GetAsInt32;
							// The same count goes into both the record count and the item count.
							// GetTasksForReadArchive_Event checks the item count, and the first
							// record task starts from the record count.
							m_FirstIndexOfSubDiapazon = 0;
							m_QuantityItemsOfArchive = RecsQuantity.GetAsInt32;
						}


					}
					else
					{
						newTrNumber++;
					}
				}
				else
				{
					if (resultTR != TransactionResult.Undefined)
					{
						m_retryCnt++;
						// Three failures in a row end the task. A success resets the count.
						if (m_retryCnt >= 3)
						{
							newTrNumber = -1;
						}
					}
				}
				return resultTR;
			}

		}

		#endregion

		#region Чтение записи архива событий

		/// <summary>
		/// This task reads one journal record by number. It writes the record number to 0x34022,
		/// then reads the record block from 0x36000, and then assembles the parameter bytes for
		/// decoding.
		/// </summary>
		internal class MyHPTask_ReadEventArchiveRecordByIdx : HPTask_ReadEventsArchiveRecord_UniReport_v3
		{
			#region Вспомогательный код

			protected Device_TFG2_VRG m_DeviceTfg { get { return (Device_TFG2_VRG)TaskSource; } }

			/// <summary>
			/// Информация стандартная для всех устройств
			/// </summary>
			/// <returns></returns>
			public override IList<SingleJournalRecord> GetRecordsInfo()
			{
				SingleJournalRecord[] recInfo = null;

				// A record is produced only when the index was written, the date, event code and
				// parameter code loaded, and the parameter bytes assembled. Otherwise the method
				// returns null.
				if (m_IndexOfRequestingRecordVar.IsWrited
					&& m_RER_RecordDateTimeVar.IsLoaded && m_RER_EventCodeVar.IsLoaded && m_RER_ParamCodeVar.IsLoaded
					&& m_EventParamValueData != null)
				{
					int eventCode = m_RER_EventCodeVar.GetAsInt32;
					int paramCode = m_RER_ParamCodeVar.GetAsInt32;
					int paramType = m_RER_ParamTypeVar.GetAsInt32;
					int paramSize = m_RER_DataSizeVar.GetAsInt32;

					SingleJournalRecord res = new SingleJournalRecord();
					res.EventNumber = m_ToReadRecNum;
					res.EventDateTime = m_RER_RecordDateTimeVar.VariableValue;
					res.EventCode = eventCode;
					// The level is always 0 for this device. The name and text are filled by
					// FillRecordInfo.
					res.LevelCode = 0;
					res.ParamCode = paramCode;

					FillRecordInfo(m_DeviceTfg, res, paramType, paramSize, m_EventParamValueData);

					recInfo = new SingleJournalRecord[] { res };
				}

				return recInfo;
			}

			#endregion

			#region GetRecordsInfo

			internal static string GetParamValue_Number(int paramCode, int paramSize, int paramType, int offset, byte[] _EventParamValueData)
			{
				// Up to eight bytes are copied from offset into Byte0 upward, so the value is read
				// little-endian, and bytes beyond paramSize stay zero. For size 2, the bytes FE FF
				// give a SignedWord0 of -2.
				Convert8BytesBlock valueConv = new Convert8BytesBlock();
				if (paramSize >= 1) valueConv.Byte0 = _EventParamValueData[offset];
				if (paramSize >= 2) valueConv.Byte1 = _EventParamValueData[offset + 1];
				if (paramSize >= 3) valueConv.Byte2 = _EventParamValueData[offset + 2];
				if (paramSize >= 4) valueConv.Byte3 = _EventParamValueData[offset + 3];
				if (paramSize >= 5) valueConv.Byte4 = _EventParamValueData[offset + 4];
				if (paramSize >= 6) valueConv.Byte5 = _EventParamValueData[offset + 5];
				if (paramSize >= 7) valueConv.Byte6 = _EventParamValueData[offset + 6];
				if (paramSize >= 8) valueConv.Byte7 = _EventParamValueData[offset + 7];

				string newParamValue = null;

				// Signed integers are decoded only for sizes 1, 2, 4 and 8. Any other size leaves
				// the result null.
				if (paramType == 0)
				{
					switch (paramSize)
					{
					case 1: newParamValue = valueConv.SignedByte0.ToString(); break;
					case 2: newParamValue = valueConv.SignedWord0.ToString(); break;
					case 4: newParamValue = valueConv.SignedDWord0.ToString(); break;
					case 8: newParamValue = valueConv.SignedQWord0.ToString(); break;

					}
				}

				if (paramType == 1)
				{
					newParamValue = valueConv.QWord0.ToString();
					// Parameter code 4130, which is 0x1022 (the calculation method), is shown as a
					// calculator name when its value is 0, 1 or 2. Other values stay as numbers.
					if (paramCode == 4130)
					{
						if (valueConv.DWord0 == 0)
							newParamValue = C_GMCALC_VOBBE;
						if (valueConv.DWord0 == 1)
							newParamValue = C_GMCALC_GSSSD;
						if (valueConv.DWord0 == 2)
							newParamValue = C_GMCALC_AIR;
					}
				}

				// Types 2 and 3 are both read as a 4-byte float from the first four bytes.
				if (paramType == 2 || paramType == 3)
				{
					newParamValue = valueConv.Float0.ToString();
				}

				// The hex text is padded to two digits per byte, so size 2 with value 0x1A gives
				// "0x001A".
				if (paramType == 0x07) // H - двоичный код
				{
					newParamValue = "0x" + valueConv.QWord0.ToString("X" + (2 * paramSize));
				}

				if (paramType == 0x0E)  // M - значение 64 bit
				{
					newParamValue = valueConv.Double0.ToString();
				}

				return newParamValue;
			}

			internal static DateTime? GetParamValue_DateTime(int paramSize, int offset, byte[] rawData)
			{
				DateTime? res = null;
				try
				{
					// The seven-byte layout is seconds, minutes and hours in bytes 0 to 2, with
					// byte 3 skipped, then day, month, and 2000 plus byte 6 as the year. A larger
					// size such as 12 uses the same first seven bytes. Values that do not form a
					// valid date throw, and the catch turns that into null.
					if (paramSize >= 7)
						res = new DateTime(
							2000 + rawData[offset + 6],
							rawData[offset + 5],
							rawData[offset + 4],
							rawData[offset + 2],
							rawData[offset + 1],
							rawData[offset]
							);

					// The four-byte layout skips byte 0 and reads day, month and year (2000 plus
					// the value) from bytes 1 to 3.
					if (paramSize == 4)
						res = new DateTime(
							2000 + rawData[offset + 3],
							rawData[offset + 2],
							rawData[offset + 1]);

				}
				catch { }
				return res;
			}

			internal static TimeSpan? GetParamValue_Time(int paramSize, int offset, byte[] rawData)
			{
				TimeSpan? res = null;
				try
				{
					// Only sizes 3 and 4 are decoded. Size 4 reads hours, minutes and seconds from
					// bytes 3, 2 and 1, and size 3 reads them from bytes 2, 1 and 0. Any other
					// size gives null.
					if (paramSize == 4)
						res = new TimeSpan(
							rawData[offset + 3],
							rawData[offset + 2],
							rawData[offset + 1]);

					if (paramSize == 3)
						res = new TimeSpan(
							rawData[offset + 2],
							rawData[offset + 1],
							rawData[offset]);
				}
				catch { }
				return res;
			}

			/// <summary>
			/// Значение параметра по его типу
			/// </summary>
			internal static string GetParamValueByCode(int paramCode, int paramType, int paramSize, byte[] _EventParamValueData, out string oldValue)
			{
				string result = null;
				oldValue = null;
				// Because && binds tighter than ||, this covers types 0 to 3, 7 and 14.
				if (paramType >= 0 && paramType <= 3 || paramType == 0 + 7 || paramType == 0 + 14)
				{
					result = GetParamValue_Number(paramCode, paramSize, paramType, 0, _EventParamValueData);
				}
				// 4, 5, B, D - строковые данные
				if (paramType == 0x04 || paramType == 0x05 || paramType == 0x0B || paramType == 0x0D)
				{
					// String types decode exactly paramSize bytes with code page 1251.
					result = Encoding.GetEncoding(1251).GetString(_EventParamValueData, 0, paramSize);
				}
				// Type 0x0A keeps both date and time, while type 8 shows the date only.
				if (paramType == 0x0A || paramType == 8) // дата
				{
					DateTime? tmpValue = GetParamValue_DateTime(paramSize, 0, _EventParamValueData);
					if (tmpValue != null)
					{
						result = tmpValue.Value.ToString(paramType == 0x0A ? C_DateTimeFormatStr : "dd.MM.yyyy");
					}
				}
				if (paramType == 0x09) // H - время
				{
					TimeSpan? tmpValue = GetParamValue_Time(paramSize, 0, _EventParamValueData);
					if (tmpValue != null)
					{
						result = tmpValue.Value.ToString("hh\\:mm\\:ss");
					}
				}
				// Address parameters carry the new value in bytes 0 to 3 and the old value in
				// bytes 4 to 7. Both are filled only when paramSize is 4. For other types oldValue
				// stays null.
				if (paramType == 0x0C) // IP адрес
				{
					if (paramSize == 4)
					{
						result = string.Format("{0}.{1}.{2}.{3}",
							_EventParamValueData[0],
							_EventParamValueData[1],
							_EventParamValueData[2],
							_EventParamValueData[3]
							);
						oldValue = string.Format("{0}.{1}.{2}.{3}",
							_EventParamValueData[4],
							_EventParamValueData[5],
							_EventParamValueData[6],
							_EventParamValueData[7]
							);
					}
				}
				return result;
			}

			internal static void FillRecordInfo(Device_TFG2_VRG _DeviceTfg, SingleJournalRecord res, int paramType, int paramSize, byte[] _EventParamValueData)
			{
				// Unknown event codes keep their decimal number as the name and get no text or
				// values.
				res.EventName = res.EventCode.ToString();
				res.EventText = null;
				res.ParamNewValue = null;
				res.ParamOldValue = null;
				// Power-on events describe the earlier switch-off time only when exactly seven
				// date bytes were recorded.
				if (res.EventCode == 0x02)
				{
					res.EventName = "Включение питания";
					// При потере питания
					// записывается 7 байт даты,времени выключения питания
					if (paramSize == 7)
					{
						DateTime? switchOffTime = GetParamValue_DateTime(paramSize, 0, _EventParamValueData);
						if (switchOffTime != null)
							res.EventText = string.Format("Питание было выключено {0}", switchOffTime.Value.ToString(C_DateTimeFormatStr));
					}
				}
				if (res.EventCode == 0x03 || res.EventCode == 0x04)
				{
					res.EventName = (res.EventCode == 0x03 ? "Смена параметра через ПК" : "Смена параметра через меню");
					// A parameter name is looked up only when a parameter code is present.
					if (res.ParamCode.HasValue)
					{
						// TryGetValue writes null into EventText when the code is unknown, and the
						// next line then falls back to a generic name that includes the code.
						S_ChangeParamValuesInfo.TryGetValue(res.ParamCode.Value, out res.EventText);
						if (string.IsNullOrEmpty(res.EventText))
							res.EventText = "Параметр " + res.ParamCode.Value.ToString();

						res.ParamNewValue = GetParamValueByCode(res.ParamCode.Value, paramType, paramSize, _EventParamValueData, out res.ParamOldValue);
					}
					// Only events 3 and 4 are marked as changes of settings.
					res.IsEventOfChangeSettings = true;
				}
				if (res.EventCode == 0x08)
				{
					res.EventName = "Инициализация архивов";
					// При инициализации архивов записывается
					// 7 байт даты,времени инициализации
					if (paramSize == 7)
					{
						DateTime? initTime = GetParamValue_DateTime(paramSize, 0, _EventParamValueData);
						if (initTime != null)
							res.EventText = string.Format("Инициализация архивов {0}", initTime.Value.ToString(C_DateTimeFormatStr));
					}
				}
				if (res.EventCode == 0x09)
				{
					res.EventName = "Смена ПП";
				}
				if (res.EventCode == 0x0A)
				{
					res.EventName = "Сбой часов";
				}
				if (res.EventCode == 0x0B)
				{
					res.EventName = "Начало превышения температуры";
					// The event start carries a four-byte little-endian float from offset 0 and is
					// described only when paramSize is 4.
					if (paramSize == 4)
					{
						Convert8BytesBlock convert338 = new Convert8BytesBlock();
						convert338.LoadBytes_4(_EventParamValueData, 0, BytesOrder.LE4_1234);
						res.EventText = string.Format("Начальная температура {0:N2}°C", convert338.Float0);
					}
				}

				if (res.EventCode == 12)
				{
					res.EventName = "Окончание превышения температуры";
					// The event end is described only when paramSize is 12. Its float is read from
					// bytes 7 to 10, and its date and time from bytes 0 to 6.
					if (paramSize == 12)
					{
						Convert8BytesBlock convert338 = new Convert8BytesBlock();
						convert338.LoadBytes_4(_EventParamValueData, 7, BytesOrder.LE4_1234);

						DateTime? tmpValue = GetParamValue_DateTime(paramSize, 0, _EventParamValueData);
						if (tmpValue != null)
						{
							res.EventText = string.Format("Максимум {0:N2}°C зафиксирован {1}", convert338.Float0, tmpValue.Value.ToString(C_DateTimeFormatStr));
						}
					}
				}

			}

			/// <summary>
			/// Returns null until the record date has loaded.
			/// </summary>
			public DateTime? RER_RecordDateTime
			{
				get
				{
					if (!m_RER_RecordDateTimeVar.IsLoaded)
						return null;
					return m_RER_RecordDateTimeVar.VariableValue;
				}
			}

			#endregion

			#region Объекты

			/// <summary>
			/// Up to three attempts are made. A protocol error is limited to two, and a missing
			/// record stops the task at once, as checked in ProcessAnswer.
			/// </summary>
			readonly protected int m_MaxRetriesHPTr = 3;

			/// <summary>
			/// This table maps parameter codes to names for events 3 and 4. Both 0x1004 and 0x1022
			/// map to the calculation method.
			/// </summary>
			private static SortedList<int, string> S_ChangeParamValuesInfo;

			/// <summary>
			/// The record number comes from the header count for the first task and from the
			/// previous task's number minus one afterwards. A value of 0 ends the chain in
			/// GetTasksForReadArchive_Event.
			/// </summary>
			public readonly uint m_ToReadRecNum;

			// Записи которые предполагается перезаписать в источнике данных
			protected IList<SubGroupWriteTask> SubGroupWriteTaskList;
			protected IList<SubGroupReadTask> SubGroupReadTaskList;

			public SlaveVar_Integer m_IndexOfRequestingRecordVar;

			#region Содержимое записи события
			protected SlaveVar_DateTime m_RER_RecordDateTimeVar;
			protected SlaveVar_Integer m_RER_EventCodeVar;

			// 1 тип параметра: 0..3 - число, 4, 5, B, D - строка, 7 - двоичный код, 8 - дата, 9 - время суток, A - дата и время, C - IP адрес, E - значение типа Real64
			protected SlaveVar_Integer m_RER_ParamTypeVar;
			// 2 код параметра;
			protected SlaveVar_Integer m_RER_ParamCodeVar;
			// 3 количество байт
			protected SlaveVar_Integer m_RER_DataSizeVar;
			// 4 - 13 параметры события
			protected SlaveVar_Integer m_RER_ParamData1Var;
			protected SlaveVar_Integer m_RER_ParamData2Var;
			protected SlaveVar_Integer m_RER_ParamData3Var;
			protected SlaveVar_Integer m_RER_ParamData4Var;
			protected SlaveVar_Integer m_RER_ParamData5Var;
			protected SlaveVar_Integer m_RER_ParamData6Var;
			// 14 код доступа при записи
			protected SlaveVar_Integer m_RER_AccessCodeVar;
			// 15 контрольная сумма
			protected SlaveVar_Integer m_RER_ControlSumVar;

			/// <summary>
			/// These 12 bytes are rebuilt from the six data words after the final read. Until then
			/// the field is null, which keeps GetRecordsInfo from returning a record.
			/// </summary>
			protected byte[] m_EventParamValueData = null;

			#endregion

			/// <summary>
			/// The static constructor fills the name table once, before any record task uses it.
			/// </summary>
			static MyHPTask_ReadEventArchiveRecordByIdx()
			{
				S_ChangeParamValuesInfo = new SortedList<int, string>();
				S_ChangeParamValuesInfo.Add(0x0008, "Дата/время инициализации архивов");
				S_ChangeParamValuesInfo.Add(0x00B1, "Дата/время выключения прибора");
				S_ChangeParamValuesInfo.Add(0x00B2, "Дата/время прибора новая");
				S_ChangeParamValuesInfo.Add(0x00B3, "Серийный номер ПП");
				S_ChangeParamValuesInfo.Add(0x0FA0, "Расчетный час");
				S_ChangeParamValuesInfo.Add(0x0FA1, "Расчетные сутки");
				S_ChangeParamValuesInfo.Add(0x0FA2, "Период опроса ПП");
				S_ChangeParamValuesInfo.Add(0x0FA3, "Период записи архива");
				S_ChangeParamValuesInfo.Add(0x0FA4, "Количество каналов");
				S_ChangeParamValuesInfo.Add(0x0FA5, "Сетевой адрес РШ");
				S_ChangeParamValuesInfo.Add(0x0FA6, "Сетевой адрес ПП");
				S_ChangeParamValuesInfo.Add(0x0FA7, "Мин. расход");
				S_ChangeParamValuesInfo.Add(0x0FA8, "Макс. расход");
				S_ChangeParamValuesInfo.Add(0x0FA9, "Порог отсечки по расходу");
				S_ChangeParamValuesInfo.Add(0x0FAA, "Дог. расход");
				S_ChangeParamValuesInfo.Add(0x0FAB, "Дог. мин. расход");
				S_ChangeParamValuesInfo.Add(0x0FBB, "Диаметр");
				S_ChangeParamValuesInfo.Add(0x0FBC, "Барометрическое давление");
				S_ChangeParamValuesInfo.Add(0x0FBD, "Договорное давление");
				S_ChangeParamValuesInfo.Add(0x0FBE, "Договорная температура");
				S_ChangeParamValuesInfo.Add(0x0FC2, "Максимальная температура");
				S_ChangeParamValuesInfo.Add(0x0FC3, "Минимальная температура");
				S_ChangeParamValuesInfo.Add(0x0FC6, "Максимальное давление");
				S_ChangeParamValuesInfo.Add(0x0FC7, "Минимальное давление");
				S_ChangeParamValuesInfo.Add(0x0FCA, "Максимальное значение тока ДД");
				S_ChangeParamValuesInfo.Add(0x0FCB, "Минимальное значение тока ДД");
				S_ChangeParamValuesInfo.Add(0x0FCC, "Верхний порог срабатывания НС по току ДД");
				S_ChangeParamValuesInfo.Add(0x0FCD, "Нижний порог срабатывания по току ДД");
				S_ChangeParamValuesInfo.Add(0x0FCE, "Верхний предел измерения давления (датчик)");
				S_ChangeParamValuesInfo.Add(0x0FCF, "Нижний предел измерения давления (датчик)");
				S_ChangeParamValuesInfo.Add(0x0FD9, "IdacMax");
				S_ChangeParamValuesInfo.Add(0x0FDA, "IdacMin");
				S_ChangeParamValuesInfo.Add(0x0FDB, "IdacTest");
				S_ChangeParamValuesInfo.Add(0x0FDC, "Период очистки");
				S_ChangeParamValuesInfo.Add(0x0FDD, "Температура разогрева");
				S_ChangeParamValuesInfo.Add(0x0FDE, "Время разогрева");
				S_ChangeParamValuesInfo.Add(0x0FDF, "Время остывания");
				S_ChangeParamValuesInfo.Add(0x1004, "Метод расчета");
				S_ChangeParamValuesInfo.Add(0x100E, "Метан");
				S_ChangeParamValuesInfo.Add(0x100F, "Этан");
				S_ChangeParamValuesInfo.Add(0x1010, "Пропан");
				S_ChangeParamValuesInfo.Add(0x1011, "н-Бутан");
				S_ChangeParamValuesInfo.Add(0x1012, "и-Бутан");
				S_ChangeParamValuesInfo.Add(0x1013, "н-Пентан");
				S_ChangeParamValuesInfo.Add(0x1014, "и-Пентан");
				S_ChangeParamValuesInfo.Add(0x1015, "нео-Пентан");
				S_ChangeParamValuesInfo.Add(0x1016, "н-Гексан");
				S_ChangeParamValuesInfo.Add(0x1017, "н-Гептан");
				S_ChangeParamValuesInfo.Add(0x1018, "Водород");
				S_ChangeParamValuesInfo.Add(0x1019, "Вода");
				S_ChangeParamValuesInfo.Add(0x101A, "Сероводород");
				S_ChangeParamValuesInfo.Add(0x101B, "Гелий");
				S_ChangeParamValuesInfo.Add(0x101C, "Аргон");
				S_ChangeParamValuesInfo.Add(0x101D, "Азот");
				S_ChangeParamValuesInfo.Add(0x101E, "Кислород");
				S_ChangeParamValuesInfo.Add(0x101F, "Диоксид углерода");
				S_ChangeParamValuesInfo.Add(0x1020, "Плотность");
				S_ChangeParamValuesInfo.Add(0x1021, "Влажность");
				S_ChangeParamValuesInfo.Add(0x1022, "Метод расчета");
				S_ChangeParamValuesInfo.Add(0x2004, "Подстановка расхода при НС");
				S_ChangeParamValuesInfo.Add(0x2005, "Управление датчиком давления");
				S_ChangeParamValuesInfo.Add(0x2006, "Тип датчика давления");
				S_ChangeParamValuesInfo.Add(0x2008, "Регистр управления");
				S_ChangeParamValuesInfo.Add(0x2010, "Режим токового выхода");
				S_ChangeParamValuesInfo.Add(0x2011, "Состояние самоочистки");
				S_ChangeParamValuesInfo.Add(0x2013, "Номер набора коэффициентов");
				S_ChangeParamValuesInfo.Add(0x2014, "Режим поверки");
			}

			public MyHPTask_ReadEventArchiveRecordByIdx(HighPriorityTask prevTaskRef)
				: base(prevTaskRef.TaskSource, prevTaskRef, prevTaskRef.Callback_TransactionBegin, prevTaskRef.Callback_TransactionDone, null, null)
			{
				TaskMaxTimeToLife_Sec = 15.0; // время жизни свыше которого поставленная задача не будет выполнена

				// A header task as predecessor starts the count at the journal size.
				if (prevTaskRef is MyHPTask_ReadEventsArchiveInfo)
				{
					MyHPTask_ReadEventsArchiveInfo tmpEvRecInfoTask = (MyHPTask_ReadEventsArchiveInfo)prevTaskRef;
					m_ToReadRecNum = (UInt32)tmpEvRecInfoTask.m_QuantityOfRecords; // Первое чтение из конца
				}
				// A record task as predecessor continues one lower. Any other predecessor leaves
				// the number at 0.
				if (prevTaskRef is MyHPTask_ReadEventArchiveRecordByIdx)
				{
					MyHPTask_ReadEventArchiveRecordByIdx tmpEvRecInfoTask = (MyHPTask_ReadEventArchiveRecordByIdx)prevTaskRef;
					m_ToReadRecNum = tmpEvRecInfoTask.m_ToReadRecNum - 1; // По убыванию т.е. "старые записи"
				}

				// The record index is written here before each record read. It is a 32-bit
				// register at 0x34022.
				m_IndexOfRequestingRecordVar = new SlaveVar_Integer(0x00034022, SlaveVar_Integer.ValueTypes.UInt32, m_InitOptions_Reg, "Номер события в журнале");
				m_IndexOfRequestingRecordVar.SetReadWriteAccess(true, true);

				// Организуем одну основную группу закрытых переменных
				List<ASlaveVariable> tmpVarsForInfoRead = new List<ASlaveVariable>(10);
				// The record block starts with a seven-cell date at 0x36000. One-word fields
				// follow from 0x36007 to 0x36012: event code, parameter type, parameter code,
				// size, six data words, access code and checksum.
				tmpVarsForInfoRead.Add(m_RER_RecordDateTimeVar = new SlaveVar_DateTime(0x36000, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время записи"));
				tmpVarsForInfoRead.Add(m_RER_EventCodeVar = new SlaveVar_Integer(0x36007, S_UInt16Type, m_InitOptions_Reg, "Код события"));
				tmpVarsForInfoRead.Add(m_RER_ParamTypeVar = new SlaveVar_Integer(0x36008, S_UInt16Type, m_InitOptions_Reg, "Код события"));
				tmpVarsForInfoRead.Add(m_RER_ParamCodeVar = new SlaveVar_Integer(0x36009, S_UInt16Type, m_InitOptions_Reg, "Код параметра"));
				tmpVarsForInfoRead.Add(m_RER_DataSizeVar = new SlaveVar_Integer(0x3600A, S_UInt16Type, m_InitOptions_Reg, "Код события"));
				tmpVarsForInfoRead.Add(m_RER_ParamData1Var = new SlaveVar_Integer(0x3600B, S_UInt16Type, m_InitOptions_Reg, "Данные 0_1"));
				tmpVarsForInfoRead.Add(m_RER_ParamData2Var = new SlaveVar_Integer(0x3600C, S_UInt16Type, m_InitOptions_Reg, "Данные 2_3"));
				tmpVarsForInfoRead.Add(m_RER_ParamData3Var = new SlaveVar_Integer(0x3600D, S_UInt16Type, m_InitOptions_Reg, "Данные 4_5"));
				tmpVarsForInfoRead.Add(m_RER_ParamData4Var = new SlaveVar_Integer(0x3600E, S_UInt16Type, m_InitOptions_Reg, "Данные 6_7"));
				tmpVarsForInfoRead.Add(m_RER_ParamData5Var = new SlaveVar_Integer(0x3600F, S_UInt16Type, m_InitOptions_Reg, "Данные 8_9"));
				tmpVarsForInfoRead.Add(m_RER_ParamData6Var = new SlaveVar_Integer(0x36010, S_UInt16Type, m_InitOptions_Reg, "Данные 10_11"));
				tmpVarsForInfoRead.Add(m_RER_AccessCodeVar = new SlaveVar_Integer(0x36011, S_UInt16Type, m_InitOptions_Reg, "Доступ"));
				tmpVarsForInfoRead.Add(m_RER_ControlSumVar = new SlaveVar_Integer(0x36012, S_UInt16Type, m_InitOptions_Reg, "Контрольная сумма"));

				// Every record field is forced to word cells and read-only, so only the index
				// variable is ever written.
				for (int iV = 0; iV < tmpVarsForInfoRead.Count; iV++)
				{
					tmpVarsForInfoRead[iV].CellStoreType = SegmentCellType.Word;
					tmpVarsForInfoRead[iV].SetReadWriteAccess(true, false);
				}

				List<KeyValuePair<ASlaveVariable, object>> tmpVarsForInfoWrite = new List<KeyValuePair<ASlaveVariable, object>>();
				// The value written is this task's own record number.
				tmpVarsForInfoWrite.Add(new KeyValuePair<ASlaveVariable, object>(m_IndexOfRequestingRecordVar, m_ToReadRecNum));

				IList<KeyValuePair<ASlaveVariable, object>> wriErrsList;
				SubGroupWriteTaskList = SubGroupWriteTask.GetSubgroupsFromListOfVariables(m_DeviceTfg, tmpVarsForInfoWrite, out wriErrsList);
				SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables(m_DeviceTfg, 100, tmpVarsForInfoRead);
			}


			#endregion

			internal override int? MaxTransactionsCount
			{
				get
				{
					return 3;
				}
			}

			public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf
				, out int _MaxWaitAnswer_MS
				, out int _FirstAnswerBlockSize, out string trDescr)
			{
				int trNumber = _trNumber;
				trDescr = null;
				int bytesWriteToSend = 0;
				_FirstAnswerBlockSize = 0;
				if (trNumber < 0) trNumber = 0;
				// Step 0 is changed to step 1 both locally and for the caller, so the exchange
				// begins with writing the record number.
				if (trNumber == 0)
				{
					trNumber = _trNumber = 1;
				}

				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				bool makePakResl = false;

				switch (trNumber)
				{
				case 0:
					// Пакет запроса выполнения записи и последующего чтения данных в пакете
					makePakResl = m_DeviceTfg.MakeADU_ReadWriteMultipleRegs(globalTickMS, SubGroupReadTaskList[0], SubGroupWriteTaskList[0], sndBuf, ref bytesWriteToSend, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
					makePakResl = bytesWriteToSend > 0;
					trDescr = "Запрос сведений по событию номер (" + m_ToReadRecNum + ")...";
					break;
				case 1:
					// Step 1 writes the record number, and step 2 then reads the record block for
					// that number.
					bytesWriteToSend = m_DeviceTfg.MakeADU_WriteSubGroup(SubGroupWriteTaskList[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
					makePakResl = bytesWriteToSend > 0;
					trDescr = "Запись номера события (" + m_ToReadRecNum + ")...";
					break;
				case 2:
					// Запрос чтения данных по завершению записи
					makePakResl = m_DeviceTfg.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref bytesWriteToSend, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, SubGroupReadTaskList[0]);
					trDescr = "Запрос сведений...";
					break;
				}

				if (!makePakResl)
				{
					return 0;
				}
				return bytesWriteToSend;
			}

			public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
			{
				TransactionResult resultTR = TransactionResult.Undefined;
				if (receivedBytes == 0)
				{
					resultTR = TransactionResult.NoAnswer;
				}

				// Each answer is loaded into the subgroup that its step sent.
				switch (newTrNumber)
				{
				// Чтение записи события
				case 0:
					resultTR = m_DeviceTfg.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
					break;
				//Однократная запись
				case 1:
					resultTR = m_DeviceTfg.LoadDataFromBuf_TSAFE(SubGroupWriteTaskList[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
					break;
				//Однократное чтение (результата записи)
				case 2:
					resultTR = m_DeviceTfg.LoadDataFromBuf_TSAFE(SubGroupReadTaskList[0], globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
					break;
				}

				if (resultTR == TransactionResult.Done)
				{
					// Составление блоков первичных данных
					m_retryCnt = 0;
					// The parameter bytes are assembled only after the read at step 2. After steps
					// 0 and 1, the task moves on to the next step.
					if (newTrNumber == 2)
					{
						// The words are taken in reverse order, from ParamData6 down to
						// ParamData1, with the low byte first in each. ParamData6 = 0x3412 and
						// ParamData5 = 0x7856 give bytes 12 34 56 78, which GetParamValue_Number
						// then reads as 0x78563412 for size 4.
						m_EventParamValueData = new Byte[12];
						m_EventParamValueData[0] = (Byte)(m_RER_ParamData6Var.GetAsInt32 & 0xFF);
						m_EventParamValueData[1] = (Byte)(m_RER_ParamData6Var.GetAsInt32 >> 8);
						m_EventParamValueData[2] = (Byte)(m_RER_ParamData5Var.GetAsInt32 & 0xFF);
						m_EventParamValueData[3] = (Byte)(m_RER_ParamData5Var.GetAsInt32 >> 8);
						m_EventParamValueData[4] = (Byte)(m_RER_ParamData4Var.GetAsInt32 & 0xFF);
						m_EventParamValueData[5] = (Byte)(m_RER_ParamData4Var.GetAsInt32 >> 8);
						m_EventParamValueData[6] = (Byte)(m_RER_ParamData3Var.GetAsInt32 & 0xFF);
						m_EventParamValueData[7] = (Byte)(m_RER_ParamData3Var.GetAsInt32 >> 8);
						m_EventParamValueData[8] = (Byte)(m_RER_ParamData2Var.GetAsInt32 & 0xFF);
						m_EventParamValueData[9] = (Byte)(m_RER_ParamData2Var.GetAsInt32 >> 8);
						m_EventParamValueData[10] = (Byte)(m_RER_ParamData1Var.GetAsInt32 & 0xFF);
						m_EventParamValueData[11] = (Byte)(m_RER_ParamData1Var.GetAsInt32 >> 8);

						newTrNumber = -1; // чтение записи завершено
					}
					else
					{
						newTrNumber++;
					}
				}
				else
				{
					if (resultTR != TransactionResult.Undefined)
					{
						// A failure ends the task at three tries, or at the second try for a
						// protocol error.
						m_retryCnt++;
						if (m_retryCnt >= m_MaxRetriesHPTr
							|| (resultTR == TransactionResult.ProtocolException && m_retryCnt > 1)) // при ошибке протокол имеет смысл повтоить только 2 раза
						{
							newTrNumber = -1;
						}
						// A missing record ends the task at once, and more than five failures in
						// total also end it.
						if(resultTR == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 5)
						{
							newTrNumber = -1;
						}
					}
					else
					{
						// An Undefined result ends this task immediately, whereas the other tasks
						// in this file keep going in that case.
						newTrNumber = -1;
					}
				}
				return resultTR;
			}
		}

		#endregion
	}
}
