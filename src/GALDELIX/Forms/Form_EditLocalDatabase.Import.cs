/*
 * Imports rows of text cells into local SQLite settings records through reflection, and reacts to
 * tab changes and refresh requests in the database editing form. ProcessImport_Object and
 * ProcessImport_Report match header names to the entity's declared properties and convert each
 * cell with Convert.ChangeType. When a conversion throws, they look up a related entity instead:
 * address entities through TryParseImportingAddress, or device types by name. A record is added
 * and saved only when no stored record has the same name; otherwise pending context changes are
 * undone. Every method here works on the one shared context,
 * Databases.MyContext.LocalDB_Context_SQLite, so related entities added during a row are saved or
 * undone together with that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    //===================================================================================================
    public partial class Form_EditLocalDatabase : Form
    {
        //-----------------------------------------------------------------------------------------------
        private static List<PropertyInfo> ProcessImport_Object(List<string> headerInfo_Ext, List<string> rowValues)
        {
            // The empty record is filled property by property through SetValue below.
            Databases.EntityDB_SettingsDB_SQLite.Objects importingRecord = new Databases.EntityDB_SettingsDB_SQLite.Objects();
            // DeclaredOnly leaves out inherited properties, and NonPublic adds private instance
            // ones, so header names are matched against exactly this set.
            List<PropertyInfo> objPropInfo = typeof(Databases.EntityDB_SettingsDB_SQLite.Objects).GetProperties
            (
                BindingFlags.DeclaredOnly |
                BindingFlags.Public |
                BindingFlags.NonPublic |
                BindingFlags.Instance
            ).ToList();
            bool answToList_IsNull = false;
            // Every header name must name a declared property, or the whole row is rejected. For
            // example, headers ["ObjectName", "Foo"] with no Foo property set the flag, and
            // nothing is imported. An empty header list passes the check.
            foreach (string oneStr in headerInfo_Ext)
            {
                // DefaultIfEmpty(null) turns an empty property list into a single null, so
                // FirstOrDefault yields null and the header counts as unknown.
                if (objPropInfo.DefaultIfEmpty(null).FirstOrDefault(x => x.Name == oneStr) == null)
                {
                    answToList_IsNull = true;
                    break;
                }
            }
            if (answToList_IsNull)
            {
                objPropInfo = null;
            }
            else
            {
                // The loop runs over properties, not headers, so properties absent from the header
                // keep their constructor defaults. IndexOf takes the first matching column when a
                // header name repeats.
                foreach (PropertyInfo onePropertyInfo in objPropInfo)
                {
                    int indexToList = headerInfo_Ext.IndexOf(onePropertyInfo.Name);
                    if (indexToList < 0)
                    {
                        continue;
                    }
                    object answToParse = null;
                    try
                    {
                        // Cells are read by header position, so rowValues needs a cell at every
                        // position the header uses. Plain values such as numbers and strings
                        // convert here, while entity-typed properties throw and go to the
                        // fallback.
                        answToParse = Convert.ChangeType(rowValues[indexToList], onePropertyInfo.PropertyType);
                    }
                    catch (Exception)
                    {
                        // The fallback only resolves address entity types and gives null for any
                        // other type that failed to convert.
                        answToParse = TryParseImportingAddress(rowValues[indexToList], onePropertyInfo.PropertyType);
                    }
                    onePropertyInfo.SetValue(importingRecord, answToParse);
                }
                // Id is set to 0 so that an Id column in the import is not kept as the key.
                // Devices is cleared so that no device collection is attached along with the
                // record.
                importingRecord.Id = 0;
                importingRecord.Devices = null;
                // ObjectName is the uniqueness rule: a name that already exists in the table means
                // the row is skipped.
                if (Databases.MyContext.LocalDB_Context_SQLite.Table_Objects.DefaultIfEmpty(null).FirstOrDefault(x => x.ObjectName == importingRecord.ObjectName) == null)
                {
                    // SaveChanges also writes any address entities that TryParseImportingAddress
                    // added to the context for this row.
                    Databases.MyContext.LocalDB_Context_SQLite.Table_Objects.Add(importingRecord);
                    Databases.MyContext.LocalDB_Context_SQLite.SaveChanges();
                }
                else
                {
                    // No SaveChanges runs on this branch, although the row may already have added
                    // address entities to the shared context.
                    Databases.EntityDB_SettingsDB_SQLite.UndoAllChangesDB();
                }
            }
            // Returns null when the header held an unknown name; otherwise returns the property
            // list, whether or not the row was added.
            return objPropInfo;
        }//=========== ProcessImport_Object
        //-----------------------------------------------------------------------------------------------
        private static List<PropertyInfo> ProcessImport_Report(List<string> headerInfo_Ext, List<string> rowValues)
        {
            // Mirrors ProcessImport_Object for report settings. Its fallback resolves only device
            // types and does not handle address types.
            Databases.EntityDB_SettingsDB_SQLite.ReportSettings importingRecord = new Databases.EntityDB_SettingsDB_SQLite.ReportSettings();
            List<PropertyInfo> objPropInfo = typeof(Databases.EntityDB_SettingsDB_SQLite.ReportSettings).GetProperties
            (
                BindingFlags.DeclaredOnly |
                BindingFlags.Public |
                BindingFlags.NonPublic |
                BindingFlags.Instance
            ).ToList();
            bool answToList_IsNull = false;
            // One unknown header name rejects the row, as in ProcessImport_Object.
            foreach (string oneStr in headerInfo_Ext)
            {
                if (objPropInfo.DefaultIfEmpty(null).FirstOrDefault(x => x.Name == oneStr) == null)
                {
                    answToList_IsNull = true;
                    break;
                }
            }
            if (answToList_IsNull)
            {
                objPropInfo = null;
            }
            else
            {
                foreach (PropertyInfo onePropertyInfo in objPropInfo)
                {
                    // A property with no column in the header is skipped and keeps its default
                    // value.
                    int indexToList = headerInfo_Ext.IndexOf(onePropertyInfo.Name);
                    if (indexToList < 0)
                    {
                        continue;
                    }
                    object answToParse = null;
                    try
                    {
                        answToParse = Convert.ChangeType(rowValues[indexToList], onePropertyInfo.PropertyType);
                    }
                    catch (Exception)
                    {
                        // A device type cell holds a name. If the name is unknown, the device type
                        // whose Id equals DefaultDevType.Id is used instead. A failed conversion
                        // of any other type leaves answToParse null.
                        if (onePropertyInfo.PropertyType == typeof(Databases.EntityDB_SettingsDB_SQLite.DevTypes))
                        {
                            string devTypeName = rowValues[indexToList];
                            answToParse = Databases.MyContext.LocalDB_Context_SQLite.Table_DevTypes.DefaultIfEmpty(null).FirstOrDefault(x => x.DevTypeName == devTypeName);
                            if (answToParse == null)
                            {
                                answToParse = Databases.MyContext.LocalDB_Context_SQLite.Table_DevTypes.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == Databases.EntityDB_SettingsDB_SQLite.DefaultDevType.Id);
                            }
                        }
                    }
                    onePropertyInfo.SetValue(importingRecord, answToParse);
                }
                // As for objects, the imported Id and Devices values are discarded before the
                // duplicate check.
                importingRecord.Id = 0;
                importingRecord.Devices = null;
                // ReportName decides duplicates; an existing name means the row is not added.
                if (Databases.MyContext.LocalDB_Context_SQLite.Table_ReportSettings.DefaultIfEmpty(null).FirstOrDefault(x => x.ReportName == importingRecord.ReportName) == null)
                {
                    Databases.MyContext.LocalDB_Context_SQLite.Table_ReportSettings.Add(importingRecord);
                    Databases.MyContext.LocalDB_Context_SQLite.SaveChanges();
                }
                else
                {
                    Databases.EntityDB_SettingsDB_SQLite.UndoAllChangesDB();
                }
            }
            return objPropInfo;
        }//=========== ProcessImport_Report
        //-----------------------------------------------------------------------------------------------
        private static object TryParseImportingAddress(string parsingValue, Type propertyType)
        {
            // Only one of the type checks below can match, because the types differ. Any other
            // type returns null.
            object answ = null;

            if (propertyType == typeof(Databases.EntityDB_SettingsDB_SQLite.Countries))
            {
                // The lookup is by exact country name. A missing country is created with the
                // parsed name and 0, then added to the context but not saved here. The caller's
                // SaveChanges persists it.
                answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Countries.DefaultIfEmpty(null).FirstOrDefault(x => x.CountryName == parsingValue);
                if (answ == null)
                {
                    answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Countries.Add(new Databases.EntityDB_SettingsDB_SQLite.Countries(parsingValue, 0));
                }
            }

            if (propertyType == typeof(Databases.EntityDB_SettingsDB_SQLite.Regions))
            {
                // Same find-or-add rule for regions, matched on RegionName.
                answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Regions.DefaultIfEmpty(null).FirstOrDefault(x => x.RegionName == parsingValue);
                if (answ == null)
                {
                    answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Regions.Add(new Databases.EntityDB_SettingsDB_SQLite.Regions(parsingValue, 0));
                }
            }

            if (propertyType == typeof(Databases.EntityDB_SettingsDB_SQLite.Cities))
            {
                // Same find-or-add rule for cities, matched on CityName.
                answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Cities.DefaultIfEmpty(null).FirstOrDefault(x => x.CityName == parsingValue);
                if (answ == null)
                {
                    answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Cities.Add(new Databases.EntityDB_SettingsDB_SQLite.Cities(parsingValue, 0));
                }
            }

            if (propertyType == typeof(Databases.EntityDB_SettingsDB_SQLite.Districts))
            {
                // Same find-or-add rule for districts, matched on DistrictName.
                answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Districts.DefaultIfEmpty(null).FirstOrDefault(x => x.DistrictName == parsingValue);
                if (answ == null)
                {
                    answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Districts.Add(new Databases.EntityDB_SettingsDB_SQLite.Districts(parsingValue, 0));
                }
            }

            if (propertyType == typeof(Databases.EntityDB_SettingsDB_SQLite.Streets))
            {
                // Same find-or-add rule for streets, matched on StreetName.
                answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Streets.DefaultIfEmpty(null).FirstOrDefault(x => x.StreetName == parsingValue);
                if (answ == null)
                {
                    answ = Databases.MyContext.LocalDB_Context_SQLite.Table_Streets.Add(new Databases.EntityDB_SettingsDB_SQLite.Streets(parsingValue, 0));
                }
            }

            return answ;
        }//=========== TryParseImportingAddress
        //-----------------------------------------------------------------------------------------------
        private static List<PropertyInfo> PrepareToImport_OneRow<T>(List<string> headerInfo_Ext, List<string> rowValues, ref T importingRecord)
        {
            // Unlike the two import methods, this one does no header check and has no entity
            // fallback. It also saves nothing; it only fills importingRecord.
            List<PropertyInfo> objPropInfo = typeof(T).GetProperties
            (
                BindingFlags.DeclaredOnly |
                BindingFlags.Public |
                BindingFlags.NonPublic |
                BindingFlags.Instance
            ).ToList();
            foreach (PropertyInfo onePropertyInfo in objPropInfo)
            {
                // A property missing from the header gives -1 here. rowValues[-1] then throws
                // inside the try, and that property is set to null.
                int indexToList = headerInfo_Ext.IndexOf(onePropertyInfo.Name);
                object answToParse = null;
                try
                {
                    // Every exception is swallowed, so a cell that fails to convert leaves
                    // answToParse null for the SetValue below.
                    answToParse = Convert.ChangeType(rowValues[indexToList], onePropertyInfo.PropertyType);
                }
                catch (Exception)
                {
                }
                onePropertyInfo.SetValue(importingRecord, answToParse);
            }
            return objPropInfo;
        }//=========== PrepareToImport_OneRow
        //-----------------------------------------------------------------------------------------------
        void tabControl_TablesDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Record buttons are enabled only on the Abonents, Objects and ReportSettings
                // tabs. The DevTypes, Devices and any other tab disable all four.
                bool allGood = false;
                if (tc_TablesDB.SelectedTab == tp_Abonents ||
                    tc_TablesDB.SelectedTab == tp_Objects ||
                    tc_TablesDB.SelectedTab == tp_ReportSettings)
                {
                    allGood = true;
                }

                List<Button> tmpList = new List<Button>();
                tmpList.Add(btn_Record_Add);
                tmpList.Add(btn_Record_Delete);
                tmpList.Add(btn_Record_Export);
                tmpList.Add(btn_Record_Import);
                foreach (Button oneButton in tmpList)
                {
                    oneButton.Enabled = allGood;
                }
            }
            catch (Exception e2)
            {
                // Any exception is shown in full to the user instead of being rethrown from the
                // event handler.
                MessageBox.Show(e2.ToString());
            }
        }
        //-----------------------------------------------------------------------------------------------
        private void btn_Refresh_Click(object sender, EventArgs e)
        {
            try
            {
                // SelectedTab is null when no tab is selected. The message says there is nothing
                // to refresh.
                if (tc_TablesDB.SelectedTab == null)
                {
                    MessageBox.Show("Не выбрана ни одна вкладка - не знаю что обновлять!");
                }
                else
                {
                    // The checks compare tab references, so at most one refresh runs. A tab not
                    // listed here refreshes nothing.
                    if (tc_TablesDB.SelectedTab == tp_Abonents)
                    {
                        RefreshTable_Abonents();
                    }

                    if (tc_TablesDB.SelectedTab == tp_Objects)
                    {
                        RefreshTable_Objects();
                    }

                    if (tc_TablesDB.SelectedTab == tp_ReportSettings)
                    {
                        RefreshTable_Reports();
                    }

                    if (tc_TablesDB.SelectedTab == tp_DevTypes)
                    {
                        RefreshTable_DevTypes();
                    }

                    if (tc_TablesDB.SelectedTab == tp_Devices)
                    {
                        RefreshTable_Devices();
                    }
                }
            }
            catch (Exception eP)
            {
                MessageBox.Show(eP.ToString());
            }
        }
        //-----------------------------------------------------------------------------------------------
        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, and only when it exists. The
            // base Form still runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //-----------------------------------------------------------------------------------------------
    }
}
