// Stands in for the AGauge dial control (namespace AGaugeApp), an outside WinForms control that no
// registry serves: the properties the designers set (base arc, coloured ranges, scale lines and
// numbers, captions, needle) and a GDI+ drawing of the dial and its needle from Value, MinValue
// and MaxValue. Ranges and captions are arrays; Range_Idx / Cap_Idx pick the element that the
// single-valued properties (RangeColor, CapText, ...) read and write.
namespace AGaugeApp
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class AGauge : Control
    {
        public enum NeedleColorEnum { Gray, Red, Green, Blue, Yellow, Violet, Magenta }

        private const int C_Count = 5;

        private float m_Value;
        private float m_MinValue;
        private float m_MaxValue = 100f;
        private NeedleColorEnum m_NeedleColor1 = NeedleColorEnum.Gray;

        public AGauge()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public float Value { get { return m_Value; } set { m_Value = value; Invalidate(); } }
        public float MinValue { get { return m_MinValue; } set { m_MinValue = value; Invalidate(); } }
        public float MaxValue { get { return m_MaxValue; } set { m_MaxValue = value; Invalidate(); } }
        public NeedleColorEnum NeedleColor1 { get { return m_NeedleColor1; } set { m_NeedleColor1 = value; Invalidate(); } }

        public Point Center { get; set; } = new Point(60, 60);

        public Color BaseArcColor { get; set; } = Color.Gray;
        public int BaseArcRadius { get; set; } = 45;
        public int BaseArcStart { get; set; } = 180;
        public int BaseArcSweep { get; set; } = 180;
        public int BaseArcWidth { get; set; } = 2;

        #region Captions
        public int Cap_Idx { get; set; }
        public Color[] CapColors { get; set; } = new Color[C_Count];
        public Point[] CapsPosition { get; set; } = new Point[C_Count];
        public string[] CapsText { get; set; } = new string[C_Count];
        public Point CapPosition { get { return CapsPosition[Cap_Idx]; } set { CapsPosition[Cap_Idx] = value; } }
        public string CapText { get { return CapsText[Cap_Idx]; } set { CapsText[Cap_Idx] = value; Invalidate(); } }
        #endregion

        #region Ranges
        public int Range_Idx { get; set; }
        public Color[] RangesColor { get; set; } = new Color[C_Count];
        public bool[] RangesEnabled { get; set; } = new bool[C_Count];
        public float[] RangesStartValue { get; set; } = new float[C_Count];
        public float[] RangesEndValue { get; set; } = new float[C_Count];
        public int[] RangesInnerRadius { get; set; } = new int[C_Count];
        public int[] RangesOuterRadius { get; set; } = new int[C_Count];
        public Color RangeColor { get { return RangesColor[Range_Idx]; } set { RangesColor[Range_Idx] = value; Invalidate(); } }
        public bool RangeEnabled { get { return RangesEnabled[Range_Idx]; } set { RangesEnabled[Range_Idx] = value; Invalidate(); } }
        public float RangeStartValue { get { return RangesStartValue[Range_Idx]; } set { RangesStartValue[Range_Idx] = value; Invalidate(); } }
        public float RangeEndValue { get { return RangesEndValue[Range_Idx]; } set { RangesEndValue[Range_Idx] = value; Invalidate(); } }
        public int RangeInnerRadius { get { return RangesInnerRadius[Range_Idx]; } set { RangesInnerRadius[Range_Idx] = value; } }
        public int RangeOuterRadius { get { return RangesOuterRadius[Range_Idx]; } set { RangesOuterRadius[Range_Idx] = value; } }
        #endregion

        #region Scale
        public Color ScaleLinesInterColor { get; set; } = Color.Black;
        public int ScaleLinesInterInnerRadius { get; set; }
        public int ScaleLinesInterOuterRadius { get; set; }
        public int ScaleLinesInterWidth { get; set; } = 1;
        public Color ScaleLinesMajorColor { get; set; } = Color.Black;
        public int ScaleLinesMajorInnerRadius { get; set; }
        public int ScaleLinesMajorOuterRadius { get; set; }
        public float ScaleLinesMajorStepValue { get; set; } = 10f;
        public int ScaleLinesMajorWidth { get; set; } = 2;
        public Color ScaleLinesMinorColor { get; set; } = Color.Gray;
        public int ScaleLinesMinorInnerRadius { get; set; }
        public int ScaleLinesMinorNumOf { get; set; }
        public int ScaleLinesMinorOuterRadius { get; set; }
        public int ScaleLinesMinorWidth { get; set; } = 1;
        public Color ScaleNumbersColor { get; set; } = Color.Black;
        public string ScaleNumbersFormat { get; set; }
        public int ScaleNumbersRadius { get; set; }
        public int ScaleNumbersRotation { get; set; }
        public int ScaleNumbersStartScaleLine { get; set; }
        public int ScaleNumbersStepScaleLines { get; set; } = 1;
        #endregion

        #region Needle
        public Color NeedleColor2 { get; set; } = Color.DimGray;
        public int NeedleRadius { get; set; } = 45;
        public int NeedleType { get; set; }
        public int NeedleWidth { get; set; } = 2;
        #endregion

        private float AngleOf(float v)
        {
            float span = m_MaxValue - m_MinValue;
            float k = (span == 0f || float.IsNaN(v)) ? 0f : (Math.Min(Math.Max(v, m_MinValue), m_MaxValue) - m_MinValue) / span;
            return BaseArcStart + BaseArcSweep * k;
        }

        private PointF OnCircle(float angleDeg, float r)
        {
            double a = angleDeg * Math.PI / 180.0;
            return new PointF(Center.X + (float)(r * Math.Cos(a)), Center.Y + (float)(r * Math.Sin(a)));
        }

        private static Color S_NeedleColor(NeedleColorEnum c)
        {
            switch (c)
            {
                case NeedleColorEnum.Red: return Color.Red;
                case NeedleColorEnum.Green: return Color.Green;
                case NeedleColorEnum.Blue: return Color.Blue;
                case NeedleColorEnum.Yellow: return Color.Gold;
                case NeedleColorEnum.Violet: return Color.Violet;
                case NeedleColorEnum.Magenta: return Color.Magenta;
                default: return Color.Gray;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Цветные диапазоны - секторы кольца между внутренним и внешним радиусами.
            for (int i = 0; i < C_Count; i++)
            {
                if (!RangesEnabled[i] || RangesOuterRadius[i] <= 0)
                    continue;
                float a0 = AngleOf(RangesStartValue[i]);
                float a1 = AngleOf(RangesEndValue[i]);
                if (a1 <= a0)
                    continue;
                int ro = RangesOuterRadius[i], ri = Math.Max(0, RangesInnerRadius[i]);
                using (GraphicsPath path = new GraphicsPath())
                using (Brush b = new SolidBrush(RangesColor[i]))
                {
                    path.AddArc(Center.X - ro, Center.Y - ro, 2 * ro, 2 * ro, a0, a1 - a0);
                    if (ri > 0)
                        path.AddArc(Center.X - ri, Center.Y - ri, 2 * ri, 2 * ri, a1, a0 - a1);
                    else
                        path.AddLine(OnCircle(a1, ro), Center);
                    path.CloseFigure();
                    g.FillPath(b, path);
                }
            }

            if (BaseArcRadius > 0)
            {
                using (Pen p = new Pen(BaseArcColor, BaseArcWidth))
                    g.DrawArc(p, Center.X - BaseArcRadius, Center.Y - BaseArcRadius, 2 * BaseArcRadius, 2 * BaseArcRadius, BaseArcStart, BaseArcSweep);
            }

            // Основные деления шкалы и их подписи.
            if (ScaleLinesMajorStepValue > 0f && m_MaxValue > m_MinValue)
            {
                int n = (int)Math.Round((m_MaxValue - m_MinValue) / ScaleLinesMajorStepValue);
                using (Pen p = new Pen(ScaleLinesMajorColor, ScaleLinesMajorWidth))
                using (Brush b = new SolidBrush(ScaleNumbersColor))
                using (Font f = new Font(Font.FontFamily, Math.Max(5f, Font.Size - 1.5f)))
                {
                    for (int i = 0; i <= n && i <= 100; i++)
                    {
                        float v = m_MinValue + i * ScaleLinesMajorStepValue;
                        float a = AngleOf(v);
                        g.DrawLine(p, OnCircle(a, ScaleLinesMajorInnerRadius), OnCircle(a, ScaleLinesMajorOuterRadius));
                        int step = Math.Max(1, ScaleNumbersStepScaleLines);
                        if (ScaleNumbersRadius > 0 && i >= ScaleNumbersStartScaleLine && (i - ScaleNumbersStartScaleLine) % step == 0)
                        {
                            string s = string.IsNullOrEmpty(ScaleNumbersFormat) ? v.ToString() : v.ToString(ScaleNumbersFormat);
                            SizeF sz = g.MeasureString(s, f);
                            PointF at = OnCircle(a, ScaleNumbersRadius);
                            g.DrawString(s, f, b, at.X - sz.Width / 2, at.Y - sz.Height / 2);
                        }
                    }
                }
            }

            for (int i = 0; i < C_Count; i++)
            {
                if (string.IsNullOrEmpty(CapsText[i]))
                    continue;
                using (Brush b = new SolidBrush(CapColors[i].IsEmpty ? ForeColor : CapColors[i]))
                    g.DrawString(CapsText[i], Font, b, CapsPosition[i]);
            }

            // Стрелка: при NaN - не рисуется.
            if (!float.IsNaN(m_Value))
            {
                float a = AngleOf(m_Value);
                using (Pen p = new Pen(S_NeedleColor(m_NeedleColor1), Math.Max(1, NeedleWidth)))
                    g.DrawLine(p, Center, OnCircle(a, NeedleRadius));
                using (Brush b = new SolidBrush(NeedleColor2))
                    g.FillEllipse(b, Center.X - 3, Center.Y - 3, 6, 6);
            }
            base.OnPaint(e);
        }
    }
}
