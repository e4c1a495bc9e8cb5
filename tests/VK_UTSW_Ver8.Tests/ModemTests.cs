using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AsyncATModem;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// The GSM-modem jobs against stubs/FakeModem on a pty. Mono opens a pty as a SerialPort only
    /// with stubs/ptyshim preloaded (test.sh sets LD_PRELOAD).
    /// </summary>
    public class ModemTests
    {
        static int S_NextPort = 90 + Process.GetCurrentProcess().Id % 8;

        /// <summary>Starts the fake modem on /dev/ttyUSB9x; device = host:port behind ATD or null.</summary>
        internal static Process StartFakeModem(string device, out string link)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "stubs/FakeModem/fake_modem.py")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            Assert.NotNull(dir);
            link = "/dev/ttyUSB" + (S_NextPort++);
            var psi = new ProcessStartInfo("python3",
                string.Format("\"{0}\" --stdin-eof-stops --link {1}{2}", Path.Combine(dir, "stubs/FakeModem/fake_modem.py"), link,
                    device != null ? " --device " + device : ""))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true };
            psi.EnvironmentVariables.Remove("LD_PRELOAD");
            Process p = Process.Start(psi);
            Assert.StartsWith("READY", p.StandardOutput.ReadLine());
            return p;
        }

        static void StopFakeModem(Process p)
        {
            p.StandardInput.Close();        // the fake modem removes its link and ends
            if (!p.WaitForExit(5000)) p.Kill();
        }

        [Fact]
        public void ModemWorker_InitialisesModem_ReportsRegistrationAndSignal()
        {
            Process modem = StartFakeModem(null, out string link);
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
                Assert.True(done.Wait(30000), "no registration report; last: " +
                    string.Join(" | ", reports.Select(r => r.SimCardStatus + "/" + r.NetStatus)));

                ModemStateReportEventArg last = reports.Last();
                Assert.Equal(SimCardStatusEnum.READY, last.SimCardStatus);
                Assert.Equal(-75, last.SINAD);                      // +CSQ: 20,0 -> -115 + 2*20
                Assert.Equal("< 0,2% ", last.BER);
                Assert.True(worker.ModemIsReady);
                Assert.Equal("Telit", last.ATModemRef.Manufacturer);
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
    }
}
