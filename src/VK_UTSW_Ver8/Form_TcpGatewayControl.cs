/*
 * Lets the user pick a local IP address and port, start or stop a TCP server on a
 * UniversalMasterDevice, and saves those choices to the settings object when the form closes. The
 * constructors store the device and the last interface and port. Load reflects a server that is
 * already listening, fills the address list, clamps the port and may auto-start. Starting is done
 * by checking the On button. Stopping only requests a stop, and timer1 then polls the device until
 * it reports stopped. m_LocalIPAddresses is kept index-for-index with the combo box items, so a
 * selected index maps straight to an address.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDELIX.DataIO;
using System.Net;
using System.Net.NetworkInformation;

namespace VK_UTSW_Ver8 {
	internal partial class Form_TcpGatewayControl : Form {
		private string m_LastTcpGatewayInterface = null;
		private int m_LastTcpGatewayPort = 5000;
		private List<IPAddress> m_LocalIPAddresses = new List<IPAddress>();

		UniversalMasterDevice modbusTcpGatewayRef = null;
		public Form_TcpGatewayControl() {
			InitializeComponent();
		}

		public Form_TcpGatewayControl(UniversalMasterDevice modbusTcpGateway,
				string lastTcpGatewayInterface,
				int lastTcpGatewayPort)
				: this() {
			m_LastTcpGatewayInterface = lastTcpGatewayInterface;
			m_LastTcpGatewayPort = lastTcpGatewayPort;
			modbusTcpGatewayRef = modbusTcpGateway;
		}

		/// <summary>
		/// Counts timer ticks while waiting for a stop. With the 333 ms interval, dividing by 3
		/// gives roughly seconds, so 7 ticks shows 2.
		/// </summary>
		private int m_WaitStoppedPass = 0;
		private bool m_AutostartEnabled = false;
		private TelteNexSoftSettings m_MySettings = null;

		public Form_TcpGatewayControl(UniversalMasterDevice m_PacketSheduler,
				TelteNexSoftSettings m_MySettings,
				bool autostartEnabled)
				: this()  {
			modbusTcpGatewayRef = m_PacketSheduler;
			this.m_MySettings = m_MySettings;
			m_AutostartEnabled = autostartEnabled;
			if(m_MySettings != null) {
				m_LastTcpGatewayInterface = m_MySettings.TcpGateway_LastInterfaceStr;
				// A stored port of 0 is treated as unset, which keeps the default of 5000.
				if(m_MySettings.TcpGateway_LastPort != 0) {
					m_LastTcpGatewayPort = m_MySettings.TcpGateway_LastPort;
				}
			}
		}

		private void checkBox_GatewayOnOff_CheckedChanged(object sender, EventArgs e) {
			RadioButton activeButton = sender as RadioButton;
			RadioButton otherButton = null;

			// Each check change also unchecks the other button and fires this handler for it with
			// Checked false. Requiring Checked and Enabled means only the newly checked, enabled
			// button acts.
			bool isOnButton = sender == radioButtonOn && activeButton.Checked && activeButton.Enabled;
			bool isOffButton = sender == radioButtonOff && radioButtonOff.Checked && radioButtonOff.Enabled;

			if(activeButton != null) {
				if(isOnButton && activeButton.Checked) {
					otherButton = radioButtonOff;
				} else if(isOffButton && activeButton.Checked) {
					otherButton = radioButtonOn;
				}
			}

			// Both buttons are disabled and repainted at once, so the locked state is visible
			// before the server call below runs.
			if(otherButton != null) {
				activeButton.Enabled = false;
				otherButton.Enabled = false;

				activeButton.Invalidate();
				otherButton.Invalidate();

				activeButton.Update();
				otherButton.Update();
			}

			// Here otherButton is the Off button. Interface and port stay locked while the server
			// runs.
			if(isOnButton && comboBox_EthIFaces.SelectedIndex >= 0) {
				IPEndPoint ep1 = new IPEndPoint(m_LocalIPAddresses[comboBox_EthIFaces.SelectedIndex], (int)numericUpDown_Port.Value);
				modbusTcpGatewayRef.StartTcpServer(new IPEndPoint[] { ep1 });
				otherButton.Enabled = true;
				comboBox_EthIFaces.Enabled = false;
				numericUpDown_Port.Enabled = false;
				this.Text = "Шлюз (TCP) обмена данными с приборами - в работе";
			}
			// This only requests the stop. The buttons and fields stay disabled until timer1_Tick
			// sees the server has stopped.
			if(isOffButton) {
				IPEndPoint ep1 = new IPEndPoint(m_LocalIPAddresses[comboBox_EthIFaces.SelectedIndex], (int)numericUpDown_Port.Value);
				// Тут нужен поток. Иначе ждем OnStoppedTcpServer с EventWait
				modbusTcpGatewayRef.BeginStop_TcpServer();
				m_WaitStoppedPass = 0;
				timer1.Start();
				this.Text = "Шлюз (TCP) обмена данными с приборами - запрос останова...";
			}
		}

		private void Form_TcpGatewayControl_Load(object sender, EventArgs e) {
			// If the device already listens, the form adopts its first endpoint and leaves only
			// the Off button enabled.
			List<IPEndPoint> allowableIPEP = modbusTcpGatewayRef.GetListenEndPoints();
			if(allowableIPEP.Count > 0) {
				m_LastTcpGatewayInterface = allowableIPEP[0].Address.ToString();
				m_LastTcpGatewayPort = allowableIPEP[0].Port;
				comboBox_EthIFaces.Enabled = false;
				numericUpDown_Port.Enabled = false;
				radioButtonOn.Enabled = false;
				radioButtonOff.Enabled = false;

				radioButtonOn.Invalidate();
				radioButtonOn.Update();

				radioButtonOff.Invalidate();
				radioButtonOff.Update();

				radioButtonOn.Checked = false; // есть какой-то визуальный эффект - активизации радиокнопок.
				radioButtonOff.Enabled = true;
			}
			// Calls the drop-down handler directly to fill the list and preselect the last
			// interface.
			comboBox_EthIFaces_DropDown(comboBox_EthIFaces, EventArgs.Empty);
			// Clamps into the control's range, so port 80 becomes 1024 and 70000 becomes 65535.
			if(m_LastTcpGatewayPort < (int)numericUpDown_Port.Minimum) {
				numericUpDown_Port.Value = numericUpDown_Port.Minimum;
			} else if(m_LastTcpGatewayPort > (int)numericUpDown_Port.Maximum) {
				numericUpDown_Port.Value = numericUpDown_Port.Maximum;
			} else {
				numericUpDown_Port.Value = (decimal)m_LastTcpGatewayPort;
			}
			if(m_MySettings != null) {
				checkBox_Autostart.Checked = m_MySettings.TcpGateway_Autostart;
				// Checking On fires the handler that starts the server, but not if Load already
				// disabled the button for a running server.
				if((m_MySettings.TcpGateway_Autostart) && (m_AutostartEnabled)) {
					radioButtonOn.Checked = true;
				}
			}
		}

		private void comboBox_EthIFaces_DropDown(object sender, EventArgs e) {
			ComboBox cb = sender as ComboBox;
			// Both lists are rebuilt together so their indices stay aligned. Entry 0 is
			// IPAddress.Any, the "all interfaces" choice.
			m_LocalIPAddresses.Clear();
			cb.Items.Clear();
			m_LocalIPAddresses.Add(IPAddress.Any);
			cb.Items.Add("Все интерфейсы");
			if(string.IsNullOrEmpty(m_LastTcpGatewayInterface) || (m_LastTcpGatewayInterface == IPAddress.Any.ToString())) {
				cb.SelectedIndex = 0;
			}
			foreach(NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces()) {
				IPInterfaceProperties ipProp = ni.GetIPProperties();
				if(ipProp != null) {
					foreach(var item in ipProp.UnicastAddresses) {
						m_LocalIPAddresses.Add(item.Address);
						string ipaddrStr = item.Address.ToString();
						int selInd = cb.Items.Add(ipaddrStr);
						// Matching is by string, and a later match overrides an earlier one. With
						// no match, index 0 is chosen after the loop.
						if(ipaddrStr == m_LastTcpGatewayInterface) {
							cb.SelectedIndex = selInd;
						}
					}
				}
			}
			if(cb.SelectedIndex < 0) {
				cb.SelectedIndex = 0;
			}
		}

		private void timer1_Tick(object sender, EventArgs e) {
			// Once stopped, the polling ends and the controls are unlocked for a new start.
			if(modbusTcpGatewayRef.CheckStopped_TcpServer()) {
				((Timer)sender).Stop();
				radioButtonOn.Enabled = true;
				comboBox_EthIFaces.Enabled = true;
				numericUpDown_Port.Enabled = true;
				this.Text = "Шлюз (TCP) обмена данными с приборами - остановлен";
				return;
			}
			m_WaitStoppedPass++;
			this.Text = "Шлюз (TCP) обмена данными с приборами - останавливается..." + (m_WaitStoppedPass / 3).ToString();
		}

		private void Form_TcpGatewayControl_FormClosing(object sender, FormClosingEventArgs e) {
			if(m_MySettings != null) {
				// Saves the address string from the parallel list, not the combo box text.
				if(comboBox_EthIFaces.SelectedIndex >= 0) {
					m_MySettings.TcpGateway_LastInterfaceStr = m_LocalIPAddresses[comboBox_EthIFaces.SelectedIndex].ToString();
				} else {
					m_MySettings.TcpGateway_LastInterfaceStr = IPAddress.Any.ToString();
				}
				m_MySettings.TcpGateway_LastPort = (int)numericUpDown_Port.Value;
				m_MySettings.TcpGateway_Autostart = checkBox_Autostart.Checked;
			}
		}
	}
}
