/*
 * Builds a set of report definitions keyed by name; the constructor creates one, "EcuIdReport". A
 * ReportDefinition is given three delegates. The first makes the report parameters from the cached
 * ECU identification, and the second makes the data sources, querying the ECU for trouble codes
 * and RPM profile data. The third turns a definition's Parameters and DataSources into an XML
 * document. It finds values by the parameter and data source names the first two set, so renaming
 * one side means renaming the other. Callers look reports up through ReportDefinitions or the
 * indexer.
 */
namespace RenveVo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIVIVAN.DNL2.Core;

    /// <summary>
    /// Defines the <see cref="StandardReports" />
    /// </summary>
    public class StandardReports
    {
        /// <summary>
        /// Gets the ReportDefinitions
        /// </summary>
        public IDictionary<string, ReportDefinition> ReportDefinitions
        {
            get { return _reportDefinitions; }
        }

        /// <summary>
        /// Defines the _reportDefinitions
        /// </summary>
        private IDictionary<string, ReportDefinition> _reportDefinitions;

        /// <summary>
        /// The this
        /// </summary>
        /// <param name="name">The <see cref="string"/></param>
        /// <returns>The <see cref="ReportDefinition"/></returns>
        public ReportDefinition this[string name]
        {
            // Uses the dictionary indexer, so an unknown name throws KeyNotFoundException rather
            // than returning null.
            get { return ReportDefinitions[name]; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardReports"/> class.
        /// </summary>
        public StandardReports()
        {
            this._reportDefinitions = new Dictionary<string, ReportDefinition>();

            // Add throws on a duplicate key, so each report key can be registered only once; the
            // constructor registers this one once.
            CreateEcuIdReport();
        }

        /// <summary>
        /// The CreateEcuIdReport
        /// </summary>
        private void CreateEcuIdReport()
        {
            ReportDefinition reportDefinition = new ReportDefinition(() =>
            {
                // Each value is read from WebTool.Instance.CachedEcuId when the delegate runs,
                // formatted by ItemToString with true as its second argument; the parameter names
                // are what the report layout and the XML delegate refer to.
                return new List<Microsoft.Reporting.WinForms.ReportParameter>()
                {
                    new Microsoft.Reporting.WinForms.ReportParameter("CalibrationId", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.CalibrationID, true)),
                    new Microsoft.Reporting.WinForms.ReportParameter("ProgrammingDate", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.NVMYProgDate, true)),
                    new Microsoft.Reporting.WinForms.ReportParameter("SerialNum", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.SerialNumber, true)),
                    new Microsoft.Reporting.WinForms.ReportParameter("ProgSta", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.NVMYProgStationOrganization, true)),
                    new Microsoft.Reporting.WinForms.ReportParameter("EngSerial", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.NVMYVin, true)),
                    new Microsoft.Reporting.WinForms.ReportParameter("MainHardNum", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.MainHWNumber, true)),
                    new Microsoft.Reporting.WinForms.ReportParameter("SamName", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.SAMNameECU, true)),
                    new Microsoft.Reporting.WinForms.ReportParameter("EngineHours", WebTool.Instance.CachedEcuId.ItemToString(WebTool.ECUIDItem.EngineHours, true)),
                };
            },
            () =>
            {
                // Both lists start empty so that, if the ECU request fails, the failure is logged
                // at debug level and the report is still built from empty lists. If
                // RequestTroubleCodes succeeds but GetRPMProfileData throws, the codes already
                // read are kept.
                IList<TroubleCode> dtcs = new List<TroubleCode>();
                IList<WebTool.RPMProfile> rpmProfiles = new List<WebTool.RPMProfile>();
                try
                {
                    dtcs = WebTool.Instance.RequestTroubleCodes(WebTool.Clients.ENG, 0x03, WebTool.TroubleCodeGroup.AllGroups);
                    rpmProfiles = WebTool.Instance.GetRPMProfileData(WebTool.Clients.ENG);
                }
                catch (Exception e)
                {
                    Program.Log.DebugException("Failed to receive data from ECU for the report.", e);
                }

                // The app data set is a one-element list wrapping the RPM profiles; the XML
                // delegate casts it back to List<AppReportDataSource> and reads element 0, so its
                // type and size must stay as they are.
                List<AppReportDataSource> appReportDataSourceList = new List<AppReportDataSource>();
                appReportDataSourceList.Add(new AppReportDataSource(rpmProfiles));

                // "RPMProfile" is taken from the same AppReportDataSource object as "AppDataSet",
                // "EcuIdDataSet" is the cached fingerprint records, and "DTCDataSet" is the
                // trouble code list.
                return new List<Microsoft.Reporting.WinForms.ReportDataSource>()
                {
                    new Microsoft.Reporting.WinForms.ReportDataSource("AppDataSet", appReportDataSourceList),
                    new Microsoft.Reporting.WinForms.ReportDataSource("EcuIdDataSet", WebTool.Instance.CachedEcuId.FingerPrint),
                    new Microsoft.Reporting.WinForms.ReportDataSource("RPMProfile", appReportDataSourceList[0].RPMProfile),
                    new Microsoft.Reporting.WinForms.ReportDataSource("DTCDataSet", dtcs),
                };
            },
            (reportDef) =>
            {
                // The export delegate reads back what the data source delegate built; the firmware
                // version for the client element comes from this object.
                AppReportDataSource appDataSource = ((List<AppReportDataSource>)(reportDef.DataSources.Where(r => r.Name == "AppDataSet").FirstOrDefault()).Value)[0];
                // The skeleton holds empty troublecodes, rpm_profile and fingerprint elements that
                // the loops below fill. The "NVMYVin" item takes its value from the "EngSerial"
                // parameter, and each item uses the first value of its parameter.
                System.Xml.Linq.XDocument xdoc = new System.Xml.Linq.XDocument(
                    new System.Xml.Linq.XDeclaration("1.0", "utf-8", "yes"),
                    new System.Xml.Linq.XComment("Fentanex Motors Diagnostic Tool Report"),
                    new System.Xml.Linq.XElement("report",
                        new System.Xml.Linq.XElement("client",
                            new System.Xml.Linq.XAttribute("dealer", WebTool.Instance.DealerId),
                            new System.Xml.Linq.XElement("date", System.DateTime.Now),
                            new System.Xml.Linq.XElement("swversion", Program.VersionString),
                            new System.Xml.Linq.XElement("fwversion", appDataSource.FirmwareVersion)
                        ),
                        new System.Xml.Linq.XElement("ecuid",
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "CalibrationId"), reportDef.Parameters.Where(r => r.Name == "CalibrationId").FirstOrDefault().Values[0]),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "EngineHours"), reportDef.Parameters.Where(r => r.Name == "EngineHours").FirstOrDefault().Values[0]),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "NVMYVin"), reportDef.Parameters.Where(r => r.Name == "EngSerial").FirstOrDefault().Values[0]),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "SerialNumber"), reportDef.Parameters.Where(r => r.Name == "SerialNum").FirstOrDefault().Values[0])
                        ),
                        new System.Xml.Linq.XElement("troublecodes"),
                        new System.Xml.Linq.XElement("rpm_profile"),
                        new System.Xml.Linq.XElement("fingerprint")
                    )
                );

                System.Xml.Linq.XElement dtcsNode = xdoc.Descendants("troublecodes").FirstOrDefault();
                // Each trouble code becomes a code element holding its PCode string, in list
                // order; an empty list leaves the element empty.
                foreach (TroubleCode dtc in (IEnumerable<TroubleCode>)(reportDef.DataSources.Where(r => r.Name == "DTCDataSet").FirstOrDefault()).Value)
                {
                    dtcsNode.Add(new System.Xml.Linq.XElement("code", dtc.PCode));
                }

                System.Xml.Linq.XElement rpmNode = xdoc.Descendants("rpm_profile").FirstOrDefault();
                // One value element per profile entry, with the index in the item names: entry 0
                // gives C_N_OP_LIM_0 and N_OP_RG_0_MIN.
                for (int i = 0; i < appDataSource.RPMProfile.Count; i++)
                {
                    rpmNode.Add(
                        new System.Xml.Linq.XElement("value",
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "C_N_OP_LIM_" + i.ToString()), appDataSource.RPMProfile[i].C_N_OP_LIM),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "N_OP_RG_" + i.ToString() + "_MIN"), appDataSource.RPMProfile[i].N_OP_RG_MIN)
                        )
                    );
                }

                System.Xml.Linq.XElement fpNode = xdoc.Descendants("fingerprint").FirstOrDefault();
                // Each fingerprint record becomes a record element of five items, each field
                // written through ToHexString.
                foreach (FingerPrintRecord record in ((IEnumerable<FingerPrintRecord>)(reportDef.DataSources.Where(r => r.Name == "EcuIdDataSet").FirstOrDefault()).Value))
                {
                    fpNode.Add(
                        new System.Xml.Linq.XElement("record",
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "fp_boot_blif_cu"), record.fp_boot_blif_cu.ToHexString()),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "fp_appli_blif_cu"), record.fp_appli_blif_cu.ToHexString()),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "fp_calib_blif_cu"), record.fp_calib_blif_cu.ToHexString()),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "fp_calib_naming_blif_cu"), record.fp_calib_naming_blif_cu.ToHexString()),
                            new System.Xml.Linq.XElement("item", new System.Xml.Linq.XAttribute("name", "fp_enghour_blif_cu"), record.fp_enghour_blif_cu.ToHexString())
                        )
                    );
                }

                // The date element holds the local time when this delegate ran, not the time the
                // ECU data was read.
                return xdoc;
            });

            // Source names the report layout; the dictionary key "EcuIdReport" and the display
            // Name "ECU ID" are separate, and lookups go by the key.
            reportDefinition.Source = "RenveVo.Reports.EcuReport.rdlc";
            reportDefinition.Name = "ECU ID";
            this._reportDefinitions.Add("EcuIdReport", reportDefinition);
        }
    }
}
