namespace RenveVo
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml.Linq;

    using PRIVIVAN.DNL2.Core;

    #region app_updater

    /// <summary>
    /// Class used to check for and apply software updates using the web service and the
    /// updater application.
    /// </summary>
    public class AppUpdater
    {
        #region FIELDS

        /// <summary>
        /// Internal storage for the current manifest.
        /// </summary>
        private Manifest _currentManifest;

        /// <summary>
        /// The update check thread.
        /// </summary>
        private Thread _checkUpdateThread;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// Gets the current update manifest (if any).
        /// </summary>
        public Manifest CurrentManifest { get { return _currentManifest; } }

        /// <summary>
        /// Gets a value indicating whether an update is in progress.
        /// </summary>
        public bool UpdateInProgress { get; private set; }

        #endregion PROPERTIES

        /// <summary>
        /// This lock serializes starting a check thread with ApplyUpdates. The check itself runs
        /// outside it.
        /// </summary>
        private object _syncLock = new object();

        #region AppUpdater

        /// <summary>
        /// Initializes a new instance of the <see cref="AppUpdater"/> class.
        /// </summary>
        public AppUpdater()
        {
            UpdateInProgress = false;
            RefreshManifest();
        }

        #endregion AppUpdater

        #region Update Checks

        /// <summary>
        /// Checks for software updates in the background.
        /// </summary>
        /// <param name="resultsAvailable">A [Action&lt;AppUpdateInfo&gt;] to execute when the results are available. The results may indicate an update is available or
        /// not.</param>
        public void CheckForUpdates(string updateCode, Action<AppUpdateInfo> resultsAvailable)
        {
            // Check for updates in the background and return the results through the callback
            lock (_syncLock)
            {
                // A second call replaces this field while an earlier thread may still be running,
                // so AbortUpdateCheck reaches only the latest thread.
                _checkUpdateThread = new Thread(state =>
                {
                    try
                    {
                        WebTool tool = WebTool.Instance;
                        string versionString = GetVersionStringForUpdate();

                        Program.Log.Debug("Checking for application updates. Client: " + versionString + ", code=" + updateCode);
                        var data = tool.UpdateService.CheckVersion(versionString, updateCode);

                        AppUpdateInfo info = new AppUpdateInfo
                        {
                            UpdateAvailable = data.Available,
                            Message = data.Message
                        };

                        info.Options[AppUpdateInfo.InstallOptions.ForceInstall] = data.Force;
                        info.Options[AppUpdateInfo.InstallOptions.SilentInstall] = data.Silent;
                        // The message is flagged for display whenever it is not empty.
                        info.Options[AppUpdateInfo.InstallOptions.DisplayMessage] = data.Message.Length > 0;
                        info.Manifest = data.Manifest;

                        // The callback runs on the "Updater" thread, not the caller's thread. An
                        // aborted check never calls back.
                        resultsAvailable(info);
                    }
                    catch (ThreadAbortException)
                    {
                        // Do nothing here
                    }
                    catch (Exception ex)
                    {
                        // On error, the callback gets an info with Error set and every other field
                        // at its default: no update, all options false.
                        Program.Log.ErrorException("Error checking for updates.", ex);
                        AppUpdateInfo info = new AppUpdateInfo();
                        info.Error = ex;

                        // Call back with the error.
                        resultsAvailable(info);
                    }
                })
                {
                    Name = "Updater"
                };
                _checkUpdateThread.Start();
            }
        }

        /// <summary>
        /// Aborts an in-progress update check.
        /// </summary>
        public void AbortUpdateCheck()
        {
            // Only a thread in the Running state is aborted. A thread in any other state is left
            // to finish and call back.
            if (_checkUpdateThread != null && _checkUpdateThread.ThreadState == System.Threading.ThreadState.Running)
            {
                _checkUpdateThread.Abort();
            }
        }
        #endregion Update Checks

        #region ApplyUpdate

        /// <summary>
        /// Apply the current update with the updater application.
        /// </summary>
        public void ApplyUpdates()
        {
            // Check if lock has already been recieved.
            lock (_syncLock)
            {
                try
                {
                    // parse the update manifest and launch the updater.
                    if (File.Exists(WebTool.Instance.Configuration.UpdateManifestFile))
                    {
                        // The manifest is read again from disk here; _currentManifest is not used.
                        XElement manifest = XElement.Load(WebTool.Instance.Configuration.UpdateManifestFile);
                        var updaterFile =
                            from element in manifest.Elements().Descendants("file")
                            where element.Attribute("tag") != null && element.Attribute("tag").Value == "updater"
                            select element;
                        // Exactly one file tagged "updater" is required. Zero or several throws
                        // below, which deletes the updates directory. If the file is listed but
                        // absent on disk, nothing happens and nothing is cleaned up.
                        if (updaterFile.Count() == 1)
                        {
                            // HACK: Specific check for the new upgrader
                            string updaterSource = WebTool.Instance.Configuration.UserUpdatesPath +
                                                    Path.DirectorySeparatorChar +
                                                    FilenameFromManifest(updaterFile.First().Attribute("src").Value);
                            if (File.Exists(updaterSource))
                            {
                                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                                StringBuilder clientArgs = new StringBuilder();

                                // Pass the current command line arguments on to the relaunched application,
                                // each quoted so that spaces and quotes in it survive.
                                string[] commandLineArgs = Environment.GetCommandLineArgs();
                                // Index 0 is the executable path, so it is skipped.
                                for (int i = 1; i < commandLineArgs.Length; i++)
                                {
                                    // Each argument is quoted here, and then the joined list is
                                    // quoted again as the single cl= value.
                                    clientArgs.Append(QuoteArgument(commandLineArgs[i]) + " ");
                                }

                                // Build the argument list
                                string arguments = "ul=\"" + WebTool.Instance.Configuration.UserUpdatesPath + // Update files path
                                                   "\" wt=\"" + executingAssembly.Location + // Launch target
                                                   "\" cl=" + QuoteArgument(clientArgs.ToString().Trim()) + // arguments to the launch target.
                                                   " cmd=\"copy\""; // Current install operation.

                                // If the process does not start, the exception is caught below and
                                // the updates directory is removed.
                                if (Process.Start(new ProcessStartInfo(updaterSource, arguments)) == null)
                                {
                                    throw new InvalidOperationException("Failed to start the updater.");
                                }

                                // The flag is set only once the updater process has been started,
                                // and before the application shuts down for it.
                                UpdateInProgress = true;
                                WebTool.Instance.ShutdownApp(EXIT_CODE.EXIT_UPDATING, false);
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException(
                                "The updater is not identified in the update manifest. " + manifest);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Program.Log.ErrorException("Failed to apply update.", ex);
                    // Any failure removes the whole UserUpdatesPath, so the update files must be
                    // fetched again.
                    CleanupFailedUpdate();
                }
            }
        }

        /// <summary>
        /// Complete the update operation.
        /// </summary>
        public void FinalizeUpdate(string path)
        {
            // Check the status file for important information.
            try
            {
                // find the deployment status item.
                using (StreamReader reader = new StreamReader(File.Open(path, FileMode.Open)))
                {
                    // Only direct children of the root named "status" are considered.
                    var statusElements = from element in XElement.Load(reader).Elements("status")
                                        select element;
                    // If there is no status element, or more than one, no message is shown, but
                    // the directory holding path is still deleted afterwards.
                    if (statusElements.Count() == 1)
                    {

                        // Check status
                        string status = statusElements.First().Attribute("result").Value;
                        string reason = statusElements.First().Value;

                        Program.Log.Info("Update status: " + status + " Reason: " + reason);

                        // Only the exact text "Error" notifies the user. Any other status is only
                        // logged.
                        if (status == "Error")
                        {
                            // If the update has failed, let the user know
                            ExtensionMethods.Invoke(MainForm.Instance, new Action(delegate
                            { PRIVIVANMessageBox.Show("A recent attempt to update the application has failed. The reason indicated is: <br /><br /><i>" + reason + "</i>", PRIVIVANMessageBox.PRIVIVANMessageBoxButton.Ok); }));
                        }
                    }
                }

                // Wait for file handles to close
                Thread.Sleep(500);

                // Remove the update status file by removing everything in the directory (cleanup).
                Directory.Delete(Path.GetDirectoryName(path), true);
            }
            catch (Exception ex)
            {
                // Failures in reading, showing the message or deleting the directory are only
                // logged.
                Program.Log.ErrorException("Failed to read update status.", ex);
            }
        }

        #endregion ApplyUpdate

        /// <summary>
        /// Refresh the local manifest.
        /// </summary>
        public void RefreshManifest()
        {
            // Load the self-update manifest
            if (File.Exists(WebTool.Instance.Configuration.UpdateManifestFile))
            {
                try
                {
                    XElement root = XElement.Load(WebTool.Instance.Configuration.UpdateManifestFile);
                    // If loading throws, the previous manifest is kept. If parsing fails,
                    // ParseManifest returns null and _currentManifest becomes null.
                    _currentManifest = ParseManifest(root);
                }
                catch (Exception ex)
                {
                    Program.Log.DebugException("Error reading update manifest.", ex);
                }
            }
        }

        /// <summary>
        /// Get the string representing the current version for discovering updates.
        /// </summary>
        /// <returns></returns>
        public string GetVersionStringForUpdate()
        {
            WebTool tool = WebTool.Instance;

            // determine what our current usable version is.
            string currentVersion =
                tool.Configuration.UpdatesPending ?
                tool.Updater.CurrentManifest.Version :
                Program.VersionString;

            // check if updates are pending, and determine if the executible version is higher so we don't infinitely update the same build
            // This happens when the update manifest indicates a version number, but the version in RenveVo.exe has not been revved between QA builds.

            // A check is done first to see if an update is really pending by compare the current updater version to the running exe version
            if (currentVersion != Program.VersionString)
            {
                // Everything from the first '-' on is dropped before splitting on dots. For
                // example, "1.3.6-beta" gives ["1","3","6"].
                string[] currentVersionNums = currentVersion.Split(new[] { '-' })[0].Split(new[] { '.' }); // targeted at being for example compared to 1.3.6
                string[] exeVersionNums = Program.VersionString.Split(new[] { '-' })[0].Split(new[] { '.' });

                // With fewer than three parts on either side, the manifest version is kept. A part
                // that is not a whole number makes Convert.ToInt32 throw FormatException.
                if (currentVersionNums.Length >= 3 && exeVersionNums.Length >= 3)
                {
                    // The parts are compared in order, major first.
                    if (new Version(Convert.ToInt32(exeVersionNums[0]), Convert.ToInt32(exeVersionNums[1]), Convert.ToInt32(exeVersionNums[2])) >
                        new Version(Convert.ToInt32(currentVersionNums[0]), Convert.ToInt32(currentVersionNums[1]), Convert.ToInt32(currentVersionNums[2])))
                    {
                        // use the program version instead if they are equal in releases.
                        currentVersion = Program.VersionString;
                    }
                }
            }

            // For example, with exe 1.3.7 and manifest 1.3.6, the exe string is returned. If they
            // are equal or the exe is lower, the manifest string is returned.
            return currentVersion;
        }

        /// <summary>
        /// Do cleanup after a bad update.
        /// </summary>
        private void CleanupFailedUpdate()
        {
            try
            {
                // Remove the update directory.
                if (Directory.Exists(WebTool.Instance.Configuration.UserUpdatesPath))
                {
                    Directory.Delete(WebTool.Instance.Configuration.UserUpdatesPath, true);
                }
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Failed to clean up bad update.", ex);
            }
        }

        /// <summary>
        /// Quotes a value as one command line argument: a quote is escaped with a backslash, and
        /// the backslashes before a quote or the closing quote are doubled.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            // For example, a"b becomes "a\"b", C:\dir\ becomes "C:\dir\\", and an empty value
            // becomes "".
            return "\"" + Regex.Replace(value, @"(\\*)(""|$)", m => m.Groups[1].Value + m.Groups[1].Value + (m.Groups[2].Value.Length > 0 ? "\\\"" : "")) + "\"";
        }

        /// <summary>
        /// Utility method to get the filename from the full path in the manifest file
        /// </summary>
        /// <param name="manifestSource"></param>
        /// <returns></returns>
        private static string FilenameFromManifest(string manifestSource)
        {
            // With no '/', LastIndexOf gives -1, so the whole string is returned. Only '/'
            // separates; for example, "updates/v2/updater.exe" gives "updater.exe".
            var startIndex = manifestSource.LastIndexOf("/") + 1;
            var length = manifestSource.Length - startIndex;

            // return substring
            return manifestSource.Substring(startIndex, length);
        }

        /// <summary>
        /// Parse the object from the XDocument file
        /// </summary>
        private Manifest ParseManifest(XElement root)
        {
            try
            {
                Manifest info = new Manifest();
                // Each attribute is looked up on its own, on the root or any nested "manifest"
                // element. The first one in document order wins.
                var forceInstallOptions =
                    from element in root.DescendantsAndSelf("manifest")
                    where element.Attribute("force") != null
                    select element.Attribute("force");

                var messageOptions =
                    from element in root.DescendantsAndSelf("manifest")
                    where element.Attribute("message") != null
                    select element.Attribute("message");

                var silentInstallOptions =
                    from element in root.DescendantsAndSelf("manifest")
                    where element.Attribute("silent") != null
                    select element.Attribute("silent");

                var versionOptions =
                    from element in root.DescendantsAndSelf("manifest")
                    where element.Attribute("version") != null
                    select element.Attribute("version");

                XAttribute force = forceInstallOptions.FirstOrDefault();
                XAttribute message = messageOptions.FirstOrDefault();
                XAttribute silent = silentInstallOptions.FirstOrDefault();
                XAttribute version = versionOptions.FirstOrDefault();

                // Any value other than "0" counts as true, including "false" or an empty value. A
                // missing attribute means false.
                info.Force = ((force != null) ? (force.Value == "0" ? false : true) : false);
                info.Silent = ((silent != null) ? (silent.Value == "0" ? false : true) : false);
                info.Message = ((message != null) ? message.Value : "");
                info.Version = ((version != null) ? version.Value : "");

                return info;
            }
            catch (Exception ex)
            {
                Program.Log.DebugException("Failed to parse update manifest.", ex);
                // A null return replaces the current manifest.
                return null;
            }
        }

        /// <summary>
        /// Class containing the results from an update check operation. It might
        /// also contain an error if there was a problem during the check.
        /// </summary>
        public class AppUpdateInfo
        {
            public enum InstallOptions
            {
                SilentInstall,
                ForceInstall,
                DisplayMessage
            }

            /// <summary>
            /// Gets or sets a value indicating whether an update is available.
            /// </summary>
            public bool UpdateAvailable { get; set; }

            /// <summary>
            /// Gets or sets the manifest name that contains the update options.
            /// </summary>
            public string Manifest { get; set; }

            /// <summary>
            /// Gets or sets a message related to the update. This may include a custom message to display for a specific
            /// update, or a generic one if there was a specific issue (such as data concurrency error).
            /// </summary>
            public string Message { get; set; }

            /// <summary>
            /// Gets the install options for the update, such as silent install, forced install, and whether to display
            /// the message.
            /// </summary>
            public Dictionary<InstallOptions, bool> Options { get; private set; }

            /// <summary>
            /// Gets or sets the error result from the check operation.
            /// </summary>
            public Exception Error { get; set; }

            public AppUpdateInfo()
            {
                // Every option starts false, so an error result or an unset flag reads as false.
                Options = new Dictionary<InstallOptions, bool>
                              {
                                  { InstallOptions.SilentInstall, false },
                                  { InstallOptions.ForceInstall, false },
                                  { InstallOptions.DisplayMessage, false }
                              };
            }

            public override string ToString()
            {
                return "{UpdateAvailable=" + UpdateAvailable + ", Silent=" + Options[InstallOptions.SilentInstall] + ", Force=" + Options[InstallOptions.ForceInstall] +
                        ", Display=" + Options[InstallOptions.DisplayMessage] + ", Message=" + Message + ", Manifest=" + Manifest + "}";
            }
        }

        /// <summary>
        /// Data read from the manifest
        /// </summary>
        public class Manifest
        {
            public string Message { get; set; }
            public bool Force { get; set; }
            public bool Silent { get; set; }
            public string Version { get; set; }
        }
    }
    #endregion app_updater
}
