using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices;
using GALDELIX.DataIO.SlaveDevices.Grands;
using GALDELIX.DataIO.SlaveDevices.UFG;
using GALDELIX.DataIO.SlaveDevices.VT;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// The device tool windows doing their jobs against the device stand-in (stubs/DeviceStandIn)
    /// on 127.0.0.1.
    /// </summary>
    public class ToolWindowsTests
    {
        private sealed class StandIn : IDisposable
        {
            private readonly Process m_Process;
            public readonly int Port;

            public StandIn(params string[] lines)
            {
                string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "../../../../../stubs/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe"));
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" 0 " + string.Join(" ", lines.Select(l => "\"" + l + "\"")))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                };
                m_Process = Process.Start(psi);
                // Blocks until the process writes its first line to stdout. If the process exits
                // without writing, ReadLine yields null and the constructor throws instead of
                // returning a port.
                string first = m_Process.StandardOutput.ReadLine();
                // The port is the text after the last colon of that line; for example, a line
                // ending in ':5123' gives 5123.
                Port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
            }

            /// <summary>
            /// Kills the process only if it is still running, then releases the handle. Callers
            /// stop the master that uses this port before disposing.
            /// </summary>
            public void Dispose()
            {
                if (!m_Process.HasExited)
                    m_Process.Kill();
                m_Process.Dispose();
            }
        }

        /// <summary>
        /// Puts the device at address 1 on a new master and starts the scheduler on loopback TCP at
        /// the given port. It pumps messages until the add callback fires or 20 s pass, and returns
        /// the master even if the add never completed. The caller owns stopping and disposing the
        /// returned master.
        /// </summary>
        private static UniversalMasterDevice Connect(SlaveDevice_v3 device, int port)
        {
            device.Address = 1;
            UniversalMasterDevice master = new UniversalMasterDevice();
            bool added = false;
            // The callback only sets a flag, which PumpUntil below polls on this same thread.
            master.AddSlaveDevice_Begin(device, (s, d, r) => added = true);
            master.StartSheduler(new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0), null);
            PumpUntil(() => added);
            return master;
        }

        /// <summary>
        /// Runs the WinForms message loop in 20 ms steps until the condition holds or 20 s pass. It
        /// never throws on timeout, so each caller asserts the outcome itself. Pumping lets the
        /// forms shown on this thread handle their events while the test waits.
        /// </summary>
        private static void PumpUntil(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Creates the device through the UFG family's name list, so the type must appear in that
        /// list. The device is then set to the last entry of its supported versions for the
        /// Developer application, and the assert fails the test if that map cannot be chosen.
        /// </summary>
        private static SlaveDevice_v3 CreateDevice(Type type)
        {
            SortedList<string, Type> types = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG);
            // IndexOfValue gives -1 for a type that is missing from the list, and Keys[-1] then
            // throws.
            SlaveDevice_v3 device = SlaveDevice_v3.S_CreateSlaveDeviceByName(types, types.Keys[types.IndexOfValue(type)]);
            string[] versions = device.GetSupportedFWVersions();
            Assert.True(device.SetMapOfParamsVersionToUse(versions[versions.Length - 1], SoftwareApplicationEnum.Developer));
            return device;
        }

        /// <summary>
        /// Settings saved to a file from one meter and loaded into another (blank) one: the
        /// second meter then reads back the value the first one held.
        /// </summary>
        [Fact]
        public void LoadSave_SettingsSavedToFile_LoadIntoAnotherDevice()
        {
            SlaveDevice_v3 device = CreateDevice(typeof(Device_VT_UFG));
            // Picks the first non-hidden integer setting that can be read, written and restored
            // from a backup.
            ASlaveVariable setting = device.GroupsOfVariables.SelectMany(g => g.VariablesList)
                .First(v => v is SlaveVar_Integer && v.CanRead && v.CanWrite && v.CanRestoreFromBackup && (v.SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) == 0);
            string file = Path.GetTempFileName();
            try
            {
                using (StandIn first = new StandIn(string.Format("0x{0:X5}={1}", setting.LinearBeginAddress, string.Join(" ", Enumerable.Repeat("0", (int)setting.GetQuantityOfCells() - 1).Concat(new[] { "17" })))))
                {
                    UniversalMasterDevice master = Connect(device, first.Port);
                    using (FormLoadSaveDeviceValues_v3 form = new FormLoadSaveDeviceValues_v3(SoftwareApplicationEnum.Developer, device))
                    {
                        form.Show();
                        // GetTempFileName creates the file empty, so any growth in length shows
                        // that the save has written to it.
                        long before = new FileInfo(file).Length;
                        form.BeginSave(file);
                        // This loop can time out without failing; the asserts after the save and
                        // after the load decide whether the test passes.
                        PumpUntil(() => new FileInfo(file).Length > before);
                    }
                    master.BeginStopSheduler(false);
                    master.Dispose();
                }
                Assert.Equal("17", setting.GetFormattedValue());

                // A second device of the same type finds the same setting by its linear address.
                // Its value is checked only after the load.
                SlaveDevice_v3 second = CreateDevice(typeof(Device_VT_UFG));
                ASlaveVariable secondSetting = second.GetVariableByAddress(setting.LinearBeginAddress, false);
                using (StandIn blank = new StandIn())
                {
                    UniversalMasterDevice master = Connect(second, blank.Port);
                    using (FormLoadSaveDeviceValues_v3 form = new FormLoadSaveDeviceValues_v3(SoftwareApplicationEnum.Developer, second))
                    {
                        form.Show();
                        Assert.True(form.BeginLoad(file, false));
                        bool written = false;
                        // The assignment inside the lambda keeps the last state seen. After a
                        // timeout, the Load button is still disabled and the assert below fails
                        // instead of passing.
                        PumpUntil(() => written = form.Controls.Find("buttonLoad", true)[0].Enabled);
                        Assert.True(written);
                        TransactionResult result = TransactionResult.Undefined;
                        HPTask_ReadListOfVariables read = new HPTask_ReadListOfVariables(second, new List<ASlaveVariable> { secondSetting }, null, (s, a) => result = a.TrResult, null);
                        second.AddTransactionTask(read);
                        PumpUntil(() => result != TransactionResult.Undefined);
                        Assert.Equal(TransactionResult.Done, result);
                    }
                    master.BeginStopSheduler(false);
                    master.Dispose();
                }
                Assert.Equal("17", secondSetting.GetFormattedValue());
            }
            finally
            {
                // GetTempFileName made this file, so it is removed here whether the test passes or
                // fails.
                File.Delete(file);
            }
        }

        /// <summary>
        /// A Grand's connection schedule (an 8-byte block) saved to a settings file comes back
        /// from the file as a value the schedule's write takes, in the bytes the meter held.
        /// </summary>
        [Fact]
        public void LoadSave_GrandScheduleFromFile_WritesBackAsHeld()
        {
            SlaveDevice_v3 device = CreateDevice(typeof(Device_GrandUfg));
            ASlaveVariable schedule = device.GroupsOfVariables.SelectMany(g => g.VariablesList).First(v => v is Device_GrandUni.SlaveVar_Shedule_Grand);
            // Eight bytes are loaded straight into the schedule as if they had been read from the
            // meter. The test checks that these same bytes come back, not what they mean.
            byte[] held = { 0, 3, 0, 0x15, 0, 10, 0, 30 };
            schedule.LoadDataFromBuffer(held, 0, held.Length);
            string file = Path.GetTempFileName();
            try
            {
                string message, error;
                byte[] userData;
                // A null return is the only success check; the message out value is not looked at.
                Assert.Null(device.SaveVariableValuesMap_v3(new List<ASlaveVariable> { schedule }, file, device.UsedMapOfParamsVersion, "1", null, out message));
                // Parses the whole file and picks the saved value by the schedule's linear address
                // and data size.
                SingleSavedValue sv = device.LoadVariableValuesMap_v3(File.ReadAllBytes(file), out userData, out error).GetValueByLAddr(schedule.LinearBeginAddress, (int)schedule.DataSize);
                byte[] written = new byte[held.Length];
                // LoadFromRAW turns the saved bytes into a value object, and the schedule's own
                // write turns that object back into bytes. Equality with held shows the value
                // survives the file format and the write path unchanged.
                Assert.True(schedule.TryLoadValueAndWriteToBuf(schedule.LoadFromRAW(sv.ValueData, 0, sv.ValueData.Length), written, 0));
                Assert.Equal(held, written);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A date the meter keeps in fewer than 8 bytes, saved to a settings file, comes back
        /// from the file as the date it held.
        /// </summary>
        [Fact]
        public void LoadSave_DateFromFile_ComesBackAsHeld()
        {
            SlaveDevice_v3 device = CreateDevice(typeof(Device_GrandUfg));
            // Chooses a readable, writable date whose size is not 8 bytes, which is the case this
            // test covers.
            SlaveVar_DateTime date = device.GroupsOfVariables.SelectMany(g => g.VariablesList).OfType<SlaveVar_DateTime>()
                .First(v => v.CanRead && v.CanWrite && v.DataSize != 8);
            DateTime held = new DateTime(2024, 5, 6);
            byte[] buf = new byte[date.DataSize];
            // The variable encodes the date itself, and the bytes are then loaded back, so it
            // holds exactly what a meter holding that date would report.
            Assert.True(date.TryLoadValueAndWriteToBuf(held, buf, 0));
            date.LoadDataFromBuffer(buf, 0, buf.Length);
            string file = Path.GetTempFileName();
            try
            {
                string message, error;
                byte[] userData;
                Assert.Null(device.SaveVariableValuesMap_v3(new List<ASlaveVariable> { date }, file, device.UsedMapOfParamsVersion, "1", null, out message));
                SingleSavedValue sv = device.LoadVariableValuesMap_v3(File.ReadAllBytes(file), out userData, out error).GetValueByLAddr(date.LinearBeginAddress, (int)date.DataSize);
                // The raw bytes from the file must decode to the same DateTime that was encoded at
                // the start.
                Assert.Equal(held, date.LoadFromRAW(sv.ValueData, 0, sv.ValueData.Length));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A firmware file longer than one block and not a whole number of blocks, sent by the
        /// terminal's update window, reaches the stand-in whole and in order.
        /// </summary>
        [Fact]
        public void UpdateFirmware_FileSentInBlocks_ReachesDeviceWhole()
        {
            // 2 × 1024 + 500 = 2548 bytes, filled from the fixed seed 5, so every run sends the
            // same content.
            byte[] firmware = new byte[2 * 1024 + 500];
            new Random(5).NextBytes(firmware);
            string fwFile = Path.GetTempFileName();
            string outFile = Path.GetTempFileName();
            File.WriteAllBytes(fwFile, firmware);
            File.Delete(outFile);
            try
            {
                SlaveDevice_v3 device = CreateDevice(typeof(Device_VT_UFG));
                using (StandIn standIn = new StandIn("firmware.out=" + outFile))
                {
                    UniversalMasterDevice master = Connect(device, standIn.Port);
                    using (FormUpdateFirmware_VT form = new FormUpdateFirmware_VT(SoftwareApplicationEnum.Developer, device))
                    {
                        form.Show();
                        form.LoadFirmwareFile(fwFile);
                        form.StartWrite();
                        // The Open button becoming enabled again is taken as the end of the
                        // transfer. The result label must then contain the word for "written".
                        PumpUntil(() => form.Controls.Find("buttonOpen", true)[0].Enabled);
                        Assert.Contains("записана", form.Controls.Find("label_Result", true)[0].Text);
                    }
                    master.BeginStopSheduler(false);
                    master.Dispose();
                }
                // Byte-for-byte equality catches a lost, repeated or reordered block, as well as a
                // last partial block that was padded or cut.
                Assert.Equal(firmware, File.ReadAllBytes(outFile));
            }
            finally
            {
                File.Delete(fwFile);
                File.Delete(outFile);
            }
        }

        /// <summary>
        /// The passport window reads the passport the meter holds (storage info, then the
        /// passport area buffer by buffer) and shows its records.
        /// </summary>
        [Fact]
        public void ViewROM_ReadsPassportTheDeviceHolds()
        {
            BP20_InfoFromROM_Passport passport = new BP20_InfoFromROM_Passport(512, 256);
            passport.Info_Abonent.Name = "ООО Тест";
            passport.Info_Abonent.INN = "7700000000";
            passport.Info_MeterUnit.Name = "ЦСМ";
            byte[] packed;
            Assert.True(passport.PackToBuffer(out packed));

            SlaveDevice_v3 device = new Device_BP20_UFG_Ep();
            string[] versions = device.GetSupportedFWVersions();
            Assert.True(device.SetMapOfParamsVersionToUse(versions[versions.Length - 1], SoftwareApplicationEnum.Developer));
            // The packed passport is given as uppercase hex after '#', with BitConverter's dashes
            // stripped, in the same form RegLine produces.
            using (StandIn standIn = new StandIn("rom.buffer=256", "rom.passport.size=512", "rom.passport=#" + BitConverter.ToString(packed).Replace("-", "")))
            {
                UniversalMasterDevice master = Connect(device, standIn.Port);
                using (Device_BP20_Form_ViewROM form = new Device_BP20_Form_ViewROM(SoftwareApplicationEnum.Developer, device))
                {
                    form.Show();
                    // M_Passport stays null until the window has read and parsed the passport.
                    // After a timeout, NotNull fails.
                    PumpUntil(() => form.M_Passport != null);
                    Assert.NotNull(form.M_Passport);
                    Assert.Equal("ООО Тест", form.M_Passport.Info_Abonent.Name);
                    Assert.Equal("7700000000", form.M_Passport.Info_Abonent.INN);
                    DataGridView grid = (DataGridView)form.Controls.Find("dataGridView1", true)[0];
                    // Column 1 of some row must show the meter unit name, so the grid is checked
                    // as well as the parsed object.
                    Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "ЦСМ");
                }
                master.BeginStopSheduler(false);
                master.Dispose();
            }
        }
    }
}
