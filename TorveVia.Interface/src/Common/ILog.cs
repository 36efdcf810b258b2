/*
 * Logging contract: Open names the log file inside a directory, LogMask holds a flag set of
 * LogLevel values, and LogNotifyEvent hands level, message and notify flag to subscribers.
 */
using TorveVia.Interface.Enum.Log;

namespace TorveVia.Interface.Common
{
    public delegate void LogNotifyHandler(LogLevel logLevel, string message, bool notify);

    public interface ILog
    {
        event LogNotifyHandler LogNotifyEvent;

        LogLevel LogMask { get; set; }
        string LogFilePath { get; }

        bool Open(string logDirPath, string fileName, bool appendTimeStamp);
        bool LogMessage(LogLevel logLevel, string message, bool notify = false);
        string FormatMessage(LogLevel logLevel, string message);
        void Close();
    }
}
