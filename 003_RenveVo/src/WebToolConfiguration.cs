using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Collections;
using RenveVo.Properties;
using GarriTec;
using GarriTec.Data.UnitEngine;

namespace RenveVo
{
    public class WebToolConfiguration : IToolConfig
    {
        #region Fields

        private Type _endPointType;
        private AvailableUnitSystem _currentUnitSystem;
        private int _defaultDeviceIndex;
        private int _recordingLength;
        private int _recordingTickStep;
        private double _recordingPlayBackSpeed;

        private int _cacheSleepTime;
        private int _cacheNumThreads;
        private int _cacheNumItemsToLoad;
        private SuperOptions _superOptions;
        private string _printerDeviceInfo;
        private Dictionary<DataBaseType, SecureString> _dataBasePaths;
        private Dictionary<DataBaseType, SecureString> _connectionStrings;
        private Boolean _updatesPending;

        #endregion

        #region Properties

        public Type EndPointType
        {
            get { return _endPointType; }
        }

        public int DefaultDeviceIndex
        {
            get { return _defaultDeviceIndex; }
        }

        public AvailableUnitSystem CurrentUnitSystem
        {
            get { return _currentUnitSystem; }
            set { _currentUnitSystem = value; }
        }

        public int RecordingLength
        {
            get { return _recordingLength; }
            set { _recordingLength = value; }
        }

        public int RecordingTickStep
        {
            get { return _recordingTickStep; }
            set { _recordingTickStep = value; }
        }

        public double RecordingPlayBackSpeed
        {
            get { return _recordingPlayBackSpeed; }
            set { _recordingPlayBackSpeed = value; }
        }

        public int DataRequestDefInterval
        {
            get { return Settings.Default.DataRequestDefInterval; }
            set { Settings.Default.DataRequestDefInterval = value; }
        }

        public int CacheSleepTime
        {
            get { return _cacheSleepTime; }
            set { _cacheSleepTime = value; }
        }

        public int CacheNumThreads
        {
            get { return _cacheNumThreads; }
            set { _cacheNumThreads = value; }
        }

        public int CacheNumItemsToLoad
        {
            get { return _cacheNumItemsToLoad; }
            set { _cacheNumItemsToLoad = value; }
        }

        public SuperOptions SuperOptions
        {
            get { return _superOptions; }
            set { _superOptions = value; }
        }

        public Dictionary<DataBaseType, SecureString> DatabaseConnectionStrings
        {
            get { return _connectionStrings; }
        }

        public string ServerCalibrationURL { get { return Settings.Default.ServerCalibrationURL; } }

        public string PrinterDeviceInfo
        {
            get { return _printerDeviceInfo; }
            set { _printerDeviceInfo = value; }
        }

        public string UserDataPath
        {
            // This is per-user, under local application data. UserSharedDataPath below is
            // machine-wide and shared by all accounts.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"FentanexMotors","DiagnosticTool"); }
        }

        /// <summary>
        /// Path for all users.
        /// </summary>
        public String UserSharedDataPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FentanexMotors", "DiagnosticTool"); }
        }

        public string UserSaveDataPath
        {
            get { return Path.Combine(UserDataPath, "Data"); }
        }

        public string UserReportsPath
        {
            get { return Path.Combine(UserDataPath, "Reports"); }
        }

        public string UserLastReportPath
        {
            get { return Path.Combine(UserReportsPath, "Last"); }
        }

        public string UserPendingReportPath
        {
            get { return Path.Combine(UserReportsPath, "Pending"); }
        }

        public String UserUpdatesPath
        {
            get { return Path.Combine(UserSharedDataPath, "Updates"); }
        }

        public String SecureSettingsPath
        {
            // This sits in the shared folder, so every account on the machine uses the same file.
            get { return Path.Combine(UserSharedDataPath, "_120481"); }
        }

        public ReadOnlyDictionary<DataBaseType, SecureString> DatabasePaths
        {
            // Wraps the dictionary current at the time of the call. A later Refresh replaces the
            // field, so a wrapper taken earlier keeps the old paths.
            get { return new ReadOnlyDictionary<DataBaseType, SecureString>(_dataBasePaths); }
        }

        public string TempPath { get; private set; }

        public Boolean UpdatesPending
        {
            get { return _updatesPending; }
            set { _updatesPending = value; }
        }

