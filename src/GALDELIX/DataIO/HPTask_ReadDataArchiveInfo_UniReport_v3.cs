/*
 * Abstract high-priority task exposing device data archive info; its constructor only forwards
 * device, tag, callbacks and answer timeout to HighPriorityTask.
 */
namespace GALDELIX.DataIO
{
    /// <summary>
    /// Задание для внутреннего использования.
    /// </summary>
    internal abstract class HPTask_ReadDataArchiveInfo_UniReport_v3 : HighPriorityTask
    {
        /// <summary>
        /// Never set here; derived tasks must assign it, or the property yields null.
        /// </summary>
        protected DeviceDataArchiveInfo m_DeviceDataArchiveInfo;
        public DeviceDataArchiveInfo DeviceDataArchiveInfo { get { return m_DeviceDataArchiveInfo; } }

        protected HPTask_ReadDataArchiveInfo_UniReport_v3(SlaveDevice_v3 src, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, int? userWaitAnswerTime_MS, object tag)
            : base(src, tag, trBeginCallback, trDoneCallback, userWaitAnswerTime_MS)
        {
        }

    }
}
