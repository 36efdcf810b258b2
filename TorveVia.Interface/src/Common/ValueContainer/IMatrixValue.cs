/*
 * Dimensions of a matrix value, as row and column counts of type long.
 */
namespace TorveVia.Interface.Common.ValueContainer
{
    public interface IMatrixValue
    {
        long ColumnCount { get; }

        long RowCount { get; }
    }
}
