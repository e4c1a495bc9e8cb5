/*
 * Dialog for server connection parameters. The second constructor pre-fills the fields, and after
 * the dialog closes the caller reads the values back through the read-only properties, which trim
 * the text fields.
 */
using System;
using System.Windows.Forms;

namespace SWL2
{
    /// <summary>
    /// Адрес сервера обновлений (SRV-UPDATE): IP, порт, имя и список клиентских портов.
    /// </summary>
    internal partial class Form_EditConnectionParams : Form
    {
        public string ServerAddr { get { return textBox_ServerAddr.Text.Trim(); } }
        /// <summary>
        /// The designer limits the control to 0..65535, so the value fits in an int.
        /// </summary>
        public int ServerPort { get { return (int)numericUpDown_ServerPort.Value; } }
        public string ServerName { get { return textBox_ServerName.Text.Trim(); } }
        public string ClientPortsList { get { return textBox_ClientPorts.Text.Trim(); } }

        public Form_EditConnectionParams()
        {
            InitializeComponent();
        }

        public Form_EditConnectionParams(string _serverIP, UInt16 _serverPort, string _serverName, string _clientPorts)
            : this()
        {
            textBox_ServerAddr.Text = _serverIP;
            // Any UInt16 lies within the control's 0..65535 range, so setting Value stays within
            // the allowed range.
            numericUpDown_ServerPort.Value = _serverPort;
            textBox_ServerName.Text = _serverName;
            textBox_ClientPorts.Text = _clientPorts;
        }
    }
}
