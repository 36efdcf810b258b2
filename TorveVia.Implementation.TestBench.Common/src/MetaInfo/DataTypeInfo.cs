using TorveVia.Interface.Common.MetaInfo;
using TorveVia.Interface.Enum.MetaInfo;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Implementation.TestBench.Common.MetaInfo
{
    /// <summary>
    /// Element type, shape and size of a variable's value, as the port fills it in for a variable.
    /// </summary>
    public class DataTypeInfo : IDataTypeInfo
    {
        public ContainerDataType ContainerType { get; set; }
        public PrimitiveDataType ElementType { get; set; }
        public ulong XSize { get; set; }
        public ulong YSize { get; set; }

        public ulong GetSize(Dimension dimension)
        {
            return dimension == Dimension.X ? XSize : YSize;
        }
    }

    /// <summary>
    /// The unit a variable's values are given in.
    /// </summary>
    public class UnitInfo
    {
        public UnitInfo(string unit)
        {
            Unit = unit;
        }

        public string Unit { get; }
    }
}
