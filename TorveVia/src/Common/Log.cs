/*
 * Writes leveled log lines to a text file and raises an event for each line written. Open builds
 * the file path and creates a synchronized, appending writer. LogMessage checks the level against
 * the mask, writes a detailed line with the caller's name, flushes it, then raises LogNotifyEvent
 * with a shorter line. Close releases the writer so Open can succeed again. LogMessage and Close
 * lock on the Log type object, so all instances share one lock; Open takes no lock.
 */
using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace TorveVia.Common
{
    public class Log : ILog
    {
        //// Property
        private LogLevel logMask = LogLevel.ERROR | LogLevel.WARNING | LogLevel.INFO1;
        /// <summary>
        /// The default mask holds ERROR, WARNING and INFO1, so INFO2 and INFO3 are dropped until
        /// the mask is widened; a new value applies from the next call.
        /// </summary>
        public LogLevel LogMask { get { return logMask; } set { logMask = value; } }

        /// <summary>
        /// Empty until Open runs, and it keeps its value after Close.
        /// </summary>
        private string logFilePath = "";
        public string LogFilePath { get { return logFilePath; } }

        //// event
        public event LogNotifyHandler LogNotifyEvent;

        //// variable
        private TextWriter logWriter = null;

        //// public method

        public Log()
        {
        }

        /// <summary>
        /// Returns false and changes nothing if a writer is already open. For example, "app" with a
        /// timestamp becomes "app_yyyy_MM_dd_HHmm.log" filled with the current local time, and
        /// without a timestamp it becomes "app.log".
        /// </summary>
        public bool Open(string logDirPath, string fileName, bool appendTimeStamp)
        {
            bool ret = true;

            if (logWriter != null)
            {
                ret = false;
            }
            else
            {
                StringBuilder sb = new StringBuilder(512);
                string formedFileName = fileName;
                if (appendTimeStamp)
                {
                    string timeFormated = DateTime.Now.ToString("yyyy_MM_dd_HHmm");
                    formedFileName = formedFileName + "_" + timeFormated + ".log";
                }
                else
                {
                    formedFileName = formedFileName + ".log";
                }
                logFilePath = Path.Combine(logDirPath, formedFileName);
                // The path is stored before the writer is created, so if file creation throws, the
                // path keeps the new value while logWriter stays null. Append mode adds to an
                // existing file with the same name instead of replacing it.
                logWriter = TextWriter.Synchronized(new StreamWriter(logFilePath, true));
            }
            return ret;
        }

        /// <summary>
        /// Returns true when the level is filtered out; it returns false only when the level passes
        /// the mask but no writer is open.
        /// </summary>
        public bool LogMessage(LogLevel logLevel, string message, bool notify = false)
        {
            lock (typeof(Log))
            {
                bool ret = true;
                // Every bit of logLevel must be in the mask, so a combined value such as
                // ERROR|INFO2 fails under the default mask.
                if ((logLevel & logMask) == logLevel)
                {
                    if (logWriter == null)
                    {
                        ret = false;
                    }
                    else
                    {
                        string fullLyMessage = FullMessage(logLevel, message);
                        logWriter.WriteLine(fullLyMessage);
                        // Flushing after each line puts entries on disk right away instead of
                        // leaving them in the buffer.
                        logWriter.Flush();

                        string formatedMessage = FormatMessage(logLevel, message);
                        // Handlers get the shorter text without the caller's name, and they run
                        // while the type lock is held.
                        LogNotifyEvent?.Invoke(logLevel, formatedMessage, notify);

                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns null for a masked-out level. Any other value, including combined flags, gets an
        /// empty label.
        /// </summary>
        public string FormatMessage(LogLevel logLevel, string message)
        {
            string formatedMessage = "";
            if ((logLevel & logMask) == logLevel)
            {
                switch (logLevel)
                {
                    case LogLevel.INFO1:
                        formatedMessage = "INFO1";
                        break;
                    case LogLevel.INFO2:
                        formatedMessage = "INFO2";
                        break;
                    case LogLevel.INFO3:
                        formatedMessage = "INFO3";
                        break;
                    case LogLevel.WARNING:
                        formatedMessage = "WARNING";
                        break;
                    case LogLevel.ERROR:
                        formatedMessage = "ERROR";
                        break;
                    default:
                        formatedMessage = "";
                        break;
                }

                return String.Format("{0}:\t{1}:\t{2}", DateTime.Now.ToString("HH:mm:ss.fff"), formatedMessage, message);
            }
            else
                return null;
        }

        private string FullMessage(LogLevel logLevel, string message)
        {
            string formatedMessage = "";
            if ((logLevel & logMask) == logLevel)
            {
                switch (logLevel)
                {
                    case LogLevel.INFO1:
                        formatedMessage = "INFO1";
                        break;
                    case LogLevel.INFO2:
                        formatedMessage = "INFO2";
                        break;
                    case LogLevel.INFO3:
                        formatedMessage = "INFO3";
                        break;
                    case LogLevel.WARNING:
                        formatedMessage = "WARNING";
                        break;
                    case LogLevel.ERROR:
                        formatedMessage = "ERROR";
                        break;
                    default:
                        formatedMessage = "";
                        break;
                }

                string caller = GetCaller();

                // The label column is padded to 7 characters, the width of "WARNING", and the
                // caller column to 50, which keeps columns aligned.
                return String.Format("{0} | {1,-7} | {2,-50} | {3}"
                    , DateTime.Now.ToString("HH:mm:ss.fff"), formatedMessage
                        , caller, message);
            }
            else
                return null;
        }

        /// <summary>
        /// Once the writer is cleared, a second call does nothing.
        /// </summary>
        public void Close()
        {
            lock (typeof(Log))
            {
                if (logWriter != null)
                {
                    logWriter.Close();
                    logWriter = null;
                }
            }
        }

        string GetCaller()
        {
            MethodBase methodBase = GetCallerMethod();
            // If no frame was found, each missing part is shown as "<unknown>".
            String className = methodBase?.DeclaringType?.Name ?? "<unknown>";
            String methodName = methodBase?.Name ?? "<unknown>";
            return $"{className}.{methodName}";
        }

        /// <summary>
        /// Inlining is turned off so the frame depth stays fixed for the skip count below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        MethodBase GetCallerMethod()
        {
            try
            {
                // Skipping 3 frames passes this method, GetCaller and FullMessage, so the first
                // frame checked is LogMessage's.
                var stackTrace = new StackTrace(3, false);

                string[] exclusiveNamespaces = new string[] { "System.Diagnostics" };
                Type type = typeof(TraceListener);

                for (int i = 0; i < stackTrace.FrameCount; i++)
                {
                    var dm = stackTrace.GetFrame(i)?.GetMethod();

                    if (dm == null)
                        continue;

                    var type2 = dm.DeclaringType;

                    if (type2 == null)
                        continue;

                    var ns = type2.Namespace ?? string.Empty;
                    if (exclusiveNamespaces.Any(p => !string.IsNullOrEmpty(p) && ns.StartsWith(p, StringComparison.Ordinal)))
                        continue;

                    // Frames from TraceListener subclasses are skipped, so a listener that
                    // forwards to this log is not reported as the caller.
                    if (type.IsAssignableFrom(type2))
                        continue;

                    // Frames declared by this object's runtime type are skipped, which removes
                    // LogMessage itself.
                    if (type2 == GetType())
                        continue;

                    return dm;
                }
                return null;
            }
            catch
            {
                // Any failure while walking the stack is treated like finding no caller.
                return null;
            }
        }

    }
}
