/*
 * Reprograms an ECU with a calibration image over the WebTool device and reports progress through
 * ReflashStatusReceived. FlashBinaryImage decrypts and parses an encrypted binary image, then
 * checks its calibration ID against the file name. FlashHexImage loads a hex file into a page
 * pre-filled with 0xFF. Both entry points build a ReflashBeginArg and pass it to BeginReflash,
 * which runs the unlock, fingerprint, erase, download and status-check steps in a fixed order and
 * then logs the outcome in EndReflash. The whole session runs synchronously on the caller's
 * thread, and its state lives in instance fields that BeginReflash resets.
 */
using PRIVIVAN.DNL2.Core;
using PRIVIVAN.DNL2.Core.Protocols.Iso15765;
using NLog;
using System;
using System.IO;
using System.Text;

namespace RenveVo
{
    class Reflash
    {
        /// <summary>
        /// Arguments of the session under way; the calibration-name fingerprint takes its
        /// calibration ID bytes from here.
        /// </summary>
        private ReflashBeginArg _beginArg;
        /// <summary>
        /// Cumulative percentage: each Status call adds its step weight, and EndReflash sets it to
        /// 100 on success.
        /// </summary>
        private float _reflashProgress;
        private HexFile _calibration;
        /// <summary>
        /// Share of the 89 percent transfer budget given to each chunk sent.
        /// </summary>
        private float _progressPerPacket;
        /// <summary>
        /// Byte offset into page 0 of the next chunk to send, which is also reported as
        /// BytesWritten.
        /// </summary>
        private int _currentCalibrationOffset;
        /// <summary>
        /// Engine hours as two big-endian bytes, filled by ReadEngineHours before the engine-hour
        /// fingerprint is built from them.
        /// </summary>
        private byte[] _engineHours;
        private ReflashState _reflashState;
        private const int REQUEST_RETRIES = 1;
        private const int REQUEST_TIMEOUT = 5000;
        /// <summary>
        /// Largest payload per TransferDataRequest (240 bytes); the last chunk carries whatever
        /// remains.
        /// </summary>
        private const byte PAYLOAD_CHUNK_SIZE = 0xF0;
        /// <summary>
        /// Environment.TickCount in milliseconds at session start, used by EndReflash for the
        /// elapsed time.
        /// </summary>
        private int _reflashStartTime;
        private byte[] _vin;
        /// <summary>
        /// Calibration ID string, set by either entry point and exposed through CalibrationID.
        /// </summary>
        private string _calibrationId;

        public ReflashState State { get { return _reflashState; } }
        public string CalibrationID { get { return _calibrationId; } }

        public Reflash()
        {
            _reflashState = ReflashState.NotStarted;
        }

        /// <summary>
        /// Any exception during setup, such as a failed decryption or parse, ends the session as
        /// Error with "Programming failed to start"; once BeginReflash is called, it handles its
        /// own failures.
        /// </summary>
        public void FlashBinaryImage(string filename)
        {
            try
            {
                // A new flash log is opened before anything is logged, so this session's messages
                // go into their own log.
                Program.CreateNewFlashLog();
                _reflashStartTime = Environment.TickCount;
                Program.FlashLog.Info("\r\n***\r\n" +
                                      "\tStarting new binary image programming session\r\n" +
                                      "\tDate: " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() +
                                      "\r\n" + "\tFile: " + filename + "\r\n" + "***");
                HexFile calibration = null;

                // Decrypt it:
                var bitlocker = BitLocker.Open(Properties.Resources.img, BitLocker.OpenOption.None);
                // The AES-256 password (ASCII-decoded) and the salt are read from the bundled
                // resource, and the resource is disposed once the Encryptor holds them.
                var algorithm = new Encryptor(
                    Encryptor.Algorithm.AES,
                    Encryptor.KeySizes.Bits256,
                    Encoding.ASCII.GetString(bitlocker.ReadValue(BitLocker.Slot.EncryptionPassword)),
                    bitlocker.ReadValue(BitLocker.Slot.EncryptionSalt));
                bitlocker.Dispose();

                // Read encrypted data from file:
                byte[] fileData;
                // The whole file is decrypted into memory before any parsing.
                using (var fileStream = File.Open(filename, FileMode.Open, FileAccess.Read))
                {
                    fileData = algorithm.Decrypt(fileStream);
                }

                // Read binary file format from the source:
                var binaryFile = new BinaryFlashImage();
                // The decrypted bytes are parsed as a BinaryFlashImage and converted to a HexFile;
                // only page 0 of that file is transferred later.
                binaryFile.Read(new BinaryReader(new MemoryStream(fileData)));
                calibration = binaryFile.ToHexFile();

                // Get the ECU ID of the calibration:
                _calibrationId = WebTool.Instance.ConvertCalibrationIdToString(binaryFile.CalID);
                // The file name without its extension must equal the image's own calibration ID;
                // for example, an image whose ID converts to "ABC123" is accepted only from a file
                // named ABC123. A mismatch ends the session as Error before anything is sent to
                // the ECU.
                if (_calibrationId != Path.GetFileNameWithoutExtension(filename))
                {
                    EndReflash(
                        ReflashState.Error, null,
                        "The calibration ID is incorrect. Expected calibration ID is: " + _calibrationId +
                        " but got: " + Path.GetFileNameWithoutExtension(filename));
                    return;
                }

                // Reprogram:
                var beginArg = new ReflashBeginArg(WebTool.Instance.Device, calibration, binaryFile.CalID, string.Empty);
                // BeginReflash catches its own exceptions, so the catch below covers only the
                // setup steps above.
                BeginReflash(beginArg);
            }
            catch (Exception e)
            {
                EndReflash(ReflashState.Error, e, "Programming failed to start");
            }
        }

