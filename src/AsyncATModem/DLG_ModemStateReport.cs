/*
 * Signature for events that carry a ModemStateReportEventArg report about the modem.
 */
namespace AsyncATModem
{
    internal delegate void DLG_ModemStateReport(object sender, ModemStateReportEventArg e);
}
