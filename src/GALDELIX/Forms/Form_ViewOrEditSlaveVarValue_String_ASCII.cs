using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для просмотра и редактирования значения строковой переменной ОУ
    /// </summary>
    internal class Form_ViewOrEditSlaveVarValue_String_ASCII : Form_ViewOrEditSlaveVarValue_Text
    {
        public Form_ViewOrEditSlaveVarValue_String_ASCII(SlaveVar_String_ACSII slaveVar, bool viewOnly) : base(slaveVar, viewOnly) { }

        protected override bool IsString { get { return true; } }
    }
}
