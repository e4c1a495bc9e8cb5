/*
 * Dialog that fills port, speed, framing and flow-control choices from an existing
 * ModemConnectionInfo. When the user presses OK, it checks the port and speed, copies every
 * control into a new ModemConnectionInfo and closes with DialogResult.OK. Cancel closes through
 * the button's own DialogResult and builds no object.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace AsyncATModem
{
    /// <summary>
    /// Настройки последовательного порта GSM-модема. По OK даёт новый ModemConnectionInfo в
    /// ResultConnInfo; исходный объект не меняется.
    /// </summary>
    public partial class ModemSettings : Form
    {
        /// <summary>
        /// Stays null until the OK checks pass, so a cancelled dialog yields a null ResultConnInfo.
        /// </summary>
        private ModemConnectionInfo m_ResultConnInfo;

        public ModemConnectionInfo ResultConnInfo { get { return m_ResultConnInfo; } }

        public ModemSettings(ModemConnectionInfo _connInfo)
        {
            InitializeComponent();

            // A null argument is replaced by a fresh object, so the controls show whatever a new
            // ModemConnectionInfo holds.
            ModemConnectionInfo connInfo = _connInfo ?? new ModemConnectionInfo();

            cbbx_PortName.Items.AddRange(SerialPort.GetPortNames());
            // The port and speed boxes are editable, so setting Text shows the stored value even
            // when it is not in the list, e.g. an absent port or 4800.
            cbbx_PortName.Text = connInfo.SerialPortName;
            cbbx_BaudRate.Items.AddRange(new object[] { 9600, 19200, 38400, 57600, 115200 });
            cbbx_BaudRate.Text = connInfo.BaudRate.ToString();
            cbbx_DataBits.Items.AddRange(new object[] { 7, 8 });
            // Items are boxed ints 7 and 8; a stored value not in the list leaves nothing
            // selected.
            cbbx_DataBits.SelectedItem = connInfo.DataBits;
            foreach (object val in Enum.GetValues(typeof(Parity))) cbbx_Parity.Items.Add(val);
            cbbx_Parity.SelectedItem = connInfo.Parity;
            foreach (object val in Enum.GetValues(typeof(StopBits))) cbbx_StopBits.Items.Add(val);
            cbbx_StopBits.SelectedItem = connInfo.StopBits;
            foreach (object val in Enum.GetValues(typeof(Handshake))) cbbx_Handshake.Items.Add(val);
            cbbx_Handshake.SelectedItem = connInfo.Handshake;
            chbx_IsIncomingConnCSD.Checked = connInfo.IsIncomingConnCSD;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            int baudRate;
            // The port must be non-empty and the speed a positive integer: "115200" passes, while
            // "0" or "abc" shows the message and leaves the dialog open.
            if (string.IsNullOrEmpty(cbbx_PortName.Text) || !int.TryParse(cbbx_BaudRate.Text, out baudRate) || baudRate <= 0)
            {
                MessageBox.Show("Укажите порт и скорость", "Настройки модема");
                return;
            }
            ModemConnectionInfo connInfo = new ModemConnectionInfo();
            connInfo.SerialPortName = cbbx_PortName.Text;
            connInfo.BaudRate = baudRate;
            // An empty selection keeps the new object's value instead of the source's.
            if (cbbx_DataBits.SelectedItem != null) connInfo.DataBits = (int)cbbx_DataBits.SelectedItem;
            if (cbbx_Parity.SelectedItem != null) connInfo.Parity = (Parity)cbbx_Parity.SelectedItem;
            if (cbbx_StopBits.SelectedItem != null) connInfo.StopBits = (StopBits)cbbx_StopBits.SelectedItem;
            if (cbbx_Handshake.SelectedItem != null) connInfo.Handshake = (Handshake)cbbx_Handshake.SelectedItem;
            connInfo.IsIncomingConnCSD = chbx_IsIncomingConnCSD.Checked;
            m_ResultConnInfo = connInfo;
            // The OK button has no DialogResult of its own, so only this line closes the dialog,
            // after the checks pass.
            DialogResult = DialogResult.OK;
        }
    }
}
