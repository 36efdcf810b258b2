/*
 * Tests calneNixXenomaiManagementTool's Target and TargetRegistrationForm, the target-IP history,
 * TargetManager's background operations and the sysenv_xfer.exe command-line program, all against
 * the target program of the shared fixture. Where the code reads SystemDrive or EXECUTEDIR, each
 * test first points the variable at a fresh temp folder, so files from earlier tests are not seen.
 * TargetManager's workers run synchronously on the test thread through RunWork instead of through
 * its progress dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using NordaTec.calneNixRT.Utility.calneNixXenomaiManagementTool;
using Xunit;

namespace Small.Tests
{
    [Collection("target")]
    public class XenomaiToolTests
    {
        private readonly TargetFixture m_target;

        public XenomaiToolTests(TargetFixture target)
        {
            m_target = target;
        }

        private static Target NewTarget(string name, List<string> log)
        {
            Target t = new Target(0, name, "127.0.0.1");
            t.m_SetLogMessageEvent += (s, e) => log.Add(e.LogMessage);
            t.m_ChangeTargetStatusEvent += (s, e) => { };
            return t;
        }

        [Fact]
        public void ConnectReadsStatusAndSoftwareInfo()
        {
            List<string> log = new List<string>();
            Target t = NewTarget("bench1", log);
            Assert.True(t.TelnetConnect(), string.Join("\n", log));
            Assert.True(t.ReadStatus());
            Assert.True(t.IsModelLoad);
            Assert.True(t.ReadInfo());
            // ReadInfo takes the name from the first line of the fixture's itestrt_version and the
            // date from the second.
            Assert.Equal("itestrt 2.1.0", t.SoftwareInfoList[0].Name);
            Assert.Equal("2026-11-30", t.SoftwareInfoList[0].Date);
            t.TelnetDisconnect();
        }

        [Fact]
        public void UnregisteredTargetIsNotConnected()
        {
            List<string> log = new List<string>();
            // A target with an empty name is refused, and this message is logged.
            Assert.False(NewTarget("", log).TelnetConnect());
            Assert.Contains("Target isn't registrated.", log);
        }

        [Fact]
        public void RegistrationKeepsNameAndAddsIpToHistory()
        {
            string drive = H.TempDir();
            // The IP history file is kept under SystemDrive, so a fresh folder starts with an
            // empty history.
            Environment.SetEnvironmentVariable("SystemDrive", drive);
            using (TargetRegistrationForm f = new TargetRegistrationForm("", "")) {
                ((TextBox)H.Get(f, "tbTargetName")).Text = "bench2";
                ((ComboBox)H.Get(f, "comboIPAddress")).Text = "127.0.0.1";
                // btnOK_Click is called directly; it must set DialogResult to OK and expose the
                // typed name and address.
                H.Call(f, "btnOK_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, f.DialogResult);
                Assert.Equal("bench2", f.TargetName);
                Assert.Equal("127.0.0.1", f.IPAddress);
            }
            // A new DSPSysTargetIP reads the history back from its file, so the address must have
            // been saved by OK.
            Assert.Contains("127.0.0.1", new NordaTec.VELBELIA.Utility.DSPSysTargetIP().ListIP);
        }

        /// <summary>A history line without a comma is an address without the flag: it and the lines after it are read,
        /// each address with its own flag.</summary>
        [Fact]
        public void HistoryLineWithoutFlagKeepsAddressesAndFlagsInStep()
        {
            string drive = H.TempDir();
            Environment.SetEnvironmentVariable("SystemDrive", drive);
            Directory.CreateDirectory(Path.Combine(drive, "AND", "dspsystem"));
            // The second line has no comma; flags must stay aligned with their addresses, true for
            // ,1 and false where the flag is missing.
            File.WriteAllText(Path.Combine(drive, "AND", "dspsystem", "DSPSysTargetIP.txt"), "10.0.0.1,1\n10.0.0.2\n10.0.0.3,1\n");
            var history = new NordaTec.VELBELIA.Utility.DSPSysTargetIP();
            Assert.Equal(new[] { "10.0.0.1", "10.0.0.2", "10.0.0.3" }, history.ListIP);
            Assert.Equal(new[] { true, false, true }, history.ListFlag);
        }
    }

    [Collection("target")]
    public class TargetManagerTests
    {
        private readonly TargetFixture m_target;

        public TargetManagerTests(TargetFixture target)
        {
            m_target = target;
        }

        /// <summary>Runs one operation's worker the way the progress dialog starts it.</summary>
        private static object RunWork(NordaTec.VELBELIA.Utility.TargetManager tm, string func)
        {
            // eManagementFunc is a private nested enum; func must name one of its members and also
            // the suffix of a backgroundWorker_DoWork_ method.
            Type funcType = tm.GetType().GetNestedType("eManagementFunc", System.Reflection.BindingFlags.NonPublic);
            object f = Enum.Parse(funcType, func);
            // SetupProgressBar is called first, as the dialog would call it, before the worker
            // runs.
            H.Call(tm, "SetupProgressBar", f);
            DoWorkEventArgs e = new DoWorkEventArgs(f);
            // The worker runs synchronously here, with the manager's own BackgroundWorker as
            // sender.
            H.Call(tm, "backgroundWorker_DoWork_" + func, H.Get(tm, "m_backgroundWorker"), e);
            return e.Result;
        }

        [Fact]
        public void UpdateUploadsPackagesAndRunsSetup()
        {
            string exe = H.TempDir();
            string pkg = Path.Combine(exe, "VELBELIADevEnv", "target");
            Directory.CreateDirectory(pkg);
            File.WriteAllText(Path.Combine(pkg, "itestrt.tgz"), "archive");
            // The setup script writes setup_done relative to its working folder, so finding it in
            // home/and/tmp shows it ran there.
            File.WriteAllText(Path.Combine(pkg, "nordatec_velbelia_itestrt_setup"), "echo installed > setup_done\n");
            Environment.SetEnvironmentVariable("EXECUTEDIR", exe);
            // With no module line from ismdlload, no model counts as loaded, which Update
            // requires; finally puts the fixture's line back for the other tests.
            m_target.Script("ismdlload", "echo none");
            try {
                using (var tm = new NordaTec.VELBELIA.Utility.TargetManager("127.0.0.1", "VS2000", new List<string[]> { new[] { "itestrt", "2.0" } }, "itestrt 2.1")) {
                    // An empty string is the worker's result on success.
                    Assert.Equal("", RunWork(tm, "Update"));
                }
            } finally {
                m_target.Script("ismdlload", "echo 'rtmodule.o 102400'");
            }
            Assert.Equal("archive", File.ReadAllText(Path.Combine(m_target.Root, "home/and/tmp/itestrt.tgz")));
            Assert.Equal("installed", File.ReadAllText(Path.Combine(m_target.Root, "home/and/tmp/setup_done")).Trim());
        }

        [Fact]
        public void UpdateIsRefusedWhileAModelIsLoaded()
        {
            Environment.SetEnvironmentVariable("EXECUTEDIR", H.TempDir());
            using (var tm = new NordaTec.VELBELIA.Utility.TargetManager("127.0.0.1", "VS2000")) {
                // With the fixture's ismdlload a model is loaded, so Update must return the
                // str_ModelLoaded resource, read from the static Resources property through H.Get
                // on a Type.
                Assert.Equal(H.Get(tm.GetType().Assembly.GetType("NordaTec.VELBELIA.Utility.Properties.Resources"), "str_ModelLoaded"), RunWork(tm, "Update"));
            }
        }

        [Fact]
        public void SaveInfoFindsTheReportOfTheTarget()
        {
            // The report script in bin writes the info file into home/and/tmp under $HOME;
            // SaveInfo must find it by name.
            m_target.Script("target_info_vs2000", "echo info > \"$HOME/home/and/tmp/ANDDSP_info_1.txt\"");
            using (var tm = new NordaTec.VELBELIA.Utility.TargetManager("127.0.0.1", "VS2000")) {
                var result = (NordaTec.VELBELIA.Utility.SaveInfoCompletedArgs)RunWork(tm, "SaveInfo");
                Assert.True(result.success, result.errorMessage);
                Assert.Equal("ANDDSP_info_1.txt", result.fileName);
            }
        }
    }
}

namespace Small.Tests
{
    [Collection("target")]
    public class SysenvXferTests
    {
        private readonly TargetFixture m_target;

        public SysenvXferTests(TargetFixture target)
        {
            m_target = target;
        }

        [Fact]
        public void CommandLineUploadsTheListedFiles()
        {
            string dir = H.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            // a.xfer sends one.txt and two.bin to /home/and/cfg with Delete 1; b.xfer in sub uses
            // ./ as its Destination.
            File.WriteAllText(Path.Combine(dir, "a.xfer"), "<SelvoVan_Xfer><Version>1</Version><Destination>/home/and/cfg</Destination><Delete>1</Delete>"
                + "<Files><File><Name>one.txt</Name><Mode>1</Mode></File><File><Name>two.bin</Name><Mode>0</Mode></File></Files></SelvoVan_Xfer>");
            File.WriteAllText(Path.Combine(dir, "sub", "b.xfer"), "<SelvoVan_Xfer><Version>1</Version><Destination>./</Destination><Delete>1</Delete>"
                + "<Files><File><Name>three.txt</Name><Mode>1</Mode></File></Files></SelvoVan_Xfer>");
            File.WriteAllText(Path.Combine(dir, "one.txt"), "one");
            File.WriteAllBytes(Path.Combine(dir, "two.bin"), new byte[] { 0, 1, 2 });
            File.WriteAllText(Path.Combine(dir, "sub", "three.txt"), "three");
            Directory.CreateDirectory(Path.Combine(m_target.Root, "home/and/cfg"));
            Directory.CreateDirectory(Path.Combine(m_target.Root, "home/and/rtmodule"));
            // stale.txt should be removed by a.xfer's Delete, while kept.txt sits in the folder
            // that ./ resolves to.
            File.WriteAllText(Path.Combine(m_target.Root, "home/and/cfg/stale.txt"), "old");
            File.WriteAllText(Path.Combine(m_target.Root, "home/and/rtmodule/kept.txt"), "kept");

            // The arguments are the target address, the folder that ./ stands for, and the folder
            // whose .xfer files are read, subfolders included.
            Assert.Equal(0, H.Run("sysenv_xfer.exe", "127.0.0.1 /home/and/rtmodule \"" + dir + "\""));

            Assert.Equal("one", File.ReadAllText(Path.Combine(m_target.Root, "home/and/cfg/one.txt")));
            Assert.Equal(new byte[] { 0, 1, 2 }, File.ReadAllBytes(Path.Combine(m_target.Root, "home/and/cfg/two.bin")));
            Assert.False(File.Exists(Path.Combine(m_target.Root, "home/and/cfg/stale.txt")));
            // Files are taken from the folder of their own .xfer, and ./ resolves to the
            // /home/and/rtmodule argument.
            Assert.Equal("three", File.ReadAllText(Path.Combine(m_target.Root, "home/and/rtmodule/three.txt")));
            // Delete 1 in b.xfer still leaves kept.txt in place.
            Assert.True(File.Exists(Path.Combine(m_target.Root, "home/and/rtmodule/kept.txt")));
            // The log is written into the scanned folder, one line per uploaded file, ending in
            // its target path and True.
            Assert.Contains(" : /home/and/rtmodule/three.txt : True", File.ReadAllText(Path.Combine(dir, "selvovan_xfer.log")));
        }

        [Fact]
        public void CommandLineLeavesOutADefinitionItCannotRead()
        {
            string dir = H.TempDir();
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            Directory.CreateDirectory(Path.Combine(dir, "sub2"));
            // a typo in the second file's Mode, and a definition without Destination
            File.WriteAllText(Path.Combine(dir, "a.xfer"), "<SelvoVan_Xfer><Version>1</Version><Destination>/home/and/cfg2</Destination><Delete>1</Delete>"
                + "<Files><File><Name>one.txt</Name><Mode>1</Mode></File><File><Name>two.bin</Name><Mode>O</Mode></File></Files></SelvoVan_Xfer>");
            File.WriteAllText(Path.Combine(dir, "sub", "b.xfer"), "<SelvoVan_Xfer><Version>1</Version><Delete>0</Delete>"
                + "<Files><File><Name>three.txt</Name><Mode>1</Mode></File></Files></SelvoVan_Xfer>");
            File.WriteAllText(Path.Combine(dir, "sub2", "c.xfer"), "<SelvoVan_Xfer><Version>1</Version><Destination>/home/and/cfg3</Destination><Delete>0</Delete>"
                + "<Files><File><Name>four.txt</Name><Mode>1</Mode></File></Files></SelvoVan_Xfer>");
            File.WriteAllText(Path.Combine(dir, "one.txt"), "one");
            File.WriteAllBytes(Path.Combine(dir, "two.bin"), new byte[] { 0, 1, 2 });
            File.WriteAllText(Path.Combine(dir, "sub", "three.txt"), "three");
            File.WriteAllText(Path.Combine(dir, "sub2", "four.txt"), "four");
            Directory.CreateDirectory(Path.Combine(m_target.Root, "home/and/cfg2"));
            File.WriteAllText(Path.Combine(m_target.Root, "home/and/cfg2/kept.txt"), "kept");

            // A bad definition does not change the exit code.
            Assert.Equal(0, H.Run("sysenv_xfer.exe", "127.0.0.1 /home/and/rtmodule \"" + dir + "\""));

            Assert.True(File.Exists(Path.Combine(m_target.Root, "home/and/cfg2/kept.txt")));
            // a.xfer is dropped as a whole: one.txt is not sent, and its Delete does not remove
            // kept.txt.
            Assert.False(File.Exists(Path.Combine(m_target.Root, "home/and/cfg2/one.txt")));
            Assert.Equal("four", File.ReadAllText(Path.Combine(m_target.Root, "home/and/cfg3/four.txt")));
            string log = File.ReadAllText(Path.Combine(dir, "selvovan_xfer.log"));
            // Each unreadable definition is logged with its full local path.
            Assert.Contains("xfer def error : " + Path.Combine(dir, "a.xfer"), log);
            Assert.Contains("xfer def error : " + Path.Combine(dir, "sub", "b.xfer"), log);
        }
    }
}
