/*
 * Dialog that accepts a serial number only when the trimmed text matches a fixed digit-group
 * pattern. The OK handler validates the text and closes with DialogResult.OK, and the caller then
 * reads the accepted number from SerialNumberChecked.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace SWL2
{
    /// <summary>
    /// Ввод серийного номера копии программы; принимается номер вида NN.NNNN.NNNNN.NNN.NNNNN.
    /// </summary>
    internal partial class Form_EnterAndCheckSN : Form
    {
        /// <summary>
        /// For example, "12.3456.78901.234.56789" matches. The anchors reject any extra leading or
        /// trailing characters.
        /// </summary>
        private static readonly Regex S_SerialNumberFormat = new Regex(@"^\d{2}\.\d{4}\.\d{5}\.\d{3}\.\d{5}$");

        public string SerialNumberChecked { get; private set; }

        public Form_EnterAndCheckSN()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string sn = textBox_SN.Text.Trim();
            if (!S_SerialNumberFormat.IsMatch(sn))
            {
                MessageBox.Show("Серийный номер задан неверно. Формат: NN.NNNN.NNNNN.NNN.NNNNN", "Внимание!",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The OK button has no DialogResult of its own, so returning without setting one
                // keeps the dialog open for another try.
                return;
            }
            SerialNumberChecked = sn;
            DialogResult = DialogResult.OK;
        }
    }
}
