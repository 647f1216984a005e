using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Devices;
using PRIVIVAN.DNL2.Core.EndPoints;
using PRIVIVAN.DNL2.Core.Protocols.Iso15765;

namespace RenveVo
{
    /// <summary>
    /// The vehicle interface and the ECU: connecting, the KWP2000 services sent through Engine,
    /// and the conversions of what they return. The identifier values are the ECU's (the
    /// VehicleInterface stand-in lists the same numbers).
    /// </summary>
    public partial class WebTool
    {
        #region Types

        public delegate void DeviceConnectionStateChangeDelegate(ConnectionStateChange reason, Exception e);

        public enum ConnectionStateChange
        {
            Connected,
            Disconnected,
            ConnectFailed
        }

        /// <summary>
        /// Items of ReadEcuIdentification (0x1A).
        /// </summary>
        public enum ECUIDItem : byte
        {
            CalibrationID = 0x90,
            NVMYProgDate = 0x91,
            SerialNumber = 0x92,
            NVMYProgStationOrganization = 0x93,
            NVMYVin = 0x94,
            MainHWNumber = 0x95,
            SAMNameECU = 0x96,
            EngineHours = 0x97,
            FpBootBlifCu = 0xA0,
            FpAppliBlifCu = 0xA1,
            FpCalibBlifCu = 0xA2,
            FpCalibNamingBlifCu = 0xA3,
            FpEnghourBlifCu = 0xA4
        }

        /// <summary>
        /// The units on the bus, by request CAN id; the engine is the only one.
        /// </summary>
        public enum Clients
        {
            ENG = 0x7E0
        }

        public enum TroubleCodeGroup
        {
            AllGroups = 0xFF00
        }

        /// <summary>
        /// Local identifiers of Read/WriteDataByLocalIdentifier (0x21, 0x3B); the fingerprints
        /// are written under their ECUIDItem values.
        /// </summary>
        public enum RecordLocalIdentifier : byte
        {
            EngineOperatingHourCounter = 0x01,
            RPMProfile = 0x02,
            fp_calib_blif_cu = 0xA2,
            fp_calib_naming_blif_cu = 0xA3,
            fp_enghour_blif_cu = 0xA4
        }

        public enum StartRoutineByLocalId_RoutineId : byte
        {
            EraseCode = 0xB0,
            EraseData = 0xB1,
            CheckReprogrammingDependencies = 0xB5,
            ReportReprogStatus = 0xB8
        }

        public enum StartDiagnosticSession_DiagnosticMode : byte
        {
            ECUProgrammingMode = 0x85
        }

        /// <summary>
        /// One engine speed range: its upper limit in rpm and the minutes run in it.
        /// </summary>
        public class RPMProfile
        {
            public int C_N_OP_LIM { get; set; }
            public int N_OP_RG_MIN { get; set; }
        }

        /// <summary>
        /// The ECU identification as last read (RequestECUId fills it), for the reports.
        /// </summary>
        public class EcuIdCache
        {
            private readonly Dictionary<ECUIDItem, byte[]> _items = new Dictionary<ECUIDItem, byte[]>();

            public EcuIdCache()
            {
                FingerPrint = Enumerable.Range(0, FingerPrintRecord.NumberOfRecords).Select(i => new FingerPrintRecord()).ToArray();
            }

            public FingerPrintRecord[] FingerPrint { get; private set; }

            /// <summary>
            /// The item as the ECU ID screen shows it; "NA" when it was not read. With filter, a
            /// text item holding 0x00 or 0xFF is "Empty".
            /// </summary>
            public string ItemToString(ECUIDItem item, bool filter)
            {
                byte[] value;
                lock (_items)
                    if (!_items.TryGetValue(item, out value))
                        return "NA";
                switch (item)
                {
                    case ECUIDItem.CalibrationID:
                        return Instance.ConvertCalibrationIdToString(value);
                    case ECUIDItem.NVMYProgDate:
                        DateTime date = Instance.ConvertRawProgrammingDate(value).ToLocalTime();
                        return date.ToLongDateString() + " " + date.ToLongTimeString();
                    case ECUIDItem.NVMYProgStationOrganization:
                        return value.ToHexString();
                    case ECUIDItem.EngineHours:
                        return (((value[0] << 8) + value[1]) * 0.1f).ToString("0.00");
                    default:
                        return filter && value.ContainsOneOf(0x00, 0xFF) ? "Empty" : Encoding.ASCII.GetString(value);
                }
            }

