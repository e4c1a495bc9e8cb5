/*
 * Treats the top bit of an unsigned integer variable as a flag. When the flag is set, the
 * remaining bits are scaled as value*mul + add, and when it is clear, the raw value passes through
 * unchanged. The bit position comes from the variable's width, and both display methods and the
 * inverse conversion repeat the same width switch. For value types other than the four unsigned
 * widths the mask stays zero, so display never scales.
 */
using System;

namespace GALDELIX.DataIO
{
    class Rescaler_UnsignedInteger_MSB : IRescale_Integer
    {
        private readonly decimal m_mul;
        private readonly decimal m_add;

        public Rescaler_UnsignedInteger_MSB(decimal _mul, decimal _add)
        {
            this.m_mul = _mul;
            this.m_add = _add;
        }

        string IRescale_Integer.GetFormattedValue(SlaveVar_Integer intVar)
        {
            ulong valUI64 = intVar.GetAsUInt64_Raw;
            ulong signBit = 0;
            // This selects the mask for the flag bit of the variable's width; for example, UInt16
            // gives 0x8000.
            switch (intVar.ValueType)
            {
                case SlaveVar_Integer.ValueTypes.UInt8:
                    signBit = 0x80;
                    break;
                case SlaveVar_Integer.ValueTypes.UInt16:
                    signBit = 0x8000;
                    break;
                case SlaveVar_Integer.ValueTypes.UInt32:
                    signBit = 0x80000000;
                    break;
                case SlaveVar_Integer.ValueTypes.UInt64:
                    signBit = 0x8000000000000000;
                    break;
            }
            bool MostSignificantBitSet = (valUI64 & signBit)!=0;
            // Clearing the flag leaves only the magnitude bits: UInt16 raw 0x8005 with mul = 10,
            // add = 0 becomes 5 and is shown as 50.
            if(MostSignificantBitSet)
                valUI64 &= ~signBit;
            decimal out_val = (decimal)valUI64;
            if(MostSignificantBitSet)
                out_val = out_val * this.m_mul + this.m_add;

            if (!String.IsNullOrEmpty(intVar.FormatStr))
                return out_val.ToString(intVar.FormatStr);
            else
                return out_val.ToString("N0");
        }

        long IRescale_Integer.GetFormattedValue_Int64(SlaveVar_Integer intVar)
        {
            ulong valUI64 = intVar.GetAsUInt64_Raw;
            ulong signBit = 0;
            switch (intVar.ValueType)
            {
                case SlaveVar_Integer.ValueTypes.UInt8:
                    signBit = 0x80;
                    break;
                case SlaveVar_Integer.ValueTypes.UInt16:
                    signBit = 0x8000;
                    break;
                case SlaveVar_Integer.ValueTypes.UInt32:
                    signBit = 0x80000000;
                    break;
                case SlaveVar_Integer.ValueTypes.UInt64:
                    signBit = 0x8000000000000000;
                    break;
            }

            bool MostSignificantBitSet = (valUI64 & signBit) != 0;
            if (MostSignificantBitSet)
                valUI64 &= ~signBit;
            decimal out_val = (decimal)valUI64;
            if (MostSignificantBitSet)
                out_val = out_val * m_mul + m_add;

            // The cast truncates the decimal toward zero.
            return (long)out_val;
        }

        bool IRescale_Integer.TryConvertFormattedValue(SlaveVar_Integer intVar, ref string formattedValue)
        {
            decimal a;
            bool OK = Decimal.TryParse(formattedValue.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, String.Empty).Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator), System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out a);
            if (OK == true)
            {
                ulong signBit = 0;
                switch (intVar.ValueType)
                {
                    case SlaveVar_Integer.ValueTypes.UInt8:
                        signBit = 0x80;
                        break;
                    case SlaveVar_Integer.ValueTypes.UInt16:
                        signBit = 0x8000;
                        break;
                    case SlaveVar_Integer.ValueTypes.UInt32:
                        signBit = 0x80000000;
                        break;
                    case SlaveVar_Integer.ValueTypes.UInt64:
                        signBit = 0x8000000000000000;
                        break;
                }

                // Negative entries are rejected. For the rest, the whole part decides the form:
                // below the flag value it is written as the raw value, and at or above it the
                // scaling is undone and the flag is set.
                if (Decimal.Truncate(a) < 0)
                    return false;
                ulong x = (ulong)a;
                if (x >= signBit)
                {
                    a = (a - this.m_add) / this.m_mul;
                    // Example for UInt16 with mul = 10, add = 0: text 50000 is at least 0x8000
                    // (32768), so it becomes 5000 | 0x8000 = 0x9388, which displays back as 50000.
                    x = ((ulong)a) | signBit;
                }
                // The result is written as a plain ulong with no group separators, unlike the N0
                // display.
                formattedValue = x.ToString();
            }
            return OK;
        }
    }
}
