/*
 * Same sampling and statistics form as its base, bound to the current value named "Скорость
 * потока" through the name lookup and shown under its own title. When the name is missing, Load
 * disables Start.
 */
namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Поверка канала U (v2)": окно поверки канала T для своей переменной.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Поверка канала U (v2)", "Поверка канала скорости потока (с версии 3.34)", null, true)]
    internal class Device_BP20_Form_Test_U_v2 : Device_BP20_Form_Test_T
    {
        public Device_BP20_Form_Test_U_v2(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : base(swApplicable, slaveDeviceRef)
        {
            Text = "Поверка канала U (v2)";
        }

        protected override SlaveVar_Float GetMeasuredVariable(Device_BP20Uni device)
        {
            return ByName(device, "Скорость потока");
        }
    }
}
