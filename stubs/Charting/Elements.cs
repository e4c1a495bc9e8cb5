// Stands in for the data and decoration elements of System.Windows.Forms.DataVisualization.Charting
// (.NET Framework Chart control): series, data points, legends, titles, strip lines, custom
// labels, grids, tick marks, label styles, cursors, positions, and the event-argument types.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.CompilerServices;

    // Visual properties shared by a series and its points; a point that has not set a property
    // takes the series' value.
    public class DataPointCustomProperties : ChartNamedElement
    {
        internal static readonly Font S_DefaultFont = new Font(FontFamily.GenericSansSerif, 8f);

        private Dictionary<string, object> m_Props;

        internal T Get<T>(T _default, [CallerMemberName] string _name = null)
        {
            object v_Value;
            if (m_Props != null && m_Props.TryGetValue(_name, out v_Value))
            { return (T)v_Value; }
            Series v_Series = m_Owner as Series;
            return v_Series != null ? v_Series.Get(_default, _name) : _default;
        }

        private void Put(object _value, [CallerMemberName] string _name = null)
        {
            if (m_Props == null)
            { m_Props = new Dictionary<string, object>(); }
            m_Props[_name] = _value;
            this.Invalidate();
        }

        public Color Color { get { return Get(Color.Empty); } set { Put(value); } }
        public Color BorderColor { get { return Get(Color.Empty); } set { Put(value); } }
        public ChartDashStyle BorderDashStyle { get { return Get(ChartDashStyle.Solid); } set { Put(value); } }
        public int BorderWidth { get { return Get(1); } set { Put(value); } }
        public Color BackSecondaryColor { get { return Get(Color.Empty); } set { Put(value); } }
        public GradientStyle BackGradientStyle { get { return Get(GradientStyle.None); } set { Put(value); } }
        public ChartHatchStyle BackHatchStyle { get { return Get(ChartHatchStyle.None); } set { Put(value); } }
        public string CustomProperties { get { return Get(string.Empty); } set { Put(value ?? string.Empty); } }
        public Font Font { get { return Get(S_DefaultFont); } set { Put(value); } }
        public bool IsValueShownAsLabel { get { return Get(false); } set { Put(value); } }
        public bool IsVisibleInLegend { get { return Get(true); } set { Put(value); } }
        public string Label { get { return Get(string.Empty); } set { Put(value ?? string.Empty); } }
        public Color LabelBackColor { get { return Get(Color.Empty); } set { Put(value); } }
        public string LabelFormat { get { return Get(string.Empty); } set { Put(value ?? string.Empty); } }
        public string LegendText { get { return Get(string.Empty); } set { Put(value ?? string.Empty); } }
        public Color MarkerBorderColor { get { return Get(Color.Empty); } set { Put(value); } }
        public int MarkerSize { get { return Get(5); } set { Put(value); } }
        public string ToolTip { get { return Get(string.Empty); } set { Put(value ?? string.Empty); } }

        // "Name1=Value1, Name2=Value2" of CustomProperties.
        internal string GetCustomProperty(string _name)
        {
            foreach (string v_Pair in this.CustomProperties.Split(','))
            {
                string[] v_Parts = v_Pair.Split('=');
                if (v_Parts.Length == 2 && v_Parts[0].Trim() == _name)
                { return v_Parts[1].Trim(); }
            }
            return null;
        }

        // Label and tool-tip keywords: #VALX, #VALY, #SERIESNAME.
        internal static string S_ReplaceKeywords(string _text, Series _series, double _x, double _y)
        {
            // Only these three keywords are replaced, and none takes a {format} suffix; the
            // library also fills in others such as #PERCENT, #INDEX and #LEGENDTEXT and reads
            // #VALY{N2}. Since #VALY is replaced as plain text, a #VALY2 in the text comes out as
            // the formatted first Y value followed by 2.
            return _text.Replace("#VALX", _series.FormatX(_x)).Replace("#VALY", _y.ToString(_series.LabelFormat)).Replace("#SERIESNAME", _series.Name);
        }
    }

    public class DataPoint : DataPointCustomProperties
    {
        private double m_XValue;
        private double[] m_YValues;
        private bool m_IsEmpty;

        public DataPoint() : this(0d, 0d) { }

        public DataPoint(double xValue, double yValue)
        {
            m_XValue = xValue;
            m_YValues = new double[] { yValue };
        }

        public double XValue { get { return m_XValue; } set { Set(ref m_XValue, value); } }
        public double[] YValues { get { return m_YValues; } set { Set(ref m_YValues, value); } }
        public bool IsEmpty { get { return m_IsEmpty; } set { Set(ref m_IsEmpty, value); } }
    }

    public class Series : DataPointCustomProperties
    {
        private SeriesChartType m_ChartType = SeriesChartType.Column;
        private string m_ChartArea = string.Empty;
        private string m_Legend = string.Empty;
        private bool m_Enabled = true;
        private bool m_IsXValueIndexed;
        private ChartValueType m_XValueType;
        private ChartValueType m_YValueType;
        private AxisType m_YAxisType;
        private int m_YValuesPerPoint = 1;

        public Series() : this(string.Empty) { }

        public Series(string name)
        {
            this.Name = name;
            this.Points = new DataPointCollection(this);
        }

        public DataPointCollection Points { get; private set; }
        public SeriesChartType ChartType { get { return m_ChartType; } set { Set(ref m_ChartType, value); } }
        public string ChartArea { get { return m_ChartArea; } set { Set(ref m_ChartArea, value ?? string.Empty); } }
        public string Legend { get { return m_Legend; } set { Set(ref m_Legend, value ?? string.Empty); } }
        public bool Enabled { get { return m_Enabled; } set { Set(ref m_Enabled, value); } }
        public bool IsXValueIndexed { get { return m_IsXValueIndexed; } set { Set(ref m_IsXValueIndexed, value); } }
        public ChartValueType XValueType { get { return m_XValueType; } set { Set(ref m_XValueType, value); } }
        public ChartValueType YValueType { get { return m_YValueType; } set { Set(ref m_YValueType, value); } }
        public AxisType YAxisType { get { return m_YAxisType; } set { Set(ref m_YAxisType, value); } }
        public int YValuesPerPoint { get { return m_YValuesPerPoint; } set { Set(ref m_YValuesPerPoint, value); } }
        // No shadow is drawn (the shadow offset is never set), so the colour is only kept.
        public Color ShadowColor { get; set; }

        internal bool IsDateX { get { return m_XValueType == ChartValueType.DateTime || m_XValueType == ChartValueType.Time; } }

        internal string FormatX(double _x)
        {
            if (!this.IsDateX)
            { return _x.ToString(); }
            return DateTime.FromOADate(_x).ToString(m_XValueType == ChartValueType.Time ? "T" : "G");
        }

        // Points are placed by index (1, 2, ...) when asked to, or when no point has an X value.
        internal bool IsIndexed
        {
            get
            {
                if (m_IsXValueIndexed)
                { return true; }
                foreach (DataPoint v_Point in this.Points)
                {
                    if (v_Point.XValue != 0d)
                    { return false; }
                }
                return true;
            }
        }

        internal bool IsColumnLike
        {
            get { return m_ChartType == SeriesChartType.Column || m_ChartType == SeriesChartType.Bar || m_ChartType == SeriesChartType.StackedBar; }
        }

        internal bool IsBarLike
        {
            get { return m_ChartType == SeriesChartType.Bar || m_ChartType == SeriesChartType.StackedBar; }
        }
    }

    public class Legend : ChartNamedElement
    {
        private bool m_Enabled = true;
        private Docking m_Docking = Docking.Right;
        private string m_Title = string.Empty;
        private bool m_InterlacedRows;
        private Color m_InterlacedRowsColor = Color.Empty;

        public Legend()
        {
            this.CellColumns = new LegendCellColumnCollection(this);
        }

        public Legend(string name) : this()
        {
            this.Name = name;
        }

        // Columns are kept; each entry is drawn as a symbol and its text.
        public LegendCellColumnCollection CellColumns { get; private set; }
        public bool Enabled { get { return m_Enabled; } set { Set(ref m_Enabled, value); } }
        public Docking Docking { get { return m_Docking; } set { Set(ref m_Docking, value); } }
        public string Title { get { return m_Title; } set { Set(ref m_Title, value ?? string.Empty); } }
        public bool InterlacedRows { get { return m_InterlacedRows; } set { Set(ref m_InterlacedRows, value); } }
        public Color InterlacedRowsColor { get { return m_InterlacedRowsColor; } set { Set(ref m_InterlacedRowsColor, value); } }
    }

    public class LegendCellColumn : ChartNamedElement
    {
        public LegendCellColumnType ColumnType { get; set; }
    }

    public class Title : ChartNamedElement
    {
        private string m_Text = string.Empty;
        private Docking m_Docking = Docking.Top;
        private string m_DockedToChartArea = string.Empty;
        private bool m_IsDockedInsideChartArea = true;

        public string Text { get { return m_Text; } set { Set(ref m_Text, value ?? string.Empty); } }
        public Docking Docking { get { return m_Docking; } set { Set(ref m_Docking, value); } }
        public string DockedToChartArea { get { return m_DockedToChartArea; } set { Set(ref m_DockedToChartArea, value ?? string.Empty); } }
        public bool IsDockedInsideChartArea { get { return m_IsDockedInsideChartArea; } set { Set(ref m_IsDockedInsideChartArea, value); } }
    }

    // A band (or, with StripWidth 0, a line) across the plot at IntervalOffset, repeated every
    // Interval when Interval is not 0.
    public class StripLine : ChartElement
    {
        private Color m_BackColor = Color.Empty;
        private GradientStyle m_BackGradientStyle;
        private int m_BorderWidth = 1;
        private double m_Interval;
        private double m_IntervalOffset;
        private double m_StripWidth;
        private string m_Text = string.Empty;
        private StringAlignment m_TextAlignment = StringAlignment.Far;
        private StringAlignment m_TextLineAlignment = StringAlignment.Near;

        public Color BackColor { get { return m_BackColor; } set { Set(ref m_BackColor, value); } }
        public GradientStyle BackGradientStyle { get { return m_BackGradientStyle; } set { Set(ref m_BackGradientStyle, value); } }
        public int BorderWidth { get { return m_BorderWidth; } set { Set(ref m_BorderWidth, value); } }
        public double Interval { get { return m_Interval; } set { Set(ref m_Interval, value); } }
        public double IntervalOffset { get { return m_IntervalOffset; } set { Set(ref m_IntervalOffset, value); } }
        public DateTimeIntervalType IntervalOffsetType { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public double StripWidth { get { return m_StripWidth; } set { Set(ref m_StripWidth, value); } }
        public DateTimeIntervalType StripWidthType { get; set; }
        public string Text { get { return m_Text; } set { Set(ref m_Text, value ?? string.Empty); } }
        public StringAlignment TextAlignment { get { return m_TextAlignment; } set { Set(ref m_TextAlignment, value); } }
        public StringAlignment TextLineAlignment { get { return m_TextLineAlignment; } set { Set(ref m_TextLineAlignment, value); } }
    }

    // A fixed axis label over FromPosition..ToPosition; an axis with custom labels shows only them.
    public class CustomLabel : ChartElement
    {
        public double FromPosition { get; set; }
        public double ToPosition { get; set; }
        public string Text { get; set; } = string.Empty;
        public Color ForeColor { get; set; } = Color.Black;
        public Color MarkColor { get; set; } = Color.Empty;
        public GridTickTypes GridTicks { get; set; }
        public LabelMarkStyle LabelMark { get; set; }
    }

    // Interval 0 or NaN: the axis' own interval. IntervalType Seconds on a date axis: seconds.
    public class Grid
    {
        internal Grid(bool _enabled) { this.Enabled = _enabled; }

        public bool Enabled { get; set; }
        public double Interval { get; set; } = double.NaN;
        public double IntervalOffset { get; set; } = double.NaN;
        public DateTimeIntervalType IntervalType { get; set; } = DateTimeIntervalType.NotSet;
        public DateTimeIntervalType IntervalOffsetType { get; set; } = DateTimeIntervalType.NotSet;
        public Color LineColor { get; set; } = Color.Black;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
        public int LineWidth { get; set; } = 1;
    }

    // Size is a percentage of the chart area's height.
    public class TickMark : Grid
    {
        internal TickMark() : base(true) { }

        public float Size { get; set; } = 1f;
        public TickMarkStyle TickMarkStyle { get; set; } = TickMarkStyle.OutsideArea;
    }

    public class LabelStyle
    {
        public bool Enabled { get; set; } = true;
        public string Format { get; set; } = string.Empty;
        public double Interval { get; set; } = double.NaN;
        public double IntervalOffset { get; set; } = double.NaN;
        public DateTimeIntervalType IntervalType { get; set; } = DateTimeIntervalType.NotSet;
        public DateTimeIntervalType IntervalOffsetType { get; set; } = DateTimeIntervalType.NotSet;
        public bool IsEndLabelVisible { get; set; } = true;
    }

    // Only automatic placement is done; Auto is kept.
    public class ElementPosition
    {
        public bool Auto { get; set; } = true;
    }

    // No 3D drawing is done; the settings are kept.
    public class ChartArea3DStyle
    {
        public int Inclination { get; set; } = 30;
        public bool IsClustered { get; set; }
        public bool IsRightAngleAxes { get; set; } = true;
        public LightStyle LightStyle { get; set; } = LightStyle.Simplistic;
    }

    // A cursor line of a chart area. The user moves it with the left mouse button when
    // IsUserEnabled; with IsUserSelectionEnabled a drag selects a range that is zoomed into.
    public class Cursor
    {
        private readonly ChartArea m_Area;
        private readonly bool m_IsX;
        private double m_Position = double.NaN;
        /// <summary>
        /// The selection bounds are internal fields here, while the library's Cursor exposes
        /// SelectionStart and SelectionEnd as public properties.
        /// </summary>
        internal double m_SelectionStart = double.NaN;
        internal double m_SelectionEnd = double.NaN;

        internal Cursor(ChartArea _area, bool _isX)
        {
            m_Area = _area;
            m_IsX = _isX;
        }

        public double Position { get { return m_Position; } set { m_Position = value; m_Area.Invalidate(); } }
        public double Interval { get; set; } = 1d;
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public AxisType AxisType { get; set; }

        internal Axis Axis
        {
            get
            {
                if (m_IsX)
                { return this.AxisType == AxisType.Primary ? m_Area.AxisX : m_Area.AxisX2; }
                return this.AxisType == AxisType.Primary ? m_Area.AxisY : m_Area.AxisY2;
            }
        }
    }

    /// <summary>
    /// Only the chart area, the axis and the new position are carried, whereas the library's
    /// CursorEventArgs also carries NewSelectionStart and NewSelectionEnd.
    /// </summary>
    public class CursorEventArgs : EventArgs
    {
        public CursorEventArgs(ChartArea chartArea, Axis axis, double newPosition)
        {
            this.ChartArea = chartArea;
            this.Axis = axis;
            this.NewPosition = newPosition;
        }

        public ChartArea ChartArea { get; private set; }
        public Axis Axis { get; private set; }
        public double NewPosition { get; set; }
    }

    /// <summary>
    /// Only the axis is carried, whereas the library's ViewEventArgs also gives the chart area and
    /// the new view position, size and size type.
    /// </summary>
    public class ViewEventArgs : EventArgs
    {
        public ViewEventArgs(Axis axis)
        {
            this.Axis = axis;
        }

        public Axis Axis { get; private set; }
    }

    /// <summary>
    /// Only the chart area and the element type are reported, whereas the library's result also
    /// names the series, the point index, the axis and the object hit.
    /// </summary>
    public class HitTestResult
    {
        public ChartArea ChartArea { get; internal set; }
        public ChartElementType ChartElementType { get; internal set; }
    }
}
