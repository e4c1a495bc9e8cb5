/*
 * Defines the base for serializable link-channel settings and two factories that build a concrete
 * settings subclass. Create picks the subclass from the channel-type byte at the start of a packed
 * array and lets that subclass unpack it. CreateFromOldConnectionInfo parses a legacy text
 * connection string into serial-port, TCP or modem settings. Both factories return null when the
 * input is not recognised.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Net;


namespace GALDELIX.DataIO
{
	//Базовый класс настроек каналов связи
	[Serializable]
	abstract class LinkChannelSettingsA
	{
		/// <summary>
		/// Тип настраиваемого канала,
		/// часть настроек специфична для каждого типа канала
		/// </summary>
		public readonly IOChannelType ChannelType;
		public readonly bool IsOut;
		public int AdditDelay_ms;

		public abstract bool CanRestore { get; }
		public abstract int TransmitDelay_ms_Typ { get; }
		public abstract int TransmitDelay_ms_Max { get; }
		public abstract float TransmitSpeed { get; }
		public abstract string ShortInfo { get; }
		public abstract string FullInfo { get; }

		public abstract byte[] PackToBytes();

		protected LinkChannelSettingsA(IOChannelType _ChannelType, bool _IsOut, int additDelayMS = 0)
		{
			this.ChannelType = _ChannelType;
			this.IsOut = _IsOut;
			this.AdditDelay_ms = additDelayMS;
		}

		public static LinkChannelSettingsA Create(byte[] data)
		{
			LinkChannelSettingsA res = null;
			IOChannelType iochType;
			// At least four bytes are required. The first byte's decimal text is parsed as the
			// channel type, so a numeric value with no matching case in the switch yields null.
			if (data != null
				&& data.Length >= 4
				&& (System.Enum.TryParse<IOChannelType>(data[0].ToString(), out iochType)))
			{
				switch (iochType)
				{
					case IOChannelType.SerialPort_RS232:
					case IOChannelType.SerialPort_RS422: res = LinkChannelSettings_SerialPort.S_UnpackFrom(data);
						break;
					case IOChannelType.LAN:
					case IOChannelType.Internet: res = LinkChannelSettings_INET_TCP.S_UnpackFrom(data);
						break;
					case IOChannelType.Serial_ATModem_CSD: res = LinkChannelSettings_GSMModem.S_UnpackFrom(data);
						break;
				}
			}
			return res;
		}

		/// <summary>
		/// Создать настройки по старой строке подключения
		/// </summary>
		/// <param name="connectionStr"></param>
		/// <returns></returns>
		public static LinkChannelSettingsA CreateFromOldConnectionInfo(string connectionStr)
		{
			LinkChannelSettingsA res = null;

			// Any string containing COM is treated as serial. Otherwise, a string with a comma
			// plus a dot or colon is treated as TCP, and everything else as modem.
			if (connectionStr.Contains("COM"))
			{
				string[] _subStrs = connectionStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				int comPortIdx = -1;

				for (int i = 0; i < _subStrs.Length; i++)
				{
					int firstIdx = _subStrs[i].IndexOf("COM");
					if (firstIdx == 0)
					{
						comPortIdx = i;
						break;
					}
				}

				// The port name must be the first or second field; e.g. RS232;COM3;9600;N;1 has it
				// at index 1. It must be followed by the speed, a one-character parity and a
				// one-character stop-bit field.
				if (comPortIdx == 0
					|| comPortIdx == 1)
				{
					if (_subStrs.Length >= comPortIdx + 4
						&& _subStrs[comPortIdx].Length > 0
						&& _subStrs[comPortIdx + 1].Length > 0
						&& _subStrs[comPortIdx + 2].Length == 1
						&& _subStrs[comPortIdx + 3].Length == 1)
					{
						int mySpeed;
						if (int.TryParse(_subStrs[comPortIdx + 1], out mySpeed) && mySpeed > 0)
						{
							// Only '2' selects two stop bits and any other character gives one; an
							// unknown parity letter gives None.
							StopBits stopBits = _subStrs[comPortIdx + 3][0] == '2' ? StopBits.Two : StopBits.One;
							Parity parityBits = Parity.None;
							switch (_subStrs[comPortIdx + 2][0])
							{
								case 'E': parityBits = Parity.Even; break;
								case 'M': parityBits = Parity.Mark; break;
								case 'O': parityBits = Parity.Odd; break;
								case 'S': parityBits = Parity.Space; break;
								default: parityBits = Parity.None; break;
							}

							if (_subStrs[0] == "RS232")
							{
								Handshake handShake = Handshake.None;
								bool? rts = false;
								bool? dtr = false;

								// Handshake options are read from the sixth field onward. For
								// example, RS232;COM3;9600;N;1;RTSCTS leaves RTS null and requests
								// RTS/CTS handshaking, while DTR and RTS switch those lines on.
								if (_subStrs.Length > 5)
								{
									for (int i = 5; i < _subStrs.Length; i++)
									{
										switch (_subStrs[i])
										{
											case "DTR":
												dtr = true;
												break;
											case "RTS":
												rts = true;
												handShake = Handshake.None;
												break;
											case "RTSCTS":
												rts = null;
												handShake = Handshake.RequestToSend;
												break;
										}
									}
								}
								res = new LinkChannelSettings_SerialPort(_subStrs[comPortIdx], mySpeed, parityBits, stopBits, handShake, dtr, rts);
							}
							else
							{
								res = new LinkChannelSettings_SerialPort(_subStrs[comPortIdx], mySpeed, parityBits, stopBits);
							}
						}
					}
				}
			}
			else if (connectionStr.Contains(',') && (connectionStr.Contains('.') || connectionStr.Contains(':')))
			{
				string _connStr = connectionStr;
				// Everything from a CR-LF followed by '[' onward is dropped before the text is
				// split into host and port.
				int delimiterPos = connectionStr.IndexOf("\r\n[");
				if (delimiterPos >= 0)
					_connStr = connectionStr.Remove(delimiterPos);

				string[] _setupStrs = _connStr.Split(',');
				if (_setupStrs.Length >= 2)
				{
					//пытаемся сделать из полей объекты
					int iPort;
					if (!int.TryParse(_setupStrs[1], out iPort))
						return null;

					IPAddress iPAdr = null;
					if (_setupStrs[0] == "localhost")
					{
						iPAdr = IPAddress.Loopback;
					}
					else
					{
						if (!IPAddress.TryParse(_setupStrs[0], out iPAdr))
							iPAdr = null;
					}
					if (iPAdr != null)
					{
						// Settings bound to the IPv4 or IPv6 wildcard address are marked as not
						// outgoing; any concrete address is outgoing.
						bool isOutputFrame = iPAdr.ToString() != (IPAddress.Any.ToString()) && iPAdr.ToString() != (IPAddress.IPv6Any.ToString());
						res = new LinkChannelSettings_INET_TCP(true, isOutputFrame, iPAdr, iPort, 0);
					}
				}
			}
			else
			{
				string[] lines = connectionStr.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				if (lines.Length > 0)
				{
					long l_phoneNumber = 0;
					// A modem string needs at least three lines, with a number after the first
					// character of the first line. The first line is kept as the number only when
					// the third line contains the outgoing-call text; otherwise the number is
					// null.
					if (lines.Length >= 3
						&& lines[0] != null
						&& lines[0].Length > 1
						&& long.TryParse(lines[0].Substring(1), out l_phoneNumber))
					{
						if (lines[2].Contains("Исходящий звонок"))
							res = new LinkChannelSettings_GSMModem(lines[0], 0);
						else
							res = new LinkChannelSettings_GSMModem(null, 0);
					}
					else
					{
						res = new LinkChannelSettings_GSMModem(null, 0);
					}
				}
			}

			return res;
		}
	}
}
