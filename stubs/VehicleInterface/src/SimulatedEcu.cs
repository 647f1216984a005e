// Stands in for the engine control unit on the vehicle bus: it answers the KWP2000 diagnostic
// services over ISO 15765-2 (requests on 0x7E0, replies on 0x7E8) and the live-data requests on
// 0x500, computing every reply from its own memory model.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PRIVIVAN.DNL2.Core.Data;
using PRIVIVAN.DNL2.Core.Protocols.Iso15765;
using Nack = PRIVIVAN.DNL2.Core.Protocols.Iso15765.NackException.NackReason;

namespace PRIVIVAN.DNL2.Core.EndPoints
{
    /// <summary>
    /// The simulated ECU: identification, fingerprints, trouble codes with freeze frames, engine
    /// hours, RPM profile, security access and the flash memory the programming sequence writes.
    /// </summary>
    internal class SimulatedEcu
    {
        #region Identifier values (the program's WebTool enums use the same numbers)

        // CAN ids.
        private const short RequestId = 0x7E0, ResponseId = 0x7E8, DataRequestId = 0x500;

        // Services; a positive reply is the service + 0x40, a negative one is 0x7F, service, code.
        private const byte StartDiagnosticSession = 0x10, EcuReset = 0x11, ReadFreezeFrameData = 0x12,
            ClearDiagnosticInformation = 0x14, ReadDtcByStatus = 0x18, ReadEcuIdentification = 0x1A,
            ReadDataByLocalId = 0x21, SecurityAccess = 0x27, StartRoutineByLocalId = 0x31,
            RequestDownload = 0x34, TransferData = 0x36, RequestTransferExit = 0x37, WriteDataByLocalId = 0x3B;

        // StartDiagnosticSession_DiagnosticMode.
        private const byte DefaultSession = 0x81, ProgrammingSession = 0x85;

        // ECUIDItem (service 0x1A).
        private const byte CalibrationID = 0x90, NVMYProgDate = 0x91, SerialNumber = 0x92,
            NVMYProgStationOrganization = 0x93, NVMYVin = 0x94, MainHWNumber = 0x95, SAMNameECU = 0x96,
            EngineHours = 0x97, FpBootBlifCu = 0xA0, FpAppliBlifCu = 0xA1, FpCalibBlifCu = 0xA2,
            FpCalibNamingBlifCu = 0xA3, FpEnghourBlifCu = 0xA4;

        // RecordLocalIdentifier (services 0x21 and 0x3B); fingerprints are written under their item ids.
        private const byte EngineOperatingHourCounter = 0x01, RpmProfile = 0x02;

        // StartRoutineByLocalId_RoutineId.
        private const byte EraseCode = 0xB0, EraseData = 0xB1, CheckReprogrammingDependencies = 0xB5,
            ReportReprogStatus = 0xB8;

        // SecurityAccess: seed request and key; key = seed rotated left by 5 bits, xor KeyMask.
        private const byte RequestSeed = 0x01, SendKey = 0x02;
        private const ushort KeyMask = 0x5AA5;

        // TroubleCodeGroup.AllGroups; any other group names one code.
        private const ushort AllGroups = 0xFF00;

        // Trouble code status bytes: present now (0x60) and failed (0x01), or stored only (0x20)
        // and failed since the last clear (0x02).
        private const byte Active = 0x61, Historic = 0x22;

        #endregion

        #region Memory model constants

        private const int FingerPrintRecords = 20;
        private static readonly Dictionary<byte, int> FingerPrintSize = new Dictionary<byte, int>
        {
            { FpBootBlifCu, 6 }, { FpAppliBlifCu, 6 }, { FpCalibBlifCu, 6 }, { FpCalibNamingBlifCu, 8 }, { FpEnghourBlifCu, 4 }
        };
        private const uint FlashStart = 0x20000, FlashEnd = 0x100000;
        private static readonly ushort[] RpmLimits = { 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000 };
        private static readonly int[] RpmShare = { 10, 25, 25, 18, 10, 7, 4, 1 }; // percent of the running time
        private const ushort HoursAtStart = 1234; // 0.1 h
        private const double SecondsPerTenthHour = 10; // the hour counter runs 360 times fast
        private const int ResetTime = 500; // ms the ECU is silent while it restarts

