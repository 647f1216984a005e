/*
 * Describes a report whose parameters, data sources and XML form come from functions supplied by
 * the caller. Refresh disables the main form's screen and navigation and shows a status message.
 * It then runs both update functions on a thread-pool thread and passes the outcome to the
 * caller's callback there. Finally it restores the UI through the SynchronizationContext captured
 * when Refresh was called. Parameters and DataSources stay null until a refresh has run.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Linq;

namespace RenveVo
{
    public class ReportDefinition
    {
        private Func<IEnumerable<ReportParameter>> _updateParametersFunc;
        private Func<IEnumerable<ReportDataSource>> _updateDataSourcesFunc;
        private Func<ReportDefinition, XDocument> _convertToXmlFunc;
        private IEnumerable<ReportDataSource> _dataSources;
        private IEnumerable<ReportParameter> _parameters;

        public string Source { get; set; }

        public string Name { get; set; }

        public bool DisableScreenOnRefresh { get; set; }

        public bool DisplayReportNameOnRefresh { get; set; }

        public IEnumerable<ReportParameter> Parameters
        {
            get { return _parameters; }
        }

        public IEnumerable<ReportDataSource> DataSources
        {
            get { return _dataSources; }
        }

        /// <summary>
        /// With these defaults, a refresh locks the UI and announces the report as "Unnamed Report"
        /// until Name is set.
        /// </summary>
        public ReportDefinition(Func<IEnumerable<ReportParameter>> updateParams,
                                Func<IEnumerable<ReportDataSource>> updateDataSources, 
                                Func<ReportDefinition, XDocument> convertToXml)
        {
            _updateDataSourcesFunc = updateDataSources;
            _updateParametersFunc = updateParams;
            _convertToXmlFunc = convertToXml;
            Name = "Unnamed Report";
            DisableScreenOnRefresh = true;
            DisplayReportNameOnRefresh = true;
        }

        /// <summary>
        /// Returns at once. onComplete runs on a pool thread with null on success or with the
        /// exception, and its bool result is not used. The UI is restored only if Refresh was
        /// called where SynchronizationContext.Current is set, such as the UI thread.
        /// </summary>
        public void Refresh(Func<Exception, bool> onComplete)
        {
            var uiContext = SynchronizationContext.Current;
            if (DisableScreenOnRefresh)
            {
                MainForm.Instance.SetScreenEnabled(false);
                MainForm.Instance.SetNavigationEnabled(false);
            }
            if (DisplayReportNameOnRefresh)
            {
                MainForm.Instance.ShowStatusMessage("Preparing " + Name + " Report");
            }
            ThreadPool.QueueUserWorkItem(s =>
            {
                try
                {
                    _parameters = _updateParametersFunc();
                    // Parameters are fetched before data sources; if fetching parameters throws,
                    // neither field changes.
                    _dataSources = _updateDataSourcesFunc();
                    onComplete(null);
                }
                catch (Exception e)
                {
                    onComplete(e);
                }
                finally
                {
                    if (uiContext != null)
                    {
                        // Send blocks this pool thread until the UI thread has re-enabled the
                        // controls, and both flags are read again at that point.
                        uiContext.Send(state =>
                        {
                            if (DisableScreenOnRefresh)
                            {
                                MainForm.Instance.SetScreenEnabled(true);
                                MainForm.Instance.SetNavigationEnabled(true);
                            }
                            if (DisplayReportNameOnRefresh)
                            {
                                MainForm.Instance.ShowStatusMessage("");
                            }
                        }, null);
                    }

                }
            });
        }

        public XDocument ToXml()
        {
            return _convertToXmlFunc(this);
        }
    }
}
