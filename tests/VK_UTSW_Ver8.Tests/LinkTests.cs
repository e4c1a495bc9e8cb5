using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.TFG;
using GALDELIX.DataIO.SlaveDevices.VT;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// The link jobs through the program's own scheduler (UniversalMasterDevice) and real device
    /// classes the type scan offers (the TFG meter on BP20, the UFG terminal at unit 77, which
    /// frames Modbus RTU on every link), against stubs/DeviceStandIn on 127.0.0.1. The stand-in's
    /// register bank is built from the device class's own variable map.
    /// </summary>
    public class LinkTests
    {
        static string S_RepoDir()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (dir != null && !File.Exists(Path.Combine(dir, "stubs/DeviceStandIn/Program.cs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            Assert.NotNull(dir);
            return dir;
        }

        /// <summary>Starts the stand-in on a free port with the given register-file lines.</summary>
        internal static Process StartStandIn(IEnumerable<string> lines, out int port)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            var psi = new ProcessStartInfo("mono", string.Format("\"{0}\" 0 -f \"{1}\"",
                Path.Combine(S_RepoDir(), "stubs/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe"), file))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables.Remove("LD_PRELOAD");
            Process p = Process.Start(psi);
            string first = p.StandardOutput.ReadLine();
            Assert.StartsWith("listening on 127.0.0.1:", first);
            port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
            return p;
        }

        /// <summary>
        /// The stand-in's register file from a device's variable map: the meter's unit address is
        /// the device's own (the terminal's is 77), then one line a variable,
        /// 0x{LinearBeginAddress:X5} = #{bytes}, the bytes written by the variable's own codec
        /// from its default value (or 1 where it has none); a variable that takes neither (a date)
        /// gets no line and reads zeros.
        /// </summary>
        internal static List<string> RegisterFileFromMap(SlaveDevice_v3 dev, Dictionary<ASlaveVariable, byte[]> written)
        {
            var lines = new List<string> { "meter = " + dev.Address };
            foreach (GroupOfVariables g in dev.GroupsOfVariables)
            {
                foreach (ASlaveVariable v in g.VariablesList)
                {
                    if (v.DataSize == 0 || written.ContainsKey(v)) continue;
                    byte[] buf = new byte[v.DataSize];
                    object o;
                    if (!v.TryLoadFormattedValueAndWriteToBuf(v.DefaultValueStr ?? "1", buf, 0, out o)
                        && !v.TryLoadFormattedValueAndWriteToBuf("1", buf, 0, out o))
                        continue;
                    written[v] = buf;
                    lines.Add(string.Format("0x{0:X5} = #{1}", v.LinearBeginAddress, BitConverter.ToString(buf).Replace("-", "")));
                }
            }
            return lines;
        }

        static void StopStandIn(Process p)
        {
            if (!p.HasExited) p.Kill();
            p.WaitForExit(5000);
        }

        /// <summary>
        /// The scheduler as FormMain drives it: the device queued, then the channel started; tasks
        /// begin once the scheduler reports the device added (a task started before the channel
        /// is ready is not queued).
        /// </summary>
        static UniversalMasterDevice StartMaster(SlaveDevice_v3 dev, LinkChannelSettingsA link, AsyncATModem.ModemConnectionInfo modem = null, int timeoutMs = 15000)
        {
            var master = new UniversalMasterDevice();
            var added = new ManualResetEventSlim();
            master.SlaveDeviceAddedOrRemoved_MTHR += (s, d, removed) => { if (!removed) added.Set(); };
            master.AddSlaveDevice_Begin(dev, null);
            master.StartSheduler(link, modem);
            if (!added.Wait(timeoutMs))
            {
                StopMaster(master);
                Assert.Fail("device not added, channel ready: " + master.M_ChannelReady);
            }
            return master;
        }

        static void StopMaster(UniversalMasterDevice master)
        {
            master.BeginStopSheduler(false);
            for (int i = 0; i < 40 && !master.CheckStopped(); i++) Thread.Sleep(50);
        }

        /// <summary>Starts a task of the scheduler and waits for its result.</summary>
        static TransactionCompletedEventArgs Run(Func<TransactionDoneEventDLG, HighPriorityTask> make, int timeoutMs = 15000)
        {
            TransactionCompletedEventArgs res = null;
            var done = new ManualResetEventSlim();
            HighPriorityTask t = make((s, a) => { res = a; done.Set(); });
            t.Start();
            Assert.True(done.Wait(timeoutMs), "no transaction result");
            return res;
        }

        static Device_VT_UFG NewTerminal()
        {
            var types = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG);
            var dev = (Device_VT_UFG)SlaveDevice_v3.S_CreateSlaveDeviceByName(types, types.Keys[types.IndexOfValue(typeof(Device_VT_UFG))]);
            Assert.True(dev.SetMapOfParamsVersionToUse(dev.GetSupportedFWVersions()[0], SoftwareApplicationEnum.CommercialUser));
            return dev;
        }

        static readonly string[] S_TerminalIdent = { "ident.type=32", "ident.model=1.0", "ident.serial=4711" };

        /// <summary>
        /// Over TCP (Modbus TCP frames): the scheduler connects, the TFG meter is identified by
        /// its 0x11 block as firmware 4.03, a variable group is read and each variable gives back
        /// what its codec put in the stand-in; a setting written is read back changed.
        /// </summary>
        [Fact]
        public void Tcp_IdentifiesReadsGroup_WritesSettingAndReadsItBack()
        {
            var types = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_TFG);
            SlaveDevice_v3 dev = SlaveDevice_v3.S_CreateSlaveDeviceByName(types, types.Keys[types.IndexOfValue(typeof(Device_BP20_TFG_Ep))]);
            Assert.True(dev.SetMapOfParamsVersionToUse(dev.GetSupportedFWVersions()[0], SoftwareApplicationEnum.CommercialUser));
            var written = new Dictionary<ASlaveVariable, byte[]>();
            var ident = new[] { "ident.type=16", "ident.model=4.3", "ident.version=2.48" };
            Process standIn = StartStandIn(RegisterFileFromMap(dev, written).Concat(ident), out int port);
            UniversalMasterDevice master = StartMaster(dev, new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0));
            try
            {
                var r = Run(d => dev.GetDeviceReportTask(null, d, null));
                Assert.Equal(TransactionResult.Done, r.TrResult);
                Assert.Equal("4.03.2.48", ((HPTask_DeviceReport)r.TrObject).ParamsMapVersionDetected);

                GroupOfVariables grp = dev.GroupsOfVariables.First(g => g.CanRead && g.VariablesList.Count > 1 && g.Segment == 3);
                r = Run(d => new HPTask_ReadListOfVariables(dev, null, null, grp, null, d, null));
                Assert.Equal(TransactionResult.Done, r.TrResult);
                foreach (ASlaveVariable v in grp.VariablesList.Where(written.ContainsKey))
                {
                    byte[] back = new byte[v.DataSize];
                    Assert.True(v.TryLoadValueAndWriteToBuf(v.GetValueObj(), back, 0), v.Name);
                    Assert.Equal(written[v], back);
                }

                ASlaveVariable setting = dev.GroupsOfVariables.SelectMany(g => g.VariablesList)
                    .First(v => v.CanWrite && v.CanRead && v is SlaveVar_Integer && v.DataSize == 2);
                object before = setting.GetValueObj();
                object newValue = Convert.ChangeType(2, before.GetType());
                r = Run(d => new HPTask_WriteVariablesList(dev, new[] { new KeyValuePair<ASlaveVariable, object>(setting, newValue) }, null, d));
                Assert.Equal(TransactionResult.Done, r.TrResult);
                r = Run(d => new HPTask_ReadListOfVariables(dev, new[] { setting }, null, d));
                Assert.Equal(TransactionResult.Done, r.TrResult);
                Assert.Equal(newValue, setting.GetValueObj());
            }
            finally
            {
                StopMaster(master);
                StopStandIn(standIn);
            }
        }

        /// <summary>
        /// A request the device refuses: a unit with no ident block answers Report Slave ID with
        /// the illegal-function exception, which the code maps to ProtocolException.
        /// </summary>
        [Fact]
        public void Tcp_RefusedRequest_GivesProtocolException()
        {
            Device_VT_UFG dev = NewTerminal();
            Process standIn = StartStandIn(new[] { "meter = " + dev.Address, "0x31000 = 1" }, out int port);
            UniversalMasterDevice master = StartMaster(dev, new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0));
            try
            {
                var r = Run(d => dev.GetDeviceReportTask(null, d, null));
                Assert.Equal(TransactionResult.ProtocolException, r.TrResult);
            }
            finally
            {
                StopMaster(master);
                StopStandIn(standIn);
            }
        }

        /// <summary>
        /// The link lost: the stand-in stopped under a live TCP link, a group read ends with
        /// ChannelNotReady within the link's timeouts (it does not go round with the send skipped).
        /// </summary>
        [Fact]
        public void Tcp_StandInStopped_GroupReadEndsChannelNotReady()
        {
            Device_VT_UFG dev = NewTerminal();
            Process standIn = StartStandIn(new[] { "meter = " + dev.Address }, out int port);
            UniversalMasterDevice master = StartMaster(dev, new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0));
            try
            {
                StopStandIn(standIn);
                GroupOfVariables grp = dev.GroupsOfVariables.First(g => g.CanRead && g.VariablesList.Count > 1);
                var r = Run(d => new HPTask_ReadListOfVariables(dev, null, null, grp, null, d, null));
                Assert.Equal(TransactionResult.ChannelNotReady, r.TrResult);
            }
            finally
            {
                StopMaster(master);
                StopStandIn(standIn);
            }
        }

        static int S_NextTty = 80 + Process.GetCurrentProcess().Id % 8;

        /// <summary>
        /// The serial link: socat's pty stands in for the cable to the stand-in; the scheduler
        /// opens it as a serial port (LD_PRELOAD shim under Mono) and identifies and reads the
        /// device in Modbus RTU.
        /// </summary>
        [Fact]
        public void SerialPty_IdentifiesAndReads()
        {
            Device_VT_UFG dev = NewTerminal();
            Process standIn = StartStandIn(S_TerminalIdent.Concat(new[] { "meter = " + dev.Address, "0x31000 = 7" }), out int port);
            string tty = "/dev/ttyUSB" + (S_NextTty++);
            File.Delete(tty);       // a link left by a killed socat would point at another pty
            var psi = new ProcessStartInfo("socat", string.Format("pty,link={0},raw,echo=0 tcp:127.0.0.1:{1}", tty, port)) { UseShellExecute = false };
            psi.EnvironmentVariables.Remove("LD_PRELOAD");
            Process socat = Process.Start(psi);
            UniversalMasterDevice master = null;
            try
            {
                for (int i = 0; i < 50 && !File.Exists(tty); i++) Thread.Sleep(100);
                master = StartMaster(dev, new LinkChannelSettings_SerialPort(tty, 9600, System.IO.Ports.Parity.None, System.IO.Ports.StopBits.One));
                var r = Run(d => dev.GetDeviceReportTask(null, d, null));
                Assert.Equal(TransactionResult.Done, r.TrResult);
                ASlaveVariable v = dev.GroupsOfVariables.SelectMany(g => g.VariablesList).First(x => x.LinearBeginAddress == 0x31000);
                r = Run(d => new HPTask_ReadListOfVariables(dev, new[] { v }, null, d));
                Assert.Equal(TransactionResult.Done, r.TrResult);
                Assert.Equal(7L, Convert.ToInt64(v.GetValueObj()));
            }
            finally
            {
                if (master != null) StopMaster(master);
                if (!socat.HasExited) socat.Kill();
                File.Delete(tty);
                StopStandIn(standIn);
            }
        }

        /// <summary>
        /// The CSD call: IOChannel_ATModem_Small dials through the fake modem, which connects the
        /// call to the stand-in; the device is identified over the call.
        /// </summary>
        [Fact]
        public void ModemCsdCall_IdentifiesDevice()
        {
            Device_VT_UFG dev = NewTerminal();
            Process standIn = StartStandIn(S_TerminalIdent.Concat(new[] { "meter = " + dev.Address }), out int port);
            Process modem = ModemTests.StartFakeModem("127.0.0.1:" + port, out string link);
            UniversalMasterDevice master = null;
            try
            {
                master = StartMaster(dev, new LinkChannelSettings_GSMModem("+70000000001", 0),
                    new AsyncATModem.ModemConnectionInfo { SerialPortName = link }, 60000);
                var r = Run(d => dev.GetDeviceReportTask(null, d, null), 30000);
                Assert.Equal(TransactionResult.Done, r.TrResult);
            }
            finally
            {
                if (master != null) StopMaster(master);
                modem.StandardInput.Close();
                if (!modem.WaitForExit(5000)) modem.Kill();
                StopStandIn(standIn);
            }
        }

        /// <summary>
        /// Waiting for an incoming CSD call (no number set) and stopped before any call comes:
        /// the channel must not be reported connected.
        /// </summary>
        [Fact]
        public void ModemIncomingWait_Stopped_NotConnected()
        {
            Process modem = ModemTests.StartFakeModem(null, out string link);
            var master = new UniversalMasterDevice();
            var states = new List<ConnectionStateEnum>();
            master.IOChannelStateChanged_THR1 += (s, a) => { lock (states) states.Add(a.ChannelState); };
            try
            {
                master.AddSlaveDevice_Begin(NewTerminal(), null);
                master.StartSheduler(new LinkChannelSettings_GSMModem(null, 0), new AsyncATModem.ModemConnectionInfo { SerialPortName = link });
                for (int i = 0; i < 100 && !states.Contains(ConnectionStateEnum.WaitConnection); i++) Thread.Sleep(100);
                Assert.Contains(ConnectionStateEnum.WaitConnection, states);
                Thread.Sleep(3000);                                 // modem checked, CLIP on, waiting
                master.BeginStopSheduler(true);                    // the channel only; its events still come
                Thread.Sleep(3000);
                lock (states) Assert.DoesNotContain(ConnectionStateEnum.Connected, states);
            }
            finally
            {
                StopMaster(master);
                modem.StandardInput.Close();
                if (!modem.WaitForExit(5000)) modem.Kill();
            }
        }
    }
}
