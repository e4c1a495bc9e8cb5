using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.Grands
{
    /// <summary>
    /// Окно-инструмент "Обновление ПО" (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.SupportService,
        "Обновление ПО", "Обновление встроенного ПО счётчика", null, true)]
    internal class FormUpdateFirmware_Grand_v2 : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public FormUpdateFirmware_Grand_v2(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Обновление ПО";
        }
    }
}
