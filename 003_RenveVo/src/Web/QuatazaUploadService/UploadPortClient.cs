namespace RenveVo.Web.QuatazaUploadService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UploadPortClient : System.ServiceModel.ClientBase<UploadPort>, UploadPort {
        
        public UploadPortClient() {
        }
        
        public UploadPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UploadPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        UploadReportResponse UploadPort.UploadReport(UploadReportRequest request) {
            return base.Channel.UploadReport(request);
        }
        
        public int UploadReport(string name, string data) {
            return ((UploadPort)(this)).UploadReport(new UploadReportRequest(name, data)).@return;
        }
        
        LookupErrorResponse UploadPort.LookupError(LookupErrorRequest request) {
            return base.Channel.LookupError(request);
        }
    }
}
