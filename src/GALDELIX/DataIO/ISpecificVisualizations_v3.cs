/*
 * Declares the same four members as ISpecificVisualizations_v2: build a device's own main-window
 * controls, refresh them on channel state changes and finished auto-update transactions, then
 * close and dispose them.
 */
using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Следующая версия ISpecificVisualizations_v2 (главное окно спрашивает её первой).
    /// </summary>
    internal interface ISpecificVisualizations_v3
    {
        IList<DeviceSpecialFormContainer> CreateAndGetCustomControls();

        void UpdateControl_IfIOChannelStateChanged(ConnectionStateEnum newState);

        void Process_CloseAndDisposeControls();

        void Process_LoadResultOfDoneAUTransaction(AUTransactionCompletedEventArgs trDoneData, bool withUserControl);
    }
}
