// Stands in for Axis and AxisScaleView of System.Windows.Forms.DataVisualization.Charting
// (.NET Framework Chart control): scale (fixed or automatic minimum, maximum and interval),
// labels, grid and tick settings, strip lines, custom labels, zoom/scroll view and the
// pixel <-> value conversion of the last drawn layout.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections.Generic;
    using System.Drawing;

    public class Axis : ChartNamedElement
    {
        private double m_Minimum = double.NaN;
        private double m_Maximum = double.NaN;
        private double m_Interval;
        private double m_Crossing = double.NaN;
        private bool m_IsInterlaced;
        private bool m_IsReversed;
        private string m_Title = string.Empty;
        private Color m_TitleForeColor = Color.Black;

        // Scale found by the last RecalculateAxesScale (used while Minimum/Maximum are NaN).
        internal double m_AutoMinimum = double.NaN;
        internal double m_AutoMaximum = double.NaN;
        // Data extent, value kind and layout of the last calculation / drawing.
        internal double m_DataMin;
        internal double m_DataMax;
        internal bool m_Used;
        internal bool m_IsDate;
        internal ChartValueType m_ValueType;
        internal bool m_Vertical;
        internal float m_PixelFrom;
        internal float m_PixelTo;

        internal Axis(ChartArea _area, AxisName _axisName)
        {
            m_Owner = _area;
            this.AxisName = _axisName;
            this.Name = _axisName + " axis";
            this.MajorGrid = new Grid(true);
            this.MinorGrid = new Grid(false);
            this.MajorTickMark = new TickMark();
            this.LabelStyle = new LabelStyle();
            this.ScaleView = new AxisScaleView(this);
            this.StripLines = new StripLinesCollection(this);
            this.CustomLabels = new CustomLabelsCollection(this);
        }

        public AxisName AxisName { get; private set; }
        public Grid MajorGrid { get; private set; }
        public Grid MinorGrid { get; private set; }
        public TickMark MajorTickMark { get; private set; }
        public LabelStyle LabelStyle { get; private set; }
        public AxisScaleView ScaleView { get; private set; }
        public StripLinesCollection StripLines { get; private set; }
        public CustomLabelsCollection CustomLabels { get; private set; }

        // NaN = automatic; then the value found by the last scale calculation is returned.
        public double Minimum { get { return double.IsNaN(m_Minimum) ? m_AutoMinimum : m_Minimum; } set { Set(ref m_Minimum, value); } }
        public double Maximum { get { return double.IsNaN(m_Maximum) ? m_AutoMaximum : m_Maximum; } set { Set(ref m_Maximum, value); } }
        // 0 = automatic.
        public double Interval { get { return m_Interval; } set { Set(ref m_Interval, value); } }
        public IntervalAutoMode IntervalAutoMode { get; set; }
        // Value of this axis where the perpendicular axis line is drawn; NaN = at the plot edge.
        public double Crossing { get { return m_Crossing; } set { Set(ref m_Crossing, value); } }
        public bool IsInterlaced { get { return m_IsInterlaced; } set { Set(ref m_IsInterlaced, value); } }
        public bool IsReversed { get { return m_IsReversed; } set { Set(ref m_IsReversed, value); } }
        // Labels are never wrapped or shrunk, marks stay at the plot edge, the scale is linear:
        // these settings are kept only.
        public bool IsLabelAutoFit { get; set; } = true;
        public bool IsMarksNextToAxis { get; set; } = true;
        public double LogarithmBase { get; set; } = 10d;
        public string Title { get { return m_Title; } set { Set(ref m_Title, value ?? string.Empty); } }
        public Color TitleForeColor { get { return m_TitleForeColor; } set { Set(ref m_TitleForeColor, value); } }

        internal bool IsY { get { return this.AxisName == AxisName.Y || this.AxisName == AxisName.Y2; } }

        internal bool HasRange
        {
            get
            {
                double v_Min = this.ScaleView.ViewMinimum, v_Max = this.ScaleView.ViewMaximum;
                return !double.IsNaN(v_Min) && !double.IsNaN(v_Max) && v_Max > v_Min && m_PixelFrom != m_PixelTo;
            }
        }

        public double PixelPositionToValue(double position)
        {
            if (!this.HasRange)
            { return double.NaN; }
            double v_Min = this.ScaleView.ViewMinimum, v_Max = this.ScaleView.ViewMaximum;
            return v_Min + (position - m_PixelFrom) / (m_PixelTo - m_PixelFrom) * (v_Max - v_Min);
        }

        // Kept within +-1e6 px so far-off values don't overflow GDI+.
        internal float ValueToPixel(double _value)
        {
            double v_Min = this.ScaleView.ViewMinimum, v_Max = this.ScaleView.ViewMaximum;
            double v_Pixel = m_PixelFrom + (_value - v_Min) / (v_Max - v_Min) * (m_PixelTo - m_PixelFrom);
            return (float)Math.Max(-1e6, Math.Min(1e6, v_Pixel));
        }

        internal void ResetData()
        {
            m_DataMin = double.PositiveInfinity;
            m_DataMax = double.NegativeInfinity;
            m_Used = false;
            m_IsDate = false;
        }

        internal void Include(double _value)
        {
            if (double.IsNaN(_value) || double.IsInfinity(_value))
            { return; }
            m_DataMin = Math.Min(m_DataMin, _value);
            m_DataMax = Math.Max(m_DataMax, _value);
        }

        // Automatic scale: the data extent; a Y axis starts from zero and is rounded out to
        // whole intervals.
        internal void CalcAuto()
        {
            double v_Lo = m_DataMin, v_Hi = m_DataMax;
            if (v_Lo > v_Hi)
            {
                v_Lo = 0d;
                v_Hi = this.IsY ? 100d : 1d;
            }
            if (this.IsY && !m_IsDate)
            {
                v_Lo = Math.Min(v_Lo, 0d);
                v_Hi = Math.Max(v_Hi, 0d);
            }
            if (v_Hi == v_Lo)
            {
                double v_Pad = v_Lo == 0d ? 1d : Math.Abs(v_Lo) * 0.1;
                v_Lo -= v_Pad;
                v_Hi += v_Pad;
            }
            if (!double.IsNaN(m_Minimum))
            { v_Lo = m_Minimum; }
            if (!double.IsNaN(m_Maximum))
            { v_Hi = m_Maximum; }
            if (this.IsY && !m_IsDate && v_Hi > v_Lo)
            {
                double v_Interval = this.GetInterval(v_Hi - v_Lo);
                if (double.IsNaN(m_Minimum))
                { v_Lo = Math.Floor(v_Lo / v_Interval + 1e-9) * v_Interval; }
                if (double.IsNaN(m_Maximum))
                { v_Hi = Math.Ceiling(v_Hi / v_Interval - 1e-9) * v_Interval; }
            }
            m_AutoMinimum = v_Lo;
            m_AutoMaximum = v_Hi;
        }

        // The label/grid interval for a visible span: Interval if set, else a round step giving
        // about 5 steps (FixedCount) or one step per 40/90 px (VariableCount).
        internal double GetInterval(double _span)
        {
            if (m_Interval > 0d)
            { return m_Interval; }
            double v_Pixels = Math.Abs(m_PixelTo - m_PixelFrom);
            if (v_Pixels < 1d)
            { v_Pixels = 300d; }
            int v_Count = this.IntervalAutoMode == IntervalAutoMode.VariableCount ? Math.Max(2, (int)(v_Pixels / (m_Vertical ? 40d : 90d))) : 5;
            return S_NiceStep(_span / v_Count, m_IsDate);
        }

        private static readonly double[] S_DateSteps = { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400 };

        private static double S_NiceStep(double _raw, bool _isDate)
        {
            if (!(_raw > 0d) || double.IsInfinity(_raw))
            { return 1d; }
            if (_isDate && _raw < 1d)
            {
                foreach (double v_Seconds in S_DateSteps)
                {
                    if (v_Seconds / 86400d >= _raw)
                    { return v_Seconds / 86400d; }
                }
            }
            double v_Magnitude = Math.Pow(10d, Math.Floor(Math.Log10(_raw)));
            double v_Norm = _raw / v_Magnitude;
            return (v_Norm <= 1d ? 1d : v_Norm <= 2d ? 2d : v_Norm <= 5d ? 5d : 10d) * v_Magnitude;
        }

        // A grid/label/tick interval or offset given in its own unit (seconds on a date axis).
        private double InUnits(double _value, DateTimeIntervalType _type)
        {
            return m_IsDate && _type == DateTimeIntervalType.Seconds ? _value / 86400d : _value;
        }

        // Positions of the steps (labels, grid lines, tick marks) within the visible range.
        internal List<double> GetSteps(double _interval, double _offset, DateTimeIntervalType _intervalType, DateTimeIntervalType _offsetType)
        {
            List<double> v_Steps = new List<double>();
            double v_Min = this.ScaleView.ViewMinimum, v_Max = this.ScaleView.ViewMaximum;
            if (double.IsNaN(v_Min) || double.IsNaN(v_Max) || v_Max <= v_Min)
            { return v_Steps; }
            double v_Interval = double.IsNaN(_interval) || _interval <= 0d ? this.GetInterval(v_Max - v_Min) : this.InUnits(_interval, _intervalType);
            double v_Offset = double.IsNaN(_offset) ? 0d : this.InUnits(_offset, _offsetType);
            if ((v_Max - v_Min) / v_Interval > 1000d)
            { v_Interval = (v_Max - v_Min) / 1000d; }
            for (double v_Step = Math.Ceiling((v_Min - v_Offset) / v_Interval - 1e-9) * v_Interval + v_Offset; v_Step <= v_Max + v_Interval * 1e-9; v_Step += v_Interval)
            { v_Steps.Add(v_Step); }
            return v_Steps;
        }

        // Position, text and colour of each label in view.
        internal List<Tuple<double, string, Color>> GetLabels()
        {
            List<Tuple<double, string, Color>> v_Labels = new List<Tuple<double, string, Color>>();
            if (!this.LabelStyle.Enabled || !this.HasRange)
            { return v_Labels; }
            double v_Min = this.ScaleView.ViewMinimum, v_Max = this.ScaleView.ViewMaximum;
            if (this.CustomLabels.Count != 0)
            {
                foreach (CustomLabel v_Label in this.CustomLabels)
                {
                    double v_Middle = (v_Label.FromPosition + v_Label.ToPosition) / 2d;
                    if (v_Middle >= v_Min && v_Middle <= v_Max)
                    { v_Labels.Add(Tuple.Create(v_Middle, v_Label.Text, v_Label.ForeColor)); }
                }
                return v_Labels;
            }
            double v_Interval = this.GetInterval(v_Max - v_Min);
            double v_Eps = (v_Max - v_Min) * 1e-9;
            foreach (double v_Step in this.GetSteps(this.LabelStyle.Interval, this.LabelStyle.IntervalOffset, this.LabelStyle.IntervalType, this.LabelStyle.IntervalOffsetType))
            {
                if (!this.LabelStyle.IsEndLabelVisible && (Math.Abs(v_Step - v_Min) < v_Eps || Math.Abs(v_Step - v_Max) < v_Eps))
                { continue; }
                v_Labels.Add(Tuple.Create(v_Step, this.FormatValue(v_Step, v_Interval), Color.Black));
            }
            return v_Labels;
        }

        // Format of LabelStyle; without one, dates by value type and numbers rounded to the step.
        internal string FormatValue(double _value, double _interval)
        {
            string v_Format = this.LabelStyle.Format;
            if (m_IsDate)
            {
                if (_value < -657434d || _value > 2958465d)
                { return string.Empty; }
                return DateTime.FromOADate(_value).ToString(String.IsNullOrEmpty(v_Format) ? (m_ValueType == ChartValueType.Time ? "T" : "G") : v_Format);
            }
            if (!String.IsNullOrEmpty(v_Format))
            { return _value.ToString(v_Format); }
            int v_Digits = _interval > 0d ? Math.Max(0, Math.Min(15, 1 - (int)Math.Floor(Math.Log10(_interval)))) : 2;
            return Math.Round(_value, v_Digits).ToString();
        }
    }

    // The visible part of an axis. Not zoomed: Minimum..Maximum; zoomed: Position..Position+size.
    public class AxisScaleView
    {
        private readonly Axis m_Axis;
        private double m_Position = double.NaN;
        private double m_Size = double.NaN;
        private readonly Stack<double[]> m_SavedViews = new Stack<double[]>();

        internal AxisScaleView(Axis _axis)
        {
            m_Axis = _axis;
        }

        public double MinSize { get; set; } = double.NaN;
        // 0 or NaN: one axis interval.
        public double SmallScrollSize { get; set; } = double.NaN;
        public double SmallScrollMinSize { get; set; } = 1d;

        public bool IsZoomed { get { return !double.IsNaN(m_Size) && !double.IsNaN(m_Position); } }

        public double ViewMinimum { get { return this.IsZoomed ? m_Position : m_Axis.Minimum; } }

        public double ViewMaximum { get { return this.IsZoomed ? m_Position + m_Size : m_Axis.Maximum; } }

        public double Position
        {
            get { return m_Position; }
            set
            {
                m_Position = this.Clamp(value);
                m_Axis.Invalidate();
            }
        }

        public void Zoom(double viewStart, double viewEnd)
        {
            this.Zoom(viewStart, viewEnd, false);
        }

        // A user's zoom (a mouse selection) saves the view before it for ZoomReset.
        internal void Zoom(double _start, double _end, bool _saveState)
        {
            if (double.IsNaN(_start) || double.IsNaN(_end) || _start == _end)
            { return; }
            if (_saveState)
            { m_SavedViews.Push(new double[] { m_Position, m_Size }); }
            double v_Size = Math.Abs(_end - _start);
            if (this.MinSize > 0d && v_Size < this.MinSize)
            { v_Size = this.MinSize; }
            m_Size = v_Size;
            m_Position = this.Clamp(Math.Min(_start, _end));
            m_Axis.Invalidate();
        }

        // Back to the saved view before the last user zoom; with none saved, the whole axis.
        public void ZoomReset()
        {
            if (m_SavedViews.Count != 0)
            {
                double[] v_View = m_SavedViews.Pop();
                m_Position = v_View[0];
                m_Size = v_View[1];
            }
            else
            {
                m_Position = double.NaN;
                m_Size = double.NaN;
            }
            m_Axis.Invalidate();
        }

        public void Scroll(ScrollType scrollType)
        {
            if (!this.IsZoomed)
            { return; }
            double v_Step = m_Size;
            if (scrollType == ScrollType.SmallIncrement || scrollType == ScrollType.SmallDecrement)
            {
                v_Step = this.SmallScrollSize > 0d ? this.SmallScrollSize : m_Axis.GetInterval(m_Size);
                if (this.SmallScrollMinSize > 0d && v_Step < this.SmallScrollMinSize)
                { v_Step = this.SmallScrollMinSize; }
            }
            bool v_Increment = scrollType == ScrollType.SmallIncrement || scrollType == ScrollType.LargeIncrement;
            this.Position = m_Position + (v_Increment ? v_Step : -v_Step);
        }

        // A zoomed view stays within the axis' Minimum..Maximum when they are known.
        private double Clamp(double _position)
        {
            double v_Min = m_Axis.Minimum, v_Max = m_Axis.Maximum;
            if (double.IsNaN(_position) || double.IsNaN(m_Size) || double.IsNaN(v_Min) || double.IsNaN(v_Max))
            { return _position; }
            return Math.Max(v_Min, Math.Min(_position, v_Max - m_Size));
        }
    }
}
