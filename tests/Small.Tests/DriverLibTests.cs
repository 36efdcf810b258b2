using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Small.Tests
{
    /// <summary>Tests that share the process-wide RDB/mailslot stand-in folders.</summary>
    [CollectionDefinition("stand-ins", DisableParallelization = true)]
    public class StandInCollection { }

    /// <summary>
    /// Unlike the Panels Env, each call makes a new folder and returns it.
    /// </summary>
    internal static class Env
    {
        public static string Init()
        {
            string d = H.TempDir();
            Environment.SetEnvironmentVariable("MAILSLOT_DIR", Path.Combine(d, "ms"));
            Environment.SetEnvironmentVariable("RDB_DIR", Path.Combine(d, "rdb"));
            // qtOut is a numeric output channel and qtStr a string channel whose value is "abc".
            File.WriteAllText(Path.Combine(d, "ch.txt"), "qtOut, Virtual Output, dEU=0\nqtStr, Virtual String, String Value=abc\n");
            Environment.SetEnvironmentVariable("RDB_CHANNELS", Path.Combine(d, "ch.txt"));
            Directory.CreateDirectory(Path.Combine(d, "ms"));
            Directory.CreateDirectory(Path.Combine(d, "rdb"));
            return d;
        }
    }

    [Collection("stand-ins")]
    public class QuatetraTests
    {
        [Fact]
        public void MailslotInstanceSendsAndReceives()
        {
            Env.Init();
            quatetra.Mailslot m = new quatetra.Mailslot();
            // _Load is called before Open, with an empty argument.
            m._Load("");
            // These wrapper calls return "" on success, not a status code.
            Assert.Equal("", m.Open("\\\\.\\mailslot\\QtTest"));
            Assert.Equal("", m.Send("Sender", "\\\\.\\mailslot\\QtTest", "7:PING"));
            StringBuilder from = new StringBuilder(128), msg = new StringBuilder(512);
            Assert.Equal("", m.Check(from, msg, 0));
            Assert.Equal("7:PING", msg.ToString());
            // After the only message has been taken, Check still returns "" but leaves the message
            // buffer empty.
            Assert.Equal("", m.Check(from, msg, 0));
            Assert.Equal("", msg.ToString());
            Assert.Equal("", m.Close());
        }

        [Fact]
        public void RemoteDbSetsAndGetsChannels()
        {
            Env.Init();
            // The back-end name is matched case-sensitively: "VXIN" connects, and "vxin" gets -1.
            quatetra.remotedb rdb = new quatetra.remotedb("VXIN");
            Assert.Equal(0, rdb.Connect("local"));
            // The channel list comes from the ch.txt file that Init wrote.
            Assert.Contains("qtOut", rdb.ListChannels());
            rdb.Set("qtOut", 12.5f);
            float f = 0;
            rdb.Get("qtOut", ref f);
            Assert.Equal(12.5f, f);
            string s = "";
            rdb.Get("qtStr", ref s);
            Assert.Equal("abc", s);
            rdb.Disconnect();
        }

        [Fact]
        public void UnknownBackEndRefusesToConnect()
        {
            Assert.Equal(-1, new quatetra.remotedb("vxin").Connect("local"));
        }

        [Fact]
        public void IniEditsKeepTheRestOfTheFile()
        {
            string f = Path.Combine(H.TempDir(), "a.ini");
            // The Filter value contains '=' itself, so a reader has to split at the first '='
            // only.
            File.WriteAllText(f, "[Rig]\r\nName=Cell A\r\nFilter=x=1\r\n");
            // "cell" matches "Cell", so the line becomes "Name=Bay A" and its remaining text is
            // kept.
            Assert.True(quatetra.files.ReplaceInFiles(f, "cell", "Bay", false));
            // Only the Filter value is replaced; the Name line is left as it is.
            quatetra.files.iniWrite(f, "Rig", "Filter", "y=2");
            Assert.Equal("Bay A", quatetra.files.iniRead(f, "Rig", "Name"));
            Assert.Equal("y=2", quatetra.files.iniRead(f, "Rig", "Filter"));
        }
    }

    [Collection("stand-ins")]
    public class StreamDeckPluginTests
    {
        [Fact]
        public void ConnectsAndSendsMailWhileDataEngineRuns()
        {
            string d = Env.Init();
            // The plugin's messages land in this subfolder, so it is created before the plugin
            // starts.
            string slot = Path.Combine(d, "ms", "calnenixplugin");
            Directory.CreateDirectory(slot);
            string engine = Path.Combine(d, "data_engine");
            // The sleep binary is copied under the name data_engine, so a process with that name
            // runs for up to 60 seconds while the plugin runs.
            File.Copy("/bin/sleep", engine);
            Process.Start("chmod", "+x " + engine).WaitForExit();
            using (Process de = Process.Start(engine, "60")) {
                ProcessStartInfo psi = new ProcessStartInfo("mono", Path.Combine(H.Out, "calnenix.belnerel.com.exe"));
                psi.UseShellExecute = false;
                using (Process plugin = Process.Start(psi)) {
                    // Waits up to 100 × 100 ms for the first message and stops polling once one
                    // exists.
                    for (int i = 0; i < 100 && Directory.GetFiles(slot, "*.msg").Length == 0; i++)
                        Thread.Sleep(100);
                    plugin.Kill();
                    plugin.WaitForExit();
                }
                de.Kill();
                de.WaitForExit();
            }
            // Single also checks that exactly one message was sent.
            string mail = Directory.GetFiles(slot, "*.msg").Single();
            Assert.Contains("Nothing", File.ReadAllText(mail));
        }
    }
}

namespace Small.Tests
{
    [Collection("target")]
    public class QuatetraTargetTests
    {
        private readonly TargetFixture m_target;

        public QuatetraTargetTests(TargetFixture target)
        {
            m_target = target;
        }

        [Fact]
        public void FtpPutsAndGetsFilesOfTheCrate()
        {
            string dir = H.TempDir();
            File.WriteAllText(Path.Combine(dir, "up.txt"), "crate data");
            quatetra.FTP ftp = new quatetra.FTP();
            ftp.Connect("127.0.0.1", "and", "pw");
            ftp.ChangeDir("/home/and/tmp");
            ftp.PutFile(Path.Combine(dir, "up.txt"), "up.txt");
            ftp.GetFile("up.txt", Path.Combine(dir, "down.txt"));
            ftp.Disconnect();
            // The uploaded file is checked on the fixture's side, under its Root, as well as
            // through the downloaded copy.
            Assert.Equal("crate data", File.ReadAllText(Path.Combine(m_target.Root, "home/and/tmp/up.txt")));
            Assert.Equal("crate data", File.ReadAllText(Path.Combine(dir, "down.txt")));
        }
    }
}
