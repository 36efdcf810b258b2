using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using TorveVia.ADXProject.ProjXfer;
using Xunit;

namespace TorveVia.Tests
{
    /// <summary>
    /// The real-time target stand-in (out/TcNgiTarget.exe) with its FTP (21) and ADX daemon
    /// (22034/22035) on the ports the transfer code uses; started again until it has bound them.
    /// </summary>
    public sealed class DaemonTarget : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "adx-target-" + Guid.NewGuid().ToString("N"));
        private Process m_process;

        public DaemonTarget()
        {
            m_process = Start(Root, "--cmd-port 0 --evt-port 0 --telnet-port 0 --ftp-port 21 --daemon-cmd-port 22034 --daemon-evt-port 22035");
        }

        /// <summary>Starts the target stand-in on root with the given port options, again until it has bound them.</summary>
        public static Process Start(string root, string ports)
        {
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../out/TcNgiTarget.exe"));
            for (int attempt = 0; attempt < 180; attempt++)
            {
                var psi = new ProcessStartInfo("mono", $"\"{exe}\" --root \"{root}\" {ports}")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                Process p = Process.Start(psi);
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                string line = p.StandardOutput.ReadLine();
                if (line != null && line.StartsWith("target ready")) return p;
                p.WaitForExit(); Thread.Sleep(1000);
            }
            Assert.True(false, "target stand-in could not bind its ports");
            return null;
        }

        public void Dispose()
        {
            try { m_process.Kill(); m_process.WaitForExit(); } catch (InvalidOperationException) { }
        }
    }

    [CollectionDefinition("adx target")]
    public class DaemonTargetCollection : ICollectionFixture<DaemonTarget> { }

    [Collection("adx target")]
    public class ProjXferTests
    {
        private readonly DaemonTarget m_target;
        public ProjXferTests(DaemonTarget target) { m_target = target; }

        private static cVCNADXSysInfo SysInfo(string folder)
        {
            return new cVCNADXSysInfo { SystemIndex = 1, IPAddress = "127.0.0.1", AD5430FolderNameNew = folder };
        }

        [Fact]
        public void ProjectIsUploadedThenExecutedAndTerminated()
        {
            // a project folder as the solution keeps it: <index>.adxapf, and the model folder with
            // the model definition, a parameter set file and a sub folder
            string vc = Path.Combine(Path.GetTempPath(), "adx-sln-" + Guid.NewGuid().ToString("N"), "VC");
            Directory.CreateDirectory(Path.Combine(vc, "Proj", "Sub"));
            File.WriteAllText(Path.Combine(vc, "1.adxapf"), "apf");
            File.WriteAllText(Path.Combine(vc, "Proj", "ModelDef.mdf"), "mdf");
            File.WriteAllText(Path.Combine(vc, "Proj", "VC2SetPrm.spf"), "spf");
            File.WriteAllText(Path.Combine(vc, "Proj", "Sub", "data.dat"), "dat");

            var xfer = new cVCNADXFileXferF();
            xfer.PostInitialize("ModelDef.mdf", vc + "\\", false, 0);
            Assert.False(xfer.UploadProject(SysInfo("Proj"), false));

            string project = Path.Combine(m_target.Root, "home/devuser/vcrproject/Proj");
            Assert.Equal("apf", File.ReadAllText(Path.Combine(project, "vcrpjfile.vcrapf")));
            Assert.Equal("mdf", File.ReadAllText(Path.Combine(project, "VC/ModelDef.mdf")));
            Assert.True(File.Exists(Path.Combine(project, "VC/VC2SetPrm.spf")));
            Assert.True(File.Exists(Path.Combine(project, "VC/Sub/data.dat")));

            // the command socket waits for its connection, without a failed assertion
            var failed = new FailedAssertions();
            Trace.Listeners.Add(failed);
            try
            {
                var daemon = new cVCNADXDaemonF();
                daemon.PostInitialize(SysInfo("Proj"));
                daemon.ExecuteVCR();
                daemon.TerminateVCR();
                // executing again works only after the terminate went through
                daemon.ExecuteVCR();
                daemon.TerminateVCR();
            }
            finally
            {
                Trace.Listeners.Remove(failed);
            }
            Assert.Empty(failed.Messages);
        }

        [Fact]
        public void AckThatComesBackBeforeTheSenderWaitsForIt_IsNotLost()
        {
            // the project on the target, as the upload leaves it
            string project = Path.Combine(m_target.Root, "home/devuser/vcrproject/Proj");
            Directory.CreateDirectory(project);
            File.WriteAllText(Path.Combine(project, "vcrpjfile.vcrapf"), "apf");

            // each command's sender is held after its header went out until the ack has been read,
            // as a busy machine may hold it
            var held = new SenderHeldUntilTheAck();
            bool globalLock = Trace.UseGlobalLock;
            Trace.UseGlobalLock = false;
            Trace.Listeners.Add(held);
            try
            {
                var daemon = new cVCNADXDaemonF();
                daemon.PostInitialize(SysInfo("Proj"));
                daemon.ExecuteVCR();
                daemon.TerminateVCR();
            }
            finally
            {
                Trace.Listeners.Remove(held);
                Trace.UseGlobalLock = globalLock;
            }
            Assert.Empty(held.Messages);
        }

        /// <summary>Keeps the messages of the assertions that fail (the code asserts on the errors it swallows).</summary>
        private class FailedAssertions : TraceListener
        {
            public readonly List<string> Messages = new List<string>();
            public override void Fail(string message, string detail) { Messages.Add(message); }
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
        }

        /// <summary>
        /// Holds the thread that sends a command, in the trace of its header's second int going out,
        /// until the receive thread has traced the ack (all daemon commands here have no parameter).
        /// </summary>
        private sealed class SenderHeldUntilTheAck : FailedAssertions
        {
            private readonly AutoResetEvent m_ackRead = new AutoResetEvent(false);
            private int m_sent;
            public override bool IsThreadSafe => true;
            public override void WriteLine(string message)
            {
                if (message.StartsWith("[CmdSocket] Command Ack Header received")) m_ackRead.Set();
                else if (message == "[CmdSocket] receive event <m_rtSocket_SendComplete>" && ++m_sent % 2 == 0) m_ackRead.WaitOne(10000);
            }
        }

        [Fact]
        public void TargetThatDoesNotAnswer_FailsTheUploadAndTheExecute()
        {
            var sys = new cVCNADXSysInfo { SystemIndex = 1, IPAddress = "127.0.0.2", AD5430FolderNameNew = "Proj" };
            var xfer = new cVCNADXFileXferF();
            xfer.PostInitialize("ModelDef.mdf", Path.GetTempPath(), false, 0);
            Assert.True(xfer.UploadProject(sys, false));

            var daemon = new cVCNADXDaemonF();
            daemon.PostInitialize(sys);
            Exception e = Assert.Throws<Exception>(() => daemon.ExecuteVCR());
            Assert.Contains("ConnectionError", e.Message);
        }

        [Fact]
        public void MultiUserUpload_SendsThisComputersSettingFileAsTheTargetSettingFile()
        {
            // a model folder with a setting file for each of two computers
            string vc = Path.Combine(Path.GetTempPath(), "adx-sln-" + Guid.NewGuid().ToString("N"), "VC");
            Directory.CreateDirectory(Path.Combine(vc, "Multi"));
            File.WriteAllText(Path.Combine(vc, "1.adxapf"), "apf");
            File.WriteAllText(Path.Combine(vc, "Multi", "ModelDef.mdf"), "mdf");
            File.WriteAllText(Path.Combine(vc, "Multi", "PC1.spf"), "PC1");
            File.WriteAllText(Path.Combine(vc, "Multi", "PC2.spf"), "PC2");

            var sys = SysInfo("Multi");
            sys.ComputerName = "PC1";
            var xfer = new cVCNADXFileXferF();
            xfer.PostInitialize("ModelDef.mdf", vc + "\\", true, 0);
            Assert.False(xfer.UploadProject(sys, true));

            string settingFile = Path.Combine(m_target.Root, "home/devuser/vcrproject/Multi/VC/VC2SetPrm.spf");
            Assert.True(File.Exists(settingFile), "no setting file was sent");
            Assert.Equal("PC1", File.ReadAllText(settingFile));
        }

        [Fact]
        public void FolderTransferOfAFolderAndItsSubFolder_SendsTheFileToBothDestinations()
        {
            // a folder and its sub folder, each sent before loading to a folder of its own
            string src = Path.Combine(Path.GetTempPath(), "adx-dirxfer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "sub", "data.dat"), "dat");
            var timing = TorveVia.Interface.Enum.DirXfer.TransferTimingEnum.BeforeLoading;
            var manager = ProjXferFileTests.ListedManager(src + ".xml",
                new TorveVia.ADXProject.DirXfer.FolderTransferSetting(timing, src, "/home/and/all"),
                new TorveVia.ADXProject.DirXfer.FolderTransferSetting(timing, Path.Combine(src, "sub"), "/home/and/sub"));
            Assert.Equal(0, manager.TransferFiles(timing, "127.0.0.1"));
            Assert.Equal("dat", File.ReadAllText(Path.Combine(m_target.Root, "home/and/all/sub/data.dat")));
            Assert.Equal("dat", File.ReadAllText(Path.Combine(m_target.Root, "home/and/sub/data.dat")));
        }
    }

    /// <summary>The file moves and the folder transfer, which need no target.</summary>
    public class ProjXferFileTests
    {
        [Fact]
        public void MoveWithoutItsSource_KeepsTheFileAtTheDestination()
        {
            string dir = Path.Combine(Path.GetTempPath(), "adx-move-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string dest = Path.Combine(dir, "ModelDef.mdr");
            // this library's file utility and ModelDef's copy of it
            foreach (Type util in new[] { typeof(TorveVia.ADXProject.Factory).Assembly.GetType("TorveVia.ADXProject.ProjXfer.FileUtil", true),
                typeof(NordaTec.Components.ModelDef.ModelDefManagement).Assembly.GetType("NordaTec.Components.ModelDef.FileUtil", true) })
            {
                File.WriteAllText(dest, "saved");
                util.GetMethod("MoveFile").Invoke(null, new object[] { Path.Combine(dir, "missing.tmp"), dest });
                Assert.True(File.Exists(dest), util.FullName);
                Assert.Equal("saved", File.ReadAllText(dest));
            }
        }

        [Fact]
        public void FolderTransferToATargetThatDoesNotAnswer_Fails()
        {
            // one folder with one file, sent before loading
            string src = Path.Combine(Path.GetTempPath(), "adx-dirxfer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "data.dat"), "dat");
            var manager = ListedManager(src + ".xml", new TorveVia.ADXProject.DirXfer.FolderTransferSetting(TorveVia.Interface.Enum.DirXfer.TransferTimingEnum.BeforeLoading, src, "/home/and/data"));
            Assert.Equal(1, manager.TransferFiles(TorveVia.Interface.Enum.DirXfer.TransferTimingEnum.BeforeLoading, "127.0.0.2"));
        }

        /// <summary>A folder transfer manager that has loaded the settings, saved to file, and listed their files.</summary>
        internal static TorveVia.Interface.Common.IDirXferManager ListedManager(string file, params TorveVia.ADXProject.DirXfer.FolderTransferSetting[] settings)
        {
            var setup = new TorveVia.ADXProject.DirXfer.DirXferSetup();
            foreach (var setting in settings)
                setup.Add(setting);
            using (var stream = File.Create(file))
                new System.Xml.Serialization.XmlSerializer(typeof(TorveVia.ADXProject.DirXfer.DirXferSetup)).Serialize(stream, setup);

            var manager = TorveVia.ADXProject.Factory.CreateDirXferManager(null);
            manager.LoadConfiguration(file);
            manager.GenerateXferList();
            return manager;
        }
    }
}
