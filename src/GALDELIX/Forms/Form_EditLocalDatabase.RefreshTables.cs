/*
 * Loads the subscriber, device type, object and report tables from the shared SQLite context into
 * their grids and into the pickers on the device and report forms, and sends the add/save button
 * to the handler for the open tab. Each refresh method turns the rows into a DataTable. If there
 * are rows, it binds the grid through FormatDataInResultsTable and fills the pickers; if not, it
 * clears them. A picker's Tag holds the entity list and its DataSource holds the names of the same
 * list in the same order, so a selected index in the picker maps to the entity at that index in
 * Tag. Any exception is shown in a message box and the method returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static Databases.EntityDB_SettingsDB_SQLite;
namespace GALDELIX.Forms
{
    public partial class Form_EditLocalDatabase : Form
    {
        /// <summary>
        /// Fills the subscriber grid and the device form's subscriber picker. When the table is
        /// empty, query stays null and both the picker and the grid are cleared.
        /// </summary>
        private void RefreshTable_Abonents()
        {
            // The try covers both the query and the binding, so a database error halfway through
            // leaves the controls as they were set before it.
            try
            {
                // Stays null unless rows exist; the null check further down then picks between
                // binding and the clearing branch.
                DataTable query = null;

                // The grid rows are ordered by Id, while the picker list below is queried again
                // and ordered by name.
                var ordered_Objects = from ab in Databases.MyContext.LocalDB_Context_SQLite.Table_Abonents
                                      orderby ab.Id
                                      select ab;

                // The projection flattens each address reference to its name, so the anonymous
                // type has members such as CountryName and StreetName instead of related entities.
                var select_Objects = from ab in ordered_Objects
                                     select new
                                     {
                                         ab.Id,
                                         ab.AbonentName,
                                         ab.Countries.CountryName,
                                         ab.Regions.RegionName,
                                         ab.Cities.CityName,
                                         ab.Districts.DistrictName,
                                         ab.Streets.StreetName,
                                         ab.Abonent_House,
                                         ab.Abonent_Room
                                     };
                // Only a non-empty result is converted, so query is non-null exactly when the
                // table has subscribers.
                if (select_Objects.ToList().Count > 0)
                    query = select_Objects.ToList().ConvertToDataTable();
                else
                {
                    // The picker gets empty lists rather than null, so its Tag is still a list and
                    // its DataSource is an empty name list.
                    this.cmbx_Device_Abonent.Tag = new List<Abonents>();
                    this.cmbx_Device_Abonent.DataSource = new List<string>();
                    this.dgv_Abonents_ContentDB.DataSource = null;
                }
                if (query != null)
                {
                    // The list is queried again sorted by AbonentName. Tag and DataSource come
                    // from the same objs list, so index 2 in the picker is objs[2].
                    var objs = Databases.MyContext.LocalDB_Context_SQLite.Table_Abonents.OrderBy(x => x.AbonentName).ToList();
                    this.cmbx_Device_Abonent.Tag = objs;
                    this.cmbx_Device_Abonent.DataSource = objs.Select(x=> x.AbonentName).ToList();
                    // Along with the grid and data, the call receives the entity type and the
                    // address types used in the projection.
                    DataTableExtensionAddons.FormatDataInResultsTable(dgv_Abonents_ContentDB, query, new List<Type> {
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Abonents),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Countries),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Regions),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Cities),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Districts),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Streets)
                    }
                      );
                }
            }
            catch (Exception err)
            {
                // Shows the full exception text, including the stack trace.
                MessageBox.Show(err.ToString());
                return;
            }


        }
        /// <summary>
        /// Device types have no related names, so the materialized entities are converted directly,
        /// and one list feeds two pickers.
        /// </summary>
        private void RefreshTable_DevTypes()
        {
            try
            {
                DataTable query = null;
                // Materialized once here; the sorted picker list below is built from this list in
                // memory, not queried again.
                var select_Objects = Databases.MyContext.LocalDB_Context_SQLite.Table_DevTypes.OrderBy(devT => devT.Id).ToList();
                if (select_Objects.Count > 0)
                    query = select_Objects.ConvertToDataTable();
                else
                {
                    // An empty device type table clears both the report form's picker and the
                    // device form's picker.
                    this.cmbx_Report_DeviceType.Tag = new List<DevTypes>();
                    this.cmbx_Report_DeviceType.DataSource = new List<string>();
                    this.cmbx_Device_DeviceType.Tag = new List<DevTypes>();
                    this.cmbx_Device_DeviceType.DataSource = new List<string>();
                    this.dgv_DevType_ContentDB.DataSource = null;
                }
                if (query != null)
                {
                    // Sorted by DevTypeName. Both pickers share this objs instance as Tag, but
                    // each gets its own name list as DataSource.
                    List<DevTypes> objs = select_Objects.OrderBy(x => x.DevTypeName).ToList();
                    this.cmbx_Report_DeviceType.Tag = objs;
                    this.cmbx_Report_DeviceType.DataSource = objs.Select(x => x.DevTypeName).ToList();
                    this.cmbx_Device_DeviceType.Tag = objs;
                    this.cmbx_Device_DeviceType.DataSource = objs.Select(x => x.DevTypeName).ToList();
                    DataTableExtensionAddons.FormatDataInResultsTable(dgv_DevType_ContentDB, query, new List<Type> {
                        typeof(Databases.EntityDB_SettingsDB_SQLite.DevTypes)
                    }
                      );
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                return;
            }


        }
        /// <summary>
        /// Works like the subscriber refresh, but the grid rows are ordered by ObjectName instead
        /// of Id.
        /// </summary>
        private void RefreshTable_Objects()
        {
            try
            {
                DataTable query = null;

                // Because this ordering matches the picker query, grid rows and picker entries
                // come out in the same order.
                var ordered_Objects = from obj in Databases.MyContext.LocalDB_Context_SQLite.Table_Objects
                                      orderby obj.ObjectName
                                      select obj;

                var select_Objects = from obj in ordered_Objects
                                     select new
                                     {
                                         obj.Id,
                                         obj.ObjectName,
                                         obj.Countries.CountryName,
                                         obj.Regions.RegionName,
                                         obj.Cities.CityName,
                                         obj.Districts.DistrictName,
                                         obj.Streets.StreetName,
                                         obj.Object_House,
                                         obj.Object_Room
                                     };
                if (select_Objects.ToList().Count > 0)
                    query = select_Objects.ToList().ConvertToDataTable();
                else
                {
                    // Clears the device form's object picker and the objects grid when the table
                    // is empty.
                    this.cmbx_Device_Object.Tag = new List<Objects>();
                    this.cmbx_Device_Object.DataSource = new List<string>();
                    this.dgv_Objects_ContentDB.DataSource = null;
                }
                if (query != null)
                {
                    // Queried again by name so the picker's Tag holds full Objects entities, not
                    // the anonymous projection rows.
                    var objs = Databases.MyContext.LocalDB_Context_SQLite.Table_Objects.OrderBy(x => x.ObjectName).ToList();
                    this.cmbx_Device_Object.Tag = objs;
                    this.cmbx_Device_Object.DataSource = objs.Select(x => x.ObjectName).ToList();
                    DataTableExtensionAddons.FormatDataInResultsTable(dgv_Objects_ContentDB, query, new List<Type> {
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Objects),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Countries),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Regions),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Cities),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Districts),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.Streets)
                    }
                      );
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                return;
            }


        }
        /// <summary>
        /// Report settings are projected with their device type name, taken through the DevTypes
        /// reference.
        /// </summary>
        private void RefreshTable_Reports()
        {
            try
            {
                DataTable query = null;

                var ordered_Objects = from rep in Databases.MyContext.LocalDB_Context_SQLite.Table_ReportSettings
                                      orderby rep.ReportName
                                      select rep;

                var select_Objects = from rep in ordered_Objects
                                     select new
                                     {
                                         // The four Report_ columns are copied as stored,
                                         // alongside Id, name and device type name.
                                         rep.Id,
                                         rep.ReportName,
                                         rep.DevTypes.DevTypeName,
                                         rep.Report_1Month,
                                         rep.Report_Daily,
                                         rep.Report_1Day,
                                         rep.Report_Hourly
                                     };
                if (select_Objects.ToList().Count > 0)
                    query = select_Objects.ToList().ConvertToDataTable();
                else
                {
                    // Only the picker is cleared here; the grid is handled by the assignment that
                    // follows.
                    this.cmbx_Device_Report.Tag = new List<ReportSettings>();
                    this.cmbx_Device_Report.DataSource = new List<string>();
                }
                // Unlike the other tables, the grid is bound before the null check, so an empty
                // table clears the report grid.
                this.dgv_Reports_ContentDB.DataSource = query;
                if (query != null)
                {
                    // Tag gets full ReportSettings entities ordered by ReportName, matching the
                    // grid's order.
                    var objs = Databases.MyContext.LocalDB_Context_SQLite.Table_ReportSettings.OrderBy(x => x.ReportName).ToList();
                    this.cmbx_Device_Report.Tag = objs;
                    this.cmbx_Device_Report.DataSource = objs.Select(x => x.ReportName).ToList();
                    // FormatDataInResultsTable is called after the grid has already been bound to
                    // query above.
                    DataTableExtensionAddons.FormatDataInResultsTable(dgv_Reports_ContentDB, query, new List<Type> {
                        typeof(Databases.EntityDB_SettingsDB_SQLite.ReportSettings),
                        typeof(Databases.EntityDB_SettingsDB_SQLite.DevTypes)
                    }
                      );
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                return;
            }


        }
        /// <summary>
        /// One handler serves both the add and the save buttons: add is true only when the sender
        /// is btn_Record_Add, and any other sender counts as save.
        /// </summary>
        private void btn_Record_AddOrSave_Click(object sender, EventArgs e)
        {
            var add = sender == btn_Record_Add;

            if (tc_TablesDB.SelectedTab == null)
            {
                // The message uses the add verb or the save verb, depending on add.
                MessageBox.Show(string.Format("Не выбрана ни одна вкладка - не знаю куда {0}!",(add?"добавлять":"сохранять")));
                return;
            }

            // These are separate ifs, but SelectedTab can match at most one tab page, so at most
            // one handler runs, and a tab not listed here does nothing.
            if (tc_TablesDB.SelectedTab == tp_Abonents)
            {
                AddOrUpdateAbonent(add);
            }
            if (tc_TablesDB.SelectedTab == tp_Objects)
            {               
                AddOrUpdateObject(add);
            }
            if (tc_TablesDB.SelectedTab == tp_ReportSettings)
            {
                AddOrUpdateReport(add);
            }
            if (tc_TablesDB.SelectedTab == tp_DevTypes)
            {
                AddOrUpdateDevType(add);
            }
            if (tc_TablesDB.SelectedTab == tp_Devices)
            {
                // Device records get the same add flag as the other tables.
                AddOrUpdateDevice(add);
            }
        }
    }
}
