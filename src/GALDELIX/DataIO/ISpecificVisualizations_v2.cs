using System.Collections.Generic;

namespace GALDELIX.DataIO
{
    /// <summary>
    /// Устройство со своими вкладками главного окна (диагностика и т.п.): создаёт их, обновляет по
    /// результатам автообновления и по состоянию канала связи, закрывает.
    /// </summary>
    internal interface ISpecificVisualizations_v2
    {
        IList<DeviceSpecialFormContainer> CreateAndGetCustomControls();

        void UpdateControl_IfIOChannelStateChanged(ConnectionStateEnum newState);

        void Process_CloseAndDisposeControls();

        void Process_LoadResultOfDoneAUTransaction(AUTransactionCompletedEventArgs trDoneData, bool withUserControl);
    }
}
