/*
 * Builds a plain-text ECU identification report and writes it to a file. Save creates or
 * overwrites the file and calls the section writers in a fixed order: header, standard ID items,
 * fingerprint records, RPM profiles, engine hours, then footer. The data sections read through
 * WebTool.Instance. Most reads swallow a failure and print the NOT AVAILABLE text in its place,
 * while the RPM section logs the error and prints its own message. FetchItem is the shared request
 * wrapper that turns any exception into null, and the constants at the end set the retry count and
 * timeout for every ID request.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System;
using PRIVIVAN.DNL2.Core;

namespace RenveVo
{
    class ECUIDSaver
    {
        public static void Save(string filename)
        {
            // Note this will cause files to be overwritten
            using ( StreamWriter sw = new StreamWriter(System.IO.File.Create(filename)) )
            {
                // Any exception that escapes a section ends the report at that point, so later
                // sections and the footer are left out, and is passed on to the caller. Sections
                // are written in the order they appear in the file.
                try
                {
                    WriteFileHeader(sw);
                    WriteStandardItems(sw);
                    WriteFingerPrintItems(sw);
                    WriteRPMProfiles(sw);
                    WriteEngineHours(sw);
                    WriteFileFooter(sw);
                }
                catch (Exception)
                {
                    // Rethrowing with a bare throw keeps the original stack trace for the caller.
                    throw;
                }
                finally
                {
                    sw.Close();
                }
            }
        }

        #region helper methods

        private static void WriteEngineHours(StreamWriter sw)
        {
            // This default stays in place when the read throws, so a failure prints the same text
            // as other missing items.
            string hours = ECUIDSaver.ECUID_NODATA;

            try
            {
                // The value read is scaled by 0.1 and formatted with the current culture, so a
                // reading of 12345 prints as 1234.5.
                hours = (WebTool.Instance.ReadEngineHours(1000) * 0.1f).ToString();
            }
            catch (Exception)
            {
            }
            
            
            sw.WriteLine("Engine Hours: " + hours);
        }

        private static void WriteRPMProfiles(StreamWriter sw)
        {
            string border = new String('=', 50);
            
            sw.WriteLine("RPM Profiles");
            sw.WriteLine(border);

            // If the read or a later line throws part way through, the profile lines already
            // written stay in the file, followed by the failure message.
            try
            {
                IList<WebTool.RPMProfile> profiles = WebTool.Instance.GetRPMProfileData(2000);

                for (int i = 0; i < profiles.Count; ++i)
                {
                    // The labels are numbered from 1, so the first profile prints as C_N_OP_LIM_1
                    // and N_OP_RG_1_MIN.
                    sw.WriteLine("C_N_OP_LIM_" + (i + 1).ToString() + ": " + 
                                                profiles[i].C_N_OP_LIM + 
                                                "   N_OP_RG_" + (i + 1).ToString() + "_MIN: " + 
                                                profiles[i].N_OP_RG_MIN);
                }
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Unable to read RPM profile data for report.", ex);
                sw.WriteLine("Data Not Available");
            }

            // The closing border is written whether or not the read succeeded, so the section
            // keeps its frame.
            sw.WriteLine(border);
            // The string "\n" plus WriteLine's own terminator leaves a blank gap after the
            // section.
            sw.WriteLine("\n");
        }

        private static void WriteFingerPrintItems(StreamWriter sw)
        {
            // All 20 records are created before any fetch, because FetchFingerPrintItem copies
            // into buffers the records already hold and reads the size from record 0.
            FingerPrintRecord[] fprints = new FingerPrintRecord[NUM_FINGERPRINT_ENTRIES];
            for (int i = 0; i < fprints.Length; i++)
            {
                fprints[i] = new FingerPrintRecord();
            }

            // Each call fills one field across the records from a single request, so a failed item
            // blanks only that field.
            FetchFingerPrintItem(fprints, WebTool.ECUIDItem.FpBootBlifCu, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            FetchFingerPrintItem(fprints, WebTool.ECUIDItem.FpAppliBlifCu, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            FetchFingerPrintItem(fprints, WebTool.ECUIDItem.FpCalibBlifCu, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            FetchFingerPrintItem(fprints, WebTool.ECUIDItem.FpCalibNamingBlifCu, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            FetchFingerPrintItem(fprints, WebTool.ECUIDItem.FpEnghourBlifCu, ECUID_NUMRETRIES, ECUID_TIMEOUT);

            sw.WriteLine("\r\nFingerprint Records 1-" + fprints.Length.ToString());
            sw.WriteLine("--------------------------\r\n\r\n");

            for (int i = 0; i < fprints.Length; i++)
            {
                WriteFingerPrintRecord(sw, fprints, i);
            }
        }

        /// <summary>
        /// Prints one record's five fields as hex, and prints NOT AVAILABLE for any field left null
        /// by a failed fetch.
        /// </summary>
        private static void WriteFingerPrintRecord(StreamWriter sw, FingerPrintRecord[] records, int index)
        {
            sw.WriteLine("\tRecord " + (index + 1).ToString());
            sw.WriteLine("\t--------------------------");
            sw.Write("\tfp_boot_blif_cu: ");
            sw.WriteLine((records[index].fp_boot_blif_cu == null) ? ECUID_NODATA : records[index].fp_boot_blif_cu.ToHexString());
            sw.Write("\tfp_appli_blif_cu: ");
            sw.WriteLine((records[index].fp_appli_blif_cu == null) ? ECUID_NODATA : records[index].fp_appli_blif_cu.ToHexString());
            sw.Write("\tfp_calib_blif_cu: ");
            sw.WriteLine((records[index].fp_calib_blif_cu == null) ? ECUID_NODATA : records[index].fp_calib_blif_cu.ToHexString());
            sw.Write("\tfp_calib_naming_blif_cu: ");
            sw.WriteLine((records[index].fp_calib_naming_blif_cu == null) ? ECUID_NODATA : records[index].fp_calib_naming_blif_cu.ToHexString());
            sw.Write("\tfp_fp_enghour_blif_cu: ");
            sw.WriteLine((records[index].fp_enghour_blif_cu == null) ? ECUID_NODATA : records[index].fp_enghour_blif_cu.ToHexString());
            sw.WriteLine("\r\n");
        }

        private static void WriteStandardItems(StreamWriter sw)
        {
            // The same variable is reused for every item, and each fetch overwrites it before it
            // is read.
            byte[] raw = null;
            
            sw.WriteLine("\r\n\r\nStandard ID Items");
            sw.WriteLine("--------------------------\r\n");

            // NVMY Prog Date
            sw.Write("\tNVMY_PROG_DATE: ");
            raw = FetchItem(WebTool.ECUIDItem.NVMYProgDate, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            if (raw == null)
            {
                sw.WriteLine(ECUID_NODATA);
            }
            else
            {
                // The raw bytes are converted, moved to local time and printed in the long date
                // and time formats of the current culture.
                DateTime dt = WebTool.Instance.ConvertRawProgrammingDate(raw).ToLocalTime();
                sw.WriteLine(dt.ToLongDateString() + " " + dt.ToLongTimeString());
            }

            // NVMY Vin
            sw.Write("\tNVMY_VIN: ");
            raw = FetchItem(WebTool.ECUIDItem.NVMYVin, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            // ASCII decoding turns any byte above 127 into a question mark.
            sw.WriteLine(((raw == null) ? ECUID_NODATA : System.Text.Encoding.ASCII.GetString(raw)));

            // NVMY Programming Station Org
            sw.Write("\tNVMY_PROG_STATION_ORGANIZATION: ");
            raw = FetchItem(WebTool.ECUIDItem.NVMYProgStationOrganization, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            // This item is printed as hex instead of being decoded as text.
            sw.WriteLine(((raw == null) ? ECUID_NODATA : raw.ToHexString()));

            // Serial Number
            sw.Write("\tSERIAL_NUMBER: ");
            raw = FetchItem(WebTool.ECUIDItem.SerialNumber, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            sw.WriteLine(((raw == null) ? ECUID_NODATA : System.Text.Encoding.ASCII.GetString(raw)));

            // ECU Name
            sw.Write("\tSAM_NAME_ECU: ");
            raw = FetchItem(WebTool.ECUIDItem.SAMNameECU, ECUID_NUMRETRIES, ECUID_TIMEOUT);
            sw.WriteLine(((raw == null) ? ECUID_NODATA : System.Text.Encoding.ASCII.GetString(raw)));

        }

        private static void WriteFileHeader(StreamWriter sw)
        {
            sw.WriteLine("**************************************************");
            sw.WriteLine("**");
            sw.WriteLine("**\tECU ID Report");
            sw.WriteLine("**\tFentanex Motors Diagnostic Tool v" + Application.ProductVersion);
            sw.WriteLine("**\t" + DateTime.Now.ToString());
            sw.WriteLine("**");
            sw.WriteLine("**************************************************");
        }

        private static void WriteFileFooter(StreamWriter sw)
        {
            sw.WriteLine("\r\n\r\n#END OF REPORT");
        }

        #endregion

        #region fetching helpers
        /// <summary>
        /// Swallowing every exception means callers cannot tell a timeout from an error, and both
        /// print as missing data.
        /// </summary>
        private static byte[] FetchItem(WebTool.ECUIDItem item, int numRetries, int timeout)
        {
            byte[] ret = null;

            try
            {
                ret = WebTool.Instance.RequestECUId(item, numRetries, timeout);
            }
            catch (Exception)
            {
            }

            return ret;
        }

        private static void FetchFingerPrintItem(FingerPrintRecord[] records, WebTool.ECUIDItem item, int numRetries, int timeout)
        {
            byte[] raw = FetchItem(item, numRetries, timeout);
            // The slice size is the length of record 0's buffer for this item. Record i takes
            // bytes i*itemSize through i*itemSize+itemSize-1, so with a size of 4, record 2 gets
            // bytes 8 to 11.
            int itemSize = records[0][item].Length;

            // The loop count comes from the item, not from the array length, so records past that
            // count keep the buffers their constructor gave them.
            for (int i = 0; i < FingerPrintRecord.GetNumberOfRecordsForItem(item); i++)
            {
                if (raw == null)
                {
                    records[i][item] = null;
                }
                else
                {
                    // The raw buffer must hold at least count times itemSize bytes, or Array.Copy
                    // throws, and nothing in this class catches that, so Save stops.
                    Array.Copy(raw, (i * itemSize), records[i][item], 0, itemSize);
                }
            }
        }
        #endregion

        private const string ECUID_NODATA = "NOT AVAILABLE";
        /// <summary>
        /// A count of 1 and a 500 timeout are passed unchanged to every RequestECUId call.
        /// </summary>
        private const int ECUID_NUMRETRIES = 1;
        private const int ECUID_TIMEOUT = 500;
        /// <summary>
        /// This sets the array size and the upper number in the fingerprint section heading.
        /// </summary>
        private const int NUM_FINGERPRINT_ENTRIES = 20;
    }
}
