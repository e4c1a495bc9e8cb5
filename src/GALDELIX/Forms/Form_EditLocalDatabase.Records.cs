/*
 * Adds, updates and deletes rows of the local SQLite settings database from the edit form's tabs,
 * through the shared context MyContext.LocalDB_Context_SQLite. Each AddOrUpdate method reads the
 * tab's controls and either creates a new entity or loads the one whose Id is in column 0 of the
 * selected grid row. It then copies the values, saves, and refreshes that tab's grid. Abonents and
 * objects first pass their five address parts through CheckAndInsertNewAddressPart, which finds or
 * creates each part and saves it, so the returned Ids can be stored as foreign keys. Devices and
 * report settings take linked Ids from combo boxes whose Tag holds the matching entity list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Databases;
using static Databases.EntityDB_SettingsDB_SQLite;

using System.Data.SQLite;
using System.Data.Entity;

namespace GALDELIX.Forms
{
	public partial class Form_EditLocalDatabase : Form
	{
		#region Работа с записями таблиц

		/// <summary>
		/// Срабатывает при нажатии на кнопку "Удалить запись", выясняет какая вкладка в данный момент открыта
		/// и удаляет выбранную в ней запись
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btn_Record_Delete_Click(object sender, EventArgs e)
		{
			// With no open tab there is no way to tell which table the selected row belongs to, so
			// the method stops before touching the context.
			if (this.tc_TablesDB.SelectedTab == null)
			{
				MessageBox.Show("Не выбрана ни одна вкладка - не знаю откуда удалять!");
				return;
			}

			// Set only when a record is actually removed, so SaveChanges runs just when there is a
			// pending deletion.
			var needToSave = false;

			// Only the block whose tab page is open can run, so one click removes at most one
			// record.
			if (this.tc_TablesDB.SelectedTab == this.tp_Abonents && m_Abonents_SelectedRow != null)
			{
				// Column 0 of each grid holds the record Id, and the cell value is cast straight
				// to long.
				var id = (long)m_Abonents_SelectedRow.Cells[0].Value;
				var item = MyContext.LocalDB_Context_SQLite.Table_Abonents
				   .DefaultIfEmpty(null).FirstOrDefault(x => x.Id == id);

				// A record is removed only when it exists and its Id is above 1, so the record
				// with Id 1 is never deleted from here; for example, with Id 1 needToSave stays
				// false and nothing is saved.
				if ((needToSave = (needToSave || ((item != null) && (id > 1)))))
				{
					MyContext.LocalDB_Context_SQLite.Table_Abonents.Remove(item);
				}
			}

			if (this.tc_TablesDB.SelectedTab == this.tp_Objects && m_Objects_SelectedRow != null)
			{
				var id = (long)m_Objects_SelectedRow.Cells[0].Value;
				var item = MyContext.LocalDB_Context_SQLite.Table_Objects
				   .DefaultIfEmpty(null).FirstOrDefault(x => x.Id == id);

				if ((needToSave = (needToSave || ((item != null) && (id > 1)))))
				{
					MyContext.LocalDB_Context_SQLite.Table_Objects.Remove(item);
				}
			}

			if (this.tc_TablesDB.SelectedTab == this.tp_ReportSettings && m_Reports_SelectedRow != null)
			{
				var id = (long)m_Reports_SelectedRow.Cells[0].Value;
				var item = MyContext.LocalDB_Context_SQLite.Table_ReportSettings
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == id);

				if ((needToSave = (needToSave || ((item != null) && (id > 1)))))
				{
					MyContext.LocalDB_Context_SQLite.Table_ReportSettings.Remove(item);
				}
			}

			if (this.tc_TablesDB.SelectedTab == this.tp_DevTypes && m_DevTypes_SelectedRow != null)
			{
				var id = (long)m_DevTypes_SelectedRow.Cells[0].Value;
				var item = MyContext.LocalDB_Context_SQLite.Table_DevTypes
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == id);

				if ((needToSave = (needToSave || ((item != null) && (id > 1)))))
				{
					MyContext.LocalDB_Context_SQLite.Table_DevTypes.Remove(item);
				}
			}

			if (this.tc_TablesDB.SelectedTab == this.tp_Devices && m_Devices_SelectedRow != null)
			{
				var id = (long)m_Devices_SelectedRow.Cells[0].Value;
				var item = MyContext.LocalDB_Context_SQLite.Table_Devices
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == id);

				if ((needToSave = (needToSave || ((item != null) && (id > 1)))))
				{
					MyContext.LocalDB_Context_SQLite.Table_Devices.Remove(item);
				}
			}

			// All removals are written in a single SaveChanges after the tab checks.
			if (needToSave)
			{
				MyContext.LocalDB_Context_SQLite.SaveChanges();
			}

		}

		/// <summary>
		/// Adds a new abonent when isNewRecord is true; otherwise it overwrites the abonent whose
		/// Id is in the selected row.
		/// </summary>
		private void AddOrUpdateAbonent(bool isNewRecord)
		{
			var tmp_Name = this.txbx_Abonent_Name.Text;
			var tmp_Country = this.cmbx_Abonent_Country.Text;
			var tmp_Region = this.cmbx_Abonent_Region.Text;
			var tmp_City = this.cmbx_Abonent_City.Text;
			var tmp_District = this.cmbx_Abonent_District.Text;
			var tmp_Street = this.cmbx_Abonent_Street.Text;
			var tmp_House = this.txbx_Abonent_House.Text;
			var tmp_Room = this.txbx_Abonent_Room.Text;

			Countries loc_dbCountry;
			Regions loc_dbRegion;
			Cities loc_dbCity;
			Districts loc_dbDistrict;
			Streets loc_dbStreet;
			// The address parts are resolved, and any new ones saved, before the abonent is built,
			// so the Ids copied below point at stored rows.
			CheckAndInsertNewAddressPart(tmp_Country, tmp_Region, tmp_City, tmp_District, tmp_Street,
				out loc_dbCountry, out loc_dbRegion, out loc_dbCity, out loc_dbDistrict, out loc_dbStreet);

			Abonents updating = null;

			if (isNewRecord)
			{
				updating = new Abonents();
			}
			else
			{
				// When no row is selected the method returns, but any address parts created above
				// have already been saved.
				if (m_Abonents_SelectedRow == null)
					return;
				var recordID = (long)m_Abonents_SelectedRow.Cells[0].Value;
				updating = MyContext.LocalDB_Context_SQLite.Table_Abonents
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == recordID);
			}

			// updating stays null when the selected Id is not in the table; nothing is then saved,
			// though the grid is still refreshed.
			if (updating != null)
			{
				updating.AbonentName = tmp_Name;
				updating.CountryID = loc_dbCountry.Id;
				updating.RegionID = loc_dbRegion.Id;
				updating.CityID = loc_dbCity.Id;
				updating.DistrictID = loc_dbDistrict.Id;
				updating.StreetID = loc_dbStreet.Id;
				updating.Abonent_House = this.txbx_Abonent_House.Text;
				updating.Abonent_Room = this.txbx_Abonent_Room.Text;
				// Only a new entity has to be added; a loaded one is already tracked by the
				// context, so SaveChanges writes its changed fields.
				if (isNewRecord)
				{
					MyContext.LocalDB_Context_SQLite.Table_Abonents.Add(updating);
				}
				MyContext.LocalDB_Context_SQLite.SaveChanges();
			}

			this.RefreshTable_Abonents();
		}


		/// <summary>
		/// Works the same way as AddOrUpdateAbonent, but for the objects table and the object tab's
		/// controls.
		/// </summary>
		private void AddOrUpdateObject(bool isNewRecord)
		{
			var tmp_Name = this.txbx_Object_Name.Text;
			var tmp_Country = this.cmbx_Object_Country.Text;
			var tmp_Region = this.cmbx_Object_Region.Text;
			var tmp_City = this.cmbx_Object_City.Text;
			var tmp_District = this.cmbx_Object_District.Text;
			var tmp_Street = this.cmbx_Object_Street.Text;
			var tmp_House = this.txbx_Object_House.Text;
			var tmp_Room = this.txbx_Object_Room.Text;

			Countries loc_dbCountry;
			Regions loc_dbRegion;
			Cities loc_dbCity;
			Districts loc_dbDistrict;
			Streets loc_dbStreet;

			CheckAndInsertNewAddressPart(tmp_Country, tmp_Region, tmp_City, tmp_District, tmp_Street,
				out loc_dbCountry, out loc_dbRegion, out loc_dbCity, out loc_dbDistrict, out loc_dbStreet);

			Objects updating = null;

			if (isNewRecord)
			{
				updating = new Objects();
			}
			else
			{
				if (m_Objects_SelectedRow == null)
					return;
				var recordID = (long)m_Objects_SelectedRow.Cells[0].Value;
				updating = MyContext.LocalDB_Context_SQLite.Table_Objects
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == recordID);
			}

			if (updating != null)
			{
				updating.ObjectName = tmp_Name;
				updating.CountryID = loc_dbCountry.Id;
				updating.RegionID = loc_dbRegion.Id;
				updating.CityID = loc_dbCity.Id;
				updating.DistrictID = loc_dbDistrict.Id;
				updating.StreetID = loc_dbStreet.Id;
				updating.Object_House = tmp_House;
				updating.Object_Room = tmp_Room;
				if (isNewRecord)
				{
					MyContext.LocalDB_Context_SQLite.Table_Objects.Add(updating);
				}
				MyContext.LocalDB_Context_SQLite.SaveChanges();
			}

			this.RefreshTable_Objects();
		}


		/// <summary>
		/// Packs the checked states of a CheckedListBox into a bit mask, where item i sets bit i;
		/// for example, with items 0 and 2 checked the result is 1 | 4 = 5, and with nothing
		/// checked it is 0.
		/// </summary>
		private static long GetFlagsToLong(CheckedListBox chlbx)
		{
			long result = 0;
			// A long has 64 bits, so only the first 64 items are counted and any further items are
			// ignored.
			for (int i = 0; i < Math.Min(64, chlbx.Items.Count); i++)
			{
				if (chlbx.GetItemChecked(i))
				{
					// The shift is done on a long; checking item 63 sets the sign bit, which makes
					// the stored value negative.
					result |= (((long)1) << i);
				}
			}
			return result;
		}

		/// <summary>
		/// Saves a report settings record made of four flag masks and a device type link, then
		/// refreshes the reports grid.
		/// </summary>
		private void AddOrUpdateReport(bool isNewRecord)
		{
			var tmp_Name = this.txbx_Report_Name.Text;
			var flags_Report_1Day = GetFlagsToLong(this.chlbx_Report_1Day);
			var flags_Report_1Month = GetFlagsToLong(this.chlbx_Report_1Month);
			var flags_Report_Daily = GetFlagsToLong(this.chlbx_Report_Daily);
			var flags_Report_Hourly = GetFlagsToLong(this.chlbx_Report_Hourly);
			
			// The device type Id falls back to 1 when the combo box has no list in its Tag or
			// nothing is selected.
			var devTypeID = (long)1;
			// Tag holds the entity list in the same order as the combo box items, so SelectedIndex
			// indexes straight into it.
			var dbDevTypes = this.cmbx_Report_DeviceType.Tag as List<DevTypes>;
			if (dbDevTypes != null && this.cmbx_Report_DeviceType.SelectedIndex >= 0)
			{
				devTypeID = dbDevTypes[this.cmbx_Report_DeviceType.SelectedIndex].Id;
			}

			ReportSettings updating = null;

			if (isNewRecord)
			{
				updating = new ReportSettings();
			}
			else
			{
				if (m_Reports_SelectedRow == null)
					return;
				var recordID = (long)m_Reports_SelectedRow.Cells[0].Value;
				updating = MyContext.LocalDB_Context_SQLite.Table_ReportSettings
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == recordID);
			}

			if (updating != null)
			{
				updating.ReportName = tmp_Name;
				updating.Report_1Day = flags_Report_1Day;
				updating.Report_1Month = flags_Report_1Month;
				updating.Report_Daily = flags_Report_Daily;
				updating.Report_Hourly = flags_Report_Hourly;
				updating.DevTypeID = devTypeID; 
				if (isNewRecord)
				{
					MyContext.LocalDB_Context_SQLite.Table_ReportSettings.Add(updating);
				}
				MyContext.LocalDB_Context_SQLite.SaveChanges();
			}

			this.RefreshTable_Reports();
		}

		/// <summary>
		/// Saves a device type together with the column name lists for its four report kinds.
		/// </summary>
		private void AddOrUpdateDevType(bool isNewRecord)
		{
			var tmp_Name = this.txbx_DevType_Name.Text;
			// Each line of the text box becomes one entry of a '|'-separated string; for example,
			// two lines "A" and "B" are stored as "A|B".
			var tmp_CNRep1Day = this.txbx_DevType_Rep1Day.Text.Replace(Environment.NewLine, "|");
			var tmp_CNRep1Month = this.txbx_DevType_Rep1Month.Text.Replace(Environment.NewLine, "|");
			var tmp_CNRepDaily = this.txbx_DevType_RepDaily.Text.Replace(Environment.NewLine, "|");
			var tmp_CNRepHourly = this.txbx_DevType_RepHourly.Text.Replace(Environment.NewLine, "|");

			DevTypes updating = null;

			if (isNewRecord)
			{
				updating = new DevTypes();
			}
			else
			{
				if (m_DevTypes_SelectedRow == null)
					return;
				var recordID = (long)m_DevTypes_SelectedRow.Cells[0].Value;
				updating = MyContext.LocalDB_Context_SQLite.Table_DevTypes
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == recordID);
			}

			if (updating != null)
			{
				updating.DevTypeName = tmp_Name;
				updating.ColNames_Rep1Day = tmp_CNRep1Day;
				updating.ColNames_Rep1Month = tmp_CNRep1Month;
				updating.ColNames_RepDaily = tmp_CNRepDaily;
				updating.ColNames_RepHourly = tmp_CNRepHourly;
				if (isNewRecord)
				{
					MyContext.LocalDB_Context_SQLite.Table_DevTypes.Add(updating);
				}
				MyContext.LocalDB_Context_SQLite.SaveChanges();
			}
		}


		/// <summary>
		/// Saves a device with its vendor number and four links, each taken from a combo box whose
		/// Tag holds the entity list.
		/// </summary>
		private void AddOrUpdateDevice(bool isNewRecord)
		{
			var tmp_VendNumber = this.txbx_Device_Name.Text;

			// Each of the four link Ids falls back to 1 when its combo box has no list or no
			// selection, the same rule as for the report's device type.
			var abonentID = (long)1;
			var dbAbonents = this.cmbx_Device_Abonent.Tag as List<Abonents>;
			if (dbAbonents != null && this.cmbx_Device_Abonent.SelectedIndex >= 0)
			{
				abonentID = dbAbonents[this.cmbx_Device_Abonent.SelectedIndex].Id;
			}
			
			var devTypesID = (long)1;
			var dbDevTypes = this.cmbx_Device_DeviceType.Tag as List<DevTypes>;
			if (dbDevTypes != null && this.cmbx_Device_DeviceType.SelectedIndex >= 0)
			{
				devTypesID = dbDevTypes[this.cmbx_Device_DeviceType.SelectedIndex].Id;
			}

			var objectsID = (long)1;
			var dbObjects = this.cmbx_Device_Object.Tag as List<Objects>;
			if (dbObjects != null && this.cmbx_Device_Object.SelectedIndex >= 0)
			{
				objectsID = dbObjects[this.cmbx_Device_Object.SelectedIndex].Id;
			}

			var reportsID = (long)1;
			var dbReports = this.cmbx_Device_Report.Tag as List<ReportSettings>;
			if (dbReports != null && this.cmbx_Device_Report.SelectedIndex >= 0)
			{
				reportsID = dbReports[this.cmbx_Device_Report.SelectedIndex].Id;
			}

			EntityDB_SettingsDB_SQLite.Devices updating = null;

			if (isNewRecord)
			{
				updating = new EntityDB_SettingsDB_SQLite.Devices();
			}
			else
			{
				if (m_Devices_SelectedRow == null)
					return;
				var recordID = (long)m_Devices_SelectedRow.Cells[0].Value;
				updating = MyContext.LocalDB_Context_SQLite.Table_Devices
					.DefaultIfEmpty(null).FirstOrDefault(x => x.Id == recordID);
			}

			if (updating != null)
			{
				updating.DevVendorNumber = tmp_VendNumber;
				updating.AbonentID = abonentID;
				updating.DevTypeID = devTypesID;
				updating.ObjectID = objectsID;
				updating.ReportSettingsID = reportsID;
				if (isNewRecord)
				{
					MyContext.LocalDB_Context_SQLite.Table_Devices.Add(updating);
				}
				MyContext.LocalDB_Context_SQLite.SaveChanges();
			}

			this.RefreshTable_Devices();
		}

		/// <summary>
		/// Проверяет присутствуют ли данный адрес в БД - если нет, добавляет. Возвращает строки из БД с данным адресом
		/// </summary>
		private void CheckAndInsertNewAddressPart(string savingCountry, string savingRegion, string savingCity, string savingDistrict, string savingStreet,
			out Countries loc_dbCountry, out Regions loc_dbRegion, out Cities loc_dbCity, out Districts loc_dbDistrict, out Streets loc_dbStreet)
		{
			{
				// The out values start as null, and they stay null when the context is null.
				loc_dbCountry = null;
				loc_dbRegion = null;
				loc_dbCity = null;
				loc_dbDistrict = null;
				loc_dbStreet = null;
			}
			{
				if (MyContext.LocalDB_Context_SQLite != null)
				{
					var needToSave = false;
					
					// Each part is matched by exact name on its own, with no check against the
					// parts above it, so every address that uses a name shares one row.
					var dbCountry = MyContext.LocalDB_Context_SQLite.Table_Countries
						.DefaultIfEmpty(null).FirstOrDefault(x => x.CountryName == savingCountry);
					if (dbCountry == null)
					{
						// A missing part is added with the given name and 0 as its second
						// constructor argument; the entity that Add returns is the one handed back
						// to the caller.
						loc_dbCountry = MyContext.LocalDB_Context_SQLite.Table_Countries.Add(new Countries(savingCountry, 0));
						needToSave = true;
					}
					else
						loc_dbCountry = dbCountry;
					
					var dbRegion = MyContext.LocalDB_Context_SQLite.Table_Regions
						.DefaultIfEmpty(null).FirstOrDefault(x => x.RegionName == savingRegion);
					if (dbRegion == null)
					{
						loc_dbRegion = MyContext.LocalDB_Context_SQLite.Table_Regions.Add(new Regions(savingRegion, 0));
						needToSave = true;
					}
					else
						loc_dbRegion = dbRegion;
					
					var dbCity = MyContext.LocalDB_Context_SQLite.Table_Cities
						.DefaultIfEmpty(null).FirstOrDefault(x => x.CityName == savingCity);
					if (dbCity == null)
					{
						loc_dbCity = MyContext.LocalDB_Context_SQLite.Table_Cities.Add(new Cities(savingCity, 0));
						needToSave = true;
					}
					else
						loc_dbCity = dbCity;
					
					var dbDistrict = MyContext.LocalDB_Context_SQLite.Table_Districts
						.DefaultIfEmpty(null).FirstOrDefault(x => x.DistrictName == savingDistrict);
					if (dbDistrict == null)
					{
						loc_dbDistrict = MyContext.LocalDB_Context_SQLite.Table_Districts.Add(new Districts(savingDistrict, 0));
						needToSave = true;
					}
					else
						loc_dbDistrict = dbDistrict;
					
					var dbStreet = MyContext.LocalDB_Context_SQLite.Table_Streets
						.DefaultIfEmpty(null).FirstOrDefault(x => x.StreetName == savingStreet);
					if (dbStreet == null)
					{
						loc_dbStreet = MyContext.LocalDB_Context_SQLite.Table_Streets.Add(new Streets(savingStreet, 0));
						needToSave = true;
					}
					else
						loc_dbStreet = dbStreet;

					// All new parts are written in one SaveChanges. The address combo boxes are
					// then reloaded so that new names show up in their lists; when every part
					// already exists, nothing is saved or reloaded.
					if (needToSave)
					{
						MyContext.LocalDB_Context_SQLite.SaveChanges();

						this.Refresh_AddressComboBoxes(MyContext.LocalDB_Context_SQLite);
					}
				}
			}
		}

		#endregion
	}
}
