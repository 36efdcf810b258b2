using TorveVia.Interface.Enum.MetaInfo;
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Interface.Common.MetaInfo
{
    /// <summary>
    /// Element type, shape and size of a variable's value.
    /// </summary>
    public interface IDataTypeInfo
    {
        ContainerDataType ContainerType { get; }

        PrimitiveDataType ElementType { get; }

        ulong GetSize(Dimension dimension);
    }
}
