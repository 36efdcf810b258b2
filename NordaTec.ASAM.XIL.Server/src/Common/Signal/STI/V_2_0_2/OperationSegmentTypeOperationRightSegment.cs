namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_0_2
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.asam.net/XIL/Signal/2.0.2")]
    public partial class OperationSegmentTypeOperationRightSegment {

        private object itemField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ConstSegment", typeof(ConstSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("DataFileSegment", typeof(DataFileSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("ExpSegment", typeof(ExpSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("IdleSegment", typeof(IdleSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("LoopSegment", typeof(LoopSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("NoiseSegment", typeof(NoiseSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("OperationSegment", typeof(OperationSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("PulseSegment", typeof(PulseSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("RampSegment", typeof(RampSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("RampSlopeSegment", typeof(RampSlopeSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("SawSegment", typeof(SawSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("SignalValueSegment", typeof(SignalValueSegmentType))]
        [System.Xml.Serialization.XmlElementAttribute("SineSegment", typeof(SineSegmentType))]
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
    }
}
