/*
 * Runs the ZenreLor and TelsaTra drivers of out/ under Mono and drives them as the data engine
 * would, through P/Invoke calls into remotedb.dll for channel values and into mailbox.dll for
 * mailslot commands. Native.Start sets up environment variables, support folders and this
 * process's own RDB attachment before launching a driver, and Native.WaitFor polls a condition
 * while advancing CLOCK_TIME. Every test ends its driver with DIE and kills it in finally if it is
 * still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Xunit;

namespace Small.Tests
{
    /// <summary>The RDB and mailslot stand-ins, as the drivers reach them.</summary>
    internal static class Native
    {
        [DllImport("remotedb.dll")] public static extern short RDBConnect(string machine);
        [DllImport("remotedb.dll")] public static extern short RDBGetHandle(string chan, string field, out short type, out int handle);
        [DllImport("remotedb.dll")] public static extern short RDBReadDouble(int h, out double v);
        [DllImport("remotedb.dll")] public static extern short RDBWriteDouble(int h, ref double v);
        [DllImport("remotedb.dll")] public static extern short RDBRead(int h, StringBuilder buf, IntPtr retlen, short len);
        [DllImport("mailbox.dll")] public static extern int SendToMailslot(string from, string to, string text, int length, int priority);

        public static int Handle(string chan)
        {
            // The return code and the channel type are ignored; values are reached through the
            // channel's dEU field.
            RDBGetHandle(chan, "dEU", out short t, out int h);
            return h;
        }

        public static double Read(string chan)
        {
            RDBReadDouble(Handle(chan), out double v);
            return v;
        }

        public static void Write(string chan, double v) => RDBWriteDouble(Handle(chan), ref v);

        public static string ReadString(string chan)
        {
            RDBGetHandle(chan, "String Value", out short t, out int h);
            StringBuilder sb = new StringBuilder(256);
            // The buffer's capacity of 256 bounds the read; no returned length is asked for.
            RDBRead(h, sb, IntPtr.Zero, (short)sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// Messages go out as from the mailslot tester, with the text's length and priority 0.
        /// </summary>
        public static void Send(string to, string text) => SendToMailslot(@"\\.\mailslot\tester", to, text, text.Length, 0);

        /// <summary>Starts a driver of out/ on fresh stand-in folders, with the given channel file of samples/.</summary>
        public static Process Start(string exe, string args, string dir, string channels, string supportDir)
        {
            // These are set on this process, so the start info created below inherits them.
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(dir, "ms"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(dir, "rdb"));
            // The shared channel list of out/ comes first, then the caller's; several files are
            // joined with colons, as the string-channel test does.
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(H.Out, "rdb_channels.txt") + ":" + channels);
            Environment.SetEnvironmentVariable("SUPPORTDIR", supportDir);
            Directory.CreateDirectory(Path.Combine(supportDir, "logs"));
            // Attaches this process first so the maps scan finds its RDB file; Substring from the
            // first slash takes the path column of a maps line.
            RDBConnect(".");
            // this process keeps the RDB it attached to first: the driver is pointed at that one
            foreach (string line in File.ReadAllLines("/proc/self/maps"))
                if (line.EndsWith("/rdb.db"))
                    Environment.SetEnvironmentVariable("RDB_DIR", Path.GetDirectoryName(line.Substring(line.IndexOf('/'))));
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(H.Out, exe) + "\" " + args);
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        /// <summary>Waits until the condition holds, advancing the data engine's CLOCK_TIME meanwhile.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 30)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds) {
                // CLOCK_TIME carries the seconds since the wait began and is written before each
                // check.
                Write("CLOCK_TIME", sw.Elapsed.TotalSeconds);
                // The condition is tried about every 100 ms; once seconds have passed (30 by
                // default), the result is false.
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return false;
        }
    }

    /// <summary>
    /// Both driver classes share this collection, so their drivers and the RDB are never used by
    /// two tests at once.
    /// </summary>
    [Collection("stand-ins")]
    public class ZenreLorTests
    {
        [Fact]
        public void DriverCopiesIndiComResultsIntoMappedChannelsAndObeysItsMailslot()
        {
            string samples = Path.GetFullPath(Path.Combine(H.Out, "../samples/ZenreLor"));
            string dir = H.TempDir(), support = Path.Combine(dir, "support");
            Directory.CreateDirectory(Path.Combine(support, "RemoteMaps"));
            // The driver reads the map from RemoteMaps under SUPPORTDIR, so it is copied into a
            // fresh support folder.
            File.Copy(Path.Combine(samples, "RemoteMaps/indicom.map"), Path.Combine(support, "RemoteMaps/indicom.map"));
            using (Process p = Native.Start("ZenreLor.exe", "\"" + Path.Combine(samples, "config.drv") + "\" ZenreLor", dir,
                       Path.Combine(samples, "channels.txt"), support)) {
                try {
                    // during-measurement results of the simulator (RPM01 from 1.0 upwards) reach the mapped channel
                    Assert.True(Native.WaitFor(() => Native.Read("ZlRpm") > 1.0), "no during value");
                    Assert.Equal(3.0, Native.Read("ZlStatus")); // DeviceOK
                    // This stays 0 until GET_SECOND is sent.
                    Assert.Equal(0.0, Native.Read("ZlImepSecond"));
                    Native.Send(@"\\.\mailslot\ZenreLor", "GET_SECOND"); // waits for Recalculate2ndStepDone
                    Assert.True(Native.WaitFor(() => Native.Read("ZlImepSecond") > 2.0), "no 2nd step value");
                    Native.Send(@"\\.\mailslot\ZenreLor", "GET_AFTER");
                    Assert.True(Native.WaitFor(() => Native.Read("ZlRpmAfter") > 1.0), "no after value");
                    Native.Send(@"\\.\mailslot\ZenreLor", "DIE");
                    // DIE must make the driver exit on its own within 20 s.
                    Assert.True(p.WaitForExit(20000), "DIE did not end the driver");
                } finally {
                    // Kills a driver that did not exit, so that no process survives a failed test.
                    if (!p.HasExited) p.Kill();
                    p.WaitForExit();
                }
            }
        }

        [Fact]
        public void ParameterCommandsWriteAndReadVirtualStringChannels()
        {
            string samples = Path.GetFullPath(Path.Combine(H.Out, "../samples/ZenreLor"));
            string dir = H.TempDir(), support = Path.Combine(dir, "support"), strings = Path.Combine(dir, "strings.txt");
            Directory.CreateDirectory(Path.Combine(support, "RemoteMaps"));
            File.Copy(Path.Combine(samples, "RemoteMaps/indicom.map"), Path.Combine(support, "RemoteMaps/indicom.map"));
            // Two virtual string channels: ZlParamOut, empty, receives the answer, and ZlParamIn
            // is preset to 42 bar for SET_PARAMETER.
            File.WriteAllText(strings, "ZlParamOut, Virtual String\nZlParamIn, Virtual String, String Value=42 bar\n");
            using (Process p = Native.Start("ZenreLor.exe", "\"" + Path.Combine(samples, "config.drv") + "\" ZenreLor", dir,
                       Path.Combine(samples, "channels.txt") + ":" + strings, support)) {
                try {
                    // Status 3 is the first sign that the driver is up.
                    Assert.True(Native.WaitFor(() => Native.Read("ZlStatus") == 3.0), "driver not up");
                    // the simulator's GetParameter answers "OK"; SetParameter takes the channel's string
                    Native.Send(@"\\.\mailslot\ZenreLor", "GET_PARAMETER,key,ZlParamOut");
                    Assert.True(Native.WaitFor(() => Native.ReadString("ZlParamOut") == "OK"), "string not written");
                    Native.Send(@"\\.\mailslot\ZenreLor", "SET_PARAMETER,key,ZlParamIn");
                    // DIE follows at once; the log is read only after the driver has exited.
                    Native.Send(@"\\.\mailslot\ZenreLor", "DIE");
                    Assert.True(p.WaitForExit(20000), "DIE did not end the driver");
                    // The value comes from ZlParamIn's String Value.
                    Assert.Contains("SetParam key = 42 bar", File.ReadAllText(Path.Combine(support, "logs/ZenreLor.log")));
                } finally {
                    if (!p.HasExited) p.Kill();
                    p.WaitForExit();
                }
            }
        }
    }
}

namespace Small.Tests
{
    [Collection("stand-ins")]
    public class TelsaTraTests
    {
        [Fact]
        public void SimulatedMeterRampsItsInputChannelsResetsTheWatchdogAndDiesOnRequest()
        {
            string samples = Path.GetFullPath(Path.Combine(H.Out, "../samples/TelsaTra"));
            string dir = H.TempDir();
            // No support folder is prepared beyond the logs folder that Start creates.
            using (Process p = Native.Start("TelsaTra.exe", "\"" + Path.Combine(samples, "config.drv") + "\" TelsaTra", dir,
                       Path.Combine(samples, "channels.txt"), Path.Combine(dir, "support"))) {
                try {
                    // the channels with Hardware Configuration 9 and Item=FlowMass / Item=Temp are found and written
                    Assert.True(Native.WaitFor(() => Native.Read("TtFlowMass") >= 2.0), "FlowMass not ramped");
                    Assert.True(Native.Read("TtTemp") > 20.0);
                    Assert.Equal(0.0, Native.Read("TtWatchdog")); // 1 in the channel file
                    Native.Send(@"\\.\mailslot\TelsaTra", "DIE");
                    Assert.True(p.WaitForExit(20000), "DIE did not end the driver");
                    // A requested DIE ends with exit code 0.
                    Assert.Equal(0, p.ExitCode);
                } finally {
                    if (!p.HasExited) p.Kill();
                    p.WaitForExit();
                }
            }
        }
    }
}
