/*
 * Shows a 32-bit alarm or warning register as a checked list. The constructor keeps the value and
 * the bit names and puts the value in hex on a label. Load then adds one item per named bit,
 * checked when that bit is set.
 */
using System;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Окно просмотра флагов регистра тревог (предупреждений): список названий битов,
    /// установленные биты отмечены
    /// </summary>
    public partial class Form_ShowFlagsOfAlarmsWarnings : Form
    {
        private readonly uint m_FlagsValue;
        private readonly string[] m_FlagsNames;

        public Form_ShowFlagsOfAlarmsWarnings(string _caption, uint _flagsValue, string[] _flagsNames)
        {
            InitializeComponent();
            m_FlagsValue = _flagsValue;
            // A null names array is treated as empty, so Load shows no items.
            m_FlagsNames = _flagsNames ?? new string[0];
            this.Text = _caption;
            label_Value.Text = String.Format("{0}: 0x{1:X8}", _caption, _flagsValue);
        }

        private void Form_ShowFlagsOfAlarmsWarnings_Load(object sender, EventArgs e)
        {
            checkedListBox_Flags.Items.Clear();
            // Биты без названия не показываются
            for (int i = 0; i < m_FlagsNames.Length && i < 32; i++)
            {
                if (!String.IsNullOrEmpty(m_FlagsNames[i]))
                {
                    // Name i stands for bit i; for value 0x5, names 0 and 2 come out checked.
                    checkedListBox_Flags.Items.Add(m_FlagsNames[i], (m_FlagsValue & (1u << i)) != 0);
                }
            }
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
