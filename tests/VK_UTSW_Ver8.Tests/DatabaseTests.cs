using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Databases;
using GALDELIX.Forms;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// The local database (locDB.sdb) in a temporary folder, opened as the start's DB stage does,
    /// and edited through Form_EditLocalDatabase. Needs the x86_64 SQLite.Interop.dll.
    /// </summary>
    public class DatabaseTests : IDisposable
    {
        readonly List<string> m_Dirs = new List<string>();

        /// <summary>Opens (creating and seeding at first) the local DB in the folder, as SceneStage_LoadDBWorker does.</summary>
        internal static List<string> OpenDB(string dir)
        {
            CloseDB();
            // The seed rows are static entities; the closed context left them linked to its rows.
            EntityDB_SettingsDB_SQLite.DefaultCountry = new EntityDB_SettingsDB_SQLite.Countries(EntityDB_SettingsDB_SQLite.DefaultCountry.CountryName, 1);
            EntityDB_SettingsDB_SQLite.DefaultRegion = new EntityDB_SettingsDB_SQLite.Regions(EntityDB_SettingsDB_SQLite.DefaultRegion.RegionName, 1);
            EntityDB_SettingsDB_SQLite.DefaultCity = new EntityDB_SettingsDB_SQLite.Cities(EntityDB_SettingsDB_SQLite.DefaultCity.CityName, 1);
            EntityDB_SettingsDB_SQLite.DefaultDistrict = new EntityDB_SettingsDB_SQLite.Districts(EntityDB_SettingsDB_SQLite.DefaultDistrict.DistrictName, 1);
            EntityDB_SettingsDB_SQLite.DefaultStreet = new EntityDB_SettingsDB_SQLite.Streets(EntityDB_SettingsDB_SQLite.DefaultStreet.StreetName, 1);
            EntityDB_SettingsDB_SQLite.DefaultAbonent = new EntityDB_SettingsDB_SQLite.Abonents(1, EntityDB_SettingsDB_SQLite.DefaultAbonent.AbonentName);
            EntityDB_SettingsDB_SQLite.DefaultObject = new EntityDB_SettingsDB_SQLite.Objects(1, EntityDB_SettingsDB_SQLite.DefaultObject.ObjectName);
            EntityDB_SettingsDB_SQLite.DefaultDevType = new EntityDB_SettingsDB_SQLite.DevTypes(EntityDB_SettingsDB_SQLite.DefaultDevType.DevTypeName, 1);
            EntityDB_SettingsDB_SQLite.DefaultReport = new EntityDB_SettingsDB_SQLite.ReportSettings(1, EntityDB_SettingsDB_SQLite.DefaultReport.ReportName, 1);
            EntityDB_SettingsDB_SQLite.LocalDB_SQLite_dbPath = dir;
            List<string> errors = EntityDB_SettingsDB_SQLite.CreateOrUpdateLocalDB_ByModel_SQLite(null, null);
            if (errors.Count == 0)
            {
                MyContext.LocalDB_Context_SQLite = new EntityDB_SettingsDB_SQLite(EntityDB_SettingsDB_SQLite.LocalDB_SQLite_Connection, false);
                EntityDB_SettingsDB_SQLite.SetDefaultValuesDB();
            }
            return errors;
        }

        internal static void CloseDB()
        {
            MyContext.LocalDB_Context_SQLite?.Dispose();
            MyContext.LocalDB_Context_SQLite = null;
            EntityDB_SettingsDB_SQLite.LocalDB_SQLite_Connection?.Dispose();
            EntityDB_SettingsDB_SQLite.LocalDB_SQLite_Connection = null;
        }

        /// <summary>Skips the test where the native SQLite library cannot load (no x86_64).</summary>
        internal static void SkipWithoutNativeSQLite()
        {
            string reason = null;
            try
            {
                using (var c = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
                    c.Open();
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is BadImageFormatException || ex is EntryPointNotFoundException)
            {
                reason = "the local database needs the x86_64 SQLite.Interop.dll: " + ex.Message;
            }
            Skip.If(reason != null, reason);
        }

        string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vk_db_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            m_Dirs.Add(dir);
            return dir;
        }

        public void Dispose()
        {
            CloseDB();
            foreach (string d in m_Dirs)
                try { Directory.Delete(d, true); } catch (IOException) { }
        }

        static string Dump()
        {
            var ctx = MyContext.LocalDB_Context_SQLite;
            var lines = ctx.Database.SqlQuery<string>("SELECT sql FROM sqlite_master WHERE type='table' ORDER BY name").ToList();
            lines.AddRange(ctx.Table_Abonents.OrderBy(x => x.Id).ToList().Select(x => x.Id + " " + x.AbonentName + " " + x.GetAddress()));
            lines.AddRange(ctx.Table_Objects.OrderBy(x => x.Id).ToList().Select(x => x.Id + " " + x.ObjectName + " " + x.GetAddress()));
            lines.AddRange(ctx.Table_DevTypes.OrderBy(x => x.Id).ToList().Select(x => x.Id + " " + x.DevTypeName + " " + x.ColNames_RepHourly));
            lines.AddRange(ctx.Table_ReportSettings.OrderBy(x => x.Id).ToList().Select(x => x.Id + " " + x.ReportName + " " + x.DevTypeID + " " + x.Report_Hourly));
            lines.Add("Countries " + ctx.Table_Countries.Count() + " Streets " + ctx.Table_Streets.Count() + " Devices " + ctx.Table_Devices.Count());
            return string.Join("\n", lines);
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        static void Call(object o, string method, params object[] args) =>
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>Opens the editor (its Load fills the grids) on the tab of the given name.</summary>
        static Form_EditLocalDatabase OpenEditor(string tabName)
        {
            var form = new Form_EditLocalDatabase(null);
            form.Show();
            Application.DoEvents();
            var tabs = Field<TabControl>(form, "tc_TablesDB");
            tabs.SelectedTab = Field<TabPage>(form, tabName);
            Application.DoEvents();
            return form;
        }

        [SkippableFact]
        public void FirstOpen_CreatesSchemaAndSeeds_SecondOpenChangesNothing()
        {
            SkipWithoutNativeSQLite();
            string dir = NewDir();

            Assert.Empty(OpenDB(dir));
            Assert.True(new FileInfo(Path.Combine(dir, EntityDB_SettingsDB_SQLite.LocalDB_SQLite_dbFileName)).Length > 0);
            string first = Dump();
            Assert.Contains("CREATE TABLE Devices", first);
            Assert.Contains("1 Новый абонент Не указано", first);
            Assert.Contains("1 Новый отчёт 1 0", first);
            Assert.Contains("Countries 1 Streets 1 Devices 0", first);

            Assert.Empty(OpenDB(dir));
            Assert.Equal(first, Dump());
        }

        /// <summary>
        /// A new folder holding a local database made by the given SQL alone.
        /// </summary>
        string NewDirWithDB(string _sql)
        {
            string dir = NewDir();
            string file = Path.Combine(dir, EntityDB_SettingsDB_SQLite.LocalDB_SQLite_dbFileName);
            System.Data.SQLite.SQLiteConnection.CreateFile(file);
            using (var c = new System.Data.SQLite.SQLiteConnection("Data Source=" + file))
            using (var cmd = c.CreateCommand())
            {
                c.Open();
                cmd.CommandText = _sql;
                cmd.ExecuteNonQuery();
            }
            return dir;
        }

        [SkippableFact]
        public void Open_ExistingTableLackingTwoColumns_AddsThemAndTheDbIsUsable()
        {
            SkipWithoutNativeSQLite();
            // No DevTypeName (required) and no ColNames_RepHourly.
            string dir = NewDirWithDB("CREATE TABLE DevTypes (Id INTEGER PRIMARY KEY AUTOINCREMENT, ColNames_Rep1Month TEXT, ColNames_RepDaily TEXT, ColNames_Rep1Day TEXT);"
                + "INSERT INTO DevTypes VALUES (1, 'a', 'b', 'c');");

            Assert.Empty(OpenDB(dir));
            var ctx = MyContext.LocalDB_Context_SQLite;
            ctx.Table_DevTypes.Add(new EntityDB_SettingsDB_SQLite.DevTypes("Тип 2", 0, null, null, null, "x|y"));
            ctx.SaveChanges();

            Assert.Empty(OpenDB(dir));
            Assert.Equal(new[] { EntityDB_SettingsDB_SQLite.DefaultDevType.DevTypeName + " ", "Тип 2 x|y" },
                MyContext.LocalDB_Context_SQLite.Table_DevTypes.OrderBy(x => x.Id).ToList().Select(x => x.DevTypeName + " " + x.ColNames_RepHourly).ToArray());
        }

        [SkippableFact]
        public void Open_StatementRefusedInTheUpdate_LeavesNoTransactionOpen()
        {
            SkipWithoutNativeSQLite();
            // An index named like a model table makes its CREATE TABLE fail after the earlier ones.
            string dir = NewDirWithDB("CREATE TABLE Other (Name TEXT); CREATE INDEX Streets ON Other (Name);");

            Assert.NotEmpty(OpenDB(dir));
            var conn = EntityDB_SettingsDB_SQLite.LocalDB_SQLite_Connection;
            Assert.True(conn.AutoCommit);
            using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT count(*) FROM sqlite_master WHERE name = 'Countries'", conn))
                Assert.Equal(0L, (long)cmd.ExecuteScalar());
        }

        [SkippableFact]
        public void Editor_AddedSubscriber_IsFoundAfterReopening()
        {
            SkipWithoutNativeSQLite();
            string dir = NewDir();
            Assert.Empty(OpenDB(dir));

            using (var form = OpenEditor("tp_Abonents"))
            {
                Field<TextBox>(form, "txbx_Abonent_Name").Text = "ООО Газ";
                Field<ComboBox>(form, "cmbx_Abonent_Country").Text = "Россия";
                Field<ComboBox>(form, "cmbx_Abonent_City").Text = "Тула";
                Field<TextBox>(form, "txbx_Abonent_House").Text = "5";
                Call(form, "btn_Record_AddOrSave_Click", Field<Button>(form, "btn_Record_Add"), EventArgs.Empty);
                Assert.Equal(2, Field<DataGridView>(form, "dgv_Abonents_ContentDB").Rows.Count);
            }

            Assert.Empty(OpenDB(dir));
            var found = MyContext.LocalDB_Context_SQLite.Table_Abonents.Single(x => x.AbonentName == "ООО Газ");
            Assert.Equal("Россия, Тула, д. 5", found.GetAddress());
        }

        [SkippableFact]
        public void Editor_ExportThenImport_GivesTheSameRows()
        {
            SkipWithoutNativeSQLite();
            string dirA = NewDir(), dirB = NewDir();
            string csv = Path.Combine(dirA, "abonents.csv");

            Assert.Empty(OpenDB(dirA));
            var ctx = MyContext.LocalDB_Context_SQLite;
            ctx.Table_Countries.Add(new EntityDB_SettingsDB_SQLite.Countries("Беларусь"));
            ctx.SaveChanges();
            long country = ctx.Table_Countries.Single(x => x.CountryName == "Беларусь").Id;
            ctx.Table_Abonents.Add(new EntityDB_SettingsDB_SQLite.Abonents(2, "Абонент А", new long[] { country, 1, 1, 1, 1 }, "7", "12"));
            ctx.Table_Abonents.Add(new EntityDB_SettingsDB_SQLite.Abonents(3, "Абонент Б"));
            ctx.SaveChanges();
            string[] expected = ctx.Table_Abonents.OrderBy(x => x.AbonentName).ToList().Select(x => x.AbonentName + ": " + x.GetAddress()).ToArray();

            using (var form = OpenEditor("tp_Abonents"))
            using (new DialogAnswerer(Field<SaveFileDialog>(form, "saveFileDialog1"), csv))
                Call(form, "btn_Record_Export_Click", null, EventArgs.Empty);
            Assert.Equal(4, File.ReadAllLines(csv).Length); // заголовок и три абонента

            Assert.Empty(OpenDB(dirB));
            using (var form = OpenEditor("tp_Abonents"))
            using (var answerer = new DialogAnswerer(Field<OpenFileDialog>(form, "openFileDialog1"), csv))
            {
                Call(form, "btn_Record_Import_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Импорт завершён." }, answerer.Messages);
            }
            string[] imported = MyContext.LocalDB_Context_SQLite.Table_Abonents.OrderBy(x => x.AbonentName).ToList().Select(x => x.AbonentName + ": " + x.GetAddress()).ToArray();
            Assert.Equal(expected, imported);
        }

        [SkippableFact]
        public void Editor_ImportOfSitesWithoutSomeColumns_AddsTheSite()
        {
            SkipWithoutNativeSQLite();
            string dir = NewDir();
            string csv = Path.Combine(dir, "objects.csv");
            File.WriteAllLines(csv, new[] {
                "ObjectName;Countries;Regions;Cities;Districts;Streets;Object_House",
                "Котельная;Россия;Тульская обл.;Тула;Центральный;Ленина;5" });

            Assert.Empty(OpenDB(dir));
            using (var form = OpenEditor("tp_Objects"))
            using (var answerer = new DialogAnswerer(Field<OpenFileDialog>(form, "openFileDialog1"), csv))
            {
                Call(form, "btn_Record_Import_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "Импорт завершён." }, answerer.Messages);
            }
            var site = MyContext.LocalDB_Context_SQLite.Table_Objects.Single(x => x.ObjectName == "Котельная");
            site.GetAddress();
            Assert.Equal("Тула", site.Cities.CityName);
            Assert.Equal("5", site.Object_House);
        }

        [SkippableFact]
        public void Editor_ImportRowRefusedByTheDatabase_LeavesNothingPending_LaterAddIsSaved()
        {
            SkipWithoutNativeSQLite();
            string dir = NewDir();
            string csv = Path.Combine(dir, "abonents.csv");
            File.WriteAllLines(csv, new[] { "AbonentName;Countries;Cities;Streets;Abonent_Room", "ООО Тепло;Россия;Тула;Ленина;3" });

            Assert.Empty(OpenDB(dir));
            using (var form = OpenEditor("tp_Abonents"))
            {
                using (var answerer = new DialogAnswerer(Field<OpenFileDialog>(form, "openFileDialog1"), csv))
                {
                    Call(form, "btn_Record_Import_Click", null, EventArgs.Empty);
                    Assert.Contains("FOREIGN KEY", Assert.Single(answerer.Messages));
                }
                Field<TextBox>(form, "txbx_Abonent_Name").Text = "ООО Газ";
                Call(form, "btn_Record_AddOrSave_Click", Field<Button>(form, "btn_Record_Add"), EventArgs.Empty);
            }

            Assert.Empty(OpenDB(dir));
            Assert.Equal(new[] { "Новый абонент", "ООО Газ" }, MyContext.LocalDB_Context_SQLite.Table_Abonents.OrderBy(x => x.Id).Select(x => x.AbonentName).ToArray());
        }
    }

    /// <summary>
    /// Answers the modal dialogs that a handler opens while it runs: the file dialog gets the
    /// file name and its OK button, each message box is recorded and closed (Mono's dialogs).
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        readonly Timer m_Timer = new Timer { Interval = 100 };
        internal readonly List<string> Messages = new List<string>();

        internal DialogAnswerer(FileDialog _dialog, string _fileName)
        {
            m_Timer.Tick += (s, e) =>
            {
                var flags = BindingFlags.NonPublic | BindingFlags.Instance;
                var dlgForm = _dialog == null ? null : (Form)typeof(FileDialog).GetField("form", flags).GetValue(_dialog);
                if (dlgForm != null && dlgForm.Visible)
                {
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", flags).GetValue(_dialog)).Text = _fileName;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", flags).GetValue(_dialog)).PerformClick();
                }
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name == "MessageBoxForm" && f.Visible)
                    {
                        Messages.Add((string)f.GetType().GetField("msgbox_text", flags)?.GetValue(f) ?? f.Text);
                        f.Close();
                    }
                }
            };
            m_Timer.Start();
        }

        public void Dispose()
        {
            m_Timer.Dispose();
        }
    }
}
