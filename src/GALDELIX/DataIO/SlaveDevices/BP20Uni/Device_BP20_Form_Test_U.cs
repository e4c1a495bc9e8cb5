/*
 * Runs the base sampling form on the current value found by the name "Скорость потока" instead of
 * a device field, under its own window title. When that name is not found, Load disables Start.
 */
namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Поверка канала U": окно поверки канала T для своей переменной.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Поверка канала U", "Поверка канала скорости потока", null, true)]
    internal class Device_BP20_Form_Test_U : Device_BP20_Form_Test_T
    {
        public Device_BP20_Form_Test_U(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : base(swApplicable, slaveDeviceRef)
        {
            Text = "Поверка канала U";
        }

        protected override SlaveVar_Float GetMeasuredVariable(Device_BP20Uni device)
        {
            return ByName(device, "Скорость потока");
        }
    }
}
