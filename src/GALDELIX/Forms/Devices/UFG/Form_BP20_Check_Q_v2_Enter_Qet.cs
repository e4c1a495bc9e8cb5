using System;
using System.Windows.Forms;

namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Ввод эталонного расхода точки поверки и относительной погрешности эталона
    /// </summary>
    public partial class Form_BP20_Check_Q_v2_Enter_Qet : Form
    {
        /// <summary>
        /// Расход по эталону, м3/ч
        /// </summary>
        public double _Qet = Double.NaN;
        /// <summary>
        /// Относительная погрешность эталона, %
        /// </summary>
        public double _RatioErrorP;

        public Form_BP20_Check_Q_v2_Enter_Qet(decimal _ratioErrorP)
        {
            InitializeComponent();
            numericUpDown_RatioErrorP.Value = Math.Max(numericUpDown_RatioErrorP.Minimum, Math.Min(numericUpDown_RatioErrorP.Maximum, _ratioErrorP));
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            _Qet = (double)numericUpDown_Qet.Value;
            _RatioErrorP = (double)numericUpDown_RatioErrorP.Value;
            DialogResult = DialogResult.OK;
        }
    }
}
