using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using GarriTec;
using GarriTec.Data;
using GarriTec.Ecus;
using PRIVIVAN.DNL2.Core.Data;
using RenveVo.DataEngine;
using RenveVo.Properties;
using RenveVo.Web.QuatazaFlashService;
using RenveVo.Web.QuatazaUpdateService;
using RenveVo.Web.QuatazaUploadService;

namespace RenveVo
{
    /// <summary>
    /// The tool: configuration, the ECU database, the log-in, the web services and the tool lock.
    /// The ECU services are in WebTool.Ecu.cs.
    /// </summary>
    public partial class WebTool : INotifyPropertyChanged, IToolState
    {
        #region Types

        public delegate void ToolLockedStateChangedDelegate(bool toolLocked);

        /// <summary>
        /// A navigation function: enabled for everyone, or only when the tool is unlocked.
        /// </summary>
        public class ToolFunction
        {
            public bool Enabled { get; set; }
            public bool UnlockedInEngMode { get; set; }
        }

        #endregion

        #region Fields

        private static readonly object _instanceLock = new object();
        private static WebTool _instance;
        private AppUpdater _updater;
        private IDataRequester _dataRequester;
        private bool _toolLocked = true;

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler DownloadingUpdates;
        public event EventHandler UpdatesPending;
        public event EventHandler UpdateError;
        public event ToolLockedStateChangedDelegate ToolLockedStateChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The one tool; created on first use, which throws when the configuration or the database is wrong.
        /// </summary>
        public static WebTool Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        try
                        {
                            new WebTool();
                        }
                        catch
                        {
                            // The constructor sets _instance first; a tool that failed is not kept.
                            _instance = null;
                            throw;
                        }
                    }
                    return _instance;
                }
            }
        }

        public WebToolConfiguration Configuration { get; private set; }
        IToolConfig IToolState.Configuration { get { return Configuration; } }
        public IToolData ToolData { get; private set; }
        public Ecu SelectedEcu { get; private set; }
        public DataCache Cache { get; private set; }
        public StandardReports Reports { get; private set; }
        public Authentication Authentication { get; private set; }
        public QuatazaFlashPortClient ReflashService { get; private set; }
        public UpdatePortClient UpdateService { get; private set; }
        public IDictionary<string, ToolFunction> ToolFunctions { get; private set; }

        /// <summary>
        /// Made on first use: AppUpdater's constructor reads WebTool.Instance.
        /// </summary>
        public AppUpdater Updater
        {
            get { return _updater ?? (_updater = new AppUpdater()); }
        }

        public IDataRequester DataRequester
        {
            get { return _dataRequester ?? (_dataRequester = new DataRequester<DataItemRecorder>(Engine)); }
        }

        /// <summary>
        /// The logged-in user's dealer id as text; "0" when nobody is logged in.
        /// </summary>
        public string DealerId
        {
            get { return Authentication.DealerId.ToString(); }
        }

        /// <summary>
        /// True while engineering functions are locked; each change raises ToolLockedStateChanged.
        /// </summary>
        public bool ToolLocked
        {
            get { return _toolLocked; }
            set
            {
                if (_toolLocked == value)
                    return;
                _toolLocked = value;
                if (ToolLockedStateChanged != null)
                    ToolLockedStateChanged(value);
            }
        }

        #endregion

        #region Constructor

        private WebTool()
        {
            _instance = this;
            Configuration = new WebToolConfiguration(null);
            Tool.Create(this, Configuration);
            ToolData = new ToolData<MDBDataStore>(Configuration.DatabaseConnectionStrings[DataBaseType.WebTool]);
            SelectedEcu = CreateEcu(ToolData.GetAllEcuDescriptors().First().Name);
            Cache = new DataCache();
            Reports = new StandardReports();
            Authentication = new Authentication();
            Authentication.LoginChanged += (sender, reason) => OnPropertyChanged("DealerId");
            ReflashService = new QuatazaFlashPortClient();
            UpdateService = new UpdatePortClient();
            ToolFunctions = new[] { "DataItems", "TroubleCodes", "EcuId", "Reflash", "SpecFunc", "Settings" }
                .ToDictionary(name => name, name => new ToolFunction { Enabled = true, UnlockedInEngMode = true });
        }

        #endregion

        #region Methods

        public Ecu CreateEcu(string name)
        {
            return new Ecu(ToolData.GetEcuDescriptor(name));
        }

        /// <summary>
        /// The local file of a calibration named by the flash service.
        /// </summary>
        public static string GetCalibrationFilePath(string name)
        {
            return Path.Combine(Instance.Configuration.UserSharedDataPath, Settings.Default.CalibrationPath, name);
        }

        /// <summary>
        /// Removes downloads that were interrupted (they end in ".partial").
        /// </summary>
        public void DeletePartialCalibrations()
        {
            try
            {
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(GetCalibrationFilePath("x")), "*.partial"))
                    File.Delete(file);
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Failed to delete partial calibrations.", ex);
            }
        }

        /// <summary>
        /// Saves the ECU ID report under the pending reports and sends every pending report to the
        /// upload service; a report that fails stays pending for the next time.
        /// </summary>
        public void CreateUploadReport()
        {
            ReportDefinition report = Reports["EcuIdReport"];
            report.DisableScreenOnRefresh = false;
            report.DisplayReportNameOnRefresh = false;
            string path = Path.Combine(Configuration.UserPendingReportPath, "EcuId-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".xml");
            using (FileStream stream = File.Create(path))
                ReportManager.SaveReport(report, stream);

            using (UploadPortClient upload = new UploadPortClient())
            {
                foreach (string file in Directory.GetFiles(Configuration.UserPendingReportPath, "*.xml"))
                {
                    try
                    {
                        if (upload.UploadReport(Path.GetFileName(file), Convert.ToBase64String(File.ReadAllBytes(file))) != 0)
                            throw new InvalidOperationException("The upload service refused the report.");
                        File.Copy(file, Path.Combine(Configuration.UserLastReportPath, Path.GetFileName(file)), true);
                        File.Delete(file);
                    }
                    catch (Exception ex)
                    {
                        Program.Log.ErrorException("Failed to upload report " + file, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the system proxy with the user's credentials for the web services.
        /// </summary>
        public void ConfigureWebProxy()
        {
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
            WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            BugReporter.ConfigureProxySettings(System.ServiceModel.HttpProxyCredentialType.Windows);
        }

        /// <summary>
        /// With check set, asks the update service for a newer version and downloads it, raising
        /// UpdatesPending when it is ready; otherwise applies the downloaded update.
        /// </summary>
        public void ServiceAutoUpdate(bool check, string updateCode, bool notify)
        {
            if (!check)
            {
                Updater.ApplyUpdates();
                return;
            }

            Updater.CheckForUpdates(updateCode, info =>
            {
                if (info.Error != null)
                {
                    OnEvent(UpdateError);
                    return;
                }
                if (!info.UpdateAvailable)
                    return;
                try
                {
                    OnEvent(DownloadingUpdates);
                    DownloadUpdate(info.Manifest);
                    Configuration.UpdatesPending = true;
                    Updater.RefreshManifest();
                    if (notify)
                        OnEvent(UpdatesPending);
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Failed to download the update.", ex);
                    OnEvent(UpdateError);
                }
            });
        }

        /// <summary>
        /// Disconnects and ends the program with the code, or starts it again.
        /// </summary>
        public void ShutdownApp(EXIT_CODE code, bool restart)
        {
            Disconnect();
            if (restart)
                Application.Restart();
            else
                Environment.Exit((int)code);
        }

        private void DownloadUpdate(string manifestUrl)
        {
            Directory.CreateDirectory(Configuration.UserUpdatesPath);
            using (WebClient client = new WebClient())
            {
                string manifest = Path.Combine(Configuration.UserUpdatesPath, "manifest.download");
                client.DownloadFile(manifestUrl, manifest);
                foreach (XElement file in XElement.Load(manifest).Descendants("file"))
                {
                    string source = (string)file.Attribute("src");
                    client.DownloadFile(source, Path.Combine(Configuration.UserUpdatesPath, source.Substring(source.LastIndexOf('/') + 1)));
                }
                File.Copy(manifest, Configuration.UpdateManifestFile, true);
                File.Delete(manifest);
            }
        }

        private void OnEvent(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
