using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Окно отчётов вычислителя UFG (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    internal class Device_UFG_VRG_ReportForm : Form
    {
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_UFG_VRG_ReportForm(SlaveDevice_v3 slaveDeviceRef)
        {
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Отчёты";
        }
    }
}
