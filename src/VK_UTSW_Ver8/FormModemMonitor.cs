/*
 * Shows the latest modem state report as read-only text in one multiline box that fills a small
 * window, and each UpdateInfo call replaces the whole text.
 */
using System.Windows.Forms;
using AsyncATModem;

namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Состояние модема: последнее сообщение модуля связи с модемом.
    /// </summary>
    internal class FormModemMonitor : Form
    {
        private readonly TextBox textBox_Info;

        public FormModemMonitor()
        {
            textBox_Info = new TextBox();
            textBox_Info.Dock = DockStyle.Fill;
            textBox_Info.Multiline = true;
            textBox_Info.ReadOnly = true;
            Controls.Add(textBox_Info);
            ClientSize = new System.Drawing.Size(400, 250);
            Text = "Монитор модема";
        }

        /// <summary>
        /// null - модем отключен.
        /// </summary>
        internal void UpdateInfo(ModemStateReportEventArg _info)
        {
            // A null report prints the disconnected message. Otherwise the four report fields go
            // on separate lines, joined by CRLF so that the multiline box breaks them.
            textBox_Info.Text = _info == null ? "Модем отключен" : string.Format(
                "SIM-карта: {0}\r\nСеть: {1}\r\nУровень сигнала: {2}\r\nBER: {3}",
                _info.SimCardStatus, _info.NetStatus, _info.SINAD, _info.BER);
        }
    }
}
