namespace RenveVo.Web.QuatazaUpdateService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UpdatePortClient : System.ServiceModel.ClientBase<UpdatePort>, UpdatePort {
        
        public UpdatePortClient() {
        }
        
        public UpdatePortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UpdatePortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        CheckVersionResponse UpdatePort.CheckVersion(CheckVersionRequest request) {
            return base.Channel.CheckVersion(request);
        }
        
        public VersionInfo CheckVersion(string version, string code) {
            return ((UpdatePort)(this)).CheckVersion(new CheckVersionRequest(version, code)).@return;
        }
    }
}
