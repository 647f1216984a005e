/*
 * Gathers the application's log files into a zip, uploads it as base64 text to a bug report web
 * service, and then deletes the local zip. The static constructor builds the service client once
 * and sets its user name and a SHA-256 hash of the password, both read from the embedded img
 * resource. UploadNewBugReport drives the whole flow: CreateBugReport writes the zip, AddLogToZip
 * adds each logger's current file with retries, and EncodeBase64 reads the zip back for sending.
 * ConfigureProxySettings changes the same shared client, so it affects every later upload.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using PRIVIVAN.DNL2.Core;
using static PRIVIVAN.DNL2.Core.Log;
using ToolLib;
using RenveVo.Web.QuatazaBugService;
using RenveVo.Properties;

namespace RenveVo
{
    public static class BugReporter
    {
        /// <summary>
        /// Set only by the static constructor; it stays null if creating the client threw.
        /// </summary>
        static UploadBugReportPortClient _reportService = null;
        static UploadBugReportPortClient BugReportService
        {
            get
            {
                return _reportService;
            }
        }

        /// <summary>
        /// The zip is written to a two-level folder under the per-user local application data
        /// folder before it is uploaded.
        /// </summary>
        static string UserDataPath
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    "FentanexMotors", 
                    "DiagnosticTool");
            }
        }

        /// <summary>
        /// Runs once, before the first use of the class.
        /// </summary>
        static BugReporter()
        {
            try
            {
                _reportService = new RenveVo.Web.QuatazaBugService.UploadBugReportPortClient();

                using (var data = BitLocker.Open(Properties.Resources.img, BitLocker.OpenOption.None))
                {
                    // The password text is read into a SecureString and converted back to plain
                    // text only to be hashed below.
                    SecureString pass = Encoding.Default.GetString(data.ReadValue(BitLocker.Slot.UploadSvcPass)).ToSecureString();
                    _reportService.ClientCredentials.UserName.UserName = Encoding.Default.GetString(data.ReadValue(BitLocker.Slot.UploadSvcUser));
                    // The password sent to the service is the SHA-256 hash of the ASCII bytes, not
                    // the stored text itself.
                    _reportService.ClientCredentials.UserName.Password = Hash.GetHash(Hash.HashType.SHA256, Encoding.ASCII.GetBytes(pass.ToClrString()));
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged, so the type still initializes; a throwing static
                // constructor would make every later use of BugReporter throw
                // TypeInitializationException.
                AppLog.ErrorException("Unable to create bug reporting service.", ex);
            }
        }

        public static void UploadNewBugReport()
        {
            // The GUID in the file name keeps repeated reports from overwriting each other.
            string savePath = Path.Combine(UserDataPath, "BugReport-" + Guid.NewGuid().ToString() + ".zip");
            CreateBugReport(savePath);

            try
            {
                string fileContents = EncodeBase64(savePath);

                // Only the file name and the base64 text are sent. Any return value other than
                // zero becomes an exception, which is raised after the cleanup below.
                int results = BugReportService.UploadBugReport(Path.GetFileName(savePath), fileContents);
                if (results != 0)
                {
                    throw new Exception("Bug report upload failed");
                }
            }
            finally
            {
                // This nested try keeps a failed delete from replacing an upload exception that is
                // already propagating; the delete error is only logged.
                try
                {
                    if (File.Exists(savePath))
                    {
                        File.Delete(savePath);
                    }
                }
                catch (Exception e)
                {
                    AppLog.ErrorException("Failed to delete bug report.", e);
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the configured endpoint binding is not a
        /// BasicHttpBinding.
        /// </summary>
        public static void ConfigureProxySettings(System.ServiceModel.HttpProxyCredentialType credType)
        {
            ((System.ServiceModel.BasicHttpBinding)BugReportService.Endpoint.Binding).Security.Transport.ProxyCredentialType = credType;
        }

        /// <summary>
        /// Build the final zip file
        /// </summary>
        static void CreateBugReport(string filename)
        {
            // Create the info file
            string description = Path.GetTempFileName();
            // GetTempFileName has already created an empty file, so FileMode.Open succeeds here.
            StreamWriter infoFile = new StreamWriter(System.IO.File.Open(description, FileMode.Open));
            infoFile.WriteLine("Description File");
            infoFile.Close();

            // Create the zip file
            Stream zip = ZipFile.CreateZip(filename);

            // The zip is closed and the info file deleted even when a file cannot be added.
            try
            {
                // Add the files
                ZipFile.Add(zip, description, "info.txt");
                // AddLogToZip rethrows an IOException after its retry window. That skips the
                // remaining logs and goes straight to the finally block.
                AddLogToZip(zip, Program.Log.NLog);
                AddLogToZip(zip, PRIVIVAN.DNL2.Core.Log.GetLog("Vehicle Communications").NLog);
                AddLogToZip(zip, PRIVIVAN.DNL2.Core.Log.GetLog("DNL").NLog);
                AddLogToZip(zip, PRIVIVAN.DNL2.Core.Log.GetLog("Updater").NLog);
                AddLogToZip(zip, PRIVIVAN.DNL2.Core.Log.GetLog("Data Items").NLog);
                // With the setting off, only the current flash log is added. With it on, every
                // file whose name starts with "flash-" in that log's directory is added.
                if (!Settings.Default.ReportAllFlashLogs)
                {
                    AddLogToZip(zip, Program.FlashLog.NLog);
                }
                else
                {
                    // Add all flash logs found in the flash log directory
                    var logFiles = Program.GetLogFilePath(Program.FlashLog.NLog);
                    if (logFiles.Count > 0)
                    {
                        // The directory is taken from the first path returned for the flash
                        // logger.
                        string dir = Path.GetDirectoryName(logFiles[0]);
                        foreach(var f in Directory.EnumerateFiles(dir))
                        {
                            string inZip = Path.GetFileName(f);
                            if (inZip.StartsWith("flash-"))
                                ZipFile.Add(zip, f, Path.GetFileName(f));
                        }
                    }
                }
            }
            finally
            {
                // The zip is closed and the temporary description file removed even when adding a
                // file failed.
                ZipFile.CloseZip(zip);
                File.Delete(description);
            }
        }

        /// <summary>
        /// Try to grab a log file by using the FileShare mode. If that doesn't succeed, try 
        /// looping on the attempt for a while. Then give up.
        /// </summary>
        /// <param name="zip">Open zip stream to add the log to</param>
        /// <param name="log">Logger whose current log file is added</param>
        static void AddLogToZip(Stream zip, NLog.Logger log)
        {
            // This is the total retry window in milliseconds for one log file, measured from the
            // first attempt.
            const int MaxDelayMsec = 3000;

            int startTime = Environment.TickCount;
            Exception exThrown = null;

            var logFiles = Program.GetLogFilePath(log);
            if (logFiles.Count > 0)
            {
                // The loop retries immediately on IOException, for example while the logger holds
                // the file, until 3000 ms have passed. Subtracting int TickCount values still
                // gives the right elapsed time when the counter wraps.
                while (Environment.TickCount - startTime < MaxDelayMsec)
                {
                    try
                    {
                        // A log file that does not exist counts as done; nothing is added and the
                        // loop ends.
                        if (System.IO.File.Exists(logFiles[0]))
                        {
                            ZipFile.Add(zip, logFiles[0], Path.GetFileName(logFiles[0]));
                        }

                        // Clearing this keeps an earlier failed attempt from being rethrown after
                        // a later attempt succeeds.
                        exThrown = null;
                        break;
                    }
                    catch (IOException ex)
                    {
                        exThrown = ex;
                    }
                }
            }

            // Only the last IOException is rethrown, once time runs out. Other exceptions leave
            // the loop at once. A logger with no file paths adds nothing.
            if (exThrown != null)
                throw exThrown;
        }

        /// <summary>
        /// The whole zip is loaded into a byte array sized to the file's length. Base64 turns every
        /// 3 bytes into 4 characters, so a 3 KB zip becomes about 4 KB of text.
        /// </summary>
        static string EncodeBase64(string reportPath)
        {
            string encoded = "";
            using (FileStream sourceFile = File.Open(reportPath, FileMode.Open))
            {
                byte[] inputData = new byte[sourceFile.Length];
                sourceFile.Read(inputData, 0, inputData.Length);
                encoded = Convert.ToBase64String(inputData);
            }
            return encoded;
        }
    }
}
