using System;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Окно выбора ширины окна времени трендов (часы и минуты; 0 - "от запуска").
    /// </summary>
    internal partial class Form_ChangeTrendsWindowTime : Form
    {
        private TimeSpan m_NewWindowTime;

        /// <summary>
        /// Выбранное окно времени (действительно после закрытия с DialogResult.OK).
        /// </summary>
        internal TimeSpan NewWindowTime { get { return m_NewWindowTime; } }

        internal Form_ChangeTrendsWindowTime(TimeSpan _CurWindowTime)
        {
            this.InitializeComponent();
            this.m_NewWindowTime = _CurWindowTime;
            this.numericUpDown_Hours.Value = Math.Min(this.numericUpDown_Hours.Maximum, (decimal)Math.Floor(_CurWindowTime.TotalHours));
            this.numericUpDown_Minutes.Value = _CurWindowTime.Minutes;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            this.m_NewWindowTime = new TimeSpan((int)this.numericUpDown_Hours.Value, (int)this.numericUpDown_Minutes.Value, 0);
        }
    }
}
