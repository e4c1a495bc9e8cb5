/*
 * Fits a straight line y = a·x + b to paired samples by ordinary least squares. It sums x, y, x·y
 * and x² in one pass. For mismatched lists or fewer than two points it returns false and leaves
 * both outputs NaN.
 */
using System.Collections.Generic;

namespace GALDELIX
{
    class Calculate_MNK
    {
        public static bool Calculate(IList<double> X, IList<double>Y, out double a, out double b)
        {
            // шаг 1
            a = double.NaN;
            b = double.NaN;
            bool bRet = X.Count>1 && X.Count == Y.Count;
            if (bRet)
            {
                double d = X.Count;
                double e = 0, f = 0, g = 0, h = 0;
                for (int i = 0; i < X.Count; i++)
                {
                    e += X[i];
                    f += Y[i];
                    g += X[i] * Y[i];
                    h += X[i] * X[i];
                }
                // Points (0,1),(1,3) give d=2, e=1, f=4, g=3, h=1, so a=(6-4)/(2-1)=2 and
                // b=(4-2)/2=1.
                a = h == 0 ? double.NaN : (d * g - e * f) / (d * h - e * e);
                b = double.IsNaN(a) ? double.NaN : (f - a * e) / d;

            }
            return bRet;

        }
    }
}
