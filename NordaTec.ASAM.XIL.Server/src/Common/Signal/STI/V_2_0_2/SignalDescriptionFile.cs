using System;
using System.IO;
using ASAM.XIL.Interfaces.Testbench.Common.Signal;
using ASAM.XIL.Implementation.Testbench.Common.Signal;
using ASAM.XIL.Interfaces.Testbench.Common.Signal.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.Symbol;
using NordaTec.ASAM.XIL.Server.Common.Symbol;
using ASAM.XIL.Interfaces.Testbench.Common.VariableRef;
using NordaTec.ASAM.XIL.Server.MAPort;
using NordaTec.ASAM.XIL.Server.Helper;
using ASAM.XIL.Implementation.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;

namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_2
{
    #region File Class

#pragma warning disable 1591

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.asam.net/XIL/Signal/2.0.2")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.asam.net/XIL/Signal/2.0.2", IsNullable=false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SignalDescriptionFile {
        
        private SignalDescriptionSetType signalDescriptionSetField;
        
        private MappingType assignmentsField;
        
        private CustomPropertiesType customPropertiesField;
        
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
        
        public CustomPropertiesType CustomProperties {
            get {
                return this.customPropertiesField;
            }
            set {
                this.customPropertiesField = value;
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

#pragma warning restore 1591

#endregion File Class
}