        /// <summary>
        /// The caller supplies the calibration ID; it is converted to bytes for the session and is
        /// not checked against the file.
        /// </summary>
        public void FlashHexImage(string filename, string calibrationId)
        {
            try
            {
                Program.CreateNewFlashLog();
                _reflashStartTime = Environment.TickCount;
                Program.FlashLog.Info("\r\n***\r\n" +
                                      "\tStarting new hex image programming session\r\n" +
                                      "\tDate: " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() +
                                      "\r\n" + "\tFile: " + filename + "\r\n" + "***");
                var calibration = new HexFile();

                // Pre-populate the image with default erase value
                uint pageLength = HexFile.FindLargestAddress(filename) - 0x20000;
                // The page runs from 0x20000 up to the file's largest address and starts out as
                // 0xFF. Any address the file does not cover is therefore sent as 0xFF.
                calibration.AddPage(new MemoryPage(0x20000, pageLength, 0xFF));

                // Read the target section of the source file, overwriting the calpage area
                calibration.LoadFile(filename);

                // Get the ECU ID of the calibration:
                var calId = WebTool.Instance.ConvertCalibrationIdStringToBytes(calibrationId);
                _calibrationId = calibrationId;

                // Reprogram:
                var beginArg = new ReflashBeginArg(WebTool.Instance.Device, calibration, calId, string.Empty);
                BeginReflash(beginArg);
            }
            catch (Exception e)
            {
                EndReflash(ReflashState.Error, e, "Programming failed to start");
            }
        }

