using System;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Вкладка накопленных данных: переменные таблицы данных основного устройства с их значениями
    /// после каждого периодического опроса; настройки регистратора данных.
    /// </summary>
    internal partial class UserControl_AccData : UserControl
    {
        private VK_UTSW_Ver8.TelteNexSoftSettings m_MySettings;
        private SlaveDevice_v3 m_SlaveDevice;

        public UserControl_AccData()
        {
            InitializeComponent();
        }

        internal void UpdateMyAppSettings(VK_UTSW_Ver8.TelteNexSoftSettings _settings)
        {
            m_MySettings = _settings;
        }

        /// <summary>
        /// Строки таблицы - переменные таблицы данных устройства (null - устройство отключено).
        /// </summary>
        internal void LoadSlaveDeviceParams(SlaveDevice_v3 _slaveDev)
        {
            m_SlaveDevice = _slaveDev;
            dataGridView_AccData.Rows.Clear();
            if (_slaveDev != null)
            {
                for (int i = 0; i < _slaveDev.auto_DataTableVariables.VariablesList.Count; i++)
                {
                    ASlaveVariable sv = _slaveDev.auto_DataTableVariables.VariablesList[i];
                    int row = dataGridView_AccData.Rows.Add(sv.Name, null, sv.MeasUnitStr, null);
                    dataGridView_AccData.Rows[row].Tag = sv;
                }
            }
            button_Registrator.Enabled = _slaveDev != null;
        }

        internal void LoadPeriodicTransactionResult(AUTransactionCompletedEventArgs _args)
        {
            if (_args.Target != m_SlaveDevice)
            {
                return;
            }
            for (int i = 0; i < dataGridView_AccData.Rows.Count; i++)
            {
                ASlaveVariable sv = dataGridView_AccData.Rows[i].Tag as ASlaveVariable;
                if (sv != null && sv.LastTransactionResult == TransactionResult.Done)
                {
                    dataGridView_AccData.Rows[i].Cells[Column_Value.Index].Value = sv.GetFormattedValue();
                    dataGridView_AccData.Rows[i].Cells[Column_Time.Index].Value = _args.LastUpdatedEndTime.ToLongTimeString();
                }
            }
        }

        private void button_Registrator_Click(object sender, EventArgs e)
        {
            if (m_MySettings == null)
            {
                return;
            }
            using (FormDumperSettings form = new FormDumperSettings(m_MySettings.RegistratorSettings, dataGridView_AccData.Rows.Count))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    m_MySettings.RegistratorSettings = form.GetNewSettings();
                }
            }
        }
    }
}
