using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для просмотра и редактирования значения целочисленной переменной ОУ
    /// </summary>
    internal class Form_ViewOrEditSlaveVarValue_Integer : Form_ViewOrEditSlaveVarValue_Text
    {
        readonly SlaveVar_Integer m_SlaveVar_Src;

        public Form_ViewOrEditSlaveVarValue_Integer(SlaveVar_Integer slaveVar, bool viewOnly) : base(slaveVar, viewOnly) { m_SlaveVar_Src = slaveVar; }

        protected override bool IsNumeric { get { return true; } }

        protected override object ValueFromParsed(object newValue)
        {
            // Для BCD разбор значение не возвращает: берём подготовленное к записи и раскодируем
            if (newValue == null)
            {
                newValue = (m_SlaveVar_Src.ValueType == SlaveVar_Integer.ValueTypes.Bcd8)
                    ? (object)BCDConverter.BCDToByte((byte)m_SlaveVar_Src.LastToWriteValueRaw)
                    : (object)BCDConverter.BCDToUInt16((ushort)m_SlaveVar_Src.LastToWriteValueRaw);
            }
            return newValue;
        }
    }
}
