namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_0 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public enum OperationEnumType {
        
        /// <remarks/>
        eAdd,
        
        /// <remarks/>
        eMult,
    }
}
