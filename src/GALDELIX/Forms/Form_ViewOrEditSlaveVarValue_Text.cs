/*
 * Base dialog for variables whose value is entered as text. Load fills the text box from the
 * variable's formatted value and sets the label, the length limit and the read-only state. A write
 * button validates the text and, on success, stores the parsed value and sets DialogResult to Yes.
 * Subclasses steer it only through IsNumeric, IsString and ValueFromParsed. Numeric variables get
 * a unit label and a range check, strings keep their spaces and a length cap, and a subclass may
 * replace the parsed value.
 */
using System;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма для просмотра и редактирования значения переменной ОУ, вводимого текстом
    /// (общая часть окон числовых, строковых переменных и IP-адресов)
    /// </summary>
    internal partial class Form_ViewOrEditSlaveVarValue_Text : Form, ISlaveVariableEditingControl
    {
        readonly bool m_viewOnly;
        readonly ASlaveVariable m_SlaveVar_Src;
        public object M_NewValueObj;
        public bool M_WriteNow;

        ASlaveVariable ISlaveVariableEditingControl.SlaveVar { get { return m_SlaveVar_Src; } }
        object ISlaveVariableEditingControl.M_NewValueObj { get { return M_NewValueObj; } }
        /// <summary>
        /// The setter only shows or hides the immediate-write button; M_WriteNow itself is set by
        /// the click handler.
        /// </summary>
        bool ISlaveVariableEditingControl.M_WriteNow { get { return M_WriteNow; } set { buttonWriteNow.Visible = value; } }

        public Form_ViewOrEditSlaveVarValue_Text() { InitializeComponent(); }
        /// <summary>
        /// Protected, so callers create the typed subclasses; the parameterless constructor only
        /// builds the controls.
        /// </summary>
        protected Form_ViewOrEditSlaveVarValue_Text(ASlaveVariable slaveVar, bool viewOnly) : this() { m_viewOnly = viewOnly; m_SlaveVar_Src = slaveVar; }

        /// <summary>Числовое значение: единицы измерения в подписи и проверка диапазона.</summary>
        protected virtual bool IsNumeric { get { return false; } }

        /// <summary>Строка: берётся как введена (без обрезки пробелов), длина - по размеру переменной.</summary>
        protected virtual bool IsString { get { return false; } }

        /// <summary>Новое значение из разобранного переменной.</summary>
        protected virtual object ValueFromParsed(object newValue) { return newValue; }

        void Form_Load(object sender, EventArgs e)
        {
            buttonCancel.Text = m_viewOnly ? "Закрыть" : "Отмена";
            this.Text = (m_viewOnly ? "Просмотр значения" : "Изменение значения") + string.Format(" '{0}'", m_SlaveVar_Src.Name);

            if (IsNumeric)
                label1.Text = string.IsNullOrEmpty(m_SlaveVar_Src.MeasUnitStr) ? "Значение" : "Значение, " + m_SlaveVar_Src.MeasUnitStr;
            textBox1.Text = m_SlaveVar_Src.GetFormattedValue();
            if (IsString)
                textBox1.MaxLength = (int)m_SlaveVar_Src.DataSize;
            // Read-only when the form is view-only or the variable cannot be written, matching the
            // disabled write buttons.
            textBox1.ReadOnly = m_viewOnly || !m_SlaveVar_Src.CanWrite;

            buttonWriteNow.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
            buttonWriteAfter.Enabled = m_SlaveVar_Src.CanWrite && !m_viewOnly;
        }

        void buttonWriteAfter_Click(object sender, EventArgs e)
        {
            string fValue = IsString ? textBox1.Text : textBox1.Text.Trim();
            object newValue;
            // The range check runs first, so an out-of-range number reports the limits instead of
            // a format error; parsing is reached only after the check passes.
            if (IsNumeric && !m_SlaveVar_Src.CheckMinMaxDiap(fValue))
            {
                MessageBox.Show(string.Format("Значение вне диапазона: {0} ... {1}", m_SlaveVar_Src.MinimumValueStr, m_SlaveVar_Src.MaximumValueStr));
            }
            else if (!m_SlaveVar_Src.TryLoadFormattedValueAndWriteToBuf(fValue, null, 0, out newValue))
            {
                MessageBox.Show(string.IsNullOrEmpty(m_SlaveVar_Src.DataFormatErrorStr) ? "Неверный формат значения" : m_SlaveVar_Src.DataFormatErrorStr);
            }
            else
            {
                // The base ValueFromParsed returns the parsed object unchanged; a subclass may
                // substitute its own.
                M_NewValueObj = ValueFromParsed(newValue);
                M_WriteNow = sender == buttonWriteNow;
                DialogResult = DialogResult.Yes;					// Записать в память
            }
        }
    }
}
