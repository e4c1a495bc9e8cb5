using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Окно-инструмент "Паспорт (ПЗУ)" (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService,
        "Паспорт (ПЗУ)", "Паспорт прибора из ПЗУ", null, true)]
    internal class Device_BP20_Form_ViewROM : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public Device_BP20_Form_ViewROM(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Паспорт (ПЗУ)";
        }
    }
}
