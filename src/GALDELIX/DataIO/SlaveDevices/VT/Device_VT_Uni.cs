/*
 * Models a Modbus terminal that serves three sets of primary-device settings. It declares the
 * terminal's and the primary devices' setting registers, a 16/32-bit number variable type, and the
 * high-priority tasks that flash firmware, read event journals and read data-archive records.
 * LoadVersion_2015 fills the device fields, and HPTask_ReadDataArchiveInfo_VT_Uni later reads them
 * and turns the state-flag bits into per-channel archive settings. Event reading runs two ways.
 * One is a chain of single-record tasks, each asking for the next record number. The other is a
 * date-range query whose stored counts seed batched record tasks. Every task follows the same
 * cycle: WriteCommandToSndBuf builds the request for the current transaction number, then
 * ProcessAnswer loads the reply and sets the next number, or -1 to stop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.VT {
	/// <summary>
	/// Device class for the terminal. Its settings variables exist only after LoadVersion_2015 has
	/// run, and Clear drops them again. The nested tasks reach these fields by casting TaskSource
	/// back to Device_VT_Uni, so they work only when the task source is this type.
	/// </summary>
	internal class Device_VT_Uni : SlaveDevice_UniModbus {
		internal const int C_VER_1_00 = 170503;

		/// <summary>
		/// Settings group for the terminal's own registers in the 0x31000 block. LoadVersion_2015
		/// builds it and adds it to GroupsOfVariables.
		/// </summary>
		protected GroupOfVariables m_GrpOfVars_Settings_Terminal;
		/// <summary>
		/// Settings group for the 0x31100 block: network addresses, serial numbers, contract hours
		/// and days, and control registers of ПП-1 to ПП-3.
		/// </summary>
		protected GroupOfVariables m_GrpOfVars_Settings_BP20Device;

		/// <summary>
		/// MyHPTask_ReadDataArchRecordImpl compares variable names to this exact string to find the
		/// archive-flags variable among the record variables. If either side is renamed, the flags
		/// are no longer found and the m³ handling stops taking effect.
		/// </summary>
		protected static readonly string C_ArchiveFlags = "Флаги архива";

		protected static readonly string VolumePrecisionStr = "N3";
		protected static readonly string MassPrecisionStr = null;

		/// <summary>
		/// MyHPTask_ReadDataArchRecordImpl compares these unit strings with each record variable's
		/// MeasUnitStr. A match marks the integer values that are formatted without their rescaler
		/// while archive flag 0x8000 is set.
		/// </summary>
		protected static readonly string measUnitVolume_m3 = "м³";
		protected static readonly string measUnitMass_kg = "кг";
		protected static readonly string nsTimeMeasUnitStr = "cек";

		/// <summary>
		/// Bit-name tables with one slot per bit of a 16-bit flag word. The constructor fills two
		/// entries of the flags table, and a null entry means the bit has no text.
		/// </summary>
		protected string[] m_ArchiveAlarmCodesBitsImpl;
		protected string[] m_ArchiveEventCodesBitsImpl;
		protected string[] m_ArchiveFlagsCodesBitsImpl;

		/// <summary>
		/// Supply the bit names for NS and alarm journal events in FillRecordInfo. While one of
		/// them is null, GetTextForFlagsVariable shows the bit mask in hex instead.
		/// </summary>
		protected SlaveVar_Flags m_Cv_AlarmCode;
		protected SlaveVar_Flags m_Cv_AlarmsAndWarnings;
		/// <summary>
		/// Terminal serial number: UInt32 over two registers starting at 0x31001.
		/// </summary>
		protected SlaveVar_Integer WorkNumber;
		protected SlaveVar_Integer Funlight_Active_Time;
		protected SlaveVar_Integer Display_Active_Time;
		protected SlaveVar_Integer Splash_Active_Time;
		protected SlaveVar_Enums Device_AddDelay_For_interface_1;
		protected SlaveVar_Enums Device_AddDelay_For_interface_2;

		/// <summary>
		/// 16-bit state mask of the primary devices. The settings group names bits 0-8.
		/// HPTask_ReadDataArchiveInfo_VT_Uni also reads bits 6-8 as channel presence and bits 9-11
		/// as the flag for daily archives kept in m³.
		/// </summary>
		public SlaveVar_Flags StateFlags;
		public SlaveVar_Integer ispSettings_addr_1;
		public SlaveVar_Integer ispSettings_addr_2;
		public SlaveVar_Integer ispSettings_addr_3;
		/// <summary>
		/// Serial numbers use WorkNumberVariable so that a marker value is formatted as the no-data
		/// text rather than as a number.
		/// </summary>
		public WorkNumberVariable ispSettings_sern_1;
		public WorkNumberVariable ispSettings_sern_2;
		public WorkNumberVariable ispSettings_sern_3;
		public WorkNumberVariable ispSettings_contractH1;
		public WorkNumberVariable ispSettings_contractH2;
		public WorkNumberVariable ispSettings_contractH3;
		/// <summary>
		/// UInt16 views of the same registers as ispSettings_contractH1..3. They are left out of
		/// every settings group, and HPTask_ReadDataArchiveInfo_VT_Uni reads them to fill the
		/// contract hour of each channel.
		/// </summary>
		public SlaveVar_Integer ispSettings_contractH1_I16;
		public SlaveVar_Integer ispSettings_contractH2_I16;
		public SlaveVar_Integer ispSettings_contractH3_I16;
		public WorkNumberVariable ispSettings_contractD1;
		public WorkNumberVariable ispSettings_contractD2;
		public WorkNumberVariable ispSettings_contractD3;
		/// <summary>
		/// Control registers are UInt32 over two registers each. The "X8" format passed at creation
		/// shows them as eight hex digits.
		/// </summary>
		protected SlaveVar_Integer ispSettings_CtrlReg_1;
		protected SlaveVar_Integer ispSettings_CtrlReg_2;
		protected SlaveVar_Integer ispSettings_CtrlReg_3;
		protected SlaveVar_Integer ispSettings_CtrlRegTechno_1;
		protected SlaveVar_Integer ispSettings_CtrlRegTechno_2;
		protected SlaveVar_Integer ispSettings_CtrlRegTechno_3;

		public ASlaveVariable writeParamsPasswordVar;

		/// <summary>
		/// Short aliases for the value types used when the register variables are created.
		/// </summary>
		internal static readonly SlaveVar_Integer.ValueTypes S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;
		internal static readonly SlaveVar_Integer.ValueTypes S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
		internal static readonly SlaveVar_Float.ValueTypes S_Float32Type = SlaveVar_Float.ValueTypes.Float32;

		/// <summary>
		/// Layout shared by every register variable here: word cells, and big-endian order for 2-,
		/// 4- and 8-byte values. A 32-bit 0x12345678 therefore travels as 12 34 56 78.
		/// </summary>
		protected static readonly SlaveVariableInitOptions m_InitOptions_Reg = new SlaveVariableInitOptions(
			SegmentCellType.Word,
			BytesOrder.BE2_21,
			BytesOrder.BE4_4321,
			BytesOrder.BE8_87654321 );

		/// <summary>
		/// Unsigned 16- or 32-bit register value kept in a Convert8BytesBlock. A marker value means
		/// no data: 0xFF in Word0 for 2-byte data, uint.MaxValue in DWord0 for 4-byte data. It
		/// can't be set from text, only from a WorkNumberVariable, a Convert8BytesBlock or a uint.
		/// </summary>
		[IsSlaveVariableType( VarTypeGroupsEnum.Other, "Зав. номер для ВТ" )]
		internal class WorkNumberVariable : ASlaveVariable {
			/// <summary>
			/// Raw value. For 2-byte data only Word0 is read back, and for 4-byte data only DWord0.
			/// </summary>
			public Convert8BytesBlock VariableValue;
			/// <summary>
			/// Reported by DataTypeStr, so the type text is VT16 or VT32.
			/// </summary>
			public ValueTypes ValueType = ValueTypes.VT32;

			/// <summary>
			/// The enum value doubles as the bit count passed to the base, masked to its low byte:
			/// VT16 gives 16 bits and VT32 gives 32. All other methods branch on the resulting
			/// DataSize of 2 or 4.
			/// </summary>
			public WorkNumberVariable( uint _PackedByteAddress, ValueTypes valueType, string _Name )
				: base( SegmentCellType.Word, _PackedByteAddress, (uint)valueType & 0xFFU, _Name, null, null ) {
				ValueType = valueType;
			}
			/// <summary>
			/// Производит глубокое копирование переменной (Кроме собственно значения)
			/// </summary>
			/// <param name="src"></param>
			public WorkNumberVariable( WorkNumberVariable src )
				: base( src.CellStoreType, src.LinearBeginAddress, src.QuantityOfBits,
						string.IsNullOrEmpty( src.Name ) ? null : string.Copy( src.Name ),
						string.IsNullOrEmpty( src.MeasUnitStr ) ? null : string.Copy( src.MeasUnitStr ),
						string.IsNullOrEmpty( src.FormatStr ) ? null : string.Copy( src.FormatStr ) ) {
				// Copies the type, update options and limits. VariableValue is not copied, so the
				// copy has to be loaded again before it shows a value.
				ValueType = src.ValueType;
				AutoUpdateOptions = src.AutoUpdateOptions;
				SetMaxMinAndDefault( src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr );
			}
			// Using in generate group of modbus variables objects
			public override ASlaveVariable GetVariableCopy() {
				return new WorkNumberVariable( this );
			}
			/// <summary>
			/// Returns the Convert8BytesBlock boxed, or null before a successful load, so callers
			/// must test for null before unboxing.
			/// </summary>
			public override object GetValueObj() {
				object res = null;
				if ( IsLoaded ) { res = VariableValue; }
				return res;
			}
			/// <summary>
			/// A loaded 4-byte value of 0x0001E240 gives "123456", while 0xFFFFFFFF gives the
			/// no-data text. For 2-byte data, Word0 = 0x00FF gives the no-data text. An unloaded
			/// variable gives null.
			/// </summary>
			public override string GetFormattedValue() {
				string res = null;
				if ( IsLoaded ) {
					if ( DataSize == 2 ) {
						res = VariableValue.Word0 == 0xFF ? "Нет данных" : VariableValue.Word0.ToString();
					} else
						res = VariableValue.DWord0 == uint.MaxValue ? "Нет данных" : VariableValue.DWord0.ToString();
				}
				return res;
			}
			/// <summary>
			/// Applies the same marker test as GetFormattedValue but returns a bool. It also
			/// returns false while nothing is loaded, so a false result doesn't tell an unread
			/// variable apart from one that holds no data.
			/// </summary>
			public bool ValueIsValid() {
				bool res = false;
				if ( IsLoaded ) {
					if ( DataSize == 2 ) {
						res = VariableValue.Word0 != 0xFF;
					} else
						res = VariableValue.DWord0 != uint.MaxValue;
				}
				return res;
			}
			/// <summary>
			/// Text input is always rejected, so these variables can't be edited from their
			/// formatted string. Writes have to go through TryLoadValueAndWriteToBuf with a typed
			/// value.
			/// </summary>
			public override bool TryLoadFormattedValueAndWriteToBuf( string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull ) {
				valueObj_IfBufIsNull = null;
				return false;
			}

			/// <summary>
			/// Writes DataSize bytes big-endian at dataOffset. It accepts another
			/// WorkNumberVariable (its stored value), a Convert8BytesBlock or a boxed uint. For
			/// those types it returns true even when buf is null or too short, in which case
			/// nothing is written. An int, ushort or any other type returns false.
			/// </summary>
			public override bool TryLoadValueAndWriteToBuf( object _Value, byte[] buf, int dataOffset ) {
				bool res = false;
				if ( _Value is WorkNumberVariable ) {
					res = true;
					WorkNumberVariable val = (WorkNumberVariable)_Value;
					if ( ( buf != null ) && ( ( dataOffset + DataSize ) <= buf.Length ) ) {
						if ( DataSize == 2 ) { val.VariableValue.WriteBytes_2( buf, dataOffset, BytesOrder.BE2_21 ); }
						if ( DataSize == 4 ) { val.VariableValue.WriteBytes_4( buf, dataOffset, BytesOrder.BE4_4321 ); }
					}
				}
				if ( _Value is Convert8BytesBlock ) {
					res = true;
					Convert8BytesBlock val = (Convert8BytesBlock)_Value;
					if ( ( buf != null ) && ( ( dataOffset + DataSize ) <= buf.Length ) ) {
						if ( DataSize == 4 ) { val.WriteBytes_4( buf, dataOffset, BytesOrder.BE4_4321 ); }
						if ( DataSize == 2 ) { val.WriteBytes_2( buf, dataOffset, BytesOrder.BE2_21 ); }
					}
				}
				// The two type guards make the boxed uint the last case tried. Its value goes into
				// DWord0, so for 2-byte data only the Word0 part of that block is written.
				if ( !( _Value is WorkNumberVariable ) && !( _Value is Convert8BytesBlock ) && _Value is uint ) {
					res = true;
					Convert8BytesBlock val = new Convert8BytesBlock();
					val.DWord0 = (uint)_Value;
					if ( ( buf != null ) && ( ( dataOffset + DataSize ) <= buf.Length ) ) {
						if ( DataSize == 4 ) { val.WriteBytes_4( buf, dataOffset, BytesOrder.BE4_4321 ); }
						if ( DataSize == 2 ) { val.WriteBytes_2( buf, dataOffset, BytesOrder.BE2_21 ); }
					}
				}
				return res;
			}
			/// <summary>
			/// Reads DataSize bytes big-endian at dataOffset and returns 1 for the single variable
			/// loaded. dataBlockSize is not consulted. If the buffer is too short, m_IsLoaded stays
			/// as it was, so the method returns 0 only when the variable wasn't already loaded.
			/// </summary>
			public override int LoadDataFromBuffer( byte[] buf, int dataOffset, int dataBlockSize ) {
				if ( ( dataOffset + DataSize ) <= buf.Length ) {
					if ( DataSize == 4 ) { VariableValue.LoadBytes_4( buf, dataOffset, BytesOrder.BE4_4321 ); }
					if ( DataSize == 2 ) { VariableValue.LoadBytes_2( buf, dataOffset, BytesOrder.BE2_21 ); }
					m_IsLoaded = ( ( DataSize == 2 ) || ( DataSize == 4 ) );
				}
				if ( !m_IsLoaded ) { return 0; }
				return 1;
			}
			/// <summary>
			/// No range check: any text passes, even though TryLoadFormattedValueAndWriteToBuf
			/// never accepts text.
			/// </summary>
			public override bool CheckMinMaxDiap( string fValue ) {
				return true;
			}
			public override string DataTypeStr {
				get { return ValueType.ToString(); }
			}

			/// <summary>
			/// Exports little-endian, the reverse of the register order: a loaded 0x12345678
			/// becomes 78 56 34 12. It returns the number of bytes written, or 0 when nothing is
			/// loaded.
			/// </summary>
			public override int ExportAsRAW( byte[] buf, int offset, out byte[] outData_If_BufTooSmall ) {
				int res = 0; outData_If_BufTooSmall = null;
				if ( IsLoaded ) {
					res = (int)DataSize;
					S_RedirectIfBufTooSmall( ref buf, ref offset, res, ref outData_If_BufTooSmall );
					if ( DataSize == 4 ) { VariableValue.WriteBytes_4( buf, offset, BytesOrder.LE4_1234 ); }
					if ( DataSize == 2 ) { VariableValue.WriteBytes_2( buf, offset, BytesOrder.LE2_12 ); }
				}
				return res;
			}

			/// <summary>
			/// Returns a boxed uint, the form TryLoadValueAndWriteToBuf takes, for 4-byte and 2-byte
			/// data. It returns null when dataSize does not match this variable's width.
			/// </summary>
			public override object LoadFromRAW( byte[] buf, int offset, int dataSize ) {
				object res = null;
				if ( dataSize == DataSize ) {
					Convert8BytesBlock block = new Convert8BytesBlock();
					block.LoadBytes( buf, offset, dataSize );
					if ( DataSize == 4 ) { res = block.DWord0; }
					if ( DataSize == 2 ) { res = (uint)block.Word0; }
				}
				return res;
			}

			/// <summary>
			/// Formats a foreign Convert8BytesBlock by copying its DWord0 into this variable's own
			/// VariableValue and forcing the loaded flag on just for the call. Only the flag is
			/// restored afterwards, so VariableValue keeps the copied number. Any other object
			/// gives DataFormatErrorStr when that string is set, and null otherwise.
			/// </summary>
			public override string GetFormattedValue( object valueObj ) {
				string res = null;
				if ( valueObj is Convert8BytesBlock ) {
					VariableValue.DWord0 = ( (Convert8BytesBlock)valueObj ).DWord0;
					bool oldState = IsLoaded; m_IsLoaded = true;
					res = GetFormattedValue();
					m_IsLoaded = oldState;
				} else if ( !string.IsNullOrEmpty( DataFormatErrorStr ) ) { res = DataFormatErrorStr; }
				return res;
			}
			public override bool? UseSpecialEditingControlForView {
				get { return false; }
			}
			public override System.Windows.Forms.Form GetSpecialViewAndEditingControl( bool viewOnly ) {
				return null;
			}
			/// <summary>
			/// The numeric values are bit widths; the constructor passes them on as the quantity of
			/// bits.
			/// </summary>
			public enum ValueTypes : uint {
				VT16 = 16,
				VT32 = 32
			}
		}

		/// <summary>
		/// Registers names for two archive-flag bits, 4 and 0x8000, in the 16-slot flags table and
		/// sets the default Modbus address to 77. No settings variable exists until
		/// LoadVersion_2015 runs.
		/// </summary>
		internal Device_VT_Uni( string childDeviceGuidStr, string childDeviceName, string childDeviceShortName )
			: base( childDeviceGuidStr, childDeviceName, childDeviceShortName, 20, 10, (byte?)null ) {

			m_ArchiveFlagsCodesBitsImpl = new string[16];
			m_ArchiveFlagsCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 4 )] = "Сброс счётчиков";
			// MyHPTask_ReadDataArchRecordImpl tests this same 0x8000 bit on the flags variable to
			// switch formatting of volume and mass values.
			m_ArchiveFlagsCodesBitsImpl[SlaveDevice_v3.GetFlagIndex( 0x8000 )] = "Признак ведения суточных архивов в м³";

			Address = 77;
		}
		/// <summary>
		/// Drops the references created by LoadVersion_2015 so that a later load starts from new
		/// objects. GroupsOfVariables, m_DeviceAddressConfigVarRef and the contractH*_I16 fields
		/// are not touched here.
		/// </summary>
		protected virtual void Clear() {
			WorkNumber = null;

			m_GrpOfVars_Settings_Terminal = null;
			m_GrpOfVars_Settings_BP20Device = null;

			m_Cv_AlarmCode = null;
			m_Cv_AlarmsAndWarnings = null;
			Funlight_Active_Time = null;
			Display_Active_Time = null;
			Splash_Active_Time = null;
			Device_AddDelay_For_interface_1 = null;
			Device_AddDelay_For_interface_2 = null;
			StateFlags = null;
			ispSettings_addr_1 = null;
			ispSettings_addr_2 = null;
			ispSettings_addr_3 = null;
			ispSettings_sern_1 = null;
			ispSettings_sern_2 = null;
			ispSettings_sern_3 = null;
			ispSettings_contractH1 = null;
			ispSettings_contractH2 = null;
			ispSettings_contractH3 = null;
			ispSettings_contractD1 = null;
			ispSettings_contractD2 = null;
			ispSettings_contractD3 = null;
			ispSettings_CtrlReg_1 = null;
			ispSettings_CtrlReg_2 = null;
			ispSettings_CtrlReg_3 = null;
			ispSettings_CtrlRegTechno_1 = null;
			ispSettings_CtrlRegTechno_2 = null;
			ispSettings_CtrlRegTechno_3 = null;
		}

		/// <summary>
		/// Builds the two settings groups and the stand-alone contract-hour views. The ver and
		/// swApp arguments are not consulted, so every version gets the same register map.
		/// </summary>
		protected override void LoadVersion_2015( int ver, SoftwareApplicationEnum swApp ) {

			// Names for the 16 bits of StateFlags. Bits 0-2 mean power is normal for ПП-1..3, bits
			// 3-5 that each answers commands, and bits 6-8 that its operation is allowed. Bits
			// 9-15 get no name.
			string[] codeNames = {
				"Питание ПП-1 в норме","Питание ПП-2 в норме","Питание ПП-3 в норме",
				"ПП-1 отвечает на команды","ПП-2 отвечает на команды","ПП-3 отвечает на команды",
				"Работа ПП1 разрешена","Работа ПП2 разрешена","Работа ПП3 разрешена",
				null, null, null, null, null, null, null
			};
			// Addresses are the block base plus a register offset. The UInt32 serial at +1
			// occupies +1 and +2, so the next field starts at +3. Offset +6 is left out of the
			// map.
			m_DeviceAddressConfigVarRef = new SlaveVar_Integer( 0x31000 + 0x000, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес терминала" );
			WorkNumber = new SlaveVar_Integer( 0x31000 + 0x001, S_UInt32Type, m_InitOptions_Reg, "Заводской номер терминала" );
			Funlight_Active_Time = new SlaveVar_Integer( 0x31000 + 0x003, S_UInt16Type, m_InitOptions_Reg, "Время активности подсветки", "сек" );
			Display_Active_Time = new SlaveVar_Integer( 0x31000 + 0x004, S_UInt16Type, m_InitOptions_Reg, "Время активности дисплея", "сек" );
			Splash_Active_Time = new SlaveVar_Integer( 0x31000 + 0x005, S_UInt16Type, m_InitOptions_Reg, "Время активности заставки", "сек" );
			// The two labels cover the raw values 0 and 1 of the extra 50 ms answer delay on each
			// RS485 port.
			Device_AddDelay_For_interface_1 = new SlaveVar_Enums( 0x31000 + 0x007, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Задержка 50 мс перед ответом для RS485 #1", 0, new string[] { "Отключена", "Включена" } );
			Device_AddDelay_For_interface_2 = new SlaveVar_Enums( 0x31000 + 0x008, SlaveVar_Enums.ValueTypes.E_UInt16, m_InitOptions_Reg, "Задержка 50 мс перед ответом для RS485 #2", 0, new string[] { "Отключена", "Включена" } );
			StateFlags = new SlaveVar_Flags( 0x31000 + 0x009, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, "Маска состояний первичек", codeNames );
			// Variables are added in register order, from offset 0 to offset 9 of the 0x31000
			// block.
			m_GrpOfVars_Settings_Terminal = new GroupOfVariables( m_InitOptions_Reg.CellStoreType, 3, "Настройки терминала" );
			m_GrpOfVars_Settings_Terminal.AddVariable( m_DeviceAddressConfigVarRef );
			m_GrpOfVars_Settings_Terminal.AddVariable( WorkNumber );
			m_GrpOfVars_Settings_Terminal.AddVariable( Funlight_Active_Time );
			m_GrpOfVars_Settings_Terminal.AddVariable( Display_Active_Time );
			m_GrpOfVars_Settings_Terminal.AddVariable( Splash_Active_Time );
			m_GrpOfVars_Settings_Terminal.AddVariable( Device_AddDelay_For_interface_1 );
			m_GrpOfVars_Settings_Terminal.AddVariable( Device_AddDelay_For_interface_2 );
			m_GrpOfVars_Settings_Terminal.AddVariable( StateFlags );
			// The members narrowed to read-only below are changed after this group-wide call, so
			// their own settings are the ones applied last.
			m_GrpOfVars_Settings_Terminal.SetReadWriteAccess( true, true );
			GroupsOfVariables.Add( m_GrpOfVars_Settings_Terminal );

			// StateFlags is always read-only. The terminal serial number is read-only except when
			// OnlyForProducer is set.
			StateFlags.SetReadWriteAccess( true, false );
			if ( !OnlyForProducer ) { WorkNumber.SetReadWriteAccess( true, false ); }

			// Primary-device block at 0x31100: addresses at +0..+2, serials at +3, +5 and +7 (two
			// registers each), contract hours at +9..+B, contract days at +C..+E, and control
			// registers at +F, +11 and +13 (two registers each).
			ispSettings_addr_1 = new SlaveVar_Integer( 0x31100 + 0x000, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес ПП-1" );
			ispSettings_addr_2 = new SlaveVar_Integer( 0x31100 + 0x001, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес ПП-2" );
			ispSettings_addr_3 = new SlaveVar_Integer( 0x31100 + 0x002, S_UInt16Type, m_InitOptions_Reg, "Сетевой адрес ПП-3" );
			ispSettings_sern_1 = new WorkNumberVariable( 0x31100 + 0x003, WorkNumberVariable.ValueTypes.VT32, "Заводской номер ПП-1" );
			ispSettings_sern_2 = new WorkNumberVariable( 0x31100 + 0x005, WorkNumberVariable.ValueTypes.VT32, "Заводской номер ПП-2" );
			ispSettings_sern_3 = new WorkNumberVariable( 0x31100 + 0x007, WorkNumberVariable.ValueTypes.VT32, "Заводской номер ПП-3" );
			// Contract hours and days use the VT16 form, one register each, so they show the
			// no-data text when the register holds 0xFF.
			ispSettings_contractH1 = new WorkNumberVariable( 0x31100 + 0x009, WorkNumberVariable.ValueTypes.VT16, "Расчетный час ПП-1" );
			ispSettings_contractH2 = new WorkNumberVariable( 0x31100 + 0x00A, WorkNumberVariable.ValueTypes.VT16, "Расчетный час ПП-2" );
			ispSettings_contractH3 = new WorkNumberVariable( 0x31100 + 0x00B, WorkNumberVariable.ValueTypes.VT16, "Расчетный час ПП-3" );
			// These _I16 twins share the contract-hour addresses but stay out of the group, so the
			// settings group reads and writes the WorkNumberVariable versions. Only
			// HPTask_ReadDataArchiveInfo_VT_Uni reads the twins.
			ispSettings_contractH1_I16 = new SlaveVar_Integer( 0x31100 + 0x009, S_UInt16Type, m_InitOptions_Reg, "Расчетный час ПП-1" );
			ispSettings_contractH2_I16 = new SlaveVar_Integer( 0x31100 + 0x00A, S_UInt16Type, m_InitOptions_Reg, "Расчетный час ПП-2" );
			ispSettings_contractH3_I16 = new SlaveVar_Integer( 0x31100 + 0x00B, S_UInt16Type, m_InitOptions_Reg, "Расчетный час ПП-3" );
			ispSettings_contractD1 = new WorkNumberVariable( 0x31100 + 0x00C, WorkNumberVariable.ValueTypes.VT16, "Расчетные сутки ПП-1" );
			ispSettings_contractD2 = new WorkNumberVariable( 0x31100 + 0x00D, WorkNumberVariable.ValueTypes.VT16, "Расчетные сутки ПП-2" );
			ispSettings_contractD3 = new WorkNumberVariable( 0x31100 + 0x00E, WorkNumberVariable.ValueTypes.VT16, "Расчетные сутки ПП-3" );
			ispSettings_CtrlReg_1 = new SlaveVar_Integer( 0x31100 + 0x00F, S_UInt32Type, m_InitOptions_Reg, "Регистр управления ПП-1", null, "X8" );
			ispSettings_CtrlReg_2 = new SlaveVar_Integer( 0x31100 + 0x011, S_UInt32Type, m_InitOptions_Reg, "Регистр управления ПП-2", null, "X8" );
			ispSettings_CtrlReg_3 = new SlaveVar_Integer( 0x31100 + 0x013, S_UInt32Type, m_InitOptions_Reg, "Регистр управления ПП-3", null, "X8" );
			m_GrpOfVars_Settings_BP20Device = new GroupOfVariables( m_InitOptions_Reg.CellStoreType, 3, "Настройки ПП" );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_addr_1 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_addr_2 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_addr_3 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_sern_1 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_sern_2 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_sern_3 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_contractH1 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_contractH2 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_contractH3 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_contractD1 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_contractD2 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_contractD3 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_CtrlReg_1 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_CtrlReg_2 );
			m_GrpOfVars_Settings_BP20Device.AddVariable( ispSettings_CtrlReg_3 );
			m_GrpOfVars_Settings_BP20Device.SetReadWriteAccess( true, true );
			GroupsOfVariables.Add( m_GrpOfVars_Settings_BP20Device );

			// Serial numbers of the primary devices can be read but not written from the settings
			// group.
			ispSettings_sern_1.SetReadWriteAccess( true, false );
			ispSettings_sern_2.SetReadWriteAccess( true, false );
			ispSettings_sern_3.SetReadWriteAccess( true, false );

			auto_HeaderVariables.UpdateEnabled = false;
		}

		/// <summary>
		/// Sends one firmware block as a series of sub-blocks, each in a custom function 0x30
		/// frame. Transaction 0 writes the password. Transaction 1 optionally sends the block's
		/// address, size and CRC32 so the device can accept or reject it. Transactions 2 and up
		/// each send one sub-block. m_SubBlockIdx, not the transaction number, chooses which
		/// sub-block is sent.
		/// </summary>
		public class HPTask_FirmwareBlock : HighPriorityTask {
			/// <summary>
			/// One password write, one CRC check and one transaction per sub-block. For example, a
			/// 1000-byte block with 256-byte sub-blocks gives 2 + 4 = 6.
			/// </summary>
			internal override int? MaxTransactionsCount { get { return 2 + m_SubBlocks; } }
			public readonly ushort BlockNum;
			private readonly byte[] BlockData;
			private readonly int m_SubBlocks;
			private readonly int m_SubBlockSize;
			private int m_RegsQuantity;
			readonly bool needAppendZeroByte;

			/// <summary>
			/// The device the frames are built for. If the source is another device type this is
			/// null: sub-block transactions then build nothing and return 0 bytes.
			/// </summary>
			private Device_VT_Uni m_BP20DeviceRef;
			/// <summary>
			/// Registers for the CRC check. Entries 1, 2 and 3 receive the address, size and CRC. A
			/// null array disables transaction 1.
			/// </summary>
			private SlaveVar_Integer[] m_FWLoader_Ufg_PartialReflash;

			private ASlaveVariable m_PasswordVar;
			private SubGroupWriteTask m_sgWriteTask;

			/// <summary>
			/// Zero-based index of the next sub-block to send. It advances only when a sub-block
			/// answer is Done.
			/// </summary>
			private int m_SubBlockIdx;
			/// <summary>
			/// Together with the partial-reflash registers, decides whether the CRC check of
			/// transaction 1 takes place at all.
			/// </summary>
			private bool m_SkipBlocks;

			public HPTask_FirmwareBlock( SlaveDevice_v3 slaveRef, ushort _BlockNum, byte[] _BlockData, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag
				, SlaveVar_Integer[] _FWLoader_Ufg_PartialReflash, int subblockSize, bool skipEqualBlocks )
				: base( slaveRef, tag, trBeginCallback, trDoneCallback ) {

				m_FWLoader_Ufg_PartialReflash = _FWLoader_Ufg_PartialReflash;
				m_SkipBlocks = skipEqualBlocks;

				BlockNum = _BlockNum;
				BlockData = _BlockData;
				needAppendZeroByte = ( BlockData.Length % 2 != 0 ); //нужно передать нечетное число байт (контракторы не читает последний байт)
				m_SubBlockSize = subblockSize;
				// Ceiling division: 1000 bytes in 256-byte sub-blocks gives 3 full sub-blocks plus
				// 1 partial, so 4. A subblockSize of 0 throws DivideByZeroException here.
				m_SubBlocks = ( _BlockData.Length / m_SubBlockSize ) + ( ( _BlockData.Length % m_SubBlockSize ) == 0 ? 0 : 1 );
				// An initial estimate only; the sub-block branch recomputes m_RegsQuantity from
				// each sub-block's real size. With 1000 bytes over 4 sub-blocks it gives 2 + 250/2
				// = 127.
				m_RegsQuantity = ( 2 ) + ( BlockData.Length / m_SubBlocks ) / 2 + ( needAppendZeroByte ? 1 : 0 );

				m_BP20DeviceRef = slaveRef as Device_VT_Uni;
				// When Modbus TCP framing runs over an RS-232 or RS-422 serial channel, the
				// packet-to-packet interval is raised to 1500 ms. This changes the device's shared
				// IOTimings, which stay changed after this task ends.
				if ( m_BP20DeviceRef != null && m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP ) {
					if ( m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS232 || m_BP20DeviceRef.m_iOChannelType == IOChannelType.SerialPort_RS422 ) {
						m_BP20DeviceRef.IOTimings.PacketToPacketInterval_MS = 1500;
					}
				}
			}

			public override int WriteCommandToSndBuf( long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr ) {
				trDescr = null;
				// One second longer than the normal write timeout, used for the password and CRC
				// transactions. The sub-block branch replaces it with MaxWaitAnswerWriteRAM_MS.
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS + 1000;

				int sendedBytes = 0;
				_FirstAnswerBlockSize = 0;
				if ( _trNumber < 0 ) { _trNumber = 0; }
				//						Если пароль не задан явно а переменная пароля была определена в объекте		->			пропустить первую транзакцию
				//						если пароль задан явно, но переменная пароля не была определена в объекте	->			пропустить первую транзакцию
				if ( m_PasswordStr == null || m_PasswordVar == null ) { if ( _trNumber == 0 ) _trNumber++; }
				// Transaction 1 runs only when partial-reflash registers were given and
				// equal-block skipping is on. Otherwise sending jumps straight to the first
				// sub-block. _trNumber is a ref, so the caller sees the jump.
				if ( _trNumber == 1 ) {
					if ( m_FWLoader_Ufg_PartialReflash == null || !m_SkipBlocks ) {
						_trNumber = 2;
					}
				}
				switch ( _trNumber ) {
					case 0:
						// The entered password is prepared by the device before it is written to
						// m_PasswordVar.
						sendedBytes = TaskSource.MakeADU_WriteVariable( m_PasswordVar, TaskSource.PrepareEnteredPwd( m_PasswordStr ), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
						trDescr = "Запись пароля...";
						break;
					case 1: {
						// Numbers sub-blocks across the whole image: block 2 with 4 sub-blocks per
						// block starts at sub-block 8.
						int _subblock_idx = ( BlockNum * m_SubBlocks ) + m_SubBlockIdx;
						// With partial reflash and a block shorter than 0x1000 bytes, block
						// numbers step in 0x1000-byte slots. For example, BlockNum 2 with 256-byte
						// sub-blocks gives 2*4096/256 = 32. The multiplication runs before the
						// division, so no fraction is lost.
						if ( m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 0x1000 ) {
							_subblock_idx = ( BlockNum * 0x1000 / m_SubBlockSize ) + m_SubBlockIdx;
						}
						// Byte address of the sub-block: 32 * 256 = 8192 in the example above.
						uint _Address = (uint)( _subblock_idx * m_SubBlockSize );
						uint _Size = (uint)BlockData.Length;
						// CRC of the whole block, starting from 0 and fed every byte of BlockData
						// in order through Device_BP20Uni.AddByteToCRC32, not through this class's
						// function.
						uint _CRC = 0;

						for ( int j = 0; j < BlockData.Length; j++ ) {
							_CRC = Device_BP20Uni.AddByteToCRC32( _CRC, BlockData[j] );
						}
						var list_BlockBeginAddrEx = new List<KeyValuePair<ASlaveVariable, object>>();
						list_BlockBeginAddrEx.Add( new KeyValuePair<ASlaveVariable, object>( m_FWLoader_Ufg_PartialReflash[1], _Address ) );
						list_BlockBeginAddrEx.Add( new KeyValuePair<ASlaveVariable, object>( m_FWLoader_Ufg_PartialReflash[2], _Size ) );
						list_BlockBeginAddrEx.Add( new KeyValuePair<ASlaveVariable, object>( m_FWLoader_Ufg_PartialReflash[3], _CRC ) );
						IList<KeyValuePair<ASlaveVariable, object>> _writeVarsParseErrors = null;
						// All three values must land in one write subgroup. If the helper splits
						// them or returns nothing, sendedBytes stays 0 and no request is built.
						IList<SubGroupWriteTask> _newSgWriteTask = SubGroupWriteTask.GetSubgroupsFromListOfVariables( TaskSource, list_BlockBeginAddrEx, out _writeVarsParseErrors );
						if ( _newSgWriteTask != null && _newSgWriteTask.Count == 1 ) {
							m_sgWriteTask = _newSgWriteTask[0];
							// Resets the cursor so the sub-block transactions that follow start at
							// the first sub-block.
							m_SubBlockIdx = 0;
							// Make write sub group task
							sendedBytes = TaskSource.MakeADU_WriteSubGroup( m_sgWriteTask, sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
						}
						trDescr = string.Format( "Запрос CRC блоков с {0} по {1} (байт: {2})", _subblock_idx, _subblock_idx + m_SubBlocks - 1, _Size );
						break;
					}
					default:
						// The sub-block transaction frame is assembled by hand here instead of
						// through the generic ADU builders.
						_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWriteRAM_MS;
						if ( m_BP20DeviceRef != null ) {
							// Remaining bytes, capped at one sub-block. For the last of four
							// 256-byte sub-blocks of a 1000-byte block this is 1000 - 768 = 232.
							int actualDataSize = BlockData.Length - m_SubBlockIdx * m_SubBlockSize;
							if ( actualDataSize > m_SubBlockSize ) { actualDataSize = m_SubBlockSize; }
							bool needAppendZeroByte = ( actualDataSize % 2 != 0 ); //нужно передать нечетное число байт (контракторы не читает последний байт)
							// Two header registers, one register per data word, and one more for
							// an odd size. 232 bytes give 2 + 116 = 118 registers, and 233 bytes
							// give 2 + 116 + 1 = 119.
							m_RegsQuantity = ( 2 ) + ( actualDataSize / 2 ) + ( needAppendZeroByte ? 1 : 0 );

							sendedBytes = 0;
							// Modbus TCP header: the device's transaction id, incremented and sent
							// big-endian, then protocol id 0, then a two-byte length that is
							// filled in once the frame is complete.
							if ( m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP ) {
								m_BP20DeviceRef.m_TransactionID++;
								sndBuf[sendedBytes++] = (byte)( m_BP20DeviceRef.m_TransactionID >> 8 );
								sndBuf[sendedBytes++] = (byte)( m_BP20DeviceRef.m_TransactionID & 0xFF );
								sndBuf[sendedBytes++] = 0;
								sndBuf[sendedBytes++] = 0;
								sndBuf[sendedBytes++] = 0;
								sndBuf[sendedBytes++] = 0;
							}
							// The rest of the frame is the unit address, function 0x30, the
							// sub-block index and register count (each two bytes, high byte
							// first), the data, an optional zero pad, and the data CRC32 with the
							// low byte first.
							sndBuf[sendedBytes++] = (byte)m_BP20DeviceRef.Address;
							sndBuf[sendedBytes++] = 0x30;
							// Same sub-block numbering as transaction 1, including the 0x1000-slot
							// rule for partial reflash.
							int _subblock_idx = ( BlockNum * m_SubBlocks ) + m_SubBlockIdx;
							if ( m_FWLoader_Ufg_PartialReflash != null && BlockData.Length < 0x1000 ) {
								_subblock_idx = ( BlockNum * 0x1000 / m_SubBlockSize ) + m_SubBlockIdx;
							}
							sndBuf[sendedBytes++] = (byte)( ( _subblock_idx >> 8 ) );
							sndBuf[sendedBytes++] = (byte)( ( _subblock_idx ) & 0xFF );
							sndBuf[sendedBytes++] = (byte)( ( m_RegsQuantity >> 8 ) );
							sndBuf[sendedBytes++] = (byte)( ( m_RegsQuantity ) & 0xFF );

							// copy data
							Buffer.BlockCopy( BlockData, m_SubBlockIdx * m_SubBlockSize, sndBuf, sendedBytes, actualDataSize );
							// Remembers where the data starts so that the CRC below covers exactly
							// actualDataSize bytes and leaves out the pad byte.
							int tempOffset = sendedBytes;
							sendedBytes += actualDataSize;
							if ( needAppendZeroByte ) { sndBuf[sendedBytes++] = 0x00; }

							// The CRC is taken over the bytes already copied into sndBuf, using
							// this class's AddByteToCRC32.
							UInt32 _CRC = 0;
							for ( int j = 0; j < actualDataSize; j++ ) {
								_CRC = AddByteToCRC32( _CRC, sndBuf[j + tempOffset] );
							}
							sndBuf[sendedBytes++] = (byte)( ( _CRC ) & 0xFF );
							sndBuf[sendedBytes++] = (byte)( ( _CRC >> 8 ) & 0xFF );
							sndBuf[sendedBytes++] = (byte)( ( _CRC >> 16 ) & 0xFF );
							sndBuf[sendedBytes++] = (byte)( ( _CRC >> 24 ) & 0xFF );
							if ( m_BP20DeviceRef.ModbusProtocol == ModbusType.ModbusTCP ) {
								// The TCP length counts every byte after the first six, from the
								// unit address on. The first answer block expected is 6 + 3 bytes.
								sndBuf[4] = (byte)( ( sendedBytes - 6 ) >> 8 );
								sndBuf[5] = (byte)( ( sendedBytes - 6 ) & 0xFF );
								_FirstAnswerBlockSize = ( 6 + 3 );
							} else {
								// RTU frames end with the Modbus CRC-16 over the whole frame, low
								// byte first, and the first answer block is 3 bytes.
								int CRC_16 = SlaveDevice_UniModbus.S_GetCRC( sndBuf, 0, sendedBytes );
								sndBuf[sendedBytes++] = (byte)( ( CRC_16 ) & 0xFF );
								sndBuf[sendedBytes++] = (byte)( ( CRC_16 >> 8 ) & 0xFF );
								_FirstAnswerBlockSize = 3;
							}
						}
						// The block number is shown 1-based. Transaction 2 appears as part 1 of
						// the block, although the sub-block actually sent is chosen by
						// m_SubBlockIdx.
						trDescr = string.Format( "Запись блока {0}.{1}", BlockNum + 1, _trNumber - 1 ) + "...";
						break;
				}

				return sendedBytes;
			}
			public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes ) {
				TransactionResult res = TransactionResult.Undefined;
				// An empty reply to a sent request becomes NoAnswer. The branches below may
				// replace that with the loaded result.
				if ( ( receivedBytes == 0 ) && ( sendedBytes != 0 ) ) {
					res = TransactionResult.NoAnswer;
				}
				// Applies the same password-skip rule as WriteCommandToSndBuf, so transaction 0 is
				// never processed without a password.
				if ( m_PasswordStr == null || m_PasswordVar == null ) { if ( newTrNumber == 0 ) { newTrNumber++; } }
				switch ( newTrNumber ) {
					case 0:
						if ( m_BP20DeviceRef != null ) {
							res = m_BP20DeviceRef.LoadDataFromBuf_TSAFE(
								m_PasswordVar,
								globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes
							);
						}
						// A protocol exception on the password write ends the whole task.
						if ( res == TransactionResult.ProtocolException ) {
							newTrNumber = -1;
						}
						break;
					case 1:
						// A Done answer to the address/size/CRC write ends the task without
						// sending any sub-block. A failed answer whose exception text contains
						// "0x15" is turned into Done, and the common step below then moves on to
						// transaction 2, so the sub-blocks are sent.
						if ( m_sgWriteTask != null ) {
							res = m_BP20DeviceRef.LoadDataFromBuf_SubGroupTask_TSAFE( m_sgWriteTask, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
							if ( res != TransactionResult.Done ) {
								if ( m_sgWriteTask.ListOfVariablesRef[0].LastTrResultTxt_IfProtoException.Contains( "0x15" ) ) {
									res = TransactionResult.Done;
								}
							} else {
								newTrNumber = -1;
							}
						}
						break;
					default:
						if ( m_BP20DeviceRef != null ) {
							// Checks the reply to the hand-built sub-block frame.
							res = m_BP20DeviceRef.CheckAnswerPacket_SingleSlaveVar( sndBuf, sendedBytes, rcvBuf, receivedBytes, null, this );
						}
						// The existing comment marks the success path. A failed sub-block leaves
						// m_SubBlockIdx unchanged, so the retry resends the same data.
						if ( res == TransactionResult.Done ) {
							//блок успешно передан, переходим к следующему
							m_SubBlockIdx++;
						}
						// Stops after a protocol exception, or once every sub-block has been
						// acknowledged.
						if ( ( res == TransactionResult.ProtocolException ) || ( m_SubBlockIdx == m_SubBlocks ) ) {
							newTrNumber = -1;
						}
						break;
				}
				// Common step. Done resets the retry counter and moves on, ending after
				// transaction 1 + m_SubBlocks. Other failures are retried until the fourth in a
				// row. A protocol exception on transaction 1, or an Undefined result, ends the
				// task at once.
				if ( newTrNumber >= 0 ) {
					if ( res == TransactionResult.Done ) {
						m_retryCnt = 0;
						if ( newTrNumber == ( 1 + m_SubBlocks ) )
							newTrNumber = -1;
						else newTrNumber++;
					} else {
						if ( ( res != TransactionResult.Undefined ) ) {
							if ( !( newTrNumber == 1 && res == TransactionResult.ProtocolException ) ) {
								m_retryCnt++;
								if ( m_retryCnt >= 4 ) {
									newTrNumber = -1;
								}
							} else {
								newTrNumber = -1;
							}
						} else {
							newTrNumber = -1;
						}
					}
				}
				return res;
			}
		}

		/// <summary>
		/// Adds one byte to a running CRC-32 with the reflected polynomial 0xEDB88320. The low byte
		/// of the old value is XORed with the input and shifted eight times, then XORed with the
		/// old value's upper 24 bits and with CRCMask. Because the mask is applied at every step,
		/// results match only a peer that uses the same function. Callers here start from 0.
		/// </summary>
		public static uint AddByteToCRC32( uint OldCRC32, byte Byte ) {
			uint CRCPoly = 0xEDB88320;
			uint CRCMask = 0xD202EF8D;

			uint NewCRC32 = ( OldCRC32 & 0xFF ) ^ Byte;
			for ( int i = 0; i < 8; i++ ) {
				if ( ( NewCRC32 & 1 ) != 0 ) {
					NewCRC32 = ( NewCRC32 >> 1 ) ^ CRCPoly;
				} else
					NewCRC32 = ( NewCRC32 >> 1 );
			}
			return NewCRC32 ^ ( OldCRC32 >> 8 ) ^ CRCMask;
		}

		/// <summary>
		/// Reads one event-journal record per task through the 0x32200 register block. It writes
		/// the record number, reads the record back, and packs ParamData1-5 into
		/// m_EventParamValueData for FillRecordInfo. A task created from a previous one of this
		/// type requests the next record number. The static tables and decoders are shared with the
		/// fw43 batch task through FillRecordInfo.
		/// </summary>
		internal class MyHPTask_ReadEventArchiveRecord_Impl : HPTask_ReadEventsArchiveRecord_UniReport_v3 {
			/// <summary>
			/// While false, the combined read/write of transaction 0 is skipped and the task uses a
			/// separate write (1) and read (2).
			/// </summary>
			private bool m_Fun_x17_available;

			/// <summary>
			/// Decoding rule for each parameter code: sets how many bytes a value takes and how it
			/// becomes text, for both the new and the old value.
			/// </summary>
			private enum ChangeParamTypeEnum {
				uint8 = 0,
				uint16 = 1,
				uint32 = 2,
				float32 = 3,
				TDateTime = 4,
				TDateTime_Unix = 5,
				e_uint16_01 = 6,
				ASCII = 7,
				PhoneBCD = 8,
				TWaitConnect = 9,
				TConnection = 10,
				IPAddr_v4 = 11,
				pwdlevel16 = 12,
				bridge_bp20_16 = 13,
			}
			/// <summary>
			/// Schedule names indexed by the 4-bit schedule code of connection events. Codes 0-8
			/// have names.
			/// </summary>
			public static readonly string[]
			m_SheduleTypes = new string[] {
			"Исходящее по тревогам, вмешательствам и НС",
			"Исходящее по расписанию 1",
			"Исходящее по расписанию 2",
			"Исходящее по расписанию 3",
			"Входящее по расписанию 1",
			"Входящее по расписанию 2" ,
			"Входящее по расписанию 3",
			"Исходящее по требованию пользователя",
			"Входящее по требованию пользователя"};
			/// <summary>
			/// Map from parameter code to name and decode type, used for settings-change events; it
			/// is built once when the class is first used. A duplicate key in the initializer makes
			/// SortedList throw ArgumentException inside the type initializer, which breaks every
			/// use of this class.
			/// </summary>
			private static System.Collections.Generic.SortedList<int, ChangeParamValueInfo>
			S_ChangeParamValuesInfo = S_MakeChangeParamValuesInfo();
			/// <summary>
			/// Codes below 0 or from 9 up give an "unknown schedule type" text that includes the
			/// code.
			/// </summary>
			private static string GetSheduleNameByCode( int paramCode ) {
				string resStr = string.Format( "Неизвестный тип расписания: {0}", paramCode );
				if ( ( paramCode >= 0 ) && ( paramCode < m_SheduleTypes.Length ) )
					resStr = m_SheduleTypes[paramCode];
				return resStr;
			}
			/// <summary>
			/// Bits 0-3 of paramCode select the schedule, bits 4-6 the connection error, and bit 7
			/// the address kind. For 0x93 this gives schedule 3, error 1 (modem) and, since bit 7
			/// is set, a phone number decoded from the whole parameter buffer.
			/// </summary>
			private static string GetConnetionStateByCode( int paramCode, byte[] paramValue ) {
				string resStr;
				resStr = GetSheduleNameByCode( paramCode & 0xF ); // разбираем расписание выхода на связь
				switch ( ( paramCode >> 4 ) & 0x7 ) { // разбираем ошибку подключения
					case 0: resStr += ". Нет ошибки"; break;
					case 1: resStr += ". Ошибка модема"; break;
					case 2: resStr += ". Ошибка SIM"; break;
					case 3: resStr += ". Ошибка сети"; break;
					case 4: resStr += ". Ошибка подключения"; break;
					default: resStr += ". Ошибка " + ( ( paramCode >> 4 ) & 0x7 ); break;
				}
				if ( ( paramCode >> 7 & 0x1 ) != 0 ) {
					resStr = resStr + ". " + GetPhoneNumberFromBCD( paramValue, 0, paramValue.Length ); // разбираем тип адреса (телефон/IP)
				} else {
					// A clear bit 7 means IPv4 in bytes 0-3 and a little-endian port in bytes 4-5;
					// 0x50 0x00 gives port 80.
					int port = ( paramValue[4] | ( ( paramValue[5] << 8 ) ) );
					resStr = resStr + ". " + GetIPAddrV4( paramValue, 0, 4 ) + "," + port;
				}
				return resStr;
			}

			/// <summary>
			/// Code ranges: 0x10xx terminal settings, 0x18xx measurement limits, 0x30xx component
			/// values, and 0x40xx communication settings. Codes absent from the list fall back in
			/// FillRecordInfo to the number and a hex dump.
			/// </summary>
			private static System.Collections.Generic.SortedList<int, ChangeParamValueInfo> S_MakeChangeParamValuesInfo() {
				System.Collections.Generic.SortedList<int, ChangeParamValueInfo> resSL =
				new System.Collections.Generic.SortedList<int, ChangeParamValueInfo>
					{
					{ 0x1000, new ChangeParamValueInfo("Смена пароля",                                          ChangeParamTypeEnum.pwdlevel16 ) }
					, { 0x1001, new ChangeParamValueInfo("Дата/время прибора",                                      ChangeParamTypeEnum.TDateTime ) }
					, { 0x1002, new ChangeParamValueInfo("Расчетный час", 													ChangeParamTypeEnum.uint8 ) }
					, { 0x1003, new ChangeParamValueInfo("Расчетные сутки",												   ChangeParamTypeEnum.uint8 ) }
					, { 0x1004, new ChangeParamValueInfo("Сетевой адрес вычислителя",										 ChangeParamTypeEnum.uint8 ) }
					, { 0x1005, new ChangeParamValueInfo("Период опроса ПП",										   ChangeParamTypeEnum.uint32 ) }
					, { 0x1006, new ChangeParamValueInfo("Сетевой адрес ПП",												 ChangeParamTypeEnum.uint8 ) }
					, { 0x1007, new ChangeParamValueInfo("Регистр управления",										 ChangeParamTypeEnum.uint32 ) }
					, { 0x1008, new ChangeParamValueInfo("Время активности подсветки",										ChangeParamTypeEnum.uint16 ) }
					, { 0x1009, new ChangeParamValueInfo("Время активности дисплея",										ChangeParamTypeEnum.uint16 ) }
					, { 0x100A, new ChangeParamValueInfo("Время активности заставки",										ChangeParamTypeEnum.uint16 ) }
					, { 0x100B, new ChangeParamValueInfo("Минимальная Частота частотного выхода 1",							ChangeParamTypeEnum.float32 ) }
					, { 0x100C, new ChangeParamValueInfo("Максимальная Частота частотного выхода 1",						ChangeParamTypeEnum.float32 ) }
					, { 0x100D, new ChangeParamValueInfo("Импульсный фактор частотного выхода 1",							ChangeParamTypeEnum.float32 ) }
					, { 0x100E, new ChangeParamValueInfo("Максимальное значение переменной частотного выхода 1",				ChangeParamTypeEnum.float32 ) }
					, { 0x100F, new ChangeParamValueInfo("Смещение Частоты частотного выхода 1",							 ChangeParamTypeEnum.float32 ) }
					, { 0x1010, new ChangeParamValueInfo("Усиление Частоты частотного выхода 1",							ChangeParamTypeEnum.float32 ) }
					, { 0x1011, new ChangeParamValueInfo("Смещение Переменной частотного выхода 1",							ChangeParamTypeEnum.float32 ) }
					, { 0x1012, new ChangeParamValueInfo("Усиление Переменной частотного выхода 1",							ChangeParamTypeEnum.float32 ) }
					, { 0x1013, new ChangeParamValueInfo("Минимальная Частота частотного выхода 2",							ChangeParamTypeEnum.float32 ) }
					, { 0x1014, new ChangeParamValueInfo("Максимальная Частота частотного выхода 2",						ChangeParamTypeEnum.float32 ) }
					, { 0x1015, new ChangeParamValueInfo("Импульсный фактор частотного выхода 2, имп/м³",						ChangeParamTypeEnum.float32 ) }
					, { 0x1016, new ChangeParamValueInfo("Максимальное значение переменной частотного выхода 2",			ChangeParamTypeEnum.float32 ) }
					, { 0x1017, new ChangeParamValueInfo("Смещение Частоты частотного выхода 2, Гц",						 ChangeParamTypeEnum.float32 ) }
					, { 0x1018, new ChangeParamValueInfo("Усиление Частоты частотного выхода 2",							ChangeParamTypeEnum.float32 ) }
					, { 0x1019, new ChangeParamValueInfo("Смещение Переменной частотного выхода 2, м³/ч",				   ChangeParamTypeEnum.float32 ) }
					, { 0x101A, new ChangeParamValueInfo("Усиление Переменной частотного выхода 2",							ChangeParamTypeEnum.float32 ) }
					, { 0x101B, new ChangeParamValueInfo("IP адрес основной",												 ChangeParamTypeEnum.IPAddr_v4 ) }
					, { 0x101C, new ChangeParamValueInfo("IP порт основной",												 ChangeParamTypeEnum.uint16 ) }
					, { 0x101D, new ChangeParamValueInfo("IP адрес резервный",												 ChangeParamTypeEnum.IPAddr_v4 ) }
					, { 0x101E, new ChangeParamValueInfo("IP порт резервный",												 ChangeParamTypeEnum.uint16 ) }
					, { 0x101F, new ChangeParamValueInfo("Таймаут соединения с сервером, мин", 					ChangeParamTypeEnum.uint8 ) }
					, { 0x1020, new ChangeParamValueInfo("Таймаут после первой попытки подключения, мин",				  ChangeParamTypeEnum.uint8 ) }
					, { 0x1021, new ChangeParamValueInfo("Таймаут между попытками подключения (последующие), мин",			ChangeParamTypeEnum.uint8 ) }
					, { 0x1022, new ChangeParamValueInfo("Повтор выхода на связь ",												ChangeParamTypeEnum.uint32 ) }
					, { 0x1023, new ChangeParamValueInfo("Маска активных тревог",													ChangeParamTypeEnum.uint32 ) }
					, { 0x1024, new ChangeParamValueInfo("Скорость обмена с ПК",													ChangeParamTypeEnum.uint32 ) }
					, { 0x1025, new ChangeParamValueInfo("Минимальное значение переменной токового выхода, м³/ч",				ChangeParamTypeEnum.float32 ) }
					, { 0x1026, new ChangeParamValueInfo("Максимальное значение переменной токового выхода, м³/ч",				ChangeParamTypeEnum.float32 ) }
					, { 0x1027, new ChangeParamValueInfo("Смещение тока токового выхода",											ChangeParamTypeEnum.float32 ) }
					, { 0x1028, new ChangeParamValueInfo("Усиление тока токового выхода",											ChangeParamTypeEnum.float32 ) }
					, { 0x1029, new ChangeParamValueInfo("Смещение переменной токового выхода",									   ChangeParamTypeEnum.float32 ) }
					, { 0x102A, new ChangeParamValueInfo("Усиление переменной токового выхода",									   ChangeParamTypeEnum.float32 ) }
					, { 0x102B, new ChangeParamValueInfo("Дополнительная задержка 50 мс на ответ по каналу RS485",					ChangeParamTypeEnum.uint16 ) }
					, { 0x102C, new ChangeParamValueInfo("Имя блютуз",																 ChangeParamTypeEnum.ASCII ) }
					, { 0x102D, new ChangeParamValueInfo("PIN ко для блютуза",														 ChangeParamTypeEnum.ASCII ) }
					, { 0x102F, new ChangeParamValueInfo("Интервал опроса ПП в автономном режиме",									 ChangeParamTypeEnum.uint32 ) }
					, { 0x1030, new ChangeParamValueInfo("Интервал формирования архивной записи",									  ChangeParamTypeEnum.uint32 ) }
					, { 0x1031, new ChangeParamValueInfo("Технологический регистр управления",											ChangeParamTypeEnum.uint32 ) }
					, { 0x1032, new ChangeParamValueInfo("Емкость батареи питания, мА",													ChangeParamTypeEnum.float32 ) }
					, { 0x1033, new ChangeParamValueInfo("Среднее потребление тока устройством",										ChangeParamTypeEnum.float32 ) }
					, { 0x1034, new ChangeParamValueInfo("Текущая израсходованная емкость, мА*ч",										 ChangeParamTypeEnum.float32 ) }
					, { 0x1035, new ChangeParamValueInfo("Заводской номер прибора",													 ChangeParamTypeEnum.uint32 ) }
					, { 0x1036, new ChangeParamValueInfo("Режим 'моста' с ПП",													ChangeParamTypeEnum.bridge_bp20_16 ) }
					, { 0x1037, new ChangeParamValueInfo("Маска скрытия экранов",													ChangeParamTypeEnum.uint32 ) }
					, { 0x1038, new ChangeParamValueInfo("Язык интерфейса",														ChangeParamTypeEnum.uint32 ) }
					, { 0x1039, new ChangeParamValueInfo("Поворот экран",															ChangeParamTypeEnum.uint32 ) }
					, { 0x103A, new ChangeParamValueInfo("Не просыпаться от внешнего питания",										ChangeParamTypeEnum.uint32 ) }
					, { 0x103B, new ChangeParamValueInfo("Текущее время/дата",														ChangeParamTypeEnum.TDateTime_Unix ) }
					, { 0x103C, new ChangeParamValueInfo("Скорость работы порта RS485 #2",												 ChangeParamTypeEnum.uint32 ) }
					, { 0x103D, new ChangeParamValueInfo("Включение задержки 50мс для порта RS485 #2",						   ChangeParamTypeEnum.e_uint16_01 ) }
					, { 0x103E, new ChangeParamValueInfo("OEM String",																ChangeParamTypeEnum.ASCII ) }
					, { 0x103F, new ChangeParamValueInfo("OEM Serial",																ChangeParamTypeEnum.ASCII ) }
					, { 0x1040, new ChangeParamValueInfo("Вес импульса для импульсного выхода",										ChangeParamTypeEnum.float32 ) }
					, { 0x1041, new ChangeParamValueInfo("Время автоматической смены экранов",										  ChangeParamTypeEnum.uint16 ) }
					, { 0x1800, new ChangeParamValueInfo("Минимальный расход",														ChangeParamTypeEnum.float32) }
					, { 0x1801, new ChangeParamValueInfo("Максимальный расход",														ChangeParamTypeEnum.float32) }
					, { 0x1802, new ChangeParamValueInfo("Порог отсечки по расходу",												   ChangeParamTypeEnum.float32) }
					, { 0x1803, new ChangeParamValueInfo("Дог. расход",																ChangeParamTypeEnum.float32) }
					, { 0x1804, new ChangeParamValueInfo("Дог. мин. расход",														ChangeParamTypeEnum.float32) }
					, { 0x1805, new ChangeParamValueInfo("Мин. температура",														ChangeParamTypeEnum.float32) }
					, { 0x1806, new ChangeParamValueInfo("Макс. температура",														ChangeParamTypeEnum.float32) }
					, { 0x1807, new ChangeParamValueInfo("Дог. температура",														ChangeParamTypeEnum.float32) }
					, { 0x1808, new ChangeParamValueInfo("Мин. давление",															ChangeParamTypeEnum.float32) }
					, { 0x1809, new ChangeParamValueInfo("Макс. давление",															ChangeParamTypeEnum.float32) }
					, { 0x180A, new ChangeParamValueInfo("Дог. давление",															ChangeParamTypeEnum.float32) }
					, { 0x180B, new ChangeParamValueInfo("Давление барометрическое",												ChangeParamTypeEnum.float32) }
					, { 0x180C, new ChangeParamValueInfo("Вес импульса для импульсного выхода",										ChangeParamTypeEnum.float32) }
					, { 0x180D, new ChangeParamValueInfo("Минимальная скорость потока",												ChangeParamTypeEnum.float32) }
					, { 0x180E, new ChangeParamValueInfo("Максимальная скорость потока",											   ChangeParamTypeEnum.float32) }
					, { 0x180F, new ChangeParamValueInfo("Договорная скорость потока",												ChangeParamTypeEnum.float32) }
					, { 0x1810, new ChangeParamValueInfo("Минимальная скорость звука",												ChangeParamTypeEnum.float32) }
					, { 0x1811, new ChangeParamValueInfo("Максимальная скорость звука",												ChangeParamTypeEnum.float32) }
					, { 0x1812, new ChangeParamValueInfo("Договорная скорость звука",												  ChangeParamTypeEnum.float32) }
					, { 0x1813, new ChangeParamValueInfo("Минимальный уровень",														ChangeParamTypeEnum.float32) }
					, { 0x1814, new ChangeParamValueInfo("Максимальный уровень",													   ChangeParamTypeEnum.float32) }
					, { 0x1815, new ChangeParamValueInfo("Договорное значение уровня",												ChangeParamTypeEnum.float32) }
					, { 0x1816, new ChangeParamValueInfo("Минимальный тревожный уровень",											 ChangeParamTypeEnum.float32) }
					, { 0x1817, new ChangeParamValueInfo("Максимальный тревожный уровень",											ChangeParamTypeEnum.float32) }
					, { 0x1818, new ChangeParamValueInfo("Минимальный уровень 2",													 ChangeParamTypeEnum.float32) }
					, { 0x1819, new ChangeParamValueInfo("Максимальный уровень 2",													 ChangeParamTypeEnum.float32) }
					, { 0x181A, new ChangeParamValueInfo("Договорное значение уровня 2",											  ChangeParamTypeEnum.float32) }
					, { 0x181B, new ChangeParamValueInfo("Минимальный тревожный уровень 2",											ChangeParamTypeEnum.float32) }
					, { 0x181C, new ChangeParamValueInfo("Максимальный тревожный уровень 2",										   ChangeParamTypeEnum.float32) }
					, { 0x181D, new ChangeParamValueInfo("Минимальное тревожное значение давления",									ChangeParamTypeEnum.float32) }
					, { 0x181E, new ChangeParamValueInfo("Максимальное тревожное значение давления",								   ChangeParamTypeEnum.float32) }
					, { 0x181F, new ChangeParamValueInfo("Минимальное значение давления 2",												ChangeParamTypeEnum.float32) }
					, { 0x1820, new ChangeParamValueInfo("Максимальное значение давление 2",											   ChangeParamTypeEnum.float32) }
					, { 0x1821, new ChangeParamValueInfo("Договорное значение давления 2",												ChangeParamTypeEnum.float32) }
					, { 0x1822, new ChangeParamValueInfo("Минимальное тревожное давление 2",											  ChangeParamTypeEnum.float32) }
					, { 0x1823, new ChangeParamValueInfo("Максимальное тревожное давление 2",											 ChangeParamTypeEnum.float32) }
					, { 0x1824, new ChangeParamValueInfo("Минимальное тревожная температура",											  ChangeParamTypeEnum.float32) }
					, { 0x1825, new ChangeParamValueInfo("Максимальная тревожная температура",											 ChangeParamTypeEnum.float32) }
					, { 0x1826, new ChangeParamValueInfo("Минимальная масса",															ChangeParamTypeEnum.float32) }
					, { 0x1827, new ChangeParamValueInfo("Максимальная масса",														   ChangeParamTypeEnum.float32) }
					, { 0x1828, new ChangeParamValueInfo("Договорное значение массы",												 ChangeParamTypeEnum.float32) }
					, { 0x1829, new ChangeParamValueInfo("Минимальная масса 2",													   ChangeParamTypeEnum.float32) }
					, { 0x182A, new ChangeParamValueInfo("Максимальная масса 2",														 ChangeParamTypeEnum.float32) }
					, { 0x182B, new ChangeParamValueInfo("Договорное значение массы 2",												ChangeParamTypeEnum.float32) }
					, { 0x1836, new ChangeParamValueInfo("Режим самоочистки",														ChangeParamTypeEnum.uint32 ) }
					, { 0x1837, new ChangeParamValueInfo("Период самоочистки",														ChangeParamTypeEnum.uint32 ) }
					, { 0x1838, new ChangeParamValueInfo("Температура самоочистки",													ChangeParamTypeEnum.float32 ) }
					, { 0x1839, new ChangeParamValueInfo("Время нагрева",															ChangeParamTypeEnum.uint32 ) }
					, { 0x183A, new ChangeParamValueInfo("Время остывания",															ChangeParamTypeEnum.uint32 ) }
					, { 0x3000, new ChangeParamValueInfo("Метод расчета коэффициента сжимаемости",       			ChangeParamTypeEnum.uint32) }
					, { 0x3001, new ChangeParamValueInfo("Плотность",        ChangeParamTypeEnum.float32) }
					, { 0x3002, new ChangeParamValueInfo("Азот",       ChangeParamTypeEnum.float32) }
					, { 0x3003, new ChangeParamValueInfo("Диоксид углерода",        ChangeParamTypeEnum.float32) }
					, { 0x3004, new ChangeParamValueInfo("Метан",       ChangeParamTypeEnum.float32) }
					, { 0x3005, new ChangeParamValueInfo("Этан",        ChangeParamTypeEnum.float32) }
					, { 0x3006, new ChangeParamValueInfo("Пропан",       ChangeParamTypeEnum.float32) }
					, { 0x3007, new ChangeParamValueInfo("н-Бутан",        ChangeParamTypeEnum.float32) }
					, { 0x3008, new ChangeParamValueInfo("Изобутан",       ChangeParamTypeEnum.float32) }
					, { 0x3009, new ChangeParamValueInfo("н-Пентан",        ChangeParamTypeEnum.float32) }
					, { 0x300A, new ChangeParamValueInfo("Изопентан",       ChangeParamTypeEnum.float32) }
					, { 0x300B, new ChangeParamValueInfo("н-Гексан",        ChangeParamTypeEnum.float32) }
					, { 0x300C, new ChangeParamValueInfo("н-Гептан",        ChangeParamTypeEnum.float32) }
					, { 0x300D, new ChangeParamValueInfo("н-Октан",        ChangeParamTypeEnum.float32) }
					, { 0x300E, new ChangeParamValueInfo("н-Нонан",        ChangeParamTypeEnum.float32) }
					, { 0x300F, new ChangeParamValueInfo("н-Декан",       ChangeParamTypeEnum.float32) }
					, { 0x3010, new ChangeParamValueInfo("Водород",       ChangeParamTypeEnum.float32) }
					, { 0x3011, new ChangeParamValueInfo("Кислород",       ChangeParamTypeEnum.float32) }
					, { 0x3012, new ChangeParamValueInfo("Монооксид углерода",       ChangeParamTypeEnum.float32) }
					, { 0x3013, new ChangeParamValueInfo("Вода",       ChangeParamTypeEnum.float32) }
					, { 0x3014, new ChangeParamValueInfo("Сероводород",       ChangeParamTypeEnum.float32) }
					, { 0x3015, new ChangeParamValueInfo("Гелий",       ChangeParamTypeEnum.float32) }
					, { 0x3016, new ChangeParamValueInfo("Аргон",       ChangeParamTypeEnum.float32) }
					, { 0x3017, new ChangeParamValueInfo("Неопентан",       ChangeParamTypeEnum.float32) }
					, { 0x3018, new ChangeParamValueInfo("Отн. слажность",       ChangeParamTypeEnum.float32) }
					, { 0x3019, new ChangeParamValueInfo("Компонент 24",      ChangeParamTypeEnum.float32) }
					, { 0x301A, new ChangeParamValueInfo("Компонент 25",      ChangeParamTypeEnum.float32) }
					, { 0x301B, new ChangeParamValueInfo("Компонент 26",      ChangeParamTypeEnum.float32) }
					, { 0x301C, new ChangeParamValueInfo("Компонент 27",      ChangeParamTypeEnum.float32) }
					, { 0x301D, new ChangeParamValueInfo("Компонент 28",      ChangeParamTypeEnum.float32) }
					, { 0x301E, new ChangeParamValueInfo("Компонент 29",      ChangeParamTypeEnum.float32) }
					, { 0x301F, new ChangeParamValueInfo("Компонент 30",      ChangeParamTypeEnum.float32) }
					, { 0x3020, new ChangeParamValueInfo("Компонент 31",      ChangeParamTypeEnum.float32) }
					, { 0x3021, new ChangeParamValueInfo("Компонент 32",      ChangeParamTypeEnum.float32) }
					, { 0x3022, new ChangeParamValueInfo("Компонент 33",      ChangeParamTypeEnum.float32) }
					, { 0x3023, new ChangeParamValueInfo("Компонент 34",      ChangeParamTypeEnum.float32) }
					, { 0x3024, new ChangeParamValueInfo("Компонент 35",      ChangeParamTypeEnum.float32) }
					, { 0x3025, new ChangeParamValueInfo("Компонент 36",      ChangeParamTypeEnum.float32) }
					, { 0x3026, new ChangeParamValueInfo("Компонент 37",      ChangeParamTypeEnum.float32) }
					, { 0x3027, new ChangeParamValueInfo("Компонент 38",      ChangeParamTypeEnum.float32) }
					, { 0x3028, new ChangeParamValueInfo("Компонент 39",      ChangeParamTypeEnum.float32) }
					, { 0x3029, new ChangeParamValueInfo("Компонент 40",      ChangeParamTypeEnum.float32) }
					, { 0x302A, new ChangeParamValueInfo("Компонент 41",      ChangeParamTypeEnum.float32) }
					, { 0x302B, new ChangeParamValueInfo("Компонент 42",      ChangeParamTypeEnum.float32) }
					, { 0x302C, new ChangeParamValueInfo("Компонент 43",      ChangeParamTypeEnum.float32) }
					, { 0x302D, new ChangeParamValueInfo("Компонент 44",      ChangeParamTypeEnum.float32) }
					, { 0x302E, new ChangeParamValueInfo("Компонент 45",      ChangeParamTypeEnum.float32) }
					, { 0x302F, new ChangeParamValueInfo("Компонент 46",      ChangeParamTypeEnum.float32) }
					, { 0x3030, new ChangeParamValueInfo("Компонент 47",      ChangeParamTypeEnum.float32) }
					, { 0x3031, new ChangeParamValueInfo("Компонент 48",      ChangeParamTypeEnum.float32) }
					, { 0x3032, new ChangeParamValueInfo("Компонент 49",      ChangeParamTypeEnum.float32) }
					, { 0x3033, new ChangeParamValueInfo("Компонент 50",      ChangeParamTypeEnum.float32) }
					, { 0x3034, new ChangeParamValueInfo("Компонент 51",      ChangeParamTypeEnum.float32) }
					, { 0x3035, new ChangeParamValueInfo("Компонент 52",      ChangeParamTypeEnum.float32) }
					, { 0x3036, new ChangeParamValueInfo("Компонент 53",      ChangeParamTypeEnum.float32) }
					, { 0x3037, new ChangeParamValueInfo("Компонент 54",      ChangeParamTypeEnum.float32) }
					, { 0x3038, new ChangeParamValueInfo("Компонент 55",      ChangeParamTypeEnum.float32) }
					, { 0x3039, new ChangeParamValueInfo("Компонент 56",      ChangeParamTypeEnum.float32) }
					, { 0x303A, new ChangeParamValueInfo("Компонент 57",      ChangeParamTypeEnum.float32) }
					, { 0x303B, new ChangeParamValueInfo("Компонент 58",      ChangeParamTypeEnum.float32) }
					, { 0x303C, new ChangeParamValueInfo("Компонент 59",      ChangeParamTypeEnum.float32) }
					, { 0x303D, new ChangeParamValueInfo("Компонент 60",      ChangeParamTypeEnum.float32) }
					, { 0x303E, new ChangeParamValueInfo("Компонент 61",      ChangeParamTypeEnum.float32) }
					, { 0x303F, new ChangeParamValueInfo("Компонент 62",      ChangeParamTypeEnum.float32) }
					, { 0x3040, new ChangeParamValueInfo("Компонент 63",      ChangeParamTypeEnum.float32) }
					, { 0x3042, new ChangeParamValueInfo("Договорное значение коэффициента сжимаемости",       ChangeParamTypeEnum.float32) }
					, { 0x4000, new ChangeParamValueInfo("Точка доступа для GPRS",													 ChangeParamTypeEnum.ASCII ) }
					, { 0x4001, new ChangeParamValueInfo("Логин для точки доступа",													   ChangeParamTypeEnum.ASCII ) }
					, { 0x4002, new ChangeParamValueInfo("Пароль для точки доступа",													  ChangeParamTypeEnum.ASCII ) }
					, { 0x4003, new ChangeParamValueInfo("IP адрес сервера основной",												 ChangeParamTypeEnum.IPAddr_v4 ) }
					, { 0x4004, new ChangeParamValueInfo("IP адрес резервный",												 ChangeParamTypeEnum.IPAddr_v4 ) }
					, { 0x4005, new ChangeParamValueInfo("IP порт основной",															ChangeParamTypeEnum.uint16 ) }
					, { 0x4006, new ChangeParamValueInfo("IP порт резервный",															ChangeParamTypeEnum.uint16 ) }
					, { 0x4007, new ChangeParamValueInfo("Телефон для CSD основной",													   ChangeParamTypeEnum.PhoneBCD ) }
					, { 0x4008, new ChangeParamValueInfo("Телефон для CSD резервный",													  ChangeParamTypeEnum.PhoneBCD ) }
					, { 0x4009, new ChangeParamValueInfo("Порт входящего TCP/IP соединения",											   ChangeParamTypeEnum.uint16 ) }
					, { 0x400A, new ChangeParamValueInfo("Таймаут соединения, мин",														ChangeParamTypeEnum.uint16 ) }
					, { 0x400B, new ChangeParamValueInfo("Кол-во повторов выхода на связь в случае ошибки",							   ChangeParamTypeEnum.uint16 ) }
					, { 0x400C, new ChangeParamValueInfo("Пауза после первой попытки подключения в случае ошибки, мин",				ChangeParamTypeEnum.uint16 ) }
					, { 0x400D, new ChangeParamValueInfo("Пауза между последующими попытками подключения в случае ошибки, мин",		  ChangeParamTypeEnum.uint16 ) }
					, { 0x4015, new ChangeParamValueInfo("Расписание входящей связи 1:повторы ожидания входящей связи", 			ChangeParamTypeEnum.TWaitConnect ) }
					, { 0x4016, new ChangeParamValueInfo("Расписание входящей связи 2:повторы ожидания входящей связи", 			ChangeParamTypeEnum.TWaitConnect ) }
					, { 0x4017, new ChangeParamValueInfo("Расписание входящей связи 3:повторы ожидания входящей связи", 			ChangeParamTypeEnum.TWaitConnect ) }
					, { 0x4018, new ChangeParamValueInfo("Расписание входящей связи 1: время ожидания соединения", 					ChangeParamTypeEnum.uint16 ) }
					, { 0x4019, new ChangeParamValueInfo("Расписание входящей связи 2: время ожидания соединения", 					ChangeParamTypeEnum.uint16 ) }
					, { 0x401A, new ChangeParamValueInfo("Расписание входящей связи 3: время ожидания соединения", 					ChangeParamTypeEnum.uint16 ) }
					, { 0x4024, new ChangeParamValueInfo("Маска активных НС для выхода на связь по событиям", 							ChangeParamTypeEnum.uint32 ) }
					, { 0x4025, new ChangeParamValueInfo("Маска активных тревог для выхода на связь по событиям", 						ChangeParamTypeEnum.uint32 ) }
					, { 0x4026, new ChangeParamValueInfo("Способ выхода на связь по событиям", 											ChangeParamTypeEnum.uint16 ) }
					, { 0x4027, new ChangeParamValueInfo("Данные, которые передаются при выходе на связь по событиям",  				ChangeParamTypeEnum.uint32 ) }
					, { 0x4028, new ChangeParamValueInfo("Кол-во суток, за которые передается архив событий",							   ChangeParamTypeEnum.uint16 ) }
					, { 0x4029, new ChangeParamValueInfo("Кол-во записей часового архива для передачи",									 ChangeParamTypeEnum.uint16 ) }
					, { 0x402A, new ChangeParamValueInfo("Кол-во записей суточного архива для передачи",									ChangeParamTypeEnum.uint16 ) }
					, { 0x402B, new ChangeParamValueInfo("Кол-во записей месячного архива для передачи",									ChangeParamTypeEnum.uint16 ) }
					, { 0x402C, new ChangeParamValueInfo("Кол-во записей интервального архива для передачи",								ChangeParamTypeEnum.uint16 ) }
					, { 0x4031, new ChangeParamValueInfo("Расписание выхода на связь 1: Повтор выхода на связь", 						ChangeParamTypeEnum.TConnection ) }
					, { 0x4032, new ChangeParamValueInfo("Расписание выхода на связь 1: Способ выхода на связь", 						ChangeParamTypeEnum.uint16 ) }
					, { 0x4033, new ChangeParamValueInfo("Расписание выхода на связь 1: Данные, которые передаются при выходе на связь",	ChangeParamTypeEnum.uint32 ) }
					, { 0x4034, new ChangeParamValueInfo("Расписание выхода на связь 1: Кол-во суток, за которые передается архив событий",ChangeParamTypeEnum.uint16 ) }
					, { 0x4035, new ChangeParamValueInfo("Расписание выхода на связь 1: Кол-во записей часового архива для передачи",	 ChangeParamTypeEnum.uint16 ) }
					, { 0x4036, new ChangeParamValueInfo("Расписание выхода на связь 1: Кол-во записей суточного архива для передачи",	ChangeParamTypeEnum.uint16 ) }
					, { 0x4037, new ChangeParamValueInfo("Расписание выхода на связь 1: Кол-во записей месячного архива для передачи", 	ChangeParamTypeEnum.uint16 ) }
					, { 0x4038, new ChangeParamValueInfo("Расписание выхода на связь 1: Кол-во записей интервального архива для передачи",ChangeParamTypeEnum.uint16 ) }
					, { 0x403F, new ChangeParamValueInfo("Расписание выхода на связь 2: Повтор выхода на связь", 						ChangeParamTypeEnum.TConnection ) }
					, { 0x4040, new ChangeParamValueInfo("Расписание выхода на связь 2: Способ выхода на связь", 						ChangeParamTypeEnum.uint16 ) }
					, { 0x4041, new ChangeParamValueInfo("Расписание выхода на связь 2: Данные, которые передаются при выходе на связь",	ChangeParamTypeEnum.uint32 ) }
					, { 0x4042, new ChangeParamValueInfo("Расписание выхода на связь 2: Кол-во суток, за которые передается архив событий",ChangeParamTypeEnum.uint16 ) }
					, { 0x4043, new ChangeParamValueInfo("Расписание выхода на связь 2: Кол-во записей часового архива для передачи",	 ChangeParamTypeEnum.uint16 ) }
					, { 0x4044, new ChangeParamValueInfo("Расписание выхода на связь 2: Кол-во записей суточного архива для передачи",	ChangeParamTypeEnum.uint16 ) }
					, { 0x4045, new ChangeParamValueInfo("Расписание выхода на связь 2: Кол-во записей месячного архива для передачи", 	ChangeParamTypeEnum.uint16 ) }
					, { 0x4046, new ChangeParamValueInfo("Расписание выхода на связь 2: Кол-во записей интервального архива для передачи",ChangeParamTypeEnum.uint16 ) }
					, { 0x404D, new ChangeParamValueInfo("Расписание выхода на связь 3: Повтор выхода на связь", 						ChangeParamTypeEnum.TConnection ) }
					, { 0x404E, new ChangeParamValueInfo("Расписание выхода на связь 3: Способ выхода на связь", 						ChangeParamTypeEnum.uint16 ) }
					, { 0x404F, new ChangeParamValueInfo("Расписание выхода на связь 3: Данные, которые передаются при выходе на связь", 	ChangeParamTypeEnum.uint32 ) }
					, { 0x4050, new ChangeParamValueInfo("Расписание выхода на связь 3: Кол-во суток, за которые передается архив событий",ChangeParamTypeEnum.uint16 ) }
					, { 0x4051, new ChangeParamValueInfo("Расписание выхода на связь 3: Кол-во записей часового архива для передачи", 	 ChangeParamTypeEnum.uint16 ) }
					, { 0x4052, new ChangeParamValueInfo("Расписание выхода на связь 3: Кол-во записей суточного архива для передачи",	ChangeParamTypeEnum.uint16 ) }
					, { 0x4053, new ChangeParamValueInfo("Расписание выхода на связь 3: Кол-во записей месячного архива для передачи", 	ChangeParamTypeEnum.uint16 ) }
					, { 0x4054, new ChangeParamValueInfo("Расписание выхода на связь 3: Кол-во записей интервального архива для передачи",ChangeParamTypeEnum.uint16 ) }
				};
				return resSL;
			}
			/// <summary>
			/// Name and decode type of one parameter code. The constructor always leaves Format
			/// null, so the decoders fall back to plain ToString. IsHex is false unless it is
			/// passed explicitly.
			/// </summary>
			private class ChangeParamValueInfo {
				public readonly bool IsHex;
				public readonly string Name;
				public readonly string Format;
				public readonly ChangeParamTypeEnum ChangeParamType;
				/// <summary>
				/// Decodes one value at offset in register byte order, big-endian as set by
				/// m_InitOptions_Reg, and advances offset by the bytes consumed, so a second call
				/// continues at the old value. For example, uint16 bytes 0x01 0x2C give "300" and
				/// advance offset by 2. PhoneBCD and the fallback dump leave offset unchanged.
				/// </summary>
				private static string S_GetInfo( ChangeParamValueInfo paramInfo, byte[] dataRAW, ref int offset, int size ) {
					string res = null; Convert8BytesBlock value = new Convert8BytesBlock();
					switch ( paramInfo.ChangeParamType ) {
						case ChangeParamTypeEnum.uint8:
							res = paramInfo.IsHex ? "0x" + dataRAW[0].ToString( "X2" ) : dataRAW[0].ToString(); offset += 1;
							break;
						case ChangeParamTypeEnum.uint16:
							// uint16, uint32 and float32 read from offset with the 2- and 4-byte
							// register orders.
							value.LoadBytes_2( dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes );
							res = paramInfo.IsHex ? "0x" + value.Word0.ToString( "X4" ) : value.Word0.ToString(); offset += 2;
							break;
						case ChangeParamTypeEnum.uint32:
							value.LoadBytes_4( dataRAW, offset, m_InitOptions_Reg.BytesOrder_4Bytes );
							res = paramInfo.IsHex ? "0x" + value.DWord0.ToString( "X8" ) : value.DWord0.ToString(); offset += 4;
							break;
						case ChangeParamTypeEnum.float32:
							value.LoadBytes_4( dataRAW, offset, m_InitOptions_Reg.BytesOrder_4Bytes );
							res = value.Float0.ToString(); offset += 4;
							break;

						case ChangeParamTypeEnum.TDateTime:
							// Always consumes 8 bytes, whichever of its two layouts
							// GetDatetimeFromData accepted.
							res = GetDatetimeFromData( dataRAW, offset, size ); offset += 8;
							break;
						case ChangeParamTypeEnum.TDateTime_Unix:
							value.LoadBytes_4( dataRAW, offset, m_InitOptions_Reg.BytesOrder_4Bytes );
							// 621355968000000000 is the DateTime tick count of the Unix epoch, so
							// the 4-byte value is read as seconds since that epoch.
							DateTime dateTime = new DateTime( 621355968000000000L );
							dateTime = dateTime.AddSeconds( (double)value.DWord0 );
							res = dateTime.ToString( "yyyy.MM.dd HH:mm:ss" ); offset += 4;
							break;
						case ChangeParamTypeEnum.e_uint16_01:
							value.LoadBytes_2( dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes );
							res = value.Word0 == 0 ? "ВЫКЛ" : "ВКЛ"; offset += 2;
							break;
						case ChangeParamTypeEnum.ASCII:
							// Offset advances by the string length and skips no terminator. With
							// code page 1251, characters and bytes count the same. An empty or
							// null result leaves offset unchanged.
							res = GetParamValue_ASCII( dataRAW, offset, size ); if ( !string.IsNullOrEmpty( res ) ) { offset += res.Length; }
							break;
						case ChangeParamTypeEnum.PhoneBCD:
							res = GetPhoneNumberFromBCD( dataRAW, offset, size );
							break;
						case ChangeParamTypeEnum.TWaitConnect:
						case ChangeParamTypeEnum.TConnection:
							// The address kind comes from bit 7 of the 16-bit word just before
							// offset. Set means a BCD phone number. Clear means IPv4 followed by a
							// big-endian port. Six bytes are consumed either way. At offset 0 or 1
							// there is no preceding word, so the raw bytes are dumped.
							if ( offset >= 2 ) {
								if ( ( ( dataRAW[offset - 2] << 8 | dataRAW[offset - 1] ) & 128 ) != 0 ) {
									res = GetPhoneNumberFromBCD( dataRAW, offset, size );
								} else {
									res = GetIPAddrV4( dataRAW, offset, size );
									value.LoadBytes_2( dataRAW, offset + 4, m_InitOptions_Reg.BytesOrder_2Bytes );
									res = res + "," + value.Word0;
								}
								offset += 6;
							} else {
								res = "0x" + BitConverter.ToString( dataRAW, offset, size ).Replace( "-", string.Empty );
							}
							break;
						case ChangeParamTypeEnum.IPAddr_v4:
							res = GetIPAddrV4( dataRAW, offset, size ); offset += 4;
							break;
						case ChangeParamTypeEnum.pwdlevel16:
							value.LoadBytes_2( dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes );
							res = "Уровень " + value.Word0; offset += 2;
							break;
						case ChangeParamTypeEnum.bridge_bp20_16:
							value.LoadBytes_2( dataRAW, offset, m_InitOptions_Reg.BytesOrder_2Bytes );
							res = value.Word0 == 0 ? "ВЫКЛЮЧЕН" : "ВКЛЮЧЕН"; offset += 2;
							break;
						default:
							// Any other type prints the size bytes as one hex string with no
							// separators, e.g. 0x0A1B.
							res = "0x" + BitConverter.ToString( dataRAW, offset, size ).Replace( "-", string.Empty );
							break;
					}
					return res;
				}
				/// <summary>
				/// isHex switches uint8, uint16 and uint32 output in S_GetInfo to 0x-prefixed hex
				/// with 2, 4 or 8 digits.
				/// </summary>
				public ChangeParamValueInfo( string _Name, ChangeParamTypeEnum _ChangeParamType, bool isHex = false ) {
					Format = null; IsHex = isHex; Name = _Name; ChangeParamType = _ChangeParamType;
				}
				/// <summary>
				/// Decodes the new value first. The old value follows only when requested and when
				/// at least 4 bytes remain. A null new value gives null. The result reads like
				/// "'Время активности дисплея' с 10 на 30", or without the "с" part when there is
				/// no old value.
				/// </summary>
				public string GetInfo( byte[] dataRAW, int offset, int size, bool hasOldValue ) {
					string resStr = null, oldValueStr = null;
					string newValueStr = S_GetInfo( this, dataRAW, ref offset, size );
					if ( hasOldValue ) {
						if ( dataRAW.Length - offset >= 4 ) {
							oldValueStr = S_GetInfo( this, dataRAW, ref offset, dataRAW.Length - offset );
						}
					}
					if ( newValueStr != null ) {
						if ( oldValueStr != null ) {
							resStr = string.Format( "'{0}' с {1} на {2}", Name, oldValueStr, newValueStr );
						} else resStr = string.Format( "'{0}' на {1}", Name, newValueStr );
					}
					return resStr;
				}
			}
			/// <summary>
			/// Reads a zero-terminated Windows-1251 string: bytes 'A', 'B', 0 give "AB".
			/// </summary>
			private static string GetParamValue_ASCII( byte[] rawData, int offset, int size ) {
				string resStr = null;
				// IndexOf returns -1 when no zero byte follows offset. That takes the branch that
				// decodes size bytes, so size must not reach past the buffer.
				int controlOffset = Array.IndexOf<byte>( rawData, 0, offset );
				// A zero right at offset gives an empty string rather than null.
				if ( controlOffset != offset ) {
					if ( controlOffset > offset ) {
						resStr = Encoding.GetEncoding( 1251 ).GetString( rawData, offset, ( controlOffset - offset ) );
					} else {
						resStr = Encoding.GetEncoding( 1251 ).GetString( rawData, offset, size );
					}
				} else resStr = string.Empty;
				return resStr;
			}
			/// <summary>
			/// Decodes one value at offset with little-endian numbers and reports through
			/// oldValueOffset where the next value would start. An oldValueOffset of 0 means no old
			/// value follows.
			/// </summary>
			private static string GetParamNameAndValuesByTypeFromRAWData_Advanced( ChangeParamValueInfo paramInfo, byte[] rawData, int offset, out int oldValueOffset ) {
				int size = rawData.Length;
				// 22 is the length of the fw43 record buffer; the 20-byte buffer of the
				// single-record task is capped to 8 bytes here.
				if ( rawData.Length != 22 ) {
					//this is not a journal of changing the coefficients and constants, there are other modifications
					//and therefore there is no old value, there is only a new one
					size = rawData.Length > 8 ? 8 : rawData.Length;
				}
				oldValueOffset = 0;
				string resStr = null;
				try {
					Convert8BytesBlock val2 = new Convert8BytesBlock();
					switch ( paramInfo.ChangeParamType ) {
						case ChangeParamTypeEnum.ASCII:
							resStr = GetParamValue_ASCII( rawData, offset, size );
							if ( !string.IsNullOrEmpty( resStr ) ) {
								// An old value is expected after the terminator only when more
								// than two bytes remain. A 5-byte string in 22 bytes gives
								// oldValueOffset 6. The offset counts from the start of the buffer
								// and holds for a new value at offset 0.
								if ( size - resStr.Length > 2 ) {
									oldValueOffset = resStr.Length + 1;
								}
							}
							break;
						case ChangeParamTypeEnum.e_uint16_01:
							// Numbers here are little-endian, matching how ProcessAnswer stores
							// each register low byte first. S_GetInfo uses register order instead.
							val2.LoadBytes_2( rawData, offset, BytesOrder.LE2_12 );
							resStr = ( val2.Word0 == 0 ) ? "Выкл" : "ВКЛ"; oldValueOffset = 2;
							break;
						case ChangeParamTypeEnum.bridge_bp20_16:
							val2.LoadBytes_2( rawData, offset, BytesOrder.LE2_12 );
							resStr = ( val2.Word0 == 0 ) ? "ВЫКЛЮЧЕН" : "ВКЛЮЧЕН"; oldValueOffset = 2;
							break;
						case ChangeParamTypeEnum.float32:
							val2.LoadBytes_4( rawData, offset, BytesOrder.LE4_1234 );
							resStr = ( string.IsNullOrEmpty( paramInfo.Format ) ) ? val2.Float0.ToString() : val2.Float0.ToString( paramInfo.Format ); oldValueOffset = 4;
							break;
						case ChangeParamTypeEnum.IPAddr_v4:
							// The IpV4Rev variable formats the address. Here size is the whole
							// buffer length, not four.
							var ipVar = new SlaveVar_IPAddress( 0, SlaveVar_IPAddress.ValueTypes.IpV4Rev, "IP адрес" );
							ipVar.LoadDataFromBuffer( rawData, offset, size );
							if ( ipVar.IsLoaded ) { resStr = ipVar.GetFormattedValue(); }
							oldValueOffset = 4;
							break;
						// PhoneBCD, pwdlevel16 and TDateTime leave oldValueOffset at 0, so
						// FillRecordInfo shows only a new value for them.
						case ChangeParamTypeEnum.PhoneBCD:
							resStr = GetPhoneNumberFromBCD( rawData, offset, size );
							break;
						case ChangeParamTypeEnum.pwdlevel16:
							val2.LoadBytes_2( rawData, offset, BytesOrder.LE2_12 );
							resStr = "Смена пароля для уровня " + val2.Word0.ToString();
							break;
						case ChangeParamTypeEnum.TConnection:
							// Offset 0 (new value) and any other offset (old value) pick different
							// value types of SlaveVar_TConnect. The same rule applies to
							// SlaveVar_WaitConnect below.
							var tTConnectionValue = (Device_BP20Uni.SlaveVar_TConnect.ValueTypes)( offset == 0 ? 288U : 32U );
							var tTConnectionVar = new Device_BP20Uni.SlaveVar_TConnect( 0, tTConnectionValue, "Повтор выхода на связь" );
							tTConnectionVar.LoadDataFromBuffer( rawData, offset, size );
							if ( tTConnectionVar.IsLoaded ) { resStr = tTConnectionVar.GetFormattedValue(); }
							oldValueOffset = 4;
							break;
						case ChangeParamTypeEnum.TDateTime:
							resStr = GetDatetimeFromData( rawData, offset, size );
							break;
						case ChangeParamTypeEnum.TDateTime_Unix:
							resStr = GetDatetimeUnixFromData( rawData, offset ); oldValueOffset = 4;
							break;
						case ChangeParamTypeEnum.TWaitConnect:
							var tWaitConnectValue = (Device_BP20Uni.SlaveVar_WaitConnect.ValueTypes)( offset == 0 ? 288U : 32U );
							var tWaitConnectVar = new Device_BP20Uni.SlaveVar_WaitConnect( 0, tWaitConnectValue, "Ожидание выхода на связь" );
							tWaitConnectVar.LoadDataFromBuffer( rawData, offset, size );
							if ( tWaitConnectVar.IsLoaded ) { resStr = tWaitConnectVar.GetFormattedValue(); }
							oldValueOffset = 4;
							break;
						case ChangeParamTypeEnum.uint16:
							val2.LoadBytes_2( rawData, offset, BytesOrder.LE2_12 );
							resStr = ( string.IsNullOrEmpty( paramInfo.Format ) ) ? val2.Word0.ToString() : val2.Word0.ToString( paramInfo.Format ); oldValueOffset = 2;
							break;
						case ChangeParamTypeEnum.uint32:
							val2.LoadBytes_4( rawData, offset, BytesOrder.LE4_1234 );
							resStr = ( string.IsNullOrEmpty( paramInfo.Format ) ) ? val2.DWord0.ToString() : val2.DWord0.ToString( paramInfo.Format ); oldValueOffset = 4;
							break;
						case ChangeParamTypeEnum.uint8:
							resStr = ( string.IsNullOrEmpty( paramInfo.Format ) ) ? rawData[offset].ToString() : rawData[offset].ToString( paramInfo.Format ); oldValueOffset = 1;
							break;
					}
				} catch {
					// Any exception, such as reading past the buffer, falls back to a
					// dash-separated hex dump of the first size bytes counted from 0, not from
					// offset.
					resStr = BitConverter.ToString( rawData, 0, size );
				}
				return resStr;
			}
			/// <summary>
			/// Tries two 8-byte layouts and keeps the first one that gives a plausible year.
			/// Milliseconds are 5 times a byte, so a byte of 100 gives 500 ms, while a byte above
			/// 199 exceeds 999 ms and makes the DateTime constructor throw for that layout.
			/// </summary>
			private static string GetDatetimeFromData( byte[] rawData, int offset, int size ) {
				string resStr = null; bool isFail = false;
				try {
					DateTime today = DateTime.Today;
					// First layout: day, month, year big-endian in bytes 2-3, hour, minute,
					// second, then the millisecond byte.
					int year = ( ( rawData[( 2 + offset )] << 8 ) | rawData[( 3 + offset )] );
					DateTime dateTime = new DateTime( year, (int)rawData[( 1 + offset )], (int)rawData[offset], (int)rawData[( 4 + offset )], (int)rawData[( 5 + offset )], (int)rawData[( 6 + offset )], ( 5 * (int)rawData[( 7 + offset )] ) );
					resStr = dateTime.ToString( "yyyy.MM.dd HH:mm:ss.fff" );
					// Years before 2014 or after next year count as a failed decode, which moves
					// on to the second layout.
					if ( dateTime.Year < 2014 || dateTime.Year > today.Year + 1 ) { isFail = true; }
				} catch { isFail = true; }
				if ( isFail ) {
					try {
						DateTime today = DateTime.Today;
						// Second layout, reversed: millisecond byte, second, minute, hour, year
						// little-endian in bytes 4-5, month, day.
						int year = ( ( rawData[( 5 + offset )] << 8 ) | rawData[( 4 + offset )] );
						DateTime dateTime = new DateTime( year, (int)rawData[( 6 + offset )], (int)rawData[( 7 + offset )], (int)rawData[( 3 + offset )], (int)rawData[( 2 + offset )], (int)rawData[( 1 + offset )], ( 5 * (int)rawData[( 0 + offset )] ) );
						resStr = dateTime.ToString( "yyyy.MM.dd HH:mm:ss.fff" );
						if ( dateTime.Year < 2014 || dateTime.Year > today.Year + 1 ) { isFail = true; } else isFail = false;
					} catch { isFail = true; }
				}
				// Neither layout gave a plausible date, so size bytes from offset are dumped,
				// dash-separated.
				if ( isFail )
					resStr = BitConverter.ToString( rawData, offset, size );
				return resStr;
			}
			/// <summary>
			/// Reads little-endian Unix seconds. A year before 2016 returns null, and
			/// FillRecordInfo then shows no value.
			/// </summary>
			private static string GetDatetimeUnixFromData( byte[] rawData, int offset ) {
				string resStr = null;
				Convert8BytesBlock value = new Convert8BytesBlock();
				value.LoadBytes_4( rawData, offset, BytesOrder.LE4_1234 );
				DateTime dateTime = new DateTime( 621355968000000000L );
				dateTime = dateTime.AddSeconds( (double)value.DWord0 );
				if ( dateTime.Year >= 2016 ) { resStr = dateTime.ToString( "yyyy.MM.dd HH:mm:ss" ); }
				return resStr;
			}
			/// <summary>
			/// Splits each byte into two nibbles, high nibble first, until nibble 15. Bytes 0x79
			/// 0x12 0x3F give "79123". Nibble 10 becomes '+', 11 '.', and 12 '*'.
			/// </summary>
			private static string GetPhoneNumberFromBCD( byte[] rawData, int offset, int size ) {
				string phone = "";
				List<byte> list = new List<byte>();
				for ( int i = 0; i < size; i++ ) {
					list.Add( (byte)( ( rawData[i + offset] & 0xF0 ) >> 4 ) );
					list.Add( (byte)( rawData[i + offset] & 0x0F ) );
				}
				foreach ( byte current in list ) {
					if ( current == 15 ) break;
					char c = '.';
					switch ( current ) {
						case 10:
							c = '+';
							break;
						case 12:
							c = '*';
							break;
						case 15:
							c = '0';
							break;
						default:
							if ( current == 11 ) c = '.'; else c = (char)( 48 + current );
							break;
					}
					phone += c.ToString();
				}
				return phone;
			}
			/// <summary>
			/// size is ignored; exactly four bytes from offset are printed in array order.
			/// </summary>
			private static string GetIPAddrV4( byte[] rawData, int offset, int size ) {
				return string.Format( "{0}.{1}.{2}.{3}", rawData[offset], rawData[offset + 1], rawData[offset + 2], rawData[offset + 3] );
			}
			/// <summary>
			/// Without a name for the bit, the mask is shown in hex: index 3 gives "0x00000008".
			/// </summary>
			private static string GetTextForFlagsVariable( SlaveVar_Flags paramVar, int flagIdx ) {
				string resStr = string.Format( "0x{0:X8}", ( 1 << flagIdx ) );
				if ( paramVar != null && paramVar.FlagValuesArray != null && flagIdx >= 0 && flagIdx < paramVar.FlagValuesArray.Length ) {
					resStr = paramVar.FlagValuesArray[flagIdx];
				}
				return resStr;
			}

			/// <summary>
			/// Returns one record, or null until every header variable is loaded and ProcessAnswer
			/// has packed the parameter bytes. The low byte of the code register is the event code.
			/// A nonzero high byte becomes LevelCode, and a zero high byte leaves LevelCode unset.
			/// </summary>
			public override IList<SingleJournalRecord> GetRecordsInfo() {
				SingleJournalRecord[] res = null;
				if ( m_IndexOfRequestingRecordVar.IsLoaded &&
					 m_RER_RecordDateTimeVar.IsLoaded &&
					 m_RER_EventCodeVar.IsLoaded &&
					 m_RER_ParamCodeVar.IsLoaded &&
					 ( m_EventParamValueData != null ) ) {
					int eventCode = m_RER_EventCodeVar.GetAsInt32 & 0xFF;
					res = new SingleJournalRecord[1];
					res[0] = new SingleJournalRecord();
					res[0].EventNumber = (uint)m_IndexOfRequestingRecordVar.GetAsInt64;
					res[0].EventCode = eventCode;
					if ( ( m_RER_EventCodeVar.GetAsInt32 >> 8 ) != 0 ) {
						res[0].LevelCode = ( m_RER_EventCodeVar.GetAsInt32 >> 8 );
					}
					if ( res[0].EventCode != 1 &&
						 res[0].EventCode != 2 &&
						 res[0].EventCode != 5 &&
						 res[0].EventCode != 6 ) {
						res[0].ParamCode = m_RER_ParamCodeVar.GetAsInt32;
					}
					res[0].ParamCode = m_RER_ParamCodeVar.GetAsInt32;
					res[0].EventDateTime = m_RER_RecordDateTimeVar.VariableValue;
					// Naming and value decoding for the record is delegated to the routine shared
					// with the fw43 task.
					FillRecordInfo( m_DeviceBP20, res[0], m_EventParamValueData );
				}
				return res;
			}

			/// <summary>
			/// Turns event code, parameter code and parameter bytes into the record's name, text
			/// and new and old values. Unlisted event codes keep the numeric code as the name.
			/// ParamCode.Value is read in most branches, so the caller must have set ParamCode.
			/// </summary>
			internal static void FillRecordInfo( Device_VT_Uni _DeviceBP20, SingleJournalRecord res, byte[] m_EventParamValueData ) {
				res.EventName = res.EventCode.ToString();
				switch ( res.EventCode ) {
					case 1:
						res.EventName = "Очистка архива событий";
						break;
					case 2:
						res.EventName = "";
						break;
					case 3:
						res.EventName = string.Empty;
						// Each set bit of the parameter code appends a reset cause, separated by
						// commas. 0x41 gives "Включение питания, Программный сброс".
						if ( ( res.ParamCode.Value & 1 ) != 0 ) {
							if ( res.EventName.Length != 0 ) { res.EventName += ", "; }
							res.EventName += "Включение питания";
						}
						if ( ( res.ParamCode.Value & 2 ) != 0 ) {
							if ( res.EventName.Length != 0 ) { res.EventName += ", "; }
							res.EventName += "Сбой питания 3,3 В";
						}
						if ( ( res.ParamCode.Value & 4 ) != 0 ) {
							if ( res.EventName.Length != 0 ) { res.EventName += ", "; }
							res.EventName += "Сбой питания 1,8 В";
						}
						if ( ( res.ParamCode.Value & 8 ) != 0 ) {
							if ( res.EventName.Length != 0 ) { res.EventName += ", "; }
							res.EventName += "Внешний сброс";
						}
						if ( ( res.ParamCode.Value & 16 ) != 0 ) {
							if ( res.EventName.Length != 0 ) { res.EventName += ", "; }
							res.EventName += "Сброс от WDT";
						}
						if ( ( res.ParamCode.Value & 32 ) != 0 ) {
							if ( res.EventName.Length != 0 ) { res.EventName += ", "; }
							res.EventName += "Сброс ядра";
						}
						if ( ( res.ParamCode.Value & 64 ) != 0 ) {
							if ( res.EventName.Length != 0 ) { res.EventName += ", "; }
							res.EventName += "Программный сброс";
						}
						// The software-reset bit also carries a timestamp: second, minute and hour
						// in bytes 1-3, year little-endian in bytes 4-5, then month and day. An
						// impossible date is swallowed and leaves EventText unset.
						if ( ( res.ParamCode.Value & 64 ) != 0 ) {
							int year = ( ( m_EventParamValueData[5] << 8 ) | m_EventParamValueData[4] );
							int month = ( m_EventParamValueData[6] );
							int day = ( m_EventParamValueData[7] );
							int hour = ( m_EventParamValueData[3] );
							int minute = ( m_EventParamValueData[2] );
							int second = ( m_EventParamValueData[1] );
							try {
								DateTime dateTime = new DateTime( year, month, day, hour, minute, second );
								res.EventText = dateTime.ToString( "yyyy.MM.dd HH:mm:ss" );
							} catch {
							}
						}
						break;
					case 4:
						res.EventName = "Изменение настроек";
						res.IsEventOfChangeSettings = true;
						ChangeParamValueInfo paramInfo;
						// Known codes are decoded with the new value at offset 0 and, when the
						// decoder reports a width, the old value right after it. For a uint16 code
						// the bytes 1E 00 0A 00 give new "30" and old "10".
						if ( S_ChangeParamValuesInfo.TryGetValue( res.ParamCode.Value, out paramInfo )
							 && ( paramInfo != null ) ) {
							int offset1;
							string newValue = GetParamNameAndValuesByTypeFromRAWData_Advanced( paramInfo, m_EventParamValueData, 0, out offset1 );
							string oldValue = null;
							if ( offset1 > 0 ) {
								oldValue = GetParamNameAndValuesByTypeFromRAWData_Advanced( paramInfo, m_EventParamValueData, offset1, out offset1 );
							}
							res.EventText = paramInfo.Name;
							res.ParamNewValue = newValue;
							if ( !string.IsNullOrEmpty( oldValue ) ) { res.ParamOldValue = oldValue; }
						} else {
							res.EventText = res.ParamCode.Value.ToString();
							// Unknown codes show the code number and the first 8 parameter bytes
							// as dash-separated hex. Both buffer sizes used here, 20 and 22, hold
							// at least 8 bytes.
							res.ParamNewValue = BitConverter.ToString( m_EventParamValueData, 0, 8 );
						}
						break;
					case 5:
						res.EventName = "Сброс настроек";
						break;
					case 6:
						res.EventName = "Обновление ПО";
						// The previous firmware version is read as a zero-terminated 1251 string
						// from the start of the parameter bytes.
						res.EventText = "С версии " + GetParamValue_ASCII( m_EventParamValueData, 0, m_EventParamValueData.Length );
						break;
					case 7:
						// Parameter codes outside 1-5 keep the numeric event name and set no text.
						switch ( res.ParamCode.Value ) {
							case 1:
								res.EventName = "Очистка архива данных";
								break;
							case 2:
								res.EventName = "Сброс суммарных счетчиков";
								break;
							case 3:
								res.EventName = "Выключение питания";
								break;
							case 4:
								res.EventName = "Переход в энергосберегающий режим";
								break;
							case 5:
								res.EventName = "Очистка журнала изменений параметров";
								break;
						}
						break;
					case 8:
						res.EventName = "Смена направления потока";
						// Codes other than 1 and 2 give an empty text.
						switch ( res.ParamCode.Value ) {
							case 1:
								res.EventText = "С прямого на обратный";
								break;
							case 2:
								res.EventText = "С обратного на прямой";
								break;
							default:
								res.EventText = string.Empty;
								break;
						}
						break;
					case 9:
						res.EventName = "Возникновение НС";
						// The parameter code is a bit index into the alarm flag names (cases 9-10)
						// or the alarm-and-warning flag names (cases 11-12).
						res.EventText = GetTextForFlagsVariable( _DeviceBP20.m_Cv_AlarmCode, res.ParamCode.Value );
						break;
					case 10:
						res.EventName = "Восстановление после НС";
						res.EventText = GetTextForFlagsVariable( _DeviceBP20.m_Cv_AlarmCode, res.ParamCode.Value );
						break;
					case 11:
						res.EventName = "Возникновение тревоги";
						res.EventText = GetTextForFlagsVariable( _DeviceBP20.m_Cv_AlarmsAndWarnings, res.ParamCode.Value );
						break;
					case 12:
						res.EventName = "Восстановление после тревоги";
						res.EventText = GetTextForFlagsVariable( _DeviceBP20.m_Cv_AlarmsAndWarnings, res.ParamCode.Value );
						break;
					case 13:
						res.EventName = "Расписание активно";
						// The parameter code is the schedule index; out-of-range values give the
						// unknown-schedule text.
						res.EventText = GetSheduleNameByCode( res.ParamCode.Value );
						break;
					case 14:
						res.EventName = "Успешный сеанс связи";
						// Successful and failed sessions are decoded the same way from the code
						// and the parameter bytes.
						res.EventText = GetConnetionStateByCode( res.ParamCode.Value, m_EventParamValueData );
						break;
					case 15:
						res.EventName = "Неуспешный сеанс связи";
						res.EventText = GetConnetionStateByCode( res.ParamCode.Value, m_EventParamValueData );
						break;
					case 16:
						res.EventName = "Смена состояния SIM-карты";
						// Codes 0-3 are known SIM states, and anything else is shown as an error
						// number.
						switch ( res.ParamCode.Value ) {
							case 0:
								res.EventText = "Не определено";
								break;
							case 1:
								res.EventText = "Не установлена";
								break;
							case 2:
								res.EventText = "Установлена и готова к использованию";
								break;
							case 3:
								res.EventText = "Установлена, но требуется ввод PIN кода";
								break;
							default:
								res.EventText = "Ошибка " + res.ParamCode.Value;
								break;
						}
						break;
				}
			}

			/// <summary>
			/// The third failure of a transaction ends the task; see ProcessAnswer for the earlier
			/// exits.
			/// </summary>
			protected readonly int m_MaxRetriesHPTr = 3;
			/// <summary>
			/// Record number to request: 1 for a fresh task, or the previous task's value plus 1
			/// when chained from one.
			/// </summary>
			public readonly uint m_ToReadRecNumInMonth = 1;
			/// <summary>
			/// Only carried over from a previous task of this type; 0 for a fresh task.
			/// </summary>
			public readonly uint m_RecsQuantityInMonth;
			public SlaveVar_Integer m_IndexOfRequestingRecordVar;
			protected IList<SubGroupWriteTask> SubGroupWriteTaskList;
			protected IList<SubGroupReadTask> SubGroupReadTaskList;
			protected SlaveVar_DateTime m_RER_RecordDateTimeVar;
			protected SlaveVar_Integer m_RER_EventCodeVar;
			protected SlaveVar_Integer m_RER_ParamCodeVar;
			protected SlaveVar_Integer m_RER_ParamData1Var;
			protected SlaveVar_Integer m_RER_ParamData2Var;
			protected SlaveVar_Integer m_RER_ParamData3Var;
			protected SlaveVar_Integer m_RER_ParamData4Var;
			protected SlaveVar_Integer m_RER_ParamData5Var;
			/// <summary>
			/// 20-byte buffer whose first 10 bytes hold ParamData1-5, each low byte first, and the
			/// rest stay zero. It is null until a read completes, which keeps GetRecordsInfo
			/// returning null.
			/// </summary>
			protected byte[] m_EventParamValueData;

			/// <summary>
			/// Null until the date/time variable has been loaded.
			/// </summary>
			public System.Nullable<System.DateTime> RER_RecordDateTime {
				get { return m_RER_RecordDateTimeVar.IsLoaded ? m_RER_RecordDateTimeVar.VariableValue : ( System.Nullable<System.DateTime> )null; }
			}
			protected Device_VT_Uni m_DeviceBP20;

			public MyHPTask_ReadEventArchiveRecord_Impl( HighPriorityTask prevTaskRef )
				: base( prevTaskRef.TaskSource, prevTaskRef, prevTaskRef.Callback_TransactionBegin, prevTaskRef.Callback_TransactionDone ) {

				// Every request and load goes through this cast, so the source must be a
				// Device_VT_Uni.
				m_DeviceBP20 = prevTaskRef.TaskSource as Device_VT_Uni;
				TaskMaxTimeToLife_Sec = 15;
				// Chaining: counts come from the previous task and the record number moves one
				// forward.
				if ( prevTaskRef is MyHPTask_ReadEventArchiveRecord_Impl ) {
					MyHPTask_ReadEventArchiveRecord_Impl _prevTaskRef = (MyHPTask_ReadEventArchiveRecord_Impl)prevTaskRef;
					m_RecsQuantityInMonth = _prevTaskRef.m_RecsQuantityInMonth;
					m_ToReadRecNumInMonth = _prevTaskRef.m_ToReadRecNumInMonth + 1;
				}

				List<ASlaveVariable> lst_PackedEventRecordInfoEx = null;
				// Запись				0x32200 + 0x0002                                         UInt32 word
				m_IndexOfRequestingRecordVar = new SlaveVar_Integer( 0x32200 + 0x002, SlaveVar_Integer.ValueTypes.UInt32, Device_VT_Uni.m_InitOptions_Reg, "Номер события в месяце" );
				lst_PackedEventRecordInfoEx = new List<ASlaveVariable>( 10 );
				lst_PackedEventRecordInfoEx.Add( m_IndexOfRequestingRecordVar );
				lst_PackedEventRecordInfoEx.Add( m_RER_EventCodeVar = new SlaveVar_Integer( 0x32200 + 0x004, Device_VT_Uni.S_UInt16Type, Device_VT_Uni.m_InitOptions_Reg, "Код события" ) );
				lst_PackedEventRecordInfoEx.Add( m_RER_RecordDateTimeVar = new SlaveVar_DateTime( 0x32200 + 0x005, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_VT_Uni.m_InitOptions_Reg, "Дата/время записи" ) );
				lst_PackedEventRecordInfoEx.Add( m_RER_ParamCodeVar = new SlaveVar_Integer( 0x32200 + 0x009, Device_VT_Uni.S_UInt16Type, Device_VT_Uni.m_InitOptions_Reg, "Код параметра" ) );
				lst_PackedEventRecordInfoEx.Add( m_RER_ParamData1Var = new SlaveVar_Integer( 0x32200 + 0x00A, Device_VT_Uni.S_UInt16Type, Device_VT_Uni.m_InitOptions_Reg, "Данные" ) );
				lst_PackedEventRecordInfoEx.Add( m_RER_ParamData2Var = new SlaveVar_Integer( 0x32200 + 0x00B, Device_VT_Uni.S_UInt16Type, Device_VT_Uni.m_InitOptions_Reg, "Данные" ) );
				lst_PackedEventRecordInfoEx.Add( m_RER_ParamData3Var = new SlaveVar_Integer( 0x32200 + 0x00C, Device_VT_Uni.S_UInt16Type, Device_VT_Uni.m_InitOptions_Reg, "Данные" ) );
				lst_PackedEventRecordInfoEx.Add( m_RER_ParamData4Var = new SlaveVar_Integer( 0x32200 + 0x00D, Device_VT_Uni.S_UInt16Type, Device_VT_Uni.m_InitOptions_Reg, "Данные" ) );
				lst_PackedEventRecordInfoEx.Add( m_RER_ParamData5Var = new SlaveVar_Integer( 0x32200 + 0x00E, Device_VT_Uni.S_UInt16Type, Device_VT_Uni.m_InitOptions_Reg, "Данные" ) );
				// Every variable is forced to word cells and made read/write, the record number
				// included.
				for ( int i = 0; i < lst_PackedEventRecordInfoEx.Count; i++ ) {
					lst_PackedEventRecordInfoEx[i].CellStoreType = SegmentCellType.Word;
					lst_PackedEventRecordInfoEx[i].SetReadWriteAccess( true, true );
				}
				m_IndexOfRequestingRecordVar.SetReadWriteAccess( true, true );

				var list_RecordIndexVarEx = new List<KeyValuePair<ASlaveVariable, object>>();
				// Only the record number is written. The pair becomes a write subgroup and the
				// read list becomes read subgroups, and the transactions use only the first of
				// each.
				list_RecordIndexVarEx.Add( new KeyValuePair<ASlaveVariable, object>( m_IndexOfRequestingRecordVar, m_ToReadRecNumInMonth ) );
				IList<KeyValuePair<ASlaveVariable, object>> _writeVarsParseErrors;
				// The parse-error list is not checked. If no subgroup is built,
				// SubGroupWriteTaskList[0] fails when the task sends.
				SubGroupWriteTaskList = SubGroupWriteTask.GetSubgroupsFromListOfVariables( m_DeviceBP20, list_RecordIndexVarEx, out _writeVarsParseErrors );
				SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables( m_DeviceBP20, 100, lst_PackedEventRecordInfoEx );
			}
			/// <summary>
			/// Three transaction numbers: 0 combined, 1 write, 2 read.
			/// </summary>
			internal override int? MaxTransactionsCount { get { return 3; } }
			public override int WriteCommandToSndBuf( long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr ) {

				int trNumber = _trNumber;
				trDescr = null;

				int sendedBytes = 0;
				_FirstAnswerBlockSize = 0;
				if ( trNumber < 0 ) { trNumber = 0; }

				// Moves the caller's transaction number to 1 as well, so ProcessAnswer handles the
				// answer as the write.
				if ( trNumber == 0 && !m_Fun_x17_available ) {
					trNumber = _trNumber = 1;
				}

				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				bool sendOk = false;
				switch ( trNumber ) {
					case 0:
						sendOk = m_DeviceBP20.MakeADU_ReadWriteMultipleRegs( globalTickMS, SubGroupReadTaskList[0], SubGroupWriteTaskList[0], sndBuf,
							ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
						// The builder's return value is replaced by the byte-count test.
						sendOk = sendedBytes > 0;
						trDescr = "Запрос сведений по событию номер (" + m_ToReadRecNumInMonth + ")...";
						break;
					case 1:
						// Writes only the record number, so the next transaction reads the record
						// it selected.
						sendedBytes = m_DeviceBP20.MakeADU_WriteSubGroup( SubGroupWriteTaskList[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
						sendOk = sendedBytes > 0;
						trDescr = "Запись номера события (" + m_ToReadRecNumInMonth + ") за месяц...";
						break;
					case 2:
						sendOk = m_DeviceBP20.MakeADU_ForUpdateObject( globalTickMS, sndBuf,
							ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
							SubGroupReadTaskList[0] );
						trDescr = "Запрос сведений...";
						break;
				}
				// A failed build returns 0 bytes.
				if ( !sendOk ) { return 0; }
				return sendedBytes;
			}

			public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes ) {
				TransactionResult transactionResult = TransactionResult.Undefined;
				// An empty reply becomes NoAnswer, unless the load below returns something else.
				if ( receivedBytes == 0 ) { transactionResult = TransactionResult.NoAnswer; }
				switch ( newTrNumber ) {
					case 0:
						transactionResult = m_DeviceBP20.LoadDataFromBuf_TSAFE( SubGroupReadTaskList[0],
							globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
						break;
					case 1:
						transactionResult = m_DeviceBP20.LoadDataFromBuf_TSAFE( SubGroupWriteTaskList[0],
							globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
						break;
					case 2:
						transactionResult = m_DeviceBP20.LoadDataFromBuf_TSAFE( SubGroupReadTaskList[0],
							globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
						break;
				}
				// Done on a read (0 or 2) packs the data words and ends the task. Done on the
				// write (1) steps to the read.
				if ( transactionResult == TransactionResult.Done ) {
					m_retryCnt = 0;
					if ( newTrNumber == 2 || newTrNumber == 0 ) {
						m_EventParamValueData = new byte[20];
						// Each register is stored low byte first: ParamData1 = 0x1234 becomes
						// bytes 34 12. Bytes 10-19 stay zero.
						m_EventParamValueData[0] = (byte)( m_RER_ParamData1Var.GetAsInt32 & 0xFF ); m_EventParamValueData[1] = (byte)( m_RER_ParamData1Var.GetAsInt32 >> 8 );
						m_EventParamValueData[2] = (byte)( m_RER_ParamData2Var.GetAsInt32 & 0xFF ); m_EventParamValueData[3] = (byte)( m_RER_ParamData2Var.GetAsInt32 >> 8 );
						m_EventParamValueData[4] = (byte)( m_RER_ParamData3Var.GetAsInt32 & 0xFF ); m_EventParamValueData[5] = (byte)( m_RER_ParamData3Var.GetAsInt32 >> 8 );
						m_EventParamValueData[6] = (byte)( m_RER_ParamData4Var.GetAsInt32 & 0xFF ); m_EventParamValueData[7] = (byte)( m_RER_ParamData4Var.GetAsInt32 >> 8 );
						m_EventParamValueData[8] = (byte)( m_RER_ParamData5Var.GetAsInt32 & 0xFF ); m_EventParamValueData[9] = (byte)( m_RER_ParamData5Var.GetAsInt32 >> 8 );
						newTrNumber = -1;
					} else newTrNumber++;
				} else if ( transactionResult != TransactionResult.Undefined ) {
					m_retryCnt++;
					// The third failure ends the task, as does a second protocol exception.
					if ( m_retryCnt >= m_MaxRetriesHPTr || ( transactionResult == TransactionResult.ProtocolException && m_retryCnt > 1 ) ) {
						newTrNumber = -1;
					}
					// A record reported as absent ends the task at once.
					if ( transactionResult == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 5 ) {
						newTrNumber = -1;
					}
				}
				return transactionResult;
			}
		}
		/// <summary>
		/// Reads a batch of journal records in one combined read/write. It writes the journal id
		/// and first record index at 0x32509/0x3250A, then reads 16 registers per record starting
		/// at 0x3250A. The range is [MyTask_IdxBegin, MyTask_IdxEnd). Journal id and counts come
		/// from the date-range query task or from the previous batch.
		/// </summary>
		internal class MyHPTask_ReadEventArchiveRecord_Impl_fw43 : HPTask_ReadEventsArchiveRecord_UniReport_v3 {
			internal const int C_MaxRecordsPerTransaction = 5;
			protected readonly ushort JournalId;//((EventType == EventTypeEnum.Alarms_ByDateTime) ? 5 : 6)
			protected readonly int m_QuantityOfRecords;
			protected readonly int m_FirstIndexOfArchive;
			protected readonly int m_QuantityItemsOfArchive;

			/// <summary>
			/// Range of the previous batch; 0 when built from the date-range query.
			/// </summary>
			protected readonly int PrevTask_IdxBegin;
			protected readonly int PrevTask_IdxEnd;
			protected int MyTask_IdxBegin;
			protected int MyTask_IdxEnd;

			private Device_VT_Uni m_Device_VT;

			/// <summary>
			/// The single write subgroup: journal id and first record index. It stays null if the
			/// helper splits or fails.
			/// </summary>
			public SubGroupWriteTask m_WriteSettings;
			public SlaveVar_Integer m_R2500_ArchType_Var;
			public SlaveVar_Integer m_R2500_IdxOfFirstRec_Var;
			public SubGroupReadTask m_ReadIntervalInfo;
			/// <summary>
			/// Created at the first record kept; it stays null when a batch holds only empty slots.
			/// </summary>
			private List<SingleJournalRecord> m_ReadedRecords = null;
			public override IList<SingleJournalRecord> GetRecordsInfo() {
				return m_ReadedRecords;
			}
			public MyHPTask_ReadEventArchiveRecord_Impl_fw43( HighPriorityTask prevTaskRef, int myTaskIdx_Begin, int myTaskIdx_End )
				: base( prevTaskRef.TaskSource, prevTaskRef, prevTaskRef.Callback_TransactionBegin, prevTaskRef.Callback_TransactionDone ) {
				m_Device_VT = prevTaskRef.TaskSource as Device_VT_Uni;
				Device_VT_Uni.MyHPTask_ReadEventArchiveInfoByDate_fw43 mainTask =
					prevTaskRef as Device_VT_Uni.MyHPTask_ReadEventArchiveInfoByDate_fw43;
				Device_VT_Uni.MyHPTask_ReadEventArchiveRecord_Impl_fw43 mainTask2 =
					prevTaskRef as Device_VT_Uni.MyHPTask_ReadEventArchiveRecord_Impl_fw43;

				// If prevTaskRef is neither type, the journal id and all counts stay 0.
				if ( mainTask != null ) {
					JournalId = mainTask.JournalId;
					m_QuantityOfRecords = mainTask.m_QuantityOfRecords;
					m_FirstIndexOfArchive = mainTask.m_FirstIndexOfSubDiapazon;
					m_QuantityItemsOfArchive = mainTask.m_QuantityItemsOfArchive;

					PrevTask_IdxBegin = 0;
					PrevTask_IdxEnd = 0;
				}

				if ( mainTask2 != null ) {
					JournalId = mainTask2.JournalId;
					m_QuantityOfRecords = mainTask2.m_QuantityOfRecords;
					m_FirstIndexOfArchive = mainTask2.m_FirstIndexOfArchive;
					m_QuantityItemsOfArchive = mainTask2.m_QuantityItemsOfArchive;

					PrevTask_IdxBegin = mainTask2.MyTask_IdxBegin;
					PrevTask_IdxEnd = mainTask2.MyTask_IdxEnd;
				}

				MyTask_IdxBegin = myTaskIdx_Begin;
				MyTask_IdxEnd = myTaskIdx_End;

				// Journal type at +9 and first index at +A, both one register.
				m_R2500_ArchType_Var = new SlaveVar_Integer( 0x32500 + 0x009, SlaveVar_Integer.ValueTypes.UInt16, Device_VT_Uni.m_InitOptions_Reg, "Тип архива" );
				m_R2500_IdxOfFirstRec_Var = new SlaveVar_Integer( 0x32500 + 0x00A, SlaveVar_Integer.ValueTypes.UInt16, Device_VT_Uni.m_InitOptions_Reg, "Индекс записи" );

				//							Запись				0x32500 + 0x0009									UInt16 word
				m_R2500_ArchType_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_ArchType_Var.SetReadWriteAccess( true, true );

				//							Запись				0x32500 + 0x000A									UInt16 word
				m_R2500_IdxOfFirstRec_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_IdxOfFirstRec_Var.SetReadWriteAccess( true, true );
				// The journal id and the start of this batch's range are sent together.
				var list_Write = new KeyValuePair<ASlaveVariable, object>[] {
					new KeyValuePair<ASlaveVariable, object>( m_R2500_ArchType_Var, JournalId )
					, new KeyValuePair<ASlaveVariable, object>( m_R2500_IdxOfFirstRec_Var, (ushort)MyTask_IdxBegin )
				};
				IList<KeyValuePair<ASlaveVariable, object>> _writeVarsParseErrors;
				IList<SubGroupWriteTask> _writeSubGroupList = SubGroupWriteTask.GetSubgroupsFromListOfVariables( m_Device_VT, list_Write, out _writeVarsParseErrors );
				if ( _writeSubGroupList != null ) {
					if ( _writeSubGroupList.Count == 1 ) { m_WriteSettings = _writeSubGroupList[0]; }
				}

				// Records 10 to 14 (end 15) give 5 records of 15 variables and 16 registers each,
				// covering 0x3250A to 0x32559.
				int quantity = MyTask_IdxEnd - MyTask_IdxBegin;
				List<ASlaveVariable> readVariables = new List<ASlaveVariable>();
				uint memberOffset = 0x32500 + 0x00A;
				for ( int i = 0; i < quantity; i++ ) {
					readVariables.Add( new SlaveVar_Integer( memberOffset, SlaveVar_Integer.ValueTypes.UInt16, Device_VT_Uni.m_InitOptions_Reg, "Индекс записи" ) );
					memberOffset++;
					// A DT_UNIX date/time takes two registers, hence the step of 2.
					readVariables.Add( new SlaveVar_DateTime( memberOffset, SlaveVar_DateTime.ValueTypes.DT_UNIX, Device_VT_Uni.m_InitOptions_Reg, "Дата/время записи" ) );
					memberOffset += 2;
					readVariables.Add( new SlaveVar_Integer( memberOffset, SlaveVar_Integer.ValueTypes.UInt16, Device_VT_Uni.m_InitOptions_Reg, "Код события/уросень доступа" ) );
					memberOffset++;
					readVariables.Add( new SlaveVar_Integer( memberOffset, SlaveVar_Integer.ValueTypes.UInt16, Device_VT_Uni.m_InitOptions_Reg, "Код параметра" ) );
					memberOffset++;
					// Eleven parameter words, 22 bytes: the buffer size at which the value decoder
					// expects old values as well.
					for ( int ip = 0; ip < 11; ip++ ) {
						readVariables.Add( new SlaveVar_Integer( memberOffset, SlaveVar_Integer.ValueTypes.UInt16, Device_VT_Uni.m_InitOptions_Reg, "Параметр" + ip ) );
						memberOffset++;
					}
				}
				// All read variables are read-only word cells.
				for ( int i = 0; i < readVariables.Count; i++ ) {
					readVariables[i].CellStoreType = SegmentCellType.Word;
					readVariables[i].SetReadWriteAccess( true, false );
				}

				// The read must fit in one subgroup; if it is split, m_ReadIntervalInfo stays
				// null.
				IList<SubGroupReadTask> _readSubGroupList = SubGroupReadTask.GetSubgroupsFromListOfVariables( m_Device_VT, 0, readVariables );
				if ( _readSubGroupList != null ) {
					if ( _readSubGroupList.Count == 1 ) { m_ReadIntervalInfo = _readSubGroupList[0]; }
				}
			}
			/// <summary>
			/// The whole batch is one transaction.
			/// </summary>
			internal override int? MaxTransactionsCount { get { return 1; } }

			public override int WriteCommandToSndBuf( long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr ) {

				int trNumber = _trNumber;
				trDescr = null;

				int sendedBytes = 0; _FirstAnswerBlockSize = 0;
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				m_Device_VT.MakeADU_ReadWriteMultipleRegs( globalTickMS, m_ReadIntervalInfo, m_WriteSettings, sndBuf,
							ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
				bool sendOk = sendedBytes > 0;
				// The end index is exclusive, so the text shows MyTask_IdxEnd - 1.
				trDescr = string.Format( "Запрос сведений по событиям с {0} по {1}", MyTask_IdxBegin, MyTask_IdxEnd - 1 );
				if ( !sendOk ) { return 0; }
				return sendedBytes;
			}

			public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes ) {
				TransactionResult transactionResult = TransactionResult.Undefined;
				if ( receivedBytes == 0 ) { transactionResult = TransactionResult.NoAnswer; }

				// The load result replaces any NoAnswer set just before.
				transactionResult = m_Device_VT.LoadDataFromBuf_TSAFE( m_ReadIntervalInfo, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
				if ( transactionResult == TransactionResult.Done ) {
					m_retryCnt = 0;
					int quantity = MyTask_IdxEnd - MyTask_IdxBegin;
					// Variables per record: 15 (index, date/time, code/level, parameter code and
					// eleven parameters). The offsets below rely on that order.
					int verSize = m_ReadIntervalInfo.ListOfVariablesRef.Count / quantity;
					for ( int i = 0; i < quantity; i++ ) {
						SlaveVar_Integer recIndense = m_ReadIntervalInfo.ListOfVariablesRef[( verSize * i ) + 0] as SlaveVar_Integer;
						SlaveVar_DateTime recDateTime = m_ReadIntervalInfo.ListOfVariablesRef[( verSize * i ) + 1] as SlaveVar_DateTime;
						SlaveVar_Integer codeLevel = m_ReadIntervalInfo.ListOfVariablesRef[( verSize * i ) + 2] as SlaveVar_Integer;
						SlaveVar_Integer codeParam = m_ReadIntervalInfo.ListOfVariablesRef[( verSize * i ) + 3] as SlaveVar_Integer;
						if ( recIndense != null &&
							 recDateTime != null &&
							 codeLevel != null &&
							 codeParam != null ) {
							SingleJournalRecord rec = new SingleJournalRecord();
							rec.EventNumber = (uint)recIndense.GetAsInt32;
							rec.EventDateTime = recDateTime.VariableValue;
							int codeAndLevel = codeLevel.GetAsInt32;
							rec.LevelCode = ( codeAndLevel >> 8 );
							rec.EventCode = codeAndLevel & 0xFF;
							rec.ParamCode = (int)codeParam.GetAsInt32;
							// Parameter words are packed low byte first into 22 bytes, matching
							// the little-endian reads in the decoders.
							byte[] m_EventParamValueData = new byte[22];
							for ( int idpr = 0; idpr < 11; idpr++ ) {
								SlaveVar_Integer paramVar = m_ReadIntervalInfo.ListOfVariablesRef[( verSize * i ) + 4 + idpr] as SlaveVar_Integer;
								if ( paramVar != null ) {
									m_EventParamValueData[( 2 * idpr ) + 0] = (byte)( paramVar.GetAsInt32 & 0xFF );
									m_EventParamValueData[( 2 * idpr ) + 1] = (byte)( paramVar.GetAsInt32 >> 8 );
								}
							}
							// FillRecordInfo needs m_Device_VT for the alarm flag names.
							MyHPTask_ReadEventArchiveRecord_Impl.FillRecordInfo( m_Device_VT, rec, m_EventParamValueData );
							// Skips empty slots, where the event code is 0, the parameter code is
							// 0 and there is no date or the year is 2000 or earlier. A record with
							// any one of these set is kept.
							if ( rec.EventCode <= 0 ) {
								if ( !( rec.ParamCode > 0 ) ) {
									if ( !rec.EventDateTime.HasValue || rec.EventDateTime.Value.Year <= 2000 ) { continue; }
								}
							}
							if ( m_ReadedRecords == null ) { m_ReadedRecords = new List<SingleJournalRecord>(); }
							m_ReadedRecords.Add( rec );
						}

					}
					// A completed batch always ends the task; further records need another task
					// built from this one.
					newTrNumber = -1;
				} else if ( transactionResult != TransactionResult.Undefined ) {
					m_retryCnt++;
					// Ends on the second failure, or at once when the record is reported absent.
					if ( m_retryCnt >= 2 || ( transactionResult == TransactionResult.ProtocolException && m_retryCnt > 1 ) ) {
						newTrNumber = -1;
					}
					if ( transactionResult == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 5 ) {
						newTrNumber = -1;
					}
				}
				return transactionResult;
			}
		}
		/// <summary>
		/// Asks the device for the records of one journal between two dates. A single combined
		/// transaction writes type/channel and begin/end times at 0x32500-0x32504 and reads the
		/// found range from 0x32505-0x3250A. The counts it stores seed
		/// MyHPTask_ReadEventArchiveRecord_Impl_fw43.
		/// </summary>
		internal class MyHPTask_ReadEventArchiveInfoByDate_fw43 : HPTask_ReadEventsArchiveInfo_UniReport_v3 {
			private Device_VT_Uni m_DeviceBP20;
			/// <summary>
			/// 6 for changes, 5 for alarms, 0 for any other event type.
			/// </summary>
			internal ushort JournalId;

			public SlaveVar_Integer m_R2500_ArchTypeAndChannel_Var;
			public SlaveVar_DateTime m_R2500_DateTimeBegin_Var;
			public SlaveVar_DateTime m_R2500_DateTimeEnd_Var;
			private readonly int m_MaxRetriesHPTr = 3;
			public SubGroupWriteTask m_WriteSettings;
			public SubGroupReadTask m_ReadIntervalInfo;

			/// <summary>
			/// Found range: first index at +5, count at +6, archive start at +7, archive size at
			/// +8, sub-range start at +A.
			/// </summary>
			public SlaveVar_Integer m_R2500_RecordsFirstIdx_Var;
			public SlaveVar_Integer m_R2500_RecordsQuantity_Var;

			public SlaveVar_Integer m_R2500_ArchiveFirstIndex_Var;
			public SlaveVar_Integer m_R2500_ArchiveItemsQuantity_Var;

			public SlaveVar_Integer m_R2500_FirstSubdiapIndex_Var;

			public MyHPTask_ReadEventArchiveInfoByDate_fw43( Device_VT_Uni src, EventTypeEnum eventType, int channel, DateTime dayOrMonth_Begin
				, DateTime dayOrMonth_end
				, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback )
				: base( src, eventType, ArchiveTypeEnum.NotSet, trBeginCallback, trDoneCallback ) {

				m_DeviceBP20 = src;
				TaskMaxTimeToLife_Sec = 15;
				DateTime_Begin = dayOrMonth_Begin;
				DateTime_End = dayOrMonth_end;
				//							Запись				0x32500 + 0x0000 x4 UInt16 word
				m_R2500_ArchTypeAndChannel_Var = new SlaveVar_Integer( 0x32500 + 0x000, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Тип архива и номер канала" );
				// Begin and end times are DT_UNIX values of two registers each, at +1 and +3.
				m_R2500_DateTimeBegin_Var = new SlaveVar_DateTime( 0x32500 + 0x001, SlaveVar_DateTime.ValueTypes.DT_UNIX, Device_VT_Uni.m_InitOptions_Reg, "Начальная дата/время" );
				m_R2500_DateTimeEnd_Var = new SlaveVar_DateTime( 0x32500 + 0x003, SlaveVar_DateTime.ValueTypes.DT_UNIX, Device_VT_Uni.m_InitOptions_Reg, "Конечная дата/время" );

				m_R2500_RecordsFirstIdx_Var = new SlaveVar_Integer( 0x32500 + 0x005, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс для запрошенного интервала" );
				m_R2500_RecordsQuantity_Var = new SlaveVar_Integer( 0x32500 + 0x006, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Количество записей в запрошенном интервале/диапазоне" );
				m_R2500_ArchiveFirstIndex_Var = new SlaveVar_Integer( 0x32500 + 0x007, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс архива" );
				m_R2500_ArchiveItemsQuantity_Var = new SlaveVar_Integer( 0x32500 + 0x008, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Количество элементов в архиве" );
				m_R2500_FirstSubdiapIndex_Var = new SlaveVar_Integer( 0x32500 + 0x00A, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Начальный индекс для запрошенного диапазона" );

				// Local variable for register +9; it is read with the block, but its value is not
				// stored.
				SlaveVar_Integer m_R2500_ArchType_Var =
					new SlaveVar_Integer( 0x32500 + 0x009, SlaveVar_Integer.ValueTypes.UInt16, BytesOrder.BE2_21, "Тип архива и номер канала" );

				m_R2500_ArchTypeAndChannel_Var.SetReadWriteAccess( true, true );
				m_R2500_DateTimeBegin_Var.SetReadWriteAccess( true, true );
				m_R2500_DateTimeEnd_Var.SetReadWriteAccess( true, true );

				m_R2500_ArchTypeAndChannel_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_DateTimeBegin_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_DateTimeEnd_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_RecordsFirstIdx_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_RecordsQuantity_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_ArchiveFirstIndex_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_ArchiveItemsQuantity_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_FirstSubdiapIndex_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_RecordsQuantity_Var.CellStoreType = SegmentCellType.Word;
				m_R2500_ArchType_Var.CellStoreType = SegmentCellType.Word;

				var list_ReadIntervalInfo = new List<ASlaveVariable>();

				list_ReadIntervalInfo.Add( m_R2500_RecordsFirstIdx_Var );
				list_ReadIntervalInfo.Add( m_R2500_RecordsQuantity_Var );
				list_ReadIntervalInfo.Add( m_R2500_ArchiveFirstIndex_Var );
				list_ReadIntervalInfo.Add( m_R2500_ArchiveItemsQuantity_Var );
				list_ReadIntervalInfo.Add( m_R2500_ArchType_Var );
				list_ReadIntervalInfo.Add( m_R2500_FirstSubdiapIndex_Var );

				// Six read registers; they must form one subgroup, or m_ReadIntervalInfo stays
				// null.
				IList<SubGroupReadTask> _readSubGroupList = SubGroupReadTask.GetSubgroupsFromListOfVariables( m_DeviceBP20, 1, list_ReadIntervalInfo );
				if ( _readSubGroupList != null ) {
					if ( _readSubGroupList.Count == 1 ) { m_ReadIntervalInfo = _readSubGroupList[0]; }
				}

				var list_Write = new List<KeyValuePair<ASlaveVariable, object>>( 4 );
				switch ( eventType ) {
					case EventTypeEnum.Changes_ByDateTime:
						JournalId = 6;
						break;
					case EventTypeEnum.Alarms_ByDateTime:
						JournalId = 5;
						break;
				}
				// Channel in the high byte, journal in the low byte: channel 2 with alarms gives
				// 0x0205.
				list_Write.Add( new KeyValuePair<ASlaveVariable, object>( m_R2500_ArchTypeAndChannel_Var, (ushort)( ( channel << 8 ) | JournalId ) ) );
				list_Write.Add( new KeyValuePair<ASlaveVariable, object>( m_R2500_DateTimeBegin_Var, DateTime_Begin ) );
				list_Write.Add( new KeyValuePair<ASlaveVariable, object>( m_R2500_DateTimeEnd_Var, DateTime_End ) );
				IList<KeyValuePair<ASlaveVariable, object>> _writeVarsParseErrors;
				IList<SubGroupWriteTask> _writeSubGroupList = SubGroupWriteTask.GetSubgroupsFromListOfVariables( m_DeviceBP20, list_Write, out _writeVarsParseErrors );
				if ( _writeSubGroupList != null ) {
					if ( _writeSubGroupList.Count == 1 ) { m_WriteSettings = _writeSubGroupList[0]; }
				}
			}
			internal override int? MaxTransactionsCount { get { return 1; } }
			public override int WriteCommandToSndBuf( long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr ) {
				int trNumber = _trNumber;
				trDescr = null;
				int sendedBytes = 0;
				_FirstAnswerBlockSize = 0;
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				if ( trNumber < 0 ) { trNumber = 0; }
				// If either subgroup could not be built, nothing is sent and 0 is returned.
				if ( m_ReadIntervalInfo == null || m_WriteSettings == null ) { trNumber = -1; }
				bool sendOk = false;

				if ( trNumber == 0 ) {
					sendOk = m_DeviceBP20.MakeADU_ReadWriteMultipleRegs( globalTickMS, m_ReadIntervalInfo, m_WriteSettings, sndBuf,
						ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
					trDescr = "Чтение сведений о запрошенном интервале";
				}
				// The answer wait is raised by ten seconds over the value chosen above.
				_MaxWaitAnswer_MS += 10000;
				if ( !sendOk ) { return 0; }
				return sendedBytes;
			}
			public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes ) {
				TransactionResult transactionResult = TransactionResult.Undefined;
				if ( receivedBytes == 0 ) { transactionResult = TransactionResult.NoAnswer; }
				switch ( newTrNumber ) {
					case 0:
						transactionResult = TaskSource.LoadDataFromBuf_TSAFE( m_ReadIntervalInfo,
							globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
						if ( transactionResult == TransactionResult.Done ) {
							// These base fields are the values the fw43 record task copies.
							m_QuantityOfRecords = m_R2500_RecordsQuantity_Var.GetAsInt32;
							m_FirstIndexOfSubDiapazon = m_R2500_FirstSubdiapIndex_Var.GetAsInt32;
							m_QuantityItemsOfArchive = m_R2500_ArchiveItemsQuantity_Var.GetAsInt32;
							newTrNumber = -1;
						}
						break;
				}
				// The third failure ends the task, as does a second protocol exception, a third
				// failure of any kind, or a record reported absent. An Undefined result ends it at
				// once.
				if ( transactionResult != TransactionResult.Done ) {
					if ( transactionResult != TransactionResult.Undefined ) {
						m_retryCnt++;
						if ( m_retryCnt >= m_MaxRetriesHPTr || ( transactionResult == TransactionResult.ProtocolException && m_retryCnt > 1 ) ) {
							newTrNumber = -1;
						}
						if ( transactionResult == TransactionResult.ArchiveRecordNotPresented || m_retryCnt > 2 ) {
							newTrNumber = -1;
						}
					} else {
						newTrNumber = -1;
					}
				}
				return transactionResult;
			}
		}
		/// <summary>
		/// Reads one hourly, daily or monthly data-archive record of a channel. Transaction 0
		/// writes archive type/channel, record number 0 and the requested date/time at 0x32000, and
		/// reads the first record subgroup in the same request. The answer counts only if the
		/// record's own date/time falls in the requested hour, day or month.
		/// TaskSource.m_DeviceBusy stays true while the task runs.
		/// </summary>
		internal class MyHPTask_ReadDataArchRecordImpl : HPTask_ReadSingleArchRecord_UniReport_v3 {

			/// <summary>
			/// Write subgroup for the pre-request; its Values are refilled before every send.
			/// </summary>
			private IList<SubGroupWriteTask> m_PreRequestDataSubGrp;
			private SlaveVar_DateTime m_RequestDTVar;
			private SlaveVar_DateTime m_RecordDTVar;
			private SlaveVar_Flags m_ArchiveFlags;
			private readonly int m_MaxRetriesHPTr = 2;
			/// <summary>
			/// First transaction number that reads a record subgroup on its own.
			/// </summary>
			int readDataRecFirstIdx = 2;
			internal override int? MaxTransactionsCount { get { return 3; } }
			public MyHPTask_ReadDataArchRecordImpl( SlaveDevice_v3 src, ArchiveTypeEnum _ArchRecordType, int channelNumber, IList<ASlaveVariable> varsForArchRecord, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, int? userWaitAnswerTime_MS, object tag )
				: base( src, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS, tag ) {

				ChannelNum = (uint)channelNumber;
				// Groups the record variables into read subgroups, the first of which rides along
				// with the pre-request.
				SubGroupReadTaskList = SubGroupReadTask.GetSubgroupsFromListOfVariables( src, 100, varsForArchRecord );
				TaskMaxTimeToLife_Sec = 15;

				KeyValuePair<ASlaveVariable, object>[] list_PreRequestDataEx = new KeyValuePair<ASlaveVariable, object>[] {
					new KeyValuePair<ASlaveVariable, object>( new SlaveVar_Integer(0x32000 + 0x0000, SlaveVar_Integer.ValueTypes.UInt32,
							BytesOrder.BE4_4321, "Номер канала и тип архива"), 0 ),
					new KeyValuePair<ASlaveVariable, object>( new SlaveVar_Integer(0x32000 + 0x0002, SlaveVar_Integer.ValueTypes.UInt16,
							BytesOrder.BE2_21, "Номер записи" ), (ushort)0 )
					, new KeyValuePair<ASlaveVariable, object>( m_RequestDTVar = new SlaveVar_DateTime(0x32000+0x0003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, Device_VT_Uni.m_InitOptions_Reg, "Дата/время запр. записи"), DateTime.Now )
				};
				foreach ( KeyValuePair<ASlaveVariable, object> item in list_PreRequestDataEx ) {
					item.Key.CellStoreType = SegmentCellType.Word;
					item.Key.SetReadWriteAccess( true, true );
				}
				IList<KeyValuePair<ASlaveVariable, object>> _writeVarsParseErrors;
				m_PreRequestDataSubGrp = SubGroupWriteTask.GetSubgroupsFromListOfVariables( src, list_PreRequestDataEx, out _writeVarsParseErrors );
				// Picks the first flags variable named C_ArchiveFlags and the first date/time
				// variable marked as the record date/time. Without the latter, ProcessAnswer can't
				// check the record.
				for ( int i = 0; i < varsForArchRecord.Count; i++ ) {
					if ( m_ArchiveFlags == null && varsForArchRecord[i] is SlaveVar_Flags && varsForArchRecord[i].Name == Device_VT_Uni.C_ArchiveFlags ) {
						m_ArchiveFlags = (SlaveVar_Flags)varsForArchRecord[i];
					}
					if ( m_RecordDTVar == null && varsForArchRecord[i] is SlaveVar_DateTime &&
						( varsForArchRecord[i].SpecialApplicable & SpecialApplicableOfSlaveVar.HisData_RecordDateTime ) ==
						SpecialApplicableOfSlaveVar.HisData_RecordDateTime ) {
						m_RecordDTVar = (SlaveVar_DateTime)varsForArchRecord[i];
					}
				}
			}

			public override int WriteCommandToSndBuf( long globalTickMS, ref int _trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr ) {
				int trNumber = _trNumber;
				// Marks the device busy on every send; ProcessAnswer clears the flag when the task
				// ends.
				TaskSource.m_DeviceBusy = true;
				trDescr = null;
				_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				int sendedBytes = 0;
				_FirstAnswerBlockSize = 0;
				if ( trNumber < 0 ) { trNumber = 0; }
				bool sendOk = false;
				if ( trNumber == 0 || trNumber == 1 ) {
					// Clears earlier results before each pre-request so a failed attempt leaves no
					// stale values.
					ValuesMapByLinearAddress = null;
					if ( SingleRecVariables != null ) {
						for ( int i = 0; i < SingleRecVariables.Count; i++ ) {
							SingleRecVariables[i].Reset();
						}
					}
					// Archive type codes: Hour 1, Day 2, Month 3. Any other type is sent as 1.
					uint packvid = 1;
					switch ( ArchRecordType ) {
						case ArchiveTypeEnum.Hour:
							packvid = 1;
							break;
						case ArchiveTypeEnum.Day:
							packvid = 2;
							break;
						case ArchiveTypeEnum.Month:
							packvid = 3;
							break;
					}
					// Type in the low 16 bits, channel in the high 16 bits: a daily record of
					// channel 2 gives 0x00020002.
					packvid = ( packvid | ( ChannelNum << 16 ) );
					m_PreRequestDataSubGrp[0].Values[0] = packvid;
					m_PreRequestDataSubGrp[0].Values[1] = (ushort)0;
					// Record number stays 0 and the date/time selects the record.
					m_PreRequestDataSubGrp[0].Values[2] = RequestedRecordDateTime;

					SlaveDevice_UniModbus _ParendUniDevice = TaskSource as SlaveDevice_UniModbus;
					// The combined request needs a SlaveDevice_UniModbus source; otherwise nothing
					// is built for transaction 0.
					if ( trNumber == 0 && _ParendUniDevice != null ) {
						sendOk = _ParendUniDevice.MakeADU_ReadWriteMultipleRegs( globalTickMS, SubGroupReadTaskList[0], m_PreRequestDataSubGrp[0], sndBuf,
							ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
					}

					if ( trNumber == 1 ) {
						sendedBytes = TaskSource.MakeADU_WriteSubGroup( m_PreRequestDataSubGrp[0], sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
					}
					trDescr = string.Format( "Запись номера канала ({0}), типа архива ({1}) и даты/времени запрашиваемой записи ({2})...",
						ChannelNum, ArchRecordType, RequestedRecordDateTime );
					// The builder results are replaced by the byte-count test.
					sendOk = sendedBytes != 0;
				} else if ( trNumber >= readDataRecFirstIdx && trNumber < SubGroupReadTaskList.Count + readDataRecFirstIdx ) {
					sendOk = TaskSource.MakeADU_ForUpdateObject( globalTickMS, sndBuf,
						ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
						SubGroupReadTaskList[trNumber - readDataRecFirstIdx] );
					trDescr = "Чтение данных архива...";
					_MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;
				}

				if ( !sendOk ) { return 0; }
				return sendedBytes;
			}
			public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes ) {

				TransactionResult transactionResult = TransactionResult.Undefined;
				if ( receivedBytes == 0 ) { transactionResult = TransactionResult.NoAnswer; }
				// Only transaction 0's answer is loaded. For other numbers the result stays
				// Undefined or NoAnswer.
				if ( newTrNumber == 0 ) {
					transactionResult = TaskSource.LoadDataFromBuf_TSAFE( SubGroupReadTaskList[0],
						globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes );
				}
				if ( newTrNumber == 0 ) {
					if ( transactionResult == TransactionResult.Done ) {

						IRescale_Integer[] rescalerOfTmpVars = new IRescale_Integer[SingleRecVariables.Count];
						// With flag 0x8000 set, integer values in m³ or kg are formatted without
						// their rescaler. The rescalers are parked in rescalerOfTmpVars and
						// restored after formatting, so the variables keep them afterwards.
						if ( m_ArchiveFlags != null &&
							 m_ArchiveFlags.IsLoaded &&
							 ( m_ArchiveFlags.GetAsInt32 & 0x8000 ) != 0 ) {
							SlaveVar_Integer temp = null;
							for ( int i = 0; i < SingleRecVariables.Count; i++ ) {
								temp = SingleRecVariables[i] as SlaveVar_Integer;
								if ( temp != null && temp.MyRescaler != null ) {
									if ( SingleRecVariables[i].MeasUnitStr == Device_VT_Uni.measUnitVolume_m3 ||
										 SingleRecVariables[i].MeasUnitStr == Device_VT_Uni.measUnitMass_kg ) {
										rescalerOfTmpVars[i] = temp.MyRescaler; temp.MyRescaler = null;
									}
								}
							}
						}

						// Reported even when the check below rejects the record.
						ReadedRecordDateTime = m_RecordDTVar.VariableValue;
						bool actualRecordOk = true;
						// For a daily request, the record must carry the same calendar date. A
						// mismatch turns Done into ProtocolException, so no values are published
						// and the retry rule applies.
						switch ( ArchRecordType ) {
							case ArchiveTypeEnum.Month:
								actualRecordOk = ( m_RecordDTVar.VariableValue.Year == RequestedRecordDateTime.Year &&
									m_RecordDTVar.VariableValue.Month == RequestedRecordDateTime.Month );
								break;
							case ArchiveTypeEnum.Day:
								actualRecordOk = ( m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date );
								break;
							case ArchiveTypeEnum.Hour:
								actualRecordOk = ( m_RecordDTVar.VariableValue.Date == RequestedRecordDateTime.Date &&
									m_RecordDTVar.VariableValue.Hour == RequestedRecordDateTime.Hour );
								break;
						}
						if ( actualRecordOk ) {
							// Formatted values keyed by linear address; unloaded variables are
							// left out.
							ValuesMapByLinearAddress = new SortedList<uint, string>();
							for ( int i = 0; i < SingleRecVariables.Count; i++ ) {
								if ( SingleRecVariables[i].IsLoaded ) {
									ValuesMapByLinearAddress[SingleRecVariables[i].LinearBeginAddress] = SingleRecVariables[i].GetFormattedValue();
								}
							}
						} else { transactionResult = TransactionResult.ProtocolException; }
						// The removed rescalers are put back whether or not the record matched.
						for ( int i = 0; i < SingleRecVariables.Count; i++ ) {
							SlaveVar_Integer temp = SingleRecVariables[i] as SlaveVar_Integer;
							if ( ( rescalerOfTmpVars[i] != null ) && ( temp != null ) ) {
								temp.MyRescaler = rescalerOfTmpVars[i]; rescalerOfTmpVars[i] = null;
							}
						}
					}
				}
				if ( transactionResult == TransactionResult.Done ) {
					m_retryCnt = 0;
					newTrNumber = -1;
				} else if ( transactionResult != TransactionResult.Undefined ) {
					m_retryCnt++;
					// With m_MaxRetriesHPTr = 2, the second failure of any kind ends the task.
					if ( m_retryCnt >= m_MaxRetriesHPTr ||
						( transactionResult != TransactionResult.NoAnswer && m_retryCnt > 1 ) ) {
						newTrNumber = -1;
					}
				} else {
					newTrNumber = -1;
				}
				// Releases the busy flag only when the task is ending.
				if ( newTrNumber < 0 ) {
					TaskSource.m_DeviceBusy = false;
				}
				return transactionResult;
			}
		}
		/// <summary>
		/// Reads the state flags and per-channel settings, then builds DeviceDataArchiveInfo with
		/// the channels present, their contract hour and day, and the m³ flag. Transaction 0 writes
		/// the password when both the password text and the variable exist. Transactions 1..N each
		/// read one subgroup.
		/// </summary>
		internal class HPTask_ReadDataArchiveInfo_VT_Uni : HPTask_ReadDataArchiveInfo_UniReport_v3 {

			/// <summary>
			/// Read subgroups built from SlaveVariablesList; the setters and AllVariablesIsReaded
			/// below work on them.
			/// </summary>
			private IList<SubGroupReadTask> m_SubGroups_ReadTasks;
			public List<ASlaveVariable> SlaveVariablesList;

			/// <summary>
			/// Pushes each new result to every variable of every subgroup, so the variables show
			/// the task's outcome.
			/// </summary>
			internal override TransactionResult LastTransactionResult {
				set {
					m_LastTransactionResult = value;
					if ( m_SubGroups_ReadTasks != null ) {
						for ( int i = 0; i < m_SubGroups_ReadTasks.Count; i++ ) {
							m_SubGroups_ReadTasks[i].SetTransactionResultForVariables( value, null );
						}
					}
				}
			}

			/// <summary>
			/// Same as above for the text, paired with the latest result.
			/// </summary>
			internal override string LastTrResultTxt {
				set {
					m_LastTrResultTxt = value;
					if ( m_SubGroups_ReadTasks != null ) {
						for ( int i = 0; i < m_SubGroups_ReadTasks.Count; i++ ) {
							m_SubGroups_ReadTasks[i].SetTransactionResultForVariables( m_LastTransactionResult, value );
						}
					}
				}
			}

			/// <summary>
			/// True only when every subgroup reports AllVarsIsDone; the counter counts unfinished
			/// subgroups.
			/// </summary>
			public bool AllVariablesIsReaded {
				get {
					int completedTasksItemCounter = 0;
					for ( int i = 0; i < m_SubGroups_ReadTasks.Count; i++ ) {
						if ( !m_SubGroups_ReadTasks[i].AllVarsIsDone ) { completedTasksItemCounter++; }
					}
					return ( completedTasksItemCounter == 0 );
				}
			}

			public HPTask_ReadDataArchiveInfo_VT_Uni( Device_VT_Uni slaveRef, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag )
			: base( slaveRef, trBeginCallback, trDoneCallback, null, tag ) {

				SlaveVariablesList = new List<ASlaveVariable>();

				// Fields still null, because LoadVersion_2015 has not run, are skipped, so the
				// list may hold fewer variables.
				if ( slaveRef.StateFlags != null ) { SlaveVariablesList.Add( slaveRef.StateFlags ); }

				if ( slaveRef.ispSettings_addr_1 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_addr_1 ); }
				if ( slaveRef.ispSettings_addr_2 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_addr_2 ); }
				if ( slaveRef.ispSettings_addr_3 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_addr_3 ); }
				if ( slaveRef.ispSettings_sern_1 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_sern_1 ); }
				if ( slaveRef.ispSettings_sern_2 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_sern_2 ); }
				if ( slaveRef.ispSettings_sern_3 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_sern_3 ); }
				if ( slaveRef.ispSettings_contractH1_I16 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_contractH1_I16 ); }
				if ( slaveRef.ispSettings_contractH2_I16 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_contractH2_I16 ); }
				if ( slaveRef.ispSettings_contractH3_I16 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_contractH3_I16 ); }
				if ( slaveRef.ispSettings_contractD1 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_contractD1 ); }
				if ( slaveRef.ispSettings_contractD2 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_contractD2 ); }
				if ( slaveRef.ispSettings_contractD3 != null ) { SlaveVariablesList.Add( slaveRef.ispSettings_contractD3 ); }

				// The subgroups decide how many read transactions follow the password.
				m_SubGroups_ReadTasks = SubGroupReadTask.GetSubgroupsFromListOfVariables( slaveRef, 2, SlaveVariablesList );
			}

			/// <summary>
			/// Number of subgroups, plus one when a password variable exists; 0 without subgroups.
			/// </summary>
			internal override int? MaxTransactionsCount { get { return m_SubGroups_ReadTasks != null ? m_SubGroups_ReadTasks.Count + ( m_PwdVar == null ? 0 : 1 ) : 0; } }
			public override int WriteCommandToSndBuf( long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr ) {

				trDescr = null; _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
				int sendedBytes = 0; _FirstAnswerBlockSize = 0;
				if ( trNumber < 0 ) { trNumber = 0; }

				//						Если пароль не задан явно а переменная пароля была определена в объекте		->			пропустить первую транзакцию
				//						если пароль задан явно, но переменная пароля не была определена в объекте	->			пропустить первую транзакцию
				if ( m_PasswordStr == null || m_PwdVar == null ) { if ( trNumber == 0 ) trNumber++; }

				// First, make write password task
				if ( trNumber == 0 ) {
					// Password write, prepared by the device from the entered text.
					sendedBytes = TaskSource.MakeADU_WriteVariable( m_PwdVar, TaskSource.PrepareEnteredPwd( m_PasswordStr ), sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize );
					trDescr = "Запись пароля...";
				} else
				if ( m_SubGroups_ReadTasks != null && trNumber <= m_SubGroups_ReadTasks.Count ) {
					// Transaction n reads subgroup n - 1.
					if ( !TaskSource.MakeADU_ForUpdateObject( globalTickMS, sndBuf,
						ref sendedBytes, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize,
						m_SubGroups_ReadTasks[trNumber - 1] ) ) {
						sendedBytes = 0;
					} else {
						trDescr = string.Format( "Чтение подгруппы {0} из {1}", trNumber, m_SubGroups_ReadTasks.Count );
					}
				}

				// UserWaitAnswerMS, when set, replaces every wait time chosen above.
				_MaxWaitAnswer_MS = ( UserWaitAnswerMS == null ) ? TaskSource.IOTimings.MaxWaitAnswerWrite_MS : ( UserWaitAnswerMS.Value );

				// Returns -1 rather than 0 when no request could be built.
				if ( sendedBytes == 0 ) { sendedBytes = -1; }
				return sendedBytes;
			}
			public override TransactionResult ProcessAnswer( long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes ) {
				TransactionResult transactionResult = TransactionResult.Undefined;
				if ( ( receivedBytes == 0 ) && ( sendedBytes != 0 ) ) {
					transactionResult = TransactionResult.NoAnswer;
				}
				// The password answer is loaded against m_PwdVar.
				if ( newTrNumber == 0 ) {
					transactionResult = TaskSource.LoadDataFromBuf_TSAFE( m_PwdVar,
						globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes
					);
				} else
				if ( m_SubGroups_ReadTasks != null && newTrNumber <= m_SubGroups_ReadTasks.Count ) {
					transactionResult = TaskSource.LoadDataFromBuf_TSAFE( m_SubGroups_ReadTasks[newTrNumber - 1],
						globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes
					);
				} else { newTrNumber = -1; }
				if ( transactionResult == TransactionResult.Done ) {
					m_retryCnt = 0;
					// After the last subgroup succeeds the task ends and the channel list is
					// built.
					if ( m_SubGroups_ReadTasks == null || ( newTrNumber == m_SubGroups_ReadTasks.Count ) ) {
						newTrNumber = -1;
						if ( m_SubGroups_ReadTasks != null ) {
							Device_VT_Uni bpDevice = TaskSource as Device_VT_Uni;
							List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>> channelsInfoList = new List<KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>>( 4 );
							bool ch1Presented = false;
							bool ch2Presented = false;
							bool ch3Presented = false;
							if ( AllVariablesIsReaded ) {
								// Bits 6, 7 and 8 mark channels 1-3 present; bits 9, 10 and 11
								// their archives in m³. For example, 0x0240 gives channel 1
								// present with m³ archives.
								int flagsTemp = bpDevice.StateFlags.GetAsInt32;
								ch1Presented = ( ( flagsTemp & ( 1 << 6 ) ) != 0 );
								ch2Presented = ( ( flagsTemp & ( 1 << 7 ) ) != 0 );
								ch3Presented = ( ( flagsTemp & ( 1 << 8 ) ) != 0 );

								bool ch1_ArchiveDataInMeter3 = ( ( flagsTemp & ( 1 << 9 ) ) != 0 );
								bool ch2_ArchiveDataInMeter3 = ( ( flagsTemp & ( 1 << 10 ) ) != 0 );
								bool ch3_ArchiveDataInMeter3 = ( ( flagsTemp & ( 1 << 11 ) ) != 0 );
								if ( ch1Presented ) {
									// The contract hour comes from the UInt16 twin, and the
									// contract day from Word0 of the WorkNumberVariable.
									channelsInfoList.Add( new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>( 1, new DeviceDataArchiveSingleChannelInfo( "Канал 1", bpDevice.ispSettings_contractH1_I16.GetAsInt32, (int)bpDevice.ispSettings_contractD1.VariableValue.Word0, ch1_ArchiveDataInMeter3 ) ) );
								}
								if ( ch2Presented ) {
									channelsInfoList.Add( new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>( 2, new DeviceDataArchiveSingleChannelInfo( "Канал 2", bpDevice.ispSettings_contractH2_I16.GetAsInt32, (int)bpDevice.ispSettings_contractD2.VariableValue.Word0, ch2_ArchiveDataInMeter3 ) ) );
								}
								if ( ch3Presented ) {
									channelsInfoList.Add( new KeyValuePair<int, DeviceDataArchiveSingleChannelInfo>( 3, new DeviceDataArchiveSingleChannelInfo( "Канал 3", bpDevice.ispSettings_contractH3_I16.GetAsInt32, (int)bpDevice.ispSettings_contractD3.VariableValue.Word0, ch3_ArchiveDataInMeter3 ) ) );
								}
							}

							// The info is built even with no channels, as an empty array.
							if ( channelsInfoList != null ) {
								m_DeviceDataArchiveInfo = new DeviceDataArchiveInfo( channelsInfoList.ToArray() );
							}
						}
					} else newTrNumber++;
				} else if ( transactionResult != TransactionResult.Undefined ) {
					m_retryCnt++;
					// The third failure ends the task.
					if ( m_retryCnt >= 3 )
						newTrNumber = -1;
				}
				return transactionResult;
			}
		}
	}
}
