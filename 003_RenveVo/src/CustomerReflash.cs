using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RenveVo.Properties;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Data;
using ToolLib;

namespace RenveVo
{
    /// <summary>
    /// Holds one reflash session. IdentifyECU must run first, since the other calls read _ecuid,
    /// which is null until then.
    /// </summary>
    public class CustomerReflash
    {
        /// <summary>
        /// A default Calibration, as set by NewReflash, has all three fields null.
        /// </summary>
        public struct Calibration
        {
            /// <summary>ECU Calibration file identifier</summary>
            public string Name;
            /// <summary>ECU Calibration file text description</summary>
            public string Description;
            /// <summary>ECU Calibration file variant information</summary>
            public string Variant;

            public Calibration(string name, string description, string variant)
            {
                Name = name;
                Description = description;
                Variant = variant;
            }
        }

        /// <summary>
        /// This class represents ECU Id information required to communicate with the Reflash web service. It might be possible 
        /// to feed this some other way, like by connecting to the ECU and reading identification items directly.
        /// </summary>
        public class ECUID: ICloneable
        {
            /// <summary>Id of ECU Calibration in flash/memory</summary>
            public string CalibrationID;
            /// <summary>Date/Time ECU was last programmed</summary>
            public string ProgrammingDate;
            /// <summary>Identification of station that was used for ECU Programming (aka AIN)</summary>
            public string ProgrammingStationOrganization;
            /// <summary>Serial number burned into the ECU</summary>
            public string SerialNumber;
            /// <summary>Vehicle Identification Number</summary>
            public string VIN;
            /// <summary>Hardware part number of the ECU</summary>
            public string MainHWNumber;
            /// <summary>Name of application software</summary>
            public string SAMNameECU;
            /// <summary>True if the calibration ID could not be read from the ECU</summary>
            public bool BadCalibration;

            /// <summary>
            /// Field-by-field copy; every field is a string or bool, so changing the copy's fields
            /// leaves this instance unchanged.
            /// </summary>
            public object Clone()
            {
                var other = new ECUID()
                {
                    CalibrationID = this.CalibrationID,
                    ProgrammingDate = this.ProgrammingDate,
                    ProgrammingStationOrganization = this.ProgrammingStationOrganization,
                    SerialNumber = this.SerialNumber,
                    VIN = this.VIN,
                    MainHWNumber = this.MainHWNumber,
                    SAMNameECU = this.SAMNameECU,
                    BadCalibration = this.BadCalibration
                };

                return other;
            }
        }

        /// <summary>
        /// Member Variables
        /// </summary>
        private ECUID _ecuid;
        private Calibration _calibrationToProgram;
        /// <summary>
        /// Set only when ReflashBegin answers OK, and passed back to ReflashComplete; null if
        /// programming never began.
        /// </summary>
        private string _reflashToken;

        /// <summary>
        /// Public Properties
        /// </summary>
        public ECUID EcuId { get { return _ecuid; } }

