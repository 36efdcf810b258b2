using System;
namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_1_0
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "SignalDescriptionFile", AnonymousType = true, Namespace = "http://www.asam.net/XIL/Signal/2.1.0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1.0", IsNullable = false)]
    public class SignalDescriptionFile1 : SignalDescriptionFile
    {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.asam.net/XIL/Signal/2.1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1", IsNullable = false)]
    public class SignalDescriptionFile
    {

        private SignalDescriptionSetType signalDescriptionSetField;

        private MappingType assignmentsField;

        private CustomPropertiesType customPropertiesField;

        public SignalDescriptionSetType SignalDescriptionSet
        {
            get
            {
                return this.signalDescriptionSetField;
            }
            set
            {
                this.signalDescriptionSetField = value;
            }
        }

        public MappingType Assignments
        {
            get
            {
                return this.assignmentsField;
            }
            set
            {
                this.assignmentsField = value;
            }
        }

        public CustomPropertiesType CustomProperties
        {
            get
            {
                return this.customPropertiesField;
            }
            set
            {
                this.customPropertiesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1")]
    public class SignalDescriptionSetType
    {

        private string commentField;

        private SignalDescriptionType[] signalDescriptionField;

        private CustomPropertiesType customPropertiesField;

        private ParameterType[] parameterDefinitionsField;

        private string nameField;

        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SignalDescription")]
        public SignalDescriptionType[] SignalDescription
        {
            get
            {
                return this.signalDescriptionField;
            }
            set
            {
                this.signalDescriptionField = value;
            }
        }

        public CustomPropertiesType CustomProperties
        {
            get
            {
                return this.customPropertiesField;
            }
            set
            {
                this.customPropertiesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Parameter", IsNullable = false)]
        public ParameterType[] ParameterDefinitions
        {
            get
            {
                return this.parameterDefinitionsField;
            }
            set
            {
                this.parameterDefinitionsField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1")]
    public class SignalDescriptionType
    {

        private string commentField;

        private object itemField;

        private CustomPropertiesType customPropertiesField;

        private string nameField;

        private string idField;

        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("OperationSignalDescription", typeof(OperationSignalDescriptionType))]
        [System.Xml.Serialization.XmlElementAttribute("SegmentSignalDescription", typeof(SegmentSignalDescriptionType))]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        public CustomPropertiesType CustomProperties
        {
            get
            {
                return this.customPropertiesField;
            }
            set
            {
                this.customPropertiesField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1")]
    public class OperationSignalDescriptionType
    {

        private OperationSignalType operationField;

        public OperationSignalType Operation
        {
            get
            {
                return this.operationField;
            }
            set
            {
                this.operationField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1")]
    public class OperationSignalType
    {

        private SignalRefType leftSignalField;

        private SignalRefType rightSignalField;

        private OperationEnumType valueField;

        public SignalRefType LeftSignal
        {
            get
            {
                return this.leftSignalField;
            }
            set
            {
                this.leftSignalField = value;
            }
        }

        public SignalRefType RightSignal
        {
            get
            {
                return this.rightSignalField;
            }
            set
            {
                this.rightSignalField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public OperationEnumType value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1")]
    public class SignalRefType
    {
        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "IDREF")]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.1")]
    public class MappingType
    {
        private string commentField;

        private LinkType[] linkField;

        private string nameField;

        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Link")]
        public LinkType[] Link
        {
            get
            {
                return this.linkField;
            }
            set
            {
                this.linkField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }
}
