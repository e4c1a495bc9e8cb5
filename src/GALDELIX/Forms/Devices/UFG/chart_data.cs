/*
 * Plain data holder for one point of a report chart. Its class, value and label travel together
 * with the axis range, tick interval and strip placement, so one object carries both the point and
 * the scale it is drawn on.
 */
namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Точка графика отчёта: класс, значение, подпись и шкала графика окна с его полосами.
    /// </summary>
    public class chart_data
    {
        public int Class { get; set; }
        public double Value { get; set; }
        public string Name { get; set; }
        public double AxisMaximum { get; set; }
        public double AxisMinimum { get; set; }
        public double AxisInterval { get; set; }
        /// <summary>
        /// Only strip 0 has a width; strip 1 is given by its offset alone.
        /// </summary>
        public double Strip1_Offset { get; set; }
        public double Strip0_Offset { get; set; }
        public double Strip0_Width { get; set; }

        public chart_data(int _Class, double _Value, string _Name, double _AxisMaximum, double _AxisMinimum, double _AxisInterval, double _Strip1_Offset, double _Strip0_Offset, double _Strip0_Width)
        {
            Class = _Class;
            Value = _Value;
            Name = _Name;
            AxisMaximum = _AxisMaximum;
            AxisMinimum = _AxisMinimum;
            AxisInterval = _AxisInterval;
            Strip1_Offset = _Strip1_Offset;
            Strip0_Offset = _Strip0_Offset;
            Strip0_Width = _Strip0_Width;
        }
    }
}
