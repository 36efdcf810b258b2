namespace TorveVia.Interface.Enum.Model
{
    /// <summary>
    /// No explicit values, so each member's number follows declaration order; inserting or
    /// reordering members changes the numbers.
    /// </summary>
    public enum SimDataType
    {
        SS_DOUBLE,
        SS_SINGLE,
        SS_INT8,
        SS_UINT8,
        SS_INT16,
        SS_UINT16,
        SS_INT32,
        SS_UINT32,
        SS_BOOLEAN,

        // the names the model info gives system parameters: no model data type, or a 32-bit count
        None = -1,
        UINT32 = SS_UINT32
    }
}
