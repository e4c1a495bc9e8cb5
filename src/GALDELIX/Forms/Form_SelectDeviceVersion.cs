using System;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Выбор версии карты параметров прибора вручную, когда версия ПО не идентифицирована.
    /// </summary>
    internal partial class Form_SelectDeviceVersion : Form
    {
        /// <summary> Выбранная версия (null - не выбрана) </summary>
        internal string SelectedVersion;

        internal Form_SelectDeviceVersion(SlaveDevice_v3 _slaveDevice)
        {
            InitializeComponent();
            label_Device.Text = _slaveDevice.DeviceName;
            comboBox_Versions.Items.AddRange(_slaveDevice.GetSupportedFWVersions());
            int idx = comboBox_Versions.Items.IndexOf(_slaveDevice.UsedMapOfParamsVersion);
            comboBox_Versions.SelectedIndex = (idx >= 0) ? idx : comboBox_Versions.Items.Count - 1;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            SelectedVersion = comboBox_Versions.SelectedItem as string;
        }
    }
}