        public string UpdateManifestFile
        {
            // Gives the same result as Path.Combine(UserUpdatesPath, "manifest.xml") here, because
            // UserUpdatesPath never ends with a separator.
            get { return UserUpdatesPath + Path.DirectorySeparatorChar + "manifest.xml"; }
        }

        public string DataGroupFile
        {
            get { return Path.Combine(this.UserSaveDataPath, "DataGroups.xml"); }
        }

        /// <summary>
        /// Boolean field that determines if we are using the base datasource in the config file or if we have overridden this value.
        /// </summary>
        public Boolean DatabaseOverridden { get; set; }

        public String CSVDelimiter { get; set; }

        public Boolean CSVIgnoreFirstLine { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the <see cref="WebToolConfiguration"/> class.
        /// </summary>
        public WebToolConfiguration(IDictionary<string, string> superOptions)
        {
            // setup vars
            this._endPointType = Type.GetType(Settings.Default.DeviceType);
            this._defaultDeviceIndex = Settings.Default.DefaultDeviceIndex;
            this._recordingLength = Settings.Default.RecordingLength;
            this._recordingPlayBackSpeed = Settings.Default.RecordingPlayBackSpeed;
            this._recordingTickStep = Settings.Default.RecordingTickStep;

            // This must exist before the next statement writes the base connection string into it
            // through the property.
            this._connectionStrings = new Dictionary<DataBaseType, SecureString>();

            // copy the basic connection string
            this.DatabaseConnectionStrings[DataBaseType.WebTool] = Settings.Default.WebToolConnectionString.ToSecureString();
            // Set override to false; this will be set when enable/disable override is selected in File->Settings 
            this.DatabaseOverridden = false;
            // Every instance starts in metric units, whatever was chosen in an earlier session.
            this.CurrentUnitSystem = AvailableUnitSystem.Metric;

            this.CacheNumThreads = Settings.Default.CacheNumThreads;
            this.CacheSleepTime = Settings.Default.CacheSleepTime;
            this.CacheNumItemsToLoad = Settings.Default.CacheNumItemsToLoad;

            this.PrinterDeviceInfo = Settings.Default.PrintDeviceInfo;
            // Each instance gets its own random folder under the system temp path. It is not
            // created until InitUserPaths runs.
            this.TempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            this.CSVDelimiter = Settings.Default.CSVDelimiter;
            this.CSVIgnoreFirstLine = Settings.Default.CSVIgnoreFirstLine;

            // See if we have some super options
            this._superOptions = superOptions != null ? new SuperOptions(superOptions) : null;

            // don't do this while in design time
            if (!Program.IsDesignTime)
            {
                // setup folders, databases etc
                Refresh();

                // look if there is a data source argument
                Program.CommandLineArguments.ContainsKey(Program.CommandLineArgument.DataSource);
            }

            // next get the decrypted database info and replace into the connection strings for the databases
            try
            {
                using (BitLocker vault = BitLocker.Open(Resources.img, BitLocker.OpenOption.None))
                {
                     // ASCII decoding turns any byte above 127 into '?', so the stored value must be
                     // plain ASCII for the password to survive.
                     string password = Encoding.ASCII.GetString(vault.ReadValue(BitLocker.Slot.MDB_Password));

                    // Iterates over a copy because the loop body writes back into the same dictionary,
                    // and changing a Dictionary while enumerating it throws InvalidOperationException.
                    foreach (KeyValuePair<DataBaseType, SecureString> kvp in new Dictionary<DataBaseType, SecureString>(this.DatabaseConnectionStrings))
                    {
                        string connectionTemplate = kvp.Value.ToClrString();
                        // Appends the password to each entry. For example, "Data
                        // Source=C:\db\parts.mdb" becomes "Data Source=C:\db\parts.mdb;Jet
                        // OLEDB:Database Password=" followed by the password. This runs only in the
                        // constructor, so each entry gets the suffix once.
                        this.DatabaseConnectionStrings[kvp.Key] = (connectionTemplate + ";Jet OLEDB:Database Password=" + password).ToSecureString();
                        connectionTemplate = null;
                    }
                    GC.Collect();
                }
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Failed to read the database passwords.", ex);
            }
        }

        #endregion

        #region Methods

        public void Refresh()
        {
            // Any failure is logged and swallowed. Callers get no signal, and later steps in the
            // block are skipped after the first error.
            try
            {
                // get the user paths
                this.InitUserPaths();

                // look for the update manifest to get the location of the database
                this._updatesPending = File.Exists(this.UpdateManifestFile);
                // The resource is written only when the file is missing, so an existing file,
                // edited or not, is never overwritten.
                if (!File.Exists(this.SecureSettingsPath))
                {
                    Byte[] data = Resources._120481;
                    using (var output = new FileStream(this.SecureSettingsPath, FileMode.Create))
                    {
                        output.Write(data, 0, data.Length);
                    }
                }
 
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Error refreshing configuration.", ex);
            }
        }

        /// <summary>
        /// Method for updated the database path in the database connection string
        /// </summary>
        /// <param name="connectionString">The database connection string</param>
        /// <param name="newPath">String containing the database path</param>
        /// <returns>updated iteration of the supplied connection string.</returns>
        public SecureString UpdateDatabasePath(SecureString connectionString, SecureString newPath)
        {
            // first get the source of the connection string
            string clrConnectionString = connectionString.ToClrString();
            string clrNewPath = newPath.ToClrString();
            SecureString source;
            // See if the newpath is a full path or just the database name
            try
            {
                // check if this is a full path
                if (clrNewPath.Contains(Path.DirectorySeparatorChar))
                {
                    // Only the text of the current data source is read here. The replacement
                    // itself happens on the plain string.
                    source = Utility.GetSourceFromConnectionString(connectionString);

                    // Replace the db path of the newpath
                    return clrConnectionString.Replace(source.ToClrString(), clrNewPath).ToSecureString();
                }
                else // not a full path
                {
                    // Gather the current database name in the connectionstring
                    string currentDb = clrConnectionString.Substring(0, clrConnectionString.IndexOf(".mdb") + 4);
                    // remove everything before the database name in the path
                    currentDb = currentDb.Substring(currentDb.LastIndexOf("\\") + 1);
                    // Replace the name with the new name
                    return clrConnectionString.Replace(currentDb, clrNewPath).ToSecureString();
                }
            }
            finally
            {
                // just in case clear strings
                clrConnectionString = null;
                clrNewPath = null;
            }
        }

        /// <summary>
        /// Method for setting up the user paths in which we will use for saving and loading data.
        /// </summary>
        public void InitUserPaths(UserPaths path)
        {
            // main paths
            if ((path & UserPaths.ConfigDependent) == UserPaths.ConfigDependent)
            {
                CreatePath(this.UserDataPath);
                CreatePath(this.UserReportsPath);
                CreatePath(this.UserLastReportPath);
                CreatePath(this.UserPendingReportPath);
            }

            // shared paths
            CreatePath(this.UserSharedDataPath);
            // Directory.CreateDirectory also makes missing parent folders, so each call works
            // regardless of order.
            CreatePath(this.UserUpdatesPath);
            // calibration
            CreatePath(this.UserSharedDataPath + Path.DirectorySeparatorChar + Settings.Default.CalibrationPath);
            // nested paths
            CreatePath(this.UserSaveDataPath);

            // non user paths
            CreatePath(this.TempPath);
        }

        /// <summary>
        /// Method for creating a path if it does not exist.
        /// </summary>
        private bool CreatePath(string path)
        {
            bool created = false;
            // A file sitting at the path also counts as present, so no folder is made there and
            // the method returns false.
            if (!Directory.Exists(path) && !File.Exists(path))
            {
                Program.Log.Debug("Path does not exist. Attempting to create:" + path);
                try
                {
                    Directory.CreateDirectory(path);
                    created = true;
                    Program.Log.Debug("Successfully created path: " + path);
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Failed to create path: " + path,ex);
                }
            }
            // The result is true only when this call made the folder. It is false both when the
            // folder already existed and when creation failed.
            return created;
        }

        /// <summary>
        /// Method for ensuring all the required user paths exists.
        /// </summary>
        private void InitUserPaths()
        {
            // ConfigDependent includes the per-user report folders as well as the shared ones.
            InitUserPaths(UserPaths.ConfigDependent);
            // database paths
            this._dataBasePaths = new Dictionary<DataBaseType, SecureString>
                              {
                                  {DataBaseType.WebTool,(Path.GetTempPath() + Path.GetRandomFileName()).ToSecureString()}
                              };
        }

        #endregion
    }
}