        /// <summary>
        /// The steps must run in this order. Engine hours are read before their fingerprint is
        /// built. The ECU is unlocked into programming mode before any write. Both erase routines
        /// run before the download. The status report is checked before the reset. Any exception
        /// stops the sequence and ends the session as Error. An invalid report ends it as Error
        /// without the reset.
        /// </summary>
        private void BeginReflash(ReflashBeginArg beginArg)
        {
            _beginArg = beginArg;
            _reflashProgress = 0;
            _calibration = _beginArg.Calibration;
            _reflashState = ReflashState.Running;
            // The chunk count is rounded up. For example, a 4096-byte page gives (4096 + 239) /
            // 240 = 18 packets: 17 of 240 bytes and one of 16. Each packet is then worth 89 / 18 ≈
            // 4.94 percent.
            var packetCount = (int)((_calibration.Pages[0].Length + PAYLOAD_CHUNK_SIZE - 1) / PAYLOAD_CHUNK_SIZE);
            // The 89% for the transfer plus the fixed Status steps (1+1+1+1+1+1+0.5+0.5 before the
            // reset, 3+1 after) makes 100. A change to any step's weight shifts the total.
            _progressPerPacket = 89.0f / packetCount;
            // The offset restarts at zero so that a later session on this same object resends the
            // whole page.
            _currentCalibrationOffset = 0;

            // Hack to show sent and received data
            WebTool.Instance.Device.DataReceived += Device_DataReceived;
            // These handlers only log at Trace level; EndReflash removes all three subscriptions.
            WebTool.Instance.Device.DataSent += Device_DataSent;

            // Hack to show Engine PGNs:
            WebTool.Instance.Engine.PacketReceived += Engine_PacketReceived;

            // Do the following to reprogram the ECU:
            try
            {
                // ReadEngineHours logs a failed read and substitutes zero, so a failed read does
                // not stop the session.
                ReadEngineHours();

                // This call uses a timeout of 10000 in place of REQUEST_TIMEOUT.
                WebTool.Instance.UnlockECU(
                    WebTool.StartDiagnosticSession_DiagnosticMode.ECUProgrammingMode, 10000);
                // Each fingerprint write swallows only a GeneralProgrammingFailure NACK and skips
                // its progress step in that case; any other error aborts the session.
                WriteFingerprint_fp_calib_blif_cu();
                WriteFingerprint_fp_calib_naming_blif_cu();
                WriteFingerprint_fp_enghour_blif_cu();
                EraseCode();
                EraseData();
                WriteCalibration();
                CheckReprogrammingDepends();
                // ReportProgrammingStatus returns the raw routine response, and
                // ValidateProgrammingReport checks it byte by byte.
                if (ValidateProgrammingReport(ReportProgrammingStatus()))
                {
                    DoPostProgrammingActions();
                }
                else
                {
                    EndReflash(ReflashState.Error, null, "Programming status report invalid");
                    return;
                }

                EndReflash(ReflashState.Finished, null, "Reflash Successful");
            }
            catch (Exception e)
            {
                EndReflash(ReflashState.Error, e, "Reflash Failed");
            }
        }

        /// <summary>
        /// The step weight is added to the running total before reporting, so Progress is
        /// cumulative; the total still advances when no handler is attached.
        /// </summary>
        private void Status(float progress, string msg = "")
        {
            _reflashProgress += progress;

            if (ReflashStatusReceived != null)
            {
                var status = new ReflashStatus(
                    this, _reflashProgress, _currentCalibrationOffset,
                    (int)_calibration.Pages[0].Length, _reflashState, msg);
                ReflashStatusReceived(status);
            }
        }

        /// <summary>
        /// The reset is sent first. Both progress steps (3 and 1) are reported only after the reset
        /// returns, and a reset failure propagates to BeginReflash, which ends the session as
        /// Error.
        /// </summary>
        private void DoPostProgrammingActions()
        {
            WebTool.Instance.ResetECU(REQUEST_RETRIES, REQUEST_TIMEOUT);
            Status(3.0f, "Begin Post Programming");

            Status(1.0f, "Post Programming Complete");
        }

        /// <summary>
        /// Splits the 16-bit hour count into big-endian bytes; for example, 1234 (0x04D2) becomes
        /// {0x04, 0xD2}. On any read failure the method logs the error and leaves two zero bytes,
        /// so the fingerprint records 0.
        /// </summary>
        private void ReadEngineHours()
        {
            try
            {
                ushort engineHours = WebTool.Instance.ReadEngineHours(REQUEST_TIMEOUT);
                _engineHours = new byte[2];
                _engineHours[0] = (byte)((engineHours & 0xFF00) >> 8);
                _engineHours[1] = (byte)(engineHours & 0xFF);
            }
            catch (Exception e)
            {
                Program.FlashLog.ErrorException("Failed to read engine hours from ECU. Value written " +
                                                "at end of programming will be incorrect.\r\n", e);
                _engineHours = new byte[2];
            }

            // This progress step is counted whether or not the read succeeded.
            Status(1.0f, "Engine Hours Written");
        }

        private void ReadVIN()
        {
            try
            {
                _vin = WebTool.Instance.RequestECUId(WebTool.ECUIDItem.NVMYVin, REQUEST_RETRIES, REQUEST_TIMEOUT);
            }
            catch (Exception e)
            {
                Program.FlashLog.ErrorException( "Failed to read VIN.", e);
                // Write dummy data, to preserve backwards compatibility with the Windows tool.
                const string dummyVin = "00000000000000000";
                _vin = Encoding.Default.GetBytes(dummyVin);
            }
        }

