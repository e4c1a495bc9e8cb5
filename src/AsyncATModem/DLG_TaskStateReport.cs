/*
 * Signature for events that report task progress through a TaskStateReportEventArg.
 */
namespace AsyncATModem
{
    internal delegate void DLG_TaskStateReport(object sender, TaskStateReportEventArg e);
}
