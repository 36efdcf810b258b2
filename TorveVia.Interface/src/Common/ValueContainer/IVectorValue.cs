/*
 * Number of elements in a vector value, as a long.
 */
namespace TorveVia.Interface.Common.ValueContainer
{
    public interface IVectorValue
    {
        long Count { get; }
    }
}
