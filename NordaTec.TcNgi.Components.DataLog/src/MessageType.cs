namespace NordaTec.TcNgi.Components.DataLog
{
    /// <summary>
    /// データログのイベントID (the target's Evt_DataLog_* events).
    /// </summary>
    internal enum MessageType : uint
    {
        DataLogUpdate = 0x401,
        DataLogStart = 0x402,
        DataLogStop = 0x403
    }
}
