using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.UFG;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// Advanced ("noise") diagnostics of the UFG meter against the device stand-in
    /// (stubs/DeviceStandIn): meter at unit 1, its sensor electronics at unit 16.
    /// </summary>
    public class NoiseDiagTests
    {
        /// <summary>
        /// A run (device report, gas mix, sensor diagnostic and settings groups, then the timed
        /// sound-speed check) fills the per-ray results from the meter's two rays (unit 1: speeds
        /// of sound, S/N, gain) judged by the sensor's criteria (unit 16: ray count and the
        /// speed-of-sound criteria), and the session saved as an extended diagnostic file keeps them.
        /// </summary>
        [Fact]
        public void AdvancedDiagnostics_Run_FillsPerRayResults_SavesThemToExtendedFile()
        {
            Device_BP20_UFG_Ep bp20 = new Device_BP20_UFG_Ep();
            Assert.True(bp20.SetMapOfParamsVersionToUse(bp20.GetSupportedFWVersions().Last(), SoftwareApplicationEnum.Developer));
            bp20.Address = 1;
            Device_UFG_Renladex_Hidden isp = new Device_UFG_Renladex_Hidden();
            Assert.True(isp.SetMapOfParamsVersionToUse(isp.GetSupportedFWVersions().Last(), SoftwareApplicationEnum.Developer));
            isp.Address = 16;

            // Прибор: два луча; Vзв 400 и 404 м/с (средняя 402, отклонение по лучам 0.4975 %),
            // сигнал/шум 8 и 1000 (18.06 и 60 дБ), индексы АРУ 0 и 10 при Rg = 50000 Ом
            // (23.7 и 14.19 дБ плюс 20·lg(100·(1 + 50000/Rg)) = 46.02 дБ).
            var values = new Dictionary<string, object> { { "Кол-во лучей", (ushort)2 }, { "Значение резистора Rg", (ushort)50000 },
                { "Скорость звука фильтрованная луча 0", 400f }, { "Скорость звука фильтрованная луча 1", 404f },
                { "Сигнал/Шум луча 0", 8f }, { "Сигнал/Шум луча 1", 1000f },
                { "Индекс АРУ луча 0", (ushort)0 }, { "Индекс АРУ луча 1", (ushort)10 },
                { "Скорость потока фильтрованная луча 0", 8f }, { "Скорость потока фильтрованная луча 1", 10f } };
            List<string> lines = new List<string>(UfgTests.C_Ident.Split(' '));
            foreach (GroupOfVariables g in bp20.GroupsOfVariables)
                foreach (ASlaveVariable v in g.VariablesList.Where(v => values.ContainsKey(v.Name)))
                    lines.Add(UfgTests.RegLine(v, values[v.Name]));
            Assert.Equal(values.Count, lines.Count - 5);
            // ИСП: два луча, критерии по скорости звука 0.6 % (предупреждение) и 1 % (авария).
            lines.Add("[unit 16]");
            lines.Add(UfgTests.RegLine(isp.m_numOfChannelsVar, (ushort)2));
            lines.Add(UfgTests.RegLine(isp.m_Criteria_1, 0.006f));
            lines.Add(UfgTests.RegLine(isp.m_Criteria_2, 0.01f));

            int port;
            Process standIn = UfgTests.StartStandIn(out port, lines.ToArray());
            string dir = Path.Combine(Path.GetTempPath(), "noise_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            UniversalMasterDevice master = new UniversalMasterDevice();
            try
            {
                master.AddSlaveDevice_Begin(bp20, null);
                master.AddSlaveDevice_Begin(isp, null);
                master.StartSheduler(new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0), null);

                // Автообновление прибора окно выключает на время работы, а при закрытии возвращает.
                bp20.auto_HeaderVariables.UpdateEnabled = bp20.auto_DataTableVariables.UpdateEnabled = bp20.auto_TrendsVariables.UpdateEnabled = true;
                using (Form_Diagnostic_Noise_Advanced form = new Form_Diagnostic_Noise_Advanced(0x3, isp, bp20, null))
                {
                    form.Show();
                    Assert.False(bp20.auto_HeaderVariables.UpdateEnabled);
                    typeof(Form_Diagnostic_Noise_Advanced).GetField("DiagnosticPath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, dir);
                    NumericUpDown analyzTime = DiagTests.Field<NumericUpDown>(form, "numericUpDown_AnalyzTime");
                    analyzTime.Minimum = 0;
                    analyzTime.Value = 0.05M;
                    Button start = DiagTests.Field<Button>(form, "button_Start");
                    start.PerformClick();
                    Assert.False(start.Enabled);

                    DiagTests.PumpUntil(() => start.Enabled, 60000);
                    Assert.True(start.Enabled);
                    Assert.False(DiagTests.Field<Button>(form, "button_Cancel").Enabled);
                    Assert.Contains("Все операции завершены", DiagTests.Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text);

                    // По лучам: |dVзв|, сигнал/шум и АРУ, дБ.
                    DataGridView results = DiagTests.Field<DataGridView>(form, "dataGridView_Results");
                    Assert.Equal(2, results.Rows.Count);
                    double agcFirst = 20 * Math.Log10(100 * 2.0);
                    string[][] expected =
                    {
                        new[] { "1", (100 * 2 / 402.0).ToString("N2"), (20 * Math.Log10(8)).ToString("N1"), (23.7 + agcFirst).ToString("N1") },
                        new[] { "2", (100 * 2 / 402.0).ToString("N2"), 60.0.ToString("N1"), (14.19 + agcFirst).ToString("N1") },
                    };
                    for (int i = 0; i < 2; i++)
                        Assert.Equal(expected[i], results.Rows[i].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray());
                    // 0.50 % меньше предупреждения ИСП 0.6 %; 18.1 дБ меньше 20 дБ; АРУ меньше 85 дБ.
                    Assert.Equal("НОРМА", DiagTests.Field<Label>(form, "label8").Text);
                    Assert.Equal("ВНИМ.!", DiagTests.Field<Label>(form, "label12").Text);
                    Assert.Equal("НОРМА", DiagTests.Field<Label>(form, "label10").Text);

                    // Проверка переключила на вкладку графиков; кнопка сохранения - на сводной.
                    DiagTests.Field<TabControl>(form, "tabControl1").SelectedTab = DiagTests.Field<TabPage>(form, "tabPage_Summary");
                    Application.DoEvents();
                    // Сообщение о сохранении (окно модальное) закрывается таймером, его текст - в messages.
                    string messages = DiagTests.WithDialogs(() => DiagTests.Field<Button>(form, "button_SaveSession").PerformClick());
                    Assert.Contains("успешно сохранены", messages);
                    form.Close();
                }
                Assert.True(bp20.auto_HeaderVariables.UpdateEnabled && bp20.auto_DataTableVariables.UpdateEnabled && bp20.auto_TrendsVariables.UpdateEnabled);

                string[] files = Directory.GetFiles(dir, "C_*.ude");
                Assert.Single(files);
                DiagDB db = new DiagDB();
                Assert.True(db.Open(files[0]));
                Assert.Equal(DiagDB_Type.ExtendedCurrent, db.GetDBType());
                Assert.Equal(3L, db.ReadValue("Маска доступных лучей", DiagDB_Field_Type.Long));
                Assert.Equal(2L, db.ReadValue("Кол-во лучей", DiagDB_Field_Type.Long));
                Assert.Equal(0.01, (double)db.ReadValue("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double), 6);
                Assert.Equal(-100 * 2 / 402.0, (double)db.ReadValue("Отклонение скорости звука луча 0", DiagDB_Field_Type.Double), 3);
                Assert.Equal(20 * Math.Log10(8), (double)db.ReadValue("Сигнал/Шум луча 0", DiagDB_Field_Type.Double), 3);
                Assert.Equal(60.0, (double)db.ReadValue("Сигнал/Шум луча 1", DiagDB_Field_Type.Double), 3);
                // Средняя скорость потока по лучам ИСП: (8 + 10) / 2.
                Assert.Equal(9.0, (double)db.ReadValue("Скорость потока", DiagDB_Field_Type.Double), 6);
                db.Close();
            }
            finally
            {
                master.BeginStopSheduler(false);
                master.Dispose();
                if (!standIn.HasExited)
                    standIn.Kill();
                standIn.Dispose();
                Directory.Delete(dir, true);
            }
        }
    }
}
