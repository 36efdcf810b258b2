using System;
using System.Xml.Serialization;
using System.Xml;

namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_2_0
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.2.0", IsNullable = false)]
    public class SignalDescriptionFile {
        
        private SignalDescriptionSetType signalDescriptionSetField;
        
        private MappingType assignmentsField;
        
        private DefinesType aliasDefinitionsField;
        
        private CustomPropertiesType customPropertiesField;
        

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

        public DefinesType AliasDefinitions {
            get {
                return aliasDefinitionsField;
            }
            set {
                aliasDefinitionsField = value;
            }
        }

        public CustomPropertiesType CustomProperties {
            get {
                return this.customPropertiesField;
            }
            set {
                this.customPropertiesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="SignalDescriptionFile", AnonymousType = true, Namespace = "http://www.asam.net/XIL/Signal/2.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.2.0", IsNullable = false)]
    public class SignalDescriptionFile1 : SignalDescriptionFile {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public class SignalDescriptionSetType {
        
        private string commentField;
        
        private SignalDescriptionType[] signalDescriptionField;
        
        private CustomPropertiesType customPropertiesField;
        
        private ParameterType[] parameterDefinitionsField;
        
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
        
        public CustomPropertiesType CustomProperties {
            get {
                return this.customPropertiesField;
            }
            set {
                this.customPropertiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Parameter", IsNullable=false)]
        public ParameterType[] ParameterDefinitions {
            get {
                return this.parameterDefinitionsField;
            }
            set {
                this.parameterDefinitionsField = value;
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
}
