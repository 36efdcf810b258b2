namespace TorveVia.Interface.Enum.ValueContainer
{
    /// <summary>
    /// Element type of a variable's value (numbered as the ASAM test bench's primitive types, which the XIL server casts to).
    /// </summary>
    public enum PrimitiveDataType
    {
        Boolean = 0,
        Float = 1,
        Int = 2,
        Uint = 3
    }

    /// <summary>
    /// Shape of a variable's value (numbered as the ASAM test bench's container types).
    /// </summary>
    public enum ContainerDataType
    {
        Scalar = 0,
        Vector = 1,
        Matrix = 2
    }
}
