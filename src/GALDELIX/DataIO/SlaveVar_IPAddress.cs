/*
 * Represents an IPv4 or IPv6 address held in slave device memory as 4 or 16 bytes, with IpV4Rev
 * storing the four IPv4 bytes in reverse order. LoadDataFromBuffer builds an IPAddress from the
 * device bytes and marks the variable loaded. TryLoadFormattedValueAndWriteToBuf parses text and
 * hands the address to TryLoadValueAndWriteToBuf for encoding. RAW export and import keep the
 * address bytes in network order for every ValueType, and no min/max range applies.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using GALDELIX.Forms;

namespace GALDELIX.DataIO
{
	[IsSlaveVariableType(VarTypeGroupsEnum.IPAddressOrEndPoint, "IP-Адрес")]
	class SlaveVar_IPAddress : ASlaveVariable
	{
		/// <summary>
		/// The low byte of each value is the bit count passed to the base: 32, 288 &amp; 0xFF = 32,
		/// and 128. IpV4 and IpV4Rev therefore both take 4 bytes but stay distinct enum values.
		/// </summary>
		public enum ValueTypes : UInt32
		{
			IpV4 = 32,//Only size 4 bytes (32bit)
			IpV4Rev = 288, //Only size 4 bytes (32bit)
			IpV6 = 128 //Only size 16 bytes (128bit)
		}

		public ValueTypes ValueType = ValueTypes.IpV4;

		/// <summary>
		/// Null until a load succeeds; LoadDataFromBuffer clears it before each attempt.
		/// </summary>
		public System.Net.IPAddress VariableValue;

		#region Constructors
		public SlaveVar_IPAddress(UInt32 _PackedByteAddress, ValueTypes valueType, string _Name)
			: base(SegmentCellType.Byte, _PackedByteAddress, ((UInt32)valueType & 0xFF), _Name, null, null)
		{
			this.ValueType = valueType;
		}

		public SlaveVar_IPAddress(UInt32 _PackedByteAddress, ValueTypes valueType, SlaveVariableInitOptions initOptions, string _Name)
			: base(initOptions, _PackedByteAddress, ((UInt32)valueType & 0xFF), _Name, null, null)
		{
			this.ValueType = valueType;
		}

		public SlaveVar_IPAddress(SlaveVar_IPAddress src) :
			base(src.m_InitOptions,
			src.LinearBeginAddress,
			src.QuantityOfBits,
			(String.IsNullOrEmpty(src.Name)) ? (null) : (String.Copy(src.Name)),
			(String.IsNullOrEmpty(src.MeasUnitStr)) ? (null) : (String.Copy(src.MeasUnitStr)),
			(String.IsNullOrEmpty(src.FormatStr)) ? (null) : (String.Copy(src.FormatStr)))
		{
			this.ValueType = src.ValueType;
			
			this.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(src.AutoUpdateOptions);

			this.SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
		}

		public override ASlaveVariable GetVariableCopy()
		{
			return new SlaveVar_IPAddress(this);
		}
		#endregion //Constructors

		public override object GetValueObj()
		{
			if (!this.IsLoaded)
				return null;

			return this.VariableValue;
		}

		/// <summary>
		/// LoadDataFromBuffer marks the variable loaded only when VariableValue is non-null, so
		/// ToString yields dotted IPv4 or IPv6 text.
		/// </summary>
		public override string GetFormattedValue()
		{
			if (!this.IsLoaded)
				return null;

			return this.VariableValue.ToString();
		}


		#region Part of Loading from another sources
		public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
		{
			valueObj_IfBufIsNull = null;
			bool convertSucces = false;

			//str convert
			System.Net.IPAddress _Value = null;
			// With a null buf, any address TryParse accepts is returned whatever its family; the
			// family is checked against ValueType only when writing to a buffer.
			if (System.Net.IPAddress.TryParse(fValue, out _Value))
			{
				convertSucces = true;

				//load
				if (buf != null)
				{
					convertSucces = this.TryLoadValueAndWriteToBuf(_Value, buf, dataOffset);
				}
				else
				{
					valueObj_IfBufIsNull = _Value;
				}
			}

			return convertSucces;
		}

		public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
		{
			bool result = false;
			
			var addr = _Value as System.Net.IPAddress;
			if (addr != null)
			{
				// Returns true only when the address was written to buf; a too short buf or an
				// address family that does not match ValueType writes nothing and returns false.

				if (buf != null && ((dataOffset + (int)this.DataSize) <= buf.Length))
				{
					byte[] Bytes = addr.GetAddressBytes();

					if (((Bytes.Length == 4) && (ValueType == ValueTypes.IpV4)) || ((Bytes.Length == 16) && (ValueType == ValueTypes.IpV6)))
					{
						result = true;
						for (int i = 0; i < Bytes.Length; i++)
							buf[dataOffset + i] = Bytes[i];
					}
					// Example: address bytes b0 b1 b2 b3 are stored as b3 b2 b1 b0, the inverse of
					// the read in LoadDataFromBuffer.
					if ((Bytes.Length == 4) && (ValueType == ValueTypes.IpV4Rev))
					{
						result = true;
						for (int i = 0; i < Bytes.Length; i++)
							buf[dataOffset + i] = Bytes[Bytes.Length - 1 - i];
					}
				}
			}

			return result;
		}
		#endregion //Part of Loading from another sources

		/// <summary>
		/// Clearing VariableValue first means a too-short buffer leaves the variable unloaded and
		/// returns 0. IpV4Rev reverses the bytes on the way in; other types copy them as stored.
		/// </summary>
		public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
		{
			VariableValue = null;
			//Check for limit
			if (((dataOffset + (int)this.DataSize)) <= buf.Length)
			{
				byte[] Bytes = new byte[this.DataSize];
				for (int i = 0; i < Bytes.Length; i++)
				{
					if (ValueType == ValueTypes.IpV4Rev)
						Bytes[Bytes.Length - 1 - i] = buf[i + dataOffset];
					else
						Bytes[i] = buf[i + dataOffset];
				}

				// IPAddress takes 4 bytes as IPv4 and 16 bytes as IPv6.
				VariableValue = new System.Net.IPAddress(Bytes);
			}

			this.m_IsLoaded = (VariableValue != null);

			if (!m_IsLoaded)
				return 0;

			return 1;
		}


		public override string DataTypeStr
		{
			get
			{
				return this.ValueType.ToString();
			}
		}

		public override Form GetSpecialViewAndEditingControl(bool viewOnly)
		{
			return new Form_ViewOrEditSlaveVarValue_IPAddress(this, viewOnly);
		}

		public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
		{
			int result = 0;
			outData_If_BufTooSmall = null;
			if (IsLoaded)
			{
				// RAW export writes the address bytes in network order even for IpV4Rev; when buf
				// has no room for them, they go to outData_If_BufTooSmall instead.
				byte[] addrBytes = VariableValue.GetAddressBytes();
				// The result is 4 or 16 bytes depending on the address family.
				result = addrBytes.Length;
				S_RedirectIfBufTooSmall(ref buf, ref offset, result, ref outData_If_BufTooSmall);

				for (int i = 0; i < addrBytes.Length; i++)
					buf[offset + i] = addrBytes[i];
			}

			return result;
		}

		/// <summary>
		/// Copies the bytes unchanged, matching ExportAsRAW, and returns a new IPAddress without
		/// loading it; other sizes give null.
		/// </summary>
		public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
		{
			object outValue = null;

			if (dataSize == this.DataSize)
			{
				byte[] addrBytes = new byte[dataSize];
				for (int i = 0; i < dataSize; i++)
					addrBytes[i] = buf[offset + i];

				outValue = new IPAddress(addrBytes);
			}

			return outValue;
		}

		public override bool CheckMinMaxDiap(string fValue)
		{
			//do not check min-max for this type
			return true;
		}
	}
}
