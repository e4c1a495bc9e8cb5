/*
 * Two rescalers translate between a float variable's raw reading and the value users see. Each one
 * gives display text, a numeric display value, and the reverse mapping from edited text back to a
 * raw value. The linear variant shows a*raw + b and the reciprocal variant shows a/raw + b.
 * Display text uses the variable's FormatStr when it is set.
 */
using System;
using CVT = GALDELIX.CVT;
namespace GALDELIX.DataIO
{
    class Rescaler_Float_Linear : IRescale_Float
    {
        private readonly double a;
        private readonly double b;
        public Rescaler_Float_Linear(double a, double b)
        {
            this.a = a;
            this.b = b;
        }
        string IRescale_Float.GetFormattedValue(SlaveVar_Float floatVar)
        {
            // Example: a = 0.5, b = 10 turns raw 40 into 30.
            double x = floatVar.GetAsFloat64 * this.a + this.b;
            if (!String.IsNullOrEmpty(floatVar.FormatStr))
                return x.ToString(floatVar.FormatStr);
            else
                return x.ToString();
        }

        double IRescale_Float.GetFormattedValue_F64(SlaveVar_Float floatVar)
        {
            return floatVar.GetAsFloat64 * this.a + this.b;
        }

        bool IRescale_Float.TryConvertFormattedValue(SlaveVar_Float intVar, ref string formattedValue)
        {
            double? x = CVT.NumbersWithFP.TryParseFromString(formattedValue);
            // Inverse of raw*a + b: text "30" with a = 0.5, b = 10 gives (30 - 10) / 0.5 = 40.
            // Unparsable text or a zero a returns false and leaves formattedValue unchanged.
            if (x != null && this.a != 0.0)
            {
                x = (x - this.b) / this.a;
                formattedValue = x.ToString();
            }
            return x != null && this.a != 0.0;
        }
    }

    class Rescaler_Float_Reciprocal : IRescale_Float
    {
        private readonly double a;
        private readonly double b;
        public Rescaler_Float_Reciprocal(double a, double b)
        {
            this.a = a;
            this.b = b;
        }
        string IRescale_Float.GetFormattedValue(SlaveVar_Float floatVar)
        {
            string s = null;
            // A raw zero has no reciprocal, so this returns null text here and NaN in the numeric
            // form below.
            if (floatVar.GetAsFloat64 != 0.0)
            {
                double x = (this.a / floatVar.GetAsFloat64) + this.b;
                if (String.IsNullOrEmpty(floatVar.FormatStr))
                    s = x.ToString();
                else
                    s = x.ToString(floatVar.FormatStr);
            }
            return s;
        }

        double IRescale_Float.GetFormattedValue_F64(SlaveVar_Float floatVar)
        {
            double x = Double.NaN;
            if (floatVar.GetAsFloat64 != 0.0)
                x = (this.a / floatVar.GetAsFloat64) + this.b;
            return x;
        }

        bool IRescale_Float.TryConvertFormattedValue(SlaveVar_Float intVar, ref string formattedValue)
        {
            double? x = CVT.NumbersWithFP.TryParseFromString(formattedValue);
            // Inverse of a/raw + b is raw = a/(text - b), so text equal to b is rejected. Example:
            // a = 100, b = 0, text "25" gives raw 4.
            bool OK = x != null && (x.Value - this.b) != 0.0;
            if (OK)
            {
                x = this.a / (x.Value - this.b);
                formattedValue = x.ToString();
            }
            return OK;
        }
    }
}
