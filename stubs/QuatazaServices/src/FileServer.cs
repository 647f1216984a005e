// Stand-in for the dealer web server's downloads: calibration and update files over HTTP.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace QuatazaServices
{
    /// <summary>
    /// Answers GET url/calibrations/name and url/updates/name with the file of that name under the
    /// folder's calibrations (any calibration id) or updates folder, one request at a time.
    /// </summary>
    static class FileServer
    {
        public static void Start(string url, string folder)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "calibrations/");
            listener.Prefixes.Add(url + "updates/");
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    try
                    {
                        Serve(context, folder);
                    }
                    catch (Exception ex)
                    {
                        // The client went away.
                        Console.WriteLine("Download failed: " + ex.Message);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(HttpListenerContext context, string folder)
        {
            using (HttpListenerResponse response = context.Response)
            {
                string name = Path.GetFileName(context.Request.Url.LocalPath);
                string path = Directory.EnumerateFiles(Path.Combine(folder, context.Request.Url.Segments[1].Trim('/')), "*",
                    SearchOption.AllDirectories).FirstOrDefault(f => Path.GetFileName(f) == name);
                if (path == null)
                {
                    response.StatusCode = 404;
                    return;
                }
                byte[] data = File.ReadAllBytes(path);
                response.ContentLength64 = data.Length;
                response.OutputStream.Write(data, 0, data.Length);
            }
        }
    }
}
