namespace RenveVo.Web.QuatazaUploadService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://service.example/upload", ConfigurationName="Web.QuatazaUploadService.UploadPort")]
    public interface UploadPort {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#UploadReport", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true, Style=System.ServiceModel.OperationFormatStyle.Rpc, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        UploadReportResponse UploadReport(UploadReportRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#LookupError", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true, Style=System.ServiceModel.OperationFormatStyle.Rpc, Use=System.ServiceModel.OperationFormatUse.Encoded)]
        LookupErrorResponse LookupError(LookupErrorRequest request);
    }
}