        #endregion

        #region State

        private readonly DateTime _started = DateTime.UtcNow;
        private readonly Random _random = new Random();
        private readonly Dictionary<byte, byte[]> _identification;
        private readonly Dictionary<byte, List<byte[]>> _fingerPrints;
        private readonly Dictionary<byte, byte[]> _pendingFingerPrints = new Dictionary<byte, byte[]>();
        private readonly List<Dtc> _troubleCodes;
        private List<PacketType> _packetTypes;
        private DateTime _silentUntil = DateTime.MinValue;
        private byte _session = DefaultSession;
        private ushort? _seed;
        private bool _unlocked, _codeErased, _dataErased, _programmed;
        private byte[] _download;
        private int _downloaded;
        private byte[] _rx, _tx;
        private int _rxCount;

        private class Dtc
        {
            public ushort Code;
            public byte Status;
            public byte[] FreezeFrame;
        }

        private class PacketType
        {
            public byte[] Message, Filter;
            public short CanId;
            public int DataOffset;
        }

        #endregion

        /// <summary>
        /// The flash image of the last completed programming; null before one.
        /// </summary>
        public byte[] Image { get; private set; }

        public SimulatedEcu()
        {
            _identification = new Dictionary<byte, byte[]>
            {
                { CalibrationID, Ascii("RV1001") },
                { NVMYProgDate, Ascii("20230314091500") },
                { SerialNumber, Ascii("SN0042317") },
                { NVMYProgStationOrganization, new byte[] { 0x12, 0x34, 0x56, 0x78 } },
                { NVMYVin, Ascii("FMX1ENG2023000417") },
                { MainHWNumber, Ascii("HW0281020") },
                { SAMNameECU, Ascii("M3D-ENG") },
            };
            _fingerPrints = FingerPrintSize.Keys.ToDictionary(item => item, item => new List<byte[]>());
            // Two programmings so far; per record: boot, application, dealer id, calibration name,
            // engine hours (0.1 h), written as the program writes them.
            string[][] history = { new[] { "000001", "000001", "000001", "RV1000", "0" }, new[] { null, null, "004711", "RV1001", "512" } };
            foreach (string[] record in history)
                for (int i = 0; i < record.Length; i++)
                    if (record[i] != null)
                        AppendFingerPrint((byte)(FpBootBlifCu + i), FingerPrint((byte)(FpBootBlifCu + i), record[i]));
            _troubleCodes = new List<Dtc> { NewDtc(0x0217, Active, 300), NewDtc(0x0562, Historic, 5400), NewDtc(0x1699, Active, 60) };
        }

        /// <summary>
        /// Takes one bus frame and sends its replies through transmit.
        /// </summary>
        public void OnFrame(short canId, byte[] frame, Action<short, byte[]> transmit)
        {
            if (DateTime.UtcNow < _silentUntil)
                return;
            if (canId == DataRequestId)
            {
                foreach (var reply in DataReplies(frame))
                    transmit(reply.Key, reply.Value);
                return;
            }
            if (canId != RequestId || frame.Length == 0)
                return;
            switch (frame[0] >> 4)
            {
                case 0: // Single frame.
                    Respond(frame.Skip(1).Take(frame[0] & 0x0F).ToArray(), transmit);
                    break;
                case 1: // First frame: a flow control lets the tester send the rest at once.
                    _rx = new byte[((frame[0] & 0x0F) << 8) | frame[1]];
                    _rxCount = frame.Length - 2;
                    Array.Copy(frame, 2, _rx, 0, _rxCount);
                    transmit(ResponseId, new byte[] { 0x30, 0x00, 0x00 });
                    break;
                case 2: // Consecutive frame.
                    if (_rx == null)
                        break;
                    int count = Math.Min(frame.Length - 1, _rx.Length - _rxCount);
                    Array.Copy(frame, 1, _rx, _rxCount, count);
                    _rxCount += count;
                    if (_rxCount == _rx.Length)
                    {
                        byte[] request = _rx;
                        _rx = null;
                        Respond(request, transmit);
                    }
                    break;
                case 3: // Flow control for our first frame.
                    for (int offset = 6, sequence = 1; _tx != null && offset < _tx.Length; offset += 7, sequence++)
                        transmit(ResponseId, new[] { (byte)(0x20 | (sequence & 0x0F)) }.Concat(_tx.Skip(offset).Take(7)).ToArray());
                    _tx = null;
                    break;
            }
        }

