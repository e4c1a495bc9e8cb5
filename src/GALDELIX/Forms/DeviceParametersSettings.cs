/*
 * Holds three serializable groups of settings: how the device parameter view behaves, how data
 * registration runs, and the trend plot window. Each class turns itself into a byte array with
 * PackToBytes and is rebuilt from one by its static UnpackConnectionInfo, both through
 * ObjectSerializator. The registration and trend settings also offer MakeClone, so a copy can be
 * edited while the original stays unchanged.
 */
using System;
using System.Windows.Forms;


namespace GALDELIX.Forms
{
    [Serializable]
    class DeviceParametersViewSettings
    {
        public float TableFontSize = 8;

        public bool ReadGroupAfterClick = true;
        public bool UseReadParamsAfterClick = true;
        public bool ClearVariablesValues_OnBeginRead = false;

        /// <summary>
        /// The default limits cached passwords to the current form.
        /// </summary>
        public PasswordCacheModeEnum PasswordCacheMode = PasswordCacheModeEnum.OnlyOnCurrentForm;

        public GALDELIX.DataIO.SoftwareApplicationEnum LastApplicable = GALDELIX.DataIO.SoftwareApplicationEnum.CommercialUser;

        internal byte[] PackToBytes()
        {
            return ObjectSerializator.SerializeToBytes(this);
        }
        /// <summary>
        /// Returns null when pack is null, and also when the deserialized object is not a
        /// DeviceParametersViewSettings, because the as cast yields null instead of throwing.
        /// </summary>
        internal static DeviceParametersViewSettings UnpackConnectionInfo(byte[] pack)
        {
            DeviceParametersViewSettings result = null;
            if (pack != null)
            {
                result = ObjectSerializator.DeserializeFromBytes(pack) as DeviceParametersViewSettings;
            }
            return result;
        }
    }
    [Serializable]
    class DataRegistratorSettings
    {
        /// <summary>
        /// The default length is ten minutes, given as hours, minutes, seconds.
        /// </summary>
        public TimeSpan RegDurationTime = new TimeSpan(0, 10, 0);
        public int UpdatePeriod_MSec = 5000;

        public TimeSpan StartDumpTime = new TimeSpan(0,0,0);
        /// <summary>
        /// The default is one minute, as hours, minutes, seconds.
        /// </summary>
        public TimeSpan TimeToStartDump = new TimeSpan(0, 1, 0);
        
        public enum RegistrationModes {InTable, InSingleFile, InDirectory};
        public enum RunModes { Manual, AfterWaitTime, AfterSystemTime };
        public RegistrationModes RegistrationMode = RegistrationModes.InTable;
        public RunModes RunMode = RunModes.Manual;

        public bool CompressFiles_Zip = false;
        public string DumpFileName = null;
        public string DumpDirectory = null;
        public char FileCellsSpacer = ';';

        public DataRegistratorSettings MakeClone()
        {
            // MemberwiseClone makes a shallow copy, but every field here is a value type, an enum
            // or an immutable string, so the copy can be changed without touching the original.
            DataRegistratorSettings res = this.MemberwiseClone() as DataRegistratorSettings;
            // An empty file name becomes null in the clone, so both missing and empty values reach
            // later code as null.
            res.DumpFileName = string.IsNullOrEmpty(this.DumpFileName) ? null : this.DumpFileName;
            res.DumpDirectory = string.IsNullOrEmpty(this.DumpDirectory) ? null : this.DumpDirectory;
            return res;
        }
        /// <summary>
        /// Starts from the InTable label, so InTable and any unlisted enum value both get the first
        /// string, and only the two file-based modes replace it.
        /// </summary>
        public string RegistrationModeTxt
        {
            get
            {
                string res = "Таблица";
                switch (this.RegistrationMode)
                {
                    case RegistrationModes.InSingleFile:
                        res = "Файл";
                        break;
                    case RegistrationModes.InDirectory:
                        res = "Каталог";
                        break;
                }
                return res;
            }
        }

        internal byte[] PackToBytes()
        {
            return ObjectSerializator.SerializeToBytes(this);
        }
        /// <summary>
        /// Returns null for a null pack or for any deserialized object that is not a
        /// DataRegistratorSettings.
        /// </summary>
        internal static DataRegistratorSettings UnpackConnectionInfo(byte[] pack)
        {
            DataRegistratorSettings result = null;
            if (pack != null)
            {
                result = ObjectSerializator.DeserializeFromBytes(pack) as DataRegistratorSettings;
            }
            return result;
        }
    }
    [Serializable]
    class TrendsSettings
    {
        public TimeSpan PlotsWindowTime = new TimeSpan(0, 10, 0);
        public int UpdatePeriod_MSec = 5000;

        /// <summary>
        /// A shallow copy is enough here because both fields are value types.
        /// </summary>
        public TrendsSettings MakeClone()
        {
            return this.MemberwiseClone() as TrendsSettings;
        }
        
        internal byte[] PackToBytes()
        {
            return ObjectSerializator.SerializeToBytes(this);
        }
        /// <summary>
        /// Gives null both for a null pack and for a wrong object type.
        /// </summary>
        internal static TrendsSettings UnpackConnectionInfo(byte[] pack)
        {
            TrendsSettings result = null;
            if (pack != null)
            {
                result = ObjectSerializator.DeserializeFromBytes(pack) as TrendsSettings;
            }
            return result;
        }
    }
}
