// XML classes of the STI (signal description) file format, version 2.2.0, for XmlSerializer;
// the types the reader uses that the generated classes of this version do not hold.
using System.Xml.Serialization;

namespace NordaTec.ASAM.XIL.Server.Common.Signal.STI.V_2_2_0
{
    [XmlInclude(typeof(ConstSymbolType))]
    [XmlInclude(typeof(StringSymbolType))]
    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public abstract partial class SymbolType
    {
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class ConstSymbolType : SymbolType
    {
        /// <summary>
        /// Every type here sits in the 2.2.0 XML namespace. Elements from a 2.1 file therefore do
        /// not match these classes and are read with the V_2_1_0 set instead.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class StringSymbolType : SymbolType
    {
        /// <summary>
        /// StringSymbolType and ConstSymbolType differ only by the xsi:type in the file, so code
        /// that handles a SymbolType must test for both.
        /// </summary>
        [XmlText]
        public string Value { get; set; }
    }

    [XmlInclude(typeof(ConditionWatcher))]
    [XmlInclude(typeof(DurationWatcher))]
    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public abstract partial class WatcherType
    {
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class ConditionWatcher : WatcherType
    {
        /// <summary>
        /// Condition is kept as unparsed text.
        /// </summary>
        public string Condition { get; set; }
        /// <summary>
        /// An absent Timeout attribute leaves the property at 0.
        /// </summary>
        [XmlAttribute]
        public double Timeout { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class DurationWatcher : WatcherType
    {
        /// <summary>
        /// Only a constant symbol can be read here, because the property type is the concrete
        /// class.
        /// </summary>
        public ConstSymbolType Duration { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class KeyValuePairType
    {
        /// <summary>
        /// The lowercase property names are the case-sensitive attribute names in the file.
        /// </summary>
        [XmlAttribute]
        public string key { get; set; }
        [XmlAttribute]
        public string value { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class CustomPropertiesType
    {
        /// <summary>
        /// Each repeated Entry element under CustomProperties becomes one array item, with no
        /// wrapper element.
        /// </summary>
        [XmlElement("Entry")]
        public KeyValuePairType[] Entry { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class InterpolationType
    {
        /// <summary>
        /// The attribute is matched by member name: eForward, eBackward, eLinear or eDefault. A
        /// missing attribute leaves eForward, the zero member, not eDefault.
        /// </summary>
        [XmlAttribute]
        public InterpolationEnumType value { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class ConstSegmentType
    {
        /// <summary>
        /// When written, the elements follow declaration order: Comment, Duration, Value,
        /// StopTrigger, CustomProperties.
        /// </summary>
        public string Comment { get; set; }
        public ConstSymbolType Duration { get; set; }
        /// <summary>
        /// SymbolType is abstract, so this element must name ConstSymbolType or StringSymbolType
        /// through xsi:type. The XmlInclude attributes on SymbolType make those names known to the
        /// serializer.
        /// </summary>
        public SymbolType Value { get; set; }
        /// <summary>
        /// The element must name ConditionWatcher or DurationWatcher. If it is absent, StopTrigger
        /// stays null.
        /// </summary>
        public WatcherType StopTrigger { get; set; }
        public CustomPropertiesType CustomProperties { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class IdleSegmentType
    {
        public string Comment { get; set; }
        /// <summary>
        /// An idle segment carries no value, only its duration, trigger and properties.
        /// </summary>
        public ConstSymbolType Duration { get; set; }
        public WatcherType StopTrigger { get; set; }
        public CustomPropertiesType CustomProperties { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class ExpSegmentType
    {
        public string Comment { get; set; }
        public ConstSymbolType Duration { get; set; }
        /// <summary>
        /// Start, Stop and Tau are each resolved to a symbol subclass independently.
        /// </summary>
        public SymbolType Start { get; set; }
        public SymbolType Stop { get; set; }
        public SymbolType Tau { get; set; }
        public WatcherType StopTrigger { get; set; }
        public CustomPropertiesType CustomProperties { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class NoiseSegmentType
    {
        public string Comment { get; set; }
        public ConstSymbolType Duration { get; set; }
        public SymbolType Mean { get; set; }
        public SymbolType Sigma { get; set; }
        /// <summary>
        /// Seed is fixed to a constant symbol, while Mean and Sigma may be either subclass.
        /// </summary>
        public ConstSymbolType Seed { get; set; }
        public WatcherType StopTrigger { get; set; }
        public CustomPropertiesType CustomProperties { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class DataFileSegmentType
    {
        public string Comment { get; set; }
        public ConstSymbolType Duration { get; set; }
        /// <summary>
        /// Start here is a constant symbol, unlike the SymbolType Start of ExpSegmentType.
        /// </summary>
        public ConstSymbolType Start { get; set; }
        public string FileName { get; set; }
        public string TimeVectorName { get; set; }
        public string DataVectorName { get; set; }
        public string ChannelSource { get; set; }
        public string ChannelPath { get; set; }
        public string GroupName { get; set; }
        public string GroupSource { get; set; }
        public string GroupPath { get; set; }
        /// <summary>
        /// The interpolation setting is read from the value attribute of this element.
        /// </summary>
        public InterpolationType Interpolation { get; set; }
        public WatcherType StopTrigger { get; set; }
        public CustomPropertiesType CustomProperties { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class LoopSegmentType
    {
        public string Comment { get; set; }
        /// <summary>
        /// An absent loopCount attribute leaves 0.
        /// </summary>
        [XmlAttribute]
        public long loopCount { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class OperationSegmentType
    {
        public string Comment { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class ParameterType
    {
        public string Comment { get; set; }
        /// <summary>
        /// DefaultValue is parsed as an xs:double in invariant format. It is 0 when the element is
        /// absent.
        /// </summary>
        public double DefaultValue { get; set; }
        [XmlAttribute]
        public string name { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class SignalDescriptionType
    {
        public string Comment { get; set; }
        /// <summary>
        /// The element name selects the type. Since only SegmentSignalDescription is listed, Item
        /// is either null or a SegmentSignalDescriptionType, and callers must cast it.
        /// </summary>
        [XmlElement("SegmentSignalDescription", typeof(SegmentSignalDescriptionType))]
        public object Item { get; set; }
        [XmlAttribute]
        public string name { get; set; }
        /// <summary>
        /// name and id are read as plain strings. Nothing here checks that id is unique.
        /// </summary>
        [XmlAttribute]
        public string id { get; set; }
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class MappingType
    {
    }

    [XmlType(Namespace = "http://www.asam.net/XIL/Signal/2.2.0")]
    public partial class DefinesType
    {
    }
}
