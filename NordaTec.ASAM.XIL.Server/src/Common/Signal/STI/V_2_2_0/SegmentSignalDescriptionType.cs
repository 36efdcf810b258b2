using System.Xml.Serialization;

namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_2_0
{
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
        [System.SerializableAttribute()]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.ComponentModel.DesignerCategoryAttribute("code")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
        public partial class SegmentSignalDescriptionType
        {
            private string nameField;

            private uint loopCountField;

            private bool loopCountFieldSpecified;

            private object[] itemsField;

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
            public object[] Items
            {
                get
                {
                    return this.itemsField;
                }
                set
                {
                    this.itemsField = value;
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

            [System.Xml.Serialization.XmlAttributeAttribute()]
            public uint loopCount
            {
                get
                {
                    return this.loopCountField;
                }
                set
                {
                    this.loopCountField = value;
                }
            }

            [System.Xml.Serialization.XmlIgnoreAttribute()]
            public bool loopCountSpecified
            {
                get
                {
                    return this.loopCountFieldSpecified;
                }
                set
                {
                    this.loopCountFieldSpecified = value;
                }
            }
        }
}
