namespace TorveVia.Interface.Enum.Log
{
    /// <summary>
    /// Each level is a distinct bit, so Error | Warning gives 0x0003 as a mask.
    /// </summary>
    public enum LogLevel
    {
        Error = 0x0001,
        Warning = 0x0002,
        Information1 = 0x0004,
        Information2 = 0x0008,
        Information3 = 0x0010
    }
}
