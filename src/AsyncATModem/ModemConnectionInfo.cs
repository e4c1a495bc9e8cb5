/*
 * Serial-port settings for reaching a modem, defaulting to 115200 baud, 8 data bits, one stop bit,
 * no parity and RTS/CTS handshaking.
 */
using System.IO.Ports;

namespace AsyncATModem
{

    [System.Serializable]
    public class
      ModemConnectionInfo
    {
        public string SerialPortName;

        public int BaudRate = 115200;

        public int DataBits = 8;

        public StopBits StopBits = StopBits.One;

        public Parity Parity;

        public Handshake Handshake = Handshake.RequestToSend;

        public bool IsIncomingConnCSD;

        public readonly int ReconnectPause_MS = 5000;

    }

}
