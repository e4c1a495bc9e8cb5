using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.RS2M
{
    /// <summary>
    /// Окно отчётов прибора (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    internal class Device_RS_VRG_ReportForm : Form
    {
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_RS_VRG_ReportForm(SlaveDevice_v3 slaveDeviceRef)
        {
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Отчёты";
        }
    }
}
