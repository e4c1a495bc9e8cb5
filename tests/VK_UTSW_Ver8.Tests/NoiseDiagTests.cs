using System;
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
        /// sound-speed check) ends in AllOperationsDone, and the session is then saved as an
        /// extended diagnostic file.
        /// </summary>
        [Fact]
        public void AdvancedDiagnostics_RunEndsInAllOperationsDone_SavesExtendedFile()
        {
            int port;
            Process standIn = UfgTests.StartStandIn(out port, "ident.type=12", "ident.model=4.24", "ident.serial=12345", "ident.hardware=BP20-UFG_1");
            string dir = Path.Combine(Path.GetTempPath(), "noise_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            UniversalMasterDevice master = new UniversalMasterDevice();
            try
            {
                Device_BP20_UFG_Ep bp20 = new Device_BP20_UFG_Ep();
                Assert.True(bp20.SetMapOfParamsVersionToUse(bp20.GetSupportedFWVersions().Last(), SoftwareApplicationEnum.Developer));
                bp20.Address = 1;
                Device_UFG_Renladex_Hidden isp = new Device_UFG_Renladex_Hidden();
                Assert.True(isp.SetMapOfParamsVersionToUse(isp.GetSupportedFWVersions().Last(), SoftwareApplicationEnum.Developer));
                isp.Address = 16;
                master.AddSlaveDevice_Begin(bp20, null);
                master.AddSlaveDevice_Begin(isp, null);
                master.StartSheduler(new LinkChannelSettings_INET_TCP(true, true, IPAddress.Loopback, port, 0), null);

                using (Form_Diagnostic_Noise_Advanced form = new Form_Diagnostic_Noise_Advanced(0x3, isp, bp20, null))
                {
                    form.Show();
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

                    // Проверка переключила на вкладку графиков; кнопка сохранения - на сводной.
                    DiagTests.Field<TabControl>(form, "tabControl1").SelectedTab = DiagTests.Field<TabPage>(form, "tabPage_Summary");
                    Application.DoEvents();
                    // Сообщение о сохранении (окно модальное) закрывается таймером, его текст - в messages.
                    string messages = DiagTests.WithDialogs(() => DiagTests.Field<Button>(form, "button_SaveSession").PerformClick());
                    Assert.Contains("успешно сохранены", messages);
                }

                string[] files = Directory.GetFiles(dir, "C_*.ude");
                Assert.Single(files);
                DiagDB db = new DiagDB();
                Assert.True(db.Open(files[0]));
                Assert.Equal(DiagDB_Type.ExtendedCurrent, db.GetDBType());
                Assert.Equal(3L, db.ReadValue("Маска доступных лучей", DiagDB_Field_Type.Long));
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
