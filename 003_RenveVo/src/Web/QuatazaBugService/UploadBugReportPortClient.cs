namespace RenveVo.Web.QuatazaBugService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UploadBugReportPortClient : System.ServiceModel.ClientBase<UploadBugReportPort>, UploadBugReportPort {
        
        public UploadBugReportPortClient() {
        }
        
        public UploadBugReportPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UploadBugReportPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        UploadBugReportResponse UploadBugReportPort.UploadBugReport(UploadBugReportRequest request) {
            return base.Channel.UploadBugReport(request);
        }
        
        public int UploadBugReport(string name, string data) {
            return ((UploadBugReportPort)(this)).UploadBugReport(new UploadBugReportRequest(name, data)).@return;
        }
        
        LookupErrorResponse UploadBugReportPort.LookupError(LookupErrorRequest request) {
            return base.Channel.LookupError(request);
        }
    }
}
