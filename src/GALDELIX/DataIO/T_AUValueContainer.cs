/*
 * Holds the UI thread's copy of an auto-updated variable's state. UpdateFrom copies all five
 * fields from a source and reports whether any of them differed, so the caller can redraw only on
 * change.
 */
namespace GALDELIX.DataIO
{
    /// <summary>
    /// Копия значения автообновляемой переменной для потока интерфейса.
    /// </summary>
    internal class T_AUValueContainer
    {
        public bool UpdateEnabled;
        public long Last_BeginUpdateMS;
        public long Last_UpdatedMS;
        public string FormattedValue;
        public Convert8BytesBlock Value_RAW;

        public T_AUValueContainer()
        {
        }

        public T_AUValueContainer(T_AUValueContainer _src)
        {
            // The bool from UpdateFrom is ignored here. The copy starts from default fields and
            // takes every value from the source.
            UpdateFrom(_src);
        }

        /// <summary>
        /// Копирует значения источника; true - если что-то изменилось.
        /// </summary>
        public bool UpdateFrom(T_AUValueContainer _src)
        {
            // Value_RAW is compared only through QWord0. The strings compare by value, because
            // string "!=" compares content.
            bool changed = (UpdateEnabled != _src.UpdateEnabled) || (Last_BeginUpdateMS != _src.Last_BeginUpdateMS)
                || (Last_UpdatedMS != _src.Last_UpdatedMS) || (FormattedValue != _src.FormattedValue)
                || (Value_RAW.QWord0 != _src.Value_RAW.QWord0);
            UpdateEnabled = _src.UpdateEnabled;
            Last_BeginUpdateMS = _src.Last_BeginUpdateMS;
            Last_UpdatedMS = _src.Last_UpdatedMS;
            FormattedValue = _src.FormattedValue;
            Value_RAW = _src.Value_RAW;
            return changed;
        }
    }
}
