/*
 * Registers a reporting device in the local SQLite database the first time it is seen.
 * CheckDevicePresenceInDB works on the shared static context, which stays null until the DB worker
 * stage sets it; while it is null the method does nothing. It first makes sure a device type row
 * exists for the device's short name, creating one with column name lists taken from the device's
 * day and hour archives. It then makes sure a device row exists for the serial number under that
 * type, linked to the default abonent, object and report settings. Any exception ends the call
 * without being passed on.
 */
using System.Linq;

namespace Databases
{
    internal class MyContext
    {
        /// <summary>
        /// Shared by every caller; null means the local database is not available.
        /// </summary>
        internal static EntityDB_SettingsDB_SQLite LocalDB_Context_SQLite;

        internal static void CheckDevicePresenceInDB(GALDELIX.DataIO.HPTask_DeviceReport reportDeviceInfoTask)
        {
            try
            {
                GALDELIX.DataIO.SlaveDevice_v3 deviceSource = reportDeviceInfoTask.TaskSource;
                GALDELIX.DataIO.IHasArchivesAndReports_v3 deviceWithRep = deviceSource as GALDELIX.DataIO.IHasArchivesAndReports_v3;

                // НАПОЛНЕНИЕ ТАБЛИЦ В ЛОКАЛЬНОЙ БАЗЕ ДАННЫХ SQLite:
                if (LocalDB_Context_SQLite != null) // -- все операции отменяем, если нет доступа к локальной БД SQLite.
                {
                    string devTypeName = deviceSource.DeviceShortName; // -- короткий код устройств

                    // проверяем список типов устройств:
                    var devType = LocalDB_Context_SQLite.Table_DevTypes.DefaultIfEmpty(null).FirstOrDefault(x => x.DevTypeName == devTypeName);
                    if (devType == null)
                    {
                        // ADD DEFAULT DATA FOR DeviceType

                        object dbLinqID;

                        // Создаем список имен колонок архива Day для соотв. устройства:
                        System.Collections.Generic.IList<GALDELIX.DataIO.ASlaveVariable> varListDay = deviceWithRep.GetVariablesForArchiveRecord(GALDELIX.DataIO.ArchiveTypeEnum.Day, out dbLinqID);

                        // Создаем список имен колонок архива Hour для соотв. устройства:
                        System.Collections.Generic.IList<GALDELIX.DataIO.ASlaveVariable> varListHour = deviceWithRep.GetVariablesForArchiveRecord(GALDELIX.DataIO.ArchiveTypeEnum.Hour, out dbLinqID);

                        devType = new EntityDB_SettingsDB_SQLite.DevTypes(deviceSource.DeviceShortName);

                        // Names are joined with '|', so variables A and B give "A|B". Rep1Day and
                        // RepHourly take the hour archive names; Rep1Month and RepDaily take the
                        // day archive names.
                        devType.ColNames_Rep1Day = string.Join("|", varListHour.Select(x => x.Name).ToArray());
                        devType.ColNames_Rep1Month = string.Join("|", varListDay.Select(x => x.Name).ToArray());
                        devType.ColNames_RepDaily = string.Join("|", varListDay.Select(x => x.Name).ToArray());
                        devType.ColNames_RepHourly = string.Join("|", varListHour.Select(x => x.Name).ToArray());

                        LocalDB_Context_SQLite.Table_DevTypes.Add(devType);
                        LocalDB_Context_SQLite.SaveChanges();

                        // Reads the saved row back by name, so devType refers to the stored entry
                        // whose Id is used for the device below.
                        devType = LocalDB_Context_SQLite.Table_DevTypes.DefaultIfEmpty(null).FirstOrDefault(x => x.DevTypeName == devTypeName);
                    }

                    if (devType != null)
                    {
                        string serNum = reportDeviceInfoTask.DeviceSerialNum;
                        // Devices without a serial number are not recorded.
                        if (!string.IsNullOrWhiteSpace(serNum))
                        {
                            // A device is identified by serial number and type together, so the
                            // same serial under two types gives two rows.
                            var dev = LocalDB_Context_SQLite.Table_Devices.DefaultIfEmpty(null).FirstOrDefault(x => x.DevVendorNumber == serNum && x.DevTypeID == devType.Id);

                            if (dev == null) // NOT FOUND!
                            {
                                dev = new EntityDB_SettingsDB_SQLite.Devices();
                                dev.DevVendorNumber = serNum;
                                dev.AbonentID       = EntityDB_SettingsDB_SQLite.DefaultAbonent.Id;
                                dev.DevTypeID       = devType.Id;
                                dev.ObjectID        = EntityDB_SettingsDB_SQLite.DefaultObject.Id;
                                dev.ReportSettingsID= EntityDB_SettingsDB_SQLite.DefaultReport.Id;

                                LocalDB_Context_SQLite.Table_Devices.Add(dev);
                                LocalDB_Context_SQLite.SaveChanges();
                            }
                        }
                    }
                }

            }
            catch (System.Exception)
            {
            }
        }
    }
}
