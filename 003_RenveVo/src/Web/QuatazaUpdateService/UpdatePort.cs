namespace RenveVo.Web.QuatazaUpdateService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="urn:quataza", ConfigurationName="Web.QuatazaUpdateService.UpdatePort")]
    public interface UpdatePort {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#CheckVersion", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CheckVersionResponse CheckVersion(CheckVersionRequest request);
    }
}
