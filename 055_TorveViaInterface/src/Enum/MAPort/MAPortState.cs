namespace TorveVia.Interface.Enum.MAPort
{
    /// <summary>
    /// Numeric values are fixed; keep them stable if states are compared as numbers.
    /// </summary>
    public enum MAPortState
    {
        eSIMULATION_STOPPED = 0,
        eSIMULATION_RUNNING = 1,
        eDISCONNECTED = 2,
        eSIMULATION_PAUSED = 3
    }
}
