using System;
using System.Globalization;

namespace GALDELIX.CVT
{
    /// <summary>
    /// Разбор чисел с плавающей точкой из текста: десятичный разделитель - ',' или '.'.
    /// </summary>
    public static class NumbersWithFP
    {
        static string Normalize(string _str)
        {
            if (_str == null)
                return null;
            string s = _str.Trim().Replace(" ", "").Replace("\u00A0", "").Replace(',', '.');
            return s.Length == 0 ? null : s;
        }

        /// <summary>Число из текста; null, если текст не число.</summary>
        public static double? TryParseFromString(string _str)
        {
            string s = Normalize(_str);
            double v;
            if ((s != null) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return v;
            return null;
        }

        /// <summary>Денежное (десятичное) число из текста; null, если текст не число.</summary>
        public static decimal? GetCurrencyFromString(string _str)
        {
            string s = Normalize(_str);
            decimal v;
            if ((s != null) && decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return v;
            return null;
        }
    }
}
