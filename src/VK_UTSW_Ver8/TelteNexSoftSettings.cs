/*
 * Keeps the program's user settings in one serializable object and stores it as a
 * Deflate-compressed BinaryFormatter image in a per-user file under the roaming application data
 * folder, optionally in a subfolder per program sub-type. Loading opens that file, decompresses it
 * and deserializes it through a binder that admits only the listed types; any failure gives null.
 * Saving serializes into memory first and writes the file only when no earlier hash is given or
 * the SHA-1 of the new bytes differs from it. Some values are held in nested settings objects, and
 * their properties only forward to them.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using GALDELIX;
using GALDELIX.Forms;

namespace VK_UTSW_Ver8
{
#region Кэш/Настройки программы

    /// <summary>
    /// Only fields are stored, so a new field whose type is missing from SettingsBinder's list
    /// makes every later load refuse the file and return null.
    /// </summary>
    [Serializable]
    internal class TelteNexSoftSettings
    {
        /// <summary>
        /// These initial values apply only to a fresh instance; a loaded instance takes every field
        /// from the file, since BinaryFormatter runs no constructors or field initializers.
        /// </summary>
        public bool ConnectToLastDeviceAfterLoading = true;
        public bool ShowSelectApplicableDialog = true;
        public bool LoadAdditionalSerialPortsInfo = true;
        public GALDELIX.DataIO.SoftwareApplicationEnum LastApplicable = GALDELIX.DataIO.SoftwareApplicationEnum.CommercialUser;
        public GALDELIX.DataIO.AvailableDevicesFamiliesEnum UsedDevicesFamily = GALDELIX.DataIO.AvailableDevicesFamiliesEnum.Group_UFG;
        public GALDELIX.DataIO.SlaveDeviceConnectionInfo LastUfgDeviceConnectionInfo2;
        public string Last_UsedPrinterStr;
        public bool Last_CSDModemOutgoingCall = true;
        public string Last_AddedDeviceName;
        public bool Last_TCPServerMode;

        /// <summary>
        /// Forwards to s_ParamsView, so the value is saved and loaded as part of that nested object
        /// rather than as its own field.
        /// </summary>
        public PasswordCacheModeEnum PasswordCacheMode { get { return s_ParamsView.PasswordCacheMode; } set { s_ParamsView.PasswordCacheMode = value; } }

        public GALDELIX.Forms.ProgramFormsSkin FormsSkinSettings = new GALDELIX.Forms.ProgramFormsSkin();
        public bool FormsSkinSettingsEnabled;
        public GALDELIX.Forms.DataRegistratorSettings RegistratorSettings = new GALDELIX.Forms.DataRegistratorSettings();

        public string LastSWVersion;
        private static string GetMyAssemblyVersion() { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3); }

        public string CurrentSWVersion { get { return GetMyAssemblyVersion(); } }
        public System.Collections.Generic.List<string> Last_EndPointsList = new System.Collections.Generic.List<string>();
        public bool Last_ConnectionsList_ShowGroups;
        public string Last_ConnectionsList_View = "Details";
        public bool AutoUpdateSpecialControls_Enabled = true;
        private double m_MaxVisualFlowSpeed;
        public double MaxVisualFlowSpeed
        {
            // A stored value at or below 1 is raised to 1 and kept, so a stored 0.5 reads as 1.
            get { if (m_MaxVisualFlowSpeed <= 1) m_MaxVisualFlowSpeed = 1; return m_MaxVisualFlowSpeed; }
            // A value of zero or below is replaced by 30, so setting -3 stores 30 and setting 0.5
            // stores 0.5.
            internal set { m_MaxVisualFlowSpeed = value > 0 ? value : 30; }
        }
        public const int MaxLastEndPoints = 10;
        public const int MaxLastDeviceConnections = 20;
        public int NoAnswersForYellowState;
        public AsyncATModem.ModemConnectionInfo ModemConnectionInfo;

        public object FormSettings_ViewDataArch;
        public System.Collections.Generic.List<GALDELIX.DataIO.SlaveDeviceConnectionInfo> LastUfgDeviceConnectionsInfo2 = new System.Collections.Generic.List<GALDELIX.DataIO.SlaveDeviceConnectionInfo>();

        public DeviceParametersViewSettings s_ParamsView = new GALDELIX.Forms.DeviceParametersViewSettings();
        public TrendsSettings s_TrendsSettings = new GALDELIX.Forms.TrendsSettings();

        public string MySerialNumber = "02.1609.33984.262.30427";
        public string RemoteServerIP_1 = "10.10.20.223";
        public int RemoteServerPort_1 = 6969;
        public string RemoteServerName_1 = "SRV-UPDATE.vendor.example";
        public string ClientPorts = "6969-6979";

        public bool TcpGateway_Autostart;
        public string TcpGateway_LastInterfaceStr;
        public int TcpGateway_LastPort;
        public int Window_Bridge_X;
        public int Window_Bridge_Y;
        public string DryCalibration_LastCalculator;
        public System.Collections.Generic.SortedList<GasPropsCalcs.GasMixComponentsEnum_VK, double> DryCalibration_LastGasMixProps;
        internal string _HostName_QRCode = "203.0.113.10";
        /// <summary>
        /// Both getter and setter replace a null, empty or whitespace host with the built-in
        /// default, so the getter never returns a blank name.
        /// </summary>
        public string HostName_QRCode { get { return !String.IsNullOrWhiteSpace(_HostName_QRCode) ? _HostName_QRCode : "203.0.113.10"; } set { _HostName_QRCode = String.IsNullOrWhiteSpace(value) ? "203.0.113.10" : value; } }

        public int LocaleID;

        internal static string GetMySerializedDataPath(String swSubTypeUId) // '...\AppData\Roaming\XGViewer'
        {
           string swDataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // A null or empty sub-type id uses the shared base folder; any other id gets its own
            // subfolder, so each sub-type keeps a separate settings file.
            if (String.IsNullOrEmpty(swSubTypeUId))
                return Path.Combine(swDataPath, "XGViewer");
            else
                return Path.Combine(swDataPath, "XGViewer", swSubTypeUId);
        }

        internal static string GetMySerializedDataFullFileName(String swSubTypeUId) // '...\AppData\Roaming\XGViewer\xFGCymeNoSettings.xfgbin'
        {
            return Path.Combine(GetMySerializedDataPath(swSubTypeUId),
                "xFGCymeNoSettings.xfgbin");
        }

        internal System.Drawing.Size LastMainFormSize;
        internal System.Drawing.Point LastLocation;

        internal bool AutoUpdateHearedEnabled;
        internal int AutoUpdateHeared_MS;
        internal bool ShowLeftPanel;
        internal String LastPrinterName = null;

        /// <summary>
        /// Returns null on success or when nothing needs writing, and otherwise the message of the
        /// exception that stopped the save; oldSettingsHashCode is compared against the uppercase
        /// hex SHA-1 of the compressed bytes.
        /// </summary>
        internal String SaveToRegistryOrFile(String _swSubTypeUId, String oldSettingsHashCode)
        {
            String errStr = null;
            FileStream fStream = null;
            System.IO.Compression.DeflateStream deflateStream = null;
            try
            {
                // The image is built in memory so it can be hashed before anything on disk is
                // touched.
                System.IO.MemoryStream mStream = new System.IO.MemoryStream();

                deflateStream = new System.IO.Compression.DeflateStream(mStream,
                    System.IO.Compression.CompressionMode.Compress, false);

                // Stamped before serializing, so the file records the version that wrote it, and a
                // save from a new version always hashes differently.
                LastSWVersion = GetMyAssemblyVersion();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(deflateStream, this);
                // Closing the Deflate stream writes the final compressed block and also closes
                // mStream (leaveOpen is false); ToArray still works on a closed MemoryStream.
                deflateStream.Flush(); deflateStream.Close();

                byte[] curSettingsBytes = mStream.ToArray();
                bool saveSettings = true;
                if (!String.IsNullOrEmpty(oldSettingsHashCode))
                {
                    // Hex of the 20-byte hash without dashes gives 40 uppercase characters; bytes
                    // 0x0a, 0xff would begin "0AFF".
                    String curSettingsHashStr = BitConverter.ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(curSettingsBytes)).Replace("-", string.Empty).ToUpper();
                    // Matching hashes mean the settings have not changed, so the file is left as
                    // it is.
                    saveSettings = (curSettingsHashStr != oldSettingsHashCode);
                }
                if (saveSettings)
                {
                    // The folder is created on first save; if it still does not exist, fStream
                    // stays null and nothing is written.
                    String filePath = GetMySerializedDataPath(_swSubTypeUId);
                    if (!System.IO.Directory.Exists(filePath))
                    {
                        System.IO.Directory.CreateDirectory(filePath);
                    }
                    if (System.IO.Directory.Exists(filePath))
                    {
                        fStream = System.IO.File.OpenWrite(GetMySerializedDataFullFileName(_swSubTypeUId));
                    }
                    if (fStream != null)
                    {
                        fStream.Write(curSettingsBytes, 0, curSettingsBytes.Length);
                        fStream.Flush();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in serializing, hashing or writing is reported to the caller as text
                // instead of being thrown.
                errStr = e.Message;
            }
            finally
            {
                // Runs on success and on failure, so the file handle is released in both cases.
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
            return errStr;
        }

        /// <summary>
        /// Returns null when the file is missing, unreadable, corrupt, of another root type, or
        /// names a type outside SettingsBinder's list; settingsHashCode is set to null and is not
        /// assigned anywhere else here.
        /// </summary>
        internal static TelteNexSoftSettings LoadFromRegistryOrFile(String swSubTypeUId, out String settingsHashCode)
        {
            TelteNexSoftSettings settings = null;
            FileStream fStream = null;
            System.IO.Compression.DeflateStream deflateStream = null;
            settingsHashCode = null;
            try
            {
                String settingsFullFileName = GetMySerializedDataFullFileName(swSubTypeUId);
                if (System.IO.File.Exists(settingsFullFileName))
                {
                    fStream = System.IO.File.OpenRead(settingsFullFileName);
                }

                // With no file, the method falls through and returns null, and the caller must
                // build fresh settings.
                if (fStream != null)
                {
                    deflateStream = new System.IO.Compression.DeflateStream(fStream,
                        System.IO.Compression.CompressionMode.Decompress, false);

                    BinaryFormatter bf = new BinaryFormatter();
                    // The binder is asked for every type named in the stream before that type is
                    // used.
                    bf.Binder = new SettingsBinder();
                    // The "as" cast gives null instead of throwing if the root object is of
                    // another type.
                    settings = bf.Deserialize(deflateStream) as TelteNexSoftSettings;
                    // Cleared after closing so the finally block does not close it a second time.
                    deflateStream.Close(); deflateStream = null;
                }
            }
            catch (Exception)
            {
                // Every exception, including a binder refusal, ends as null.
                settings = null;
            }
            finally
            {
                // Closing the Deflate stream also closes fStream, because it was created with
                // leaveOpen false; if fStream opened but the Deflate stream was never created, it
                // is not closed here.
                if (deflateStream != null)
                {
                    deflateStream.Close();
                }
            }
            return settings;
        }

        /// <summary>
        /// Lets the settings file name only the types these settings hold: the classes stored in
        /// them, their field types (the formatter may bind declared field types too, such as the
        /// List's array) and the view container kept in FormSettings_ViewDataArch. A file naming
        /// any other type is refused, and loading gives null.
        /// </summary>
        private sealed class SettingsBinder : SerializationBinder
        {
            /// <summary>
            /// Exact types only: a type's subclass is refused unless it is listed itself.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<Type> s_AllowedTypes = new System.Collections.Generic.HashSet<Type>
            {
                typeof(TelteNexSoftSettings),
                typeof(GALDELIX.DataIO.SoftwareApplicationEnum),
                typeof(GALDELIX.DataIO.AvailableDevicesFamiliesEnum),
                typeof(GALDELIX.DataIO.SlaveDeviceConnectionInfo),
                typeof(GALDELIX.DataIO.SlaveDeviceConnectionInfo[]),
                typeof(System.Collections.Generic.List<GALDELIX.DataIO.SlaveDeviceConnectionInfo>),
                typeof(GALDELIX.DataIO.LinkChannelSettingsA),
                typeof(GALDELIX.DataIO.LinkChannelSettings_SerialPort),
                typeof(GALDELIX.DataIO.LinkChannelSettings_INET_TCP),
                typeof(GALDELIX.DataIO.LinkChannelSettings_GSMModem),
                typeof(GALDELIX.DataIO.IOChannelType),
                typeof(ProgramFormsSkin),
                typeof(DataRegistratorSettings),
                typeof(DataRegistratorSettings.RegistrationModes),
                typeof(DataRegistratorSettings.RunModes),
                typeof(DeviceParametersViewSettings),
                typeof(PasswordCacheModeEnum),
                typeof(TrendsSettings),
                typeof(AsyncATModem.ModemConnectionInfo),
                typeof(UserControl_ViewDataArch.UserControlSettingsContainer),
                typeof(System.Collections.Generic.SortedList<GasPropsCalcs.GasMixComponentsEnum_VK, double>),
                typeof(System.Collections.Generic.List<string>),
                typeof(Guid),
                typeof(ushort?),
                typeof(bool?),
                typeof(DateTime?),
                typeof(Color),
                typeof(Point),
                typeof(Size),
                typeof(System.IO.Ports.Parity),
                typeof(System.IO.Ports.StopBits),
                typeof(System.IO.Ports.Handshake),
                typeof(System.Net.IPAddress),
                typeof(System.Net.Sockets.AddressFamily),
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // GetType is called with throwOnError false, so an unknown type or assembly gives
                // null instead of an exception.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                // An unknown type and one that is not listed are treated alike, and both end the
                // load.
                if (type == null || !s_AllowedTypes.Contains(type))
                {
                    throw new SerializationException("The settings file names a type that settings do not hold: " + typeName);
                }
                return type;
            }
        }
    }

#endregion // Кэш/Настройки программы
}
