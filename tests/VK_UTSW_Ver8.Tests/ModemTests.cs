/*
 * Runs the GSM-modem code against a Python fake modem started as a child process on its own
 * /dev/ttyUSB link. StartFakeModem blocks until the modem prints READY, and closing its stdin
 * stops it. LinkTests calls StartFakeModem too, so all callers in this process share the
 * S_NextPort counter. The tests drive ATModemWorker directly, through the main window's modem menu
 * and status bar, and through the ModemSettings dialog. The worker's events come on its own
 * thread, so each test locks its collected list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using AsyncATModem;
using GALDELIX.DataIO;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// The GSM-modem jobs against stubs/FakeModem on a pty. Mono opens a pty as a SerialPort only
    /// with stubs/ptyshim preloaded (test.sh sets LD_PRELOAD).
    /// </summary>
    public class ModemTests
    {
        /// <summary>
        /// Incremented on every StartFakeModem call, so successive modems get /dev/ttyUSB91, 92 and
        /// so on and never share a link name within one test process.
        /// </summary>
        static int S_NextPort = 91;

        /// <summary>Starts the fake modem on /dev/ttyUSB9x; device = host:port behind ATD or null.</summary>
        internal static Process StartFakeModem(string device, out string link, string moreArgs = "")
        {
            // Walks up from the test binaries' directory until it finds the one holding the fake
            // modem script; at the filesystem root GetDirectoryName gives null and the assert
            // below fails.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "stubs/FakeModem/fake_modem.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            Assert.NotNull(dir);
            link = "/dev/ttyUSB" + (S_NextPort++);
            // --stdin-eof-stops ties the modem's life to its redirected stdin. --device is added
            // only when a host:port is given. moreArgs is appended as it stands, so it must begin
            // with a space, as in " --csq 99,99".
            var psi = new ProcessStartInfo("python3",
                string.Format("\"{0}\" --stdin-eof-stops --link {1}{2}", Path.Combine(dir, "stubs/FakeModem/fake_modem.py"), link,
                    (device != null ? " --device " + device : "") + moreArgs))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
            // The pty shim is meant for this test process's SerialPort, so it is kept out of the
            // python child's environment.
            psi.EnvironmentVariables.Remove("LD_PRELOAD");
            Process p = Process.Start(psi);
            // ReadLine blocks until the fake modem's first line; the test goes on only once it
            // reads READY.
            Assert.StartsWith("READY", p.StandardOutput.ReadLine());
            return p;
        }

        static void StopFakeModem(Process p)
        {
            p.StandardInput.Close();        // the fake modem removes its link and ends
            // Five seconds for an orderly exit, then the process is killed.
            if (!p.WaitForExit(5000)) p.Kill();
        }

        [Fact]
        public void ModemWorker_InitialisesModem_ReportsRegistrationAndSignal()
        {
            Process modem = StartFakeModem(null, out string link);
            var worker = new ATModemWorker();
            var reports = new List<ModemStateReportEventArg>();
            // Set only by a report showing home-network registration with cell info; earlier
            // reports, such as SIM checks before registration, are just collected.
            var done = new ManualResetEventSlim();
            worker.ModemStateReport_Thr += (s, e) =>
            {
                lock (reports) reports.Add(e);
                if (e.NetStatus == NetStatusEnum.RegInHomeNet && e.AdvancedCellsInfo != null) done.Set();
            };
            try
            {
                worker.StartWorker(new ModemConnectionInfo { SerialPortName = link });
                // On timeout, the message lists SimCardStatus/NetStatus of every report so far,
                // showing how far initialisation got.
                Assert.True(done.Wait(30000), "no registration report; last: " +
                    string.Join(" | ", reports.Select(r => r.SimCardStatus + "/" + r.NetStatus)));

                ModemStateReportEventArg last = reports.Last();
                Assert.Equal(SimCardStatusEnum.READY, last.SimCardStatus);
                Assert.Equal(-75, last.SINAD);                      // +CSQ: 20,0 -> -115 + 2*20
                Assert.Equal("< 0,2% ", last.BER);
                Assert.True(worker.ModemIsReady);
                Assert.Equal("Telit", last.ATModemRef.Manufacturer);
                // The worker picks this modem class from the fake modem's identification, which
                // the Manufacturer check above also shows.
                Assert.IsType<ATModem_Telit_GL868>(last.ATModemRef);
                Assert.Equal("250010000000001", last.ATModemRef.AbonentIMSI);
                Assert.Equal("FAKE GSM", last.AdvancedCellsInfo[0].Operator);
                Assert.Equal("GSM900", last.AdvancedCellsInfo[0].Band);
            }
            finally
            {
                worker.Dispose();
                StopFakeModem(modem);
            }
        }

        /// <summary>
        /// No coverage: +CSQ answers the reserved rssi 99 (unknown); no signal level is reported.
        /// </summary>
        [Fact]
        public void ModemWorker_SignalUnknown_ReportsNoLevel()
        {
            Process modem = StartFakeModem(null, out string link, " --csq 99,99");
            var worker = new ATModemWorker();
            var reports = new List<ModemStateReportEventArg>();
            var done = new ManualResetEventSlim();
            worker.ModemStateReport_Thr += (s, e) =>
            {
                lock (reports) reports.Add(e);
                if (e.NetStatus == NetStatusEnum.RegInHomeNet && e.AdvancedCellsInfo != null) done.Set();
            };
            try
            {
                worker.StartWorker(new ModemConnectionInfo { SerialPortName = link });
                Assert.True(done.Wait(30000), "no registration report");
                // Every report, not only the last, must give 0: treating rssi 99 as a level would
                // give -115 + 2*99 = 83.
                lock (reports) Assert.All(reports, r => Assert.Equal(0, r.SINAD));
            }
            finally
            {
                worker.Dispose();
                StopFakeModem(modem);
            }
        }

        /// <summary>
        /// From the main window: the modem menu starts the worker against the fake modem, the
        /// signal level shows in the status bar, a click on it opens the monitor with the modem's
        /// state; the menu stops the worker again.
        /// </summary>
        [Fact]
        public void MainWindow_ModemMenu_StartsWorker_MonitorShowsState()
        {
            Process modem = StartFakeModem(null, out string link);
            // With ConnectToLastDeviceAfterLoading off, the form is not asked to reconnect to a
            // device on load, and only the modem link is set.
            var settings = new TelteNexSoftSettings { ConnectToLastDeviceAfterLoading = false };
            settings.ModemConnectionInfo = new ModemConnectionInfo { SerialPortName = link };
            var form = new FormMain(null, "test", settings, null, SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(settings.UsedDevicesFamily), null);
            // Reads a private FormMain field by name; a name that no longer exists makes GetField
            // return null and GetValue throw.
            Func<string, object> field = n => typeof(FormMain).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            try
            {
                form.Show();
                var menu = (ToolStripMenuItem)field("ToolStripMenuItem_ModemConnectDisconnect");
                var sigLevel = (ToolStripStatusLabel)field("toolStripStatusLabel_ModemSigLevel");
                menu.PerformClick();
                // Pumps the message queue for up to 30 s (300 × 100 ms) until the label shows the
                // level; (-75 + 115) / 115 = 0.348 is shown as 34%.
                for (int i = 0; i < 300 && sigLevel.Text != "34%"; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                }
                Assert.Equal("34%", sigLevel.Text);                // -75 dBm on the -115..0 scale

                // Clicking the level label opens the monitor window, which the form keeps in
                // m_ModemMonitor.
                sigLevel.PerformClick();
                var monitor = (Form)field("m_ModemMonitor");
                Assert.True(monitor.Visible);
                Assert.Equal("SIM-карта: READY\r\nСеть: RegInHomeNet\r\nУровень сигнала: -75\r\nBER: < 0,2% ", monitor.Controls[0].Text);

                // A second click on the same item stops the worker. The text is asserted without
                // pumping, so it must change within PerformClick.
                menu.PerformClick();
                Assert.Equal("Модем отключен", monitor.Controls[0].Text);
                Assert.False(((ATModemWorker)field("m_ATModemWorker")).IsWorking);
            }
            finally
            {
                // The form is closed before the fake modem, so the worker stops before its port
                // disappears.
                form.Close();
                form.Dispose();
                StopFakeModem(modem);
            }
        }

        [Fact]
        public void ModemWorker_PortNotListed_ReportsErrorAndStops()
        {
            var worker = new ATModemWorker();
            var states = new List<IOChannelState>();
            worker.IOChannelStateChanged_Thr += (s, e) => { lock (states) states.Add(e.NewState); };
            try
            {
                // A port name that does not exist: the loop waits up to 5 s for the worker to stop
                // and report Error.
                worker.StartWorker(new ModemConnectionInfo { SerialPortName = "/dev/ttyUSB_none" });
                for (int i = 0; i < 50 && (worker.IsWorking || !states.Contains(IOChannelState.Error)); i++)
                    Thread.Sleep(100);
                Assert.False(worker.IsWorking);
                Assert.Contains(IOChannelState.Error, states);
                // The worker must fail without ever passing through Connected.
                Assert.DoesNotContain(IOChannelState.Connected, states);
            }
            finally
            {
                worker.Dispose();
            }
        }
            /// <summary>
            /// The dialog must return an edited copy and leave the source object unchanged.
            /// </summary>
            [Fact]
        public void ModemSettings_OK_GivesEditedCopy()
        {
            var src = new ModemConnectionInfo { SerialPortName = "/dev/ttyUSB0" };
            using (var form = new ModemSettings(src))
            {
                form.Show();
                // Controls[name] searches only the form's direct children, so these controls must
                // sit directly on the form.
                form.Controls["cbbx_PortName"].Text = "/dev/ttyACM1";
                form.Controls["cbbx_BaudRate"].Text = "9600";
                ((ComboBox)form.Controls["cbbx_Handshake"]).SelectedItem = Handshake.None;
                ((CheckBox)form.Controls["chbx_IsIncomingConnCSD"]).Checked = true;
                ((Button)form.Controls["btn_OK"]).PerformClick();

                Assert.Equal(DialogResult.OK, form.DialogResult);
                ModemConnectionInfo res = form.ResultConnInfo;
                // A new instance; the last assert shows the source keeps its own port name.
                Assert.NotSame(src, res);
                Assert.Equal("/dev/ttyACM1", res.SerialPortName);
                Assert.Equal(9600, res.BaudRate);
                // DataBits is not edited here, so 8 comes from the source object or the dialog's
                // own value.
                Assert.Equal(8, res.DataBits);
                Assert.Equal(Handshake.None, res.Handshake);
                Assert.True(res.IsIncomingConnCSD);
                Assert.Equal("/dev/ttyUSB0", src.SerialPortName);
            }
        }
    }
}
