/*
 * Integration tests that run the controller clients against a separate target process over
 * loopback. TargetFixture starts that process once for the whole "target" collection, gives it a
 * fresh root directory and kills it when the collection ends. Every test in TargetTests shares
 * that one process, so each test must leave the target as it found it. Tests open their own
 * ClientController through Connect and close it with DisConnect. Parameter events arrive
 * asynchronously, so tests push changes through ChangeUntil, which repeats a change until a
 * listener reports it, rather than waiting a fixed time. Shell, telnet and FTP effects are checked
 * against files under the fixture's Root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using NordaTec.AD_XPRTS.Utility;
using NordaTec.TcNgi.Components.CANMonitor;
using NordaTec.TcNgi.Components.Core;
using NordaTec.TcNgi.Components.ModelAccessor;
using NordaTec.TcNgi.Components.Utility;
using Xunit;

namespace TcNgi.Tests
{
    /// <summary>Starts the real-time target stand-in (out/TcNgiTarget.exe) once for the target tests.</summary>
    public sealed class TargetFixture : IDisposable
    {
        /// <summary>
        /// Fixed ports, so the telnet and FTP tests can name them directly; they are also passed to
        /// the process on its command line.
        /// </summary>
        public const int TelnetPort = 2323, FtpPort = 2121;
        public const string Password = "ROOT_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// A fresh directory per fixture: the "N" format gives 32 hex digits without hyphens, so
        /// two runs never share a root and earlier files cannot leak into the checks.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "tcngi-target-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public TargetFixture()
        {
            // C:\AND of the installed target software, where the capability files go (MONO_IOMAP maps the backslash)
            Directory.CreateDirectory(Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "AND"));
            // The process runs until Dispose kills it; all its state (parameters, exec mode,
            // files) carries over from one test to the next.
            process = Start($"--root \"{Root}\" --telnet-port {TelnetPort} --ftp-port {FtpPort} --password {Password}");
        }

        /// <summary>
        /// Starts out/TcNgiTarget.exe. Its ports are fixed by the clients: while another test run
        /// holds one, the stand-in cannot listen and ends at once, so it is started again until it can.
        /// </summary>
        public static Process Start(string arguments)
        {
            // The executable is looked up two directories above the test output directory; a wrong
            // layout makes every start attempt fail until the assertion below gives up.
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../out/TcNgiTarget.exe"));
            // Standard output is redirected only so the first line can be read as the readiness
            // signal.
            var psi = new ProcessStartInfo("mono", $"\"{exe}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true };
            for (int i = 0; ; i++)
            {
                Process process = Process.Start(psi);
                // ReadLine blocks until the process prints its first line, or returns null if it
                // exits without printing anything.
                string line = process.StandardOutput.ReadLine();
                // Only a first line starting with "target ready" counts as a successful start; the
                // caller then owns the process and must kill it.
                if (line != null && line.StartsWith("target ready")) return process;
                // A failed start is reaped before retrying, so no exited process is left behind.
                process.WaitForExit();
                // The check fails once i reaches 120, so with the one-second pause below the
                // fixture gives up after roughly two minutes of failed starts.
                Assert.True(i < 120, "target stand-in did not start");
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Each call opens a new connection; the caller owns the client and must call DisConnect on
        /// it.
        /// </summary>
        public ClientController Connect()
        {
            var client = new ClientController();
            client.Connect(IPAddress.Loopback);
            return client;
        }

        /// <summary>
        /// Makes <paramref name="by"/> change a parameter again and again until <paramref name="heard"/> holds.
        /// Event registrations travel on the event socket without an answer, and the target takes a client's
        /// in order: once a listener hears the change, the registrations its client sent before are in too.
        /// </summary>
        public static bool ChangeUntil(ModelAccessClient by, int index, double value, Func<bool> heard) => SpinWait.SpinUntil(() =>
        {
            by.SetModelParam(new[] { index }, BitConverter.GetBytes(value));
            // Leaves the change time to reach the listeners before heard is checked; SpinUntil
            // keeps repeating the set and check for up to 30000 ms and returns false if heard
            // never holds.
            Thread.Sleep(100);
            return heard();
        }, 30000);

        public void Dispose()
        {
            // Kill alone does not wait; WaitForExit makes sure the ports are released before
            // another run starts the process again.
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// xUnit creates one TargetFixture for every class in the "target" collection and does not run
    /// tests of the same collection in parallel, so the tests never change the shared target at the
    /// same time.
    /// </summary>
    [CollectionDefinition("target")]
    public class TargetCollection : ICollectionFixture<TargetFixture> { }

    [Collection("target")]
    public class TargetTests
    {
        /// <summary>
        /// The shared fixture that xUnit injects; it is not owned by this class and is not disposed
        /// here.
        /// </summary>
        private readonly TargetFixture target;
        public TargetTests(TargetFixture target) { this.target = target; }

        [Fact]
        public void ModelAccessClientSetsAndGetsParametersAndSeesTheModelStart()
        {
            ClientController client = target.Connect();
            var model = new ModelAccessClient(client);
            var started = new ManualResetEventSlim();
            model.ModelStartEventHandler += () => started.Set();
            var heard = new List<string>();
            model.ModelParameterUpdatedEventHandler += (index, data) => { lock (heard) heard.Add("first " + index[0] + "=" + BitConverter.ToDouble(data, 0)); };

            Assert.Equal(0, model.SetModelParam(new[] { 1 }, BitConverter.GetBytes(3.5)));
            Assert.Equal(3.5, BitConverter.ToDouble(model.GetModelParam(new[] { 1 }), 0));
            // Index 99 does not exist on the target, so the get returns null.
            Assert.Null(model.GetModelParam(new[] { 99 }));           // unknown index: refused, no data
            // A refused set returns the negated Status code rather than throwing.
            Assert.Equal(-(int)Status.InvalidParam, model.SetModelParam(new[] { 99 }, new byte[8]));

            ClientController other = target.Connect();
            // The second client gets a different ClientType from the first, so the two connections
            // are told apart.
            other.Type = ClientController.ClientType.VCRADX;
            var otherModel = new ModelAccessClient(other);
            otherModel.ModelParameterUpdatedEventHandler += (index, data) => { lock (heard) heard.Add("other " + index[0] + "=" + BitConverter.ToDouble(data, 0)); };
            // Local helper: keeps changing parameter 2 through by until the given entry shows up
            // in heard.
            bool Heard(ModelAccessClient by, double value, string entry) => TargetFixture.ChangeUntil(by, 2, value, () => { lock (heard) return heard.Contains(entry); });
            Assert.True(Heard(otherModel, 1.0, "first 2=1"));      // the model start's registration is in too

            // Going to Execute is what raises the model start event that started waits for.
            Assert.Equal(Status.Success, model.SetExecMode(ExecMode.Execute));
            Assert.True(started.Wait(5000));
            Assert.Equal(ExecMode.Execute, model.GetExecMode());

            // A parameter change reaches the other clients, not the one that made it (the other's change
            // after it reaches the first client after any event of its own).
            Assert.True(Heard(model, 4.0, "other 2=4") && Heard(otherModel, 5.0, "first 2=5"));
            // ChangeUntil repeats each change, so entries can appear several times; Distinct and
            // OrderBy turn the list into a sorted set. The expected set shows that each client
            // heard only the other's changes: first never logged 4, and other never logged 1 or 5.
            lock (heard) Assert.Equal(new[] { "first 2=1", "first 2=5", "other 2=4" }, heard.Distinct().OrderBy(h => h));
            other.DisConnect();
            client.DisConnect();
        }

        [Fact]
        public void AModelStartHandlerThatRemovesItselfLeavesTheOtherEventsComing()
        {
            // Two clients, because a client does not hear its own parameter changes; otherModel
            // makes the changes that model listens for.
            ClientController client = target.Connect(), other = target.Connect();
            other.Type = ClientController.ClientType.VCRADX;
            var model = new ModelAccessClient(client);
            var otherModel = new ModelAccessClient(other);
            var started = new ManualResetEventSlim();
            ModelStartEvent once = null;
            // The handler removes itself while the event is being raised, which is the case this
            // test covers.
            once = () => { model.ModelStartEventHandler -= once; started.Set(); };
            model.ModelStartEventHandler += once;
            double heard = 0;
            // heard is written on the event thread and read by the polling in ChangeUntil.
            model.ModelParameterUpdatedEventHandler += (index, data) => heard = BitConverter.ToDouble(data, 0);
            // Proves that model's listener is registered on the target before the start is
            // triggered.
            Assert.True(TargetFixture.ChangeUntil(otherModel, 2, 6.0, () => heard == 6.0), "first");
            // Sets Wait first, so the following Execute is a real start even if an earlier test
            // left the target executing.
            model.SetExecMode(ExecMode.Wait);
            Assert.Equal(Status.Success, model.SetExecMode(ExecMode.Execute));
            Assert.True(started.Wait(5000), "start");
            // After the self-removing start handler has run, parameter events must still reach the
            // same client.
            Assert.True(TargetFixture.ChangeUntil(otherModel, 2, 7.0, () => heard == 7.0), "after");
            model.SetExecMode(ExecMode.Wait);   // the target's state at start, which the other tests start from
            other.DisConnect();
            client.DisConnect();
        }

        [Fact]
        public void UtilityClientRunsShellCommandsOnTheTarget()
        {
            ClientController client = target.Connect();
            var utility = new UtilityClient(client);
            Assert.Equal(ModuleType.RtModule, utility.GetExecModuleType());
            Assert.Equal(0, utility.ExecShellCommand("mkdir -p /home/and/rtmodule"));
            // Paths in shell commands resolve under the fixture's Root, so the new directory shows
            // up there.
            Assert.True(Directory.Exists(Path.Combine(target.Root, "home/and/rtmodule")));
            // echo $? prints the exit status of test, and the output comes back as text: "1" means
            // the md5 file does not exist.
            Assert.Equal("1", utility.ExecShellCommandEx("test -f /home/and/rtmodule/iocfg.tar.gz.md5; echo $?"));
            // A failing command's non-zero exit status is passed back to the caller.
            Assert.NotEqual(0, utility.ExecShellCommand("false"));
            client.DisConnect();
        }

        [Fact]
        public void CanMonitorReadsTxParametersAndHearsTheirUpdates()
        {
            var monitor = new CANMonitor();
            var updates = new List<KeyValuePair<int, double>>();
            var updated = new ManualResetEventSlim();
            // The callback runs on another thread; updated is set on the first update received,
            // and the list is locked because the test reads it too.
            monitor.Regist(IPAddress.Loopback, (index, value) => { lock (updates) updates.Add(new KeyValuePair<int, double>(index, value)); updated.Set(); });

            var values = new[] { new MonitorInfo { index = 3 } };
            Assert.Equal(0, monitor.GetMonitorValues(values));
            // 20.0 is the value the target holds for index 3 before any test changes it.
            Assert.Equal(20.0, values[0].value);

            ClientController client = target.Connect();
            // A change made through a model client reaches the monitor's registered callback.
            Assert.True(TargetFixture.ChangeUntil(new ModelAccessClient(client), 3, 42.0, () => updated.IsSet));
            // The first update must be index 3 with the new value 42.
            lock (updates) Assert.Equal(new KeyValuePair<int, double>(3, 42.0), updates[0]);
            monitor.GetMonitorValues(values);
            Assert.Equal(42.0, values[0].value);
            // Release is given an empty callback, since nothing more is expected after this point.
            monitor.Release((i, v) => { });
            client.DisConnect();
        }

        [Fact]
        public void TelnetLoginRunsCommandsAndRefusesAWrongPassword()
        {
            var telnet = new TelnetConnection("127.0.0.1", TargetFixture.TelnetPort);
            // A successful root login ends with the "# " prompt.
            Assert.EndsWith("# ", telnet.Login("root", TargetFixture.Password, 3000));
            long err = 0;
            // err is passed by reference and updated by each command; only its value after the
            // listing is checked.
            telnet.ExecuteCommand("mkdir -p /home/and/tmp && touch /home/and/tmp/a.txt", 3000, ref err);
            string listing = telnet.ExecuteCommand("ls /home/and/tmp", 3000, ref err);
            Assert.Equal(0, err);
            Assert.Contains("a.txt", listing);
            telnet.Disconnect();

            var bad = new TelnetConnection("127.0.0.1", TargetFixture.TelnetPort);
            // With a wrong password the prompt never comes within the one-second wait.
            Assert.DoesNotContain("# ", bad.Login("root", "wrong", 1000));
            bad.Disconnect();
        }

        [Fact]
        public void FileTransferPutsAndGetsAFile()
        {
            var ftp = new FileTransfer();
            Assert.True(ftp.Connect("127.0.0.1:" + TargetFixture.FtpPort, true));
            string local = Path.GetTempFileName();
            File.WriteAllText(local, "payload 1");
            // Remote paths map under the fixture's Root; the missing directory up is created by
            // the upload.
            Assert.True(ftp.Put(local, "/home/and/up/data.txt", false));
            Assert.Equal("payload 1", File.ReadAllText(Path.Combine(target.Root, "home/and/up/data.txt")));
            string back = Path.GetTempFileName();
            Assert.True(ftp.Get(back, "/home/and/up/data.txt", true));
            Assert.Equal("payload 1", File.ReadAllText(back));
            // Getting a file that does not exist returns false instead of throwing.
            Assert.False(ftp.Get(back, "/home/and/up/missing.txt", false));
            ftp.Disconnect();
            // Nothing listens on port 1, so Connect returns false.
            Assert.False(new FileTransfer().Connect("127.0.0.1:1", true));
        }

        [Fact]
        public void TargetDeletesTheIoConfigurationOfARemoteTarget()
        {
            // A second target on another loopback address: the code treats 127.0.0.1 as the local
            // simulator and skips the remote steps (capability file by FTP, shell commands).
            string root = target.Root + "-remote";
            Directory.CreateDirectory(Path.Combine(root, "home/and/tmp"));
            Directory.CreateDirectory(Path.Combine(root, "home/and/rtmodule"));
            // The capability file as the target keeps it: one key,value pair per line, ending with
            // CRLF.
            File.WriteAllText(Path.Combine(root, "home/and/tmp/tcngiinfo"), "SystemType,AD5435\r\nDataLog,1\r\nIOCfg,1\r\n");
            foreach (string f in new[] { "iocfg.tar.gz", "iocfg.tar.gz.md5", "candbcfg.bin", "model.o" })
                File.WriteAllText(Path.Combine(root, "home/and/rtmodule", f), f);
            // This second process has its own root and address; it uses port 21, the standard FTP
            // port, because the Target calls below are given only an address, and its telnet port
            // is 0.
            using (Process remote = TargetFixture.Start($"--root \"{root}\" --bind 127.0.0.2 --telnet-port 0 --ftp-port 21"))
            {
                try
                {
                    bool flag = false;
                    // ModelLoaded reports through flag, which must come back true for a target
                    // that holds model.o.
                    Assert.Equal(NordaTec.TcNgi.Components.Common.ReturnCode.Success, Target.ModelLoaded("127.0.0.2", ref flag));
                    Assert.True(flag);
                    Assert.Equal(NordaTec.TcNgi.Components.Common.ReturnCode.Success, Target.Delete("127.0.0.2", ref flag));
                    Assert.True(flag);
                    // Delete removes the IO configuration files and keeps only model.o in
                    // rtmodule.
                    Assert.Equal(new[] { "model.o" }, Directory.GetFiles(Path.Combine(root, "home/and/rtmodule")).Select(Path.GetFileName).ToArray());
                    // A string that is not an address is rejected with sys_Parameter.
                    Assert.Equal(NordaTec.TcNgi.Components.Common.ReturnCode.sys_Parameter, Target.Delete("not an address", ref flag));
                }
                finally { remote.Kill(); remote.WaitForExit(); }
            }
        }
    }
}