        /// <summary>
        /// Only page 0 of the calibration is downloaded. The download request announces its start
        /// address and length, the loop sends chunks until the offset reaches that length, and the
        /// transfer exit closes the download.
        /// </summary>
        private void WriteCalibration()
        {
            // This request will signal the ECU that we are about to transfer the calibration
            WebTool.Instance.RequestDownloadService(REQUEST_RETRIES, REQUEST_TIMEOUT, _calibration.Pages[0].StartAddress,
                                                    _calibration.Pages[0].Length);

            // Transfer in chunks until the entire calibration is transmitted.
            while (_currentCalibrationOffset < _calibration.Pages[0].Length)
            {
                // Each call advances _currentCalibrationOffset by the size of the chunk it sent,
                // which is what ends the loop.
                SendNextDataChunk();
            }

            // Tell the ECU that the calibration transmission is complete:
            WebTool.Instance.RequestTransferExit(REQUEST_RETRIES, REQUEST_TIMEOUT);
        }

        /// <summary>
        /// Writes the dealer ID as ASCII right-aligned in 6 bytes, padded with 0x00 on the left;
        /// for example, "1234" becomes {0, 0, '1', '2', '3', '4'}. An ID longer than 6 characters
        /// keeps its first 6. A non-numeric ID makes Convert.ToInt64 throw a FormatException, which
        /// this catch does not handle, so it aborts the session.
        /// </summary>
        private void WriteFingerprint_fp_calib_blif_cu()
        {
            try
            {
                const int fpCalibSize = 6;

                var fpCalib = new byte[fpCalibSize];
                for (int i = 0; i < fpCalib.Length; i++)
                {
                    fpCalib[i] = 0;
                }

                // Validate that the dealerId is a number:
                Convert.ToInt64(WebTool.Instance.DealerId);

                // Copy the dealerID into the byte array, and then zero-pad appropriately.
                var temp = Encoding.ASCII.GetBytes(WebTool.Instance.DealerId);
                int len = temp.Length > fpCalibSize ? fpCalibSize : temp.Length;
                int start = fpCalibSize - len;
                Array.Copy(temp, 0, fpCalib, start, len);

                // Write to the module:
                WebTool.Instance.WriteDataByLocalId(
                    WebTool.RecordLocalIdentifier.fp_calib_blif_cu, REQUEST_RETRIES, REQUEST_TIMEOUT, fpCalib);
                Status(1.0f, "(FP) Calibration ID Written");
            }
            catch (NackException e)
            {
                // Only a GeneralProgrammingFailure NACK is ignored, and its progress step is then
                // skipped; any other NACK reason is rethrown.
                if (e.Reason != NackException.NackReason.GeneralProgrammingFailure)
                {
                    throw;
                }
                // Otherwise; ignore.
            }
        }

        /// <summary>
        /// Writes the session's calibration ID as ASCII right-aligned in 8 bytes, padded with 0x00;
        /// for example, "ABC123" becomes {0, 0, 'A', 'B', 'C', '1', '2', '3'}. A longer ID keeps
        /// its first 8 characters. The string is rebuilt from the byte form held in _beginArg.
        /// </summary>
        private void WriteFingerprint_fp_calib_naming_blif_cu()
        {
            try
            {
                const int fpCalibSize = 8;

                var fpCalibNaming = new byte[fpCalibSize];
                for (int i = 0; i < fpCalibNaming.Length; i++)
                {
                    fpCalibNaming[i] = 0;
                }

                var fingerprint = WebTool.Instance.ConvertCalibrationIdToString(_beginArg.CalibrationID);

                // Copy the bytes from the fingerprint into the locked byte array:
                var temp = Encoding.ASCII.GetBytes(fingerprint);
                var len = temp.Length > fpCalibSize ? fpCalibSize : temp.Length;
                var start = fpCalibSize - len;
                Array.Copy(temp, 0, fpCalibNaming, start, len);

                // Write 8 bytes
                WebTool.Instance.WriteDataByLocalId(
                    WebTool.RecordLocalIdentifier.fp_calib_naming_blif_cu, REQUEST_RETRIES, REQUEST_TIMEOUT, fpCalibNaming);
                Status(1.0f, "(FP) Calibration Name Written");
            }
            catch (NackException e)
            {
                if (e.Reason != NackException.NackReason.GeneralProgrammingFailure)
                {
                    throw;
                }
                // Otherwise; ignore.
            }
        }

