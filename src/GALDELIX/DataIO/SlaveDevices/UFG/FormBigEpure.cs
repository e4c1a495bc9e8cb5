/*
 * Draws a velocity profile across a pipe from per-ray flow speeds. UpdateEpure copies the incoming
 * array, reverses the slice of active rays, and passes it to one of four builders chosen by
 * upEpNum. Each builder sets the speed to zero at points deltaLR beyond the outermost rays, can
 * add extra knots, and fits an alglib spline, either cubic with set end slopes or Akima. It then
 * samples the spline 1000 times and replaces the chart series, mapping the samples onto the 0..1 X
 * axis. The context menu edits the shared fields deltaLR, Kfd, curMaxY, upEpNum and the two flags,
 * and the next update reads them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;

using TDataType = System.Drawing.PointF;
using EPureVarIDType = System.UInt32;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class FormBigEpure : Form
    {

        public FormBigEpure()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gap from each wall knot to the nearest ray, measured in ray spacings. Rays sit one unit
        /// apart in x, so the default 0.9 places the wall almost one full spacing outside the outer
        /// ray. The menu accepts values from 0.1 up to, but not including, 3.
        /// </summary>
        private double deltaLR = 0.9;
        /// <summary>
        /// Factor applied to the end slope before it is passed as the spline's boundary first
        /// derivative. The default 2 doubles the slope of the first and last segment. The menu
        /// accepts values strictly between 0 and 5.
        /// </summary>
        private double Kfd = 2;
        /// <summary>
        /// Symmetric Y-axis limit in m/s. The axis runs from -curMaxY to +curMaxY. Null means the
        /// chart scales the axis automatically.
        /// </summary>
        private double? curMaxY = 50;

        /// <summary>
        /// Gradient stops, paired by index with colorvalues: Blue at -1, Green at 0, Yellow at 0.75
        /// and Red at 1.
        /// </summary>
        private Color[] colors = { Color.Blue, Color.Green, Color.Yellow, Color.Red };
        /// <summary>
        /// Stop positions, which must ascend for interpolateColor's interval search to work. Only
        /// the shorter of the two arrays' lengths is used.
        /// </summary>
        private double[] colorvalues = { -1.0, 0.0, 0.75, 1 };        

        /// <summary>
        /// Builds a Color from four double channels, clamping each to 0..255 and then truncating.
        /// For example, (300, -5, 127.9, 64) becomes ARGB(255, 0, 127, 64). This lets
        /// interpolateColor extrapolate past the end stops without producing an invalid channel.
        /// </summary>
        protected Color colorFromDoubles(double a, double r, double g, double b)
        {
            int[] iColors = new int[4];
            double[] colors_raw = new double[] { a, r, g, b };
            for (int colorIdx = 0; colorIdx < 4; colorIdx++)
            {
                if (colors_raw[colorIdx] < 0)
                    iColors[colorIdx] = 0;
                else if (colors_raw[colorIdx] > 255)
                    iColors[colorIdx] = 255;
                else
                    iColors[colorIdx] = (int)colors_raw[colorIdx];                
            }
            return Color.FromArgb(iColors[0], iColors[1], iColors[2], iColors[3]);            
        }
        /// <summary>
        /// Maps a value to a color by linear interpolation of each ARGB channel between the two
        /// surrounding stops. For example, 0.375 lies halfway between Green (0,128,0) and Yellow
        /// (255,255,0), giving R = 127.5 → 127, G = 191.5 → 191 and B = 0. A value of 0.875 lies
        /// halfway from Yellow to Red, giving (255,127,0).
        /// </summary>
        protected Color interpolateColor( double value)
        {
            int numColors = Math.Min(colorvalues.Length, colors.Length);
            // At least two stops are needed to form a segment, so fewer yields plain white.
            if (numColors < 2)
            {
                return Color.White;
            }
            double a, r, g, b;
            // Values at or below the first stop are extrapolated along the first segment. For
            // example, -2 continues the Green-to-Blue line and is then clamped by
            // colorFromDoubles.
            if (value <= colorvalues[0])
            {                
                a = colors[0].A + (colors[1].A - colors[0].A) * (value - colorvalues[0]) / (colorvalues[1] - colorvalues[0]);
                r = colors[0].R + (colors[1].R - colors[0].R) * (value - colorvalues[0]) / (colorvalues[1] - colorvalues[0]);
                g = colors[0].G + (colors[1].G - colors[0].G) * (value - colorvalues[0]) / (colorvalues[1] - colorvalues[0]);
                b = colors[0].B + (colors[1].B - colors[0].B) * (value - colorvalues[0]) / (colorvalues[1] - colorvalues[0]);
                return colorFromDoubles(a, r, g, b);
            }
            // Values at or above the last stop are extrapolated along the last segment. 1.0 gives
            // exactly Red. 1.2 gives G = 255 - 255·0.45/0.25 = -204, which is clamped to 0, so the
            // result is still Red.
            if (value >= colorvalues[numColors - 1])
            {
                a = colors[numColors - 2].A + (colors[numColors - 1].A - colors[numColors - 2].A) * (value - colorvalues[numColors - 2]) / (colorvalues[numColors - 1] - colorvalues[numColors - 2]);
                r = colors[numColors - 2].R + (colors[numColors - 1].R - colors[numColors - 2].R) * (value - colorvalues[numColors - 2]) / (colorvalues[numColors - 1] - colorvalues[numColors - 2]);
                g = colors[numColors - 2].G + (colors[numColors - 1].G - colors[numColors - 2].G) * (value - colorvalues[numColors - 2]) / (colorvalues[numColors - 1] - colorvalues[numColors - 2]);
                b = colors[numColors - 2].B + (colors[numColors - 1].B - colors[numColors - 2].B) * (value - colorvalues[numColors - 2]) / (colorvalues[numColors - 1] - colorvalues[numColors - 2]);
                return colorFromDoubles(a, r, g, b);
            }

            // Finds the half-open interval [stop i, stop i+1) containing the value. The checks
            // above have already handled both ends.
            for (int colorIdx = 0; colorIdx < numColors - 1; colorIdx++)
            {
                if ((value >= colorvalues[colorIdx]) && (value < colorvalues[colorIdx + 1]))
                {
                    a = colors[colorIdx].A + (colors[colorIdx + 1].A - colors[colorIdx].A) * (value - colorvalues[colorIdx]) / (colorvalues[colorIdx + 1] - colorvalues[colorIdx]);
                    r = colors[colorIdx].R + (colors[colorIdx + 1].R - colors[colorIdx].R) * (value - colorvalues[colorIdx]) / (colorvalues[colorIdx + 1] - colorvalues[colorIdx]);
                    g = colors[colorIdx].G + (colors[colorIdx + 1].G - colors[colorIdx].G) * (value - colorvalues[colorIdx]) / (colorvalues[colorIdx + 1] - colorvalues[colorIdx]);
                    b = colors[colorIdx].B + (colors[colorIdx + 1].B - colors[colorIdx].B) * (value - colorvalues[colorIdx]) / (colorvalues[colorIdx + 1] - colorvalues[colorIdx]);
                    return colorFromDoubles(a, r, g, b);
                }
            }
            // Reached only when no interval matched. This happens for NaN, since every comparison
            // with NaN is false, or when the stops do not ascend.
            return Color.White;

        }

        /// <summary>
        /// Selects the builder in UpdateEpure: 0 is UpdateEpure_Main, 1 to 3 are UpdateEpureAdv_1
        /// to _3, and any other value uses Main. It is set from the menu text box.
        /// </summary>
        int upEpNum = 3;

        /// <summary>
        /// Simplest builder. It places knots at the two walls and at each ray, fits a cubic spline
        /// whose end slopes are set from Kfd, and plots it. With 4 rays and deltaLR 0.9, the knots
        /// are x = 0, 0.9, 1.9, 2.9, 3.9, 4.8 and y = 0, s0, s1, s2, s3, 0.
        /// </summary>
        private void UpdateEpure_Main(float[] grpVarsFlowSpeeds, int offset, int activeRaysCnt)
        {
            int grid = 1000;

            alglib.spline1d.spline1dinterpolant spline = new alglib.spline1d.spline1dinterpolant();

            try
            {

                double[] x = null;
                double[] y = null;

                // Two slots more than the ray count, for the zero-speed wall knots at each end.
                x = new double[activeRaysCnt + 2];
                y = new double[activeRaysCnt + 2];

                int extIdx = y.Length - 1;

                // Ray idx goes to knot idx+1 at x = idx + deltaLR. The loop also stops if the
                // source array runs out; any knots left unfilled stay at x = 0, y = 0.
                for (int idx = 0; (idx < activeRaysCnt) && ((idx + offset) < grpVarsFlowSpeeds.Length); idx++)
                {
                    y[idx + 1] = grpVarsFlowSpeeds[offset + idx];
                    x[idx + 1] = idx + deltaLR;
                }
                // The left wall is at x = 0, and the right wall is deltaLR past the last ray. Both
                // have speed zero.
                x[0] = 0.0;
                x[extIdx] = x[extIdx - 1] + deltaLR;
                y[0] = 0.0;
                y[extIdx] = 0.0;


                // Boundary first derivatives are Kfd times the slope of the end segments. With Kfd
                // 2, s0 = 10 and deltaLR 0.9, d_b = 2·10/0.9 ≈ 22.2. The right slope uses 0 minus
                // the last speed, so it is negative when that speed is positive.
                double d_b = Kfd * (y[1] - y[0]) / deltaLR;
                double d_a = Kfd * (y[extIdx] - y[extIdx - 1]) / deltaLR;

                // Boundary type 1 in both positions tells alglib to use d_b and d_a as the first
                // derivatives at the left and right ends.
                alglib.spline1d.spline1dbuildcubic(x, y, y.Length, 1, d_b, 1, d_a, spline);


                // Samples 1000 points evenly from the left wall to the right wall, so the first
                // and last samples lie on the zero-speed knots.
                double step = (x[extIdx] - x[0]) / (grid - 1);
                double[] z = new double[grid];
                double curX = 0.0;
                for (int i = 0; i < grid; i++)
                {
                    z[i] = alglib.spline1d.spline1dcalc(spline, curX);
                    curX += step;
                }

                double maxZ = z[0];
                double minZ = z[0];
                for (int i = 1; i < z.Length; i++)
                {
                    if (maxZ < z[i])
                        maxZ = z[i];
                    if (minZ > z[i])
                        minZ = z[i];
                }



                // The single series configured by the designer. All of its points are replaced on
                // each update.
                Series mySeriesOfPoint = chart1.Series[0];
                // Suspending updates makes the chart redraw once after all 1000 points are added,
                // rather than after each one.
                mySeriesOfPoint.Points.SuspendUpdates();
                mySeriesOfPoint.Points.Clear();

                // Maps sample index to X in 0..1, matching the fixed 0..1 X axis set in the
                // designer. Sample 999 lands on X = 1, whatever the physical span.
                double oneOne = 1.0 / (grid - 1);

                for (int idx = 0; idx < grid; idx++)
                {
                    mySeriesOfPoint.Points.AddXY((idx * oneOne), z[idx]);
                }
                // Auto mode: setting NaN limits and recalculating lets the chart fit the Y axis to
                // the new points.
                if (!curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].RecalculateAxesScale();
                }
                // Fixed mode: the Y axis is symmetric around zero at ±curMaxY.
                if (curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = curMaxY.Value;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = -curMaxY.Value;
                }
                mySeriesOfPoint.Points.ResumeUpdates();

                
            }
            catch (System.Exception e)
            { 
                // Any exception from array indexing or the spline build ends the update here. The
                // message is kept only in this local, so nothing reaches the caller.
                string err = e.Message;
            }

        }

        /// <summary>
        /// Value at x on the straight line through (xL, fxL) and (xR, fxR). For example, xL = 1, xR
        /// = 2, fxL = 10, fxR = 20 and x = 1.5 gives 15. Equal xL and xR divide by zero and give an
        /// infinite or NaN result.
        /// </summary>
        private static double GetLinearApproximatedValue(double x, double xL, double xR, double fxL, double fxR)
        {
            return fxL + (fxR - fxL) / (xR - xL) * (x - xL); ;
        }

        /// <summary>
        /// Fits y = a·x² + b·x + c through three points and evaluates it at x. For (0,0), (1,1) and
        /// (2,4), a = (4·1 − 1·2)/(4·1 − 1·2) = 1, b = (1 − 1)/1 = 0 and c = 0, so x = 1.5 gives
        /// 2.25. Two equal x values make a denominator zero.
        /// </summary>
        private static double GetParabolicApproximatedValue(double x, double x1, double x2, double x3, double y1, double y2, double y3)
        {
            double a = ((y3 - y1) * (x2 - x1) - (y2 - y1) * (x3 - x1))
                            / ((x3 * x3 - x1 * x1) * (x2 - x1) - (x2 * x2 - x1 * x1) * (x3 - x1));
            double b = ((y2 - y1) - a * (x2 * x2 - x1 * x1)) / (x2 - x1);
            double c = y1 - (a * x1 * x1 + b * x1);

            return x * (a * x + b) + c;
        }


        /// <summary>
        /// Builds the same knots as UpdateEpure_Main, then inserts two evenly spaced points on the
        /// straight line between each pair of neighbours. This holds the spline closer to the
        /// polyline. The spline is cubic with set end slopes when m_UsePrecFDV is set or there are
        /// fewer than 5 rays; otherwise it is Akima.
        /// </summary>
        private void UpdateEpureAdv_1(float[] grpVarsFlowSpeeds, int offset, int activeRaysCnt)
        {
            int grid = 1000;

            alglib.spline1d.spline1dinterpolant spline = new alglib.spline1d.spline1dinterpolant();

            try
            {

                double[] x = null;
                double[] y = null;

                x = new double[activeRaysCnt + 2];
                y = new double[activeRaysCnt + 2];

                int extIdx = y.Length - 1;

                for (int idx = 0; (idx < activeRaysCnt) && ((idx + offset) < grpVarsFlowSpeeds.Length); idx++)
                {
                    y[idx + 1] = grpVarsFlowSpeeds[offset + idx];
                    x[idx + 1] = idx + deltaLR;
                }
                x[0] = 0.0;
                x[extIdx] = x[extIdx - 1] + deltaLR;
                y[0] = 0.0;
                y[extIdx] = 0.0;


                int N = 2; // количество доп.точек
                int seg = N + 1;

                // Original knots plus N per gap. For 4 rays there are 6 knots and 5 gaps, so the
                // size is 2·5 + 6 = 16, and the originals sit at indices 0, 3, 6, 9, 12 and 15.
                int size3 = (N * (y.Length - 1) + y.Length);
                double[] x3 = new double[size3];
                double[] y3 = new double[size3];

                // Copies each original knot to every seg-th slot, leaving the N slots between them
                // to be filled by the next loop.
                for (int idx = 0, j = 0; idx < y.Length; idx++, j += seg)
                {
                    x3[j] = x[idx];
                    y3[j] = y[idx];
                }

                // Fills each gap at fractions k/seg of its width. Between x = 0 and 0.9, this
                // gives x = 0.3 and 0.6, with speeds one third and two thirds of s0.
                for (int i = 0; i < x3.Length - 1; i += seg)
                {
                    double x_i = x3[i];
                    double x_i2 = x3[i + seg];
                    double y_i = y3[i];
                    double y_i2 = y3[i + seg];

                    for (int k = 1; k <= N; k++)
                    {
                        x3[i + k] = x_i + (x_i2 - x_i) * k / seg;
                        y3[i + k] = GetLinearApproximatedValue(x3[i + k], x_i, x_i2, y_i, y_i2);
                    }
                }


                if (m_UsePrecFDV || activeRaysCnt < 5)
                {
                    // The inserted points lie on the end segments, so these slopes equal those of
                    // UpdateEpure_Main: s0/deltaLR on the left and −s_last/deltaLR on the right,
                    // each times Kfd.
                    double d_b = Kfd * (y3[1] - y3[0]) / (x3[1] - x3[0]);
                    double d_a = Kfd * (y3[y3.Length - 1] - y3[y3.Length - 2]) / (x3[x3.Length - 1] - x3[x3.Length - 2]);
                    alglib.spline1d.spline1dbuildcubic(x3, y3, y3.Length, 1, d_b, 1, d_a, spline);
                } else
                {
                    alglib.spline1d.spline1dbuildakima(x3, y3, y3.Length, spline);
                }


                double step = (x3[x3.Length - 1] - x3[0]) / (grid - 1);
                double[] z = new double[grid];
                double curX = 0.0;
                for (int i = 0; i < grid; i++)
                {
                    z[i] = alglib.spline1d.spline1dcalc(spline, curX);
                    curX += step;
                }

                double maxZ = z[0];
                double minZ = z[0];
                for (int i = 1; i < z.Length; i++)
                {
                    if (maxZ < z[i])
                        maxZ = z[i];
                    if (minZ > z[i])
                        minZ = z[i];
                }



                Series mySeriesOfPoint = chart1.Series[0];
                mySeriesOfPoint.Points.SuspendUpdates();
                mySeriesOfPoint.Points.Clear();

                double oneOne = 1.0 / (grid - 1);

                for (int idx = 0; idx < grid; idx++)
                {
                    mySeriesOfPoint.Points.AddXY((idx * oneOne), z[idx]);
                }
                if (!curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].RecalculateAxesScale();
                }
                if (curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = curMaxY.Value;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = -curMaxY.Value;
                }
                mySeriesOfPoint.Points.ResumeUpdates();


            }
            catch (System.Exception e)
            {
                string err = e.Message;
            }

        }

        /// <summary>
        /// Places rays at x = 0, 1, …, n−1. It can optionally insert midpoints, then adds ten
        /// parabolic tail points on each side that fall to zero speed deltaLR beyond the outer
        /// rays. The x range is shifted to start at 0 before the spline is fitted. Fewer than two
        /// rays causes an index error before the series is cleared, so the chart stays unchanged.
        /// </summary>
        private void UpdateEpureAdv_2(float[] grpVarsFlowSpeeds, int offset, int activeRaysCnt)
        {
            int grid = 1000;

            try
            {

                double[] x = null;
                double[] y = null;

                // Unlike Main and Adv_1, these arrays have no wall knots. Ray idx sits at x = idx.
                x = new double[activeRaysCnt];
                y = new double[activeRaysCnt];

                int extIdx = y.Length - 1;

                for (int idx = 0; (idx < activeRaysCnt) && ((idx + offset) < grpVarsFlowSpeeds.Length); idx++)
                {
                    y[idx] = grpVarsFlowSpeeds[offset + idx];
                    x[idx] = idx;
                }

                
                double[] x3 = null;
                double[] y3 = null;
                // With one midpoint per gap, rays at x = 0, 1, 2 become knots at x = 0, 0.5, 1,
                // 1.5, 2. Without the flag, the ray arrays are used as they are.
                if ( m_AddExtPoints )
                {
                    int N = 1; // количество доп.точек
                    int seg = N + 1;

                    int size3 = (N * (y.Length - 1) + y.Length);
                    x3 = new double[size3];
                    y3 = new double[size3];

                    for (int idx = 0, j = 0; idx < y.Length; idx++, j += seg)
                    {
                        x3[j] = x[idx];
                        y3[j] = y[idx];
                    }

                    for (int i = 0; i < x3.Length - 1; i += seg)
                    {
                        double x_i = x3[i];
                        double x_i2 = x3[i + seg];
                        double y_i = y3[i];
                        double y_i2 = y3[i + seg];

                        for (int k = 1; k <= N; k++)
                        {
                            x3[i + k] = x_i + (x_i2 - x_i) * k / seg;
                            y3[i + k] = GetLinearApproximatedValue(x3[i + k], x_i, x_i2, y_i, y_i2);
                        }
                    }
                } else
                {
                    x3 = x;
                    y3 = y;
                }

                // Reserves N2 slots at each end. The knots from x3 occupy indices N2 to N2 +
                // length − 1.
                int N2 = 10;
                double[] x4 = new double[x3.Length + 2 * N2];
                double[] y4 = new double[y3.Length + 2 * N2];

                for (int i = 0; (i < x3.Length) && (i < y3.Length); i++)
                {
                    x4[i + N2] = x3[i];
                    y4[i + N2] = y3[i];
                }

                // Right tail parabola through the last two knots and a zero-speed point at last x
                // + deltaLR. Its ten samples run from last x + deltaLR/10 up to the zero point
                // itself.
                double x_t = x3[x3.Length - 2];
                double _x_x = x3[x3.Length - 1];
                double x_t2 = x3[x3.Length - 1] + deltaLR;
                // If the speed is falling toward the wall, the parabola passes through the real
                // previous knot. Otherwise that knot's speed is replaced by 0, so the curve still
                // drops to zero at the wall point.
                double y_t = ((y3[y3.Length - 1] < y3[y3.Length - 2])) ? y3[y3.Length - 2] : 0.0; 
                double _y_y = y3[y3.Length - 1];
                double y_t2 = 0.0;

                double curX = _x_x;
                // With deltaLR 0.9 the step is 0.09, so the right tail x values are last + 0.09,
                // last + 0.18, …, last + 0.9.
                double step = deltaLR / N2;
                for (int i = x4.Length - N2; i < x4.Length; i++)
                {
                    curX += step;
                    x4[i] = curX;
                    y4[i] = GetParabolicApproximatedValue(curX, x_t, _x_x, x_t2,
                                y_t, _y_y, y_t2);
                }  
                
                // Left tail mirrors the right one. The parabola passes through zero at first x −
                // deltaLR, the first knot, and the second knot, whose speed is kept only if the
                // speed rises away from the wall. The ten samples run from first x − deltaLR to
                // first x − step.
                x_t = x3[0] - deltaLR;
                _x_x = x3[0];
                x_t2 = x3[1];
                y_t = 0.0;
                _y_y = y3[0];
                y_t2 = (y3[0] < y3[1]) ? y3[0] : 0.0;

                curX = x_t;
                for (int i = 0; i < N2; i++)
                {
                    x4[i] = curX;
                    y4[i] = GetParabolicApproximatedValue(curX, x_t, _x_x, x_t2, y_t, _y_y, y_t2);
                    curX += step;
                }

                x = x4;
                y = y4;

                // The left tail starts below zero, and the sampling loop below starts at x = 0.
                // Shifting every knot by −x[0] keeps the samples on the fitted range. For 3 rays
                // and deltaLR 0.9, the range becomes 0..3.8.
                if ( x[0] < 0.0 )
                {
                    double x0 = x[0];
                    for (int i = 0; i < x.Length; i++)
                    {
                        x[i] -= x0;
                    }
                }

                alglib.spline1d.spline1dinterpolant spline = new alglib.spline1d.spline1dinterpolant();

                // The end slopes come from the outermost tail segments, scaled by Kfd.
                if (m_UsePrecFDV || y.Length < 5)
                {
                    double d_b = Kfd * (y[1] - y[0]) / (x[1] - x[0]);
                    double d_a = Kfd * (y[y.Length - 1] - y[y.Length - 2]) / (x[x.Length - 1] - x[x.Length - 2]);

                    alglib.spline1d.spline1dbuildcubic(x, y, y.Length, 1, d_b, 1, d_a, spline);
                }                
                else
                {
                    alglib.spline1d.spline1dbuildakima(x, y, y.Length, spline);
                }


                // Same 1000-sample pass as the other builders. It covers the shifted range from 0
                // to the right wall point, and each sample is plotted at X = index/999.
                double step2 = (x[x.Length - 1] - x[0]) / (grid - 1);
                double[] z = new double[grid];
                double curX2 = 0.0;
                for (int i = 0; i < grid; i++)
                {
                    z[i] = alglib.spline1d.spline1dcalc(spline, curX2);
                    curX2 += step2;
                }

                double maxZ = z[0];
                double minZ = z[0];
                for (int i = 1; i < z.Length; i++)
                {
                    if (maxZ < z[i])
                        maxZ = z[i];
                    if (minZ > z[i])
                        minZ = z[i];
                }



                Series mySeriesOfPoint = chart1.Series[0];
                mySeriesOfPoint.Points.SuspendUpdates();
                mySeriesOfPoint.Points.Clear();

                double oneOne = 1.0 / (grid - 1);

                for (int idx = 0; idx < grid; idx++)
                {
                    mySeriesOfPoint.Points.AddXY((idx * oneOne), z[idx]);
                }
                if (!curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].RecalculateAxesScale();
                }
                if (curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = curMaxY.Value;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = -curMaxY.Value;
                }
                mySeriesOfPoint.Points.ResumeUpdates();


            }
            catch (System.Exception e)
            {
                string err = e.Message;
            }

        }

        /// <summary>
        /// Same pipeline as UpdateEpureAdv_2. With m_AddExtPoints set, it first refines the first
        /// and last gap between rays with five parabolic points each. After plotting, it colors the
        /// bars through ColorizeBars. With the flag set it needs at least three rays, otherwise at
        /// least two; fewer cause an index error before the chart is touched.
        /// </summary>
        private void UpdateEpureAdv_3(float[] grpVarsFlowSpeeds, int offset, int activeRaysCnt)
        {
            int grid = 1000;

            try
            {

                double[] x = null;
                double[] y = null;

                x = new double[activeRaysCnt];
                y = new double[activeRaysCnt];

                int extIdx = y.Length - 1;

                for (int idx = 0; (idx < activeRaysCnt) && ((idx + offset) < grpVarsFlowSpeeds.Length); idx++)
                {
                    y[idx] = grpVarsFlowSpeeds[offset + idx];
                    x[idx] = idx;
                }


                double[] x3 = null;
                double[] y3 = null;
                if ( m_AddExtPoints )
                {
                    // The originals are copied to indices M to M+n−1, then partly overwritten by
                    // the two loops below.
                    int M = 5; // количество доп.точек

                    x3 = new double[x.Length + 2 * M];
                    y3 = new double[y.Length + 2 * M];


                    for (int idx = 0; idx < x.Length && idx < y.Length; idx++)
                    {
                        x3[idx + M] = x[idx];
                        y3[idx + M] = y[idx];
                    }

                    // Right-end parabola through the last three rays. stepExt is one sixth of the
                    // last gap, so with unit spacing it is 1/6.
                    double x_i = x[x.Length - 3];
                    double x_i2 = x[x.Length - 2];
                    double y_i = y[x.Length - 3];
                    double y_i2 = y[x.Length - 2];

                    double curXExt = x_i2;                
                    double stepExt = (x[x.Length - 1] - x_i2) / (M + 1);


                    // Starts at the slot holding the last ray and writes six points from x[n−2] +
                    // 1/6 to x[n−1]. For 5 rays, slots 9 to 14 get x = 3.17, 3.33, …, 4.0; the
                    // last of these reproduces the final ray, because the parabola passes through
                    // it.
                    for (int i = x3.Length - M - 1; i < x3.Length; i++)
                    {
                        curXExt += stepExt;
                        x3[i] = curXExt;
                        y3[i] = GetParabolicApproximatedValue(curXExt, x_i, x_i2, x[x.Length-1],
                                                                    y_i, y_i2, y[y.Length-1]);
                    }

                    // Left-end parabola through the first three rays.
                    x_i = x[0];
                    x_i2 = x[1];
                    y_i = y[0];
                    y_i2 = y[1];

                    curXExt = x_i;
                    // Writes slots 0 to 5 with x = 0, 1/6, …, 5/6, overwriting the copy of the
                    // first ray at slot 5. For 5 rays, x3 ends as 0, 1/6, …, 5/6, 1, 2, 3, 3.17,
                    // …, 4, still ascending.
                    for (int i = 0; i < M+1; i++)
                    {                    
                        x3[i] = curXExt;
                        y3[i] = GetParabolicApproximatedValue(curXExt, x_i, x_i2, x[2], y_i, y_i2, y[2]);
                        curXExt += stepExt;
                    }
                }
                else
                {
                    x3 = x;
                    y3 = y;
                }

                // From here on, the tails, shift, spline choice, sampling and axis setup match
                // UpdateEpureAdv_2.
                int N2 = 10;
                double[] x4 = new double[x3.Length + 2 * N2];
                double[] y4 = new double[y3.Length + 2 * N2];

                for (int i = 0; (i < x3.Length) && (i < y3.Length); i++)
                {
                    x4[i + N2] = x3[i];
                    y4[i + N2] = y3[i];
                }

                double x_t = x3[x3.Length - 2];
                double _x_x = x3[x3.Length - 1];
                double x_t2 = x3[x3.Length - 1] + deltaLR;
                double y_t = ((y3[y3.Length - 1] < y3[y3.Length - 2])) ? y3[y3.Length - 2] : 0.0;
                double _y_y = y3[y3.Length - 1];
                double y_t2 = 0.0;
            
                double curX = _x_x;
                double step = deltaLR / N2;
                for (int i = x4.Length - N2; i < x4.Length; i++)
                {
                    curX += step;
                    x4[i] = curX;
                    y4[i] = GetParabolicApproximatedValue(curX, x_t, _x_x, x_t2,
                                y_t, _y_y, y_t2);
                }

                x_t = x3[0] - deltaLR;
                _x_x = x3[0];
                x_t2 = x3[1];
                y_t = 0.0;
                _y_y = y3[0];
                y_t2 = (y3[0] < y3[1]) ? y3[0] : 0.0;

                curX = x_t;
                for (int i = 0; i < N2; i++)
                {
                    x4[i] = curX;
                    y4[i] = GetParabolicApproximatedValue(curX, x_t, _x_x, x_t2, y_t, _y_y, y_t2);
                    curX += step;
                }

                x = x4;
                y = y4;

                if (x[0] < 0.0)
                {
                    double x0 = x[0];
                    for (int i = 0; i < x.Length; i++)
                    {
                        x[i] -= x0;
                    }
                }

                alglib.spline1d.spline1dinterpolant spline = new alglib.spline1d.spline1dinterpolant();

                if (m_UsePrecFDV || y.Length < 5)
                {
                    double d_b = Kfd * (y[1] - y[0]) / (x[1] - x[0]);
                    double d_a = Kfd * (y[y.Length - 1] - y[y.Length - 2]) / (x[x.Length - 1] - x[x.Length - 2]);

                    alglib.spline1d.spline1dbuildcubic(x, y, y.Length, 1, d_b, 1, d_a, spline);
                }
                else
                {
                    alglib.spline1d.spline1dbuildakima(x, y, y.Length, spline);
                }


                double step2 = (x[x.Length - 1] - x[0]) / (grid - 1);
                double[] z = new double[grid];
                double curX2 = 0.0;
                for (int i = 0; i < grid; i++)
                {
                    z[i] = alglib.spline1d.spline1dcalc(spline, curX2);
                    curX2 += step2;
                }

                double maxZ = z[0];
                double minZ = z[0];
                for (int i = 1; i < z.Length; i++)
                {
                    if (maxZ < z[i])
                        maxZ = z[i];
                    if (minZ > z[i])
                        minZ = z[i];
                }



                Series mySeriesOfPoint = chart1.Series[0];
                mySeriesOfPoint.Points.SuspendUpdates();
                mySeriesOfPoint.Points.Clear();

                double oneOne = 1.0 / (grid - 1);

                for (int idx = 0; idx < grid; idx++)
                {
                    mySeriesOfPoint.Points.AddXY((idx * oneOne), z[idx]);
                }
                if (!curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = Double.NaN;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].RecalculateAxesScale();                    
                }
                if (curMaxY.HasValue)
                {
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum = curMaxY.Value;
                    chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum = -curMaxY.Value;
                }
                // Coloring runs after the axis limits are set, because ColorizeBars reads them to
                // normalise speeds. It also runs before ResumeUpdates, so the colors appear in the
                // same redraw.
                ColorizeBars();
                mySeriesOfPoint.Points.ResumeUpdates();


            }
            catch (System.Exception e)
            {
                string err = e.Message;
            }

        }

        /// <summary>
        /// Colors each point by its absolute speed divided by the larger of the axis maximum and
        /// the absolute axis minimum. With a fixed ±50 axis, a speed of −25 gives 0.5, which is two
        /// thirds from Green to Yellow: (170,212,0). Zero speed is Green and the full limit is Red.
        /// </summary>
        private void ColorizeBars()
        {
            Series mySeriesOfPoint = chart1.Series[0];
            // M receives the axis minimum and m the axis maximum.
            double M = chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Minimum;
            double m = chart1.ChartAreas[mySeriesOfPoint.ChartArea].AxisY.Maximum;

            // A NaN limit means the axis is on auto, so the limit is taken from the smallest or
            // largest point value instead. This reads point 0, so the series must not be empty;
            // the builders always add 1000 points.
            if (double.IsNaN(M))
            {
                M = mySeriesOfPoint.Points[0].YValues[0];
                for (int i = 0; i < mySeriesOfPoint.Points.Count; i++)
                {
                    if (M > mySeriesOfPoint.Points[i].YValues[0])
                    {
                        M = mySeriesOfPoint.Points[i].YValues[0];
                    }
                }
            }
            if (double.IsNaN(m))
            {
                m = mySeriesOfPoint.Points[0].YValues[0];
                for (int i = 0; i < mySeriesOfPoint.Points.Count; i++)
                {
                    if (m < mySeriesOfPoint.Points[i].YValues[0])
                    {
                        m = mySeriesOfPoint.Points[i].YValues[0];
                    }
                }
            } 
            
            Color cR = interpolateColor(0.0);
                            

            // Normalising by the larger magnitude keeps every ratio non-negative, so only the
            // Green-to-Red part of the gradient is used. Points beyond a fixed limit get ratios
            // above 1, which clamp to Red.
            if ( Math.Abs(M) > m )
            {
                m = Math.Abs(M);
            }

            for (int i = 0; i < mySeriesOfPoint.Points.Count; i++)
            {
                // If every limit and value is zero, no ratio can be formed, and the points keep
                // the series color.
                if (m != 0.0)
                {
                    Color c = interpolateColor(Math.Abs(mySeriesOfPoint.Points[i].YValues[0]) / m);
                    mySeriesOfPoint.Points[i].Color = c;
                }
            }
        }



        /// <summary>
        /// Entry point for new data. It works on a copy, so the caller's array is never reordered.
        /// It reverses the active ray slice, then dispatches on upEpNum. offset + activeRaysCnt
        /// must not exceed flowSpeeds.Length; otherwise the swap throws to the caller, since this
        /// code is outside the builders' try blocks.
        /// </summary>
        public void UpdateEpure ( float[] flowSpeeds, int offset, int activeRaysCnt)
        {
            float[] _flowSpeeds = new float[flowSpeeds.Length];
            for (int i = 0; i < flowSpeeds.Length; i++)
            {
                _flowSpeeds[i] = flowSpeeds[i];
            }
            
            // Swaps from both ends toward the middle of the slice. With offset 2 and 5 rays,
            // halfNum is 4 and jj starts at 7, so [a,b,c,d,e,f,g] becomes [a,b,g,f,e,d,c]. The
            // middle element of an odd-length slice stays in place.
            int halfNum = activeRaysCnt / 2 + offset;
            int jj = offset + activeRaysCnt;
            for (int ii = offset; ii < halfNum; ii++)
            {
                jj--;
                float a = _flowSpeeds[ii];
                _flowSpeeds[ii] = _flowSpeeds[jj];
                _flowSpeeds[jj] = a; 
            }


            // The builders are mutually exclusive. Values outside 0..3 fall through to
            // UpdateEpure_Main.
            switch (upEpNum)
            {
                case 0: UpdateEpure_Main(_flowSpeeds, offset, activeRaysCnt);
                    break;
                case 1: UpdateEpureAdv_1(_flowSpeeds, offset, activeRaysCnt);
                    break;
                case 2: UpdateEpureAdv_2(_flowSpeeds, offset, activeRaysCnt);
                    break;
                case 3: UpdateEpureAdv_3(_flowSpeeds, offset, activeRaysCnt);
                    break;

                default: UpdateEpure_Main(_flowSpeeds, offset, activeRaysCnt);
                    break;
            }
        }

        /// <summary>
        /// Loads the Y-axis limit saved in the main form's settings when the form opens.
        /// </summary>
        private void FormBigEpure_Load(object sender, EventArgs e)
        {
            // Without a main form, curMaxY keeps its initial 50.
            if (VK_UTSW_Ver8.Program.mainForm != null)
            {
                curMaxY = VK_UTSW_Ver8.Program.mainForm.m_MySettings.MaxVisualFlowSpeed;
            }
            // A stored limit of one or less means auto. A null value stays null, because a lifted
            // comparison with null is false.
            if ( curMaxY <= 1.0 )
            {
                curMaxY = null;
            }
        }

        /// <summary>
        /// Refreshes the menu fields from the current settings each time the menu opens. Assigning
        /// Text raises the TextChanged handlers, which parse the shown strings back in. "Авто"
        /// fails to parse, so auto mode is left unchanged.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            toolStripTextBox2.Text = deltaLR.ToString("N2");
            toolStripTextBox1.Text = Kfd.ToString("N1");
            toolStripTextBox3.Text = curMaxY.HasValue ? curMaxY.Value.ToString("N0") : "Авто";
            добавитьПромежуточныеТочкиToolStripMenuItem.Checked = m_AddExtPoints;            
            toolStripTextBox4.Text = upEpNum.ToString();
            испСплайнСТГУПоПервойПроизвToolStripMenuItem.Checked = m_UsePrecFDV;
        }

        /// <summary>
        /// Shared by the three numeric text boxes and the max-speed menu item's Click. For the menu
        /// item, the cast to ToolStripTextBox gives null and the handler does nothing. Nothing is
        /// redrawn here; new values take effect on the next UpdateEpure call.
        /// </summary>
        private void toolStripTextBox2_TextChanged(object sender, EventArgs e)
        {
            double dblValue;
            ToolStripTextBox tstb = sender as ToolStripTextBox;
            if (tstb != null)
            {
                // Commas are turned into dots and parsed with the invariant culture, so "1,5" and
                // "1.5" both give 1.5. Text that does not parse leaves every setting unchanged.
                if (Double.TryParse(
                        tstb.Text.Replace(',', '.'),
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.NumberFormatInfo.InvariantInfo,
                        out dblValue)
                        )
                {
                    // Values outside a field's allowed range are ignored, and the previous value
                    // is kept.
                    if (sender == toolStripTextBox2)
                        if (dblValue >= 0.1 && dblValue < 3 )
                            deltaLR = dblValue;
                    if (sender == toolStripTextBox1)
                        if (dblValue > 0 && dblValue < 5 )
                            Kfd = dblValue;

                    if ( sender == toolStripTextBox3 )
                    {
                       
                        // A limit of 1 or more fixes the axis and is saved to the settings.
                        // Anything below 1 switches to auto and saves 1, which FormBigEpure_Load
                        // reads back as auto.
                        if ( dblValue >= 1 )
                        {
                            curMaxY = dblValue;
                            if (VK_UTSW_Ver8.Program.mainForm != null)
                            {
                                VK_UTSW_Ver8.Program.mainForm.m_MySettings.MaxVisualFlowSpeed = dblValue;
                            }
                        } else
                        {
                            curMaxY = null;
                            if (VK_UTSW_Ver8.Program.mainForm != null)
                            {
                                VK_UTSW_Ver8.Program.mainForm.m_MySettings.MaxVisualFlowSpeed = 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When set, UpdateEpureAdv_2 adds midpoints and UpdateEpureAdv_3 adds the parabolic end
        /// refinement. It is off by default.
        /// </summary>
        private bool m_AddExtPoints;
        /// <summary>
        /// When set, builders 1 to 3 fit a cubic spline with end slopes from Kfd instead of an
        /// Akima spline. It is on by default.
        /// </summary>
        private bool m_UsePrecFDV = true;
        /// <summary>
        /// One handler serves both check items. The sender decides which flag copies the item's
        /// Checked state.
        /// </summary>
        private void добавитьПромежуточныеТочкиToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tstmi = sender as ToolStripMenuItem;
            if (tstmi == добавитьПромежуточныеТочкиToolStripMenuItem)
                m_AddExtPoints = tstmi.Checked;
            if ( tstmi == испСплайнСТГУПоПервойПроизвToolStripMenuItem )
                m_UsePrecFDV = tstmi.Checked;
        }





        /// <summary>
        /// Any integer is accepted, and values outside 0..3 select UpdateEpure_Main in UpdateEpure.
        /// Text that is not an integer, including empty text, sets 0.
        /// </summary>
        private void toolStripTextBox4_TextChanged(object sender, EventArgs e)
        {
            int numValue;
            if ( Int32.TryParse ( toolStripTextBox4.Text, out numValue ) )
            {
                upEpNum = numValue;
            } else
            {
                upEpNum = 0;
            }
        }
    }
}
