namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Уставка диагностической величины: значение, границы тревоги (MinY/MaxY) и предупреждения
    /// (MinG/MaxG). Граница NaN не проверяется.
    /// </summary>
    public class SetPoint
    {
        public SetPointName Name;
        public double Value;
        public double MinY;
        public double MinG;
        public double MaxG;
        public double MaxY;

        public SetPoint(SetPointName _Name, double _Value, double _MinY, double _MinG, double _MaxG, double _MaxY)
        {
            Name = _Name;
            Value = _Value;
            MinY = _MinY;
            MinG = _MinG;
            MaxG = _MaxG;
            MaxY = _MaxY;
        }

        /// <summary>
        /// Тревога проверяется раньше предупреждения; значение NaN - не определено.
        /// </summary>
        public StateOfValueEnum GetState()
        {
            if (double.IsNaN(Value))
                return StateOfValueEnum.Undefined;
            if ((!double.IsNaN(MinY) && Value < MinY) || (!double.IsNaN(MaxY) && Value > MaxY))
                return StateOfValueEnum.Alarm;
            if ((!double.IsNaN(MinG) && Value < MinG) || (!double.IsNaN(MaxG) && Value > MaxG))
                return StateOfValueEnum.Warning;
            return StateOfValueEnum.OK;
        }
    }
}
