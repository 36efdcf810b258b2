namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_0 {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.asam.net/XIL/Signal/2.0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0", IsNullable=false)]
    public class SignalDescriptionFile {
        
        private SignalDescriptionSetType signalDescriptionSetField;
        
        private MappingType assignmentsField;
        
        private ConfigType configField;
        
        private double versionField;
        
        public SignalDescriptionSetType SignalDescriptionSet {
            get {
                return this.signalDescriptionSetField;
            }
            set {
                this.signalDescriptionSetField = value;
            }
        }
        
        public MappingType Assignments {
            get {
                return this.assignmentsField;
            }
            set {
                this.assignmentsField = value;
            }
        }
        
        public ConfigType Config {
            get {
                return this.configField;
            }
            set {
                this.configField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public double version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class SignalDescriptionSetType {
        
        private string commentField;
        
        private SignalDescriptionType[] signalDescriptionField;
        
        private string nameField;
        
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SignalDescription")]
        public SignalDescriptionType[] SignalDescription {
            get {
                return this.signalDescriptionField;
            }
            set {
                this.signalDescriptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class SignalDescriptionType {
        
        private string commentField;
        
        private object itemField;
        
        private string nameField;
        
        private string idField;
        
        public string Comment {
            get {
                return this.commentField;
            }
            set {
                this.commentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("OperationSignalDescription", typeof(OperationSignalDescriptionType))]
        [System.Xml.Serialization.XmlElementAttribute("SegmentSignalDescription", typeof(SegmentSignalDescriptionType))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class OperationSignalDescriptionType {
        
        private OperationSignalType operationField;
        
        public OperationSignalType Operation {
            get {
                return this.operationField;
            }
            set {
                this.operationField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class OperationSignalType {
        
        private SignalRefType leftSignalField;
        
        private SignalRefType rightSignalField;
        
        private OperationEnumType valueField;
        
        public SignalRefType LeftSignal {
            get {
                return this.leftSignalField;
            }
            set {
                this.leftSignalField = value;
            }
        }
        
        public SignalRefType RightSignal {
            get {
                return this.rightSignalField;
            }
            set {
                this.rightSignalField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public OperationEnumType value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class SignalRefType {
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class ConfigSignalSettingsType {
        
        private KeyValuePairType[] entryField;
        
        private string idField;
        
        [System.Xml.Serialization.XmlElementAttribute("Entry")]
        public KeyValuePairType[] Entry {
            get {
                return this.entryField;
            }
            set {
                this.entryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class KeyValuePairType {
        
        private string keyField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0")]
    public class ConfigSettingsType {
        
        private KeyValuePairType[] entryField;
        
        [System.Xml.Serialization.XmlElementAttribute("Entry")]
        public KeyValuePairType[] Entry {
            get {
                return this.entryField;
            }
            set {
                this.entryField = value;
            }
        }
    }
}
