// Stands in for ChartArea of System.Windows.Forms.DataVisualization.Charting (.NET Framework
// Chart control): the four axes, their automatic scale, the layout of the plot inside the
// area, and the GDI+ drawing of strip lines, grid, series, axes, labels, titles and cursors.
namespace System.Windows.Forms.DataVisualization.Charting
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class ChartArea : ChartNamedElement
    {
        private Color m_BackColor = Color.Empty;

        // Rectangles of the last layout, used for hit testing and pixel <-> value conversion.
        internal RectangleF m_AreaRect;
        internal RectangleF m_PlotRect;
        // Distance between neighbouring X values of the column and bar series.
        private double m_ColumnSpacing = 1d;

        public ChartArea()
        {
            this.AxisX = new Axis(this, AxisName.X);
            this.AxisY = new Axis(this, AxisName.Y);
            this.AxisX2 = new Axis(this, AxisName.X2);
            this.AxisY2 = new Axis(this, AxisName.Y2);
            this.CursorX = new Cursor(this, true);
            this.CursorY = new Cursor(this, false);
            this.Position = new ElementPosition();
            this.InnerPlotPosition = new ElementPosition();
            this.Area3DStyle = new ChartArea3DStyle();
        }

        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisX2 { get; private set; }
        public Axis AxisY2 { get; private set; }
        public Cursor CursorX { get; private set; }
        public Cursor CursorY { get; private set; }
        public ElementPosition Position { get; private set; }
        public ElementPosition InnerPlotPosition { get; private set; }
        public ChartArea3DStyle Area3DStyle { get; private set; }
        public AreaAlignmentOrientations AlignmentOrientation { get; set; }
        public Color BackColor { get { return m_BackColor; } set { Set(ref m_BackColor, value); } }

        internal Axis[] Axes { get { return new Axis[] { this.AxisX, this.AxisY, this.AxisX2, this.AxisY2 }; } }

        // Enabled series drawn here: those naming this area, and (for the first area) those
        // naming none or an unknown one.
        internal List<Series> GetSeries()
        {
            List<Series> v_List = new List<Series>();
            Chart v_Chart = this.Chart;
            if (v_Chart == null)
            { return v_List; }
            foreach (Series v_Series in v_Chart.Series)
            {
                if (v_Series.Enabled && (v_Series.ChartArea == this.Name ||
                    (v_Chart.ChartAreas.IndexOf(v_Series.ChartArea) < 0 && v_Chart.ChartAreas.IndexOf(this.Name) == 0)))
                { v_List.Add(v_Series); }
            }
            return v_List;
        }

        internal Axis YAxisOf(Series _series)
        {
            return _series.YAxisType == AxisType.Secondary ? this.AxisY2 : this.AxisY;
        }

        internal static double S_Y(DataPoint _point)
        {
            return _point.YValues != null && _point.YValues.Length != 0 ? _point.YValues[0] : 0d;
        }

        public void RecalculateAxesScale()
        {
            List<Series> v_Series = this.GetSeries();
            foreach (Axis v_Axis in this.Axes)
            { v_Axis.ResetData(); }
            this.AxisX.m_Used = this.AxisY.m_Used = true;

            // Column spacing: the smallest gap between X values of column/bar series (1 if indexed).
            List<double> v_ColumnX = new List<double>();
            bool v_IndexedColumns = false;
            foreach (Series v_One in v_Series)
            {
                if (!v_One.IsColumnLike)
                { continue; }
                if (v_One.IsIndexed)
                { v_IndexedColumns = true; continue; }
                foreach (DataPoint v_Point in v_One.Points)
                { v_ColumnX.Add(v_Point.XValue); }
            }
            v_ColumnX.Sort();
            m_ColumnSpacing = double.MaxValue;
            for (int v_Index = 1; v_Index < v_ColumnX.Count; v_Index++)
            {
                double v_Gap = v_ColumnX[v_Index] - v_ColumnX[v_Index - 1];
                if (v_Gap > 0d)
                { m_ColumnSpacing = Math.Min(m_ColumnSpacing, v_Gap); }
            }
            if (v_IndexedColumns || m_ColumnSpacing == double.MaxValue)
            { m_ColumnSpacing = Math.Min(1d, m_ColumnSpacing); }

            Dictionary<double, double[]> v_Stacks = new Dictionary<double, double[]>();
            foreach (Series v_One in v_Series)
            {
                Axis v_AxisY = this.YAxisOf(v_One);
                v_AxisY.m_Used = true;
                if (v_One.IsDateX)
                {
                    this.AxisX.m_IsDate = true;
                    this.AxisX.m_ValueType = v_One.XValueType;
                }
                bool v_Indexed = v_One.IsIndexed;
                for (int v_Index = 0; v_Index < v_One.Points.Count; v_Index++)
                {
                    DataPoint v_Point = v_One.Points[v_Index];
                    if (v_Point.IsEmpty)
                    { continue; }
                    double v_X = v_Indexed ? v_Index + 1 : v_Point.XValue;
                    double v_Y = S_Y(v_Point);
                    // Only StackedBar series are stacked here, keyed by X value; in the Chart
                    // control StackedColumn and the other stacked chart types stack their values
                    // as well.
                    if (v_One.ChartType == SeriesChartType.StackedBar)
                    { v_Y = S_Stack(v_Stacks, v_X, v_Y)[1]; }
                    this.AxisX.Include(v_X);
                    v_AxisY.Include(v_Y);
                    if (v_One.IsColumnLike)
                    {
                        this.AxisX.Include(v_X - m_ColumnSpacing / 2d);
                        this.AxisX.Include(v_X + m_ColumnSpacing / 2d);
                        v_AxisY.Include(0d);
                    }
                }
            }
            foreach (Axis v_Axis in this.Axes)
            { v_Axis.CalcAuto(); }
        }

        // Adds a stacked value at X: returns its start and end.
        private static double[] S_Stack(Dictionary<double, double[]> _stacks, double _x, double _y)
        {
            double[] v_Sums;
            if (!_stacks.TryGetValue(_x, out v_Sums))
            { _stacks[_x] = v_Sums = new double[2]; }
            int v_Side = _y >= 0d ? 0 : 1;
            double v_Start = v_Sums[v_Side];
            v_Sums[v_Side] += _y;
            return new double[] { v_Start, v_Sums[v_Side] };
        }

        #region Layout

        // Bar series turn the area: X runs up the left side, Y along the bottom.
        private bool IsBarArea(List<Series> _series)
        {
            return _series.Exists(_s => _s.IsBarLike);
        }

        internal void Layout(Graphics _g, RectangleF _rect, Font _font)
        {
            m_AreaRect = _rect;
            List<Series> v_Series = this.GetSeries();
            bool v_Bars = this.IsBarArea(v_Series);
            this.AxisX.m_Vertical = this.AxisX2.m_Vertical = v_Bars;
            this.AxisY.m_Vertical = this.AxisY2.m_Vertical = !v_Bars;
            this.RecalculateAxesScale();

            // Labels depend on the pixel length, so the margins are measured on the whole area
            // first and on the plot then.
            RectangleF v_Plot = _rect;
            for (int v_Pass = 0; v_Pass < 2; v_Pass++)
            {
                this.SetPixels(v_Plot);
                float v_Left = this.Margin(_g, _font, v_Bars ? this.AxisX : this.AxisY, 4f);
                float v_Bottom = this.Margin(_g, _font, v_Bars ? this.AxisY : this.AxisX, 4f);
                float v_Right = this.Margin(_g, _font, v_Bars ? this.AxisX2 : this.AxisY2, _font.Height);
                float v_Top = this.Margin(_g, _font, v_Bars ? this.AxisY2 : this.AxisX2, _font.Height / 2f);
                v_Plot = new RectangleF(_rect.X + v_Left, _rect.Y + v_Top,
                    Math.Max(1f, _rect.Width - v_Left - v_Right), Math.Max(1f, _rect.Height - v_Top - v_Bottom));
            }
            m_PlotRect = v_Plot;
            this.SetPixels(v_Plot);
        }

        private void SetPixels(RectangleF _plot)
        {
            foreach (Axis v_Axis in this.Axes)
            {
                float v_From = v_Axis.m_Vertical ? _plot.Bottom : _plot.Left;
                float v_To = v_Axis.m_Vertical ? _plot.Top : _plot.Right;
                v_Axis.m_PixelFrom = v_Axis.IsReversed ? v_To : v_From;
                v_Axis.m_PixelTo = v_Axis.IsReversed ? v_From : v_To;
            }
        }

        private float TickOutside(Axis _axis)
        {
            TickMark v_Tick = _axis.MajorTickMark;
            if (!v_Tick.Enabled || v_Tick.TickMarkStyle == TickMarkStyle.None || v_Tick.TickMarkStyle == TickMarkStyle.InsideArea)
            { return 0f; }
            return this.TickLength(_axis);
        }

        private float TickLength(Axis _axis)
        {
            return Math.Max(1f, m_AreaRect.Height * _axis.MajorTickMark.Size / 100f);
        }

        // Room an axis needs outside the plot: tick marks, labels and title.
        private float Margin(Graphics _g, Font _font, Axis _axis, float _unused)
        {
            if (!_axis.m_Used)
            { return _unused; }
            float v_Margin = this.TickOutside(_axis) + 2f;
            List<Tuple<double, string, Color>> v_Labels = _axis.GetLabels();
            if (v_Labels.Count != 0)
            {
                float v_Size = 0f;
                foreach (Tuple<double, string, Color> v_Label in v_Labels)
                {
                    SizeF v_Text = _g.MeasureString(v_Label.Item2, _font);
                    v_Size = Math.Max(v_Size, _axis.m_Vertical ? v_Text.Width : v_Text.Height);
                }
                v_Margin += v_Size;
            }
            if (_axis.Title.Length != 0)
            { v_Margin += _font.Height + 2f; }
            return v_Margin;
        }

        #endregion

        #region Drawing

        internal void Paint(Graphics _g, Font _font, Dictionary<Series, Color> _colors, List<Chart.TipPoint> _tips)
        {
            RectangleF v_Plot = m_PlotRect;
            List<Series> v_Series = this.GetSeries();
            if (!m_BackColor.IsEmpty && m_BackColor.A != 0)
            {
                using (Brush v_Brush = new SolidBrush(m_BackColor))
                { _g.FillRectangle(v_Brush, v_Plot); }
            }
            foreach (Axis v_Axis in this.Axes)
            {
                if (v_Axis.m_Used && v_Axis.HasRange && v_Axis.IsInterlaced)
                { this.DrawInterlaced(_g, v_Axis); }
            }
            foreach (Axis v_Axis in this.Axes)
            {
                if (v_Axis.HasRange)
                { this.DrawStripLines(_g, _font, v_Axis); }
            }
            foreach (Axis v_Axis in this.Axes)
            {
                if (v_Axis.m_Used && v_Axis.HasRange)
                {
                    Grid v_Major = v_Axis.MajorGrid;
                    if (v_Axis.MinorGrid.Enabled)
                    {
                        Grid v_Minor = v_Axis.MinorGrid;
                        double v_Interval = double.IsNaN(v_Minor.Interval) || v_Minor.Interval <= 0d ? v_Axis.GetInterval(v_Axis.ScaleView.ViewMaximum - v_Axis.ScaleView.ViewMinimum) / 5d : v_Minor.Interval;
                        this.DrawGrid(_g, v_Axis, v_Minor, v_Axis.GetSteps(v_Interval, v_Minor.IntervalOffset, v_Minor.IntervalType, v_Minor.IntervalOffsetType));
                    }
                    if (v_Major.Enabled)
                    { this.DrawGrid(_g, v_Axis, v_Major, v_Axis.GetSteps(v_Major.Interval, v_Major.IntervalOffset, v_Major.IntervalType, v_Major.IntervalOffsetType)); }
                }
            }

            List<Action> v_PointLabels = new List<Action>();
            GraphicsState v_State = _g.Save();
            _g.SetClip(RectangleF.Inflate(v_Plot, 1f, 1f));
            _g.SmoothingMode = SmoothingMode.AntiAlias;
            this.DrawSeries(_g, v_Series, _colors, _tips, v_PointLabels);
            _g.Restore(v_State);

            bool v_Bars = this.IsBarArea(v_Series);
            this.DrawAxis(_g, _font, v_Bars ? this.AxisY : this.AxisX, Docking.Bottom, v_Bars ? this.AxisX : this.AxisY);
            this.DrawAxis(_g, _font, v_Bars ? this.AxisX : this.AxisY, Docking.Left, v_Bars ? this.AxisY : this.AxisX);
            this.DrawAxis(_g, _font, v_Bars ? this.AxisY2 : this.AxisX2, Docking.Top, null);
            this.DrawAxis(_g, _font, v_Bars ? this.AxisX2 : this.AxisY2, Docking.Right, null);
            foreach (Action v_Label in v_PointLabels)
            { v_Label(); }
            this.DrawCursor(_g, this.CursorX);
            this.DrawCursor(_g, this.CursorY);
        }

        // A band across the plot over _from.._to of an axis (at least one pixel wide).
        private RectangleF Band(Axis _axis, double _from, double _to)
        {
            float v_P1 = _axis.ValueToPixel(_from), v_P2 = _axis.ValueToPixel(_to);
            float v_Low = Math.Min(v_P1, v_P2), v_Size = Math.Max(1f, Math.Abs(v_P2 - v_P1));
            RectangleF v_Plot = m_PlotRect;
            return _axis.m_Vertical ? new RectangleF(v_Plot.Left, v_Low, v_Plot.Width, v_Size) : new RectangleF(v_Low, v_Plot.Top, v_Size, v_Plot.Height);
        }

        private void DrawInterlaced(Graphics _g, Axis _axis)
        {
            List<double> v_Steps = _axis.GetSteps(_axis.MajorGrid.Interval, _axis.MajorGrid.IntervalOffset, _axis.MajorGrid.IntervalType, _axis.MajorGrid.IntervalOffsetType);
            // The interlaced bands always use this fixed translucent grey, whatever colour the
            // axis is given, unlike the Chart control, which takes the axis's InterlacedColor.
            using (Brush v_Brush = new SolidBrush(Color.FromArgb(40, Color.Gray)))
            {
                for (int v_Index = 0; v_Index + 1 < v_Steps.Count; v_Index += 2)
                { _g.FillRectangle(v_Brush, RectangleF.Intersect(this.Band(_axis, v_Steps[v_Index], v_Steps[v_Index + 1]), m_PlotRect)); }
            }
        }

        private void DrawStripLines(Graphics _g, Font _font, Axis _axis)
        {
            double v_Min = _axis.ScaleView.ViewMinimum, v_Max = _axis.ScaleView.ViewMaximum;
            foreach (StripLine v_Strip in _axis.StripLines)
            {
                List<double> v_Starts = new List<double>();
                if (v_Strip.Interval > 0d)
                {
                    double v_First = v_Strip.IntervalOffset + Math.Floor((v_Min - v_Strip.IntervalOffset) / v_Strip.Interval) * v_Strip.Interval;
                    for (double v_Start = v_First; v_Start <= v_Max && v_Starts.Count < 1000; v_Start += v_Strip.Interval)
                    { v_Starts.Add(v_Start); }
                }
                else
                { v_Starts.Add(v_Strip.IntervalOffset); }
                foreach (double v_Start in v_Starts)
                {
                    double v_End = v_Start + v_Strip.StripWidth;
                    // A strip is skipped when its BackColor is empty, even when StripWidth is 0.
                    // The Chart control draws a zero-width strip line as a line in BorderColor, so
                    // such a line shows there but not in this stub.
                    if (Math.Max(v_Start, v_End) < v_Min || Math.Min(v_Start, v_End) > v_Max || v_Strip.BackColor.IsEmpty)
                    { continue; }
                    RectangleF v_Band = this.Band(_axis, v_Start, v_End);
                    if (v_Strip.StripWidth == 0d)
                    {
                        float v_Width = Math.Max(1, v_Strip.BorderWidth);
                        v_Band = _axis.m_Vertical ? new RectangleF(v_Band.X, v_Band.Y - v_Width / 2f, v_Band.Width, v_Width) : new RectangleF(v_Band.X - v_Width / 2f, v_Band.Y, v_Width, v_Band.Height);
                    }
                    using (Brush v_Brush = S_MakeBrush(v_Band, v_Strip.BackColor, Color.Empty, v_Strip.BackGradientStyle, ChartHatchStyle.None))
                    { _g.FillRectangle(v_Brush, v_Band); }
                    if (v_Strip.Text.Length != 0)
                    { this.DrawStripText(_g, _font, _axis, v_Strip, v_Band); }
                }
            }
        }

        // Text along the strip: Alignment along it (Far = right/top), LineAlignment across it.
        private void DrawStripText(Graphics _g, Font _font, Axis _axis, StripLine _strip, RectangleF _band)
        {
            using (StringFormat v_Format = new StringFormat { Alignment = _strip.TextAlignment, LineAlignment = _strip.TextLineAlignment })
            {
                float v_Across = _font.Height * 1.2f;
                if (_axis.m_Vertical)
                {
                    RectangleF v_Rect = new RectangleF(_band.X, _band.Y - v_Across, _band.Width, _band.Height + 2f * v_Across);
                    // Strip text is always black in the font passed in, unlike the Chart control,
                    // which uses the strip line's own ForeColor and Font.
                    _g.DrawString(_strip.Text, _font, Brushes.Black, v_Rect, v_Format);
                }
                else
                {
                    GraphicsState v_State = _g.Save();
                    _g.TranslateTransform(_band.X + _band.Width / 2f, _band.Y + _band.Height / 2f);
                    _g.RotateTransform(-90f);
                    RectangleF v_Rect = new RectangleF(-_band.Height / 2f, -_band.Width / 2f - v_Across, _band.Height, _band.Width + 2f * v_Across);
                    _g.DrawString(_strip.Text, _font, Brushes.Black, v_Rect, v_Format);
                    _g.Restore(v_State);
                }
            }
        }

        private void DrawGrid(Graphics _g, Axis _axis, Grid _grid, List<double> _steps)
        {
            using (Pen v_Pen = S_MakePen(_grid.LineColor, _grid.LineWidth, _grid.LineDashStyle))
            {
                if (v_Pen == null)
                { return; }
                RectangleF v_Plot = m_PlotRect;
                foreach (double v_Step in _steps)
                {
                    float v_P = _axis.ValueToPixel(v_Step);
                    if (_axis.m_Vertical)
                    { _g.DrawLine(v_Pen, v_Plot.Left, v_P, v_Plot.Right, v_P); }
                    else
                    { _g.DrawLine(v_Pen, v_P, v_Plot.Top, v_P, v_Plot.Bottom); }
                }
            }
        }

        // Axis line, tick marks, labels (or custom labels with their marks) and title on one side.
        private void DrawAxis(Graphics _g, Font _font, Axis _axis, Docking _side, Axis _crossingAxis)
        {
            if (!_axis.m_Used || !_axis.HasRange)
            { return; }
            RectangleF v_Plot = m_PlotRect;
            bool v_Vertical = _side == Docking.Left || _side == Docking.Right;
            float v_Edge = _side == Docking.Bottom ? v_Plot.Bottom : _side == Docking.Top ? v_Plot.Top : _side == Docking.Left ? v_Plot.Left : v_Plot.Right;
            float v_Out = _side == Docking.Bottom || _side == Docking.Right ? 1f : -1f;
            float v_Line = v_Edge;
            if (_crossingAxis != null && _crossingAxis.HasRange && !double.IsNaN(_crossingAxis.Crossing) &&
                _crossingAxis.Crossing >= _crossingAxis.ScaleView.ViewMinimum && _crossingAxis.Crossing <= _crossingAxis.ScaleView.ViewMaximum)
            { v_Line = _crossingAxis.ValueToPixel(_crossingAxis.Crossing); }
            if (v_Vertical)
            { _g.DrawLine(Pens.Black, v_Line, v_Plot.Top, v_Line, v_Plot.Bottom); }
            else
            { _g.DrawLine(Pens.Black, v_Plot.Left, v_Line, v_Plot.Right, v_Line); }

            TickMark v_Tick = _axis.MajorTickMark;
            float v_TickOut = this.TickOutside(_axis);
            if (v_Tick.Enabled && v_Tick.TickMarkStyle != TickMarkStyle.None)
            {
                float v_Length = this.TickLength(_axis);
                float v_In = v_Tick.TickMarkStyle == TickMarkStyle.OutsideArea ? 0f : v_Length;
                using (Pen v_Pen = S_MakePen(v_Tick.LineColor, v_Tick.LineWidth, v_Tick.LineDashStyle))
                {
                    foreach (double v_Step in _axis.GetSteps(v_Tick.Interval, v_Tick.IntervalOffset, v_Tick.IntervalType, v_Tick.IntervalOffsetType))
                    { this.DrawMark(_g, v_Pen, v_Vertical, _axis.ValueToPixel(v_Step), v_Edge - v_Out * v_In, v_Edge + v_Out * v_TickOut); }
                }
            }

            float v_LabelsSize = 0f;
            foreach (Tuple<double, string, Color> v_Label in _axis.GetLabels())
            {
                SizeF v_Size = _g.MeasureString(v_Label.Item2, _font);
                v_LabelsSize = Math.Max(v_LabelsSize, v_Vertical ? v_Size.Width : v_Size.Height);
                float v_P = _axis.ValueToPixel(v_Label.Item1);
                float v_Start = v_Edge + v_Out * (v_TickOut + 2f);
                PointF v_At = v_Vertical
                    ? new PointF(v_Out > 0 ? v_Start : v_Start - v_Size.Width, v_P - v_Size.Height / 2f)
                    : new PointF(v_P - v_Size.Width / 2f, v_Out > 0 ? v_Start : v_Start - v_Size.Height);
                using (Brush v_Brush = new SolidBrush(v_Label.Item3.IsEmpty ? Color.Black : v_Label.Item3))
                { _g.DrawString(v_Label.Item2, _font, v_Brush, v_At); }
            }
            foreach (CustomLabel v_Custom in _axis.CustomLabels)
            {
                float v_From = _axis.ValueToPixel(v_Custom.FromPosition), v_To = _axis.ValueToPixel(v_Custom.ToPosition);
                using (Pen v_Pen = new Pen(v_Custom.MarkColor.IsEmpty ? Color.Black : v_Custom.MarkColor))
                {
                    if (v_Custom.GridTicks == GridTickTypes.TickMark)
                    {
                        this.DrawMark(_g, v_Pen, v_Vertical, v_From, v_Edge, v_Edge + v_Out * this.TickLength(_axis));
                        this.DrawMark(_g, v_Pen, v_Vertical, v_To, v_Edge, v_Edge + v_Out * this.TickLength(_axis));
                    }
                    if (v_Custom.LabelMark == LabelMarkStyle.SideMark)
                    {
                        float v_Row = v_Edge + v_Out * (v_TickOut + 1f);
                        if (v_Vertical)
                        { _g.DrawLine(v_Pen, v_Row, v_From, v_Row, v_To); }
                        else
                        { _g.DrawLine(v_Pen, v_From, v_Row, v_To, v_Row); }
                    }
                }
            }

            if (_axis.Title.Length != 0)
            {
                float v_Offset = v_TickOut + 2f + v_LabelsSize;
                using (Brush v_Brush = new SolidBrush(_axis.TitleForeColor))
                {
                    RectangleF v_Rect = v_Vertical
                        ? new RectangleF(v_Out > 0 ? v_Edge + v_Offset : v_Edge - v_Offset - _font.Height, v_Plot.Top, _font.Height, v_Plot.Height)
                        : new RectangleF(v_Plot.Left, v_Out > 0 ? v_Edge + v_Offset : v_Edge - v_Offset - _font.Height, v_Plot.Width, _font.Height);
                    Chart.S_DrawText(_g, _axis.Title, _font, v_Brush, v_Rect, v_Vertical ? -90f : 0f);
                }
            }
        }

        private void DrawMark(Graphics _g, Pen _pen, bool _vertical, float _at, float _from, float _to)
        {
            if (_vertical)
            { _g.DrawLine(_pen, _from, _at, _to, _at); }
            else
            { _g.DrawLine(_pen, _at, _from, _at, _to); }
        }

        private void DrawCursor(Graphics _g, Cursor _cursor)
        {
            Axis v_Axis = _cursor.Axis;
            if (!v_Axis.HasRange)
            { return; }
            if (!double.IsNaN(_cursor.m_SelectionStart) && !double.IsNaN(_cursor.m_SelectionEnd))
            {
                // The selection is filled with a fixed translucent grey, unlike the Chart control,
                // which uses the cursor's SelectionColor.
                using (Brush v_Brush = new SolidBrush(Color.FromArgb(90, Color.Gray)))
                { _g.FillRectangle(v_Brush, RectangleF.Intersect(this.Band(v_Axis, _cursor.m_SelectionStart, _cursor.m_SelectionEnd), m_PlotRect)); }
            }
            double v_Position = _cursor.Position;
            if (!double.IsNaN(v_Position) && v_Position >= v_Axis.ScaleView.ViewMinimum && v_Position <= v_Axis.ScaleView.ViewMaximum)
            {
                float v_P = v_Axis.ValueToPixel(v_Position);
                RectangleF v_Plot = m_PlotRect;
                // The cursor line is always a one-pixel red pen, unlike the Chart control, which
                // uses the cursor's LineColor and LineWidth.
                if (v_Axis.m_Vertical)
                { _g.DrawLine(Pens.Red, v_Plot.Left, v_P, v_Plot.Right, v_P); }
                else
                { _g.DrawLine(Pens.Red, v_P, v_Plot.Top, v_P, v_Plot.Bottom); }
            }
        }

        private PointF ToPixel(Axis _axisX, Axis _axisY, double _x, double _y)
        {
            return _axisX.m_Vertical ? new PointF(_axisY.ValueToPixel(_y), _axisX.ValueToPixel(_x)) : new PointF(_axisX.ValueToPixel(_x), _axisY.ValueToPixel(_y));
        }

        private void DrawSeries(Graphics _g, List<Series> _series, Dictionary<Series, Color> _colors, List<Chart.TipPoint> _tips, List<Action> _labels)
        {
            // Side-by-side columns/bars of several series share one X slot.
            List<Series> v_Clustered = _series.FindAll(_s => _s.ChartType == SeriesChartType.Column || _s.ChartType == SeriesChartType.Bar);
            Dictionary<double, double[]> v_Stacks = new Dictionary<double, double[]>();
            foreach (Series v_One in _series)
            {
                Axis v_AxisX = this.AxisX, v_AxisY = this.YAxisOf(v_One);
                if (!v_AxisX.HasRange || !v_AxisY.HasRange)
                { continue; }
                Color v_Color = _colors[v_One];
                bool v_Indexed = v_One.IsIndexed;
                bool v_Tips = v_One.ToolTip.Length != 0;
                double v_PointWidth;
                if (!double.TryParse(v_One.GetCustomProperty("PointWidth"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v_PointWidth))
                { v_PointWidth = 0.8; }
                double v_SlotWidth = m_ColumnSpacing * v_PointWidth;
                int v_Slot = v_Clustered.IndexOf(v_One);
                double v_Width = v_Slot >= 0 ? v_SlotWidth / v_Clustered.Count : v_SlotWidth;
                double v_Shift = v_Slot >= 0 ? -v_SlotWidth / 2d + v_Slot * v_Width : -v_SlotWidth / 2d;

                List<PointF> v_Line = new List<PointF>();
                for (int v_Index = 0; v_Index < v_One.Points.Count; v_Index++)
                {
                    DataPoint v_Point = v_One.Points[v_Index];
                    double v_X = v_Indexed ? v_Index + 1 : v_Point.XValue;
                    double v_Y = S_Y(v_Point);
                    if (v_Point.IsEmpty || double.IsNaN(v_Y))
                    {
                        this.DrawLine(_g, v_One, v_Color, v_Line);
                        continue;
                    }
                    PointF v_At = this.ToPixel(v_AxisX, v_AxisY, v_X, v_Y);
                    RectangleF v_Column = RectangleF.Empty;
                    if (v_One.IsColumnLike)
                    {
                        double v_Base = Math.Max(v_AxisY.ScaleView.ViewMinimum, Math.Min(0d, v_AxisY.ScaleView.ViewMaximum));
                        double v_Top = v_Y;
                        if (v_One.ChartType == SeriesChartType.StackedBar)
                        {
                            double[] v_Stack = S_Stack(v_Stacks, v_X, v_Y);
                            v_Base = v_Stack[0];
                            v_Top = v_Stack[1];
                        }
                        PointF v_A = this.ToPixel(v_AxisX, v_AxisY, v_X + v_Shift, v_Base);
                        PointF v_B = this.ToPixel(v_AxisX, v_AxisY, v_X + v_Shift + v_Width, v_Top);
                        v_Column = RectangleF.FromLTRB(Math.Min(v_A.X, v_B.X), Math.Min(v_A.Y, v_B.Y), Math.Max(v_A.X, v_B.X), Math.Max(v_A.Y, v_B.Y));
                        this.DrawColumn(_g, v_One, v_Point, v_Point.Color.IsEmpty ? v_Color : v_Point.Color, v_Column);
                        v_At = v_AxisX.m_Vertical ? new PointF(v_B.X, (v_A.Y + v_B.Y) / 2f) : new PointF((v_A.X + v_B.X) / 2f, v_B.Y);
                    }
                    else if (v_One.ChartType == SeriesChartType.Point)
                    {
                        float v_Size = Math.Max(1, v_Point.MarkerSize);
                        RectangleF v_Marker = new RectangleF(v_At.X - v_Size / 2f, v_At.Y - v_Size / 2f, v_Size, v_Size);
                        using (Brush v_Brush = new SolidBrush(v_Point.Color.IsEmpty ? v_Color : v_Point.Color))
                        { _g.FillEllipse(v_Brush, v_Marker); }
                        if (!v_Point.MarkerBorderColor.IsEmpty)
                        {
                            using (Pen v_Pen = new Pen(v_Point.MarkerBorderColor))
                            { _g.DrawEllipse(v_Pen, v_Marker); }
                        }
                    }
                    else
                    {
                        if (v_One.ChartType == SeriesChartType.StepLine && v_Line.Count != 0)
                        { v_Line.Add(v_AxisX.m_Vertical ? new PointF(v_Line[v_Line.Count - 1].X, v_At.Y) : new PointF(v_At.X, v_Line[v_Line.Count - 1].Y)); }
                        v_Line.Add(v_At);
                    }
                    if (v_Tips)
                    { _tips.Add(new Chart.TipPoint { At = v_At, Series = v_One, X = v_X, Y = v_Y }); }
                    string v_Text = v_Point.Label.Length != 0 ? DataPointCustomProperties.S_ReplaceKeywords(v_Point.Label, v_One, v_X, v_Y)
                        : v_Point.IsValueShownAsLabel ? v_Y.ToString(v_Point.LabelFormat) : null;
                    if (v_Text != null)
                    { this.AddPointLabel(_g, _labels, v_One, v_Point, v_Text, v_At, v_Column, v_AxisX.m_Vertical); }
                }
                this.DrawLine(_g, v_One, v_Color, v_Line);
            }
        }

        private void DrawLine(Graphics _g, Series _series, Color _color, List<PointF> _points)
        {
            if (_points.Count > 1)
            {
                using (Pen v_Pen = S_MakePen(_color, _series.BorderWidth, _series.BorderDashStyle))
                {
                    if (v_Pen != null)
                    {
                        if (_series.ChartType == SeriesChartType.Spline)
                        { _g.DrawCurve(v_Pen, _points.ToArray(), 0.5f); }
                        else
                        { _g.DrawLines(v_Pen, _points.ToArray()); }
                    }
                }
            }
            _points.Clear();
        }

        private void DrawColumn(Graphics _g, Series _series, DataPoint _point, Color _color, RectangleF _rect)
        {
            if (_rect.Width < 1f)
            { _rect.Width = 1f; }
            if (_rect.Height < 1f)
            { _rect.Height = 1f; }
            using (Brush v_Brush = S_MakeBrush(_rect, _color, _point.BackSecondaryColor, _point.BackGradientStyle, _point.BackHatchStyle))
            { _g.FillRectangle(v_Brush, _rect); }
            if (!_point.BorderColor.IsEmpty)
            {
                using (Pen v_Pen = S_MakePen(_point.BorderColor, _point.BorderWidth, _point.BorderDashStyle))
                {
                    if (v_Pen != null)
                    { _g.DrawRectangle(v_Pen, _rect.X, _rect.Y, _rect.Width, _rect.Height); }
                }
            }
        }

        // Above a point or column end; for bars after the bar end, or (BarLabelStyle=Left) at
        // the bar's start, inside the plot.
        private void AddPointLabel(Graphics _g, List<Action> _labels, Series _series, DataPoint _point, string _text, PointF _at, RectangleF _column, bool _bars)
        {
            Font v_Font = _point.Font;
            SizeF v_Size = _g.MeasureString(_text, v_Font);
            RectangleF v_Rect;
            if (_bars)
            {
                float v_X = _series.GetCustomProperty("BarLabelStyle") == "Left" ? Math.Max(m_PlotRect.Left, _column.Left) + 2f : _at.X + 2f;
                v_Rect = new RectangleF(v_X, _at.Y - v_Size.Height / 2f, v_Size.Width, v_Size.Height);
            }
            else
            { v_Rect = new RectangleF(_at.X - v_Size.Width / 2f, _at.Y - v_Size.Height - 2f, v_Size.Width, v_Size.Height); }
            Color v_Back = _point.LabelBackColor;
            _labels.Add(() =>
            {
                if (!v_Back.IsEmpty && v_Back.A != 0)
                {
                    using (Brush v_Brush = new SolidBrush(v_Back))
                    { _g.FillRectangle(v_Brush, v_Rect); }
                }
                // Point labels are always black, unlike the Chart control, which uses the point's
                // LabelForeColor.
                _g.DrawString(_text, v_Font, Brushes.Black, v_Rect.Location);
            });
        }

        internal static Pen S_MakePen(Color _color, int _width, ChartDashStyle _style)
        {
            if (_style == ChartDashStyle.NotSet || _color.IsEmpty || _width <= 0)
            { return null; }
            Pen v_Pen = new Pen(_color, _width);
            switch (_style)
            {
                case ChartDashStyle.Dash: v_Pen.DashStyle = DashStyle.Dash; break;
                case ChartDashStyle.DashDot: v_Pen.DashStyle = DashStyle.DashDot; break;
                case ChartDashStyle.DashDotDot: v_Pen.DashStyle = DashStyle.DashDotDot; break;
                case ChartDashStyle.Dot: v_Pen.DashStyle = DashStyle.Dot; break;
            }
            return v_Pen;
        }

        // Plain, hatched (secondary colour = hatch lines) or gradient (towards the secondary
        // colour, white when none) fill.
        internal static Brush S_MakeBrush(RectangleF _rect, Color _color, Color _secondary, GradientStyle _gradient, ChartHatchStyle _hatch)
        {
            // DarkUpwardDiagonal is the only hatch style drawn. Any other hatch falls through to a
            // plain or gradient fill, whereas the Chart control draws every ChartHatchStyle.
            if (_hatch == ChartHatchStyle.DarkUpwardDiagonal)
            { return new HatchBrush(HatchStyle.DarkUpwardDiagonal, _secondary.IsEmpty ? Color.Black : _secondary, _color); }
            if (_gradient == GradientStyle.None || _rect.Width < 1f || _rect.Height < 1f)
            { return new SolidBrush(_color); }
            Color v_Second = _secondary.IsEmpty ? Color.White : _secondary;
            RectangleF v_Rect = RectangleF.Inflate(_rect, 1f, 1f);
            if (_gradient == GradientStyle.DiagonalRight)
            { return new LinearGradientBrush(v_Rect, _color, v_Second, LinearGradientMode.ForwardDiagonal); }
            // Every gradient style except DiagonalRight gets this same vertical fill: colour at
            // top and bottom, secondary colour in the middle. The Chart control draws TopBottom,
            // LeftRight, HorizontalCenter and the other styles each in its own way.
            LinearGradientBrush v_Brush = new LinearGradientBrush(v_Rect, _color, v_Second, LinearGradientMode.Vertical);
            v_Brush.Blend = new Blend { Factors = new float[] { 0f, 1f, 0f }, Positions = new float[] { 0f, 0.5f, 1f } };
            return v_Brush;
        }

        #endregion
    }
}
