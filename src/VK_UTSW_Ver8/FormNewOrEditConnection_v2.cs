/*
 * Lets the user pick a slave device type and one link channel (serial port, TCP/IP or GSM modem,
 * plus a Bluetooth tab that is removed at load) and turns the form's controls into a
 * SlaveDeviceConnectionInfo. The constructor filters the offered device types by family and seeds
 * a few checkboxes. The Load handler fills the port, endpoint and phone-number lists, then selects
 * a device. That selection's handler loads the device's limits into the controls and copies any
 * stored channel settings over them. On confirm, GetDevice_NewConnectionInfo runs the builder for
 * the selected tab, and the click handler stores the result, writes recently used endpoints, phone
 * numbers and flags back into the shared settings object, and closes with OK. Serial port names
 * come from a nested helper that can also query WMI for descriptions, called inline or through a
 * BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace VK_UTSW_Ver8
{
    partial class FormNewOrEditConnection_v2 : Form // Предложение добавить новое устройство или изменить порты связи существующего устройства
    {
        /// <summary>
        /// Sentinel entry placed at the top of the firmware-version list.
        /// GetDevice_NewConnectionInfo maps it to a null DeviceFWVersion, and
        /// LoadDeviceConnectionProperties selects it when an edited connection has a null version,
        /// so null and this text stand for each other.
        /// </summary>
        internal const string C_AUTODETECT_FWVER = "Автоматически"; // Таким пунктом в листе версий прошивок предлагается выбор: показать карты ВСЕХ версий прошивок или определить версию автоматически
        /// <summary>
        /// Per-channel switches read by the Load handler, which removes the tab of any channel set
        /// to false, and by GetDevice_NewConnectionInfo, which only builds settings for enabled
        /// channels. They are readonly and set only here, so with these values the Bluetooth tab is
        /// always removed and the other three stay.
        /// </summary>
        private readonly bool m_Available_Bluetooth = false;
        private readonly bool m_Available_SerialPort = true;
        private readonly bool m_Available_TcpIp = true;
        private readonly bool m_Available_GsmModem = true;

        /// <summary>
        /// Device family used to filter the offered types; Group_ALL accepts every type regardless
        /// of the group in its attribute.
        /// </summary>
        private readonly AvailableDevicesFamiliesEnum m_SelectedDeviceFamily = AvailableDevicesFamiliesEnum.Group_ALL;

        /// <summary>
        /// Offered device types keyed by display name. Items in comboBoxSelectedDevice are added in
        /// this list's sorted key order, so a combo index is also an index into Keys and Values;
        /// the handlers rely on that to map a selection back to a type. Stays null when the
        /// constructor receives no type list.
        /// </summary>
        private SortedList<string, Type> _SupportedSlaveDeviceTypes = null;

        /// <summary>
        /// Existing connection whose values are shown; in edit mode it also decides the device
        /// choice, address, protocol, firmware version and description.
        /// </summary>
        private SlaveDeviceConnectionInfo m_SelectedDevConnInfo = null;

        /// <summary>
        /// Shared settings object this form reads defaults from and writes back to: last added
        /// device name, the recent endpoints list (which mixes "address,port" entries and phone
        /// numbers), modem connection info and last-used flags.
        /// </summary>
        private TelteNexSoftSettings m_TelteNexSoftSettingsRef = null;
        private bool m_isEditMode = false;

        /// <summary>
        /// Result read by the caller after the dialog closes; set at the end of each confirm click,
        /// null when no valid connection could be built.
        /// </summary>
        public SlaveDeviceConnectionInfo M_ResultUfgDeviceConnectionInfo = null;

        /// <summary>
        /// Port name plus optional description and maximum baud rate; instances come only from
        /// GetSerialPortAdvancedInfo, since the constructor is private.
        /// </summary>
        internal class SerialPortAdvancedInfo
            {
                public readonly String PortName;
                private String m_Description;
                private UInt32? m_MaxBaudrate;

                static Comparison<String> S_ComPortNamesCMP = new Comparison<string>(M_COMPortsComparsionImpl);
                /// <summary>
                /// Compares two port names by number when both are longer than three characters,
                /// share their first three characters and have int-parsable remainders; otherwise
                /// falls back to String.Compare. Example: "COM2" vs "COM10" compares 2 with 10 and
                /// returns -1, so COM2 sorts first, whereas a plain string comparison would put
                /// "COM10" first because '1' comes before '2'.
                /// </summary>
                static private int M_COMPortsComparsionImpl(String a, String b)
                {
                    int ia, ib;
                    int iRet = 0;
                    if (
                        (a.Length > 3) &&
                        (b.Length > 3) &&
                        (a[0] == b[0]) &&
                        (a[1] == b[1]) &&
                        (a[2] == b[2]) &&
                        int.TryParse(a.Substring(3), out ia) &&
                        int.TryParse(b.Substring(3), out ib)
                        )
                    {
                        iRet = ia == ib ? 0 : ia > ib ? 1 : -1;
                    }
                    else
                    {
                        iRet = String.Compare(a, b);
                    }
                    return iRet;
                }

                public String Description
                {
                    get
                    {
                        return m_Description;
                    }
                }

                public UInt32? MaxBaudrate
                {
                    get
                    {
                        return m_MaxBaudrate;
                    }
                }

                private SerialPortAdvancedInfo(String _PortName)
                {
                    PortName = _PortName;
                }

                /// <summary>
                /// Lists names from SerialPort.GetPortNames, sorted with the comparison above, and
                /// returns null when there are none. When getAdvancedInfo is true on entry it also
                /// queries Win32_SerialPort through WMI and copies Description and MaxBaudRate onto
                /// the entries whose name equals the WMI DeviceID; ports WMI does not report keep
                /// null values. On return the flag tells whether that query finished in under 3000
                /// ms; if it was false on entry it stays false. The query blocks, so a UI-thread
                /// caller waits for it.
                /// </summary>
                static public IList<SerialPortAdvancedInfo> GetSerialPortAdvancedInfo(ref bool getAdvancedInfo)
                {
                    List<SerialPortAdvancedInfo> spaiList = null;
                    String[] portsNames = System.IO.Ports.SerialPort.GetPortNames();
                    if ((portsNames != null) && (portsNames.Length > 0))
                    {
                        // Sorting is only needed for two or more names.
                        if (portsNames.Length > 1)
                        {
                            Array.Sort<String>(portsNames, S_ComPortNamesCMP);
                        }
                        spaiList = new List<SerialPortAdvancedInfo>(portsNames.Length);
                        for (int iImapIdx = 0; iImapIdx < portsNames.Length; iImapIdx++)
                        {
                            SerialPortAdvancedInfo spaiTmp = new SerialPortAdvancedInfo(portsNames[iImapIdx]);
                            spaiList.Add(spaiTmp);
                        }
                        if (getAdvancedInfo)
                        {
                            System.Diagnostics.Stopwatch w = Stopwatch.StartNew();
                            // Same order as the indexes used below: 0 is the key matched against
                            // the port name, 1 the description, 2 the baud rate.
                            String[] properties = { "DeviceID", "Description", "MaxBaudRate" };
                            System.Management.ManagementObjectSearcher mos = new System.Management.ManagementObjectSearcher(String.Format(
                                "SELECT {0} FROM Win32_SerialPort", String.Join(",", properties)));
                            if (mos != null)
                            {
                                // Rewindable false allows a single enumeration, which is all the
                                // one foreach needs; ReturnImmediately false makes Get wait for
                                // the complete result.
                                mos.Options.DirectRead = false;
                                mos.Options.Rewindable = false;
                                mos.Options.ReturnImmediately = false;

                                foreach (System.Management.ManagementObject tmpObj in mos.Get())
                                {
                                    String tmpPortName = tmpObj.GetPropertyValue(properties[0]) as String;
                                    if (!String.IsNullOrEmpty(tmpPortName))
                                    {
                                        SerialPortAdvancedInfo targetInfo = null;
                                        // Linear search by name; a WMI entry with no matching port
                                        // is ignored.
                                        for (int iImapIdx = 0; iImapIdx < spaiList.Count; iImapIdx++)
                                        {
                                            if (spaiList[iImapIdx].PortName == tmpPortName)
                                            {
                                                targetInfo = spaiList[iImapIdx];
                                                break;
                                            }
                                        }
                                        if (targetInfo != null)
                                        {
                                            targetInfo.m_Description = tmpObj.GetPropertyValue(properties[1]) as String;
                                            object omv = tmpObj.GetPropertyValue(properties[2]);
                                            // Set only when the value arrives boxed as UInt32; any
                                            // other type leaves MaxBaudrate null.
                                            if ((omv != null) && (omv is UInt32))
                                            {
                                                targetInfo.m_MaxBaudrate = (UInt32)omv;
                                            }
                                        }
                                    }
                                }
                                mos.Dispose();
                            }
                            w.Stop();
                            // Overwrites the caller's flag: true only if the WMI part took under
                            // 3000 ms, so a 3200 ms query returns false.
                            getAdvancedInfo = w.ElapsedMilliseconds < 3000L;
                        }
                    }
                    return spaiList;
                }
            }
        /// <summary>
        /// Order matches the comboBoxSerPort items, so SetControlsFrom and
        /// buttonUpdateSerialPorts_Click index it with the combo's selected index; replaced as a
        /// whole after a refresh.
        /// </summary>
        IList<SerialPortAdvancedInfo> m_SerialPortsInfo = null; // Список имен и расширенных данных обнаруженных COM-портов
        /// <summary>
        /// Port chosen before a list refresh, used by the completion handler to reselect the same
        /// port among the new items.
        /// </summary>
        String m_SelectedSerialPortName = null;


        /// <summary>
        /// Only its presence is used here: a non-null wrapper enables and preselects
        /// radioButton_UseBT40 at load.
        /// </summary>
        GALDELIX.Communications.WorkWith_WrapplerBTLE m_btleWrappler = null;

        /// <summary>
        /// Builds the controls only; every field keeps its initializer value.
        /// </summary>
        public FormNewOrEditConnection_v2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps only the device types carrying an I_Am_SlaveDeviceImpl attribute whose group
        /// matches the requested family, or any group for Group_ALL, then stores the existing
        /// connection and settings. If _AvailableDevicesListRef is null only the wrapper is stored
        /// and the form stays in add mode. The checkbox values set at the end are only starting
        /// values; SetControlsFrom may overwrite them from the same connection during Load.
        /// </summary>
        public FormNewOrEditConnection_v2(GALDELIX.Communications.WorkWith_WrapplerBTLE _btleWrappler, 
            bool isEditMode,
            SortedList<String, Type> _AvailableDevicesListRef, 
            SlaveDeviceConnectionInfo _SelectedDevConnInfo, 
            TelteNexSoftSettings last_TelteNexSoftSettingsRef, 
            AvailableDevicesFamiliesEnum _SelectedDeviceFamily)
            : this()
        {
            m_btleWrappler = _btleWrappler;

            if (_AvailableDevicesListRef != null)
            {
                m_isEditMode = isEditMode;
                m_SelectedDeviceFamily = _SelectedDeviceFamily;
                _SupportedSlaveDeviceTypes = new SortedList<string, Type>();
                for (int idx = 0; idx < _AvailableDevicesListRef.Count; idx++)
                {
                    Type devType = _AvailableDevicesListRef.Values[idx];
                    // With inherit false only attributes declared on the type itself count.
                    Object[] oAttrs = devType.GetCustomAttributes(typeof(I_Am_SlaveDeviceImpl), false);
                    if ((oAttrs != null) && (oAttrs.Length > 0))
                    {
                        foreach (Object oAttr in oAttrs)
                        {
                            if (oAttr is I_Am_SlaveDeviceImpl)
                            {
                                if (((I_Am_SlaveDeviceImpl)oAttr).MyDevicesGroup == m_SelectedDeviceFamily || m_SelectedDeviceFamily == AvailableDevicesFamiliesEnum.Group_ALL)
                                {
                                    _SupportedSlaveDeviceTypes.Add(_AvailableDevicesListRef.Keys[idx], devType);
                                }
                            }
                        }
                    }
                }
                m_SelectedDevConnInfo = _SelectedDevConnInfo;
                m_TelteNexSoftSettingsRef = last_TelteNexSoftSettingsRef;

                if ((_SelectedDevConnInfo != null) && (_SelectedDevConnInfo.LinkChannelSettings != null))
                {
                    // A modem connection keeps its own call direction; any other channel shows the
                    // direction last remembered in the settings.
                    if (_SelectedDevConnInfo.LinkChannelSettings.ChannelType == IOChannelType.Serial_ATModem_CSD)
                    {
                        chbx_OutgoingCall.Checked = _SelectedDevConnInfo.LinkChannelSettings.IsOut;
                    }
                    else
                    {
                        chbx_OutgoingCall.Checked = m_TelteNexSoftSettingsRef.Last_CSDModemOutgoingCall;
                    }
                    
                    // For TCP channels (Internet or LAN) server mode is the inverse of IsOut;
                    // other channels take the remembered server-mode flag. Changing Checked here
                    // raises checkBoxServerMode_CheckedChanged, which rewrites the endpoint text
                    // before Load fills the list.
                    if ((_SelectedDevConnInfo.LinkChannelSettings.ChannelType == IOChannelType.Internet) || (_SelectedDevConnInfo.LinkChannelSettings.ChannelType == IOChannelType.LAN))
                    {
                        checkBoxServerMode.Checked = !_SelectedDevConnInfo.LinkChannelSettings.IsOut;
                    }
                    else
                    {
                        checkBoxServerMode.Checked = m_TelteNexSoftSettingsRef.Last_TCPServerMode;
                    }

                }
            }
        }

        /// <summary>
        /// Copies a stored channel's values into the controls of the matching tab, keeps the
        /// settings object in that tab's Tag and selects the tab. A null argument changes no
        /// control. It runs after LoadDeviceConnectionProperties, so the stored values win over the
        /// device defaults loaded there.
        /// </summary>
        private void SetControlsFrom(LinkChannelSettingsA channelSettings)
        {
            LinkChannelSettings_SerialPort returnedSerialPortSettings = channelSettings as LinkChannelSettings_SerialPort;
            LinkChannelSettings_INET_TCP returnedInetSettings = channelSettings as LinkChannelSettings_INET_TCP;
            // Undefined when there is no channel; used below to tell LAN from Internet and RS232
            // from other serial types.
            IOChannelType usedChannelType = channelSettings != null ? channelSettings.ChannelType : IOChannelType.Undefined;


            if (channelSettings != null)
            {
                numericUpDown1.Enabled = true;
                decimal dec = channelSettings.AdditDelay_ms;

                // Clamped into the box's range (0 to 9999 from the designer) because assigning a
                // Value outside Minimum..Maximum throws; a stored 12000 ms shows as 9999.
                if (dec < numericUpDown1.Minimum)
                {
                    numericUpDown1.Value = numericUpDown1.Minimum;
                }
                else if (dec > numericUpDown1.Maximum)
                {
                    numericUpDown1.Value = numericUpDown1.Maximum;
                }
                else
                {
                    numericUpDown1.Value = dec;
                }
            }

            if (returnedInetSettings != null)
            {
                // Отобразить настройки IP
                comboBoxIPEndPoints.Text = returnedInetSettings.IpAddress.ToString() + "," + returnedInetSettings.IpPort.ToString();
                // Inverse of IsOut, the same relation GetSettingsForTCP uses when it builds the
                // channel.
                checkBoxServerMode.Checked = !returnedInetSettings.IsOut;
                // LAN channels check the box, Internet channels clear it.
                checkBoxLAN.Checked = (usedChannelType == IOChannelType.LAN);
                
                tabPage_TcpIp.Tag = returnedInetSettings;
                tabControl1.SelectedTab = tabPage_TcpIp;
            }

            LinkChannelSettings_GSMModem returnedGsmChannelSettings = channelSettings as LinkChannelSettings_GSMModem;
            if (returnedGsmChannelSettings != null)
            {
                // Отобразить настройки модема
                comboBoxTelNumbers.Text = returnedGsmChannelSettings.ShortInfo;
                // Outgoing when a phone number is stored; GetSettingsForGSMModem stores a null
                // number for incoming calls, so the two stay consistent.
                chbx_OutgoingCall.Checked = !String.IsNullOrEmpty(returnedGsmChannelSettings.m_TelNum);
                tabPage_Modem.Tag = returnedGsmChannelSettings;
                tabControl1.SelectedTab = tabPage_Modem;
            }

            if (returnedSerialPortSettings != null)
            {
                // Selects by position, since an index in m_SerialPortsInfo equals the item index
                // in comboBoxSerPort. A stored port that is no longer present leaves the selection
                // as it was.
                if (m_SerialPortsInfo != null)
                {
                    for (int sprdIdx = 0; sprdIdx < m_SerialPortsInfo.Count; sprdIdx++)
                    {
                        if (m_SerialPortsInfo[sprdIdx].PortName == returnedSerialPortSettings.PortName)
                        {
                            comboBoxSerPort.SelectedIndex = sprdIdx;
                            break;
                        }
                    }
                }

                // Selects an item equal to the stored baud rate if one exists; otherwise the first
                // speed, so a speed is always selected when the list has any.
                comboBoxSerSpeed.SelectedItem = returnedSerialPortSettings.Baudrate;
                if ((comboBoxSerSpeed.SelectedIndex < 0) && (comboBoxSerSpeed.Items.Count > 0))
                {
                    comboBoxSerSpeed.SelectedIndex = 0;
                }
                
                // Works because the combo items follow System.IO.Ports.Parity: None 0, Odd 1, Even
                // 2, Mark 3, Space 4; a stored Even selects index 2.
                comboBoxParity.SelectedIndex = (int)(returnedSerialPortSettings.Parity);
                checkBox_TwoStopBits.Checked = returnedSerialPortSettings.StopBits == System.IO.Ports.StopBits.Two;
               

                // Only RS232 exposes handshake, RTS and DTR; other serial types clear and lock
                // them.
                if (usedChannelType == IOChannelType.SerialPort_RS232)
                {
                    checkBoxUseHWHandshake.Enabled = true;
                    checkBoxRts.Enabled = true;
                    checkBoxDtr.Enabled = true;


                    // Tri-state mapping: null shows as Indeterminate, true as Checked, false as
                    // Unchecked; GetSettingsForSerialPort maps back the same way.
                    checkBoxDtr.CheckState = returnedSerialPortSettings.DtrEnable.HasValue ? (returnedSerialPortSettings.DtrEnable.Value ?
                        CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;

                    // Changing Checked raises checkBoxRts_CheckedChanged, which enables or
                    // disables RTS and DTR, so the RTS lines after it decide RTS's final state.
                    checkBoxUseHWHandshake.Checked = returnedSerialPortSettings.Handshake == System.IO.Ports.Handshake.RequestToSend;
                    if (returnedSerialPortSettings.Handshake != System.IO.Ports.Handshake.RequestToSend)
                    {
                        checkBoxRts.CheckState = returnedSerialPortSettings.RtsEnable.HasValue ? 
                            (returnedSerialPortSettings.RtsEnable.Value ?
                            CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
                    }
                    else
                    {
                        // With RequestToSend handshaking the port drives RTS itself, so the manual
                        // RTS box is cleared and locked.
                        checkBoxRts.Checked = false;
                        checkBoxRts.Enabled = false;
                    }
                }
                else
                {
                    checkBoxUseHWHandshake.Checked = false;
                    checkBoxRts.Checked = false;
                    checkBoxDtr.Checked = false;
                    checkBoxUseHWHandshake.Enabled = false;
                    checkBoxRts.Enabled = false;
                    checkBoxDtr.Enabled = false;
                }

                // Tag keeps the stored settings object with its tab.
                tabPage_SerialPort.Tag = returnedSerialPortSettings;
                tabControl1.SelectedTab = tabPage_SerialPort;
            }
        }

        /// <summary>
        /// Order matters here: channel lists are filled first, then selecting a device raises
        /// comboBoxSelectedDevice_SelectedIndexChanged, which loads that device's limits and
        /// applies the stored channel through SetControlsFrom. The serial list must exist by then
        /// for the stored port to be matched by index.
        /// </summary>
        private void FormNewOrEditConnection_Load(object sender, EventArgs e)
        {
            // Skips all loading when hosted in the designer.
            if (this.DesignMode)
            {
                return;
            }
            this.Text = m_isEditMode ? "Изменить параметры связи" : "Добавить новое устройство";

            // The adapter option is enabled only when a wrapper was passed, and is then
            // preselected.
            radioButton_UseBT40.Enabled = (m_btleWrappler != null);
            if (radioButton_UseBT40.Enabled)
            {
                radioButton_UseBT40.Checked = true;
            }

            // Removes the tabs of switched-off channels; Contains guards against removing a page
            // that is already gone.
            if( m_Available_Bluetooth == false && tabControl1.TabPages.Contains(tabPage_Bth))
            {
                tabControl1.TabPages.Remove(tabPage_Bth);
            }

            if (m_Available_GsmModem == false && tabControl1.TabPages.Contains(tabPage_Modem))
            {
                tabControl1.TabPages.Remove(tabPage_Modem);
            }

            if (m_Available_SerialPort == false && tabControl1.TabPages.Contains(tabPage_SerialPort))
            {
                tabControl1.TabPages.Remove(tabPage_SerialPort);
            }

            if (m_Available_TcpIp == false && tabControl1.TabPages.Contains(tabPage_TcpIp))
            {
                tabControl1.TabPages.Remove(tabPage_TcpIp);
            }

            if (m_Available_GsmModem)
            {
                String modemSettStr = "Модем:";
                if (m_TelteNexSoftSettingsRef.ModemConnectionInfo != null)
                {
                    // Port, baud rate, data bits, parity, stop bits and handshake joined by commas
                    // after the label text, for example "Модем: COM3,9600,8,None,One,None";
                    // button1_Click rebuilds the same format after the modem dialog.
                    modemSettStr += String.Format(" {0},{1},{2},{3},{4},{5}",
                        m_TelteNexSoftSettingsRef.ModemConnectionInfo.SerialPortName,
                        m_TelteNexSoftSettingsRef.ModemConnectionInfo.BaudRate,
                        m_TelteNexSoftSettingsRef.ModemConnectionInfo.DataBits,
                        m_TelteNexSoftSettingsRef.ModemConnectionInfo.Parity,
                        m_TelteNexSoftSettingsRef.ModemConnectionInfo.StopBits,
                        m_TelteNexSoftSettingsRef.ModemConnectionInfo.Handshake);
                }
                label_ModemSettings.Text = modemSettStr;

                // Добавить номер телефона
                if (m_TelteNexSoftSettingsRef != null && m_TelteNexSoftSettingsRef.Last_EndPointsList != null)
                {
                    comboBoxTelNumbers.Items.Clear();
                    ulong lTmp;
                    foreach (String telnumbStr in m_TelteNexSoftSettingsRef.Last_EndPointsList)
                    {
                        if ((telnumbStr.IndexOf(',') < 0) && (telnumbStr.Length >= 12) && (telnumbStr[0] == '+') && (UInt64.TryParse(telnumbStr.Substring(1), out lTmp)))
                        {
                            comboBoxTelNumbers.Items.Add(telnumbStr);
                        }
                    }
                }

                if (comboBoxTelNumbers.Items.Count > 0)
                {
                    // Preselects the last entry, which is the most recently appended one.
                    comboBoxTelNumbers.SelectedIndex = comboBoxTelNumbers.Items.Count - 1;
                }
                else
                {
                    // Default text shown when no number is remembered; it has the shape the
                    // outgoing-call check accepts.
                    comboBoxTelNumbers.Text = "+70000000000";
                }
            }

            if (m_Available_SerialPort)
            {
                // Обновить набор СОМ-портов
                bool adinfo = false;
                // Inline lookup with the WMI flag false, so loading is not slowed; descriptions
                // appear only after the refresh button.
                m_SerialPortsInfo = SerialPortAdvancedInfo.GetSerialPortAdvancedInfo(ref adinfo);
                if (m_SerialPortsInfo != null)
                {
                    foreach (SerialPortAdvancedInfo spai in m_SerialPortsInfo)
                    {
                        comboBoxSerPort.Items.Add(spai.PortName);
                    }
                }
                if (comboBoxSerPort.Items.Count == 0)
                {
                    comboBoxSerPort.Text = "COM-портов не обнаружено";
                }
            }

            if (m_Available_TcpIp)
            {
                if (m_TelteNexSoftSettingsRef != null && m_TelteNexSoftSettingsRef.Last_EndPointsList != null)
                {
                    comboBoxIPEndPoints.Items.Clear();
                    foreach (String iEndPoint in m_TelteNexSoftSettingsRef.Last_EndPointsList)
                    {
                        System.Net.IPAddress iNet;
                        int iPort;
                        int commaIdx = iEndPoint.IndexOf(',');
                        if ((commaIdx > 0) && (commaIdx + 1 < iEndPoint.Length) &&
                        System.Net.IPAddress.TryParse(iEndPoint.Substring(0, commaIdx), out iNet) &&
                        Int32.TryParse(iEndPoint.Substring(commaIdx + 1), out iPort))
                        {
                            comboBoxIPEndPoints.Items.Add(iEndPoint);
                        }
                    }
                }

                if (comboBoxIPEndPoints.Items.Count == 0)
                {
                    // Default endpoint shown when nothing is remembered.
                    comboBoxIPEndPoints.Text = @"127.0.0.1,502";
                }
                else
                {
                    comboBoxIPEndPoints.SelectedIndex = comboBoxIPEndPoints.Items.Count - 1;
                }
            }

            // Заполнить комбобокс с УСПД
            comboBoxSelectedDevice.Items.Clear();
            int idxToSelect = -1;

            // Add mode reselects the type added last time, else the first one. Setting
            // SelectedIndex raises SelectedIndexChanged, which loads that device's properties; -1
            // for an empty list is ignored by that handler.
            if (!m_isEditMode)
            {
                foreach (KeyValuePair<String, Type> kvp in _SupportedSlaveDeviceTypes)
                {
                    int itmIdx = comboBoxSelectedDevice.Items.Add(kvp.Key);
                    if (m_TelteNexSoftSettingsRef != null && m_TelteNexSoftSettingsRef.Last_AddedDeviceName == kvp.Key)
                    {
                        idxToSelect = itmIdx;
                    }
                }
                if (idxToSelect < 0 && comboBoxSelectedDevice.Items.Count > 0)
                {
                    idxToSelect = 0;
                }
                comboBoxSelectedDevice.SelectedIndex = idxToSelect;
            }
            else
            {
                // Edit mode selects the stored device type and locks the combo so only the channel
                // settings can change; the first type is used if the stored name is not offered.
                foreach (KeyValuePair<String, Type> kvp in _SupportedSlaveDeviceTypes)
                {
                    int itmIdx = comboBoxSelectedDevice.Items.Add(kvp.Key);
                    if (m_SelectedDevConnInfo != null && m_SelectedDevConnInfo.DeviceName == kvp.Key)
                    {
                        idxToSelect = itmIdx;
                    }
                }
                if (idxToSelect < 0 && comboBoxSelectedDevice.Items.Count > 0)
                {
                    idxToSelect = 0;
                }
                comboBoxSelectedDevice.SelectedIndex = idxToSelect;
                comboBoxSelectedDevice.Enabled = false;
            }
            // The confirm button reads "OK" in both modes.
            buttonAddSlaveDevice.Text = "OK";
            comboBoxSelectedDevice.Enabled = !m_isEditMode;

            if (m_isEditMode)
            {
                Image deviceImage = null;
                // Image preference: the picture stored with the connection, then the type
                // attribute's picture, then a built-in resource; with no attribute found the
                // picture box is left empty.
                if (m_SelectedDevConnInfo.DeviceImage64 != null)
                {
                    deviceImage = Image.FromStream(new System.IO.MemoryStream(m_SelectedDevConnInfo.DeviceImage64));
                }
                if (deviceImage == null)
                {
                    I_Am_SlaveDeviceImpl deviceAttrs = SlaveDevice_v3.S_GetSlaveAttributesByDeviceName(_SupportedSlaveDeviceTypes, m_SelectedDevConnInfo.DeviceName);
                    if (deviceAttrs != null)
                    {
                        if (deviceAttrs.DeviceTypePngImage64 != null)
                        {
                            deviceImage = Image.FromStream(new System.IO.MemoryStream(deviceAttrs.DeviceTypePngImage64));
                        }
                        else
                        {
                            deviceImage = GALDELIX.Forms.Properties.Resources.device_and_hardware_w_64;
                        }
                    }
                }
                pictureBox1.Image = deviceImage;
            }


            // Applies the stored channel once more after the device-change handler has run; in
            // edit mode the description also comes from the stored connection.
            if (m_SelectedDevConnInfo != null)
            {
                SetControlsFrom(m_SelectedDevConnInfo.LinkChannelSettings);
                if (m_isEditMode)
                {
                    textBoxAdditionalInfo.Text = m_SelectedDevConnInfo.Description;
                }
            }
        }

        /// <summary>
        /// Builds serial settings from the selected port, speed, parity and stop bits. Returns null
        /// when no port is selected, the device has no serial options or the selected speed text is
        /// not an integer. RS232 devices also get handshake, DTR and RTS; other serial types use
        /// the shorter constructor.
        /// </summary>
        private GALDELIX.DataIO.LinkChannelSettings_SerialPort GetSettingsForSerialPort(SlaveDevice_v3 slaveDeviceRef, int additDelay)
        {
            LinkChannelSettings_SerialPort settingsForSerialPort = null;

            if ((comboBoxSerPort.SelectedItem != null) &&
                (slaveDeviceRef.MySerialPortOptions_Ver2 != null))
            {
                // After a refresh an item can read "COM3 (description)", so the port name is the
                // text before the first space; "COM3 (USB Serial)" gives "COM3", and an item
                // without a space is used whole.
                int spaceIdx = comboBoxSerPort.SelectedItem.ToString().IndexOf(' ');
                String portName = spaceIdx > 0 ? comboBoxSerPort.SelectedItem.ToString().Substring(0, spaceIdx) : comboBoxSerPort.SelectedItem.ToString();

                int intTmp = 0;
                if (Int32.TryParse(comboBoxSerSpeed.SelectedItem.ToString(), out intTmp))
                {
                    System.IO.Ports.Parity parity;
                    // Reverse of the parity mapping in SetControlsFrom; index 0, or -1 for no
                    // selection, gives None.
                    switch (comboBoxParity.SelectedIndex)
                    {
                        case 1:
                            parity = System.IO.Ports.Parity.Odd;
                            break;
                        case 2:
                            parity = System.IO.Ports.Parity.Even;
                            break;
                        case 3:
                            parity = System.IO.Ports.Parity.Mark;
                            break;
                        case 4:
                            parity = System.IO.Ports.Parity.Space;
                            break;
                        default:
                            parity = System.IO.Ports.Parity.None;
                            break;
                    }
                    System.IO.Ports.StopBits stopBits = checkBox_TwoStopBits.Checked ? System.IO.Ports.StopBits.Two : System.IO.Ports.StopBits.One;
                    if (slaveDeviceRef.MySerialPortOptions_Ver2.ChannelType == IOChannelType.SerialPort_RS232)
                    {
                        System.IO.Ports.Handshake hnshk;
                        bool? dtr = null, rts = null;

                        // Indeterminate leaves dtr null; only Checked and Unchecked produce a
                        // value.
                        if (checkBoxDtr.CheckState == CheckState.Checked)
                        {
                            dtr = true;
                        }
                        if (checkBoxDtr.CheckState == CheckState.Unchecked)
                        {
                            dtr = false;
                        }

                        

                        // With hardware handshaking rts stays null, since the handshake controls
                        // that line.
                        if (checkBoxUseHWHandshake.Checked)
                        {
                            hnshk = System.IO.Ports.Handshake.RequestToSend;
                        }
                        else
                        {
                            hnshk = System.IO.Ports.Handshake.None;
                            if (checkBoxRts.CheckState == CheckState.Checked)
                            {
                                rts = true;
                            }
                            if (checkBoxRts.CheckState == CheckState.Unchecked)
                            {
                                rts = false;
                            }
                        }

                        settingsForSerialPort = new LinkChannelSettings_SerialPort(portName, intTmp, parity, stopBits, hnshk, dtr, rts, additDelay);
                    }
                    else
                    {
                        settingsForSerialPort = new LinkChannelSettings_SerialPort(portName, intTmp, parity, stopBits, additDelay);
                    }

                   
                }
            }

            return settingsForSerialPort;
        }


        private LinkChannelSettings_INET_TCP GetSettingsForTCP(SlaveDevice_v3 slaveDeviceRef, int additDelay)
        {
            LinkChannelSettings_INET_TCP settingsForInetChannel = null;

            String curText = comboBoxIPEndPoints.Text;


            int commaIdx = curText.IndexOf(',');

            if ((commaIdx > 0) && (commaIdx < curText.Length - 1))
            {

                System.Net.IPAddress tmpAdrress;
                int cnsPort;
                if (System.Net.IPAddress.TryParse(curText.Substring(0, commaIdx), out tmpAdrress) && Int32.TryParse(curText.Substring(commaIdx + 1), out cnsPort))
                {

                    bool isAnyAdapter = tmpAdrress.Equals(System.Net.IPAddress.Any) || tmpAdrress.Equals(System.Net.IPAddress.IPv6Any);

                    bool isServerMode = isAnyAdapter || checkBoxServerMode.Checked;

                    // The second argument is the outgoing flag, the inverse of server mode.
                    settingsForInetChannel = new LinkChannelSettings_INET_TCP(
                        checkBoxLAN.Checked,
                        !isServerMode,
                        tmpAdrress,
                        cnsPort,
                        additDelay);
                }
            }

            return settingsForInetChannel;
        }

        /// <summary>
        /// An outgoing call needs a number of at least 12 characters made of '+' followed by text
        /// that parses as UInt64, else null is returned; "+7000" is too short. An incoming call
        /// always succeeds with a null number.
        /// </summary>
        private LinkChannelSettings_GSMModem GetSettingsForGSMModem(SlaveDevice_v3 slaveDeviceRef, int additDelay)
        {
            LinkChannelSettings_GSMModem settingsForInetChannel = null;
            if (chbx_OutgoingCall.Checked)
            {
                ulong lTmp;
                String cbTelNumStr = (comboBoxTelNumbers.Text);
                if ((cbTelNumStr.Length >= 12) && (cbTelNumStr[0] == '+') && (UInt64.TryParse(cbTelNumStr.Substring(1), out lTmp)))
                {
                    settingsForInetChannel = new LinkChannelSettings_GSMModem(cbTelNumStr, additDelay);
                }
            }
            else
            {
                settingsForInetChannel = new LinkChannelSettings_GSMModem(null, additDelay);
            }
            return settingsForInetChannel;
        }

        /// <summary>
        /// Confirm handler, also called with a null sender by buttonSearchSerialDevices_Click. It
        /// builds the connection, records recently used values in the shared settings, sets
        /// DialogResult to OK only for a real click, which closes a modal dialog, and always stores
        /// the result, null on failure.
        /// </summary>
        private void buttonAddSlaveDevice_Click(object sender, EventArgs e)
        {
            SlaveDeviceConnectionInfo deviceConnInfo = GetDevice_NewConnectionInfo();
            if (deviceConnInfo != null)
            {
                LinkChannelSettingsA timeTransLinkChannel = deviceConnInfo.LinkChannelSettings;
                if (timeTransLinkChannel != null)
                {
                    // Only additions update the remembered device name; edits leave it.
                    if (!m_isEditMode)
                    {
                        m_TelteNexSoftSettingsRef.Last_AddedDeviceName = deviceConnInfo.DeviceName;
                    }

                    if (timeTransLinkChannel.ChannelType == IOChannelType.LAN || timeTransLinkChannel.ChannelType == IOChannelType.Internet)
                    {
                        
                        LinkChannelSettings_INET_TCP tmpTcpController = timeTransLinkChannel as LinkChannelSettings_INET_TCP;
                        // An outgoing TCP endpoint is remembered only when it is a list item
                        // (SelectedItem) not yet in the shared list; typed text is not saved here.
                        if (tmpTcpController != null && comboBoxIPEndPoints.SelectedItem != null && tmpTcpController.IsOut &&
                            !m_TelteNexSoftSettingsRef.Last_EndPointsList.Contains(comboBoxIPEndPoints.SelectedItem.ToString()))
                        {
                            // Если адрес устройства для того, чтоб мы присоединились к устройству
                            // Нужно запомнить этот адрес
                            int totalCount = 0;
                            int firstToDel = -1;
                            for (int epIdx = 0; epIdx < m_TelteNexSoftSettingsRef.Last_EndPointsList.Count; epIdx++)
                            {
                                if (m_TelteNexSoftSettingsRef.Last_EndPointsList[epIdx].IndexOf(',') > 7)
                                {
                                    totalCount++;
                                    if (firstToDel < 0) firstToDel = epIdx;
                                }
                            }
                            if (firstToDel >= 0 && totalCount >= 10)
                            {
                                m_TelteNexSoftSettingsRef.Last_EndPointsList.RemoveAt(firstToDel);
                            }
                            m_TelteNexSoftSettingsRef.Last_EndPointsList.Add(comboBoxIPEndPoints.SelectedItem.ToString());

                            m_TelteNexSoftSettingsRef.Last_TCPServerMode = checkBoxServerMode.Checked;
                        }
                    }
                    if (timeTransLinkChannel.ChannelType == IOChannelType.Serial_ATModem_CSD)
                    {
                        String strToAdd = comboBoxTelNumbers.Text;
                        // Same capping for phone numbers: entries matching the phone pattern are
                        // counted, and with ten or more the oldest is dropped before the new
                        // number is appended; only outgoing calls store a number.
                        if (timeTransLinkChannel.IsOut && !m_TelteNexSoftSettingsRef.Last_EndPointsList.Contains(strToAdd))
                        {
                            ulong lTmp;
                            int totalCount = 0;
                            int firstToDel = -1;
                            for (int epIdx = 0; epIdx < m_TelteNexSoftSettingsRef.Last_EndPointsList.Count; epIdx++)
                            {
                                if ((m_TelteNexSoftSettingsRef.Last_EndPointsList[epIdx].Length >= 12) && (m_TelteNexSoftSettingsRef.Last_EndPointsList[epIdx][0] == '+') && (UInt64.TryParse(m_TelteNexSoftSettingsRef.Last_EndPointsList[epIdx].Substring(1), out lTmp)))
                                {
                                    totalCount++;
                                    if (firstToDel < 0) firstToDel = epIdx;
                                }
                            }
                            if (firstToDel >= 0 && totalCount >= 10)
                            {
                                m_TelteNexSoftSettingsRef.Last_EndPointsList.RemoveAt(firstToDel);
                            }
                            m_TelteNexSoftSettingsRef.Last_EndPointsList.Add(strToAdd);
                        }

                        // Remembered for every modem confirmation; the constructor uses it as the
                        // default direction when the edited connection is not a modem one.
                        m_TelteNexSoftSettingsRef.Last_CSDModemOutgoingCall = chbx_OutgoingCall.Checked;
                    }



                    if (timeTransLinkChannel == null)
                    {
                        MessageBox.Show("Неверный формат сведений о канале связи");
                        M_ResultUfgDeviceConnectionInfo = null;
                    }
                    else
                    {
                        // A null sender marks an internal call that only needs the result, so the
                        // dialog stays open.
                        if (sender != null)
                        {
                            DialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                    }
                }
            }

            // Written on every path, so a failed build also clears an earlier result.
            M_ResultUfgDeviceConnectionInfo = deviceConnInfo;
        }


        /// <summary>
        /// Creates a fresh device instance of the chosen type, loads its limits and defaults into
        /// the controls, then reapplies the stored channel so it overrides those defaults. The
        /// index into Keys is valid because the items follow the sorted key order; -1 is ignored.
        /// </summary>
        private void comboBoxSelectedDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox senderCb = sender as ComboBox;
            if (senderCb == null || senderCb.SelectedIndex < 0)
            {
                return;
            }
            SlaveDevice_v3 selectedDevice = SlaveDevice_v3.S_CreateSlaveDeviceByName(_SupportedSlaveDeviceTypes, _SupportedSlaveDeviceTypes.Keys[senderCb.SelectedIndex]);
            
            LoadDeviceConnectionProperties(selectedDevice, m_SelectedDevConnInfo);

            if (m_SelectedDevConnInfo != null)
            {
                SetControlsFrom(m_SelectedDevConnInfo.LinkChannelSettings);
            }
        }

        /// <summary>
        /// Wired to the hardware-handshake checkbox, which is the sender: while it is checked, the
        /// manual RTS and DTR boxes are locked.
        /// </summary>
        private void checkBoxRts_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox senderCb = sender as CheckBox;
            checkBoxRts.Enabled = !senderCb.Checked;
            checkBoxDtr.Enabled = !senderCb.Checked;
        }

        /// <summary>
        /// Checking server mode puts the wildcard address with a placeholder port the user must
        /// replace, since GetSettingsForTCP rejects a non-numeric port. Clearing it empties the
        /// text and selects the first remembered endpoint, if any.
        /// </summary>
        private void checkBoxServerMode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (((CheckBox)sender).Checked)
                {
                    comboBoxIPEndPoints.Text = "0.0.0.0,<Порт?>";
                }
                else
                {
                    comboBoxIPEndPoints.ResetText();
                    if (comboBoxIPEndPoints.Items.Count > 0)
                    {
                        comboBoxIPEndPoints.SelectedIndex = 0;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts a background refresh of the port list. The current port name is saved first
        /// because the items are cleared, and the button stays disabled until the completion
        /// handler runs, which also keeps RunWorkerAsync from being called while the worker is
        /// busy, where it would throw.
        /// </summary>
        private void buttonUpdateSerialPorts_Click(object sender, EventArgs e)
        {
            if (m_SerialPortsInfo != null && comboBoxSerPort.SelectedIndex >= 0)
            {
                m_SelectedSerialPortName = m_SerialPortsInfo[comboBoxSerPort.SelectedIndex].PortName;
            }
            else
            {
                m_SelectedSerialPortName = null;
            }
            comboBoxSerPort.Items.Clear();
            comboBoxSerPort.Enabled = false;
            comboBoxSerPort.Text = "Обновляется список СОМ-портов...";
            buttonUpdateSerialPorts.Enabled = false;

            // The settings flag decides whether the slower WMI details are fetched.
            backgroundWorker1.RunWorkerAsync(m_TelteNexSoftSettingsRef.LoadAdditionalSerialPortsInfo);
        }

        /// <summary>
        /// Runs on a worker thread: it only calls the lookup and passes the list through e.Result,
        /// touching no controls.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            bool getAdvancedInfo = (bool)e.Argument;
            IList<SerialPortAdvancedInfo> updSpaiInfo = SerialPortAdvancedInfo.GetSerialPortAdvancedInfo(ref getAdvancedInfo);
            e.Result = updSpaiInfo;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. Adds each port, with its description in parentheses
        /// when known, reselects the saved name, and only then replaces m_SerialPortsInfo, so
        /// indexes match the new items. A null result, meaning no ports, leaves a message in the
        /// combo.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            IList<SerialPortAdvancedInfo> updatedSpai = e.Result as IList<SerialPortAdvancedInfo>;
            if (updatedSpai != null)
            {
                int idxToSel = -1;
                foreach (SerialPortAdvancedInfo spai in updatedSpai)
                {
                    int idx;
                    if (String.IsNullOrEmpty(spai.Description))
                    {
                        idx = comboBoxSerPort.Items.Add(spai.PortName);
                    }
                    else
                    {
                        idx = comboBoxSerPort.Items.Add(spai.PortName + " (" + spai.Description + ")");
                    }
                    if (!String.IsNullOrEmpty(m_SelectedSerialPortName) && spai.PortName == m_SelectedSerialPortName)
                    {
                        idxToSel = idx;
                    }
                }
                m_SerialPortsInfo = updatedSpai;
                if (idxToSel >= 0)
                {
                    comboBoxSerPort.SelectedIndex = idxToSel;
                }
                comboBoxSerPort.Enabled = true;
            }
            else
            {
                comboBoxSerPort.Text = "СОМ-порты не найдены";
            }
            buttonUpdateSerialPorts.Enabled = true;
        }


        /// <summary>
        /// Fills the device-dependent controls from a device instance: picture, firmware versions,
        /// address range and value, protocols, description and serial defaults. In edit mode values
        /// from _DeviceConnectionInfo take priority over the device's own defaults. A null device
        /// changes nothing.
        /// </summary>
        private void LoadDeviceConnectionProperties(SlaveDevice_v3 slaveDev, SlaveDeviceConnectionInfo _DeviceConnectionInfo)
        {
            if (slaveDev == null)
            {
                return;
            }

            Image deviceImage = null;
            I_Am_SlaveDeviceImpl deviceAttrs = slaveDev.MyTypeAttributes;
            if (deviceAttrs != null)
            {
                if (deviceAttrs.DeviceTypePngImage64 != null)
                {
                    deviceImage = Image.FromStream(new System.IO.MemoryStream(deviceAttrs.DeviceTypePngImage64));
                }
                else
                {
                    deviceImage = GALDELIX.Forms.Properties.Resources.device_and_hardware_w_64;
                }
            }
            pictureBox1.Image = deviceImage;

            String[] verints = slaveDev.GetSupportedFWVersions();
            if ((verints != null) && (verints.Length > 0))
            {
                comboBoxFWvers.Items.Clear();
                // Auto-detect is offered only when the device has either auto-identification flag
                // and more than one version to choose from.
                bool enableAutoProbing = (slaveDev.MyFeaturesFlags & (FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.EnableProbingMapVer)) != 0;
                if (enableAutoProbing && (verints.Length > 1))
                    comboBoxFWvers.Items.Add(C_AUTODETECT_FWVER);
                comboBoxFWvers.Items.AddRange(verints);

                // Если редкатируем устройство - попытаться выбрать версию прошивки, с которой работал опрос УСПД
                if (m_isEditMode && _DeviceConnectionInfo != null)
                {
                    // A stored null version means auto-detect was chosen before, as
                    // GetDevice_NewConnectionInfo writes it.
                    if (_DeviceConnectionInfo.DeviceFWVersion == null)
                    {
                        comboBoxFWvers.SelectedItem = C_AUTODETECT_FWVER;
                    }
                    else
                    {
                        comboBoxFWvers.SelectedItem = _DeviceConnectionInfo.DeviceFWVersion;
                    }
                }
                else
                {
                    if (enableAutoProbing)
                    {
                        comboBoxFWvers.SelectedItem = C_AUTODETECT_FWVER;

                    }
                    else // Если выбрали список версий, те используем карты параметров, стоявшие при запуске данной формы
                    {
                        // Without auto-detect, preselects the map version the device instance
                        // currently uses.
                        comboBoxFWvers.SelectedItem = slaveDev.UsedMapOfParamsVersion;
                    }
                }

                // Если версия в комбобоксе не подошла, пускай получится хоть какая-то, только не -1
                if (comboBoxFWvers.SelectedIndex < 0 && comboBoxFWvers.Items.Count > 0)
                {
                    // Falls back to the last listed version when the preferred one is not in the
                    // list.
                    comboBoxFWvers.SelectedIndex = comboBoxFWvers.Items.Count - 1;
                }

                // With one item there is no choice, so the combo is locked, and
                // GetDevice_NewConnectionInfo then leaves the firmware version as
                // GetConnectionInfo returned it.
                comboBoxFWvers.Enabled = (comboBoxFWvers.Items.Count > 1);
            }
            else
            {
                comboBoxFWvers.Enabled = false;
            }

            /*Диапазон адресов устройства*/
            UInt32 usedAddressDiap = slaveDev.AddressesDiap;
            // AddressesDiap packs the range: the low 16 bits are the minimum and the high 16 bits
            // the maximum, while zero means no address. For example 0x00F70001 gives a range of 1
            // to 247.
            if (usedAddressDiap != 0)
            {
                // Minimum is set before Maximum; NumericUpDown moves the other bound and the value
                // when a new bound crosses them.
                numericUpDownAddress.Minimum = usedAddressDiap & 0xFFFF;
                numericUpDownAddress.Maximum = (usedAddressDiap >> 16) & 0xFFFF;

                //Адрес устройства
                UInt16? usedAddress;
                // Edit mode shows the stored address, add mode the device default; values outside
                // the range are clamped, so 300 with a maximum of 247 shows 247.
                if (m_isEditMode && _DeviceConnectionInfo != null)
                {
                    usedAddress = _DeviceConnectionInfo.DeviceAddress;
                }
                else
                {
                    usedAddress = slaveDev.Address;
                }

                if (usedAddress.HasValue)
                {
                    numericUpDownAddress.Enabled = true;
                    if (usedAddress.Value < numericUpDownAddress.Minimum)
                    {
                        numericUpDownAddress.Value = numericUpDownAddress.Minimum;
                    }
                    else if (usedAddress.Value > numericUpDownAddress.Maximum)
                    {
                        numericUpDownAddress.Value = numericUpDownAddress.Maximum;
                    }
                    else
                    {
                        numericUpDownAddress.Value = usedAddress.Value;
                    }
                }
                else
                {
                    // Without an address value the box is disabled, so GetDevice_NewConnectionInfo
                    // leaves DeviceAddress unset.
                    numericUpDownAddress.Enabled = false;
                }
            }
            else
            {
                numericUpDownAddress.Enabled = false;
            }

            comboBox_Protocol.Items.Clear();
            String[] protos = slaveDev.SupportedProtocols;
            if (protos != null)
            {
                for (int i = 0; i < protos.Length; i++)
                {
                    comboBox_Protocol.Items.Add(protos[i]);
                    // In edit mode an exactly matching stored protocol is selected; otherwise the
                    // first protocol is chosen below.
                    if (m_isEditMode && _DeviceConnectionInfo != null && !String.IsNullOrEmpty(_DeviceConnectionInfo.Protocol) && _DeviceConnectionInfo.Protocol == protos[i])
                    {
                        comboBox_Protocol.SelectedIndex = i;
                    }
                }
            }
            if (comboBox_Protocol.Items.Count > 0 && comboBox_Protocol.SelectedIndex < 0)
            {
                comboBox_Protocol.SelectedIndex = 0;
            }
            // Locked when there is only one protocol or none.
            comboBox_Protocol.Enabled = comboBox_Protocol.Items.Count > 1;


            if (m_isEditMode && (_DeviceConnectionInfo != null))
            {
                textBoxAdditionalInfo.Text = _DeviceConnectionInfo.Description;
            }

            

            // Serial controls are enabled only for devices that list serial speeds.
            if ((slaveDev.MySerialPortSpeeds != null) && (slaveDev.MySerialPortSpeeds.Length > 0))
            {
                groupBoxSerialControls.Enabled = true;
                if (slaveDev.MySerialPortOptions_Ver2 != null)
                {
                    // Parity and stop bits come from the device and are shown locked; parity uses
                    // the same enum-to-index mapping as SetControlsFrom.
                    comboBoxParity.SelectedIndex = (int)(slaveDev.MySerialPortOptions_Ver2.Parity);
                    checkBox_TwoStopBits.Checked = slaveDev.MySerialPortOptions_Ver2.StopBits == System.IO.Ports.StopBits.Two;
                    comboBoxParity.Enabled = false;
                    checkBox_TwoStopBits.Enabled = false;

                    if (slaveDev.MySerialPortOptions_Ver2.ChannelType == IOChannelType.SerialPort_RS232)
                    {
                        checkBoxDtr.Enabled = true;
                        checkBoxUseHWHandshake.Enabled = true;

                        checkBoxDtr.CheckState = slaveDev.MySerialPortOptions_Ver2.DtrEnable.HasValue ? (slaveDev.MySerialPortOptions_Ver2.DtrEnable.Value ?
                            CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;

                        // Changing Checked raises checkBoxRts_CheckedChanged, which sets RTS and
                        // DTR enabled to the opposite of the handshake box; the RTS lines after it
                        // then set RTS explicitly, while DTR keeps what that handler left whenever
                        // the value changed.
                        if (slaveDev.MySerialPortOptions_Ver2.Handshake == System.IO.Ports.Handshake.RequestToSend)
                        {
                            checkBoxUseHWHandshake.Checked = true;
                            checkBoxRts.Enabled = false;
                            checkBoxRts.CheckState = CheckState.Indeterminate;
                        }
                        else
                        {
                            checkBoxUseHWHandshake.Checked = false;
                            checkBoxRts.Enabled = true;
                            checkBoxRts.CheckState = slaveDev.MySerialPortOptions_Ver2.RtsEnable.HasValue ?
                            (slaveDev.MySerialPortOptions_Ver2.RtsEnable.Value ?
                            CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
                        }

                    }
                    else
                    {
                        checkBoxUseHWHandshake.Enabled = false;
                        checkBoxRts.Enabled = false;
                        checkBoxDtr.Enabled = false;
                        checkBoxUseHWHandshake.Checked = false;
                        checkBoxRts.CheckState = CheckState.Indeterminate;
                        checkBoxDtr.CheckState = CheckState.Indeterminate;
                    }
                }

                // The device's default baud rate is selected when present; the speed combo is
                // locked when there is only one speed.
                comboBoxSerSpeed.Items.Clear();
                for (int i = 0; i < slaveDev.MySerialPortSpeeds.Length; i++)
                {
                    int iAddedItemIdx = comboBoxSerSpeed.Items.Add(slaveDev.MySerialPortSpeeds[i]);
                    if ((slaveDev.MySerialPortOptions_Ver2 != null) && (slaveDev.MySerialPortSpeeds[i] == slaveDev.MySerialPortOptions_Ver2.Baudrate))
                    {
                        comboBoxSerSpeed.SelectedIndex = iAddedItemIdx;
                    }
                }

                comboBoxSerSpeed.Enabled = (slaveDev.MySerialPortSpeeds.Length > 1);

            }
            else
            {
                groupBoxSerialControls.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the connection info for the selected device type and the selected tab's channel,
        /// returning null when either is missing or invalid. Channel failures show a message; an
        /// out-of-range device index returns null silently. The additional delay from
        /// numericUpDown1 goes into every channel builder.
        /// </summary>
        private SlaveDeviceConnectionInfo GetDevice_NewConnectionInfo()
        {
            SlaveDeviceConnectionInfo deviceConnInfo = null;
            String errMess = null;
            SlaveDevice_v3 slaveDeviceRef = null;
            if (comboBoxSelectedDevice.SelectedIndex >= 0 && comboBoxSelectedDevice.SelectedIndex < _SupportedSlaveDeviceTypes.Count)
            {
                slaveDeviceRef = SlaveDevice_v3.S_CreateSlaveDeviceByName(_SupportedSlaveDeviceTypes, _SupportedSlaveDeviceTypes.Keys[comboBoxSelectedDevice.SelectedIndex]);
            }

            int additDelay = (int)numericUpDown1.Value;

            if (slaveDeviceRef != null)
            {
                LinkChannelSettingsA settingsForChannelRef = null;

                // Only one tab is selected at a time, so at most one of the three builders runs.
                if (m_Available_SerialPort && tabControl1.SelectedTab == tabPage_SerialPort)
                {
                    settingsForChannelRef = GetSettingsForSerialPort(slaveDeviceRef, additDelay);
                }
                if (m_Available_GsmModem && tabControl1.SelectedTab == tabPage_Modem)
                {
                    settingsForChannelRef = GetSettingsForGSMModem(slaveDeviceRef, additDelay);
                    if (settingsForChannelRef != null)
                    {
                        // Если не задана конфигурация для СД - заставим задать эту информацию
                        if (m_TelteNexSoftSettingsRef.ModemConnectionInfo == null)
                        {
                            // Opens the modem settings dialog once; if it is cancelled the check
                            // below fails the build with a modem-settings message.
                            button1_Click(button_SetupModem, EventArgs.Empty);
                        }
                        if (m_TelteNexSoftSettingsRef.ModemConnectionInfo == null)
                        {
                            errMess = "Не заданы настройки модема";
                            settingsForChannelRef = null;
                        }
                        else
                        {
                            // Writes the call direction into the shared modem settings: an
                            // incoming-call channel, whose IsOut is false, sets the incoming flag.
                            m_TelteNexSoftSettingsRef.ModemConnectionInfo.IsIncomingConnCSD = !settingsForChannelRef.IsOut;
                        }
                    }

                }
                if (m_Available_TcpIp && tabControl1.SelectedTab == tabPage_TcpIp)
                {
                    settingsForChannelRef = GetSettingsForTCP(slaveDeviceRef, additDelay);
                }

                if (settingsForChannelRef != null)
                {
                    // Starts from the device's own connection info and overwrites channel,
                    // identity, description and protocol.
                    deviceConnInfo = slaveDeviceRef.GetConnectionInfo();
                    deviceConnInfo.LinkChannelSettings = settingsForChannelRef;
                    deviceConnInfo.DeviceGUID = slaveDeviceRef.MyGuid;
                    deviceConnInfo.DeviceID = slaveDeviceRef.GetSlaveDeviceID();
                    deviceConnInfo.DeviceName = slaveDeviceRef.DeviceName;
                    deviceConnInfo.Description = textBoxAdditionalInfo.Text;
                    deviceConnInfo.Protocol = comboBox_Protocol.SelectedItem != null ?  comboBox_Protocol.SelectedItem.ToString() : null;
                    
                    // Address and firmware version are written only when their controls are
                    // enabled; otherwise the values from GetConnectionInfo remain.
                    if (numericUpDownAddress.Enabled)
                    {
                        deviceConnInfo.DeviceAddress = (UInt16)(numericUpDownAddress.Value);
                    }

                    if (comboBoxFWvers.Enabled && comboBoxFWvers.SelectedItem != null)
                    {
                        // The auto-detect entry becomes a null version.
                        if (C_AUTODETECT_FWVER == comboBoxFWvers.SelectedItem.ToString())
                        {
                            deviceConnInfo.DeviceFWVersion = null;
                        }
                        else
                        {
                            deviceConnInfo.DeviceFWVersion = comboBoxFWvers.SelectedItem.ToString();
                        }
                    }
                }
                else
                {
                    if (errMess == null)
                    {
                        errMess = "Неподходящие настройки канала связи";
                    }
                    MessageBox.Show(errMess);
                }
            }
            return deviceConnInfo;
        }

        /// <summary>
        /// Each of the four channel helpers enables or disables its own controls and selects its
        /// tab when enabling. With disableOther true they disable the other three channels, calling
        /// them with disableOther false so the calls do not recurse back.
        /// </summary>
        private void IOChannel_SerialPort_SetEnabled(bool enabled, bool disableOther)
        {
            comboBoxSerPort.Enabled = enabled;
            buttonUpdateSerialPorts.Enabled = enabled;
            comboBoxSerSpeed.Enabled = enabled;
            comboBoxParity.Enabled = enabled;
            checkBoxUseHWHandshake.Enabled = enabled;
            checkBox_TwoStopBits.Enabled = enabled;
            checkBoxRts.Enabled = enabled;
            checkBoxDtr.Enabled = enabled;
            if (enabled & disableOther)
            {
                IOChannel_TcpIp_SetEnabled(false, false);
                IOChannel_Modem_SetEnabled(false, false);
                IOChannel_Bth_SetEnabled(false, false);
            }
            if (enabled)
            {
                // Makes sure a port is selected when ports exist.
                if (comboBoxSerPort.SelectedIndex < 0 && comboBoxSerPort.Items.Count > 0)
                {
                    comboBoxSerPort.SelectedIndex = 0;
                }
                tabControl1.SelectedTab = tabPage_SerialPort;
            }
        }
        private void IOChannel_TcpIp_SetEnabled(bool enabled, bool disableOther)
        {
            comboBoxIPEndPoints.Enabled = enabled;
            checkBoxServerMode.Enabled = enabled;
            if (enabled & disableOther)
            {
                IOChannel_SerialPort_SetEnabled(false, false);
                IOChannel_Modem_SetEnabled(false, false);
                IOChannel_Bth_SetEnabled(false, false);
            }
            if (enabled)
            {
                tabControl1.SelectedTab = tabPage_TcpIp;
            }
        }
        private void IOChannel_Modem_SetEnabled(bool enabled, bool disableOther)
        {
            chbx_OutgoingCall.Enabled = enabled;
            comboBoxTelNumbers.Enabled = enabled;
            button_SetupModem.Enabled = enabled;
            if (enabled & disableOther)
            {
                IOChannel_TcpIp_SetEnabled(false, false);
                IOChannel_SerialPort_SetEnabled(false, false);
                IOChannel_Bth_SetEnabled(false, false);
            }
            if (enabled)
            {
                tabControl1.SelectedTab = tabPage_Modem;
            }
        }
        private void IOChannel_Bth_SetEnabled(bool enabled, bool disableOther)
        {
            radioButton_SearchBthDevice.Enabled = enabled;
            if (enabled & disableOther)
            {
                IOChannel_TcpIp_SetEnabled(false, false);
                IOChannel_Modem_SetEnabled(false, false);
                IOChannel_SerialPort_SetEnabled(false, false);
            }
            if (enabled)
            {
                tabControl1.SelectedTab = tabPage_Bth;
            }
        }

        /// <summary>
        /// Builds the connection without closing the dialog by passing a null sender, and for RS232
        /// or RS422 channels opens the serial search dialog modally with that connection. In edit
        /// mode only the selected type is searched; otherwise all offered types.
        /// </summary>
        private void buttonSearchSerialDevices_Click(object sender, EventArgs e)
        {
            buttonAddSlaveDevice_Click(null, null);

            SlaveDeviceConnectionInfo possibleDiag2KgmpDevice = M_ResultUfgDeviceConnectionInfo;

            IOChannelType knownChannelType = (possibleDiag2KgmpDevice != null && possibleDiag2KgmpDevice.LinkChannelSettings != null) ?
                possibleDiag2KgmpDevice.LinkChannelSettings.ChannelType : IOChannelType.Undefined;

            if (possibleDiag2KgmpDevice != null &&
                (knownChannelType == IOChannelType.SerialPort_RS232 || knownChannelType == IOChannelType.SerialPort_RS422))
            {
                SortedList<string, Type> typesToDetect = null;

                int iCbDevSelIdx = comboBoxSelectedDevice.SelectedIndex;
                // One-entry list with the selected type; the index is valid because combo order
                // matches Keys order.
                if (m_isEditMode && iCbDevSelIdx >= 0)
                {
                    typesToDetect = new SortedList<string, Type>();
                    typesToDetect.Add(_SupportedSlaveDeviceTypes.Keys[iCbDevSelIdx], _SupportedSlaveDeviceTypes.Values[iCbDevSelIdx]);
                }
                else
                {
                    typesToDetect = _SupportedSlaveDeviceTypes;
                }

                FormSearchDevice_SerialLine fsds = new FormSearchDevice_SerialLine(possibleDiag2KgmpDevice, typesToDetect, m_TelteNexSoftSettingsRef);
                fsds.ShowDialog();
                fsds.Dispose();
            }
        }

        /// <summary>
        /// Opens the modem settings dialog with the current modem info; OK with a non-null result
        /// replaces the shared modem info. The label is rebuilt either way, and
        /// GetDevice_NewConnectionInfo calls this directly when no modem is configured.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {

            AsyncATModem.ModemConnectionInfo connInfo = m_TelteNexSoftSettingsRef.ModemConnectionInfo;
            AsyncATModem.ModemSettings mmsf = new AsyncATModem.ModemSettings(connInfo);
            AsyncATModem.ModemConnectionInfo newConnInfo = null;
            if (mmsf.ShowDialog() == DialogResult.OK)
            {
                newConnInfo = mmsf.ResultConnInfo;
                if (newConnInfo != null)
                {
                    m_TelteNexSoftSettingsRef.ModemConnectionInfo = newConnInfo;
                    connInfo = newConnInfo;
                }
            }

            String modemSettStr = "Модем:";
            if (connInfo != null)
            {
                modemSettStr += String.Format(" {0},{1},{2},{3},{4},{5}",
                    connInfo.SerialPortName,
                    connInfo.BaudRate,
                    connInfo.DataBits,
                    connInfo.Parity,
                    connInfo.StopBits,
                    connInfo.Handshake);
            }
            label_ModemSettings.Text = modemSettStr;
        }

        /// <summary>
        /// Keeps only the first line when a CRLF appears after position 0, then strips every
        /// character other than digits and '+'. For example "+7 (000) 000" becomes "+7000000".
        /// </summary>
        private void comboBoxTelNumbers_TextChanged(object sender, EventArgs e)
        {
            try
            {
                String strData = comboBoxTelNumbers.Text;


                int newLnIdx = strData.IndexOf("\r\n");
                if (newLnIdx > 0)
                {
                    strData = strData.Substring(0, newLnIdx);
                }

                if (!(String.IsNullOrEmpty(strData)))
                {
                    // Walks from the end so each Remove does not shift characters still to be
                    // checked.
                    for (int i = strData.Length - 1; i >= 0; i--)
                    {
                        if (!(Char.IsDigit(strData[i]) || strData[i] == '+'))
                        {
                            strData = strData.Remove(i, 1);
                        }
                    }
                }
                // Assigning the cleaned text can raise TextChanged again; that pass finds nothing
                // to strip, so no further change follows.
                comboBoxTelNumbers.Text = strData;
            }
            catch { }
        }

        /// <summary>
        /// The phone number is editable only for outgoing calls.
        /// </summary>
        private void chbx_OutgoingCall_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                comboBoxTelNumbers.Enabled = chbx_OutgoingCall.Checked;
            }
            catch { }
        }

        private void textBoxAdditionalInfo_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rescans the serial ports synchronously with WMI details and enables radioButton_UseHM15
        /// if any port description contains a fixed adapter name. The wait cursor plus Invalidate
        /// and Update repaint the window before the blocking query runs.
        /// </summary>
        private void button_Update_Adapters_Click(object sender, EventArgs e)
        {
            // Matched as a substring of each port's WMI description.
            const String namWord = "TI CC2540 USB CDC Serial Port";
            button_Update_Adapters.Enabled = false;
            Cursor curCur = this.Cursor;
            this.Cursor = Cursors.WaitCursor;
            this.Invalidate();
            this.Update();
            bool advinfo = true;
            bool portFound = false;
            IList<SerialPortAdvancedInfo> updSpaiInfo = SerialPortAdvancedInfo.GetSerialPortAdvancedInfo(ref advinfo);
            if (updSpaiInfo != null)
            {
                for (int iadInfoIdx = 0; iadInfoIdx < updSpaiInfo.Count; iadInfoIdx++)
                {
                    if (
                        updSpaiInfo[iadInfoIdx] != null &&
                        updSpaiInfo[iadInfoIdx].Description != null &&
                        updSpaiInfo[iadInfoIdx].Description.Contains(namWord))
                    {
                        portFound = true;
                        break;
                    }
                }
            }
            this.Cursor = curCur;
            button_Update_Adapters.Enabled = true;
            radioButton_UseHM15.Enabled = portFound;
            // This adapter is selected automatically only when the other adapter option is
            // unavailable.
            if (portFound && !radioButton_UseBT40.Enabled)
            {
                radioButton_UseHM15.Checked = true;
            }
            this.Invalidate();
            this.Update();


        }
    }
}
