/*
 * Runs BrariVan.exe under mono as its own process against a sample model and checks it from
 * outside. RunningDriver copies the sample solution to a temp folder and writes the alias mapping,
 * a data-log definition and Config.ini. It points the RDB and mailslot environment at that folder
 * and starts a clock on CLOCK_TIME. It then starts the target, runs the driver once with
 * /updatemodel, starts it for real and sends STARTMODEL until EngSpeed moves. Tests drive it with
 * mailslot commands, RDB channel reads and writes, the loader mailslot and a ComClient. All
 * RunningDriverTests share one fixture, so a test that pauses the model restarts it;
 * DriverDieTests builds its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ADXPRTSCommIF;
using Model;
using Xunit;
using RDB = Console.Shared.RDB;

namespace BrariVan.Tests
{
    /// <summary>
    /// The driver (out/BrariVan.exe) running the sample model in a process of its own against the stand-ins: the RDB,
    /// the mailslots, the DSP-access stand-in and the target stand-in (out/TcNgiTarget.exe: the model the DSP-access
    /// stand-in runs, data logging; telnet 23 and FTP 21 for the saved target info). A copy of Model/sample/Solution maps Speed/Torque to EngSpeed/EngTorque
    /// and the parameters Gain/Offset to adxM1_2/adxM1_3; this test process is the loader (its mailslot), the data
    /// engine (CLOCK_TIME) and the client.
    /// </summary>
    public sealed class RunningDriver : IDisposable
    {
        /// <summary>
        /// Names the driver's mailslot; it goes on the driver's command line and is the target of
        /// Send and ComClient.Connect.
        /// </summary>
        public const string Slot = "ADXPRTSComm1";
        /// <summary>
        /// Resolves two folders above the test binaries; out/ and Model/sample are looked up under
        /// it.
        /// </summary>
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../.."));
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "brarivan-run-" + Guid.NewGuid().ToString("N"));
        public string Solution => Path.Combine(Dir, "Solution");
        public Process Driver;
        /// <summary>When the model was started (second whole).</summary>
        public DateTime Started;
        Process target;
        Timer clock;
        /// <summary>
        /// Stores the handle of the mailslot opened in Start; Loader reads from it and Dispose
        /// closes it.
        /// </summary>
        IntPtr loader;

        public RunningDriver()
        {
            // If any start step fails, Dispose kills processes already started and removes the
            // folder before rethrowing, because no caller ever gets the object to dispose.
            try { Start(); }
            catch { Dispose(); throw; }
        }

        void Start()
        {
            string sample = Path.Combine(Root, "Model/sample");
            foreach (string f in Directory.GetFiles(Path.Combine(sample, "Solution"), "*", SearchOption.AllDirectories))
            {
                // Keeps the path below Solution, so ".../sample/Solution/a/b.x" is copied to
                // "<Dir>/Solution/a/b.x".
                string to = Path.Combine(Solution, f.Substring(sample.Length + "/Solution/".Length));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            string model = Path.Combine(Solution, "AD-XPRTS/M1Model");
            // Each entry maps an RDB channel name (l) to a model path (r) and marks it as a signal
            // or a parameter (t).
            File.WriteAllText(Path.Combine(model, "Model.setting"), "<?xml version=\"1.0\"?><ArrayOfSettingInfo>"
                + "<SettingInfo><l>EngSpeed</l><r>Model/Speed/o0</r><t>Signal</t></SettingInfo>"
                + "<SettingInfo><l>EngTorque</l><r>Model/Torque/o0</r><t>Signal</t></SettingInfo>"
                + "<SettingInfo><l>adxM1_2</l><r>Model/Control/Gain/Gain</r><t>Parameter</t></SettingInfo>"
                + "<SettingInfo><l>adxM1_3</l><r>Model/Control/Offset/Value</r><t>Parameter</t></SettingInfo></ArrayOfSettingInfo>");
            var log = new cTALSATORConfig { DataLogName = "Log1" };
            log.Setting.ItemList.Add(new cTALSATORDataItem { DataName = "Model/Speed/o0", LogName = "Speed", DataAttribute = DataAttribute.Signal });
            log.Setting.ItemList.Add(new cTALSATORDataItem { DataName = "Model/Torque/o0", LogName = "Torque", DataAttribute = DataAttribute.Signal });
            log.Setting.StartCondition.StartMode = StartMode.Manual;
            log.Setting.StopCondition.StopMode = StopMode.Manual;
            log.Setting.LoggingCondition.Interval = 0.1;
            // the file name the data-log editor gives a new log
            log.Setting.LogFileCondition.FileName = @"$DATADIR\$LOGNAME.csv";
            var logTarget = new cTALSATORTarget { SystemIndex = 0 };
            logTarget.ConfigList.Add(log);
            TcNgiConfigFileAdapter.Save(new List<cTALSATORTarget> { logTarget }, Path.Combine(model, "DataLog.dlf"));
            // Config.ini in the folder above the solution (SUPPORTDIR) names the data folder the log files go to
            File.WriteAllText(Path.Combine(Dir, "Config.ini"), "DATADIR=" + Path.Combine(Dir, "data") + "/\n");

            // These are set before RDBConnect and OpenMailslot here, and every process started
            // afterwards inherits them. As a result the driver, the target and this process share
            // the same RDB, channel lists and mailslot folder.
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(Dir, "rdb"));
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(Root, "out/rdb_channels.txt") + ":" + Path.Combine(sample, "rdb_channels.txt"));
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(Dir, "ms"));
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
            Assert.Equal(0, RDB.RDBConnect("."));
            Assert.Equal(0, ImportedAPI.OpenMailslot("loader", ref loader));
            var watch = Stopwatch.StartNew();
            // Writes the elapsed seconds to CLOCK_TIME every 100 ms from a thread-pool timer,
            // until Dispose stops it.
            clock = new Timer(_ => Write("CLOCK_TIME", watch.Elapsed.TotalSeconds), null, 0, 100);

            // the target's ports are fixed: while a closed one is still in use, it exits at once; try again
            Assert.True(Until(() =>
            {
                // Disposes the process object from the previous attempt before starting another;
                // the loop gives up after 120 s.
                target?.Dispose();
                target = Run("TcNgiTarget.exe", "--root \"" + Path.Combine(Dir, "target") + "\" --password ROOT_PASSWORD_PLACEHOLDER");
                // A first line on standard output means the target is up; null means the stream
                // ended because it exited.
                return target.StandardOutput.ReadLine() != null;
            }, 120));
            // Must exit with code 0 within 120 s before the driver is started for real.
            using (Process update = Run("BrariVan.exe", $"\"{Solution}/config.drv\" {Slot} /updatemodel /silent"))
            {
                if (!update.WaitForExit(120000)) { update.Kill(); update.WaitForExit(); }
                Assert.Equal(0, update.ExitCode);
            }
            Driver = Run("BrariVan.exe", $"\"{Solution}/config.drv\" {Slot} /s /l 3");
            // The log text is passed as the failure message.
            Assert.True(Until(() => LogText().Contains("Executing....")), LogText());
            // Rounds down to the whole second, so 12:00:05.730 becomes 12:00:05. A log header date
            // that carries only whole seconds then still falls at or after it.
            Started = DateTime.Now.AddTicks(-(DateTime.Now.Ticks % TimeSpan.TicksPerSecond));
            Send("STARTMODEL");
            // A positive EngSpeed shows the model is running and its signals are reaching the RDB.
            Assert.True(Until(() => Read("EngSpeed") > 0));
        }

        Process Run(string exe, string args)
        {
            Directory.CreateDirectory(Path.Combine(Dir, "wd"));
            // Starts every program through mono, with a shared working folder.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Root, "out", exe) + "\" " + args)
            {
                UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Path.Combine(Dir, "wd"),
            };
            Process p = Process.Start(info);
            // Drains the other processes' output asynchronously so a full pipe never blocks them.
            // The target is left out because Start reads its first line synchronously, and a
            // stream cannot be read both ways.
            if (exe != "TcNgiTarget.exe")
            {
                p.OutputDataReceived += (s, e) => { };
                p.BeginOutputReadLine();
            }
            return p;
        }

        public void Dispose()
        {
            // Sends DIE first to let the driver shut down on its own, and kills it only after 30
            // s.
            if (Driver != null && !Driver.HasExited)
            {
                Send("DIE");
                if (!Driver.WaitForExit(30000)) { Driver.Kill(); Driver.WaitForExit(); }
            }
            if (target != null && !target.HasExited) { target.Kill(); target.WaitForExit(); }
            clock?.Dispose();
            Thread.Sleep(200);
            ImportedAPI.CloseMailslot(ref loader);
            RDB.RDBDisconnect();
            // An IOException, such as a file still held open, leaves the folder in place rather
            // than failing the test.
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }

        /// <summary>The driver's log (logs folder of the solution) as it stands.</summary>
        public string LogText()
        {
            var text = new StringBuilder();
            foreach (string f in Directory.GetFiles(Path.Combine(Solution, "logs"), "*.log"))
            {
                // FileShare.ReadWrite allows reading log files the running driver still has open
                // for writing.
                using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    text.Append(r.ReadToEnd());
            }
            return text.ToString();
        }

        public void Send(string message) => Assert.Equal(0, ImportedAPI.SendToMailSlot("RunningDriverTests", Slot, message));

        /// <summary>The next message in the loader's mailslot ("" when none).</summary>
        public string Loader()
        {
            var sender = new StringBuilder(256);
            var message = new StringBuilder(1024);
            int senderLength = sender.Capacity, length = message.Capacity, remaining = 0;
            // Passes the buffer capacities in and gets the actual lengths back by ref; the
            // remaining count is not used.
            ImportedAPI.CheckMailslot(ref loader, sender, ref senderLength, message, ref length, ref remaining);
            return message.ToString();
        }

        public static double Read(string channel)
        {
            short type = 0; int handle = -1; double value = double.NaN;
            // Looks the channel handle up by name on every call, with nothing cached between
            // calls.
            RDB.RDBGetHandle(channel, "dEU", ref type, ref handle);
            RDB.RDBReadDouble(handle, ref value);
            return value;
        }

        public static void Write(string channel, double value)
        {
            short type = 0; int handle = -1;
            RDB.RDBGetHandle(channel, "dEU", ref type, ref handle);
            RDB.RDBWriteDouble(handle, ref value);
        }

        /// <summary>
        /// Polls every 100 ms and returns false once the limit has passed; the default of 60 s
        /// means about 600 polls.
        /// </summary>
        public static bool Until(Func<bool> done, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Thread.Sleep(100);
            }
            return true;
        }
    }

    /// <summary>
    /// One RunningDriver serves every test here, so model state and parameter values carry over
    /// from test to test.
    /// </summary>
    public class RunningDriverTests : IClassFixture<RunningDriver>
    {
        readonly RunningDriver driver;

        public RunningDriverTests(RunningDriver driver) => this.driver = driver;

        /// <summary>Sends a command naming the status channel adxM1_1 and waits for its answer there (0 done, -1 error).</summary>
        double Command(string message)
        {
            // Seeds the status with -5 so that a stale reading is not taken as the answer. A
            // reading of 1 is also waited past, so only a different final value ends the wait.
            RunningDriver.Write("adxM1_1", -5);
            driver.Send(message);
            Assert.True(RunningDriver.Until(() => RunningDriver.Read("adxM1_1") != -5 && RunningDriver.Read("adxM1_1") != 1));
            return RunningDriver.Read("adxM1_1");
        }

        [Fact]
        public void Start_TellsTheLoaderTheDriverRuns()
        {
            Assert.Equal(@"RUNNING@\\.\mailslot\ADXPRTSComm1", driver.Loader());
        }

        [Fact]
        public void Start_RaisesTheAliasChangeCounterForThePanels()
        {
            Assert.DoesNotContain("Error while update RDB attribute to AutomationPanel", driver.LogText());
            Assert.True(RunningDriver.Read("voSysAkaChangeCounter") >= 1);
        }

        [Fact]
        public void MainLoop_ParametersFromRdbReachTheTarget_SignalsComeBackToRdb()
        {
            // A gain of 0 makes Torque equal the offset, so an exact comparison with 7.25 holds.
            RunningDriver.Write("adxM1_2", 0);
            RunningDriver.Write("adxM1_3", 7.25);
            // Torque = Gain * time + Offset on the target
            Assert.True(RunningDriver.Until(() => RunningDriver.Read("EngTorque") == 7.25));
            double speed = RunningDriver.Read("EngSpeed");
            // A rising EngSpeed shows the signals keep flowing while parameters are written.
            Assert.True(RunningDriver.Until(() => RunningDriver.Read("EngSpeed") > speed));
        }

        [Fact]
        public void Mailslot_SetParamThenGetSignal()
        {
            Assert.Equal(0, Command("SETPARAM Model/Control/Gain/Gain 0 adxM1_1"));
            Assert.Equal(0, Command("SETPARAM Model/Control/Offset/Value 3.5 adxM1_1"));
            // SETPARAM also updates the RDB channel aliased to that parameter.
            Assert.Equal(3.5, RunningDriver.Read("adxM1_3"));
            // Resets the channel so the read after GETSIGNAL proves that command wrote it.
            RunningDriver.Write("adxM1_0", -5);
            Assert.Equal(0, Command("GETSIGNAL Model/Torque/o0 adxM1_0 adxM1_1"));
            Assert.Equal(3.5, RunningDriver.Read("adxM1_0"));
            // An unknown model path is answered with -1 on the status channel.
            Assert.Equal(-1, Command("GETSIGNAL Model/NoSuch adxM1_0 adxM1_1"));
        }

        [Fact]
        public void Mailslot_LoadToTableAndBack()
        {
            string table = Path.Combine(driver.Dir, "params.tbl");
            Assert.Equal(0, Command("SETPARAM Model/Control/Offset/Value 2.5 adxM1_1"));
            Assert.Equal(0, Command($"LOADTOTABLE {table} adxM1_1 true"));
            // The table holds one tab-separated path-and-value line per parameter.
            Assert.Contains("Model/Control/Offset/Value\t2.5", File.ReadAllLines(table));
            File.WriteAllLines(table, new[] { "Model/Control/Offset/Value\t6" });
            Assert.Equal(0, Command($"LOADFROMTABLE {table} adxM1_1"));
            // The loaded value reaches adxM1_3 later, which is why this waits instead of reading
            // once.
            Assert.True(RunningDriver.Until(() => RunningDriver.Read("adxM1_3") == 6));
        }

        [Fact]
        public void Mailslot_StartDataLog_RecordsTheModel_ClientsHearOfIt()
        {
            var events = new System.Collections.Concurrent.ConcurrentQueue<string>();
            var client = new ComClient();
            Assert.Equal(0, ((IComAccess)client).Connect(RunningDriver.Slot));
            // Events arrive on another thread, hence the concurrent queue.
            client.NotifyEvent += (sender, type, obj) => events.Enqueue(type + " " + obj);
            try
            {
                Assert.Equal(0, Command("SETPARAM Model/Control/Gain/Gain 2 adxM1_1"));
                Assert.Equal(0, Command("SETPARAM Model/Control/Offset/Value 3 adxM1_1"));
                driver.Send("ENABLEDATALOG Log1");
                driver.Send("STARTDATALOG Log1");
                // $DATADIR (the data folder Config.ini names)
                string log = Path.Combine(driver.Dir, "data", "Log1.csv");
                Func<string[]> lines = () => File.Exists(log) ? File.ReadAllLines(log) : new string[0];
                // Takes the rows after the "Time,Speed,Torque" header and parses them with the
                // invariant culture.
                Func<double[][]> rows = () => lines().SkipWhile(l => l != "Time,Speed,Torque").Skip(1)
                    .Select(l => l.Split(',').Select(v => double.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray()).ToArray();
                Assert.True(RunningDriver.Until(() => rows().Length > 2), driver.LogText());
                driver.Send("STOPDATALOG Log1");
                Assert.True(RunningDriver.Until(() => events.Any(e => e.StartsWith("LogFileClose "))), string.Join("; ", events));
                Assert.Contains(events, e => e.StartsWith("LogFileOpen ") && e.EndsWith("Log1.csv"));
                // the rows follow the model the driver runs: Torque = Gain * time + Offset, time (Speed) running on
                double[][] values = rows();
                Assert.True(values.Last()[1] > values.First()[1], string.Join("\n", lines()));
                // With a gain of 2 and an offset of 3, a Speed of 1.5 gives a Torque of 6.0; the
                // comparison is to 6 decimals.
                foreach (double[] row in values) Assert.Equal(2 * row[1] + 3, row[2], 6);
                // the header carries the date the model was started
                DateTime date = DateTime.Parse(lines().Single(l => l.StartsWith("Date : ")).Substring(7));
                // The lower bound is the start time rounded down in the fixture.
                Assert.InRange(date, driver.Started, DateTime.Now);
            }
            finally
            {
                ((IComAccess)client).Disconnect();
            }
        }

        [Fact]
        public void Mailslot_SnapWhileNotRunning_WritesTheMainWindowsLists()
        {
            string snap = Path.Combine(driver.Solution, "AD-XPRTS/M1Model/Snap.txt");
            // Pauses the shared model; the finally block restarts it so later tests still find it
            // running.
            driver.Send("PAUSEMODEL");
            try
            {
                // a snap is taken only once the model has left the running mode
                Assert.True(RunningDriver.Until(() => { driver.Send("SNAP"); Thread.Sleep(300); return File.Exists(snap); }));
                string text = File.ReadAllText(snap);
                Assert.Contains("\tEngSpeed\tModel/Speed/o0\t", text);
                Assert.Contains("\tadxM1_3\tModel/Control/Offset/Value\t", text);
            }
            finally
            {
                driver.Send("STARTMODEL");
                double speed = RunningDriver.Read("EngSpeed");
                Assert.True(RunningDriver.Until(() => RunningDriver.Read("EngSpeed") > speed));
            }
        }

        [Fact]
        public void Mailslot_SaveTargetInfo_DownloadsTheTargetsDumpIntoTheLogs()
        {
            RunningDriver.Write("flgSysSilentOption", 1);
            driver.Send("SAVETARGETINFO");
            // the target's target_info dump is fetched
            Assert.True(RunningDriver.Until(() => Directory.GetFiles(Path.Combine(driver.Solution, "logs"), RunningDriver.Slot + "_ZENROVIO_info_*.log")
                .Any(f => File.ReadAllText(f).Contains("home/and/tmp:"))), driver.LogText());
        }

        [Fact]
        public void ComClient_ReadsASignal()
        {
            IComAccess client = new ComClient();
            Assert.Equal(0, client.Connect(RunningDriver.Slot));
            try
            {
                Assert.Equal(0, client.GetSignal(new[] { "Model/Speed/o0" }, out double[] values));
                Assert.True(values.Single() > 0);
                // An unknown signal name returns -1.
                Assert.Equal(-1, client.GetSignal(new[] { "Model/NoSuch" }, out values));
                // the sample names no STATUS channel: the status reads Error
                Assert.Equal(0, client.GetDriverStatus(out int status));
                Assert.Equal(-1, status);
            }
            finally
            {
                client.Disconnect();
            }
        }
    }

    /// <summary>
    /// Uses its own driver instance, because DIE ends the process the shared fixture would need.
    /// </summary>
    public class DriverDieTests
    {
        [Fact]
        public void Mailslot_Die_EndsTheDriver()
        {
            using (var driver = new RunningDriver())
            {
                driver.Send("DIE");
                Assert.True(driver.Driver.WaitForExit(60000));
                // Once the driver has exited, Dispose finds HasExited true and skips sending DIE
                // again.
                Assert.Contains("Closed driver mailslot.", driver.LogText());
            }
        }
    }
}
