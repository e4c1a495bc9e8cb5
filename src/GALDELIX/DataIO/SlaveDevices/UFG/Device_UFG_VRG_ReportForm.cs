using GALDELIX.DataIO.SlaveDevices.LVG;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Окно отчётов прибора: то же окно чтения архивов, что у ЛВГ.
    /// </summary>
    internal class Device_UFG_VRG_ReportForm : Device_LVG_BP20_ReportForm
    {
        public Device_UFG_VRG_ReportForm(SlaveDevice_v3 slaveDeviceRef)
            : base(slaveDeviceRef)
        {
        }
    }
}
