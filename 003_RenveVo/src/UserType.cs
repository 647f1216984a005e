namespace RenveVo {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:QuatazaFlash")]
    public enum UserType {
        
        Dealer,
        
        OEM,
    }
}
