using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.LVG
{
    /// <summary>
    /// Окно отчётов прибора: архивы прибора (IHasArchivesAndReports) читаются за выбранный период
    /// в таблицу, которую можно сохранить в файл.
    /// </summary>
    internal partial class Device_LVG_BP20_ReportForm : Form
    {
        protected readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_LVG_BP20_ReportForm(SlaveDevice_v3 slaveDeviceRef)
        {
            InitializeComponent();
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Отчёты: " + slaveDeviceRef.DeviceName;
            userControl_ViewDataArch1.SlaveDeviceRef = slaveDeviceRef;
            userControl_ViewDataArch1.LinkChannelAvailable = true;
        }
    }
}