        private void Respond(byte[] request, Action<short, byte[]> transmit)
        {
            byte[] reply;
            try
            {
                reply = new[] { (byte)(request[0] + 0x40) }.Concat(Serve(request)).ToArray();
            }
            catch (NackException nack)
            {
                reply = new byte[] { 0x7F, request[0], (byte)nack.Reason };
            }
            catch (IndexOutOfRangeException)
            {
                reply = new byte[] { 0x7F, request[0], (byte)Nack.SubFunctionNotSupported };
            }
            if (reply.Length <= 7)
                transmit(ResponseId, new[] { (byte)reply.Length }.Concat(reply).ToArray());
            else
            {
                _tx = reply;
                transmit(ResponseId, new[] { (byte)(0x10 | (reply.Length >> 8)), (byte)reply.Length }.Concat(reply.Take(6)).ToArray());
            }
        }

        /// <summary>
        /// Returns the positive reply after its service byte, or throws NackException.
        /// </summary>
        private byte[] Serve(byte[] rq)
        {
            switch (rq[0])
            {
                case StartDiagnosticSession:
                    if (rq[1] != DefaultSession && rq[1] != ProgrammingSession)
                        throw Refuse(Nack.SubFunctionNotSupported);
                    _session = rq[1];
                    _unlocked = false;
                    _seed = null;
                    return new[] { rq[1] };
                case EcuReset:
                    _session = DefaultSession;
                    _unlocked = false;
                    _seed = null;
                    _download = null;
                    _silentUntil = DateTime.UtcNow.AddMilliseconds(ResetTime);
                    return new byte[0];
                case SecurityAccess:
                    return new[] { rq[1] }.Concat(Security(rq)).ToArray();
                case ReadEcuIdentification:
                    return new[] { rq[1] }.Concat(Identification(rq[1])).ToArray();
                case ReadDataByLocalId:
                    if (rq[1] == EngineOperatingHourCounter)
                        return new[] { rq[1] }.Concat(Word(Hours(Seconds))).ToArray();
                    if (rq[1] == RpmProfile)
                        return new[] { rq[1] }.Concat(RpmProfileData()).ToArray();
                    throw Refuse(Nack.RequestOutOfRange);
                case WriteDataByLocalId:
                    RequireUnlocked();
                    if (!FingerPrintSize.ContainsKey(rq[1]) || rq[1] < FpCalibBlifCu || rq.Length - 2 != FingerPrintSize[rq[1]])
                        throw Refuse(Nack.RequestOutOfRange);
                    _pendingFingerPrints[rq[1]] = rq.Skip(2).ToArray();
                    return new[] { rq[1] };
                case ReadDtcByStatus:
                    Dtc[] codes = _troubleCodes.Where(c => (c.Status & rq[1]) != 0 && InGroup(c, rq[2], rq[3])).ToArray();
                    return new[] { (byte)codes.Length }.Concat(codes.SelectMany(c => Word(c.Code).Concat(new[] { c.Status }))).ToArray();
                case ClearDiagnosticInformation:
                    _troubleCodes.RemoveAll(c => InGroup(c, rq[1], rq[2]));
                    return new[] { rq[1], rq[2] };
                case ReadFreezeFrameData:
                    Dtc code = _troubleCodes.FirstOrDefault(c => InGroup(c, rq[1], rq[2]));
                    if (code == null)
                        throw Refuse(Nack.RequestOutOfRange);
                    return Word(code.Code).Concat(code.FreezeFrame).ToArray();
                case StartRoutineByLocalId:
                    RequireUnlocked();
                    return new[] { rq[1] }.Concat(Routine(rq[1])).ToArray();
                case RequestDownload:
                    RequireUnlocked();
                    uint address = (uint)(rq[1] << 16 | rq[2] << 8 | rq[3]);
                    int size = rq[5] << 16 | rq[6] << 8 | rq[7];
                    if (!_codeErased || !_dataErased)
                        throw Refuse(Nack.ConditionsNotCorrect);
                    if (address < FlashStart || address + size > FlashEnd)
                        throw Refuse(Nack.RequestOutOfRange);
                    _download = new byte[size];
                    _downloaded = 0;
                    return new byte[0];
                case TransferData:
                    if (_download == null)
                        throw Refuse(Nack.ConditionsNotCorrect);
                    if (_downloaded + rq.Length - 1 > _download.Length)
                        throw Refuse(Nack.TransferSuspended);
                    Array.Copy(rq, 1, _download, _downloaded, rq.Length - 1);
                    _downloaded += rq.Length - 1;
                    return new byte[0];
                case RequestTransferExit:
                    if (_download == null || _downloaded != _download.Length)
                        throw Refuse(Nack.ConditionsNotCorrect);
                    CompleteProgramming();
                    return new byte[0];
                default:
                    throw Refuse(Nack.ServiceNotSupported);
            }
        }

