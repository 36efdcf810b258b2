/*
 * Keeps named stopwatches for performance logging, keyed by the lower-cased tag. Start makes sure
 * a shared Total counter exists and is running, then starts, or creates and starts, the tag's
 * counter. End stops that counter, which records the interval since its previous stop and pushes
 * statistics to runtime database channels named after the counter. Write stops Total, dumps a
 * tab-separated row for every counter with at least one interval, and restarts Total. Every entry
 * point does nothing while AppInfo.PerfLogEnabled is false, and the counter map is locked on every
 * access.
 */
using Console.Shared;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Console
{
    /// <summary>
    /// A sloppy way to keep track of stuff while generating log files
    /// </summary>
    public static class PerfLog
    {
        /// <summary>
        /// The stopwatch accumulates across Start/Stop pairs. tsLast remembers the elapsed time at
        /// the previous Stop, so each Stop derives the latest interval as a difference.
        /// </summary>
        class Counter
        {
            public string name;
            public Stopwatch stopwatch;
            public System.TimeSpan tsLast;
            public long nIntervals;
            public long tIntervalMax_us;
            public long tIntervalMin_us;

            /// <summary>
            /// Each handle stays -1 unless RDBGetHandle fills it, and Stop skips the write for any
            /// handle still at -1. Channel names are "voSysPerf" plus the counter name plus a
            /// one-letter suffix.
            /// </summary>
            int iRDBWriteHandleTotalTime = -1;
            int iRDBWriteHandleFreq = -1;
            int iRDBWriteHandleDeltaTime = -1;
            int iRDBWriteHandleCounts = -1;
            int iRDBWriteHandleMinTime = -1;
            int iRDBWriteHandleMaxTime = -1;

            public Counter(string namein)
            {
                name = namein;
                stopwatch = new Stopwatch();
                tsLast = new System.TimeSpan(0);
                nIntervals = 0;
                // These extreme starting values make the first Stop set both the minimum and the
                // maximum.
                tIntervalMax_us = long.MinValue;
                tIntervalMin_us = long.MaxValue;

                short dataType = -1;
                RDB.RDBGetHandle("voSysPerf" + namein + ".t", "Pending dEU", ref dataType, ref iRDBWriteHandleTotalTime);
                RDB.RDBGetHandle("voSysPerf" + namein + ".f", "Pending dEU", ref dataType, ref iRDBWriteHandleFreq);
                RDB.RDBGetHandle("voSysPerf" + namein + ".d", "Pending dEU", ref dataType, ref iRDBWriteHandleDeltaTime);
                RDB.RDBGetHandle("voSysPerf" + namein + ".n", "Pending dEU", ref dataType, ref iRDBWriteHandleCounts);
                RDB.RDBGetHandle("voSysPerf" + namein + ".l", "Pending dEU", ref dataType, ref iRDBWriteHandleMinTime);
                RDB.RDBGetHandle("voSysPerf" + namein + ".h", "Pending dEU", ref dataType, ref iRDBWriteHandleMaxTime);
            }

            public void Start()
            {
                stopwatch.Start();
            }

            public long Stop()
            {
                stopwatch.Stop();
                // TimeSpan ticks are 100 ns, so dividing by 10 gives microseconds. For example,
                // elapsed 1.5 ms with tsLast at 1.0 ms is 5000 ticks, or 500 us.
                long now_us = (stopwatch.Elapsed - tsLast).Ticks / 10;
                if (now_us > tIntervalMax_us)
                    tIntervalMax_us = now_us;
                if (now_us < tIntervalMin_us)
                    tIntervalMin_us = now_us;
                tsLast = stopwatch.Elapsed;
                nIntervals++;

                if(iRDBWriteHandleTotalTime != -1)
                {
                    // Total time is built from whole milliseconds, so the value written in seconds
                    // has 1 ms resolution.
                    double tot = stopwatch.ElapsedMilliseconds/1000.0;
                    RDB.RDBWriteDouble(iRDBWriteHandleTotalTime, ref tot);
                }
                if (iRDBWriteHandleDeltaTime != -1)
                {
                    double dTime = now_us/1000000.0;
                    RDB.RDBWriteDouble(iRDBWriteHandleDeltaTime, ref dTime);
                }
                if (iRDBWriteHandleFreq != -1)
                {
                    // This is the rate of the latest interval in Hz; for example, 500 us gives
                    // 2000. A zero-length interval writes 0 instead of dividing by zero.
                    double freq = now_us > 0 ? 1000000.0 / now_us : 0.0;
                    RDB.RDBWriteDouble(iRDBWriteHandleFreq, ref freq);
                }
                if (iRDBWriteHandleCounts != -1)
                {
                    double cnt = nIntervals;
                    RDB.RDBWriteDouble(iRDBWriteHandleCounts, ref cnt);
                }
                if (iRDBWriteHandleMinTime != -1)
                {
                    double dt = tIntervalMin_us / 1000000.0;
                    RDB.RDBWriteDouble(iRDBWriteHandleMinTime, ref dt);
                }
                if (iRDBWriteHandleMaxTime != -1)
                {
                    double dt = tIntervalMax_us / 1000000.0;
                    RDB.RDBWriteDouble(iRDBWriteHandleMaxTime, ref dt);
                }
                return now_us;
            }
        }

        private static bool Enabled { get { return AppInfo.PerfLogEnabled; } }

        private static Dictionary<string, Counter> _mapCounters = new Dictionary<string, Counter>();
        private static Counter _ctrTotal = null;

        public static void Start(string tag)
        {
            if (!Enabled) return;
            // The Total counter is created under the lock, so only the first call adds it.
            lock (_mapCounters)
            {
                if (_ctrTotal == null)
                {
                    _ctrTotal = new Counter("Total");
                    _mapCounters.Add(_ctrTotal.name.ToLower(), _ctrTotal);
                    _ctrTotal.stopwatch.Start();
                }
            }
            Counter ctr = null;
            string s = tag.ToLower();
            lock (_mapCounters)
            {
                if (!_mapCounters.ContainsKey(s))
                {
                    ctr = new Counter(s);
                    _mapCounters.Add(s, ctr);
                }
                else
                    ctr = _mapCounters[s];
                ctr.Start();
            }
        }
        /// <summary>
        /// Returns the interval in microseconds. It returns 0 when logging is disabled or the tag
        /// was never started. Ending a counter that is not running still counts an interval of 0
        /// us.
        /// </summary>
        public static long End(string tag)
        {
            if (!Enabled) return 0;
            string s = tag.ToLower();
            long n = 0;
            lock (_mapCounters)
            {
                try { n = _mapCounters[s].Stop();}
                catch (KeyNotFoundException) { }
            }
            return n;
        }
        /// <summary>
        /// Write relies on _ctrTotal, which only a Start call made while logging is enabled
        /// creates.
        /// </summary>
        public static void Write(string sFileName = null)
        {
            if (!Enabled) return;
            if (string.IsNullOrEmpty(sFileName))
            {
                System.DateTime dt = System.DateTime.Now;
                // The default name is the entry assembly name plus the time. The format string
                // begins with its own underscore, which gives two underscores, as in
                // App__yyyy_MM_dd_HHmmss.perf.log.
                sFileName = string.Format("{0}_{1}.perf.log", Assembly.GetEntryAssembly().GetName().Name, dt.ToString("_yyyy_MM_dd_HHmmss"));
            }
            StreamWriter sw = new StreamWriter(INI.Read("Dummy", @"$SUPPORTDIR\logs\" + sFileName));
            sw.WriteLine("Name\tElapsed (ms)\tElapsed (%)\tScan_avg (us)\tScan_min (us)\tScan_max (us)");
            lock (_mapCounters)
            {
                // Stopping Total first freezes its elapsed time, so every percentage uses the same
                // denominator. This also counts as a Total interval and updates Total's channels.
                // For example, a counter at 50 ms against a Total of 200 ms shows 25.
                _ctrTotal.Stop();
                foreach (Counter ctr in _mapCounters.Values)
                {
                    if (ctr.nIntervals > 0)
                    {
                        sw.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}\t{5}",
                            ctr.name,
                            ctr.stopwatch.Elapsed.TotalMilliseconds,
                            ctr.stopwatch.Elapsed.TotalMilliseconds * 100 / _ctrTotal.stopwatch.Elapsed.TotalMilliseconds,
                            ctr.stopwatch.Elapsed.Ticks / 10 / ctr.nIntervals,
                            ctr.tIntervalMin_us,
                            ctr.tIntervalMax_us);
                    }
                }
                _ctrTotal.Start();
            }
            sw.Close();
        }
    }
}
