/*
 * Signature for events that report a change in the modem serial channel's state.
 */
namespace AsyncATModem
{
    internal delegate void DLG_IOChannelStateChanged(object sender, IOChannelStateArg e);
}
