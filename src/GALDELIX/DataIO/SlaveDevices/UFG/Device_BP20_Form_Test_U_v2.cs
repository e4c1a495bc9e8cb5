using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Окно-инструмент "Поверка канала U (2)" (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Поверка канала U (2)", "Поверка канала напряжения", null, true)]
    internal class Device_BP20_Form_Test_U_v2 : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_BP20_Form_Test_U_v2(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Поверка канала U (2)";
        }
    }
}
