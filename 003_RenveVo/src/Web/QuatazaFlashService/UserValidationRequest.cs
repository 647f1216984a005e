namespace RenveVo.Web.QuatazaFlashService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UserValidation", WrapperNamespace="http://schemas.xmlsoap.org/soap/envelope/", IsWrapped=true)]
    public partial class UserValidationRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string AppVer;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string Username;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string Password;
        
        public UserValidationRequest() {
        }
        
        public UserValidationRequest(string AppVer, string Username, string Password) {
            this.AppVer = AppVer;
            this.Username = Username;
            this.Password = Password;
        }
    }
}
