// Stands in for the enumerations of System.Windows.Forms.DataVisualization.Charting
// (.NET Framework Chart control): the values the program names, and the defaults of the
// properties that hold them.
namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Point, Line, Spline, StepLine, FastLine, Bar, StackedBar, Column }

    // All six names: the trends tab builds its line-style menu from Enum.GetNames (index 0 = NotSet).
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }

    public enum ChartValueType { Auto, Double, Single, DateTime, Time }

    public enum DateTimeIntervalType { Auto, Number, Seconds, NotSet }

    public enum AxisName { X, Y, X2, Y2 }

    public enum AxisType { Primary, Secondary }

    public enum IntervalAutoMode { FixedCount, VariableCount }

    public enum TickMarkStyle { None, OutsideArea, InsideArea, AcrossAxis }

    public enum GridTickTypes { None, TickMark }

    public enum LabelMarkStyle { None, SideMark }

    public enum Docking { Top, Right, Bottom, Left }

    public enum GradientStyle { None, DiagonalRight, HorizontalCenter }

    public enum ChartHatchStyle { None, DarkUpwardDiagonal }

    public enum ChartColorPalette { None, BrightPastel }

    public enum LegendCellColumnType { Text, SeriesSymbol }

    public enum LightStyle { None, Simplistic, Realistic }

    [Flags]
    public enum AreaAlignmentOrientations { None = 0, Vertical = 1, Horizontal = 2, All = Vertical | Horizontal }

    public enum ScrollType { SmallIncrement, SmallDecrement, LargeIncrement, LargeDecrement }

    public enum ChartImageFormat { Png }

    public enum ChartElementType { Nothing, PlottingArea }
}
