/*
 * Immutable event payload reporting a channel's connection state, channel type and optional
 * message at a millisecond tick; ToString renders it as a single log line.
 */
using System;


namespace GALDELIX.DataIO
{
	internal class IOChannelStateChangedEventArgs : System.EventArgs
	{
		public IOChannelStateChangedEventArgs(long _Tick_MS, ConnectionStateEnum _ConnState, string _msg, IOChannelType _IOChannelType)
		{
			this.Tick_MS = _Tick_MS;
			this.ChannelState = _ConnState;
			// A null message stays null; otherwise a separate string copy is stored.
			this.Msg = _msg == null ? null : string.Copy(_msg);
			this.IOChannelType = _IOChannelType;
		}


		public readonly long Tick_MS;
		public readonly ConnectionStateEnum ChannelState;
		public readonly string Msg;
		public readonly IOChannelType IOChannelType;

		public override string ToString()
		{
			return string.Format("Tick_MS={0}; IOChannelType={1}; ChannelState={2}; Msg={3}", this.Tick_MS, this.IOChannelType, this.ChannelState, this.Msg);
		}
	}
}
