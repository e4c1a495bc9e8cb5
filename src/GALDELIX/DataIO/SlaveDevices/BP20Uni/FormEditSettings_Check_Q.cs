/*
 * Reuses the base sampling and statistics form for the device's m_Cv_Flow_Work field and sets its
 * own window title. A null field disables Start in Load.
 */
namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Поверка по расходу": окно поверки канала T для своей переменной.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Поверка по расходу", "Поверка по рабочему расходу", null, true)]
    internal class FormEditSettings_Check_Q : Device_BP20_Form_Test_T
    {
        public FormEditSettings_Check_Q(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : base(swApplicable, slaveDeviceRef)
        {
            Text = "Поверка по расходу";
        }

        protected override SlaveVar_Float GetMeasuredVariable(Device_BP20Uni device)
        {
            return device.m_Cv_Flow_Work;
        }
    }
}
