using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.UFG;
using GALDELIX.Forms.Devices.UFG;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// Диагностика UFG: окна вкладки «Диагностика» делают свою работу (под Xvfb).
    /// </summary>
    public class DiagTests
    {
        /// <summary>
        /// Reads a private instance field by exact name. A wrong name makes GetField return null,
        /// and the call then throws instead of returning a default.
        /// </summary>
        internal static T Field<T>(object _obj, string _name)
        {
            return (T)_obj.GetType().GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_obj);
        }

        /// <summary>
        /// Pumps the message queue on the test thread so WinForms timers and control updates run. A
        /// timeout ends the wait silently, so callers must assert the outcome themselves.
        /// </summary>
        internal static void PumpUntil(Func<bool> _done, int _timeout_MS)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!_done() && sw.ElapsedMilliseconds < _timeout_MS)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Пока идёт _action, закрывает окна сообщений и заполняет окно выбора файла путём _file.
        /// </summary>
        internal static string WithDialogs(Action _action, string _file = null)
        {
            string messages = "";
            // A WinForms timer ticks only while this thread pumps messages. The modal loops of
            // dialogs opened by _action also pump, which lets it close those dialogs.
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                closer.Tick += (s, e) =>
                {
                    // Copies OpenForms first because closing a form changes the collection while
                    // it is being walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                    {
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            // If the text field is absent, only "\n" is added. That still makes
                            // messages non-empty and ends the wait below.
                            messages += (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f) + "\n";
                            f.Close();
                        }
                        List<Control> all = new List<Control>();
                        Action<Control> walk = null;
                        // Walks nested controls recursively because the file dialog keeps its name
                        // box and buttons below the top level.
                        walk = c => { all.Add(c); foreach (Control k in c.Controls) walk(k); };
                        walk(f);
                        // Drops the "&" mnemonic marker so "&Open" also matches.
                        Button open = all.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Open");
                        // Needs the exact ComboBox type, not a subclass, and an editable style,
                        // because a DropDownList box ignores typed text.
                        ComboBox name = all.OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList);
                        // Only a window with both an Open button and an editable name box gets the
                        // path. Message boxes and the host form are left alone.
                        if (_file != null && open != null && name != null)
                        {
                            name.Text = _file;
                            open.PerformClick();
                        }
                    }
                };
                closer.Start();
                _action();
                // Сохранение идёт после чтения сведений о приборе: ждём его сообщения.
                if (_file == null) PumpUntil(() => messages != "", 20000);
            }
            // Each caught message ends with "\n".
            return messages;
        }

        /// <summary>
        /// Вкладка «Диагностика» ВР-20, подключённого к стенду с четырьмя лучами: графики,
        /// стрелочные индикаторы и вердикт берутся из данных прибора; сохранённый с вкладки
        /// эталонный файл открывается в Diag_Std, которая строит свои таблицы и графики.
        /// </summary>
        [Fact]
        public void DiagnosticsTab_FillsFromMeter_SavedFileOpensInDiagStd()
        {
            Device_BP20_UFG_Ep bp20 = new Device_BP20_UFG_Ep();
            Assert.True(bp20.SetMapOfParamsVersionToUse("4.24.3.0", SoftwareApplicationEnum.Developer));
            bp20.Address = 1;
            var values = new Dictionary<string, object> { { "Кол-во лучей", (ushort)4 }, { "Смещение лучей", (ushort)0 },
                { "Критерий тревоги по скорости звука", 0.005f }, { "Критерий предупреждения по скорости звука", 0.003f },
                { "Температура прибора", 25f }, { "Напряжения питания прибора", 3600u } };
            float[] flow = { 8.1f, 10.2f, 10.0f, 7.9f };
            for (int i = 0; i < 4; i++)
            {
                values["Скорость потока фильтрованная луча " + i] = flow[i];
                values["Скорость звука фильтрованная луча " + i] = 420.1f + 0.1f * i;
                values["Индекс АРУ луча " + i] = (ushort)(20 + i);
                values["Сигнал/Шум луча " + i] = 35f + i;
            }
            List<string> lines = new List<string>(UfgTests.C_Ident.Split(' '));
            foreach (GroupOfVariables g in bp20.GroupsOfVariables)
                foreach (ASlaveVariable v in g.VariablesList.Where(v => values.ContainsKey(v.Name)))
                    lines.Add(UfgTests.RegLine(v, values[v.Name]));
            // Holds only if C_Ident splits into five words and each of the 22 names matches
            // exactly one variable across all groups.
            Assert.Equal(values.Count, lines.Count - 5);

            // A unique directory per run, so Single() below sees only the file this test saved.
            string dir = Path.Combine(Path.GetTempPath(), "diag_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            int port;
            Process standIn = UfgTests.StartStandIn(out port, lines.ToArray());
            UniversalMasterDevice master = new UniversalMasterDevice();
            try
            {
                master.StartSheduler(new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0), null);
                UfgTests.Add(master, bp20);
                ISpecificVisualizations_v2 vis = bp20;
                UserControl_RenladexDevice_v2 tab = (UserControl_RenladexDevice_v2)vis.CreateAndGetCustomControls()[0].MyUserControl;
                using (Form host = new Form { Width = 1200, Height = 700 })
                {
                    tab.Dock = DockStyle.Fill;
                    host.Controls.Add(tab);
                    host.Show();
                    bp20.auto_UserFormVariables.UpdateEnabled = true;
                    Label verdict = Field<Label>(tab, "label_DiagResult");
                    // The tab takes meter data through this call, so it is repeated while pumping
                    // until the verdict label gets text, for at most 30 s.
                    PumpUntil(() =>
                    {
                        vis.Process_LoadResultOfDoneAUTransaction(null, true);
                        return verdict.Text != "";
                    }, 30000);

                    Assert.Equal("ИСПРАВЕН", verdict.Text);
                    double[] bars = Field<Chart>(tab, "chart_FlowSpeeds").Series[0].Points.Select(p => p.YValues[0]).ToArray();
                    // Float values pass through the chart as doubles, so both sides are rounded to
                    // 2 digits. Only the four ray bars are compared.
                    Assert.Equal(flow.Select(f => Math.Round(f, 2)), bars.Take(4).Select(b => Math.Round(b, 2)));
                    // Профиль: внутренние лучи к внешним, (10.2 + 10.0) / (8.1 + 7.9); симметрия:
                    // первая половина ко второй, (8.1 + 10.2) / (10.0 + 7.9).
                    Assert.InRange(Field<AGaugeApp.AGauge>(tab, "aGauge_Profile").Value, 1.25f, 1.27f);
                    // Profile 20.2 / 16.0 = 1.2625 and symmetry 18.3 / 17.9 ≈ 1.022. Each range
                    // allows about ±0.01.
                    Assert.InRange(Field<AGaugeApp.AGauge>(tab, "aGauge_Symmetry").Value, 1.01f, 1.03f);

                    // Points the reference-file save at the temporary directory instead of the
                    // tab's own path.
                    typeof(UserControl_RenladexDevice_v2).GetField("DiagnosticPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tab, dir);
                    string messages = WithDialogs(() => Field<ToolStripMenuItem>(tab, "создатьЭталонныйФайлToolStripMenuItem").PerformClick());
                    Assert.Contains("успешно сохранены", messages);
                }
                // Single fails when the save wrote no file or more than one.
                string file = Directory.GetFiles(dir, "R_*.uds").Single();

                using (Diag_Std std = new Diag_Std(true))
                {
                    std.Show();
                    WithDialogs(() => Field<Button>(std, "buttonOpen").PerformClick(), file);
                    DataGridView files = Field<DataGridView>(std, "dataGridView_DiagData");
                    Assert.Equal(1, files.Rows.Count);
                    Assert.Equal("Эталон 1", files.Rows[0].Cells[0].Value);
                    // Класс по средней скорости 9.05 м/с - третий (4.4 .. 10.2 м/с).
                    Assert.Equal("3", files.Rows[0].Cells[1].Value);
                    Assert.True(Field<DataGridView>(std, "dataGridView_Class").Rows.Count >= 5);
                    Assert.Equal(1, Field<DataGridView>(std, "dataGridView_SetPoint_All").Rows.Count);
                    // Exactly one series of chart3 has points: the one for the single opened file.
                    Assert.Single(std.chart3.Series, x => x.Points.Count > 0);
                    std.Close();
                }
            }
            finally
            {
                // Runs even when an assertion fails. The recursive delete also removes the saved
                // file.
                master.BeginStopSheduler(false);
                master.Dispose();
                standIn.Kill();
                standIn.Dispose();
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Вкладка «Диагностика», ни разу не показанная (окна ещё нет): потеря связи и удаление
        /// прибора в потоке обмена не трогают её элементы и не освобождают её в чужом потоке.
        /// </summary>
        [Fact]
        public void DiagnosticsTab_WithoutHandle_IsNotTouchedByTheLinkThread()
        {
            Device_BP20_UFG_Ep bp20 = new Device_BP20_UFG_Ep();
            Assert.True(bp20.SetMapOfParamsVersionToUse("4.24.3.0", SoftwareApplicationEnum.Developer));
            ISpecificVisualizations_v2 vis = bp20;
            // The control is never put on a form, so it has no window handle for the whole test.
            using (UserControl_RenladexDevice_v2 tab = (UserControl_RenladexDevice_v2)vis.CreateAndGetCustomControls()[0].MyUserControl)
            {
                ToolStripMenuItem save = Field<ToolStripMenuItem>(tab, "создатьЭталонныйФайлToolStripMenuItem");
                // Enabled is set beforehand so the check below shows whether the link-thread calls
                // changed it.
                save.Enabled = true;
                // The state change and Dispose run on a second thread, as they would on the
                // exchange thread.
                Thread link = new Thread(() =>
                {
                    bp20.UpdateDeviceStateBy_IOChannel(ConnectionStateEnum.NotConnected);
                    ((IDisposable)bp20).Dispose();
                });
                link.Start();
                // Join makes the checks below run only after both calls have finished.
                link.Join();

                Assert.False(tab.IsHandleCreated);
                Assert.True(save.Enabled);
                Assert.False(tab.IsDisposed);
            }
        }

        [Fact]
        public void BigEpure_InterpolatesRaySpeeds_FromWallToWall()
        {
            using (FormBigEpure form = new FormBigEpure())
            {
                form.Show();
                // Лучи 2...5 из восьми: смещение 2, четыре активных луча.
                form.UpdateEpure(new float[] { 0, 0, 8f, 10f, 10f, 8f, 0, 0 }, 2, 4);

                Chart chart = (Chart)typeof(FormBigEpure).GetField("chart1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                double[] y = chart.Series[0].Points.Select(p => p.YValues[0]).ToArray();
                // The curve always has 1000 points from wall to wall, whatever the number of rays.
                Assert.Equal(1000, y.Length);
                // У стенок скорость нулевая, внутри профиль проходит через скорости лучей.
                Assert.InRange(y[0], -0.5, 0.5);
                Assert.InRange(y[y.Length - 1], -0.5, 0.5);
                // The interpolated curve may rise a little above the 10 m/s ray speeds, hence the
                // upper bound of 11.
                Assert.InRange(y.Max(), 9.5, 11.0);
                // The two inner rays both read 10, so the centre point falls near 10.
                Assert.InRange(y[y.Length / 2], 9.5, 11.0);
            }
        }
    }
}