        private byte[] Security(byte[] rq)
        {
            if (_session != ProgrammingSession)
                throw Refuse(Nack.ServiceNotSupportedInActiveSession);
            if (rq[1] == RequestSeed)
            {
                _seed = (ushort)_random.Next(1, 0x10000);
                return Word(_seed.Value);
            }
            if (rq[1] != SendKey)
                throw Refuse(Nack.SubFunctionNotSupported);
            if (_seed == null)
                throw Refuse(Nack.ConditionsNotCorrect);
            ushort seed = _seed.Value;
            _seed = null;
            if ((rq[2] << 8 | rq[3]) != (((seed << 5) | (seed >> 11)) & 0xFFFF ^ KeyMask))
                throw Refuse(Nack.InvalidKey);
            _unlocked = true;
            return new byte[0];
        }

        private byte[] Identification(byte item)
        {
            if (item == EngineHours)
                return Word(Hours(Seconds));
            if (FingerPrintSize.ContainsKey(item))
            {
                byte[] records = Enumerable.Repeat((byte)0xFF, FingerPrintRecords * FingerPrintSize[item]).ToArray();
                for (int i = 0; i < _fingerPrints[item].Count; i++)
                    _fingerPrints[item][i].CopyTo(records, i * FingerPrintSize[item]);
                return records;
            }
            if (!_identification.ContainsKey(item))
                throw Refuse(Nack.RequestOutOfRange);
            return _identification[item];
        }

        /// <summary>
        /// The erase routines start a programming; the status report tells whether a whole image
        /// has been transferred since.
        /// </summary>
        private byte[] Routine(byte routine)
        {
            switch (routine)
            {
                case EraseCode:
                    _codeErased = true;
                    _programmed = false;
                    return new byte[0];
                case EraseData:
                    _dataErased = true;
                    _programmed = false;
                    return new byte[0];
                case CheckReprogrammingDependencies:
                    return new[] { (byte)(_programmed ? 0x00 : 0x01) };
                case ReportReprogStatus:
                    return _programmed ? new byte[] { 0x00, 0xBB, 0xA0 } : new byte[] { 0x01, 0x00, 0x00 };
                default:
                    throw Refuse(Nack.RequestOutOfRange);
            }
        }

