// Stand-in for the dealer web services (flash, update, upload, bug report): users, sessions, calibrations, versions, uploads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using RenveVo;
using RenveVo.Web.QuatazaFlashService;
using RenveVo.Web.QuatazaUpdateService;
using Upload = RenveVo.Web.QuatazaUploadService;
using Bug = RenveVo.Web.QuatazaBugService;

namespace QuatazaServices
{
    /// <summary>
    /// The operations the program calls; the others throw NotSupportedException.
    /// Replies of the flash service start with the FlashServiceReturnCode name.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    class DealerServices : QuatazaFlashPort, UpdatePort, Upload.UploadPort, Bug.UploadBugReportPort
    {
        /// <summary>User name to { password, user type, dealer id, privileges }.</summary>
        readonly Dictionary<string, string[]> _users = new Dictionary<string, string[]>();

        /// <summary>Session id to user name.</summary>
        readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();

        /// <summary>Reflash tokens of the reflashes begun and not completed.</summary>
        readonly HashSet<string> _tokens = new HashSet<string>();

        readonly string _calibrations, _uploads, _newestVersion, _manifest;

        public DealerServices(Dictionary<string, string> settings, string folder, string url)
        {
            foreach (var setting in settings.Where(s => s.Key.StartsWith("User.")))
                _users[setting.Key.Substring(5)] = setting.Value.Split(';');
            _calibrations = Path.Combine(folder, "calibrations");
            _uploads = Path.Combine(folder, "uploads");
            _newestVersion = settings["NewestVersion"];
            _manifest = url + "updates/manifest.xml";
        }

        static string[] Reply(FlashServiceReturnCode code, params string[] values)
        {
            return new[] { code.ToString() }.Concat(values).ToArray();
        }

        bool IsSession(string sessionId)
        {
            lock (_sessions)
                return sessionId != null && _sessions.ContainsKey(sessionId);
        }

        public UserValidationResponse UserValidation(UserValidationRequest request)
        {
            string[] user;
            if (request.Username == null || !_users.TryGetValue(request.Username, out user) || user[0] != request.Password)
                return new UserValidationResponse(Reply(FlashServiceReturnCode.Error_Auth));

            string sessionId = Guid.NewGuid().ToString("N");
            lock (_sessions)
                _sessions[sessionId] = request.Username;
            return new UserValidationResponse(Reply(FlashServiceReturnCode.OK, sessionId, user[1], user[2], user[3]));
        }

        public LogoutResponse Logout(LogoutRequest request)
        {
            lock (_sessions)
                return new LogoutResponse(Reply(request.SessionID != null && _sessions.Remove(request.SessionID) ?
                    FlashServiceReturnCode.OK : FlashServiceReturnCode.Error_InvalidSession));
        }

        /// <summary>
        /// Pairs of file name and variant: the files of the calibration id's folder, or of all folders
        /// when the ECU's calibration is not valid.
        /// </summary>
        public GetCalFilenamesResponse GetCalFilenames(GetCalFilenamesRequest request)
        {
            if (!IsSession(request.SessionID))
                return new GetCalFilenamesResponse(Reply(FlashServiceReturnCode.Error_InvalidSession));

            bool all = request.oldCalValid == "false";
            string folder = all ? _calibrations : Path.Combine(_calibrations, Path.GetFileName(request.OldCal ?? ""));
            string[] names = !Directory.Exists(folder) ? new string[0] :
                Directory.GetFiles(folder, "*", all ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                    .Select(Path.GetFileName).Distinct().ToArray();
            if (names.Length == 0)
                return new GetCalFilenamesResponse(Reply(FlashServiceReturnCode.Error_NoCalibration));
            return new GetCalFilenamesResponse(Reply(FlashServiceReturnCode.OK, names.SelectMany(n => new[] { n, "" }).ToArray()));
        }

        public ReflashBeginResponse ReflashBegin(ReflashBeginRequest request)
        {
            if (!IsSession(request.SessionID))
                return new ReflashBeginResponse(Reply(FlashServiceReturnCode.Error_InvalidSession));

            string token = Guid.NewGuid().ToString("N");
            lock (_tokens)
                _tokens.Add(token);
            return new ReflashBeginResponse(Reply(FlashServiceReturnCode.OK, token));
        }

        public ReflashCompleteResponse ReflashComplete(ReflashCompleteRequest request)
        {
            Console.WriteLine("ReflashComplete: " + request.ReflashState + " " + request.ErrorReason);
            if (!IsSession(request.SessionID))
                return new ReflashCompleteResponse(FlashServiceReturnCode.Error_InvalidSession);
            lock (_tokens)
                return new ReflashCompleteResponse(request.reflashToken != null && _tokens.Remove(request.reflashToken) ?
                    FlashServiceReturnCode.OK : FlashServiceReturnCode.Error_NotStarted);
        }

        public CheckVersionResponse CheckVersion(CheckVersionRequest request)
        {
            bool available = _newestVersion != "" &&
                new Version(_newestVersion) > new Version(request.version.Split('-')[0]);
            return new CheckVersionResponse(new VersionInfo
            {
                Available = available,
                Message = available ? "Version " + _newestVersion + " is available." : "",
                Manifest = _manifest
            });
        }

        int Save(string name, string data)
        {
            File.WriteAllBytes(Path.Combine(_uploads, Path.GetFileName(name)), Convert.FromBase64String(data));
            return 0;
        }

        public Upload.UploadReportResponse UploadReport(Upload.UploadReportRequest request)
        {
            return new Upload.UploadReportResponse(Save(request.name, request.data));
        }

        public Bug.UploadBugReportResponse UploadBugReport(Bug.UploadBugReportRequest request)
        {
            return new Bug.UploadBugReportResponse(Save(request.name, request.data));
        }

        public UpdateCalibrationsResponse UpdateCalibrations(UpdateCalibrationsRequest request) { throw new NotSupportedException(); }
        public UploadCalibrationResponse UploadCalibration(UploadCalibrationRequest request) { throw new NotSupportedException(); }
        public GetCalMsgResponse GetCalMsg(GetCalMsgRequest request) { throw new NotSupportedException(); }
        public GetErrorMsgResponse GetErrorMsg(GetErrorMsgRequest request) { throw new NotSupportedException(); }
        public GetDealerNameResponse GetDealerName(GetDealerNameRequest request) { throw new NotSupportedException(); }
        public GetCalChecksumResponse GetCalChecksum(GetCalChecksumRequest request) { throw new NotSupportedException(); }
        public debugResponse debug(debugRequest request) { throw new NotSupportedException(); }
        public GetUserListResponse GetUserList(GetUserListRequest request) { throw new NotSupportedException(); }
        public AddNewUserResponse AddNewUser(AddNewUserRequest request) { throw new NotSupportedException(); }
        public RemoveUserResponse RemoveUser(RemoveUserRequest request) { throw new NotSupportedException(); }
        public UpdateUserResponse UpdateUser(UpdateUserRequest request) { throw new NotSupportedException(); }
        public UpdateAllUsersResponse UpdateAllUsers(UpdateAllUsersRequest request) { throw new NotSupportedException(); }
        public Upload.LookupErrorResponse LookupError(Upload.LookupErrorRequest request) { throw new NotSupportedException(); }
        public Bug.LookupErrorResponse LookupError(Bug.LookupErrorRequest request) { throw new NotSupportedException(); }
    }
}
