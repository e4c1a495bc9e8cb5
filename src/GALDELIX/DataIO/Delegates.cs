/*
 * Event signatures for transaction begin and completion, traffic, channel state, device list
 * changes and autoupdate completion.
 */
namespace GALDELIX.DataIO
{
    internal delegate void TransactionBeginEventDLG(object sender, TransactionBeginEventArgs args);

    internal delegate void TransactionDoneEventDLG(object sender, TransactionCompletedEventArgs args);

    internal delegate void DataSendedOrReceivedDLG(object sender, DataSendedOrReceivedEventArgs args);

    internal delegate void IOChannelStateChangedDLG(object sender, IOChannelStateChangedEventArgs args);

    /// <summary>
    /// One signature serves both directions: toRemove chooses removal over addition for slaveRef.
    /// </summary>
    internal delegate void SlaveDeviceAddedOrRemovedEventDLG(object sender, SlaveDevice_v3 slaveRef, bool toRemove);

    internal delegate void AutoupdateTransactionCompleted(object sender, AUTransactionCompletedEventArgs args);
}
