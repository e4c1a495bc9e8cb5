/*
 * Represents a 4- or 8-byte floating-point value in a slave device's byte-addressed memory and
 * converts it between the device buffer, text and a fixed RAW form. LoadDataFromBuffer decodes
 * bytes into VariableValue using the byte order stored in m_InitOptions for this size, and after
 * that IsLoaded lets GetValueObj and GetFormattedValue report the value. Text goes the other way
 * through TryLoadFormattedValueAndWriteToBuf, optionally via MyRescaler, and
 * TryLoadValueAndWriteToBuf then encodes it into an outgoing buffer. CheckMinMaxDiap reuses the
 * same parser with a null buffer to compare a value against the min and max strings. ExportAsRAW
 * and LoadFromRAW use little-endian order whatever the device order is.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using GALDELIX.Forms;

namespace GALDELIX.DataIO
{
	[IsSlaveVariableType(VarTypeGroupsEnum.Floats, "Числа с ПТ (4,8 байт)")]
	class SlaveVar_Float : ASlaveVariable
	{
		/// <summary>
		/// Only the low byte of each value reaches the base class as the bit count: 0x1020 &amp;
		/// 0xFF = 32 and 0x1040 &amp; 0xFF = 64.
		/// </summary>
		public enum ValueTypes : uint
		{
			Float32 = 0x1020,//float cell type, size = 32 bit = 4 Bytes
			Float64 = 0x1040 //float cell type, size = 64 bit = 8 Bytes
		}

		/// <summary>
		/// Public and not tied to the bit count after construction; each switch below reads it to
		/// choose between Float0 and Double0 and between 4- and 8-byte transfers.
		/// </summary>
		public ValueTypes ValueType = ValueTypes.Float32;


		#region Variable Value
		/// <summary>
		/// Holds the last value loaded from the device; Float0, Double0 or QWord0 is read from it
		/// depending on ValueType.
		/// </summary>
		protected Convert8BytesBlock VariableValue;
		#endregion //Variable Value

		/// <summary>
		/// Необязательный параметр. Передать при создании вариантов из 4Х байт или более
		/// </summary>
		public IRescale_Float MyRescaler;


		public string VariableMinValueStr;
		public string VariableMaxValue;

		#region Constructors
		/// <summary>
		/// BytesOrder is set after the base constructor has run because its setter picks the 2-, 4-
		/// or 8-byte slot of m_InitOptions by DataSize, which depends on the bit count the base
		/// received.
		/// </summary>
		public SlaveVar_Float(UInt32 _PackedByteAddress, ValueTypes valueType, BytesOrder bytesOrder, string _Name, string measUnitStr = null, string _FormatStr = null)
			: base(SegmentCellType.Byte, _PackedByteAddress, ((UInt32)valueType & 0xFF), _Name, measUnitStr, _FormatStr)
		{
			this.ValueType = valueType;
			this.BytesOrder = bytesOrder;
		}

		/// <summary>
		/// Uses the byte order already held in initOptions for this size instead of taking an
		/// explicit one.
		/// </summary>
		public SlaveVar_Float(UInt32 _PackedByteAddress, ValueTypes valueType, SlaveVariableInitOptions initOptions, string _Name, string measUnitStr = null, string _FormatStr = null)
			: base(initOptions, _PackedByteAddress, ((UInt32)valueType & 0xFF), _Name, measUnitStr, _FormatStr)
		{
			this.ValueType = valueType;
		}

		/// <summary>
		/// Rebuilds a variable at the same address and size. MyRescaler is copied by reference, so
		/// both instances share one rescaler, while the auto-update options get a new object.
		/// </summary>
		public SlaveVar_Float(SlaveVar_Float src) :
			base(src.m_InitOptions,
			src.LinearBeginAddress,
			src.QuantityOfBits,
			(String.IsNullOrEmpty(src.Name)) ? (null) : (String.Copy(src.Name)),
			(String.IsNullOrEmpty(src.MeasUnitStr)) ? (null) : (String.Copy(src.MeasUnitStr)),
			(String.IsNullOrEmpty(src.FormatStr)) ? (null) : (String.Copy(src.FormatStr)))
		{
			this.ValueType = src.ValueType;
			this.MyRescaler = src.MyRescaler;
			
			this.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(src.AutoUpdateOptions);

			this.SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
		}

		public override ASlaveVariable GetVariableCopy()
		{
			return new SlaveVar_Float(this);
		}
		#endregion //Constructors

		#region Get Float32/64, bytes and double
		/// <summary>
		/// For a Float64 variable this narrows Double0 to float, which loses precision and becomes
		/// infinity for magnitudes beyond float range.
		/// </summary>
		public float GetAsFloat32
		{
			get
			{
				if (this.ValueType != ValueTypes.Float32)
					return (float)VariableValue.Double0;

				return VariableValue.Float0;
			}
		}

		/// <summary>
		/// For a Float32 variable Float0 widens to double exactly.
		/// </summary>
		public double GetAsFloat64
		{
			get
			{
				if (this.ValueType != ValueTypes.Float64)
					return VariableValue.Float0;

				
				return VariableValue.Double0;
			}
		}

		/// <summary>
		/// Returns QWord0 without checking ValueType or IsLoaded.
		/// </summary>
		public UInt64 GetRawAsUInt64
		{
			get
			{
				return VariableValue.QWord0;
			}
		}
		#endregion //GetFloat32 and bytes

		#region Bytes order
		/// <summary>
		/// Reads fall back to the 2-byte slot for any size other than 4 or 8, and writes for other
		/// sizes are ignored. Example: a Float64 variable with DataSize 8 reads and writes
		/// BytesOrder_8Bytes.
		/// </summary>
		public BytesOrder BytesOrder
		{
			get
			{
				BytesOrder result = this.m_InitOptions.BytesOrder_2Bytes;

				switch (this.DataSize)
				{
					case 4:
						result = this.m_InitOptions.BytesOrder_4Bytes;
						break;

					case 8:
						result = this.m_InitOptions.BytesOrder_8Bytes;
						break;
				}

				return result;
			}
			set
			{
				switch (this.DataSize)
				{
					case 2:
						this.m_InitOptions.BytesOrder_2Bytes = value;
						break;

					case 4:
						this.m_InitOptions.BytesOrder_4Bytes = value;
						break;

					case 8:
						this.m_InitOptions.BytesOrder_8Bytes = value;
						break;
				}
			}
		}
		#endregion //Bytes order

		/// <summary>
		/// Returns a boxed float or double depending on ValueType, or null before a successful
		/// load.
		/// </summary>
		public override object GetValueObj()
		{
			object result = null;

			if (this.IsLoaded)
			{
				switch (this.ValueType)
				{
					case ValueTypes.Float32:
						result = this.VariableValue.Float0;
						break;

					case ValueTypes.Float64:
						result = this.VariableValue.Double0;
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// A rescaler, when set, formats the value itself. Otherwise FormatStr is applied if
		/// present, and ToString uses the current culture.
		/// </summary>
		public override string GetFormattedValue()
		{
			string result = null;
			
			if (this.IsLoaded)
			{
				if (this.MyRescaler != null)
				{
					result = this.MyRescaler.GetFormattedValue(this);
				}
				else
				{
					switch (this.ValueType)
					{
						case ValueTypes.Float32:
							result = (String.IsNullOrEmpty(this.FormatStr) ? (this.VariableValue.Float0.ToString()) : (this.VariableValue.Float0.ToString(this.FormatStr)));
							break;

						case ValueTypes.Float64:
							result = (String.IsNullOrEmpty(this.FormatStr) ? (this.VariableValue.Double0.ToString()) : (this.VariableValue.Double0.ToString(this.FormatStr)));
							break;
					}
				}
			}

			return result;
		}

		public override Form GetSpecialViewAndEditingControl(bool viewOnly)
		{
			return new Form_ViewOrEditSlaveVarValue_Float(this, viewOnly);
		}


		#region Part of Loading from another sources
		public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
		{
			valueObj_IfBufIsNull = null;
			bool convertSucces = false;
			//str convert or Rescaling
			Convert8BytesBlock _Value = new Convert8BytesBlock();
			System.Nullable<double> dVal = null;
			// With a rescaler, fValue is rewritten in place first and parsed only if that
			// succeeds; a failed rescale returns false without parsing.
			if (this.MyRescaler != null)
			{
				convertSucces = this.MyRescaler.TryConvertFormattedValue(this, ref fValue);
			}

			if((this.MyRescaler == null) || ((this.MyRescaler != null) && (convertSucces)))
			{
				// A null result from CVT.NumbersWithFP means the text did not parse.
				dVal = CVT.NumbersWithFP.TryParseFromString(fValue);
				convertSucces = (dVal.HasValue);
				if (convertSucces)
				{
					switch (this.ValueType)
					{
						case ValueTypes.Float32:
							// The cast rounds to the nearest float, and values beyond float range
							// become infinity.
							_Value.Float0 = (float)(dVal.Value);
							break;

						case ValueTypes.Float64:
							_Value.Double0 = dVal.Value;
							break;
					}
				}
			}




			//load
			if (convertSucces)
			{
				// A non-null buf receives the encoded bytes; a null buf instead gets back a boxed
				// float or double, which CheckMinMaxDiap compares.
				if (buf != null)
				{
					convertSucces = this.TryLoadValueAndWriteToBuf(_Value, buf, dataOffset);
				}
				else
				{
					switch (this.ValueType)
					{
						case ValueTypes.Float32:
							valueObj_IfBufIsNull = (float)dVal.Value;
							break;

						case ValueTypes.Float64:
							valueObj_IfBufIsNull = dVal.Value;
							break;
					}
				}
			}

			return convertSucces;
		}

		/// <summary>
		/// Accepts a ready Convert8BytesBlock, or else a boxed float for Float32 and a boxed double
		/// for Float64. Any other type, including a double passed to a Float32 variable, returns
		/// false. The bounds check runs first, so a short buf returns false with nothing written.
		/// </summary>
		public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
		{
			if (((dataOffset + (int)this.DataSize)) > buf.Length)
				return false;

			bool result = false;

			Convert8BytesBlock convBuf;

			if (_Value is Convert8BytesBlock)
			{
				convBuf = (Convert8BytesBlock)_Value;
				result = true;
			}
			else
			{
				convBuf = new Convert8BytesBlock();

				switch (this.ValueType)
				{
					case ValueTypes.Float32:
						if (_Value is float)
						{
							result = true;
							convBuf.Float0 = (float)_Value;
						}
						break;

					case ValueTypes.Float64:
						if (_Value is double)
						{
							result = true;
							convBuf.Double0 = (double)_Value;
						}
						break;
				}
			}

			if (result)
			{
				switch (this.ValueType)
				{
					case ValueTypes.Float32:
						// Bytes go out in the device order for this size, the same slot
						// LoadDataFromBuffer reads from.
						convBuf.WriteBytes_4(buf, dataOffset, this.BytesOrder);
						break;

					case ValueTypes.Float64:
						convBuf.WriteBytes_8(buf, dataOffset, this.BytesOrder);
						break;
				}
			}

			return result;
		}
		#endregion //Part of Loading from another sources

		/// <summary>
		/// Returns 1 once loaded and 0 otherwise. If the block does not fit, nothing is read and
		/// m_IsLoaded keeps its earlier value.
		/// </summary>
		public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
		{
			//Check for limit
			if (((dataOffset + (int)this.DataSize)) <= buf.Length)
			{
				switch (this.ValueType)
				{
					case ValueTypes.Float32:
						this.VariableValue.LoadBytes_4(buf, dataOffset, this.BytesOrder);
						break;

					case ValueTypes.Float64:
						this.VariableValue.LoadBytes_8(buf, dataOffset, this.BytesOrder);
						break;
				}
				this.m_IsLoaded = true;
			}

			if (!m_IsLoaded)
				return 0;

			return 1;
		}


		#region Min/Max limits
		/// <summary>
		/// A value or limit that fails to parse is not treated as out of range; only parsed values
		/// are compared. Limits pass through the same rescaler and parser as fValue, so both sides
		/// are in the same units. Example: min "0", max "10", fValue "12.5": 12.5 is not below 0,
		/// then 12.5 &gt; 10, so the result is false.
		/// </summary>
		public override bool CheckMinMaxDiap(string fValue)
		{
			bool result = true;

			if (!String.IsNullOrEmpty(this.MinimumValueStr) || (!String.IsNullOrEmpty(this.MaximumValueStr)))
			{
				object _Val = null;
				if (this.TryLoadFormattedValueAndWriteToBuf(fValue, null, 0, out _Val))
				{
					if (_Val != null)
					{
						bool diapFail = false;

						object _MinVal = null;
						object _MaxVal = null;

						if (!String.IsNullOrEmpty(this.MinimumValueStr))
						{
							if (this.TryLoadFormattedValueAndWriteToBuf(this.MinimumValueStr, null, 0, out _MinVal))
							{
								if (_MinVal != null)
								{
									switch (this.ValueType)
									{
										case ValueTypes.Float32:
											diapFail = (float)_Val < (float)_MinVal;
											break;

										case ValueTypes.Float64:
											diapFail = (double)_Val < (double)_MinVal;
											break;
									}
								}
							}
						}

						// The max check is skipped once the min check has already failed.
						if ((!diapFail) && (!String.IsNullOrEmpty(this.MaximumValueStr)))
						{
							if (this.TryLoadFormattedValueAndWriteToBuf(this.MaximumValueStr, null, 0, out _MaxVal))
							{
								if (_MaxVal != null)
								{
									switch (this.ValueType)
									{
										case ValueTypes.Float32:
											diapFail = (float)_Val > (float)_MaxVal;
											break;

										case ValueTypes.Float64:
											diapFail = (double)_Val > (double)_MaxVal;
											break;
									}
								}
							}
						}


						result = !diapFail;
					}
				}
			}

			return result;
		}
		#endregion //Min/Max limits



		public override string DataTypeStr
		{
			get
			{
				return this.ValueType.ToString();
			}
		}

		/// <summary>
		/// RAW export ignores the device byte order and writes little-endian, so LoadFromRAW reads
		/// it back the same way. buf and offset are passed by ref so the helper can replace them
		/// before the write. Returns 0 when the variable is not loaded.
		/// </summary>
		public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
		{
			outData_If_BufTooSmall = null;
			int result = 0;

			if (this.IsLoaded)
			{
				S_RedirectIfBufTooSmall(ref buf, ref offset, (int)this.DataSize, ref outData_If_BufTooSmall);

				switch (this.ValueType)
				{
					case ValueTypes.Float32:
						VariableValue.WriteBytes_4(buf, offset, GALDELIX.BytesOrder.LE4_1234);
						result = 4;
						break;

					case ValueTypes.Float64:
						VariableValue.WriteBytes_8(buf, offset, GALDELIX.BytesOrder.LE8_12345678);
						result = 8;
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Decodes a RAW block into a boxed value without storing it in VariableValue or changing
		/// IsLoaded; a dataSize other than DataSize yields null.
		/// </summary>
		public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
		{
			object result = null;

			if (dataSize == this.DataSize)
			{
				Convert8BytesBlock inValue = new Convert8BytesBlock();

				if ((this.ValueType == ValueTypes.Float32) && (dataSize == 4))
				{
					inValue.LoadBytes_4(buf, offset, GALDELIX.BytesOrder.LE4_1234);
					result = inValue.Float0;
				}
				if ((this.ValueType == ValueTypes.Float64) && (dataSize == 8))
				{
					inValue.LoadBytes_8(buf, offset, GALDELIX.BytesOrder.LE8_12345678);
					result = inValue.Double0;
				}
			}
			return result;
		}
	}
}
