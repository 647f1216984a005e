namespace RenveVo {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:QuatazaFlash")]
    public enum FlashServiceReturnCode {
        
        OK,
        
        Error_Query,
        
        Error_Auth,
        
        Error_IPAddressMismatch,
        
        Error_AlreadyCompleted,
        
        Error_AlreadyStarted,
        
        Error_BadData,
        
        Error_InvalidCalibration,
        
        Error_NotStarted,
        
        Error_SessionExpired,
        
        Error_NoEngineSerial,
        
        Error_InvalidSession,
        
        Error_NoCalibration = 13,
        
        Error_Priv,
        
        Error_Server,
    }
}