        /// <summary>
        /// Writes the engine hours as decimal ASCII right-aligned in 4 bytes, padded with 0x00. For
        /// example, 56 gives {0, 0, '5', '6'} and a failed read gives {0, 0, 0, '0'}. Values of
        /// 10000 or more keep only their first four digits, so 12345 is written as '1', '2', '3',
        /// '4'.
        /// </summary>
        private void WriteFingerprint_fp_enghour_blif_cu()
        {
            try
            {
                const int fpEngHour = 4;

                var fpEnginehours = new byte[fpEngHour];
                for (int i = 0; i < fpEnginehours.Length; i++)
                {
                    fpEnginehours[i] = 0;
                }

                // Rebuilds the 16-bit value from the big-endian bytes that ReadEngineHours stored.
                var temp = Encoding.ASCII.GetBytes(Convert.ToString((_engineHours[0] << 8) + _engineHours[1]));
                var len = temp.Length > fpEngHour ? fpEngHour : temp.Length;
                var start = fpEngHour - len;
                Array.Copy(temp, 0, fpEnginehours, start, len);

                // Write 4 bytes
                WebTool.Instance.WriteDataByLocalId(
                    WebTool.RecordLocalIdentifier.fp_enghour_blif_cu, REQUEST_RETRIES, REQUEST_TIMEOUT, fpEnginehours);
                Status(1.0f, "(FP) Engine Hours Written");
            }
            catch (NackException e)
            {
                if (e.Reason != NackException.NackReason.GeneralProgrammingFailure)
                {
                    throw;
                }
                // Otherwise; ignore.
            }
        }

        /// <summary>
        /// The progress step is reported before the routine starts, so its message shows while the
        /// erase runs.
        /// </summary>
        private byte[] EraseCode()
        {
            Status(1.0f, "Erasing Code");
            return WebTool.Instance.StartRoutineByLocalId(
                WebTool.StartRoutineByLocalId_RoutineId.EraseCode, REQUEST_RETRIES, REQUEST_TIMEOUT, new byte[0]);
        }

        private byte[] EraseData()
        {
            Status(1.0f, "Erasing Data");
            return WebTool.Instance.StartRoutineByLocalId(
                WebTool.StartRoutineByLocalId_RoutineId.EraseData, REQUEST_RETRIES, REQUEST_TIMEOUT, new byte[0]);
        }

        private byte[] CheckReprogrammingDepends()
        {
            Status(0.5f, "Checking Reprogramming Dependencies");
            return WebTool.Instance.StartRoutineByLocalId(
                WebTool.StartRoutineByLocalId_RoutineId.CheckReprogrammingDependencies, REQUEST_RETRIES, REQUEST_TIMEOUT, new byte[0]);
        }

        /// <summary>
        /// The response goes to ValidateProgrammingReport.
        /// </summary>
        private byte[] ReportProgrammingStatus()
        {
            Status(0.5f, "Reporting Programming Status");
            return WebTool.Instance.StartRoutineByLocalId(
                WebTool.StartRoutineByLocalId_RoutineId.ReportReprogStatus, REQUEST_RETRIES, REQUEST_TIMEOUT, new byte[0]);
        }

        /// <summary>
        /// Accepts the response only if bytes 1 to 4 equal the four fixed values; byte 0 is not
        /// checked. A response shorter than five bytes throws IndexOutOfRangeException, which
        /// BeginReflash turns into an Error ending.
        /// </summary>
        private bool ValidateProgrammingReport(byte[] response)
        {
            return (response[1] == 0xB8 && response[2] == 0x00 && response[3] == 0xBB && response[4] == 0xA0);
        }

        /// <summary>
        /// Sends a full 240-byte chunk while more than that remains, otherwise only the remainder.
        /// For example, at offset 4080 of 4096, 4080 + 240 &gt;= 4096, so 16 bytes go out. The
        /// offset advances only after TransferDataRequest returns.
        /// </summary>
        private void SendNextDataChunk()
        {
            var chunkSize = _currentCalibrationOffset + PAYLOAD_CHUNK_SIZE >= _calibration.Pages[0].Data.Length
                ? (int)(_calibration.Pages[0].Length - _currentCalibrationOffset)
                : PAYLOAD_CHUNK_SIZE;

            var packetPayload = new byte[chunkSize];

            Array.Copy(_calibration.Pages[0].Data, _currentCalibrationOffset, packetPayload, 0, chunkSize);
            WebTool.Instance.TransferDataRequest(REQUEST_RETRIES, REQUEST_TIMEOUT, packetPayload);

            _currentCalibrationOffset += chunkSize;
            Status(_progressPerPacket, "Data Transfer");
        }

