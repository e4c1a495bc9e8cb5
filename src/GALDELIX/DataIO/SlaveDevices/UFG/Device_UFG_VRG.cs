/*
 * Describes one register-addressed flow computer to the device framework: link limits, a register
 * map per parameter-map version, gas-mix variables and calculation methods, and tasks that read
 * archive and event-log records. The constructor sets link settings and the gas-mix variables;
 * LoadVersion_2015 then rebuilds all variable groups for the chosen version id and replaces some
 * of those objects. Archive reads are two-step tasks: write the request registers, then read the
 * record block. BeginReadNextArchiveRecord copies its settings from the task kept by the last
 * BeginReadFirst call. Event-log tasks run up to three steps, and chained tasks share one summary
 * group so it is read once.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using GALDELIX.DataIO.SlaveDevices;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;
using GALDELIX.DataIO.SlaveDevices.Grands;

#endregion

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
/// <summary>
/// Registers the class with the device framework in the UFG group under C_DeviceName, flagged for
/// automatic firmware-version detection and a device-info report; GetDeviceReportTask supplies that
/// report.
/// </summary>
[I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_UFG, Device_UFG_VRG.C_DeviceName, FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.HasDeviceInfoReport, null)]
internal class Device_UFG_VRG : SlaveDevice_UniModbus, IHasGasMix_v2, IHasArchivesAndReports
{
	#region Const's

	/// <summary>
	/// Used both by the registration attribute above and by the base constructor call, so the two
	/// names always agree.
	/// </summary>
	internal const string C_DeviceName = "Вычислитель расхода UFG (РШ)";

	/// <summary>
	/// Passed to the base constructor as this device type's identifier string.
	/// </summary>
	internal const string C_DeviceGuidStr = "83A26365-29DD-4769-88F5-B444B36778B6";

	/// <summary>
	/// Parameter-map version ids. Besides equality tests, the code compares them numerically: 16
	/// (1.10) &lt; 20151207 (1.11) &lt; 20160407 (1.12) &lt; 20170319 (1.10G) &lt; 20170320 (2.0)
	/// &lt; 20171010 (1.10J). So a check such as verID &gt;= C_PMapVersion_10G covers 1.10G, 2.0
	/// and 1.10J.
	/// </summary>
	protected const int C_PMapVersion_10 = 16; //Карта параметров 1.0

	protected const int C_PMapVersion_20151207 = 20151207; //Карта параметров 1.1 - РУТС

	protected const int C_PMapVersion_20160407 = 20160407; //Карта параметров 1.2 - РГУСТ

	protected const int C_PMapVersion_10G = 20170319; //Карта параметров 1.0G

	protected const int C_PMapVersion_20 = 20170320; //Карта параметров 2.0

	protected const int C_PMapVersion_10J = 20171010; //Карта параметров 1.0J

	/// <summary>
	/// Calculation-method ids. Their decimal strings "0" to "6" are the ids in the
	/// AvailableCalculators tables and are compared in GetVariables_ByCalcId and IsFullParts, so a
	/// value here and its table entry must match.
	/// </summary>
	internal const int C_CONSTK_INDEX = 0x00;//Ксж=CONST
	internal const int C_GERG91_INDEX = 0x01;//GERG-91 mod
	internal const int C_VNIC_INDEX = 0x02;//ВНИЦ СМВ

	/// <summary>
	/// Ids 3 to 6 are offered only for maps 1.10G and later, through m_NewGasCalcs_2017.
	/// </summary>
	internal const int C_NX19_INDEX = 0x03;//NX19 мод
	internal const int C_AGA8_INDEX = 0x04;//AGA8-92DC
	internal const int C_GOST2015P2_INDEX = 0x05;//ГОСТ 30319.2-2015
	internal const int C_GOST2015P3_INDEX = 0x06;//ГОСТ 30319.3-2015

	#endregion Const's

	#region constructor

	/// <summary>
	/// Sets link parameters and builds the gas-mix variables at fixed addresses; the
	/// version-dependent register map is built later by LoadVersion_2015.
	/// </summary>
	public Device_UFG_VRG()
		: base(C_DeviceGuidStr, C_DeviceName, "UFG РШ", 200, 50, (byte?)null, 0, 0)
	{
		// Only 9600 baud is offered for the serial link.
		m_MySerialPortSpeeds = new int[]
		{
			9600
		};
		UnitID = 1;
		// Default answer timeout of 8 s; MakeADU_ForUpdateObject and the archive and event tasks
		// override it per request.
		IOTimings.MaxWaitAnswer_MS = 8000;
		// Per-transaction limits: at most 60 cells read and 35 written, with m_MaxDummyCellsToRead
		// set to 10.
		m_MaxDummyCellsToRead = 10;
		m_MaxCellsToRead_OneTransaction = 60;
		m_MaxCellsToWrite_OneTransaction = 35;

		// Maps firmware version strings to parameter-map ids; these ids are the values that
		// LoadVersion_2015's verID and UsedFWVersionId are compared against throughout the class.
		mp_SupportedFWVersions = new KeyValuePair<string, int>[]
		{
			new KeyValuePair<string, int>("1.10", C_PMapVersion_10),
			new KeyValuePair<string, int>("1.11", C_PMapVersion_20151207),
			new KeyValuePair<string, int>("1.12", C_PMapVersion_20160407),
			new KeyValuePair<string, int>("1.10G", C_PMapVersion_10G),
			new KeyValuePair<string, int>("1.20", C_PMapVersion_20),
			new KeyValuePair<string, int>("1.10J", C_PMapVersion_10J)
		};
		// Extra tools are tied to map ids: the firmware-update form only to 1.12 (20160407), the
		// load/save-values form only to 1.10 (16).
		var list_1 = new List<SlaveDeviceSpecialInstruments>();
		list_1.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormUpdateFirmware_BP20), true, new int[] { C_PMapVersion_20160407 }));
		list_1.Add(SlaveDevice_v3.LoadSpecialInstrumentInfo_FromFormType(typeof(FormLoadSaveDeviceValues_v3), true, new int[] { C_PMapVersion_10 }));
		m_SpecialInstruments = list_1.ToArray();

		m_UsedFWverIndex = 0;

		// Gas-mix block at 0x33000: the method id (UInt32, two registers) at 0x33000,
		// standard-condition density at 0x33002, then component fractions every two registers from
		// 0x33004 up to 0x3302E.
		m_SelectedGasMixCalculatorIdVariable = new SlaveVar_Integer(0x33000, S_UInt32Type, S_BytesOrder32, "Номер метода расчёта", null);
		m_SelectedGasMixCalculatorIdVariable.CellStoreType = SegmentCellType.Word;
		m_SelectedGasMixCalculatorIdVariable.CanWrite = true;

		m_GasMix_density = new SlaveVar_Float(0x33002, S_Float32Type, S_BytesOrder32, "Плотность при С.У.", "кг/м³", "N4");
		m_GasMix_density.CellStoreType = SegmentCellType.Word;
		m_GasMix_density.CanWrite = true;

		// Shared options for the component variables: word cells, big-endian byte orders, readable
		// and writable.
		SlaveVariableInitOptions localInitOptions = new SlaveVariableInitOptions(SegmentCellType.Word, S_BytesOrder16, S_BytesOrder32, S_BytesOrder64);
		localInitOptions.CanRead = true;
		localInitOptions.CanWrite = true;

		// This 0x33084 instance is replaced in LoadVersion_2015 by one in the settings block, so
		// once a version is loaded m_GasMix_Ksg refers to that one.
		m_GasMix_Ksg = new SlaveVar_Float(0x33084, S_Float32Type, localInitOptions, "Коэффициент сжимаемости", null, "N6");

		// Display names come from the gas-properties library, keyed by the same component enum
		// that GetVariable_ByComponentId switches on.
		m_GasMix_Azot = new SlaveVar_Float(0x33004, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Азот), "мол.%", "N4");
		m_GasMix_CO2 = new SlaveVar_Float(0x33006, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.ДиоксидУглерода), "мол.%", "N4");
		m_GasMix_Metan = new SlaveVar_Float(0x33008, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Метан), "мол.%", "N4");
		m_GasMix_Etan = new SlaveVar_Float(0x3300A, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Этан), "мол.%", "N4");
		m_GasMix_Propan = new SlaveVar_Float(0x3300C, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Пропан), "мол.%", "N4");
		m_GasMix_Butan1 = new SlaveVar_Float(0x3300E, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Бутан), "мол.%", "N4");
		m_GasMix_Butan2 = new SlaveVar_Float(0x33010, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.И_Бутан), "мол.%", "N4");
		m_GasMix_Pentan1 = new SlaveVar_Float(0x33012, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Пентан), "мол.%", "N4");
		m_GasMix_Pentan2 = new SlaveVar_Float(0x33014, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.И_Пентан), "мол.%", "N4");
		m_GasMix_Gexan = new SlaveVar_Float(0x33016, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Гексан), "мол.%", "N4");
		m_GasMix_Geptan = new SlaveVar_Float(0x33018, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Гептан), "мол.%", "N4");
		m_GasMix_Octan = new SlaveVar_Float(0x3301A, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Октан), "мол.%", "N4");
		m_GasMix_Nonan = new SlaveVar_Float(0x3301C, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Нонан), "мол.%", "N4");
		m_GasMix_Decan = new SlaveVar_Float(0x3301E, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Декан), "мол.%", "N4");
		m_GasMix_Hydrogen = new SlaveVar_Float(0x33020, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Водород), "мол.%", "N4");
		m_GasMix_Oxigen = new SlaveVar_Float(0x33022, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Кислород), "мол.%", "N4");
		m_GasMix_CO = new SlaveVar_Float(0x33024, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.МоноксидУглерода), "мол.%", "N4");
		m_GasMix_H2O = new SlaveVar_Float(0x33026, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Вода), "мол.%", "N4");
		m_GasMix_H2S = new SlaveVar_Float(0x33028, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Сероводород), "мол.%", "N4");
		m_GasMix_Helium = new SlaveVar_Float(0x3302A, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Гелий), "мол.%", "N4");
		m_GasMix_Argon = new SlaveVar_Float(0x3302C, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Аргон), "мол.%", "N4");
		m_GasMix_NeoPentan = new SlaveVar_Float(0x3302E, S_Float32Type, localInitOptions, VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentNameById(VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Неопентан), "мол.%", "N4");
	}

	#endregion constructor

	/// <summary>
	/// Returns the constant 0xFF0000 whatever map version is loaded.
	/// </summary>
	public override uint AddressesDiap
	{
		get
		{
			return 0xFF0000;
		}
	}

	/// <summary>
	/// Builds the request as the base does, then forces a 2500 ms answer timeout for the
	/// general-settings group whatever the base chose. The test is by reference, so it applies only
	/// to the group object created by the latest LoadVersion_2015.
	/// </summary>
	internal override bool MakeADU_ForUpdateObject(long globalTick_MS, byte[] adubuf, ref int aduSize, ref int maxWaitAnswer_MS, ref int firstAnswerBlockSize, object needUpdateObj)
	{
		bool result = base.MakeADU_ForUpdateObject(globalTick_MS, adubuf, ref aduSize, ref maxWaitAnswer_MS, ref firstAnswerBlockSize, needUpdateObj);
		if (needUpdateObj == (object)m_Settings_1_GrpVariablesRef)
		{
			maxWaitAnswer_MS = 2500;
		}
		return result;
	}

	#region Data

	/// <summary>
	/// Big-endian byte orders for 64-, 32- and 16-bit values; the nested archive and event tasks
	/// reuse these statics, so changing them changes their layouts too.
	/// </summary>
	private static readonly BytesOrder S_BytesOrder64 = BytesOrder.BE8_87654321;
	private static readonly BytesOrder S_BytesOrder32 = BytesOrder.BE4_4321;
	private static readonly BytesOrder S_BytesOrder16 = BytesOrder.BE2_21;
	private static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;
	private static readonly SlaveVar_Float.ValueTypes S_Float64Type = SlaveVar_Float.ValueTypes.Float64;
	private static readonly SlaveVar_Integer.ValueTypes S_UInt64Type = SlaveVar_Integer.ValueTypes.UInt64;
	private static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
	private static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;
	/// <summary>
	/// Default register options (word cells plus the byte orders above); also used by the nested
	/// task classes for their date/time and float registers.
	/// </summary>
	protected static readonly SlaveVariableInitOptions m_InitOptions_Reg = new SlaveVariableInitOptions(SegmentCellType.Word, S_BytesOrder16, S_BytesOrder32, S_BytesOrder64);

	/// <summary>
	/// Set by LoadVersion_2015; m_Settings_1 is also the object MakeADU_ForUpdateObject compares
	/// against.
	/// </summary>
	private GroupOfVariables m_Settings_1_GrpVariablesRef = null;
	private GroupOfVariables m_Settings_2_GrpVariablesRef = null;
	/// <summary>
	/// Password variable at 0x31000. It is the write password for both settings groups, the
	/// date/time variable, both debug groups and Ksg, and IHasGasMix_v2 exposes it.
	/// </summary>
	internal ASlaveVariable m_PasswordVar_Write = null;
	public SlaveVar_Integer Var_ContractHour = null;
	/// <summary>
	/// Labels for the second status-flag variable, filled in LoadVersion_2015.
	/// </summary>
	protected string[] m_NSCodes_DataArch = null;

	internal GroupOfVariables m_DebugMode_Grp = null;
	internal SlaveVar_Integer Var_CtrlReg = null;
	/// <summary>
	/// Each mask is a single bit, so flags combine with |, e.g. 0x1 | 0x8 = 0x9.
	/// </summary>
	internal readonly int m_Debug_Flag_Qwork = 0x1;
	internal readonly int m_Debug_Flag_T = 0x2;
	internal readonly int m_Debug_Flag_P = 0x4;
	internal readonly int m_Debug_Flag_ResetTimer = 0x8;
	internal readonly int m_Debug_Flag_ResetValues = 0x10;
	/// <summary>
	/// Debug substitution variables, created only for map 1.10G and later; LoadVersion_2015 sets
	/// them to null first, so older maps leave them null.
	/// </summary>
	internal SlaveVar_Float m_Debug_Qwork = null;
	internal SlaveVar_Float m_Debug_T = null;
	internal SlaveVar_Float m_Debug_P = null;
	internal SlaveVar_Integer m_Debug_Flags = null;

	/// <summary>
	/// Replaced on every LoadVersion_2015 call; only the 1.10J branch fills its debug variables and
	/// group.
	/// </summary>
	internal GALDELIX.DataIO.SlaveDevices.Grands.GrandDebugMode DebugMode = null;

	#endregion Data

	#region Versions

	/// <summary>
	/// Rebuilds every variable group for the given map id. GroupsOfVariables is cleared first, then
	/// the groups are added data first. Addresses are mostly chained through curAddr, which
	/// AddVariable sets to the address just after the variable. Registers that a version or
	/// application does not show still advance curAddr, so later registers keep their addresses.
	/// </summary>
	protected override void LoadVersion_2015(int verID, SoftwareApplicationEnum swApp)
	{
		// A fresh debug holder on each load, so nothing from a previously loaded version survives.
		DebugMode = new GALDELIX.DataIO.SlaveDevices.Grands.GrandDebugMode();

		// ASCII password starting at 0x31000 with length argument 20; the settings block below
		// starts past it at 0x3100A.
		m_PasswordVar_Write = new SlaveVar_String_ACSII(0x31000, 20, false, true, "Пароль поставщика");
		m_PasswordVar_Write.CanWrite = true;
		m_PasswordVar_Write.CellStoreType = SegmentCellType.Word;

		string[] localNSMask = null; //Для архивов
		string[] localDebugFlagsMask = null;

		{
			// Each label sits at the slot GetFlagIndex gives for its single-bit mask; unlisted
			// bits keep null entries in the 32-slot array.
			localNSMask = new string[32]; //Для архивов
			localNSMask[GetFlagIndex(0x00001)] = "Нет питания";
			localNSMask[GetFlagIndex(0x00002)] = "Нет связи с ПП";
			localNSMask[GetFlagIndex(0x00004)] = "Сбой, засорение или неисправность УЗ-датчиков";
			localNSMask[GetFlagIndex(0x00008)] = "НС по расходу";
			localNSMask[GetFlagIndex(0x00010)] = "НС датчика температуры";
			localNSMask[GetFlagIndex(0x00020)] = "НС датчика давления";
			localNSMask[GetFlagIndex(0x00040)] = "Данные не верны";
			localNSMask[GetFlagIndex(0x00080)] = "НС АЦП ПП";
			localNSMask[GetFlagIndex(0x00100)] = "Наличие НС от ПП";
			localNSMask[GetFlagIndex(0x00200)] = "Q>1.1­*Qmax";
			localNSMask[GetFlagIndex(0x00400)] = "T>Tmax или T<Tmin";
			localNSMask[GetFlagIndex(0x00800)] = "P>1.1*Pmax или P<Pmin";
			localNSMask[GetFlagIndex(0x01000)] = "Общая НС";
			// Kept for archive use; the same array also labels the second status-flag variable in
			// the data group.
			m_NSCodes_DataArch = localNSMask;

			// Labels for the first status-flag variable; bits 7 to 11 and 24 to 29 have no label.
			localDebugFlagsMask = new string[32];
			localDebugFlagsMask[GetFlagIndex(0x00000001)] = "Т > Tmax";
			localDebugFlagsMask[GetFlagIndex(0x00000002)] = "T < Tmin";
			localDebugFlagsMask[GetFlagIndex(0x00000004)] = "P > Pmax";
			localDebugFlagsMask[GetFlagIndex(0x00000008)] = "P < Pmin";
			localDebugFlagsMask[GetFlagIndex(0x00000010)] = "Признак наличия информации в статусе";
			localDebugFlagsMask[GetFlagIndex(0x00000020)] = "Превышение ошибок УЗ";
			localDebugFlagsMask[GetFlagIndex(0x00000040)] = "Загрязнение УЗ";
			localDebugFlagsMask[GetFlagIndex(0x00001000)] = "Ошибка настроек прибора";
			localDebugFlagsMask[GetFlagIndex(0x00002000)] = "Сервисный режим";
			localDebugFlagsMask[GetFlagIndex(0x00004000)] = "Сбой АЦП";
			localDebugFlagsMask[GetFlagIndex(0x00008000)] = "Сбой памяти";
			localDebugFlagsMask[GetFlagIndex(0x00010000)] = "Общий бит НС от ПП";
			localDebugFlagsMask[GetFlagIndex(0x00020000)] = "Нет питания";
			localDebugFlagsMask[GetFlagIndex(0x00040000)] = "Нет связи";
			localDebugFlagsMask[GetFlagIndex(0x00080000)] = "Q > Qmax или Qotc <= Q <= Qmin";
			localDebugFlagsMask[GetFlagIndex(0x00100000)] = "Т > Tmax или T < Tmin";
			localDebugFlagsMask[GetFlagIndex(0x00200000)] = "P > 1.1 * Pmax или P < Pmin";
			localDebugFlagsMask[GetFlagIndex(0x00400000)] = "Vs > Vs max или Vs < Vs min";
			localDebugFlagsMask[GetFlagIndex(0x00800000)] = "Vp > Vp max или Vp < Vp min";
			localDebugFlagsMask[GetFlagIndex(0x40000000)] = "НС по расчёту коэффициента сжимаемости";
			localDebugFlagsMask[GetFlagIndex(0x80000000)] = "Общая НС";
		}

		// Cleared so that a version below 1.10G, which skips the debug block, keeps nothing from
		// an earlier load.
		m_DebugMode_Grp = null;
		m_Debug_Qwork = null;
		m_Debug_T = null;
		m_Debug_P = null;
		m_Debug_Flags = null;

		SegmentCellType cellsType = SegmentCellType.Word;

		// Groups from any previous load are dropped before the new map is built.
		GroupsOfVariables.Clear();
		uint curAddr = 0x40000;

		#region GRP
		{
			// The group id argument is the upper 16 bits of the start address (0x40000 >> 16 = 4);
			// the group is readable but not writable.
			var grp_Data = new GroupOfVariables(cellsType, (ushort)((uint)curAddr >> 16), "Текущие значения", 5000);
			grp_Data.SetReadWriteAccess(true, false);

			ASlaveVariable var;


			// Each float32 takes two registers, so the first seven values fall at 0x40000, 0x40002
			// … 0x4000C and curAddr ends at 0x4000E.
			curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Расход стандартный", "м³/ч"));
			var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
				Device_BP20Uni.S_ShortName_Qst,
				AutoUpdateAppEnum.AU_WithoutUserView, null, 1);

			curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Расход рабочий", "м³/ч"));
			var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
				Device_BP20Uni.S_ShortName_Qwr,
				AutoUpdateAppEnum.AU_WithoutUserView, null, 2);

			curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Температура", "°C"));
			var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
				Device_BP20Uni.S_ShortName_T_C,
				AutoUpdateAppEnum.AU_WithoutUserView, null, 4);

			curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Давление абсолютное", "МПа"));
			var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
				Device_BP20Uni.S_ShortName_Pabs_MPA,
				AutoUpdateAppEnum.AU_WithoutUserView, null, 5);

			curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Давление избыточное", "МПа"));
			var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
				Device_BP20Uni.S_ShortName_Pizb,
				AutoUpdateAppEnum.AU_WithoutUserView, null, 6);

			{
				curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Скорость потока", "м/с"));
				var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
					Device_BP20Uni.S_ShortName_Vflow,
					AutoUpdateAppEnum.AU_WithoutUserView, null, 7);

				curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Скорость звука", "м/с"));
				var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
					Device_BP20Uni.S_ShortName_Vs,
					AutoUpdateAppEnum.AU_WithoutUserView, null, 8);

				// Map 1.10J puts z/zc at 0x4000E in place of the compressibility factor. curAddr
				// is not taken from AddVariable here, so it still holds 0x4000E when the next
				// variable is placed.
				if (verID >= (C_PMapVersion_10J))
				{
					var = new SlaveVar_Float(curAddr, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости (z/zс)", null, null);
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						"z/zc",
						AutoUpdateAppEnum.AU_WithoutUserView, "N4", 14);
					grp_Data.AddVariable(var);

					// Debug substitution registers at 0x3003C–0x30042 held in the DebugMode
					// object; the group is writable with the shared password and marked
					// DontRestore.
					DebugMode.Debug_Qwork = new SlaveVar_Float(0x3003C, S_Float32Type, m_InitOptions_Reg, "Подстановка расхода", "м³/ч");
					DebugMode.Debug_T = new SlaveVar_Float(0x3003E, S_Float32Type, m_InitOptions_Reg, "Подстановка температуры", "°С");
					DebugMode.Debug_P = new SlaveVar_Float(0x30040, S_Float32Type, m_InitOptions_Reg, "Подстановка давления", "МПа");
					DebugMode.Debug_Flags = new SlaveVar_Integer(0x30042, S_UInt16Type, m_InitOptions_Reg, "Флаги управления");

					DebugMode.WriteParamsPasswordVar = m_PasswordVar_Write;
					DebugMode.m_DebugMode_Grp = new GroupOfVariables(cellsType, (ushort)(0x3003C >> 16), "Режим отладки");
					DebugMode.m_DebugMode_Grp.AddVariables(
						DebugMode.Debug_Qwork,
						DebugMode.Debug_T,
						DebugMode.Debug_P,
						DebugMode.Debug_Flags);
					DebugMode.m_DebugMode_Grp.SetReadWriteAccess(true, true);
					DebugMode.m_DebugMode_Grp.PasswordVariableForWriteGroup = m_PasswordVar_Write;
					DebugMode.m_DebugMode_Grp.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);
					// Added before grp_Data, so on 1.10J this debug group comes first in
					// GroupsOfVariables.
					GroupsOfVariables.Add(DebugMode.m_DebugMode_Grp);
				}
				else
				{
					// Other maps keep the plain compressibility factor at 0x4000E, which moves
					// curAddr to 0x40010.
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Коэффициент сжимаемости", null, null));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_KoeffCompress,
						AutoUpdateAppEnum.AU_WithoutUserView, "N4", 14);
				}

				#region Спецпараметры

				// Only when neither ResourceProvider nor CommercialUser is set in swApp is the
				// range number shown; otherwise its two registers are skipped, so the flag and
				// time registers after it keep their addresses.
				if ((swApp & (SoftwareApplicationEnum.ResourceProvider | SoftwareApplicationEnum.CommercialUser)) == 0)
				{
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Integer(curAddr, S_UInt32Type, S_BytesOrder32, "Номер диапазона", null, null));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						"№диап.",
						AutoUpdateAppEnum.AU_AccTable, null, 0);
				}
				else
				{
					curAddr += 2;
				}
				#endregion Спецпараметры

				// Two status-flag variables: the first uses the debug labels, the second the
				// archive labels. On maps other than 1.10J the run from the range number at
				// 0x40010 ends at 0x4001A.
				var _errorCode1_flags = new SlaveVar_Flags(curAddr, SlaveVar_Flags.ValueTypes.F_UInt32, S_BytesOrder32, "Код НС ПП", localDebugFlagsMask);
				curAddr = grp_Data.AddVariable(var = _errorCode1_flags);
				_errorCode1_flags.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
					"Код НС ПР",
					AutoUpdateAppEnum.AU_WithoutUserView, null, 9);
				curAddr = grp_Data.AddVariable(new SlaveVar_Integer(curAddr, S_UInt32Type, S_BytesOrder32, "Время работы", "сек"));
				curAddr = grp_Data.AddVariable(new SlaveVar_Integer(curAddr, S_UInt32Type, S_BytesOrder32, "Время простоя", "сек"));
				var _errorCode2_flags = new SlaveVar_Flags(curAddr, SlaveVar_Flags.ValueTypes.F_UInt32, S_BytesOrder32, "Код НС РШ", localNSMask);
				curAddr = grp_Data.AddVariable(var = _errorCode2_flags);
				_errorCode2_flags.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
					"Код НС РШ",
					AutoUpdateAppEnum.AU_WithoutUserView, null, 10);

				//1.1 + variables
				if (verID >= C_PMapVersion_20151207)
				{
					// Runs for every map except 1.10. The next variable goes to the fixed address
					// 0x4001A, and curAddr is then taken from its AddVariable result.
					curAddr = (curAddr & 0xFFFF) | 0x1A;

					// Float64 values take four registers each, hence the fixed addresses 0x4001A,
					// 0x4001E, 0x40022 and 0x40026.
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(0x4001A, S_Float64Type, S_BytesOrder64, "Текущий прямой суммарный стандартный объем", "м³", "F3"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_VolSt,
						AutoUpdateAppEnum.AU_WithoutUserView, null, 11);
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(0x4001E, S_Float64Type, S_BytesOrder64, "Текущий прямой суммарный рабочий объем", "м³", "F3"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_VolWork,
						AutoUpdateAppEnum.AU_WithoutUserView, null, 12);
					// The working-volume total stays in the group but is marked Hidden.
					var.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
				}

				// Reverse totals exist only on maps 1.11, 1.12 and 2.0 (see Support_ReverseFlow),
				// not on 1.10G or 1.10J even though their ids are larger.
				if (Support_ReverseFlow(verID))
				{
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(0x40022, S_Float64Type, S_BytesOrder64, "Текущий реверсивный суммарный стандартный объем", "м³", "F3"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_VolStRev,
						AutoUpdateAppEnum.AU_WithoutUserView, null, 13);
					var.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(0x40026, S_Float64Type, S_BytesOrder64, "Текущий реверсивный суммарный рабочий объем", "м³", "F3"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_VolWorkRev,
						AutoUpdateAppEnum.AU_WithoutUserView, null, 14);
					var.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
				}
				//1.1 - variables

				//1.10G - variables
				if (verID >= C_PMapVersion_10G)
				{
					// Covers 1.10G, 2.0 and 1.10J. The block starts at 0x4002A, where the reverse
					// totals would end, and then continues through curAddr.
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(0x4002A, S_Float64Type, S_BytesOrder64, "Стандартный суммарный объем", "м³"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_VolSt_F64,
						AutoUpdateAppEnum.AU_WithoutUserView, "N3", 15);
					var.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

					// Mass flow, total mass and a 64-bit millisecond timestamp follow the 0x4002A
					// total directly: a float32 at 0x4002E, a float64 at 0x40030 and a UInt64 at
					// 0x40034.
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Массовый расход", "кг/ч", "N3"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_MassFlow,
						AutoUpdateAppEnum.AU_WithoutUserView, null, 3);
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(curAddr, S_Float64Type, S_BytesOrder64, "Суммарная масса", "кг", "N3"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_MassSum,
						AutoUpdateAppEnum.AU_WithoutUserView, null, 16);
					curAddr = grp_Data.AddVariable(var = new SlaveVar_Integer(curAddr, SlaveVar_Integer.ValueTypes.UInt64, S_BytesOrder64, "Штамп времени", "мс"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_VolSt_TS1,
						AutoUpdateAppEnum.AU_WithoutUserView, null, 17);
					var.SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;

					#region Добавка для версий до 1.10J

					// Only 1.10G and 2.0 reach this branch; they have a single current density at
					// 0x4003A.
					if (verID < C_PMapVersion_10J)
					{

						curAddr = grp_Data.AddVariable(var = new SlaveVar_Float(0x4003A, S_Float32Type, S_BytesOrder32, "Плотность (текущая)", "кг/м³", "N4"));
						var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
							Device_BP20Uni.S_ShortName_CurDencity,
							AutoUpdateAppEnum.AU_WithoutUserView, null, 18);
					}
					#endregion Добавка для версий до 1.10J
				}
				//1.10G - variables

				#region Добавка для версии 1.10J

				if (verID == C_PMapVersion_10J)
				{
					// Only 1.10J gets these densities and the two z factors, at the fixed float32
					// addresses 0x40043 to 0x40049.
					grp_Data.AddVariable(var = new SlaveVar_Float(0x40043, S_Float32Type, m_InitOptions_Reg, "Плотность при рабочих условиях", "кг/м³"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_CurDencity,
						AutoUpdateAppEnum.AU_WithoutUserView, "N4", 19);

					grp_Data.AddVariable(var = new SlaveVar_Float(0x40045, S_Float32Type, m_InitOptions_Reg, "Плотность при стандартных условиях", "кг/м³"));
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						Device_BP20Uni.S_ShortName_StdDencity,
						AutoUpdateAppEnum.AU_WithoutUserView, "N4", 20);

					var = new SlaveVar_Float(0x40047, S_Float32Type, m_InitOptions_Reg, "К-т сжимаемости при стандартных условиях (zс)", null, null);
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						"zc",
						AutoUpdateAppEnum.AU_WithoutUserView, "N4", 21);
					grp_Data.AddVariable(var);

					var = new SlaveVar_Float(0x40049, S_Float32Type, m_InitOptions_Reg, "К-т сжимаемости при рабочих условиях (z)", null, null);
					var.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(
						"z",
						AutoUpdateAppEnum.AU_WithoutUserView, "N4", 22);
					grp_Data.AddVariable(var);
				}
				#endregion Добавка для версии 1.10J
			}
			// The data group is registered after any 1.10J debug group and before the settings
			// groups.
			GroupsOfVariables.Add(grp_Data);

		}
		#endregion GRP

		// For 1.10G and later, 1.10J included, a second debug group over the same registers
		// 0x3003C–0x30042 is built into these fields and registered as well.
		if (verID >= C_PMapVersion_10G)
		{
			m_Debug_Qwork = new SlaveVar_Float(0x3003C, S_Float32Type, S_BytesOrder32, "Подстановка расхода", "м³/ч");
			m_Debug_T = new SlaveVar_Float(0x3003E, S_Float32Type, S_BytesOrder32, "Подстановка температуры", "°С");
			m_Debug_P = new SlaveVar_Float(0x30040, S_Float32Type, S_BytesOrder32, "Подстановка давления", "МПа");
			m_Debug_Flags = new SlaveVar_Integer(0x30042, S_UInt16Type, S_BytesOrder16, "Флаги управления");

			m_DebugMode_Grp = new GroupOfVariables(cellsType, (ushort)(0x3003C >> 16), "Режим отладки");
			m_DebugMode_Grp.AddVariables(
				m_Debug_Qwork,
				m_Debug_T,
				m_Debug_P,
				m_Debug_Flags);
			m_DebugMode_Grp.SetReadWriteAccess(true, true);
			m_DebugMode_Grp.PasswordVariableForWriteGroup = m_PasswordVar_Write;
			// Writes to the group need the shared password, and DontRestore is set on the whole
			// group.
			m_DebugMode_Grp.SetSpecialApplicable(SpecialApplicableOfSlaveVar.DontRestore, true);

			// Cell type is set per variable because these were built with plain byte orders rather
			// than with m_InitOptions_Reg.
			m_Debug_Qwork.CellStoreType = cellsType;
			m_Debug_T.CellStoreType = cellsType;
			m_Debug_P.CellStoreType = cellsType;
			m_Debug_Flags.CellStoreType = cellsType;

			GroupsOfVariables.Add(m_DebugMode_Grp);
		}

		#region Var's
		// The settings block starts at 0x31000, where the password lives; both settings groups get
		// its upper 16 bits, 0x3, as group id.
		curAddr = 0x31000;

		#region Группы
		m_Settings_1_GrpVariablesRef = new GroupOfVariables(cellsType, (ushort)(curAddr >> 16), "Общие настройки");
		m_Settings_1_GrpVariablesRef.SetReadWriteAccess(true, true);
		m_Settings_1_GrpVariablesRef.PasswordVariableForWriteGroup = m_PasswordVar_Write;

		m_Settings_2_GrpVariablesRef = new GroupOfVariables(cellsType, (ushort)(curAddr >> 16), "Настройки диапазонов");
		m_Settings_2_GrpVariablesRef.SetReadWriteAccess(true, true);
		m_Settings_2_GrpVariablesRef.PasswordVariableForWriteGroup = m_PasswordVar_Write;
		#endregion Группы

		// Moves to 0x3100A, past the password area.
		curAddr += 0xA;


		// One object serves as both the read and the write date/time variable. It spans seven
		// registers, so curAddr is advanced by hand to 0x31011 afterwards.
		m_Settings_1_GrpVariablesRef.AddVariable(m_DeviceDateTime_Read = m_DeviceDateTime_Write = new SlaveVar_DateTime(
		  curAddr, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время")
		);
		m_DeviceDateTime_Write.PasswordVariableForWriteGroup = m_PasswordVar_Write;
		m_DeviceDateTime_Write.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;


		curAddr += 0x7;

		// Channel number at 0x31011 only for non-provider, non-commercial applications; curAddr
		// advances by one either way, so the contract hour stays at 0x31012.
		if ((swApp & (SoftwareApplicationEnum.ResourceProvider | SoftwareApplicationEnum.CommercialUser)) == 0)
		{
			var v_1 = new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Номер канала");
			v_1.SetMaxMinAndDefault("4", "0", "0");
			m_Settings_1_GrpVariablesRef.AddVariable(v_1);
			v_1.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
		}
		curAddr += 0x1;

		// Contract hour 0–23 (default 10) at 0x31012, then contract day 1–31 (default 1) at
		// 0x31013.
		Var_ContractHour = new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Расчетный час");
		Var_ContractHour.SetMaxMinAndDefault("23", "0", "10");
		m_Settings_1_GrpVariablesRef.AddVariable(Var_ContractHour);

		curAddr += 0x1;

		var v_2 = new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Расчетные сутки");
		v_2.SetMaxMinAndDefault("31", "1", "1");
		m_Settings_1_GrpVariablesRef.AddVariable(v_2);

		curAddr++;


		// Device network address 1–255 at 0x31014, excluded from restore.
		m_DeviceAddressConfigVarRef = new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Сетевой адрес РШ");
		m_DeviceAddressConfigVarRef.SetMaxMinAndDefault("255", "1", "1");
		m_Settings_1_GrpVariablesRef.AddVariable(m_DeviceAddressConfigVarRef);
		curAddr++;
		m_DeviceAddressConfigVarRef.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

		// Four single-register settings at 0x31015–0x31018. For provider or commercial
		// applications they are skipped with curAddr += 4, so the control register stays at
		// 0x31019.
		if ((swApp & (SoftwareApplicationEnum.ResourceProvider | SoftwareApplicationEnum.CommercialUser)) == 0)
		{
			curAddr = m_Settings_1_GrpVariablesRef.AddVariable(new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Период записи", "сек"));
			var v_3 = new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Кол-во каналов");
			v_3.SetMaxMinAndDefault("5", "1", "1");
			curAddr = m_Settings_1_GrpVariablesRef.AddVariable(v_3);
			v_3.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
			curAddr = m_Settings_1_GrpVariablesRef.AddVariable(new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Период опроса ПП", "сек"));
			var v_4 = new SlaveVar_Integer(curAddr, S_UInt16Type, S_BytesOrder16, "Сетевой адрес ПП");
			v_4.SetMaxMinAndDefault("255", "1", "1");
			curAddr = m_Settings_1_GrpVariablesRef.AddVariable(v_4);
		}
		else
		{
			curAddr += 4;
		}
		// 32-bit control register at 0x31019, shown in hex (X8); it leaves curAddr at 0x3101B.
		curAddr = m_Settings_1_GrpVariablesRef.AddVariable(Var_CtrlReg = new SlaveVar_Integer(curAddr, S_UInt32Type, S_BytesOrder32, "Регистр управления", null, "X8"));

		#region Вторая группа

		// Twelve float32 limits follow back to back from 0x3101B to 0x31031 in the range-settings
		// group, leaving curAddr at 0x31033.
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Мин. расход", "м³/ч"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Макс. расход", "м³/ч"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Порог отсечки по расходу", "м³/ч"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Дог. расход", "м³/ч"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Дог. мин. расход", "м³/ч"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Мин. температура", "°С"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Макс. температура", "°С"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Дог. температура", "°С"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Мин. давление", "МПа"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Макс. давление", "МПа"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Дог. давление", "МПа"));
		curAddr = m_Settings_2_GrpVariablesRef.AddVariable(new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Давление барометрическое", "МПа"));

		Var_CtrlReg.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;
		#endregion Вторая группа
		#region Группа Ц

		SlaveVar_Float v_5 = null;

		// Replaces the constructor's Ksg with one at 0x31033 that is added to no group here.
		// Writes need the shared password, and it is writable unless the application is
		// CommercialUser.
		m_GasMix_Ksg = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Коэффициент сжимаемости", null, "N6");
		m_GasMix_Ksg.CellStoreType = SegmentCellType.Word;
		m_GasMix_Ksg.SetReadWriteAccess(true, !(m_Applicable == SoftwareApplicationEnum.CommercialUser));
		m_GasMix_Ksg.PasswordVariableForWriteGroup = m_PasswordVar_Write;
		// Ksg occupies two registers, so the meter diameter goes to 0x31035.
		curAddr += 0x2;

		{
			// The diameter joins the general group, is excluded from restore, and is made
			// read-only at the end of the method.
			curAddr = m_Settings_1_GrpVariablesRef.AddVariable(v_5 = new SlaveVar_Float(curAddr, S_Float32Type, S_BytesOrder32, "Диаметр счётчика", "мм"));
			v_5.SpecialApplicable |= SpecialApplicableOfSlaveVar.DontRestore;

		}
		#endregion Группа Ц
		#endregion Var's

		GroupsOfVariables.Add(m_Settings_1_GrpVariablesRef);
		GroupsOfVariables.Add(m_Settings_2_GrpVariablesRef);

		// Uses m_Applicable rather than swApp; for CommercialUser the control register becomes
		// read-only after the groups are registered.
		if (m_Applicable == SoftwareApplicationEnum.CommercialUser)
		{
			Var_CtrlReg.SetReadWriteAccess(true, false);
		}
		if (v_5 != null) v_5.SetReadWriteAccess(true, false);

		// Switches off auto_DataTableVariables updating after every load.
		auto_DataTableVariables.UpdateEnabled = false;
	}

	#endregion Versions

	#region Архивы

	/// <summary>
	/// Method lists for AvailableCalculators: maps before 1.10G offer ids 0–2, later maps 0–6. The
	/// value strings must equal the C_*_INDEX decimal strings.
	/// </summary>
	private static readonly KeyValuePair<string, string>[] m_OldGasCalcs = new KeyValuePair<string, string>[]
	{
		new KeyValuePair<string, string>("Ксж=Const", "0"),
		new KeyValuePair<string, string>("GERG-91 мод", "1"),
		new KeyValuePair<string, string>("ВНИЦ СМВ", "2"),
	};

	private static readonly KeyValuePair<string, string>[] m_NewGasCalcs_2017 = new KeyValuePair<string, string>[]
	{
		new KeyValuePair<string, string>("Ксж=Const", "0"),
		new KeyValuePair<string, string>("GERG-91 мод", "1"),
		new KeyValuePair<string, string>("ВНИЦ СМВ", "2"),
		new KeyValuePair<string, string>("NX19 мод", "3"),
		new KeyValuePair<string, string>("AGA8-92DC", "4"),
		new KeyValuePair<string, string>("ГОСТ 30319.2-2015", "5"),
		new KeyValuePair<string, string>("ГОСТ 30319.3-2015", "6"),
	};

	/// <summary>
	/// True only for maps 1.11, 1.12 and 2.0. The archive task computes the same set itself for
	/// WithReverse, so both must change together.
	/// </summary>
	public bool Support_ReverseFlow(int verId)
	{
		return verId == C_PMapVersion_20 || verId == C_PMapVersion_20160407 || verId == C_PMapVersion_20151207;
	}

	#endregion Архивы

	#region Gas

	/// <summary>
	/// Returns a new report task on each call, bound to this device and the caller's callbacks.
	/// </summary>
	internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
	{
		return new UfgVrg2ReportDeviceInfo(this, trBeginCallback, trDoneCallback, tag);
	}

	/// <summary>
	/// Report task that accepts a firmware version only from a device reporting UFG.F whose
	/// hardware-version row contains bptfg_.
	/// </summary>
	internal class UfgVrg2ReportDeviceInfo : ReportDeviceInfo_VK_ReportServerId
	{
		public UfgVrg2ReportDeviceInfo(SlaveDevice_UniModbus src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag = null) : base(src, trBeginCallback, trDoneCallback, tag)
		{

		}

		/// <summary>
		/// Clears the detected map version first, so any other device id or row content leaves it
		/// null. When the rule matches, the base is called with mzver null, so only deviceID and
		/// nmzver reach it.
		/// </summary>
		protected override void SetVersion(string deviceID, string nmzver, string mzver)
		{
			m_ParamsMapVersionDetected = null;

			if (deviceID == "UFG.F")
			{
				// ServerIdValues is a two-column table of name and value; a null table skips the
				// loop.
				for (int i = 0; this.ServerIdValues != null && i < this.ServerIdValues.GetLength(0); i++)
				{
					if (this.ServerIdValues[i, 0] == "Версия аппаратной части" && this.ServerIdValues[i, 1].Contains("bptfg_"))
					{
						base.SetVersion(deviceID, nmzver, null);
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps a component to its variable. calcId is not consulted, and components without a case
	/// return null.
	/// </summary>
	public SlaveVar_Float GetVariable_ByComponentId(string calcId, VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK gasId)
	{
		SlaveVar_Float var = null;
		switch (gasId)
		{
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Азот:
				var = m_GasMix_Azot;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Аргон:
				var = m_GasMix_Argon;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Неопентан:
				var = m_GasMix_NeoPentan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Вода:
				var = m_GasMix_H2O;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Гелий:
				var = m_GasMix_Helium;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.ДиоксидУглерода:
				var = m_GasMix_CO2;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.И_Бутан:
				var = m_GasMix_Butan2;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.И_Пентан:
				var = m_GasMix_Pentan2;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Кислород:
				var = m_GasMix_Oxigen;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Водород:
				var = m_GasMix_Hydrogen;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Метан:
				var = m_GasMix_Metan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.МоноксидУглерода:
				var = m_GasMix_CO;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Бутан:
				var = m_GasMix_Butan1;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Гексан:
				var = m_GasMix_Gexan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Гептан:
				var = m_GasMix_Geptan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Октан:
				var = m_GasMix_Octan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Нонан:
				var = m_GasMix_Octan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Декан:
				var = m_GasMix_Octan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Н_Пентан:
				var = m_GasMix_Pentan1;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Пропан:
				var = m_GasMix_Propan;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Сероводород:
				var = m_GasMix_H2S;
				break;
			case VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Этан:
				var = m_GasMix_Etan;
				break;
			default:

				break;
		}
		return var;
	}

	/// <summary>
	/// Gas-mix editors get the same password variable that guards the settings groups.
	/// </summary>
	ASlaveVariable IHasGasMix_v2.PasswordVariableRef
	{
		get { return m_PasswordVar_Write; }
	}

	/// <summary>
	/// Chooses the method list from UsedFWVersionId on each call. For example, 20170320 (2.0) gets
	/// all seven methods and 20160407 (1.12) only three.
	/// </summary>
	KeyValuePair<string, string>[] IHasGasMix_v2.AvailableCalculators
	{
		get
		{
			KeyValuePair<string, string>[] cals = null;

			if (UsedFWVersionId >= C_PMapVersion_10G)
			{
				cals = m_NewGasCalcs_2017;
			}
			else
			{
				cals = m_OldGasCalcs;
			}
			return cals;
		}
	}

	/// <summary>
	/// Method id at 0x33000, built in the constructor and not replaced by LoadVersion_2015.
	/// </summary>
	protected ASlaveVariable m_SelectedGasMixCalculatorIdVariable = null;
	ASlaveVariable IHasGasMix_v2.SelectedCalculatorIdVariableRef
	{
		get { return m_SelectedGasMixCalculatorIdVariable; }
	}

	/// <summary>
	/// Ksg is reassigned by LoadVersion_2015; the other fields keep their constructor addresses,
	/// 0x33002 to 0x3302E.
	/// </summary>
	protected SlaveVar_Float m_GasMix_Ksg = null;
	internal SlaveVar_Float m_GasMix_density = null;
	internal SlaveVar_Float m_GasMix_Azot = null;
	internal SlaveVar_Float m_GasMix_CO2 = null;
	internal SlaveVar_Float m_GasMix_Metan = null;
	internal SlaveVar_Float m_GasMix_Etan = null;
	internal SlaveVar_Float m_GasMix_Propan = null;
	internal SlaveVar_Float m_GasMix_Butan1 = null;
	internal SlaveVar_Float m_GasMix_Butan2 = null;
	internal SlaveVar_Float m_GasMix_Pentan1 = null;
	internal SlaveVar_Float m_GasMix_Pentan2 = null;
	internal SlaveVar_Float m_GasMix_Gexan = null;
	internal SlaveVar_Float m_GasMix_Geptan = null;
	internal SlaveVar_Float m_GasMix_Octan = null;
	internal SlaveVar_Float m_GasMix_Nonan = null;
	internal SlaveVar_Float m_GasMix_Decan = null;
	internal SlaveVar_Float m_GasMix_Hydrogen = null;
	internal SlaveVar_Float m_GasMix_Oxigen = null;
	internal SlaveVar_Float m_GasMix_CO = null;
	internal SlaveVar_Float m_GasMix_H2O = null;
	internal SlaveVar_Float m_GasMix_H2S = null;
	internal SlaveVar_Float m_GasMix_Helium = null;
	internal SlaveVar_Float m_GasMix_Argon = null;
	internal SlaveVar_Float m_GasMix_NeoPentan = null;

	/// <summary>
	/// Lists the inputs for a method id string. "0" gives Ksg and density only. Every other id
	/// starts with N2 and CO2 and adds density or component sets. For example, "1" gives 3
	/// variables, "2" gives 8, "4" gives 18 and "6" gives 16. An id not listed gets just N2 and
	/// CO2.
	/// </summary>
	IList<ASlaveVariable> IHasGasMix_v2.GetVariables_ByCalcId(string calcId)
	{
		List<ASlaveVariable> vars = new List<ASlaveVariable>();

		if (calcId == C_CONSTK_INDEX.ToString())
		{
			vars.Add(m_GasMix_Ksg);
			vars.Add(m_GasMix_density);
		}
		else
		{
			vars.Add(m_GasMix_Azot);
			vars.Add(m_GasMix_CO2);
			// Methods 1, 3 and 5 take density in place of a full composition.
			if (calcId == C_GERG91_INDEX.ToString() || calcId == C_NX19_INDEX.ToString() || calcId == C_GOST2015P2_INDEX.ToString())
			{
				vars.Add(m_GasMix_density);
			}

			if (calcId == C_VNIC_INDEX.ToString())
			{
				vars.Add(m_GasMix_Metan);
				vars.Add(m_GasMix_Etan);
				vars.Add(m_GasMix_Propan);
				vars.Add(m_GasMix_Butan1);
				vars.Add(m_GasMix_Butan2);
				vars.Add(m_GasMix_H2S);
			}
			if (calcId == C_AGA8_INDEX.ToString())
			{
				vars.Add(m_GasMix_Metan);
				vars.Add(m_GasMix_Etan);
				vars.Add(m_GasMix_Propan);
				vars.Add(m_GasMix_Butan1);
				vars.Add(m_GasMix_Butan2);
				vars.Add(m_GasMix_Pentan1);
				vars.Add(m_GasMix_Pentan2);
				vars.Add(m_GasMix_Gexan);
				vars.Add(m_GasMix_Geptan);
				vars.Add(m_GasMix_Octan);
				vars.Add(m_GasMix_Oxigen);
				vars.Add(m_GasMix_CO);
				vars.Add(m_GasMix_H2O);
				vars.Add(m_GasMix_H2S);
				vars.Add(m_GasMix_Helium);
				vars.Add(m_GasMix_Argon);
			}
			// Method 6 lists the И_ butane and pentane variables before the Н_ ones and adds
			// hydrogen; callers receive the variables in this order.
			if (calcId == C_GOST2015P3_INDEX.ToString())
			{
				vars.Add(m_GasMix_Metan);
				vars.Add(m_GasMix_Etan);
				vars.Add(m_GasMix_Propan);
				vars.Add(m_GasMix_Butan2);
				vars.Add(m_GasMix_Butan1);
				vars.Add(m_GasMix_Pentan2);
				vars.Add(m_GasMix_Pentan1);
				vars.Add(m_GasMix_Gexan);
				vars.Add(m_GasMix_Geptan);
				vars.Add(m_GasMix_Octan);
				vars.Add(m_GasMix_Hydrogen);
				vars.Add(m_GasMix_Oxigen);
				vars.Add(m_GasMix_Helium);
				vars.Add(m_GasMix_Argon);
			}
		}

		return vars;
	}

	/// <summary>
	/// True for 2, 4 and 6, which are the methods that GetVariables_ByCalcId gives a component list
	/// instead of density.
	/// </summary>
	bool IHasGasMix_v2.IsFullParts(string calcId)
	{
		return calcId == C_VNIC_INDEX.ToString() || calcId == C_AGA8_INDEX.ToString() || calcId == C_GOST2015P3_INDEX.ToString();
	}

	/// <summary>
	/// No separate apply task is returned for this device.
	/// </summary>
	HighPriorityTask IHasGasMix_v2.GetTaskForApplyChanges(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
	{
		return null;
	}
	#endregion Gas

	#region IHasArchives

	/// <summary>
	/// Advertises hour and day archives on a single channel 0; the archive task also has codes for
	/// Month and Interval_ByRecNum.
	/// </summary>
	private static readonly KeyValuePair<ArchiveTypeEnum, string>[] S_SupportedArchives = new KeyValuePair<ArchiveTypeEnum, string>[]{
		new KeyValuePair<ArchiveTypeEnum, string>(ArchiveTypeEnum.Hour, "Данные за час"),
		new KeyValuePair<ArchiveTypeEnum, string>(ArchiveTypeEnum.Day, "Данные за сутки"),
	};

	private static readonly KeyValuePair<uint, string>[] S_AvailableChannels = new KeyValuePair<uint, string>[]{
		new KeyValuePair<uint, string>(0, "Канал 1"),
	};

	KeyValuePair<ArchiveTypeEnum, string>[] IHasArchivesAndReports.SupportedArchives
	{
		get { return S_SupportedArchives; }
	}

	KeyValuePair<uint, string>[] IHasArchivesAndReports.AvailableChannels
	{
		get { return S_AvailableChannels; }
	}

	/// <summary>
	/// Task from the latest BeginRead…First call. BeginReadNextArchiveRecord copies type, channel,
	/// callbacks and report flags from it, so a First call must come before any Next call, or Next
	/// throws NullReferenceException.
	/// </summary>
	private MyHPTask_ReadSingleArchRecord_Impl m_PrevArchTaskRef = null;
	ulong IHasArchivesAndReports.BeginReadFirstArchiveRecord(ArchiveTypeEnum archType, uint channelNum, DateTime archRecDT, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
	{
		m_PrevArchTaskRef = new MyHPTask_ReadSingleArchRecord_Impl(this, true, archType, channelNum, archRecDT, null, trBeginCallback, trDoneCallback, tag);
		// Standard transaction reporting is switched on only for a callback the caller left null.
		m_PrevArchTaskRef.EnableStandartReport_TrBegin = trBeginCallback == null;
		m_PrevArchTaskRef.EnableStandartReport_TrDone = trDoneCallback == null;

		HighPriorityTask task = m_PrevArchTaskRef;
		return AddTransactionTask(task);
	}

	bool IHasArchivesAndReports.HasReports
	{
		get { return true; }
	}

	Form IHasArchivesAndReports.CreateAndGetReportsMakerForm()
	{
		return new Device_UFG_VRG_ReportForm(this);
	}

	/// <summary>
	/// Interval records are addressed by number only. DateTime.MinValue fills the date argument,
	/// and because a record number is given, the task omits the date register from its request.
	/// </summary>
	ulong IHasArchivesAndReports.BeginReadFirstIntervalArchiveRecord(uint channelNum, uint recNumber, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
	{
		m_PrevArchTaskRef = new MyHPTask_ReadSingleArchRecord_Impl(this, true, ArchiveTypeEnum.Interval_ByRecNum, channelNum, DateTime.MinValue, recNumber, trBeginCallback, trDoneCallback, tag);
		m_PrevArchTaskRef.EnableStandartReport_TrBegin = trBeginCallback == null;
		m_PrevArchTaskRef.EnableStandartReport_TrDone = trDoneCallback == null;

		HighPriorityTask task = m_PrevArchTaskRef;
		return AddTransactionTask(task);
	}

	/// <summary>
	/// Builds a follow-up task (isFirstRead false) for the given date/time or record number.
	/// m_PrevArchTaskRef is not updated, so every Next call copies from the First task.
	/// </summary>
	ulong IHasArchivesAndReports.BeginReadNextArchiveRecord(DateTime archRecDT, uint? recNumber, object tag)
	{
		var task = new MyHPTask_ReadSingleArchRecord_Impl(this, false, m_PrevArchTaskRef.ArchRecordType, m_PrevArchTaskRef.ChannelNum, archRecDT, recNumber, m_PrevArchTaskRef.Callback_TransactionBegin, m_PrevArchTaskRef.Callback_TransactionDone, tag);
		task.EnableStandartReport_TrBegin = m_PrevArchTaskRef.EnableStandartReport_TrBegin;
		task.EnableStandartReport_TrDone = m_PrevArchTaskRef.EnableStandartReport_TrDone;
		return AddTransactionTask(task);
	}

	/// <summary>
	/// Reads one archive record in two transactions. Step 0 writes channel, archive type, record
	/// number and, for date requests, the date/time into 0x32000–0x32003. Step 1 reads the record
	/// block and checks that it matches the request.
	/// </summary>
	internal class MyHPTask_ReadSingleArchRecord_Impl : HPTask_ReadSingleArchRecord_Generic
	{
		#region Data
		/// <summary>
		/// Write subgroups built from the request variables; only the first is used.
		/// </summary>
		private IList<SubGroupWriteTask> m_PreRequestDataSubGrp = null;

		private SlaveVar_DateTime m_RecordDTVar = null;
		private SlaveVar_Integer m_RecordNumberVar = null;

		public SlaveVar_Float Vw = null;
		public SlaveVar_Float Vwrest = null;
		public SlaveVar_Float Vwsum = null;
		public SlaveVar_Float Vs = null;
		public SlaveVar_Float Vsrest = null;
		public SlaveVar_Float Vssum = null;
		public SlaveVar_Float T_C = null;
		public SlaveVar_Float P_MPa = null;

		public SlaveVar_Float VRw = null;
		public SlaveVar_Float VRwrest = null;
		public SlaveVar_Float VRwsum = null;
		public SlaveVar_Float VRs = null;
		public SlaveVar_Float VRsrest = null;
		public SlaveVar_Float VRssum = null;

		public SlaveVar_Integer AlarmCode = null;
		public SlaveVar_Integer AlarmDuration_SecOrM = null;
		public bool WithReverse = false;//Будет true, если карта параметров содержит реверсивные значения.

		#endregion Data

		private readonly int m_MaxRetriesHPTr = 2;

		/// <summary>
		/// Display format for all volume values in the record.
		/// </summary>
		public readonly string VolumePrecisionStr = "G7";
		public readonly int VolumePrecisionN = 4;
		public MyHPTask_ReadSingleArchRecord_Impl(
				SlaveDevice_v3 src,
				bool isFirstRead,
				ArchiveTypeEnum _ArchRecordType,
				uint channelNum,
				DateTime _RequestedRecordDateTime,
				uint? recNumber,
				TransactionBeginEventDLG trBeginCallback,
				TransactionDoneEventDLG trDoneCallback,
				object tag = null
			)
			:
			base(
				src,
				isFirstRead,
				null,
				_ArchRecordType,
				channelNum, _RequestedRecordDateTime,
				recNumber,
				trBeginCallback,
				trDoneCallback,
				tag
			)
		{
			// Lifetime limit of 15 s for the whole task.
			this.TaskMaxTimeToLife_Sec = 15;

			// Alarm-duration counters are labelled in seconds for hour records and in minutes for
			// every other type.
			string timeUnit = this.ArchRecordType == ArchiveTypeEnum.Hour ? "сек" : "мин";

			var vars2writeList = new List<KeyValuePair<ASlaveVariable, object>>(3);

			// The values 0u and DateTime.Now are placeholders that step 0 of WriteCommandToSndBuf
			// overwrites before anything is sent.
			vars2writeList.Add(new KeyValuePair<ASlaveVariable, object>(new SlaveVar_Integer(0x32000u, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "Номер канала и тип архива", "X8"), 0u));
			vars2writeList.Add(new KeyValuePair<ASlaveVariable, object>(new SlaveVar_Integer(0x32002u, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер записи"), 0u));

			// The date/time register is listed only for date requests. Subgroup 0 therefore holds
			// two values for record-number requests and three otherwise, and step 0 indexes Values
			// on that basis.
			if (recNumber == null)
			{
				vars2writeList.Add(new KeyValuePair<ASlaveVariable, object>(new SlaveVar_DateTime(0x32003u, SlaveVar_DateTime.ValueTypes.DT_AKO, Device_UFG_VRG.m_InitOptions_Reg, "Дата/время запр. записи"), DateTime.Now));
			}

			foreach (var p in vars2writeList)
			{
				p.Key.CellStoreType = SegmentCellType.Word;
				p.Key.SetReadWriteAccess(true, true);
			}
			IList<KeyValuePair<ASlaveVariable, object>> remainedVars = null;
			m_PreRequestDataSubGrp = SubGroupWriteTask.GetSubgroupsFromListOfVariables(src, vars2writeList, out remainedVars);

			// Record layout: number at 0x2002, seven-register date/time at 0x2003, float64 volumes
			// every four registers from 0x200A, then temperature, pressure, factor, alarm code,
			// point count and thirteen one-register alarm durations at 0x202A–0x2036.
			SingleRecGroupOfVariables = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 2);
			m_RecordDTVar = new SlaveVar_DateTime(0x2003u, SlaveVar_DateTime.ValueTypes.DT_AKO, Device_UFG_VRG.m_InitOptions_Reg, "Дата/время записи");
			m_RecordNumberVar = new SlaveVar_Integer(0x2002u, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Номер записи");

			SingleRecGroupOfVariables.AddVariables(
				new ASlaveVariable[]
				{
				m_RecordDTVar,
				m_RecordNumberVar,
				}
			);
			SingleRecGroupOfVariables.AddVariable(Vw = new SlaveVar_Float(0x200Au, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Объем рабочий", "м³", this.VolumePrecisionStr));
			SingleRecGroupOfVariables.AddVariable(Vs = new SlaveVar_Float(0x200Eu, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Объем стандартный", "м³", this.VolumePrecisionStr));
			SingleRecGroupOfVariables.AddVariable(Vwrest = new SlaveVar_Float(0x2012u, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Объем восстановленный рабочий", "м³", this.VolumePrecisionStr));
			SingleRecGroupOfVariables.AddVariable(Vsrest = new SlaveVar_Float(0x2016u, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Объем восстановленный стандартный", "м³", this.VolumePrecisionStr));
			SingleRecGroupOfVariables.AddVariable(Vwsum = new SlaveVar_Float(0x201Au, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Объем суммарный рабочий", "м³", this.VolumePrecisionStr));
			SingleRecGroupOfVariables.AddVariable(Vssum = new SlaveVar_Float(0x201Eu, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Объем суммарный стандартный", "м³", this.VolumePrecisionStr));
			SingleRecGroupOfVariables.AddVariable(T_C = new SlaveVar_Float(0x2022u, Device_UFG_VRG.S_Float32Type, Device_UFG_VRG.S_BytesOrder32, "Температура", "°C", "F2"));
			SingleRecGroupOfVariables.AddVariable(P_MPa = new SlaveVar_Float(0x2024u, Device_UFG_VRG.S_Float32Type, Device_UFG_VRG.S_BytesOrder32, "Давление", "МПа", "F6"));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Float(0x2026u, Device_UFG_VRG.S_Float32Type, Device_UFG_VRG.S_BytesOrder32, "Коэффициент перевода", null, null));
			SingleRecGroupOfVariables.AddVariable(AlarmCode = new SlaveVar_Integer(0x2028u, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Код НС", null, "X4"));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x2029u, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Количество точек", null, null));

			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x0, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Нет питания)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x1, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Нет связи с ПП)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x2, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Сбой УЗ датчика)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x3, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Отказ УЗ датчика)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x4, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (НС датчика температуры)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x5, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (НС датчика давления)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x6, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (НС оперативной памяти)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x7, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (НС АЦП2)", timeUnit, null));

			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x8, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Общий бит НС от ПП)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0x9, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Q>Qmax или Qотс<=Q<=Qmin)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0xA, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Т>Tmax или T<Tmin)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(new SlaveVar_Integer(0x202Au + 0xB, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (P>1.1*Pmax или P<Pmin)", timeUnit, null));
			SingleRecGroupOfVariables.AddVariable(AlarmDuration_SecOrM = new SlaveVar_Integer(0x2036u, Device_UFG_VRG.S_UInt16Type, Device_UFG_VRG.S_BytesOrder16, "Время НС (Общий бит НС)", timeUnit, null));

			// WithReverse is assigned inside the condition and is true for 1.11, 1.12 and 2.0, the
			// same set as Support_ReverseFlow; six reverse float64 volumes then follow from 0x2037
			// to 0x204B.
			if (WithReverse = (src.UsedFWVersionId == Device_UFG_VRG.C_PMapVersion_20151207 || src.UsedFWVersionId == Device_UFG_VRG.C_PMapVersion_20160407 || src.UsedFWVersionId == Device_UFG_VRG.C_PMapVersion_20))
			{
				SingleRecGroupOfVariables.AddVariable(VRw = new SlaveVar_Float(0x2037u, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Реверсивный объем рабочий", "м³", this.VolumePrecisionStr));
				SingleRecGroupOfVariables.AddVariable(VRs = new SlaveVar_Float(0x203Bu, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Реверсивный объем стандартный", "м³", this.VolumePrecisionStr));
				SingleRecGroupOfVariables.AddVariable(VRwrest = new SlaveVar_Float(0x203Fu, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Реверсивный объем восстановленный рабочий", "м³", this.VolumePrecisionStr));
				SingleRecGroupOfVariables.AddVariable(VRsrest = new SlaveVar_Float(0x2043u, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Реверсивный объем восстановленный стандартный", "м³", this.VolumePrecisionStr));
				SingleRecGroupOfVariables.AddVariable(VRwsum = new SlaveVar_Float(0x2047u, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Реверсивный объем суммарный рабочий", "м³", this.VolumePrecisionStr));
				SingleRecGroupOfVariables.AddVariable(VRssum = new SlaveVar_Float(0x204Bu, Device_UFG_VRG.S_Float64Type, Device_UFG_VRG.S_BytesOrder64, "Реверсивный объем суммарный стандартный", "м³", this.VolumePrecisionStr));
			}
		}

		/// <summary>
		/// Builds the frame for the current step and marks the device busy until ProcessAnswer ends
		/// the task. Returns 0 when no frame could be built or the step number is unknown.
		/// </summary>
		public override int WriteCommandToSndBuf(
				long globalTickMS,
				ref int _trNumber,
				byte[] sndBuf,
				out int _MaxWaitAnswer_MS,
				out int _FirstAnswerBlockSize,
				out string trDescr)
		{
			int trNumber = _trNumber;

			TaskSource.m_DeviceBusy = true;

			trDescr = null;
			_MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
			var result = 0;
			_FirstAnswerBlockSize = 0;
			// A negative step number, as for a fresh task, is treated as step 0.
			if (trNumber < 0)
				trNumber = 0;

			bool wellDone = false;
			switch (trNumber)
			{
				case 0:
					{
						// Archive type code: Hour 0, Day 1, Month 2, Interval_ByRecNum 4; any
						// other type keeps the initial 1.
						UInt32 val = 1;
						_MaxWaitAnswer_MS = 10 * 1000;
						switch (ArchRecordType)
						{
							case ArchiveTypeEnum.Hour:
								{
									val = 0;
								}
								break;
							case ArchiveTypeEnum.Day:
								{
									val = 1;
								}
								break;
							case ArchiveTypeEnum.Month:
								{
									val = 2;
								}
								break;
							case ArchiveTypeEnum.Interval_ByRecNum:
								{
									val = 4;//Интервальный архив задан в параметре и надо просто читать нужный.
								}
								break;
						}
						// The channel goes into the upper 16 bits. For example, Day on channel 0
						// gives 0x00000001, and Interval_ByRecNum on channel 1 gives 0x00010004.
						val |= this.ChannelNum << 16;

						// Record-number requests fill two values. Date requests also fill the
						// third with the requested date/time and send 0 as the record number.
						if (this.RequestedRecordNumber != null)
						{
							// The cast fits the number into the single 16-bit register at 0x32002;
							// numbers above 65535 keep only their low 16 bits.
							m_PreRequestDataSubGrp[0].Values[0] = val;
							m_PreRequestDataSubGrp[0].Values[1] = (ushort)this.RequestedRecordNumber.Value;
							result = this.TaskSource.MakeADU_WriteSubGroup(m_PreRequestDataSubGrp[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
							trDescr = string.Format("Запись номера канала ({0}), типа архива ({1}) и номера запрашиваемой записи ({2})...", this.ChannelNum, this.ArchRecordType, this.RequestedRecordNumber.Value);
						}
						else
						{
							m_PreRequestDataSubGrp[0].Values[0] = val;
							m_PreRequestDataSubGrp[0].Values[1] = (ushort)0;
							m_PreRequestDataSubGrp[0].Values[2] = RequestedRecordDateTime;
							result = this.TaskSource.MakeADU_WriteSubGroup(m_PreRequestDataSubGrp[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
							trDescr = string.Format("Запись номера канала ({0}), типа архива ({1}) и даты/времени запрашиваемой записи ({2})...", this.ChannelNum, this.ArchRecordType, this.RequestedRecordDateTime);
						}
						// A zero-length frame counts as failure, and the method then returns 0.
						wellDone = result != 0;
					}
					break;
				case 1:
					// The device's MakeADU_ForUpdateObject builds the read. Its timeout is then
					// replaced per archive type: 10 s for hour and interval, 20 s for day, 60 s
					// for month.
					wellDone = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref result, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, SingleRecGroupOfVariables);
					trDescr = "Чтение данных архива...";
					switch (this.ArchRecordType)
					{
						case ArchiveTypeEnum.Hour:
							{
								_MaxWaitAnswer_MS = 10 * 1000;
							}
							break;
						case ArchiveTypeEnum.Day:
							{
								_MaxWaitAnswer_MS = 20 * 1000;
							}
							break;
						case ArchiveTypeEnum.Month:
							{
								_MaxWaitAnswer_MS = 60 * 1000;
							}
							break;
						case ArchiveTypeEnum.Interval_ByRecNum:
							{
								_MaxWaitAnswer_MS = 10 * 1000;
							}
							break;
					}
					break;
			}
			if (wellDone == false)
				return 0;
			return result;
		}

		/// <summary>
		/// Parses the answer for the current step and moves on: from step 0 to 1, and from step 1
		/// to -1 (done). A date mismatch becomes ArchiveRecordNotPresented, which also ends the
		/// task because a record did arrive.
		/// </summary>
		public override TransactionResult ProcessAnswer(
				long globalTickMS,
				ref int newTrNumber,
				byte[] sndBuf,
				int sendedBytes,
				byte[] rcvBuf,
				int receivedBytes)
		{
			TransactionResult result = TransactionResult.Undefined;

			// NoAnswer is only a preset; for steps 0 and 1 the parse result replaces it.
			if (receivedBytes == 0)
				result = TransactionResult.NoAnswer;

			switch (newTrNumber)
			{
				case 0:
					result = TaskSource.LoadDataFromBuf_TSAFE(
					  m_PreRequestDataSubGrp[0],
					  globalTickMS,
					  sndBuf,
					  sendedBytes,
					  true,
					  rcvBuf,
					  receivedBytes);
					break;
				case 1:
					result = TaskSource.LoadDataFromBuf_TSAFE(
					  SingleRecGroupOfVariables,
					  globalTickMS,
					  sndBuf,
					  sendedBytes,
					  true,
					  rcvBuf,
					  receivedBytes);

					//Проверим действительно ли считали то самое.
					if (result == TransactionResult.Done)
					{
						// Record-number requests take the number and date from the answer without
						// checking them.
						if (this.RequestedRecordNumber != null)
						{
							this.ReadedRecordNumber = (uint)this.m_RecordNumberVar.GetAsUInt64_Raw;
							this.ReadedRecordDateTime = this.m_RecordDTVar.VariableValue;
						}
						else
						{
							this.ReadedRecordDateTime = this.m_RecordDTVar.VariableValue;
							// Date requests are checked only for Day (same date) and Hour (same
							// date and hour); month and interval records are accepted as read. For
							// example, asking for 10:00 and getting 11:00 on the same day gives
							// ArchiveRecordNotPresented.
							if (this.ArchRecordType == ArchiveTypeEnum.Day)
							{
								if (this.ReadedRecordDateTime.Date != this.RequestedRecordDateTime.Date)
								{
									result = TransactionResult.ArchiveRecordNotPresented;
								}
							}
							if (this.ArchRecordType == ArchiveTypeEnum.Hour)
							{
								if (this.ReadedRecordDateTime.Date != this.RequestedRecordDateTime.Date
									||
									this.ReadedRecordDateTime.Hour != this.RequestedRecordDateTime.Hour
									)
								{
									result = TransactionResult.ArchiveRecordNotPresented;
								}
							}
						}
					}

					break;
			}

			if (result == TransactionResult.Done ||
				result == TransactionResult.ArchiveRecordNotPresented//Архив получили, но не наш, а значит закрываем транзакцию.
				)
			{
				this.m_retryCnt = 0;
				if (newTrNumber == 1)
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
				// Undefined results neither count as a retry nor end the task. Other failures
				// repeat the step; with a limit of 2, the second failure ends the task whether or
				// not it is a ProtocolException.
				if (result != TransactionResult.Undefined)
				{
					this.m_retryCnt++;
					if (this.m_retryCnt >= m_MaxRetriesHPTr || (result == TransactionResult.ProtocolException && this.m_retryCnt > 1))
					{
						newTrNumber = -1;
					}
				}
			}
			// Clears the busy flag set in WriteCommandToSndBuf whenever newTrNumber ends negative:
			// on success, a missing record or too many failures.
			if (newTrNumber < 0)
			{
				TaskSource.m_DeviceBusy = false;
			}
			return result;
		}


	}

	#endregion IHasArchives

	#region Журнал событий
	/// <summary>
	/// Reads one event-log record in up to three steps. Step 0 reads the summary (count, first and
	/// last date/time), step 1 writes the wanted index to 0x32200, and step 2 reads the record
	/// block. Tasks chained through prevTask share the summary group and skip step 0 once it is
	/// loaded.
	/// </summary>
	internal class MyHPTask_ReadSingleEventRecord_Impl : HighPriorityTask
	{
		public readonly bool IsFirstRecord;
		public readonly DateTime m_RequestedRecordDateTime;
		public readonly uint? m_RequestedRecordNumber;

		private GroupOfVariables m_SummaryEventArchInfo = null;
		private SlaveVar_Integer m_SEA_QuantityOfRecordsVar = null;
		private SlaveVar_DateTime m_SEA_FirstRecordDateTimeVar = null;
		private SlaveVar_DateTime m_SEA_LastRecordDateTimeVar = null;

		private SlaveVar_Integer m_IndexOfRequestingRecordVar = null;

		private GroupOfVariables m_ReadedEventRecord = null;
		private SlaveVar_Integer m_IndexOfReadedRecordVar = null;
		private SlaveVar_DateTime m_RER_RecordDateTimeVar = null;
		private SlaveVar_Integer m_RER_EventCodeVar = null;
		private SlaveVar_Integer m_RER_ParamTypeVar = null;
		private SlaveVar_Integer m_RER_ParamCodeVar = null;
		private SlaveVar_Integer m_RER_ParamDataSizeVar = null;
		private SlaveVar_Integer m_RER_ParamData1Var = null;
		private SlaveVar_Integer m_RER_ParamData2Var = null;
		private SlaveVar_Integer m_RER_ParamData3Var = null;
		private SlaveVar_Integer m_RER_ParamData4Var = null;
		private SlaveVar_Integer m_RER_ParamData5Var = null;
		private SlaveVar_Integer m_RER_ParamData6Var = null;
		private SlaveVar_Integer m_RER_ParamData7Var = null;
		private SlaveVar_Integer m_RER_ParamData8Var = null;
		private SlaveVar_Integer m_RER_ParamData9Var = null;
		private SlaveVar_Integer m_RER_ParamData10Var = null;

		/// <summary>
		/// Codes 1–8 have names; any other code gives a text with the number, e.g. 9 gives
		/// "Неизвестное событие. Код 9".
		/// </summary>
		private static string GetEventStrByCode(int eventCode)
		{
			string eventStr = null;

			switch (eventCode)
			{
				case 1:
					eventStr = "Включение питания";
					break;
				case 2:
					eventStr = "Изменение настроек по внешнему интерф.";
					break;
				case 3:
					eventStr = "Изменение настроек из меню прибора";
					break;
				case 4:
					eventStr = "Изменение настроек ИСП";
					break;
				case 5:
					eventStr = "Инициализация архива";
					break;
				case 6:
					eventStr = "Изменение даты/времени внутренних часов";
					break;
				case 7:
					eventStr = "Обновление ПО";
					break;
				case 8:
					eventStr = "Подключение по GPRS";
					break;
				default:
					eventStr = "Неизвестное событие. Код " + eventCode;
					break;

			}
			return eventStr;
		}

		/// <summary>
		/// Names are grouped by code family: 1–7, 0x100A–0x1037, 0x2000–0x2309 and 0x3000–0x3041.
		/// In 0x3017–0x3040 the label number is code − 0x3001, e.g. 0x3020 gives 31. Unknown codes
		/// give a text with the decimal code.
		/// </summary>
		private static string GetParamNameByCode(int paramCode)
		{
			string paramName = null;
			switch (paramCode)
			{
				case 1:
					paramName = "Дата/время включения";
					break;
				case 2:
					paramName = "evGPRSConnect";
					break;
				case 3:
					paramName = "Дата/время инициализации";
					break;
				case 4:
					paramName = "Новая версия ПО";
					break;
				case 5:
					paramName = "evChangePP";
					break;
				case 6:
					paramName = "evInitInterval";
					break;
				case 7:
					paramName = "evFactorySettings";
					break;

				case 0x100A:
					paramName = "evReadDt";
					break;
				case 0x100B:
					paramName = "Новое значение даты/времени";
					break;
				case 0x100C:
					paramName = "Новое значение начала суток";
					break;
				case 0x100D:
					paramName = "Новое значение расчётных суток";
					break;
				case 0x100E:
					paramName = "evLog_N";
					break;
				case 0x100F:
					paramName = "evPP_ID";
					break;
				case 0x1010:
					paramName = "Новое значение Qмин";
					break;
				case 0x1011:
					paramName = "Новое значение Qмакс";
					break;
				case 0x1012:
					paramName = "Новое значение Qотс";
					break;
				case 0x1013:
					paramName = "Новое значение Qдог";
					break;
				case 0x1014:
					paramName = "Новое значение Qдог,мин";
					break;
				case 0x1015:
					paramName = "Новое значение Tмин";
					break;
				case 0x1016:
					paramName = "Новое значение Tмакс";
					break;
				case 0x1017:
					paramName = "Новое значение Tдог";
					break;
				case 0x1018:
					paramName = "Новое значение Pмин";
					break;
				case 0x1019:
					paramName = "Новое значение Pмакс";
					break;
				case 0x101A:
					paramName = "Новое значение Pдог";
					break;
				case 0x101B:
					paramName = "Новое значение Pбар";
					break;
				case 0x101C:
					paramName = "evVs_min";
					break;
				case 0x101D:
					paramName = "evVs_max";
					break;
				case 0x101E:
					paramName = "evVs_dog";
					break;
				case 0x101F:
					paramName = "evVp_min";
					break;
				case 0x1020:
					paramName = "evVp_max";
					break;
				case 0x1021:
					paramName = "evVp_dog";
					break;
				case 0x1022:
					paramName = "evD";
					break;
				case 0x1023:
					paramName = "Азот";
					break;
				case 0x1024:
					paramName = "CO2";
					break;
				case 0x1025:
					paramName = "Плотность при С.У., кг/м³";
					break;
				case 0x1026:
					paramName = "evdriveReg";
					break;
				case 0x1027:
					paramName = "evdTimeArhive";
					break;
				case 0x1028:
					paramName = "evX1";
					break;
				case 0x1029:
					paramName = "evX2";
					break;
				case 0x102A:
					paramName = "evLengthRecArhive";
					break;
				case 0x102B:
					paramName = "evCountArhieve";
					break;
				case 0x102C:
					paramName = "evTimeLCDEnabled";
					break;
				case 0x102D:
					paramName = "Новое значение веса импульса";
					break;
				case 0x102E:
					paramName = "evdTimeClean";
					break;
				case 0x102F:
					paramName = "evQnc";
					break;
				case 0x1030:
					paramName = "evTipDD";
					break;
				case 0x1031:
					paramName = "evCleanOn";
					break;
				case 0x1032:
					paramName = "evIdacMin";
					break;
				case 0x1033:
					paramName = "evIdacMax";
					break;
				case 0x1034:
					paramName = "evDac";
					break;
				case 0x1035:
					paramName = "evDacType";
					break;
				case 0x1036:
					paramName = "evKsg";
					break;
				case 0x1037:
					paramName = "evTypeCalc";
					break;
				case 0x2000:
					paramName = "evArchRecord";
					break;
				case 0x2001:
					paramName = "evIntRecord";
					break;
				case 0x2100:
					paramName = "evInfoRec";
					break;
				case 0x2101:
					paramName = "evReadInfoBDT";
					break;
				case 0x2102:
					paramName = "evReadInfoEDT";
					break;
				case 0x2200:
					paramName = "evEventRec";
					break;
				case 0x2300:
					paramName = "Новый заводской номер";
					break;
				case 0x2301:
					paramName = "evIPAddrBootPr";
					break;
				case 0x2302:
					paramName = "evIPPortBootPr";
					break;
				case 0x2303:
					paramName = "evIPAddrBootRes";
					break;
				case 0x2304:
					paramName = "evIPPortBootRes";
					break;
				case 0x2305:
					paramName = "evAPName";
					break;
				case 0x2306:
					paramName = "evUserName";
					break;
				case 0x2307:
					paramName = "evUserPass";
					break;
				case 0x2308:
					paramName = "evIntervalSize";
					break;
				case 0x2309:
					paramName = "Коэфф. сжимаемости: константа";
					break;
				case 0x3000:
					paramName = "Метод расчёта Ксж";
					break;
				case 0x3001:
					paramName = "Плотность при С.У., кг/м³";
					break;
				case 0x3002:
					paramName = "Азот";
					break;
				case 0x3003:
					paramName = "CO2";
					break;
				case 0x3004:
					paramName = "Метан";
					break;
				case 0x3005:
					paramName = "Этан";
					break;
				case 0x3006:
					paramName = "Пропан ";
					break;
				case 0x3007:
					paramName = "н-Бутан";
					break;
				case 0x3008:
					paramName = "Изобутан";
					break;
				case 0x3009:
					paramName = "н-Пентан";
					break;
				case 0x300A:
					paramName = "Изопентан";
					break;
				case 0x300B:
					paramName = "н-Гексан";
					break;
				case 0x300C:
					paramName = "н-Гептан";
					break;
				case 0x300D:
					paramName = "н-Октан";
					break;
				case 0x300E:
					paramName = "н-Нонан";
					break;
				case 0x300F:
					paramName = "н-Декан";
					break;
				case 0x3010:
					paramName = "Водород";
					break;
				case 0x3011:
					paramName = "Кислород";
					break;
				case 0x3012:
					paramName = "Монооксид углерода";
					break;
				case 0x3013:
					paramName = "Вода ";
					break;
				case 0x3014:
					paramName = "Сероводород";
					break;
				case 0x3015:
					paramName = "Гелий";
					break;
				case 0x3016:
					paramName = "Аргон";
					break;
				case 0x3017:
					paramName = "Компонент 22";
					break;
				case 0x3018:
					paramName = "Компонент 23";
					break;
				case 0x3019:
					paramName = "Компонент 24";
					break;
				case 0x301A:
					paramName = "Компонент 25";
					break;
				case 0x301B:
					paramName = "Компонент 26";
					break;
				case 0x301C:
					paramName = "Компонент 27";
					break;
				case 0x301D:
					paramName = "Компонент 28";
					break;
				case 0x301E:
					paramName = "Компонент 29";
					break;
				case 0x301F:
					paramName = "Компонент 30";
					break;
				case 0x3020:
					paramName = "Компонент 31";
					break;
				case 0x3021:
					paramName = "Компонент 32";
					break;
				case 0x3022:
					paramName = "Компонент 33";
					break;
				case 0x3023:
					paramName = "Компонент 34";
					break;
				case 0x3024:
					paramName = "Компонент 35";
					break;
				case 0x3025:
					paramName = "Компонент 36";
					break;
				case 0x3026:
					paramName = "Компонент 37";
					break;
				case 0x3027:
					paramName = "Компонент 38";
					break;
				case 0x3028:
					paramName = "Компонент 39";
					break;
				case 0x3029:
					paramName = "Компонент 40";
					break;
				case 0x302A:
					paramName = "Компонент 41";
					break;
				case 0x302B:
					paramName = "Компонент 42";
					break;
				case 0x302C:
					paramName = "Компонент 43";
					break;
				case 0x302D:
					paramName = "Компонент 44";
					break;
				case 0x302E:
					paramName = "Компонент 45";
					break;
				case 0x302F:
					paramName = "Компонент 46";
					break;
				case 0x3030:
					paramName = "Компонент 47";
					break;
				case 0x3031:
					paramName = "Компонент 48";
					break;
				case 0x3032:
					paramName = "Компонент 49";
					break;
				case 0x3033:
					paramName = "Компонент 50";
					break;
				case 0x3034:
					paramName = "Компонент 51";
					break;
				case 0x3035:
					paramName = "Компонент 52";
					break;
				case 0x3036:
					paramName = "Компонент 53";
					break;
				case 0x3037:
					paramName = "Компонент 54";
					break;
				case 0x3038:
					paramName = "Компонент 55";
					break;
				case 0x3039:
					paramName = "Компонент 56";
					break;
				case 0x303A:
					paramName = "Компонент 57";
					break;
				case 0x303B:
					paramName = "Компонент 58";
					break;
				case 0x303C:
					paramName = "Компонент 59";
					break;
				case 0x303D:
					paramName = "Компонент 60";
					break;
				case 0x303E:
					paramName = "Компонент 61";
					break;
				case 0x303F:
					paramName = "Компонент 62";
					break;
				case 0x3040:
					paramName = "Компонент 63";
					break;
				case 0x3041:
					paramName = "Сумма долей компонент смеси";
					break;

				default:
					paramName = "Неизвестный параметр. Код " + paramCode;
					break;
			}
			return paramName;
		}

		/// <summary>
		/// Formats up to dataSize bytes of rawData by type code: 0 signed, 1 unsigned, 2 and 3
		/// floating point, 4 text, 10 date/time. Returns null for size 0; a type and size it cannot
		/// format keeps the unknown-type text with the hex bytes.
		/// </summary>
		private static string GetParamValueByTypeFromRAWData(int paramId, int typeCode, int dataSize, byte[] rawData)
		{
			if (dataSize == 0)
			{
				return null;
			}

			// Clamps the size to the buffer; the caller always passes 20 bytes, so a larger size
			// is cut to 20.
			if (dataSize > rawData.Length)
			{
				dataSize = rawData.Length;
			}
			Convert8BytesBlock block = new Convert8BytesBlock();

			// BitConverter.ToString gives dash-separated hex, so bytes 0x12, 0x34 appear as
			// "0x12-34".
			string valueStr = "Неизвестный тип данных: код " + typeCode + ", данные 0x" + BitConverter.ToString(rawData, 0, dataSize);

			switch (typeCode)
			{
				case 0:
					// Sizes 1, 2, 4 and 8 go through the typed fields of Convert8BytesBlock. Other
					// sizes up to 8 fall to the default case and are read unsigned, and sizes over
					// 8 keep the unknown text.
					if (dataSize <= 8)
					{
						ulong ull_v = 0;
						switch (dataSize)
						{
							case 1:
								block.Byte0 = rawData[0];
								valueStr = block.SignedByte0.ToString();
								break;
							case 2:
								block.Byte0 = rawData[0];
								block.Byte1 = rawData[1];
								valueStr = block.SignedWord0.ToString();
								break;
							case 4:
								block.Byte0 = rawData[0];
								block.Byte1 = rawData[1];
								block.Byte2 = rawData[2];
								block.Byte3 = rawData[3];
								valueStr = block.SignedDWord0.ToString();
								break;
							case 8:
								block.Byte0 = rawData[0];
								block.Byte1 = rawData[1];
								block.Byte2 = rawData[2];
								block.Byte3 = rawData[3];
								block.Byte4 = rawData[4];
								block.Byte5 = rawData[5];
								block.Byte6 = rawData[6];
								block.Byte7 = rawData[7];
								valueStr = block.SignedQWord0.ToString();
								break;
							default:
								// Builds the value from the last byte down, so rawData[0] is the
								// least significant: bytes 0x34, 0x12, 0x01 give 0x011234 = 70196.
								for (int byteInd = dataSize - 1; byteInd >= 0; byteInd--)
								{
									ull_v = (ull_v << 8) | rawData[byteInd];
								}
								valueStr = ull_v.ToString();
								break;
						}
					}
					break;
				case 1:
					if (dataSize <= 8)
					{
						ulong ull_v = 0;
						// Uses the same little-endian assembly, so bytes 0x34, 0x12 give 4660.
						for (int byteInd = dataSize - 1; byteInd >= 0; byteInd--)
						{
							ull_v = (ull_v << 8) | rawData[byteInd];
						}
						valueStr = ull_v.ToString();

						// For parameter 0x3000, values 0–2 are shown by method name; values of 3
						// and above stay numeric.
						if (paramId == 0x3000)//Метод расчёта Ксж
						{
							if (ull_v <= 2)
							{
								switch (ull_v)
								{
									case 0://Ксж=CONST
										valueStr = "Ксж=CONST";
										break;
									case 1://GERG-91 mod
										valueStr = "GERG-91 mod";
										break;
									case 2://ВНИЦ СМВ
										valueStr = "ВНИЦ СМВ";
										break;
								}
							}
						}
					}
					break;
				case 2:
				case 3:
					// Size 4 is read as a float and size 8 as a double; other sizes keep the
					// unknown text.
					if (dataSize == 4)
					{
						block.Byte0 = rawData[0];
						block.Byte1 = rawData[1];
						block.Byte2 = rawData[2];
						block.Byte3 = rawData[3];
						valueStr = block.Float0.ToString();
					}
					if (dataSize == 8)
					{
						block.Byte0 = rawData[0];
						block.Byte1 = rawData[1];
						block.Byte2 = rawData[2];
						block.Byte3 = rawData[3];
						block.Byte4 = rawData[4];
						block.Byte5 = rawData[5];
						block.Byte6 = rawData[6];
						block.Byte7 = rawData[7];
						valueStr = block.Double0.ToString();
					}
					break;
				case 4://Строка
					{
						// Decodes dataSize bytes as text in code page 1251.
						valueStr = System.Text.Encoding.GetEncoding(1251).GetString(rawData, 0, dataSize);
					}
					break;
				case 10://Дата/время
					// Only 7-byte values are formatted. Bytes 4 and 5 become two-digit fields,
					// 2000 + byte 6 the four-digit year, and bytes 2 and 1 the time; bytes 0 and 3
					// are not shown. For example, byte 6 = 18 prints 2018.
					if (dataSize == 7)
					{
						valueStr = string.Format("{0:D2}.{1:D2}.{2:D4} {3:D2}:{4:D2}", rawData[4], rawData[5], 2000 + rawData[6], rawData[2], rawData[1]);
					}
					break;
				// Types 11–15 fall through with the unknown text.
				case 11:
					break;
				case 12:
					break;
				case 13:
					break;
				case 14:
					break;
				case 15:
					break;
			}
			return valueStr;
		}

		/// <summary>
		/// Each summary property returns null until its variable reports IsLoaded.
		/// </summary>
		public uint? SEAI_QuantityOfRecords
		{
			get
			{
				if (!m_SEA_QuantityOfRecordsVar.IsLoaded)
					return null;
				return (uint)m_SEA_QuantityOfRecordsVar.GetAsUInt64_Raw;
			}
		}

		public DateTime? SEAI_FirstRecordDateTime
		{
			get
			{
				if (!m_SEA_FirstRecordDateTimeVar.IsLoaded)
					return null;
				return m_SEA_FirstRecordDateTimeVar.VariableValue;
			}
		}

		public DateTime? SEAI_LastRecordDateTime
		{
			get
			{
				if (!m_SEA_LastRecordDateTimeVar.IsLoaded)
					return null;
				return m_SEA_LastRecordDateTimeVar.VariableValue;
			}
		}

		/// <summary>
		/// Index of the record actually returned, from 0x2200; null until step 2 has loaded it.
		/// </summary>
		public uint? RER_IndexOfRecord
		{
			get
			{
				if (!m_IndexOfReadedRecordVar.IsLoaded)
					return null;
				return (uint)m_IndexOfReadedRecordVar.GetAsUInt64_Raw;
			}
		}

		public DateTime? RER_RecordDateTime
		{
			get
			{
				if (!m_RER_RecordDateTimeVar.IsLoaded)
					return null;
				return m_RER_RecordDateTimeVar.VariableValue;
			}
		}

		/// <summary>
		/// Event and parameter names are looked up only once their code registers are loaded;
		/// before that they are null.
		/// </summary>
		public string RER_EventString
		{
			get
			{
				if (!m_RER_EventCodeVar.IsLoaded)
					return null;
				return GetEventStrByCode(m_RER_EventCodeVar.GetAsInt32);
			}
		}

		public string RER_ParamName
		{
			get
			{
				if (!m_RER_ParamCodeVar.IsLoaded)
					return null;
				return GetParamNameByCode(m_RER_ParamCodeVar.GetAsInt32);
			}
		}

		/// <summary>
		/// Needs the type, the size and the byte copy built after a successful step 2; the
		/// parameter code is passed as read.
		/// </summary>
		public string RER_ParamValue
		{
			get
			{
				if (m_RER_ParamTypeVar.IsLoaded &&
					m_RER_ParamDataSizeVar.IsLoaded &&
					this.m_EventParamValueData != null)
				{
					return GetParamValueByTypeFromRAWData(m_RER_ParamCodeVar.GetAsInt32, m_RER_ParamTypeVar.GetAsInt32, m_RER_ParamDataSizeVar.GetAsInt32, m_EventParamValueData);
				}
				return null;
			}
		}

		/// <summary>
		/// 20-byte copy of the ten data registers, filled in step 2 of ProcessAnswer.
		/// </summary>
		byte[] m_EventParamValueData = null;

		/// <summary>
		/// Up to three failures per step, or two once a ProtocolException occurs.
		/// </summary>
		private readonly int m_MaxRetriesHPTr = 3;
		/// <summary>
		/// Without prevTask the task creates the summary group and is the first record. With
		/// prevTask it reuses that task's summary group and variables, so the record count read
		/// once serves the whole chain.
		/// </summary>
		public MyHPTask_ReadSingleEventRecord_Impl(
				SlaveDevice_v3 src,
				MyHPTask_ReadSingleEventRecord_Impl prevTask,
				DateTime _RequestedRecordDateTime,
				uint? recNumber,
				TransactionBeginEventDLG trBeginCallback,
				TransactionDoneEventDLG trDoneCallback)
			: base(src, null, trBeginCallback, trDoneCallback)
		{
			this.IsFirstRecord = prevTask == null;
			this.TaskMaxTimeToLife_Sec = 15;
			this.m_RequestedRecordDateTime = _RequestedRecordDateTime;
			this.m_RequestedRecordNumber = recNumber;

			if (prevTask == null)
			{
				m_SummaryEventArchInfo = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 1);
				m_SummaryEventArchInfo.AddVariable(m_SEA_QuantityOfRecordsVar = new SlaveVar_Integer(0x2100u, S_UInt32Type, S_BytesOrder32, "Кол-во записей", null, null));
				m_SummaryEventArchInfo.AddVariable(m_SEA_FirstRecordDateTimeVar = new SlaveVar_DateTime(0x2102u, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время первой записи"));
				m_SummaryEventArchInfo.AddVariable(m_SEA_LastRecordDateTimeVar = new SlaveVar_DateTime(0x2109u, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время последней записи"));
			}
			else
			{
				m_SummaryEventArchInfo = prevTask.m_SummaryEventArchInfo;
				m_SEA_QuantityOfRecordsVar = prevTask.m_SEA_QuantityOfRecordsVar;
				m_SEA_FirstRecordDateTimeVar = prevTask.m_SEA_FirstRecordDateTimeVar;
				m_SEA_LastRecordDateTimeVar = prevTask.m_SEA_LastRecordDateTimeVar;
			}

			// Writable index register at 0x32200 that selects which record step 2 reads.
			m_IndexOfRequestingRecordVar = new SlaveVar_Integer(0x32200u, S_UInt32Type, S_BytesOrder32, "Номер события", null, null);
			m_IndexOfRequestingRecordVar.SetReadWriteAccess(true, true);
			m_IndexOfRequestingRecordVar.CellStoreType = SegmentCellType.Word;

			// Record block: index at 0x2200, date/time at 0x2202, event code 0x2209, parameter
			// type 0x220A, code 0x220B, byte count 0x220C, ten data registers 0x220D–0x2216 and a
			// final field at 0x2217.
			m_ReadedEventRecord = new GroupOfVariables(SegmentCellType.Word, (ushort)3, 2);
			m_ReadedEventRecord.AddVariable(m_IndexOfReadedRecordVar = new SlaveVar_Integer(0x2200u, S_UInt32Type, S_BytesOrder32, "Номер события", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_RecordDateTimeVar = new SlaveVar_DateTime(0x2202u, SlaveVar_DateTime.ValueTypes.DT_AKO, m_InitOptions_Reg, "Дата/время записи"));
			m_ReadedEventRecord.AddVariable(m_RER_EventCodeVar = new SlaveVar_Integer(0x2209u, S_UInt16Type, S_BytesOrder16, "Код события", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamTypeVar = new SlaveVar_Integer(0x220Au, S_UInt16Type, S_BytesOrder16, "Тип параметра", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamCodeVar = new SlaveVar_Integer(0x220Bu, S_UInt16Type, S_BytesOrder16, "Код параметра", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamDataSizeVar = new SlaveVar_Integer(0x220Cu, S_UInt16Type, S_BytesOrder16, "Кол-во байт данных", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData1Var = new SlaveVar_Integer(0x220Du, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData2Var = new SlaveVar_Integer(0x220Eu, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData3Var = new SlaveVar_Integer(0x220Fu, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData4Var = new SlaveVar_Integer(0x2210u, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData5Var = new SlaveVar_Integer(0x2211u, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData6Var = new SlaveVar_Integer(0x2212u, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData7Var = new SlaveVar_Integer(0x2213u, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData8Var = new SlaveVar_Integer(0x2214u, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData9Var = new SlaveVar_Integer(0x2215u, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(m_RER_ParamData10Var = new SlaveVar_Integer(0x2216u, S_UInt16Type, S_BytesOrder16, "Данные", null, null));
			m_ReadedEventRecord.AddVariable(new SlaveVar_Integer(0x2217u, S_UInt16Type, S_BytesOrder16, "Разграничение доступа к архивной информации", null, null));
		}
		/// <summary>
		/// Constructor for the next record in a chain; device and callbacks come from prevTask.
		/// </summary>
		public MyHPTask_ReadSingleEventRecord_Impl(MyHPTask_ReadSingleEventRecord_Impl prevTask, DateTime _RequestedRecordDateTime, uint? recNumber)
			: this(prevTask.TaskSource, prevTask, _RequestedRecordDateTime, recNumber, prevTask.Callback_TransactionBegin, prevTask.Callback_TransactionDone)
		{
		}


		/// <summary>
		/// Builds the frame for the current step and returns 0 if building failed.
		/// </summary>
		public override int WriteCommandToSndBuf(long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
		{
			int trNumber = _trNumber;
			trDescr = null;
			var numBytes = 0;
			_FirstAnswerBlockSize = 0;

			// A negative step number is treated as step 0.
			if (trNumber < 0)
				trNumber = 0;

			_MaxWaitAnswer_MS = this.TaskSource.IOTimings.MaxWaitAnswer_MS;
			bool res = false;
			// The skip to step 1 changes only the local copy; ProcessAnswer repeats the same
			// check, so both sides treat the exchange as step 1.
			if (trNumber == 0)
			{
				if (this.m_SummaryEventArchInfo.IsLoaded)
				{
					trNumber++;
				}
			}
			switch (trNumber)
			{
				case 0:
					// The 2000 ms and 1500 ms timeouts are set before building, so the builder may
					// still change them; the 6000 ms of step 2 is set afterwards and always wins.
					_MaxWaitAnswer_MS = 2000;
					res = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref numBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_SummaryEventArchInfo);
					trDescr = "Запрос сведений об архиве событий...";
					break;
				case 1:
					_MaxWaitAnswer_MS = 1500;

					if (this.m_RequestedRecordNumber != null)
					{
						numBytes = TaskSource.MakeADU_WriteVariable(m_IndexOfRequestingRecordVar, this.m_RequestedRecordNumber.Value, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
						trDescr = string.Format("Запись номера запрашиваемой записи ({0})...", this.m_RequestedRecordNumber);
						res = numBytes != 0;
					}
					else
					{
						// Without a requested number, the index written is the record count from
						// the summary, e.g. a count of 57 requests index 57.
						numBytes = TaskSource.MakeADU_WriteVariable(m_IndexOfRequestingRecordVar, (uint)m_SEA_QuantityOfRecordsVar.GetAsUInt64_Raw, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);
						trDescr = string.Format("Запись номера последней записи ({0})...", m_SEA_QuantityOfRecordsVar.GetAsUInt64_Raw);
						res = numBytes != 0;
					}
					break;
				case 2:
					res = TaskSource.MakeADU_ForUpdateObject(globalTickMS, sndBuf, ref numBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize, m_ReadedEventRecord);
					_MaxWaitAnswer_MS = 6000;
					trDescr = "Запрос сведений...";
					break;
			}
			if (!res)
			{
				return 0;
			}
			return numBytes;
		}

		public override TransactionResult ProcessAnswer(
				long globalTickMS,
				ref int newTrNumber,
				byte[] sndBuf,
				int sendedBytes,
				byte[] rcvBuf,
				int receivedBytes
			)
		{
			TransactionResult taskResult = TransactionResult.Undefined;

			if (receivedBytes == 0)
				taskResult = TransactionResult.NoAnswer;

			// Mirrors the skip in WriteCommandToSndBuf. It runs before parsing, so a summary
			// loaded by this very answer is still parsed as step 0.
			if (newTrNumber == 0)
			{
				if (this.m_SummaryEventArchInfo.IsLoaded)
				{
					newTrNumber++;
				}
			}
			switch (newTrNumber)
			{
				case 0:
					taskResult = TaskSource.LoadDataFromBuf_TSAFE(m_SummaryEventArchInfo, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
					break;
				case 1:
					// Step 1 parses the device's reply to the index write.
					taskResult = TaskSource.LoadDataFromBuf_TSAFE(m_IndexOfRequestingRecordVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
					break;
				case 2:
					taskResult = TaskSource.LoadDataFromBuf_TSAFE(m_ReadedEventRecord, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

					if (taskResult == TransactionResult.Done)
					{
						// Data registers are copied in reverse: index 0 gets the low byte of the
						// tenth data register and index 19 the high byte of the first. For
						// example, a tenth register of 0x1234 gives [0] = 0x34 and [1] = 0x12.
						this.m_EventParamValueData = new byte[20];

						this.m_EventParamValueData[19] = (byte)(this.m_RER_ParamData1Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[18] = (byte)(this.m_RER_ParamData1Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[17] = (byte)(this.m_RER_ParamData2Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[16] = (byte)(this.m_RER_ParamData2Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[15] = (byte)(this.m_RER_ParamData3Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[14] = (byte)(this.m_RER_ParamData3Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[13] = (byte)(this.m_RER_ParamData4Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[12] = (byte)(this.m_RER_ParamData4Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[11] = (byte)(this.m_RER_ParamData5Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[10] = (byte)(this.m_RER_ParamData5Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[9] = (byte)(this.m_RER_ParamData6Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[8] = (byte)(this.m_RER_ParamData6Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[7] = (byte)(this.m_RER_ParamData7Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[6] = (byte)(this.m_RER_ParamData7Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[5] = (byte)(this.m_RER_ParamData8Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[4] = (byte)(this.m_RER_ParamData8Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[3] = (byte)(this.m_RER_ParamData9Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[2] = (byte)(this.m_RER_ParamData9Var.GetAsInt32 & 0xFF);
						this.m_EventParamValueData[1] = (byte)(this.m_RER_ParamData10Var.GetAsInt32 >> 8);
						this.m_EventParamValueData[0] = (byte)(this.m_RER_ParamData10Var.GetAsInt32 & 0xFF);

					}
					break;
			}
			// Done moves to the next step, or ends with -1 after step 2. Other results except
			// Undefined count as failures. With a limit of 3, a ProtocolException ends the task
			// once two failures are counted, and any other failure once three are.
			if (taskResult == TransactionResult.Done)
			{
				this.m_retryCnt = 0;
				if (newTrNumber == 2)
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
				if (taskResult != TransactionResult.Undefined)
				{
					this.m_retryCnt++;
					if (this.m_retryCnt >= m_MaxRetriesHPTr || (taskResult == TransactionResult.ProtocolException && this.m_retryCnt > 1))
					{
						newTrNumber = -1;
					}
				}
			}
			return taskResult;
		}
	}
	#endregion Журнал событий
}
}
