/*
 * Exercises the main window and its helpers without a device. A settings object is saved to its
 * own store and loaded back. The window is opened and its tab set is checked. The I/O log window
 * is fed frames through the private scheduler handler. The static grid export is run against a
 * temporary file. Private members are reached by name through reflection, so renaming a control or
 * handler in the form breaks these tests at run time rather than at build time. Each test that
 * writes to disk removes what it wrote in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GALDELIX.DataIO;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Builds the main window for the tests. Auto-connect to the last device is off, so Load
        /// starts no connection. The device list comes from the default settings' device family.
        /// The remaining constructor arguments are null, apart from the "test" string.
        /// </summary>
        private static FormMain OpenMainWindow()
        {
            var settings = new TelteNexSoftSettings();
            settings.ConnectToLastDeviceAfterLoading = false;
            var form = new FormMain(null, "test", settings, null,
                SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(settings.UsedDevicesFamily), null);
            form.Show();
            // Pumps the message queue once so that the Load handler has run before the caller
            // looks at the tabs or fields.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Reads an instance field, public or not, by name. GetField returns null for an unknown
        /// name, so a renamed field shows up as a NullReferenceException here rather than as an
        /// assertion failure.
        /// </summary>
        private static object Field(object obj, string name)
        {
            return obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(obj);
        }

        /// <summary>
        /// The settings file written by SaveToRegistryOrFile is read back by LoadFromRegistryOrFile
        /// with the saved connection list, channels and gateway port; a file naming a type the
        /// settings do not hold is refused.
        /// </summary>
        [Fact]
        public void Settings_SavedAndLoadedBack_KeepTheirValues()
        {
            // A new subtype on each run keeps this run's settings store apart from any other
            // run's. The finally block deletes the folder derived from it.
            string subType = "test_" + Guid.NewGuid().ToString("N");
            try
            {
                var settings = new TelteNexSoftSettings();
                settings.TcpGateway_LastPort = 5123;
                var conn = new SlaveDeviceConnectionInfo();
                conn.DeviceName = "Прибор";
                conn.DeviceAddress = 7;
                conn.ConnectionStr = "127.0.0.1,5020";
                conn.LastConnectedDateTime = new DateTime(2024, 5, 1);
                conn.LinkChannelSettings = new LinkChannelSettings_INET_TCP(true, true, System.Net.IPAddress.Parse("127.0.0.1"), 5020, 0);
                settings.LastUfgDeviceConnectionsInfo2.Add(conn);
                // The list mixes TCP and serial channel settings, and the single last connection
                // uses a GSM modem channel. The save therefore has to handle several concrete
                // channel types in one store.
                settings.LastUfgDeviceConnectionsInfo2.Add(new SlaveDeviceConnectionInfo { LinkChannelSettings = new LinkChannelSettings_SerialPort("COM1", 9600, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One, System.IO.Ports.Handshake.None, true, null) });
                settings.LastUfgDeviceConnectionInfo2 = new SlaveDeviceConnectionInfo { LinkChannelSettings = new LinkChannelSettings_GSMModem("+70000000000", 0) };
                settings.ModemConnectionInfo = new AsyncATModem.ModemConnectionInfo();
                settings.FormSettings_ViewDataArch = new GALDELIX.Forms.UserControl_ViewDataArch.UserControlSettingsContainer { RecordsCount = 3 };
                settings.Last_EndPointsList.Add("10.0.0.1:502");
                settings.LastMainFormSize = new System.Drawing.Size(800, 600);
                // A null return from SaveToRegistryOrFile is treated as success; the second
                // argument is left null.
                Assert.Null(settings.SaveToRegistryOrFile(subType, null));

                string hash;
                // The out hash is not checked; only the loaded object matters here.
                var loaded = TelteNexSoftSettings.LoadFromRegistryOrFile(subType, out hash);
                Assert.NotNull(loaded);
                Assert.Equal(5123, loaded.TcpGateway_LastPort);
                Assert.Equal(2, loaded.LastUfgDeviceConnectionsInfo2.Count);
                Assert.Equal("Прибор", loaded.LastUfgDeviceConnectionsInfo2[0].DeviceName);
                // DeviceAddress comes back as a nullable ushort, so the expected value is cast to
                // that type for Assert.Equal to compare like with like.
                Assert.Equal((ushort?)7, loaded.LastUfgDeviceConnectionsInfo2[0].DeviceAddress);
                Assert.Equal("127.0.0.1,5020", loaded.LastUfgDeviceConnectionsInfo2[0].ConnectionStr);
                // Casting the loaded channel settings back to their concrete types also checks
                // that each entry's type survived the round trip, not only its values.
                Assert.Equal(5020, ((LinkChannelSettings_INET_TCP)loaded.LastUfgDeviceConnectionsInfo2[0].LinkChannelSettings).IpPort);
                Assert.True(((LinkChannelSettings_SerialPort)loaded.LastUfgDeviceConnectionsInfo2[1].LinkChannelSettings).DtrEnable);
                Assert.Equal(3, ((GALDELIX.Forms.UserControl_ViewDataArch.UserControlSettingsContainer)loaded.FormSettings_ViewDataArch).RecordsCount);
                Assert.Equal(600, loaded.LastMainFormSize.Height);

                // A file naming a type the settings do not hold is refused.
                settings.FormSettings_ViewDataArch = new System.Collections.Hashtable();
                // Saving still succeeds with the Hashtable in place. The refusal happens on load,
                // which returns null instead of an object.
                Assert.Null(settings.SaveToRegistryOrFile(subType, null));
                Assert.Null(TelteNexSoftSettings.LoadFromRegistryOrFile(subType, out hash));
            }
            finally
            {
                // The path is derived from the subtype, so the whole folder this test created is
                // removed even when an assertion above failed.
                string dir = TelteNexSoftSettings.GetMySerializedDataPath(subType);
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The main window opens (Load runs) with no device: it hosts the parameter, report,
        /// accumulated-data and trend pages; the gas-mix, archive and oscillogram pages wait for
        /// a device that has them.
        /// </summary>
        [Fact]
        public void MainWindow_Opens_WithItsTabs()
        {
            using (FormMain form = OpenMainWindow())
            {
                // The page fields hold their TabPage whether or not it is shown, so only
                // membership in TabPages tells which pages the form kept after Load.
                var tabs = ((TabControl)Field(form, "tabControl1")).TabPages.Cast<TabPage>().ToList();
                Assert.True(form.Visible);
                foreach (string page in new[] { "tabPage_DeviceParams", "tabPage_Reports", "tabPageDataAcc", "tabPage_NewTrends" })
                    Assert.Contains((TabPage)Field(form, page), tabs);
                foreach (string page in new[] { "tabPageGasMix", "tabPage_Archives", "tabPageOscilogramms" })
                    Assert.DoesNotContain((TabPage)Field(form, page), tabs);
                form.Close();
            }
        }

        /// <summary>
        /// With the I/O log window open, each frame the scheduler reports is listed in it.
        /// </summary>
        [Fact]
        public void IOLog_ListsTheFramesSentAndReceived()
        {
            using (FormMain form = OpenMainWindow())
            {
                // Calls the private menu handler directly with a null sender, so the log window is
                // created without a menu click.
                MethodInfo show = typeof(FormMain).GetMethod("ToolStripMenuItem_ShowIOForm_Click", BindingFlags.Instance | BindingFlags.NonPublic);
                show.Invoke(form, new object[] { null, EventArgs.Empty });
                // Frames go straight into the private handler on the test thread, so no device or
                // scheduler is needed. The byte counts 8 and 9 match the number of hex pairs in
                // each text.
                MethodInfo frame = typeof(FormMain).GetMethod("m_MasterDev_DataSendedOrReceived_THR1_Impl", BindingFlags.Instance | BindingFlags.NonPublic);
                frame.Invoke(form, new object[] { null, new DataSendedOrReceivedEventArgs(10, IODataViewType.SendedData, 8, "01 03 10 00 00 02 C0 CB", null) });
                frame.Invoke(form, new object[] { null, new DataSendedOrReceivedEventArgs(20, IODataViewType.ReceivedData, 9, "01 03 04 00 01 00 02 2A 32", null) });

                // Once shown, the log window is held in a field of the main window. Its ListBox
                // gets one line per frame, in the order the frames arrived.
                var log = (Form)Field(form, "m_FormViewIOOperations");
                var list = (ListBox)Field(log, "listBox_Log");
                Assert.Equal(2, list.Items.Count);
                // Only a substring is matched, so any text the log adds around each line does not
                // affect the check.
                Assert.Contains("Send 8 byte(s): DataStr=01 03 10 00 00 02 C0 CB", (string)list.Items[0]);
                Assert.Contains("Recv 9 byte(s)", (string)list.Items[1]);
                log.Close();
                form.Close();
            }
        }
        /// <summary>
        /// Grid export: visible columns only, ';' between fields, row header first, non-breaking
        /// spaces dropped from the cells.
        /// </summary>
        [Fact]
        public void GridExport_WritesVisibleColumnsWithTheDelimiter()
        {
            // GetTempFileName creates an empty file. The exact line check below shows that the
            // export replaces its content, and the finally block removes the file either way.
            string file = Path.GetTempFileName();
            try
            {
                using (var grid = new DataGridView())
                {
                    // Without this the grid keeps an empty new-row line at the end, which would be
                    // exported as an extra row.
                    grid.AllowUserToAddRows = false;
                    grid.Columns.Add("a", "Параметр");
                    grid.Columns.Add("b", "Скрытый");
                    grid.Columns.Add("c", "Значение");
                    // The hidden middle column must be skipped both in the header line and in
                    // every row.
                    grid.Columns[1].Visible = false;
                    // The value carries a non-breaking space as a thousands separator. The
                    // expected line shows it removed, giving 1234,5.
                    grid.Rows.Add("Qст", "x", "1\u00A0234,5");
                    grid.Rows[0].HeaderCell.Value = "1";
                    // A null cell is exported as an empty field, which gives the double delimiter
                    // in 2;;7.
                    grid.Rows.Add(null, "x", "7");
                    grid.Rows[1].HeaderCell.Value = "2";

                    // Passes the caption for the row-header column, the delimiter and a flag left
                    // true. A null result is treated as success.
                    Assert.Null(FormMain.S_SaveTableContentToFile(grid, file, "№", ';', true));
                }
                // The header line starts with the row-header caption, followed by the visible
                // column headers. Each data row starts with its row header value.
                Assert.Equal(new[] { "№;Параметр;Значение", "1;Qст;1234,5", "2;;7" }, File.ReadAllLines(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
