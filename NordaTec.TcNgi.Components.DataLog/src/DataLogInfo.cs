/*
 * Holds the runtime state of one registered log: its id and setting, a LogFileAgent built from the
 * same pair, the latest sample, counters and a logging flag. LogDataUnit is one sample: a time
 * plus a list of values.
 */
using System.Collections.Generic;

namespace NordaTec.TcNgi.Components.DataLog
{
    internal class LogDataUnit
    {
        public double time;
        public List<double> data;

        internal LogDataUnit()
        {
            this.data = new List<double>();
        }
    }

    internal class DataLogInfo
    {
        #region フィールド

        public int logId;
        public DataLogSetting logSetting;
        public LogFileAgent logFileAgent;
        public LogDataUnit latestLog;
        public object logLock;

        public ulong updateEventCount;
        public ulong updateCount;
        public ulong bufefrOverCount;
        public bool logging;

        #endregion


        #region コンストラクタ
        internal DataLogInfo(int logId, DataLogSetting logSetting)
        {
            this.logId = logId;
            this.logSetting = logSetting;
            this.logFileAgent = new LogFileAgent(logId, logSetting);
            this.latestLog = new LogDataUnit();
            // Each instance gets its own lock object, separate from the locks of other logs.
            this.logLock = new object();

            this.updateEventCount = 0;
            this.updateCount = 0;
            this.bufefrOverCount = 0;
            this.logging = false;
        }
        #endregion
    }
}
