namespace RenveVo.Web.QuatazaFlashService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadCalibration", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public class UploadCalibrationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string SessionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string name;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string data;
        
        public UploadCalibrationRequest() {
        }
        
        public UploadCalibrationRequest(string SessionID, string name, string data) {
            this.SessionID = SessionID;
            this.name = name;
            this.data = data;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCalFilenames", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public class GetCalFilenamesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string SessionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string OldCal;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string oldCalValid;
        
        public GetCalFilenamesRequest() {
        }
        
        public GetCalFilenamesRequest(string SessionID, string OldCal, string oldCalValid) {
            this.SessionID = SessionID;
            this.OldCal = OldCal;
            this.oldCalValid = oldCalValid;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCalMsg", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public class GetCalMsgRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string SessionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string Lang;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string CalibrationFile;
        
        public GetCalMsgRequest() {
        }
        
        public GetCalMsgRequest(string SessionID, string Lang, string CalibrationFile) {
            this.SessionID = SessionID;
            this.Lang = Lang;
            this.CalibrationFile = CalibrationFile;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ReflashBegin", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public class ReflashBeginRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string SessionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string EngineSerial;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string EngineHours;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public string OldCal;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
        public string NewCal;
        
        public ReflashBeginRequest() {
        }
        
        public ReflashBeginRequest(string SessionID, string EngineSerial, string EngineHours, string OldCal, string NewCal) {
            this.SessionID = SessionID;
            this.EngineSerial = EngineSerial;
            this.EngineHours = EngineHours;
            this.OldCal = OldCal;
            this.NewCal = NewCal;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ReflashComplete", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public class ReflashCompleteRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string SessionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string reflashToken;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string ReflashState;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public string ErrorReason;
        
        public ReflashCompleteRequest() {
        }
        
        public ReflashCompleteRequest(string SessionID, string reflashToken, string ReflashState, string ErrorReason) {
            this.SessionID = SessionID;
            this.reflashToken = reflashToken;
            this.ReflashState = ReflashState;
            this.ErrorReason = ErrorReason;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AddNewUser", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public class AddNewUserRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string SessionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public string type;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
        public int dealerId;
        
        public AddNewUserRequest() {
        }
        
        public AddNewUserRequest(string SessionID, string userName, string password, string type, int dealerId) {
            this.SessionID = SessionID;
            this.userName = userName;
            this.password = password;
            this.type = type;
            this.dealerId = dealerId;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpdateUser", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public class UpdateUserRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string SessionID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public int userId;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string userName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public string password;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
        public string type;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=5)]
        public int dealerId;
        
        public UpdateUserRequest() {
        }
        
        public UpdateUserRequest(string SessionID, int userId, string userName, string password, string type, int dealerId) {
            this.SessionID = SessionID;
            this.userId = userId;
            this.userName = userName;
            this.password = password;
            this.type = type;
            this.dealerId = dealerId;
        }
    }
}