        /// <summary>
        /// Logs the outcome with the elapsed time, stores the final state, removes the three
        /// handlers, prunes old logs and raises one last status. It also runs when setup fails
        /// before BeginReflash: TotalBytes then falls back to 0 if no calibration was loaded, and
        /// removing handlers that were never added has no effect.
        /// </summary>
        private void EndReflash(ReflashState state, Exception exception, string reason)
        {
            // Integer division is used: for example, 125000 ms gives 125 s, shown as 02:05.
            var elapsedTimeSecs = (Environment.TickCount - _reflashStartTime) / 1000;
            var mins = elapsedTimeSecs / 60;
            var msg = "\r\n***\r\n" + "\tProgramming complete.\n" + "\tState = " + state.ToString() + "\r\n\tReason = " +
                      reason + "\r\n" + "\tElapsed Time: = " + string.Format("{0:00}:{1:00}", mins, elapsedTimeSecs % 60) +
                      "\r\n***\r\n";
            if (exception != null)
            {
                Program.FlashLog.ErrorException(msg, exception);
            }
            else
            {
                Program.FlashLog.Info(msg);
            }
            _reflashState = state;

            // Only success forces progress to 100, which covers steps skipped by tolerated NACKs;
            // an error keeps the value reached so far.
            if (state == ReflashState.Finished)
            {
                _reflashProgress = 100.0f;
            }

            WebTool.Instance.Device.DataReceived -= Device_DataReceived;
            WebTool.Instance.Device.DataSent -= Device_DataSent;
            WebTool.Instance.Engine.PacketReceived -= Engine_PacketReceived;

            Program.RemoveOldFlashLogFiles();
            if (ReflashStatusReceived != null)
            {
                var status = new ReflashStatus(this, _reflashProgress, _currentCalibrationOffset,
                    _calibration == null ? 0 : (int)_calibration.Pages[0].Length,
                    _reflashState, reason, exception);
                ReflashStatusReceived(status);
            }
        }

        private void Device_DataSent(object sender, PacketSentEventArgs e)
        {

            // The message is built in a lambda, so the packet text is formatted only when Trace
            // logging is enabled.
            Program.FlashLog.Log(LogLevel.Trace, () => "[Tx]Packet: " + e.Data.ToString());
        }

        private void Device_DataReceived(object sender, PacketReceivedEventArgs e)
        {
            Program.FlashLog.Log(LogLevel.Trace,  () => "[Rx]Packet: " + e.Data.ToString());

        }

        private void Engine_PacketReceived(object sender, PacketReceivedEventArgs e)
        {

        }

        /// <summary>
        /// Snapshot passed to ReflashStatusReceived. Progress is a cumulative percentage,
        /// BytesWritten is the current offset into page 0 and TotalBytes is that page's length.
        /// ErrorException can be set only by the final status from EndReflash.
        /// </summary>
        public struct ReflashStatus
        {
            public float Progress;
            public ReflashState State;
            public string Message;
            public int BytesWritten;
            public int TotalBytes;
            public Exception ErrorException;

            /// <summary>
            /// The Reflash object that generated this status
            /// </summary>
            public Reflash Source;

            public ReflashStatus(Reflash source, float progress, int bytesWritten,
                int totalBytes, ReflashState state,  string message, Exception exception = null)
            {
                Source = source;
                Progress = progress;
                BytesWritten = bytesWritten;
                Message = message;
                State = state;
                TotalBytes = totalBytes;
                ErrorException = exception;
            }
        }

        /// <summary>
        /// NotStarted until a flash begins and Running inside BeginReflash; EndReflash then sets
        /// Finished or Error, and Error can follow NotStarted directly when setup fails.
        /// </summary>
        public enum ReflashState
        {
            NotStarted = 0,
            Running    = 1,
            Finished   = 2,
            Error      = 3
        }

        public delegate void ReflashStatusDelegate(ReflashStatus status);

        /// <summary>
        /// Raised synchronously on the flashing thread, once per Status call and once more from
        /// EndReflash.
        /// </summary>
        public event ReflashStatusDelegate ReflashStatusReceived;

    }
}
