/*
 * Read-only metadata of a model variable: name, data type, read and write access, and its X and Y
 * sizes.
 */
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Interface.Common.MetaInfo
{
    public interface IVariableInfo
    {
        DataType DataType { get; }

        string Name { get; }

        bool Readable { get; }

        bool Writeable { get; }

        ulong XSize { get; }

        ulong YSize { get; }
    }
}
