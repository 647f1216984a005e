/*
 * Produces output from a ReportDefinition in two ways, each of which starts with Refresh.
 * SaveReport blocks until the refresh callback has written the definition's XML to the caller's
 * stream, then rethrows any error. PrintReport renders the report on the UI thread with
 * LocalReport's Image renderer into one memory stream per page, then prints the pages through a
 * print dialog, and PrintPage draws one stream per printed page. The page streams and the page
 * index are static and reset by each print, so one print job runs at a time.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RenveVo
{
    public static class ReportManager
    {
        // For saving the rendered PDF data:
        static IList<Stream> _streams;
        // For printing:
        static int _currentPage = 0;

        /// <summary>
        /// Saves a rendered report using the supplied report definition to the specified output stream.
        /// </summary>
        /// <param name="reportDef">The report definition.</param>
        /// <param name="stream">The stream to write inot.</param>
        public static void SaveReport(ReportDefinition reportDef, Stream stream)
        {
            // Signalled from the refresh callback on a pool thread; it is set in finally, so a
            // failed save still releases the wait.
            var refreshComplete = new AutoResetEvent(false);
            Exception error = null;
            reportDef.Refresh(e =>
            {
                try
                {
                    if (e == null)
                    {
                        reportDef.ToXml().Save(stream);
                    }
                    else
                    {
                        error = e;
                    }
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    refreshComplete.Set();
                }
                return true;
            });
            // The callback sets the event before Refresh sends its UI restore to the captured
            // context, so a caller waiting here on the UI thread is released before that Send
            // needs it.
            refreshComplete.WaitOne();
            if (error != null)
            {
                // Both refresh errors and XML save errors reach the caller here.
                throw (error);
            }
        }

        /// <summary>
        /// Sends a report, using the supplied report definition, to the printer.
        /// </summary>
        /// <param name="reportDef">The report definition.</param>
        public static void PrintReport(ReportDefinition reportDef)
        {
            Program.Log.Debug("Print request received for report: " + reportDef.Name + " using: " + reportDef.Source);
            // The UI context is captured here and all rendering runs on it through Send, so
            // PrintReport must be called from a thread that has a context, such as the UI thread.
            var uiContext = SynchronizationContext.Current;
            reportDef.Refresh(e =>
            {
                uiContext.Send(state =>
                {
                    try
                    {
                        if (e != null)
                        {
                            // A refresh error is rethrown into the catch below, so it is logged
                            // and shown the same way as a rendering error.
                            throw (e);
                        }

                        LocalReport localReport = new LocalReport();

                        // Generate the report that will be sent to the printer.
                        localReport.ReportEmbeddedResource = reportDef.Source;
                        localReport.SetParameters(reportDef.Parameters);
                        foreach (var ds in reportDef.DataSources)
                        {
                            localReport.DataSources.Add(ds);
                        }

                        // Indicate our desire to use the Image renderer:
                        string deviceInfo = WebTool.Instance.Configuration.PrinterDeviceInfo;

                        // Create a stream to hold the output.
                        _currentPage = 0;
                        _streams = new List<Stream>();

                        // Let the rendering engine fill the stream we just passed in.
                        Warning[] warnings;
                        // Render calls CreateStream for each stream it needs, and CreateStream
                        // collects them in _streams.
                        localReport.Render("Image", deviceInfo, CreateStream, out warnings);
                        foreach (Warning warning in warnings)
                        {
                            Program.Log.Debug("Print warning received: " + warning.Message);
                        }
                        foreach (Stream singlePageStream in _streams)
                        {
                            // Rendering leaves each stream positioned at its end, so each one is
                            // rewound to be read from the start when printing.
                            singlePageStream.Seek(0, SeekOrigin.Begin);
                        }

                        PrintIt();
                    }
                    catch (Exception ex)
                    {
                        Program.Log.ErrorException("An error has occurred while printing the report.", ex);
                        PRIVIVANMessageBox.Show("An error has occurred while printing the report. " +
                                           "<br /><hr /><span style=\"color:maroon;font-style:italic;font-weight:bold\">"
                                           + ex.Message + "</span>", PRIVIVANMessageBox.PRIVIVANMessageBoxButton.Ok);
                    }
                }, null);
                return true;
            });
        }

        /// <summary>
        /// Render callback: each requested stream is a new MemoryStream appended to _streams, and
        /// the name, extension, encoding and type arguments are ignored.
        /// </summary>
        static Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            Stream returnStream = new MemoryStream();
            _streams.Add(returnStream);
            return returnStream;
        }

        static void PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Each call consumes the next stream in order and stretches its image to the full page
            // bounds. Printing continues while unread streams remain; for example, with 3 streams
            // the third call sets HasMorePages to false.
            using (Metafile pageImage = new Metafile(_streams[_currentPage++]))
                ev.Graphics.DrawImage(pageImage, ev.PageBounds);
            ev.HasMorePages = _currentPage < _streams.Count;
        }

        static void PrintIt()
        {
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += PrintPage;
            // StandardPrintController prints without the default progress dialog.
            printDoc.PrintController = new StandardPrintController();
            using (var printDlg = new PrintDialog()
                                  {
                                      Document = printDoc
                                  })
            {

                // Printing happens only when the user confirms the dialog; cancelling leaves the
                // rendered streams unprinted.
                if (printDlg.ShowDialog() == DialogResult.OK)
                {
                    printDoc.Print();
                }
            }
        }
    }
}
