/*
 * Holds an Entity Framework 6 context over a local SQLite file, the entity classes it maps, and a
 * routine that keeps the file's schema in line with those classes by reflection.
 * CreateOrUpdateLocalDB_ByModel_SQLite opens the file through System.Data.SQLite, reads which
 * tables and columns already exist, and runs CREATE TABLE or ALTER TABLE ADD COLUMN statements
 * built from each listed class's properties and attributes. SetDefaultValuesDB works through the
 * shared context reached as MyContext.LocalDB_Context_SQLite and ensures that each table has a row
 * with Id 1, which other rows can reference. It needs the tables to exist, so it only works after
 * the schema step has succeeded. The address builders and the undo routine use that same shared
 * context.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;

namespace Databases
{
    /// <summary>
    /// The nested classes serve two roles: they are EF entity types, and they are the model that
    /// the schema builder reflects over. The static members hold the raw SQLite connection, the
    /// placeholder rows and helpers shared by both roles.
    /// </summary>
    class EntityDB_SettingsDB_SQLite : DbContext
    {
        /// <summary>
        /// The database file sits next to the running assembly, so its location follows wherever
        /// the program is installed or copied.
        /// </summary>
        internal static string LocalDB_SQLite_dbPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Combined with LocalDB_SQLite_dbPath at every use, giving the single file that the schema
        /// builder creates, inspects and alters.
        /// </summary>
        internal const string LocalDB_SQLite_dbFileName = "locDB.sdb";
        /// <summary>
        /// Set by CreateOrUpdateLocalDB_ByModel_SQLite and left open afterwards. The command below
        /// is bound to it and reused for every statement in that routine.
        /// </summary>
        internal static System.Data.SQLite.SQLiteConnection LocalDB_SQLite_Connection;
        internal static System.Data.SQLite.SQLiteCommand LocalDB_SQLite_sqlCmd;

        /// <summary>
        /// The Unix epoch, used by both conversion helpers. Its Kind is unspecified, so no
        /// time-zone shift is applied in either direction.
        /// </summary>
        internal static DateTime UnixBaseTime = new DateTime(1970, 1, 1, 0, 0, 0);

        /// <summary>
        /// Only the types in this list become tables in the schema builder, each named after its
        /// class name. A type left out here is still mapped by EF through its DbSet, but no table
        /// is created for it.
        /// </summary>
        static List<Type> S_DatabaseTablesModel = new List<Type>()
        {
            typeof(DevTypes),
            typeof(Abonents),
            typeof(Objects),

            typeof(Countries),
            typeof(Regions),
            typeof(Cities),
            typeof(Districts),
            typeof(Streets),

            typeof(ReportSettings),
            typeof(Devices)
        };

        /// <summary>
        /// This value is the name given to every placeholder address row. The address builder also
        /// skips any part equal to it, and returns it when no part is left.
        /// </summary>
        internal const string C_NotSetValue = "Не указано";

        /// <summary>
        /// Whole seconds since the epoch, with the fraction truncated toward zero. For example,
        /// 1970-01-02 00:00:01.9 gives 86401.9 seconds, which becomes 86401.
        /// </summary>
        internal static int GetTime_Unix(DateTime windowsDateTime) => (int)(windowsDateTime - UnixBaseTime).TotalSeconds;
        /// <summary>
        /// Inverse of GetTime_Unix for whole seconds. For example, 86401 gives 1970-01-02 00:00:01.
        /// </summary>
        internal static DateTime GetTime_Windows(int unixDateTime) => UnixBaseTime.AddSeconds(unixDateTime);

        public EntityDB_SettingsDB_SQLite() { }
        /// <summary>
        /// Lets the caller supply an already built connection. When contextOwnsConnection is true,
        /// the context disposes that connection along with itself.
        /// </summary>
        public EntityDB_SettingsDB_SQLite(System.Data.Common.DbConnection existingConnection, bool contextOwnsConnection)
            : base(existingConnection, contextOwnsConnection) { }

        /// <summary>
        /// Configures a one-to-many relation from each parent type to Devices with a required
        /// back-reference. Cascade delete is switched off on the EF side, matching the ON DELETE
        /// RESTRICT clauses that the schema builder writes. As a result, a parent that still has
        /// devices cannot be removed without removing the devices first.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            modelBuilder.Entity<Abonents>().HasMany(c => c.Devices).WithRequired(o => o.Abonents).WillCascadeOnDelete(false);
            modelBuilder.Entity<Objects>().HasMany(c => c.Devices).WithRequired(o => o.Objects).WillCascadeOnDelete(false);
            modelBuilder.Entity<DevTypes>().HasMany(c => c.Devices).WithRequired(o => o.DevTypes).WillCascadeOnDelete(false);
            modelBuilder.Entity<DevTypes>().HasMany(c => c.Devices).WithRequired(o => o.DevTypes).WillCascadeOnDelete(false);
            modelBuilder.Entity<ReportSettings>().HasMany(c => c.Devices).WithRequired(o => o.ReportSettings).WillCascadeOnDelete(false);
        }


        // Реализация структуры БД
        public class Devices
        {
            /// <summary>
            /// Key plus Identity makes the schema builder write this column as "Id INTEGER PRIMARY
            /// KEY AUTOINCREMENT". DisplayName and ColumnAutosize fall to the builder's default
            /// case and only affect how the property is shown.
            /// </summary>
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
            [DisplayName("ИД")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            /// <summary>
            /// Required gives NOT NULL in the schema. When the table already exists and this column
            /// has to be added, it also gets DEFAULT ('') so SQLite can fill the rows already
            /// present.
            /// </summary>
            [Required]
            [DisplayName("Заводской номер")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public string DevVendorNumber { get; set; }

            /// <summary>
            /// The ForeignKey argument is a navigation name that equals the target class name, and
            /// tables are named after classes. This yields "DevTypeID INTEGER NOT NULL REFERENCES
            /// DevTypes(Id) ON DELETE RESTRICT ON UPDATE RESTRICT".
            /// </summary>
            [Required]
            [ForeignKey("DevTypes")]
            [Browsable(false)]
            public long DevTypeID { get; set; }

            [Required]
            [ForeignKey("Objects")]
            [Browsable(false)]
            public long ObjectID { get; set; }

            [Required]
            [ForeignKey("Abonents")]
            [Browsable(false)]
            public long AbonentID { get; set; }

            [Required]
            [ForeignKey("ReportSettings")]
            [Browsable(false)]
            public long ReportSettingsID { get; set; }

            /// <summary>
            /// Navigation properties have entity types that match no case in the builder's type
            /// switch and are not Nullable, so the builder skips them and makes no column.
            /// Browsable(false) keeps them out of bound grids.
            /// </summary>
            [Browsable(false)]
            public virtual DevTypes DevTypes { get; set; }
            [Browsable(false)]
            public virtual Objects Objects { get; set; }
            [Browsable(false)]
            public virtual Abonents Abonents { get; set; }
            [Browsable(false)]
            public virtual ReportSettings ReportSettings { get; set; }
        }
        public class DevTypes
        {
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
            [DisplayName("ИД")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            /// <summary>
            /// The device type name that ToString returns, so list and combo controls show it.
            /// </summary>
            [Required]
            [DisplayName("Название типа прибора")]
            public string DevTypeName { get; set; }

            /// <summary>
            /// Each of the four fields holds report column headers joined with '|'. The constructor
            /// fills any field left blank with 64 generic names.
            /// </summary>
            [DisplayName("Столбцы отчёта за месяц")]
            public string ColNames_Rep1Month { get; set; }
            [DisplayName("Столбцы отчёта посуточного")]
            public string ColNames_RepDaily { get; set; }
            [DisplayName("Столбцы отчёта за день")]
            public string ColNames_Rep1Day { get; set; }
            [DisplayName("Столбцы отчёта")]
            public string ColNames_RepHourly { get; set; }

            /// <summary>
            /// List-typed properties have the type name "List`1", which the schema builder skips.
            /// These collections exist only on the EF side.
            /// </summary>
            [Browsable(false)]
            public virtual List<Devices> Devices { get; set; }
            [Browsable(false)]
            public virtual List<ReportSettings> ReportSettings { get; set; }

            public DevTypes() { }
            /// <summary>
            /// Id defaults to 0. For example, new DevTypes("X") keeps Id 0, and all four column
            /// lists become "Столбец 0|Столбец 1|…|Столбец 63".
            /// </summary>
            public DevTypes(string devTypeName, long id = 0,
                            string colNames_Rep1Month = null, string colNames_RepDaily = null,
                            string colNames_Rep1Day = null, string colNames_RepHourly = null)
            {
                Id = id;
                DevTypeName = devTypeName;

                var defaultColNames = new List<string>();
                // Builds one shared list of 64 names. Each report field that is null, empty or
                // whitespace receives its own joined copy of that list.
                for (int i = 0; i < 64; i++)
                {
                    defaultColNames.Add($"Столбец {i}");
                }

                ColNames_Rep1Month = (string.IsNullOrWhiteSpace(colNames_Rep1Month)) ? string.Join("|", defaultColNames) : colNames_Rep1Month;
                ColNames_RepDaily = (string.IsNullOrWhiteSpace(colNames_RepDaily)) ? string.Join("|", defaultColNames) : colNames_RepDaily;
                ColNames_Rep1Day = (string.IsNullOrWhiteSpace(colNames_Rep1Day)) ? string.Join("|", defaultColNames) : colNames_Rep1Day;
                ColNames_RepHourly = (string.IsNullOrWhiteSpace(colNames_RepHourly)) ? string.Join("|", defaultColNames) : colNames_RepHourly;
            }

            public override string ToString()
            {
                return DevTypeName;
            }
        }
        public class Objects
        {
            /// <summary>
            /// Unlike Devices, this Id has no DatabaseGenerated attribute, so the builder writes
            /// "Id INTEGER PRIMARY KEY" without AUTOINCREMENT. In SQLite such a column is still the
            /// rowid alias.
            /// </summary>
            [Key]
            [DisplayName("ИД")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            [Required]
            [DisplayName("Название объекта учёта")]
            public string ObjectName { get; set; }

            /// <summary>
            /// DefaultValue(1) becomes "DEFAULT (1)" in the column definition, pointing new rows at
            /// the Id 1 placeholder row. It does not set the C# property, which stays 0 unless
            /// assigned.
            /// </summary>
            [DefaultValue(1)]
            [ForeignKey("Countries")]
            [Browsable(false)]
            public long CountryID { get; set; }

            [DefaultValue(1)]
            [ForeignKey("Regions")]
            [Browsable(false)]
            public long RegionID { get; set; }

            [DefaultValue(1)]
            [ForeignKey("Cities")]
            [Browsable(false)]
            public long CityID { get; set; }

            [DefaultValue(1)]
            [ForeignKey("Districts")]
            [Browsable(false)]
            public long DistrictID { get; set; }

            [DefaultValue(1)]
            [ForeignKey("Streets")]
            [Browsable(false)]
            public long StreetID { get; set; }

            [Browsable(false)]
            public virtual Countries Countries { get; set; }
            [Browsable(false)]
            public virtual Regions Regions { get; set; }
            [Browsable(false)]
            public virtual Cities Cities { get; set; }
            [Browsable(false)]
            public virtual Districts Districts { get; set; }
            [Browsable(false)]
            public virtual Streets Streets { get; set; }

            /// <summary>
            /// House and room are plain text on the object itself. The address builder prefixes
            /// them with "д. " and "кв. ".
            /// </summary>
            [DisplayName("Дом")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public string Object_House { get; set; }
            [DisplayName("Квартира/Офис")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public string Object_Room { get; set; }

            [Browsable(false)]
            public virtual List<Devices> Devices { get; set; }

            public Objects() { }
            /// <summary>
            /// addrParts is read in order: country, region, city, district, street. It must hold at
            /// least five ids. When null, every part becomes 1, which is the Id of the placeholder
            /// row in each address table.
            /// </summary>
            public Objects(long id, string name, long[] addrParts = null, string house = null, string room = null)
            {
                ObjectName = name;
                Id = id;
                if (addrParts == null) addrParts = new long[] { 1, 1, 1, 1, 1 };
                CountryID = addrParts[0];
                RegionID = addrParts[1];
                CityID = addrParts[2];
                DistrictID = addrParts[3];
                StreetID = addrParts[4];
                Object_House = house;
                Object_Room = room;
            }

            public override string ToString()
            {
                return ObjectName;
            }
            /// <summary>
            /// Loads each address part by id through the shared context and stores it in the
            /// navigation properties. The texts are then joined in order from country to room. This
            /// expects a row to exist for each of the five ids; the Id 1 placeholders from
            /// SetDefaultValuesDB serve when nothing else is set.
            /// </summary>
            public string GetAddress()
            {
                Countries countryName = MyContext.LocalDB_Context_SQLite.Table_Countries.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == CountryID);
                Regions regionName = MyContext.LocalDB_Context_SQLite.Table_Regions.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == RegionID);
                Cities cityName = MyContext.LocalDB_Context_SQLite.Table_Cities.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == CityID);
                Districts districtName = MyContext.LocalDB_Context_SQLite.Table_Districts.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DistrictID);
                Streets streetName = MyContext.LocalDB_Context_SQLite.Table_Streets.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == StreetID);

                Countries = countryName;
                Regions = regionName;
                Cities = cityName;
                Districts = districtName;
                Streets = streetName;

                

                // Each part is added only if it is non-blank and not the placeholder text. For
                // example, a placeholder country, region and district, city "N", street "M", house
                // "5" and no room give "N, M, д. 5".
                var addr = new List<string>();
                CheckIfEmptyAndAddToAddress(addr, Countries.CountryName);
                CheckIfEmptyAndAddToAddress(addr, Regions.RegionName);
                CheckIfEmptyAndAddToAddress(addr, Cities.CityName);
                CheckIfEmptyAndAddToAddress(addr, Districts.DistrictName, "р-н ");
                CheckIfEmptyAndAddToAddress(addr, Streets.StreetName);
                CheckIfEmptyAndAddToAddress(addr, Object_House, "д. ");
                CheckIfEmptyAndAddToAddress(addr, Object_Room, "кв. ");

                var result = string.Join(", ", addr);
                // When every part was skipped, the empty join is replaced with the placeholder
                // text rather than returning an empty string.
                if (addr.Count <= 0) result = C_NotSetValue;
                return result;
            }
        }
        public class Abonents
        {
            [Key]
            [DisplayName("ИД")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            [Required]
            [DisplayName("Название абонента")]
            public string AbonentName { get; set; }

            /// <summary>
            /// Unlike Objects, these address ids carry no DefaultValue, so the builder writes them
            /// as nullable INTEGER columns with only the REFERENCES clause.
            /// </summary>
            [ForeignKey("Countries")]
            [Browsable(false)]
            public long CountryID { get; set; }

            [ForeignKey("Regions")]
            [Browsable(false)]
            public long RegionID { get; set; }

            [ForeignKey("Cities")]
            [Browsable(false)]
            public long CityID { get; set; }

            [ForeignKey("Districts")]
            [Browsable(false)]
            public long DistrictID { get; set; }

            [ForeignKey("Streets")]
            [Browsable(false)]
            public long StreetID { get; set; }

            [Browsable(false)]
            public virtual Countries Countries { get; set; }
            [Browsable(false)]
            public virtual Regions Regions { get; set; }
            [Browsable(false)]
            public virtual Cities Cities { get; set; }
            [Browsable(false)]
            public virtual Districts Districts { get; set; }
            [Browsable(false)]
            public virtual Streets Streets { get; set; }

            [DisplayName("№ дома")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public string Abonent_House { get; set; }
            [DisplayName("№ квартиры")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public string Abonent_Room { get; set; }

            public virtual List<Devices> Devices { get; set; }

            public Abonents() { }
            /// <summary>
            /// Same layout as the Objects constructor. A null addrParts links all five parts to the
            /// Id 1 placeholders, and the array must otherwise hold at least five ids.
            /// </summary>
            public Abonents(long id, string name, long[] addrParts = null, string house = null, string room = null)
            {
                AbonentName = name;
                Id = id;
                if (addrParts == null) addrParts = new long[] { 1, 1, 1, 1, 1 };
                CountryID = addrParts[0];
                RegionID = addrParts[1];
                CityID = addrParts[2];
                DistrictID = addrParts[3];
                StreetID = addrParts[4];
                Abonent_House = house;
                Abonent_Room = room;
            }

            public override string ToString()
            {
                return AbonentName;
            }
            /// <summary>
            /// Same lookup-and-join sequence as Objects.GetAddress, using the abonent's own house
            /// and room. It returns the placeholder text when every part is blank or a placeholder.
            /// </summary>
            public string GetAddress()
            {
                Countries countryName = MyContext.LocalDB_Context_SQLite.Table_Countries.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == CountryID);
                Regions regionName = MyContext.LocalDB_Context_SQLite.Table_Regions.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == RegionID);
                Cities cityName = MyContext.LocalDB_Context_SQLite.Table_Cities.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == CityID);
                Districts districtName = MyContext.LocalDB_Context_SQLite.Table_Districts.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DistrictID);
                Streets streetName = MyContext.LocalDB_Context_SQLite.Table_Streets.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == StreetID);

                Countries = countryName;
                Regions = regionName;
                Cities = cityName;
                Districts = districtName;
                Streets = streetName;

                

                List<string> addr = new List<string>();
                CheckIfEmptyAndAddToAddress(addr, Countries.CountryName);
                CheckIfEmptyAndAddToAddress(addr, Regions.RegionName);
                CheckIfEmptyAndAddToAddress(addr, Cities.CityName);
                CheckIfEmptyAndAddToAddress(addr, Districts.DistrictName, "р-н ");
                CheckIfEmptyAndAddToAddress(addr, Streets.StreetName);
                CheckIfEmptyAndAddToAddress(addr, Abonent_House, "д. ");
                CheckIfEmptyAndAddToAddress(addr, Abonent_Room, "кв. ");

                var result = string.Join(", ", addr);
                if (addr.Count <= 0) result = C_NotSetValue;
                return result;
            }
        }

        /// <summary>
        /// The five address tables share one shape: an identity Id, a required name and
        /// back-collections to Abonents and Objects. Row 1 of each table holds the placeholder
        /// name.
        /// </summary>
        public class Countries
        {
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
            [DisplayName("ИД")]
            public long Id { get; set; }

            [Required]
            [DisplayName("Страна")]
            public string CountryName { get; set; }

            public virtual List<Abonents> Abonents { get; set; }
            public virtual List<Objects> Objects { get; set; }

            public Countries() { }
            /// <summary>
            /// Id defaults to 0. The static placeholders pass 1 so that they line up with the
            /// DefaultValue(1) columns on Objects.
            /// </summary>
            public Countries(string name, long id = 0)
            {
                Id = id;
                CountryName = name;
            }
            public override string ToString()
            {
                return CountryName;
            }
        }
        public class Regions
        {
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            [Required]
            [DisplayName("Регион")]
            public string RegionName { get; set; }

            public virtual List<Abonents> Abonents { get; set; }
            public virtual List<Objects> Objects { get; set; }

            public Regions() { }
            public Regions(string name, long id = 0)
            {
                Id = id;
                RegionName = name;
            }
            public override string ToString()
            {
                return RegionName;
            }
        }
        public class Cities
        {
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            [Required]
            [DisplayName("Нас.пункт")]
            public string CityName { get; set; }

            [Browsable(false)]
            public virtual List<Abonents> Abonents { get; set; }
            [Browsable(false)]
            public virtual List<Objects> Objects { get; set; }

            public Cities() { }
            public Cities(string name, long id = 0)
            {
                Id = id;
                CityName = name;
            }
            public override string ToString()
            {
                return CityName;
            }
        }
        public class Districts
        {
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            [Required]
            [DisplayName("Район")]
            public string DistrictName { get; set; }

            public virtual List<Abonents> Abonents { get; set; }
            public virtual List<Objects> Objects { get; set; }

            public Districts() { }
            public Districts(string name, long id = 0)
            {
                Id = id;
                DistrictName = name;
            }
            public override string ToString()
            {
                return DistrictName;
            }
        }
        public class Streets
        {
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            [Required]
            [DisplayName("Улица")]
            public string StreetName { get; set; }

            [Browsable(false)]
            public virtual List<Abonents> Abonents { get; set; }
            [Browsable(false)]
            public virtual List<Objects> Objects { get; set; }

            public Streets() { }
            public Streets(string name, long id = 0)
            {
                Id = id;
                StreetName = name;
            }
            public override string ToString()
            {
                return StreetName;
            }
        }


        /// <summary>
        /// Ties a report name and four long mask values to one device type. Devices then point at
        /// one of these rows.
        /// </summary>
        public class ReportSettings
        {
            [Key]
            [DisplayName("ИД")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Id { get; set; }

            [Required]
            [DisplayName("Название отчёта")]
            public string ReportName { get; set; }

            /// <summary>
            /// Required without DefaultValue: when this column has to be added to an existing
            /// table, it is written with "DEFAULT (0)".
            /// </summary>
            [Required]
            [ForeignKey("DevTypes")]
            [Browsable(false)]
            public long DevTypeID { get; set; }

            /// <summary>
            /// DefaultValue(1) only reaches the column's SQL DEFAULT. An instance built in C# keeps
            /// 0 here unless a constructor sets it.
            /// </summary>
            [DefaultValue(1)]
            [DisplayName("Маска отчёта за месяц")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Report_1Month { get; set; }

            [DefaultValue(1)]
            [DisplayName("Маска отчёта посуточного")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Report_Daily { get; set; }

            [DefaultValue(1)]
            [DisplayName("Маска отчёта за сутки")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Report_1Day { get; set; }

            [DefaultValue(1)]
            [DisplayName("Маска отчёта почасового")]
            [ColumnAutosize(DataGridViewAutoSizeColumnMode.ColumnHeader)]
            public long Report_Hourly { get; set; }

            [Browsable(false)]
            public virtual DevTypes DevTypes { get; set; }
            [Browsable(false)]
            public virtual List<Devices> Devices { get; set; }

            public ReportSettings() { }
            /// <summary>
            /// A call with three arguments binds here rather than to the longer overload, because
            /// this one needs no defaults filled in. DefaultReport therefore gets Id 1 and all four
            /// masks stay 0.
            /// </summary>
            public ReportSettings(long devTypeID, string name, long id = 0)
            {
                DevTypeID = devTypeID;
                ReportName = name;
                Id = id;
            }
            /// <summary>
            /// This overload sets the masks but leaves Id at 0. With four or more arguments it is
            /// the only match.
            /// </summary>
            public ReportSettings(long devTypeID, string name, long rep1month = 0, long reportDaily = 0, long rep1day = 0, long reportHourly = 0)
            {
                DevTypeID = devTypeID;
                ReportName = name;
                Report_1Day = rep1day;
                Report_1Month = rep1month;
                Report_Daily = reportDaily;
                Report_Hourly = reportHourly;
            }

            public override string ToString()
            {
                return ReportName;
            }
        }


        /// <summary>
        /// The EF entity sets used by the address builders, the undo routine and
        /// SetDefaultValuesDB. Their columns come from CreateOrUpdateLocalDB_ByModel_SQLite.
        /// </summary>
        public DbSet<Devices> Table_Devices { get; set; }
        public DbSet<DevTypes> Table_DevTypes { get; set; }
        public DbSet<Abonents> Table_Abonents { get; set; }
        public DbSet<Objects> Table_Objects { get; set; }

        public DbSet<ReportSettings> Table_ReportSettings { get; set; }

        public DbSet<Countries> Table_Countries { get; set; }
        public DbSet<Regions> Table_Regions { get; set; }
        public DbSet<Cities> Table_Cities { get; set; }
        public DbSet<Districts> Table_Districts { get; set; }
        public DbSet<Streets> Table_Streets { get; set; }

        /// <summary>
        /// Reverts every pending change in the shared context. Added entities are dropped from
        /// tracking, and modified or deleted ones are reloaded from the database, which restores
        /// their stored values and marks them unchanged. Any exception is shown in a message box
        /// rather than passed to the caller.
        /// </summary>
        internal static void UndoAllChangesDB()
        {
            try
            {
                foreach (var entry in MyContext.LocalDB_Context_SQLite.ChangeTracker.Entries())
                {
                    switch (entry.State)
                    {
                        case System.Data.Entity.EntityState.Unchanged:
                            break;
                        // A new entity has no database row to reload from, so detaching it is the
                        // only way to discard it.
                        case System.Data.Entity.EntityState.Added:
                            entry.State = System.Data.Entity.EntityState.Detached;
                            break;
                        default:
                            entry.Reload();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// These instances carry Id 1 and are the ones added by SetDefaultValuesDB. Once added,
        /// each static object is itself tracked by the shared context.
        /// </summary>
        internal static DevTypes DefaultDevType = new DevTypes("Новый тип прибора", 1);
        internal static Abonents DefaultAbonent = new Abonents(1, "Новый абонент");
        internal static Objects DefaultObject = new Objects(1, "Новый объект учёта");
        internal static ReportSettings DefaultReport = new ReportSettings(1, "Новый отчёт", 1);

        /// <summary>
        /// All five address placeholders use the placeholder text as their name, which the address
        /// builders then leave out.
        /// </summary>
        internal static Countries DefaultCountry = new Countries(C_NotSetValue, 1);
        internal static Regions DefaultRegion = new Regions(C_NotSetValue, 1);
        internal static Cities DefaultCity = new Cities(C_NotSetValue, 1);
        internal static Districts DefaultDistrict = new Districts(C_NotSetValue, 1);
        internal static Streets DefaultStreet = new Streets(C_NotSetValue, 1);

        /// <summary>
        /// Returns a list of error texts; an empty list means the file exists and every needed
        /// statement ran. currentPwd, when given, is put into the connection string as Password.
        /// Exceptions are caught and turned into entries in the list rather than thrown.
        /// </summary>
        internal static List<string> CreateOrUpdateLocalDB_ByModel_SQLite(string currentPwd = null, string newPwd = null)
        {
            var errLogAL = new List<string>();

            // Проверка ИЗ БД
            try
            {
                // CreateFile makes an empty SQLite file. The second existence check reports the
                // case where even that produced no file, and then no connection is opened.
                if (!System.IO.File.Exists(System.IO.Path.Combine(LocalDB_SQLite_dbPath, LocalDB_SQLite_dbFileName)))
                {
                    System.Data.SQLite.SQLiteConnection.CreateFile(System.IO.Path.Combine(LocalDB_SQLite_dbPath, LocalDB_SQLite_dbFileName));
                }

                if (!System.IO.File.Exists(System.IO.Path.Combine(LocalDB_SQLite_dbPath, LocalDB_SQLite_dbFileName)))
                {
                    errLogAL.Add("Создание файла БД не удалось - файл не найден!");
                }
                else
                {
                    var fndTables = new List<string>();

                    System.Data.SQLite.SQLiteDataReader sqlread = null;
                    try
                    {
                        // "foreign keys=True" turns on SQLite foreign-key enforcement for this
                        // connection, so the REFERENCES clauses written below take effect for
                        // writes made through it.
                        if (currentPwd != null)
                            LocalDB_SQLite_Connection = new System.Data.SQLite.SQLiteConnection(
                               string.Format("Data Source={0};Version=3;Password={1};foreign keys=True;", System.IO.Path.Combine(LocalDB_SQLite_dbPath, LocalDB_SQLite_dbFileName), currentPwd));
                        else
                            LocalDB_SQLite_Connection = new System.Data.SQLite.SQLiteConnection(
                               string.Format("Data Source={0};Version=3;foreign keys=True;", System.IO.Path.Combine(LocalDB_SQLite_dbPath, LocalDB_SQLite_dbFileName)));

                        LocalDB_SQLite_Connection.Open();

                        // Загрузка структуры БД
                        LocalDB_SQLite_sqlCmd = new System.Data.SQLite.SQLiteCommand();
                        LocalDB_SQLite_sqlCmd.Connection = LocalDB_SQLite_Connection;

                        // Gathers the existing table names. Later, a table that is absent from
                        // this list receives a CREATE TABLE statement, while one that is present
                        // receives ALTER TABLE statements.
                        LocalDB_SQLite_sqlCmd.CommandText = "SELECT tbl_name FROM sqlite_master WHERE type='table'";
                        sqlread = LocalDB_SQLite_sqlCmd.ExecuteReader();

                        if (sqlread != null && sqlread.HasRows)
                        {
                            while (sqlread.Read())
                            {
                                fndTables.Add(sqlread.GetString(0));
                            }
                        }
                    }
                    catch (System.Data.SQLite.SQLiteException ex)
                    {
                        errLogAL.Add($"Ошибка при чтении структуры БД - {ex}");
                    }
                    finally
                    {
                        if (sqlread != null && !sqlread.IsClosed)
                            sqlread.Close();
                    }

                    // Загрузка требуемой структуры таблиц
                    var reqTablesFields = new Dictionary<string, System.Reflection.PropertyInfo[]>();
                    // DeclaredOnly with both Public and NonPublic takes every instance property
                    // declared on the class itself. Whether a property becomes a column is decided
                    // later by its type.
                    foreach (var t in S_DatabaseTablesModel)
                    {
                        var properties = t.GetProperties(System.Reflection.BindingFlags.Instance
                            | System.Reflection.BindingFlags.Public
                            | System.Reflection.BindingFlags.NonPublic
                            | System.Reflection.BindingFlags.DeclaredOnly
                            );
                        reqTablesFields.Add(t.Name, properties);
                    }
                    
                    // Collects every CREATE or ALTER statement for all tables so that they can run
                    // in one transaction at the end.
                    var commandsAL = new List<string>();

                    // Для каждой таблицы - проверка наличия столбцов,
                    // создание таблицы, либо добавление строки в команду создания
                    foreach (var t in reqTablesFields)
                    {
                        // загрузка изменений таблицы
                        var fndColumns = new List<string>();

                        sqlread = null;
                        try
                        {
                            LocalDB_SQLite_sqlCmd.CommandText = $"pragma table_info({t.Key});";
                            sqlread = LocalDB_SQLite_sqlCmd.ExecuteReader();

                            if (sqlread != null && sqlread.HasRows)
                            {
                                while (sqlread.Read())
                                {
                                    fndColumns.Add(sqlread.GetString(1));
                                }
                            }
                        }
                        catch (System.Data.SQLite.SQLiteException ex)
                        {
                            errLogAL.Add($"Ошибка при проверке таблицы {t.Key}");
                            errLogAL.Add(ex.ToString());
                        }
                        finally
                        {
                            if (sqlread != null && !sqlread.IsClosed)
                                sqlread.Close();
                        }

                        // Only properties without a same-named column produce definitions.
                        // Existing columns are never changed or dropped, even if the model no
                        // longer has them.
                        var primaryKeysToCompose = new List<string>();
                        var addingColumns = new List<string>();

                        foreach (var c in t.Value)
                        {
                            // Если столбец отсутствует
                            if (!fndColumns.Contains(c.Name))
                            {
                                // The definition grows as name, type keyword, then one clause per
                                // attribute. Index 1 is therefore the type keyword, which the
                                // Required branch checks.
                                var composeColumns = new List<string>();
                                composeColumns.Add(c.Name);

                                // Name is lowercased, so Int64 gives "int64", String gives
                                // "string" and Byte[] gives "byte[]". Nullable types have the name
                                // "Nullable`1", and their FullName carries the underlying type.
                                string typeName = c.PropertyType.Name.ToLowerInvariant();
                                string typeFullname = c.PropertyType.FullName.ToLowerInvariant();

                                switch (typeName)
                                {
                                    case "int64":
                                    case "int32":
                                    case "int16":
                                    case "uint64":
                                    case "uint32":
                                    case "uint16":
                                        composeColumns.Add("INTEGER");
                                        break;
                                    case "string":
                                        composeColumns.Add("TEXT");
                                        break;
                                    case "decimal":
                                    case "bool":
                                    case "datetime":
                                        composeColumns.Add("NUMERIC");
                                        break;
                                    case "byte[]":
                                        composeColumns.Add("BLOB");
                                        break;
                                    case "float":
                                    case "double":
                                        composeColumns.Add("REAL");
                                        break;
                                    // A nullable long maps to INTEGER and any other nullable type
                                    // to BLOB.
                                    default:
                                        if (typeName.Contains("nullable"))
                                        {
                                            if (typeFullname.Contains("system.int64"))
                                                composeColumns.Add("INTEGER");
                                            else
                                                composeColumns.Add("BLOB");
                                        }  
                                        else
                                        {
                                            // Inside the switch, continue moves on to the next
                                            // property of the foreach loop. Entity-typed
                                            // navigation and List collections are therefore
                                            // skipped without a column.
                                            continue;
                                        }
                                        break;
                                }
                                // Attributes are applied in the order CustomAttributes returns
                                // them. Those that match no case, such as DisplayName, Browsable
                                // and ColumnAutosize, add nothing.
                                foreach (var attr in c.CustomAttributes)
                                {
                                    string attrName = attr.AttributeType.Name;
                                    switch (attrName)
                                    {
                                        // The column name is also recorded so that a table with
                                        // more than one key can be given a table-level key below.
                                        case "KeyAttribute":
                                            primaryKeysToCompose.Add(c.Name);
                                            composeColumns.Add("PRIMARY KEY");
                                            break;
                                        case "RequiredAttribute":
                                            composeColumns.Add("NOT NULL");
                                            // SQLite adds a NOT NULL column to a table with rows
                                            // only when it has a non-null default.
                                            if (fndTables.Contains(t.Key) && !c.IsDefined(typeof(DefaultValueAttribute), false))
                                                composeColumns.Add(composeColumns[1] == "TEXT" ? "DEFAULT ('')" : "DEFAULT (0)");
                                            break;
                                        case "DatabaseGeneratedAttribute":
                                            var dgoptVal = (DatabaseGeneratedOption)attr.ConstructorArguments[0].Value;
                                            switch (dgoptVal)
                                            {
                                                case DatabaseGeneratedOption.Identity:
                                                    composeColumns.Add("AUTOINCREMENT");
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        // The attribute argument is written as-is. For example,
                                        // DefaultValue(1) on an INTEGER column gives "CountryID
                                        // INTEGER DEFAULT (1)".
                                        case "DefaultValueAttribute":
                                            composeColumns.Add(String.Format("DEFAULT ({0})", attr.ConstructorArguments[0].Value));
                                            break;
                                        // The argument is the navigation name, used here as the
                                        // table name. For example, ForeignKey("Countries") gives
                                        // "REFERENCES Countries(Id) ON DELETE RESTRICT ON UPDATE
                                        // RESTRICT".
                                        case "ForeignKeyAttribute":
                                            composeColumns.Add(String.Format("REFERENCES {0}(Id) ON DELETE RESTRICT ON UPDATE RESTRICT", attr.ConstructorArguments[0].Value.ToString()));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // A new table gets plain column definitions, while an existing
                                // table gets " ADD COLUMN " before each one and each becomes its
                                // own ALTER TABLE statement, as SQLite takes one ADD COLUMN per
                                // statement. The generated Id column reads "Id INTEGER PRIMARY
                                // KEY AUTOINCREMENT", because the attributes are read in the order
                                // CustomAttributes yields them (Key before DatabaseGenerated
                                // here). SQLite accepts
                                // AUTOINCREMENT only right after INTEGER PRIMARY KEY.
                                addingColumns.Add( ((fndTables.Contains(t.Key)) ? " ADD COLUMN " : " " ) + string.Join(" ", composeColumns));
                            }
                        }
                        // Если таблица не существует - создаём её с параметрами
                        // иначе, если новых столбцов нет - пропускаем
                        if (!fndTables.Contains(t.Key))
                        {
                            // Each definition starts with a space, so the joined list reads like "
                            // Id INTEGER PRIMARY KEY AUTOINCREMENT,  DevVendorNumber TEXT NOT
                            // NULL, …".
                            string columnsConcat = String.Join(", ", addingColumns);
                            // With more than one key property, the per-column PRIMARY KEY words
                            // are removed and a single "PRIMARY KEY (a, b)" clause is appended.
                            // Each model class here has a single Key, so this branch is not taken
                            // for them.
                            if (primaryKeysToCompose.Count > 1)
                            {
                                var pkBlock = " PRIMARY KEY (" + String.Join(", ", primaryKeysToCompose) + ")";
                                columnsConcat = String.Join(", ", new string[] { columnsConcat.Replace("PRIMARY KEY", ""), pkBlock });
                            }
                            // IF NOT EXISTS keeps the statement harmless if the table appears
                            // after the table list was read.
                            commandsAL.Add(String.Format("CREATE TABLE IF NOT EXISTS {0} ({1});", t.Key, columnsConcat));
                        }
                        else
                        {
                            // A table whose columns all exist adds no statement. When every table
                            // matches, commandsAL stays empty and nothing is run.
                            if (addingColumns.Count > 0)
                            {
                                foreach (string column in addingColumns)
                                    commandsAL.Add(String.Format("ALTER TABLE {0} {1};", t.Key, column));
                            }
                        }
                    }
                    
                    // Добавление таблиц
                    if (commandsAL.Count > 0)
                    {
                        try
                        {
                            // All statements go in one command text, wrapped in BEGIN and COMMIT,
                            // so the new tables and columns are applied together or, after the
                            // rollback below, not at all.
                            LocalDB_SQLite_sqlCmd.CommandText = string.Join(Environment.NewLine, 
                                new string[] {
                                    "BEGIN TRANSACTION;",
                                    String.Join(Environment.NewLine, commandsAL),
                                    "COMMIT;"
                                    }
                                    );
                            LocalDB_SQLite_sqlCmd.ExecuteNonQuery();
                        }
                        catch (System.Data.SQLite.SQLiteException ex)
                        {
                            errLogAL.Add($"Ошибка при выполнении финальной транзакции");
                            errLogAL.Add(ex.ToString());
                            // A statement that fails after BEGIN leaves the transaction open, so
                            // the statements before it are undone here.
                            if (!LocalDB_SQLite_Connection.AutoCommit)
                            {
                                LocalDB_SQLite_sqlCmd.CommandText = "ROLLBACK;";
                                LocalDB_SQLite_sqlCmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches what the inner SQLite-only handlers let through, such as file system
                // errors or a failing rollback, so the caller always gets the list back.
                errLogAL.Add("Общая ошибка при проверке локальной БД");
                errLogAL.Add(ex.ToString());
            }

            return errLogAL;
        }

        /// <summary>
        /// Adds prefix plus part only when the part is non-blank and not the placeholder text. For
        /// example, prefix "р-н " and part "N" add "р-н N".
        /// </summary>
        static void CheckIfEmptyAndAddToAddress(List<string> addr, string addrPart, string prefix = "")
        {
            if (!string.IsNullOrWhiteSpace(addrPart) && addrPart != C_NotSetValue)
            {
                addr.Add(prefix + addrPart);
            }
        }

        /// <summary>
        /// For each table in order, this ensures a row with Id 1 exists. A missing row is added
        /// from the static placeholder, and an existing row's name is reset to the placeholder
        /// name. Saving after each table stores the address rows before the abonent and object rows
        /// that point to them. It also stores the device type before the report that points to it.
        /// </summary>
        internal static void SetDefaultValuesDB()
        {
            DbSet<Countries> tableSet_Countries = MyContext.LocalDB_Context_SQLite.Table_Countries;
            // DefaultIfEmpty(null) followed by FirstOrDefault yields null when no row has Id 1,
            // which selects the Add branch.
            var dbCountry_Default = tableSet_Countries.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultCountry.Id);
            if (dbCountry_Default == null)
            {
                dbCountry_Default = tableSet_Countries.Add(DefaultCountry);
            }
            else
            {
                // Only the name is compared and restored. An existing Id 1 row keeps any other
                // values it has.
                if (dbCountry_Default.CountryName != DefaultCountry.CountryName)
                {
                    dbCountry_Default.CountryName = DefaultCountry.CountryName;
                }
            }
            // SaveChanges writes only tracked changes, so when row 1 already has the placeholder
            // name, nothing is written here.
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            DbSet<Regions> tableSet_Regions = MyContext.LocalDB_Context_SQLite.Table_Regions;
            var dbRegion_Default = tableSet_Regions.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultRegion.Id);
            if (dbRegion_Default == null)
            {
                dbRegion_Default = tableSet_Regions.Add(DefaultRegion);
            }
            else
            {
                if (dbRegion_Default.RegionName != DefaultRegion.RegionName)
                {
                    dbRegion_Default.RegionName = DefaultRegion.RegionName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            DbSet<Cities> tableSet_Cities = MyContext.LocalDB_Context_SQLite.Table_Cities;
            var dbCity_Default = tableSet_Cities.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultCity.Id);
            if (dbCity_Default == null)
            {
                dbCity_Default = tableSet_Cities.Add(DefaultCity);
            }
            else
            {
                if (dbCity_Default.CityName != DefaultCity.CityName)
                {
                    dbCity_Default.CityName = DefaultCity.CityName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            DbSet<Districts> tableSet_Districts = MyContext.LocalDB_Context_SQLite.Table_Districts;
            var dbDistrict_Default = tableSet_Districts.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultDistrict.Id);
            if (dbDistrict_Default == null)
            {
                dbDistrict_Default = tableSet_Districts.Add(DefaultDistrict);
            }
            else
            {
                if (dbDistrict_Default.DistrictName != DefaultDistrict.DistrictName)
                {
                    dbDistrict_Default.DistrictName = DefaultDistrict.DistrictName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            DbSet<Streets> tableSet_Streets = MyContext.LocalDB_Context_SQLite.Table_Streets;
            var dbStreet_Default = tableSet_Streets.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultStreet.Id);
            if (dbStreet_Default == null)
            {
                dbStreet_Default = tableSet_Streets.Add(DefaultStreet);
            }
            else
            {
                if (dbStreet_Default.StreetName != DefaultStreet.StreetName)
                {
                    dbStreet_Default.StreetName = DefaultStreet.StreetName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            // Добавление абонента/объекта/типа прибора/отчётов при первом запуске - при их отсутствии
            var dbAbonent_Default = MyContext.LocalDB_Context_SQLite.Table_Abonents.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultAbonent.Id);
            // Abonent 1 is added with all five address ids at 1, which the address rows saved
            // above satisfy.
            if (dbAbonent_Default == null)
            {
                dbAbonent_Default = MyContext.LocalDB_Context_SQLite.Table_Abonents.Add(DefaultAbonent);
            }
            else
            {
                if (dbAbonent_Default.AbonentName != DefaultAbonent.AbonentName)
                {
                    dbAbonent_Default.AbonentName = DefaultAbonent.AbonentName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            var dbObject_Default = MyContext.LocalDB_Context_SQLite.Table_Objects.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultObject.Id);
            if (dbObject_Default == null)
            {
                dbObject_Default = MyContext.LocalDB_Context_SQLite.Table_Objects.Add(DefaultObject);
            }
            else
            {
                if (dbObject_Default.ObjectName != DefaultObject.ObjectName)
                {
                    dbObject_Default.ObjectName = DefaultObject.ObjectName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            // Saved before the report step, because DefaultReport's DevTypeID of 1 refers to this
            // row.
            var dbDevType_Default = MyContext.LocalDB_Context_SQLite.Table_DevTypes.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultDevType.Id);
            if (dbDevType_Default == null)
            {
                dbDevType_Default = MyContext.LocalDB_Context_SQLite.Table_DevTypes.Add(DefaultDevType);
            }
            else
            {
                if (dbDevType_Default.DevTypeName != DefaultDevType.DevTypeName)
                {
                    dbDevType_Default.DevTypeName = DefaultDevType.DevTypeName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            var dbObject_1 = MyContext.LocalDB_Context_SQLite.Table_Objects.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultObject.Id);
            if (dbObject_1 == default(EntityDB_SettingsDB_SQLite.Objects))
            {
                dbObject_1 = MyContext.LocalDB_Context_SQLite.Table_Objects.Add(DefaultObject);
            }
            else
            {
                if (dbObject_1.ObjectName != DefaultObject.ObjectName)
                {
                    dbObject_1.ObjectName = DefaultObject.ObjectName;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();

            // DefaultReport came from the three-argument constructor, so it has Id 1 and masks of
            // 0.
            var dbRepSettings_Default = MyContext.LocalDB_Context_SQLite.Table_ReportSettings.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == DefaultReport.Id);
            if (dbRepSettings_Default == null)
            {
                dbRepSettings_Default = MyContext.LocalDB_Context_SQLite.Table_ReportSettings.Add(DefaultReport);
            }
            else
            {
                // Unlike the other tables, a renamed report row also has its four masks reset, to
                // DefaultReport's values of 0. A row that still has the default name keeps its
                // masks.
                if (dbRepSettings_Default.ReportName != DefaultReport.ReportName)
                {
                    dbRepSettings_Default.ReportName = DefaultReport.ReportName;
                    dbRepSettings_Default.Report_1Day = DefaultReport.Report_1Day;
                    dbRepSettings_Default.Report_1Month = DefaultReport.Report_1Month;
                    dbRepSettings_Default.Report_Daily = DefaultReport.Report_Daily;
                    dbRepSettings_Default.Report_Hourly = DefaultReport.Report_Hourly;
                }
            }
            MyContext.LocalDB_Context_SQLite.SaveChanges();
        }
    }
}
