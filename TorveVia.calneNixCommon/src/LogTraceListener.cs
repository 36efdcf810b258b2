/*
 * Forwards everything written through System.Diagnostics tracing into an ILog, mapping trace event
 * types onto log levels. This way Trace.TraceError and Trace.TraceInformation calls elsewhere land
 * in the application log. Plain Write and WriteLine output is logged at Debug level.
 */
using System;
using System.Diagnostics;

using TorveVia.Interface.Common;
using TorveVia.Interface.Enum.Log;

namespace TorveVia.calneNixCommon
{
    public class LogTraceListener : TraceListener
    {
        private readonly ILog _log;

        public LogTraceListener(ILog log)
        {
            _log = log;
        }

        public override void Write(string message)
        {
            _log.LogMessage(LogLevel.Debug, message, false);
        }

        public override void WriteLine(string message)
        {
            _log.LogMessage(LogLevel.Debug, message, false);
        }


        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            // Information maps to Debug, not to an information level. Critical and every other
            // unlisted type also fall back to Debug.
            switch (eventType)
            {
                case TraceEventType.Information:
                    _log.LogMessage(LogLevel.Debug, message, false);
                    break;
                case TraceEventType.Warning:
                    _log.LogMessage(LogLevel.Warning, message, false);
                    break;
                case TraceEventType.Error:
                    _log.LogMessage(LogLevel.Error, message, false);
                    break;
                case TraceEventType.Verbose:
                    _log.LogMessage(LogLevel.Verbose, message, false);
                    break;
                default:
                    _log.LogMessage(LogLevel.Debug, message, false);
                    break;
            }
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            // Formats only when arguments are given, so a message with literal braces and no
            // arguments passes through unchanged instead of making String.Format throw.
            string message = args == null || args.Length == 0 ? format : String.Format(format, args);
            TraceEvent(eventCache, source, eventType, id, message);
        }

        public override void Flush()
        {
        }

        public override void Close()
        {
            base.Close();
        }
    }
}
