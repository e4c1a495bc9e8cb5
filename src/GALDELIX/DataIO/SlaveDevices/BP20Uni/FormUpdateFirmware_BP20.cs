using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Обновление ПО" (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.SupportService,
        "Обновление ПО", "Обновление встроенного ПО прибора", null, true)]
    internal class FormUpdateFirmware_BP20 : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public FormUpdateFirmware_BP20(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Обновление ПО";
        }
    }
}
