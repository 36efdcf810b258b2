namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.0.2")]
    public partial class SignalValuesType {
        
        private string timeVectorNameField;
        
        private string dataVectorNameField;
        
        private string fileNameField;
        
        /// <remarks/>
        public string TimeVectorName {
            get {
                return this.timeVectorNameField;
            }
            set {
                this.timeVectorNameField = value;
            }
        }
        
        /// <remarks/>
        public string DataVectorName {
            get {
                return this.dataVectorNameField;
            }
            set {
                this.dataVectorNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string fileName {
            get {
                return this.fileNameField;
            }
            set {
                this.fileNameField = value;
            }
        }
    }
}
