using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Барометрическое давление" (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Барометрическое давление", "Ввод барометрического давления", null, true)]
    internal class Device_BP20_EditForm_Pbar_NoISP : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_BP20_EditForm_Pbar_NoISP(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Барометрическое давление";
        }
    }
}