            /// <summary>
            /// Keeps the value; a fingerprint item is split into its records.
            /// </summary>
            internal void Store(ECUIDItem item, byte[] value)
            {
                lock (_items)
                {
                    _items[item] = value;
                    if (!FingerPrintRecord.ItemSize.ContainsKey(item))
                        return;
                    int size = FingerPrintRecord.ItemSize[item];
                    for (int i = 0; i < FingerPrintRecord.GetNumberOfRecordsForItem(item) && (i + 1) * size <= value.Length; i++)
                        FingerPrint[i][item] = value.Skip(i * size).Take(size).ToArray();
                }
            }
        }

        #endregion

        #region Constants

        private const byte SID_START_DIAGNOSTIC_SESSION = 0x10, SID_ECU_RESET = 0x11, SID_READ_FREEZE_FRAME_DATA = 0x12,
            SID_CLEAR_DIAGNOSTIC_INFORMATION = 0x14, SID_READ_DTC_BY_STATUS = 0x18,
            SID_READ_ECU_IDENTIFICATION = 0x1A, SID_READ_DATA_BY_LOCAL_ID = 0x21, SID_SECURITY_ACCESS = 0x27,
            SID_START_ROUTINE_BY_LOCAL_ID = 0x31, SID_REQUEST_DOWNLOAD = 0x34, SID_TRANSFER_DATA = 0x36,
            SID_REQUEST_TRANSFER_EXIT = 0x37, SID_WRITE_DATA_BY_LOCAL_ID = 0x3B;
        private const byte REQUEST_SEED = 0x01, SEND_KEY = 0x02;
        private const ushort SECURITY_KEY_MASK = 0x5AA5;
        private const int ECU_TIMEOUT = 2000;

        #endregion

        #region Events and properties

        public event DeviceConnectionStateChangeDelegate DeviceConnectionStateChanged;

        /// <summary>
        /// The connected vehicle interface; null when not connected.
        /// </summary>
        public IComLink Device { get; private set; }

        /// <summary>
        /// The diagnostic engine on Device; null when not connected.
        /// </summary>
        public Iso15765Engine Engine { get; private set; }

        /// <summary>
        /// The vehicle interface's firmware version; empty when not connected.
        /// </summary>
        public string FirmwareVersion
        {
            get { return Device == null ? "" : Device.FirmwareVersion; }
        }

        public EcuIdCache CachedEcuId { get; } = new EcuIdCache();

        #endregion

        #region Connection

        /// <summary>
        /// Connects to the vehicle interface at deviceIndex of the configured endpoint type's
        /// locations (a negative index takes DefaultDeviceIndex) and raises
        /// DeviceConnectionStateChanged: Connected, or ConnectFailed with the exception.
        /// </summary>
        public void Connect(int deviceIndex)
        {
            IComEndPoint endPoint = null;
            try
            {
                List<EndPointInfo> locations = EndPoint.QueryEndPointLocation(Configuration.EndPointType);
                endPoint = (IComEndPoint)Activator.CreateInstance(Configuration.EndPointType);
                endPoint.Connect(locations[deviceIndex < 0 ? Configuration.DefaultDeviceIndex : deviceIndex]);
                Device = new CANLink(endPoint);
                Engine = new Iso15765Engine(Device);
            }
            catch (Exception ex)
            {
                Program.Log.ErrorException("Failed to connect to the vehicle interface.", ex);
                if (endPoint != null && endPoint.Connected)
                    endPoint.Disconnect();
                Device = null;
                OnDeviceConnectionStateChanged(ConnectionStateChange.ConnectFailed, ex);
                return;
            }
            OnDeviceConnectionStateChanged(ConnectionStateChange.Connected, null);
        }

        /// <summary>
        /// Stops the data requester and closes the device; does nothing when not connected.
        /// </summary>
        public void Disconnect()
        {
            if (Device == null)
                return;
            if (_dataRequester != null)
            {
                // It is bound to this connection's Engine, so the next connection makes a new one.
                _dataRequester.Dispose();
                _dataRequester = null;
            }
            Device.Close();
            Device = null;
            Engine = null;
            OnDeviceConnectionStateChanged(ConnectionStateChange.Disconnected, null);
        }

        /// <summary>
        /// Sets the interface's receive filter slot to canId; 0 turns the slot off.
        /// </summary>
        public void EnableFilterForCANID(int filterIndex, short canId, int numRetries, int timeout)
        {
            ConnectedDevice().SetFilter(filterIndex, canId, numRetries, timeout);
        }

        #endregion

        #region Diagnostic services

