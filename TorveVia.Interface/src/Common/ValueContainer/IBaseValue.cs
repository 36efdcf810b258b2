/*
 * A value container's data type and its settable attribute set.
 */
using TorveVia.Interface.Enum.ValueContainer;

namespace TorveVia.Interface.Common.ValueContainer
{
    public interface IBaseValue
    {
        DataType Type { get; }

        IAttributes Attributes { get; set; }
    }
}
