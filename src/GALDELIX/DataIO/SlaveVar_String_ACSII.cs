/*
 * Represents a fixed-length text field in slave device memory, encoded with code page 1251 and
 * padded with zero bytes to DataSize. Two flags in m_InitOptions rearrange the field: one reverses
 * the whole field and the other swaps each byte pair. Writing applies the reversal and then the
 * pair swap, and LoadDataFromBuffer undoes them in the opposite order before cutting the text at
 * the first zero byte. RAW export and import use UTF-16 instead and carry only the text's own
 * bytes, and no min/max range applies.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

using GALDELIX.Forms;

namespace GALDELIX.DataIO
{
	[IsSlaveVariableType(VarTypeGroupsEnum.Strings, "Строка ASCII")]
	class SlaveVar_String_ACSII : ASlaveVariable
	{
		#region Variable Value
		public string VariableValue;
		#endregion //Variable Value

		public BytesOrder BytesOrder = BytesOrder.LE4_1234;

		#region Constructors
		/// <summary>
		/// The bit count is 8 × sizeBytes, so sizeBytes 16 gives a 16-byte field. leastByteFirst is
		/// stored in m_leastByteLast, which turns on the whole-field reversal.
		/// </summary>
		public SlaveVar_String_ACSII(UInt32 _PackedByteAddress, byte sizeBytes, bool leastByteFirst, bool swapBytesPair, string _Name)
			: base(SegmentCellType.Byte, _PackedByteAddress, (8u * sizeBytes), _Name, null, null)
		{
			this.m_InitOptions.m_leastByteLast = leastByteFirst;
			this.m_InitOptions.m_swapBytesPair = swapBytesPair;
		}

		public SlaveVar_String_ACSII(SlaveVar_String_ACSII src) :
			base(src.m_InitOptions,
			src.LinearBeginAddress,
			src.QuantityOfBits,
			(String.IsNullOrEmpty(src.Name)) ? (null) : (String.Copy(src.Name)),
			(String.IsNullOrEmpty(src.MeasUnitStr)) ? (null) : (String.Copy(src.MeasUnitStr)),
			(String.IsNullOrEmpty(src.FormatStr)) ? (null) : (String.Copy(src.FormatStr)))
		{
			this.BytesOrder = src.BytesOrder;
			
			this.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions(src.AutoUpdateOptions);

			this.SetMaxMinAndDefault(src.MaximumValueStr, src.MinimumValueStr, src.DefaultValueStr);
		}

		public SlaveVar_String_ACSII(UInt32 _PackedByteAddress, SlaveVariableInitOptions initOptions, byte sizeBytes, string _Name)
			: base(initOptions, _PackedByteAddress, (8u * sizeBytes), _Name, null, null)
		{
		}
		#endregion //Constructors

		public override bool? UseSpecialEditingControlForView
		{
			get
			{
				return true;
			}
		}

		public override Form GetSpecialViewAndEditingControl(bool viewOnly)
		{
			return new Form_ViewOrEditSlaveVarValue_String_ASCII(this, viewOnly);
		}

		public override ASlaveVariable GetVariableCopy()
		{
			return new SlaveVar_String_ACSII(this);
		}

		public override object GetValueObj()
		{
			if (!this.IsLoaded)
				return null;

			return this.VariableValue;
		}

		public override string GetFormattedValue()
		{
			if (!this.IsLoaded)
				return null;

			return this.VariableValue;
		}


		#region Part of Loading from another sources
		public override bool TryLoadFormattedValueAndWriteToBuf(string fValue, byte[] buf, int dataOffset, out object valueObj_IfBufIsNull)
		{
			valueObj_IfBufIsNull = null;

			// The character count of fValue is checked against DataSize; a null fValue throws
			// here.
			bool convertSucces = fValue.Length <= DataSize;
			if (convertSucces)
			{
				// A buf that is null or too short takes the else branch: nothing is written and
				// true is returned with the string in valueObj_IfBufIsNull.
				if ((buf != null) && ((dataOffset + (int)this.DataSize) <= buf.Length))
				{
					// Zero-filling first pads text shorter than DataSize, and an empty string
					// leaves the field all zeros.
					for (Int32 i = dataOffset; i < (dataOffset + (int)this.DataSize); i++)
						buf[i] = 0;

					if (fValue.Length > 0)
					{
						System.Text.Encoding.GetEncoding(1251).GetBytes(fValue, 0, fValue.Length, buf, dataOffset);

						// Worked example, DataSize 4, text "AB" with both flags set: 41 42 00 00
						// after encoding, 00 00 42 41 after the reversal, 00 00 41 42 after the
						// pair swap.
						if (this.m_InitOptions.m_leastByteLast)
						{
							for (Int32 i = 0; i < (this.DataSize / 2); i++)
							{
								byte swap = buf[dataOffset + i];
								buf[dataOffset + i] = buf[dataOffset + this.DataSize - 1 - i];
								buf[dataOffset + this.DataSize - 1 - i] = swap;
							}
						}

						if (this.m_InitOptions.m_swapBytesPair)
						{
							// With an odd DataSize the last byte has no partner and stays in
							// place.
							for (Int32 i = dataOffset; i < ((dataOffset + this.DataSize - 1) ); i += 2)
							{
								byte swap = buf[i];
								buf[i] = buf[i + 1];
								buf[i+1] = swap;
							}
						}
					}

				}
				else
				{
					valueObj_IfBufIsNull = fValue;
				}
			}

			return convertSucces;
		}

		/// <summary>
		/// Only strings are accepted, and the result is that of the text path, so a too-short buf
		/// also returns true without writing.
		/// </summary>
		public override bool TryLoadValueAndWriteToBuf(object _Value, byte[] buf, int dataOffset)
		{
			if (!(_Value is string))
				return false;

			object tmpOut;

			return TryLoadFormattedValueAndWriteToBuf((string)_Value, buf, dataOffset, out tmpOut); 

		}
		#endregion //Part of Loading from another sources

		/// <summary>
		/// Copies the field, then undoes the pair swap and then the reversal, the opposite of the
		/// write order. Continuing the example, 00 00 41 42 becomes 00 00 42 41 and then 41 42 00
		/// 00.
		/// </summary>
		public override int LoadDataFromBuffer(byte[] buf, int dataOffset, int dataBlockSize)
		{
			//Check for limit
			if (((dataOffset + (int)this.DataSize)) <= buf.Length)
			{
				byte[] BackCopy = new byte[this.DataSize];
				System.Buffer.BlockCopy(buf, dataOffset, BackCopy, 0, ((int)this.DataSize));

				if (this.m_InitOptions.m_swapBytesPair)
				{
					for (UInt32 i = 0; i < (this.DataSize - 1); i+=2)
					{
						byte swapper = BackCopy[i];
						BackCopy[i] = BackCopy[i + 1];
						BackCopy[i + 1] = swapper;
					}
				}

				if (this.m_InitOptions.m_leastByteLast)
				{
					for (UInt32 i = 0; i < (this.DataSize / 2); i++)
					{
						byte swapper = BackCopy[i];
						BackCopy[i] = BackCopy[this.DataSize - 1 - i];
						BackCopy[this.DataSize - 1 - i] = swapper;
					}
				}

				// Text ends at the first zero byte: 41 42 00 00 gives "AB", a leading zero gives
				// an empty string, and a field with no zero is used whole.
				int cutLen = Array.IndexOf(BackCopy, (byte)0);
				if (cutLen < 0)
					cutLen = BackCopy.Length;

				if (cutLen > 0)
				{
					this.VariableValue = System.Text.Encoding.GetEncoding(1251).GetString(BackCopy, 0, cutLen);
				}
				else
				{
					this.VariableValue = String.Empty;
				}
				// When the buffer is too short this line is not reached, so m_IsLoaded keeps its
				// earlier value.
				this.m_IsLoaded = true;
			}

			if (!m_IsLoaded)
				return 0;

			return 1;
		}


		#region Min/Max limits
		public override bool CheckMinMaxDiap(string fValue)
		{
			return true;
		}
		#endregion //Min/Max limits



		public override string DataTypeStr
		{
			get
			{
				return "String (ASCII)";
			}
		}

		/// <summary>
		/// The RAW form is UTF-16 little-endian text with no terminator, so "AB" takes 4 bytes; an
		/// empty or unloaded value exports 0 bytes. The text goes to a new array unless it fits
		/// strictly inside the space after offset.
		/// </summary>
		public override int ExportAsRAW(byte[] buf, int offset, out byte[] outData_If_BufTooSmall)
		{
			int result = 0;
			outData_If_BufTooSmall = null;
			if (IsLoaded && (VariableValue.Length != 0))
			{
				int goodBufSize = (buf.Length - offset);
				int strBytesReq = System.Text.Encoding.Unicode.GetByteCount(VariableValue);
				//if not enough bytes - return into new array
				if (strBytesReq < goodBufSize)
				{
					strBytesReq = System.Text.Encoding.Unicode.GetBytes(VariableValue, 0, VariableValue.Length, buf, offset);
				}
				else
				{
					outData_If_BufTooSmall = System.Text.Encoding.Unicode.GetBytes(VariableValue);
					strBytesReq = outData_If_BufTooSmall.Length;
				}
				result = strBytesReq;
			}

			return result;
		}

		/// <summary>
		/// A dataSize of 0 gives an empty string, matching an empty export; other sizes decode
		/// dataSize bytes as UTF-16.
		/// </summary>
		public override object LoadFromRAW(byte[] buf, int offset, int dataSize)
		{
			object outValue = null;
			if (dataSize == 0)
			{
				outValue = String.Empty;
			}
			else
			{
				outValue = System.Text.Encoding.Unicode.GetString(buf, offset, dataSize);
			}
			return outValue;
		}
	}
}
