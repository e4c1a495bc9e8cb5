using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для просмотра и редактирования значения переменной типа IP-адрес ОУ
    /// </summary>
    internal class Form_ViewOrEditSlaveVarValue_IPAddress : Form_ViewOrEditSlaveVarValue_Text
    {
        public Form_ViewOrEditSlaveVarValue_IPAddress(SlaveVar_IPAddress slaveVar, bool viewOnly) : base(slaveVar, viewOnly) { }
    }
}
