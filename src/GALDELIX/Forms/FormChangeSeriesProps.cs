/*
 * Edits one chart series' legend text, color, line width and dash style. The constructor copies
 * the series' current values into the controls, and the OK handler writes all of them back to the
 * series and repaints the chart, so nothing changes before OK.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Окно настройки вида серии тренда: подпись в легенде, цвет, толщина и стиль линии.
    /// </summary>
    internal partial class FormChangeSeriesProps : Form
    {
        private readonly Chart m_Chart;
        private readonly Series m_Series;

        internal FormChangeSeriesProps(Chart _Chart, Series _Series)
        {
            this.InitializeComponent();
            this.m_Chart = _Chart;
            this.m_Series = _Series;
            //
            // NotSet (индекс 0) не предлагается, как и в контекстном меню графика.
            String[] v_StyleNames = Enum.GetNames(typeof(ChartDashStyle));
            for (int v_NamesIndex = 1; v_NamesIndex < v_StyleNames.Length; v_NamesIndex++)
            { this.comboBox_DashStyle.Items.Add(v_StyleNames[v_NamesIndex]); }
            //
            this.textBox_LegendText.Text = _Series.LegendText;
            this.button_Color.BackColor = _Series.Color;
            // Clamped because assigning a NumericUpDown value outside Minimum..Maximum throws; for
            // example, with a range of 1..10 a border width of 15 would show as 10.
            this.numericUpDown_Width.Value = Math.Max(this.numericUpDown_Width.Minimum, Math.Min(this.numericUpDown_Width.Maximum, _Series.BorderWidth));
            // The items are enum names, so the style is matched by its string. A NotSet style has
            // no item, so nothing is selected.
            this.comboBox_DashStyle.SelectedItem = _Series.BorderDashStyle.ToString();
        }

        private void button_Color_Click(object sender, EventArgs e)
        {
            this.colorDialog1.Color = this.button_Color.BackColor;
            if (this.colorDialog1.ShowDialog(this) == DialogResult.OK)
            { this.button_Color.BackColor = this.colorDialog1.Color; }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            ChartDashStyle v_DashStyle;
            this.m_Series.LegendText = this.textBox_LegendText.Text;
            this.m_Series.Color = this.button_Color.BackColor;
            this.m_Series.BorderWidth = (int)this.numericUpDown_Width.Value;
            // With nothing selected the series keeps its current dash style; otherwise the item's
            // name is parsed back to the enum value.
            if (this.comboBox_DashStyle.SelectedItem != null && Enum.TryParse(this.comboBox_DashStyle.SelectedItem.ToString(), out v_DashStyle))
            { this.m_Series.BorderDashStyle = v_DashStyle; }
            this.m_Chart.Invalidate();
        }
    }
}
