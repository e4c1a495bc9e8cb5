/*
 * Lists a device's settings groups and shows the variables of the selected group in a grid, with
 * name, value and unit columns. The values can be read from the device in the background, and the
 * grid can be saved to a semicolon-separated file. Each grid row keeps its variable in Tag, and
 * both the read and the refresh depend on that. The read task calls ReadDone_Invoke when it
 * completes. That callback hands the result to the UI thread unless the form is closing or
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms.Devices
{
    /// <summary>
    /// Отчёт о настройках прибора: группы настроек (по идентификатору группы в базе настроек
    /// прибора), чтение их значений и сохранение таблицы в файл.
    /// </summary>
    internal partial class Form_Report_Settings : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_SlaveDevice;
        /// <summary>
        /// Cleared in FormClosing and read on the task's callback thread, so volatile makes the
        /// change visible there.
        /// </summary>
        private volatile bool mv_InvokeEnabled = true;

        internal Form_Report_Settings(SoftwareApplicationEnum _swApplicable, SlaveDevice_v3 _slaveDevice)
        {
            InitializeComponent();
            m_swApplicable = _swApplicable;
            m_SlaveDevice = _slaveDevice;
            Text = "Отчёт о настройках: " + _slaveDevice.DeviceName;
        }

        private void Form_Report_Settings_Load(object sender, EventArgs e)
        {
            LoadGroups();
        }

        private void Form_Report_Settings_FormClosing(object sender, FormClosingEventArgs e)
        {
            mv_InvokeEnabled = false;
        }

        /// <summary>
        /// Список групп: индекс названия - идентификатор группы; группы без названия не показываются.
        /// </summary>
        private void LoadGroups()
        {
            bool tryAfter;
            // The array index is the group identifier. For example, ["A", null, "B"] yields items
            // (0, A) and (2, B).
            string[] groupNames = m_SlaveDevice.GetIdentifierOfSettingsDB_Text(out tryAfter);
            listBox_Groups.Items.Clear();
            if (groupNames != null)
            {
                for (uint id = 0; id < groupNames.Length; id++)
                {
                    if (groupNames[id] != null)
                    {
                        listBox_Groups.Items.Add(new KeyValuePair<uint, string>(id, groupNames[id]));
                    }
                }
            }
            // The list shows the group name, while Key keeps the identifier that
            // SelectedIndexChanged reads.
            listBox_Groups.DisplayMember = "Value";
            if (listBox_Groups.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which fills the grid for the
                // first group.
                listBox_Groups.SelectedIndex = 0;
            }
        }

        private void listBox_Groups_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first leaves the grid empty when nothing is selected.
            dataGridView_Settings.Rows.Clear();
            if (listBox_Groups.SelectedItem == null) return;
            uint id = ((KeyValuePair<uint, string>)listBox_Groups.SelectedItem).Key;
            foreach (ASlaveVariable sv in m_SlaveDevice.GetVariablesByIdentifierOfSettingsDB(id))
            {
                // Cell 1 holds the value, and ReadDone_Impl rewrites it there. A variable that is
                // not loaded shows an empty string.
                int row = dataGridView_Settings.Rows.Add(sv.Name, sv.IsLoaded ? sv.GetFormattedValue() : String.Empty, sv.MeasUnitStr);
                dataGridView_Settings.Rows[row].Tag = sv;
            }
        }

        private void button_Read_Click(object sender, EventArgs e)
        {
            List<ASlaveVariable> vars = new List<ASlaveVariable>();
            foreach (DataGridViewRow row in dataGridView_Settings.Rows)
            {
                vars.Add((ASlaveVariable)row.Tag);
            }
            if (vars.Count > 0)
            {
                // No task starts for an empty grid. The button stays disabled until ReadDone_Impl
                // enables it again.
                button_Read.Enabled = false;
                label_State.Text = "Чтение...";
                new HPTask_ReadListOfVariables(m_SlaveDevice, vars, null, ReadDone_Invoke, null).Start();
            }
        }

        private void button_SaveToFile_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // A null or empty return means the save succeeded. Any other text is shown as an
                // error.
                string errStr = VK_UTSW_Ver8.FormMain.S_SaveTableContentToFile(dataGridView_Settings, saveFileDialog1.FileName, null, ';', true);
                if (!String.IsNullOrEmpty(errStr))
                {
                    MessageBox.Show(errStr, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void ReadDone_Invoke(object sender, TransactionCompletedEventArgs args)
        {
            if (!mv_InvokeEnabled || Disposing || IsDisposed) return;
            try
            {
                // The checks above can race with closing, so a BeginInvoke on a dead handle can
                // still throw, and the catch drops it.
                BeginInvoke(new TransactionDoneEventDLG(ReadDone_Impl), new object[] { sender, args });
            }
            catch { }
        }

        private void ReadDone_Impl(object sender, TransactionCompletedEventArgs args)
        {
            button_Read.Enabled = true;
            label_State.Text = args.TrResult_Txt;
            foreach (DataGridViewRow row in dataGridView_Settings.Rows)
            {
                ASlaveVariable sv = (ASlaveVariable)row.Tag;
                // Rewrites every row from its variable's current loaded state, including variables
                // that failed to load.
                row.Cells[1].Value = sv.IsLoaded ? sv.GetFormattedValue() : String.Empty;
            }
        }
    }
}
