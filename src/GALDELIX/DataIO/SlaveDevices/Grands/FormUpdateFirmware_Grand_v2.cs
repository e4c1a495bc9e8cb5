/*
 * A firmware-update tool window for the meter reuses FormUpdateFirmware_BP20 and changes only the
 * task that writes each firmware block.
 */
using GALDELIX.DataIO.SlaveDevices.BP20Uni;

namespace GALDELIX.DataIO.SlaveDevices.Grands
{
    /// <summary>
    /// Окно-инструмент "Обновление ПО" счётчика: окно обновления ПО ВР-20 с задачей записи блока
    /// Device_GrandUni.HPTask_FirmwareBlock_v2.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.SupportService,
        "Обновление ПО", "Обновление встроенного ПО счётчика", null, true)]
    internal class FormUpdateFirmware_Grand_v2 : FormUpdateFirmware_BP20
    {
        public FormUpdateFirmware_Grand_v2(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : base(swApplicable, slaveDeviceRef)
        {
        }

        /// <summary>
        /// Builds a Device_GrandUni.HPTask_FirmwareBlock_v2 for one block, passing the base
        /// window's C_BlockSize and its completion callback TransactionDoneEventInvoke.
        /// </summary>
        protected override HighPriorityTask CreateBlockTask(ushort blockNum, byte[] blockData)
        {
            return new Device_GrandUni.HPTask_FirmwareBlock_v2(m_slaveDeviceRef, blockNum, blockData, null, TransactionDoneEventInvoke, null, null, C_BlockSize, false);
        }
    }
}
