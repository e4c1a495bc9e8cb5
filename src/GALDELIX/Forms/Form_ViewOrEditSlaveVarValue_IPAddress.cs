using System;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для просмотра и редактирования значения переменной типа IP-адрес ОУ
    /// </summary>
    internal partial class Form_ViewOrEditSlaveVarValue_IPAddress : Form, ISlaveVariableEditingControl
    {
        readonly bool m_viewOnly;
        readonly SlaveVar_IPAddress m_SlaveVar_Src;
        public object M_NewValueObj;
        public bool M_WriteNow;

        ASlaveVariable ISlaveVariableEditingControl.SlaveVar { get { return m_SlaveVar_Src; } }
        object ISlaveVariableEditingControl.M_NewValueObj { get { return M_NewValueObj; } }
        bool ISlaveVariableEditingControl.M_WriteNow { get { return M_WriteNow; } set { buttonWriteNow.Visible = value; } }

        public Form_ViewOrEditSlaveVarValue_IPAddress() { InitializeComponent(); }
        public Form_ViewOrEditSlaveVarValue_IPAddress(SlaveVar_IPAddress slaveVar, bool viewOnly) : this() { m_viewOnly = viewOnly; m_SlaveVar_Src = slaveVar; }

        void Form_Load(object sender, EventArgs e)
        {
            buttonCancel.Text = m_viewOnly ? "Закрыть" : "Отмена";
            this.Text = (m_viewOnly ? "Просмотр значения" : "Изменение значения") + string.Format(" '{0}'", m_SlaveVar_Src.Name);

            textBox1.Text = m_SlaveVar_Src.GetFormattedValue();
            textBox1.ReadOnly = m_viewOnly || !m_SlaveVar_Src.CanWrite;

            buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
            buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
        }

        void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            string fValue = textBox1.Text.Trim();
            object newValue;
            if (!m_SlaveVar_Src.TryLoadFormattedValueAndWriteToBuf(fValue, null, 0, out newValue))
            {
                MessageBox.Show(string.IsNullOrEmpty(m_SlaveVar_Src.DataFormatErrorStr) ? "Неверный формат значения" : m_SlaveVar_Src.DataFormatErrorStr);
            }
            else
            {
                M_NewValueObj = newValue;
                M_WriteNow = sender == buttonWriteNow;
                DialogResult = DialogResult.Yes;					// Записать в память
            }
        }
    }
}
