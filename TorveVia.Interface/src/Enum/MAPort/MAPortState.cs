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
        eSIMULATION_PAUSED = 3,

        // names the port and the driver use: a model initialised but not started is stopped; a port
        // not yet connected (or whose target halted) is disconnected, as the XIL server expects
        // before Configure
        Stopped = eDISCONNECTED,
        Idle = eSIMULATION_STOPPED,
        Stopping = eSIMULATION_STOPPED,
        Running = eSIMULATION_RUNNING,
        ADXMAPORT_RUNNING_CLOSELOOP = eSIMULATION_RUNNING,
        Paused = eSIMULATION_PAUSED,
        Offline = eDISCONNECTED
    }
}
