// Stand-in for the dealer web services (flash, update, upload, bug report): starts them and the file downloads.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using RenveVo.Web.QuatazaBugService;
using RenveVo.Web.QuatazaFlashService;
using RenveVo.Web.QuatazaUpdateService;
using RenveVo.Web.QuatazaUploadService;

namespace QuatazaServices
{
    /// <summary>
    /// Hosts the services on 127.0.0.1 until the process is ended. The appSettings of App.config are
    /// the options; key=value arguments override them.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            var settings = new Dictionary<string, string>();
            foreach (string key in ConfigurationManager.AppSettings)
                settings[key] = ConfigurationManager.AppSettings[key];
            foreach (string arg in args)
            {
                int i = arg.IndexOf('=');
                if (i > 0)
                    settings[arg.Substring(0, i)] = arg.Substring(i + 1);
            }

            string folder = settings["Folder"] == "" ? AppDomain.CurrentDomain.BaseDirectory : settings["Folder"];
            foreach (string sub in new[] { "calibrations", "updates", "uploads" })
                Directory.CreateDirectory(Path.Combine(folder, sub));
            Func<string, string> url = port => "http://127.0.0.1:" + settings[port] + "/";

            // One binding each: Mono opens one listener per binding. Uploaded bug reports exceed the default limits.
            Func<BasicHttpBinding> binding = () => new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max, HostNameComparisonMode = HostNameComparisonMode.Exact };
            var host = new ServiceHost(new DealerServices(settings, folder, url("FilesPort")));
            host.AddServiceEndpoint(typeof(QuatazaFlashPort), binding(), url("FlashPort") + "flash");
            host.AddServiceEndpoint(typeof(UpdatePort), binding(), url("UpdatePort") + "update");
            host.AddServiceEndpoint(typeof(UploadPort), binding(), url("UploadPort") + "upload");
            host.AddServiceEndpoint(typeof(UploadBugReportPort), binding(), url("BugPort") + "bug");
            host.Open();
            FileServer.Start(url("FilesPort"), folder);

            Console.WriteLine("QuatazaServices ready");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
