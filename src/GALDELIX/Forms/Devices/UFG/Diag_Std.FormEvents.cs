/*
 * Event handlers for the compact self-diagnostics form. Load and closing both reset the shared
 * state: the ReferenceCurrent collection, the Reference and Current counters, and the grid rows.
 * Printing fills the Chart_Image slots with this form's charts, then shows a report dialog. Help
 * opens a bundled MHT page.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GALDELIX.DataIO.SlaveDevices.UFG;

namespace GALDELIX.Forms.Devices.UFG {
    /// <summary>
    /// Основная форма отображения самодиагностики УФГ (компактный вариант)
    /// </summary>
    public partial class Diag_Std : Form {
        #region Обработчики событий
        private void button_Print_Click(object sender, EventArgs e) {
            try {
                // The slots are filled before the report is created, so the dialog opens with
                // these charts already stored.
                Chart_Image[0] = this.chart1;
                Chart_Image[1] = this.chart2;


                Chart_Image[2] = this.chart3;
                Chart_Image[3] = this.chart1;
                Chart_Image[4] = this.chart4;

                Diag_Report MyReport = new Diag_Report();
                MyReport.ShowDialog();
            } catch {

            }
        }
        private void Diag_Std_FormClosing(object sender, FormClosingEventArgs e) {
            try {
                // Each item is closed before the list is cleared. Any exception is swallowed, so
                // closing goes ahead even if one fails.
                foreach (var tmp in ReferenceCurrent)
                    tmp.Close();
                ReferenceCurrent.Clear();
                Reference = 0; Current = 0;
                dataGridView_DiagData.Rows.Clear();
                e.Cancel = false;
            } catch {

            }
        }
        private void Diag_Std_Load(object sender, EventArgs e) {
            this.dataGridView_DiagData.Rows.Clear();
            ReferenceCurrent.Clear();
            Reference = 0; Current = 0;
        }
        private void Diag_Std_HelpRequested(object sender, HelpEventArgs hlpevent) {
            // Marking the event handled keeps it from passing on to parent controls.
            hlpevent.Handled = true;
            // The path is built from the folder of the running assembly. If the file is missing,
            // nothing is shown.
            string filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Help\\UFG", "UFG-BP20 - Самодиагностика.mht");
            if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath)) {
                FormViewMHT form = new FormViewMHT("Самодиагностика", filePath); form.ShowDialog(); form.Dispose();
            }
        }
        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
