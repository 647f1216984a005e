// Stands in for Microsoft.Reporting.WinForms (ReportViewer): the members RenveVo's ReportManager,
// StandardReports and ReportDefinition use. The report renderer itself is not here, so Render
// reports that printing is not available.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Called by the renderer for each stream it writes, one per page for the Image format.
    /// </summary>
    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    /// <summary>
    /// A named report parameter with its values.
    /// </summary>
    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new StringCollection { value };
        }

        public string Name { get; set; }

        public StringCollection Values { get; private set; }
    }

    /// <summary>
    /// A named data set of a report and the object that holds its rows.
    /// </summary>
    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// A problem the renderer met while rendering.
    /// </summary>
    public class Warning
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// A report processed in this process from a report definition embedded in the caller's
    /// assembly.
    /// </summary>
    public class LocalReport
    {
        public LocalReport()
        {
            DataSources = new List<ReportDataSource>();
        }

        public string ReportEmbeddedResource { get; set; }

        public IList<ReportDataSource> DataSources { get; private set; }

        /// <summary>
        /// Nothing renders here, so the parameters are not kept.
        /// </summary>
        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
        }

        /// <summary>
        /// There is no report renderer here, so this always throws NotSupportedException.
        /// </summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            throw new NotSupportedException("Printing is not available here: there is no report renderer.");
        }
    }
}
