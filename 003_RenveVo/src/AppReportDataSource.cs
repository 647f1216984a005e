/*
 * Supplies values for a report: the application version, firmware version and tool-lock flag are
 * read live from Program and WebTool on each get, while the RPM profile list is fixed when the
 * object is built.
 */
using System.Collections.Generic;

namespace RenveVo
{
    public class AppReportDataSource
    {
        private IList<WebTool.RPMProfile> _profile;

        public string ApplicationVersion
        {
            get { return Program.VersionString; }
        }

        public string FirmwareVersion
        {
            get { return WebTool.Instance.FirmwareVersion; }
        }

        public bool ToolLocked
        {
            get { return WebTool.Instance.ToolLocked; }
        }

        public IList<WebTool.RPMProfile> RPMProfile
        {
            get { return _profile; }
        }

        public AppReportDataSource(IList<WebTool.RPMProfile> profile)
        {
            _profile = profile;
        }
    }
}
