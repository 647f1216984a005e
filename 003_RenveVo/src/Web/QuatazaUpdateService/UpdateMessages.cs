namespace RenveVo.Web.QuatazaUpdateService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckVersion", WrapperNamespace="urn:quataza", IsWrapped=true)]
    public class CheckVersionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:quataza", Order=0)]
        public string version;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:quataza", Order=1)]
        public string code;
        
        public CheckVersionRequest() {
        }
        
        public CheckVersionRequest(string version, string code) {
            this.version = version;
            this.code = code;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CheckVersionResponse", WrapperNamespace="urn:quataza", IsWrapped=true)]
    public class CheckVersionResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="urn:quataza", Order=0)]
        public VersionInfo @return;
        
        public CheckVersionResponse() {
        }
        
        public CheckVersionResponse(VersionInfo @return) {
            this.@return = @return;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:quataza")]
    public class VersionInfo {
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool Available;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Message;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool Force;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool Silent;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Manifest;
    }
}