        /// <summary>
        /// Keeps the image, dates it, appends the fingerprints written in this session and takes
        /// the calibration id from the written calibration name.
        /// </summary>
        private void CompleteProgramming()
        {
            Image = _download;
            _download = null;
            _programmed = true;
            _codeErased = _dataErased = false;
            _identification[NVMYProgDate] = Ascii(DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            foreach (var written in _pendingFingerPrints)
                AppendFingerPrint(written.Key, written.Value);
            if (_pendingFingerPrints.ContainsKey(FpCalibNamingBlifCu))
                _identification[CalibrationID] = _pendingFingerPrints[FpCalibNamingBlifCu].Skip(2).ToArray();
            _pendingFingerPrints.Clear();
        }

        /// <summary>
        /// For each range: the upper limit in rpm (2 bytes) and the minutes run in it (4 bytes),
        /// shared out of the running time by RpmShare.
        /// </summary>
        private byte[] RpmProfileData()
        {
            int minutes = Hours(Seconds) * 6;
            return RpmLimits.SelectMany((limit, i) => Word(limit).Concat(BitConverter.GetBytes(minutes * RpmShare[i] / 100).Reverse())).ToArray();
        }

        /// <summary>
        /// The replies of the PacketType rows whose Message is the request: on the row's CANId,
        /// eight bytes of values that change over time with the Filter bytes at DataOffset.
        /// </summary>
        private IEnumerable<KeyValuePair<short, byte[]>> DataReplies(byte[] message)
        {
            if (_packetTypes == null)
            {
                MDBDataStore store = new MDBDataStore { ConnectionString = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebTool.db") };
                _packetTypes = store.Query("select Message, CANId, DataOffset, Filter from PacketType").Select(row => new PacketType
                {
                    Message = Bytes(row[0]),
                    CanId = Convert.ToInt16((string)row[1], ((string)row[1]).ToLower().Contains("x") ? 16 : 10),
                    DataOffset = (int)row[2],
                    Filter = Bytes(row[3])
                }).ToList();
                store.CloseConnection();
            }
            double t = Seconds;
            foreach (PacketType packet in _packetTypes.Where(p => p.Message.SequenceEqual(message)))
            {
                // Byte 1 switches between 0 and 1 every 4 s, so on/off items read a state; the
                // other bytes swing slowly around the middle of their range.
                byte[] payload = Enumerable.Range(0, 8).Select(k => k == 1 ? (byte)((int)(t / 4) % 2) : (byte)(128 + 100 * Math.Sin(t / (2 + k) + k))).ToArray();
                packet.Filter.CopyTo(payload, packet.DataOffset);
                yield return new KeyValuePair<short, byte[]>(packet.CanId, payload);
            }
        }

        #region Helpers

        private double Seconds
        {
            get { return (DateTime.UtcNow - _started).TotalSeconds; }
        }

        /// <summary>
        /// The engine-hour counter in 0.1 h at t seconds after start.
        /// </summary>
        private static ushort Hours(double t)
        {
            return (ushort)(HoursAtStart + t / SecondsPerTenthHour);
        }

        /// <summary>
        /// A code set ago seconds before start, with its freeze frame: rpm (2 bytes), coolant
        /// temperature + 40 °C, load %, engine hours (2 bytes).
        /// </summary>
        private static Dtc NewDtc(ushort code, byte status, int ago)
        {
            double t = -ago;
            byte[] frame = Word((ushort)(1800 + 1000 * Math.Sin(t / 7)))
                .Concat(new[] { (byte)(130 + 8 * Math.Sin(t / 30)), (byte)(40 + 30 * Math.Sin(t / 5)) })
                .Concat(Word(Hours(t))).ToArray();
            return new Dtc { Code = code, Status = status, FreezeFrame = frame };
        }

        private static bool InGroup(Dtc code, byte high, byte low)
        {
            int group = high << 8 | low;
            return group == AllGroups || group == code.Code;
        }

        private void AppendFingerPrint(byte item, byte[] record)
        {
            List<byte[]> records = _fingerPrints[item];
            if (records.Count == FingerPrintRecords)
                records.RemoveAt(0);
            records.Add(record);
        }

        /// <summary>
        /// ASCII right-aligned and padded with zero bytes, as the program writes fingerprints.
        /// </summary>
        private static byte[] FingerPrint(byte item, string text)
        {
            byte[] record = new byte[FingerPrintSize[item]];
            Ascii(text).CopyTo(record, record.Length - text.Length);
            return record;
        }

        private void RequireUnlocked()
        {
            if (!_unlocked)
                throw Refuse(Nack.SecurityAccessDenied);
        }

        private static NackException Refuse(Nack reason)
        {
            return new NackException(reason, 0);
        }

        private static byte[] Ascii(string text)
        {
            return Encoding.ASCII.GetBytes(text);
        }

        private static byte[] Word(ushort value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>
        /// Space-separated byte values, hexadecimal when they hold an x, as the program reads them.
        /// </summary>
        private static byte[] Bytes(object text)
        {
            return (text as string ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(b => Convert.ToByte(b, b.ToLower().Contains("x") ? 16 : 10)).ToArray();
        }

        #endregion
    }
}
