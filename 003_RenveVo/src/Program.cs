using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;
using PRIVIVAN.DNL2.Core;

namespace RenveVo
{
    /// <summary>
    /// The program's start, its command line and its logs.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The options that the command line may give as name=value.
        /// </summary>
        public enum CommandLineArgument
        {
            DataSource
        }

        private const int FlashLogsKept = 10;

        static Program()
        {
            PRIVIVAN.DNL2.Core.Log.AppLogName = "RenveVo";
            PRIVIVAN.DNL2.Core.Log.FlashLogName = "Flash";
            CommandLineArguments = new Dictionary<CommandLineArgument, string>();
        }

        public static PRIVIVANLog Log { get { return PRIVIVAN.DNL2.Core.Log.AppLog; } }
        public static PRIVIVANLog FlashLog { get { return PRIVIVAN.DNL2.Core.Log.FlashLog; } }

        /// <summary>
        /// Major.Minor.Build of the program's assembly.
        /// </summary>
        public static string VersionString
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(3); }
        }

        public static bool IsDesignTime
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        public static IDictionary<CommandLineArgument, string> CommandLineArguments { get; private set; }

        /// <summary>
        /// Set once the user says no to an update, so it is not offered again.
        /// </summary>
        public static bool UpdateDeclined { get; set; }

        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                CommandLineArgument name;
                string[] parts = arg.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && Enum.TryParse(parts[0], true, out name))
                    CommandLineArguments[name] = parts[1];
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += (sender, e) => Log.ErrorException("Unhandled exception.", e.Exception);
            try
            {
                WebTool.Instance.ToString();
            }
            catch (Exception ex)
            {
                Log.ErrorException("Unable to create a WebTool instance.", ex);
            }
            Application.Run(new MainForm());
        }

        /// <summary>
        /// Zips the logs and sends them to the bug report service in the background.
        /// </summary>
        public static void UploadBugReport(bool background, bool showResult)
        {
            Action upload = () =>
            {
                string result = "The bug report was sent.";
                try
                {
                    BugReporter.UploadNewBugReport();
                }
                catch (Exception ex)
                {
                    Log.ErrorException("Failed to upload the bug report.", ex);
                    result = "The bug report could not be sent: " + ex.Message;
                }
                if (showResult)
                    MessageBox.Show(result, "Bug Report");
            };
            if (background)
                Task.Run(upload);
            else
                upload();
        }

        /// <summary>
        /// Sets the logger's level in NLog.config, so that it holds after a restart, and applies it.
        /// </summary>
        public static void SaveLogLevel(Logger logger, LogLevel level)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NLog.config");
            XDocument config = XDocument.Load(path);
            foreach (XElement rule in config.Descendants(config.Root.Name.Namespace + "logger").Where(r => (string)r.Attribute("name") == logger.Name))
                rule.SetAttributeValue("minlevel", level.Name);
            config.Save(path);
            LogManager.Configuration = new XmlLoggingConfiguration(path);
        }

        /// <summary>
        /// Starts a new flash-* log file for a programming session.
        /// </summary>
        public static void CreateNewFlashLog()
        {
            LogManager.Configuration.Variables["flashSession"] = DateTime.Now.ToString("yyyyMMdd-HHmmss");
            LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// Keeps the newest flash logs and deletes the others.
        /// </summary>
        public static void RemoveOldFlashLogFiles()
        {
            try
            {
                IList<string> current = GetLogFilePath(FlashLog.NLog);
                if (current.Count == 0)
                    return;
                foreach (FileInfo file in new DirectoryInfo(Path.GetDirectoryName(current[0])).GetFiles("flash-*")
                    .OrderByDescending(f => f.LastWriteTimeUtc).Skip(FlashLogsKept))
                    file.Delete();
            }
            catch (Exception ex)
            {
                Log.ErrorException("Failed to remove old flash logs.", ex);
            }
        }

        /// <summary>
        /// The files that the logger writes to.
        /// </summary>
        public static IList<string> GetLogFilePath(Logger logger)
        {
            LogEventInfo info = new LogEventInfo(LogLevel.Info, logger.Name, "");
            return LogManager.Configuration.LoggingRules
                .Where(rule => rule.NameMatches(logger.Name))
                .SelectMany(rule => rule.Targets).OfType<FileTarget>()
                .Select(target => Path.GetFullPath(target.FileName.Render(info)))
                .Distinct().ToList();
        }
    }
}