        /// <summary>
        /// Opens the diagnostic session and unlocks the ECU: the key is the seed rotated left by 5
        /// bits, xor 0x5AA5.
        /// </summary>
        public void UnlockECU(StartDiagnosticSession_DiagnosticMode mode, int timeout)
        {
            Request(SID_START_DIAGNOSTIC_SESSION, 1, timeout, (byte)mode);
            byte[] seed = Request(SID_SECURITY_ACCESS, 1, timeout, REQUEST_SEED).Payload;
            int value = seed[1] << 8 | seed[2];
            int key = ((value << 5 | value >> 11) & 0xFFFF) ^ SECURITY_KEY_MASK;
            Request(SID_SECURITY_ACCESS, 1, timeout, SEND_KEY, (byte)(key >> 8), (byte)key);
        }

        public void ResetECU(int numRetries, int timeout)
        {
            Request(SID_ECU_RESET, numRetries, timeout, 0x01);
        }

        /// <summary>
        /// RequestDownload with a 3-byte address, data format 0 and a 3-byte length.
        /// </summary>
        public void RequestDownloadService(int numRetries, int timeout, uint startAddress, uint length)
        {
            Request(SID_REQUEST_DOWNLOAD, numRetries, timeout, (byte)(startAddress >> 16), (byte)(startAddress >> 8), (byte)startAddress,
                0x00, (byte)(length >> 16), (byte)(length >> 8), (byte)length);
        }

        public void TransferDataRequest(int numRetries, int timeout, byte[] data)
        {
            Request(SID_TRANSFER_DATA, numRetries, timeout, data);
        }

        public void RequestTransferExit(int numRetries, int timeout)
        {
            Request(SID_REQUEST_TRANSFER_EXIT, numRetries, timeout);
        }

        /// <summary>
        /// Returns the whole positive reply: 0x71, the routine id, then its results.
        /// </summary>
        public byte[] StartRoutineByLocalId(StartRoutineByLocalId_RoutineId routine, int numRetries, int timeout, byte[] parameters)
        {
            Iso15765Packet reply = Request(SID_START_ROUTINE_BY_LOCAL_ID, numRetries, timeout, new[] { (byte)routine }.Concat(parameters).ToArray());
            return new[] { reply.Service }.Concat(reply.Payload).ToArray();
        }

        public void WriteDataByLocalId(RecordLocalIdentifier id, int numRetries, int timeout, byte[] data)
        {
            Request(SID_WRITE_DATA_BY_LOCAL_ID, numRetries, timeout, new[] { (byte)id }.Concat(data).ToArray());
        }

        /// <summary>
        /// Returns the data after the local identifier.
        /// </summary>
        public byte[] ReadDataByLocalId(RecordLocalIdentifier id, int numRetries, int timeout)
        {
            return Request(SID_READ_DATA_BY_LOCAL_ID, numRetries, timeout, (byte)id).Payload.Skip(1).ToArray();
        }

        /// <summary>
        /// The engine-hour counter in 0.1 h.
        /// </summary>
        public ushort ReadEngineHours(int timeout)
        {
            byte[] data = ReadDataByLocalId(RecordLocalIdentifier.EngineOperatingHourCounter, 1, timeout);
            return (ushort)(data[0] << 8 | data[1]);
        }

        /// <summary>
        /// The engine hours of the newest fingerprint: decimal text of the 0.1 h counter.
        /// </summary>
        public float ReadFpEngineHours(int timeout)
        {
            byte[] records = RequestECUId(ECUIDItem.FpEnghourBlifCu, 1, timeout);
            int size = FingerPrintRecord.ItemSize[ECUIDItem.FpEnghourBlifCu];
            byte[] newest = Enumerable.Range(0, records.Length / size).Select(i => records.Skip(i * size).Take(size).ToArray())
                .Last(record => !record.IsAll(0xFF));
            return int.Parse(Encoding.ASCII.GetString(newest).Trim('\0')) * 0.1f;
        }

        /// <summary>
        /// Reads the item (a fingerprint item gives all its records) and keeps it in CachedEcuId.
        /// </summary>
        public byte[] RequestECUId(ECUIDItem item, int numRetries, int timeout)
        {
            byte[] value = Request(SID_READ_ECU_IDENTIFICATION, numRetries, timeout, (byte)item).Payload.Skip(1).ToArray();
            CachedEcuId.Store(item, value);
            return value;
        }

