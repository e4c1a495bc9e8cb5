/*
 * Edits one named bit of a flags variable through a single check box. The constructor finds the
 * bit. Load shows the bit's name and current state, and allows editing only when the variable is
 * writable and the form is not view-only. Either write button rebuilds the whole value with just
 * that bit changed and sets DialogResult to Yes. The caller then reads the new value, and which
 * button was used, through ISlaveVariableEditingControl.
 */
using System;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для просмотра и редактирования переменной ОУ с единственным именованным флагом (ВКЛ/ОТКЛ)
    /// </summary>
    internal partial class Form_ViewOrEditSlaveVarValue_SingleFlag : Form, ISlaveVariableEditingControl
    {
        readonly bool m_viewOnly;
        readonly SlaveVar_Flags m_SlaveVar_Src;
        /// <summary>
        /// Номер бита единственного именованного флага
        /// </summary>
        readonly int m_FlagIdx = -1;
        public object M_NewValueObj;
        public bool M_WriteNow;

        ASlaveVariable ISlaveVariableEditingControl.SlaveVar { get { return m_SlaveVar_Src; } }
        object ISlaveVariableEditingControl.M_NewValueObj { get { return M_NewValueObj; } }
        /// <summary>
        /// The setter only shows or hides the immediate-write button; M_WriteNow itself is set by
        /// the click handler.
        /// </summary>
        bool ISlaveVariableEditingControl.M_WriteNow { get { return M_WriteNow; } set { buttonWriteNow.Visible = value; } }

        public Form_ViewOrEditSlaveVarValue_SingleFlag() { InitializeComponent(); }
        public Form_ViewOrEditSlaveVarValue_SingleFlag(SlaveVar_Flags slaveVar, bool viewOnly) : this()
        {
            m_viewOnly = viewOnly;
            m_SlaveVar_Src = slaveVar;
            // When several entries have names, the highest index wins, since each match overwrites
            // m_FlagIdx.
            for (int i = 0; i < slaveVar.FlagValuesArray.Length; i++)
            {
                if (!string.IsNullOrEmpty(slaveVar.FlagValuesArray[i]))
                    m_FlagIdx = i;
            }
        }

        void Form_Load(object sender, EventArgs e)
        {
            buttonCancel.Text = m_viewOnly ? "Закрыть" : "Отмена";
            this.Text = (m_viewOnly ? "Просмотр значения" : "Изменение значения") + string.Format(" '{0}'", m_SlaveVar_Src.Name);

            checkBox1.Text = m_SlaveVar_Src.FlagValuesArray[m_FlagIdx];
            checkBox1.Checked = (m_SlaveVar_Src.VariableValue & (1UL << m_FlagIdx)) != 0;
            checkBox1.AutoCheck = m_SlaveVar_Src.CanWrite && !m_viewOnly;

            buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
            buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
        }

        void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            // Остальные биты значения сохраняются
            ulong newVarVal = m_SlaveVar_Src.VariableValue & ~(1UL << m_FlagIdx);
            if (checkBox1.Checked)
                newVarVal |= (1UL << m_FlagIdx);
            M_NewValueObj = newVarVal;
            // Both buttons share this handler, so the sender decides between writing now and
            // writing later.
            M_WriteNow = sender == buttonWriteNow;
            DialogResult = DialogResult.Yes;					// Записать в память
        }
    }
}