        public Calibration CalibrationToProgram 
        { 
            get { return _calibrationToProgram; } 
            set { _calibrationToProgram = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomerReflash()
        {
        }

        /// <summary>
        /// Initialize class for a new reflash
        /// </summary>
        public void NewReflash()
        {
            _calibrationToProgram = new Calibration();
        }

        public bool IdentifyECU()
        {
            // Fallback used only when the live calibration ID is null. It always returns true,
            // leaving CalibrationID as the fingerprint value or "", never null.
            Func<bool> identHackIfNecessary = () =>
            {
                try
                {
                    Program.Log.Trace("Calibration Id not available. Looking for an available Id within the fingerprint...");

                    int recNum = 0;
                    // recNum receives the index, 0 to 19, of the fingerprint record used.
                    this._ecuid.CalibrationID = GetLastCalIdFromFingerprint(ref recNum);
                    if (this._ecuid.CalibrationID == null)
                    {
                        Program.Log.Trace("Can't verify calibration Id from fingerprint.");
                        this._ecuid.CalibrationID = "";
                    }
                    else
                        Program.Log.Trace($"Calibration ID: {this._ecuid.CalibrationID} obtained from fingerprint record: {recNum}");

                    return true;
                }
                catch (Exception ex)
                {
                    Program.Log.DebugException("", ex);
                    this._ecuid.CalibrationID = "";

                    return true;
                }
            };

            _ecuid = GetECUID();

            // The || short-circuits, so the fingerprint is read only when the live ID is null; the
            // result is always true.
            return _ecuid.CalibrationID != null || identHackIfNecessary();
        }

        /// <summary>
        /// Query the server to determine which ECU calibrations could be programmed onto this vehicle.
        /// </summary>
        /// <param name="cals">Receives the ECU calibrations that could be programmed onto this vehicle</param>
        /// <returns>Status return from Reflash Service</returns>
        public FlashServiceReturnCode GetAvailableCalibrations(IList<Calibration> cals)
        {
            // Sends "false" when the ECU calibration could not be read live, "true" otherwise.
            string reloadFilter = _ecuid.BadCalibration ? "false" : "true";
            string[] response = WebTool.Instance.ReflashService.GetCalFilenames(WebTool.Instance.Authentication.SessionId, 
                _ecuid.CalibrationID, reloadFilter);

            FlashServiceReturnCode result = WebServiceHelpers.GetFlashServiceResponse(response);

            if (result == FlashServiceReturnCode.OK)
            {
                // Element 0 is the status, followed by name/variant pairs. Length 6 gives
                // arraySize 2, reading pairs 1-2 and 3-4 and ignoring a trailing unpaired element
                // 5.
                int arraySize = (response.Length - 1) / 2;

                for (int i = 1; i < arraySize * 2 + 1; i += 2)
                {
                    // Pairs with an empty name are dropped along with their variant.
                    if (!String.IsNullOrEmpty(response[i]))
                    {
                        cals.Add(new Calibration(response[i], "", response[i + 1]));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Notify the server that reflash programming has begun
        /// </summary>
        /// <returns>Status return from Reflash Service</returns>
        public FlashServiceReturnCode BeginProgramming()
        {
            string engineHours = null;

            try
            {
                engineHours = ReadEngineHoursFromECU();
            }
            catch (Exception e)
            {
                Program.Log.DebugException("Failed to read engine hours", e);
            }

            // The literal "Empty" is sent in place of a missing value, here and for the VIN.
            engineHours = (engineHours == null) ? "Empty" : engineHours;

            string vin = (this._ecuid.VIN == null) ? "Empty" : this._ecuid.VIN;

            string[] response = WebTool.Instance.ReflashService.ReflashBegin(WebTool.Instance.Authentication.SessionId,
                vin, engineHours, _ecuid.CalibrationID, CalibrationToProgram.Name);

            if (WebServiceHelpers.GetFlashServiceResponse(response) == FlashServiceReturnCode.OK)
            {
                // On OK, element 1 of the response is the reflash token.
                _reflashToken = response[1];
            }

            return WebServiceHelpers.GetFlashServiceResponse(response);
        }

        /// <summary>
        /// Notify the server that reflash programming is complete
        /// </summary>
        /// <param name="state">Reflash programming status</param>
        /// <param name="errorMessage">Explanation if reflash failed</param>
        /// <returns>Status return from Reflash Service</returns>
        public FlashServiceReturnCode? ProgrammingComplete(string state, string errorMessage, bool suppressException = false)
        {
            // Stays null only when the call throws and suppressException is true.
            FlashServiceReturnCode? returnCode = null;

            try
            {
                // Always try to call this, even if it fails client side. Otherwise reflash lock gets left hanging open.
                returnCode = WebTool.Instance.ReflashService.ReflashComplete(
                WebTool.Instance.Authentication.SessionId, _reflashToken, state, errorMessage);

                // A non-OK code is logged and returned, not thrown.
                if (returnCode != FlashServiceReturnCode.OK)
                    Program.Log.Error("Programming Complete/Server Error - " + returnCode.ToString());
            }
            catch (Exception e)
            {
                if (suppressException)
                    Program.Log.ErrorException("Programming Complete/Server Error", e);
                else
                    throw;
            }

            return returnCode;
        }

        public bool IsCalibrationInstalled(string name)
        {
            // Checks only that the file exists, not its content.
            return File.Exists(WebTool.GetCalibrationFilePath(name));
        }

        public bool ValidateCalibration(string name)
        {
            return true;
        }

        /// <summary>
        /// This function reads the minimum amounts of ECU Id that are required in order to talk to the
        /// reflash web service.
        /// </summary>
        /// <returns>ECU identification read from the ECU</returns>
        private ECUID GetECUID()
        {
            ECUID ret = new ECUID()
            {
                CalibrationID = WebTool.Instance.GetEcuIdItem(WebTool.ECUIDItem.CalibrationID, false, false,
                    (value) =>
                    {
                        return WebTool.Instance.ConvertCalibrationIdToString(value);
                    }),
                ProgrammingDate = WebTool.Instance.GetEcuIdItem(WebTool.ECUIDItem.NVMYProgDate, true, false,
                    (value) =>
                    {
                        // Shown in local time with the machine culture's long date and time
                        // formats, so the text varies between machines.
                        DateTime progDt = WebTool.Instance.ConvertRawProgrammingDate(value).ToLocalTime();
                        return progDt.ToLongDateString() + " " + progDt.ToLongTimeString();
                    }),
                ProgrammingStationOrganization = WebTool.Instance.GetEcuIdItem(WebTool.ECUIDItem.NVMYProgStationOrganization, false, false,
                    (value) =>
                    {
                        return PRIVIVAN.DNL2.Core.ExtensionMethods.ToHexString(value);
                    }),
                SerialNumber = WebTool.Instance.GetEcuIdItem(WebTool.ECUIDItem.SerialNumber, true, false, null),
                VIN = WebTool.Instance.GetEcuIdItem(WebTool.ECUIDItem.NVMYVin, true, false, null),
                MainHWNumber = WebTool.Instance.GetEcuIdItem(WebTool.ECUIDItem.MainHWNumber, true, false, null),
                SAMNameECU = WebTool.Instance.GetEcuIdItem(WebTool.ECUIDItem.SAMNameECU, true, false, null)
            };
            // Reflects only the live read; it stays true even after the fingerprint fallback fills
            // CalibrationID.
            ret.BadCalibration = ret.CalibrationID == null;

            return ret;
        }

        private string ReadEngineHoursFromECU()
        {
            byte[] buffer = new byte[2];

            // Uses the first 2 bytes of the reply; a shorter reply throws, and BeginProgramming
            // catches that and sends "Empty".
            Array.Copy(WebTool.Instance.ReadDataByLocalId(WebTool.RecordLocalIdentifier.EngineOperatingHourCounter, 
                2, 300), 0, buffer, 0, buffer.Length);
            // Big-endian count in 0.1-hour units: bytes 0x00 0x0F give 15, returned as 1.5 with
            // the current culture's decimal separator; at most 6553.5.
            ushort bigRawValue = (ushort)((buffer[0] << 8) + buffer[1]);
            float engineHoursCount = bigRawValue * 0.1F;

            return engineHoursCount.ToString();
        }

        private string GetLastCalIdFromFingerprint(ref int recNum)
        {
            string calId = null;
            // Twenty records, each created up front so ReadFingerPrintItem can copy into its
            // existing buffers.
            FingerPrintRecord[] allTheRecords = new FingerPrintRecord[20];

            for (int i = 0; i < allTheRecords.Length; ++i)
                allTheRecords[i] = new FingerPrintRecord();

            // Read failures are only logged inside, so records may keep their initial contents.
            ReadFingerPrintItem(WebTool.ECUIDItem.FpCalibNamingBlifCu, allTheRecords);

            // Find the newest flash record
            for (int i = allTheRecords.Length - 1; i >= 0; --i)
            {
                // A record of all 0xFF bytes counts as empty; scanning down from index 19, the
                // first non-empty record is taken as the newest. Null if all are empty.
                if (false == allTheRecords[i].fp_calib_naming_blif_cu.IsAll(0xFF))
                {
                    calId = WebTool.Instance.ConvertCalibrationIdToString_FP(allTheRecords[i].fp_calib_naming_blif_cu);
                    recNum = i;
                    break;
                }
            }

            return calId;
        }

        private void ReadFingerPrintItem(WebTool.ECUIDItem item, FingerPrintRecord[] fp)
        {
            byte[] rawValue = null;
            
            try
            {
                // One request returns every record for the item back to back.
                rawValue = WebTool.Instance.RequestECUId(item, 2, 500);

                // Record i starts at i times the first record's size: with 10-byte records, record
                // 3 is bytes 30-39. The record count must not exceed fp.Length.
                int sizeOfOneRec = fp[0][item].Length;

                for (int i = 0; i < FingerPrintRecord.GetNumberOfRecordsForItem(item); i++)
                    Array.Copy(rawValue, i * sizeOfOneRec, fp[i][item], 0, sizeOfOneRec);
            }
            catch (Exception ex)
            {
                // Swallowed here; a short reply stops copying partway, and records copied before
                // the failure keep their new data.
                Program.Log.TraceException("Failed to read fingerprint item: " + item.ToString(), ex);
            }
        }
    }
}
