namespace RenveVo.Web.QuatazaFlashService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class QuatazaFlashPortClient : System.ServiceModel.ClientBase<QuatazaFlashPort>, QuatazaFlashPort {
        
        public QuatazaFlashPortClient() {
        }
        
        public QuatazaFlashPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public QuatazaFlashPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        UserValidationResponse QuatazaFlashPort.UserValidation(UserValidationRequest request) {
            return base.Channel.UserValidation(request);
        }
        
        public string[] UserValidation(string AppVer, string Username, string Password) {
            return ((QuatazaFlashPort)(this)).UserValidation(new UserValidationRequest(AppVer, Username, Password)).@return;
        }
        
        UpdateCalibrationsResponse QuatazaFlashPort.UpdateCalibrations(UpdateCalibrationsRequest request) {
            return base.Channel.UpdateCalibrations(request);
        }
        
        UploadCalibrationResponse QuatazaFlashPort.UploadCalibration(UploadCalibrationRequest request) {
            return base.Channel.UploadCalibration(request);
        }
        
        GetCalFilenamesResponse QuatazaFlashPort.GetCalFilenames(GetCalFilenamesRequest request) {
            return base.Channel.GetCalFilenames(request);
        }
        
        public string[] GetCalFilenames(string SessionID, string OldCal, string oldCalValid) {
            return ((QuatazaFlashPort)(this)).GetCalFilenames(new GetCalFilenamesRequest(SessionID, OldCal, oldCalValid)).@return;
        }
        
        GetCalMsgResponse QuatazaFlashPort.GetCalMsg(GetCalMsgRequest request) {
            return base.Channel.GetCalMsg(request);
        }
        
        ReflashBeginResponse QuatazaFlashPort.ReflashBegin(ReflashBeginRequest request) {
            return base.Channel.ReflashBegin(request);
        }
        
        public string[] ReflashBegin(string SessionID, string EngineSerial, string EngineHours, string OldCal, string NewCal) {
            return ((QuatazaFlashPort)(this)).ReflashBegin(new ReflashBeginRequest(SessionID, EngineSerial, EngineHours, OldCal, NewCal)).@return;
        }
        
        ReflashCompleteResponse QuatazaFlashPort.ReflashComplete(ReflashCompleteRequest request) {
            return base.Channel.ReflashComplete(request);
        }
        
        public RenveVo.FlashServiceReturnCode ReflashComplete(string SessionID, string reflashToken, string ReflashState, string ErrorReason) {
            return ((QuatazaFlashPort)(this)).ReflashComplete(new ReflashCompleteRequest(SessionID, reflashToken, ReflashState, ErrorReason)).@return;
        }
        
        GetErrorMsgResponse QuatazaFlashPort.GetErrorMsg(GetErrorMsgRequest request) {
            return base.Channel.GetErrorMsg(request);
        }
        
        GetDealerNameResponse QuatazaFlashPort.GetDealerName(GetDealerNameRequest request) {
            return base.Channel.GetDealerName(request);
        }
        
        GetCalChecksumResponse QuatazaFlashPort.GetCalChecksum(GetCalChecksumRequest request) {
            return base.Channel.GetCalChecksum(request);
        }
        
        debugResponse QuatazaFlashPort.debug(debugRequest request) {
            return base.Channel.debug(request);
        }
        
        LogoutResponse QuatazaFlashPort.Logout(LogoutRequest request) {
            return base.Channel.Logout(request);
        }
        
        public string[] Logout(string SessionID) {
            return ((QuatazaFlashPort)(this)).Logout(new LogoutRequest(SessionID)).@return;
        }
        
        GetUserListResponse QuatazaFlashPort.GetUserList(GetUserListRequest request) {
            return base.Channel.GetUserList(request);
        }
        
        AddNewUserResponse QuatazaFlashPort.AddNewUser(AddNewUserRequest request) {
            return base.Channel.AddNewUser(request);
        }
        
        RemoveUserResponse QuatazaFlashPort.RemoveUser(RemoveUserRequest request) {
            return base.Channel.RemoveUser(request);
        }
        
        UpdateUserResponse QuatazaFlashPort.UpdateUser(UpdateUserRequest request) {
            return base.Channel.UpdateUser(request);
        }
        
        UpdateAllUsersResponse QuatazaFlashPort.UpdateAllUsers(UpdateAllUsersRequest request) {
            return base.Channel.UpdateAllUsers(request);
        }
    }
}
