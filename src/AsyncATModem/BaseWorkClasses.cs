/*
 * Event payloads for I/O channel state changes, data sent or received, task progress and modem
 * state. Each class copies its constructor arguments into readonly fields, with a TimeSpan tick
 * marking when the event was built.
 */
using System;

namespace AsyncATModem
{
    internal class IOChannelStateArg : EventArgs
    {
        public readonly TimeSpan TsTick;
        public readonly string MyIOChannelStr;
        public readonly IOChannelState OldState;
        public readonly IOChannelState NewState;

        public IOChannelStateArg(TimeSpan _TsTick, string _MyIOChannelStr, IOChannelState oldState, IOChannelState newState)
        {
            TsTick = _TsTick;
            MyIOChannelStr = _MyIOChannelStr;
            OldState = oldState;
            NewState = newState;
        }
    }

    internal class DataSendedOrReceivedEventArg : EventArgs
    {
        public readonly TimeSpan TsTick;
        public readonly DataDirection Direction;
        public readonly string DataStr;
        public readonly int Progress100;

        public DataSendedOrReceivedEventArg(TimeSpan _TsTick, DataDirection _Direction, string _DataStr, int _Progress100)
        {
            TsTick = _TsTick;
            Direction = _Direction;
            DataStr = _DataStr;
            Progress100 = _Progress100;
        }
    }

    internal class TaskStateReportEventArg : EventArgs
    {
        public readonly TimeSpan TsTick;
        public readonly ulong TaskId;
        public readonly BaseTaskForModem TaskRef_ThrUnsafe;
        public readonly ModemTaskState TaskState;
        public readonly int CurStep;
        public readonly int AllSteps;

        /// <summary>
        /// TaskId and AllSteps are copied at construction and stay fixed even if the task changes
        /// later, while TaskRef_ThrUnsafe still points at the live task. _TaskRef must not be null.
        /// </summary>
        public TaskStateReportEventArg(TimeSpan _TsTick, BaseTaskForModem _TaskRef, int curStep, ModemTaskState _TaskState)
        {
            TsTick = _TsTick;
            TaskId = _TaskRef.TaskId;
            TaskRef_ThrUnsafe = _TaskRef;
            TaskState = _TaskState;
            CurStep = curStep;
            AllSteps = _TaskRef.AllSteps;
        }
    }

    internal class ModemStateReportEventArg : EventArgs
    {
        public readonly TimeSpan TsTick;
        public readonly UInt64 TaskId;
        public readonly ATModem_Generic ATModemRef;
        public readonly SimCardStatusEnum SimCardStatus;
        public readonly NetStatusEnum NetStatus = NetStatusEnum.Undefined;
        public readonly string BER;
        public readonly int SINAD;
        public readonly GsmCellInfo[] AdvancedCellsInfo;

        public
          ModemStateReportEventArg(TimeSpan _TsTick, UInt64 _TaskId, ATModem_Generic _ATModemRef, SimCardStatusEnum _SimCardStatus, NetStatusEnum _NetStatus, string _BER, int _SINAD, GsmCellInfo[] _advCellsInfo)
        {
            TsTick = _TsTick;
            TaskId = _TaskId;
            ATModemRef = _ATModemRef;
            SimCardStatus = _SimCardStatus;
            NetStatus = _NetStatus;
            BER = _BER;
            SINAD = _SINAD;
            AdvancedCellsInfo = _advCellsInfo;
        }

        /// <summary>
        /// Identification-only form: SimCardStatus stays default(SimCardStatusEnum), NetStatus
        /// keeps its Undefined initializer, BER and AdvancedCellsInfo are null and SINAD is 0.
        /// </summary>
        public
          ModemStateReportEventArg(TimeSpan _TsTick, UInt64 _TaskId, ATModem_Generic _ATModemRef)
        {
            TsTick = _TsTick;
            TaskId = _TaskId;
            ATModemRef = _ATModemRef;
        }

    }

}
