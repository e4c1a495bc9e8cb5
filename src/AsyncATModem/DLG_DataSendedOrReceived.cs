/*
 * Signature for events that report data sent to or received from the modem.
 */
namespace AsyncATModem
{
    internal delegate void DLG_DataSendedOrReceived(object sender, DataSendedOrReceivedEventArg e);
}
