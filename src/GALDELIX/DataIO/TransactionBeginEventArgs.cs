/*
 * Event data for the start of a transaction: the target device, the tick it began at and an
 * accompanying object.
 */
using System;

namespace GALDELIX.DataIO
{
    internal class TransactionBeginEventArgs : EventArgs
    {
        public readonly SlaveDevice_v3 Target;
        public readonly long BeginTrTick;
        public readonly object TrObject;
        public TransactionBeginEventArgs(SlaveDevice_v3 _Target, long _BeginTrTick, object _TrObject)
        {
            Target = _Target;
            BeginTrTick = _BeginTrTick;
            TrObject = _TrObject;
        }
    }
}
