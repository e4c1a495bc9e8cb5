using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices
{
    /// <summary>
    /// Окно-инструмент "Сохранение/загрузка настроек" (пока пустое окно: содержимое - отдельная задача).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.SupportService,
        "Сохранение/загрузка настроек", "Сохранение настроек прибора в файл и загрузка их из файла", null, true)]
    internal class FormLoadSaveDeviceValues_v3 : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        public FormLoadSaveDeviceValues_v3(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            Text = "Сохранение/загрузка настроек";
        }
    }
}
