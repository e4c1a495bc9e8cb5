namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Одна строка UfgDiagDataContainer: значение и его оценка.
    /// </summary>
    public class SingleValueProperties
    {
        public double Value;
        public StateOfValueEnum StateOfValue;
        /// <summary>
        /// Строка задана уставкой с флагом (виртуальный диагностический параметр).
        /// </summary>
        public bool IsVirtual;

        public SingleValueProperties(double _Value, StateOfValueEnum _StateOfValue, bool _IsVirtual)
        {
            Value = _Value;
            StateOfValue = _StateOfValue;
            IsVirtual = _IsVirtual;
        }
    }
}
