using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.UFG;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class UfgTests
    {
        /// <summary>
        /// Стенд-заменитель прибора (stubs/DeviceStandIn) с данными строк; возвращает порт.
        /// </summary>
        internal static Process StartStandIn(out int _port, params string[] _lines)
        {
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../../stubs/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe"));
            // Each line is wrapped in double quotes and becomes its own argument after the leading
            // 0.
            string args = "\"" + exe + "\" 0 " + string.Join(" ", _lines.Select(l => "\"" + l + "\""));
            Process p = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the first stdout line. A process that exits silently makes ReadLine
            // return null, and the parse then throws.
            string first = p.StandardOutput.ReadLine();
            _port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
            return p;
        }

        /// <summary>
        /// Строка регистров стенда для значения переменной, как её пишет сама программа.
        /// </summary>
        internal static string RegLine(ASlaveVariable _var, object _value)
        {
            // The buffer is DataSize bytes or 8, whichever is larger, and only the first DataSize
            // bytes go into the line.
            byte[] buf = new byte[Math.Max(_var.DataSize, 8)];
            Assert.True(_var.TryLoadValueAndWriteToBuf(_value, buf, 0));
            // The line is the address as five uppercase hex digits, then '#', then the bytes as
            // hex pairs with BitConverter's dashes removed.
            return string.Format("0x{0:X5}=#{1}", _var.LinearBeginAddress, BitConverter.ToString(buf, 0, (int)_var.DataSize).Replace("-", ""));
        }

        /// <summary>
        /// Запускает задачу через планировщик и ждёт её завершения.
        /// </summary>
        internal static TransactionCompletedEventArgs Run(Func<TransactionDoneEventDLG, HighPriorityTask> _make)
        {
            TransactionCompletedEventArgs done = null;
            // The callback only stores its arguments; polling on this thread sees them once they
            // are set.
            HighPriorityTask task = _make((s, a) => done = a);
            task.Start();
            // Polls every 50 ms up to 600 times, about 30 s. If no callback arrives, the assert
            // fails and names the task type.
            for (int i = 0; i < 600 && done == null; i++) Thread.Sleep(50);
            Assert.True(done != null, "no answer: " + task.GetType().Name);
            return done;
        }

        /// <summary>
        /// Добавляет устройство в планировщик и ждёт, пока оно добавится.
        /// </summary>
        internal static void Add(UniversalMasterDevice _master, SlaveDevice_v3 _dev)
        {
            bool added = false;
            _master.AddSlaveDevice_Begin(_dev, (s, d, r) => added = true);
            // Allows up to 200 × 50 ms, about 10 s, for the add callback.
            for (int i = 0; i < 200 && !added; i++) Thread.Sleep(50);
            Assert.True(added);
        }

        /// <summary>
        /// These are the base identity lines. The first test appends another ident.hardware line
        /// and relies on the later value taking effect, since the two passes expect different
        /// results.
        /// </summary>
        internal const string C_Ident = "ident.type=12 ident.model=4.24 ident.version=3.0 ident.serial=12345 ident.hardware=BP20-UFG_1";

        /// <summary>
        /// Поиск по семейству UFG предлагает ВР-20; прибор опознаётся по ответу 0x11 (тип UFG.F,
        /// аппаратная часть BP20-UFG_, модель 4.24 и МЗЧ 3.0 дают карту "4.24.3.0"), а при
        /// чужой аппаратной части версия не определяется.
        /// </summary>
        [Fact]
        public void Bp20Ufg_OfferedByScan_IdentifiedFrom0x11_PicksMapByFirmware()
        {
            SortedList<string, Type> types = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(AvailableDevicesFamiliesEnum.Group_UFG);
            // The computer's type must appear in the family list the scan offers.
            Assert.Contains(typeof(Device_BP20_UFG_Ep), types.Values);

            foreach (string hardware in new[] { "BP20-UFG_1", "BP20-TFG_1" })
            {
                int port;
                Process standIn = StartStandIn(out port, C_Ident.Split(' ').Concat(new[] { "ident.hardware=" + hardware }).ToArray());
                UniversalMasterDevice master = new UniversalMasterDevice();
                try
                {
                    // The device is created by its name in the scan list, the same way a selection
                    // from that list would create it.
                    Device_BP20_UFG_Ep bp20 = (Device_BP20_UFG_Ep)SlaveDevice_v3.S_CreateSlaveDeviceByName(types, types.Keys[types.IndexOfValue(typeof(Device_BP20_UFG_Ep))]);
                    bp20.Address = 1;
                    // The scheduler starts before the device is added, the reverse of the order
                    // used by Connect in the window tests.
                    master.StartSheduler(new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0), null);
                    Add(master, bp20);

                    TransactionCompletedEventArgs args = Run(d => bp20.GetDeviceReportTask(null, d));
                    Assert.Equal(TransactionResult.Done, args.TrResult);
                    HPTask_DeviceReport report = (HPTask_DeviceReport)args.TrObject;
                    Assert.Equal("12345", report.DeviceSerialNum);
                    if (hardware == "BP20-UFG_1")
                    {
                        // Type, hardware, model and firmware version together must give this map
                        // string.
                        Assert.Equal("4.24.3.0", report.ParamsMapVersionDetected);
                        Assert.True(bp20.SetMapOfParamsVersionToUse(report.ParamsMapVersionDetected, SoftwareApplicationEnum.CommercialUser));
                        // Choosing the detected map must also select the 4.24 firmware id.
                        Assert.Equal(Device_BP20_UFG_Ep.C_VER_4_24, bp20.UsedFWVersionId);
                    }
                    else
                    {
                        // With the foreign hardware the serial still reads as 12345, but no map is
                        // detected.
                        Assert.Null(report.ParamsMapVersionDetected);
                    }
                }
                finally
                {
                    master.BeginStopSheduler(false);
                    master.Dispose();
                    standIn.Kill();
                    standIn.Dispose();
                }
            }
        }

        /// <summary>
        /// Скрытое устройство ПП создаётся по адресу, который сообщает вычислитель (регистр
        /// "Сетевой адрес ПП"), и читает свою группу диагностики; осциллограмма луча
        /// (HPTask_RenladexGetOscillogramms_New) возвращает отсчёты, которые держит стенд.
        /// </summary>
        [Fact]
        public void HiddenSensor_AtReportedAddress_ReadsDiagnosticGroupAndOscillogram()
        {
            Device_BP20_UFG_Ep bp20 = new Device_BP20_UFG_Ep();
            // The computer is set to a fixed map so that Var_IspAddress is known before any
            // identification.
            Assert.True(bp20.SetMapOfParamsVersionToUse("4.24.3.0", SoftwareApplicationEnum.Developer));
            bp20.Address = 1;
            Device_UFG_Renladex_Hidden isp = new Device_UFG_Renladex_Hidden();
            Assert.True(isp.SetMapOfParamsVersionToUse(isp.GetSupportedFWVersions().Last(), SoftwareApplicationEnum.Developer));
            ASlaveVariable diagVar = isp.GroupOfAdvancedDebugVars.VariablesList.First(v => v is SlaveVar_Float);
            // Отсчёты осциллограммы: 12 бит со сдвигом 2048.
            ushort[] samples = Enumerable.Range(0, isp.OscillPoints).Select(i => (ushort)(2048 + (i % 200) - 100)).ToArray();

            int port;
            // The test relies on the lines after '[unit 23]' belonging to the unit at address 23.
            // The address register line before it belongs to the computer at address 1.
            Process standIn = StartStandIn(out port, "sensor=23", RegLine(bp20.Var_IspAddress, (ushort)23), "[unit 23]",
                RegLine(diagVar, 123.5f), string.Format("0x{0:X5}={1}", isp.OscillBeginAddr, string.Join(",", samples)),
                RegLine(isp.m_beginAGCScanGrpVars.VariablesList[1], (ushort)180), RegLine(isp.m_noiseLengthVar, (ushort)90));
            UniversalMasterDevice master = new UniversalMasterDevice();
            try
            {
                master.StartSheduler(new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0), null);
                Add(master, bp20);

                TransactionCompletedEventArgs args = Run(d => new HPTask_ReadSingleVariable(bp20, bp20.Var_IspAddress, null, d, null));
                Assert.Equal(TransactionResult.Done, args.TrResult);
                // The sensor's address is taken from the value read rather than written into the
                // code, so a wrong read fails at the next assert.
                isp.Address = (ushort)((SlaveVar_Integer)((HPTask_ReadSingleVariable)args.TrObject).VariableToRead).GetAsInt32;
                Assert.Equal(23, isp.Address);
                Add(master, isp);

                args = Run(d => new HPTask_ReadListOfVariables(isp, null, null, isp.GroupOfAdvancedDebugVars, null, d, null, 16));
                Assert.Equal(TransactionResult.Done, args.TrResult);
                // A float read back as exactly 123.5 shows the group read reached the unit at
                // address 23.
                Assert.Equal(123.5f, ((SlaveVar_Float)diagVar).GetAsFloat32);

                args = Run(d => new HPTask_RenladexGetOscillogramms_New(isp, 0, 0, 1u << 2, null, d));
                Assert.Equal(TransactionResult.Done, args.TrResult);
                HPTask_RenladexGetOscillogramms_New osc = (HPTask_RenladexGetOscillogramms_New)args.TrObject;
                float[] got = Enumerable.Range(0, isp.OscillPoints).Select(i => osc.OscillPointsY[0, i]).ToArray();
                // Expected Y values are the samples minus 2048; for example, i = 0 gives 1948,
                // which becomes -100. Both sides are sorted, so only the set of values is
                // compared, not their order.
                Assert.Equal(samples.Select(v => (float)(v - 2048)).OrderBy(v => v), got.OrderBy(v => v));
                // X values must increase from the first point to the second.
                Assert.True(osc.OscillPointsX[1] > osc.OscillPointsX[0]);

                // Осциллограмма по выбранному каналу: режим записывается в прибор, а метки АРУ
                // (180 и 180 + 90 отсчётов при 1,8 МГц) стоят на оси X в микросекундах.
                args = Run(d => new HPTask_RenladexGetOscillogramms_New(isp, 0, 1, 1u << 2, null, d));
                Assert.Equal(TransactionResult.Done, args.TrResult);
                osc = (HPTask_RenladexGetOscillogramms_New)args.TrObject;
                // 180 samples at 1.8 MHz give 100 µs, and 180 + 90 = 270 samples give 150 µs, with
                // two decimals of tolerance.
                Assert.Equal(100f, osc.Markers.First(m => m.Key == "Начало скан. АРУ").Value, 2);
                Assert.Equal(150f, osc.Markers.First(m => m.Key == "Конец выб. помехи").Value, 2);
                args = Run(d => new HPTask_ReadSingleVariable(isp, isp.m_OscForChannelenabledVar, null, d, null));
                Assert.Equal(TransactionResult.Done, args.TrResult);
                Assert.Equal(1, isp.m_OscForChannelenabledVar.GetAsInt32);
            }
            finally
            {
                // Stopping the scheduler comes before killing the process, in both the passing and
                // the failing case.
                master.BeginStopSheduler(false);
                master.Dispose();
                standIn.Kill();
                standIn.Dispose();
            }
        }

        /// <summary>
        /// Creates a diagnostic database file with one field of each type and writes one row. A new
        /// instance then reopens it and reads every field back. The test also checks a lookup with
        /// the wrong type, an unknown database type, and a precise date across later writes.
        /// </summary>
        [Fact]
        public void DiagDB_WrittenAndReadBack_KeepsTypeAndValues()
        {
            string path = Path.Combine(Path.GetTempPath(), "ufg_diag_" + Guid.NewGuid().ToString("N") + ".uds");
            try
            {
                // The string and byte fields get sizes 80 and 4, and the byte value written below
                // is exactly 4 long.
                var fields = new List<DiagDB_Field_Structure>
                {
                    new DiagDB_Field_Structure("Прибор", DiagDB_Field_Type.String, 80),
                    new DiagDB_Field_Structure("Дата", DiagDB_Field_Type.DateTime, 0),
                    new DiagDB_Field_Structure("Лучей", DiagDB_Field_Type.Long, 0),
                    new DiagDB_Field_Structure("Профиль", DiagDB_Field_Type.Double, 0),
                    new DiagDB_Field_Structure("Осц", DiagDB_Field_Type.Byte, 4),
                };
                DateTime when = new DateTime(2024, 5, 6, 7, 8, 9);
                var db = new DiagDB();
                Assert.True(db.Create(path, fields, DiagDB_Type.ExtendedCurrent));
                Assert.True(db.Open(path));
                // The double field is given the text "1,25", and the read below expects the number
                // 1.25.
                Assert.True(db.SaveValue(new List<DiagDB_Data_Structure>
                {
                    new DiagDB_Data_Structure("Прибор", DiagDB_Field_Type.String, "UFG ВР-20"),
                    new DiagDB_Data_Structure("Дата", DiagDB_Field_Type.DateTime, when),
                    new DiagDB_Data_Structure("Лучей", DiagDB_Field_Type.Long, 4L),
                    new DiagDB_Data_Structure("Профиль", DiagDB_Field_Type.Double, "1,25"),
                    new DiagDB_Data_Structure("Осц", DiagDB_Field_Type.Byte, new byte[] { 1, 2, 3, 4 }),
                }));
                Assert.True(db.Close());

                // A separate instance opens the file, so the values must come from the file and
                // not from the writer's memory.
                var db2 = new DiagDB();
                Assert.True(db2.Open(path));
                Assert.Equal(DiagDB_Type.ExtendedCurrent, db2.GetDBType());
                Assert.Equal(5, db2.GetFieldCount());
                Assert.Equal("UFG ВР-20", db2.ReadValue("Прибор", DiagDB_Field_Type.String));
                Assert.Equal(when, db2.ReadValue("Дата", DiagDB_Field_Type.DateTime));
                Assert.Equal(4L, db2.ReadValue("Лучей", DiagDB_Field_Type.Long));
                Assert.Equal(1.25, db2.ReadValue("Профиль", DiagDB_Field_Type.Double));
                Assert.Equal(new byte[] { 1, 2, 3, 4 }, db2.ReadValue("Осц", DiagDB_Field_Type.Byte));
                // Поле с другим типом не находится.
                Assert.Null(db2.ReadValue("Лучей", DiagDB_Field_Type.Double));
                db2.Close();

                // Неизвестный тип базы не создаётся.
                Assert.False(new DiagDB().Create(path + "2", fields, DiagDB_Type.None));

                // Дата с долями секунды не меняется ни при записи, ни при записи другого поля.
                DateTime precise = when.AddTicks(1234567);
                // db2 is opened again after Close, so one instance is used for two open–close
                // cycles.
                Assert.True(db2.Open(path));
                // The date carries 1234567 ticks (0.1234567 s) beyond whole seconds. The next
                // write to another field must leave it intact.
                Assert.True(db2.SaveValue(new List<DiagDB_Data_Structure> { new DiagDB_Data_Structure("Дата", DiagDB_Field_Type.DateTime, precise) }));
                Assert.True(db2.SaveValue(new List<DiagDB_Data_Structure> { new DiagDB_Data_Structure("Лучей", DiagDB_Field_Type.Long, 8L) }));
                Assert.Equal(precise, db2.ReadValue("Дата", DiagDB_Field_Type.DateTime));
                db2.Close();
            }
            finally
            {
                // The file is removed whatever the asserts find.
                File.Delete(path);
            }
        }
    }
}
