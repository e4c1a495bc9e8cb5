/*
 * Immutable event payload describing one send, receive or wait step of an I/O exchange, stamped
 * with a millisecond tick; ToString formats it for logs according to the message type.
 */
using System;

namespace GALDELIX.DataIO
{
	internal class DataSendedOrReceivedEventArgs : System.EventArgs
	{
		public DataSendedOrReceivedEventArgs(long _Tick_MS, IODataViewType _MsgType, int _dataSize, string _dataStr, string _msg, DataSndOrRcvStatInfo _StatInfo = null)
		{
			this.Tick_MS = _Tick_MS;
			this.MsgType = _MsgType;
			this.DataSize = _dataSize;
			// Null text stays null; non-null text is stored as a separate string copy.
			this.DataStr = _dataStr == null ? null : string.Copy(_dataStr);
			this.Msg = _msg == null ? null : string.Copy(_msg);
			this.StatInfo = _StatInfo;
		}

		public readonly long Tick_MS;
		public readonly IODataViewType MsgType;
		public readonly int DataSize;
		public readonly string DataStr;
		public readonly string Msg;
		public readonly DataSndOrRcvStatInfo StatInfo;

		public override string ToString()
		{
			string statInfoStr = string.Empty; 
			if (StatInfo != null)
				statInfoStr = StatInfo.ToString();

			string resStr = null;
			switch (this.MsgType)
			{
				case IODataViewType.SendedData:
					resStr = string.Format("Tick_MS={0}; Send {1} byte(s): DataStr={2}. " + statInfoStr, this.Tick_MS, this.DataSize, this.DataStr); break;
				case IODataViewType.ReceivedData:
					resStr = string.Format("Tick_MS={0}; Recv {1} byte(s): DataStr={2}. " + statInfoStr, this.Tick_MS, this.DataSize, this.DataStr); break;
				// For the two wait types, DataSize is printed as a wait time in ms or as an
				// available byte count, and statistics are not appended.
				case IODataViewType.WaitAnswer:
					resStr = string.Format("Tick_MS={0}; Wait {1} ms", this.Tick_MS, this.DataSize); break;
				case IODataViewType.WaitAnswerDone:
					resStr = string.Format("Tick_MS={0}; Avail {1} byte(s). {2}", this.Tick_MS, this.DataSize, this.Msg); break;
				default:
					// Any other type prints every field, followed by the statistics text when
					// present.
					resStr = string.Format("Tick_MS={0}; MsgType={1}; Msg={2}; DataSize={3}; DataStr={4}. " + statInfoStr, this.Tick_MS, this.MsgType, this.Msg, this.DataSize, this.DataStr);
					break;
			}

			return resStr;
		}
	}
}
