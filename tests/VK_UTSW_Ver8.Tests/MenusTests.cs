using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.Forms;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// The main window's menu jobs against the device stand-in (stubs/DeviceStandIn): a UFG (ВР-20)
    /// meter at unit 1, whose Qр (first header value, 0x40002) holds 10.5.
    /// </summary>
    public class MenusTests : IDisposable
    {
        private const BindingFlags C_BF = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Process m_StandIn;
        private readonly int m_Port;

        public MenusTests()
        {
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../../stubs/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe"));
            m_StandIn = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 0 ident.type=12 ident.model=4.24 ident.version=3.0 ident.serial=12345 ident.hardware=BP20-UFG_1 0x40002=#41280000")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string first = m_StandIn.StandardOutput.ReadLine();
            m_Port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
        }

        /// <summary>
        /// Kill is called only while the process still runs, because Kill throws on a process that
        /// has exited. The handle is released either way.
        /// </summary>
        public void Dispose()
        {
            if (!m_StandIn.HasExited)
                m_StandIn.Kill();
            m_StandIn.Dispose();
        }

        private static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, C_BF).GetValue(obj);
        }

        /// <summary>
        /// Invokes a private event handler as if its control had raised it, with the given sender
        /// and empty event args.
        /// </summary>
        private static void Call(object obj, string method, object sender)
        {
            obj.GetType().GetMethod(method, C_BF).Invoke(obj, new object[] { sender, EventArgs.Empty });
        }

        /// <summary>
        /// Runs the message loop in 20 ms steps until the condition holds or the timeout passes.
        /// The condition is checked before each step, so a condition that is already true returns
        /// at once. A timeout does not throw, so each caller asserts the outcome afterwards.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int timeoutMs)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < timeoutMs)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The main window, connected the way a user does it: "Подключиться к прибору", "Добавить"
        /// (FormNewOrEditConnection_v2: the ВР-20 meter over TCP to the stand-in), then "Подключить".
        /// </summary>
        private FormMain OpenAndConnect(TelteNexSoftSettings settings)
        {
            // Auto-connect is off, so the only connection is the one this method makes.
            // AutoUpdateHearedEnabled is set true for the window.
            settings.ConnectToLastDeviceAfterLoading = false;
            settings.AutoUpdateHearedEnabled = true;
            // The device list is the UFG group, so the editor offers the meter under the name
            // chosen below.
            FormMain form = new FormMain(null, "test", settings, null,
                SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG), null);
            form.Show();
            Application.DoEvents();

            bool addClicked = false;
            // A WinForms timer ticks on the UI thread, also inside the dialogs' modal loops.
            // Call_FormDeviceConnectDisconnect below returns only after the dialogs close, so
            // these ticks are what drive them.
            using (Timer user = new Timer { Interval = 200 })
            {
                user.Tick += (s, e) =>
                {
                    // Each tick looks only at visible forms and acts on the deepest step first.
                    // The editor is checked before the connect dialog because the dialog stays
                    // visible while the editor is open.
                    List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                    FormNewOrEditConnection_v2 editor = open.OfType<FormNewOrEditConnection_v2>().FirstOrDefault();
                    FormDeviceConnectDisconnect_v2 dialog = open.OfType<FormDeviceConnectDisconnect_v2>().FirstOrDefault();
                    if (editor != null)
                    {
                        ComboBox devices = Field<ComboBox>(editor, "comboBoxSelectedDevice");
                        // If the name were missing, IndexOf would give -1, and SelectedIndex -1
                        // clears the selection.
                        devices.SelectedIndex = devices.Items.IndexOf("Расходомер-счётчик газа 'UFG' (ВР-20)");
                        Field<TabControl>(editor, "tabControl1").SelectedTab = Field<TabPage>(editor, "tabPage_TcpIp");
                        Field<ComboBox>(editor, "comboBoxIPEndPoints").Text = "127.0.0.1," + m_Port;
                        Field<Button>(editor, "buttonAddSlaveDevice").PerformClick();
                    }
                    else if (dialog != null && !addClicked)
                    {
                        // Set before the post, so a tick that comes before the editor appears does
                        // not post the click again.
                        addClicked = true;
                        // The editor is modal: it is opened after this tick returns, so the timer
                        // goes on ticking inside its loop.
                        dialog.BeginInvoke((Action)(() => Call(dialog, "button_AddOrEdit2_Click", Field<Button>(dialog, "button_AddDevice"))));
                    }
                    else if (dialog != null && addClicked)
                    {
                        // After the editor closes, the new profile is in the list. Selecting the
                        // first row and clicking Connect repeats on each tick until the dialog
                        // closes.
                        ListView list = Field<ListView>(dialog, "listView_AllConnectionsTable");
                        if (list.Items.Count > 0)
                        {
                            list.Items[0].Selected = true;
                            Call(dialog, "button_Connect_Click", Field<Button>(dialog, "button_Connect"));
                        }
                    }
                };
                user.Start();
                Call(form, "Call_FormDeviceConnectDisconnect", Field<ToolStripMenuItem>(form, "CallConnectToIOToolStripMenuItem"));
            }
            return form;
        }

        private static void Disconnect_AndClose(FormMain form)
        {
            // The scheduler is stopped and the channel is waited on before the form closes. The
            // wait gives up after 10 s without failing, and the form is then closed and disposed.
            UniversalMasterDevice master = Field<UniversalMasterDevice>(form, "m_PacketSheduler");
            master.BeginStopSheduler(false);
            PumpUntil(() => !master.M_ChannelReady, 10000);
            form.Close();
            form.Dispose();
        }

        /// <summary>
        /// A connection added in FormNewOrEditConnection_v2 is kept in the settings' connection
        /// list, connects, and the main window's header shows the device's values.
        /// </summary>
        [Fact]
        public void ConnectionAddedInTheEditor_IsSaved_Connects_AndFillsTheHeader()
        {
            TelteNexSoftSettings settings = new TelteNexSoftSettings();
            FormMain form = OpenAndConnect(settings);
            try
            {
                // Assert.Single checks that exactly one profile was saved and returns it. The
                // settings object is the one given to the form, so the dialog wrote into it
                // directly.
                SlaveDeviceConnectionInfo saved = Assert.Single(settings.LastUfgDeviceConnectionsInfo2);
                Assert.Equal("Расходомер-счётчик газа 'UFG' (ВР-20)", saved.DeviceName);
                // IsType requires the exact type, not a subclass.
                LinkChannelSettings_INET_TCP tcp = Assert.IsType<LinkChannelSettings_INET_TCP>(saved.LinkChannelSettings);

                // The label array is built later, so the wait first checks that it exists. The
                // label at [1, 0] is the one expected to show the first header value.
                PumpUntil(() => Field<Label[,]>(form, "OperationalVarsNamesAndValues") != null
                    && Field<Label[,]>(form, "OperationalVarsNamesAndValues")[1, 0].Text == "10.5", 30000);
                Assert.Equal("10.5", Field<Label[,]>(form, "OperationalVarsNamesAndValues")[1, 0].Text);
                // A non-null last connection is taken as proof that the connect went through.
                Assert.NotNull(settings.LastUfgDeviceConnectionInfo2);
            }
            finally
            {
                Disconnect_AndClose(form);
            }
        }

        /// <summary>
        /// With more than 20 profiles, closing the connection dialog keeps the 20 most recently
        /// used ones and the one just added, and leaves out the least recently used.
        /// </summary>
        [Fact]
        public void ConnectionDialog_OverTwentyProfiles_KeepsTheRecentAndTheNewOnes()
        {
            TelteNexSoftSettings settings = new TelteNexSoftSettings();
            // 21 profiles. P0 to P19 were last used 0 to 19 days ago, so P19 is the oldest. P20
            // has never connected and plays the newly added one.
            for (int i = 0; i < 21; i++)
            {
                settings.LastUfgDeviceConnectionsInfo2.Add(new SlaveDeviceConnectionInfo
                {
                    DeviceName = "Расходомер-счётчик газа 'UFG' (ВР-20)",
                    Description = "P" + i,
                    LastConnectedDateTime = (i < 20) ? DateTime.Now.AddDays(-i) : (DateTime?)null,
                });
            }
            using (FormDeviceConnectDisconnect_v2 dialog = new FormDeviceConnectDisconnect_v2(false,
                SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG), null, settings,
                SoftwareApplicationEnum.CommercialUser, null, null))
            {
                // Showing and closing once is enough. The trimming is expected on close, and it
                // writes back into the same settings list.
                dialog.Show();
                Application.DoEvents();
                dialog.Close();
            }
            List<string> saved = settings.LastUfgDeviceConnectionsInfo2.Select(c => c.Description).ToList();
            // 21 profiles go in and 20 remain: P0 (the newest) and P20 (no date) stay, while P19
            // (the oldest) goes.
            Assert.Equal(20, saved.Count);
            Assert.Contains("P0", saved);
            Assert.Contains("P20", saved);
            Assert.DoesNotContain("P19", saved);
        }

        /// <summary>
        /// A stored outgoing TCP connection opens the editor in client mode.
        /// </summary>
        [Fact]
        public void ConnectionEditor_StoredTcpClient_IsNotServerMode()
        {
            SlaveDeviceConnectionInfo stored = new SlaveDeviceConnectionInfo
            {
                LinkChannelSettings = new LinkChannelSettings_INET_TCP(false, true, System.Net.IPAddress.Parse("10.1.2.3"), 502, 0),
            };
            // The editor is never shown, so the check box state comes from the constructor alone,
            // not from Load.
            using (FormNewOrEditConnection_v2 editor = new FormNewOrEditConnection_v2(null, true,
                SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG), stored, new TelteNexSoftSettings(), AvailableDevicesFamiliesEnum.Group_UFG))
            {
                Assert.False(Field<CheckBox>(editor, "checkBoxServerMode").Checked);
            }
        }

        /// <summary>
        /// The accumulated-data tab's registrator in single-file mode: "Пуск" has the device's
        /// data table polled; each poll shows Qр = 10.5 with its time in the grid and appends a
        /// line (time, then the values, ';' between them) to the file; "Стоп" turns polling off.
        /// </summary>
        [Fact]
        public void AccDataTab_Registrator_PollsTheDataTable_AndWritesALineAPoll()
        {
            // A unique temp file name keeps runs apart; the finally block deletes the file.
            string file = Path.Combine(Path.GetTempPath(), "accdata_" + Guid.NewGuid().ToString("N") + ".csv");
            TelteNexSoftSettings settings = new TelteNexSoftSettings();
            // Single-file mode with a 500 ms period. The period is expected to reach the device's
            // data-table poller, which is checked below.
            settings.RegistratorSettings.RegistrationMode = DataRegistratorSettings.RegistrationModes.InSingleFile;
            settings.RegistratorSettings.DumpFileName = file;
            settings.RegistratorSettings.UpdatePeriod_MSec = 500;
            FormMain form = OpenAndConnect(settings);
            try
            {
                // The primary device is set some time after connecting, so the test waits for it
                // before reaching into the tab.
                PumpUntil(() => Field<SlaveDevice_v3>(form, "m_PrimarySlaveDevice") != null, 30000);
                SlaveDevice_v3 dev = Field<SlaveDevice_v3>(form, "m_PrimarySlaveDevice");
                UserControl_AccData tab = Field<UserControl_AccData>(form, "userControl_AccData1");
                DataGridView grid = Field<DataGridView>(tab, "dataGridView_AccData");
                // Grid rows carry their variable in Tag. The row whose variable starts at 0x40002
                // is the Qр row, and its index also picks its cell in each file line.
                int row = grid.Rows.Cast<DataGridViewRow>().First(r => ((ASlaveVariable)r.Tag).LinearBeginAddress == 0x40002).Index;

                Field<RadioButton>(tab, "radioButton_StartReg").PerformClick();
                // Two lines mean at least two polls were written. The wait ends without failing
                // after 20 s, and the asserts below report the outcome.
                PumpUntil(() => File.Exists(file) && File.ReadAllLines(file).Length >= 2, 20000);
                Field<RadioButton>(tab, "radioButton_StopReg").PerformClick();

                // After Стоп the poller is off but keeps the period that Пуск gave it.
                Assert.False(dev.auto_DataTableVariables.UpdateEnabled);
                Assert.Equal(500, dev.auto_DataTableVariables.UpdatePeriod_MS);
                Assert.Equal("10.5", grid["Column_Value", row].Value);
                Assert.NotNull(grid["Column_Time", row].Value);
                string[] lines = File.ReadAllLines(file);
                Assert.True(lines.Length >= 2, lines.Length + " line(s)");
                foreach (string line in lines)
                {
                    string[] cells = line.Split(';');
                    // Each line holds one cell per grid row plus the leading time, so cell row + 1
                    // is Qр. For example, grid row 0 maps to cell 1.
                    Assert.Equal(grid.Rows.Count + 1, cells.Length);
                    // ParseExact throws on a badly formed time, which fails the test. A null
                    // provider means the current culture is used.
                    DateTime.ParseExact(cells[0], "dd.MM.yyyy HH:mm:ss", null);
                    Assert.Equal("10.5", cells[row + 1]);
                }
            }
            finally
            {
                Disconnect_AndClose(form);
                // File.Delete does nothing if the file was never created.
                File.Delete(file);
            }
        }

        /// <summary>
        /// The TCP gateway window, switched on, forwards a Modbus TCP request from a client socket
        /// to the connected device and returns its answer (Qр = 10.5 as a float).
        /// </summary>
        [Fact]
        public void TcpGateway_ForwardsAClientRequest_ToTheDevice()
        {
            FormMain form = OpenAndConnect(new TelteNexSoftSettings());
            try
            {
                PumpUntil(() => Field<SlaveDevice_v3>(form, "m_PrimarySlaveDevice") != null, 30000);
                // The menu handler creates the gateway window and stores it on the main window.
                Call(form, "ToolStripMenuItem_TcpGateway_Click", null);
                Form gateway = Field<Form>(form, "m_TcpGatewayForm");
                // Binding to port 0 lets the system pick a free port, which is read and then
                // released for the gateway to use.
                TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
                probe.Start();
                int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Field<NumericUpDown>(gateway, "numericUpDown_Port").Value = port;
                // Checking On switches the gateway on at the chosen port. DoEvents lets the change
                // handler run before the client connects.
                Field<RadioButton>(gateway, "radioButtonOn").Checked = true;
                Application.DoEvents();

                byte[] answer = new byte[64];
                int got = 0;
                using (TcpClient client = new TcpClient())
                {
                    client.Connect("127.0.0.1", port);
                    NetworkStream stream = client.GetStream();
                    // MBAP: transaction 7, unit 1, function 4 (input registers), from 2, 2 registers.
                    stream.Write(new byte[] { 0, 7, 0, 0, 0, 6, 1, 4, 0, 2, 0, 2 }, 0, 12);
                    // An async read lets this thread keep pumping messages for the forms while the
                    // answer is awaited; a blocking Read would stop that loop.
                    IAsyncResult read = stream.BeginRead(answer, 0, answer.Length, null, null);
                    PumpUntil(() => read.IsCompleted, 10000);
                    // If no answer came within 10 s, got stays 0 and the check below fails on an
                    // empty array.
                    got = read.IsCompleted ? stream.EndRead(read) : 0;
                }
                Assert.Equal(new byte[] { 0, 7, 0, 0, 0, 7, 1, 4, 4, 0x41, 0x28, 0, 0 }, answer.Take(got).ToArray());
                Field<RadioButton>(gateway, "radioButtonOff").Checked = true;
                gateway.Close();
            }
            finally
            {
                Disconnect_AndClose(form);
            }
        }

        /// <summary>
        /// The clock sync window writes the computer's time to the device; the time read back
        /// from it afterwards is now.
        /// </summary>
        [Fact]
        public void ClockSync_WritesTheTimeToTheDevice()
        {
            FormMain form = OpenAndConnect(new TelteNexSoftSettings());
            try
            {
                PumpUntil(() => Field<SlaveDevice_v3>(form, "m_PrimarySlaveDevice") != null, 30000);
                // The sync window gets the main window's device list, so its first row is the
                // connected meter.
                using (FormSyncDateTimeOfDevices sync = new FormSyncDateTimeOfDevices(Field<List<SlaveDevice_v3>>(form, "m_SlaveDevicesList")))
                {
                    sync.Show();
                    ListViewItem row = Field<ListView>(sync, "listView_Devices").Items[0];
                    sync.SyncDateTime("1234");
                    // Waits until the status column (2) reads Время записано and the device time
                    // column (1) is filled.
                    PumpUntil(() => row.SubItems[2].Text == "Время записано" && row.SubItems[1].Text.Length > 0, 15000);
                    Assert.Equal("Время записано", row.SubItems[2].Text);
                    DateTime read = DateTime.ParseExact(row.SubItems[1].Text, "dd.MM.yyyy HH:mm:ss", null);
                    // A 30 s window allows for the write, the read-back and the polling delay.
                    Assert.True(Math.Abs((DateTime.Now - read).TotalSeconds) < 30, row.SubItems[1].Text);
                    sync.Close();
                }
            }
            finally
            {
                Disconnect_AndClose(form);
            }
        }
    }
}
