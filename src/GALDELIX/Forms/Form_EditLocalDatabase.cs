/*
 * Shows the rows of a local SQLite settings database in a tabbed form, where each tab pairs a grid
 * with input controls for device types, abonents, objects, report settings or devices. The
 * constructor only builds the controls and stores the device reference it is given, and all data
 * is read in the load handler. That handler fills each grid in a fixed order and then binds every
 * address combo box to an alphabetical list of names. Every read in this code goes through the
 * shared context exposed by Databases.MyContext, so nothing is loaded when that context is null.
 * The device grid flattens each device and its related records into one row per device.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;

namespace GALDELIX.Forms
{
    public partial class Form_EditLocalDatabase : Form
    {        
        #region RECORDS FROM DATABASES //using database records as handles

        /// <summary>
        /// Set only by the constructor from its argument; being internal, other code in the same
        /// assembly can read or replace it.
        /// </summary>
        internal DataIO.SlaveDevice_v3 m_SlaveDevRef;

        private DataGridViewRow m_Abonents_SelectedRow;
        private DataGridViewRow m_Devices_SelectedRow;
        private DataGridViewRow m_DevTypes_SelectedRow;
        private DataGridViewRow m_Objects_SelectedRow;
        private DataGridViewRow m_Reports_SelectedRow;

        #endregion RECORDS FROM DATABASES




        #region CONTROLS

        private IContainer components = null;
        private TabControl tc_TablesDB;
        private TabPage tp_ReportSettings;
        private TabPage tp_Abonents;
        private TabPage tp_Objects;
        private TabPage tp_Devices;
        private TableLayoutPanel tlp_Devices;
        private TextBox txbx_Device_Name;
        private DataGridView dgv_Devices_ContentDB;
        private GroupBox groupBox15;
        private ComboBox cmbx_Device_DeviceType;
        private GroupBox groupBox18;
        private ComboBox cmbx_Device_Object;
        private GroupBox groupBox17;
        private ComboBox cmbx_Device_Report;
        private GroupBox groupBox19;
        private ComboBox cmbx_Device_Abonent;
        private GroupBox groupBox14;
        private TableLayoutPanel tlp_Reports;
        private GroupBox groupBox1;
        private CheckedListBox chlbx_Report_Hourly;
        private GroupBox groupBox2;
        private CheckedListBox chlbx_Report_Daily;
        private GroupBox groupBox3;
        private CheckedListBox chlbx_Report_1Day;
        private GroupBox groupBox4;
        private CheckedListBox chlbx_Report_1Month;
        private GroupBox groupBox5;
        private TextBox txbx_Report_Name;
        private DataGridView dgv_Reports_ContentDB;
        private TableLayoutPanel tableLayoutPanel1;
        private GroupBox groupBox9;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel2;
        private Label label5;
        private Label label7;
        private ComboBox cmbx_Abonent_Street;
        private TextBox txbx_Abonent_Room;
        private Label label6;
        private TextBox txbx_Abonent_House;
        private Panel panel1;
        private Label label1;
        private ComboBox cmbx_Abonent_Country;
        private ComboBox cmbx_Abonent_Region;
        private ComboBox cmbx_Abonent_City;
        private ComboBox cmbx_Abonent_District;
        private Label label2;
        private Label label4;
        private Label label3;
        private GroupBox groupBox10;
        private TextBox txbx_Abonent_Name;
        private DataGridView dgv_Abonents_ContentDB;
        private Button btn_Record_Save;
        private Button btn_Record_Delete;
        private TableLayoutPanel tableLayoutPanel3;
        private GroupBox groupBox6;
        private TableLayoutPanel tableLayoutPanel4;
        private Panel panel3;
        private Label label8;
        private Label label9;
        private ComboBox cmbx_Object_Street;
        private TextBox txbx_Object_Room;
        private Label label10;
        private TextBox txbx_Object_House;
        private Panel panel4;
        private Label label11;
        private ComboBox cmbx_Object_Country;
        private ComboBox cmbx_Object_Region;
        private ComboBox cmbx_Object_City;
        private ComboBox cmbx_Object_District;
        private Label label12;
        private Label label13;
        private Label label14;
        private GroupBox groupBox7;
        private TextBox txbx_Object_Name;
        private DataGridView dgv_Objects_ContentDB;
        private Button btn_Record_Add;
        private GroupBox groupBox16;
        private ComboBox cmbx_Report_DeviceType;
        private TabPage tp_DevTypes;
        private TableLayoutPanel tableLayoutPanel10;
        private GroupBox groupBox21;
        private TextBox txbx_DevType_RepHourly;
        private GroupBox groupBox22;
        private TextBox txbx_DevType_RepDaily;
        private GroupBox groupBox23;
        private TextBox txbx_DevType_Rep1Day;
        private GroupBox groupBox24;
        private TextBox txbx_DevType_Rep1Month;
        private GroupBox groupBox25;
        private TextBox txbx_DevType_Name;
        private DataGridView dgv_DevType_ContentDB;
        private TextBox txbx_Device_DevTypeSummary;
        private TextBox txbx_Device_ObjectSummary;
        private TextBox txbx_Device_ReportSummary;
        private TextBox txbx_Device_AbonentSummary;
        private ImageList imageList1;
        private TableLayoutPanel tableLayoutPanel5;
        private Button btn_Record_Export;
        private Button btn_Record_Import;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private Button btn_Refresh;

        #endregion CONTROLS




        #region INITIALIZATION


        internal Form_EditLocalDatabase(DataIO.SlaveDevice_v3 slaveDevRef)
        {
            // InitializeComponent runs before anything else because it creates the controls; no
            // data is read here, so construction succeeds even when no database context exists.
            InitializeComponent();

            m_SlaveDevRef = slaveDevRef;            
        }


        /// <summary>
        /// Fills all grids and combo boxes from the shared local context, then runs the tab-change
        /// logic for the tab selected at start.
        /// </summary>
        private void Form_EditLocalDatabase_Load(object sender, EventArgs e)
        {
            // The context is read once here and passed on to the combo-box refresh; when it is
            // null the method returns before any grid or combo box is filled, leaving the form
            // empty rather than throwing.
            Databases.EntityDB_SettingsDB_SQLite context = Databases.MyContext.LocalDB_Context_SQLite;
            if (context == null) return;

            // The device grid is filled last, after the grids of every table it takes names from:
            // abonents, device types, objects and report settings.
            RefreshTable_DevTypes();

            RefreshTable_Abonents();
            RefreshTable_Objects();
            RefreshTable_Reports();
            RefreshTable_Devices();            

            Refresh_AddressComboBoxes(context);

            // Calls the tab-change handler by hand with a null sender and null arguments, so that
            // handler must work without using either parameter.
            tabControl_TablesDB_SelectedIndexChanged(null, null);
        }


        /// <summary>
        /// Each query runs twice so the abonent and object combo boxes get separate List instances;
        /// WinForms binds controls that share one list object in a BindingContext to a single
        /// currency manager, so a shared list would make a choice in one box move the other. Only
        /// names are loaded, sorted alphabetically, e.g. streets named Oak and Elm appear as Elm,
        /// Oak.
        /// </summary>
        private void Refresh_AddressComboBoxes(Databases.EntityDB_SettingsDB_SQLite myContext)
        {
            SetCmbxDataSource(cmbx_Abonent_Country,  (from x in myContext.Table_Countries orderby x.CountryName select x.CountryName).ToList());
            SetCmbxDataSource(cmbx_Object_Country,  (from x in myContext.Table_Countries orderby x.CountryName select x.CountryName).ToList());

            SetCmbxDataSource(cmbx_Abonent_Region,  (from x in myContext.Table_Regions orderby x.RegionName select x.RegionName).ToList());
            SetCmbxDataSource(cmbx_Object_Region,  (from x in myContext.Table_Regions orderby x.RegionName select x.RegionName).ToList());

            SetCmbxDataSource(cmbx_Abonent_City,  (from x in myContext.Table_Cities orderby x.CityName select x.CityName).ToList());
            SetCmbxDataSource(cmbx_Object_City,  (from x in myContext.Table_Cities orderby x.CityName select x.CityName).ToList());

            SetCmbxDataSource(cmbx_Abonent_District,  (from x in myContext.Table_Districts orderby x.DistrictName select x.DistrictName).ToList());
            SetCmbxDataSource(cmbx_Object_District,  (from x in myContext.Table_Districts orderby x.DistrictName select x.DistrictName).ToList());

            SetCmbxDataSource(cmbx_Abonent_Street,  (from x in myContext.Table_Streets orderby x.StreetName select x.StreetName).ToList());
            SetCmbxDataSource(cmbx_Object_Street,  (from x in myContext.Table_Streets orderby x.StreetName select x.StreetName).ToList());
        }


        /// <summary>
        /// Setting DataSource replaces the combo box's items with the list, and strings are shown
        /// as they are; an empty list leaves the box with no items.
        /// </summary>
        private void SetCmbxDataSource(ComboBox cmbxToSet, List<string> itemsSource)
        {                
            cmbxToSet.DataSource = itemsSource;
        }
               
        #endregion INITIALIZATION




        #region REFRESH TABLES

        #region REFRESH 'DEVICES' TABLE

        /// <summary>
        /// Reads every device with its related names in one projection, converts the rows to a
        /// DataTable and hands it, along with the entity types involved, to the formatting helper
        /// for this grid. Any exception, including one from a null shared context, is shown in a
        /// message box instead of escaping.
        /// </summary>
        private void RefreshTable_Devices()
        {
            try
            {
                DataTable tableToShow = null;

                // Reads the shared context again instead of taking a parameter; if it is null,
                // accessing Table_Devices throws and the catch below reports it. Ordering by Id
                // puts rows in key order, e.g. ids 9, 2, 5 are shown as 2, 5, 9.
                var query1 = from dev in Databases.MyContext.LocalDB_Context_SQLite.Table_Devices orderby dev.Id select dev;
                // The anonymous type flattens navigation properties into one column per field, so
                // each device becomes one element holding its abonent, type, object address and
                // report names; ToList runs the query here, and the Count check below uses that
                // list.
                var query2 = (from dev in query1
                              select             new
                                                 {
                                                     dev.Id,
                                                     dev.DevVendorNumber,
                                                     dev.Abonents.AbonentName,
                                                     dev.DevTypes.DevTypeName,
                                                     dev.Objects.ObjectName,
                                                     dev.Objects.Countries.CountryName,
                                                     dev.Objects.Regions.RegionName,
                                                     dev.Objects.Cities.CityName,
                                                     dev.Objects.Districts.DistrictName,
                                                     dev.Objects.Streets.StreetName,
                                                     dev.Objects.Object_House,
                                                     dev.Objects.Object_Room,
                                                     dev.ReportSettings.ReportName
                                                 }
                )
                              .ToList();

                // An empty device table is never converted or formatted; the grid is cleared
                // instead, so a refresh after the last device is deleted shows no rows.
                if (query2.Count > 0)
                {
                    tableToShow = DataTableExtensionAddons.ConvertToDataTable(query2);
                }
                else
                {                    
                    tableToShow = null;
                    // DataSource is cleared before Rows.Clear because DataGridView refuses to
                    // clear the rows of a data-bound grid and throws InvalidOperationException.
                    dgv_Devices_ContentDB.DataSource = null;
                    dgv_Devices_ContentDB.Rows.Clear();
                }

                if (tableToShow != null)
                {
                    //configurations for displaying results datagridview                    
                    DataTableExtensionAddons.FormatDataInResultsTable(dgv_Devices_ContentDB,
                                                                                tableToShow,
                                                                                new List<Type>
                                                                                {
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Devices),   //0
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.DevTypes),  //1
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Abonents),  //2
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Objects),   //3
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.ReportSettings),   //4
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Countries),   //5
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Regions),   //6
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Cities),   //7
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Districts),   //8
                                                                                    typeof(Databases.EntityDB_SettingsDB_SQLite.Streets)   //9
                                                                                });
                }
            }
            catch (Exception ex)
            {
                // ex.ToString() shows the exception type, message and stack trace; if the query
                // fails, the grid keeps whatever it showed before.
                MessageBox.Show(ex.ToString());
            }
        }        

        #endregion REFRESH 'DEVICES' TABLE
        #endregion REFRESH TABLES


    }//class
}//namespace
