using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using NLog;
using NLog.Config;
using Xunit;

namespace RenveVo.Tests
{
    public class UpdateTests
    {
        /// <summary>
        /// Starts the QuatazaServices stand-in from its build folder with key=value arguments and
        /// waits until it serves (it ends at once when its ports are taken); the caller kills it.
        /// </summary>
        internal static Process StartServices(string arguments)
        {
            // The path swaps the tests project folder segment for the stubs one, so both projects
            // must keep the same build layout below that segment.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "RenveVo.Tests"), Path.Combine("stubs", "QuatazaServices")), "QuatazaServices.exe");
            Process services = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            // ReadLine returns null once the process has ended, so a process that quits before
            // announcing itself fails the assert instead of looping forever.
            while ((line = services.StandardOutput.ReadLine()) != "QuatazaServices ready")
                Assert.NotNull(line);
            return services;
        }

        [Fact]
        public void UpdateCheckOffersANewerVersionOnly()
        {
            WebTool tool = WebTool.Instance;
            // Offering exactly the program's own version must not count as an update.
            Process services = StartServices("NewestVersion=" + Program.VersionString);
            try
            {
                AppUpdater.AppUpdateInfo info = null;
                var checkedEvent = new ManualResetEvent(false);
                // The result can arrive on another thread; the event hands it back, and the
                // 30-second wait stops a callback that never comes from hanging the test.
                tool.Updater.CheckForUpdates("", result => { info = result; checkedEvent.Set(); });
                Assert.True(checkedEvent.WaitOne(30000));
                Assert.Null(info.Error);
                Assert.False(info.UpdateAvailable);
            }
            finally
            {
                services.Kill();
            }

            services = StartServices("NewestVersion=9.9.9");
            try
            {
                var pending = new ManualResetEvent(false);
                // Subscribed before ServiceAutoUpdate so an event raised during that call is not
                // missed.
                tool.UpdatesPending += (sender, e) => pending.Set();
                tool.ServiceAutoUpdate(true, "", true);
                Assert.True(pending.WaitOne(30000));
                Assert.True(File.Exists(Path.Combine(tool.Configuration.UserUpdatesPath, "Updater.exe")));
                Assert.Equal("1.0.1", tool.Updater.CurrentManifest.Version);
            }
            finally
            {
                services.Kill();
                // Removes the downloaded files so later tests do not find an update already
                // waiting.
                Directory.Delete(tool.Configuration.UserUpdatesPath, true);
            }
        }

        [Fact]
        public void PendingUpdateOlderThanTheProgramIsNotReported()
        {
            WebTool tool = WebTool.Instance;
            Directory.CreateDirectory(tool.Configuration.UserUpdatesPath);
            // The program is 1.0.0: higher in its major part, lower in the others.
            File.WriteAllText(tool.Configuration.UpdateManifestFile, "<manifest version=\"0.9.9\"><files /></manifest>");
            try
            {
                // WebTool is shared, so the flag is reset in finally.
                tool.Configuration.UpdatesPending = true;
                tool.Updater.RefreshManifest();
                Assert.Equal("0.9.9", tool.Updater.CurrentManifest.Version);
                // The pending 0.9.9 manifest is not newer, so the program's own version is
                // reported.
                Assert.Equal(Program.VersionString, tool.Updater.GetVersionStringForUpdate());
            }
            finally
            {
                tool.Configuration.UpdatesPending = false;
                Directory.Delete(tool.Configuration.UserUpdatesPath, true);
            }
        }

        [Fact]
        public void SavedLogLevelHoldsWhenTheConfigurationIsReadAgain()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NLog.config");
            string original = File.ReadAllText(path);
            try
            {
                Program.SaveLogLevel(LogManager.GetLogger("DNL"), LogLevel.Trace);
                // Reading the file again proves the level was written to disk, not only set in
                // memory.
                LogManager.Configuration = new XmlLoggingConfiguration(path);
                Assert.True(LogManager.GetLogger("DNL").IsTraceEnabled);

                Program.SaveLogLevel(LogManager.GetLogger("DNL"), LogLevel.Off);
                LogManager.Configuration = new XmlLoggingConfiguration(path);
                // Off disables every level, Fatal included.
                Assert.False(LogManager.GetLogger("DNL").IsFatalEnabled);
            }
            finally
            {
                // Restores the file and reloads it so later tests log with the original levels.
                File.WriteAllText(path, original);
                LogManager.Configuration = new XmlLoggingConfiguration(path);
            }
        }
    }
}
