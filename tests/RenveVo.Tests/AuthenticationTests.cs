using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using RenveVo.Forms;
using Xunit;

namespace RenveVo.Tests
{
    /// <summary>
    /// Starts the QuatazaServices stand-in with its uploads in a temporary folder, and stops it.
    /// </summary>
    public class QuatazaServicesFixture : IDisposable
    {
        /// <summary>
        /// A new Guid in the folder name keeps runs apart, so the delete in Dispose removes only
        /// this run's uploads.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "QuatazaServices-" + Guid.NewGuid().ToString("N"));
        private readonly Process _server;

        public QuatazaServicesFixture()
        {
            // The quotes keep a temporary path that holds spaces one argument.
            _server = UpdateTests.StartServices("\"Folder=" + Folder + "\"");
        }

        public void Dispose()
        {
            _server.Kill();
            // Waiting for the exit lets the process go before its folder is deleted.
            _server.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }

    public class AuthenticationTests : IClassFixture<QuatazaServicesFixture>
    {
        private readonly QuatazaServicesFixture _services;

        public AuthenticationTests(QuatazaServicesFixture services)
        {
            _services = services;
        }

        [Fact]
        public void LoginGivesTheDealerIdAndWrongPasswordTheReturnCode()
        {
            var auth = new Authentication();
            auth.Login("dealer", "dealerpass");
            Assert.True(auth.UserLoggedIn);
            Assert.Equal(4711, auth.DealerId);
            Assert.Equal(UserType.Dealer, auth.UserType);

            // The same instance, already logged in, must still throw on a wrong password.
            var ex = Assert.Throws<Authentication.LoginException>(() => auth.Login("dealer", "wrong"));
            Assert.Equal(FlashServiceReturnCode.Error_Auth, ex.ReturnCode);
        }

        [Fact]
        public void UnlockIsRefusedForADealerUser()
        {
            // CheckUnlock reads the user of WebTool.Instance: a dealer gets a message, an OEM user
            // null.
            WebTool.Instance.Authentication.Login("dealer", "dealerpass");
            Assert.Contains("not an OEM user", PasswordDialog.CheckUnlock("dealerpass"));
            WebTool.Instance.Authentication.Login("oem", "oempass");
            Assert.Null(PasswordDialog.CheckUnlock("oempass"));
        }

        [Fact]
        public void BugReportUploadHoldsTheInfoAndTheProgramLog()
        {
            Program.Log.NLog.Info("Bug report test");
            Program.UploadBugReport(false, false);

            // Single holds because only this test of the class uploads a bug report into the
            // folder.
            string report = Directory.GetFiles(Path.Combine(_services.Folder, "uploads"), "BugReport-*.zip").Single();
            using (var zip = new ZipFile(report))
                Assert.Equal(new[] { "info.txt", Path.GetFileName(Program.GetLogFilePath(Program.Log.NLog)[0]) },
                    zip.Cast<ZipEntry>().Select(entry => entry.Name).Take(2));
        }

        [Fact]
        public void UploadedReportHoldsTheEcuIdItems()
        {
            WebToolTests.Connected().RequestECUId(WebTool.ECUIDItem.CalibrationID, 1, 2000);
            WebTool.Instance.CreateUploadReport();

            // Max picks one report by file name when there are several.
            XDocument report = XDocument.Load(Directory.GetFiles(Path.Combine(_services.Folder, "uploads"), "EcuId-*.xml").Max());
            var items = report.Root.Element("ecuid").Elements("item").ToDictionary(item => (string)item.Attribute("name"), item => item.Value);
            // With no removals the keys keep the order of the item elements, so the file's order
            // is checked too.
            Assert.Equal(new[] { "CalibrationId", "EngineHours", "NVMYVin", "SerialNumber" }, items.Keys);
            Assert.NotEqual("NA", items["CalibrationId"]);
            // The report must carry the text the cache gives for the item, not just any value.
            Assert.Equal(WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.CalibrationID, true), items["CalibrationId"]);
        }
    }
}
