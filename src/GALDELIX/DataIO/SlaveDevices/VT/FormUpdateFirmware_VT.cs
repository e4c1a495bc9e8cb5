/*
 * Adapts the BP20 firmware update window to the terminal. Only block-task creation is overridden,
 * so the base form's update sequence runs unchanged while each firmware block is written through a
 * Device_VT_Uni.HPTask_FirmwareBlock.
 */
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.VT
{
    /// <summary>
    /// Окно-инструмент "Обновление ПО" терминала: окно обновления ПО ВР-20 с задачей записи блока
    /// Device_VT_Uni.HPTask_FirmwareBlock.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.SupportService,
        "Обновление ПО", "Обновление встроенного ПО терминала", null, true)]
    internal class FormUpdateFirmware_VT : FormUpdateFirmware_BP20
    {
        public FormUpdateFirmware_VT(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : base(swApplicable, slaveDeviceRef)
        {
        }

        protected override HighPriorityTask CreateBlockTask(ushort blockNum, byte[] blockData)
        {
            // The task gets the block number, its data and the base's C_BlockSize, and reports
            // completion through the base form's TransactionDoneEventInvoke.
            return new Device_VT_Uni.HPTask_FirmwareBlock(m_slaveDeviceRef, blockNum, blockData, null, TransactionDoneEventInvoke, null, null, C_BlockSize, false);
        }
    }
}
