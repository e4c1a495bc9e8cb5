using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Поверка канала T" (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Поверка канала T", "Поверка канала температуры", null, true)]
    internal class Device_BP20_Form_Test_T : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_BP20_Form_Test_T(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Поверка канала T";
        }
    }
}
