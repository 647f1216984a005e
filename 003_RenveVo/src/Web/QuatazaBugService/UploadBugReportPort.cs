namespace RenveVo.Web.QuatazaBugService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://service.example/bugs", ConfigurationName="Web.QuatazaBugService.UploadBugReportPort")]
    public interface UploadBugReportPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#UploadBugReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true, Style=System.ServiceModel.OperationFormatStyle.Rpc, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        UploadBugReportResponse UploadBugReport(UploadBugReportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#LookupError", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true, Style=System.ServiceModel.OperationFormatStyle.Rpc, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        LookupErrorResponse LookupError(LookupErrorRequest request);
    }
}
