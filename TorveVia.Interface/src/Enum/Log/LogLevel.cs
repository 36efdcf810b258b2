namespace TorveVia.Interface.Enum.Log
{
    /// <summary>
    /// Each level is a distinct bit, so Error | Warning gives 0x0003 as a mask.
    /// </summary>
    [System.Flags]
    public enum LogLevel
    {
        Error = 0x0001,
        Warning = 0x0002,
        Information1 = 0x0004,
        Information2 = 0x0008,
        Information3 = 0x0010,
        // the driver's high-frequency messages have a bit of their own
        DRIVER_LOG_HIGH_FREQ = 0x0020,

        // names the suite uses for the same levels
        ERROR = Error, SEVERE = Error, SYSERROR = Error, DRIVER_LOG_ERROR = Error,
        WARNING = Warning, Warn = Warning, WARN = Warning, DRIVER_LOG_WARNING = Warning,
        INFO1 = Information1, Info = Information1, INFO = Information1, Information = Information1,
        Informational = Information1, DRIVER_LOG_INFORMATION = Information1,
        INFO2 = Information2, Debug = Information2, DEBUG = Information2, Fine = Information2,
        DebugMid1 = Information2, Detailed_Information = Information2, DRIVER_LOG_DEBUG = Information2,
        INFO3 = Information3, Trace = Information3, TRACE = Information3, Verbose = Information3,
        VERBOSE = Information3, CALLTRACE = Information3, COMMTRACE = Information3, TRACEFLOW = Information3,
        DebugMid2 = Information3, NonOperational = Information3,
        // names the XIL server uses: its message levels, and the levels its port configuration
        // picks (Info and Warning always, User, Component and Common each one more detailed)
        NORMAL = Information1, DETAIL = Information2, DEBUG_LOW = Information2, DEBUG_MIDDLE = Information3,
        Method = Information3,
        LogLevel_Info = Error | Information1, LogLevel_Warning = Warning, LogLevel_User = Information2,
        LogLevel_Component = Information3, LogLevel_Common = DRIVER_LOG_HIGH_FREQ
    }
}
