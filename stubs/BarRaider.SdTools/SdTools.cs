// Stand-in for the Stream Deck plug-in SDK (BarRaider.SdTools): the members the calnenix.belnerel.com
// plug-in calls. There is no Stream Deck application here: Run keeps the plug-in alive until its host
// ends the process, as the real host does; Logger appends to pluginlog.log beside the program.
using System;
using System.IO;
using System.Threading;

namespace BarRaider.SdTools
{
    public enum TracingLevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR,
        FATAL
    }

    public sealed class Logger
    {
        private static readonly Logger s_instance = new Logger();
        private readonly object m_lock = new object();

        public static Logger Instance
        {
            get { return s_instance; }
        }

        public void LogMessage(TracingLevel level, string message)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pluginlog.log");
            lock (m_lock)
                File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + message + Environment.NewLine);
        }
    }

    public static class SDWrapper
    {
        /// <summary>Registers the plug-in with its host (the arguments the host passed) and serves until the host ends the process.</summary>
        public static void Run(string[] args)
        {
            Logger.Instance.LogMessage(TracingLevel.INFO, "Plugin started: " + string.Join(" ", args ?? new string[0]));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
