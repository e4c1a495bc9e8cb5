/*
 * Provides helper behaviour for the noise diagnostic form: it maps a speed value to a numbered
 * class, lets the user set a chart's Y-axis limits through a context menu, picks the diagnostic
 * folder and opens the alarm-flag and diagnostic dialogs. The context menu's Opening and Closed
 * handlers work as a pair. Opening stores the clicked chart in the menu's Tag and fills four text
 * boxes from the Y axes of the chart's first two areas. Closed reads those boxes back and applies
 * them to that same chart. Dispose releases the designer components before the base form is
 * disposed.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace GALDELIX.DataIO.SlaveDevices.UFG {   
    internal partial class Form_Diagnostic_Noise_Advanced : Form {

        /// <summary>
        /// Returns the 1-based index of the first table row whose inclusive bounds contain speed,
        /// or 0 when no row matches, as with NaN. Neighbouring rows share bounds and the loop stops
        /// at the first match, so 1.5 gives class 1 and 4.5 gives class 3.
        /// </summary>
        private int GetClassNumber(double speed) {
            int classNumber = 0;

            //                               -inf  1,5    1,5  4,4   4,4  10,2   10,2  21,8   21,8   inf

            double[,] VibrationClassTable = { {-10000,1.5}, {1.5,4.4f}, {4.4f,10.2f}, {10.2f,21.8f}, {21.8f,10000} };

            // Length counts all ten cells of the 5x2 table, so halving it gives the five rows.
            for (int i = 0; i < VibrationClassTable.Length/2; i++) {
                if (speed >= VibrationClassTable[i, 0] && speed <= VibrationClassTable[i, 1]) {
                    classNumber = i+1;
                    break;
                }
            }
            return classNumber;
        }

        /// <summary>
        /// Обработка события при открытии контекстного меню, которе вызывается для графика сужу-спектра вибророста
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            if (cms != null) {
                bool enX1 = false, enX2 = false;
                Chart chartCMax = cms.SourceControl as Chart;
                // Closed reads the chart back from Tag, so this assignment is what links the two
                // handlers.
                cms.Tag = chartCMax;
                if (chartCMax != null) {
                    enX1 = chartCMax.ChartAreas.Count >= 1; 
                    enX2 = chartCMax.ChartAreas.Count >= 2;
                    if(enX1) {
                        var curMax = chartCMax.ChartAreas[0].AxisY.Maximum;
                        var curMin = chartCMax.ChartAreas[0].AxisY.Minimum;
                        // NaN means automatic scaling and is shown as the "Авто" text; other
                        // values use invariant round-trip "R" formatting so Closed can parse back
                        // the same double.
                        toolStripTextBox1.Text = Double.IsNaN(curMax) ? "Авто" : curMax.ToString("R", NumberFormatInfo.InvariantInfo);
                        toolStripTextBox2.Text = Double.IsNaN(curMin) ? "Авто" : curMin.ToString("R", NumberFormatInfo.InvariantInfo);
                    }
                    if(enX2) {
                        var curMax = chartCMax.ChartAreas[1].AxisY.Maximum;
                        var curMin = chartCMax.ChartAreas[1].AxisY.Minimum;
                        toolStripTextBox3.Text = Double.IsNaN(curMax) ? "Авто" : curMax.ToString("R", NumberFormatInfo.InvariantInfo);
                        toolStripTextBox4.Text = Double.IsNaN(curMin) ? "Авто" : curMin.ToString("R", NumberFormatInfo.InvariantInfo);
                    }
                }
                // Each pair of items is hidden when the chart lacks that area, so a chart with a
                // single area shows only the first pair.
                осьОрдинатМаксимумToolStripMenuItem.Visible = enX1;
                ToolStripMenuItem_YMin.Visible = enX1;
                toolStripMenuItem1.Visible = enX2;
                toolStripMenuItem2.Visible = enX2;
            }
        }



        /// <summary>
        /// Обработка события при закрытии контекстного меню, которе вызывается для графика сужу-спектра вибророста
        /// </summary>
        private void contextMenuStrip1_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            if (cms != null) {
                Chart chartCMax = cms.Tag as Chart;
                if (chartCMax != null && chartCMax.ChartAreas.Count >= 1) {
                    double maximum = Double.NaN;
                    double minimum = Double.NaN;
                    double dataOutDouble;
                    var maxString = toolStripTextBox1.Text;
                    var minString = toolStripTextBox2.Text;
                    // Commas become dots, so both "12,5" and "12.5" parse as 12.5; empty or
                    // unparsable text such as "Авто" leaves NaN, which returns that limit to
                    // automatic scaling.
                    if (!String.IsNullOrEmpty(maxString) && Double.TryParse(maxString.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dataOutDouble)) {
                        maximum = dataOutDouble;
                    }
                    if (!String.IsNullOrEmpty(minString) && Double.TryParse(minString.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dataOutDouble)) {
                        minimum = dataOutDouble;
                    }
                    // Limits are applied when either one is automatic or the maximum exceeds the
                    // minimum; for example, max 5 with min 10 is dropped and the axis keeps its
                    // previous limits.
                    if (Double.IsNaN(maximum) || Double.IsNaN(minimum) || maximum > minimum) {
                        chartCMax.ChartAreas[0].AxisY.Maximum = maximum;
                        chartCMax.ChartAreas[0].AxisY.Minimum = minimum;
                    }
                }
                // The second area follows the same rule using the third and fourth text boxes.
                if (chartCMax != null && chartCMax.ChartAreas.Count >= 2) {
                    double maximum = Double.NaN;
                    double minimum = Double.NaN;
                    double dataOutDouble;
                    var maxString = toolStripTextBox3.Text;
                    var minString = toolStripTextBox4.Text;
                    if (!String.IsNullOrEmpty(maxString) && Double.TryParse(maxString.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dataOutDouble)) {
                        maximum = dataOutDouble;
                    }
                    if (!String.IsNullOrEmpty(minString) && Double.TryParse(minString.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dataOutDouble)) {
                        minimum = dataOutDouble;
                    }
                    if (Double.IsNaN(maximum) || Double.IsNaN(minimum) || maximum > minimum) {
                        chartCMax.ChartAreas[1].AxisY.Maximum = maximum;
                        chartCMax.ChartAreas[1].AxisY.Minimum = minimum;
                    }
                }
            }
        }

        private void button_Path_Click(object sender, EventArgs e) {
            // The dialog opens at the current path, and a cancelled dialog leaves DiagnosticPath
            // unchanged.
            folderBrowserDialog_CreateDiagnostic.SelectedPath = DiagnosticPath;
            if (folderBrowserDialog_CreateDiagnostic.ShowDialog() == DialogResult.OK) {
                DiagnosticPath = folderBrowserDialog_CreateDiagnostic.SelectedPath;
            }
        }

        private void label_AlarmFlags_Click(object sender, EventArgs e) {
            // The flags dialog opens only when at least one alarm bit is set and a device
            // reference exists.
            if(m_AlarmFlags != 0 && m_ispSlaveDeviceRef != null &&  m_ispSlaveDeviceRef != null) {
                IUfgDiagnosticData ufgDev = m_ispSlaveDeviceRef;
                // The raw flag value is shown against the device's vis_AlarmCodeFlagsImpl, and the
                // modal form is disposed once it closes.
                var formFlags = new GALDELIX.Forms.Form_ShowFlagsOfAlarmsWarnings("Регистр тревог", m_AlarmFlags, ufgDev.vis_AlarmCodeFlagsImpl);
                formFlags.ShowDialog();
                formFlags.Dispose();
            }
        }

        private void button1_Click_1(object sender, EventArgs e) {
            GALDELIX.Forms.Devices.UFG.Diag_Std f = new GALDELIX.Forms.Devices.UFG.Diag_Std(false);
            f.ShowDialog();
        }

        protected override void Dispose(bool disposing) {
            // Designer components are released only on explicit disposal; the base disposal runs
            // in both cases.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
