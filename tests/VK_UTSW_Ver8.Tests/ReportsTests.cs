using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.VT;
using GALDELIX.Forms;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// The archive view and the reports tab reading the archive of the device stand-in
    /// (stubs/DeviceStandIn) as the external UFG terminal. The stand-in keeps what is written:
    /// the requested record time written at 0x32003 is read back as the record's own time, so
    /// it serves the same record values for every requested hour or day.
    /// </summary>
    public class ReportsTests
    {
        /// <summary>Channel 1 present (state mask bit 6) and one archive record.</summary>
        static readonly string[] S_Registers =
        {
            "0x31009=0x0040",
            // Vр 1.5, Vст 3.0, Vрв 0.02, Vств 0.04 (day archive: raw / 1000), Vр.сум, Vст.сум
            "0x32007=0 1500 0 3000 0 20 0 40 1 0 2 0",
            // Ксж 1, Ра 0.5 МПа, T 20 °C, Кп 1
            "0x3201F=0x3F80 0 0x3F00 0 0x41A0 0 0x3F80 0",
            // Код НС: общий бит; tнс (общий бит) 3 мин
            "0x32027=0x8000 0",
            "0x32039=3",
        };

        sealed class StandIn : IDisposable
        {
            readonly Process m_Process;
            internal readonly UniversalMasterDevice Master = new UniversalMasterDevice();
            internal readonly Device_VT_UFG Device = new Device_VT_UFG();

            internal StandIn()
            {
                string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "../../../../../stubs/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe"));
                m_Process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" 0 ident.type=12 " + string.Join(" ", S_Registers.Select(l => "\"" + l + "\"")))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                });
                string first = m_Process.StandardOutput.ReadLine();
                int port = int.Parse(first.Substring(first.LastIndexOf(':') + 1));
                Assert.True(Device.SetMapOfParamsVersionToUse(Device.GetSupportedFWVersions().Last(), SoftwareApplicationEnum.CommercialUser));
                Device.Address = 1;
                Master.AddSlaveDevice_Begin(Device, null);
                Master.StartSheduler(new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0), null);
            }

            public void Dispose()
            {
                Master.BeginStopSheduler(false);
                Master.Dispose();
                if (!m_Process.HasExited)
                    m_Process.Kill();
                m_Process.Dispose();
            }
        }

        static T Field<T>(object _obj, string _name)
        {
            return (T)_obj.GetType().GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_obj);
        }

        static void PumpUntil(Func<bool> _done, int _timeout_MS = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!_done() && sw.ElapsedMilliseconds < _timeout_MS)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The archive view reads the channel list, then three hour records from the stand-in
        /// and lists them (one column a record) with the record times and values.
        /// </summary>
        [Fact]
        public void ArchiveView_ListsTheStandInsRecords()
        {
            using (StandIn standIn = new StandIn())
            using (Form host = new Form { Width = 1000, Height = 700 })
            {
                UserControl_ViewDataArch view = new UserControl_ViewDataArch { Dock = DockStyle.Fill };
                host.Controls.Add(view);
                host.Show();
                view.SlaveDeviceRef = standIn.Device;
                view.LinkChannelAvailable = true;
                ComboBox channel = Field<ComboBox>(view, "comboBox_Channel");
                PumpUntil(() => channel.Items.Count > 0);
                Assert.Equal(new object[] { "Канал 1" }, channel.Items.Cast<object>().ToArray());

                DateTime begin = new DateTime(2024, 3, 5, 10, 0, 0);
                Field<DateTimePicker>(view, "dateTimePicker_ArchBegin").Value = begin;
                Field<NumericUpDown>(view, "numericUpDown_RecordsCount").Value = 3;
                Button read = Field<Button>(view, "button_ReadArch");
                read.PerformClick();
                PumpUntil(() => read.Enabled);
                Assert.True(read.Enabled);

                // One column a record, one row a variable; row 0 is the record time.
                DataGridView grid = Field<DataGridView>(view, "dataGridView_ArchData");
                Assert.Equal(3, grid.ColumnCount);
                Assert.Equal(new[] { "2024.03.05 10:00:00", "2024.03.05 11:00:00", "2024.03.05 12:00:00" },
                    grid.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray());
                DataGridViewRow pressure = grid.Rows.Cast<DataGridViewRow>().Single(r => ((string)r.HeaderCell.Value).StartsWith("Давление"));
                Assert.All(pressure.Cells.Cast<DataGridViewCell>(), c => Assert.Equal(0.5, double.Parse((string)c.Value)));
            }
        }

        /// <summary>
        /// The reports tab identifies the stand-in, builds the month report from its day
        /// archive (February 2024: 29 records, volumes raw / 1000) and adds the total row: sums
        /// of the volumes and alarm time, means of pressure and temperature, OR of the alarm codes.
        /// The columns come from the report settings of the local DB, opened as the start does.
        /// </summary>
        [SkippableFact]
        public void Report_OfAMonth_HasTheTotalsOfTheStandInsRecords()
        {
            DatabaseTests.SkipWithoutNativeSQLite();
            string dir = Path.Combine(Path.GetTempPath(), "vk_rep_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                Assert.Empty(DatabaseTests.OpenDB(dir));
                BuildMonthReport();
            }
            finally
            {
                DatabaseTests.CloseDB();
                Directory.Delete(dir, true);
            }
        }

        static void BuildMonthReport()
        {
            using (StandIn standIn = new StandIn())
            using (Form host = new Form { Width = 1200, Height = 800 })
            {
                UserControl_Reports reports = new UserControl_Reports { Dock = DockStyle.Fill };
                host.Controls.Add(reports);
                reports.SlaveDeviceRef = standIn.Device;
                host.Show();
                Button start = Field<Button>(reports, "button_Start");
                PumpUntil(() => start.Enabled);
                Assert.True(start.Enabled);

                ComboBox kinds = Field<ComboBox>(reports, "comboBox_AvailableReports");
                kinds.SelectedItem = "Отчёт за месяц";
                Field<DateTimePicker>(reports, "dateTimePickerFirst").Value = new DateTime(2024, 2, 10);
                start.PerformClick();
                DataGridView table = null;
                PumpUntil(() => (table = Field<DataGridView>(reports, "m_TableArchiveData")) != null
                    && table.RowCount > 0 && (string)table[0, table.RowCount - 1].Value == "ИТОГ:", 60000);

                Assert.Equal(30, table.RowCount);
                DataGridViewRow total = table.Rows[29];
                Assert.True(total.Visible);
                Func<string, string> totalOf = name => (string)total.Cells[table.Columns.Cast<DataGridViewColumn>().Single(c => (c.Tag as ASlaveVariable)?.Name == name).Index].Value;
                Assert.Equal(29 * 1.5, double.Parse(totalOf("Объем рабочий")), 6);
                Assert.Equal(29 * 3.0, double.Parse(totalOf("Объем стандартный")), 6);
                Assert.Equal(29 * 0.02, double.Parse(totalOf("Объем восстановленный рабочий")), 6);
                Assert.Equal(0.5, double.Parse(totalOf("Давление (абс)")), 6);
                Assert.Equal(20.0, double.Parse(totalOf("Температура")), 6);
                Assert.Equal("0x80000000", totalOf("Код НС"));
                Assert.Equal(29 * 180, double.Parse(totalOf("Время НС (Общий бит НС)")));
                Assert.Equal("1", (string)table[0, 0].Value);
            }
        }
    }
}
