// Stand-in for the ASAM XIL support library: the classes of a XIL mapping file (framework labels,
// testbench labels, label mappings, units), read and written with XmlSerializer.
using System.Xml.Serialization;

namespace ASAM.XIL.Implementation.XILSupportLibrary.FullMappingAccess
{
    /// <summary>Type of a framework label; same order as FrameworkVariableType.</summary>
    public enum FrameworkVarType { UInt, Int, Double, Bool, String, UIntVector, IntVector, DoubleVector, BoolVector, StringVector, UIntMatrix, IntMatrix, DoubleMatrix, BoolMatrix, StringMatrix, DoubleIntCurve, DoubleDoubleCurve, DoubleBoolCurve, DoubleStringCurve, StringIntCurve, StringDoubleCurve, StringBoolCurve, StringStringCurve, DoubleDoubleIntMap, DoubleDoubleDoubleMap, DoubleDoubleBoolMap, DoubleDoubleStringMap, DoubleStringIntMap, DoubleStringDoubleMap, DoubleStringBoolMap, DoubleStringStringMap, StringDoubleIntMap, StringDoubleDoubleMap, StringDoubleBoolMap, StringDoubleStringMap, StringStringIntMap, StringStringDoubleMap, StringStringBoolMap, StringStringStringMap }

    /// <summary>Type of a testbench label.</summary>
    public enum TestbenchValueType { BOOLEAN, BOOLEANARRAY, BYTEARRAY, BYTESTRING, DOUBLE, DOUBLEARRAY, FLOAT, FLOATARRAY, INT8, INT16, INT16ARRAY, INT32, INT32ARRAY, STRING, STRINGARRAY }

    [XmlRoot("Mapping")]
    public class Mapping
    {
        [XmlElement("MappingTable")]
        public MappingMappingTable[] MappingTable { get; set; }
        [XmlElement("FrameworkLabelList")]
        public MappingFrameworkLabelList[] FrameworkLabelList { get; set; }
        [XmlElement("TestbenchLabelList")]
        public MappingTestbenchLabelList[] TestbenchLabelList { get; set; }
        [XmlElement("UnitList")]
        public MappingUnitList[] UnitList { get; set; }
        [XmlElement("ConversionTableList")]
        public MappingConversionTableList[] ConversionTableList { get; set; }
        [XmlElement("ComputationTableList")]
        public MappingComputationTableList[] ComputationTableList { get; set; }
    }

    public class MappingMappingTable
    {
        [XmlArrayItem("LabelMapping")]
        public MappingMappingTableLabelMapping[] LabelMappingList { get; set; }
    }

    public class MappingMappingTableLabelMapping
    {
        public MappingMappingTableLabelMappingTestbenchLabelReference TestbenchLabelReference { get; set; }
        public MappingMappingTableLabelMappingFrameworkLabelReference FrameworkLabelReference { get; set; }
        public MappingMappingTableLabelMappingConversionReference ConversionReference { get; set; }
    }

    public class MappingMappingTableLabelMappingTestbenchLabelReference
    {
        [XmlAttribute]
        public string PortId { get; set; }
        [XmlAttribute]
        public string LabelId { get; set; }
    }

    public class MappingMappingTableLabelMappingFrameworkLabelReference
    {
        [XmlAttribute]
        public string LabelId { get; set; }
    }

    public class MappingMappingTableLabelMappingConversionReference
    {
        [XmlAttribute]
        public string ConversionId { get; set; }
    }

    public class MappingFrameworkLabelList
    {
        [XmlElement("FrameworkLabel")]
        public MappingFrameworkLabelListFrameworkLabel[] FrameworkLabel { get; set; }
    }

    public class MappingFrameworkLabelListFrameworkLabel
    {
        [XmlAttribute]
        public string Id { get; set; }
        [XmlAttribute]
        public FrameworkVarType Type { get; set; }
        [XmlAttribute]
        public string UnitId { get; set; }
        public FrameworkMetadata Metadata { get; set; }
    }

    public class FrameworkMetadata
    {
        public string Description { get; set; }
    }

    public class MappingTestbenchLabelList
    {
        [XmlAttribute]
        public string PortId { get; set; }
        [XmlElement("TestbenchLabel")]
        public MappingTestbenchLabelListTestbenchLabel[] TestbenchLabel { get; set; }
    }

    public class MappingTestbenchLabelListTestbenchLabel
    {
        [XmlAttribute]
        public string Id { get; set; }
        [XmlAttribute]
        public string UnitId { get; set; }
        [XmlElement("TestbenchSimpleType", typeof(MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType))]
        public object Item { get; set; }
    }

    public class MappingTestbenchLabelListTestbenchLabelTestbenchSimpleType
    {
        [XmlAttribute]
        public TestbenchValueType Type { get; set; }
    }

    public class MappingUnitList
    {
        [XmlElement("PhysicalDimension")]
        public MappingUnitListPhysicalDimension[] PhysicalDimension { get; set; }
        [XmlElement("Unit")]
        public MappingUnitListUnit[] Unit { get; set; }
    }

    public class MappingUnitListPhysicalDimension
    {
        [XmlAttribute]
        public string Id { get; set; }
    }

    public class MappingUnitListUnit
    {
        [XmlAttribute]
        public string Id { get; set; }
        [XmlAttribute]
        public string PhysicalDimensionId { get; set; }
    }

    public class MappingConversionTableList
    {
        [XmlElement("ConversionTable")]
        public MappingConversionTableListConversionTable[] ConversionTable { get; set; }
    }

    public class MappingConversionTableListConversionTable
    {
        [XmlAttribute]
        public string Id { get; set; }
    }

    public class MappingComputationTableList
    {
    }
}
