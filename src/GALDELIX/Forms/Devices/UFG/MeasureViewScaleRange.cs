namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Участок шкалы отображения величины: от From до To, включены ли его границы, и цвет (ARGB)
    /// полосы, которой участок закрашивается на оси графика.
    /// </summary>
    public class MeasureViewScaleRange
    {
        public readonly double From;
        public readonly double To;
        public readonly bool FromIncluded;
        public readonly bool ToIncluded;
        public readonly int ColorArgb;

        public MeasureViewScaleRange(double _From, double _To, bool _FromIncluded, bool _ToIncluded, int _ColorArgb)
        {
            From = _From;
            To = _To;
            FromIncluded = _FromIncluded;
            ToIncluded = _ToIncluded;
            ColorArgb = _ColorArgb;
        }
    }
}
