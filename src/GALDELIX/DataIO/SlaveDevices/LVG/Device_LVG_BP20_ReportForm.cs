using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.LVG
{
    /// <summary>
    /// Окно отчётов прибора (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    internal class Device_LVG_BP20_ReportForm : Form
    {
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_LVG_BP20_ReportForm(SlaveDevice_v3 slaveDeviceRef)
        {
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Отчёты";
        }
    }
}