        /// <summary>
        /// The codes whose status byte shares a bit with status: each is 2 code bytes and a status.
        /// </summary>
        public IList<TroubleCode> RequestTroubleCodes(Clients client, byte status, TroubleCodeGroup group)
        {
            byte[] reply = Request(SID_READ_DTC_BY_STATUS, 1, ECU_TIMEOUT, status, (byte)((int)group >> 8), (byte)group).Payload;
            return Enumerable.Range(0, reply[0]).Select(i => new TroubleCode(1 + 3 * i, reply)).ToList();
        }

        /// <summary>
        /// Clears the codes of the group; AllGroups clears them all.
        /// </summary>
        public void ClearDiagnosticInformation(Clients client, TroubleCodeGroup group)
        {
            Request(SID_CLEAR_DIAGNOSTIC_INFORMATION, 1, ECU_TIMEOUT, (byte)((int)group >> 8), (byte)group);
        }

        /// <summary>
        /// The freeze frame stored with the code: the reply holds the code's 2 bytes, then the frame.
        /// </summary>
        public FreezeFrame RequestFreezeFrame(Clients client, TroubleCode code)
        {
            return new FreezeFrame(Request(SID_READ_FREEZE_FRAME_DATA, 1, ECU_TIMEOUT, code.RawCode[0], code.RawCode[1]));
        }

        public IList<RPMProfile> GetRPMProfileData(Clients client)
        {
            return GetRPMProfileData(ECU_TIMEOUT);
        }

        /// <summary>
        /// Each range is the limit (2 bytes) and the minutes (4 bytes), high byte first.
        /// </summary>
        public IList<RPMProfile> GetRPMProfileData(int timeout)
        {
            byte[] data = ReadDataByLocalId(RecordLocalIdentifier.RPMProfile, 1, timeout);
            return Enumerable.Range(0, data.Length / 6).Select(i => new RPMProfile
            {
                C_N_OP_LIM = data[6 * i] << 8 | data[6 * i + 1],
                N_OP_RG_MIN = data[6 * i + 2] << 24 | data[6 * i + 3] << 16 | data[6 * i + 4] << 8 | data[6 * i + 5]
            }).ToList();
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Reads the item as text (ASCII, or through process); null when it cannot be read or,
        /// with filter, when it holds 0x00 or 0xFF. With throwOnError a failed read throws.
        /// </summary>
        public string GetEcuIdItem(ECUIDItem item, bool filter, bool throwOnError, Func<byte[], string> process)
        {
            try
            {
                byte[] value = RequestECUId(item, 2, 500);
                if (filter && value.ContainsOneOf(0x00, 0xFF))
                    return null;
                return process == null ? Encoding.ASCII.GetString(value) : process(value);
            }
            catch (Exception ex) when (!throwOnError)
            {
                Program.Log.DebugException("Failed to read ECU ID item " + item, ex);
                return null;
            }
        }

        /// <summary>
        /// The 6-byte calibration id is ASCII, right-aligned and padded with zero bytes.
        /// </summary>
        public string ConvertCalibrationIdToString(byte[] calId)
        {
            return Encoding.ASCII.GetString(calId).Trim('\0');
        }

        public byte[] ConvertCalibrationIdStringToBytes(string calibrationId)
        {
            byte[] text = Encoding.ASCII.GetBytes(calibrationId);
            byte[] calId = new byte[6];
            int length = Math.Min(calId.Length, text.Length);
            Array.Copy(text, 0, calId, calId.Length - length, length);
            return calId;
        }

        /// <summary>
        /// The 8-byte fingerprint calibration name, written as Reflash writes it.
        /// </summary>
        public string ConvertCalibrationIdToString_FP(byte[] fpCalibNaming)
        {
            return Encoding.ASCII.GetString(fpCalibNaming).Trim('\0');
        }

        /// <summary>
        /// The programming date is ASCII "yyyyMMddHHmmss" in UTC.
        /// </summary>
        public DateTime ConvertRawProgrammingDate(byte[] raw)
        {
            return DateTime.ParseExact(Encoding.ASCII.GetString(raw), "yyyyMMddHHmmss", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        #endregion

        #region Private methods

        private IComLink ConnectedDevice()
        {
            if (Device == null)
                throw new InvalidOperationException("The vehicle interface is not connected.");
            return Device;
        }

        private Iso15765Packet Request(byte service, int numRetries, int timeout, params byte[] data)
        {
            ConnectedDevice();
            return Engine.Request(service, data, numRetries, timeout);
        }

        private void OnDeviceConnectionStateChanged(ConnectionStateChange reason, Exception e)
        {
            if (DeviceConnectionStateChanged != null)
                DeviceConnectionStateChanged(reason, e);
        }

        #endregion
    }
}
