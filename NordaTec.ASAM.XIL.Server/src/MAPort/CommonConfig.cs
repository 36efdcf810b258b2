/*
 * Holds the chosen log level and widens it into the combined flag set returned by GetLogLevel.
 */
using TorveVia.Interface.Enum.Log;

namespace NordaTec.ASAM.XIL.Server.MAPort
{
    public class CommonConfig
    {
        public LogLevel LogLevel { get; set; } = LogLevel.LogLevel_User;
        /// <summary>
        /// Info and Warning are always set, and each known level also enables the levels below it;
        /// for example LogLevel_Component yields Info | Warning | User | Component. Any other
        /// value, including one with several bits already combined, yields only Info | Warning.
        /// </summary>
        public LogLevel GetLogLevel()
        {
            LogLevel logLevel = LogLevel.LogLevel_Info | LogLevel.LogLevel_Warning;
            switch (LogLevel)
            {
                case LogLevel.LogLevel_User:
                    logLevel |= LogLevel.LogLevel_User;
                    break;
                case LogLevel.LogLevel_Component:
                    logLevel |= LogLevel.LogLevel_User | LogLevel.LogLevel_Component;
                    break;
                case LogLevel.LogLevel_Common:
                    logLevel |= LogLevel.LogLevel_User | LogLevel.LogLevel_Component | LogLevel.LogLevel_Common;
                    break;
            }
            return logLevel;
        }
    }
}
