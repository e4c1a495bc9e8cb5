/*
 * Loads diagnostic database files into a form-wide stack, lists them in a summary grid, and
 * enables the charts, set point tabs and print controls for them. The Open handler appends a
 * DiagDB to the static ReferenceCurrent list and checks it against the first entry and the
 * Reference and Current counters. It then adds a matching grid row and calls the standard or
 * extended refresh routine. The Close handler undoes only the newest entry, so list order, grid
 * row order and the counters must move together. Helper methods turn a DiagDB_Type into text, a
 * flow speed into a class number and a set point into a status colour.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using GALDELIX.DataIO.SlaveDevices.UFG;
using System.ComponentModel;

#endregion

namespace GALDELIX.Forms.Devices.UFG
{
    public partial class Diag_Std : Form
    {
        public static string Header_Chart1;
        public static string Header_Chart2;
        public static string Header_Chart3;
        public static string Header_Chart4;
        public static string Header_Chart5;
        /// <summary>
        /// Set only by the constructor; the Open handler uses it to offer either standard (.uds) or
        /// extended (.ude) files in the dialog.
        /// </summary>
        bool RunStandartType;

        /// <summary>
        /// Status colours returned by GetColorBySetPoint. Green means the value is inside all
        /// limits and gray means the value is NaN.
        /// </summary>
        Color S_Color_Normal         = Color.Green;
        Color S_Color_Warning        = Color.Yellow;
        Color S_Color_Alarm          = Color.Red;
        Color S_Color_NotAvailable   = Color.Gray;

        /// <summary>
        /// Static, so the loaded files are shared by every instance of the form and outlive it.
        /// Entries stay in load order: index 0 is the file every later one is compared with. The
        /// last entry is the one Close removes, and it matches the last row of
        /// dataGridView_DiagData.
        /// </summary>
        public static List<GALDELIX.DataIO.SlaveDevices.UFG.DiagDB> ReferenceCurrent = new List<GALDELIX.DataIO.SlaveDevices.UFG.DiagDB>();
        /// <summary>
        /// Counts of loaded reference and current files. The Open handler keeps them at no more
        /// than 1 and 5, and Close decrements whichever kind the removed entry was.
        /// </summary>
        public static int Reference;
        public static int Current;

        private IContainer components;
        private StatusStrip statusStrip1;
        private TableLayoutPanel tableLayoutPanel_Main;
        private GroupBox groupBox_DiagData;
        private Button buttonClose;
        private Button buttonOpen;
        private DataGridView dataGridView_DiagData;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column2;
        private TableLayoutPanel tableLayoutPanel2;
        public System.Windows.Forms.DataVisualization.Charting.Chart chart2;
        public System.Windows.Forms.DataVisualization.Charting.Chart chart1;
        private TableLayoutPanel tableLayoutPanel3;
        public System.Windows.Forms.DataVisualization.Charting.Chart chart4;
        public System.Windows.Forms.DataVisualization.Charting.Chart chart3;
        private TableLayoutPanel tableLayoutPanel4;
        public System.Windows.Forms.DataVisualization.Charting.Chart chart5;
        private TableLayoutPanel tableLayoutPanel5;
        private GroupBox groupBox_Print;
        private Button button_Print;
        private GroupBox groupBox_Class;
        private DataGridView dataGridView_Class;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private TableLayoutPanel tableLayoutPanel6;
        private GroupBox groupBox_NS;
        private DataGridView dataGridView_NS;
        private GroupBox groupBox_SetPoint;
        private DataGridView dataGridView_SetPoint_Symmetry;
        private ToolStripStatusLabel toolStripStatusLabel1;
        public GroupBox groupBox_Chart2;
        public GroupBox groupBox_Chart1;
        public GroupBox groupBox_Chart4;
        public GroupBox groupBox_Chart3;
        public GroupBox groupBox_Chart5;
        private TabControl tabControl_SetPoint;
        private TabPage tabPage_All;
        private TabPage tabPage_Symmetry;
        private TabPage tabPage_Profile;
        private TabPage tabPage_Turbulence;
        private TabPage tabPage_Sound;
        private TabPage tabPage_Speed;
        private TabPage tabPage_Voltage;
        private TabPage tabPage_Battary;
        private DataGridView dataGridView_SetPoint_All;
        private DataGridView dataGridView_SetPoint_Profile;
        private DataGridView dataGridView_SetPoint_Turbulence;
        private DataGridView dataGridView_SetPoint_Sound;
        private DataGridView dataGridView_SetPoint_Gas;
        private DataGridView dataGridView_SetPoint_Voltage;
        private DataGridView dataGridView_SetPoint_Battary;
        private TabPage tabPage_SignalNoise;
        private DataGridView dataGridView_SetPoint_SignalNoise;
        private TabPage tabPage_Temperature;
        private DataGridView dataGridView_SetPoint_Temperature;

        /// <summary>
        /// Stores the mode flag that the Open handler later reads to choose the file filter.
        /// </summary>
        public Diag_Std(bool RunStandartType)
        {
            this.RunStandartType = RunStandartType;
            InitializeComponent();
        }

        /// <summary>
        /// Collapses the four DiagDB_Type values to "Reference" or "Current"; any other value gives
        /// "None". Callers compare these exact strings, so changing the text changes their
        /// branches.
        /// </summary>
        public static string GetTypeRorC(DiagDB_Type type)
        {
            switch (type)
            {
                case DiagDB_Type.StandartReference:   return "Reference";
                case DiagDB_Type.ExtendedReference:   return "Reference";
                case DiagDB_Type.StandartCurrent:     return "Current";
                case DiagDB_Type.ExtendedCurrent:     return "Current";
                default:                              return "None";
            }
        }

        /// <summary>
        /// Same mapping along the other axis, to "Standart" or "Extended", spelled exactly as the
        /// comparisons in the click handlers expect.
        /// </summary>
        public static string GetTypeSorE(DiagDB_Type type)
        {
            switch (type)
            {
                case DiagDB_Type.StandartReference:   return "Standart";
                case DiagDB_Type.ExtendedReference:   return "Extended";
                case DiagDB_Type.StandartCurrent:     return "Standart";
                case DiagDB_Type.ExtendedCurrent:     return "Extended";
                default:                              return "None";
            }
        }

        /// <summary>
        /// Clears whatever the grid that raised the event just selected, so its rows never stay
        /// highlighted.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            (sender as DataGridView).ClearSelection();
        }

        /// <summary>
        /// Returns the 1-based index of the first speed band that holds the value, or 0 when none
        /// does (NaN, or beyond ±10000). Range.Length counts all ten cells, so halving it gives the
        /// five rows. Bounds are inclusive on both sides and the first match wins, so a shared
        /// boundary goes to the lower band. For example, speed 1.5 gives class 1, 5.0 gives class 3
        /// and 30.0 gives class 5.
        /// </summary>
        private int GetClassNumber(double speed)
        {
            int n = 0;
            double[,] Range = {{-10000.0, 1.5}, {1.5, 4.4f}, {4.4f, 10.2f}, {10.2f, 21.8f}, {21.8f, 10000.0} };

            for (int i = 0; i < Range.Length/2; i++)
            {
                if((speed >= Range[i, 0]) && (speed <= Range[i, 1]))
                {
                    n = i + 1;
                    break;
                }
            }
            return n;
        }

        /// <summary>
        /// Picks the colour from the set point's two pairs of limits, checking the Y pair before
        /// the G pair. A NaN limit is skipped, so that side is treated as unbounded.
        /// </summary>
        private Color GetColorBySetPoint(SetPoint sp)
        {
            double value = sp.Value;
            Color gColor = S_Color_NotAvailable;

            // A NaN reading has no status and stays gray.
            if(Double.IsNaN(value))
            {
                return (gColor);
            }

            if (sp != null)
            {
                // Example with MinY 5, MinG 10, MaxG 20 and MaxY 25: value 26 is red, 22 is yellow
                // and 15 is green.
                if ((!double.IsNaN(sp.MinY) && (value < sp.MinY)) || (!double.IsNaN(sp.MaxY) && (value > sp.MaxY)))
                {
                    gColor = S_Color_Alarm;
                }
                else if ((!double.IsNaN(sp.MinG) && (value < sp.MinG)) || (!double.IsNaN(sp.MaxG) && (value > sp.MaxG)))
                {
                    gColor = S_Color_Warning;
                }
                else
                {
                    gColor = S_Color_Normal;
                }
            }
            return (gColor);
        }
        /// <summary>
        /// Открытие файла для чтения данных.
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            // A failure after the append removes the new entry again and restores the counters,
            // unless its grid row was already added. The error is then shown.
            int listCount = -1, refBefore = Reference, curBefore = Current, rowCount = this.dataGridView_DiagData.Rows.Count;
            // Button states and the title are captured too, because the checks below change them
            // before the grid row is added.
            bool openEnabled = this.buttonOpen.Enabled, closeEnabled = this.buttonClose.Enabled;
            string textBefore = this.Text;
            try
            {
                // The filter offers only the file kind chosen at construction. Cancelling returns
                // while listCount is still -1, so the catch block has nothing to undo.
                OpenFileDialog OpenUds = new OpenFileDialog();

                if (RunStandartType)
                {
                    OpenUds.Filter = "UFG стандартная диагностика|*.uds";
                }
                else
                {
                    OpenUds.Filter = "UFG расширенная диагностика|*.ude";
                }
                
                OpenUds.FilterIndex = 1;
                OpenUds.FileName = "";
                OpenUds.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                if (OpenUds.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                
                // Recorded just before the append so the catch block can tell whether a new entry
                // exists to roll back.
                listCount = ReferenceCurrent.Count;
                ReferenceCurrent.Add(new DiagDB());
                
                // A file that DiagDB.Open rejects is dropped straight away, before any counter or
                // control changes.
                if (!ReferenceCurrent[ReferenceCurrent.Count - 1].Open(OpenUds.FileName))
                {
                    MessageBox.Show("Загруженный файл не является файлом диагностики.", "Внимание");
                    ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                    return;
                }

                // While no reference is loaded, a standard current file is refused; an extended
                // current file may still come first.
                if (Reference == 0 && GetTypeRorC(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Current" && GetTypeSorE(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Standart")
                {
                    MessageBox.Show("Первым нужно загрузить эталонный файл диагностики.", "Внимание");
                    ReferenceCurrent[ReferenceCurrent.Count - 1].Close();
                    ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                    return;                    
                }
                // Index 0 is the first loaded file. For the very first file it is the new entry
                // itself, so this check and the next one pass.
                if (GetTypeSorE(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) != GetTypeSorE(ReferenceCurrent[0].GetDBType()))
                {
                    MessageBox.Show("Загружаемый файл отличается от ранее загруженного файла диагностики.", "Внимание");
                    ReferenceCurrent[ReferenceCurrent.Count - 1].Close();
                    ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                    return;
                }
                // The serial number and device name, read as strings, must equal those of the
                // first file; string inequality compares text, not references.
                if (((string)ReferenceCurrent[ReferenceCurrent.Count - 1].ReadValue("Заводской номер", DiagDB_Field_Type.String) != (string)ReferenceCurrent[0].ReadValue("Заводской номер", DiagDB_Field_Type.String)) || ((string)ReferenceCurrent[ReferenceCurrent.Count - 1].ReadValue("Прибор", DiagDB_Field_Type.String) != (string)ReferenceCurrent[0].ReadValue("Прибор", DiagDB_Field_Type.String)))
                {
                    MessageBox.Show("Заводской номер или имя устройства загружаемого файла диагностики отличаются от первого загруженного файла.", "Внимание");
                    ReferenceCurrent[ReferenceCurrent.Count - 1].Close();
                    ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                    return;
                }
                // At most one reference and five current files are allowed. A counter rises only
                // after every earlier check has passed, so rejected files leave it unchanged.
                if (GetTypeRorC(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Reference")
                {
                    if (Reference == 1)
                    {
                        MessageBox.Show("Превышено максимальное кол-во загружаемых эталонных файлов.", "Внимание");
                        ReferenceCurrent[ReferenceCurrent.Count - 1].Close();
                        ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                        return;
                    }
                    else
                    {
                        Reference++;
                    }
                }
                else
                {
                    if (Current == 5)
                    {
                        MessageBox.Show("Превышено максимальное кол-во загружаемых текущих файлов.", "Внимание");
                        ReferenceCurrent[ReferenceCurrent.Count - 1].Close();
                        ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                        return;
                    }
                    else
                    {
                        Current++;
                    }
                }

                // An extended file allows no further loads. In standard mode Open is disabled at
                // six entries, one reference plus five current.
                if (GetTypeSorE(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Extended")
                {
                    this.buttonOpen.Enabled = false;
                    this.buttonClose.Enabled = true;
                }
                else
                {
                    if (ReferenceCurrent.Count > 0)
                    {
                        this.buttonClose.Enabled = true;
                    }
                    if (ReferenceCurrent.Count == 6)
                    {
                        this.buttonOpen.Enabled = false;
                    }
                }

                if (GetTypeSorE(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Standart")
                {
                    this.Text = "Диагностика ультразвукового расходомера (Сравнительная диагностика)";
                }
                else
                {
                    this.Text = "Диагностика ультразвукового расходомера (Расширенная диагностика)";
                }
                // Row text is "Эталон 1" for the reference or "Текущий n" for the nth current
                // file, followed by the class from the flow speed, the timestamp and the bare file
                // name. The casts unbox ReadValue results. A value of another type throws while
                // the arguments are built, before the row exists, so the catch block rolls the
                // entry back.
                this.dataGridView_DiagData.Rows.Add((GetTypeRorC(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Reference")? "Эталон " + Reference.ToString() : "Текущий " + Current.ToString(),
                                                    GetClassNumber((double)ReferenceCurrent[ReferenceCurrent.Count - 1].ReadValue("Скорость потока", DiagDB_Field_Type.Double)).ToString(),
                                                    ((DateTime)ReferenceCurrent[ReferenceCurrent.Count - 1].ReadValue("Дата/время (файл диагностики)", DiagDB_Field_Type.DateTime)).ToString("dd.MM.yyyy HH:mm:ss"),
                                                    Path.GetFileName(ReferenceCurrent[ReferenceCurrent.Count - 1].GetFileName()));

                // Making the new row's first cell current gives a handle to colour it blue for a
                // reference or green for a current file. The selection this creates is cleared at
                // once.
                this.dataGridView_DiagData.CurrentCell = dataGridView_DiagData.Rows[dataGridView_DiagData.RowCount - 1].Cells[0];
                this.dataGridView_DiagData.CurrentCell.Style.ForeColor = (GetTypeRorC(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Reference") ? Color.Blue : Color.Green;
                this.dataGridView_DiagData.ClearSelection();

                // Refresh runs after the row is added. A failure inside it therefore keeps the new
                // entry, its row and the raised counter, and only shows the message.
                if (GetTypeSorE(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Standart")
                {
                    this.RefreshStandartData();
                }
                else
                {
                    this.RefreshExtendedData();
                }

                // Enables and shows every result control; Close reverses the same set once no file
                // is left.
                this.groupBox_NS.Enabled = this.groupBox_SetPoint.Enabled = this.groupBox_Chart1.Enabled = this.groupBox_Chart2.Enabled = true;
                this.groupBox_Chart3.Enabled = this.groupBox_Chart4.Enabled = this.groupBox_Chart5.Enabled = this.groupBox_Class.Enabled = this.groupBox_Print.Enabled = true;
                this.dataGridView_Class.Visible = this.dataGridView_NS.Visible = this.tabControl_SetPoint.Visible = this.chart1.Visible = this.chart2.Visible = this.chart3.Visible = this.chart4.Visible = this.chart5.Visible = this.button_Print.Visible = true;
                this.dataGridView_SetPoint_All.Visible = this.dataGridView_SetPoint_Symmetry.Visible = this.dataGridView_SetPoint_Profile.Visible = this.dataGridView_SetPoint_Turbulence.Visible = true;
                this.dataGridView_SetPoint_Sound.Visible = this.dataGridView_SetPoint_Gas.Visible = this.dataGridView_SetPoint_Voltage.Visible = this.dataGridView_SetPoint_Battary.Visible = this.dataGridView_SetPoint_SignalNoise.Visible = true;
                this.dataGridView_SetPoint_Temperature.Visible = true;
            }
            catch (Exception ex)
            {
                if (listCount >= 0 && ReferenceCurrent.Count > listCount && this.dataGridView_DiagData.Rows.Count == rowCount)
                {
                    // Close is guarded on its own so that a failing Close cannot stop the entry
                    // from being removed.
                    try { ReferenceCurrent[ReferenceCurrent.Count - 1].Close(); }
                    catch { }
                    ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                    Reference = refBefore;
                    Current = curBefore;
                    this.buttonOpen.Enabled = openEnabled;
                    this.buttonClose.Enabled = closeEnabled;
                    this.Text = textBefore;
                }
                MessageBox.Show("Ошибка загрузки файла диагностики: " + ex.Message, "Внимание");
            }

           
        }
        /// <summary>
        /// Закрытие загруженного файла.
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Always removes the newest file, reading its kind first so the matching counter
                // drops. With an empty list the index is -1, so the lookup throws before anything
                // changes and the catch below swallows it.
                if (GetTypeRorC(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Reference")
                {
                    Reference--;
                }
                else
                {
                    Current--;
                }

                ReferenceCurrent[ReferenceCurrent.Count - 1].Close();
                
                ReferenceCurrent.RemoveAt(ReferenceCurrent.Count - 1);
                // The last grid row belongs to the last list entry, since Open adds both in the
                // same order.
                this.dataGridView_DiagData.Rows.RemoveAt(dataGridView_DiagData.Rows.Count - 1);

                // Removing any file frees a slot, so Open is allowed again, even after an extended
                // file.
                this.buttonOpen.Enabled = true;

                if (ReferenceCurrent.Count == 0)
                {
                    this.buttonClose.Enabled = false;
                }

                // With nothing loaded, the form returns to its initial look: results disabled and
                // hidden, and the plain title.
                if ((Reference == 0) && (Current == 0))
                {
                    this.groupBox_NS.Enabled = this.groupBox_SetPoint.Enabled = this.groupBox_Chart1.Enabled = this.groupBox_Chart2.Enabled = false;
                    this.groupBox_Chart3.Enabled = this.groupBox_Chart4.Enabled = this.groupBox_Chart5.Enabled = this.groupBox_Class.Enabled = this.groupBox_Print.Enabled = false;
                    this.dataGridView_Class.Visible = this.dataGridView_NS.Visible = this.tabControl_SetPoint.Visible = this.chart1.Visible = this.chart2.Visible = this.chart3.Visible = this.chart4.Visible = this.chart5.Visible = this.button_Print.Visible = false;
                    this.dataGridView_SetPoint_All.Visible = this.dataGridView_SetPoint_Symmetry.Visible = this.dataGridView_SetPoint_Profile.Visible = this.dataGridView_SetPoint_Turbulence.Visible = false;
                    this.dataGridView_SetPoint_Sound.Visible = this.dataGridView_SetPoint_Gas.Visible = this.dataGridView_SetPoint_Voltage.Visible = this.dataGridView_SetPoint_Battary.Visible = this.dataGridView_SetPoint_SignalNoise.Visible = false;
                    this.dataGridView_SetPoint_Temperature.Visible = false;
                    this.Text = "Диагностика ультразвукового расходомера";
                }
                else
                {
                    // Otherwise the view is rebuilt from the remaining files, choosing the refresh
                    // routine by the kind of the newest remaining entry.
                    if (GetTypeSorE(ReferenceCurrent[ReferenceCurrent.Count - 1].GetDBType()) == "Standart")
                    {
                        this.RefreshStandartData();
                    }
                    else
                    {
                        this.RefreshExtendedData();
                    }
                }
            }
            catch
            { }
        }
    }
}
