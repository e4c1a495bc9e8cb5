// Stands in for the one-dimensional spline unit of the ALGLIB library (class alglib.spline1d),
// outside code that no registry serves: the interpolant object, the cubic spline with boundary
// conditions, the Akima spline and the evaluation, handing on to MathNet.Numerics' splines.
// Boundary types as in ALGLIB: 0 - parabolically terminated, 1 - first derivative given,
// 2 - second derivative given.
using System;
using MathNet.Numerics.Interpolation;

public partial class alglib
{
    public class spline1d
    {
        public class spline1dinterpolant
        {
            internal IInterpolation m_Spline;
        }

        private static SplineBoundaryCondition S_Boundary(int type)
        {
            switch (type)
            {
                case 0: return SplineBoundaryCondition.ParabolicallyTerminated;
                case 1: return SplineBoundaryCondition.FirstDerivative;
                case 2: return SplineBoundaryCondition.SecondDerivative;
                default: throw new ArgumentException("spline1dbuildcubic: boundary type must be 0, 1 or 2");
            }
        }

        private static double[] S_Head(double[] a, int n)
        {
            if (n < 2 || a.Length < n)
                throw new ArgumentException("spline1d: fewer points than n, or n < 2");
            double[] res = new double[n];
            Array.Copy(a, res, n);
            return res;
        }

        public static void spline1dbuildcubic(double[] x, double[] y, int n, int boundltype, double boundl, int boundrtype, double boundr, spline1dinterpolant c)
        {
            c.m_Spline = CubicSpline.InterpolateBoundaries(S_Head(x, n), S_Head(y, n),
                S_Boundary(boundltype), boundl, S_Boundary(boundrtype), boundr);
        }

        public static void spline1dbuildakima(double[] x, double[] y, int n, spline1dinterpolant c)
        {
            c.m_Spline = CubicSpline.InterpolateAkima(S_Head(x, n), S_Head(y, n));
        }

        public static double spline1dcalc(spline1dinterpolant c, double x)
        {
            return c.m_Spline.Interpolate(x);
        }
    }
}
