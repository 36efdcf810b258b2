namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.0.2")]
    public partial class SignalValueSegmentType {

        private string commentField;

        private SignalValuesType signalValuesField;

        private InterpolationType interpolationField;

        private CustomPropertiesType customPropertiesField;

        /// <remarks/>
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

        /// <remarks/>
        public SignalValuesType SignalValues
        {
            get
            {
                return this.signalValuesField;
            }
            set
            {
                this.signalValuesField = value;
            }
        }

        /// <remarks/>
        public InterpolationType Interpolation
        {
            get
            {
                return this.interpolationField;
            }
            set
            {
                this.interpolationField = value;
            }
        }

        /// <remarks/>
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
}
