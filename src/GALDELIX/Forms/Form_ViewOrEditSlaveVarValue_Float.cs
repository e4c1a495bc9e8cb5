using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для просмотра и редактирования значения переменной с плавающей точкой ОУ
    /// </summary>
    internal class Form_ViewOrEditSlaveVarValue_Float : Form_ViewOrEditSlaveVarValue_Text
    {
        public Form_ViewOrEditSlaveVarValue_Float(SlaveVar_Float slaveVar, bool viewOnly) : base(slaveVar, viewOnly) { }

        protected override bool IsNumeric { get { return true; } }
    }
}
