namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.0.2")]
    public partial class SineSegmentType
    {

        private SymbolType amplitudeField;

        private string commentField;

        private ConstSymbolType durationField;

        private SymbolType offsetField;

        private SymbolType periodField;

        private SymbolType phaseField;

        private WatcherType stopTriggerField;

        private CustomPropertiesType customPropertiesField;

        /// <remarks/>
        public SymbolType Amplitude
        {
            get
            {
                return this.amplitudeField;
            }
            set
            {
                this.amplitudeField = value;
            }
        }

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
        public ConstSymbolType Duration
        {
            get
            {
                return this.durationField;
            }
            set
            {
                this.durationField = value;
            }
        }

        /// <remarks/>
        public SymbolType Offset
        {
            get
            {
                return this.offsetField;
            }
            set
            {
                this.offsetField = value;
            }
        }

        /// <remarks/>
        public SymbolType Period
        {
            get
            {
                return this.periodField;
            }
            set
            {
                this.periodField = value;
            }
        }

        /// <remarks/>
        public SymbolType Phase
        {
            get
            {
                return this.phaseField;
            }
            set
            {
                this.phaseField = value;
            }
        }

        /// <remarks/>
        public WatcherType StopTrigger
        {
            get
            {
                return this.stopTriggerField;
            }
            set
            {
                this.stopTriggerField = value;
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
