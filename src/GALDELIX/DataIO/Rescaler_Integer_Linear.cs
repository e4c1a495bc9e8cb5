/*
 * Rescales an integer variable linearly for display as raw*a + b in decimal arithmetic, and maps
 * edited text back to a raw value with (text - b)/a.
 */
using System;
namespace GALDELIX.DataIO
{
    class Rescaler_Integer_Linear : IRescale_Integer
    {
        private readonly decimal a;
        private readonly decimal b;
        public Rescaler_Integer_Linear(decimal a, decimal b)
        {
            this.a = a;
            this.b = b;
        }

        string IRescale_Integer.GetFormattedValue(SlaveVar_Integer intVar)
        {
            decimal x = (decimal)intVar.GetAsInt64 * this.a + this.b;
            if (!String.IsNullOrEmpty(intVar.FormatStr))
                return x.ToString(intVar.FormatStr);
            else
                return x.ToString("N0");
        }

        long IRescale_Integer.GetFormattedValue_Int64(SlaveVar_Integer intVar)
        {
            // The decimal-to-long cast truncates toward zero, so a = 0.1 turns raw 1234 into 123
            // rather than 123.4.
            return (long)((decimal)intVar.GetAsInt64 * this.a + this.b);
        }

        bool IRescale_Integer.TryConvertFormattedValue(SlaveVar_Integer intVar, ref string formattedValue)
        {
            decimal x;
            // Current-culture group separators are stripped and its decimal separator is swapped
            // for the invariant one, so text typed in the current culture parses under invariant
            // rules.
            bool OK = Decimal.TryParse(formattedValue.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, String.Empty).Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator), System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out x);
            if (OK)
            {
                x = (x - this.b) / a;
                // N0 rounds the raw result to a whole number in current-culture form.
                formattedValue = x.ToString("N0");
            }
            return OK;
        }
    }
}
